/*
 * Runs a satellite channel scan, tuning one row of iSfreqtable per tick of SScan_timer.
 * CheckS_timer_Tick waits until the selected tuner's satelliteTV exists, then disables and mutes
 * that tuner, resets scanch, scandcount and the progress controls, and enables SScan_timer. Each
 * SScan_timer_Tick skips rows whose intermediate frequency is out of range, programs the tuner,
 * waits, reads the lock state, and appends every kept program to DVBS_temp.ini. After the last row
 * it replaces DVBS.ini with the temp file, loads the records into the tuner's sInfo, restarts the
 * tuner and re-enables the form's controls.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Forms;
using TalviVelUtility;
using TalviVel.GC;

namespace VelneBex
{
	public partial class SetupSetupForm : System.Windows.Window, System.Windows.Markup.IComponentConnector
	{
        #region Timer

        /// <summary>
        /// Each row of iSfreqtable holds, in order: a 1-based satellite/DiSEqC port (minus one, it
        /// indexes LNBSwitch, LowOscillator and HighOscillator), frequency, polarisation, symbol
        /// rate, FEC, modulation, pilot and roll-off.
        /// </summary>
        private void SScan_timer_Tick(object sender, EventArgs e)
        {
            // CenterFreq stays 0 here, so the saved frequency equals the table frequency.
            int CenterFreq = 0;

            // One record is reused for every program found in this tick. When CHState has fewer
            // than two entries, IsRadio and IsScrambled keep the values from the previous program.
            ChannelConfig.DVBSCHInfo tSInfo = new ChannelConfig.DVBSCHInfo();

            // A tick may still arrive after the scan has been stopped; it then does nothing.
            if (!this.SScan_timer.IsEnabled)
            {
                return;
            }

            int Freq;
            // Computes the intermediate frequency for the current row. For example, frequency
            // 11000, switch 11700 and low oscillator 9750 give 1250; frequency 12000 with high
            // oscillator 10600 gives 1400. With LNBSwitch at -1 only the low oscillator applies,
            // and the absolute value is taken.
            do
            {
                if (LNBSwitch[iSfreqtable[scanch][0] - 1] == -1)
                {
                    Freq = Math.Abs(iSfreqtable[scanch][1] - LowOscillator[iSfreqtable[scanch][0] - 1]);
                }
                else
                {
                    if (iSfreqtable[scanch][1] > LNBSwitch[iSfreqtable[scanch][0] - 1])
                    {
                        Freq = iSfreqtable[scanch][1] - HighOscillator[iSfreqtable[scanch][0] - 1];
                    }
                    else
                    {
                        Freq = iSfreqtable[scanch][1] - LowOscillator[iSfreqtable[scanch][0] - 1];
                    }
                }
                // Rows whose result lies within 950 to 2150 are tuned; rows outside that range are
                // skipped.
                if ((Freq >= 950) && (Freq <= 2150))
                {
                    break;
                }

                scanch++;

            } while (scanch < iSfreqtable.Count-1);

            // The loop stops at Count-1, so the last row is tuned even if it is out of range. If
            // scanch started on the last row and was incremented past it, it is clamped back here.
            if (scanch >= iSfreqtable.Count)
                scanch = iSfreqtable.Count-1;

            // The DiSEqC command takes the selected switch type (combo index plus one) and the
            // row's port. The oscillator and switch values set below come from the same port.
            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[this.SelectedTunerIndex].satelliteTV.SetDiSEqCCommand(cbDiseqc.SelectedIndex + 1, iSfreqtable[scanch][0], true);

            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[this.SelectedTunerIndex].satelliteTV.setLowOscillator(LowOscillator[iSfreqtable[scanch][0] - 1]);

            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[this.SelectedTunerIndex].satelliteTV.setHighOscillator(HighOscillator[iSfreqtable[scanch][0] - 1]);

            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[this.SelectedTunerIndex].satelliteTV.setLNBSwitch(LNBSwitch[iSfreqtable[scanch][0] - 1]);

            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[this.SelectedTunerIndex].satelliteTV.setPolarisation(iSfreqtable[scanch][2]);

            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[this.SelectedTunerIndex].satelliteTV.setSymbolRate(iSfreqtable[scanch][3]);

            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[this.SelectedTunerIndex].satelliteTV.setFecRate(iSfreqtable[scanch][4]);

            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[this.SelectedTunerIndex].satelliteTV.setDVBSModulationType(iSfreqtable[scanch][5]);

            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[this.SelectedTunerIndex].satelliteTV.setPilot(iSfreqtable[scanch][6]);

            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[this.SelectedTunerIndex].satelliteTV.setRollOff(iSfreqtable[scanch][7]);

            // The frequency is set last, after every other tuning parameter has been applied.
            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[this.SelectedTunerIndex].satelliteTV.setFrequency(iSfreqtable[scanch][1]);


            // Blocks the calling thread for DVBTScanInterval milliseconds so the tuner can settle
            // before its lock state is read.
            System.Threading.Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);


            bool IsLocked = false;

            int SignalQuality = -1;

            int SignalStrength = -1;

            bool HasCarrier = false;

            // NXP_DVBS devices report only the lock state. Other devices also return quality,
            // strength and carrier, but only IsLocked is used below.
            if (InitWindow.MainPanel.DeviceIs[cbDevice.SelectedIndex].NXP_DVBS)
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[this.SelectedTunerIndex].satelliteTV.getSignalLocked(ref IsLocked);
            else
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[this.SelectedTunerIndex].satelliteTV.getSignalStatistics(ref SignalQuality, ref SignalStrength, ref HasCarrier, ref IsLocked);

            // Bit 0 of Debug shows the frequency, polarisation, symbol rate and lock state of each
            // row.
            if ((InitWindow.MainPanel.Debug & 1) == 1)
            {
                this.tbDebug.Visibility = Visibility.Visible;
                tbDebug.Text = iSfreqtable[scanch][1] + " P:" + iSfreqtable[scanch][2] + " S:" + iSfreqtable[scanch][3] + " L:" + IsLocked.ToString();
            }

            // Processes pending Windows Forms messages. Handlers that run here can disable
            // SScan_timer, which is why the timer is checked again below.
            System.Windows.Forms.Application.DoEvents();

            // The bar's Maximum is the row count, so after the last row the value equals Maximum.
            pbScan.Value = scanch+1;

            // Elapsed time since the scan started. A negative value, for example after a clock
            // change, is clamped to zero.
            PassTime = System.DateTime.Now.Subtract(ScanTime);
            if (PassTime.TotalSeconds <= 0)
            {
                PassTime = System.TimeSpan.Parse("0:0:0");
            }

            // Programs are collected when the signal is locked, when lock checking is off, or when
            // the device is an extra device.
            if ((IsLocked == true) || (InitWindow.MainPanel.CheckLock == false)
                || (InitWindow.MainPanel.DevInformation[cbDevice.SelectedIndex].ExtraDev == true))
            {
                // The scan may have been stopped during DoEvents.
                if (SScan_timer.IsEnabled == false)
                {
                    return;
                }

                // researchProgram fills pProgramInfo with the programs found on the current
                // transponder.
                pProgramInfo.Clear();

                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].satelliteTV.researchProgram(pProgramInfo);

                // researchProgram can take time, so a stop requested meanwhile is honoured before
                // anything is saved.
                if (SScan_timer.IsEnabled == false)
                {
                    return;
                }

                for (int i = 0; i < pProgramInfo.Count; i++)
                {
                    // A program with no audio and video PID 0 is treated as a test channel and
                    // skipped when that option is checked.
                    if (pProgramInfo[i].Audio.Count == 0 && pProgramInfo[i].Video.PID == 0 && cbSkipTestChannel.IsChecked == true)
                    {
                        continue;
                    }

                    // CHState[1] is the scrambled flag; scrambled programs are skipped when that
                    // option is checked.
                    if (pProgramInfo[i].CHState.Count > 1 && pProgramInfo[i].CHState[1] == true && cbSkipScramble.IsChecked == true)
                    {
                        continue;
                    }

                    // IndexNum is zero-based and CHNum is one-based, both taken from the running
                    // count of saved channels.
                    tSInfo.IndexNum = this.scandcount;
                    tSInfo.CHNum = scandcount + 1;
                    tSInfo.DiseqcIndex = iSfreqtable[scanch][0];
                    tSInfo.Frequency = iSfreqtable[scanch][1] + CenterFreq;
                    tSInfo.Polarisation = (ChannelConfig.Polarisation)iSfreqtable[scanch][2];
                    tSInfo.Symbolrate = iSfreqtable[scanch][3];
                    tSInfo.FecRate = (ChannelConfig.BinaryConvolutionCodeRate)iSfreqtable[scanch][4];
                    tSInfo.ModulationType = (ChannelConfig.ModulationType)iSfreqtable[scanch][5];
                    tSInfo.Pilot = (ChannelConfig.Pilot)iSfreqtable[scanch][6];
                    tSInfo.RollOff = (ChannelConfig.RollOff)iSfreqtable[scanch][7];

                    // A Codepage of -1 means names are used unchanged. Otherwise the name is
                    // encoded with that code page, converted to UTF-16 and decoded again.
                    if (InitWindow.MainPanel.Codepage != -1)
                    {
                        System.Text.Encoding utf16 = System.Text.Encoding.Unicode;
                        var gb2312 = System.Text.Encoding.GetEncoding(InitWindow.MainPanel.Codepage);
                        byte[] gb2312Bytes = gb2312.GetBytes(pProgramInfo[i].CHName);
                        byte[] utf16Bytes = System.Text.Encoding.Convert(gb2312, utf16, gb2312Bytes);
                        string s = utf16.GetString(utf16Bytes);

                        // An empty name is replaced by the localized word for "Channel" and the
                        // one-based channel number, for example "Channel 5".
                        if (s == string.Empty)
                        {
                            tSInfo.CHName = TalviVelUtility.Utility.GetLanuageString("Channel", "Channel") + " " + (scandcount + 1).ToString();
                        }
                        else
                        {
                            tSInfo.CHName = s;
                        }


                        gb2312Bytes = gb2312.GetBytes(pProgramInfo[i].ProviderName);
                        utf16Bytes = System.Text.Encoding.Convert(gb2312, utf16, gb2312Bytes);
                        s = utf16.GetString(utf16Bytes);
                        tSInfo.ProviderName = s;
                    }
                    else
                    {
                        if (pProgramInfo[i].CHName == string.Empty)
                        {
                            tSInfo.CHName = TalviVelUtility.Utility.GetLanuageString("Channel", "Channel") + " " + (scandcount + 1).ToString();
                        }
                        else
                        {
                            tSInfo.CHName = pProgramInfo[i].CHName;
                        }
                        tSInfo.ProviderName = pProgramInfo[i].ProviderName;
                    }
                    tSInfo.ServiceID = pProgramInfo[i].ServiceID;
                    tSInfo.PMTPID = pProgramInfo[i].PMTPID;
                    tSInfo.VideoPID = pProgramInfo[i].Video.PID;
                    tSInfo.VideoType = pProgramInfo[i].Video.Type;
                    tSInfo.TeletextPID = pProgramInfo[i].TeletextPID;
                    tSInfo.SubtitlePID = pProgramInfo[i].SubtitlePID;
                    tSInfo.KeepRatioType = 1;

                    if (pProgramInfo[i].CHState.Count > 1)
                    {
                        tSInfo.IsRadio = pProgramInfo[i].CHState[0];

                        //获取节目的加密状态
                        tSInfo.IsScrambled = pProgramInfo[i].CHState[1];
                    }

                    // New arrays are created for each program so that audio entries are not shared
                    // between saved records.
                    tSInfo.AudioPID = new long[10];
                    tSInfo.AudioDescript = new string[10];
                    tSInfo.AudioType = new int[10];

                    //音频
                    int j;
                    // At most 10 audio streams are copied; a program with 12 streams gets
                    // TotalAudioCount 10.
                    for (j = 0; j < pProgramInfo[i].Audio.Count && j < tSInfo.AudioPID.Length; j++)
                    {
                        tSInfo.AudioPID[j] = pProgramInfo[i].Audio[j].PID;
                        tSInfo.AudioType[j] = pProgramInfo[i].Audio[j].Type;
                        tSInfo.AudioDescript[j] = pProgramInfo[i].Audio[j].Descript;

                    }
                    tSInfo.TotalAudioCount = Math.Min(pProgramInfo[i].Audio.Count, tSInfo.AudioPID.Length);


                    // Each saved channel adds one line to the result box. In debug mode the
                    // frequency and CenterFreq are appended to that line.
                    tbScanResult.Text += tSInfo.CHName;

                    if ((InitWindow.MainPanel.Debug & 1) == 1)
                    {
                        tbScanResult.Text += " " + iSfreqtable[scanch][1] + " " + CenterFreq;
                    }

                    tbScanResult.Text += System.Environment.NewLine;

                    tbScanResult.ScrollToEnd();

                    ChannelConfig.chConfig tChConfig;

                    try
                    {
                        // Each program is appended to the temp table. On failure the error is
                        // logged and the scan goes on, and the channel is still counted.
                        tChConfig = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
                        tChConfig.setRecord(InitWindow.SettingFolder, "\\ChannelTable\\DVBS_temp.ini", false, tSInfo);
                    }
                    catch (Exception ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("SaveSettingToFile error: " + ex.Message);
                    }

                    scandcount += 1;

                    lbChannelCount.Content = scandcount.ToString() + " " + TalviVelUtility.Utility.GetLanuageString("Channel", "Channel");
                }
            }

            try
            {
                // Estimates the total time as the average time per row, times the rows left, plus
                // the time elapsed. For example, 30 s after 10 of 100 rows gives 30/10*90+30 = 300
                // s, which the digit split below shows as 00:05:00. An overflow in the conversion
                // is caught and logged.
                Int32 tpassT = Convert.ToInt32(PassTime.TotalSeconds / (scanch+1) * (iSfreqtable.Count - scanch - 1) + PassTime.TotalSeconds);

                int hours = 0;
                int ten_hours = 0;
                int minutes = 0;
                int ten_minutes = 0;
                int seconds = 0;
                int ten_seconds = 0;

                seconds = tpassT % 10;
                ten_seconds = ((tpassT - seconds) % 60) / 10;
                minutes = ((tpassT / 60) % 10);
                ten_minutes = (tpassT / 60) % 60 / 10;
                hours = (tpassT / 3600) % 10;
                // ten_hours is not capped, so a total of 100 hours or more prints with three hour
                // digits.
                ten_hours = (tpassT / 3600) / 10;

                lbScanTime.Content = String.Format("{0:00}:{1:00}:{2:00}", PassTime.Hours, PassTime.Minutes, PassTime.Seconds) + " / " + 
                    ten_hours.ToString() + hours.ToString() + ":" + ten_minutes.ToString() + minutes.ToString() +
                    ":" + ten_seconds.ToString() + seconds.ToString();
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("scan time: " + ex.Message);
            }

            // Moves to the next row; the loop at the top of the next tick skips any rows that are
            // out of range.
            scanch++;

            #region Done

            // The scan is finished once every row has been handled.
            if (scanch >= iSfreqtable.Count)
            {
                SScan_timer.IsEnabled = false;

                // One second is added, and the elapsed time is shown as both the elapsed and the
                // total time.
                PassTime = PassTime.Add(TimeSpan.Parse("0:0:1"));
                lbScanTime.Content = PassTime.ToString() + " / " + PassTime.ToString();

                PassTime = System.TimeSpan.Parse("0");

                pbScan.Visibility = Visibility.Hidden;
                lbScanTime.Visibility = Visibility.Hidden;

                ChannelConfig.chConfig tmpChConfig = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
                lbChannelCount.Content += "  " + TalviVelUtility.Utility.GetLanuageString("ScanOver", "Scan Over");

                // The temp table holds the channels from this scan and overwrites DVBS.ini. If no
                // channel was saved, no temp file exists, so the old table is deleted and the
                // channel text is cleared.
                if (System.IO.File.Exists(InitWindow.SettingFolder + "\\ChannelTable\\DVBS_temp.ini"))
                {
                    System.IO.File.Copy(InitWindow.SettingFolder + "\\ChannelTable\\DVBS_temp.ini", InitWindow.SettingFolder + "\\ChannelTable\\DVBS.ini", true);
                    System.IO.File.Delete(InitWindow.SettingFolder + "\\ChannelTable\\DVBS_temp.ini");
                }
                else
                {
                    System.IO.File.Delete(InitWindow.SettingFolder + "\\ChannelTable\\DVBS.ini");
                    InitWindow.MainPanel.lbChannel.Text = string.Empty;
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].ChannelMessage = string.Empty;
                }

                // Room for scandcount records is prepared, with audio arrays, before
                // getRecordbyFilename fills them by reference.
                ChannelConfig.DVBSCHInfo[] tSCHinfo = new ChannelConfig.DVBSCHInfo[scandcount];
                for (int i = 0; i < scandcount; i++)
                {
                    tSCHinfo[i].AudioPID = new long[10];
                    tSCHinfo[i].AudioDescript = new string[10];
                    tSCHinfo[i].AudioType = new int[10];
                }

                tmpChConfig.getRecordbyFilename(InitWindow.SettingFolder, "\\ChannelTable\\DVBS.ini", ref tSCHinfo);
                // The tuner's channel list is replaced and its current channel reset. Entries
                // whose CHName is null stay at their default value.
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].ChannelNow = -1;
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].sInfo = new ChannelConfig.DVBSCHInfo[scandcount];
                for (int i = 0; i < scandcount; i++)
                {
                    if (tSCHinfo[i].CHName != null)
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[this.SelectedTunerIndex].sInfo[i] = tSCHinfo[i];
                }

                // Re-enables the tuner that was disabled and muted when the scan started, then
                // switches to the first channel and turns EPG back on.
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[this.SelectedTunerIndex].Enabled = true;

                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[this.SelectedTunerIndex].SwitchChannel(0);

                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[this.SelectedTunerIndex].ReregistryEPGCallback();
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[this.SelectedTunerIndex].satelliteTV.setEPGStatus(true);

                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[this.SelectedTunerIndex].Mute(-1);
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[this.SelectedTunerIndex].SetChannelList();

                // Stops and restarts the tuner after the new channel list is set.
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[this.SelectedTunerIndex].satelliteTV.stop();
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[this.SelectedTunerIndex].satelliteTV.run();

                // Restores the form's controls so that a new scan or other settings can be used
                // again.
                this.ButtonPanel.IsEnabled = true;
                this.ItemPanel.IsEnabled = true;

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

                // Switches to the first channel again after the tuner has been restarted.
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[this.SelectedTunerIndex].SwitchChannel(0);
            }

            #endregion
        }

        /// <summary>
        /// Polls until the selected tuner's satelliteTV exists, then disables itself so that the
        /// scan setup runs only once.
        /// </summary>
        private void CheckS_timer_Tick(object sender, EventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[this.SelectedTunerIndex].satelliteTV != null)
            {
                CheckS_timer.IsEnabled = false;

                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[this.SelectedTunerIndex].Enabled = false;
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[this.SelectedTunerIndex].Mute(1);

                // The row index and channel count are reset before SScan_timer is enabled, because
                // every tick reads both.
                scanch = 0;
                scandcount = 0;
                lbChannelCount.Content = string.Empty;
                lbChannelCount.Visibility = Visibility.Visible;

                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[this.SelectedTunerIndex].satelliteTV.setEPGStatus(false);

                SScan_timer.IsEnabled = true;
                ScanTime = System.DateTime.Now;


                lbScanTime.Visibility = Visibility.Visible;

                pbScan.Visibility = Visibility.Visible;
                // Maximum equals the row count, matching the value of scanch+1 set on each tick.
                pbScan.Maximum = iSfreqtable.Count;
                pbScan.Value = 0;

                tbScanResult.Text = string.Empty;
                tbScanResult.Visibility = Visibility.Visible;

                lbScanTime.Content = "00:00:00 / 00:00:00";

            }
        }

        #endregion

    }
}
