/*
 * Row showing one victory condition: the description is appended to the text from the markup, and
 * an icon shows whether playerA has achieved it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using IxdaBex;
using IxdaBex.Images;
using IxdaBex.Map;
using IxdaBex.Players;

namespace RTS11.UI
{
    public partial class BulletListItem : Grid
    {
        /// <summary>
        /// The images are static, so every row shares the two loaded bitmaps.
        /// </summary>
        private static ImageSource chkTrue = new BitmapImage(new Uri("/RTS11;component/Images/UI/chkTrue.png", UriKind.Relative));
        private static ImageSource chkFalse = new BitmapImage(new Uri("/RTS11;component/Images/UI/chkFalse.png", UriKind.Relative));
        public BulletListItem(VictoryCondition vc, bool check = true, bool white = false)
        {
            InitializeComponent();
            txtContent.Text += vc.getDescription();
            // Passing check as false always shows the unchecked icon without asking the condition.
            if (check && vc.isAchieved(BattleController.playerA))
                img.Source = chkTrue;
            else
                img.Source = chkFalse;
            if (white)
                txtContent.Foreground = MyColors.White;
        }
    }
}
