/*
 * Popup shown at the end of a battle, with victory or defeat texts from MyText. Closing it, by the
 * OK button or any other way, hands the stored outcome to the battle result screen and switches to
 * it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace RTS11.Popup
{
    public partial class VictoryDefeat : ChildWindow
    {
        private Boolean isVictory;

        public VictoryDefeat(Boolean isVictory)
        {
            InitializeComponent();

            this.isVictory = isVictory;
            if (isVictory)
            {
                this.Title = IxdaBex.Images.MyText.Instance.victory;
                txtResult.Text = IxdaBex.Images.MyText.Instance.victory_Full;
            }
            else
            {
                this.Title = IxdaBex.Images.MyText.Instance.defeat;
                txtResult.Text = IxdaBex.Images.MyText.Instance.defeat_Full;
            }

            // Hooked to Closed rather than the button, so the result screen follows however the
            // window is dismissed.
            this.Closed += new EventHandler(VictoryDefeat_Closed);
        }

        private void VictoryDefeat_Closed(object sender, EventArgs e)
        {
            Controller.mainPage.battleResult.Victory(isVictory);
            Controller.Show("battleResult");
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the ChildWindow, which raises Closed.
            this.DialogResult = true;
        }
    }
}
