using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Net.NetworkInformation;
using System.Management;
using System.Security.Cryptography;
using System.Windows.Forms;
using TiVMEPlayer;
using KW.DeviceInfo;
using DShowNET;
using KW.TVSDK.AnalogTV;
using KW.TVSDK.DigitalTV.DVBT;
using KW.TVSDK.DigitalTV.DVBT2;
using KW.TVSDK.DigitalTV.ATSC;
using KW.TVSDK.MediaPlayer;
using TalviVel.ScheduleRecording;
using KW.SDK.Update;
using KW.SDK.UpdateFW;
using KW.SDK.XmlConfig;
using KWEvent;
using KWADTools;
using TalviVel.DistributeFramework;
using TalviVel.DistributeFramework.ChannelConfig;
using TalviVel.GC.MheV3;
using TalviVel.GC.DigitalType;
using TalviVel.GC.CustomType;
using Message;
using MPEG_SI_Service;
using CSMPEG_SI_Service.Tools;
using CSMPEG_SI_Service.Tools.DVBTable;
using CSMPEG_SI_Service.Tools.Enum;
using CSMPEG_SI_Service.Tools.DVBTable.SDT;
using System.Text.RegularExpressions;

using Drawing = System.Drawing;
using KW.TvConfig;
using TVPanel.Menu.MenuCtl;
using EPG_SI_Service;

namespace VelneBex
{
    public partial class STVForm : Form
    {
        /// <summary>
        /// Program guide entries are keyed first by one int, then by another. The tables are
        /// static, so every form instance shares one cache, and SortedDictionary keeps both levels
        /// in ascending key order.
        /// </summary>
        public static SortedDictionary<int, SortedDictionary<int, EPG_DATA>> EPGData = new SortedDictionary<int, SortedDictionary<int, EPG_DATA>>();
        /// <summary>
        /// Uses the same two-level int keys as EPGData, but stores an int status per entry instead
        /// of guide data.
        /// </summary>
        public static SortedDictionary<int, SortedDictionary<int, int>> EPGDataStatus = new SortedDictionary<int, SortedDictionary<int, int>>();
        /// <summary>
        /// Static and not volatile, so one form instance can see a value set by another.
        /// </summary>
        public static bool isWriteFileFinish = false;

        /// <summary>
        /// The explicit numbers keep each mode stable if values are stored or compared as ints.
        /// </summary>
        public enum eSTVStatus
        {
            Live = 0,
            Capture = 1,
            ChannelPreview = 2,
            TimeShifting = 3,
            Snapshot = 4,
            Teletext = 5,
            Subtitle = 6,
            EPG = 7,
            MultiView = 8
        }

        /// <summary>
        /// This is a value type, so copying it shares the CAKey array reference rather than the
        /// descriptors.
        /// </summary>
        public struct CAVideo
        {
            public int VID;
            public int Count;
            public CADescriptor[] CAKey;
        }

        public struct CAAudio
        {
            public int AID;
            public int Count;
            public CADescriptor[] CAKey;
        }
        public struct CADescriptor
        {
            public int CASyestmID;
            public int CAPID;
            public int length;
            public int[] KeyNumber;
        }
    }
}
