/*
 * Shows the main sprite's HP and MP as text on the dashboard, and centres the map on that sprite
 * when its image is clicked. Update reads MainSprite.get() on each call and hides both texts when
 * it returns null. Texts are rewritten only when their value changes, and the HP text is coloured
 * by the share of HP left.
 */
using System;
using IxdaBex.Map;
using System.Windows;
using System.Windows.Controls;
using IxdaBex.Logic;

namespace IxdaBex.DashBoard
{
    public partial class MainSpriteArea : StackPanel
    {
        public MainSpriteArea()
        {
            InitializeComponent();

            imgMainSprite.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(imgMainSprite_MouseLeftButtonUp);
        }

        void imgMainSprite_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The map is centred on the sprite's position as it is at the moment of the click.
            BattleController.mapControl.FocusOnPoint(MainSprite.getPosition());
        }

        public void Update()
        {
            var s = MainSprite.get();

            if (s != null)
            {
                txtHp.Visibility = System.Windows.Visibility.Visible;
                string valueText = s.Hp + "/" + s.spriteStats.MaxHp;
                // The text is assigned only when it differs, so an unchanged value does not reset
                // the TextBlock on every Update.
                if (txtHp.Text.Equals(valueText) == false)
                    txtHp.Text = valueText;
                

                // The float cast avoids integer division. For example, 30/100 gives 0.3, which is
                // red, 50/100 gives 0.5, which is yellow, and 70/100 gives 0.7, which is green.
                float percent_hp = s.Hp / (float)s.spriteStats.MaxHp;

                if (percent_hp < 0.33f)
                    txtHp.Foreground = Images.MyColors.Red;
                else if (percent_hp < 0.66f)
                    txtHp.Foreground = Images.MyColors.Yellow;
                else
                    txtHp.Foreground = Images.MyColors.Green;
                
                // Sprites whose MaxMp is 0 show no MP text at all, rather than "0/0".
                if (s.spriteStats.MaxMp > 0)
                {
                    txtMp.Visibility = System.Windows.Visibility.Visible;
                    valueText = s.Mp + "/" + s.spriteStats.MaxMp;
                    if (txtMp.Text.Equals(valueText) == false)
                        txtMp.Text = valueText;
                }
                else
                    txtMp.Visibility = System.Windows.Visibility.Collapsed;

            }
            else
            {
                txtHp.Visibility = System.Windows.Visibility.Collapsed;
                txtMp.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
    }
}
