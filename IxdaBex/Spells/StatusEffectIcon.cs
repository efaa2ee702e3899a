/*
 * Renders a 20x20 icon for one status effect on the main sprite, with a half-opaque cooldown shade
 * for effects that are not permanent. It drives the shared tooltip as the mouse enters, moves over
 * and leaves it. The static currentTooltipEffectId records which effect the tooltip shows, with -1
 * meaning none.
 */
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Input;
using IxdaBex.Logic;
using System.Windows;
using IxdaBex.Helper;

namespace IxdaBex.Spells
{
    public class StatusEffectIcon : Grid
    {
        int effectId;
        public static int currentTooltipEffectId = -1;
        private Image imgCooldown;

        public StatusEffectIcon(int id, BitmapImage icon, bool isPermanent)
        {

            this.Height = 20;
            this.Width = 20;

            

            Image img = new Image()
            {
                Source = icon
            };

            this.MouseEnter += StatusEffectIcon_MouseEnter;
            this.MouseLeave += StatusEffectIcon_MouseLeave;
            this.MouseMove += StatusEffectIcon_MouseMove;

            this.Children.Add(img);

            effectId = id;

            // black gray
            if (!isPermanent)
            {
                imgCooldown = new Image()
                {
                    Opacity = 0.5
                };
                // Added after the icon, so the shade is drawn over it.
                this.Children.Add(imgCooldown);
            }
        }

        void StatusEffectIcon_MouseMove(object sender, MouseEventArgs e) 
        {
            // Moving onto this icon after another one took the tooltip shows it again for this
            // effect; otherwise mouse moves do nothing.
            if (currentTooltipEffectId != effectId)
            {
                ShowToolTip();
            }
        }

        void StatusEffectIcon_MouseLeave(object sender, MouseEventArgs e)
        {
            HideToolTip();

        }

        void StatusEffectIcon_MouseEnter(object sender, MouseEventArgs e)
        {
            ShowToolTip();
        }

        public void Update()
        {
            // Relies on the effect table's isPermanent agreeing with the constructor flag, since
            // imgCooldown exists only for icons built as not permanent.
            if (StatusEffect.effects[effectId].isPermanent == false)
            {
                imgCooldown.Source = Images.MyImages.getDarkPercent(MainSprite.getEffectPercent(effectId));
            }

        }

        public static void HideToolTip()
        {
            currentTooltipEffectId = -1;
            DashBoard.ToolTipControl.instance.Hide();
        }

        public void ShowToolTip()
        {
            currentTooltipEffectId = effectId;
            DashBoard.ToolTipControl.instance.StatusEffect(effectId);
        }


    }
}
