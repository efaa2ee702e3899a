/*
 * Wraps an options editor in a panel. Show reloads the editor with options.Update before making it
 * visible, OK and Hide call options.Apply, Cancel repeats the Update call, and the default button
 * calls options.Default.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace RTS11.UI
{
    public partial class Options : Grid
    {
        public Options()
        {
            InitializeComponent();
        }

        public void Show()
        {
            options.Update();
            Visibility = System.Windows.Visibility.Visible;
        }

        public void Hide()
        {
            // The visibility check makes a second Hide do nothing, so Apply runs at most once for
            // each showing.
            if (Visibility == System.Windows.Visibility.Visible)
            {
                Visibility = System.Windows.Visibility.Collapsed;
                options.Apply();
            }
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            options.Apply();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            options.Update();
        }

        private void btnDefault_Click(object sender, RoutedEventArgs e)
        {
            options.Default();
        }
    }
}
