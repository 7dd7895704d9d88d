/*
 * Declares integer limits and intervals, the delegate signature for native messages, and
 * enumerations that describe an analog capture device's sources, audio and video formats, capture
 * settings and TV standards. MessageCallbacker forwards each native callback to a MessageCall
 * delegate, and the other types are plain value sets.
 */
using System;

namespace TalviVel.GC.AnalogType
{
	// Analog SDK Enumerations
    // Constants Definition
  	public enum ConstDef
	{
		/// <summary>
		/// ConstDef members are integers, and each MIN/MAX pair bounds a range: denoise 1 to 15,
		/// balance -10000 to 10000, volume -10000 to 0.
		/// </summary>
		GC_DEFAULT_DENOISE_LEVEL = 5,
		GC_FM_LOCK_INTERVAL = 300,
		GC_TV_LOCK_INTERVAL = 300,
		GC_VD_RELOCK_COUNT = 5,
		GC_VD_RELOCK_INTERVAL = 50,
		GC_DENOISE_LEVEL_MIN = 1,
		GC_DENOISE_LEVEL_MAX = 15,
		GC_AUDIO_BALANCE_MIN = (-10000),
		GC_AUDIO_BALANCE_MAX = 10000,
		GC_VOLUME_MIN = (-10000),
		GC_VOLUME_MAX = 0,
	}

    /// <summary>
    /// Its parameters match MessageCallbacker.MCDelegate, so a MessageCall sink receives the index
    /// and command unchanged.
    /// </summary>
    public delegate void MessageCall(int nIndex, UInt32 cmd);

	public enum PictureFormat
	{
		pfPNG = 0x03,
		pfJPG = 0x02,
		pfBMP = 0x01,
	}

	public enum VideoSource
	{
		vidSrcNone = 0,
		vidSrcTVTuner = 1,
		vidSrcComposite = 2,
		vidSrcSVideo = 3,
		/// <summary>
		/// No member has the value 4, so casting 4 yields a VideoSource for which Enum.IsDefined
		/// returns false.
		/// </summary>
		vidSrcYPbPr = 5,
		vidSrcSerialDigital = 6,
	}

	public enum AudioSampleRate
	{
		/// <summary>
		/// Because asrERROR is 0, a default-initialized AudioSampleRate reads as asrERROR.
		/// </summary>
		asrERROR = 0,
		asr32K = 1,
		asr44K = 2,
		asr48K = 3,
		asr88K = 4,
		asr96K = 5,
		asr176K = 6,
		asr192K = 7,
	}

	public enum CaptureType
	{
		ctNormal = 0,
		ctOnlyVideo = 1,
		ctOnlyAudio = 2,
	}

	public enum CaptureFormatType
	{
		cfpM102 = 0x03ea,
		cfpM101 = 0x03e9,
		cfpAAC = 0x66,
		cfpWMA = 0x65,
		cfpWAVE = 0x64,
		cfpWMV = 0x0e,
		cfpH264_iPod = 13,
		cfpH264_PSP = 12,
		cfpH264 = 11,
		cfpMPEG4_iPod = 10,
		cfpMPEG4_PSP = 9,
		cfpMPEG4 = 8,
		cfpXvid = 7,
		cfpDivX = 6,
		cfpAVI = 5,
		cfpDVD = 4,
		cfpMPEG2 = 3,
		cfpVCD = 2,
		cfpMPEG1 = 1,
		cfpWMVStream = 0x07d2,
		cfpTS = 0x07d3,
	}

	public enum CaptureQuality
	{
		/// <summary>
		/// The values run from cqFastest = 1 up to cqHighest = 7, so numeric comparison follows the
		/// same order.
		/// </summary>
		cqHighest = 7,
		cqHigher = 6,
		cqHigh = 5,
		cqNormal = 4,
		cqFast = 3,
		cqFaster = 2,
		cqFastest = 1,
	}

	public enum VideoRenderType
	{
		vrtOverlay = 0,
		vrtVMR7 = 1,
		vrtVMR9 = 2,
		vrtEVR = 3,
	}

	public enum FrameRate
	{
		fr25 = 0,
		fr29 = 1,
		fr30 = 2,
		fr50 = 3,
		fr60 = 4,
	}

	public enum AspectRatio
	{
		ar1_1 = 0,
		ar4_3 = 1,
		ar16_9 = 2,
	}

	public enum VideoFormat
	{
		vfNone = 0,
		vfYUY2 = 1,
		vfUYVY = 2,
		vfYVYU = 4,
    }

    public enum AnalogInputType
    {
        aitCable = 0,
        aitAntenna = 1,
    }
    
    public enum TVAudioMode
    {
        /// <summary>
        /// Each mode is a single bit, so modes combine with | and are tested with &amp;.
        /// </summary>
        tvAudioMono = 0x0001,
        tvAudioStereo = 0x0002,
        tvAudioDualA = 0x0010,
        tvAudioDualB = 0x0020,
        tvAudioDualC = 0x0040,
    }
    
    public enum SDKLayer
    {
        slSourceLayer = 1,
        slMiddleLayer = 2,
        slDisplayLayer = 3,
    }

    public enum VideoStandard
    {
        /// <summary>
        /// Most members are distinct bits, so a mask like vsPAL_BG | vsPAL_I gives 0x110.
        /// </summary>
        vsNone =      0x00000000,

        vsNTSC_M =    0x00000001,  // US                  
        vsNTSC_M_J =  0x00000002,  // Japan 
        vsNTSC_443 =  0x00000004,

        vsPAL_BG =    0x00000010,
        vsPAL_DK =    0x00000020,
        vsPAL_G =     0x00000040,
        vsPAL_H =     0x00000080,
        vsPAL_I =     0x00000100,  // Great Britain, Hong Kong
        vsPAL_M =     0x00000200,  // brazil              
        vsPAL_N =     0x00000400,  // Europe              
        vsPAL_60 =    0x00000800,  // Not available, technically
    
        vsSECAM_B =   0x00001000,
        vsSECAM_D =   0x00002000,
        vsSECAM_G =   0x00004000,
        vsSECAM_H =   0x00008000,
        vsSECAM_K =   0x00010000,
        vsSECAM_K1 =  0x00020000,
        vsSECAM_L =   0x00040000,  // France 
        /// <summary>
        /// vsSECAM_BG and vsSECAM_DK share the values of vsSECAM_B and vsSECAM_D, so ToString on
        /// 0x1000 may return either name.
        /// </summary>
        vsSECAM_BG =  0x00001000,
        vsSECAM_DK =  0x00002000,
    }
    
    public enum YPbPrAudioSource
    {
        yasNone = 0,
        yasLineIn = 0x1001,
        yasSPDIF = 0x1004,
    }

}
