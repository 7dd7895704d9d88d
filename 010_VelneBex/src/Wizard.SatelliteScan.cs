/*
 * Scans a table of satellite transponders on a worker thread and stores every service it finds as
 * a channel. The UI timer handler waits until the selected tuner's satellite object exists, resets
 * the counters and UI, then starts SScanThread. For each table row the thread converts the
 * transponder frequency to an intermediate frequency using the per-satellite oscillator and switch
 * values, tunes the tuner, reads the lock state and collects program info. Each kept program is
 * appended to DVBS_temp.ini, and at the end that file replaces DVBS.ini. The file is then read
 * back into the tuner form's channel array and the form is returned to normal viewing. Worker and
 * UI share scanch, scandcount, PassTime, ScanTime, isScan and isFinishThread, and every control
 * access is marshalled through Dispatcher.Invoke.
 */
using System;
using System.Text;
using System.Windows.Threading;
using System.Threading;
using System.IO;
using System.Windows.Forms;
using ChannelConfig;
using TalviVel.GC.DigitalType;
using System.Diagnostics;

namespace VelneBex
{
    public partial class Wizard
    {
        #region satellite
        /// <summary>
        /// Runs on its own thread and walks iSfreqtable from the current scanch. Each row is read
        /// as [0] satellite/DiSEqC number (1-based, so minus one indexes the per-satellite arrays),
        /// [1] transponder frequency, [2] polarisation, [3] symbol rate, [4] FEC, [5] modulation,
        /// [6] pilot, [7] roll-off.
        /// </summary>
        void SScanThread()
        {
            // Added to the stored frequency and shown in the debug output; nothing in this method
            // changes it from zero.
            int offect = 0;
            this.isFinishThread = false;

            // One record is reused for every saved channel and overwritten field by field before
            // each save.
            ChannelConfig.DVBSCHInfo sInfo = new ChannelConfig.DVBSCHInfo();

            while (scanch < iSfreqtable.Count)
            {
                Action updateAction = null;
                // When isScan is cleared, the loop stops before tuning another row, but the
                // finishing steps after the loop still run.
                if (!isScan)
                    break;
                int freq;
                // Skips rows whose intermediate frequency falls outside 950–2150 by moving scanch
                // forward, so the tuner is only given rows it can receive.
                do
                {
                    if (LNBSwitch[iSfreqtable[scanch][0] - 1] == -1)
                    {
                        // A switch value of -1 means a single-oscillator LNB: IF = |transponder −
                        // LO|, e.g. |12000 − 10600| = 1400.
                        freq = Math.Abs(iSfreqtable[scanch][1] - LowOscillator[iSfreqtable[scanch][0] - 1]);
                    }
                    else
                    {
                        // Dual-oscillator case: with switch 11700, 12000 uses the high oscillator
                        // (12000 − 10600 = 1400) and 11000 uses the low one (11000 − 9750 = 1250).
                        if (iSfreqtable[scanch][1] > LNBSwitch[iSfreqtable[scanch][0] - 1])
                            freq = iSfreqtable[scanch][1] - HighOscillator[iSfreqtable[scanch][0] - 1];
                        else
                            freq = iSfreqtable[scanch][1] - LowOscillator[iSfreqtable[scanch][0] - 1];
                    }

                    if (freq >= 950 && freq <= 2150)
                        break;
                    scanch++;
                } while (scanch < iSfreqtable.Count - 1);

                // Pulls scanch back to the last row if it ran past the end, so every iSfreqtable
                // index below stays valid.
                if (scanch >= iSfreqtable.Count) scanch = iSfreqtable.Count - 1;

                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.SetDiSEqCCommand(cbDiseqcIndex + 1, iSfreqtable[scanch][0], true);

                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.setLowOscillator((int)LowOscillator[iSfreqtable[scanch][0] - 1]);
                // A high oscillator of -1 is replaced in the array by the low value before it is
                // sent. The change persists for later rows of the same satellite.
                if (HighOscillator[iSfreqtable[scanch][0] - 1] == -1)
                    HighOscillator[iSfreqtable[scanch][0] - 1] = LowOscillator[iSfreqtable[scanch][0] - 1];
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.setHighOscillator((int)HighOscillator[iSfreqtable[scanch][0] - 1]);

                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.setLNBSwitch((int)LNBSwitch[iSfreqtable[scanch][0] - 1]);
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.setPolarisation((int)iSfreqtable[scanch][2]);
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.setSymbolRate((int)iSfreqtable[scanch][3]);
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.setFecRate((int)iSfreqtable[scanch][4]);
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.setDVBSModulationType((int)iSfreqtable[scanch][5]);
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.setPilot((int)iSfreqtable[scanch][6]);
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.setRollOff((int)iSfreqtable[scanch][7]);
                // The frequency is set after all the other tuning parameters, so the tune uses
                // this row's settings.
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.setFrequency(iSfreqtable[scanch][1]);

                // Gives the tuner time to settle before its lock state is read. The wait reuses
                // the DVB-T scan interval setting.
                Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);

                Boolean isLock = false; int strength = -1, quality = -1; Boolean present = false;
                // NXP DVB-S devices report only lock. Other devices also fill strength and
                // quality, but only isLock is used afterwards.
                if (InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].NXP_DVBS)
                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.getSignalLocked(ref isLock);
                else
                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.getSignalStatistics(ref strength, ref quality, ref present, ref isLock);
                // Bit 0 of Debug shows the frequency, polarisation, symbol rate and lock for each
                // row.
                if ((InitWindow.MainPanel.Debug & 0x01) == 0x01)
                {

                    Dispatcher.Invoke(updateAction = new Action(() =>
                    {
                        this.tbDebug.Visibility = System.Windows.Visibility.Visible;
                        this.tbDebug.Text = iSfreqtable[scanch][1].ToString() + " P:" + iSfreqtable[scanch][2] + " S:" + iSfreqtable[scanch][3].ToString() + " L:" + isLock.ToString();
                    }), DispatcherPriority.ApplicationIdle);
                }
                Application.DoEvents();

                // Invoke is synchronous, so the progress bar, whose Maximum is the row count,
                // shows scanch + 1 before the thread continues.
                Dispatcher.Invoke(updateAction = new Action(() =>
                {
                    this.pbScan.Value = scanch + 1;
                }), DispatcherPriority.ApplicationIdle);

                PassTime = DateTime.Now.Subtract(ScanTime);

                // A negative elapsed span is clamped to zero, so the time display and the estimate
                // below never go negative.
                if (PassTime.TotalSeconds <= 0)
                    PassTime = TimeSpan.Parse("0:0:0");

                // Programs are searched when the tuner locked, when lock checking is turned off,
                // or when the device is flagged ExtraDev. Otherwise the row only updates the time
                // display.
                if (isLock == true || InitWindow.MainPanel.CheckLock == false || InitWindow.MainPanel.DevInformation[SelectedDeviceIndex].ExtraDev)
                {
                    // researchProgram fills the shared list, so it is cleared first to keep the
                    // previous row's programs out.
                    pProgramInfo.Clear();
                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.researchProgram(pProgramInfo);

                    int i = 0;
                    for (i = 0; i < (int)pProgramInfo.Count; i++)
                    {
                        // The checkbox may only be read on the UI thread, so its state is copied
                        // into skiptest for each program.
                        Dispatcher.Invoke(updateAction = new Action(() =>
                        {
                            if (cbSkipTestChannel.IsChecked == true)
                            {
                                this.skiptest = true;
                            }
                            else
                            {
                                this.skiptest = false;
                            }
                        }), DispatcherPriority.ApplicationIdle);
                        // Skips a program with no audio streams and video PID 0 when the "skip
                        // test channel" option is on.
                        if (pProgramInfo[i].Audio.Count == 0 && pProgramInfo[i].Video.PID == 0 && this.skiptest == true)
                        {
                            continue;
                        }
                        Dispatcher.Invoke(updateAction = new Action(() =>
                        {
                            if (cbSkipScramble.IsChecked == true)
                            {
                                this.skipscramble = true;
                            }
                            else
                            {
                                this.skipscramble = false;
                            }
                        }), DispatcherPriority.ApplicationIdle);
                        // CHState[1] is the scrambled flag (it also fills IsScrambled below).
                        // Scrambled programs are skipped only when the list holds that flag and
                        // the option is on.
                        if (pProgramInfo[i].CHState.Count > 1 && pProgramInfo[i].CHState[1] == true && this.skipscramble == true)
                        {
                            continue;
                        }

                        // scandcount counts only saved channels, so skipped programs use no
                        // numbers. IndexNum is zero-based and CHNum one-based.
                        sInfo.IndexNum = this.scandcount;
                        sInfo.CHNum = this.scandcount + 1;
                        sInfo.DiseqcIndex = iSfreqtable[scanch][0];
                        sInfo.Frequency = iSfreqtable[scanch][1] + offect;
                        sInfo.Polarisation = (ChannelConfig.Polarisation)iSfreqtable[scanch][2];
                        sInfo.Symbolrate = (int)iSfreqtable[scanch][3];
                        sInfo.FecRate = (ChannelConfig.BinaryConvolutionCodeRate)iSfreqtable[scanch][4];
                        sInfo.ModulationType = (ChannelConfig.ModulationType)iSfreqtable[scanch][5];
                        sInfo.Pilot = (ChannelConfig.Pilot)iSfreqtable[scanch][6];
                        sInfo.RollOff = (ChannelConfig.RollOff)iSfreqtable[scanch][7];

                        // With a configured code page, the name is encoded with that code page and
                        // converted back to a UTF-16 string. Characters the code page cannot
                        // represent are replaced by the encoder's fallback.
                        if (InitWindow.MainPanel.Codepage != -1)
                        {
                            Encoding unicode = Encoding.Unicode;
                            Encoding codepage = Encoding.GetEncoding(InitWindow.MainPanel.Codepage);

                            byte[] unicodeBytes = codepage.GetBytes(pProgramInfo[i].CHName);
                            byte[] asciiBytes = Encoding.Convert(codepage, unicode, unicodeBytes);
                            string strMut = unicode.GetString(asciiBytes);
                            // An empty name becomes the localized "Channel" plus the channel
                            // number, e.g. "Channel 5" for the fifth saved channel. The provider
                            // name gets no such fallback.
                            if (strMut == string.Empty)
                                sInfo.CHName = TalviVelUtility.Utility.GetLanuageString("Channel", "Channel") + " " + (this.scandcount + 1).ToString();
                            else
                                sInfo.CHName = strMut;
                            unicodeBytes = codepage.GetBytes(pProgramInfo[i].ProviderName);
                            asciiBytes = Encoding.Convert(codepage, unicode, unicodeBytes);
                            strMut = unicode.GetString(asciiBytes);
                            sInfo.ProviderName = strMut;
                        }
                        else
                        {
                            if (pProgramInfo[i].CHName == string.Empty)
                                sInfo.CHName = TalviVelUtility.Utility.GetLanuageString("Channel", "Channel") + " " + (this.scandcount + 1).ToString();
                            else
                                sInfo.CHName = pProgramInfo[i].CHName;

                            sInfo.ProviderName = pProgramInfo[i].ProviderName;
                        }

                        sInfo.ServiceID = pProgramInfo[i].ServiceID;
                        sInfo.PMTPID = pProgramInfo[i].PMTPID;
                        sInfo.VideoPID = pProgramInfo[i].Video.PID;
                        sInfo.VideoType = pProgramInfo[i].Video.Type;
                        sInfo.TeletextPID = pProgramInfo[i].TeletextPID;
                        sInfo.SubtitlePID = pProgramInfo[i].SubtitlePID;
                        // Always 1 for scanned channels.
                        sInfo.KeepRatioType = 1;
						// CHState[0] is the radio flag and CHState[1] the scrambled flag. Both are
						// copied only when the list holds both.
						if (pProgramInfo[i].CHState.Count > 1)
                        {
                            sInfo.IsRadio = pProgramInfo[i].CHState[0];
                            sInfo.IsScrambled = pProgramInfo[i].CHState[1];
                        }
                            // Fixed 10 slots; audio streams beyond the tenth are not stored.
                            sInfo.AudioPID = new long[10];
                            // Fresh arrays for each program keep audio entries from the previous
                            // program out of this record. Unused slots stay at their default
                            // values.
                            sInfo.AudioDescript = new string[10];
                            sInfo.AudioType = new int[10];
                            for (int j = 0; j < Math.Min(pProgramInfo[i].Audio.Count, sInfo.AudioPID.Length); j++)
                            {
                                sInfo.AudioPID[j] = pProgramInfo[i].Audio[j].PID;
                                sInfo.AudioType[j] = pProgramInfo[i].Audio[j].Type;
                                sInfo.AudioDescript[j] = pProgramInfo[i].Audio[j].Descript;
                            }
                            // Records how many of the 10 slots are filled, e.g. 12 audio streams
                            // give 10 and 2 give 2.
                            sInfo.TotalAudioCount = Math.Min(pProgramInfo[i].Audio.Count, sInfo.AudioPID.Length);

                        // The display line is built in up to three synchronous calls: the name,
                        // the optional debug frequency and offset, then a newline and scroll.
                        Dispatcher.Invoke(updateAction = new Action(() =>
                   {
                       tbScanResult.Text += sInfo.CHName;
                   }), DispatcherPriority.ApplicationIdle);

                        if ((InitWindow.MainPanel.Debug & 0x01) == 0x01)
                        {
                            Dispatcher.Invoke(updateAction = new Action(() =>
                            {
                                tbScanResult.Text += " " + iSfreqtable[scanch][1] + " " + offect;
                            }), DispatcherPriority.ApplicationIdle);
                        }

                        Dispatcher.Invoke(updateAction = new Action(() =>
                    {
                        tbScanResult.Text += Environment.NewLine;
                        tbScanResult.ScrollToEnd();
                    }), DispatcherPriority.ApplicationIdle);


                        try
                        {
                            // Each channel is appended to the temporary file as soon as it is
                            // found, so DVBS.ini is untouched until the scan ends.
                            ChannelConfig.chConfig ch = new chConfig(Application.StartupPath);
                            ch.setRecord(InitWindow.SettingFolder, "\\ChannelTable\\DVBS_temp.ini", false, sInfo);
                        }
                        catch (Exception e)
                        {
                            // A failed save is only logged. The scan continues, and scandcount
                            // below still counts the channel.
                            InitWindow.MainPanel.WriteErrorMessage("SaveSettingToFile error: " + e.Message);
                        }
                        this.scandcount++;

                        Dispatcher.Invoke(updateAction = new Action(() =>
                      {
                          this.lbChannelCount.Content = this.scandcount.ToString() + " " + TalviVelUtility.Utility.GetLanuageString("Channel", "Channel");
                      }), DispatcherPriority.ApplicationIdle);
                    }


                }
                try
                {
                    // Estimates the total scan time: average seconds per row × rows left +
                    // elapsed. E.g. 20 s after 4 of 10 rows (scanch 3) gives 20/4 × 6 + 20 = 50.
                    Int32 RemainingPassTime = Convert.ToInt32((PassTime.TotalSeconds / (scanch + 1)) * (iSfreqtable.Count - scanch - 1) + PassTime.TotalSeconds);

                    int hour1 = 0, hour2 = 0, min1 = 0, min2 = 0, sec1 = 0, sec2 = 0;

                    // Splits the estimate into single digits. For 50: sec2 = 0, sec1 = 50 % 60 /
                    // 10 = 5, min2 = 0 and min1 = 0, giving "00:00:50" after the elapsed part.
                    sec2 = RemainingPassTime % 10;
                    sec1 = (RemainingPassTime - sec2) % 60 / 10;
                    min2 = RemainingPassTime / 60 % 10;
                    min1 = RemainingPassTime / 60 / 10 % 10;
                    hour2 = RemainingPassTime / 3600 / 10;
                    hour1 = RemainingPassTime / 3600 / 10 / 10;

                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // Left side is elapsed time. Right side is the estimated total.
                        lbScanTime.Content = String.Format("{0:00}:{1:00}:{2:00}", PassTime.Hours, PassTime.Minutes, PassTime.Seconds) + " / " + hour1.ToString() + hour2.ToString() + ":" +
                            min1.ToString() + min2.ToString() + ":" + sec1.ToString() + sec2.ToString();
                    }), DispatcherPriority.ApplicationIdle);


                }
                catch (Exception e)
                {
                    InitWindow.MainPanel.WriteErrorMessage("scan time: " + e.Message);
                }
                // Advances to the next row whether or not it locked or yielded channels.
                this.scanch++;

            }

            this.Dispatcher.Invoke(new Action(() =>
            {
                // The final display shows the elapsed time plus one second on both sides, then
                // PassTime is reset to zero for the next scan.
                PassTime += TimeSpan.Parse("0:0:1");
                lbScanTime.Content = PassTime.ToString() + " / " + PassTime.ToString();
                PassTime = TimeSpan.Parse("0");
                this.pbScan.Visibility = System.Windows.Visibility.Hidden;
                this.lbScanTime.Visibility = System.Windows.Visibility.Hidden;
            }), DispatcherPriority.ApplicationIdle);

            // Used below to read the finished channel table back in.
            ChannelConfig.chConfig ch1 = new ChannelConfig.chConfig(Application.StartupPath);

            this.Dispatcher.Invoke(new Action(() =>
            {
                lbChannelCount.Content += "  " + TalviVelUtility.Utility.GetLanuageString("ScanOver", "Scan Over");
            }), DispatcherPriority.ApplicationIdle);

            // The temporary file exists only if at least one setRecord call wrote to it. It then
            // replaces DVBS.ini.
            if (File.Exists(InitWindow.SettingFolder + "\\ChannelTable\\DVBS_temp.ini"))
            {
                File.Copy(InitWindow.SettingFolder + "\\ChannelTable\\DVBS_temp.ini", InitWindow.SettingFolder + "\\ChannelTable\\DVBS.ini", true);
                File.Delete(InitWindow.SettingFolder + "\\ChannelTable\\DVBS_temp.ini");
            }
            else
            {
                // No channel was saved, so the old DVBS.ini is removed and the main panel's
                // channel text is cleared.
                File.Delete(InitWindow.SettingFolder + "\\ChannelTable\\DVBS.ini");
                Dispatcher.Invoke(new Action(() =>
                {
                    InitWindow.MainPanel.lbChannel.Text = string.Empty;
                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].ChannelMessage = string.Empty;
                }), DispatcherPriority.ApplicationIdle);
            }
            // Sized by the number of saved channels. Each record gets the same 10 audio slots that
            // were written, before the file is read into it.
            ChannelConfig.DVBSCHInfo[] rInfo = new ChannelConfig.DVBSCHInfo[this.scandcount];

            for (int i = 0; i < this.scandcount; i++)
            {
                rInfo[i].AudioPID = new long[10];
                rInfo[i].AudioDescript = new string[10];
                rInfo[i].AudioType = new int[10];
            }
            ch1.getRecordbyFilename(InitWindow.SettingFolder, "\\ChannelTable\\DVBS.ini", ref rInfo);

            // The current-channel index is reset before the tuner form's channel array is replaced
            // with one of the new size.
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].ChannelNow = -1;
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].sInfo = new ChannelConfig.DVBSCHInfo[this.scandcount];
            for (int i = 0; i < this.scandcount; i++)
            {
                // Records whose name was not read from the file are left as default entries in the
                // form's array.
                if (rInfo[i].CHName != null)
                {
                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].sInfo[i] = rInfo[i];
                }
            }

                // All tuner-form and control updates run on the UI thread. They re-enable the
                // form, switch to the first channel, turn EPG back on (it was turned off in the
                // timer handler), unmute, rebuild the channel list and restart the satellite
                // graph.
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

                // Clearing isScan and restoring the Scan caption and controls return the wizard to
                // its idle state.
                this.isScan = false;
               this.btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Scan", "Scan");
                this.btDefaultTable.IsEnabled = true;
                this.btCountryBack.IsEnabled = true;
                this.cbCountry.IsEnabled = true;                
                this.cbSymbolRate.IsEnabled = true;
                this.cbCheckLock.IsEnabled = true;
                this.cbSkipTestChannel.IsEnabled = true;
                this.cbSkipScramble.IsEnabled = true;
                this.cbDiseqc.IsEnabled = true;

                this.cbFirstSatellite.IsEnabled = true;
                this.cbSecondSatellite.IsEnabled = true;
                this.cbThirdSatellite.IsEnabled = true;
                this.cbFourthSatellite.IsEnabled = true;

                this.btFirstSatellite.IsEnabled = true;
                this.btSecondSatellite.IsEnabled = true;
                this.btThirdSatellite.IsEnabled = true;
                this.btFourthSatellite.IsEnabled = true;
                this.btApply.IsEnabled = true;
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].SwitchChannel(0);
                // Set last, so anything that waits on isFinishThread sees it only after the
                // channel list and controls are restored.
                this.isFinishThread = true;
            }), DispatcherPriority.ApplicationIdle);
        }

        /// <summary>
        /// Polls until the selected device's satellite object exists, then starts a scan once.
        /// </summary>
        private void CheckS_timer_Tick(object sender, EventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[this.cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].satelliteTV != null)
            {
                // Stopping the timer first keeps later ticks from starting a second scan thread.
                CheckS_timer.IsEnabled = false;
                InitWindow.MainPanel.DeviceNow[this.cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].Enabled = false;
                // The tuner form is disabled and muted while scanning. SScanThread reverses both
                // at its end with Enabled = true and Mute(-1).
                InitWindow.MainPanel.DeviceNow[this.cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].Mute(1);
                // Restarts the scan at the first row and the channel count at zero. SScanThread
                // uses both as shared state.
                scanch = 0;
                scandcount = 0;
                this.lbChannelCount.Content = string.Empty;
                this.lbChannelCount.Visibility = System.Windows.Visibility.Visible;
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].satelliteTV.setEPGStatus(false);

                // The thread is started before the fields below are set, so its first reads of
                // ScanTime may come before ScanTime = DateTime.Now runs. The clamp on PassTime
                // keeps the display from going negative.
                Thread ScanThread = new Thread(new ThreadStart(SScanThread));
                ScanThread.Start();
                ScanTime = DateTime.Now;

                this.lbScanTime.Visibility = System.Windows.Visibility.Visible;
                this.pbScan.Visibility = System.Windows.Visibility.Visible;

                // The maximum matches the row count, so the worker's scanch + 1 fills the bar on
                // the last row.
                this.pbScan.Maximum = iSfreqtable.Count;
                this.pbScan.Value = 0;
                this.tbScanResult.Text = string.Empty;
                this.tbMemo.Visibility = System.Windows.Visibility.Hidden;
                this.tbScanResult.Visibility = System.Windows.Visibility.Visible;
                this.lbScanTime.Content = "00:00:00 / 00:00:00";

            }
        }
        #endregion
    }
}
