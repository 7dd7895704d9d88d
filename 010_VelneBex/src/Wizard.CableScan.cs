/*
 * Runs a DVB-C channel scan for the tuner chosen in the wizard. A timer tick polls until the
 * tuner's CTV object exists, then stops itself, mutes and disables the tuner, turns EPG off,
 * resets the counters and UI, and starts CScanThread on a background thread. The thread tunes each
 * iDfreqtable entry, checks lock, and reads the services on frequencies that pass. It filters out
 * test and scrambled services as the checkboxes ask and appends each remaining one to
 * DVBC_temp.ini, updating the window through Dispatcher.Invoke. When the loop ends, the temp file
 * replaces DVBC.ini, the table is loaded back into the tuner, and the tuner and controls are
 * restored.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace VelneBex
{
    /// <summary>
    /// Interaction logic for Wizard.xaml
    /// </summary>
    public partial class Wizard : Window
    {
        private void CheckC_timer_Tick(object sender, EventArgs e)
        {
            // The tick does nothing until the selected tuner's CTV object exists, so the timer
            // keeps polling until the device is ready.
            if (null != InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].CTV)
            {
                // The timer is switched off first so that a later tick cannot start a second scan
                // thread.
                CheckC_timer.IsEnabled = false;
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].Enabled = false;
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].Mute(1);
                // scanch is the table index the worker thread advances, and scandcount counts
                // saved channels and numbers them; both must be zero before the thread starts.
                scanch = 0;
                scandcount = 0;
                lbChannelCount.Content = string.Empty;
                lbChannelCount.Visibility = Visibility.Visible;
                // EPG is paused for the whole scan and turned back on in the final dispatcher
                // block of CScanThread.
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].CTV.setEPGStatus(false);
                System.Threading.Thread td = new System.Threading.Thread(CScanThread);
                td.Start();
                ScanTime = System.DateTime.Now;
                lbScanTime.Visibility = Visibility.Visible;
                pbScan.Visibility = Visibility.Visible;
                // Progress maximum equals the number of table entries; the thread sets the value
                // to scanch + 1, so it reaches the maximum on the last entry.
                pbScan.Maximum = iDfreqtable.Length;
                pbScan.Value = 0;
                tbScanResult.Text = string.Empty;
                tbScanResult.Visibility = Visibility.Visible;
                lbScanTime.Content = "00:00:00 / 00:00:00";
            }
        }

        private void CScanThread()
        {
            // isFinishThread stays false while the thread runs and is set true only after the UI
            // has been restored at the very end.
            isFinishThread = false;
            // offect stays 0 in this code, so the stored frequency equals the table frequency.
            int offect = 0;
            // One record is reused for every saved channel, so any field not assigned for a
            // service keeps the previous service's value.
            ChannelConfig.DVBTCHInfo cInfo = new ChannelConfig.DVBTCHInfo();
            // The loop ends after the last table entry or as soon as isScan is cleared, which
            // drops straight to the save step.
            while (scanch < iDfreqtable.Length)
            {
                Action td = null;
                if (!isScan)
                {
                    break;
                }
                // Each table entry holds the frequency at [0] and the symbol rate at [1].
                int symbolrate = iDfreqtable[scanch][1];
                // Invoke is synchronous, so the combo override is applied before tuning: index 1
                // forces 6900000, index 2 forces 6875000, and any other index keeps the table's
                // rate.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    switch (cbSymbolRate.SelectedIndex)
                    {
                        case 1: symbolrate = 6900000; break;
                        case 2: symbolrate = 6875000; break;
                    }
                }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                // Devices flagged isRTKDVBC are switched to DVB-C mode before each tune.
                if (true == InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].isRTKDVBC)
                {
                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].CTV.setDVBCType(true);
                }
                // The symbol rate is set before the frequency, then the thread sleeps
                // DVBTScanInterval so the tuner can settle before lock is queried.
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].CTV.setSymbolRate(symbolrate);
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].CTV.setFrequency(iDfreqtable[scanch][0]);
                System.Threading.Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
                bool isLock = false;
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].CTV.getSignalLocked(ref isLock);
                // Without a lock, getSignalStatistics is asked as well; its last ref argument can
                // set isLock, while strength and quality are discarded.
                if (false == isLock)
                {
                    int pSignalStrength, pQualityPercentage;
                    bool pPresent;
                    pSignalStrength = 0;
                    pQualityPercentage = 0;
                    pPresent = false;
                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].CTV.getSignalStatistics(ref pSignalStrength, ref pQualityPercentage, ref pPresent, ref isLock);
                }
                // Bit 0 of Debug shows the frequency, rate and lock result of each step in
                // tbDebug.
                if (1 == (1 & InitWindow.MainPanel.Debug))
                {
                    td = new Action(() =>
                    {
                        tbDebug.Visibility = Visibility.Visible;
                        tbDebug.Text = iDfreqtable[scanch][0].ToString() + " B:" + symbolrate.ToString() + " L:" + isLock.ToString();
                    });

                    this.Dispatcher.Invoke(td, System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                }
                System.Windows.Forms.Application.DoEvents();
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // After the first of 50 entries the bar shows 1 of 50.
                    pbScan.Value = scanch + 1;
                }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                // Elapsed time is measured from ScanTime and clamped to zero if it comes out
                // non-positive.
                PassTime = DateTime.Now.Subtract(ScanTime);
                if (PassTime.TotalSeconds <= 0)
                    PassTime = TimeSpan.Parse("0:0:0");
                // Services are read when the tuner locked, when lock checking is turned off, or
                // when the device is marked ExtraDev.
                if (true == isLock || false == InitWindow.MainPanel.CheckLock || InitWindow.MainPanel.DevInformation[SelectedDeviceIndex].ExtraDev)
                {
                    // A second settle delay comes before researchProgram, and the list is cleared
                    // so services from the previous frequency are not counted again.
                    System.Threading.Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
                    System.Windows.Forms.Application.DoEvents();
                    pProgramInfo.Clear();
                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].CTV.researchProgram(pProgramInfo);
                    for (int ch = 0; ch < pProgramInfo.Count; ch++)
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            // The checkbox is read on the UI thread for each service, so changing
                            // it mid-scan affects the services that follow.
                            if (cbSkipTestChannel.IsChecked == true)
                                skiptest = true;
                            else
                                skiptest = false;
                        }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                        // A service with no audio tracks and a zero video PID is dropped only when
                        // skipping test channels is checked.
                        if (0 != pProgramInfo[ch].Audio.Count ||
                            0 != pProgramInfo[ch].Video.PID ||
                            false == skiptest)
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                if (cbSkipScramble.IsChecked == true)
                                    skipscramble = true;
                                else
                                    skipscramble = false;
                            }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                            // CHState[1] is the scrambled flag; a service whose CHState has fewer
                            // than two entries is always kept.
                            if (2 > pProgramInfo[ch].CHState.Count ||
                                false == pProgramInfo[ch].CHState[1] ||
                                false == skipscramble)
                            {
                                // IndexNum is zero-based and CHNum one-based: the third saved
                                // channel gets 2 and 3.
                                cInfo.IndexNum = scandcount;
                                cInfo.CHNum = scandcount + 1;
                                // Bandwidth carries the symbol rate used for this frequency.
                                cInfo.Bandwidth = symbolrate;
                                cInfo.Frequency = iDfreqtable[scanch][0] + offect;
                                // With a Codepage other than -1, names go through that code page
                                // and back to UTF-16 before storing; with -1 they are stored as
                                // received.
                                if (InitWindow.MainPanel.Codepage != -1)
                                {
                                    System.Text.Encoding s_unicode = System.Text.Encoding.Unicode;
                                    System.Text.Encoding t_encoding = System.Text.Encoding.GetEncoding(InitWindow.MainPanel.Codepage);
                                    byte[] t_bytes = t_encoding.GetBytes(pProgramInfo[ch].CHName);
                                    byte[] s_bytes = System.Text.Encoding.Convert(t_encoding, s_unicode, t_bytes);
                                    string value = s_unicode.GetString(s_bytes);
                                    // An empty name is replaced by the localized word "Channel"
                                    // and the one-based count, e.g. "Channel 4" for the fourth
                                    // saved service.
                                    if (value == string.Empty)
                                    {
                                        cInfo.CHName = TalviVelUtility.Utility.GetLanuageString("Channel", "Channel") + " " + (scandcount + 1).ToString();
                                    }
                                    else
                                    {
                                        cInfo.CHName = value;
                                    }

                                    // The provider name gets the same conversion but no fallback,
                                    // so it may stay empty.
                                    t_bytes = t_encoding.GetBytes(pProgramInfo[ch].ProviderName);
                                    s_bytes = System.Text.Encoding.Convert(t_encoding, s_unicode, t_bytes);
                                    value = s_unicode.GetString(s_bytes);
                                    cInfo.ProviderName = value;
                                }
                                else
                                {
                                    if (pProgramInfo[ch].CHName == string.Empty)
                                    {
                                        cInfo.CHName = TalviVelUtility.Utility.GetLanuageString("Channel", "Channel") + " " + (scandcount + 1).ToString();
                                    }
                                    else
                                    {
                                        cInfo.CHName = pProgramInfo[ch].CHName;
                                    }
                                    cInfo.ProviderName = pProgramInfo[ch].ProviderName;
                                }
                                cInfo.ServiceID = pProgramInfo[ch].ServiceID;
                                cInfo.PMTPID = pProgramInfo[ch].PMTPID;
                                cInfo.VideoPID = pProgramInfo[ch].Video.PID;
                                cInfo.VideoType = pProgramInfo[ch].Video.Type;
                                cInfo.TeletextPID = pProgramInfo[ch].TeletextPID;
                                cInfo.SubtitlePID = pProgramInfo[ch].SubtitlePID;
                                // Every scanned channel is stored with KeepRatioType 1.
                                cInfo.KeepRatioType = 1;
                                if (2 <= pProgramInfo[ch].CHState.Count)
                                {
                                    // When CHState has fewer than two entries, IsRadio and
                                    // IsScrambled are not assigned and keep the values from the
                                    // previous saved channel.
                                    cInfo.IsRadio = pProgramInfo[ch].CHState[0];
                                    cInfo.IsScrambled = pProgramInfo[ch].CHState[1];
                                }
                                // Fixed room for 10 audio tracks. A service with more than 10
                                // keeps only its first 10.
                                cInfo.AudioPID = new long[10];
                                cInfo.AudioDescript = new string[10];
                                cInfo.AudioType = new int[10];
                                for (int id = 0; id < pProgramInfo[ch].Audio.Count && id < cInfo.AudioPID.Length; id++)
                                {
                                    cInfo.AudioPID[id] = pProgramInfo[ch].Audio[id].PID;
                                    cInfo.AudioType[id] = pProgramInfo[ch].Audio[id].Type;
                                    cInfo.AudioDescript[id] = pProgramInfo[ch].Audio[id].Descript;
                                }
                                // A service with 12 audio tracks is recorded with a count of 10.
                                cInfo.TotalAudioCount = Math.Min(pProgramInfo[ch].Audio.Count, cInfo.AudioPID.Length);
                                this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        // Each saved channel adds one line to the result box; in
                                        // debug mode the frequency and offset follow the name.
                                        tbScanResult.Text = tbScanResult.Text + cInfo.CHName;
                                    }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                                if (1 == (1 & InitWindow.MainPanel.Debug))
                                {
                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        tbScanResult.Text = tbScanResult.Text + " " + iDfreqtable[scanch][0] + " " + offect;
                                    }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                                }
                                this.Dispatcher.Invoke(new Action(() =>
                                {
                                    tbScanResult.Text = tbScanResult.Text + System.Environment.NewLine;
                                    tbScanResult.ScrollToEnd();
                                }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                                // Channels are written to DVBC_temp.ini as they are found; a write
                                // failure is logged and the scan goes on, and scandcount is still
                                // incremented.
                                try
                                {
                                    ChannelConfig.chConfig config = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
                                    config.setRecord(InitWindow.SettingFolder, @"\ChannelTable\DVBC_temp.ini", false, cInfo);
                                }
                                catch (Exception e)
                                {
                                    InitWindow.MainPanel.WriteErrorMessage("SaveSettingToFile error: " + e.Message);
                                }
                                scandcount++;
                                this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        lbChannelCount.Content = scandcount.ToString() + " " + TalviVelUtility.Utility.GetLanuageString("Channel", "Channel");
                                    }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                            }
                        }
                    }
                }

                try
                {
                    // This is the projected total duration, elapsed time included: 30 s after 10
                    // of 100 entries gives 30 / 10 * 90 + 30 = 300.
                    int leftSeconds = Convert.ToInt32(PassTime.TotalSeconds / (scanch + 1) * (iDfreqtable.Length - scanch - 1) + PassTime.TotalSeconds);
                    int h1 = 0, h2 = 0, m1 = 0, m2 = 0, s1 = 0, s2 = 0;
                    // The seconds are split into six digits; 300 gives s2 0, s1 0, m2 5, m1 0, h2
                    // 0, h1 0, shown as 00:05:00, and the hour digits wrap past 99.
                    s2 = leftSeconds % 10;
                    s1 = (leftSeconds - s2) % 60 / 10;
                    m2 = leftSeconds / 60 % 60 % 10;
                    m1 = leftSeconds / 60 % 60 / 10;
                    h2 = leftSeconds / 3600 % 10;
                    h1 = leftSeconds / 3600 / 10 % 10;
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // Elapsed uses the Hours, Minutes and Seconds parts, so whole days are not
                        // shown.
                        lbScanTime.Content = string.Format("{0:00}:{1:00}:{2:00}", PassTime.Hours, PassTime.Minutes, PassTime.Seconds)
                                           + " / " + h1.ToString() + h2.ToString() + ":" + m1.ToString() + m2.ToString() + ":" + s1.ToString() + s2.ToString();
                    }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);

                }
                catch (Exception e)
                {
                    // Any exception from the estimate or its display is logged, and the loop still
                    // moves to the next entry.
                    InitWindow.MainPanel.WriteErrorMessage("scan time: " + e.Message);
                }
                scanch++;
            }
            this.Dispatcher.Invoke(new Action(() =>
                {
                    // On finish, elapsed plus one second is shown as both values, then PassTime is
                    // reset to zero for the next scan.
                    PassTime = PassTime + TimeSpan.Parse("0:0:1");
                    lbScanTime.Content = PassTime.ToString() + " / " + PassTime.ToString();
                    PassTime = TimeSpan.Parse("0");
                    pbScan.Visibility = Visibility.Hidden;
                    lbScanTime.Visibility = Visibility.Hidden;
                }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);

            //////////////////////////save table
            ChannelConfig.chConfig config1 = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
            this.Dispatcher.Invoke(new Action(() =>
            {
                lbChannelCount.Content = lbChannelCount.Content + "  " + TalviVelUtility.Utility.GetLanuageString("ScanOver", "Scan Over");
            }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
            // When at least one channel was written, the temp file overwrites DVBC.ini and is
            // removed; otherwise DVBC.ini is deleted and the channel text cleared, so an empty
            // scan leaves no table.
            if (System.IO.File.Exists(InitWindow.SettingFolder + "\\ChannelTable\\DVBC_temp.ini"))
            {
                System.IO.File.Copy(InitWindow.SettingFolder + "\\ChannelTable\\DVBC_temp.ini", InitWindow.SettingFolder + "\\ChannelTable\\DVBC.ini", true);
                System.IO.File.Delete(InitWindow.SettingFolder + "\\ChannelTable\\DVBC_temp.ini");
            }
            else
            {
                System.IO.File.Delete(InitWindow.SettingFolder + "\\ChannelTable\\DVBC.ini");
                this.Dispatcher.Invoke(new Action(() =>
                {
                    InitWindow.MainPanel.lbChannel.Text = string.Empty;
                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].ChannelMessage = string.Empty;
                }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
            }
            int chCount = scandcount;
            // The array is sized by scandcount and each element gets 10-slot audio arrays before
            // getRecordbyFilename fills it by reference.
            ChannelConfig.DVBTCHInfo[] cinfo = new ChannelConfig.DVBTCHInfo[chCount];
            for (int i = 0; i < chCount; ++i)
            {
                cinfo[i].AudioPID = new long[10];
                cinfo[i].AudioDescript = new string[10];
                cinfo[i].AudioType = new int[10];
            }
            config1.getRecordbyFilename(InitWindow.SettingFolder, @"\ChannelTable\DVBC.ini", ref cinfo);
            // ChannelNow is reset before the tuner's list is replaced; records with a null CHName
            // are left at their default in the new list.
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].ChannelNow = -1;
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].cInfo = new ChannelConfig.DVBTCHInfo[chCount];
            for (int c = 0; c < chCount; ++c)
            {
                if (null != cinfo[c].CHName)
                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].cInfo[c] = cinfo[c];
            }
            // The tuner is restored on the UI thread: it is re-enabled, switched to channel 0, the
            // EPG callback is re-registered and EPG turned on, Mute(-1) undoes the Mute(1) from
            // the tick, and the channel list is refreshed.
            this.Dispatcher.Invoke(new Action(() =>
                {
                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].Enabled = true;
                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].SwitchChannel(0);
                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].ReregistryEPGCallback();
                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].CTV.setEPGStatus(true);
                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].Mute(-1);
                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].SetChannelList();
                    // Clearing isScan and re-enabling the controls returns the wizard to its idle
                    // state; isFinishThread is set last, so it reports completion only after all
                    // of this.
                    isScan = false;
                    btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Scan", "Scan");
                    btDefaultTable.IsEnabled = true;
                    btCountryBack.IsEnabled = true;
                    cbCountry.IsEnabled = true;
                    cbSymbolRate.IsEnabled = true;
                    cbCheckLock.IsEnabled = true;
                    cbSkipTestChannel.IsEnabled = true;
                    cbSkipScramble.IsEnabled = true;
                    btApply.IsEnabled = true;
                    isFinishThread = true;
                }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
        }
    }
}
