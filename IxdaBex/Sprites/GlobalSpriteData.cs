using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using IxdaBex.DashBoard;
using IxdaBex.Logic;
using IxdaBex.Others;
using IxdaBex.Players;
using IxdaBex.Spells;

namespace IxdaBex.Sprites
{
    /// <summary>
    /// Shared definition of one sprite type, indexed by id. Each instance registers itself under
    /// its id and name when it is constructed, so creating one per sprite type fills the table.
    /// Per-player values live in SpriteStats.
    /// </summary>
    public class GlobalSpriteData
    {
        /// <summary>
        /// How the sprite is picked: units win a box selection over buildings, and resources are
        /// only ever viewed one at a time.
        /// </summary>
        public enum SelectType { Unit, Building, Resource }

        static Dictionary<int, GlobalSpriteData> datas = new Dictionary<int, GlobalSpriteData>();

        /// <summary>
        /// Sprite name, as written in map files, to sprite id.
        /// </summary>
        public static Dictionary<string, int> idsByName = new Dictionary<string, int>();

        /// <summary>
        /// Number of sprite types registered; ids run from 0 to Size - 1.
        /// </summary>
        public static int Size
        {
            get { return datas.Count; }
        }

        // Ids with a fixed role; -1 until set.
        public static int goldMineId = -1;
        public static int hallId = -1;
        public static int workerId = -1;
        public static int preBuildId = -1;

        public static IEnumerable<int> armyIds = new int[0];
        public static IEnumerable<int> buildingIds = new int[0];
        public static IEnumerable<int> woodIds = new int[0];
        /// <summary>
        /// Sprites whose every hue is shifted to the player colour, not only the red parts.
        /// </summary>
        public static IEnumerable<int> fullRecolorIds = new int[0];

        public static GlobalSpriteData get(int id)
        {
            return datas[id];
        }

        #region given to the constructor
        public int Id;
        public string name;
        public string description;
        public BitmapImage Icon;
        public MySprite.SpriteType spriteType;
        /// <summary>
        /// -1 means no building is required.
        /// </summary>
        public int requiredBldId;
        /// <summary>
        /// For a building, a negative food is the population it gives.
        /// </summary>
        public Cost cost;
        /// <summary>
        /// In milliseconds, already scaled by BattleController.buildTimeMod.
        /// </summary>
        public double buildTime;
        /// <summary>
        /// Indexed by BattleStats.StatsEnum cast to int.
        /// </summary>
        public double[] defaultStats = new double[(int)BattleStats.StatsEnum.Last];
        public int idleFrames;
        public int walkingFrames;
        public int attackFrames;
        public bool rotates;
        public int size;
        public CmdAreaObj cmdAreaObj;
        /// <summary>
        /// Null for melee attackers, which hurt the target directly.
        /// </summary>
        public ProjectileStats projectileStats;
        public int AttackSound;
        public int DeathSound;
        public SelectType selectType;
        public StatsResearchIcon atkIcon;
        public StatsResearchIcon magIcon;
        public StatsResearchIcon defIcon;
        public Key hotkey;
        #endregion

        #region set after construction
        public bool isFlying;
        public bool isResource;
        public Resource.ResourceType resourceType = Resource.ResourceType.None;
        public int ResourceQuant;
        /// <summary>
        /// Destructables are not resources, but they are hidden only by deep fog and leave no
        /// corpse.
        /// </summary>
        public bool isDestructable;
        public bool isGoldReturn;
        public bool isWoodReturn;
        public ValidTarget validTarget = ValidTarget.AttackSprite;
        /// <summary>
        /// Slots 5 to 11 are the command-area slots that spells use.
        /// </summary>
        public Spell[] spells = new Spell[12];
        /// <summary>
        /// Index in spells of the spell cast on its own, or -1 for none.
        /// </summary>
        public int DefaultAutoCastId = -1;
        public int ellipseWidth;
        public int ellipseHeight;
        public double minRange;
        /// <summary>
        /// Paid by a worker for each repair step.
        /// </summary>
        public Cost repairCost = new Cost(0, 0, 0);
        /// <summary>
        /// Drawn under a building; null for none.
        /// </summary>
        public ImageSource bldBack;
        /// <summary>
        /// Buildings that also meet a requirement for this one, such as its upgrades.
        /// </summary>
        public IEnumerable<int> alternateIds = new int[0];
        #endregion

        /// <summary>
        /// Frame columns in the sheet: idle, then walking, then attack frames.
        /// </summary>
        public int TotalFrames
        {
            get { return idleFrames + walkingFrames + attackFrames; }
        }

        public GlobalSpriteData(int id, string name, string description, BitmapImage icon, MySprite.SpriteType spriteType, int requiredBldId,
            int hp, int mp, int def, int atk, int magAtk, int range, double moveSpd, double atkSpd, int cooldownSpd, int sight,
            int Food, int Gold, int Wood, int buildTime, int idleFrames, int walkingFrames, int attackFrames, bool rotates, int size,
            CmdAreaObj cmdAreaObj, ProjectileStats projectileStats, int AttackSound, int DeathSound, SelectType selectType,
            StatsResearchIcon atkIcon, StatsResearchIcon magIcon, StatsResearchIcon defIcon, Key hotkey)
        {
            this.Id = id;
            this.name = name;
            this.description = description;
            this.Icon = icon;
            this.spriteType = spriteType;
            this.requiredBldId = requiredBldId;

            defaultStats[(int)BattleStats.StatsEnum.Atk] = atk;
            defaultStats[(int)BattleStats.StatsEnum.Def] = def;
            defaultStats[(int)BattleStats.StatsEnum.MagAtk] = magAtk;
            defaultStats[(int)BattleStats.StatsEnum.Range] = range;
            defaultStats[(int)BattleStats.StatsEnum.MoveSpd] = moveSpd;
            defaultStats[(int)BattleStats.StatsEnum.AtkSpd] = atkSpd;
            defaultStats[(int)BattleStats.StatsEnum.CooldownSpd] = cooldownSpd;
            defaultStats[(int)BattleStats.StatsEnum.Sight] = sight;
            defaultStats[(int)BattleStats.StatsEnum.MaxHp] = hp;
            defaultStats[(int)BattleStats.StatsEnum.MaxMp] = mp;

            cost = new Cost(Gold, Wood, Food);
            // Scaled once here, as GlobalResearch does.
            this.buildTime = buildTime * BattleController.buildTimeMod;

            this.idleFrames = idleFrames;
            this.walkingFrames = walkingFrames;
            this.attackFrames = attackFrames;
            this.rotates = rotates;
            this.size = size;
            // The ring under the sprite is as wide as the sprite and half as high, unless set
            // otherwise later.
            ellipseWidth = size;
            ellipseHeight = size / 2;

            this.cmdAreaObj = cmdAreaObj;
            this.projectileStats = projectileStats;
            this.AttackSound = AttackSound;
            this.DeathSound = DeathSound;
            this.selectType = selectType;
            this.atkIcon = atkIcon;
            this.magIcon = magIcon;
            this.defIcon = defIcon;
            this.hotkey = hotkey;

            datas[id] = this;
            idsByName[name] = id;
        }

        public bool isWorker()
        {
            return Id == workerId;
        }

        /// <summary>
        /// True when the player owns a building that stands in for this one.
        /// </summary>
        public bool alternateReqs(Player player)
        {
            foreach (int id in alternateIds)
            {
                if (player.bldCounts[id] > 0)
                    return true;
            }
            return false;
        }
    }
}
