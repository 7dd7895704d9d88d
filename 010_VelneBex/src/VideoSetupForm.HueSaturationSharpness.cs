/*
 * Applies the three picture sliders (sliColor3, sliColor4, sliColor5) to whichever tuner or
 * capture source has focus in InitWindow.MainPanel, and records each value so it can be used again
 * later. Each method checks the focus IDs in the same fixed order: analog tuner, capture source,
 * then the D, T, C and S tuners. Only the first branch whose focus ID is not -1 runs. For a tuner,
 * the value is sent to the device first and then written into the channel-info entry that
 * ChannelNow selects. It is also copied into a U-prefixed field when cbDModeType is at index 4. A
 * capture source has no channel entry, so at index 4 its value goes to a current-user registry key
 * instead.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using ChannelConfig;
using System.Windows.Threading;

namespace VelneBex
{
    /// <summary>
    /// Interaction logic for VideoSetupForm.xaml
    /// </summary>
    public partial class VideoSetupForm : Window
    {
        //Hue
        public void ApplyHue()
        {
            // -1 marks "nothing focused" for every focus ID here. FocusDeviceID is tested in every
            // branch, so with no focused device the method does nothing. If several tuner IDs are
            // set at once, only the earliest branch in this chain is updated.
            if (InitWindow.MainPanel.FocusDeviceID != -1
                   && InitWindow.MainPanel.FocusAtunerID != -1)
            {
                // Convert.ToInt32 on the slider's double rounds to the nearest integer, with ties
                // going to the even number: 12.5 becomes 12 and 13.5 becomes 14. The same
                // conversion is repeated for every write, so the device and the stored fields get
                // the same number. The device is updated before any stored state, so the picture
                // changes even when no channel is selected.
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].analogTV.setHue(Convert.ToInt32(sliColor3.Value));

                // ChannelNow is the index into aInfo, and -1 means there is no current channel. In
                // that case the per-channel settings are left untouched. Any other value must be a
                // valid index into aInfo, or the write below fails.
                if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelNow != -1)
                {
                    // Storing the hue on the current channel's entry ties it to that channel. For
                    // example, with ChannelNow 3 and the slider at 40.2, aInfo[3].VideoHue becomes
                    // 40.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelNow].VideoHue = Convert.ToInt32(sliColor3.Value);
                    // At mode index 4 the same number is also copied into the U-prefixed field, so
                    // after this call VideoHue and UVideoHue match. At any other index only the
                    // plain field changes and the U field keeps its earlier value.
                    if (cbDModeType.SelectedIndex == 4)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelNow].UVideoHue = Convert.ToInt32(sliColor3.Value);
                    } 
                }
            }
            else if (InitWindow.MainPanel.FocusDeviceID != -1
                   && InitWindow.MainPanel.FocusCaptureID != -1)
            {
                // After capTV gets the hue there is no per-channel store for a capture source. The
                // value is kept only by the registry write below.
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].capTV.setHue(Convert.ToInt32(sliColor3.Value));

                // The registry is written only at mode index 4. At any other index the hue applied
                // above is not saved anywhere by this method.
                if (cbDModeType.SelectedIndex == 4)
                {
                    RegistryKey BradalorTVKey;
                    // With writable set to true, OpenSubKey opens the key under HKEY_CURRENT_USER
                    // for writing. It returns null when the key does not exist, and the key is not
                    // created here.
                    BradalorTVKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);

                    // A missing key skips the save silently; the device keeps the new hue either
                    // way.
                    if (BradalorTVKey != null)
                    {
                        // An Int32 passed to SetValue is stored as a DWORD. Each call overwrites
                        // the previous UserModeHue value.
                        BradalorTVKey.SetValue("UserModeHue", Convert.ToInt32(sliColor3.Value));
                        // The key is opened and closed on every slider change rather than held
                        // open between calls.
                        BradalorTVKey.Close();
                    }
                }
            }
            else if (InitWindow.MainPanel.FocusDeviceID != -1
                   && InitWindow.MainPanel.FocusDtunerID != -1)
            {
                // For the D tuner the hue slider drives setColorControlColorRed. The stored fields
                // are VideoHueCr and UVideoHueCr instead of the analog path's VideoHue and
                // UVideoHue.
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.setColorControlColorRed(Convert.ToInt32(sliColor3.Value));

                // The same rule as the analog path applies: with ChannelNow at -1 no dInfo entry
                // is written.
                if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelNow != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelNow].VideoHueCr = Convert.ToInt32(sliColor3.Value);
                    // At mode index 4, UVideoHueCr is set to the same number as VideoHueCr.
                    if (cbDModeType.SelectedIndex == 4)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelNow].UVideoHueCr = Convert.ToInt32(sliColor3.Value);
                    } 
                }
            }
            else if (InitWindow.MainPanel.FocusDeviceID != -1
                   && InitWindow.MainPanel.FocusTtunerID != -1)
            {
                // The T tuner repeats the D tuner steps, with atsctv as the device and tInfo as
                // the per-channel array.
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].atsctv.setColorControlColorRed(Convert.ToInt32(sliColor3.Value));

                // Because tInfo is indexed by ChannelNow when the slider moves, the value stays
                // with that channel. Switching channels afterwards does not carry it over.
                if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelNow != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelNow].VideoHueCr = Convert.ToInt32(sliColor3.Value);
                    if (cbDModeType.SelectedIndex == 4)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelNow].UVideoHueCr = Convert.ToInt32(sliColor3.Value);
                    }
                }
            }
            else if (InitWindow.MainPanel.FocusDeviceID != -1
                   && InitWindow.MainPanel.FocusCtunerID != -1)
            {
                // The C tuner uses the same setColorControlColorRed call and the VideoHueCr and
                // UVideoHueCr fields, on CTV and cInfo.
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.setColorControlColorRed(Convert.ToInt32(sliColor3.Value));

                if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelNow != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelNow].VideoHueCr = Convert.ToInt32(sliColor3.Value);
                    if (cbDModeType.SelectedIndex == 4)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelNow].UVideoHueCr = Convert.ToInt32(sliColor3.Value);
                    }
                }
            }
            else if (InitWindow.MainPanel.FocusDeviceID != -1
                   && InitWindow.MainPanel.FocusStunerID != -1)
            {
                // The S tuner is the last branch. If FocusDeviceID is set but none of the six
                // source focus IDs are, this slider change is dropped with no effect.
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.setColorControlColorRed(Convert.ToInt32(sliColor3.Value));

                if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow].VideoHueCr = Convert.ToInt32(sliColor3.Value);
                    if (cbDModeType.SelectedIndex == 4)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow].UVideoHueCr = Convert.ToInt32(sliColor3.Value);
                    }
                }
            }
        }

        //Saturation
        public void ApplySaturation()
        {
            // ApplySaturation uses the same dispatch order and -1 rules as ApplyHue, but reads
            // sliColor4.
            if (InitWindow.MainPanel.FocusDeviceID != -1
                   && InitWindow.MainPanel.FocusAtunerID != -1)
            {
                // The analog tuner gets a direct setSaturation call, matching the field written
                // below.
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].analogTV.setSaturation(Convert.ToInt32(sliColor4.Value));

                if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelNow != -1)
                {
                    // For example, with ChannelNow 0 and the slider at 55.6,
                    // aInfo[0].VideoSaturation becomes 56.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelNow].VideoSaturation = Convert.ToInt32(sliColor4.Value);
                    if (cbDModeType.SelectedIndex == 4)
                    {
                        // At mode index 4, UVideoSaturation receives the same number.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelNow].UVideoSaturation = Convert.ToInt32(sliColor4.Value);   
                    }
                }
            }
            else if (InitWindow.MainPanel.FocusDeviceID != -1
                   && InitWindow.MainPanel.FocusCaptureID != -1)
            {
                // The capture source gets setSaturation, and as with hue nothing is stored per
                // channel.
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].capTV.setSaturation(Convert.ToInt32(sliColor4.Value));

                if (cbDModeType.SelectedIndex == 4)
                {
                    RegistryKey BradalorTVKey;
                    // This opens the same InitWindow.RegKey key as the hue and sharpness paths. A
                    // null result skips the save.
                    BradalorTVKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);

                    if (BradalorTVKey != null)
                    {
                        // UserModeSaturation is a separate named value under that shared key, so
                        // saving it leaves UserModeHue and UserModeSharpness untouched.
                        BradalorTVKey.SetValue("UserModeSaturation", Convert.ToInt32(sliColor4.Value));
                        BradalorTVKey.Close();
                    }
                }
            }
            else if (InitWindow.MainPanel.FocusDeviceID != -1
                   && InitWindow.MainPanel.FocusDtunerID != -1)
            {
                // For the D tuner this slider goes to setColorControlContrast and is stored in
                // VideoContrast and UVideoContrast. The dInfo saturation fields are written by
                // ApplySharpness, not by this method.
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.setColorControlContrast(Convert.ToInt32(sliColor4.Value));

                // As elsewhere, ChannelNow -1 leaves dInfo unchanged while the device still takes
                // the new contrast.
                if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelNow != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelNow].VideoContrast = Convert.ToInt32(sliColor4.Value);
                    if (cbDModeType.SelectedIndex == 4)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelNow].UVideoContrast = Convert.ToInt32(sliColor4.Value);
                    }
                }
            }
            else if (InitWindow.MainPanel.FocusDeviceID != -1
                   && InitWindow.MainPanel.FocusTtunerID != -1)
            {
                // The T tuner follows the same contrast mapping, on atsctv and tInfo.
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].atsctv.setColorControlContrast(Convert.ToInt32(sliColor4.Value));

                if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelNow != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelNow].VideoContrast = Convert.ToInt32(sliColor4.Value);
                    // Only at mode index 4 is UVideoContrast kept equal to VideoContrast.
                    if (cbDModeType.SelectedIndex == 4)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelNow].UVideoContrast = Convert.ToInt32(sliColor4.Value);
                    }
                }
            }
            else if (InitWindow.MainPanel.FocusDeviceID != -1
                   && InitWindow.MainPanel.FocusCtunerID != -1)
            {
                // The C tuner also receives this slider as contrast, on CTV and cInfo.
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.setColorControlContrast(Convert.ToInt32(sliColor4.Value));

                if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelNow != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelNow].VideoContrast = Convert.ToInt32(sliColor4.Value);
                    if (cbDModeType.SelectedIndex == 4)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelNow].UVideoContrast = Convert.ToInt32(sliColor4.Value);
                    }
                }
            }
            else if (InitWindow.MainPanel.FocusDeviceID != -1
                   && InitWindow.MainPanel.FocusStunerID != -1)
            {
                // The S tuner is the final branch and also receives this slider as contrast.
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.setColorControlContrast(Convert.ToInt32(sliColor4.Value));

                if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow != -1)
                {
                    // For example, with ChannelNow 2 and the slider at 70, sInfo[2].VideoContrast
                    // becomes 70.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow].VideoContrast = Convert.ToInt32(sliColor4.Value);
                    if (cbDModeType.SelectedIndex == 4)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow].UVideoContrast = Convert.ToInt32(sliColor4.Value);
                    }
                }
            }
        }

        //Sharpness
        public void ApplySharpness()
        {
            // ApplySharpness repeats the same dispatch chain with sliColor5. Only the first
            // focused source is touched.
            if (InitWindow.MainPanel.FocusDeviceID != -1
                   && InitWindow.MainPanel.FocusAtunerID != -1)
            {
                // The analog tuner gets setSharpness and stores VideoSharpness, so the control and
                // the field agree in this branch.
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].analogTV.setSharpness(Convert.ToInt32(sliColor5.Value));

                if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelNow != -1)
                {
                    // With ChannelNow at -1 this store is skipped, but the device has already been
                    // set above.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelNow].VideoSharpness = Convert.ToInt32(sliColor5.Value);
                    if (cbDModeType.SelectedIndex == 4)
                    {
                        // The U copy is written only at mode index 4.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelNow].UVideoSharpness = Convert.ToInt32(sliColor5.Value);
                    }
                }

            }
            else if (InitWindow.MainPanel.FocusDeviceID != -1
                   && InitWindow.MainPanel.FocusCaptureID != -1)
            {
                // The capture source takes setSharpness. When the mode index is not 4, this value
                // is not saved anywhere.
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].capTV.setSharpness(Convert.ToInt32(sliColor5.Value));

                if (cbDModeType.SelectedIndex == 4)
                {
                    RegistryKey BradalorTVKey;
                    // The key is reopened here, the same way as in ApplyHue and ApplySaturation.
                    BradalorTVKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);

                    if (BradalorTVKey != null)
                    {
                        // The value is stored as UserModeSharpness, alongside the hue and
                        // saturation values under the same key.
                        BradalorTVKey.SetValue("UserModeSharpness", Convert.ToInt32(sliColor5.Value));
                        BradalorTVKey.Close();
                    }
                }
            }
            else if (InitWindow.MainPanel.FocusDeviceID != -1
                   && InitWindow.MainPanel.FocusDtunerID != -1)
            {
                // For the D tuner this slider goes to setColorControlSaturation and
                // VideoSaturation. Across the three methods, the D, T, C and S tuners receive
                // sliColor3, sliColor4 and sliColor5 as color-red, contrast and saturation.
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.setColorControlSaturation(Convert.ToInt32(sliColor5.Value));

                if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelNow != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelNow].VideoSaturation = Convert.ToInt32(sliColor5.Value);
                    if (cbDModeType.SelectedIndex == 4)
                    {
                        // UVideoSaturation mirrors VideoSaturation only at mode index 4.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelNow].UVideoSaturation = Convert.ToInt32(sliColor5.Value);
                    }
                }
            }
            else if (InitWindow.MainPanel.FocusDeviceID != -1
                   && InitWindow.MainPanel.FocusTtunerID != -1)
            {
                // The T tuner uses the same saturation mapping, on atsctv and tInfo.
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].atsctv.setColorControlSaturation(Convert.ToInt32(sliColor5.Value));

                if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelNow != -1)
                {
                    // For example, with ChannelNow 5 and the slider at 30.5,
                    // tInfo[5].VideoSaturation becomes 30, because a tie rounds to the even
                    // number.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelNow].VideoSaturation = Convert.ToInt32(sliColor5.Value);
                    if (cbDModeType.SelectedIndex == 4)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelNow].UVideoSaturation = Convert.ToInt32(sliColor5.Value);
                    }
                }
            }
            else if (InitWindow.MainPanel.FocusDeviceID != -1
                   && InitWindow.MainPanel.FocusCtunerID != -1)
            {
                // The C tuner uses the same saturation mapping, on CTV and cInfo.
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.setColorControlSaturation(Convert.ToInt32(sliColor5.Value));

                if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelNow != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelNow].VideoSaturation = Convert.ToInt32(sliColor5.Value);
                    if (cbDModeType.SelectedIndex == 4)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelNow].UVideoSaturation = Convert.ToInt32(sliColor5.Value);
                    }
                }
            }
            else if (InitWindow.MainPanel.FocusDeviceID != -1
                   && InitWindow.MainPanel.FocusStunerID != -1)
            {
                // The S tuner is the last source checked. With no matching focus ID, sliColor5
                // changes nothing.
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.setColorControlSaturation(Convert.ToInt32(sliColor5.Value));

                if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow != -1)
                {
                    // ChannelNow must index a valid sInfo entry here, just as in every other tuner
                    // branch.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow].VideoSaturation = Convert.ToInt32(sliColor5.Value);
                    if (cbDModeType.SelectedIndex == 4)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow].UVideoSaturation = Convert.ToInt32(sliColor5.Value);
                    }
                }
            }
        }
    }
}
