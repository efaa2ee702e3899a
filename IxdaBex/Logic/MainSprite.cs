/*
 * Holds one shared "main" sprite in a static field and answers typed queries about it. set
 * replaces the sprite. Every query checks for null first and falls back to a default: the origin
 * point, Unit type, id -1, playerA, CmdAreaObj.Empty, or 0 percent. Callers can therefore query
 * even when no sprite is set. The typed getters return null unless their type check matches.
 */
using System.Windows;
using IxdaBex.Sprites;
using IxdaBex.Players;
using IxdaBex.DashBoard;

namespace IxdaBex.Logic
{
    public class MainSprite
    {
        /// <summary>
        /// Shared by all callers; null means no main sprite is set.
        /// </summary>
        private static MySprite mainSprite;

        public static void set(MySprite sprite)
        {
            mainSprite = sprite;
        }

        public static MySprite get()
        {
            return mainSprite;
        }
        /// <summary>
        /// Returns null unless spriteType is Building.
        /// </summary>
        public static Building getBuilding()
        {
            if (isBuilding())
            {
                return (Building)mainSprite;
            }
            return null;
        }
        public static Unit getUnit()
        {
            if (isUnit())
            {
                return (Unit)mainSprite;
            }
            return null;
        }
        /// <summary>
        /// Checks the runtime class with "is Summon", unlike the building and unit checks, which
        /// compare spriteType.
        /// </summary>
        public static Summon getSummon()
        {
            if (isSummon())
            {
                return (Summon)mainSprite;
            }
            return null;
        }
        public static Point getPosition()
        {
            if (mainSprite == null)
            {
                return new Point(0, 0);
            }
            return mainSprite.Position;
        }
        /// <summary>
        /// Reference comparison, so it is also true when both the argument and the stored sprite
        /// are null.
        /// </summary>
        public static bool Equals(MySprite sprite)
        {
            return mainSprite == sprite;
        }
        public static bool isNull()
        {
            return mainSprite == null;
        }
        public static bool isBuilding()
        {
            if (mainSprite == null)
            {
                return false;
            }
            return mainSprite.spriteType == MySprite.SpriteType.Building;
        }
        public static bool isUnit()
        {
            if (mainSprite == null)
            {
                return false;
            }
            return mainSprite.spriteType == MySprite.SpriteType.Unit;
        }
        public static bool isWorker()
        {
            if (mainSprite == null)
            {
                return false;
            }
            return mainSprite.globalSpriteData.isWorker();
        }
        public static bool isSummon()
        {
            if (mainSprite == null)
            {
                return false;
            }
            return mainSprite is Summon;
        }
        /// <summary>
        /// With no sprite this reports Unit rather than a separate value, so only isNull tells the
        /// two cases apart.
        /// </summary>
        public static MySprite.SpriteType getSpriteType()
        {
            if (mainSprite == null)
            {
                return MySprite.SpriteType.Unit;
            }
            return mainSprite.spriteType;
        }
        /// <summary>
        /// -1 marks "no sprite"; otherwise the id comes from spriteStats.
        /// </summary>
        public static int getSpriteId()
        {
            if (mainSprite == null)
            {
                return -1;
            }
            return mainSprite.spriteStats.Id;
        }
        /// <summary>
        /// Falls back to BattleController.playerA when no sprite is set.
        /// </summary>
        public static Player getPlayer()
        {
            if (mainSprite == null)
            {
                return BattleController.playerA;
            }
            return mainSprite.player;
        }
        public static CmdAreaObj getCmdAreaObj()
        {
            if (mainSprite == null)
            {
                return CmdAreaObj.Empty;
            }
            return mainSprite.cmdAreaObj;
        }
        /// <summary>
        /// Gives 0 with no sprite; otherwise returns the sprite's remaining fraction of that
        /// effect's time.
        /// </summary>
        public static double getEffectPercent(int effectId)
        {
            if (mainSprite == null)
            {
                return 0;
            }
            return mainSprite.GetEffectTimePercent(effectId);
        }
    }
}
