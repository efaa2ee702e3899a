// Replaces the WriteableBitmapEx library (Silverlight): the extension methods the game calls, done
// on WPF's WriteableBitmap. Bitmaps are Pbgra32 (premultiplied alpha), as BitmapFactory.New makes them;
// pixels are read with CopyPixels and written back with WritePixels. Silverlight kept a bitmap's
// pixels in a plain array that the game's worker loop reads (the fog); WPF lets only the bitmap's own
// thread read it, so every write is also kept in a copy that GetPixel reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace System.Windows.Media.Imaging
{
    public static class WriteableBitmapExtensions
    {
        class Copy
        {
            public int width;
            public int[] pixels;
        }

        static ConditionalWeakTable<WriteableBitmap, Copy> copies = new ConditionalWeakTable<WriteableBitmap, Copy>();

        public enum BlendMode
        {
            Alpha,
            /// <summary>
            /// The destination's alpha (and so its premultiplied colour) is multiplied by the source's alpha.
            /// </summary>
            Mask
        }

        /// <summary>
        /// Loads a resource of the calling assembly; the path is relative to a folder one level under
        /// the assembly's root, as "../Images/Button/autocasting.png". Returns a new bitmap.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static WriteableBitmap FromResource(this WriteableBitmap bmp, string relativePath)
        {
            string assembly = Assembly.GetCallingAssembly().GetName().Name;
            Uri uri = new Uri("/" + assembly + ";component/" + relativePath.Replace("../", ""), UriKind.Relative);
            using (Stream stream = Application.GetResourceStream(uri).Stream)
            {
                return bmp.FromStream(stream);
            }
        }

        /// <summary>
        /// Decodes an image stream into a new bitmap (in place of Silverlight's SetSource, which
        /// changed the bitmap's size: a WPF bitmap keeps its size).
        /// </summary>
        public static WriteableBitmap FromStream(this WriteableBitmap bmp, Stream stream)
        {
            BitmapSource source = new FormatConvertedBitmap(BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad), PixelFormats.Pbgra32, null, 0);
            WriteableBitmap result = BitmapFactory.New(source.PixelWidth, source.PixelHeight);
            Write(result, All(result), Read(source, All(source)));
            return result;
        }

        /// <summary>
        /// WritePixels already shows the change, so there is nothing left to do.
        /// </summary>
        public static void Invalidate(this WriteableBitmap bmp)
        {
        }

        public static WriteableBitmap Crop(this WriteableBitmap bmp, int x, int y, int width, int height)
        {
            WriteableBitmap result = BitmapFactory.New(width, height);
            Write(result, All(result), Read(bmp, new Int32Rect(x, y, width, height)));
            return result;
        }

        public static WriteableBitmap Crop(this WriteableBitmap bmp, Rect region)
        {
            return bmp.Crop((int)region.X, (int)region.Y, (int)region.Width, (int)region.Height);
        }

        /// <summary>
        /// Returns a new bitmap turned clockwise by 90, 180 or 270 degrees.
        /// </summary>
        public static WriteableBitmap Rotate(this WriteableBitmap bmp, int angle)
        {
            int w = bmp.PixelWidth, h = bmp.PixelHeight;
            int[] pixels = Read(bmp, All(bmp));
            int[] rotated = new int[pixels.Length];
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    if (angle == 90)
                        rotated[x * h + h - 1 - y] = pixels[y * w + x];
                    else if (angle == 180)
                        rotated[(h - 1 - y) * w + w - 1 - x] = pixels[y * w + x];
                    else
                        rotated[(w - 1 - x) * h + y] = pixels[y * w + x];
                }
            }
            WriteableBitmap result = angle == 180 ? BitmapFactory.New(w, h) : BitmapFactory.New(h, w);
            Write(result, All(result), rotated);
            return result;
        }

        /// <summary>
        /// Draws the source over the bitmap; both rectangles have the same size.
        /// </summary>
        public static void Blit(this WriteableBitmap bmp, Rect destRect, WriteableBitmap source, Rect sourceRect)
        {
            bmp.Blit(destRect, source, sourceRect, BlendMode.Alpha);
        }

        public static void Blit(this WriteableBitmap bmp, Rect destRect, WriteableBitmap source, Rect sourceRect, BlendMode blendMode)
        {
            Int32Rect dest = new Int32Rect((int)destRect.X, (int)destRect.Y, (int)destRect.Width, (int)destRect.Height);
            int[] pixels = Read(bmp, dest);
            int[] src = Read(source, new Int32Rect((int)sourceRect.X, (int)sourceRect.Y, dest.Width, dest.Height));
            for (int i = 0; i < pixels.Length; i++)
            {
                int alpha = src[i] >> 24 & 255;
                if (blendMode == BlendMode.Mask)
                    pixels[i] = Scale(pixels[i], alpha);
                else
                    pixels[i] = src[i] + Scale(pixels[i], 255 - alpha);
            }
            Write(bmp, dest, pixels);
        }

        public static void Clear(this WriteableBitmap bmp, Color color)
        {
            int[] pixels = new int[bmp.PixelWidth * bmp.PixelHeight];
            Array.Fill(pixels, ToPixel(color));
            Write(bmp, All(bmp), pixels);
        }

        /// <summary>
        /// Sets the pixels inside the polygon (x and y pairs, the last point equal to the first) to the colour.
        /// </summary>
        public static void FillPolygon(this WriteableBitmap bmp, int[] points, Color color)
        {
            int w = bmp.PixelWidth;
            int[] pixels = Read(bmp, All(bmp));
            int pixel = ToPixel(color);
            List<double> crossings = new List<double>();
            for (int y = 0; y < bmp.PixelHeight; y++)
            {
                crossings.Clear();
                for (int i = 0; i + 3 < points.Length; i += 2)
                {
                    int x1 = points[i], y1 = points[i + 1], x2 = points[i + 2], y2 = points[i + 3];
                    if (y1 <= y && y < y2 || y2 <= y && y < y1)
                        crossings.Add(x1 + (double)(y - y1) * (x2 - x1) / (y2 - y1));
                }
                crossings.Sort();
                for (int c = 0; c + 1 < crossings.Count; c += 2)
                {
                    for (int x = Math.Max(0, (int)Math.Ceiling(crossings[c])); x < Math.Min(w, crossings[c + 1]); x++)
                        pixels[y * w + x] = pixel;
                }
            }
            Write(bmp, All(bmp), pixels);
        }

        /// <summary>
        /// Sets the pixels inside the ellipse to the colour; the part outside the bitmap is left out.
        /// </summary>
        public static void FillEllipseCentered(this WriteableBitmap bmp, int xc, int yc, int xr, int yr, Color color)
        {
            int left = Math.Max(0, xc - xr), top = Math.Max(0, yc - yr);
            int right = Math.Min(bmp.PixelWidth - 1, xc + xr), bottom = Math.Min(bmp.PixelHeight - 1, yc + yr);
            if (left > right || top > bottom)
                return;
            Int32Rect area = new Int32Rect(left, top, right - left + 1, bottom - top + 1);
            int[] pixels = Read(bmp, area);
            int pixel = ToPixel(color);
            long rx2 = (long)xr * xr, ry2 = (long)yr * yr;
            for (int y = top; y <= bottom; y++)
            {
                for (int x = left; x <= right; x++)
                {
                    if ((long)(x - xc) * (x - xc) * ry2 + (long)(y - yc) * (y - yc) * rx2 <= rx2 * ry2)
                        pixels[(y - top) * area.Width + x - left] = pixel;
                }
            }
            Write(bmp, area, pixels);
        }

        public static Color GetPixel(this WriteableBitmap bmp, int x, int y)
        {
            Copy copy;
            if (copies.TryGetValue(bmp, out copy))
                return ToColor(copy.pixels[y * copy.width + x]);
            // Never written since BitmapFactory.New, so still transparent (read without the bitmap,
            // which the worker loop may not touch).
            return Color.FromArgb(0, 0, 0, 0);
        }

        /// <summary>
        /// Replaces every pixel by func(x, y, colour).
        /// </summary>
        public static void ForEach(this WriteableBitmap bmp, Func<int, int, Color, Color> func)
        {
            int w = bmp.PixelWidth;
            int[] pixels = Read(bmp, All(bmp));
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = ToPixel(func(i % w, i / w, ToColor(pixels[i])));
            }
            Write(bmp, All(bmp), pixels);
        }

        static Int32Rect All(BitmapSource bmp)
        {
            return new Int32Rect(0, 0, bmp.PixelWidth, bmp.PixelHeight);
        }

        static int[] Read(BitmapSource bmp, Int32Rect area)
        {
            int[] pixels = new int[area.Width * area.Height];
            bmp.CopyPixels(area, pixels, area.Width * 4, 0);
            return pixels;
        }

        static void Write(WriteableBitmap bmp, Int32Rect area, int[] pixels)
        {
            bmp.WritePixels(area, pixels, area.Width * 4, 0);
            Copy copy = copies.GetValue(bmp, b => new Copy() { width = b.PixelWidth, pixels = new int[b.PixelWidth * b.PixelHeight] });
            for (int row = 0; row < area.Height; row++)
                Array.Copy(pixels, row * area.Width, copy.pixels, (area.Y + row) * copy.width + area.X, area.Width);
        }

        /// <summary>
        /// Multiplies the four channels of a pixel by alpha / 255.
        /// </summary>
        static int Scale(int pixel, int alpha)
        {
            return (pixel >> 24 & 255) * alpha / 255 << 24 | (pixel >> 16 & 255) * alpha / 255 << 16
                | (pixel >> 8 & 255) * alpha / 255 << 8 | (pixel & 255) * alpha / 255;
        }

        static int ToPixel(Color color)
        {
            return color.A << 24 | color.R * color.A / 255 << 16 | color.G * color.A / 255 << 8 | color.B * color.A / 255;
        }

        static Color ToColor(int pixel)
        {
            int a = pixel >> 24 & 255;
            if (a == 0)
                return Color.FromArgb(0, 0, 0, 0);
            return Color.FromArgb((byte)a, (byte)((pixel >> 16 & 255) * 255 / a), (byte)((pixel >> 8 & 255) * 255 / a), (byte)((pixel & 255) * 255 / a));
        }
    }
}
