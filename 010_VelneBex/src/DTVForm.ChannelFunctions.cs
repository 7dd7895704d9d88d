/*
 * Filters, lists and steps through the channel records in dInfo, toggles audio track, teletext and
 * subtitles on the digitalTV driver, takes timed snapshots, saves channel records and refreshes
 * the UI language. The bCL* flags are read by both SetChannelList and CheckChannelType. ChannelNow
 * indexes dInfo in most methods, and driver calls report success with a return value of 0. A
 * snapshot series starts in SnapShot, which sets the count, interval and folder, takes the first
 * picture at once and enables SnapShot_timer for the rest. Each tick calls DoSnapshot, which stops
 * the timer at the count and hands the file to ConvertFormat. The Save methods write dInfo records
 * to ChannelTable\Digital.ini under the settings folder through ChannelConfig.
 */
using System;
using System.Windows.Forms;

namespace VelneBex
{
    public partial class DTVForm : Form
    {
        //*************************************************************************
        public void SetChannelList()
        {
            // The scramble column is only given width when both flags of the pair are set. With
            // only one flag set, every listed row has the same value, so the column is hidden at
            // width 0. The TV and favorite columns below follow the same rule.
            if (bCLScramble & bCLNotScramble)
                ChannelListWindow.gcScramble.Width = 25;
            else
                ChannelListWindow.gcScramble.Width = 0;

            if (bCLTV & bCLRadio)
                ChannelListWindow.gcTV.Width = 25;
            else
                ChannelListWindow.gcTV.Width = 0;

            if (bCLFavorite & bCLNotFavorite)
                ChannelListWindow.gcFavorite.Width = 25;
            else
                ChannelListWindow.gcFavorite.Width = 0;

            // The DiSEqC and frequency columns are hidden whatever the filter flags are.
            ChannelListWindow.gcDiseqc.Width = 0;

            ChannelListWindow.gcFreq.Width = 0;

            // The list view is emptied before it is refilled, so repeated calls rebuild it rather
            // than appending duplicate rows.
            ChannelListWindow.lvChannel.Items.Clear();

            // Each nested test passes a channel when the flag matching that channel's value is
            // set. With both flags of a pair true the test passes every channel, and with both
            // false it passes none. For example, with bCLScramble false and bCLNotScramble true,
            // only unscrambled channels get past the first test.
            for (int i = 0; i < dInfo.Length; i++)
            {
                if ((dInfo[i].IsScrambled && bCLScramble) || (!dInfo[i].IsScrambled && bCLNotScramble))
                {
                    if ((!dInfo[i].IsRadio && bCLTV) || (dInfo[i].IsRadio && bCLRadio))
                    {
                        if ((dInfo[i].BeFavorite && bCLFavorite) || (!dInfo[i].BeFavorite && bCLNotFavorite))
                        {
                            // The segment test only applies for CountryCode 81 and has no "both"
                            // case. bCLFullSegment true keeps only "full" rows, and false keeps
                            // only "1-seg" rows. There, any other CHDescript value is never listed.
                            if (InitWindow.MainPanel.CountryCode != (int)TalviVelUtility.TImportDLL.LANGUAGE_CODE.JP || (dInfo[i].CHDescript == "full" && bCLFullSegment) || (dInfo[i].CHDescript == "1-seg" && !bCLFullSegment))
                            {
                                // IndexNum is shown one-based, so the channel at dInfo[0] appears
                                // as 1. The row's IsRadio field receives the negation of the
                                // channel's IsRadio, so a TV channel carries true there.
                                ChannelListWindow.lvChannel.Items.Add(new PanelForm.ChannelListData { IndexNum = dInfo[i].IndexNum + 1, IsScrambled = dInfo[i].IsScrambled, IsRadio = !dInfo[i].IsRadio, BeFavorite = dInfo[i].BeFavorite, CHName = dInfo[i].CHName });
                            }
                        }
                    }
                }
            }
        }
        //*************************************************************************
        public bool CheckChannelType(int index)
        {
            // Applies the same filter as SetChannelList to a single index, written as paired
            // negations. Each pair returns false only when neither the "has it" branch nor the
            // "lacks it" branch holds. For example, a scrambled channel with bCLScramble false
            // passes the first inner test, and because it is scrambled the second also holds, so
            // the method returns false. The index is not range-checked.
            if (!dInfo[index].IsScrambled || !bCLScramble)
                if (dInfo[index].IsScrambled || !bCLNotScramble)
                    return false;
            
            if (dInfo[index].IsRadio || !bCLTV)
                if (!dInfo[index].IsRadio || !bCLRadio)
                    return false;

            if (!dInfo[index].BeFavorite || !bCLFavorite)
                if (dInfo[index].BeFavorite || !bCLNotFavorite)
                    return false;

            // Under the JP country code, "full" needs bCLFullSegment true and "1-seg" needs it
            // false. Any other CHDescript value is rejected, which matches the list built by
            // SetChannelList.
            if (InitWindow.MainPanel.CountryCode == (int)TalviVelUtility.TImportDLL.LANGUAGE_CODE.JP)
            {
                if (!(dInfo[index].CHDescript == "full") || !bCLFullSegment)
                    if (!(dInfo[index].CHDescript == "1-seg") || bCLFullSegment)
                        return false;
            }

            return true;
        }
        //*************************************************************************
        public void SetFullScreen()
        {
            // While a channel preview is running, this call only stops the preview and leaves the
            // window size and state untouched.
            if (isChannelPreviewMode)
            {
                StopChannelPreview();
                return;
            }

            // Gadget mode toggles between two fixed sizes, chosen by the current width. Any width
            // up to 240 grows to 360x270, and anything wider shrinks to 240x180.
            if (InitWindow.MainPanel.isGadgetMode)
            {
                if (Width <= 240)
                {
                    Width = 360;
                    Height = 270;
                }
                else
                {
                    Width = 240;
                    Height = 180;
                }
            }
            else
            {
                // From Normal the form goes borderless and maximized. From any other state,
                // Maximized or Minimized, it returns to Normal. The red colour on msiFullScreen
                // marks full screen as the active mode.
                if (WindowState == FormWindowState.Normal)
                {
                    HideBorders();
                    WindowState = FormWindowState.Maximized;
                    msiFullScreen.ForeColor = System.Drawing.Color.Red;
                    msiSizableScreen.Visible = false;
                    msiWindowScreen.Visible = false;
                    ShowPanel = false;
                }
                else
                {
                    // Topmost is cleared on the start form before the main panel's CheckTopMost is
                    // called and the window state changes.
                    InitWindow.StartForm.Topmost = false;
                    InitWindow.MainPanel.CheckTopMost();
                    WindowState = FormWindowState.Normal;
                    msiFullScreen.ForeColor = System.Drawing.Color.Black;
                    msiSizableScreen.Visible = true;
                    msiWindowScreen.Visible = true;
                    // Borders are restored only when the sizable-screen item is marked red. In
                    // borderless mode the window stays without borders after leaving full screen.
                    if (msiSizableScreen.ForeColor == System.Drawing.Color.Red)
                    {
                        ShowBorders();
                    }
                }
            }
        }
        //*************************************************************************
        //*************************************************************************
        public bool SetSAP()
        {
            // Works on the form found at DeviceNow[DeviceID].DTVForm[DtunerID], which may not be
            // this form. The error OSD at the failure branch is shown on that form, while the
            // success and "No SAP" messages are shown on this one.
            int tempAudioIndex = 0;
            // This reads ChannelNow through the DeviceNow table only when a tuner is selected.
            // Otherwise it stays -1 and the check below skips the rest.
            int tempChannelNow = (DtunerID != -1) ? InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].ChannelNow : -1;

            if ((DtunerID != -1) && (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].digitalTV != null) && (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].dInfo.Length > 0))
            {
                // Cycling needs more than one audio track. With one or none, only the "No SAP"
                // message is shown and false is returned.
                if (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].dInfo[tempChannelNow].TotalAudioCount > 1)
                {
                    // The search starts at the track after the current one. Tracks whose PID is 0
                    // are skipped, and the index wraps to 0 at TotalAudioCount. For example, with
                    // three tracks, current index 0 and PIDs 100, 0, 200, index 1 is skipped and
                    // index 2 is chosen.
                    tempAudioIndex = InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].dInfo[tempChannelNow].CurrentAudioIndex+1;
                    while (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].dInfo[tempChannelNow].AudioPID[tempAudioIndex] == 0)
                    {
                        tempAudioIndex++;
                        if (tempAudioIndex >= InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].dInfo[tempChannelNow].TotalAudioCount)
                            tempAudioIndex = 0;
                    }
                    // A fresh DVBTCHInfo is built holding only the chosen track, at position 0.
                    // The driver's setAudio receives that single AudioInfo, made from the track's
                    // type, PID and description.
                    TalviVel.GC.DigitalType.DVBTCHInfo newDvbTCh = new TalviVel.GC.DigitalType.DVBTCHInfo();
                    TalviVel.GC.DigitalType.AudioInfo NewAudioInfo = new TalviVel.GC.DigitalType.AudioInfo(System.Convert.ToInt32(InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].dInfo[tempChannelNow].AudioType[tempAudioIndex]), System.Convert.ToInt32(InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].dInfo[tempChannelNow].AudioPID[tempAudioIndex]), InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].dInfo[tempChannelNow].AudioDescript[tempAudioIndex]);
                    newDvbTCh.Audio.Clear();
                    newDvbTCh.Audio.Add(NewAudioInfo);
                    newDvbTCh.CurrentAudioIndex = 0;

                    int retval = InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].digitalTV.setAudio(newDvbTCh.Audio[0]);
                    if (retval != 0)
                    {
                        InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].ShowOSD(TalviVelUtility.Utility.GetLanuageString("SetAudioError", "Set audio error"));
                    }
                    else
                    {
                        // The new index is stored in the target form's record only after the
                        // driver accepts the track, so a failed setAudio leaves CurrentAudioIndex
                        // unchanged.
                        InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].dInfo[tempChannelNow].CurrentAudioIndex = tempAudioIndex;
                        ShowOSD(TalviVelUtility.Utility.GetLanuageString("Language", "Language") + " - " + (tempAudioIndex + 1).ToString());
                        InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].dInfo[tempChannelNow].CurrentAudioIndex = tempAudioIndex;
                        // SaveSettingToFile writes this form's dInfo[ChannelNow] record to
                        // Digital.ini.
                        SaveSettingToFile();
                        return true;
                    }
                }
                else
                {
                    ShowOSD(TalviVelUtility.Utility.GetLanuageString("NoSAP", "No SAP"));
                }
            }

            return false;
        }
        //*************************************************************************
        public bool SetTeletext()
        {
            // Nothing is done, and false is returned, unless a driver exists, a channel is
            // selected and the channel table is not empty.
            if ((digitalTV != null) && (ChannelNow != -1) && (dInfo.Length > 0))
            {
                if (isTeletextMode)
                {
                    // Country codes 30 and 98 draw teletext in a separate DTeletextForm fed by
                    // StartTeletext and StopTeletext. Every other code lets the driver render
                    // teletext through setTeletextStatus.
                    if ((InitWindow.MainPanel.CountryCode != 30) && (InitWindow.MainPanel.CountryCode != 98))
                    {
                        int retval = digitalTV.setTeletextStatus(false);
                        if (retval == 0)
                        {
                            UpdateDTVStatus(eDTVStatus.Teletext);
                            return true;
                        }
                    }
                    else
                    {
                        // The teletext form is disposed and cleared, so the next time teletext is
                        // turned on a new form is created. This branch falls through to return
                        // false even though teletext was stopped.
                        digitalTV.StopTeletext();
                        isTeletextModeEx = false;
                        if (teForm != null)
                        {
                            teForm.Dispose();
                            teForm = null;
                        }
                        UpdateDTVStatus(eDTVStatus.Teletext);
                    }
                }
                else
                {
                    // A TeletextPID of 0 means the channel carries no teletext service, so only an
                    // OSD message is shown.
                    if (dInfo[ChannelNow].TeletextPID == 0)
                    {
                        ShowOSD(TalviVelUtility.Utility.GetLanuageString("NoTeletext", "No Teletext"));
                    }
                    else
                    {
                        // Codes 30 and 98 follow the same steps and differ only in the bitmap file
                        // loaded into the teletext form. Both branches return false after
                        // starting.
                        if (InitWindow.MainPanel.CountryCode == 30)
                        {
                            digitalTV.SetTeletext(Convert.ToInt32(dInfo[ChannelNow].Frequency), Convert.ToInt32(dInfo[ChannelNow].TeletextPID));
                            digitalTV.StartTeletext();
                            isTeletextModeEx = true;

                            if (teForm == null)
                            {
                                teForm = new DTV.DTeletextForm();
                                // Setting the owner ties the teletext window to this form.
                                teForm.Owner = this;
                            }
                            teForm.LoadAsciiBMPfile("\\ascii.bmp");
                            teForm.Draw(Convert.ToInt32(dInfo[ChannelNow].Frequency), Convert.ToInt32(dInfo[ChannelNow].TeletextPID));
                            teForm.Show();

                            UpdateDTVStatus(eDTVStatus.Teletext);
                        }
                        else if (InitWindow.MainPanel.CountryCode == 98)
                        {
                            digitalTV.SetTeletext(Convert.ToInt32(dInfo[ChannelNow].Frequency), Convert.ToInt32(dInfo[ChannelNow].TeletextPID));
                            digitalTV.StartTeletext();
                            isTeletextModeEx = true;

                            if (teForm == null)
                            {
                                teForm = new DTV.DTeletextForm();
                                teForm.Owner = this;
                            }
                            teForm.LoadAsciiBMPfile("\\ArabicG0.bmp");
                            teForm.Draw(Convert.ToInt32(dInfo[ChannelNow].Frequency), Convert.ToInt32(dInfo[ChannelNow].TeletextPID));
                            teForm.Show();

                            UpdateDTVStatus(eDTVStatus.Teletext);
                        }
                        else
                        {
                            int retval = digitalTV.setTeletextStatus(true);
                            if (retval == 0)
                            {
                                // Under country code 61, selBlueKey is called on the driver once
                                // teletext is enabled.
                                if (InitWindow.MainPanel.CountryCode == 61)
                                    digitalTV.selBlueKey();
                                // The display mode comes from the TeletextMode registry value. If
                                // that value is missing, Convert.ToBoolean of null gives false.
                                Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                                if (regKey != null)
                                {
                                    bool TeletextMode = Convert.ToBoolean(regKey.GetValue("TeletextMode"));
                                    digitalTV.setTTDisplayMode(TeletextMode);
                                }
                                UpdateDTVStatus(eDTVStatus.Teletext);
                                return true;
                            }
                            else
                                ShowOSD(TalviVelUtility.Utility.GetLanuageString("SetTeletextFail", "Set Teletext fail"));
                        }
                    }
                }
            }
            return false;
        }
        //*************************************************************************
        public bool SetSubtitle()
        {
            // There are three schemes chosen by country code. Code 61 shows subtitles through a
            // teletext page, JP uses the ISDB-T subtitle calls, and every other code uses the
            // driver's subtitle tracks with cycling.
            if (digitalTV != null)
            {
                if (InitWindow.MainPanel.CountryCode == 61)
                {
                    if (isSubtitleMode == false)
                    {
                        // Turning subtitles on for code 61 enables teletext and then sets the
                        // current teletext page to 0x801.
                        int retval = digitalTV.setTeletextStatus(true);
                        if (retval == 0)
                        {
                            UpdateDTVStatus(eDTVStatus.Subtitle);
                            digitalTV.setTeletextCurPage(0x801);
                            return true;
                        }
                        else
                            ShowOSD(TalviVelUtility.Utility.GetLanuageString("NoSubtitle", "No Subtitle"));
                    }
                    else
                    {
                        // The return value of turning teletext off is not checked, and this path
                        // returns false.
                        int retval = digitalTV.setTeletextStatus(false);
                        UpdateDTVStatus(eDTVStatus.Subtitle);
                    }
                }
                else if (InitWindow.MainPanel.CountryCode == (int)TalviVelUtility.TImportDLL.LANGUAGE_CODE.JP)//ISDB-T
                {
                    // The state is read from isSubtitleMode into a local copy. This method does
                    // not change the field; only the value passed to the driver changes.
                    bool SubtitleStatus = isSubtitleMode;

                    if ((ChannelNow != -1) && (dInfo.Length > 0))
                    {
                        if (dInfo[ChannelNow].SubtitlePID == 0 )
                        {
                            ShowOSD(TalviVelUtility.Utility.GetLanuageString("NoSubtitle", "No Subtitle"));
                        }
                        else
                        {
                            if (SubtitleStatus == false)
                            {
                                SubtitleStatus = true;
                                int PID = (int)dInfo[ChannelNow].SubtitlePID;
                                // For a "full" channel, the subtitle PID is taken from the next
                                // dInfo entry. This expects the matching 1-seg service to follow
                                // its full-segment one directly. The last entry keeps its own PID.
                                if (dInfo[ChannelNow].CHDescript == "full" && ChannelNow + 1 < dInfo.Length)
                                    PID = (int)dInfo[ChannelNow + 1].SubtitlePID;
                                // The subtitle callback is registered only after the driver
                                // accepts the PID, and before subtitles are enabled. The result of
                                // enabling is not checked before true is returned.
                                int retval = digitalTV.setISDBTSubtitleID(PID);
                                if (retval == 0)
                                {
                                    digitalTV.regISDBT_SUBTITLECallback(ISDBT_SUBTITLE_Callback);
                                    retval = digitalTV.setISDBTSubtitleStatus(SubtitleStatus);
                                    UpdateDTVStatus(eDTVStatus.Subtitle);
                                    return true;
                                }
                                else
                                    ShowOSD(TalviVelUtility.Utility.GetLanuageString("SetSubtitleFail", "Set Subtitle Fail"));
                            }
                            else
                            {
                                SubtitleStatus = false;
                                int retval = digitalTV.setISDBTSubtitleStatus(SubtitleStatus);
                                if (retval == 0)
                                {
                                    UpdateDTVStatus(eDTVStatus.Subtitle);
                                    return true;
                                }
                                else
                                    ShowOSD(TalviVelUtility.Utility.GetLanuageString("SetSubtitleFail", "Set Subtitle Fail"));
                            }
                        }
                    }
                }
                else
                {
                    // A first call, with subtitles off, turns them on. Later calls cycle through
                    // the available tracks or turn subtitles off.
                    bool SubtitleStatus = isSubtitleMode;

                    if ((ChannelNow != -1) && (dInfo.Length > 0))
                    {
                        if (dInfo[ChannelNow].SubtitlePID == 0)
                        {
                            ShowOSD(TalviVelUtility.Utility.GetLanuageString("NoSubtitle", "No Subtitle"));
                        }
                        else
                        {
                            if (SubtitleStatus == false)
                            {
                                SubtitleStatus = true;
                                int retval = digitalTV.setSubtitleStatus(SubtitleStatus);
                                if (retval == 0)
                                {
                                    UpdateDTVStatus(eDTVStatus.Subtitle);
                                    return true;
                                }
                                else
                                    ShowOSD(TalviVelUtility.Utility.GetLanuageString("SetSubtitleFail", "Set Subtitle Fail"));
                            }
                            else
                            {
                                // With more than one track, each call moves the driver's index to
                                // the next track, modulo the count.
                                int SubtitleCount = 0;
                                digitalTV.getSubtitleCount(ref SubtitleCount);
                                if (SubtitleCount > 1)
                                {
                                    int SubtitleIndex = -1;
                                    digitalTV.getSubtitleIndex(ref SubtitleIndex);
                                    // Wrapping to 0 turns subtitles off instead of selecting track
                                    // 0. For example, with three tracks, index 1 becomes 2 and
                                    // "Subtitle 3" is shown, while index 2 becomes 0 and subtitles
                                    // turn off. If getSubtitleIndex leaves the value at -1, the
                                    // result is also 0.
                                    SubtitleIndex = (SubtitleIndex + 1) % SubtitleCount;
                                    if (SubtitleIndex == 0)
                                    {
                                        int retval = digitalTV.setSubtitleStatus(false);
                                        if (retval == 0)
                                        {
                                            UpdateDTVStatus(eDTVStatus.Subtitle);
                                            return true;
                                        }
                                        else
                                            ShowOSD(TalviVelUtility.Utility.GetLanuageString("SetSubtitleFail", "Set Subtitle Fail"));
                                    }
                                    else
                                    {
                                        int retval = digitalTV.setSubtitleIndex(SubtitleIndex);
                                        if (retval == 0)
                                        {
                                            ShowOSD(TalviVelUtility.Utility.GetLanuageString("Subtitle", "Subtitle") + " " + (SubtitleIndex + 1).ToString());
                                        }
                                    }
                                    // True is returned whether or not setSubtitleIndex succeeded.
                                    return true;
                                }
                                else
                                {
                                    // With one track or fewer, the second call simply turns
                                    // subtitles off.
                                    SubtitleStatus = false;
                                    int retval = digitalTV.setSubtitleStatus(SubtitleStatus);
                                    if (retval == 0)
                                    {
                                        UpdateDTVStatus(eDTVStatus.Subtitle);
                                        return true;
                                    }
                                    else
                                        ShowOSD(TalviVelUtility.Utility.GetLanuageString("SetSubtitleFail", "Set Subtitle Fail"));
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }
        //*************************************************************************
        public bool SnapShot(int Count, int Interval)
        {
            bool retval = false;
            // A channel with no video PID but with audio tracks cannot be captured, so the call
            // returns at once.
            if (dInfo.Length > 0 && ChannelNow!=-1 && dInfo[ChannelNow].VideoPID == 0 && dInfo[ChannelNow].TotalAudioCount != 0)
            {
                return false;
            }
            // While a series is running the timer is enabled, so a second call stops the series
            // instead of starting a new one.
            if (!SnapShot_timer.IsEnabled)
            {
                // A count or interval of 0 means the value is taken from the SnapShotCount or
                // SnapShotInterval registry value, defaulting to 1 and 1000 ms. Convert.ToInt16
                // throws OverflowException for stored values above 32767.
                if (Count == 0)
                {
                    Microsoft.Win32.RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (regkey != null)
                        Count = System.Convert.ToInt16(regkey.GetValue("SnapShotCount", 1));
                    else
                        Count = 1;
                }
                if (Interval == 0)
                {
                    Microsoft.Win32.RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (regkey != null)
                        Interval = System.Convert.ToInt16(regkey.GetValue("SnapShotInterval", 1000));
                    else
                        Interval = 1000;
                }
                Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (regKey != null)
                {
                    // PicturePath falls back to My Pictures when the value is missing. If the
                    // stored folder does not exist, My Pictures is used and written back to the
                    // registry.
                    SnapFolder = regKey.GetValue("PicturePath", System.Environment.GetFolderPath(Environment.SpecialFolder.MyPictures)).ToString();
                    if (System.IO.Directory.Exists(SnapFolder) == false)
                    {
                        SnapFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                        regKey.SetValue("PicturePath", System.Environment.GetFolderPath(Environment.SpecialFolder.MyPictures));
                    }
                }
                else
                    SnapFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);



                // Interval is read as milliseconds.
                SnapShot_timer.Interval = new TimeSpan(0, 0, 0, 0, Interval);
                totalcount = Count;
                snapshotcount = 0;
                // The first picture is taken immediately, so the timer is needed only for Count
                // above 1. For example, with Count 3 and Interval 1000, shot 1 is taken now, shots
                // 2 and 3 come on the next two ticks, and DoSnapshot then disables the timer.
                DoSnapshot();
                if (Count > 1)
                    SnapShot_timer.IsEnabled = true;
            }
            else
            {
                SnapShot_timer.IsEnabled = false;
                ShowOSD(TalviVelUtility.Utility.GetLanuageString("SnapshotStop", "Snapshot Stop"));
            }
            return retval;
        }
        //*************************************************************************
        void SnapShot_timer_Tick(object sender, EventArgs e)
        {
            DoSnapshot();
        }
        //*************************************************************************
        public void DoSnapshot()
        {
            // Nothing is captured unless the main panel's isShowSnapshot is set.
            if (InitWindow.MainPanel.isShowSnapshot)
            {
                DateTime dtTemp = new DateTime();
                dtTemp = System.DateTime.Now;
                // The name is the local time as yyyyMMdd_HHmmss followed by the shot counter, so
                // the first shot of a series ends in "_0". The fixed en-US culture keeps the date
                // part from following the user's regional calendar.
                string SnapFile = dtTemp.ToString("yyyyMMdd_HHmmss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + "_" + snapshotcount.ToString();
                string tempFolder = SnapFolder + "\\" + SnapFile;
                // If the name is already taken, "_1" is appended, and if that is taken too, a
                // second "_1" is appended. No further names are checked.
                if (System.IO.File.Exists(tempFolder + ".bmp"))
                {
                    tempFolder += "_1";
                    if (System.IO.File.Exists(tempFolder + ".bmp"))
                        tempFolder += "_1";
                }
                // The path is kept without its extension so that ConvertFormat can add ".bmp" and
                // the target extension itself.
                string fTemp = tempFolder;
                tempFolder += ".bmp";
                if (digitalTV != null)
                {
                    int retval = digitalTV.snapshot(tempFolder);
                    // A driver failure ends the whole series by disabling the timer. The OSD
                    // message is skipped in preview mode, but the error code is always logged.
                    if (retval != 0)
                    {
                        if (!isChannelPreviewMode)
                            ShowOSD(TalviVelUtility.Utility.GetLanuageString("SnapshotFail", "Snapshot fail"));
                        InitWindow.MainPanel.WriteErrorMessage("Snapshot fail : " + retval.ToString());
                        SnapShot_timer.IsEnabled = false;
                    }
                    else
                    {
                        // Errors from playing the shutter sound are swallowed, so a missing or
                        // unplayable sound file cannot abort the snapshot.
                        try
                        {
                            if (System.IO.File.Exists(InitWindow.UIFolder + "\\snapshot.wav"))
                            {
                                System.Media.SoundPlayer CameraSound = new System.Media.SoundPlayer();
                                CameraSound.SoundLocation = InitWindow.UIFolder + "\\snapshot.wav";
                                CameraSound.Play();
                            }
                        }
                        catch
                        {
                        }
                        // The counter advances only on a successful capture. The timer stops once
                        // it reaches totalcount.
                        snapshotcount++;
                        if (snapshotcount >= totalcount)
                            SnapShot_timer.IsEnabled = false;

                        if (totalcount > 1)
                            ShowOSD(snapshotcount.ToString() + "/" + totalcount.ToString() + " " + TalviVelUtility.Utility.GetLanuageString("SnapshotOK", "Snapshot OK"));
                        else
                            ShowOSD(TalviVelUtility.Utility.GetLanuageString("SnapshotOK", "Snapshot OK"));
                        // Conversion runs after the OSD message, on the ".bmp" file just written
                        // by the driver.
                        ConvertFormat(fTemp);
                    }
                }
            }
        }
        //*************************************************************************
        internal static void ConvertFormat(string Filename)
        {
                // Loads the driver's bitmap and re-saves it in the format chosen on the main
                // panel.
                System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(Filename + ".bmp");

                switch (InitWindow.MainPanel.SnapshotFormat)
                {
                    case PanelForm.ImageFormat.JPG:
                        // The bitmap is disposed before the ".bmp" file is deleted, because a
                        // Bitmap built from a file keeps that file locked while it exists. For BMP
                        // or an unknown format, the original file is left as it is.
                        bmp.Save(Filename + ".jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
                        bmp.Dispose();
                        System.IO.File.Delete(Filename + ".bmp");
                        break;
                    case PanelForm.ImageFormat.PNG:
                        bmp.Save(Filename + ".png", System.Drawing.Imaging.ImageFormat.Png);
                        bmp.Dispose();
                        System.IO.File.Delete(Filename + ".bmp");
                        break;
                    case PanelForm.ImageFormat.TIFF:
                        bmp.Save(Filename + ".tiff", System.Drawing.Imaging.ImageFormat.Tiff);
                        bmp.Dispose();
                        System.IO.File.Delete(Filename + ".bmp");
                        break;
                    case PanelForm.ImageFormat.BMP:
                    default:
                        break;
                }
        }
        //*************************************************************************
        public void SaveSettingToFile()
        {
            try
            {
                // Only updates an existing Digital.ini, writing the current channel's record.
                // Exceptions are logged rather than thrown.
                if (System.IO.File.Exists(InitWindow.SettingFolder + "\\ChannelTable\\Digital.ini") && ChannelNow != -1)
                {
                    ChannelConfig.setRecord(InitWindow.SettingFolder, "\\ChannelTable\\Digital.ini", false, dInfo[ChannelNow]);
                }
            }
            catch (Exception e)
            {
                InitWindow.MainPanel.WriteErrorMessage("SaveSettingToFile error: " + e.Message);
            }
        }
        //*************************************************************************
        public void SaveNewInfoToFile(int ChangeCH)
        {
            try
            {
                // Same as SaveSettingToFile, but for the record at ChangeCH. An index of -1 writes
                // nothing.
                if (System.IO.File.Exists(InitWindow.SettingFolder + "\\ChannelTable\\Digital.ini") && ChangeCH != -1)
                {
                    ChannelConfig.setRecord(InitWindow.SettingFolder, "\\ChannelTable\\Digital.ini", false, dInfo[ChangeCH]);
                }
            }
            catch (Exception e)
            {
                InitWindow.MainPanel.WriteErrorMessage("SaveNewInfoToFile error: " + e.Message);
            }
        }
        //*************************************************************************
        public void SaveAllSettingToFile()
        {
            try
            {
                // Writes the whole dInfo array only when Digital.ini does not exist yet, so it
                // creates the file but never overwrites it.
                if (!System.IO.File.Exists(InitWindow.SettingFolder + "\\ChannelTable\\Digital.ini"))
                {
                    ChannelConfig.setRecord(InitWindow.SettingFolder, "\\ChannelTable\\Digital.ini", false, dInfo);
                }
            }
            catch (Exception e)
            {
                InitWindow.MainPanel.WriteErrorMessage("SaveSettingToFile error: " + e.Message);
            }
        }
        //*************************************************************************
        public void ChannelUp()
        {
            // Channel up is ignored during capture or transport-stream mode.
            if (isCaptureMode || isTSMode)
            {
                return;
            }
            if (dInfo.Length > 0 && ChannelNow != -1)
            {
                int nextChannel = ChannelNow, oldChannel = ChannelNow;
                // Steps forward with wraparound until SwitchChannel succeeds. For example, with 5
                // channels and ChannelNow 4, the next try is 0. After a full lap it calls
                // SwitchChannel on the starting channel once more and then stops, whatever the
                // result.
                do
                {
                    nextChannel++;
                    nextChannel = nextChannel % dInfo.Length;
                }
                while (!SwitchChannel(nextChannel) && nextChannel != oldChannel);
            }
        }
        //*************************************************************************
        public void ChannelDown()
        {
            if (dInfo.Length > 0 && ChannelNow != -1)
            {
                // Mirrors ChannelUp going backwards. With 5 channels and ChannelNow 0, the first
                // try is 4.
                int nextChannel = ChannelNow, oldChannel = ChannelNow;
                do
                {
                    nextChannel--;
                    if (nextChannel < 0)
                    {
                        nextChannel = dInfo.Length - 1;
                    }
                }
                while (!SwitchChannel(nextChannel) && nextChannel != oldChannel);
            }
        }
        //*************************************************************************
        public void Key_Up(System.Windows.Forms.KeyEventArgs e)
        {
            // Passes the key event to the form's own KeyUp handler, with a null sender.
            this.TVForm_KeyUp(null,e);
        }
        //*************************************************************************
        public void ReloadChannelInfo()
        {
            // The array is sized from the channel count stored in the file and then filled by ref.
            // The old dInfo is replaced, so ChannelNow and the list view then refer to the new
            // array.
            int totalCount = ChannelConfig.getTotalChannelCount(InitWindow.SettingFolder, "\\ChannelTable\\Digital.ini");
            dInfo = new ChannelConfig.DVBTCHInfo[totalCount];
            ChannelConfig.getRecordbyFilename(InitWindow.SettingFolder, "\\ChannelTable\\Digital.ini", ref dInfo);
        }
        //*************************************************************************
        public void ResetLanguage()
        {
            // The child windows refresh their own texts first. Each menu text below is then looked
            // up by key, with the second argument as the fallback text.
            ControlForm.ResetLanguage();
            SizeForm.ResetLanguage();
            ChannelListWindow.ResetLanguage();
            if (teForm != null)
                teForm.ResetLanguage();

            msiSnapshot.Text = TalviVelUtility.Utility.GetLanuageString("Snapshot", "Snapshot");
            msiChannelPreview.Text = TalviVelUtility.Utility.GetLanuageString("ChannelPreview", "Channel Preview");
            msiCapture.Text = TalviVelUtility.Utility.GetLanuageString("Capture", "Capture");
            msiMVCapture.Text = TalviVelUtility.Utility.GetLanuageString("Capture", "Capture");
            msiTimeShifting.Text = TalviVelUtility.Utility.GetLanuageString("TimeShifting", "Time Shifting");
            msiRatio.Text = TalviVelUtility.Utility.GetLanuageString("DisplayRatio", "DisplayRatio");
            msiTop.Text = TalviVelUtility.Utility.GetLanuageString("AlwaysOnTop", "Always On Top");
            msiSize.Text = TalviVelUtility.Utility.GetLanuageString("PreviewWindow", "Preview Window");
            msiHidePanel.Text = TalviVelUtility.Utility.GetLanuageString("HidePanel", "Hide Panel");
            msiTeletext.Text = TalviVelUtility.Utility.GetLanuageString("Teletext", "Teletext");
            msiSubtitle.Text = TalviVelUtility.Utility.GetLanuageString("Subtitle", "Subtitle");
            msiChannelList.Text = TalviVelUtility.Utility.GetLanuageString("ChannelList", "Channel List");
            msiSap.Text = TalviVelUtility.Utility.GetLanuageString("SAP", "SAP");
            msiLRSap.Text = TalviVelUtility.Utility.GetLanuageString("LRSAP", "Multi Sound");
            msiVolumeUp.Text = TalviVelUtility.Utility.GetLanuageString("VolumeUp", "Volume Up");
            msiVolumeDown.Text = TalviVelUtility.Utility.GetLanuageString("VolumeDown", "Volume Down");
            msiMute.Text = TalviVelUtility.Utility.GetLanuageString("Mute", "Mute");
            msiChannelRecall.Text = TalviVelUtility.Utility.GetLanuageString("ChannelRecall", "Recall Channel");
            msiExit.Text = TalviVelUtility.Utility.GetLanuageString("Exit", "Exit");
            msiStopCapture.Text = TalviVelUtility.Utility.GetLanuageString("StopCapture", "Stop Capture");
            msiMultiView.Text = TalviVelUtility.Utility.GetLanuageString("MultiView", "MultiView");
            msiEPG.Text = TalviVelUtility.Utility.GetLanuageString("EPG", "EPG");
            msiFree.Text = TalviVelUtility.Utility.GetLanuageString("Free", "Free");
            msiFullScreen.Text = TalviVelUtility.Utility.GetLanuageString("FullScreen", "Full Screen");
            msiSizableScreen.Text = TalviVelUtility.Utility.GetLanuageString("SizableScreen", "Sizable Screen");
            msiWindowScreen.Text = TalviVelUtility.Utility.GetLanuageString("BorderlessScreen", "Borderless Screen");
            msiLType.Text = TalviVelUtility.Utility.GetLanuageString("LType", "L Type");
            msiOType.Text = TalviVelUtility.Utility.GetLanuageString("CircleType", "CircleType");
            msiStartMV.Text = TalviVelUtility.Utility.GetLanuageString("StartMV", "Start Multi-View");
            msiStopMV.Text = TalviVelUtility.Utility.GetLanuageString("StopMV", "Stop Multi-View");
            msiStream.Text = TalviVelUtility.Utility.GetLanuageString("TVWall", "TV Wall");
            msiPIPMV.Text = TalviVelUtility.Utility.GetLanuageString("PIPMV", "P.I.P.");
            msiPOPMV.Text = TalviVelUtility.Utility.GetLanuageString("POPMV", "P.O.P.");
            msiBaseOnSource.Text = TalviVelUtility.Utility.GetLanuageString("BaseOnSource", "Base On Source");
            msiChannelUp.Text = TalviVelUtility.Utility.GetLanuageString("ChannelUp", "Channel Up");
            msiChannelDown.Text = TalviVelUtility.Utility.GetLanuageString("ChannelDown", "Channel Down");
            msiChannelListType.Text = TalviVelUtility.Utility.GetLanuageString("ChannelListType", "Channel List Type");
            msiNormal.Text = TalviVelUtility.Utility.GetLanuageString("Normal", "Normal");
            msiMyFavorite.Text = TalviVelUtility.Utility.GetLanuageString("MyFavorite", "My Favorite");
            msiVideo.Text = TalviVelUtility.Utility.GetLanuageString("Video", "Video");
            msiRadio.Text = TalviVelUtility.Utility.GetLanuageString("Radio", "Radio");
            msiNotScramble.Text = TalviVelUtility.Utility.GetLanuageString("NotScramble", "Non-Scramble for All Channel");
            msiNotScrambleVideo.Text = TalviVelUtility.Utility.GetLanuageString("NotScrambleVideo", "Non-Scramble for Video Only");
            msiAddtomyfavorite.Text = TalviVelUtility.Utility.GetLanuageString("Addtomyfavorite", "Add to my favorite");
            msiDigitalZoom.Text = TalviVelUtility.Utility.GetLanuageString("DigitalZoom", "Digital Zoom");
            msiOriginalZoom.Text = TalviVelUtility.Utility.GetLanuageString("OriginZoom", "Original");
            msi2Zoom.Text = TalviVelUtility.Utility.GetLanuageString("2x", "2X");
            msi3Zoom.Text = TalviVelUtility.Utility.GetLanuageString("3x", "3X");
            msi4Zoom.Text = TalviVelUtility.Utility.GetLanuageString("4x", "4X");
            msiApplytoAllChannel.Text = TalviVelUtility.Utility.GetLanuageString("ApplyToAll", "Apply To All Channel");
            msiFree.Text = TalviVelUtility.Utility.GetLanuageString("Free", "Free");
            msiStopChannelPreview.Text = TalviVelUtility.Utility.GetLanuageString("StopChannelPreview", "Stop Channel Preview");
            msiPlayTS.Text = TalviVelUtility.Utility.GetLanuageString("Play", "Play");
            msiPauseTS.Text = TalviVelUtility.Utility.GetLanuageString("Pause", "Pause");
            msiBackwardTS.Text = TalviVelUtility.Utility.GetLanuageString("Backward", "Backward");
            msiForwardTS.Text = TalviVelUtility.Utility.GetLanuageString("Forward", "Forward");
            msiStopTS.Text = TalviVelUtility.Utility.GetLanuageString("Stop", "Stop");
            msiSwitchToPreview.Text = TalviVelUtility.Utility.GetLanuageString("SwitchToPreview", "Switch To Preview");
            msiGadgetMode.Text = TalviVelUtility.Utility.GetLanuageString("SwitchToGadget", "Switch To Gadget Mode");
            msiOpacity.Text = TalviVelUtility.Utility.GetLanuageString("TransparentLevel", "Transparent Level");
            msiTopmost.Text = TalviVelUtility.Utility.GetLanuageString("Top", "Top");
            msiNormalMode.Text = TalviVelUtility.Utility.GetLanuageString("SwitchToNormal", "Switch To Normal Mode");
            msiStreamMode.Text = TalviVelUtility.Utility.GetLanuageString("Stream", "Stream");
            msiStartTSStream.Text = TalviVelUtility.Utility.GetLanuageString("Stream(TS)", "Stream(TS)");
            msiWMVStream.Text = TalviVelUtility.Utility.GetLanuageString("Stream(WMV)", "Stream(WMV)");
            msiStopStream.Text = TalviVelUtility.Utility.GetLanuageString("StopStream", "Stop Stream");
            msiFullSegment.Text = TalviVelUtility.Utility.GetLanuageString("FullSeq", "FullSegment");
            msiOneSegment.Text = TalviVelUtility.Utility.GetLanuageString("1Seq", "OneSegment");
            // The language name is compared in lower case, so the match ignores case. For these
            // three languages, the WinForms context menus switch RightToLeft and the child windows
            // switch FlowDirection.
            if (InitWindow.MainPanel.Language.ToLower() == "arabic" || InitWindow.MainPanel.Language.ToLower() == "hebrew" || InitWindow.MainPanel.Language.ToLower() == "farsi")
            {
                this.cmsMain.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
                this.cmsGadget.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
                ControlForm.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                SizeForm.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                EPGForm.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                ChannelListWindow.FlowDirection = System.Windows.FlowDirection.RightToLeft;
            }
            else
            {
                this.cmsMain.RightToLeft = System.Windows.Forms.RightToLeft.No;
                this.cmsGadget.RightToLeft = System.Windows.Forms.RightToLeft.No;
                ControlForm.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                SizeForm.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                EPGForm.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                ChannelListWindow.FlowDirection = System.Windows.FlowDirection.LeftToRight;
            }
        }
    }
}
