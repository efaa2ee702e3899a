/*
 * Battle pause menu. It lists the map's victory conditions with check marks and opens the gameplay
 * options. Restart, surrender and resume each set DialogResult to close the window, then call into
 * BattleController.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using IxdaBex;

namespace RTS11.Popup
{
    public partial class BattleMenu : ChildWindow
    {
        public BattleMenu()
        {
            InitializeComponent();
            // One item per map condition, in the map's order.
            foreach (var item in BattleController.map.conditions)
            {
                vcPanel.Children.Add(new IxdaBex.UI.BulletListItem(item));
            }
        }

        private void btnGameplay_Click(object sender, RoutedEventArgs e)
        {
            new BattleOptions().Show();
        }

        private void btnRestart_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            BattleController.Restart();
        }
        private void btnSurrender_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            BattleController.Result(false);
        }
        private void btnResume_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            BattleController.Resume();
        }
    }
}
