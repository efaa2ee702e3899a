/*
 * Drives MyStoryboard with no real clock by calling its private Update through reflection, and
 * counts Completed events for a repeating run.
 */
using System.Reflection;
using IxdaBex.Helper;
using Xunit;

namespace IxdaBex.Tests
{
    public class MyStoryboardTests
    {
        [Fact]
        public void RepeatingStoryboardCompletesOnEveryLoop()
        {
            MyStoryboard storyboard = new MyStoryboard(2, 2, 100, true);
            int completed = 0;
            storyboard.Completed += delegate { completed++; };
            storyboard.Start();
            // If Update is renamed, GetMethod returns null and Invoke fails at run time.
            MethodInfo update = typeof(MyStoryboard).GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Instance);
            for (int i = 0; i < 4; i++)
            {
                // Four steps of 50.0 add up to 200, and the test expects two completions from
                // them.
                update.Invoke(storyboard, new object[] { 50.0 });
            }
            Assert.Equal(2, completed);
        }
    }
}
