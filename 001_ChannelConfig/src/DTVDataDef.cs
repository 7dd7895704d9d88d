/*
 * Defines the per-channel records for analog TV, FM radio, DVB-T, ATSC and DVB-S, and the bit-flag
 * group enum that all five records carry in CHGroup. Each record is a mutable struct with public
 * fields and a constructor that sets every field to a starting value: strings become empty, flags
 * become false, and group becomes None. The three digital records also allocate 10-slot audio
 * arrays. Because the records are value types, assigning one copies its scalar fields, but the
 * copy keeps references to the same audio arrays.
 */
using System;

namespace ChannelConfig
{
    /// <summary>
    /// 模拟信道信息
    /// </summary>
    public struct AnalogCHInfo
    {
        /// <summary>
        /// Gives every field a concrete starting value. A default(AnalogCHInfo) or new
        /// AnalogCHInfo() would instead leave CHName null and all ten video fields at 0. Before C#
        /// 11, a struct constructor has to assign every field, so a new field also needs an
        /// assignment here.
        /// </summary>
        public AnalogCHInfo(int count)
        {
            IndexNum = 0;
            CHNum = 0;
            // Starting from String.Empty rather than null lets callers read CHName.Length or
            // compare names without a null check.
            CHName = System.String.Empty;
            IsLock = false;
            Standard = 0;
            Frequency = 0;
            // Unlike the other numeric settings, AudioMode starts at 1 rather than 0.
            AudioMode = 1;
            BeSelected = false;
            BeFavorite = false;
            BeParentalLocked = false;
            CHGroup = group.None;
            volume = 0;
            AudioBalance = 0;
            UseDenoise = false;
            DenosieLevel = 0;
            UseAdvDenoise = false;
            // Starts at index 1. The digital records start KeepRatioType at 2, so the default
            // aspect entry differs between analog and digital channels.
            KeepRatioType = 1;
            bMute = false;
            // All ten analog video fields, the presets and the U-prefixed user values, start at
            // -300. The digital records start their video fields at 0, so code that reads these
            // fields must handle each record type with its own starting value.
            VideoBrightness = -300;
            VideoContrast = -300;
            VideoHue = -300;
            VideoSaturation = -300;
            VideoSharpness = -300;
            UVideoBrightness = -300;
            UVideoContrast = -300;
            UVideoHue = -300;
            UVideoSaturation = -300;
            UVideoSharpness = -300;
            // The four view-miss-part values start at 0, so no edge is cropped until they are set.
            VMPLeft = 0;
            VMPTop = 0;
            VMPWidth = 0;
            VMPHeight = 0;
        }

        public int IndexNum;
        public int CHNum;		                //信道号
        public string CHName;				//信道名称
        public bool IsLock;                           //是否被锁定
        public int Standard;                           //制式
        /// <summary>
        /// Frequency is a long in every record here, so values larger than int.MaxValue
        /// (2,147,483,647) fit without overflow.
        /// </summary>
        public long Frequency;                          //频率
        public int AudioMode;	                //伴音制空间：立体声、双语
        public bool BeSelected;				//是否已被选择
        public bool BeFavorite;				//是否为喜好频道
        public bool BeParentalLocked;                 //是否被节目锁过
        public group CHGroup;                          //该频道属于那一组
        public int volume;                             //节目的音量
        public long AudioBalance;                       //节目的平衡
        public bool UseDenoise;                       //使用DNR降噪
        public int DenosieLevel;                       //DNR等级
        public bool UseAdvDenoise;                    //使用MPEG降噪
        public int KeepRatioType;                      //保持宽高比(是一个数组索引)
        public bool bMute;                            //是否是静音
        public int VideoBrightness;                    //视频预设-亮度
        public int VideoContrast;                      //视频预设-对比度
        public int VideoHue;                          //视频预设-色调
        public int VideoSaturation;                    //视频预设-饱和度
        public int VideoSharpness;                     //视频预设-锐度       

        public int UVideoBrightness;                  //用户设置预设视频
        public int UVideoContrast;
        public int UVideoHue;
        public int UVideoSaturation;
        public int UVideoSharpness;

        public int VMPLeft;                            //View Miss Part:left
        public int VMPTop;
        public int VMPWidth;
        public int VMPHeight;
    }

    /// <summary>
    /// FM电台信息
    /// </summary>
    public struct FMInfo
    {
        /// <summary>
        /// Fills every FM field. There are no video, aspect or denoise fields, so only the name,
        /// tuning, RDS flag, selection, lock, group and audio values are set.
        /// </summary>
        public FMInfo(int count)
        {
            IndexNum = 0;
            CHNum = 0;
            CHName = System.String.Empty;
            IsLock = false;
            Frequency = 0;
            // RDS presence starts as false for each new FM entry.
            HasRDS = false;
            BeSelected = false;
            BeFavorite = false;
            BeParentalLocked = false;
            CHGroup = group.None;
            volume = 0;
            AudioBalance = 0;
            bMute = false;
        }

        public int IndexNum;
        public int CHNum;		                //信道号
        public string CHName;				//信道名称
        public bool IsLock;               //是否被锁定
        public long Frequency;	                //频率
        public bool HasRDS;                   //是否是带有RDS
        public bool BeSelected;				//是否已被选择
        public bool BeFavorite;				//是否为喜好频道
        public bool BeParentalLocked;          //是否被节目锁过
        public group CHGroup;                  //该频道属于那一组
        public int volume;                     //节目的音量
        public long AudioBalance;               //节目的平衡
        public bool bMute;                    //是否是静音
    }

    /// <summary>
    /// 数字电视地面频道信息
    /// </summary>
    public struct DVBTCHInfo
    {
        /// <summary>
        /// Sets up a DVB-T service record. It allocates the three 10-element audio arrays, sets
        /// BeSelected to true and sets PlpID to -1. A default(DVBTCHInfo) would leave the arrays
        /// and strings null, so code that indexes AudioPID needs this constructor, or a later
        /// assignment of the arrays, first.
        /// </summary>
        public DVBTCHInfo(int count)
        {
            IndexNum = 0;
            CHNum = 0;
            LCN = 0;
            CHName = System.String.Empty;
            ProviderName = System.String.Empty;
            Frequency = 0;
            Bandwidth = 0;
            VideoType = 0;
            VideoPID = 0;
            TotalAudioCount = 0;
            CurrentAudioIndex = 0;
            // AudioType, AudioPID and AudioDescript each get a length of 10. Indexes 0 to 9 are
            // valid, and index 10 throws IndexOutOfRangeException. AudioDescript starts as ten
            // null entries, not empty strings.
            AudioType = new int[10];
            AudioPID = new long[10];
            AudioDescript = new string[10];
            PMTPID = 0;
            ServiceType = 0;
            ServiceID = 0;
            TeletextPID = 0;
            SubtitlePID = 0;
            CHDescript = System.String.Empty;
            IsRadio = false;
            IsScrambled = false;
            IsTeletextAvalible = false;
            IsSubtitleAvalible = false;
            // A new digital channel starts selected (true). Analog and FM records start unselected
            // (false).
            BeSelected = true;
            BeFavorite = false;
            BeParentalLocked = false;
            VideoBrightness = 0;
            VideoHueCb = 0;
            VideoHueCr = 0;
            VideoContrast = 0;
            VideoSaturation = 0;
            UVideoBrightness = 0;
            UVideoHueCb = 0;
            UVideoHueCr = 0;
            UVideoContrast = 0;
            UVideoSaturation = 0;
            CHGroup = group.None;
            volume = 0;
            // Aspect index 2 is the digital default. The analog record uses 1.
            KeepRatioType = 2;
            AudioBalance = 0;
            bMute = false;
            // PlpID is the only DVB-T numeric field that starts at -1 instead of 0.
            PlpID = -1;
        }

        public int IndexNum;
        public int CHNum;                    //dvb-t频道号
        public int LCN;                       //Logic Channel Number,逻辑频道号
        public string CHName;				//信道名称
        public string ProviderName;
        public long Frequency;		// These are EPG information
        public int Bandwidth;
        public int VideoType;
        public long VideoPID;                // This is stream information
        public int TotalAudioCount;
        public int CurrentAudioIndex;
        /// <summary>
        /// The arrays are reference types inside a value type. Copying a DVBTCHInfo, for example
        /// when it is read out of a List or array, copies the references, so writing
        /// channelCopy.AudioPID[0] also changes the original record's array.
        /// </summary>
        public int[] AudioType;
        public long[] AudioPID;
        public string[] AudioDescript;
        public long PMTPID;
        /// <summary>
        /// As a byte, ServiceType holds only 0 to 255.
        /// </summary>
        public byte ServiceType;             // This is BDA Interface
        public long ServiceID;
        public long TeletextPID;
        public long SubtitlePID;
        public long PlpID;
        public string CHDescript;				// This is zkernel information
        public bool IsRadio;
        public bool IsScrambled;
        public bool IsTeletextAvalible;
        public bool IsSubtitleAvalible;
        public bool BeSelected;				//是否已被选择
        public bool BeFavorite;               //添加是否是に喑õ?        
        public bool BeParentalLocked;                       //是否被节目锁过
        public group CHGroup;                         //该频道属于那一组
        public int volume;                         //节目的音量
        public int KeepRatioType;                  //保持宽高比(是一个数组索引)
        public long AudioBalance;                    //节目的平衡
        public bool bMute;                        //是否是静音
        public int VideoBrightness;        //视频预设-亮度
        public int VideoHueCb;             //视频预设-色调,实际上是U的分量，这里取名Cb
        public int VideoHueCr;             //视频预设-色调,实际上是V的分量，这里取名Cr
        public int VideoContrast;          //视频预设-对比度
        public int VideoSaturation;        //视频预设-饱和度

        public int UVideoBrightness;        //用户设置预设视频
        public int UVideoHueCb;
        public int UVideoHueCr;
        public int UVideoContrast;
        public int UVideoSaturation;
    }

    /// <summary>
    /// ATSC数字电视频道信息
    /// </summary>
    public struct ATSCCHInfo
    {
        /// <summary>
        /// Sets up an ATSC record the same way as the DVB-T one: 10-slot audio arrays, BeSelected
        /// true and aspect index 2. ATSC adds major and minor channel numbers, a transport stream
        /// ID, a source ID and a hidden flag, and starts ModulationMode at 4.
        /// </summary>
        public ATSCCHInfo(int count)
        {
            IndexNum = 0;
            CHNum = 0;
            CHName = System.String.Empty;
            ChannelMajorNum = 0;
            ChannelMinorNum = 0;
            // ModulationMode is the only ATSC tuning value that starts at a non-zero number (4).
            ModulationMode = 4;
            TStreamID = 0;
            SourceID = 0;
            PMTPID = 0;
            Frequency = 0;
            Bandwidth = 0;
            VideoType = 0;
            VideoPID = 0;
            TotalAudioCount = 0;
            CurrentAudioIndex = 0;
            // These have the same fixed length of 10 as in the DVB-T record, and copies of the
            // struct share the same array instances.
            AudioType = new int[10];
            AudioPID = new long[10];
            AudioDescript = new string[10];
            CHDescript = System.String.Empty;
            IsRadio = false;
            IsScrambled = false;
            IsHidden = false;
            // ATSC channels also start selected.
            BeSelected = true;
            BeFavorite = false;
            BeParentalLocked = false;
            VideoBrightness = 0;
            VideoHueCb = 0;
            VideoHueCr = 0;
            VideoContrast = 0;
            VideoSaturation = 0;
            UVideoBrightness = 0;
            UVideoHueCb = 0;
            UVideoHueCr = 0;
            UVideoContrast = 0;
            UVideoSaturation = 0;
            CHGroup = group.None;
            volume = 0;
            KeepRatioType = 2;
            AudioBalance = 0;
            bMute = false;
        }

        public int IndexNum;
        public int CHNum;                    //ATSC频道号
        public string CHName;				//信道名称
        public int ChannelMajorNum;
        public int ChannelMinorNum;       // These are EPG information
        public int ModulationMode;
        public long TStreamID;
        public long SourceID;
        public long PMTPID;
        public long Frequency;
        public int Bandwidth;
        public int VideoType;
        public long VideoPID;                // This is stream information
        public int TotalAudioCount;
        public int CurrentAudioIndex;
        public int[] AudioType;
        public long[] AudioPID;
        public string[] AudioDescript;
        public string CHDescript;				// This is zkernel information
        public bool IsRadio;
        public bool IsScrambled;
        /// <summary>
        /// The hidden flag starts as false, so a new ATSC entry is not hidden.
        /// </summary>
        public bool IsHidden;
        public bool BeSelected;				//是否已被选择
        public bool BeFavorite;               //添加是否是に喑õ?        
        public bool BeParentalLocked;                       //是否被节目锁过
        public group CHGroup;                         //该频道属于那一组
        public int volume;                         //节目的音量
        public int KeepRatioType;                  //保持宽高比(是一个数组索引)
        public long AudioBalance;                    //节目的平衡
        public bool bMute;                        //是否是静音
        public int VideoBrightness;                  //视频预设-亮度
        public int VideoHueCb;                       //视频预设-色调,实际上是U的分量，这里取名Cb
        public int VideoHueCr;                       //视频预设-色调,实际上是V的分量，这里取名Cr
        public int VideoContrast;                    //视频预设-对比度
        public int VideoSaturation;                  //视频预设-饱和度

        public int UVideoBrightness;                 //用户设置预设视频
        public int UVideoHueCb;
        public int UVideoHueCr;
        public int UVideoContrast;
        public int UVideoSaturation;
    }

    /// <summary>
    /// 数字电视卫星频道信息
    /// </summary>
    public struct DVBSCHInfo
    {
        /// <summary>
        /// Sets up a DVB-S record: the shared digital fields as in DVB-T, plus satellite tuning
        /// values. The Polarisation, FEC rate, modulation, roll-off and pilot fields start at their
        /// NOT_SET members, and the symbol rate and DiSEqC index start at 0.
        /// </summary>
        public DVBSCHInfo(int count)
        {
            IndexNum = 0;
            CHNum = 0;
            LCN = 0;
            CHName = System.String.Empty;
            ProviderName = System.String.Empty;
            Frequency = 0;
            SymbolRate = 0;
            VideoType = 0;
            VideoPID = 0;
            TotalAudioCount = 0;
            CurrentAudioIndex = 0;
            AudioType = new int[10];
            AudioPID = new long[10];
            AudioDescript = new string[10];
            PMTPID = 0;
            ServiceType = 0;
            ServiceID = 0;
            TeletextPID = 0;
            SubtitlePID = 0;
            CHDescript = System.String.Empty;
            IsRadio = false;
            IsScrambled = false;
            IsTeletextAvalible = false;
            IsSubtitleAvalible = false;
            BeSelected = true;
            BeFavorite = false;
            BeParentalLocked = false;
            VideoBrightness = 0;
            VideoHueCb = 0;
            VideoHueCr = 0;
            VideoContrast = 0;
            VideoSaturation = 0;
            UVideoBrightness = 0;
            UVideoHueCb = 0;
            UVideoHueCr = 0;
            UVideoContrast = 0;
            UVideoSaturation = 0;
            CHGroup = group.None;
            volume = 0;
            KeepRatioType = 2;
            AudioBalance = 0;
            bMute = false;
            // C# names are case-sensitive, so Symbolrate here and SymbolRate above are two
            // separate int fields, and each is set to 0.
            Symbolrate = 0;
            DiseqcIndex = 0;
            // Each of the five tuning enum fields starts at its NOT_SET member, not at a chosen
            // tuning mode.
            Polarisation = Polarisation.BDA_POLARISATION_NOT_SET;
            FecRate = BinaryConvolutionCodeRate.BDA_BCC_RATE_NOT_SET;
            ModulationType = ModulationType.BDA_MOD_NOT_SET;
            RollOff = RollOff.BDA_ROLL_OFF_NOT_SET;
            Pilot = Pilot.BDA_PILOT_NOT_SET;
        }

        public int IndexNum;
        public int CHNum;                    //dvb-s频道号
        public int LCN;                       //Logic Channel Number,逻辑频道号
        public string CHName;				//信道名称
        public string ProviderName;
        public long Frequency;		                // These are EPG information
        /// <summary>
        /// A second field, Symbolrate, with a lowercase r, sits among the tuning parameters below.
        /// Writing one of these fields does not change the other.
        /// </summary>
        public int SymbolRate;
        public int VideoType;
        public long VideoPID;                          // This is stream information
        public int TotalAudioCount;
        public int CurrentAudioIndex;
        public int[] AudioType;
        public long[] AudioPID;
        public string[] AudioDescript;
        public long PMTPID;
        public byte ServiceType;                       // This is BDA Interface
        public long ServiceID;
        public long TeletextPID;
        public long SubtitlePID;
        public string CHDescript;				// This is zkernel information
        public bool IsRadio;
        public bool IsScrambled;
        public bool IsTeletextAvalible;
        public bool IsSubtitleAvalible;
        public bool BeSelected;				//是否已被选择
        public bool BeFavorite;               //添加是否是に喑õ?        
        public bool BeParentalLocked;                       //是否被节目锁过
        public group CHGroup;                         //该频道属于那一组
        public int volume;                         //节目的音量
        public int KeepRatioType;                  //保持宽高比(是一个数组索引)
        public long AudioBalance;                    //节目的平衡
        public bool bMute;                        //是否是静音
        public int VideoBrightness;        //视频预设-亮度
        public int VideoHueCb;             //视频预设-色调,实际上是U的分量，这里取名Cb
        public int VideoHueCr;             //视频预设-色调,实际上是V的分量，这里取名Cr
        public int VideoContrast;          //视频预设-对比度
        public int VideoSaturation;        //视频预设-饱和度

        public int UVideoBrightness;        //用户设置预设视频
        public int UVideoHueCb;
        public int UVideoHueCr;
        public int UVideoContrast;
        public int UVideoSaturation;

        //Both DVBS and DVBS2 // Tune parameters
        public int Symbolrate;
        /// <summary>
        /// DiseqcIndex starts at 0.
        /// </summary>
        public int DiseqcIndex;
        public Polarisation Polarisation;
        public BinaryConvolutionCodeRate FecRate;
        public ModulationType ModulationType;
        public RollOff RollOff;
        public Pilot Pilot;
    }

    /// <summary>
    /// The channel groups a channel belongs to. The channel files store One..Ten by name;
    /// ATSC_VSB and ATSC_QAM mark an ATSC scan's air and cable channels.
    /// </summary>
    [Flags]
    public enum group
    {
        /// <summary>
        /// Because None is 0, a test such as CHGroup.HasFlag(group.None) is true for every value.
        /// Checking for "no group" must compare CHGroup == group.None instead.
        /// </summary>
        None = 0,
        /// <summary>
        /// Each member is a distinct power of two, so groups combine with bitwise OR. For example,
        /// One | Three gives 0x1 | 0x4 = 0x5, a channel in both groups, and (CHGroup &amp;
        /// group.Three) != 0 tests one membership.
        /// </summary>
        One = 0x1,
        Two = 0x2,
        Three = 0x4,
        Four = 0x8,
        Five = 0x10,
        Six = 0x20,
        Seven = 0x40,
        Eight = 0x80,
        Nine = 0x100,
        Ten = 0x200,
        /// <summary>
        /// ATSC_VSB (0x400 = 1024) sits above Ten (0x200 = 512), so it can be OR-ed onto a
        /// channel's numbered groups without clashing with them.
        /// </summary>
        ATSC_VSB = 0x400,
        /// <summary>
        /// ATSC_QAM (0x800 = 2048) is the highest bit used. Masking CHGroup with 0x3FF keeps only
        /// the groups One to Ten and drops both ATSC bits.
        /// </summary>
        ATSC_QAM = 0x800,
    }
}
