/*
 * Implements the Command interface for the command area's build button. Clicking it switches the
 * dashboard command area to the build-choice view, hovering it shows the build tooltip, and its
 * hotkey is B. Remove and Process are empty, so it does nothing per unit. It is always enabled,
 * never autocast, and matches no target command.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Imaging;
using IxdaBex.DashBoard;
using IxdaBex.Images;
using System.Windows.Input;
using IxdaBex.Sprites;
using IxdaBex.Players;
using IxdaBex.Helper;


namespace IxdaBex.Commands {
    public class CmdAreaCmd : Command {
        public void Remove(Player player) {
        }
        public void Process(Unit u, int i) {
        }
        public void Click_Event() {
            BattleController.dashboard.cmdArea.setType(CmdAreaObj.BuildChoice);
        }
        public void MouseEnter_Event() {
            ToolTipControl.instance.BuildArea();
        }
        public bool isEnable() {
            return true;
        }
        public int getPos() {
            // A position of -1 is returned here, meaning no fixed slot in the command area.
            return -1;
        }
        public Key getHotkey() {
            return Key.B;
        }
        public BitmapImage getIcon() {
            return MyImages.Instance.getIcon(ITargetCmd.TargetCmdType.Build);
        }
        public bool isAutocast() {
            return false;
        }
        public bool isLike(ITargetCmd cmd) {
            return false;
        }
    }
}
