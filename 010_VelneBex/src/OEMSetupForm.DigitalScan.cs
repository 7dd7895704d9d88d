/*
 * Runs a digital channel scan for the selected device and tuner on a background thread, then turns
 * the results into the tuner's channel list. A timer tick on the UI thread waits until the tuner's
 * digitalTV object exists, resets the scan counters and starts DScanThread. The thread walks
 * iDfreqtable; for some frequencies it steps through each PLP ID first. It tests for signal lock,
 * reads the programs, writes each kept program to a temporary channel file and marshals every UI
 * update through the Dispatcher. When the loop ends, the temporary file replaces the main channel
 * file. That file is then read back to fill dInfo and the segment index arrays, and the controls
 * are re-enabled.
 */
namespace VelneBex
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using Application = System.Windows.Forms.Application;

    public partial class OEMSetupForm : System.Windows.Window
    {
        /// <summary>
        /// Worker-thread body of the scan. It reads and advances the shared fields scanch,
        /// scandcount and iDfreqtableList, and it stops at the next pass once isScan is cleared.
        /// After the loop it commits whatever was found, so a cancelled scan still replaces the
        /// channel file with its partial results. It sets isFinishThread and clears isScan as its
        /// last UI step.
        /// </summary>
        private void DScanThread()
        {
            this.isFinishThread = false;
            ChannelConfig.DVBTCHInfo tempinfo = new ChannelConfig.DVBTCHInfo();
            // These three arrays get ten slots per table entry and are indexed by iDfreqtableList,
            // which advances once for each pass whose programs are read, whether or not any
            // program is kept.
            this.iDfreqoneseqCount = new int[this.iDfreqtable.Length * 10];
            this.iDfreqfullseqCount = new int[this.iDfreqtable.Length * 10];
            this.iDfreqtableNumber = new int[this.iDfreqtable.Length * 10];
            this.iDfreqtableList = 0;
            int offect = 0;
            string tempstring = string.Empty;
            // For country code 0x51 the preview panel is hidden for the whole scan and shown again
            // in the final UI block.
            if (InitWindow.MainPanel.CountryCode == 0x51)
            {
                base.Dispatcher.Invoke(new Action(delegate {
                    InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].HidePreviewPanel(true);
                }), DispatcherPriority.ApplicationIdle, new object[0]);
            }
            // PLPIndex is -1 when a frequency is not being stepped through PLP IDs, and otherwise
            // holds the PLP ID being scanned. PLPCount is refreshed from the driver on every pass.
            int PLPIndex = -1;
            int hr = -1;
            int PLPCount = -1;
            // scanch is not advanced on every pass. It stays put while the PLP IDs of one
            // frequency are being visited, so one frequency can take several passes.
            while (this.scanch < this.iDfreqtable.Length)
            {
                if (this.isScan == false)
                {
                    break;
                }
                // While stepping through PLP IDs, the tuner is first set to 0x1e240 and given the
                // PLP ID, then retuned to the real frequency below. The first pass at a frequency
                // uses PLP ID 0x100 instead.
                if (PLPIndex != -1)
                {
                    InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].digitalTV.setFrequency(0x1e240);
                    InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].digitalTV.setPLPID(PLPIndex);
                }
                else
                {
                    InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].digitalTV.setPLPID(0x100);
                }
                InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].digitalTV.setFrequency(this.iDfreqtable[this.scanch][0]);
                InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].digitalTV.setBandwidth(this.iDfreqtable[this.scanch][1]);
                // The PLP count is read right after tuning. It drives both the first-pass restart
                // below and the advance logic at the end of the loop.
                hr = InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].digitalTV.getPLPIDCount(ref PLPCount);
                TalviVelUtility.Utility.OutputDebugMessage("hr: " + hr.ToString() + " PlP ID Count : " + PLPCount.ToString());
                // On the first pass at a frequency that reports more than one PLP, PLPIndex
                // becomes 0 and the pass restarts without a lock test. The same frequency is then
                // scanned again with PLP 0, then 1, and so on.
                if ((PLPCount > 1) && (PLPIndex == -1))
                {
                    PLPIndex++;
                    continue;
                }
                // Settle time is built from DVBTScanInterval sleeps, each followed by
                // Application.DoEvents. Three intervals are spent here and three more in each
                // device branch. The EMPIA BCAS path adds six more, so the wait is 6 intervals, or
                // 12 on that path.
                Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
                Application.DoEvents();
                Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
                Application.DoEvents();
                Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
                Application.DoEvents();
                bool isLock = false;
                offect = 0;
                // Lock is read differently per device type. Non-Realtek devices use
                // getSignalLocked, or getSignalStatistics when isEMPIABCAS is set. Realtek devices
                // use getSignalStatistics, or, for 1Seq devices, signal presence stands in for
                // lock.
                if (!InitWindow.MainPanel.DeviceIs[this.SelectedDeviceIndex].IsRealtek)
                {
                    Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
                    Application.DoEvents();
                    Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
                    Application.DoEvents();
                    Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
                    Application.DoEvents();
                    if (!InitWindow.MainPanel.isEMPIABCAS)
                    {
                        InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].digitalTV.getSignalLocked(ref isLock);
                    }
                    else
                    {
                        Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
                        Application.DoEvents();
                        Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
                        Application.DoEvents();
                        Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
                        Application.DoEvents();
                        Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
                        Application.DoEvents();
                        Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
                        Application.DoEvents();
                        Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
                        Application.DoEvents();
                        int curADB2Vsb = 0;
                        int curadb = 0;
                        bool present = false;
                        InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].digitalTV.getSignalStatistics(ref curADB2Vsb, ref curadb, ref present, ref isLock);
                    }
                }
                else
                {
                    int strength = 0;
                    int quality = 0;
                    bool present = false;
                    Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
                    Application.DoEvents();
                    Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
                    Application.DoEvents();
                    Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
                    Application.DoEvents();
                    // On a Realtek 1Seq device only getSignalPresent is queried, and its result is
                    // copied into isLock.
                    if (!InitWindow.MainPanel.DeviceIs[this.SelectedDeviceIndex].is1Seq)
                    {
                        InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].digitalTV.getSignalStatistics(ref strength, ref quality, ref present, ref isLock);
                    }
                    else
                    {
                        InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].digitalTV.getSignalPresent(ref present);
                        isLock = present;
                    }
                }
                // Debug bit 1 shows the tested frequency and its lock state in lbScanResult. The
                // offset retries below append their own results to the same label.
                if ((InitWindow.MainPanel.Debug & 1) == 1)
                {
                    base.Dispatcher.Invoke(new Action(delegate {
                        this.lbScanResult.Content = this.iDfreqtable[this.scanch][0] + (isLock ? " Locked" : " !Lock");
                    }), DispatcherPriority.ApplicationIdle, new object[0]);
                }
                Application.DoEvents();
                // When lock is required and DOffset is non-zero, an unlocked frequency (except on
                // ExtraDev devices) is retried at frequency minus DOffset and then at frequency
                // plus DOffset. Each retry waits one interval. offect keeps the last offset tried;
                // this is the offset that locked if a program is stored below.
                if (((!isLock && InitWindow.MainPanel.CheckLock) && (InitWindow.MainPanel.DOffset != 0)) && !InitWindow.MainPanel.DevInformation[this.SelectedDeviceIndex].ExtraDev)
                {
                    offect = -InitWindow.MainPanel.DOffset;
                    InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].digitalTV.setFrequency(this.iDfreqtable[this.scanch][0] + offect);
                    InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].digitalTV.setBandwidth(this.iDfreqtable[this.scanch][1]);
                    Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
                    InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].digitalTV.getSignalLocked(ref isLock);
                    if ((InitWindow.MainPanel.Debug & 1) == 1)
                    {
                        base.Dispatcher.Invoke(new Action(delegate {
                            object[] objArray2 = new object[] { this.lbScanResult.Content, " ", this.iDfreqtable[this.scanch][0] + offect, isLock ? " Locked" : " !Lock" };
                            this.lbScanResult.Content = string.Concat(objArray2);
                        }), DispatcherPriority.ApplicationIdle, new object[0]);
                    }
                    Application.DoEvents();
                    // The upward offset is tried only if the downward one also failed to lock.
                    if (!isLock)
                    {
                        offect = InitWindow.MainPanel.DOffset;
                        InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].digitalTV.setFrequency(this.iDfreqtable[this.scanch][0] + offect);
                        InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].digitalTV.setBandwidth(this.iDfreqtable[this.scanch][1]);
                        Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
                        InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].digitalTV.getSignalLocked(ref isLock);
                        if ((InitWindow.MainPanel.Debug & 1) == 1)
                        {
                            base.Dispatcher.Invoke(new Action(delegate {
                                object[] objArray2 = new object[] { this.lbScanResult.Content, " ", this.iDfreqtable[this.scanch][0] + offect, isLock ? " Locked" : " !Lock" };
                                this.lbScanResult.Content = string.Concat(objArray2);
                            }), DispatcherPriority.ApplicationIdle, new object[0]);
                        }
                        Application.DoEvents();
                    }
                }
                // The progress bar counts frequencies. During PLP passes it shows the same value
                // several times, because scanch has not moved.
                base.Dispatcher.Invoke(new Action(delegate {
                    this.pbScan.Value = this.scanch + 1;
                }), DispatcherPriority.ApplicationIdle, new object[0]);
                // ScanTime is assigned on the UI thread only after this thread has been started,
                // so an early read can give a span of zero or less. Such a span is clamped to
                // zero.
                this.PassTime = DateTime.Now.Subtract(this.ScanTime);
                if (0.0 >= this.PassTime.TotalSeconds)
                {
                    this.PassTime = TimeSpan.Parse("0:0:0");
                }
                // Programs are read when the signal locked, when lock checking is off, or for
                // ExtraDev devices. In the latter two cases an unlocked frequency is still
                // searched.
                if (isLock || !InitWindow.MainPanel.CheckLock || InitWindow.MainPanel.DevInformation[this.SelectedDeviceIndex].ExtraDev)
                {
                    // researchProgram fills pProgramInfo for the currently tuned frequency. The
                    // list is cleared first so that programs from earlier passes are not counted
                    // again.
                    this.pProgramInfo.Clear();
                    InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].digitalTV.researchProgram(this.pProgramInfo);
                    this.iDfreqtableNumber[this.iDfreqtableList] = this.iDfreqtable[this.scanch][0];
                    this.iDfreqoneseqCount[this.iDfreqtableList] = 0;
                    this.iDfreqfullseqCount[this.iDfreqtableList] = 0;
                    for (int j = 0; j < this.pProgramInfo.Count; j++)
                    {
                        tempstring = string.Empty;
                        // The skip-test checkbox is read on the UI thread for each program, so
                        // changing it during the scan takes effect from the next program on.
                        base.Dispatcher.Invoke(new Action(delegate {
                            bool? isChecked = this.cbSkipTestChannel.IsChecked;
                            if (isChecked.GetValueOrDefault() && isChecked.HasValue)
                            {
                                this.skiptest = true;
                            }
                            else
                            {
                                this.skiptest = false;
                            }
                        }), DispatcherPriority.ApplicationIdle, new object[0]);
                        // A program is kept if it has at least one audio stream or a non-zero
                        // video PID. When skip-test is off, every program is kept.
                        if (((this.pProgramInfo[j].Audio.Count != 0) || (this.pProgramInfo[j].Video.PID != 0)) || !this.skiptest)
                        {
                            if (InitWindow.MainPanel.CountryCode == 0x51)
                            {
                                // For country 0x51, a program after the first that has the same
                                // video PID and subtitle PID as program 0 is skipped.
                                if (((j > 0) && (this.pProgramInfo[0].Video.PID == this.pProgramInfo[j].Video.PID)) && (this.pProgramInfo[0].SubtitlePID == this.pProgramInfo[j].SubtitlePID))
                                {
                                    continue;
                                }
                                TalviVelUtility.Utility.OutputDebugMessage("LCN = " + this.pProgramInfo[j].LCN.ToString() + ", length= " + this.pProgramInfo.Count.ToString() + ", j= " + j.ToString());
                                // For country 0x51, PMT PIDs 0x1fc8 through 0x1fcf mark a record
                                // as "1-seg" and count it in iDfreqoneseqCount. Every other PMT
                                // PID is marked "full" and counted in iDfreqfullseqCount. CHNum
                                // and LCN take the program's LCN, or program 0's LCN when the
                                // program's own LCN is 0.
                                if ((((this.pProgramInfo[j].PMTPID == 0x1fc8) || (this.pProgramInfo[j].PMTPID == 0x1fc9)) || ((this.pProgramInfo[j].PMTPID == 0x1fca) || (this.pProgramInfo[j].PMTPID == 0x1fcb))) || (((this.pProgramInfo[j].PMTPID == 0x1fcc) || (this.pProgramInfo[j].PMTPID == 0x1fcd)) || ((this.pProgramInfo[j].PMTPID == 0x1fce) || (this.pProgramInfo[j].PMTPID == 0x1fcf))))
                                {
                                    tempinfo.IndexNum = this.scandcount;
                                    if (this.pProgramInfo[j].LCN == 0)
                                    {
                                        tempinfo.CHNum = this.pProgramInfo[0].LCN;
                                        tempinfo.LCN = this.pProgramInfo[0].LCN;
                                    }
                                    else
                                    {
                                        tempinfo.CHNum = this.pProgramInfo[j].LCN;
                                        tempinfo.LCN = this.pProgramInfo[j].LCN;
                                    }
                                    tempinfo.Bandwidth = this.iDfreqtable[this.scanch][1];
                                    tempinfo.Frequency = this.iDfreqtable[this.scanch][0] + offect;
                                    tempinfo.CHDescript = "1-seg";
                                    this.iDfreqoneseqCount[this.iDfreqtableList]++;
                                }
                                else
                                {
                                    tempinfo.IndexNum = this.scandcount;
                                    if (this.pProgramInfo[j].LCN == 0)
                                    {
                                        tempinfo.CHNum = this.pProgramInfo[0].LCN;
                                        tempinfo.LCN = this.pProgramInfo[0].LCN;
                                    }
                                    else
                                    {
                                        tempinfo.CHNum = this.pProgramInfo[j].LCN;
                                        tempinfo.LCN = this.pProgramInfo[j].LCN;
                                    }
                                    tempinfo.Bandwidth = this.iDfreqtable[this.scanch][1];
                                    tempinfo.Frequency = this.iDfreqtable[this.scanch][0] + offect;
                                    tempinfo.CHDescript = "full";
                                    this.iDfreqfullseqCount[this.iDfreqtableList]++;
                                }
                            }
                            else
                            {
                                // Outside country 0x51, channels are numbered in the order found:
                                // CHNum is scandcount + 1, so the third stored channel gets 3. The
                                // PLP ID stored is the PLPIndex being scanned, or 0x100 when the
                                // frequency has no PLP loop.
                                tempinfo.IndexNum = this.scandcount;
                                tempinfo.CHNum = this.scandcount + 1;
                                tempinfo.Bandwidth = this.iDfreqtable[this.scanch][1];
                                tempinfo.Frequency = this.iDfreqtable[this.scanch][0] + offect;
                                // tempinfo is one variable reused for every stored program. Any
                                // field a branch does not assign keeps the value from the previous
                                // record, for example PlpID in the 0x51 branch or IsRadio and
                                // IsScrambled when CHState has fewer than two entries.
                                if (PLPIndex != -1)
                                {
                                    tempinfo.PlpID = PLPIndex;
                                }
                                else
                                {
                                    tempinfo.PlpID = 0x100L;
                                }
                            }
                            // When a code page is configured, the names are encoded with that code
                            // page and then converted back to Unicode. A Codepage of -1 uses the
                            // driver strings as they are.
                            if (InitWindow.MainPanel.Codepage != -1)
                            {
                                Encoding unicode = Encoding.Unicode;
                                Encoding encoding = Encoding.GetEncoding(InitWindow.MainPanel.Codepage);
                                byte[] bytes;
                                // For DMB_TH sources, CHName2nd is used only when the UI language
                                // is "Chinese(Traditional)" and the name is non-empty. Otherwise
                                // CHName is used. The source type is read from FocusDeviceID, not
                                // SelectedDeviceIndex.
                                if (InitWindow.MainPanel.DeviceIs[InitWindow.MainPanel.FocusDeviceID].dSourceType == PanelForm.DigitalSourceType.DMB_TH)
                                {
                                    if (InitWindow.MainPanel.Language != "Chinese(Traditional)")
                                    {
                                        bytes = encoding.GetBytes(this.pProgramInfo[j].CHName);
                                    }
                                    else if (this.pProgramInfo[j].CHName2nd != string.Empty)
                                    {
                                        bytes = encoding.GetBytes(this.pProgramInfo[j].CHName2nd);
                                    }
                                    else
                                    {
                                        bytes = encoding.GetBytes(this.pProgramInfo[j].CHName);
                                    }
                                }
                                else
                                {
                                    bytes = encoding.GetBytes(this.pProgramInfo[j].CHName);
                                }
                                // With code page 0x4e3, each byte that is not 0x20, not in
                                // 0x30–0x39, and not 70 or 0x4d is raised by 0x10. The inner loop
                                // does this with sixteen single increments, which wrap past 0xff
                                // the same way a byte addition would.
                                if (InitWindow.MainPanel.Codepage == 0x4e3)
                                {
                                    for (int jj = 0; jj < bytes.Length; jj++)
                                    {
                                        if (bytes[jj] != 0x20)
                                        {
                                            if ((((bytes[jj] < 0x30) || (bytes[jj] > 0x39)) && (bytes[jj] != 70)) && (bytes[jj] != 0x4d))
                                            {
                                                for (int i = 0; i < 0x10; i++)
                                                {
                                                    bytes[jj]++;
                                                }
                                            }
                                        }
                                    }
                                }
                                byte[] resultData = Encoding.Convert(encoding, unicode, bytes);
                                string re = unicode.GetString(resultData);
                                // If the converted name is empty, a localized "Channel" string
                                // plus scandcount + 1 is used, for example "Channel 5" for the
                                // fifth stored channel.
                                if (re == string.Empty)
                                {
                                    tempinfo.CHName = TalviVelUtility.Utility.GetLanuageString("Channel", "Channel") + " " + (this.scandcount + 1).ToString();
                                }
                                else
                                {
                                    tempinfo.CHName = re;
                                }
                                // The provider name prefers ProviderName2nd for DMB_TH sources
                                // whenever it is non-empty, whatever the UI language. This differs
                                // from the language test used for the channel name.
                                if (InitWindow.MainPanel.DeviceIs[InitWindow.MainPanel.FocusDeviceID].dSourceType == PanelForm.DigitalSourceType.DMB_TH)
                                {
                                    if (this.pProgramInfo[j].ProviderName2nd == string.Empty)
                                    {
                                        bytes = encoding.GetBytes(this.pProgramInfo[j].ProviderName);
                                    }
                                    else
                                    {
                                        bytes = encoding.GetBytes(this.pProgramInfo[j].ProviderName2nd);
                                    }
                                }
                                else
                                {
                                    bytes = encoding.GetBytes(this.pProgramInfo[j].ProviderName);
                                }
                                resultData = Encoding.Convert(encoding, unicode, bytes);
                                re = unicode.GetString(resultData);
                                tempinfo.ProviderName = re;
                            }
                            else
                            {
                                // Without a code page, an empty CHName gets the same localized
                                // "Channel N" fallback, and ProviderName is copied unchanged.
                                if (this.pProgramInfo[j].CHName == string.Empty)
                                {
                                    tempinfo.CHName = TalviVelUtility.Utility.GetLanuageString("Channel", "Channel") + " " + (this.scandcount + 1).ToString();
                                }
                                else
                                {
                                    tempinfo.CHName = this.pProgramInfo[j].CHName;
                                }
                                tempinfo.ProviderName = this.pProgramInfo[j].ProviderName;
                            }
                            tempinfo.ServiceID = this.pProgramInfo[j].ServiceID;
                            tempinfo.PMTPID = this.pProgramInfo[j].PMTPID;
                            tempinfo.VideoPID = this.pProgramInfo[j].Video.PID;
                            tempinfo.VideoType = this.pProgramInfo[j].Video.Type;
                            tempinfo.TeletextPID = this.pProgramInfo[j].TeletextPID;
                            tempinfo.SubtitlePID = this.pProgramInfo[j].SubtitlePID;
                            tempinfo.KeepRatioType = 1;
                            if (this.pProgramInfo[j].CHState.Count > 1)
                            {
                                tempinfo.IsRadio = this.pProgramInfo[j].CHState[0];
                                tempinfo.IsScrambled = this.pProgramInfo[j].CHState[1];
                            }
                            // Every record gets fresh ten-slot audio arrays. Streams past the
                            // tenth are dropped, and TotalAudioCount is capped to match; 12
                            // streams give a count of 10.
                            tempinfo.AudioPID = new long[10];
                            tempinfo.AudioDescript = new string[10];
                            tempinfo.AudioType = new int[10];
                            for (int i = 0; i < this.pProgramInfo[j].Audio.Count && i < tempinfo.AudioPID.Length; i++)
                            {
                                tempinfo.AudioPID[i] = this.pProgramInfo[j].Audio[i].PID;
                                tempinfo.AudioType[i] = this.pProgramInfo[j].Audio[i].Type;
                                tempinfo.AudioDescript[i] = this.pProgramInfo[j].Audio[i].Descript;
                            }
                            tempinfo.TotalAudioCount = Math.Min(this.pProgramInfo[j].Audio.Count, tempinfo.AudioPID.Length);
                            tempstring = tempstring + tempinfo.CHName;
                            // With debug bit 1, the log line also gets the base frequency, the
                            // offset and the PLP index.
                            if ((InitWindow.MainPanel.Debug & 1) == 1)
                            {
                                object[] objArray3 = new object[] { tempstring, " ", this.iDfreqtable[this.scanch][0], " ", offect, " ", PLPIndex };
                                tempstring = string.Concat(objArray3);
                            }
                            tempstring = tempstring + Environment.NewLine;
                            // When the result box holds 62 (0x3e) characters or more, only its
                            // last 62 are kept before the new name is appended. Names longer than
                            // 30 (0x1e) characters are cut to 30 and followed by "...".
                            base.Dispatcher.Invoke(new Action(delegate {
                                if (this.tbScanResult.Text.Length >= 0x3e)
                                {
                                    this.tbScanResult.Text = this.tbScanResult.Text.Remove(0, this.tbScanResult.Text.Length - 0x3e);
                                }
                                if (tempinfo.CHName.Length > 0x1e)
                                {
                                    string item = tempinfo.CHName.Remove(0x1e);
                                    this.tbScanResult.Text = this.tbScanResult.Text + item + "...";
                                }
                                else
                                {
                                    this.tbScanResult.Text = this.tbScanResult.Text + tempinfo.CHName;
                                }
                                // The grid row has twelve columns in this order. Only the first
                                // audio PID and audio type are shown.
                                List<string> strings1 = new List<string> { tempinfo.IndexNum.ToString(), tempinfo.CHName, tempinfo.Frequency.ToString(), tempinfo.Bandwidth.ToString(), tempinfo.TotalAudioCount.ToString(), tempinfo.VideoPID.ToString(), tempinfo.VideoType.ToString(), tempinfo.AudioPID[0].ToString(), tempinfo.AudioType[0].ToString(), tempinfo.PMTPID.ToString(), tempinfo.ProviderName, tempinfo.ServiceID.ToString() };
                                List<string> dRow = strings1;
                                this.DScanDataSet.DScan.Rows.Add(dRow.ToArray());
                            }), DispatcherPriority.ApplicationIdle, new object[0]);
                            try
                            {
                                // Each kept program is written to Digital_temp.ini as soon as it
                                // is found. A write failure is only logged, and the program is
                                // still counted below.
                                ChannelConfig.chConfig tempConfig = new ChannelConfig.chConfig(Application.StartupPath);
                                tempConfig.setRecord(InitWindow.SettingFolder, @"\ChannelTable\Digital_temp.ini", false, tempinfo);
                            }
                            catch (Exception e)
                            {
                                InitWindow.MainPanel.WriteErrorMessage("SaveSettingToFile error: " + e.Message);
                            }
                            // scandcount counts every kept program. After the loop it sets the
                            // size of the list read back from Digital.ini.
                            this.scandcount++;
                            base.Dispatcher.Invoke(new Action(delegate {
                                this.lbChannelCount.Content = this.scandcount.ToString() + " " + TalviVelUtility.Utility.GetLanuageString("Channel", "Channel");
                            }), DispatcherPriority.ApplicationIdle, new object[0]);
                        }
                    }
                    // The slot counter advances only on passes whose programs were read.
                    this.iDfreqtableList++;
                }
                try
                {
                    // Remaining time is estimated from the average time per frequency so far. For
                    // example, 30 s elapsed with scanch 2 out of 10 entries gives 30 / 3 × 7 + 30
                    // = 100 s in total.
                    int allsec = Convert.ToInt32(((this.PassTime.TotalSeconds / (this.scanch + 1)) * (this.iDfreqtable.Length - this.scanch - 1)) + this.PassTime.TotalSeconds);
                    int min1 = 0;
                    int min2 = 0;
                    int hour1 = 0;
                    int hour2 = 0;
                    int sec1 = 0;
                    int sec2 = 0;
                    // Splits the total seconds into single digits. For allsec 754: sec2 4, sec1
                    // (750 % 60) / 10 = 3, min2 12 % 10 = 2, min1 1, hour2 and hour1 0.
                    sec2 = allsec % 10;
                    sec1 = ((allsec - sec2) % 60) / 10;
                    min2 = (allsec / 60) % 10;
                    min1 = ((allsec / 60) / 10) % 10;
                    hour2 = (allsec / 0xe10) / 10;
                    hour1 = ((allsec / 0xe10) / 10) / 10;
                    base.Dispatcher.Invoke(new Action(delegate {
                        // Above six seconds the digit labels are filled in. Otherwise the first
                        // labels show localized "Last" and "Time" text. The minute labels are set
                        // in both cases.
                        if (allsec > 6)
                        {
                            this.lbScanResult.Content = hour1.ToString();
                            this.lbScanResult2.Content = hour2.ToString();
                            this.lbScanResult3.Content = ":";
                            this.lbScanResult6.Content = sec1.ToString();
                            this.lbScanResult7.Content = sec2.ToString();
                        }
                        else
                        {
                            this.lbScanResult.Content = TalviVelUtility.Utility.GetLanuageString("Last", "Last") + " ";
                            this.lbScanResult2.Content = string.Empty;
                            this.lbScanResult3.Content = TalviVelUtility.Utility.GetLanuageString("Time", "Time") + " ";
                            this.lbScanResult6.Content = string.Empty;
                            this.lbScanResult7.Content = string.Empty;
                        }
                        this.lbScanResult4.Content = min1.ToString();
                        this.lbScanResult5.Content = min2.ToString();
                    }), DispatcherPriority.ApplicationIdle, new object[0]);
                    Application.DoEvents();
                }
                catch (Exception e)
                {
                    InitWindow.MainPanel.WriteErrorMessage("scan time: " + e.Message);
                }
                // With at most one PLP, the next frequency follows. Otherwise the next PLP ID is
                // scanned, and after the last one PLPIndex returns to -1 and scanch advances. With
                // three PLPs, the passes at a frequency use -1 (restart), 0, 1 and 2.
                if (PLPCount <= 1)
                {
                    this.scanch++;
                    continue;
                }
                if (++PLPIndex >= PLPCount)
                {
                    PLPIndex = -1;
                    this.scanch++;
                }
            }
            // The time label shows the elapsed time plus one second on both sides, and PassTime is
            // then reset to zero for the next scan.
            base.Dispatcher.Invoke(new Action(delegate {
                this.PassTime += TimeSpan.Parse("0:0:1");
                this.lbScanTime.Content = this.PassTime.ToString() + " / " + this.PassTime.ToString();
                this.PassTime = TimeSpan.Parse("0");
                this.pbScan.Visibility = Visibility.Hidden;
                this.lbScanTime.Visibility = Visibility.Hidden;
            }), DispatcherPriority.ApplicationIdle, new object[0]);
            ChannelConfig.chConfig mainConfig = new ChannelConfig.chConfig(Application.StartupPath);
            base.Dispatcher.Invoke(new Action(delegate {
                this.lbChannelCount.Content = this.lbChannelCount.Content + "  " + TalviVelUtility.Utility.GetLanuageString("ScanOver", "Scan Over");
            }), DispatcherPriority.ApplicationIdle, new object[0]);
            // If any program was stored, the temporary file replaces Digital.ini and is deleted.
            // If none was stored, Digital.ini is deleted and the channel text on the main panel
            // and the tuner form is cleared.
            if (File.Exists(InitWindow.SettingFolder + @"\ChannelTable\Digital_temp.ini"))
            {
                File.Copy(InitWindow.SettingFolder + @"\ChannelTable\Digital_temp.ini", InitWindow.SettingFolder + @"\ChannelTable\Digital.ini", true);
                File.Delete(InitWindow.SettingFolder + @"\ChannelTable\Digital_temp.ini");
            }
            else
            {
                File.Delete(InitWindow.SettingFolder + @"\ChannelTable\Digital.ini");
                base.Dispatcher.Invoke(new Action(delegate {
                    InitWindow.MainPanel.lbChannel.Text = string.Empty;
                    InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].ChannelMessage = string.Empty;
                }), DispatcherPriority.ApplicationIdle, new object[0]);
            }
            // The read-back list has one entry per stored program, each given ten-slot audio
            // arrays, and is filled from Digital.ini. For country 0x51, SwitchChannel is called
            // with the list and the file is read again afterward.
            int size = this.scandcount;
            ChannelConfig.DVBTCHInfo[] tVList = new ChannelConfig.DVBTCHInfo[size];
            for (int i = 0; i < size; i++)
            {
                tVList[i].AudioPID = new long[10];
                tVList[i].AudioDescript = new string[10];
                tVList[i].AudioType = new int[10];
            }
            mainConfig.getRecordbyFilename(InitWindow.SettingFolder, @"\ChannelTable\Digital.ini", ref tVList);
            if (InitWindow.MainPanel.CountryCode == 0x51)
            {
                this.SwitchChannel(tVList);
                mainConfig.getRecordbyFilename(InitWindow.SettingFolder, @"\ChannelTable\Digital.ini", ref tVList);
            }
            // ChannelNow -1 leaves the tuner with no current channel until SwitchChannel(0) runs
            // below. dInfo and the four segment arrays are rebuilt at scandcount length.
            InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].ChannelNow = -1;
            InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].dInfo = new ChannelConfig.DVBTCHInfo[size];
            InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].oneseq = new int[size];
            InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].fullseq = new int[size];
            InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].oneseqSubChannel = new int[size];
            InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].fullseqSubChannel = new int[size];
            int oneseqcount = 0;
            int fullseqcount = 0;
            for (int i = 0; i < size; i++)
            {
                // Entries left with a null CHName after reading the file are skipped, and their
                // dInfo slots keep their default value.
                if (tVList[i].CHName != null)
                {
                    InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].dInfo[i] = tVList[i];
                    // For country 0x51, oneseq and fullseq collect the dInfo indexes of "1-seg"
                    // and "full" records in order, and the SubChannel arrays hold each record's
                    // CHNum. Only the first oneseqcount or fullseqcount slots are filled.
                    if (InitWindow.MainPanel.CountryCode == 0x51)
                    {
                        if (tVList[i].CHDescript == "1-seg")
                        {
                            InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].oneseq[oneseqcount] = i;
                            InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].oneseqSubChannel[oneseqcount] = tVList[i].CHNum;
                            oneseqcount++;
                        }
                        else if (tVList[i].CHDescript == "full")
                        {
                            InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].fullseq[fullseqcount] = i;
                            InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].fullseqSubChannel[fullseqcount] = tVList[i].CHNum;
                            fullseqcount++;
                        }
                    }
                }
            }
            // Runs on the UI thread and undoes the start-of-scan changes: it re-enables the tuner
            // form, turns EPG back on, and calls Mute(-1) after the Mute(1) at the start. For
            // country 0x51 it also clears isStopCheckISDBTPARSER and shows the preview panel.
            base.Dispatcher.Invoke(new Action(delegate {
                InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].Enabled = true;
                if ((InitWindow.MainPanel.CountryCode == 0x51) && !InitWindow.MainPanel.DeviceIs[this.SelectedDeviceIndex].is1Seq)
                {
                    InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].Segmantchange(true);
                }
                // The tuner switches to the first channel of the new list, and its EPG callback
                // and channel list are refreshed.
                InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].SwitchChannel(0);
                InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].ReregistryEPGCallback();
                InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].digitalTV.setEPGStatus(true);
                InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].Mute(-1);
                InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].SetChannelList();
                this.EnableTab();
                this.ButtonPanel.IsEnabled = true;
                this.btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Scan", "Scan");
                this.btDefaultTable.IsEnabled = true;
                this.btCountryBack.IsEnabled = true;
                if (InitWindow.MainPanel.CountryCode == 0x51)
                {
                    this.btCityBack.IsEnabled = true;
                    InitWindow.isStopCheckISDBTPARSER = false;
                    InitWindow.MainPanel.DeviceNow[this.SelectedDeviceIndex].DTVForm[this.SelectedTunerIndex].HidePreviewPanel(false);
                }
                this.cbCountry.IsEnabled = true;
                this.cbCheckLock.IsEnabled = true;
                this.cbSkipTestChannel.IsEnabled = true;
                this.cbSkipScramble.IsEnabled = true;
                this.isFinishThread = true;
                this.isScan = false;
            }), DispatcherPriority.ApplicationIdle, new object[0]);
        }

        /// <summary>
        /// Timer handler that starts a scan once the tuner's digitalTV object exists. While it is
        /// null, each tick does nothing, so the timer keeps polling. Once it exists, the timer is
        /// turned off, so the scan starts once.
        /// </summary>
        private void CheckD_timer_Tick(object sender, EventArgs e)
        {
            // The device is chosen here by cbDevice.SelectedIndex, while the scan thread uses
            // SelectedDeviceIndex.
            if (InitWindow.MainPanel.DeviceNow[this.cbDevice.SelectedIndex].DTVForm[this.SelectedTunerIndex].digitalTV != null)
            {
                this.CheckD_timer.IsEnabled = false;
                InitWindow.MainPanel.DeviceNow[this.cbDevice.SelectedIndex].DTVForm[this.SelectedTunerIndex].Enabled = false;
                InitWindow.MainPanel.DeviceNow[this.cbDevice.SelectedIndex].DTVForm[this.SelectedTunerIndex].Mute(1);
                this.scanch = 0;
                this.scandcount = 0;
                this.lbChannelCount.Content = string.Empty;
                this.lbChannelCount.Visibility = Visibility.Visible;
                InitWindow.MainPanel.DeviceNow[this.cbDevice.SelectedIndex].DTVForm[this.SelectedTunerIndex].digitalTV.setEPGStatus(false);
                if (InitWindow.MainPanel.CountryCode == 0x51)
                {
                    InitWindow.isStopCheckISDBTPARSER = true;
                }
                // The counters are reset before the thread starts, so its first pass begins at
                // table entry 0 with no channels counted.
                Thread thread = new Thread(new ThreadStart(this.DScanThread));
                thread.Start();
                // ScanTime is set after Start, so the thread can run its first elapsed-time check
                // before this line.
                this.ScanTime = DateTime.Now;
                this.lbScanTime.Visibility = Visibility.Visible;
                this.pbScan.Visibility = Visibility.Visible;
                // The progress bar maximum equals the number of table entries, matching the scanch
                // + 1 value the thread writes after each pass.
                this.pbScan.Maximum = this.iDfreqtable.Length;
                this.pbScan.Value = 0.0;
                this.tbScanResult.Text = string.Empty;
                this.tbScanResult.Visibility = Visibility.Visible;
                this.lbScanTime.Content = "00:00:00 / 00:00:00";
            }
        }
    }
}
