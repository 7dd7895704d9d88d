/*
 * Runs the DVB-T and FM channel scans of the setup window as chains of timer ticks. For DVB-T,
 * CheckD_timer waits until the selected tuner's digitalTV object exists, resets the scan state and
 * starts DScan_timer. Each DScan_timer tick then tunes one entry of iDfreqtable and searches it
 * for programs, appending each one to Digital_temp.ini. FM works the same way through CheckF_timer
 * and FScan_timer, collecting locked frequencies of iFfreqtable in fInfo. Both chains share scanch
 * (the table index of the next entry), scandcount (channels found so far), ScanTime and PassTime,
 * so a check tick must run before its scan timer.
 */
using System;
using System.Text;
using System.Threading;
using System.IO.Ports;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using ChannelConfig;
using TalviVelUtility;
namespace VelneBex {
    public partial  class SetupSetupForm : Window 
    {
              #region DVBT Scan
        /// <summary>
        /// Scans one iDfreqtable entry per tick, at index scanch: entry [0] is the frequency and
        /// [1] the bandwidth. It tunes the entry, tests for lock (trying the offsets -DOffset and
        /// +DOffset when lock checking is on), and reads the programs. It saves each program and
        /// updates the progress and time labels. After the last entry it replaces Digital.ini with
        /// Digital_temp.ini, reloads the tuner's channel list and enables the controls again.
        /// </summary>
        private void DScan_timer_Tick(object sender, EventArgs e)
        {
            // Despite its name, this holds the frequency offset that was last tuned: 0 for the
            // base frequency, then -DOffset or +DOffset after retries. It is added to the
            // Frequency saved for every program found in this tick.
            int timeout = 0;
            // One record is reused for every program in this tick, so any field the loop does not
            // assign keeps its value from the previous program.
            ChannelConfig.DVBTCHInfo tempDInfo = new ChannelConfig.DVBTCHInfo();
            // Stopping the scan clears IsEnabled, so a tick that is already queued ends here
            // without touching the tuner.
            if (!DScan_timer.IsEnabled)
                return;

            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].digitalTV.setFrequency(iDfreqtable[scanch][0]);
           
            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].digitalTV.setBandwidth(iDfreqtable[scanch][1]);
            // Thread.Sleep takes milliseconds, so the UI thread waits DVBTScanInterval ms after
            // tuning before lock is read.
            System.Threading.Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
           
            bool lock1 = false;
            // Realtek devices report lock through getSignalStatistics. The quality, strength and
            // lock_ever values it returns are not used here.
            if (!InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].IsRealtek)
            {
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].digitalTV.getSignalLocked(ref lock1);
            }
            else
            {
                int quality=0, strength=0;
                bool lock_ever=false ;
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].digitalTV.getSignalStatistics(ref quality, ref strength, ref lock_ever, ref lock1);
            }
           
            // Bit 0 of Debug turns on a live readout of the tuned frequency, bandwidth and lock
            // flag.
            if (((InitWindow.MainPanel.Debug & 0x01) == 0x01))
            {
                tbDebug.Visibility = Visibility.Visible;
                tbDebug.Text = iDfreqtable[scanch][0].ToString() + " B:" + iDfreqtable[scanch][1].ToString() + " L:" + lock1;
            }
            // DoEvents lets queued UI events run inside this tick, and a stop request can disable
            // DScan_timer at this point. That is why IsEnabled is checked again before each later
            // tuner call.
            System.Windows.Forms.Application.DoEvents();
            // not locked: retry with the negative offset
                     
            if (((InitWindow.MainPanel.CheckLock && lock1 == false && InitWindow.MainPanel.DOffset != 0) && (InitWindow.MainPanel.DevInformation[cbDevice.SelectedIndex].ExtraDev == false)))
            {
                if (!DScan_timer.IsEnabled)
                    return;
                // The retries only run with lock checking on, a nonzero DOffset and a device that
                // is not ExtraDev. Example: base 474000 with DOffset 125 tries 473875 first, then
                // 474125.
                timeout = -InitWindow.MainPanel.DOffset;
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].digitalTV.setFrequency(iDfreqtable[scanch][0] + timeout);
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].digitalTV.setBandwidth(iDfreqtable[scanch][1]);
                System.Threading.Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
                
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].digitalTV.getSignalLocked(ref lock1);
               
                if (((InitWindow.MainPanel.Debug & 0x01) == 0x01))
                {
                    tbDebug.Text = (iDfreqtable[scanch][0] + timeout).ToString() + " B:" + iDfreqtable[scanch][1].ToString() + " O:" + timeout.ToString() + " L:" + lock1;
                }
                System.Windows.Forms.Application.DoEvents();
                // If the negative offset locked, this branch is skipped, so timeout stays at
                // -DOffset and that frequency is saved.
                if (!lock1) // retry with the positive offset
                {
                    if (!DScan_timer.IsEnabled)
                        return;
                    timeout = InitWindow.MainPanel.DOffset;
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].digitalTV.setFrequency(iDfreqtable[scanch][0] + timeout);
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].digitalTV.setBandwidth(iDfreqtable[scanch][1]);
                    System.Threading.Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
                    
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].digitalTV.getSignalLocked(ref lock1);
                    
                    if (((InitWindow.MainPanel.Debug & 0x01) == 0x01))
                    {
                        tbDebug.Text = (iDfreqtable[scanch][0] + timeout).ToString() + " B:" + iDfreqtable[scanch][1].ToString() + " O:" + timeout.ToString() + " L:" + lock1;
                    }
                    System.Windows.Forms.Application.DoEvents();
                }
            }
           
            // pbScan.Maximum is set to the table length in CheckD_timer_Tick, so the bar is full
            // after the last entry.
            pbScan.Value = scanch + 1;
           
            PassTime = System.DateTime.Now.Subtract(ScanTime);
            // Keeps elapsed time from going negative, so the remaining-time estimate below never
            // starts below zero.
            if (0 >= PassTime.TotalSeconds)
                PassTime = TimeSpan.Parse("0:0:0");

            // Programs are searched when the signal locked, when lock checking is off (so every
            // entry is searched), or for ExtraDev devices. If both offset retries failed, none of
            // these hold and the entry is skipped.
            if ( lock1==true || InitWindow.MainPanel.CheckLock==false || InitWindow.MainPanel.DevInformation[cbDevice.SelectedIndex].ExtraDev)
            { 
                if (!DScan_timer.IsEnabled)
                    return;
            
                // researchProgram fills pProgramInfo, so the list is cleared first to drop the
                // previous entry's programs.
                pProgramInfo.Clear();
            
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].digitalTV.researchProgram(pProgramInfo);
                
                if (!DScan_timer.IsEnabled)
                    return;
                for (int i = 0; i < pProgramInfo.Count; i++)
                {
                    // A service with no audio tracks and video PID 0 is treated as a test channel
                    // and skipped only while cbSkipTestChannel is checked.
                    if (pProgramInfo[i].Audio.Count == 0 && pProgramInfo[i].Video.PID == 0)
                    {
                        if (cbSkipTestChannel.IsChecked == true)
                            continue;
                    }                  
                    // IndexNum is zero-based and CHNum one-based, both taken from the running
                    // count of the whole scan rather than per frequency.
                    tempDInfo.IndexNum = scandcount;
                    tempDInfo.CHNum = scandcount + 1;
                    tempDInfo.Bandwidth = iDfreqtable[scanch][1];
                    tempDInfo.Frequency = iDfreqtable[scanch][0] + timeout;

                    
                    // A Codepage of -1 means names are taken as they come. Any other value passes
                    // the names through Encoding.GetEncoding(Codepage) first.
                    if (InitWindow.MainPanel.Codepage != -1)
                    {
                        Encoding utf8 = Encoding.Unicode;
                        Encoding targetE = Encoding.GetEncoding(InitWindow.MainPanel.Codepage);
                        byte[] utf8Bytes;
                       
                        // For DMB-TH sources the channel name depends on the UI language:
                        // CHName2nd is used only when Language is "Chinese(Traditional)".
                        if (InitWindow.MainPanel.DeviceIs[InitWindow.MainPanel.FocusDeviceID].dSourceType == PanelForm.DigitalSourceType.DMB_TH)
                        {
                            if (InitWindow.MainPanel.Language != "Chinese(Traditional)")
                            {
                                utf8Bytes = targetE.GetBytes(pProgramInfo[i].CHName);
                               
                            }
                            else
                            {
                                utf8Bytes = targetE.GetBytes(pProgramInfo[i].CHName2nd);
                            }
                        }
                        else
                        {
                            utf8Bytes = targetE.GetBytes(pProgramInfo[i].CHName);
                        }
                       
                        // The name is encoded with the code page, then converted to UTF-16
                        // (Encoding.Unicode, despite the variable name utf8) and decoded.
                        // Characters the code page cannot represent come back as that encoding's
                        // fallback characters.
                        byte[] targetBytes = Encoding.Convert(targetE, utf8, utf8Bytes);
                        string targetS = utf8.GetString(targetBytes);
                       
                        // An empty name gets a localized default made from the running count. For
                        // example, with scandcount 4 it becomes the "Channel" string followed by "
                        // 5".
                        if (targetS == string.Empty)
                        {
                            tempDInfo.CHName = Utility.GetLanuageString("Channel", "Channel") + " " + (scandcount + 1).ToString();
                        }
                        else
                            tempDInfo.CHName = targetS;


                        if (InitWindow.MainPanel.DeviceIs[InitWindow.MainPanel.FocusDeviceID].dSourceType == PanelForm.DigitalSourceType.DMB_TH)
                        {
                            // For DMB-TH the second provider name is preferred whenever it is not
                            // empty. This differs from the channel name, which is chosen by
                            // language.
                            if (pProgramInfo[i].ProviderName2nd == String.Empty)
                            {
                                utf8Bytes = targetE.GetBytes(pProgramInfo[i].ProviderName);
                            }
                            else
                            {
                                utf8Bytes = targetE.GetBytes(pProgramInfo[i].ProviderName2nd);
                            }
                        }
                        else
                        {
                            utf8Bytes = targetE.GetBytes(pProgramInfo[i].ProviderName);
                        }

                        targetBytes = Encoding.Convert(targetE, utf8, utf8Bytes);
                        targetS = utf8.GetString(targetBytes);
                        tempDInfo.ProviderName = targetS;
                    }
                    else
                    {
                        if (pProgramInfo[i].CHName == String.Empty)
                        {
                            tempDInfo.CHName = Utility.GetLanuageString("Channel", "Channel") + " " + (scandcount + 1).ToString();
                        }
                        else
                            tempDInfo.CHName = pProgramInfo[i].CHName;
                        tempDInfo.ProviderName = pProgramInfo[i].ProviderName;
                    }

                    
                    tempDInfo.ServiceID = pProgramInfo[i].ServiceID;
                    tempDInfo.PMTPID = pProgramInfo[i].PMTPID;
                    tempDInfo.VideoPID = pProgramInfo[i].Video.PID;
                    tempDInfo.VideoType = pProgramInfo[i].Video.Type;
                    tempDInfo.TeletextPID = pProgramInfo[i].TeletextPID;
                    tempDInfo.SubtitlePID = pProgramInfo[i].SubtitlePID;
                    tempDInfo.KeepRatioType = 1;
              
                    // IsRadio and IsScrambled are read only when CHState has at least two entries.
                    // Otherwise they keep whatever the reused record held before.
                    if (pProgramInfo[i].CHState.Count > 1)
                    {
                        tempDInfo.IsRadio = pProgramInfo[i].CHState[0];
                        tempDInfo.IsScrambled = pProgramInfo[i].CHState[1];
                    }
                    
                     
                    // Fresh arrays are needed for each program, because the record is reused and
                    // would otherwise share the previous program's audio arrays.
                    tempDInfo.AudioPID = new long[10];
                    tempDInfo.AudioDescript = new string[10];
                    tempDInfo.AudioType = new int[10];
                   
                    for (int j = 0; j < pProgramInfo[i].Audio.Count && j < tempDInfo.AudioPID.Length; j++)
                    {
                        tempDInfo.AudioPID[j] = pProgramInfo[i].Audio[j].PID;
                        tempDInfo.AudioType[j] = pProgramInfo[i].Audio[j].Type;
                        tempDInfo.AudioDescript[j] = pProgramInfo[i].Audio[j].Descript;
                    }
                    // At most 10 audio tracks are kept. For example, a service with 12 tracks
                    // stores the first 10 and sets TotalAudioCount to 10.
                    tempDInfo.TotalAudioCount = Math.Min(pProgramInfo[i].Audio.Count, tempDInfo.AudioPID.Length);

                    tbScanResult.Text += tempDInfo.CHName;
                    if (((InitWindow.MainPanel.Debug & 0x01) == 0x01))
                    {
                        tbScanResult.Text += "  " + iDfreqtable[scanch][0] + timeout;
                    }
                    tbScanResult.Text += System.Environment.NewLine;
                    tbScanResult.ScrollToEnd();

                    // Each program is written to Digital_temp.ini as soon as it is found. A write
                    // failure is only logged, and the channel is still counted below.
                    try
                    {
                        ChannelConfig.chConfig cfg = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
                        cfg.setRecord(InitWindow.SettingFolder, "\\ChannelTable\\Digital_temp.ini", false, tempDInfo);
                    }
                    catch (Exception ee)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("SaveSettingToFile error: " + ee.Message);
                    }
                   
                    scandcount++;
                   
                    lbChannelCount.Content = scandcount.ToString() + " " + Utility.GetLanuageString("Channel", "Channel");
                }
            }

            try
            {
                // Projects the total scan time as elapsed plus average time per entry times the
                // entries left. Example: 30 s elapsed after 10 of 50 entries gives 30/10*40+30 =
                // 150 s, so sss2=0, sss1=3, mmm2=2 and mmm1=0, showing "00:02:30" for this value.
                int disTime = Convert.ToInt32(PassTime.TotalSeconds / (scanch + 1) * (iDfreqtable.Length - scanch - 1) + PassTime.TotalSeconds);
                int hhh1 = 0;
                int hhh2 = 0;
                int mmm1 = 0;
                int mmm2 = 0;
                int sss1 = 0;
                int sss2 = 0;
                sss2 = disTime % 10;
                sss1 = (disTime - sss2) % 60 / 10;
                mmm2 = disTime / 60 % 10;
                mmm1 = disTime / 60 / 10 % 10;
                hhh2 = disTime / 3600 / 10;
                hhh1 = disTime / 3600 / 10 / 10;
                lbScanTime.Content = string.Format("{0:00}:{1:00}:{2:00}", PassTime.Hours, PassTime.Minutes, PassTime.Seconds) + " / " + (hhh1.ToString() + hhh2.ToString() + ":" + mmm1.ToString() + mmm2.ToString()) + ":" + (sss1.ToString() + sss2.ToString());
                System.Windows.Forms.Application.DoEvents();
            }

            catch (Exception ee)
            {
                InitWindow.MainPanel.WriteErrorMessage("scan time: " + ee.Message);
            }


            // Moving to the next entry happens after all work for the current one, so the
            // final-entry check below sees the table as fully scanned.
            scanch++;

            if (scanch >= iDfreqtable.Length)
            {
                // The timer is disabled first, so no further tick scans past the end of
                // iDfreqtable.
                DScan_timer.IsEnabled = false;
                
                // One second is added before elapsed time is shown as both elapsed and total. The
                // label is then hidden and PassTime reset for the next scan.
                PassTime += System.TimeSpan.Parse("0:0:1");

                lbScanTime.Content = PassTime.ToString() + " / " + PassTime.ToString();
                PassTime = System.TimeSpan.Parse("0");
                pbScan.Visibility = Visibility.Hidden;
                lbScanTime.Visibility = Visibility.Hidden;
                
                ChannelConfig.chConfig cfg = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);

                lbChannelCount.Content += "  " + Utility.GetLanuageString("ScanOver", "Scan Over");
                
                
                // After Scan Over, the channel table will swhich to the new channel table,
                // If there is no channel, the channel label will be empty
                if (File.Exists(InitWindow.SettingFolder + "\\ChannelTable\\Digital_temp.ini"))
                {
                    // A scan that found channels replaces Digital.ini with the temporary table and
                    // removes the temp file.
                    File.Copy(InitWindow.SettingFolder + "\\ChannelTable\\Digital_temp.ini", InitWindow.SettingFolder + "\\ChannelTable\\Digital.ini", true);
                    File.Delete(InitWindow.SettingFolder + "\\ChannelTable\\Digital_temp.ini");
                }
                else
                {
                    // With no temp file, no channel was saved. Digital.ini is removed and the
                    // channel labels are cleared so no old channel is shown.
                    File.Delete(InitWindow.SettingFolder + "\\ChannelTable\\Digital.ini");
                    
                    InitWindow.MainPanel.lbChannel.Text = String.Empty;
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].ChannelMessage = String.Empty;
                }
                
                // The reload array is sized by the channels counted in this scan. Each entry gets
                // 10-slot audio arrays, matching the size used when saving.
                int iiii = scandcount;
                ChannelConfig.DVBTCHInfo[] tempInfo = new ChannelConfig.DVBTCHInfo[iiii];

                for (int ii = 0; ii < iiii; ii++)
                {
                    tempInfo[ii].AudioPID = new long[10];
                    tempInfo[ii].AudioDescript = new string[10];
                    tempInfo[ii].AudioType = new int[10];
                }


                // Reads Digital.ini back into tempInfo. If the temp file was missing above,
                // Digital.ini has just been removed, and scandcount is 0 in that case.
                cfg.getRecordbyFilename(InitWindow.SettingFolder, "\\ChannelTable\\Digital.ini", ref tempInfo);
             
                // ChannelNow is reset, since the old index does not refer to the new table.
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].ChannelNow = -1;

           
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].dInfo = new ChannelConfig.DVBTCHInfo[iiii];
                // Only entries whose CHName was filled are copied into the tuner's channel table.
                // Entries left without a name stay at the default value in the new dInfo array.
                for (int ii = 0; ii < iiii; ii++)
                    if (!(tempInfo[ii].CHName is null))
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].dInfo[ii] = tempInfo[ii];

                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].Enabled = true;
                // The tuner form is enabled before switching to the first channel. EPG reporting,
                // turned off by CheckD_timer_Tick, is then registered and turned on again, and the
                // mute set at scan start is undone with Mute(-1).
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].SwitchChannel(0);

             
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].ReregistryEPGCallback();
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].digitalTV.setEPGStatus(true);

                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].Mute(-1);
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].SetChannelList();

                ButtonPanel.IsEnabled = true;
                ItemPanel.IsEnabled = true;
                btScanNow.Content = Utility.GetLanuageString("Scan", "Scan");
                btDefaultTable.IsEnabled = true;
                btCountryBack.IsEnabled = true;
                cbCountry.IsEnabled = true;
                cbCheckLock.IsEnabled = true;
                cbSkipTestChannel.IsEnabled = true;
                cbSkipScramble.IsEnabled = true;
            }
        }
        #endregion

        /// <summary>
        /// Polls until the selected tuner's digitalTV object exists. It then stops itself, disables
        /// and mutes the tuner form, and turns EPG off so it does not run during the scan. Finally
        /// it resets the shared counters and starts DScan_timer at entry 0.
        /// </summary>
        private void CheckD_timer_Tick(object sender, EventArgs e)
        {
            if (!(InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].digitalTV == null))
            {
                CheckD_timer.IsEnabled = false;
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].Enabled = false;
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].Mute(1);
                scanch = 0;
                scandcount = 0;
                lbChannelCount.Content = string.Empty;
                lbChannelCount.Visibility = Visibility.Visible;
              
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].digitalTV.setEPGStatus(false);
                DScan_timer.IsEnabled = true;
                
                // ScanTime is the reference every DScan_timer tick subtracts from to get PassTime.
                ScanTime = System.DateTime.Now;
                
                lbScanTime.Visibility = Visibility.Visible;
                pbScan.Visibility = Visibility.Visible;
                // The progress bar counts table entries, not channels found.
                pbScan.Maximum = iDfreqtable.Length;
                pbScan.Value = 0;
                tbScanResult.Text = string.Empty;
                tbScanResult.Visibility = Visibility.Visible;
                lbScanTime.Content = "00:00:00 / 00:00:00";
            }
      
        }

        #region FM Scan
        /// <summary>
        /// Tests one iFfreqtable frequency per tick, at index scanch, with no wait between tuning
        /// and reading lock. Each locked frequency is stored as the next fInfo entry with a
        /// generated "CH n" name. The scan ends when the table runs out or 100 stations are found.
        /// </summary>
        private void FScan_timer_Tick(object sender, EventArgs e)
        {

            bool bLock =false ;
            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].Radio.setFrequency(iFfreqtable[scanch]);
            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].Radio.getIsLocked(ref bLock);
           
            if (((InitWindow.MainPanel.Debug & 0x01) == 0x01))
            {
                tbDebug.Visibility = Visibility.Visible;
                tbDebug.Text = iFfreqtable[scanch].ToString() + " L:" + bLock;
            }
            System.Windows.Forms.Application.DoEvents();

            // The same elapsed-time handling as in the DVB-T tick. Elapsed time is never negative,
            // which the estimate below relies on.
            PassTime = System.DateTime.Now.Subtract(ScanTime);
            if (0 >= PassTime.TotalSeconds)
                PassTime = TimeSpan.Parse("0:0:0");
           
            if (bLock)
            {
                // fInfo holds 100 slots, allocated in CheckF_timer_Tick. The stop condition at 100
                // stations keeps scandcount within those slots.
                fInfo[scandcount].IndexNum = scandcount;
                fInfo[scandcount].CHName = "CH " + (scandcount + 1).ToString();
                fInfo[scandcount].CHNum = scandcount + 1;
                fInfo[scandcount].IsLock = true;
                fInfo[scandcount].Frequency = iFfreqtable[scanch];
                
                fInfo[scandcount].IsLock = true;
                
                tbScanResult.Text += fInfo[scandcount].Frequency + System.Environment.NewLine;
                tbScanResult.ScrollToEnd();
              
                // scandcount is increased only on lock, so the label below shows stations found
                // against frequencies tried, for example "3/27".
                scandcount++;
            }

            lbChannelCount.Content = scandcount.ToString() + "/" + (scanch + 1).ToString();
            pbScan.Value = scanch + 1;

            try
            {
                // The same remaining-time projection as the DVB-T scan, based on the length of
                // iFfreqtable.
                int disTime = Convert.ToInt32(PassTime.TotalSeconds / (scanch + 1) * (iFfreqtable.Length - scanch - 1) + PassTime.TotalSeconds);
                int hhh1 = 0;
                int hhh2 = 0;
                int mmm1 = 0;
                int mmm2 = 0;
                int sss1 = 0;
                int sss2 = 0;
                sss2 = disTime % 10;
                sss1 = (disTime - sss2) % 60 / 10;
                mmm2 = disTime / 60 % 10;
                mmm1 = disTime / 60 / 10 % 10;
                hhh2 = disTime / 3600 / 10;
                hhh1 = disTime / 3600 / 10 / 10;
               
              
                lbScanTime.Content = string.Format("{0:00}:{1:00}:{2:00}", PassTime.Hours, PassTime.Minutes, PassTime.Seconds) + " / " + (hhh1.ToString() + hhh2.ToString() + ":" + mmm1.ToString() + mmm2.ToString()) + ":" + (sss1.ToString() + sss2.ToString());
            }
           
            catch (Exception ee)
            {
               InitWindow.MainPanel.WriteErrorMessage( "scan time: " + ee.Message);
            }

            scanch++;
            
            // Either limit ends the scan. With a 205-entry table, a scan that finds its 100th
            // station at entry 150 stops there without trying the rest.
            if (scanch >= iFfreqtable.Length || scandcount >= 100)
            {
                FScan_timer.IsEnabled = false;
                // CountScanTime is stopped together with the scan timer.
                CountScanTime.IsEnabled = false;
                
                PassTime += System.TimeSpan.Parse("0:0:1");

                lbScanTime.Content = PassTime.ToString() + " / " + PassTime.ToString();
                PassTime = System.TimeSpan.Parse("0");
                pbScan.Visibility = Visibility.Hidden;
                lbScanTime.Visibility = Visibility.Hidden;
                
                // Save cfg
                ChannelConfig.chConfig cfg = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
                
                lbChannelCount.Content += " " + Utility.GetLanuageString("ScanOver", "Scan Over");
              
                // Only the scandcount filled slots of the 100-slot working array are copied into
                // the tuner's table. That table is written straight to FM.ini, with no temporary
                // file as in the DVB-T scan.
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].fInfo = new ChannelConfig.FMInfo[scandcount];
                for (int ii = 0; ii < scandcount; ii++)
                {
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].fInfo[ii] = fInfo[ii];
                }
                cfg.setRecord(InitWindow.SettingFolder, "\\ChannelTable\\FM.ini", false, InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].fInfo);

                // The radio form is enabled again, switched to the first station and unmuted. Its
                // station list is then refreshed and the setup controls are enabled again.
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].Enabled = true;
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].SwitchChannel(0);
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].Mute(-1);
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].SetChannelList();

                ButtonPanel.IsEnabled = true;
            ItemPanel.IsEnabled = true;
            btScanNow.Content = Utility.GetLanuageString("Scan", "Scan");
            btDefaultTable.IsEnabled = true;
            btCountryBack.IsEnabled = true;

            }
        }
        #endregion
        /// <summary>
        /// Polls until the selected tuner's Radio object exists. It then stops itself, disables and
        /// mutes the radio form, and allocates a fresh 100-slot fInfo. After resetting the shared
        /// counters, it starts FScan_timer.
        /// </summary>
        private void CheckF_timer_Tick(object sender, EventArgs e)
        {
            if (!(InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].Radio == null))
            {
                CheckF_timer.IsEnabled = false;
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].Enabled = false;
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].Mute(1);
                // The 100-slot size is what the stop check in FScan_timer_Tick relies on. A new
                // array also clears stations left from a previous scan.
                fInfo = new ChannelConfig.FMInfo[100];
                scanch = 0;
                scandcount = 0;
                lbChannelCount.Content =string.Empty;
                lbChannelCount.Visibility = Visibility.Visible;

                FScan_timer.IsEnabled = true;
              
                // Marks the start time that each FM scan tick uses to compute PassTime.
                ScanTime = System.DateTime.Now;
               
                lbScanTime.Visibility = Visibility.Visible;
                pbScan.Visibility = Visibility.Visible;
                pbScan.Maximum = iFfreqtable.Length;
                pbScan.Value = 0;
                tbScanResult.Text = string.Empty;
                tbScanResult.Visibility = Visibility.Visible;
                lbScanTime.Content = "00:00:00 / 00:00:00";

            }
        }
    }
}
