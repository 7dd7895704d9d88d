/*
 * Drives TalviVel.GC.FilePlayback through init, play, seek, pause and ReleasePlayback, checking
 * the status each call returns and the position getPlaybackInfo reports.
 */
using System;
using System.IO;
using TalviVel.GC;
using Xunit;

namespace Tests
{
    public class FilePlaybackTests
    {
        [Fact]
        public void PlayPauseAndSeekComeBackThroughGetPlaybackInfo()
        {
            string file = Path.GetTempFileName();
            var pl = new FilePlayback(file, cmd => { });
            Assert.Equal(0, pl.init(IntPtr.Zero));
            Assert.Equal(0, pl.play());
            Assert.Equal(0, pl.setPosition(125));
            // Pausing straight after the seek must report 125, not 125 plus the time spent
            // playing.
            Assert.Equal(0, pl.pause());

            int position, duration;
            Assert.Equal(0, pl.getPlaybackInfo(out position, out duration));
            Assert.Equal(125, position);
            pl.ReleasePlayback();
            File.Delete(file);
        }

        [Fact]
        public void CallsAfterReleasePlaybackReturnMinusOne()
        {
            var pl = new FilePlayback("C:\\Video\\rec.ts", cmd => { });
            pl.init(IntPtr.Zero);
            // The result of init is not checked here; after ReleasePlayback, each call must return
            // -1.
            pl.ReleasePlayback();

            int position, duration;
            Assert.Equal(-1, pl.play());
            Assert.Equal(-1, pl.setPosition(10));
            Assert.Equal(-1, pl.getPlaybackInfo(out position, out duration));
        }
    }
}
