/*
 * Frame built in code from two bitmaps, one corner and one side image. The static fields load each
 * once and derive the other three orientations by rotating clones. The constructor places the four
 * corners in the outer cells of rows and columns 0 to 2 and stretches the four sides along the
 * middle row and column. It adds nothing to the centre cell.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace RTS11.UI
{
    public partial class ucBorder : Grid
    {
        private static WriteableBitmap cornerTL = BitmapFactory.New(0, 0).FromResource("../Images/UI/border1corner.png");
        /// <summary>
        /// The corner art is the top-left one; turns of 90, 180 and 270 degrees give top-right,
        /// bottom-right and bottom-left.
        /// </summary>
        private static WriteableBitmap cornerTR = cornerTL.Clone().Rotate(90);
        private static WriteableBitmap cornerBR = cornerTL.Clone().Rotate(180);
        private static WriteableBitmap cornerBL = cornerTL.Clone().Rotate(270);

        /// <summary>
        /// The side art is the bottom edge; the same turns give left, top and right.
        /// </summary>
        private static WriteableBitmap SideB = BitmapFactory.New(0, 0).FromResource("../Images/UI/border1side.png");
        private static WriteableBitmap SideL = SideB.Clone().Rotate(90);
        private static WriteableBitmap SideT = SideB.Clone().Rotate(180);
        private static WriteableBitmap SideR = SideB.Clone().Rotate(270);
        
        public ucBorder()
        {
            InitializeComponent();

            // Added after InitializeComponent, so these images follow the XAML children and draw
            // over them where cells overlap.
            Image cTL = new Image();
            cTL.Source = cornerTL;
            Children.Add(cTL);

            Image cTR = new Image();
            cTR.Source = cornerTR;
            Grid.SetColumn(cTR, 2);
            Children.Add(cTR);

            Image cBR = new Image();
            cBR.Source = cornerBR;
            Grid.SetRow(cBR, 2);
            Grid.SetColumn(cBR, 2);
            Children.Add(cBR);

            Image cBL = new Image();
            cBL.Source = cornerBL;
            Grid.SetRow(cBL, 2);
            Children.Add(cBL);

            Image sL = new Image();
            sL.Source = SideL;
            // Sides fill their cell so the frame stretches with the control, while the corners
            // keep the default stretch.
            sL.Stretch = Stretch.Fill;
            Grid.SetRow(sL, 1);
            Children.Add(sL);

            Image sT = new Image();
            sT.Source = SideT;
            sT.Stretch = Stretch.Fill;
            Grid.SetColumn(sT, 1);
            Children.Add(sT);

            Image sR = new Image();
            sR.Source = SideR;
            sR.Stretch = Stretch.Fill;
            Grid.SetRow(sR, 1);
            Grid.SetColumn(sR, 2);
            Children.Add(sR);

            Image sB = new Image();
            sB.Source = SideB;
            sB.Stretch = Stretch.Fill;
            Grid.SetRow(sB, 2);
            Grid.SetColumn(sB, 1);
            Children.Add(sB);
        }
    }
}
