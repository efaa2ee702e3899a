/*
 * Handles the commands that need a target: move, patrol, attack, repair, gather, return and rally
 * point. Choosing one puts the cursor in targeting mode with this object as the pending command;
 * SetTarget checks the picked target, stores it and calls GiveCmd, which hands copies to the
 * selected sprites or sets rally points. Each unit then runs Process on its copy and removes it
 * through RemoveCmd when done. Orders on a ground point go through Scatter, which gives each
 * selected unit its own offset point in a formation.
 */
using System.Windows.Input;
using System.Collections.Generic;
using System.Linq;
using IxdaBex.DashBoard;
using IxdaBex.Helper;
using IxdaBex.Images;
using IxdaBex.Players;
using IxdaBex.Sprites;

namespace IxdaBex.Commands
{
    public class TargetCmd : ITargetCmd, Command
    {
        /// <summary>
        /// When set, an attack on a sprite is dropped from the queue right after one hit.
        /// </summary>
        public bool once;

        public TargetCmd(TargetCmdType cmdType)
        {
            this.cmdType = cmdType;
        }

        public TargetCmd(TargetCmdType cmdType, Target target)
        {
            this.cmdType = cmdType;
            this.target = target;
        }

        public override void GiveCmd()
        {
            // Orders are given only when the first selected sprite belongs to playerA.
            if(Logic.SelectLogic.listSelected[0].player != BattleController.playerA)
            {   
                return;
            }

            switch (cmdType)
            {
                case TargetCmdType.Repair:
                case TargetCmdType.Gather:
                case TargetCmdType.Return:
                    // Only workers in the selection get a copy; other units are skipped.
                    foreach (Unit u in Logic.SelectLogic.listSelected)
                    {
                        if (u.globalSpriteData.isWorker())
                        {
                            u.AddCmd(Copy());
                        }
                    }
                    break;
                case TargetCmdType.RallyPoint:
                    // The loop casts each selected sprite to Building, so this case expects a
                    // selection of buildings only.
                    foreach (Building b in Logic.SelectLogic.listSelected)
                    {
                        b.SetRallyPoint(target);
                    }
                    break;
                default:
                    // Other types go only to a selection whose first sprite is a unit; a sprite
                    // target is shared by all, while a ground point is spread out by Scatter.
                    if (Logic.SelectLogic.listSelected.Count > 0 && Logic.SelectLogic.listSelected[0].spriteType == MySprite.SpriteType.Unit)
                    {
                        if (target.isSprite)
                        {
                            foreach (Unit u in Logic.SelectLogic.listSelected)
                            {
                                u.AddCmd(Copy());
                            }
                        }
                        else
                        {
                            Scatter(this);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Puts a return order in front of each selected worker's queue, so it runs before anything
        /// already queued; the target may be null, as Click_Event passes.
        /// </summary>
        public static void GiveReturnCmd(MySprite s)
        {
            foreach (Unit u in Logic.SelectLogic.listSelected)
            {
                if (u.globalSpriteData.isWorker())
                {
                    u.cmdQueue.Insert(0, new TargetCmd(TargetCmdType.Return, s));
                }
            }
        }

        public override void SetTarget(Target target)
        {
            MySprite mainSprite = Logic.MainSprite.@get();
            if(mainSprite == null)
            {
                return;
            }


            // Each check judges the target from the main sprite; a failed check returns early and
            // leaves targeting mode open.
            if (cmdType == TargetCmdType.Repair && !Logic.ValidTarget.AllyBuilding.isValid(mainSprite, target, true))
            {
                return;
            }
            if (cmdType == TargetCmdType.Gather && !Logic.ValidTarget.Gather.isValid(mainSprite, target, true))
            {
                return;
            }
            if (cmdType == TargetCmdType.Attack && target.isSprite)
            {
                // A single selection uses its own valid-target rule; a group is refused only when
                // no member uses AllSpriteButSelf and the ground-sprite rule also fails.
                if (Logic.SelectLogic.listSelected.Count == 1)
                {
                    if (!mainSprite.globalSpriteData.validTarget.isValid(mainSprite, target, true))
                    {
                        return;
                    }
                }
                else if (!Logic.SelectLogic.listSelected.Any(x => (x.globalSpriteData.validTarget == Logic.ValidTarget.AllSpriteButSelf)) && !Logic.ValidTarget.GroundSpriteSelf.isValid(mainSprite, target, true))
                {
                    return;
                }
            }

            this.target = target;
            GiveCmd();
            
            // Shift keeps targeting mode open for more orders; otherwise it ends.
            if (BattleController.keyHandler.IsKeyPressed(Key.LeftShift))
            {
                shiftCount += 1;
            }
            else
            {
                ITargetCmd.Cancel();
            }
        }

        /// <summary>
        /// Nothing is reserved for these commands, so nothing needs giving back.
        /// </summary>
        public void Remove(Player player)
        {

        }

        public void Process(Unit u, int i)
        {
            switch (cmdType)
            {
                case TargetCmdType.Move:
                    // Following a sprite never ends here: the unit attacks what its autocast finds
                    // and follows at Unit.FollowingDist.
                    if (target.isSprite)
                    {
                        u.AttackClosestTargetAutoCast();
                        u.goTowards(this, target, Unit.FollowingDist);
                        return;
                    }
                    else if (u.goTowards(this, target, 5))
                    {
                        u.RemoveCmd(i);
                        return;
                    }
                    break;
                case TargetCmdType.Patrol:
                    u.Patrol(i);
                    return;

                case TargetCmdType.Attack:
                    if (target.isSprite)
                    {
                        if (!u.globalSpriteData.validTarget.isValid(u, target.sprite, false))
                        {
                            u.RemoveCmd(i);
                            return;
                        }
                        // Conditions short-circuit, so runFrom is called only once goTowards
                        // returns true for the unit's range, and the hit waits for the attack
                        // timer to reach zero.
                        if (u.goTowards(this, target, u.battleStats.GetRange()) && u.runFrom(this, target, u.globalSpriteData.minRange) && u.attacktimer.value == 0)
                        {
                            u.AttackTarget(this);
                            if (once)
                            {
                                u.RemoveCmd(i);
                            }
                        }
                    }
                    else
                    {
                        // Attack on a ground point: fight whatever autocast finds while walking
                        // there; this order is not removed here.
                        u.AttackClosestTargetAutoCast();
                        u.goTowards(this, target, 5);
                    }
                    break;

                // These three cast the unit to Worker and pass the command and its queue index on.
                case TargetCmdType.Repair:
                    ((Worker)u).ProcessRepair(this, i);
                    break;
                case TargetCmdType.Gather:
                    ((Worker)u).ProcessGather(this, i);
                    break;
                case TargetCmdType.Return:
                    ((Worker)u).ProcessReturn(this, i);
                    break;
            }
        }

        /// <summary>
        /// Sets target to the nearest finished building of the worker's own player that takes the
        /// resource it carries, by straight-line distance; if none qualifies, target is left as it
        /// was. A worker carrying None matches no building.
        /// </summary>
        public void FindReturnTarget(Worker u)
        {
            double min = double.MaxValue;
            double dist;
            foreach (MySprite s in u.player.allSprites)
            {
                if (s.spriteType == MySprite.SpriteType.Building && !((Building)s).isConstructing())
                {
                    if ( (s.globalSpriteData.isGoldReturn && u.resourceType == Resource.ResourceType.Gold)
                        || (s.globalSpriteData.isWoodReturn && u.resourceType == Resource.ResourceType.Wood))
                    {
                        dist = new Vector(u.Position, s.Position).Length;
                        if (min > dist)
                        {
                            target = s;
                            min = dist;
                        }
                    }
                }
            }
        }

        public void Click_Event()
        {
            if (cmdType == TargetCmdType.Return)
            {
                GiveReturnCmd(null);
            }
            else
            {
                BattleController.ccursor.TargetMouse();
                BattleController.dashboard.cmdArea.setType(CmdAreaObj.Cancel);
                ITargetCmd.staticCmd = this;
            }
        }
        public void MouseEnter_Event()
        {
            ToolTipControl.instance.Commands(cmdType);
        }

        public TargetCmd Copy()
        {
            TargetCmd cmd = new TargetCmd(cmdType);
            if(target != null)
            {
                cmd.target = target.Copy();
            }
            return cmd;
        }

        /// <summary>
        /// The copy always targets a point, the target's position plus the offset, so a sprite
        /// target becomes a fixed ground point.
        /// </summary>
        public TargetCmd Copy(Vector vector)
        {
            TargetCmd cmd = new TargetCmd(cmdType);
            if(target != null)
            {
                cmd.target = target.Position + vector; ;
            }
            return cmd;
        }

        /// <summary>
        /// Formation offsets: row n-1 holds n offsets for n units, from one unit up to 12; e.g.
        /// three units get (-50,0), (0,0) and (50,0).
        /// </summary>
        public static Vector[][] scatter = new Vector[][] {
            new Vector[]{ new Vector(0,0) },
            new Vector[]{ new Vector(-25,0),new Vector(25,0) },
            new Vector[]{ new Vector(-50,0),new Vector(0,0),   new Vector(50,0) },

            new Vector[]{ new Vector(-25,-25), new Vector(-25,25) ,new Vector(25,-25),new Vector(25,25)},
            new Vector[]  {new Vector(    0,-50),new Vector(-50,0),   new Vector(0,0),   new Vector(50,0),   new Vector(0,50)                     },
            new Vector[]{ new Vector(-50,-25),new Vector(0,-25),   new Vector(50,-25), new Vector(-50,25),   new Vector(0,25),   new Vector(50,25)  },

            new Vector[]  {new Vector(  -50,-50),new Vector(0,-50),   new Vector( 50,-50), new Vector(-50,0),new Vector(    0,0),   new Vector( 50,0),                new Vector(  0,50)               },
            new Vector[]  {new Vector(  -50,-50),new Vector(0,-50),   new Vector( 50,-50), new Vector(-50,0),new Vector(    0,0),   new Vector( 50,0),   new Vector( -50,50),new Vector(  0,50)},
            new Vector[]{ new Vector(-50,-50),new Vector(0,-50),   new Vector(50,-50),new Vector(-50,0),new Vector(0,0),   new Vector(50,0),   new Vector(-50,50),new Vector(0,50),  new Vector(50,50)},

            new Vector[]  {new Vector(  -75,-50),new Vector(-25,-50),   new Vector( 25,-50),   new Vector( 75,-50), new Vector(-75,0),new Vector(-25,0),   new Vector( 25,0),   new Vector( 75,0),                  new Vector(-25,50),new Vector(25,50)                },
            new Vector[]  {new Vector(  -75,-50),new Vector(-25,-50),   new Vector( 25,-50),   new Vector( 75,-50), new Vector(-75,0),new Vector(-25,0),   new Vector( 25,0),   new Vector( 75,0),   new Vector(-75,50),new Vector(  0,50),   new Vector(75,50)                },
            new Vector[]  {new Vector(  -75,-50),new Vector(-25,-50),   new Vector( 25,-50),   new Vector( 75,-50), new Vector(-75,0),new Vector(-25,0),   new Vector( 25,0),   new Vector( 75,0),   new Vector(-75,50),new Vector(-25,50),   new Vector(25,50),   new Vector(75,50)},
        };

        public static void Scatter(TargetCmd cmd)
        {
            // Orders units by 5-pixel bands of Y, then of X, so offsets are handed out in reading
            // order; e.g. two units in the same band get (-25,0) for the left one and (25,0) for
            // the right.
            List<MySprite> sorted = Logic.SelectLogic.listSelected.OrderBy(x => (int)(x.Position.Y / 5)).ThenBy(x => (int)(x.Position.X / 5)).ToList();

            // The selection size picks the row, so it must be between 1 and 12; each sprite is
            // cast to Unit.
            for (int i = 0; i < sorted.Count; i++)
            {
                ((Unit)sorted[i]).AddCmd(cmd.Copy(scatter[sorted.Count - 1][i]));
            }
        }

        public bool isEnable()
        {
            return true;
        }

        /// <summary>
        /// Build, RallyPoint and any other type get -1.
        /// </summary>
        public int getPos()
        {
            switch (cmdType)
            {
                case TargetCmdType.Move: return 0;
                case TargetCmdType.Patrol: return 2;
                case TargetCmdType.Attack: return 4;

                case TargetCmdType.Repair: return 9;
                case TargetCmdType.Gather: return 11;
                case TargetCmdType.Return: return 10;
                default: return -1;
            }
        }

        public Key getHotkey()
        {
            switch (cmdType)
            {
                case TargetCmdType.Attack: return Key.A;
                case TargetCmdType.Build: return Key.B;
                case TargetCmdType.Gather: return Key.G;
                case TargetCmdType.Move: return Key.M;
                case TargetCmdType.Patrol: return Key.P;
                // RallyPoint and Repair share the R key.
                case TargetCmdType.RallyPoint:
                case TargetCmdType.Repair: return Key.R;
                case TargetCmdType.Return: return Key.U;
                default: return Key.None;
            }
        }

        public System.Windows.Media.Imaging.BitmapImage getIcon()
        {
            return MyImages.Instance.getIcon(cmdType);
        }

        public bool isAutocast()
        {
            // Only Repair reports itself as autocast.
            return (cmdType == TargetCmdType.Repair);
        }

        public bool isLike(ITargetCmd cmd)
        {
            // Like another command only when both are TargetCmd of the same type.
            return (cmd is TargetCmd && cmd.cmdType == cmdType);
        }
    }
}
