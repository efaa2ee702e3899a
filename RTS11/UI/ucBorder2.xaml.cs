/*
 * Draws a frame from one corner image and one side image. Both are loaded once into static fields
 * shared by every instance and rotated by 90, 180 and 270 degrees to make the other three corners
 * and sides. Each instance places the eight images in the outer cells of its grid and leaves the
 * middle cell free for content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace RTS11.UI
{
    public partial class ucBorder2 : Grid
    {
        /// <summary>
        /// Static initializers run in textual order, so cornerTL and SideB must stay above the
        /// fields that clone them or those fields would clone null.
        /// </summary>
        static WriteableBitmap cornerTL = (BitmapFactory.New(0,0)).FromResource("../Images/UI/border2corner.png");
        static WriteableBitmap cornerTR = cornerTL.Clone().Rotate(90);
        static WriteableBitmap cornerBR = cornerTL.Clone().Rotate(180);
        static WriteableBitmap cornerBL = cornerTL.Clone().Rotate(270);
        static WriteableBitmap SideB = (BitmapFactory.New(0,0)).FromResource("../Images/UI/border2side.png");
        static WriteableBitmap SideL = SideB.Clone().Rotate(90);
        static WriteableBitmap SideT = SideB.Clone().Rotate(180);
        static WriteableBitmap SideR = SideB.Clone().Rotate(270);

        public ucBorder2()
        {
            InitializeComponent();
            // An element with no SetRow or SetColumn call defaults to 0, so this corner lands at
            // row 0, column 0. The other corners go to (0,2), (2,2) and (2,0).
            this.Children.Add(new Image { Source = cornerTL });
            var image = new Image { Source = cornerTR };
            Grid.SetColumn(image, 2);
            this.Children.Add(image);
            image = new Image { Source = cornerBR };
            Grid.SetRow(image, 2);
            Grid.SetColumn(image, 2);
            this.Children.Add(image);
            image = new Image { Source = cornerBL };
            Grid.SetRow(image, 2);
            this.Children.Add(image);

            // Sides use Stretch.Fill so they fill the middle row or column at (1,0), (0,1), (1,2)
            // and (2,1), whatever size the frame is.
            image = new Image { Source = SideL, Stretch = Stretch.Fill };
            Grid.SetRow(image, 1);
            Children.Add(image);
            image = new Image { Source = SideT, Stretch = Stretch.Fill };
            Grid.SetColumn(image, 1);
            Children.Add(image);
            image = new Image { Source = SideR, Stretch = Stretch.Fill };
            Grid.SetRow(image, 1);
            Grid.SetColumn(image, 2);
            Children.Add(image);
            image = new Image { Source = SideB, Stretch = Stretch.Fill };
            Grid.SetRow(image, 2);
            Grid.SetColumn(image, 1);
            Children.Add(image);
        }
    }
}
