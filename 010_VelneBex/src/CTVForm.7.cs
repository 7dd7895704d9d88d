using System.Collections.Generic;
using System.Resources;
using System.Windows;
using System.Windows.Forms;
using KW.ConvertClass;
using KW.UTILITY;
using TalviVel.GC.DigitalType;
using VelneBex.Channel;

namespace VelneBex
{
    public partial class CTVForm : Form
    {
        /// <summary>
        /// Static, so every form shares these stores; SortedDictionary enumerates both outer and
        /// inner keys in ascending order.
        /// </summary>
        public static SortedDictionary<int, SortedDictionary<int, EPG_DATA>> EPGData = new SortedDictionary<int, SortedDictionary<int, EPG_DATA>>();
        public static SortedDictionary<int, SortedDictionary<int, int>> EPGDataStatus = new SortedDictionary<int, SortedDictionary<int, int>>();

        public enum eDVBCStatus
        {
            /// <summary>
            /// Later members count up from Live, so MultiView is 8.
            /// </summary>
            Live = 0,
            Capture,
            ChannelPreview,
            TimeShifting,
            Snapshot,
            Teletext,
            Subtitle,
            EPG,
            MultiView
        };
    }
}
