/*
 * Shows the current multi-selection as tile models in two rows, filled by the Dashboard when its
 * state becomes MultipleSelect and emptied again by Hide.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using IxdaBex.Logic;
using IxdaBex.Sprites;
using IxdaBex.Helper;
using IxdaBex.Map;

namespace IxdaBex.DashBoard {
    public partial class MultipleSelect : Canvas {
        public MultipleSelect() {
            InitializeComponent();
        }

        public void Show() {
            Visibility = System.Windows.Visibility.Visible;

            StackTop.Children.Clear();
            StackBottom.Children.Clear();
            // Sorts the shared selection list in place by spriteStats.Id, so tiles with equal Id
            // sit together; this also reorders SelectLogic.listSelected for every other reader.
            SelectLogic.listSelected.Sort( (MySprite x, MySprite y) => x.spriteStats.Id.CompareTo(y.spriteStats.Id));
            foreach (MySprite s in SelectLogic.listSelected) {
                // The top row takes the first six tiles and the rest go below: with eight
                // selected, six go on top and two below.
                if (StackTop.Children.Count < 6) {
                    StackTop.Children.Add(s.spriteTile.model);
                } else {
                    StackBottom.Children.Add(s.spriteTile.model);
                }
            }
        }

        public void UpdateFocus() {
            foreach (MySprite s in SelectLogic.listSelected) {
                if (s.spriteTile != null) {
                    s.spriteTile.focus = s.spriteStats.Id == MainSprite.getSpriteId();
                }
            }
        }

        /// <summary>
        /// Clearing detaches the tile models so Show can add them again, since a WPF element can
        /// have only one parent.
        /// </summary>
        public void Hide() {
            Visibility = System.Windows.Visibility.Collapsed;
            StackTop.Children.Clear();
            StackBottom.Children.Clear();
        }
    }
}
