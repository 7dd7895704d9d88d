/*
 * Handles the wizard's single Scan/Stop button, which both starts and stops a channel scan for the
 * source chosen in cbSource: analog TV, FM, digital, ATSC, DVB-C or DVB-S. Each source uses the
 * per-tuner form of the selected device from InitWindow.MainPanel.DeviceNow, indexed by
 * cbDevice.SelectedIndex and SelectedTunerIndex. When that form exists, a click while isScan is
 * set asks for a stop. Otherwise, once isFinishThread is set, the click ends any stream, recording
 * or preview mode, loads the frequency list, locks the option controls, mutes the form and starts
 * the source's scan thread. When the form is null, the device is first opened through the matching
 * MainPanel Open_ method and a per-source check timer is enabled instead. The button caption,
 * switched between the localized Scan and Stop strings, then decides whether Apply is enabled.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Threading;
using Microsoft.Win32;
using TalviVelUtility;
using TalviVel.GC;
using ChannelConfig;
using VelneBex;

namespace VelneBex
{
    /// <summary>
    /// Wizard.xaml 的互動邏輯
    /// </summary>
    public partial class Wizard : Window
    {
        /// <summary>
        /// Runs on the UI thread and shares two flags with the rest of the wizard. isScan true
        /// means a scan has been started or its device is being opened, and a new start is only
        /// allowed while isFinishThread is true. If the form is present, isScan is false and
        /// isFinishThread is also false, a click starts nothing and only refreshes btApply at the
        /// end.
        /// </summary>
        private void btScanNow_Click(object sender, RoutedEventArgs e)
        {
            RegistryKey RegeditFolder;
            // The CheckLock option is read again from the current-user key at InitWindow.RegKey on
            // every click, before any branch runs, so a scan started here uses the saved value. If
            // the CheckLock value is absent, GetValue returns the default true. If the key itself
            // is missing, CheckLock keeps its previous value.
            RegeditFolder = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (RegeditFolder != null)
            {
                InitWindow.MainPanel.CheckLock = Convert.ToBoolean(RegeditFolder.GetValue("CheckLock", true));
            }
            // The source is matched with Contains against localized labels, in a fixed order:
            // Analog, FM, Digital, ATSC, DVB-C, DVB-S. The first label found in the selected
            // item's text wins, so a text holding two labels runs only the earlier branch. A text
            // holding none of them runs no branch and only reaches the Apply update at the end.
            if (cbSource.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Analog", "Analog")))
            {
                #region ATV
                // Analog scanning, like digital and DVB-C below, needs a country entry with
                // non-empty text. With an empty entry the click does nothing except the Apply
                // update.
                if (cbCountry.Items[cbCountry.SelectedIndex].ToString() != string.Empty)
                {
                    if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex] != null)
                    {
                        // Stop request for an analog scan: clearing isScan and disabling
                        // CountScanTime is all this path does. The caption stays Stop here, so the
                        // check at the end keeps btApply disabled.
                        if (isScan)
                        {
                            isScan = false;
                            CountScanTime.IsEnabled = false;
                        }
                        else if (isFinishThread)
                        {
                            // The analog frequency list is loaded using the count name that
                            // matches the input type. If the input type text contains neither
                            // Cable nor Antenna, no list is loaded here, although the tuner is
                            // still started in antenna mode below.
                            if (cbInputType.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Cable", "Cable")))
                            {
                                getAnalogFreqList("CableCount");
                            }
                            else if (cbInputType.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Antenna", "Antenna")))
                            {
                                getAnalogFreqList("AntennaCount");
                            }

                            // Only the first active mode among stream, capture and preview is
                            // ended, tested in that order, so a form in two of these modes has
                            // only the first one stopped. Capture is ended with Recording(-1).
                            if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].isTSMode)
                            {
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].StopTS(false);
                            }
                            else if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].isCaptureMode)
                            {
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].Recording(-1);
                            }
                            else if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].isChannelPreviewMode)
                            {
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].StopChannelPreview();
                            }
                            // The table and country controls are locked and the caption changed to
                            // Stop before the tuner starts, so the same button now acts as the
                            // stop control.
                            btDefaultTable.IsEnabled = false;
                            btCountryBack.IsEnabled = false;
                            cbCountry.IsEnabled = false;
                            btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Stop", "Stop");
                            // The form is disabled and muted with Mute(1) for the length of the
                            // scan.
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].Enabled = false;
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].Mute(1);
                            // ExecuteATV always uses the tuner video source. The input type
                            // selects cable, and both Antenna and any unmatched text fall to
                            // antenna.
                            if (cbInputType.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Cable", "Cable")))
                            {
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].ExecuteATV(TalviVel.GC.AnalogType.VideoSource.vidSrcTVTuner, TalviVel.GC.AnalogType.AnalogInputType.aitCable);
                            }
                            else if (cbInputType.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Antenna", "Antenna")))
                            {
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].ExecuteATV(TalviVel.GC.AnalogType.VideoSource.vidSrcTVTuner, TalviVel.GC.AnalogType.AnalogInputType.aitAntenna);
                            }
                            else
                            {
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].ExecuteATV(TalviVel.GC.AnalogType.VideoSource.vidSrcTVTuner, TalviVel.GC.AnalogType.AnalogInputType.aitAntenna);
                            }

                            // For devices flagged E390 in DeviceIs, a scan flag value of "1" is
                            // written under the current-user key opened here. OpenSubKey returns
                            // null when that key is absent, and then nothing is written or
                            // created.
                            if (InitWindow.MainPanel.DeviceIs[cbDevice.SelectedIndex].E390)
                            {
                                RegistryKey US = Registry.CurrentUser.OpenSubKey("Software\\Trident", true);
                                if (US != null)
                                {
                                    US.SetValue("TridentScan", "1");
                                }
                            }
                            // scanch and scandcount are reset to 0 and the channel-count label is
                            // emptied before the thread starts, so counts from an earlier scan do
                            // not carry over.
                            scanch = 0;
                            scandcount = 0;
                            lbChannelCount.Content = string.Empty;
                            lbChannelCount.Visibility = Visibility.Visible;
                            // isScan is set before the thread starts, so any click that arrives
                            // while the thread runs takes the stop branch above.
                            isScan = true;
                            Thread scanThread = new Thread(new ThreadStart(AScanThread));
                            scanThread.Start();
                            // Analog scans are timed with the CountScanTime timer rather than
                            // ScanTime. The progress bar uses a fixed Maximum of 160 instead of a
                            // table length, and Value starts at 0.
                            CountScanTime.IsEnabled = true;
                            lbScanTime.Visibility = Visibility.Visible;
                            pbScan.Visibility = Visibility.Visible;
                            pbScan.Maximum = 160.0;
                            pbScan.Value = 0;
                            // tbMemo is hidden and tbScanResult is cleared and shown, so this
                            // scan's results take the place of the memo text.
                            tbMemo.Visibility = Visibility.Hidden;
                            tbScanResult.Text = string.Empty;
                            tbScanResult.Visibility = Visibility.Visible;
                            lbScanTime.Content = string.Empty;
                        }
                    }
                    else if (!isScan && isFinishThread)
                    {
                        // No analog form exists yet for this tuner, so the device must be opened
                        // first. isScan is set at once, so a second click cannot start another
                        // open while this one is pending, because this branch requires isScan to
                        // be false.
                        isScan = true;
                        btDefaultTable.IsEnabled = false;
                        btCountryBack.IsEnabled = false;
                        cbCountry.IsEnabled = false;
                        btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Stop", "Stop");
                        // The frequency list is loaded before the device is opened, using the same
                        // input-type rule as the path above.
                        if (cbInputType.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Cable", "Cable")))
                        {
                            getAnalogFreqList("CableCount");
                        }
                        else if (cbInputType.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Antenna", "Antenna")))
                        {
                            getAnalogFreqList("AntennaCount");
                        }

                        // Open_Cable or Open_Antenna is chosen from the input type, with antenna
                        // as the fallback. On a false result the caption, the table and country
                        // controls and isScan are restored. The early return then skips the Apply
                        // update at the end, so btApply keeps its previous state.
                        if (cbInputType.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Cable", "Cable")))
                        {
                            if (!InitWindow.MainPanel.Open_Cable(cbDevice.SelectedIndex, SelectedTunerIndex))
                            {
                                btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Scan", "Scan");
                                btDefaultTable.IsEnabled = true;
                                btCountryBack.IsEnabled = true;
                                cbCountry.IsEnabled = true;
                                isScan = false;
                                return;
                            }
                        }
                        else if (cbInputType.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Antenna", "Antenna")))
                        {
                            if (!InitWindow.MainPanel.Open_Antenna(cbDevice.SelectedIndex, SelectedTunerIndex))
                            {
                                btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Scan", "Scan");
                                btDefaultTable.IsEnabled = true;
                                btCountryBack.IsEnabled = true;
                                cbCountry.IsEnabled = true;
                                isScan = false;
                                return;
                            }
                        }
                        else
                        {
                            if (!InitWindow.MainPanel.Open_Antenna(cbDevice.SelectedIndex, SelectedTunerIndex))
                            {
                                btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Scan", "Scan");
                                btDefaultTable.IsEnabled = true;
                                btCountryBack.IsEnabled = true;
                                cbCountry.IsEnabled = true;
                                isScan = false;
                                return;
                            }
                        }
                        // After a successful open, CheckA_timer is enabled instead of starting
                        // AScanThread here. The progress bar, counters and result box are not set
                        // up on this path.
                        CheckA_timer.IsEnabled = true;
                    }
                }
                #endregion
            }
            else if (cbSource.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("FM", "FM")))
            {
                #region FTV
                // FM has no country requirement. Its stop request only clears isScan, without
                // stopping a parser or changing a timer.
                if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex] != null)
                {
                    if (isScan)
                    {
                        isScan = false;
                    }
                    else if (isFinishThread)
                    {
                        // Only capture mode is ended before an FM scan, through Recording(-1).
                        if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].isCaptureMode)
                        {
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].Recording(-1);
                        }
                        // Unlike the analog path, the FM path leaves cbCountry enabled. It calls
                        // ExecuteFM before disabling and muting the form.
                        getFMFreqList();
                        btDefaultTable.IsEnabled = false;
                        btCountryBack.IsEnabled = false;
                        btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Stop", "Stop");
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].ExecuteFM();
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].Enabled = false;
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].Mute(1);
                        // fInfo gets a new array of 100 entries for each scan, which drops the
                        // results of any earlier FM scan.
                        fInfo = new FMInfo[100];
                        scanch = 0;
                        scandcount = 0;
                        lbChannelCount.Content = string.Empty;
                        lbChannelCount.Visibility = Visibility.Visible;
                        isScan = true;
                        Thread scanThread = new Thread(new ThreadStart(FScanThread));
                        scanThread.Start();
                        // ScanTime records the start time for FM and the digital sources.
                        // pbScan.Maximum is set to the length of the FM frequency table.
                        ScanTime = DateTime.Now;
                        lbScanTime.Visibility = Visibility.Visible;
                        pbScan.Visibility = Visibility.Visible;
                        pbScan.Maximum = iFfreqtable.Length;
                        pbScan.Value = 0;
                        tbMemo.Visibility = Visibility.Hidden;
                        tbScanResult.Text = string.Empty;
                        tbScanResult.Visibility = Visibility.Visible;
                        lbScanTime.Content = string.Empty;
                    }
                }
                else if (!isScan && isFinishThread)
                {
                    // Without an FM form, the device is opened through Open_FM. A failure restores
                    // the caption, the table buttons and isScan, then returns before the Apply
                    // update. Success enables CheckF_timer.
                    isScan = true;
                    getFMFreqList();
                    btDefaultTable.IsEnabled = false;
                    btCountryBack.IsEnabled = false;
                    btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Stop", "Stop");
                    if (!InitWindow.MainPanel.Open_FM(cbDevice.SelectedIndex, SelectedTunerIndex))
                    {
                        btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Scan", "Scan");
                        btDefaultTable.IsEnabled = true;
                        btCountryBack.IsEnabled = true;
                        isScan = false;
                        return;
                    }
                    CheckF_timer.IsEnabled = true;
                }
                #endregion
            }
            else if (cbSource.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Digital", "Digital")))
            {
                #region DTV
                // Digital scanning also needs a country entry with non-empty text.
                if (cbCountry.Items[cbCountry.SelectedIndex].ToString() != string.Empty)
                {
                    if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex] != null)
                    {
                        if (isScan)
                        {
                            // Stopping a digital scan clears isScan and also calls stopParser on
                            // the form's digitalTV object.
                            isScan = false;
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].digitalTV.stopParser();
                        }
                        else if (isFinishThread)
                        {
                            if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].isTSMode)
                            {
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].StopTS(false);
                            }
                            else if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].isCaptureMode)
                            {
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].Recording(false, -1);
                            }
                            else if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].isChannelPreviewMode)
                            {
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].StopChannelPreview();
                            }
                            // With the JP country code, the selected city text is saved in selCity
                            // and the city back button is locked as well. This read assumes
                            // cbCity.SelectedIndex points at a valid item.
                            getDigitalFreqList();
                            if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)
                            {
                                selCity = cbCity.Items[cbCity.SelectedIndex].ToString();
                            }
                            btDefaultTable.IsEnabled = false;
                            btCountryBack.IsEnabled = false;
                            if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)
                            {
                                btCityBack.IsEnabled = false;
                            }
                            // The lock, test-channel and scrambled-channel check boxes are locked
                            // too, so their values cannot change while the scan runs.
                            cbCheckLock.IsEnabled = false;
                            cbSkipTestChannel.IsEnabled = false;
                            cbSkipScramble.IsEnabled = false;
                            cbCountry.IsEnabled = false;
                            btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Stop", "Stop");
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].Enabled = false;
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].Mute(1);
                            scanch = 0;
                            scandcount = 0;
                            lbChannelCount.Content = string.Empty;
                            lbChannelCount.Visibility = Visibility.Visible;
                            // EPG handling is turned off with setEPGStatus(false) before scanning.
                            // The ATSC, DVB-C and DVB-S paths do the same on their own objects.
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].digitalTV.setEPGStatus(false);
                            // The progress UI is set up before the branch below, so it is ready
                            // even when the restart path opens the device instead of starting a
                            // thread.
                            ScanTime = DateTime.Now;
                            lbScanTime.Visibility = Visibility.Visible;
                            pbScan.Visibility = Visibility.Visible;
                            pbScan.Maximum = iDfreqtable.Length;
                            pbScan.Value = 0;
                            tbMemo.Visibility = Visibility.Hidden;
                            tbScanResult.Text = string.Empty;
                            tbScanResult.Visibility = Visibility.Visible;
                            lbScanTime.Content = string.Empty;
                            // When bNeedRestart is set, it is cleared first. The form is then
                            // closed, disposed and removed from DeviceNow, SwitchDMBMode is called
                            // and the device is reopened with Open_Digital. Success enables
                            // CheckD_timer rather than starting DScanThread. isScan is not set on
                            // this path, and a failed open re-enables the locked controls and
                            // returns before the Apply update.
                            if (bNeedRestart == true)
                            {
                                bNeedRestart = false;
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].Close();
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].Dispose();
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex] = null;
                                InitWindow.MainPanel.SwitchDMBMode();
                                if (!InitWindow.MainPanel.Open_Digital(cbDevice.SelectedIndex, SelectedTunerIndex))
                                {
                                    btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Scan", "Scan");
                                    btDefaultTable.IsEnabled = true;
                                    btCountryBack.IsEnabled = true;
                                    if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)
                                    {
                                        btCityBack.IsEnabled = true;
                                    }
                                    cbCheckLock.IsEnabled = true;
                                    cbSkipTestChannel.IsEnabled = true;
                                    cbSkipScramble.IsEnabled = true;
                                    cbCountry.IsEnabled = true;
                                    return;
                                }
                                CheckD_timer.IsEnabled = true;
                            }
                            else
                            {
                                // In the normal case, isScan and InitWindow.isStopCheckISDBTPARSER
                                // are both set before DScanThread starts.
                                isScan = true;
                                InitWindow.isStopCheckISDBTPARSER = true;
                                Thread scanThread = new Thread(new ThreadStart(DScanThread));
                                scanThread.Start();
                            }
                        }
                    }
                    else if (!isScan && isFinishThread)
                    {
                        // Without a digital form, the list loading, city capture and control locks
                        // match the path above, and Open_Digital then opens the device. A failure
                        // unlocks every control, clears isScan and returns before the Apply
                        // update. Success enables CheckD_timer.
                        isScan = true;
                        getDigitalFreqList();
                        if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)
                        {
                            selCity = cbCity.Items[cbCity.SelectedIndex].ToString();
                        }
                        btDefaultTable.IsEnabled = false;
                        btCountryBack.IsEnabled = false;
                        if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)
                        {
                            btCityBack.IsEnabled = false;
                        }
                        cbCheckLock.IsEnabled = false;
                        cbSkipTestChannel.IsEnabled = false;
                        cbSkipScramble.IsEnabled = false;
                        cbCountry.IsEnabled = false;
                        btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Stop", "Stop");
                        if (!InitWindow.MainPanel.Open_Digital(cbDevice.SelectedIndex, SelectedTunerIndex))
                        {
                            btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Scan", "Scan");
                            btDefaultTable.IsEnabled = true;
                            btCountryBack.IsEnabled = true;
                            if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)
                            {
                                btCityBack.IsEnabled = true;
                            }
                            cbCheckLock.IsEnabled = true;
                            cbSkipTestChannel.IsEnabled = true;
                            cbSkipScramble.IsEnabled = true;
                            cbCountry.IsEnabled = true;
                            isScan = false;
                            return;
                        }
                        CheckD_timer.IsEnabled = true;
                    }
                }
                #endregion
            }
            else if (cbSource.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("ATSC", "ATSC")))
            {
                #region ZALRIMEX
                // ATSC needs no country entry, and its stop request only clears isScan.
                if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex] != null)
                {
                    if (isScan)
                    {
                        isScan = false;
                    }
                    else if (isFinishThread)
                    {
                        if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].isTSMode)
                        {
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].StopTS(false);
                        }
                        else if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].isCaptureMode)
                        {
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].Recording(false, -1);
                        }
                        else if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].isChannelPreviewMode)
                        {
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].StopChannelPreview();
                        }
                        // Besides the common options, the antenna, 8VSB and three QAM check boxes
                        // are locked, so the modulation choices stay fixed while the ATSC scan
                        // runs.
                        getATSCFreqList();
                        btDefaultTable.IsEnabled = false;
                        btCountryBack.IsEnabled = false;
                        cbCheckLock.IsEnabled = false;
                        cbSkipTestChannel.IsEnabled = false;
                        cbSkipScramble.IsEnabled = false;
                        cbAntenna.IsEnabled = false;
                        cb8VSB.IsEnabled = false;
                        cbQAMSTD.IsEnabled = false;
                        cbQAMHRC.IsEnabled = false;
                        cbQAMIRC.IsEnabled = false;
                        btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Stop", "Stop");
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].Enabled = false;
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].Mute(1);
                        scanch = 0;
                        scandcount = 0;
                        lbChannelCount.Content = string.Empty;
                        lbChannelCount.Visibility = Visibility.Visible;
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].atsctv.setEPGStatus(false);
                        isScan = true;
                        // TScanThread is the ATSC worker started here, and pbScan.Maximum is set
                        // to iTfreqtable.Length.
                        Thread scanThread = new Thread(new ThreadStart(TScanThread));
                        scanThread.Start();
                        ScanTime = DateTime.Now;
                        lbScanTime.Visibility = Visibility.Visible;
                        pbScan.Visibility = Visibility.Visible;
                        pbScan.Maximum = iTfreqtable.Length;
                        pbScan.Value = 0;
                        tbMemo.Visibility = Visibility.Hidden;
                        tbScanResult.Text = string.Empty;
                        tbScanResult.Visibility = Visibility.Visible;
                        lbScanTime.Content = string.Empty;
                    }
                }
                else if (!isScan && isFinishThread)
                {
                    // Without an ATSC form, Open_ATSC opens the device. A failure re-enables every
                    // control locked above, clears isScan and returns before the Apply update.
                    // Success enables CheckT_timer.
                    isScan = true;
                    getATSCFreqList();
                    btDefaultTable.IsEnabled = false;
                    btCountryBack.IsEnabled = false;
                    cbCheckLock.IsEnabled = false;
                    cbSkipTestChannel.IsEnabled = false;
                    cbSkipScramble.IsEnabled = false;
                    cbAntenna.IsEnabled = false;
                    cb8VSB.IsEnabled = false;
                    cbQAMSTD.IsEnabled = false;
                    cbQAMHRC.IsEnabled = false;
                    cbQAMIRC.IsEnabled = false;
                    btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Stop", "Stop");
                    if (!InitWindow.MainPanel.Open_ATSC(cbDevice.SelectedIndex, SelectedTunerIndex))
                    {
                        btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Scan", "Scan");
                        btDefaultTable.IsEnabled = true;
                        btCountryBack.IsEnabled = true;
                        cbCheckLock.IsEnabled = true;
                        cbSkipTestChannel.IsEnabled = true;
                        cbSkipScramble.IsEnabled = true;
                        cbAntenna.IsEnabled = true;
                        cb8VSB.IsEnabled = true;
                        cbQAMSTD.IsEnabled = true;
                        cbQAMHRC.IsEnabled = true;
                        cbQAMIRC.IsEnabled = true;
                        isScan = false;
                        return;
                    }
                    CheckT_timer.IsEnabled = true;
                }
                #endregion
            }
            else if (cbSource.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("DVBC", "DVB-C")))
            {
                #region CTV
                // DVB-C needs a country entry with non-empty text. Its stop request clears isScan
                // and calls stopParser on the form's CTV object.
                if (cbCountry.Items[cbCountry.SelectedIndex].ToString() != string.Empty)
                {
                    if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex] != null)
                    {
                        if (isScan)
                        {
                            isScan = false;
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].CTV.stopParser();
                        }
                        else if (isFinishThread)
                        {
                            if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].isTSMode)
                            {
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].StopTS(false);
                            }
                            else if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].isCaptureMode)
                            {
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].Recording(false, -1);
                            }
                            else if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].isChannelPreviewMode)
                            {
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].StopChannelPreview();
                            }
                            // The DVB-C path also locks cbSymbolRate, along with the country and
                            // option controls.
                            getDVBCFreqList();
                            btDefaultTable.IsEnabled = false;
                            btCountryBack.IsEnabled = false;
                            cbCheckLock.IsEnabled = false;
                            cbSkipTestChannel.IsEnabled = false;
                            cbSkipScramble.IsEnabled = false;
                            cbCountry.IsEnabled = false;
                            cbSymbolRate.IsEnabled = false;
                            btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Stop", "Stop");
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].Enabled = false;
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].Mute(1);
                            scanch = 0;
                            scandcount = 0;
                            lbChannelCount.Content = string.Empty;
                            lbChannelCount.Visibility = Visibility.Visible;
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].CTV.setEPGStatus(false);
                            isScan = true;
                            Thread scanThread = new Thread(new ThreadStart(CScanThread));
                            scanThread.Start();
                            ScanTime = DateTime.Now;
                            lbScanTime.Visibility = Visibility.Visible;
                            pbScan.Visibility = Visibility.Visible;
                            pbScan.Maximum = iDfreqtable.Length;
                            pbScan.Value = 0;
                            tbMemo.Visibility = Visibility.Hidden;
                            tbScanResult.Text = string.Empty;
                            tbScanResult.Visibility = Visibility.Visible;
                            lbScanTime.Content = string.Empty;
                        }
                    }
                    else if (!isScan && isFinishThread)
                    {
                        // Without a DVB-C form, Open_DVBC opens the device. A failure unlocks the
                        // controls, including cbSymbolRate, clears isScan and returns before the
                        // Apply update. Success enables CheckC_timer.
                        isScan = true;
                        getDVBCFreqList();
                        btDefaultTable.IsEnabled = false;
                        btCountryBack.IsEnabled = false;
                        cbCheckLock.IsEnabled = false;
                        cbSkipTestChannel.IsEnabled = false;
                        cbSkipScramble.IsEnabled = false;
                        cbCountry.IsEnabled = false;
                        cbSymbolRate.IsEnabled = false;
                        btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Stop", "Stop");
                        if (!InitWindow.MainPanel.Open_DVBC(cbDevice.SelectedIndex, SelectedTunerIndex))
                        {
                            btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Scan", "Scan");
                            btDefaultTable.IsEnabled = true;
                            btCountryBack.IsEnabled = true;
                            cbCheckLock.IsEnabled = true;
                            cbSkipTestChannel.IsEnabled = true;
                            cbSkipScramble.IsEnabled = true;
                            cbCountry.IsEnabled = true;
                            cbSymbolRate.IsEnabled = true;
                            isScan = false;
                            return;
                        }
                        CheckC_timer.IsEnabled = true;
                    }
                }
                #endregion
            }
            else if (cbSource.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("DVBS", "DVB-S")))
            {
                #region STV
                // DVB-S needs no country entry. A stop request clears isScan and calls stopParser
                // on satelliteTV.
                if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex] != null)
                {
                    if (isScan)
                    {
                        isScan = false;
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].satelliteTV.stopParser();
                    }
                    else if (isFinishThread)
                    {
                        // getSatelliteFreqList must return true before anything is stopped or
                        // locked. When it returns false, a message asks the user to select a
                        // satellite and no scan starts, so the caption stays Scan.
                        if (getSatelliteFreqList())
                        {
                            if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].isTSMode)
                            {
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].StopTS(false);
                            }
                            else if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].isCaptureMode)
                            {
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].Recording(false, -1);
                            }
                            else if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].isChannelPreviewMode)
                            {
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].StopChannelPreview();
                            }
                            btDefaultTable.IsEnabled = false;
                            btCountryBack.IsEnabled = false;
                            cbCheckLock.IsEnabled = false;
                            cbSkipTestChannel.IsEnabled = false;
                            cbSkipScramble.IsEnabled = false;
                            // The DiSEqC box and all four satellite selectors and their buttons
                            // are locked, so the satellite set cannot change during the scan.
                            cbDiseqc.IsEnabled = false;
                            cbFirstSatellite.IsEnabled = false;
                            cbSecondSatellite.IsEnabled = false;
                            cbThirdSatellite.IsEnabled = false;
                            cbFourthSatellite.IsEnabled = false;
                            btFirstSatellite.IsEnabled = false;
                            btSecondSatellite.IsEnabled = false;
                            btThirdSatellite.IsEnabled = false;
                            btFourthSatellite.IsEnabled = false;
                            btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Stop", "Stop");
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].Enabled = false;
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].Mute(1);
                            scanch = 0;
                            scandcount = 0;
                            lbChannelCount.Content = string.Empty;
                            lbChannelCount.Visibility = Visibility.Visible;
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].satelliteTV.setEPGStatus(false);
                            isScan = true;
                            Thread scanThread = new Thread(new ThreadStart(SScanThread));
                            scanThread.Start();
                            ScanTime = DateTime.Now;
                            lbScanTime.Visibility = Visibility.Visible;
                            pbScan.Visibility = Visibility.Visible;
                            // iSfreqtable is a collection rather than an array, so the maximum is
                            // taken from Count.
                            pbScan.Maximum = iSfreqtable.Count;
                            pbScan.Value = 0;
                            tbMemo.Visibility = Visibility.Hidden;
                            tbScanResult.Text = string.Empty;
                            tbScanResult.Visibility = Visibility.Visible;
                            lbScanTime.Content = string.Empty;
                        }
                        else
                        {
                            System.Windows.MessageBox.Show(TalviVelUtility.Utility.GetLanuageString("SelectSatellite", "Please select satellite to scan channel"));
                        }
                    }
                }
                else if (getSatelliteFreqList())
                {
                    if (!isScan && isFinishThread)
                    {
                        isScan = true;
                        btDefaultTable.IsEnabled = false;
                        btCountryBack.IsEnabled = false;
                        cbCheckLock.IsEnabled = false;
                        cbSkipTestChannel.IsEnabled = false;
                        cbSkipScramble.IsEnabled = false;
                        cbDiseqc.IsEnabled = false;
                        cbFirstSatellite.IsEnabled = false;
                        cbSecondSatellite.IsEnabled = false;
                        cbThirdSatellite.IsEnabled = false;
                        cbFourthSatellite.IsEnabled = false;
                        btFirstSatellite.IsEnabled = false;
                        btSecondSatellite.IsEnabled = false;
                        btThirdSatellite.IsEnabled = false;
                        btFourthSatellite.IsEnabled = false;
                        btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Stop", "Stop");
                        // If Open_DVBS fails, all locked controls are re-enabled, isScan is
                        // cleared and the handler returns before the Apply update. Success enables
                        // CheckS_timer.
                        if (!InitWindow.MainPanel.Open_DVBS(cbDevice.SelectedIndex, SelectedTunerIndex))
                        {
                            btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Scan", "Scan");
                            btDefaultTable.IsEnabled = true;
                            btCountryBack.IsEnabled = true;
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
                            isScan = false;
                            return;
                        }
                        CheckS_timer.IsEnabled = true;
                    }
                }
                else
                {
                    System.Windows.MessageBox.Show(TalviVelUtility.Utility.GetLanuageString("SelectSatellite", "Please select satellite to scan channel"));
                }
                #endregion
            }
            // btApply is disabled whenever the caption equals the localized Stop string. That
            // covers a scan just started and, because the stop branches leave the caption
            // unchanged, a stop just requested. Any other caption enables it, and the early
            // returns above skip this step entirely.
            if (TalviVelUtility.Utility.GetLanuageString("Stop", "Stop").CompareTo(Convert.ToString(btScanNow.Content)) == 0)
            {
                btApply.IsEnabled = false;
            }
            else
            {
                btApply.IsEnabled = true;
            }
        }
    }
}
