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
        bool acheived;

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

        public string getDescritpion() 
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
            return "";
        }

        /// <summary>
        /// Once achieved the result is cached until Reset, and each new achievement triggers the
        /// helper panel.
        /// </summary>
        public bool isAcheived(Player p) 
        {
            if (acheived)
                return true;

            switch (condition)
            {
                case Conditions.DefeatAllEnemy:
                    // For any player other than playerA or playerB this is never set.
                    if (p == BattleController.playerA)
                        acheived = BattleController.playerB.BuildingCount == 0;
                    else
                        if (p == BattleController.playerB)
                            acheived = BattleController.playerA.BuildingCount == 0;

                    break;

                case Conditions.GatherGold:
                    acheived = p.gold_current >= quantity;
                    break;
                case Conditions.GatherWood:
                    acheived = p.wood_current >= quantity;
                    break;
                case Conditions.BuildUnit:
                    if (GlobalSpriteData.get(this.spriteId).spriteType == MySprite.SpriteType.Building)
                    {
                        acheived = p.bldCounts[spriteId] >= quantity;
                    }
                    else
                    {
                        acheived = p.getSpriteByType(spriteId).Count >= quantity;
                    }
                    break;
                case Conditions.Survive:
                    acheived = BattleController.GameTime >= quantity;
                    break;
            }

            if (acheived)
                IxdaBex.DashBoard.BattleHelper.Show();

            return acheived;
        }

        public void Reset()
        {
            acheived = false;
        }
    }
}
