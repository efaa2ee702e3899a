using System.Collections.Generic;
using System.Linq;
using System.Windows;
using IxdaBex.Commands;
using IxdaBex.DashBoard;
using IxdaBex.Helper;
using Vector = IxdaBex.Helper.Vector;
using IxdaBex.Logic;
using IxdaBex.Models;
using IxdaBex.Others;
using IxdaBex.Players;
using IxdaBex.Sound;

namespace IxdaBex.Sprites
{
    /// <summary>
    /// Any structure, gold mines included. A worker builds it from inside and comes out when it is
    /// done; a finished building trains units, researches and upgrades, one at a time. Times count
    /// down in Update on the worker loop, and FinishCreation applies the results every frame.
    /// </summary>
    public class Building : MySprite
    {
        /// <summary>
        /// Milliseconds a worker stays inside a gold mine for one load of MineLoad gold; a worker
        /// returns its cargo once it carries 10.
        /// </summary>
        private const double MineTime = 2000;
        private const int MineLoad = 10;

        public List<BuildQueueItem> buildQueue = new List<BuildQueueItem>();
        public RallyPoint rallyPoint;
        /// <summary>
        /// The building itself until a rally point is set, which sends new units nowhere.
        /// </summary>
        public Target rallyPointTarget;
        /// <summary>
        /// The worker inside while the building is under construction.
        /// </summary>
        public Worker worker;
        /// <summary>
        /// The sprite id being upgraded to, or -1.
        /// </summary>
        public int upgradeId = -1;

        private bool constructing;
        private MinMaxDouble constructTime;
        private double hpGain;
        private MinMaxDouble upgradeTime;
        private Animation fireAnimation;
        private Dictionary<Worker, double> miners = new Dictionary<Worker, double>();
        /// <summary>
        /// Milliseconds until a building with a projectile can shoot again.
        /// </summary>
        private double attackTime;

        public override bool selected
        {
            get
            {
                return base.selected;
            }
            set
            {
                base.selected = value;
                // The rally point shows only while its building is selected.
                rallyPoint.IsVisible = value;
            }
        }

        /// <summary>
        /// The building is complete at once; Build turns it into a construction site.
        /// </summary>
        public Building(Player player, int spriteId, Point p)
            : base(player, spriteId, p)
        {
            spriteType = SpriteType.Building;

            // The same footprint that CollisionLogic.BuildingCollision checks when placing.
            collisionSize = globalSpriteData.size * 0.9f;

            player.BuildingCount++;

            rallyPoint = new RallyPoint(this);
            rallyPointTarget = new Target(this);

            // Enemy buildings leave a fogged copy where they were last seen.
            if (player == BattleController.playerB)
                fogSprite = new FogSprite(true, this);

            Done();
        }

        /// <summary>
        /// Places the building of cmd at its target, already paid for, with the worker inside. It
        /// starts at a tenth of its health and gains the rest as it is built.
        /// </summary>
        public static void Build(Worker worker, BuildCmd cmd)
        {
            Building building = new Building(worker.player, cmd.spriteId, cmd.target.Position);
            // The time is set first: FinishCreation, on the UI thread, ends a construction whose
            // time is 0.
            building.constructTime = new MinMaxDouble(0, building.globalSpriteData.buildTime);
            building.constructTime.value = building.globalSpriteData.buildTime;
            building.constructing = true;
            building.Hp = building.spriteStats.MaxHp / 10;
            building.cmdAreaObj = CmdAreaObj.CancelConstruction;
            building.spriteModel.setSource(worker.player, GlobalSpriteData.preBuildId, cmd.spriteId);

            building.worker = worker;
            worker.Position = building.Position;
            GoInside(worker);
        }

        /// <summary>
        /// Counts a finished building for its owner: requirements, population and the result
        /// screen.
        /// </summary>
        public void AddBuildingEffect()
        {
            player.bldCounts[spriteStats.Id]++;
            player.pop_max -= globalSpriteData.cost.food;
            player.Built++;
        }

        public bool isConstructing()
        {
            return constructing;
        }

        public double getBuildPercent()
        {
            return 1 - constructTime / globalSpriteData.buildTime;
        }

        public bool isUpgrading()
        {
            return upgradeId != -1;
        }

        public double getUpgradePercent()
        {
            return 1 - upgradeTime / GlobalSpriteData.get(upgradeId).buildTime;
        }

        public override void Update()
        {
            base.Update();

            // Only one thing goes on at a time: construction, then an upgrade, then the head of
            // the queue.
            if (constructing)
            {
                Construct(BattleController.async_ms);
            }
            else if (isUpgrading())
            {
                upgradeTime.value -= BattleController.async_ms;
            }
            else if (buildQueue.Count > 0)
            {
                buildQueue[0].Update();
            }

            if (!constructing && globalSpriteData.projectileStats != null)
            {
                Attack();
            }

            if (miners.Count > 0)
            {
                UpdateMiners();
            }
        }

        /// <summary>
        /// Called every frame. Ends a construction or an upgrade whose time has run out, and shows
        /// the upgrade preview and the fire of a damaged building.
        /// </summary>
        public void FinishCreation()
        {
            if (constructing)
            {
                if (constructTime.value == 0)
                {
                    ConstructionDone();
                }
            }
            else if (isUpgrading())
            {
                if (upgradeTime.value == 0)
                {
                    UpgradeDone();
                }
                else
                {
                    spriteModel.offset = getUpgradePercent();
                }
            }

            // A finished building burns below half health.
            bool burning = !constructing && Hp < spriteStats.MaxHp / 2;
            if (burning && fireAnimation == null)
            {
                fireAnimation = new Animation(Animation.bldFireAnimation, globalSpriteData.size / 2, true);
                fireAnimation.AddToSprite(this, VerticalAlignment.Center);
            }
            else if (!burning && fireAnimation != null)
            {
                fireAnimation.Remove();
                fireAnimation = null;
            }
        }

        #region construction
        /// <summary>
        /// Health grows with the work done, from a tenth of MaxHp at the start to full at the end.
        /// </summary>
        private void Construct(double ms)
        {
            constructTime.value -= ms;
            hpGain += spriteStats.MaxHp * 0.9 * ms / globalSpriteData.buildTime;
            Hp += (int)hpGain;
            hpGain -= (int)hpGain;
        }

        private void ConstructionDone()
        {
            constructing = false;
            spriteModel.setSource(player, spriteStats.Id);
            cmdAreaObj = globalSpriteData.cmdAreaObj;
            AddBuildingEffect();

            ComeOut(worker);
            worker = null;

            SoundEffectPlayer.Play(SoundEffectPlayer.bldComplete, Position);
            BattleController.dashboard.ConstructionDone(this);
        }

        /// <summary>
        /// Called for each swing of a worker's repair. On a construction site it does the share of
        /// the work that HpPerRepair is of MaxHp; otherwise it heals HpPerRepair.
        /// </summary>
        public void FastBuildOrRepair()
        {
            if (constructing)
            {
                Construct(globalSpriteData.buildTime * SpriteStats.HpPerRepair / spriteStats.MaxHp);
            }
            else
            {
                Hp += SpriteStats.HpPerRepair;
            }
        }

        /// <summary>
        /// Repays the whole cost and removes the site; the worker comes out.
        /// </summary>
        public void CancelConstruction()
        {
            globalSpriteData.cost.RepayResource(player);
            Hp = 0;
        }
        #endregion

        #region upgrade
        /// <summary>
        /// The cost is paid by the caller. An upgrade already under way goes on.
        /// </summary>
        public void StartUpgrade(int spriteId)
        {
            if (isUpgrading())
                return;
            upgradeTime = new MinMaxDouble(0, GlobalSpriteData.get(spriteId).buildTime);
            upgradeTime.value = upgradeTime.max;
            upgradeId = spriteId;
            spriteModel.futureImgId = spriteId;
            cmdAreaObj = CmdAreaObj.CancelUpgrade;
            BattleController.dashboard.BldQueueChange(this);
        }

        public void CancelUpgrade()
        {
            GlobalSpriteData.get(upgradeId).cost.RepayResource(player);
            StopUpgrade();
        }

        private void StopUpgrade()
        {
            upgradeId = -1;
            spriteModel.offset = 0;
            cmdAreaObj = globalSpriteData.cmdAreaObj;
            BattleController.dashboard.BldQueueChange(this);
        }

        /// <summary>
        /// The building becomes the new sprite type; damage taken before stays taken.
        /// </summary>
        private void UpgradeDone()
        {
            int oldMaxHp = spriteStats.MaxHp;

            player.RemoveSprite(this);
            player.bldCounts[spriteStats.Id]--;
            player.pop_max += globalSpriteData.cost.food;

            spriteStats = player.getSpriteStats(upgradeId);
            globalSpriteData = GlobalSpriteData.get(upgradeId);
            battleStats = new BattleStats(spriteStats);

            player.AddSprite(this);
            player.bldCounts[spriteStats.Id]++;
            player.pop_max -= globalSpriteData.cost.food;

            m_Hp = new MinMaxInt(0, spriteStats.MaxHp, Hp + spriteStats.MaxHp - oldMaxHp);
            Hp = m_Hp.value;
            fogSight.setRadius(battleStats.GetSight());
            spriteModel.setSource(player, spriteStats.Id);
            if (spriteTile != null)
                spriteTile.src = globalSpriteData.Icon;

            StopUpgrade();
            SoundEffectPlayer.Play(SoundEffectPlayer.bldComplete, Position);
            if (MainSprite.Equals(this))
                SelectLogic.isMainSpriteTypeChanged = true;
        }
        #endregion

        #region units
        /// <summary>
        /// A unit trained here, with its rally command already given, steps out of the building.
        /// </summary>
        public void AddUnit(Unit unit)
        {
            CollisionLogic.setUnitPosition(unit, Position);
        }

        public void SetRallyPoint(Target target)
        {
            rallyPointTarget = target;
            if (target.isSprite)
                rallyPoint.setSprite(target.sprite);
            else
                rallyPoint.setPoint(target.Position);
        }
        #endregion

        #region attack
        /// <summary>
        /// Shoots the closest detected enemy within range each time its attack speed allows, as a
        /// unit's attack does.
        /// </summary>
        private void Attack()
        {
            attackTime -= BattleController.async_ms;
            if (attackTime > 0)
                return;
            MySprite target = CollisionLogic.FindClosestEnemy(this, battleStats.GetRange());
            if (target != null && new Vector(Position, target.Position).Length <= battleStats.GetRange())
            {
                SoundEffectPlayer.Play(globalSpriteData.AttackSound, Position);
                new AttackProjectile(this, target, globalSpriteData.projectileStats);
                attackTime = battleStats.GetAtkSpdValue();
            }
        }
        #endregion

        #region workers inside
        /// <summary>
        /// The worker comes out with a load of gold after MineTime.
        /// </summary>
        public void GoInsideMine(Worker worker)
        {
            miners.Add(worker, MineTime);
            GoInside(worker);
        }

        /// <summary>
        /// At most one worker comes out per call, since its load may empty the mine.
        /// </summary>
        private void UpdateMiners()
        {
            foreach (Worker miner in miners.Keys.ToArray())
            {
                miners[miner] -= BattleController.async_ms;
            }
            Worker done = miners.FirstOrDefault(x => x.Value <= 0).Key;
            if (done != null)
            {
                miners.Remove(done);
                ComeOut(done);
                Gather(done, MineLoad);
            }
        }

        /// <summary>
        /// A worker inside is frozen, hidden, unclickable and cannot be hurt.
        /// </summary>
        private static void GoInside(Worker worker)
        {
            worker.Freeze++;
            worker.IsVisible = false;
            worker.spriteModel.SetHitTest(false);
            worker.isInvincible = true;
        }

        private static void ComeOut(Worker worker)
        {
            worker.Freeze--;
            worker.IsVisible = true;
            worker.spriteModel.SetHitTest(true);
            worker.isInvincible = false;
            CollisionLogic.setUnitPosition(worker, worker.Position);
        }
        #endregion

        #region destruction
        public override void Death()
        {
            base.Death();

            player.BuildingCount--;
            if (constructing)
            {
                ComeOut(worker);
                worker = null;
            }
            else
            {
                player.bldCounts[spriteStats.Id]--;
                player.pop_max += globalSpriteData.cost.food;
            }

            foreach (Worker miner in miners.Keys.ToArray())
            {
                ComeOut(miner);
            }
            miners.Clear();

            // Cancelling gives back the food of a unit in training and frees a research.
            foreach (BuildQueueItem item in buildQueue.ToArray())
            {
                item.Cancel();
            }

            if (fireAnimation != null)
                fireAnimation.Remove();

            // The building is no longer updated, so the next frame removes its rally point.
            rallyPoint.Remove();
            BattleController.updateHandler += RemoveRallyPoint;
        }

        private void RemoveRallyPoint()
        {
            BattleController.updateHandler -= RemoveRallyPoint;
            rallyPoint.Update();
        }

        public override void Destroyed(MySprite attacker)
        {
            attacker.player.Destroyed++;
        }
        #endregion
    }
}
