/*
 * Holds one map cell and paints it into the map bitmap. ApplyMapImg first turns tiles whose type
 * has a replacement into a neutral sprite plus the replacement type, then draws the base image and
 * maybe a random decoration. ApplyMapBorders then overlays neighbour-type edge and corner images.
 * Borders compare the final tile types, so they are expected to run after every tile's
 * ApplyMapImg.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace IxdaBex.Map
{
    public class Tile
    {
        public const int TileSize = 40;

        public static Rect tileRect = new Rect(0, 0, TileSize, TileSize);
        int x, y;
        TileType tileType;

        public static WriteableBitmap[] misc;

        public bool isBuildable
        {
            get { return tileType.buildable; }
        }
        public double speed
        {
            get { return tileType.speed; }
        }

        public Tile(int x, int y, int tileTypeId)
        {
            this.x = x;
            this.y = y;
            this.tileType = TileType.tileTypes[tileTypeId];
        }

        /// <summary>
        /// The sprite is placed at the cell's pixel centre plus a random offset in each axis. For
        /// example, x 3 gives 3.5 * 40 = 140, then rnd.Next(-posMod, posMod), which excludes posMod
        /// itself.
        /// </summary>
        public void ApplyMapImg(WriteableBitmap mapSrc)
        {
            if (tileType.replaceTypeId != -1)
            {
                IxdaBex.Sprites.FutureSprite.Add(tileType.getSpriteId(), BattleController.Neutral, new Point((x + 0.5) * Tile.TileSize + BattleController.rnd.Next(-tileType.posMod, tileType.posMod), (y + 0.5) * Tile.TileSize + BattleController.rnd.Next(-tileType.posMod, tileType.posMod)));
                tileType = TileType.tileTypes[tileType.replaceTypeId];
            }

            Rect pos = new Rect(Tile.TileSize * x, Tile.TileSize * y, Tile.TileSize, Tile.TileSize);
            mapSrc.Blit(pos, tileType.img, tileRect);

            // A decoration is drawn with chance misc.Length / 150; for example, 6 images give 4%.
            int rand = BattleController.rnd.Next(150);
            if (rand < misc.Length)
            {
                mapSrc.Blit(pos, misc[rand], tileRect);
            }
        }

        public void ApplyMapBorders(WriteableBitmap mapSrc)
        {
            Rect pos = new Rect(Tile.TileSize * x, Tile.TileSize * y, Tile.TileSize, Tile.TileSize);

            TileType top = BattleController.map.getTile(x, y - 1).tileType;
            TileType bot = BattleController.map.getTile(x, y + 1).tileType;
            TileType left = BattleController.map.getTile(x - 1, y).tileType;
            TileType right = BattleController.map.getTile(x + 1, y).tileType;
            TileType topLeft = BattleController.map.getTile(x - 1, y - 1).tileType;
            TileType topRight = BattleController.map.getTile(x + 1, y - 1).tileType;
            TileType botLeft = BattleController.map.getTile(x - 1, y + 1).tileType;
            TileType botRight = BattleController.map.getTile(x + 1, y + 1).tileType;

            // A corner is drawn from the side neighbours when both share a type. It is skipped
            // only when the diagonal neighbour is this tile's own type and has a higher type id
            // than the side neighbours.
            if (left == top)
            {
                if (left.tileTypeId >= topLeft.tileTypeId || topLeft != tileType)
                {
                    mapSrc.Blit(pos, top.imgTL, tileRect);
                }
            }
            if (right == top)
            {
                if (right.tileTypeId >= topRight.tileTypeId || topRight != tileType)
                {
                    mapSrc.Blit(pos, top.imgTR, tileRect);
                }
            }
            if (left == bot)
            {
                if (left.tileTypeId >= botLeft.tileTypeId || botLeft != tileType)
                {
                    mapSrc.Blit(pos, bot.imgBL, tileRect);
                }
            }
            if (right == bot)
            {
                if (right.tileTypeId >= botRight.tileTypeId || botRight != tileType)
                {
                    mapSrc.Blit(pos, bot.imgBR, tileRect);
                }
            }

            // An edge image is drawn only when that neighbour differs from this tile and both
            // diagonals beside it also differ. Edges are blitted after corners, so they paint over
            // them.
            if (tileType != top && topLeft != tileType && topRight != tileType)
            {
                mapSrc.Blit(pos, top.imgT, tileRect);
            }
            if (tileType != bot && botRight != tileType && botLeft != tileType)
            {
                mapSrc.Blit(pos, bot.imgB, tileRect);
            }
            if (tileType != right && botRight != tileType && topRight != tileType)
            {
                mapSrc.Blit(pos, right.imgR, tileRect);
            }
            if (tileType != left && topLeft != tileType && botLeft != tileType)
            {
                mapSrc.Blit(pos, left.imgL, tileRect);
            }
        }
    }
}
