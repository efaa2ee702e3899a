/*
 * Describes a buff or debuff as a fixed array of stat deltas, plus an HP and MP cost. The static
 * effects table is indexed by effect id. The static ApplyEffect and RemoveEffect add or subtract
 * the deltas on the sprite's battleStats.modStats. They then recompute attack speed, walking speed
 * or sight only for the stats this effect changes, and always call statsChange. Each apply must be
 * matched by one remove for modStats to return to its earlier values.
 */
using System.Windows.Media.Imaging;
using IxdaBex;
using IxdaBex.Mouse;
using IxdaBex.Sprites;
using IxdaBex.Images;

namespace IxdaBex.Spells
{
    public class StatusEffect
    {
        /// <summary>
        /// Slots 0 to 7 hold Atk through Sight, and slots 8 and 9 stay 0. The static methods read
        /// AtkSpd, MoveSpd and Sight through BattleStats.StatsEnum, so these positions must line up
        /// with that enum.
        /// </summary>
        private double[] statsChange = new double[10];

        public int animationId;
        public StatusEffectIcon statusEffectIcon;
        
        public bool isPermanent;
        public double time;

        private int HpCost;
        private int MpCost;
        public bool isPositiveEffect; 

        public string name;
        public string desc;

        public StatusEffect(int id, string name, string desc, BitmapImage icon, int animationId, double time, int HpCost, int MpCost, double Atk, double Def, double MagAtk, double Range, double MoveSpd, double AtkSpd, double CooldownSpd, double Sight, bool isPositiveEffect)
        {
            this.name = name;
            this.desc = desc;
    
            this.animationId = animationId;
            this.isPositiveEffect = isPositiveEffect;
            this.time = time;
            // A duration of 0 marks the effect as permanent, and this is also passed to its icon.
            isPermanent = time == 0;

            this.HpCost = HpCost;
            this.MpCost = MpCost;

            statusEffectIcon = new StatusEffectIcon(id, icon, isPermanent);

            statsChange[0] = Atk;
            statsChange[1] = Def;
            statsChange[2] = MagAtk;
            statsChange[3] = Range;
            statsChange[4] = MoveSpd;
            statsChange[5] = AtkSpd;
            statsChange[6] = CooldownSpd;
            statsChange[7] = Sight;
            statsChange[8] = 0;
            statsChange[9] = 0;
        }

        //Effects
        public static StatusEffect[] effects;

        /// <summary>
        /// Returns true when the unit cannot pay.
        /// </summary>
        public static bool FailsToPay(MySprite s, int effectId)
        {
            // When it returns false, the unit has already been charged the HP and MP cost.
            return effects[effectId].FailsToPay(s);
        }

        public static void ApplyEffect(MySprite s, int effectId)
        {
            effects[effectId].ApplyEffect(s);
            if (effects[effectId].statsChange[(int)BattleStats.StatsEnum.AtkSpd] != 0)
            {
               s.changeAttackSpeed();
            }
            if (effects[effectId].statsChange[(int)BattleStats.StatsEnum.MoveSpd] != 0)
            {
               s.changeWalkingSpeed();
            }
            if (effects[effectId].statsChange[(int)BattleStats.StatsEnum.Sight] != 0)
            {
               s.sightChange();
            }
            s.statsChange();   
        }

        public static void RemoveEffect(MySprite s, int effectId)
        {
            effects[effectId].RemoveEffect(s);
            if (effects[effectId].statsChange[(int)BattleStats.StatsEnum.AtkSpd] != 0)
            {
               s.changeAttackSpeed();
            }
            if (effects[effectId].statsChange[(int)BattleStats.StatsEnum.MoveSpd] != 0)
            {
               s.changeWalkingSpeed();
            }
            if (effects[effectId].statsChange[(int)BattleStats.StatsEnum.Sight] != 0)
            {
               s.sightChange();
            }
            s.statsChange();

            // Hides the status tooltip if it is showing the effect just removed.
            if(StatusEffectIcon.currentTooltipEffectId == effectId)
                BattleController.dashboard.spriteSelect.hideStatusToolTip = true;
        }

        private bool FailsToPay(MySprite s)
        {
            // The unit pays both costs or neither. For example, with Hp 30 and HpCost 30 it pays,
            // and Hp drops to 0.
            if (s.Hp >= HpCost && s.Mp >= MpCost)
            {
                s.Hp -= HpCost;
                s.Mp -= MpCost;
                return false;
            }
            return true;
        }

        private void ApplyEffect(MySprite s)
        {
            // Loops over all 10 slots, the length of statsChange. RemoveEffect subtracts the same
            // values, so the two calls cancel out.
            for (int i = 0; i < 10; i++)
                s.battleStats.modStats[i] += statsChange[i];
        }

        private void RemoveEffect(MySprite s)
        {
            for (int i = 0; i < 10; i++)
                s.battleStats.modStats[i] -= statsChange[i];
        }
    }
}
