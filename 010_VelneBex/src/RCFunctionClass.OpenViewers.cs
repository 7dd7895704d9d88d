/*
 * Handlers for remote-control commands that open, close or switch TV, radio and video-input
 * viewers through the shared InitWindow.MainPanel. Most handlers act only on device 0 and tuner 0
 * or 1. They check that device's capability lists (DevInformation) and the viewer forms already
 * open (DeviceNow) before calling MainPanel's Open_/Close_ methods. The per-user registry key at
 * InitWindow.RegKey holds the last-used source code and the preferred stream type, and several
 * handlers read it to decide what to open. The streaming handlers also use MainPanel's Focus*ID
 * fields, where -1 means nothing is focused. Every handler returns true.
 */
using System;
using System.Windows;
using KW.TVSDK.DigitalTV;

namespace VelneBex
{
    partial class RCFunctionClass
    {
        /// <summary>
        /// Reopens the source whose code is stored under LastSource, using device 0 and tuner 0
        /// only. If the registry key does not exist, nothing is opened. Each case calls its Open_
        /// method only when device 0 reports the matching capability, so an unsupported or unknown
        /// code does nothing.
        /// </summary>
        private static bool RC_OpenLastSource()
        {
            // OpenSubKey returns null when the key is missing, which the check below handles by
            // skipping everything.
            Microsoft.Win32.RegistryKey LastSourceKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (LastSourceKey != null)
            {
                // A missing LastSource value gives -1, which no case matches, so nothing opens.
                int lastSource = Convert.ToInt32(LastSourceKey.GetValue("LastSource", -1));
                // Game mode only allows the codes 2, 3, 4, 10 and 11. Any other code is replaced
                // with 2. For example, a stored 5 (FM) becomes 2, so Composite opens if tuner 0
                // has it; otherwise nothing opens.
                if (InitWindow.MainPanel.isGameMode) // force to show next/previous video source when in GameMode
                    if (lastSource != 2 && lastSource != 3 && lastSource != 4 && lastSource != 10 && lastSource != 11)
                        lastSource = 2;

                switch (lastSource)
                {
                    case 0: //Antenna
                        // The analog cases first need at least one AnalogInfo entry, because index
                        // 0 is read on the next line. An empty TVTunerFilter string means there is
                        // no tuner to open.
                        if (InitWindow.MainPanel.DevInformation[0].AnalogInfo.Count > 0)
                        {
                            if (InitWindow.MainPanel.DevInformation[0].AnalogInfo[0].TVTunerFilter != string.Empty)
                                InitWindow.MainPanel.Open_Antenna(0, 0);
                        }
                        break;
                    case 1: //Cable
                        if (InitWindow.MainPanel.DevInformation[0].AnalogInfo.Count > 0)
                        {
                            if (InitWindow.MainPanel.DevInformation[0].AnalogInfo[0].TVTunerFilter != string.Empty)
                                InitWindow.MainPanel.Open_Cable(0, 0);
                        }
                        break;
                    case 2: //CVBS
                        if (InitWindow.MainPanel.DevInformation[0].AnalogInfo.Count > 0)
                        {
                            if (InitWindow.MainPanel.DevInformation[0].AnalogInfo[0].Composite)
                                InitWindow.MainPanel.Open_Composite(0, 0);
                        }
                        break;
                    case 3: //S-Video
                        if (InitWindow.MainPanel.DevInformation[0].AnalogInfo.Count > 0)
                        {
                            if (InitWindow.MainPanel.DevInformation[0].AnalogInfo[0].SVideo)
                                InitWindow.MainPanel.Open_SVideo(0, 0);
                        }
                        break;
                    case 4: //Y PbPr
                    // Code 11 shares the YPbPr path with code 4, as it does in the analog toggles
                    // further down.
                    case 11:
                        if (InitWindow.MainPanel.DevInformation[0].AnalogInfo.Count > 0)
                        {
                            if (InitWindow.MainPanel.DevInformation[0].AnalogInfo[0].Ypbpr)
                                InitWindow.MainPanel.Open_YPbPr(0, 0);
                        }
                        break;
                    case 5:// FM
                        if (InitWindow.MainPanel.DevInformation[0].AnalogInfo.Count > 0)
                        {
                            if (InitWindow.MainPanel.DevInformation[0].AnalogInfo[0].FM)
                                InitWindow.MainPanel.Open_FM(0, 0);
                        }
                        break;
                    case 6: //DVB-S
                        // The digital cases need at least one DigitalInfo entry and a non-empty
                        // SourceFilter before the source type is compared.
                        if (InitWindow.MainPanel.DevInformation[0].DigitalInfo.Count > 0)
                        {
                            if (InitWindow.MainPanel.DevInformation[0].DigitalInfo[0].SourceFilter != string.Empty)
                            {
                                // Code 6 accepts either DVBS or DVBS_2 hardware, while code 7
                                // below accepts only DVBS_2. Both open the same Open_DVBS viewer.
                                if (InitWindow.MainPanel.DevInformation[0].DigitalInfo[0].SourceType == (int)KWDigitalType.DVBS || InitWindow.MainPanel.DevInformation[0].DigitalInfo[0].SourceType == (int)KWDigitalType.DVBS_2)
                                    InitWindow.MainPanel.Open_DVBS(0, 0);
                            }
                        }
                        break;
                    case 7: //DVB-s2
                        if (InitWindow.MainPanel.DevInformation[0].DigitalInfo.Count > 0)
                        {
                            if (InitWindow.MainPanel.DevInformation[0].DigitalInfo[0].SourceFilter != string.Empty)
                            {
                                if (InitWindow.MainPanel.DevInformation[0].DigitalInfo[0].SourceType == (int)KWDigitalType.DVBS_2)
                                    InitWindow.MainPanel.Open_DVBS(0, 0);
                            }
                        }
                        break;
                    case 8: //ATSC
                        if (InitWindow.MainPanel.DevInformation[0].DigitalInfo.Count > 0)
                        {
                            if (InitWindow.MainPanel.DevInformation[0].DigitalInfo[0].SourceFilter != string.Empty)
                            {
                                if (InitWindow.MainPanel.DevInformation[0].DigitalInfo[0].SourceType == (int)KWDigitalType.ATSC)
                                    InitWindow.MainPanel.Open_ATSC(0, 0);
                            }
                        }
                        break;
                    case 9: //DVB-C
                        if (InitWindow.MainPanel.DevInformation[0].DigitalInfo.Count > 0)
                        {
                            if (InitWindow.MainPanel.DevInformation[0].DigitalInfo[0].SourceFilter != string.Empty)
                            {
                                if (InitWindow.MainPanel.DevInformation[0].DigitalInfo[0].SourceType == (int)KWDigitalType.DVBC)
                                    InitWindow.MainPanel.Open_DVBC(0, 0);
                            }
                        }
                        break;
                    case 10: //Serial Digital
                        if (InitWindow.MainPanel.DevInformation[0].AnalogInfo.Count > 0)
                        {
                            if (InitWindow.MainPanel.DevInformation[0].AnalogInfo[0].SerialDigital)
                                InitWindow.MainPanel.Open_SerialDigital(0, 0);
                        }
                        break;
                    // Codes outside 0–11, including the -1 default, open nothing.
                    default:
                        break;
                }
            }
            // The result is always true, whether or not a viewer was opened.
            return true;
        }
        /// <summary>
        /// Passes the sleep-timer key to the setup panel owned by StartForm and always reports
        /// success.
        /// </summary>
        private static bool RC_SleepTimer()
        {
            InitWindow.StartForm.wpfSetup.SleepCallByRemote();
            return true;
        }
        /// <summary>
        /// Toggles the first digital viewer (device 0, tuner 0). It closes the form if one exists
        /// and otherwise opens it.
        /// </summary>
        private static bool RC_firstDTVR()
        {
            int nDeviceIndex = 0;
            int nDevTunerIndex = 0;
            // Both indices are 0 here, so the guard requires at least one device.
            if (InitWindow.MainPanel.DevInfo.TotalDeviceCount > nDevTunerIndex)
            {
                // At least one DigitalInfo entry is needed before tuner 0's form slot is used.
                if (InitWindow.MainPanel.DevInformation[nDevTunerIndex].DigitalInfo.Count > nDevTunerIndex)
                {
                    // A non-null DTVForm slot counts as "open". Close_DTV runs in that case, and
                    // Open_Digital runs when the slot is null.
                    if (InitWindow.MainPanel.DeviceNow[nDeviceIndex].DTVForm[nDevTunerIndex] != null)
                    {
                        InitWindow.MainPanel.Close_DTV(nDeviceIndex, nDevTunerIndex);
                    }
                    else
                    {
                        InitWindow.MainPanel.Open_Digital(nDeviceIndex, nDevTunerIndex);
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Handles the second digital tuner of device 0. Unlike the first tuner, an open viewer is
        /// not closed. Instead, a message is sent to another window found by its title.
        /// </summary>
        private static bool RC_secondDTVR()
        {
            int nDeviceIndex = 0;
            int nDevTunerIndex = 1;
            if (InitWindow.MainPanel.DevInfo.TotalDeviceCount > nDeviceIndex)
            {
                // DigitalInfo needs at least two entries for index 1 to exist.
                if (InitWindow.MainPanel.DevInformation[nDeviceIndex].DigitalInfo.Count > nDevTunerIndex)
                {
                    if (InitWindow.MainPanel.DeviceNow[nDeviceIndex].DTVForm[nDevTunerIndex] != null)
                    {
                        // The message is sent only when this process's main window does not
                        // already carry that title. When the titles match, an open viewer is left
                        // as it is.
                        if (InitWindow.StartForm.Title != "Personal TV Agent 2")
                        {
                            /// A workaround to wake up other TV-R; 
                            int nRemoteWnd = TalviVelUtility.Utility.FindWindow(null, "Personal TV Agent 2");
                            // The window handle comes from a title lookup, and the message values
                            // are passed through unchanged. The result of the send is not checked.
                            TalviVelUtility.Utility.SendMessage(nRemoteWnd, 3000, 25, 0);
                        }
                    }
                    else
                    {
                        // With no form in slot 1, the second digital tuner is opened on device 0.
                        InitWindow.MainPanel.Open_Digital(nDeviceIndex, nDevTunerIndex);
                    }                    
                }
            }
            return true;
        }
        /// <summary>
        /// Toggles the first analog viewer (device 0, tuner 0). When the viewer is closed, it
        /// reopens the input stored under LastSource.
        /// </summary>
        private static bool RC_firstATVR()
        {
            int nDeviceIndex = 0;
            int nDevTunerIndex = 0;
            if (InitWindow.MainPanel.DevInfo.TotalDeviceCount > nDeviceIndex)
            {
                if (InitWindow.MainPanel.DevInformation[nDeviceIndex].AnalogInfo.Count > nDevTunerIndex)
                {
                    // If an ATVForm exists it is closed. Otherwise an input is chosen from the
                    // registry below.
                    if (InitWindow.MainPanel.DeviceNow[nDeviceIndex].ATVForm[nDevTunerIndex] != null)
                    {
                        InitWindow.MainPanel.Close_ATV(nDeviceIndex, nDevTunerIndex);
                    }
                    else
                    {
                        Microsoft.Win32.RegistryKey LastSourceKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                        // A missing key or missing value both give -1, which opens nothing.
                        int lastSource = LastSourceKey != null ? Convert.ToInt32(LastSourceKey.GetValue("LastSource", -1)) : -1;
                        // Only analog input codes are mapped here, and 11 opens YPbPr the same way
                        // 4 does. The capability flags that RC_OpenLastSource checks are not read
                        // before these Open_ calls.
                        switch (lastSource)
                        {
                            case 0:
                                InitWindow.MainPanel.Open_Antenna(nDeviceIndex, nDevTunerIndex);
                                break;
                            case 1:
                                InitWindow.MainPanel.Open_Cable(nDeviceIndex, nDevTunerIndex);
                                break;
                            case 2:
                                InitWindow.MainPanel.Open_Composite(nDeviceIndex, nDevTunerIndex);
                                break;
                            case 3:
                                InitWindow.MainPanel.Open_SVideo(nDeviceIndex, nDevTunerIndex);
                                break;
                            case 4:
                                InitWindow.MainPanel.Open_YPbPr(nDeviceIndex, nDevTunerIndex);
                                break;
                            case 10:
                                InitWindow.MainPanel.Open_SerialDigital(nDeviceIndex, nDevTunerIndex);
                                break;
                            case 11:
                                InitWindow.MainPanel.Open_YPbPr(nDeviceIndex, nDevTunerIndex);
                                break;
                            // FM (5), the digital codes 6–9 and -1 fall through, so the viewer
                            // stays closed.
                            default:  
                                break;
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Same toggle as RC_firstATVR, but for analog tuner 1 of device 0. AnalogInfo must have at
        /// least two entries.
        /// </summary>
        private static bool RC_secondATVR()
        {
            int nDeviceIndex = 0;
            int nDevTunerIndex = 1;
            if (InitWindow.MainPanel.DevInfo.TotalDeviceCount > nDeviceIndex)
            {
                if (InitWindow.MainPanel.DevInformation[nDeviceIndex].AnalogInfo.Count > nDevTunerIndex)
                {
                    // A non-null ATVForm[1] is closed. Otherwise the registry decides which input
                    // to open on tuner 1.
                    if (InitWindow.MainPanel.DeviceNow[nDeviceIndex].ATVForm[nDevTunerIndex] != null)
                    {
                        InitWindow.MainPanel.Close_ATV(nDeviceIndex, nDevTunerIndex);
                    }
                    else
                    {
                        Microsoft.Win32.RegistryKey LastSourceKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                        int lastSource = LastSourceKey != null ? Convert.ToInt32(LastSourceKey.GetValue("LastSource", -1)) : -1;
                        switch (lastSource)
                        {
                            case 0:
                                InitWindow.MainPanel.Open_Antenna(nDeviceIndex, nDevTunerIndex);
                                break;
                            case 1:
                                InitWindow.MainPanel.Open_Cable(nDeviceIndex, nDevTunerIndex);
                                break;
                            case 2:
                                InitWindow.MainPanel.Open_Composite(nDeviceIndex, nDevTunerIndex);
                                break;
                            case 3:
                                InitWindow.MainPanel.Open_SVideo(nDeviceIndex, nDevTunerIndex);
                                break;
                            case 4:
                                InitWindow.MainPanel.Open_YPbPr(nDeviceIndex, nDevTunerIndex);
                                break;
                            case 10:
                                InitWindow.MainPanel.Open_SerialDigital(nDeviceIndex, nDevTunerIndex);
                                break;
                            case 11:
                                InitWindow.MainPanel.Open_YPbPr(nDeviceIndex, nDevTunerIndex);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Toggles the FM viewer on device 0, tuner 0. It needs an AnalogInfo entry whose FM flag
        /// is set.
        /// </summary>
        private static bool RC_firstRadio()
        {
            int nDeviceIndex = 0;
            int nDevTunerIndex = 0;
            if (InitWindow.MainPanel.DevInfo.TotalDeviceCount > nDeviceIndex)
            {
                // The count check comes first, and && short-circuits, so AnalogInfo[0] is only
                // read when it exists.
                if (InitWindow.MainPanel.DevInformation[nDeviceIndex].AnalogInfo.Count > nDevTunerIndex &&
                    InitWindow.MainPanel.DevInformation[nDeviceIndex].AnalogInfo[nDevTunerIndex].FM)
                {
                    if (InitWindow.MainPanel.DeviceNow[nDeviceIndex].FMForm[nDevTunerIndex] != null)
                    {
                        InitWindow.MainPanel.Close_FM(nDeviceIndex, nDevTunerIndex);
                    }
                    else
                    {
                        InitWindow.MainPanel.Open_FM(nDeviceIndex, nDevTunerIndex);
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Flips the TopMost state of the viewer that has focus. The Focus*ID fields are tested in
        /// a fixed order: analog, capture, FM, digital, ATSC, C, then S. The first one that is not
        /// -1 is the one used, so only one window changes per key press.
        /// </summary>
        private static bool RC_setTVTopmost()
        {
            // -1 for the device means no viewer has focus, and nothing happens.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    // The current TopMost value is read and its negation passed to SetTopMost. Any
                    // exception, such as an empty form slot, is logged through WriteErrorMessage
                    // and not rethrown.
                    try
                    {
                        bool bTopMost = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].TopMost;
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].SetTopMost(!bTopMost);
                    }
                    catch (Exception ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("SetTopMost error: " + ex.Message);
                    }
                }
                else if (InitWindow.MainPanel.FocusCaptureID != -1)
                {
                    // Capture viewers have their own form array, indexed by FocusCaptureID.
                    try
                    {
                        bool bTopMost = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].TopMost;
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].SetTopMost(!bTopMost);
                    }
                    catch (Exception ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("SetTopMost error: " + ex.Message);
                    }
                }
                else if (InitWindow.MainPanel.FocusFtunerID != -1)
                {
                    try
                    {
                        bool bTopMost = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].TopMost;
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].SetTopMost(!bTopMost);
                    }
                    catch (Exception ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("SetTopMost error: " + ex.Message);
                    }
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    try
                    {
                        bool bTopMost = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].TopMost;
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].SetTopMost(!bTopMost);
                    }
                    catch (Exception ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("SetTopMost error: " + ex.Message);
                    }
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    try
                    {
                        bool bTopMost = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].TopMost;
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].SetTopMost(!bTopMost);
                    }
                    catch (Exception ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("SetTopMost error: " + ex.Message);
                    }
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    try
                    {
                        bool bTopMost = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].TopMost;
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].SetTopMost(!bTopMost);
                    }
                    catch (Exception ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("SetTopMost error: " + ex.Message);
                    }
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    try
                    {
                        bool bTopMost = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].TopMost;
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].SetTopMost(!bTopMost);
                    }
                    catch (Exception ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("SetTopMost error: " + ex.Message);
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Starts WMV streaming. If a viewer has focus, the focused analog or digital form streams.
        /// If nothing has focus, the registry's StreamTVType chooses analog or digital tuner 0 on
        /// device 0, and that viewer is opened first when needed.
        /// </summary>
        private static bool RC_openTVRwithStream()
        {
            int nDeviceIndex = 0;
            int nDevTunerIndex = 0;
            // With a focused device, only the analog and digital focus IDs are checked. A focused
            // FM, capture or other viewer starts nothing.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].startStreamTVwithWMV();
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].startStreamTVwithWMV();
                }
            }
            else if (InitWindow.MainPanel.DevInfo.TotalDeviceCount > nDevTunerIndex)
            {
                // The default of 1 (digital) applies when the key is missing and when the
                // StreamTVType value is absent.
                int nStreamType = 1;
                Microsoft.Win32.RegistryKey streamKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (streamKey != null)
                {
                    nStreamType = Convert.ToInt32(streamKey.GetValue("StreamTVType", 1));
                }
                // 0 selects analog tuner 0, 1 selects digital tuner 0, and any other value streams
                // nothing.
                if (nStreamType == 0)
                {
                    if (InitWindow.MainPanel.DevInformation[nDeviceIndex].AnalogInfo.Count > nDevTunerIndex)
                    {
                        if (InitWindow.MainPanel.DeviceNow[nDeviceIndex].ATVForm[nDevTunerIndex] != null)
                        {
                            InitWindow.MainPanel.DeviceNow[nDeviceIndex].ATVForm[nDevTunerIndex].startStreamTVwithWMV();
                        }
                        else
                        {
                            // With no analog form open, Cable is opened and then the streaming
                            // call goes to the form that slot now holds.
                            InitWindow.MainPanel.Open_Cable(nDeviceIndex, nDevTunerIndex);
                            InitWindow.MainPanel.DeviceNow[nDeviceIndex].ATVForm[nDevTunerIndex].startStreamTVwithWMV();
                        }
                    }
                }
                else if (nStreamType == 1)
                {
                    // Both indices are 0 here, so this requires at least one DigitalInfo entry on
                    // device 0.
                    if (InitWindow.MainPanel.DevInformation[nDevTunerIndex].DigitalInfo.Count > nDevTunerIndex)
                    {
                        if (InitWindow.MainPanel.DeviceNow[nDeviceIndex].DTVForm[nDevTunerIndex] != null)
                        {
                            InitWindow.MainPanel.DeviceNow[nDeviceIndex].DTVForm[nDevTunerIndex].startStreamTVwithWMV();
                        }
                        else
                        {
                            // Open_Digital runs first so that DTVForm[0] is filled before
                            // streaming starts on it.
                            InitWindow.MainPanel.Open_Digital(nDeviceIndex, nDevTunerIndex);
                            InitWindow.MainPanel.DeviceNow[nDeviceIndex].DTVForm[nDevTunerIndex].startStreamTVwithWMV();
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Stops streaming on the focused viewer, switches it to the next input, then restarts
        /// streaming. For an analog viewer the cycle is Antenna → Cable → Composite → S-Video →
        /// YPbPr → DVB-S digital → Antenna, skipping inputs whose capability flag is off. A focused
        /// digital viewer switches to Antenna.
        /// </summary>
        private static bool RC_changeTVRwithStream()
        {
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    // The stream is stopped before the input changes, so the restart at the end
                    // begins on the new source.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].stopStreamTV();
                    // The form's mode flags are checked in order, and only the first true one
                    // decides the next input. Antenna always goes to Cable.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isAntennaMode)
                    {
                        InitWindow.MainPanel.Open_Cable(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                    }
                    else if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isCableMode)
                    {
                        // From Cable, the first input flagged on this tuner wins. For example,
                        // Composite off and SVideo on opens S-Video.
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
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo.Count > 0)
                        {
                            // The digital step runs only for DVBS or DVBS_2 hardware. If
                            // DigitalInfo has entries of another type, no input is opened and the
                            // Antenna fallback below is not reached.
                            if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusAtunerID].SourceType == (int)KWDigitalType.DVBS ||
                                InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusAtunerID].SourceType == (int)KWDigitalType.DVBS_2)
                            {
                                InitWindow.MainPanel.Open_Digital(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                            }
                        }
                        else
                        {
                            // Antenna is chosen only when the device has no digital entries at
                            // all.
                            InitWindow.MainPanel.Open_Antenna(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                        }
                    }
                    else if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isCompositeMode)
                    {
                        // Composite moves on to S-Video, then YPbPr, then digital, in that order
                        // of availability.
                        if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusAtunerID].SVideo)
                        {
                            InitWindow.MainPanel.Open_SVideo(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                        }
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusAtunerID].Ypbpr)
                        {
                            InitWindow.MainPanel.Open_YPbPr(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                        }
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo.Count > 0)
                        {
                            if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusAtunerID].SourceType == (int)KWDigitalType.DVBS ||
                                InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusAtunerID].SourceType == (int)KWDigitalType.DVBS_2)
                            {
                                InitWindow.MainPanel.Open_Digital(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                            }
                        }
                        else
                        {
                            InitWindow.MainPanel.Open_Antenna(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                        }
                    }
                    else if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isSVideoMode)
                    {
                        // S-Video moves on to YPbPr when the tuner has it.
                        if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusAtunerID].Ypbpr)
                        {
                            InitWindow.MainPanel.Open_YPbPr(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                        }
                        else if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo.Count > 0)
                        {
                            if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusAtunerID].SourceType == (int)KWDigitalType.DVBS ||
                                InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusAtunerID].SourceType == (int)KWDigitalType.DVBS_2)
                            {
                                InitWindow.MainPanel.Open_Digital(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                            }
                        }
                        else
                        {
                            InitWindow.MainPanel.Open_Antenna(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                        }
                    }
                    else if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isYPbPrMode)
                    {
                        // YPbPr is the last analog step, so it goes to digital, or to Antenna when
                        // DigitalInfo is empty.
                        if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo.Count > 0)
                        {
                            if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusAtunerID].SourceType == (int)KWDigitalType.DVBS ||
                                InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].DigitalInfo[InitWindow.MainPanel.FocusAtunerID].SourceType == (int)KWDigitalType.DVBS_2)
                            {
                                InitWindow.MainPanel.Open_Digital(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                            }
                        }
                        else
                        {
                            InitWindow.MainPanel.Open_Antenna(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusAtunerID);
                        }
                    }
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    // A focused digital viewer stops streaming, and Antenna is opened at the same
                    // index when an analog tuner exists there.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].stopStreamTV();
                    if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo.Count > InitWindow.MainPanel.FocusDtunerID)
                    {
                        // An empty TVTunerFilter means that index has no analog tuner, and nothing
                        // is opened.
                        if (InitWindow.MainPanel.DevInformation[InitWindow.MainPanel.FocusDeviceID].AnalogInfo[InitWindow.MainPanel.FocusDtunerID].TVTunerFilter != string.Empty)
                        {
                            InitWindow.MainPanel.Open_Antenna(InitWindow.MainPanel.FocusDeviceID, InitWindow.MainPanel.FocusDtunerID);
                        }
                    }
                }
                // The focus IDs are read again after the switch, so streaming restarts on
                // whichever form the focus fields point to now.
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].startStreamTVwithWMV();
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].startStreamTVwithWMV();
                }
            }
            // Always true; none of the Open_ or stream calls report a result here.
            return true;
        }
    }
}
