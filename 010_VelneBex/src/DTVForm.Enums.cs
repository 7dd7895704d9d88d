//==============================================================================
//
//  File:         DTVForm.cs
//  Description:  DTVForm UI
//  Language:     C# 
//  
//
//==============================================================================
using System.Drawing;
using System.Windows.Forms;
using TalviVel.GC.DigitalType;
using TalviVelUtility;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows.Controls;
using System.IO;
using System.ComponentModel;
using System.Text.RegularExpressions;
#if SerchChannelNow
using ChannelConfig;
#endif


namespace VelneBex
{
    public partial class DTVForm : System.Windows.Forms.Form
    {
        public enum eDTVStatus
        {
            Live,
            Capture,
            ChannelPreview,
            TimeShifting,
            Snapshot,
            Teletext,
            Subtitle,
            EPG,
            MultiView,
            Stream
        }


        //epg info
        public static SortedDictionary<int, SortedDictionary<int, EPG_DATA>> EPGData = new SortedDictionary<int, SortedDictionary<int, EPG_DATA>>();
        public static SortedDictionary<int, SortedDictionary<int, int>> EPGDataStatus = new SortedDictionary<int, SortedDictionary<int, int>>();
        public static int epgindex = 0;


        public static bool isCheckChannelInfo = false;
        public static DVBTCHInfo[] oneSeqInfo = new DVBTCHInfo[10];
        public static DVBTCHInfo[] FullSeqInfo = new DVBTCHInfo[160];
        public static bool isRightChannelInfo = false;

        //Switch Channel flag !!
        public static bool isSwitchChannel = false;

        //ISDBT Subtitle Color Count !!
        public static int ISDBT_Subtitle_Color = 7;
        //ISDBT first tile Color Count !!
        public static bool isLineFinish = true;
        public static int Subtitle_FirstLine_Color = 7;

        //ISDBT get Message !!
        public static bool getMessage = false;
    }
}
