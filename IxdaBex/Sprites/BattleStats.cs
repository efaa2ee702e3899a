/*
 * Live battle stats of one sprite: each stat is the sprite's SpriteStats value plus a per-object
 * additive modifier from modStats. The getters turn these sums into a rolled attack, damage
 * percentages, timing values and text labels for display. Timing getters fall back to fixed values
 * when the stat is zero or negative.
 */
using System;
using IxdaBex.Images;
using IxdaBex.Helper;
using IxdaBex.Commands;
using IxdaBex.Others;

namespace IxdaBex.Sprites
{
    public class BattleStats
    {
        /// <summary>
        /// Last is a count, not a stat; it sizes the modifier arrays here and in Account.
        /// </summary>
        public enum StatsEnum
        {
            Atk, Def, MagAtk, Range, MoveSpd, AtkSpd, CooldownSpd, Sight,
            MaxHp, MaxMp,
            Last,
        };

        SpriteStats spriteStats;

        /// <summary>
        /// Upper bound of the random attack bonus: base Atk divided by 5 and rounded up, e.g. 12
        /// gives 3. It is fixed at construction and ignores modStats.
        /// </summary>
        public int RandomAtk;

        /// <summary>
        /// Additive modifiers that start at 0, one per stat.
        /// </summary>
        public double[] modStats = new double[(int)BattleStats.StatsEnum.Last];

        public BattleStats(SpriteStats spriteStats)
        {
            this.spriteStats = spriteStats;
            this.RandomAtk = (int)Math.Ceiling(spriteStats.getStats(BattleStats.StatsEnum.Atk) / 5);
        }

        public double getStats(BattleStats.StatsEnum statsEnum)
        {
            return spriteStats.getStats(statsEnum) + modStats[(int)statsEnum];
        }

        public double getModStats(BattleStats.StatsEnum statsEnum)
        {
            return modStats[(int)statsEnum];
        }

        public int GetFullAttack()
        {
            // Random.Next excludes its upper bound, hence the +1: Atk 12 with RandomAtk 3 yields
            // 12 to 15.
            return (int)getStats(BattleStats.StatsEnum.Atk) + BattleController.rnd.Next(0, RandomAtk + 1);
        }

        public double GetDefPercent()
        {
            // Each 20 points of Def halve the factor: Def 0 gives 1, 20 gives 0.5 and 40 gives
            // 0.25.
            return Math.Pow(2, -getStats(BattleStats.StatsEnum.Def) / 20);
        }

        public double GetMagAtkPercent()
        {
            // Each 20 points of MagAtk double the factor: 20 gives 2.0 and 40 gives 4.0.
            return Math.Pow(2, getStats(BattleStats.StatsEnum.MagAtk) / 20);
        }

        public double GetMagAtk()
        {
            return getStats(BattleStats.StatsEnum.MagAtk);
        }

        public double GetRange()
        {
            return getStats(BattleStats.StatsEnum.Range);
        }

        public double GetMoveSpd()
        {
            return getStats(BattleStats.StatsEnum.MoveSpd);
        }

        public int GetMoveSpdValue()
        {
            double val = getStats(BattleStats.StatsEnum.MoveSpd);
            // Non-positive speed would divide by zero or go negative, so the slow value 5000 is
            // returned; speed 2 gives 500.
            if (val <= 0) return 5000;
            return (int)(1000 / val);
        }

        public int GetAtkSpdValue()
        {
            double val = getStats(BattleStats.StatsEnum.AtkSpd);
            // Larger AtkSpd means slower attacks, e.g. 1.0 gives 500 and 2.0 gives 1000; zero or
            // less gives 5000.
            if (val <= 0) return 5000;
            return (int)(500 * val);
        }

        public double GetCooldownSpd()
        {
            double val = getStats(BattleStats.StatsEnum.CooldownSpd);
            // Zero or a negative value is raised to 0.1.
            if (val <= 0) return 0.1;
            return val;
        }

        public double GetSight()
        {
            return getStats(BattleStats.StatsEnum.Sight);
        }

        public string GetAtkSpdString()
        {
            double val = getStats(BattleStats.StatsEnum.AtkSpd);

            // Thresholds are tested in ascending order and the first match wins, so 1.6 is Normal.
            if (val < 1.2) return "Very fast";
            if (val < 1.5) return "Fast";
            if (val < 1.8) return "Normal";
            if (val < 2.5) return "Slow";

            return "Very Slow";
        }

        public string GetRangeString()
        {
            double val = getStats(BattleStats.StatsEnum.Range);

            // Tested from the top down: 200 is Long Range, and 20 or less is Melee.
            if (val > 250) return "Extra long range";
            if (val > 150) return "Long Range";
            if (val > 20) return "Medium Range";
            return "Melee";
        }

        public string GetMoveSpdString()
        {
            double val = getStats(BattleStats.StatsEnum.MoveSpd);

            if (val < 0.75) return "Very Slow";
            if (val < 1) return "Slow";
            // Exact equality, so only exactly 1 is Normal; 1.1 is Fast and 1.3 is Very Fast.
            if (val == 1) return "Normal";
            if (val <= 1.25) return "Fast";

            return "Very Fast";
        }
    }
}
