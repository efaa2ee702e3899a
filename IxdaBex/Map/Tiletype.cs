/*
 * Terrain tile types: movement speed, whether the tile is buildable, and the sprite ids it can
 * spawn. The image constructor builds eight edge and corner variants of the tile image, using side
 * and corner masks that are loaded once and rotated. The other constructor stores only a
 * replaceTypeId and leaves every image null. The static tileTypes array is the shared table of
 * types.
 */
using System.Windows;
using System.Windows.Media.Imaging;

namespace IxdaBex.Map
{
    public class TileType
    {
        public static TileType[] tileTypes;

        public int tileTypeId;
        public double speed;
        public bool buildable;
        public int posMod;
        public int[] spriteIds;

        public WriteableBitmap img;
        public WriteableBitmap imgL;
        public WriteableBitmap imgT;
        public WriteableBitmap imgR;
        public WriteableBitmap imgB;
        public WriteableBitmap imgTL;
        public WriteableBitmap imgTR;
        public WriteableBitmap imgBL;
        public WriteableBitmap imgBR;

        private static WriteableBitmap maskL = BitmapFactory.New(0, 0).FromResource("../Map/Tiles/SideMask.png");
        /// <summary>
        /// The side masks are one image rotated by 90, 180 and 270 degrees.
        /// </summary>
        private static WriteableBitmap maskT = maskL.Clone().Rotate(90);
        private static WriteableBitmap maskR = maskL.Clone().Rotate(180);
        private static WriteableBitmap maskB = maskL.Clone().Rotate(270);
        /// <summary>
        /// The corner masks come from a second image: TR is rotated 90 degrees, BR 180 and BL 270.
        /// </summary>
        private static WriteableBitmap maskTL = BitmapFactory.New(0, 0).FromResource("../Map/Tiles/Mask.png");
        private static WriteableBitmap maskTR = maskTL.Clone().Rotate(90);
        private static WriteableBitmap maskBL = maskTL.Clone().Rotate(270);
        private static WriteableBitmap maskBR = maskTL.Clone().Rotate(180);

        /// <summary>
        /// Stays -1 unless the constructor without an image sets it.
        /// </summary>
        public int replaceTypeId = -1;

        public TileType(int tileTypeId, double speed, bool buildable, 
            int replaceTypeId)
        {
            this.tileTypeId = tileTypeId;
            this.speed = speed;
            this.buildable = buildable;
            this.replaceTypeId = replaceTypeId;
        }

        public TileType(int tileTypeId, double speed, bool buildable,
            WriteableBitmap img)
        {
            this.tileTypeId = tileTypeId;
            this.speed = speed;
            this.buildable = buildable;
            this.img = img;

            // Each variant masks its own clone, so img itself stays unmasked. The blit covers the
            // whole Tile.tileRect using Mask blending.
            imgTL = img.Clone();
            imgTL.Blit(Tile.tileRect, maskTL, Tile.tileRect, WriteableBitmapExtensions.BlendMode.Mask);

            imgTR = img.Clone();
            imgTR.Blit(Tile.tileRect, maskTR, Tile.tileRect, WriteableBitmapExtensions.BlendMode.Mask);

            imgBL = img.Clone();
            imgBL.Blit(Tile.tileRect, maskBL, Tile.tileRect, WriteableBitmapExtensions.BlendMode.Mask);

            imgBR = img.Clone();
            imgBR.Blit(Tile.tileRect, maskBR, Tile.tileRect, WriteableBitmapExtensions.BlendMode.Mask);

            imgL = img.Clone();
            imgL.Blit(Tile.tileRect, maskL, Tile.tileRect, WriteableBitmapExtensions.BlendMode.Mask);

            imgT = img.Clone();
            imgT.Blit(Tile.tileRect, maskT, Tile.tileRect, WriteableBitmapExtensions.BlendMode.Mask);

            imgR = img.Clone();
            imgR.Blit(Tile.tileRect, maskR, Tile.tileRect, WriteableBitmapExtensions.BlendMode.Mask);

            imgB = img.Clone();
            imgB.Blit(Tile.tileRect, maskB, Tile.tileRect, WriteableBitmapExtensions.BlendMode.Mask);
        }

        public int getSpriteId()
        {
            // Next's upper bound is exclusive, so each index from 0 to Length-1 can be picked.
            // spriteIds is never set by either constructor and must be assigned before this call.
            return spriteIds[BattleController.rnd.Next(0, spriteIds.Length)];
        }
    }
}
