/*
 * Shows a small floating window where the user picks how the focused tuner or capture source
 * shapes its picture: free, 4:3, 16:9 or following the source. Every handler reads the shared
 * focus state on InitWindow.MainPanel, which is a device index plus tuner or capture indexes that
 * are -1 when unset. It forwards the choice to the matching form in DeviceNow. When no device is
 * focused and isMB86H5x is set, it sends a window message to a separately titled window instead.
 * When grBase's visibility changes, the radio buttons are re-synced from the stored KeepRatioType
 * codes (1 source, 2 free, 3 4:3, 4 16:9), and "apply to all" copies the checked choice into every
 * channel entry and saves it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VelneBex
{
    /// <summary>
    /// RatioSetupForm.xaml 的互動邏輯
    /// </summary>
    public partial class RatioSetupForm : Window
    {
        /// <summary>
        /// Handlers are attached after InitializeComponent because the named controls are only
        /// created when the XAML loads; moving any of these lines above it would dereference null
        /// fields.
        /// </summary>
        public RatioSetupForm()
        {
            InitializeComponent();
            // Losing activation hides the window (see RatioSetupForm_Deactivated), so clicking
            // anywhere else dismisses it like a popup.
            this.Deactivated += new EventHandler(RatioSetupForm_Deactivated);
            // Pressing on the window body starts a drag, so the user can move the window by
            // grabbing any part of it.
            this.MouseDown += new System.Windows.Input.MouseButtonEventHandler(RatioSetupForm_MouseDown);
            // IsVisible also follows ancestors, so this fires when the whole window is shown or
            // hidden, not only when grBase itself changes.
            this.grBase.IsVisibleChanged += new DependencyPropertyChangedEventHandler(grBase_IsVisibleChanged);

            // Click is used rather than Checked because setting IsChecked from code does not raise
            // Click, so the sync in grBase_IsVisibleChanged never re-applies a ratio; clicking an
            // already checked button still raises Click and applies it again.
            this.rb43.Click += new RoutedEventHandler(rb43_Click);
            this.rb169.Click += new RoutedEventHandler(rb169_Click);
            this.rbFree.Click += new RoutedEventHandler(rbFree_Click);
            this.rbBaseOnSource.Click += new RoutedEventHandler(rbBaseOnSource_Click);
            this.btApplyToAll.Click += new RoutedEventHandler(btApplyToAll_Click);
            // Runs last so these sizes override whatever the XAML declares for the same controls.
            this.ChangeFontSize();
        }

        /// <summary>
        /// Sets fixed sizes: 14 for the ratio label and all four radio buttons, 12 for the
        /// apply-to-all text.
        /// </summary>
        private void ChangeFontSize()
        {
            this.lbRatio.FontSize = 14;
            this.rbFree.FontSize = 14;
            this.rb43.FontSize = 14;
            this.rb169.FontSize = 14;
            this.rbBaseOnSource.FontSize = 14;
            this.tbApplyToAll.FontSize = 12;
        }

        /// <summary>
        /// Delegates to SetAllRatioSetting, which rewrites the code of every channel entry of the
        /// focused tuner, not just the current channel.
        /// </summary>
        private void btApplyToAll_Click(object sender, RoutedEventArgs e)
        {
            SetAllRatioSetting();
        }

        /// <summary>
        /// Applies "follow the source" to the focused tuner. Only the D, T, C and S tuner forms are
        /// reached, tried in that order; no A tuner or capture form is called and nothing is sent
        /// in isMB86H5x mode. This matches grBase_IsVisibleChanged hiding this button in those
        /// cases.
        /// </summary>
        private void rbBaseOnSource_Click(object sender, RoutedEventArgs e)
        {
            // Every focus index used in this class uses -1 to mean nothing is focused.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    // The first focus index other than -1 wins, so if more than one were set, D
                    // takes priority over T, C and S.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].RatioKeep();
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].RatioKeep();
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].RatioKeep();
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].RatioKeep();
                }
            }
        }

        /// <summary>
        /// Pulls the focused source's saved ratio into the radio buttons and shows or hides the
        /// buttons that don't apply to it. Sources are tried in the order A tuner, capture, D, T,
        /// C, S, the same order the ratio click handlers use. The button checked here is therefore
        /// for the same form a later click will reach.
        /// </summary>
        void grBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Tests grBase's own Visibility property rather than the new IsVisible value, so the
            // sync runs on both the show and the hide transition as long as grBase itself is set
            // Visible.
            if (grBase.Visibility == System.Windows.Visibility.Visible)
            {
                //disable free radio button
                if (InitWindow.MainPanel.DisableFreeRadio)
                    this.rbFree.Visibility = System.Windows.Visibility.Hidden;

                // With a device focused, the ratio comes from that device's form for the focused
                // tuner or capture index; otherwise only the isMB86H5x path below supplies one,
                // from the registry.
                if (InitWindow.MainPanel.FocusDeviceID != -1)
                {
                    if (InitWindow.MainPanel.FocusAtunerID != -1)
                    {
                        // When no channel is current (ChannelNow is -1) no button is touched, so
                        // whatever was checked last time stays on screen.
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelNow != -1)
                        {
                            // The code is read from the current channel's entry in aInfo. A tuners
                            // have no case 1, so a stored 1 falls to default and shows Free; for
                            // example, code 3 checks rb43 and code 1 checks rbFree.
                            switch (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelNow].KeepRatioType)
                            {
                                case 2:
                                    rbFree.IsChecked = true;
                                    break;
                                case 3:
                                    rb43.IsChecked = true;
                                    break;
                                case 4:
                                    rb169.IsChecked = true;
                                    break;
                                // Any other code, including 0 or a negative value, is shown as
                                // Free.
                                default:
                                    rbFree.IsChecked = true;
                                    break;
                            }
                        }
                        // Base-on-source is hidden for A tuners whether or not a channel is
                        // current. Hidden keeps the button's layout space, so the other buttons
                        // don't move.
                        rbBaseOnSource.Visibility = System.Windows.Visibility.Hidden;
                    }
                    else if (InitWindow.MainPanel.FocusCaptureID != -1)
                    {
                        // Capture forms are read from tempRatio directly, with no ChannelNow
                        // check; the mapping is the same 2/3/4 with Free as fallback.
                        switch (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].tempRatio)
                        {
                            case 2:
                                rbFree.IsChecked = true;
                                break;
                            case 3:
                                rb43.IsChecked = true;
                                break;
                            case 4:
                                rb169.IsChecked = true;
                                break;
                            default:
                                rbFree.IsChecked = true;
                                break;
                        }
                        rbBaseOnSource.Visibility = System.Windows.Visibility.Hidden;
                    }
                    else if (InitWindow.MainPanel.FocusDtunerID != -1)
                    {
                        // The D, T, C and S branches share one pattern: the current channel's
                        // KeepRatioType picks the button, code 1 included, and base-on-source is
                        // made visible.
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelNow != -1)
                        {
                            switch (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelNow].KeepRatioType)
                            {
                                // Code 1 only occurs for these four kinds; SetAllRatioSetting
                                // writes it back when rbBaseOnSource is checked.
                                case 1:
                                    rbBaseOnSource.IsChecked = true;
                                    break;
                                case 2:
                                    rbFree.IsChecked = true;
                                    break;
                                case 3:
                                    rb43.IsChecked = true;
                                    break;
                                case 4:
                                    rb169.IsChecked = true;
                                    break;
                                default:
                                    rbFree.IsChecked = true;
                                    break;
                            }
                        }
                        // Must be set Visible explicitly because the same window instance is
                        // reused, and an earlier A or capture focus leaves the button Hidden.
                        rbBaseOnSource.Visibility = System.Windows.Visibility.Visible;
                    }
                    else if (InitWindow.MainPanel.FocusTtunerID != -1)
                    {
                        // Same as the D branch, reading tInfo of the focused ATSCForm entry.
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelNow != -1)
                        {
                            switch (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelNow].KeepRatioType)
                            {
                                case 1:
                                    rbBaseOnSource.IsChecked = true;
                                    break;
                                case 2:
                                    rbFree.IsChecked = true;
                                    break;
                                case 3:
                                    rb43.IsChecked = true;
                                    break;
                                case 4:
                                    rb169.IsChecked = true;
                                    break;
                                default:
                                    rbFree.IsChecked = true;
                                    break;
                            }
                        }
                        rbBaseOnSource.Visibility = System.Windows.Visibility.Visible;
                    }
                    else if (InitWindow.MainPanel.FocusCtunerID != -1)
                    {
                        // Same as the D branch, reading cInfo of the focused CTVForm entry.
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelNow != -1)
                        {
                            switch (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelNow].KeepRatioType)
                            {
                                case 1:
                                    rbBaseOnSource.IsChecked = true;
                                    break;
                                case 2:
                                    rbFree.IsChecked = true;
                                    break;
                                case 3:
                                    rb43.IsChecked = true;
                                    break;
                                case 4:
                                    rb169.IsChecked = true;
                                    break;
                                default:
                                    rbFree.IsChecked = true;
                                    break;
                            }
                        }
                        rbBaseOnSource.Visibility = System.Windows.Visibility.Visible;
                    }
                    else if (InitWindow.MainPanel.FocusStunerID != -1)
                    {
                        // Same as the D branch, reading sInfo of the focused STVForm entry.
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow != -1)
                        {
                            switch (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow].KeepRatioType)
                            {
                                case 1:
                                    rbBaseOnSource.IsChecked = true;
                                    break;
                                case 2:
                                    rbFree.IsChecked = true;
                                    break;
                                case 3:
                                    rb43.IsChecked = true;
                                    break;
                                case 4:
                                    rb169.IsChecked = true;
                                    break;
                                default:
                                    rbFree.IsChecked = true;
                                    break;
                            }
                        }
                        rbBaseOnSource.Visibility = System.Windows.Visibility.Visible;
                    }
                }
                else if (InitWindow.MainPanel.isMB86H5x)
                {
                    // With no device focused, isMB86H5x mode keeps its ratio in the CaptureRatio
                    // value under InitWindow.RegKey in the current user hive. If that key cannot
                    // be opened, the buttons and their visibility are left as they were.
                    Microsoft.Win32.RegistryKey hklm = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (hklm != null)
                    {
                        // A missing value reads as 2, so a first run shows Free. The stored value
                        // uses the same 2/3/4 codes as the per-channel entries.
                        switch (Convert.ToInt32(hklm.GetValue("CaptureRatio", 2)))
                        {
                            case 2:
                                rbFree.IsChecked = true;
                                break;
                            case 3:
                                rb43.IsChecked = true;
                                break;
                            case 4:
                                rb169.IsChecked = true;
                                break;
                            default:
                                rbFree.IsChecked = true;
                                break;
                        }
                        // SetAllRatioSetting does nothing without a focused device, so
                        // apply-to-all is collapsed. Collapsed frees its layout space, unlike the
                        // Hidden used for base-on-source.
                        btApplyToAll.Visibility = System.Windows.Visibility.Collapsed;
                        rbBaseOnSource.Visibility = System.Windows.Visibility.Hidden;

                    }

                }

                // Checked after all the branches above, so game mode hides apply-to-all whatever
                // is focused; nothing in this class sets that button Visible again.
                if (InitWindow.MainPanel.isGameMode)
                    btApplyToAll.Visibility = System.Windows.Visibility.Hidden;

            }
        }

        /// <summary>
        /// Applies the free ratio to the focused source at once, using the same A, capture, D, T,
        /// C, S priority as the sync in grBase_IsVisibleChanged.
        /// </summary>
        void rbFree_Click(object sender, RoutedEventArgs e)
        {
            // Only the first focus index other than -1 is used; with no device focused and
            // isMB86H5x off, the click has no effect.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].RatioFree();
                }
                else if (InitWindow.MainPanel.FocusCaptureID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].RatioFree();
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].RatioFree();
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].RatioFree();
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].RatioFree();
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].RatioFree();
                }
            }
            else if (InitWindow.MainPanel.isMB86H5x)
            {
                // The target window is looked up by its exact title on every click, so it need not
                // exist when this window opens.
                int hwnd = TalviVelUtility.Utility.FindWindow(null, "HD-Capture");
                // Message 2202 carries the choice in its first parameter with its own numbering: 4
                // for Free, 3 for 16:9, 2 for 4:3. This differs from the KeepRatioType and
                // CaptureRatio codes used elsewhere in this class (2 Free, 3 4:3, 4 16:9).
                TalviVelUtility.Utility.SendMessage(hwnd, 2202, 4, 0);
            }
        }

        /// <summary>
        /// 16:9 counterpart of rbFree_Click with the same routing. It calls Ratio169 on the focused
        /// form directly, without reading any radio button's state.
        /// </summary>
        void rb169_Click(object sender, RoutedEventArgs e)
        {
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].Ratio169();
                }
                else if (InitWindow.MainPanel.FocusCaptureID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].Ratio169();
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].Ratio169();
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].Ratio169();
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].Ratio169();
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].Ratio169();
                }
            }
            else if (InitWindow.MainPanel.isMB86H5x)
            {
                int hwnd = TalviVelUtility.Utility.FindWindow(null, "HD-Capture");
                // Parameter 3 selects 16:9 for the external window; see the numbering noted in
                // rbFree_Click.
                TalviVelUtility.Utility.SendMessage(hwnd, 2202, 3, 0);

            }
        }

        /// <summary>
        /// 4:3 counterpart of rbFree_Click with the same routing, calling Ratio43 on the focused
        /// form.
        /// </summary>
        void rb43_Click(object sender, RoutedEventArgs e)
        {
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].Ratio43();
                }
                else if (InitWindow.MainPanel.FocusCaptureID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].Ratio43();
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].Ratio43();
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].Ratio43();
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].Ratio43();
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].Ratio43();
                }
            }
            else if (InitWindow.MainPanel.isMB86H5x)
            {
                int hwnd = TalviVelUtility.Utility.FindWindow(null, "HD-Capture");
                // Parameter 2 means 4:3 here, while code 2 means Free in KeepRatioType and
                // CaptureRatio, so the two numberings must not be mixed.
                TalviVelUtility.Utility.SendMessage(hwnd, 2202, 2, 0);
            }
        }

        /// <summary>
        /// DragMove throws InvalidOperationException unless the left button is down, so the state
        /// is checked first; right or middle presses are ignored.
        /// </summary>
        void RatioSetupForm_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // DragMove does not return until the button is released, and the window follows
                // the mouse meanwhile.
                this.DragMove();
            }
        }

        /// <summary>
        /// Hides instead of closing, because a closed Window cannot be shown again, while a hidden
        /// one keeps its controls and state for the next Show.
        /// </summary>
        void RatioSetupForm_Deactivated(object sender, EventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// Copies the checked choice into the KeepRatioType of every channel entry of the focused
        /// tuner, then saves that form's settings. Capture sources and isMB86H5x mode are not
        /// handled, so the call does nothing for them. For example, with three entries and rb43
        /// checked, each entry becomes 3 and SaveAllSettingToFile runs once.
        /// </summary>
        public void SetAllRatioSetting()
        {
            // Tuner kinds are tried in the order A, D, T, C, S; only the first focus index other
            // than -1 is used.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    // An empty array skips both the loop and the save, so nothing is written for a
                    // tuner with no channels.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo.Length > 0)
                    {
                        for (int i = 0; i < InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo.Length; i++)
                        {
                            // The buttons are re-read for each entry and tested as Free, 4:3,
                            // 16:9. A tuners have no base-on-source branch, so if none of those
                            // three is checked the entries keep their old codes, yet the form is
                            // still saved.
                            if (this.rbFree.IsChecked == true)
                            {
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo[i].KeepRatioType = 2;
                            }
                            else if (this.rb43.IsChecked == true)
                            {
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo[i].KeepRatioType = 3;
                            }
                            else if (this.rb169.IsChecked == true)
                            {
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo[i].KeepRatioType = 4;
                            }
                        }
                        // Runs once, after every entry has been updated.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].SaveAllSettingToFile();
                    }


                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    // Same pattern for D tuners, plus a base-on-source branch that writes code 1.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo.Length > 0)
                    {
                        for (int i = 0; i < InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo.Length; i++)
                        {
                            if (this.rbFree.IsChecked == true)
                            {
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[i].KeepRatioType = 2;
                            }
                            else if (this.rb43.IsChecked == true)
                            {
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[i].KeepRatioType = 3;
                            }
                            else if (this.rb169.IsChecked == true)
                            {
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[i].KeepRatioType = 4;
                            }
                            else if (this.rbBaseOnSource.IsChecked == true)
                            {
                                // grBase_IsVisibleChanged reads code 1 back as rbBaseOnSource, so
                                // the choice round-trips.
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[i].KeepRatioType = 1;
                            }
                        }
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].SaveAllSettingToFile();
                    }

                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    // Same pattern as the D branch, over tInfo of the focused ATSCForm.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo.Length > 0)
                    {
                        for (int i = 0; i < InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo.Length; i++)
                        {
                            if (this.rbFree.IsChecked == true)
                            {
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[i].KeepRatioType = 2;
                            }
                            else if (this.rb43.IsChecked == true)
                            {
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[i].KeepRatioType = 3;
                            }
                            else if (this.rb169.IsChecked == true)
                            {
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[i].KeepRatioType = 4;
                            }
                            else if (this.rbBaseOnSource.IsChecked == true)
                            {
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[i].KeepRatioType = 1;
                            }
                        }
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].SaveAllSettingToFile();
                    }


                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    // Same pattern as the D branch, over cInfo of the focused CTVForm.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo.Length > 0)
                    {
                        for (int i = 0; i < InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo.Length; i++)
                        {
                            if (this.rbFree.IsChecked == true)
                            {
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[i].KeepRatioType = 2;
                            }
                            else if (this.rb43.IsChecked == true)
                            {
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[i].KeepRatioType = 3;
                            }
                            else if (this.rb169.IsChecked == true)
                            {
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[i].KeepRatioType = 4;
                            }
                            else if (this.rbBaseOnSource.IsChecked == true)
                            {
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[i].KeepRatioType = 1;
                            }
                        }
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].SaveAllSettingToFile();
                    }


                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    // Same pattern as the D branch, over sInfo of the focused STVForm.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo.Length > 0)
                    {
                        for (int i = 0; i < InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo.Length; i++)
                        {
                            if (this.rbFree.IsChecked == true)
                            {
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[i].KeepRatioType = 2;
                            }
                            else if (this.rb43.IsChecked == true)
                            {
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[i].KeepRatioType = 3;
                            }
                            else if (this.rb169.IsChecked == true)
                            {
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[i].KeepRatioType = 4;
                            }
                            else if (this.rbBaseOnSource.IsChecked == true)
                            {
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[i].KeepRatioType = 1;
                            }
                        }
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].SaveAllSettingToFile();
                    }
                }
            }
        }
        /// <summary>
        /// Relabels the ratio label, the Free and base-on-source buttons and the apply-to-all text
        /// from language strings, each passed a lookup key and English text. rb43 and rb169 keep
        /// the text from the XAML.
        /// </summary>
        public void ResetLanguage()
        {
            this.rbFree.Content = TalviVelUtility.Utility.GetLanuageString("Free", "Free");
            this.lbRatio.Content = TalviVelUtility.Utility.GetLanuageString("DisplayRatio", "Display Ratio");
            this.rbBaseOnSource.Content = TalviVelUtility.Utility.GetLanuageString("BaseOnSource", "Base On Source");
            this.tbApplyToAll.Text = TalviVelUtility.Utility.GetLanuageString("ApplyToAll", "Apply To All Channel");
        }
    }
}
