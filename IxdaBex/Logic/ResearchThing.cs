using System;
using IxdaBex.Sprites;
using IxdaBex.Players;

namespace IxdaBex.Logic
{
    public class ResearchThing
    {
        private Int32 spriteId;
        private BattleStats.StatsEnum statsEnum;
        private double dValue;
        private int iValue;

        public ResearchThing(Int32 spriteId, BattleStats.StatsEnum statsEnum, int iValue, double dValue)
        {
            this.spriteId = spriteId;
            this.statsEnum = statsEnum;
            this.iValue = iValue;
            this.dValue = dValue;
        }
        /// <summary>
        /// Adds a flat amount plus a fraction of the default stat: iValue 5 and dValue 0.1 on a
        /// default of 100 add 5 + 10 = 15 to the research stat.
        /// </summary>
        public void Apply(Player player)
        {
            player.getSpriteStats(spriteId).researchStats[(int)statsEnum] += iValue ;
            player.getSpriteStats(spriteId).researchStats[(int)statsEnum] += player.getSpriteStats(spriteId).defaultStats[(int)statsEnum] * dValue;
        }
    }
}
