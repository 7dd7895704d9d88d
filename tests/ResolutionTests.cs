/*
 * Checks that Resolution's == and != compare size only: 720x480 at 30 and at 60 are equal, while
 * 720x576 differs.
 */
using TalviVel.GC.AnalogType;
using Xunit;

namespace Tests
{
    public class ResolutionTests
    {
        [Fact]
        public void SizesAreEqualWhateverTheirFrameRate()
        {
            var a = new Resolution(720, 480) { framerate = 30 };
            var b = new Resolution(720, 480) { framerate = 60 };
            Assert.True(a == b);
            Assert.False(a != b);
            Assert.True(a != new Resolution(720, 576));
        }
    }
}
