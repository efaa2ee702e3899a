using System.Linq;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using IxdaBex.Logic;
using IxdaBex.Players;
using IxdaBex.Sprites;

namespace IxdaBex.Commands
{
    /// <summary>
    /// A building's button that queues one unit of a type, the way ResearchCmd queues a research.
    /// </summary>
    public class TrainCmd : Command
    {
        private int spriteId;

        public TrainCmd(int spriteId)
        {
            this.spriteId = spriteId;
        }

        public void Remove(Player player)
        {
        }

        public void Process(Unit u, int i)
        {
        }

        /// <summary>
        /// Queues in the selected building with the shortest build queue, so training spreads
        /// across selected buildings.
        /// </summary>
        public void Click_Event()
        {
            new BuildQueueItem(SelectLogic.mainspritesSelected.OrderBy(x => (x as Building).buildQueue.Count).First() as Building, GlobalSpriteData.get(spriteId));
        }

        public void MouseEnter_Event()
        {
            IxdaBex.DashBoard.ToolTipControl.instance.Buying(GlobalSpriteData.get(spriteId));
        }

        public bool isEnable()
        {
            return BattleController.playerA.isCreationEnable(spriteId);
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
