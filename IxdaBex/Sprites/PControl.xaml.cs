/*
 * A bar control for HP, MP or queue progress. setType stores the kind and picks the starting fill,
 * and setPercent stores the fraction. Update applies the fraction by resizing the inner rectangle
 * and, for HP, recolours it by threshold.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace IxdaBex.Sprites
{
    public partial class PControl : Grid
    {
        public enum PControlType
        {
            Hp,
            Mp,
            Queue,
        }

        PControlType pControlType;

        /// <summary>
        /// Setting either custom size also sizes the inner rectangle 2 smaller, leaving a margin
        /// inside the control.
        /// </summary>
        public double CustomHeight
        {
            get
            {
                return this.Height;
            }
            set
            {
                this.Height = value;
                rect.Height = value - 2;
            }
        }

        public double CustomWidth
        {
            get
            {
                return this.Width;
            }
            set
            {
                this.Width = value;
                rect.Width = value - 2;
            }
        }

        /// <summary>
        /// Starts at 1, so a bar shows full until setPercent is called. The value is used as given,
        /// without clamping.
        /// </summary>
        double percent = 1;

        public PControl()
        {
            InitializeComponent();
        }

        public void setType(PControlType pControlType)
        {
            this.pControlType = pControlType;

            switch (pControlType) 
            {
                case PControlType.Hp:
                    rect.Fill = IxdaBex.Images.MyColors.Green;
                    break;
                case PControlType.Mp:
                    rect.Fill = IxdaBex.Images.MyColors.Blue;
                    break;
                case PControlType.Queue:
                    rect.Fill = IxdaBex.Images.MyColors.Queue;
                    break;
            }
        }

        public void setPercent(double value) 
        {
            this.percent = value;                    
        }

        public void Update()
        {
            // The fill scales the inner width: Width 52 and percent 0.5 give 25.
            rect.Width = (this.Width - 2) * percent;
            switch (pControlType)
            {
                case PControlType.Hp:
                        // HP thresholds: below 0.33 is red, below 0.66 is yellow, otherwise green;
                        // 0.5 gives yellow.
                        if (percent < 0.33)
                        {
                            rect.Fill = IxdaBex.Images.MyColors.Red;
                        }
                        else if (percent < 0.66)
                        {
                            rect.Fill = IxdaBex.Images.MyColors.Yellow;
                        }
                        else
                        {
                            rect.Fill = IxdaBex.Images.MyColors.Green;
                        }
                    break;
                // MP and queue bars keep the fill chosen by setType.
                case PControlType.Mp:
                    break;
                case PControlType.Queue:

                    break;
            }
        }
    }
}
