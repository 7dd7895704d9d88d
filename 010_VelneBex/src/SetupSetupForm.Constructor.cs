/*
 * Builds the setup window. It fills the time-zone list and loads saved preferences from the
 * current user's registry key into the controls, also copying several of them onto
 * InitWindow.MainPanel. It then lists the UI theme folders, creates the scan, signal-check,
 * elapsed-time and update timers, wires the event handlers, shows the UI page first, and fills the
 * language list from Lang.ini. Control values are set before their change handlers are attached,
 * so loading settings does not run those handlers. The language combo is the exception: its
 * handler is attached earlier, and the nochange flag stays raised while that list is filled. The
 * fields hold channel lists, LNB values and scan progress state for the scanning code.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.IO;
using Microsoft.Win32;

using System.Management;

using TalviVel.GC.ATSCType;
using TalviVel.GC.DigitalType;
using TalviVel.GC.AnalogType;

namespace VelneBex
{
    /// <summary>
    /// Interaction logic for SetupSetupForm.xaml
    /// </summary>
    public partial class SetupSetupForm : Window
    {
        /// <summary>
        /// Channel entries of the DVB-T kind (DVBTCHInfo). It starts empty on every new form.
        /// </summary>
        private List<TalviVel.GC.DigitalType.DVBTCHInfo> pProgramInfo = new List<TalviVel.GC.DigitalType.DVBTCHInfo>();
        /// <summary>
        /// Channel entries of the ATSC kind (ATSCCHInfo). It also starts empty on every new form.
        /// </summary>
        private List<TalviVel.GC.ATSCType.ATSCCHInfo> tProgramInfo = new List<TalviVel.GC.ATSCType.ATSCCHInfo>();

        /// <summary>
        /// Elapsed scan time. It starts at zero ticks.
        /// </summary>
        private TimeSpan PassTime = new TimeSpan(0L);
        /// <summary>
        /// Reference time for scan timing. It holds the moment the form was constructed.
        /// </summary>
        private DateTime ScanTime = DateTime.Now;

        /// <summary>
        /// Current Index
        /// </summary>
        int chanow = 1;
       
        /// <summary>
        /// Starts at -1, which no combo index or count uses.
        /// </summary>
        int ATSCType = -1;

        /// <summary>
        /// Four slots, indexes 0 to 3, each starting at -1. The same shape is used for the high
        /// oscillator and LNB switch arrays below.
        /// </summary>
        int[] LowOscillator = new int[] { -1, -1, -1, -1 };
        int[] HighOscillator = new int[] { -1, -1, -1, -1 };
        int[] LNBSwitch = new int[] { -1, -1, -1, -1 };

        /// <summary>
        /// Fixed block of 160 analog channel entries. Indexes run 0 to 159, and each element is the
        /// default value of ChannelConfig.AnalogCHInfo until it is filled.
        /// </summary>
        ChannelConfig.AnalogCHInfo[] aInfo = new ChannelConfig.AnalogCHInfo[160];

        /// <summary>
        /// Ordered list of integer arrays. It starts empty.
        /// </summary>
        List<int[]> iSfreqtable = new List<int[]>();

        /// <summary>
        /// Ordered list of tuner indexes. It starts empty.
        /// </summary>
        List<int> TunerIndex = new List<int>();

        public SetupSetupForm()
        {
            // Must run first. It creates every named control that the rest of the constructor
            // reads or assigns.
            InitializeComponent();

            // Runs before the lists are filled and the values are loaded. Any text it sets on
            // controls is in place when the settings below are applied.
            ResetLanguage();

            #region TimeZone

            // Clears the list so the 34 entries below are its only items. The exact strings
            // matter, because the saved offset is later matched against them as "GMT " plus a
            // signed offset.
            cbTimeZone.Items.Clear();
            cbTimeZone.Items.Add("GMT -12:00");
            cbTimeZone.Items.Add("GMT -11:00");
            cbTimeZone.Items.Add("GMT -10:00");
            cbTimeZone.Items.Add("GMT -09:00");
            cbTimeZone.Items.Add("GMT -08:00");
            cbTimeZone.Items.Add("GMT -07:00");
            cbTimeZone.Items.Add("GMT -06:00");
            cbTimeZone.Items.Add("GMT -05:00");
            cbTimeZone.Items.Add("GMT -04:00");
            cbTimeZone.Items.Add("GMT -04:30");
            cbTimeZone.Items.Add("GMT -03:00");
            cbTimeZone.Items.Add("GMT -03:30");
            cbTimeZone.Items.Add("GMT -02:00");
            cbTimeZone.Items.Add("GMT -01:00");
            cbTimeZone.Items.Add("GMT +00:00");
            cbTimeZone.Items.Add("GMT +01:00");
            cbTimeZone.Items.Add("GMT +02:00");
            cbTimeZone.Items.Add("GMT +03:00");
            cbTimeZone.Items.Add("GMT +03:30");
            cbTimeZone.Items.Add("GMT +04:00");
            cbTimeZone.Items.Add("GMT +04:30");
            cbTimeZone.Items.Add("GMT +05:00");
            cbTimeZone.Items.Add("GMT +05:30");
            cbTimeZone.Items.Add("GMT +05:45");
            cbTimeZone.Items.Add("GMT +06:00");
            cbTimeZone.Items.Add("GMT +06:30");
            cbTimeZone.Items.Add("GMT +07:00");
            cbTimeZone.Items.Add("GMT +08:00");
            cbTimeZone.Items.Add("GMT +09:00");
            cbTimeZone.Items.Add("GMT +09:30");
            cbTimeZone.Items.Add("GMT +10:00");
            cbTimeZone.Items.Add("GMT +11:00");
            cbTimeZone.Items.Add("GMT +12:00");
            cbTimeZone.Items.Add("GMT +13:00");
            #endregion

            // Opens the key writable. If the key does not exist, OpenSubKey returns null, the
            // whole loading block is skipped, and every control keeps its XAML default, the time
            // zone included.
            RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (key != null)
            {
                // The transparency state comes from MainPanel, not from the registry. The level
                // slider and its label are enabled only while transparency is on.
                cbTransparent.IsChecked = InitWindow.MainPanel.isTranspatent;
                if (InitWindow.MainPanel.isTranspatent)
                {
                    lbTransparentlevel.IsEnabled = true;
                    sliTransparentlevel.IsEnabled = true;
                }
                else
                {
                    lbTransparentlevel.IsEnabled = false;
                    sliTransparentlevel.IsEnabled = false;                    
                }

                // Each GetValue supplies the given default when the value name is absent. For
                // example, a missing TransparentLevel puts the slider at 100.
                sliTransparentlevel.Value = Convert.ToInt32(key.GetValue("TransparentLevel", 100));
                cbColor.SelectedIndex = Convert.ToInt32(key.GetValue("PanelFontColor", 0));
                cbBackgroundColor.SelectedIndex = Convert.ToInt32(key.GetValue("PanelColor", 0));
                sliBorderSize.Value = Convert.ToInt32(key.GetValue("BorderSize", 3));
                sliDenoise.Value = Convert.ToInt32(key.GetValue("DenoiseLevel", 5));
                // The label shows the slider's number directly, because the slider's ValueChanged
                // handler is attached only later in the constructor.
                lbDenoiseValue.Content = sliDenoise.Value;
                cbAdvDenoise.IsChecked = Convert.ToBoolean(key.GetValue("UseAdvDenoise", false));

                // Game mode and normal mode keep separate registry values for the default-source
                // option. Only the one for the current mode is read.
                if (!InitWindow.MainPanel.isGameMode)
                {
                    cbEnableDefaultSource.IsChecked = Convert.ToBoolean(key.GetValue("EnableDefaultSource", false));
                }
                else
                {
                    cbEnableDefaultSource.IsChecked = Convert.ToBoolean(key.GetValue("EnableDefaultSourceforGame", false));
                }

                cbFNkey.SelectedIndex = Convert.ToInt32(key.GetValue("FNKey", 0));
                cbMinAlphakey.SelectedIndex = Convert.ToInt32(key.GetValue("MinAlphaKey", 0));
                cbRestoreAlphakey.SelectedIndex = Convert.ToInt32(key.GetValue("RestoreAlphaKey", 1));

                cbBackground.IsChecked = Convert.ToBoolean(key.GetValue("CustomBackground", false));
                // If no path was saved, the path box shows MainPanel.PictureFolder.
                tbBackgroundPath.Text = Convert.ToString(key.GetValue("CustomBackgroundPath", InitWindow.MainPanel.PictureFolder));
                // Enables the path box and browse button only when a custom background is on.
                // Otherwise they keep their XAML state.
                if (cbBackground.IsChecked == true)
                {
                    tbBackgroundPath.IsEnabled = true;
                    btBackground.IsEnabled = true;
                }

                {
                    // Parsed with the invariant culture, so a stored "1.25" reads as 1.25 whatever
                    // the user's locale. The default 1 becomes "1" and then 1.0.
                    sliPanelSize.Value = double.Parse(key.GetValue("PanelSize", 1).ToString(),
                                System.Globalization.CultureInfo.InvariantCulture);

                    cbRepeatCount.IsChecked = Convert.ToBoolean(key.GetValue("MarqueeRepeat", true));
                    // The repeat-count slider is usable only when repeating forever is off. The
                    // cast is safe here because IsChecked was just set from a non-null boolean.
                    sliRepeatCount.IsEnabled = !(bool)cbRepeatCount.IsChecked;
                    // From here on, each marquee value is set on its control and then copied to
                    // MainPanel, so the panel uses the loaded values before any handler has run.
                    InitWindow.MainPanel.RepeatForever = (bool)cbRepeatCount.IsChecked;

                    sliRepeatCount.Value = Convert.ToInt32(key.GetValue("MarqueeRepeatCount", 10));
                    lbRepeatCountValue.Content = sliRepeatCount.Value;
                    // MainPanel takes the slider's value rather than the raw registry value, after
                    // it is converted back to an integer.
                    InitWindow.MainPanel.RepeatCount = Convert.ToInt32(sliRepeatCount.Value);

                    sliDistance.Value = Convert.ToInt32(key.GetValue("MarqueeDistance", 1));
                    lbDistanceValue.Content = sliDistance.Value;
                    InitWindow.MainPanel.Distance = Convert.ToInt32(sliDistance.Value);

                    sliMoveInterval.Value = Convert.ToInt32(key.GetValue("MarqueeScrollInterval", 20));
                    lbMoveIntervalValue.Content = sliMoveInterval.Value;
                    InitWindow.MainPanel.ScrollInterval = Convert.ToInt32(sliMoveInterval.Value);

                    sliNextInterval.Value = Convert.ToInt32(key.GetValue("MarqueeStopInterval", 3));
                    lbNextIntervalValue.Content = sliNextInterval.Value;
                    InitWindow.MainPanel.StopInterval = Convert.ToInt32(sliNextInterval.Value);

                    // Both marquee sources are loaded whichever one is active. MarqueeType then
                    // decides which one is used.
                    tbMarqueeContent.Text = Convert.ToString(key.GetValue("MarqueeText", string.Empty));

                    tbMarqueeTextFile.Text = Convert.ToString(key.GetValue("MarqueeFile", string.Empty));

                    cbSVideoStandard.SelectedIndex = Convert.ToInt32(key.GetValue("SVideoStandard", 0));
                    // MainPanel stores the selected index of each video-standard combo, not its
                    // text.
                    InitWindow.MainPanel.SVideoStandard = cbSVideoStandard.SelectedIndex;

                    cbCompositeStandard.SelectedIndex = Convert.ToInt32(key.GetValue("CompositeStandard", 0));
                    InitWindow.MainPanel.CompositeStandard = cbCompositeStandard.SelectedIndex;

                    cbYpbprStandard.SelectedIndex = Convert.ToInt32(key.GetValue("YpbprStandard", 0));
                    InitWindow.MainPanel.YpbprStandard = cbYpbprStandard.SelectedIndex;

                    // The marquee type is stored only on MainPanel. No control holds it except the
                    // radio buttons set below.
                    InitWindow.MainPanel.MarqueeType = Convert.ToInt32(key.GetValue("MarqueeType", 0));

                    // Type 0 uses the typed text and type 1 uses a text file. Each case enables
                    // only its own input and button. Any other stored value leaves the radio
                    // buttons and inputs as they are in XAML and starts no marquee.
                    switch (InitWindow.MainPanel.MarqueeType)
                    {
                        case 0:
                            rbInputText.IsChecked = true;
                            tbMarqueeContent.IsEnabled = true;
                            btApplyText.IsEnabled = true;
                            tbMarqueeTextFile.IsEnabled = false;
                            btSelectTextFile.IsEnabled = false;

                            // Applies the loaded marquee right away. The second argument is false
                            // for the typed text here and true for the file path in the next case.
                            CallTVRtoSetMarquee(tbMarqueeContent.Text, false);
                            break;
                        case 1:
                            rbSelectFile.IsChecked = true;
                            tbMarqueeContent.IsEnabled = false;
                            btApplyText.IsEnabled = false;
                            tbMarqueeTextFile.IsEnabled = true;
                            btSelectTextFile.IsEnabled = true;

                            CallTVRtoSetMarquee(tbMarqueeTextFile.Text, true);
                            break;
                    }

                    // Converts the saved offset into one of the combo strings. For example,
                    // "08:00" becomes "+08:00" and so "GMT +08:00", while "-05:00" keeps its sign
                    // and becomes "GMT -05:00".
                    string strTimeZone = InitWindow.TimeZoneOffset;

                    if (!InitWindow.TimeZoneOffset.Contains("-"))
                    {
                        strTimeZone = "+" + strTimeZone;
                    }

                    // Without SelectedValuePath, SelectedValue is compared with the string items
                    // themselves. An offset with no matching entry leaves the combo with no
                    // selection.
                    cbTimeZone.SelectedValue = "GMT " + strTimeZone;

                    cbCountMV.SelectedIndex = Convert.ToInt32(key.GetValue("DMVCount", 2)) - 1;
                    cbCountTW.SelectedIndex = Convert.ToInt32(key.GetValue("DTWCount", 2)) - 1;

                    InitWindow.MainPanel.MVCount = cbCountMV.SelectedIndex + 1;
                    InitWindow.MainPanel.TWCount = cbCountTW.SelectedIndex + 1;

                    // A true value, which is also the default, selects the POP radio button. False
                    // selects PIP. The same rule applies to the TW pair below.
                    if (Convert.ToBoolean(key.GetValue("DMVPOP", true)))
                    {
                        rbMVPOP.IsChecked = true;
                    }
                    else
                    {
                        rbMVPIP.IsChecked = true;
                    }

                    if (Convert.ToBoolean(key.GetValue("DTWPOP", true)))
                    {
                        rbTWPOP.IsChecked = true;
                    }
                    else
                    {
                        rbTWPIP.IsChecked = true;
                    }
                }
            }
            // Reads every subfolder of the UI directory next to the executable. A folder becomes a
            // theme entry only if it contains About.png.
            UIDirectoryList = Directory.GetDirectories(System.Windows.Forms.Application.StartupPath + "\\UI");

            for (int i = 0; i < UIDirectoryList.Length; i++)
            {
                ComboBoxItem citem = new ComboBoxItem();
                if (File.Exists(UIDirectoryList[i] + "\\About.png"))
                {
                    citem.Content = UIDirectoryList[i];
                    cbChangeThtme.Items.Add(citem);

                    // InitWindow.UIFolder ends with a backslash, so one is appended before the
                    // comparison. The match is an exact, case-sensitive string comparison.
                    if ((UIDirectoryList[i] + "\\") == InitWindow.UIFolder)
                    {
                        // The item was just added, so Items.Count - 1 is its index.
                        cbChangeThtme.SelectedIndex = cbChangeThtme.Items.Count - 1;
                    }
                }
            }
            // Scan process
            #region Scan Timer
            AScan_timer = new System.Windows.Threading.DispatcherTimer();
            // The A scan ticks every 100 ms and the other five scan timers every 300 ms. None of
            // the timers created here are started, because a new DispatcherTimer is disabled until
            // it is started. Their Tick handlers run on the UI thread.
            AScan_timer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            AScan_timer.Tick += new EventHandler(AScan_timer_Tick);
            DScan_timer = new System.Windows.Threading.DispatcherTimer();
            DScan_timer.Interval = new TimeSpan(0, 0, 0, 0, 300);
            DScan_timer.Tick += new EventHandler(DScan_timer_Tick);
            FScan_timer = new System.Windows.Threading.DispatcherTimer();
            FScan_timer.Interval = new TimeSpan(0, 0, 0, 0, 300);
            FScan_timer.Tick += new EventHandler(FScan_timer_Tick);
            TScan_timer = new System.Windows.Threading.DispatcherTimer();
            TScan_timer.Interval = new TimeSpan(0, 0, 0, 0, 300);
            TScan_timer.Tick += new EventHandler(TScan_timer_Tick);
            CScan_timer = new System.Windows.Threading.DispatcherTimer();
            CScan_timer.Interval = new TimeSpan(0, 0, 0, 0, 300);
            CScan_timer.Tick += new EventHandler(CScan_timer_Tick);
            SScan_timer = new System.Windows.Threading.DispatcherTimer();
            SScan_timer.Interval = new TimeSpan(0, 0, 0, 0, 300);
            SScan_timer.Tick += new EventHandler(SScan_timer_Tick);

            // The six check timers share a 500 ms interval. Each has its own Tick handler.
            CheckA_timer = new System.Windows.Threading.DispatcherTimer();
            CheckA_timer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            CheckA_timer.Tick += new EventHandler(CheckA_timer_Tick);
            CheckD_timer = new System.Windows.Threading.DispatcherTimer();
            CheckD_timer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            CheckD_timer.Tick += new EventHandler(CheckD_timer_Tick);
            CheckF_timer = new System.Windows.Threading.DispatcherTimer();
            CheckF_timer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            CheckF_timer.Tick += new EventHandler(CheckF_timer_Tick);
            CheckT_timer = new System.Windows.Threading.DispatcherTimer();
            CheckT_timer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            CheckT_timer.Tick += new EventHandler(CheckT_timer_Tick);
            CheckC_timer = new System.Windows.Threading.DispatcherTimer();
            CheckC_timer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            CheckC_timer.Tick += new EventHandler(CheckC_timer_Tick);
            CheckS_timer = new System.Windows.Threading.DispatcherTimer();
            CheckS_timer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            CheckS_timer.Tick += new EventHandler(CheckS_timer_Tick);

            CountScanTime = new System.Windows.Threading.DispatcherTimer();
            // Ticks once a second, which is the step for counting elapsed scan time.
            CountScanTime.Interval = new TimeSpan(0, 0, 0, 1);
            CountScanTime.Tick += new EventHandler(CountScanTime_Tick);
            #endregion

            // The handlers are attached only after the stored values are in the controls.
            // Subscribing earlier would make the assignments above fire them during construction.
            btSleep.Click += new RoutedEventHandler(btSleep_Click);
            btMarquee.Click += new RoutedEventHandler(btMarquee_Click);
            btAnalogSetting.Click += new RoutedEventHandler(btAnalogSetting_Click);
            btOther.Click += new RoutedEventHandler(btOther_Click);
            btUpdate.Click += new RoutedEventHandler(btUpdate_Click);
            btSnapshot.Click += new RoutedEventHandler(btSnapshot_Click);
            btScan.Click += new RoutedEventHandler(btScan_Click);
            btOK.Click += new RoutedEventHandler(btOK_Click);
            btUI.Click += new RoutedEventHandler(btUI_Click);
            btMultiView.Click += new RoutedEventHandler(btMultiView_Click);
            btApply.Click += new RoutedEventHandler(btApply_Click);
            btCancel.Click += new RoutedEventHandler(btCancel_Click);
            btPower.Click += new RoutedEventHandler(btPower_Click);
            sliTime.ValueChanged += new RoutedPropertyChangedEventHandler<double>(sliTime_ValueChanged);
            SetupPage.MouseDown += new MouseButtonEventHandler(SetupPage_MouseDown);
            cbAutoUpdate.Checked += new RoutedEventHandler(cbAutoUpdate_Checked);
            cbAutoUpdate.Unchecked += new RoutedEventHandler(cbAutoUpdate_Unchecked);
            btUpdateCheck.Click += new RoutedEventHandler(btUpdateCheck_Click);
            btUpdateStart.Click += new RoutedEventHandler(btUpdateStart_Click);
            btUpdatePause.Click += new RoutedEventHandler(btUpdatePause_Click);
            btUpdateAbort.Click += new RoutedEventHandler(btUpdateAbort_Click);
            cbTransparent.Checked += new RoutedEventHandler(cbTransparent_Checked);
            cbTransparent.Unchecked += new RoutedEventHandler(cbTransparent_Unchecked);
            cbColor.SelectionChanged += new SelectionChangedEventHandler(cbColor_SelectionChanged);
            cbBackgroundColor.SelectionChanged += new SelectionChangedEventHandler(cbBackgroundColor_SelectionChanged);
            sliBorderSize.ValueChanged += new RoutedPropertyChangedEventHandler<double>(sliBorderSize_ValueChanged);
            sliBorderSize.LostFocus += new RoutedEventHandler(sliBorderSize_LostFocus);
            // Attached before the language list is filled at the end of the constructor. The
            // SelectedIndex assignment there therefore does raise this event, which is why
            // nochange is set around that loop.
            cbMultiLanguage.SelectionChanged += new SelectionChangedEventHandler(cbMultiLanguage_SelectionChanged);
            btCancelSleep.Click += new RoutedEventHandler(btCancelSleep_Click);

            // Each settings page is a panel in the same window. Only the UI page starts visible,
            // and the page buttons wired above switch between them.
            SleepPanel.Visibility = Visibility.Hidden;
            ATVPanel.Visibility = Visibility.Hidden;
            MarqueePanel.Visibility = Visibility.Hidden;
            OtherPanel.Visibility = Visibility.Hidden;
            UpdatePanel.Visibility = Visibility.Hidden;
            SnapshotPanel.Visibility = Visibility.Hidden;
            ScanPanel.Visibility = Visibility.Hidden;
            UIPanel.Visibility = Visibility.Visible;

            // Reacts when the whole window is shown or hidden, not just one of its pages.
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(SetupSetupForm_IsVisibleChanged);

            btRM.Click += new RoutedEventHandler(btRM_Click);
            cbBackground.Checked += new RoutedEventHandler(cbBackground_Checked);
            cbBackground.Unchecked += new RoutedEventHandler(cbBackground_Unchecked);
            btScanNow.Click += new RoutedEventHandler(btScanNow_Click);
            cbDevice.Loaded += new RoutedEventHandler(cbDevice_Loaded);
            cbDevice.SelectionChanged += new SelectionChangedEventHandler(cbDevice_SelectionChanged);
            btDevice.Click += new RoutedEventHandler(btDevice_Click);
            btSource.Click += new RoutedEventHandler(btSource_Click);
            btInputType.Click += new RoutedEventHandler(btInputType_Click);
            cbCountry.SelectionChanged += new SelectionChangedEventHandler(cbCountry_SelectionChanged);
            btDefaultTable.Click += new RoutedEventHandler(btDefaultTable_Click);
            btSourceBack.Click += new RoutedEventHandler(btSourceBack_Click);
            btInputTypeBack.Click += new RoutedEventHandler(btInputTypeBack_Click);
            btCountryBack.Click += new RoutedEventHandler(btCountryBack_Click);

            cbAdvDenoise.Checked += new RoutedEventHandler(cbAdvDenoise_Checked);
            cbAdvDenoise.Unchecked += new RoutedEventHandler(cbAdvDenoise_Unchecked);
            sliDenoise.ValueChanged += new RoutedPropertyChangedEventHandler<double>(sliDenoise_ValueChanged);
            sliDenoise.LostMouseCapture += new MouseEventHandler(sliDenoise_LostMouseCapture);
            cbEnableDefaultSource.Checked += new RoutedEventHandler(cbEnableDefaultSource_Checked);
            cbEnableDefaultSource.Unchecked += new RoutedEventHandler(cbEnableDefaultSource_Unchecked);
            cbFNkey.SelectionChanged += new SelectionChangedEventHandler(cbFNkey_SelectionChanged);
            cbMinAlphakey.SelectionChanged += new SelectionChangedEventHandler(cbMinAlphakey_SelectionChanged);
            cbRestoreAlphakey.SelectionChanged += new SelectionChangedEventHandler(cbRestoreAlphakey_SelectionChanged);
            sliTransparentlevel.ValueChanged += new RoutedPropertyChangedEventHandler<double>(sliTransparentlevel_ValueChanged);
            sliTransparentlevel.LostMouseCapture += new MouseEventHandler(sliTransparentlevel_LostMouseCapture);
            sliPanelSize.ValueChanged += new RoutedPropertyChangedEventHandler<double>(sliPanelSize_ValueChanged);
            sliPanelSize.LostMouseCapture += new MouseEventHandler(sliPanelSize_LostMouseCapture);
            cbChangeThtme.SelectionChanged += new SelectionChangedEventHandler(cbChangeThtme_SelectionChanged);
            btBackground.Click += new RoutedEventHandler(btBackground_Click);
            // The scan, update and analog panels each get their own visibility handler. Their
            // setup can then run when the page is switched to.
            ScanPanel.IsVisibleChanged += new DependencyPropertyChangedEventHandler(ScanPanel_IsVisibleChanged);
            UpdatePanel.IsVisibleChanged += new DependencyPropertyChangedEventHandler(UpdatePanel_IsVisibleChanged);
            cbCheckLock.Checked += new RoutedEventHandler(cbCheckLock_Checked);
            cbCheckLock.Unchecked += new RoutedEventHandler(cbCheckLock_Unchecked);
            cbInputType.SelectionChanged += new SelectionChangedEventHandler(cbInputType_SelectionChanged);
            cbTimeZone.SelectionChanged += new SelectionChangedEventHandler(cbTimeZone_SelectionChanged);
            ATVPanel.IsVisibleChanged += new DependencyPropertyChangedEventHandler(ATVPanel_IsVisibleChanged);
            cbAnalogAudioOutput.SelectionChanged += new SelectionChangedEventHandler(cbAnalogAudioOutput_SelectionChanged);

            cbRepeatCount.Checked += new RoutedEventHandler(cbRepeatCount_Checked);
            cbRepeatCount.Unchecked += new RoutedEventHandler(cbRepeatCount_Unchecked);
            sliRepeatCount.ValueChanged += new RoutedPropertyChangedEventHandler<double>(sliRepeatCount_ValueChanged);
            sliRepeatCount.LostMouseCapture += new MouseEventHandler(sliRepeatCount_LostMouseCapture);
            sliDistance.ValueChanged += new RoutedPropertyChangedEventHandler<double>(sliDistance_ValueChanged);
            sliDistance.LostMouseCapture += new MouseEventHandler(sliDistance_LostMouseCapture);
            sliMoveInterval.ValueChanged += new RoutedPropertyChangedEventHandler<double>(sliMoveInterval_ValueChanged);
            sliMoveInterval.LostMouseCapture += new MouseEventHandler(sliMoveInterval_LostMouseCapture);
            sliNextInterval.ValueChanged += new RoutedPropertyChangedEventHandler<double>(sliNextInterval_ValueChanged);
            sliNextInterval.LostMouseCapture += new MouseEventHandler(sliNextInterval_LostMouseCapture);
            rbInputText.Checked += new RoutedEventHandler(rbInputText_Checked);
            rbSelectFile.Checked += new RoutedEventHandler(rbSelectFile_Checked);
            btApplyText.Click += new RoutedEventHandler(btApplyText_Click);
            btSelectTextFile.Click += new RoutedEventHandler(btSelectTextFile_Click);
            btStartMarquee.Click += new RoutedEventHandler(btStartMarquee_Click);
            cbCountMV.SelectionChanged += new SelectionChangedEventHandler(cbCountMV_SelectionChanged);
            cbCountTW.SelectionChanged += new SelectionChangedEventHandler(cbCountTW_SelectionChanged);
            rbMVPOP.Checked += new RoutedEventHandler(rbMVPOP_Checked);
            rbMVPIP.Checked += new RoutedEventHandler(rbMVPIP_Checked);
            rbTWPOP.Checked += new RoutedEventHandler(rbTWPOP_Checked);
            rbTWPIP.Checked += new RoutedEventHandler(rbTWPIP_Checked);
            cbSVideoStandard.SelectionChanged += new SelectionChangedEventHandler(cbSVideoStandard_SelectionChanged);
            cbCompositeStandard.SelectionChanged += new SelectionChangedEventHandler(cbCompositeStandard_SelectionChanged);
            cbYpbprStandard.SelectionChanged += new SelectionChangedEventHandler(cbYpbprStandard_SelectionChanged);

            // PreviewKeyDown runs before the text box processes the key. The handler can therefore
            // see, or stop, each key for the oscillator and switch values.
            tbLowOscillator.PreviewKeyDown += new KeyEventHandler(tbLowOscillator_PreviewKeyDown);
            tbHighOscillator.PreviewKeyDown += new KeyEventHandler(tbHighOscillator_PreviewKeyDown);
            tbLNBSwitch.PreviewKeyDown += new KeyEventHandler(tbLNBSwitch_PreviewKeyDown);

            cbDiseqc.SelectionChanged += new SelectionChangedEventHandler(cbDiseqc_SelectionChanged);

            // One button for each of four satellites, next to the four-slot oscillator and switch
            // arrays.
            btFirstSatellite.Click += new RoutedEventHandler(btFirstSatellite_Click);
            btSecondSatellite.Click += new RoutedEventHandler(btSecondSatellite_Click);
            btThirdSatellite.Click += new RoutedEventHandler(btThirdSatellite_Click);
            btFourthSatellite.Click += new RoutedEventHandler(btFourthSatellite_Click);
            cbSelectLNB.SelectionChanged += new SelectionChangedEventHandler(cbSelectLNB_SelectionChanged);

            btDiseqcOK.Click += new RoutedEventHandler(btDiseqcOK_Click);
            btDiseqcCancel.Click += new RoutedEventHandler(btDiseqcCancel_Click); 

            #region Checkupdata

            // Checks every 5 seconds once enabled. It is explicitly disabled here, so no update
            // check runs until code enables it.
            CheckUpdateTimer = new DispatcherTimer();
            CheckUpdateTimer.Interval = new TimeSpan(0, 0, 5);
            CheckUpdateTimer.Tick += new EventHandler(CheckUpdateTimer_Tick);
            CheckUpdateTimer.IsEnabled = false;

            #endregion

            // The progress bar and elapsed-time label stay hidden until a scan runs.
            pbScan.Visibility = Visibility.Hidden;
            lbScanTime.Visibility = Visibility.Hidden;

            try
            {
                // Reads the language names from Language\Lang.ini next to the executable. Any
                // failure here, including a Count that is not a number, is logged instead of being
                // thrown out of the constructor.
                TalviVel.GetIniFile inFile = new TalviVel.GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Language\\Lang.ini");
                // A missing Count reads as "1", so the loop then adds a single entry.
                int iValue = Convert.ToInt32(inFile.GetStrValue("List", "Count", "1"));

                // Raised before any item is added or selected, because the SelectionChanged
                // handler is already attached.
                nochange = true;
                // Keys run from "1" to Count. With Count = 3 and the current language stored under
                // key "2", the loop adds three items and selects index 1.
                for (int i = 1; i < iValue + 1; i++)
                {
                    // A missing numbered entry reads as "English". Such an entry can also match
                    // the current language and be selected.
                    string strvalue = Convert.ToString(inFile.GetStrValue("List", i.ToString(), "English"));

                    cbMultiLanguage.Items.Add(strvalue);

                    if (strvalue == InitWindow.MainPanel.Language)
                    {
                        cbMultiLanguage.SelectedIndex = i - 1;
                    }
                }
                // Lowered only after every item and the matching selection are in place.
                nochange = false;
                inFile.Dispose();

            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("SetupSetupForm init error: " + ex.Message);
            }

            // Runs last, after every list and value is filled, so the font sizing covers the fully
            // loaded controls.
            ChangeFontSize();
        }
    }
}
