/*
 * Shows, loads and saves the recording options. Each time the base grid becomes visible, the
 * controls are refilled from the registry. When the window loses activation, the control values
 * are written back, the video folder is pushed to MainPanel, and the focused viewer gets the
 * values that apply to it. The window then hides itself so it can be reused. Labels come from the
 * language table, with English text as the fallback.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;

namespace VelneBex
{
    /// <summary>
    /// The recording options panel opened from the Capture button's setup label: the folder the
    /// recordings go to ("VideoPath"), a user-defined file name ("UserDefine", "CaptureFileName"),
    /// the analog capture size ("CaptureResolution", index into PanelForm.eResolution) and bitrate
    /// ("CaptureBitrate", kbit/s), and TS or PS for digital recordings ("CaptureTS"). The values
    /// are read back by the viewers when they load and when a recording starts.
    /// </summary>
    public partial class CaptureSetupForm : Window
    {
        public CaptureSetupForm()
        {
            InitializeComponent();
            // Losing activation is the only save path: clicking outside the panel stores the
            // values and hides it.
            Deactivated += new EventHandler(CaptureSetupForm_Deactivated);
            MouseDown += new MouseButtonEventHandler(CaptureSetupForm_MouseDown);
            // Refilling on each show makes the controls start from the stored values, not from
            // what was typed before the last hide.
            grBase.IsVisibleChanged += new DependencyPropertyChangedEventHandler(grBase_IsVisibleChanged);
            ResetLanguage();
        }

        void grBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (grBase.IsVisible)
            {
                // If the registry key cannot be opened, the controls keep whatever they held
                // before.
                RegistryKey reg = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (reg != null)
                {
                    tbVideoPath.Text = Convert.ToString(reg.GetValue("VideoPath", InitWindow.MainPanel.VideoFolder));
                    cbUserDefine.IsChecked = Convert.ToBoolean(reg.GetValue("UserDefine", false));
                    tbFileName.Text = Convert.ToString(reg.GetValue("CaptureFileName", "userdefine"));
                    // An unset resolution selects index 2, and an unset bitrate shows 2000 kbit/s.
                    cbResolution.SelectedIndex = Convert.ToInt32(reg.GetValue("CaptureResolution", 2));
                    tbBitrate.Text = Convert.ToString(reg.GetValue("CaptureBitrate", 2000));
                    cbCaptureTS.IsChecked = Convert.ToBoolean(reg.GetValue("CaptureTS", false));
                }
            }
        }

        /// <summary>
        /// Closing the panel saves the options and hands them to the focused viewer, so the next
        /// recording uses them.
        /// </summary>
        void CaptureSetupForm_Deactivated(object sender, EventArgs e)
        {
            RegistryKey reg = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (reg != null)
            {
                reg.SetValue("VideoPath", tbVideoPath.Text);
                InitWindow.MainPanel.VideoFolder = tbVideoPath.Text;
                reg.SetValue("UserDefine", cbUserDefine.IsChecked == true);
                reg.SetValue("CaptureFileName", tbFileName.Text);
                // A cleared selection (-1) leaves the stored resolution unchanged.
                if (cbResolution.SelectedIndex >= 0)
                    reg.SetValue("CaptureResolution", cbResolution.SelectedIndex);
                int bitrate;
                // Text that is not a whole number, such as "2M", is not saved, and the stored
                // bitrate stays.
                if (int.TryParse(tbBitrate.Text, out bitrate))
                    reg.SetValue("CaptureBitrate", bitrate);
                reg.SetValue("CaptureTS", cbCaptureTS.IsChecked == true);

                // FocusDeviceID is -1 when no viewer has focus, so only the registry is updated.
                int d = InitWindow.MainPanel.FocusDeviceID;
                if (d != -1)
                {
                    // Only the first focus ID that is set gets values, checked in the order
                    // FocusAtunerID, FocusDtunerID, FocusTtunerID, FocusCtunerID, FocusStunerID.
                    // CaptureTVForm.Recording reads the folder, bitrate and file name from the
                    // registry at each start, so a capture-card viewer picks them up without being
                    // passed them.
                    bool ts = cbCaptureTS.IsChecked == true;
                    if (InitWindow.MainPanel.FocusAtunerID != -1)
                    {
                        ATVForm form = InitWindow.MainPanel.DeviceNow[d].ATVForm[InitWindow.MainPanel.FocusAtunerID];
                        // The analog viewer gets the stored values rather than the raw text, so an
                        // unparsable bitrate falls back to the last saved one, or to 2000.
                        form.CaptureBitrate = Convert.ToInt32(reg.GetValue("CaptureBitrate", 2000));
                        form.CaptureResolution = (PanelForm.eResolution)Convert.ToInt32(reg.GetValue("CaptureResolution", 2));
                    }
                    else if (InitWindow.MainPanel.FocusDtunerID != -1)
                        InitWindow.MainPanel.DeviceNow[d].DTVForm[InitWindow.MainPanel.FocusDtunerID].CaptureTS = ts;
                    else if (InitWindow.MainPanel.FocusTtunerID != -1)
                        InitWindow.MainPanel.DeviceNow[d].ATSCForm[InitWindow.MainPanel.FocusTtunerID].CaptureTS = ts;
                    else if (InitWindow.MainPanel.FocusCtunerID != -1)
                        InitWindow.MainPanel.DeviceNow[d].CTVForm[InitWindow.MainPanel.FocusCtunerID].CaptureTS = ts;
                    else if (InitWindow.MainPanel.FocusStunerID != -1)
                        InitWindow.MainPanel.DeviceNow[d].STVForm[InitWindow.MainPanel.FocusStunerID].CaptureTS = ts;
                }
            }
            // Hiding instead of closing keeps the window object for the next time the panel is
            // opened.
            Hide();
        }

        void CaptureSetupForm_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Pressing the left button anywhere on the window starts a drag, so the panel can
                // be moved from any point.
                DragMove();
            }
        }

        public void ResetLanguage()
        {
            // Each label is looked up under the same key as its registry value, with the second
            // argument as the English fallback text.
            lbVideoPath.Content = TalviVelUtility.Utility.GetLanuageString("VideoPath", "Video Folder");
            cbUserDefine.Content = TalviVelUtility.Utility.GetLanuageString("UserDefine", "User defined file name");
            lbResolution.Content = TalviVelUtility.Utility.GetLanuageString("CaptureResolution", "Resolution");
            lbBitrate.Content = TalviVelUtility.Utility.GetLanuageString("CaptureBitrate", "Capture Bitrate");
            cbCaptureTS.Content = TalviVelUtility.Utility.GetLanuageString("CaptureTS", "Record digital TV as TS");
        }
    }
}
