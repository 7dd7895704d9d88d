// Stand-in (not the vendor's code) for TalviVel.GC.AnalogTV, the analog TV tuner driver layer that
// ATVForm and its setup windows drive. It keeps what it is told (source, standard, frequency, video
// and audio settings, renderer, recording and time-shift state) and gives it back, reports success
// and a locked signal, and has no picture or sound: only the members the project calls.
using System;
using System.Collections.Generic;
using TalviVel.GC.AnalogType;

namespace TalviVel.GC
{
    public class AnalogTV : AnalogVideoDevice
    {
        int channel, ttPage, ttSubPage;
        bool teletext, ttTransparent, closeCaption;
        MessageCall wmvMessage;
        readonly RtmpUpload rtmp = new RtmpUpload();

        public AnalogTV(FilterInfo info, string lineInFilterName, int lineInInput)
            : base(info, lineInFilterName, lineInInput)
        {
        }

        public int saveGraph(string file) => Status.OK;
        public int refleshVideoWindow() => Status.OK;
        public int refleshTSVideoWindow() => Status.OK;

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

        public int getResolution(Resolution resolution, int source) => CopyResolution(resolution);

        /// <summary>The only size the stand-in can give is the one it was set to.</summary>
        public int getAvailableResolution(List<Resolution> list)
        {
            list.Add(state.pResolution);
            return Status.OK;
        }

        public int setTeletextStatus(bool enable) { teletext = enable; return Status.OK; }
        public int setCloseCaptionStatus(bool enable) { closeCaption = enable; return Status.OK; }
        public int setTeletextCurPage(int page, int subPage = 0) { ttPage = page; ttSubPage = subPage; return Status.OK; }
        public int setTeletextTransparentMode(bool transparent) { ttTransparent = transparent; return Status.OK; }
        public int selRedKey() => Status.OK;
        public int selGreenKey() => Status.OK;
        public int selYellowKey() => Status.OK;
        public int selBlueKey() => Status.OK;

        public int setWMVMessageCallback(MessageCall callback) { wmvMessage = callback; return Status.OK; }

        public int startRTMPUpload(int bitrate, int flag, int width, int height, int framerate, string url, string streamKey) =>
            rtmp.Start(url, streamKey);

        public int getRTMPStatus() => rtmp.State;
    }
}
