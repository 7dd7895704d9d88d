/*
 * Walks the user through a setup window in steps: device, then source, then input type, then
 * country or city, and finally passes the chosen source to InitWindow.MainPanel, which opens the
 * matching viewer. Each step is a group of controls. The Next and Back handlers switch groups
 * between Visible and Hidden, and showing the window resets them according to bNeedChanged. The
 * constructor restores the AV standards from the current-user registry key, creates the check
 * timers, wires every handler and ends by calling getDevicelist. Check-lock and AV-standard
 * choices are written both to the registry and to MainPanel, so other windows see them at once.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Win32;

using TalviVelUtility;
using ChannelConfig;
using TalviVel.GC.AnalogType;
using TalviVel.GC.DigitalType;
using TalviVel.GC.ATSCType;



namespace VelneBex
{
    /// <summary>
    /// Wizard.xaml 的互動邏輯
    /// </summary>
    public partial class Wizard : Window
    {
        #region Variable

        #region Constant

        #region Device
        /// <summary>
        /// SelectedDeviceIndex is copied from cbDevice when Next is pressed on the device step.
        /// SelectedTunerIndex starts at 0 and is the index btOK_Click uses into the per-tuner
        /// viewer arrays.
        /// </summary>
        private int SelectedDeviceIndex = 0;
        private int SelectedTunerIndex = 0;
        #endregion

        #region Chanenl Config
        /// <summary>
        /// Analog channel info has a fixed 160 slots, the digital and ATSC program lists grow as
        /// needed, and fInfo starts null.
        /// </summary>
        private ChannelConfig.AnalogCHInfo[] aInfo = new AnalogCHInfo[160];

        private List<TalviVel.GC.DigitalType.DVBTCHInfo> pProgramInfo = new List<TalviVel.GC.DigitalType.DVBTCHInfo>();

        private FMInfo[] fInfo;

        private List<TalviVel.GC.ATSCType.ATSCCHInfo> tProgramInfo = new List<TalviVel.GC.ATSCType.ATSCCHInfo>();

        /// <summary>
        /// One int array per entry, so the list can hold any number of frequency tables.
        /// </summary>
        private List<int[]> iSfreqtable = new List<int[]>();

        /// <summary>
        /// The A and F tables are flat arrays, while the D and T tables are jagged, with one inner
        /// array per table; iDfreqtableList starts at 0.
        /// </summary>
        public int[] iAfreqtable;
        public int[][] iDfreqtable;
        public int[] iFfreqtable;
        public int[][] iTfreqtable;
        public int[] iDfreqoneseqCount;
        public int[] iDfreqfullseqCount;
        public int[] iDfreqtableNumber;
        public int iDfreqtableList = 0;
        #endregion

        #region Diseqc

        /// <summary>
        /// Cleared and refilled by GetSourceList on every Next from the device step, so it never
        /// keeps entries from a previously chosen device.
        /// </summary>
        private List<int> TunerIndex=new List<int>();
        
        private string selCity;
        private int cbDiseqcIndex=0;
        /// <summary>
        /// One slot for each of the four satellite buttons; every slot starts at -1 until a value
        /// is entered.
        /// </summary>
        private int[] LowOscillator = new int[] { -1, -1, -1, -1 };
        private int[] HighOscillator = new int[] { -1, -1, -1, -1 };
        private int[] LNBSwitch = new int[] { -1, -1, -1, -1 };
        private int DiseqcIndex = 0;

        #endregion

        #region Scan
        /// <summary>
        /// Starts at -1, so it holds no input type until one is chosen.
        /// </summary>
        private int ATSCType = -1;
        /// <summary>值為true代表有做 Scan動作,若值為false代表只做Change Source動作。</summary>
        private bool isScan = false;

        //Scan timer
        private DispatcherTimer CheckA_timer = null;
        /// <summary>
        /// Each Check timer is given a 500 ms tick in the constructor. A DispatcherTimer stays
        /// stopped until Start is called or IsEnabled is set.
        /// </summary>
        private DispatcherTimer CheckD_timer = null;
        private DispatcherTimer CheckF_timer = null;
        private DispatcherTimer CheckT_timer = null;
        private DispatcherTimer CheckC_timer = null;
        private DispatcherTimer CheckS_timer = null;
        /// <summary>
        /// CountScanTime adds one second to PassTime per tick. ScanTime is stamped when the window
        /// object is created.
        /// </summary>
        private DispatcherTimer CountScanTime = null;
        private TimeSpan PassTime = new TimeSpan(0);
        private DateTime ScanTime = DateTime.Now;

        //Scan channel
        private int chanow = 1;
        /// <summary>
        /// scanch and chanow are reset to 0 and 1 every time the window becomes visible.
        /// </summary>
        private int scanch = 0;
        private int scandcount = 0;

        //Change source 使用
        public bool bNeedChanged = true; //值為true表示無論如何一定要出現ChangeSource的視窗
        private bool bNeedRestart = false; //值為true表示需先stop再start系統
        private bool isFinishThread = true; //值為true表示scan結束

        //Advance option
        private bool skiptest = false;
        private bool skipscramble = false;
        private bool CableofAntenna = false;
        #endregion

        #endregion
        #endregion

        #region Constructor
        /// <summary>
        /// The registry values are applied before the standard combos get their SelectionChanged
        /// handlers. Because of that, restoring a saved index does not write it straight back
        /// through SaveAVStandard. The same holds for cbSelectSource, which is set to 0 before its
        /// handler is attached.
        /// </summary>
        public Wizard()
        {
            // Must run first: the named controls used below only exist after the XAML is loaded.
            InitializeComponent();

            //2012/12/31 Add AV Standard selection part
            RegistryKey Key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (Key != null)
            {
                // A missing value falls back to 0, so the first entry is selected; a stored 1
                // selects the second. The index is mirrored into MainPanel so capture viewers have
                // it even if the AV step is never opened.
                cbSVideoStandard.SelectedIndex = Convert.ToInt32(Key.GetValue("SVideoStandard", 0));
                InitWindow.MainPanel.SVideoStandard = cbSVideoStandard.SelectedIndex;

                cbCompositeStandard.SelectedIndex = Convert.ToInt32(Key.GetValue("CompositeStandard", 0));
                InitWindow.MainPanel.CompositeStandard = cbCompositeStandard.SelectedIndex;

                cbYpbprStandard.SelectedIndex = Convert.ToInt32(Key.GetValue("YpbprStandard", 0));
                InitWindow.MainPanel.YpbprStandard = cbYpbprStandard.SelectedIndex;

                cbSelectSource.SelectedIndex = 0;
            }

            //初始化timer
            CheckA_timer = new DispatcherTimer();
            // 500 ms gives the scan checks two polls per second; the timers are only created here,
            // not started.
            CheckA_timer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            CheckA_timer.Tick += new EventHandler(CheckA_timer_Tick);

            CheckD_timer = new DispatcherTimer();
            CheckD_timer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            CheckD_timer.Tick += new EventHandler(CheckD_timer_Tick);

            CheckF_timer = new DispatcherTimer();
            CheckF_timer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            CheckF_timer.Tick += new EventHandler(CheckF_timer_Tick);

            CheckT_timer = new DispatcherTimer();
            CheckT_timer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            CheckT_timer.Tick += new EventHandler(CheckT_timer_Tick);

            CheckC_timer = new DispatcherTimer();
            CheckC_timer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            CheckC_timer.Tick += new EventHandler(CheckC_timer_Tick);

            CheckS_timer = new DispatcherTimer();
            CheckS_timer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            CheckS_timer.Tick += new EventHandler(CheckS_timer_Tick);

            CountScanTime = new DispatcherTimer();
            // One-second interval, so each tick of CountScanTime_Tick adds exactly one second to
            // PassTime.
            CountScanTime.Interval = new TimeSpan(0, 0, 0, 1);
            CountScanTime.Tick += new EventHandler(CountScanTime_Tick);

            //事件宣告
            btScanNow.Click += new RoutedEventHandler(btScanNow_Click);
            // Subscribed before cbDevice.SelectedIndex is set to 0 further down. That assignment
            // therefore already raises cbDevice_SelectionChanged when at least one device is
            // counted.
            cbDevice.SelectionChanged += new SelectionChangedEventHandler(cbDevice_SelectionChanged);
            btDevice.Click += new RoutedEventHandler(btDevice_Click);
            btSource.Click += new RoutedEventHandler(btSource_Click);
            btInputType.Click += new RoutedEventHandler(btInputType_Click);
            cbCountry.SelectionChanged += new SelectionChangedEventHandler(cbCountry_SelectionChanged);
            btDefaultTable.Click += new RoutedEventHandler(btDefaultTable_Click);
            btSourceBack.Click += new RoutedEventHandler(btSourceBack_Click);
            btInputTypeBack.Click += new RoutedEventHandler(btInputTypeBack_Click);
            btCountryBack.Click += new RoutedEventHandler(btCountryBack_Click);
            cbCheckLock.Checked += new RoutedEventHandler(cbCheckLock_Checked);
            cbCheckLock.Unchecked += new RoutedEventHandler(cbCheckLock_Unchecked);
            cbInputType.SelectionChanged += new SelectionChangedEventHandler(cbInputType_SelectionChanged);

            //2012/12/31 Add AV Standard selection part
            cbSVideoStandard.SelectionChanged += new SelectionChangedEventHandler(cbSVideoStandard_SelectionChanged);
            cbCompositeStandard.SelectionChanged += new SelectionChangedEventHandler(cbCompositeStandard_SelectionChanged);
            cbYpbprStandard.SelectionChanged += new SelectionChangedEventHandler(cbYpbprStandard_SelectionChanged);

            //2012/12/31 Add by Diseqc part
            tbLowOscillator.PreviewKeyDown += new KeyEventHandler(tbLowOscillator_PreviewKeyDown);
            tbHighOscillator.PreviewKeyDown += new KeyEventHandler(tbHighOscillator_PreviewKeyDown);
            tbLNBSwitch.PreviewKeyDown += new KeyEventHandler(tbLNBSwitch_PreviewKeyDown);
            cbDiseqc.SelectionChanged += new SelectionChangedEventHandler(cbDiseqc_SelectionChanged);
            btFirstSatellite.Click += new RoutedEventHandler(btFirstSatellite_Click);
            btSecondSatellite.Click += new RoutedEventHandler(btSecondSatellite_Click);
            btThirdSatellite.Click += new RoutedEventHandler(btThirdSatellite_Click);
            btFourthSatellite.Click += new RoutedEventHandler(btFourthSatellite_Click);
            cbSelectLNB.SelectionChanged += new SelectionChangedEventHandler(cbSelectLNB_SelectionChanged);
            btDiseqcOK.Click += new RoutedEventHandler(btDiseqcOK_Click);
            btDiseqcCancel.Click += new RoutedEventHandler(btDiseqcCancel_Click);

            //2012/12/31 Add AV Standard setting and Audio source part
            grAV.IsVisibleChanged += new DependencyPropertyChangedEventHandler(grAV_IsVisibleChanged);
            grAudioSource.IsVisibleChanged += new DependencyPropertyChangedEventHandler(grAudioSource_IsVisibleChanged);
            cbAdudioFilter.SelectionChanged += new SelectionChangedEventHandler(cbAdudioFilter_SelectionChanged);
            cbAudioIndex.SelectionChanged += new SelectionChangedEventHandler(cbAudioIndex_SelectionChanged);


            btInputCountry.Click += new RoutedEventHandler(btInputCountry_Click);
            btCityBack.Click += new RoutedEventHandler(btCityBack_Click);
            btSelectSource.Click += new RoutedEventHandler(btSelectSource_Click);
            btStandardBack.Click += new RoutedEventHandler(btStandardBack_Click);
            cbSelectSource.SelectionChanged += new SelectionChangedEventHandler(cbSelectSource_SelectionChanged);



            //設定初始顯示畫面
            if (InitWindow.MainPanel.DevInfo.TotalDeviceCount > 0)
            {
                lbDevice.Visibility = Visibility.Visible;
                btDevice.Visibility = Visibility.Visible;
                cbDevice.Visibility = Visibility.Visible;
                cbDevice.SelectedIndex = 0;
            }

            // The progress bar and scan time stay hidden until a scan shows them.
            pbScan.Visibility = Visibility.Hidden;
            lbScanTime.Visibility = Visibility.Hidden;

            //設定視窗可拖拉
            this.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(Wizard_MouseLeftButtonDown);
            //每次顯示就重新設畫面
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(Wizard_IsVisibleChanged);

            //事件宣告
            btOK.Click += new RoutedEventHandler(btOK_Click);
            btApply.Click += new RoutedEventHandler(btApply_Click);
            btCancel.Click += new RoutedEventHandler(btCancel_Click);

            //初始 logo
            LoadImage();
            ResetLanguage();
            ChangeFontSize();

            getDevicelist();
        }
        #endregion

        #region 介面設定

        #region 設定文字大小
        /// <summary>
        /// Fixed sizes: step labels 16, combo boxes 14, buttons and check boxes 12, and the
        /// scan-time and advanced-option headings 18. Set in code, they override whatever the XAML
        /// gives.
        /// </summary>
        private void ChangeFontSize()
        {
            cbDevice.FontSize = 14;
            lbDevice.FontSize = 16;
            btDevice.FontSize = 12;

            cbSource.FontSize = 14;
            lbSource.FontSize = 16;
            btSource.FontSize = 12;
            btSourceBack.FontSize = 12;

            cbInputType.FontSize = 14;
            lbInputType.FontSize = 16;
            btInputType.FontSize = 12;
            btInputTypeBack.FontSize = 12;

            cbCountry.FontSize = 14;
            lbCountry.FontSize = 16;
            btCountryBack.FontSize = 12;

            btDefaultTable.FontSize = 12;
            btScanNow.FontSize = 12;
            cbSpacing.FontSize = 12;
            tbScanResult.FontSize = 12;
            btApply.FontSize = 12;
            btCancel.FontSize = 12;
            btOK.FontSize = 12;

            lbScanTime.FontSize = 18;
            cb8VSB.FontSize = 12;
            cbQAMSTD.FontSize = 12;
            cbQAMHRC.FontSize = 12;
            cbQAMIRC.FontSize = 12;

            lbAdvOption.FontSize = 18;
            cbCheckLock.FontSize = 12;
            cbAntenna.FontSize = 12;
            cbSkipTestChannel.FontSize = 12;
            cbSkipScramble.FontSize = 12;
            tbDebug.FontSize = 14;

            lbSVideoStandard.FontSize = 16;
            cbSVideoStandard.FontSize = 14;
            lbCompositeStandard.FontSize = 16;
            cbCompositeStandard.FontSize = 14;
            lbYpbprStandard.FontSize = 16;
            cbYpbprStandard.FontSize = 14;

            cbSymbolRate.FontSize = 14;
            lbSymbolRate.FontSize = 16;

            //20141126 Add Special DVBS device Message 
            tbMemo.FontSize = 14;

            lbSatelliteName.FontSize = 16;
            cbSatelliteName.FontSize = 14;
            lbLowOscillator.FontSize = 12;
            lbHighOscillator.FontSize = 12;
            lbLNBSwitch.FontSize = 12;
            lbMHZ1.FontSize = 12;
            lbMHZ2.FontSize = 12;
            lbMHZ3.FontSize = 12;
            tbLowOscillator.FontSize = 12;
            tbHighOscillator.FontSize = 12;
            tbLNBSwitch.FontSize = 12;
            lbSelectLNB.FontSize = 16;
            cbSelectLNB.FontSize = 14;
            btDiseqcOK.FontSize = 12;
            btDiseqcCancel.FontSize = 12;

            cbDiseqc.FontSize = 14;
            lbDiseqcCount.FontSize = 16;
            cbFirstSatellite.FontSize = 12;
            cbSecondSatellite.FontSize = 12;
            cbThirdSatellite.FontSize = 12;
            cbFourthSatellite.FontSize = 12;
            btFirstSatellite.FontSize = 12;
            btSecondSatellite.FontSize = 12;
            btThirdSatellite.FontSize = 12;
            btFourthSatellite.FontSize = 12;

            lbAudioFilter.FontSize = 16;
            cbAdudioFilter.FontSize = 14;
            lbAduioIndex.FontSize = 16;
            cbAudioIndex.FontSize = 14;

            lbSelectSource.FontSize = 16;
            cbSelectSource.FontSize = 14;
            btSelectSource.FontSize = 12;
            btStandardBack.FontSize = 12;
            
        }
        #endregion

        #endregion

        #region 視窗函式

        #region Show or Hide Wizard Form
        /// <summary>
        /// bNeedChanged is true when this runs on a show, so the wizard starts at the device step.
        /// A caller that sets it false just before showing skips that step and returns to the step
        /// for the current source. The flag is set back to true at the end of every change, hides
        /// included, so false lasts for one show only.
        /// </summary>
        void Wizard_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (Visibility == Visibility.Visible)
            {
                scanch = 0;
                chanow = 1;

                // Full restart: only the device step is visible, and the country, symbol-rate and
                // input-type controls are hidden.
                if (bNeedChanged)
                {
                    btDevice.Visibility = Visibility.Visible;
                    lbDevice.Visibility = Visibility.Visible;
                    cbDevice.Visibility = Visibility.Visible;

                    btScanNow.Visibility = Visibility.Hidden;
                    btDefaultTable.Visibility = Visibility.Hidden;

                    lbCountry.Visibility = Visibility.Hidden;
                    cbCountry.Visibility = Visibility.Hidden;
                    btCountryBack.Visibility = Visibility.Hidden;

                    lbChannelCount.Content = string.Empty;

                    cbSymbolRate.Visibility = Visibility.Hidden;
                    lbSymbolRate.Visibility = Visibility.Hidden;

                    btInputType.Visibility = Visibility.Hidden;
                    cbInputType.Visibility = Visibility.Hidden;
                    lbInputType.Visibility = Visibility.Hidden;
                    btInputTypeBack.Visibility = Visibility.Hidden;
                }
                else
                {
                    // Device kept: its step stays hidden, and the next step is chosen from the
                    // name of the selected source.
                    btDevice.Visibility = Visibility.Hidden;
                    lbDevice.Visibility = Visibility.Hidden;
                    cbDevice.Visibility = Visibility.Hidden;

                    try
                    {
                        // Matching uses Contains on the source name. DVB-S shows the DiSEqC list
                        // without a country; any name without ATSC goes to the country step; ATSC
                        // goes to the input-type step.
                        if (cbSource.SelectedValue.ToString().Contains("DVB-S"))
                        {

                            btScanNow.Visibility = Visibility.Visible;
                            lbCountry.Visibility = Visibility.Hidden;
                            cbCountry.Visibility = Visibility.Hidden;
                            btCountryBack.Visibility = Visibility.Visible;
                            lbChannelCount.Content = string.Empty;
                            grDiseqclist.Visibility = Visibility.Visible;
                            btInputType.Visibility = Visibility.Hidden;
                            cbInputType.Visibility = Visibility.Hidden;
                            lbInputType.Visibility = Visibility.Hidden;
                            btInputTypeBack.Visibility = Visibility.Hidden;
                        }
                        else if (!cbSource.SelectedValue.ToString().Contains("ATSC")) 
                        {
                            btScanNow.Visibility = Visibility.Visible;

                            lbCountry.Visibility = Visibility.Visible;
                            cbCountry.Visibility = Visibility.Visible;
                            btCountryBack.Visibility = Visibility.Visible;

                            lbChannelCount.Content = string.Empty;
                            btInputType.Visibility = Visibility.Hidden;
                            cbInputType.Visibility = Visibility.Hidden;
                            lbInputType.Visibility = Visibility.Hidden;
                            btInputTypeBack.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            btScanNow.Visibility = Visibility.Hidden;
                            btDefaultTable.Visibility = Visibility.Hidden;

                            lbCountry.Visibility = Visibility.Hidden;
                            cbCountry.Visibility = Visibility.Hidden;
                            btCountryBack.Visibility = Visibility.Hidden;

                            lbChannelCount.Content = string.Empty;

                            btInputType.Visibility = Visibility.Visible;
                            cbInputType.Visibility = Visibility.Visible;
                            lbInputType.Visibility = Visibility.Visible;
                            btInputTypeBack.Visibility = Visibility.Visible;
                        }
                    }
                    catch
                    {
                        btScanNow.Visibility = Visibility.Visible;
                        btDefaultTable.Visibility = Visibility.Visible;

                        lbCountry.Visibility = Visibility.Visible;
                        cbCountry.Visibility = Visibility.Visible;
                        btCountryBack.Visibility = Visibility.Visible;

                        lbChannelCount.Content = string.Empty;

                        btInputType.Visibility = Visibility.Hidden;
                        cbInputType.Visibility = Visibility.Hidden;
                        lbInputType.Visibility = Visibility.Hidden;
                        btInputTypeBack.Visibility = Visibility.Hidden;
                    }

                    try
                    {
                        // SourceType 2 is DVB-S in GetSourceList. If the first device's first
                        // digital tuner is that type, the memo gets the DVB-S prompt. When the
                        // device or digital list is empty, the index throws and the empty catch
                        // keeps the memo as it was.
                        if (InitWindow.MainPanel.DevInformation[0].DigitalInfo[0].SourceType == 2)
                        {
                            tbMemo.Text = TalviVelUtility.Utility.GetLanuageString("SelectDVBSDevice", "Please select the product model name you purchased (e.g. Satellite product: DVB-S) and click “Next” to go the next step");
                        }
                    }
                    catch { }
                }

                    // Applied in both branches: the source step, scan progress, advanced options,
                    // AV grid and DiSEqC grid are always hidden on a show.
                    btSource.Visibility = Visibility.Hidden;
                    cbSource.Visibility = Visibility.Hidden;
                    lbSource.Visibility = Visibility.Hidden;
                    btSourceBack.Visibility = Visibility.Hidden;

                    pbScan.Visibility = Visibility.Hidden;
                    lbScanTime.Visibility = Visibility.Hidden;
                    tbScanResult.Visibility = Visibility.Hidden;
                    cbSpacing.Visibility = Visibility.Hidden;
                    tbDebug.Visibility = Visibility.Hidden;
                    
                    // The memo is the only always-visible hint; its text comes from ResetLanguage
                    // or the DVB-S prompt above.
                    tbMemo.Visibility = Visibility.Visible;

                    cbAntenna.Visibility = Visibility.Hidden;
                    cb8VSB.Visibility = Visibility.Hidden;
                    cbQAMSTD.Visibility = Visibility.Hidden;
                    cbQAMHRC.Visibility = Visibility.Hidden;
                    cbQAMIRC.Visibility = Visibility.Hidden;
                    lbAdvOption.Visibility = Visibility.Hidden;
                    cbCheckLock.Visibility = Visibility.Hidden;

                    grAV.Visibility = Visibility.Hidden;
                    grDiseqc.Visibility = Visibility.Hidden;

                    // The other viewers stay disabled while the wizard is open; btOK_Click and
                    // btCancel_Click re-enable them with EnableAllTVR.
                    InitWindow.MainPanel.DisableAllTVR();
                   
            }

            // Set on every visibility change, so a false value is consumed by exactly one show.
            bNeedChanged = true;
        }
        #endregion

        #region 畫面可拖動設定
        void Wizard_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        #endregion

        #region 關閉視窗
        /// <summary>
        /// Hides the wizard, restores the start form and re-enables the viewers before opening
        /// anything. Any exception during the source dispatch is therefore logged with the wizard
        /// already closed. The source is matched by Contains against the localized names, in the
        /// order Analog, FM, Digital, ATSC, DVB-C, DVB-S. A viewer is opened only when DeviceNow
        /// has none yet for that device and tuner; an existing one is left as it is.
        /// </summary>
        void btOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                InitWindow.StartForm.IsEnabled = true;
                Visibility = Visibility.Hidden;
                InitWindow.StartForm.Visibility = Visibility.Visible;

                InitWindow.MainPanel.EnableAllTVR();
                // The device index comes from cbDevice's current selection and the tuner from
                // SelectedTunerIndex. With the default names, a Capture Device source matches none
                // of these branches, so OK only closes the wizard.
                if (cbSource.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Analog", "Analog")))
                {
                    if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex] == null)
                    {
                        // Cable opens the cable viewer. Antenna, or any other input type name,
                        // opens the antenna viewer.
                        if (cbInputType.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Cable", "Cable")))
                        {
                            InitWindow.MainPanel.Open_Cable(cbDevice.SelectedIndex, SelectedTunerIndex);
                        }
                        else if (cbInputType.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Antenna", "Antenna")))
                        {
                            InitWindow.MainPanel.Open_Antenna(cbDevice.SelectedIndex, SelectedTunerIndex);
                        }
                        else
                        {
                            InitWindow.MainPanel.Open_Antenna(cbDevice.SelectedIndex, SelectedTunerIndex);
                        }
                    }
                }
                else if (cbSource.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("FM", "FM")))
                {
                    if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex] == null)
                    {
                        InitWindow.MainPanel.Open_FM(cbDevice.SelectedIndex, SelectedTunerIndex);
                    }
                }
                else if (cbSource.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Digital", "Digital")))
                {
                    if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex] == null)
                    {
                        InitWindow.MainPanel.Open_Digital(cbDevice.SelectedIndex, SelectedTunerIndex);
                    }
                }
                else if (cbSource.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("ATSC", "ATSC")))
                {
                    if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex] == null)
                    {
                        InitWindow.MainPanel.Open_ATSC(cbDevice.SelectedIndex, SelectedTunerIndex);
                    }
                }
                else if (cbSource.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("DVBC", "DVB-C")))
                {
                    if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex] == null)
                    {
                        InitWindow.MainPanel.Open_DVBC(cbDevice.SelectedIndex, SelectedTunerIndex);
                    }
                }
                else if (cbSource.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("DVBS", "DVB-S")))
                {
                    if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex] == null)
                    {
                        InitWindow.MainPanel.Open_DVBS(cbDevice.SelectedIndex, SelectedTunerIndex);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only written to the main panel's log; the wizard does not reopen.
                InitWindow.MainPanel.WriteErrorMessage("Wizard btOK_Click error: " + ex.Message);
            }
        }

        /// <summary>
        /// Same restore steps as OK, but no viewer is opened.
        /// </summary>
        void btCancel_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Hidden;

            InitWindow.StartForm.IsEnabled = true;
            InitWindow.StartForm.Visibility = Visibility.Visible;

            InitWindow.MainPanel.EnableAllTVR();
        }
        #endregion        
        
                #region 頁面切換
        /// <summary>
        /// Device step -> source step: lists the sources of the chosen device, with the tuner index
        /// of each entry in TunerIndex (same order as cbSource).
        /// </summary>
        void btDevice_Click(object sender, RoutedEventArgs e)
        {
            // -1 means nothing is selected; the wizard stays on the device step.
            if (cbDevice.SelectedIndex == -1)
            {
                return;
            }
            SelectedDeviceIndex = cbDevice.SelectedIndex;
            // Fills cbSource.Items and TunerIndex in step, so entry i of one belongs to entry i of
            // the other.
            GetSourceList(SelectedDeviceIndex, cbSource.Items, TunerIndex);
            // Preselects the first source so the next step never starts with an empty selection
            // when sources exist.
            if (cbSource.Items.Count > 0)
                cbSource.SelectedIndex = 0;

            btDevice.Visibility = Visibility.Hidden;
            lbDevice.Visibility = Visibility.Hidden;
            cbDevice.Visibility = Visibility.Hidden;
            btSource.Visibility = Visibility.Visible;
            cbSource.Visibility = Visibility.Visible;
            lbSource.Visibility = Visibility.Visible;
            btSourceBack.Visibility = Visibility.Visible;
            tbMemo.Text = Utility.GetLanuageString("SelectSourceInput", "Select the source input type you want to scan or set, and click “Next” to go the next step");
        }

        /// <summary>
        /// The sources a device offers, as the names the source steps match on; tuners gets the
        /// tuner index of each entry. Digital SourceType: 1/7 DVB-T (ISDB-T), 2 DVB-S, 3 ATSC, 6 DVB-C.
        /// </summary>
        internal static void GetSourceList(int device, ItemCollection items, List<int> tuners)
        {
            // Both collections are cleared first so repeated calls never duplicate entries.
            items.Clear();
            tuners.Clear();
            // Any index at or past TotalDeviceCount gets a single Capture Device entry mapped to
            // tuner 0.
            if (device >= InitWindow.MainPanel.DevInfo.TotalDeviceCount)
            {
                // No counted device (MB86H5x capture): only the capture input.
                items.Add(Utility.GetLanuageString("CaptureDevice", "Capture Device"));
                tuners.Add(0);
                return;
            }
            DeviceInfo.AnalogDevInfo a;
            // One analog tuner can add up to three entries, all with the same tuner index. For
            // example, tuner 0 with a tuner filter, FM and a composite input gives Analog, FM and
            // Capture Device, each mapped to 0.
            for (int t = 0; t < InitWindow.MainPanel.DevInformation[device].AnalogInfo.Count; t++)
            {
                a = InitWindow.MainPanel.DevInformation[device].AnalogInfo[t];
                // Only a non-empty tuner filter name adds an Analog entry.
                if (a.TVTunerFilter != string.Empty)
                {
                    items.Add(Utility.GetLanuageString("Analog", "Analog"));
                    tuners.Add(t);
                }
                if (a.FM)
                {
                    items.Add(Utility.GetLanuageString("FM", "FM"));
                    tuners.Add(t);
                }
                // Any one of the four wired inputs is enough for a single Capture Device entry.
                if (a.Composite || a.SVideo || a.Ypbpr || a.SerialDigital)
                {
                    items.Add(Utility.GetLanuageString("CaptureDevice", "Capture Device"));
                    tuners.Add(t);
                }
            }
            // Each digital tuner adds exactly one entry. Its index is its position in DigitalInfo,
            // so analog tuner 0 and digital tuner 0 both map to 0.
            for (int t = 0; t < InitWindow.MainPanel.DevInformation[device].DigitalInfo.Count; t++)
            {
                switch (InitWindow.MainPanel.DevInformation[device].DigitalInfo[t].SourceType)
                {
                    case 2:
                        items.Add(Utility.GetLanuageString("DVBS", "DVB-S"));
                        break;
                    case 3:
                        items.Add(Utility.GetLanuageString("ATSC", "ATSC"));
                        break;
                    case 6:
                        items.Add(Utility.GetLanuageString("DVBC", "DVB-C"));
                        break;
                    // Any SourceType other than 2, 3 or 6 is listed under the generic Digital
                    // name.
                    default:
                        items.Add(Utility.GetLanuageString("Digital", "Digital"));
                        break;
                }
                tuners.Add(t);
            }
        }

        /// <summary>
        /// Returns without a chosen input type, unless MainPanel.isLineInDeivce is set; in that
        /// case the step proceeds even with index -1.
        /// </summary>
        private void btInputType_Click(object sender, RoutedEventArgs e)
        {
            if ((cbInputType.SelectedIndex == -1) && !InitWindow.MainPanel.isLineInDeivce)
            {
                return;
            }

            tbMemo.Text = string.Empty;
            // Branches on the localized name of the selected source, in the order Analog, ATSC,
            // Capture Device.
            if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("Analog", "Analog")))
            {
                // The country list is rebuilt each time, so it matches the current analog source.
                cbCountry.Items.Clear();
                GetAnalogCountryList();

                cbInputType.Visibility = Visibility.Hidden;
                lbInputType.Visibility = Visibility.Hidden;
                btInputType.Visibility = Visibility.Hidden;
                cbCountry.Visibility = Visibility.Visible;
                lbCountry.Visibility = Visibility.Visible;
                btScanNow.Visibility = Visibility.Visible;
                btCountryBack.Visibility = Visibility.Visible;

                cbSkipTestChannel.Visibility = Visibility.Hidden;
                cbSkipScramble.Visibility = Visibility.Hidden;
            }
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("ATSC", "ATSC")))
            {
                btDefaultTable.Visibility = Visibility.Hidden;

                cbSkipTestChannel.Visibility = Visibility.Hidden;
                cbSkipScramble.Visibility = Visibility.Hidden;

                // Input type index 3 shows the Antenna, 8VSB and QAM check boxes under Advance
                // Option. Every other index goes straight to Scan without a country.
                if (cbInputType.SelectedIndex == 3)
                {
                    cbCountry.Items.Clear();

                    cbAntenna.Visibility = Visibility.Visible;
                    cb8VSB.Visibility = Visibility.Visible;
                    cbQAMSTD.Visibility = Visibility.Visible;
                    cbQAMHRC.Visibility = Visibility.Visible;
                    cbQAMIRC.Visibility = Visibility.Visible;

                    cbInputType.Visibility = Visibility.Hidden;
                    lbInputType.Visibility = Visibility.Hidden;
                    btInputType.Visibility = Visibility.Hidden;
                    cbCountry.Visibility = Visibility.Hidden;
                    lbAdvOption.Visibility = Visibility.Visible;
                    btScanNow.Visibility = Visibility.Visible;
                    btCountryBack.Visibility = Visibility.Visible;
                }
                else
                {
                    cbInputType.Visibility = Visibility.Hidden;
                    lbInputType.Visibility = Visibility.Hidden;
                    btInputType.Visibility = Visibility.Hidden;
                    cbCountry.Visibility = Visibility.Hidden;
                    lbCountry.Visibility = Visibility.Hidden;
                    btScanNow.Visibility = Visibility.Visible;
                    btCountryBack.Visibility = Visibility.Visible;
                }
            }
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("CaptureDevice", "Capture Device")))
            {
                // Capture Device goes to the audio-source grid instead of a country list.
                grAV.Visibility = Visibility.Hidden;
                grAudioSource.Visibility = Visibility.Visible;
                btCountryBack.Visibility = Visibility.Visible;
                btInputType.Visibility = Visibility.Hidden;
            }
        }

        private void cbInputType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only applies to ATSC sources. The null check covers the moment when cbInputType has
            // no selection, such as while its items are being replaced.
            if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("ATSC", "ATSC")) && (cbInputType.SelectedValue != null))
            {
                // The Default Table button appears only if StartupPath\ChannelTable\ATSC\<input
                // type>\Default.tbl exists. For example, an input type named Cable looks in the
                // ChannelTable\ATSC\Cable folder.
                if (System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + @"\ChannelTable\ATSC\" + cbInputType.SelectedValue.ToString() + @"\Default.tbl"))
                {
                    btDefaultTable.Visibility = Visibility.Visible;
                }
                else
                {
                    btDefaultTable.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Country step to city step: the city combo replaces the country combo, and Scan becomes
        /// available.
        /// </summary>
        private void btInputCountry_Click(object sender, RoutedEventArgs e)
        {
            btInputCountry.Visibility = Visibility.Hidden;
            cbCountry.Visibility = Visibility.Hidden;
            cbCity.Visibility = Visibility.Visible;
            btCountryBack.Visibility = Visibility.Hidden;
            btCityBack.Visibility = Visibility.Visible;
            lbCountry.Visibility = Visibility.Hidden;
            btScanNow.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Exact reverse of btInputCountry_Click, including hiding Scan again until a city is
        /// chosen.
        /// </summary>
        private void btCityBack_Click(object sender, RoutedEventArgs e)
        {
            btInputCountry.Visibility = Visibility.Visible;
            cbCountry.Visibility = Visibility.Visible;
            cbCity.Visibility = Visibility.Hidden;
            btCountryBack.Visibility = Visibility.Visible;
            btCityBack.Visibility = Visibility.Hidden;
            lbCountry.Visibility = Visibility.Visible;
            btScanNow.Visibility = Visibility.Hidden;
        }
        #endregion

        #region 選項
        /// <summary>Scan only locked frequencies: kept in the registry ("CheckLock") and in MainPanel.</summary>
        private void cbCheckLock_Checked(object sender, RoutedEventArgs e)
        {
            SaveCheckLock(true);
        }

        private void cbCheckLock_Unchecked(object sender, RoutedEventArgs e)
        {
            SaveCheckLock(false);
        }

        /// <summary>
        /// MainPanel is updated even when the registry key is missing; only the registry write is
        /// skipped. SetValue stores a bool as its string form.
        /// </summary>
        internal static void SaveCheckLock(bool value)
        {
            InitWindow.MainPanel.CheckLock = value;
            RegistryKey myKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (myKey != null)
                myKey.SetValue("CheckLock", value);
        }

        /// <summary>
        /// Each standard combo saves under the registry value name that the constructor reads back.
        /// </summary>
        private void cbCompositeStandard_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SaveAVStandard("CompositeStandard", cbCompositeStandard.SelectedIndex);
        }

        private void cbSVideoStandard_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SaveAVStandard("SVideoStandard", cbSVideoStandard.SelectedIndex);
        }

        private void cbYpbprStandard_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SaveAVStandard("YpbprStandard", cbYpbprStandard.SelectedIndex);
        }

        /// <summary>
        /// The AV input standard (0 NTSC, 1 PAL), kept in the registry value of that name and in
        /// MainPanel, where the capture viewers read it when they switch input.
        /// </summary>
        internal static void SaveAVStandard(string name, int index)
        {
            RegistryKey myKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (myKey != null)
            {
                myKey.SetValue(name, index);
                if (name == "CompositeStandard")
                    InitWindow.MainPanel.CompositeStandard = index;
                else if (name == "SVideoStandard")
                    InitWindow.MainPanel.SVideoStandard = index;
                else
                    InitWindow.MainPanel.YpbprStandard = index;
            }
        }

        /// <summary>Oscillator and switch frequencies are whole MHz numbers (-1 = none).</summary>
        private void tbLowOscillator_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Handled = true swallows any key IsNumberKey rejects, so it never reaches the text
            // box.
            e.Handled = !IsNumberKey(e.Key);
        }

        private void tbHighOscillator_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = !IsNumberKey(e.Key);
        }

        private void tbLNBSwitch_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = !IsNumberKey(e.Key);
        }

        /// <summary>
        /// Allows digits from both the main row and the numpad, both minus keys so -1 can be typed,
        /// and Back, Delete, Left, Right and Tab for editing and moving focus.
        /// </summary>
        internal static bool IsNumberKey(Key key)
        {
            return (key >= Key.D0 && key <= Key.D9) || (key >= Key.NumPad0 && key <= Key.NumPad9) || key == Key.Subtract || key == Key.OemMinus
                || key == Key.Back || key == Key.Delete || key == Key.Left || key == Key.Right || key == Key.Tab;
        }

        /// <summary>Elapsed scan time of the analog scan (the other scans count from ScanTime).</summary>
        private void CountScanTime_Tick(object sender, EventArgs e)
        {
            // PassTime grows by one second per tick. For example, 90 ticks give 00:01:30.
            PassTime = PassTime.Add(new TimeSpan(0, 0, 1));
        }

        /// <summary>Apply takes the chosen source like OK does.</summary>
        void btApply_Click(object sender, RoutedEventArgs e)
        {
            // Shares every step of OK, including hiding the wizard and re-enabling the start form.
            btOK_Click(sender, e);
        }
        #endregion

        #region 語言與外觀
        private void LoadImage()
        {
            // Colors are taken from MainPanel so the wizard matches the main window's theme.
            Background = InitWindow.MainPanel.FormColor;
            grBase.Background = InitWindow.MainPanel.BackgroundColor;
        }

        /// <summary>
        /// Public so it can be re-run after a language switch. The chained assignments give all
        /// Next buttons one text and all Back buttons another. The QAM and 8VSB labels stay in
        /// English.
        /// </summary>
        public void ResetLanguage()
        {
            Title = Utility.GetLanuageString("Wizard", "Wizard");
            lbDevice.Content = Utility.GetLanuageString("Device", "Device");
            lbSource.Content = Utility.GetLanuageString("Source", "Source");
            lbInputType.Content = Utility.GetLanuageString("InputType", "Input Type");
            lbCountry.Content = Utility.GetLanuageString("Country", "Country");
            lbSelectSource.Content = Utility.GetLanuageString("Source", "Source");
            btDevice.Content = btSource.Content = btInputType.Content = btInputCountry.Content = btSelectSource.Content = Utility.GetLanuageString("Next", "Next");
            btSourceBack.Content = btInputTypeBack.Content = btCountryBack.Content = btCityBack.Content = btStandardBack.Content = Utility.GetLanuageString("Back", "Back");
            btDefaultTable.Content = Utility.GetLanuageString("DefaultTable", "Default Table");
            btScanNow.Content = Utility.GetLanuageString("Scan", "Scan");
            lbSymbolRate.Content = Utility.GetLanuageString("SymbolRate", "Symbol Rate");
            cbCheckLock.Content = Utility.GetLanuageString("CheckLock", "Check Lock");
            cbSkipTestChannel.Content = Utility.GetLanuageString("SkipTestChannel", "Skip Test Channel");
            cbSkipScramble.Content = Utility.GetLanuageString("SkipScramble", "Skip Scrambled Channel");
            lbAdvOption.Content = Utility.GetLanuageString("AdvanceOption", "Advance Option");
            cbAntenna.Content = Utility.GetLanuageString("Antenna", "Antenna");
            cb8VSB.Content = "Cable 8VSB";
            cbQAMSTD.Content = "QAM STD";
            cbQAMHRC.Content = "QAM HRC";
            cbQAMIRC.Content = "QAM IRC";
            lbCompositeStandard.Content = Utility.GetLanuageString("CompositeStandard", "Composite Standard");
            lbSVideoStandard.Content = Utility.GetLanuageString("SVideoStandard", "S-Video Standard");
            lbYpbprStandard.Content = Utility.GetLanuageString("YpbprStandard", "YPbPr Standard");
            lbAudioFilter.Content = Utility.GetLanuageString("AudioSource", "Audio Source");
            lbAduioIndex.Content = Utility.GetLanuageString("AudioInput", "Audio Input");
            lbDiseqcCount.Content = Utility.GetLanuageString("DiseqcCount", "Count of DiSEqC");
            lbSatelliteName.Content = Utility.GetLanuageString("Satellite", "Satellite");
            lbSelectLNB.Content = Utility.GetLanuageString("SelectLNB", "LNB Type");
            lbLowOscillator.Content = Utility.GetLanuageString("LowOscillator", "Low Oscillator");
            lbHighOscillator.Content = Utility.GetLanuageString("HighOscillator", "High Oscillator");
            lbLNBSwitch.Content = Utility.GetLanuageString("LNBSwitch", "LNB Switch");
            btDiseqcOK.Content = btOK.Content = Utility.GetLanuageString("OK", "OK");
            btDiseqcCancel.Content = btCancel.Content = Utility.GetLanuageString("Cancel", "Cancel");
            btApply.Content = Utility.GetLanuageString("Apply", "Apply");
            // Resets the memo to the device prompt, replacing any step prompt shown before.
            tbMemo.Text = Utility.GetLanuageString("SelectDevice", "Please select the device and click “Next” to go the next step");
        }
        #endregion

        #endregion
    }
}
