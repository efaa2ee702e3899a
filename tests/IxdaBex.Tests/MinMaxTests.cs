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
    }
}
