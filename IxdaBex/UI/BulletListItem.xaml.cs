/*
 * A list row that shows a victory condition's description with a check icon, ticked only when
 * checking is asked for and playerA has achieved the condition; white switches the text colour.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using IxdaBex.Images;
using IxdaBex.Map;

namespace IxdaBex.UI
{
    public partial class BulletListItem : Grid
    {
        /// <summary>
        /// Both icons are loaded once and shared by every row.
        /// </summary>
        static ImageSource chkTrue = new BitmapImage(new Uri("/IxdaBex;component/Images/UI/chkTrue.png", UriKind.Relative));
        static ImageSource chkFalse = new BitmapImage(new Uri("/IxdaBex;component/Images/UI/chkFalse.png", UriKind.Relative));

        public BulletListItem(VictoryCondition vc, bool check = true, bool white = false)
        {
            // Required to initialize variables
            InitializeComponent();
            // Appended to whatever text the markup already set.
            txtContent.Text += vc.getDescription();
            if (check && vc.isAchieved(BattleController.playerA))
            {
                img.Source = chkTrue;
            }
            else
            {
                img.Source = chkFalse;
            }

            if (white)
            {
                txtContent.Foreground = MyColors.White;
            }
        }
    }
}
