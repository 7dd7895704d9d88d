/*
 * Runs the FM and ATSC channel scans of the setup wizard on a background thread and shows their
 * progress in the wizard window. A timer tick waits until the selected tuner's radio or ATSC
 * object exists, then disables and mutes that tuner form, resets the shared counters `scanch` and
 * `scandcount`, and starts `FScanThread` or `TScanThread`. Each thread steps through its frequency
 * table, tunes, checks for lock and records hits. Every change to a control goes through
 * `Dispatcher.Invoke`. When the loop ends, the found channels are written to an ini file under the
 * setting folder and handed back to the tuner form. Only the final dispatched block sets
 * `isFinishThread` to true and re-enables the wizard buttons.
 */
namespace VelneBex
{
    using ChannelConfig;
    using TalviVel.GC.ATSCType;
    using TalviVel.GC.DigitalType;
    using TalviVelUtility;
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;

    public partial class Wizard : Window, IComponentConnector
    {
        /// <summary>
        /// Worker thread for the FM scan. It uses state that `CheckF_timer_Tick` must set up before
        /// the thread starts: `fInfo` sized to 100, and `scanch` and `scandcount` at zero. `scanch`
        /// indexes `iFfreqtable`, and `scandcount` counts the locked frequencies found so far.
        /// </summary>
        private void FScanThread()
        {
            int estimate;
            // Stays outside the loop and is filled by each `getIsLocked` call through `ref`.
            bool isLock = false;
            this.isFinishThread = false;
            // The 100-hit cap keeps `scandcount` inside the 100-entry `fInfo` array that the tick
            // handler allocates. The scan therefore ends at whichever comes first: the end of the
            // table or the hundredth locked frequency.
            while ((this.scanch < this.iFfreqtable.Length) && (this.scandcount < 100))
            {
                // `isScan` can be cleared from elsewhere to stop early. Breaking out still runs
                // the finishing steps below, so the channels found so far are saved.
                if (!this.isScan)
                {
                    break;
                }
                // Each pass tunes one table entry, then asks the radio whether it locked on that
                // frequency.
                InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].FMForm[this.SelectedTunerIndex].Radio.setFrequency(this.iFfreqtable[this.scanch]);
                System.Windows.Forms.Application.DoEvents();
                InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].FMForm[this.SelectedTunerIndex].Radio.getIsLocked(ref isLock);
                // Bit 0 of `Debug` turns on a line that shows the current frequency and its lock
                // result.
                if ((InitWindow.MainPanel.Debug & 1) == 1)
                {
                    this.Dispatcher.Invoke(new Action(delegate
                    {
                        this.tbDebug.Visibility = System.Windows.Visibility.Visible;
                        this.tbDebug.Text = this.iFfreqtable[this.scanch] + " L:" + isLock;
                    }), DispatcherPriority.ApplicationIdle, new object[0]);
                }
                System.Windows.Forms.Application.DoEvents();
                // Elapsed time runs from `ScanTime`, which the tick handler sets just after
                // starting this thread. A zero or negative result is clamped to zero so the
                // estimate below never starts from a negative value.
                this.PassTime = DateTime.Now.Subtract(this.ScanTime);
                if (0.0 >= this.PassTime.TotalSeconds)
                {
                    this.PassTime = TimeSpan.Parse("0:0:0");
                }
                if (isLock)
                {
                    // A locked frequency fills the next free `fInfo` slot. Its channel number and
                    // default name are one-based: the first hit becomes "CH 1" with `CHNum` 1 and
                    // `IndexNum` 0.
                    this.fInfo[this.scandcount].IndexNum = this.scandcount;
                    this.fInfo[this.scandcount].CHName = "CH " + (this.scandcount + 1);
                    this.fInfo[this.scandcount].CHNum = this.scandcount + 1;
                    this.fInfo[this.scandcount].IsLock = true;
                    this.fInfo[this.scandcount].Frequency = this.iFfreqtable[this.scanch];
                    this.fInfo[this.scandcount].IsLock = true;
                    // `Dispatcher.Invoke` waits for the delegate to finish, so the delegate still
                    // reads the entry just filled. `scandcount` is only incremented after it
                    // returns.
                    this.Dispatcher.Invoke(new Action(delegate
                    {
                        this.tbScanResult.Text = this.tbScanResult.Text + this.fInfo[this.scandcount].Frequency + Environment.NewLine;
                        this.tbScanResult.ScrollToEnd();
                    }), DispatcherPriority.ApplicationIdle, new object[0]);
                    this.scandcount++;
                }
                // The label shows hits over frequencies probed. For example, "3/12" means three
                // locks after twelve frequencies.
                this.Dispatcher.Invoke(new Action(delegate
                {
                    this.lbChannelCount.Content = this.scandcount + "/" + (this.scanch + 1);
                    this.pbScan.Value = this.scanch + 1;
                }), DispatcherPriority.ApplicationIdle, new object[0]);
                try
                {
                    // Projects the total time as average seconds per probed frequency ×
                    // frequencies still to go + elapsed. With 20 s elapsed, `scanch` = 3 and a
                    // 10-entry table: 20/4 × 6 + 20 = 50 s.
                    estimate = Convert.ToInt32((double)(((this.PassTime.TotalSeconds / ((double)(this.scanch + 1))) * ((double)((this.iFfreqtable.Length - this.scanch) - 1))) + this.PassTime.TotalSeconds));
                    int hour1 = 0;
                    int hour2 = 0;
                    int min1 = 0;
                    int min2 = 0;
                    int sec1 = 0;
                    int sec2 = 0;
                    // The remaining time is split into single digits so it can be joined into
                    // "hh:mm:ss" by hand. With estimate = 300 the digits are 0,0 : 0,5 : 0,0.
                    sec2 = estimate % 10;
                    sec1 = ((estimate - sec2) % 60) / 10;
                    min2 = (estimate / 60) % 10;
                    min1 = ((estimate / 60) / 10) % 10;
                    hour2 = (estimate / 3600) / 10;
                    hour1 = ((estimate / 3600) / 10) / 10;
                    this.Dispatcher.Invoke(new Action(delegate
                    {
                        this.lbScanTime.Content = string.Format("{0:00}:{1:00}:{2:00}", this.PassTime.Hours, this.PassTime.Minutes, this.PassTime.Seconds) + " / " + hour1 + hour2 + ":" + min1 + min2 + ":" + sec1 + sec2;
                    }), DispatcherPriority.ApplicationIdle, new object[0]);
                }
                catch (Exception exception)
                {
                    // A failure while building the time text is only logged, and the scan moves on
                    // to the next frequency.
                    InitWindow.MainPanel.WriteErrorMessage("scan time: " + exception.Message);
                }
                // Advancing here, after all the Invokes for this pass, keeps every delegate above
                // reading the current entry.
                this.scanch++;
            }
            // Stops the `CountScanTime` timer and shows elapsed time plus one second on both sides
            // of the slash. It then resets `PassTime` to zero and hides the progress bar and time
            // label.
            this.Dispatcher.Invoke(new Action(delegate
            {
                this.CountScanTime.IsEnabled = false;
                this.PassTime += TimeSpan.Parse("0:0:1");
                this.lbScanTime.Content = this.PassTime.ToString() + " / " + this.PassTime.ToString();
                this.PassTime = TimeSpan.Parse("0");
                this.pbScan.Visibility = System.Windows.Visibility.Hidden;
                this.lbScanTime.Visibility = System.Windows.Visibility.Hidden;
            }), DispatcherPriority.ApplicationIdle, new object[0]);
            chConfig config = new chConfig(System.Windows.Forms.Application.StartupPath);
            this.Dispatcher.Invoke(new Action(delegate
            {
                this.lbChannelCount.Content = this.lbChannelCount.Content + " " + TalviVelUtility.Utility.GetLanuageString("ScanOver", "Scan Over");
            }), DispatcherPriority.ApplicationIdle, new object[0]);
            // Copies only the filled slots into a new array of exactly `scandcount` entries on the
            // tuner form. A scan with no locks leaves that form with an empty array.
            InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].FMForm[this.SelectedTunerIndex].fInfo = new FMInfo[this.scandcount];
            for (int k = 0; k < this.scandcount; k++)
            {
                InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].FMForm[this.SelectedTunerIndex].fInfo[k] = this.fInfo[k];
            }
            // The saved FM table is the form's copy, so the file and the form hold the same set of
            // channels.
            config.setRecord(InitWindow.SettingFolder, @"\ChannelTable\FM.ini", false, InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].FMForm[this.SelectedTunerIndex].fInfo);
            // Hands the tuner back on the UI thread: it enables the form, switches to channel 0,
            // calls `Mute(-1)` after the tick's `Mute(1)`, and rebuilds the channel list. Setting
            // `isFinishThread` last means it only turns true once the UI is restored.
            this.Dispatcher.Invoke(new Action(delegate
            {
                InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].FMForm[this.SelectedTunerIndex].Enabled = true;
                InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].FMForm[this.SelectedTunerIndex].SwitchChannel(0);
                InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].FMForm[this.SelectedTunerIndex].Mute(-1);
                InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].FMForm[this.SelectedTunerIndex].SetChannelList();
                this.isScan = false;
                this.btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Scan", "Scan");
                this.btDefaultTable.IsEnabled = true;
                this.btCountryBack.IsEnabled = true;
                this.btApply.IsEnabled = true;
                this.isFinishThread = true;
            }), DispatcherPriority.ApplicationIdle, new object[0]);
        }

        /// <summary>
        /// Polls until the selected FM tuner has a `Radio` object. The timer then disables itself,
        /// so the scan starts only once per arming of `CheckF_timer`.
        /// </summary>
        private void CheckF_timer_Tick(object sender, EventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[this.cbDevice.SelectedIndex].FMForm[this.SelectedTunerIndex].Radio != null)
            {
                this.CheckF_timer.IsEnabled = false;
                InitWindow.MainPanel.DeviceNow[this.cbDevice.SelectedIndex].FMForm[this.SelectedTunerIndex].Enabled = false;
                InitWindow.MainPanel.DeviceNow[this.cbDevice.SelectedIndex].FMForm[this.SelectedTunerIndex].Mute(1);
                // `fInfo`, `scanch` and `scandcount` are reset before the thread starts, because
                // `FScanThread` reads them from its first pass on.
                this.fInfo = new FMInfo[100];
                this.scanch = 0;
                this.scandcount = 0;
                this.lbChannelCount.Content = string.Empty;
                this.lbChannelCount.Visibility = System.Windows.Visibility.Visible;
                Thread thread = new Thread(new ThreadStart(this.FScanThread));
                thread.Start();
                this.ScanTime = DateTime.Now;
                this.lbScanTime.Visibility = System.Windows.Visibility.Visible;
                this.pbScan.Visibility = System.Windows.Visibility.Visible;
                // The progress bar's maximum equals the table length, matching the thread's
                // `scanch` + 1 progress value.
                this.pbScan.Maximum = this.iFfreqtable.Length;
                this.pbScan.Value = 0.0;
                this.tbScanResult.Text = string.Empty;
                this.tbScanResult.Visibility = System.Windows.Visibility.Visible;
                this.lbScanTime.Content = "00:00:00 / 00:00:00";
            }
        }

        /// <summary>
        /// Worker thread for the ATSC scan. Each `iTfreqtable` entry holds a frequency at [0] and a
        /// modulation at [1], and may have a third item that picks VSB (0) or QAM (anything else).
        /// Found channels are saved one by one to `ATSC_temp.ini`, which replaces `ATSC.ini` at the
        /// end; that file is then read back into the tuner form.
        /// </summary>
        private void TScanThread()
        {
            bool tmpSkipScramble;
            int iCount;
            this.isFinishThread = false;
            // `tInfo` is one record reused for every accepted program. Each field written below is
            // overwritten per program before it is saved.
            ChannelConfig.ATSCCHInfo tInfo = new ChannelConfig.ATSCCHInfo();
            while (this.scanch < this.iTfreqtable.Length)
            {
                if (!this.isScan)
                {
                    break;
                }
                // Only entries with three items change `ATSCType`. Two-item entries keep whatever
                // type the previous entry set.
                if (this.iTfreqtable[this.scanch].Length == 3)
                {
                    if (this.iTfreqtable[this.scanch][2] == 0)
                    {
                        this.ATSCType = 0;
                    }
                    else
                    {
                        // Moving from a zero entry to a nonzero one shows a message box on this
                        // thread. The scan waits there until the box is dismissed.
                        if (this.ATSCType == 0)
                        {
                            System.Windows.MessageBox.Show(TalviVelUtility.Utility.GetLanuageString("ChangeATSCSource", "Please change your source"));
                        }
                        this.ATSCType = 1;
                    }
                }
                // The modulation is set, then the frequency, then the modulation again, each
                // followed by a sleep of `ATSCScanInterval`. So every entry costs at least two
                // intervals before the lock is read.
                InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].ATSCForm[this.SelectedTunerIndex].atsctv.setModulation(this.iTfreqtable[this.scanch][1]);
                InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].ATSCForm[this.SelectedTunerIndex].atsctv.setFrequency(this.iTfreqtable[this.scanch][0]);
                Thread.Sleep(InitWindow.MainPanel.ATSCScanInterval);
                bool isLock = false;
                InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].ATSCForm[this.SelectedTunerIndex].atsctv.setModulation(this.iTfreqtable[this.scanch][1]);
                Thread.Sleep(InitWindow.MainPanel.ATSCScanInterval);
                InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].ATSCForm[this.SelectedTunerIndex].atsctv.getSignalLocked(ref isLock);
                if ((InitWindow.MainPanel.Debug & 1) == 1)
                {
                    this.Dispatcher.Invoke(new Action(delegate
                    {
                        this.tbDebug.Visibility = System.Windows.Visibility.Visible;
                        this.tbDebug.Text = this.iTfreqtable[this.scanch][0] + " B:" + this.iTfreqtable[this.scanch][1] + " L:" + isLock;
                    }), DispatcherPriority.ApplicationIdle, new object[0]);
                }
                System.Windows.Forms.Application.DoEvents();
                // Progress is updated before the program search, so the bar moves even for entries
                // that find nothing.
                this.Dispatcher.Invoke(new Action(delegate
                {
                    this.pbScan.Value = this.scanch + 1;
                }), DispatcherPriority.ApplicationIdle, new object[0]);
                this.PassTime = DateTime.Now.Subtract(this.ScanTime);
                if (0.0 >= this.PassTime.TotalSeconds)
                {
                    this.PassTime = TimeSpan.Parse("0:0:0");
                }
                // When `CheckLock` is off, programs are searched on every frequency, whether or
                // not it locked.
                if (isLock || !InitWindow.MainPanel.CheckLock)
                {
                    // `researchProgram` refills the shared `tProgramInfo` list for this frequency,
                    // so the list is cleared first.
                    this.tProgramInfo.Clear();
                    InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].ATSCForm[this.SelectedTunerIndex].atsctv.researchProgram(this.tProgramInfo);
                    for (int i = 0; i < this.tProgramInfo.Count; i++)
                    {
                        // Programs with no audio streams and a video PID of 0 are dropped.
                        if ((this.tProgramInfo[i].Audio.Count == 0) && (this.tProgramInfo[i].Video.PID == 0))
                        {
                            continue;
                        }
                        // `CHState` is only read when it has at least two items. Item 1 is used as
                        // the scrambled flag, and the check box is read through `Invoke` because
                        // it belongs to the UI thread.
                        if (this.tProgramInfo[i].CHState.Count > 1)
                        {
                            tmpSkipScramble = false;
                            this.Dispatcher.Invoke(new Action(delegate
                            {
                                tmpSkipScramble = Convert.ToBoolean(this.cbSkipScramble.IsChecked);
                            }), DispatcherPriority.ApplicationIdle, new object[0]);
                            if (this.tProgramInfo[i].CHState[1] && tmpSkipScramble)
                            {
                                continue;
                            }
                        }
                        tInfo.IndexNum = this.scandcount;
                        tInfo.CHNum = this.scandcount + 1;
                        tInfo.Bandwidth = 6;
                        tInfo.ModulationMode = this.iTfreqtable[this.scanch][1];
                        tInfo.Frequency = this.iTfreqtable[this.scanch][0];
                        // When a code page is set, the name is encoded with that code page,
                        // converted to Unicode bytes and decoded again. An empty result falls back
                        // to "Channel N", where N is `scandcount` + 1.
                        if (InitWindow.MainPanel.Codepage != -1)
                        {
                            Encoding unicode = Encoding.Unicode;
                            Encoding encoding2 = Encoding.GetEncoding(InitWindow.MainPanel.Codepage);
                            byte[] bytes = encoding2.GetBytes(this.tProgramInfo[i].CHName);
                            byte[] bytes2 = System.Text.Encoding.Convert(encoding2, unicode, bytes);
                            string str = unicode.GetString(bytes2);
                            if (str == string.Empty)
                            {
                                tInfo.CHName = TalviVelUtility.Utility.GetLanuageString("Channel", "Channel") + " " + (this.scandcount + 1);
                            }
                            else
                            {
                                tInfo.CHName = str;
                            }
                        }
                        else if (this.tProgramInfo[i].CHName == string.Empty)
                        {
                            tInfo.CHName = TalviVelUtility.Utility.GetLanuageString("Channel", "Channel") + " " + (this.scandcount + 1);
                        }
                        else
                        {
                            tInfo.CHName = this.tProgramInfo[i].CHName;
                        }
                        tInfo.PMTPID = this.tProgramInfo[i].PMTPID;
                        tInfo.VideoPID = this.tProgramInfo[i].Video.PID;
                        tInfo.VideoType = this.tProgramInfo[i].Video.Type;
                        // `IsRadio` and `IsScrambled` come from `CHState` items 0 and 1, and are
                        // only set when both items exist.
                        if (this.tProgramInfo[i].CHState.Count > 1)
                        {
                            tInfo.IsRadio = this.tProgramInfo[i].CHState[0];
                            tInfo.IsScrambled = this.tProgramInfo[i].CHState[1];
                        }
                        // New 10-slot arrays for each program keep audio entries from the previous
                        // program out of this record.
                        tInfo.AudioPID = new long[10];
                        tInfo.AudioDescript = new string[10];
                        tInfo.AudioType = new int[10];
                        // At most 10 audio streams are copied. A program with 12 streams stores
                        // the first 10 and gets `TotalAudioCount` 10 on the line that sets it.
                        for (int j = 0; j < this.tProgramInfo[i].Audio.Count && j < tInfo.AudioPID.Length; j++)
                        {
                            tInfo.AudioPID[j] = this.tProgramInfo[i].Audio[j].PID;
                            tInfo.AudioType[j] = this.tProgramInfo[i].Audio[j].Type;
                            tInfo.AudioDescript[j] = this.tProgramInfo[i].Audio[j].Descript;
                        }
                        // The channel group follows the same third-item rule as `ATSCType`: 0
                        // gives VSB and any other value gives QAM.
                        if (this.iTfreqtable[this.scanch].Length == 3)
                        {
                            if (this.iTfreqtable[this.scanch][2] == 0)
                            {
                                tInfo.CHGroup = group.ATSC_VSB;
                            }
                            else
                            {
                                tInfo.CHGroup = group.ATSC_QAM;
                            }
                        }
                        tInfo.TotalAudioCount = Math.Min(this.tProgramInfo[i].Audio.Count, tInfo.AudioPID.Length);
                        tInfo.SourceID = this.tProgramInfo[i].SourceID;
                        tInfo.KeepRatioType = 1;
                        // The result box gets the channel name, then the frequency when bit 0 of
                        // `Debug` is set, then a line break.
                        this.Dispatcher.Invoke(new Action(delegate
                        {
                            this.tbScanResult.Text = this.tbScanResult.Text + tInfo.CHName;
                        }), DispatcherPriority.ApplicationIdle, new object[0]);
                        if ((InitWindow.MainPanel.Debug & 1) == 1)
                        {
                            this.Dispatcher.Invoke(new Action(delegate
                            {
                                this.tbScanResult.Text = this.tbScanResult.Text + " " + this.iTfreqtable[this.scanch][0];
                            }), DispatcherPriority.ApplicationIdle, new object[0]);
                        }
                        this.Dispatcher.Invoke(new Action(delegate
                        {
                            this.tbScanResult.Text = this.tbScanResult.Text + Environment.NewLine;
                            this.tbScanResult.ScrollToEnd();
                        }), DispatcherPriority.ApplicationIdle, new object[0]);
                        // Each accepted program is passed to `setRecord` for `ATSC_temp.ini` as
                        // soon as it is found. A save error is logged, but `scandcount` still
                        // counts the channel.
                        try
                        {
                            chConfig config = new chConfig(System.Windows.Forms.Application.StartupPath);
                            config.setRecord(InitWindow.SettingFolder, @"\ChannelTable\ATSC_temp.ini", false, tInfo);
                        }
                        catch (Exception exception)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("SaveSettingToFile error: " + exception.Message);
                        }
                        this.scandcount++;
                        this.Dispatcher.Invoke(new Action(delegate
                        {
                            this.lbChannelCount.Content = this.scandcount + " " + TalviVelUtility.Utility.GetLanuageString("Channel", "Channel");
                        }), DispatcherPriority.ApplicationIdle, new object[0]);
                    }
                }
                // Same projection as the FM scan: average time per probed entry × entries left +
                // elapsed time.
                try
                {
                    int estimate = Convert.ToInt32((double)(((this.PassTime.TotalSeconds / ((double)(this.scanch + 1))) * ((double)((this.iTfreqtable.Length - this.scanch) - 1))) + this.PassTime.TotalSeconds));
                    int hour1 = 0;
                    int hour2 = 0;
                    int min1 = 0;
                    int min2 = 0;
                    int sec1 = 0;
                    int sec2 = 0;
                    sec2 = estimate % 10;
                    sec1 = ((estimate - sec2) % 60) / 10;
                    min2 = (estimate / 60) % 10;
                    min1 = ((estimate / 60) / 10) % 10;
                    hour2 = (estimate / 3600) / 10;
                    hour1 = ((estimate / 3600) / 10) / 10;
                    this.Dispatcher.Invoke(new Action(delegate
                    {
                        this.lbScanTime.Content = string.Format("{0:00}:{1:00}:{2:00}", this.PassTime.Hours, this.PassTime.Minutes, this.PassTime.Seconds) + " / " + hour1 + hour2 + ":" + min1 + min2 + ":" + sec1 + sec2;
                    }), DispatcherPriority.ApplicationIdle, new object[0]);
                }
                catch (Exception exception2)
                {
                    InitWindow.MainPanel.WriteErrorMessage("scan time: " + exception2.Message);
                }
                this.scanch++;
            }
            // Unlike the FM path, this closing block does not touch `CountScanTime`. It only shows
            // the final time, resets `PassTime` and hides the progress controls.
            this.Dispatcher.Invoke(new Action(delegate
            {
                this.PassTime += TimeSpan.Parse("0:0:1");
                this.lbScanTime.Content = this.PassTime.ToString() + " / " + this.PassTime.ToString();
                this.PassTime = TimeSpan.Parse("0");
                this.pbScan.Visibility = System.Windows.Visibility.Hidden;
                this.lbScanTime.Visibility = System.Windows.Visibility.Hidden;
            }), DispatcherPriority.ApplicationIdle, new object[0]);
            chConfig config2 = new chConfig(System.Windows.Forms.Application.StartupPath);
            this.Dispatcher.Invoke(new Action(delegate
            {
                this.lbChannelCount.Content = this.lbChannelCount.Content + "  " + TalviVelUtility.Utility.GetLanuageString("ScanOver", "Scan Over");
            }), DispatcherPriority.ApplicationIdle, new object[0]);
            // If a temporary table exists, it overwrites `ATSC.ini` and is deleted. Otherwise
            // nothing was saved this scan, so the old `ATSC.ini` is deleted and the channel text
            // on the main panel and tuner form is cleared.
            if (System.IO.File.Exists(InitWindow.SettingFolder + @"\ChannelTable\ATSC_temp.ini"))
            {
                System.IO.File.Copy(InitWindow.SettingFolder + @"\ChannelTable\ATSC_temp.ini", InitWindow.SettingFolder + @"\ChannelTable\ATSC.ini", true);
                System.IO.File.Delete(InitWindow.SettingFolder + @"\ChannelTable\ATSC_temp.ini");
            }
            else
            {
                System.IO.File.Delete(InitWindow.SettingFolder + @"\ChannelTable\ATSC.ini");
                this.Dispatcher.Invoke(new Action(delegate
                {
                    InitWindow.MainPanel.lbChannel.Text = string.Empty;
                    InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].ATSCForm[this.SelectedTunerIndex].ChannelMessage = string.Empty;
                }), DispatcherPriority.ApplicationIdle, new object[0]);
            }
            // The read-back buffer holds `scandcount` records, each with 10-slot audio arrays,
            // before `getRecordbyFilename` fills it from `ATSC.ini`.
            int channelCount = this.scandcount;
            ChannelConfig.ATSCCHInfo[] aCHInfo = new ChannelConfig.ATSCCHInfo[channelCount];
            for (iCount = 0; iCount < channelCount; iCount++)
            {
                aCHInfo[iCount].AudioPID = new long[10];
                aCHInfo[iCount].AudioDescript = new string[10];
                aCHInfo[iCount].AudioType = new int[10];
            }
            config2.getRecordbyFilename(InitWindow.SettingFolder, @"\ChannelTable\ATSC.ini", ref aCHInfo);
            // `ChannelNow` is set to -1 before the form gets its new table, ahead of the
            // `SwitchChannel(0)` call below.
            InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].ATSCForm[this.SelectedTunerIndex].ChannelNow = -1;
            InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].ATSCForm[this.SelectedTunerIndex].tInfo = new ChannelConfig.ATSCCHInfo[channelCount];
            for (int k = 0; k < channelCount; k++)
            {
                // Records left without a name after the read are skipped. Their slots in the new
                // `tInfo` array keep default values.
                if (aCHInfo[k].CHName == null)
                {
                    continue;
                }
                InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].ATSCForm[this.SelectedTunerIndex].tInfo[k] = aCHInfo[k];
            }
            // Restores the tuner on the UI thread: it enables the form and switches to channel 0.
            // It also resizes the view and re-registers the EPG callback. EPG, which the tick
            // handler turned off, is turned back on. Finally it calls `Mute(-1)`, rebuilds the
            // list and re-enables the wizard controls, with `isFinishThread` set last.
            this.Dispatcher.Invoke(new Action(delegate
            {
                InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].ATSCForm[this.SelectedTunerIndex].Enabled = true;
                InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].ATSCForm[this.SelectedTunerIndex].SwitchChannel(0);
                InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].ATSCForm[this.SelectedTunerIndex].atsctv.resize();
                InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].ATSCForm[this.SelectedTunerIndex].ReregistryEPGCallback();
                InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].ATSCForm[this.SelectedTunerIndex].atsctv.setEPGStatus(true);
                InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].ATSCForm[this.SelectedTunerIndex].Mute(-1);
                InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].ATSCForm[this.SelectedTunerIndex].SetChannelList();
                this.isScan = false;
                this.btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Scan", "Scan");
                this.btDefaultTable.IsEnabled = true;
                this.btCountryBack.IsEnabled = true;
                this.cbAntenna.IsEnabled = true;
                this.cb8VSB.IsEnabled = true;
                this.cbQAMSTD.IsEnabled = true;
                this.cbQAMHRC.IsEnabled = true;
                this.cbQAMIRC.IsEnabled = true;
                this.btApply.IsEnabled = true;
                this.isFinishThread = true;
            }), DispatcherPriority.ApplicationIdle, new object[0]);
        }

        /// <summary>
        /// Polls until the selected tuner has an `atsctv` object, then disables itself and starts
        /// the ATSC scan once. No result array is allocated here, because this scan saves channels
        /// to a file as it goes.
        /// </summary>
        private void CheckT_timer_Tick(object sender, EventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[this.cbDevice.SelectedIndex].ATSCForm[this.SelectedTunerIndex].atsctv != null)
            {
                this.CheckT_timer.IsEnabled = false;
                InitWindow.MainPanel.DeviceNow[this.cbDevice.SelectedIndex].ATSCForm[this.SelectedTunerIndex].Enabled = false;
                InitWindow.MainPanel.DeviceNow[this.cbDevice.SelectedIndex].ATSCForm[this.SelectedTunerIndex].Mute(1);
                this.scanch = 0;
                this.scandcount = 0;
                this.lbChannelCount.Content = string.Empty;
                this.lbChannelCount.Visibility = System.Windows.Visibility.Visible;
                // EPG is turned off before the scan thread starts, and is only turned back on in
                // the thread's final block.
                InitWindow.MainPanel.DeviceNow[this.cbDevice.SelectedIndex].ATSCForm[this.SelectedTunerIndex].atsctv.setEPGStatus(false);
                Thread thread = new Thread(new ThreadStart(this.TScanThread));
                thread.Start();
                this.ScanTime = DateTime.Now;
                this.lbScanTime.Visibility = System.Windows.Visibility.Visible;
                this.pbScan.Visibility = System.Windows.Visibility.Visible;
                this.pbScan.Maximum = this.iTfreqtable.Length;
                this.pbScan.Value = 0.0;
                this.tbScanResult.Text = string.Empty;
                this.tbScanResult.Visibility = System.Windows.Visibility.Visible;
                this.lbScanTime.Content = "00:00:00 / 00:00:00";
            }
        }
    }
}
