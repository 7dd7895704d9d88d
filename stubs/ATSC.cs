// Stand-in (not the vendor's code) for TalviVel.GC.ATSC, the ATSC / ClearQAM tuner driver layer that
// ZALRIMEXForm (the ATSC viewer), its multi-view panes and the scan screens drive. It keeps what it is
// told (frequency, modulation, program, audio, renderer, colours, recording and time-shift state,
// multi-view programs) and gives it back, and reports success and a locked signal. It finds no
// programs, sends no EPG and has no picture or sound: only the members the project calls.
using TalviVel.GC.ATSCType;

namespace TalviVel.GC
{
    public class ATSC : DigitalDevice<ATSCCHInfo, VideoFormat, VideoRendererType>
    {
        DeviceModel model;
        int modulation;
        AudioInfo audio;
        EPGCallback epgCallback;
        bool epg, closeCaption;

        public ATSC() : base(VideoRendererType.VMR9)
        {
        }

        public int init(string sourcePath, string receiverPath, DeviceModel model)
        {
            this.sourcePath = sourcePath;
            this.receiverPath = receiverPath;
            this.model = model;
            return Status.OK;
        }

        public int setModulation(int modulation) { this.modulation = modulation; return Status.OK; }
        public int setAudio(AudioInfo info) { audio = info; return Status.OK; }
        public int regEPGCallback(EPGCallback callback) { epgCallback = callback; return Status.OK; }
        public int setEPGStatus(bool on) { epg = on; return Status.OK; }
        public int setCloseCaptionStatus(bool on) { closeCaption = on; return Status.OK; }

        public int startCapture(string file, bool transportStream, CaptureType type) => capture.Start(file);
    }
}
