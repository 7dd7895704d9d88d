/*
 * Handles the OEM setup wizard's buttons and audio pickers: it restores default channel tables,
 * steps the wizard back by showing and hiding controls, and saves line-in audio choices. For a
 * default table, a Default.tbl is copied from the application's ChannelTable folder into the
 * settings folder as a per-source .ini file. If a viewing form is open for the selected device and
 * tuner, the file is read back through chConfig and handed to that form. The back buttons pick
 * which controls to show by matching the selected source text against localized labels. Showing
 * grAudioSource lists the audio input devices, and each selection then fills and saves the next
 * one: filter name first, then pin index.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using DirectShowLib;
using DirectShowLib.Utils;
using Application = System.Windows.Forms.Application;
namespace VelneBex
{
    /// <summary>
    /// OEMSetupForm.xaml 的互動邏輯
    /// </summary>
    public partial class OEMSetupForm : Window
    {
        /// <summary>
        /// Restores the factory channel table for the selected source. The table is copied over the
        /// user's table, and any open form for cbDevice's device and SelectedTunerIndex is
        /// reloaded. Each branch follows the same order: copy the file, count the records, allocate
        /// an array of that size, fill it, assign it to the form, rebuild the list, then switch to
        /// the first channel.
        /// </summary>
        private void btDefaultTable_Click(object sender, RoutedEventArgs e)
        {
            // File.Copy does not create missing folders, so the ChannelTable folder under
            // SettingFolder must exist before any branch copies into it.
            if (!Directory.Exists(InitWindow.SettingFolder + "\\ChannelTable"))
            {
                Directory.CreateDirectory(InitWindow.SettingFolder + "\\ChannelTable");
            }
            // Sources are told apart by Contains on the item text against the localized label for
            // each key, so the order of these else-if tests decides which branch wins if one label
            // is contained in another.
            if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Analog", "Analog")))
            {
                // Analog sources split on the input type, Antenna or Cable, and each kind keeps
                // its own .ini file.
                if (cbInputType.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Antenna", "Antenna")))
                {
                    // getAnalogFreqList is given the count key for this input type before the
                    // table is copied.
                    getAnalogFreqList("AntennaCount");
                    // The source table is chosen by the country's SelectedValue, for example
                    // ChannelTable\Antenna\<country value>\Default.tbl, and is written as
                    // Antenna.ini. The true argument overwrites the user's existing table.
                    File.Copy(Application.StartupPath + "\\ChannelTable\\Antenna\\" + cbCountry.SelectedValue.ToString() + "\\Default.tbl", InitWindow.SettingFolder + "\\ChannelTable\\Antenna.ini", true);
                    // If no analog form exists for this device and tuner, only the file is
                    // replaced and the new table is read whenever a form next loads it.
                    if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex] != null)
                    {
                        ChannelConfig.chConfig configmgr = new ChannelConfig.chConfig(Application.StartupPath);
                        // The array is sized from the record count read from the same file, so the
                        // later fill matches the number of entries.
                        int i = configmgr.getTotalChannelCount(InitWindow.SettingFolder,"\\ChannelTable\\Antenna.ini");						
                        ChannelConfig.AnalogCHInfo[] chList = new ChannelConfig.AnalogCHInfo[i];
                        configmgr.getRecordbyFilename(InitWindow.SettingFolder,"\\ChannelTable\\Antenna.ini", ref chList);
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].aInfo = chList;
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].SetChannelList();
                        // After the form gets its new list, it switches to index 0 and then calls
                        // ChannelUp. Both calls run only after SetChannelList has rebuilt the list
                        // from aInfo.
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].SwitchChannel(0, false);
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].ChannelUp();
                    }
                }
                else if (cbInputType.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Cable", "Cable")))
                {
                    // Same sequence as the antenna branch, but with the cable count key and
                    // Cable.ini.
                    getAnalogFreqList("CableCount");
                    File.Copy(Application.StartupPath + "\\ChannelTable\\Cable\\" + cbCountry.SelectedValue.ToString() + "\\Default.tbl", InitWindow.SettingFolder + "\\ChannelTable\\Cable.ini", true);
                    if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex] != null)
                    {
                        ChannelConfig.chConfig configmgr = new ChannelConfig.chConfig(Application.StartupPath);
                        int i = configmgr.getTotalChannelCount(InitWindow.SettingFolder,"\\ChannelTable\\Cable.ini");
                        ChannelConfig.AnalogCHInfo[] chList = new ChannelConfig.AnalogCHInfo[i];
                        configmgr.getRecordbyFilename(InitWindow.SettingFolder,"\\ChannelTable\\Cable.ini", ref chList);
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].aInfo = chList;
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].SetChannelList();
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].SwitchChannel(0, false);
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].ChannelUp();
                    }
                }
                // This confirmation appears for either analog input type, and also when no form
                // was open to reload.
                System.Windows.MessageBox.Show(TalviVelUtility.Utility.GetLanuageString("CopyDefaultTable", "Default table copy finish"));
            }
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Digital", "Digital")))
            {
                // Digital tables are also chosen by country and written to Digital.ini.
                File.Copy(Application.StartupPath + "\\ChannelTable\\Digital\\" + cbCountry.SelectedValue.ToString() + "\\Default.tbl", InitWindow.SettingFolder + "\\ChannelTable\\Digital.ini", true);	
                if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex] != null)
                {
                    // When bNeedRestart is set, the digital form is closed, disposed and cleared
                    // from DTVForm, and then reopened through Open_Digital rather than reloaded in
                    // place. The flag is cleared first, so the next press reloads in place
                    // instead.
                    if(bNeedRestart)
                    {
                        bNeedRestart = false;
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].Close();
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].Dispose();
                        // The slot is set to null after Dispose, so nothing later reuses the
                        // disposed form before Open_Digital runs.
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex] = null;
                        InitWindow.MainPanel.SwitchDMBMode();
                        InitWindow.MainPanel.Open_Digital(cbDevice.SelectedIndex, SelectedTunerIndex);
                    }
                    else
                    {
                        ChannelConfig.chConfig configmgr = new ChannelConfig.chConfig(Application.StartupPath);
                        int i = configmgr.getTotalChannelCount(InitWindow.SettingFolder,"\\ChannelTable\\Digital.ini");
                        ChannelConfig.DVBTCHInfo[] chList = new ChannelConfig.DVBTCHInfo[i];
                        // Each record's audio PID, description and type arrays are allocated with
                        // 10 slots before the file is read.
                        for (int j = 0; j < i; j++)
                        {
                            chList[j].AudioPID = new long[10];
                            chList[j].AudioDescript = new string[10];
                            chList[j].AudioType = new int[10];
                        }
                        // The array is passed by ref, so getRecordbyFilename fills the records
                        // that were sized and prepared above.
                        configmgr.getRecordbyFilename(InitWindow.SettingFolder,"\\ChannelTable\\Digital.ini", ref chList);
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].dInfo = chList;
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].SetChannelList();
                        // The digital form is switched to the first channel, index 0, of the table
                        // it just loaded.
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].SwitchChannel(0);
                    }
                }
                System.Windows.MessageBox.Show(TalviVelUtility.Utility.GetLanuageString("CopyDefaultTable", "Default table copy finish"));
            }
            else if (cbSource.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("FM", "FM")))
            {
                if (File.Exists(Application.StartupPath + "\\ChannelTable\\FM\\" + cbCountry.SelectedValue.ToString() + "\\Default.tbl"))
                {
                    File.Copy(Application.StartupPath + "\\ChannelTable\\FM\\" + cbCountry.SelectedValue.ToString() + "\\Default.tbl", InitWindow.SettingFolder + "\\ChannelTable\\FM.ini", true);
                }
                else if (File.Exists(Application.StartupPath + "\\ChannelTable\\FM\\Default\\Default.tbl"))
                {
                    File.Copy(Application.StartupPath + "\\ChannelTable\\FM\\Default\\Default.tbl", InitWindow.SettingFolder + "\\ChannelTable\\FM.ini", true);
                }
                else
                {
                    // With neither file present, the method returns here, so FM.ini and any open
                    // FM form are left untouched and no completion message is shown.
                    System.Windows.MessageBox.Show(TalviVelUtility.Utility.GetLanuageString("NoDefaultTable", "No Default Table"));
                    return;
                }
                // FM records need no preallocated audio arrays, so the array goes straight to
                // getRecordbyFilename.
                if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex] != null)
                {
                    ChannelConfig.chConfig configmgr = new ChannelConfig.chConfig(Application.StartupPath);
                    int i = configmgr.getTotalChannelCount(InitWindow.SettingFolder,"\\ChannelTable\\FM.ini");
                    ChannelConfig.FMInfo[] chList = new ChannelConfig.FMInfo[i];
                    configmgr.getRecordbyFilename(InitWindow.SettingFolder,"\\ChannelTable\\FM.ini", ref chList);
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].fInfo = chList;
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].SetChannelList();
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].SwitchChannel(0);
                }
                System.Windows.MessageBox.Show(TalviVelUtility.Utility.GetLanuageString("CopyDefaultTable", "Default table copy finish"));
            }
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(TalviVelUtility.Utility.GetLanuageString("ATSC", "ATSC")))
            {
                // ATSC tables are picked by the input type's SelectedValue rather than by country,
                // giving ChannelTable\ATSC\<input type value>\Default.tbl.
                File.Copy(Application.StartupPath + "\\ChannelTable\\ATSC\\" + cbInputType.SelectedValue.ToString() + "\\Default.tbl", InitWindow.SettingFolder + "\\ChannelTable\\ATSC.ini", true);
                if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex] != null)
                {
                    ChannelConfig.chConfig configmgr = new ChannelConfig.chConfig(Application.StartupPath);
                    int i = configmgr.getTotalChannelCount(InitWindow.SettingFolder,"\\ChannelTable\\ATSC.ini");
                    ChannelConfig.ATSCCHInfo[] chList = new ChannelConfig.ATSCCHInfo[i];
                    // As with digital, each record gets 10-slot audio arrays before the ATSC.ini
                    // records are read into it.
                    for (int j = 0; j < i; j++)
                    {
                        chList[j].AudioPID = new long[10];
                        chList[j].AudioDescript = new string[10];
                        chList[j].AudioType = new int[10];
                    }
                    configmgr.getRecordbyFilename(InitWindow.SettingFolder,"\\ChannelTable\\ATSC.ini", ref chList);
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].tInfo = chList;
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].SetChannelList();
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].SwitchChannel(0);
                }
                System.Windows.MessageBox.Show(TalviVelUtility.Utility.GetLanuageString("CopyDefaultTable", "Default table copy finish"));
            }
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(TalviVelUtility.Utility.GetLanuageString("DVBC", "DVB-C")))
            {
                // DVB-C uses the country folder and stores its records in the same DVBTCHInfo type
                // as the digital branch, assigned to the form's cInfo.
                File.Copy(Application.StartupPath + "\\ChannelTable\\DVBC\\" + cbCountry.SelectedValue.ToString() + "\\Default.tbl", InitWindow.SettingFolder + "\\ChannelTable\\DVBC.ini", true);
                if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex] != null)
                {
                    ChannelConfig.chConfig configmgr = new ChannelConfig.chConfig(Application.StartupPath);
                    int i = configmgr.getTotalChannelCount(InitWindow.SettingFolder,"\\ChannelTable\\DVBC.ini");
                    ChannelConfig.DVBTCHInfo[] chList = new ChannelConfig.DVBTCHInfo[i];
                    for (int j = 0; j < i; j++)
                    {
                        chList[j].AudioPID = new long[10];
                        chList[j].AudioDescript = new string[10];
                        chList[j].AudioType = new int[10];
                    }
                    configmgr.getRecordbyFilename(InitWindow.SettingFolder,"\\ChannelTable\\DVBC.ini", ref chList);
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].cInfo = chList;
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].SetChannelList();
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].SwitchChannel(0);
                }
                System.Windows.MessageBox.Show(TalviVelUtility.Utility.GetLanuageString("CopyDefaultTable", "Default table copy finish"));
            }
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(TalviVelUtility.Utility.GetLanuageString("DVBS", "DVB-S")))
            {
                // DVB-S uses the country folder and its own DVBSCHInfo records, assigned to the
                // STVForm's sInfo.
                File.Copy(Application.StartupPath + "\\ChannelTable\\DVBS\\" + cbCountry.SelectedValue.ToString() + "\\Default.tbl", InitWindow.SettingFolder + "\\ChannelTable\\DVBS.ini", true);
                if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex] != null)
                {
                    ChannelConfig.chConfig configmgr = new ChannelConfig.chConfig(Application.StartupPath);
                    int i = configmgr.getTotalChannelCount(InitWindow.SettingFolder,"\\ChannelTable\\DVBS.ini");
                    ChannelConfig.DVBSCHInfo[] chList = new ChannelConfig.DVBSCHInfo[i];
                    // Each satellite record gets the same 10-slot audio arrays before the read.
                    for (int j = 0; j < i; j++)
                    {
                        chList[j].AudioPID = new long[10];
                        chList[j].AudioDescript = new string[10];
                        chList[j].AudioType = new int[10];
                    }
                    configmgr.getRecordbyFilename(InitWindow.SettingFolder,"\\ChannelTable\\DVBS.ini", ref chList);
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].sInfo = chList;
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].SetChannelList();
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].SwitchChannel(0);
                }
                System.Windows.MessageBox.Show(TalviVelUtility.Utility.GetLanuageString("CopyDefaultTable", "Default table copy finish"));
            }

        }

        /// <summary>
        /// Moves from the country step to the city step. The country picker and its controls are
        /// hidden, and the city list, its back button and Scan Now are shown.
        /// </summary>
        private void btInputCountry_Click(object sender, RoutedEventArgs e)
        {
            btInputCountry.Visibility = System.Windows.Visibility.Hidden;
            cbCountry.Visibility = System.Windows.Visibility.Hidden;
            cbCity.Visibility = System.Windows.Visibility.Visible;
            btCountryBack.Visibility = System.Windows.Visibility.Hidden;
            btCityBack.Visibility = System.Windows.Visibility.Visible;
            lbCountry.Visibility = Visibility.Hidden;
            btScanNow.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Undoes btInputCountry_Click exactly. Each control it touched returns to the country-step
        /// visibility, and Scan Now is hidden again.
        /// </summary>
        private void btCityBack_Click(object sender, RoutedEventArgs e)
        {
            btInputCountry.Visibility = System.Windows.Visibility.Visible;
            cbCountry.Visibility = System.Windows.Visibility.Visible;
            cbCity.Visibility = System.Windows.Visibility.Hidden;
            btCountryBack.Visibility = System.Windows.Visibility.Visible;
            btCityBack.Visibility = System.Windows.Visibility.Hidden;
            lbCountry.Visibility = Visibility.Visible;
            btScanNow.Visibility = System.Windows.Visibility.Hidden;
        }
  
        /// <summary>
        /// Goes back one step from the country step. The step it returns to depends on the source.
        /// Analog and ATSC return to the input-type step, Capture Device shows the AV group with
        /// the input-type buttons, and the other sources return to the source step.
        /// </summary>
        private void btCountryBack_Click(object sender, RoutedEventArgs e)
        {
            if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Analog", "Analog")))
            {
                // Analog sources chose an input type before the country, so the input-type
                // controls are shown again and every country-step option is hidden.
                btInputType.Visibility = System.Windows.Visibility.Visible;
                cbInputType.Visibility = System.Windows.Visibility.Visible;
                lbInputType.Visibility = System.Windows.Visibility.Visible;
                btInputTypeBack.Visibility = System.Windows.Visibility.Visible;
                btInputCountry.Visibility = System.Windows.Visibility.Hidden;
                btScanNow.Visibility = System.Windows.Visibility.Hidden;
                cbCountry.Visibility = System.Windows.Visibility.Hidden;
                lbCountry.Visibility = Visibility.Hidden;
                btCountryBack.Visibility = System.Windows.Visibility.Hidden;
                cbSpacing.Visibility = System.Windows.Visibility.Hidden;
                btDefaultTable.Visibility = System.Windows.Visibility.Hidden;
                cbSkipTestChannel.Visibility = System.Windows.Visibility.Hidden;
                cbSkipScramble.Visibility = System.Windows.Visibility.Hidden;
                lbScanSpeed.Visibility = System.Windows.Visibility.Hidden;
                cbScanSpeed.Visibility = System.Windows.Visibility.Hidden;
            }
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Digital", "Digital")))
            {
                // Digital has no input-type step, so it returns straight to the source picker.
                btSource.Visibility = System.Windows.Visibility.Visible;
                cbSource.Visibility = System.Windows.Visibility.Visible;
                lbSource.Visibility = System.Windows.Visibility.Visible;
                btSourceBack.Visibility = System.Windows.Visibility.Visible;
                btInputCountry.Visibility = System.Windows.Visibility.Hidden;
                btScanNow.Visibility = System.Windows.Visibility.Hidden;
                cbCountry.Visibility = System.Windows.Visibility.Hidden;
                lbCountry.Visibility = Visibility.Hidden;
                btCountryBack.Visibility = System.Windows.Visibility.Hidden;
                cbSpacing.Visibility = System.Windows.Visibility.Hidden;
                btDefaultTable.Visibility = System.Windows.Visibility.Hidden;
                cbCheckLock.Visibility = System.Windows.Visibility.Hidden;
                cbSkipTestChannel.Visibility = System.Windows.Visibility.Hidden;
                cbSkipScramble.Visibility = System.Windows.Visibility.Hidden;
                lbScanSpeed.Visibility = System.Windows.Visibility.Hidden;
                cbScanSpeed.Visibility = System.Windows.Visibility.Hidden;
            }
            else if (cbSource.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("FM", "FM")))
            {
                btSource.Visibility = System.Windows.Visibility.Visible;
                cbSource.Visibility = System.Windows.Visibility.Visible;
                lbSource.Visibility = System.Windows.Visibility.Visible;
                btSourceBack.Visibility = System.Windows.Visibility.Visible;
                btScanNow.Visibility = System.Windows.Visibility.Hidden;
                cbCountry.Visibility = System.Windows.Visibility.Hidden;
                lbCountry.Visibility = Visibility.Hidden;
                btCountryBack.Visibility = System.Windows.Visibility.Hidden;
                cbSpacing.Visibility = System.Windows.Visibility.Hidden;
                btDefaultTable.Visibility = System.Windows.Visibility.Hidden;
                cbSkipTestChannel.Visibility = System.Windows.Visibility.Hidden;
                cbSkipScramble.Visibility = System.Windows.Visibility.Hidden;
                lbScanSpeed.Visibility = System.Windows.Visibility.Hidden;
                cbScanSpeed.Visibility = System.Windows.Visibility.Hidden;
            }
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(TalviVelUtility.Utility.GetLanuageString("ATSC", "ATSC")))
            {
                // ATSC returns to the input-type step and also hides its advanced option
                // checkboxes and label, which the other branches do not show.
                btInputType.Visibility = System.Windows.Visibility.Visible;
                cbInputType.Visibility = System.Windows.Visibility.Visible;
                lbInputType.Visibility = System.Windows.Visibility.Visible;
                btInputTypeBack.Visibility = System.Windows.Visibility.Visible;
                cbAntenna.Visibility = System.Windows.Visibility.Hidden;
                cb8VSB.Visibility = System.Windows.Visibility.Hidden;
                cbQAMSTD.Visibility = System.Windows.Visibility.Hidden;
                cbQAMHRC.Visibility = System.Windows.Visibility.Hidden;
                cbQAMIRC.Visibility = System.Windows.Visibility.Hidden;
                btScanNow.Visibility = System.Windows.Visibility.Hidden;
                cbCountry.Visibility = System.Windows.Visibility.Hidden;
                lbAdvOption.Visibility = System.Windows.Visibility.Hidden;
                btCountryBack.Visibility = System.Windows.Visibility.Hidden;
                cbSpacing.Visibility = System.Windows.Visibility.Hidden;
                cbCheckLock.Visibility = System.Windows.Visibility.Hidden;
                cbSkipTestChannel.Visibility = System.Windows.Visibility.Hidden;
                cbSkipScramble.Visibility = System.Windows.Visibility.Hidden;
                lbScanSpeed.Visibility = System.Windows.Visibility.Hidden;
                cbScanSpeed.Visibility = System.Windows.Visibility.Hidden;
            }
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(TalviVelUtility.Utility.GetLanuageString("DVBC", "DVB-C")))
            {
                btSource.Visibility = System.Windows.Visibility.Visible;
                cbSource.Visibility = System.Windows.Visibility.Visible;
                lbSource.Visibility = System.Windows.Visibility.Visible;
                btSourceBack.Visibility = System.Windows.Visibility.Visible;
                btScanNow.Visibility = System.Windows.Visibility.Hidden;
                cbCountry.Visibility = System.Windows.Visibility.Hidden;
                lbCountry.Visibility = Visibility.Hidden;
                btCountryBack.Visibility = System.Windows.Visibility.Hidden;
                cbSpacing.Visibility = System.Windows.Visibility.Hidden;
                btDefaultTable.Visibility = System.Windows.Visibility.Hidden;
                cbCheckLock.Visibility = System.Windows.Visibility.Hidden;
                cbSkipTestChannel.Visibility = System.Windows.Visibility.Hidden;
                cbSkipScramble.Visibility = System.Windows.Visibility.Hidden;
                cbSymbolRate.Visibility = Visibility.Hidden;
                lbSymbolRate.Visibility = Visibility.Hidden;
                lbScanSpeed.Visibility = System.Windows.Visibility.Hidden;
                cbScanSpeed.Visibility = System.Windows.Visibility.Hidden;
            }
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(TalviVelUtility.Utility.GetLanuageString("DVBS", "DVB-S")))
            {
                btSource.Visibility = System.Windows.Visibility.Visible;
                cbSource.Visibility = System.Windows.Visibility.Visible;
                lbSource.Visibility = System.Windows.Visibility.Visible;
                btSourceBack.Visibility = System.Windows.Visibility.Visible;
                btScanNow.Visibility = System.Windows.Visibility.Hidden;
                cbCountry.Visibility = System.Windows.Visibility.Hidden;
                lbCountry.Visibility = Visibility.Hidden;
                btCountryBack.Visibility = System.Windows.Visibility.Hidden;
                cbSpacing.Visibility = System.Windows.Visibility.Hidden;
                btDefaultTable.Visibility = System.Windows.Visibility.Hidden;
                cbCheckLock.Visibility = System.Windows.Visibility.Hidden;
                cbSkipTestChannel.Visibility = System.Windows.Visibility.Hidden;
                cbSkipScramble.Visibility = System.Windows.Visibility.Hidden;
                lbScanSpeed.Visibility = System.Windows.Visibility.Hidden;
                cbScanSpeed.Visibility = System.Windows.Visibility.Hidden;
                // DVB-S also hides the DiSEqC list and resets the memo text to the
                // source-selection hint, since the wizard is back on the source step.
                grDiseqclist.Visibility = System.Windows.Visibility.Hidden;
                tbMemo.Text = TalviVelUtility.Utility.GetLanuageString("SelectSourceInput", "Select the source input type you want to scan or set, and click “Next” to go the next step");
            }
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(TalviVelUtility.Utility.GetLanuageString("CaptureDevice", "Capture Device")))
            {
                // Capture Device shows the AV group and hides the audio source group. Hiding that
                // group does not refill the audio lists, because grAudioSource_IsVisibleChanged
                // only fills them when the group becomes visible.
                grAV.Visibility = Visibility.Visible;
                grAudioSource.Visibility = Visibility.Hidden;
                btInputType.Visibility = System.Windows.Visibility.Visible;
                btInputTypeBack.Visibility = System.Windows.Visibility.Visible;
                btCountryBack.Visibility = System.Windows.Visibility.Hidden;
                lbScanSpeed.Visibility = System.Windows.Visibility.Hidden;
                cbScanSpeed.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// Returns from the input-type step to the source step. It also hides the default-table
        /// button, the skip options and the AV group, which may have been shown for Capture Device.
        /// </summary>
        private void btInputTypeBack_Click(object sender, RoutedEventArgs e)
        {
            btInputType.Visibility = System.Windows.Visibility.Hidden;
            cbInputType.Visibility = System.Windows.Visibility.Hidden;
            lbInputType.Visibility = System.Windows.Visibility.Hidden;
            btInputTypeBack.Visibility = System.Windows.Visibility.Hidden;
            btDefaultTable.Visibility = System.Windows.Visibility.Hidden;
            
            btSource.Visibility = System.Windows.Visibility.Visible;
            cbSource.Visibility = System.Windows.Visibility.Visible;
            lbSource.Visibility = System.Windows.Visibility.Visible;
            btSourceBack.Visibility = System.Windows.Visibility.Visible;
            cbSkipTestChannel.Visibility = System.Windows.Visibility.Hidden;
            cbSkipScramble.Visibility = System.Windows.Visibility.Hidden;
            grAV.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Returns from the source step to the device picker and hides the source-step controls.
        /// </summary>
        private void btSourceBack_Click(object sender, RoutedEventArgs e)
        {
            btDevice.Visibility = System.Windows.Visibility.Visible;
            lbDevice.Visibility = System.Windows.Visibility.Visible;
            cbDevice.Visibility = System.Windows.Visibility.Visible;
            btSource.Visibility = System.Windows.Visibility.Hidden;
            cbSource.Visibility = System.Windows.Visibility.Hidden;
            lbSource.Visibility = System.Windows.Visibility.Hidden;
            btSourceBack.Visibility = System.Windows.Visibility.Hidden;
            cbSkipTestChannel.Visibility = System.Windows.Visibility.Hidden;
            cbSkipScramble.Visibility = System.Windows.Visibility.Hidden;
            // The memo is changed only when the first device's first digital entry reports
            // SourceType 2. Any exception, such as from an empty DevInformation or DigitalInfo
            // array, is swallowed and the memo keeps its old text.
            try
            {
                if (InitWindow.MainPanel.DevInformation[0].DigitalInfo[0].SourceType == 2)
                {
                    tbMemo.Text = TalviVelUtility.Utility.GetLanuageString("SelectDVBSDevice", "Please select the product model name you purchased (e.g. Satellite product: DVB-S) and click “Next” to go the next step");
                }
            }
            catch { }
        }

        /// <summary>
        /// Saves the chosen line-in pin index. It also fires when the filter handler clears
        /// cbAudioIndex.Items, which can briefly store -1 before index 0 is selected.
        /// </summary>
        private void cbAudioIndex_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            InitWindow.MainPanel.LineInInput = cbAudioIndex.SelectedIndex;
            // OpenSubKey with true opens the key for writing. It returns null if the key does not
            // exist, and then the value is kept only in memory.
            Microsoft.Win32.RegistryKey retkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (retkey != null)
            {
                // The value name joins the device and tuner indices, so device 0 and tuner 1 give
                // "01LineInInput".
                retkey.SetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "LineInInput", InitWindow.MainPanel.LineInInput);
            }
        }

        /// <summary>
        /// Saves the chosen audio input filter and, on XP, lists that filter's input pins in
        /// cbAudioIndex.
        /// </summary>
        private void cbAdudioFilter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedValue is null while grAudioSource_IsVisibleChanged clears the list, so
            // nothing is saved until a real name is selected.
            if (cbAdudioFilter.SelectedValue == null)
            {
                return;
            }
            InitWindow.MainPanel.LineInFilterName = cbAdudioFilter.SelectedValue.ToString();
            Microsoft.Win32.RegistryKey retkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (retkey != null)
            {
                // Uses the same device-and-tuner prefix as LineInInput, for example
                // "01LineInFilter".
                retkey.SetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "LineInFilter", InitWindow.MainPanel.LineInFilterName);
            }
            // Pin selection is offered only when isXP is set. Otherwise the pin label and list are
            // hidden and LineInInput keeps its last value.
            if (InitWindow.MainPanel.isXP)
            {
                IBaseFilter filter;
                IEnumPins pinEnum;
                IPin[] pins = new IPin[1];
                // A separate filter graph is built only to host the device, which is added by its
                // display name so its pins can be read.
                IFilterGraph2 fg2 = (IFilterGraph2)new FilterGraph();
                filter = FilterGraphTools.AddFilterByName(fg2, DirectShowLib.FilterCategory.AudioInputDevice, InitWindow.MainPanel.LineInFilterName);

                int hr = filter.EnumPins(out pinEnum);
                // A failed EnumPins result becomes an exception here, before the pin list is
                // cleared.
                DsError.ThrowExceptionForHR(hr);

                try
                {
                    cbAudioIndex.Items.Clear();
                    // Pins are fetched one at a time into a one-element array. Next returns 0
                    // (S_OK) only while it returns a pin, so the loop ends when the enumerator is
                    // exhausted or fails.
                    while (pinEnum.Next(pins.Length, pins, IntPtr.Zero) == 0)
                    {
                        try
                        {
                            PinDirection pindir;
                            hr = pins[0].QueryDirection(out pindir);
                            // Only input pins are listed, by their PinInfo name, so the list index
                            // counts input pins only.
                            if (pindir == PinDirection.Input)
                            {
                                PinInfo pinfo;
                                hr = pins[0].QueryPinInfo(out pinfo);
                                cbAudioIndex.Items.Add(pinfo.name);
                            }
                        }
                        finally
                        {
                            // Each fetched pin is released whether or not it was listed, including
                            // when QueryDirection or QueryPinInfo throws.
                            Marshal.ReleaseComObject(pins[0]);
                        }
                    }
                    if (cbAudioIndex.Items.Count > 0)
                    {
                        // Selecting the first pin raises cbAudioIndex_SelectionChanged, which
                        // saves index 0 as the line-in input.
                        cbAudioIndex.SelectedIndex = 0;
                    }
                }
                finally
                {
                    // The enumerator is released even if filling the list throws.
                    Marshal.ReleaseComObject(pinEnum);
                }
            }
            else
            {
                lbAduioIndex.Visibility = System.Windows.Visibility.Hidden;
                cbAudioIndex.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// Whenever grAudioSource is shown, the filter list is refilled with the names of every
        /// DirectShow audio input device.
        /// </summary>
        private void grAudioSource_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // The test reads Visibility rather than the IsVisible value that raised the event.
                // The list is refilled only when the group's own Visibility is Visible.
                if (grAudioSource.Visibility == Visibility.Visible)
                {
                    DsDevice[] audiofilter = DsDevice.GetDevicesOfCat(DirectShowLib.FilterCategory.AudioInputDevice);
                    cbAdudioFilter.Items.Clear();
                    foreach (DsDevice d in audiofilter)
                    {
                        cbAdudioFilter.Items.Add(d.Name);
                    }
                    if (cbAdudioFilter.Items.Count > 0)
                    {
                        // Selecting the first device raises cbAdudioFilter_SelectionChanged, which
                        // saves it and, on XP, fills the pin list. An empty device list leaves
                        // both lists empty.
                        cbAdudioFilter.SelectedIndex = 0;
                    }
                }
            }
            catch { }
        }
    }
}
