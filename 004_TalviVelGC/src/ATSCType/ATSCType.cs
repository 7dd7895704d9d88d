using System;
using System.Collections.Generic;

namespace TalviVel.GC.ATSCType
{
    // ATSC / ClearQAM SDK data types: what a scan reports and what a tune, capture or EPG
    // callback hands over.

    public class VideoInfo
    {
        public int PID;     //video PID, 0 = no video
        public int Type;    //video stream type, as the channel list keeps it
    }

    public class AudioInfo
    {
        public int Type;
        public int PID;
        public string Descript;

        public AudioInfo(int type, int pid, string descript)
        {
            Type = type;
            PID = pid;
            Descript = descript;
        }
    }

    public class ATSCCHInfo
    {
        public int Frequency;
        public int Bandwidth;
        public int Modulation;
        public int PMTPID;
        public int SourceID;
        public string CHName = string.Empty;
        public List<bool> CHState = new List<bool>();   //indexed as DigitalType.Constant.ChannelState
        public VideoInfo Video = new VideoInfo();
        public List<AudioInfo> Audio = new List<AudioInfo>();
        public int CurrentAudioIndex;
    }

    public class EPG_DATA
    {
        public uint SourceID;
        public uint EventID;
        public string ChannelDescriptor = string.Empty;  //event title
        public string LocalDate = string.Empty;
        public string LocalTime = string.Empty;
        public string DurTime = string.Empty;
    }

    public delegate void EPGCallback(EPG_DATA data);

    public enum CaptureType
    {
        All = 0,
    }

    public enum VideoFormat
    {
        NONE = 0,
    }

    public enum VideoRendererType
    {
        Overlay = 0,
        VMR9 = 1,
        VMR9Windowless = 2,
        EVR = 3,
        NON = 4,
    }

    /// <summary>
    /// The renderer choice as the registry value "VMRType" keeps it.
    /// </summary>
    public enum VMRtype
    {
        OVERLAY = 0,
        VMR9 = 1,
        VMR9Windowless = 2,
        EVR = 3,
    }

    /// <summary>
    /// Same numbers as DeviceInfo.DigitalDevInfo.SourceType (1 DVB-T, 2 DVB-S, 3 ATSC, 6 DVB-C).
    /// </summary>
    public enum SourceType
    {
        ATSC = 3,
    }

    public enum DeviceModel
    {
        Empia2880 = 0,
        FusionHDTV5RTD = 1,
    }

    public enum USBTVW_DeviceType
    {
    }
}
