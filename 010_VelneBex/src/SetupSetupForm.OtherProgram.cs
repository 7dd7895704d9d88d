// Left out of the build (see README): these lines of SetupSetupForm.xaml.cs belong to another program.
// They use Global, Utils, Home, TVLogic, Win32, UpdateAgent and StatusCode, which are written nowhere,
// and their constructor clashes with the one in SetupSetupForm.2.xaml.cs.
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
    public partial class SetupSetupForm : System.Windows.Window
    {
        public SetupSetupForm()
        {
            Title = Utils.GetText("Setup");
            InitializeComponent();
            UpdateChannelInformation();
            LoadMainMenu();
            //make timer to delay CPU readschedule 
            CheckUpdateTimer.Interval = new TimeSpan(0, 0, 1);
            CheckUpdateTimer.Tick += OnTimer_CheckUpdate;
            //0831 atsc SetupSource data
            if (Global.inputType >= (int)Utils.InputType.ATSC || Global.inputType == (int)Utils.InputType.NTSC)
            {
                // Input types at or above ATSC, and NTSC, refresh both the analog and the digital
                // signal displays. NTSC is tested here first, so it never reaches the DVBC or
                // Analog branches below, whatever its value.
                Utils.GetChanData(Global.inputType);

                UpdateAnalogSig();
                UpdateDigitalSig();
            }
            else if (Global.inputType <= (int)Utils.InputType.DVBC)
            {
                // Input types at or below DVBC that were not caught above refresh only the digital
                // signal display.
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
                // Any input type not matched above is handled the same way as Analog: channel data
                // is read and only the analog signal display is refreshed.
                Utils.GetChanData(Global.inputType);
                UpdateAnalogSig();
            }

        }

        #region Event Processing
        /// <summary>
        /// Hides the taskbar while the setup window is shown. SetupSetupForm_Closed shows it again.
        /// Focus goes to the sleep button so key navigation starts there. This form is then
        /// recorded as the current activity.
        /// </summary>
        private void SetupForm_Loaded(object sender, RoutedEventArgs e)
        {
            Win32.SetTaskbar(false);
            btSleep.Focusable = true;
            btSleep.Focus();
            Global.MainActivity = Utils.GetActivityIndex(StatusCode.TVActivity.ACTIVITY_SetupSetupForm);

        }
        /// <summary>
        /// Shows the taskbar again and reactivates the home window. TV playback restarts only when
        /// bNeedRestart has been set during setup.
        /// </summary>
        private void SetupSetupForm_Closed(object sender, EventArgs e)
        {
            Win32.SetTaskbar(true);
            Global.HomeAct.Activate();
            if (bNeedRestart == true)
                Home.Instance.StartTVPlaying();
        }
        /// <summary>
        /// Sleep countdown tick. The label's text is the remaining time. When it reads exactly "0",
        /// the timer stops and the configured power action runs. If SleepAndPower matches none of
        /// the listed actions, the timer still stops and nothing else happens. Any other text
        /// refreshes the display through timetostring.
        /// </summary>
        private void OnTimer_Sleep(object sender, EventArgs e)
        {
            switch (lbTime.Content.ToString())
            {
                case "0":
                    SleepTimer.Stop();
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

        /// <summary>
        /// The timer stops itself first, so each tick is a single check. Only the processing state
        /// restarts it, now at 500 ms. This keeps polling until the agent reports a final state. A
        /// null agent ends polling with a message.
        /// </summary>
        private void OnTimer_CheckUpdate(object sender, EventArgs e)
        {
            CheckUpdateTimer.Stop();
            UpdateAgent update = UpdateAgent.Instance;

            if (update == null)
            {
                lbDownloadedMsg.Content = "fail to load update agent";
                return;
            }

            // Marks the download as unfinished. OnDownloadCompleted sets the flag again, and
            // OnDownloadProgress reads it to show the finished state.
            bDownloadEnd = false;

            switch (update.get_flag_checkprogram())
            {
                case (int)UpdateAgent.CHECK_PROGRAM_RESULT.CHECK_PROGRAM_PROCESSING:
                    lbDownloadedMsg.Content = Utils.GetText("UPDATE_VERSION_CHK");
                    CheckUpdateTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
                    CheckUpdateTimer.Start();
                    break;

                // "Already updated" and "no program file" show the same localized text.
                case (int)UpdateAgent.CHECK_PROGRAM_RESULT.CHECK_PROGRAM_UPDATED:   //already updated
                    lbDownloadedMsg.Content = Utils.GetText("UPDATE_PROGRAM_NO_FOUND");
                    break;

                case (int)UpdateAgent.CHECK_PROGRAM_RESULT.CHECK_PROGRAM_NOT_FOUND: //no program file
                    lbDownloadedMsg.Content = Utils.GetText("UPDATE_PROGRAM_NO_FOUND");
                    break;

                // CHECK_PROGRAM_NEW gets the same text as any unrecognized result.
                case (int)UpdateAgent.CHECK_PROGRAM_RESULT.CHECK_PROGRAM_NEW:       // we should not reach this state
                    lbDownloadedMsg.Content = "Unknown update status";
                    break;


                default:
                    lbDownloadedMsg.Content = "Unknown update status";
                    break;
            }
        }

        /// <summary>
        /// Sets the finished flag and relabels the button to OK. ends_update(0) writes "Ready to
        /// Update" only when the check timer is not running. While polling is active, the status
        /// label is left to OnTimer_CheckUpdate.
        /// </summary>
        void OnDownloadCompleted(object sender, string status)
        {
            bDownloadEnd = true;
            btUpdateStart.Content = Utils.GetText("btOK");
            if (CheckUpdateTimer.IsEnabled == false)
                ends_update(0);
        }

        /// <summary>
        /// Shows "received / total B (progress%)". For example, received 512, total 2048 and
        /// progress 25 give "512 / 2048 B (25%)". Once bDownloadEnd is true, the bar is forced to
        /// 100 and the label shows the total on both sides. ends_update(0) then sets the label's
        /// final text.
        /// </summary>
        void OnDownloadProgress(object sender, double progress, int received, int total, object state)
        {
            pbUpdateState.Value = progress;
            lbDownloadedMsg.Content =
                String.Format("{0} / {1} B ({2}%)", received, total, progress);

            if (bDownloadEnd == true)
            {
                pbUpdateState.Value = 100;

                lbDownloadedMsg.Content =
                    String.Format("{0} / {0} B (100%)", total);
                btUpdateStart.Content = Utils.GetText("btOK");
                ends_update(0);
            }
        }

        /// <summary>
        /// Maps a status code to the label text. A code of 0 means ready to update. The listed
        /// agent result codes get their own messages. Any other value shows "Unknown status".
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
        /// Stops each scan timer and its matching check timer, for every source, if it is running.
        /// Timers that are already stopped are skipped, so calling this when nothing is scanning
        /// has no effect.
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
