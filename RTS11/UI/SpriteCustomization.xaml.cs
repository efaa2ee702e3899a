/*
 * Panel holding one stats editor per sprite type, with a button that resets all of the editors to
 * their defaults.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace RTS11.UI
{
    public partial class SpriteCustomization : Grid
    {
        
        public SpriteCustomization()
        {
            InitializeComponent();
            // Runs from Peon's value down to 0, so the editors appear in reverse enum order and
            // types after Peon are left out.
            for (int i = (int)Controller.SpriteEnum.Peon; i >= 0; i--)
            {
                stackCustom.Children.Add(new ucCustomStats((Controller.SpriteEnum)i));
            }
        }
        
        public void Show() { Visibility = Visibility.Visible; }
        public void Hide() { Visibility = Visibility.Collapsed; }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            foreach (ucCustomStats item in stackCustom.Children)
            {
                item.toDefault();
            }
        }
    }
}
