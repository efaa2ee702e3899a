/*
 * Holds one side of a battle: statistic counters, population, gold and wood, per-type sprite stats
 * and researches, and the registries of its sprites. AddSprite and RemoveSprite keep three
 * collections in step: the full list, a per-type list, and a second per-type list that
 * ClearNewSpritesByType empties while the other two keep their contents. The army, food and
 * building queries read only that second list. Update handles buildings and minimap markers, while
 * AsyncUpdate runs each sprite's own update and then marks which opposing sprites this side can
 * see. Human adds a victory check on top.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

using IxdaBex.Helper;
using Vector = IxdaBex.Helper.Vector;
using IxdaBex.Images;
using IxdaBex.Logic;
using IxdaBex.Sprites;
using IxdaBex.Map;

namespace IxdaBex.Players
{
    public class Player
    {
        public int Trained = 0;
        public int Killed = 0;
        public int MaxArmy = 0;
        public int Built = 0;
        public int Destroyed = 0;
        public int TotalGold;
        public int TotalWood;

        public int pop_max;
        public int pop_current;

        private const int SHORTRANGE = 15;
        private const int MEDIUMRANGE = 100;
        private const int LONGRANGE = 200;
        private const int XLONGRANGE = 300;
        private const double SLOWSPD = 0.75;
        private const double NORMALSPD = 1.0;
        private const double FASTSPD = 1.25;

        /// <summary>
        /// Caps the reported maximum at 50 without changing the field: a pop_max of 60 returns 50,
        /// and 30 returns 30.
        /// </summary>
        public int getPopMax()
        {
            if (pop_max > 50)
                return 50;
            return pop_max;
        }

        public int team;
        private SpriteStats[] spriteStats;
        private Research[] researches;

        private List<MySprite> sprites;
        private List<MySprite>[] spritesByType;
        private List<MySprite>[] newSpritesByType;
        public int BuildingCount = 0;

        /// <summary>
        /// Resource counters use the helper's bounded int type. The constructor copies them into
        /// TotalGold and TotalWood through an implicit conversion to int.
        /// </summary>
        public Helper.MinMaxInt gold_current = new Helper.MinMaxInt(0, 90000, 500);
        public Helper.MinMaxInt wood_current = new Helper.MinMaxInt(0, 90000, 200);
        public int[] bldCounts = new int[GlobalSpriteData.Size];

        public SolidColorBrush selectColor;
        public MyColoredImage.SpriteColour spriteColour;

        public Player(int team)
        {
            this.team = team;
            this.TotalGold = this.gold_current;
            this.TotalWood = this.wood_current;

            sprites = new List<MySprite>();

            // Both per-type arrays get a list for every id from 0 to Size-1, so AddSprite can
            // index by any valid stats Id without null checks.
            spritesByType = new List<MySprite>[GlobalSpriteData.Size];
            newSpritesByType = new List<MySprite>[GlobalSpriteData.Size];
            for (int i = 0; i < GlobalSpriteData.Size; i++)
            {
                spritesByType[i] = new List<MySprite>();
                newSpritesByType[i] = new List<MySprite>();
            }

            // Only teams 1, 2 and 9 get a selection brush and sprite colour. Teams 1 and 9 share
            // the account colour and team 2 uses the AI colour, while any other team keeps a null
            // brush and the enum's default colour.
            switch (team)
            {
                case 1:
                    this.selectColor = MyColors.AllyGreen;
                    this.spriteColour = Account.Instance.colour;
                    break;
                case 2:
                    this.selectColor = MyColors.Red;
                    this.spriteColour = Account.Instance.AIcolour;
                    break;
                case 9:
                    this.selectColor = MyColors.Yellow;
                    this.spriteColour = Account.Instance.colour;
                    break;
            }

            // Runs after the switch because each SpriteStats receives spriteColour. Stats exist
            // for ids 0 to Size-2, one fewer than the per-type lists, so getSpriteStats accepts
            // only that range.
            this.spriteStats = new SpriteStats[GlobalSpriteData.Size - 1];
            for (int i = 0; i < GlobalSpriteData.Size - 1; i++)
            {
                this.spriteStats[i] = new SpriteStats(i, this.spriteColour, (team == 1));
            }

            this.researches = Research.createResearches(this);
        }

        public IEnumerable<MySprite> allSprites
        {
            get
            {
                // Returns a copy, so loops such as AsyncUpdate and DetectEnemy can iterate while
                // sprites are added or removed.
                return sprites.ToArray();
            }
        }

        /// <summary>
        /// Also a copy, so callers may change the returned list without touching the registry.
        /// </summary>
        public List<MySprite> getSpriteByType(int spriteId)
        {
            return new List<MySprite>(spritesByType[spriteId]);
        }

        /// <summary>
        /// Ignores this player and searches Neutral. Gold yields a snapshot of gold mines, and wood
        /// chains the lists of every wood type, copied at call time. Any other resource type
        /// returns null.
        /// </summary>
        public IEnumerable<MySprite> getSpriteByResource(Resource.ResourceType resourceType)
        {
            switch (resourceType)
            {
                case Resource.ResourceType.Gold:
                    return BattleController.Neutral.getSpriteByType(GlobalSpriteData.goldMineId).ToArray();

                case Resource.ResourceType.Wood:
                    IEnumerable<MySprite> WoodReturn = new List<MySprite>();

                    foreach (int type in GlobalSpriteData.woodIds)
                    {
                        WoodReturn = WoodReturn.Concat(BattleController.Neutral.getSpriteByType(type));
                    }

                    return WoodReturn;
            }

            return null;
        }

        /// <summary>
        /// Chains the live second per-type lists of each army type. The result is evaluated on
        /// enumeration and sees only sprites added since the last ClearNewSpritesByType.
        /// </summary>
        public IEnumerable<MySprite> getArmyUnit()
        {
            IEnumerable<MySprite> ArmyReturn = new List<MySprite>();

            foreach (int armyType in GlobalSpriteData.armyIds)
            {
                ArmyReturn = ArmyReturn.Concat(this.newSpritesByType[armyType]);
            }

            return ArmyReturn;
        }

        /// <summary>
        /// Sums count times unit food cost per army type: 3 units costing 2 food plus 1 costing 4
        /// give 10.
        /// </summary>
        public int getArmyFoodCount()
        {
            int totalFood = 0;

            foreach (int armyType in GlobalSpriteData.armyIds)
            {
                totalFood += (this.newSpritesByType[armyType].Count * GlobalSpriteData.get(armyType).cost.food);
            }

            return totalFood;
        }

        public IEnumerable<MySprite> getBuildings()
        {
            List<MySprite> currentBuildings = new List<MySprite>();

            foreach (int buildingType in GlobalSpriteData.buildingIds)
            {
                currentBuildings.AddRange(this.newSpritesByType[buildingType]);
            }

            return currentBuildings;
        }

        /// <summary>
        /// Empties only the second per-type lists; sprites stay in the full and per-type
        /// registries.
        /// </summary>
        public void ClearNewSpritesByType()
        {
            for (int i = 0; i < GlobalSpriteData.Size;i++)
            {
                this.newSpritesByType[i].Clear();
            }
        }

        public SpriteStats getSpriteStats(int spriteId)
        {
            return spriteStats[spriteId];
        }

        public Research getResearch(int researchId)
        {
            return researches[researchId];
        }

        /// <summary>
        /// Divides this player's finished researches by the global research total: 3 of 12 gives
        /// 0.25.
        /// </summary>
        public double ResearchPercent()
        {
            int Result = 0;
            foreach (var research in researches)
            {
                if (research.isResearched)
                    Result++;
            }
            return (double)Result / GlobalResearch.globalResearches.Length;
        }

        /// <summary>
        /// Each building finishes creation and updates its rally point, then every sprite's minimap
        /// marker is updated.
        /// </summary>
        public void Update()
        {
            var sprites = this.allSprites;
                foreach (var s in sprites)
                {
                    if (s is IxdaBex.Sprites.Building)
                    {
                        (s as IxdaBex.Sprites.Building).FinishCreation();
                        (s as IxdaBex.Sprites.Building).rallyPoint.Update();
                    }
                    s.MiniSprite.Update();
                }
        }

        /// <summary>
        /// Every sprite updates first. Detection then runs only for playerA and playerB against
        /// each other, and Neutral or any other player skips it.
        /// </summary>
        public virtual void AsyncUpdate()
        {
            foreach (MySprite s in this.allSprites)
            {
                s.Update();
            }

            if (this == BattleController.playerA)
                DetectEnemy(BattleController.playerB);
            else if (this == BattleController.playerB)
                DetectEnemy(BattleController.playerA);
        }

        /// <summary>
        /// Each enemy is reset to undetected, then marked as soon as one own sprite is strictly
        /// closer than that sprite's sight: at distance 120 with sight 120 it stays hidden. Work
        /// grows with enemy count times own count.
        /// </summary>
        private void DetectEnemy(Player enemies)
        {
            foreach (MySprite enemy in enemies.allSprites)
            {
                enemy.Detected = false;
                foreach (MySprite sprite in this.allSprites)
                {
                    if ((new Vector(sprite.Position, enemy.Position)).Length < sprite.battleStats.GetSight())
                    {
                        enemy.Detected = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Indexes both per-type lists by the sprite's stats Id, so that Id must be below
        /// GlobalSpriteData.Size.
        /// </summary>
        public void AddSprite(MySprite s)
        {
            sprites.Add(s);
            spritesByType[s.spriteStats.Id].Add(s);
            this.newSpritesByType[s.spriteStats.Id].Add(s);
        }

        public void RemoveSprite(MySprite s)
        {
            sprites.Remove(s);
            spritesByType[s.spriteStats.Id].Remove(s);
            this.newSpritesByType[s.spriteStats.Id].Remove(s);
        }

        /// <summary>
        /// '1' and '2' pick the two players, while 'N' and any other character give Neutral.
        /// </summary>
        public static Player getPlayer(char c)
        {
            switch (c)
            {
                case '1':
                    return BattleController.playerA;
                case '2':
                    return BattleController.playerB;
                case 'N':
                default:
                    return BattleController.Neutral;
            }
        }

        /// <summary>
        /// True only when the building requirement is met and this player can pay the type's cost.
        /// </summary>
        public bool isCreationEnable(int spriteId)
        {
            return (isCreationEnableMinusCash(spriteId) && GlobalSpriteData.get(spriteId).cost.HasEnoughResource(this));
        }

        /// <summary>
        /// A requiredBldId of -1 means there is no requirement. Otherwise it is met by owning at
        /// least one of the required building, per bldCounts, or else by the required building
        /// type's alternateReqs for this player.
        /// </summary>
        public bool isCreationEnableMinusCash(int spriteId)
        {
            if (GlobalSpriteData.get(spriteId).requiredBldId == -1) return true;
            return ((this.bldCounts[GlobalSpriteData.get(spriteId).requiredBldId] > 0)
                    || GlobalSpriteData.get(GlobalSpriteData.get(spriteId).requiredBldId).alternateReqs(this));
        }

        /// <summary>
        /// Empty when nothing is required; otherwise it names the required building, whether or not
        /// the player already owns it.
        /// </summary>
        public string getCreationEnableString(int spriteId)
        {
            if (GlobalSpriteData.get(spriteId).requiredBldId == -1) return string.Empty;

            return "Requires " + GlobalSpriteData.get(GlobalSpriteData.get(spriteId).requiredBldId).name;
        }

        public virtual void VictoryUpdate()
        {
        }
    }

    public class Human : Player
    {
        public Human(int team)
            : base(team)
        {
        }

        /// <summary>
        /// All returns true for an empty condition list, so a map without conditions is completed
        /// on the first check.
        /// </summary>
        public override void VictoryUpdate()
        {
            if (BattleController.map.conditions.All(c => c.isAchieved(this)))
            {
                BattleController.map.completed = true;
                BattleController.Result(true);
            }
        }
    }
}
