/*
 * Battle options panel that maps its sliders and check boxes to UserPreference. Update loads
 * preferences into the controls, Apply writes them back and calls UserPreference.Apply, and
 * Default resets the preferences and then reloads the controls. Music volume also changes live
 * while its slider moves.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using IxdaBex.Players;

namespace RTS11.UI
{
    public partial class ucOptions : StackPanel
    {
        public ucOptions()
        {
            InitializeComponent();
        }
        public void Apply()
        {
            // The speed slider value s maps to s/10 + 0.5, so 5 gives 1.0; Update uses the
            // inverse.
            UserPreference.gameSpeed.value = sliderSpeed.Value/10+0.5;
            UserPreference.ShowHp= chkHp.IsChecked;
            UserPreference.ShowMp = chkMp.IsChecked;
            UserPreference.UseQWER = chkUseQWER.IsChecked;
            Players.UserPreference.musicVolume = sliderMusic.Value / 10;
            UserPreference.soundVolume = sliderSound.Value / 10;
            Players.UserPreference.Apply();
        }

        private void sliderMusic_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Sets both music players at once without writing UserPreference; a slider value of 10
            // gives volume 1.0.
            double volume = sliderMusic.Value/10;
            Controller.mainPage.BattleMusic.Volume = volume;
            Controller.mainPage.MainMusic.Volume = volume;
        }
        public void Update()
        {
            sliderMusic.Value = Players.UserPreference.musicVolume*10;
            sliderSound.Value = UserPreference.soundVolume*10;
            sliderSpeed.Value = (UserPreference.gameSpeed.value-0.5)*10;
            chkHp.IsChecked = UserPreference.ShowHp;
            chkMp.IsChecked = UserPreference.ShowMp;
            chkUseQWER.IsChecked = UserPreference.UseQWER;
        }

        public void Default()
        {
            // Update must follow so the controls show the reset values.
            Players.UserPreference.BattleOptionsDefault();
            Update();
        }
    }
}
