using System;
using System.Runtime.InteropServices;

namespace TalviVel.GC.AnalogType
{
    /// <summary>
    /// Define video capture size
    /// </summary>
    public class Resolution
    {
        public int width;     //Resolution width
        public int height;    //Resolution height
        public int framerate;  //Resolution framerate
        public int type;       //Resolution type
        public int defaultValue;    //Resolution defaut value [0/1/2] - 0 use system value, 1 use driver value, 2 use user select value;

        /// <summary>
        /// This constructor leaves framerate, type and defaultValue at 0, unlike the parameterless
        /// one, so new Resolution(720, 480) has framerate 0 and type 0, not 60 and -1.
        /// </summary>
        public Resolution(int w, int h)
        {
            width = w;
            height = h;
        }

        public Resolution()
        {
            width = 0;
            height = 0;
            // A default instance is 0x0 at 60 with type -1, and under == it equals any other 0x0
            // Resolution whatever its framerate or type.
            framerate = 60;
            type = -1;
            defaultValue = 0;
        }

        public void Dispose()
        { }
        /// <summary>
        /// "=="Override
        /// </summary>
        /// <param name="pTmp1"></param>
        /// <param name="pTmp2"></param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator ==(Resolution pTmp1, Resolution pTmp2)
        {
            // Only width and height are compared; framerate, type and defaultValue are ignored, so
            // 720x480 at 30 and 720x480 at 60 count as equal. Both operands must be non-null,
            // because each one is dereferenced and a null one throws NullReferenceException.
            if (pTmp1.width == pTmp2.width && pTmp1.height == pTmp2.height)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// "!="Override
        /// </summary>
        /// <param name="pTmp1"></param>
        /// <param name="pTmp2"></param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator !=(Resolution pTmp1, Resolution pTmp2)
        {
            // Always the exact negation of ==, with the same rule that neither operand may be
            // null.
            if (pTmp1.width == pTmp2.width && pTmp1.height == pTmp2.height)
            {
                return false;
            }

            return true;
        }

        // Use C# destructor syntax for finalization code.
        ~Resolution()
        {
        }

        public void Release()
        {
            // Only Release suppresses finalization; Dispose leaves the object queued for its empty
            // finalizer.
            System.GC.SuppressFinalize(this);
        }
    }


    public class FilterInfo
    {
        /// <summary>
        /// Every name and path in this class starts null until it is assigned.
        /// </summary>
        public String pTvTunerName = null;     // for TV tuner input
        public String pTvAudioName = null;     // for TV audio
        public String pCrossbarName = null;    // for Crossbar device
        public String pVideoCaptureName = null;// for video capture device

        public String pUSBAudioName = null;    //for USB_Audio

        public String pLineinAudOutputName = null;      // for lineIn audio output pin
        public String pLineinAudOutputPinName = null;   // for lineIn audio output pin

        public String pTvTunerDevicePath = null;	// TV tuner device path
        public String pTvAudioDevicePath = null;	// TV audio device path
        public String pCrossbarDevicePath = null;	// Crossbar device path
        public String pVideoCaptureDevicePath = null;	// video capture device path

        public String pUSBAudioDevicePath = null;	//USB_Audio path

        public void Dispose()
        { }

        // Use C# destructor syntax for finalization code.
        ~FilterInfo()
        { }

        public void Release()
        {
            System.GC.SuppressFinalize(this);
        }
    }

    public class GraphState
    {
        public int countryCode;    //Country code
        public int frequency;      //Channel frequency
        public int brightness;     //Video Proc Amp - Brightness. default is VideoProcAmp_Brightness_Default
        public int contrast;       //Video Proc Amp - Contrast. default is VideoProcAmp_Contrast_Default
        public int hue;            //Video Proc Amp - Hue. default is VideoProcAmp_Hue_Default
        public int saturation;     //Video Proc Amp - Saturation. default is VideoProcAmp_Saturation_Default
        public int sharpness;      //Video Proc Amp - Sharpness. default is VideoProcAmp_Sharpness_Default
        public int lineInRouteIndex; 
        public int volume;         //volume

        /// <summary>
        /// The constructor does not set balance, so it stays at 0.
        /// </summary>
        public int balance;
        public bool mute;          //Mute State
        public AnalogInputType tunerType; //current tv tuner type of this SDK instance
        public TVAudioMode audioMode; //current tv sound mode of this SDK instance, such as mono, SAP, FM stereo.

        public VideoSource videoSource;   //current video source of this SDK instance
        public YPbPrAudioSource yPbPrAudioSource; //only used when videoSource = vidSrcYPbPr, specify what audio data use.
        public VideoStandard videoStandard; //current usb video standard of this SDK instance
        public Resolution pResolution;                    //current video resolution of this SDK instance

        public VideoFormat videoFormat; //current video foramt of this SDK instance, such as RGB, YUV.

        public SDKLayer sdkLayer; //Enum Type

        public GraphState()
        {
            countryCode = 0;

            frequency = 0;

            // These start at int.MinValue, not 0, so a setting of zero stays distinguishable from
            // one that was never assigned.
            brightness = int.MinValue;  //Video Proc Amp - Brightness
            contrast = int.MinValue;  //Video Proc Amp - Contrast
            hue = int.MinValue;  //Video Proc Amp - Hue
            saturation = int.MinValue;  //Video Proc Amp - Saturation
            sharpness = int.MinValue;  //Video Proc Amp - Sharpness

            // -1 is below any valid index, so no line-in route counts as chosen until one is set.
            lineInRouteIndex = -1;

            volume = 0;

            mute = false;

            tunerType = AnalogInputType.aitCable;

            audioMode = TVAudioMode.tvAudioMono;

            videoSource = VideoSource.vidSrcNone;

            yPbPrAudioSource = YPbPrAudioSource.yasNone;

            videoStandard = VideoStandard.vsNone;

            // Created here so pResolution is non-null from the start and can be used with ==
            // straight away.
            pResolution = new Resolution();

            videoFormat = VideoFormat.vfNone;

            sdkLayer = SDKLayer.slDisplayLayer;
        }

        public void Dispose()
        { }

        // Use C# destructor syntax for finalization code.
        ~GraphState()
        { }

        public void Release()
        {
            System.GC.SuppressFinalize(this);
        }
    }


    /// <summary>
    /// There is no constructor, so pVideoSize, pFilePath and pFileBaseName start null, and
    /// pVideoSize must be assigned before it is compared with ==.
    /// </summary>
    public class EncParam
    {
        public int bitRate;         //encoding bit rate
        public String pFilePath;    //encoding file path
        public String pFileBaseName;    //encoding file name
        public bool bUseEM28484;    //Hardware compression of 2845

        public CaptureFormatType captureFormat;  //recording video format, such as avi2, wmv, mpeg1
        public CaptureQuality quality;           //recording quality
        public Resolution pVideoSize;            //recording pVideoSize+
        public CaptureType captureType;          //capture video or captur video,audio
        public FrameRate frameRate;              //capture frame rate
        public AspectRatio aspectRatio;          //capture aspect ratio

        public void Dispose()
        { }

        // Use C# destructor syntax for finalization code.
        ~EncParam()
        { }

        public void Release()
        {
            System.GC.SuppressFinalize(this);
        }
    }

    public class DenoiseParam
    {
        public Boolean useDenoise;
        public Boolean useAdvDenoise;
        public int denoiseLevel;

        public DenoiseParam()
        {
            useDenoise = false;
            useAdvDenoise = false;
            // The level is kept even while both flags are false, and it starts at 5.
            denoiseLevel = 5;
        }

        public void Dispose()
        { }

        // Use C# destructor syntax for finalization code.
        ~DenoiseParam()
        { }

        public void Release()
        {
            System.GC.SuppressFinalize(this);
        }
    }

    public class WatermarkParam
    {
        public String pFilePath;       //watermark yuv file path
        public int rectTop;
        public int rectLeft;
        public int bitmapWidth;
        public int bitmapHeight;

        public void Dispose()
        { }

        // Use C# destructor syntax for finalization code.
        ~WatermarkParam()
        { }

        public void Release()
        {
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// All strings start null and all date and time fields start at 0 until they are filled.
    /// </summary>
    public class RDSData
    {
        public bool RDSOnAir;            //Whether Rds data avaliable
        public bool MusicSpeech;         //music speech switch indicator；0/1:music/speech
        public int ProgrammeType;              //program type
        public String ProgrammeServiceName; //Program station names
        public String ProgrammeType8Char;  //8-character program service name
        public String ProgrammeType16Char;  //16-character program service long name
        public String RadioText;           //radio text message
        public String ProgrammeTypeName;  //Program Type Description
        public int Hour;                       //Hours
        public int Minute;                     //Minutes
        public int Day;                        //Day
        public int Month;                      //Month
        public int Year;                       //Year
        public String WeekDay;            //Weeks

        public void Dispose()
        { }

        // Use C# destructor syntax for finalization code.
        ~RDSData()
        { }

        public void Release()
        {
            System.GC.SuppressFinalize(this);
        }
    }
}
