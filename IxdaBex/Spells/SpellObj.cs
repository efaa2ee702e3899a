/*
 * A castable instance of a spell with its own cooldown. Cast requires a zero cooldown and enough
 * MP. It then charges the MP, marks Activate-type spells as active, sets the cooldown scaled by
 * the caster's cooldown speed and starts the spell. The percent and isCooling methods read the
 * remaining cooldown.
 */
using System.Windows.Controls;
using IxdaBex.Helper;
using IxdaBex.Players;
using IxdaBex.Sprites;

namespace IxdaBex.Spells
{
    public class SpellObj
    {
        private double modCooldown;
        public MinMaxDouble Cooldown;
        public Spell spell;
        public bool isActivated;

        public SpellObj(Spell spell)
        {
            this.spell = spell;
            Cooldown = new MinMaxDouble(0, 0);
        }

        public void Cast(MySprite caster, Target target)
        {
            if (Cooldown.value == 0 && caster.Mp >= spell.MpCost)
            {
                caster.Mp -= spell.MpCost;

                if (spell.startEnum == Spell.StartEnum.Activate)
                {
                    isActivated = true;
                }

                // Example: a base cooldown of 10 with a cooldown speed of 1.25 gives 8.
                modCooldown = spell.Cooldown / caster.battleStats.GetCooldownSpd();
                Cooldown.max = modCooldown;
                Cooldown.value = modCooldown;

                spell.Start(caster, target, true);
            }
        }

        public void Deactivate(MySprite caster)
        {
            isActivated = false;
            spell.Deactivate(caster);
        }

        public double CooldownPercent ()
        {
            // modCooldown is 0 until the first cast, so this divides 0 by 0 and returns NaN before
            // then.
            return (double)Cooldown / modCooldown;
        }

        public bool isCooling()
        {
            return ((double)Cooldown != 0);
        }
    }
}
