/*
 * Runs a controllable unit on each game tick. Orders wait in cmdQueue, and Update runs the command
 * at the head whenever no attack, repair, gather or cast is in progress; with an empty queue it
 * auto-targets instead. The movement and action helpers (goTowards, runFrom, Patrol, Stop,
 * AttackTarget, CastTarget) take the command or queue index they serve. The action helpers only
 * record attackingCmd and request the attacking storyboard, and attacking_Completed applies the
 * effect when that storyboard ends. Movement is scaled by elapsed milliseconds, checked for
 * collisions and steered around obstacles by Adjust. Resource units get no effect list or
 * animations and start frozen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using IxdaBex.Logic;
using System.Windows.Input;
using IxdaBex.Helper;
using Vector = IxdaBex.Helper.Vector;
using IxdaBex.Commands;
using IxdaBex.Players;
using IxdaBex.Others;
using IxdaBex.Sound;
using IxdaBex.Spells;

namespace IxdaBex.Sprites
{
    public class Unit : MySprite
    {
        /// <summary>
        /// Used in three places: as the patrol arrival distance for sprite waypoints, as the
        /// minimum progress in goTowards' 3-second stuck check, and as the count of failed Adjust
        /// calls before the rotation direction flips.
        /// </summary>
        public const int FollowingDist = 50;
        /// <summary>
        /// The command at index 0 is the one Update runs. The auto-targeting code inserts at index
        /// 0, so its commands run before any queued orders.
        /// </summary>
        public List<Command> cmdQueue = new List<Command>();
        public ITargetCmd autocast;

        /// <summary>
        /// A counter rather than a flag: while it is above zero, Update skips command processing
        /// and storyboard switching. Resource units get 1 in the constructor.
        /// </summary>
        public int Freeze = 0;

        /// <summary>
        /// The storyboard requested for this tick. Update compares it with oldStoryboard and only
        /// stops or starts animations when the two differ.
        /// </summary>
        protected MyStoryboard newStoryboard;
        private MyStoryboard oldStoryboard;

        public MyStoryboard walkingAnimation;
        public MyStoryboard attackingAnimation;

        /// <summary>
        /// Stop waits this many milliseconds, counted across calls, before it drops its command.
        /// </summary>
        private double StopTimer = 250;
        /// <summary>
        /// Milliseconds left until the next 1 Hp / 1 Mp regeneration step.
        /// </summary>
        private double regenMs = 1000;

        #region Patrol
        /// <summary>
        /// Index into patrolTargets. Patrol moves it back and forth between the first and the last
        /// waypoint.
        /// </summary>
        private int currentPatrolTarget = 0;
        /// <summary>
        /// Index 0 is the unit's position when the patrol was ordered; later shift-queued patrol
        /// orders append more waypoints.
        /// </summary>
        private List<Target> patrolTargets = new List<Target>();
        private bool patrolDirection = true;
        #endregion

        #region follow
        /// <summary>
        /// The detour direction Adjust is taking around a building; Vector.Zero means no detour is
        /// active. afterStraight keeps the heading the unit had before the detour, and Adjust
        /// retries it on every call.
        /// </summary>
        Vector goStraight = Vector.Zero;
        Vector afterStraight = Vector.Zero;
        #endregion

        #region effectList

        /// <summary>
        /// Stays null for resource units, which is why each effect method below checks it and falls
        /// back to a neutral answer.
        /// </summary>
        private EffectList effectList;

        public override void AddEffect(int effectId)
        {
            if (effectList != null)
                effectList.Add(effectId);
        }

        public override void RemoveEffect(int effectId)
        {
            if (effectList != null)
                effectList.Remove(effectId);
        }

        public override Boolean ContainsEffect(int effectId)
        {
            if (effectList == null)
                return false;
            return effectList.Contains(effectId);
        }

        public override void FillStackStatus()
        {
            if (effectList != null)
                effectList.fillStackStatus();
        }

        public override void Esuna(MySprite caster, int dmg)
        {
            if (effectList != null)
                effectList.esuna(caster, dmg);
        }

        public override bool HasDebuff()
        {
            if (effectList == null)
                return false;
            return effectList.hasDebuff();
        }

        public override double GetEffectTimePercent(int effectId)
        {
            if (effectList == null)
                return 0;
            return effectList.getTimePercent(effectId);
        }
        #endregion

        #region attackresult
        /// <summary>
        /// Says what attacking_Completed does when the attacking storyboard finishes. none means
        /// nothing is pending.
        /// </summary>
        protected enum AttackResult
        {
            attack,
            repair,
            gather,
            casting,
            none
        }

        private int frame = 0;

        protected AttackResult attackResult = AttackResult.none;
        protected ITargetCmd attackingCmd = null;

        /// <summary>
        /// Also used by Rotate, so changing direction keeps the current animation frame and only
        /// swaps the facing.
        /// </summary>
        private void setFrame(int frame)
        {
            this.frame = frame;
            spriteModel.setSource(frame, angle);
        }

        #region animation
        private void animation_Stopped()
        {
            // Only rotating sprites fall back to frame 0 when an animation stops; other sprites
            // keep their last frame.
            if (globalSpriteData.rotates)
            {
                setFrame(0);
            }
        }

        private void attackingAnimation_frameHandler(int frame)
        {
            // The sprite sheet is ordered idle, then walking, then attacking frames. For example,
            // with 2 idle and 4 walking frames, attack frame 1 is sheet frame 7.
            setFrame(frame + globalSpriteData.walkingFrames + globalSpriteData.idleFrames);
        }

        private void walkingAnimation_frameHandler(int frame)
        {
            setFrame(frame + globalSpriteData.idleFrames);
        }

        #endregion
        #endregion

        /// <summary>
        /// Attack cooldown in milliseconds. Update counts value down each tick, attacking_Completed
        /// resets it to max after a hit, and max is replaced with the unit's attack speed in the
        /// constructor and in changeAttackSpeed.
        /// </summary>
        public MinMaxDouble attacktimer = new MinMaxDouble(0, 500);

        #region Constructor
        public Unit(Player player, int spriteId, Point p)
            : base(player, spriteId, p)
        {

            spriteType = SpriteType.Unit;

            // Counts every unit created for the player, summons included, since Summon calls this
            // constructor.
            player.Trained++;

            collisionSize = globalSpriteData.size / 2;

            // Resources are frozen and get no effect list, animations or attack speed, so every
            // later use of these members must handle null.
            if (globalSpriteData.isResource)
            {
                Freeze++;
            }
            else
            {
                effectList = new EffectList(this);

                walkingAnimation = new MyStoryboard(globalSpriteData.walkingFrames, globalSpriteData.walkingFrames, battleStats.GetMoveSpdValue(), true, false);
                walkingAnimation.frameHandler += walkingAnimation_frameHandler;
                walkingAnimation.Stopped += new MyStoryboard.CompleteHandler(animation_Stopped);
                attackingAnimation = new MyStoryboard(globalSpriteData.attackFrames, globalSpriteData.attackFrames - 3, 750, false, false);
                attackingAnimation.frameHandler += attackingAnimation_frameHandler;
                attackingAnimation.Stopped += new MyStoryboard.CompleteHandler(animation_Stopped);
                attackingAnimation.Completed += new MyStoryboard.CompleteHandler(attacking_Completed);

                attacktimer.max = battleStats.GetAtkSpdValue();

                // Flying units play their walking animation all the time; Idle and Update also
                // keep it running for them.
                if (globalSpriteData.isFlying)
                {
                    walkingAnimation.Start();
                }
            }
            // A spell index of -1 means there is no default autocast, so autocast stays null and
            // the unit auto-targets with plain attacks.
            if (globalSpriteData.DefaultAutoCastId != -1)
            {
                autocast = new SpellCmd(globalSpriteData.spells[globalSpriteData.DefaultAutoCastId], globalSpriteData.DefaultAutoCastId);
            }

            // Plays the ready sound only for playerA's units, and not for units created while
            // GameTime is still at or below 1000.
            if (player == BattleController.playerA && BattleController.GameTime > 1000)
            {
                SoundEffectPlayer.Play(SoundEffectPlayer.readyToServe, m_Position);
            }

            Done();
        }
        #endregion


        /// <summary>
        /// With LeftShift held, the command is appended to the queue. Without it, the queue, the
        /// patrol state and any in-progress attack are cleared first. Patrol orders put only one
        /// command in the queue: the first one seeds patrolTargets with the current position and
        /// its target, and later shift-queued patrol orders only add waypoints without queuing
        /// another command.
        /// </summary>
        public void AddCmd(Command cmd)
        {

            if (BattleController.keyHandler.IsKeyPressed(Key.LeftShift))
            {
                if (IsPatrolCmd(cmd))
                {
                    if (patrolTargets.Count == 0)
                    {
                        patrolTargets.Add(this.Position);
                        patrolTargets.Add(((TargetCmd)cmd).target);
                        cmdQueue.Add(cmd);
                    }
                    else
                    {
                        patrolTargets.Add(((TargetCmd)cmd).target);
                    }
                }
                else
                {
                    cmdQueue.Add(cmd);
                }
            }
            else
            {
                patrolTargets.Clear();
                currentPatrolTarget = 0;
                patrolDirection = true;

                SoundEffectPlayer.Yes(this);

                ClearCmds();
                attackingCmd = null;

                if (IsPatrolCmd(cmd))
                {
                    patrolTargets.Add(this.Position);
                    patrolTargets.Add(((TargetCmd)cmd).target);
                    cmdQueue.Add(cmd);
                }
                else
                {                    
                    cmdQueue.Add(cmd);
                }
            }
        }

        public bool IsPatrolCmd(Command cmd)
        {
            return cmd is TargetCmd && ((TargetCmd)cmd).cmdType == ITargetCmd.TargetCmdType.Patrol;
        }

        /// <summary>
        /// Iterates over a copy, so a Remove that changes cmdQueue cannot break the loop. Resetting
        /// goStraight drops any building detour that was tied to the old orders.
        /// </summary>
        public void ClearCmds()
        {
            foreach (Command cmd in cmdQueue.ToArray())
            {
                cmd.Remove(player);
            }
            cmdQueue.Clear();
            goStraight = Vector.Zero;
        }

        public void RemoveCmd(int i)
        {
            cmdQueue.RemoveAt(i);
        }

        public int getCurrentCmdPos()
        {
            // An in-progress action takes precedence over the queue head. With neither one
            // present, the result is 1.
            if (attackingCmd != null)
            {
                return ((Command)attackingCmd).getPos();
            }
            if (cmdQueue.Count > 0)
            {
                return cmdQueue[0].getPos();
            }
            return 1;
        }

        private int failedAdjustCount = 0;
        private bool adjustRotatesPositive = false;
        private double moveTime = 0;
        private Point oldPosition = new Point(0, 0);

        /// <summary>
        /// Removes the queued commands through ClearCmds so each one gets its Remove call, and
        /// gives the unit's food cost back to the player. Resource units never created animations,
        /// so they are not removed.
        /// </summary>
        public override void Death()
        {
            base.Death();

            ClearCmds();

            globalSpriteData.cost.RepayFood(player);

            if (!globalSpriteData.isResource)
            {
                attackingAnimation.Remove();
                walkingAnimation.Remove();
            }
        }

        public override void Update()
        {
            base.Update();

            if (!globalSpriteData.isResource)
            {
                // Subtracts elapsed time and adds 1000 back, so overshoot carries over. For
                // example, a 1010 ms step leaves -10, regenerates once, and continues from 990.
                regenMs -= BattleController.async_ms;
                if (regenMs < 0)
                {
                    Hp += 1;
                    // Units without mana (MaxMp 0) regenerate only Hp.
                    if (spriteStats.MaxMp != 0)
                    {
                        Mp += 1;
                    }
                    effectList.UpdateCost();
                    regenMs += 1000;
                }

                attacktimer.value -= BattleController.async_ms;

                effectList.Update();

                if (Freeze <= 0)
                {
                    // A non-null attackingCmd means an attack-style action is waiting for its
                    // storyboard to finish, so the queue is paused until attacking_Completed
                    // clears it.
                    if (attackingCmd == null)
                    {
                        if (cmdQueue.Count > 0)
                        {
                            if (globalSpriteData.isWorker() && player == BattleController.playerA)
                            {
                                SelectLogic.IdlePeons.Remove(this);
                            }
                            // Ground units drop their storyboard before running the command, so
                            // they stand still unless the command moves them, because TryMove sets
                            // walkingAnimation again.
                            if (!globalSpriteData.isFlying)
                            {
                                newStoryboard = null;
                            }
                            processCommand(0);
                        }
                        else
                        {
                            Idle();
                        }
                    }
                    // Switches animations only when the request changes. attacking_Completed sets
                    // oldStoryboard to null, so a new attack restarts the attacking storyboard
                    // even if it was the last one played.
                    if (oldStoryboard != newStoryboard)
                    {
                        if (oldStoryboard != null)
                        {
                            oldStoryboard.Stop();
                        }
                        if (newStoryboard != null)
                        {
                            newStoryboard.Start();
                        }
                        oldStoryboard = newStoryboard;
                    }
                }
            }
        }
        /// <summary>
        /// Called only when the queue is empty. It may queue an auto-target command, which runs on
        /// the next update.
        /// </summary>
        protected virtual void Idle()
        {
            if (globalSpriteData.isFlying)
            {
                newStoryboard = walkingAnimation;
            }
            else
            {
                newStoryboard = null;
            }
            AttackClosestTargetAutoCast();
        }
        protected virtual void processCommand(int i)
        {
            cmdQueue[i].Process(this, i);
        }

        /// <summary>
        /// Needs about 250 ms of calls before the stop command at index i is removed; the timer
        /// then resets for the next stop.
        /// </summary>
        public void Stop(int i)
        {
            StopTimer -= BattleController.async_ms;
            if (StopTimer < 0)
            {
                StopTimer = 250;

                cmdQueue.RemoveAt(i);
            }
        }

        /// <summary>
        /// Moves only if movingCollision finds no collision. A successful step also selects the
        /// walking animation and turns the sprite toward the step.
        /// </summary>
        private bool TryMove(Vector vector)
        {
            if (!movingCollision(vector))
            {                
                newStoryboard = walkingAnimation;
                Position += vector;
                Rotate(vector.Angle);
                return true;
            }
            return false;
        }


        /// <summary>
        /// Increases a contact distance by half of each sprite's collision size, divided by the
        /// cosine of the approach angle folded into about -45..45 degrees, so diagonal approaches
        /// stop at the corners of the square footprints. For example, at 30 degrees with a target
        /// collisionSize of 40, the target adds 40/2/cos30 ≈ 23.1. At 100 degrees the fold gives
        /// 10. Point targets are returned unchanged.
        /// </summary>
        private double adjustDistance(double distance, Target target)
        {
            if (target.isSprite)
            {
                Vector vec = new Vector(target.Position, this.Position);
                double angle = vec.Angle;
                if (angle > 360)
                {
                    angle = angle - 360;
                }

                // Angles near 0 or 360 are already inside the folded range and are left as they
                // are.
                if (angle > 315 || angle < 45)
                {

                }
                else if (angle > 225)
                {
                    angle = angle - 270;
                }
                else if (angle > 135)
                {
                    angle = angle - 180;
                }
                else if (angle > 45)
                {
                    angle = angle - 90;
                }

                distance += target.sprite.collisionSize / 2f / Math.Cos(angle * (Math.PI / 180.0));
                distance += this.collisionSize / 2f / Math.Cos(angle * (Math.PI / 180.0));
            }
            return distance;
        }
        /// <summary>
        /// Returns true when the unit is within the adjusted distance of the target, facing it.
        /// Otherwise it takes one step and returns false. Each 3 s of moving, it checks whether the
        /// unit got less than FollowingDist from the last checkpoint. If it did, a real command is
        /// removed and the method reports false. With cmd null, which is how Patrol calls it, the
        /// method reports true, so a blocked waypoint counts as reached.
        /// </summary>
        public bool goTowards(Command cmd, Target target, double distance = 5)
        {
            this.moveTime += BattleController.async_ms;
            if (this.moveTime > 3000)
            {
                this.moveTime = 0;
                if (new Vector(oldPosition, this.Position).Length < FollowingDist)
                {
                    oldPosition = this.Position;
                    if (cmd != null)
                    {
                        cmd.Remove(this.player);
                        cmdQueue.Remove(cmd);
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    oldPosition = this.Position;
                }
            }
            Vector vector = new Vector(target.Position, this.Position);
            distance = adjustDistance(distance, target);
            if (vector.Length < distance)
            {
                this.moveTime = 0;
                Rotate(vector.Angle);
                return true;
            }
            else
            {
                vector.Normalize();
                // The step is move speed times elapsed milliseconds / 10. For example, speed 2
                // over a 16 ms frame gives 3.2 units, then it is scaled by the tile's speed for
                // ground units.
                vector *= this.battleStats.GetMoveSpd() * (BattleController.async_ms / 10.0);
                if (!globalSpriteData.isFlying)
                {
                    vector *= BattleController.map.getTile(this.Position).speed;
                }

                if (!TryMove(vector))
                {
                    Adjust(vector);
                }
            }
            return false;
        }

        /// <summary>
        /// The opposite of goTowards: it steps away until the target is farther than the distance
        /// padded by collision sizes, then faces back and returns true. A distance of 0 counts as
        /// already satisfied.
        /// </summary>
        public bool runFrom(Command cmd, Target target, double distance)
        {
            if (distance == 0d)
            {
                return true;
            }
            // Negated so that the step direction below points away from the target.
            Vector vector = -new Vector(target.Position, this.Position);
            if (target.isSprite)
            {
                double angle = vector.Angle;
                if (angle > 360)
                {
                    angle = angle - 360;
                }

                if (angle > 315 || angle < 45)
                {

                }
                else if (angle > 225)
                {
                    angle = angle - 270;
                }
                else if (angle > 135)
                {
                    angle = angle - 180;
                }
                else if (angle > 45)
                {
                    angle = angle - 90;
                }

                distance += target.sprite.collisionSize / 2f / Math.Cos(angle * (Math.PI / 180.0));
                distance += this.collisionSize / 2f / Math.Cos(angle * (Math.PI / 180.0));
            }
            if (vector.Length > distance)
            {
                // Turns the unit 180 degrees from the flee direction, wrapped into 0..360, so it
                // faces the target again.
                double angle = vector.Angle + 180;
                if (angle > 360)
                {
                    angle -= 360;
                }
                Rotate(angle); 
                this.moveTime = 0;
                return true;
            }
            else
            {
                vector.Normalize();
                vector *= this.battleStats.GetMoveSpd() * (BattleController.async_ms / 10.0);
                if (!globalSpriteData.isFlying)
                {
                    vector *= BattleController.map.getTile(this.Position).speed;
                }

                if (!TryMove(vector))
                {
                    Adjust(vector);
                }
            }
            return false;
        }

        /// <summary>
        /// Adjustment for encirclement of Buildings
        /// </summary>
        private void Adjust(Vector Velocity)
        {
            // Only the first building found in the blocked step's rectangle decides which strategy
            // is used. Any other blocker is handled by rotating the step.
            List<MySprite> targets = CollisionLogic.CollisionRect(getCollisionRect(Velocity));
            Building target = (Building)targets.FirstOrDefault(x => x.spriteType == SpriteType.Building);

            if (target != null)
            {
                if (goStraight == Vector.Zero)
                {
                    // A detour is only started when the heading lies within 5 degrees of a
                    // multiple of 90. The band picks a fixed axis direction, and the original
                    // heading is saved in afterStraight. For other headings, goStraight stays zero
                    // and the axis fallback below is used.
                    double angle = Velocity.Angle;
                    if (angle < 5)
                    {
                        goStraight = new Vector(1, 0);
                    }
                    else if (angle > 85 && angle < 90)
                    {
                        goStraight = new Vector(0, -1);
                    }
                    else if (angle >= 90 && angle < 95)
                    {
                        goStraight = new Vector(0, 1);
                    }
                    else if (angle > 175 && angle < 180)
                    {
                        goStraight = new Vector(1, 0);
                    }
                    else if (angle >= 180 && angle < 185)
                    {
                        goStraight = new Vector(-1, 0);
                    }
                    else if (angle > 265 && angle < 270)
                    {
                        goStraight = new Vector(0, 1);
                    }
                    else if (angle >= 270 && angle < 275)
                    {
                        goStraight = new Vector(0, -1);
                    }
                    else if (angle > 355)
                    {
                        goStraight = new Vector(-1, 0);
                    }

                    if (goStraight != Vector.Zero)
                    {
                        afterStraight = Velocity;
                    }
                }
                if (goStraight != Vector.Zero)
                {

                    // The original heading is tried first, at the current step length. When it
                    // works, the detour ends.
                    afterStraight.Normalize();
                    afterStraight *= Velocity.Length;

                    if (TryMove(afterStraight))
                    {
                        goStraight = Vector.Zero;
                        return;
                    }
                    else
                    {
                        goStraight.Normalize();
                        goStraight *= Velocity.Length;
                        if (TryMove(goStraight))
                        {
                            // Resets moveTime so that slow progress along the detour is not taken
                            // as being stuck by goTowards' 3-second check.
                            moveTime = 0;
                            return;
                        }
                    }
                }

                // Falls back to the horizontal part of the step, then the vertical part, each at
                // the full step length.
                if (Velocity.X > 0)
                {
                    Vector right = new Vector(1, 0) * Velocity.Length;
                    if (TryMove(right))
                    {
                        return;
                    }
                }
                else
                {
                    Vector left = new Vector(-1, 0) * Velocity.Length;
                    if (TryMove(left))
                    {
                        return;
                    }
                }

                if (Velocity.Y > 0)
                {
                    Vector down = new Vector(0, 1) * Velocity.Length;
                    if (TryMove(down))
                    {
                        return;
                    }
                }
                else
                {
                    Vector up = new Vector(0, -1) * Velocity.Length;
                    if (TryMove(up))
                    {
                        return;
                    }
                }
            }
            else
            {
                // Each pass turns the same vector a further 40 degrees, so the tries are 40, 80,
                // 120 and 160 degrees away from the original heading, all in one direction.
                for (uint i = 1; i < 5; i++)
                {
                    if (adjustRotatesPositive)
                    {
                        Velocity.Rotate(40);
                    }
                    else
                    {
                        Velocity.Rotate(-40);
                    }
                    if (TryMove(Velocity))
                    {
                        return;
                    }
                }
                // After more than FollowingDist failed calls in a row, the turning direction
                // flips.
                failedAdjustCount++;
                if (failedAdjustCount > FollowingDist)
                {
                    failedAdjustCount = 0;
                    adjustRotatesPositive = !adjustRotatesPositive;
                }
            }
        }

        protected virtual bool movingCollision(Vector vect)
        {
            return CollisionLogic.isCollisionRect(this, getCollisionRect(vect), true);
        }

        /// <summary>
        /// Adds 180 to the step angle and snaps the result to one of 8 facings, each 45 degrees
        /// wide. For example, a step angle of 90 becomes 270, which falls in 247.5..292.5 and gives
        /// facing 6. Values of 337.5 and above wrap to facing 0.
        /// </summary>
        private void Rotate(double dAngle)
        {

            dAngle += 180;
            if (dAngle > 360)
            {
                dAngle -= 360;
            }
            if (dAngle < 22.5)
            {
                angle = 0;
            }
            else if (dAngle < 67.5)
            {
                angle = 1;
            }
            else if (dAngle < 112.5)
            {
                angle = 2;
            }
            else if (dAngle < 157.5)
            {
                angle = 3;
            }
            else if (dAngle < 202.5)
            {
                angle = 4;
            }
            else if (dAngle < 247.5)
            {
                angle = 5;
            }
            else if (dAngle < 292.5)
            {
                angle = 6;
            }
            else if (dAngle < 337.5)
            {
                angle = 7;
            }
            else
            {
                angle = 0;
            }
            spriteModel.setSource(frame, angle);
        }

        /// <summary>
        /// Commands queued behind the patrol command run first, and the patrol command stays at
        /// index i. Otherwise the unit walks the waypoints back and forth. With 3 waypoints the
        /// order is 0, 1, 2, 1, 0, 1 and so on. Sprite waypoints count as reached at FollowingDist,
        /// points at 5.
        /// </summary>
        public void Patrol(int i)
        {
            if (cmdQueue.Count > i + 1)
            {
                processCommand(i + 1);
            }
            else
            {
                if (goTowards(null, patrolTargets[currentPatrolTarget], patrolTargets[currentPatrolTarget].isSprite ? FollowingDist : 5))
                {
                    if (currentPatrolTarget >= patrolTargets.Count - 1)
                    {
                        patrolDirection = false;
                    }
                    else if (currentPatrolTarget <= 0)
                    {
                        patrolDirection = true;
                    }

                    if (patrolDirection)
                    {
                        currentPatrolTarget++;
                    }
                    else
                    {
                        currentPatrolTarget--;
                    }
                }
                // Runs every tick while patrolling, but it only acts on major updates. Any attack
                // it inserts at index 0 moves the patrol command to index 1, so Patrol(1) runs the
                // attack first through processCommand.
                AttackClosestTargetAutoCast();
            }
        }

        /// <summary>
        /// Searches within the larger of sight and range. The once flag is passed to the inserted
        /// attack command.
        /// </summary>
        private void AttackClosestTarget(bool once = false)
        {
            if (BattleController.isMajorUpdate_async)
            {
                MySprite attackTarget = CollisionLogic.FindClosestEnemy(this, System.Math.Max(battleStats.GetSight(), battleStats.GetRange()));
                if (attackTarget != null)
                {
                    cmdQueue.Insert(0, new TargetCmd(ITargetCmd.TargetCmdType.Attack, attackTarget) { once = once });
                }
            }
        }

        /// <summary>
        /// Chooses what to do with a free unit on a major update. With no autocast, it attacks the
        /// closest enemy. If the autocast spell is cooling down, it attacks with once set.
        /// Otherwise it looks for the nearest target that the autocast fits, and attacks with once
        /// set if it finds none.
        /// </summary>
        public void AttackClosestTargetAutoCast()
        {
            if (BattleController.isMajorUpdate_async)
            {
                if (autocast == null)
                {
                    AttackClosestTarget(false);
                }
                else if (autocast.cmdType == ITargetCmd.TargetCmdType.Spell && spellObjs[((SpellCmd)autocast).getPos()].isCooling())
                {
                    AttackClosestTarget(true);
                }
                else
                {
                    double range = this.battleStats.GetSight();

                    // The query returns everything in the square around the unit. Sorting by
                    // distance and breaking at the first sprite beyond range limits the scan to
                    // the circle and makes the closest match win.
                    var vSpritecandidates = CollisionLogic.CollisionRect(new FloatRect(this.Position.X - range, this.Position.Y - range, range * 2, range * 2));
                    vSpritecandidates = vSpritecandidates.OrderBy(x => new Vector(x.Position, this.Position).Length).ToList();//sorting distance

                    for (int i = 0; i < vSpritecandidates.Count; ++i)
                    {
                        if (new Vector(vSpritecandidates[i].Position, this.Position).Length > range) break;

                        if (autocast.cmdType == ITargetCmd.TargetCmdType.Repair)
                        {
                            if (vSpritecandidates[i].spriteType == SpriteType.Building && vSpritecandidates[i].player == player && vSpritecandidates[i].Hp < vSpritecandidates[i].spriteStats.MaxHp)
                            {
                                TargetCmd tCmd = ((TargetCmd)autocast).Copy();
                                tCmd.target = vSpritecandidates[i];
                                // The closest damaged building of this player is repaired first.
                                cmdQueue.Insert(0, tCmd);
                                return;
                            }
                        }
                        else if (((SpellCmd)autocast).spell.validClick.isValid(this, vSpritecandidates[i]) && ((SpellCmd)autocast).spell.isUseful(this, vSpritecandidates[i]))
                        {
                            SpellCmd sCmd = ((SpellCmd)autocast).Copy();
                            sCmd.target = vSpritecandidates[i];
                            cmdQueue.Insert(0, sCmd);
                            return;
                        }
                    }
                    AttackClosestTarget(true);
                }
            }
        }
        #region CastTarget
        /// <summary>
        /// Does nothing without enough Mp. Otherwise it starts the attacking storyboard with a
        /// casting effect timed to last as long as that storyboard. The spell itself is cast in
        /// attacking_Completed.
        /// </summary>
        public void CastTarget(SpellCmd cmd)
        {
            if (Mp >= cmd.spell.MpCost)
            {
                SoundEffectPlayer.Play(SoundEffectPlayer.casting, Position);

                new Animation(Animation.castingAnimation, 128, false, true, -50) { Position = Position }.setTotalTime(attackingAnimation.getTotalTime());
                attackResult = AttackResult.casting;
                newStoryboard = attackingAnimation;
                attackingCmd = cmd;
            }
        }
        #endregion

        /// <summary>
        /// Toggles the spell: an activated spell is switched off, otherwise it is cast as a
        /// targeted spell.
        /// </summary>
        public void Activate(SpellCmd cmd)
        {
            if (spellObjs[cmd.getPos()].isActivated)
            {
                spellObjs[cmd.getPos()].Deactivate(this);
            }
            else
            {
                CastTarget(cmd);
            }
        }

        /// <summary>
        /// Only marks the attack as pending. Damage or a projectile comes from attacking_Completed
        /// when the storyboard finishes.
        /// </summary>
        public void AttackTarget(ITargetCmd cmd)
        {
            attackResult = AttackResult.attack;
            newStoryboard = attackingAnimation;
            attackingCmd = cmd;
        }

        /// <summary>
        /// Applies the pending action and then clears the pending state, which lets Update process
        /// commands again. Resetting oldStoryboard makes the next requested storyboard start again,
        /// even if it is the same one.
        /// </summary>
        private void attacking_Completed()
        {
            if (attackingCmd != null)
            {
                switch (attackResult)
                {
                    case AttackResult.attack:
                        SoundEffectPlayer.Play(globalSpriteData.AttackSound, Position);
                        if (globalSpriteData.projectileStats != null)
                        {
                            // Units with projectile stats fire a projectile; the others hurt the
                            // target directly with their full attack.
                            new AttackProjectile(this, attackingCmd.target.sprite, globalSpriteData.projectileStats);
                        }
                        else
                        {
                            attackingCmd.target.sprite.Hurt(this.battleStats.GetFullAttack(), this);
                        }
                        // Starts the attack cooldown again from its full length.
                        attacktimer.value = attacktimer.max;
                        break;
                    case AttackResult.repair:
                        SoundEffectPlayer.Play(SoundEffectPlayer.workerSound, Position);
                        ((Building)attackingCmd.target.sprite).FastBuildOrRepair();
                        break;
                    case AttackResult.gather:
                        SoundEffectPlayer.Play(SoundEffectPlayer.workerSound, Position);
                        attackingCmd.target.sprite.Gather((Worker)this, 1);
                        break;
                    case AttackResult.casting:
                        spellObjs[((SpellCmd)attackingCmd).getPos()].Cast(this, attackingCmd.target);
                        break;
                }
            }
            attackResult = AttackResult.none;
            attackingCmd = null;
            oldStoryboard = null;
        }

        #region HoldPosition
        /// <summary>
        /// Picks a target without moving: attack range is used unless a ready autocast spell is
        /// available, in which case the spell's range is used. A first pass picks by autocast type.
        /// If it finds nothing, a second pass takes the nearest attackable enemy. The chosen
        /// command runs at once, and if it is still at the head of the queue it is removed, so the
        /// unit does not stay committed to it.
        /// </summary>
        public void HoldPosition()
        {
            if (BattleController.isMajorUpdate_async)
            {
                double range = 0d;
                ITargetCmd targetCmd = null;
                if (autocast == null)
                {
                    range = battleStats.GetRange();
                }
                else if (autocast.cmdType == ITargetCmd.TargetCmdType.Repair)
                {
                    range = battleStats.GetRange();
                }
                else if (spellObjs[((SpellCmd)autocast).getPos()].isCooling())
                {
                    range = battleStats.GetRange();
                }
                else
                {
                    range = ((SpellCmd)autocast).spell.range;
                }

                double chaseRange = Math.Max(range, this.battleStats.GetSight());

                // Scans the larger of range and sight, sorted by distance, and stops at the first
                // sprite beyond the range plus collision padding, so only sprites in reach are
                // considered.
                var vSpritecandidates = CollisionLogic.CollisionRect(new FloatRect(this.Position.X - chaseRange, this.Position.Y - chaseRange, chaseRange * 2, chaseRange * 2));
                vSpritecandidates = vSpritecandidates.OrderBy(x => new Vector(x.Position, this.Position).Length).ToList();//sorting distance

                for (int i = 0; i < vSpritecandidates.Count; ++i)
                {
                    double dist = new Vector(vSpritecandidates[i].Position, this.Position).Length;
                    double adjustedRange = adjustDistance(range, vSpritecandidates[i]);
                    if (dist > adjustedRange) break;

                    if (autocast == null)
                    {
                        if (!isAttackUseful(vSpritecandidates[i])) continue;
                        targetCmd = new TargetCmd(ITargetCmd.TargetCmdType.Attack, vSpritecandidates[i]);
                        break;
                    }
                    else if (autocast.cmdType == ITargetCmd.TargetCmdType.Spell && spellObjs[((SpellCmd)autocast).getPos()].isCooling())
                    {
                        if (!isAttackUseful(vSpritecandidates[i])) continue;
                        targetCmd = new TargetCmd(ITargetCmd.TargetCmdType.Attack, vSpritecandidates[i]);
                        break;
                    }
                    else if (autocast.cmdType == ITargetCmd.TargetCmdType.Repair)
                    {
                        // In hold position, any building below max Hp qualifies; unlike the
                        // auto-target scan, the owner is not checked.
                        if (vSpritecandidates[i].spriteType == SpriteType.Building && vSpritecandidates[i].Hp < vSpritecandidates[i].spriteStats.MaxHp)
                        {
                            targetCmd = ((TargetCmd)autocast).Copy();
                            targetCmd.target = vSpritecandidates[i];
                            break;
                        }
                    }
                    else if (((SpellCmd)autocast).spell.validClick.isValid(this, vSpritecandidates[i]) && ((SpellCmd)autocast).spell.isUseful(this, vSpritecandidates[i]))
                    {
                        targetCmd = ((SpellCmd)autocast).Copy();
                        targetCmd.target = vSpritecandidates[i];
                        break;
                    }
                }
                if (targetCmd == null)
                {
                    for (int i = 0; i < vSpritecandidates.Count; ++i)
                    {
                        double dist = new Vector(vSpritecandidates[i].Position, this.Position).Length;
                        double adjustedRange = adjustDistance(range, vSpritecandidates[i]);
                        if (dist > adjustedRange) break;

                        if (isAttackUseful(vSpritecandidates[i]))
                        {
                            targetCmd = new TargetCmd(ITargetCmd.TargetCmdType.Attack, vSpritecandidates[i]);
                            break;
                        }
                    }
                }
                if (targetCmd != null)
                {
                    cmdQueue.Insert(0, (Command)targetCmd);
                    processCommand(0);
                    if (cmdQueue[0] == targetCmd)
                    {
                        cmdQueue.RemoveAt(0);
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Excludes neutral sprites and the unit's own player, then applies the sprite type's own
        /// target rule.
        /// </summary>
        private bool isAttackUseful(MySprite sprite)
        {
            return sprite.player != BattleController.Neutral && sprite.player != this.player && globalSpriteData.validTarget.isValid(this, sprite);
        }
        #region OnDestruction

        public override void Destroyed(MySprite attacker)
        {
            attacker.player.Killed++;
        }
        #endregion
        #region OnAttacked
        /// <summary>
        /// An idle unit, one with an empty queue, strikes back at an attacker from another player;
        /// a unit with orders keeps them.
        /// </summary>
        public override void React(MySprite attacker)
        {
            if (cmdQueue.Count == 0 && attacker.player != player)
            {
                cmdQueue.Add(new TargetCmd(ITargetCmd.TargetCmdType.Attack, attacker));
            }
            base.React(attacker);
        }
        #endregion

        #region changeSpeed


        /// <summary>
        /// Resource units have no attacking animation and are skipped. Only the cooldown length is
        /// updated, not the animation time.
        /// </summary>
        public override void changeAttackSpeed()
        {
            if (attackingAnimation != null)
                attacktimer.max = battleStats.GetAtkSpdValue();
        }

        public override void changeWalkingSpeed()
        {
            if (walkingAnimation != null)
                walkingAnimation.setTotalTime(battleStats.GetMoveSpdValue());
        }

        #endregion

        #region targetIsDead
        /// <summary>
        /// Drops every command aimed at the dead sprite except Return and Gather commands, which
        /// keep their target. It loops over a copy because it removes from cmdQueue.
        /// </summary>
        protected override void TargetIsDead(MySprite sprite)
        {
            foreach (Command cmd in cmdQueue.ToArray())
            {
                if (cmd is TargetCmd && ((TargetCmd)cmd).cmdType != ITargetCmd.TargetCmdType.Return && ((TargetCmd)cmd).cmdType != ITargetCmd.TargetCmdType.Gather && ((TargetCmd)cmd).target.isSprite && ((TargetCmd)cmd).target.sprite == sprite)
                {
                    cmdQueue.Remove(cmd);
                }
            }
        }
        #endregion
    }
}
