/*
 * A unit that gathers resources, carries them back and repairs. ProcessGather walks to a resource
 * and then either starts the gather animation for wood or sends the worker into a mine building.
 * Once the worker carries 10 or more of the target's type, it pushes a Return command to the front
 * of the queue. ProcessReturn walks to a return target, credits the player's current and total
 * gold or wood, and clears the load. While a Gather or Return command is first in the queue,
 * movement uses the worker collision test. When the worker leaves that mode, its position is
 * registered again. For playerA, idle workers are listed in SelectLogic.IdlePeons.
 */
using System.Windows;
using IxdaBex.Commands;
using IxdaBex.Players;
using IxdaBex.Logic;
using IxdaBex.Sound;
using IxdaBex.Images;
using IxdaBex.Helper;
using Vector = IxdaBex.Helper.Vector;

namespace IxdaBex.Sprites
{
    public class Worker : Unit
    {
        /// <summary>
        /// Units carried; set back to 0 on delivery.
        /// </summary>
        public int ResourceCount = 0;
        /// <summary>
        /// Type being carried, compared against the target's type in ProcessGather.
        /// </summary>
        public Resource.ResourceType resourceType;

        public Worker(Player player, int spriteId, Point p)
            : base(player, spriteId, p)
        {

        }

        /// <summary>
        /// Takes a dead playerA worker off the idle list.
        /// </summary>
        public override void Death()
        {
            base.Death();
            if (player == BattleController.playerA)
            {
                SelectLogic.IdlePeons.Remove(this);
            }
        }

        /// <summary>
        /// Wood sets the attack fields so the attacking animation performs a gather. Any other
        /// resource casts the target to Building and sends the worker into it with GoInsideMine.
        /// </summary>
        public void GatherTarget(ITargetCmd cmd)
        {
            if (cmd.target.sprite.globalSpriteData.resourceType == Resource.ResourceType.Wood)
            {
                attackResult = AttackResult.gather;
                newStoryboard = attackingAnimation;
                attackingCmd = cmd;
            }
            else
            {
                ((Building)cmd.target.sprite).GoInsideMine(this);
            }
        }

        public void ProcessGather(TargetCmd cmd, int i)
        {
            // With 10 wood carried and a wood target, Return goes in at index 0 and runs first,
            // while this gather command stays queued behind it. Carrying gold while targeting wood
            // does not trigger this.
            if (ResourceCount >= 10 && resourceType == cmd.target.sprite.globalSpriteData.resourceType)
            {
                cmdQueue.Insert(0, new TargetCmd(ITargetCmd.TargetCmdType.Return));
                return;
            }
            // When the resource is used up, the worker searches within 250 for the same resource
            // type and retargets, or drops the command if none is found.
            if (cmd.target.sprite.ResourceLeft > 0)
            {
                if (goTowards(cmd, cmd.target, battleStats.GetRange()))
                {
                    GatherTarget(cmd);
                }
            }
            else
            {
                MySprite newSprite = CollisionLogic.FindSimilarResource(Position, 250, cmd.target.sprite.globalSpriteData.resourceType);
                if (newSprite != null)
                {
                    cmd.target = new Target(newSprite);
                }
                else
                {
                    RemoveCmd(i);
                }
            }
        }

        public void ProcessReturn(Commands.TargetCmd cmd, int i)
        {
            if (ResourceCount != 0)
            {
                
                // Finds a new return target when there is none or it has no Hp left; if still
                // none, the command is dropped.
                if (cmd.target == null || cmd.target.sprite == null || cmd.target.sprite.Hp <= 0)
                {
                    cmd.FindReturnTarget(this);
                    if (cmd.target == null || cmd.target.sprite == null)
                    {
                        RemoveCmd(i);
                        return;
                    }
                }
                
                if (goTowards(cmd, cmd.target, battleStats.GetRange()))
                {
                    // Other resource types are not credited, but the load is still cleared below.
                    if (resourceType == Resource.ResourceType.Gold)
                    {
                        player.gold_current.value += ResourceCount;
                        player.TotalGold += ResourceCount;
                    }
                    else if (resourceType == Resource.ResourceType.Wood)
                    {
                        player.wood_current.value += ResourceCount;
                        player.TotalWood += ResourceCount;
                    }
                    spriteModel.StopCarrying();
                    ResourceCount = 0;
                    RemoveCmd(i);
                }
                
            }
            else
            {
                RemoveCmd(i);
            }
        }

        public void RepairTarget(ITargetCmd cmd)
        {
            // The repair cost is paid each time a repair starts. If the player cannot afford it,
            // nothing happens and the command stays queued, so it is tried again on the next pass.
            if (globalSpriteData.repairCost.HasEnoughResource(player))
            {
                globalSpriteData.repairCost.PayResource(player);
                attackResult = AttackResult.repair;
                newStoryboard = attackingAnimation;
                attackingCmd = cmd;
            }
        }

        public void ProcessRepair(TargetCmd cmd, int i)
        {
            // An invalid target drops the command; once in range, a target at full HP also ends
            // it.
            if (ValidTarget.RepairSprite.isValid(this, cmd.target.sprite, false))
            {
                if (goTowards(cmd, cmd.target, battleStats.GetRange()))
                {
                    if (cmd.target.sprite.Hp < cmd.target.sprite.spriteStats.MaxHp)
                    {
                        RepairTarget(cmd);
                    }
                    else
                    {
                        RemoveCmd(i);
                    }
                }
            }
            else
            {
                RemoveCmd(i);
            }
        }
        public bool wasGatherReturnCmd = false;
        protected override void Idle()
        {
            // The flag is reset, and for playerA the worker is listed as idle before the base idle
            // handling runs.
            wasGatherReturnCmd = false;
            if (player == BattleController.playerA)
            {
                SelectLogic.IdlePeons.Add(this);
            }
            base.Idle();
        }

        protected override void processCommand(int i)
        {
            // When the worker moves from a gather or return command to any other command, its
            // position is registered again through setUnitPosition; the flag then records the new
            // command's kind.
            if (wasGatherReturnCmd && !isGatherReturnCmd(cmdQueue[i]))
            {
                CollisionLogic.setUnitPosition(this, Position);
            }
            wasGatherReturnCmd = isGatherReturnCmd(cmdQueue[i]);
            base.processCommand(i);
        }

        private bool isGatherReturnCmd(Command cmd)
        {
            return cmd is TargetCmd && (((ITargetCmd)cmd).cmdType == ITargetCmd.TargetCmdType.Gather || ((ITargetCmd)cmd).cmdType == ITargetCmd.TargetCmdType.Return);
        }

        protected override bool movingCollision(Vector vect)
        {
            // Gather and return movement uses isWorkerCollisionRect; all other movement uses the
            // general test.
            if (cmdQueue.Count > 0 && isGatherReturnCmd(cmdQueue[0]))
            {
                return CollisionLogic.isWorkerCollisionRect(this, getCollisionRect(vect));
            }
            return CollisionLogic.isCollisionRect(this, getCollisionRect(vect), true);
        }
    }
}
