/*
 * Describes one map goal and checks whether a player has met it. getDescription builds display
 * text from the condition kind, the quantity and, for BuildUnit, the sprite data for spriteId.
 * isAchieved evaluates the goal against the player and BattleController state. A success sticks
 * until Reset, and the first success also calls BattleHelper.Show so the dashboard redraws the
 * list.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using IxdaBex.Helper;
using IxdaBex.Logic;
using IxdaBex.Models;
using IxdaBex.Others;
using IxdaBex.Players;
using IxdaBex.Sprites;

namespace IxdaBex.Map
{
    public class VictoryCondition
    {
        public enum Conditions 
        { 
            DefeatAllEnemy,
            GatherGold,
            GatherWood,
            BuildUnit,
            Survive,
        }

        public Conditions condition;
        /// <summary>
        /// Cached result; only isAchieved sets it to true and only Reset clears it.
        /// </summary>
        bool achieved;

        /// <summary>
        /// Goal amount: gold or wood for the gather goals, a count for BuildUnit and a duration for
        /// Survive.
        /// </summary>
        int quantity;
        // Usado para construção e criação de units
        int spriteId;
        public string Tip = String.Empty;
        public VictoryCondition(Conditions condition, int quantity, string Tip = "", int spriteId = -1)
        {
            this.condition = condition;
            this.quantity = quantity;
            this.spriteId = spriteId;
            this.Tip = Tip;
        }

        public string getDescription() 
        {
            switch(condition)
            {
                case Conditions.DefeatAllEnemy:
                    return "Defeat All Enemy";
                case Conditions.GatherGold:
                    return "Gather " + quantity + " gold";
                case Conditions.GatherWood:
                    return "Gather " + quantity + " wood";
                case Conditions.BuildUnit:
                    // The same goal reads "Build" for building sprites and "Train" for any other
                    // sprite type.
                    if (GlobalSpriteData.get(this.spriteId).spriteType == MySprite.SpriteType.Building)
                    {
                        return "Build " + quantity + " " + GlobalSpriteData.get(this.spriteId).name;
                    }
                    else
                    {
                        return "Train " + quantity + " " + GlobalSpriteData.get(this.spriteId).name;
                    }
                case Conditions.Survive:
                    // quantity is milliseconds, shown as whole minutes.
                    return "Survive " + (int)TimeSpan.FromMilliseconds(quantity).TotalMinutes + " minutes";
            }
            // Reached only for values outside the five named cases.
            return "";
        }

        public bool isAchieved(Player p) 
        {
            if (achieved)
                return true;

            switch (condition)
            {
                case Conditions.DefeatAllEnemy:
                    // Only playerA and playerB are matched; the goal is met when the opposing side
                    // has no buildings left. For any other player it stays unmet.
                    if (p == BattleController.playerA)
                        achieved = BattleController.playerB.BuildingCount == 0;
                    else
                        if (p == BattleController.playerB)
                            achieved = BattleController.playerA.BuildingCount == 0;

                    break;

                case Conditions.GatherGold:
                    achieved = p.gold_current >= quantity;
                    break;
                case Conditions.GatherWood:
                    achieved = p.wood_current >= quantity;
                    break;
                case Conditions.BuildUnit:
                    if (GlobalSpriteData.get(this.spriteId).spriteType == MySprite.SpriteType.Building)
                    {
                        // Buildings are counted through bldCounts indexed by spriteId; other
                        // sprites are counted by the size of the list that getSpriteByType
                        // returns.
                        achieved = p.bldCounts[spriteId] >= quantity;
                    }
                    else
                    {
                        achieved = p.getSpriteByType(spriteId).Count >= quantity;
                    }
                    break;
                case Conditions.Survive:
                    achieved = BattleController.GameTime >= quantity;
                    break;
            }

            // This line runs only when the condition was unmet before the call. So Show fires on
            // the call where the condition first becomes true, not on later calls.
            if (achieved)
                IxdaBex.DashBoard.BattleHelper.Show();

            return achieved;
        }

        public void Reset()
        {
            // Without this, isAchieved keeps returning true without checking the goal again.
            achieved = false;
        }
    }
}
