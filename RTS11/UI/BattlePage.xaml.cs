/*
 * Runs the battle screen. Show starts the game loop, and on each tick raised through
 * BattleController.updateHandler the page copies the controller's static state (frame rate, game
 * time, idle peons) into its text blocks, its idle-peon button and its dashboard parts. Mouse
 * moves over the map control turn the cursor's build or area-of-effect preview on. Moves over the
 * top dash or the dashboard turn it off. Releasing either mouse button anywhere on the page clears
 * CustomButton.preClicked.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using IxdaBex;
using IxdaBex.Map;

namespace RTS11.UI
{
    public partial class BattlePage : Grid, IShow
    {
        public BattlePage()
        {
            this.InitializeComponent();
            // Clicking the button runs SelectLogic.FindIdlePeon, and its icon is taken from the
            // global sprite data entry at the Peon index.
            btnIdlePeons.LeftClick(IxdaBex.Logic.SelectLogic.FindIdlePeon, IxdaBex.Sprites.GlobalSpriteData.get((int)Controller.SpriteEnum.Peon).Icon);

            this.MouseLeave += new MouseEventHandler(battlePage_MouseLeave);
            this.MouseEnter += new MouseEventHandler(battlePage_MouseEnter);
            this.MouseLeftButtonUp += new MouseButtonEventHandler(LayoutRoot_MouseLeftButtonUp);
            this.MouseRightButtonUp += LayoutRoot_MouseRightButtonUp;
            this.mapControl.MouseMove += new MouseEventHandler(ShowBuildorAoE);
            this.topDash.MouseMove += new MouseEventHandler(DontShowBuildorAoE);
            this.dashboard.MouseMove += new MouseEventHandler(DontShowBuildorAoE);
            IxdaBex.BattleController.updateHandler += BattleController_updateHandler;
        }

        void BattleController_updateHandler()
        {
            // Text is reassigned only when the frame-rate string has changed, not on every tick.
            if (!txtFPS.Text.Equals(IxdaBex.BattleController.stringFps))
                txtFPS.Text = IxdaBex.BattleController.stringFps;
            if (txtTime.Visibility == Visibility.Visible)
                txtTime.Text = TimeSpan.FromMilliseconds(IxdaBex.BattleController.GameTime).ToString(@"mm\:ss");
            topDash.Update();
            IxdaBex.DashBoard.SpriteTile.FullUpdate();
            // While any peon is idle the button is shown with the current count, and at zero it is
            // collapsed.
            if (IxdaBex.Logic.SelectLogic.IdlePeons.Count > 0)
            {
                btnIdlePeons.Visibility = Visibility.Visible;
                btnIdlePeons.SetNumber(IxdaBex.Logic.SelectLogic.IdlePeons.Count);
            }
            else
            {
                btnIdlePeons.Visibility = Visibility.Collapsed;
            }
            battleHelper.Update();
        }

        void LayoutRoot_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            IxdaBex.DashBoard.CustomButton.preClicked = null;
        }

        void LayoutRoot_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            IxdaBex.DashBoard.CustomButton.preClicked = null;
        }

        public void Show()
        {
            this.toolTip.Hide();
            IxdaBex.DashBoard.BattleHelper.Show();
            // The clock is shown only on maps with a Survive victory condition. Its visibility is
            // set before gameOn and the loop start, so the first tick already sees the right
            // value.
            if (BattleController.map.conditions.FirstOrDefault(x => x.condition == VictoryCondition.Conditions.Survive) != null)
            {
                txtTime.Visibility = Visibility.Visible;
            }
            else
            {
                txtTime.Visibility = Visibility.Collapsed;
            }
            BattleController.gameOn = true;
            BattleController.gameLoop.Start();
        }
        void battlePage_MouseLeave(object sender, MouseEventArgs e)
        {
            // The map control receives the custom cursor's last recorded position rather than a
            // position taken from this event.
            this.mapControl.battlePage_MouseLeave(BattleController.ccursor.lastPos);
        }

        void battlePage_MouseEnter(object sender, MouseEventArgs e)
        {
            this.mapControl.battlePage_MouseEnter();
        }

        private void DontShowBuildorAoE(object sender, MouseEventArgs e)
        {
            BattleController.ccursor.DontShowBuildorAoE();
        }

        private void ShowBuildorAoE(object sender, MouseEventArgs e)
        {
            BattleController.ccursor.ShowBuildorAoE();
        }
    }
}
