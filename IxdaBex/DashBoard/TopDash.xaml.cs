/*
 * The top dashboard bar: it shows player A's gold, wood and population, and its button pauses the
 * battle.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using IxdaBex.Spells;
using IxdaBex.Sprites;

namespace IxdaBex.DashBoard
{
    public partial class TopDash : Grid
    {
        public TopDash()
        {
            InitializeComponent();
        }

        public void Update()
        {
            lblGold.Text = BattleController.playerA.gold_current.ToString();
            lblWood.Text = BattleController.playerA.wood_current.ToString();
            // Shows population as current over maximum, for example "12/20".
            lblPop.Text = BattleController.playerA.pop_current.ToString() + "/" +
                          BattleController.playerA.getPopMax();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            BattleController.Pause();
        }
    }
}
