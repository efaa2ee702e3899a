/*
 * Single-player setup panel: a map list plus colour lists for the player and the computer.
 * Choosing a map writes it to BattleController.map, shows its description, and enables Start only
 * for maps marked completed. Each colour list writes to Account and disables the colour the other
 * side holds. Start hands over to the loading page.
 */
namespace RTS11.UI
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Shapes;
    using IxdaBex;
    using IxdaBex.Images;
    using IxdaBex.Map;
    using IxdaBex.Players;

    public partial class SinglePlayer : Grid
    {
        public SinglePlayer()
        {
            this.InitializeComponent();
            // Six entries per list, each Tag holding the colour index as an int that the handlers
            // cast to SpriteColour.
            for (int i = 0; i < 6; i++)
            {
                ComboBoxItem item = new ComboBoxItem();
                item.Tag = i;
                item.Content = new Rectangle()
                {
                    Fill = MyColoredImage.get(i),
                    Height = 20,
                    Width = 40,
                };
                this.ddlColourHuman.Items.Add(item);
                if (i == (int)Account.Instance.colour)
                {
                    this.ddlColourHuman.SelectedItem = item;
                }
            }

            for (int i = 0; i < 6; i++)
            {
                ComboBoxItem item = new ComboBoxItem();
                item.Tag = i;
                item.Content = new Rectangle()
                {
                    Fill = MyColoredImage.get(i),
                    Height = 20,
                    Width = 40,
                };
                this.ddlColourAI.Items.Add(item);
                if (i == (int)Account.Instance.AIcolour)
                {
                    this.ddlColourAI.SelectedItem = item;
                }
            }

            // Both lists are refreshed once after filling, so neither offers the colour the other
            // side already holds.
            this.UpdateAiDdl();
            this.UpdateHumanDdl();
        }

        private void UpdateAiDdl()
        {
            foreach (ComboBoxItem item in this.ddlColourAI.Items)
            {
                // For example, with the player on colour 2, item 2 in the computer list is
                // disabled and every other item enabled.
                item.IsEnabled = !((MyColoredImage.SpriteColour)item.Tag == Account.Instance.colour);
            }
        }

        private void UpdateHumanDdl()
        {
            foreach (ComboBoxItem item in this.ddlColourHuman.Items)
            {
                item.IsEnabled = !((MyColoredImage.SpriteColour)item.Tag == Account.Instance.AIcolour);
            }
        }

        public void Show(Maps[] maps)
        {
            this.lbMaps.ItemsSource = maps;
            // Keeps BattleController.map within the shown list; maps must not be empty, since
            // maps[0] is read when the current map is missing from it.
            if (!maps.Contains(BattleController.map))
            {
                BattleController.map = maps[0];
            }

            this.Visibility = Visibility.Visible;
            // When this changes the selection, lbMaps_SelectionChanged also sets the Start
            // button's state.
            this.lbMaps.SelectedItem = BattleController.map;
            this.mapDesc.setMap(BattleController.map);
        }

        public void Hide()
        {
            this.Visibility = Visibility.Collapsed;
        }

        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            Controller.Show("loadingPage");
        }

        private void lbMaps_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection is ignored, so BattleController.map keeps its value.
            if (this.lbMaps.SelectedItem != null)
            {
                BattleController.map = (Maps)this.lbMaps.SelectedItem;
                this.mapDesc.setMap(BattleController.map);
                this.btnStart.IsEnabled = BattleController.map.isCompleted;
            }
        }

        private void ddlColourHuman_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Writes straight to the account, then refreshes the computer's list so the new colour
            // can't be picked there as well.
            Account.Instance.colour = (MyColoredImage.SpriteColour)((ComboBoxItem)this.ddlColourHuman.SelectedItem).Tag;
            this.UpdateAiDdl();
        }
        private void ddlColourAI_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Account.Instance.AIcolour = (MyColoredImage.SpriteColour)((ComboBoxItem)this.ddlColourAI.SelectedItem).Tag;
            this.UpdateHumanDdl();
        }
    }
}
