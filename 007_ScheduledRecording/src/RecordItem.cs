/*
 * Holds one scheduled recording's settings as public mutable fields: capture device and tuner,
 * time window, channel, and video and audio format choices. With no methods or validation, callers
 * fill and read the fields directly.
 */
using System;
using System.Timers;

namespace ScheduledRecording {
    public class RecordItem {
        public int ItemIndex;
        public string CaptureDeviceName;
        public string CaptureDevicePath;
        public int TunerIndex;
        public DateTime StartTime;
        public DateTime StopTime;
        /// <summary>
        /// Stored separately; nothing in this class keeps it equal to StopTime minus StartTime.
        /// </summary>
        public TimeSpan Duration;
        public CaptureSource CaptureSourceType;
        public int ChannelIndex;
        public string ChannelName;
        public CaptureProfileFormat RecordingFormatIndex;
        public DigitalCaptureFormat DigitalFormatIndex;
        public int CaptureWidth;
        public int CaptureHeight;
        public CaptureQuality RecordingQualityIndex;
        public int BitRate;
        public int FrameRateIndex;
        public CaptureAudioOption AudioIndex;
        public CaptureSAPOption SAPIndex;
        public RecordRule RuleCode;
        public bool IsSilentMode;
        public string AudioFormat;
        public string Scan;
        public string Ratio; 
    }
}
