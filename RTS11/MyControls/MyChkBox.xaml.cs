/*
 * Draws a check box from four static images, choosing one from the pair of checked and focused
 * flags. A click flips the checked state through the IsChecked property, and focus events set the
 * focus flag. Each path ends in UpdateImage, so the shown image follows both flags.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace RTS11.MyControls
{
    public partial class MyChkBox : StackPanel
    {
        /// <summary>
        /// Static, so each image is loaded once and shared by every check box.
        /// </summary>
        private static ImageSource chkTrue = new BitmapImage(new Uri("/RTS11;component/Images/UI/chkTrue.png", UriKind.Relative));
        private static ImageSource chkFalse = new BitmapImage(new Uri("/RTS11;component/Images/UI/chkFalse.png", UriKind.Relative));
        private static ImageSource chkTrueFocus = new BitmapImage(new Uri("/RTS11;component/Images/UI/chkTrueFocus.png", UriKind.Relative));
        private static ImageSource chkFalseFocus = new BitmapImage(new Uri("/RTS11;component/Images/UI/chkFalseFocus.png", UriKind.Relative));

        private bool isChecked;
        private bool isFocused;

        public String Text
        {
            set
            {
                txt.Text = value;
            }
            get
            {
                return txt.Text;
            }
        }

        /// <summary>
        /// Setting this from code also refreshes the image, not only a click.
        /// </summary>
        public bool IsChecked
        {
            set
            {
                isChecked=value;
                UpdateImage();
            }
            get
            {
                return isChecked;
            }
        }
        
        public MyChkBox()
        {
            InitializeComponent();
        }

        private void chkBox_Click(object sender, RoutedEventArgs e)
        {
            // Goes through the property rather than the field so the image is redrawn.
            IsChecked = !isChecked;
        }

        private void StackPanel_GotFocus(object sender, RoutedEventArgs e)
        {
            isFocused = true;
            UpdateImage();
        }

        private void StackPanel_LostFocus(object sender, RoutedEventArgs e)
        {
            isFocused = false;
            UpdateImage();
        }

        /// <summary>
        /// Maps the two flags to one of four images. For example, focused and unchecked shows
        /// chkFalseFocus, and neither flag shows chkFalse.
        /// </summary>
        private void UpdateImage()
        {
            if (isFocused && isChecked)
            {
                chkBox.Source = chkTrueFocus;
            }
            else if (!isFocused && isChecked)
            {
                chkBox.Source = chkTrue;
            }
            else if (isFocused && !isChecked)
            {
                chkBox.Source = chkFalseFocus;
            }
            else
            {
                chkBox.Source = chkFalse;
            }
        }
    }
}
