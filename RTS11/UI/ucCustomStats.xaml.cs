/*
 * One row of the unit customization screen for a single unit type. The constructor shows the
 * unit's icon and name, each cost only when it is above zero, the build time in seconds and an MP
 * entry for Golem, then adds a slider for each of ten stats. currentPoints and totalPoints track
 * the point budget, and UpdatePoints shows it in red whenever the two differ. toDefault restores
 * the budget and every slider.
 */
namespace RTS11.UI
{
    using System.Windows;
    using System.Windows.Controls;
    using IxdaBex.Images;
    using IxdaBex.Sprites;

    public partial class ucCustomStats : Grid
    {
        /// <summary>
        /// Point budget for this unit, compared against currentPoints in UpdatePoints.
        /// </summary>
        public int totalPoints;
        public int currentPoints;

        public void UpdatePoints()
        {
            this.txtPoints.Text = this.currentPoints.ToString();
            // Red marks any mismatch, over or under the budget; black only when the two are equal.
            if (this.currentPoints != this.totalPoints)
            {
                this.txtPoints.Foreground = MyColors.Red;
            }
            else
            {
                this.txtPoints.Foreground = MyColors.Black;
            }

            // With a totalPoints of 20, this shows "/20)" after the current value.
            this.txtTotalPoints.Text = "/" + this.totalPoints + ")";
        }

        public ucCustomStats()
        {
            this.InitializeComponent();
        }

        public ucCustomStats(Controller.SpriteEnum spriteEnum)
            : this()
        {
            // Even enum values get a transparent background, so rows alternate in shade when
            // listed in enum order.
            if ((int)spriteEnum % 2 == 0)
            {
                this.Background = MyColors.Transparent;
            }

            this.iconUnit.Source = GlobalSpriteData.get((int)spriteEnum).Icon;
            this.txtUnit.Text = spriteEnum.ToString();

            GlobalSpriteData s = GlobalSpriteData.get((int)spriteEnum);
            if (s.cost.gold > 0)
            {
                this.iconGold.Visibility = Visibility.Visible;
                this.txtGold.Text = s.cost.gold.ToString();
            }

            if (s.cost.wood > 0)
            {
                this.iconWood.Visibility = Visibility.Visible;
                this.txtWood.Text = s.cost.wood.ToString();
            }

            if (s.cost.food > 0)
            {
                this.iconFood.Visibility = Visibility.Visible;
                this.txtFood.Text = s.cost.food.ToString();
            }

            if (s.buildTime > 0)
            {
                this.iconTime.Visibility = Visibility.Visible;
                // Divided by 1000, so a build time of 1500 shows as 1.5.
                this.txtTime.Text = (s.buildTime / 1000d).ToString();
            }

            if (spriteEnum == Controller.SpriteEnum.Golem)
            {
                // Golem is the only type given an MP entry, fixed at 200 here rather than read
                // from its data.
                this.iconMp.Visibility = Visibility.Visible;
                this.txtMp.Text = "200";
            }

            ucStatsSlider.Add(this, spriteEnum, BattleStats.StatsEnum.AtkSpd);
            ucStatsSlider.Add(this, spriteEnum, BattleStats.StatsEnum.MaxHp);
            ucStatsSlider.Add(this, spriteEnum, BattleStats.StatsEnum.Atk);
            ucStatsSlider.Add(this, spriteEnum, BattleStats.StatsEnum.Range);
            ucStatsSlider.Add(this, spriteEnum, BattleStats.StatsEnum.Sight);
            ucStatsSlider.Add(this, spriteEnum, BattleStats.StatsEnum.MoveSpd);
            ucStatsSlider.Add(this, spriteEnum, BattleStats.StatsEnum.Def);
            ucStatsSlider.Add(this, spriteEnum, BattleStats.StatsEnum.MagAtk);
            ucStatsSlider.Add(this, spriteEnum, BattleStats.StatsEnum.CooldownSpd);
            ucStatsSlider.Add(this, spriteEnum, BattleStats.StatsEnum.MaxMp);
        }

        public void toDefault()
        {
            // Every child of stackStats is cast to ucStatsSlider; the points reset sits inside the
            // loop, so it runs once per slider and not at all when there are none.
            foreach (ucStatsSlider uc in this.stackStats.Children)
            {
                this.currentPoints = this.totalPoints;
                this.UpdatePoints();
                uc.toDefault();
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.toDefault();
        }
    }
}
