// Replaces the Silverlight SDK's ChildWindow: a popup over the game, shown without blocking by Show(),
// closed by setting DialogResult, with Title and Closed. Here it is a WPF Window owned by the main
// window, centred on it and sized to its content.
namespace System.Windows.Controls
{
    public class ChildWindow : Window
    {
        public ChildWindow()
        {
            Owner = Application.Current.MainWindow;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            SizeToContent = SizeToContent.WidthAndHeight;
        }

        /// <summary>
        /// Setting it closes the popup (WPF's own DialogResult works only for ShowDialog).
        /// </summary>
        public new bool? DialogResult
        {
            get;
            set
            {
                field = value;
                Close();
            }
        }
    }
}
