/*
 * A dashboard command that upgrades selected buildings to the sprite type spriteId. A click walks
 * through every selected main sprite. For each idle building whose owner can pay, it takes the
 * cost and starts the upgrade. The button is enabled only when some selected building has the main
 * sprite's type with an empty queue, and player A can afford the cost.
 */
using System.Linq;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using IxdaBex.Sprites;
using IxdaBex.Logic;

namespace IxdaBex.Commands
{
    public class UpgradeCmd : Command
    {
        private int spriteId;

        public UpgradeCmd(int spriteId)
        {
            this.spriteId = spriteId;
        }

        public void Remove(Players.Player player)
        {
        }

        public void Process(Sprites.Unit u, int i)
        {
        }

        public void Click_Event()
        {
            foreach (var s in SelectLogic.mainspritesSelected)
            {
                var b = s as Building;
                // Buildings with anything in their queue are skipped.
                if (b.buildQueue.Count == 0)
                {
                    var cost = GlobalSpriteData.get(spriteId).cost;
                    // The cost is checked and paid separately for each building. With enough
                    // resources for two upgrades and three idle buildings, the first two in
                    // selection order upgrade and the third is skipped.
                    if (cost.HasEnough(b.player))
                    {
                        cost.PayResource(b.player);
                        b.StartUpgrade(spriteId);
                    }
                }
            }
        }

        public void MouseEnter_Event()
        {
            IxdaBex.DashBoard.ToolTipControl.instance.Upgrade(spriteId);
        }

        public bool isEnable()
        {
            // This checks listSelected, while Click_Event walks mainspritesSelected.
            if (!SelectLogic.listSelected.Any(x => x.spriteStats.Id == MainSprite.getSpriteId() 
                && (x as Building).buildQueue.Count == 0))
                return false;
            return GlobalSpriteData.get(spriteId).cost.HasEnoughResource(BattleController.playerA);
        }

        public int getPos()
        {
            return -1;
        }

        public Key getHotkey()
        {
            return GlobalSpriteData.get(spriteId).hotkey;
        }

        public BitmapImage getIcon()
        {
            return GlobalSpriteData.get(spriteId).Icon;
        }

        public bool isAutocast()
        {
            return false;
        }

        public bool isLike(ITargetCmd cmd)
        {
            return false;
        }
    }
}
