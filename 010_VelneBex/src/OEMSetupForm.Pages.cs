/*
 * Holds the OEM setup window's state and its smaller members. The constructor creates six 500 ms
 * check timers (one per source type) and a one-second scan clock, all left stopped. It also
 * restores the AV standards and scan speed from the registry, binds the scan grid, and turns
 * closing into hiding. The device step's Next button loads that device's sources into the source
 * step and swaps which controls are visible. The frequency-table, country and channel-order
 * members hand this form's controls and arrays to Wizard and keep any table it returns in the
 * fields here. Option changes are saved through Wizard as soon as they happen.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Win32;
using ChannelConfig;
using TalviVelUtility;

namespace VelneBex
{
    /// <summary>
    /// OEMSetupForm.xaml 的互動邏輯: constructor, scan state and the members the other parts call.
    /// The frequency tables, country check and ISDB-T channel order are the wizard's (Wizard.7/.8).
    /// </summary>
    public partial class OEMSetupForm : Window
    {
        #region Variable
        /// <summary>
        /// A fixed 160 slots, each null until something fills it.
        /// </summary>
        private ChannelConfig.AnalogCHInfo[] aInfo = new AnalogCHInfo[160];
        private List<TalviVel.GC.DigitalType.DVBTCHInfo> pProgramInfo = new List<TalviVel.GC.DigitalType.DVBTCHInfo>();
        private FMInfo[] fInfo;
        private List<TalviVel.GC.ATSCType.ATSCCHInfo> tProgramInfo = new List<TalviVel.GC.ATSCType.ATSCCHInfo>();

        /// <summary>
        /// Passed to Wizard.SatelliteFreqList together with the oscillator and LNB switch arrays.
        /// </summary>
        private List<int[]> iSfreqtable = new List<int[]>();
        public int[] iAfreqtable;
        public int[] iFfreqtable;
        /// <summary>
        /// A jagged table returned by Wizard.ATSCFreqList from the input type, antenna and standard
        /// check boxes.
        /// </summary>
        public int[][] iTfreqtable;
        /// <summary>
        /// These three arrays go to Wizard.SwitchChannel together with the channel array.
        /// </summary>
        public int[] iDfreqoneseqCount;
        public int[] iDfreqfullseqCount;
        public int[] iDfreqtableNumber;
        public int iDfreqtableList = 0;

        private string selCity;
        /// <summary>
        /// Four slots each, matching the four satellite combo boxes passed to the wizard. -1 marks
        /// a slot with no value.
        /// </summary>
        private int[] LowOscillator = new int[] { -1, -1, -1, -1 };
        private int[] HighOscillator = new int[] { -1, -1, -1, -1 };
        private int[] LNBSwitch = new int[] { -1, -1, -1, -1 };
        private int DiseqcIndex = 0;

        private int ATSCType = -1;
        private bool isScan = false;
        private DispatcherTimer CheckA_timer = null;
        private DispatcherTimer CheckD_timer = null;
        private DispatcherTimer CheckF_timer = null;
        private DispatcherTimer CheckT_timer = null;
        private DispatcherTimer CheckC_timer = null;
        private DispatcherTimer CheckS_timer = null;
        private DispatcherTimer CountScanTime = null;
        /// <summary>
        /// Grows by one second on each CountScanTime tick. Nothing here resets it.
        /// </summary>
        private TimeSpan PassTime = new TimeSpan(0);
        private DateTime ScanTime = DateTime.Now;
        private int chanow = 1;
        private int scanch = 0;
        private int scandcount = 0;
        private bool isFinishThread = true;
        private bool skiptest = false;
        private bool skipscramble = false;
        private bool CableofAntenna = false;

        /// <summary>The digital channels found by the scan, one row each (the scan page's list).</summary>
        private ScanDataSet DScanDataSet = new ScanDataSet();
        #endregion

        public OEMSetupForm()
        {
            InitializeComponent();
            // Created before btDevice_Click so that Wizard.GetSourceList has a list to fill.
            TunerIndex = new List<int>();
            // The DVB-T2 frequency list that a country change refreshes on multi-PLP devices.
            if (InitWindow.MainPanel.isMultiPLP)
                DVBT2SetupSF = new DVBT2SetupForm();

            // A new DispatcherTimer does not run until it is started, so these timers stay idle
            // after construction.
            CheckA_timer = NewTimer(500, CheckA_timer_Tick);
            CheckD_timer = NewTimer(500, CheckD_timer_Tick);
            CheckF_timer = NewTimer(500, CheckF_timer_Tick);
            CheckT_timer = NewTimer(500, CheckT_timer_Tick);
            CheckC_timer = NewTimer(500, CheckC_timer_Tick);
            CheckS_timer = NewTimer(500, CheckS_timer_Tick);
            CountScanTime = NewTimer(1000, CountScanTime_Tick);

            // The key is opened writable. If it is missing, the combo boxes keep their XAML
            // selections, and a missing value reads as 0. A value that is not a number makes
            // Convert.ToInt32 throw out of the constructor.
            RegistryKey Key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (Key != null)
            {
                cbSVideoStandard.SelectedIndex = Convert.ToInt32(Key.GetValue("SVideoStandard", 0));
                cbCompositeStandard.SelectedIndex = Convert.ToInt32(Key.GetValue("CompositeStandard", 0));
                cbYpbprStandard.SelectedIndex = Convert.ToInt32(Key.GetValue("YpbprStandard", 0));
                cbScanSpeed.SelectedIndex = Convert.ToInt32(Key.GetValue("ScanSpeed", 0));
            }
            // The grid is bound to the table's DefaultView, so rows added to DScan show up in
            // dgScan with no rebinding.
            dgScan.ItemsSource = DScanDataSet.DScan.DefaultView;
            Closing += new System.ComponentModel.CancelEventHandler(OEMSetupForm_Closing);

            SetupPage.Background = InitWindow.MainPanel.FormColor;
            tcSetup.Background = InitWindow.MainPanel.BackgroundColor;
            ResetLanguage();
        }

        /// <summary>
        /// Timer interval in milliseconds: 500 gives half a second.
        /// </summary>
        private DispatcherTimer NewTimer(int ms, EventHandler tick)
        {
            DispatcherTimer timer = new DispatcherTimer();
            timer.Interval = new TimeSpan(0, 0, 0, 0, ms);
            timer.Tick += tick;
            return timer;
        }

        #region 頁面切換
        private void btDevice_Click(object sender, RoutedEventArgs e)
        {
            // With no device selected, the wizard stays on the device step.
            if (cbDevice.SelectedIndex == -1)
            {
                return;
            }
            // The chosen index is kept for later steps. GetSourceList fills both the source combo
            // box and TunerIndex for that device.
            SelectedDeviceIndex = cbDevice.SelectedIndex;
            Wizard.GetSourceList(SelectedDeviceIndex, cbSource.Items, TunerIndex);
            // The first source is preselected only when the device has any sources. Otherwise the
            // box is left with no selection.
            if (cbSource.Items.Count > 0)
                cbSource.SelectedIndex = 0;

            // Moves from the device step to the source step by visibility alone. The device
            // controls are hidden, not removed.
            btDevice.Visibility = Visibility.Hidden;
            lbDevice.Visibility = Visibility.Hidden;
            cbDevice.Visibility = Visibility.Hidden;
            btSource.Visibility = Visibility.Visible;
            cbSource.Visibility = Visibility.Visible;
            lbSource.Visibility = Visibility.Visible;
            btSourceBack.Visibility = Visibility.Visible;
        }

        /// <summary>While a scan runs the other pages stay closed.</summary>
        private void DisableTab()
        {
            // The scan tab itself stays enabled because the scan runs there.
            tbSleepSetup.IsEnabled = false;
            tbUISetup.IsEnabled = false;
        }

        private void EnableTab()
        {
            tbSleepSetup.IsEnabled = true;
            tbUISetup.IsEnabled = true;
        }

        /// <summary>OK hides the form (it is shown again by the Setup button) and gives the panel back.</summary>
        private void btOK_Click(object sender, RoutedEventArgs e)
        {
            // The form is hidden rather than closed, so its fields and timers keep their state for
            // the next time it is shown.
            this.Visibility = Visibility.Hidden;
            InitWindow.StartForm.IsEnabled = true;
        }

        private void OEMSetupForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling keeps the window object alive. The OK path is then run, which ignores its
            // arguments, so passing null is harmless.
            e.Cancel = true;
            btOK_Click(null, null);
        }
        #endregion

        #region 選項
        private void cbCheckLock_Checked(object sender, RoutedEventArgs e)
        {
            Wizard.SaveCheckLock(true);
        }

        private void cbCheckLock_Unchecked(object sender, RoutedEventArgs e)
        {
            Wizard.SaveCheckLock(false);
        }

        private void cbCompositeStandard_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Wizard.SaveAVStandard("CompositeStandard", cbCompositeStandard.SelectedIndex);
        }

        private void cbSVideoStandard_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Wizard.SaveAVStandard("SVideoStandard", cbSVideoStandard.SelectedIndex);
        }

        private void cbYpbprStandard_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Wizard.SaveAVStandard("YpbprStandard", cbYpbprStandard.SelectedIndex);
        }

        private void CountScanTime_Tick(object sender, EventArgs e)
        {
            PassTime = PassTime.Add(new TimeSpan(0, 0, 1));
        }
        #endregion

        #region 頻率表 (the wizard's)
        private void getAnalogFreqList(string Type)
        {
            // The Type string is handed to the wizard together with the country box.
            iAfreqtable = Wizard.AnalogFreqList(cbCountry, Type);
        }

        private void getDigitalFreqList()
        {
            // This and getDVBCFreqList both write iDfreqtable, so whichever ran last decides the
            // table.
            iDfreqtable = Wizard.DigitalFreqList(cbCountry);
        }

        private void getFMFreqList()
        {
            iFfreqtable = Wizard.FMFreqList(cbCountry, cbSpacing);
        }

        private void getATSCFreqList()
        {
            iTfreqtable = Wizard.ATSCFreqList(cbInputType, cbAntenna, cb8VSB, cbQAMSTD, cbQAMHRC, cbQAMIRC);
        }

        private void getDVBCFreqList()
        {
            iDfreqtable = Wizard.DVBCFreqList(cbCountry);
        }

        private bool getSatelliteFreqList()
        {
            // Passes the four satellite boxes, the selected device and tuner, and the oscillator,
            // switch and table collections. It returns whatever Wizard reports.
            return Wizard.SatelliteFreqList(cbFirstSatellite, cbSecondSatellite, cbThirdSatellite, cbFourthSatellite, SelectedDeviceIndex, SelectedTunerIndex, LowOscillator, HighOscillator, LNBSwitch, iSfreqtable);
        }

        private bool CheckCountryCode(int Countrycode)
        {
            return Wizard.CheckCountryCode(Countrycode);
        }

        private void SwitchChannel(ChannelConfig.DVBTCHInfo[] dInfo)
        {
            Wizard.SwitchChannel(dInfo, iDfreqtableNumber, iDfreqoneseqCount, iDfreqfullseqCount);
        }
        #endregion

        /// <summary>
        /// Remote-control sleep key in OEM mode: the sleep timer is the setup form's, so that form is
        /// made (hidden) when it does not exist yet and steps its timer.
        /// </summary>
        public void SetSleepTimer()
        {
            // The setup form is created only on first use and kept in wpfSetup, so later presses
            // step the same timer.
            if (InitWindow.StartForm.wpfSetup.SetupSF == null)
                InitWindow.StartForm.wpfSetup.SetupSF = new SetupSetupForm();
            InitWindow.StartForm.wpfSetup.SetupSF.SetSleepTimer();
        }

        public void ResetLanguage()
        {
            Title = Utility.GetLanuageString("Setup", "Setup");
            tbScanSetup.Header = Utility.GetLanuageString("Scan", "Scan");
            tbSleepSetup.Header = Utility.GetLanuageString("Sleep", "Sleep");
            tbUISetup.Header = Utility.GetLanuageString("UI", "UI");
            btStartMarquee.Content = Utility.GetLanuageString("Start", "Start");
            lbDevice.Content = Utility.GetLanuageString("Device", "Device");
            lbSource.Content = Utility.GetLanuageString("Source", "Source");
            lbInputType.Content = Utility.GetLanuageString("InputType", "Input Type");
            lbCountry.Content = Utility.GetLanuageString("Country", "Country");
            // The chained assignment gives all four Next buttons the same text. The Back buttons
            // on the next line work the same way.
            btDevice.Content = btSource.Content = btInputType.Content = btInputCountry.Content = Utility.GetLanuageString("Next", "Next");
            btSourceBack.Content = btInputTypeBack.Content = btCountryBack.Content = btCityBack.Content = Utility.GetLanuageString("Back", "Back");
            btDefaultTable.Content = Utility.GetLanuageString("DefaultTable", "Default Table");
            btScanNow.Content = Utility.GetLanuageString("Scan", "Scan");
            lbScanSpeed.Content = Utility.GetLanuageString("ScanSpeed", "Scan Speed");
            lbSymbolRate.Content = Utility.GetLanuageString("SymbolRate", "Symbol Rate");
            cbCheckLock.Content = Utility.GetLanuageString("CheckLock", "Check Lock");
            cbSkipTestChannel.Content = Utility.GetLanuageString("SkipTestChannel", "Skip Test Channel");
            cbSkipScramble.Content = Utility.GetLanuageString("SkipScramble", "Skip Scrambled Channel");
            lbAdvOption.Content = Utility.GetLanuageString("AdvanceOption", "Advance Option");
            cbAntenna.Content = Utility.GetLanuageString("Antenna", "Antenna");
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
            btDiseqcCancel.Content = Utility.GetLanuageString("Cancel", "Cancel");
            tbMemo.Text = Utility.GetLanuageString("SelectDevice", "Please select the device and click “Next” to go the next step");
        }

        /// <summary>Rows of the digital scan: the columns DScanThread adds, in its order.</summary>
        private class ScanDataSet : DataSet
        {
            public DataTable DScan = new DataTable("DScan");

            public ScanDataSet()
            {
                // DataColumnCollection.Add(string) creates string columns, so every value is
                // stored as text, and sorting in the grid is textual: "100" sorts before "20".
                foreach (string name in new string[] { "Index", "Name", "Frequency", "Bandwidth", "AudioCount", "VideoPID", "VideoType", "AudioPID", "AudioType", "PMTPID", "Provider", "ServiceID" })
                    DScan.Columns.Add(name);
                // The table must join Tables to belong to this DataSet. The grid binds to DScan
                // directly either way.
                Tables.Add(DScan);
            }
        }
    }
}
