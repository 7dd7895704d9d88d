/*
 * Runs a step-by-step scan setup page: the user picks a signal source, then an input type or a
 * country, and each click or selection hides the controls of the finished step and shows those of
 * the next. The branch is chosen by testing the selected source's text for localized keywords such
 * as Analog, Digital, FM, ATSC, DVB-C, DVB-S or Capture Device, so the source list and TunerIndex
 * must stay in the same order. Choosing a country writes its code from Country.ini to the
 * current-user registry key and to the main panel. For digital sources it also records the digital
 * type, may change the selected device's source type and flags that a restart is needed. A
 * default-table button appears when a matching Default.tbl exists under the ChannelTable folder,
 * and for FM it is always shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using TalviVel;
using Microsoft.Win32;
using System.IO;
using TalviVelUtility;
using System.Windows.Controls.Primitives;

namespace VelneBex
{
    /// <summary>
    /// A class of OEMSetupForm
    /// </summary>
    public partial class OEMSetupForm
    {
        /// <summary>
        /// Index into the main panel's DeviceIs list for the device being set up. It starts at -1
        /// and must hold a valid index before a digital country is chosen, since DeviceIs is
        /// indexed with it. It also forms the first part of the per-tuner DiSEqC registry value
        /// names.
        /// </summary>
        private int SelectedDeviceIndex = -1;
        /// <summary>
        /// Tuner for the chosen source, copied from TunerIndex at cbSource's selected position when
        /// the source step is confirmed. It stays -1 until then.
        /// </summary>
        private int SelectedTunerIndex = -1;
        /// <summary>
        /// DiSEqC count restored from the registry for a DVB-S source, equal to cbDiseqc's
        /// selection at the moment it is read.
        /// </summary>
        private int cbDiseqcIndex;
        /// <summary>
        /// Set to true when a country choice changes the selected device's digital source type.
        /// Nothing here sets it back to false, so one change during the session is enough to keep
        /// it set.
        /// </summary>
        private bool bNeedRestart;

        /// <summary>
        /// Used only when the main panel reports multi-PLP, to tell the DVB-T2 form that the
        /// digital type has changed.
        /// </summary>
        public DVBT2SetupForm DVBT2SetupSF;
                
        /// <summary>
        /// Tuner number for each entry of cbSource, read by position. It needs at least as many
        /// items as the source list, in the same order, or the lookups in btSource_Click go out of
        /// range.
        /// </summary>
        private List<int> TunerIndex;

        /// <summary>
        /// A event handler method that do when the mouse clicking the button btInputType
        /// </summary>       
        private void btInputType_Click(object sender, RoutedEventArgs e)
        {
            // Stops when no input type is chosen, unless the device is a line-in capture device,
            // which reaches this button through the capture branch without using the input-type
            // list.
            if ((cbInputType.SelectedIndex == -1) && !InitWindow.MainPanel.isLineInDeivce)
            {
                return;
            }

            // Clears the hint text left by the previous step, so only the new step's hints can
            // show.
            tbMemo.Text = string.Empty;
            // The source's text is matched with Contains against localized names, and the first
            // matching branch wins. The order of these tests therefore decides which step a source
            // name holding more than one keyword leads to.
            if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("Analog", "Analog")))	
            {
                // Clearing first keeps the country list from collecting duplicates when the user
                // goes back and forward. The clear also raises cbCountry's selection change with
                // index -1, which that handler ignores.
                cbCountry.Items.Clear();
                GetAnalogCountryList();

                cbInputType.Visibility  = System.Windows.Visibility.Hidden;
                lbInputType.Visibility  = System.Windows.Visibility.Hidden;
                btInputType.Visibility  = System.Windows.Visibility.Hidden;
                cbCountry.Visibility    = System.Windows.Visibility.Visible;
                lbCountry.Visibility    = System.Windows.Visibility.Visible;
                btScanNow.Visibility    = System.Windows.Visibility.Visible;
                btCountryBack.Visibility= System.Windows.Visibility.Visible;

                cbSkipTestChannel.Visibility = System.Windows.Visibility.Hidden;
                cbSkipScramble.Visibility = System.Windows.Visibility.Hidden;
            }            
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("ATSC", "ATSC")))
            {   
                // ATSC has no per-country table at this step, so the table button from the
                // input-type step is hidden.
                btDefaultTable.Visibility = System.Windows.Visibility.Hidden;

                cbSkipTestChannel.Visibility = System.Windows.Visibility.Hidden;
                cbSkipScramble.Visibility = System.Windows.Visibility.Hidden;

                // Index 3 is the fourth entry that btSource_Click adds for ATSC: 0 Antenna, 1
                // Cable, 2 South Korea, 3 Advance Option. That entry shows the group of single
                // scan-kind checkboxes in place of a country list.
                if (cbInputType.SelectedIndex == 3)
                {
                    cbCountry.Items.Clear();

                    cbAntenna.Visibility  = System.Windows.Visibility.Visible;
                    cb8VSB.Visibility     = System.Windows.Visibility.Visible;
                    cbQAMSTD.Visibility   = System.Windows.Visibility.Visible;
                    cbQAMHRC.Visibility   = System.Windows.Visibility.Visible;
                    cbQAMIRC.Visibility   = System.Windows.Visibility.Visible;

                    cbInputType.Visibility= System.Windows.Visibility.Hidden;
                    lbInputType.Visibility= System.Windows.Visibility.Hidden;
                    btInputType.Visibility= System.Windows.Visibility.Hidden;
                    cbCountry.Visibility  = System.Windows.Visibility.Hidden;
                    lbAdvOption.Visibility= System.Windows.Visibility.Visible;
                    btScanNow.Visibility  = System.Windows.Visibility.Visible;
                    btCountryBack.Visibility= System.Windows.Visibility.Visible;
                }
                else
                {
                    // Antenna, Cable and South Korea go straight to the scan button, with no
                    // country step.
                    cbInputType.Visibility = System.Windows.Visibility.Hidden;
                    lbInputType.Visibility = System.Windows.Visibility.Hidden;
                    btInputType.Visibility = System.Windows.Visibility.Hidden;
                    cbCountry.Visibility = System.Windows.Visibility.Hidden;
                    lbCountry.Visibility = System.Windows.Visibility.Hidden;
                    btScanNow.Visibility = System.Windows.Visibility.Visible;
                    btCountryBack.Visibility = System.Windows.Visibility.Visible;
                }
            }
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("CaptureDevice", "Capture Device")))
            {
                // A capture device swaps the AV group for the audio source group. The back button
                // stays available to return from it.
                grAV.Visibility = System.Windows.Visibility.Hidden;
                grAudioSource.Visibility = System.Windows.Visibility.Visible;
                btCountryBack.Visibility = System.Windows.Visibility.Visible;
                btInputType.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// Shows the default-table button only when ChannelTable\ATSC\&lt;input
        /// type&gt;\Default.tbl exists under the start-up folder. For example, choosing "Cable"
        /// checks ...\ChannelTable\ATSC\Cable\Default.tbl.
        /// </summary>
        private void cbInputType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {            
            // SelectedValue is null while btSource_Click clears the input-type list, because
            // Items.Clear raises this event. The null test keeps ToString from being called on an
            // empty selection.
            if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("ATSC", "ATSC")) && (cbInputType.SelectedValue != null))
            {
                if (File.Exists(System.Windows.Forms.Application.StartupPath + @"\ChannelTable\ATSC\" + cbInputType.SelectedValue.ToString() + @"\Default.tbl"))
                {
                    btDefaultTable.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    btDefaultTable.Visibility = System.Windows.Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// A event handler method that do when the mouse clicking the button btSource
        /// </summary>      
        private void btSource_Click(object sender, RoutedEventArgs e)
        {
            // With nothing chosen the page stays on the source step and nothing is read or
            // changed.
            if (cbSource.SelectedIndex == -1)
            {
                return;
            }

            // The source step's controls are hidden first, and each branch below then shows only
            // the controls of its next step.
            btSource.Visibility     = System.Windows.Visibility.Hidden;
            cbSource.Visibility     = System.Windows.Visibility.Hidden;
            lbSource.Visibility     = System.Windows.Visibility.Hidden;
            // The key is opened writable. When it is missing, the CheckLock checkbox keeps its
            // state and the main panel's flag is left alone. A missing value counts as true.
            RegistryKey regKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (regKey != null)
            {
                InitWindow.MainPanel.CheckLock = Convert.ToBoolean(regKey.GetValue("CheckLock", true));
                cbCheckLock.IsChecked = InitWindow.MainPanel.CheckLock;
            }
            tbMemo.Text = string.Empty;

            // Each branch fills the next step's list for its source and copies the tuner for this
            // source position into SelectedTunerIndex. For example, source entry 2 takes
            // TunerIndex[2].
            if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("Analog", "Analog")))	
            {
                // Clearing raises cbInputType's selection change with a null value, and setting
                // index 0 afterward raises it again for the first entry.
                cbInputType.Items.Clear();
                cbInputType.Items.Add(Utility.GetLanuageString("Antenna", "Antenna"));
                cbInputType.Items.Add(Utility.GetLanuageString("Cable", "Cable"));
                cbInputType.SelectedIndex = 0;
                cbSpacing.Visibility = System.Windows.Visibility.Hidden;

                btInputType.Visibility = System.Windows.Visibility.Visible;
                cbInputType.Visibility = System.Windows.Visibility.Visible;
                lbInputType.Visibility = System.Windows.Visibility.Visible;
                btInputTypeBack.Visibility = System.Windows.Visibility.Visible;
                // Lock checking is hidden for analog and FM, but shown or kept for the other
                // sources.
                cbCheckLock.Visibility = Visibility.Hidden;

                cbSkipTestChannel.Visibility = System.Windows.Visibility.Hidden;
                cbSkipScramble.Visibility = System.Windows.Visibility.Hidden;

                SelectedTunerIndex = TunerIndex[cbSource.SelectedIndex];
            }
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("Digital", "Digital")))
            {
                cbCountry.Items.Clear();
                GetDigitalCountryList();
                cbSpacing.Visibility = System.Windows.Visibility.Hidden;
                // The country code tested here is the one already stored on the main panel, not
                // the one about to be picked. For Japan the next step is a city choice through
                // btInputCountry rather than an immediate scan.
                if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)	// 日本
                {
                    btScanNow.Visibility = System.Windows.Visibility.Hidden;
                    btInputCountry.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    btScanNow.Visibility = System.Windows.Visibility.Visible;
                }

                cbCountry.Visibility            = System.Windows.Visibility.Visible;
                lbCountry.Visibility            = System.Windows.Visibility.Visible;
                btCountryBack.Visibility        = System.Windows.Visibility.Visible;

                // Digital is the only source that offers skipping test channels. Scrambled-channel
                // skipping is left to ATSC, DVB-C and DVB-S.
                cbSkipTestChannel.Visibility    = System.Windows.Visibility.Visible;
                cbSkipScramble.Visibility       = System.Windows.Visibility.Hidden;                    

                SelectedTunerIndex = TunerIndex[cbSource.SelectedIndex];                   
            }
            else if (cbSource.SelectedItem.ToString().Contains(Utility.GetLanuageString("FM", "FM")))
            {
                cbCountry.Items.Clear();
                GetFMCountryList();
                // FM is the only source that shows the channel spacing choice.
                cbSpacing.Visibility = System.Windows.Visibility.Visible;
                btScanNow.Visibility = System.Windows.Visibility.Visible;

                cbCountry.Visibility = System.Windows.Visibility.Visible;
                lbCountry.Visibility = System.Windows.Visibility.Visible;
                btCountryBack.Visibility = System.Windows.Visibility.Visible;
                cbCheckLock.Visibility = Visibility.Hidden;

                cbSkipTestChannel.Visibility = System.Windows.Visibility.Hidden;
                cbSkipScramble.Visibility = System.Windows.Visibility.Hidden;

                SelectedTunerIndex = TunerIndex[cbSource.SelectedIndex];                   
            }
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("ATSC", "ATSC")))
            {
                // ATSC entries are fixed English text, not localized. cbInputType_SelectionChanged
                // uses the chosen text as a folder name, and btInputType_Click relies on "Advance
                // Option" being at index 3.
                cbInputType.Items.Clear();
                cbInputType.Items.Add("Antenna");
                cbInputType.Items.Add("Cable");
                cbInputType.Items.Add("South Korea");
                cbInputType.Items.Add("Advance Option");

                cbInputType.SelectedIndex = 0;
                cbSpacing.Visibility = System.Windows.Visibility.Hidden;

                btInputType.Visibility = System.Windows.Visibility.Visible;
                cbInputType.Visibility = System.Windows.Visibility.Visible;
                lbInputType.Visibility = System.Windows.Visibility.Visible;
                btInputTypeBack.Visibility = System.Windows.Visibility.Visible;

                cbSkipTestChannel.Visibility = System.Windows.Visibility.Hidden;
                cbSkipScramble.Visibility = System.Windows.Visibility.Visible;
                                   
                // ATSC hides the country list, because its scan options come from the input type
                // instead.
                cbCountry.Visibility = System.Windows.Visibility.Hidden;

                SelectedTunerIndex = TunerIndex[cbSource.SelectedIndex];                   
            }
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("DVBC", "DVB-C")))
            {
                cbCountry.Items.Clear();
                // DVB-C uses the same country list as analog and also shows the symbol rate
                // controls.
                GetAnalogCountryList();
                cbSpacing.Visibility = System.Windows.Visibility.Hidden;
                btScanNow.Visibility = System.Windows.Visibility.Visible;

                cbCountry.Visibility = System.Windows.Visibility.Visible;
                lbCountry.Visibility = System.Windows.Visibility.Visible;
                btCountryBack.Visibility = System.Windows.Visibility.Visible;

                cbSkipTestChannel.Visibility = System.Windows.Visibility.Hidden;
                cbSkipScramble.Visibility = System.Windows.Visibility.Visible;   

                cbSymbolRate.Visibility = System.Windows.Visibility.Visible;
                lbSymbolRate.Visibility = System.Windows.Visibility.Visible;

                SelectedTunerIndex = TunerIndex[cbSource.SelectedIndex];                   
            }
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("DVBS", "DVB-S")))
            {
                // DVB-S has no country step. It fills the satellite list, shows the DiSEqC group
                // and hides the source back button.
                cbSatelliteName.Items.Clear();
                GetSatelliteList();
                cbSpacing.Visibility = System.Windows.Visibility.Hidden;
                btSourceBack.Visibility = System.Windows.Visibility.Hidden;
                btScanNow.Visibility = System.Windows.Visibility.Visible;
                btCountryBack.Visibility = System.Windows.Visibility.Visible;

                cbSkipTestChannel.Visibility = System.Windows.Visibility.Hidden;
                cbSkipScramble.Visibility = System.Windows.Visibility.Visible;
                grDiseqclist.Visibility = System.Windows.Visibility.Visible;
                SelectedTunerIndex = TunerIndex[cbSource.SelectedIndex];
                // The key is reopened to restore this device and tuner's DiSEqC settings. When it
                // is missing, the count and satellite labels keep what they already show.
                regKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (regKey != null)
                {
                    // The registry key is built by plain concatenation of device index, tuner
                    // index and a suffix, so device 1 with tuner 12 and device 11 with tuner 2
                    // both read "112DiseqcCount".
                    cbDiseqc.SelectedIndex = Convert.ToInt32(regKey.GetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "DiseqcCount", 0));
                    // Keeps the restored count exactly as read, before the handler call below
                    // runs.
                    cbDiseqcIndex  = cbDiseqc.SelectedIndex;
                    // Calling the handler directly makes its work run even when the restored index
                    // equals the current one, where setting SelectedIndex raises no event. For
                    // this reason that handler must accept null arguments.
                    cbDiseqc_SelectionChanged(null, null);

                    // Each of the four satellite slots is labelled with its number and the name
                    // stored for this device and tuner, or a dash placeholder when no name is
                    // saved.
                    cbFirstSatellite.Content    = "1: " + Convert.ToString(regKey.GetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "SatelliteName1", "------------- "));
                    cbSecondSatellite.Content   = "2: " + Convert.ToString(regKey.GetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "SatelliteName2", "------------- "));
                    cbThirdSatellite.Content    = "3: " + Convert.ToString(regKey.GetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "SatelliteName3", "------------- "));
                    cbFourthSatellite.Content   = "4: " + Convert.ToString(regKey.GetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "SatelliteName4", "------------- "));
                    
                }

                // The memo joins three localized hints, for the DiSEqC count, scrambled skipping
                // and the advanced button, separated by blank lines.
                tbMemo.Text =Utility.GetLanuageString("DiseqcCountMemo", "Count of DiSEqc: Please select the count of DiSEqc you use") +
                    Environment.NewLine + Environment.NewLine + Utility.GetLanuageString("SkipScrambleMemo", "Skip Scrambled Channel: If you want to skip the paid channel, please click this option to decrease the time of scanning") +
                    Environment.NewLine + Environment.NewLine + Utility.GetLanuageString("AdvDiseqcSettingMemo", "”>>”: After decide the count of DiSEqc, you can select the “>>” icon to setup the Satellite and LNB setting in advance");
            }
            else if (cbSource.SelectedItem.ToString().Contains(Utility.GetLanuageString("CaptureDevice", "Capture Device")))
            {                
                // For capture devices the AV group is shown, and the input-type button is shown
                // only for line-in devices. btInputType_Click then switches those devices to the
                // audio source group.
                grAV.Visibility = System.Windows.Visibility.Visible;         
                btInputTypeBack.Visibility = System.Windows.Visibility.Visible;  
                
                if (InitWindow.MainPanel.isLineInDeivce)
                {
                    btInputType.Visibility = System.Windows.Visibility.Visible;                    
                }

                SelectedTunerIndex = TunerIndex[cbSource.SelectedIndex];                                         
            }          
        }
        
        /// <summary>
        /// Saves the chosen country and decides whether the default-table button shows. The branch
        /// depends on the source picked in btSource_Click, and the folder checked depends on that
        /// source and, for analog, on the input type.
        /// </summary>
        private void cbCountry_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // cbCountry.Items.Clear raises this event with index -1, which ends here without
            // saving anything.
            if (cbCountry.SelectedIndex != -1)
            {   if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("Analog", "Analog")))
                {
                    RegistryKey regKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (regKey != null)
                    {
                        // Country.ini is read from the start-up folder, with the country's display
                        // name as the section. A missing section or key gives code 1, which is
                        // then stored like any other code.
                        GetIniFile PortData = new GetIniFile(System.Windows.Forms.Application.StartupPath + @"\Country.ini");
                        int nCountryCode = PortData.GetIntValue(cbCountry.Items[cbCountry.SelectedIndex].ToString(), "ACountryCode", 1);
                        PortData.Dispose();
                        // The code goes to the registry and to the main panel, and SaveCodepage
                        // runs only after the panel holds the new value.
                        regKey.SetValue("CountryCode", nCountryCode);    
                        InitWindow.MainPanel.CountryCode = nCountryCode;                               
                        InitWindow.MainPanel.SaveCodepage();                        
                    }
                    // The table folder follows the analog input type, for example
                    // ChannelTable\Antenna\<country>\Default.tbl. If the input type matches
                    // neither Antenna nor Cable, the button keeps its previous state. This check
                    // runs even when the registry key is missing.
                    if (cbInputType.SelectedItem.ToString().Contains(Utility.GetLanuageString("Antenna", "Antenna")))
                    {
                        if (File.Exists(System.Windows.Forms.Application.StartupPath + @"\ChannelTable\Antenna\" + cbCountry.SelectedValue.ToString() + @"\Default.tbl"))
                        {
                            btDefaultTable.Visibility = System.Windows.Visibility.Visible;
                        }
                        else
                        {
                            btDefaultTable.Visibility = System.Windows.Visibility.Hidden;
                        }
                    }
                    else if (cbInputType.SelectedItem.ToString().Contains(Utility.GetLanuageString("Cable", "Cable")))
                    {
                        if (File.Exists(System.Windows.Forms.Application.StartupPath + @"\ChannelTable\Cable\" + cbCountry.SelectedValue.ToString() + @"\Default.tbl"))
                        {
                            btDefaultTable.Visibility = System.Windows.Visibility.Visible;
                        }
                        else
                        {
                            btDefaultTable.Visibility = System.Windows.Visibility.Hidden;
                        }
                    }
                }
                else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("Digital", "Digital")))
                {
                    RegistryKey regKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (regKey != null)
                    {
                        // PortData stays open here, because the digital type is also read from it
                        // below. It is disposed only after that read.
                        GetIniFile PortData = new GetIniFile(System.Windows.Forms.Application.StartupPath + @"\Country.ini");
                        int nCountryCode = PortData.GetIntValue(cbCountry.Items[cbCountry.SelectedIndex].ToString(), "ACountryCode", 1);
                        // For Japan the city list is filled with the whole country first and then
                        // the 47 prefectures, with the whole country selected. Scanning then waits
                        // for btInputCountry instead of the scan button.
                        if (nCountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)	// 日本
                        {
                            cbCity.Items.Clear();
                            
                            cbCity.Items.Add("日本");
                            cbCity.Items.Add("北海道");
                            cbCity.Items.Add("青森県");
                            cbCity.Items.Add("岩手県");
                            cbCity.Items.Add("宮城県");
                            cbCity.Items.Add("秋田県");
                            cbCity.Items.Add("山形県");
                            cbCity.Items.Add("福島県");
                            cbCity.Items.Add("茨城県");
                            cbCity.Items.Add("栃木県");
                            cbCity.Items.Add("群馬県");
                            cbCity.Items.Add("埼玉県");
                            cbCity.Items.Add("千葉県");
                            cbCity.Items.Add("東京都");
                            cbCity.Items.Add("神奈川県");
                            cbCity.Items.Add("新潟県");
                            cbCity.Items.Add("富山県");
                            cbCity.Items.Add("石川県");
                            cbCity.Items.Add("福井県");
                            cbCity.Items.Add("山梨県");
                            cbCity.Items.Add("長野県");
                            cbCity.Items.Add("岐阜県");
                            cbCity.Items.Add("静岡県");
                            cbCity.Items.Add("愛知県");
                            cbCity.Items.Add("三重県");
                            cbCity.Items.Add("滋賀県");
                            cbCity.Items.Add("京都府");
                            cbCity.Items.Add("大阪府");
                            cbCity.Items.Add("兵庫県");
                            cbCity.Items.Add("奈良県");
                            cbCity.Items.Add("和歌山県");
                            cbCity.Items.Add("鳥取県");
                            cbCity.Items.Add("島根県");
                            cbCity.Items.Add("岡山県");
                            cbCity.Items.Add("広島県");
                            cbCity.Items.Add("山口県");
                            cbCity.Items.Add("徳島県");
                            cbCity.Items.Add("香川県");
                            cbCity.Items.Add("愛媛県");
                            cbCity.Items.Add("高知県");
                            cbCity.Items.Add("福岡県");
                            cbCity.Items.Add("佐賀県");
                            cbCity.Items.Add("長崎県");
                            cbCity.Items.Add("熊本県");
                            cbCity.Items.Add("大分県");
                            cbCity.Items.Add("宮崎県");
                            cbCity.Items.Add("鹿児島県");
                            cbCity.Items.Add("沖縄県");

                            cbCity.SelectedIndex = 0;
                            btScanNow.Visibility = System.Windows.Visibility.Hidden;
                            btInputCountry.Visibility = System.Windows.Visibility.Visible;
                            

                        }
                        else
                        {
                            // Any other country hides the city step's button again, so switching
                            // away from Japan restores the scan button.
                            btScanNow.Visibility = System.Windows.Visibility.Visible;
                            btInputCountry.Visibility = System.Windows.Visibility.Hidden;                            
                        }
                        RegistryKey regKeyT2 = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                        if (regKeyT2 != null)
                        {
                            // DItem in the country's section names the digital standard, with
                            // "DVBT_8M" as the default, and it replaces DigitalType in the
                            // registry.
                            String str = PortData.GetStrValue(cbCountry.Items[cbCountry.SelectedIndex].ToString(), "DItem", "DVBT_8M");
                            String Prestr = Convert.ToString(regKeyT2.GetValue("DigitalType", "DVBT_8M"));
                            regKeyT2.SetValue("DigitalType", str); 
                            // With multi-PLP, the DVB-T2 form is told to change its frequencies
                            // after DigitalType is written, so it sees the new type (the OEM setup creates
                            // DVBT2SetupSF for multi-PLP devices).
                            if (InitWindow.MainPanel.isMultiPLP)
                            {
                                DVBT2SetupSF.changeFreq();
                            }
                            // Only "ISDBT_B" and "DMBTH" touch the device's source type, and any
                            // other value leaves it unchanged. For ISDBT_B, one-seg devices get
                            // the Realtek or generic one-seg type according to IsRealtek, and
                            // other devices get DVBT.
                            if (str == "ISDBT_B")
                            {
                                if (InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].is1Seq)
                                {
                                    if (InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].IsRealtek)
                                    {
                                        // The restart flag is raised only on a real change. For
                                        // example, a Realtek one-seg device set to DVBT becomes
                                        // Realtek_ISDBT_1Seq and sets the flag, while choosing an
                                        // ISDBT_B country again leaves the flag as it is.
                                        if (InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].dSourceType != PanelForm.DigitalSourceType.Realtek_ISDBT_1Seq)
                                            bNeedRestart = true;
                                        InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].dSourceType = PanelForm.DigitalSourceType.Realtek_ISDBT_1Seq;
                                    }
                                    else
                                    {
                                        if (InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].dSourceType != PanelForm.DigitalSourceType.ISDB_T_1_SEQ)
                                            bNeedRestart = true;
                                        InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].dSourceType = PanelForm.DigitalSourceType.ISDB_T_1_SEQ;
                                    }
                                }
                                else
                                {
                                    if (InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].dSourceType != PanelForm.DigitalSourceType.DVBT)
                                        bNeedRestart = true;
                                    InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].dSourceType = PanelForm.DigitalSourceType.DVBT;
                                }

                            }
                            else if (str == "DMBTH")
                            {
                                if (InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].dSourceType != PanelForm.DigitalSourceType.DMB_TH)
                                    bNeedRestart = true;
                                InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].dSourceType = PanelForm.DigitalSourceType.DMB_TH;
                            }
                        }
                        // The country code is stored only after the device's source type is
                        // updated, and SwitchDMBMode runs last, once both the code page and the
                        // source type are current.
                        PortData.Dispose();
                        regKey.SetValue("CountryCode", nCountryCode);               
                        InitWindow.MainPanel.CountryCode = nCountryCode;                           
                        InitWindow.MainPanel.SaveCodepage();                        
                        InitWindow.MainPanel.SwitchDMBMode();
                    }
                    // The default-table check runs even when the registry key is missing, and it
                    // uses the Digital folder for every digital standard.
                    if (File.Exists(System.Windows.Forms.Application.StartupPath + @"\ChannelTable\Digital\" + cbCountry.SelectedValue.ToString() + @"\Default.tbl"))
                    {
                        btDefaultTable.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        btDefaultTable.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
                else if (cbSource.SelectedItem.ToString().Contains(Utility.GetLanuageString("FM", "FM")))
                {
                    RegistryKey regKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (regKey != null)
                    {
                        GetIniFile PortData = new GetIniFile(System.Windows.Forms.Application.StartupPath + @"\Country.ini");
                        // FM saves the country code the same way as analog, but it reads no
                        // digital type and does not touch any device.
                        int nCountryCode = PortData.GetIntValue(cbCountry.Items[cbCountry.SelectedIndex].ToString(), "ACountryCode", 1);
                        PortData.Dispose();
                        regKey.SetValue("CountryCode", nCountryCode);
                        InitWindow.MainPanel.CountryCode = nCountryCode;
                        InitWindow.MainPanel.SaveCodepage();
                    }

                    // FM shows the default-table button with no file check.
                    btDefaultTable.Visibility = System.Windows.Visibility.Visible;
                }
                else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("ATSC", "ATSC")))
                {   
                    // The ATSC branch saves no country code. It only checks
                    // ChannelTable\ATSC\<selection>\Default.tbl.
                    if (File.Exists(System.Windows.Forms.Application.StartupPath + @"\ChannelTable\ATSC\" + cbCountry.SelectedValue.ToString() + @"\Default.tbl"))
                    {
                        btDefaultTable.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        btDefaultTable.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
                else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("DVBC", "DVB-C")))
                {   
                    RegistryKey regKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (regKey != null)
                    {
                        GetIniFile PortData = new GetIniFile(System.Windows.Forms.Application.StartupPath + @"\Country.ini");
                        // DVB-C stores the country code like analog and then looks for its table
                        // under the DVBC folder.
                        int nCountryCode = PortData.GetIntValue(cbCountry.Items[cbCountry.SelectedIndex].ToString(), "ACountryCode", 1);
                        PortData.Dispose();
                        regKey.SetValue("CountryCode", nCountryCode);
                        InitWindow.MainPanel.CountryCode = nCountryCode;
                        InitWindow.MainPanel.SaveCodepage();
                    }

                    if (File.Exists(System.Windows.Forms.Application.StartupPath + @"\ChannelTable\DVBC\" + cbCountry.SelectedValue.ToString() + @"\Default.tbl"))
                    {
                        btDefaultTable.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        btDefaultTable.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
            }
        }
    }
}
