/*
 * Binds one slot of the dashboard command grid to a command and keeps its button in sync with the
 * selected units. The constructor fixes the slot position, which picks the default hotkey. Set
 * attaches a command, and for spell slots that command is built from the main sprite's spell at
 * the same index. After Set, CheckForHotKey is polled to fire the button from the keyboard.
 * EnableCooldownAndActivate and SetVisibility refresh the button from the current selection, and
 * RightClick_Event toggles autocast on every selected unit.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using IxdaBex.Commands;
using IxdaBex.Sprites;

namespace IxdaBex.DashBoard
{
    public class CmdButton
    {
        public CustomButton btn;
        Command cmd;
        /// <summary>
        /// Slot index in the grid. It chooses the fallback hotkey and, for spell commands, which
        /// entry of the main sprite's spells this button shows.
        /// </summary>
        int pos;
        Key hotKey;

        /// <summary>
        /// The hotkey starts as the position key, so an empty slot still has one before Set runs.
        /// </summary>
        public CmdButton(int pos)
        {
            btn = new CustomButton();
            btn.MouseLeave += new MouseEventHandler(btn_MouseLeave);
            btn.MouseEnter += new MouseEventHandler(btn_MouseEnter);
            btn.AddOverlays();
            this.pos = pos;
            this.hotKey = getQWERHotkey();
        }

        void btn_MouseEnter(object sender, MouseEventArgs e)
        {
            ToolTipControl.instance.SetHotkey(hotKey);
        }

        void btn_MouseLeave(object sender, MouseEventArgs e)
        {
            ToolTipControl.instance.Hide();
        }

        /// <summary>
        /// Maps slots row by row onto a 4x3 key block (Q W E R / A S D F / Z X C V), so for example
        /// pos 5 gives S; any position past 11 falls back to L.
        /// </summary>
        Key getQWERHotkey()
        {
            switch (pos)
            {
                case 0: return Key.Q;
                case 1: return Key.W;
                case 2: return Key.E;
                case 3: return Key.R;
                case 4: return Key.A;
                case 5: return Key.S;
                case 6: return Key.D;
                case 7: return Key.F;
                case 8: return Key.Z;
                case 9: return Key.X;
                case 10: return Key.C;
                case 11: return Key.V;

                default: return Key.L;
            }
        }

        public void Hide()
        {
            btn.Reset();
        }


        /// <summary>
        /// Each early return leaves the previous command and button state untouched. That happens
        /// on null input, on a mission map whose number is below the command's mapNumber, on
        /// research already done, and on a spell slot with no main sprite or no spell at this
        /// position.
        /// </summary>
        public void Set(CmdAndNum cmdAndNum)
        {
            if (cmdAndNum == null) return;
            if (BattleController.map.isMission && BattleController.map.number < cmdAndNum.mapNumber) return;
            if (cmdAndNum.cmd is ResearchCmd && BattleController.playerA.getResearch(((ResearchCmd)cmdAndNum.cmd).researchId).isResearched) return;
            if (cmdAndNum.isSpell)
            {
                MySprite mainSprite = Logic.MainSprite.get();
                if (mainSprite == null) return;
                if (mainSprite.globalSpriteData.spells[pos] != null) cmd = new SpellCmd(mainSprite.globalSpriteData.spells[pos], pos);
                else return;
            }
            else cmd = cmdAndNum.cmd;
            btn.LeftClick(cmd.Click_Event, cmd.getIcon());
            btn.MouseEnterEvent = cmd.MouseEnter_Event;


            // The autocast marker is lit only when every selected main sprite already autocasts a
            // like command; All is true on an empty selection, so then it is lit too.
            if (cmd.isAutocast())
            {
                btn.setAutocast(Logic.SelectLogic.mainspritesSelected.All(x => cmd.isLike(((Unit)x).autocast)));
                btn.RightClick(RightClick_Event);
            }

            // With QWER off the command's own hotkey wins, falling back to the position key when
            // it has none. With QWER on, the current key is kept unless it is None.
            if (!Players.UserPreference.UseQWER)
            {
                hotKey = cmd.getHotkey();
                if (hotKey == Key.None)
                {
                    hotKey = getQWERHotkey();
                }
            }
            else if (hotKey == Key.None)
            {
                hotKey = getQWERHotkey();
            }
        }

        /// <summary>
        /// Re-applies the hotkey rule after a preference change. A slot that Set never filled keeps
        /// its hotkey.
        /// </summary>
        public void UpdateHotkey()
        {
            // Unlike Set, the QWER branch here always resets to the position key, so a command
            // hotkey left over from before the switch is dropped.
            if (cmd == null) return;
            if (!Players.UserPreference.UseQWER)
            {
                hotKey = cmd.getHotkey();
                if (hotKey == Key.None)
                {
                    hotKey = getQWERHotkey();
                }
            }
            else
            {
                hotKey = getQWERHotkey();
            }
        }


        public void CheckForHotKey()
        {
            // The press is cleared before the click so one key press fires the button once, not on
            // every poll while it stays recorded.
            if (btn.contentCtrl.IsEnabled && btn.Visibility == Visibility.Visible && BattleController.keyHandler.IsKeyPressed(hotKey))
            {
                BattleController.keyHandler.ClearKeyPresses(hotKey);
                btn.ClickLeft();
            }
        }

        public void RightClick_Event()
        {
            // Only reachable for autocast commands, since Set wires this handler only then, so cmd
            // is cast to ITargetCmd below.
            Unit sprite = Logic.MainSprite.getUnit();
            if (sprite == null) return;
            // alreadyAutocast is true when the main sprite's autocast is already this command (the same
            // spell, for spells). The click then turns autocast off for every selected unit.
            // Otherwise it turns it on for them all.
            bool alreadyAutocast = false;
            if (sprite.autocast == null) alreadyAutocast = false;
            else if (sprite.autocast.cmdType == ((ITargetCmd)cmd).cmdType)
            {
                if (sprite.autocast.cmdType == ITargetCmd.TargetCmdType.Spell)
                {
                    alreadyAutocast = ((SpellCmd)sprite.autocast).spell == ((SpellCmd)cmd).spell;
                }
                else alreadyAutocast = true;
            }

            // Clears the marker on slots 5 to 11 first, so after this call at most this button
            // among them shows autocast.
            for (int i = 5; i < 12; i++)
            {
                BattleController.dashboard.cmdArea.btn[i].btn.setAutocast(false);
            }
            foreach (Sprites.MySprite mysprite in Logic.SelectLogic.mainspritesSelected)
            {
                Unit unit = (Unit)mysprite;
                if (alreadyAutocast)
                {
                    unit.autocast = null;
                    btn.setAutocast(false);
                }
                else
                {
                    unit.autocast = (ITargetCmd)cmd;
                    btn.setAutocast(true);
                }
            }
        }




        /// <summary>
        /// i is the spell slot. The icon switches to the deactivate form if any selected sprite has
        /// that spell active.
        /// </summary>
        public void EnableCooldownAndActivate(int i)
        {
            MySprite mainSprite = Logic.MainSprite.get();
            if (mainSprite == null) return;
            if (mainSprite.globalSpriteData.spells[i] != null && !(cmd is InstantCmd))
            {
                bool anyActivated = Logic.SelectLogic.mainspritesSelected.Any(x => x.spellObjs[i].isActivated);
                if (anyActivated) btn.imgIcon.Source = mainSprite.spellObjs[i].spell.DeactivateIcon;
                else btn.imgIcon.Source = mainSprite.spellObjs[i].spell.Icon;
                // Uses the smallest cooldown among the selected sprites, so the button unlocks
                // once any one of them is ready. For example, 0.4 and 0 give 0.
                double percent = Logic.SelectLogic.mainspritesSelected.Min(x => x.spellObjs[i].CooldownPercent());
                btn.SetCooldown(percent);
                // A positive cooldown disables the button. An active spell keeps it enabled so it
                // can be switched off, and only otherwise does the command decide.
                if (percent > 0)
                {
                    btn.setEnable(false);
                }
                else if (anyActivated) btn.setEnable(true);
                else btn.setEnable(cmd.isEnable());
            }
            else btn.setEnable(cmd.isEnable());
        }

        public void SetVisibility()
        {
            // Only the cancel-build-queue command changes visibility. It shows when some selected
            // sprite of the main sprite's type is a building with a non-empty queue; matches are
            // cast to Building.
            if (cmd != null && cmd is InstantCmd && ((InstantCmd)cmd).cmdType == InstantCmd.InstantCmdType.CancelBuildQueue)
            {
                btn.Visibility = Logic.SelectLogic.listSelected.Any(x => x.spriteStats.Id == Logic.MainSprite.getSpriteId() && ((Building)x).buildQueue.Count > 0) ? Visibility.Visible : Visibility.Collapsed;
            }

        }
    }
}
