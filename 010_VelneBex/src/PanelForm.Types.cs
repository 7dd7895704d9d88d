namespace VelneBex
{
    using System.Collections.Generic;
    using DeviceInfo;

    /// <summary>
    /// The types that the viewers, setup screens and lists use as PanelForm.X.
    /// </summary>
    public partial class PanelForm
    {
        /// <summary>Capture formats of the record menus (the menu items map them to the SDK's formats).</summary>
        public enum CaptureFormatList
        {
            MPEG1, VCD, MPEG2, DVD, AVI, DivX, Xvid, MPEG4, MPEG4_PSP, MPEG4_iPod, H264,
            H264_PSP_LOW, H264_PSP_LOW_169, H264_iPod_LOW, H264_iPod_LOW_169,
            H264_PSP_HIGH, H264_PSP_HIGH_169, H264_iPod_HIGH, H264_iPod_HIGH_169,
            H264_iPhone_LOW, H264_iPhone_LOW_169, H264_iPhone_HIGH, H264_iPhone_HIGH_169,
            H264_iPad_LOW, H264_iPad_LOW_169, H264_iPad_HIGH, H264_iPad_HIGH_169,
            WMV, WMVStream, WMA, WAVE, AAC, M101, M102
        }

        /// <summary>Capture sizes; the stored "CaptureResolution" index 0..10 follows this order.</summary>
        public enum eResolution
        {
            Resolution_720x576, Resolution_720x480, Resolution_640x480, Resolution_352x288, Resolution_352x240,
            Resolution_320x240, Resolution_480x272, Resolution_720x416, Resolution_320x180, Resolution_480x368,
            Resolution_640x368, Resolution_864x480, Resolution_1024x576
        }

        /// <summary>"ChannelPreview Type" in the registry: 0 cycle, 1 L, 2 3x3, 3 4x4, 4 5x5.</summary>
        public enum ChannelPreviewType { CycleType = 0, LType = 1, x3 = 2, _3x3 = 2, x4 = 3, x5 = 4 }

        /// <summary>"ChannelPreview Interval" in the registry (default 1 = 5 seconds).</summary>
        public enum ChannelPreviewSecond { Sec3 = 0, Sec5 = 1, Sec10 = 2, Sec15 = 3, Sec30 = 4 }

        /// <summary>Digital standards; DVBT, DVBS and DVBC carry the device's SourceType codes (1, 2, 6).</summary>
        public enum DigitalSourceType { DVBT = 1, DVBS = 2, DVBC = 6, DMB_TH = 8, ISDB_T_1_SEQ = 9, Realtek_ISDBT_1Seq = 10 }

        /// <summary>EPG views: 0 graph, 1 list.</summary>
        public enum EPGShowType { Graph = 0, List = 1, Table = 2 }

        /// <summary>Snapshot file formats in the order of the snapshot setup combo.</summary>
        public enum ImageFormat { BMP, JPG, PNG, TIFF }

        /// <summary>What a digital viewer streams out.</summary>
        public enum StreamMode { None, TS, WMV }

        /// <summary>A row of the channel list window.</summary>
        public class ChannelListData
        {
            public int IndexNum { get; set; }
            public bool IsScrambled { get; set; }
            public bool IsRadio { get; set; }
            public bool BeFavorite { get; set; }
            public string CHName { get; set; }
            public long Freq { get; set; }
        }

        /// <summary>A channel row of the EPG windows.</summary>
        public class EPGChannelData
        {
            public int Index { get; set; }
            public string ChannelName { get; set; }
        }

        /// <summary>A programme row of the EPG windows.</summary>
        public class EPGProgramData
        {
            public string Time { get; set; }
            public string ProgramName { get; set; }
            public string Description { get; set; }
        }

        /// <summary>The number of devices found.</summary>
        public class DeviceCount
        {
            public int TotalDeviceCount;
        }

        /// <summary>One device: its name and the analog and digital parts found for it.</summary>
        public class DeviceInformation
        {
            public string DevName = string.Empty;
            public int Model;
            public bool ExtraDev;
            public List<AnalogDevInfo> AnalogInfo = new List<AnalogDevInfo>();
            public List<DigitalDevInfo> DigitalInfo = new List<DigitalDevInfo>();
        }

        /// <summary>Chip and model flags of one device.</summary>
        public class DeviceFlags
        {
            public DigitalSourceType dSourceType = DigitalSourceType.DVBT;
            public bool DMB_TH2, is1Seq, HDMICaptureCard, E390, IsRealtek, isUTH5x, isRTKDVBC, isHSUsbmode, RDS,
                NXP_DVBS, Conexant, isNXP7160, NXP_7231, CACI_DVBS, AES, isNXP713x, is23888, UB403, EmpiaATSC, EMPIA_DVBS;
        }

        /// <summary>The viewers open on one device, one slot per tuner.</summary>
        public class DeviceForms
        {
            public ATVForm[] ATVForm;
            public DTVForm[] DTVForm;
            public ZALRIMEXForm[] ATSCForm;
            public CTVForm[] CTVForm;
            public STVForm[] STVForm;
            public FMForm[] FMForm;
            public CaptureTVForm[] CaptureTVForm;

            public DeviceForms(int tuners)
            {
                ATVForm = new ATVForm[tuners];
                DTVForm = new DTVForm[tuners];
                ATSCForm = new ZALRIMEXForm[tuners];
                CTVForm = new CTVForm[tuners];
                STVForm = new STVForm[tuners];
                FMForm = new FMForm[tuners];
                CaptureTVForm = new CaptureTVForm[tuners];
            }
        }
    }
}
