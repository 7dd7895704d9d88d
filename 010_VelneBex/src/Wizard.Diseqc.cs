/*
 * Runs the satellite (DiSEqC) page of the setup wizard, fills the country, satellite and device
 * lists, and runs the analog channel scan. Settings for each satellite slot live under the
 * current-user registry key InitWindow.RegKey. Their value names join the device index, the tuner
 * index, a field name and the slot number. ShowDiseqcSetting loads one slot into the edit panel,
 * and btDiseqcOK_Click writes it back to the registry and to the LowOscillator, HighOscillator and
 * LNBSwitch arrays. CheckA_timer_Tick starts AScanThread on a worker thread once the tuner's
 * analog object exists; the thread sends its UI updates through the Dispatcher and saves the
 * results to a channel table file. The timer, the worker thread and the UI share scanch,
 * scandcount, isScan and isFinishThread.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;


using Microsoft.Win32;     //add for reg
using DirectShowLib;
using System.Windows.Interop;
using System.Diagnostics;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using DeviceInfo;
using System.Windows.Threading;
using ChannelConfig;
using KW.TVSDK.AnalogTV;
using TalviVel;
using TalviVelUtility;

namespace VelneBex
{
    /// <summary>
    /// Interaction logic for Wizard.xaml
    /// </summary>
    public partial class Wizard : Window
    {
        #region "Diseqc"
        /// <summary>
        /// Saves the slot chosen by DiseqcIndex, which one of the four satellite buttons set before
        /// the panel opened. It then returns the wizard to the satellite list.
        /// </summary>
        private void btDiseqcOK_Click(object sender, RoutedEventArgs e)
        {
            // All three fields are parsed before anything is written, so a bad value in any one of
            // them stores none of the slot's settings.
            int lowValue, highValue, switchValue;
            if (!int.TryParse(tbLowOscillator.Text, out lowValue) ||
                !int.TryParse(tbHighOscillator.Text, out highValue) ||
                !int.TryParse(tbLNBSwitch.Text, out switchValue))
            {
                // Non-numeric input saves nothing and leaves the panel open for correction.
                return;
            }
            // OpenSubKey returns null when the key does not exist. In that case nothing is stored
            // and no label changes, but the panel is still closed below.
            RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (key != null)
            {
                // Value names follow the pattern device + tuner + field + slot. For example,
                // device 0, tuner 1 and slot 2 give "01SatelliteName2". ShowDiseqcSetting reads
                // the same names.
                key.SetValue(SelectedDeviceIndex.ToString() +
                            SelectedTunerIndex.ToString() +
                            "SatelliteName" + DiseqcIndex.ToString(), cbSatelliteName.SelectedValue);


                // The arrays are zero-based while DiseqcIndex starts at 1. The text was already
                // checked to be numeric above.
                LowOscillator[DiseqcIndex - 1] = lowValue;
                // A high oscillator of -1 is not stored as such. The slot takes the low oscillator
                // value for both bands.
                if (highValue == -1)
                {
                    HighOscillator[DiseqcIndex - 1] = LowOscillator[DiseqcIndex - 1];
                }
                else
                {
                    HighOscillator[DiseqcIndex - 1] = highValue;
                }

                LNBSwitch[DiseqcIndex - 1] = switchValue;

                // The registry gets the array values, not the raw text, so a high value of -1 is
                // saved as the low value.
                key.SetValue(SelectedDeviceIndex.ToString() +
                           SelectedTunerIndex.ToString() +
                            "LowOscillator" + DiseqcIndex.ToString(), LowOscillator[DiseqcIndex - 1]);
                key.SetValue(SelectedDeviceIndex.ToString() +
                            SelectedTunerIndex.ToString() +
                            "HighOscillator" + DiseqcIndex.ToString(), HighOscillator[DiseqcIndex - 1]);
                key.SetValue(SelectedDeviceIndex.ToString() +
                        SelectedTunerIndex.ToString() +
                        "LNBSwitch" + DiseqcIndex.ToString(), LNBSwitch[DiseqcIndex - 1]);

                // The LNB type is kept as the combo box index, and ShowDiseqcSetting restores it
                // by setting SelectedIndex to that number.
                key.SetValue(SelectedDeviceIndex.ToString() +
                        SelectedTunerIndex.ToString() +
                        "LNBType" + DiseqcIndex.ToString(), cbSelectLNB.SelectedIndex);

                // The slot's check box shows the slot number and the chosen satellite, for example
                // "2: " plus the name. A DiseqcIndex outside 1 to 4 updates no label.
                switch (DiseqcIndex)
                {
                    case 1:
                        cbFirstSatellite.Content = "1: " + cbSatelliteName.SelectedValue;
                        break;
                    case 2:
                        cbSecondSatellite.Content = "2: " + cbSatelliteName.SelectedValue;
                        break;
                    case 3:
                        cbThirdSatellite.Content = "3: " + cbSatelliteName.SelectedValue;
                        break;
                    case 4:
                        cbFourthSatellite.Content = "4: " + cbSatelliteName.SelectedValue;
                        break;
                }
            }
            // Runs whether or not the registry key opened, so the user always returns to the list
            // view.
            HideDiseqcSetting();
        }

        /// <summary>
        /// Fills the oscillator and switch boxes with defaults for the chosen LNB type. This
        /// overwrites whatever the boxes held before. ShowDiseqcSetting relies on that and loads
        /// saved values only after calling this handler.
        /// </summary>
        private void cbSelectLNB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only Universal leaves the switch and high oscillator boxes editable. The other types
            // disable both boxes and put "-1" in the switch box.
            switch (cbSelectLNB.SelectedIndex)
            {
                case 0: //Universal
                    tbLowOscillator.IsEnabled = true;
                    tbLowOscillator.Text = "9750";
                    tbLNBSwitch.IsEnabled = true;
                    tbLNBSwitch.Text = "11700";
                    tbHighOscillator.IsEnabled = true;
                    tbHighOscillator.Text = "10600";
                    break;
                case 1://Standard-C
                    tbLowOscillator.IsEnabled = true;
                    tbLowOscillator.Text = "10750";
                    tbLNBSwitch.IsEnabled = false;
                    tbLNBSwitch.Text = "-1";
                    tbHighOscillator.IsEnabled = false;
                    tbHighOscillator.Text = "10750";
                    break;
                case 2://Extedned-C
                    tbLowOscillator.IsEnabled = true;
                    tbLowOscillator.Text = "5150";
                    tbLNBSwitch.IsEnabled = false;
                    tbLNBSwitch.Text = "-1";
                    tbHighOscillator.IsEnabled = false;
                    tbHighOscillator.Text = "5150";
                    break;
                case 3:
                    tbLowOscillator.IsEnabled = true;
                    tbLowOscillator.Text = "5150";
                    tbLNBSwitch.IsEnabled = false;
                    tbLNBSwitch.Text = "-1";
                    tbHighOscillator.IsEnabled = false;
                    tbHighOscillator.Text = "5750";
                    break;
            }
        }

        /// <summary>
        /// Stores the chosen satellite count and shows that many slot rows. The registry value is
        /// the zero-based index, so 0 means one satellite and 3 means four.
        /// </summary>
        private void cbDiseqc_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (key != null)
            {
                key.SetValue(SelectedDeviceIndex.ToString() +
                            SelectedTunerIndex.ToString() +
                            "DiseqcCount", cbDiseqc.SelectedIndex);
            }
            // The index is also kept in cbDiseqcIndex for use elsewhere in the wizard.
            cbDiseqcIndex = cbDiseqc.SelectedIndex;
            // Index n shows and checks the first n+1 slot rows and their ">>" buttons. It hides
            // and unchecks the rest, so a hidden slot never stays checked. An index outside 0 to
            // 3, such as -1, changes no rows.
            switch (cbDiseqc.SelectedIndex)
            {
                case 0:
                    cbFirstSatellite.Visibility = Visibility.Visible;
                    cbFirstSatellite.IsChecked = true;
                    btFirstSatellite.Visibility = Visibility.Visible;
                    cbSecondSatellite.Visibility = Visibility.Hidden;
                    cbSecondSatellite.IsChecked = false;
                    btSecondSatellite.Visibility = Visibility.Hidden;
                    cbThirdSatellite.Visibility = Visibility.Hidden;
                    cbThirdSatellite.IsChecked = false;
                    btThirdSatellite.Visibility = Visibility.Hidden;
                    cbFourthSatellite.Visibility = Visibility.Hidden;
                    cbFourthSatellite.IsChecked = false;
                    btFourthSatellite.Visibility = Visibility.Hidden;

                    break;
                case 1:
                    cbFirstSatellite.Visibility = Visibility.Visible;
                    cbFirstSatellite.IsChecked = true;
                    btFirstSatellite.Visibility = Visibility.Visible;
                    cbSecondSatellite.Visibility = Visibility.Visible;
                    cbSecondSatellite.IsChecked = true;
                    btSecondSatellite.Visibility = Visibility.Visible;
                    cbThirdSatellite.Visibility = Visibility.Hidden;
                    cbThirdSatellite.IsChecked = false;
                    btThirdSatellite.Visibility = Visibility.Hidden;
                    cbFourthSatellite.Visibility = Visibility.Hidden;
                    cbFourthSatellite.IsChecked = false;
                    btFourthSatellite.Visibility = Visibility.Hidden;

                    break;
                case 2:
                    cbFirstSatellite.Visibility = Visibility.Visible;
                    cbFirstSatellite.IsChecked = true;
                    btFirstSatellite.Visibility = Visibility.Visible;
                    cbSecondSatellite.Visibility = Visibility.Visible;
                    cbSecondSatellite.IsChecked = true;
                    btSecondSatellite.Visibility = Visibility.Visible;
                    cbThirdSatellite.Visibility = Visibility.Visible;
                    cbThirdSatellite.IsChecked = true;
                    btThirdSatellite.Visibility = Visibility.Visible;
                    cbFourthSatellite.Visibility = Visibility.Hidden;
                    cbFourthSatellite.IsChecked = false;
                    btFourthSatellite.Visibility = Visibility.Hidden;

                    break;
                case 3:
                    cbFirstSatellite.Visibility = Visibility.Visible;
                    cbFirstSatellite.IsChecked = true;
                    btFirstSatellite.Visibility = Visibility.Visible;
                    cbSecondSatellite.Visibility = Visibility.Visible;
                    cbSecondSatellite.IsChecked = true;
                    btSecondSatellite.Visibility = Visibility.Visible;
                    cbThirdSatellite.Visibility = Visibility.Visible;
                    cbThirdSatellite.IsChecked = true;
                    btThirdSatellite.Visibility = Visibility.Visible;
                    cbFourthSatellite.Visibility = Visibility.Visible;
                    cbFourthSatellite.IsChecked = true;
                    btFourthSatellite.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Each satellite button sets the one-based slot before opening the panel.
        /// ShowDiseqcSetting reads this slot's values and btDiseqcOK_Click saves them under the
        /// same number.
        /// </summary>
        private void btFourthSatellite_Click(object sender, RoutedEventArgs e)
        {
            DiseqcIndex = 4;
            ShowDiseqcSetting();
        }

        private void btThirdSatellite_Click(object sender, RoutedEventArgs e)
        {
            DiseqcIndex = 3;
            ShowDiseqcSetting();
        }

        private void btSecondSatellite_Click(object sender, RoutedEventArgs e)
        {
            DiseqcIndex = 2;
            ShowDiseqcSetting();
        }

        private void btFirstSatellite_Click(object sender, RoutedEventArgs e)
        {
            DiseqcIndex = 1;
            ShowDiseqcSetting();
        }

        /// <summary>
        /// Swaps the satellite list view for the edit panel and loads the current slot's saved
        /// values from the registry.
        /// </summary>
        private void ShowDiseqcSetting()
        {
            grDiseqc.Visibility = Visibility.Visible;
            grDiseqclist.Visibility = Visibility.Hidden;
            cbSkipScramble.Visibility = Visibility.Hidden;
            btScanNow.Visibility = Visibility.Hidden;
            btCountryBack.Visibility = Visibility.Hidden;
            // Clearing the selection first lets the search below tell a matched saved name from no
            // match.
            cbSatelliteName.SelectedIndex = -1;

            try
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (key != null)
                {
                    // A missing value comes back as null, and Convert.ToString turns that into an
                    // empty string. That matches no item, so the fallback below picks the first
                    // satellite.
                    string tmpstr = Convert.ToString(key.GetValue(SelectedDeviceIndex.ToString() +
                                SelectedTunerIndex.ToString() +
                                "SatelliteName" + DiseqcIndex.ToString()));
                    for (int i = 0; i < cbSatelliteName.Items.Count; i++)
                    {
                        if (tmpstr == cbSatelliteName.Items[i].ToString())
                        {
                            cbSatelliteName.SelectedIndex = i;
                            break;
                        }
                    }
                    // Falls back to the first satellite when the saved name is not in the list.
                    // The list is filled by GetSatelliteList.
                    if (cbSatelliteName.Items.Count > 0 && cbSatelliteName.SelectedIndex < 0)
                        cbSatelliteName.SelectedIndex = 0;

                    // A missing LNB type defaults to index 0, which is Universal.
                    cbSelectLNB.SelectedIndex = Convert.ToInt32(key.GetValue(SelectedDeviceIndex.ToString() +
                                SelectedTunerIndex.ToString() +
                                "LNBType" + DiseqcIndex.ToString(), 0));
                    // The handler is called directly because setting SelectedIndex raises
                    // SelectionChanged only when the index actually changes. The direct call makes
                    // sure the defaults and enabled states match the type before the saved values
                    // overwrite the text.
                    cbSelectLNB_SelectionChanged(null, null);
                    // Saved values replace the defaults the handler just set. Missing values fall
                    // back to 9750, 11700 and 10600, the same numbers the Universal case uses.
                    tbLowOscillator.Text = Convert.ToString(key.GetValue(SelectedDeviceIndex.ToString() +
                                SelectedTunerIndex.ToString() +
                                "LowOscillator" + DiseqcIndex.ToString(), "9750"));
                    tbLNBSwitch.Text = Convert.ToString(key.GetValue(SelectedDeviceIndex.ToString() +
                                SelectedTunerIndex.ToString() +
                                "LNBSwitch" + DiseqcIndex.ToString(), "11700"));
                    tbHighOscillator.Text = Convert.ToString(key.GetValue(SelectedDeviceIndex.ToString() +
                                SelectedTunerIndex.ToString() +
                                "HighOscillator" + DiseqcIndex.ToString(), "10600"));
                    // The help text comes from the language resources, and the English text is
                    // used when a key is missing.
                    tbMemo.Text = Utility.GetLanuageString("SelectSatellteMemo", "Please select satellite: You have to choose one among the many satellites in the list.Like: Hot brid, Nileast, Amos, etc…") + Environment.NewLine + Environment.NewLine +
                        Utility.GetLanuageString("SelectLNBmemo", "Select LNB: You have to choose the LNB type. If you choose a wrong type, the tuning process will fail, the common choice for most user is: Universal. Please confirm the related information with your satellite provider");
                }
            }
            catch (Exception err)
            {
                // Any registry or conversion error is logged. The panel stays open with whatever
                // values it had loaded so far.
                InitWindow.MainPanel.WriteErrorMessage("GetSatelliteList error:" + err.Message);
            }
        }

        /// <summary>
        /// Undoes ShowDiseqcSetting's panel swap and restores the help text for the satellite list.
        /// </summary>
        private void HideDiseqcSetting()
        {
            grDiseqc.Visibility = Visibility.Hidden;
            grDiseqclist.Visibility = Visibility.Visible;
            cbSkipScramble.Visibility = Visibility.Visible;
            btScanNow.Visibility = Visibility.Visible;
            btCountryBack.Visibility = Visibility.Visible;
            tbMemo.Text = Utility.GetLanuageString("DiseqcCountMemo", "Count of DiSEqc: Please select the count of DiSEqc you use")
                + Environment.NewLine + Environment.NewLine +
                Utility.GetLanuageString("SkipScrambleMemo", "Skip Scrambled Channel: If you want to skip the paid channel, please click this option to decrease the time of scanning")
                + Environment.NewLine + Environment.NewLine +
                Utility.GetLanuageString("AdvDiseqcSettingMemo", "”>>”: After decide the count of DiSEqc, you can select the “>>” icon to setup the Satellite and LNB setting in advance");
        }
        #endregion

        #region "GetCountry"
        /// <summary>
        /// Country.ini is read section by section. Each section gives a count in ACount and names
        /// in keys C1, C2 and so on. Each name is also a section of its own that holds
        /// ACountryCode.
        /// </summary>
        private void GetAnalogCountryList()
        {
            GetIniFile Inifile = new GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Country.ini");
            string[] Sections = Inifile.GetAllSection();
            // Items are added across all sections, so this running counter, not the loop variable
            // i, is the combo box index of the item just added.
            int indexOfValue = -1;
            bool isSelect = false;

            foreach (string Section in Sections)
            {
                int iAnalogCount = Inifile.GetIntValue(Section, "ACount", 0);
                for (int i = 1; i <= iAnalogCount; i++)
                {
                    string countryName = Inifile.GetStrValue(Section, "C" + Convert.ToString(i), String.Empty);
                    cbCountry.Items.Add(countryName);
                    indexOfValue++;
                    // Only the first country whose code passes CheckCountryCode is selected. After
                    // that, isSelect skips the code checks.
                    if (!isSelect)
                    {
                        try
                        {
                            // A code that does not convert to an int throws. The error is logged
                            // and that country is still left in the list unselected.
                            if (CheckCountryCode(Convert.ToInt32(Inifile.GetStrValue(countryName, "ACountryCode", String.Empty))))
                            {
                                cbCountry.SelectedIndex = indexOfValue;
                                isSelect = true;
                            }
                        }
                        catch (Exception errmsg)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("GetAnalogCountryList error:" + errmsg.Message);
                        }
                    }
                }

            }
            // When the file gave no countries, the selection and the scan button are left as they
            // were.
            Inifile.Dispose();
            if (cbCountry.Items.Count > 0)
            {
                // When no code matched, the first country is selected so a scan can start at once.
                if (cbCountry.SelectedIndex < 0)
                    cbCountry.SelectedIndex = 0;
                btScanNow.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Uses the digital entries (DCount and keys D1, D2 and so on) but still reads each
        /// country's ACountryCode. Unlike the analog and FM lists there is no isSelect flag, so
        /// each matching country replaces the selection and the last match wins.
        /// </summary>
        private void GetDigitalCountryList()
        {
            GetIniFile Inifile = new GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Country.ini");
            string[] Sections = Inifile.GetAllSection();
            int indexOfValue = -1;


            foreach (string Section in Sections)
            {
                int iDigitalCount = Inifile.GetIntValue(Section, "DCount", 0);
                for (int i = 1; i <= iDigitalCount; i++)
                {
                    string countryName = Inifile.GetStrValue(Section, "D" + Convert.ToString(i), String.Empty);
                    cbCountry.Items.Add(countryName);
                    indexOfValue++;
                    try
                    {
                        if (CheckCountryCode(Convert.ToInt32(Inifile.GetStrValue(countryName, "ACountryCode", String.Empty))))
                        {
                            cbCountry.SelectedIndex = indexOfValue;
                        }
                    }
                    catch (Exception errmsg)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("GetDigitalCountryList error:" + errmsg.Message);
                    }

                }
            }
            Inifile.Dispose();
            if (cbCountry.Items.Count > 0)
            {
                if (cbCountry.SelectedIndex < 0)
                    cbCountry.SelectedIndex = 0;
                btScanNow.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Fills the satellite list from the DVBS section: Count entries under keys C1, C2 and so
        /// on. No item is selected here; ShowDiseqcSetting picks one when a slot is opened.
        /// </summary>
        private void GetSatelliteList()
        {
            GetIniFile Inifile = new GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Country.ini");
            int iSatCount = Inifile.GetIntValue("DVBS", "Count", 0);
            for (int i = 1; i <= iSatCount; i++)
            {
                string satName = Inifile.GetStrValue("DVBS", "C" + Convert.ToString(i), String.Empty);
                cbSatelliteName.Items.Add(satName);
            }
            Inifile.Dispose();

        }

        /// <summary>
        /// Builds the FM country list from the same digital entries (DCount and keys D1, D2 and so
        /// on) as GetDigitalCountryList, but like the analog list it keeps the first matching
        /// country.
        /// </summary>
        private void GetFMCountryList()
        {
            GetIniFile Inifile = new GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Country.ini");
            string[] Sections = Inifile.GetAllSection();
            int indexOfValue = -1;
            bool isSelect = false;

            foreach (string Section in Sections)
            {
                int iDigitalCount = Inifile.GetIntValue(Section, "DCount", 0);
                for (int i = 1; i <= iDigitalCount; i++)
                {
                    string countryName = Inifile.GetStrValue(Section, "D" + Convert.ToString(i), String.Empty);
                    cbCountry.Items.Add(countryName);
                    indexOfValue++;
                    if (!isSelect)
                    {
                        try
                        {
                            if (CheckCountryCode(Convert.ToInt32(Inifile.GetStrValue(countryName, "ACountryCode", String.Empty))))
                            {
                                cbCountry.SelectedIndex = indexOfValue;
                                isSelect = true;
                            }
                        }
                        catch (Exception errmsg)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("GetFMCountryList error:" + errmsg.Message);
                        }
                    }
                }

            }
            Inifile.Dispose();
            if (cbCountry.Items.Count > 0)
            {
                if (cbCountry.SelectedIndex < 0)
                    cbCountry.SelectedIndex = 0;
                btScanNow.Visibility = Visibility.Visible;
            }
        }
        #endregion

        #region "device"
        /// <summary>
        /// A new device hides every later step of the wizard, including source, input type,
        /// country, scan controls and results. The user must go through those steps again.
        /// </summary>
        private void cbDevice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cbSource.Visibility = Visibility.Hidden;
            lbSource.Visibility = Visibility.Hidden;
            btSource.Visibility = Visibility.Hidden;
            cbInputType.Visibility = Visibility.Hidden;
            lbInputType.Visibility = Visibility.Hidden;
            btInputType.Visibility = Visibility.Hidden;
            cbCountry.Visibility = Visibility.Hidden;
            lbCountry.Visibility = Visibility.Hidden;
            btScanNow.Visibility = Visibility.Hidden;
            cbSpacing.Visibility = Visibility.Hidden;
            btDefaultTable.Visibility = Visibility.Hidden;
            pbScan.Visibility = Visibility.Hidden;
            lbScanTime.Visibility = Visibility.Hidden;
            tbScanResult.Visibility = Visibility.Hidden;
            cbSymbolRate.Visibility = Visibility.Hidden;
            lbSymbolRate.Visibility = Visibility.Hidden;
            // Tuner numbers belong to a device, so the tuner resets to the first one.
            SelectedTunerIndex = 0;
        }

        /// <summary>
        /// Rebuilds the device list with one entry per device that DevInfo reports. List positions
        /// match the indexes used into DevInformation and DeviceNow.
        /// </summary>
        private void getDevicelist()
        {
            cbDevice.Items.Clear();

            for (int i = 0; i < InitWindow.MainPanel.DevInfo.TotalDeviceCount; i++)
            {
                // In game mode the generic name "HD Capture Device" replaces the real name when
                // isUTH5x or isHSUsbmode is set.
                if (InitWindow.MainPanel.isGameMode)
                {
                    if (InitWindow.MainPanel.isUTH5x)
                    {
                        cbDevice.Items.Add("HD Capture Device");
                    }
                    else
                    {
                        if (InitWindow.MainPanel.isHSUsbmode)
                            cbDevice.Items.Add("HD Capture Device");
                        else
                            cbDevice.Items.Add(InitWindow.MainPanel.DevInformation[i].DevName);
                    }
                }
                else
                    cbDevice.Items.Add(InitWindow.MainPanel.DevInformation[i].DevName);
            }
            // With no devices found and isMB86H5x set, a single generic entry is added so the list
            // is not empty.
            if (InitWindow.MainPanel.DevInfo.TotalDeviceCount == 0 && InitWindow.MainPanel.isMB86H5x)
            {
                cbDevice.Items.Add("HD Capture Device");
            }
            // Clear() drops the selection, so after a rebuild the first device is selected
            // whenever there is at least one.
            if (cbDevice.SelectedIndex == -1 && cbDevice.Items.Count > 0) cbDevice.SelectedIndex = 0;
        }
        #endregion

        #region "AScan"
        /// <summary>
        /// Runs on the worker thread started by CheckA_timer_Tick. It tunes each frequency in
        /// iAfreqtable, starting from scanch, and records the result in aInfo at the same index.
        /// </summary>
        private void AScanThread()
        {
            ChannelConfig.chConfig chConfig;

            bool isLock = false;
            isFinishThread = false;
            // isScan is checked on every pass, so clearing it elsewhere stops the scan after the
            // current frequency.
            while (scanch < iAfreqtable.Length)
            {
                if (!isScan)
                    break;

                // A zero entry in the table is not tuned and is recorded as unlocked.
                if (iAfreqtable[scanch] != 0)
                {
                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATVForm[SelectedTunerIndex].analogTV.setFrequency(iAfreqtable[scanch]);
                    InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATVForm[SelectedTunerIndex].analogTV.getIsLocked(ref isLock);

                    // Channel numbers are one-based, so table index 4 becomes "CH 5" with CHNum 5.
                    aInfo[scanch].IndexNum = scanch;
                    aInfo[scanch].CHName = "CH "+(scanch+1);
                    aInfo[scanch].CHNum = scanch + 1;
                    // This value is provisional. The lock result below always overwrites IsLock
                    // for this index.
                    aInfo[scanch].IsLock = true;
                    aInfo[scanch].Standard = InitWindow.MainPanel.VideoStandard;
                    aInfo[scanch].Frequency = iAfreqtable[scanch];
                    aInfo[scanch].AudioMode = 0;
                    aInfo[scanch].VideoBrightness = -300;

                    // Bit 0x1 of the Debug setting shows each tuned frequency and its lock state
                    // in tbDebug.
                    if ((InitWindow.MainPanel.Debug & 0x1) == 0x1)
                    {
                        Dispatcher.Invoke((System.Action)(() =>
                        {
                            tbDebug.Visibility = Visibility.Visible;
                            tbDebug.Text = iAfreqtable[scanch].ToString() + " L:" + isLock.ToString();
                        }), System.Windows.Threading.DispatcherPriority.ApplicationIdle, null);
                    }
                    System.Windows.Forms.Application.DoEvents();
                }
                else
                {
                    isLock=false;
                }

                // Each locked frequency adds one to the found count and is appended to the result
                // list.
                if (isLock)
                {
                    scandcount++;
                    aInfo[scanch].IsLock = true;

                    //Lock
                    Dispatcher.Invoke((System.Action)(() =>
                    {
                        tbScanResult.Text = tbScanResult.Text + aInfo[scanch].Frequency + Environment.NewLine;
                        tbScanResult.ScrollToEnd();
                    }), System.Windows.Threading.DispatcherPriority.ApplicationIdle, null);
                }
                else
                {
                    aInfo[scanch].IsLock = false;
                }

                // Invoke waits for the UI thread, so the label shows this pass's scanch before the
                // index moves on. For example, after 10 of 160 entries with 3 locked it shows
                // "3/10".
                Dispatcher.Invoke((System.Action)(() =>
                {
                    lbChannelCount.Content = scandcount.ToString() + "/" + (scanch + 1).ToString();
                    pbScan.Value = scanch + 1;
                }), System.Windows.Threading.DispatcherPriority.ApplicationIdle, null);

                try
                {
                    // Total time is the average time per entry so far times the entries left, plus
                    // the time already spent. For example, 30 s after 10 of 160 entries gives 30 /
                    // 10 * 150 + 30 = 480 s.
                    int AllSec = Convert.ToInt32((PassTime.TotalSeconds / (scanch + 1) * (iAfreqtable.Length - (scanch + 1)) + PassTime.TotalSeconds));
                    int hour1 = 0;
                    int hour2 = 0;
                    int min1 = 0;
                    int min2 = 0;
                    int sec1 = 0;
                    int sec2 = 0;
                    // Splits the total into two-digit fields. For 754 s: sec2 = 4, sec1 = 750 % 60
                    // / 10 = 3, min2 = 12 % 10 = 2, min1 = 1, which shows "12:34". Totals under an
                    // hour show "00" for the hours.
                    sec2 = AllSec % 10;
                    sec1 = (AllSec - sec2) % 60 / 10;
                    min2 = AllSec / 60 % 10;
                    min1 = (AllSec / 60 / 10) % 10;
                    hour2 = AllSec / 3600 / 10;
                    hour1 = AllSec / 3600 / 10 / 10;

                    Dispatcher.Invoke((System.Action)(() =>
                    {
                        lbScanTime.Content = PassTime.ToString() + " / " + hour1.ToString() + hour2.ToString() + ":" + min1.ToString() + min2.ToString() + ":" + sec1.ToString() + sec2.ToString();
                    }), System.Windows.Threading.DispatcherPriority.ApplicationIdle, null);
                }
                catch (Exception errmsg)
                {
                    InitWindow.MainPanel.WriteErrorMessage("scan time: " + errmsg.Message);
                }
                ++scanch;
            }

            // Stops the elapsed-time timer and shows the final elapsed time on both sides of the
            // slash. PassTime is then reset to zero for the next scan.
            Dispatcher.Invoke((System.Action)(() =>
                   {
                       CountScanTime.IsEnabled = false;
                       PassTime += TimeSpan.Parse("0:0:1");
                       lbScanTime.Content = PassTime.ToString() + " / " + PassTime.ToString();
                       PassTime = TimeSpan.Parse("0");

                       pbScan.Visibility = Visibility.Visible;
                       lbScanTime.Visibility = Visibility.Visible;
                   }), System.Windows.Threading.DispatcherPriority.ApplicationIdle, null);

            chConfig = new chConfig(System.Windows.Forms.Application.StartupPath);

            Dispatcher.Invoke((System.Action)(() =>
            {
                lbChannelCount.Content += " " + Utility.GetLanuageString("ScanOver", "Scan Over");
            }), System.Windows.Threading.DispatcherPriority.ApplicationIdle, null);

            // Returns the tuner to the channel in chanow once the scan is over.
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATVForm[SelectedTunerIndex].analogTV.setChannel(chanow);
            // The tuner form's channel array is replaced only when it is shorter than the table.
            // After that, each scanned entry is copied over it.
            if (InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATVForm[SelectedTunerIndex].aInfo.Length < iAfreqtable.Length)
            {
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATVForm[SelectedTunerIndex].aInfo = new AnalogCHInfo[iAfreqtable.Length];
            }

            for (int i = 0; i < iAfreqtable.Length; i++)
            {
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATVForm[SelectedTunerIndex].aInfo[i] = aInfo[i];
            }

            // Invoke runs synchronously, so CableofAntenna is set before the file choice below.
            // When the selected input type contains neither the Antenna nor the Cable text, the
            // previous value is kept.
            Dispatcher.Invoke((System.Action)(() =>
            {
                if (cbInputType.SelectedItem.ToString().Contains(Utility.GetLanuageString("Antenna", "Antenna")))
                {
                    CableofAntenna = true;
                }
                else
                {
                    if (cbInputType.SelectedItem.ToString().Contains(Utility.GetLanuageString("Cable", "Cable")))
                    {
                        CableofAntenna = false;
                    }
                }
            }), System.Windows.Threading.DispatcherPriority.ApplicationIdle, null);

            // Results go to ChannelTable\Antenna.ini or ChannelTable\Cable.ini under
            // InitWindow.SettingFolder, depending on the input type.
            if (CableofAntenna)
            {
                chConfig.setRecord(InitWindow.SettingFolder, @"\ChannelTable\Antenna.ini",
                    false, InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATVForm[SelectedTunerIndex].aInfo);
            }
            else
            {
                chConfig.setRecord(InitWindow.SettingFolder, @"\ChannelTable\Cable.ini",
                    false, InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATVForm[SelectedTunerIndex].aInfo);
            }

            // Re-enables the tuner form and undoes the Mute(1) made in CheckA_timer_Tick. It then
            // steps to a channel and rebuilds the channel list from the copied data.
            Dispatcher.Invoke((System.Action)(() =>
            {
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATVForm[SelectedTunerIndex].Enabled = true;
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATVForm[SelectedTunerIndex].ChannelNow = 159;
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATVForm[SelectedTunerIndex].ChannelUp();
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATVForm[SelectedTunerIndex].Mute(-1);
                InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATVForm[SelectedTunerIndex].SetChannelList();
            }), System.Windows.Threading.DispatcherPriority.ApplicationIdle, null);
            // On E390 devices the registry scan flag that CheckA_timer_Tick set to "1" is set back
            // to "0".
            if (InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].E390)
            {
                RegistryKey key2 = Registry.CurrentUser.OpenSubKey(@"Software\Trident", true);
                if (key2 != null)
                {
                    key2.SetValue("TridentScan", "0");
                }
            }

            // isFinishThread is set only after the controls are enabled again, so code that waits
            // on it sees the wizard ready to use.
            Dispatcher.Invoke((System.Action)(() =>
            {
                isScan = false;
                cbCountry.IsEnabled = true;
                btScanNow.Content = Utility.GetLanuageString("Scan", "Scan");
                btDefaultTable.IsEnabled = true;
                btCountryBack.IsEnabled = true;
                btApply.IsEnabled = true;
                isFinishThread = true;
            }), System.Windows.Threading.DispatcherPriority.ApplicationIdle, null);
        }

        /// <summary>
        /// Polls until the selected tuner's analog object exists, then starts one scan. The timer
        /// turns itself off first so later ticks cannot start a second thread.
        /// </summary>
        private void CheckA_timer_Tick(object sender, EventArgs e)
        {
            // The device is taken from cbDevice.SelectedIndex here, while AScanThread uses
            // SelectedDeviceIndex.
            if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].analogTV != null)
            {
                CheckA_timer.IsEnabled = false;
                // The tuner form is disabled and muted for the length of the scan. AScanThread
                // enables it again and calls Mute(-1) at the end.
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].Enabled = false;
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].Mute(1);

                if (InitWindow.MainPanel.DeviceIs[cbDevice.SelectedIndex].E390)
                {
                    RegistryKey key2 = Registry.CurrentUser.OpenSubKey(@"Software\Trident", true);
                    if (key2 != null)
                    {
                        key2.SetValue("TridentScan", "1");
                    }
                }

                // The counters are reset before the thread starts, because AScanThread resumes
                // from whatever value scanch holds.
                scanch = 0;
                scandcount = 0;
                lbChannelCount.Content = string.Empty;
                lbChannelCount.Visibility = Visibility.Visible;
                isScan = true;
                Thread ScanThread = new Thread(AScanThread);
                ScanThread.Start();

                CountScanTime.IsEnabled = true;
                lbScanTime.Visibility = Visibility.Visible;

                pbScan.Visibility = Visibility.Visible;
                // The bar maximum is 160, while the thread sets the value to the number of table
                // entries done so far.
                pbScan.Maximum = 160;
                pbScan.Value = 0;

                tbScanResult.Text = string.Empty;
                tbScanResult.Visibility = Visibility.Visible;
                lbScanTime.Content = "00:00:00 / 00:00:00";
            }
        }
        #endregion
    }
}
