using System;
using IxdaBex.Sprites;
using IxdaBex.Players;

namespace IxdaBex.Logic
{
    public class ResearchThing
    {
        private Int32 spriteId;
        private BattleStats.StatsEnum statsEnum;
        private double defaultFraction;
        private int flatAmount;

        public ResearchThing(Int32 spriteId, BattleStats.StatsEnum statsEnum, int flatAmount, double defaultFraction)
        {
            this.spriteId = spriteId;
            this.statsEnum = statsEnum;
            this.flatAmount = flatAmount;
            this.defaultFraction = defaultFraction;
        }
        /// <summary>
        /// Adds a flat amount plus a fraction of the default stat: flatAmount 5 and defaultFraction
        /// 0.1 on a default of 100 add 5 + 10 = 15 to the research stat.
        /// </summary>
        public void Apply(Player player)
        {
            player.getSpriteStats(spriteId).researchStats[(int)statsEnum] += flatAmount ;
            player.getSpriteStats(spriteId).researchStats[(int)statsEnum] += player.getSpriteStats(spriteId).defaultStats[(int)statsEnum] * defaultFraction;
        }
    }
}
