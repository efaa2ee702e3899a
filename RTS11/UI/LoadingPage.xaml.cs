/*
 * Prepares a battle in stages driven by the rendering loop, reporting progress as it goes. Show
 * sets the map description and starts the chain: three stages tint sprites in the background,
 * player and computer colours, then a fourth creates the game and its sprites. Each stage does its
 * work a bit per frame in a CompositionTarget.Rendering handler, then unhooks itself and calls
 * FillColors to move on. The fields currentColour, i and step carry state between frames.
 */
namespace RTS11.UI
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using IxdaBex;
    using IxdaBex.Images;
    using IxdaBex.Players;
    using IxdaBex.Sprites;

    public partial class LoadingPage : Grid, IShow
    {
        /// <summary>
        /// Colour being tinted, set by ProcessColour and read on every frame by
        /// FillColour_Rendering.
        /// </summary>
        private MyColoredImage.SpriteColour currentColour;
        /// <summary>
        /// Sprite index in the current colour pass, reset to -1 at the start of each pass and
        /// advanced by one per frame.
        /// </summary>
        private int i = -1;
        /// <summary>
        /// Loading stage: 1 to 3 tint the green background, player and computer colours, 4 builds the
        /// sprites.
        /// </summary>
        private int step;

        public LoadingPage()
        {
            this.InitializeComponent();
        }

        public void Show()
        {
            this.mapDesc.setMap(BattleController.map);
            this.FillColors();
        }

        private void FillColors()
        {
            // Stages call back into FillColors when they finish, so the sequence runs as a chain
            // of calls rather than a loop.
            this.step++;
            switch (this.step)
            {
                case 1:
                    this.ProcessColour(MyColoredImage.SpriteColour.GreenBackGround);
                    break;
                case 2:
                    this.ProcessColour(Account.Instance.colour);
                    break;
                case 3:
                    this.ProcessColour(Account.Instance.AIcolour);
                    break;
                case 4:
                    this.PopulateSprites();
                    // Resetting to zero lets a later Show start again at stage 1.
                    this.step = 0;
                    break;
                default:
                    this.FillColors();
                    this.step = 0;
                    break;
            }
        }

        private void ProcessColour(MyColoredImage.SpriteColour currentColour)
        {
            this.currentColour = currentColour;
            // A colour that needs no fill moves straight on to the next stage in this same call.
            if (MyImages.Instance.MustFill(currentColour))
            {
                this.i = -1;
                CompositionTarget.Rendering += this.FillColour_Rendering;
            }
            else
            {
                this.FillColors();
            }
        }

        private void FillColour_Rendering(object sender, EventArgs e)
        {
            // The handler is removed before FillColors so the next pass can hook it again without
            // stacking two handlers.
            if (this.i == GlobalSpriteData.Size)
            {
                CompositionTarget.Rendering -= this.FillColour_Rendering;
                this.FillColors();
            }
            else
            {
                MyImages.Instance.ColorSprite(this.currentColour, this.i);
                // Each colour stage fills a third of the bar: stage 2 with i equal to Size - 1
                // gives 33 + 33 = 66, so the three stages end at 99.
                this.progressBar.Value = ((this.step - 1) * 33) + (33 * (this.i / (GlobalSpriteData.Size - 1d)));
                this.txtProgress.Text = "Loading Images..." + this.progressBar.Value.ToString("0") + "%";
                this.i++;
            }
        }

        private void PopulateSprites()
        {
            FutureSprite.Init();

            BattleController.newGame();
            Controller.mainPage.battlePage.mapControl.Init();
            Controller.mainPage.battlePage.dashboard.mini.Init();
            CompositionTarget.Rendering += this.populateSprites_Rendering;
        }

        private void populateSprites_Rendering(object sender, EventArgs e)
        {
            this.progressBar.Value = FutureSprite.GetPercent();
            this.txtProgress.Text = "Creating Sprites..." + this.progressBar.Value.ToString("0") + "%";
            // Up to two list steps run per frame; once GoThroughList returns true, the handler is
            // removed, preferences applied and the battle page shown.
            for (int i = 0; i < 2; i++)
            {
                if (FutureSprite.GoThroughList())
                {
                    CompositionTarget.Rendering -= this.populateSprites_Rendering;
                    UserPreference.Apply();

                    Controller.mainPage.StartBattleMusic(true);
                    Controller.Show("battlePage");
                    break;
                }
            }

            // Runs on every frame, including the one that finishes loading.
            IxdaBex.DashBoard.SpriteTile.FullUpdate();
        }
    }
}
