/*
 * A WPF settings window for channel preview and analog video standards. Each choice is saved under
 * the current-user registry key named by InitWindow.RegKey, and the video standards are also
 * copied into InitWindow.MainPanel. The constructor fills the preview-type list through
 * ResetLanguage, wires the handlers, and then loads the saved indices. Showing the window reloads
 * those values, and showing grBase decides which rows appear for the focused tuner or capture
 * input. The selection handlers write each change back to the registry. The standard handlers also
 * re-run the focused analog or capture form when it is already in the matching video mode.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Microsoft.Win32;
using System.Text.RegularExpressions;

using TalviVel.GC;
using TalviVelUtility;


namespace VelneBex.Component
{
    /// <summary>
    /// PreviewSetup.xaml 的互動邏輯
    /// </summary>
    public partial class PreviewSetup : Window
    {
        public PreviewSetup()
        {
            // InitializeComponent must run first, because every control field used below is
            // created by it.
            InitializeComponent();
            // ResetLanguage runs before cbBlockType_SelectionChanged is attached. Filling the list
            // and restoring the saved preview type therefore does not write the same value
            // straight back to the registry.
            ResetLanguage();
            
            //Event
            this.MouseDown += new MouseButtonEventHandler(PreviewSetupForm_MouseDown);
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(PreviewSetupForm_IsVisibleChanged);
            // The handlers are attached before the saved values are loaded below. Each
            // SelectedIndex assignment that changes the selection raises its handler, which writes
            // the value back and may re-run the focused analog or capture form.
            this.cbBlockType.SelectionChanged += new SelectionChangedEventHandler(cbBlockType_SelectionChanged);
            cbCPInterval.SelectionChanged += new SelectionChangedEventHandler(cbCPInterval_SelectionChanged);
            grBase.IsVisibleChanged += new DependencyPropertyChangedEventHandler(grBase_IsVisibleChanged);
            cbSVideoStandard.SelectionChanged += new SelectionChangedEventHandler(cbSVideoStandard_SelectionChanged);
            cbCompositeStandard.SelectionChanged += new SelectionChangedEventHandler(cbCompositeStandard_SelectionChanged);
            cbYpbprStandard.SelectionChanged += new SelectionChangedEventHandler(cbYpbprStandard_SelectionChanged);
            cbxShowChList.Click += new RoutedEventHandler(cbxShowChList_Click);

            // OpenSubKey returns null when the key does not exist; in that case every control
            // keeps its XAML default. The second argument opens the key writable, which the
            // handlers that call SetValue need.
            RegistryKey MyKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (MyKey != null)
            {
                // Missing values fall back to 0, so a first run selects the first item of each
                // list. Convert.ToInt32 turns the stored DWORD object back into an index.
                cbCPInterval.SelectedIndex = Convert.ToInt32(MyKey.GetValue("ChannelPreview Interval", 0));

                cbSVideoStandard.SelectedIndex = Convert.ToInt32(MyKey.GetValue("SVideoStandard", 0));
                // The index read from the registry is mirrored into MainPanel right away. Other
                // parts of the program then see the saved standard even if SelectionChanged did
                // not fire, which happens when the index was already 0.
                InitWindow.MainPanel.SVideoStandard = cbSVideoStandard.SelectedIndex;

                cbCompositeStandard.SelectedIndex = Convert.ToInt32(MyKey.GetValue("CompositeStandard", 0));
                InitWindow.MainPanel.CompositeStandard = cbCompositeStandard.SelectedIndex;

                cbYpbprStandard.SelectedIndex = Convert.ToInt32(MyKey.GetValue("YpbprStandard", 0));
                InitWindow.MainPanel.YpbprStandard = cbYpbprStandard.SelectedIndex;

                // ShowChList is written as a bool, which the registry API stores as the string
                // "True" or "False". Convert.ToBoolean parses that string back.
                cbxShowChList.IsChecked = Convert.ToBoolean(MyKey.GetValue("ShowChList", false));
            }

            // On OEM builds the channel-list checkbox is hidden. Hidden, unlike Collapsed, keeps
            // its space in the layout, so the other controls do not move.
            if (InitWindow.MainPanel.isOEM)
            {
                cbxShowChList.Visibility = Visibility.Hidden;
            }
           
            // This is called last so that these sizes override any font sizes set in the XAML.
            ChangeFontSize();
        }

        /// <summary>
        /// Applies fixed font sizes: 14 for the labels and 12 for the combo boxes.
        /// </summary>
        private void ChangeFontSize()
        {
            lbCPFormat.FontSize = 14;
            cbBlockType.FontSize = 12;
            lbCPInterval.FontSize = 14;
            lbSec.FontSize = 12;
            lbSVideoStandard.FontSize = 14;
            cbSVideoStandard.FontSize = 12;
            lbCompositeStandard.FontSize = 14;
            cbCompositeStandard.FontSize = 12;
            lbYpbprStandard.FontSize = 14;
            cbYpbprStandard.FontSize = 12;
            cbCPInterval.FontSize = 12;
        }

        /// <summary>
        /// Click is used instead of Checked and Unchecked, so the value is saved only when the user
        /// toggles the box. Setting IsChecked in code does not raise Click, so loading from the
        /// registry does not write back.
        /// </summary>
        void cbxShowChList_Click(object sender, RoutedEventArgs e)
        {
            RegistryKey myKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (myKey != null)
            {
                //if this cmb is changed, update it
                bool value = false;
                // IsChecked is a nullable bool. Both unchecked and the indeterminate null state
                // are saved as false.
                if (cbxShowChList.IsChecked == true)
                {
                    value = true;
                }
                // The value is also pushed to MainPanel.ShowChList, so the change takes effect
                // without reading the registry again.
                myKey.SetValue("ShowChList", value);
                InitWindow.MainPanel.ShowChList = value;
            }
        }

        /// <summary>
        /// Chooses which rows grBase shows for the focused device. It does nothing when grBase is
        /// being hidden or no device has focus (FocusDeviceID is -1).
        /// </summary>
        void grBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The tuner and capture focus IDs are checked in a fixed order: A, F, D, T, C, S, then
            // capture. The first one that is not -1 decides the layout, so an A tuner wins over a
            // capture input on the same device.
            if(grBase.IsVisible == true && InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if(InitWindow.MainPanel.FocusAtunerID != -1)
                {   // ATV_Port Visible
                    lbCPFormat.Visibility = Visibility.Visible;
                    cbBlockType.Visibility = Visibility.Visible;
                    lbCPInterval.Visibility = Visibility.Visible;
                    cbCPInterval.Visibility = Visibility.Visible;

                    // The analog tuner shows each standard row only when DevInformation reports
                    // that input for this device and tuner. For example, a tuner with Composite
                    // true and SVideo false shows the Composite row and hides the S-Video row.
                    if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusAtunerID].Composite)
                    {
                        lbCompositeStandard.Visibility = Visibility.Visible;
                        cbCompositeStandard.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        lbCompositeStandard.Visibility = Visibility.Hidden;
                        cbCompositeStandard.Visibility = Visibility.Hidden;
                    }

                    if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusAtunerID].SVideo)
                    {
                        lbSVideoStandard.Visibility = Visibility.Visible;
                        cbSVideoStandard.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        lbSVideoStandard.Visibility = Visibility.Hidden;
                        cbSVideoStandard.Visibility = Visibility.Hidden;
                    }

                    if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusAtunerID].Ypbpr)
                    {
                        lbYpbprStandard.Visibility = Visibility.Visible;
                        cbYpbprStandard.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        lbYpbprStandard.Visibility = Visibility.Hidden;
                        cbYpbprStandard.Visibility = Visibility.Hidden;
                    }
                }
                else if(InitWindow.MainPanel.FocusFtunerID != -1)
                {   // FTV_Port Visible
                    lbCPFormat.Visibility = Visibility.Hidden;
                    cbBlockType.Visibility = Visibility.Hidden;
                    lbCPInterval.Visibility = Visibility.Hidden;
                    cbCPInterval.Visibility = Visibility.Hidden;
                    lbSec.Visibility = Visibility.Hidden;
                    lbSVideoStandard.Visibility = Visibility.Hidden;
                    cbSVideoStandard.Visibility = Visibility.Hidden;
                    lbCompositeStandard.Visibility = Visibility.Hidden;
                    cbCompositeStandard.Visibility = Visibility.Hidden;
                    lbYpbprStandard.Visibility = Visibility.Hidden;
                    cbYpbprStandard.Visibility = Visibility.Hidden;
                }
                else if(InitWindow.MainPanel.FocusDtunerID != -1)
                {   // DTV_Port Visible
                    lbCPFormat.Visibility = Visibility.Visible;
                    cbBlockType.Visibility = Visibility.Visible;
                    lbCPInterval.Visibility = Visibility.Visible;
                    cbCPInterval.Visibility = Visibility.Visible;
                    lbSec.Visibility = Visibility.Visible;
                    lbSVideoStandard.Visibility = Visibility.Hidden;
                    cbSVideoStandard.Visibility = Visibility.Hidden;
                    lbCompositeStandard.Visibility = Visibility.Hidden;
                    cbCompositeStandard.Visibility = Visibility.Hidden;
                    lbYpbprStandard.Visibility = Visibility.Hidden;
                    cbYpbprStandard.Visibility = Visibility.Hidden;
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {   // Ttuner_Port Visible
                    lbCPFormat.Visibility = Visibility.Visible;
                    cbBlockType.Visibility = Visibility.Visible;
                    lbCPInterval.Visibility = Visibility.Visible;
                    cbCPInterval.Visibility = Visibility.Visible;
                    lbSec.Visibility = Visibility.Visible;
                    lbSVideoStandard.Visibility = Visibility.Hidden;
                    cbSVideoStandard.Visibility = Visibility.Hidden;
                    lbCompositeStandard.Visibility = Visibility.Hidden;
                    cbCompositeStandard.Visibility = Visibility.Hidden;
                    lbYpbprStandard.Visibility = Visibility.Hidden;
                    cbYpbprStandard.Visibility = Visibility.Hidden;
                }
                else if(InitWindow.MainPanel.FocusCtunerID != -1)
                {   // Ctuner_Port Visible
                    lbCPFormat.Visibility = Visibility.Visible;
                    cbBlockType.Visibility = Visibility.Visible;
                    lbCPInterval.Visibility = Visibility.Visible;
                    cbCPInterval.Visibility = Visibility.Visible;
                    lbSec.Visibility = Visibility.Visible;
                    lbSVideoStandard.Visibility = Visibility.Hidden;
                    cbSVideoStandard.Visibility = Visibility.Hidden;
                    lbCompositeStandard.Visibility = Visibility.Hidden;
                    cbCompositeStandard.Visibility = Visibility.Hidden;
                    lbYpbprStandard.Visibility = Visibility.Hidden;
                    cbYpbprStandard.Visibility = Visibility.Hidden;
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {   // Stuner_Port Visible
                    lbCPFormat.Visibility = Visibility.Visible;
                    cbBlockType.Visibility = Visibility.Visible;
                    lbCPInterval.Visibility = Visibility.Visible;
                    cbCPInterval.Visibility = Visibility.Visible;
                    lbSec.Visibility = Visibility.Visible;
                    lbSVideoStandard.Visibility = Visibility.Hidden;
                    cbSVideoStandard.Visibility = Visibility.Hidden;
                    lbCompositeStandard.Visibility = Visibility.Hidden;
                    cbCompositeStandard.Visibility = Visibility.Hidden;
                    lbYpbprStandard.Visibility = Visibility.Hidden;
                    cbYpbprStandard.Visibility = Visibility.Hidden;
                }               
                else if(InitWindow.MainPanel.FocusCaptureID != -1)
                {   // Capture Visible
                    lbCPFormat.Visibility = Visibility.Hidden;
                    cbBlockType.Visibility = Visibility.Hidden;
                    lbCPInterval.Visibility = Visibility.Hidden;
                    cbCPInterval.Visibility = Visibility.Hidden;
                    lbSec.Visibility = Visibility.Hidden;

                    if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusCaptureID].Composite)
                    {
                        lbCompositeStandard.Visibility = Visibility.Visible;
                        cbCompositeStandard.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        lbCompositeStandard.Visibility = Visibility.Hidden;
                        cbCompositeStandard.Visibility = Visibility.Hidden;
                    }

                    if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusCaptureID].SVideo)
                    {
                        lbSVideoStandard.Visibility = Visibility.Visible;
                        cbSVideoStandard.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        lbSVideoStandard.Visibility = Visibility.Hidden;
                        cbSVideoStandard.Visibility = Visibility.Hidden;
                    }

                    if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusCaptureID].Ypbpr)
                    {
                        lbYpbprStandard.Visibility = Visibility.Visible;
                        cbYpbprStandard.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        lbYpbprStandard.Visibility = Visibility.Hidden;
                        cbYpbprStandard.Visibility = Visibility.Hidden;

                        // An HDMI capture card still shows the YPbPr row on capture index 0, even
                        // when AnalogInfo has no YPbPr flag. This overrides the Hidden values set
                        // just above.
                        if (InitWindow.MainPanel.DeviceIs[InitWindow.MainPanel.FocusDeviceID].HDMICaptureCard && InitWindow.MainPanel.FocusCaptureID == 0)
                        {
                            lbYpbprStandard.Visibility = Visibility.Visible;
                            cbYpbprStandard.Visibility = Visibility.Visible;

                        }
                        else
                        {
                            lbYpbprStandard.Visibility = Visibility.Hidden;
                            cbYpbprStandard.Visibility = Visibility.Hidden;
                        }
                    }
                }
                
            }
        }

        /// <summary>
        /// Lets the user drag this window by any part of it that does not handle the mouse itself.
        /// </summary>
        void PreviewSetupForm_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws InvalidOperationException unless the left button is down, so
            // right-clicks and middle-clicks are ignored here.
            if(e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }


        /// <summary>
        /// IsVisibleChanged fires on both show and hide. Only showing the window reloads the
        /// settings, so values changed while it was closed are picked up again.
        /// </summary>
        void PreviewSetupForm_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if(this.Visibility == Visibility.Visible)
            {
                // This repeats the constructor's load. Each assignment that changes an index
                // raises that combo's handler, which writes the same value back and may re-run the
                // focused analog or capture form.
                RegistryKey MyKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (MyKey != null)
                {
                    cbCPInterval.SelectedIndex = Convert.ToInt32(MyKey.GetValue("ChannelPreview Interval", 0));

                    cbSVideoStandard.SelectedIndex = Convert.ToInt32(MyKey.GetValue("SVideoStandard", 0));
                    InitWindow.MainPanel.SVideoStandard = cbSVideoStandard.SelectedIndex;

                    cbCompositeStandard.SelectedIndex = Convert.ToInt32(MyKey.GetValue("CompositeStandard", 0));
                    InitWindow.MainPanel.CompositeStandard = cbCompositeStandard.SelectedIndex;

                    cbYpbprStandard.SelectedIndex = Convert.ToInt32(MyKey.GetValue("YpbprStandard", 0));
                    InitWindow.MainPanel.YpbprStandard = cbYpbprStandard.SelectedIndex;

                    cbxShowChList.IsChecked = Convert.ToBoolean(MyKey.GetValue("ShowChList", false));
                }
            }
        }

        /// <summary>
        /// Rebuilds the preview-type list and relabels the controls with localized strings. It can
        /// be called again later to switch language without reopening the window.
        /// </summary>
        public void ResetLanguage()
        {
            int nKeep;
            // The current index is remembered first because Items.Clear drops the selection and
            // sets it to -1.
            nKeep = cbBlockType.SelectedIndex;
            cbBlockType.Items.Clear();

            // GetLanuageString takes a key and a fallback text. Only the first two entries are
            // localized; the grid sizes are fixed text. The registry stores only the position in
            // this list (0 to 4), so the item order must stay the same.
            cbBlockType.Items.Add(Utility.GetLanuageString("CircleType", "Circle Type"));
            cbBlockType.Items.Add(Utility.GetLanuageString("LType", "L Type"));
            cbBlockType.Items.Add("3x3");
            cbBlockType.Items.Add("4x4");
            cbBlockType.Items.Add("5x5");
            // With no registry key the earlier selection is restored. On the first call nKeep is
            // -1, so nothing is selected.
            cbBlockType.SelectedIndex = nKeep;

            RegistryKey MyKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (MyKey != null)
            {
                // When the key exists, the saved type replaces nKeep. A missing value means 0, the
                // first item. After the first call this assignment raises
                // cbBlockType_SelectionChanged, which saves the same index again.
                cbBlockType.SelectedIndex = Convert.ToInt32(MyKey.GetValue("ChannelPreview Type", 0));
            }

            lbCPFormat.Content = Utility.GetLanuageString("ChannelPreviewFormat", "Channel preview format");
            lbCPInterval.Content = Utility.GetLanuageString("ChannelPreviewInterval", "Channel Preview Interval");
            lbSec.Content = Utility.GetLanuageString("Sec", "Sec(s)");
            lbSVideoStandard.Content = Utility.GetLanuageString("SVideoStandard", "S-Video Video Standard");
            lbCompositeStandard.Content = Utility.GetLanuageString("CompositeStandard", "Composite Video Standard");
            lbYpbprStandard.Content = Utility.GetLanuageString("YpbprStandard", "Ypbpr Video Standard");
            cbxShowChList.Content = Utility.GetLanuageString("ShowChList", "Show Channel List at TVR window");
        }



        /// <summary>
        /// Saves the chosen composite standard and copies it to MainPanel.CompositeStandard. If the
        /// focused analog tuner or capture form is already in composite mode, that form is re-run
        /// so the new standard is used. When the registry key is missing, nothing is saved or
        /// applied.
        /// </summary>
        private void cbCompositeStandard_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RegistryKey myKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (myKey != null)
            {
                //if this cmb is changed, update it 

                myKey.SetValue("CompositeStandard", cbCompositeStandard.SelectedIndex);
                InitWindow.MainPanel.CompositeStandard = cbCompositeStandard.SelectedIndex;

                if (InitWindow.MainPanel.FocusDeviceID != -1)
                {
                    // An A tuner takes precedence over a capture input here, matching the order
                    // used in grBase_IsVisibleChanged.
                    if (InitWindow.MainPanel.FocusAtunerID != -1)
                    {
                        // The source is re-executed only when the form is in composite mode.
                        // Changing the composite standard while another input is active just
                        // stores the value for later. Cable is always passed as the input type.
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isCompositeMode)
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID]
                                .ExecuteATV(AnalogType.VideoSource.Composite, AnalogType.AnalogInputType.Cable);
                        }
                    }
                    else if (InitWindow.MainPanel.FocusCaptureID != -1)
                    {
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].isCompositeMode)
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID]
                                .ExecuteCaptureTV(AnalogType.VideoSource.Composite, AnalogType.AnalogInputType.Cable);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Works like the composite handler, but for S-Video. It saves SVideoStandard, copies it to
        /// MainPanel, and re-runs the focused form only when isSVideoMode is set.
        /// </summary>
        private void cbSVideoStandard_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RegistryKey myKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (myKey != null)
            {
                //if this cmb is changed, update it 

                myKey.SetValue("SVideoStandard", cbSVideoStandard.SelectedIndex);
                InitWindow.MainPanel.SVideoStandard = cbSVideoStandard.SelectedIndex;
                if (InitWindow.MainPanel.FocusDeviceID != -1)
                {
                    if (InitWindow.MainPanel.FocusAtunerID != -1)
                    {
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isSVideoMode)
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ExecuteATV(AnalogType.VideoSource.SVideo, AnalogType.AnalogInputType.Cable);
                        }
                    }
                    else if (InitWindow.MainPanel.FocusCaptureID != -1)
                    {
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].isSVideoMode)
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].ExecuteCaptureTV(AnalogType.VideoSource.SVideo, AnalogType.AnalogInputType.Cable);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Works like the composite handler, but for YPbPr. The focused form is re-run only when
        /// isYPbPrMode is set.
        /// </summary>
        private void cbYpbprStandard_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RegistryKey myKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (myKey != null)
            {
                //if this cmb is changed, update it 

                myKey.SetValue("YpbprStandard", cbYpbprStandard.SelectedIndex);
                InitWindow.MainPanel.YpbprStandard = cbYpbprStandard.SelectedIndex;
                if (InitWindow.MainPanel.FocusDeviceID != -1)
                {
                    if (InitWindow.MainPanel.FocusAtunerID != -1)
                    {
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isYPbPrMode)
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ExecuteATV(AnalogType.VideoSource.YPbPr, AnalogType.AnalogInputType.Cable);
                        }
                    }
                    else if (InitWindow.MainPanel.FocusCaptureID != -1)
                    {
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].isYPbPrMode)
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].ExecuteCaptureTV(AnalogType.VideoSource.YPbPr, AnalogType.AnalogInputType.Cable);
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Only saves the interval index to the registry; nothing is applied to MainPanel or a
        /// running form here. The index is the position in the XAML list, not a number of seconds.
        /// </summary>
        private void cbCPInterval_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RegistryKey myKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (myKey != null)
            {
                //if this cmb is changed, update it 
                myKey.SetValue("ChannelPreview Interval", cbCPInterval.SelectedIndex);
            }
        }

        /// <summary>
        /// Saves the chosen preview type from the list that ResetLanguage builds.
        /// </summary>
        private void cbBlockType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RegistryKey myKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (myKey != null)
            {
                // ResetLanguage clears the items, which raises this handler with SelectedIndex -1.
                // This check keeps -1 from being written over the saved type.
                if (cbBlockType.SelectedIndex != -1)
                {
                    myKey.SetValue("ChannelPreview Type", cbBlockType.SelectedIndex);
                }                
            }
        }
    }
}
