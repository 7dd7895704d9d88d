// Stand-in (not the vendor's code) for TalviVel.GC.AnalogTV, the analog TV tuner driver layer that
// ATVForm and its setup windows drive. It keeps what it is told (source, standard, frequency, video
// and audio settings, renderer, recording and time-shift state) and gives it back, reports success
// and a locked signal, and has no picture or sound: only the members the project calls.
using System;
using System.Collections.Generic;
using System.Linq;
using DirectShowLib;
using TalviVel.GC.AnalogType;

namespace TalviVel.GC
{
    public class AnalogTV
    {
        readonly FilterInfo filters;
        readonly string lineInName;
        readonly int lineInIndex;
        GraphState state = new GraphState();
        IntPtr owner;
        bool previewing;
        int channel, ttPage, ttSubPage;
        bool teletext, ttTransparent, closeCaption;
        VideoRenderType renderer = VideoRenderType.vrtVMR9;
        string audioRender = string.Empty;
        DenoiseParam denoise = new DenoiseParam();
        int top, height, left, width;
        MessageCall wmvMessage;
        string rtmpUrl, rtmpKey;
        readonly Recording capture = new Recording();
        readonly TimeShiftBuffer ts = new TimeShiftBuffer();

        public AnalogTV(FilterInfo info, string lineInFilterName, int lineInInput)
        {
            filters = info;
            lineInName = lineInFilterName;
            lineInIndex = lineInInput;
        }

        /// <summary>Builds the graph from the given state into the window owner.</summary>
        public int init(GraphState graphState, IntPtr hwnd)
        {
            state = graphState;
            owner = hwnd;
            return Status.OK;
        }

        public int startPreview() { previewing = true; return Status.OK; }
        public int stopPreview() { previewing = false; return Status.OK; }
        public int saveGraph(string file) => Status.OK;
        public int refleshVideoWindow() => Status.OK;
        public int refleshTSVideoWindow() => Status.OK;

        public int adjustVideoPos(int top, int height, int left, int width)
        {
            this.top = top; this.height = height; this.left = left; this.width = width;
            return Status.OK;
        }

        public int setVideoSource(VideoSource source, YPbPrAudioSource audioSource = YPbPrAudioSource.yasNone)
        {
            state.videoSource = source;
            state.yPbPrAudioSource = audioSource;
            return Status.OK;
        }

        public int getVideoSource(ref VideoSource source, ref YPbPrAudioSource audioSource)
        {
            source = state.videoSource;
            audioSource = state.yPbPrAudioSource;
            return Status.OK;
        }

        public int setVideoStandard(VideoStandard standard) { state.videoStandard = standard; return Status.OK; }
        public int getVideoStandard(ref VideoStandard standard) { standard = state.videoStandard; return Status.OK; }
        public int setTunerType(AnalogInputType type) { state.tunerType = type; return Status.OK; }
        public int getTunerType(ref AnalogInputType type) { type = state.tunerType; return Status.OK; }
        public int setCountryCode(int code) { state.countryCode = code; return Status.OK; }
        public int getCountryCode(ref int code) { code = state.countryCode; return Status.OK; }
        public int setFrequency(int frequency) { state.frequency = frequency; return Status.OK; }
        public int setChannel(int channel) { this.channel = channel; return Status.OK; }
        public int getIsLocked(ref bool locked) { locked = true; return Status.OK; }
        public int setAudioMode(TVAudioMode mode) { state.audioMode = mode; return Status.OK; }

        public int setResolution(Resolution resolution) { state.pResolution = resolution; return Status.OK; }

        public int getResolution(Resolution resolution, int source)
        {
            resolution.width = state.pResolution.width;
            resolution.height = state.pResolution.height;
            resolution.framerate = state.pResolution.framerate;
            resolution.type = state.pResolution.type;
            return Status.OK;
        }

        /// <summary>The only size the stand-in can give is the one it was set to.</summary>
        public int getAvailableResolution(List<Resolution> list)
        {
            list.Add(state.pResolution);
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

        public int setTeletextStatus(bool enable) { teletext = enable; return Status.OK; }
        public int setCloseCaptionStatus(bool enable) { closeCaption = enable; return Status.OK; }
        public int setTeletextCurPage(int page, int subPage = 0) { ttPage = page; ttSubPage = subPage; return Status.OK; }
        public int setTeletextTransparentMode(bool transparent) { ttTransparent = transparent; return Status.OK; }
        public int selRedKey() => Status.OK;
        public int selGreenKey() => Status.OK;
        public int selYellowKey() => Status.OK;
        public int selBlueKey() => Status.OK;

        public int setWMVMessageCallback(MessageCall callback) { wmvMessage = callback; return Status.OK; }

        public int startRTMPUpload(int bitrate, int flag, int width, int height, int framerate, string url, string streamKey)
        {
            rtmpUrl = url;
            rtmpKey = streamKey;
            return Status.OK;
        }

        /// <summary>1 while an upload with a URL and a stream key runs, 0 when there is none.</summary>
        public int getRTMPStatus() => string.IsNullOrEmpty(rtmpUrl) || string.IsNullOrEmpty(rtmpKey) ? 0 : 1;
    }
}
