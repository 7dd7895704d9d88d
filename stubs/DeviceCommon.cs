// Stand-in (not the vendor's code): the parts that the tuner device stand-ins (AnalogTV, DVBT, ATSC,
// AnalogCapture, AnalogRadio) share - the time-shift buffer, the recording state, the snapshot, the
// RTMP upload state and the settings that the analog and the digital devices keep alike.
// There is no tuner behind them: no picture, no sound, no stream.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using DirectShowLib;
using TalviVel.GC.AnalogType;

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

    /// <summary>An RTMP upload as the devices take it: it runs once it has a URL and a stream key.</summary>
    internal class RtmpUpload
    {
        string url, streamKey;

        public int Start(string url, string streamKey)
        {
            this.url = url;
            this.streamKey = streamKey;
            return Status.OK;
        }

        /// <summary>1 while an upload with a URL and a stream key runs, 0 when there is none.</summary>
        public int State => string.IsNullOrEmpty(url) || string.IsNullOrEmpty(streamKey) ? 0 : 1;
    }

    /// <summary>
    /// What the analog stand-ins (AnalogTV, AnalogCapture, AnalogRadio) share: the filters they were
    /// made with, the graph state and its audio settings, the recording and the time-shift buffer.
    /// </summary>
    public abstract class AnalogDevice
    {
        readonly FilterInfo filters;
        readonly string lineInName;
        readonly int lineInIndex;
        protected GraphState state = new GraphState();
        protected bool previewing;
        protected string audioRender = string.Empty;
        readonly Recording capture = new Recording();
        private protected readonly TimeShiftBuffer ts = new TimeShiftBuffer();

        protected AnalogDevice(FilterInfo info, string lineInFilterName, int lineInInput)
        {
            filters = info;
            lineInName = lineInFilterName;
            lineInIndex = lineInInput;
        }

        public int startPreview() { previewing = true; return Status.OK; }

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
        public int playTS() => ts.Play();
        public int pauseTS() => ts.Pause();
        public int stopTS(bool saveFile) => ts.Stop();
        public int setCurrentPosition(int seconds) => ts.SetPosition(seconds);
        public int getPlaybackInfo(ref int current, ref int total) => ts.GetInfo(ref current, ref total);
        public int setTSMute(bool mute) { ts.Mute = mute; return Status.OK; }
        public int getTSMute(ref bool mute) { mute = ts.Mute; return Status.OK; }
        public int setTSVolume(int volume) { ts.Volume = volume; return Status.OK; }
    }

    /// <summary>
    /// What the analog stand-ins with a picture (AnalogTV, AnalogCapture) share: the window, the
    /// resolution, the renderer, the picture settings, the denoise settings, the audio outputs and
    /// the snapshot.
    /// </summary>
    public abstract class AnalogVideoDevice : AnalogDevice
    {
        IntPtr owner;
        VideoRenderType renderer = VideoRenderType.vrtVMR9;
        DenoiseParam denoise = new DenoiseParam();
        int top, height, left, width;

        protected AnalogVideoDevice(FilterInfo info, string lineInFilterName, int lineInInput)
            : base(info, lineInFilterName, lineInInput)
        {
        }

        public int init(GraphState graphState, IntPtr hwnd)
        {
            state = graphState;
            owner = hwnd;
            return Status.OK;
        }

        public int stopPreview() { previewing = false; return Status.OK; }

        public int adjustVideoPos(int top, int height, int left, int width)
        {
            this.top = top; this.height = height; this.left = left; this.width = width;
            return Status.OK;
        }

        public int setResolution(Resolution resolution) { state.pResolution = resolution; return Status.OK; }

        /// <summary>Copies the resolution that was set into the caller's object.</summary>
        protected int CopyResolution(Resolution resolution)
        {
            resolution.width = state.pResolution.width;
            resolution.height = state.pResolution.height;
            resolution.framerate = state.pResolution.framerate;
            resolution.type = state.pResolution.type;
            return Status.OK;
        }

        public int setVRType(VideoRenderType type) { renderer = type; return Status.OK; }
        public int getVRType(ref VideoRenderType type) { type = renderer; return Status.OK; }

        public int setBrightness(int value) { state.brightness = value; return Status.OK; }
        public int getBrightness(ref int value) { value = state.brightness; return Status.OK; }
        public int setContrast(int value) { state.contrast = value; return Status.OK; }
        public int getContrast(ref int value) { value = state.contrast; return Status.OK; }
        public int setHue(int value) { state.hue = value; return Status.OK; }
        public int getHue(ref int value) { value = state.hue; return Status.OK; }
        public int setSaturation(int value) { state.saturation = value; return Status.OK; }
        public int getSaturation(ref int value) { value = state.saturation; return Status.OK; }
        public int setSharpness(int value) { state.sharpness = value; return Status.OK; }
        public int getSharpness(ref int value) { value = state.sharpness; return Status.OK; }

        public int setDenoiseConf(DenoiseParam param)
        {
            denoise = new DenoiseParam { useDenoise = param.useDenoise, useAdvDenoise = param.useAdvDenoise, denoiseLevel = param.denoiseLevel };
            return Status.OK;
        }

        public int getDenoiseConf(DenoiseParam param)
        {
            param.useDenoise = denoise.useDenoise;
            param.useAdvDenoise = denoise.useAdvDenoise;
            param.denoiseLevel = denoise.denoiseLevel;
            return Status.OK;
        }

        public int getAudioRender(ref string name) { name = audioRender; return Status.OK; }

        /// <summary>The audio outputs are the renderers that the DirectShow stand-in lists.</summary>
        public int getAvailAudioRender(List<string> names)
        {
            names.AddRange(DsDevice.GetDevicesOfCat(FilterCategory.AudioRendererCategory).Select(d => d.Name));
            return Status.OK;
        }

        public int doSnapshot(string folder, ref string name, bool preview) =>
            Snapshot.Save(folder + name + ".bmp", state.pResolution.width, state.pResolution.height);

        public int startTSPreview(IntPtr hwnd) => ts.Play();
    }

    /// <summary>
    /// What the digital stand-ins (DVBT, ATSC) share: the window and run state, the frequency, the
    /// signal, the program, the recording, the time-shift buffer, the multi-view panes, the picture
    /// (renderer, ratio, colours) and the sound. TInfo is the device's channel record, TFormat its
    /// video format and TRenderer its renderer type.
    /// </summary>
    public abstract class DigitalDevice<TInfo, TFormat, TRenderer>
    {
        protected string sourcePath, receiverPath;
        bool running;
        IntPtr owner;
        int frequency;
        TInfo program;
        private protected readonly Recording capture = new Recording();
        readonly TimeShiftBuffer ts = new TimeShiftBuffer();
        protected TFormat[] multiViewFormats;
        readonly Dictionary<uint, IntPtr> multiViewOwners = new Dictionary<uint, IntPtr>();
        readonly Dictionary<uint, TInfo> multiViewPrograms = new Dictionary<uint, TInfo>();
        readonly Dictionary<uint, bool> multiViewKeepRatio = new Dictionary<uint, bool>();
        bool keepRatio, dxva;
        TRenderer renderer;
        int brightness, colorBlue, colorRed, contrast, saturation;
        int volume, balance;
        bool mute;

        protected DigitalDevice(TRenderer renderer)
        {
            this.renderer = renderer;
        }

        public int setOwner(IntPtr hwnd) { owner = hwnd; return Status.OK; }
        public int run() { running = true; return Status.OK; }
        public int stop() { running = false; return Status.OK; }
        public void Dispose() { running = false; }

        public int setFrequency(int frequency) { this.frequency = frequency; return Status.OK; }
        public int getSignalLocked(ref bool locked) { locked = true; return Status.OK; }
        public int getSignalStrength(ref int strength) { strength = 100; return Status.OK; }
        public int getSignalQuality(ref int quality) { quality = 100; return Status.OK; }

        /// <summary>The stand-in finds no programs on a frequency: the list stays as it is.</summary>
        public int researchProgram(List<TInfo> programs) => Status.OK;

        public int setProgram(TInfo info) { program = info; return Status.OK; }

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

        public int enableMultiView(uint count, TFormat[] formats) { multiViewFormats = formats; return Status.OK; }

        public int disableMultiView()
        {
            multiViewFormats = null;
            multiViewOwners.Clear();
            multiViewPrograms.Clear();
            multiViewKeepRatio.Clear();
            return Status.OK;
        }

        public int setMultiViewOwner(uint view, IntPtr hwnd) { multiViewOwners[view] = hwnd; return Status.OK; }
        public int setMultiViewProgram(uint view, TInfo info) { multiViewPrograms[view] = info; return Status.OK; }
        public int setMultiViewKeepRatio(uint view, bool keep) { multiViewKeepRatio[view] = keep; return Status.OK; }
        public int resizeMultiView(uint view) => Status.OK;

        public int setKeepRatio(bool keep) { keepRatio = keep; return Status.OK; }
        public int resize() => Status.OK;

        /// <summary>No video is decoded, so its size is unknown (-1).</summary>
        public int getVideoDimension(ref int width, ref int height) { width = height = -1; return Status.OK; }

        public int setVideoRendererType(TRenderer type) { renderer = type; return Status.OK; }
        public int getVideoRendererType(ref TRenderer type) { type = renderer; return Status.OK; }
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
