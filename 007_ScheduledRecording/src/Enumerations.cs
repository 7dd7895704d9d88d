/*
 * Declares the enums that describe one scheduled recording: the input, the output format, the
 * quality, the audio and SAP choice, and the weekdays that repeat it. Members without an explicit
 * number count up from 0 in declaration order. An alias set to another member shares that member's
 * number, so Enum.Parse of either name gives the same value. ToString on such a value may return
 * either name, and that name still parses back to the same number.
 */
using System;

namespace ScheduledRecording {
    // The schedule file stores these by name (ToString) and reads them back by name. Where the
    // callers (006, 010) name one value differently, the other name is an alias with the same number.

    public enum CaptureSource {
        /// <summary>
        /// TVAntenna is 0 and VGA is 16. The aliases sit on ATSC (5), DVBT (6) and DVBC (7).
        /// </summary>
        TVAntenna, TVCable, Composite, SVideo, FM, ATSC, DVBT, DVBC, DVBS, YPbPr, SerialDigital,
        HDMI, HDMI_A, HDMI_B, HDMI_C, HDMI_D, VGA,
        AirDigital = ATSC, Digital = DVBT, Digital_TV = DVBC
    }

    public enum CaptureProfileFormat {
        MPEG1, MPEG2, AVI, VCD, DVD, DivX, Xvid, MPEG4, MPEG4_PSP, MPEG4_iPod,
        H264, H264_PSP_LOW, H264_PSP_LOW_169, H264_PSP_HIGH, H264_PSP_HIGH_169,
        H264_iPod_LOW, H264_iPod_LOW_169, H264_iPod_HIGH, H264_iPod_HIGH_169,
        H264_iPhone_LOW, H264_iPhone_LOW_169, H264_iPhone_HIGH, H264_iPhone_HIGH_169,
        H264_iPad_LOW, H264_iPad_LOW_169, H264_iPad_HIGH, H264_iPad_HIGH_169,
        WAVE, WMA, AAC, WMV, NONE, TS, Original, Profile, DVR_MS,
        MPEG2_TS = TS
    }

    public enum DigitalCaptureFormat {
        NONE, PS, TS,
        MPEG2PS = PS, MPEG2_PS = PS, MPG2 = PS, Replay = PS,
        MPEG2TS = TS, MPEG2_TS = TS
    }

    public enum CaptureQuality {
        /// <summary>
        /// Normal is 3, so Default and Standard both read back as 3; Highest is 6, shared by
        /// SameAsInput and Source.
        /// </summary>
        Fastest, Faster, Fast, Normal, High, Higher, Highest,
        Default = Normal, Standard = Normal, SameAsInput = Highest, Source = Highest
    }

    public enum CaptureAudioOption {
        AudioNormal, AudioOnly, NoAudio, Stereo, Mono, SAP,
        Original = AudioNormal, None = AudioNormal
    }

    public enum CaptureSAPOption {
        Mono, SAP, Stereo,
        Original = Mono, None = Mono, Secondary = SAP
    }

    /// <summary>
    /// One bit a weekday; a one-time recording has none.
    /// </summary>
    [Flags]
    public enum RecordRule {
        /// <summary>
        /// The composites are OR-ed bits: Monday to Friday is 2+4+8+16+32 = 62, Saturday and Sunday
        /// is 64+1 = 65, and Everyday is 127.
        /// </summary>
        Only_Once = 0,
        Every_Sunday = 1, Every_Monday = 2, Every_Tuesday = 4, Every_Wednesday = 8,
        Every_Thursday = 16, Every_Friday = 32, Every_Saturday = 64,
        Every_Monday_to_Thursday = Every_Monday | Every_Tuesday | Every_Wednesday | Every_Thursday,
        Every_Monday_to_Friday = Every_Monday_to_Thursday | Every_Friday,
        Every_Monday_to_Saturday = Every_Monday_to_Friday | Every_Saturday,
        Every_Saturday_and_Suday = Every_Saturday | Every_Sunday,
        Everyday = Every_Monday_to_Saturday | Every_Sunday,
        Once = Only_Once, None = Only_Once, SPOnly = Only_Once, WaitTillStop = Only_Once,
        Sunday = Every_Sunday, Monday = Every_Monday, Tuesday = Every_Tuesday, Wednesday = Every_Wednesday,
        Thursday = Every_Thursday, Friday = Every_Friday, Saturday = Every_Saturday, All = Everyday
    }
}
