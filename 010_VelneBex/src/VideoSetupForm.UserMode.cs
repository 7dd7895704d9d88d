/*
 * Keeps the five color sliders of the video setup window in step with whichever video source has
 * focus in InitWindow.MainPanel, and sends slider changes back through the Apply methods. The
 * shared focus state picks the source. FocusDeviceID selects an entry of DeviceNow. Then the first
 * of FocusAtunerID, FocusCaptureID, FocusDtunerID, FocusTtunerID, FocusCtunerID and FocusStunerID
 * that is not -1 selects the form, so the order of the else-if chains matters. SetUserMode loads
 * saved user values and then calls ApplyAllColorSetting. SetValue loads current values. What each
 * slider means depends on the form kind, as the branches show.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace VelneBex
{
    /// <summary>
    /// Interaction logic for VideoSetupForm.xaml
    /// </summary>
    public partial class VideoSetupForm : System.Windows.Window
    {
        /// <summary>
        /// Fills the sliders with the saved user-mode values of the focused source, shows a User
        /// Mode OSD on that source's form, and ends with ApplyAllColorSetting. ATVForm, DTVForm,
        /// ATSCForm, CTVForm and STVForm keep these values per channel, in the UVideo fields of
        /// their info arrays. Capture forms read them from the registry instead.
        /// </summary>
        public void SetUserMode()
        {
            // With no focused device nothing happens at all. With a device focused, the method
            // always reaches ApplyAllColorSetting, even when no branch below loads any values.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                // FocusDeviceID, FocusAtunerID and ChannelNow are used as array indices with no
                // bounds checks. Whenever one is not -1 it must be in range of DeviceNow, ATVForm
                // and aInfo respectively, or the access throws.
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    // A ChannelNow of -1 cannot index aInfo, so this branch skips both the loading
                    // and the OSD. The sliders keep whatever values they held.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelNow != -1)
                    {
                        // For ATVForm the slider order is brightness, contrast, hue, saturation,
                        // sharpness. The other tuner branches below use a different order. Setting
                        // Value in code raises no drag-completed event, so the slider handlers at
                        // the end of this file do not run for these assignments.
                        sliColor1.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelNow].UVideoBrightness;
                        sliColor2.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelNow].UVideoContrast;
                        sliColor3.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelNow].UVideoHue;
                        sliColor4.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelNow].UVideoSaturation;
                        sliColor5.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelNow].UVideoSharpness;
                        // The OSD is shown only after all five sliders are set. Its text comes
                        // from TalviVelUtility.Utility.GetLanuageString under the key UserMode.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ShowOSD( TalviVelUtility.Utility.GetLanuageString("UserMode", "User Mode"));
                    }
                }
                else if (InitWindow.MainPanel.FocusCaptureID != -1)
                {
                    // For capture sources the user values are read from the current user's
                    // registry hive, under InitWindow.RegKey, rather than from a channel record.
                    Microsoft.Win32.RegistryKey RootKey = Microsoft.Win32.Registry.CurrentUser;
                    // OpenSubKey returns null when the key does not exist. The true argument asks
                    // for write access.
                    Microsoft.Win32.RegistryKey SubKey = RootKey.OpenSubKey(VelneBex.InitWindow.RegKey, true);
                    // If the key is missing, the sliders keep their present values. The OSD below
                    // is still shown and ApplyAllColorSetting still runs.
                    if (SubKey != null)
                    {
                        sliColor1.Value = Convert.ToDouble(SubKey.GetValue("UserModeBrightness",0));
                        sliColor2.Value = Convert.ToDouble(SubKey.GetValue("UserModeContrast", 0));
                        sliColor3.Value = Convert.ToDouble(SubKey.GetValue("UserModeHue", 0));
                        sliColor4.Value = Convert.ToDouble(SubKey.GetValue("UserModeSaturation", 0));
                        sliColor5.Value = Convert.ToDouble(SubKey.GetValue("UserModeSharpness", 0));
                        // Closing the key releases the registry handle once the five reads are
                        // done.
                        SubKey.Close();
                    }
                    // Unlike the channel branches, this OSD depends neither on ChannelNow nor on
                    // the registry key existing.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].ShowOSD( TalviVelUtility.Utility.GetLanuageString("UserMode", "User Mode"));
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    // The DTVForm, ATSCForm, CTVForm and STVForm branches share one pattern. Each
                    // needs ChannelNow other than -1, loads five UVideo fields from that channel's
                    // record, and then shows the OSD.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelNow != -1)
                    {
                        // Here the slider order is brightness, UVideoHueCb, UVideoHueCr, contrast,
                        // saturation. So sliColor2 through sliColor5 carry different settings than
                        // for ATVForm or capture sources, and no sharpness value is loaded.
                        sliColor1.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelNow].UVideoBrightness;
                        sliColor2.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelNow].UVideoHueCb;
                        sliColor3.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelNow].UVideoHueCr;
                        sliColor4.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelNow].UVideoContrast;
                        sliColor5.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelNow].UVideoSaturation;
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ShowOSD( TalviVelUtility.Utility.GetLanuageString("UserMode", "User Mode"));
                    }
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    // Same steps as the DTVForm branch, reading the tInfo record of the focused
                    // ATSCForm.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelNow != -1)
                    {
                        sliColor1.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelNow].UVideoBrightness;
                        sliColor2.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelNow].UVideoHueCb;
                        sliColor3.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelNow].UVideoHueCr;
                        sliColor4.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelNow].UVideoContrast;
                        sliColor5.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelNow].UVideoSaturation;
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ShowOSD( TalviVelUtility.Utility.GetLanuageString("UserMode", "User Mode"));
                    }
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    // Same steps over the focused CTVForm and its cInfo records.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelNow != -1)
                    {
                        sliColor1.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelNow].UVideoBrightness;
                        sliColor2.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelNow].UVideoHueCb;
                        sliColor3.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelNow].UVideoHueCr;
                        sliColor4.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelNow].UVideoContrast;
                        sliColor5.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelNow].UVideoSaturation;
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ShowOSD( TalviVelUtility.Utility.GetLanuageString("UserMode", "User Mode"));
                    }
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    // Same steps over the focused STVForm and its sInfo records.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow != -1)
                    {
                        sliColor1.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow].UVideoBrightness;
                        sliColor2.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow].UVideoHueCb;
                        sliColor3.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow].UVideoHueCr;
                        sliColor4.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow].UVideoContrast;
                        sliColor5.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow].UVideoSaturation;
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ShowOSD( TalviVelUtility.Utility.GetLanuageString("UserMode", "User Mode"));
                    }
                }
                // This runs for any focused device. That includes the case where ChannelNow was -1
                // and nothing was loaded, so it then works with whatever the sliders already held.
                ApplyAllColorSetting();
            }
        }
        /// <summary>
        /// Loads the sliders with the current color values of the focused source, without reading
        /// saved user values and without calling any Apply method. ATVForm and capture sources are
        /// queried one setting at a time through their device objects, and each slider's enabled
        /// state is set from the value read. The channel-based forms take their values from the
        /// current channel's Video fields.
        /// </summary>
        private void SetValue()
        {
            // The locals start at 0 and are passed by ref. A getter that leaves its argument
            // unwritten therefore puts 0 on the slider.
            int iLuma = 0, iChromaU = 0, iChromaV = 0, iSaturation = 0, iSharpness = 0;
            // With no focused device, the sliders keep both their values and their enabled states.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                // For ATVForm the values come from its analogTV object in the order brightness,
                // contrast, hue, saturation, sharpness. This matches the slider order SetUserMode
                // uses for this form.
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    // The getter writes into iLuma through ref, and the slider takes that value on
                    // the next line.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].analogTV.getBrightness(ref iLuma);
                    sliColor1.Value = iLuma;
                    // The test reads the slider's Value back after the assignment, not the local.
                    // A value of exactly -500 disables the slider and any other value enables it,
                    // so each call recomputes the enabled state of all five sliders. Example:
                    // getBrightness sets iLuma to 40, sliColor1.Value becomes 40 and the slider is
                    // enabled.
                    if (sliColor1.Value == -500)
                        sliColor1.IsEnabled = false;
                    else
                        sliColor1.IsEnabled = true;
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].analogTV.getContrast(ref iChromaU);
                    sliColor2.Value = iChromaU;
                    if (sliColor2.Value == -500)
                        sliColor2.IsEnabled = false;
                    else
                        sliColor2.IsEnabled = true;
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].analogTV.getHue(ref iChromaV);
                    sliColor3.Value = iChromaV;
                    if (sliColor3.Value == -500)
                        sliColor3.IsEnabled = false;
                    else
                        sliColor3.IsEnabled = true;
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].analogTV.getSaturation(ref iSaturation);
                    sliColor4.Value = iSaturation;
                    if (sliColor4.Value == -500)
                        sliColor4.IsEnabled = false;
                    else
                        sliColor4.IsEnabled = true;
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].analogTV.getSharpness(ref iSharpness);
                    sliColor5.Value = iSharpness;
                    if (sliColor5.Value == -500)
                        sliColor5.IsEnabled = false;
                    else
                        sliColor5.IsEnabled = true;
                }
                else if (InitWindow.MainPanel.FocusCaptureID != -1)
                {
                    // Capture sources follow the same five reads and the same -500 enable rule as
                    // ATVForm, through the form's capTV object.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].capTV.getBrightness(ref iLuma);
                    sliColor1.Value = iLuma;
                    if (sliColor1.Value == -500)
                        sliColor1.IsEnabled = false;
                    else
                        sliColor1.IsEnabled = true;
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].capTV.getContrast(ref iChromaU);
                    sliColor2.Value = iChromaU;
                    if (sliColor2.Value == -500)
                        sliColor2.IsEnabled = false;
                    else
                        sliColor2.IsEnabled = true;
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].capTV.getHue(ref iChromaV);
                    sliColor3.Value = iChromaV;
                    if (sliColor3.Value == -500)
                        sliColor3.IsEnabled = false;
                    else
                        sliColor3.IsEnabled = true;
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].capTV.getSaturation(ref iSaturation);
                    sliColor4.Value = iSaturation;
                    if (sliColor4.Value == -500)
                        sliColor4.IsEnabled = false;
                    else
                        sliColor4.IsEnabled = true;
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].capTV.getSharpness(ref iSharpness);
                    sliColor5.Value = iSharpness;
                    if (sliColor5.Value == -500)
                        sliColor5.IsEnabled = false;
                    else
                        sliColor5.IsEnabled = true;
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    // Channel-based forms need a ChannelNow other than -1. Otherwise the sliders
                    // and their enabled states are left as they were.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelNow != -1)
                    {
                        // getColorControl is called with all five locals by ref before the sliders
                        // are filled. The slider values below are taken from the channel record.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.getColorControl(ref iLuma, ref iChromaU, ref iChromaV, ref iSaturation, ref iSharpness);
                        // ChannelNow is read once into index, which selects the dInfo entry and
                        // must be within that array's range.
                        int index = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelNow;
                        // The slider order matches SetUserMode for these forms: brightness, HueCb,
                        // HueCr, contrast, saturation. The values come from the Video fields
                        // rather than the UVideo fields. IsEnabled is not set here, so each slider
                        // keeps the enabled state it last had.
                        sliColor1.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[index].VideoBrightness;
                        sliColor2.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[index].VideoHueCb;
                        sliColor3.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[index].VideoHueCr;
                        sliColor4.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[index].VideoContrast;
                        sliColor5.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[index].VideoSaturation;
                    }
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelNow != -1)
                    {
                        // Same steps as the DTVForm branch, through the atsctv object and the
                        // tInfo records.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].atsctv.getColorControl(ref iLuma, ref iChromaU, ref iChromaV, ref iSaturation, ref iSharpness);
                        int index = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelNow;
                        sliColor1.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[index].VideoBrightness;
                        sliColor2.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[index].VideoHueCb;
                        sliColor3.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[index].VideoHueCr;
                        sliColor4.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[index].VideoContrast;
                        sliColor5.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[index].VideoSaturation;
                    }
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelNow != -1)
                    {
                        // Same steps through the CTV object and the cInfo records.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.getColorControl(ref iLuma, ref iChromaU, ref iChromaV, ref iSaturation, ref iSharpness);
                        int index = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelNow;
                        sliColor1.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[index].VideoBrightness;
                        sliColor2.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[index].VideoHueCb;
                        sliColor3.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[index].VideoHueCr;
                        sliColor4.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[index].VideoContrast;
                        sliColor5.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[index].VideoSaturation;
                    }
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow != -1)
                    {
                        // Same steps through the satelliteTV object and the sInfo records.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.getColorControl(ref iLuma, ref iChromaU, ref iChromaV, ref iSaturation, ref iSharpness);
                        int index = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow;
                        sliColor1.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[index].VideoBrightness;
                        sliColor2.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[index].VideoHueCb;
                        sliColor3.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[index].VideoHueCr;
                        sliColor4.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[index].VideoContrast;
                        sliColor5.Value = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[index].VideoSaturation;
                    }
                }
            }
        }
        /// <summary>
        /// The DragCompletedEventArgs parameter fits a drag-completed event, not a value change. So
        /// ApplySharpness runs once per finished drag rather than on every step, and values set in
        /// code by SetUserMode or SetValue do not trigger it.
        /// </summary>
        private void sliColor5_ValueChanged(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            ApplySharpness();
        }
        /// <summary>
        /// Same pattern: a finished drag on sliColor4 calls ApplySaturation.
        /// </summary>
        private void sliColor4_ValueChanged(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            ApplySaturation();
        }
        /// <summary>
        /// Same pattern: a finished drag on sliColor3 calls ApplyHue.
        /// </summary>
        private void sliColor3_ValueChanged(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            ApplyHue();
        }
        /// <summary>
        /// Same pattern: a finished drag on sliColor2 calls ApplyContrast.
        /// </summary>
        private void sliColor2_ValueChanged(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            ApplyContrast();
        }
        /// <summary>
        /// Same pattern: a finished drag on sliColor1 calls ApplyBrightness.
        /// </summary>
        private void sliColor1_ValueChanged(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            ApplyBrightness();
        }

        /// <summary>
        /// Lets the user move the window by holding the left mouse button down on any part that
        /// passes the MouseDown event up to the window.
        /// </summary>
        private void VideoSetupForm_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws InvalidOperationException unless the left button is pressed, so
            // presses of other buttons are filtered out first.
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }

    }
}
