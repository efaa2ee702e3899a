/*
 * A price in gold, wood and food that is checked against a Player and charged to it. Food counts
 * against the player's population cap rather than a stock. Resources and food are checked, paid
 * and refunded by separate methods, and HasEnough combines both checks.
 */
using IxdaBex.Players;

namespace IxdaBex.Logic
{
    public class Cost
    {
        public int gold;
        public int wood;
        public int food;

        public Cost(int gold, int wood, int food)
        {
            this.gold = gold;
            this.wood = wood;
            this.food = food;
        }

        public bool HasEnough(Player p)
        {
            if (food == 0)
                return HasEnoughResource(p);

            return HasEnoughResource(p) && p.pop_current + food <= p.getPopMax();
        }

        public bool HasEnoughResource(Player p)
        {
            // Current amounts are truncated to int, so 99.7 gold does not cover a price of 100.
            return (int)p.gold_current >= gold && (int)p.wood_current >= wood;
        }

        public bool HasEnoughFood(Player p)
        {
            if (food == 0)
                return true;

            return p.pop_current + food <= p.getPopMax();
        }

        public void PayResource(Player p)
        {
            p.gold_current.value -= gold;
            p.wood_current.value -= wood;
        }

        public void PayFood(Player p)
        {
            // MaxArmy keeps the highest population reached. RepayFood lowers pop_current but
            // leaves MaxArmy unchanged.
            p.pop_current += food;

            if (p.MaxArmy < p.pop_current)
                p.MaxArmy = p.pop_current;
        }

        public void RepayResource(Player p)
        {
            p.gold_current.value += gold;
            p.wood_current.value += wood;
        }

        public void RepayFood(Player p)
        {
            p.pop_current -= food;
        }
    }
}
