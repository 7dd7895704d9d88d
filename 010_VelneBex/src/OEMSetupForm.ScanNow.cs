/*
 * Handles the Scan/Stop button of the OEM setup window for six signal sources: analog, FM,
 * digital, ATSC, DVB-C and DVB-S. It picks a branch by checking whether the selected source text
 * contains a localized label. Each branch uses the form stored in InitWindow.MainPanel.DeviceNow
 * for the selected device and tuner. If that form exists, the click toggles a scan: it stops by
 * clearing isScan, or it starts by leaving any running mode, loading a frequency list, locking the
 * UI, muting the form and starting a worker thread. If the form is null, the tuner is opened
 * through the matching Open_ method and a Check timer is enabled instead of a thread. A start
 * always needs isFinishThread true and isScan false, and each start resets scanch, scandcount, the
 * progress bar and the result box.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using TalviVelUtility;

namespace VelneBex
{
    /// <summary>
    /// Interaction logic for OEMSetup.xaml
    /// </summary>
    public partial class OEMSetupForm : Window
    {
        #region Event

        /// <summary>
        /// Toggles scanning for the device at cbDevice.SelectedIndex and the tuner at
        /// SelectedTunerIndex. Every branch has the same shape. If the form is present and isScan
        /// is set, the click stops. If the form is present and idle, the click starts a worker
        /// thread. If the form is absent and idle, the click opens the tuner and arms a timer. The
        /// handler assumes cbSource, cbDevice and, where they are read, cbCountry, cbInputType and
        /// cbCity have a selection. Their SelectedItem or SelectedIndex is used with no check, so a
        /// missing selection throws instead of returning quietly.
        /// </summary>
        private void btScanNow_Click(object sender, RoutedEventArgs e)
        {
            // The check uses Contains on the localized label, so if the source text holds more
            // than one label, the first matching branch in this else-if chain wins. If the text
            // contains none of the six labels, the click does nothing at all and the button keeps
            // its current text.
            if (cbSource.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Analog", "Analog")))	//Analog
            {
                // Analog needs a non-empty country entry at the selected index. An empty entry
                // skips the whole click, including the stop case, so a running analog scan cannot
                // be stopped from here while the country text is empty.
                if (cbCountry.Items[cbCountry.SelectedIndex].ToString() != string.Empty)
                {
                    // A non-null ATVForm means the analog tuner is already open, so the click is a
                    // plain start/stop toggle. A null slot means the tuner must be opened first,
                    // which the else branch further down handles.
                    if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex] != null)
                    {
                        // Stop request. Clearing isScan and disabling the CountScanTime timer are
                        // the only actions taken here. No controls are re-enabled and the button
                        // text is not reset in this handler when stopping.
                        if (isScan)
                        {
                            isScan = false;
                            CountScanTime.IsEnabled = false;
                        }
                        else
                        {
                            // A new analog scan starts only when isFinishThread is true. A click
                            // while it is false does nothing, so both the button text and isScan
                            // stay as they were.
                            if (isFinishThread)
                            {
                                // The list is picked by input type: Cable loads the "CableCount"
                                // list and Antenna loads the "AntennaCount" list. If the input
                                // text matches neither, no list is loaded here, and iAfreqtable
                                // and the progress maximum below come from whatever the table
                                // already held.
                                if (cbInputType.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Cable", "Cable")))
                                {
                                    getAnalogFreqList("CableCount");
                                }
                                else if (cbInputType.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Antenna", "Antenna")))
                                {
                                    getAnalogFreqList("AntennaCount");
                                }

                                // At most one running mode is stopped, tested in the order TS,
                                // capture, channel preview. For example, with both isTSMode and
                                // isCaptureMode true, only StopTS(false) runs.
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

                                // The UI is locked before the thread starts. Tabs, the bottom
                                // button panel, the default-table and back buttons and the country
                                // list are disabled, so these settings cannot change during the
                                // run. The button shows the localized Stop text, and because
                                // isScan becomes true, the next click takes the stop case.
                                DisableTab();
                                ButtonPanel.IsEnabled = false;
                                btDefaultTable.IsEnabled = false;
                                btCountryBack.IsEnabled = false;
                                cbCountry.IsEnabled = false;
                                btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Stop", "Stop");
                                // For the length of the scan the tuner form is disabled and muted
                                // with Mute(1). Neither step is undone in this handler.
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].Enabled = false;
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].Mute(1);
                                // ExecuteATV always gets the TV tuner video source. The input type
                                // is cable only when the text contains the Cable label; antenna is
                                // used for Antenna and also as the fallback when neither label
                                // matches.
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
                                // Only for a device whose DeviceIs entry has E390 set. OpenSubKey
                                // with writable true returns null when HKCU\Software\Trident does
                                // not exist. In that case nothing is written and the key is not
                                // created; otherwise the string value TridentScan is set to "1".
                                if (InitWindow.MainPanel.DeviceIs[cbDevice.SelectedIndex].E390)
                                {
                                    RegistryKey a_SubKey;

                                    a_SubKey = Registry.CurrentUser.OpenSubKey(@"Software\Trident", true);

                                    if (a_SubKey != null)
                                    {
                                        a_SubKey.SetValue(@"TridentScan", "1"); //for E-390, old version
                                    }
                                }

                                // The per-scan counters scanch and scandcount go back to 0, and
                                // the channel-count label is cleared and shown, before the worker
                                // starts. isScan is set true before Thread.Start, so it already
                                // reads true when AScanThread begins.
                                scanch = 0;
                                scandcount = 0;
                                lbChannelCount.Content = string.Empty;
                                lbChannelCount.Visibility = Visibility.Visible;
                                isScan = true;
                                // AScanThread runs on a new thread with the default IsBackground
                                // false. It is a foreground thread, so while it runs it keeps the
                                // process alive. The UI thread carries on at once to arm the timer
                                // and prepare the progress display.
                                Thread AScanThread_Thread = new Thread(new ThreadStart(AScanThread));
                                AScanThread_Thread.Start();
                                // Analog timing uses the CountScanTime timer. The other sources
                                // instead record ScanTime = DateTime.Now, and this branch never
                                // sets ScanTime.
                                CountScanTime.IsEnabled = true;
                                lbScanTime.Visibility = Visibility.Visible;
                                pbScan.Visibility = System.Windows.Visibility.Visible;
                                // The progress range is 0 to the number of entries in iAfreqtable
                                // as it stands after getAnalogFreqList. For example, a table of 70
                                // frequencies gives a maximum of 70, and Value starts again at 0
                                // for the new run.
                                pbScan.Maximum = iAfreqtable.Length;
                                pbScan.Value = 0;
                                // The memo text is hidden and an emptied result box is shown in
                                // its place, so output from an earlier run is cleared before this
                                // one writes anything.
                                tbMemo.Visibility = System.Windows.Visibility.Hidden;
                                tbScanResult.Text = string.Empty;
                                tbScanResult.Visibility = System.Windows.Visibility.Visible;
                                lbScanTime.Content = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        // The tuner is not open. If isScan is already true the click does nothing,
                        // because this path has no stop action of its own.
                        if (isScan == false)
                        {
                            if (isFinishThread)
                            {
                                // Here isScan is set true before the tuner is opened and before
                                // the UI is locked. Each failed Open_ call below sets it back to
                                // false before returning.
                                isScan = true;
                                DisableTab();
                                ButtonPanel.IsEnabled = false;
                                btDefaultTable.IsEnabled = false;
                                btCountryBack.IsEnabled = false;
                                cbCountry.IsEnabled = false;
                                btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Stop", "Stop");
                                // Here the frequency list is loaded after the controls are locked,
                                // using the same Cable/Antenna choice as the open-tuner path. When
                                // neither label matches, no list is loaded here either.
                                if (cbInputType.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Cable", "Cable")))
                                {
                                    getAnalogFreqList("CableCount");
                                }
                                else if (cbInputType.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Antenna", "Antenna")))
                                {
                                    getAnalogFreqList("AntennaCount");
                                }
                                // Opening uses the same choice: Open_Cable for Cable, and
                                // Open_Antenna for Antenna or for any other text. On a false
                                // return, every control disabled above is re-enabled, the button
                                // goes back to the Scan text, isScan is cleared and the handler
                                // returns. The window is left as it was before the click.
                                if (cbInputType.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Cable", "Cable")))
                                {
                                    if (InitWindow.MainPanel.Open_Cable(cbDevice.SelectedIndex, SelectedTunerIndex) == false)
                                    {
                                        EnableTab();
                                        ButtonPanel.IsEnabled = true;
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
                                    if (InitWindow.MainPanel.Open_Antenna(cbDevice.SelectedIndex, SelectedTunerIndex) == false)
                                    {
                                        EnableTab();
                                        ButtonPanel.IsEnabled = true;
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
                                    if (InitWindow.MainPanel.Open_Antenna(cbDevice.SelectedIndex, SelectedTunerIndex) == false)
                                    {
                                        EnableTab();
                                        ButtonPanel.IsEnabled = true;
                                        btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Scan", "Scan");
                                        btDefaultTable.IsEnabled = true;
                                        btCountryBack.IsEnabled = true;
                                        cbCountry.IsEnabled = true;
                                        isScan = false;
                                        return;
                                    }
                                }
                                // After a successful open, no scan thread is started and no
                                // progress or timing reset happens in this handler. Only
                                // CheckA_timer is enabled, while the button already reads Stop.
                                CheckA_timer.IsEnabled = true;
                            }
                        }
                    }
                }
            }
            else if (cbSource.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("FM", "FM")))	//FM
            {
                // FM has no country check. A non-null FMForm means the FM tuner for this device
                // and tuner index is already open.
                if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex] != null)
                {
                    // Stopping FM only clears isScan. Unlike analog, no timer is disabled, and
                    // unlike the digital sources, no parser is stopped.
                    if (isScan)
                    {
                        isScan = false;
                    }
                    else
                    {
                        if (isFinishThread)
                        {
                            // Before an FM scan only capture mode is stopped, with Recording(-1).
                            // The FM form is not checked for TS or preview mode here.
                            if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].isCaptureMode)
                            {
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].Recording(-1);
                            }
                            // FM also locks tbSleepSetup and tbUISetup, which the other sources
                            // leave alone. Unlike analog, it does not disable cbCountry.
                            tbSleepSetup.IsEnabled = false;
                            tbUISetup.IsEnabled = false;
                            getFMFreqList();
                            DisableTab();
                            ButtonPanel.IsEnabled = false;
                            btDefaultTable.IsEnabled = false;
                            btCountryBack.IsEnabled = false;
                            btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Stop", "Stop");
                            // ExecuteFM is called before the form is disabled and muted. This is
                            // the reverse of the analog order, where Enabled = false and Mute(1)
                            // come before ExecuteATV.
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].ExecuteFM();
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].Enabled = false;
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].Mute(1);
                            // Each FM scan gets a new fInfo array with room for 100 entries,
                            // replacing the one from any earlier run.
                            fInfo = new ChannelConfig.FMInfo[100];
                            scanch = 0;
                            scandcount = 0;
                            lbChannelCount.Content = string.Empty;
                            lbChannelCount.Visibility = Visibility.Visible;
                            isScan = true;
                            Thread FScanThread_Thread = new Thread(new ThreadStart(FScanThread));
                            FScanThread_Thread.Start();
                            // ScanTime records the start of this run and is set after FScanThread
                            // has been started. FM enables no timer here.
                            ScanTime = DateTime.Now;
                            lbScanTime.Visibility = Visibility.Visible;
                            pbScan.Visibility = System.Windows.Visibility.Visible;
                            // The progress range is 0 to the length of iFfreqtable as it stands
                            // after getFMFreqList.
                            pbScan.Maximum = iFfreqtable.Length;
                            pbScan.Value = 0;
                            tbMemo.Visibility = System.Windows.Visibility.Hidden;
                            tbScanResult.Text = string.Empty;
                            tbScanResult.Visibility = System.Windows.Visibility.Visible;
                            lbScanTime.Content = string.Empty;
                        }
                    }
                }
                else
                {
                    if (isScan == false)
                    {
                        if (isFinishThread)
                        {
                            isScan = true;
                            // getFMFreqList runs before Open_FM, so the list is loaded even when
                            // opening then fails.
                            getFMFreqList();
                            DisableTab();
                            ButtonPanel.IsEnabled = false;
                            btDefaultTable.IsEnabled = false;
                            btCountryBack.IsEnabled = false;
                            btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Stop", "Stop");
                            // On a failed Open_FM the tabs, button panel, default-table and back
                            // buttons come back, the button text returns to Scan, isScan is
                            // cleared and the handler returns. tbSleepSetup and tbUISetup are not
                            // touched on this path, so they need no restoring.
                            if (InitWindow.MainPanel.Open_FM(cbDevice.SelectedIndex, SelectedTunerIndex) == false)
                            {
                                EnableTab();
                                ButtonPanel.IsEnabled = true;
                                btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Scan", "Scan");
                                btDefaultTable.IsEnabled = true;
                                btCountryBack.IsEnabled = true;
                                isScan = false;
                                return;
                            }
                            // After a successful FM open no thread is started here. CheckF_timer
                            // is enabled instead.
                            CheckF_timer.IsEnabled = true;
                        }
                    }
                }
            }
            else if (cbSource.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Digital", "Digital")))	//Digital
            {
                // Like analog, digital needs a non-empty country entry. If it is empty, both
                // starting and stopping are skipped.
                if (cbCountry.Items[cbCountry.SelectedIndex].ToString() != string.Empty)
                {
                    if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex] != null)
                    {
                        // Stopping a digital scan clears isScan and also calls stopParser on the
                        // form's digitalTV object.
                        if (isScan)
                        {
                            isScan = false;
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].digitalTV.stopParser();
                        }
                        else
                        {
                            if (isFinishThread)
                            {
                                // As in analog, at most one of TS, capture or preview is stopped,
                                // in that order. Digital capture is stopped with the two-argument
                                // Recording(false, -1).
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

                                getDigitalFreqList();

                                // When CountryCode equals the JP language code, the text of the
                                // city selected in cbCity is stored in selCity.
                                // cbCity.SelectedIndex is used with no check, so a city must be
                                // selected for this case.
                                if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)
                                {
                                    selCity = cbCity.Items[cbCity.SelectedIndex].ToString();
                                }

                                DisableTab();
                                ButtonPanel.IsEnabled = false;
                                btDefaultTable.IsEnabled = false;
                                btCountryBack.IsEnabled = false;
                                // btCityBack is locked only for the JP country code, the same
                                // condition under which selCity was read.
                                if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)
                                {
                                    btCityBack.IsEnabled = false;
                                }

                                // Digital also locks the lock-check, skip-test-channel and
                                // skip-scramble options and the country list, so these scan
                                // filters stay fixed during the run.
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
                                // EPG handling on digitalTV is switched off with
                                // setEPGStatus(false) before scanning. This handler does not
                                // switch it back on.
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].digitalTV.setEPGStatus(false);
                                ScanTime = DateTime.Now;
                                lbScanTime.Visibility = Visibility.Visible;
                                pbScan.Visibility = System.Windows.Visibility.Visible;
                                pbScan.Maximum = iDfreqtable.Length;
                                pbScan.Value = 0;
                                tbMemo.Visibility = System.Windows.Visibility.Hidden;
                                tbScanResult.Text = string.Empty;
                                tbScanResult.Visibility = System.Windows.Visibility.Visible;
                                lbScanTime.Content = string.Empty;
                                // bNeedRestart chooses a full tuner restart instead of an in-place
                                // scan. The flag is cleared, the DTVForm is closed, disposed and
                                // its slot set to null, SwitchDMBMode is called, and the tuner is
                                // reopened through Open_Digital. ScanTime, the counters and the
                                // progress bar have already been reset above by this point.
                                if (bNeedRestart)
                                {
                                    isScan = true;
                                    bNeedRestart = false;
                                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].Close();
                                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].Dispose();
                                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex] = null;
                                    InitWindow.MainPanel.SwitchDMBMode();
                                    // If reopening fails, every digital control is restored
                                    // (btCityBack only for JP), the button goes back to Scan,
                                    // isScan is cleared and the handler returns. The DTVForm slot
                                    // was set to null above, before the reopen.
                                    if (InitWindow.MainPanel.Open_Digital(cbDevice.SelectedIndex, SelectedTunerIndex) == false)
                                    {
                                        EnableTab();
                                        ButtonPanel.IsEnabled = true;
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
                                    
                                    // A successful reopen starts no DScanThread. CheckD_timer is
                                    // enabled and the handler returns, skipping the direct thread
                                    // start in the else branch.
                                    CheckD_timer.IsEnabled = true;
                                    return;
                                }
                                else
                                {
                                    // Normal digital start. isScan is set true and
                                    // InitWindow.isStopCheckISDBTPARSER is set true, both before
                                    // DScanThread starts.
                                    isScan = true;
                                    InitWindow.isStopCheckISDBTPARSER = true;
                                    Thread DScanThread_Thread = new Thread(new ThreadStart(DScanThread));
                                    DScanThread_Thread.Start();
                                }
                                
                            }
                        }
                    }
                    else
                    {
                        // The digital tuner is not open. If isScan is already true the click does
                        // nothing; there is no stop on this path.
                        if (isScan == false)
                        {
                            if (isFinishThread)
                            {
                                isScan = true;
                                // The digital list, and selCity for JP, are read before
                                // Open_Digital, so both are loaded even if opening then fails.
                                getDigitalFreqList();
                                if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)
                                {
                                    selCity = cbCity.Items[cbCity.SelectedIndex].ToString();
                                }

                                DisableTab();
                                ButtonPanel.IsEnabled = false;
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
                                // A failed Open_Digital restores the same controls as the restart
                                // failure above. It also disables CheckD_timer, which no other
                                // failure branch in this handler does, then clears isScan and
                                // returns.
                                if (InitWindow.MainPanel.Open_Digital(cbDevice.SelectedIndex, SelectedTunerIndex) == false)
                                {
                                    EnableTab();
                                    ButtonPanel.IsEnabled = true;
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
                                    CheckD_timer.IsEnabled = false;
                                    isScan = false;
                                    return;
                                }
                                
                                // After a successful open no thread is started here. CheckD_timer
                                // is enabled instead.
                                CheckD_timer.IsEnabled = true;
                            }
                        }
                    }
                }
            }
            else if (cbSource.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("ATSC", "ATSC")))	//ATSC
            {
                // ATSC has no country check. A non-null ATSCForm means the ATSC tuner is already
                // open.
                if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex] != null)
                {
                    // Stopping ATSC only clears isScan. Unlike digital, DVB-C and DVB-S, no parser
                    // stop is called here.
                    if (isScan)
                    {
                        isScan = false;
                    }
                    else
                    {
                        if (isFinishThread)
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

                            // getATSCFreqList runs after any running mode has been stopped. ATSC
                            // also locks cbAntenna and the modulation boxes cb8VSB, cbQAMSTD,
                            // cbQAMHRC and cbQAMIRC, so the scan types cannot change during the
                            // run.
                            getATSCFreqList();
                            DisableTab();
                            ButtonPanel.IsEnabled = false;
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
                            // EPG handling on the atsctv object is switched off with
                            // setEPGStatus(false) before the worker thread starts.
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].atsctv.setEPGStatus(false);
                            isScan = true;
                            Thread TScanThread_Thread = new Thread(new ThreadStart(TScanThread));
                            TScanThread_Thread.Start();
                            ScanTime = DateTime.Now;
                            lbScanTime.Visibility = Visibility.Visible;
                            pbScan.Visibility = System.Windows.Visibility.Visible;
                            // The progress range is 0 to the length of iTfreqtable as it stands
                            // after getATSCFreqList.
                            pbScan.Maximum = iTfreqtable.Length;
                            pbScan.Value = 0;
                            tbMemo.Visibility = System.Windows.Visibility.Hidden;
                            tbScanResult.Text = string.Empty;
                            tbScanResult.Visibility = System.Windows.Visibility.Visible;
                            lbScanTime.Content = string.Empty;
                        }
                    }
                }
                else
                {
                    if (isScan == false)
                    {
                        if (isFinishThread)
                        {
                            // On the closed-tuner path isScan is set first, and the list is loaded
                            // before Open_ATSC, so it is loaded even if opening fails.
                            isScan = true;
                            getATSCFreqList();
                            DisableTab();
                            ButtonPanel.IsEnabled = false;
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
                            // A failed Open_ATSC restores the tabs, the button panel and all ten
                            // ATSC controls disabled above, resets the button text, clears isScan
                            // and returns.
                            if (InitWindow.MainPanel.Open_ATSC(cbDevice.SelectedIndex, SelectedTunerIndex) == false)
                            {
                                EnableTab();
                                ButtonPanel.IsEnabled = true;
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
                            // After a successful ATSC open no thread is started here. CheckT_timer
                            // is enabled instead.
                            CheckT_timer.IsEnabled = true;
                        }
                    }
                }
            }
            else if (cbSource.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("DVBC", "DVB-C")))	//Cable
            {
                // DVB-C, like analog and digital, needs a non-empty country entry, or the whole
                // click is skipped.
                if (cbCountry.Items[cbCountry.SelectedIndex].ToString() != string.Empty)
                {
                    if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex] != null)
                    {
                        // Stopping DVB-C clears isScan and calls stopParser on the form's CTV
                        // object.
                        if (isScan)
                        {
                            isScan = false;
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].CTV.stopParser();
                        }
                        else
                        {
                            if (isFinishThread)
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

                                // getDVBCFreqList runs after any running mode has been stopped.
                                // DVB-C also locks cbSymbolRate and the country list together with
                                // the filter options.
                                getDVBCFreqList();
                                DisableTab();
                                ButtonPanel.IsEnabled = false;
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
                                // EPG handling on the CTV object is switched off with
                                // setEPGStatus(false) before CScanThread starts.
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].CTV.setEPGStatus(false);
                                isScan = true;
                                Thread CScanThread_Thread = new Thread(new ThreadStart(CScanThread));
                                CScanThread_Thread.Start();
                                ScanTime = DateTime.Now;
                                lbScanTime.Visibility = Visibility.Visible;
                                pbScan.Visibility = System.Windows.Visibility.Visible;
                                // The DVB-C progress maximum is read from the length of
                                // iDfreqtable, the same table the digital branch uses, as it
                                // stands after getDVBCFreqList.
                                pbScan.Maximum = iDfreqtable.Length;
                                pbScan.Value = 0;
                                tbMemo.Visibility = System.Windows.Visibility.Hidden;
                                tbScanResult.Text = string.Empty;
                                tbScanResult.Visibility = System.Windows.Visibility.Visible;
                                lbScanTime.Content = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        if (isScan == false)
                        {
                            if (isFinishThread)
                            {
                                isScan = true;
                                // On the closed-tuner path the DVB-C list is loaded before
                                // Open_DVBC, so it is loaded even if opening then fails.
                                getDVBCFreqList();
                                DisableTab();
                                ButtonPanel.IsEnabled = false;
                                btDefaultTable.IsEnabled = false;
                                btCountryBack.IsEnabled = false;
                                cbCheckLock.IsEnabled = false;
                                cbSkipTestChannel.IsEnabled = false;
                                cbSkipScramble.IsEnabled = false;
                                cbCountry.IsEnabled = false;
                                cbSymbolRate.IsEnabled = false;
                                btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Stop", "Stop");
                                // A failed Open_DVBC re-enables everything locked above, including
                                // cbSymbolRate and the country list, resets the button text,
                                // clears isScan and returns.
                                if (InitWindow.MainPanel.Open_DVBC(cbDevice.SelectedIndex, SelectedTunerIndex) == false)
                                {
                                    EnableTab();
                                    ButtonPanel.IsEnabled = true;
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

                                // After a successful DVB-C open no thread is started here.
                                // CheckC_timer is enabled instead.
                                CheckC_timer.IsEnabled = true;
                            }
                        }
                    }
                }
            }
            else if (cbSource.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("DVBS", "DVB-S")))	//Satellite
            {
                // DVB-S has no country check. A non-null STVForm means the satellite tuner is
                // already open.
                if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex] != null)
                {
                    // Stopping DVB-S clears isScan and calls stopParser on the form's satelliteTV
                    // object.
                    if (isScan)
                    {
                        isScan = false;
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].satelliteTV.stopParser();
                    }
                    else
                    {
                        if (isFinishThread)
                        {
                            // The satellite list is built before any running mode is stopped. If
                            // getSatelliteFreqList returns false, nothing on the tuner or UI
                            // changes; only the localized SelectSatellite message is shown.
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

                                DisableTab();
                                ButtonPanel.IsEnabled = false;
                                btDefaultTable.IsEnabled = false;
                                btCountryBack.IsEnabled = false;
                                cbCheckLock.IsEnabled = false;
                                cbSkipTestChannel.IsEnabled = false;
                                cbSkipScramble.IsEnabled = false;
                                // Satellite scanning also locks the DiSEqC choice and the four
                                // satellite combo boxes and their buttons, so the satellite set
                                // stays fixed while the scan runs.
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
                                // EPG handling on the satelliteTV object is switched off with
                                // setEPGStatus(false) before SScanThread starts.
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].satelliteTV.setEPGStatus(false);
                                isScan = true;
                                Thread SScanThread_Thread = new Thread(new ThreadStart(SScanThread));
                                SScanThread_Thread.Start();
                                ScanTime = DateTime.Now;
                                lbScanTime.Visibility = Visibility.Visible;
                                pbScan.Visibility = System.Windows.Visibility.Visible;
                                // iSfreqtable is read through Count instead of the array Length
                                // used by the other sources. The range is 0 to its entry count
                                // after getSatelliteFreqList.
                                pbScan.Maximum = iSfreqtable.Count;
                                pbScan.Value = 0;
                                tbMemo.Visibility = System.Windows.Visibility.Hidden;
                                tbScanResult.Text = string.Empty;
                                tbScanResult.Visibility = System.Windows.Visibility.Visible;
                                lbScanTime.Content = string.Empty;
                            }
                            else
                            {
                                MessageBox.Show(TalviVelUtility.Utility.GetLanuageString("SelectSatellite", "Please select satellite to scan channel"));
                            }
                        }
                    }
                }
                else
                {
                    // On the closed-tuner path getSatelliteFreqList runs before isScan and
                    // isFinishThread are checked. A false result shows the message even while a
                    // scan is flagged or a thread has not finished.
                    if (getSatelliteFreqList())
                    {
                        if (isScan == false)
                        {
                            if (isFinishThread)
                            {
                                isScan = true;
                                DisableTab();
                                ButtonPanel.IsEnabled = false;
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
                                // A failed Open_DVBS re-enables all sixteen satellite-related
                                // controls disabled above, resets the button text, clears isScan
                                // and returns.
                                if (InitWindow.MainPanel.Open_DVBS(cbDevice.SelectedIndex, SelectedTunerIndex) == false)
                                {
                                    EnableTab();
                                    ButtonPanel.IsEnabled = true;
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

                                // After a successful DVB-S open no thread is started here.
                                // CheckS_timer is enabled instead.
                                CheckS_timer.IsEnabled = true;
                            }
                        }
                    }
                    else
                    {
                        // The same localized SelectSatellite message as on the open-tuner path. It
                        // is shown when getSatelliteFreqList returns false, and nothing else is
                        // changed.
                        MessageBox.Show(TalviVelUtility.Utility.GetLanuageString("SelectSatellite", "Please select satellite to scan channel"));
                    }
                }
            }
        }
        #endregion
    }
}
