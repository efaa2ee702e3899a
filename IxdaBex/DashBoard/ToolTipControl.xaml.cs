/*
 * Fills and reveals a single tooltip panel for whatever the player points at: units and research
 * (plain or with purchase details), instant and targeted commands, the build menu, spells,
 * upgrades, status effects, combat stats and resources. Each public show method makes the root and
 * title visible, writes the title and description text, and turns on only the optional rows it
 * needs. ShowCost and ShowTime fill the shared cost row. No show method collapses anything, so
 * rows left on by an earlier call stay on until Hide collapses every section and blanks the texts;
 * the panel only starts clean if Hide runs between uses.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using IxdaBex.Commands;
using IxdaBex.Helper;
using IxdaBex.Images;
using IxdaBex.Logic;
using IxdaBex.Sprites;
using IxdaBex.Players;
using IxdaBex.Spells;

namespace IxdaBex.DashBoard
{
    public partial class ToolTipControl : UserControl
    {
        public static ToolTipControl instance;

        public ToolTipControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows only the name and description of a sprite, without cost, time or requirement rows.
        /// </summary>
        public void Queue(GlobalSpriteData gSpriteData)
        {
            LayoutRoot.Visibility = Visibility.Visible;

            BattleController.playerA.getSpriteStats(gSpriteData.Id);
            title.Visibility = Visibility.Visible;
            txtTitle.Text = gSpriteData.name;

            txtDesc.Visibility = Visibility.Visible;
            txtDesc.Text = gSpriteData.description;
        }

        public void Queue(GlobalResearch gResearch)
        {
            LayoutRoot.Visibility = Visibility.Visible;
            title.Visibility = Visibility.Visible;
            txtTitle.Text = gResearch.name;

            txtDesc.Visibility = Visibility.Visible;
            txtDesc.Text = gResearch.description;
        }

        /// <summary>
        /// The Key enum's name is printed with a trailing space, so Key.Q shows as "Q ". Hide
        /// blanks it, but no show method writes it.
        /// </summary>
        public void SetHotkey(Key hotKey)
        {
            txtHotkey.Text = hotKey + " ";
        }

        /// <summary>
        /// Purchase view of a sprite. When isCreationEnable reports false for playerA (a missing
        /// required building or too few resources), the requirement line shows playerA's text
        /// naming the required building. Cost and build time follow, then the description.
        /// </summary>
        public void Buying(GlobalSpriteData gSpriteData)
        {
            LayoutRoot.Visibility = Visibility.Visible;
            title.Visibility = Visibility.Visible;
            txtTitle.Text = gSpriteData.name;
            if (!BattleController.playerA.isCreationEnable(gSpriteData.Id))
            {
                txtRequired.Visibility = Visibility.Visible;
                txtRequired.Text = BattleController.playerA.getCreationEnableString(gSpriteData.Id);
            }

            ShowCost(gSpriteData.cost);
            ShowTime(gSpriteData.buildTime);

            txtDesc.Visibility = Visibility.Visible;
            txtDesc.Text = gSpriteData.description;
        }

        /// <summary>
        /// Uses the same layout as the sprite purchase view, but the requirement test and its text
        /// come from the research itself, checked against playerA.
        /// </summary>
        public void Buying(GlobalResearch gResearch)
        {
            LayoutRoot.Visibility = Visibility.Visible;
            title.Visibility = Visibility.Visible;
            txtTitle.Text = gResearch.name;

            if (!gResearch.OtherReqs(BattleController.playerA))
            {
                txtRequired.Visibility = Visibility.Visible;
                txtRequired.Text = gResearch.getOtherReqsString();
            }

            ShowCost(gResearch.cost);
            ShowTime(gResearch.buildTime);

            txtDesc.Visibility = Visibility.Visible;
            txtDesc.Text = gResearch.description;
        }

        /// <summary>
        /// The title is the enum name as written, e.g. HoldPosition. The four cancel variants share
        /// one text, and any type not listed in the switch leaves txtDesc holding whatever text it
        /// had before.
        /// </summary>
        public void Commands(InstantCmd.InstantCmdType cmdType)
        {
            LayoutRoot.Visibility = Visibility.Visible;
            title.Visibility = Visibility.Visible;
            txtTitle.Text = cmdType.ToString();

            switch (cmdType)
            {
                case InstantCmd.InstantCmdType.Stop:
                    txtDesc.Text = "Stop the unit, and clear any commands he had been previously ordered";
                    break;

                case InstantCmd.InstantCmdType.HoldPosition:
                    txtDesc.Text = "Force the unit to hold ground, unit will not attack enemies unless they come in range";
                    break;
                case InstantCmd.InstantCmdType.CancelBuildQueue:
                case InstantCmd.InstantCmdType.CancelConstruction:
                case InstantCmd.InstantCmdType.CancelUpgrade:
                case InstantCmd.InstantCmdType.Cancel:
                    txtDesc.Text = "Cancel current order";
                    break;
            }

            txtDesc.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The description text comes from MyText. Among target commands, only Repair reveals the
        /// autocast line.
        /// </summary>
        public void Commands(ITargetCmd.TargetCmdType cmdType)
        {
            LayoutRoot.Visibility = Visibility.Visible;
            title.Visibility = Visibility.Visible;
            txtTitle.Text = cmdType.ToString();

            txtDesc.Text = MyText.Instance.getTargetCmdDesc(cmdType);
            if (cmdType == ITargetCmd.TargetCmdType.Repair)
            {
                txtAutocast.Visibility = Visibility.Visible;
            }
            txtDesc.Visibility = Visibility.Visible;
        }

        public void BuildArea()
        {
            LayoutRoot.Visibility = Visibility.Visible;
            title.Visibility = Visibility.Visible;
            txtTitle.Text = "Building Choices";

            txtDesc.Text = "Show menu with the list of building you can construct";
            txtDesc.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Spells show no resource cost, but ShowTime still opens the cost row for the cooldown.
        /// The mana icon and value appear only for a positive MpCost, so a free spell shows just
        /// the time.
        /// </summary>
        public void Spell(Spell spell)
        {
            LayoutRoot.Visibility = Visibility.Visible;
            title.Visibility = Visibility.Visible;
            txtTitle.Text = spell.ToString();
            txtDesc.Text = spell.description;
            txtDesc.Visibility = Visibility.Visible;
            if (spell.isAutocastable)
            {
                txtAutocast.Visibility = Visibility.Visible;
            }

            ShowTime(spell.Cooldown);
            if (spell.MpCost > 0)
            {
                iconMp.Visibility = Visibility.Visible;
                txtMp.Text = spell.MpCost.ToString();
            }
        }

        /// <summary>
        /// Looks up the target sprite's global data by id for cost, build time, name and
        /// description. The title reads "Upgrade to " followed by the target's name.
        /// </summary>
        public void Upgrade(int spriteId)
        {
            LayoutRoot.Visibility = Visibility.Visible;

            ShowCost(GlobalSpriteData.get(spriteId).cost);
            ShowTime(GlobalSpriteData.get(spriteId).buildTime);
            title.Visibility = Visibility.Visible;

            txtTitle.Text = "Upgrade to " + GlobalSpriteData.get(spriteId).name;

            txtDesc.Visibility = Visibility.Visible;
            txtDesc.Text = GlobalSpriteData.get(spriteId).description;
        }

        /// <summary>
        /// effectId indexes the static effects array directly, so it must lie within that array's
        /// bounds.
        /// </summary>
        public void StatusEffect(int effectId)
        {
            LayoutRoot.Visibility = Visibility.Visible;
            title.Visibility = Visibility.Visible;
            txtTitle.Text = IxdaBex.Spells.StatusEffect.effects[effectId].name;

            txtDesc.Visibility = Visibility.Visible;
            txtDesc.Text = IxdaBex.Spells.StatusEffect.effects[effectId].desc;
        }

        public void Attack(BattleStats battlesStats)
        {
            LayoutRoot.Visibility = Visibility.Visible;
            title.Visibility = Visibility.Visible;
            // Joins base attack and the random part as text without summing them, e.g. Atk 12 and
            // RandomAtk 4 give "Damage: 12 + 4".
            txtTitle.Text = "Damage: " + battlesStats.getStats(BattleStats.StatsEnum.Atk) + " + " + battlesStats.RandomAtk;

            txtDesc.Visibility = Visibility.Visible;
            txtDesc.Text = "Range: "+ battlesStats.GetRangeString() +"\n"
                + "Attack Speed: "+ battlesStats.GetAtkSpdString();
        }

        public void Defence(BattleStats battlesStats)
        {
            LayoutRoot.Visibility = Visibility.Visible;
            title.Visibility = Visibility.Visible;
            txtTitle.Text = "Defence: " + battlesStats.getStats(BattleStats.StatsEnum.Def);

            txtDesc.Visibility = Visibility.Visible;
            // The "00%" format multiplies by 100 and pads to two digits: a GetDefPercent of 0.8
            // prints a "20%" reduction, and 0.95 prints "05%".
            txtDesc.Text = "Damage Reduction: " + (1 - battlesStats.GetDefPercent()).ToString("00%") +"\n"
                + "Move Speed: " + battlesStats.GetMoveSpdString();
        }

        public void Magic(BattleStats battlesStats)
        {
            LayoutRoot.Visibility = Visibility.Visible;
            title.Visibility = Visibility.Visible;
            txtTitle.Text = "Magic: " + battlesStats.GetMagAtk();

            txtDesc.Visibility = Visibility.Visible;
            // Uses the same format without the subtraction, so 0.25 prints "25%". The cooldown
            // line is fixed text.
            txtDesc.Text = "Magic Increase: " + (battlesStats.GetMagAtkPercent()).ToString("00%") +"\n"
                + "Casting Cooldown: Normal";
        }

        public void Resource(SpriteStats spriteStats)
        {
            LayoutRoot.Visibility = Visibility.Visible;
            title.Visibility = Visibility.Visible;
            txtTitle.Text = "Resource";

            txtDesc.Visibility = Visibility.Visible;
            // Names the resource kind recorded for the sprite's type, looked up through its stats
            // Id.
            txtDesc.Text = "The amount of " + GlobalSpriteData.get(spriteStats.Id).resourceType + " left";
        }

        /// <summary>
        /// Collapses the root, title, cost row with its icons, description, autocast and
        /// requirement lines, and blanks the header and cost texts. The description and requirement
        /// texts are only hidden, not cleared.
        /// </summary>
        public void Hide()
        {
            LayoutRoot.Visibility = Visibility.Collapsed;
            title.Visibility = Visibility.Collapsed;

            // Header
            txtHotkey.Text = "";
            txtTitle.Text = "";

            // Costs
            cost.Visibility = Visibility.Collapsed;

            iconMp.Visibility = Visibility.Collapsed;
            txtMp.Text = "";

            iconGold.Visibility = Visibility.Collapsed;
            txtGold.Text = "";

            iconWood.Visibility = Visibility.Collapsed;
            txtWood.Text = "";

            iconFood.Visibility = Visibility.Collapsed;
            txtFood.Text = "";

            iconTime.Visibility = Visibility.Collapsed;
            txtTime.Text = "";

            // Description
            txtDesc.Visibility = Visibility.Collapsed;

            // Autocast
            txtAutocast.Visibility = Visibility.Collapsed;

            // Required
            txtRequired.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Opens the cost row and reveals each resource icon only for a positive amount, so a cost
        /// of 100 gold and 0 wood shows the gold pair alone.
        /// </summary>
        private void ShowCost(Cost tempCost)
        {
            cost.Visibility = Visibility.Visible;
            if (tempCost.gold > 0)
            {
                iconGold.Visibility = Visibility.Visible;
                txtGold.Text = tempCost.gold.ToString();
            }

            if (tempCost.wood > 0)
            {
                iconWood.Visibility = Visibility.Visible;
                txtWood.Text = tempCost.wood.ToString();
            }

            if (tempCost.food > 0)
            {
                iconFood.Visibility = Visibility.Visible;
                txtFood.Text = tempCost.food.ToString();
            }
        }

        private void ShowTime(double time)
        {
            cost.Visibility = Visibility.Visible;

            if (time > 0)
            {
                iconTime.Visibility = Visibility.Visible;
                // Divides by 1000 before display, so 2500 shows as 2.5 and 30000 as 30. A zero or
                // negative time hides the clock, but the cost row is still made visible.
                txtTime.Text = (time / 1000).ToString();
            }
        }
    }
}
