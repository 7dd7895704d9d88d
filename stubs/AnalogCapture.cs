// Stand-in (not the vendor's code) for TalviVel.GC.AnalogCapture, the capture-card (composite,
// S-Video, YPbPr, HDMI/SDI) driver layer that CaptureTVForm drives. It keeps what it is told (source,
// resolution, renderer, video and audio settings, USB mode, recording and time-shift state) and gives
// it back, and reports success; there is no picture or sound: only the members the project calls.
using System;
using System.Collections.Generic;
using System.Linq;
using DirectShowLib;
using TalviVel.GC.AnalogType;

namespace TalviVel.GC
{
    public class AnalogCapture
    {
        readonly FilterInfo filters;
        readonly string lineInName;
        readonly int lineInIndex;
        GraphState state = new GraphState();
        IntPtr owner;
        bool previewing, tsEnabled, connectedToPC, hdmiAudio;
        int source, usbMode, quality, downScaleWidth, downScaleHeight, downScaleRate;
        readonly Dictionary<int, int> gpio = new Dictionary<int, int>();
        readonly Dictionary<int, string> specialFilters = new Dictionary<int, string>();
        VideoRenderType renderer = VideoRenderType.vrtVMR9;
        string audioRender = string.Empty;
        DenoiseParam denoise = new DenoiseParam();
        int top, height, left, width;
        readonly Recording capture = new Recording();
        readonly TimeShiftBuffer ts = new TimeShiftBuffer();

        public AnalogCapture(FilterInfo info, string lineInFilterName, int lineInInput)
        {
            filters = info;
            lineInName = lineInFilterName;
            lineInIndex = lineInInput;
        }

        public int init(GraphState graphState, IntPtr hwnd)
        {
            state = graphState;
            owner = hwnd;
            return Status.OK;
        }

        public int startPreview() { previewing = true; return Status.OK; }
        public int stopPreview() { previewing = false; return Status.OK; }
        public int enableTS() { tsEnabled = true; return Status.OK; }

        public int adjustVideoPos(int top, int height, int left, int width)
        {
            this.top = top; this.height = height; this.left = left; this.width = width;
            return Status.OK;
        }

        public int setResolution(Resolution resolution) { state.pResolution = resolution; return Status.OK; }

        public int getResolution(Resolution resolution)
        {
            resolution.width = state.pResolution.width;
            resolution.height = state.pResolution.height;
            resolution.framerate = state.pResolution.framerate;
            resolution.type = state.pResolution.type;
            return Status.OK;
        }

        public int setDownScaleFramerate(int width, int height, int framerate, int reserved)
        {
            downScaleWidth = width;
            downScaleHeight = height;
            downScaleRate = framerate;
            return Status.OK;
        }

        // The HDMI/SDI boxes' own switches: the input, the USB transfer mode and the expander's pins.
        public int SwitchSource(int input) { source = input; return Status.OK; }
        public int setUsbmodeApi(int mode) { usbMode = mode; return Status.OK; }
        public int CheUsbmodeRes(int mode) { usbMode = mode; return Status.OK; }
        public int _Control9534(int pin, int value) { gpio[pin] = value; return Status.OK; }
        public int changeSpecialFilter(int index, string clsid) { specialFilters[index] = clsid; return Status.OK; }
        public int setDeviceConnectToPC(bool connected) { connectedToPC = connected; return Status.OK; }
        public int setQuality(int value) { quality = value; return Status.OK; }
        public int setAudioSource(bool isHDMI) { hdmiAudio = isHDMI; return Status.OK; }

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

        public int setVolume(int volume) { state.volume = volume; return Status.OK; }
        public int getVolume(ref int volume) { volume = state.volume; return Status.OK; }
        public int setMute(bool mute) { state.mute = mute; return Status.OK; }
        public int getMute(ref bool mute) { mute = state.mute; return Status.OK; }
        public int setBalance(int balance) { state.balance = balance; return Status.OK; }
        public int getBalance(ref int balance) { balance = state.balance; return Status.OK; }

        public int setAudioRender(string name) { audioRender = name; return Status.OK; }
        public int getAudioRender(ref string name) { name = audioRender; return Status.OK; }

        /// <summary>The audio outputs are the renderers that the DirectShow stand-in lists.</summary>
        public int getAvailAudioRender(List<string> names)
        {
            names.AddRange(DsDevice.GetDevicesOfCat(FilterCategory.AudioRendererCategory).Select(d => d.Name));
            return Status.OK;
        }

        public int startCapture(EncParam param) => capture.Start(param.pFilePath + param.pFileBaseName);
        public int stopCapture() => capture.Stop();

        public int doSnapshot(string folder, ref string name, bool preview) =>
            Snapshot.Save(folder + name + ".bmp", state.pResolution.width, state.pResolution.height);

        public int startTSCapture(string folder, string baseName) => ts.Start(folder + baseName);
        public int startTSPreview(IntPtr hwnd) => ts.Play();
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
