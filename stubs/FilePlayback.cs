// Stand-in (not the vendor's code) for the native playback engine TalviVel.FilePlayback, the
// renderer that 005's TalviVel.GC.FilePlayback wrapper drives through a pointer. There is no
// decoder or renderer behind it: it keeps what it is told (window, volume, balance, mute, rate,
// position, play state, audio/subtitle/TS choices) and gives the play state back through
// getPlaybackInfo, returning 0 for success (init refuses a file that is not there). With no demuxer it takes the length from the file's
// size at a nominal 6 Mbit/s, and the position runs with the clock while playing.
using System;

namespace TalviVel
{
    public struct FilePlayback
    {
        public enum State { Stopped = 0, Paused = 1, Playing = 2 }

        public IntPtr FileName;          // the file to play, a zero-terminated UTF-16 string
        public IntPtr MessageCallback;   // native function pointer of the wrapper's MessageCallbacker
        public int Window;
        public bool Mute;
        public int Volume;
        public int Balance;
        public double Rate;
        public int Position;             // seconds
        public int Duration;             // seconds
        public State PlayState;
        public bool KeepRatio;
        public int TSChannel;
        public bool SubtitleOn;
        public int SubtitleIndex;
        public int AudioChannel;
        public int AudioIndex;
        public bool ClosedCaption;
        public int Decoder;              // 2 = MPEG-2, 264 = H.264
        public int LRMode;
        public int LastTSCommand;
        public int LastWMVCommand;
        public int CaptureSourceType;
        public bool CapturePS;
        public bool CaptureTS;
        public long PlayStartTicks;      // when play() last started, DateTime.UtcNow.Ticks

        public FilePlayback(IntPtr fileName, IntPtr messageCallback) : this()
        {
            FileName = fileName;
            MessageCallback = messageCallback;
            Rate = 1.0;
        }

        public int init(int window)
        {
            Window = window; Position = 0; PlayState = State.Stopped;
            string file = System.Runtime.InteropServices.Marshal.PtrToStringUni(FileName);
            if (file == null || !System.IO.File.Exists(file))
                return -1;
            Duration = (int)(new System.IO.FileInfo(file).Length / 750000);
            return 0;
        }
        public int setMute(bool isMute) { Mute = isMute; return 0; }
        public int setVolume(int volume) { Volume = volume; return 0; }
        public int setBalance(int balance) { Balance = balance; return 0; }
        public int setPlayRate(double rate) { Rate = rate; return 0; }
        public int play() { Position = CurrentPosition(); PlayStartTicks = DateTime.UtcNow.Ticks; PlayState = State.Playing; return 0; }
        public int pause() { Position = CurrentPosition(); PlayState = State.Paused; return 0; }
        public int stop() { PlayState = State.Stopped; Position = 0; return 0; }
        public int setPosition(int position) { Position = position; PlayStartTicks = DateTime.UtcNow.Ticks; return 0; }
        public int setKeepRatio(bool keepRatio) { KeepRatio = keepRatio; return 0; }
        public int refleshVideoWindow() { return 0; }
        public int setTSChannel(int index) { TSChannel = index; return 0; }
        public int setSubtitleStatus(bool status) { SubtitleOn = status; return 0; }
        public int setSubtitleIndex(int index) { SubtitleIndex = index; return 0; }
        public int setAudio(int channel, int index) { AudioChannel = channel; AudioIndex = index; return 0; }
        public int startClosedCaption() { ClosedCaption = true; return 0; }
        public int stopClosedCaption() { ClosedCaption = false; return 0; }
        public int ChangeMPEG2Decoder() { Decoder = 2; return 0; }
        public int ChangeH264Decoder() { Decoder = 264; return 0; }
        public int reLoadClient() { return 0; }
        public int setLRmode(int curLR) { LRMode = curLR; return 0; }
        public int sendTSCommandtoServer(int cmd) { LastTSCommand = cmd; return 0; }
        public int sendWMVCommandtoServer(int cmd) { LastWMVCommand = cmd; return 0; }
        public int SetCaptureSourceType(int type) { CaptureSourceType = type; return 0; }
        public int StartCaptureSourceForPS(bool capture) { CapturePS = capture; return 0; }
        public int StartCaptureSourceForTS(bool capture) { CaptureTS = capture; return 0; }

        int CurrentPosition()
        {
            if (PlayState != State.Playing)
                return Position;
            int position = Position + (int)((DateTime.UtcNow.Ticks - PlayStartTicks) / TimeSpan.TicksPerSecond * Rate);
            return Duration > 0 ? Math.Min(position, Duration) : position;
        }

        public int getPlaybackInfo(out int position, out int duration)
        {
            position = CurrentPosition();
            duration = Duration;
            return 0;
        }
    }
}
