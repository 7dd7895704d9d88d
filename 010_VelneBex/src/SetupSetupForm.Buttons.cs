/*
 * Switches a setup window between nine setting pages and applies and saves the settings on those
 * pages. Each page button shows its own panel, hides the other eight and makes its own button
 * tall, and some pages also reload content when opened. Most setting handlers open the
 * application's key under HKEY_CURRENT_USER for writing and store the new value. They then push
 * the value to the running objects reached through InitWindow, such as MainPanel, StartForm and
 * the ATVForm entries of each device. A DispatcherTimer counts down the sleep time once a second
 * and runs the chosen power action when it runs out, and CheckUpdateTimer runs a single update
 * check after the version file has been fetched.
 */
using System;
using System.Windows;
using System.IO;
using System.Management;
using System.Threading;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Forms.Integration;
using System.Windows.Forms;
using System.Timers;
using Microsoft.Win32;
using System.Windows.Threading;

using TalviVelUtility;
using KW.TVSDK.AnalogTV;

namespace VelneBex
{
    /// <summary>
    /// Interaction logic for SetupSetupForm.xaml
    /// </summary>

    public partial class SetupSetupForm : Window
    {
        /// <summary>
        /// When a page button is clicked, exactly one of the nine panels becomes Visible and the
        /// rest become Hidden. The matching button grows to 80 while the other eight drop to 35,
        /// which marks the current page. Every page handler below repeats this pattern with its own
        /// panel and button, so adding a page means adding a line to each of them. Hidden, unlike
        /// Collapsed, keeps each panel's layout space reserved.
        /// </summary>
        private void btSleep_Click(object sender, RoutedEventArgs e)
        {
            SleepPanel.Visibility = Visibility.Visible;
            ATVPanel.Visibility = Visibility.Hidden;
            MarqueePanel.Visibility = Visibility.Hidden;
            OtherPanel.Visibility = Visibility.Hidden;
            UpdatePanel.Visibility = Visibility.Hidden;
            SnapshotPanel.Visibility = Visibility.Hidden;
            ScanPanel.Visibility = Visibility.Hidden;
            UIPanel.Visibility = Visibility.Hidden;
            MultiViewPanel.Visibility = Visibility.Hidden;

            btSleep.Height = 80;
            btAnalogSetting.Height = 35;
            btMarquee.Height = 35;
            btOther.Height = 35;
            btUpdate.Height = 35;
            btSnapshot.Height = 35;
            btScan.Height = 35;
            btUI.Height = 35;
            btMultiView.Height = 35;
        }

        /// <summary>
        /// Shows the marquee page; nothing on the page is reloaded here, because the marquee
        /// controls store their values as they change.
        /// </summary>
        private void btMarquee_Click(object sender, RoutedEventArgs e)
        {
            SleepPanel.Visibility = Visibility.Hidden;
            ATVPanel.Visibility = Visibility.Hidden;
            MarqueePanel.Visibility = Visibility.Visible;
            OtherPanel.Visibility = Visibility.Hidden;
            UpdatePanel.Visibility = Visibility.Hidden;
            SnapshotPanel.Visibility = Visibility.Hidden;
            ScanPanel.Visibility = Visibility.Hidden;
            UIPanel.Visibility = Visibility.Hidden;
            MultiViewPanel.Visibility = Visibility.Hidden;

            btSleep.Height = 35;
            btAnalogSetting.Height = 35;
            btMarquee.Height = 80;
            btOther.Height = 35;
            btUpdate.Height = 35;
            btSnapshot.Height = 35;
            btScan.Height = 35;
            btUI.Height = 35;
            btMultiView.Height = 35;
        }

        /// <summary>
        /// One snapshot settings window is created together with this form and reused on every
        /// visit to the snapshot page, not built again on each click.
        /// </summary>
        SnapshotSetupForm SnapshotSF = new SnapshotSetupForm();

        /// <summary>
        /// Shows only the snapshot page and opens the snapshot settings (format, count, interval,
        /// picture folder) beside it. The same visibility and height rule as the sleep page
        /// applies.
        /// </summary>
        private void btSnapshot_Click(object sender, RoutedEventArgs e)
        {
            SleepPanel.Visibility = Visibility.Hidden;
            ATVPanel.Visibility = Visibility.Hidden;
            MarqueePanel.Visibility = Visibility.Hidden;
            OtherPanel.Visibility = Visibility.Hidden;
            UpdatePanel.Visibility = Visibility.Hidden;
            SnapshotPanel.Visibility = Visibility.Visible;
            ScanPanel.Visibility = Visibility.Hidden;
            UIPanel.Visibility = Visibility.Hidden;
            MultiViewPanel.Visibility = Visibility.Hidden;

            btSleep.Height = 35;
            btAnalogSetting.Height = 35;
            btMarquee.Height = 35;
            btOther.Height = 35;
            btUpdate.Height = 35;
            btSnapshot.Height = 80;
            btScan.Height = 35;
            btUI.Height = 35;
            btMultiView.Height = 35;

            // Language strings are refreshed before each showing. Setting Owner before Show keeps
            // the snapshot window above this window and minimizes it together with it.
            SnapshotSF.ResetLanguage();
            SnapshotSF.Owner = this;
            SnapshotSF.Show();
        }

        /// <summary>
        /// Shows the update page and reloads the auto-update check box from MainPanel each time the
        /// page is opened.
        /// </summary>
        private void btUpdate_Click(object sender, RoutedEventArgs e)
        {
            SleepPanel.Visibility = Visibility.Hidden;
            ATVPanel.Visibility = Visibility.Hidden;
            MarqueePanel.Visibility = Visibility.Hidden;
            OtherPanel.Visibility = Visibility.Hidden;
            UpdatePanel.Visibility = Visibility.Visible;
            SnapshotPanel.Visibility = Visibility.Hidden;
            ScanPanel.Visibility = Visibility.Hidden;
            UIPanel.Visibility = Visibility.Hidden;
            MultiViewPanel.Visibility = Visibility.Hidden;

            btSleep.Height = 35;
            btAnalogSetting.Height = 35;
            btMarquee.Height = 35;
            btOther.Height = 35;
            btUpdate.Height = 80;
            btSnapshot.Height = 35;
            btScan.Height = 35;
            btUI.Height = 35;
            btMultiView.Height = 35;
            // Assigning IsChecked raises the Checked or Unchecked handler when the value changes,
            // and both of those write the value back to the AutoUpdate registry entry.
            cbAutoUpdate.IsChecked = InitWindow.MainPanel.getAutoUpdateStatus();
        }

        private void btScan_Click(object sender, RoutedEventArgs e)
        {
            SleepPanel.Visibility = Visibility.Hidden;
            ATVPanel.Visibility = Visibility.Hidden;
            MarqueePanel.Visibility = Visibility.Hidden;
            OtherPanel.Visibility = Visibility.Hidden;
            UpdatePanel.Visibility = Visibility.Hidden;
            SnapshotPanel.Visibility = Visibility.Hidden;
            ScanPanel.Visibility = Visibility.Visible;
            UIPanel.Visibility = Visibility.Hidden;
            MultiViewPanel.Visibility = Visibility.Hidden;

            btSleep.Height = 35;
            btAnalogSetting.Height = 35;
            btMarquee.Height = 35;
            btOther.Height = 35;
            btUpdate.Height = 35;
            btSnapshot.Height = 35;
            btScan.Height = 80;
            btUI.Height = 35;
            btMultiView.Height = 35;

            // Clearing the channel count when the page opens means a count left from an earlier
            // scan is not shown on a new visit.
            lbChannelCount.Content = string.Empty;
        }

        /// <summary>
        /// Shows the UI page; it only changes visibility and button heights, with no state loaded.
        /// </summary>
        private void btUI_Click(object sender, RoutedEventArgs e)
        {
            SleepPanel.Visibility = Visibility.Hidden;
            ATVPanel.Visibility = Visibility.Hidden;
            MarqueePanel.Visibility = Visibility.Hidden;
            OtherPanel.Visibility = Visibility.Hidden;
            UpdatePanel.Visibility = Visibility.Hidden;
            SnapshotPanel.Visibility = Visibility.Hidden;
            ScanPanel.Visibility = Visibility.Hidden;
            UIPanel.Visibility = Visibility.Visible;
            MultiViewPanel.Visibility = Visibility.Hidden;

            btSleep.Height = 35;
            btAnalogSetting.Height = 35;
            btMarquee.Height = 35;
            btOther.Height = 35;
            btUpdate.Height = 35;
            btSnapshot.Height = 35;
            btScan.Height = 35;
            btUI.Height = 80;
            btMultiView.Height = 35;
        }

        /// <summary>
        /// Shows the multi-view page, with the same visibility and height changes as the UI page
        /// and nothing reloaded.
        /// </summary>
        private void btMultiView_Click(object sender, RoutedEventArgs e)
        {
            SleepPanel.Visibility = Visibility.Hidden;
            ATVPanel.Visibility = Visibility.Hidden;
            MarqueePanel.Visibility = Visibility.Hidden;
            OtherPanel.Visibility = Visibility.Hidden;
            UpdatePanel.Visibility = Visibility.Hidden;
            SnapshotPanel.Visibility = Visibility.Hidden;
            ScanPanel.Visibility = Visibility.Hidden;
            UIPanel.Visibility = Visibility.Hidden;
            MultiViewPanel.Visibility = Visibility.Visible;

            btSleep.Height = 35;
            btAnalogSetting.Height = 35;
            btMarquee.Height = 35;
            btOther.Height = 35;
            btUpdate.Height = 35;
            btSnapshot.Height = 35;
            btScan.Height = 35;
            btUI.Height = 35;
            btMultiView.Height = 80;
        }

        #region Button Events
        // Tray icon -> Sleep Timer Start
        private void btPower_Click(object sender, RoutedEventArgs e)
        {
            // Starts or restarts the sleep countdown. The timer and its Tick handler are created
            // only on first use, so repeated starts never attach the handler twice. Tag holds the
            // seconds left: the slider value is cut to whole minutes and multiplied by 60, so 90
            // minutes gives 5400.
            try
            {
                if (SleepTimer == null)
                {
                    SleepTimer = new DispatcherTimer();
                    SleepTimer.Tick += new EventHandler(StartSleep_Tick);
                }
                SleepTimer.Tag = (int)sliTime.Value * 60;
                // Set Interval
                SleepTimer.Interval = new TimeSpan(0, 0, 1);   // 1 Sec
                // Enable/Start Timer
                SleepTimer.IsEnabled = true;
                SleepTimer.Start();
            }
            catch (Exception ex)
            {
                // Any failure is logged through MainPanel and not rethrown to the caller.
                InitWindow.MainPanel.WriteErrorMessage("btPower_Click error: " + ex.Message);
            }
        }

        // Tray icon -> Sleep Timer Cancel
        private void btCancelSleep_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling only disables the timer. Tag keeps its count, but the next start
            // overwrites it. The logo is forced back to Visible because the tick handler blinks it
            // and may have left it hidden. If no timer has been created yet, nothing happens.
            if (SleepTimer != null)
            {
                SleepTimer.IsEnabled = false;
                InitWindow.StartForm.imLogo.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Runs once a second while the countdown is enabled. Tag is lowered first, so a start
        /// value of 1800 takes 1801 ticks: the tick that brings it to -1 stops the timer and calls
        /// Power. Every other tick writes the date, the time and the whole minutes left to the
        /// start form (1799 seconds shows as (29)). It also flips the logo between Visible and
        /// Hidden, which makes it blink.
        /// </summary>
        private void StartSleep_Tick(object sender, EventArgs e)
        {
            SleepTimer.Tag = Convert.ToInt32(SleepTimer.Tag) - 1;
            if (Convert.ToInt32(SleepTimer.Tag) < 0)
            {
                try
                {
                    // The timer is disabled before Power runs, so later ticks cannot start the
                    // power action again. An exception from Power is logged here instead of
                    // escaping into the dispatcher.
                    SleepTimer.IsEnabled = false;
                    Power();
                }
                catch (Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("StartSleep_Tick error: " + ex.Message);
                }
            }
            else
            {
                string msg = DateTime.Now.ToShortDateString()
                    + " "
                    + DateTime.Now.ToShortTimeString()
                    + "(" + Convert.ToInt32(SleepTimer.Tag) / 60 + ")";
                InitWindow.StartForm.lbTimeNow.Content = msg;
                if (InitWindow.StartForm.imLogo.Visibility == Visibility.Visible)
                {
                    InitWindow.StartForm.imLogo.Visibility = Visibility.Hidden;
                }
                else
                {
                    InitWindow.StartForm.imLogo.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Carries out the action chosen by the radio buttons, checked in the order log off,
        /// reboot, hibernate, shut down, close application. The first checked button wins, and if
        /// none is checked nothing happens. Reboot and shut down call ExitWindowsEx only when
        /// Utility.SetPriv returns true; otherwise they do nothing. Hibernate is requested with
        /// force and with wake events disabled.
        /// </summary>
        private void Power()
        {
            if (rLogOff.IsChecked == true)
            {
                Utility.ExitWindowsEx(Utility.EWX_LOGOFF, 0);  
            }
            else if (rReboot.IsChecked == true)
            {
                if (Utility.SetPriv())
                {
                    Utility.ExitWindowsEx(Utility.EWX_REBOOT, 0);   
                }
            }
            else if (rHibernate.IsChecked == true)
            {
                System.Windows.Forms.Application.SetSuspendState(PowerState.Hibernate, true, true);  
            }
            else if (rShutdown.IsChecked == true)
            {
                if (Utility.SetPriv())
                {
                    Utility.ExitWindowsEx(Utility.EWX_SHUTDOWN, 0);
                }
            }
            else if (rCloseAP.IsChecked == true)
            {
                InitWindow.MainPanel.CloseWindow();
            }
        }

        /// <summary>
        /// Each call moves the sleep time up by one 30-minute step and wraps back to 0 after 300.
        /// It then copies the time into SleepTimerWindow and starts or cancels the countdown. The
        /// slider value is first snapped to a multiple of 30 by Convert.ToInt32, which rounds
        /// halves to even, so 45 and 75 both snap to 60. Examples: 95 snaps to 90 and becomes 120;
        /// 280 snaps to 270 and becomes 300; 300 becomes 330, which is over 300 and wraps to 0.
        /// </summary>
        public void SetSleepTimer()
        {
            double time = Convert.ToInt32(sliTime.Value / 30) * 30;

            time = time + 30;

            if (time > 5 * 60)
            {
                time = 0;
            }
            // Stopping and then starting ShowTimer restarts it on every call, so an earlier run
            // does not carry on.
            InitWindow.StartForm.SleepTimerWindow.ShowTimer.Stop();
            InitWindow.StartForm.SleepTimerWindow.ShowTimer.Start();
            sliTime.Value = time;
            // The SleepTimerWindow slider and label are set after sliTime, so they show the
            // stepped value; lbTime on this form shows the same number.
            InitWindow.StartForm.SleepTimerWindow.sliSleep.Value = sliTime.Value;
            InitWindow.StartForm.SleepTimerWindow.lbSleep.Content = Utility.GetLanuageString("Sleep", "Sleep") + ": " + time.ToString()
                + "  " + Utility.GetLanuageString("Minute", "Min(s)");
            lbTime.Content = time.ToString();

            // When users set time under 5 min, cancel sleepTimer and not show trackbar
            if (sliTime.Value <= 5)
            {
                // Of the values computed above, only 0 is 5 or less, so a wrap to 0 cancels the
                // countdown and hides the SleepTimerWindow slider.
                btCancelSleep_Click(null, null);
                InitWindow.StartForm.SleepTimerWindow.sliSleep.Visibility = Visibility.Hidden;
            }
            else
            {
                // btPower_Click reads sliTime.Value, so it has to run after the slider was set
                // above. It restarts the countdown from the full new time and drops whatever was
                // left of an earlier one.
                btPower_Click(null, null);
                InitWindow.StartForm.SleepTimerWindow.sliSleep.Visibility = Visibility.Visible;
            }

            // SleepTimerWindow is shown on every call, whether the countdown was started or
            // cancelled.
            InitWindow.StartForm.SleepTimerWindow.Show();
        }

        /// <summary>
        /// Turning advanced denoise off stores the choice as UseAdvDenoise, then clears the flag on
        /// every ATVForm of every device. Each form's current denoise settings are read into a new
        /// DenoiseParam. Where useDenoise is set, SetDenoise(1) applies denoise again so the change
        /// takes effect at once; other forms only get the flag. If the registry key is missing, no
        /// form is changed either.
        /// </summary>
        private void cbAdvDenoise_Unchecked(object sender, RoutedEventArgs e)
        {
            RegistryKey keyUserApp = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (keyUserApp != null)
            {
                keyUserApp.SetValue("UseAdvDenoise", cbAdvDenoise.IsChecked);
                // The outer loop walks TotalDeviceCount devices and the inner loop walks the
                // entries in that device's AnalogInfo; a null ATVForm slot is skipped.
                for (int iDevice = 0; iDevice < InitWindow.MainPanel.DevInfo.TotalDeviceCount; iDevice++)
                {
                    for (int i = 0; i < InitWindow.MainPanel.DevInformation[iDevice].AnalogInfo.Count; i++)
                    {
                        if (InitWindow.MainPanel.DeviceNow[iDevice].ATVForm[i] != null)
                        {
                            InitWindow.MainPanel.DeviceNow[iDevice].ATVForm[i].UseAdvDenoise = false;
                            TalviVel.GC.AnalogType.DenoiseParam param = new TalviVel.GC.AnalogType.DenoiseParam();
                            InitWindow.MainPanel.DeviceNow[iDevice].ATVForm[i].analogTV.getDenoiseConf(param);
                            if (param.useDenoise)
                            {
                                InitWindow.MainPanel.DeviceNow[iDevice].ATVForm[i].SetDenoise(1);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turning advanced denoise on follows the same steps as the unchecked handler, but sets
        /// UseAdvDenoise true on each form before applying denoise again.
        /// </summary>
        private void cbAdvDenoise_Checked(object sender, RoutedEventArgs e)
        {
            RegistryKey keyUserApp = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (keyUserApp != null)
            {
                keyUserApp.SetValue("UseAdvDenoise", cbAdvDenoise.IsChecked);
                for (int iDevice = 0; iDevice < InitWindow.MainPanel.DevInfo.TotalDeviceCount; iDevice++)
                {
                    for (int i = 0; i < InitWindow.MainPanel.DevInformation[iDevice].AnalogInfo.Count; i++)
                    {
                        if (InitWindow.MainPanel.DeviceNow[iDevice].ATVForm[i] != null)
                        {
                            InitWindow.MainPanel.DeviceNow[iDevice].ATVForm[i].UseAdvDenoise = true;
                            TalviVel.GC.AnalogType.DenoiseParam param = new TalviVel.GC.AnalogType.DenoiseParam();
                            InitWindow.MainPanel.DeviceNow[iDevice].ATVForm[i].analogTV.getDenoiseConf(param);
                            if (param.useDenoise)
                            {
                                InitWindow.MainPanel.DeviceNow[iDevice].ATVForm[i].SetDenoise(1);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The denoise level is saved only when the slider releases mouse capture, when a drag or
        /// click ends, so values passed during a drag are neither stored nor sent to the forms. The
        /// level is rounded to an int, saved as DenoiseLevel and copied to each form, then applied
        /// again the same way as in the advanced denoise handlers.
        /// </summary>
        private void sliDenoise_LostMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            RegistryKey keyUserApp = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (keyUserApp != null)
            {
                keyUserApp.SetValue("DenoiseLevel", Convert.ToInt32(sliDenoise.Value));
                for (int iDevice = 0; iDevice < InitWindow.MainPanel.DevInfo.TotalDeviceCount; iDevice++)
                {
                    for (int i = 0; i < InitWindow.MainPanel.DevInformation[iDevice].AnalogInfo.Count; i++)
                    {
                        if (InitWindow.MainPanel.DeviceNow[iDevice].ATVForm[i] != null)
                        {
                            InitWindow.MainPanel.DeviceNow[iDevice].ATVForm[i].DenoiseLevel = Convert.ToInt32(sliDenoise.Value);
                            TalviVel.GC.AnalogType.DenoiseParam param = new TalviVel.GC.AnalogType.DenoiseParam();
                            InitWindow.MainPanel.DeviceNow[iDevice].ATVForm[i].analogTV.getDenoiseConf(param);
                            if (param.useDenoise)
                            {
                                InitWindow.MainPanel.DeviceNow[iDevice].ATVForm[i].SetDenoise(1);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the label follows the slider while it moves; storing and applying wait for the
        /// mouse release.
        /// </summary>
        private void sliDenoise_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            lbDenoiseValue.Content = Convert.ToInt32(sliDenoise.Value);
        }

        /// <summary>
        /// The timer is disabled first, so each enable from the check button gives exactly one
        /// check. Status 0 loads the update data, and the start button stays enabled only if
        /// UpdateCount is not 0. Codes -2 to -6, and any other value, each show their own message
        /// and leave the start button disabled.
        /// </summary>
        private void CheckUpdateTimer_Tick(object sender, EventArgs e)
        {
            CheckUpdateTimer.IsEnabled = false;
            int status = InitWindow.MainPanel.CheckUpdate();
            if (status == 0)
            {
                Utility.OutputDebugMessage("CheckUpdate");
                InitWindow.MainPanel.getUpdateData();
                btUpdateStart.IsEnabled = true;
                // With UpdateCount 3, the label shows the file-count text followed by 3; with 0,
                // it shows the version-is-latest message instead.
                if (InitWindow.MainPanel.UpdateCount != 0)
                {
                    int UpdateCount = InitWindow.MainPanel.UpdateCount;
                    string message
                        = Utility.GetLanuageString("FilesCount", "The count of funded update files:")
                        + "   "
                        + UpdateCount.ToString();
                    lbStatusMsg.Content = message;
                }
                else
                {
                    lbStatusMsg.Content = Utility.GetLanuageString("VerLatest", "The version is the latest.");
                    btUpdateStart.IsEnabled = false;
                }
            }
            else if (status == -2)
            {
                lbStatusMsg.Content = Utility.GetLanuageString("CantGetUpdateData", "Can't Get Update Data");
                btUpdateStart.IsEnabled = false;
                return;
            }
            else if (status == -3)
            {
                lbStatusMsg.Content = Utility.GetLanuageString("VerLatest", "The version is the latest");
                btUpdateStart.IsEnabled = false;
                return;
            }
            else if (status == -4)
            {
                lbStatusMsg.Content = Utility.GetLanuageString("VersionError", "Please re-install TiVme");
                btUpdateStart.IsEnabled = false;
                return;
            }
            else if (status == -5)
            {
                lbStatusMsg.Content = Utility.GetLanuageString("VersionNotCorrect", "Your version is not correct");
                btUpdateStart.IsEnabled = false;
                return;
            }
            else if (status == -6)
            {
                lbStatusMsg.Content = Utility.GetLanuageString("VersionFileLost", "Your version file is lost");
                btUpdateStart.IsEnabled = false;
                return;
            }
            else
            {
                lbStatusMsg.Content = Utility.GetLanuageString("UpdateError", "Update Error");
                btUpdateStart.IsEnabled = false;
                return;
            }
        }

        /// <summary>
        /// The Checked and Unchecked handlers both store the box's current IsChecked under
        /// AutoUpdate, so the stored value follows the box either way; nothing is stored if the key
        /// is missing.
        /// </summary>
        private void cbAutoUpdate_Checked(object sender, RoutedEventArgs e)
        {
            RegistryKey keyUserApp = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (keyUserApp != null)
            {
                keyUserApp.SetValue("AutoUpdate", cbAutoUpdate.IsChecked);
            }
        }

        private void cbAutoUpdate_Unchecked(object sender, RoutedEventArgs e)
        {
            RegistryKey keyUserApp = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (keyUserApp != null)
            {
                keyUserApp.SetValue("AutoUpdate", cbAutoUpdate.IsChecked);
            }
        }

        /// <summary>
        /// Any Patch.exe left in the settings folder is deleted before a new check. When
        /// getUpdateFile returns true, the start button, both message labels and the progress bar
        /// are reset, and CheckUpdateTimer is enabled to run its single check. When it returns
        /// false, the page is left as it was.
        /// </summary>
        private void btUpdateCheck_Click(object sender, RoutedEventArgs e)
        {
            if (File.Exists(InitWindow.SettingFolder + "Patch.exe"))
            {
                TalviVelUtility.Utility.OutputDebugMessage("File Exists & Delete");
                File.Delete(InitWindow.SettingFolder + "Patch.exe");
            }

            // Donwload VersionInfo File
            if (InitWindow.MainPanel.getUpdateFile())
            {
                btUpdateStart.IsEnabled = false;
                lbStatusMsg.Content = string.Empty;
                lbDownloadedMsg.Content = string.Empty;
                pbUpdateState.Value = 0;

                CheckUpdateTimer.IsEnabled = true;
            }
        }

        private void btUpdateStart_Click(object sender, RoutedEventArgs e)
        {
            // With bDownloadEnd false, the UpdateButtons call below sets the three buttons from
            // the running state and leaves the progress bar as it is.
            bDownloadEnd = false;
            UpdateButtons(InitWindow.MainPanel.downloader.IsRunning);
            TalviVelUtility.Utility.OutputDebugMessage("UpdateButtons finish");
            // IsRunning was read before StartDownload, so the buttons show the state from just
            // before the download begins.
            InitWindow.MainPanel.StartDownload();
        }

        private void btUpdatePause_Click(object sender, RoutedEventArgs e)
        {
            // One button both pauses and resumes. _IsPaused is set true, then a running download
            // is aborted, or a download that is not running is started again with TryDownload.
            InitWindow.MainPanel._IsPaused = true;

            if (InitWindow.MainPanel.downloader.IsRunning)
            {
                InitWindow.MainPanel.downloader.AbortDownload();
            }
            else
            {
                InitWindow.MainPanel.downloader.TryDownload();
            }
        }

        private void btUpdateAbort_Click(object sender, RoutedEventArgs e)
        {
            // Unlike pause, abort sets _IsPaused false before stopping, so the two ways of
            // stopping differ only in this flag. A download that is not running is left alone.
            InitWindow.MainPanel._IsPaused = false;
            if (InitWindow.MainPanel.downloader.IsRunning)
            {
                InitWindow.MainPanel.downloader.AbortDownload();
            }
        }

        /// <summary>
        /// The public Update methods write straight to WPF controls, so callers must be on this
        /// window's UI thread.
        /// </summary>
        public void UpdateStatus(string Msg)
        {
            lbStatusMsg.Content = Msg;
        }

        public void UpdateMessage(string Msg)
        {
            lbDownloadedMsg.Content = Msg;
        }

        /// <summary>
        /// While a download runs, the start button is disabled and pause and abort are enabled;
        /// when it is stopped, the reverse. Once bDownloadEnd is true, all three are disabled and
        /// the progress bar is filled to its Maximum, whatever bRunning says.
        /// </summary>
        public void UpdateButtons(bool bRunning)
        {
            btUpdateStart.IsEnabled = !bRunning;
            btUpdatePause.IsEnabled = bRunning;
            btUpdateAbort.IsEnabled = bRunning;

            if (bDownloadEnd == true)
            {
                btUpdateStart.IsEnabled = false;
                btUpdatePause.IsEnabled = false;
                btUpdateAbort.IsEnabled = false;
                pbUpdateState.Value = pbUpdateState.Maximum;
            }
        }

        /// <summary>
        /// The value is used as given; the ProgressBar keeps it within its Minimum to Maximum
        /// range.
        /// </summary>
        public void UpdateProgressbar(int value)
        {
            pbUpdateState.Value = value;
        }

        // Resotore alpha keyer
        private void cbRestoreAlphakey_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The restore key and the minimize key must differ. On a clash, a message appears and
            // the box is reset to the stored RestoreAlphaKey, or to 1 when none is stored. That
            // assignment raises this handler again; when the stored index differs from the
            // minimize box, that second pass saves it and calls RegisterBossKeys. A valid choice
            // is stored and the keys are registered again at once.
            if (cbMinAlphakey.SelectedIndex == cbRestoreAlphakey.SelectedIndex)
            {
                System.Windows.MessageBox.Show(Utility.GetLanuageString("Invalidkey", "Invalid key"));
                RegistryKey keyUserApp = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (keyUserApp != null)
                {
                    cbRestoreAlphakey.SelectedIndex = Convert.ToInt32(keyUserApp.GetValue("RestoreAlphaKey", 1));
                }
            }
            else
            {
                RegistryKey keyUserApp = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (keyUserApp != null)
                {
                    keyUserApp.SetValue("RestoreAlphaKey", cbRestoreAlphakey.SelectedIndex);
                    InitWindow.StartForm.RegisterBossKeys();
                }
            }
        }

        // Minimize alpha keyer
        private void cbMinAlphakey_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Works like the restore handler with the two boxes swapped. Its fallback is the
            // stored MinAlphaKey, or 0 when none is stored, so with nothing stored the two
            // defaults already differ.
            if (cbMinAlphakey.SelectedIndex == cbRestoreAlphakey.SelectedIndex)
            {
                System.Windows.MessageBox.Show(Utility.GetLanuageString("Invalidkey", "Invalid key"));
                RegistryKey keyUserApp = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (keyUserApp != null)
                {
                    cbMinAlphakey.SelectedIndex = Convert.ToInt32(keyUserApp.GetValue("MinAlphaKey", 0));
                }
            }
            else
            {
                RegistryKey keyUserApp = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (keyUserApp != null)
                {
                    keyUserApp.SetValue("MinAlphaKey", cbMinAlphakey.SelectedIndex);
                    InitWindow.StartForm.RegisterBossKeys();
                }
            }
        }

        // Click F(N) key to control video's scaling, volumn......
        private void cbFNkey_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The F(N) key choice is stored as the selected index, and RegisterBossKeys is called
            // so the new key takes effect at once; if the key is missing, nothing is stored or
            // registered.
            RegistryKey keyUserApp = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (keyUserApp != null)
            {
                keyUserApp.SetValue("FNKey", cbFNkey.SelectedIndex);
                InitWindow.StartForm.RegisterBossKeys();
            }
        }

        /// <summary>
        /// On mouse release the value is rounded to an int, written to MainPanel and then stored
        /// from MainPanel, so memory and registry hold the same number. If the registry key is
        /// missing, MainPanel is not updated either. The move, distance and repeat sliders below
        /// follow the same pattern under their own names.
        /// </summary>
        private void sliNextInterval_LostMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            RegistryKey keyUserApp = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (keyUserApp != null)
            {
                InitWindow.MainPanel.StopInterval = Convert.ToInt32(sliNextInterval.Value);
                keyUserApp.SetValue("MarqueeStopInterval", InitWindow.MainPanel.StopInterval);
            }
        }

        /// <summary>
        /// As with denoise, the value label follows the slider while it moves, and storing waits
        /// for the mouse release.
        /// </summary>
        private void sliNextInterval_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            lbNextIntervalValue.Content = Convert.ToInt32(sliNextInterval.Value);
        }

        private void sliMoveInterval_LostMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            RegistryKey keyUserApp = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (keyUserApp != null)
            {
                InitWindow.MainPanel.ScrollInterval = Convert.ToInt32(sliMoveInterval.Value);
                keyUserApp.SetValue("MarqueeScrollInterval", InitWindow.MainPanel.ScrollInterval);
            }
        }

        private void sliMoveInterval_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            lbMoveIntervalValue.Content = Convert.ToInt32(sliMoveInterval.Value);
        }

        private void sliDistance_LostMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            RegistryKey keyUserApp = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (keyUserApp != null)
            {
                InitWindow.MainPanel.Distance = Convert.ToInt32(sliDistance.Value);
                keyUserApp.SetValue("MarqueeDistance", InitWindow.MainPanel.Distance);
            }
        }

        private void sliDistance_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            lbDistanceValue.Content = Convert.ToInt32(sliDistance.Value);
        }
        
        private void sliRepeatCount_LostMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            RegistryKey keyUserApp = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (keyUserApp != null)
            {
                InitWindow.MainPanel.RepeatCount = Convert.ToInt32(sliRepeatCount.Value);
                keyUserApp.SetValue("MarqueeRepeatCount", InitWindow.MainPanel.RepeatCount);
            }
        }

        private void sliRepeatCount_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            lbRepeatCountValue.Content = Convert.ToInt32(sliRepeatCount.Value);
        }

        /// <summary>
        /// Unchecking turns off endless repeat and enables the count slider so a finite count can
        /// be set. The slider's enabled state changes even when the key is missing, but
        /// RepeatForever and MarqueeRepeat change only when it is present.
        /// </summary>
        private void cbRepeatCount_Unchecked(object sender, RoutedEventArgs e)
        {
            sliRepeatCount.IsEnabled = true;
            RegistryKey keyUserApp = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (keyUserApp != null)
            {
                InitWindow.MainPanel.RepeatForever = false;
                keyUserApp.SetValue("MarqueeRepeat", false);
            }
        }

        /// <summary>
        /// Checking turns on endless repeat in MainPanel and the registry and disables the count
        /// slider; the slider change happens even if the key is missing.
        /// </summary>
        private void cbRepeatCount_Checked(object sender, RoutedEventArgs e)
        {
            sliRepeatCount.IsEnabled = false;
            RegistryKey keyUserApp = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (keyUserApp != null)
            {
                InitWindow.MainPanel.RepeatForever = true;
                keyUserApp.SetValue("MarqueeRepeat", true);
            }
        }

        /// <summary>
        /// Only .txt files are offered, starting in the settings folder. The chosen path is rebuilt
        /// from its folder and file name, then checked to exist. The file is applied to the marquee
        /// with the true flag before anything is stored; the text box and the MarqueeFile entry are
        /// updated only when the registry key opens.
        /// </summary>
        private void btSelectTextFile_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Filter = "text files (*.txt)|*.txt";
            openFileDialog.AddExtension = true;
            openFileDialog.InitialDirectory = InitWindow.SettingFolder;
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string sFileName = System.IO.Path.GetDirectoryName(openFileDialog.FileName)
                        + "\\"
                        + System.IO.Path.GetFileName(openFileDialog.FileName);
                if (File.Exists(sFileName))
                {
                    CallTVRtoSetMarquee(sFileName, true);

                    RegistryKey keyUserApp = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (keyUserApp != null)
                    {
                        tbMarqueeTextFile.Text = sFileName;
                        keyUserApp.SetValue("MarqueeFile", tbMarqueeTextFile.Text);
                    }
                }
            }
        }

        /// <summary>
        /// Typed text goes to CallTVRtoSetMarquee with the false flag, where the file handlers pass
        /// true, and is then stored as MarqueeText; nothing is applied if the key is missing.
        /// </summary>
        private void btApplyText_Click(object sender, RoutedEventArgs e)
        {
            RegistryKey keyUserApp = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (keyUserApp != null)
            {
               CallTVRtoSetMarquee(tbMarqueeContent.Text, false);
               keyUserApp.SetValue("MarqueeText", tbMarqueeContent.Text);
            }
        }

        /// <summary>
        /// Switching to file mode sets MarqueeType to 1, disables the text input controls and
        /// enables the file controls. The stored MarqueeFile path is then read back and applied at
        /// once, so the marquee changes without choosing the file again.
        /// </summary>
        private void rbSelectFile_Checked(object sender, RoutedEventArgs e)
        {
            InitWindow.MainPanel.MarqueeType = 1;
            tbMarqueeContent.IsEnabled = false;
            btApplyText.IsEnabled = false;
            tbMarqueeTextFile.IsEnabled = true;
            btSelectTextFile.IsEnabled = true;

            RegistryKey keyUserApp = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (keyUserApp != null)
            {
                keyUserApp.SetValue("MarqueeType", 1);
                string sFileName = Convert.ToString(keyUserApp.GetValue("MarqueeFile"));
                CallTVRtoSetMarquee(sFileName, true);
            }
        }

        /// <summary>
        /// Switching to text mode sets MarqueeType to 0, swaps which controls are enabled and
        /// applies the current text box content at once, then stores type 0.
        /// </summary>
        private void rbInputText_Checked(object sender, RoutedEventArgs e)
        {
            InitWindow.MainPanel.MarqueeType = 0;
            tbMarqueeContent.IsEnabled = true;
            btApplyText.IsEnabled = true;
            tbMarqueeTextFile.IsEnabled = false;
            btSelectTextFile.IsEnabled = false;

            RegistryKey keyUserApp = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (keyUserApp != null)
            {
                CallTVRtoSetMarquee(tbMarqueeContent.Text, false);
                keyUserApp.SetValue("MarqueeType", 0);
            }
        }
        #endregion
    }
}
