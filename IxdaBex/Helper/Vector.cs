using System;
using System.Windows;

namespace IxdaBex.Helper
{
    /// <summary>
    /// A 2D offset in map pixels, Y pointing down. Angles are in degrees, 0 pointing up and
    /// growing clockwise on screen, so (1,0) is 90 and (0,1) is 180.
    /// </summary>
    public struct Vector
    {
        public double X;
        public double Y;

        public static readonly Vector Zero = new Vector(0, 0);

        public Vector(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// The offset from b to a, that is a - b.
        /// </summary>
        public Vector(Point a, Point b)
        {
            X = a.X - b.X;
            Y = a.Y - b.Y;
        }

        public double Length
        {
            get
            {
                return Math.Sqrt(X * X + Y * Y);
            }
        }

        /// <summary>
        /// In [0, 360). For example (0,-1) gives 0 and (-1,0) gives 270.
        /// </summary>
        public double Angle
        {
            get
            {
                double angle = Math.Atan2(X, -Y) * (180.0 / Math.PI);
                if (angle < 0)
                {
                    angle += 360;
                }
                return angle;
            }
        }

        public void Normalize()
        {
            double length = Length;
            X /= length;
            Y /= length;
        }

        /// <summary>
        /// Turns the vector clockwise on screen, so Angle grows by the given degrees.
        /// </summary>
        public void Rotate(double degrees)
        {
            double rad = degrees * (Math.PI / 180.0);
            double cos = Math.Cos(rad);
            double sin = Math.Sin(rad);
            double x = X * cos - Y * sin;
            Y = X * sin + Y * cos;
            X = x;
        }

        public static Vector operator -(Vector v)
        {
            return new Vector(-v.X, -v.Y);
        }

        public static Vector operator *(Vector v, double d)
        {
            return new Vector(v.X * d, v.Y * d);
        }

        public static Point operator +(Point p, Vector v)
        {
            return new Point(p.X + v.X, p.Y + v.Y);
        }

        public static Point operator -(Point p, Vector v)
        {
            return new Point(p.X - v.X, p.Y - v.Y);
        }

        public static bool operator ==(Vector a, Vector b)
        {
            return a.X == b.X && a.Y == b.Y;
        }

        public static bool operator !=(Vector a, Vector b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is Vector && this == (Vector)obj;
        }

        public override int GetHashCode()
        {
            return X.GetHashCode() ^ Y.GetHashCode();
        }
    }
}
