// Stand-in (not the vendor's code) for the enums of the KW TV SDK that the project names (the wizard's
// satellite list, the remote-control source switch, the setup page's mute calls): only the members
// used. Their numbers are the ones the project's own code uses for the same values (the satellite
// list of SetupSetupForm.FrequencyLists.cs, DigitalDevInfo.SourceType, the viewers' Mute(int)).
namespace KW.TVSDK.AnalogTV
{
    /// <summary>The viewers' Mute(int): above 0 mutes, below 0 unmutes.</summary>
    public enum VideoMute
    {
        OFF = -1,
        ON = 1,
    }
}

namespace KW.TVSDK.DigitalTV
{
    /// <summary>DigitalDevInfo.SourceType numbers.</summary>
    public enum KWDigitalType
    {
        DVBT = 1,
        DVBS = 2,
        DVBS_2 = 2,     // a DVB-S2 tuner is opened as DVB-S (SourceType 2) everywhere else
        ATSC = 3,
        DVBC = 6,
    }

    public enum eDTV_SourceType
    {
        SRC_DVBT = 1,
        SRC_DVBS = 2,
        SRC_ATSC = 3,
        SRC_DVBC = 6,
        SRC_ISDBT = 7,  // opened as DVB-T (SourceType 1 or 7)
    }
}

namespace KW.TVSDK.DigitalTV.Utility
{
    public enum KWPolarType
    {
        HORIZONTAL = 1,
        VERTICAL = 2,
        LEFT_CIRCULAR = 3,
        RIGHT_CIRCULAR = 4,
    }

    public enum TvFecRate
    {
        FEC_1_2 = 1,
        FEC_2_3 = 2,
        FEC_3_4 = 3,
        FEC_3_5 = 4,
        FEC_4_5 = 5,
        FEC_5_6 = 6,
        FEC_5_11 = 7,
        FEC_7_8 = 8,
        FEC_1_4 = 9,
        FEC_1_3 = 10,
        FEC_2_5 = 11,
        FEC_6_7 = 12,
        FEC_8_9 = 13,
        FEC_9_10 = 14,
    }

    public enum TvModulation
    {
        DC_16APSK = 29,
        DC_QPSK = 31,
        DC_8PSK = 32,
    }

    /// <summary>The DVB-S2 pilot (PLP) and roll-off settings.</summary>
    public enum KWBoardcastType
    {
        TvPLPType_Off = 1,
        TvPLPType_OneOn = 2,
        TvRollOffType_20 = 1,
        TvRollOffType_25 = 2,
        TvRollOffType_35 = 3,
        TvRollOffType_Auto = 4,
    }
}
