/*
 * Switches the focused device to another input source whenever it is called. It reads which focus
 * index on MainPanel is set, which mode the focused form reports and what DevInformation says the
 * device offers, then makes at most one Open_ call with the device ID and an index. For tuner and
 * capture forms it tries the inputs that come after the current one in a fixed order and opens the
 * first one the device reports. When none is left, it wraps back to antenna, or to composite on
 * capture forms. Two focus kinds instead step their own focus index through the digital list with
 * wrap-around, which changes shared MainPanel state between calls. With no focused device, it
 * opens the first device in the list that has any analog or digital entry.
 */
using System;

namespace VelneBex
{
    partial class RCFunctionClass
    {
        #region Enough

        /// <summary>
        /// Reads only static state on InitWindow.MainPanel: the focus fields, the mode flags on
        /// DeviceNow forms, and the AnalogInfo and DigitalInfo capability lists in DevInformation.
        /// It acts only through MainPanel's Open_ methods. Every return in the method yields true,
        /// so a caller cannot tell from the result whether any source was opened.
        /// </summary>
        private static Boolean RC_Source() 
        {
            // A FocusDeviceID of -1 is the value the code treats as no focused device. In that
            // case the final else branch scans all devices instead of acting on a focused one.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                // The per-kind focus IDs are tested in the order A, Capture, F, D, T, C, S, and
                // only the first that is not -1 is handled. If two are set at once, the later ones
                // are ignored. If all are -1 while a device is focused, nothing is opened.
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    // The mode flags are tested in the order antenna, cable, composite, S-Video,
                    // YPbPr, and the first true flag decides the next source. If none is true, no
                    // Open_ call is made. FocusAtunerID indexes the ATVForm here and is also the
                    // index used for AnalogInfo, DigitalInfo and the Open_ calls below.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isAntennaMode)
                        //發現是天線的Mode
                    {
                        // From antenna mode the next source is always cable. Unlike every later
                        // step, this one does not check AnalogInfo first.
                        InitWindow.MainPanel.Open_Cable(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                        //都動作完畢,開始播映
                    }
                    else if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isCableMode)
                    {
                        // From cable, the analog inputs are tried in the order Composite, SVideo,
                        // Ypbpr, FM, and the first true flag wins. For example, with Composite
                        // false and both SVideo and Ypbpr true, only Open_SVideo is called.
                        if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusAtunerID].Composite)
                        {
                            InitWindow.MainPanel.Open_Composite(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                        }
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusAtunerID].SVideo)
                        {
                            InitWindow.MainPanel.Open_SVideo(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                        }
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusAtunerID].Ypbpr)
                        {
                            InitWindow.MainPanel.Open_YPbPr(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                        }
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusAtunerID].FM)
                        {
                            InitWindow.MainPanel.Open_FM(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                        }
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo.Count > 0)
                        {
                            // SourceType 1 and 7 both go to Open_Digital, 2 to Open_DVBS, 3 to
                            // Open_ATSC and 6 to Open_DVBC. Any other value opens nothing. Because
                            // this branch was taken, the antenna fallback below is not reached
                            // either. The entry read is the one at the focused tuner index, not
                            // the first entry in the list.
                            if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusAtunerID].SourceType == 1 || InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusAtunerID].SourceType == 7)
                            {
                                InitWindow.MainPanel.Open_Digital(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                            }
                            else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusAtunerID].SourceType == 2)
                            {
                                InitWindow.MainPanel.Open_DVBS(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                            }
                            else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusAtunerID].SourceType == 3)
                            {
                                InitWindow.MainPanel.Open_ATSC(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                            }
                            else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusAtunerID].SourceType == 6)
                            {
                                InitWindow.MainPanel.Open_DVBC(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                            }
                        }
                        else
                        {
                            // Reached only when every analog flag is false and DigitalInfo is
                            // empty. The cycle then wraps back to antenna, so repeated calls go
                            // antenna, cable, antenna on such a device.
                            InitWindow.MainPanel.Open_Antenna(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                        }
                    }
                    else if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isCompositeMode)
                    {
                        // Composite mode uses the same chain as cable but starts after Composite,
                        // so composite is not reopened. S-Video, YPbPr, FM and digital are tried
                        // in turn before wrapping to antenna.
                        if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusAtunerID].SVideo)
                        {
                            InitWindow.MainPanel.Open_SVideo(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                        }
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusAtunerID].Ypbpr)
                        {
                            InitWindow.MainPanel.Open_YPbPr(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                        }
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusAtunerID].FM)
                        {
                            InitWindow.MainPanel.Open_FM(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                        }
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo.Count > 0)
                        {
                            // Same SourceType dispatch as in the cable branch, again reading
                            // DigitalInfo at FocusAtunerID. An unmatched value leaves the source
                            // unchanged.
                            if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusAtunerID].SourceType == 1 || InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusAtunerID].SourceType == 7)
                            {
                                InitWindow.MainPanel.Open_Digital(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                            }
                            else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusAtunerID].SourceType == 2)
                            {
                                InitWindow.MainPanel.Open_DVBS(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                            }
                            else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusAtunerID].SourceType == 3)
                            {
                                InitWindow.MainPanel.Open_ATSC(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                            }
                            else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusAtunerID].SourceType == 6)
                            {
                                InitWindow.MainPanel.Open_DVBC(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                            }
                        }
                        else
                        {
                            // No later input exists for this device, so the cycle closes at
                            // antenna. The next call then sees antenna mode and moves on to cable.
                            InitWindow.MainPanel.Open_Antenna(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                        }
                    }
                    else if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isSVideoMode)
                    {
                        // S-Video mode skips ahead to YPbPr, then FM, then digital. Composite is
                        // not revisited until the cycle has passed through antenna and cable.
                        if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusAtunerID].Ypbpr)
                        {
                            InitWindow.MainPanel.Open_YPbPr(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                        }
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusAtunerID].FM)
                        {
                            InitWindow.MainPanel.Open_FM(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                        }
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo.Count > 0)
                        {
                            // Digital dispatch for the S-Video step. Values outside 1, 2, 3, 6 and
                            // 7 open nothing and also block the antenna fallback.
                            if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusAtunerID].SourceType == 1 || InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusAtunerID].SourceType == 7)
                            {
                                InitWindow.MainPanel.Open_Digital(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                            }
                            else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusAtunerID].SourceType == 2)
                            {
                                InitWindow.MainPanel.Open_DVBS(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                            }
                            else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusAtunerID].SourceType == 3)
                            {
                                InitWindow.MainPanel.Open_ATSC(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                            }
                            else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusAtunerID].SourceType == 6)
                            {
                                InitWindow.MainPanel.Open_DVBC(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                            }
                        }
                        else
                        {
                            // Wraps to antenna once YPbPr, FM and every digital entry are
                            // unavailable.
                            InitWindow.MainPanel.Open_Antenna(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                        }
                    }
                    else if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isYPbPrMode)
                    {
                        // YPbPr is the last analog mode in the ATV cycle, so only FM and the
                        // digital entries remain before the wrap to antenna.
                        if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusAtunerID].FM)
                        {
                            InitWindow.MainPanel.Open_FM(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                        }
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo.Count > 0)
                        {
                            // Digital dispatch for the YPbPr step, using the same SourceType
                            // values as the branches above.
                            if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusAtunerID].SourceType == 1 || InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusAtunerID].SourceType == 7)
                            {
                                InitWindow.MainPanel.Open_Digital(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                            }
                            else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusAtunerID].SourceType == 2)
                            {
                                InitWindow.MainPanel.Open_DVBS(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                            }
                            else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusAtunerID].SourceType == 3)
                            {
                                InitWindow.MainPanel.Open_ATSC(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                            }
                            else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusAtunerID].SourceType == 6)
                            {
                                InitWindow.MainPanel.Open_DVBC(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                            }
                        }
                        else
                        {
                            // End of the ATV cycle: wraps back to antenna.
                            InitWindow.MainPanel.Open_Antenna(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                        }
                    }
                }
                else if (InitWindow.MainPanel.FocusCaptureID != -1)
                {
                    // Capture forms are indexed by FocusCaptureID, which is also the AnalogInfo
                    // and DigitalInfo index passed on to Open_. Only the composite, S-Video and
                    // YPbPr modes are handled here. A capture form in any other mode gets no Open_
                    // call, and the capture chain never opens antenna or cable.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].isCompositeMode)
                    {
                        // From capture composite, the order is SVideo, Ypbpr, FM, then digital,
                        // the same as the ATV composite step.
                        if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusCaptureID].SVideo)
                        {
                            InitWindow.MainPanel.Open_SVideo(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusCaptureID);
                        }
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusCaptureID].Ypbpr)
                        {
                            InitWindow.MainPanel.Open_YPbPr(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusCaptureID);
                        }
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusCaptureID].FM)
                        {
                            InitWindow.MainPanel.Open_FM(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusCaptureID);
                        }
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo.Count > 0)
                        {
                            // Digital dispatch for the capture composite step, reading the
                            // DigitalInfo entry at FocusCaptureID.
                            if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusCaptureID].SourceType == 1 || InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusCaptureID].SourceType == 7)
                            {
                                InitWindow.MainPanel.Open_Digital(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusCaptureID);
                            }
                            else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusCaptureID].SourceType == 2)
                            {
                                InitWindow.MainPanel.Open_DVBS(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusCaptureID);
                            }
                            else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusCaptureID].SourceType == 3)
                            {
                                InitWindow.MainPanel.Open_ATSC(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusCaptureID);
                            }
                            else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusCaptureID].SourceType == 6)
                            {
                                InitWindow.MainPanel.Open_DVBC(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusCaptureID);
                            }
                        }
                        else
                        {
                            // The capture fallback is Open_Composite rather than Open_Antenna. On
                            // a device whose AnalogInfo entry has only Composite set, each call in
                            // composite mode simply reopens composite.
                            InitWindow.MainPanel.Open_Composite(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusCaptureID);
                        }
                    }
                    else if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].isSVideoMode)
                    {
                        // From capture S-Video the order is Ypbpr, FM, then digital, wrapping to
                        // composite.
                        if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusCaptureID].Ypbpr)
                        {
                            InitWindow.MainPanel.Open_YPbPr(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusCaptureID);
                        }
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusCaptureID].FM)
                        {
                            InitWindow.MainPanel.Open_FM(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusCaptureID);
                        }
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo.Count > 0)
                        {
                            // Same SourceType dispatch, with FocusCaptureID as the index.
                            if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusCaptureID].SourceType == 1 || InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusCaptureID].SourceType == 7)
                            {
                                InitWindow.MainPanel.Open_Digital(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusCaptureID);
                            }
                            else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusCaptureID].SourceType == 2)
                            {
                                InitWindow.MainPanel.Open_DVBS(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusCaptureID);
                            }
                            else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusCaptureID].SourceType == 3)
                            {
                                InitWindow.MainPanel.Open_ATSC(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusCaptureID);
                            }
                            else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusCaptureID].SourceType == 6)
                            {
                                InitWindow.MainPanel.Open_DVBC(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusCaptureID);
                            }
                        }
                        else
                        {
                            // Wraps the capture cycle back to composite.
                            InitWindow.MainPanel.Open_Composite(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusCaptureID);
                        }
                    }
                    else if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].isYPbPrMode)
                    {
                        // From capture YPbPr only FM and digital remain before the wrap to
                        // composite.
                        if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusCaptureID].FM)
                        {
                            InitWindow.MainPanel.Open_FM(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusCaptureID);
                        }
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo.Count > 0)
                        {
                            // Same SourceType dispatch for the capture YPbPr step.
                            if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusCaptureID].SourceType == 1 || InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusCaptureID].SourceType == 7)
                            {
                                InitWindow.MainPanel.Open_Digital(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusCaptureID);
                            }
                            else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusCaptureID].SourceType == 2)
                            {
                                InitWindow.MainPanel.Open_DVBS(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusCaptureID);
                            }
                            else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusCaptureID].SourceType == 3)
                            {
                                InitWindow.MainPanel.Open_ATSC(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusCaptureID);
                            }
                            else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusCaptureID].SourceType == 6)
                            {
                                InitWindow.MainPanel.Open_DVBC(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusCaptureID);
                            }
                        }
                        else
                        {
                            // Closes the capture cycle at composite.
                            InitWindow.MainPanel.Open_Composite(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusCaptureID);
                        }
                    }
                }
                else if (InitWindow.MainPanel.FocusFtunerID != -1)
                {
                    // For the F focus the digital list takes precedence. Whenever DigitalInfo has
                    // any entry, the analog antenna branch below is skipped, even if SourceType
                    // matches no case. The mode of the current form is not consulted at all here.
                    if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo.Count > 0)
                    {
                        // Dispatches the DigitalInfo entry at FocusFtunerID by SourceType, using
                        // the same mapping as the ATV and capture branches.
                        if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusFtunerID].SourceType == 1 || InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusFtunerID].SourceType == 7)
                        {
                            InitWindow.MainPanel.Open_Digital(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusFtunerID);
                        }
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusFtunerID].SourceType == 2)
                        {
                            InitWindow.MainPanel.Open_DVBS(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusFtunerID);
                        }
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusFtunerID].SourceType == 3)
                        {
                            InitWindow.MainPanel.Open_ATSC(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusFtunerID);
                        }
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusFtunerID].SourceType == 6)
                        {
                            InitWindow.MainPanel.Open_DVBC(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusFtunerID);
                        }
                    }
                    else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusFtunerID].TVTunerFilter != string.Empty)
                    {
                        // Reached only when DigitalInfo is empty. Antenna opens only if the
                        // AnalogInfo entry at FocusFtunerID has a TVTunerFilter that is not empty.
                        // FM and the other analog flags are not tried, so otherwise nothing is
                        // opened.
                        InitWindow.MainPanel.Open_Antenna(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusFtunerID);
                    }
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    // For the D focus the analog list is checked first. If AnalogInfo has entries,
                    // the digital list is never consulted, even when neither TVTunerFilter nor FM
                    // applies.
                    if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo.Count > 0)
                    {
                        // Antenna takes precedence over FM for the same AnalogInfo entry. A
                        // non-empty TVTunerFilter wins even when FM is also true.
                        if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusDtunerID].TVTunerFilter != string.Empty)
                        {
                            InitWindow.MainPanel.Open_Antenna(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusDtunerID);
                        }
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusDtunerID].FM)
                        {
                            InitWindow.MainPanel.Open_FM(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusDtunerID);
                        }
                    }
                    else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo.Count > 1)
                    {
                        // With no analog entries and more than one digital entry, each call
                        // advances FocusDtunerID and stores it back on MainPanel, so the next call
                        // continues from there. With exactly one digital entry, this branch is not
                        // entered and nothing opens.
                        InitWindow.MainPanel.FocusDtunerID++;
                        // Wraps the index past the end of the list. For example, with 3 entries:
                        // index 0 becomes 1, 1 becomes 2, and 2 becomes 3, which is reset to 0.
                        if (InitWindow.MainPanel.FocusDtunerID >= InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo.Count)
                        {
                            InitWindow.MainPanel.FocusDtunerID = 0;
                        }
                        // Dispatch reads the entry at the index already advanced and wrapped
                        // above. The wrap keeps it below DigitalInfo.Count, and the same updated
                        // index is what the Open_ call receives.
                        if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusDtunerID].SourceType == 1 || InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusDtunerID].SourceType == 7)
                        {
                            InitWindow.MainPanel.Open_Digital(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusDtunerID);
                        }
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusDtunerID].SourceType == 2)
                        {
                            InitWindow.MainPanel.Open_DVBS(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusDtunerID);
                        }
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusDtunerID].SourceType == 3)
                        {
                            InitWindow.MainPanel.Open_ATSC(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusDtunerID);
                        }
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusDtunerID].SourceType == 6)
                        {
                            InitWindow.MainPanel.Open_DVBC(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusDtunerID);
                        }
                    }
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    // The T focus looks only at the analog list. With no AnalogInfo entries,
                    // nothing happens and there is no digital fallback, unlike the D and C focus
                    // kinds.
                    if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo.Count > 0)
                    {
                        // Antenna is preferred when TVTunerFilter is not empty; FM is the only
                        // alternative tried after it.
                        if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusTtunerID].TVTunerFilter != string.Empty)
                        {
                            InitWindow.MainPanel.Open_Antenna(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusTtunerID);
                        }
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusTtunerID].FM)
                        {
                            InitWindow.MainPanel.Open_FM(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusTtunerID);
                        }
                    }
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    // The C focus follows exactly the D focus rules: analog first (antenna, then
                    // FM), otherwise stepping through more than one digital entry. The step
                    // changes FocusCtunerID instead of FocusDtunerID.
                    if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo.Count > 0)
                    {
                        // Uses the AnalogInfo entry at FocusCtunerID. A non-empty TVTunerFilter
                        // selects antenna before FM is considered.
                        if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusCtunerID].TVTunerFilter != string.Empty)
                        {
                            InitWindow.MainPanel.Open_Antenna(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusCtunerID);
                        }
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusCtunerID].FM)
                        {
                            InitWindow.MainPanel.Open_FM(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusCtunerID);
                        }
                    }
                    else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo.Count > 1)
                    {
                        // Moves FocusCtunerID to the next digital entry and keeps the new value
                        // for later calls. For example, with 2 entries, index 1 becomes 2 and
                        // wraps to 0, so calls alternate between the two entries.
                        InitWindow.MainPanel.FocusCtunerID++;
                        if (InitWindow.MainPanel.FocusCtunerID >= InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo.Count)
                        {
                            InitWindow.MainPanel.FocusCtunerID = 0;
                        }
                        // Dispatches the newly selected DigitalInfo entry by SourceType. Values
                        // other than 1, 2, 3, 6 and 7 still leave the advanced index in place.
                        if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusCtunerID].SourceType == 1 || InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusCtunerID].SourceType == 7)
                        {
                            InitWindow.MainPanel.Open_Digital(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusCtunerID);
                        }
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusCtunerID].SourceType == 2)
                        {
                            InitWindow.MainPanel.Open_DVBS(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusCtunerID);
                        }
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusCtunerID].SourceType == 3)
                        {
                            InitWindow.MainPanel.Open_ATSC(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusCtunerID);
                        }
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusCtunerID].SourceType == 6)
                        {
                            InitWindow.MainPanel.Open_DVBC(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusCtunerID);
                        }
                    }
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    // The S focus is analog only and tries three inputs in the order antenna, FM,
                    // composite. The digital list is never read on this path.
                    if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo.Count > 0)
                    {
                        if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusStunerID].TVTunerFilter != string.Empty)
                        {
                            InitWindow.MainPanel.Open_Antenna(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusStunerID);
                        }
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusStunerID].FM)
                        {
                            InitWindow.MainPanel.Open_FM(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusStunerID);
                        }
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusStunerID].Composite)
                        {
                            // Composite is the last choice for the S focus. If all three checks
                            // fail, nothing opens.
                            InitWindow.MainPanel.Open_Composite(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusStunerID);
                        }
                    }
                }
            }
            else
            {
                // With no focused device, devices are scanned in order from 0 up to
                // DevInfo.TotalDeviceCount minus one. The first device with any analog or digital
                // entry gets one Open_ call on index 0, and the method returns at once. Devices
                // whose lists are both empty are skipped.
                for (Int32 d = 0; d < InitWindow.MainPanel.DevInfo.TotalDeviceCount; d++)
                {
                    // Analog entries take precedence over digital ones on the same device. A
                    // device that has both opens its analog side.
                    if (InitWindow.MainPanel.DevInformation[d].AnalogInfo.Count > 0)
                    {
                        // Only the first AnalogInfo entry is examined. Antenna wins when its
                        // TVTunerFilter is not empty, then FM, then Composite.
                        if (InitWindow.MainPanel.DevInformation[d].AnalogInfo[0].TVTunerFilter != string.Empty)
                        {
                            InitWindow.MainPanel.Open_Antenna(d, 0);
                        }
                        else if (InitWindow.MainPanel.DevInformation[d].AnalogInfo[0].FM)
                        {
                            InitWindow.MainPanel.Open_FM(d, 0);
                        }
                        else if (InitWindow.MainPanel.DevInformation[d].AnalogInfo[0].Composite)
                        {
                            InitWindow.MainPanel.Open_Composite(d, 0);
                        }
                        // Returns even if none of the three analog checks matched, so later
                        // devices are never tried once one with analog entries is found.
                        return true;
                    }
                    else if (InitWindow.MainPanel.DevInformation[d].DigitalInfo.Count > 0)
                    {
                        // Only DigitalInfo[0] is dispatched, with the same SourceType mapping as
                        // the focused branches.
                        if (InitWindow.MainPanel.DevInformation[d].DigitalInfo[0].SourceType == 1 || InitWindow.MainPanel.DevInformation[d].DigitalInfo[0].SourceType == 7)
                        {
                            InitWindow.MainPanel.Open_Digital(d, 0);
                        }
                        else if (InitWindow.MainPanel.DevInformation[d].DigitalInfo[0].SourceType == 2)
                        {
                            InitWindow.MainPanel.Open_DVBS(d, 0);
                        }
                        else if (InitWindow.MainPanel.DevInformation[d].DigitalInfo[0].SourceType == 3)
                        {
                            InitWindow.MainPanel.Open_ATSC(d, 0);
                        }
                        else if (InitWindow.MainPanel.DevInformation[d].DigitalInfo[0].SourceType == 6)
                        {
                            InitWindow.MainPanel.Open_DVBC(d, 0);
                        }
                        // Returns even when SourceType matched no case, which again stops the scan
                        // at the first device that has any digital entry.
                        return true;
                    }
                }
            }
            // Reached after any focused branch finishes, or when the scan finds no device with
            // entries. The result is true either way.
            return true;
        }
        #endregion
    }
}
