/*
 * Fills one stat line of the selection panel for the current main sprite. The base value goes in
 * txtNormal, and the signed modifier from battleStats goes in txtUpgrade, coloured by its sign.
 * setText instead shows plain text with no modifier. Leaving the image hides the shared tooltip.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using IxdaBex.Images;
using IxdaBex.Sprites;
using IxdaBex.Sound;
using IxdaBex.Spells;

namespace IxdaBex.DashBoard.SelectArea {
    public partial class StatsInfo : Grid {

        public StatsInfo() {
            InitializeComponent();
        }

        public void setStatsText(BattleStats.StatsEnum statsEnum) {
            MySprite mainSprite = Logic.MainSprite.get();
            // With no main sprite the method returns at once and leaves the current text and
            // visibility as they are.
            if(mainSprite == null) {
                return;
            }
            Visibility = Visibility.Visible;

            double stats;

            if(statsEnum == BattleStats.StatsEnum.Atk) {
                double atk = mainSprite.spriteStats.getStats(BattleStats.StatsEnum.Atk);
                double randomAtk = mainSprite.battleStats.RandomAtk;
                // Attack is shown as a range. For example, atk 10 with RandomAtk 4 shows "10-14".
                txtNormal.Text = atk + "-" + (atk + randomAtk).ToString();
            }
            else {
                // getStats adds research bonuses to the default value.
                stats = mainSprite.spriteStats.getStats(statsEnum);
                txtNormal.Text = stats.ToString();
            }

            double modStats = mainSprite.battleStats.getModStats(statsEnum);
            txtUpgrade.Foreground = (modStats > 0) ? MyColors.Green : MyColors.Red;
            // The three format sections cover positive, negative and zero: 5 gives " + 5", -5
            // gives " - 5", and 0 gives a blank. Zero is coloured red, but its text is empty.
            txtUpgrade.Text = modStats.ToString(" + #; - #; ");
        }

        public void setText(string txt) {
            Visibility = Visibility.Visible;
            txtNormal.Text = txt;
            txtUpgrade.Text = "";
        }

        private void img_MouseLeave(object sender, MouseEventArgs e) {
            ToolTipControl.instance.Hide();
        }
    }
}
