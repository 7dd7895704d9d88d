// Stand-in (not the vendor's code) for TalviVel.GC.DVBT, the digital tuner driver layer (DVB-T/T2,
// ISDB-T, DMB-TH, and DVB-C and DVB-S through setDVBCType/setDVBSType) that DTVForm, CTVForm, STVForm,
// the multi-view panes and the scan screens drive. It keeps what it is told (tuning parameters,
// program, audio, renderer, colours, teletext and subtitle state, recording and time-shift state,
// multi-view programs) and gives it back, and reports success and a locked signal. It finds no
// programs, sends no EPG and has no picture or sound: only the members the project calls.
using System.Collections.Generic;
using TalviVel.GC.DigitalType;

namespace TalviVel.GC
{
    public class DVBT : DigitalDevice<DVBTCHInfo, VideoFormat, VideoRendererType>
    {
        int sourceType, dvbsType;
        bool dvbc, aes, isdbtEnc;
        int bandwidth, symbolRate, plpID, lowOscillator, highOscillator, lnbSwitch;
        int polarisation, fecRate, modulation, pilot, rollOff, diseqcPort, diseqcSatellite;
        bool diseqcOn;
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
        int lrMode;
        bool tsStream;
        readonly RtmpUpload rtmp = new RtmpUpload();

        public DVBT() : base(VideoRendererType.VMR9)
        {
        }

        public int init(string sourcePath, string receiverPath, int sourceType)
        {
            this.sourcePath = sourcePath;
            this.receiverPath = receiverPath;
            this.sourceType = sourceType;
            return Status.OK;
        }

        public int stopParser() => Status.OK;
        public int SaveLiveGraph(string file) => Status.OK;
        public int SetEmpiaAESStatus(bool on) { aes = on; return Status.OK; }

        public int setDVBCType(bool isDVBC) { dvbc = isDVBC; return Status.OK; }
        public int setDVBSType(int type) { dvbsType = type; return Status.OK; }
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

        public int getSignalPresent(ref bool present) { present = true; return Status.OK; }

        public int getSignalStatistics(ref int strength, ref int quality, ref bool present, ref bool locked)
        {
            strength = quality = 100;
            present = locked = true;
            return Status.OK;
        }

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
        public int setCapturePID(int pid) { capturePIDs.Add(pid); return Status.OK; }
        public int resetCapturePID() { capturePIDs.Clear(); return Status.OK; }

        public int setMultiViewFormat(uint view, VideoFormat[] formats) { multiViewFormats = formats; return Status.OK; }
        public int setLRmode(int mode) { lrMode = mode; return Status.OK; }
        public int getLRmode(ref int mode) { mode = lrMode; return Status.OK; }

        public int startTSStream() { tsStream = true; return Status.OK; }
        public int stopTSStream() { tsStream = false; return Status.OK; }

        public int startRTMPUpload(int bitrate, int flag, int width, int height, int framerate, string url, string streamKey) =>
            rtmp.Start(url, streamKey);

        public int getRTMPStatus() => rtmp.State;
    }
}
