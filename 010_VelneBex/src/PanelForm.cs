/*
 * Builds and holds the program's shared state. The constructor reads the screen scale, loads
 * settings from the current user's registry key, and then groups DirectShow filters into a table
 * of devices, each with analog and digital parts. The Open_ methods find a slot in DeviceNow by
 * device and tuner index. They create a viewer form on first use, start it, and empty the slot
 * again if the start fails; the Close_ methods empty a slot before closing its form. OpenViewers
 * walks every slot to build the list of live viewers, leaving out forms that are closing, and the
 * focus, topmost, gadget, boss-key and exit code all work from that list.
 */
namespace VelneBex
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using DeviceInfo;
    using DirectShowLib;
    using DirectShowLib.Utils;
    using Microsoft.Win32;
    using TalviVel.GC.AnalogType;
    using TalviVelUtility;

    /// <summary>
    /// The hidden WinForms controller that InitWindow creates first. It holds the device table,
    /// the settings that every window shares, the open viewers per device and tuner, and opens,
    /// focuses and closes them.
    /// </summary>
    public partial class PanelForm : Form
    {
        #region Devices
        /// <summary>
        /// TotalDeviceCount is set by FindDevices to the number of distinct hardware instances, and
        /// IsDevice checks indexes against it.
        /// </summary>
        public DeviceCount DevInfo = new DeviceCount();
        /// <summary>
        /// Index i in DevInformation, DeviceIs and DeviceNow always means the same hardware;
        /// FindDevices replaces all three arrays together. Until it runs they are empty, so any
        /// lookup sees zero devices.
        /// </summary>
        public DeviceInformation[] DevInformation = new DeviceInformation[0];
        public DeviceFlags[] DeviceIs = new DeviceFlags[0];
        public DeviceForms[] DeviceNow = new DeviceForms[0];
        /// <summary>
        /// One playback slot. CloseWindow closes every non-null entry and sets it to null.
        /// </summary>
        public PlayForm[] PbFile = new PlayForm[1];
        #endregion

        #region Focus (-1 = none)
        /// <summary>
        /// SetFocus sets FocusDeviceID and exactly one per-kind tuner index, and puts -1 in the
        /// others; IsFocused and CheckFocus read these fields.
        /// </summary>
        public int FocusDeviceID = -1, FocusAtunerID = -1, FocusDtunerID = -1, FocusTtunerID = -1, FocusCtunerID = -1;
        public int FocusStunerID = -1, FocusFtunerID = -1, FocusCaptureID = -1, FocusPtunerID = -1;
        public int ATVCount, DTVCount, ATSCCount, CTVCount, STVCount, FMCount;
        #endregion

        #region Settings
        public string Language = "English";
        /// <summary>
        /// Codepage keeps 1252 only when the settings key cannot be opened or created; otherwise it
        /// is read, with CodepageOf(CountryCode) as the fallback.
        /// </summary>
        public int CountryCode, Codepage = 1252, Debug, DOffset;
        /// <summary>
        /// Screen scale relative to 96 DPI: a 144 DPI screen gives 1.5.
        /// </summary>
        public double DPI = 1;
        public string VideoFolder, PictureFolder, LineInFilterName = string.Empty, USBAudioFilterName = "USB Audio", micName = "None";
        public int VideoStandard, CompositeStandard, SVideoStandard, YpbprStandard, LineInInput;
        public int DVBTScanInterval = 150, ATSCScanInterval = 1000;
        public int OSDSize = 10, OSDX, OSDY, BorderSize = 3, MarqueeType, ScrollInterval = 50, StopInterval = 5, Distance = 1;
        public int RepeatCount = 1, CountNow, MVCount = 1, TWCount = 1;
        public bool RepeatForever, ShowOSD = true, ShowChList, CheckLock = true, DisableFreeRadio, PIP, POP, MVPOP, TWPOP;
        public System.Windows.Media.Brush BackgroundColor = System.Windows.Media.Brushes.Black, FormColor = System.Windows.Media.Brushes.Black;
        public Color PopupMenuBackColor = SystemColors.Menu, FocusBorderColor = Color.Orange;
        public bool isXP, isTranspatent, isOEM, isGameMode, isNoPanelMode, isGadgetMode, isHideBar, isMB86H5x, isUTH5x, isHSUsbmode;
        public bool isHU347, isHU370, isHU378, isHS600, is28480, isEMPIABCAS, isMultiPLP, isLineInDeivce, isOnlyScan;
        public bool isShowSnapshot = true, isShowChannelPreview = true, isSourceinputName, isSWConnectVMRFlag, isVMR7visable = true;
        public bool isHardwareAccelerationCheckboxEnable = true, isColor1Enable = true, isColor2Enable = true, isColor3Enable = true;
        public bool isColor4Enable = true, isColor5Enable = true, bDxVAenable, audioDeviceEnableFlag, _IsPaused;
        public int isHardwareAcceleration, micRatio = 50, selectAudioIndex = 999, audioCaptureCounts, UpdateCount;
        public string[] audioCaptureName = new string[0];
        public int[][] HDMIGrayoutPIDVID = new int[0][];
        public int MaxHDMIGrayoutCounts;
        /// <summary>
        /// Element 0 holds the PID and element 1 the VID, as PidVid fills them; OpenAnalog
        /// overwrites the array on every call.
        /// </summary>
        public int[] nowPIDVID = new int[2];
        public ImageFormat SnapshotFormat;
        public TalviVelUtility.Resolution.RatioType KeepRatioSetting = TalviVelUtility.Resolution.RatioType.FREE;
        public CaptureTVForm.eSource NowSourceMode;
        // Record formats offered in the viewers' capture menus.
        public bool AVI = true, DVD = true, H264 = true, MPEG1 = true, MPEG2 = true, VCD = true, WMV = true;
        public bool H264_PSP_Low, H264_PSP_Low_169, H264_PSP_High, H264_PSP_High_169;
        public bool H264_iPod_Low, H264_iPod_Low_169, H264_iPod_High, H264_iPod_High_169;
        /// <summary>
        /// Added to this form's Controls in the constructor.
        /// </summary>
        public Label lbChannel = new Label();
        public UpdateDownloader downloader;
        /// <summary>
        /// exiting stops CloseWindow from running twice. closed records that this form's FormClosed
        /// has already run, so CloseWindow does not call Close on it again.
        /// </summary>
        bool exiting, closed;
        #endregion

        public PanelForm()
        {
            Text = "PanelForm";
            // The controller stays out of the taskbar; only the viewers and the panel appear
            // there.
            ShowInTaskbar = false;
            Controls.Add(lbChannel);
            using (Graphics g = CreateGraphics())
            {
                // Worked example: DpiX 120 gives DPI 1.25.
                DPI = g.DpiX / 96.0;
            }
            // Created before anything else, because CloseWindow reads downloader.IsRunning without
            // a null check.
            downloader = new UpdateDownloader(this);
            LoadSettings();
            // Fills the device table before any Open_ call can index DevInformation or DeviceNow.
            FindDevices();
            // MainPanel.Close() (the remote's Power key, the last viewer in game or no-panel mode) exits.
            FormClosed += (s, e) => { closed = true; CloseWindow(); };
        }

        /// <summary>The settings that the setup screens write (HKCU\Software\Renmelio\TiVme).</summary>
        void LoadSettings()
        {
            // These defaults are assigned before the registry is read, so they stay in force if
            // the key cannot be opened or created.
            Language = Utility.GetLanguage();
            string personal = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            VideoFolder = personal;
            PictureFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            string[] args = Environment.GetCommandLineArgs();
            // The comparison lowercases each argument, so "GAME" or "Game" also turns the mode on.
            // Element 0 is the program path and does not match.
            isGameMode = Array.Exists(args, a => a.ToLower() == "game");
            isNoPanelMode = Array.Exists(args, a => a.ToLower() == "nopanel");
            // Read-only lookup under HKLM. When the key is missing, isOEM stays false.
            RegistryKey product = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Renmelio\\TiVme");
            isOEM = product != null && Convert.ToBoolean(product.GetValue("OEM", false));
            // Created here on the first run, before anything opens it, so that every setting write lands.
            RegistryKey key = Registry.CurrentUser.CreateSubKey(InitWindow.RegKey);
            if (key == null)
            {
                // Leaves every field at the default it already has.
                return;
            }
            CountryCode = Convert.ToInt32(key.GetValue("CountryCode", 0));
            // Reads CountryCode first because it feeds this fallback. Example: no Codepage value
            // and CountryCode 81 gives CodepageOf(81) = 932.
            Codepage = Convert.ToInt32(key.GetValue("Codepage", CodepageOf(CountryCode)));
            Debug = Convert.ToInt32(key.GetValue("Debug", 0));
            // A missing value falls back to the Personal folder, the same default set above.
            VideoFolder = Convert.ToString(key.GetValue("VideoPath", personal));
            PictureFolder = Convert.ToString(key.GetValue("PicturePath", PictureFolder));
            // The fallback is the field's current value, which is 0 at this point.
            VideoStandard = Convert.ToInt32(key.GetValue("VideoStandard", VideoStandard));
            CompositeStandard = Convert.ToInt32(key.GetValue("CompositeStandard", 0));
            SVideoStandard = Convert.ToInt32(key.GetValue("SVideoStandard", 0));
            YpbprStandard = Convert.ToInt32(key.GetValue("YpbprStandard", 0));
            CheckLock = Convert.ToBoolean(key.GetValue("CheckLock", true));
            isOnlyScan = Convert.ToBoolean(key.GetValue("OnlyScan", false));
            ShowOSD = Convert.ToBoolean(key.GetValue("EnableOSD", true));
            OSDSize = Convert.ToInt32(key.GetValue("OSDSize", 10));
            OSDX = Convert.ToInt32(key.GetValue("OSDXPosition", 0));
            OSDY = Convert.ToInt32(key.GetValue("OSDYPosition", 0));
            ShowChList = Convert.ToBoolean(key.GetValue("ShowChList", false));
            bDxVAenable = Convert.ToBoolean(key.GetValue("DxVA", false));
            isHardwareAcceleration = Convert.ToInt32(key.GetValue("HardwareAcceleration", 0));
            BorderSize = Convert.ToInt32(key.GetValue("BorderSize", 3));
            MVCount = Convert.ToInt32(key.GetValue("DMVCount", 1));
            TWCount = Convert.ToInt32(key.GetValue("DTWCount", 1));
            MVPOP = Convert.ToBoolean(key.GetValue("DMVPOP", false));
            TWPOP = Convert.ToBoolean(key.GetValue("DTWPOP", false));
            MarqueeType = Convert.ToInt32(key.GetValue("MarqueeType", 0));
            // These four fallbacks are the field initializers: 50, 5, 1 and 1.
            ScrollInterval = Convert.ToInt32(key.GetValue("MarqueeScrollInterval", ScrollInterval));
            StopInterval = Convert.ToInt32(key.GetValue("MarqueeStopInterval", StopInterval));
            Distance = Convert.ToInt32(key.GetValue("MarqueeDistance", Distance));
            RepeatCount = Convert.ToInt32(key.GetValue("MarqueeRepeatCount", RepeatCount));
            RepeatForever = Convert.ToBoolean(key.GetValue("MarqueeRepeat", false));
            micName = Convert.ToString(key.GetValue("MicName", "None"));
            micRatio = Convert.ToInt32(key.GetValue("MicRatio", 50));
            SnapshotFormat = (ImageFormat)Convert.ToInt32(key.GetValue("SnapShotFormat", 0));
            // The UI page keeps the index in its colour lists (SetupSetupForm.xaml cbBackgroundColor, cbColor).
            string[] colors = { "Black", "White", "Blue", "Red", "Green", "Yellow", "Gray" };
            // The stored value is an index into colors and must be 0 to 6. BrushConverter turns
            // the name into a WPF brush; for example, PanelColor 2 gives "Blue".
            BackgroundColor = (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFromString(colors[Convert.ToInt32(key.GetValue("PanelColor", 0))]);
            FormColor = (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFromString(colors[Convert.ToInt32(key.GetValue("PanelFontColor", 0))]);
            // Only the per-user key is closed here.
            key.Close();
        }

        #region Device table
        /// <summary>
        /// Fills the device table from the filters the device layer lists. Filters of one piece of
        /// hardware share the instance part of their device path; a TV tuner or a capture filter
        /// gives an analog part, a BDA source filter a digital part.
        /// </summary>
        void FindDevices()
        {
            // order records each instance in the order it is first seen, so device indexes follow
            // enumeration order rather than dictionary order.
            List<string> order = new List<string>();
            Dictionary<string, DeviceInformation> found = new Dictionary<string, DeviceInformation>();
            // Returns the existing entry for the filter's instance, or creates one. DevName
            // therefore comes from the first filter seen for that hardware: a TV tuner if one
            // exists, else a capture filter, else a BDA source filter.
            Func<DsDevice, DeviceInformation> dev = d =>
            {
                string k = Instance(d.DevicePath);
                if (!found.ContainsKey(k))
                {
                    found[k] = new DeviceInformation { DevName = d.Name };
                    order.Add(k);
                }
                return found[k];
            };
            // A crossbar or TV audio filter only joins a device that a tuner or capture filter made.
            Func<DsDevice, List<AnalogDevInfo>> analog = d => found.ContainsKey(Instance(d.DevicePath)) ? found[Instance(d.DevicePath)].AnalogInfo : new List<AnalogDevInfo>();
            // Tuner filters are enumerated first, and each one adds its own analog part, so a
            // device with two tuner filters gets two parts.
            foreach (DsDevice d in DsDevice.GetDevicesOfCat(FilterCategory.AMKSTVTuner))
            {
                dev(d).AnalogInfo.Add(new AnalogDevInfo { TVTunerFilter = d.Name, TVTunerPath = d.DevicePath });
            }
            // A capture filter fills part 0 only, and creates that part when the device has no
            // tuner. A second capture filter on the same instance overwrites the first one's name
            // and path.
            foreach (DsDevice d in DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice))
            {
                DeviceInformation info = dev(d);
                if (info.AnalogInfo.Count == 0)
                {
                    info.AnalogInfo.Add(new AnalogDevInfo());
                }
                AnalogDevInfo a = info.AnalogInfo[0];
                a.CaptureFilter = d.Name;
                a.CapturePath = d.DevicePath;
            }
            // analog returns an empty list for an unknown instance, so a crossbar without a tuner
            // or capture filter on its hardware is dropped. Otherwise it is set on every analog
            // part of the device.
            foreach (DsDevice d in DsDevice.GetDevicesOfCat(FilterCategory.AMKSCrossbar))
            {
                foreach (AnalogDevInfo a in analog(d))
                {
                    a.CrossbarFilter = d.Name;
                    a.CrossbarPath = d.DevicePath;
                }
            }
            // Same joining rule as the crossbar; a TV audio filter also marks each part
            // MultiLanguage.
            foreach (DsDevice d in DsDevice.GetDevicesOfCat(FilterCategory.AMKSTVAudio))
            {
                foreach (AnalogDevInfo a in analog(d))
                {
                    a.TVAudioFilter = d.Name;
                    a.TVAudioPath = d.DevicePath;
                    a.MultiLanguage = true;
                }
            }
            // The analog inputs are the input pins of the crossbar, the capture filter and the TV audio filter.
            foreach (DeviceInformation info in found.Values)
            {
                foreach (AnalogDevInfo a in info.AnalogInfo)
                {
                    // The three pin lists are joined with '|'. A part without one of the filters
                    // adds an empty piece, so the tests below simply find nothing in it.
                    string pins = InputPins(FilterCategory.AMKSCrossbar, a.CrossbarFilter) + "|" + InputPins(FilterCategory.VideoInputDevice, a.CaptureFilter)
                        + "|" + InputPins(FilterCategory.AMKSTVAudio, a.TVAudioFilter);
                    // Has matches substrings without regard to case; a crossbar input pin named
                    // "Video Composite In" sets Composite.
                    a.Composite = Has(pins, "Composite");
                    a.SVideo = Has(pins, "SVideo", "S-Video");
                    a.Ypbpr = Has(pins, "YPbPr", "YRYBY", "Component");
                    a.SerialDigital = Has(pins, "SerialDigital", "HDMI", "SDI");
                    a.FM = Has(pins, "FM", "Radio");
                }
            }
            // Every audio input's name goes into audio, whatever its hardware. Only inputs whose
            // instance matches a known device are bound to that device's analog parts.
            List<string> audio = new List<string>();
            foreach (DsDevice d in DsDevice.GetDevicesOfCat(FilterCategory.AudioInputDevice))
            {
                audio.Add(d.Name);
                string k = Instance(d.DevicePath);
                if (found.ContainsKey(k))
                {
                    foreach (AnalogDevInfo a in found[k].AnalogInfo)
                    {
                        a.AudioCapture = d.Name;
                        a.AudioCapturePath = d.DevicePath;
                        // MIC is true when the audio filter's name contains "Mic", in any case.
                        a.MIC = Has(d.Name, "Mic");
                    }
                }
            }
            audioCaptureName = audio.ToArray();
            audioCaptureCounts = audioCaptureName.Length;
            // BDA source filters create a device when no earlier filter did, and each one adds a
            // digital part with a type guessed from its name.
            foreach (DsDevice d in DsDevice.GetDevicesOfCat(FilterCategory.BDASourceFiltersCategory))
            {
                dev(d).DigitalInfo.Add(new DigitalDevInfo { SourceFilter = d.Name, SourcePath = d.DevicePath, SourceType = DigitalTypeOf(d.Name) });
            }
            // A receiver filter only joins a known device, and it is written into every digital
            // part of that device.
            foreach (DsDevice d in DsDevice.GetDevicesOfCat(FilterCategory.BDAReceiverComponentsCategory))
            {
                string k = Instance(d.DevicePath);
                if (found.ContainsKey(k))
                {
                    foreach (DigitalDevInfo g in found[k].DigitalInfo)
                    {
                        g.ReceiverFilter = d.Name;
                        g.ReceiverPath = d.DevicePath;
                    }
                }
            }

            int count = order.Count;
            DevInfo.TotalDeviceCount = count;
            // All three arrays get the same length, so one index works across them.
            DevInformation = new DeviceInformation[count];
            DeviceIs = new DeviceFlags[count];
            DeviceNow = new DeviceForms[count];
            RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey);
            for (int i = 0; i < count; i++)
            {
                DeviceInformation info = found[order[i]];
                DevInformation[i] = info;
                // The size passed is the larger of the analog and digital part counts, with a
                // minimum of 1. Example: 2 analog parts and 1 digital part give 2.
                DeviceNow[i] = new DeviceForms(Math.Max(Math.Max(info.AnalogInfo.Count, info.DigitalInfo.Count), 1));
                DeviceIs[i] = FlagsOf(info);
                // A digital mode saved by SwitchDMBMode under this index overrides the mode
                // FlagsOf guessed. The value is keyed by position, so it belongs to whichever
                // device lands at index i.
                if (key != null && key.GetValue(i + "DSourceType") != null)
                {
                    DeviceIs[i].dSourceType = (DigitalSourceType)Convert.ToInt32(key.GetValue(i + "DSourceType"));
                }
                // These program-wide flags are ORed over all devices: each one is true if any
                // device name matches.
                isMB86H5x |= Has(info.DevName, "MB86H5");
                isUTH5x |= DeviceIs[i].isUTH5x;
                isHSUsbmode |= DeviceIs[i].isHSUsbmode;
                isHU347 |= Has(info.DevName, "HU347");
                isHU370 |= Has(info.DevName, "HU370");
                isHU378 |= Has(info.DevName, "HU378");
                isHS600 |= Has(info.DevName, "HS600");
                is28480 |= Has(info.DevName, "28480");
                isEMPIABCAS |= Has(info.DevName, "BCAS");
                isMultiPLP |= Has(info.DevName, "T2");
                foreach (AnalogDevInfo a in info.AnalogInfo)
                {
                    // True if any analog part has a capture filter but no bound audio input, while
                    // at least one audio input exists somewhere on the system.
                    isLineInDeivce |= a.CaptureFilter != string.Empty && a.AudioCapture == string.Empty && audio.Count > 0;
                }
            }
            if (key != null)
            {
                key.Close();
            }
        }

        /// <summary>The part of a device path that names one piece of hardware (before the interface class).</summary>
        static string Instance(string path)
        {
            // A null path is treated as empty, and the path is lowercased so that instance keys
            // compare without regard to case.
            string p = (path ?? string.Empty).ToLower();
            int i = p.IndexOf("#{");
            // Cuts at the first "#{": "a#b#{x}" gives "a#b". When "#{" is missing or is at
            // position 0, the whole lowercased path is kept.
            return i > 0 ? p.Substring(0, i) : p;
        }

        /// <summary>
        /// Returns true as soon as name contains any part, ignoring case. A null name counts as
        /// empty, and an empty parts list gives false.
        /// </summary>
        static bool Has(string name, params string[] parts)
        {
            foreach (string part in parts)
            {
                if ((name ?? string.Empty).IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>The names of a filter's input pins, '|' between them, from a graph that only holds the filter.</summary>
        static string InputPins(Guid category, string name)
        {
            List<string> names = new List<string>();
            // An empty name gives no filter. Otherwise the filter is looked up by its friendly
            // name within the category and added to a new, otherwise empty graph.
            IBaseFilter filter = name == string.Empty ? null : FilterGraphTools.AddFilterByName((IFilterGraph2)new FilterGraph(), category, name);
            IEnumPins pinEnum;
            if (filter == null || filter.EnumPins(out pinEnum) != 0)
            {
                // A missing filter or a failed pin enumeration gives an empty string, which
                // matches no keyword.
                return string.Empty;
            }
            IPin[] pin = new IPin[1];
            // Next returns 0 while it delivered a pin, so the loop ends when the pins run out.
            while (pinEnum.Next(1, pin, IntPtr.Zero) == 0)
            {
                PinDirection direction;
                PinInfo info;
                pin[0].QueryDirection(out direction);
                if (direction == PinDirection.Input)
                {
                    pin[0].QueryPinInfo(out info);
                    names.Add(info.name);
                }
            }
            // Two input pins "A" and "B" give "A|B".
            return string.Join("|", names);
        }

        /// <summary>The digital standard of a BDA source filter from its name: 2 DVB-S, 3 ATSC, 6 DVB-C, 7 ISDB-T, else 1 DVB-T.</summary>
        static int DigitalTypeOf(string name)
        {
            // The tests run in this order, so a name holding both "DVB-S" and "ATSC" gives 2. A
            // name matching none of them gives 1.
            if (Has(name, "DVB-S", "DVBS", "Satellite")) return 2;
            if (Has(name, "ATSC", "QAM")) return 3;
            if (Has(name, "DVB-C", "DVBC", "Cable")) return 6;
            if (Has(name, "ISDB")) return 7;
            return 1;
        }

        static DeviceFlags FlagsOf(DeviceInformation info)
        {
            // n joins the device name with every source, receiver, capture and crossbar filter
            // name, so each test below searches all of them at once.
            string n = info.DevName;
            foreach (DigitalDevInfo g in info.DigitalInfo)
            {
                n += "|" + g.SourceFilter + "|" + g.ReceiverFilter;
            }
            foreach (AnalogDevInfo a in info.AnalogInfo)
            {
                n += "|" + a.CaptureFilter + "|" + a.CrossbarFilter;
            }
            DeviceFlags f = new DeviceFlags();
            f.IsRealtek = Has(n, "Realtek", "RTL28");
            f.is1Seq = Has(n, "1Seg", "OneSeg", "1-Seg");
            // DMB_TH2 needs a DMB-TH name and more than one digital part.
            f.DMB_TH2 = Has(n, "DMB-TH", "DMBTH") && info.DigitalInfo.Count > 1;
            // Chosen in order: DMB-TH first, then 1Seg (the Realtek variant when IsRealtek is
            // set), else DVBT. FindDevices may replace this with the saved mode.
            f.dSourceType = Has(n, "DMB-TH", "DMBTH") ? DigitalSourceType.DMB_TH
                : f.is1Seq ? (f.IsRealtek ? DigitalSourceType.Realtek_ISDBT_1Seq : DigitalSourceType.ISDB_T_1_SEQ) : DigitalSourceType.DVBT;
            f.HDMICaptureCard = Has(n, "HDMI");
            f.E390 = Has(n, "E390");
            f.isUTH5x = Has(n, "UTH5");
            f.isRTKDVBC = f.IsRealtek && Has(n, "DVB-C", "DVBC");
            f.isHSUsbmode = Has(n, "HS USB", "HSUSB");
            f.RDS = Has(n, "RDS");
            f.NXP_DVBS = Has(n, "NXP", "SAA716") && Has(n, "DVB-S");
            f.Conexant = Has(n, "Conexant", "CX23", "CX88");
            f.isNXP7160 = Has(n, "7160");
            f.NXP_7231 = Has(n, "7231");
            f.CACI_DVBS = Has(n, "CI") && Has(n, "DVB-S");
            f.AES = Has(n, "AES");
            f.isNXP713x = Has(n, "7130", "7133", "7134", "7135");
            f.is23888 = Has(n, "23888");
            f.UB403 = Has(n, "UB403");
            f.EmpiaATSC = Has(n, "eMPIA", "EM28") && Has(n, "ATSC");
            f.EMPIA_DVBS = Has(n, "eMPIA", "EM28") && Has(n, "DVB-S");
            return f;
        }
        #endregion

        #region Open / close the viewers
        bool IsDevice(int d)
        {
            // TotalDeviceCount equals the array length after FindDevices, so a passing index is
            // valid for all three device arrays.
            return d >= 0 && d < DevInfo.TotalDeviceCount;
        }

        /// <summary>
        /// Antenna and cable both use the tuner; the other inputs pass aitCable only as the tuner
        /// type.
        /// </summary>
        public bool Open_Antenna(int DeviceID, int TunerID) { return OpenAnalog(DeviceID, TunerID, VideoSource.vidSrcTVTuner, AnalogInputType.aitAntenna); }
        public bool Open_Cable(int DeviceID, int TunerID) { return OpenAnalog(DeviceID, TunerID, VideoSource.vidSrcTVTuner, AnalogInputType.aitCable); }
        public bool Open_Composite(int DeviceID, int TunerID) { return OpenAnalog(DeviceID, TunerID, VideoSource.vidSrcComposite, AnalogInputType.aitCable); }
        public bool Open_SVideo(int DeviceID, int TunerID) { return OpenAnalog(DeviceID, TunerID, VideoSource.vidSrcSVideo, AnalogInputType.aitCable); }
        public bool Open_YPbPr(int DeviceID, int TunerID) { return OpenAnalog(DeviceID, TunerID, VideoSource.vidSrcYPbPr, AnalogInputType.aitCable); }
        public bool Open_SerialDigital(int DeviceID, int TunerID) { return OpenAnalog(DeviceID, TunerID, VideoSource.vidSrcSerialDigital, AnalogInputType.aitCable); }

        /// <summary>
        /// Analog inputs: a part with a TV tuner runs in an ATVForm, a capture card without one in
        /// a CaptureTVForm. An open viewer of the slot is switched to the input in place.
        /// </summary>
        bool OpenAnalog(int d, int t, VideoSource source, AnalogInputType tunerType)
        {
            // t is checked against the device's analog parts. DeviceNow slots are at least as
            // many, because FindDevices sizes them by the larger part count.
            if (!IsDevice(d) || t < 0 || t >= DevInformation[d].AnalogInfo.Count)
            {
                return false;
            }
            // Set before the start is tried, so it stays updated even when the open fails.
            nowPIDVID = PidVid(DevInformation[d].AnalogInfo[t].CapturePath);
            // Any part that has a TV tuner filter goes through an ATVForm, even for composite or
            // S-Video. Example: Open_Composite on a tuner card reuses the ATV slot.
            if (source == VideoSource.vidSrcTVTuner || DevInformation[d].AnalogInfo[t].TVTunerFilter != string.Empty)
            {
                // An existing viewer is kept, and ExecuteATV below switches it to the requested
                // input.
                if (DeviceNow[d].ATVForm[t] == null)
                {
                    DeviceNow[d].ATVForm[t] = Track(new ATVForm());
                    DeviceNow[d].ATVForm[t].DeviceID = d;
                    DeviceNow[d].ATVForm[t].AtunerID = t;
                }
                if (!DeviceNow[d].ATVForm[t].ExecuteATV(source, tunerType))
                {
                    // Close_ATV empties the slot and closes the form, so the return below is
                    // false.
                    Close_ATV(d, t);
                }
                return DeviceNow[d].ATVForm[t] != null;
            }
            else
            {
                // Capture-only parts use a separate slot array indexed by the same part number.
                if (DeviceNow[d].CaptureTVForm[t] == null)
                {
                    DeviceNow[d].CaptureTVForm[t] = Track(new CaptureTVForm());
                    DeviceNow[d].CaptureTVForm[t].DeviceID = d;
                    DeviceNow[d].CaptureTVForm[t].CaptureID = t;
                }
                // A failed start may clear the slot itself (Close_CaptureTV then finds none): the form is disposed here.
                CaptureTVForm form = DeviceNow[d].CaptureTVForm[t];
                if (!form.ExecuteCaptureTV(source, tunerType))
                {
                    Close_CaptureTV(d, t);
                    form.Dispose();
                }
                // False after a failed start, because the slot has been emptied.
                return DeviceNow[d].CaptureTVForm[t] != null;
            }
        }

        public bool Open_FM(int DeviceID, int TunerID)
        {
            // Bounded by the FM slot array rather than by the analog part count.
            if (!IsDevice(DeviceID) || TunerID < 0 || TunerID >= DeviceNow[DeviceID].FMForm.Length)
            {
                return false;
            }
            // Only a new form runs ExecuteFM, and its result is not checked. An open one is only
            // brought forward, whereas OpenAnalog restarts an open viewer.
            if (DeviceNow[DeviceID].FMForm[TunerID] == null)
            {
                DeviceNow[DeviceID].FMForm[TunerID] = Track(new FMForm());
                DeviceNow[DeviceID].FMForm[TunerID].DeviceID = DeviceID;
                DeviceNow[DeviceID].FMForm[TunerID].FtunerID = TunerID;
                DeviceNow[DeviceID].FMForm[TunerID].ExecuteFM();
            }
            else
            {
                DeviceNow[DeviceID].FMForm[TunerID].Activate();
            }
            // True whenever the slot holds a form.
            return DeviceNow[DeviceID].FMForm[TunerID] != null;
        }

        bool IsDigital(int d, int t)
        {
            // Digital viewers share this bound: a tuner index must name one of the device's
            // digital parts.
            return IsDevice(d) && t >= 0 && t < DevInformation[d].DigitalInfo.Count;
        }

        public bool Open_Digital(int DeviceID, int TunerID)
        {
            if (!IsDigital(DeviceID, TunerID)) return false;
            // A new viewer is started once, and a failed start empties the slot again. An existing
            // viewer is only activated, not restarted.
            if (DeviceNow[DeviceID].DTVForm[TunerID] == null)
            {
                DeviceNow[DeviceID].DTVForm[TunerID] = Track(new DTVForm());
                DeviceNow[DeviceID].DTVForm[TunerID].DeviceID = DeviceID;
                DeviceNow[DeviceID].DTVForm[TunerID].DtunerID = TunerID;
                if (!DeviceNow[DeviceID].DTVForm[TunerID].ExecuteDTV())
                {
                    Close_DTV(DeviceID, TunerID);
                }
            }
            else
            {
                DeviceNow[DeviceID].DTVForm[TunerID].Activate();
            }
            return DeviceNow[DeviceID].DTVForm[TunerID] != null;
        }

        public bool Open_ATSC(int DeviceID, int TunerID)
        {
            if (!IsDigital(DeviceID, TunerID)) return false;
            if (DeviceNow[DeviceID].ATSCForm[TunerID] == null)
            {
                // The ATSC slot holds a ZALRIMEXForm, which is started through ExecuteATSC.
                DeviceNow[DeviceID].ATSCForm[TunerID] = Track(new ZALRIMEXForm());
                DeviceNow[DeviceID].ATSCForm[TunerID].DeviceID = DeviceID;
                DeviceNow[DeviceID].ATSCForm[TunerID].TtunerID = TunerID;
                if (!DeviceNow[DeviceID].ATSCForm[TunerID].ExecuteATSC())
                {
                    Close_ATSC(DeviceID, TunerID);
                }
            }
            else
            {
                DeviceNow[DeviceID].ATSCForm[TunerID].Activate();
            }
            return DeviceNow[DeviceID].ATSCForm[TunerID] != null;
        }

        public bool Open_DVBC(int DeviceID, int TunerID)
        {
            if (!IsDigital(DeviceID, TunerID)) return false;
            if (DeviceNow[DeviceID].CTVForm[TunerID] == null)
            {
                // DVB-C viewers follow the same create, start and clear-on-failure pattern.
                DeviceNow[DeviceID].CTVForm[TunerID] = Track(new CTVForm());
                DeviceNow[DeviceID].CTVForm[TunerID].DeviceID = DeviceID;
                DeviceNow[DeviceID].CTVForm[TunerID].CtunerID = TunerID;
                if (!DeviceNow[DeviceID].CTVForm[TunerID].ExecuteCTV())
                {
                    Close_CTV(DeviceID, TunerID);
                }
            }
            else
            {
                DeviceNow[DeviceID].CTVForm[TunerID].Activate();
            }
            return DeviceNow[DeviceID].CTVForm[TunerID] != null;
        }

        public bool Open_DVBS(int DeviceID, int TunerID)
        {
            if (!IsDigital(DeviceID, TunerID)) return false;
            if (DeviceNow[DeviceID].STVForm[TunerID] == null)
            {
                // DVB-S viewers follow the same pattern.
                DeviceNow[DeviceID].STVForm[TunerID] = Track(new STVForm());
                DeviceNow[DeviceID].STVForm[TunerID].DeviceID = DeviceID;
                DeviceNow[DeviceID].STVForm[TunerID].StunerID = TunerID;
                if (!DeviceNow[DeviceID].STVForm[TunerID].ExecuteSTV())
                {
                    Close_STV(DeviceID, TunerID);
                }
            }
            else
            {
                DeviceNow[DeviceID].STVForm[TunerID].Activate();
            }
            return DeviceNow[DeviceID].STVForm[TunerID] != null;
        }

        /// <summary>Closes the viewer in a slot; its own closing code releases the device and the focus.</summary>
        static void CloseSlot<T>(T[] slots, int t) where T : Form
        {
            // Out-of-range indexes, a null array and an empty slot are all ignored.
            if (slots != null && t >= 0 && t < slots.Length && slots[t] != null)
            {
                T form = slots[t];
                // The slot is emptied before Close, so the viewer's closing code and OpenViewers
                // no longer find it there.
                slots[t] = null;
                form.Close();
                // Disposed right after Close, so the form cannot be reused from anywhere.
                form.Dispose();
            }
        }

        /// <summary>
        /// Slot checks use the array length, not TotalDeviceCount, so close calls are also bounded
        /// before FindDevices.
        /// </summary>
        bool IsSlot(int d) { return d >= 0 && d < DeviceNow.Length; }
        public void Close_ATV(int DeviceID, int TunerID) { if (IsSlot(DeviceID)) CloseSlot(DeviceNow[DeviceID].ATVForm, TunerID); }
        public void Close_DTV(int DeviceID, int TunerID) { if (IsSlot(DeviceID)) CloseSlot(DeviceNow[DeviceID].DTVForm, TunerID); }
        public void Close_ATSC(int DeviceID, int TunerID) { if (IsSlot(DeviceID)) CloseSlot(DeviceNow[DeviceID].ATSCForm, TunerID); }
        public void Close_CTV(int DeviceID, int TunerID) { if (IsSlot(DeviceID)) CloseSlot(DeviceNow[DeviceID].CTVForm, TunerID); }
        public void Close_STV(int DeviceID, int TunerID) { if (IsSlot(DeviceID)) CloseSlot(DeviceNow[DeviceID].STVForm, TunerID); }
        public void Close_FM(int DeviceID, int TunerID) { if (IsSlot(DeviceID)) CloseSlot(DeviceNow[DeviceID].FMForm, TunerID); }
        public void Close_CaptureTV(int DeviceID, int TunerID) { if (IsSlot(DeviceID)) CloseSlot(DeviceNow[DeviceID].CaptureTVForm, TunerID); }

        /// <summary>Viewers whose closing goes on: their own FormClosed code must not hand them the focus again.</summary>
        readonly List<Form> closing = new List<Form>();

        T Track<T>(T form) where T : Form
        {
            // A form is listed only if no earlier FormClosing handler cancelled the close.
            // Handlers attached before this one run first, so the form is still listed while its
            // own FormClosed code runs, and GetFocus called from there skips it.
            form.FormClosing += (s, e) => { if (!e.Cancel) closing.Add(form); };
            // Removal happens once closing has finished.
            form.FormClosed += (s, e) => closing.Remove(form);
            return form;
        }

        /// <summary>Every open viewer with its device, tuner and kind (0 ATV, 1 capture, 2 FM, 3 DTV, 4 ATSC, 5 DVB-C, 6 DVB-S).</summary>
        List<Tuple<Form, int, int, int>> OpenViewers()
        {
            List<Tuple<Form, int, int, int>> list = new List<Tuple<Form, int, int, int>>();
            for (int d = 0; d < DeviceNow.Length; d++)
            {
                // The position in this array is the kind number (0 to 6). IsFocused and the focus
                // fields depend on this exact order.
                Form[][] kinds = { DeviceNow[d].ATVForm, DeviceNow[d].CaptureTVForm, DeviceNow[d].FMForm, DeviceNow[d].DTVForm,
                                   DeviceNow[d].ATSCForm, DeviceNow[d].CTVForm, DeviceNow[d].STVForm };
                for (int k = 0; k < kinds.Length; k++)
                {
                    for (int t = 0; t < kinds[k].Length; t++)
                    {
                        // Disposed forms and forms that are closing are left out, so callers never
                        // act on a viewer that is going away.
                        if (kinds[k][t] != null && !kinds[k][t].IsDisposed && !closing.Contains(kinds[k][t]))
                        {
                            list.Add(Tuple.Create(kinds[k][t], d, t, k));
                        }
                    }
                }
            }
            // Ordered by device, then kind, then tuner.
            return list;
        }

        void SetFocus(Tuple<Form, int, int, int> v)
        {
            FocusDeviceID = v.Item2;
            // Example: kind 3, tuner 1 on device 0 sets FocusDeviceID 0 and FocusDtunerID 1, and
            // puts -1 in every other tuner field.
            FocusAtunerID = v.Item4 == 0 ? v.Item3 : -1;
            FocusCaptureID = v.Item4 == 1 ? v.Item3 : -1;
            FocusFtunerID = v.Item4 == 2 ? v.Item3 : -1;
            FocusDtunerID = v.Item4 == 3 ? v.Item3 : -1;
            FocusTtunerID = v.Item4 == 4 ? v.Item3 : -1;
            FocusCtunerID = v.Item4 == 5 ? v.Item3 : -1;
            FocusStunerID = v.Item4 == 6 ? v.Item3 : -1;
            // Focus on a viewer clears the playback focus.
            FocusPtunerID = -1;
            v.Item1.Activate();
        }

        /// <summary>After a viewer closed: the focus goes to the first viewer still open.</summary>
        public void GetFocus()
        {
            // Takes the first viewer in device, kind, tuner order. With no viewers open the focus
            // fields keep their old values.
            List<Tuple<Form, int, int, int>> open = OpenViewers();
            if (open.Count > 0)
            {
                SetFocus(open[0]);
            }
        }

        /// <summary>
        /// True while a viewer or a playback window holds the focus. The panel's buttons follow the
        /// focused viewer's kind, less those that its time shifting turns off.
        /// </summary>
        public bool CheckFocus()
        {
            // Only viewers that match the focus fields change the panel's items. DVB-C and DVB-S
            // viewers share the digital items.
            OEMWindow panel = InitWindow.StartForm;
            foreach (Tuple<Form, int, int, int> v in OpenViewers().FindAll(IsFocused))
            {
                switch (v.Item1)
                {
                    case ATVForm f: panel.EnableAnalogItem(); if (f.isTSMode) panel.DisableAnalogTSItem(); break;
                    case CaptureTVForm f: panel.EnableCaptureItem(); if (f.isTSMode) panel.DisableAnalogTSItem(); break;
                    case FMForm f: panel.EnableFMItem(); if (f.isTSMode) panel.DisableFMTSItem(); break;
                    case DTVForm f: panel.EnableDigitalItem(); if (f.isTSMode) panel.DisableDigitalTSItem(); break;
                    case ZALRIMEXForm f: panel.EnableATSCItem(); if (f.isTSMode) panel.DisableATSCTSItem(); break;
                    case CTVForm f: panel.EnableDigitalItem(); if (f.isTSMode) panel.DisableDigitalTSItem(); break;
                    case STVForm f: panel.EnableDigitalItem(); if (f.isTSMode) panel.DisableDigitalTSItem(); break;
                }
            }
            // The result depends only on the fields, so it can be true even when no open viewer
            // matched.
            return FocusDeviceID != -1 || FocusPtunerID != -1;
        }

        bool IsFocused(Tuple<Form, int, int, int> v)
        {
            // The kind number selects which focus field to compare; for example, kind 4 compares
            // against FocusTtunerID.
            return v.Item2 == FocusDeviceID && v.Item3 == new[] { FocusAtunerID, FocusCaptureID, FocusFtunerID,
                FocusDtunerID, FocusTtunerID, FocusCtunerID, FocusStunerID }[v.Item4];
        }

        /// <summary>Moves the focus to the next open viewer.</summary>
        public void SwapFocus()
        {
            List<Tuple<Form, int, int, int>> open = OpenViewers();
            if (open.Count == 0)
            {
                return;
            }
            // When nothing is focused, now is -1 and the focus goes to index 0. With 3 viewers and
            // the last one focused, (2 + 1) % 3 wraps to 0.
            int now = open.FindIndex(IsFocused);
            SetFocus(open[(now + 1) % open.Count]);
        }

        /// <summary>
        /// The panel stays above the viewers while one of them is on top, but not over a full-screen one.
        /// Worked out once the caller is done: a viewer leaving full screen calls this before it is Normal.
        /// </summary>
        public void CheckTopMost()
        {
            // BeginInvoke queues the work on the panel's WPF dispatcher, so it reads window states
            // after the caller has returned.
            InitWindow.StartForm.Dispatcher.BeginInvoke(new Action(() => InitWindow.StartForm.Topmost =
                OpenViewers().Exists(v => v.Item1.TopMost && v.Item1.WindowState != FormWindowState.Maximized)));
        }

        public void EnableAllTVR()
        {
            foreach (Tuple<Form, int, int, int> v in OpenViewers())
            {
                // Reaches only the viewers OpenViewers returns, so closing forms keep their state.
                v.Item1.Enabled = true;
            }
        }

        public void DisableAllTVR()
        {
            foreach (Tuple<Form, int, int, int> v in OpenViewers())
            {
                v.Item1.Enabled = false;
            }
        }

        /// <summary>Gadget mode: each open viewer becomes a small window, stacked down the screen's right edge; normal mode restores them.</summary>
        public void SetGadgetMode(bool on)
        {
            isGadgetMode = on;
            // n counts only the viewers that are placed, giving them positions 0, 1, 2 and so on
            // in OpenViewers order.
            int n = 0;
            foreach (Tuple<Form, int, int, int> v in OpenViewers())
            {
                switch (v.Item1)
                {
                    case ATVForm f: f.GadgetMode(on, n++); break;
                    case CaptureTVForm f: f.GadgetMode(on, n++); break;
                    case FMForm f: f.GadgetMode(on, n++); break;
                    case DTVForm f: f.GadgetMode(on, n++); break;
                    case ZALRIMEXForm f: f.GadgetMode(on, n++); break;
                    case CTVForm f: f.GadgetMode(on, n++); break;
                    case STVForm f: f.GadgetMode(on, n++); break;
                }
            }
        }

        /// <summary>The opacities that the boss key took away, to give back.</summary>
        readonly Dictionary<object, double> bossOpacity = new Dictionary<object, double>();

        /// <summary>Boss keys (OEMWindow): the panel and every open viewer go to opacity 0, out of sight; restore gives each its opacity back.
        /// A panel without AllowsTransparency stays black at opacity 0: it is hidden instead, and shown again if it was visible.</summary>
        public void SetBossMode(bool hide)
        {
            OEMWindow panel = InitWindow.StartForm;
            if (hide)
            {
                // The ContainsKey guard keeps the first saved opacity, so pressing hide twice does
                // not store 0. A panel that is hidden and has no transparency gets no entry, so
                // restore does not show it.
                if (!bossOpacity.ContainsKey(panel) && (panel.AllowsTransparency || panel.IsVisible)) bossOpacity[panel] = panel.Opacity;
                if (panel.AllowsTransparency) panel.Opacity = 0; else panel.Hide();
                foreach (Tuple<Form, int, int, int> v in OpenViewers())
                {
                    // Viewers opened after the hide are not in the list and keep their opacity.
                    if (!bossOpacity.ContainsKey(v.Item1)) bossOpacity[v.Item1] = v.Item1.Opacity;
                    v.Item1.Opacity = 0;
                }
                return;
            }
            // A form entry gets its opacity back; the panel entry gets either its opacity back or
            // Show, depending on AllowsTransparency.
            foreach (KeyValuePair<object, double> o in bossOpacity)
            {
                if (o.Key is Form f) f.Opacity = o.Value;
                else if (panel.AllowsTransparency) panel.Opacity = o.Value; else panel.Show();
            }
            // Cleared so that the next hide saves fresh values.
            bossOpacity.Clear();
        }

        /// <summary>Opens the last source when the user (or game / no-panel mode) asked for it.</summary>
        public void EnableDefaultSource()
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey);
            // Game mode reads its own value name. Nothing opens unless at least one device was
            // found.
            if (key != null && Convert.ToBoolean(key.GetValue(isGameMode ? "EnableDefaultSourceforGame" : "EnableDefaultSource", false)) && DevInfo.TotalDeviceCount > 0)
            {
                RCFunctionClass.RCFunctionCall(8000);
            }
        }

        /// <summary>A second panel ("Personal TV Agent 2") is already running.</summary>
        public bool CheckAnotherPanel()
        {
            // A nonzero window handle means a window with exactly this title exists.
            return Utility.FindWindow(null, "Personal TV Agent 2") != 0;
        }

        /// <summary>Exit: every viewer and playback window closes, then the program ends.</summary>
        public void CloseWindow()
        {
            // Closing this form raises FormClosed, which calls here again; the flag makes that
            // call return at once.
            if (exiting)
            {
                return;
            }
            exiting = true;
            // OpenViewers builds its list before any Close runs, so viewers that drop out while
            // closing do not disturb the loop.
            foreach (Tuple<Form, int, int, int> v in OpenViewers())
            {
                v.Item1.Close();
            }
            for (int i = 0; i < PbFile.Length; i++)
            {
                if (PbFile[i] != null)
                {
                    // Each playback window is closed and its slot emptied.
                    PbFile[i].ClosePLForm();
                    PbFile[i] = null;
                }
            }
            if (downloader.IsRunning)
            {
                downloader.AbortDownload();
            }
            try
            {
                // Wrapped so that a failure only writes to the log and does not stop the exit.
                Utility.ScreenSaver(true);
            }
            catch (Exception ex)
            {
                WriteErrorMessage("ScreenSaver error: " + ex.Message);
            }
            // Skipped when this call came from this form's own FormClosed handler.
            if (!IsDisposed && !closed)
            {
                Close();
            }
            // Ends the WPF application last, after the viewers, playback windows and download have
            // been handled.
            System.Windows.Application.Current.Shutdown();
        }

        public void MinWindow()
        {
            // Minimizes the WPF panel window, not this hidden form.
            InitWindow.StartForm.WindowState = System.Windows.WindowState.Minimized;
        }

        /// <summary>A patch that has run removes its file; its name is then forgotten.</summary>
        public void checkOldFile()
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (key != null)
            {
                string patch = Convert.ToString(key.GetValue("PatchName", string.Empty));
                // The stored name is removed only after its file no longer exists; while the file
                // exists, the value stays. DeleteValue with false does not throw when the value is
                // already gone.
                if (patch != string.Empty && !File.Exists(patch))
                {
                    key.DeleteValue("PatchName", false);
                }
                key.Close();
            }
        }

        /// <summary>Appends a line to ErrorLog.txt in the settings folder.</summary>
        public void WriteErrorMessage(string msg)
        {
            // The debug output is sent before the file write, so it appears even if the write
            // fails.
            Utility.OutputDebugMessage(msg);
            try
            {
                // Creates the folder on first use; an existing folder is left as it is.
                Directory.CreateDirectory(InitWindow.SettingFolder);
                // Each line starts with the local time in year/month/day hour:minute:second order.
                // The catch below means logging never throws.
                File.AppendAllText(Path.Combine(InitWindow.SettingFolder, "ErrorLog.txt"), DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss ") + msg + Environment.NewLine);
            }
            catch
            {
            }
        }
        #endregion

        #region Country, code page, capture size
        /// <summary>The text code page of a country (international dialling code).</summary>
        static int CodepageOf(int country)
        {
            // Example: 7 gives 1251. Any unlisted code, including the default 0, gives 1252.
            switch (country)
            {
                case 886: case 852: return 950;
                case 86: return 936;
                case 81: return 932;
                case 82: return 949;
                case 7: case 380: case 375: return 1251;
                case 30: return 1253;
                case 90: return 1254;
                case 972: return 1255;
                case 966: case 971: case 20: return 1256;
                case 66: return 874;
                case 48: case 420: case 36: return 1250;
                default: return 1252;
            }
        }

        /// <summary>The code page follows CountryCode; it is kept for the next start.</summary>
        public void SaveCodepage()
        {
            // The field is updated even when the key cannot be opened; in that case the value is
            // simply not written.
            Codepage = CodepageOf(CountryCode);
            RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (key != null)
            {
                key.SetValue("Codepage", Codepage);
                key.Close();
            }
        }

        /// <summary>Keeps each device's digital mode (DVB-T, DMB-TH, ISDB-T 1seg) for the next start.</summary>
        public void SwitchDMBMode()
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (key != null)
            {
                for (int i = 0; i < DeviceIs.Length; i++)
                {
                    // Values are named "0DSourceType", "1DSourceType" and so on, which FindDevices
                    // reads back by the same index.
                    key.SetValue(i + "DSourceType", (int)DeviceIs[i].dSourceType);
                }
                key.Close();
            }
        }

        /// <summary>
        /// The capture size of a resolution choice; 576-line sizes become 480 lines on NTSC, and a
        /// size the device does not offer gives its first offered size.
        /// </summary>
        public void CheckResolution(VideoStandard standard, eResolution res, List<TalviVel.GC.AnalogType.Resolution> resList, out int width, out int height)
        {
            // The enum value's name must be "Resolution_" followed by WxH. Example:
            // Resolution_720x576 gives width 720 and height 576.
            string[] wh = res.ToString().Substring("Resolution_".Length).Split('x');
            width = Convert.ToInt32(wh[0]);
            height = Convert.ToInt32(wh[1]);
            if (standard.ToString().Contains("NTSC") || standard == TalviVel.GC.AnalogType.VideoStandard.vsPAL_M || standard == TalviVel.GC.AnalogType.VideoStandard.vsPAL_60)
            {
                // On NTSC, PAL-M and PAL-60, 576 becomes 480 and 288 becomes 240; other heights
                // are unchanged.
                height = height == 576 ? 480 : height == 288 ? 240 : height;
            }
            if (resList != null && resList.Count > 0)
            {
                // Copied to locals because a lambda cannot capture out parameters.
                int w = width, h = height;
                if (!resList.Exists(r => r.width == w && r.height == h))
                {
                    // The first offered size replaces any size not listed exactly; a null or empty
                    // list keeps the computed size.
                    width = resList[0].width;
                    height = resList[0].height;
                }
            }
        }

        /// <summary>Total number of EPG entries over all services of a guide table.</summary>
        public static int EPGTotalCount<T>(SortedDictionary<int, SortedDictionary<int, T>> EPGData)
        {
            int total = 0;
            foreach (SortedDictionary<int, T> service in EPGData.Values)
            {
                // Sums the entries of each service. Services with 3 and 5 entries give 8.
                total += service.Count;
            }
            return total;
        }

        /// <summary>PID and VID of a USB device path.</summary>
        static int[] PidVid(string path)
        {
            string p = (path ?? string.Empty).ToLower();
            // Searches the lowercased path, so "VID_" and "vid_" are both found.
            int v = p.IndexOf("vid_"), d = p.IndexOf("pid_");
            int[] ids = new int[2];
            // The four characters after "pid_" are read as hex, so "pid_abcd" gives 43981. A
            // missing tag, a path too short for four digits, or bad hex leaves 0.
            if (d >= 0 && p.Length >= d + 8) int.TryParse(p.Substring(d + 4, 4), System.Globalization.NumberStyles.HexNumber, null, out ids[0]);
            if (v >= 0 && p.Length >= v + 8) int.TryParse(p.Substring(v + 4, 4), System.Globalization.NumberStyles.HexNumber, null, out ids[1]);
            return ids;
        }
        #endregion
    }
}
