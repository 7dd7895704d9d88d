/*
 * Defines named integer codes for tuner settings (code rate, modulation, pilot, polarisation,
 * roll-off), for audio modes and analogue TV standards, and for picture ratio and digital audio
 * and video codec choices. Most of the tuner enums use the BDA names shown in their comments. They
 * hold no logic and no shared state.
 */
namespace ChannelConfig
{
  #region BDA enums
  #region BDA_AUDIO_MODE enum
  // BDA_AUDIO_MODE
  public enum TVAudioMode
  {
    /// <summary>
    /// Each member is a single distinct bit, so values can be combined with bitwise OR, but without
    /// a Flags attribute a combined value prints as a number, not as names, and zero has no name.
    /// </summary>
    Mono = 0x0001, // BDA_AUDIO_MONO
    AudioStereo = 0x0002, // BDA_AUDIO_STEREO
    DualA = 0x0010, // BDA_AUDIO_SAP,		// DIFFERENCE	Changed since it doesn't make sense to have Sap and Dual Mono in the same enum
    DualB = 0x0020, // BDA_AUDIO_LANG_A
    DualC = 0x0040, // BDA_AUDIO_LANG_B
  }
  #endregion

  #region BDA_BINARY_CONVOLUTION_CODE_RATE enum
  // BDA_BINARY_CONVOLUTION_CODE_RATE
  public enum BinaryConvolutionCodeRate
  {
    /// <summary>
    /// NOT_SET (-1) and NOT_DEFINED (0) sit below the real rates, and MAX is one past the last real
    /// member, so a valid rate satisfies 0 &lt; value &lt; MAX.
    /// </summary>
    BDA_BCC_RATE_NOT_SET = -1,
    BDA_BCC_RATE_NOT_DEFINED = 0,
    BDA_BCC_RATE_1_2 = 1,
    BDA_BCC_RATE_2_3 = 2,
    BDA_BCC_RATE_3_4 = 3,
    /// <summary>
    /// Numeric order does not follow rate size: casting 4 gives 3/5, which falls between 3/4 (3)
    /// and 4/5 (5), so comparing values does not compare rates.
    /// </summary>
    BDA_BCC_RATE_3_5 = 4,
    BDA_BCC_RATE_4_5 = 5,
    BDA_BCC_RATE_5_6 = 6,
    BDA_BCC_RATE_5_11 = 7,
    BDA_BCC_RATE_7_8 = 8,
    BDA_BCC_RATE_1_4 = 9,
    BDA_BCC_RATE_1_3 = 10,
    BDA_BCC_RATE_2_5 = 11,
    BDA_BCC_RATE_6_7 = 12,
    BDA_BCC_RATE_8_9 = 13,
    BDA_BCC_RATE_9_10 = 14,
    BDA_BCC_RATE_MAX = 15,
  }
  #endregion

  #region BDA_MODULATION_TYPE enum
  // BDA_MODULATION_TYPE
  public enum ModulationType
  {
    BDA_MOD_NOT_SET = -1,
    BDA_MOD_NOT_DEFINED = 0,
    BDA_MOD_16QAM = 1,
    BDA_MOD_32QAM = 2,
    BDA_MOD_64QAM = 3,
    BDA_MOD_80QAM = 4,
    BDA_MOD_96QAM = 5,
    BDA_MOD_112QAM = 6,
    BDA_MOD_128QAM = 7,
    BDA_MOD_160QAM = 8,
    BDA_MOD_192QAM = 9,
    BDA_MOD_224QAM = 10,
    BDA_MOD_256QAM = 11,
    BDA_MOD_320QAM = 12,
    BDA_MOD_384QAM = 13,
    BDA_MOD_448QAM = 14,
    BDA_MOD_512QAM = 15,
    BDA_MOD_640QAM = 16,
    BDA_MOD_768QAM = 17,
    BDA_MOD_896QAM = 18,
    BDA_MOD_1024QAM = 19,
    BDA_MOD_QPSK = 20,
    BDA_MOD_BPSK = 21,
    BDA_MOD_OQPSK = 22,
    BDA_MOD_8VSB = 23,
    BDA_MOD_16VSB = 24,
    BDA_MOD_ANALOG_AMPLITUDE = 25,
    BDA_MOD_ANALOG_FREQUENCY = 26,
    BDA_MOD_8PSK = 27,
    BDA_MOD_RF = 28,
    BDA_MOD_16APSK = 29,
    BDA_MOD_32APSK = 30,
    BDA_MOD_NBC_QPSK = 31,
    BDA_MOD_NBC_8PSK = 32,
    BDA_MOD_DIRECTV = 33,
    /// <summary>
    /// MAX (34) is one past BDA_MOD_DIRECTV (33), the last real modulation.
    /// </summary>
    BDA_MOD_MAX = 34,
  }
  #endregion

  #region BDA_PILOT enum
  // BDA_PILOT
  public enum Pilot
  {
    BDA_PILOT_NOT_SET = -1,
    BDA_PILOT_NOT_DEFINED = 0,
    BDA_PILOT_OFF = 1,
    BDA_PILOT_ON = 2,
    BDA_PILOT_MAX = 3,
  }
  #endregion

  #region BDA_POLARISATION enum
  // BDA_POLARISATION
  public enum Polarisation
  {
    BDA_POLARISATION_NOT_SET = -1,
    BDA_POLARISATION_NOT_DEFINED = 0,
    BDA_POLARISATION_LINEAR_H = 1,
    BDA_POLARISATION_LINEAR_V = 2,
    BDA_POLARISATION_CIRCULAR_L = 3,
    BDA_POLARISATION_CIRCULAR_R = 4,
    BDA_POLARISATION_MAX = 5,
  }
  #endregion

  #region BDA_ROLL_OFF enum
  // BDA_ROLL_OFF
  public enum RollOff
  {
    BDA_ROLL_OFF_NOT_SET = -1,
    BDA_ROLL_OFF_NOT_DEFINED = 0,
    BDA_ROLL_OFF_20 = 1,
    BDA_ROLL_OFF_25 = 2,
    BDA_ROLL_OFF_35 = 3,
    BDA_ROLL_OFF_MAX = 4,
  }
  #endregion

  #region TV Standard enum
  public enum TVStandard
  {
    VIDEO_NONE = 0,
    NTSC_M = 0x1,          // United States
    NTSC_M_J = 0x2,          // Japan
    PAL_BG = 0x10,         // Australia
    PAL_DK = 0x20,
    PAL_I = 0x100,
    PAL_M = 0x200,
    PAL_N = 0x400,
    PAL_60 = 0x800,
    SECAM_B = 0x1000,
    SECAM_D = 0x2000,
    SECAM_G = 0x4000,
    SECAM_K = 0x10000,
    SECAM_L = 0x40000,

    /// <summary>
    /// These two reuse the values of SECAM_B and SECAM_D, so they are equal to them and ToString on
    /// 0x1000 or 0x2000 may return either name.
    /// </summary>
    SECAM_BG = 0x1000,
    SECAM_DK = 0x2000,
  }
  #endregion
  #endregion

  public enum RatioType
  {
    /// <summary>
    /// Numbering starts at 1, so a default RatioType is 0, which matches no member.
    /// </summary>
    Keep = 1,
    Free = 2,
    FourThree = 3,
    Sixteen = 4,
  }

  public enum DigitalAudioType
  {
    MPEG2 = 0x01,
    AC3 = 0x02,
    AAC = 0x03,
    LATM = 0x04,
  }

  public enum DigitalVideoType
  {
    /// <summary>
    /// MPEG2 is 1 here and in DigitalAudioType, but the two types need an explicit cast to convert.
    /// </summary>
    MPEG2 = 0x01,
    H264 = 0x02,
  }
}
