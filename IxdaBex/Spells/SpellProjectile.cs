/*
 * A projectile that carries a spell. On arrival it runs the base cleanup and then starts the spell
 * from the caster at the target, passing false.
 */
using IxdaBex.Helper;
using IxdaBex.Models;
using IxdaBex.Others;
using IxdaBex.Sprites;

namespace IxdaBex.Spells
{
    public class SpellProjectile : IProjectile
    {
        Spell spell;

        public SpellProjectile(Spell spell, MySprite caster, Target target)
            : base(caster, target, spell.projectileStats)
        {
            this.spell = spell;
        }

        public override void Finish()
        {
            base.Finish();
            spell.Start(caster, target, false);
        }
    }
}
