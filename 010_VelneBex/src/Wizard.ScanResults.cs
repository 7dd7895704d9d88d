/*
 * Reorders a scanned digital channel table by logical channel number and saves it. It also drives
 * the wizard's device and source combo boxes to preselect a tuner mode, and provides small UI
 * helpers that report scan progress and restore the page when a scan ends. SwitchChannel is static
 * and works only on its arguments: it regroups records by the frequency table, numbers services
 * that share a frequency, sorts them and writes Digital.ini. The Show methods call getDevicelist,
 * then select and trigger the device, the source and, for analog, the input type, in that order.
 * The scan helpers read and write fields shared with the scanning code (scanch, scandcount,
 * PassTime, isScan, isFinishThread) and change WPF controls, so they must run on the window's UI
 * thread.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using TalviVelUtility;
using ChannelConfig;

namespace VelneBex
{
    /// <summary>
    /// Interaction logic for Wizard.xaml
    /// </summary>
    public partial class Wizard : Window
    {
        /// <summary>
        /// Rebuilds dInfo in place by regrouping records in the order of iDfreqtableNumber,
        /// renumbering them, sorting by LCN and saving the result. For each frequency-table entry,
        /// iDfreqoneseqCount and iDfreqfullseqCount give how many non-"full" and "full" services
        /// share that frequency, so both arrays must be at least as long as iDfreqtableNumber.
        /// dInfo may hold at most 160 records, the size of the working buffer.
        /// </summary>
        internal static void SwitchChannel(ChannelConfig.DVBTCHInfo[] dInfo, int[] iDfreqtableNumber, int[] iDfreqoneseqCount, int[] iDfreqfullseqCount)
        {
            // The working buffer has a fixed 160 slots, and each slot gets its own ten-entry audio
            // arrays, so slots never filled by the regrouping still carry allocated arrays when
            // they are copied back into dInfo.
            ChannelConfig.DVBTCHInfo[] dinfo = new ChannelConfig.DVBTCHInfo[160];
            int _full = 0;
            int _one = 0;
            int nFullNum = 1;
            int nOneNum = 1;
            for (int i = 0; i < 160; i++)
            {
                dinfo[i].AudioPID = new long[10];
                dinfo[i].AudioDescript = new string[10];
                dinfo[i].AudioType = new int[10];
            }
            // nIndex is the next free buffer slot and also becomes each copied record's IndexNum,
            // so IndexNum starts out equal to the record's position.
            int nIndex = 0;
            for (int i = 0; i < iDfreqtableNumber.Length; i++)
            {
                bool breakfreq = false;
                int nFrequencyFull = 0;
                int nFrequencyOne = 0;
                int nsubFull = 1;
                int nsubOne = 1;
                // These per-frequency counts decide whether the services on this frequency get a
                // sub-number suffix.
                nFrequencyOne = iDfreqoneseqCount[i];
                nFrequencyFull = iDfreqfullseqCount[i];
                if (!breakfreq)
                {
                    // Every record whose Frequency matches the table entry is copied, keeping its
                    // original relative order. A record whose frequency is absent from the table
                    // is not copied, and a frequency listed twice copies its records twice.
                    for (int j = 0; j < dInfo.Length; j++)
                    {
                        if (dInfo[j].Frequency == iDfreqtableNumber[i])
                        {
                            dinfo[nIndex] = dInfo[j];
                            dinfo[nIndex].IndexNum = nIndex;
                            if (dinfo[nIndex].CHDescript == "full")
                            {
                                dinfo[nIndex].CHNum = dInfo[j].CHNum;
                                // LCN keeps the plain channel number so the sort can keep all
                                // services of one physical channel together, while CHNum may
                                // receive a suffix below.
                                dinfo[nIndex].LCN = dInfo[j].CHNum;
                                if (nFrequencyFull > 1)
                                {
                                    // Adding an int to a string concatenates digits. With CHNum 27
                                    // and two full services on the frequency, the first becomes
                                    // 271 and the second 272; a lone service stays 27.
                                    dinfo[nIndex].CHNum = (Convert.ToInt32(dinfo[nIndex].CHNum + (nsubFull.ToString())));
                                    nsubFull++;
                                }
                                _full++;
                            }
                            else
                            {
                                dinfo[nIndex].CHNum = dInfo[j].CHNum;
                                dinfo[nIndex].LCN = dInfo[j].CHNum;
                                if (nFrequencyOne > 1)
                                {
                                    // This uses the same suffix scheme with its own counter, so
                                    // full and non-full services on one frequency are numbered
                                    // independently: the first of each kind on channel 27 becomes
                                    // 271.
                                    dinfo[nIndex].CHNum = (Convert.ToInt32(dinfo[nIndex].CHNum + (nsubOne.ToString())));
                                    nsubOne++;
                                }

                                _one++;
                            }
                            nIndex += 1;
                        }
                    }
                    if (nFrequencyOne > 0)
                    {
                        nOneNum++;
                    }

                    if (nFrequencyFull > 0)
                    {
                        nFullNum++;
                    }

                }
            }

            // Scratch record that serves as the temporary during swaps in the sort.
            ChannelConfig.DVBTCHInfo dvbtch = new DVBTCHInfo();
            dvbtch.AudioPID = new long[10];
            dvbtch.AudioDescript = new string[10];
            dvbtch.AudioType = new int[10];
            int indexTemp;

            // Copies the first dInfo.Length buffer slots back. Slots past the last matched record
            // are the freshly allocated buffer entries that no record filled.
            for (int i = 0; i < dInfo.Length; i++)
            {
                dInfo[i] = dinfo[i];
            }
            // Exchange sort: each later position j is compared with position i and swapped in when
            // it should come first, so slot i ends with the smallest remaining record under these
            // rules.
            for (int i = 0; i < dInfo.Length; i++)
            {
                for (int j = i + 1; j < dInfo.Length; j++)
                {
                    if (dInfo[i].CHDescript == dInfo[j].CHDescript)     //both HD or SD
                    {
                        // Orders by ascending LCN and, for equal LCN, by ascending CHNum; for
                        // example, 272 and 271 with LCN 27 end as 271, 272.
                        if (dInfo[i].LCN > dInfo[j].LCN)
                        {
                            // The IndexNum values are swapped before the records, so each slot
                            // keeps its own IndexNum. If slot i had 3 and slot j had 5, slot i
                            // still reads 3 after both swaps while holding j's record, so IndexNum
                            // still equals array position once sorting ends.
                            indexTemp = dInfo[i].IndexNum;
                            dInfo[i].IndexNum = dInfo[j].IndexNum;
                            dInfo[j].IndexNum = indexTemp;

                            dvbtch = dInfo[i];
                            dInfo[i] = dInfo[j];
                            dInfo[j] = dvbtch;

                        }
                        else if (dInfo[i].CHNum > dInfo[j].CHNum && dInfo[i].LCN == dInfo[j].LCN)
                        {
                            indexTemp = dInfo[i].IndexNum;
                            dInfo[i].IndexNum = dInfo[j].IndexNum;
                            dInfo[j].IndexNum = indexTemp;

                            dvbtch = dInfo[i];
                            dInfo[i] = dInfo[j];
                            dInfo[j] = dvbtch;
                        }
                    }
                    else    //one HD one SD
                    {
                        // When the descriptions differ, only LCN decides; records with equal LCN
                        // stay where they are.
                        if (dInfo[i].LCN > dInfo[j].LCN)
                        {
                            indexTemp = dInfo[i].IndexNum;
                            dInfo[i].IndexNum = dInfo[j].IndexNum;
                            dInfo[j].IndexNum = indexTemp;
                            dvbtch = dInfo[i];
                            dInfo[i] = dInfo[j];
                            dInfo[j] = dvbtch;
                        }
                    }
                }
            }

            // chConfig is built from the executable's startup folder, and the sorted table is
            // written to ChannelTable\Digital.ini under InitWindow.SettingFolder.
            ChannelConfig.chConfig ch = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
            ch.setRecord(InitWindow.SettingFolder, @"\ChannelTable\Digital.ini", false, dInfo);
        }
        /// <summary>
        /// Opens the wizard on a device's analog source and then selects antenna or cable input.
        /// iDeviceID is used directly as the device combo index, and any sInputType other than
        /// "Antenna" or "Cable" skips the input-type search.
        /// </summary>
        public void ShowAnalog(Int32 iDeviceID, string sInputType)
        {
            getDevicelist();
            cbDevice.SelectedIndex = iDeviceID;
            // Click handlers are called directly with a null sender and null args, so they must
            // not depend on those arguments.
            btDevice_Click(null, null);
            int nIndex = -1;
            // The first source item whose text contains the localized "Analog" label is chosen;
            // when none matches, the source selection is left unchanged.
            for (int i = 0; i < cbSource.Items.Count; i++)
            {
                if (cbSource.Items[i].ToString().Contains(Utility.GetLanuageString("Analog", "Analog")))
                {
                    nIndex = i;
                    break;
                }
            }
            if (nIndex != -1)
            {
                cbSource.SelectedIndex = nIndex;
                btSource_Click(null, null);
            }
            if (sInputType == "Antenna")
            {
                // Looks for the first input-type item containing the localized "Antenna" label.
                for (int i = 0; i < cbInputType.Items.Count; i++)
                {
                    if (cbInputType.Items[i].ToString().Contains(Utility.GetLanuageString("Antenna", "Antenna")))
                    {
                        nIndex = i;
                        break;
                    }
                }
            }
            else if (sInputType == "Cable")
            {
                // Looks for the first input-type item containing the localized "Cable" label.
                for (int i = 0; i < cbInputType.Items.Count; i++)
                {
                    if (cbInputType.Items[i].ToString().Contains(Utility.GetLanuageString("Cable", "Cable")))
                    {
                        nIndex = i;
                        break;
                    }
                }
            }
            if (nIndex != -1)
            {
                cbInputType.SelectedIndex = nIndex;
                btInputType_Click(null, null);
            }
        }
        /// <summary>
        /// Uses the same device and source steps as ShowAnalog but matches the localized "Digital"
        /// label and has no input-type step; the ATSC, FM, DVB-C and DVB-S variants below differ
        /// only in the label text they search for.
        /// </summary>
        public void ShowDigital(Int32 iDeviceID)
        {
            getDevicelist();
            cbDevice.SelectedIndex = iDeviceID;
            btDevice_Click(null, null);
            int nIndex = -1;
            for (int i = 0; i < cbSource.Items.Count; i++)
            {
                if (cbSource.Items[i].ToString().Contains(Utility.GetLanuageString("Digital", "Digital")))
                {
                    nIndex = i;
                    break;
                }
            }
            if (nIndex != -1)
            {
                cbSource.SelectedIndex = nIndex;
                btSource_Click(null, null);
            }
        }
        public void ShowATSC(Int32 iDeviceID)
        {
            getDevicelist();
            cbDevice.SelectedIndex = iDeviceID;
            btDevice_Click(null, null);
            int nIndex = -1;
            for (int i = 0; i < cbSource.Items.Count; i++)
            {
                if (cbSource.Items[i].ToString().Contains(Utility.GetLanuageString("ATSC", "ATSC")))
                {
                    nIndex = i;
                    break;
                }
            }
            if (nIndex != -1)
            {
                cbSource.SelectedIndex = nIndex;
                btSource_Click(null, null);
            }
        }
        public void ShowFM(Int32 iDeviceID)
        {
            getDevicelist();
            cbDevice.SelectedIndex = iDeviceID;
            btDevice_Click(null, null);
            int nIndex = -1;
            for (int i = 0; i < cbSource.Items.Count; i++)
            {
                if (cbSource.Items[i].ToString().Contains(Utility.GetLanuageString("FM", "FM")))
                {
                    nIndex = i;
                    break;
                }
            }
            if (nIndex != -1)
            {
                cbSource.SelectedIndex = nIndex;
                btSource_Click(null, null);
            }
        }
        public void ShowDVBC(Int32 iDeviceID)
        {
            getDevicelist();
            cbDevice.SelectedIndex = iDeviceID;
            btDevice_Click(null, null);
            int nIndex = -1;
            for (int i = 0; i < cbSource.Items.Count; i++)
            {
                // Unlike the other variants, the second GetLanuageString argument here ("DVB-C")
                // differs from the key ("DVBC").
                if (cbSource.Items[i].ToString().Contains(Utility.GetLanuageString("DVBC", "DVB-C")))
                {
                    nIndex = i;
                    break;
                }
            }
            if (nIndex != -1)
            {
                cbSource.SelectedIndex = nIndex;
                btSource_Click(null, null);
            }
        }
        public void ShowDVBS(Int32 iDeviceID)
        {
            getDevicelist();
            cbDevice.SelectedIndex = iDeviceID;
            btDevice_Click(null, null);
            int nIndex = -1;
            for (int i = 0; i < cbSource.Items.Count; i++)
            {
                if (cbSource.Items[i].ToString().Contains(Utility.GetLanuageString("DVBS", "DVB-S")))
                {
                    nIndex = i;
                    break;
                }
            }
            if (nIndex != -1)
            {
                cbSource.SelectedIndex = nIndex;
                btSource_Click(null, null);
            }
        }
        #region scan

        private void AddScanAnalogChannel2()
        {
            // Appends the frequency of the analog entry at the current scan index scanch as a new
            // line, then scrolls so that line is visible.
            tbScanResult.Text += aInfo[scanch].Frequency + System.Environment.NewLine;
            tbScanResult.ScrollToEnd();
        }
        private void AddScanAnalogChannel3()
        {
            // Shows found versus scanned counts: with scandcount 5 and zero-based scanch 11, the
            // label reads "5/12" and the progress bar moves to 12.
            lbChannelCount.Content = scandcount.ToString() + "/" + (scanch + 1).ToString();
            pbScan.Value = scanch + 1;
        }
        private void AddScanAnalogChannel4()
        {
            // CountScanTime is disabled first so the elapsed time stops changing before the final
            // value is shown.
            CountScanTime.IsEnabled = false;
            // One second is added and the elapsed time is shown on both sides of the slash,
            // turning 00:01:29 into "00:01:30 / 00:01:30". PassTime is then reset to zero, which
            // is what TimeSpan.Parse("0") gives, so the next scan counts from nothing.
            PassTime = PassTime + TimeSpan.Parse("0:0:1");
            lbScanTime.Content = PassTime + " / " + PassTime;
            PassTime = TimeSpan.Parse("0");
            pbScan.Visibility = System.Windows.Visibility.Hidden;
            lbScanTime.Visibility = System.Windows.Visibility.Hidden;
        }

        private void AddScanAnalogChannel5()
        {
            // Appends to the count text set by AddScanAnalogChannel3, so that method must run
            // first to produce text such as "5/12 Scan Over".
            lbChannelCount.Content += " " + Utility.GetLanuageString("ScanOver", "Scan Over");
        }

        private void CheckAnalogInputType()
        {
            // Sets CableofAntenna to true for antenna and false for cable; a selection matching
            // neither label leaves it unchanged. An item must be selected, since SelectedItem is
            // dereferenced.
            if (cbInputType.SelectedItem.ToString().Contains(Utility.GetLanuageString("Antenna", "Antenna")))
            {
                CableofAntenna = true;
            }
            else if (cbInputType.SelectedItem.ToString().Contains(Utility.GetLanuageString("Cable", "Cable")))
            {
                CableofAntenna = false;
            }
        }

        private void AddScanAnalogChannel6()
        {
            // Re-enables the analog form, sets ChannelNow to 159 and then calls ChannelUp in that
            // order, then mutes with -1 and rebuilds the channel list.
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATVForm[SelectedTunerIndex].Enabled = true;
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATVForm[SelectedTunerIndex].ChannelNow = 159;
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATVForm[SelectedTunerIndex].ChannelUp();
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATVForm[SelectedTunerIndex].Mute(-1);

            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATVForm[SelectedTunerIndex].SetChannelList();
        }

        private void ResetAnalogScanControls()
        {
            // Restores the wizard controls after an analog scan; isFinishThread is set last, after
            // the buttons are re-enabled.
            isScan = false;
            cbCountry.IsEnabled = true;
            btScanNow.Content = Utility.GetLanuageString("Scan", "Scan");
            btDefaultTable.IsEnabled = true;
            btCountryBack.IsEnabled = true;
            btApply.IsEnabled = true;
            isFinishThread = true;
        }

        private void HideDigitalPreview()
        {
            // Hides the digital preview while scanning; for Japan, AddScanDigitalChannel6 shows it
            // again with HidePreviewPanel(false).
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].HidePreviewPanel(true);
        }

        private void AddScanAnalogChannel7()
        {
            // Updates only the progress bar and leaves the count label alone, unlike
            // AddScanAnalogChannel3.
            pbScan.Value = (scanch + 1);
        }

        private void ReadDigitalSkipTest()
        {
            // IsChecked is a nullable bool, so an indeterminate (null) check box counts as
            // unchecked.
            if (cbSkipTestChannel.IsChecked == true)
                skiptest = true;
            else
                skiptest = false;
        }

        private void AddScanDigitalChannel2()
        {
            // Only a line break is added to the digital result text, closing the current entry,
            // before scrolling to the end.
            tbScanResult.Text += System.Environment.NewLine;
            tbScanResult.ScrollToEnd();
        }
        private void AddScanDigitalChannel3()
        {
            // Digital scans show only the total found, such as "5 Channel", with no scanned count.
            lbChannelCount.Content = scandcount.ToString() + " " + Utility.GetLanuageString("Channel", "Channel");
        }
        private void AddScanDigitalChannel4()
        {
            // Same elapsed-time display and reset as the analog version, but CountScanTime is left
            // as it is.
            PassTime = PassTime + TimeSpan.Parse("0:0:1");
            lbScanTime.Content = PassTime + " / " + PassTime;
            PassTime = TimeSpan.Parse("0");
            pbScan.Visibility = System.Windows.Visibility.Hidden;
            lbScanTime.Visibility = System.Windows.Visibility.Hidden;
        }

        private void AddScanDigitalChannel5()
        {
                lbChannelCount.Content += "  " + Utility.GetLanuageString("ScanOver", "Scan Over");
        }

        private void ClearDigitalChannelMessage()
        {
                // Clears both the main panel's channel text and the digital form's channel
                // message.
                InitWindow.MainPanel.lbChannel.Text = string.Empty;
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].ChannelMessage = string.Empty;
        }

        private void AddScanDigitalChannel6()
        {
            // Ends a digital scan by enabling the form, setting the segment mode, tuning,
            // restarting EPG, muting, refreshing the channel list and then restoring the wizard
            // controls.
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].Enabled = true;

            // In Japan, a device whose is1Seq flag is false gets Segmantchange(true) before
            // tuning.
            if ((InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP) && !InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].is1Seq)
            {
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].Segmantchange(true);
            }
            
            // Tunes entry 0 of the newly saved channel list.
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].SwitchChannel(0);

            // The EPG callback is registered again before EPG status is switched on.
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].ReregistryEPGCallback();
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].digitalTV.setEPGStatus(true);

            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].Mute(-1);
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].SetChannelList();
            btScanNow.Content = Utility.GetLanuageString("Scan", "Scan");
            btDefaultTable.IsEnabled = true;
            btCountryBack.IsEnabled = true;
            // Japan only: re-enables the city back button, clears isStopCheckISDBTPARSER and shows
            // the preview panel again.
            if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP) //Japan
            {
                btCityBack.IsEnabled = true;
                InitWindow.isStopCheckISDBTPARSER = false;
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].DTVForm[SelectedTunerIndex].HidePreviewPanel(false);
            }
            cbCountry.IsEnabled = true;
            cbCheckLock.IsEnabled = true;
            cbSkipTestChannel.IsEnabled = true;
            cbSkipScramble.IsEnabled = true;
            // isScan is cleared and isFinishThread set only after all controls are re-enabled.
            isScan = false;
            btApply.IsEnabled = true;
            isFinishThread = true;
        }
        private void AddScanFmChannel2()
        {
            // FM indexes fInfo by scandcount, the found count, rather than by scanch as the analog
            // helper does.
            tbScanResult.Text += fInfo[scandcount].Frequency + System.Environment.NewLine;
            tbScanResult.ScrollToEnd();
        }
        private void AddScanFmChannel3()
        {
            // Same found/scanned display as AddScanAnalogChannel3, for example "3/20" with the bar
            // at 20.
            lbChannelCount.Content = scandcount.ToString() + "/" + (scanch + 1).ToString();
            pbScan.Value = scanch + 1;
        }
        private void AddScanFmChannel4()
        {
            // Stops CountScanTime, then shows and resets the elapsed time exactly as the analog
            // version does.
            CountScanTime.IsEnabled = false;
            PassTime = PassTime + TimeSpan.Parse("0:0:1");
            lbScanTime.Content = PassTime + " / " + PassTime;
            PassTime = TimeSpan.Parse("0");
            pbScan.Visibility = System.Windows.Visibility.Hidden;
            lbScanTime.Visibility = System.Windows.Visibility.Hidden;
        }

        private void AddScanFmChannel5()
        {
            lbChannelCount.Content += " " + Utility.GetLanuageString("ScanOver", "Scan Over");
        }

        private void AddScanFmChannel6()
        {
            // Ends an FM scan by enabling the form, tuning entry 0, muting and rebuilding the
            // list, then restoring the controls; there is no EPG step.
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].FMForm[SelectedTunerIndex].Enabled = true;
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].FMForm[SelectedTunerIndex].SwitchChannel(0);
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].FMForm[SelectedTunerIndex].Mute(-1);

            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].FMForm[SelectedTunerIndex].SetChannelList();
            isScan = false;
            btScanNow.Content = Utility.GetLanuageString("Scan", "Scan");
            btDefaultTable.IsEnabled = true;
            btCountryBack.IsEnabled = true;
            btApply.IsEnabled = true;
            isFinishThread = true;
        }

        private void AddScanFmChannel7()
        {
            pbScan.Value = scanch + 1;
        }
        private void AddScanDVBSChannel2()
        {
            // Appends a space and the first value of row scanch of iTfreqtable on the same line,
            // without a line break or scrolling.
            tbScanResult.Text = tbScanResult.Text + " " + Convert.ToString(iTfreqtable[scanch][0]);
        }

        private void AddScanATSCChannel2()
        {
            // ATSC result entries end with a bare line break, as in the digital helper.
            tbScanResult.Text += System.Environment.NewLine;
            tbScanResult.ScrollToEnd();
        }
        private void AddScanATSCChannel3()
        {
            // Shows only the total found, for example "4 Channel".
            lbChannelCount.Content = scandcount.ToString() + " " + Utility.GetLanuageString("Channel", "Channel");
        }
        private void AddScanATSCChannel4()
        {
            // Same elapsed-time display and reset as the digital version; CountScanTime is not
            // touched.
            PassTime = PassTime + TimeSpan.Parse("0:0:1");
            lbScanTime.Content = PassTime + " / " + PassTime;
            PassTime = TimeSpan.Parse("0");
            pbScan.Visibility = System.Windows.Visibility.Hidden;
            lbScanTime.Visibility = System.Windows.Visibility.Hidden;
        }

        private void AddScanATSCChannel5()
        {
            lbChannelCount.Content += "  " + Utility.GetLanuageString("ScanOver", "Scan Over");
        }

        private void ClearATSCChannelMessage()
        {
            // Clears the main panel channel text and the ATSC form's channel message.
            InitWindow.MainPanel.lbChannel.Text = string.Empty;
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATSCForm[SelectedTunerIndex].ChannelMessage = string.Empty;
        }

        private void AddScanATSCChannel6()
        {
            // Ends an ATSC scan; compared with the digital sequence it adds atsctv.resize() right
            // after tuning entry 0 and has no country-specific branch.
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATSCForm[SelectedTunerIndex].Enabled = true;

            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATSCForm[SelectedTunerIndex].SwitchChannel(0);
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATSCForm[SelectedTunerIndex].atsctv.resize();

            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATSCForm[SelectedTunerIndex].ReregistryEPGCallback();
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATSCForm[SelectedTunerIndex].atsctv.setEPGStatus(true);


            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATSCForm[SelectedTunerIndex].Mute(-1);

            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATSCForm[SelectedTunerIndex].SetChannelList();
            isScan = false;
            btScanNow.Content = Utility.GetLanuageString("Scan", "Scan");
            btDefaultTable.IsEnabled = true;
            btCountryBack.IsEnabled = true;
            // Re-enables the antenna, 8VSB and the three QAM modulation check boxes along with the
            // common buttons.
            cbAntenna.IsEnabled = true;
            cb8VSB.IsEnabled = true;
            cbQAMSTD.IsEnabled = true;
            cbQAMHRC.IsEnabled = true;
            cbQAMIRC.IsEnabled = true;
            btApply.IsEnabled = true;
            isFinishThread = true;
        }

        private void AddScanATSCChannel7()
        {
            pbScan.Value = scanch + 1;
        }

        private void ReadCATVSkipTest()
        {
            // An indeterminate (null) state counts as unchecked, as in ReadDigitalSkipTest.
            if (cbSkipTestChannel.IsChecked == true)
                skiptest = true;
            else
                skiptest = false;
        }

        private void ReadCATVSkipScramble()
        {
            // skipscramble is true only when the box is explicitly checked; null counts as
            // unchecked.
            if (cbSkipScramble.IsChecked == true)
                skipscramble = true;
            else
                skipscramble = false;
        }

        private void AddScanCATVChannel2()
        {
            // CATV result entries end with a bare line break and scroll to the end.
            tbScanResult.Text += System.Environment.NewLine;
            tbScanResult.ScrollToEnd();
        }
        private void AddScanCATVChannel3()
        {
            // Shows the CATV found total, for example "7 Channel".
            lbChannelCount.Content = scandcount.ToString() + " " + Utility.GetLanuageString("Channel", "Channel");
        }
        private void AddScanCATVChannel4()
        {
            // Adds one second, shows elapsed time on both sides, resets PassTime to zero and hides
            // the progress bar and time label.
            PassTime = PassTime + TimeSpan.Parse("0:0:1");
            lbScanTime.Content = PassTime + " / " + PassTime;
            PassTime = TimeSpan.Parse("0");
            pbScan.Visibility = System.Windows.Visibility.Hidden;
            lbScanTime.Visibility = System.Windows.Visibility.Hidden;
        }

        private void AddScanCATVChannel5()
        {

            // Appends the localized scan-over text to the count set by AddScanCATVChannel3.
            lbChannelCount.Content += "  " + Utility.GetLanuageString("ScanOver", "Scan Over");
        }

        private void ClearCATVChannelMessage()
        {
            // Clears the main panel channel text and the CATV form's channel message.
            InitWindow.MainPanel.lbChannel.Text = string.Empty;
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].ChannelMessage = string.Empty;
        }

        #endregion scan
    }
}
