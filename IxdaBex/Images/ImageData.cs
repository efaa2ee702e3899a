/*
 * Loads a sprite sheet from an application resource stream and slices it into a grid of equal
 * frames stored as bmp[column, row]. The three-argument constructor passes only the row count, and
 * setFrames then derives the column count from it. The offset methods tell a host canvas where to
 * place a frame relative to the sprite's own origin.
 */
using System;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.IO;

using IxdaBex.Helper;
using Vector = IxdaBex.Helper.Vector;

namespace IxdaBex.Images
{
    public class ImageData
    {
        public int frameWidth, frameHeight;
        /// <summary>
        /// Indexed as bmp[column, row]; stays null until setFrames runs, which the name-and-bitmap
        /// constructor never calls.
        /// </summary>
        public WriteableBitmap[,] bmp;

        WriteableBitmap tempImg;

        public int frameX = 1, frameY = 1;

        public ImageData(string name, WriteableBitmap tempBmp)
        {
            tempImg = tempBmp;
        }
        public ImageData(string uri, string name, int frameY)
        {
            Stream stream = Application.GetResourceStream(new Uri(uri, UriKind.Relative)).Stream;
            WriteableBitmap wb = BitmapFactory.New(0, 0);
            wb = wb.FromStream(stream);
            stream.Dispose();
            tempImg = wb;
            frameWidth = wb.PixelWidth;
            setFrames(wb.PixelWidth, wb.PixelHeight, frameY);
        }
        /// <summary>
        /// Crops from tempImg, so tempImg must be assigned before this runs; the frame size is
        /// truncated by integer division.
        /// </summary>
        public void setFrames(int width, int height, int frameX, int frameY)
        {
            width /= frameX;
            height /= frameY;
            this.frameX = frameX;
            this.frameY = frameY;
            this.frameWidth = width;
            this.frameHeight = height;
            bmp = new WriteableBitmap[frameX, frameY];
            for (int j = 0; j < frameY; j++)
            {
                for (int i = 0; i < frameX; i++)
                {
                    bmp[i, j] = BitmapFactory.New(0, 0);
                    bmp[i, j] = tempImg.Crop(new Rect(i * width, j * height, width, height));
                }
            }
        }
        public void setFrames(int width, int height, int frameY)
        {
            // Frames are treated as square: frame height is height / frameY, and the column count
            // is how many of those fit across. Example: a 800×200 sheet with frameY 2 gives
            // 100-pixel frames and frameX 8.
            int frameX = width / (height / frameY);
            setFrames(width, height, frameX, frameY);
        }


        public Vector positionDifference()
        {
            return new Vector(xDifference(), yDifference());
        }
        public float xDifference()
        {
            return -20;
        }
        public float yDifference()
        {
            // Example: frameWidth 100 and frameHeight 80 give 100 - 40 - 80 = -20.
            return frameWidth - 40 - frameHeight;
        }
    }
}
