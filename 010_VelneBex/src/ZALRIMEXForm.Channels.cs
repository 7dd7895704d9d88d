using System;
using System.Windows.Forms;
using ChannelConfig;

namespace VelneBex
{
    public partial class ZALRIMEXForm : Form
    {
        //*************************************************************************
        /// <summary>
        /// Rebuilds the channel list window from the filter flags. A flag column is shown only
        /// when both of its sides are on; the list holds exactly the channels CheckChannelType
        /// lets SwitchChannel tune.
        /// </summary>
        public void SetChannelList()
        {
            ChannelListWindow.gcScramble.Width = (bCLScramble && bCLNotScramble) ? 25 : 0;
            ChannelListWindow.gcTV.Width = (bCLTV && bCLRadio) ? 25 : 0;
            ChannelListWindow.gcFavorite.Width = (bCLFavorite && bCLNotFavorite) ? 25 : 0;
            ChannelListWindow.gcDiseqc.Width = 0;
            ChannelListWindow.gcFreq.Width = 0;

            ChannelListWindow.lvChannel.Items.Clear();
            for (int i = 0; i < tInfo.Length; i++)
            {
                if (CheckChannelType(i))
                {
                    // IndexNum is shown 1-based; the row's IsRadio flag is true for TV channels.
                    ChannelListWindow.lvChannel.Items.Add(new PanelForm.ChannelListData { IndexNum = tInfo[i].IndexNum + 1, IsScrambled = tInfo[i].IsScrambled, IsRadio = !tInfo[i].IsRadio, BeFavorite = tInfo[i].BeFavorite, CHName = tInfo[i].CHName });
                }
            }
        }
        //*************************************************************************
        /// <summary>
        /// True when the channel passes the scramble, TV/radio and favorite filters, and its
        /// source group (antenna = ATSC_VSB, cable = ATSC_QAM, as the scan stores it) is not
        /// switched off. A channel scanned without a source group passes the source filter.
        /// </summary>
        public bool CheckChannelType(int index)
        {
            if ((tInfo[index].IsScrambled && !bCLScramble) || (!tInfo[index].IsScrambled && !bCLNotScramble))
                return false;
            if ((!tInfo[index].IsRadio && !bCLTV) || (tInfo[index].IsRadio && !bCLRadio))
                return false;
            if ((tInfo[index].BeFavorite && !bCLFavorite) || (!tInfo[index].BeFavorite && !bCLNotFavorite))
                return false;
            if (((tInfo[index].CHGroup & group.ATSC_VSB) != 0 && !bCLAntenna) || ((tInfo[index].CHGroup & group.ATSC_QAM) != 0 && !bCLCable))
                return false;
            return true;
        }
        //*************************************************************************
        /// <summary>
        /// Does nothing in preview, capture or TS mode, or with an empty list. Each call restarts
        /// the hide timer.
        /// </summary>
        public void ShowCHList()
        {
            if (isChannelPreviewMode || isCaptureMode || isTSMode || tInfo.Length <= 0)
                return;
            if (!InitWindow.MainPanel.isOEM)
            {
                setCHList(ChannelNow);
                CHListForm.Left = (Left + BorderWidth) / InitWindow.MainPanel.DPI;
                CHListForm.Top = (Top + BorderWidth + 50) / InitWindow.MainPanel.DPI;
                CHListForm.Visibility = System.Windows.Visibility.Visible;
            }
            else if (ChannelListWindow.Top < -500)
            {
                // The list is docked left of the form; with no room there it takes the form's Left.
                double posX = Left / InitWindow.MainPanel.DPI - Convert.ToInt32(ChannelListWindow.Width);
                if (posX < 0)
                    posX = Left;
                ChannelListWindow.Left = posX;
                ChannelListWindow.Top = Top / InitWindow.MainPanel.DPI;
                ChannelListWindow.Height = Height / InitWindow.MainPanel.DPI;
                ChannelListWindow.Visibility = System.Windows.Visibility.Visible;
            }
            CHListTimer.Enabled = false;
            CHListTimer.Enabled = true;
        }
        //*************************************************************************
        /// <summary>
        /// Fills CHListForm around index (only for ChannelListType -1). With more than 11 channels
        /// the 11 slots wrap around the list with index in slot 6; otherwise every channel gets
        /// its own slot.
        /// </summary>
        public void setCHList(int index)
        {
            if (ChannelListType != -1)
                return;
            if (tInfo.Length > 11)
            {
                for (int slot = 0; slot < 11; slot++)
                {
                    int ch = ((index + slot - 5) % tInfo.Length + tInfo.Length) % tInfo.Length;
                    CHListForm.CHListLabel[slot].Content = tInfo[ch].CHNum + " " + tInfo[ch].CHName;
                    CHListForm.CHListLabel[slot].Foreground = System.Windows.Media.Brushes.Black;
                    CHListForm.lbIndex[slot] = ch;
                }
                CHListForm.SelectedChannel = index;
                CHListForm.canWheel = true;
            }
            else
            {
                CHListForm.canWheel = false;
                for (int i = 0; i < tInfo.Length; i++)
                {
                    CHListForm.CHListLabel[i].Content = tInfo[i].CHNum + " " + tInfo[i].CHName;
                    CHListForm.CHListLabel[i].Foreground = System.Windows.Media.Brushes.Black;
                    CHListForm.lbIndex[i] = tInfo[i].IndexNum;
                }
                CHListForm.Height = tInfo.Length * 25;
                CHListForm.SelectedChannel = ChannelNow;
            }
        }
        //*************************************************************************
        /// <summary>
        /// In channel preview this ends the preview. Gadget mode toggles 240x180 and 360x270;
        /// otherwise the form toggles between maximized without borders and normal.
        /// </summary>
        public void SetFullScreen()
        {
            if (isChannelPreviewMode)
            {
                StopChannelPreview();
                return;
            }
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
            else if (WindowState == FormWindowState.Normal)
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
                InitWindow.StartForm.Topmost = false;
                InitWindow.MainPanel.CheckTopMost();
                WindowState = FormWindowState.Normal;
                msiFullScreen.ForeColor = System.Drawing.Color.Black;
                msiSizableScreen.Visible = true;
                msiWindowScreen.Visible = true;
                // Only the sizable mode (marked red) gets its borders back.
                if (msiSizableScreen.ForeColor == System.Drawing.Color.Red)
                    ShowBorders();
            }
        }
        //*************************************************************************
        /// <summary>
        /// Steps to the current channel's next audio track and keeps the choice in the channel
        /// table. A failed setAudio leaves the stored index, so the next press tries it again.
        /// </summary>
        public bool SetSAP()
        {
            if (atsctv == null || ChannelNow < 0 || ChannelNow >= tInfo.Length)
                return false;
            if (tInfo[ChannelNow].TotalAudioCount <= 1)
            {
                ShowOSD(TalviVelUtility.Utility.GetLanuageString("NoSAP", "No SAP"));
                return false;
            }
            int next = (tInfo[ChannelNow].CurrentAudioIndex + 1) % tInfo[ChannelNow].TotalAudioCount;
            TalviVel.GC.ATSCType.AudioInfo audio = new TalviVel.GC.ATSCType.AudioInfo(Convert.ToInt32(tInfo[ChannelNow].AudioType[next]), Convert.ToInt32(tInfo[ChannelNow].AudioPID[next]), tInfo[ChannelNow].AudioDescript[next]);
            if (atsctv.setAudio(audio) != 0)
            {
                ShowOSD(TalviVelUtility.Utility.GetLanuageString("SetAudioError", "Set audio error"));
                return false;
            }
            tInfo[ChannelNow].CurrentAudioIndex = next;
            ShowOSD(TalviVelUtility.Utility.GetLanuageString("Language", "Language") + " - " + (next + 1).ToString());
            SaveSettingToFile();
            return true;
        }
        //*************************************************************************
        /// <summary>
        /// Turns the captions of the stream on or off; the status, icons and OSD follow only when
        /// the tuner accepts it.
        /// </summary>
        public bool SetCloseCaption()
        {
            if (atsctv != null && atsctv.setCloseCaptionStatus(!isCloseCaptionMode) == 0)
            {
                UpdateATSCStatus(eATSCStatus.CloseCaption);
                return true;
            }
            return false;
        }
        //*************************************************************************
        /// <summary>
        /// Count and Interval of 0 take the registry's SnapShotCount / SnapShotInterval. The
        /// first shot is taken at once and the timer takes the others; a call while shots are
        /// still due stops them.
        /// </summary>
        public bool SnapShot(int Count, int Interval)
        {
            // A channel with audio and no video is a radio service: there is nothing to capture.
            if (tInfo.Length > 0 && ChannelNow != -1 && tInfo[ChannelNow].VideoPID == 0 && tInfo[ChannelNow].TotalAudioCount != 0)
                return false;
            if (SnapShot_timer.IsEnabled)
            {
                SnapShot_timer.IsEnabled = false;
                ShowOSD(TalviVelUtility.Utility.GetLanuageString("SnapshotStop", "Snapshot Stop"));
                return false;
            }
            SnapFolder = ATVForm.SnapshotSettings(ref Count, ref Interval);
            SnapShot_timer.Interval = new TimeSpan(0, 0, 0, 0, Interval);
            totalcount = Count;
            snapshotcount = 0;
            DoSnapshot();
            if (Count > 1)
                SnapShot_timer.IsEnabled = true;
            return true;
        }
        //*************************************************************************
        void SnapShot_timer_Tick(object sender, EventArgs e)
        {
            DoSnapshot();
        }
        //*************************************************************************
        public void DoSnapshot()
        {
            if (!InitWindow.MainPanel.isShowSnapshot || atsctv == null)
                return;
            // The shot counter keeps shots within the same second apart.
            string fTemp = SnapFolder + "\\" + DateTime.Now.ToString("yyyyMMdd_HHmmss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + "_" + snapshotcount.ToString();
            if (System.IO.File.Exists(fTemp + ".bmp"))
            {
                fTemp += "_1";
                if (System.IO.File.Exists(fTemp + ".bmp"))
                    fTemp += "_1";
            }
            int retval = atsctv.snapshot(fTemp + ".bmp");
            if (retval != 0)
            {
                if (!isChannelPreviewMode)
                    ShowOSD(TalviVelUtility.Utility.GetLanuageString("SnapshotFail", "Snapshot fail"));
                InitWindow.MainPanel.WriteErrorMessage("Snapshot fail : " + retval.ToString());
                SnapShot_timer.IsEnabled = false;
                return;
            }
            try
            {
                if (System.IO.File.Exists(InitWindow.UIFolder + "\\snapshot.wav"))
                    new System.Media.SoundPlayer(InitWindow.UIFolder + "\\snapshot.wav").Play();
            }
            catch
            {
            }
            snapshotcount++;
            if (snapshotcount >= totalcount)
                SnapShot_timer.IsEnabled = false;
            if (totalcount > 1)
                ShowOSD(snapshotcount.ToString() + "/" + totalcount.ToString() + " " + TalviVelUtility.Utility.GetLanuageString("SnapshotOK", "Snapshot OK"));
            else
                ShowOSD(TalviVelUtility.Utility.GetLanuageString("SnapshotOK", "Snapshot OK"));
            DTVForm.ConvertFormat(fTemp);
        }
        //*************************************************************************
        /// <summary>Writes the current channel's record into the existing channel table.</summary>
        public void SaveSettingToFile()
        {
            try
            {
                if (System.IO.File.Exists(InitWindow.SettingFolder + "\\ChannelTable\\ATSC.ini") && ChannelNow != -1)
                    ChannelConfig.setRecord(InitWindow.SettingFolder, "\\ChannelTable\\ATSC.ini", false, tInfo[ChannelNow]);
            }
            catch (Exception e)
            {
                InitWindow.MainPanel.WriteErrorMessage("ATSC SaveSettingToFile error: " + e.Message);
            }
        }
        //*************************************************************************
        /// <summary>Writes the whole channel table (after a change applied to every channel).</summary>
        public void SaveAllSettingToFile()
        {
            try
            {
                ChannelConfig.setRecord(InitWindow.SettingFolder, "\\ChannelTable\\ATSC.ini", false, tInfo);
            }
            catch (Exception e)
            {
                InitWindow.MainPanel.WriteErrorMessage("ATSC SaveAllSettingToFile error: " + e.Message);
            }
        }
        //*************************************************************************
        /// <summary>
        /// Steps forward with wraparound until a switch succeeds, at most one lap. Not while
        /// capturing or time shifting.
        /// </summary>
        public void ChannelUp()
        {
            if (isCaptureMode || isTSMode)
                return;
            if (tInfo.Length > 0 && ChannelNow != -1)
            {
                int nextChannel = ChannelNow, oldChannel = ChannelNow;
                do
                {
                    nextChannel = (nextChannel + 1) % tInfo.Length;
                }
                while (!SwitchChannel(nextChannel) && nextChannel != oldChannel);
            }
        }
        //*************************************************************************
        public void ChannelDown()
        {
            if (tInfo.Length > 0 && ChannelNow != -1)
            {
                int nextChannel = ChannelNow, oldChannel = ChannelNow;
                do
                {
                    nextChannel--;
                    if (nextChannel < 0)
                        nextChannel = tInfo.Length - 1;
                }
                while (!SwitchChannel(nextChannel) && nextChannel != oldChannel);
            }
        }
        //*************************************************************************
        /// <summary>Keys from the remote control and the control bar take the form's key path.</summary>
        public void Key_Up(KeyEventArgs e)
        {
            TVForm_KeyUp(null, e);
        }
        //*************************************************************************
        public void ResetLanguage()
        {
            ControlForm.ResetLanguage();
            SizeForm.ResetLanguage();
            ChannelListWindow.ResetLanguage();

            string[,] texts =
            {
                { "Snapshot", "Snapshot" }, { "ChannelPreview", "Channel Preview" }, { "Capture", "Capture" },
                { "TimeShifting", "Time Shifting" }, { "DisplayRatio", "DisplayRatio" }, { "AlwaysOnTop", "Always On Top" },
                { "PreviewWindow", "Preview Window" }, { "HidePanel", "Hide Panel" }, { "ChannelList", "Channel List" },
                { "SAP", "SAP" }, { "CloseCaption", "Close Caption" }, { "VolumeUp", "Volume Up" },
                { "VolumeDown", "Volume Down" }, { "Mute", "Mute" }, { "ChannelRecall", "Recall Channel" },
                { "Exit", "Exit" }, { "StopCapture", "Stop Capture" }, { "MultiView", "MultiView" },
                { "EPG", "EPG" }, { "Free", "Free" }, { "FullScreen", "Full Screen" },
                { "SizableScreen", "Sizable Screen" }, { "BorderlessScreen", "Borderless Screen" }, { "LType", "L Type" },
                { "CircleType", "CircleType" }, { "StartMV", "Start Multi-View" }, { "StopMV", "Stop Multi-View" },
                { "TVWall", "TV Wall" }, { "PIPMV", "P.I.P." }, { "POPMV", "P.O.P." },
                { "BaseOnSource", "Base On Source" }, { "ChannelUp", "Channel Up" }, { "ChannelDown", "Channel Down" },
                { "ChannelListType", "Channel List Type" }, { "Normal", "Normal" }, { "MyFavorite", "My Favorite" },
                { "Video", "Video" }, { "Radio", "Radio" }, { "NotScramble", "Non-Scramble for All Channel" },
                { "NotScrambleVideo", "Non-Scramble for Video Only" }, { "Addtomyfavorite", "Add to my favorite" }, { "DigitalZoom", "Digital Zoom" },
                { "OriginZoom", "Original" }, { "2x", "2X" }, { "3x", "3X" },
                { "4x", "4X" }, { "ApplyToAll", "Apply To All Channel" }, { "StopChannelPreview", "Stop Channel Preview" },
                { "Play", "Play" }, { "Pause", "Pause" }, { "Backward", "Backward" },
                { "Forward", "Forward" }, { "Stop", "Stop" }, { "SwitchToPreview", "Switch To Preview" },
                { "SwitchToGadget", "Switch To Gadget Mode" }, { "TransparentLevel", "Transparent Level" }, { "Top", "Top" },
                { "SwitchToNormal", "Switch To Normal Mode" }, { "Capture", "Capture" }
            };
            ToolStripMenuItem[] items =
            {
                msiSnapshot, msiChannelPreview, msiCapture,
                msiTimeShifting, msiRatio, msiTop,
                msiSize, msiHidePanel, msiChannelList,
                msiSap, msiCloseCaption, msiVolumeUp,
                msiVolumeDown, msiMute, msiChannelRecall,
                msiExit, msiStopCapture, msiMultiView,
                msiEPG, msiFree, msiFullScreen,
                msiSizableScreen, msiWindowScreen, msiLType,
                msiOType, msiStartMV, msiStopMV,
                msiStream, msiPIPMV, msiPOPMV,
                msiBaseOnSource, msiChannelUp, msiChannelDown,
                msiChannelListType, msiNormal, msiMyFavorite,
                msiVideo, msiRadio, msiNotScramble,
                msiNotScrambleVideo, msiAddtomyfavorite, msiDigitalZoom,
                msiOriginalZoom, msi2Zoom, msi3Zoom,
                msi4Zoom, msiApplytoAllChannel, msiStopChannelPreview,
                msiPlayTS, msiPauseTS, msiBackwardTS,
                msiForwardTS, msiStopTS, msiSwitchToPreview,
                msiGadgetMode, msiOpacity, msiTopmost,
                msiNormalMode, msiMVCapture
            };
            for (int i = 0; i < items.Length; i++)
                items[i].Text = TalviVelUtility.Utility.GetLanuageString(texts[i, 0], texts[i, 1]);

            // Arabic, Hebrew and Farsi lay the menus and the child windows out right to left.
            string language = InitWindow.MainPanel.Language.ToLower();
            bool rtl = language == "arabic" || language == "hebrew" || language == "farsi";
            cmsMain.RightToLeft = rtl ? RightToLeft.Yes : RightToLeft.No;
            cmsGadget.RightToLeft = cmsMain.RightToLeft;
            System.Windows.FlowDirection flow = rtl ? System.Windows.FlowDirection.RightToLeft : System.Windows.FlowDirection.LeftToRight;
            ControlForm.FlowDirection = flow;
            SizeForm.FlowDirection = flow;
            EPGForm.FlowDirection = flow;
            ChannelListWindow.FlowDirection = flow;
        }
    }
}
