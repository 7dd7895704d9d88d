/*
 * Moves, restyles, annotates, closes and sets subtitles on the window that currently has
 * remote-control focus, using focus state kept on InitWindow.MainPanel. Each handler first tests
 * FocusDeviceID. When it is not -1, the device's form is found in DeviceNow[FocusDeviceID] through
 * the first per-kind focus ID, tested in a fixed order, that is not -1. When it is -1, the
 * playback form PbFile[FocusPtunerID] is used instead, where a handler supports playback. The
 * arrow handlers shift a non-maximized window by 20 pixels inside bounds taken from the primary
 * screen size, and Down first hands the key to an open channel list. The remaining handlers
 * forward straight to methods on the forms, on MainPanel or on InitWindow.StartForm.wpfVideo, and
 * all but one of them return true whatever happened.
 */
using System;

namespace VelneBex
{
    partial class RCFunctionClass
    {

        /// <summary>
        /// Handles the Down key for the focused window and always returns true. For the ATV, DTV,
        /// ATSC, CTV and STV kinds, an open channel list takes the key instead of the window.
        /// Capture TV, FM and playback windows have no such list in this handler and are only moved
        /// down.
        /// </summary>
        static private bool RC_Key_Down()
        {
            // With no device focused, the final else uses the playback form. It is skipped when
            // FocusPtunerID is -1 or that PbFile slot is null, so a key press with no playback
            // form open does nothing.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                // Kinds are tested in the order ATV, Capture TV, FM, DTV, ATSC, CTV, STV, and only
                // the first focus ID that is not -1 is acted on. Reordering this chain changes
                // which window reacts when more than one ID is set.
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {   //ATV
                    // The channel list counts as open while its Top is above -999. At -999 or
                    // lower it is taken as hidden, and the key then moves the ATV window instead.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].CHListForm.Top > -999)
                    {
                        // The list form's own RC_Key_Down receives the key, so moving through the
                        // list is handled there and not by this class.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].CHListForm.RC_Key_Down();
                        // CHListTimer is disabled after the list has taken the key, and the window
                        // position is left unchanged on this path.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].CHListTimer.Enabled = false;
                    }
                    else
                    {
                        // Top is compared against the primary screen height minus 20, so the
                        // 20-pixel step cannot push the top edge past the screen bottom. With a
                        // height of 1080, Top 1055 passes (1055 < 1060) and becomes 1075. At 1075
                        // the test fails, and further presses leave the window there.
                        if ((InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized) && (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].Top < System.Windows.SystemParameters.PrimaryScreenHeight - 20)) 
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].Top += 20;
                    }
                }else 
                    if (InitWindow.MainPanel.FocusCaptureID != -1)
                    {   //Capture TV
                        // Capture TV has no channel-list check in this handler, so Down always
                        // tries to move its window, under the same screen-height bound.
                        if ((InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].WindowState != System.Windows.Forms.FormWindowState.Maximized) && (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].Top < System.Windows.SystemParameters.PrimaryScreenHeight - 20))
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].Top += 20;
                    } else 
                        if (InitWindow.MainPanel.FocusFtunerID != -1)
                    {   //FM
                        // FM also goes straight to moving the window. The same test is split over
                        // several lines: the window must not be maximized and its Top must be
                        // below the primary screen height less 20.
                        if ((InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].WindowState !=
                            System.Windows.Forms.FormWindowState.Maximized) &&
                            (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Top < System.Windows.SystemParameters.PrimaryScreenHeight - 20))
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Top += 20;
                    }
                    else if (InitWindow.MainPanel.FocusDtunerID != -1)
                    {   //DTV
                        // DTV repeats the ATV pattern on its own DTVForm slot. An open list (Top
                        // above -999) receives the key and the form's CHListTimer is disabled;
                        // otherwise the window steps down.
                        if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].CHListForm.Top > -999)
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].CHListForm.RC_Key_Down();
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].CHListTimer.Enabled = false;
                        }
                        else
                        {
                            if ((InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized) && (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].Top < System.Windows.SystemParameters.PrimaryScreenHeight - 20))
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].Top += 20;
                        }
                    }
                    else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {   //ATSC
                    // ATSC uses FocusTtunerID to index ATSCForm and follows the same list-first
                    // rule as ATV and DTV.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].CHListForm.Top > -999)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].CHListForm.RC_Key_Down();
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].CHListTimer.Enabled = false;
                    }
                    else
                    {
                        // A maximized window is not moved.
                        if ((InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized && InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].Top < System.Windows.SystemParameters.PrimaryScreenHeight - 20))
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].Top += 20;
                    }
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {   //CTV
                    // CTV indexes CTVForm with FocusCtunerID and behaves like ATV: the list gets
                    // the key first, or else the window makes a bounded 20-pixel move down.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CHListForm.Top > -999)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CHListForm.RC_Key_Down();
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CHListTimer.Enabled = false;
                    }
                    else
                    {
                        if ((InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized && InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].Top < System.Windows.SystemParameters.PrimaryScreenHeight - 20))
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].Top += 20;
                    }
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {   //STV
                    // STV is the last kind in the chain. If FocusStunerID is also -1, a focused
                    // device gets no action from Down at all.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].CHListForm.Top > -999)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].CHListForm.RC_Key_Down();
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].CHListTimer.Enabled = false;
                    }
                    else
                    {
                        if ((InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized && InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].Top < System.Windows.SystemParameters.PrimaryScreenHeight - 20))
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].Top += 20;
                    }
                }
            }
            else
                //Playback
                if (InitWindow.MainPanel.FocusPtunerID != -1 && InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID] != null)
                    if (InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized && InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID].Top < System.Windows.SystemParameters.PrimaryScreenHeight - 20)
                        InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID].Top += 20;

            // The result is true even when no branch matched or nothing moved.
            return true;
        }

        /// <summary>
        /// Handles the Left key and always returns true. Unlike Down, it never looks at a channel
        /// list, so for every kind, including playback, it only moves the focused window 20 pixels
        /// left.
        /// </summary>
        static private bool RC_Key_Left()
        {
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                // Kinds are tested in the same order as in RC_Key_Down, and the first focus ID
                // that is not -1 wins.
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {   //ATV
                    // The test is on Right, not Left, so a window may slide partly off the left
                    // screen edge while its right edge stays above 0. Right 30 passes (30 > 20)
                    // and the move leaves Right at 10. At 10 the test fails and the window stops.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized && InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].Right > 20) 
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].Left -= 20;
                } 
                else 
                    if (InitWindow.MainPanel.FocusCaptureID != -1)
                {   //Capture TV
                    // Capture TV is indexed through FocusCaptureID into CaptureTVForm and uses the
                    // same Right > 20 limit.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].WindowState != System.Windows.Forms.FormWindowState.Maximized && InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].Right > 20)
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].Left -= 20;
                }
                else
                        if (InitWindow.MainPanel.FocusFtunerID != -1)
                {   //FM
                    // FM windows follow the identical rule and are found through FocusFtunerID in
                    // FMForm.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized && InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Right > 20)
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Left -= 20;
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {   //DTV
                    // DTV, ATSC, CTV and STV also leave a maximized window where it is.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized && InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].Right > 20) 
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].Left -= 20;
                } else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {   //ATSC
                    // ATSC is reached only when the ATV, Capture TV, FM and DTV focus IDs are all
                    // -1.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized && InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].Right > 20) 
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].Left -= 20;
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {   //CTV
                    // CTV applies the same non-maximized and Right > 20 test before shifting Left.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized && InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].Right > 20) 
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].Left -= 20;
                } else if (InitWindow.MainPanel.FocusStunerID != -1)
                {   //STV
                    // STV is checked last. When its ID is also -1, nothing moves for the focused
                    // device.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized && InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].Right > 20) 
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].Left -= 20;
                }
            }
            else
                //Playback
                if (InitWindow.MainPanel.FocusPtunerID != -1 && InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID] != null)
                    if (InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized && InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID].Right > 20)
                        InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID].Left -= 20;

            // Playback moves use the same Right > 20 bound, guarded by the null check on the
            // PbFile slot in the else branch.
            return true;
        }

        /// <summary>
        /// Handles the Right key and always returns true. Like Left, it only moves the focused
        /// window 20 pixels to the right, with no channel-list handling.
        /// </summary>
        static private bool RC_Key_Right()
        {
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {   //ATV
                    // The bound compares Left against the primary screen width minus 20, so the
                    // left edge stays on the screen while the rest of the window may extend past
                    // the right side. With a width of 1920, Left 1890 passes (1890 < 1900) and
                    // becomes 1910. At 1910 the test fails.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized && InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].Left < System.Windows.SystemParameters.PrimaryScreenWidth - 20)
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].Left += 20;
                }
                else
                    if (InitWindow.MainPanel.FocusCaptureID != -1)
                {   //Capture TV
                    // Capture TV gets the same width-based bound through its CaptureTVForm slot.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].WindowState != System.Windows.Forms.FormWindowState.Maximized && InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].Left < System.Windows.SystemParameters.PrimaryScreenWidth - 20)
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].Left += 20;
                } 
                else
                    if (InitWindow.MainPanel.FocusFtunerID != -1)
                {   //FM
                    // FM uses the identical test on its FMForm slot.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized && InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Left < System.Windows.SystemParameters.PrimaryScreenWidth - 20)
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Left += 20;
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {   //DTV
                    // These tuner kinds also leave a maximized window where it is.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized && InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].Left < System.Windows.SystemParameters.PrimaryScreenWidth - 20)
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].Left += 20;
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {   //ATSC
                    // ATSC, found through FocusTtunerID, keeps the same screen-width limit.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized && InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].Left < System.Windows.SystemParameters.PrimaryScreenWidth - 20)
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].Left += 20;
                } else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {   //CTV
                    // CTV uses the same test against PrimaryScreenWidth - 20.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized && InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].Left < System.Windows.SystemParameters.PrimaryScreenWidth - 20)
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].Left += 20;
                } else if (InitWindow.MainPanel.FocusStunerID != -1)
                {   //STV
                    // STV is the last kind checked. If its ID is also -1, the device focus
                    // produces no move.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized && InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].Left < System.Windows.SystemParameters.PrimaryScreenWidth - 20)
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].Left += 20;
                }

            }
            else
                //Playback
                if (InitWindow.MainPanel.FocusPtunerID != -1 && InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID] != null)
                    if (InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized && InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID].Left < System.Windows.SystemParameters.PrimaryScreenWidth - 20)
                        InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID].Left += 20;
            


            // Playback, handled in the else branch, uses the same Left bound and is skipped when
            // its PbFile slot is null.
            return true;
        }

        /// <summary>
        /// Calls SetDefaultColor on the video object of InitWindow.StartForm and always returns
        /// true. Unlike the other handlers, it does not depend on any focus ID.
        /// </summary>
        static private bool RC_Theater_Mode()
        {
            InitWindow.StartForm.wpfVideo.SetDefaultColor();

            return true;
        }

        /// <summary>
        /// Selects color mode 1 on the StartForm video object, again without checking focus, and
        /// returns true.
        /// </summary>
        static private bool RC_Switch_Theater_Mode1()
        {
            InitWindow.StartForm.wpfVideo.SetColorMode1();

            return true;
        }

        /// <summary>
        /// Works like mode 1 but calls SetColorMode2.
        /// </summary>
        static private bool RC_Switch_Theater_Mode2()
        {
            InitWindow.StartForm.wpfVideo.SetColorMode2();

            return true;
        }

        /// <summary>
        /// Same pattern with SetColorMode3. The four theater handlers differ only in the method
        /// they call.
        /// </summary>
        static private bool RC_Switch_Theater_Mode3()
        {
            InitWindow.StartForm.wpfVideo.SetColorMode3();

            return true;
        }

        /// <summary>
        /// Shows a caption with the current channel's number and name on the focused tuner form,
        /// and always returns true. Only ATV, FM, DTV, ATSC, CTV and STV are handled; Capture TV
        /// and playback get nothing.
        /// </summary>
        static private bool RC_ShowOSD()
        {
            // With no device focused, the whole body is skipped.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                // The order here is ATV, FM, DTV, ATSC, CTV, STV. Capture TV is not in the chain,
                // so a focused Capture TV window, with the other IDs at -1, shows no OSD.
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {   //ATV
                    // Any exception from reading the channel or building the text is caught, so a
                    // failed OSD does not leave this handler. An example is a ChannelNow outside
                    // the info collection.
                    try
                    {
                        // ChannelNow serves both as the zero-based index into aInfo and, plus one,
                        // as the number shown on screen.
                        int ch = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelNow;
                        // The text is the one-based number, then " - ", then the stored name with
                        // NUL characters trimmed from both ends. For ChannelNow 4 and a name
                        // "News" padded with NULs, the caption is "5 - News".
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ShowOSD((ch + 1).ToString() + " - " + InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo[ch].CHName.Trim('\0'));
                    }
                    catch (System.Exception e)
                    {
                        // The error goes to MainPanel.WriteErrorMessage with an "OSD error: "
                        // prefix and the exception message, and the method still returns true.
                        InitWindow.MainPanel.WriteErrorMessage("OSD error: " + e.Message);
                    }
                }
                else
                    if (InitWindow.MainPanel.FocusFtunerID != -1)
                    {   //FM
                        // FM builds the same caption from fInfo[ChannelNow] inside its own try
                        // block.
                        try
                        {
                            int ch = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].ChannelNow;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].ShowOSD((ch + 1).ToString() + " - " + InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].fInfo[ch].CHName.Trim('\0'));
                        }
                        catch (System.Exception e)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("OSD error: " + e.Message);
                        }
                    }
                    else
                        if (InitWindow.MainPanel.FocusDtunerID != -1)
                        {   //DTV
                            // DTV reads the channel name from dInfo, indexed the same way.
                            try
                            {
                                int ch = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelNow;
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ShowOSD((ch + 1).ToString() + " - " + InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].dInfo[ch].CHName.Trim('\0'));
                            }
                            catch (System.Exception e)
                            {
                                InitWindow.MainPanel.WriteErrorMessage("OSD error: " + e.Message);
                            }
                        }
                        else if (InitWindow.MainPanel.FocusTtunerID != -1)
                        {   //ATSC
                            // ATSC takes the channel name from tInfo.
                            try
                            {
                                int ch = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelNow;
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ShowOSD((ch + 1).ToString() + " - " + InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tInfo[ch].CHName.Trim('\0'));
                            }
                            catch (System.Exception e)
                            {
                                InitWindow.MainPanel.WriteErrorMessage("OSD error: " + e.Message);
                            }
                        }
                        else if (InitWindow.MainPanel.FocusCtunerID != -1)
                        {   //CTV
                            // CTV takes the channel name from cInfo.
                            try
                            {
                                int ch = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelNow;
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ShowOSD((ch + 1).ToString() + " - " + InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].cInfo[ch].CHName.Trim('\0'));
                            }
                            catch (System.Exception e)
                            {
                                InitWindow.MainPanel.WriteErrorMessage("OSD error: " + e.Message);
                            }
                        }
                        else if (InitWindow.MainPanel.FocusStunerID != -1)
                        {   //STV
                            // STV takes the name from sInfo, with the same zero-based index and
                            // one-based display number.
                            try
                            {
                                int ch = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelNow;
                                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ShowOSD((ch + 1).ToString() + " - " + InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].sInfo[ch].CHName.Trim('\0'));
                            }
                            catch (System.Exception e)
                            {
                                InitWindow.MainPanel.WriteErrorMessage("OSD error: " + e.Message);
                            }
                        }
            }

            // True is returned on every path, including after a caught error.
            return true;
        }

        /// <summary>
        /// Closes the focused tuner window through the matching MainPanel Close_ method, passing
        /// the device ID and the tuner ID, or closes the focused playback form. It always returns
        /// true.
        /// </summary>
        static private bool RC_Close_TVR()
        {
            // Device focus takes precedence. Playback is considered only when FocusDeviceID is -1,
            // and then ClosePLForm is called only if the PbFile slot is not null.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {   //ATV
                    // The kind order matches RC_Key_Down, and only the window for the first focus
                    // ID that is not -1 is closed.
                    InitWindow.MainPanel.Close_ATV(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                }
                else
                    if (InitWindow.MainPanel.FocusCaptureID != -1)
                    {   //Capture TV
                        // Capture TV is closed through Close_CaptureTV with FocusCaptureID.
                        InitWindow.MainPanel.Close_CaptureTV(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusCaptureID);
                    }
                    else if (InitWindow.MainPanel.FocusFtunerID != -1)
                    {   //FM
                        InitWindow.MainPanel.Close_FM(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusFtunerID);
                    }
                    else
                        if (InitWindow.MainPanel.FocusDtunerID != -1)
                        {   //DTV
                            // DTV is closed by Close_DTV, given FocusDtunerID.
                            InitWindow.MainPanel.Close_DTV(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusDtunerID);
                        }
                        else
                            if (InitWindow.MainPanel.FocusTtunerID != -1)
                            {   //ATSC
                                InitWindow.MainPanel.Close_ATSC(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusTtunerID);
                            }
                            else
                                if (InitWindow.MainPanel.FocusCtunerID != -1)
                                {   //CTV
                                    InitWindow.MainPanel.Close_CTV(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusCtunerID);
                                }
                                else
                                    if (InitWindow.MainPanel.FocusStunerID != -1)
                                    {   //STV
                                        // If FocusStunerID is also -1, nothing is closed even
                                        // though a device is focused.
                                        InitWindow.MainPanel.Close_STV(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusStunerID);
                                    }
            }
            else
            {
                //Playback
                if (InitWindow.MainPanel.FocusPtunerID != -1 && InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID] != null)
                    InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID].ClosePLForm();
            }

            return true;
        }


        /// <summary>
        /// Sets subtitles on the focused DTV, CTV or STV form. It returns false only when no device
        /// is focused. With a device focused, it returns true even if no form was changed.
        /// </summary>
        static private bool RC_Subtitle()
        {
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                // When FocusAtunerID is not -1, the whole chain below is skipped and no subtitle
                // change happens for that device. The ATSC, FM and Capture TV focus IDs are not
                // tested here.
                if (InitWindow.MainPanel.FocusAtunerID == -1)     //if don't have ANTV service
                    if (InitWindow.MainPanel.FocusDtunerID != -1)
                    {   //DTV
                        // SetSubtitle takes no argument, so the form itself decides what changes.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].SetSubtitle();
                    }
                    else if (InitWindow.MainPanel.FocusCtunerID != -1)
                    {   //CTV
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].SetSubtitle();
                    }
                    else if (InitWindow.MainPanel.FocusStunerID != -1)
                    {   //STV
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].SetSubtitle();
                    }
            }
            else
            {
                // This is the only path in these handlers that returns false.
                return false;
            }

            // This line is reached whether or not a SetSubtitle call was made.
            return true;
        }
    }
}
