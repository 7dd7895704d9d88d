// Stand-in (not the vendor's code) for TalviVel.GC.DVBT, the digital tuner driver layer (DVB-T/T2,
// ISDB-T, DMB-TH, and DVB-C and DVB-S through setDVBCType/setDVBSType) that DTVForm, CTVForm, STVForm,
// the multi-view panes and the scan screens drive. It keeps what it is told (tuning parameters,
// program, audio, renderer, colours, teletext and subtitle state, recording and time-shift state,
// multi-view programs) and gives it back, and reports success and a locked signal. It finds no
// programs, sends no EPG and has no picture or sound: only the members the project calls.
using System;
using System.Collections.Generic;
using TalviVel.GC.DigitalType;

namespace TalviVel.GC
{
    public class DVBT
    {
        string sourcePath, receiverPath;
        int sourceType, dvbsType;
        bool dvbc, running, aes, isdbtEnc;
        IntPtr owner;
        int frequency, bandwidth, symbolRate, plpID, lowOscillator, highOscillator, lnbSwitch;
        int polarisation, fecRate, modulation, pilot, rollOff, diseqcPort, diseqcSatellite;
        bool diseqcOn;
        DVBTCHInfo program;
        AudioInfo audio;
        EPGCallback epgCallback;
        bool epg;
        ISDBT_PARSERCallback isdbtParser;
        ISDBT_SUBTITLECallback isdbtSubtitle;
        MessageCall messageCallback, wmvMessage, caciCallback;
        int isdbtSubtitleID;
        bool isdbtSubtitleOn;
        bool teletext, ttTransparent, ttRunning;
        int ttPage, ttSubPage, ttFrequency, ttPID;
        int subtitleIndex;
        bool subtitleOn;
        readonly List<int> capturePIDs = new List<int>();
        readonly Recording capture = new Recording();
        readonly TimeShiftBuffer ts = new TimeShiftBuffer();
        VideoFormat[] multiViewFormats;
        readonly Dictionary<uint, IntPtr> multiViewOwners = new Dictionary<uint, IntPtr>();
        readonly Dictionary<uint, DVBTCHInfo> multiViewPrograms = new Dictionary<uint, DVBTCHInfo>();
        readonly Dictionary<uint, bool> multiViewKeepRatio = new Dictionary<uint, bool>();
        bool keepRatio, dxva;
        VideoRendererType renderer = VideoRendererType.DEFAULT;
        int brightness, colorBlue, colorRed, contrast, saturation;
        int volume, balance, lrMode;
        bool mute, tsStream;
        string rtmpUrl, rtmpKey;

        public int init(string sourcePath, string receiverPath, int sourceType)
        {
            this.sourcePath = sourcePath;
            this.receiverPath = receiverPath;
            this.sourceType = sourceType;
            return Status.OK;
        }

        public int setOwner(IntPtr hwnd) { owner = hwnd; return Status.OK; }
        public int run() { running = true; return Status.OK; }
        public int stop() { running = false; return Status.OK; }
        public void Dispose() { running = false; }
        public int stopParser() => Status.OK;
        public int SaveLiveGraph(string file) => Status.OK;
        public int SetEmpiaAESStatus(bool on) { aes = on; return Status.OK; }

        public int setDVBCType(bool isDVBC) { dvbc = isDVBC; return Status.OK; }
        public int setDVBSType(int type) { dvbsType = type; return Status.OK; }
        public int setFrequency(int frequency) { this.frequency = frequency; return Status.OK; }
        public int setBandwidth(int bandwidth) { this.bandwidth = bandwidth; return Status.OK; }
        public int setSymbolRate(int symbolRate) { this.symbolRate = symbolRate; return Status.OK; }
        public int setPLPID(int id) { plpID = id; return Status.OK; }

        /// <summary>The stand-in's signal carries a single PLP.</summary>
        public int getPLPIDCount(ref int count) { count = 1; return Status.OK; }

        public int setLowOscillator(int khz) { lowOscillator = khz; return Status.OK; }
        public int setHighOscillator(int khz) { highOscillator = khz; return Status.OK; }
        public int setLNBSwitch(int khz) { lnbSwitch = khz; return Status.OK; }
        public int setPolarisation(int polar) { polarisation = polar; return Status.OK; }
        public int setFecRate(int fec) { fecRate = fec; return Status.OK; }
        public int setDVBSModulationType(int type) { modulation = type; return Status.OK; }
        public int setPilot(int value) { pilot = value; return Status.OK; }
        public int setRollOff(int value) { rollOff = value; return Status.OK; }

        public int SetDiSEqCCommand(int port, int satellite, bool on)
        {
            diseqcPort = port;
            diseqcSatellite = satellite;
            diseqcOn = on;
            return Status.OK;
        }

        public int getSignalLocked(ref bool locked) { locked = true; return Status.OK; }
        public int getSignalPresent(ref bool present) { present = true; return Status.OK; }
        public int getSignalStrength(ref int strength) { strength = 100; return Status.OK; }
        public int getSignalQuality(ref int quality) { quality = 100; return Status.OK; }

        public int getSignalStatistics(ref int strength, ref int quality, ref bool present, ref bool locked)
        {
            strength = quality = 100;
            present = locked = true;
            return Status.OK;
        }

        /// <summary>The stand-in finds no programs on a frequency: the list stays as it is.</summary>
        public int researchProgram(List<DVBTCHInfo> programs) => Status.OK;

        public int setProgram(DVBTCHInfo info) { program = info; return Status.OK; }
        public int setAudio(AudioInfo info) { audio = info; return Status.OK; }

        public int regEPGCallback(EPGCallback callback) { epgCallback = callback; return Status.OK; }
        public int setEPGStatus(bool on) { epg = on; return Status.OK; }
        public int regISDBT_PARSERCallback(ISDBT_PARSERCallback callback) { isdbtParser = callback; return Status.OK; }
        public int regISDBT_SUBTITLECallback(ISDBT_SUBTITLECallback callback) { isdbtSubtitle = callback; return Status.OK; }
        public int setISDBTSubtitleID(int pid) { isdbtSubtitleID = pid; return Status.OK; }
        public int setISDBTSubtitleStatus(bool on) { isdbtSubtitleOn = on; return Status.OK; }
        public int SetEncISDBT(bool on) { isdbtEnc = on; return Status.OK; }
        public int regMessageCallback(MessageCall callback) { messageCallback = callback; return Status.OK; }
        public int setWMVMessageCallback(MessageCall callback) { wmvMessage = callback; return Status.OK; }
        public int regCACI_Callback(MessageCall callback) { caciCallback = callback; return Status.OK; }

        public int setTeletextStatus(bool on) { teletext = on; return Status.OK; }
        public int setTeletextCurPage(int page, int subPage = 0) { ttPage = page; ttSubPage = subPage; return Status.OK; }
        public int setTTDisplayMode(bool transparent) { ttTransparent = transparent; return Status.OK; }
        public int SetTeletext(int frequency, int pid) { ttFrequency = frequency; ttPID = pid; return Status.OK; }
        public int StartTeletext() { ttRunning = true; return Status.OK; }
        public int StopTeletext() { ttRunning = false; return Status.OK; }
        public int selRedKey() => Status.OK;
        public int selGreenKey() => Status.OK;
        public int selYellowKey() => Status.OK;
        public int selBlueKey() => Status.OK;

        /// <summary>No teletext service reaches the stand-in: the page buffer stays as it was given.</summary>
        public int getTeletextPage(int page, int subPage, byte[] data) { ttPage = page; ttSubPage = subPage; return Status.OK; }

        /// <summary>The stand-in decodes no subtitle streams.</summary>
        public int getSubtitleCount(ref int count) { count = 0; return Status.OK; }
        public int getSubtitleIndex(ref int index) { index = subtitleIndex; return Status.OK; }
        public int setSubtitleIndex(int index) { subtitleIndex = index; return Status.OK; }
        public int setSubtitleStatus(bool on) { subtitleOn = on; return Status.OK; }

        public int startCapture(string file, bool transportStream, CaptureType type) => capture.Start(file);
        public int startCapture(string file, CaptureFormat format, CaptureType type, VideoFormat video) => capture.Start(file);
        public int startMPEGTSCapture(string file) => capture.Start(file);
        public int stopCapture() => capture.Stop();
        public int setCapturePID(int pid) { capturePIDs.Add(pid); return Status.OK; }
        public int resetCapturePID() { capturePIDs.Clear(); return Status.OK; }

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

        public int setMultiViewFormat(uint view, VideoFormat[] formats) { multiViewFormats = formats; return Status.OK; }
        public int setMultiViewOwner(uint view, IntPtr hwnd) { multiViewOwners[view] = hwnd; return Status.OK; }
        public int setMultiViewProgram(uint view, DVBTCHInfo info) { multiViewPrograms[view] = info; return Status.OK; }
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
        public int setLRmode(int mode) { lrMode = mode; return Status.OK; }
        public int getLRmode(ref int mode) { mode = lrMode; return Status.OK; }

        public int startTSStream() { tsStream = true; return Status.OK; }
        public int stopTSStream() { tsStream = false; return Status.OK; }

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
