/*
 * A mutable int that clamps each assignment made through value into the range min to max, and
 * converts implicitly to int.
 */
namespace IxdaBex.Helper
{
    public struct MinMaxInt
    {
        public int max;
        public int min;
        int m_value;

        public int value
        {
            // With min 0 and max 10, assigning 15 stores 10 and assigning -3 stores 0; values
            // inside the range are kept.
            set
            {
                if (value < min)
                {
                    m_value = min;
                }
                else if (value > max)
                {
                    m_value = max;
                }
                else
                {
                    m_value = value;
                }
            }
            get { return m_value; }
        }



        public MinMaxInt(int min, int max)
        {
            this.min = min;
            this.max = max;
            this.m_value = 0;
        }

        public MinMaxInt(int min, int max, int value)
        {
            this.min = min;
            this.max = max;
            this.m_value = value;
        }

        /// <summary>
        /// Lets the struct be used wherever an int is expected, yielding the clamped value.
        /// </summary>
        public static implicit operator int(MinMaxInt minMaxInt)
        {
            return minMaxInt.value;
        }

        public override string ToString()
        {
            return this.value.ToString();
        }
    }
}
