/*
 * Checks BattleStats figures for a SpriteStats built without its constructor. It covers the magic
 * attack and defence percentages at twenty points, and the attack and move intervals as base and
 * modifier entries change. Each test sets only the entries it needs, and every other stat stays 0.
 */
using System.Runtime.CompilerServices;
using IxdaBex.Sprites;
using Xunit;

namespace IxdaBex.Tests
{
    public class BattleStatsTests
    {
        /// <summary>
        /// Made without its constructor, which loads images.
        /// </summary>
        static SpriteStats NewSpriteStats()
        {
            // GetUninitializedObject skips the constructor, so every field keeps its default (null
            // or zero) except the two arrays set below.
            SpriteStats spriteStats = (SpriteStats)RuntimeHelpers.GetUninitializedObject(typeof(SpriteStats));
            spriteStats.defaultStats = new double[10];
            spriteStats.researchStats = new double[10];
            return spriteStats;
        }

        [Fact]
        public void MagicPowerDoublesEveryTwentyPointsAndDefenceHalves()
        {
            SpriteStats spriteStats = NewSpriteStats();
            spriteStats.researchStats[(int)BattleStats.StatsEnum.MagAtk] = 20;
            spriteStats.defaultStats[(int)BattleStats.StatsEnum.Def] = 20;
            BattleStats battleStats = new BattleStats(spriteStats);
            // The third argument compares the doubles to 6 decimal places rather than exactly.
            Assert.Equal(2, battleStats.GetMagAtkPercent(), 6);
            Assert.Equal(0.5, battleStats.GetDefPercent(), 6);
        }

        [Fact]
        public void SlowerStatsGiveLongerIntervals()
        {
            SpriteStats spriteStats = NewSpriteStats();
            spriteStats.defaultStats[(int)BattleStats.StatsEnum.AtkSpd] = 2;
            BattleStats battleStats = new BattleStats(spriteStats);
            Assert.Equal(1000, battleStats.GetAtkSpdValue());
            // modStats is written after construction, and the expected value drops from 1000 to
            // 500, so the interval must be worked out again at each call.
            battleStats.modStats[(int)BattleStats.StatsEnum.AtkSpd] = -1;
            Assert.Equal(500, battleStats.GetAtkSpdValue());
            // MoveSpd was never set in either array, so this is the interval expected from all
            // zeros.
            Assert.Equal(5000, battleStats.GetMoveSpdValue());
            battleStats.modStats[(int)BattleStats.StatsEnum.MoveSpd] = 2;
            Assert.Equal(500, battleStats.GetMoveSpdValue());
        }
    }
}
