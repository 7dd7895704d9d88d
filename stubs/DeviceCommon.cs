// Stand-in (not the vendor's code): the parts that the tuner device stand-ins (AnalogTV, DVBT, ATSC,
// AnalogCapture, AnalogRadio) share - the time-shift buffer, the recording state and the snapshot.
// There is no tuner behind them: no picture, no sound, no stream.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace TalviVel.GC
{
    internal static class Status
    {
        public const int OK = (int)DEVSTATUS.GC_OK;
        public const int Fail = -1;     // nothing to act on (no buffer, no recording), or no file written
    }

    /// <summary>
    /// A time-shift buffer as the viewers drive it: it grows by one second per second from its
    /// start, plays from the position it was last given, and keeps its own mute and volume.
    /// </summary>
    internal class TimeShiftBuffer
    {
        public string File;
        public bool Mute;
        public int Volume;
        DateTime started, playFrom;
        int position;
        bool running, playing;

        public int Start(string file)
        {
            File = file;
            started = DateTime.Now;
            position = 0;
            running = true;
            playing = false;
            return Status.OK;
        }

        public int Stop()
        {
            running = playing = false;
            return Status.OK;
        }

        public int Play()
        {
            if (!running)
                return Status.Fail;
            position = Current;
            playFrom = DateTime.Now;
            playing = true;
            return Status.OK;
        }

        public int Pause()
        {
            position = Current;
            playing = false;
            return Status.OK;
        }

        public int SetPosition(int seconds)
        {
            if (!running)
                return Status.Fail;
            position = Math.Max(0, Math.Min(seconds, Total));
            playFrom = DateTime.Now;
            return Status.OK;
        }

        public int GetInfo(ref int current, ref int total)
        {
            if (!running)
                return Status.Fail;
            current = Current;
            total = Total;
            return Status.OK;
        }

        int Total => running ? (int)(DateTime.Now - started).TotalSeconds : 0;

        int Current => playing ? Math.Min(Total, position + (int)(DateTime.Now - playFrom).TotalSeconds) : position;
    }

    /// <summary>What a recording was started with; the stand-in writes no stream to the file.</summary>
    internal class Recording
    {
        public string File;
        public bool Running;

        public int Start(string file)
        {
            File = file;
            Running = true;
            return Status.OK;
        }

        public int Stop()
        {
            if (!Running)
                return Status.Fail;
            Running = false;
            return Status.OK;
        }
    }

    internal static class Snapshot
    {
        /// <summary>
        /// A device with nothing to show gives a black frame of the video size; a folder that is not
        /// there is a failed snapshot.
        /// </summary>
        public static int Save(string path, int width, int height)
        {
            if (!Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(path))))
                return Status.Fail;
            using (var frame = new Bitmap(width > 0 ? width : 720, height > 0 ? height : 576))
            {
                using (var g = Graphics.FromImage(frame))
                    g.Clear(Color.Black);
                frame.Save(path, ImageFormat.Bmp);
            }
            return Status.OK;
        }
    }
}
