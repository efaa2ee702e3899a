/*
 * Damage projectile whose caster's attack, random bonus included, is rolled when the projectile is
 * created and is dealt to the target's sprite when it finishes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using IxdaBex.Images;
using IxdaBex.Helper;
using IxdaBex.Sprites;

namespace IxdaBex.Others
{
    public class AttackProjectile : IProjectile
    {
        int attack;

        public AttackProjectile(MySprite caster, Target target, ProjectileStats projectileStats)
            : base(caster, target, projectileStats)
        {
            // Rolled once here, so stat changes while the projectile flies do not alter its
            // damage.
            attack = caster.battleStats.GetFullAttack();
        }

        public override void Finish()
        {
            base.Finish();
            target.sprite.Hurt(attack, caster);
        }
    }
}
