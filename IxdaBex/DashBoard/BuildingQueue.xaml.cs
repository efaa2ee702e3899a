/*
 * Fills a two-row panel with the state of the currently selected building and drives its progress
 * bar. ShowQueue, ShowConstruction and ShowUpgrade each fetch the building from MainSprite, clear
 * both rows and add the buttons or models for one mode. Hide collapses the panel and empties the
 * rows. Update is called repeatedly and refreshes the bar from the same building while exactly one
 * object is selected. Every method returns early when no building is found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using IxdaBex.Logic;
using IxdaBex.Players;
using IxdaBex.Sprites;

namespace IxdaBex.DashBoard
{
    public partial class BuildingQueue : Canvas
    {
        public BuildingQueue()
        {
            InitializeComponent();
            // Gives the bar the queue fill colour; for this type, the bar's Update only changes
            // its width afterward.
            rectPercent.setType(PControl.PControlType.Queue);
        }

        public void ShowQueue()
        {
            Building b = MainSprite.getBuilding();
            if (b == null)
                return;

            Visibility = Visibility.Visible;
            StackTop.Children.Clear();
            StackBottom.Children.Clear();
           
            // Iterates a copy of the queue. The head item goes to the top row and every later item
            // to the bottom row. All borders are turned off first, so only the head's border is
            // turned back on below.
            foreach (BuildQueueItem item in b.buildQueue.ToArray()) 
            {
                item.customBtn.ShowBorder(false);
                if (StackTop.Children.Count < 1)
                {
                    StackTop.Children.Add(item.customBtn); 
                }
                else
                {
                    StackBottom.Children.Add(item.customBtn);
                }
            }
            
            if (b.buildQueue.Count > 0)
                b.buildQueue[0].customBtn.ShowBorder(true);
        }

        public void ShowConstruction() 
        {
            Building b = MainSprite.getBuilding();
            if (b == null)
                return;

            Visibility = Visibility.Visible;
            txtUpdateType.Text = "Constructing";
            StackTop.Children.Clear();
            StackBottom.Children.Clear();
            // The top row shows the building's own model and the bottom row shows its worker's
            // model.
            StackTop.Children.Add(b.spriteTile.model);
            StackBottom.Children.Add(b.worker.spriteTile.model);

        }

        public void ShowUpgrade()
        {
            Building b = MainSprite.getBuilding();
            if (b == null)
                return;

            Visibility = Visibility.Visible;
            txtUpdateType.Text = "Upgrading";
            StackTop.Children.Clear();
            StackBottom.Children.Clear();

            CustomButton customBtn = new CustomButton();
            // The single button gets CancelUpgrade as its left-click handler and the upgrade
            // target's icon from GlobalSpriteData.
            customBtn.LeftClick(new CustomButton.ClickHandler(b.CancelUpgrade), GlobalSpriteData.get(b.upgradeId).Icon);
            StackTop.Children.Add(customBtn);
        }

        public void Update() 
        {
            Building b = MainSprite.getBuilding();
            if (b == null)
                return;

            if (IxdaBex.Logic.SelectLogic.listSelected.Count == 1)
            {
                // The checks run in order, so a later match overrides the percent. An upgrade wins
                // over construction. When not upgrading, a non-empty queue also overwrites the
                // construction value and replaces the title with the head item's title.
                if (b.isConstructing()) 
                    rectPercent.setPercent(b.getBuildPercent());

                if(b.isUpgrading())
                    rectPercent.setPercent(b.getUpgradePercent());
                else 
                    if (b.buildQueue.Count > 0)
                    {
                        txtUpdateType.Text = b.buildQueue[0].getQueueTitle();
                        rectPercent.setPercent(b.buildQueue[0].GetPercent());
                    }

                // setPercent only stores the value; this call resizes the bar.
                rectPercent.Update();
            }
        }

        public void Hide() 
        {
            Visibility = Visibility.Collapsed;
            StackTop.Children.Clear();
            StackBottom.Children.Clear();
        }
    }
}
