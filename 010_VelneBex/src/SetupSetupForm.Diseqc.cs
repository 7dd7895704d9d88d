/*
 * Drives the setup window's satellite slot editor, its country and satellite pickers, and its
 * analog channel scan. Slot buttons set DiseqcIndex and open the editor, which loads that slot's
 * converter settings from the current user's registry key. OK writes them back under names built
 * from SelectedDeviceIndex, SelectedTunerIndex and the slot number. The list loaders fill combo
 * boxes from Country.ini beside the executable. A scan starts when CheckA_timer finds the tuner's
 * analogTV ready and turns on AScan_timer, which tunes one of 160 table frequencies per tick using
 * the shared scanch, scandcount and PassTime, then stores the results on the tuner form and in a
 * channel table file.
 */
using System;
using System.Linq;
using KW.TVSDK.AnalogTV;
using TalviVel;
using ChannelConfig;
using TalviVelUtility;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Forms;
using ScheduledRecording;
using System.Security.Cryptography;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics;
using System.Management;
using System.Windows.Threading;
using System.Windows.Controls;

namespace VelneBex
{
    /// <summary>
    /// SetupSetupForm.xaml 的互動邏輯
    /// </summary>
    public partial class SetupSetupForm : Window
    {
        /// <summary>
        /// Closes the editor without writing anything; the text boxes keep whatever was typed until
        /// ShowDiseqcSetting reloads them from the registry on the next open.
        /// </summary>
        private void btDiseqcCancel_Click(object sender, RoutedEventArgs e)
        {
            HideDiseqcSetting();
        }

		/// <summary>
		/// Saves the converter settings of the satellite slot being edited (DiseqcIndex 1 to 4).
		/// The registry value names are built as device index + tuner index + setting name + slot,
		/// e.g. "01LowOscillator2". The text boxes must hold whole numbers, or nothing is saved
		/// and the panel stays open. Nothing is saved if the registry key is missing, but the panel still closes.
		/// </summary>
		private void btDiseqcOK_Click(object sender, RoutedEventArgs e)
		{
			RegistryKey k = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (k != null)
            {
                int low, high, lnbSwitch;
                if (!int.TryParse(tbLowOscillator.Text, out low) || !int.TryParse(tbHighOscillator.Text, out high) || !int.TryParse(tbLNBSwitch.Text, out lnbSwitch))
                {
                    // The key is closed on this early return too, since the closing call at the
                    // end of the block is skipped.
                    k.Close();
                    return;
                }
                k.SetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "SatelliteName" + DiseqcIndex.ToString(), cbSatelliteName.SelectedValue);
                // The in-memory arrays are indexed from zero while slots count from one, so slot 4
                // updates element 3; they are set before the registry writes so both hold the same
                // parsed values.
                LowOscillator[DiseqcIndex - 1] = low;
                HighOscillator[DiseqcIndex - 1] = high;
                LNBSwitch[DiseqcIndex - 1] = lnbSwitch;
                k.SetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "LowOscillator" + DiseqcIndex.ToString(), LowOscillator[DiseqcIndex - 1]);
                k.SetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "HighOscillator" + DiseqcIndex.ToString(), HighOscillator[DiseqcIndex - 1]);
                k.SetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "LNBSwitch" + DiseqcIndex.ToString(), LNBSwitch[DiseqcIndex - 1]);
                // The LNB type is stored as the combo box index, which ShowDiseqcSetting feeds
                // back into cbSelectLNB.SelectedIndex, so reordering that combo box changes the
                // meaning of saved values.
                k.SetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "LNBType" + DiseqcIndex.ToString(), cbSelectLNB.SelectedIndex);
                // Refreshes the label of the slot's check box, for example "2: " plus the chosen
                // name for slot 2; a DiseqcIndex outside 1 to 4 matches no case and leaves every
                // label unchanged.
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
                k.Close();
            }
			HideDiseqcSetting();
		}

		/// <summary>
		/// Loads preset converter values for the chosen LNB type. Fields that the type does not use
		/// are disabled and set to -1; btDiseqcOK_Click parses disabled boxes too, so -1 is what
		/// gets saved for them. An index outside 0 to 3, such as -1 for no selection, leaves the
		/// boxes as they are.
		/// </summary>
		private void cbSelectLNB_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			switch (cbSelectLNB.SelectedIndex)
			{
				case 0: //Universal Device
					tbLowOscillator.IsEnabled = true;
					tbLowOscillator.Text = "9750";
					tbLNBSwitch.IsEnabled = true;
					tbLNBSwitch.Text = "11700";
					tbHighOscillator.IsEnabled = true;
					tbHighOscillator.Text= "10600";
					break;
				case 1: //Low Band Device
					tbLowOscillator.IsEnabled = true;
					tbLowOscillator.Text = "10750";
					tbLNBSwitch.IsEnabled = false;
					tbLNBSwitch.Text = "-1";
					tbHighOscillator.IsEnabled = false;
					tbHighOscillator.Text = "-1";
					break;
				case 2: //C Band
					tbLowOscillator.IsEnabled = true;
					tbLowOscillator.Text = "5150";
					tbLNBSwitch.IsEnabled = false;
					tbLNBSwitch.Text = "-1";
					tbHighOscillator.IsEnabled = false;
					tbHighOscillator.Text = "-1";
					break;
				// For this type the high oscillator gets 5750 while its box stays disabled, so
				// that preset value is saved without the user being able to edit it.
				case 3: //C+Ku Band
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
		/// Stores the switch mode index for the current device and tuner, then shows and checks one
		/// slot row per satellite the mode supports; hidden rows are also unchecked so they do not
		/// stay selected. Index 0 gives one row, 1 gives two, and 2 or 3 give all four. The rows
		/// are updated even when the registry key is missing.
		/// </summary>
		private void cbDiseqc_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			RegistryKey k = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (k != null)
            {
                k.SetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "DiseqcCount", cbDiseqc.SelectedIndex);
            }
			switch (cbDiseqc.SelectedIndex)
			{
				case 0://None
					cbFirstSatellite.Visibility = System.Windows.Visibility.Visible;
					cbFirstSatellite.IsChecked = true;
					btFirstSatellite.Visibility = System.Windows.Visibility.Visible;
					cbSecondSatellite.Visibility = System.Windows.Visibility.Hidden;
					cbSecondSatellite.IsChecked = false;
					btSecondSatellite.Visibility = System.Windows.Visibility.Hidden;
					cbThirdSatellite.Visibility = System.Windows.Visibility.Hidden;
					cbThirdSatellite.IsChecked = false;
					btThirdSatellite.Visibility = System.Windows.Visibility.Hidden;
					cbFourthSatellite.Visibility = System.Windows.Visibility.Hidden;
					cbFourthSatellite.IsChecked = false;
					btFourthSatellite.Visibility = System.Windows.Visibility.Hidden;
					break;
				case 1://AB
					cbFirstSatellite.Visibility = System.Windows.Visibility.Visible;
					cbFirstSatellite.IsChecked = true;
					btFirstSatellite.Visibility = System.Windows.Visibility.Visible;
					cbSecondSatellite.Visibility = System.Windows.Visibility.Visible;
					cbSecondSatellite.IsChecked = true;
					btSecondSatellite.Visibility = System.Windows.Visibility.Visible;
					cbThirdSatellite.Visibility = System.Windows.Visibility.Hidden;
					cbThirdSatellite.IsChecked = false;
					btThirdSatellite.Visibility = System.Windows.Visibility.Hidden;
					cbFourthSatellite.Visibility = System.Windows.Visibility.Hidden;
					cbFourthSatellite.IsChecked = false;
					btFourthSatellite.Visibility = System.Windows.Visibility.Hidden;
					break;
				case 2://ABCD
					cbFirstSatellite.Visibility = System.Windows.Visibility.Visible;
					cbFirstSatellite.IsChecked = true;
					btFirstSatellite.Visibility = System.Windows.Visibility.Visible;
					cbSecondSatellite.Visibility = System.Windows.Visibility.Visible;
					cbSecondSatellite.IsChecked = true;
					btSecondSatellite.Visibility = System.Windows.Visibility.Visible;
					cbThirdSatellite.Visibility = System.Windows.Visibility.Visible;
					cbThirdSatellite.IsChecked = true;
					btThirdSatellite.Visibility = System.Windows.Visibility.Visible;
					cbFourthSatellite.Visibility = System.Windows.Visibility.Visible;
					cbFourthSatellite.IsChecked = true;
					btFourthSatellite.Visibility = System.Windows.Visibility.Visible;
					break;
				case 3://16
					cbFirstSatellite.Visibility = System.Windows.Visibility.Visible;
					cbFirstSatellite.IsChecked = true;
					btFirstSatellite.Visibility = System.Windows.Visibility.Visible;
					cbSecondSatellite.Visibility = System.Windows.Visibility.Visible;
					cbSecondSatellite.IsChecked = true;
					btSecondSatellite.Visibility = System.Windows.Visibility.Visible;
					cbThirdSatellite.Visibility = System.Windows.Visibility.Visible;
					cbThirdSatellite.IsChecked = true;
					btThirdSatellite.Visibility = System.Windows.Visibility.Visible;
					cbFourthSatellite.Visibility = System.Windows.Visibility.Visible;
					cbFourthSatellite.IsChecked = true;
					btFourthSatellite.Visibility = System.Windows.Visibility.Visible;
					break;
			}
		}

		/// <summary>
		/// Each slot button sets DiseqcIndex before opening the editor, because ShowDiseqcSetting
		/// and btDiseqcOK_Click both use it to build registry value names and to pick the array
		/// element.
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
		/// Swaps the slot list and scan controls for the editor and fills the editor with the
		/// slot's stored settings. Missing values fall back to index 0 for the LNB type and to
		/// 9750, 11700 and 10600, the same numbers as the first preset. Any exception while reading
		/// is logged, and the editor stays open with whatever was filled so far.
		/// </summary>
		private void ShowDiseqcSetting()
		{

			grDiseqc.Visibility = System.Windows.Visibility.Visible;
            grDiseqclist.Visibility = System.Windows.Visibility.Hidden;
			cbSkipScramble.Visibility = System.Windows.Visibility.Hidden;
			btScanNow.Visibility = System.Windows.Visibility.Hidden;
			btCountryBack.Visibility = System.Windows.Visibility.Hidden;

			// Clearing the selection first lets the loop below detect that no item matched the
			// stored name.
			cbSatelliteName.SelectedIndex = -1;
            try
            {
                RegistryKey k = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (k != null)
                {
                    // Convert.ToString turns a missing value into an empty string, which the loop
                    // compares against each item's ToString.
                    string temp = Convert.ToString(k.GetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "SatelliteName" + DiseqcIndex.ToString()));
                    for (int i = 0; i < cbSatelliteName.Items.Count; i++)
                    {
                        if (temp == cbSatelliteName.Items[i].ToString())
                        {
                            cbSatelliteName.SelectedIndex = i;
                            break;
                        }
                    }
                    // When nothing matched, the first satellite is selected; with an empty list
                    // the selection stays at -1.
                    if (cbSatelliteName.Items.Count > 0)
                    {
                        if (cbSatelliteName.SelectedIndex < 0)
                        {
                            cbSatelliteName.SelectedIndex = 0;
                        }
                    }

                    // The type is applied before the oscillator texts because the preset handler
                    // overwrites those boxes; the stored numbers read next then replace the
                    // presets. Calling the handler directly also sets the enabled states when the
                    // index did not change and no selection event fires.
                    cbSelectLNB.SelectedIndex = Convert.ToInt32(k.GetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "LNBType" + DiseqcIndex.ToString(), 0));
                    cbSelectLNB_SelectionChanged(null, null);

                    tbLowOscillator.Text = Convert.ToString(k.GetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "LowOscillator" + DiseqcIndex.ToString(), 9750));
                    tbLNBSwitch.Text = Convert.ToString(k.GetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "LNBSwitch" + DiseqcIndex.ToString(), 11700));
                    tbHighOscillator.Text = Convert.ToString(k.GetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "HighOscillator" + DiseqcIndex.ToString(), 10600));
                }
            }
			catch (Exception er)
            {
                InitWindow.MainPanel.WriteErrorMessage("GetSatelliteList error:" + er.Message);
			}
		}

		/// <summary>
		/// Reverses ShowDiseqcSetting, restoring all five controls, btScanNow included, whether or
		/// not a country list has been loaded.
		/// </summary>
		private void HideDiseqcSetting()
		{
			grDiseqc.Visibility = System.Windows.Visibility.Hidden;
			grDiseqclist.Visibility = System.Windows.Visibility.Visible;
			cbSkipScramble.Visibility = System.Windows.Visibility.Visible;
			btScanNow.Visibility = System.Windows.Visibility.Visible;
			btCountryBack.Visibility = System.Windows.Visibility.Visible;
		}

        /// <summary>
        /// Appends every analog country name from Country.ini to cbCountry. Each section lists its
        /// names under C1 to Cn, where n is the section's ACount (a missing count means 0). Each
        /// name is then used as a section name to read ACountryCode, and CheckCountryCode decides
        /// whether it becomes the selection; when several match, the last one wins. For example, a
        /// section with ACount=2 adds C1 and C2 at indexes 0 and 1.
        /// </summary>
        private void GetAnalogCountryList()
        {
            GetIniFile FI = new GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Country.ini");
            string[] mySectionList = FI.GetAllSection();
            // myItemIndex starts at -1 and rises with each add, so it equals the new item's index
            // only when cbCountry is empty before the call.
            int myItemIndex = -1;
            string myItemStr;
            int i, j;
            foreach (string mySection in mySectionList)
            {
                i = FI.GetIntValue(mySection, "ACount", 0);
                for (j = 1; j <= i; j++)
                {
                    myItemStr = FI.GetStrValue(mySection, "C" + Convert.ToString(j), string.Empty);
                    cbCountry.Items.Add(myItemStr);
                    myItemIndex++;
                    // A missing or non-numeric code makes Convert.ToInt32 throw; the error is
                    // logged and the name stays in the list, just never selected by this check.
                    try
                    {
                        if (CheckCountryCode(Convert.ToInt32(FI.GetStrValue(myItemStr, "ACountryCode", string.Empty))))
                        {
                            cbCountry.SelectedIndex = myItemIndex;
                        }
                    }
                    catch (Exception e)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("GetAnalogCountryList error:" + e.Message);
                    }
                }
            }
            FI.Dispose();
            // With no matching code the first country is selected; the scan button is shown only
            // when at least one country was loaded.
            if (cbCountry.Items.Count > 0)
            {
                if (cbCountry.SelectedIndex < 0) { cbCountry.SelectedIndex = 0; }
                btScanNow.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Same flow as GetAnalogCountryList, but counting with DCount and reading names from D1 to
        /// Dn; the selection check still reads the ACountryCode value of each name's own section.
        /// </summary>
        private void GetDigitalCountryList()
        {
            GetIniFile FI = new GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Country.ini");
            string[] mySectionList = FI.GetAllSection();
            int myItemIndex = -1;
            string myItemStr;
            int i, j;
            foreach (string mySection in mySectionList)
            {
                i = FI.GetIntValue(mySection, "DCount", 0);
                for (j = 1; j <= i; j++)
                {
                    myItemStr = FI.GetStrValue(mySection, "D" + Convert.ToString(j), string.Empty);
                    cbCountry.Items.Add(myItemStr);
                    myItemIndex++;
                    try
                    {
                        if (CheckCountryCode(Convert.ToInt32(FI.GetStrValue(myItemStr, "ACountryCode", string.Empty))))
                        {
                            cbCountry.SelectedIndex = myItemIndex;
                        }
                    }
                    catch (Exception e)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("GetDigitalCountryList error:" + e.Message);
                    }
                }
            }
            FI.Dispose();
            if (cbCountry.Items.Count > 0)
            {
                if (cbCountry.SelectedIndex < 0) { cbCountry.SelectedIndex = 0; }
                btScanNow.Visibility = System.Windows.Visibility.Visible;
            }
        }

		/// <summary>
		/// Appends satellite names C1 to Cn from the DVBS section, n being its Count. Items are
		/// added without clearing, so a second call lists every name twice.
		/// </summary>
		private void GetSatelliteList()
		{
			GetIniFile FI = new GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Country.ini");
			int count = FI.GetIntValue("DVBS", "Count", 0);
            for (int i = 1; i <= count; i++)
			{
				string myItemStr = FI.GetStrValue("DVBS", "C" + Convert.ToString(i), string.Empty);
                cbSatelliteName.Items.Add(myItemStr);
			}
			FI.Dispose();
		}

        /// <summary>
        /// Reads exactly the same DCount and D keys as GetDigitalCountryList, so it yields the same
        /// list and selection; only the logged message prefix differs.
        /// </summary>
        private void GetFMCountryList()
        {
            GetIniFile FI = new GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Country.ini");
            string[] mySectionList = FI.GetAllSection();
            int myItemIndex = -1;
            string myItemStr;
            int i, j;
            foreach (string mySection in mySectionList)
            {
                i = FI.GetIntValue(mySection, "DCount", 0);
                for (j = 1; j <= i; j++)
                {
                    myItemStr = FI.GetStrValue(mySection, "D" + Convert.ToString(j), string.Empty);
                    cbCountry.Items.Add(myItemStr);
                    myItemIndex++;
                    try
                    {
                        if (CheckCountryCode(Convert.ToInt32(FI.GetStrValue(myItemStr, "ACountryCode", string.Empty))))
                        {
                            cbCountry.SelectedIndex = myItemIndex;
                        }
                    }
                    catch (Exception e)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("GetFMCountryList error:" + e.Message);
                    }
                }
            }
            FI.Dispose();
            if (cbCountry.Items.Count > 0)
            {
                if (cbCountry.SelectedIndex < 0) { cbCountry.SelectedIndex = 0; }
                btScanNow.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// A new device hides every control that depends on an earlier choice, so the user walks
        /// through the steps again, and SelectedTunerIndex goes back to 0 so later steps start from
        /// the device's first tuner.
        /// </summary>
        private void cbDevice_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            cbSource.Visibility = System.Windows.Visibility.Hidden;
            lbSource.Visibility = System.Windows.Visibility.Hidden;
            btSource.Visibility = System.Windows.Visibility.Hidden;

            cbInputType.Visibility = System.Windows.Visibility.Hidden;
            lbInputType.Visibility = System.Windows.Visibility.Hidden;
            btInputType.Visibility = System.Windows.Visibility.Hidden;

            cbCountry.Visibility = System.Windows.Visibility.Hidden;
            lbCountry.Visibility = System.Windows.Visibility.Hidden;
            btScanNow.Visibility = System.Windows.Visibility.Hidden;
            cbSpacing.Visibility = System.Windows.Visibility.Hidden;
            btDefaultTable.Visibility = System.Windows.Visibility.Hidden;
            pbScan.Visibility = System.Windows.Visibility.Hidden;
            lbScanTime.Visibility = System.Windows.Visibility.Hidden;
            tbScanResult.Visibility = System.Windows.Visibility.Hidden;
            cbSymbolRate.Visibility = System.Windows.Visibility.Hidden;
            lbSymbolRate.Visibility = System.Windows.Visibility.Hidden;

            SelectedTunerIndex = 0;
        }

        /// <summary>
        /// Rebuilds the device list from TotalDeviceCount entries of DevInformation and selects the
        /// first device, so the list order gives the device index used elsewhere as
        /// cbDevice.SelectedIndex.
        /// </summary>
        private void cbDevice_Loaded(object sender, RoutedEventArgs e)
        {
            cbDevice.Items.Clear();
            for (int i = 0; i < InitWindow.MainPanel.DevInfo.TotalDeviceCount; i++)
            {
                cbDevice.Items.Add(InitWindow.MainPanel.DevInformation[i].DevName);
            }
            cbDevice.SelectedIndex = 0;
        }

		/// <summary>
		/// Handles one channel per tick, with scanch as the table position from 0 to 159, so
		/// iAfreqtable and aInfo must hold at least 160 entries. A zero frequency is not tuned and
		/// counts as not locked; in that case only IsLock of that aInfo entry is written.
		/// </summary>
		private void AScan_timer_Tick(object sender, EventArgs e)
		{

			bool flocked = false;

            if (iAfreqtable[scanch] != 0)
            {
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].analogTV.setFrequency(iAfreqtable[scanch]);
                InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].analogTV.getIsLocked(ref flocked);
                // The entry is filled before the lock result is known; IsLock is set again below
                // from flocked, and VideoBrightness gets -300.
                aInfo[scanch].IndexNum = scanch;
                aInfo[scanch].CHName = "CH " + (scanch + 1).ToString();
                aInfo[scanch].CHNum = scanch + 1;
                aInfo[scanch].IsLock = true;
                aInfo[scanch].Standard = InitWindow.MainPanel.VideoStandard;
                aInfo[scanch].Frequency = iAfreqtable[scanch];
                aInfo[scanch].AudioMode = 0;
                aInfo[scanch].VideoBrightness = -300;

                // Bit 0x01 of Debug shows the tuned frequency and lock state.
                if ((InitWindow.MainPanel.Debug & 0x01) == 0x01)
                {
                    tbDebug.Visibility = System.Windows.Visibility.Visible;
                    tbDebug.Text = iAfreqtable[scanch].ToString() + " L:" + flocked.ToString();
                }
                System.Windows.Forms.Application.DoEvents();
            }
            else
            {
                flocked = false;
            }

			// Locked channels raise scandcount and append their frequency to the result box.
			if (flocked)
			{
				scandcount++;
				aInfo[scanch].IsLock = true;
				tbScanResult.Text += aInfo[scanch].Frequency + Environment.NewLine;
				tbScanResult.ScrollToEnd();
			}
			else
			{
				aInfo[scanch].IsLock = false;
			}
			// Shows found over tried, e.g. "3/10" after ten ticks with three locks; the progress
			// value follows the same tried count.
			lbChannelCount.Content = scandcount.ToString() + "/" + (scanch + 1).ToString();
			pbScan.Value = scanch + 1;
            int tsec, TimeHour1 = 0, TimeHour2 = 0, TimeMin1 = 0, TimeMin2 = 0, TimeSec1 = 0, TimeSec2 = 0;
            try
            {
                // Estimated total time is the average seconds per channel so far times the
                // channels left, plus the elapsed time. With scanch 9 and 20 s elapsed: 20/10 = 2,
                // times 151 = 302, plus 20 gives 322. The lines below split this into digits
                // (seconds 2 and 2, minutes 0 and 5, hours 0 and 0), shown as 00:05:22. The hour
                // digits wrap past 99 hours, and any failure here is logged while the scan goes
                // on.
                tsec = Convert.ToInt32(PassTime.TotalSeconds / (scanch + 1) * (160 - scanch) + PassTime.TotalSeconds);
                TimeHour1 = 0;
                TimeHour2 = 0;
                TimeMin1 = 0;
                TimeMin2 = 0;
                TimeSec1 = 0;
                TimeSec2 = 0;
                TimeSec2 = tsec % 10;
                TimeSec1 = (tsec - TimeSec2) % 60 / 10;
                TimeMin2 = tsec / 60 % 10;
                TimeMin1 = tsec / 60 % 60 / 10;
                TimeHour2 = tsec / 3600 % 10;
                TimeHour1 = tsec / 3600 / 10 % 10;
                lbScanTime.Content = PassTime.ToString() + " / " + TimeHour1 + TimeHour2 + ":" + TimeMin1 + TimeMin2 + ":" + TimeSec1 + TimeSec2;
            }
            catch (Exception er)
            {
                InitWindow.MainPanel.WriteErrorMessage("scan time: " + er.Message);
            }
            
			scanch++;
			// After the last channel both timers stop; PassTime gets one extra second and is shown
			// as both elapsed and total, then is reset to zero for the next scan.
			if (scanch >= 160)
			{
				AScan_timer.IsEnabled = false;
                CountScanTime.IsEnabled = false;
				PassTime += TimeSpan.Parse("0:0:1");
				lbScanTime.Content = PassTime.ToString() + " / " +  PassTime.ToString();
				PassTime = TimeSpan.Parse("0");
				pbScan.Visibility = System.Windows.Visibility.Hidden;
				lbScanTime.Visibility = System.Windows.Visibility.Hidden;
                chConfig cfg = new chConfig(System.Windows.Forms.Application.StartupPath);
				lbChannelCount.Content += " " + TalviVelUtility.Utility.GetLanuageString("ScanOver","Scan Over");
				InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].analogTV.setChannel(chanow);
				// The tuner form's channel array is replaced by a 160-entry array when it is
				// shorter, so the loop below can fill all 160 positions.
				if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].aInfo.Length < 160)
				{
					InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].aInfo = new AnalogCHInfo[160];
				}
				for (int i = 0; i < 160; i++)
				{
					InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].aInfo[i] = aInfo[i];
				}
				// The table file is chosen by whether the selected input type's text contains the
				// localized word for Antenna or Cable; if it contains neither, no file is written.
				if (cbInputType.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Antenna", "Antenna")))
				{
                    cfg.setRecord(InitWindow.SettingFolder, "\\ChannelTable\\Antenna.ini", false, InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].aInfo);
				}
				else if (cbInputType.SelectedItem.ToString().Contains(TalviVelUtility.Utility.GetLanuageString("Cable", "Cable")))
				{
                    cfg.setRecord(InitWindow.SettingFolder, "\\ChannelTable\\Cable.ini", false, InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].aInfo);
				}
				
				// ChannelNow is set to 159 before ChannelUp, and Mute(-1) pairs with the Mute(1)
				// that CheckA_timer_Tick issued when the scan began.
				InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].Enabled = true;
				InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].ChannelNow = 159;
				InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].ChannelUp();
				InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].Mute(-1);
				InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].SetChannelList();

                // For E390 devices the TridentScan flag goes back to "0", pairing with the "1"
                // written at scan start.
                if (InitWindow.MainPanel.DeviceIs[cbDevice.SelectedIndex].E390)
                {
                    RegistryKey k = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Trident", true);
                    if (k != null)
                    {
                        k.SetValue("TridentScan", "0");
                    }
                }

				// Re-enables the panels and buttons and restores the scan button's caption to the
				// localized Scan text.
				ButtonPanel.IsEnabled = true;
				ItemPanel.IsEnabled = true;
				cbCountry.IsEnabled = true;
                btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Scan", "Scan");
                btDefaultTable.IsEnabled = true; 
                btCountryBack.IsEnabled = true;
			}
		}

		/// <summary>
		/// Polls until the selected tuner's analogTV object exists, then starts the scan once; the
		/// timer turns itself off first so later ticks cannot restart it. The tuner form is
		/// disabled and muted for the duration of the scan.
		/// </summary>
		private void CheckA_timer_Tick(object sender, EventArgs e)
		{
			if (InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].analogTV != null)
			{
				CheckA_timer.IsEnabled = false;
				InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].Enabled = false;
				InitWindow.MainPanel.DeviceNow[cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].Mute(1);

                if (InitWindow.MainPanel.DeviceIs[cbDevice.SelectedIndex].E390)
                {
                    RegistryKey k = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Trident", true);
                    if (k != null)
                    {
                        k.SetValue("TridentScan", "1");
                    }
                }

				// Counters and the result display are reset here because AScan_timer_Tick
				// continues from the current scanch and scandcount; the progress maximum of 160
				// matches the number of table positions scanned.
				scanch = 0;
				scandcount = 0;
				lbChannelCount.Content = string.Empty;
				lbChannelCount.Visibility = System.Windows.Visibility.Visible;
				AScan_timer.IsEnabled = true;
				CountScanTime.IsEnabled = true;
				lbScanTime.Visibility = System.Windows.Visibility.Visible;
				pbScan.Visibility = System.Windows.Visibility.Visible;
				pbScan.Maximum = 160;
				pbScan.Value = 0;
				tbScanResult.Text = string.Empty;
				tbScanResult.Visibility = System.Windows.Visibility.Visible;
				
				lbScanTime.Content = "00:00:00 / 00:00:00";
			}
		}
    }
}
