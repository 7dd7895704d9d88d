/*
 * Runs a digital channel scan on a worker thread and turns its results into the tuner's channel
 * list. CheckD_timer_Tick waits until the tuner's digitalTV object exists, resets the scanch and
 * scandcount fields, mutes the tuner, turns EPG off, prepares the progress controls and starts
 * DScanThread. The thread walks iDfreqtable row by row. For each row it tunes, waits, reads lock
 * (retrying at ±DOffset if needed) and appends one DVBTCHInfo record per accepted program to
 * Digital_temp.ini. Afterwards it swaps that file into Digital.ini, reloads the records into the
 * tuner panel and re-enables the panel and wizard controls. All control access goes through
 * Dispatcher.Invoke because the loop runs off the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ChannelConfig;
using System.Threading;
using TalviVelUtility;
using TalviVel.GC.DigitalType;
using System.IO;

namespace VelneBex
{
	/// <summary>
	/// Wizard.xaml 的互動邏輯
	/// </summary>
	public partial class Wizard : Window
	{
		/// <summary>
		/// Each iDfreqtable row holds frequency at [0], bandwidth at [1] and optional PLP IDs from
		/// [2]. The inner loop runs plpIndex from 1, so a row of length 2 gives one pass. A row of
		/// length 4 gives indexes 1, 2 and 3, and with multi-PLP on, index 1 is skipped, leaving
		/// two passes for PLP IDs [2] and [3].
		/// </summary>
		private void DScanThread()
		{
			// Stays false until the final dispatcher block sets it true, after isScan has been
			// cleared.
			isFinishThread = false;
			// Holds the frequency offset that produced lock on the current pass (0, -DOffset or
			// +DOffset); it is added to the Frequency stored with each program.
			int offect = 0;

			// One record is reused for every program, and each field is overwritten per program.
			// IsRadio and IsScrambled are set only when CHState has more than one entry. PlpID is
			// set only outside JP and CHDescript only for JP, so otherwise these keep the previous
			// program's values.
			ChannelConfig.DVBTCHInfo dInfo = new ChannelConfig.DVBTCHInfo();

			// These three arrays are indexed by iDfreqtableList, which only advances for
			// passes that produced a scan result, so their used length is iDfreqtableList and
			// never more than the total number of passes over iDfreqtable.
			int passCount = 0;
			// Sizes the per-pass arrays by counting inner-loop passes. Rows of length 2, 2 and 4
			// give 1 + 1 + 3 = 5. Math.Max keeps a row shorter than 2 from subtracting.
			for (int r = 0; r < iDfreqtable.Length; r++)
				passCount += Math.Max(0, iDfreqtable[r].Length - 1);
			iDfreqoneseqCount = new int[passCount];
			iDfreqfullseqCount = new int[passCount];
			iDfreqtableNumber = new int[passCount];
			iDfreqtableList = 0;
			// For JP the preview panel is hidden during the scan and shown again in the final UI
			// block.
			if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)
			{
				Dispatcher.Invoke((System.Action)delegate()
				{
					InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].HidePreviewPanel(true);
				}, DispatcherPriority.ApplicationIdle);
			}
			// scanch is a field reset to 0 by CheckD_timer_Tick; clearing isScan stops the scan
			// after the current pass, both here and in the inner loop.
			while (scanch < iDfreqtable.Length && isScan == true)
			{
				for (int plpIndex = 1; plpIndex < iDfreqtable[scanch].Length; plpIndex++)
				{
					if (isScan == false)
						break;
					if (InitWindow.MainPanel.isMultiPLP == true)
					{
						// With multi-PLP on, a row with PLP entries is tuned with its own PLP ID,
						// and a row without them uses PLP ID 256, the same value stored as PlpID
						// for such rows.
						if (iDfreqtable[scanch].Length > 2)
						{
							if (plpIndex == 1)
								continue;
							// A fixed frequency is set before the PLP ID; the row's real frequency
							// and bandwidth are set right after.
							InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].digitalTV.setFrequency(123456);
							InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].digitalTV.setPLPID(iDfreqtable[scanch][plpIndex]);
						}
						else
							InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].digitalTV.setPLPID(256);
					}
					InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].digitalTV.setFrequency(iDfreqtable[scanch][0]);
					InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].digitalTV.setBandwidth(iDfreqtable[scanch][1]);
					// Settle time before reading lock: three DVBTScanInterval sleeps, with
					// DoEvents between. Devices whose DeviceIs entry has that flag false wait
					// three more, and six more again when isEMPIABCAS is true. With a 100 ms
					// interval that is 300, 600 or 1200 ms.
					Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
					System.Windows.Forms.Application.DoEvents();
					Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
					System.Windows.Forms.Application.DoEvents();
					Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
					System.Windows.Forms.Application.DoEvents();
					// Filled by one of three reads depending on the device flags: getSignalLocked,
					// getSignalStatistics's last argument, or signal presence.
					bool isLock = false;
					if (InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].IsRealtek == false)
					{
						Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
						System.Windows.Forms.Application.DoEvents();
						Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
						System.Windows.Forms.Application.DoEvents();
						Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
						System.Windows.Forms.Application.DoEvents();
						if (InitWindow.MainPanel.isEMPIABCAS == false)
							InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].digitalTV.getSignalLocked(ref isLock);
						else
						{
							Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
							System.Windows.Forms.Application.DoEvents();
							Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
							System.Windows.Forms.Application.DoEvents();
							Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
							System.Windows.Forms.Application.DoEvents();
							Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
							System.Windows.Forms.Application.DoEvents();
							Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
							System.Windows.Forms.Application.DoEvents();
							Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
							System.Windows.Forms.Application.DoEvents();
							int sigStregth = 0;
							int sigQuality = 0;
							bool salelLock = false;
							InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].digitalTV.getSignalStatistics(ref sigStregth, ref sigQuality, ref salelLock, ref isLock);
						}
					}
					else
					{
						int strength = 0, quality = 0;
						bool present = false;
						Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
						System.Windows.Forms.Application.DoEvents();
						Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
						System.Windows.Forms.Application.DoEvents();
						Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
						System.Windows.Forms.Application.DoEvents();
						// For is1Seq devices only signal presence is read, and it is taken as
						// lock.
						if (InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].is1Seq == false)
						{
							InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].digitalTV.getSignalStatistics(ref strength, ref quality, ref present, ref isLock);
						}
						else
						{
							InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].digitalTV.getSignalPresent(ref present);
							isLock = present;
						}
					}
					// Bit 0 of Debug shows the tuned frequency, bandwidth and lock result in
					// tbDebug.
					if ((InitWindow.MainPanel.Debug & 1) == 1)
					{
						Dispatcher.Invoke((System.Action)delegate()
						{
							tbDebug.Visibility = Visibility.Visible;
							tbDebug.Text = iDfreqtable[scanch][0].ToString() + " B:" + iDfreqtable[scanch][1].ToString() + " L:" + isLock.ToString();
						}, DispatcherPriority.ApplicationIdle);
					}
					System.Windows.Forms.Application.DoEvents();
					// Reset each pass so an offset found for an earlier frequency is not applied
					// to this one.
					offect = 0;
					// Retries at -DOffset and then +DOffset, only when lock checking is on,
					// DOffset is nonzero and the device is not ExtraDev. For frequency 474000 and
					// DOffset 166 it tries 473834, then 474166. Each retry waits one interval and
					// always uses getSignalLocked, whatever the device type.
					if (isLock == false && InitWindow.MainPanel.CheckLock == true && InitWindow.MainPanel.DOffset != 0 && InitWindow.MainPanel.DevInformation[SelectedDeviceIndex].ExtraDev == false)
					{
						offect = -InitWindow.MainPanel.DOffset;
						InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].digitalTV.setFrequency(iDfreqtable[scanch][0] + offect);
						InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].digitalTV.setBandwidth(iDfreqtable[scanch][1]);
						Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
						InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].digitalTV.getSignalLocked(ref isLock);
						if ((InitWindow.MainPanel.Debug & 1) == 1)
						{
							Dispatcher.Invoke((System.Action)delegate()
							{
								tbDebug.Text = (iDfreqtable[scanch][0] + offect).ToString() + " B:" + iDfreqtable[scanch][1].ToString() + " O:" + offect.ToString() + " L:" + isLock.ToString();
							}, DispatcherPriority.ApplicationIdle);
						}
						System.Windows.Forms.Application.DoEvents();
						if (isLock == false)
						{
							offect = InitWindow.MainPanel.DOffset;
							InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].digitalTV.setFrequency(iDfreqtable[scanch][0] + offect);
							InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].digitalTV.setBandwidth(iDfreqtable[scanch][1]);
							Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
							InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].digitalTV.getSignalLocked(ref isLock);
							if ((InitWindow.MainPanel.Debug & 1) == 1)
							{
								Dispatcher.Invoke((System.Action)delegate()
								{
									tbDebug.Text = (iDfreqtable[scanch][0] + offect).ToString() + " B:" + iDfreqtable[scanch][1].ToString() + " O:" + offect.ToString() + " L:" + isLock.ToString();
								}, DispatcherPriority.ApplicationIdle);
							}
							System.Windows.Forms.Application.DoEvents();
						}
					}

					// pbScan.Maximum is the row count, so the bar advances per row; rows with
					// several passes set the same value repeatedly.
					Dispatcher.Invoke((System.Action)delegate()
					{
						pbScan.Value = scanch + 1;
					}, DispatcherPriority.ApplicationIdle);
					// ScanTime is assigned by the timer handler after the thread starts, so an
					// early reading can come out negative; it is clamped to zero.
					PassTime = System.DateTime.Now.Subtract(ScanTime);
					if (PassTime.TotalSeconds <= 0.0)
						PassTime = TimeSpan.Parse("0:0:0");
					// Programs are collected when locked, and also without lock when lock checking
					// is off or the device is ExtraDev.
					if (isLock == true || InitWindow.MainPanel.CheckLock == false || InitWindow.MainPanel.DevInformation[SelectedDeviceIndex].ExtraDev == true)
					{
						pProgramInfo.Clear();
						InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].digitalTV.researchProgram(pProgramInfo);
						// Slot iDfreqtableList records the row's base frequency (without offect)
						// and this pass's 1-seg and full counts; the three arrays go to
						// SwitchChannel after the scan.
						iDfreqtableNumber[iDfreqtableList] = iDfreqtable[scanch][0];
						iDfreqoneseqCount[iDfreqtableList] = 0;
						iDfreqfullseqCount[iDfreqtableList] = 0;
						for (int i = 0; i < pProgramInfo.Count; ++i)
						{
							// The checkbox is read on the UI thread once per program, so changing
							// it mid-scan takes effect for the next program.
							Dispatcher.Invoke((System.Action)delegate()
							{
								if (cbSkipTestChannel.IsChecked.GetValueOrDefault() == true && cbSkipTestChannel.IsChecked.HasValue == true)
									skiptest = true;
								else
									skiptest = false;
							}, DispatcherPriority.ApplicationIdle);
							// With skip on, a program with no audio tracks and video PID 0 is
							// dropped. It gets no record and does not advance scandcount.
							if (pProgramInfo[i].Audio.Count == 0 && pProgramInfo[i].Video.PID == 0 && skiptest)
							{
								continue;
							}
							if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)
							{
								// For JP, any program after the first that shares the first
								// program's video PID and subtitle PID is dropped.
								if (i > 0 && pProgramInfo[0].Video.PID == pProgramInfo[i].Video.PID && pProgramInfo[0].SubtitlePID == pProgramInfo[i].SubtitlePID)
								{
									continue;
								}
								
								
								// For JP, programs whose PMT PID is in 8136–8143 are stored as
								// "1-seg" and counted in iDfreqoneseqCount, and all others as
								// "full".
								if (pProgramInfo[i].PMTPID == 8136 || pProgramInfo[i].PMTPID == 8137 || pProgramInfo[i].PMTPID == 8138 ||
									pProgramInfo[i].PMTPID == 8139 || pProgramInfo[i].PMTPID == 8140 || pProgramInfo[i].PMTPID == 8141 ||
									pProgramInfo[i].PMTPID == 8142 || pProgramInfo[i].PMTPID == 8143)
								{
									dInfo.IndexNum = scandcount;
									// An LCN of 0 falls back to the first program's LCN on this
									// frequency.
									if (pProgramInfo[i].LCN == 0)
									{
										dInfo.CHNum = pProgramInfo[0].LCN;
										dInfo.LCN = pProgramInfo[0].LCN;
									}
									else
									{
										dInfo.CHNum = pProgramInfo[i].LCN;
										dInfo.LCN = pProgramInfo[i].LCN;
									}
									dInfo.Bandwidth = iDfreqtable[scanch][1];
									dInfo.Frequency = (iDfreqtable[scanch][0] + offect);
									dInfo.CHDescript = "1-seg";
									iDfreqoneseqCount[iDfreqtableList]++;
								}
								else
								{
									dInfo.IndexNum = scandcount;
									if (pProgramInfo[i].LCN == 0)
									{
										dInfo.CHNum = pProgramInfo[0].LCN;
										dInfo.LCN = pProgramInfo[0].LCN;
									}
									else
									{
										dInfo.CHNum = pProgramInfo[i].LCN;
										dInfo.LCN = pProgramInfo[i].LCN;
									}
									dInfo.Bandwidth = iDfreqtable[scanch][1];
									dInfo.Frequency = (iDfreqtable[scanch][0] + offect);
									dInfo.CHDescript = "full";
									iDfreqfullseqCount[iDfreqtableList]++;
								}
							}
							else
							{
								// Outside JP, channel numbers are sequential across the whole
								// scan: CHNum = scandcount + 1, so the first stored program is 1.
								// PlpID is the row's PLP entry, or 256 for plpIndex 1 or rows
								// without PLP entries.
								dInfo.IndexNum = scandcount;
								dInfo.CHNum = scandcount + 1;
								dInfo.Bandwidth = iDfreqtable[scanch][1];
								dInfo.Frequency = (iDfreqtable[scanch][0] + offect);
								if (iDfreqtable[scanch].Length > 2)
								{
									if (plpIndex != 1)
										dInfo.PlpID = iDfreqtable[scanch][plpIndex];
									else
										dInfo.PlpID = 256;
								}
								else
									dInfo.PlpID = 256;
							}
							// With Codepage -1, names are used as returned. Otherwise each name is
							// encoded with that codepage and converted back through
							// Encoding.Unicode (UTF-16).
							if (InitWindow.MainPanel.Codepage != -1)
							{
								Encoding utf8 = Encoding.Unicode;
								Encoding dencoding = Encoding.GetEncoding(InitWindow.MainPanel.Codepage);
								byte[] tmp;
								// The source type is read from FocusDeviceID, not
								// SelectedDeviceIndex. For DMB_TH under "Chinese(Traditional)",
								// CHName2nd is used when it is not empty.
								if (InitWindow.MainPanel.DeviceIs[InitWindow.MainPanel.FocusDeviceID].dSourceType == PanelForm.DigitalSourceType.DMB_TH)
								{
									if (InitWindow.MainPanel.Language != "Chinese(Traditional)")
										tmp = dencoding.GetBytes(pProgramInfo[i].CHName);
									else if (pProgramInfo[i].CHName2nd == String.Empty)
										tmp = dencoding.GetBytes(pProgramInfo[i].CHName);
									else
										tmp = dencoding.GetBytes(pProgramInfo[i].CHName2nd);
								}
								else
									tmp = dencoding.GetBytes(pProgramInfo[i].CHName);
								// For codepage 1251, every byte other than space, the digits
								// '0'–'9', 'F' and 'M' is incremented 16 times, i.e. raised by 16
								// with byte wraparound. For example, 0xC0 becomes 0xD0 and 0xF5
								// becomes 0x05.
								if (InitWindow.MainPanel.Codepage == 1251)
								{
									for (int j = 0; j < tmp.Length; j++)
									{
										if (tmp[j] != 32)
										{
											if (tmp[j] < '0' || tmp[j] > '9')
											{
												if (tmp[j] != 'F' && tmp[j] != 'M')
												{
													for (int k = 0; k < 16; k++)
													{
														tmp[j]++;
													}
												}
											}
										}
									}
								}

								byte[] asciiBytes = Encoding.Convert(dencoding, utf8, tmp);
								string asciiStr = utf8.GetString(asciiBytes);
								// An empty name becomes the localized "Channel" plus scandcount +
								// 1, e.g. "Channel 4" for the fourth stored program.
								if (asciiStr == String.Empty)
									dInfo.CHName = TalviVelUtility.Utility.GetLanuageString("Channel", "Channel") + " " + (scandcount + 1).ToString();
								else
									dInfo.CHName = asciiStr;

								// For DMB_TH the provider uses ProviderName2nd when it is not
								// empty, with no language check.
								if (InitWindow.MainPanel.DeviceIs[InitWindow.MainPanel.FocusDeviceID].dSourceType == PanelForm.DigitalSourceType.DMB_TH)
								{
									if (pProgramInfo[i].ProviderName2nd == String.Empty)
										tmp = dencoding.GetBytes(pProgramInfo[i].ProviderName);
									else
										tmp = dencoding.GetBytes(pProgramInfo[i].ProviderName2nd);
								}
								else
									tmp = dencoding.GetBytes(pProgramInfo[i].ProviderName);
								asciiBytes = Encoding.Convert(dencoding, utf8, tmp);
								asciiStr = utf8.GetString(asciiBytes);
								dInfo.ProviderName = asciiStr;
							}
							else
							{
								if (pProgramInfo[i].CHName == String.Empty)
									dInfo.CHName = TalviVelUtility.Utility.GetLanuageString("Channel", "Channel") + " " + (scandcount + 1).ToString();
								else
									dInfo.CHName = pProgramInfo[i].CHName;
								dInfo.ProviderName = pProgramInfo[i].ProviderName;
							}
							dInfo.ServiceID = pProgramInfo[i].ServiceID;

							dInfo.PMTPID = pProgramInfo[i].PMTPID;

							dInfo.VideoPID = pProgramInfo[i].Video.PID;
							dInfo.VideoType = pProgramInfo[i].Video.Type;
							dInfo.TeletextPID = pProgramInfo[i].TeletextPID;
							dInfo.SubtitlePID = pProgramInfo[i].SubtitlePID;
							// Always stored as 1 for scanned channels.
							dInfo.KeepRatioType = 1;
							// CHState[0] is taken as the radio flag and [1] as the scrambled flag,
							// and only when both exist.
							if (pProgramInfo[i].CHState.Count > 1)
							{
								dInfo.IsRadio = pProgramInfo[i].CHState[0];
								dInfo.IsScrambled = pProgramInfo[i].CHState[1];
							}

							// Fresh arrays per program, so a program with fewer tracks than the
							// previous one does not inherit its trailing entries. After three
							// tracks then one, slots 1 and 2 stay empty.
							dInfo.AudioPID = new long[10];
							dInfo.AudioDescript = new string[10];
							dInfo.AudioType = new int[10];
							for (int j = 0; j < pProgramInfo[i].Audio.Count && j < dInfo.AudioPID.Length; j++)
							{
								dInfo.AudioPID[j] = pProgramInfo[i].Audio[j].PID;
								dInfo.AudioType[j] = pProgramInfo[i].Audio[j].Type;
								dInfo.AudioDescript[j] = pProgramInfo[i].Audio[j].Descript;
							}
							// At most 10 audio tracks are kept; extra tracks are dropped and the
							// count is capped to match.
							dInfo.TotalAudioCount = Math.Min(pProgramInfo[i].Audio.Count, dInfo.AudioPID.Length);
							Dispatcher.Invoke((System.Action)delegate()
							{
								tbScanResult.Text += dInfo.CHName;
							}, DispatcherPriority.ApplicationIdle);
							if ((InitWindow.MainPanel.Debug & 1) == 1)
							{
								Dispatcher.Invoke((System.Action)delegate()
								{
									tbScanResult.Text += " " + iDfreqtable[scanch][0] + " " + offect;
								}, DispatcherPriority.ApplicationIdle);
							}
							Dispatcher.Invoke((System.Action)delegate()
							{
								tbScanResult.Text += Environment.NewLine;
								tbScanResult.ScrollToEnd();
							}, DispatcherPriority.ApplicationIdle);
							// Each program is appended to Digital_temp.ini as it is found. A write
							// failure is only logged, the scan continues and scandcount still
							// advances.
							try
							{
								ChannelConfig.chConfig pConfig = new chConfig(System.Windows.Forms.Application.StartupPath);
								pConfig.setRecord(InitWindow.SettingFolder, @"\ChannelTable\Digital_temp.ini", false, dInfo);
							}
							catch (Exception e1)
							{
								InitWindow.MainPanel.WriteErrorMessage("SaveSettingToFile error: " + e1.Message);
							}
							scandcount++;
							Dispatcher.Invoke((System.Action)delegate()
							{
								lbChannelCount.Content = scandcount.ToString() + " " + TalviVelUtility.Utility.GetLanuageString("Channel", "Channel");
							}, DispatcherPriority.ApplicationIdle);
						}
						// Advances once per accepted pass, even when it yielded no stored program,
						// keeping the three per-pass arrays aligned.
						iDfreqtableList++;
					}
					try
					{
						// Estimated total seconds: average time per finished row times remaining
						// rows, plus elapsed time. With PassTime 30 s at scanch 2 of 10 rows: 30 /
						// 3 × 7 + 30 = 100. The digits then give sec2 0, sec1 4, min2 1 and the
						// rest 0, shown as "00:01:40". A too-large value makes Convert throw,
						// which is logged.
						int estimate = Convert.ToInt32(PassTime.TotalSeconds / (scanch + 1) * (iDfreqtable.Length - scanch - 1) + PassTime.TotalSeconds);
						int hour1 = 0;
						int hour2 = 0;
						int min1 = 0;
						int min2 = 0;
						int sec1 = 0;
						int sec2 = 0;
						sec2 = estimate % 10;
						sec1 = (estimate - sec2) % 60 / 10;
						min2 = estimate / 60 % 10;
						min1 = estimate / 60 / 10 % 10;
						hour2 = estimate / 3600 / 10;
						hour1 = estimate / 3600 / 10 / 10;
						Dispatcher.Invoke((System.Action)delegate()
						{
							lbScanTime.Content = string.Format("{0:00}:{1:00}:{2:00}", PassTime.Hours, PassTime.Minutes, PassTime.Seconds) + " / " + hour1.ToString() + hour2.ToString() + ":" + min1.ToString() + min2.ToString() + ":" + sec1.ToString() + sec2.ToString();
						}, DispatcherPriority.ApplicationIdle);
						System.Windows.Forms.Application.DoEvents();
					}
					catch (Exception e2)
					{
						InitWindow.MainPanel.WriteErrorMessage("scan time: " + e2.Message);
					}
				}
				// Moves to the next row only after all of this row's passes.
				scanch++;
			}
			// At the end, one second is added to PassTime and shown as both elapsed and total.
			// PassTime is then reset and the progress controls are hidden.
			Dispatcher.Invoke((System.Action)delegate()
			{
				PassTime = PassTime.Add(TimeSpan.Parse("0:0:1"));
				lbScanTime.Content = PassTime.ToString() + " / " + PassTime.ToString();
				PassTime = TimeSpan.Parse("0");
				pbScan.Visibility = Visibility.Hidden;
				lbScanTime.Visibility = Visibility.Hidden;
			}, DispatcherPriority.ApplicationIdle);
			var audioPIDConfig = new chConfig(System.Windows.Forms.Application.StartupPath);
			Dispatcher.Invoke((System.Action)delegate()
				{
					lbChannelCount.Content = lbChannelCount.Content + "  " + TalviVelUtility.Utility.GetLanuageString("ScanOver", "Scan Over");
				}, DispatcherPriority.ApplicationIdle);
				// If any record was written, the temp file replaces Digital.ini. Otherwise
				// Digital.ini is deleted and the panel's channel text is cleared, leaving an empty
				// channel list.
				if (File.Exists(InitWindow.SettingFolder + @"\ChannelTable\Digital_temp.ini"))
				{
					File.Copy(InitWindow.SettingFolder + @"\ChannelTable\Digital_temp.ini", InitWindow.SettingFolder + @"\ChannelTable\Digital.ini", true);
					File.Delete(InitWindow.SettingFolder + @"\ChannelTable\Digital_temp.ini");
				}
				else
				{
					File.Delete(InitWindow.SettingFolder + @"\ChannelTable\Digital.ini");
					Dispatcher.Invoke((System.Action)delegate()
					{
						InitWindow.MainPanel.lbChannel.Text = String.Empty;
						InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].ChannelMessage = String.Empty;
					}, DispatcherPriority.ApplicationIdle);
				}
				// Sized to the number of stored programs. The audio arrays are preallocated before
				// getRecordbyFilename fills the records, and entries it leaves with a null CHName
				// are skipped below.
				int ChNumber = scandcount;
				ChannelConfig.DVBTCHInfo[] pInfo = new ChannelConfig.DVBTCHInfo[ChNumber];
				for (int i = 0; i < ChNumber; ++i)
				{
					pInfo[i].AudioPID = new long[10];
					pInfo[i].AudioDescript = new string[10];
					pInfo[i].AudioType = new int[10];
				}
				audioPIDConfig.getRecordbyFilename(InitWindow.SettingFolder, @"\ChannelTable\Digital.ini", ref pInfo);
				// For JP, SwitchChannel gets the loaded records and the per-pass frequency and
				// count arrays, then Digital.ini is read again into pInfo.
				if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)
				{
					SwitchChannel(pInfo, iDfreqtableNumber, iDfreqoneseqCount, iDfreqfullseqCount);
					audioPIDConfig.getRecordbyFilename(InitWindow.SettingFolder, @"\ChannelTable\Digital.ini", ref pInfo);
				}
				// ChannelNow -1 means no channel is current until SwitchChannel(0) runs in the UI
				// block below.
				InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].ChannelNow = -1;
				InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].dInfo = new ChannelConfig.DVBTCHInfo[ChNumber];
				InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].oneseq = new int[ChNumber];
				InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].fullseq = new int[ChNumber];
				InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].oneseqSubChannel = new int[ChNumber];
				InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].fullseqSubChannel = new int[ChNumber];
				int oneseqcount = 0;
				int fullseqcount = 0;
				// For JP, oneseq and fullseq receive, in file order, the record indexes of "1-seg"
				// and "full" channels, and the SubChannel arrays their CHNum. Unused tail slots
				// stay 0.
				for (int i = 0; i < ChNumber; ++i)
				{
					if (pInfo[i].CHName != null)
					{
						InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].dInfo[i] = pInfo[i];
						if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)
						{
							if (pInfo[i].CHDescript == "1-seg")
							{
								InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].oneseq[oneseqcount] = i;
								InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].oneseqSubChannel[oneseqcount] = (int)pInfo[i].CHNum;
								oneseqcount++;
							}
							else if (pInfo[i].CHDescript == "full")
							{
								InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].fullseq[fullseqcount] = i;
								InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].fullseqSubChannel[fullseqcount] = (int)pInfo[i].CHNum;
								fullseqcount++;
							}
						}
					}
				}
				// Runs on the UI thread: re-enables the panel, switches to the first channel and
				// turns EPG back on. It then refreshes the channel list and re-enables the wizard
				// controls. isScan and isFinishThread are set last.
				Dispatcher.Invoke((System.Action)delegate()
				{
					InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].Enabled = true;
					if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP && InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].is1Seq == false)
					{
						InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].Segmantchange(true);
					}
					InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].SwitchChannel(0);
					InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].ReregistryEPGCallback();
					InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].digitalTV.setEPGStatus(true);
					InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].Mute(-1);
					InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].SetChannelList();
					btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Scan", "Scan");

					btDefaultTable.IsEnabled = true;
					btCountryBack.IsEnabled = true;
					if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)
					{
						btCityBack.IsEnabled = true;
						InitWindow.isStopCheckISDBTPARSER = false;
						InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].HidePreviewPanel(false);
					}
					cbCountry.IsEnabled = true;
					cbCheckLock.IsEnabled = true;
					cbSkipTestChannel.IsEnabled = true;
					cbSkipScramble.IsEnabled = true;
					isScan = false;
					btApply.IsEnabled = true;
					isFinishThread = true;
				}, DispatcherPriority.ApplicationIdle);
		}

		/// <summary>
		/// Polls until the selected tuner's digitalTV exists, then disables itself so the scan
		/// starts once. It indexes devices by cbDevice.SelectedIndex, while the thread uses
		/// SelectedDeviceIndex.
		/// </summary>
		void CheckD_timer_Tick(object sender, EventArgs e)
		{
			if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].digitalTV != null)
			{
				CheckD_timer.IsEnabled = false;
				InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].Enabled = false;
				InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].Mute(1);
				scanch = 0;
				scandcount = 0;
				lbChannelCount.Content = String.Empty;
				lbChannelCount.Visibility = Visibility.Visible;
				// EPG is turned off for the scan and turned back on in the thread's final UI
				// block.
				InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].digitalTV.setEPGStatus(false);
				if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)
					InitWindow.isStopCheckISDBTPARSER = true;
				// This handler runs on the UI thread, so the thread's Dispatcher.Invoke calls wait
				// until it returns and see the progress setup below. ScanTime, however, is read by
				// the thread directly.
				Thread OscanThread = new Thread(new ThreadStart(DScanThread));
				OscanThread.Start();
				ScanTime = DateTime.Now;
				lbScanTime.Visibility = Visibility.Visible;
				pbScan.Visibility = Visibility.Visible;
				// Matches pbScan.Value = scanch + 1 set per row in the thread.
				pbScan.Maximum = iDfreqtable.Length;
				pbScan.Value = 0;
				tbScanResult.Text = String.Empty;
				tbScanResult.Visibility = Visibility.Visible;
				lbScanTime.Content = "00:00:00 / 00:00:00";
			}
		}
	}
}
