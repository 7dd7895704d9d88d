/*
 * Runs the satellite setup panel, fills the country and satellite lists from Country.ini, stores
 * scan speed and per-satellite LNB values in the registry, and performs the analog channel scan.
 * Registry value names are built from SelectedDeviceIndex, SelectedTunerIndex, a field name and,
 * for satellite fields, DiseqcIndex, so the four satellite buttons must set DiseqcIndex before
 * ShowDiseqcSetting reads or btDiseqcOK_Click writes. CheckA_timer_Tick waits until the tuner's
 * analog object exists, resets scanch and scandcount, then starts AScanThread. That worker walks
 * iAfreqtable, reaches controls only through synchronous Dispatcher.Invoke calls, and sets
 * isFinishThread once it has saved the channel table and restored the tuner.
 */
using DirectShowLib;
using KW.TVSDK.DigitalTV;
using TalviVel;
using TalviVelUtility;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Threading;
namespace VelneBex
{
	public partial class OEMSetupForm : Window, IComponentConnector
	{
		/// <summary>
		/// When the AV grid becomes visible, the label and combo box of each input the selected
		/// tuner's AnalogInfo lacks are collapsed. Nothing here makes them visible again. Any
		/// exception, for example an index outside DevInformation or AnalogInfo, is swallowed so
		/// the handler never throws.
		/// </summary>
		private void grAV_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			try
			{
				if (grAV.Visibility == Visibility.Visible)
				{
					if (!InitWindow.MainPanel.DevInformation[SelectedDeviceIndex].AnalogInfo[SelectedTunerIndex].Composite)
					{
						lbCompositeStandard.Visibility = Visibility.Collapsed;
						cbCompositeStandard.Visibility = Visibility.Collapsed;
					}
					if (!InitWindow.MainPanel.DevInformation[SelectedDeviceIndex].AnalogInfo[SelectedTunerIndex].SVideo)
					{
						lbSVideoStandard.Visibility = Visibility.Collapsed;
						cbSVideoStandard.Visibility = Visibility.Collapsed;
					}
					if (!InitWindow.MainPanel.DevInformation[SelectedDeviceIndex].AnalogInfo[SelectedTunerIndex].Ypbpr)
					{
						lbYpbprStandard.Visibility = Visibility.Collapsed;
						cbYpbprStandard.Visibility = Visibility.Collapsed;
					}
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Returns to the satellite list without touching the oscillator arrays or the registry.
		/// </summary>
		private void btDiseqcCancel_Click(object sender, RoutedEventArgs e)
		{
			this.HideDiseqcSetting();
		}
		/// <summary>
		/// Registry names join device index, tuner index, field and satellite number with no
		/// separator; for device 0, tuner 1 and satellite 2 the low oscillator goes to
		/// "01LowOscillator2".
		/// </summary>
		private void btDiseqcOK_Click(object sender, RoutedEventArgs e)
		{
			int lowValue, highValue, switchValue;
			// If any box isn't an integer, nothing is saved and the edit panel stays open, so no
			// half-written set of values can be left behind.
			if (!int.TryParse(this.tbLowOscillator.Text, out lowValue) || !int.TryParse(this.tbHighOscillator.Text, out highValue) || !int.TryParse(this.tbLNBSwitch.Text, out switchValue))
			{
				return;
			}
			// The key is opened writable. When it is missing, the arrays and captions are left
			// unchanged but the panel still closes below.
			Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
			if (registryKey != null)
			{
				registryKey.SetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "SatelliteName" + DiseqcIndex.ToString(), this.cbSatelliteName.SelectedValue);
				// DiseqcIndex is 1 to 4, and the arrays use 0 to 3. The three texts were checked
				// to be numbers before anything was saved.
				this.LowOscillator[DiseqcIndex - 1] = lowValue;
				// -1 is the marker cbSelectLNB_SelectionChanged puts in the disabled high box; the
				// high oscillator then copies the low one, so a low of 10750 gives a high of
				// 10750.
				if (highValue != -1)
				{
					this.HighOscillator[DiseqcIndex - 1] = highValue;
				}
				else
				{
					this.HighOscillator[DiseqcIndex - 1] = this.LowOscillator[DiseqcIndex - 1];
				}
				// The switch value is stored as entered, including the -1 marker.
				this.LNBSwitch[DiseqcIndex - 1] = switchValue;
				registryKey.SetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "LowOscillator" + DiseqcIndex.ToString(), this.LowOscillator[DiseqcIndex - 1]);
				registryKey.SetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "HighOscillator" + DiseqcIndex.ToString(), this.HighOscillator[DiseqcIndex - 1]);
				registryKey.SetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "LNBSwitch" + DiseqcIndex.ToString(), this.LNBSwitch[DiseqcIndex - 1]);
				// The combo index is stored rather than its text, and ShowDiseqcSetting reads it
				// back to restore that LNB preset.
				registryKey.SetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "LNBType" + DiseqcIndex.ToString(), this.cbSelectLNB.SelectedIndex);
				// Only the checkbox matching DiseqcIndex gets a new caption such as "2: " plus the
				// satellite name; any other index changes no caption.
				switch (DiseqcIndex)
				{
				case 1:
					this.cbFirstSatellite.Content = "1: " + this.cbSatelliteName.SelectedValue;
					break;
				case 2:
					this.cbSecondSatellite.Content = "2: " + this.cbSatelliteName.SelectedValue;
					break;
				case 3:
					this.cbThirdSatellite.Content = "3: " + this.cbSatelliteName.SelectedValue;
					break;
				case 4:
					this.cbFourthSatellite.Content = "4: " + this.cbSatelliteName.SelectedValue;
					break;
				}
			}
			// Runs whether or not the registry key could be opened.
			this.HideDiseqcSetting();
		}
		/// <summary>
		/// Fills the three boxes with a fixed preset for LNB indexes 0 to 3; any other index,
		/// including -1, leaves them as they are. Only index 0 enables all three boxes. The others
		/// disable the switch and high boxes and write -1, which btDiseqcOK_Click turns into a copy
		/// of the low value, except that index 3 keeps its own high value. ShowDiseqcSetting also
		/// calls this with null arguments, so it must not use sender or e.
		/// </summary>
		private void cbSelectLNB_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			switch (this.cbSelectLNB.SelectedIndex)
			{
			case 0:
				this.tbLowOscillator.IsEnabled = true;
				this.tbLowOscillator.Text = "9750";
				this.tbLNBSwitch.IsEnabled = true;
				this.tbLNBSwitch.Text = "11700";
				this.tbHighOscillator.IsEnabled = true;
				this.tbHighOscillator.Text = "10600";
				break;
			case 1:
				this.tbLowOscillator.IsEnabled = true;
				this.tbLowOscillator.Text = "10750";
				this.tbLNBSwitch.IsEnabled = false;
				this.tbLNBSwitch.Text = "-1";
				this.tbHighOscillator.IsEnabled = false;
				this.tbHighOscillator.Text = "-1";
				break;
			case 2:
				this.tbLowOscillator.IsEnabled = true;
				this.tbLowOscillator.Text = "5150";
				this.tbLNBSwitch.IsEnabled = false;
				this.tbLNBSwitch.Text = "-1";
				this.tbHighOscillator.IsEnabled = false;
				this.tbHighOscillator.Text = "-1";
				break;
			case 3:
				this.tbLowOscillator.IsEnabled = true;
				this.tbLowOscillator.Text = "5150";
				this.tbLNBSwitch.IsEnabled = false;
				this.tbLNBSwitch.Text = "-1";
				this.tbHighOscillator.IsEnabled = false;
				this.tbHighOscillator.Text = "5750";
				break;
			}
		}
		/// <summary>
		/// The combo index is saved as it is, so 0 means one satellite. Index n shows and checks
		/// the first n+1 satellite rows and hides and unchecks the rest; index 2 leaves the fourth
		/// row collapsed and unchecked. The rows are updated even when the registry key is missing.
		/// </summary>
		private void cbDiseqc_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
			if (registryKey != null)
			{
				registryKey.SetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "DiseqcCount", this.cbDiseqc.SelectedIndex);
			}
			this.cbDiseqcIndex = this.cbDiseqc.SelectedIndex;
			switch (this.cbDiseqc.SelectedIndex)
			{
			case 0:
				this.cbFirstSatellite.Visibility = Visibility.Visible;
				this.cbFirstSatellite.IsChecked = new bool?(true);
				this.btFirstSatellite.Visibility = Visibility.Visible;
				this.cbSecondSatellite.Visibility = Visibility.Collapsed;
				this.cbSecondSatellite.IsChecked = new bool?(false);
				this.btSecondSatellite.Visibility = Visibility.Collapsed;
				this.cbThirdSatellite.Visibility = Visibility.Collapsed;
				this.cbThirdSatellite.IsChecked = new bool?(false);
				this.btThirdSatellite.Visibility = Visibility.Collapsed;
				this.cbFourthSatellite.Visibility = Visibility.Collapsed;
				this.cbFourthSatellite.IsChecked = new bool?(false);
				this.btFourthSatellite.Visibility = Visibility.Collapsed;
				break;
			case 1:
				this.cbFirstSatellite.Visibility = Visibility.Visible;
				this.cbFirstSatellite.IsChecked = new bool?(true);
				this.btFirstSatellite.Visibility = Visibility.Visible;
				this.cbSecondSatellite.Visibility = Visibility.Visible;
				this.cbSecondSatellite.IsChecked = new bool?(true);
				this.btSecondSatellite.Visibility = Visibility.Visible;
				this.cbThirdSatellite.Visibility = Visibility.Collapsed;
				this.cbThirdSatellite.IsChecked = new bool?(false);
				this.btThirdSatellite.Visibility = Visibility.Collapsed;
				this.cbFourthSatellite.Visibility = Visibility.Collapsed;
				this.cbFourthSatellite.IsChecked = new bool?(false);
				this.btFourthSatellite.Visibility = Visibility.Collapsed;
				break;
			case 2:
				this.cbFirstSatellite.Visibility = Visibility.Visible;
				this.cbFirstSatellite.IsChecked = new bool?(true);
				this.btFirstSatellite.Visibility = Visibility.Visible;
				this.cbSecondSatellite.Visibility = Visibility.Visible;
				this.cbSecondSatellite.IsChecked = new bool?(true);
				this.btSecondSatellite.Visibility = Visibility.Visible;
				this.cbThirdSatellite.Visibility = Visibility.Visible;
				this.cbThirdSatellite.IsChecked = new bool?(true);
				this.btThirdSatellite.Visibility = Visibility.Visible;
				this.cbFourthSatellite.Visibility = Visibility.Collapsed;
				this.cbFourthSatellite.IsChecked = new bool?(false);
				this.btFourthSatellite.Visibility = Visibility.Collapsed;
				break;
			case 3:
				this.cbFirstSatellite.Visibility = Visibility.Visible;
				this.cbFirstSatellite.IsChecked = new bool?(true);
				this.btFirstSatellite.Visibility = Visibility.Visible;
				this.cbSecondSatellite.Visibility = Visibility.Visible;
				this.cbSecondSatellite.IsChecked = new bool?(true);
				this.btSecondSatellite.Visibility = Visibility.Visible;
				this.cbThirdSatellite.Visibility = Visibility.Visible;
				this.cbThirdSatellite.IsChecked = new bool?(true);
				this.btThirdSatellite.Visibility = Visibility.Visible;
				this.cbFourthSatellite.Visibility = Visibility.Visible;
				this.cbFourthSatellite.IsChecked = new bool?(true);
				this.btFourthSatellite.Visibility = Visibility.Visible;
				break;
			}
		}
		/// <summary>
		/// Each of the four satellite buttons sets DiseqcIndex from 1 to 4 first, because
		/// ShowDiseqcSetting and btDiseqcOK_Click build registry names and array positions from it.
		/// </summary>
		private void btFourthSatellite_Click(object sender, RoutedEventArgs e)
		{
			DiseqcIndex = 4;
			this.ShowDiseqcSetting();
		}
		private void btThirdSatellite_Click(object sender, RoutedEventArgs e)
		{
			DiseqcIndex = 3;
			this.ShowDiseqcSetting();
		}
		private void btSecondSatellite_Click(object sender, RoutedEventArgs e)
		{
			DiseqcIndex = 2;
			this.ShowDiseqcSetting();
		}
		private void btFirstSatellite_Click(object sender, RoutedEventArgs e)
		{
			DiseqcIndex = 1;
			this.ShowDiseqcSetting();
		}
		/// <summary>
		/// Swaps the list view for the edit view and loads the saved values for DiseqcIndex. The
		/// order matters: the saved LNB type is applied first so its preset sets which boxes are
		/// enabled, and the saved oscillator texts then overwrite the preset numbers. When nothing
		/// is saved, type 0 and the default texts are used.
		/// </summary>
		private void ShowDiseqcSetting()
		{
			this.grDiseqc.Visibility = Visibility.Visible;
			this.grDiseqclist.Visibility = Visibility.Collapsed;
			this.cbSkipScramble.Visibility = Visibility.Collapsed;
			this.btScanNow.Visibility = Visibility.Collapsed;
			this.btCountryBack.Visibility = Visibility.Collapsed;
			// Cleared first so the previous satellite's choice doesn't carry over when the saved
			// name matches no item.
			this.cbSatelliteName.SelectedIndex = -1;
			try
			{
				Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
				if (registryKey != null)
				{
					// The saved name is compared with each item's text. The first match is
					// selected, and if none matches, the first item is chosen.
					string b = Convert.ToString(registryKey.GetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "SatelliteName" + DiseqcIndex.ToString()));
					for (int i = 0; i < this.cbSatelliteName.Items.Count; i++)
					{
						if (b == this.cbSatelliteName.Items[i].ToString())
						{
							this.cbSatelliteName.SelectedIndex = i;
							break;
						}
					}
					if (this.cbSatelliteName.Items.Count > 0 && this.cbSatelliteName.SelectedIndex < 0)
					{
						this.cbSatelliteName.SelectedIndex = 0;
					}
					this.cbSelectLNB.SelectedIndex = Convert.ToInt32(registryKey.GetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "LNBType" + DiseqcIndex.ToString(), 0));
					// Calling the handler directly applies the preset even when the stored index
					// equals the current one, since no selection change event occurs in that case.
					this.cbSelectLNB_SelectionChanged(null, null);
					// These replace the numbers the preset just wrote, so saved values win over
					// the preset while the enabled state still comes from the LNB type.
					this.tbLowOscillator.Text = Convert.ToString(registryKey.GetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "LowOscillator" + DiseqcIndex.ToString(), "9750"));
					this.tbLNBSwitch.Text = Convert.ToString(registryKey.GetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "LNBSwitch" + DiseqcIndex.ToString(), "11700"));
					this.tbHighOscillator.Text = Convert.ToString(registryKey.GetValue(SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString() + "HighOscillator" + DiseqcIndex.ToString(), "10600"));
					this.tbMemo.Text = Utility.GetLanuageString("SelectSatellteMemo", "Please select satellite: You have to choose one among the many satellites in the list.Like: Hot brid, Nileast, Amos, etc…") + Environment.NewLine + Environment.NewLine + Utility.GetLanuageString("SelectLNBmemo", "Select LNB: You have to choose the LNB type. If you choose a wrong type, the tuning process will fail, the common choice for most user is: Universal. Please confirm the related information with your satellite provider");
				}
			}
			catch (Exception ex)
			{
				// A failure is logged, and the panel stays open with whatever values were loaded
				// before it.
				InitWindow.MainPanel.WriteErrorMessage("GetSatelliteList error:" + ex.Message);
			}
		}
		/// <summary>
		/// Reverses ShowDiseqcSetting, restoring the list, skip and scan controls and the list's
		/// help text.
		/// </summary>
		private void HideDiseqcSetting()
		{
			this.grDiseqc.Visibility = Visibility.Collapsed;
			this.grDiseqclist.Visibility = Visibility.Visible;
			this.cbSkipScramble.Visibility = Visibility.Visible;
			this.btScanNow.Visibility = Visibility.Visible;
			this.btCountryBack.Visibility = Visibility.Visible;
			this.tbMemo.Text = Utility.GetLanuageString("DiseqcCountMemo", "Count of DiSEqc: Please select the count of DiSEqc you use") + Environment.NewLine + Environment.NewLine + Utility.GetLanuageString("SkipScrambleMemo", "Skip Scrambled Channel: If you want to skip the paid channel, please click this option to decrease the time of scanning") + Environment.NewLine + Environment.NewLine + Utility.GetLanuageString("AdvDiseqcSettingMemo", "”>>”: After decide the count of DiSEqc, you can select the “>>” icon to setup the Satellite and LNB setting in advance");
		}
		/// <summary>
		/// Every section of Country.ini gives a count ACount and names under C1 to Cn, so ACount=2
		/// reads C1 and C2. Each name is appended and num tracks its index. The name is also used
		/// as a section holding ACountryCode; when CheckCountryCode accepts it, that item is
		/// selected, so the last match wins. A missing or non-numeric code makes Convert.ToInt32
		/// throw, which is logged while the name stays listed.
		/// </summary>
		private void GetAnalogCountryList()
		{
			GetIniFile getIniFile = new GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Country.ini");
			string[] allSection = getIniFile.GetAllSection();
			int num = -1;
			string[] array = allSection;
			for (int i = 0; i < array.Length; i++)
			{
				string text = array[i];
				int intValue = getIniFile.GetIntValue(text, "ACount", 0);
				for (int j = 1; j <= intValue; j++)
				{
					string countryName = getIniFile.GetStrValue(text, "C" + Convert.ToString(j), string.Empty);
					this.cbCountry.Items.Add(countryName);
					num++;
					try
					{
						if (this.CheckCountryCode(Convert.ToInt32(getIniFile.GetStrValue(countryName, "ACountryCode", string.Empty))))
						{
							this.cbCountry.SelectedIndex = num;
						}
					}
					catch (Exception ex)
					{
						InitWindow.MainPanel.WriteErrorMessage("GetAnalogCountryList error:" + ex.Message);
					}
				}
			}
			getIniFile.Dispose();
			// With no match the first item is selected. The scan button appears only when the list
			// isn't empty.
			if (this.cbCountry.Items.Count > 0)
			{
				if (this.cbCountry.SelectedIndex < 0)
				{
					this.cbCountry.SelectedIndex = 0;
				}
				this.btScanNow.Visibility = Visibility.Visible;
			}
		}
		/// <summary>
		/// Same as GetAnalogCountryList but counts and names come from DCount and D1 to Dn;
		/// matching still reads each country's ACountryCode.
		/// </summary>
		private void GetDigitalCountryList()
		{
			GetIniFile getIniFile = new GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Country.ini");
			string[] allSection = getIniFile.GetAllSection();
			int num = -1;
			string[] array = allSection;
			for (int i = 0; i < array.Length; i++)
			{
				string text = array[i];
				int intValue = getIniFile.GetIntValue(text, "DCount", 0);
				for (int j = 1; j <= intValue; j++)
				{
					string countryName = getIniFile.GetStrValue(text, "D" + Convert.ToString(j), string.Empty);
					this.cbCountry.Items.Add(countryName);
					num++;
					try
					{
						if (this.CheckCountryCode(Convert.ToInt32(getIniFile.GetStrValue(countryName, "ACountryCode", string.Empty))))
						{
							this.cbCountry.SelectedIndex = num;
						}
					}
					catch (Exception ex)
					{
						InitWindow.MainPanel.WriteErrorMessage("GetDigitalCountryList error:" + ex.Message);
					}
				}
			}
			getIniFile.Dispose();
			if (this.cbCountry.Items.Count > 0)
			{
				if (this.cbCountry.SelectedIndex < 0)
				{
					this.cbCountry.SelectedIndex = 0;
				}
				this.btScanNow.Visibility = Visibility.Visible;
			}
		}
		/// <summary>
		/// Reads Count and C1 to Cn from the DVBS section into the satellite combo box that
		/// ShowDiseqcSetting matches saved names against. A missing key adds an empty item.
		/// </summary>
		private void GetSatelliteList()
		{
			GetIniFile getIniFile = new GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Country.ini");
			int intValue = getIniFile.GetIntValue("DVBS", "Count", 0);
			for (int i = 1; i <= intValue; i++)
			{
				string strValue = getIniFile.GetStrValue("DVBS", "C" + Convert.ToString(i), string.Empty);
				this.cbSatelliteName.Items.Add(strValue);
			}
			getIniFile.Dispose();
		}
		/// <summary>
		/// Reads exactly the same keys as GetDigitalCountryList; only the logged prefix differs.
		/// </summary>
		private void GetFMCountryList()
		{
			GetIniFile getIniFile = new GetIniFile(System.Windows.Forms.Application.StartupPath + "\\Country.ini");
			string[] allSection = getIniFile.GetAllSection();
			int num = -1;
			string[] array = allSection;
			for (int i = 0; i < array.Length; i++)
			{
				string text = array[i];
				int intValue = getIniFile.GetIntValue(text, "DCount", 0);
				for (int j = 1; j <= intValue; j++)
				{
					string countryName = getIniFile.GetStrValue(text, "D" + Convert.ToString(j), string.Empty);
					this.cbCountry.Items.Add(countryName);
					num++;
					try
					{
						if (this.CheckCountryCode(Convert.ToInt32(getIniFile.GetStrValue(countryName, "ACountryCode", string.Empty))))
						{
							this.cbCountry.SelectedIndex = num;
						}
					}
					catch (Exception ex)
					{
						InitWindow.MainPanel.WriteErrorMessage("GetFMCountryList error:" + ex.Message);
					}
				}
			}
			getIniFile.Dispose();
			if (this.cbCountry.Items.Count > 0)
			{
				if (this.cbCountry.SelectedIndex < 0)
				{
					this.cbCountry.SelectedIndex = 0;
				}
				this.btScanNow.Visibility = Visibility.Visible;
			}
		}
		private void cbScanSpeed_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// -1 means no selection and changes nothing.
			if (this.cbScanSpeed.SelectedIndex != -1)
			{
				Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
				if (registryKey != null)
				{
					registryKey.SetValue("ScanSpeed", this.cbScanSpeed.SelectedIndex);
					// Indexes 1 and 2 pick their own intervals and ParserTime, and any other
					// index, including 0, gets the middle set. The intervals change only when the
					// registry key could be opened.
					switch (this.cbScanSpeed.SelectedIndex)
					{
					case 1:
						InitWindow.MainPanel.DVBTScanInterval = 150;
						InitWindow.MainPanel.ATSCScanInterval = 500;
						registryKey.SetValue("ParserTime", 7000);
						break;
					case 2:
						InitWindow.MainPanel.DVBTScanInterval = 600;
						InitWindow.MainPanel.ATSCScanInterval = 2000;
						registryKey.SetValue("ParserTime", 25000);
						break;
					default:
						InitWindow.MainPanel.DVBTScanInterval = 300;
						InitWindow.MainPanel.ATSCScanInterval = 1000;
						registryKey.SetValue("ParserTime", 15000);
						break;
					}
				}
			}
		}
		/// <summary>
		/// A device change hides every input, country and scan control and resets the tuner to 0,
		/// so later lookups by SelectedTunerIndex start at the new device's first tuner.
		/// </summary>
		private void cbDevice_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			this.cbSource.Visibility = Visibility.Collapsed;
			this.lbSource.Visibility = Visibility.Collapsed;
			this.btSource.Visibility = Visibility.Collapsed;
			this.cbInputType.Visibility = Visibility.Collapsed;
			this.lbInputType.Visibility = Visibility.Collapsed;
			this.btInputType.Visibility = Visibility.Collapsed;
			this.cbCountry.Visibility = Visibility.Collapsed;
			this.lbCountry.Visibility = Visibility.Collapsed;
			this.btScanNow.Visibility = Visibility.Collapsed;
			this.cbSpacing.Visibility = Visibility.Collapsed;
			this.btDefaultTable.Visibility = Visibility.Collapsed;
			this.pbScan.Visibility = Visibility.Collapsed;
			this.lbScanTime.Visibility = Visibility.Collapsed;
			this.tbScanResult.Visibility = Visibility.Collapsed;
			this.cbSymbolRate.Visibility = Visibility.Collapsed;
			this.lbSymbolRate.Visibility = Visibility.Collapsed;
			this.SelectedTunerIndex = 0;
		}
		/// <summary>
		/// Lists DevName for the first TotalDeviceCount devices and selects the first.
		/// </summary>
		private void cbDevice_Loaded(object sender, RoutedEventArgs e)
		{
			this.cbDevice.Items.Clear();
			for (int i = 0; i < InitWindow.MainPanel.DevInfo.TotalDeviceCount; i++)
			{
				this.cbDevice.Items.Add(InitWindow.MainPanel.DevInformation[i].DevName);
			}
			this.cbDevice.SelectedIndex = 0;
		}
		/// <summary>
		/// Runs on the worker thread started by CheckA_timer_Tick, from the current scanch to the
		/// end of iAfreqtable. A nonzero entry is tuned and its lock state read into aInfo; a zero
		/// entry counts as unlocked without tuning. Controls are reached only through
		/// Dispatcher.Invoke, which waits until the UI thread has run each delegate.
		/// </summary>
		private void AScanThread()
		{
			Action showDebug = null;
			Action addScanResult = null;
			Action showProgress = null;
			bool isLock = false;
			// Stays false until the last UI step sets it, so other code can tell when saving and
			// tuner restoration are complete.
			this.isFinishThread = false;
			while (this.scanch < this.iAfreqtable.Length)
			{
				// Clearing isScan stops the loop before the next entry, but the finishing steps
				// below still run and save aInfo as it stands.
				if (!this.isScan)
				{
					break;
				}
				if (this.iAfreqtable[this.scanch] != 0)
				{
					InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATVForm[SelectedTunerIndex].analogTV.setFrequency(this.iAfreqtable[this.scanch]);
					InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATVForm[SelectedTunerIndex].analogTV.getIsLocked(ref isLock);
					this.aInfo[this.scanch].IndexNum = this.scanch;
					this.aInfo[this.scanch].CHName = "CH " + (this.scanch + 1).ToString();
					this.aInfo[this.scanch].CHNum = this.scanch + 1;
					this.aInfo[this.scanch].IsLock = true;
					this.aInfo[this.scanch].Standard = InitWindow.MainPanel.VideoStandard;
					this.aInfo[this.scanch].Frequency = this.iAfreqtable[this.scanch];
					this.aInfo[this.scanch].AudioMode = 0;
					this.aInfo[this.scanch].VideoBrightness = -300;
					if ((InitWindow.MainPanel.Debug & 1) == 1)
					{
						// The delegates are created once and reused; they read this.scanch and
						// isLock when they run, and because Invoke is synchronous they show the
						// current entry.
						this.Dispatcher.Invoke(showDebug ?? (showDebug = delegate
						{
							this.tbDebug.Visibility = Visibility.Visible;
							this.tbDebug.Text = this.iAfreqtable[this.scanch].ToString() + " L:" + isLock.ToString();
						}), DispatcherPriority.ApplicationIdle, new object[0]);
					}
					System.Windows.Forms.Application.DoEvents();
				}
				else
				{
					isLock = false;
				}
				// IsLock is set true above for every tuned entry and corrected here from the real
				// lock result. Only locked entries raise scandcount and add their frequency to the
				// result list.
				if (isLock)
				{
					this.scandcount++;
					this.aInfo[this.scanch].IsLock = true;
					this.Dispatcher.Invoke(addScanResult ?? (addScanResult = delegate
					{
						this.tbScanResult.Text = this.tbScanResult.Text + this.aInfo[this.scanch].Frequency + Environment.NewLine;
						this.tbScanResult.ScrollToEnd();
					}), DispatcherPriority.ApplicationIdle, new object[0]);
				}
				else
				{
					this.aInfo[this.scanch].IsLock = false;
				}
				// With 3 locked out of the first 10 entries the label reads "3/10"; pbScan.Maximum
				// was set to the table length when the scan started.
				this.Dispatcher.Invoke(showProgress ?? (showProgress = delegate
				{
					this.lbChannelCount.Content = this.scandcount.ToString() + "/" + (this.scanch + 1).ToString();
					this.pbScan.Value = (double)(this.scanch + 1);
				}), DispatcherPriority.ApplicationIdle, new object[0]);
				try
				{
					// Estimated total is elapsed / entries done * entries left + elapsed. With 20
					// s elapsed, scanch 9 and 100 entries: 20/10*91+20 = 202.
					int totalSeconds = Convert.ToInt32(this.PassTime.TotalSeconds / (double)(this.scanch + 1) * (double)(this.iAfreqtable.Length - this.scanch) + this.PassTime.TotalSeconds);
					int hour1 = 0;
					int hour2 = 0;
					int min1 = 0;
					int min2 = 0;
					int sec1 = 0;
					int sec2 = 0;
					// Each digit is taken separately: 202 gives sec2=2, sec1=(200%60)/10=2, min2=3
					// and zero hours, shown as "00:03:22". Each digit is taken modulo 10, so hours
					// above 99 wrap.
					sec2 = totalSeconds % 10;
					sec1 = (totalSeconds - sec2) % 60 / 10;
					min2 = totalSeconds / 60 % 10;
					min1 = totalSeconds / 60 / 10 % 10;
					hour2 = totalSeconds / 3600 % 10;
					hour1 = totalSeconds / 3600 / 10 % 10;
					base.Dispatcher.Invoke(new Action(delegate
					{
						this.lbScanTime.Content = string.Concat(new string[]
						{
							this.PassTime.ToString(),
							" / ",
							hour1.ToString(),
							hour2.ToString(),
							":",
							min1.ToString(),
							min2.ToString(),
							":",
							sec1.ToString(),
							sec2.ToString()
						});
					}), DispatcherPriority.ApplicationIdle, new object[0]);
				}
				catch (Exception ex)
				{
					// A failed estimate is logged and the scan continues.
					InitWindow.MainPanel.WriteErrorMessage("scan time: " + ex.Message);
				}
				this.scanch++;
			}
			// Stops the elapsed-time timer, adds one second, shows the elapsed time as both
			// elapsed and total, then resets PassTime to zero for the next scan.
			this.Dispatcher.Invoke(new Action(delegate
			{
				this.CountScanTime.IsEnabled = false;
				this.PassTime += TimeSpan.Parse("0:0:1");
				this.lbScanTime.Content = this.PassTime.ToString() + " / " + this.PassTime.ToString();
				this.PassTime = TimeSpan.Parse("0");
				this.pbScan.Visibility = Visibility.Collapsed;
				this.lbScanTime.Visibility = Visibility.Collapsed;
			}), DispatcherPriority.ApplicationIdle, new object[0]);
			ChannelConfig.chConfig chConfig = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);
			this.Dispatcher.Invoke(new Action(delegate
			{
				Label channelCountLabel = this.lbChannelCount;
				channelCountLabel.Content = channelCountLabel.Content + " " + Utility.GetLanuageString("ScanOver", "Scan Over");
			}), DispatcherPriority.ApplicationIdle, new object[0]);
			// Tunes the analog device back with chanow once scanning ends.
			InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATVForm[SelectedTunerIndex].analogTV.setChannel(this.chanow);
			// The tuner form's table only grows; when it is already longer, entries past the scan
			// table keep their earlier values.
			if (InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATVForm[SelectedTunerIndex].aInfo.Length < this.iAfreqtable.Length)
			{
				InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATVForm[SelectedTunerIndex].aInfo = new ChannelConfig.AnalogCHInfo[this.iAfreqtable.Length];
			}
			for (int i = 0; i < this.iAfreqtable.Length; i++)
			{
				InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATVForm[SelectedTunerIndex].aInfo[i] = this.aInfo[i];
			}
			// The input type's text is compared with the localized "Antenna" and "Cable". If
			// neither matches, CableofAntenna keeps its previous value. The synchronous Invoke
			// sets the flag before the file choice below.
			this.Dispatcher.Invoke(new Action(delegate
			{
				if (this.cbInputType.SelectedItem.ToString().Contains(Utility.GetLanuageString("Antenna", "Antenna")))
				{
					this.CableofAntenna = true;
					return;
				}
				if (this.cbInputType.SelectedItem.ToString().Contains(Utility.GetLanuageString("Cable", "Cable")))
				{
					this.CableofAntenna = false;
				}
			}), DispatcherPriority.ApplicationIdle, new object[0]);
			// A true flag writes Antenna.ini and a false one writes Cable.ini.
			if (this.CableofAntenna)
			{
				chConfig.setRecord(InitWindow.SettingFolder, "\\ChannelTable\\Antenna.ini", false, InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATVForm[SelectedTunerIndex].aInfo);
			}
			else
			{
				chConfig.setRecord(InitWindow.SettingFolder, "\\ChannelTable\\Cable.ini", false, InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATVForm[SelectedTunerIndex].aInfo);
			}
			// Re-enables the tuner form disabled by CheckA_timer_Tick, sets ChannelNow to 159 and
			// steps up once, calls Mute(-1) where the tick called Mute(1), and rebuilds the
			// channel list.
			this.Dispatcher.Invoke(new Action(delegate
			{
				InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATVForm[SelectedTunerIndex].Enabled = true;
				InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATVForm[SelectedTunerIndex].ChannelNow = 159;
				InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATVForm[SelectedTunerIndex].ChannelUp();
				InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATVForm[SelectedTunerIndex].Mute(-1);
				InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].ATVForm[SelectedTunerIndex].SetChannelList();
			}), DispatcherPriority.ApplicationIdle, new object[0]);
			// For devices flagged E390, the registry flag set to "1" when the scan started is set
			// back to "0".
			if (InitWindow.MainPanel.DeviceIs[SelectedDeviceIndex].E390)
			{
				Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Trident", true);
				if (registryKey != null)
				{
					registryKey.SetValue("TridentScan", "0");
				}
			}
			// isFinishThread is set last, after the controls are re-enabled, so seeing it true
			// means the whole scan has been wrapped up.
			this.Dispatcher.Invoke(new Action(delegate
			{
				this.isScan = false;
				this.EnableTab();
				this.ButtonPanel.IsEnabled = true;
				this.cbCountry.IsEnabled = true;
				this.btScanNow.Content = Utility.GetLanuageString("Scan", "Scan");
				this.btDefaultTable.IsEnabled = true;
				this.btCountryBack.IsEnabled = true;
				this.isFinishThread = true;
			}), DispatcherPriority.ApplicationIdle, new object[0]);
		}
		/// <summary>
		/// Polls until the selected device's analogTV exists, then disables the timer so the scan
		/// starts only once. It looks the device up by cbDevice.SelectedIndex, while AScanThread
		/// uses SelectedDeviceIndex.
		/// </summary>
		private void CheckA_timer_Tick(object sender, EventArgs e)
		{
			if (InitWindow.MainPanel.DeviceNow[this.cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].analogTV != null)
			{
				this.CheckA_timer.IsEnabled = false;
				InitWindow.MainPanel.DeviceNow[this.cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].Enabled = false;
				InitWindow.MainPanel.DeviceNow[this.cbDevice.SelectedIndex].ATVForm[SelectedTunerIndex].Mute(1);
				if (InitWindow.MainPanel.DeviceIs[this.cbDevice.SelectedIndex].E390)
				{
					Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Trident", true);
					if (registryKey != null)
					{
						registryKey.SetValue("TridentScan", "1");
					}
				}
				// Must be reset before the thread starts, because AScanThread begins at the
				// current scanch.
				this.scanch = 0;
				this.scandcount = 0;
				this.lbChannelCount.Content = string.Empty;
				this.lbChannelCount.Visibility = Visibility.Visible;
				// A new Thread is a foreground thread by default, so the process stays alive until
				// the scan ends.
				Thread scanThread = new Thread(new ThreadStart(this.AScanThread));
				scanThread.Start();
				// The progress controls are set up after Start, but the worker's first Invoke
				// waits for the UI thread, which is busy in this handler until it returns.
				this.CountScanTime.IsEnabled = true;
				this.lbScanTime.Visibility = Visibility.Visible;
				this.pbScan.Visibility = Visibility.Visible;
				this.pbScan.Maximum = (double)this.iAfreqtable.Length;
				this.pbScan.Value = 0.0;
				this.tbScanResult.Text = string.Empty;
				this.tbScanResult.Visibility = Visibility.Visible;
				this.lbScanTime.Content = "00:00:00 / 00:00:00";
			}
		}
	}
}
