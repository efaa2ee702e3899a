/*
 * Keeps one EffectContainer per entry in StatusEffect.effects for a single sprite, indexed by
 * effect id. Add attaches the animation and applies the effect only on a fresh start. Remove,
 * Update, UpdateCost and esuna all end effects through EffectContainer.Remove, so each ending
 * undoes the effect the same way. Every effectId passed in must be a valid index into
 * StatusEffect.effects.
 */
using System.Windows;
using System.Collections.Generic;
using IxdaBex.Sprites;

namespace IxdaBex.Spells
{
    public class EffectList
    {
        private MySprite sprite;
        private EffectContainer[] effects;
        public EffectList(MySprite sprite)
        {
            this.sprite = sprite;
            // One slot per known effect, with index equal to id, so no lookup needs a search.
            effects = new EffectContainer[StatusEffect.effects.Length];
            for (int i = 0; i < effects.Length; i++)
            {
                effects[i] = new EffectContainer(i);
            }
        }

        public void Add(int effectId)
        {
            // Start returns false on re-application, so the animation and effect are applied once
            // per run even if Add repeats.
            if (effects[effectId].Start())
            {
                effects[effectId].effectAnimation.AddToSprite(sprite);
                StatusEffect.ApplyEffect(sprite, effectId);
            }
        }

        public void Remove(int effectId)
        {
            if (effects[effectId].Exist())
            {
                effects[effectId].Remove(sprite);
            }
        }

        public bool Contains(int effectId)
        {
            return effects[effectId].Exist();
        }

        /// <summary>
        /// True as soon as any active effect is not marked positive.
        /// </summary>
        public bool hasDebuff()
        {
            for (int i = 0; i < effects.Length; i++)
            {
                if (!StatusEffect.effects[i].isPositiveEffect && effects[i].Exist())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Summons are worth the cast whenever they belong to another player. Otherwise the test
        /// matches positive effects on enemies and negative effects on allies. For example, on the
        /// caster's own sprite isPositiveEffect must be false, so only a debuff qualifies.
        /// </summary>
        public bool shouldCastEsuna(MySprite caster, MySprite sprite)
        {
            if (sprite is Summon)
            {
                return caster.player != sprite.player;
            }
            for (int i = 0; i < effects.Length; i++)
            {
                if (effects[i].Exist() && StatusEffect.effects[i].isPositiveEffect == !(sprite.player == caster.player))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Enemy summons also take dmg from the caster. The loop then strips the same set of
        /// effects that shouldCastEsuna tests for.
        /// </summary>
        public void esuna(MySprite caster, int dmg)
        {
            if (sprite is Summon && sprite.player != caster.player)
            {
                sprite.Hurt(dmg, caster);
            }
            for (int i = 0; i < effects.Length; i++)
            {
                if (effects[i].Exist() && StatusEffect.effects[i].isPositiveEffect == !(sprite.player == caster.player))
                {
                    effects[i].Remove(sprite);
                }
            }
        }

        public void Update()
        {
            for (int i = 0; i < effects.Length; i++)
            {
                // Exist is checked first so that inactive timed effects are not counted down to
                // negative times, which Exist would then report as active.
                if (effects[i].Exist() && effects[i].Update())
                {
                    effects[i].Remove(sprite);
                }
            }
        }

        public void UpdateCost()
        {
            for (int i = 0; i < effects.Length; i++)
            {
                // When FailsToPay says the effect can no longer be paid, the spell that grants it
                // is switched off too, so it is not left showing as active after the effect ends.
                if (effects[i].Exist() && StatusEffect.FailsToPay(sprite, i))
                {
                    foreach (SpellObj spellObj in sprite.spellObjs)
                    {
                        if (spellObj != null && spellObj.spell.effectId == i)
                        {
                            spellObj.isActivated = false;
                        }
                    }
                    effects[i].Remove(sprite);
                }
            }
        }

        /// <summary>
        /// Adds the icon of each active effect to the dashboard's selected-sprite status panel.
        /// </summary>
        public void fillStackStatus()
        {
            for (int i = 0; i < effects.Length; i++)
            {
                if (effects[i].Exist())
                {
                    BattleController.dashboard.spriteSelect.stackStatus.Children.Add(StatusEffect.effects[i].statusEffectIcon);
                }
            }
        }

        public double getTimePercent(int effectId)
        {
            return effects[effectId].getTimePercent();
        }
    }
}
