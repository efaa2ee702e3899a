// Replaces Silverlight's constructor new WriteableBitmap(width, height): a transparent Pbgra32 bitmap
// at 96 dpi. WPF cannot make an empty bitmap, so a size of 0 becomes 1 (callers that start from
// New(0, 0) replace it with FromResource, FromStream or Crop).
using System;

namespace System.Windows.Media.Imaging
{
    public static class BitmapFactory
    {
        public static WriteableBitmap New(int pixelWidth, int pixelHeight)
        {
            return new WriteableBitmap(Math.Max(pixelWidth, 1), Math.Max(pixelHeight, 1), 96, 96, PixelFormats.Pbgra32, null);
        }
    }
}
