using System.Collections.Generic;
using System.Windows;
using IxdaBex.Helper;
using Vector = IxdaBex.Helper.Vector;
using IxdaBex.Logic;
using IxdaBex.Sprites;

namespace IxdaBex.Spells
{
    /// <summary>
    /// Area spell hits waiting to land. Live instances are tracked in a static list and updated on
    /// the worker loop, like projectiles.
    /// </summary>
    public class AoE
    {
        static List<AoE> aoes = new List<AoE>();
        MySprite caster;
        Point position;
        Spell spell;
        double delay;
        int maxTargets;

        /// <summary>
        /// The spell's aoeEnumId animation (-1 for none) plays at the target, sized to the
        /// diameter. After delay ms the spell effect lands on up to maxTargets sprites inside the
        /// circle that pass spell.validHit.
        /// </summary>
        public static void Circle(MySprite caster, Target target, Spell spell, int delay, int maxTargets)
        {
            if (spell.aoeEnumId != -1)
                new Animation(spell.aoeEnumId, spell.Diameter, false, target.Position);

            aoes.Add(new AoE()
            {
                caster = caster,
                position = target.Position,
                spell = spell,
                delay = delay,
                maxTargets = maxTargets,
            });
        }

        private void Update()
        {
            delay -= BattleController.async_ms;
            if (delay <= 0)
            {
                Hit();
                aoes.Remove(this);
            }
        }

        /// <summary>
        /// Uses the same test as the AoE cursor: the rectangle query is a coarse filter, and a
        /// sprite counts when its centre is within the radius plus half its own size.
        /// </summary>
        private void Hit()
        {
            int radius = spell.Diameter / 2;
            List<MySprite> candidates = CollisionLogic.CollisionRect(
                new FloatRect(position.X - radius, position.Y - radius, spell.Diameter, spell.Diameter));

            int hits = 0;
            foreach (MySprite s in candidates)
            {
                if (hits >= maxTargets)
                    break;
                if (new Vector(s.Position, position).Length < radius + s.globalSpriteData.size / 2 && spell.validHit.isValid(caster, s, false))
                {
                    spell.SpellEffect(caster, s);
                    hits++;
                }
            }
        }

        public static void ReInit()
        {
            aoes.Clear();
        }

        public static void FullUpdate()
        {
            // Uses a copy because Update removes the hits that landed.
            foreach (AoE aoe in aoes.ToArray())
                aoe.Update();
        }
    }
}
