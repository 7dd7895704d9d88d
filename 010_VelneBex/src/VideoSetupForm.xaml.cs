/*
 * Handles part of the video setup window: switching the focused source's video renderer, loading
 * picture presets, saving the hardware acceleration choice, copying picture values to every
 * channel, and relabelling the controls. The renderer, preset and Apply To All handlers read the
 * shared focus fields on InitWindow.MainPanel, where -1 means nothing of that kind is focused.
 * They act only on the first focused kind, checked in the order analog, capture, digital, ATSC,
 * cable, satellite, with capture left out of Apply To All. Renderer and acceleration choices are
 * written under InitWindow.RegKey in the current user's registry. Picture values are saved through
 * the tuner form's SaveAllSettingToFile.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

using System.Windows.Controls.Primitives;
using TalviVelUtility;
using AnalogType = TalviVel.GC.AnalogType;
using DigitalType = TalviVel.GC.DigitalType;
using ATSCType = TalviVel.GC.ATSCType;

namespace VelneBex
{
    /// <summary>
    /// Interaction logic for VideoSetupForm.xaml
    /// </summary>
    public partial class VideoSetupForm : Window
    {
        #region Event Handler

        /// <summary>
        /// Renderer combo handler. Index 0 means EVR, index 1 means the overlay renderer (analog
        /// and capture) or NON (digital kinds), and index 2 means VMR9. Each branch saves the
        /// index, reads the source's current renderer, and calls the setter only when the choice
        /// differs from the current renderer. Choosing the renderer already in use makes no set
        /// call. The focused form is minimized while the change runs and set back to Normal
        /// afterwards.
        /// </summary>
        private void cbVMRType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The key is opened writable so SetValue can store the choice. The same key backs the
            // HardwareAcceleration value written by HWCheckBox_Click.
            RegistryKey regkey;
            //Read Registry Record
            regkey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            // A missing registry key or no focused device skips the whole handler. In that case
            // the renderer is not changed either, not only the saved value.
            if ((regkey != null) && (InitWindow.MainPanel.FocusDeviceID != -1))
            {
                // The tuner kinds are tried in a fixed order, and only the first focus ID that is
                // not -1 is handled. If both an analog and a digital ID are set, only the analog
                // source changes.
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    // The index is stored before any renderer call. It stays stored even if a
                    // later call fails.
                    regkey.SetValue("VMRType", cbVMRType.SelectedIndex);

                    // A ref argument must be definitely assigned, so vrtEVR is set first. It is
                    // also the value the switch sees if getVRType leaves the argument untouched.
                    AnalogType.VideoRenderType videorenderertype = AnalogType.VideoRenderType.vrtEVR;
                    // Get current renderer
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].analogTV.getVRType(ref videorenderertype);

                    // Minimized here and restored to Normal after the switch. Because the restore
                    // follows the switch, it runs whichever case matched, including when no setter
                    // was called.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].WindowState = System.Windows.Forms.FormWindowState.Minimized;
                    // Worked example: the current renderer is vrtEVR and index 2 is chosen, so
                    // setVRType(vrtVMR9) is called. If index 0 is chosen instead, no branch
                    // matches and nothing is set. A renderer value outside the three cases also
                    // leaves the source as it is.
                    switch (videorenderertype)
                    {
                        // From VMR9, index 0 maps to EVR and index 1 maps to the overlay renderer.
                        // Index 2 (VMR9 again) makes no call.
                        case AnalogType.VideoRenderType.vrtVMR9:
                            // The branches compare the raw SelectedIndex, so the combo's item
                            // order must stay EVR, overlay, VMR9 for this mapping to hold.
                            if (cbVMRType.SelectedIndex == 0)
                            {
                                // Change renderer from VMR9 to EVR
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].analogTV.setVRType(AnalogType.VideoRenderType.vrtEVR);
                            }
                            else if (cbVMRType.SelectedIndex == 1)
                            {
                                // Change renderer from VMR9 to NVR
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].analogTV.setVRType(AnalogType.VideoRenderType.vrtOverlay);
                            }
                            break;
                        // From EVR, only indices 1 and 2 cause a change.
                        case AnalogType.VideoRenderType.vrtEVR:
                            if (cbVMRType.SelectedIndex == 1)
                            {
                                // Change renderer from EVR to NVR
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].analogTV.setVRType(AnalogType.VideoRenderType.vrtOverlay);
                            }
                            else if (cbVMRType.SelectedIndex == 2)
                            {
                                // Change renderer from EVR to VMR9
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].analogTV.setVRType(AnalogType.VideoRenderType.vrtVMR9);
                            }
                            break;
                        // From the overlay renderer, index 0 maps back to EVR and index 2 maps to
                        // VMR9.
                        case AnalogType.VideoRenderType.vrtOverlay:
                            if (cbVMRType.SelectedIndex == 0)
                            {
                                // Change renderer from NVR to EVR
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].analogTV.setVRType(AnalogType.VideoRenderType.vrtEVR);
                            }
                            else if (cbVMRType.SelectedIndex == 2)
                            {
                                // Change renderer from NVR to VMR9
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].analogTV.setVRType(AnalogType.VideoRenderType.vrtVMR9);
                            }
                            break;
                    }

                    // Runs after every case of the analog switch, so the window comes back even
                    // when the renderer stayed the same.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].WindowState = System.Windows.Forms.FormWindowState.Normal;
                }
                else if (InitWindow.MainPanel.FocusCaptureID != -1)
                {
                    // When both flags are true, this branch does nothing: no registry write, no
                    // renderer change and no minimize.
                    if ((InitWindow.MainPanel.isHU347 == true) && (InitWindow.MainPanel.isHU370 == true))
                    {
                    }
                    else
                    {
                        // Capture sources use the same analog renderer enum and the same index
                        // mapping as the analog branch above.
                        regkey.SetValue("VMRType", cbVMRType.SelectedIndex);

                        // new VideoRenderType() gives the enum's zero value, and the next line
                        // overwrites it with vrtEVR. The result matches the analog branch's
                        // initializer.
                        AnalogType.VideoRenderType videorenderertype;
                        videorenderertype = new AnalogType.VideoRenderType();
                        videorenderertype = AnalogType.VideoRenderType.vrtEVR;
                        // Get current renderer
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].capTV.getVRType(ref videorenderertype);

                        // Minimized for the renderer change and restored once the switch below has
                        // finished.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].WindowState = System.Windows.Forms.FormWindowState.Minimized;
                        // Same three-way mapping as the analog branch, but applied to capTV on the
                        // CaptureTVForm.
                        switch (videorenderertype)
                        {
                            case AnalogType.VideoRenderType.vrtVMR9:
                                if (cbVMRType.SelectedIndex == 0)
                                {
                                    // Change renderer from VMR9 to EVR
                                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].capTV.setVRType(AnalogType.VideoRenderType.vrtEVR);
                                }
                                else if (cbVMRType.SelectedIndex == 1)
                                {
                                    // Change renderer from VMR9 to NVR
                                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].capTV.setVRType(AnalogType.VideoRenderType.vrtOverlay);
                                }
                                break;
                            case AnalogType.VideoRenderType.vrtEVR:
                                if (cbVMRType.SelectedIndex == 1)
                                {
                                    // Change renderer from EVR to NVR
                                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].capTV.setVRType(AnalogType.VideoRenderType.vrtOverlay);
                                }
                                else if (cbVMRType.SelectedIndex == 2)
                                {
                                    // Change renderer from EVR to VMR9
                                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].capTV.setVRType(AnalogType.VideoRenderType.vrtVMR9);
                                }
                                break;
                            case AnalogType.VideoRenderType.vrtOverlay:
                                if (cbVMRType.SelectedIndex == 0)
                                {
                                    // Change renderer from NVR to EVR
                                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].capTV.setVRType(AnalogType.VideoRenderType.vrtEVR);
                                }
                                else if (cbVMRType.SelectedIndex == 2)
                                {
                                    // Change renderer from NVR to VMR9
                                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].capTV.setVRType(AnalogType.VideoRenderType.vrtVMR9);
                                }
                                break;
                        }
                        // Restores the capture window after any case, matched or not.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].WindowState = System.Windows.Forms.FormWindowState.Normal;
                    }
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    // The digital branch also controls whether the DxVA checkbox is shown, based
                    // on the new index.
                    regkey.SetValue("VMRType", cbVMRType.SelectedIndex);

                    // DxVA option is only available under (VMR9)
                    if (cbVMRType.SelectedIndex == 2)
                        cbDxVA.Visibility = Visibility.Visible;
                    else if (InitWindow.MainPanel.isXP == false)
                        cbDxVA.Visibility = Visibility.Hidden;

                    // EVR is the preset for the ref argument of getVideoRendererType.
                    DigitalType.VideoRendererType videorenderertype = DigitalType.VideoRendererType.EVR;
                    // Get current renderer
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.getVideoRendererType(ref videorenderertype);

                    // The window stays minimized through the renderer switch and the subtitle and
                    // teletext refresh that follow.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].WindowState = System.Windows.Forms.FormWindowState.Minimized;
                    switch (videorenderertype)
                    {
                        // Leaving VMR9 for either other renderer first turns DxVA off on the tuner
                        // if it was on, and clears the shared bDxVAenable flag.
                        case DigitalType.VideoRendererType.VMR9:
                            if (cbVMRType.SelectedIndex == 0)
                            {
                                // This variable is declared inside the if block, so each branch
                                // has its own copy. Nothing clashes with the EVR and NON cases
                                // below.
                                bool bIsDxVAmode = false;
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.getDxVAMode(ref bIsDxVAmode);
                                if (bIsDxVAmode == true)
                                {
                                    // Disable DxVA mode
                                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.setDxVAMode(false);
                                    // Clearing the shared flag means a later return to VMR9 reads
                                    // false at the comparison below. For example, with DxVA on,
                                    // choosing EVR and then VMR9 again leaves DxVA off.
                                    InitWindow.MainPanel.bDxVAenable = false;
                                }
                                // Change renderer from VMR9 to EVR
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.setVideoRendererType(DigitalType.VideoRendererType.EVR);
                            }
                            else if (cbVMRType.SelectedIndex == 1)
                            {
                                // Same DxVA shutdown as the EVR path, done before switching to
                                // NON.
                                bool bIsDxVAmode = false;
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.getDxVAMode(ref bIsDxVAmode);
                                if (bIsDxVAmode == true)
                                {
                                    // Disable DxVA mode
                                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.setDxVAMode(false);
                                    InitWindow.MainPanel.bDxVAenable = false;
                                }
                                // Change renderer from VMR9 to non-renderer(video and audio out on separated window)
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.setVideoRendererType(DigitalType.VideoRendererType.NON);
                            }
                            break;
                        // From EVR, index 1 sets NON. Index 2 sets VMR9 and then brings the
                        // tuner's DxVA mode in line with the shared preference.
                        case DigitalType.VideoRendererType.EVR:
                            if (cbVMRType.SelectedIndex == 1)
                            {
                                // Change renderer from EVR to non-rerender(video and audio out on separated window)
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.setVideoRendererType(DigitalType.VideoRendererType.NON);
                            }
                            else if (cbVMRType.SelectedIndex == 2)
                            {
                                // Change renderer from EVR to VMR9
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.setVideoRendererType(DigitalType.VideoRendererType.VMR9);
                                // Read after the renderer is already VMR9, so the comparison sees
                                // the mode the tuner reports under the new renderer.
                                bool bIsDxVAmode = false;
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.getDxVAMode(ref bIsDxVAmode);
                                // The setter is called only on a mismatch. With bDxVAenable true
                                // and the tuner reporting false, setDxVAMode(true) runs. If both
                                // are true, no call is made.
                                if (bIsDxVAmode != InitWindow.MainPanel.bDxVAenable)
                                {
                                    // Set DxVA mode
                                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.setDxVAMode(InitWindow.MainPanel.bDxVAenable);
                                }
                            }
                            break;
                        // From NON, EVR is set directly, while VMR9 goes through a full close and
                        // reopen of the tuner.
                        case DigitalType.VideoRendererType.NON:
                            if (cbVMRType.SelectedIndex == 0)
                            {
                                // Change renderer from non-render(video and audio out on separated window) to EVR
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.setVideoRendererType(DigitalType.VideoRendererType.EVR);
                            }
                            else if (cbVMRType.SelectedIndex == 2)
                            {
                                // Close and Reopen the device with specified renderer(VMR9)
                                int devideid;
                                // The IDs are copied first and the reopen uses the copies. The
                                // lines after the reopen read the focus fields again, so they
                                // assume the focus still points at this tuner.
                                int tunerid;
                                devideid = InitWindow.MainPanel.FocusDeviceID;
                                tunerid = InitWindow.MainPanel.FocusDtunerID;

                                // The registry already holds index 2 from the top of this branch
                                // when the close and reopen run.
                                InitWindow.MainPanel.Close_DTV(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusDtunerID);
                                // After the reopen, the DxVA state is compared with the shared
                                // preference and corrected if it differs, as in the EVR-to-VMR9
                                // path.
                                InitWindow.MainPanel.Open_Digital(devideid, tunerid);
                                bool bIsDxVAmode = false;
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.getDxVAMode(ref bIsDxVAmode);
                                if (bIsDxVAmode != InitWindow.MainPanel.bDxVAenable)
                                {
                                    // Set DxVA mode
                                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.setDxVAMode(InitWindow.MainPanel.bDxVAenable);
                                }
                            }
                            break;
                    }
                    // After the renderer change, subtitle and teletext status are sent to the form
                    // again, but only for the modes that are on. The analog, capture and ATSC
                    // branches have no such step.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].isSubtitleMode == true)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].UpdateDTVStatus(DTVForm.eDTVStatus.Subtitle);
                    }
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].isTeletextMode == true)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].UpdateDTVStatus(DTVForm.eDTVStatus.Teletext);
                    }

                    // The window is set back to Normal only after the status refresh.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].WindowState = System.Windows.Forms.FormWindowState.Normal;
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    // The ATSC branch follows the digital one, except that each renderer change
                    // also calls ResetModandFreq.
                    regkey.SetValue("VMRType", cbVMRType.SelectedIndex);

                    // DxVA option is only available under (VMR9)
                    if (cbVMRType.SelectedIndex == 2)
                        cbDxVA.Visibility = Visibility.Visible;
                    else if (InitWindow.MainPanel.isXP == false)
                        cbDxVA.Visibility = Visibility.Hidden;

                    // EVR is the starting value for the ref call that reads the current ATSC
                    // renderer.
                    ATSCType.VideoRendererType videorenderertype = ATSCType.VideoRendererType.EVR;
                    // Get current renderer
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].atsctv.getVideoRendererType(ref videorenderertype);

                    // Minimized during the change and restored at the end of the branch.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].WindowState = System.Windows.Forms.FormWindowState.Minimized;
                    switch (videorenderertype)
                    {
                        // In this case the DxVA check runs before the index is examined. So any
                        // selection made while VMR9 is current, including index 2, turns DxVA off
                        // and clears bDxVAenable.
                        case ATSCType.VideoRendererType.VMR9:
                            // This variable belongs to the whole switch block's scope. That is why
                            // the NON case below reuses it without declaring it, and why the EVR
                            // case needs a different name.
                            bool bIsDxVAmode = false;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].atsctv.getDxVAMode(ref bIsDxVAmode);
                            if (bIsDxVAmode == true)
                            {
                                // Disable DxVA mode
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].atsctv.setDxVAMode(false);
                                // With the shared flag cleared, later VMR9 reapplication on any
                                // tuner sees DxVA as not wanted.
                                InitWindow.MainPanel.bDxVAenable = false;
                            }
							
							// Index 2 has no branch here, so staying on VMR9 only has the DxVA
							// shutdown above as its effect.
							if (cbVMRType.SelectedIndex == 0)
                            {
                                // Change renderer from VMR9 to EVR
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].atsctv.setVideoRendererType(ATSCType.VideoRendererType.EVR);
                                //Some Video Format video render output abnormal from VMR9 to EVR
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ResetModandFreq();
                            }
                            else if (cbVMRType.SelectedIndex == 1)
                            {
                                // Change renderer from VMR9 to non-rerender(video and audio out on separated window)
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].atsctv.setVideoRendererType(ATSCType.VideoRendererType.NON);
                                //Some Video Format video render output abnormal from VMR9 to renderless mode and back
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ResetModandFreq();
                            }
                            break;
                        // From EVR, both changes end with ResetModandFreq, and the VMR9 path also
                        // syncs DxVA to the shared flag.
                        case ATSCType.VideoRendererType.EVR:
                            if (cbVMRType.SelectedIndex == 1)
                            {
                                // Change renderer from EVR to non-rerender(video and audio out on separated window)
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].atsctv.setVideoRendererType(ATSCType.VideoRendererType.NON);
                                //Some Video Format video render output abnormal from EVR to renderless mode and back
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ResetModandFreq();
                            }
                            else if (cbVMRType.SelectedIndex == 2)
                            {
                                // Change renderer from EVR to VMR9
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].atsctv.setVideoRendererType(ATSCType.VideoRendererType.VMR9);
                                // Named differently because bIsDxVAmode is already declared in
                                // this switch block's scope by the VMR9 case.
                                bool bIsDxVAmode2 = false;
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].atsctv.getDxVAMode(ref bIsDxVAmode2);
                                if (bIsDxVAmode2 != InitWindow.MainPanel.bDxVAenable)
                                {
                                    // Set DxVA mode
                                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].atsctv.setDxVAMode(InitWindow.MainPanel.bDxVAenable);
                                }
                                //Some Video Format video render output abnormal from EVR to VMR9
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ResetModandFreq();
                            }
                            break;
                        // From NON, EVR is set in place. VMR9 closes and reopens the ATSC tuner,
                        // then syncs DxVA and resets.
                        case ATSCType.VideoRendererType.NON:
                            if (cbVMRType.SelectedIndex == 0)
                            {
                                // Change renderer from non-render(video and audio out on separated window) to EVR
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].atsctv.setVideoRendererType(ATSCType.VideoRendererType.EVR);
                                //Some Video Format video render output abnormal from non-renderer to EVR
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ResetModandFreq();
                            }
                            else if (cbVMRType.SelectedIndex == 2)
                            {
                                // Close and Reopen the device with specified renderer(VMR9)
                                int devideid;
                                int tunerid;
                                // The IDs are captured before Close_ATSC. The code that follows
                                // reads the focus fields again.
                                devideid = InitWindow.MainPanel.FocusDeviceID;
                                tunerid = InitWindow.MainPanel.FocusTtunerID;

                                // The close and reopen happen with the VMR9 index already saved to
                                // the registry at the top of this branch.
                                InitWindow.MainPanel.Close_ATSC(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusTtunerID);
                                InitWindow.MainPanel.Open_ATSC(devideid, tunerid);
                                // The assignment reuses the variable declared in the VMR9 case. C#
                                // requires a value here because that case's initializer does not
                                // run on this path.
                                bIsDxVAmode = false;
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].atsctv.getDxVAMode(ref bIsDxVAmode);
                                if (bIsDxVAmode != InitWindow.MainPanel.bDxVAenable)
                                {
                                    // Set DxVA mode
                                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].atsctv.setDxVAMode(InitWindow.MainPanel.bDxVAenable);
                                }
                                //Some Video Format video render output abnormal from renderless to VMR9
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ResetModandFreq();
                            }
                            break;
                    }
                    // Restored after the switch, with no subtitle or teletext refresh in this
                    // branch.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].WindowState = System.Windows.Forms.FormWindowState.Normal;
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    // The cable branch mirrors the digital one, using CTV, Close_CTV, Open_DVBC
                    // and UpdateDVBCStatus.
                    regkey.SetValue("VMRType", cbVMRType.SelectedIndex);

                    // DxVA option is only available under (VMR9)
                    if (cbVMRType.SelectedIndex == 2)
                        cbDxVA.Visibility = Visibility.Visible;
                    else if (InitWindow.MainPanel.isXP == false)
                        cbDxVA.Visibility = Visibility.Hidden;

                    // The cable tuner shares the digital renderer enum, so indices 0, 1 and 2 map
                    // to EVR, NON and VMR9.
                    DigitalType.VideoRendererType videorenderertype = DigitalType.VideoRendererType.EVR;
                    // Get current renderer
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.getVideoRendererType(ref videorenderertype);

                    // Minimized during the change, the status refresh and the possible reopen.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].WindowState = System.Windows.Forms.FormWindowState.Minimized;
                    switch (videorenderertype)
                    {
                        // Leaving VMR9 turns DxVA off when it was on and clears bDxVAenable, as in
                        // the digital branch.
                        case DigitalType.VideoRendererType.VMR9:
                            if (cbVMRType.SelectedIndex == 0)
                            {
                                bool bIsDxVAmode = false;
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.getDxVAMode(ref bIsDxVAmode);
                                if (bIsDxVAmode == true)
                                {
                                    // Disable DxVA mode
                                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.setDxVAMode(false);
                                    InitWindow.MainPanel.bDxVAenable = false;
                                }
                                // Change renderer from VMR9 to EVR
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.setVideoRendererType(DigitalType.VideoRendererType.EVR);
                            }
                            else if (cbVMRType.SelectedIndex == 1)
                            {
                                bool bIsDxVAmode = false;
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.getDxVAMode(ref bIsDxVAmode);
                                if (bIsDxVAmode == true)
                                {
                                    // Disable DxVA mode
                                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.setDxVAMode(false);
                                    InitWindow.MainPanel.bDxVAenable = false;
                                }
                                // Change renderer from VMR9 to non-renderer(video and audio out on separated window)
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.setVideoRendererType(DigitalType.VideoRendererType.NON);
                            }
                            break;
                        // From EVR to VMR9, the DxVA mode is compared with the shared flag and set
                        // only when they differ.
                        case DigitalType.VideoRendererType.EVR:
                            if (cbVMRType.SelectedIndex == 1)
                            {
                                // Change renderer from EVR to non-rerender(video and audio out on separated window)
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.setVideoRendererType(DigitalType.VideoRendererType.NON);
                            }
                            else if (cbVMRType.SelectedIndex == 2)
                            {
                                // Change renderer from EVR to VMR9
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.setVideoRendererType(DigitalType.VideoRendererType.VMR9);
                                // Read after the renderer switch so the tuner reports its state
                                // under VMR9.
                                bool bIsDxVAmode = false;
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.getDxVAMode(ref bIsDxVAmode);
                                if (bIsDxVAmode != InitWindow.MainPanel.bDxVAenable)
                                {
                                    // Set DxVA mode
                                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.setDxVAMode(InitWindow.MainPanel.bDxVAenable);
                                }
                            }
                            break;
                        // From NON, VMR9 goes through Close_CTV and Open_DVBC rather than a direct
                        // setter call.
                        case DigitalType.VideoRendererType.NON:
                            if (cbVMRType.SelectedIndex == 0)
                            {
                                // Change renderer from non-render(video and audio out on separated window) to EVR
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.setVideoRendererType(DigitalType.VideoRendererType.EVR);
                            }
                            else if (cbVMRType.SelectedIndex == 2)
                            {
                                // Close and Reopen the device with specified renderer(VMR9)
                                int devideid;
                                // The copied IDs feed Open_DVBC. The later lines read the focus
                                // fields again.
                                int tunerid;
                                devideid = InitWindow.MainPanel.FocusDeviceID;
                                tunerid = InitWindow.MainPanel.FocusCtunerID;

                                // The cable tuner is closed and reopened with the focused device
                                // and tuner IDs.
                                InitWindow.MainPanel.Close_CTV(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusCtunerID);
                                // After reopening, the DxVA mode is brought in line with the
                                // shared preference when it differs.
                                InitWindow.MainPanel.Open_DVBC(devideid, tunerid);
                                bool bIsDxVAmode = false;
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.getDxVAMode(ref bIsDxVAmode);
                                if (bIsDxVAmode != InitWindow.MainPanel.bDxVAenable)
                                {
                                    // Set DxVA mode
                                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.setDxVAMode(InitWindow.MainPanel.bDxVAenable);
                                }
                            }
                            break;
                    }
                    // Subtitle and teletext status are sent again after the change, only when each
                    // mode is on.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].isSubtitleMode == true)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].UpdateDVBCStatus(CTVForm.eDVBCStatus.Subtitle);
                    }
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].isTeletextMode == true)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].UpdateDVBCStatus(CTVForm.eDVBCStatus.Teletext);
                    }

                    // The cable window returns to Normal after the refresh.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].WindowState = System.Windows.Forms.FormWindowState.Normal;
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    // The satellite branch repeats the digital pattern through satelliteTV,
                    // Close_STV, Open_DVBS and UpdateSTVStatus.
                    regkey.SetValue("VMRType", cbVMRType.SelectedIndex);

                    // DxVA option is only available under (VMR9)
                    if (cbVMRType.SelectedIndex == 2)
                        cbDxVA.Visibility = Visibility.Visible;
                    else if (InitWindow.MainPanel.isXP == false)
                        cbDxVA.Visibility = Visibility.Hidden;

                    // EVR is the preset for reading the satellite tuner's current renderer by ref.
                    DigitalType.VideoRendererType videorenderertype = DigitalType.VideoRendererType.EVR;
                    // Get current renderer
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.getVideoRendererType(ref videorenderertype);

                    // Minimized for the duration of the change and restored at the end of the
                    // branch.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].WindowState = System.Windows.Forms.FormWindowState.Minimized;
                    switch (videorenderertype)
                    {
                        // Moving off VMR9 first switches DxVA off and clears the shared flag if
                        // the tuner reports it on.
                        case DigitalType.VideoRendererType.VMR9:
                            if (cbVMRType.SelectedIndex == 0)
                            {
                                bool bIsDxVAmode = false;
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.getDxVAMode(ref bIsDxVAmode);
                                if (bIsDxVAmode == true)
                                {
                                    // Disable DxVA mode
                                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.setDxVAMode(false);
                                    InitWindow.MainPanel.bDxVAenable = false;
                                }
                                // Change renderer from VMR9 to EVR
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.setVideoRendererType(DigitalType.VideoRendererType.EVR);
                            }
                            else if (cbVMRType.SelectedIndex == 1)
                            {
                                bool bIsDxVAmode = false;
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.getDxVAMode(ref bIsDxVAmode);
                                if (bIsDxVAmode == true)
                                {
                                    // Disable DxVA mode
                                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.setDxVAMode(false);
                                    InitWindow.MainPanel.bDxVAenable = false;
                                }
                                // Change renderer from VMR9 to non-renderer(video and audio out on separated window)
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.setVideoRendererType(DigitalType.VideoRendererType.NON);
                            }
                            break;
                        // From EVR, index 2 sets VMR9 and then applies bDxVAenable when the
                        // tuner's DxVA state differs from it.
                        case DigitalType.VideoRendererType.EVR:
                            if (cbVMRType.SelectedIndex == 1)
                            {
                                // Change renderer from EVR to non-rerender(video and audio out on separated window)
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.setVideoRendererType(DigitalType.VideoRendererType.NON);
                            }
                            else if (cbVMRType.SelectedIndex == 2)
                            {
                                // Change renderer from EVR to VMR9
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.setVideoRendererType(DigitalType.VideoRendererType.VMR9);
                                // The check happens after the renderer change, so the tuner's
                                // reported mode is the one under VMR9.
                                bool bIsDxVAmode = false;
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.getDxVAMode(ref bIsDxVAmode);
                                if (bIsDxVAmode != InitWindow.MainPanel.bDxVAenable)
                                {
                                    // Set DxVA mode
                                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.setDxVAMode(InitWindow.MainPanel.bDxVAenable);
                                }
                            }
                            break;
                        // From NON, EVR is set directly. VMR9 goes through a close and reopen of
                        // the satellite tuner.
                        case DigitalType.VideoRendererType.NON:
                            if (cbVMRType.SelectedIndex == 0)
                            {
                                // Change renderer from non-render(video and audio out on separated window) to EVR
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.setVideoRendererType(DigitalType.VideoRendererType.EVR);
                            }
                            else if (cbVMRType.SelectedIndex == 2)
                            {
                                // Close and Reopen the device with specified renderer(VMR9)
                                int devideid;
                                // The copied IDs are what Open_DVBS receives. The calls after it
                                // read the focus fields again.
                                int tunerid;
                                devideid = InitWindow.MainPanel.FocusDeviceID;
                                tunerid = InitWindow.MainPanel.FocusStunerID;

                                // The close and reopen run with the VMR9 index already saved in
                                // the registry.
                                InitWindow.MainPanel.Close_STV(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusStunerID);
                                InitWindow.MainPanel.Open_DVBS(devideid, tunerid);
                                // Declared in this block's own scope, so it does not clash with
                                // the VMR9 and EVR cases.
                                bool bIsDxVAmode = false;
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.getDxVAMode(ref bIsDxVAmode);
                                if (bIsDxVAmode != InitWindow.MainPanel.bDxVAenable)
                                {
                                    // Set DxVA mode
                                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.setDxVAMode(InitWindow.MainPanel.bDxVAenable);
                                }
                            }
                            break;
                    }
                    // Subtitle and teletext status are sent again when those modes are on, before
                    // the window is restored.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].isSubtitleMode == true)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].UpdateSTVStatus(STVForm.eSTVStatus.Subtitle);
                    }
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].isTeletextMode == true)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].UpdateSTVStatus(STVForm.eSTVStatus.Teletext);
                    }

                    // Satellite window back to Normal after the renderer and status steps.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].WindowState = System.Windows.Forms.FormWindowState.Normal;
                }
            }
        }


        /// <summary>
        /// Picture presets of the display-mode list (cbDModeType 0 to 3), one value per slider in
        /// slider order. Index 4, the user mode, reads the channel's own U* values instead.
        /// </summary>
        static readonly int[][] PresetModes = new int[][]
        {
            new int[] { 0, 0, 0, 0, 0 },
            new int[] { 50, 0, 0, 50, 50 },
            new int[] { 100, 0, 0, 100, 100 },
            new int[] { -50, 0, 0, -50, -50 }
        };

        /// <summary>
        /// Preset 0 of PresetModes, with its localized name shown on the focused source.
        /// </summary>
        public void SetDefaultMode()
        {
            // The index must match the row of PresetModes and the item order of the display-mode
            // combo.
            SetPresetMode(0, Utility.GetLanuageString("DefaultMode", "Default Mode"));
        }

        public void SetMode1()
        {
            // Loads row 1: 50, 0, 0, 50, 50.
            SetPresetMode(1, Utility.GetLanuageString("Mode1", "Mode 1"));
        }

        public void SetMode2()
        {
            // Loads row 2: 100, 0, 0, 100, 100.
            SetPresetMode(2, Utility.GetLanuageString("Mode2", "Mode 2"));
        }

        public void SetMode3()
        {
            // Loads row 3: -50, 0, 0, -50, -50.
            SetPresetMode(3, Utility.GetLanuageString("Mode3", "Mode 3"));
        }

        /// <summary>
        /// Like SetUserMode: loads the preset into the sliders, shows its name on the focused source
        /// and pushes all five sliders to it.
        /// </summary>
        private void SetPresetMode(int mode, string name)
        {
            // With no device focused, the sliders are left untouched and nothing is pushed.
            if (InitWindow.MainPanel.FocusDeviceID == -1)
                return;
            // Worked example: SetMode2 sets sliders 1, 4 and 5 to 100 and sliders 2 and 3 to 0.
            // The row index must be 0 to 3, or the array access throws.
            sliColor1.Value = PresetModes[mode][0];
            sliColor2.Value = PresetModes[mode][1];
            sliColor3.Value = PresetModes[mode][2];
            sliColor4.Value = PresetModes[mode][3];
            sliColor5.Value = PresetModes[mode][4];
            // Index lookup into DeviceNow, using the focused device ID.
            PanelForm.DeviceForms now = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID];
            // The OSD goes to the first focused tuner kind in the same order the renderer handler
            // uses. If none is focused, no OSD is shown, but ApplyAllColorSetting still runs.
            if (InitWindow.MainPanel.FocusAtunerID != -1)
                now.ATVForm[InitWindow.MainPanel.FocusAtunerID].ShowOSD(name);
            else if (InitWindow.MainPanel.FocusCaptureID != -1)
                now.CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].ShowOSD(name);
            else if (InitWindow.MainPanel.FocusDtunerID != -1)
                now.DTVForm[InitWindow.MainPanel.FocusDtunerID].ShowOSD(name);
            else if (InitWindow.MainPanel.FocusTtunerID != -1)
                now.ATSCForm[InitWindow.MainPanel.FocusTtunerID].ShowOSD(name);
            else if (InitWindow.MainPanel.FocusCtunerID != -1)
                now.CTVForm[InitWindow.MainPanel.FocusCtunerID].ShowOSD(name);
            else if (InitWindow.MainPanel.FocusStunerID != -1)
                now.STVForm[InitWindow.MainPanel.FocusStunerID].ShowOSD(name);
            // Runs last so it sees the preset values just loaded into the sliders.
            ApplyAllColorSetting();
        }

        /// <summary>
        /// Saves the hardware acceleration choice under the value SetHWCheckBoxStatus and the
        /// viewers read.
        /// </summary>
        private void HWCheckBox_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so only true maps to 1. False and the indeterminate
            // null both store 0.
            InitWindow.MainPanel.isHardwareAcceleration = HWCheckBox.IsChecked == true ? 1 : 0;
            // The in-memory field is updated even when the key cannot be opened. In that case the
            // choice is not saved.
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (rk != null)
                rk.SetValue("HardwareAcceleration", InitWindow.MainPanel.isHardwareAcceleration);
        }

        /// <summary>
        /// Copies the five slider values into every channel of the focused tuner, in the same
        /// slider-to-field pairing as VideoSetupForm_Deactivated, and saves the whole list once.
        /// </summary>
        private void btApplyToAll_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is copied when no device is focused.
            if (InitWindow.MainPanel.FocusDeviceID == -1)
                return;
            // Convert.ToInt32 rounds the double slider value to the nearest integer, with halves
            // going to the even neighbour. For example, 12.5 becomes 12 and 13.5 becomes 14.
            int c1 = System.Convert.ToInt32(sliColor1.Value), c2 = System.Convert.ToInt32(sliColor2.Value), c3 = System.Convert.ToInt32(sliColor3.Value);
            int c4 = System.Convert.ToInt32(sliColor4.Value), c5 = System.Convert.ToInt32(sliColor5.Value);
            // The checks run in the order analog, digital, ATSC, cable, satellite, and capture
            // input is not among them. Only the first focused kind gets the values.
            PanelForm.DeviceForms now = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID];
            if (InitWindow.MainPanel.FocusAtunerID != -1)
            {
                // For analog channels, the sliders map in order to brightness, contrast, hue,
                // saturation and sharpness.
                ATVForm f = now.ATVForm[InitWindow.MainPanel.FocusAtunerID];
                // Every entry of aInfo is overwritten, so each channel's own picture values are
                // lost. An empty array still reaches the save below.
                for (int i = 0; i < f.aInfo.Length; i++)
                {
                    f.aInfo[i].VideoBrightness = c1; f.aInfo[i].VideoContrast = c2; f.aInfo[i].VideoHue = c3;
                    f.aInfo[i].VideoSaturation = c4; f.aInfo[i].VideoSharpness = c5;
                }
                // Saved once after the loop, not once per channel.
                f.SaveAllSettingToFile();
            }
            else if (InitWindow.MainPanel.FocusDtunerID != -1)
            {
                // For digital channels, slider 2 fills VideoHueCb, slider 3 fills VideoHueCr and
                // slider 4 fills VideoContrast. The same slider therefore feeds a different field
                // than on analog.
                DTVForm f = now.DTVForm[InitWindow.MainPanel.FocusDtunerID];
                for (int i = 0; i < f.dInfo.Length; i++)
                {
                    f.dInfo[i].VideoBrightness = c1; f.dInfo[i].VideoHueCb = c2; f.dInfo[i].VideoHueCr = c3;
                    f.dInfo[i].VideoContrast = c4; f.dInfo[i].VideoSaturation = c5;
                }
                f.SaveAllSettingToFile();
            }
            else if (InitWindow.MainPanel.FocusTtunerID != -1)
            {
                // ATSC channels use the same five-field order as digital: brightness, HueCb,
                // HueCr, contrast, saturation.
                ZALRIMEXForm f = now.ATSCForm[InitWindow.MainPanel.FocusTtunerID];
                for (int i = 0; i < f.tInfo.Length; i++)
                {
                    f.tInfo[i].VideoBrightness = c1; f.tInfo[i].VideoHueCb = c2; f.tInfo[i].VideoHueCr = c3;
                    f.tInfo[i].VideoContrast = c4; f.tInfo[i].VideoSaturation = c5;
                }
                f.SaveAllSettingToFile();
            }
            else if (InitWindow.MainPanel.FocusCtunerID != -1)
            {
                // Cable channels in cInfo take the digital field order.
                CTVForm f = now.CTVForm[InitWindow.MainPanel.FocusCtunerID];
                for (int i = 0; i < f.cInfo.Length; i++)
                {
                    f.cInfo[i].VideoBrightness = c1; f.cInfo[i].VideoHueCb = c2; f.cInfo[i].VideoHueCr = c3;
                    f.cInfo[i].VideoContrast = c4; f.cInfo[i].VideoSaturation = c5;
                }
                f.SaveAllSettingToFile();
            }
            else if (InitWindow.MainPanel.FocusStunerID != -1)
            {
                // Satellite channels in sInfo take the digital field order.
                STVForm f = now.STVForm[InitWindow.MainPanel.FocusStunerID];
                for (int i = 0; i < f.sInfo.Length; i++)
                {
                    f.sInfo[i].VideoBrightness = c1; f.sInfo[i].VideoHueCb = c2; f.sInfo[i].VideoHueCr = c3;
                    f.sInfo[i].VideoContrast = c4; f.sInfo[i].VideoSaturation = c5;
                }
                // Writes the whole satellite channel list once.
                f.SaveAllSettingToFile();
            }
        }

        /// <summary>
        /// Sets every label of this window from the language strings, passing the English text
        /// alongside each key.
        /// </summary>
        public void ResetLanguage()
        {
            // Combo items 0 to 4 must exist and be ComboBoxItem, or the index access or the cast
            // throws. Their order matches preset rows 0 to 3, with the user mode at 4.
            lbDMType.Content = Utility.GetLanuageString("DisplayMode", "Display Mode");
            ((ComboBoxItem)cbDModeType.Items[0]).Content = Utility.GetLanuageString("DefaultMode", "Default Mode");
            ((ComboBoxItem)cbDModeType.Items[1]).Content = Utility.GetLanuageString("Mode1", "Mode 1");
            ((ComboBoxItem)cbDModeType.Items[2]).Content = Utility.GetLanuageString("Mode2", "Mode 2");
            ((ComboBoxItem)cbDModeType.Items[3]).Content = Utility.GetLanuageString("Mode3", "Mode 3");
            ((ComboBoxItem)cbDModeType.Items[4]).Content = Utility.GetLanuageString("UserMode", "User Mode");
            // The five slider labels use the analog meanings. For digital sources, btApplyToAll
            // puts sliders 2 to 4 into HueCb, HueCr and contrast instead.
            lbColor1.Content = Utility.GetLanuageString("AColor1", "Brightness");
            lbColor2.Content = Utility.GetLanuageString("AColor2", "Contrast");
            lbColor3.Content = Utility.GetLanuageString("AColor3", "Hue");
            lbColor4.Content = Utility.GetLanuageString("AColor4", "Saturation");
            lbColor5.Content = Utility.GetLanuageString("AColor5", "Sharpness");
            // tbApplyToAll is a text block, so its Text is set rather than a Content property.
            tbApplyToAll.Text = Utility.GetLanuageString("ApplyToAll", "Apply To All Channel");
            // Label of the renderer combo handled by cbVMRType_SelectionChanged.
            lbVMRType.Content = Utility.GetLanuageString("VideoRenderer", "Video Renderer");
            // The checkbox whose click handler stores the HardwareAcceleration value.
            HWCheckBox.Content = Utility.GetLanuageString("HardwareAcceleration", "Hardware Acceleration");
            // Labels for the preview-size and TV-position controls.
            lbPreviewSize.Content = Utility.GetLanuageString("PreviewSize", "Preview Size");
            lbTVPosition.Content = Utility.GetLanuageString("TVPosition", "TV Position");
            // Caption for the reset button of the TV position.
            btRestTVPosition.Content = Utility.GetLanuageString("Reset", "Reset");
        }

        #endregion Event Handler

    }
}
