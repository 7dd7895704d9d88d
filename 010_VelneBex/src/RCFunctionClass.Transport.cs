/*
 * Routes remote-control transport keys and the Up key to whichever window the main panel has in
 * focus, using the focus indices on InitWindow.MainPanel as the shared state that decides the
 * target. Each handler first checks FocusDeviceID, and when a device is focused it walks the tuner
 * focus IDs in a fixed order: Atuner, Capture, Ftuner, Dtuner, Ttuner, Ctuner, then Stuner. It
 * acts on the form of the first ID that is not -1, found by indexing DeviceNow by device and then
 * the matching form array by that ID. When no device is focused it falls back to the playback
 * window in PbFile at FocusPtunerID. At most one form is touched per call, and every handler
 * returns true, so the result never tells a caller whether anything happened.
 */
using System.Windows.Forms;
using System.Xml.Serialization;
using DirectShowLib;
using System.Management;
using System.IO.Ports;
using System.Net.Sockets;

namespace VelneBex
{
    internal partial class RCFunctionClass
    {
        /// <summary>
        /// Ends the focused form's current activity. A form in TS mode gets StopTS; otherwise a
        /// form in capture mode gets its recording ended; a form in neither mode is left alone.
        /// Because isTSMode is tested first, a form with both flags set only receives StopTS. The
        /// playback window is stopped directly with no mode check.
        /// </summary>
        private static bool RC_Stop()
        {
            // -1 means "nothing focused" for every focus index used here. A focused device whose
            // tuner IDs are all -1 falls through every inner branch and nothing is done. The
            // PbFile branch is reached only when no device is focused at all, not as a fallback
            // inside a device.
            if(InitWindow.MainPanel.FocusDeviceID != -1)
            {
                // The else-if chain sets a priority. If more than one tuner ID were set at once,
                // only the first in this order is served, so reordering these branches changes
                // which form reacts to the key.
                if(InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isTSMode == true)
                    {
                        // The flag passed to StopTS is read from the same form, so whether the TS
                        // data is kept is decided by that form's own isSaveTSFile value, not by
                        // this handler.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].StopTS(InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isSaveTSFile);
                    }
                    else if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isCaptureMode == true)
                    {
                        // The ATV, capture and FM forms take the one-argument Recording(-1), while
                        // the DTV, ATSC, CTV and STV forms below take Recording(false, -1). When
                        // adding a branch, match the call to the form's type, since the two groups
                        // are called with different signatures here.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].Recording(-1);
                    }
                }
                else if(InitWindow.MainPanel.FocusCaptureID != -1)
                {
                    // Capture forms come from CaptureTVForm indexed by FocusCaptureID. The stop
                    // logic is the same as in the Atuner branch: TS mode first, capture mode
                    // second.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].isTSMode == true)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].StopTS(InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].isSaveTSFile);
                    }
                    else if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].isCaptureMode == true)
                    {
                        // Only reached when the capture form is not in TS mode, so a TS session
                        // and a recording are never both stopped by one key press.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].Recording(-1);
                    }
                }
                else if(InitWindow.MainPanel.FocusFtunerID != -1)
                {
                    // FM forms follow the same two-step rule, with FMForm indexed by
                    // FocusFtunerID.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].isTSMode == true)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].StopTS(InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].isSaveTSFile);
                    }
                    else if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].isCaptureMode == true)
                    {
                        // Same single-argument Recording call as the ATV and capture forms.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Recording(-1);
                    }
                }
                else if(InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    // From here on, the forms use the two-argument Recording when not in TS mode.
                    // The TS path is the same as above.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].isTSMode == true)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].StopTS(InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].isSaveTSFile);
                    }
                    else if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].isCaptureMode == true)
                    {
                        // The false and -1 are passed as they stand, and their effect lies inside
                        // Recording.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].Recording(false,-1);
                    }
                }
                else if(InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    // FocusTtunerID selects from ATSCForm. The focus index and form array have
                    // different names here, so keep them paired correctly when editing this
                    // branch.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].isTSMode == true)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].StopTS(InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].isSaveTSFile);
                    }
                    else if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].isCaptureMode == true)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].Recording(false,-1);
                    }
                }
                else if(InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    // FocusCtunerID indexes CTVForm, with the same TS-first order and the
                    // two-argument Recording.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].isTSMode == true)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].StopTS(InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].isSaveTSFile);
                    }
                    else if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].isCaptureMode == true)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].Recording(false,-1);
                    }
                }
                else if(InitWindow.MainPanel.FocusStunerID != -1)
                {
                    // FocusStunerID indexes STVForm. This is the last tuner kind checked, so it is
                    // served only when all the IDs above are -1.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].isTSMode == true)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].StopTS(InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].isSaveTSFile);
                    }
                    else if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].isCaptureMode == true)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].Recording(false,-1);
                    }
                }
            }
            else if (InitWindow.MainPanel.FocusPtunerID != -1 && InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID] != null)
            {
                // FocusPtunerID is compared with -1 before PbFile is indexed, and &&
                // short-circuits, so PbFile is never read at index -1. A null slot means there is
                // no playback window there, and the call is skipped.
                InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID].Stop();
            }
            // Always true, even when no form reacted.
            return true;
        }
        /// <summary>
        /// Treats Play as a play/pause toggle. For device forms it acts only in TS mode, choosing
        /// PlayTS or PauseTS from isTSPlay. For the playback window it chooses Play or Pause from
        /// isPlay. The dispatch order and the -1 checks are the same as in RC_Stop.
        /// </summary>
        private static bool RC_Play()
        {
            if(InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if(InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    // A form that is not in TS mode ignores the Play key entirely, so live viewing
                    // and capture-mode recording are not affected by this handler.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isTSMode == true)
                    {
                        // The choice rests only on isTSPlay. If it is false, PlayTS is called; if
                        // it is true, PauseTS is called. Keeping that flag in step with the real
                        // playback state is left to the form.
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isTSPlay == false)
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].PlayTS();
                        }
                        else
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].PauseTS();
                        }
                    }
                }
                else if(InitWindow.MainPanel.FocusCaptureID != -1)
                {
                    // The capture form toggles the same way, reading its own isTSPlay.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].isTSMode == true)
                    {
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].isTSPlay == false)
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].PlayTS();
                        }
                        else
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].PauseTS();
                        }
                    }
                }
                else if(InitWindow.MainPanel.FocusFtunerID != -1)
                {
                    // The FM form toggles the same way.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].isTSMode == true)
                    {
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].isTSPlay == false)
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].PlayTS();
                        }
                        else
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].PauseTS();
                        }
                    }
                }
                else if(InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    // The DTV form toggles with the same rule. Unlike RC_Stop, no overload
                    // difference between form groups matters here, since PlayTS and PauseTS take
                    // no arguments.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].isTSMode == true)
                    {
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].isTSPlay == false)
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].PlayTS();
                        }
                        else
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].PauseTS();
                        }
                    }
                }
                else if(InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    // ATSCForm is chosen by FocusTtunerID, as in RC_Stop.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].isTSMode == true)
                    {
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].isTSPlay == false)
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].PlayTS();
                        }
                        else
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].PauseTS();
                        }
                    }
                }
                else if(InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    // CTVForm is chosen by FocusCtunerID.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].isTSMode == true)
                    {
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].isTSPlay == false)
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].PlayTS();
                        }
                        else
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].PauseTS();
                        }
                    }
                }
                else if(InitWindow.MainPanel.FocusStunerID != -1)
                {
                    // STVForm is chosen by FocusStunerID and is checked last.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].isTSMode == true)
                    {
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].isTSPlay == false)
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].PlayTS();
                        }
                        else
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].PauseTS();
                        }
                    }
                }
            }
            else if (InitWindow.MainPanel.FocusPtunerID != -1 && InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID] != null)
            {
                // For the playback window, isPlay false leads to Play and isPlay true leads to
                // Pause, mirroring the TS toggle above.
                if (InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID].isPlay == false)
                {
                    InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID].Play();
                }
                else
                {
                    InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID].Pause();
                }
            }
            // Always true, like the other handlers.
            return true;
        }
        /// <summary>
        /// A one-way Pause: it calls PauseTS on a focused form in TS mode, or Pause on the playback
        /// window. There is no toggle here, so pressing Pause never resumes playback; resuming goes
        /// through RC_Play.
        /// </summary>
        private static bool RC_Pause()
        {
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    // Unlike RC_Play, isTSPlay is not consulted. PauseTS is called whenever the
                    // form is in TS mode, whatever state playback is in.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isTSMode == true)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].PauseTS();
                    }
                }
                else if (InitWindow.MainPanel.FocusCaptureID != -1)
                {
                    // Same rule for the capture form. A capture form outside TS mode ignores
                    // Pause.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].isTSMode == true)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].PauseTS();
                    }
                }
                else if (InitWindow.MainPanel.FocusFtunerID != -1)
                {
                    // Same rule for the FM form.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].isTSMode == true)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].PauseTS();
                    }
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    // Same rule for the DTV form.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].isTSMode == true)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].PauseTS();
                    }
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    // Same rule for ATSCForm at FocusTtunerID.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].isTSMode == true)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].PauseTS();
                    }
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    // Same rule for CTVForm at FocusCtunerID.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].isTSMode == true)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].PauseTS();
                    }
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    // Same rule for STVForm at FocusStunerID.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].isTSMode == true)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].PauseTS();
                    }
                }
            }
            else if (InitWindow.MainPanel.FocusPtunerID != -1 && InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID] != null)
            {
                // isPlay is not checked before Pause is called on the playback window.
                InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID].Pause();
            }
            return true;
        }
        /// <summary>
        /// Leaves the choice of focus entirely to MainPanel.SwapFocus. The other handlers read the
        /// focus indices fresh on each call, so they act on whatever focus is in place at the time
        /// they run.
        /// </summary>
        private static bool RC_Swap()
        {
            InitWindow.MainPanel.SwapFocus();
            // Returns true, like every handler here.
            return true;
        }

        /// <summary>
        /// Handles the Up key in two ways. For form types that own a channel list (ATV, DTV, ATSC,
        /// CTV, STV), a visible list gets the key and its timer is switched off. Otherwise the
        /// focused window is moved up 20 pixels, but only if it is not maximized and its Bottom is
        /// above 20. Capture, FM and playback windows have no list branch, so they can only be
        /// moved.
        /// </summary>
        private static bool RC_Key_Up()
        {
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    // The list counts as shown when its Top is greater than -999. A list whose Top
                    // is -999 or lower is treated as hidden, and the key moves the window instead.
                    // Any code that hides or shows the list must keep to this threshold.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].CHListForm.Top > -999)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].CHListForm.RC_Key_Up();
                        // CHListTimer is turned off each time the list takes the key, after the
                        // key has been forwarded to CHListForm.RC_Key_Up.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].CHListTimer.Enabled = false;
                    }
                    else if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].WindowState != FormWindowState.Maximized &&
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].Bottom > 20)
                    {
                        // Example: with Bottom at 35, the window moves up and Bottom becomes 15.
                        // On the next press 15 is not above 20, so it stops. Since a move needs
                        // Bottom above 20 and subtracts 20, Bottom always stays above 0 after a
                        // move.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].Top -= 20;
                    }
                }
                else if (InitWindow.MainPanel.FocusCaptureID != -1)
                {
                    // Capture forms have no channel-list check, so Up always means moving the
                    // window, under the same maximized and Bottom limits.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].WindowState != FormWindowState.Maximized &&
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].Bottom > 20)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].Top -= 20;
                    }
                }
                else if (InitWindow.MainPanel.FocusFtunerID != -1)
                {
                    // FM forms likewise only move the window, with no channel-list handling.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].WindowState != FormWindowState.Maximized &&
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Bottom > 20)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Top -= 20;
                    }
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    // The DTV form checks its channel list first, using the same -999 threshold as
                    // the ATV branch.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].CHListForm.Top > -999)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].CHListForm.RC_Key_Up();
                        // As in the ATV branch, the list timer is switched off after the key is
                        // forwarded.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].CHListTimer.Enabled = false;
                    }
                    else if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].WindowState != FormWindowState.Maximized &&
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].Bottom > 20)
                    {
                        // The window move applies only when the list is hidden, so a single press
                        // never both scrolls the list and moves the window.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].Top -= 20;
                    }
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    // ATSCForm at FocusTtunerID follows the same list-first rule.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].CHListForm.Top > -999)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].CHListForm.RC_Key_Up();
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].CHListTimer.Enabled = false;
                    }
                    else if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].WindowState != FormWindowState.Maximized &&
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].Bottom > 20)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].Top -= 20;
                    }
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    // CTVForm at FocusCtunerID follows the same list-first rule.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CHListForm.Top > -999)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CHListForm.RC_Key_Up();
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CHListTimer.Enabled = false;
                    }
                    else if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].WindowState != FormWindowState.Maximized &&
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].Bottom > 20)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].Top -= 20;
                    }
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    // STVForm at FocusStunerID follows the same list-first rule. It is the last
                    // tuner kind in the chain.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].CHListForm.Top > -999)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].CHListForm.RC_Key_Up();
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].CHListTimer.Enabled = false;
                    }
                    else if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].WindowState != FormWindowState.Maximized &&
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].Bottom > 20)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].Top -= 20;
                    }
                }
            }
            else if (InitWindow.MainPanel.FocusPtunerID != -1 && InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID] != null && InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID].WindowState != FormWindowState.Maximized &&
                    InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID].Bottom > 20)
            {
                // The playback window has every condition folded into one else-if: non-negative
                // focus index, non-null slot, not maximized, Bottom above 20. The && order makes
                // sure PbFile is indexed and dereferenced only after the earlier checks pass.
                InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID].Top -= 20;
            }
            // Returns true even when the window was already at its limit and nothing moved.
            return true;
        }
    }
}
