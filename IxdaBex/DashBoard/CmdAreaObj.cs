/*
 * Describes the contents of the command area. A CmdAndNum is one button slot: a grid position 0–11
 * with either a command and a map number, or a spell marker. A CmdAreaObj is an ordered list of
 * such slots. The static presets stay null until Init runs, and CmdArea compares them by
 * reference.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using IxdaBex.Commands;
using IxdaBex.Helper;
using IxdaBex.Images;
using IxdaBex.Players;
using IxdaBex.Sprites;
using IxdaBex.Spells;
using IxdaBex.Mouse;

namespace IxdaBex.DashBoard {
    public class CmdAndNum {
        public Command cmd;
        public int mapNumber;
        public bool isSpell;
        public int pos;

        public CmdAndNum(int pos, Command cmd, int mapNumber) {
            this.pos = pos;
            this.cmd = cmd;
            this.mapNumber = mapNumber;
        }

        /// <summary>
        /// A spell slot leaves cmd null and mapNumber 0.
        /// </summary>
        public CmdAndNum(int pos) {
            this.pos = pos;
            this.isSpell = true;
        }
    }

    public class CmdAreaObj {
        public List<CmdAndNum> cmdAndNums = new List<CmdAndNum>();
        public bool isUnit;

        public void Add(int i, Command cmd, int mapNumber = 0) {
            cmdAndNums.Add(new CmdAndNum(i, cmd, mapNumber));
        }
        public void Add(CmdAndNum cmdAndNum) {
            cmdAndNums.Add(cmdAndNum);
        }

        public static CmdAreaObj BuildChoice;

        public static CmdAreaObj Cancel;
        public static CmdAreaObj CancelConstruction;
        public static CmdAreaObj CancelUpgrade;
        public static CmdAreaObj Empty;

        /// <summary>
        /// Each cancel preset has one command, in slot 11, the bottom-right button of the 4×3 grid.
        /// Empty has no slots at all.
        /// </summary>
        public static void Init() {
            Cancel = new CmdAreaObj();
            Cancel.Add(11, new InstantCmd(InstantCmd.InstantCmdType.Cancel), 0);

            CancelConstruction = new CmdAreaObj();
            CancelConstruction.Add(11, new InstantCmd(InstantCmd.InstantCmdType.CancelConstruction), 0);

            CancelUpgrade = new CmdAreaObj();
            CancelUpgrade.Add(11, new InstantCmd(InstantCmd.InstantCmdType.CancelUpgrade), 0);

            Empty = new CmdAreaObj();
        }
    }
}
