using System.Collections.Generic;

namespace ScheduledRecording {
    /// <summary>
    /// The whole schedule file: its three header settings and the items.
    /// </summary>
    public class RecordingItemInfo {
        public List<RecordItem> ItemInfo;
        public bool UseDateTimeFormatFileName;
        public string CapturePathFileName;
        public NetworkLib.RestartOptions RecordEndOption;
    }
}
