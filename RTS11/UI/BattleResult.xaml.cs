/*
 * End-of-battle statistics screen. Victory picks the background image from the outcome. Show
 * colours the two name labels from the account's player and AI colours and fills each statistic
 * text from BattleController.playerA and playerB. The Next button asks Controller for the main
 * menu.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using IxdaBex;
using IxdaBex.Images;
using IxdaBex.Players;

namespace RTS11.UI
{
    public partial class BattleResult : Grid, IShow
    {
        private ImageBrush defeat = new ImageBrush() { ImageSource = new BitmapImage(new Uri("/RTS11;component/Images/UI/defeat.png", UriKind.Relative)) };
        private ImageBrush victory = new ImageBrush() { ImageSource = new BitmapImage(new Uri("/RTS11;component/Images/UI/victory.png", UriKind.Relative)) };

        public BattleResult()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only swaps the background brush; both brushes are built once per screen in the field
        /// initializers.
        /// </summary>
        public void Victory(Boolean isVictory)
        {
            if (isVictory)
            {
                Background = victory;
            }
            else
            {
                Background = defeat;
            }
        }

        public void Show()
        {
            // Called with false before any statistic is written.
            Controller.mainPage.StartBattleMusic(false);
            {
                // The colour enums are cast to int to index MyColoredImage.get.
                txtYou.Foreground = MyColoredImage.get((int)Account.Instance.colour);
                txtAi.Foreground = MyColoredImage.get((int)Account.Instance.AIcolour);

                //Player A
                pATrained.Text = BattleController.playerA.Trained.ToString("0");
                pAKilled.Text = BattleController.playerA.Killed.ToString("0");
                pALargest.Text = BattleController.playerA.MaxArmy.ToString("0");
                pABuilt.Text = BattleController.playerA.Built.ToString("0");
                pADestroyed.Text = BattleController.playerA.Destroyed.ToString("0");
                // The "0%" format multiplies by 100, so a ResearchPercent of 0.45 shows as "45%".
                pAResearch.Text = BattleController.playerA.ResearchPercent().ToString("0%");
                pAGold.Text = BattleController.playerA.TotalGold.ToString("0");
                // Used is the total minus what is left, and the cast truncates the amount left. A
                // total of 500 with 120.7 left shows 380.
                pAGoldUsed.Text = (BattleController.playerA.TotalGold - (int)BattleController.playerA.gold_current).ToString("0");
                pAWood.Text = BattleController.playerA.TotalWood.ToString("0");
                pAWoodUsed.Text = (BattleController.playerA.TotalWood - (int)BattleController.playerA.wood_current).ToString("0");

                //Player B
                pBTrained.Text = BattleController.playerB.Trained.ToString("0");
                pBKilled.Text = BattleController.playerB.Killed.ToString("0");
                pBLargest.Text = BattleController.playerB.MaxArmy.ToString("0");
                pBBuilt.Text = BattleController.playerB.Built.ToString("0");
                pBDestroyed.Text = BattleController.playerB.Destroyed.ToString("0");
                pBResearch.Text = BattleController.playerB.ResearchPercent().ToString("0%");
                pBGold.Text = BattleController.playerB.TotalGold.ToString("0");
                // Same derivation as for player A.
                pBGoldUsed.Text = (BattleController.playerB.TotalGold - (int)BattleController.playerB.gold_current).ToString("0");
                pBWood.Text = BattleController.playerB.TotalWood.ToString("0");
                pBWoodUsed.Text = (BattleController.playerB.TotalWood - (int)BattleController.playerB.wood_current).ToString("0");
            }
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            Controller.Show("mainMenu");
        }

    }
}
