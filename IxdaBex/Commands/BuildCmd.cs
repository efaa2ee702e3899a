/*
 * Places a building: choosing it opens a placement cursor, a click snaps the spot to a 40-pixel
 * grid, checks it, charges the cost and queues a copy on a chosen worker, whose queue then runs
 * Process until the building starts or the order is dropped. A half-transparent shadow marks the
 * spot meanwhile. The cost paid on queuing is paid back whenever the order is dropped, in Process
 * or through Remove.
 */
using System.Linq;
using System.Windows;
using IxdaBex.Helper;
using Vector = IxdaBex.Helper.Vector;
using IxdaBex.Logic;
using IxdaBex.Models;
using IxdaBex.Players;
using IxdaBex.Sprites;

namespace IxdaBex.Commands
{
    public class BuildCmd : ITargetCmd, Command
    {
        /// <summary>
        /// Set only on the copies queued on workers, not on the template held by the cursor.
        /// </summary>
        ImageModel shadowBuild;
        public int spriteId;
        /// <summary>
        /// Set by SetTarget before it calls GiveCmd, which reads it; cleared once the order is
        /// queued.
        /// </summary>
        Unit tempClosestPeon;
        double collisionTimer;
        #region Script

        public BuildCmd(int spriteId)
        {
            cmdType = TargetCmdType.Build;
            this.spriteId = spriteId;
        }

        /// <summary>
        /// Picks the selected worker with the fewest queued commands, then the nearest; e.g.
        /// workers with 2 and 0 queued give the one with 0 even if it is farther. At least one
        /// worker must be selected, as the first element is read directly.
        /// </summary>
        public static Sprites.Unit FindClosestPeon(Point point)
        {
            var units = SelectLogic.listSelected.Where(s => s.globalSpriteData.isWorker()).ToList();
            units = units.OrderBy(x => ((Unit)x).cmdQueue.Count).ThenBy(x => new Vector(x.Position, point).Length).ToList();
            return (Unit)units[0];
        }

        public override void GiveCmd()
        {
            // The copy is queued, so the template stays usable for more placements while Shift is
            // held.
            BuildCmd cmd = Copy();
            Sprites.SpriteStats spriteStats = BattleController.playerA.getSpriteStats(spriteId);
            cmd.shadowBuild = new ImageModel(spriteStats.imageData, Sprites.GlobalSpriteData.get(spriteId).size - spriteStats.imageData.xDifference() * 2, Sprites.GlobalSpriteData.get(spriteId).size - spriteStats.imageData.yDifference() * 2, true, 50);
            cmd.shadowBuild.Opacity = 0.5;
            cmd.shadowBuild.Position = target.Position;
            cmd.shadowBuild.Position.Y += spriteStats.imageData.yDifference() / 2;
            tempClosestPeon.AddCmd(cmd);
        }

        public override void SetTarget(Target target)
        {
            tempClosestPeon = FindClosestPeon(target.Position);

            int halfSize = Sprites.GlobalSpriteData.get(spriteId).size / 2;
            // Example: cursor at (95, 130) and size 80 give (2*40+40, 3*40+40) = (120, 160); the
            // passed position only served to pick the worker.
            target.Position = new Point((int)(BattleController.ccursor.lastPosBld.X / 40) * 40 + halfSize, (int)(BattleController.ccursor.lastPosBld.Y / 40) * 40 + halfSize);
            // An impossible spot returns before payment and leaves placement mode open.
            if ((CollisionStatus)CollisionLogic.BuildingCollision(tempClosestPeon, target.Position, spriteId, true) == CollisionStatus.Impossible)
            {
                return;
            }
            Sprites.GlobalSpriteData.get(spriteId).cost.PayResource(MainSprite.getPlayer());
            this.target = target;
            GiveCmd();
            tempClosestPeon = null;

            // Shift keeps placement mode open for another building; otherwise Cancel ends it.
            if (BattleController.keyHandler.IsKeyPressed(System.Windows.Input.Key.LeftShift))
            {
                shiftCount += 1;
            }
            else
            {
                Cancel();
            }
        }

        public void Remove(Player player)
        {
            RemoveShadow();
            Sprites.GlobalSpriteData.get(spriteId).cost.RepayResource(player);
        }

        private void RemoveShadow()
        {
            if (shadowBuild != null)
            {
                shadowBuild.Remove();
            }
        }
        public void Process(Unit u, int i)
        {
            // Work starts only once goTowards, given half the building's size as distance, returns
            // true.
            if (u.goTowards(this, target, Sprites.GlobalSpriteData.get(spriteId).size / 2))
            {
                CollisionStatus collision = (CollisionStatus)CollisionLogic.BuildingCollision(u, target.Position, spriteId, true);

                // Sprites on the spot: wait, and give up with a refund once the waits add up past
                // 6000 ms.
                if (collision == CollisionStatus.DummyCollide)
                {
                    collisionTimer += BattleController.async_ms;
                    if (collisionTimer > 6000)
                    {
                        BattleMessage.Show("Cannot build over other units/building", u.player);
                        Sprites.GlobalSpriteData.get(spriteId).cost.RepayResource(u.player);
                        RemoveShadow();
                        u.RemoveCmd(i);
                    }
                }
                else
                {
                    if (collision == CollisionStatus.Impossible)
                    {
                        Sprites.GlobalSpriteData.get(spriteId).cost.RepayResource(u.player);
                        RemoveShadow();
                        u.RemoveCmd(i);
                        return;
                    }

                    // The cast means only a Worker may carry this command.
                    Sprites.Building.Build((Worker)u, this);
                    RemoveShadow();
                    u.RemoveCmd(i);
                }
            }
        }

        public void Click_Event()
        {
            // Only checks the cost; payment happens in SetTarget.
            if (Sprites.GlobalSpriteData.get(spriteId).cost.HasEnoughResource(MainSprite.getPlayer()))
            {
                staticCmd = this;
                BattleController.ccursor.BuildingMouse();
                BattleController.dashboard.cmdArea.setType(DashBoard.CmdAreaObj.Cancel);
            }
            else
            {
                BattleMessage.Show("Not enough money");
            }
        }

        public void MouseEnter_Event()
        {
            DashBoard.ToolTipControl.instance.Buying(Sprites.GlobalSpriteData.get(spriteId));
        }

        public BuildCmd Copy()
        {
            // Shadow and wait timer are not carried over.
            BuildCmd cmd = new BuildCmd(spriteId);
            if (target != null)
            {
                cmd.target = target.Copy();
            }
            return cmd;
        }

        public bool isEnable()
        {
            return BattleController.playerA.isCreationEnable(spriteId);
        }

        public int getPos()
        {
            return -1;
        }

        public System.Windows.Input.Key getHotkey()
        {
            return Sprites.GlobalSpriteData.get(spriteId).hotkey;
        }

        public System.Windows.Media.Imaging.BitmapImage getIcon()
        {
            return Sprites.GlobalSpriteData.get(spriteId).Icon;
        }

        public bool isAutocast()
        {
            return false;
        }

        public bool isLike(ITargetCmd cmd)
        {
            return false;
        }

        #endregion
    }

}
