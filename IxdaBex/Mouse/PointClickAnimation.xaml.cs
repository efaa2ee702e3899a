/*
 * Shows a short animated marker centred on a clicked map point. SetPosition makes the grid
 * visible, places it and starts the storyboard from its resources, and the completion handler
 * hides it again. instance reaches the marker held by the map control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using IxdaBex.Logic;

namespace IxdaBex.Mouse
{
    public partial class PointClickAnimation : Grid
    {
        public static PointClickAnimation instance
        {
            get { return BattleController.mapControl.pointClickAnimation; }
        }

        const int size = 50;

        Storyboard storyboard { get { return (Storyboard)Resources["storyboard"]; } }

        public PointClickAnimation()
        {
            InitializeComponent();
            this.Visibility = Visibility.Collapsed;
        }

        public void SetPosition(Point p)
        {
            this.Visibility = Visibility.Visible;
            // Subtracts half the 50-pixel size (25) so the marker's middle sits on p.
            this.SetValue(Canvas.LeftProperty, p.X - (size / 2));
            this.SetValue(Canvas.TopProperty, p.Y - (size / 2));
            storyboard.Begin(this);
        }

        private void storyboard_Completed(object sender, EventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
        }
    }
}
