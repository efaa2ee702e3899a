/*
 * Describes one skirmish map or mission: its tile grid, victory conditions and completion flag,
 * with static lists of each kind. GenerateMap reads the map's text resource to fill tileGrid,
 * queue sprites and render the map bitmap. getTile clamps lookups to the grid. SaveStory and
 * LoadStory convert mission completion to and from a string of '0' and '1' characters.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System.IO;
using System.Windows;
using System.Windows.Media;
using IxdaBex.Images;
using IxdaBex.Sprites;

namespace IxdaBex.Map
{
    public class Maps
    {
        public static Maps[] skirmishMaps;
        public static Maps[] missions;
        public List<VictoryCondition> conditions = new List<VictoryCondition>();
        public String description;
        public bool completed;
        /// <summary>
        /// True if this map is completed, if its number is 5, or if the mission before it in
        /// missions is completed. missions[0] falls back to its own flag.
        /// </summary>
        public bool isCompleted
        {
            get
            {
                if (completed) return true;
                if (number == 5) return true;
                for (int i = 1; i < missions.Length; i++)
                {
                    if (missions[i] == this)
                    {
                        return missions[i-1].completed;
                    }
                }
                return completed;
            }
        }
        public string Name { get; set; }
        public bool isMission;
        public ImageSource miniSource;
        private Uri dataUri;
        public double MiniMod;
        public Tile[,] tileGrid;
        public WriteableBitmap mapSrc;
        public int width;
        public int height;
        private int tileX;
        private int tileY;
        public int number;

        /// <summary>
        /// Gray while isCompleted is false, black otherwise.
        /// </summary>
        public SolidColorBrush color
        {
            get
            {
                if (!isCompleted)
                    return MyColors.Gray;
                else
                    return MyColors.Black;
            }
        }

        public Maps(int tileX, int tileY, int number, String name, String description, ImageSource miniSource, Uri dataUri, bool isMission)
        {
            this.Name = name;
            this.description = description;
            // Skirmish maps start completed; missions start not completed.
            this.completed = !isMission;
            this.isMission = isMission;
            width = tileX * Tile.TileSize;
            height = tileY * Tile.TileSize;
            this.miniSource = miniSource;
            this.dataUri = dataUri;
            // Scales the map to a 140-pixel-wide minimap: a width of 1400 gives MiniMod 10.
            this.MiniMod = (double)width / 140;

            this.tileX = tileX;
            this.tileY = tileY;
            this.number = number;
            tileGrid = new Tile[tileX, tileY];
        }

        /// <summary>
        /// Resets the conditions first. The first tileY lines hold one digit per tile, and every
        /// remaining line is passed to FutureSprite.Add. Tile images are drawn in a separate pass
        /// before borders, so borders go on top of neighbouring tiles.
        /// </summary>
        public WriteableBitmap GenerateMap()
        {
            foreach (VictoryCondition vc in conditions)
            {
                vc.Reset();
            }
            StreamResourceInfo sri;
            sri = Application.GetResourceStream(dataUri);

            StreamReader sr = new StreamReader(sri.Stream);

            string str;
            for (int i = 0; i < tileY; i++)
            {
                str = sr.ReadLine();
                for (int j = 0; j < tileX; j++)
                {
                    tileGrid[j, i] = new Tile(j, i, (int)Char.GetNumericValue(str[j]));
                }
            }
            while ((str = sr.ReadLine()) != null)
            {
                FutureSprite.Add(str);
            }
            sr.Close();

            this.mapSrc = BitmapFactory.New(this.width, this.height);

            foreach (Tile tile in tileGrid)
            {
                tile.ApplyMapImg(this.mapSrc);
            }
            foreach (Tile tile in tileGrid)
            {
                tile.ApplyMapBorders(this.mapSrc);
            }
            this.mapSrc.Invalidate();
            return this.mapSrc;
        }



        /// <summary>
        /// Out-of-range coordinates are clamped to the nearest edge: (-3, 50) on a 20 by 10 grid
        /// returns tile (0, 9).
        /// </summary>
        public Tile getTile(int x, int y)
        {
            if (x < 0)
                x = 0;
            else if (x > tileX - 1)
                x = tileX - 1;
            if (y < 0)
                y = 0;
            else if (y > tileY - 1)
                y = tileY - 1;
            return tileGrid[x, y];
        }

        public Tile getTile(System.Windows.Point p)
        {
            return getTile((int)(p.X / Tile.TileSize), (int)(p.Y / Tile.TileSize));
        }

        /// <summary>
        /// The i-th character sets missions[i], so data needs at least missions.Length characters.
        /// </summary>
        public static void LoadStory(string data)
        {
            char[] dataList = data.ToCharArray();
            for (int i = 0; i < missions.Length; i++)
            {
                missions[i].completed = (dataList[i] == '1');
            }
        }

        public static string SaveStory()
        {
            string str = "";
            for (int i = 0; i < missions.Length; i++)
            {
                str += missions[i].completed ? "1" : "0";
            }
            return str;
        }
    }
}
