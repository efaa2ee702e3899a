/*
 * Axis-aligned rectangle with float coordinates, built from floats, doubles or two corner points,
 * with edge accessors and an overlap test. Its fields are public and mutable, so Copy gives a
 * separate instance that can be changed without affecting the source.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;


namespace IxdaBex.Helper
{
    public class FloatRect
    {
        public float X;

        public float Y;

        public float Width;

        public float Height;

        public float Left
        {
            get 
            {
                return X;
            }
        }

        public float Right
        {
            get 
            {
                return this.X + this.Width;
            }
        }

        public float Top
        {
            get 
            {
                return Y;
            }
        }

        public float Bottom
        {
            get 
            {
                return this.Y + this.Height;
            }
        }

        public FloatRect(float x, float y, float width, float height) 
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Narrows each double to float, so very large or very precise values lose precision.
        /// </summary>
        public FloatRect(double x, double y, double width, double height) 
        {
            X = (float)x;
            Y = (float)y;
            Width = (float)width;
            Height = (float)height;
        }

        /// <summary>
        /// Accepts the corners in any order: (10,5) and (2,8) give X 2, Y 5, Width 8 and Height 3.
        /// </summary>
        public FloatRect(Point a, Point b) 
        {
            X = (float)Math.Min(a.X, b.X);
            Y = (float)Math.Min(a.Y, b.Y);
            Width = (float)Math.Abs(a.X - b.X);
            Height = (float)Math.Abs(a.Y - b.Y);
        }

        public FloatRect Copy()
        {
            return new FloatRect(X, Y, Width, Height);
        }

        public bool Intersects(FloatRect rect)
        {
            // The comparisons are strict, so rectangles that only touch count as intersecting.
            // With this X 0 and Width 10, and rect X 10, rect.Left (10) is not greater than Right
            // (10), so the result is true.
            if (rect.Left > this.Right || rect.Right < this.Left || rect.Top > this.Bottom || rect.Bottom < this.Top)
            {
                //	for nonintersection (the current rectangle doesn't intersect "rect")
                return false;
            }

            return true;
        }
    }
}
