// Stand-in (not the vendor's code) for TalviVel.GC.AnalogRadio, the FM radio tuner driver layer that
// FMForm drives. It keeps what it is told (frequency, volume, mute, balance, RDS switch, recording and
// time-shift state) and gives it back, reports success and a locked signal, and has no sound and no
// RDS on air: only the members the project calls.
using System;
using TalviVel.GC.AnalogType;

namespace TalviVel.GC
{
    public class AnalogRadio
    {
        readonly FilterInfo filters;
        readonly string lineInName;
        readonly int lineInIndex;
        GraphState state = new GraphState();
        bool previewing, rds;
        string audioRender = string.Empty;
        readonly Recording capture = new Recording();
        readonly TimeShiftBuffer ts = new TimeShiftBuffer();

        public AnalogRadio(FilterInfo info, string lineInFilterName, int lineInInput)
        {
            filters = info;
            lineInName = lineInFilterName;
            lineInIndex = lineInInput;
        }

        public int init(GraphState graphState) { state = graphState; return Status.OK; }
        public int startPreview() { previewing = true; return Status.OK; }
        public void Dispose() { previewing = false; }

        public int setFrequency(int frequency) { state.frequency = frequency; return Status.OK; }
        public int getIsLocked(ref bool locked) { locked = true; return Status.OK; }

        public int setRDSState(bool on) { rds = on; return Status.OK; }
        public int getRDSState(ref bool on) { on = rds; return Status.OK; }
        public int resetRDSData() => Status.OK;

        /// <summary>No station sends RDS to the stand-in.</summary>
        public int getRDSData(ref RDSData data)
        {
            data.RDSOnAir = false;
            return Status.OK;
        }

        public int setVolume(int volume) { state.volume = volume; return Status.OK; }
        public int getVolume(ref int volume) { volume = state.volume; return Status.OK; }
        public int setMute(bool mute) { state.mute = mute; return Status.OK; }
        public int getMute(ref bool mute) { mute = state.mute; return Status.OK; }
        public int setBalance(int balance) { state.balance = balance; return Status.OK; }
        public int getBalance(ref int balance) { balance = state.balance; return Status.OK; }
        public int setAudioRender(string name) { audioRender = name; return Status.OK; }

        public int startCapture(EncParam param) => capture.Start(param.pFilePath + param.pFileBaseName);
        public int stopCapture() => capture.Stop();

        public int startTSCapture(string folder, string baseName) => ts.Start(folder + baseName);
        public int startTSPreview() => ts.Play();
        public int playTS() => ts.Play();
        public int pauseTS() => ts.Pause();
        public int stopTS(bool saveFile) => ts.Stop();
        public int setCurrentPosition(int seconds) => ts.SetPosition(seconds);
        public int getPlaybackInfo(ref int current, ref int total) => ts.GetInfo(ref current, ref total);
        public int setTSMute(bool mute) { ts.Mute = mute; return Status.OK; }
        public int getTSMute(ref bool mute) { mute = ts.Mute; return Status.OK; }
        public int setTSVolume(int volume) { ts.Volume = volume; return Status.OK; }
    }
}
