/*
 * Turns integer remote-control codes into actions on the viewer window that currently has focus.
 * RCFunctionCall is the entry point: a switch sends each known code to one private handler and
 * passes that handler's bool back, and any other code gives false. The handlers in this class read
 * focus state from InitWindow.MainPanel, where -1 means nothing is focused. When FocusDeviceID is
 * set, they check the per-kind focus IDs in a fixed order and act on the first matching form
 * inside DeviceNow[FocusDeviceID]. Every handler here except the volume pair returns false exactly
 * when no device is focused, while RCSetSize and RCSetPosition apply window geometry to that same
 * focused form.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Media;
using System.Windows.Forms.Integration;
using Microsoft.Win32;

namespace VelneBex
{
    internal partial class RCFunctionClass
    {
        /// <summary>
        /// Dispatches one remote-control code and returns the chosen handler's result, so callers
        /// get false both for an unknown code and for a known code whose handler could not act. For
        /// example, 4001 reaches RC_ChannelUp, which returns false while FocusDeviceID is -1 and
        /// true otherwise.
        /// </summary>
        public static bool RCFunctionCall(int msg)
        {
            // The codes are not contiguous: they fall into separate numeric groups (single and
            // double digits, 200s to 500s, 1000s to 4000s, 8000, 10000 to 10009, 35001 to 35005),
            // so a new code must not reuse a value already listed, because C# rejects duplicate
            // case labels.
            switch (msg)
            {
                case 3:
                    return RC_Max_Restore();
                case 5:
                    return RC_Min_Restore();
                case 8:
                    return RC_ChannelPreview();
                case 17:
                    return RC_Sub_TV();
                case 18:
                    return RC_Swap();
                case 22:
                    return RC_ShowOSD();
                case 24:
                    return RC_EPG();
                case 25:
                    return RC_Power();
                case 27:
                    return RC_DisplayRatio();
                case 30:
                    return RC_Theater_Mode();
                case 31:
                    return RC_Switch_Theater_Mode1();
                case 32:
                    return RC_Switch_Theater_Mode2();
                case 33:
                    return RC_Switch_Theater_Mode3();
                case 40:        //RC_SetTVTopmost
                    return RC_setTVTopmost();
                case 50:
                    return RC_Teletext();
                case 51:
                    return RC_Subtitle();
                case 60:
                    return RC_Close_TVR();
                /*for user-defined device*/
                case 70:        //RC_firstDTVR
                    return RC_firstDTVR();
                case 71:        //RC_secondDTVR
                    return RC_secondDTVR();
                case 72:        //RC_firstATVR
                    return RC_firstATVR();
                case 73:        //RC_secondATVR
                    return RC_secondATVR();
                case 74:        //RC_firstRadio
                    return RC_firstRadio();
                case 80:
                    return RC_openTVRwithStream();
                case 81:
                    return RC_changeTVRwithStream();
                case 207:
                    return RC_Source();
                case 303:       //SAP
                    return RC_Sap();
                // Channel stepping and the channel list sit in the 4000 group, apart from VK_BACK
                // at 4003, which lives in the same range but goes to a key handler instead.
                case 4001:      //CH_UP
                    return RC_ChannelUp();
                case 4002:      //CH_DOWN
                    return RC_ChannelDown();
                case 4000:      //CH_LIST
                    return RC_ChannelList();
                case 1000:      //PGM_TV_SNAPSHOT
                    return RC_Snapshot();
                case 2000:      //PGM_TV_TIME_SHIFTING
                    return RC_TimeShifting();
                case 1001:      //PGM_TV_CAPTURE
                    return RC_Capture();
                case 401:       //VOLUME_UP
                    return RC_VolumeUp();
                case 402:       //VOLUME_DOWN
                    return RC_VolumeDown();
                case 403:       //MUTE
                    return RC_Mute();
                // The digit keys map directly: code 10000 plus the digit, so 10007 is key 7 and
                // 10000 is key 0.
                case 10001:     //VK_1
                    return RC_KEY_1();
                case 10002:     //VK_2
                    return RC_KEY_2();
                case 10003:     //VK_3
                    return RC_KEY_3();
                case 10004:     //VK_4
                    return RC_KEY_4();
                case 10005:     //VK_5
                    return RC_KEY_5();
                case 10006:     //VK_6
                    return RC_KEY_6();
                case 10007:     //VK_7
                    return RC_KEY_7();
                case 10008:     //VK_8
                    return RC_KEY_8();
                case 10009:     //VK_9
                    return RC_KEY_9();
                case 10000:     //VK_0
                    return RC_KEY_0();
                case 35005:     //VK_ENTER
                    return RC_KEY_Enter();
                case 4003:      //VK_BACK
                    return RC_KEY_Backspace();
                case 1004:
                    return RC_Forward();
                case 1005:
                    return RC_Backward();
                case 1008:      //PGM_TV_GOTO_BEGINEND
                    return RC_Goto_Begin();
                case 1009:      //PGM_TV_GOTO_END
                    return RC_Goto_End();
                case 1002:      //PGM_TV_STOP
                    return RC_Stop();
                case 3000:      //PGM_TV_PLAY
                    return RC_Play();
                case 1003:      //PGM_TV_PAUSE
                    return RC_Pause();
                // The four arrow codes 35001 to 35004 run left, up, right, down in numeric order,
                // and 35005 is Enter.
                case 35002:
                    return RC_Key_Up();
                case 35004:
                    return RC_Key_Down();
                case 35001:
                    return RC_Key_Left();
                case 35003:
                    return RC_Key_Right();
                case 8000:      //OPEN_LAST_SOURCE
                    return RC_OpenLastSource();
                case 500:
                    return RC_SleepTimer();
                    
                // Any code without a case, for example 4, returns false at once and touches no
                // window or focus state.
                default:
                    return false;

            }


        }
        /// <summary>
        /// Sets the pixel size of the focused viewer form and returns false only when no device is
        /// focused; when a device is focused it returns true even if no per-kind focus ID is set
        /// and nothing was resized.
        /// </summary>
        public static bool RCSetSize(int width, int height)
        {
           // FocusDeviceID must be a valid index into DeviceNow whenever it is not -1, because
           // every branch below indexes with it directly.
           if (InitWindow.MainPanel.FocusDeviceID != -1)
           {
               // The per-kind IDs are checked in the order A, F, D, T, C, S and only the first one
               // that is not -1 is used, so if both FocusAtunerID and FocusDtunerID were set only
               // the ATVForm would change.
               if (InitWindow.MainPanel.FocusAtunerID != -1)
               {
                   // Width and Height are written as two separate property assignments, so the
                   // form briefly has the new width with its old height before the second line
                   // runs.
                   InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].Width = width;
                   InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].Height = height;
               }
               else if (InitWindow.MainPanel.FocusFtunerID != -1)
               {
                   InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Width = width;
                   InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Height = height;
               }
               else if (InitWindow.MainPanel.FocusDtunerID != -1)
               {
                   InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].Width = width;
                   InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].Height = height;
               }
               else if (InitWindow.MainPanel.FocusTtunerID != -1)
               {
                   InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].Width = width;
                   InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].Height = height;
               }
               else if (InitWindow.MainPanel.FocusCtunerID != -1)
               {
                   InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].Width = width;
                   InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].Height = height;
               }
               else if (InitWindow.MainPanel.FocusStunerID != -1)
               {
                   InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].Width = width;
                   InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].Height = height;
               }
           }
           else
           {
               return false;
           }
           // Reached after any of the branches or after none of them; the true result only says a
           // device was focused.
           return true;
        }
        /// <summary>
        /// Moves the focused viewer form by writing its Left and Top, and uses the same focus
        /// guard, kind order and return rule as RCSetSize.
        /// </summary>
        public static bool RCSetPosition(int Left, int Top)
        {
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                // Same priority as RCSetSize: the analog form wins over FM, digital, ATSC, C and S
                // forms whenever FocusAtunerID is set.
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    // Left and Top are assigned as given, so the caller supplies the final
                    // coordinates and nothing is clamped to the screen here.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].Left = Left;
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].Top = Top;
                }
                else if (InitWindow.MainPanel.FocusFtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Left = Left;
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Top = Top;
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].Left = Left;
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].Top = Top;
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].Left = Left;
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].Top = Top;
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].Left = Left;
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].Top = Top;
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].Left = Left;
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].Top = Top;
                }
            }
            else
            {
                return false;
            }
            // True whenever a device is focused, whether or not any branch moved a form.
            return true;
        }

        /// <summary>
        /// Steps the focused form one channel up by calling its ChannelUp, choosing the form in the
        /// order A, F, D, T, C, S, and returns false only when no device is focused.
        /// </summary>
        private static bool RC_ChannelUp()
        {
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                // Only one form is touched per call even if several focus IDs are set: the first
                // ID that is not -1 in this chain wins.
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelUp();
                }
                else if (InitWindow.MainPanel.FocusFtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].ChannelUp();
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelUp();
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelUp();
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelUp();
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelUp();
                }
            }
            else
            {
                return false;
            }
            // Returns true even if every per-kind ID is -1 and no ChannelUp call was made.
            return true;
        }
        /// <summary>
        /// Mirror of RC_ChannelUp that calls ChannelDown on the same form chosen in the same order,
        /// with the same return rule.
        /// </summary>
        private static bool RC_ChannelDown()
        {
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                // Keeping this order identical to RC_ChannelUp means an up press and a down press
                // always reach the same form.
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelDown();
                }
                else if (InitWindow.MainPanel.FocusFtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].ChannelDown();
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelDown();
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelDown();
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelDown();
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelDown();
                }
            }
            else
            {
                return false;
            }
            // True means a device was focused, not that a channel changed.
            return true;
        }
        /// <summary>
        /// Opens the channel list only for a focused digital form: it calls RC_CHList_Show on that
        /// form's CHListForm, and returns false only when no device is focused.
        /// </summary>
        private static bool RC_ChannelList()
        {
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                // The channel list is considered only when neither the analog nor the FM focus ID
                // is set, so with FocusAtunerID at 0 and FocusDtunerID at 1 nothing is shown.
                if (InitWindow.MainPanel.FocusAtunerID == -1 && InitWindow.MainPanel.FocusFtunerID == -1)
                {
                    // With A and F both -1, a set FocusDtunerID selects DTVForm[FocusDtunerID],
                    // whose CHListForm must already exist for the call to succeed.
                    if (InitWindow.MainPanel.FocusDtunerID != -1)
                    {
                        // The list is reached through the digital form's own CHListForm, so each
                        // digital form holds its own list window.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].CHListForm.RC_CHList_Show();
                    }
                    else if (InitWindow.MainPanel.FocusTtunerID == -1 && InitWindow.MainPanel.FocusCtunerID == -1 && InitWindow.MainPanel.FocusStunerID != -1)
                    {
                    }
                }

            }
            else
            {
                return false;
            }
            // Returns true once a device is focused, even when no list was shown.
            return true;

        }
        /// <summary>
        /// Takes one or more still snapshots from the focused form, using a count and interval read
        /// from the user's registry settings, and returns false only when no device is focused.
        /// </summary>
        private static bool RC_Snapshot()
        {
            // Defaults used when the registry key or either value is missing: one snapshot and an
            // interval of 1000.
            int SnapShotInterval = 1000;
            int SnapShotCount = 1;
            // Opens the subkey named by InitWindow.RegKey under HKEY_CURRENT_USER with write
            // access, and OpenSubKey returns null when that subkey does not exist.
            RegistryKey tvmapltmKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            // A null key keeps both defaults, so snapshots still work on a machine where the
            // settings were never saved.
            if (tvmapltmKey != null)
            {
                // GetValue returns the supplied default when a value name is absent, and
                // Convert.ToInt32 then turns the stored value into an int; a stored string that is
                // not a number makes Convert.ToInt32 throw, and that exception leaves this method.
                SnapShotInterval = Convert.ToInt32(tvmapltmKey.GetValue("SnapShotInterval", 1000));
                SnapShotCount = Convert.ToInt32(tvmapltmKey.GetValue("SnapShotCount", 1));
            }
            // The registry is read before this focus check, so the settings are loaded even on
            // calls that go on to return false.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                // Order here is A, Capture, D, T, C, S, which differs from the tuning handlers:
                // the capture form takes part and the FM form does not.
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    // Count comes first and interval second; with SnapShotCount 3 and
                    // SnapShotInterval 500 in the registry, the call is SnapShot(3, 500).
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].SnapShot(SnapShotCount, SnapShotInterval);
                }
                else if (InitWindow.MainPanel.FocusCaptureID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].SnapShot(SnapShotCount, SnapShotInterval);
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].SnapShot(SnapShotCount, SnapShotInterval);
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].SnapShot(SnapShotCount, SnapShotInterval);
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].SnapShot(SnapShotCount, SnapShotInterval);
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].SnapShot(SnapShotCount, SnapShotInterval);
                }
            }
            else
            {
                return false;
            }
            // True once a device is focused, whether or not a snapshot call was made.
            return true;

        }
        /// <summary>
        /// Toggles time shifting on the focused form: it starts time shifting while the form is in
        /// live mode and stops it otherwise, and returns false only when no device is focused.
        /// </summary>
        private static bool RC_TimeShifting()
        {
            // Forms are checked in the order A, D, T, C, S; FM and capture forms take no part in
            // time shifting.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    // isLiveMode decides the direction: true calls TimeShiftingFunction to begin,
                    // false calls StopTS to end the time-shift session.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isLiveMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].TimeShiftingFunction();
                    }
                    else
                    {
                        // StopTS gets the same form's isSaveTSFile flag, so each form's own
                        // setting decides what happens to the recorded time-shift data when it
                        // stops.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].StopTS(InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isSaveTSFile);
                    }
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    // Same toggle for the digital form: live mode starts time shifting, any other
                    // state stops it.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].isLiveMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].TimeShiftingFunction();
                    }
                    else
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].StopTS(InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].isSaveTSFile);
                    }
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].isLiveMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].TimeShiftingFunction();
                    }
                    else
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].StopTS(InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].isSaveTSFile);
                    }
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].isLiveMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].TimeShiftingFunction();
                    }
                    else
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].StopTS(InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].isSaveTSFile);
                    }
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].isLiveMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].TimeShiftingFunction();
                    }
                    else
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].StopTS(InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].isSaveTSFile);
                    }
                }
            }
            else
            {
                return false;
            }
            // True once a device is focused, even if no form matched.
            return true;
           
        }
        /// <summary>
        /// Runs ChannelPreview on the focused form, checked in the order A, D, T, C, S, and returns
        /// false only when no device is focused.
        /// </summary>
        private static bool RC_ChannelPreview()
        {
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                // FM and capture forms are not in this chain, so a focused FM or capture form gets
                // no preview call.
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelPreview();
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelPreview();
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelPreview();
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelPreview();
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelPreview();
                }
            }
            else
            {
                return false;
            }
            // True means only that a device was focused.
            return true;


        }
        /// <summary>
        /// Starts recording on the focused form, checked in the order A, Capture, F, D, T, C, S,
        /// and returns false only when no device is focused.
        /// </summary>
        private static bool RC_Capture()
        {
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    // Analog, capture and FM forms take a single argument, always 0 here.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].Recording(0);
                }
                else if (InitWindow.MainPanel.FocusCaptureID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].Recording(0);
                }
                else if (InitWindow.MainPanel.FocusFtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Recording(0);
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    // Digital, ATSC, C and S forms take the form's CaptureTS flag as the first
                    // argument; the if and else pass exactly that flag, so a form with CaptureTS
                    // true gets Recording(true, 0) and one with false gets Recording(false, 0).
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].CaptureTS)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].Recording(true, 0);
                    }
                    else
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].Recording(false, 0);
                    }
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].CaptureTS)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].Recording(true, 0);
                    }
                    else
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].Recording(false, 0);
                    }
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CaptureTS)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].Recording(true, 0);
                    }
                    else
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].Recording(false, 0);
                    }
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].CaptureTS)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].Recording(true, 0);
                    }
                    else
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].Recording(false, 0);
                    }
                }
            }
            else
            {
                return false;
            }
            // True once a device is focused, whether or not a Recording call was made.
            return true;
        }
        /// <summary>
        /// Raises the volume on the focused form by calling VolumeChange(true), or on the focused
        /// playback file when no device is focused, and always returns true.
        /// </summary>
        private static bool RC_VolumeUp()
        {
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                // Forms are checked in the order A, Capture, F, D, T, C, S, the widest chain in
                // this class.
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].VolumeChange(true);
                }
                else if (InitWindow.MainPanel.FocusCaptureID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].VolumeChange(true);
                }
                else if (InitWindow.MainPanel.FocusFtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].VolumeChange(true);
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].VolumeChange(true);
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].VolumeChange(true);
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].VolumeChange(true);
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].VolumeChange(true);
                }
            }
            else if (InitWindow.MainPanel.FocusPtunerID != -1)
            {
                // Runs only when FocusDeviceID is -1: a set FocusPtunerID selects an entry in
                // PbFile, and a null entry is skipped so the call quietly does nothing.
                if (InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID] != null)
                {
                    InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID].VolumeChange(true);
                }
            }
            // Always true, even when neither a device nor a playback file was focused and nothing
            // changed.
            return true;
        }
        /// <summary>
        /// Mirror of RC_VolumeUp that passes false to VolumeChange to lower the volume, with the
        /// same form order and playback fallback.
        /// </summary>
        private static bool RC_VolumeDown()
        {
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                // The same chain as RC_VolumeUp keeps up and down presses on one form.
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].VolumeChange(false);
                }
                else if (InitWindow.MainPanel.FocusCaptureID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].VolumeChange(false);
                }
                else if (InitWindow.MainPanel.FocusFtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].VolumeChange(false);
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].VolumeChange(false);
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].VolumeChange(false);
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].VolumeChange(false);
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].VolumeChange(false);
                }
            }
            else if (InitWindow.MainPanel.FocusPtunerID != -1)
            {
                // Playback fallback: the PbFile entry must be non-null before VolumeChange(false)
                // is called.
                if (InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID] != null)
                {

                    InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID].VolumeChange(false);
                }
            }
            // Always true, so a caller cannot tell from the result whether any volume changed.
            return true;
        }
    }
}
