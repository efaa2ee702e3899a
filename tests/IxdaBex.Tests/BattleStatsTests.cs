using System.Runtime.CompilerServices;
using IxdaBex.Sprites;
using Xunit;

namespace IxdaBex.Tests
{
    public class BattleStatsTests
    {
        [Fact]
        public void MagicPowerDoublesEveryTwentyPointsAndDefenceHalves()
        {
            SpriteStats spriteStats = (SpriteStats)RuntimeHelpers.GetUninitializedObject(typeof(SpriteStats));
            spriteStats.defaultStats = new double[10];
            spriteStats.researchStats = new double[10];
            spriteStats.researchStats[(int)BattleStats.StatsEnum.MagAtk] = 20;
            spriteStats.defaultStats[(int)BattleStats.StatsEnum.Def] = 20;
            BattleStats battleStats = new BattleStats(spriteStats);
            Assert.Equal(2, battleStats.GetMagAtkPercent(), 6);
            Assert.Equal(0.5, battleStats.GetDefPercent(), 6);
        }
    }
}
