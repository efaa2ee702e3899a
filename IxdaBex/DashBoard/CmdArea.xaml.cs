/*
 * Shows up to twelve command buttons in a 4×3 grid. Each button is 46 px square and the grid has a
 * 49 px pitch. The set of buttons is described by a CmdAreaObj. setType only records the wanted
 * object and asks for a hide; Update later hides every button through UIUpdate and then sets only
 * the slots the object lists. After that, Update follows the main sprite when it belongs to
 * playerA: it switches sets, refreshes cooldowns and shows borders. CheckForHotkeys forwards
 * hotkey checks to every button.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using IxdaBex.Commands;
using IxdaBex.Images;
using IxdaBex.Models;
using IxdaBex.Sprites;

namespace IxdaBex.DashBoard {
    public partial class CmdArea : Canvas {
        const int TotalBtn = 12;
        public CmdButton[] btn = new CmdButton[TotalBtn];

        public CmdArea() {
            InitializeComponent();
            
            for (int i = 0; i < TotalBtn; i++) {
                btn[i] = new CmdButton(i);
                btn[i].btn.Height = 46;
                btn[i].btn.Width = 46;

                btn[i].Hide();
                // Column i % 4, row i / 4, with a 3 px margin. For example, i = 6 gives left 3 +
                // 49·2 = 101 and top 3 + 49·1 = 52.
                Canvas.SetLeft(btn[i].btn, 3 + 49 * (i % 4));
                Canvas.SetTop(btn[i].btn, 3 + 49 * (i / 4));
                Children.Add(btn[i].btn);
            }
        }

        /// <summary>
        /// cmdAreaObj is the set shown now; newCmdAreaObj is the set waiting for the next UIUpdate.
        /// </summary>
        private CmdAreaObj cmdAreaObj;
        private CmdAreaObj newCmdAreaObj;
        private bool hide = false;

        public void Hide() {
            hide = true;
        }

        /// <summary>
        /// Setting the current set to Empty makes UIUpdate see a difference and rebuild, even when
        /// the same object is requested again.
        /// </summary>
        public void setType(CmdAreaObj cmdAreaObj) {
            hide = true;
            this.cmdAreaObj = CmdAreaObj.Empty;
            this.newCmdAreaObj = cmdAreaObj;
        }

        public void CheckForHotkeys() {
            for(int i = 0; i < TotalBtn; i++) {
                btn[i].CheckForHotKey();
            }
        }

        public void Update() {
            UIUpdate();
            
            if(!Logic.MainSprite.isNull() && Logic.MainSprite.getPlayer() == BattleController.playerA) {

                // While Cancel or BuildChoice is shown, the sprite's own set does not replace it,
                // so those menus stay until something calls setType.
                if (cmdAreaObj != CmdAreaObj.Cancel && cmdAreaObj != CmdAreaObj.BuildChoice && Logic.MainSprite.getCmdAreaObj() != this.cmdAreaObj) {
                    setType(Logic.MainSprite.getCmdAreaObj());
                }
                else if(cmdAreaObj != null && cmdAreaObj.isUnit) {
                    for(int i = 0; i < TotalBtn; i++) {
                        if(btn[i].btn.Visibility == Visibility.Visible) {
                            btn[i].EnableCooldownAndActivate(i);
                            // Slots 0–4 show a border if any sprite in listSelected has that
                            // command running. Higher slots check only mainspritesSelected. Every
                            // selected sprite is cast to Unit.
                            if(i < 5) {
                                btn[i].btn.ShowBorder(Logic.SelectLogic.listSelected.Any(x => ((Unit)x).getCurrentCmdPos() == i));
                            }
                            else {
                                btn[i].btn.ShowBorder(Logic.SelectLogic.mainspritesSelected.Any(x => ((Unit)x).getCurrentCmdPos() == i));
                            }
                        }
                    }
                }
                else {
                    for(int i = 0; i < TotalBtn; i++) {
                        btn[i].SetVisibility();
                        if(btn[i].btn.Visibility == Visibility.Visible) {
                            btn[i].EnableCooldownAndActivate(i);
                        }
                    }
                }
            }
        }

        private void UIUpdate() {
            if(hide) {
                for(int i = 0; i < TotalBtn; i++) {
                    btn[i].Hide();
                }
                hide = false;
                ToolTipControl.instance.Hide();
            }
            // Buttons are rebuilt only when a new set is waiting, not on every update.
            if(newCmdAreaObj != cmdAreaObj) {
                setButtons();
            }
        }

        public void setButtons() {
            cmdAreaObj = newCmdAreaObj;
            if(cmdAreaObj == null) {
                return;
            }
            // Only the listed slots are Set. Every other button stays hidden from the preceding
            // hide. If two entries share a position, the later one wins.
            foreach(CmdAndNum cmdAndNum in cmdAreaObj.cmdAndNums) {
                btn[cmdAndNum.pos].Set(cmdAndNum);
            }
        }

        public void UpdateHotkey() {
            if(cmdAreaObj == null) {
                return;
            }
            foreach(CmdAndNum cmdAndNum in cmdAreaObj.cmdAndNums) {
                btn[cmdAndNum.pos].UpdateHotkey();
            }
        }
    }
}
