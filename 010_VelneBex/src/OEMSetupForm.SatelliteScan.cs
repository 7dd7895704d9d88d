/*
 * Runs a satellite channel scan for the selected device and tuner on a worker thread, then
 * rebuilds the DVB-S channel list from what it found. A timer handler waits until the tuner's
 * satelliteTV object exists, resets the shared counters scanch and scandcount, mutes the tuner and
 * starts SScanThread. The thread walks iSfreqtable entry by entry, tunes each usable transponder,
 * reads its programs and appends each kept channel to DVBS_temp.ini, reporting progress to the UI
 * through the Dispatcher. When the table is done or isScan is cleared, the temp file replaces
 * DVBS.ini, the tuner's channel array is reloaded from it and the form's controls are re-enabled.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.IO.Ports;
using System.Threading;

namespace VelneBex
{
    /// <summary>
    /// Interaction logic for OEMSetupForm.xaml
    /// </summary>
    public partial class OEMSetupForm : Window
    {
        /// <summary>
        /// Worker-thread body; every control access goes through Dispatcher.Invoke, which blocks
        /// until the UI thread has run the delegate. Each iSfreqtable row holds, in slots 0 to 7,
        /// the satellite number (1-based, indexing the oscillator and switch arrays), frequency,
        /// polarisation, symbol rate, FEC, modulation, pilot and roll-off.
        /// </summary>
        void SScanThread()
        {
            int i;
            int ifreq;
            ChannelConfig.DVBSCHInfo[] tsInfo;
            ChannelConfig.DVBSCHInfo sInfo = new ChannelConfig.DVBSCHInfo();
            // Added to each saved frequency and shown in debug output; nothing in this method
            // changes it from 0.
            int offect = 0;
            // Cleared here and set true only at the very end, on the UI thread, once the channel
            // list and controls have been restored.
            isFinishThread = false;


            // scanch is shared with the timer handler, which zeroes it before starting the thread;
            // the loop ends after the last table entry or when isScan is cleared.
            while (scanch < iSfreqtable.Count)
            {
                if (!isScan) break;

                // Skips entries whose intermediate frequency falls outside 950 to 2150. With no
                // switch (-1) the low oscillator alone is used, and Math.Abs covers an oscillator
                // above the signal, e.g. |3800 - 5150| = 1350. With a switch of 11700, a low
                // oscillator of 9750 and a high one of 10600, 12188 uses the high oscillator and
                // gives 1588, while 11000 uses the low one and gives 1250.
                do
                {
                    if (LNBSwitch[iSfreqtable[scanch][0] - 1] == -1)
                        ifreq = Math.Abs(iSfreqtable[scanch][1] - LowOscillator[iSfreqtable[scanch][0] - 1]);
                    else if (iSfreqtable[scanch][1] > LNBSwitch[iSfreqtable[scanch][0] - 1])
                        ifreq = iSfreqtable[scanch][1] - HighOscillator[iSfreqtable[scanch][0] - 1];
                    else
                        ifreq = iSfreqtable[scanch][1] - LowOscillator[iSfreqtable[scanch][0] - 1];
                    if (ifreq >= 950 && ifreq <= 2150)
                        break;
                    scanch++;
                } while (scanch < iSfreqtable.Count - 1);
                // scanch can only pass the end when the last entry was the one being tested;
                // pulling it back keeps the row indexing below in range.
                if (scanch >= iSfreqtable.Count)
                    scanch = iSfreqtable.Count - 1;

                // Selects the row's satellite through DiSEqC on the port chosen in the form (combo
                // index plus one), then loads that satellite's oscillator and switch values into
                // the tuner.
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.SetDiSEqCCommand(cbDiseqcIndex + 1, iSfreqtable[scanch][0], true);

                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.setLowOscillator(LowOscillator[iSfreqtable[scanch][0] - 1]);
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.setHighOscillator(HighOscillator[iSfreqtable[scanch][0] - 1]);
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.setLNBSwitch(LNBSwitch[iSfreqtable[scanch][0] - 1]);


                // The remaining tuning parameters come from the same row; the frequency is applied
                // after all of them.
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.setPolarisation(iSfreqtable[scanch][2]);
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.setSymbolRate(iSfreqtable[scanch][3]);
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.setFecRate(iSfreqtable[scanch][4]);
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.setDVBSModulationType(iSfreqtable[scanch][5]);
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.setPilot(iSfreqtable[scanch][6]);
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.setRollOff(iSfreqtable[scanch][7]);
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.setFrequency(iSfreqtable[scanch][1]);

                int dx;
                // Waits DVBTScanInterval milliseconds after tuning before the lock state is read.
                Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
                bool isLock = false;
                int quality = -1;
                int quantity = -1;
                bool presentFlag = false;
                // NXP_DVBS devices report only lock; others also fill quality, quantity and
                // presence, but only isLock is used below.
                if (InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].NXP_DVBS)
                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.getSignalLocked(ref isLock);
                else
                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.getSignalStatistics(ref quality, ref quantity, ref presentFlag, ref isLock);
                // Bit 0 of Debug shows the tuned frequency, polarisation, symbol rate and lock
                // state in tbDebug.
                if ((InitWindow.MainPanel.Debug & 0x01) == 0x01)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        tbDebug.Visibility = Visibility.Visible;
                        tbDebug.Text = iSfreqtable[scanch][1] + " P:" + iSfreqtable[scanch][2] + " S:" + iSfreqtable[scanch][3] + " L:" + isLock;
                    }),
                    System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                }
                System.Windows.Forms.Application.DoEvents();

                // The bar's Maximum is the table length, so scanch + 1 counts the entries passed,
                // and the bar jumps when the IF check skipped entries.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    pbScan.Value = scanch + 1;
                }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);

                // Elapsed time since the timer handler set ScanTime; a negative span is held at
                // zero.
                PassTime = System.DateTime.Now.Subtract(ScanTime);
                if (PassTime.TotalSeconds <= 0)
                {
                    PassTime = TimeSpan.Parse("0:0:0");
                }

                // Programs are read when the tuner locked, when lock checking is turned off, or
                // for devices flagged ExtraDev, where the lock result is ignored.
                if (isLock || !InitWindow.MainPanel.CheckLock || InitWindow.MainPanel.DevInformation[SelectedDeviceIndex].ExtraDev)
                {
                    // researchProgram fills pProgramInfo for the tuned transponder; clearing it
                    // first keeps the previous transponder's programs out.
                    pProgramInfo.Clear();
                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.researchProgram(pProgramInfo);
                    
                    {
                        for (i = 0; i < pProgramInfo.Count; i++)
                        {

                            // Checkbox states are read again for every program, so toggling them
                            // during a scan affects the programs that follow.
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                if (cbSkipTestChannel.IsChecked == true)
                                    skiptest = true;
                                else
                                    skiptest = false;
                            }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);

                            // With skipping on, a service with no audio streams and video PID 0 is
                            // dropped.
                            if (pProgramInfo[i].Audio.Count == 0 && pProgramInfo[i].Video.PID == 0 && skiptest)
                            {
                                continue;
                            }
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                if (cbSkipScramble.IsChecked == true)
                                    skipscramble = true;
                                else
                                    skipscramble = false;
                            }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);

                            // CHState slot 1 is the scrambled flag and slot 0 the radio flag; a
                            // list with fewer than two entries is never treated as scrambled.
                            if ((pProgramInfo[i].CHState.Count > 1) && pProgramInfo[i].CHState[1] && skipscramble)
                            {
                                continue;
                            }

                            // IndexNum is 0-based and CHNum 1-based, both taken from the count of
                            // channels kept so far across the whole scan.
                            sInfo.IndexNum = scandcount;
                            sInfo.CHNum = scandcount + 1;
                            sInfo.DiseqcIndex = iSfreqtable[scanch][0];
                            sInfo.Frequency = iSfreqtable[scanch][1] + offect;
                            sInfo.Polarisation = (ChannelConfig.Polarisation)iSfreqtable[scanch][2];
                            sInfo.Symbolrate = iSfreqtable[scanch][3];
                            sInfo.FecRate = (ChannelConfig.BinaryConvolutionCodeRate)iSfreqtable[scanch][4];
                            sInfo.ModulationType = (ChannelConfig.ModulationType)iSfreqtable[scanch][5];
                            sInfo.Pilot = (ChannelConfig.Pilot)iSfreqtable[scanch][6];
                            sInfo.RollOff = (ChannelConfig.RollOff)iSfreqtable[scanch][7];
                            //////////
                            if (InitWindow.MainPanel.Codepage != -1)
                            {
                                // When a codepage is set, names are encoded with it and decoded
                                // back to UTF-16, so characters the codepage can't hold come out
                                // as its fallback characters. An empty result gets a generated
                                // name: the GetLanuageString text for "Channel" plus the 1-based
                                // count, e.g. " 5" for the fifth kept channel.
                                Encoding Unicode32 = Encoding.Unicode;
                                Encoding W32Encoding = Encoding.GetEncoding(InitWindow.MainPanel.Codepage);
                                byte[] _temp = W32Encoding.GetBytes(pProgramInfo[i].CHName);
                                byte[] _temp2 = Encoding.Convert(W32Encoding, Unicode32, _temp);
                                string tempstring = Unicode32.GetString(_temp2);
                                if (tempstring == string.Empty)
                                {
                                    sInfo.CHName = TalviVelUtility.Utility.GetLanuageString("Channel", "Channel") + " " + (scandcount + 1).ToString();
                                }
                                else
                                {
                                    sInfo.CHName = tempstring;
                                }
                                _temp = W32Encoding.GetBytes(pProgramInfo[i].ProviderName);
                                _temp2 = Encoding.Convert(W32Encoding, Unicode32, _temp);
                                tempstring = Unicode32.GetString(_temp2);
                                sInfo.ProviderName = tempstring;
                            }
                            else
                            {
                                // Without a codepage, names are used as read, and an empty name
                                // gets the same generated name.
                                if (pProgramInfo[i].CHName == string.Empty)
                                {
                                    sInfo.CHName = TalviVelUtility.Utility.GetLanuageString("Channel", "Channel") + " " + (scandcount + 1).ToString();
                                }
                                else
                                {
                                    sInfo.CHName = pProgramInfo[i].CHName;
                                }
                                sInfo.ProviderName = pProgramInfo[i].ProviderName;
                            }
                            //////////
                            sInfo.ServiceID = pProgramInfo[i].ServiceID;
                            sInfo.PMTPID = pProgramInfo[i].PMTPID;

                            sInfo.VideoPID = pProgramInfo[i].Video.PID;
                            sInfo.VideoType = pProgramInfo[i].Video.Type;

                            sInfo.TeletextPID = pProgramInfo[i].TeletextPID;
                            sInfo.SubtitlePID = pProgramInfo[i].SubtitlePID;

                            sInfo.KeepRatioType = 1;

                            // The radio and scrambled flags are only assigned when CHState has
                            // both slots.
                            if (pProgramInfo[i].CHState.Count > 1)
                            {
                                sInfo.IsRadio = pProgramInfo[i].CHState[0];
                                sInfo.IsScrambled = pProgramInfo[i].CHState[1];
                            }
                            // Fresh ten-slot arrays for each program leave unused slots at 0 or
                            // null rather than holding another program's streams. At most ten
                            // tracks are copied, so a service with 12 tracks gets TotalAudioCount
                            // 10.
                            sInfo.AudioPID = new long[10];
                            sInfo.AudioDescript = new string[10];
                            sInfo.AudioType = new int[10];
                            for (int j = 0; j < pProgramInfo[i].Audio.Count && j < sInfo.AudioPID.Length; j++)
                            {
                                sInfo.AudioPID[j] = pProgramInfo[i].Audio[j].PID;
                                sInfo.AudioType[j] = pProgramInfo[i].Audio[j].Type;
                                sInfo.AudioDescript[j] = pProgramInfo[i].Audio[j].Descript;
                            }
                            sInfo.TotalAudioCount = Math.Min(pProgramInfo[i].Audio.Count, sInfo.AudioPID.Length);
                            // Because Invoke is synchronous, sInfo.CHName is read here before
                            // sInfo is filled for the next program.
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                tbScanResult.Text += sInfo.CHName;
                            }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                            if ((InitWindow.MainPanel.Debug & 0x01) == 0x01)
                            {
                                this.Dispatcher.Invoke(new Action(() =>
                                {
                                    tbScanResult.Text += " " + iSfreqtable[scanch][1] + " " + offect;
                                }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                            }

                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                tbScanResult.Text += System.Environment.NewLine;
                                tbScanResult.ScrollToEnd();
                            }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                            // Each kept channel is written to DVBS_temp.ini at once; a failed
                            // write is only logged, and the channel is still counted below.
                            try
                            {
                                ChannelConfig.chConfig myChanelConfig = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
                                myChanelConfig.setRecord(InitWindow.SettingFolder, "\\ChannelTable\\DVBS_temp.ini", false, sInfo);
                            }

                            catch (Exception ex)
                            {
                                InitWindow.MainPanel.WriteErrorMessage("SaveSettingToFile error: " + ex.Message);
                            }
                            scandcount++;
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                lbChannelCount.Content = scandcount.ToString() + " " + TalviVelUtility.Utility.GetLanuageString("Channel", "Channel");
                            }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                        }
                    }
                }
                try
                {
                    // Estimates the total time as the average seconds per entry so far, times the
                    // entries left, plus the time already spent. After 40 s with scanch 3 in a
                    // 20-entry table: 40 / 4 * 16 + 40 = 200.
                    dx = System.Convert.ToInt32(PassTime.TotalSeconds / (scanch + 1) * (iSfreqtable.Count - scanch - 1) + PassTime.TotalSeconds);

                    int hour1 = 0;
                    int hour2 = 0;
                    int min1 = 0;
                    int min2 = 0;
                    int sec1 = 0;
                    int sec2 = 0;
                    // Splits the estimate into two digits each for hours, minutes and seconds. For
                    // 200 this gives seconds 2,0, minutes 0,3 and hours 0,0, shown as 00:03:20.
                    // Hours beyond 99 wrap, because only two hour digits are kept.
                    sec2 = dx % 10;
                    sec1 = (dx - (dx % 10)) % 60 / 10;
                    min2 = dx / 60 % 60 % 10;
                    min1 = dx / 60 % 60 / 10;
                    hour2 = dx / 60 / 60 % 10;
                    hour1 = dx / 60 / 60 / 10 % 10;

                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // Shown as elapsed / estimated total; if anything in this block throws,
                        // the error is logged and the label keeps its previous text.
                        lbScanTime.Content = string.Format("{0:00}:{1:00}:{2:00}", PassTime.Hours, PassTime.Minutes, PassTime.Seconds)
                           + " / " + hour1 + hour2 + ":" + min1 + min2 + ":" + sec1 + sec2;
                    }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                }
                catch (Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("scan time: " + ex.Message);
                }
                // Moves past the entry just tuned, whether or not it locked.
                scanch++;
            }

            // After the loop, the elapsed time plus one second is shown as both elapsed and total;
            // PassTime is then zeroed and the progress display hidden.
            this.Dispatcher.Invoke(new Action(() =>
            {
                PassTime = PassTime + TimeSpan.Parse("0:0:1");
                lbScanTime.Content = PassTime.ToString() + " / " + PassTime.ToString();
                PassTime = TimeSpan.Parse("0");
                pbScan.Visibility = Visibility.Hidden;
                lbScanTime.Visibility = Visibility.Hidden;
            }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
            ChannelConfig.chConfig myChanelConfig2 = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
            this.Dispatcher.Invoke(new Action(() =>
            {
                lbChannelCount.Content = lbChannelCount.Content + "  " + TalviVelUtility.Utility.GetLanuageString("ScanOver", "Scan Over");
            }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
            // If the scan wrote channels, DVBS_temp.ini replaces DVBS.ini and is removed;
            // otherwise DVBS.ini is deleted and the channel caption cleared, so no channels from
            // an earlier list remain.
            if (System.IO.File.Exists(InitWindow.SettingFolder + "\\ChannelTable\\DVBS_temp.ini"))
            {
                System.IO.File.Copy(InitWindow.SettingFolder + "\\ChannelTable\\DVBS_temp.ini", InitWindow.SettingFolder + "\\ChannelTable\\DVBS.ini", true);
                System.IO.File.Delete(InitWindow.SettingFolder + "\\ChannelTable\\DVBS_temp.ini");

            }
            else
            {
                System.IO.File.Delete(InitWindow.SettingFolder + "\\ChannelTable\\DVBS.ini");
                this.Dispatcher.Invoke(new Action(() =>
                {
                    InitWindow.MainPanel.lbChannel.Text = string.Empty;
                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].ChannelMessage = string.Empty;
                }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
            }
            // Sized to scandcount, with each element given ten-slot audio arrays for
            // getRecordbyFilename to fill from DVBS.ini.
            tsInfo = new ChannelConfig.DVBSCHInfo[scandcount];
            for (int j = 0; j < scandcount; j++)
            {
                tsInfo[j].AudioPID = new long[10];
                tsInfo[j].AudioDescript = new string[10];
                tsInfo[j].AudioType = new int[10];
            }
            myChanelConfig2.getRecordbyFilename(InitWindow.SettingFolder, "\\ChannelTable\\DVBS.ini", ref tsInfo);
            // The tuner's list is replaced by a new array of the same size, and only records that
            // came back with a name are copied; the others stay at their defaults.
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].ChannelNow = -1;
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].sInfo = new ChannelConfig.DVBSCHInfo[scandcount];
            for (int j = 0; j < scandcount; j++)
            {
                if (tsInfo[j].CHName != null)
                {
                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].sInfo[j] = tsInfo[j];
                }
            }
            // On the UI thread: re-enables the form, turns EPG back on (the timer handler disabled
            // it), calls Mute(-1) where the start called Mute(1), restarts the tuner with stop and
            // run, and re-enables the scan controls.
            this.Dispatcher.Invoke(new Action(() =>
            {
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].Enabled = true;
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].SwitchChannel(0);
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].ReregistryEPGCallback();
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.setEPGStatus(true);
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].Mute(-1);
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].SetChannelList();

                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.stop();
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.run();

                isScan = false;
                EnableTab();
                ButtonPanel.IsEnabled = true;
                btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Scan", "Scan");
                btDefaultTable.IsEnabled = true;
                btCountryBack.IsEnabled = true;
                cbCountry.IsEnabled = true;
                cbSymbolRate.IsEnabled = true;
                cbCheckLock.IsEnabled = true;
                cbSkipTestChannel.IsEnabled = true;
                cbSkipScramble.IsEnabled = true;
                cbDiseqc.IsEnabled = true;
                cbFirstSatellite.IsEnabled = true;
                cbSecondSatellite.IsEnabled = true;
                cbThirdSatellite.IsEnabled = true;
                cbFourthSatellite.IsEnabled = true;
                btFirstSatellite.IsEnabled = true;
                btSecondSatellite.IsEnabled = true;
                btThirdSatellite.IsEnabled = true;
                btFourthSatellite.IsEnabled = true;
                // Set last, after isScan is cleared and the controls restored; SwitchChannel(0) is
                // then called a second time, after the stop and run.
                isFinishThread = true;

                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].SwitchChannel(0);
            }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
        }

        /// <summary>
        /// Polls until the selected device's tuner has a satelliteTV object; the first tick that
        /// finds one disables the timer, so the scan starts only once.
        /// </summary>
        private void CheckS_timer_Tick(object sender, EventArgs e)
        {

            if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].satelliteTV != null)
            {

                CheckS_timer.IsEnabled = false;
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].Enabled = false;
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].Mute(1);
                // Counters shared with SScanThread: scanch is the table position and scandcount
                // the number of channels kept.
                scanch = 0;
                scandcount = 0;
                lbChannelCount.Content = string.Empty;
                lbChannelCount.Visibility = Visibility.Visible;
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].satelliteTV.setEPGStatus(false);
                // The thread's first Dispatcher.Invoke waits until this handler returns, so
                // ScanTime, the bar's range and the cleared result box set below are in place
                // before the thread reads or updates them.
                Thread ScanThread = new Thread(SScanThread);
                ScanThread.Start();

                ScanTime = System.DateTime.Now;
                lbScanTime.Visibility = Visibility.Visible;
                pbScan.Visibility = Visibility.Visible;
                pbScan.Maximum = iSfreqtable.Count;
                pbScan.Value = 0;
                tbScanResult.Text = string.Empty;
                tbMemo.Visibility = Visibility.Hidden;
                tbScanResult.Visibility = Visibility.Visible;
                lbScanTime.Content = "00:00:00 / 00:00:00";
            }
        }
    }
}
