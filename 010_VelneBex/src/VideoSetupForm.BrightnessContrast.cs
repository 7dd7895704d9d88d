/*
 * Copies the five color slider values of the video setup window into whichever tuner or capture
 * source has focus. The values go both to the playback object, which changes the picture at once,
 * and to the record of the channel now tuned. Focus is read from shared state on
 * InitWindow.MainPanel: a device index plus one index per source kind, where -1 means nothing is
 * selected. Only the first source kind found set in each else-if chain is touched. The Apply
 * methods push values while the window is open. When the window loses activation, the handler
 * copies the sliders into the channel record, asks the tuner form to save its settings to file,
 * and hides the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using VelneBex;


namespace VelneBex
{
    /// <summary>
    /// VideoSetupForm.xaml 的互動邏輯
    /// </summary>
    public partial class VideoSetupForm : Window
    {
        /// <summary>
        /// Runs when the window stops being the active window, so clicking elsewhere both commits
        /// and closes the dialog. Nothing is written when no device has focus, when no tuner kind
        /// has focus, or when the focused tuner has no current channel. The window is hidden in
        /// every case. This chain has no capture-source branch, so capture settings are kept only
        /// through the registry writes in the Apply methods.
        /// </summary>
        private void VideoSetupForm_Deactivated(object sender, EventArgs e)
        {
            // -1 is the "no focus" value for every Focus...ID field. Indexing DeviceNow with it
            // would fail, so this check must come before any lookup below.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                // Only one branch of this chain runs. If FocusAtunerID is 0 and FocusDtunerID is
                // 1, the analog tuner is saved and the digital one is left alone. The order here
                // is analog, digital, ATSC, CTV, STV.
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    // ChannelNow is also the index into aInfo below, and -1 means no channel is
                    // tuned, so the record is written only when a channel exists.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelNow != -1)
                    {
                        // Read once so that all five writes below land in the same channel record.
                        int ChNow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelNow;
                        // Analog channels map the sliders in order to brightness, contrast, hue,
                        // saturation and sharpness. Convert.ToInt32 on the slider's double rounds
                        // to the nearest integer with ties to even, so 12.5 becomes 12 and 13.5
                        // becomes 14.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo[ChNow].VideoBrightness = Convert.ToInt32(this.sliColor1.Value);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo[ChNow].VideoContrast = Convert.ToInt32(this.sliColor2.Value);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo[ChNow].VideoHue = Convert.ToInt32(this.sliColor3.Value);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo[ChNow].VideoSaturation = Convert.ToInt32(this.sliColor4.Value);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo[ChNow].VideoSharpness = Convert.ToInt32(this.sliColor5.Value);
                        // Called only after all five fields are set, so the file write sees the
                        // full set of values for the channel.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].SaveSettingToFile();
                    }
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    // Same steps as the analog branch, but against the digital form and its dInfo
                    // records.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelNow != -1)
                    {
                        int ChNow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelNow;
                        // Digital, ATSC, CTV and STV records map the sliders differently from
                        // analog. Slider 1 is brightness, sliders 2 and 3 are HueCb and HueCr,
                        // slider 4 is contrast and slider 5 is saturation. No sharpness field is
                        // written.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[ChNow].VideoBrightness = Convert.ToInt32(this.sliColor1.Value);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[ChNow].VideoHueCb = Convert.ToInt32(this.sliColor2.Value);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[ChNow].VideoHueCr = Convert.ToInt32(this.sliColor3.Value);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[ChNow].VideoContrast = Convert.ToInt32(this.sliColor4.Value);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[ChNow].VideoSaturation = Convert.ToInt32(this.sliColor5.Value);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].SaveSettingToFile();
                    }
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    // Same slider mapping as the digital branch, written to the ATSC form's tInfo
                    // record for the current channel, then saved.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelNow != -1)
                    {
                        int ChNow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelNow;
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[ChNow].VideoBrightness = Convert.ToInt32(this.sliColor1.Value);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[ChNow].VideoHueCb = Convert.ToInt32(this.sliColor2.Value);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[ChNow].VideoHueCr = Convert.ToInt32(this.sliColor3.Value);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[ChNow].VideoContrast = Convert.ToInt32(this.sliColor4.Value);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[ChNow].VideoSaturation = Convert.ToInt32(this.sliColor5.Value);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].SaveSettingToFile();
                    }
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    // Same slider mapping as the digital branch, written to the CTV form's cInfo
                    // record for the current channel, then saved.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelNow != -1)
                    {
                        int ChNow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelNow;
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[ChNow].VideoBrightness = Convert.ToInt32(this.sliColor1.Value);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[ChNow].VideoHueCb = Convert.ToInt32(this.sliColor2.Value);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[ChNow].VideoHueCr = Convert.ToInt32(this.sliColor3.Value);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[ChNow].VideoContrast = Convert.ToInt32(this.sliColor4.Value);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[ChNow].VideoSaturation = Convert.ToInt32(this.sliColor5.Value);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].SaveSettingToFile();
                    }
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    // Same slider mapping as the digital branch, written to the STV form's sInfo
                    // record for the current channel, then saved.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow != -1)
                    {
                        int ChNow = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow;
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[ChNow].VideoBrightness = Convert.ToInt32(this.sliColor1.Value);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[ChNow].VideoHueCb = Convert.ToInt32(this.sliColor2.Value);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[ChNow].VideoHueCr = Convert.ToInt32(this.sliColor3.Value);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[ChNow].VideoContrast = Convert.ToInt32(this.sliColor4.Value);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[ChNow].VideoSaturation = Convert.ToInt32(this.sliColor5.Value);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].SaveSettingToFile();
                    }
                }
            }
            // Hide keeps the window instance and its slider positions, so the same window can be
            // shown again; a closed WPF window cannot be reopened.
            this.Hide();
        }

        /// <summary>
        /// Pushes every slider to the focused source in a fixed order, one apply step per slider,
        /// starting with brightness and contrast. ApplyBrightness and ApplyContrast each check
        /// focus themselves, so for them the call has no effect when no device has focus.
        /// </summary>
        public void ApplyAllColorSetting()
        {
            this.ApplyBrightness();
            this.ApplyContrast();
            this.ApplyHue();
            this.ApplySaturation();
            this.ApplySharpness();
        }

        /// <summary>
        /// Sends slider 1 to the focused source's playback object, then mirrors it into the current
        /// channel's record. When the mode combo box is at index 4, the value is also stored in the
        /// UVideoBrightness field, which this method writes only in that mode. The branch order
        /// here is analog, capture, digital, ATSC, CTV, STV.
        /// </summary>
        public void ApplyBrightness()
        {
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    // The hardware call is made even when no channel is tuned; only the stored
                    // record below needs a valid ChannelNow.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].analogTV.setBrightness(Convert.ToInt32(this.sliColor1.Value));
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelNow != -1)
                    {
                        // ChannelNow is read again inside the indexer, so this writes the record
                        // of the channel tuned at this moment.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelNow].VideoBrightness = Convert.ToInt32(this.sliColor1.Value);
                        if (cbDModeType.SelectedIndex == 4)//User Mode
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelNow].UVideoBrightness = Convert.ToInt32(this.sliColor1.Value);
                    }
                }
                else if (InitWindow.MainPanel.FocusCaptureID != -1)
                {
                    // Capture sources keep no per-channel record here. The value goes only to the
                    // capture object and, in mode index 4, to the registry.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].capTV.setBrightness(Convert.ToInt32(this.sliColor1.Value));
                    if (cbDModeType.SelectedIndex == 4)
                    {
                        // Opens the key under HKEY_CURRENT_USER for writing. OpenSubKey returns
                        // null when the key does not exist; the value is then not stored and the
                        // key is not created.
                        RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                        if (key != null)
                        {
                            // An int argument is stored as a DWORD value named UserModeBrightness,
                            // overwriting any earlier value.
                            key.SetValue("UserModeBrightness", Convert.ToInt32(this.sliColor1.Value));
                            key.Close();
                        }
                    }
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    // Digital and the other broadcast kinds use setColorControlBrightness instead
                    // of the analog setBrightness. The stored field is still VideoBrightness.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.setColorControlBrightness(Convert.ToInt32(this.sliColor1.Value));
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelNow != -1)
                    {
                        // Written only when a channel is tuned; the hardware setting above is
                        // applied either way.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelNow].VideoBrightness = Convert.ToInt32(this.sliColor1.Value);
                        if (cbDModeType.SelectedIndex == 4)//User Mode
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelNow].UVideoBrightness = Convert.ToInt32(this.sliColor1.Value);
                    }
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    // Same steps against the ATSC form: setColorControlBrightness on atsctv, then
                    // VideoBrightness in the current tInfo record.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].atsctv.setColorControlBrightness(Convert.ToInt32(this.sliColor1.Value));
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelNow != -1)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelNow].VideoBrightness = Convert.ToInt32(this.sliColor1.Value);
                        if (cbDModeType.SelectedIndex == 4)//User Mode
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelNow].UVideoBrightness = Convert.ToInt32(this.sliColor1.Value);
                    }
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    // Same steps against the CTV form: setColorControlBrightness on CTV, then
                    // VideoBrightness in the current cInfo record.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.setColorControlBrightness(Convert.ToInt32(this.sliColor1.Value));
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelNow != -1)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelNow].VideoBrightness = Convert.ToInt32(this.sliColor1.Value);
                        if (cbDModeType.SelectedIndex == 4)//User Mode
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelNow].UVideoBrightness = Convert.ToInt32(this.sliColor1.Value);
                    }
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    // Same steps against the STV form: setColorControlBrightness on satelliteTV,
                    // then VideoBrightness in the current sInfo record.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.setColorControlBrightness(Convert.ToInt32(this.sliColor1.Value));
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow != -1)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow].VideoBrightness = Convert.ToInt32(this.sliColor1.Value);
                        if (cbDModeType.SelectedIndex == 4)//User Mode
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow].UVideoBrightness = Convert.ToInt32(this.sliColor1.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Applies slider 2. Only the analog and capture branches treat it as contrast. For
        /// digital, ATSC, CTV and STV sources, the same slider drives setColorControlColorBlue and
        /// is stored as VideoHueCb (and UVideoHueCb in mode index 4). This matches the slider order
        /// the deactivation handler uses for those records. Focus is checked in the same order as
        /// in ApplyBrightness.
        /// </summary>
        public void ApplyContrast()
        {
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    // The analog branch is the only one that writes VideoContrast from this
                    // slider.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].analogTV.setContrast(Convert.ToInt32(this.sliColor2.Value));
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelNow != -1)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelNow].VideoContrast = Convert.ToInt32(this.sliColor2.Value);
                        if (cbDModeType.SelectedIndex == 4)//User Mode
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelNow].UVideoContrast = Convert.ToInt32(this.sliColor2.Value);
                    }
                }
                else if (InitWindow.MainPanel.FocusCaptureID != -1)
                {
                    // The capture value goes straight to the capture object. In mode index 4 it is
                    // also written to the registry as UserModeContrast, next to
                    // UserModeBrightness.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].capTV.setContrast(Convert.ToInt32(this.sliColor2.Value));
                    if (cbDModeType.SelectedIndex == 4)
                    {
                        // As in the brightness branch, a missing key means nothing is written.
                        RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                        if (key != null)
                        {
                            key.SetValue("UserModeContrast", Convert.ToInt32(this.sliColor2.Value));
                            key.Close();
                        }
                    }
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    // Slider 2 is applied here as the blue color control and saved below as
                    // VideoHueCb. A later save from the deactivation handler writes the same
                    // slider to the same field.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.setColorControlColorBlue(Convert.ToInt32(this.sliColor2.Value));
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelNow != -1)
                    {
                        // Skipped when no channel is tuned, so the blue setting then lives only on
                        // the playback object.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelNow].VideoHueCb = Convert.ToInt32(this.sliColor2.Value);
                        if (cbDModeType.SelectedIndex == 4)//User Mode
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelNow].UVideoHueCb = Convert.ToInt32(this.sliColor2.Value);
                    }
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    // Same blue color control steps for the ATSC form, stored in its tInfo record.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].atsctv.setColorControlColorBlue(Convert.ToInt32(this.sliColor2.Value));
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelNow != -1)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelNow].VideoHueCb = Convert.ToInt32(this.sliColor2.Value);
                        if (cbDModeType.SelectedIndex == 4)//User Mode
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelNow].UVideoHueCb = Convert.ToInt32(this.sliColor2.Value);
                    }
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    // Same blue color control steps for the CTV form, stored in its cInfo record.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.setColorControlColorBlue(Convert.ToInt32(this.sliColor2.Value));
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelNow != -1)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelNow].VideoHueCb = Convert.ToInt32(this.sliColor2.Value);
                        if (cbDModeType.SelectedIndex == 4)//User Mode
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelNow].UVideoHueCb = Convert.ToInt32(this.sliColor2.Value);
                    }
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    // Same blue color control steps for the STV form, stored in its sInfo record.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.setColorControlColorBlue(Convert.ToInt32(this.sliColor2.Value));
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow != -1)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow].VideoHueCb = Convert.ToInt32(this.sliColor2.Value);
                        if (cbDModeType.SelectedIndex == 4)//User Mode
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow].UVideoHueCb = Convert.ToInt32(this.sliColor2.Value);
                    }
                }
            }
        }
    }
}
