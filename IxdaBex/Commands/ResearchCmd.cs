/*
 * A dashboard command that queues one research at a selected building. A click adds the research
 * to the selected building whose queue is shortest, then refreshes the command panel. The button
 * is enabled only while player A's research is available and player A can pay its cost. Remove and
 * Process do nothing.
 */
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Linq;
using IxdaBex.Helper;
using IxdaBex.Logic;
using IxdaBex.Players;
using IxdaBex.Spells;
using IxdaBex.Sprites;

namespace IxdaBex.Commands
{
    public class ResearchCmd : Command
    {
        public int researchId;
        public ResearchCmd(int researchId)
        {
            this.researchId = researchId;
        }

        public void Remove(Player player)
        {
        }

        public void Process(Unit u, int i)
        {
        }

        public void Click_Event()
        {
            // Each selected main sprite is cast to Building. OrderBy is stable, so when queues
            // tie, the building that comes first in selection order gets the item.
            new BuildQueueItem(SelectLogic.mainspritesSelected.OrderBy(x=>(x as Building).buildQueue.Count).First() as Building, GlobalResearch.get(researchId));
            BattleController.dashboard.cmdArea.setType(MainSprite.getCmdAreaObj());
        }

        public void MouseEnter_Event()
        {
            IxdaBex.DashBoard.ToolTipControl.instance.Buying(GlobalResearch.get(researchId));
        }

        public bool isEnable()
        {
            // Availability is checked first, so a research that is not available is disabled even
            // when player A can afford it.
            if (!BattleController.playerA.getResearch(researchId).isAvailable)
                return false;
            return GlobalResearch.get(researchId).cost.HasEnoughResource(BattleController.playerA);
        }

        public int getPos()
        {
            return -1;
        }

        public Key getHotkey()
        {
            return GlobalResearch.get(researchId).hotkey;
        }

        public BitmapImage getIcon()
        {
            return GlobalResearch.get(researchId).Icon;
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
