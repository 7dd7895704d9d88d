/*
 * Code-behind for part of the setup window: it sets fixed font sizes on its controls, resets or
 * fills panels when they become visible, and writes option changes to the per-user registry key
 * named by InitWindow.RegKey, in some cases also to fields of InitWindow.MainPanel. Handlers read
 * device state through InitWindow.MainPanel, whose focus IDs pick the device and tuner to act on,
 * with -1 meaning none. The two audio-output handlers work as a pair. The analog panel's
 * visibility handler fills the combo box, restores the saved render and selects it. The selection
 * handler then applies and saves a render only when it differs from the current one. In both audio
 * handlers, exceptions are caught and passed to MainPanel.WriteErrorMessage instead of being
 * rethrown.
 */
namespace VelneBex
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using Microsoft.Win32;
    using TalviVelUtility;
    using System.IO;
    using System.Windows.Controls.Primitives;
    using System.Windows.Threading;
    using KW.TVSDK.AnalogTV;

    /// <summary>
    /// Interaction logic for Setup_SetupForm.xaml
    /// </summary>
    public partial class SetupSetupForm : Window
    {
        #region ChangeFontSize

        /// <summary>
        /// Assigns a fixed size, in WPF device-independent units, to each named control, grouped
        /// roughly by panel. Most buttons and values get 12 and most labels get 16, with a few
        /// exceptions such as 10, 18 and 36. A control added to the window keeps its XAML size
        /// unless a line for it is added here.
        /// </summary>
        private void ChangeFontSize()
        {

            tbSleep.FontSize = 12; 
            btAnalogSetting.FontSize = 12; 
            btMarquee.FontSize = 12; 
            btUpdate.FontSize = 12; 
            btSnapshot.FontSize = 12; 
            btScan.FontSize = 12; 
            btUI.FontSize = 12; 
            btOther.FontSize = 12; 
            btMultiView.FontSize = 12;
            btApply.FontSize = 12; 
            btOK.FontSize = 12;
            btCancel.FontSize = 12;

            // Sleep-timer and power-action controls: the time label and the log-off, reboot,
            // shutdown, hibernate and close options.
            lbTime.FontSize = 16; 
            rLogOff.FontSize = 16; 
            rReboot.FontSize = 16; 
            rShutdown.FontSize = 16; 
            btPower.FontSize = 12; 
            rHibernate.FontSize = 16; 
            btCancelSleep.FontSize = 12; 
            lbMin.FontSize = 16; 
            rCloseAP.FontSize = 16;

            // Marquee panel controls: repeat count, distance, move and next intervals with their
            // unit labels, and the text or text-file inputs.
            cbRepeatCount.FontSize = 14; 
            lbRepeatCountValue.FontSize = 12; 
            lbDistanceValue.FontSize = 12; 
            lbMoveIntervalValue.FontSize = 12; 
            lbDistance.FontSize = 14; 
            lbMoveInterval.FontSize = 14; 
            lbNextIntervalValue.FontSize = 12; 
            lbNextInterval.FontSize = 14; 
            lbRepeatCountValueUnit.FontSize = 12; 
            lbDistanceValueUnit.FontSize = 12; 
            lbMoveIntervalValueUnit.FontSize = 12; 
            lbNextInteralValueUnit.FontSize = 12; 
            tbMarqueeContent.FontSize = 12; 
            lbMarqueeContent.FontSize = 14; 
            tbMarqueeTextFile.FontSize = 12; 
            btApplyText.FontSize = 10; 
            btSelectTextFile.FontSize = 10; 
            rbInputText.FontSize = 12; 
            rbSelectFile.FontSize = 12; 
            btStartMarquee.FontSize = 12;

            lbDenoiselevel.FontSize = 16; 
            cbAdvDenoise.FontSize = 16; 
            lbDenoiseValue.FontSize = 12; 
            cbAnalogAudioOutput.FontSize = 12; 
            lbAnalogAudioOutput.FontSize = 16; 
            cbMultiLanguage.FontSize = 12; 
            lbMultiLnaguage.FontSize = 16; 
            cbEnableDefaultSource.FontSize = 16; 
            btRM.FontSize = 12; 
            lbBoss.FontSize = 16; 
            cbFNkey.FontSize = 12; 
            lbMinKey.FontSize = 12; 
            lbMinAdd.FontSize = 36; 
            cbMinAlphakey.FontSize = 12; 
            lbRestoreKey.FontSize = 12; 
            lbFNKey.FontSize = 12; 
            cbTimeZone.FontSize = 12; 
            lbTimeZone.FontSize = 16; 

            cbAutoUpdate.FontSize = 16; 
            btUpdateCheck.FontSize = 12; 
            btUpdateStart.FontSize = 12; 
            btUpdatePause.FontSize = 12; 
            btUpdateAbort.FontSize = 12; 

            // The scan panel's step rows follow: device, source, input type and country, then the
            // scan result and advanced-option controls.
            cbDevice.FontSize = 14;
            lbDevice.FontSize = 16;
            btDevice.FontSize = 12;

            cbSource.FontSize = 14; 
            lbSource.FontSize = 16; 
            btSource.FontSize = 12; 
            btSourceBack.FontSize = 12; 

            cbInputType.FontSize = 14; 
            lbInputType.FontSize = 16; 
            btInputType.FontSize = 12; 
            btInputTypeBack.FontSize = 12; 

            cbCountry.FontSize = 14; 
            lbCountry.FontSize = 16; 

            btCountryBack.FontSize = 12; 
            btDefaultTable.FontSize = 12; 
            btScanNow.FontSize = 12; 
            lbChannelCount.FontSize = 16; 
            cbSpacing.FontSize = 12; 
            tbScanResult.FontSize = 12; 
            lbScanTime.FontSize = 16; 

            cb8VSB.FontSize = 12; 
            cbQAMSTD.FontSize = 12; 
            cbQAMHRC.FontSize = 12; 
            cbQAMIRC.FontSize = 12; 
            lbAdvOption.FontSize = 18; 
            cbCheckLock.FontSize = 12; 
            cbAntenna.FontSize = 12; 
            cbSkipTestChannel.FontSize = 12; 
            cbSkipScramble.FontSize = 12; 
            tbDebug.FontSize = 14; 
            cbSymbolRate.FontSize = 14; 
            lbSymbolRate.FontSize = 16;

            cbTransparent.FontSize = 16; 
            cbColor.FontSize = 12; 
            lbColor.FontSize = 16; 
            cbBackgroundColor.FontSize = 12; 
            lbBackgroundColor.FontSize = 16; 
            lbBorderSize.FontSize = 16; 
            cbBackground.FontSize = 16; 
            cbChangeThtme.FontSize = 16; 
            lbChangeTheme.FontSize = 16; 
            tbBackgroundPath.FontSize = 12; 
            btBackground.FontSize = 12; 
            lbTransparentlevel.FontSize = 16; 
            lbPanelSize.FontSize = 16; 

            cbCountMV.FontSize = 14; 
            lbMultiView.FontSize = 16; 
            lbDefaultMVnumber.FontSize = 14; 
            lbModeMV.FontSize = 14; 
            rbMVPOP.FontSize = 12; 
            rbMVPIP.FontSize = 12; 
            lbTVWall.FontSize = 16; 
            lbModeTW.FontSize = 14; 
            rbTWPOP.FontSize = 12; 
            rbTWPIP.FontSize = 12; 
            cbCountTW.FontSize = 14; 
            lbDefaultTWnumber.FontSize = 14;

            lbSVideoStandard.FontSize = 16; 
            cbSVideoStandard.FontSize = 14; 
            lbCompositeStandard.FontSize = 16; 
            cbCompositeStandard.FontSize = 14; 
            lbYpbprStandard.FontSize = 16; 
            cbYpbprStandard.FontSize = 14;


            // Satellite and LNB settings: the two oscillator frequencies and the switch frequency,
            // each with its MHz label, then the DiSEqC count and the per-satellite combo boxes and
            // buttons.
            lbSatelliteName.FontSize = 16; 
            cbSatelliteName.FontSize = 14; 
            lbLowOscillator.FontSize = 12; 
            lbHighOscillator.FontSize = 12; 
            lbLNBSwitch.FontSize = 12; 
            lbMHZ1.FontSize = 12; 
            lbMHZ2.FontSize = 12; 
            lbMHZ3.FontSize = 12; 
            tbLowOscillator.FontSize = 12; 
            tbHighOscillator.FontSize = 12; 
            tbLNBSwitch.FontSize = 12; 
            lbSelectLNB.FontSize = 16; 
            cbSelectLNB.FontSize = 14; 
            btDiseqcOK.FontSize = 12; 
            btDiseqcCancel.FontSize = 12; 
            cbDiseqc.FontSize = 14; 
            lbDiseqcCount.FontSize = 16; 

            cbFirstSatellite.FontSize = 12;  
            cbSecondSatellite.FontSize = 12; 
            cbThirdSatellite.FontSize = 12;
            cbFourthSatellite.FontSize = 12; 
            btFirstSatellite.FontSize = 12; 
            btSecondSatellite.FontSize = 12; 
            btThirdSatellite.FontSize = 12; 
            btFourthSatellite.FontSize = 12; 

        }
        #endregion ChangeFontSize

        #region AnalogPanel Event
        /// <summary>
        /// Applies the chosen audio renderer to the focused tuner. It uses the analog tuner when
        /// both FocusDeviceID and FocusAtunerID are set. Otherwise it falls back to FocusCaptureID
        /// and a capture form. If the analog ID is set but its form is null, nothing happens and
        /// the capture branch is not tried.
        /// </summary>
        private void cbAnalogAudioOutput_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int devID = InitWindow.MainPanel.FocusDeviceID;
            int tunerID = InitWindow.MainPanel.FocusAtunerID;
            if (devID != -1 && tunerID != -1)
            {
                if (InitWindow.MainPanel.DeviceNow[devID].ATVForm[tunerID] != null)
                {
                    try
                    {
                        string audiooutput = string.Empty;
                        // The current renderer is read first, so a selection that matches it, such
                        // as the one made by ATVPanel_IsVisibleChanged right after it applies the
                        // same value, causes no second set and no registry write.
                        InitWindow.MainPanel.DeviceNow[devID].ATVForm[tunerID].analogTV.getAudioRender(ref audiooutput);
                        // When nothing is selected, for example after Items.Clear, SelectedValue
                        // is null and this call throws into the catch below, which only logs.
                        string value = cbAnalogAudioOutput.SelectedValue.ToString();
                        if (audiooutput != value)
                        {
                            InitWindow.MainPanel.DeviceNow[devID].ATVForm[tunerID].analogTV.setAudioRender(value);
                            RegistryKey ccKey = Registry.CurrentUser.OpenSubKey(@InitWindow.RegKey, true);
                            // The value name is the device ID and tuner ID written as decimal text
                            // followed by a fixed suffix, so device 1 and tuner 0 give
                            // "10AAudioOutput". ATVPanel_IsVisibleChanged reads the same name
                            // back.
                            if (ccKey != null)
                                ccKey.SetValue(Convert.ToString(devID) + Convert.ToString(tunerID) + "AAudioOutput", value);
                        }
                    }
                    catch (Exception ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("Set Audio " + ex.Message);
                    }
                }
            }
            else
            {
                // Reached when no device is focused or no analog tuner is focused. The device ID
                // is checked again here because the first test may have failed on it.
                tunerID = InitWindow.MainPanel.FocusCaptureID;
                if (devID != -1 && tunerID != -1 && InitWindow.MainPanel.DeviceNow[devID].CaptureTVForm[tunerID] != null)
                {
                    try
                    {
                        string audiooutput = string.Empty;
                        InitWindow.MainPanel.DeviceNow[devID].CaptureTVForm[tunerID].capTV.getAudioRender(ref audiooutput);
                        string value = cbAnalogAudioOutput.SelectedValue.ToString();
                        if (audiooutput != value)
                        {
                            // The capture path saves under the same devID+ID naming as the analog
                            // path, so it shares the value name format read back on panel show.
                            InitWindow.MainPanel.DeviceNow[devID].CaptureTVForm[tunerID].capTV.setAudioRender(value);
                            RegistryKey ccKey = Registry.CurrentUser.OpenSubKey(@InitWindow.RegKey, true);
                            if (ccKey != null)
                                ccKey.SetValue(Convert.ToString(devID) + Convert.ToString(tunerID) + "AAudioOutput", value);
                        }
                    }
                    catch (Exception ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("Set Audio " + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Runs each time the panel's visibility changes, whether it is shown or hidden, because no
        /// visibility test is made. It rebuilds the renderer list for the focused analog tuner, or
        /// for the focused capture tuner when no analog tuner is focused. It then reads the saved
        /// choice, falling back to the first listed renderer, applies it if it differs from the
        /// current one, and selects it in the combo box.
        /// </summary>
        private void ATVPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            int devID = InitWindow.MainPanel.FocusDeviceID;            
            int tunerID = InitWindow.MainPanel.FocusAtunerID;
            if (devID != -1 && tunerID != -1)
            {
                if (InitWindow.MainPanel.DeviceNow[devID].ATVForm[tunerID] != null)
                {
                    try
                    {                        

                        List<string> supportedAudioOutput = new List<string>();
                        InitWindow.MainPanel.DeviceNow[devID].ATVForm[tunerID].analogTV.getAvailAudioRender(supportedAudioOutput);

                        // Clearing the items can itself raise cbAnalogAudioOutput_SelectionChanged
                        // with an empty selection before the list is refilled.
                        cbAnalogAudioOutput.Items.Clear();
                        for (int i = 0; i < supportedAudioOutput.Count; ++i)
                        {
                            cbAnalogAudioOutput.Items.Add(supportedAudioOutput[i]);
                        }

                        string value = string.Empty;

                        RegistryKey ccKey = Registry.CurrentUser.OpenSubKey(@InitWindow.RegKey, true);
                        if (ccKey != null)
                            value = Convert.ToString(ccKey.GetValue(Convert.ToString(devID) + Convert.ToString(tunerID) + "AAudioOutput", supportedAudioOutput[0]));

                        string audiooutput = string.Empty;
                        InitWindow.MainPanel.DeviceNow[devID].ATVForm[tunerID].analogTV.getAudioRender(ref audiooutput);
                        // When the registry key cannot be opened, value keeps its initial string
                        // and that string is compared and applied as-is.
                        if (audiooutput != value)
                        {
                            InitWindow.MainPanel.DeviceNow[devID].ATVForm[tunerID].analogTV.setAudioRender(value);
                        }

                        // The combo box selection follows value, the render just applied. If it
                        // is not in the list, nothing is selected. Setting
                        // SelectedIndex fires cbAnalogAudioOutput_SelectionChanged.
                        for (int i = 0; i < supportedAudioOutput.Count; i++)
                        {
                            if (cbAnalogAudioOutput.Items[i].ToString() == value)
                            {
                                cbAnalogAudioOutput.SelectedIndex = i;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("Set Audio " + ex.Message);
                    }
                }
            }
            else
            {
                // Same sequence as the analog branch, using the capture form's capTV object and
                // FocusCaptureID.
                tunerID = InitWindow.MainPanel.FocusCaptureID;
                if (devID != -1 && tunerID != -1 && InitWindow.MainPanel.DeviceNow[devID].CaptureTVForm[tunerID] != null)
                {
                    try
                    {
                        List<string> supportedAudioOutput = new List<string>();
                        InitWindow.MainPanel.DeviceNow[devID].CaptureTVForm[tunerID].capTV.getAvailAudioRender(supportedAudioOutput);

                        cbAnalogAudioOutput.Items.Clear();
                        for (int i = 0; i < supportedAudioOutput.Count; ++i)
                        {
                            cbAnalogAudioOutput.Items.Add(supportedAudioOutput[i]);
                        }

                        string value = string.Empty;

                        RegistryKey ccKey = Registry.CurrentUser.OpenSubKey(@InitWindow.RegKey, true);
                        if (ccKey != null)
                            value = Convert.ToString(ccKey.GetValue(Convert.ToString(devID) + Convert.ToString(tunerID) + "AAudioOutput", supportedAudioOutput[0]));

                        string audiooutput = string.Empty;
                        InitWindow.MainPanel.DeviceNow[devID].CaptureTVForm[tunerID].capTV.getAudioRender(ref audiooutput);
                        if (audiooutput != value)
                        {
                            InitWindow.MainPanel.DeviceNow[devID].CaptureTVForm[tunerID].capTV.setAudioRender(value);
                        }

                        // As above, the loop selects the matching item and raises the selection
                        // handler. That handler finds the renderer already set and does nothing.
                        for (int i = 0; i < supportedAudioOutput.Count; i++)
                        {
                            if (cbAnalogAudioOutput.Items[i].ToString() == value)
                            {
                                cbAnalogAudioOutput.SelectedIndex = i;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("Set Audio " + ex.Message);
                    }
                }
            }
        }
        #endregion AnalogPanel Event

        /// <summary>
        /// Runs on both show and hide, but acts only when the window has become visible. It opens
        /// the "other" page by calling its click handler with null sender and arguments, then shows
        /// or hides the navigation buttons by device count.
        /// </summary>
        private void SetupSetupForm_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.Visibility == Visibility.Visible)
            {
                // Because sender and event arguments are null here, btOther_Click must not depend
                // on them.
                btOther_Click(null, null);

                if (InitWindow.MainPanel.DevInfo.TotalDeviceCount > 0)
                {                    
                    btMarquee.Visibility = Visibility.Visible;
                    btScan.Visibility = Visibility.Visible;

                    lbDevice.Visibility = Visibility.Visible;
                    btDevice.Visibility = Visibility.Visible;
                    cbDevice.Visibility = Visibility.Visible;
                    // Setting index 0 raises the device combo box's SelectionChanged if the index
                    // was different, so the first device is selected each time the window opens.
                    cbDevice.SelectedIndex = 0;

                    // Only device 0's analog info is checked, matching the selection just made. In
                    // this branch the analog button is only ever shown, never hidden, so it keeps
                    // whatever state it had before when device 0 has no analog entries.
                    if (InitWindow.MainPanel.DevInformation[0].AnalogInfo.Count > 0)
                    {
                        btAnalogSetting.Visibility = Visibility.Visible;
                    }

                    if (InitWindow.MainPanel.FocusDeviceID != -1)
                    {
                        // The multi-view button is shown only when the focused device has a
                        // focused tuner of any of the four listed kinds. When FocusDeviceID is -1,
                        // its visibility is left unchanged.
                        if ((InitWindow.MainPanel.FocusDtunerID != -1) || (InitWindow.MainPanel.FocusTtunerID != -1) || (InitWindow.MainPanel.FocusCtunerID != -1) || (InitWindow.MainPanel.FocusStunerID != -1))
                        {
                            btMultiView.Visibility = Visibility.Visible;
                        }
                        else
                            btMultiView.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    // With no devices, these four buttons are hidden, while the device row's
                    // visibility is left as it was.
                    btAnalogSetting.Visibility = Visibility.Hidden;
                    btScan.Visibility = Visibility.Hidden;
                    btMarquee.Visibility = Visibility.Hidden;
                    btMultiView.Visibility = Visibility.Hidden;
                }
            }
 
        }

        /// <summary>
        /// Stores the UTC offset taken from the selected time-zone text, both in
        /// InitWindow.TimeZoneOffset and under the registry value "TimeZone". The text is split on
        /// spaces and the second word is used. A leading '+' is removed by splitting on '+' and
        /// keeping the part after it. For example, a second word "+8" becomes "8", while "-5" is
        /// stored unchanged. Nothing is stored, not even in memory, when the registry key cannot be
        /// opened.
        /// </summary>
        private void cbTimeZone_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RegistryKey ccKey = Registry.CurrentUser.OpenSubKey(@InitWindow.RegKey, true);
            if (ccKey != null)
            {
                string[] result = cbTimeZone.SelectedValue.ToString().Split(new char[] { ' ' });
                if (result[1].Contains("+"))
                {
                    string[] result1 = result[1].Split(new char[] { '+' });
                    result[1] = result1[1];
                }
                InitWindow.TimeZoneOffset = result[1];
                ccKey.SetValue("TimeZone", InitWindow.TimeZoneOffset);
            }
        }

        /// <summary>
        /// Each time the update panel appears, the status text, download text and progress bar
        /// start empty and at zero.
        /// </summary>
        private void UpdatePanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {            
            if (UpdatePanel.Visibility == Visibility.Visible)
            {
                lbStatusMsg.Content = string.Empty;
                lbDownloadedMsg.Content = string.Empty;
                pbUpdateState.Value = 0;
            }
        }

        /// <summary>
        /// Each time the scan panel appears, the scan counters are reset and the panel returns to
        /// its first step. Only the device row stays visible, and every later row, option box,
        /// progress bar and group is hidden until earlier steps reveal it.
        /// </summary>
        private void ScanPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (ScanPanel.Visibility == Visibility.Visible)
            {
                scanch = 0;
                chanow = 1;
                btDevice.Visibility = Visibility.Visible;
                lbDevice.Visibility = Visibility.Visible;
                cbDevice.Visibility = Visibility.Visible;
                btSource.Visibility = Visibility.Hidden;
                cbSource.Visibility = Visibility.Hidden;
                lbSource.Visibility = Visibility.Hidden;
                btSourceBack.Visibility = Visibility.Hidden;
                btInputType.Visibility = Visibility.Hidden;
                cbInputType.Visibility = Visibility.Hidden;
                lbInputType.Visibility = Visibility.Hidden;
                btInputTypeBack.Visibility = Visibility.Hidden;
                btScanNow.Visibility = Visibility.Hidden;
                btDefaultTable.Visibility = Visibility.Hidden;
                lbCountry.Visibility = Visibility.Hidden;
                cbCountry.Visibility = Visibility.Hidden;
                btCountryBack.Visibility = Visibility.Hidden;
                cbSymbolRate.Visibility = Visibility.Hidden;
                lbSymbolRate.Visibility = Visibility.Hidden;
                pbScan.Visibility = Visibility.Hidden;
                lbScanTime.Visibility = Visibility.Hidden;
                tbScanResult.Visibility = Visibility.Hidden;
                cbSpacing.Visibility = Visibility.Hidden;
                tbDebug.Visibility = Visibility.Hidden;
                cbAntenna.Visibility = Visibility.Hidden;
                cb8VSB.Visibility = Visibility.Hidden;
                cbQAMSTD.Visibility = Visibility.Hidden;
                cbQAMHRC.Visibility = Visibility.Hidden;
                cbQAMIRC.Visibility = Visibility.Hidden;
                lbAdvOption.Visibility = Visibility.Hidden;
                cbCheckLock.Visibility = Visibility.Hidden;
                cbSkipTestChannel.Visibility = Visibility.Hidden;
                cbSkipScramble.Visibility = Visibility.Hidden;
                grAV.Visibility = Visibility.Hidden;
                grDiseqc.Visibility = Visibility.Hidden;
                grDiseqclist.Visibility = Visibility.Hidden;
            }
        }

        private void btRM_Click(object sender, RoutedEventArgs e)
        {
            //we ned to get a handle of the window we're looking for
            //the best way to do this is via window's caption 
            string wName = "remote";
            // FindWindow returns 0 when no top-level window has this exact caption. A nonzero
            // handle means the tool is already open, and nothing is started.
            int hwnd = Utility.FindWindow(null, @wName); // hwnd contains our window's handle
            if (hwnd == 0)
            {
                // The tool is launched from a fixed absolute path, and only when that file exists.
                // Otherwise the click does nothing.
                if (File.Exists(@"C:\Program Files\Renmelio\RC Utility\ReMapping Tool.exe") == true)
                    System.Diagnostics.Process.Start(@"C:\Program Files\Renmelio\RC Utility\ReMapping Tool.exe");
            }
        }

        /// <summary>
        /// Identical to the Checked handler. Both write the box's current state, which the registry
        /// stores as the text "True" or "False". Game mode decides which of two separate value
        /// names is written, so each mode keeps its own setting.
        /// </summary>
        private void cbEnableDefaultSource_Unchecked(object sender, RoutedEventArgs e)
        {
            RegistryKey ccKey = Registry.CurrentUser.OpenSubKey(@InitWindow.RegKey, true);
            if (ccKey != null)
            {

                if (!InitWindow.MainPanel.isGameMode)
                    ccKey.SetValue("EnableDefaultSource", cbEnableDefaultSource.IsChecked);
                else
                    ccKey.SetValue("EnableDefaultSourceforGame", cbEnableDefaultSource.IsChecked);
            }
        }

        private void cbEnableDefaultSource_Checked(object sender, RoutedEventArgs e)
        {
            RegistryKey ccKey = Registry.CurrentUser.OpenSubKey(@InitWindow.RegKey, true);
            if (ccKey != null)
            {
                if (!InitWindow.MainPanel.isGameMode)
                    ccKey.SetValue("EnableDefaultSource", cbEnableDefaultSource.IsChecked);
                else
                    ccKey.SetValue("EnableDefaultSourceforGame", cbEnableDefaultSource.IsChecked);
            }
        }
        /// <summary>
        /// These four radio handlers each save a bool, stored as text, under "DTWPOP" or "DMVPOP"
        /// and mirror it into MainPanel. If the registry key cannot be opened, the in-memory flag
        /// is not changed either.
        /// </summary>
        private void rbTWPIP_Checked(object sender, RoutedEventArgs e)
        {
            RegistryKey ccKey = Registry.CurrentUser.OpenSubKey(@InitWindow.RegKey, true);
            if (ccKey != null)
            {
                ccKey.SetValue("DTWPOP", false);
                InitWindow.MainPanel.TWPOP = false;
            }
        }

        private void rbTWPOP_Checked(object sender, RoutedEventArgs e)
        {
            RegistryKey ccKey = Registry.CurrentUser.OpenSubKey(@InitWindow.RegKey, true);
            if (ccKey != null)
            {
                ccKey.SetValue("DTWPOP", true);
                InitWindow.MainPanel.TWPOP = true;
            }
        }

        private void rbMVPIP_Checked(object sender, RoutedEventArgs e)
        {
            RegistryKey ccKey = Registry.CurrentUser.OpenSubKey(@InitWindow.RegKey, true);
            if (ccKey != null)
            {
                ccKey.SetValue("DMVPOP", false);
                InitWindow.MainPanel.MVPOP = false;
            }
        }

        private void rbMVPOP_Checked(object sender, RoutedEventArgs e)
        {
            RegistryKey ccKey = Registry.CurrentUser.OpenSubKey(@InitWindow.RegKey, true);
            if (ccKey != null)
            {
                ccKey.SetValue("DMVPOP", true);
                InitWindow.MainPanel.MVPOP = true;
            }
        }

        /// <summary>
        /// The count is the zero-based index plus one, so the first item gives 1. It is saved as an
        /// integer under "DMVCount" and copied to MainPanel.MVCount. A cleared selection (index -1)
        /// would store 0.
        /// </summary>
        private void cbCountMV_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RegistryKey ccKey = Registry.CurrentUser.OpenSubKey(@InitWindow.RegKey, true);
            if (ccKey != null)
            {
                ccKey.SetValue("DMVCount", (cbCountMV.SelectedIndex + 1));
                InitWindow.MainPanel.MVCount = cbCountMV.SelectedIndex + 1;
            }
        }

        /// <summary>
        /// Same mapping as the multi-view count: index plus one is saved under "DTWCount" and
        /// copied to MainPanel.TWCount, and only when the registry key opens.
        /// </summary>
        private void cbCountTW_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RegistryKey ccKey = Registry.CurrentUser.OpenSubKey(@InitWindow.RegKey, true);
            if (ccKey != null)
            {
                ccKey.SetValue("DTWCount", (cbCountTW.SelectedIndex + 1));
                InitWindow.MainPanel.TWCount = cbCountTW.SelectedIndex + 1;
            }
        }

 
    }
}
