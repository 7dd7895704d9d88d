/*
 * Handles the country step of a step-by-step channel-setup window and the back buttons that leave
 * each step. Picking a country stores its code from Country.ini in the registry and in MainPanel,
 * and shows btDefaultTable only when a bundled Default.tbl exists for the current source and
 * country. Pressing that button copies the table into SettingFolder\ChannelTable and, when a tuner
 * form is open for the chosen device and tuner, reloads that form's channel list from the copy.
 * The bNeedRestart flag links the two handlers: the country handler raises it when a digital
 * standard change alters the device's dSourceType, and the digital branch of the button handler
 * clears it and reopens the digital form instead of reloading it in place. Every handler finds the
 * source by testing whether the selected source text contains a localized keyword, so the first
 * branch that matches wins.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using Microsoft.Win32;
using System.Windows.Threading;
using System.Timers;
using static VelneBex.PanelForm;
using TalviVelUtility;

namespace VelneBex
{
    public partial class SetupSetupForm : System.Windows.Window
	{
        /// <summary>
        /// Runs on each country pick. For the selected source it stores the country code and sets
        /// btDefaultTable visible only when
        /// StartupPath\ChannelTable\&lt;kind&gt;\&lt;country&gt;\Default.tbl exists, where
        /// &lt;country&gt; is cbCountry.SelectedValue.
        /// </summary>
        private void cbCountry_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection (index -1) changes nothing: no registry write and no change to
            // the button.
            if (cbCountry.SelectedIndex != -1)
            {
                // The source is matched by substring against the localized name returned by
                // GetLanuageString, which is given the English word as its second argument.
                if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("Analog","Analog")))
                {

                    // The key is opened writable (second argument true). When the key under
                    // InitWindow.RegKey does not exist, OpenSubKey returns null, and the country
                    // code is neither stored nor pushed to MainPanel, but the table check below
                    // still runs.
                    RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (key != null)
                    {
                        // Country.ini is read from the folder of the executable.
                        TalviVel.GetIniFile ApworkingIni = new TalviVel.GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Country.ini");
                        // The code is read from the section named by the selected item's text,
                        // with 1 passed as the default argument.
                        int ACountryCode = ApworkingIni.GetIntValue(cbCountry.Items[cbCountry.SelectedIndex].ToString(), "ACountryCode", 1);
                        ApworkingIni.Dispose();

                        // The same code goes into the registry value CountryCode and into
                        // MainPanel.CountryCode. The field is set before SaveCodepage is called.
                        key.SetValue("CountryCode", ACountryCode);
                        InitWindow.MainPanel.CountryCode = ACountryCode;
                        InitWindow.MainPanel.SaveCodepage();
                    }

                    // Analog has two table folders, Antenna and Cable, chosen by the input type
                    // picked in the previous step. If the input type matches neither, the button
                    // keeps its current visibility.
                    if (cbInputType.SelectedItem.ToString().Contains(Utility.GetLanuageString("Antenna","Antenna")))
                    {
                        // The folder name is the selected country's SelectedValue, not its display
                        // text, while Country.ini above is looked up by display text.
                        if (File.Exists(System.Windows.Forms.Application.StartupPath + "\\ChannelTable\\Antenna\\" + cbCountry.SelectedValue.ToString() + "\\Default.tbl"))
                        {
                            btDefaultTable.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            btDefaultTable.Visibility = Visibility.Hidden;
                        }
                    }
                    else if (cbInputType.SelectedItem.ToString().Contains(Utility.GetLanuageString("Cable","Cable")))
                    {
                        if (File.Exists(System.Windows.Forms.Application.StartupPath + "\\ChannelTable\\Cable\\" + cbCountry.SelectedValue.ToString() + "\\Default.tbl"))
                        {
                            btDefaultTable.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            btDefaultTable.Visibility = Visibility.Hidden;
                        }

                    }
                }
                else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("Digital","Digital")))
                {

                    // Digital stores the country code in the same way as Analog. It also reads the
                    // digital standard for the country and derives the device's digital source
                    // type from it.
                    RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (key != null)
                    {
                        TalviVel.GetIniFile ApworkingIni = new TalviVel.GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Country.ini");
                        int ACountryCode = ApworkingIni.GetIntValue(cbCountry.Items[cbCountry.SelectedIndex].ToString(), "ACountryCode", 1);

                        // A second writable handle on the same key is used for the DigitalType
                        // value.
                        RegistryKey CKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                        if (CKey != null)
                        {

                            // DItem names the country's digital standard and is passed "DVBT_8M"
                            // as the default. It is written to DigitalType whatever its value, but
                            // only "ISDBT_B" and "DMBTH" change dSourceType here. Any other value
                            // leaves dSourceType and bNeedRestart as they are.
                            string DItem = ApworkingIni.GetStrValue(cbCountry.Items[cbCountry.SelectedIndex].ToString(), "DItem", "DVBT_8M");

                            string oldVal = Convert.ToString(CKey.GetValue("DigitalType", "DVBT_8M"));
                            CKey.SetValue("DigitalType", DItem);
                            // For "ISDBT_B" the result depends on two flags of the device at
                            // SelectedDeviceIndex. With is1Seq and IsRealtek it becomes
                            // Realtek_ISDBT_1Seq, with is1Seq alone it becomes ISDB_T_1_SEQ, and
                            // without is1Seq it becomes DVBT.
                            if (DItem == "ISDBT_B")
                            {
                                if (InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].is1Seq){
                                    if (InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].IsRealtek)
                                    {
                                        // Every branch compares before it assigns, so bNeedRestart
                                        // is raised only on a real change. For example, a Realtek
                                        // 1Seq device already on Realtek_ISDBT_1Seq leaves the
                                        // flag alone, while the same device on DVBT raises it. The
                                        // flag is never lowered here, so an earlier change stays
                                        // pending until the default-table button handles it.
                                        if (InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].dSourceType != PanelForm.DigitalSourceType.Realtek_ISDBT_1Seq)
                                        {
                                            bNeedRestart = true;
                                        }
                                        InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].dSourceType = PanelForm.DigitalSourceType.Realtek_ISDBT_1Seq;
                                    }
                                    else
                                    {
                                        if (InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].dSourceType != PanelForm.DigitalSourceType.ISDB_T_1_SEQ)
                                        {
                                            bNeedRestart = true;
                                        }
                                        InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].dSourceType = PanelForm.DigitalSourceType.ISDB_T_1_SEQ;
                                    }
                                }
                                else
                                {
                                    // A non-1Seq device under "ISDBT_B" is moved to DVBT, again
                                    // raising the flag only if it was on another type.
                                    if (InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].dSourceType != PanelForm.DigitalSourceType.DVBT)
                                    {
                                        bNeedRestart = true;
                                    }
                                    InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].dSourceType = PanelForm.DigitalSourceType.DVBT;
                                }
                            }
                            else if(DItem == "DMBTH")
                            {
                                // "DMBTH" maps to DMB_TH without checking any device flags.
                                if (InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].dSourceType != PanelForm.DigitalSourceType.DMB_TH)
                                {
                                    bNeedRestart = true;
                                }
                                InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].dSourceType = PanelForm.DigitalSourceType.DMB_TH;
                            }
                        }
                        // The ini is disposed only here, after GetStrValue, because the
                        // DigitalType block above still reads from it.
                        ApworkingIni.Dispose();
                        // The country code is stored after DigitalType and dSourceType, and it is
                        // stored only when the first registry handle is non-null.
                        key.SetValue("CountryCode", ACountryCode);
                        InitWindow.MainPanel.CountryCode = ACountryCode;
                        InitWindow.MainPanel.SaveCodepage();
                        // SwitchDMBMode runs on every digital country change that reaches this
                        // point, whether or not the source type changed. It is called after the
                        // country code and source type are already updated.
                        InitWindow.MainPanel.SwitchDMBMode();
                    }
                    // Digital has a single table folder that does not depend on input type. It is
                    // checked even when the registry key was missing.
                    if (File.Exists(System.Windows.Forms.Application.StartupPath + "\\ChannelTable\\Digital\\" + cbCountry.SelectedValue.ToString() + "\\Default.tbl"))
                    {
                        btDefaultTable.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        btDefaultTable.Visibility = Visibility.Hidden;
                    }
                }
                else  if (cbSource.SelectedItem.ToString().Contains(Utility.GetLanuageString("FM","FM")))
                {
             
                    // This FM branch is matched through SelectedItem instead of
                    // Items[SelectedIndex]. Its country-code handling is the same as Analog's.
                    RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (key != null)
                    {
                        TalviVel.GetIniFile ApworkingIni = new TalviVel.GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Country.ini");
                        int ACountryCode = ApworkingIni.GetIntValue(cbCountry.Items[cbCountry.SelectedIndex].ToString(), "ACountryCode", 1);
                        ApworkingIni.Dispose();

                        key.SetValue("CountryCode", ACountryCode);
                        InitWindow.MainPanel.CountryCode = ACountryCode;
                        InitWindow.MainPanel.SaveCodepage();
                    }
                    // FM shows the button without checking for a file. Its click handler tries the
                    // country table, then ChannelTable\FM\Default\Default.tbl, and shows a message
                    // when neither exists.
                    btDefaultTable.Visibility = Visibility.Visible;
                }
                else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("ATSC","ATSC")))
                {
          
                    // ATSC stores no country code here. It only checks for a table under
                    // ChannelTable\ATSC for the selected country.
                    if (File.Exists(System.Windows.Forms.Application.StartupPath + "\\ChannelTable\\ATSC\\" + cbCountry.SelectedValue.ToString() + "\\Default.tbl"))
                    {
                        btDefaultTable.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        btDefaultTable.Visibility = Visibility.Hidden;
                    }
                }
                else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("DVBC", "DVB-C")))
                {

                    // DVB-C stores the country code as Analog does and then checks
                    // ChannelTable\DVBC.
                    RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (key != null)
                    {
                        TalviVel.GetIniFile ApworkingIni = new TalviVel.GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Country.ini");
                        int ACountryCode = ApworkingIni.GetIntValue(cbCountry.Items[cbCountry.SelectedIndex].ToString(), "ACountryCode", 1);
                        ApworkingIni.Dispose();

                        key.SetValue("CountryCode", ACountryCode);
                        InitWindow.MainPanel.CountryCode = ACountryCode;
                        InitWindow.MainPanel.SaveCodepage();
                    }
                    if (File.Exists(System.Windows.Forms.Application.StartupPath + "\\ChannelTable\\DVBC\\" + cbCountry.SelectedValue.ToString() + "\\Default.tbl"))
                    {
                        btDefaultTable.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        btDefaultTable.Visibility = Visibility.Hidden;
                    }
                }
            }
        }
        /// <summary>
        /// Copies the bundled default table for the current source over the user copy
        /// SettingFolder\ChannelTable\&lt;kind&gt;.ini, with overwrite true. When the matching
        /// tuner form for cbDevice.SelectedIndex and SelectedTunerIndex exists, it then reloads
        /// that form's channels from the copy. When no form is open, only the file is replaced.
        /// </summary>
        private void btDefaultTable_Click(object sender, RoutedEventArgs e) {
            // The ChannelTable folder is created first because File.Copy does not create the
            // destination directory.
            if (!Directory.Exists(InitWindow.SettingFolder + "\\ChannelTable"))
            {
                Directory.CreateDirectory(InitWindow.SettingFolder + "\\ChannelTable");
            }
            if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("Analog", "Analog")))
            {
                if (cbInputType.SelectedItem.ToString().Contains(Utility.GetLanuageString("Antenna", "Antenna")))
                {
                    // getAnalogFreqList is called with the count key for the chosen input type
                    // before the table is copied.
                    getAnalogFreqList("AntennaCount");
                    // The copy overwrites the user's Antenna.ini, so any edits to that file are
                    // replaced by the default table.
                    File.Copy(System.Windows.Forms.Application.StartupPath + "\\ChannelTable\\Antenna\\" + cbCountry.SelectedValue.ToString() + "\\Default.tbl", InitWindow.SettingFolder + "\\ChannelTable\\Antenna.ini", true);

                    // Reload sequence used by every branch: count the records in the copied file,
                    // allocate an array of exactly that size, fill it through getRecordbyFilename
                    // by ref, hand it to the form, rebuild the list and select channel 0.
                    if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex] != null)
                    {
                        ChannelConfig.chConfig CHF = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
                        // The folder and the backslash-prefixed relative name are passed
                        // separately. Together they name the same path that File.Copy wrote above.
                        int count = CHF.getTotalChannelCount(InitWindow.SettingFolder, "\\ChannelTable\\Antenna.ini");
                        // A count of 0 gives an empty array, so the form ends up with an empty
                        // channel list.
                        ChannelConfig.AnalogCHInfo[] aInfo = new ChannelConfig.AnalogCHInfo[count];
                        CHF.getRecordbyFilename(InitWindow.SettingFolder, "\\ChannelTable\\Antenna.ini", ref aInfo);
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].aInfo = aInfo;

                        // SetChannelList runs after aInfo is assigned, so the list is built from
                        // the new records.
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].SetChannelList();
                        // ChannelNow is reset after the list is rebuilt so it points into the new
                        // table. For example, an old index of 40 would not exist in a new 12-entry
                        // table.
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].ChannelNow = 0;
                    }

                }
                else if (cbInputType.SelectedItem.ToString().Contains(Utility.GetLanuageString("Cable", "Cable")))
                {
                    getAnalogFreqList("CableCount");
                    File.Copy(System.Windows.Forms.Application.StartupPath + "\\ChannelTable\\Cable\\" + cbCountry.SelectedValue.ToString() + "\\Default.tbl", InitWindow.SettingFolder + "\\ChannelTable\\Cable.ini", true);

                    if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex] != null)
                    {
                        ChannelConfig.chConfig CHF = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
                        int count = CHF.getTotalChannelCount(InitWindow.SettingFolder, "\\ChannelTable\\Cable.ini");
                        ChannelConfig.AnalogCHInfo[] aInfo = new ChannelConfig.AnalogCHInfo[count];
                        CHF.getRecordbyFilename(InitWindow.SettingFolder, "\\ChannelTable\\Cable.ini", ref aInfo);
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].aInfo = aInfo;

                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].SetChannelList();
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].ChannelNow = 0;
                    }

                }
              // The confirmation appears once for the analog source, after whichever input-type
              // branch ran.
              System.Windows.MessageBox.Show(Utility.GetLanuageString("CopyDefaultTable","Default table copy finish"));

            }
            else if(cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("Digital","Digital")))
            {
                // The Digital table is copied without an existence check. The button is only made
                // visible for Digital when this file exists.
                File.Copy(System.Windows.Forms.Application.StartupPath + "\\ChannelTable\\Digital\\" + cbCountry.SelectedValue.ToString() + "\\Default.tbl", InitWindow.SettingFolder + "\\ChannelTable\\Digital.ini", true);
             
                // A pending source-type change from cbCountry_SelectionChanged is handled here.
                // When bNeedRestart is set, the form is rebuilt instead of reloaded in place. If
                // no digital form is open, the flag stays set.
                if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex] != null)
                {
                    if (bNeedRestart)
                    {
                        // The flag is cleared first. The old form is then closed, disposed and its
                        // slot nulled, and only after that do SwitchDMBMode and Open_Digital run
                        // for the same device and tuner indices.
                        bNeedRestart = false;
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].Close();
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].Dispose();
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex] = null;
                        InitWindow.MainPanel.SwitchDMBMode();
                        InitWindow.MainPanel.Open_Digital(cbDevice.SelectedIndex, SelectedTunerIndex);
                    }
                    else
                    {

                        // Without a pending restart the existing form is reloaded in place, like
                        // the analog branches.
                        ChannelConfig.chConfig CHF = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
                        int count = CHF.getTotalChannelCount(InitWindow.SettingFolder, "\\ChannelTable\\Digital.ini");
                        ChannelConfig.DVBTCHInfo[] dInfo = new ChannelConfig.DVBTCHInfo[count];
                        // Before filling, each record gets ten-slot AudioPID, AudioDescript and
                        // AudioType arrays. getRecordbyFilename then writes into the array passed
                        // by ref. ATSC, DVB-C and DVB-S below do the same.
                        for (int i = 0; i < count; i++)
                        {
                            dInfo[i].AudioPID = new long[10];
                            dInfo[i].AudioDescript = new string[10];
                            dInfo[i].AudioType = new int[10];
                        }
                        // dInfo is filled only after its per-record audio arrays are allocated by
                        // the loop above.
                        CHF.getRecordbyFilename(InitWindow.SettingFolder, "\\ChannelTable\\Digital.ini", ref dInfo);
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].dInfo = dInfo;

                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].SetChannelList();
                        InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].DTVForm[SelectedTunerIndex].ChannelNow = 0;
                    }
                }
            
                System.Windows.MessageBox.Show(Utility.GetLanuageString("CopyDefaultTable","Default table copy finish"));
            }
            else if(cbSource.SelectedItem.ToString().Contains(Utility.GetLanuageString("FM","FM")))
            {
                // FM copies the country table if it exists and falls back to the shared Default
                // folder otherwise.
                if (File.Exists(System.Windows.Forms.Application.StartupPath + "\\ChannelTable\\FM\\" + cbCountry.SelectedValue.ToString() + "\\Default.tbl"))
                {
                    File.Copy(System.Windows.Forms.Application.StartupPath + "\\ChannelTable\\FM\\" + cbCountry.SelectedValue.ToString() + "\\Default.tbl", InitWindow.SettingFolder + "\\ChannelTable\\FM.ini", true);
                }
                else if (File.Exists(System.Windows.Forms.Application.StartupPath + "\\ChannelTable\\FM\\Default\\Default.tbl"))
                {
                    File.Copy(System.Windows.Forms.Application.StartupPath + "\\ChannelTable\\FM\\Default\\Default.tbl", InitWindow.SettingFolder + "\\ChannelTable\\FM.ini", true);
                }
                else
                {
                    // With neither file present, the handler shows a message and returns before
                    // touching the form or showing the copy confirmation.
                    System.Windows.MessageBox.Show(Utility.GetLanuageString("NoDefaultTable", "No Default Table"));
                    return;
                }
                

                // The FM records get no per-record audio arrays before filling, unlike the digital
                // kinds.
                if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex] != null)
                {
                    ChannelConfig.chConfig CHF = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
                    int count = CHF.getTotalChannelCount(InitWindow.SettingFolder, "\\ChannelTable\\FM.ini");
                    ChannelConfig.FMInfo[] fInfo = new ChannelConfig.FMInfo[count];
                    CHF.getRecordbyFilename(InitWindow.SettingFolder, "\\ChannelTable\\FM.ini", ref fInfo);
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].fInfo = fInfo;

                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].SetChannelList();
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].FMForm[SelectedTunerIndex].ChannelNow = 0;
                }

                System.Windows.MessageBox.Show(Utility.GetLanuageString("CopyDefaultTable","Default table copy finish"));
            }
            else if(cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("ATSC","ATSC")))
            {
                // The ATSC source folder is named by cbInputType.SelectedValue.
                File.Copy(System.Windows.Forms.Application.StartupPath + "\\ChannelTable\\ATSC\\" + cbInputType.SelectedValue.ToString() + "\\Default.tbl", InitWindow.SettingFolder + "\\ChannelTable\\ATSC.ini", true);
             
                if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex] != null)
                {
                    ChannelConfig.chConfig CHF = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
                    int count = CHF.getTotalChannelCount(InitWindow.SettingFolder, "\\ChannelTable\\ATSC.ini");
                    ChannelConfig.ATSCCHInfo[] tInfo = new ChannelConfig.ATSCCHInfo[count];
                    // ATSCCHInfo records get the same ten-slot audio arrays before
                    // getRecordbyFilename fills them.
                    for (int i = 0; i < count; i++)
                    {
                        tInfo[i].AudioPID = new long[10];
                        tInfo[i].AudioDescript = new string[10];
                        tInfo[i].AudioType = new int[10];
                    }
                    CHF.getRecordbyFilename(InitWindow.SettingFolder, "\\ChannelTable\\ATSC.ini", ref tInfo);
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].tInfo = tInfo;

                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].SetChannelList();
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATSCForm[SelectedTunerIndex].ChannelNow = 0;
                }
              
                System.Windows.MessageBox.Show(Utility.GetLanuageString("CopyDefaultTable","Default table copy finish"));
            }
            else if(cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("DVBC","DVB-C")))
            {
                // DVB-C reuses the DVBTCHInfo record type and loads the records into CTVForm's
                // cInfo.
                File.Copy(System.Windows.Forms.Application.StartupPath + "\\ChannelTable\\DVBC\\" + cbCountry.SelectedValue.ToString() + "\\Default.tbl", InitWindow.SettingFolder + "\\ChannelTable\\DVBC.ini", true);

                if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex] != null)
                {
                    ChannelConfig.chConfig CHF = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
                    int count = CHF.getTotalChannelCount(InitWindow.SettingFolder, "\\ChannelTable\\DVBC.ini");
                    ChannelConfig.DVBTCHInfo[] cInfo = new ChannelConfig.DVBTCHInfo[count];
                    for (int i = 0; i < count; i++)
                    {
                        cInfo[i].AudioPID = new long[10];
                        cInfo[i].AudioDescript = new string[10];
                        cInfo[i].AudioType = new int[10];
                    }
                    CHF.getRecordbyFilename(InitWindow.SettingFolder, "\\ChannelTable\\DVBC.ini", ref cInfo);
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].cInfo = cInfo;

                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].SetChannelList();
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].CTVForm[SelectedTunerIndex].ChannelNow = 0;
                }
             
                System.Windows.MessageBox.Show(Utility.GetLanuageString("CopyDefaultTable","Default table copy finish"));
            }
            else if(cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("DVBS","DVB-S")))
            {
                // cbCountry_SelectionChanged has no DVB-S branch, so for DVB-S it leaves the
                // button's visibility unchanged. This branch copies from ChannelTable\DVBS.
                File.Copy(System.Windows.Forms.Application.StartupPath + "\\ChannelTable\\DVBS\\" + cbCountry.SelectedValue.ToString() + "\\Default.tbl", InitWindow.SettingFolder + "\\ChannelTable\\DVBS.ini", true);
                if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex] != null)
                {
                    ChannelConfig.chConfig CHF = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
                    int count = CHF.getTotalChannelCount(InitWindow.SettingFolder, "\\ChannelTable\\DVBS.ini");
                    ChannelConfig.DVBSCHInfo[] sInfo = new ChannelConfig.DVBSCHInfo[count];
                    for (int i = 0; i < count; i++)
                    {
                        sInfo[i].AudioPID = new long[10];
                        sInfo[i].AudioDescript = new string[10];
                        sInfo[i].AudioType = new int[10];
                    }
                    CHF.getRecordbyFilename(InitWindow.SettingFolder, "\\ChannelTable\\DVBS.ini", ref sInfo);
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].sInfo = sInfo;

                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].SetChannelList();
                    InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].STVForm[SelectedTunerIndex].ChannelNow = 0;
                }
               
                System.Windows.MessageBox.Show(Utility.GetLanuageString("CopyDefaultTable","Default table copy finish"));
            }
          
        }

        /// <summary>
        /// Leaves the country step. Analog and ATSC return to the input-type step they passed
        /// through, while Digital, FM, DVB-C and DVB-S return straight to the source step. In each
        /// case the country controls, the scan button and the scan options are hidden.
        /// </summary>
        private void btCountryBack_Click(object sender, RoutedEventArgs e) {
            if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("Analog","Analog")))
            {
                // For Analog the input-type controls are shown again and btDefaultTable is hidden.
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
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("Digital","Digital")))
            {
                // Digital also hides cbCheckLock when it goes back to the source step.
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
            }
            else if(cbSource.SelectedItem.ToString().Contains(Utility.GetLanuageString("FM","FM")))
            {
                // FM is matched through SelectedItem, as in the other handlers.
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
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("ATSC","ATSC")))
            {
                // ATSC goes back to the input-type step and also hides its modulation checkboxes
                // and lbAdvOption.
                btInputType.Visibility = Visibility.Visible;
                cbInputType.Visibility = Visibility.Visible;
                lbInputType.Visibility = Visibility.Visible;
                btInputTypeBack.Visibility = Visibility.Visible;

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
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("DVBC","DVB-C")))
            {
                // DVB-C goes back to the source step and also hides the symbol-rate controls.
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
                cbSymbolRate.Visibility = Visibility.Hidden;
                lbSymbolRate.Visibility = Visibility.Hidden;
            }
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("DVBS","DVB-S")))
            {
                // DVB-S goes back to the source step and also hides the DiSEqC list.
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
                grDiseqclist.Visibility = Visibility.Hidden;
            }
        }
 
        /// <summary>
        /// Goes back from the input-type step to the source step. It hides btDefaultTable, the skip
        /// options and grAV along with the input-type controls.
        /// </summary>
        private void btInputTypeBack_Click(object sender, RoutedEventArgs e) {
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
        }

        /// <summary>
        /// Goes back from the source step to the device step by showing the device controls and
        /// hiding the source controls and skip options.
        /// </summary>
        private void btSourceBack_Click(object sender, RoutedEventArgs e) {
          
            btDevice.Visibility = Visibility.Visible;
            lbDevice.Visibility = Visibility.Visible;
            cbDevice.Visibility = Visibility.Visible;

            btSource.Visibility = Visibility.Hidden;
            cbSource.Visibility = Visibility.Hidden;
            lbSource.Visibility = Visibility.Hidden;
            btSourceBack.Visibility = Visibility.Hidden;
            cbSkipTestChannel.Visibility = Visibility.Hidden;
            cbSkipScramble.Visibility = Visibility.Hidden;
        }
	}
}
