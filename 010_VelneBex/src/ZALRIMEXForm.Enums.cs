/*
 * Static EPG maps, shared by every instance and keyed by two int levels. One holds EPG_DATA
 * entries and the other holds int status values. eATSCStatus names eight operating modes, from
 * Live to MultiView.
 */
using TalviVel.GC.ATSCType;
using System.Collections.Generic;
using System.Windows.Forms;

namespace VelneBex
{
    public partial class ZALRIMEXForm : Form
    {
        public static SortedDictionary<int, SortedDictionary<int, EPG_DATA>> EPGData = new SortedDictionary<int, SortedDictionary<int, EPG_DATA>>();
        public static SortedDictionary<int, SortedDictionary<int, int>> EPGDataStatus = new SortedDictionary<int, SortedDictionary<int, int>>();

        public enum eATSCStatus
        {
            Live,
            Capture,
            ChannelPreview,
            TimeShifting,
            Snapshot,
            CloseCaption,
            EPG,
            MultiView
        }
    }
}
