/*
 * Shows the current main sprite in a WPF panel: its name, its defence, attack, magic or resource
 * stats with icons, its status-effect icons and a summon bar. Show rebuilds the panel from
 * MainSprite.get(), and Update refreshes the parts that change each tick: the status icons, the
 * summon percent, and a one-shot request to hide the status tooltip. The stat icons open tooltips
 * on mouse-over. Each handler reads MainSprite when the mouse enters, not when Show ran, so a
 * tooltip follows whichever sprite is main at that moment.
 */
using System.Windows;
using System.Windows.Controls;
using IxdaBex.Images;
using IxdaBex.Spells;
using IxdaBex.Sprites;
using IxdaBex.Logic;
using IxdaBex.Helper;
using System.Windows.Input;
using IxdaBex.Players;

namespace IxdaBex.DashBoard
{
    public partial class SpriteSelect : Grid
    {
        public bool hideStatusToolTip = false;

        public SpriteSelect()
        {
            InitializeComponent();

            // The handlers are wired once, here. The same controls are reused for every sprite, so
            // they must not be added again in Show.
            this.statsDef.img.MouseEnter += new MouseEventHandler(imgDef_MouseEnter);
            this.statsAtk.img.MouseEnter += new MouseEventHandler(imgAtk_MouseEnter);
            this.statsMagAtk.img.MouseEnter += new MouseEventHandler(imgMagAtk_MouseEnter);
            this.statsResource.img.MouseEnter += new MouseEventHandler(imgResource_MouseEnter);
        }

        public void Show()
        {
            MySprite m = MainSprite.get();

            // With no main sprite the panel is left exactly as it was, including its visibility
            // and the last sprite's contents.
            if (m == null)
            {
                return;
            }

            txtSpriteType.Text = m.globalSpriteData.name;

            borderSummon.Visibility = (MainSprite.isSummon() ? Visibility.Visible : Visibility.Collapsed);

            Visibility = Visibility.Visible;
            // These three optional rows are collapsed on every call, so rows filled for a previous
            // sprite stay hidden. Only the branch below for this sprite's kind refills them.
            statsResource.Visibility = Visibility.Collapsed;
            statsAtk.Visibility = Visibility.Collapsed;
            statsMagAtk.Visibility = Visibility.Collapsed;

            // Defence is the one stat row that is filled for every sprite kind.
            statsDef.setStatsText(BattleStats.StatsEnum.Def);
            statsDef.img.Source = m.globalSpriteData.defIcon.getIcon(m.player);

            // Resource sprites show how much resource is left instead of attack rows. For other
            // sprites the attack and magic rows are filled only when the sprite data has an icon
            // for them.
            if (m.globalSpriteData.isResource)
            {
                statsResource.setText(m.ResourceLeft.ToString());
                statsResource.img.Source = MyImages.Instance.getIcon(m.globalSpriteData.resourceType);
            }
            else
            {
                if (m.globalSpriteData.atkIcon != null)
                {
                    statsAtk.setStatsText(BattleStats.StatsEnum.Atk);
                    statsAtk.img.Source = m.globalSpriteData.atkIcon.getIcon(m.player);
                }

                if (m.globalSpriteData.magIcon != null)
                {
                    statsMagAtk.setStatsText(BattleStats.StatsEnum.MagAtk);
                    statsMagAtk.img.Source = m.globalSpriteData.magIcon.getIcon(m.player);
                }
            }

            // Cleared before m.FillStackStatus() runs, so status icons from the previously shown
            // sprite are dropped rather than piled up.
            stackStatus.Children.Clear();
            m.FillStackStatus();
        }

        public void Update()
        {
            // The foreach casts every child to StatusEffectIcon, so any other element type in
            // stackStatus throws InvalidCastException here.
            foreach (StatusEffectIcon si in stackStatus.Children)
            {
                si.Update();
            }

            // The summon bar is refreshed only while a summon exists. Otherwise it keeps its last
            // percent.
            if (MainSprite.getSummon() != null)
            {
                Summon s = MainSprite.getSummon();
                rectSummon.setPercent(s.getPercent());
                rectSummon.Update();
            }

            // The flag is reset before the tooltip is hidden, so each request hides it once, on
            // the next Update after the flag was set.
            if (hideStatusToolTip)
            {
                hideStatusToolTip = false;
                StatusEffectIcon.HideToolTip();
            }
        }

        /// <summary>
        /// The four mouse-enter handlers do nothing when there is no main sprite. Attack, defence
        /// and magic use battleStats, while resource uses spriteStats.
        /// </summary>
        private void imgAtk_MouseEnter(object sender, MouseEventArgs e)
        {
            MySprite m = MainSprite.get();
            if (m != null)
            {
                ToolTipControl.instance.Attack(m.battleStats);
            }
        }

        private void imgDef_MouseEnter(object sender, MouseEventArgs e)
        {
            MySprite m = MainSprite.get();
            if (m != null)
            {
                ToolTipControl.instance.Defence(m.battleStats);
            }
        }

        private void imgMagAtk_MouseEnter(object sender, MouseEventArgs e)
        {
            MySprite m = MainSprite.get();
            if (m != null)
            {
                ToolTipControl.instance.Magic(m.battleStats);
            }
        }

        private void imgResource_MouseEnter(object sender, MouseEventArgs e)
        {
            MySprite m = MainSprite.get();
            if (m != null)
            {
                ToolTipControl.instance.Resource(m.spriteStats);
            }
        }
    }
}
