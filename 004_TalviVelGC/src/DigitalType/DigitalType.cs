using System;
using System.Collections.Generic;

namespace TalviVel.GC.DigitalType
{
    // Digital SDK data types (DVB-T/T2, ISDB-T, DVB-C, DVB-S): what a scan reports and what a
    // tune, capture or EPG callback hands over.

    public class VideoInfo
    {
        public int PID;     //video PID, 0 = no video (radio service)
        public int Type;    //video stream type, as the channel list keeps it
    }

    public class AudioInfo
    {
        public int Type;         //audio stream type
        public int PID;          //audio PID
        public string Descript;  //language / description

        public AudioInfo(int type, int pid, string descript)
        {
            Type = type;
            PID = pid;
            Descript = descript;
        }
    }

    /// <summary>
    /// One program (service): filled by a scan, or filled by the caller before a tune.
    /// </summary>
    public class DVBTCHInfo
    {
        public int Frequency;
        public int Bandwidth;
        public int PLPID;
        public int PMTPID;
        public int ServiceID;
        public int LCN;                     //Logic Channel Number
        public int TeletextPID;
        public int SubtitlePID;
        public string CHName = string.Empty;
        public string CHName2nd = string.Empty;
        public string ProviderName = string.Empty;
        public string ProviderName2nd = string.Empty;
        public int ProvideName2ndCodepage;  //ISDB-T parser: 10000 opens a pass, 20000 closes it
        public List<bool> CHState = new List<bool>();   //indexed by Constant.ChannelState
        public VideoInfo Video = new VideoInfo();
        public List<AudioInfo> Audio = new List<AudioInfo>();
        public int CurrentAudioIndex;
    }

    public class EPG_DATA
    {
        public uint ProgramNumber;
        public uint EventID;
        public string EventTitle = string.Empty;
        public string EventText = string.Empty;
        public string EventTitle2nd = string.Empty;
        public string EventText2nd = string.Empty;
        public uint EventTitle2ndCodepage;
        public uint EventText2ndCodepage;
        public string LocalDate = string.Empty;   //start date
        public string LocalTime = string.Empty;   //start time
        public string DurTime = string.Empty;     //duration hh:mm:ss
    }

    public class ISDBT_SUBTITLE
    {
        public string SubtitleData = string.Empty;
        public int Color;
        public bool bFinish;
    }

    public delegate void EPGCallback(EPG_DATA data);
    public delegate void ISDBT_PARSERCallback(DVBTCHInfo data);
    public delegate void ISDBT_SUBTITLECallback(ISDBT_SUBTITLE data);
    /// <summary>
    /// The analog MessageCall takes a UInt32 cmd and this one takes an int, so one delegate cannot
    /// stand in for the other.
    /// </summary>
    public delegate void MessageCall(int nIndex, int cmd);

    public class Constant
    {
        /// <summary>
        /// These values index DVBTCHInfo.CHState, which starts empty. Reading IsScrambled needs at
        /// least two entries, or it throws ArgumentOutOfRangeException.
        /// </summary>
        public enum ChannelState
        {
            IsRadio = 0,
            IsScrambled = 1,
        }
    }

    /// <summary>
    /// No member has the value 1.
    /// </summary>
    public enum CaptureType
    {
        AV_BOTH = 0,
        ONLY_AUDIO = 2,
        RealTime = 3,       //WMV stream, no file
    }

    public enum CaptureFormat
    {
        MPEG2_TS = 0,
        MPEG2_PS = 1,
        WMV = 2,
        EVR = 3,
    }

    /// <summary>
    /// Cast from the channel list's VideoType (1 MPEG-2, 2 H.264).
    /// </summary>
    public enum VideoFormat
    {
        NONE = 0,
        /// <summary>
        /// Only 0 and 1 are named. A VideoType of 2 cast here is still a valid value, and its
        /// ToString gives "2".
        /// </summary>
        MPEG2_MAIN = 1,
    }

    /// <summary>
    /// Compared with the channel list's int VideoType: a radio service has no video type.
    /// </summary>
    public static class VideoType
    {
        /// <summary>
        /// This equals VideoFormat.NONE, so a radio service casts to NONE.
        /// </summary>
        public const int Radio = 0;
    }

    /// <summary>
    /// DEFAULT takes 0 here, which pushes VMR9 to 3 and EVR to 4. Map these from the other renderer
    /// enums by name.
    /// </summary>
    public enum VideoRendererType
    {
        DEFAULT = 0,
        VR = 1,
        VMR7 = 2,
        VMR9 = 3,
        EVR = 4,
        NON = 5,    //no renderer: video and audio out on a separate window
    }

    public enum CountryID
    {
        Japan = 81,
    }

    public enum CODEPAGE
    {
        /// <summary>
        /// The value is the code page number itself.
        /// </summary>
        MS950 = 950,
    }
}
