// Replaces the Silverlight SDK's ChildWindow: a popup over the game, shown without blocking by Show(),
// closed by setting DialogResult, with Title and Closed. Here it is a WPF Window owned by the topmost
// open window, centred on it and sized to its content; while it is open its owner takes no input,
// as the page under a ChildWindow took none, and the owner is enabled again as it starts to close,
// while the popup still stands, so that the owner takes the activation back.
using System.Linq;

namespace System.Windows.Controls
{
    public class ChildWindow : Window
    {
        public ChildWindow()
        {
            Owner = Application.Current.Windows.Cast<Window>().Last(w => w.IsVisible && w.IsEnabled);
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            SizeToContent = SizeToContent.WidthAndHeight;
            Loaded += delegate { Owner.IsEnabled = false; };
            Closing += delegate { Owner.IsEnabled = true; };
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
