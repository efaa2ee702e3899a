/*
 * Dialog around an options control: the constructor loads the current values into it, OK applies
 * them and closes with a true result, Cancel closes with false, and the default button resets the
 * control.
 */
namespace RTS11.Popup
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class BattleOptions : ChildWindow
    {
        public BattleOptions()
        {
            this.InitializeComponent();
            options.Update();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            options.Apply();
            this.DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Cancel skips options.Apply, so only OK commits the control's values.
            this.DialogResult = false;
        }
        private void btnDefault_Click(object sender, RoutedEventArgs e)
        {
            options.Default();
        }
    }
}
