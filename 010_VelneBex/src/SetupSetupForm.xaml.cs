using System;
using System.IO;
using System.Management;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using Downloader;
using INIFile;
using KW.TVSDK.AnalogTV;
using KW.TVSDK.DigitalTV;
using KW.SDK.UpdateFW;
using ChannelConfig;
using DeviceInfo;
using KW.TVSDK.Playback.AnalogTV;
using TiVme.AppFiles;
using TVControl.Class;
using Controls = System.Windows.Controls;

namespace VelneBex
{
    /// <summary>
    /// SetupSetupForm.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SetupSetupForm : System.Windows.Window
    {
        #region Definitions
        DispatcherTimer SleepTimer = new DispatcherTimer();
        DispatcherTimer CheckUpdateTimer = new DispatcherTimer();

        /// <summary>
        /// -1 means no device or tuner has been chosen yet.
        /// </summary>
        private int SelectedDeviceIndex = -1;
        private int SelectedTunerIndex = -1;

        private bool nochange = false;
        private String[] UIDirectoryList;
        private int DiseqcIndex = 0;

        #endregion

        #region TimerTiemout
        private DispatcherTimer AScan_timer = new DispatcherTimer();
        private DispatcherTimer DScan_timer = new DispatcherTimer();
        private DispatcherTimer FScan_timer = new DispatcherTimer();
        private DispatcherTimer TScan_timer = new DispatcherTimer();
        private DispatcherTimer CScan_timer = new DispatcherTimer();
        private DispatcherTimer SScan_timer = new DispatcherTimer();

        private DispatcherTimer CheckA_timer = new DispatcherTimer();
        private DispatcherTimer CheckD_timer = new DispatcherTimer();
        private DispatcherTimer CheckF_timer = new DispatcherTimer();
        private DispatcherTimer CheckT_timer = new DispatcherTimer();
        private DispatcherTimer CheckC_timer = new DispatcherTimer();
        private DispatcherTimer CheckS_timer = new DispatcherTimer();
        private DispatcherTimer CountScanTime = new DispatcherTimer();

        /// <summary>
        /// -1 means no channel scan is in progress.
        /// </summary>
        private int scanch = -1;
        private int scandcount;
        #endregion

        #region AnalogFMScan

        public int[] iAfreqtable;
        public int[][] iDfreqtable;
        public int[] iFfreqtable;
        public int[][] iTfreqtable;
        #endregion

        #region Update

        private bool bDownloadEnd;
        private bool bNeedRestart;
        private FMInfo[] fInfo;

        #endregion

        #region Controls

        internal SetupSetupForm SetupPage;
        internal Controls.Grid baseGrid;
        internal Controls.StackPanel ItemPanel;
        internal Controls.Button btSleep;
        internal Controls.TextBlock tbSleep;
        internal Controls.Button btAnalogSetting;
        internal Controls.TextBlock tbAnalogSetting;
        internal Controls.Button btMarquee;
        internal Controls.TextBlock tbMarquee;
        internal Controls.Button btUpdate;
        internal Controls.TextBlock tbUpdate;
        internal Controls.Button btSnapshot;
        internal Controls.TextBlock tbSnapshot;
        internal Controls.Button btScan;
        internal Controls.TextBlock tbScan;
        internal Controls.Button btUI;
        internal Controls.TextBlock tbUI;
        internal Controls.Button btOther;
        internal Controls.TextBlock tbOther;
        internal Controls.Button btMultiView;
        internal Controls.TextBlock tbMultiView;
        internal Controls.DockPanel ButtonPanel;
        internal Controls.Button btApply;
        internal Controls.Button btCancel;
        internal Controls.Button btOK;
        internal Controls.Grid SleepPanel;
        internal Controls.Slider sliTime;
        internal Controls.Label lbTime;
        internal Controls.RadioButton rLogOff;
        internal Controls.RadioButton rReboot;
        internal Controls.RadioButton rShutdown;
        internal Controls.Button btPower;
        internal Controls.RadioButton rHibernate;
        internal Controls.Button btCancelSleep;
        internal Controls.Label lbMin;
        internal Controls.RadioButton rCloseAP;
        internal Controls.Grid MarqueePanel;
        internal Controls.CheckBox cbRepeatCount;
        internal Controls.Slider sliRepeatCount;
        internal Controls.Label lbRepeatCountValue;
        internal Controls.Slider sliDistance;
        internal Controls.Label lbDistanceValue;
        internal Controls.Slider sliMoveInterval;
        internal Controls.Label lbMoveIntervalValue;
        internal Controls.Label lbDistance;
        internal Controls.Label lbMoveInterval;
        internal Controls.Slider sliNextInterval;
        internal Controls.Label lbNextIntervalValue;
        internal Controls.Label lbNextInterval;
        internal Controls.Label lbRepeatCountValueUnit;
        internal Controls.Label lbDistanceValueUnit;
        internal Controls.Label lbMoveIntervalValueUnit;
        internal Controls.Label lbNextInteralValueUnit;
        internal Controls.TextBox tbMarqueeContent;
        internal Controls.Label lbMarqueeContent;
        internal Controls.TextBox tbMarqueeTextFile;
        internal Controls.Button btApplyText;
        internal Controls.Button btSelectTextFile;
        internal Controls.RadioButton rbInputText;
        internal Controls.RadioButton rbSelectFile;
        internal Controls.Button btStartMarquee;
        internal Controls.Grid ATVPanel;
        internal Controls.Label lbDenoiselevel;
        internal Controls.Slider sliDenoise;
        internal Controls.CheckBox cbAdvDenoise;
        internal Controls.Label lbDenoiseValue;
        internal Controls.ComboBox cbAnalogAudioOutput;
        internal Controls.Label lbAnalogAudioOutput;
        internal Controls.Grid OtherPanel;
        internal Controls.ComboBox cbMultiLanguage;
        internal Controls.Label lbMultiLnaguage;
        internal Controls.CheckBox cbEnableDefaultSource;
        internal Controls.TextBlock tbEnableDEfaultSource;
        internal Controls.Button btRM;
        internal Controls.Label lbBoss;
        internal Controls.ComboBox cbFNkey;
        internal Controls.Label lbMinKey;
        internal Controls.Label lbMinAdd;
        internal Controls.ComboBox cbMinAlphakey;
        internal Controls.Label lbRestoreKey;
        internal Controls.ComboBox cbRestoreAlphakey;
        internal Controls.Label lbFNKey;
        internal Controls.ComboBox cbTimeZone;
        internal Controls.Label lbTimeZone;
        internal Controls.Grid UpdatePanel;
        internal Controls.CheckBox cbAutoUpdate;
        internal Controls.Button btUpdateCheck;
        internal Controls.Button btUpdateStart;
        internal Controls.Button btUpdatePause;
        internal Controls.Button btUpdateAbort;
        internal Controls.Label lbStatus;
        internal Controls.Label lbDownloaded;
        internal Controls.Label lbStatusMsg;
        internal Controls.Label lbDownloadedMsg;
        internal Controls.ProgressBar pbUpdateState;
        internal Controls.TextBox tbUpdateLog;
        internal Controls.Grid SnapshotPanel;
        internal Controls.Grid ScanPanel;
        internal Controls.ComboBox cbDevice;
        internal Controls.Label lbDevice;
        internal Controls.Button btDevice;
        internal Controls.ComboBox cbSource;
        internal Controls.Label lbSource;
        internal Controls.Button btSource;
        internal Controls.Button btSourceBack;
        internal Controls.ComboBox cbInputType;
        internal Controls.Label lbInputType;
        internal Controls.Button btInputType;
        internal Controls.Button btInputTypeBack;
        internal Controls.ComboBox cbCountry;
        internal Controls.Label lbCountry;
        internal Controls.Button btCountryBack;
        internal Controls.Button btDefaultTable;
        internal Controls.Button btScanNow;
        internal Controls.Label lbChannelCount;
        internal Controls.ProgressBar pbScan;
        internal Controls.ComboBox cbSpacing;
        internal Controls.TextBox tbScanResult;
        internal Controls.Label lbScanTime;
        internal Controls.CheckBox cb8VSB;
        internal Controls.CheckBox cbQAMSTD;
        internal Controls.CheckBox cbQAMHRC;
        internal Controls.CheckBox cbQAMIRC;
        internal Controls.Label lbAdvOption;
        internal Controls.CheckBox cbCheckLock;
        internal Controls.CheckBox cbAntenna;
        internal Controls.CheckBox cbSkipTestChannel;
        internal Controls.TextBox tbDebug;
        internal Controls.CheckBox cbSkipScramble;
        internal Controls.Grid grAV;
        internal Controls.Label lbSVideoStandard;
        internal Controls.ComboBox cbSVideoStandard;
        internal Controls.Label lbCompositeStandard;
        internal Controls.ComboBox cbCompositeStandard;
        internal Controls.Label lbYpbprStandard;
        internal Controls.ComboBox cbYpbprStandard;
        internal Controls.ComboBox cbSymbolRate;
        internal Controls.Label lbSymbolRate;
        internal Controls.Grid grDiseqc;
        internal Controls.Label lbSatelliteName;
        internal Controls.ComboBox cbSatelliteName;
        internal Controls.Label lbLowOscillator;
        internal Controls.Label lbHighOscillator;
        internal Controls.Label lbLNBSwitch;
        internal Controls.Label lbMHZ1;
        internal Controls.Label lbMHZ2;
        internal Controls.Label lbMHZ3;
        internal Controls.TextBox tbLowOscillator;
        internal Controls.TextBox tbHighOscillator;
        internal Controls.TextBox tbLNBSwitch;
        internal Controls.Label lbSelectLNB;
        internal Controls.ComboBox cbSelectLNB;
        internal Controls.Button btDiseqcOK;
        internal Controls.Button btDiseqcCancel;
        internal Controls.Grid grDiseqclist;
        internal Controls.ComboBox cbDiseqc;
        internal Controls.Label lbDiseqcCount;
        internal Controls.CheckBox cbFirstSatellite;
        internal Controls.CheckBox cbSecondSatellite;
        internal Controls.CheckBox cbThirdSatellite;
        internal Controls.CheckBox cbFourthSatellite;
        internal Controls.Button btFirstSatellite;
        internal Controls.Button btSecondSatellite;
        internal Controls.Button btThirdSatellite;
        internal Controls.Button btFourthSatellite;
        internal Controls.Grid UIPanel;
        internal Controls.CheckBox cbTransparent;
        internal Controls.ComboBox cbColor;
        internal Controls.Label lbColor;
        internal Controls.ComboBox cbBackgroundColor;
        internal Controls.Label lbBackgroundColor;
        internal Controls.Label lbBorderSize;
        internal Controls.Slider sliBorderSize;
        internal Controls.CheckBox cbBackground;
        internal Controls.ComboBox cbChangeThtme;
        internal Controls.Label lbChangeTheme;
        internal Controls.TextBox tbBackgroundPath;
        internal Controls.Button btBackground;
        internal Controls.Label lbTransparentlevel;
        internal Controls.Slider sliTransparentlevel;
        internal Controls.Label lbPanelSize;
        internal Controls.Slider sliPanelSize;
        internal Controls.Grid MultiViewPanel;
        internal Controls.ComboBox cbCountMV;
        internal Controls.Label lbMultiView;
        internal Controls.Label lbDefaultMVnumber;
        internal Controls.Label lbModeMV;
        internal Controls.RadioButton rbMVPOP;
        internal Controls.RadioButton rbMVPIP;
        internal Controls.Label lbTVWall;
        internal Controls.Label lbModeTW;
        internal Controls.RadioButton rbTWPOP;
        internal Controls.RadioButton rbTWPIP;
        internal Controls.ComboBox cbCountTW;
        internal Controls.Label lbDefaultTWnumber;

        #endregion

        public SetupSetupForm()
        {
            Title = Utils.GetText("Setup");
            InitializeComponent();
            // Channel information and the main menu are loaded after InitializeComponent because
            // both need the XAML-created controls.
            UpdateChannelInformation();
            LoadMainMenu();
            //make timer to delay CPU readschedule 
            CheckUpdateTimer.Interval = new TimeSpan(0, 0, 1);
            CheckUpdateTimer.Tick += OnTimer_CheckUpdate;
            //0831 atsc SetupSource data
            if (Global.inputType >= (int)Utils.InputType.ATSC || Global.inputType == (int)Utils.InputType.NTSC)
            {
                Utils.GetChanData(Global.inputType);

                UpdateAnalogSig();
                UpdateDigitalSig();
            }
            else if (Global.inputType <= (int)Utils.InputType.DVBC)
            {
                Utils.GetChanData(Global.inputType);
                UpdateDigitalSig();

            }
            else if (Global.inputType == (int)Utils.InputType.Analog)
            {
                Utils.GetChanData(Global.inputType);
                UpdateAnalogSig();

            }
            else
            {
                Utils.GetChanData(Global.inputType);
                UpdateAnalogSig();
            }

        }

        #region Event Processing
        private void SetupForm_Loaded(object sender, RoutedEventArgs e)
        {
            // The taskbar is hidden while this window is open and shown again in
            // SetupSetupForm_Closed; the two calls must stay paired.
            Win32.SetTaskbar(false);
            btSleep.Focusable = true;
            btSleep.Focus();
            // Marks this window as the active screen for the rest of the program.
            Global.MainActivity = Utils.GetActivityIndex(StatusCode.TVActivity.ACTIVITY_SetupSetupForm);

        }
        private void SetupSetupForm_Closed(object sender, EventArgs e)
        {
            Win32.SetTaskbar(true);
            // Focus returns to the home window on close, and playback restarts only when a change
            // made here set bNeedRestart.
            Global.HomeAct.Activate();
            if (bNeedRestart == true)
                Home.Instance.StartTVPlaying();
        }
        private void OnTimer_Sleep(object sender, EventArgs e)
        {
            // The remaining time is read back from the label's text, so the label is the countdown
            // state: the power action fires only when it shows exactly "0", and any other text,
            // including an empty label, just advances the countdown.
            switch (lbTime.Content.ToString())
            {
                case "0":
                    // The timer is stopped before the power action runs so a later tick cannot
                    // start the same action a second time while logoff, shutdown or the close is
                    // still in progress.
                    SleepTimer.Stop();
                    // Only one action runs per expiry, picked by Global.SleepAndPower; a value
                    // matching none of the five branches stops the timer and does nothing else.
                    if (Global.SleepAndPower == (int)Utils.SleepAndPower.LogOff)
                    {
                        TVLogic.LogOffWindow();
                    }
                    else if (Global.SleepAndPower == (int)Utils.SleepAndPower.Shutdown)
                    {
                        TVLogic.ShutDownWindow();
                    }
                    else if (Global.SleepAndPower == (int)Utils.SleepAndPower.Reboot)
                    {
                        TVLogic.RestartWindow();
                    }
                    else if (Global.SleepAndPower == (int)Utils.SleepAndPower.Hibernate)
                    {
                        TVLogic.HibernateWindow();
                    }
                    else if (Global.SleepAndPower == (int)Utils.SleepAndPower.CloseAP)
                    {
                        TVLogic.TVClose();
                    }
                    break;
                default:
                    timetostring();
                    break;
            }
        }

        private void OnTimer_CheckUpdate(object sender, EventArgs e)
        {
            // The check is one-shot per tick: the timer is stopped first and restarted only while
            // the agent still reports processing, so every other result ends the polling.
            CheckUpdateTimer.Stop();
            UpdateAgent update = UpdateAgent.Instance;

            if (update == null)
            {
                lbDownloadedMsg.Content = "fail to load update agent";
                return;
            }

            // The download is marked unfinished at every poll so a completion that arrives later
            // is noticed by OnDownloadCompleted or OnDownloadProgress.
            bDownloadEnd = false;

            switch (update.get_flag_checkprogram())
            {
                case (int)UpdateAgent.CHECK_PROGRAM_RESULT.CHECK_PROGRAM_PROCESSING:
                    lbDownloadedMsg.Content = Utils.GetText("UPDATE_VERSION_CHK");
                    // The first check waits one second after construction; while the agent is
                    // still working, later checks poll every 500 ms until a final result arrives.
                    CheckUpdateTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
                    CheckUpdateTimer.Start();
                    break;

                // An already updated program shows the same message as a missing program file.
                case (int)UpdateAgent.CHECK_PROGRAM_RESULT.CHECK_PROGRAM_UPDATED:   //already updated
                    lbDownloadedMsg.Content = Utils.GetText("UPDATE_PROGRAM_NO_FOUND");
                    break;

                case (int)UpdateAgent.CHECK_PROGRAM_RESULT.CHECK_PROGRAM_NOT_FOUND: //no program file
                    lbDownloadedMsg.Content = Utils.GetText("UPDATE_PROGRAM_NO_FOUND");
                    break;

                // A new version is not expected as the polling result here and is shown as an
                // unknown status.
                case (int)UpdateAgent.CHECK_PROGRAM_RESULT.CHECK_PROGRAM_NEW:       // we should not reach this state
                    lbDownloadedMsg.Content = "Unknown update status";
                    break;


                default:
                    lbDownloadedMsg.Content = "Unknown update status";
                    break;
            }
        }

        void OnDownloadCompleted(object sender, string status)
        {
            // The end flag is set even while polling continues, so the next progress event can
            // still finish the display if ends_update is skipped below.
            bDownloadEnd = true;
            btUpdateStart.Content = Utils.GetText("btOK");
            // The final status is shown only when no version check is polling; otherwise the
            // pending check would overwrite the message on its next tick.
            if (CheckUpdateTimer.IsEnabled == false)
                ends_update(0);
        }

        void OnDownloadProgress(object sender, double progress, int received, int total, object state)
        {
            pbUpdateState.Value = progress;
            lbDownloadedMsg.Content =
                String.Format("{0} / {1} B ({2}%)", received, total, progress);

            // Once the download has ended, the bar and text are forced to 100% with received shown
            // equal to total, whatever the progress event reported.
            if (bDownloadEnd == true)
            {
                pbUpdateState.Value = 100;

                // Both places use argument {0}, so the line reads as total / total, for example
                // "5000 / 5000 B (100%)".
                lbDownloadedMsg.Content =
                    String.Format("{0} / {0} B (100%)", total);
                btUpdateStart.Content = Utils.GetText("btOK");
                ends_update(0);
            }
        }

        /// <summary>
        /// Maps an update result code to the status text; 0 is not a CHECK_PROGRAM_RESULT case here
        /// and means the download finished and is ready to install. Any unlisted code gives
        /// "Unknown status".
        /// </summary>
        void ends_update(int updatedStatus)
        {
            string errString = "Unknown status";
            switch (updatedStatus)
            {
                case 0:
                    errString = "Ready to Update";
                    break;

                case (int)UpdateAgent.CHECK_PROGRAM_RESULT.CHECK_PROGRAM_ERROR_FLD:
                    errString = "대상 디렉토리 오류입니다. 시스템 관리자에게 문의 바랍니다.";
                    break;

                case (int)UpdateAgent.CHECK_PROGRAM_RESULT.CHECK_PROGRAM_ERROR_ZIP:
                    errString = "Downloaded File is corrupted";
                    break;

                case (int)UpdateAgent.CHECK_PROGRAM_RESULT.CHECK_PROGRAM_ERROR_EXE:
                    errString = "Cannot invoke the updater : UpdateMgr.exe";
                    break;

                case (int)UpdateAgent.CHECK_PROGRAM_RESULT.CHECK_PROGRAM_NOT_READY:
                    errString = "Updatable file has not been downloaded yet";
                    break;

                case (int)UpdateAgent.CHECK_PROGRAM_RESULT.CHECK_PROGRAM_NEW:
                    errString = "New Version available";
                    break;

                case (int)UpdateAgent.CHECK_PROGRAM_RESULT.CHECK_PROGRAM_NOT_FOUND:
                    errString = "Update File Not Found";
                    break;

                default:
                    errString = "Unknown status";
                    break;
            }

            lbDownloadedMsg.Content = errString;
        }

        /// <summary>
        /// Stops the overall scan clock and every per-source scan and check timer so no tick from
        /// an earlier scan can touch the scan controls after a reset. Timers that are not running
        /// are left as they are.
        /// </summary>
        void ResetScanTimers()
        {
            if (CountScanTime.IsEnabled)
                CountScanTime.Stop();

            if (CScan_timer.IsEnabled)
                CScan_timer.Stop();

            if (CheckC_timer.IsEnabled)
                CheckC_timer.Stop();

            if (DScan_timer.IsEnabled)
                DScan_timer.Stop();

            if (CheckD_timer.IsEnabled)
                CheckD_timer.Stop();

            if (TScan_timer.IsEnabled)
                TScan_timer.Stop();

            if (CheckT_timer.IsEnabled)
                CheckT_timer.Stop();

            if (AScan_timer.IsEnabled)
                AScan_timer.Stop();

            if (CheckA_timer.IsEnabled)
                CheckA_timer.Stop();

            if (FScan_timer.IsEnabled)
                FScan_timer.Stop();

            if (CheckF_timer.IsEnabled)
                CheckF_timer.Stop();

            if (SScan_timer.IsEnabled)
                SScan_timer.Stop();

            if (CheckS_timer.IsEnabled)
                CheckS_timer.Stop();
        }

        #endregion
    }
}
