/*
 * Runs ATSC and cable channel scans as timer-driven loops inside the setup window. A Check timer
 * polls until the selected tuner's device object exists. It then disables and mutes that tuner
 * form, resets the shared counters scanch and scandcount, and starts the matching Scan timer. Each
 * Scan tick tunes one row of a frequency table, waits, tests for lock, reads the program list,
 * appends each kept program to a temp ini file and advances scanch. After the last row, the temp
 * file replaces the final channel file, the records are reloaded into the tuner form and the
 * controls are re-enabled. Both paths share scanch, scandcount, ScanTime and PassTime.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Threading;

using ChannelConfig;
using TalviVel.GC.DigitalType;
using TalviVel.GC.ATSCType;

using Microsoft.Win32;

namespace VelneBex
{
    public partial class SetupSetupForm : Window
    {
        /// <summary>
        /// Handles one row of iTfreqtable per tick. Index 0 is the frequency and index 1 the
        /// modulation; an optional index 2 picks the source type. The handler sleeps on the UI
        /// thread twice, so one tick blocks for at least twice ATSCScanInterval.
        /// </summary>
        private void TScan_timer_Tick(object sender, EventArgs e)
        {
            // One info value is filled for every program kept in this tick. IsRadio, IsScrambled
            // and CHGroup are only assigned under conditions, so when a condition fails they keep
            // whatever was last written to them in this tick.
            ChannelConfig.ATSCCHInfo info = new ChannelConfig.ATSCCHInfo();
            // For three-element rows, 0 sets ATSCType to 0 and any other value sets it to 1. These
            // match the ATSC_VSB and ATSC_QAM groups chosen further down. Rows with only two
            // elements leave ATSCType unchanged.
            if (iTfreqtable[scanch].Length == 3)
            {
                if (iTfreqtable[scanch][2] == 0)
                {
                    ATSCType = 0;
                }
                else
                {
                    // On a switch from type 0 to type 1, including the first such row when
                    // ATSCType starts at 0, the timer is turned off while the modal prompt is
                    // shown. This keeps ticks from firing while the message box pumps messages.
                    // The timer is then turned back on.
                    if (ATSCType == 0)
                    {
                        TScan_timer.IsEnabled = false;
                        System.Windows.MessageBox.Show(TalviVelUtility.Utility.GetLanuageString("ChangeATSCSource", "Please change your source"));
                        TScan_timer.IsEnabled = true;
                    }
                    ATSCType = 1;
                }
            }
            // IsEnabled is checked again after each step that can let other UI code run. If the
            // timer was switched off in between, the tick returns without tuning further or saving
            // anything.
            if (!TScan_timer.IsEnabled) return;
            // The modulation is applied before the frequency and again after the first wait. The
            // lock state is only read after a second wait.
            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].atsctv.setModulation(iTfreqtable[scanch][1]);
            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].atsctv.setFrequency(iTfreqtable[scanch][0]);

            //	wait for lock signal
            Thread.Sleep(InitWindow.MainPanel.ATSCScanInterval);
            bool bLocked = false;
            if (!TScan_timer.IsEnabled) return;
            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].atsctv.setModulation(iTfreqtable[scanch][1]);

            Thread.Sleep(InitWindow.MainPanel.ATSCScanInterval);
            // getSignalLocked reports the lock state through the ref argument, which starts as
            // false.
            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].atsctv.getSignalLocked(ref bLocked);
            // Bit 0x01 of Debug turns on a readout of frequency, modulation and lock state for
            // each row.
            if ((InitWindow.MainPanel.Debug & 0x01) == 0x01)
            {
                tbDebug.Visibility = System.Windows.Visibility.Visible;
                tbDebug.Text = iTfreqtable[scanch][0] + " B:" + iTfreqtable[scanch][1] + " L:" + bLocked.ToString();
            }
            // DoEvents pumps pending messages so the progress bar and labels repaint while the
            // handler blocks.
            System.Windows.Forms.Application.DoEvents();
            pbScan.Value = scanch + 1;
            // PassTime is the time since ScanTime, which CheckT_timer_Tick sets. It is clamped to
            // zero if the clock reads earlier than ScanTime.
            PassTime = DateTime.Now.Subtract(ScanTime);
            if (0 >= PassTime.TotalSeconds) PassTime = TimeSpan.Parse("0:0:0");
            // Programs are searched when the tuner reports lock. When CheckLock is false, every
            // row is searched whatever its lock state.
            if (true == bLocked || InitWindow.MainPanel.CheckLock == false)
            {
                if (!TScan_timer.IsEnabled) return;
                tProgramInfo.Clear();
                // researchProgram fills tProgramInfo, which is cleared first so that programs from
                // the previous row are not saved again.
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].atsctv.researchProgram(tProgramInfo);
                if (!TScan_timer.IsEnabled) return;
                for (int i = 0; i < tProgramInfo.Count; i++)
                {
                    // A program with no audio tracks and video PID 0 is always skipped on this
                    // path. The cable path skips it only when cbSkipTestChannel is checked.
                    if (tProgramInfo[i].Audio.Count == 0 && tProgramInfo[i].Video.PID == 0)
                    {
                        continue;
                    }
                    // CHState holds flags, with index 0 saved as IsRadio and index 1 as
                    // IsScrambled. The skip-scrambled checkbox is read through Dispatcher.Invoke,
                    // and a scrambled program is skipped only when that box is checked.
                    if (tProgramInfo[i].CHState.Count > 1)
                    {
                        bool SkipScramble = false;
                        this.Dispatcher.Invoke(new System.Action(() =>
                        {
                            SkipScramble = Convert.ToBoolean(cbSkipScramble.IsChecked);
                        }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                        if (tProgramInfo[i].CHState[1] == true && SkipScramble == true)
                        {
                            continue;
                        }
                    }
                    // IndexNum is the zero-based count of programs saved so far and CHNum is
                    // one-based. For example, the third saved program gets IndexNum 2 and CHNum 3.
                    info.IndexNum = scandcount;
                    info.CHNum = (scandcount + 1);
                    // Bandwidth is fixed at 6 for every ATSC record; the modulation and frequency
                    // come from the current row.
                    info.Bandwidth = 6;
                    info.ModulationMode = iTfreqtable[scanch][1];
                    info.Frequency = iTfreqtable[scanch][0];
                    // A Codepage of -1 means the name is used as received. Any other value encodes
                    // the name with that code page, converts the bytes to UTF-16 and decodes them
                    // again. An empty result becomes "Channel N", where N is scandcount + 1.
                    if (InitWindow.MainPanel.Codepage != -1)
                    {
                        Encoding unicode = Encoding.Unicode;
                        Encoding big5 = Encoding.GetEncoding(InitWindow.MainPanel.Codepage);
                        byte[] bbig = big5.GetBytes(tProgramInfo[i].CHName);
                        byte[] bunicode = Encoding.Convert(big5, unicode, bbig);
                        String ubig = unicode.GetString(bunicode);
                        if (ubig == string.Empty) info.CHName = TalviVelUtility.Utility.GetLanuageString("Channel", "Channel") + " " + (scandcount + 1).ToString();
                        else info.CHName = ubig;
                    }
                    else
                    {
                        if (tProgramInfo[i].CHName == string.Empty) info.CHName = TalviVelUtility.Utility.GetLanuageString("Channel", "Channel") + " " + (scandcount + 1).ToString();
                        else info.CHName = tProgramInfo[i].CHName;
                    }
                    info.PMTPID = tProgramInfo[i].PMTPID;
                    info.VideoPID = tProgramInfo[i].Video.PID;
                    info.VideoType = tProgramInfo[i].Video.Type;
                    if (tProgramInfo[i].CHState.Count > 1)
                    {
                        info.IsRadio = tProgramInfo[i].CHState[0];
                        info.IsScrambled = tProgramInfo[i].CHState[1];
                    }
                    // Fresh 10-slot audio arrays are allocated for each program so that tracks
                    // from a previous program are not carried over. At most 10 tracks are copied:
                    // a program with 12 tracks keeps the first 10, and TotalAudioCount becomes 10.
                    info.AudioPID = new long[10];
                    info.AudioDescript = new string[10];
                    info.AudioType = new int[10];
                    for (int j = 0; j < tProgramInfo[i].Audio.Count && j < info.AudioPID.Length; j++)
                    {
                        info.AudioPID[j] = tProgramInfo[i].Audio[j].PID;
                        info.AudioType[j] = tProgramInfo[i].Audio[j].Type;
                        info.AudioDescript[j] = tProgramInfo[i].Audio[j].Descript;
                    }
                    // CHGroup is only set for rows that carry the third source-type value.
                    if (iTfreqtable[scanch].Length == 3)
                    {
                        if (iTfreqtable[scanch][2] == 0) info.CHGroup = ChannelConfig.group.ATSC_VSB; else info.CHGroup = ChannelConfig.group.ATSC_QAM;
                    }
                    info.TotalAudioCount = Math.Min(tProgramInfo[i].Audio.Count, info.AudioPID.Length);
                    info.SourceID = tProgramInfo[i].SourceID;
                    info.KeepRatioType = (int)InitWindow.MainPanel.KeepRatioSetting;
                    // Each kept program's name is appended as a line to the result box, followed
                    // by the frequency when debug bit 0x01 is set.
                    tbScanResult.Text += info.CHName;
                    if ((InitWindow.MainPanel.Debug & 0x01) == 0x01) tbScanResult.Text += " " + iTfreqtable[scanch][0];
                    tbScanResult.Text += Environment.NewLine;
                    tbScanResult.ScrollToEnd();
                    // Each program is appended to ATSC_temp.ini, not the live ATSC.ini, which is
                    // only replaced when the scan ends. A failed save is logged and the scan goes
                    // on. scandcount still grows after a failed save, so the count can exceed the
                    // number of records written.
                    try
                    {
                        ChannelConfig.chConfig efg = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
                        efg.setRecord(InitWindow.SettingFolder, "\\ChannelTable\\ATSC_temp.ini", false, info);
                    }
                    catch (Exception ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("SaveSettingToFile error: " + ex.Message);
                    }
                    scandcount++;
                    lbChannelCount.Content = scandcount.ToString() + " " + TalviVelUtility.Utility.GetLanuageString("Channel", "Channel");
                }
            }
            try
            {
                // The remaining time is estimated as the average seconds per processed row times
                // the rows left, plus the elapsed time. For example, 20 s after 4 of 10 rows gives
                // 20/4 × 6 = 30, plus 20, for 50 s in total.
                int time = (Convert.ToInt32((double)((PassTime.TotalSeconds / (scanch + 1)) * (iTfreqtable.Length - (scanch + 1))))) + (Convert.ToInt32(PassTime.TotalSeconds));
                int j = 0, k = 0, m = 0, n = 0, p = 0, q = 0;
                // The total seconds are split into display digits: q is the seconds units, p the
                // seconds tens, n the minutes units and m the minutes tens. For example, 754 gives
                // q=4, p=3, n=2 and m=1, which displays "00:12:34". k is time/36000 and j is
                // time/360000.
                q = time % 10; p = (time - q) % 60 / 10; n = time / 60 % 10; m = time / 60 / 10 % 10; k = time / 3600 / 10; j = time / 3600 / 10 / 10;
                lbScanTime.Content = String.Format("{0:00}", PassTime.Hours) + ":" + String.Format("{0:00}", PassTime.Minutes) + ":" + String.Format("{0:00}", PassTime.Seconds) + " / " + j.ToString() + k.ToString() + ":" + m.ToString() + n.ToString() + ":" + p.ToString() + q.ToString();
            }
            catch (Exception ex) { InitWindow.MainPanel.WriteErrorMessage("scan time: " + ex.Message); }
            // scanch moves to the next row. Once it passes the last row, the scan is finished.
            scanch++;
            if (scanch >= iTfreqtable.Length)
            {
                // The timer is stopped first so no further tick runs. The elapsed time plus one
                // second is shown as both the elapsed and the total time, and PassTime is reset.
                TScan_timer.IsEnabled = false;
                PassTime = PassTime + TimeSpan.Parse("0:0:1");
                lbScanTime.Content = PassTime.ToString() + " / " + PassTime.ToString();
                PassTime = TimeSpan.Parse("0");
                pbScan.Visibility = System.Windows.Visibility.Hidden;
                lbScanTime.Visibility = System.Windows.Visibility.Hidden;
                ChannelConfig.chConfig cc = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
                lbChannelCount.Content = lbChannelCount.Content + "  " + TalviVelUtility.Utility.GetLanuageString("ScanOver", "Scan Over");
                // If the temp file exists, it overwrites ATSC.ini and is removed. Otherwise
                // ATSC.ini is deleted and the channel label and message are cleared, so no earlier
                // channel list remains.
                if (File.Exists(InitWindow.SettingFolder + "\\ChannelTable\\ATSC_temp.ini"))
                {
                    File.Copy(InitWindow.SettingFolder + "\\ChannelTable\\ATSC_temp.ini", InitWindow.SettingFolder + "\\ChannelTable\\ATSC.ini", true);
                    File.Delete(InitWindow.SettingFolder + "\\ChannelTable\\ATSC_temp.ini");
                }
                else
                {
                    File.Delete(InitWindow.SettingFolder + "\\ChannelTable\\ATSC.ini");
                    InitWindow.MainPanel.lbChannel.Text = string.Empty;
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].ChannelMessage = string.Empty;
                }
                // An array of scandcount records is built, each with 10-slot audio arrays
                // allocated before getRecordbyFilename fills the array by ref. When records are
                // copied into the form, entries whose CHName is still null are skipped and stay at
                // their default value.
                int count = scandcount;
                ChannelConfig.ATSCCHInfo[] tInfo = new ChannelConfig.ATSCCHInfo[count];
                for (int i = 0; i < count; i++)
                {
                    tInfo[i].AudioPID = new long[10];
                    tInfo[i].AudioDescript = new string[10];
                    tInfo[i].AudioType = new int[10];
                }
                cc.getRecordbyFilename(InitWindow.SettingFolder, "\\ChannelTable\\ATSC.ini", ref tInfo);
                // The current channel is reset to -1 before SwitchChannel(0) tunes the first entry
                // of the new list. EPG handling is then re-registered and switched back on, after
                // being turned off at scan start.
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].ChannelNow = -1;
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].tInfo = new ChannelConfig.ATSCCHInfo[count];
                for (int i = 0; i < count; i++) if (tInfo[i].CHName != null) InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].tInfo[i] = tInfo[i];
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].Enabled = true;
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].SwitchChannel(0);
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].atsctv.resize();
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].ReregistryEPGCallback();
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].atsctv.setEPGStatus(true);
                // Mute(-1) is called here, after Mute(1) was called when the scan began.
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].Mute(-1);
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].SetChannelList();
                // The panels and the antenna and modulation options are re-enabled, and the scan
                // button caption goes back to "Scan".
                ButtonPanel.IsEnabled = true;
                ItemPanel.IsEnabled = true;
                this.btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Scan", "Scan");
                this.btDefaultTable.IsEnabled = true;
                this.btCountryBack.IsEnabled = true;
                this.cbAntenna.IsEnabled = true;
                this.cb8VSB.IsEnabled = true;
                this.cbQAMSTD.IsEnabled = true;
                this.cbQAMHRC.IsEnabled = true;
                this.cbQAMIRC.IsEnabled = true;
            }
        }
        /// <summary>
        /// Polls until the ATSC form's atsctv object exists, then runs once: it turns itself off,
        /// disables and mutes the form, and resets both counters. It also turns EPG off, starts
        /// TScan_timer and resets the progress, time and result displays.
        /// </summary>
        private void CheckT_timer_Tick(object sender, EventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].atsctv != null)
            {
                CheckT_timer.IsEnabled = false;
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].Enabled = false;
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].Mute(1);
                scanch = 0;
                scandcount = 0;
                lbChannelCount.Content = string.Empty;
                lbChannelCount.Visibility = System.Windows.Visibility.Visible;
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].atsctv.setEPGStatus(false);
                // The scan timer is enabled before ScanTime is set. Because dispatcher timer ticks
                // run on this same thread, the first scan tick cannot start until this handler
                // returns.
                TScan_timer.IsEnabled = true;
                ScanTime = DateTime.Now;
                lbScanTime.Visibility = System.Windows.Visibility.Visible;
                pbScan.Visibility = System.Windows.Visibility.Visible;
                // The progress maximum is the number of table rows, and each scan tick sets Value
                // to scanch + 1.
                pbScan.Maximum = iTfreqtable.Length;
                pbScan.Value = 0;
                tbScanResult.Text = string.Empty;
                tbScanResult.Visibility = System.Windows.Visibility.Visible;
                lbScanTime.Content = "00:00:00 / 00:00:00";
            }
        }

        /// <summary>
        /// Handles one row of iDfreqtable per tick for the cable tuner. Index 0 is the frequency
        /// and index 1 the symbol rate. It has the same overall shape as the ATSC tick but writes
        /// DVBC_temp.ini, and it uses one wait before the lock test plus another before the program
        /// search.
        /// </summary>
        private void CScan_timer_Tick(object sender, EventArgs e)
        {
            ChannelConfig.DVBTCHInfo info = new ChannelConfig.DVBTCHInfo();
            // linkfreq stays 0 here. It is added to the saved frequency and printed in debug
            // output.
            int linkfreq = 0;
            int bandwidth = iDfreqtable[scanch][1];
            // bandwidth holds the symbol rate passed to setSymbolRate and stored as
            // info.Bandwidth. Selection 1 forces 6900000, selection 2 forces 6875000, and any
            // other selection keeps the row's value.
            if (cbSymbolRate.SelectedIndex == 1) bandwidth = 6900000;
            else if (cbSymbolRate.SelectedIndex == 2) bandwidth = 6875000;
            if (!CScan_timer.IsEnabled) return;
            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].CTV.setSymbolRate(bandwidth);
            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].CTV.setFrequency(iDfreqtable[scanch][0]);
            //	wait lock
            Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
            bool bLocked = false;
            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].CTV.getSignalLocked(ref bLocked);
            // If getSignalLocked reports no lock, getSignalStatistics is asked as well and may set
            // bLocked. Its strength, quality and presence outputs are discarded.
            if (!bLocked)
            {
                int iSignalStrength = 0, iSignalQuality = 0;
                Boolean bPresent = false;
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].CTV.getSignalStatistics(ref iSignalStrength, ref iSignalQuality, ref bPresent, ref bLocked);
            }
            if ((InitWindow.MainPanel.Debug & 0x01) == 0x01)
            {
                tbDebug.Visibility = System.Windows.Visibility.Visible;
                tbDebug.Text = iDfreqtable[scanch][0] + " B:" + bandwidth + " L:" + bLocked.ToString();
            }
            System.Windows.Forms.Application.DoEvents();
            pbScan.Value = scanch + 1;
            PassTime = DateTime.Now.Subtract(ScanTime);
            if (0 >= PassTime.TotalSeconds) PassTime = TimeSpan.Parse("0:0:0");
            // Programs are searched on lock, when CheckLock is false, or always when the selected
            // device is flagged ExtraDev.
            if (true == bLocked || InitWindow.MainPanel.CheckLock == false || InitWindow.MainPanel.DevInformation[cbDevice.SelectedIndex].ExtraDev)
            {
                // A further wait and a message pump come before the program search. The enabled
                // check after them stops a scan that was switched off meanwhile.
                Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
                System.Windows.Forms.Application.DoEvents();
                if (!CScan_timer.IsEnabled) return;
                pProgramInfo.Clear();
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].CTV.researchProgram(pProgramInfo);
                if (!CScan_timer.IsEnabled) return;
                for (int i = 0; i < pProgramInfo.Count; i++)
                {
                    // Programs with no audio tracks and video PID 0 are skipped only when
                    // cbSkipTestChannel is checked; otherwise they are saved like any other
                    // program.
                    if (pProgramInfo[i].Audio.Count == 0 && pProgramInfo[i].Video.PID == 0)
                    {
                        if (cbSkipTestChannel.IsChecked == true)
                        {
                            continue;
                        }
                    }
                    // A program is skipped as scrambled only when CHState has at least two flags,
                    // flag 1 is set and cbSkipScramble is checked.
                    if (pProgramInfo[i].CHState.Count > 1 && pProgramInfo[i].CHState[1] == true)
                    {
                        if (cbSkipScramble.IsChecked == true)
                        {
                            continue;
                        }
                    }
                    info.IndexNum = scandcount;
                    info.CHNum = (scandcount + 1);
                    info.Bandwidth = bandwidth;
                    info.Frequency = iDfreqtable[scanch][0] + linkfreq;
                    // With a code page set, both the channel name and the provider name go through
                    // the encode, convert and decode step. Only an empty channel name is replaced
                    // by "Channel N"; an empty provider name is stored as is.
                    if (InitWindow.MainPanel.Codepage != -1)
                    {
                        Encoding unicode = Encoding.Unicode;
                        Encoding big5 = Encoding.GetEncoding(InitWindow.MainPanel.Codepage);
                        byte[] bbig = big5.GetBytes(pProgramInfo[i].CHName);
                        byte[] bunicode = Encoding.Convert(big5, unicode, bbig);
                        String ubig = unicode.GetString(bunicode);
                        if (ubig == string.Empty) info.CHName = TalviVelUtility.Utility.GetLanuageString("Channel", "Channel") + " " + (scandcount + 1).ToString();
                        else info.CHName = ubig;
                        bbig = big5.GetBytes(pProgramInfo[i].ProviderName);
                        bunicode = Encoding.Convert(big5, unicode, bbig);
                        ubig = unicode.GetString(bunicode);
                        info.ProviderName = ubig;
                    }
                    else
                    {
                        if (pProgramInfo[i].CHName == string.Empty) info.CHName = TalviVelUtility.Utility.GetLanuageString("Channel", "Channel") + " " + (scandcount + 1).ToString();
                        else info.CHName = pProgramInfo[i].CHName;
                        info.ProviderName = pProgramInfo[i].ProviderName;
                    }
                    // Service ID, teletext PID and subtitle PID are stored only on this path; the
                    // ATSC records instead get SourceID and CHGroup.
                    info.ServiceID = pProgramInfo[i].ServiceID;
                    info.PMTPID = pProgramInfo[i].PMTPID;
                    info.VideoPID = pProgramInfo[i].Video.PID;
                    info.VideoType = pProgramInfo[i].Video.Type;
                    info.TeletextPID = pProgramInfo[i].TeletextPID;
                    info.SubtitlePID = pProgramInfo[i].SubtitlePID;
                    info.KeepRatioType = (int)InitWindow.MainPanel.KeepRatioSetting;

                    if (pProgramInfo[i].CHState.Count > 1)
                    {
                        info.IsRadio = pProgramInfo[i].CHState[0];
                        info.IsScrambled = pProgramInfo[i].CHState[1];
                    }
                    info.AudioPID = new long[10];
                    info.AudioDescript = new string[10];
                    info.AudioType = new int[10];
                    for (int j = 0; j < pProgramInfo[i].Audio.Count && j < info.AudioPID.Length; j++)
                    {
                        info.AudioPID[j] = pProgramInfo[i].Audio[j].PID;
                        info.AudioType[j] = pProgramInfo[i].Audio[j].Type;
                        info.AudioDescript[j] = pProgramInfo[i].Audio[j].Descript;
                    }
                    // As on the ATSC path, the audio arrays hold 10 slots and TotalAudioCount
                    // never exceeds 10.
                    info.TotalAudioCount = Math.Min(pProgramInfo[i].Audio.Count, info.AudioPID.Length);

                    tbScanResult.Text += info.CHName;
                    if ((InitWindow.MainPanel.Debug & 0x01) == 0x01) tbScanResult.Text += " " + iDfreqtable[scanch][0] + " " + linkfreq;
                    tbScanResult.Text += Environment.NewLine;
                    tbScanResult.ScrollToEnd();
                    try
                    {
                        ChannelConfig.chConfig efg = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
                        // Records go to DVBC_temp.ini, and a failed write is logged without
                        // stopping the scan or the count.
                        efg.setRecord(InitWindow.SettingFolder, "\\ChannelTable\\DVBC_temp.ini", false, info);
                    }
                    catch (Exception ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("SaveSettingToFile error: " + ex.Message);
                    }
                    scandcount++;
                    lbChannelCount.Content = scandcount.ToString() + " " + TalviVelUtility.Utility.GetLanuageString("Channel", "Channel");
                }
            }
            //	time convert
            try
            {
                // The remaining-time estimate and digit split are the same as on the ATSC path,
                // using the length of iDfreqtable.
                int time = (Convert.ToInt32((double)((PassTime.TotalSeconds / (scanch + 1)) * (iDfreqtable.Length - (scanch + 1))))) + (Convert.ToInt32(PassTime.TotalSeconds));
                int j = 0, k = 0, m = 0, n = 0, p = 0, q = 0;
                q = time % 10; p = (time - q) % 60 / 10; n = time / 60 % 10; m = time / 60 / 10 % 10; k = time / 3600 / 10; j = time / 3600 / 10 / 10;
                lbScanTime.Content = String.Format("{0:00}", PassTime.Hours) + ":" + String.Format("{0:00}", PassTime.Minutes) +
                ":" + String.Format("{0:00}", PassTime.Seconds) + " / " + j.ToString() + k.ToString() + ":" + m.ToString() + n.ToString() + ":" + p.ToString() + q.ToString();
            }
            catch (Exception ex) { InitWindow.MainPanel.WriteErrorMessage("scan time: " + ex.Message); }
            // After the last row the cable timer is stopped, and the elapsed time is shown as both
            // the elapsed and the total time.
            scanch++;
            if (scanch >= iDfreqtable.Length)
            {
                this.CScan_timer.IsEnabled = false;
                PassTime = PassTime + TimeSpan.Parse("0:0:1");
                this.lbScanTime.Content = PassTime.ToString() + " / " + PassTime.ToString();
                PassTime = TimeSpan.Parse("0");
                this.pbScan.Visibility = System.Windows.Visibility.Hidden;
                this.lbScanTime.Visibility = System.Windows.Visibility.Hidden;
                ChannelConfig.chConfig cc = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
                lbChannelCount.Content = lbChannelCount.Content + "  " + TalviVelUtility.Utility.GetLanuageString("ScanOver", "Scan Over");
                // If DVBC_temp.ini exists, it replaces DVBC.ini. Otherwise DVBC.ini is deleted and
                // the channel label and message are cleared.
                if (File.Exists(InitWindow.SettingFolder + "\\ChannelTable\\DVBC_temp.ini"))
                {
                    File.Copy(InitWindow.SettingFolder + "\\ChannelTable\\DVBC_temp.ini", InitWindow.SettingFolder + "\\ChannelTable\\DVBC.ini", true);
                    File.Delete(InitWindow.SettingFolder + "\\ChannelTable\\DVBC_temp.ini");
                }
                else
                {
                    File.Delete(InitWindow.SettingFolder + "\\ChannelTable\\DVBC.ini");
                    InitWindow.MainPanel.lbChannel.Text = string.Empty;
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].ChannelMessage = string.Empty;
                }
                int count = scandcount;
                // Records are read back into scandcount slots with their audio arrays allocated
                // first, and slots whose CHName stays null are not copied into the form.
                ChannelConfig.DVBTCHInfo[] cInfo = new ChannelConfig.DVBTCHInfo[count];
                for (int i = 0; i < count; i++)
                {
                    cInfo[i].AudioPID = new long[10];
                    cInfo[i].AudioDescript = new string[10];
                    cInfo[i].AudioType = new int[10];
                }
                cc.getRecordbyFilename(InitWindow.SettingFolder, "\\ChannelTable\\DVBC.ini", ref cInfo);
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].ChannelNow = -1;
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].cInfo = new ChannelConfig.DVBTCHInfo[count];
                for (int i = 0; i < count; i++) if (cInfo[i].CHName != null) InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].cInfo[i] = cInfo[i];
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].Enabled = true;
                // After the first channel is selected, EPG is re-registered and enabled; unlike
                // the ATSC path, no resize is called.
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].SwitchChannel(0);
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].ReregistryEPGCallback();
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].CTV.setEPGStatus(true);
                // Mute(-1) is called here, after Mute(1) at scan start, and the channel list is
                // rebuilt from the new records.
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].Mute(-1);
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].SetChannelList();
                ButtonPanel.IsEnabled = true;
                ItemPanel.IsEnabled = true;
                // The cable scan controls are re-enabled: country, symbol rate, lock check and
                // both skip options.
                btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Scan", "Scan");
                btDefaultTable.IsEnabled = true;
                btCountryBack.IsEnabled = true;
                cbCountry.IsEnabled = true;
                cbSymbolRate.IsEnabled = true;
                cbCheckLock.IsEnabled = true;
                cbSkipTestChannel.IsEnabled = true;
                cbSkipScramble.IsEnabled = true;
            }
        }
        /// <summary>
        /// Polls until the cable form's CTV object exists, then runs once. It disables and mutes
        /// the form, resets the counters, turns EPG off and starts CScan_timer.
        /// </summary>
        private void CheckC_timer_Tick(object sender, EventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].CTV != null)
            {
                CheckC_timer.IsEnabled = false;
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].Enabled = false;
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].Mute(1);
                scanch = 0;
                scandcount = 0;
                lbChannelCount.Content = string.Empty;
                lbChannelCount.Visibility = System.Windows.Visibility.Visible;
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].CTV.setEPGStatus(false);
                this.CScan_timer.IsEnabled = true;
                ScanTime = DateTime.Now;
                lbScanTime.Visibility = System.Windows.Visibility.Visible;
                pbScan.Visibility = System.Windows.Visibility.Visible;
                // The progress maximum is the number of cable table rows, and the time label
                // starts at zero for both elapsed and total time.
                pbScan.Maximum = iDfreqtable.Length;
                pbScan.Value = 0;
                tbScanResult.Text = string.Empty;
                tbScanResult.Visibility = System.Windows.Visibility.Visible;
                lbScanTime.Content = "00:00:00 / 00:00:00";
            }
        }
    }
}
