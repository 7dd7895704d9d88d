/*
 * Runs a channel scan on a worker thread over the rows of iDfreqtable. For each row it tunes the
 * selected device's tuner, checks for signal lock and asks the tuner for its programs. It drops
 * test and scrambled services when those options are checked and appends each kept service to
 * DVBC_temp.ini, reporting progress, time and results through the Dispatcher. After the loop the
 * temp file replaces DVBC.ini, the table is read back into the tuner form's cInfo array and the
 * controls are re-enabled. CheckC_timer_Tick starts the thread once the tuner object exists; the
 * two share scanch, scandcount, isScan, PassTime and ScanTime.
 */
using System;
using System.Data;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Threading;
using System.IO;
using System.Windows.Interop;
using System.Management;

using ChannelConfig;
using TalviVel.GC.DigitalType;
using System.Security.Principal;

namespace VelneBex
{
	/// <summary>
	/// OEMSetupForm.xaml 的互動邏輯
	/// </summary>
	public partial class OEMSetupForm : Window
	{
		/// <summary>
		/// Each row holds a frequency at [0], which goes to setFrequency, and a default symbol rate
		/// at [1]. The row count sets both the loop bound and the progress bar maximum.
		/// </summary>
		public int[][] iDfreqtable;

		/// <summary>
		/// Runs off the UI thread, so every control read or write goes through Dispatcher.Invoke.
		/// Invoke blocks until the UI thread has run the action at ApplicationIdle priority.
		/// </summary>
		private void CScanThread()
		{
			{
                ChannelConfig.DVBTCHInfo cInfo = new ChannelConfig.DVBTCHInfo();
                // Stays 0 in this method, so the stored frequency equals the table frequency;
                // debug output prints it next to the frequency.
                int offect = 0;
                // Set to true only in the last UI action, after the channel list and controls are
                // restored.
                isFinishThread = false;
                // scanch is a field reset to 0 by the timer tick. It doubles as the progress value
                // and the divisor in the time estimate.
                while (scanch < iDfreqtable.Length)
				{
                    // Declared inside the loop, so the debug delegate is rebuilt for each
                    // frequency and captures that iteration's symbolrate and isLock.
                    System.Action act = null;
					{
						// isScan is checked once per frequency, so a stop takes effect only before
						// the next tune. The break skips the time estimate but still reaches the
						// finishing code after the loop.
						if (!isScan)
							break;
                        int symbolrate=iDfreqtable[scanch][1];
                        // Invoke is synchronous, so the override is in place before setSymbolRate.
                        // Selection 1 gives 6900000, 2 gives 6875000, and any other index keeps
                        // the table value.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            if (cbSymbolRate.SelectedIndex == 1)
                            {
                                symbolrate = 6900000;
                            }
                            else if (cbSymbolRate.SelectedIndex == 2)
                            {
                                symbolrate = 6875000;
                            }
                        }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                        // The type switch is sent only to devices flagged isRTKDVBC and is
                        // repeated for every frequency.
                        if ((InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].isRTKDVBC))
                        {
                            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].CTV.setDVBCType(true);
                        }

                        // The symbol rate is set before the frequency, and the tuner gets
                        // DVBTScanInterval milliseconds to settle before lock is read.
                        InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].CTV.setSymbolRate(symbolrate);
						InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].CTV.setFrequency(iDfreqtable[scanch][0]);
                        System.Threading.Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
						bool isLock = false;
						InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].CTV.getSignalLocked(ref isLock);
						// On a failed lock, getSignalStatistics refreshes isLock through its last
						// ref argument. Strength, quality and presence are read but not used.
						if (isLock == false)
                        {
                            
                            int strength = 0;
							int quality = 0;
							bool presents = false;
							InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].CTV.getSignalStatistics(
                                ref strength,
                                ref quality,
                                ref presents, ref isLock);
						}
						// Bit 0 of Debug shows a per-frequency line such as "frequency B:rate
						// L:True" in tbDebug.
						if ((InitWindow.MainPanel.Debug & (1 << 0)) == (1 << 0))
                        {
                            if (act == null)
                            {
                                act = delegate()
                                {
                                    tbDebug.Visibility = Visibility.Visible;
                                    tbDebug.Text =
                                    iDfreqtable[scanch][0].ToString() + " B:" + symbolrate.ToString() + " L:"+isLock.ToString();
                                };
                            }
                            this.Dispatcher.Invoke(
							act,
							System.Windows.Threading.DispatcherPriority.ApplicationIdle);
						}
                        
                        System.Windows.Forms.Application.DoEvents();
                        this.Dispatcher.Invoke(
                        new Action(() =>
                        {
                            pbScan.Value = scanch + 1;
                        }),
                        System.Windows.Threading.DispatcherPriority.ApplicationIdle);
						// Elapsed time is measured from ScanTime. The timer tick sets ScanTime
						// only after starting this thread, so the value is clamped to zero when it
						// is not positive.
						PassTime = DateTime.Now.Subtract(ScanTime);

						if (PassTime.TotalSeconds <= 0)
							PassTime = TimeSpan.Parse("0:0:0");
						// Programs are searched unless all three hold: no lock, CheckLock on, and
						// the device not marked ExtraDev. With CheckLock off, an unlocked
						// frequency is still searched.
						if ((!isLock && InitWindow.MainPanel.CheckLock && !InitWindow.MainPanel.DevInformation[SelectedDeviceIndex].ExtraDev) == false)
						{
                            // A second settle delay runs before the search. pProgramInfo is
                            // cleared first so that only this frequency's services are walked.
                            System.Threading.Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
                            System.Windows.Forms.Application.DoEvents();
							pProgramInfo.Clear();
							InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].CTV.researchProgram(pProgramInfo);
							for (int h = 0; h < pProgramInfo.Count; h++)
							{
                                // The checkbox is read again for each service through the UI
                                // thread, so toggling it during a scan affects later services.
                                this.Dispatcher.Invoke(
                                new Action(() =>
                                {
                                    if (cbSkipTestChannel.IsChecked != null && (bool)cbSkipTestChannel.IsChecked)
                                    {
                                        skiptest = true;
                                    }
                                    else
                                    {
                                        skiptest = false;
                                    }
                                }),
                                System.Windows.Threading.DispatcherPriority.ApplicationIdle);

								// A service with no audio tracks and video PID 0 counts as a test
								// service.
								if (pProgramInfo[h].Audio.Count == 0 && pProgramInfo[h].Video.PID == 0 && skiptest)
                                    continue;
                                this.Dispatcher.Invoke(
                                new Action(() =>
                                {
                                    if (cbSkipScramble.IsChecked != null && (bool)cbSkipScramble.IsChecked)
                                    {
                                        skipscramble = true;
                                    }
                                    else
                                    {
                                        skipscramble = false;
                                    }
                                }),
                                System.Windows.Threading.DispatcherPriority.ApplicationIdle);

                                // CHState[1] is the scrambled flag, as also stored in IsScrambled
                                // below; it is only checked when CHState has at least two entries.
                                if (pProgramInfo[h].CHState.Count > 1 && pProgramInfo[h].CHState[1] && skipscramble)
                                    continue;

								// scandcount only grows for kept services, so IndexNum
								// (zero-based) and CHNum (one-based) stay contiguous across
								// frequencies. The symbol rate is stored in the Bandwidth field.
								cInfo.IndexNum = scandcount;
								cInfo.CHNum = scandcount + 1;
                                cInfo.Bandwidth = symbolrate;
								cInfo.Frequency = iDfreqtable[scanch][0] + offect;
                                // Codepage -1 keeps names as returned. Otherwise each name is
                                // encoded to that codepage and converted back to UTF-16, so
                                // characters the codepage cannot represent go through the
                                // encoding's fallback.
                                if (InitWindow.MainPanel.Codepage != -1)
                                {
                                    Encoding srcEncoding = Encoding.Unicode;
                                    Encoding srcLanguageEncoding = Encoding.GetEncoding(InitWindow.MainPanel.Codepage);
                                    byte[] srcBytes = srcLanguageEncoding.GetBytes(pProgramInfo[h].CHName);
                                    byte[] dstBytes = Encoding.Convert(srcLanguageEncoding, srcEncoding, srcBytes);
                                    string tempStr = srcEncoding.GetString(dstBytes);
                                    // An empty name becomes the localized "Channel" plus the
                                    // one-based number; the third kept service would become
                                    // "Channel 3".
                                    if (tempStr == string.Empty)
                                    {
                                        cInfo.CHName = TalviVelUtility.Utility.GetLanuageString("Channel", "Channel") + " " + (scandcount + 1).ToString();
                                    }
                                    else
                                    {
                                        cInfo.CHName = tempStr;
                                    }

                                    srcBytes = srcLanguageEncoding.GetBytes(pProgramInfo[h].ProviderName);
                                    dstBytes = Encoding.Convert(srcLanguageEncoding, srcEncoding, srcBytes);
                                    tempStr = srcEncoding.GetString(dstBytes);
                                    cInfo.ProviderName = tempStr;

                                }
                                else
                                {
                                    if (pProgramInfo[h].CHName == string.Empty)
                                    {
                                        cInfo.CHName = TalviVelUtility.Utility.GetLanuageString("Channel", "Channel") + " " + (scandcount + 1).ToString();
                                    }
                                    else
                                    {
                                        cInfo.CHName = pProgramInfo[h].CHName;
                                    }
                                    cInfo.ProviderName = pProgramInfo[h].ProviderName;
                                }
								// cInfo is one instance reused for every service, so a field not
								// assigned here keeps the previous service's value. IsRadio and
								// IsScrambled do so when CHState has fewer than two entries.
								cInfo.ServiceID = pProgramInfo[h].ServiceID;
								cInfo.PMTPID = pProgramInfo[h].PMTPID;
								cInfo.VideoPID = pProgramInfo[h].Video.PID;
								cInfo.VideoType = pProgramInfo[h].Video.Type;
								cInfo.TeletextPID = pProgramInfo[h].TeletextPID;
								cInfo.SubtitlePID = pProgramInfo[h].SubtitlePID;
								cInfo.KeepRatioType = 1;
								if (pProgramInfo[h].CHState.Count > 1)
								{
									cInfo.IsRadio = pProgramInfo[h].CHState[0];
									cInfo.IsScrambled = pProgramInfo[h].CHState[1];
								}
								// Fresh ten-slot audio arrays are made per service. Only the first
								// ten tracks are copied, so a service with 12 tracks gets
								// TotalAudioCount 10.
								cInfo.AudioPID = new long[10];
								cInfo.AudioDescript = new string[10];
								cInfo.AudioType = new int[10];
								for (int ch = 0; ch < pProgramInfo[h].Audio.Count && ch < cInfo.AudioPID.Length; ch++)
								{
									cInfo.AudioPID[ch] = pProgramInfo[h].Audio[ch].PID;
									cInfo.AudioType[ch] = pProgramInfo[h].Audio[ch].Type;
                                    cInfo.AudioDescript[ch] = pProgramInfo[h].Audio[ch].Descript;
								}
								cInfo.TotalAudioCount = Math.Min(pProgramInfo[h].Audio.Count, cInfo.AudioPID.Length);
                                // Each result line is the channel name, then the frequency and
                                // offset in debug mode, then a newline.
                                this.Dispatcher.Invoke(
                                new Action(() =>
                                {
                                    tbScanResult.Text += cInfo.CHName;

                                }),
                                System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                                if ((InitWindow.MainPanel.Debug & (1 << 0)) == (1 << 0))
                                {
                                    this.Dispatcher.Invoke(
                                    new Action(() =>
                                    {
                                        tbScanResult.Text += " " + iDfreqtable[scanch][0] + " " + offect;

                                    }),
                                    System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                                }
                                this.Dispatcher.Invoke(
                                new Action(() =>
                                {
                                    tbScanResult.Text += System.Environment.NewLine;
                                    tbScanResult.ScrollToEnd();

                                }),
                                System.Windows.Threading.DispatcherPriority.ApplicationIdle);	                                                           
                                

								// Each service is appended right away. A write failure is only
								// logged; the scan continues and scandcount still grows.
								try
								{
									ChannelConfig.chConfig cfg = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);                                   
                                    cfg.setRecord(InitWindow.SettingFolder, "\\ChannelTable\\DVBC_temp.ini", false, cInfo);

								}
								catch (Exception e)
								{
									InitWindow.MainPanel.WriteErrorMessage("SaveSettingToFile error: " + e.Message);
								}
								scandcount++;
                                this.Dispatcher.Invoke(
                                new Action(() =>
                                {
                                    lbChannelCount.Content = scandcount.ToString() + " " + TalviVelUtility.Utility.GetLanuageString("Channel", "Channel");
                                }),
                                System.Windows.Threading.DispatcherPriority.ApplicationIdle);
							}
						}
					}
					try
					{
						// Projects total time as average seconds per finished frequency times
						// those left, plus elapsed. For example, 20 s after 4 of 100 rows gives
						// 20/4*96+20 = 500.
						int estimate = Convert.ToInt32(PassTime.TotalSeconds / (scanch + 1) * (iDfreqtable.Length - scanch - 1) + PassTime.TotalSeconds);
                        int hour1 = 0;
                        int hour2 = 0;
                        int min1 = 0;
                        int min2 = 0;
                        int sec1 = 0;
                        int sec2 = 0;
						// Splits the estimate into single digits. For 500: sec2 0, sec1
						// (500%60)/10 = 2, min2 8, min1 0, hours 0, giving "00:08:20". Hours wrap
						// past 99.
						sec2 = estimate % 10;
                        sec1 = ((estimate-sec2) % 60) / 10;
						min2 = (estimate / 60) % 10;
                        min1 = ((estimate / 60) % 60) / 10;
                        hour2 = (estimate / 3600) % 10;
                        hour1 = ((estimate / 3600) / 10) % 10;
                        
						this.Dispatcher.Invoke(new Action(() =>
                            {
                                lbScanTime.Content = String.Format("{0:00}:{1:00}:{2:00}", PassTime.Hours, PassTime.Minutes, PassTime.Seconds) + " / " + hour1.ToString() + hour2.ToString() + ":" + min1.ToString() + min2.ToString() + ":" + sec1.ToString() + sec2.ToString();
							}), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
					}
					catch (Exception ex)
					{
						InitWindow.MainPanel.WriteErrorMessage("scan time: " + ex.Message);
					}
					
					scanch++;
				}
                // On finish both halves of the time label show the same value plus one second.
                // PassTime is then reset to zero and the progress controls are hidden.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    PassTime += TimeSpan.Parse("0:0:1");
                    lbScanTime.Content = PassTime.ToString() + " / " + PassTime.ToString();
                    PassTime = TimeSpan.Parse("0");
                    pbScan.Visibility = Visibility.Hidden;
                    lbScanTime.Visibility = Visibility.Hidden;
                }
				), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
				ChannelConfig.chConfig cfgs = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
                this.Dispatcher.Invoke(new Action(() =>
                {
                    lbChannelCount.Content = lbChannelCount.Content + "  " + TalviVelUtility.Utility.GetLanuageString("ScanOver", "Scan Over");
                }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                // The temp file exists only if at least one record was written. It then overwrites
                // DVBC.ini and is removed; otherwise DVBC.ini is deleted and the channel labels
                // are cleared.
                if (File.Exists(InitWindow.SettingFolder + "\\ChannelTable\\DVBC_temp.ini"))
                {                    
                    File.Copy(InitWindow.SettingFolder + "\\ChannelTable\\DVBC_temp.ini", InitWindow.SettingFolder + "\\ChannelTable\\DVBC.ini", true);
                    File.Delete(InitWindow.SettingFolder + "\\ChannelTable\\DVBC_temp.ini");
                }
                else
                {
                    File.Delete(InitWindow.SettingFolder + "\\ChannelTable\\DVBC.ini");
                    this.Dispatcher.Invoke(
                    new Action(() =>
                    {
                        InitWindow.MainPanel.lbChannel.Text = string.Empty;
                        InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].ChannelMessage = string.Empty;
                    }),
                    System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                }
                // One slot per kept service, each with ten-slot audio arrays, is prepared before
                // getRecordbyFilename fills the array by reference.
                int I = scandcount;
				ChannelConfig.DVBTCHInfo[] kf = new ChannelConfig.DVBTCHInfo[I];
                for (int i = 0; i < I; i++)
                {
                    kf[i].AudioPID = new long[10];
                    kf[i].AudioDescript = new string[10];
                    kf[i].AudioType = new int[10];
                }
				cfgs.getRecordbyFilename(InitWindow.SettingFolder, "\\ChannelTable\\DVBC.ini", ref kf);
				// ChannelNow is reset here, and SwitchChannel(0) on the UI thread later selects
				// the first channel.
				InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].ChannelNow = -1;
				InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].cInfo = new ChannelConfig.DVBTCHInfo[I];
				for (int j = 0; j < I; j++)
				{
					// Slots whose CHName stayed null are not copied and keep their default values
					// in the tuner's cInfo.
					if (kf[j].CHName != null)
					{
						InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].cInfo[j] = kf[j];
					}
				}
                // The tuner form is re-enabled, EPG is turned back on, Mute(-1) is called and the
                // channel list rebuilt. isScan is cleared and the scan controls are unlocked.
                this.Dispatcher.Invoke(
                new Action(() =>
                {
                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].Enabled = true;
                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].SwitchChannel(0);
                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].ReregistryEPGCallback();
                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].CTV.setEPGStatus(true);
                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].Mute(-1);
                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].SetChannelList();
                    isScan = false;

                    this.EnableTab();
                    this.ButtonPanel.IsEnabled = true;
                    this.btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Scan", "Scan");
                    this.btDefaultTable.IsEnabled = true;
                    this.btCountryBack.IsEnabled = true;
                    cbCountry.IsEnabled = true;
                    cbSymbolRate.IsEnabled = true;
                    cbCheckLock.IsEnabled = true;
                    cbSkipTestChannel.IsEnabled = true;
                    cbSkipScramble.IsEnabled = true;
                    isFinishThread = true;

                }
                ), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                
            }

		}
		/// <summary>
		/// Polls until the selected tuner's CTV object exists. The timer is then disabled at once,
		/// so only one scan thread is started per enable.
		/// </summary>
		private void CheckC_timer_Tick(object sender, EventArgs e)
		{
            if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].CTV != null)
			{
				// The tuner form is disabled, Mute(1) is called and EPG is turned off for the
				// scan; CScanThread restores all three at the end.
				CheckC_timer.IsEnabled = false;
				InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].Enabled = false;
				InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].Mute(1);
				// Counters are reset before the thread starts because the thread reads and
				// advances them directly.
				scanch = 0;
				scandcount = 0;
				lbChannelCount.Content = string.Empty;
				lbChannelCount.Visibility = Visibility.Visible;
				InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].CTV.setEPGStatus(false);				
                Thread eThreads = new Thread(new ThreadStart(CScanThread));
                eThreads.Start();
                // ScanTime is set after the thread starts, which is why the thread clamps
                // non-positive elapsed time.
                ScanTime = DateTime.Now;
				lbScanTime.Visibility = Visibility.Visible;
				pbScan.Visibility = Visibility.Visible;
                // The maximum matches the row count, and the thread sets Value to scanch + 1 after
                // each frequency.
                pbScan.Maximum = iDfreqtable.Length;
				pbScan.Value = 0;
				tbScanResult.Text = string.Empty;
				tbScanResult.Visibility = Visibility.Visible;
                lbScanTime.Content = "00:00:00 / 00:00:00";
			}		
		}
	}
}
