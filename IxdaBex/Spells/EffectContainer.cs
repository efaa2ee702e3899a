/*
 * Tracks one status effect on one sprite, either as a permanent on/off flag or as a countdown
 * timer. Start begins or refreshes the effect, and Update subtracts BattleController.async_ms on
 * each tick. Remove clears the state, undoes the effect through StatusEffect.RemoveEffect and
 * removes its animation. Exist reports whether either kind is active.
 */
using IxdaBex.Sprites;

namespace IxdaBex.Spells
{
    public class EffectContainer
    {
        /// <summary>
        /// Full duration of the current run, used as the denominator in getTimePercent.
        /// </summary>
        public double totalTime;
        /// <summary>
        /// Remaining time in the same units as async_ms; 0 means a timed effect is inactive.
        /// </summary>
        public double time;
        public bool isPermanent;
        private Animation _effectAnimation = null;
        /// <summary>
        /// The animation is built on first access from the effect's animationId, so containers for
        /// effects never applied build none.
        /// </summary>
        public Animation effectAnimation
        {
            get
            {
                if (_effectAnimation == null)
                {
                    _effectAnimation = new Animation(StatusEffect.effects[effectId].animationId, 20, true, false, 999);
                }
                return _effectAnimation;
            }
        }
        /// <summary>
        /// Used as a flag for permanent effects: Start only raises it from 0 to 1, and Remove
        /// resets it.
        /// </summary>
        int isActive = 0;
        private int effectId;
        public EffectContainer(int effectId)
        {
            this.effectId = effectId;
            isPermanent = StatusEffect.effects[effectId].isPermanent;
        }

        /// <summary>
        /// Returns true only when the effect newly begins, which tells EffectList to attach the
        /// animation and apply the effect. A longer re-application resets the timer without
        /// applying again: with 500 left and a new time of 3000, time and totalTime both become
        /// 3000 and the result is false.
        /// </summary>
        public bool Start()
        {
            if (isPermanent)
            {
                if (isActive != 0)
                {
                    return false;
                }
                else
                {
                    isActive++;
                    return true;
                }
            }
            else
            {
                double newTime = StatusEffect.effects[effectId].time;
                if (time == 0)
                {
                    time = newTime;
                    totalTime = newTime;
                    return true;
                }
                else if (time < newTime)
                {
                    time = newTime;
                    totalTime = newTime;
                    return false;
                }
                else
                {
                    return false;
                }
            }
        }

        public double getTimePercent()
        {
            if (!isPermanent)
            {
                // For example, 1500 left of 3000 gives 0.5; permanent effects report 0.
                return time / totalTime;
            }
            else
            {
                return 0;
            }
        }

        public bool Exist()
        {
            return time != 0 || isActive > 0;
        }

        public void Remove(MySprite sprite)
        {
            time = 0;
            totalTime = 0;
            isActive = 0;
            StatusEffect.RemoveEffect(sprite, effectId);
            effectAnimation.Remove();
        }

        public bool Update()
        {
            if (isPermanent)
            {
                return false;
            }
            else
            {
                time -= BattleController.async_ms;
                // True once the countdown reaches or passes 0, which tells the caller to Remove
                // the effect.
                return time <= 0;
            }
        }
    }
}
