/*
 * Wizard handlers that copy bundled default channel tables, step back through the wizard's pages
 * and fill the audio capture and AV option controls. The default-table button copies a Default.tbl
 * from the program folder into the settings ChannelTable folder, picking the file by the selected
 * source. If the matching tuner form is open for the current device and tuner, it reloads that
 * form's channel records. The back buttons show or hide groups of controls to return to an earlier
 * page, branching on the text of the selected source. Audio filter and input choices go to
 * MainPanel and to the current user's registry key, and on XP the chosen DirectShow audio capture
 * filter's input pins fill the audio index list.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using TalviVelUtility;
using DirectShowLib;
using DirectShowLib.Utils;
using Application = System.Windows.Forms.Application;

namespace VelneBex
{
    /// <summary>
    /// Class that implements the interaction logic for Wizard.xaml
    /// </summary>
    public partial class Wizard : Window
    {
        /// <summary>
        /// Overwrites the settings copy of the channel table for the selected source with the
        /// bundled default. If the tuner form for the selected device and tuner is open, it reloads
        /// its records, rebuilds its list and switches to the first entry. Sources are matched by
        /// whether the item text contains a localized word, tested in the order written, so the
        /// first matching branch wins.
        /// </summary>
        private void btDefaultTable_Click(object sender, RoutedEventArgs e)
        {
            // The destination folder must exist before File.Copy, which does not create missing
            // directories.
            if (!Directory.Exists(InitWindow.SettingFolder + @"\ChannelTable"))
                Directory.CreateDirectory(InitWindow.SettingFolder + @"\ChannelTable");

            // Analog tables are split by input type, so this branch also checks cbInputType before
            // choosing the Antenna or Cable table.
            if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("Analog", "Analog")))
            {
                if (cbInputType.SelectedItem.ToString().Contains(Utility.GetLanuageString("Antenna", "Antenna")))
                {
                    // Called with the antenna key before the copy; the cable branch passes
                    // "CableCount" instead.
                    getAnalogFreqList("AntennaCount");
                    // The overwrite flag is true, so any table the user already saved as
                    // Antenna.ini is replaced. The source path takes its country folder from
                    // cbCountry.SelectedValue, and unlike the FM branch there is no fallback file
                    // if it is missing.
                    File.Copy(Application.StartupPath + @"\ChannelTable\Antenna\" + cbCountry.SelectedValue.ToString() + @"\Default.tbl", InitWindow.SettingFolder + @"\ChannelTable\Antenna.ini", true);

                    // With no analog form open for this device and tuner, only the file is copied,
                    // and nothing is pushed into a form.
                    if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex] != null)
                    {
                        ChannelConfig.chConfig chConfig = new ChannelConfig.chConfig(Application.StartupPath);
                        // The record count is read first so that the array can be sized exactly
                        // before getRecordbyFilename fills it by ref. For example, a table with 40
                        // channels gives a 40-element array.
                        int CHCount = chConfig.getTotalChannelCount(InitWindow.SettingFolder, @"\ChannelTable\Antenna.ini");
                        ChannelConfig.AnalogCHInfo[] chinfo = new ChannelConfig.AnalogCHInfo[CHCount];
                        chConfig.getRecordbyFilename(InitWindow.SettingFolder, @"\ChannelTable\Antenna.ini",
                            ref chinfo);
                        // The new records replace the form's list before SetChannelList and
                        // SwitchChannel, so the refreshed list and the tuned channel both come
                        // from the copied table.
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].aInfo = chinfo;
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].SetChannelList();
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].SwitchChannel(0, false);

                    }
                }
                else if (cbInputType.SelectedItem.ToString().Contains(Utility.GetLanuageString("Cable", "Cable")))
                {
                    // Same sequence as the antenna branch, with the cable key, the Cable folder
                    // and Cable.ini.
                    getAnalogFreqList("CableCount");
                    File.Copy(Application.StartupPath + @"\ChannelTable\Cable\" + cbCountry.SelectedValue.ToString() + @"\Default.tbl", InitWindow.SettingFolder + @"\ChannelTable\Cable.ini", true);
                    if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex] != null)
                    {
                        ChannelConfig.chConfig chConfig = new ChannelConfig.chConfig(Application.StartupPath);
                        int CHCount = chConfig.getTotalChannelCount(InitWindow.SettingFolder, @"\ChannelTable\Cable.ini");
                        ChannelConfig.AnalogCHInfo[] chinfo = new ChannelConfig.AnalogCHInfo[CHCount];
                        chConfig.getRecordbyFilename(InitWindow.SettingFolder, @"\ChannelTable\Cable.ini",
                            ref chinfo);
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].aInfo = chinfo;
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].SetChannelList();
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].SwitchChannel(0, false);

                    }
                }
                // Shown after the input-type branches, so it appears whether the antenna branch,
                // the cable branch or neither of them ran.
                MessageBox.Show(Utility.GetLanuageString("CopyDefaultTable", "Default table copy finish"));
            }
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("Digital", "Digital")))
            {
                // Digital tables come from the Digital folder under the selected country and are
                // saved as Digital.ini.
                File.Copy(Application.StartupPath + @"\ChannelTable\Digital\" + cbCountry.SelectedValue.ToString() + @"\Default.tbl", InitWindow.SettingFolder + @"\ChannelTable\Digital.ini", true);
                if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex] != null)
                {
                    // When a restart is pending, the open digital form is closed, disposed and its
                    // slot cleared before SwitchDMBMode and Open_Digital build a new one for the
                    // same device and tuner. The flag is cleared first, so one press does only one
                    // restart.
                    if (bNeedRestart)
                    {
                        bNeedRestart = false;
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].Close();
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].Dispose();
                        // The slot is set to null before Open_Digital runs for the same device and
                        // tuner.
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex] = null;
                        InitWindow.MainPanel.SwitchDMBMode();
                        InitWindow.MainPanel.Open_Digital(cbDevice.SelectedIndex, SelectedTunerIndex);

                    }
                    else
                    {
                        ChannelConfig.chConfig chConfig = new ChannelConfig.chConfig(Application.StartupPath);
                        int CHCount = chConfig.getTotalChannelCount(InitWindow.SettingFolder, @"\ChannelTable\Digital.ini");
                        ChannelConfig.DVBTCHInfo[] chinfo = new ChannelConfig.DVBTCHInfo[CHCount];
                        // Each record's audio arrays are given ten slots for PID, description and
                        // type before the records are read. This works in place because the array
                        // elements are assigned through their index.
                        for (int i = 0; i < CHCount; i++)
                        {
                            chinfo[i].AudioPID = new long[10];
                            chinfo[i].AudioDescript = new string[10];
                            chinfo[i].AudioType = new int[10];
                        }
                        chConfig.getRecordbyFilename(InitWindow.SettingFolder, @"\ChannelTable\Digital.ini",
                            ref chinfo);
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].dInfo = chinfo;
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].SetChannelList();
                        // The digital, ATSC, DVB-C and DVB-S forms' SwitchChannel is called with
                        // only the index, unlike the analog form.
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].SwitchChannel(0);

                    }
                }
                MessageBox.Show(Utility.GetLanuageString("CopyDefaultTable", "Default table copy finish"));
            }
            else if (cbSource.SelectedItem.ToString().Contains(Utility.GetLanuageString("FM", "FM")))
            {
                // FM prefers a table for the selected country, then falls back to the shared
                // Default folder. With neither present, it shows a message and returns before
                // touching any form.
                if (File.Exists(Application.StartupPath + @"\ChannelTable\FM\" + cbCountry.SelectedValue.ToString() + @"\Default.tbl"))
                {

                    File.Copy(Application.StartupPath + @"\ChannelTable\FM\" + cbCountry.SelectedValue.ToString() + @"\Default.tbl", InitWindow.SettingFolder + @"\ChannelTable\FM.ini", true);
                }
                else if (File.Exists(Application.StartupPath + @"\ChannelTable\FM\Default\Default.tbl"))
                {
                    File.Copy(Application.StartupPath + @"\ChannelTable\FM\Default\Default.tbl", InitWindow.SettingFolder + @"\ChannelTable\FM.ini", true);
                }
                else
                {
                    // Returning here skips the form reload and the copy-finished message, leaving
                    // FM.ini as it was.
                    MessageBox.Show(Utility.GetLanuageString("NoDefaultTable", "No Default Table"));
                    return;
                }
                if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex] != null)
                {
                    ChannelConfig.chConfig chConfig = new ChannelConfig.chConfig(Application.StartupPath);
                    int CHCount = chConfig.getTotalChannelCount(InitWindow.SettingFolder, @"\ChannelTable\FM.ini");
                    ChannelConfig.FMInfo[] chinfo = new ChannelConfig.FMInfo[CHCount];
                    chConfig.getRecordbyFilename(InitWindow.SettingFolder, @"\ChannelTable\FM.ini",
                        ref chinfo);
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].fInfo = chinfo;
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].SetChannelList();
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].SwitchChannel(0);

                }
                MessageBox.Show(Utility.GetLanuageString("CopyDefaultTable", "Default table copy finish"));
            }
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("ATSC", "ATSC")))
            {
                // ATSC picks its table folder from cbInputType.SelectedValue, not from the country
                // list.
                File.Copy(Application.StartupPath + @"\ChannelTable\ATSC\" + cbInputType.SelectedValue.ToString() + @"\Default.tbl", InitWindow.SettingFolder + @"\ChannelTable\ATSC.ini", true);
                if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex] != null)
                {
                    ChannelConfig.chConfig chConfig = new ChannelConfig.chConfig(Application.StartupPath);
                    int CHCount = chConfig.getTotalChannelCount(InitWindow.SettingFolder, @"\ChannelTable\ATSC.ini");
                    ChannelConfig.ATSCCHInfo[] chinfo = new ChannelConfig.ATSCCHInfo[CHCount];
                    for (int i = 0; i < CHCount; i++)
                    {
                        chinfo[i].AudioPID = new long[10];
                        chinfo[i].AudioDescript = new string[10];
                        chinfo[i].AudioType = new int[10];
                    }
                    chConfig.getRecordbyFilename(InitWindow.SettingFolder, @"\ChannelTable\ATSC.ini",
                        ref chinfo);
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].tInfo = chinfo;
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].SetChannelList();
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].SwitchChannel(0);

                }
                MessageBox.Show(Utility.GetLanuageString("CopyDefaultTable", "Default table copy finish"));
            }
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("DVBC", "DVB-C")))
            {
                File.Copy(Application.StartupPath + @"\ChannelTable\DVBC\" + cbCountry.SelectedValue.ToString() + @"\Default.tbl", InitWindow.SettingFolder + @"\ChannelTable\DVBC.ini", true);
                if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex] != null)
                {
                    ChannelConfig.chConfig chConfig = new ChannelConfig.chConfig(Application.StartupPath);
                    int CHCount = chConfig.getTotalChannelCount(InitWindow.SettingFolder, @"\ChannelTable\DVBC.ini");
                    // DVB-C loads its records with the same DVBTCHInfo type as the digital branch
                    // but stores them in the CTVForm's cInfo.
                    ChannelConfig.DVBTCHInfo[] chinfo = new ChannelConfig.DVBTCHInfo[CHCount];
                    for (int i = 0; i < CHCount; i++)
                    {
                        chinfo[i].AudioPID = new long[10];
                        chinfo[i].AudioDescript = new string[10];
                        chinfo[i].AudioType = new int[10];
                    }
                    chConfig.getRecordbyFilename(InitWindow.SettingFolder, @"\ChannelTable\DVBC.ini",
                        ref chinfo);
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].cInfo = chinfo;
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].SetChannelList();
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].SwitchChannel(0);

                }
                MessageBox.Show(Utility.GetLanuageString("CopyDefaultTable", "Default table copy finish"));
            }
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("DVBS", "DVB-S")))
            {
                File.Copy(Application.StartupPath + @"\ChannelTable\DVBS\" + cbCountry.SelectedValue.ToString() + @"\Default.tbl", InitWindow.SettingFolder + @"\ChannelTable\DVBS.ini", true);
                if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex] != null)
                {
                    ChannelConfig.chConfig chConfig = new ChannelConfig.chConfig(Application.StartupPath);
                    int CHCount = chConfig.getTotalChannelCount(InitWindow.SettingFolder, @"\ChannelTable\DVBS.ini");
                    // DVB-S uses its own record type, DVBSCHInfo, with the same ten-slot audio
                    // array setup before reading.
                    ChannelConfig.DVBSCHInfo[] chinfo = new ChannelConfig.DVBSCHInfo[CHCount];
                    for (int i = 0; i < CHCount; i++)
                    {
                        chinfo[i].AudioPID = new long[10];
                        chinfo[i].AudioDescript = new string[10];
                        chinfo[i].AudioType = new int[10];
                    }
                    chConfig.getRecordbyFilename(InitWindow.SettingFolder, @"\ChannelTable\DVBS.ini",
                        ref chinfo);
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].sInfo = chinfo;
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].SetChannelList();
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].SwitchChannel(0);

                }
                MessageBox.Show(Utility.GetLanuageString("CopyDefaultTable", "Default table copy finish"));
            }
        }
        /// <summary>
        /// Goes back one page from the country and scan page. Analog and ATSC return to the
        /// input-type page, while Digital, FM, DVB-C and DVB-S return to the source page. A capture
        /// device shows the AV group again. The source tests use the same order and
        /// contains-matching as btDefaultTable_Click.
        /// </summary>
        private void btCountryBack_Click(object sender, RoutedEventArgs e)
        {
            if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("Analog", "Analog")))
            {
                btInputType.Visibility = Visibility.Visible;
                cbInputType.Visibility = Visibility.Visible;
                lbInputType.Visibility = Visibility.Visible;
                btInputTypeBack.Visibility = Visibility.Visible;

                btScanNow.Visibility = Visibility.Hidden;
                cbCountry.Visibility = Visibility.Hidden;
                lbCountry.Visibility = Visibility.Hidden;
                btCountryBack.Visibility = Visibility.Hidden;
                cbSpacing.Visibility = Visibility.Hidden;
                btDefaultTable.Visibility = Visibility.Hidden;
                cbSkipTestChannel.Visibility = Visibility.Hidden;
                cbSkipScramble.Visibility = Visibility.Hidden;
            }
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("Digital", "Digital")))
            {
                btSource.Visibility = Visibility.Visible;
                cbSource.Visibility = Visibility.Visible;
                lbSource.Visibility = Visibility.Visible;
                btSourceBack.Visibility = Visibility.Visible;

                btScanNow.Visibility = Visibility.Hidden;
                cbCountry.Visibility = Visibility.Hidden;
                lbCountry.Visibility = Visibility.Hidden;
                btCountryBack.Visibility = Visibility.Hidden;
                btInputCountry.Visibility = Visibility.Hidden;
                cbSpacing.Visibility = Visibility.Hidden;
                btDefaultTable.Visibility = Visibility.Hidden;
                cbCheckLock.Visibility = Visibility.Hidden;
                cbSkipTestChannel.Visibility = Visibility.Hidden;
                cbSkipScramble.Visibility = Visibility.Hidden;
            }
            else if (cbSource.SelectedItem.ToString().Contains(Utility.GetLanuageString("FM", "FM")))
            {
                btSource.Visibility = Visibility.Visible;
                cbSource.Visibility = Visibility.Visible;
                lbSource.Visibility = Visibility.Visible;
                btSourceBack.Visibility = Visibility.Visible;

                btScanNow.Visibility = Visibility.Hidden;
                cbCountry.Visibility = Visibility.Hidden;
                lbCountry.Visibility = Visibility.Hidden;
                btCountryBack.Visibility = Visibility.Hidden;
                cbSpacing.Visibility = Visibility.Hidden;
                btDefaultTable.Visibility = Visibility.Hidden;
                cbSkipTestChannel.Visibility = Visibility.Hidden;
                cbSkipScramble.Visibility = Visibility.Hidden;
            }
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("ATSC", "ATSC")))
            {
                btInputType.Visibility = Visibility.Visible;
                cbInputType.Visibility = Visibility.Visible;
                lbInputType.Visibility = Visibility.Visible;
                btInputTypeBack.Visibility = Visibility.Visible;

                // ATSC also hides its modulation check boxes and the advanced-option label, which
                // the other branches do not touch.
                cbAntenna.Visibility = Visibility.Hidden;
                cb8VSB.Visibility = Visibility.Hidden;
                cbQAMSTD.Visibility = Visibility.Hidden;
                cbQAMHRC.Visibility = Visibility.Hidden;
                cbQAMIRC.Visibility = Visibility.Hidden;
                btScanNow.Visibility = Visibility.Hidden;
                cbCountry.Visibility = Visibility.Hidden;
                lbAdvOption.Visibility = Visibility.Hidden;
                btCountryBack.Visibility = Visibility.Hidden;
                cbSpacing.Visibility = Visibility.Hidden;
                cbCheckLock.Visibility = Visibility.Hidden;
                cbSkipTestChannel.Visibility = Visibility.Hidden;
                cbSkipScramble.Visibility = Visibility.Hidden;
            }

            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("DVBC", "DVB-C")))
            {
                btSource.Visibility = Visibility.Visible;
                cbSource.Visibility = Visibility.Visible;
                lbSource.Visibility = Visibility.Visible;
                btSourceBack.Visibility = Visibility.Visible;

                btScanNow.Visibility = Visibility.Hidden;
                cbCountry.Visibility = Visibility.Hidden;
                lbCountry.Visibility = Visibility.Hidden;
                btCountryBack.Visibility = Visibility.Hidden;
                cbSpacing.Visibility = Visibility.Hidden;
                btDefaultTable.Visibility = Visibility.Hidden;
                cbCheckLock.Visibility = Visibility.Hidden;
                cbSkipTestChannel.Visibility = Visibility.Hidden;
                cbSkipScramble.Visibility = Visibility.Hidden;
                // DVB-C additionally hides the symbol-rate controls shown on its country page.
                cbSymbolRate.Visibility = Visibility.Hidden;
                lbSymbolRate.Visibility = Visibility.Hidden;
            }
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("DVBS", "DVB-S")))
            {
                btSource.Visibility = Visibility.Visible;
                cbSource.Visibility = Visibility.Visible;
                lbSource.Visibility = Visibility.Visible;
                btSourceBack.Visibility = Visibility.Visible;

                btScanNow.Visibility = Visibility.Hidden;
                cbCountry.Visibility = Visibility.Hidden;
                lbCountry.Visibility = Visibility.Hidden;
                btCountryBack.Visibility = Visibility.Hidden;
                cbSpacing.Visibility = Visibility.Hidden;
                btDefaultTable.Visibility = Visibility.Hidden;
                cbCheckLock.Visibility = Visibility.Hidden;
                cbSkipTestChannel.Visibility = Visibility.Hidden;
                cbSkipScramble.Visibility = Visibility.Hidden;
                // DVB-S hides the DiSEqC list and puts the source-page prompt back in tbMemo.
                grDiseqclist.Visibility = Visibility.Hidden;
                tbMemo.Text = Utility.GetLanuageString("SelectSourceInput", "Select the source input type you want to scan or set, and click “Next” to go the next step");
            }
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("CaptureDevice", "Capture Device")))
            {
                // For a capture device the audio source group is hidden and the AV group is shown
                // again. This runs grAV_IsVisibleChanged, which re-applies the per-capability
                // hiding of the standard selectors.
                grAV.Visibility = Visibility.Visible;
                grAudioSource.Visibility = Visibility.Hidden;
                btInputType.Visibility = Visibility.Visible;
                btInputTypeBack.Visibility = Visibility.Visible;

                btCountryBack.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Returns from the input-type page to the source page by hiding the input-type controls
        /// and the default-table button and showing the source controls.
        /// </summary>
        private void btInputTypeBack_Click(object sender, RoutedEventArgs e)
        {
            btInputType.Visibility = Visibility.Hidden;
            cbInputType.Visibility = Visibility.Hidden;
            lbInputType.Visibility = Visibility.Hidden;
            btInputTypeBack.Visibility = Visibility.Hidden;
            btDefaultTable.Visibility = Visibility.Hidden;

            btSource.Visibility = Visibility.Visible;
            cbSource.Visibility = Visibility.Visible;
            lbSource.Visibility = Visibility.Visible;
            btSourceBack.Visibility = Visibility.Visible;
            cbSkipTestChannel.Visibility = Visibility.Hidden;
            cbSkipScramble.Visibility = Visibility.Hidden;
            grAV.Visibility = Visibility.Hidden;

            btSelectSource.Visibility = Visibility.Hidden;
            // Both branches hide the same select-source controls. When none of these flags hold,
            // those controls keep whatever visibility they already had.
            if (InitWindow.MainPanel.isUTH5x || InitWindow.MainPanel.isShowChannelPreview == false || InitWindow.MainPanel.isHU347 || InitWindow.MainPanel.isHU370)
            {
                lbSelectSource.Visibility = Visibility.Hidden;
                cbSelectSource.Visibility = Visibility.Hidden;
            }
            else if ((InitWindow.MainPanel.isHSUsbmode == true) || (InitWindow.MainPanel.isShowChannelPreview == false))
            {
                lbSelectSource.Visibility = Visibility.Hidden;
                cbSelectSource.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Returns from the source page to the device page.
        /// </summary>
        private void btSourceBack_Click(object sender, RoutedEventArgs e)
        {
            btDevice.Visibility = Visibility.Visible;
            lbDevice.Visibility = Visibility.Visible;
            cbDevice.Visibility = Visibility.Visible;

            btSource.Visibility = Visibility.Hidden;
            cbSource.Visibility = Visibility.Hidden;
            lbSource.Visibility = Visibility.Hidden;
            btSourceBack.Visibility = Visibility.Hidden;
            cbSkipTestChannel.Visibility = Visibility.Hidden;
            cbSkipScramble.Visibility = Visibility.Hidden;
            try
            {
                // Reads the first device's first digital tuner. When its SourceType equals 2,
                // tbMemo gets the DVB-S device prompt. Any exception here, such as from an empty
                // device or tuner array, is swallowed and leaves tbMemo unchanged.
                if (InitWindow.MainPanel.DevInformation[0].DigitalInfo[0].SourceType == 2)
                {
                    tbMemo.Text = Utility.GetLanuageString("SelectDVBSDevice", "Please select the product model name you purchased (e.g. Satellite product: DVB-S) and click “Next” to go the next step");
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Stores the chosen audio input index in MainPanel and persists it under the current
        /// user's registry key. The value name joins the device index, the tuner index and a
        /// suffix; for example, device 1 and tuner 0 give "10LineInInput".
        /// </summary>
        private void cbAudioIndex_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            InitWindow.MainPanel.LineInInput = cbAudioIndex.SelectedIndex;
            Microsoft.Win32.RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            // If the key cannot be opened, only the in-memory value changes, and nothing is saved.
            if (regkey != null)
                regkey.SetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "LineInInput",
                InitWindow.MainPanel.LineInInput);
        }
        /// <summary>
        /// Stores the chosen audio capture filter name in MainPanel and the registry, using the
        /// same device-and-tuner naming as the audio index. On XP it then lists that filter's input
        /// pins as audio index choices; on other systems the index controls are hidden.
        /// </summary>
        private void cbAdudioFilter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedValue is null when the list has just been cleared or has no selection, so
            // there is nothing to store.
            if (cbAdudioFilter.SelectedValue == null)
                return;
            InitWindow.MainPanel.LineInFilterName = cbAdudioFilter.SelectedValue.ToString();
            Microsoft.Win32.RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (regkey != null)
                regkey.SetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "LineInFilter",
                InitWindow.MainPanel.LineInFilterName);

            // The pin list is built only when isXP is set; otherwise the index selector is hidden
            // and the pin enumeration is skipped.
            if (!InitWindow.MainPanel.isXP)
            {
                lbAduioIndex.Visibility = Visibility.Hidden;
                cbAudioIndex.Visibility = Visibility.Hidden;
            }
            else
            {
                IBaseFilter capFilter;
                IEnumPins pinEnum;
                int hr;
                IPin[] curPin = new IPin[1];
                // A new filter graph is made just to host the capture filter, which
                // AddFilterByName finds by name in the audio input device category.
                IFilterGraph2 m_graphBuilder = new FilterGraph() as IFilterGraph2;
                capFilter = FilterGraphTools.AddFilterByName(m_graphBuilder, FilterCategory.AudioInputDevice, InitWindow.MainPanel.LineInFilterName);

                hr = capFilter.EnumPins(out pinEnum);
                // Throws if the pin enumerator could not be obtained, before the list is cleared.
                DsError.ThrowExceptionForHR(hr);
                try
                {
                    cbAudioIndex.Items.Clear();
                    // Pins are fetched one at a time into the single-slot array, and the loop
                    // continues while Next returns 0 (S_OK).
                    while (pinEnum.Next(curPin.Length, curPin, System.IntPtr.Zero) == 0)
                    {
                        try
                        {
                            PinDirection ppindir;
                            hr = curPin[0].QueryDirection(out ppindir);
                            // Only input pins are listed, and their names become the selectable
                            // audio indices.
                            if (ppindir == PinDirection.Input)
                            {
                                PinInfo pInfo;
                                hr = curPin[0].QueryPinInfo(out pInfo);
                                cbAudioIndex.Items.Add(pInfo.name);
                            }
                        }
                        finally
                        {
                            // Each fetched pin is released in finally, even if querying its
                            // direction or info throws.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(curPin[0]);
                        }
                    }
                    if (cbAudioIndex.Items.Count > 0)
                    {
                        // Selecting the first pin changes the index from -1 to 0, which raises
                        // cbAudioIndex_SelectionChanged and saves that index to the registry.
                        cbAudioIndex.SelectedIndex = 0;
                    }
                }
                finally
                {
                    // The enumerator is released even if filling the list throws.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pinEnum);
                }
            }
        }
        /// <summary>
        /// When the audio source group becomes visible, it lists every DirectShow audio input
        /// device by name and selects the first. That selection raises
        /// cbAdudioFilter_SelectionChanged, which stores the filter and, on XP, fills the pin list.
        /// Any exception while listing devices is swallowed, leaving the list as far as it got.
        /// </summary>
        private void grAudioSource_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (grAudioSource.Visibility == Visibility.Visible)
                {
                    // Clearing can raise SelectionChanged with a null value, which
                    // cbAdudioFilter_SelectionChanged ignores.
                    cbAdudioFilter.Items.Clear();
                    foreach (DsDevice ds in DsDevice.GetDevicesOfCat(FilterCategory.AudioInputDevice))
                    {
                        cbAdudioFilter.Items.Add(ds.Name);
                    }
                    if (cbAdudioFilter.Items.Count > 0)
                        cbAdudioFilter.SelectedIndex = 0;
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// When the AV group becomes visible, it hides the standard selectors for video inputs the
        /// selected device and tuner do not report. Controls hidden here are not shown again by
        /// this handler, except the YPbPr pair for an HDMI capture card.
        /// </summary>
        private void grAV_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (grAV.Visibility == Visibility.Visible)
                {
                    // With no devices counted and the isMB86H5x flag set, only the YPbPr selector
                    // is hidden, and the per-tuner capability arrays are not read.
                    if (InitWindow.MainPanel.DevInfo.TotalDeviceCount == 0 && InitWindow.MainPanel.isMB86H5x)
                    {
                        lbYpbprStandard.Visibility = Visibility.Hidden;
                        cbYpbprStandard.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        if (!InitWindow.MainPanel.DevInformation[SelectedDeviceIndex].AnalogInfo[SelectedTunerIndex].Composite)
                        {
                            lbCompositeStandard.Visibility = Visibility.Hidden;
                            cbCompositeStandard.Visibility = Visibility.Hidden;
                        }

                        if (!InitWindow.MainPanel.DevInformation[SelectedDeviceIndex].AnalogInfo[SelectedTunerIndex].SVideo)
                        {
                            lbSVideoStandard.Visibility = Visibility.Hidden;
                            cbSVideoStandard.Visibility = Visibility.Hidden;
                        }

                        if (!InitWindow.MainPanel.DevInformation[SelectedDeviceIndex].AnalogInfo[SelectedTunerIndex].Ypbpr)
                        {
                            lbYpbprStandard.Visibility = Visibility.Hidden;
                            cbYpbprStandard.Visibility = Visibility.Hidden;
                        }

                        // For an HDMI capture card the YPbPr label and list are shown again even
                        // if the Ypbpr flag hid them, with top margins of 30 and 60 placing them
                        // higher in the group.
                        if (InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].HDMICaptureCard)
                        {
                            lbYpbprStandard.Visibility = Visibility.Visible;
                            cbYpbprStandard.Visibility = Visibility.Visible;
                            lbYpbprStandard.Margin = new Thickness(0, 30, 0, 0);
                            cbYpbprStandard.Margin = new Thickness(0, 60, 0, 0);
                        }
                    }
                }

            }
            catch
            {
            }
        }
        /// <summary>
        /// Closes the DiSEqC settings by delegating to HideDiseqcSetting.
        /// </summary>
        private void btDiseqcCancel_Click(object sender, RoutedEventArgs e)
        {
            HideDiseqcSetting();
        }
    }
}
