/*
 * Provides a WPF settings window for the on-screen display (OSD) of a channel number and name,
 * where the user picks the text color, size and X/Y position and turns the OSD on or off. When the
 * window is built, each setting is read from the current user's registry key named by
 * InitWindow.RegKey. Every later change is written back to that key and pushed to the shared
 * InitWindow.MainPanel object. After a color, size or position change, the handlers redraw the OSD
 * on whichever tuner form MainPanel marks as focused, so the result shows at once. Slider values
 * are saved only when a key is released or the slider loses mouse capture, not on every
 * intermediate value. The window hides itself when it loses activation and can be dragged with the
 * left mouse button.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using System.Globalization;

namespace VelneBex
{
    /// <summary>
    /// Interaction logic for OSDSetupForm.xaml
    /// </summary>
    public partial class OSDSetupForm : Window
    {
        /// <summary>
        /// Builds the color list, attaches the handlers, then loads the saved values, in that
        /// order. Because the handlers are already attached when the registry values are assigned,
        /// changing cbColor.SelectedIndex runs ChangeOSDColor, and a changed IsChecked runs the
        /// Checked or Unchecked handler. So the stored color and enable flag are written back and
        /// applied to MainPanel during construction. Assigning slider values raises neither KeyUp
        /// nor LostMouseCapture, so MainPanel's OSDSize, OSDX and OSDY are not set from here.
        /// </summary>
        public OSDSetupForm()
        {
            InitializeComponent();
            // Runs before this form attaches its own handlers below, so filling cbColor here does
            // not reach ChangeOSDColor through them.
            ResetLanguage();

            // Losing activation hides the window, and a left-button press on it starts a window
            // drag.
            this.Deactivated += new EventHandler(OSDSetupForm_Deactivated);
            this.MouseDown += new System.Windows.Input.MouseButtonEventHandler(OSDSetupForm_MouseDown);

            // Each slider is saved on two events. KeyUp covers changes made with the keyboard, and
            // LostMouseCapture fires when a thumb drag or track click ends. Both lead to the same
            // save-and-redraw handler, so the registry is written once per gesture rather than on
            // each Value change.
            sliSize.KeyUp += new KeyEventHandler(sliSize_KeyUp);
            sliSize.LostMouseCapture += new MouseEventHandler(sliSize_LostMouseCapture);
            sliXposition.KeyUp += new KeyEventHandler(sliXposition_KeyUp);
            sliXposition.LostMouseCapture += new MouseEventHandler(sliXposition_LostMouseCapture);
            sliYposition.KeyUp += new KeyEventHandler(sliYposition_KeyUp);
            sliYposition.LostMouseCapture += new MouseEventHandler(sliYposition_LostMouseCapture);
            // Both the color combo and the enable check box apply their change as soon as it
            // happens; there is no separate OK or Apply step in this class.
            cbColor.SelectionChanged += new SelectionChangedEventHandler(cbColor_SelectionChanged);
            cbEnableOSD.Checked += new RoutedEventHandler(cbEnableOSD_Checked);
            cbEnableOSD.Unchecked += new RoutedEventHandler(cbEnableOSD_Unchecked);

            // Opens the key writable under HKEY_CURRENT_USER. If it does not exist, every control
            // keeps its XAML value and nothing is loaded.
            RegistryKey regTVR = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (regTVR != null)
            {
                // Each value is read back through ToString and parsed with the invariant culture,
                // so a stored DWORD 10 becomes the text "10" and then 10.0 whatever the user's
                // decimal separator. A missing value falls back to 10 for size and 1 for each
                // position.
                this.sliSize.Value = double.Parse(regTVR.GetValue("OSDSize", 10).ToString(), CultureInfo.InvariantCulture);
                sliXposition.Value = double.Parse(regTVR.GetValue("OSDXPosition", 1).ToString(), CultureInfo.InvariantCulture);
                sliYposition.Value = double.Parse(regTVR.GetValue("OSDYPosition", 1).ToString(), CultureInfo.InvariantCulture);
                // The index maps to the item order built in ResetLanguage. Assigning it raises
                // cbColor_SelectionChanged when the selection changes, which saves the index again
                // and recolors MainPanel.lbChannel.
                cbColor.SelectedIndex = Convert.ToInt32(regTVR.GetValue("OSDColor", 0));
                // The Checked and Unchecked handlers write this as a bool, which
                // RegistryKey.SetValue stores as the string "True" or "False". Convert.ToBoolean
                // parses that string back, and a missing value means enabled.
                cbEnableOSD.IsChecked = Convert.ToBoolean(regTVR.GetValue("EnableOSD", true));
            }
            
            // Runs last, so these fixed sizes replace whatever sizes the XAML gave the controls.
            ChangeFontSize();
        }

        /// <summary>
        /// Sets fixed font sizes: 12 for cbFont, lbFont and cbColor, and 14 for every other label
        /// and the enable check box.
        /// </summary>
        private void ChangeFontSize()
        {
            cbFont.FontSize = 12;
            lbFont.FontSize = 12;

            lbXPosition.FontSize = 14;
            lbFontSize.FontSize = 14;
            lbYPosition.FontSize = 14;
            lbMaxSize.FontSize = 14;
            lbMaxXposition.FontSize = 14;
            lbMaxYposition.FontSize = 14;
            lbMinSize.FontSize = 14;
            lbMinXposition.FontSize = 14;
            lbMinYposition.FontSize = 14;

            lbColor.FontSize = 14;
            cbColor.FontSize = 12;
            cbEnableOSD.FontSize = 14;
          
        }

        /// <summary>
        /// Reuses the capture handler when a key is released. That handler never reads its sender
        /// or event arguments, so passing null is enough.
        /// </summary>
        private void sliYposition_KeyUp(object sender, KeyEventArgs e)
        {
            sliYposition_LostMouseCapture(null, null);
        }

        /// <summary>
        /// Keyboard path for the X slider, routed to the same save-and-redraw code as a mouse
        /// release.
        /// </summary>
        private void sliXposition_KeyUp(object sender, KeyEventArgs e)
        {
            sliXposition_LostMouseCapture(null, null);
        }

        /// <summary>
        /// Keyboard path for the size slider, routed to the same save-and-redraw code as a mouse
        /// release.
        /// </summary>
        private void sliSize_KeyUp(object sender, KeyEventArgs e)
        {
            sliSize_LostMouseCapture(null, null);
        }

        /// <summary>
        /// Stores false and turns off MainPanel.ShowOSD. Both steps run only when the registry key
        /// opens; with no key, neither runs.
        /// </summary>
        private void cbEnableOSD_Unchecked(object sender, RoutedEventArgs e)
        {
            RegistryKey regTVR = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (regTVR != null)
            {
                regTVR.SetValue("EnableOSD", false);
                InitWindow.MainPanel.ShowOSD = false;
              }
        }

        /// <summary>
        /// Counterpart of the Unchecked handler: stores true and turns MainPanel.ShowOSD on, again
        /// only when the key opens.
        /// </summary>
        private void cbEnableOSD_Checked(object sender, RoutedEventArgs e)
        {
            RegistryKey regTVR = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (regTVR != null)
            {
                regTVR.SetValue("EnableOSD", true);
                InitWindow.MainPanel.ShowOSD = true;
            }
        }

        /// <summary>
        /// Maps the selected index to a System.Drawing color for MainPanel.lbChannel, saves the
        /// index, then redraws the OSD on the focused tuner so the new color shows. Only the index
        /// is stored, so these cases must stay in the same order as the items ResetLanguage adds.
        /// </summary>
        private void ChangeOSDColor()
        {
            int channelNow;
            // SelectedIndex is -1 when nothing is selected, for example right after ResetLanguage
            // clears the items. That value, like any index above 7, takes the default branch.
            int idx = cbColor.SelectedIndex;
            switch (idx)
            {
                // Index 0 uses RGB (0,255,255), the same cyan as the Brushes.Aqua item shown for
                // it in the list.
                case 0://Blue
                    InitWindow.MainPanel.lbChannel.ForeColor = System.Drawing.Color.FromArgb(0, 255, 255);
                    break;
                case 1://Red
                    InitWindow.MainPanel.lbChannel.ForeColor = System.Drawing.Color.FromArgb(255, 0, 0);
                    break;
                case 2://Black
                    InitWindow.MainPanel.lbChannel.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
                    break;
                case 3://White
                    InitWindow.MainPanel.lbChannel.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
                    break;
                case 4://Yellow
                    InitWindow.MainPanel.lbChannel.ForeColor = System.Drawing.Color.FromArgb(255, 255, 0);
                    break;
                // Green is (0,128,0), the same value as the WPF Brushes.Green used for that list
                // item.
                case 5://Green
                    InitWindow.MainPanel.lbChannel.ForeColor = System.Drawing.Color.FromArgb(0, 128, 0);
                    break;
                case 6://Orange
                    InitWindow.MainPanel.lbChannel.ForeColor = System.Drawing.Color.FromArgb(255, 165, 0);
                    break;
                case 7://Pink
                    InitWindow.MainPanel.lbChannel.ForeColor = System.Drawing.Color.FromArgb(255, 192, 203);
                    break;
                // Repeats the index 0 color, so lbChannel still gets a defined color when the
                // selection is empty.
                default:
                    InitWindow.MainPanel.lbChannel.ForeColor = System.Drawing.Color.FromArgb(0, 255, 255);
                    break;
            }

            RegistryKey regTVR = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (regTVR != null)
            {
                // Saves only a real selection, so a cleared list (-1) leaves the previously stored
                // color in place.
                if (cbColor.SelectedIndex != -1)
                    regTVR.SetValue("OSDColor", cbColor.SelectedIndex);
 
                //要先把OSD先正常顯示                
                if (InitWindow.MainPanel.FocusDeviceID != -1)
                {
                    // The first tuner kind whose focus ID is not -1 is used, checked in the order
                    // ATVForm, FMForm, DTVForm, ATSCForm, CTVForm, STVForm. If a device is focused
                    // but none of these IDs is set, nothing is redrawn.
                    if (InitWindow.MainPanel.FocusAtunerID != -1)
                    {
                        // The OSD text is the 1-based channel number, " - ", and the channel name
                        // with NUL characters trimmed from both ends. For example, ChannelNow 4
                        // with the name News followed by NUL padding shows "5 - News".
                        try
                        {
                            channelNow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelNow;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ShowOSD((channelNow + 1) + " - " + InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo[channelNow].CHName.Trim(new char[] { '\0' }));
                        }
                        catch (Exception e1)
                        {
                            // Any exception from the lookup or from ShowOSD, such as an index
                            // outside DeviceNow or the channel table, is logged with an "OSD
                            // error: " prefix and goes no further. The color has already been
                            // saved by this point.
                            InitWindow.MainPanel.WriteErrorMessage("OSD error: " + e1.Message);
                        }
                    }
                    else if (InitWindow.MainPanel.FocusFtunerID != -1)
                    {
                        try
                        {
                            // Same redraw through the focused FM form, with its channel names
                            // taken from fInfo.
                            channelNow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].ChannelNow;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].ShowOSD((channelNow + 1) + " - " + InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].fInfo[channelNow].CHName.Trim(new char[] { '\0' }));
                        }
                        catch (Exception e1)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("OSD error: " + e1.Message);
                        }
                    }
                    else if (InitWindow.MainPanel.FocusDtunerID != -1)
                    {
                        try
                        {
                            // Same redraw through the focused DTV form, with its channel names
                            // taken from dInfo.
                            channelNow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelNow;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ShowOSD((channelNow + 1) + " - " + InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[channelNow].CHName.Trim(new char[] { '\0' }));
                        }
                        catch (Exception e1)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("OSD error: " + e1.Message);
                        }
                    }
                    else if (InitWindow.MainPanel.FocusTtunerID != -1)
                    {
                        try
                        {
                            // Same redraw through the focused ATSC form, with its channel names
                            // taken from tInfo.
                            channelNow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelNow;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ShowOSD((channelNow + 1) + " - " + InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[channelNow].CHName.Trim(new char[] { '\0' }));
                        }
                        catch (Exception e1)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("OSD error: " + e1.Message);
                        }
                    }
                    else if (InitWindow.MainPanel.FocusCtunerID != -1)
                    {
                        try
                        {
                            // Same redraw through the focused CTV form, with its channel names
                            // taken from cInfo.
                            channelNow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelNow;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ShowOSD((channelNow + 1) + " - " + InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[channelNow].CHName.Trim(new char[] { '\0' }));
                        }
                        catch (Exception e1)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("OSD error: " + e1.Message);
                        }
                    }
                    else if (InitWindow.MainPanel.FocusStunerID != -1)
                    {
                        try
                        {
                            // Same redraw through the focused STV form, with its channel names
                            // taken from sInfo.
                            channelNow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ShowOSD((channelNow + 1) + " - " + InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[channelNow].CHName.Trim(new char[] { '\0' }));
                        }
                        catch (Exception e1)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("OSD error: " + e1.Message);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Every selection change goes through here, including those made in code, such as the
        /// constructor's restore or the re-selection at the end of ResetLanguage.
        /// </summary>
        private void cbColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ChangeOSDColor();
        }

        /// <summary>
        /// Saves the Y position, applies it to MainPanel, then redraws the OSD through the focused
        /// tuner, using the same search order and text format as ChangeOSDColor.
        /// </summary>
        private void sliYposition_LostMouseCapture(object sender, MouseEventArgs e)
        {
            int channelNow;
            RegistryKey regTVR = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (regTVR != null)
            {
                // Convert.ToInt32 rounds the slider's double to the nearest integer, with ties
                // going to the even number, so 10.5 stores 10 and 11.5 stores 12. The same integer
                // is used for the registry and for MainPanel.OSDY.
                regTVR.SetValue("OSDYPosition", Convert.ToInt32(sliYposition.Value));
                // MainPanel is updated only when the registry key opened. With no key, the new
                // value is neither stored nor applied, and no redraw happens.
                InitWindow.MainPanel.OSDY = Convert.ToInt32(sliYposition.Value);
            //要先把OSD先正常顯示                
            if (InitWindow.MainPanel.FocusDeviceID != -1)
                {
                    // Redrawing through the focused form's ShowOSD shows the OSD again after the
                    // position change, so the user can judge the new placement.
                    if (InitWindow.MainPanel.FocusAtunerID != -1)
                    {
                        try
                        {
                            channelNow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelNow;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ShowOSD((channelNow + 1) + " - " + InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo[channelNow].CHName.Trim(new char[] { '\0' }));
                        }
                        catch (Exception e1)
                        {
                            // A failed redraw is logged and swallowed, and the stored position and
                            // OSDY stay as just set.
                            InitWindow.MainPanel.WriteErrorMessage("OSD error: " + e1.Message);
                        }
                    }
                    else if (InitWindow.MainPanel.FocusFtunerID != -1)
                    {
                        try
                        {
                            channelNow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].ChannelNow;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].ShowOSD((channelNow + 1) + " - " + InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].fInfo[channelNow].CHName.Trim(new char[] { '\0' }));
                        }
                        catch (Exception e1)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("OSD error: " + e1.Message);
                        }
                    }
                    else if (InitWindow.MainPanel.FocusDtunerID != -1)
                    {
                        try
                        {
                            channelNow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelNow;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ShowOSD((channelNow + 1) + " - " + InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[channelNow].CHName.Trim(new char[] { '\0' }));
                        }
                        catch (Exception e1)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("OSD error: " + e1.Message);
                        }
                    }
                    else if (InitWindow.MainPanel.FocusTtunerID != -1)
                    {
                        try
                        {
                            channelNow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelNow;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ShowOSD((channelNow + 1) + " - " + InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[channelNow].CHName.Trim(new char[] { '\0' }));
                        }
                        catch (Exception e1)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("OSD error: " + e1.Message);
                        }
                    }
                    else if (InitWindow.MainPanel.FocusCtunerID != -1)
                    {
                        try
                        {
                            channelNow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelNow;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ShowOSD((channelNow + 1) + " - " + InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[channelNow].CHName.Trim(new char[] { '\0' }));
                        }
                        catch (Exception e1)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("OSD error: " + e1.Message);
                        }
                    }
                    else if (InitWindow.MainPanel.FocusStunerID != -1)
                    {
                        try
                        {
                            channelNow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ShowOSD((channelNow + 1) + " - " + InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[channelNow].CHName.Trim(new char[] { '\0' }));
                        }
                        catch (Exception e1)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("OSD error: " + e1.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as the Y handler, but for the horizontal position, stored under OSDXPosition
        /// and in MainPanel.OSDX.
        /// </summary>
        private void sliXposition_LostMouseCapture(object sender, MouseEventArgs e)
        {
            int channelNow;
            RegistryKey regTVR = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (regTVR != null)
            {
                // The rounded integer is written to the registry, so the double parse in the
                // constructor reads back a whole number later.
                regTVR.SetValue("OSDXPosition", Convert.ToInt32(sliXposition.Value));
                InitWindow.MainPanel.OSDX = Convert.ToInt32(sliXposition.Value);
            //要先把OSD先正常顯示                
            if (InitWindow.MainPanel.FocusDeviceID != -1)
                {
                    // Tuner search and text format are the same as in the Y handler, with ATVForm
                    // checked first.
                    if (InitWindow.MainPanel.FocusAtunerID != -1)
                    {
                        try
                        {
                            channelNow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelNow;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ShowOSD((channelNow + 1) + " - " + InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo[channelNow].CHName.Trim(new char[] { '\0' }));
                        }
                        catch (Exception e1)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("OSD error: " + e1.Message);
                        }
                    }
                    else if (InitWindow.MainPanel.FocusFtunerID != -1)
                    {
                        try
                        {
                            channelNow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].ChannelNow;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].ShowOSD((channelNow + 1) + " - " + InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].fInfo[channelNow].CHName.Trim(new char[] { '\0' }));
                        }
                        catch (Exception e1)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("OSD error: " + e1.Message);
                        }
                    }
                    else if (InitWindow.MainPanel.FocusDtunerID != -1)
                    {
                        try
                        {
                            channelNow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelNow;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ShowOSD((channelNow + 1) + " - " + InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[channelNow].CHName.Trim(new char[] { '\0' }));
                        }
                        catch (Exception e1)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("OSD error: " + e1.Message);
                        }
                    }
                    else if (InitWindow.MainPanel.FocusTtunerID != -1)
                    {
                        try
                        {
                            channelNow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelNow;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ShowOSD((channelNow + 1) + " - " + InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[channelNow].CHName.Trim(new char[] { '\0' }));
                        }
                        catch (Exception e1)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("OSD error: " + e1.Message);
                        }
                    }
                    else if (InitWindow.MainPanel.FocusCtunerID != -1)
                    {
                        try
                        {
                            channelNow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelNow;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ShowOSD((channelNow + 1) + " - " + InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[channelNow].CHName.Trim(new char[] { '\0' }));
                        }
                        catch (Exception e1)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("OSD error: " + e1.Message);
                        }
                    }
                    else if (InitWindow.MainPanel.FocusStunerID != -1)
                    {
                        try
                        {
                            channelNow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ShowOSD((channelNow + 1) + " - " + InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[channelNow].CHName.Trim(new char[] { '\0' }));
                        }
                        catch (Exception e1)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("OSD error: " + e1.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same flow for the OSD text size, stored under OSDSize and in MainPanel.OSDSize, with the
        /// registry default of 10 when nothing has been saved yet.
        /// </summary>
        private void sliSize_LostMouseCapture(object sender, MouseEventArgs e)
        {
            int channelNow;
            RegistryKey regTVR = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (regTVR != null)
            {
                // Uses the same rounding as the position handlers, so 12.5 stores 12.
                regTVR.SetValue("OSDSize", Convert.ToInt32(sliSize.Value));
                InitWindow.MainPanel.OSDSize = Convert.ToInt32(sliSize.Value);
            //要先把OSD先正常顯示                
           if (InitWindow.MainPanel.FocusDeviceID != -1)
                {
                    // Redraws through the first focused tuner form so the new size is visible
                    // right after the change.
                    if (InitWindow.MainPanel.FocusAtunerID != -1)
                    {
                        try
                        {
                            channelNow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelNow;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ShowOSD((channelNow + 1) + " - " + InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo[channelNow].CHName.Trim(new char[] { '\0' }));
                        }
                        catch (Exception e1)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("OSD error: " + e1.Message);
                        }
                    }
                    else if (InitWindow.MainPanel.FocusFtunerID != -1)
                    {
                        try
                        {
                            channelNow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].ChannelNow;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].ShowOSD((channelNow + 1) + " - " + InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].fInfo[channelNow].CHName.Trim(new char[] { '\0' }));
                        }
                        catch (Exception e1)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("OSD error: " + e1.Message);
                        }
                    }
                    else if (InitWindow.MainPanel.FocusDtunerID != -1)
                    {
                        try
                        {
                            channelNow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelNow;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ShowOSD((channelNow + 1) + " - " + InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[channelNow].CHName.Trim(new char[] { '\0' }));
                        }
                        catch (Exception e1)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("OSD error: " + e1.Message);
                        }
                    }
                    else if (InitWindow.MainPanel.FocusTtunerID != -1)
                    {
                        try
                        {
                            channelNow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelNow;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ShowOSD((channelNow + 1) + " - " + InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[channelNow].CHName.Trim(new char[] { '\0' }));
                        }
                        catch (Exception e1)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("OSD error: " + e1.Message);
                        }
                    }
                    else if (InitWindow.MainPanel.FocusCtunerID != -1)
                    {
                        try
                        {
                            channelNow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelNow;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ShowOSD((channelNow + 1) + " - " + InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[channelNow].CHName.Trim(new char[] { '\0' }));
                        }
                        catch (Exception e1)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("OSD error: " + e1.Message);
                        }
                    }
                    else if (InitWindow.MainPanel.FocusStunerID != -1)
                    {
                        try
                        {
                            channelNow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ShowOSD((channelNow + 1) + " - " + InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[channelNow].CHName.Trim(new char[] { '\0' }));
                        }
                        catch (Exception e1)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("OSD error: " + e1.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts a window drag on a left-button press. DragMove needs the left button to be down,
        /// so other buttons are ignored here.
        /// </summary>
        private void OSDSetupForm_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();

        }

        /// <summary>
        /// Hiding instead of closing keeps this instance, with its control values and attached
        /// handlers, so it can be shown again. Clicking another window therefore dismisses it.
        /// </summary>
        private void OSDSetupForm_Deactivated(object sender, EventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// Rebuilds the color list and label texts in the current language. The selected index is
        /// read first and reapplied at the end, so the choice survives the rebuild. Once the
        /// constructor has attached its handler, reapplying an index of 0 or more raises
        /// SelectionChanged, so ChangeOSDColor saves that index again and redraws the OSD.
        /// </summary>
        public void ResetLanguage()
        {            
            // Read before Clear, because clearing the items drops the selection to -1.
            int orgIndex = cbColor.SelectedIndex;

            // The order of the items added below sets the stored OSDColor index: 0 Blue, 1 Red, 2
            // Black, 3 White, 4 Yellow, 5 Green, 6 Orange, 7 Pink, matching the switch in
            // ChangeOSDColor.
            cbColor.Items.Clear();

            ComboBoxItem itemTdmb = new ComboBoxItem();
            // Each item's text comes from GetLanuageString, called with a lookup key and an
            // English string as the second argument.
            itemTdmb.Content = TalviVelUtility.Utility.GetLanuageString("Blue", "Blue");
            // Each item is drawn in its own color. The first uses Aqua to match the cyan that
            // ChangeOSDColor applies for index 0.
            itemTdmb.Foreground = System.Windows.Media.Brushes.Aqua;
            cbColor.Items.Add(itemTdmb);

            ComboBoxItem itemAtsc = new ComboBoxItem();
            itemAtsc.Content = TalviVelUtility.Utility.GetLanuageString("Red", "Red");
            itemAtsc.Foreground = System.Windows.Media.Brushes.Red;
            cbColor.Items.Add(itemAtsc);

            ComboBoxItem itemDvbt = new ComboBoxItem();
            itemDvbt.Content = TalviVelUtility.Utility.GetLanuageString("Black", "Black");
            itemDvbt.Foreground = System.Windows.Media.Brushes.Black;
            cbColor.Items.Add(itemDvbt);

            ComboBoxItem itemIsdbt = new ComboBoxItem();
            itemIsdbt.Content = TalviVelUtility.Utility.GetLanuageString("White", "White");
            itemIsdbt.Foreground = System.Windows.Media.Brushes.White;
            cbColor.Items.Add(itemIsdbt);

            ComboBoxItem itemYellow = new ComboBoxItem();
            itemYellow.Content = TalviVelUtility.Utility.GetLanuageString("Yellow", "Yellow");
            itemYellow.Foreground = System.Windows.Media.Brushes.Yellow;
            cbColor.Items.Add(itemYellow);

            ComboBoxItem itemGreen = new ComboBoxItem();
            itemGreen.Content = TalviVelUtility.Utility.GetLanuageString("Green", "Green");
            itemGreen.Foreground = System.Windows.Media.Brushes.Green;
            cbColor.Items.Add(itemGreen);

            ComboBoxItem itemOrange = new ComboBoxItem();
            itemOrange.Content = TalviVelUtility.Utility.GetLanuageString("Orange", "Orange");
            itemOrange.Foreground = System.Windows.Media.Brushes.Orange;
            cbColor.Items.Add(itemOrange);

            ComboBoxItem itemPink = new ComboBoxItem();
            itemPink.Content = TalviVelUtility.Utility.GetLanuageString("Pink", "Pink");
            itemPink.Foreground = System.Windows.Media.Brushes.Pink;
            cbColor.Items.Add(itemPink);

            // Restores the earlier index. A value of -1 keeps the list unselected, and
            // ChangeOSDColor then writes nothing to the registry.
            cbColor.SelectedIndex = orgIndex;

            // The labels and the check box are relabeled here too, so a language change reaches
            // every visible text in the window except any set only in XAML.
            lbColor.Content = TalviVelUtility.Utility.GetLanuageString("TVRFontColor", "TVR Font Color");
            lbFontSize.Content = TalviVelUtility.Utility.GetLanuageString("Size", "Size");
            cbEnableOSD.Content = TalviVelUtility.Utility.GetLanuageString("EnableOSD", "Enable OSD");

            // The position labels use their own keys, separate from the Size label above.
            lbXPosition.Content = TalviVelUtility.Utility.GetLanuageString("OSDXPosition", "OSD's X Position");
            lbYPosition.Content = TalviVelUtility.Utility.GetLanuageString("OSDYPosition", "OSD's Y Position");

            
        }

    }
}
