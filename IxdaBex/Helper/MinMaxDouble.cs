/*
 * A double that is clamped into the range [min, max] on every assignment, starts at min, and
 * converts implicitly to double. Changing the public max does not re-clamp the value already
 * stored.
 */
namespace IxdaBex.Helper
{
    public struct MinMaxDouble
    {
        public double max;
        private double min;
        private double m_value;

        public double value
        {
            get { return m_value; }
            // With (0.5, 1.5), assigning 2 stores 1.5 and assigning 0.2 stores 0.5. A
            // default-constructed struct has min and max both 0, so every assignment stores 0.
            set
            {
                if (value < min)
                    m_value = min;
                else if (value > max)
                    m_value = max;
                else
                    m_value = value;
            }
        }

        public MinMaxDouble(double min, double max)
        {
            this.min = min;
            this.max = max;
            m_value = min;
        }

        public static implicit operator double(MinMaxDouble minMaxDouble)
        {
            return minMaxDouble.value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }
}
