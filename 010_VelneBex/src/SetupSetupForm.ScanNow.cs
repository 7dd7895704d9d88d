/*
 * Starts or stops a channel scan for the source picked in cbSource (Analog, FM, Digital, ATSC,
 * DVBC or DVBS) on the tuner form chosen by cbDevice.SelectedIndex and SelectedTunerIndex. The
 * enabled state of each source's scan timer is the toggle: if it is running, the click stops the
 * scan and commits the result, and otherwise it starts one. Starting stops any active playback
 * mode on that form, loads the source's frequency table, locks the settings controls, mutes the
 * form and resets the shared counters scanch and scandcount. If no tuner form exists yet,
 * MainPanel opens one and a Check timer is enabled instead. Stopping builds or reloads the channel
 * table from the scan buffers or the ChannelTable ini files, hands it to the form, unmutes it and
 * unlocks the controls.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using KW.TVSDK.AnalogTV;
using TalviVel.GC.AnalogType;
using TalviVelUtility;
using System.Windows.Forms;
using Microsoft.Win32;
namespace VelneBex
{
    /// <summary>
    /// SetupSetupForm.xaml 的互動邏輯
    /// </summary>
    public partial class SetupSetupForm : Window
    {
        #region events

        /// <summary>
        /// Picks a source by testing whether the selected item's text contains each localized
        /// source name, in the order Analog, FM, Digital, ATSC, DVBC, DVBS. The first match wins,
        /// and an item that matches none makes the click do nothing. Analog, Digital and DVBC also
        /// need a non-empty country entry. ATSC, FM and DVBS have no country check. Every branch
        /// follows the same pattern: stop if the scan timer runs, start if the form exists, open
        /// the form if it does not.
        /// </summary>
        private void btScanNow_Click(object sender, RoutedEventArgs e)
        {
            // The Analog branch. The match is a substring test against text from GetLanuageString,
            // so it depends on the current UI language strings.
            if (cbSource.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.SourceString.Analog.Key, TalviVelUtility.Utility.SourceString.Analog.Value)))
            {
                // If the selected country item's text is empty, the Analog branch does nothing: no
                // timer, form or control is touched.
                if (cbCountry.Items[cbCountry.SelectedIndex].ToString() != String.Empty)
                {
                    // When the analog tuner form for this device and tuner already exists, the
                    // click either stops a running scan or starts a new one on that form.
                    // Otherwise the else branch below opens the form first.
                    if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex] != null)
                    {
                        // A running AScan_timer means a scan is in progress, so this click
                        // finishes it. The start branch below is what turns the timer on, so the
                        // timer state alone decides which half runs.
                        if (this.AScan_timer.IsEnabled == true)
                        {
                            this.AScan_timer.IsEnabled = false;
                            this.CountScanTime.IsEnabled = false;

                            // TimeSpan.Parse("0") gives a zero span, so the elapsed-time counter
                            // starts from nothing on the next scan. The progress bar and time
                            // label are hidden with it.
                            PassTime = TimeSpan.Parse("0");
                            this.pbScan.Visibility = System.Windows.Visibility.Hidden;
                            this.lbScanTime.Visibility = System.Windows.Visibility.Hidden;

                            // The ChannelTable folder under SettingFolder is created on demand, so
                            // the ini write further down has a directory to go into.
                            if (!Directory.Exists(InitWindow.SettingFolder + "\\ChannelTable"))
                                Directory.CreateDirectory(InitWindow.SettingFolder + "\\ChannelTable");

                            // The chConfig object is built from the application's startup path. It
                            // is used only for the setRecord call that saves the analog table.
                            ChannelConfig.chConfig ch = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
                            // The localized scan-over text is appended to whatever count text the
                            // scan left in lbChannelCount. Nothing is cleared here, so the last
                            // count stays visible next to it.
                            lbChannelCount.Content += "  " + TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.CountryString.ScanOver.Key, TalviVelUtility.Utility.CountryString.ScanOver.Value);
                            // Slots from the stop position scanch up to 159 are filled with
                            // default entries taken from the frequency table. For example,
                            // stopping at scanch = 40 makes slots 40 to 159 read "CH 41" to "CH
                            // 160", unlocked, stereo, with the main panel's video standard. Slots
                            // 0 to 39 keep whatever aInfo already holds. If scanch is 160 or more,
                            // the loop does not run.
                            for (int i = scanch; i < 160; i++)
                            {
                                aInfo[i].IndexNum = i;
                                aInfo[i].CHName = "CH " + (i + 1).ToString();
                                aInfo[i].CHNum = i + 1;
                                aInfo[i].IsLock = false;
                                aInfo[i].Standard = InitWindow.MainPanel.VideoStandard;
                                aInfo[i].Frequency = iAfreqtable[i];
                                aInfo[i].AudioMode = (int)TVAudioMode.tvAudioStereo;
                            }

                            // The form's table is replaced only when it is shorter than 160
                            // entries. A longer array is kept, and only its first 160 slots are
                            // overwritten by the copy below.
                            if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].aInfo.Length < 160)
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].aInfo = new ChannelConfig.AnalogCHInfo[160];
                            // All 160 entries are copied element by element from this window's
                            // aInfo into the form's table, including the defaults written above.
                            for (int i = 0; i < 160; i++)
                            {
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].aInfo[i] = aInfo[i];

                            }


                            // The table is saved to Antenna.ini or Cable.ini depending on the
                            // input type text. If that text matches neither localized value,
                            // nothing is written, although the form still receives the new table.
                            if (this.cbInputType.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.AnalogInputString.AirValue.Key, TalviVelUtility.Utility.AnalogInputString.AirValue.Value)))
                                ch.setRecord(InitWindow.SettingFolder, @"\ChannelTable\Antenna.ini", false, InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].aInfo);
                            else if (this.cbInputType.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.AnalogInputString.CableValue.Key, TalviVelUtility.Utility.AnalogInputString.CableValue.Value)))
                                ch.setRecord(InitWindow.SettingFolder, @"\ChannelTable\Cable.ini", false, InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].aInfo);

                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].Enabled = true;
                            // ChannelNow is set to the last slot, 159, before ChannelUp is called.
                            // The step is therefore taken from the end of the 160-entry table
                            // rather than from whichever channel was current during the scan.
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].ChannelNow = 159;
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].ChannelUp();
                            // The mute turned on when the scan started is released only after the
                            // form is re-enabled and its channel has been stepped.
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].Mute((int)VideoMute.OFF);
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].SetChannelList();

                            // For E390 devices, the scan flag value in the current user's registry
                            // key is set back to "0"; the start branch writes "1". If the key does
                            // not exist, OpenSubKey returns null and nothing is written.
                            if (InitWindow.MainPanel.DeviceIs[cbDevice.SelectedIndex].E390)
                            {
                                RegistryKey rk = Registry.CurrentUser.OpenSubKey(@"Software\Trident", true);
                                if (rk != null)
                                {
                                    rk.SetValue(@"TridentScan", "0");
                                }
                            }

                            // Unlocks the panels and controls the start branch locked, and puts
                            // the localized Scan text back on the button, so the next click starts
                            // a scan again.
                            this.ButtonPanel.IsEnabled = true;
                            this.ItemPanel.IsEnabled = true;

                            this.btScanNow.Content = TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.CountryString.Scan.Key, TalviVelUtility.Utility.CountryString.Scan.Value);
                            this.btDefaultTable.IsEnabled = true;
                            this.btCountryBack.IsEnabled = true;
                            this.cbCountry.IsEnabled = true;
                        }
                        else
                        {
                            // The start half loads the cable or antenna frequency list based on
                            // the input type text. If neither matches, no list is reloaded here,
                            // but the ExecuteATV call below still falls back to antenna.
                            if (this.cbInputType.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.AnalogInputString.CableValue.Key, TalviVelUtility.Utility.AnalogInputString.CableValue.Value)))
                                getAnalogFreqList("CableCount");
                            else if (this.cbInputType.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.AnalogInputString.AirValue.Key, TalviVelUtility.Utility.AnalogInputString.AirValue.Value)))
                                getAnalogFreqList("AntennaCount");

                            // Only the first active mode is stopped, checked in the order TS,
                            // capture, preview, because the checks form an else-if chain.
                            if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].isTSMode == true)
                            {
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].StopTS(false);
                            }
                            else if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].isCaptureMode == true)
                            {
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].Recording(-1);
                            }
                            else if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].isChannelPreviewMode == true)
                            {
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].StopChannelPreview();
                            }

                            // Locks every control that could change scan settings while the scan
                            // runs. The Stop text on the button tells the user that the next click
                            // ends the scan.
                            this.ButtonPanel.IsEnabled = false;
                            this.ItemPanel.IsEnabled = false;

                            this.btDefaultTable.IsEnabled = false;
                            this.btCountryBack.IsEnabled = false;
                            this.cbCountry.IsEnabled = false;
                            this.btScanNow.Content = TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.Stop.Key, TalviVelUtility.Utility.Stop.Value);
                            // The form is disabled and muted before ExecuteATV switches it to the
                            // tuner input, so the channel stepping during the scan is not heard.
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].Enabled = false;
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].Mute((int)VideoMute.ON);
                            // Cable input uses aitCable. Air and any unmatched input type both use
                            // aitAntenna.
                            if (this.cbInputType.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.AnalogInputString.CableValue.Key, TalviVelUtility.Utility.AnalogInputString.CableValue.Value)))
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].ExecuteATV(VideoSource.vidSrcTVTuner, AnalogInputType.aitCable);
                            else if (this.cbInputType.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.AnalogInputString.AirValue.Key, TalviVelUtility.Utility.AnalogInputString.AirValue.Value)))
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].ExecuteATV(VideoSource.vidSrcTVTuner, AnalogInputType.aitAntenna);
                            else
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].ExecuteATV(VideoSource.vidSrcTVTuner, AnalogInputType.aitAntenna);

                            // E390 devices get the registry scan flag set to "1" for the length of
                            // the scan. The stop branch resets it to "0".
                            if (InitWindow.MainPanel.DeviceIs[cbDevice.SelectedIndex].E390)
                            {
                                RegistryKey rk = Registry.CurrentUser.OpenSubKey(@"Software\Trident", true);
                                if (rk != null)
                                {
                                    rk.SetValue(@"TridentScan", "1");
                                }
                            }
                            // scanch and scandcount restart at zero for each scan. On stop, scanch
                            // marks where the default analog entries begin.
                            scanch = 0;
                            scandcount = 0;
                            this.lbChannelCount.Content = String.Empty;
                            this.lbChannelCount.Visibility = System.Windows.Visibility.Visible;
                            // AScan_timer and CountScanTime are both switched on here, and the
                            // stop branch switches both off. AScan_timer's state is what the next
                            // click tests.
                            this.AScan_timer.IsEnabled = true;
                            this.CountScanTime.IsEnabled = true;
                            this.lbScanTime.Visibility = System.Windows.Visibility.Visible;
                            this.pbScan.Visibility = System.Windows.Visibility.Visible;
                            // The analog progress range is fixed at 160, matching the 160-slot
                            // table the stop branch writes.
                            this.pbScan.Maximum = 160;
                            this.pbScan.Value = 0;
                            this.tbScanResult.Text = String.Empty;
                            this.tbScanResult.Visibility = System.Windows.Visibility.Visible;
                            this.lbScanTime.Content = String.Empty;
                        }
                    }
                    else
                    {
                        // No analog form exists yet. The controls are locked and the frequency
                        // list is loaded before MainPanel is asked to open the tuner for the
                        // chosen input type.
                        this.ButtonPanel.IsEnabled = false;
                        this.ItemPanel.IsEnabled = false;

                        this.btDefaultTable.IsEnabled = false;
                        this.btCountryBack.IsEnabled = false;
                        this.cbCountry.IsEnabled = false;
                        this.btScanNow.Content = TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.Stop.Key, TalviVelUtility.Utility.Stop.Value);
                        if (this.cbInputType.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.AnalogInputString.CableValue.Key, TalviVelUtility.Utility.AnalogInputString.CableValue.Value)))
                            getAnalogFreqList("CableCount");
                        else if (this.cbInputType.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.AnalogInputString.AirValue.Key, TalviVelUtility.Utility.AnalogInputString.AirValue.Value)))
                            getAnalogFreqList("AntennaCount");

                        // Cable input opens through Open_Cable. Air and any unmatched input type
                        // open through Open_Antenna.
                        if (this.cbInputType.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.AnalogInputString.CableValue.Key, TalviVelUtility.Utility.AnalogInputString.CableValue.Value)))
                        {
                            if (!InitWindow.MainPanel.Open_Cable(cbDevice.SelectedIndex, SelectedTunerIndex))
                            {
                                this.ButtonPanel.IsEnabled = true;
                                this.ItemPanel.IsEnabled = true;

                                this.btScanNow.Content = TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.CountryString.Scan.Key, TalviVelUtility.Utility.CountryString.Scan.Value);
                                this.btDefaultTable.IsEnabled = true;
                                this.btCountryBack.IsEnabled = true;
                                this.cbCountry.IsEnabled = true;
                                // When opening fails, the same controls the stop branch unlocks
                                // are unlocked here, the button gets its Scan text back, and the
                                // handler returns without enabling any timer.
                                return;
                            }
                        }
                        else if (this.cbInputType.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.AnalogInputString.AirValue.Key, TalviVelUtility.Utility.AnalogInputString.AirValue.Value)))
                        {
                            if (!InitWindow.MainPanel.Open_Antenna(cbDevice.SelectedIndex, SelectedTunerIndex))
                            {
                                this.ButtonPanel.IsEnabled = true;
                                this.ItemPanel.IsEnabled = true;

                                this.btScanNow.Content = TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.CountryString.Scan.Key, TalviVelUtility.Utility.CountryString.Scan.Value);
                                this.btDefaultTable.IsEnabled = true;
                                this.btCountryBack.IsEnabled = true;
                                this.cbCountry.IsEnabled = true;
                                return;
                            }
                        }
                        else
                        {
                            if (!InitWindow.MainPanel.Open_Antenna(cbDevice.SelectedIndex, SelectedTunerIndex))
                            {
                                this.ButtonPanel.IsEnabled = true;
                                this.ItemPanel.IsEnabled = true;

                                this.btScanNow.Content = TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.CountryString.Scan.Key, TalviVelUtility.Utility.CountryString.Scan.Value);
                                this.btDefaultTable.IsEnabled = true;
                                this.btCountryBack.IsEnabled = true;
                                this.cbCountry.IsEnabled = true;
                                return;
                            }
                        }
                        // After a successful open, only CheckA_timer is enabled. AScan_timer stays
                        // off, so this click does not count as a running scan.
                        this.CheckA_timer.IsEnabled = true;
                    }
                }
            }
            else if (cbSource.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.SourceString.FM.Key, TalviVelUtility.Utility.SourceString.FM.Value)))
            {

                // The FM branch has no country check. It goes straight to whether the FM tuner
                // form exists.
                if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex] != null)
                {

                    // A running FScan_timer means an FM scan is in progress, so this click ends
                    // it.
                    if (this.FScan_timer.IsEnabled == true)
                    {
                        this.FScan_timer.IsEnabled = false;
                        this.CountScanTime.IsEnabled = false;

                        PassTime = TimeSpan.Parse("0");
                        this.pbScan.Visibility = System.Windows.Visibility.Hidden;
                        this.lbScanTime.Visibility = System.Windows.Visibility.Hidden;

                        ChannelConfig.chConfig ch = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
                        lbChannelCount.Content += "  " + TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.CountryString.ScanOver.Key, TalviVelUtility.Utility.CountryString.ScanOver.Value);

                        // The form's fInfo is replaced by an array exactly scandcount long, filled
                        // from the first scandcount entries of the 100-slot scan buffer. For
                        // example, 7 found stations give a 7-entry table, and 0 gives an empty
                        // one.
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].fInfo = new ChannelConfig.FMInfo[scandcount];
                        for (int i = 0; i < scandcount; i++)
                        {
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].fInfo[i] = fInfo[i];
                        }
                        // The trimmed FM table is written to FM.ini under the ChannelTable folder.
                        // Unlike the analog branch, this branch does not create that folder first.
                        ch.setRecord(InitWindow.SettingFolder, @"\ChannelTable\FM.ini", false, InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].fInfo);

                        // The form is re-enabled, switched to index 0 of the new table, unmuted
                        // and told to rebuild its channel list, in that order.
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].Enabled = true;
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].SwitchChannel(0);
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].Mute((int)VideoMute.OFF);
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].SetChannelList();
                        // cbCountry is not re-enabled here because the FM start branch never
                        // disables it.
                        this.ButtonPanel.IsEnabled = true;
                        this.ItemPanel.IsEnabled = true;

                        this.btScanNow.Content = TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.CountryString.Scan.Key, TalviVelUtility.Utility.CountryString.Scan.Value);
                        this.btDefaultTable.IsEnabled = true;
                        this.btCountryBack.IsEnabled = true;
                    }
                    else
                    {
                        // FM checks only capture mode before a scan. It has no TS or preview check
                        // like the other sources.
                        if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].isCaptureMode == true)
                        {
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].Recording(-1);
                        }

                        // The FM frequency table is reloaded before each scan. Its length later
                        // becomes the progress bar maximum.
                        getFMFreqList();

                        this.ButtonPanel.IsEnabled = false;
                        this.ItemPanel.IsEnabled = false;
                        this.btDefaultTable.IsEnabled = false;
                        this.btCountryBack.IsEnabled = false;
                        this.btScanNow.Content = TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.Stop.Key, TalviVelUtility.Utility.Stop.Value);
                        // ExecuteFM runs before the form is disabled and muted.
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].ExecuteFM();
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].Enabled = false;
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].Mute((int)VideoMute.ON);

                        // A fresh 100-slot buffer collects the stations found during the scan. The
                        // stop branch copies only its first scandcount entries.
                        fInfo = new ChannelConfig.FMInfo[100];

                        scanch = 0;
                        scandcount = 0;
                        this.lbChannelCount.Content = String.Empty;
                        this.lbChannelCount.Visibility = System.Windows.Visibility.Visible;
                        // FM does not use CountScanTime. The elapsed time is measured from
                        // ScanTime, stamped here.
                        this.FScan_timer.IsEnabled = true;
                        ScanTime = DateTime.Now;
                        this.lbScanTime.Visibility = System.Windows.Visibility.Visible;
                        this.pbScan.Visibility = System.Windows.Visibility.Visible;
                        // The progress range equals the number of FM frequencies to visit.
                        this.pbScan.Maximum = iFfreqtable.Length;
                        this.pbScan.Value = 0;
                        this.tbScanResult.Text = String.Empty;
                        this.tbScanResult.Visibility = System.Windows.Visibility.Visible;
                        this.lbScanTime.Content = String.Empty;
                    }
                }
                else
                {
                    // No FM form exists yet. The frequency list is loaded and the controls are
                    // locked before Open_FM is tried.
                    getFMFreqList();

                    this.ButtonPanel.IsEnabled = false;
                    this.ItemPanel.IsEnabled = false;
                    this.btDefaultTable.IsEnabled = false;
                    this.btCountryBack.IsEnabled = false;
                    this.btScanNow.Content = TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.Stop.Key, TalviVelUtility.Utility.Stop.Value);


                    // If Open_FM fails, the locked controls are unlocked, the button is reset to
                    // Scan, and no timer is started.
                    if (!InitWindow.MainPanel.Open_FM(cbDevice.SelectedIndex, SelectedTunerIndex))
                    {
                        this.ButtonPanel.IsEnabled = true;
                        this.ItemPanel.IsEnabled = true;
                        this.btScanNow.Content = TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.CountryString.Scan.Key, TalviVelUtility.Utility.CountryString.Scan.Value);
                        this.btDefaultTable.IsEnabled = true;
                        this.btCountryBack.IsEnabled = true;
                        return;
                    }

                    // A successful open enables only CheckF_timer. FScan_timer is left off.
                    this.CheckF_timer.IsEnabled = true;
                }
            }
            else if (cbSource.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.SourceString.Digital.Key, TalviVelUtility.Utility.SourceString.Digital.Value)))
            {
                // The Digital branch, like Analog, requires a non-empty country entry. If it is
                // empty, nothing happens.
                if (this.cbCountry.Items[this.cbCountry.SelectedIndex].ToString() != String.Empty)
                {
                    if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex] != null)
                    {
                        if (this.DScan_timer.IsEnabled == true)
                        {
                            // Ends a running digital scan. Unlike the analog and FM stops,
                            // CountScanTime is not touched here.
                            this.DScan_timer.IsEnabled = false;
                            PassTime = TimeSpan.Parse("0");
                            this.pbScan.Visibility = System.Windows.Visibility.Hidden;
                            this.lbScanTime.Visibility = System.Windows.Visibility.Hidden;

                            ChannelConfig.chConfig ch = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
                            lbChannelCount.Content += "  " + TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.CountryString.ScanOver.Key, TalviVelUtility.Utility.CountryString.ScanOver.Value);

                            // if the scan is cancelled, restore the previous channels
                            int ichannelCount = scandcount;
                            if (File.Exists(InitWindow.SettingFolder + @"\ChannelTable\Digital_temp.ini"))
                            {
                                // When a backup exists and the form already holds a table, the
                                // reload count is that table's length rather than the number found
                                // in this scan. For example, scandcount 12 with a 30-entry dInfo
                                // gives a 30-slot buffer. If dInfo is null, the count stays at
                                // scandcount.
                                if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].dInfo != null)
                                    ichannelCount = InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].dInfo.Length;
                                // The backup overwrites Digital.ini and is then removed, so the
                                // next scan starts without an old temp file.
                                File.Copy(InitWindow.SettingFolder + @"\ChannelTable\Digital_temp.ini", InitWindow.SettingFolder + @"\ChannelTable\Digital.ini", true);
                                File.Delete(InitWindow.SettingFolder + @"\ChannelTable\Digital_temp.ini");
                            }
                            else
                            {
                                // Without a backup, Digital.ini is deleted and both the main
                                // panel's channel text and the form's channel message are cleared.
                                File.Delete(InitWindow.SettingFolder + @"\ChannelTable\Digital.ini");
                                // reset the channel information after the scan
                                InitWindow.MainPanel.lbChannel.Text = String.Empty;
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].ChannelMessage = "";
                            }

                            // The reload buffer is sized to the channel count of the table being
                            // loaded. Each entry gets 10-slot audio arrays before getRecordbyFilename
                            // fills them through the ref parameter.
                            ChannelConfig.DVBTCHInfo[] xx = new ChannelConfig.DVBTCHInfo[ichannelCount];
                            for (int m = 0; m < ichannelCount; m++)
                            {
                                xx[m].AudioPID = new long[10];
                                xx[m].AudioDescript = new string[10];
                                xx[m].AudioType = new int[10];
                            }

                            // getRecordbyFilename fills the pre-sized buffer through the ref
                            // parameter from Digital.ini in the ChannelTable folder.
                            ch.getRecordbyFilename(InitWindow.SettingFolder, @"\ChannelTable\Digital.ini", ref xx);

                            // ChannelNow is cleared to -1 while dInfo is rebuilt. It is moved to 0
                            // only by SwitchChannel, after the form is re-enabled.
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].ChannelNow = -1;
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].dInfo = new ChannelConfig.DVBTCHInfo[ichannelCount];
                            // Only buffer entries with a non-null CHName are copied. For example,
                            // if 25 of 30 slots have names, dInfo still has 30 slots, and the
                            // other 5 stay as the new array created them.
                            for (int i = 0; i < ichannelCount; i++)
                            {
                                if (xx[i].CHName != null)
                                {
                                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].dInfo[i] = xx[i];
                                }
                            }

                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].Enabled = true;
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].SwitchChannel(0);
                            // The start branch turned EPG off. Here the EPG callback is
                            // re-registered and the status is turned back on before the form is
                            // unmuted.
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].ReregistryEPGCallback();

                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].digitalTV.setEPGStatus(true);

                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].Mute((int)VideoMute.OFF);
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].SetChannelList();
                            // Unlocks the panels, the three scan option check boxes and the
                            // country list, all of which the start branch disabled.
                            this.ButtonPanel.IsEnabled = true;
                            this.ItemPanel.IsEnabled = true;

                            this.btScanNow.Content = TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.CountryString.Scan.Key, TalviVelUtility.Utility.CountryString.Scan.Value);
                            this.btDefaultTable.IsEnabled = true;
                            this.btCountryBack.IsEnabled = true;
                            this.cbCheckLock.IsEnabled = true;
                            this.cbSkipTestChannel.IsEnabled = true;
                            this.cbSkipScramble.IsEnabled = true;
                            this.cbCountry.IsEnabled = true;
                        }
                        else
                        {
                            // As with analog, only the first active mode among TS, capture and
                            // preview is stopped.
                            if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].isTSMode == true)
                            {
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].StopTS(false);
                            }
                            else if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].isCaptureMode == true)
                            {
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].Recording(false, -1);
                            }
                            else if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].isChannelPreviewMode == true)
                            {
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].StopChannelPreview();
                            }
                            // The digital frequency table is loaded before the controls are
                            // locked. Its length becomes the progress maximum below.
                            getDigitalFreqList();

                            this.ButtonPanel.IsEnabled = false;
                            this.ItemPanel.IsEnabled = false;
                            this.btDefaultTable.IsEnabled = false;
                            this.btCountryBack.IsEnabled = false;
                            this.cbCheckLock.IsEnabled = false;
                            this.cbSkipTestChannel.IsEnabled = false;
                            this.cbSkipScramble.IsEnabled = false;
                            this.cbCountry.IsEnabled = false;
                            this.btScanNow.Content = TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.Stop.Key, TalviVelUtility.Utility.Stop.Value);
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].Enabled = false;
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].Mute((int)VideoMute.ON);

                            scanch = 0;
                            scandcount = 0;
                            this.lbChannelCount.Content = String.Empty;

                            this.lbChannelCount.Visibility = System.Windows.Visibility.Visible;

                            // EPG is switched off for the duration of the scan. Every
                            // digital-family stop branch switches it back on.
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].digitalTV.setEPGStatus(false);

                            ScanTime = DateTime.Now;
                            this.lbScanTime.Visibility = System.Windows.Visibility.Visible;
                            this.pbScan.Visibility = System.Windows.Visibility.Visible;
                            // The progress range is the number of digital frequencies in
                            // iDfreqtable.
                            this.pbScan.Maximum = iDfreqtable.Length;
                            this.pbScan.Value = 0;
                            this.tbScanResult.Text = String.Empty;
                            this.tbScanResult.Visibility = System.Windows.Visibility.Visible;
                            this.lbScanTime.Content = String.Empty;
     
                                // When bNeedRestart is set, the existing digital form is closed,
                                // disposed and removed from DeviceNow, the main panel switches DMB
                                // mode, and the tuner is reopened. The flag is cleared before the
                                // reopen, whatever the result of that reopen.
                                if (bNeedRestart == true)
                                {
                                    bNeedRestart = false;
                                    // Close, Dispose and then nulling the DeviceNow slot make the
                                    // reopen below start from an empty slot, the same state the
                                    // no-form path handles.
                                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].Close();
                                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].Dispose();
                                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex] = null;

                                    // SwitchDMBMode runs before Open_Digital. If the open fails,
                                    // the controls locked above are unlocked and the handler
                                    // returns with no timer running.
                                    InitWindow.MainPanel.SwitchDMBMode();                                    
                                    if (!InitWindow.MainPanel.Open_Digital(cbDevice.SelectedIndex, SelectedTunerIndex))
                                    {
                                        this.ButtonPanel.IsEnabled = true;
                                        this.ItemPanel.IsEnabled = true;

                                        this.btScanNow.Content = TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.CountryString.Scan.Key, TalviVelUtility.Utility.CountryString.Scan.Value);
                                        this.btDefaultTable.IsEnabled = true;
                                        this.btCountryBack.IsEnabled = true;
                                        this.cbCheckLock.IsEnabled = true;
                                        this.cbSkipTestChannel.IsEnabled = true;
                                        this.cbSkipScramble.IsEnabled = true;
                                        this.cbCountry.IsEnabled = true;                                        
                                        return;
                                    }

                                    // After a successful restart, only CheckD_timer is enabled, as
                                    // in the no-form path. DScan_timer stays off.
                                    this.CheckD_timer.IsEnabled = true;                                  

                                }
                                else
                                {
                                    // Without a restart, the scan begins at once on the existing
                                    // form, with all counters and controls already reset above.
                                    this.DScan_timer.IsEnabled = true;
                                }
                        }
 
                    }
                    else
                    {
                        // No digital form exists yet. The frequency list is loaded and the
                        // settings controls are locked before Open_Digital is tried.
                        getDigitalFreqList();


                        this.ButtonPanel.IsEnabled = false;
                        this.ItemPanel.IsEnabled = false;
                        this.btDefaultTable.IsEnabled = false;
                        this.btCountryBack.IsEnabled = false;
                        this.cbCheckLock.IsEnabled = false;
                        this.cbSkipTestChannel.IsEnabled = false;
                        this.cbSkipScramble.IsEnabled = false;
                        this.cbCountry.IsEnabled = false;
                        this.btScanNow.Content = TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.Stop.Key, TalviVelUtility.Utility.Stop.Value);

                        // If opening fails, every control disabled above is re-enabled, the Scan
                        // text returns, and no timer starts.
                        if (!InitWindow.MainPanel.Open_Digital(cbDevice.SelectedIndex, SelectedTunerIndex))
                        {
                            this.ButtonPanel.IsEnabled = true;
                            this.ItemPanel.IsEnabled = true;

                            this.btScanNow.Content = TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.CountryString.Scan.Key, TalviVelUtility.Utility.CountryString.Scan.Value);
                            this.btDefaultTable.IsEnabled = true;
                            this.btCountryBack.IsEnabled = true;
                            this.cbCheckLock.IsEnabled = true;
                            this.cbSkipTestChannel.IsEnabled = true;
                            this.cbSkipScramble.IsEnabled = true;
                            this.cbCountry.IsEnabled = true;
                            return;
                        }

                        // A successful open enables only CheckD_timer.
                        this.CheckD_timer.IsEnabled = true;

                    }
                }
            }
            else if (cbSource.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.SourceString.ATSC.Key, TalviVelUtility.Utility.SourceString.ATSC.Value)))
            {

                // ATSC has no country check. The branch depends only on whether the ATSC form
                // exists.
                if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex] != null)
                {
                    if (this.TScan_timer.IsEnabled == true)
                    {

                        // Ends a running ATSC scan. The progress bar and time label are hidden and
                        // the elapsed time is zeroed.
                        this.TScan_timer.IsEnabled = false;
                        PassTime = TimeSpan.Parse("0");
                        this.lbScanTime.Visibility = System.Windows.Visibility.Hidden;
                        this.pbScan.Visibility = System.Windows.Visibility.Hidden;

                        ChannelConfig.chConfig ch = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
                        lbChannelCount.Content += "  " + TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.CountryString.ScanOver.Key, TalviVelUtility.Utility.CountryString.ScanOver.Value);

                        // if the scan is cancelled, restore the previous channels
                        if (File.Exists(InitWindow.SettingFolder + @"\ChannelTable\ATSC_temp.ini"))
                        {
                            // A backup from before the scan overwrites ATSC.ini and is then
                            // deleted.
                            File.Copy(InitWindow.SettingFolder + @"\ChannelTable\ATSC_temp.ini", InitWindow.SettingFolder + @"\ChannelTable\ATSC.ini", true);
                            File.Delete(InitWindow.SettingFolder + @"\ChannelTable\ATSC_temp.ini");
                        }
                        else
                        {
                            // Without a backup, ATSC.ini is deleted, and the main panel's channel
                            // text and the form's message are cleared.
                            File.Delete(InitWindow.SettingFolder + @"\ChannelTable\ATSC.ini");
                            // reset after scan
                            InitWindow.MainPanel.lbChannel.Text = String.Empty;
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].ChannelMessage = "";
                        }

                        // Unlike the Digital stop, the reload count here is always scandcount,
                        // whether or not a backup was restored.
                        int ichannelCount = scandcount;
                        ChannelConfig.ATSCCHInfo[] xx = new ChannelConfig.ATSCCHInfo[ichannelCount];
                        for (int m = 0; m < ichannelCount; m++)
                        {

                            // Each buffer entry gets its three 10-slot audio arrays before the
                            // reader fills the entry.
                            xx[m].AudioPID = new long[10];
                            xx[m].AudioDescript = new string[10];
                            xx[m].AudioType = new int[10];
                        }

                        // ATSC.ini is read into the buffer through the ref parameter, the same way
                        // the Digital branch reads its file.
                        ch.getRecordbyFilename(InitWindow.SettingFolder, @"\ChannelTable\ATSC.ini", ref xx);

                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].ChannelNow = -1;
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].tInfo = new ChannelConfig.ATSCCHInfo[ichannelCount];
                        // Only entries whose CHName was filled are copied into tInfo. The rest
                        // remain as the new array created them.
                        for (int i = 0; i < ichannelCount; i++)
                        {
                            if (xx[i].CHName != null)
                            {
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].tInfo[i] = xx[i];
                            }
                        }

                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].Enabled = true;
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].SwitchChannel(0);
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].ReregistryEPGCallback();

                        // EPG is re-enabled on atsctv after the callback is re-registered,
                        // reversing the start branch's setEPGStatus(false).
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].atsctv.setEPGStatus(true);

                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].Mute((int)VideoMute.OFF);
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].SetChannelList();
                        this.ButtonPanel.IsEnabled = true;
                        this.ItemPanel.IsEnabled = true;

                        this.btScanNow.Content = TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.CountryString.Scan.Key, TalviVelUtility.Utility.CountryString.Scan.Value);
                        this.btDefaultTable.IsEnabled = true;
                        this.btCountryBack.IsEnabled = true;
                        // Besides the shared check boxes, the antenna and modulation option boxes
                        // are unlocked. The ATSC start and failed-open paths lock and unlock the
                        // same set.
                        this.cbCheckLock.IsEnabled = true;
                        this.cbSkipTestChannel.IsEnabled = true;
                        this.cbSkipScramble.IsEnabled = true;
                        this.cbAntenna.IsEnabled = true;
                        this.cb8VSB.IsEnabled = true;
                        this.cbQAMSTD.IsEnabled = true;
                        this.cbQAMHRC.IsEnabled = true;
                        this.cbQAMIRC.IsEnabled = true;
                    }
                    else
                    {
                        // Stops the first active mode among TS, capture and preview before the
                        // scan takes the tuner.
                        if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].isTSMode == true)
                        {
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].StopTS(false);
                        }
                        else if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].isCaptureMode == true)
                        {
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].Recording(false, -1);
                        }
                        else if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].isChannelPreviewMode == true)
                        {
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].StopChannelPreview();
                        }
                        // The ATSC frequency table is loaded before the controls are locked. Its
                        // length sets the progress range below.
                        getATSCFreqList();
                        this.ButtonPanel.IsEnabled = false;
                        this.ItemPanel.IsEnabled = false;
                        this.btDefaultTable.IsEnabled = false;
                        this.btCountryBack.IsEnabled = false;
                        this.cbCheckLock.IsEnabled = false;
                        this.cbSkipTestChannel.IsEnabled = false;
                        this.cbSkipScramble.IsEnabled = false;
                        this.cbAntenna.IsEnabled = false;
                        this.cb8VSB.IsEnabled = false;
                        this.cbQAMSTD.IsEnabled = false;
                        this.cbQAMHRC.IsEnabled = false;
                        this.cbQAMIRC.IsEnabled = false;
                        this.btScanNow.Content = TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.Stop.Key, TalviVelUtility.Utility.Stop.Value);
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].Enabled = false;
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].Mute((int)VideoMute.ON);

                        scanch = 0;
                        scandcount = 0;
                        this.lbChannelCount.Content = String.Empty;
                        this.lbChannelCount.Visibility = System.Windows.Visibility.Visible;

                        // EPG on atsctv stays off while TScan_timer runs.
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].atsctv.setEPGStatus(false);

                        this.TScan_timer.IsEnabled = true;
                        ScanTime = DateTime.Now;
                        this.lbScanTime.Visibility = System.Windows.Visibility.Visible;
                        this.pbScan.Visibility = System.Windows.Visibility.Visible;
                        // The progress range equals the number of ATSC frequencies in iTfreqtable.
                        this.pbScan.Maximum = iTfreqtable.Length;
                        this.pbScan.Value = 0;
                        this.tbScanResult.Text = String.Empty;
                        this.tbScanResult.Visibility = System.Windows.Visibility.Visible;
                        this.lbScanTime.Content = String.Empty;

                    }
                }
                else
                {

                    // No ATSC form exists yet. The frequency list is loaded and all ATSC options
                    // are locked before Open_ATSC is tried.
                    getATSCFreqList();
                    this.ButtonPanel.IsEnabled = false;
                    this.ItemPanel.IsEnabled = false;
                    this.btDefaultTable.IsEnabled = false;
                    this.btCountryBack.IsEnabled = false;
                    this.cbCheckLock.IsEnabled = false;
                    this.cbSkipTestChannel.IsEnabled = false;
                    this.cbSkipScramble.IsEnabled = false;
                    this.cbAntenna.IsEnabled = false;
                    this.cb8VSB.IsEnabled = false;
                    this.cbQAMSTD.IsEnabled = false;
                    this.cbQAMHRC.IsEnabled = false;
                    this.cbQAMIRC.IsEnabled = false;
                    this.btScanNow.Content = TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.Stop.Key, TalviVelUtility.Utility.Stop.Value);

                    // If Open_ATSC fails, all options locked above are unlocked again and the
                    // handler returns with no timer running.
                    if (!InitWindow.MainPanel.Open_ATSC(cbDevice.SelectedIndex, SelectedTunerIndex))
                    {
                        this.ButtonPanel.IsEnabled = true;
                        this.ItemPanel.IsEnabled = true;

                        this.btScanNow.Content = TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.CountryString.Scan.Key, TalviVelUtility.Utility.CountryString.Scan.Value);
                        this.btDefaultTable.IsEnabled = true;
                        this.btCountryBack.IsEnabled = true;
                        this.cbCheckLock.IsEnabled = true;
                        this.cbSkipTestChannel.IsEnabled = true;
                        this.cbSkipScramble.IsEnabled = true;
                        this.cbAntenna.IsEnabled = true;
                        this.cb8VSB.IsEnabled = true;
                        this.cbQAMSTD.IsEnabled = true;
                        this.cbQAMHRC.IsEnabled = true;
                        this.cbQAMIRC.IsEnabled = true;

                        return;
                    }

                    // A successful open enables only CheckT_timer.
                    this.CheckT_timer.IsEnabled = true;

                }
            }
            else if (cbSource.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.SourceString.DVBC.Key, TalviVelUtility.Utility.SourceString.DVBC.Value)))
            {
                // The DVBC branch requires a non-empty country entry, like Analog and Digital.
                if (this.cbCountry.Items[this.cbCountry.SelectedIndex].ToString() != String.Empty)
                {
                    if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex] != null)
                    {
                        if (this.CScan_timer.IsEnabled == true)
                        {
                            // Ends a running DVBC scan by turning CScan_timer off and hiding the
                            // progress display.
                            this.CScan_timer.IsEnabled = false;
                            PassTime = TimeSpan.Parse("0");
                            this.pbScan.Visibility = System.Windows.Visibility.Hidden;
                            this.lbScanTime.Visibility = System.Windows.Visibility.Hidden;

                            ChannelConfig.chConfig ch = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
                            lbChannelCount.Content += "  " + TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.CountryString.ScanOver.Key, TalviVelUtility.Utility.CountryString.ScanOver.Value);

                            // if the scan is cancelled, restore the previous channels
                            if (File.Exists(InitWindow.SettingFolder + @"\ChannelTable\DVBC_temp.ini"))
                            {
                                // The backup taken before the scan replaces DVBC.ini and is then
                                // removed.
                                File.Copy(InitWindow.SettingFolder + @"\ChannelTable\DVBC_temp.ini", InitWindow.SettingFolder + @"\ChannelTable\DVBC.ini", true);
                                File.Delete(InitWindow.SettingFolder + @"\ChannelTable\DVBC_temp.ini");
                            }
                            else
                            {
                                // Without a backup, DVBC.ini is deleted and the channel text and
                                // message are cleared.
                                File.Delete(InitWindow.SettingFolder + @"\ChannelTable\DVBC.ini");
                                // reset after scan
                                InitWindow.MainPanel.lbChannel.Text = String.Empty;
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].ChannelMessage = "";
                            }

                            // DVBC reuses the DVBTCHInfo entry type of the Digital branch, and
                            // sizes the buffer from scandcount.
                            int ichannelCount = scandcount;
                            ChannelConfig.DVBTCHInfo[] xx = new ChannelConfig.DVBTCHInfo[ichannelCount];
                            for (int m = 0; m < ichannelCount; m++)
                            {

                                xx[m].AudioPID = new long[10];
                                xx[m].AudioDescript = new string[10];
                                xx[m].AudioType = new int[10];
                            }

                            // DVBC.ini is read into the pre-sized buffer through the ref
                            // parameter.
                            ch.getRecordbyFilename(InitWindow.SettingFolder, @"\ChannelTable\DVBC.ini", ref xx);

                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].ChannelNow = -1;
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].cInfo = new ChannelConfig.DVBTCHInfo[ichannelCount];
                            // Only named entries are copied into cInfo. The rest stay as the new
                            // array created them.
                            for (int i = 0; i < ichannelCount; i++)
                            {
                                if (xx[i].CHName != null)
                                {
                                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].cInfo[i] = xx[i];
                                }
                            }

                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].Enabled = true;
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].SwitchChannel(0);
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].ReregistryEPGCallback();

                            // EPG on CTV is turned back on after the callback is re-registered.
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].CTV.setEPGStatus(true);

                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].Mute((int)VideoMute.OFF);
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].SetChannelList();
                            // Only ButtonPanel is re-enabled. The DVBC start and no-form paths
                            // never disable ItemPanel, so it is left alone here.
                            this.ButtonPanel.IsEnabled = true;

                            this.btScanNow.Content = TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.CountryString.Scan.Key, TalviVelUtility.Utility.CountryString.Scan.Value);
                            this.btDefaultTable.IsEnabled = true;
                            this.btCountryBack.IsEnabled = true;
                            this.cbCheckLock.IsEnabled = true;
                            this.cbSkipTestChannel.IsEnabled = true;
                            this.cbSkipScramble.IsEnabled = true;
                            this.cbCountry.IsEnabled = true;
                            // cbSymbolRate is unlocked along with the country list. The start
                            // branch locks both.
                            this.cbSymbolRate.IsEnabled = true;
                        }
                        else
                        {
                            #region DVBSection
                            // Starting a DVBC scan stops the first active mode among TS, capture
                            // and preview.
                            if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].isTSMode == true)
                            {
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].StopTS(false);
                            }
                            else if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].isCaptureMode == true)
                            {
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].Recording(false, -1);
                            }
                            else if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].isChannelPreviewMode == true)
                            {
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].StopChannelPreview();
                            }
                            // The DVBC frequency list is loaded before the controls are locked.
                            getDVBCFreqList();
                            this.ButtonPanel.IsEnabled = false;
                            this.btDefaultTable.IsEnabled = false;
                            this.btCountryBack.IsEnabled = false;
                            this.cbCheckLock.IsEnabled = false;
                            this.cbSkipTestChannel.IsEnabled = false;
                            this.cbSkipScramble.IsEnabled = false;
                            this.cbCountry.IsEnabled = false;
                            this.cbSymbolRate.IsEnabled = false;
                            this.btScanNow.Content = TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.Stop.Key, TalviVelUtility.Utility.Stop.Value);
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].Enabled = false;
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].Mute((int)VideoMute.ON);
                            scanch = 0;
                            scandcount = 0;
                            this.lbChannelCount.Content = String.Empty;
                            this.lbChannelCount.Visibility = System.Windows.Visibility.Visible;

                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].CTV.setEPGStatus(false);

                            this.CScan_timer.IsEnabled = true;
                            ScanTime = DateTime.Now;
                            this.lbScanTime.Visibility = System.Windows.Visibility.Visible;
                            this.pbScan.Visibility = System.Windows.Visibility.Visible;
                            // The progress maximum is taken from iDfreqtable, the same table the
                            // Digital branch uses.
                            this.pbScan.Maximum = iDfreqtable.Length;
                            this.pbScan.Value = 0;
                            this.tbScanResult.Text = String.Empty;
                            this.tbScanResult.Visibility = System.Windows.Visibility.Visible;
                            this.lbScanTime.Content = String.Empty;
                            #endregion
                        }
                    }
                    else
                    {
                        // No DVBC form exists yet. The frequency list is loaded and the settings
                        // are locked before Open_DVBC is tried.
                        getDVBCFreqList();
                        this.ButtonPanel.IsEnabled = false;

                        this.btDefaultTable.IsEnabled = false;
                        this.btCountryBack.IsEnabled = false;
                        this.cbCheckLock.IsEnabled = false;
                        this.cbSkipTestChannel.IsEnabled = false;
                        this.cbSkipScramble.IsEnabled = false;
                        this.cbCountry.IsEnabled = false;
                        this.cbSymbolRate.IsEnabled = false;
                        this.btScanNow.Content = TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.Stop.Key, TalviVelUtility.Utility.Stop.Value);
                        // If Open_DVBC fails, the locked controls are unlocked and the Scan text
                        // returns. ItemPanel was never touched in this path.
                        if (!InitWindow.MainPanel.Open_DVBC(cbDevice.SelectedIndex, SelectedTunerIndex))
                        {
                            this.ButtonPanel.IsEnabled = true;

                            this.btScanNow.Content = TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.CountryString.Scan.Key, TalviVelUtility.Utility.CountryString.Scan.Value);

                            this.btDefaultTable.IsEnabled = true;
                            this.btCountryBack.IsEnabled = true;
                            this.cbCheckLock.IsEnabled = true;
                            this.cbSkipTestChannel.IsEnabled = true;
                            this.cbSkipScramble.IsEnabled = true;
                            this.cbCountry.IsEnabled = true;
                            this.cbSymbolRate.IsEnabled = true;
                            return;
                        }

                        // A successful open enables only CheckC_timer.
                        this.CheckC_timer.IsEnabled = true;


                    }
                }
            }
            else if (cbSource.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.SourceString.DVBS.Key, TalviVelUtility.Utility.SourceString.DVBS.Value)))
            {
                // DVBS has no country check. Its start paths are instead gated by
                // getSatelliteFreqList.
                if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex] != null)
                {
                    if (this.SScan_timer.IsEnabled == true)
                    {
                        // Ends a running DVBS scan by stopping SScan_timer and hiding the progress
                        // display.
                        this.SScan_timer.IsEnabled = false;
                        PassTime = TimeSpan.Parse("0");
                        this.pbScan.Visibility = System.Windows.Visibility.Hidden;
                        this.lbScanTime.Visibility = System.Windows.Visibility.Hidden;

                        ChannelConfig.chConfig ch = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
                        lbChannelCount.Content += "  " + TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.CountryString.ScanOver.Key, TalviVelUtility.Utility.CountryString.ScanOver.Value);

                        // if the scan is cancelled, restore the previous channels
                        if (File.Exists(InitWindow.SettingFolder + @"\ChannelTable\DVBS_temp.ini"))
                        {
                            // The backup replaces DVBS.ini and is deleted.
                            File.Copy(InitWindow.SettingFolder + @"\ChannelTable\DVBS_temp.ini", InitWindow.SettingFolder + @"\ChannelTable\DVBS.ini", true);
                            File.Delete(InitWindow.SettingFolder + @"\ChannelTable\DVBS_temp.ini");
                        }
                        else
                        {
                            // Without a backup, DVBS.ini is deleted and the channel text and
                            // message are cleared.
                            File.Delete(InitWindow.SettingFolder + @"\ChannelTable\DVBS.ini");
                            // reset after scan
                            InitWindow.MainPanel.lbChannel.Text = String.Empty;
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].ChannelMessage = "";
                        }


                        // The reload buffer uses the DVBSCHInfo entry type and scandcount entries,
                        // each with 10-slot audio arrays.
                        int ichannelCount = scandcount;
                        ChannelConfig.DVBSCHInfo[] xx = new ChannelConfig.DVBSCHInfo[ichannelCount];
                        for (int m = 0; m < ichannelCount; m++)
                        {

                            xx[m].AudioPID = new long[10];
                            xx[m].AudioDescript = new string[10];
                            xx[m].AudioType = new int[10];
                        }
                        // DVBS.ini is read into the buffer through the ref parameter.
                        ch.getRecordbyFilename(InitWindow.SettingFolder, @"\ChannelTable\DVBS.ini", ref xx);

                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].ChannelNow = -1;
                        // sInfo and its copy loop use scandcount directly, which equals
                        // ichannelCount here. Only named entries are copied.
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].sInfo = new ChannelConfig.DVBSCHInfo[scandcount];
                        for (int i = 0; i < scandcount; i++)
                        {
                            if (xx[i].CHName != null)
                            {
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].sInfo[i] = xx[i];
                            }
                        }

                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].Enabled = true;
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].SwitchChannel(0);
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].ReregistryEPGCallback();

                        // EPG on satelliteTV is turned back on after the callback is
                        // re-registered.
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].satelliteTV.setEPGStatus(true);

                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].Mute((int)VideoMute.OFF);
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].SetChannelList();
                        // As the last step on the form, after unmuting and refreshing the channel
                        // list, satelliteTV is stopped and then run again.
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].satelliteTV.stop();
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].satelliteTV.run();
                        this.ButtonPanel.IsEnabled = true;

                        this.btScanNow.Content = TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.CountryString.Scan.Key, TalviVelUtility.Utility.CountryString.Scan.Value);
                        this.btDefaultTable.IsEnabled = true;
                        this.btCountryBack.IsEnabled = true;
                        this.cbCheckLock.IsEnabled = true;
                        this.cbSkipTestChannel.IsEnabled = true;
                        this.cbSkipScramble.IsEnabled = true;
                        // Unlocks the DiSEqC box and the four satellite combo boxes and buttons.
                        // The start and failed-open paths lock and unlock this same set.
                        this.cbDiseqc.IsEnabled = true;
                        this.cbFirstSatellite.IsEnabled = true;
                        this.cbSecondSatellite.IsEnabled = true;
                        this.cbThirdSatellite.IsEnabled = true;
                        this.cbFourthSatellite.IsEnabled = true;
                        this.btFirstSatellite.IsEnabled = true;
                        this.btSecondSatellite.IsEnabled = true;
                        this.btThirdSatellite.IsEnabled = true;
                        this.btFourthSatellite.IsEnabled = true;
                    }
                    else
                    {
                        // getSatelliteFreqList runs first, and its result gates the whole start.
                        // On false, only a message box is shown, and playback modes, controls and
                        // timers are left as they were.
                        if (getSatelliteFreqList())
                        {
                            // Only once a satellite list is available is the first active mode
                            // among TS, capture and preview stopped.
                            if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].isTSMode == true)
                            {
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].StopTS(false);
                            }
                            else if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].isCaptureMode == true)
                            {
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].Recording(false, -1);
                            }
                            else if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].isChannelPreviewMode == true)
                            {
                                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].StopChannelPreview();
                            }

                            this.ButtonPanel.IsEnabled = false;
                            this.btDefaultTable.IsEnabled = false;
                            this.btCountryBack.IsEnabled = false;
                            this.cbCheckLock.IsEnabled = false;
                            this.cbSkipTestChannel.IsEnabled = false;
                            this.cbSkipScramble.IsEnabled = false;

                            // The satellite selection controls are locked so the satellite list
                            // built above cannot change during the scan.
                            this.cbDiseqc.IsEnabled = false;
                            this.cbFirstSatellite.IsEnabled = false;
                            this.cbSecondSatellite.IsEnabled = false;
                            this.cbThirdSatellite.IsEnabled = false;
                            this.cbFourthSatellite.IsEnabled = false;
                            this.btFirstSatellite.IsEnabled = false;
                            this.btSecondSatellite.IsEnabled = false;
                            this.btThirdSatellite.IsEnabled = false;
                            this.btFourthSatellite.IsEnabled = false;

                            this.btScanNow.Content = TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.Stop.Key, TalviVelUtility.Utility.Stop.Value);
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].Enabled = false;
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].Mute((int)VideoMute.ON);
                            scanch = 0;
                            scandcount = 0;
                            this.lbChannelCount.Content = String.Empty;
                            this.lbChannelCount.Visibility = System.Windows.Visibility.Visible;

                            // EPG on satelliteTV is switched off while SScan_timer runs.
                            InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].satelliteTV.setEPGStatus(false);

                            this.SScan_timer.IsEnabled = true;
                            ScanTime = DateTime.Now;
                            this.lbScanTime.Visibility = System.Windows.Visibility.Visible;
                            this.pbScan.Visibility = System.Windows.Visibility.Visible;
                            // iSfreqtable is read through Count, while the other sources' tables
                            // are arrays read through Length.
                            this.pbScan.Maximum = iSfreqtable.Count;
                            this.pbScan.Value = 0;
                            this.tbScanResult.Text = String.Empty;
                            this.tbScanResult.Visibility = System.Windows.Visibility.Visible;
                            this.lbScanTime.Content = String.Empty;
                        }
                        else
                        {
                            // No satellite list was produced, so the localized no-satellite
                            // message is shown and no scan starts.
                            System.Windows.MessageBox.Show(TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.DVBSString.NoSatellite.Key, TalviVelUtility.Utility.DVBSString.NoSatellite.Value));
                        }
                    }
                }
                else
                {
                    // No DVBS form exists yet. The satellite list is checked before anything is
                    // locked or opened.
                    if (this.getSatelliteFreqList())
                    {
                        this.ButtonPanel.IsEnabled = false;
                        this.btDefaultTable.IsEnabled = false;
                        this.btCountryBack.IsEnabled = false;
                        this.cbCheckLock.IsEnabled = false;
                        this.cbSkipTestChannel.IsEnabled = false;
                        this.cbSkipScramble.IsEnabled = false;

                        this.cbDiseqc.IsEnabled = false;
                        this.cbFirstSatellite.IsEnabled = false;
                        this.cbSecondSatellite.IsEnabled = false;
                        this.cbThirdSatellite.IsEnabled = false;
                        this.cbFourthSatellite.IsEnabled = false;
                        this.btFirstSatellite.IsEnabled = false;
                        this.btSecondSatellite.IsEnabled = false;
                        this.btThirdSatellite.IsEnabled = false;
                        this.btFourthSatellite.IsEnabled = false;

                        this.btScanNow.Content = TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.Stop.Key, TalviVelUtility.Utility.Stop.Value);

                        // If Open_DVBS fails, every control locked above is unlocked, the Scan
                        // text returns, and no timer starts.
                        if (!InitWindow.MainPanel.Open_DVBS(cbDevice.SelectedIndex, SelectedTunerIndex))
                        {
                            this.ButtonPanel.IsEnabled = true;

                            this.btScanNow.Content = TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.CountryString.Scan.Key, TalviVelUtility.Utility.CountryString.Scan.Value);

                            this.btDefaultTable.IsEnabled = true;
                            this.btCountryBack.IsEnabled = true;
                            this.cbCheckLock.IsEnabled = true;
                            this.cbSkipTestChannel.IsEnabled = true;
                            this.cbSkipScramble.IsEnabled = true;

                            this.cbDiseqc.IsEnabled = true;
                            this.cbFirstSatellite.IsEnabled = true;
                            this.cbSecondSatellite.IsEnabled = true;
                            this.cbThirdSatellite.IsEnabled = true;
                            this.cbFourthSatellite.IsEnabled = true;
                            this.btFirstSatellite.IsEnabled = true;
                            this.btSecondSatellite.IsEnabled = true;
                            this.btThirdSatellite.IsEnabled = true;
                            this.btFourthSatellite.IsEnabled = true;
                            return;
                        }

                        // A successful open enables only CheckS_timer. SScan_timer stays off.
                        this.CheckS_timer.IsEnabled = true;

                    }
                    else
                    {
                        // With no satellite list, the same no-satellite message is shown, and the
                        // form is not opened.
                        System.Windows.MessageBox.Show(TalviVelUtility.Utility.GetLanuageString(TalviVelUtility.Utility.DVBSString.NoSatellite.Key, TalviVelUtility.Utility.DVBSString.NoSatellite.Value));
                    }
                }

            }
        }
        #endregion
    }
}
