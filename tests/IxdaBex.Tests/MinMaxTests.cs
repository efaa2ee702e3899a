/*
 * Checks that MinMaxInt and MinMaxDouble clamp whatever is written to value into inclusive bounds
 * when read through their explicit casts.
 */
using IxdaBex.Helper;
using Xunit;

namespace IxdaBex.Tests
{
    public class MinMaxTests
    {
        [Fact]
        public void IntValueIsClampedToItsInclusiveBounds()
        {
            MinMaxInt gold = new MinMaxInt(0, 100);
            gold.value = 150;
            Assert.Equal(100, (int)gold);
            gold.value = -5;
            Assert.Equal(0, (int)gold);
            gold.value = 42;
            Assert.Equal(42, (int)gold);
        }

        [Fact]
        public void DoubleStartsAtMinAndIsClampedToItsBounds()
        {
            MinMaxDouble speed = new MinMaxDouble(0.5, 1.5);
            // Before any write, the double reads as its minimum, 0.5.
            Assert.Equal(0.5, (double)speed);
            speed.value = 2;
            Assert.Equal(1.5, (double)speed);
            // 0 lies below the minimum, so it reads back as 0.5 rather than 0.
            speed.value = 0;
            Assert.Equal(0.5, (double)speed);
        }
    }
}
