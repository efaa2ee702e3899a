/*
 * One row of the custom stats editor, linking a sprite type's stat modifier in
 * Account.Instance.modStats to a point value and to the parent's shared budget. Add chooses which
 * stats get a row. toPoint and toModStats convert between modifier and points, and setSlider keeps
 * parent.currentPoints within parent.totalPoints. Each write path stores the modifier before it
 * sets the slider value.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using IxdaBex.Images;
using IxdaBex.Players;
using IxdaBex.Sprites;
using static IxdaBex.Sprites.BattleStats;

namespace RTS11.UI
{
    public partial class ucStatsSlider : StackPanel
    {
        private ucCustomStats parent;
        private Controller.SpriteEnum spriteEnum;
        private StatsEnum statsEnum;

        public ucStatsSlider()
        {
            InitializeComponent();
        }

        public ucStatsSlider(ucCustomStats parent, Controller.SpriteEnum spriteEnum, StatsEnum statsEnum)
            : this()
        {
            this.parent = parent;
            this.spriteEnum = spriteEnum;
            this.statsEnum = statsEnum;

            ToolTipService.SetToolTip(imgStats, statsEnum.ToString());
            imgStats.Source = MyImages.Instance.getIcon(statsEnum);

            // setSlider first subtracts the stored modifier's points, so adding them here keeps
            // the parent's count balanced when the row is built.
            int points = toPoint(Account.Instance.modStats[(int)spriteEnum, (int)statsEnum]);
            parent.currentPoints += points;
            setSlider(points);
        }

        /// <summary>
        /// Added stats map 0 to point 5, so -2 gives 3. Multiplied stats under 1 count in tenths,
        /// so 0.7 gives 2. At 1 and above they count in fifths, so 1.4 gives 7.
        /// </summary>
        private int toPoint(Double value)
        {
            if (statsEnum == StatsEnum.MagAtk || statsEnum == StatsEnum.Def) //speeds//armor
            {
                return (int)value + 5;
            }
            else if (value < 1)  //attackspeed and under
            {
                return (int)(value * 10 - 5);
            }
            else //armor and above
            {
                return (int)(value * 5);
            }
        }

        /// <summary>
        /// Inverse of toPoint: points 2 give 0.7 and points 7 give 1.4. The switch is at 5, where
        /// both formulas give 1.0.
        /// </summary>
        private Double toModStats(int value)
        {
            if (statsEnum == StatsEnum.MagAtk || statsEnum == StatsEnum.Def) //speeds//armor
            {
                return value - 5;
            }
            else if (value < 5)  //attackspeed and under
            {
                return 0.5 + ((Double)value) / 10;
            }
            else //armor and above
            {
                return ((Double)value) / 5;
            }
        }

        private void setSlider(int points)
        {
            parent.currentPoints -= toPoint(Account.Instance.modStats[(int)spriteEnum, (int)statsEnum]);

            // Clamped to what is left: with a total of 20, 17 used by other rows and 6 asked, the
            // row gets 3.
            if (parent.totalPoints < parent.currentPoints + points)
            {
                points = parent.totalPoints - parent.currentPoints;
            }

            parent.currentPoints += points;

            // Written before slider.Value, so any ValueChanged this raises sees matching points
            // and does not call setSlider again.
            Account.Instance.modStats[(int)spriteEnum, (int)statsEnum] = toModStats(points);
            slider.Value = points;
            txtValue.Text = "(" + points + ")";

            txtStatsValue.Text = Account.Instance.getModResult((int)spriteEnum, statsEnum).ToString(CultureInfo.InvariantCulture);
            if (points == 5)
            {
                txtStatsValue.Foreground = MyColors.Black;
            }
            else if (points < 5)
            {
                txtStatsValue.Foreground = MyColors.Red;
            }
            else
            {
                txtStatsValue.Foreground = MyColors.Green;
            }

            parent.UpdatePoints();
        }

        /// <summary>
        /// Leaves parent.currentPoints untouched and shows the sprite's default stat directly. The
        /// modifier is written before the slider for the same reason as in setSlider.
        /// </summary>
        public void toDefault()
        {
            // 5 points is the neutral modifier: 0 for the added stats, 1 for the multiplied ones.
            Account.Instance.modStats[(int)spriteEnum, (int)statsEnum] = toModStats(5);
            slider.Value = 5;
            txtValue.Text = "(" + 5 + ")";
            txtStatsValue.Text = GlobalSpriteData.get((int)spriteEnum).defaultStats[(int)statsEnum].ToString(CultureInfo.InvariantCulture);
            txtStatsValue.Foreground = MyColors.Black;
        }

        private void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            int value;
            value = int.Parse(Math.Round(Double.Parse(slider.Value.ToString()), 0).ToString());

            // Skips when the rounded point already matches the stored modifier, as happens after
            // setSlider or toDefault move the slider.
            if (value != toPoint(Account.Instance.modStats[(int)spriteEnum, (int)statsEnum]))
            {
                setSlider(value);
            }
        }

        public static void Add(ucCustomStats parent, Controller.SpriteEnum spriteEnum, StatsEnum statsEnum)
        {
            // Stats whose default is 0 get no row, and neither does Last when its default is 15.
            if (GlobalSpriteData.get((int)spriteEnum).defaultStats[(int)statsEnum] != 0)
            {
                if (statsEnum != StatsEnum.Last || GlobalSpriteData.get((int)spriteEnum).defaultStats[(int)statsEnum] != 15)
                {
                    // Each row adds 25 to the height and 5 to the budget, so four rows at the
                    // neutral 5 use all 20 points.
                    parent.Height += 25;
                    parent.totalPoints += 5;
                    parent.stackStats.Children.Add(new ucStatsSlider(parent, spriteEnum, statsEnum));
                }
            }
        }
    }
}
