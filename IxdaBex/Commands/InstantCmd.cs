using System.Windows.Input;
using System.Windows.Media.Imaging;
using IxdaBex.DashBoard;
using IxdaBex.Images;
using IxdaBex.Logic;
using IxdaBex.Players;
using IxdaBex.Sprites;

namespace IxdaBex.Commands
{
    /// <summary>
    /// A button that acts at once, with no target click. Stop and HoldPosition are queued on the
    /// selected units; the cancel types act on the selection right away.
    /// </summary>
    public class InstantCmd : Command
    {
        /// <summary>
        /// Names are icon file names; MyImages loads them by value from 0 to 5.
        /// </summary>
        public enum InstantCmdType
        {
            Stop,
            HoldPosition,
            CancelBuildQueue,
            CancelConstruction,
            CancelUpgrade,
            Cancel
        }

        public InstantCmdType cmdType;

        public InstantCmd(InstantCmdType cmdType)
        {
            this.cmdType = cmdType;
        }

        public void Remove(Player player)
        {
        }

        /// <summary>
        /// Stop leaves the queue after its idle time; HoldPosition stays at the head until another
        /// order replaces it.
        /// </summary>
        public void Process(Unit u, int i)
        {
            switch (cmdType)
            {
                case InstantCmdType.Stop:
                    u.Stop(i);
                    break;
                case InstantCmdType.HoldPosition:
                    u.HoldPosition();
                    break;
            }
        }

        public void Click_Event()
        {
            switch (cmdType)
            {
                case InstantCmdType.Stop:
                case InstantCmdType.HoldPosition:
                    // The command keeps no per-unit state, so every unit queues this instance.
                    foreach (Unit u in SelectLogic.listSelected)
                    {
                        u.AddCmd(this);
                    }
                    break;
                case InstantCmdType.CancelBuildQueue:
                    // Takes back the last queued item of each selected building of the main type.
                    foreach (Building b in SelectLogic.mainspritesSelected)
                    {
                        if (b.buildQueue.Count > 0)
                        {
                            b.buildQueue[b.buildQueue.Count - 1].Cancel();
                        }
                    }
                    break;
                case InstantCmdType.CancelConstruction:
                    foreach (Building b in SelectLogic.mainspritesSelected)
                    {
                        if (b.isConstructing())
                        {
                            b.CancelConstruction();
                        }
                    }
                    break;
                case InstantCmdType.CancelUpgrade:
                    foreach (Building b in SelectLogic.mainspritesSelected)
                    {
                        if (b.isUpgrading())
                        {
                            b.CancelUpgrade();
                        }
                    }
                    break;
                case InstantCmdType.Cancel:
                    // Ends the pending target command, like Escape, and shows the main sprite's
                    // commands again.
                    ITargetCmd.Cancel();
                    break;
            }
        }

        public void MouseEnter_Event()
        {
            ToolTipControl.instance.Commands(cmdType);
        }

        public bool isEnable()
        {
            return true;
        }

        /// <summary>
        /// Stop and HoldPosition fill slots 1 and 3 of the unit panel, beside Move 0, Patrol 2 and
        /// Attack 4; a unit with no command reports slot 1.
        /// </summary>
        public int getPos()
        {
            switch (cmdType)
            {
                case InstantCmdType.Stop: return 1;
                case InstantCmdType.HoldPosition: return 3;
                default: return -1;
            }
        }

        public Key getHotkey()
        {
            switch (cmdType)
            {
                case InstantCmdType.Stop: return Key.S;
                case InstantCmdType.HoldPosition: return Key.H;
                default: return Key.None;
            }
        }

        public BitmapImage getIcon()
        {
            return MyImages.Instance.getIcon(cmdType);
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
