// Stand-in (not the vendor's code) for TalviVel.GC.AnalogCapture, the capture-card (composite,
// S-Video, YPbPr, HDMI/SDI) driver layer that CaptureTVForm drives. It keeps what it is told (source,
// resolution, renderer, video and audio settings, USB mode, recording and time-shift state) and gives
// it back, and reports success; there is no picture or sound: only the members the project calls.
using System.Collections.Generic;
using TalviVel.GC.AnalogType;

namespace TalviVel.GC
{
    public class AnalogCapture : AnalogVideoDevice
    {
        bool tsEnabled, connectedToPC, hdmiAudio;
        int source, usbMode, quality, downScaleWidth, downScaleHeight, downScaleRate;
        readonly Dictionary<int, int> gpio = new Dictionary<int, int>();
        readonly Dictionary<int, string> specialFilters = new Dictionary<int, string>();

        public AnalogCapture(FilterInfo info, string lineInFilterName, int lineInInput)
            : base(info, lineInFilterName, lineInInput)
        {
        }

        public int enableTS() { tsEnabled = true; return Status.OK; }

        public int getResolution(Resolution resolution) => CopyResolution(resolution);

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
    }
}
