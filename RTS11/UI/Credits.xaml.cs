/*
 * Credits panel that is shown or hidden by switching its Visibility; Collapsed also frees its
 * layout space.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace RTS11.UI
{
    public partial class Credits : Grid
    {
        public Credits()
        {
            InitializeComponent();
        }

        public void Show()
        {
            Visibility = Visibility.Visible;
        }

        public void Hide()
        {
            Visibility = Visibility.Collapsed;
        }
    }
}
