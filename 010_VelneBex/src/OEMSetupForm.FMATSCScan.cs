/*
 * Runs the FM and ATSC channel scans for the setup window. A dispatcher timer tick waits until the
 * selected tuner's radio or ATSC object exists, prepares the UI, records the start time and
 * launches a worker thread. Each worker walks its frequency table, tunes, checks lock, collects
 * channel records, and reports progress, found channels and elapsed/estimated time back through
 * synchronous Dispatcher.Invoke calls. The threads share the form fields scanch, scandcount,
 * isScan, PassTime and ScanTime with the UI thread, and clearing isScan stops a scan at the next
 * frequency. When the loop ends, results are written to channel table files and handed to the
 * tuner form, the UI is re-enabled, and isFinishThread is set true as the last step.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Threading;
using System.Diagnostics;
using Microsoft.Win32;
using TalviVel.GC;
using TalviVel.GC.DigitalType;
using KW.TVSDK.AnalogTV;
using ChannelConfig;
using ALT = TalviVel.GC.ATSCType;
using DTC = TalviVel.GC.DigitalType;

namespace VelneBex
{
    /// <summary>
    /// OEMSetupForm.xaml 的互動邏輯
    /// </summary>
    public partial class OEMSetupForm : Window
    {
        /// <summary>
        /// Worker-thread body of the FM scan, started by CheckF_timer_Tick after that handler
        /// resets scanch and scandcount and allocates the 100-slot fInfo buffer.
        /// </summary>
        private void FScanThread()
        {
            bool isLock = false;
            // Stays false until the final UI block has restored every control, so other code can
            // tell the scan is still running.
            isFinishThread = false;
          
            // The scandcount < 100 bound keeps writes inside the 100-element fInfo array allocated
            // in CheckF_timer_Tick; the scan ends once 100 stations are found even if frequencies
            // remain.
            while (scanch < iFfreqtable.Length && scandcount < 100)
            {
                // isScan is checked once per frequency, so clearing it from the UI ends the loop
                // after the current step and still runs the save and cleanup code below.
                if (!isScan)
                    break;
       
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].FMForm[SelectedTunerIndex].Radio.setFrequency(iFfreqtable[scanch]);
                System.Windows.Forms.Application.DoEvents();
                // The lock flag is read after tuning and one message pump, and decides whether
                // this frequency is stored.
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].FMForm[SelectedTunerIndex].Radio.getIsLocked(ref isLock);
                // Bit 0 of Debug shows the tuned frequency and lock flag in tbDebug.
                if ((InitWindow.MainPanel.Debug & 1) == 1)
                {
                    // Invoke is synchronous, so the worker waits here until the UI thread has run
                    // the delegate; controls may only be touched on the dispatcher thread.
                    this.Dispatcher.Invoke(new Action(delegate()
                    {
                        tbDebug.Visibility = System.Windows.Visibility.Visible;
                        tbDebug.Text = iFfreqtable[scanch].ToString() + " L:" + isLock.ToString();
                    }), DispatcherPriority.ApplicationIdle);
                }
                System.Windows.Forms.Application.DoEvents();

                // ScanTime is assigned in the tick handler only after this thread has started, so
                // an early pass can produce a negative span; it is clamped to zero.
                PassTime = DateTime.Now.Subtract(ScanTime);
                if (PassTime.TotalSeconds <= 0.0)
                    PassTime = System.TimeSpan.Parse("0:0:0");
                           

                if (isLock)
                {
                    // Stations are numbered in the order they are found: the first locked
                    // frequency gets index 0, CHNum 1 and the name "CH 1".
                    fInfo[scandcount].IndexNum = scandcount;
                    fInfo[scandcount].CHName = "CH " + (scandcount + 1).ToString();
                    fInfo[scandcount].CHNum = scandcount + 1;
                    fInfo[scandcount].IsLock = true;
                    fInfo[scandcount].Frequency = iFfreqtable[scanch];
                    fInfo[scandcount].IsLock = true;
                    // Because Invoke blocks until the delegate has run, fInfo[scandcount] still
                    // refers to the new entry here; scandcount is incremented only afterwards.
                    this.Dispatcher.Invoke(new Action(delegate()
                    {
                        tbScanResult.Text = tbScanResult.Text + fInfo[scandcount].Frequency + Environment.NewLine;
                        tbScanResult.ScrollToEnd();
                    }), DispatcherPriority.ApplicationIdle);
                    scandcount++;
                }
                this.Dispatcher.Invoke(new Action(delegate()
                {
                    // Shows stations found over frequencies probed, for example "3/12" after the
                    // twelfth frequency with three locks.
                    lbChannelCount.Content = scandcount.ToString() + "/" + (scanch+1).ToString();
                    pbScan.Value = scanch + 1;

                }), DispatcherPriority.ApplicationIdle);
                try
                {
                    // Estimated total time is the average time per probed frequency times the
                    // frequencies left, plus the time elapsed. Example: 10 probed in 20 s of a
                    // 50-entry table gives 20/10*40+20 = 100 s.
                    int reScantime = Convert.ToInt32((((PassTime.TotalSeconds / (scanch + 1)) * (iFfreqtable.Length - scanch - 1)) + PassTime.TotalSeconds));
                    int hour1 = 0, hour2 = 0, min1 = 0, min2 = 0, sec1 = 0, sec2 = 0;
                    // The total is split into decimal digits: 100 s gives sec2 0, sec1 (100%60)/10
                    // = 4, min2 1, min1 0 and both hour digits 0, shown as 00:01:40. Hour counts
                    // wrap to their last two digits.
                    sec2 = reScantime % 10;
                    sec1 = ((reScantime-sec2) % 60) / 10;
                    min2 = (reScantime / 60) % 10;
                    min1 = (reScantime / 60) / 10 % 10;
                    hour2 = (reScantime / 3600) % 10;
                    hour1 = (reScantime / 3600) / 10 % 10;

                    this.Dispatcher.Invoke(new Action(delegate()
                    {

                        lbScanTime.Content = string.Format("{0:00}:{1:00}:{2:00}", PassTime.Hours, PassTime.Minutes, PassTime.Seconds) +" / "+hour1.ToString()+hour2.ToString()+":"+min1.ToString()+min2.ToString()+":"+sec1.ToString()+sec2.ToString();
                    }), DispatcherPriority.ApplicationIdle);
                }
                catch (Exception e)
                {
                    // A failure in the estimate, such as Convert.ToInt32 overflowing, is logged
                    // and the scan goes on to the next frequency.
                    InitWindow.MainPanel.WriteErrorMessage("scan time: " + e.Message);
                }

                scanch++;
            }


            // After the loop, the elapsed time plus one second is shown as both elapsed and total,
            // PassTime is reset, and the progress bar and time label are hidden.
            this.Dispatcher.Invoke(new Action(delegate()
            {
                CountScanTime.IsEnabled = false;
                PassTime += System.TimeSpan.Parse("0:0:1");
                lbScanTime.Content = PassTime.ToString() + " / " + PassTime.ToString();
                PassTime = System.TimeSpan.Parse("0");

                pbScan.Visibility = System.Windows.Visibility.Hidden;
                lbScanTime.Visibility = System.Windows.Visibility.Hidden;

            }), DispatcherPriority.ApplicationIdle);

            ChannelConfig.chConfig chConfig = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);

            this.Dispatcher.Invoke(new Action(delegate()
            {
                lbChannelCount.Content = lbChannelCount.Content + " " + TalviVelUtility.Utility.GetLanuageString("ScanOver", "Scan Over");

            }), DispatcherPriority.ApplicationIdle);
            // Only the first scandcount entries are copied, so the tuner form's list holds exactly
            // the stations found; if none were found it becomes an empty array.
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].FMForm[SelectedTunerIndex].fInfo = new FMInfo[scandcount];
            for (int i = 0; i < scandcount; i++)
            {
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].FMForm[SelectedTunerIndex].fInfo[i] = fInfo[i];

            }
            // The new station list is saved as FM.ini under the ChannelTable folder of
            // SettingFolder.
            chConfig.setRecord(InitWindow.SettingFolder, @"\ChannelTable\FM.ini", false, InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].FMForm[SelectedTunerIndex].fInfo);

                // Completion on the UI thread: the FM form is re-enabled, tuned to its first
                // channel, given Mute(-1) after the Mute(1) made before scanning, and its channel
                // list is rebuilt.
                this.Dispatcher.Invoke(new Action(delegate()
                {

                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].FMForm[SelectedTunerIndex].Enabled = true;

                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].FMForm[SelectedTunerIndex].SwitchChannel(0);
                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].FMForm[SelectedTunerIndex].Mute(-1);
                    {
                        InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].FMForm[SelectedTunerIndex].SetChannelList();
                    }

                    isScan = false;
                    EnableTab();

                    ButtonPanel.IsEnabled = true;
                    btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Scan", "Scan");
                    btDefaultTable.IsEnabled = true;
                    btCountryBack.IsEnabled = true;
                    // Set last, after every control has been restored.
                    isFinishThread = true;

                }), DispatcherPriority.ApplicationIdle);
        }
        /// <summary>
        /// Polls until the selected FM tuner's Radio object exists, then starts one scan; disabling
        /// the timer first keeps the next tick from launching a second thread.
        /// </summary>
        void CheckF_timer_Tick(object sender, EventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].Radio != null)
            {
                CheckF_timer.IsEnabled = false;
           
                // The FM form is disabled and muted for the length of the scan; FScanThread undoes
                // both when it finishes.
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].Enabled = false;
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].Mute(1);

                // The fresh 100-entry buffer and zeroed counters must be in place before the
                // thread starts, because the thread reads them at once.
                fInfo = new FMInfo[100];
                scanch = 0; scandcount = 0;
                lbChannelCount.Content = string.Empty;
                lbChannelCount.Visibility = System.Windows.Visibility.Visible;


                // The scan runs off the UI thread so the window stays responsive; the thread
                // reports back through Dispatcher.Invoke.
                Thread TvScanT = new Thread(new ThreadStart(this.FScanThread));
                TvScanT.Start();


                ScanTime = DateTime.Now;

                lbScanTime.Visibility = System.Windows.Visibility.Visible;


                pbScan.Visibility = System.Windows.Visibility.Visible;
                // Maximum equals the table length, matching pbScan.Value = scanch + 1 in the
                // thread, so the bar is full after the last frequency.
                pbScan.Maximum = iFfreqtable.Length;
                pbScan.Value = 0;
                tbScanResult.Text = string.Empty;
                tbScanResult.Visibility = System.Windows.Visibility.Visible;

                lbScanTime.Content = "00:00:00 / 00:00:00";

            }
        }

        /// <summary>
        /// Worker-thread body of the ATSC scan, started by CheckT_timer_Tick. Unlike the FM scan,
        /// it writes each found program straight to ATSC_temp.ini and reads the final list back
        /// from ATSC.ini at the end.
        /// </summary>
        private void TScanThread()
        {
            // One record is reused for every program found; fields that are set only under a
            // condition below keep their previous value when that condition is false.
            ChannelConfig.ATSCCHInfo tInfo = new ChannelConfig.ATSCCHInfo();


            isFinishThread = false;

            // There is no count cap here; every table entry is probed unless isScan is cleared.
            while (scanch < iTfreqtable.Length)
            {
                #region Action tbDebug | pbScan | lbScanTime
                if (!isScan)
                    break;

                // Entries are {frequency, modulation} or {frequency, modulation, source}; a third
                // element of 0 selects ATSCType 0, and any other value selects ATSCType 1.
                if (iTfreqtable[scanch].Length == 3)
                {
                    if (iTfreqtable[scanch][2] == 0)
                    {
                        ATSCType = 0;
                    }
                    else
                    {
                        // The message box appears only on a move from type 0 to type 1. It is
                        // shown from the worker thread, and the scan waits until the user closes
                        // it.
                        if (ATSCType == 0)
                        {
                            MessageBox.Show(TalviVelUtility.Utility.GetLanuageString("ChangeATSCSource", "Please change your source"));
                        }
                        ATSCType = 1;
                    }
                }
                // Modulation is set, the frequency tuned, and modulation set again, each followed
                // by a wait of ATSCScanInterval before the lock flag is read, so every entry costs
                // at least two intervals.
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATSCForm[SelectedTunerIndex].atsctv.setModulation(iTfreqtable[scanch][1]);
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATSCForm[SelectedTunerIndex].atsctv.setFrequency(iTfreqtable[scanch][0]);
                Thread.Sleep(InitWindow.MainPanel.ATSCScanInterval);
                bool isLock = false;
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATSCForm[SelectedTunerIndex].atsctv.setModulation(iTfreqtable[scanch][1]);
                Thread.Sleep(InitWindow.MainPanel.ATSCScanInterval);
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATSCForm[SelectedTunerIndex].atsctv.getSignalLocked(ref isLock);
                if ((InitWindow.MainPanel.Debug & 1) == 1)
                {
                    this.Dispatcher.Invoke(new Action(delegate()
                    {
                        tbDebug.Visibility = System.Windows.Visibility.Visible;
                        tbDebug.Text = iTfreqtable[scanch][0].ToString() + " B:" + iTfreqtable[scanch][1].ToString() + " L:" + isLock.ToString();
                    }), DispatcherPriority.ApplicationIdle);
                }
                System.Windows.Forms.Application.DoEvents();

                this.Dispatcher.Invoke(new Action(delegate()
                {
                    this.pbScan.Value = scanch + 1;

                }), DispatcherPriority.ApplicationIdle);

                PassTime = DateTime.Now.Subtract(ScanTime);
                if (PassTime.TotalSeconds <= 0.0)
                    PassTime = System.TimeSpan.Parse("0:0:0");

                #endregion

                #region Action ScanResult

                // With CheckLock off, programs are searched on every frequency, whether or not it
                // locked.
                if (isLock || !InitWindow.MainPanel.CheckLock)
                {
                    // Clearing first makes researchProgram fill the list with this frequency's
                    // programs only.
                    tProgramInfo.Clear();
                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATSCForm[SelectedTunerIndex].atsctv.researchProgram(tProgramInfo);
                    for (int chInfoNum = 0; chInfoNum < tProgramInfo.Count; chInfoNum++)
                    {
                        if (tProgramInfo[chInfoNum].Audio.Count != 0 || tProgramInfo[chInfoNum].Video.PID != 0) //  沒有AUDIO 跟VIDEO 就表示沒有東西
                        {
                            // CHState is indexed by ChannelState values only when it has more than
                            // one entry; shorter lists skip the scramble test.
                            if (tProgramInfo[chInfoNum].CHState.Count > 1)
                            {
                                bool tmpSkipScramble = false;
                                // The checkbox is read on the UI thread through a synchronous
                                // Invoke, so tmpSkipScramble holds the checkbox value by the time
                                // the next line runs.
                                this.Dispatcher.Invoke(new Action(delegate()
                                {
                                    tmpSkipScramble = Convert.ToBoolean(cbSkipScramble.IsChecked);

                                }), DispatcherPriority.ApplicationIdle);

                                if (tProgramInfo[chInfoNum].CHState[(int)DTC.Constant.ChannelState.IsScrambled])
                                {
                                    if (tmpSkipScramble)
                                    {
                                        // A skipped scrambled program is not stored or counted, so
                                        // numbering continues with the next kept program.
                                        continue;
                                    }
                                }
                            }
                            tInfo.IndexNum = scandcount;
                            tInfo.CHNum = scandcount + 1;
                            // Bandwidth is always recorded as 6 for ATSC entries.
                            tInfo.Bandwidth = 6;
                            tInfo.ModulationMode = iTfreqtable[scanch][1];
                            tInfo.Frequency = iTfreqtable[scanch][0];

                            // A Codepage other than -1 turns the name into bytes in that code page
                            // and converts them to UTF-16 before building the string; -1 uses the
                            // name as returned.
                            if (InitWindow.MainPanel.Codepage != -1)
                            {
                                Encoding unicode = Encoding.Unicode;
                                Encoding ascii = Encoding.GetEncoding(InitWindow.MainPanel.Codepage);//950
                                byte[] asciiBytes = ascii.GetBytes(tProgramInfo[chInfoNum].CHName);
                                byte[] unicodeBytes = Encoding.Convert(ascii, unicode, asciiBytes);
                                string asciiChars = unicode.GetString(unicodeBytes);
                                if (asciiChars == string.Empty)
                                {
                                    // An empty name falls back to the localized "Channel" plus the
                                    // number, for example "Channel 4" when scandcount is 3.
                                    tInfo.CHName = TalviVelUtility.Utility.GetLanuageString("Channel", "Channel") + " " + (scandcount + 1).ToString();
                                }
                                else
                                {
                                    tInfo.CHName = asciiChars;
                                }
                            }
                            else
                            {
                                if (tProgramInfo[chInfoNum].CHName == string.Empty)
                                {
                                    tInfo.CHName = TalviVelUtility.Utility.GetLanuageString("Channel", "Channel") + " " + (scandcount + 1).ToString();
                                }
                                else
                                {
                                    tInfo.CHName = tProgramInfo[chInfoNum].CHName;
                                }
                            }
                            tInfo.PMTPID = tProgramInfo[chInfoNum].PMTPID;
                            tInfo.VideoPID = tProgramInfo[chInfoNum].Video.PID;
                            tInfo.VideoType = tProgramInfo[chInfoNum].Video.Type;
                            if (tProgramInfo[chInfoNum].CHState.Count > 1)
                            {
                                tInfo.IsRadio = tProgramInfo[chInfoNum].CHState[(int)DTC.Constant.ChannelState.IsRadio];
                                tInfo.IsScrambled = tProgramInfo[chInfoNum].CHState[(int)DTC.Constant.ChannelState.IsScrambled];
                            }
                            // Fresh 10-slot audio arrays are made for each program; audio tracks
                            // beyond the tenth are dropped.
                            tInfo.AudioPID = new long[10];
                            tInfo.AudioDescript = new string[10];
                            tInfo.AudioType = new int[10];
                            for (int atcount = 0; atcount < tProgramInfo[chInfoNum].Audio.Count && atcount < tInfo.AudioPID.Length; atcount++)
                            {
                                tInfo.AudioPID[atcount] = tProgramInfo[chInfoNum].Audio[atcount].PID;
                                tInfo.AudioType[atcount] = tProgramInfo[chInfoNum].Audio[atcount].Type;
                                tInfo.AudioDescript[atcount] = tProgramInfo[chInfoNum].Audio[atcount].Descript;

                            }
                            // CHGroup comes from the third table element, 0 giving ATSC_VSB and
                            // anything else ATSC_QAM; two-element entries leave the group as it
                            // was.
                            if (iTfreqtable[scanch].Length == 3)
                            {
                                if (iTfreqtable[scanch][2] == 0)
                                {
                                    tInfo.CHGroup = group.ATSC_VSB;
                                }
                                else
                                {
                                    tInfo.CHGroup = group.ATSC_QAM;
                                }
                            }
                            // Capped to the array size, so a program with 12 audio tracks records
                            // 10.
                            tInfo.TotalAudioCount = Math.Min(tProgramInfo[chInfoNum].Audio.Count, tInfo.AudioPID.Length);
                            tInfo.SourceID = tProgramInfo[chInfoNum].SourceID;
                            tInfo.KeepRatioType = 1;

                            // Each result line is the channel name, plus the frequency when debug
                            // bit 0 is set, then a newline.
                            this.Dispatcher.Invoke(new Action(delegate()
                            {
                                tbScanResult.Text += tInfo.CHName;

                            }), DispatcherPriority.ApplicationIdle);


                            if ((InitWindow.MainPanel.Debug & 1) == 1)
                            {
                                this.Dispatcher.Invoke(new Action(delegate()
                                {
                                    tbScanResult.Text += " " + iTfreqtable[scanch][0];

                                }), DispatcherPriority.ApplicationIdle);
                            }

                            this.Dispatcher.Invoke(new Action(delegate()
                            {
                                tbScanResult.Text += Environment.NewLine;
                                tbScanResult.ScrollToEnd();
                            }), DispatcherPriority.ApplicationIdle);

                            try
                            {

                                // Each program is appended to ATSC_temp.ini as soon as it is
                                // found; a write error is logged and the program is still counted.
                                ChannelConfig.chConfig tConfig = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
                                tConfig.setRecord(InitWindow.SettingFolder, @"\ChannelTable\ATSC_temp.ini", false, tInfo);
                            }
                            catch (Exception e)
                            {
                                InitWindow.MainPanel.WriteErrorMessage("SaveSettingToFile error: " + e.Message);
                            }
                            scandcount++;

                            this.Dispatcher.Invoke(new Action(delegate()
                            {
                                lbChannelCount.Content = scandcount.ToString() + " " + TalviVelUtility.Utility.GetLanuageString("Channel", "Channel");

                            }), DispatcherPriority.ApplicationIdle);
                        }
                    }
                }
                #endregion

                #region Count Time
                try
                {
                    // Same elapsed-plus-remaining estimate and digit split as the FM scan,
                    // computed over iTfreqtable.
                    int reScantime = Convert.ToInt32((((PassTime.TotalSeconds / (scanch + 1)) * (iTfreqtable.Length - scanch - 1)) + PassTime.TotalSeconds));
                    int hour1 = 0, hour2 = 0, min1 = 0, min2 = 0, sec1 = 0, sec2 = 0;
                    sec2 = reScantime % 10;
                    sec1 = ((reScantime - sec2) % 60) / 10;
                    min2 = (reScantime / 60) % 10;
                    min1 = (reScantime / 60) / 10 % 10;
                    hour2 = (reScantime / 3600) % 10;
                    hour1 = (reScantime / 3600) / 10 % 10;

                    this.Dispatcher.Invoke(new Action(delegate()
                    {

                        lbScanTime.Content = string.Format("{0:00}:{1:00}:{2:00}", PassTime.Hours, PassTime.Minutes, PassTime.Seconds) + " / " + hour1.ToString() + hour2.ToString() + ":" + min1.ToString() + min2.ToString() + ":" + sec1.ToString() + sec2.ToString();
                    }), DispatcherPriority.ApplicationIdle);
                }
                catch (Exception e)
                {
                    InitWindow.MainPanel.WriteErrorMessage("scan time: " + e.Message);
                }
                #endregion

                scanch++;
            }

            // After the loop, the elapsed time plus one second is shown as both elapsed and total,
            // PassTime is reset, and progress is hidden.
            this.Dispatcher.Invoke(new Action(delegate()
            {
                PassTime += System.TimeSpan.Parse("0:0:1");
                lbScanTime.Content = PassTime.ToString() + " / " + PassTime.ToString();
                PassTime = System.TimeSpan.Parse("0");

                pbScan.Visibility = System.Windows.Visibility.Hidden;
                lbScanTime.Visibility = System.Windows.Visibility.Hidden;

            }), DispatcherPriority.ApplicationIdle);

            ChannelConfig.chConfig chConfig = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);

            this.Dispatcher.Invoke(new Action(delegate()
            {
                lbChannelCount.Content = lbChannelCount.Content + "  " + TalviVelUtility.Utility.GetLanuageString("ScanOver", "Scan Over");

            }), DispatcherPriority.ApplicationIdle);

            // When the temp file is present it overwrites ATSC.ini and is removed. Otherwise
            // ATSC.ini is deleted, and the main panel's channel text and the form's ChannelMessage
            // are cleared.
            if (File.Exists(InitWindow.SettingFolder + @"\ChannelTable\ATSC_temp.ini"))
            {
                File.Copy(InitWindow.SettingFolder + @"\ChannelTable\ATSC_temp.ini", InitWindow.SettingFolder + @"\ChannelTable\ATSC.ini", true);
                File.Delete(InitWindow.SettingFolder + @"\ChannelTable\ATSC_temp.ini");
            }
            else
            {
                File.Delete(InitWindow.SettingFolder + @"\ChannelTable\ATSC.ini");
                this.Dispatcher.Invoke(new Action(delegate()
                {
                    InitWindow.MainPanel.lbChannel.Text = string.Empty; //改回去沒有CH
                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATSCForm[SelectedTunerIndex].ChannelMessage = string.Empty;
                }), DispatcherPriority.ApplicationIdle);
            }

            // The read-back buffer is sized by scandcount, and each slot gets 10-slot audio arrays
            // before getRecordbyFilename fills it from ATSC.ini.
            int count = scandcount;
            ChannelConfig.ATSCCHInfo[] tInfotemp = new ChannelConfig.ATSCCHInfo[count];
            for (int ati = 0; ati < count; ati++)
            {
                tInfotemp[ati].AudioPID = new long[10];
                tInfotemp[ati].AudioDescript = new string[10];
                tInfotemp[ati].AudioType = new int[10];
            }
            chConfig.getRecordbyFilename(InitWindow.SettingFolder, @"\ChannelTable\ATSC.ini", ref tInfotemp);
            // ChannelNow is reset to -1 before the form's channel array is replaced.
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATSCForm[SelectedTunerIndex].ChannelNow = -1;
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATSCForm[SelectedTunerIndex].tInfo = new ChannelConfig.ATSCCHInfo[count];
            for (int i = 0; i < count; i++)
            {
                // Slots that came back without a name are skipped and keep their default entry in
                // the new tInfo array.
                if (tInfotemp[i].CHName == null)
                {
                    continue;
                }
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATSCForm[SelectedTunerIndex].tInfo[i] = tInfotemp[i];

            }
            // Restores the ATSC form on the UI thread: enable it, tune the first channel, resize,
            // re-register the EPG callback, turn EPG back on after CheckT_timer_Tick switched it
            // off, call Mute(-1), and rebuild the channel list.
            this.Dispatcher.Invoke(new Action(delegate()
            {
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATSCForm[SelectedTunerIndex].Enabled = true;
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATSCForm[SelectedTunerIndex].SwitchChannel(0);
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATSCForm[SelectedTunerIndex].atsctv.resize();
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATSCForm[SelectedTunerIndex].ReregistryEPGCallback();
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATSCForm[SelectedTunerIndex].atsctv.setEPGStatus(true);
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATSCForm[SelectedTunerIndex].Mute(-1);

                {
                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATSCForm[SelectedTunerIndex].SetChannelList();
                }

                isScan = false;
                EnableTab();
                ButtonPanel.IsEnabled = true;
                btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Scan", "Scan");
                btDefaultTable.IsEnabled = true;
                btCountryBack.IsEnabled = true;
                // The antenna and modulation checkboxes are re-enabled along with the scan
                // buttons.
                cbAntenna.IsEnabled = true;
                cb8VSB.IsEnabled = true;
                cbQAMSTD.IsEnabled = true;
                cbQAMHRC.IsEnabled = true;
                cbQAMIRC.IsEnabled = true;

                // Set last, after every control has been restored.
                isFinishThread = true;
            }), DispatcherPriority.ApplicationIdle);
        }

        /// <summary>
        /// ATSC counterpart of CheckF_timer_Tick: polls until atsctv exists, then starts one scan.
        /// No result buffer is allocated here because TScanThread stores programs in a file.
        /// </summary>
        void CheckT_timer_Tick(object sender, EventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].atsctv != null)
            {

                CheckT_timer.IsEnabled = false;
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].Enabled = false;
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].Mute(1);

                scanch = 0; scandcount = 0;
                lbChannelCount.Content = string.Empty;
                lbChannelCount.Visibility = System.Windows.Visibility.Visible;
                // EPG is turned off for the scan; TScanThread turns it back on when it finishes.
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].atsctv.setEPGStatus(false);


                // The scan runs off the UI thread and reports back through Dispatcher.Invoke.
                Thread TvScanT = new Thread(new ThreadStart(this.TScanThread));
                TvScanT.Start();


                ScanTime = DateTime.Now;

                lbScanTime.Visibility = System.Windows.Visibility.Visible;


                pbScan.Visibility = System.Windows.Visibility.Visible;
                // Maximum equals the table length, matching pbScan.Value = scanch + 1 in
                // TScanThread.
                pbScan.Maximum = iTfreqtable.Length;
                pbScan.Value = 0;
                tbScanResult.Text = string.Empty;
                tbScanResult.Visibility = System.Windows.Visibility.Visible;

                lbScanTime.Content = "00:00:00 / 00:00:00";

            }
        }

    }
}
