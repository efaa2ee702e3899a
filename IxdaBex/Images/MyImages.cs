/*
 * Lazily created singleton that holds shared images: icon arrays indexed by enum value, the carry
 * and building-death sheets, one MyColoredImage slot per sprite colour, and a static cache of
 * round dark overlays keyed by percent. The private constructor loads every icon and the fixed
 * sheets. Colour slots start empty and are filled through ColorSprite, which MustFill lets callers
 * check first. The getters do plain array lookups with the enum value cast to an index.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using IxdaBex.Sprites;
using IxdaBex.Players;
using IxdaBex.Commands;
using System.Windows;

namespace IxdaBex.Images
{
    public class MyImages
    {
        /// <summary>
        /// One slot for each percent rounded to hundredths, indices 0 to 100; filled lazily by
        /// getDarkPercent.
        /// </summary>
        static WriteableBitmap[] darkPercent = new WriteableBitmap[101];

        static MyImages instance;
        public ImageData woodCarry, goldCarry;
        public ImageData bldDeath;

        BitmapImage[] iconResource;
        BitmapImage[] iconTargetCommand;
        BitmapImage[] iconInstantCommand;
        BitmapImage[] iconStats;

        /// <summary>
        /// Each slot is null until ColorSprite is called with -1 for that colour.
        /// </summary>
        public MyColoredImage[] myColoredImage = new MyColoredImage[(int)MyColoredImage.SpriteColour.Last];

        private MyImages()
        {
            #region IconColor Initialize
            iconResource = new BitmapImage[3];
            // The file name is the enum member's name, so each icon file must be named exactly
            // after its member; only the first three values get icons.
            for (int i = 0; i < 3; i++)
                iconResource[i] = new BitmapImage(new Uri("/IxdaBex;component/Images/Icon/" + (Resource.ResourceType)i + ".png", UriKind.Relative));

            iconTargetCommand = new BitmapImage[9];
            for (int i = 0; i < 9; i++)
                iconTargetCommand[i] = new BitmapImage(new Uri("/IxdaBex;component/Images/Icon/Cmd/" + (ITargetCmd.TargetCmdType)i + ".png", UriKind.Relative));

            iconInstantCommand = new BitmapImage[6];
            for (int i = 0; i < 6; i++)
                iconInstantCommand[i] = new BitmapImage(new Uri("/IxdaBex;component/Images/Icon/Cmd/" + (InstantCmd.InstantCmdType)i + ".png", UriKind.Relative));

            iconStats = new BitmapImage[(int)BattleStats.StatsEnum.Last];
            for (int i = 0; i < (int)BattleStats.StatsEnum.Last; i++)
                iconStats[i] = new BitmapImage(new Uri("/IxdaBex;component/Images/Icon/Stats/" + (BattleStats.StatsEnum)i + ".png", UriKind.Relative));
            #endregion

            // The argument 8 is the row count; ImageData derives the column count from it.
            woodCarry = new ImageData("/IxdaBex;component/Images/Carry/carryWood.png", "carryWood", 8);
            goldCarry = new ImageData("/IxdaBex;component/Images/Carry/carryGold.png", "carryGold", 8);
            bldDeath = new ImageData("/IxdaBex;component/Images/Sprites/bldDeath.png", "bldDeath", 1);
        }
        public static MyImages Instance
        {
            get
            {
                // Created on first access, so the icons load the first time anything asks for
                // Instance.
                if (instance == null)
                    instance = new MyImages();

                return instance;
            }
        }
        /// <summary>
        /// Throws if this colour's slot has not yet been created through ColorSprite(-1).
        /// </summary>
        public ImageData getDeathData(int spriteId, MyColoredImage.SpriteColour spriteColour) { return myColoredImage[(int)spriteColour].deathData[spriteId]; }
        
        public WriteableBitmap getRallyPts(Player p) { return myColoredImage[(int)p.spriteColour].rallyPts; }
        public ImageData getSpriteData(MyColoredImage.SpriteColour spriteColour, int spriteId) { return myColoredImage[(int)(spriteColour)].spriteData[spriteId]; }

        public BitmapImage getIcon(Resource.ResourceType resourceType) { return iconResource[(int)resourceType]; }
        public BitmapImage getIcon(ITargetCmd.TargetCmdType commandType) { return iconTargetCommand[(int)commandType];  }
        public BitmapImage getIcon(InstantCmd.InstantCmdType commandType) { return iconInstantCommand[(int)commandType]; }
        public BitmapImage getIcon(BattleStats.StatsEnum statsEnum) { return iconStats[(int)statsEnum]; }

        /// <summary>
        /// Returns a 20×20 black square with a transparent pie wedge swept clockwise from the top,
        /// cached per rounded percent; returns null for zero or negative input. Valid input lies in
        /// (0, 1], so the index stays within 0..100.
        /// </summary>
        public static WriteableBitmap getDarkPercent(double percent)
        {
            int size = 20;
            if (percent > 0)
            {
                percent = Math.Round(percent, 2);
                int i = (int)Math.Round(percent * 100);
                if (darkPercent[i] != null)
                    return darkPercent[i];

                int half = size / 2;

                WriteableBitmap wb = BitmapFactory.New(size, size);
                wb.Clear(Colors.Black);

                // The transparent wedge spans this many degrees, so it shrinks as percent grows.
                // Example: percent 0.25 gives 270 degrees, leaving a 90-degree black slice.
                int newAngle = 360 - (int)(360 * percent);

                // Room for the start points, one corner per quarter turn and the closing points.
                // Example: 270 degrees gives 3 * 2 + 8 = 14 ints, i.e. 7 points.
                int[] arr = new int[newAngle / 90 * 2 + 4 + 4]; //die +4 am Anfang sind die standard midlle, erste Linie, erste Ecke

                // The polygon starts at the centre, then runs to the middle of the top edge.
                arr[0] = half;
                arr[1] = half;

                arr[2] = half;
                arr[3] = 0;

                // Corners are added clockwise: top-right, bottom-right, bottom-left, then
                // top-left, each once the sweep passes it.
                if (newAngle > 45){
                    arr[4] = size;
                    arr[5] = 0;
                }
                if (newAngle > 135){
                    arr[6] = size;
                    arr[7] = size;
                }
                if (newAngle > 225){
                    arr[8] = 0;
                    arr[9] = size;
                }
                if (newAngle > 315){
                    arr[10] = 0;
                    arr[11] = 0;
                }
                // The arc end point uses radius 200, ten times the bitmap size, so the wedge edge
                // runs past the border. Example for 270 degrees: sin is -1, so x = 10 - 200 =
                // -190, and cos is 0, so y = 10.
                arr[(newAngle / 90) * 2 + 4] = half + (int)(Math.Sin(newAngle * 0.017453292519943295) * 200);
                arr[(newAngle / 90) * 2 + 5] = half - (int)(Math.Cos(newAngle * 0.017453292519943295) * 200);

                // Closing back at the centre completes the wedge.
                arr[(newAngle / 90) * 2 + 6] = half;
                arr[(newAngle / 90) * 2 + 7] = half;

                wb.FillPolygon(arr, Colors.Transparent);
                wb.Invalidate();
                // Cached, so later calls that round to the same hundredth reuse this bitmap.
                darkPercent[i] = wb;
                return wb;
            }
            return null;
        }
        public bool MustFill(MyColoredImage.SpriteColour spriteColour)
        {
            // True while this colour's slot is still unfilled.
            return myColoredImage[(int)(spriteColour)]==null;
        }
        /// <summary>
        /// Must first be called with i == -1 to create the slot; any other i is passed to that
        /// slot's process, which throws if the slot is missing.
        /// </summary>
        public void ColorSprite(MyColoredImage.SpriteColour spriteColour, int i)
        {
            if (i == -1)
            {
                myColoredImage[(int)(spriteColour)] = new MyColoredImage(spriteColour);
                return;
            }
            myColoredImage[(int)(spriteColour)].process(i);
        }
    }
}
