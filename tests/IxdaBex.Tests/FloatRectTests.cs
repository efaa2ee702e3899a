/*
 * Checks FloatRect.Intersects against a 10 by 10 square at the origin.
 */
using IxdaBex.Helper;
using Xunit;

namespace IxdaBex.Tests
{
    public class FloatRectTests
    {
        [Fact]
        public void RectanglesIntersectWhenTheyOverlapOrTouch()
        {
            FloatRect unit = new FloatRect(0f, 0f, 10f, 10f);
            Assert.True(unit.Intersects(new FloatRect(5f, 5f, 10f, 10f)));
            // x = 10 is the square's right edge, so sharing only that edge counts as intersecting.
            Assert.True(unit.Intersects(new FloatRect(10f, 0f, 10f, 10f)));
            Assert.False(unit.Intersects(new FloatRect(11f, 0f, 10f, 10f)));
            Assert.False(unit.Intersects(new FloatRect(0f, -20f, 10f, 10f)));
        }
    }
}
