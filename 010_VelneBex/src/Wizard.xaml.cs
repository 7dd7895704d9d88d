/*
 * Drives the source-selection steps of a setup wizard window. The source button handler reads
 * which signal type was picked (analog, digital, FM, ATSC, DVB-C, DVB-S or capture device), swaps
 * which controls are visible, fills the next list and sets SelectedTunerIndex from TunerIndex. The
 * country handler turns the chosen country into a numeric code through Country.ini and writes it
 * to the CurrentUser registry key InitWindow.RegKey and to InitWindow.MainPanel. It shows
 * btDefaultTable only when a Default.tbl exists for that source and country. The capture-device
 * pages let the user pick an input, which is opened through MainPanel or forwarded to a window
 * titled HD-Capture. State lives in the window's controls, in fields such as SelectedDeviceIndex
 * and bNeedRestart, and in the shared MainPanel object, so a source must be chosen before the
 * country and input handlers are used.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Threading;

namespace VelneBex
{
    /// <summary>
    /// Interaction logic for Wizard.xaml
    /// </summary>
    public partial class Wizard : Window
    {
        /// <summary>
        /// Leaves the source page and opens the page for the chosen signal type. The type is found
        /// by testing whether the selected item's text contains each label returned by
        /// GetLanuageString, in a fixed order, so the first label that matches wins. An item whose
        /// text contains none of the labels only hides the source controls and shows nothing new.
        /// Every matching branch ends by mapping the source list position through TunerIndex into
        /// SelectedTunerIndex, which the later pages use to index device data.
        /// </summary>
        private void btSource_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected the click does nothing and the source page stays on screen.
            if (cbSource.SelectedIndex == -1)
            {
                return;
            }
            // Hidden rather than Collapsed, so the layout keeps the space these controls used.
            btSource.Visibility = Visibility.Hidden;
            cbSource.Visibility = Visibility.Hidden;
            lbSource.Visibility = Visibility.Hidden;

            // Opened writable. When the key does not exist, OpenSubKey returns null and
            // MainPanel.CheckLock keeps its current value. A missing CheckLock value reads as
            // true.
            Microsoft.Win32.RegistryKey myKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (myKey != null)
            {
                InitWindow.MainPanel.CheckLock = Convert.ToBoolean(myKey.GetValue("CheckLock", true));
                cbCheckLock.IsChecked = InitWindow.MainPanel.CheckLock;
            }
            // Cleared for every source; only the DVB-S branch below puts help text back.
            tbMemo.Text = string.Empty;
            // Analog goes to an input type page with two localized choices and Antenna
            // preselected, before any country list; the lock and skip options are hidden.
            if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Analog", "Analog")))
            {
                cbInputType.Items.Clear();
                cbInputType.Items.Add(TalviVelUtility.Utility.GetLanuageString("Antenna", "Antenna"));
                cbInputType.Items.Add(TalviVelUtility.Utility.GetLanuageString("Cable", "Cable"));
                cbInputType.SelectedIndex = 0;

                cbSpacing.Visibility = Visibility.Hidden;
                btInputType.Visibility = Visibility.Visible;
                cbInputType.Visibility = Visibility.Visible;
                lbInputType.Visibility = Visibility.Visible;
                btInputTypeBack.Visibility = Visibility.Visible;

                cbCheckLock.Visibility = Visibility.Hidden;
                cbSkipTestChannel.Visibility = Visibility.Hidden;
                cbSkipScramble.Visibility = Visibility.Hidden;
                // TunerIndex maps a position in cbSource to a tuner number. For example, if
                // TunerIndex held {0, 1, 0}, picking the third source would set tuner 0.
                SelectedTunerIndex = TunerIndex[cbSource.SelectedIndex];
            }
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Digital", "Digital")))
            {
                // Digital goes straight to the country page; the list is emptied before
                // GetDigitalCountryList refills it.
                cbCountry.Items.Clear();
                GetDigitalCountryList();
                cbSpacing.Visibility = Visibility.Hidden;
                // btCityBack.IsEnabled acts as the switch for the region step. Only while it is
                // enabled does a JP country code replace the scan button with btInputCountry;
                // cbCountry_SelectionChanged repeats the same swap when the country changes.
                if (btCityBack.IsEnabled)
                {
                    if (InitWindow.MainPanel.CountryCode == (int)TalviVelUtility.TImportDLL.LANGUAGE_CODE.JP)
                    {
                        btScanNow.Visibility = Visibility.Hidden;
                        btInputCountry.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        btScanNow.Visibility = Visibility.Visible;
                    }
                }
                cbCountry.Visibility = Visibility.Visible;
                lbCountry.Visibility = Visibility.Visible;
                btCountryBack.Visibility = Visibility.Visible;

                // Only the digital source shows the skip-test-channel option.
                cbSkipTestChannel.Visibility = Visibility.Visible;
                cbSkipScramble.Visibility = Visibility.Hidden;
                SelectedTunerIndex = TunerIndex[cbSource.SelectedIndex];
            }
            else if (cbSource.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("FM", "FM")))
            {
                // FM is the only source that shows cbSpacing, and it offers the scan button at
                // once.
                cbCountry.Items.Clear();
                GetFMCountryList();
                cbSpacing.Visibility = Visibility.Visible;
                btScanNow.Visibility = Visibility.Visible;
                cbCountry.Visibility = Visibility.Visible;
                lbCountry.Visibility = Visibility.Visible;
                btCountryBack.Visibility = Visibility.Visible;

                cbCheckLock.Visibility = Visibility.Hidden;
                cbSkipTestChannel.Visibility = Visibility.Hidden;
                cbSkipScramble.Visibility = Visibility.Hidden;
                SelectedTunerIndex = TunerIndex[cbSource.SelectedIndex];
            }
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(TalviVelUtility.Utility.GetLanuageString("ATSC", "ATSC")))
            {
                // The ATSC input types are literal strings rather than GetLanuageString lookups,
                // so their text is the same in every language.
                cbInputType.Items.Clear();
                cbInputType.Items.Add("Antenna");
                cbInputType.Items.Add("Cable");
                cbInputType.Items.Add("South Korea");
                cbInputType.Items.Add("Advance Option");
                cbInputType.SelectedIndex = 0;
                cbSpacing.Visibility = Visibility.Hidden;
                btInputType.Visibility = Visibility.Visible;
                cbInputType.Visibility = Visibility.Visible;
                lbInputType.Visibility = Visibility.Visible;
                btInputTypeBack.Visibility = Visibility.Visible;
                cbSkipTestChannel.Visibility = Visibility.Hidden;
                cbSkipScramble.Visibility = Visibility.Visible;

                // cbCountry stays hidden for ATSC, and the user moves on through btInputType
                // instead.
                cbCountry.Visibility = Visibility.Hidden;
                SelectedTunerIndex = TunerIndex[cbSource.SelectedIndex];
            }
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(TalviVelUtility.Utility.GetLanuageString("DVBC", "DVB-C")))
            {
                // DVB-C fills its country list with GetAnalogCountryList and, unlike the other
                // sources, adds the symbol-rate controls.
                cbCountry.Items.Clear();
                GetAnalogCountryList();
                cbSpacing.Visibility = Visibility.Hidden;
                btScanNow.Visibility = Visibility.Visible;
                cbCountry.Visibility = Visibility.Visible;
                lbCountry.Visibility = Visibility.Visible;
                btCountryBack.Visibility = Visibility.Visible;
                cbSkipTestChannel.Visibility = Visibility.Hidden;
                cbSkipScramble.Visibility = Visibility.Visible;
                cbSymbolRate.Visibility = Visibility.Visible;
                lbSymbolRate.Visibility = Visibility.Visible;
                SelectedTunerIndex = TunerIndex[cbSource.SelectedIndex];
            }
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(TalviVelUtility.Utility.GetLanuageString("DVBS", "DVB-S")))
            {
                // DVB-S shows the DiSEqC grid instead of a country list and hides btSourceBack.
                cbSatelliteName.Items.Clear();
                GetSatelliteList();
                cbSpacing.Visibility = Visibility.Hidden;
                btSourceBack.Visibility = Visibility.Hidden;
                btScanNow.Visibility = Visibility.Visible;
                btCountryBack.Visibility = Visibility.Visible;
                cbSkipTestChannel.Visibility = Visibility.Hidden;
                cbSkipScramble.Visibility = Visibility.Visible;

                grDiseqclist.Visibility = Visibility.Visible;
                // Per-tuner DiSEqC settings are stored under names formed by joining
                // SelectedDeviceIndex, SelectedTunerIndex and a suffix. For device 0 and tuner 1
                // that gives 01DiseqcCount and 01SatelliteName1 to 01SatelliteName4. Missing
                // values fall back to a count of 0 and a dashed placeholder name.
                Microsoft.Win32.RegistryKey myKey2 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (myKey2 != null)
                {
                    cbDiseqc.SelectedIndex = Convert.ToInt32(myKey2.GetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "DiseqcCount", 0));
                    cbDiseqcIndex = cbDiseqc.SelectedIndex;
                    // Called by hand with null arguments so the dependent controls update even
                    // when the stored count equals the current index and WPF raises no
                    // SelectionChanged. The handler therefore has to accept a null sender and null
                    // args.
                    cbDiseqc_SelectionChanged(null, null);

                    // Each label gets its slot number in front; a stored name N shows as "1: N" in
                    // the first slot.
                    cbFirstSatellite.Content = "1: " + Convert.ToString(myKey2.GetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "SatelliteName1", "------------- "));
                    cbSecondSatellite.Content = "2: " + Convert.ToString(myKey2.GetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "SatelliteName2", "------------- "));
                    cbThirdSatellite.Content = "3: " + Convert.ToString(myKey2.GetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "SatelliteName3", "------------- "));
                    cbFourthSatellite.Content = "4: " + Convert.ToString(myKey2.GetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "SatelliteName4", "------------- "));
                }
                SelectedTunerIndex = TunerIndex[cbSource.SelectedIndex];

                // Three help paragraphs, each looked up by key with an English fallback and
                // separated by a blank line.
                tbMemo.Text = TalviVelUtility.Utility.GetLanuageString("DiseqcCountMemo", "Count of DiSEqc: Please select the count of DiSEqc you use") + System.Environment.NewLine + System.Environment.NewLine +
                    TalviVelUtility.Utility.GetLanuageString("SkipScrambleMemo", "Skip Scrambled Channel: If you want to skip the paid channel, please click this option to decrease the time of scanning") + System.Environment.NewLine + System.Environment.NewLine +
                    TalviVelUtility.Utility.GetLanuageString("AdvDiseqcSettingMemo", "”>>”: After decide the count of DiSEqc, you can select the “>>” icon to setup the Satellite and LNB setting in advance");

            }
            else if (cbSource.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("CaptureDevice", "Capture Device")))
            {
                // Capture devices get one of four layouts, chosen by MainPanel flags tested in
                // this order: isUTH5x, then isHU347 or isHU370, then a device without channel
                // preview. Otherwise the grAV panel appears, with btSelectSource as a separate
                // step.
                if (InitWindow.MainPanel.isUTH5x)
                {
                    lbSelectSource.Visibility = Visibility.Visible;
                    cbSelectSource.Visibility = Visibility.Visible;
                    btInputTypeBack.Visibility = Visibility.Visible;
                    // With no enumerated device and the isMB86H5x flag, the DevInformation lookups
                    // are skipped and only the serial-digital entry is shown, relabeled HDMI. Its
                    // input change goes through the HD-Capture window in
                    // cbSelectSource_SelectionChanged.
                    if( (InitWindow.MainPanel.DevInfo.TotalDeviceCount == 0) && (InitWindow.MainPanel.isMB86H5x) )
                    {
                        itemSerialDigital.Visibility = Visibility.Visible;
                        itemSerialDigital.Content = TalviVelUtility.Utility.GetLanuageString("HDMI", "HDMI");
                    }
                    else
                    {
                        // Each input that the tuner's AnalogInfo reports as absent is collapsed.
                        // Nothing in this file makes Composite or S-Video visible again.
                        if (!InitWindow.MainPanel.DevInformation[SelectedDeviceIndex].AnalogInfo[SelectedTunerIndex].Composite)
                        {
                            itemComposite.Visibility = Visibility.Collapsed;
                        }
                        if (!InitWindow.MainPanel.DevInformation[SelectedDeviceIndex].AnalogInfo[SelectedTunerIndex].SVideo)
                        {
                            itemSVideo.Visibility = Visibility.Collapsed;
                        }
                        if (!InitWindow.MainPanel.DevInformation[SelectedDeviceIndex].AnalogInfo[SelectedTunerIndex].Ypbpr)
                        {
                            itemYPbPr.Visibility = Visibility.Collapsed;
                        }
                        if (!InitWindow.MainPanel.DevInformation[SelectedDeviceIndex].AnalogInfo[SelectedTunerIndex].SerialDigital)
                        {
                            itemSerialDigital.Visibility = Visibility.Collapsed;
                        }
                        // An HDMI capture card always shows YPbPr and the serial-digital entry,
                        // whatever AnalogInfo says, and preselects position 2. If that changes the
                        // index, WPF raises cbSelectSource_SelectionChanged, which opens the input
                        // at once.
                        if (InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].HDMICaptureCard)
                        {
                            itemYPbPr.Visibility = Visibility.Visible;
                            itemSerialDigital.Visibility = Visibility.Visible;
                            cbSelectSource.SelectedIndex = 2;
                            itemSerialDigital.Content = TalviVelUtility.Utility.GetLanuageString("HDMI", "HDMI");
                        }
                        else if (InitWindow.MainPanel.isUTH5x)
                        {
                            itemSerialDigital.Content = TalviVelUtility.Utility.GetLanuageString("HDMI", "HDMI");
                            if (!InitWindow.MainPanel.DevInformation[SelectedDeviceIndex].AnalogInfo[SelectedTunerIndex].Composite)
                            {
                                cbSelectSource.SelectedIndex = 2;
                            }
                        }
                    }
                    SelectedTunerIndex = TunerIndex[cbSource.SelectedIndex];
                }
                else if (InitWindow.MainPanel.isHU347 || InitWindow.MainPanel.isHU370)
                {
                    // These two models show the input list without filtering it by AnalogInfo.
                    lbSelectSource.Visibility = Visibility.Visible;
                    cbSelectSource.Visibility = Visibility.Visible;
                    btInputTypeBack.Visibility = Visibility.Visible;
                    SelectedTunerIndex = TunerIndex[cbSource.SelectedIndex];
                }
                else if (!InitWindow.MainPanel.isShowChannelPreview)
                {
                    // Same filtering as the isUTH5x branch, but without moving to position 2 when
                    // composite is missing.
                    lbSelectSource.Visibility = Visibility.Visible;
                    cbSelectSource.Visibility = Visibility.Visible;
                    btInputTypeBack.Visibility = Visibility.Visible;
                    if (!InitWindow.MainPanel.DevInformation[SelectedDeviceIndex].AnalogInfo[SelectedTunerIndex].Composite)
                    {
                        itemComposite.Visibility = Visibility.Collapsed;
                    }
                    if (!InitWindow.MainPanel.DevInformation[SelectedDeviceIndex].AnalogInfo[SelectedTunerIndex].SVideo)
                    {
                        itemSVideo.Visibility = Visibility.Collapsed;
                    }
                    if (!InitWindow.MainPanel.DevInformation[SelectedDeviceIndex].AnalogInfo[SelectedTunerIndex].Ypbpr)
                    {
                        itemYPbPr.Visibility = Visibility.Collapsed;
                    }
                    if (!InitWindow.MainPanel.DevInformation[SelectedDeviceIndex].AnalogInfo[SelectedTunerIndex].SerialDigital)
                    {
                        itemSerialDigital.Visibility = Visibility.Collapsed;
                    }
                    if (InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].HDMICaptureCard)
                    {
                        itemYPbPr.Visibility = Visibility.Visible;
                        itemSerialDigital.Visibility = Visibility.Visible;
                        cbSelectSource.SelectedIndex = 2;
                        itemSerialDigital.Content = TalviVelUtility.Utility.GetLanuageString("HDMI", "HDMI");
                    }
                    SelectedTunerIndex = TunerIndex[cbSource.SelectedIndex];
                }
                else
                {
                    // When channel preview is shown, the grAV panel appears first, and the input
                    // list follows only after btSelectSource_Click. Line-in devices also get
                    // btInputType.
                    grAV.Visibility = Visibility.Visible;
                    btInputTypeBack.Visibility = Visibility.Visible;
                    if (InitWindow.MainPanel.isLineInDeivce)
                    {
                        btInputType.Visibility = Visibility.Visible;
                    }
                    btSelectSource.Visibility = Visibility.Visible;
                    SelectedTunerIndex = TunerIndex[cbSource.SelectedIndex];
                }
            }
        }

        #region =================================Capture setting page===========================================

        /// <summary>
        /// Second step of the capture page for the grAV layout. It hides the panel and its buttons
        /// and shows the input list, with btStandardBack to return. The list is filtered by the
        /// same rules as in btSource_Click, except that no missing-composite move to position 2 is
        /// applied. It relies on SelectedDeviceIndex and SelectedTunerIndex as set by the earlier
        /// click.
        /// </summary>
        private void btSelectSource_Click(object sender, RoutedEventArgs e)
        {
            btSelectSource.Visibility = Visibility.Hidden;
            grAV.Visibility = Visibility.Hidden;
            btInputTypeBack.Visibility = Visibility.Hidden;
            if (InitWindow.MainPanel.isLineInDeivce)
            {
                btInputType.Visibility = Visibility.Hidden;
            }
            lbSelectSource.Visibility = Visibility.Visible;
            cbSelectSource.Visibility = Visibility.Visible;
            btStandardBack.Visibility = Visibility.Visible;
            // No enumerated device with isMB86H5x: skip the DevInformation lookups and show only
            // the HDMI entry.
            if( (InitWindow.MainPanel.DevInfo.TotalDeviceCount == 0) && (InitWindow.MainPanel.isMB86H5x))
            {
                itemSerialDigital.Visibility = Visibility.Visible;
                itemSerialDigital.Content = TalviVelUtility.Utility.GetLanuageString("HDMI", "HDMI");
            }
            else
            {
                if (!InitWindow.MainPanel.DevInformation[SelectedDeviceIndex].AnalogInfo[SelectedTunerIndex].Composite)
                {
                    itemComposite.Visibility = Visibility.Collapsed;
                }
                if (!InitWindow.MainPanel.DevInformation[SelectedDeviceIndex].AnalogInfo[SelectedTunerIndex].SVideo)
                {
                    itemSVideo.Visibility = Visibility.Collapsed;
                }
                if (!InitWindow.MainPanel.DevInformation[SelectedDeviceIndex].AnalogInfo[SelectedTunerIndex].Ypbpr)
                {
                    itemYPbPr.Visibility = Visibility.Collapsed;
                }
                if (!InitWindow.MainPanel.DevInformation[SelectedDeviceIndex].AnalogInfo[SelectedTunerIndex].SerialDigital)
                {
                    itemSerialDigital.Visibility = Visibility.Collapsed;
                }
                // As on the first page, an HDMI capture card overrides the AnalogInfo filtering
                // for YPbPr and the serial-digital entry.
                if (InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].HDMICaptureCard)
                {
                    itemYPbPr.Visibility = Visibility.Visible;
                    itemSerialDigital.Visibility = Visibility.Visible;
                    cbSelectSource.SelectedIndex = 2;
                    itemSerialDigital.Content = TalviVelUtility.Utility.GetLanuageString("HDMI", "HDMI");
                }
                else if (InitWindow.MainPanel.isUTH5x)
                {
                    itemSerialDigital.Content = TalviVelUtility.Utility.GetLanuageString("HDMI", "HDMI");
                }
            }
        }

        /// <summary>
        /// Undoes btSelectSource_Click by restoring the grAV panel and hiding the input list.
        /// SelectedTunerIndex is recomputed from the current source position, giving the same value
        /// btSource_Click set unless the source selection has changed since.
        /// </summary>
        private void btStandardBack_Click(object sender, RoutedEventArgs e)
        {
            grAV.Visibility = Visibility.Visible;
            btInputTypeBack.Visibility = Visibility.Visible;
            if (InitWindow.MainPanel.isLineInDeivce)
            {
                btInputType.Visibility = Visibility.Visible;
            }
            btSelectSource.Visibility = Visibility.Visible;
            btStandardBack.Visibility = Visibility.Hidden;
            lbSelectSource.Visibility = Visibility.Hidden;
            cbSelectSource.Visibility = Visibility.Hidden;
            SelectedTunerIndex = TunerIndex[cbSource.SelectedIndex];
        }
        #endregion 

        /// <summary>
        /// Applies the chosen input as soon as the selection changes, including changes made from
        /// code, such as SelectedIndex = 2 in the handlers above. There are three paths. With no
        /// enumerated device and isMB86H5x, the index is sent to an external window. An HDMI
        /// capture card always opens through Open_YPbPr. Every other device maps the list position
        /// to an input.
        /// </summary>
        private void cbSelectSource_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if( (InitWindow.MainPanel.DevInfo.TotalDeviceCount == 0) && (InitWindow.MainPanel.isMB86H5x) )
            {
                // FindWindow is given no class name and the window title HD-Capture; 0 means no
                // window was found.
                int hWnd = TalviVelUtility.Utility.FindWindow(null, "HD-Capture");
                // The loop polls once a second for up to ten seconds, and nothing is sent when
                // the window does not appear. DoEvents keeps this window's message queue pumping
                // while it waits.
                for (int wait = 0; hWnd == 0 && wait < 10; wait++)
                {
                    System.Windows.Forms.Application.DoEvents();
                    Thread.Sleep(1000);
                    hWnd = TalviVelUtility.Utility.FindWindow(null, "HD-Capture");
                }
                if (hWnd != 0)
                {
                    // The selected list position goes out as the first message parameter with 0 as
                    // the second, so position 3 sends 3.
                    TalviVelUtility.Utility.SendMessage(hWnd, 1690, cbSelectSource.SelectedIndex, 0);
                }
            }
            else if (InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].HDMICaptureCard)
            {
                // Position 3 opens with a second argument of 1 and every other position with 0, so
                // positions 0 to 2 all open the same way.
                switch (cbSelectSource.SelectedIndex)
                {
                    case 3:
                        InitWindow.MainPanel.Open_YPbPr(0, 1);
                        break;
                    default:
                        InitWindow.MainPanel.Open_YPbPr(0, 0);
                        break;
                }
            }
            else
            {
                switch (cbSelectSource.SelectedIndex)
                {
                    // default shares case 0, so any position outside 0 to 3 opens composite,
                    // including -1 when nothing is selected.
                    default:
                    case 0:                                    //Composite 
                        InitWindow.MainPanel.Open_Composite(0, 0);
                        break;
                    case 1:                                    //S-Video 
                        InitWindow.MainPanel.Open_SVideo(0, 0);
                        break;
                    case 2:                                    //YPbPr
                        InitWindow.MainPanel.Open_YPbPr(0, 0);
                        break;
                    case 3:                                    //HDMI
                        InitWindow.MainPanel.Open_SerialDigital(0, 0);
                        break;
                }
            }
        }

        /// <summary>
        /// Reacts to a country pick. Each source branch, matched by the same Contains tests as
        /// btSource_Click, stores the country code and decides whether btDefaultTable is shown. A
        /// selection of -1, which occurs when the list is cleared in btSource_Click, is ignored.
        /// </summary>
        private void cbCountry_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbCountry.SelectedIndex != -1)
            {
                if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Analog", "Analog")))
                {
                    // The country code and codepage are updated only when the registry key exists;
                    // the default-table check below runs either way.
                    Microsoft.Win32.RegistryKey myKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (myKey != null)
                    {
                        TalviVel.GetIniFile iniCountryCode1 = new TalviVel.GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Country.ini");                        
                        // GetIntValue receives the selected item text, the key ACountryCode and a
                        // fallback of 1.
                        int Country = iniCountryCode1.GetIntValue(cbCountry.Items[cbCountry.SelectedIndex].ToString(), "ACountryCode", 1);                        
                        iniCountryCode1.Dispose();

                        // The registry and MainPanel.CountryCode get the same value, and only then
                        // is SaveCodepage called.
                        myKey.SetValue("CountryCode", Country);
                        InitWindow.MainPanel.CountryCode = Country;
                        InitWindow.MainPanel.SaveCodepage();
                    }
                    // The table folder follows the input type chosen on the analog input page. For
                    // example, Antenna with country value X checks
                    // StartupPath\ChannelTable\Antenna\X\Default.tbl. An input type matching
                    // neither label leaves btDefaultTable as it was.
                    if (cbInputType.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Antenna", "Antenna")))
                    {
                        if (System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + "\\ChannelTable\\Antenna\\" + cbCountry.SelectedValue.ToString() + "\\Default.tbl"))
                        {
                            btDefaultTable.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            btDefaultTable.Visibility = Visibility.Hidden;
                        }
                    }
                    else if (cbInputType.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Cable", "Cable")))
                    {
                        if (System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + "\\ChannelTable\\Cable\\" + cbCountry.SelectedValue.ToString() + "\\Default.tbl"))
                        {
                            btDefaultTable.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            btDefaultTable.Visibility = Visibility.Hidden;
                        }
                    }
                }
                else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Digital", "Digital")))
                {
                    Microsoft.Win32.RegistryKey myKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (myKey != null)
                    {
                        TalviVel.GetIniFile iniCountryCode1 = new TalviVel.GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Country.ini");
                        // Unlike the other branches, iniCountryCode1 stays open here because DItem
                        // is read from it further down; it is disposed only after that read.
                        int Country = iniCountryCode1.GetIntValue(cbCountry.Items[cbCountry.SelectedIndex].ToString(), "ACountryCode", 1);

                        // The region list is rebuilt only while btCityBack is enabled. For JP it
                        // becomes a fixed list of 48 Japanese region names with the first
                        // selected, and the scan button gives way to btInputCountry. Any other
                        // code restores the scan button.
                        if (btCityBack.IsEnabled)
                        {
                            if (Country == (int)TalviVelUtility.TImportDLL.LANGUAGE_CODE.JP)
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
                                btScanNow.Visibility = Visibility.Hidden;
                                btInputCountry.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                btScanNow.Visibility = Visibility.Visible;
                                btInputCountry.Visibility = Visibility.Hidden;
                            }
                        }
                        Microsoft.Win32.RegistryKey myKey2 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                        if (myKey2 != null)
                        {
                            // DItem gives the country's digital standard, or DVBT_8M when it is
                            // absent, and the value is saved as DigitalType. Only ISDBT_B and
                            // DMBTH then change the selected device's dSourceType; every other
                            // value leaves it untouched.
                            string DigitalType = iniCountryCode1.GetStrValue(cbCountry.Items[cbCountry.SelectedIndex].ToString(), "DItem", "DVBT_8M");                            
                            string DeviceDigitalType = Convert.ToString(myKey2.GetValue("DigitalType", "DVBT_8M"));
                            myKey2.SetValue("DigitalType", DigitalType);
                            // For ISDBT_B the new type depends on the device. 1Seq devices get one
                            // of two 1Seq types, picked by a second DeviceIs flag, and all other
                            // devices get DVBT. bNeedRestart is set only when the type actually
                            // changes, so a device already on DVBT does not raise it. This handler
                            // only ever sets the flag to true.
                            if (DigitalType == "ISDBT_B")
                            {
                                if (InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].is1Seq)
                                {
                                    if (InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].IsRealtek)
                                    {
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
                                    if (InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].dSourceType != PanelForm.DigitalSourceType.DVBT)
                                    {
                                        bNeedRestart = true;
                                    }
                                    InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].dSourceType = PanelForm.DigitalSourceType.DVBT;
                                }
                            }
                            else if (DigitalType == "DMBTH")
                            {
                                // DMBTH applies to any device, with the same change test before
                                // bNeedRestart is set.
                                if (InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].dSourceType != PanelForm.DigitalSourceType.DMB_TH)
                                {
                                    bNeedRestart = true;
                                }
                                InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].dSourceType = PanelForm.DigitalSourceType.DMB_TH;
                            }                            
                        }
                        iniCountryCode1.Dispose();

                        // myKey from the start of this branch is used here, while the standard was
                        // written through myKey2; both open the same key path.
                        myKey.SetValue("CountryCode", Country);
                        InitWindow.MainPanel.CountryCode = Country;
                        InitWindow.MainPanel.SaveCodepage();
                        
                        // Called last, after CountryCode, DigitalType and dSourceType have all
                        // been updated.
                        InitWindow.MainPanel.SwitchDMBMode();
                    }
                    // The digital table check runs even when the registry key is missing.
                    if (System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + "\\ChannelTable\\Digital\\" + cbCountry.SelectedValue.ToString() + "\\Default.tbl"))
                    {
                        btDefaultTable.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        btDefaultTable.Visibility = Visibility.Hidden;
                    }
                }
                else if (cbSource.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("FM", "FM")))
                {
                    Microsoft.Win32.RegistryKey myKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (myKey != null)
                    {
                        TalviVel.GetIniFile iniCountryCode1 = new TalviVel.GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Country.ini");
                        int Country = iniCountryCode1.GetIntValue(cbCountry.Items[cbCountry.SelectedIndex].ToString(), "ACountryCode", 1);
                        iniCountryCode1.Dispose();

                        myKey.SetValue("CountryCode", Country);
                        InitWindow.MainPanel.CountryCode = Country;
                        InitWindow.MainPanel.SaveCodepage();
                    }
                    // FM always offers the default table, without checking for a file.
                    btDefaultTable.Visibility = Visibility.Visible;
                }
                else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(TalviVelUtility.Utility.GetLanuageString("ATSC", "ATSC")))
                {
                    // ATSC stores no country code; only the table file under ChannelTable\ATSC
                    // decides whether the button is shown.
                    if (File.Exists(System.Windows.Forms.Application.StartupPath + "\\ChannelTable\\ATSC\\" + cbCountry.SelectedValue.ToString() + "\\Default.tbl"))
                    {
                        btDefaultTable.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        btDefaultTable.Visibility = Visibility.Hidden;
                    }
                }
                else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(TalviVelUtility.Utility.GetLanuageString("DVBC", "DVB-C")))
                {
                    // DVB-C stores the country code the same way as the analog branch and looks
                    // for the table under ChannelTable\DVBC.
                    Microsoft.Win32.RegistryKey myKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (myKey != null)
                    {
                        TalviVel.GetIniFile iniCountryCode1 = new TalviVel.GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Country.ini");

                        int Country = iniCountryCode1.GetIntValue(cbCountry.Items[cbCountry.SelectedIndex].ToString(), "ACountryCode", 1);
                        iniCountryCode1.Dispose();

                        myKey.SetValue("CountryCode", Country);
                        InitWindow.MainPanel.CountryCode = Country;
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

    }
}
