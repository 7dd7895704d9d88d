/*
 * Holds the Wizard's UI steps for a channel scan: mirroring checkbox states into fields, updating
 * the progress bar, result text, channel count and elapsed time, and restoring the tuner and the
 * controls when a scan ends. Each method reads or writes WPF controls, so it must run on the
 * window's dispatcher thread. Check and DelegateProcess7 end a scan for the two tuner form
 * collections, CTVForm and STVForm; both use the same SelectedDeviceIndex and SelectedTunerIndex
 * and set isFinishThread only after every other step.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using ChannelConfig;
using DeviceInfo;


namespace VelneBex
{
    /// <summary>
    /// Wizard.xaml 的互動邏輯
    /// </summary>
    public partial class Wizard : Window
    {
        /// <summary>
        /// Brings the CTVForm tuner back into use in a fixed order: enable it, switch to channel 0,
        /// register the EPG callback again and turn EPG on, call Mute(-1), and rebuild its channel
        /// list. Only then does it clear isScan, restore the button caption, re-enable the
        /// settings, and finally set isFinishThread.
        /// </summary>
        private void Check()
        {
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].Enabled = true;
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].SwitchChannel(0);
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].ReregistryEPGCallback();
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].CTV.setEPGStatus(true);
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].Mute(-1);
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].CTVForm[SelectedTunerIndex].SetChannelList();
            isScan = false;

            btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Scan", "Scan");

            btDefaultTable.IsEnabled = true;
            btCountryBack.IsEnabled = true;
            cbCountry.IsEnabled = true;
            cbSymbolRate.IsEnabled = true;
            cbCheckLock.IsEnabled = true;
            cbSkipTestChannel.IsEnabled = true;
            cbSkipScramble.IsEnabled = true;

            btApply.IsEnabled = true;
            isFinishThread = true;
        }

        /// <summary>
        /// scanch is offset by one, so a value of 0 shows progress 1; for example, 4 shows 5.
        /// </summary>
        private void DelegateProcess()
        {
            pbScan.Value = scanch + 1;

        }

        /// <summary>
        /// Reads the checkbox into skiptest. A null, indeterminate state counts as unchecked.
        /// </summary>
        private void DelegateProcess1()
        {
            if (cbSkipTestChannel.IsChecked == true && cbSkipTestChannel.IsChecked != null)
            {
                skiptest = true;

            }
            else
            {
                skiptest = false;
            }

        }

        /// <summary>
        /// Same rule as DelegateProcess1, but for skipscramble.
        /// </summary>
        private void DelegateProcess2()
        {
            if (cbSkipScramble.IsChecked == true && cbSkipScramble.IsChecked != null)
            {
                skipscramble = true;
            }
            else
            {
                skipscramble = false;
            }
        }

        /// <summary>
        /// Adds a line break after the latest result and scrolls to it.
        /// </summary>
        private void DelegateProcess3()
        {
            tbScanResult.Text += System.Environment.NewLine;
            tbScanResult.ScrollToEnd();
        }

        /// <summary>
        /// With scandcount 12, this shows "12" followed by the localized word for "Channel".
        /// </summary>
        private void DelegateProcess4()
        {
            lbChannelCount.Content = scandcount.ToString() + " " + TalviVelUtility.Utility.GetLanuageString("Channel", "Channel");
        }
        /// <summary>
        /// Adds one second to PassTime and shows it. It then resets PassTime to zero, so the next
        /// scan starts from 0, and hides the progress bar and time label.
        /// </summary>
        private void DelegateProcess10()
        {
            PassTime += TimeSpan.Parse("0:0:1");
            lbScanTime.Content = PassTime.ToString() + " / " + PassTime.ToString();
            PassTime = TimeSpan.Parse("0");
            pbScan.Visibility = System.Windows.Visibility.Hidden;
            lbScanTime.Visibility = System.Windows.Visibility.Hidden;
        }
        /// <summary>
        /// Appends to the existing label text instead of replacing it, so it must run after
        /// DelegateProcess4: "12 Channel" becomes "12 Channel  Scan Over".
        /// </summary>
        private void DelegateProcess5()
        {
            lbChannelCount.Content += "  " + TalviVelUtility.Utility.GetLanuageString("ScanOver", "Scan Over");

        }
        /// <summary>
        /// Clears the channel text on the main panel and on the selected STVForm tuner.
        /// </summary>
        private void DelegateProcess6()
        {
            InitWindow.MainPanel.lbChannel.Text = string.Empty;
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].ChannelMessage = string.Empty;
        }
        /// <summary>
        /// Does the same as Check for the STVForm tuner, and also stops and restarts satelliteTV
        /// after the list is rebuilt. It re-enables the DiSEqC and satellite controls as well, and
        /// switches to channel 0 again before setting isFinishThread.
        /// </summary>
        private void DelegateProcess7()
        {
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].Enabled = true;
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].SwitchChannel(0);
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].ReregistryEPGCallback();
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.setEPGStatus(true);
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].Mute(-1);
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].SetChannelList();
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.stop();
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].satelliteTV.run();
            isScan = false;
            btScanNow.Content = TalviVelUtility.Utility.GetLanuageString("Scan", "Scan");

            btDefaultTable.IsEnabled = true;
            btCountryBack.IsEnabled = true;
            cbCountry.IsEnabled = true;
            cbSymbolRate.IsEnabled = true;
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
            btApply.IsEnabled = true;
            InitWindow.MainPanel.DeviceNow[SelectedDeviceIndex].STVForm[SelectedTunerIndex].SwitchChannel(0);
            isFinishThread = true;
            
        }    
    }
}
