/*
 * Shows a dashboard panel that lists the map's victory conditions with an optional hint, then
 * fades it out. The static Show is called when a condition is first achieved; it sets a shared
 * flag and restarts a countdown. The instance's Update runs repeatedly: it rebuilds the list while
 * the flag is set and lowers the opacity as the countdown runs down by BattleController.ms each
 * call.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using IxdaBex.Map;
using IxdaBex.Sprites;
using IxdaBex.UI;

namespace IxdaBex.DashBoard
{
    public partial class BattleHelper : UserControl
    {
        /// <summary>
        /// Length of the display countdown, in the same units as BattleController.ms.
        /// </summary>
        private const double TotalTime = 10000;
        /// <summary>
        /// Static, so Show can restart the countdown without a reference to the control.
        /// </summary>
        private static double time = 0;
        private static bool mustUpdate = false;

        public BattleHelper()
        {
            InitializeComponent();
        }

        public static void Show() 
        {
            mustUpdate = true;
            time = TotalTime;
        }

        public void Update() 
        {
            if (mustUpdate)
                RealShow();

            if (time > 0) 
            {
                time -= BattleController.ms;
                if (time <= 0)
                    time = 0;
                
                // The factor of 2 keeps the value at or above 1 for the first half of the
                // countdown, then lowers it from 1 to 0. With 2500 of 10000 left, the opacity is
                // 0.5.
                this.Opacity = (time / TotalTime) * 2;
            }
        }

        private void RealShow()
        {
            vcPanel.Children.Clear();
            txtTip.Text = String.Empty;
            foreach (VictoryCondition vc in BattleController.map.conditions) 
            {
                // The tip comes from the first condition that playerA has not reached and that has
                // a non-empty Tip. Calling isAchieved here can itself trigger Show, when a
                // condition first becomes true.
                if (txtTip.Text == String.Empty && !vc.isAchieved(BattleController.playerA) && vc.Tip != String.Empty) 
                {
                    txtTip.Text = vc.Tip;
                }

                vcPanel.Children.Add(new BulletListItem(vc, true, true));
            }

            if (txtTip.Text.Equals(String.Empty))
            {
                txtTipTitle.Visibility = Visibility.Collapsed;
            }
            else 
            {
                txtTipTitle.Visibility = Visibility.Visible;
            }

            // The tip text follows its title's visibility, so both disappear together when no tip
            // was found.
            txtTip.Visibility = txtTipTitle.Visibility;
        }
    }
}
