/*
 * Global research definitions. Each constructor call takes the next id from a static counter and
 * stores the instance under that id. ApplyEffect gives a player the research's effects and unlocks
 * the researches listed in willUnlock. OtherReqs and getOtherReqsString check and describe the
 * building a research needs.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using IxdaBex.Helper;
using IxdaBex.Logic;
using IxdaBex.Players;
using IxdaBex.Sprites;

namespace IxdaBex.Logic
{
    public class GlobalResearch
    {
        public int id;
        public string name;
        public BitmapImage Icon;
        public Key hotkey;
        public bool isDefaultUnlocked;
        public double buildTime;
        public Cost cost;
        public string description;
        /// <summary>
        /// -1 means no building is required.
        /// </summary>
        public int requiredBldId;

        /// <summary>
        /// Must be allocated, with room for every research, before the first constructor call.
        /// </summary>
        public static GlobalResearch[] globalResearches;

        public List<ResearchThing> researchThings = new List<ResearchThing>();
        public List<int> willUnlock = new List<int>();


        private static int globalId = 0;
        public GlobalResearch(string name, string description, double buildTime, int gold, int wood, 
            bool isDefaultUnlocked, int requiredBldId, Key hotkey, BitmapImage Icon)
        {
            this.name = name;
            // Scaled once at construction. A base time of 30 with a buildTimeMod of 0.5 is stored
            // as 15.
            this.buildTime = buildTime * BattleController.buildTimeMod;
            // Only gold and wood are given; the third cost component is always 0.
            cost = new Cost(gold, wood, 0);
            this.description = description;
            this.isDefaultUnlocked = isDefaultUnlocked;
            this.requiredBldId = requiredBldId;
            this.hotkey = hotkey;
            this.Icon = Icon;

            // Ids count up from 0 in construction order, so get(n) returns the (n+1)th research
            // created.
            id = globalId;
            globalResearches[id] = this;
            globalId++;
        }

        public void ApplyEffect(Player player)
        {
            foreach (var rt in researchThings)
                rt.Apply(player);
            foreach (var researchId in willUnlock)
                player.getResearch(researchId).isUnlocked = true;
        }

        public static GlobalResearch get(int id)
        {
            return globalResearches[id];
        }

        public bool OtherReqs(Player player)
        {
            if(requiredBldId == -1)
            {
                return true;
            }
            else
            {
                // Satisfied when the player owns at least one of the required building, or when
                // that building's alternateReqs accepts the player.
                return player.bldCounts[requiredBldId] > 0 || GlobalSpriteData.get(requiredBldId).alternateReqs(player);
            }
        }

        public string getOtherReqsString()
        {
            if (requiredBldId == -1)
            {
                return string.Empty;
            }
            else
            {
                return "Requires a "+GlobalSpriteData.get(requiredBldId).name;
            }
        }
    }
}
