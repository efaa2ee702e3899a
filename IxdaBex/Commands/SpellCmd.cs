/*
 * Wraps a spell as a command passed from a dashboard button to a unit's command queue. A button
 * click queues Instant and Activate spells at once, while Target and AoE spells wait in staticCmd
 * until a sprite click reaches SetTarget. GiveCmd hands each chosen caster its own copy, and the
 * caster's queue later runs Process on that copy until the cast happens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using IxdaBex.DashBoard;
using IxdaBex.Helper;
using IxdaBex.Logic;
using IxdaBex.Spells;
using IxdaBex.Sprites;
using System.Windows.Media.Imaging;

namespace IxdaBex.Commands
{
    public class SpellCmd : ITargetCmd, Command
    {
        private int pos;
        public Spell spell;

        public SpellCmd(Spell spell, int pos) {
            this.pos = pos;
            cmdType = TargetCmdType.Spell;
            this.spell = spell;
        }

        /// <summary>
        /// Creates a copy of an SpellCmd
        /// </summary>
        /// <returns>SpellCmd</returns>
        public SpellCmd Copy() {
            // Each caster gets its own copy because Process overwrites target with the caster
            // itself for Instant and Activate spells; an existing target is copied as well.
            SpellCmd newSpellCmd = new SpellCmd(spell, pos);
            if (target != null){
                newSpellCmd.target = target.Copy();
            }
            return newSpellCmd;
        }

        
        /// <summary>
        /// Add Target command to sprites that has this spell
        /// </summary>
        /// <param name="target"></param>
        public override void SetTarget(Target target) {
            // AoE spells accept any target, while others must pass the spell's own check against
            // the main sprite; a rejected target is ignored and the command stays pending. Holding
            // LeftShift keeps targeting open and counts the extra order, otherwise Cancel ends
            // targeting after this one order.
            if (spell.startEnum == Spell.StartEnum.AoE || spell.validClick.isValid(MainSprite.get(), target, true)) {
                this.target = target;
                GiveCmd();
                if (BattleController.keyHandler.IsKeyPressed(Key.LeftShift)) {
                    shiftCount++;
                }
                else {
                    Cancel();
                }
            }
        }


        public override void GiveCmd() {
            if (spell.onlyCastOnce) {
                // Only one unit of the main sprite type that can pay MpCost gets the order: the
                // one with the shortest command queue, ties going to the unit nearest the target.
                // If no selected unit can pay, no order is given.
                List<MySprite> toCast = (from s in SelectLogic.listSelected
                                        where s.spriteStats.Id == MainSprite.getSpriteId() && s.Mp >= spell.MpCost
                                        select s).ToList();
                toCast = toCast.OrderBy(x => ((Unit)x).cmdQueue.Count).ThenBy(x=>new Vector(x.Position, target.Position).Length).ToList();
                if (toCast.Count > 0) {
                    ((Unit)toCast[0]).AddCmd(Copy());
                    return;
                }
            }
            else {
                //Assign Targetcmd for main sprite
                foreach (Unit caster in SelectLogic.mainspritesSelected) {
                    caster.AddCmd(Copy());
                }
            }
        }

        public void Remove(Players.Player player) { }

        /// <summary>
        /// Processes SpellCommand
        /// </summary>
        /// <param name="u"></param>
        /// <param name="i"></param>
        public void Process(Unit u, int i) {
            // i is this command's index in u's queue. Instant and Activate spells act on the
            // caster and leave the queue in one call; Target and AoE spells cast and leave only
            // once goTowards returns true for spell.range, otherwise the entry stays for a later
            // call.
            switch (spell.startEnum) {
                         
                case Spell.StartEnum.Instant:
                    target = u;
                    u.CastTarget(this);
                    u.RemoveCmd(i);
                    break;

                case Spell.StartEnum.Activate:
                    target = u;
                    u.Activate(this);
                    u.RemoveCmd(i);
                    break;

                case Spell.StartEnum.Target:
                case Spell.StartEnum.AoE:
                    if (u.goTowards(this, target, spell.range)) {
                        u.CastTarget(this);
                        u.RemoveCmd(i);
                    }
                    break;
            }
        }

        
        /// <summary>
        /// Called when spell button is clicked
        /// </summary>
        public void Click_Event() {
            switch (spell.startEnum) {
                case Spell.StartEnum.Instant:
                case Spell.StartEnum.Activate:
                    GiveCmd();
                    break;

                case Spell.StartEnum.Target:
                case Spell.StartEnum.AoE:
                    // Targeted spells become the pending command, the command area offers Cancel
                    // and the cursor changes until a click reaches SetTarget or the command is
                    // cancelled.
                    staticCmd = this;
                    BattleController.dashboard.cmdArea.setType(CmdAreaObj.Cancel);
                    if (spell.startEnum == Spell.StartEnum.AoE) {
                        BattleController.ccursor.AoEMouse();
                    }
                    else {
                        BattleController.ccursor.TargetMouse();
                    }
                    break;
            }
        }
        
        
        /// <summary>
        /// Called when mouse enter button field
        /// </summary>
        public void MouseEnter_Event() {
            ToolTipControl.instance.Spell(spell);
        }

        public bool isEnable() {
            // The button is enabled only if playerA may use the spell and at least one selected
            // main-type unit has MpCost mana.
            return spell.isEnabled(BattleController.playerA) && SelectLogic.mainspritesSelected.Any(x => x.Mp >= spell.MpCost);
        }

        public int getPos() {
            return pos;
        }
        public Key getHotkey() {
            return Key.None; 
        }
        public BitmapImage getIcon() {
            return spell.Icon; 
        }
        public bool isAutocast() { 
            return spell.isAutocastable; 
        }
        public bool isLike(ITargetCmd cmd) { 
            // Commands match when they hold the same Spell instance, whatever their pos or target.
            return (cmd is SpellCmd && ((SpellCmd)cmd).spell == spell);
        }
    }
}
