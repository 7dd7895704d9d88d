// Stand-in (not the vendor's code) for TalviVel.GC.ATSC, the ATSC / ClearQAM tuner driver layer that
// ZALRIMEXForm (the ATSC viewer), its multi-view panes and the scan screens drive. It keeps what it is
// told (frequency, modulation, program, audio, renderer, colours, recording and time-shift state,
// multi-view programs) and gives it back, and reports success and a locked signal. It finds no
// programs, sends no EPG and has no picture or sound: only the members the project calls.
using System;
using System.Collections.Generic;
using TalviVel.GC.ATSCType;

namespace TalviVel.GC
{
    public class ATSC
    {
        string sourcePath, receiverPath;
        DeviceModel model;
        bool running;
        IntPtr owner;
        int frequency, modulation;
        ATSCCHInfo program;
        AudioInfo audio;
        EPGCallback epgCallback;
        bool epg, closeCaption;
        readonly Recording capture = new Recording();
        readonly TimeShiftBuffer ts = new TimeShiftBuffer();
        VideoFormat[] multiViewFormats;
        readonly Dictionary<uint, IntPtr> multiViewOwners = new Dictionary<uint, IntPtr>();
        readonly Dictionary<uint, ATSCCHInfo> multiViewPrograms = new Dictionary<uint, ATSCCHInfo>();
        readonly Dictionary<uint, bool> multiViewKeepRatio = new Dictionary<uint, bool>();
        bool keepRatio, dxva;
        VideoRendererType renderer = VideoRendererType.VMR9;
        int brightness, colorBlue, colorRed, contrast, saturation;
        int volume, balance;
        bool mute;

        public int init(string sourcePath, string receiverPath, DeviceModel model)
        {
            this.sourcePath = sourcePath;
            this.receiverPath = receiverPath;
            this.model = model;
            return Status.OK;
        }

        public int setOwner(IntPtr hwnd) { owner = hwnd; return Status.OK; }
        public int run() { running = true; return Status.OK; }
        public int stop() { running = false; return Status.OK; }
        public void Dispose() { running = false; }

        public int setFrequency(int frequency) { this.frequency = frequency; return Status.OK; }
        public int setModulation(int modulation) { this.modulation = modulation; return Status.OK; }
        public int getSignalLocked(ref bool locked) { locked = true; return Status.OK; }
        public int getSignalStrength(ref int strength) { strength = 100; return Status.OK; }
        public int getSignalQuality(ref int quality) { quality = 100; return Status.OK; }

        /// <summary>The stand-in finds no programs on a frequency: the list stays as it is.</summary>
        public int researchProgram(List<ATSCCHInfo> programs) => Status.OK;

        public int setProgram(ATSCCHInfo info) { program = info; return Status.OK; }
        public int setAudio(AudioInfo info) { audio = info; return Status.OK; }
        public int regEPGCallback(EPGCallback callback) { epgCallback = callback; return Status.OK; }
        public int setEPGStatus(bool on) { epg = on; return Status.OK; }
        public int setCloseCaptionStatus(bool on) { closeCaption = on; return Status.OK; }

        public int startCapture(string file, bool transportStream, CaptureType type) => capture.Start(file);
        public int stopCapture() => capture.Stop();

        public int startTimeshift(string file, IntPtr hwnd)
        {
            ts.Start(file);
            return ts.Play();
        }

        public int stopTimeshift(bool saveFile) => ts.Stop();
        public int playTS() => ts.Play();
        public int pauseTS() => ts.Pause();
        public int resizeTS() => Status.OK;
        public int setTSPosition(int seconds) => ts.SetPosition(seconds);
        public int getTSPlaybackInfo(ref int position, ref int duration) => ts.GetInfo(ref position, ref duration);
        public int setTSMute(bool on) { ts.Mute = on; return Status.OK; }
        public int getTSMute(ref bool on) { on = ts.Mute; return Status.OK; }
        public int setTSVolume(int value) { ts.Volume = value; return Status.OK; }

        public int enableMultiView(uint count, VideoFormat[] formats) { multiViewFormats = formats; return Status.OK; }

        public int disableMultiView()
        {
            multiViewFormats = null;
            multiViewOwners.Clear();
            multiViewPrograms.Clear();
            multiViewKeepRatio.Clear();
            return Status.OK;
        }

        public int setMultiViewOwner(uint view, IntPtr hwnd) { multiViewOwners[view] = hwnd; return Status.OK; }
        public int setMultiViewProgram(uint view, ATSCCHInfo info) { multiViewPrograms[view] = info; return Status.OK; }
        public int setMultiViewKeepRatio(uint view, bool keep) { multiViewKeepRatio[view] = keep; return Status.OK; }
        public int resizeMultiView(uint view) => Status.OK;

        public int setKeepRatio(bool keep) { keepRatio = keep; return Status.OK; }
        public int resize() => Status.OK;

        /// <summary>No video is decoded, so its size is unknown (-1).</summary>
        public int getVideoDimension(ref int width, ref int height) { width = height = -1; return Status.OK; }

        public int setVideoRendererType(VideoRendererType type) { renderer = type; return Status.OK; }
        public int getVideoRendererType(ref VideoRendererType type) { type = renderer; return Status.OK; }
        public int setDxVAMode(bool on) { dxva = on; return Status.OK; }
        public int getDxVAMode(ref bool on) { on = dxva; return Status.OK; }

        public int setColorControl(int brightness, int hueCb, int hueCr, int contrast, int saturation)
        {
            this.brightness = brightness;
            colorBlue = hueCb;
            colorRed = hueCr;
            this.contrast = contrast;
            this.saturation = saturation;
            return Status.OK;
        }

        public int getColorControl(ref int brightness, ref int hueCb, ref int hueCr, ref int contrast, ref int saturation)
        {
            brightness = this.brightness;
            hueCb = colorBlue;
            hueCr = colorRed;
            contrast = this.contrast;
            saturation = this.saturation;
            return Status.OK;
        }

        public int setColorControlBrightness(int value) { brightness = value; return Status.OK; }
        public int setColorControlColorBlue(int value) { colorBlue = value; return Status.OK; }
        public int setColorControlColorRed(int value) { colorRed = value; return Status.OK; }
        public int setColorControlContrast(int value) { contrast = value; return Status.OK; }
        public int setColorControlSaturation(int value) { saturation = value; return Status.OK; }

        public int snapshot(string file) => Snapshot.Save(file, 0, 0);

        public int setVolume(int value) { volume = value; return Status.OK; }
        public int getVolume(ref int value) { value = volume; return Status.OK; }
        public int setMute(bool on) { mute = on; return Status.OK; }
        public int getMute(ref bool on) { on = mute; return Status.OK; }
        public int setBalance(int value) { balance = value; return Status.OK; }
        public int getBalance(ref int value) { value = balance; return Status.OK; }
    }
}
