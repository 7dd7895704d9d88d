/*
 * Handles snapshot bursts, channel-table saving, channel stepping, and menu text, icons and
 * colours for the tuner form. SnapShot starts or cancels a burst. It takes the first shot through
 * DoSnapshot, and SnapShot_timer's ticks call DoSnapshot for the rest; the two share snapshotcount
 * and totalcount. ChannelUp and ChannelDown walk the cInfo array in a circle until SwitchChannel
 * accepts a channel. ResetLanguage and LoadImage pair an array of keys or file names with an array
 * of menu items by index, so each pair must keep the same length and order.
 */
using System.Collections.Generic;
using System.Resources;
using System.Windows;
using System.Windows.Forms;
using TalviVel.GC.DigitalType;

namespace VelneBex
{
    public partial class CTVForm : Form
    {
        /// <summary>
        /// Static, so one map is shared by every CTVForm instance. Both levels are
        /// SortedDictionary, so enumeration runs in ascending integer key order on each level.
        /// </summary>
        public static SortedDictionary<int, SortedDictionary<int, EPG_DATA>> EPGData = new SortedDictionary<int, SortedDictionary<int, EPG_DATA>>();
        /// <summary>
        /// Static like EPGData, with the same two integer key levels but a plain int value per
        /// inner entry.
        /// </summary>
        public static SortedDictionary<int, SortedDictionary<int, int>> EPGDataStatus = new SortedDictionary<int, SortedDictionary<int, int>>();

        //*************************************************************************
        public bool SnapShot(int Count, int Interval)
        {
            // A channel with audio and no video is a radio service: there is nothing to capture.
            if (cInfo.Length > 0 && ChannelNow != -1 && cInfo[ChannelNow].VideoPID == 0 && cInfo[ChannelNow].TotalAudioCount != 0)
                return false;
            // A stopped timer means no burst is running, so this call starts one. Otherwise the
            // call cancels the running burst.
            if (!SnapShot_timer.IsEnabled)
            {
                // SnapshotSettings receives Count and Interval by ref and may change both before
                // they are used below. Its result is the folder that DoSnapshot builds every file
                // path in.
                SnapFolder = ATVForm.SnapshotSettings(ref Count, ref Interval);
                // The fifth TimeSpan argument is milliseconds, so an Interval of 500 gives one
                // tick every half second.
                SnapShot_timer.Interval = new System.TimeSpan(0, 0, 0, 0, Interval);
                // snapshotcount is reset before the first shot so that DoSnapshot compares it
                // against this burst's totalcount only.
                totalcount = Count;
                snapshotcount = 0;
                // The first shot is taken at once; the timer takes the others.
                DoSnapshot();
                // With Count 1 the immediate shot is the whole burst, so the timer is not started.
                if (Count > 1)
                    SnapShot_timer.IsEnabled = true;
                // true means a burst was started; the radio and cancel paths both return false.
                return true;
            }
            // A second call while shots are still due stops them.
            SnapShot_timer.IsEnabled = false;
            ShowOSD(TalviVelUtility.Utility.GetLanuageString("SnapshotStop", "Snapshot Stop"));
            return false;
        }
        //*************************************************************************
        void SnapShot_timer_Tick(object sender, System.EventArgs e)
        {
            // Each tick takes one shot. DoSnapshot turns the timer off when the count is reached
            // or a shot fails.
            DoSnapshot();
        }
        //*************************************************************************
        public void DoSnapshot()
        {
            // When snapshots are switched off on the panel or no CTV is attached, nothing is
            // captured and the counter does not advance, so an enabled timer keeps ticking.
            if (InitWindow.MainPanel.isShowSnapshot && CTV != null)
            {
                // The shot counter keeps shots within the same second apart.
                string fTemp = SnapFolder + "\\" + System.DateTime.Now.ToString("yyyyMMdd_HHmmss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + "_" + snapshotcount.ToString();
                // A taken name gets _1 appended, and a second _1 if that is taken too, giving
                // names ending _2_1_1. After two appends no further check is made.
                if (System.IO.File.Exists(fTemp + ".bmp"))
                {
                    fTemp += "_1";
                    if (System.IO.File.Exists(fTemp + ".bmp"))
                        fTemp += "_1";
                }
                // The capture is written as a .bmp. Any nonzero return is treated as a failure and
                // reported with its code.
                int retval = CTV.snapshot(fTemp + ".bmp");
                if (retval != 0)
                {
                    // Channel preview mode hides only the on-screen message; the failure is still
                    // logged and the burst is stopped.
                    if (!isChannelPreviewMode)
                        ShowOSD(TalviVelUtility.Utility.GetLanuageString("SnapshotFail", "Snapshot fail"));
                    InitWindow.MainPanel.WriteErrorMessage("Snapshot fail : " + retval.ToString());
                    SnapShot_timer.IsEnabled = false;
                }
                else
                {
                    // The shutter sound is optional. A missing wav is skipped, and any playback
                    // exception is swallowed so the shot still counts as successful.
                    try
                    {
                        if (System.IO.File.Exists(InitWindow.UIFolder + "\\snapshot.wav"))
                            new System.Media.SoundPlayer(InitWindow.UIFolder + "\\snapshot.wav").Play();
                    }
                    catch
                    {
                    }
                    // Only successful shots are counted. In a burst of 5, snapshotcount runs 1 to
                    // 5 and the timer is switched off as it reaches totalcount.
                    snapshotcount++;
                    if (snapshotcount >= totalcount)
                        SnapShot_timer.IsEnabled = false;

                    // A burst shows its progress, such as "2/5 Snapshot OK"; a single shot shows
                    // only the OK text.
                    if (totalcount > 1)
                        ShowOSD(snapshotcount.ToString() + "/" + totalcount.ToString() + " " + TalviVelUtility.Utility.GetLanuageString("SnapshotOK", "Snapshot OK"));
                    else
                        ShowOSD(TalviVelUtility.Utility.GetLanuageString("SnapshotOK", "Snapshot OK"));
                    // ConvertFormat receives the path without its extension, and only after the
                    // .bmp has been written.
                    DTVForm.ConvertFormat(fTemp);
                }
            }
        }
        //*************************************************************************
        public void SaveSettingToFile()
        {
            // Writes the current channel's record into an existing channel table.
            try
            {
                // Only an existing DVBC.ini is updated, and only when a channel is selected;
                // cInfo[ChannelNow] is the one record passed. Exceptions from the write are
                // logged, not rethrown.
                if (System.IO.File.Exists(InitWindow.SettingFolder + "\\ChannelTable\\DVBC.ini") && ChannelNow != -1)
                    ChannelConfig.setRecord(InitWindow.SettingFolder, "\\ChannelTable\\DVBC.ini", false, cInfo[ChannelNow]);
            }
            catch (System.Exception e)
            {
                InitWindow.MainPanel.WriteErrorMessage("SaveSettingToFile error: " + e.Message);
            }
        }
        //*************************************************************************
        public void SaveAllSettingToFile()
        {
            // Writes the whole channel table.
            try
            {
                // Unlike SaveSettingToFile, this checks neither that the file exists nor that a
                // channel is selected, and it passes the whole cInfo array.
                ChannelConfig.setRecord(InitWindow.SettingFolder, "\\ChannelTable\\DVBC.ini", false, cInfo);
            }
            catch (System.Exception e)
            {
                InitWindow.MainPanel.WriteErrorMessage("SaveAllSettingToFile error: " + e.Message);
            }
        }
        //*************************************************************************
        public void ChannelUp()
        {
            // Stepping is refused while capturing or in TS mode.
            if (isCaptureMode || isTSMode)
                return;
            if (cInfo.Length > 0 && ChannelNow != -1)
            {
                // Steps forward with wraparound until a switch succeeds, at most one lap.
                int nextChannel = ChannelNow, oldChannel = ChannelNow;
                do
                {
                    // With 4 channels and index 2 selected, the loop tries 3, 0, 1 and finally 2
                    // itself. It stops at the first index SwitchChannel accepts, or after
                    // returning to 2.
                    nextChannel = (nextChannel + 1) % cInfo.Length;
                }
                while (!SwitchChannel(nextChannel) && nextChannel != oldChannel);
            }
        }
        //*************************************************************************
        public void ChannelDown()
        {
            // Same one-lap search as ChannelUp, walking backwards. From index 0 of 4 it tries 3,
            // 2, 1 and then 0 itself.
            if (cInfo.Length > 0 && ChannelNow != -1)
            {
                int nextChannel = ChannelNow, oldChannel = ChannelNow;
                do
                {
                    nextChannel--;
                    if (nextChannel < 0)
                        nextChannel = cInfo.Length - 1;
                }
                while (!SwitchChannel(nextChannel) && nextChannel != oldChannel);
            }
        }
        //*************************************************************************
        public void Key_Up(KeyEventArgs e)
        {
            // Passes a key release received from outside to the form's own KeyUp handler, with a
            // null sender.
            TVForm_KeyUp(null, e);
        }
        //*************************************************************************
        public void ResetLanguage()
        {
            // The three child windows relabel themselves before the menu items do.
            ControlForm.ResetLanguage();
            SizeForm.ResetLanguage();
            ChannelListWindow.ResetLanguage();

            // Row i is a language key plus the text passed alongside it to GetLanuageString, and
            // it labels items[i]. A new row must go in at the same position as its menu item.
            string[,] texts =
            {
                { "Snapshot", "Snapshot" }, { "ChannelPreview", "Channel Preview" }, { "Capture", "Capture" },
                { "TimeShifting", "Time Shifting" }, { "DisplayRatio", "DisplayRatio" }, { "AlwaysOnTop", "Always On Top" },
                { "PreviewWindow", "Preview Window" }, { "HidePanel", "Hide Panel" }, { "Teletext", "Teletext" },
                { "Subtitle", "Subtitle" }, { "ChannelList", "Channel List" }, { "SAP", "SAP" },
                { "VolumeUp", "Volume Up" }, { "VolumeDown", "Volume Down" }, { "Mute", "Mute" },
                { "ChannelRecall", "Recall Channel" }, { "Exit", "Exit" }, { "StopCapture", "Stop Capture" },
                { "MultiView", "MultiView" }, { "EPG", "EPG" }, { "Free", "Free" },
                { "FullScreen", "Full Screen" }, { "SizableScreen", "Sizable Screen" }, { "BorderlessScreen", "Borderless Screen" },
                { "LType", "L Type" }, { "CircleType", "CircleType" }, { "StartMV", "Start Multi-View" },
                { "StopMV", "Stop Multi-View" }, { "TVWall", "TV Wall" }, { "PIPMV", "P.I.P." },
                { "POPMV", "P.O.P." }, { "BaseOnSource", "Base On Source" }, { "ChannelUp", "Channel Up" },
                { "ChannelDown", "Channel Down" }, { "ChannelListType", "Channel List Type" }, { "Normal", "Normal" },
                { "MyFavorite", "My Favorite" }, { "Video", "Video" }, { "Radio", "Radio" },
                { "NotScramble", "Non-Scramble for All Channel" }, { "NotScrambleVideo", "Non-Scramble for Video Only" }, { "Addtomyfavorite", "Add to my favorite" },
                { "DigitalZoom", "Digital Zoom" }, { "OriginZoom", "Original" }, { "2x", "2X" },
                { "3x", "3X" }, { "4x", "4X" }, { "ApplyToAll", "Apply To All Channel" },
                { "StopChannelPreview", "Stop Channel Preview" }, { "Play", "Play" }, { "Pause", "Pause" },
                { "Backward", "Backward" }, { "Forward", "Forward" }, { "Stop", "Stop" },
                { "SwitchToPreview", "Switch To Preview" }, { "SwitchToGadget", "Switch To Gadget Mode" }, { "TransparentLevel", "Transparent Level" },
                { "Top", "Top" }, { "SwitchToNormal", "Switch To Normal Mode" }, { "Capture", "Capture" }
            };
            ToolStripMenuItem[] items =
            {
                msiSnapshot, msiChannelPreview, msiCapture,
                msiTimeShifting, msiRatio, msiTop,
                msiSize, msiHidePanel, msiTeletext,
                msiSubtitle, msiChannelList, msiSap,
                msiVolumeUp, msiVolumeDown, msiMute,
                msiChannelRecall, msiExit, msiStopCapture,
                msiMultiView, msiEPG, msiFree,
                msiFullScreen, msiSizableScreen, msiWindowScreen,
                msiLType, msiOType, msiStartMV,
                msiStopMV, msiStream, msiPIPMV,
                msiPOPMV, msiBaseOnSource, msiChannelUp,
                msiChannelDown, msiChannelListType, msiNormal,
                msiMyFavorite, msiVideo, msiRadio,
                msiNotScramble, msiNotScrambleVideo, msiAddtomyfavorite,
                msiDigitalZoom, msiOriginalZoom, msi2Zoom,
                msi3Zoom, msi4Zoom, msiApplytoAllChannel,
                msiStopChannelPreview, msiPlayTS, msiPauseTS,
                msiBackwardTS, msiForwardTS, msiStopTS,
                msiSwitchToPreview, msiGadgetMode, msiOpacity,
                msiTopmost, msiNormalMode, msiMVCapture
            };
            // The loop bound comes from items, so texts must have at least as many rows.
            for (int i = 0; i < items.Length; i++)
                items[i].Text = TalviVelUtility.Utility.GetLanuageString(texts[i, 0], texts[i, 1]);

            // Arabic, Hebrew and Farsi lay the menus and the child windows out right to left.
            string language = InitWindow.MainPanel.Language.ToLower();
            // The language name is lower-cased first, so "Arabic" and "ARABIC" both select
            // right-to-left.
            bool rtl = language == "arabic" || language == "hebrew" || language == "farsi";
            // The WinForms menus take a RightToLeft value, while the four child windows take a
            // System.Windows FlowDirection, so both are derived from the same flag.
            cmsMain.RightToLeft = rtl ? RightToLeft.Yes : RightToLeft.No;
            cmsGadget.RightToLeft = cmsMain.RightToLeft;
            System.Windows.FlowDirection flow = rtl ? System.Windows.FlowDirection.RightToLeft : System.Windows.FlowDirection.LeftToRight;
            ControlForm.FlowDirection = flow;
            SizeForm.FlowDirection = flow;
            EPGForm.FlowDirection = flow;
            ChannelListWindow.FlowDirection = flow;
        }
        //*************************************************************************
        public void LoadImage()
        {
            // The child windows load their own images before the menu icons are set.
            ControlForm.LoadImage();
            SizeForm.LoadImage();
            // The first missing or unreadable icon stops the rest; the error is logged.
            try
            {
                // Each name is a PNG under UIFolder\TVR for the item at the same index: msiMute
                // gets Audio.png and msiGadgetMode gets Gadget.png.
                string[] names =
                {
                    "Snapshot", "ChannelPreview", "Capture", "TimeShifting", "Ratio", "Top", "Size", "Multi-view",
                    "Teletext", "hide-panel", "Subtitle", "Channellist", "SAP", "VolumeUp", "VolumeDown", "Audio",
                    "epg", "channelrecall", "exit", "ChannelUp", "ChannelDown", "DigitalZoom", "ChannelListType",
                    "Addtomyfavorite", "Gadget"
                };
                ToolStripMenuItem[] items =
                {
                    msiSnapshot, msiChannelPreview, msiCapture, msiTimeShifting, msiRatio, msiTop, msiSize, msiMultiView,
                    msiTeletext, msiHidePanel, msiSubtitle, msiChannelList, msiSap, msiVolumeUp, msiVolumeDown, msiMute,
                    msiEPG, msiChannelRecall, msiExit, msiChannelUp, msiChannelDown, msiDigitalZoom, msiChannelListType,
                    msiAddtomyfavorite, msiGadgetMode
                };
                for (int i = 0; i < items.Length; i++)
                    items[i].Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + @"\TVR\" + names[i] + ".png");
                // The stop icon comes from the Playback folder instead. It is skipped too if an
                // earlier icon threw.
                msiStopCapture.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + @"\Playback\Stop.png");
            }
            catch (System.Exception err)
            {
                InitWindow.MainPanel.WriteErrorMessage("CTV LoadImage error: " + err.Message);
            }

            // OEM theming: every menu item takes the panel's popup colours; the OEM menu hides
            // digital zoom and the separators, and marks the current screen mode in red.
            if (InitWindow.MainPanel.isOEM)
            {
                // All six context menus are coloured, nested submenus included through
                // SetMenuColor.
                foreach (ContextMenuStrip cms in new ContextMenuStrip[] { cmsMain, cmsStopChannelPreview, cmsTimeShifting, cmsStopCapture, cmsGadget, cmsStopMultiView })
                    SetMenuColor(cms.Items);
                msiDigitalZoom.Visible = false;
                toolStripSeparator1.Visible = false;
                toolStripSeparator2.Visible = false;
                toolStripSeparator3.Visible = false;
                toolStripSeparator4.Visible = false;
                toolStripSeparator5.Visible = false;
                // A BorderWidth of 0 marks the window-screen entry red; any other width marks the
                // sizable entry red instead.
                msiWindowScreen.ForeColor = BorderWidth == 0 ? System.Drawing.Color.Red : System.Drawing.Color.Black;
                msiSizableScreen.ForeColor = BorderWidth == 0 ? System.Drawing.Color.Black : System.Drawing.Color.Red;
            }
        }

        /// <summary>
        /// Recurses into each menu item's drop-down, so every submenu level gets the panel's popup
        /// back colour and black text. Separators and other non-menu items are coloured but not
        /// descended into.
        /// </summary>
        private void SetMenuColor(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                item.BackColor = InitWindow.MainPanel.PopupMenuBackColor;
                item.ForeColor = System.Drawing.Color.Black;
                if (item is ToolStripMenuItem)
                    SetMenuColor(((ToolStripMenuItem)item).DropDownItems);
            }
        }

        /// <summary>
        /// Live is 0 and the other members follow in declaration order, 1 to 8, ending with
        /// MultiView.
        /// </summary>
        public enum eDVBCStatus
        {
            Live = 0,
            Capture,
            ChannelPreview,
            TimeShifting,
            Snapshot,
            Teletext,
            Subtitle,
            EPG,
            MultiView
        };
    }
}
