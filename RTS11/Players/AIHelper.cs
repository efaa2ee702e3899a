/*
 * Drives a computer player on each major battle update: it places buildings and upgrades halls,
 * trains units, queues research, sends peons to gold or wood, and sends the army against playerA's
 * buildings. The constructor hooks UpdateHelper into the Ai player's update handler and Delete
 * unhooks it, so an instance acts only between those two calls. UpdateHelper runs buying, then
 * resource, then army management. Three pieces of state carry over between updates: the worker
 * doing a build, the unit type the training cursor is on, and the attack target kept on the Ai
 * player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxdaBex.Players;
using IxdaBex.Commands;
using IxdaBex.Sprites;
using IxdaBex.Logic;
using SpriteEnum = Controller.SpriteEnum;
using IxdaBex;
using System.Windows;

namespace RTS11.Players
{
    public class AIHelper
    {
        /// <summary>
        /// The Ai player whose update handler this helper is subscribed to; it is set to null by
        /// Delete.
        /// </summary>
        Ai player;
        /// <summary>
        /// Cursor into SpriteEnum for round-robin training; the field is not initialized, so it
        /// starts at the enum's zero value.
        /// </summary>
        SpriteEnum currentTrain;
        /// <summary>
        /// Peon sent to build. While it is alive and its first order is a BuildCmd, no other
        /// building is chosen, so the Ai places one building at a time.
        /// </summary>
        Unit worker;
        public AIHelper(Ai player)
        {
            this.player = player;
            player.updateHandler += UpdateHelper;
        }
        /// <summary>
        /// Unsubscribing is what stops the helper; without this call the handler keeps invoking
        /// UpdateHelper.
        /// </summary>
        public void Delete()
        {
            player.updateHandler -= UpdateHelper;
            player = null;
        }
        public void UpdateHelper()
        {
            // All the work is limited to major updates; other updates do nothing here.
            if (BattleController.isMajorUpdate_async)
            {
                BuyingManagement();
                ResourceManagement();
                ArmyManagement();
            }
        }
        void BuyingManagement()
        {
            if (!BattleController.map.isMission)
            {
                // Releases the worker once it has died or its first order is no longer a build.
                // This also releases a worker that Build assigned without finding a free spot.
                if (worker == null || worker.Hp <= 0 || !(worker.cmdQueue.Count > 0 && worker.cmdQueue[0] is BuildCmd))
                    worker = null;
                // At most one building is chosen per update, from the first true branch of the
                // chain below. Without a peon nothing can be placed.
                if (worker == null && player.getSpriteByType((int)SpriteEnum.Peon).Count > 0)
                {
                    // A house comes first when population exceeds the cap, then the first Barrack,
                    // then SawMill, Smith, Temple and Stable as population reaches 10 or passes
                    // 15, 30 and 35, then extra houses. For example, with 3 houses another is
                    // built once population reaches 3*5+5 = 20, as long as the cap is under 50.
                    if (player.pop_max < player.pop_current)
                        Build(SpriteEnum.House);
                    else if (player.getSpriteByType((int)SpriteEnum.Barrack).Count == 0)
                        Build(SpriteEnum.Barrack);
                    else if (player.pop_current >= 10 && player.getSpriteByType((int)SpriteEnum.SawMill).Count == 0)
                        Build(SpriteEnum.SawMill);
                    else if (player.pop_current > 15 && player.getSpriteByType((int)SpriteEnum.Smith).Count == 0)
                        Build(SpriteEnum.Smith);
                    else if (player.pop_current > 30 && player.getSpriteByType((int)SpriteEnum.Temple).Count == 0)
                        Build(SpriteEnum.Temple);
                    else if (player.pop_current > 35 && player.getSpriteByType((int)SpriteEnum.Stable).Count == 0)
                        Build(SpriteEnum.Stable);
                    else if (player.pop_max < 50 && player.pop_current >= player.getSpriteByType((int)SpriteEnum.House).Count * 5 + 5)
                        Build(SpriteEnum.House);
                }
                // Upgrades are tried on every major update once the population threshold is met;
                // Upgrade only starts one when the first building of the old type has an empty
                // queue.
                if (player.pop_current >= 25)
                    Upgrade(SpriteEnum.Hall, SpriteEnum.TownHall);
                if (player.pop_current >= 40)
                    Upgrade(SpriteEnum.TownHall, SpriteEnum.Castle);
            }

            // Cycles through the trainable types: TrainSprite returns true when the current type
            // cannot or need not be queued now, which moves on to the next enum value; reaching
            // Peon wraps back to DarkMage, so the order follows the enum layout.
            if (TrainSprite(currentTrain))
            {
                currentTrain++;
                if (currentTrain == SpriteEnum.Peon)
                    currentTrain = SpriteEnum.DarkMage;
            }
            // These counts feed the research thresholds below.
            int barbarians = player.getSpriteByType((int)SpriteEnum.Barbarian).Count;
            int HeavyFoot = player.getSpriteByType((int)SpriteEnum.HeavyFoot).Count;
            int footMen = player.getSpriteByType((int)SpriteEnum.FootMan).Count;
            int archers = player.getSpriteByType((int)SpriteEnum.Archer).Count;
            // Research is considered only when at least one building that owns it exists. Each
            // tier needs 5, 10 or 15 matching units; for example, with 12 FootMen and no HeavyFoot
            // the Sword1 and Sword2 checks pass but Sword3 does not.
            if (player.bldCounts[(int)SpriteEnum.Barrack] > 0)
            {
                // The checks are independent, so several items can be created in one update. Each
                // item gets the building with the shortest queue from getProductionBuilding.
                if (player.getResearch(Controller.BarbarianSpellR).isAvailable && barbarians >= 5)
                    new BuildQueueItem(getProductionBuilding(SpriteEnum.Barrack), GlobalResearch.get(Controller.BarbarianSpellR));
                if (player.getResearch(Controller.HeavySpellR).isAvailable && HeavyFoot >= 5)
                    new BuildQueueItem(getProductionBuilding(SpriteEnum.Barrack), GlobalResearch.get(Controller.HeavySpellR));
            }
            if (player.bldCounts[(int)SpriteEnum.Smith] > 0)
            {
                if (player.getResearch(Controller.Sword1).isAvailable && HeavyFoot + footMen >= 5)
                    new BuildQueueItem(getProductionBuilding(SpriteEnum.Smith), GlobalResearch.get(Controller.Sword1));
                if (player.getResearch(Controller.Sword2).isAvailable && HeavyFoot + footMen >= 10)
                    new BuildQueueItem(getProductionBuilding(SpriteEnum.Smith), GlobalResearch.get(Controller.Sword2));
                if (player.getResearch(Controller.Sword3).isAvailable && HeavyFoot + footMen >= 15)
                    new BuildQueueItem(getProductionBuilding(SpriteEnum.Smith), GlobalResearch.get(Controller.Sword3));
                if (player.getResearch(Controller.Axe1).isAvailable && barbarians >= 5)
                    new BuildQueueItem(getProductionBuilding(SpriteEnum.Smith), GlobalResearch.get(Controller.Axe1));
                if (player.getResearch(Controller.Axe2).isAvailable && barbarians >= 10)
                    new BuildQueueItem(getProductionBuilding(SpriteEnum.Smith), GlobalResearch.get(Controller.Axe2));
                if (player.getResearch(Controller.Axe3).isAvailable && barbarians >= 15)
                    new BuildQueueItem(getProductionBuilding(SpriteEnum.Smith), GlobalResearch.get(Controller.Axe3));
                // Light armor counts archers and FootMen together; for example, 3 archers plus 4
                // FootMen make 7, which passes only tier one.
                if (player.getResearch(Controller.LightArmor1).isAvailable && archers + footMen >= 5)
                    new BuildQueueItem(getProductionBuilding(SpriteEnum.Smith), GlobalResearch.get(Controller.LightArmor1));
                if (player.getResearch(Controller.LightArmor2).isAvailable && archers + footMen >= 10)
                    new BuildQueueItem(getProductionBuilding(SpriteEnum.Smith), GlobalResearch.get(Controller.LightArmor2));
                if (player.getResearch(Controller.LightArmor3).isAvailable && archers + footMen >= 15)
                    new BuildQueueItem(getProductionBuilding(SpriteEnum.Smith), GlobalResearch.get(Controller.LightArmor3));
                if (player.getResearch(Controller.HeavyArmor1).isAvailable && HeavyFoot >= 5)
                    new BuildQueueItem(getProductionBuilding(SpriteEnum.Smith), GlobalResearch.get(Controller.HeavyArmor1));
                if (player.getResearch(Controller.HeavyArmor2).isAvailable && HeavyFoot >= 10)
                    new BuildQueueItem(getProductionBuilding(SpriteEnum.Smith), GlobalResearch.get(Controller.HeavyArmor2));
                if (player.getResearch(Controller.HeavyArmor3).isAvailable && HeavyFoot >= 15)
                    new BuildQueueItem(getProductionBuilding(SpriteEnum.Smith), GlobalResearch.get(Controller.HeavyArmor3));
            }
            if (player.bldCounts[(int)SpriteEnum.SawMill] > 0)
            {
                if (player.getResearch(Controller.Bow1).isAvailable && archers >= 5)
                    new BuildQueueItem(getProductionBuilding(SpriteEnum.SawMill), GlobalResearch.get(Controller.Bow1));
                if (player.getResearch(Controller.Bow2).isAvailable && archers >= 10)
                    new BuildQueueItem(getProductionBuilding(SpriteEnum.SawMill), GlobalResearch.get(Controller.Bow2));
                if (player.getResearch(Controller.Bow3).isAvailable && archers >= 15)
                    new BuildQueueItem(getProductionBuilding(SpriteEnum.SawMill), GlobalResearch.get(Controller.Bow3));
            }
            // The Mage spells are keyed on the HolyMage count and the Wizard spells on the
            // DarkMage count.
            if (player.bldCounts[(int)SpriteEnum.Temple] > 0)
            {
                if (player.getResearch(Controller.MageSpell1).isAvailable && player.getSpriteByType((int)SpriteEnum.HolyMage).Count >= 5)
                    new BuildQueueItem(getProductionBuilding(SpriteEnum.Temple), GlobalResearch.get(Controller.MageSpell1));
                if (player.getResearch(Controller.MageSpell2).isAvailable && player.getSpriteByType((int)SpriteEnum.HolyMage).Count >= 10)
                    new BuildQueueItem(getProductionBuilding(SpriteEnum.Temple), GlobalResearch.get(Controller.MageSpell2));
                if (player.getResearch(Controller.MageSpell3).isAvailable && player.getSpriteByType((int)SpriteEnum.HolyMage).Count >= 15)
                    new BuildQueueItem(getProductionBuilding(SpriteEnum.Temple), GlobalResearch.get(Controller.MageSpell3));
                if (player.getResearch(Controller.WizardSpell1).isAvailable && player.getSpriteByType((int)SpriteEnum.DarkMage).Count >= 5)
                    new BuildQueueItem(getProductionBuilding(SpriteEnum.Temple), GlobalResearch.get(Controller.WizardSpell1));
                if (player.getResearch(Controller.WizardSpell2).isAvailable && player.getSpriteByType((int)SpriteEnum.DarkMage).Count >= 10)
                    new BuildQueueItem(getProductionBuilding(SpriteEnum.Temple), GlobalResearch.get(Controller.WizardSpell2));
                if (player.getResearch(Controller.WizardSpell3).isAvailable && player.getSpriteByType((int)SpriteEnum.DarkMage).Count >= 15)
                    new BuildQueueItem(getProductionBuilding(SpriteEnum.Temple), GlobalResearch.get(Controller.WizardSpell3));
            }
        }
        void ResourceManagement()
        {
            // When the neutral player has no gold left, every idle peon is sent to its nearest
            // wood and no peons are trained.
            if (BattleController.Neutral.getSpriteByResource(IxdaBex.Sprites.Resource.ResourceType.Gold).Count() == 0)
            {
                foreach (Unit peon in player.getSpriteByType((int)SpriteEnum.Peon))
                {
                    if (peon.cmdQueue.Count == 0)
                        peon.AddCmd(new TargetCmd(ITargetCmd.TargetCmdType.Gather, CollisionLogic.FindClosestResource(peon.Position, IxdaBex.Sprites.Resource.ResourceType.Wood)));
                }
            }
            else
            {
                // Tries to train one peon per update while the Ai has fewer than six.
                if (player.getSpriteByType((int)SpriteEnum.Peon).Count < 6)
                    TrainSprite(SpriteEnum.Peon);
                // Counts peons whose queue holds a gather order aimed at a Gem sprite; these count
                // as the gold miners.
                int goldPeon = 0;
                foreach (Unit peon in player.getSpriteByType((int)SpriteEnum.Peon))
                {
                    if (peon.cmdQueue.Any(x => x is TargetCmd && ((TargetCmd)x).cmdType == ITargetCmd.TargetCmdType.Gather && ((TargetCmd)x).target.sprite.spriteStats.Id == (int)SpriteEnum.Gem))
                        goldPeon++;
                }
                foreach (Unit peon in player.getSpriteByType((int)SpriteEnum.Peon))
                {
                    if (peon.cmdQueue.Count == 0)
                    {
                        // Idle peons fill gold mining up to three, then go to wood. For example,
                        // with 2 miners and 3 idle peons, the first idle peon goes to gold (count
                        // 3) and the other two go to wood.
                        if (goldPeon < 3)
                        {
                            peon.AddCmd(new TargetCmd(ITargetCmd.TargetCmdType.Gather, CollisionLogic.FindClosestResource(peon.Position, IxdaBex.Sprites.Resource.ResourceType.Gold)));
                            goldPeon++;
                        }
                        else
                            peon.AddCmd(new TargetCmd(ITargetCmd.TargetCmdType.Gather, CollisionLogic.FindClosestResource(peon.Position, IxdaBex.Sprites.Resource.ResourceType.Wood)));
                    }
                }
            }
        }
        void ArmyManagement()
        {
            // A destroyed target is dropped and every army unit's orders are cleared, so the units
            // are free to be sent to the next target.
            if (player.currentTarget != null && player.currentTarget.Hp <= 0)
            {
                player.currentTarget = null;
                foreach (Unit item in player.getArmyUnit())
                {
                    item.ClearCmds();
                }
            }
            // The new target is the first sprite of the first type playerA still has, in the order
            // Tower, Temple, Stable, Barrack, Smith, Hall, SawMill. If playerA has none of these,
            // there is no target.
            if (player.currentTarget == null)
            {
                if (BattleController.playerA.getSpriteByType((int)SpriteEnum.Tower).Count > 0)
                    player.currentTarget = BattleController.playerA.getSpriteByType((int)SpriteEnum.Tower)[0];
                else if (BattleController.playerA.getSpriteByType((int)SpriteEnum.Temple).Count > 0)
                    player.currentTarget = BattleController.playerA.getSpriteByType((int)SpriteEnum.Temple)[0];
                else if (BattleController.playerA.getSpriteByType((int)SpriteEnum.Stable).Count > 0)
                    player.currentTarget = BattleController.playerA.getSpriteByType((int)SpriteEnum.Stable)[0];
                else if (BattleController.playerA.getSpriteByType((int)SpriteEnum.Barrack).Count > 0)
                    player.currentTarget = BattleController.playerA.getSpriteByType((int)SpriteEnum.Barrack)[0];
                else if (BattleController.playerA.getSpriteByType((int)SpriteEnum.Smith).Count > 0)
                    player.currentTarget = BattleController.playerA.getSpriteByType((int)SpriteEnum.Smith)[0];
                else if (BattleController.playerA.getSpriteByType((int)SpriteEnum.Hall).Count > 0)
                    player.currentTarget = BattleController.playerA.getSpriteByType((int)SpriteEnum.Hall)[0];
                else if (BattleController.playerA.getSpriteByType((int)SpriteEnum.SawMill).Count > 0)
                    player.currentTarget = BattleController.playerA.getSpriteByType((int)SpriteEnum.SawMill)[0];
            }
            // Army units attack under any of three conditions: the target is a Building, the Ai's
            // army food exceeds playerA's by more than 4 (10 against 6 is not enough, 11 is), or
            // the Ai's population reaches 55.
            if (player.currentTarget != null && (player.currentTarget.spriteType == IxdaBex.Sprites.MySprite.SpriteType.Building || player.getArmyFoodCount() > BattleController.playerA.getArmyFoodCount() + 4 || player.pop_current >= 55))
            {
                foreach (Unit item in player.getArmyUnit())
                {
                    // Units that already have orders are left alone; only idle ones get the attack
                    // order.
                    if (item.cmdQueue.Count == 0)
                        item.AddCmd(new TargetCmd(ITargetCmd.TargetCmdType.Attack, player.currentTarget.Position));
                }
            }
        }
        /// <summary>
        /// Returns false to keep the training cursor on this type and true to move it on. It
        /// returns false when isCreationEnableMinusCash passes but isCreationEnable fails, or when
        /// the new item is not found in the building's queue. It returns true when the first check
        /// fails, no ready building exists, or the queue contains the item.
        /// </summary>
        bool TrainSprite(SpriteEnum spriteEnum)
        {
            if (player.isCreationEnableMinusCash((int)spriteEnum))
            {
                if (!player.isCreationEnable((int)spriteEnum))
                    return false;
                Building building = null;
                // Types missing from this switch get no building and return true, so the cycle
                // skips them.
                switch (spriteEnum)
                {
                    case SpriteEnum.Peon:
                        building = getProductionBuilding(SpriteEnum.Hall);
                        break;
                    case SpriteEnum.FootMan:
                    case SpriteEnum.Archer:
                    case SpriteEnum.HeavyFoot:
                    case SpriteEnum.Barbarian:
                        building = getProductionBuilding(SpriteEnum.Barrack);
                        break;
                    case SpriteEnum.HolyMage:
                    case SpriteEnum.DarkMage:
                        building = getProductionBuilding(SpriteEnum.Temple);
                        break;
                    case SpriteEnum.Bat:
                    case SpriteEnum.Dragon:
                        building = getProductionBuilding(SpriteEnum.Stable);
                        break;
                    case SpriteEnum.Canon:
                    case SpriteEnum.Ballista:
                        building = getProductionBuilding(SpriteEnum.Smith);
                        break;

                }
                // A null building means no building of that type exists, or every one is
                // constructing or upgrading.
                if (building == null)
                    return true;
                var buildQueueItem = new BuildQueueItem(building, GlobalSpriteData.get((int)spriteEnum));
                if (building.buildQueue.Contains(buildQueueItem))
                    return true;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Picks the building of the given type with the shortest build queue among those not
        /// constructing or upgrading. The strict comparison keeps the earliest building on ties,
        /// and null comes back when none qualify. The cast requires every sprite of that type to be
        /// a Building.
        /// </summary>
        Building getProductionBuilding(SpriteEnum spriteEnum)
        {
            int buildSize = int.MaxValue;
            Building building = null;
            foreach (var item in player.getSpriteByType((int)spriteEnum))
            {
                var temp = (Building)item;
                if (!temp.isConstructing() && !temp.isUpgrading() && buildSize > temp.buildQueue.Count)
                {
                    building = temp;
                    buildSize = temp.buildQueue.Count;
                }
            }
            return building;
        }
        void Build(SpriteEnum spriteEnum)
        {
            // Candidate spots come from FutureSpritePos for the type, minus positions where a
            // building of that type already stands; the first remaining spot is used.
            if (player.isCreationEnable((int)spriteEnum))
            {
                // The caller checks that a peon (type 11) exists.
                worker = (Unit)player.getSpriteByType((int)SpriteEnum.Peon)[0];
                List<Point> points = new List<Point>();
                foreach (var item in player.getSpriteByType((int)spriteEnum))
                {
                    points.Add(item.Position);
                }
                // Except also drops duplicate spots from the result.
                points = player.FutureSpritePos[(int)spriteEnum].Except(points).ToList();
                // If no spot remains, nothing is ordered, but worker stays set until the check at
                // the start of BuyingManagement clears it on the next major update.
                if (points.Count > 0)
                {
                    // Cleared first, so the build is the first order even while the human holds
                    // Shift, which makes AddCmd queue behind the current orders.
                    worker.ClearCmds();
                    worker.AddCmd(new BuildCmd((int)spriteEnum) { target = points[0] });
                    // The cost is deducted as soon as the build order is issued.
                    GlobalSpriteData.get((int)spriteEnum).cost.PayResource(player);
                }
            }
        }
        void Upgrade(SpriteEnum oldEnum, SpriteEnum newEnum)
        {
            // Only the first building of the old type is considered, and the upgrade starts only
            // while its build queue is empty.
            if (player.getSpriteByType((int)oldEnum).Count > 0)
            {
                var temp = (Building)player.getSpriteByType((int)oldEnum)[0];
                if (temp.buildQueue.Count == 0)
                {
                    temp.StartUpgrade((int)newEnum);
                }
            }
        }
    }
}
