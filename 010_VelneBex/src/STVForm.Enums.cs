/*
 * Holds guide tables and a flag shared by every STVForm instance, a mode enumeration and plain
 * data structs for conditional-access descriptors.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TalviVel.GC.DigitalType;


namespace VelneBex
{
    public partial class STVForm : Form
    {
        /// <summary>
        /// Two levels of int keys, each enumerated in ascending order.
        /// </summary>
        public static SortedDictionary<int, SortedDictionary<int, EPG_DATA>> EPGData = new SortedDictionary<int, SortedDictionary<int, EPG_DATA>>();
        /// <summary>
        /// Uses the same two-level int key layout as EPGData, but stores an int per entry.
        /// </summary>
        public static SortedDictionary<int, SortedDictionary<int, int>> EPGDataStatus = new SortedDictionary<int, SortedDictionary<int, int>>();
        /// <summary>
        /// Starts false, and nothing here sets it.
        /// </summary>
        public static bool isWriteFileFinish = false;

        /// <summary>
        /// Fixed values 0 to 8 keep int casts stable.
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
        /// Count is a separate field, so it is not bound to CAKey's actual length.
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
