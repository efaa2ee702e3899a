/*
 * Tracks one player's progress on a shared GlobalResearch definition. createResearches builds one
 * instance per entry of GlobalResearch.globalResearches, in the same order, and each starts
 * unlocked only if its definition is unlocked by default. ApplyEffect marks the research finished
 * and hands the actual effect to the definition.
 */
using IxdaBex.Players;

namespace IxdaBex.Logic
{
    public class Research
    {
        public GlobalResearch globalResearch;
        public Player player;
        public bool isResearched;
        public bool isResearching;
        public bool isUnlocked;

        /// <summary>
        /// True only while unlocked, neither in progress nor finished, and the definition's
        /// OtherReqs check passes for this player.
        /// </summary>
        public bool isAvailable
        {
            get { return (isUnlocked && !isResearching && !isResearched && globalResearch.OtherReqs(player)); }
        }

        public static Research[] createResearches(Player player)
        {
            Research[] researches = new Research[GlobalResearch.globalResearches.Length];
            for (int i = 0; i < GlobalResearch.globalResearches.Length; i++)
            {
                researches[i] = new Research(GlobalResearch.globalResearches[i], player);
            }
            return researches;
        }

        public Research(GlobalResearch globalResearch, Player player)
        {
            this.player = player;
            this.globalResearch = globalResearch;
            this.isUnlocked = globalResearch.isDefaultUnlocked;
        }

        public void ApplyEffect()
        {
            isResearched = true;
            isResearching = false;
            globalResearch.ApplyEffect(player);
        }
    }
}
