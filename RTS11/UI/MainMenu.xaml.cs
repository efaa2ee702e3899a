/*
 * Main menu that switches between sub-panels. Each button first calls HideSubMenu, which hides
 * every panel and re-enables every button, then shows its own panel and disables its own button,
 * so the disabled button marks the open panel. The story and single-player buttons share the
 * singlePlayer panel, fed with mission or skirmish maps.
 */
namespace RTS11.UI
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class MainMenu : Grid, IShow
    {
        public MainMenu()
        {
            this.InitializeComponent();
            // The handler ignores its arguments, so nulls are accepted here; the menu opens on the
            // story panel.
            this.btnStory_Click(null, null);
        }

        public void Show()
        {
            this.Visibility = Visibility.Visible;
            // With the story panel open, two Show calls in a row move the selection to the first
            // mission: a selected mission is not among the skirmish maps, so the first call
            // switches to skirmishMaps[0], and the second, not finding that among the missions,
            // sets missions[0].
            if (!this.btnStory.IsEnabled)
            {
                this.singlePlayer.Show(IxdaBex.Map.Maps.skirmishMaps);
                this.singlePlayer.Show(IxdaBex.Map.Maps.missions);
            }
        }

        private void btnStory_Click(object sender, RoutedEventArgs e)
        {
            this.HideSubMenu();
            this.singlePlayer.Show(IxdaBex.Map.Maps.missions);
            this.btnStory.IsEnabled = false;
        }

        private void btnSinglePlayer_Click(object sender, RoutedEventArgs e)
        {
            this.HideSubMenu();
            this.singlePlayer.Show(IxdaBex.Map.Maps.skirmishMaps);
            this.btnSinglePlayer.IsEnabled = false;
        }

        private void btnSpriteCustomization_Click(object sender, RoutedEventArgs e)
        {
            this.HideSubMenu();
            this.spriteCustomization.Show();
            this.btnSpriteCustomization.IsEnabled = false;
        }

        private void btnOption_Click(object sender, RoutedEventArgs e)
        {
            this.HideSubMenu();
            this.options.Show();
            this.btnOption.IsEnabled = false;
        }

        private void btnCredits_Click(object sender, RoutedEventArgs e)
        {
            this.HideSubMenu();
            this.credits.Show();
            this.btnCredit.IsEnabled = false;
        }

        private void HideSubMenu()
        {
            this.singlePlayer.Hide();
            // Both map buttons drive the singlePlayer panel, so both are re-enabled when it hides.
            this.btnSinglePlayer.IsEnabled = true;
            this.btnStory.IsEnabled = true;
            this.spriteCustomization.Hide();
            this.btnSpriteCustomization.IsEnabled = true;
            this.options.Hide();
            this.btnOption.IsEnabled = true;
            this.credits.Hide();
            this.btnCredit.IsEnabled = true;
        }
    }
}
