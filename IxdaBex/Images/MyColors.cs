/*
 * Holds shared, app-wide solid brushes. AllyGreen has the same RGB as
 * MyColoredImage.ToGreenBackground, and Shadow has the same half-transparent black as its Shadow
 * key colour. Queue is an opaque yellow-orange. Every field is a single mutable static instance,
 * so changing a brush's colour changes it for every user.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using IxdaBex.Sprites;

namespace IxdaBex.Images {
    public static class MyColors {
        public static SolidColorBrush AllyGreen = new SolidColorBrush(Color.FromArgb(255, 76, 255, 0));
        public static SolidColorBrush Green = new SolidColorBrush(Colors.Green);
        public static SolidColorBrush Red = new SolidColorBrush(Colors.Red);
        public static SolidColorBrush Yellow = new SolidColorBrush(Colors.Yellow);
        public static SolidColorBrush Blue = new SolidColorBrush(Colors.Blue);
        public static SolidColorBrush Black = new SolidColorBrush(Colors.Black);
        public static SolidColorBrush Gray = new SolidColorBrush(Colors.Gray);
        public static SolidColorBrush White = new SolidColorBrush(Colors.White);
        public static SolidColorBrush Transparent = new SolidColorBrush(Colors.Transparent);
        public static SolidColorBrush Queue = new SolidColorBrush(Color.FromArgb(255, 255, 216, 0));
        public static SolidColorBrush Shadow = new SolidColorBrush(Color.FromArgb(128, 0, 0, 0));
    }
}
