/*
 * Builds per-team recoloured copies of the shared static sprite, death and rally-point bitmaps,
 * and caches one solid brush per team hue. Each instance stores a team colour, clones each source
 * image and rewrites every pixel through a callback. Pink key pixels become a half-transparent
 * shadow, red hues turn by the team's hue offset (all hues for ids in fullRecolorIds), Red keeps
 * its hues, and GreenBackGround paints everything one flat green. The static images must be set
 * before construction, and process(i) fills slot i of spriteData and deathData. Colour changes go
 * RGB to HSV, shift the hue, and convert back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using IxdaBex.Sprites;

namespace IxdaBex.Images {
    public class MyColoredImage {
        public enum SpriteColour {
            Red,
            Yellow,
            Green,
            Teal,
            Blue,
            Purple,
            GreenBackGround,
            Last
        }
        /// <summary>
        /// This sentinel marks hue as undefined for black and grey pixels, where no hue can be
        /// computed.
        /// </summary>
        private const double HSV_UNDEFINED = -999;
        /// <summary>
        /// These are hue offsets in degrees, indexed by SpriteColour. GreenBackGround has offset 0,
        /// and Last has no entry.
        /// </summary>
        private static int[] hueDiff = new int[] { 0, 60, 130, 170, 230, 270, 0 };
        private static SolidColorBrush[] solidBrush = new SolidColorBrush[6];
        /// <summary>
        /// Brushes are created lazily and cached per index, for full saturation and value at that
        /// team's hue. For example, index 4 gives hue 230, sector 3 with f≈0.83, so R=0, G≈42 and
        /// B=255.
        /// </summary>
        public static SolidColorBrush get(int colour) {
            if (solidBrush[colour] == null) {
                byte R = 0, G = 0, B = 0;
                ObnozoHSVtoRGB(hueDiff[colour], 1, 1, ref R, ref G, ref B);
                solidBrush[colour] = new SolidColorBrush(Color.FromArgb(255, R, G, B));
            }
            return solidBrush[colour];
        }


        /// <summary>
        /// The two near-identical pinks are key colours that both map to Shadow. Nothing is fully
        /// transparent black, and ReColor passes such pixels through unchanged.
        /// </summary>
        private Color HotPink = Color.FromArgb(255, 254, 0, 219), HotPink2 = Color.FromArgb(255, 255, 0, 220), Nothing = Color.FromArgb(0, 0, 0, 0), Shadow = Color.FromArgb(128, 0, 0, 0);

        private SpriteColour spriteColor;


        /// <summary>
        /// These arrays are indexed by sprite id and sized to GlobalSpriteData.Size; slots stay
        /// null until process fills them.
        /// </summary>
        public ImageData[] spriteData;
        public ImageData[] deathData;
        public WriteableBitmap rallyPts;


        public static WriteableBitmap[] spriteImg;
        public static WriteableBitmap[] deathImg;
        public static WriteableBitmap rallyPtsImg;

        public MyColoredImage(SpriteColour spriteColor) {
            this.spriteColor = spriteColor;
            spriteData = new ImageData[GlobalSpriteData.Size];
            if (spriteColor == SpriteColour.GreenBackGround) {
                return;
            }
            spriteData = new ImageData[GlobalSpriteData.Size];
            deathData = new ImageData[GlobalSpriteData.Size];
            // Each team gets its own clone, so recolouring never alters the shared rallyPtsImg.
            rallyPts = rallyPtsImg.Clone();
            // For Red, hueDiff is 0, so hues would not move anyway; ReFog only swaps pink for
            // shadow and skips the HSV round trip.
            if (spriteColor == SpriteColour.Red) {
                rallyPts.ForEach(ReFog);
            } else {
                rallyPts.ForEach(ReColor);
            }
        }

        /// <summary>
        /// The sprite sheet is cloned and recoloured, then its frame grid is set from the source
        /// size. It has TotalFrames columns and 1 row, or 8 rows for rotating sprites.
        /// </summary>
        public void process(int i) {
            WriteableBitmap img = spriteImg[i].Clone();
            if (spriteColor == SpriteColour.GreenBackGround) {
                img.ForEach(ToGreenBackground);
            } else if (spriteColor == SpriteColour.Red) {
                img.ForEach(ReFog);
            } else if (new List<int>(GlobalSpriteData.fullRecolorIds).Contains(i)) {
                img.ForEach(ReColorGolem);
            } else {
                img.ForEach(ReColor);
            }
            spriteData[i] = new ImageData("Sprite{" + i + "}", img);
            spriteData[i].setFrames(spriteImg[i].PixelWidth, spriteImg[i].PixelHeight, getFrameX(i), getFrameY(i));
            // The green-background variant builds no death images, so deathData stays unallocated
            // for it.
            if (spriteColor == SpriteColour.GreenBackGround) {
                return;
            }
            // Sprites without a death image leave deathData[i] null.
            if (deathImg[i] != null) {
                img = deathImg[i].Clone();
                if (spriteColor == SpriteColour.Red) {
                    img.ForEach(ReFog);
                } else if (new List<int>(GlobalSpriteData.fullRecolorIds).Contains(i)) {
                    img.ForEach(ReColorGolem);
                } else {
                    img.ForEach(ReColor);
                }
                deathData[i] = new ImageData("Death{" + i + "}", img);
                deathData[i].frameWidth = deathImg[i].PixelWidth;
                deathData[i].setFrames(deathImg[i].PixelWidth, deathImg[i].PixelHeight, getFrameY(i));
            }
        }

        private bool isPink(Color color) {
            return color == HotPink || color == HotPink2;
        }

        public Color ReFog(int x, int y, Color color) {
            if (isPink(color)) {
                return Shadow;
            }
            return color;
        }

        /// <summary>
        /// Only reddish pixels, with hue below 11 or above 330, get the team offset, so the rest of
        /// the art keeps its colours. For example, pure red (255,0,0) has h=0; with Blue it becomes
        /// 230, which is R=0, G≈42, B=255.
        /// </summary>
        public Color ReColor(int x, int y, Color color) {
            if (color == Nothing) {
                return color;
            }
            if (isPink(color)) {
                return Shadow;
            }
            double h = 0, s = 0, v = 0;
            byte R = 0, G = 0, B = 0;
            ObnozoRGBtoHSV(color.R, color.G, color.B, ref h, ref s, ref v);
            if (h < 11 || h > 330) {
                h += hueDiff[(int)spriteColor];
            }
            ObnozoHSVtoRGB(h, s, v, ref R, ref G, ref B);
            return Color.FromArgb(color.A, R, G, B);
        }
        /// <summary>
        /// Unlike ReColor, this rotates every hue, so the whole sprite takes on the team tint.
        /// </summary>
        public Color ReColorGolem(int x, int y, Color color) {
            if (color == Nothing) {
                return color;
            }
            if (isPink(color)) {
                return Shadow;
            }
            double h = 0, s = 0, v = 0;
            byte R = 0, G = 0, B = 0;
            ObnozoRGBtoHSV(color.R, color.G, color.B, ref h, ref s, ref v);
            // This shifts hue unconditionally. A gray at -999 is handled by the grayscale branch
            // in ObnozoHSVtoRGB.
            h += hueDiff[(int)spriteColor];
            ObnozoHSVtoRGB(h, s, v, ref R, ref G, ref B);
            return Color.FromArgb(color.A, R, G, B);
        }

        /// <summary>
        /// Only alpha is kept, and the RGB matches MyColors.AllyGreen.
        /// </summary>
        public Color ToGreenBackground(int x, int y, Color color) {
            return Color.FromArgb(color.A, 76, 255, 0);
        }
        private int getFrameX(int spriteId) {
            return GlobalSpriteData.get(spriteId).TotalFrames;
        }
        private int getFrameY(int spriteId) {
            if (!GlobalSpriteData.get(spriteId).rotates) {
                return 1;
            }
            return 8;
        }
        /// <summary>
        /// This is the standard RGB to HSV conversion, with H in degrees from 0 to 360 and S and V
        /// from 0 to 1. For example, (0,0,255) gives H=(4+0)·60=240, S=1, V=1.
        /// </summary>
        private static void ObnozoRGBtoHSV(int R, int G, int B, ref double outH, ref double outS, ref double outV) {
            double rDash = (double)R / 255;
            double gDash = (double)G / 255;
            double bDash = (double)B / 255;
            double cMax = ObnozoMax3(rDash, gDash, bDash);
            double cMin = ObnozoMin3(rDash, gDash, bDash);
            double cDelta = cMax - cMin;

            outV = cMax;

            // Black returns early with S=0, which keeps cDelta/cMax from dividing by zero.
            if (cMax == 0) {
                outH = HSV_UNDEFINED;
                outS = 0;
                return;
            }
            outS = cDelta / cMax;

            // For greys, cDelta is 0 and S is already 0; the hue is undefined, and this early
            // return avoids dividing by zero.
            if (cMax == cMin) {
                outH = HSV_UNDEFINED;
                return;
            }

            // Ties go to red first: (255,255,0) takes this branch with H=(1−0)/1·60=60.
            if (rDash == cMax) {
                outH = (gDash - bDash) / cDelta * 60;
            } else if (gDash == cMax) {
                outH = (2 + (bDash - rDash) / cDelta) * 60;
            } else {
                outH = (4 + (rDash - gDash) / cDelta) * 60;
            }
            // A negative result wraps into range: (255,0,128) gives about −30.1, which becomes
            // 329.9.
            if (outH < 0) {
                outH += 360;
            }
        }

        private static void ObnozoHSVtoRGB(double H, double S, double V, ref byte bR, ref byte bG, ref byte bB) {
            // One wrap each way is enough here because every hueDiff offset is below 360. For
            // example, 350+270=620 becomes 260.
            if (H >= 360) {
                H -= 360.0;
            }
            if (H < 0) {
                H += 360.0;
            }
            double R, G, B;
            // Pixels with zero saturation become grey at value V, whatever their hue.
            if (S == 0 || H == HSV_UNDEFINED) {
                byte temp = (byte)(V * 255);
                bR = temp;
                bG = temp;
                bB = temp;
                return;
            }

            R = G = B = V;

            // The hue is split into six 60-degree sectors. For example, H=130 gives sector 2 with
            // f≈0.17.
            int i = (int)Math.Floor(H / 60);
            double f = H / 60 - i;
            double p = V * (1 - S);
            double q = V * (1 - f * S);
            double t = V * (1 - (1 - f) * S);

            switch (i) {
                case 0:
                    R = V;
                    G = t;
                    B = p;
                    break;
                case 1:
                    R = q;
                    G = V;
                    B = p;
                    break;
                case 2:
                    R = p;
                    G = V;
                    B = t;
                    break;
                case 3:
                    R = p;
                    G = q;
                    B = V;
                    break;
                case 4:
                    R = t;
                    G = p;
                    B = V;
                    break;
                case 5:
                    R = V;
                    G = p;
                    B = q;
                    break;
            }

            // Casting to byte truncates instead of rounding, so 0.999·255 becomes 254.
            bR = (byte)(R * 255);
            bG = (byte)(G * 255);
            bB = (byte)(B * 255);
        }
        /// <summary>
        /// On ties, the later argument is returned; the caller compares by value, so the result is
        /// the same.
        /// </summary>
        private static double ObnozoMax3(double x, double y, double z) {
            if (x > y) {
                if (x > z) {
                    return x;
                } else {
                    return z;
                }
            } else {
                if (y > z) {
                    return y;
                } else {
                    return z; ;
                }
            }
        }
        private static double ObnozoMin3(double x, double y, double z) {
            if (x < y) {
                if (x < z) {
                    return x;
                } else {
                    return z;
                }
            } else {
                if (y < z) {
                    return y;
                } else {
                    return z; ;
                }
            }
        }
    }
}
