/*
 * A unit that dies by itself once its lifetime runs out: each update subtracts the frame's elapsed
 * milliseconds, and getPercent reports how much lifetime is left.
 */
using System.Windows;
using IxdaBex.Players;
using IxdaBex.Helper;
namespace IxdaBex.Sprites
{
    public class Summon : Unit
    {
        private double timeToLive;
        private double TotalTimeToLive;
        
        public Summon(Player player, int spriteId, Point p, double timeToLive)
            : base(player, spriteId, p)
        {
            this.timeToLive = timeToLive;
            this.TotalTimeToLive = timeToLive;
        }

        public override void Update()
        {
            base.Update();
            this.timeToLive -= BattleController.async_ms;
            if (timeToLive <= 0)
            {
                this.Death();
            }
        }

        public double getPercent()
        {
            // Goes from 1 down toward 0; for example, 3000 of 10000 ms left gives 0.3.
            return timeToLive / TotalTimeToLive;
        }
    }
}
