/*
 * Projectiles that fly in a straight line from a caster toward a target. Construction sets up an
 * image model, adds a looping frame animation when the image has several frames, and registers the
 * projectile in a static list. Each FullUpdate moves every projectile by its speed times the tick
 * length and counts down its flight time. When the time runs out, Finish runs first, then the
 * model and the list entry are removed. Subclasses override Finish to act on arrival.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using IxdaBex.Helper;
using Vector = IxdaBex.Helper.Vector;
using IxdaBex.Images;
using IxdaBex.Models;
using IxdaBex.Sprites;

namespace IxdaBex.Others
{
    public class IProjectile
    {
        static List<IProjectile> projectiles = new List<IProjectile>();
        ImageModel model;
        MyStoryboard animation;
        protected Target target;
        protected MySprite caster;

        Vector velocity;
        double time;
        /// <summary>
        /// The default 0.5 is overwritten by the constructor from ProjectileStats.
        /// </summary>
        double speed =0.5;

        /// <summary>
        /// The setter keeps the drawn model in step with the stored position, so it needs the model
        /// to exist already.
        /// </summary>
        public virtual Point Position
        {
            get
            {
                return m_Position;
            }
            set
            {
                m_Position = value;
                model.Position = value;
            }
        }
        protected Point m_Position;

        protected void Creation(ProjectileStats projectileStats)
        {
            var imgData = projectileStats.data;

            model = new ImageModel(imgData, (float)projectileStats.size, true, 50);
            if (imgData.frameX > 1)
            {
                // Only image sheets with more than one frame get an animation.
                animation = new MyStoryboard(imgData.frameX, imgData.frameX-1, imgData.frameX*100, 
                    true, false);
                animation.frameHandler += animation_frameHandler;
                animation.Start();
            }
            projectiles.Add(this);
        }

        void animation_frameHandler(int frame)
        {
            model.setSource(frame, 0);
        }

        public IProjectile(MySprite caster, Target target, ProjectileStats projectileStats)
        {
            // Creation must run before Position is set, because the Position setter writes to the
            // model.
            Creation(projectileStats);
            this.Position = caster.ImagePosition;
            this.speed = projectileStats.speed;

            // Built from the caster and target positions at launch and then negated. The same
            // vector sets the model angle and, once normalized, the direction of every step.
            velocity = new Vector(caster.Position, target.Position);
            velocity *= -1;
            model.Angle = (float)velocity.Angle;

            // Flight time is distance over speed. 200 units at 0.5 per ms gives 400 ms.
            time = velocity.Length / speed;

            this.target = target;
            this.caster = caster;
        }
        
        private void Update()
        {
            time -= BattleController.async_ms;

            // The vector is renormalized each tick, so a step is async_ms times speed; 16 ms at
            // 0.5 moves 8 units.
            velocity.Normalize();
            velocity *= BattleController.async_ms * speed;
            Position += velocity;
            if (time<=0)
            {
                // Finish runs while the projectile is still registered, before its model is
                // removed.
                Finish();
                model.Remove();
                projectiles.Remove(this);
            }
        }

        public virtual void Finish()
        {
            if (animation != null)
                animation.Remove();
        }

        public static void ReInit()
        {
            projectiles.Clear();
        }

        public static void FullUpdate()
        {
            // Iterates over a snapshot, because Update can remove projectiles from the list.
            foreach (var proj in projectiles.ToArray())
                proj.Update();
        }
    }
}
