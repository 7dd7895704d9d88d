/*
 * Implements handlers in the video setup window that act on whichever device is currently focused
 * in InitWindow.MainPanel, which uses -1 to mean that nothing is focused. The position handlers
 * nudge or reset the picture edges of the focused analog-tuner or capture view. The visibility
 * handler rebuilds the panel each time it is shown: it reads saved choices from the registry,
 * chooses which renderer options and position controls to show, relabels the five colour sliders
 * for analog or digital sources and resizes the window. The DxVA checkbox handler applies the
 * choice to the focused digital tuner and saves it for the whole program.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;

using TalviVelUtility;

namespace VelneBex
{
    /// <summary>
    /// VideoSetupForm.xaml 的互動邏輯
    /// </summary>
    public partial class VideoSetupForm : Window
    {

        #region [TV 位置] [Button事件]

        /// <summary>
        /// Resets the picture position of the focused view. The same dispatch rule is used by every
        /// position handler below: a device must be focused, an analog tuner wins over a capture
        /// input, and if neither is focused the click does nothing.
        /// </summary>
        private void btRestTVPosition_Click(object sender, RoutedEventArgs e)
        {
                // -1 means no device is focused; DeviceNow is only indexed once this check passes.
                if (InitWindow.MainPanel.FocusDeviceID != -1)
                {
                    // The analog tuner is tested first, so a focused capture input is ignored
                    // whenever an analog tuner is also focused.
                    if (InitWindow.MainPanel.FocusAtunerID != -1)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ResetTVPosition();
                    }
                    else
                    {
                        // Capture is only a fallback: with a device focused but no analog tuner
                        // and no capture input, no form is touched.
                        if (InitWindow.MainPanel.FocusCaptureID != -1)
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].ResetTVPosition();
                        }
                    }

                }
        }

        #endregion

        #region [TV 位置] [Label事件]

        /// <summary>
        /// Each edge has a Minus/Add pair that calls the same setter with false or true. Each click
        /// is one step, and the setter on the focused form decides its size.
        /// </summary>
        private void lbTVLeftMinus_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].SetTVLeft(false);
                }
                else
                {
                    if (InitWindow.MainPanel.FocusCaptureID != -1)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].SetTVLeft(false);
                    }
                }
            }
        }

        /// <summary>
        /// Add counterpart of the left edge: passes true instead of false.
        /// </summary>
        private void lbTVLeftAdd_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].SetTVLeft(true);
                }
                else
                {
                    if (InitWindow.MainPanel.FocusCaptureID != -1)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].SetTVLeft(true);
                    }
                }
            }
        }

        /// <summary>
        /// Right edge, Minus direction, with the same analog-first, capture-fallback dispatch.
        /// </summary>
        private void lbTVRightMinus_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].SetTVRight(false);
                }
                else
                {
                    if (InitWindow.MainPanel.FocusCaptureID != -1)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].SetTVRight(false);
                    }
                }
            }
        }

        /// <summary>
        /// Right edge, Add direction (true).
        /// </summary>
        private void lbTVRightAdd_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].SetTVRight(true);
                }
                else
                {
                    if (InitWindow.MainPanel.FocusCaptureID != -1)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].SetTVRight(true);
                    }
                }
            }
        }

        /// <summary>
        /// Bottom edge, Minus direction (false).
        /// </summary>
        private void lbTVBottomMinus_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].SetTVBottom(false);
                }
                else
                {
                    if (InitWindow.MainPanel.FocusCaptureID != -1)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].SetTVBottom(false);
                    }
                }
            }
        }

        /// <summary>
        /// Bottom edge, Add direction (true).
        /// </summary>
        private void lbTVBottomAdd_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].SetTVBottom(true);
                }
                else
                {
                    if (InitWindow.MainPanel.FocusCaptureID != -1)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].SetTVBottom(true);
                    }
                }
            }
        }

        /// <summary>
        /// Top edge, Minus direction (false).
        /// </summary>
        private void lbTVTopMinus_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].SetTVTop(false);
                }
                else
                {
                    if (InitWindow.MainPanel.FocusCaptureID != -1)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].SetTVTop(false);
                    }
                }
            }
        }

        /// <summary>
        /// Top edge, Add direction (true).
        /// </summary>
        private void lbTVTopAdd_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].SetTVTop(true);
                }
                else
                {
                    if (InitWindow.MainPanel.FocusCaptureID != -1)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].SetTVTop(true);
                    }
                }
            }
        }

        #endregion

        #region [Adjust 隱妾毿] [Adjust隱妾毿]

        /// <summary>
        /// Rebuilds the settings panel each time it is shown, in a fixed order: saved values,
        /// renderer options, colour mode, source-specific layout, then the HDMI grey-out pass.
        /// Later steps overwrite earlier ones, so the order matters. For example, the grey-out pass
        /// can disable sliders that the colour-mode step has just enabled.
        /// </summary>
        private void grBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Reads the current Visibility instead of the event arguments. A change to hidden
            // therefore does nothing, and the panel keeps the state it had.
            if (grBase.Visibility == System.Windows.Visibility.Visible)
            {
                #region [Set Device光phi]

                // SetValue runs before everything below, so any control state it sets can be
                // overridden by the steps that follow.
                SetValue();

                // VMR7 is only ever collapsed here, never shown again, so the option stays hidden
                // for the rest of the window's life once the flag is false.
                if (!InitWindow.MainPanel.isVMR7visable)
                {
                    cbVMR7.Visibility = System.Windows.Visibility.Collapsed;
                    cbVMR7.IsEnabled = false;
                }
                #endregion

                #region [Set Video : Color]

                // The colour-mode block needs a focused device. Without one, the mode combo and
                // sliders keep their earlier state.
                if (InitWindow.MainPanel.FocusDeviceID != -1)
                {

                    // The key is opened for writing, although only reads happen here. If the key
                    // does not exist, OpenSubKey returns null and the block is skipped.
                    RegistryKey k = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (k != null)
                    {
                        // A missing DMType value falls back to 0, which selects the first mode and
                        // leaves the sliders disabled.
                        cbDModeType.SelectedIndex = Convert.ToInt32(k.GetValue("DMType", 0));

                        // Only mode index 4 allows manual colour adjustment. For example, a stored
                        // DMType of 4 enables all five sliders and turns their labels black, while
                        // 0 to 3 disable them.
                        if (cbDModeType.SelectedIndex == 4)
                        {
                            sliColor1.IsEnabled = true;
                            sliColor2.IsEnabled = true;
                            sliColor3.IsEnabled = true;
                            sliColor4.IsEnabled = true;
                            sliColor5.IsEnabled = true;

                            lbColor1.Foreground = Brushes.Black;
                            lbColor2.Foreground = Brushes.Black;
                            lbColor3.Foreground = Brushes.Black;
                            lbColor4.Foreground = Brushes.Black;
                            lbColor5.Foreground = Brushes.Black;
                        }
                        else
                        {
                            // The labels are greyed through Foreground, not IsEnabled, so they
                            // still answer the IsEnabled settings made in the grey-out pass below.
                            sliColor1.IsEnabled = false;
                            sliColor2.IsEnabled = false;
                            sliColor3.IsEnabled = false;
                            sliColor4.IsEnabled = false;
                            sliColor5.IsEnabled = false;

                            lbColor1.Foreground = Brushes.Gray;
                            lbColor2.Foreground = Brushes.Gray;
                            lbColor3.Foreground = Brushes.Gray;
                            lbColor4.Foreground = Brushes.Gray;
                            lbColor5.Foreground = Brushes.Gray;
                        }
                    }
                }

                #endregion

                #region [Set Device : 家姚杠xAㄌ根よΑ]
                // The analog tuner or capture branch. It is tested before the digital tuner IDs,
                // so it wins if both kinds are somehow focused. With no tuner or capture focused
                // at all, neither branch runs and the layout and height stay as they were.
                if (InitWindow.MainPanel.FocusAtunerID != -1 || InitWindow.MainPanel.FocusCaptureID != -1)
                {
                    cbDxVA.Visibility = System.Windows.Visibility.Hidden;
                    cbEVR.Visibility = System.Windows.Visibility.Visible;
                    cbEVR.IsEnabled = true;

                    // On XP, EVR is collapsed even though it was made visible just above. The VMR7
                    // check repeats the same rule applied at the top of the method.
                    if (InitWindow.MainPanel.isXP)
                    {
                        cbEVR.Visibility = System.Windows.Visibility.Collapsed;
                        cbEVR.IsEnabled = false;
                        if (!InitWindow.MainPanel.isVMR7visable)
                        {
                            cbVMR7.Visibility = System.Windows.Visibility.Collapsed;
                            cbVMR7.IsEnabled = false;
                        }
                        
                    }

                    // Position controls are only shown for non-OEM builds. In OEM builds they are
                    // not hidden here either, so they keep whatever visibility an earlier visit
                    // left them with.
                    if (!InitWindow.MainPanel.isOEM)
                    {
                        lbTVTopAdd.Visibility = System.Windows.Visibility.Visible;
                        lbTVTopMinus.Visibility = System.Windows.Visibility.Visible;
                        lbTVBottomAdd.Visibility = System.Windows.Visibility.Visible;
                        lbTVBottomMinus.Visibility = System.Windows.Visibility.Visible;
                        lbTVRightAdd.Visibility = System.Windows.Visibility.Visible;
                        lbTVRightMinus.Visibility = System.Windows.Visibility.Visible;
                        lbTVLeftAdd.Visibility = System.Windows.Visibility.Visible;
                        lbTVLeftMinus.Visibility = System.Windows.Visibility.Visible;
                        raTV.Visibility = System.Windows.Visibility.Visible;
                        lbTVPosition.Visibility = System.Windows.Visibility.Visible;
                        btRestTVPosition.Visibility = System.Windows.Visibility.Visible;
                    }

                    // Relabels the sliders for analog sources. GetLanuageString takes a language
                    // key and a default, and the default text is used when no translation is
                    // found.
                    lbColor1.Content = Utility.GetLanuageString("AColor1", "Brightness");
                    lbColor2.Content = Utility.GetLanuageString("AColor2", "Contrast");
                    lbColor3.Content = Utility.GetLanuageString("AColor3", "Hue");
                    lbColor4.Content = Utility.GetLanuageString("AColor4", "Saturation");
                    lbColor5.Content = Utility.GetLanuageString("AColor5", "Sharpness");

                    // Restores the saved renderer choice. A missing VMRType value falls back to
                    // index 0.
                    RegistryKey k = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (k != null)
                    {
                        int i = Convert.ToInt32(k.GetValue("VMRType", 0));
                        // SelectedIndex is assigned only when it differs from the current
                        // selection.
                        if (i != cbVMRType.SelectedIndex)
                        {
                            cbVMRType.SelectedIndex = i;
                        }
                    }
                    // OEM builds use a shorter window (400 instead of 510) because the position
                    // controls are not shown.
                    if (InitWindow.MainPanel.isOEM)
                    {
                        Height = 400;
                    }
                    else
                    {
                        Height = 510;
                    }
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1 || InitWindow.MainPanel.FocusCtunerID != -1 || InitWindow.MainPanel.FocusTtunerID != -1 || InitWindow.MainPanel.FocusStunerID != -1)
                {
                    // The digital-tuner branch (D, C, T or S tuner focused). The DxVA option
                    // starts visible, but the renderer test below may hide it.
                    cbDxVA.Visibility = System.Windows.Visibility.Visible;
                    cbEVR.Visibility = System.Windows.Visibility.Visible;
                    cbEVR.IsEnabled = true;
                    // Same registry restore as the analog branch, and it must happen before the
                    // renderer test below, which reads cbVMRType.SelectedIndex.
                    RegistryKey k = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (k != null)
                    {
                        int i = Convert.ToInt32(k.GetValue("VMRType", 0));
                        if (i != cbVMRType.SelectedIndex)
                        {
                            cbVMRType.SelectedIndex = i;
                        }
                    }
                    // The DxVA option stays visible for renderer index 2, or on XP whatever the
                    // index. For example, with index 0 it is hidden on later Windows but still
                    // shown on XP.
                    if (cbVMRType.SelectedIndex == 2)
                    {
                        cbDxVA.Visibility = System.Windows.Visibility.Visible;
                        // The position arrows, the digital colour labels, the window height and
                        // the HDMI grey-out pass below are still applied.
                    }
                    else if (!InitWindow.MainPanel.isXP)
                    {
                        cbDxVA.Visibility = System.Windows.Visibility.Hidden;
                    }
                    
                    // EVR is collapsed on XP in the digital branch too, after being made visible
                    // at the start of the branch.
                    if (InitWindow.MainPanel.isXP)
                    {
                        cbEVR.Visibility = System.Windows.Visibility.Collapsed;
                        cbEVR.IsEnabled = false;
                    }
                    // Digital sources have no picture-position adjustment, so all position arrows,
                    // the frame, its label and the reset button are hidden.
                    lbTVTopAdd.Visibility = System.Windows.Visibility.Hidden;
                    lbTVTopMinus.Visibility = System.Windows.Visibility.Hidden;
                    lbTVBottomAdd.Visibility = System.Windows.Visibility.Hidden;
                    lbTVBottomMinus.Visibility = System.Windows.Visibility.Hidden;
                    lbTVRightAdd.Visibility = System.Windows.Visibility.Hidden;
                    lbTVRightMinus.Visibility = System.Windows.Visibility.Hidden;
                    lbTVLeftAdd.Visibility = System.Windows.Visibility.Hidden;
                    lbTVLeftMinus.Visibility = System.Windows.Visibility.Hidden;
                    raTV.Visibility = System.Windows.Visibility.Hidden;
                    lbTVPosition.Visibility = System.Windows.Visibility.Hidden;
                    btRestTVPosition.Visibility = System.Windows.Visibility.Hidden;

                    // The digital label set uses different keys and a different order of meanings
                    // than the analog set, so the same slider index stands for a different setting
                    // depending on the source.
                    lbColor1.Content = Utility.GetLanuageString("DColor1", "Brightness");
                    lbColor2.Content = Utility.GetLanuageString("DColor2", "Blue");
                    lbColor3.Content = Utility.GetLanuageString("DColor3", "Red");
                    lbColor4.Content = Utility.GetLanuageString("DColor4", "Contrast");
                    lbColor5.Content = Utility.GetLanuageString("DColor5", "Saturation");

                    // A fixed height; unlike the analog branch, the OEM flag plays no part here.
                    Height = 410;
                }
                #endregion

                // For a SerialDigital source, the colour controls are only disabled when the
                // current device is on the grey-out list. With no match, nothing here changes, so
                // the controls keep the IsEnabled state set by the earlier steps or by earlier
                // visits.
                if (InitWindow.MainPanel.NowSourceMode == CaptureTVForm.eSource.SerialDigital)
                {
                    // Only the first MaxHDMIGrayoutCounts entries are checked. Each entry is a
                    // two-element pair compared with nowPIDVID.
                    for (int i = 0; i < InitWindow.MainPanel.MaxHDMIGrayoutCounts; i++)
                    {
                        // Both elements must match. An entry that matches only one of nowPIDVID's
                        // two values is not treated as a hit.
                        if (InitWindow.MainPanel.HDMIGrayoutPIDVID[i][0] == InitWindow.MainPanel.nowPIDVID[0] && InitWindow.MainPanel.HDMIGrayoutPIDVID[i][1] == InitWindow.MainPanel.nowPIDVID[1])
                        {
                            lbColor1.IsEnabled = false;
                            lbMaxColor1.IsEnabled = false;
                            lbMinColor1.IsEnabled = false;
                            sliColor1.IsEnabled = false;
                            lbColor2.IsEnabled = false;
                            lbMaxColor2.IsEnabled = false;
                            lbMinColor2.IsEnabled = false;
                            sliColor2.IsEnabled = false;
                            lbColor3.IsEnabled = false;
                            lbMaxColor3.IsEnabled = false;
                            lbMinColor3.IsEnabled = false;
                            sliColor3.IsEnabled = false;
                            lbColor4.IsEnabled = false;
                            lbMaxColor4.IsEnabled = false;
                            lbMinColor4.IsEnabled = false;
                            sliColor4.IsEnabled = false;
                            lbColor5.IsEnabled = false;
                            lbMaxColor5.IsEnabled = false;
                            lbMinColor5.IsEnabled = false;
                            sliColor5.IsEnabled = false;
                            lbDMType.IsEnabled = false;
                            cbDModeType.IsEnabled = false;
                            // The first match disables everything, so there is no need to check
                            // the remaining entries.
                            break;
                        }
                    }
                }
                else
                {
                    // For any other source, every colour label and the mode combo are re-enabled.
                    // This undoes a grey-out left over from a SerialDigital visit.
                    lbColor1.IsEnabled = true;
                    lbMaxColor1.IsEnabled = true;
                    lbMinColor1.IsEnabled = true;
                    // The sliders are re-enabled only under the same rule as the colour-mode step:
                    // mode index 4 allows manual values.
                    sliColor1.IsEnabled = cbDModeType.SelectedIndex == 4;
                    lbColor2.IsEnabled = true;
                    lbMaxColor2.IsEnabled = true;
                    lbMinColor2.IsEnabled = true;
                    sliColor2.IsEnabled = cbDModeType.SelectedIndex == 4;
                    lbColor3.IsEnabled = true;
                    lbMaxColor3.IsEnabled = true;
                    lbMinColor3.IsEnabled = true;
                    sliColor3.IsEnabled = cbDModeType.SelectedIndex == 4;
                    lbColor4.IsEnabled = true;
                    lbMaxColor4.IsEnabled = true;
                    lbMinColor4.IsEnabled = true;
                    sliColor4.IsEnabled = cbDModeType.SelectedIndex == 4;
                    lbColor5.IsEnabled = true;
                    lbMaxColor5.IsEnabled = true;
                    lbMinColor5.IsEnabled = true;
                    sliColor5.IsEnabled = cbDModeType.SelectedIndex == 4;
                    lbDMType.IsEnabled = true;
                    cbDModeType.IsEnabled = true;

                }
            }
        }

        /// <summary>
        /// Applies the DxVA checkbox to the focused digital tuner, then records it globally and in
        /// the registry. The global flag and the registry value are written whenever a device is
        /// focused, even if no matching tuner is.
        /// </summary>
        private void cbDxVA_Click(object sender, RoutedEventArgs e)
        {
            // Without a focused device, the click changes neither the tuner, the global flag nor
            // the registry.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                // Tuner kinds are tried in a fixed order (D, T, C, S), and only the first focused
                // one gets the new mode.
                if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.setDxVAMode((System.Boolean)cbDxVA.IsChecked);
                }
                else
                {
                    // The T tuner needs extra steps after the mode change: its modulation and
                    // frequency are set again, and close captions are reapplied.
                    if (InitWindow.MainPanel.FocusTtunerID != -1)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].atsctv.setDxVAMode((System.Boolean)cbDxVA.IsChecked);
                        // Runs right after setDxVAMode, so the tuner is retuned with the new mode
                        // in effect.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ResetModandFreq();
                        // Close caption setup is only redone when it was active. With captions
                        // off, only the retune happens.
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].isCloseCaptionMode)
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].SetCloseCaption();
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].SetCloseCaption();
                        }
                    }
                    else
                    {
                        // The C tuner only gets the mode change, with no retune.
                        if (InitWindow.MainPanel.FocusCtunerID != -1)
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.setDxVAMode((System.Boolean)cbDxVA.IsChecked);
                        }
                        else
                        {
                            // The S tuner is the last fallback. If none of the four tuner IDs is
                            // set, no tuner is touched.
                            if (InitWindow.MainPanel.FocusStunerID != -1)
                            {
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.setDxVAMode((System.Boolean)cbDxVA.IsChecked);
                            }
                        }
                    }
                }


                // The program-wide flag is updated after the tuner call, so other code reading
                // bDxVAenable sees the value just applied.
                InitWindow.MainPanel.bDxVAenable = (System.Boolean)cbDxVA.IsChecked;
                // If the key does not exist, OpenSubKey returns null and the choice is not saved,
                // although the in-memory flag has already changed.
                RegistryKey k = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (k != null)
                {
                    // A bool passed to RegistryKey.SetValue is stored as a string value ("True" or
                    // "False"), not as a number.
                    k.SetValue("DxVA", (bool)cbDxVA.IsChecked);
                }
            }
        }
        #endregion

    }
}
