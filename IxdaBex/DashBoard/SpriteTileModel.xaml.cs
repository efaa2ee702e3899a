/*
 * Builds a small dashboard tile for one sprite: a clickable icon button, with optional HP and MP
 * bars stacked beneath it, which Update refreshes. The constructor decides which bars exist and
 * grows the tile's Height by 8 for each one. Update touches only the bars that were created, so
 * callers can pass hp and mp for any sprite. Update does nothing while the tile has no Parent.
 */
using System.Windows;
using System.Windows.Controls;
using IxdaBex.Sprites;
using IxdaBex.Images;
using System.Windows.Media.Imaging;

namespace IxdaBex.DashBoard
{
    public partial class SpriteTileModel
    {
        /// <summary>
        /// Stays null when the sprite's resource type is Wood, so Update checks it before use.
        /// </summary>
        public PControl hpControl;
        /// <summary>
        /// Stays null when the sprite's MaxMp is 0.
        /// </summary>
        public PControl mpControl;


        public SpriteTileModel(SpriteStats spriteStats, CustomButton.ClickHandler click)
        {
            InitializeComponent();

            btn.LeftClick(click, GlobalSpriteData.get(spriteStats.Id).Icon);
            btn.rectDisabled.Fill = MyColors.Red;

            // Wood resources get no HP bar; every other resource type does.
            if (GlobalSpriteData.get(spriteStats.Id).resourceType != Sprites.Resource.ResourceType.Wood)
            {
                hpControl = new PControl();
                hpControl.CustomHeight = 8;
                hpControl.CustomWidth = 40;
                stackPanel.Children.Add(hpControl);
                hpControl.setType(PControl.PControlType.Hp);
                // Each bar is 8 high, so the tile grows by that much per bar; a sprite with both
                // bars grows by 16.
                this.Height += 8;
            }

            if (spriteStats.MaxMp != 0)
            {
                mpControl = new PControl();
                mpControl.CustomHeight = 8;
                mpControl.CustomWidth = 40;
                stackPanel.Children.Add(mpControl);
                mpControl.setType(PControl.PControlType.Mp);
                this.Height += 8;
            }
        }

        /// <summary>
        /// Focused: shows the highlight border at full scale. Unfocused: collapses the border and
        /// shrinks the tile to 0.8. ScaleY copies ScaleX so the tile keeps its proportions.
        /// </summary>
        private void Focus(bool value)
        {
            border.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            st.ScaleX = value ? 1 : 0.8;
            st.ScaleY = st.ScaleX;
        }

        public void Update(double hp, double mp, bool showNegativeEffect, bool focus, BitmapImage src)
        {
            if (this.Parent != null)
            {
                if (hpControl != null)
                {
                    hpControl.setPercent(hp);
                    hpControl.Update();
                }
                if (mpControl != null)
                {
                    mpControl.setPercent(mp);
                    mpControl.Update();
                }
                // The source is assigned only when it differs, so an unchanged image is not set
                // again on every update.
                if (btn.imgIcon.Source != src)
                {
                    btn.imgIcon.Source = src;
                }
                // The red overlay filled in the constructor marks a negative effect on the sprite.
                btn.rectDisabled.Visibility = showNegativeEffect ? Visibility.Visible : Visibility.Collapsed;
                Focus(focus);
            }
        }
    }
}
