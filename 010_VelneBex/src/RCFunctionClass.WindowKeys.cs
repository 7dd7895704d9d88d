/*
 * Handles key actions by routing each one to whichever form holds focus in the shared
 * InitWindow.MainPanel state. Most handlers read the same focus fields: a device ID that, when
 * set, picks one form through the first tuner or capture ID that is not -1, and a playback ID that
 * is used only when no device is focused. Forms come from per-device arrays in DeviceNow and from
 * the PbFile array, and the chosen form's own method does the work. RC_Min_Restore and RC_Sub_TV
 * instead walk every device and slot counted in DevInfo and DevInformation. Handlers return true,
 * except that RC_Sub_TV returns false when it finds nothing to open.
 */
using KW.TVSDK.DigitalTV;
using KW.TVSDK.AnalogTV;

namespace VelneBex
{
    internal partial class RCFunctionClass
    {
        //按到 Max_Restore
        //多畫面 全螢幕 與 還原 一鍵切換
        private static bool RC_Max_Restore()
        {
            // The device branch takes priority over playback, so a playback form at FocusPtunerID
            // is toggled only while FocusDeviceID is -1. Inside the device branch the IDs are
            // tested in a fixed order: ATVForm, CaptureTVForm, FMForm, DTVForm, ATSCForm, CTVForm,
            // STVForm. Only the first ID that is not -1 is used. Example: FocusDeviceID 1,
            // FocusAtunerID -1 and FocusCaptureID 0 toggle DeviceNow[1].CaptureTVForm[0], whatever
            // the later IDs hold.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    // Tuner forms are indexed without a null check, so a focus ID that is not -1
                    // must name a form that exists in that array.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].SetFullScreen();
                }
                else if (InitWindow.MainPanel.FocusCaptureID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].SetFullScreen();
                }
                else if (InitWindow.MainPanel.FocusFtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].SetFullScreen();
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].SetFullScreen();
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].SetFullScreen();
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].SetFullScreen();
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].SetFullScreen();
                }
            }
            else if (InitWindow.MainPanel.FocusPtunerID != -1)
            {
                // Playback slots, unlike tuner forms, are null-checked, so a focus ID left on an
                // empty PbFile slot does nothing.
                if (InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID] != null)
                {
                    InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID].SetFullScreen();
                }
            }
            // Returns true whether or not any form was changed, including when neither a device
            // nor a playback slot is focused.
            return true;
        }

        //按到 Power
        //關閉整合程式
        private static bool RC_Power()
        {
            // The main panel is closed before the WinForms application is told to exit, so the
            // panel's own close handling runs before the message loops are asked to end.
            InitWindow.MainPanel.Close();
            System.Windows.Forms.Application.Exit();
            // Application.Exit does not end the current call, so this line still runs and the
            // caller sees the usual true.
            return true;
        }
        //按到 DisplayRatio
        //切換影片顯示比例
        private static bool RC_DisplayRatio()
        {
            // This handler follows the same focus rules as RC_Max_Restore, but the chain has no
            // FMForm branch. With an FM ID focused and every later ID -1, nothing switches.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].SwitchRatio();
                }
                else if (InitWindow.MainPanel.FocusCaptureID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].SwitchRatio();
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].SwitchRatio();
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].SwitchRatio();
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].SwitchRatio();
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].SwitchRatio();
                }
            }
            else if (InitWindow.MainPanel.FocusPtunerID != -1)
            {
                if (InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID] != null)
                {
                    InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID].SwitchRatio();
                }
            }
            return true;
        }
        //按到 SAP
        //類比雙音功能
        private static bool RC_Sap()
        {
            // Only tuner forms take part. ATVForm calls SetSap, while the DTV, ATSC, CTV and STV
            // forms call SetSAP. CaptureTVForm, FMForm and playback slots have no branch, so
            // focusing one of them does nothing unless a later ID in the chain is also set.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].SetSap();
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].SetSAP();
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].SetSAP();
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].SetSAP();
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].SetSAP();
                }
            }
            // Returns true even when no form received the call.
            return true;
        }
        //按到 Forward
        //快轉功能
        private static bool RC_Forward()
        {
            // Tuner and capture forms seek only while their isTSMode is true; when it is false the
            // press does nothing. Playback forms have no such test and get Forward once their
            // PbFile slot is non-null. The device branch still takes priority over playback.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    // isTSMode and ForwardTS are read through the same indexed form, so the test
                    // and the call act on one object.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isTSMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ForwardTS();
                    }
                }
                else if (InitWindow.MainPanel.FocusCaptureID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].isTSMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].ForwardTS();
                    }
                }
                else if (InitWindow.MainPanel.FocusFtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].isTSMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].ForwardTS();
                    }
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].isTSMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ForwardTS();
                    }
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].isTSMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ForwardTS();
                    }
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].isTSMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ForwardTS();
                    }
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].isTSMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ForwardTS();
                    }
                }
            }
            else if (InitWindow.MainPanel.FocusPtunerID != -1)
            {
                if (InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID] != null)
                {
                    // Playback uses its own Forward method rather than ForwardTS.
                    InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID].Forward();
                }
            }
            return true;
        }
        //按到 Backward
        //倒轉功能
        private static bool RC_Backward()
        {
            // Step for step this mirrors RC_Forward: each tuner form must be in TS mode before
            // BackwardTS runs, and playback calls Backward without that test. Example:
            // FocusDeviceID -1 and FocusPtunerID 2 with PbFile[2] set give PbFile[2].Backward().
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isTSMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].BackwardTS();
                    }
                }
                else if (InitWindow.MainPanel.FocusCaptureID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].isTSMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].BackwardTS();
                    }
                }
                else if (InitWindow.MainPanel.FocusFtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].isTSMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].BackwardTS();
                    }
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].isTSMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].BackwardTS();
                    }
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].isTSMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].BackwardTS();
                    }
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].isTSMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].BackwardTS();
                    }
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].isTSMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].BackwardTS();
                    }
                }
            }
            else if (InitWindow.MainPanel.FocusPtunerID != -1)
            {
                if (InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID] != null)
                {
                    InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID].Backward();
                }
            }
            return true;
        }
        //按到 Min_Restore
        //一鍵最小化與顯示鍵
        private static bool RC_Min_Restore()
        {
            // StartForm's visibility is the single switch for the whole toggle. Visible takes the
            // hide branch, and any other value, Hidden or Collapsed, takes the show branch. In
            // both branches the child forms are handled before StartForm itself.
            if (InitWindow.StartForm.Visibility == System.Windows.Visibility.Visible)
            {
                // The device count comes from DevInfo.TotalDeviceCount, while per-device slot
                // counts come from DevInformation[a]. Both must describe the same devices that
                // DeviceNow holds, or the indexing runs past its arrays.
                for (int a = 0; a < InitWindow.MainPanel.DevInfo.TotalDeviceCount; a++)
                {
                    // Analog slot b is shared by ATVForm and FMForm. The else-if hides the FMForm
                    // only when no ATVForm sits at the same index, so an FMForm beside an open
                    // ATVForm is not touched here.
                    for (int b = 0; b < InitWindow.MainPanel.DevInformation[a].AnalogInfo.Count; b++)
                    {
                        if (InitWindow.MainPanel.DeviceNow[a].ATVForm[b] != null)
                        {
                            InitWindow.MainPanel.DeviceNow[a].ATVForm[b].Hide();
                        }
                        else if (InitWindow.MainPanel.DeviceNow[a].FMForm[b] != null)
                        {
                            InitWindow.MainPanel.DeviceNow[a].FMForm[b].Hide();
                        }
                    }
                    // Digital slot b is tried as DTVForm, ATSCForm, CTVForm, then STVForm, and
                    // only the first non-null one is hidden. This is the same four-form set that
                    // RC_Sub_TV tests to decide whether a slot is open.
                    for (int b = 0; b < InitWindow.MainPanel.DevInformation[a].DigitalInfo.Count; b++)
                    {
                        if (InitWindow.MainPanel.DeviceNow[a].DTVForm[b] != null)
                        {
                            InitWindow.MainPanel.DeviceNow[a].DTVForm[b].Hide();
                        }
                        else if (InitWindow.MainPanel.DeviceNow[a].ATSCForm[b] != null)
                        {
                            InitWindow.MainPanel.DeviceNow[a].ATSCForm[b].Hide();
                        }
                        else if (InitWindow.MainPanel.DeviceNow[a].CTVForm[b] != null)
                        {
                            InitWindow.MainPanel.DeviceNow[a].CTVForm[b].Hide();
                        }
                        else if (InitWindow.MainPanel.DeviceNow[a].STVForm[b] != null)
                        {
                            InitWindow.MainPanel.DeviceNow[a].STVForm[b].Hide();
                        }
                    }
                }
                // Playback forms are not tied to a device, so the whole PbFile array is walked by
                // its length and empty entries are skipped.
                for (int c = 0; c < InitWindow.MainPanel.PbFile.Length; c++)
                {
                    if (InitWindow.MainPanel.PbFile[c] != null)
                    {
                        InitWindow.MainPanel.PbFile[c].Hide();
                    }
                }
                // StartForm is hidden last, and this is what sends the next press into the show
                // branch.
                InitWindow.StartForm.Hide();
            }
            else
            {
                // The show branch repeats the same walk with Show and the same first-non-null
                // choice per slot. As long as no form opened or closed in between, a second press
                // re-shows the same forms the first press hid.
                for (int a = 0; a < InitWindow.MainPanel.DevInfo.TotalDeviceCount; a++)
                {
                    for (int b = 0; b < InitWindow.MainPanel.DevInformation[a].AnalogInfo.Count; b++)
                    {
                        if (InitWindow.MainPanel.DeviceNow[a].ATVForm[b] != null)
                        {
                            InitWindow.MainPanel.DeviceNow[a].ATVForm[b].Show();
                        }
                        else if (InitWindow.MainPanel.DeviceNow[a].FMForm[b] != null)
                        {
                            InitWindow.MainPanel.DeviceNow[a].FMForm[b].Show();
                        }
                    }
                    for (int b = 0; b < InitWindow.MainPanel.DevInformation[a].DigitalInfo.Count; b++)
                    {
                        if (InitWindow.MainPanel.DeviceNow[a].DTVForm[b] != null)
                        {
                            InitWindow.MainPanel.DeviceNow[a].DTVForm[b].Show();
                        }
                        else if (InitWindow.MainPanel.DeviceNow[a].ATSCForm[b] != null)
                        {
                            InitWindow.MainPanel.DeviceNow[a].ATSCForm[b].Show();
                        }
                        else if (InitWindow.MainPanel.DeviceNow[a].CTVForm[b] != null)
                        {
                            InitWindow.MainPanel.DeviceNow[a].CTVForm[b].Show();
                        }
                        else if (InitWindow.MainPanel.DeviceNow[a].STVForm[b] != null)
                        {
                            InitWindow.MainPanel.DeviceNow[a].STVForm[b].Show();
                        }
                    }
                }
                // Playback forms are re-shown from the same PbFile walk, independent of the device
                // loops above.
                for (int c = 0; c < InitWindow.MainPanel.PbFile.Length; c++)
                {
                    if (InitWindow.MainPanel.PbFile[c] != null)
                    {
                        InitWindow.MainPanel.PbFile[c].Show();
                    }
                }
                // Showing StartForm makes its Visibility Visible again, so the following press
                // hides everything.
                InitWindow.StartForm.Show();
            }
            return true;
        }
        //按到GotoBegin
        //倒轉至影片開始
        private static bool RC_Goto_Begin()
        {
            // Dispatch matches RC_Forward: tuner forms seek to their start only in TS mode, and
            // playback calls GotoBegin after its null check.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isTSMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].GotoBeginTS();
                    }
                }
                else if (InitWindow.MainPanel.FocusCaptureID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].isTSMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].GotoBeginTS();
                    }
                }
                else if (InitWindow.MainPanel.FocusFtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].isTSMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].GotoBeginTS();
                    }
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].isTSMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].GotoBeginTS();
                    }
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].isTSMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].GotoBeginTS();
                    }
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].isTSMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].GotoBeginTS();
                    }
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].isTSMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].GotoBeginTS();
                    }
                }
            }
            else if (InitWindow.MainPanel.FocusPtunerID != -1)
            {
                if (InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID] != null)
                {
                    InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID].GotoBegin();
                }
            }
            return true;
        }
        //按到GotoEnd
        //快轉至影片結束
        private static bool RC_Goto_End()
        {
            // Tuner forms use GoToEndTS, with a capital T in To, while playback uses GotoEnd. Both
            // are reached through the same focus order as the other seek handlers, and a tuner
            // form not in TS mode is left untouched.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isTSMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].GoToEndTS();
                    }
                }
                else if (InitWindow.MainPanel.FocusCaptureID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].isTSMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].GoToEndTS();
                    }
                }
                else if (InitWindow.MainPanel.FocusFtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].isTSMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].GoToEndTS();
                    }
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].isTSMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].GoToEndTS();
                    }
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].isTSMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].GoToEndTS();
                    }
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].isTSMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].GoToEndTS();
                    }
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].isTSMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].GoToEndTS();
                    }
                }
            }
            else if (InitWindow.MainPanel.FocusPtunerID != -1)
            {
                if (InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID] != null)
                {
                    InitWindow.MainPanel.PbFile[InitWindow.MainPanel.FocusPtunerID].GotoEnd();
                }
            }
            return true;
        }
        //按到Sub_TV
        //自動開啟尚未打開的數位或類比頻道
        //按順序觸發
        private static bool RC_Sub_TV()
        {
            // Devices are scanned in index order, and within each device every analog slot is
            // checked before any digital slot. One press therefore opens at most one tuner, and
            // the next press moves on to the next empty slot.
            for (int a = 0; a < InitWindow.MainPanel.DevInfo.TotalDeviceCount; a++)
            {
                for (int b = 0; b < InitWindow.MainPanel.DevInformation[a].AnalogInfo.Count; b++)
                {
                    // An analog slot counts as unopened by its ATVForm alone, so an FMForm at that
                    // index does not stop Open_Antenna from being called.
                    if (InitWindow.MainPanel.DeviceNow[a].ATVForm[b] == null)
                    {
                        InitWindow.MainPanel.Open_Antenna(a, b);
                        // Returning right after the first open is what makes repeated presses fill
                        // the slots one at a time.
                        return true;
                    }
                }
                for (int b = 0; b < InitWindow.MainPanel.DevInformation[a].DigitalInfo.Count; b++)
                {
                    // A digital slot counts as unopened only when its DTV, ATSC, cable and satellite
                    // forms are all null. The source type
                    // then decides which opener runs, so ATSC, satellite and cable tuners reach
                    // their own openers from this same test.
                    if (InitWindow.MainPanel.DeviceNow[a].DTVForm[b] == null && InitWindow.MainPanel.DeviceNow[a].ATSCForm[b] == null && InitWindow.MainPanel.DeviceNow[a].CTVForm[b] == null && InitWindow.MainPanel.DeviceNow[a].STVForm[b] == null)
                    {
                        // SRC_DVBT and SRC_ISDBT both go to Open_Digital, while SRC_DVBS, SRC_ATSC
                        // and SRC_DVBC each have their own opener. Worked case: device 0 with one
                        // analog slot whose ATVForm is set, and two digital slots where DTVForm[0]
                        // is set and slot 1 is all null with SourceType SRC_DVBC, calls
                        // Open_DVBC(0, 1).
                        if (InitWindow.MainPanel.DevInformation[a].DigitalInfo[b].SourceType == (int)eDTV_SourceType.SRC_DVBT || InitWindow.MainPanel.DevInformation[a].DigitalInfo[b].SourceType == (int)eDTV_SourceType.SRC_ISDBT)
                        {
                            InitWindow.MainPanel.Open_Digital(a, b);
                        }
                        else if (InitWindow.MainPanel.DevInformation[a].DigitalInfo[b].SourceType == (int)eDTV_SourceType.SRC_DVBS)
                        {
                            InitWindow.MainPanel.Open_DVBS(a, b);
                        }
                        else if (InitWindow.MainPanel.DevInformation[a].DigitalInfo[b].SourceType == (int)eDTV_SourceType.SRC_ATSC)
                        {
                            InitWindow.MainPanel.Open_ATSC(a, b);
                        }
                        else if (InitWindow.MainPanel.DevInformation[a].DigitalInfo[b].SourceType == (int)eDTV_SourceType.SRC_DVBC)
                        {
                            InitWindow.MainPanel.Open_DVBC(a, b);
                        }
                        // Returns true after any all-null digital slot, even when its SourceType
                        // matches none of the listed values and no opener runs. Such a slot ends
                        // the scan on every press, so empty slots after it are not reached.
                        return true;
                    }
                }
            }
            // False is returned only when every analog slot has an ATVForm and every digital slot
            // has one of its four forms. It is the one result that differs from the other
            // handlers' constant true.
            return false;
        }
    }
}
