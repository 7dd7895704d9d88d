/*
 * Handles the analog TV window's context-menu actions, time-shift playback, mouse handling over
 * the video area, audio and volume, and its periodic timers. Time shifting starts a capture file,
 * waits for it to grow, then opens a preview in plTimeShifting. SetTSStatus and SwitchTSandLive
 * then swap panel visibility, the tuner and time-shift mute states, and the control-bar panels.
 * Many methods share this form's mode flags (isTSMode, isMuteMode, isTSMuteMode, isTSPlay,
 * isChannelPreviewMode) with the rest of the class. They also write shared state on
 * InitWindow.MainPanel, such as the focus IDs. Overlay windows are hidden by moving them to Top =
 * -1000 rather than closing them.
 */
namespace VelneBex
{
    using DeviceInfo;
    using KW.TVSDK.AnalogTV;
    using TalviVelUtility;
    using Microsoft.Win32;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Threading;
    using System.Windows;
    using System.Windows.Forms;
    using VelneBex.ATV;
    using ChannelConfig;
    using System.Windows.Media.Imaging;
    public partial class ATVForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Stores the display name of the chosen preset under "ACaptureFormat" in the user registry
        /// key, sets the matching format, bitrate and resolution fields, then calls Recording(0).
        /// If the key cannot be opened, nothing changes, including the in-memory fields. The three
        /// sibling handlers below follow the same pattern with their own preset values.
        /// </summary>
        private void msiiPadHigh43_Click(object sender, EventArgs e)
        {
            RegistryKey KeyKW = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (KeyKW != null)
            {
                KeyKW.SetValue("ACaptureFormat", TalviVelUtility.Utility.GetLanuageString("H264_iPad_HIGH", "Apple TV/iPad[High 4:3]"));
                this.CaptureFormat = PanelForm.CaptureFormatList.H264_iPad_HIGH;
                this.CaptureBitrate = 1024;
                this.CaptureResolution = PanelForm.eResolution.Resolution_640x480;
                this.Recording(0);

            }
        }

        private void msiiPadHigh169_Click(object sender, EventArgs e)
        {
            RegistryKey KeyKW = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (KeyKW != null)
            {
                KeyKW.SetValue("ACaptureFormat", TalviVelUtility.Utility.GetLanuageString("H264_iPad_HIGH_169", "Apple TV/iPad[High 16:9]"));
                this.CaptureFormat = PanelForm.CaptureFormatList.H264_iPad_HIGH_169;
                this.CaptureBitrate = 768;
                this.CaptureResolution = PanelForm.eResolution.Resolution_640x368;
                this.Recording(0);

            }

        }

        private void msiiPhoneLow43_Click(object sender, EventArgs e)
        {
            RegistryKey KeyKW = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (KeyKW != null)
            {
                KeyKW.SetValue("ACaptureFormat", TalviVelUtility.Utility.GetLanuageString("H264_iPhone_LOW", "iPod touch/iPhone[Low 4:3]"));
                this.CaptureFormat = PanelForm.CaptureFormatList.H264_iPhone_LOW;
                this.CaptureBitrate = 384;
                this.CaptureResolution = PanelForm.eResolution.Resolution_480x368;
                this.Recording(0);

            }

        }

        private void msiiPhoneLow169_Click(object sender, EventArgs e)
        {
            RegistryKey KeyKW = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (KeyKW != null)
            {
                KeyKW.SetValue("ACaptureFormat", TalviVelUtility.Utility.GetLanuageString("H264_iPhone_LOW_169", "iPod touch/iPhone[Low 16:9]"));
                this.CaptureFormat = PanelForm.CaptureFormatList.H264_iPhone_LOW_169;
                this.CaptureBitrate = 384;
                this.CaptureResolution = PanelForm.eResolution.Resolution_480x272;
                this.Recording(0);

            }


        }

        private void msiStream_Click(object sender, EventArgs e)
        {
            
        }




        /// <summary>
        /// TimeShiftingFunction clears the top panel's context menu before it starts. On failure
        /// the main menu is put back, unless the bar is hidden. On success SetTSStatus(false) runs
        /// again, although TimeShiftingFunction already called it on its own success path.
        /// </summary>
        private void msiTimeShifting_Click(object sender, EventArgs e)
        {
            if (this.TimeShiftingFunction())
            {
                SetTSStatus(false);
            }
            else
            {
                if (InitWindow.MainPanel.isHideBar == false)
                    this.TopPanel.ContextMenuStrip = this.cmsMain;
            }
        }

        /// <summary>
        /// Switches the whole window between live and time-shift presentation. Live shows plTV,
        /// mutes the time-shift stream and unmutes the tuner. Time shift does the reverse.
        /// isMuteMode is set to mirror the tuner mute, and the time-shift timer on the control form
        /// is enabled only in time-shift mode.
        /// </summary>
        public void SetTSStatus(bool LiveNow)
        {
            if (LiveNow)//Livenow
            {
                plTimeShifting.Visible = false;
                plTV.Visible = true;
                // ShowMessage is cleared while the two mute states are set and restored right
                // after.
                ShowMessage = false;
                analogTV.setTSMute(true);
                analogTV.setMute(false);
                isMuteMode = false;
                ShowMessage = true;

                ControlForm.dpFunction.Visibility = System.Windows.Visibility.Visible;
                ControlForm.dpTSFunction.Visibility = System.Windows.Visibility.Hidden;
                ControlForm.dpTTFunction.Visibility = System.Windows.Visibility.Hidden;
                ControlForm.tmTimeShifting.IsEnabled = false;

                // The status update comes last, after the panels and audio are already in their
                // live state.
                UpdateATVStatus(eATVStatus.Live);
            }
            else//Time shifting
            {
                plTimeShifting.Visible = true;
                plTV.Visible = false;
                ShowMessage = false;
                analogTV.setTSMute(false);
                analogTV.setMute(true);
                isMuteMode = true;
                ShowMessage = true;

                ControlForm.dpFunction.Visibility = System.Windows.Visibility.Hidden;
                ControlForm.dpTSFunction.Visibility = System.Windows.Visibility.Visible;
                ControlForm.dpTTFunction.Visibility = System.Windows.Visibility.Hidden;
                ControlForm.tmTimeShifting.IsEnabled = true;

                UpdateATVStatus(eATVStatus.TimeShifting);

            }
        }

        private void msiPlayTS_Click(object sender, EventArgs e)
        {
            PlayTS();
        }
        private void msiPauseTS_Click(object sender, EventArgs e)
        {
            PauseTS();
        }

        private void msiForwardTS_Click(object sender, EventArgs e)
        {
            ForwardTS();
        }
        private void msiBackwardTS_Click(object sender, EventArgs e)
        {
            BackwardTS();
        }
        /// <summary>
        /// StopTS already calls SetTSStatus(true) when it succeeds, so the live view is applied
        /// twice. Nothing happens when the form is not in time-shift mode.
        /// </summary>
        private void msiStopTS_Click(object sender, EventArgs e)
        {
            if (StopTS(isSaveTSFile))
            {
                SetTSStatus(true);
            }
        }
        /// <summary>
        /// The menu item's ForeColor is the only record of which view is showing. Black means the
        /// time-shift view, so a click switches to live, and red means live.
        /// </summary>
        private void msiSwitchToPreview_Click(object sender, EventArgs e)
        {
            if (msiSwitchToPreview.ForeColor == System.Drawing.Color.Black)
            {
                SwitchTSandLive(true);
            }
            else
            {
                SwitchTSandLive(false);
            }
        }


        /// <summary>
        /// Changes only what is shown and heard. Time shifting keeps running, and isTSMode is not
        /// touched. In the live view the transport items are hidden, so Play, Pause, Forward and
        /// Backward cannot be picked while the tuner picture is visible.
        /// </summary>
        public void SwitchTSandLive(bool Live)
        {
            if (Live)
            {
                plTimeShifting.Visible = false;
                plTV.Visible = true;
                msiSwitchToPreview.ForeColor = System.Drawing.Color.Red;

                msiPlayTS.Visible = false;
                msiPauseTS.Visible = false;
                msiForwardTS.Visible = false;
                msiBackwardTS.Visible = false;
                // The live tuner audio is set directly, because Mute would go through SetTSMute
                // while isTSMode is set.
                analogTV.setMute(false);
                analogTV.setTSMute(true);
            }
            else
            {
                plTimeShifting.Visible = true;
                plTV.Visible = false;
                msiSwitchToPreview.ForeColor = System.Drawing.Color.Black;
                msiPlayTS.Visible = true;
                msiPauseTS.Visible = true;
                msiForwardTS.Visible = true;
                msiBackwardTS.Visible = true;
                analogTV.setMute(true);
                analogTV.setTSMute(false);
            }

        }


        /// <summary>
        /// Starts time shifting and returns true only when both the capture and the preview start.
        /// The preconditions are: a tuner object exists, no channel preview is running, a channel
        /// is selected (ChannelNow is not -1), the channel list is non-empty, and no normal capture
        /// is in progress. If any of these fails, false is returned and nothing else happens.
        /// </summary>
        public bool TimeShiftingFunction()
        {
            bool IsTS = false;
            this.TopPanel.ContextMenuStrip = null;
            // Closed caption and teletext modes are handed to their own setters before capture
            // begins, so neither is active alongside time shifting.
            if (isCloseCaptionMode)
                this.SetCloseCaption();

            if (isTeletextMode)
                this.SetTeletext();

            if (analogTV != null && isChannelPreviewMode == false && ChannelNow != -1 && aInfo.Length > 0 && isCaptureMode == false)
            {
                this.ShowOSD(Utility.GetLanuageString("StartTimeShifting", "Start TimeShifting"));

                // The file name is built from the date and time to the second, with no zero
                // padding. Two starts within the same second produce the same name.
                string strTemp = System.DateTime.Now.Year.ToString() + "-" + System.DateTime.Now.Month.ToString() + "-" + System.DateTime.Now.Day.ToString()
                    + "-" + System.DateTime.Now.Hour.ToString() + "-" + System.DateTime.Now.Minute.ToString() + "-" + System.DateTime.Now.Second.ToString();
                // The folder gets a trailing backslash. The name is passed without an extension,
                // while the polling loop below looks for the same name with "_TS.mpg" appended.
                int RetValue = analogTV.startTSCapture(InitWindow.MainPanel.VideoFolder + "\\", strTemp + "_TS");
                if (RetValue != 0)
                {
                    this.ShowOSD(Utility.GetLanuageString("TSCapturefail", "Start TimeShifting capture fail"));
                    InitWindow.MainPanel.WriteErrorMessage("Start TS capture fail : " + RetValue);
                    return false;
                }

                // Polls every 500 ms and pumps messages so the UI stays live. It stops once the
                // file holds at least 200 * 1024 = 204800 bytes, or when tryCount passes 30, which
                // is after 31 rounds or about 15.5 seconds. The preview starts in either case, so
                // a file that never appeared or stayed small does not abort the start.
                FileInfo fTSFile;
                float Filesize = 0;
                int tryCount = 0;
                while (true)
                {
                    if (File.Exists(InitWindow.MainPanel.VideoFolder + "\\" + strTemp + "_TS.mpg"))
                    {

                        fTSFile = new FileInfo(InitWindow.MainPanel.VideoFolder + "\\" + strTemp + "_TS.mpg");
                        Filesize = fTSFile.Length;
                    }
                    this.ShowOSD(Utility.GetLanuageString("StartTimeShifting", "Start TimeShifting fail"));
                    System.Windows.Forms.Application.DoEvents();
                    Thread.Sleep(500);
                    tryCount++;

                    if (tryCount > 30 || Filesize >= 200 * 1024)
                        break;
                }

                // The preview renders into plTimeShifting's window handle. The size handler is
                // then called directly so the preview is refreshed and the panel is aligned with
                // plTV.
                RetValue = analogTV.startTSPreview(this.plTimeShifting.Handle);
                if (RetValue != 0)
                {
                    this.ShowOSD(Utility.GetLanuageString("TSPreviewfail", "Start TimeShifting preview fail"));
                    InitWindow.MainPanel.WriteErrorMessage("Start TS preview fail : " + RetValue);
                    return IsTS;
                }
                else
                {
                    SetTSStatus(false);
                    plTimeShifting_SizeChanged(null, null);
                    return true;
                }

            }
            return IsTS;
        }


        /// <summary>
        /// bMute follows the same convention as Mute: 0 toggles the current time-shift mute read
        /// from the tuner, a positive value mutes, and a negative value unmutes. The return value
        /// is the resulting mute state (true when muted). Both the control bar and the start form's
        /// audio button get the "_O" image variants, which Mute does not use. The OSD shows the
        /// "Mute" string in both branches.
        /// </summary>
        public bool SetTSMute(int bMute)
        {
            bool status = false;
            if (analogTV != null)
            {
                if (bMute == 0)
                {
                    analogTV.getTSMute(ref status);
                    status = !status;
                }
                else if (bMute > 0)
                    status = true;
                else if (bMute < 0)
                    status = false;

                if (status == false)
                {
                    analogTV.setTSMute(false);
                    isTSMuteMode = false;
                    Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Audio_O.png", UriKind.Absolute);
                    System.Windows.Media.ImageSource imageSource = new BitmapImage(uri);
                    
                    ControlForm.imAudio.Source = imageSource;
                    ControlForm.isMute = false;

                    uri = new Uri(InitWindow.UIFolder + "\\buttons\\Audio_O.png", UriKind.Absolute);
                    imageSource = new BitmapImage(uri);
                    InitWindow.StartForm.wpfAudio.imBack.Source = imageSource;
                    InitWindow.StartForm.wpfAudio.isMute = false;
                    this.ShowOSD(Utility.GetLanuageString("Mute", "Mute"));
                }
                else
                {
                    analogTV.setTSMute(true);
                    isTSMuteMode = true;
                    Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Mute_O.png", UriKind.Absolute);
                    System.Windows.Media.ImageSource imageSource = new BitmapImage(uri);
                    ControlForm.imAudio.Source = imageSource;
                    ControlForm.isMute = true;

                    uri = new Uri(InitWindow.UIFolder + "\\buttons\\Mute_O.png", UriKind.Absolute);
                    imageSource = new BitmapImage(uri);
                    InitWindow.StartForm.wpfAudio.imBack.Source = imageSource;
                    InitWindow.StartForm.wpfAudio.isMute = true;
                    this.ShowOSD(Utility.GetLanuageString("Mute", "Mute"));
                }
            }

            return status;
        }
        /// <summary>
        /// isTSPlay is what cmsTimeShifting_Opened reads to choose between the Play and Pause
        /// items. The return value is false on every path, so it carries no status.
        /// </summary>
        public bool PlayTS()
        {
            if (analogTV != null)
            {
                analogTV.playTS();
                this.ShowOSD(Utility.GetLanuageString("Play", "Play"));
                isTSPlay = true;
            }

            return false;
        }

        public bool PauseTS()
        {
            if (analogTV != null)
            {
                analogTV.pauseTS();
                this.ShowOSD(Utility.GetLanuageString("Pause", "Pause"));
                isTSPlay = false;
            }

            return false;
        }

        /// <summary>
        /// Jumps back by one fifth of EndPosition, clamped at 0. For example, current 600 and end
        /// 1000 give 600 - 200 = 400, while current 100 gives -100, which becomes 0. Nothing
        /// happens when playback is already at position 0. The return value is false on every path.
        /// </summary>
        public bool BackwardTS()
        {
            int CurrentPosition = 0;
            int EndPosition = 0;

            if (analogTV != null)
            {
                int RetValue = analogTV.getPlaybackInfo(ref CurrentPosition, ref EndPosition);
                if (RetValue == 0)
                {
                    if (CurrentPosition != 0)
                    {
                        int NewPosition = CurrentPosition - (EndPosition) / 5;
                        if (NewPosition < 0)
                        {
                            NewPosition = 0;
                        }

                        int Retvalue = analogTV.setCurrentPosition(NewPosition);

                        this.ShowOSD(Utility.GetLanuageString("Backward", "Backward"));
                    }
                }
                else
                    InitWindow.MainPanel.WriteErrorMessage("Analog TS backward error");
            }

            return false;
        }

        /// <summary>
        /// Jumps forward by one fifth of EndPosition, clamped at EndPosition. For example, current
        /// 600 and end 1000 give 800, while current 900 gives 1100, which becomes 1000. Nothing
        /// happens when the current position already equals the end.
        /// </summary>
        public bool ForwardTS()
        {
            int CurrentPosition = 0;
            int EndPosition = 0;

            if (analogTV != null)
            {
                int RetValue = analogTV.getPlaybackInfo(ref CurrentPosition, ref EndPosition);
                if (RetValue == 0)
                {
                    if (CurrentPosition != EndPosition)
                    {
                        int NewPosition = CurrentPosition + (EndPosition) / 5;
                        if (NewPosition > EndPosition)
                        {
                            NewPosition = EndPosition;
                        }
                        int Retvalue = analogTV.setCurrentPosition(NewPosition);

                        this.ShowOSD(Utility.GetLanuageString("Forward", "Forward"));
                    }

                }
                else
                    InitWindow.MainPanel.WriteErrorMessage("Analog TS forward error");
            }

            return false;
        }

        /// <summary>
        /// Unlike the other transport methods, this one checks the SDK result and returns true only
        /// when seeking to 0 succeeds. It does not check analogTV for null.
        /// </summary>
        public bool GotoBeginTS()
        {
            int Retvalue = analogTV.setCurrentPosition(0);
            if (Retvalue == 0)
            {
                this.ShowOSD(Utility.GetLanuageString("GotoBegin","Go to Begin"));
                return true;

            }


                return false;
        }
        /// <summary>
        /// Seeks to three units before the reported end rather than to the end itself. The result
        /// of setCurrentPosition is not checked.
        /// </summary>
        public bool GoToEndTS()
        {
            int CurrentPosition = 0;
            int EndPosition = 0;

            if (analogTV != null)
            {
                int RetValue = analogTV.getPlaybackInfo(ref CurrentPosition, ref EndPosition);
                if (RetValue == 0)
                {
                    analogTV.setCurrentPosition(EndPosition - 3);
                    this.ShowOSD(Utility.GetLanuageString("GotoEnd","Go to End"));
                }
                else
                    InitWindow.MainPanel.WriteErrorMessage("Analog TS backward error");
            }

            return false;
        }

        /// <summary>
        /// Does nothing and returns false unless time shifting is active. SaveFile is passed
        /// straight to the SDK's stopTS. The elapsed-time label on the start form is shared, so it
        /// is cleared only when this form's device and analog tuner are the focused ones.
        /// </summary>
        public bool StopTS(bool SaveFile)
        {
            if (isTSMode && analogTV != null)
            {
                analogTV.stopTS(SaveFile);
                this.UpdateATVStatus(eATVStatus.Live);
                SetTSStatus(true);
                TimeMessage = string.Empty;
                if (InitWindow.MainPanel.FocusDeviceID == DeviceID && InitWindow.MainPanel.FocusAtunerID == AtunerID)
                    InitWindow.StartForm.lbTime.Content = TimeMessage;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only one of Play and Pause is visible at a time, chosen from isTSPlay each time the menu
        /// opens.
        /// </summary>
        private void cmsTimeShifting_Opened(object sender, EventArgs e)
        {
            if (isTSPlay)
            {
                msiPlayTS.Visible = false;
                msiPauseTS.Visible = true;
            }
            else
            {
                msiPlayTS.Visible = true;
                msiPauseTS.Visible = false;
            }
        }



        /// <summary>
        /// Clearing gMainFormClick here affects TopPanel_MouseClick, which may still be inside its
        /// wait loop when this double-click arrives.
        /// </summary>
        private void TopPanel_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            gMainFormClick = false;
            this.SetFullScreen();
        }


        /// <summary>
        /// Records the drag origin, then marks this device's analog tuner as the focused one. Every
        /// other tuner kind's focus ID is set to -1, so only one tuner holds focus before
        /// CheckFocus runs.
        /// </summary>
        private void TopPanel_MouseDown(object sender, MouseEventArgs e)
        {
            OldPosition = e.Location;
            LeftMouseButtonDown = true;
            InitWindow.MainPanel.FocusDeviceID = DeviceID;
            InitWindow.MainPanel.FocusAtunerID = AtunerID;
            InitWindow.MainPanel.FocusDtunerID = -1;
            InitWindow.MainPanel.FocusTtunerID = -1;
            InitWindow.MainPanel.FocusFtunerID = -1;
            InitWindow.MainPanel.FocusPtunerID = -1;
            InitWindow.MainPanel.FocusCaptureID = -1;
            InitWindow.MainPanel.FocusCtunerID = -1;
            this.Focus();
            InitWindow.MainPanel.CheckFocus();
        }
        /// <summary>
        /// While no channel preview is running, this handler drags the window and shows overlays by
        /// pointer position. The bottom tenth of the form shows the control bar, the top 40 pixels
        /// show the size bar, and the left 50 pixels show the channel list. Anywhere else, both
        /// bars are parked off-screen.
        /// </summary>
        private void TopPanel_MouseMove(object sender, MouseEventArgs e)
        {

            if (isChannelPreviewMode == false)
            {
                if (tmCheckMouse.Enabled)
                {
                    tmCheckMouse.Enabled = false;
                }

                // The move uses the pointer's offset from where the button went down, so the
                // window follows the cursor. A maximized window is not moved.
                if (LeftMouseButtonDown && WindowState != FormWindowState.Maximized)
                {
                    Left = e.X - OldPosition.X + Left;
                    Top = e.Y - OldPosition.Y + Top;
                }

                // For example, with Height 500 this branch applies when Y is between 451 and 499.
                // The control bar is docked to the bottom inside the border. Pixel values are
                // divided by MainPanel.DPI because the control bar is positioned in DPI-scaled
                // units.
                if (e.Y > this.Height * 9 / 10 && e.Y < this.Height)
                {
                    if (!isChannelPreviewMode && !InitWindow.MainPanel.isHideBar)
                    {
                        double loc = this.Top + this.Height - ControlForm.Height - this.BorderWidth;
                        if (loc != ControlForm.Top)
                        {
                            if (this.Width - this.BorderWidth * 2 > 0)
                                ControlForm.Width = (this.Width - this.BorderWidth * 2) / InitWindow.MainPanel.DPI;
                            else
                                ControlForm.Width = 0;
                            ControlForm.Left = (this.Left + this.BorderWidth) / InitWindow.MainPanel.DPI;
                            ControlForm.Top = (this.Top + this.Height - this.BorderWidth) / InitWindow.MainPanel.DPI - ControlForm.Height;
                        }
                    }

                }
                else if (e.Y < 40 && e.Y > 0)
                {
                    if (!isChannelPreviewMode && !InitWindow.MainPanel.isHideBar)
                    {

                        double loc = this.Top + this.BorderWidth;
                        // The size bar is placed at the form's top-right corner, inside the
                        // border, using the same DPI conversion.
                        if (loc != SizeForm.Top)
                        {
                            SizeForm.Top = (this.Top + BorderWidth) / InitWindow.MainPanel.DPI;
                            SizeForm.Left = (this.Left + this.Width - this.BorderWidth) / InitWindow.MainPanel.DPI - SizeForm.Width;
                        }

                    }
                }
                else if (e.X > 0 && e.X < 50)  //channellist
                {
                    if (InitWindow.MainPanel.ShowChList)
                    {
                        this.ShowCHList();
                    }
                }
                else
                {
                    ControlForm.Top = -1000;
                    SizeForm.Top = -1000;
                }


            }


            // Only horizontal movement counts. Turning tmHideCursor off and on again restarts its
            // interval, so the cursor stays shown until the pointer has been still for one full
            // interval.
            if (e.X != oldp.X)
            {
                if (!isCursorShow)
                {
                    isCursorShow = true;
                }
                if (!tmHideCursor.Enabled)
                {
                    tmHideCursor.Enabled = true;
                }
                else
                {
                    tmHideCursor.Enabled = false;
                    tmHideCursor.Enabled = true;
                }

            }
            oldp = e.Location;
        }

        private void TopPanel_MouseUp(object sender, MouseEventArgs e)
        {
            LeftMouseButtonDown = false;
        }

        /// <summary>
        /// tmHideCursor is stopped and the cursor marked shown. tmCheckMouse then takes over,
        /// hiding the overlays once the pointer is outside the form's bounds.
        /// </summary>
        private void TopPanel_MouseLeave(object sender, EventArgs e)
        {
            tmHideCursor.Enabled = false;
            isCursorShow = true;
            if (tmCheckMouse.Enabled == false)
                tmCheckMouse.Enabled = true;
        }




        /// <summary>
        /// Blocks for about the system double-click time while pumping messages, so a
        /// MouseDoubleClick arriving in that window can clear gMainFormClick first. After the wait,
        /// a cleared flag is simply set again. A flag that was still set toggles the start form
        /// panel, but only when the window is maximized.
        /// </summary>
        private void TopPanel_MouseClick(object sender, MouseEventArgs e)
        {
            int iDoubleClickTime = 0;
            // The count is the double-click time divided by 5, with a 5 ms sleep per tick. For
            // example, 500 ms gives 100 ticks, or about 500 ms of sleep plus message pumping.
            iDoubleClickTime = Utility.GetDoubleClickTime() / 5;
            while (iDoubleClickTime > 0)
            {
                System.Threading.Thread.Sleep(5);
                System.Windows.Forms.Application.DoEvents();
                iDoubleClickTime--;
            }
            if (!gMainFormClick)
            {
                gMainFormClick = true;
            }
            else//double clicked
            {
                // The start form is brought to the front, made topmost only when this form is
                // topmost, and tracked by ShowPanel. Hiding it hands topmost handling back to
                // MainPanel.CheckTopMost.
                if (WindowState == FormWindowState.Maximized)
                {
                    if (!ShowPanel)
                    {
                        if (TopMost == true)
                            InitWindow.StartForm.Topmost = true;
                        InitWindow.StartForm.Focus();
                        ShowPanel = true;
                    }
                    else
                    {
                        if (TopMost == true)
                        {
                            InitWindow.StartForm.Topmost = false;
                            InitWindow.MainPanel.CheckTopMost();
                        }
                        ShowPanel = false;
                    }


                }
            }




        }

        /// <summary>
        /// The SDK refresh runs before the panel is resized. Setting the size to plTV's size can
        /// raise this event once more, but then the sizes already match, so there is no further
        /// change. The handler is also called directly with null arguments after the preview
        /// starts.
        /// </summary>
        private void plTimeShifting_SizeChanged(object sender, EventArgs e)
        {
            if (plTimeShifting.Width > 0 && isTSMode && analogTV != null)
                analogTV.refleshTSVideoWindow();
            plTimeShifting.Width = plTV.Width;
            plTimeShifting.Height = plTV.Height;
            plTimeShifting.Left = plTV.Left;
            plTimeShifting.Top = plTV.Top;
        }

        /// <summary>
        /// In channel preview mode TopPanel follows plTV's position, and in the next handler its
        /// size as well. The tuner video window is refreshed whenever plTV has a width and a tuner
        /// exists.
        /// </summary>
        private void plTV_LocationChanged(object sender, EventArgs e)
        {
            if (isChannelPreviewMode)
            {
                TopPanel.Left = plTV.Left;
                TopPanel.Top = plTV.Top;
            }
        }

        private void plTV_SizeChanged(object sender, EventArgs e)
        {
            if (isChannelPreviewMode)
            {
                TopPanel.Width = plTV.Width;
                TopPanel.Height = plTV.Height;
            }


            if (plTV.Width > 0 && analogTV != null)
                analogTV.refleshVideoWindow();
        }

        /// <summary>
        /// One-shot timer: it hides the OSD off-screen, clears its text and image, and stops
        /// itself.
        /// </summary>
        private void OSDtimer_Tick(object sender, EventArgs e)
        {
            OSDForm.Top = -1000;
            OSDForm.tbOSD.Text = string.Empty;
            OSDtimer.Enabled = false;
            OSDForm.imOSD.Source = null;
        }
        /// <summary>
        /// In non-OEM mode the list is hidden and its selection and 11 index slots are reset to -1.
        /// The OEM channel list window is hidden only when it is not locked. While it is locked,
        /// the timer keeps running and tries again on each tick.
        /// </summary>
        private void CHListTimer_Tick(object sender, EventArgs e)
        {
            if (!InitWindow.MainPanel.isOEM)
            {
                CHListForm.Top = -1000;
                CHListTimer.Enabled = false;
                CHListForm.SelectedChannel = -1;
                for (int i = 0; i < 11; i++)
                    CHListForm.lbIndex[i] = -1;
            }
            else
            {
                if (!ChannelListWindow.isLock)
                {
                    CHListTimer.Enabled = false;
                    ChannelListWindow.Top = -3000;
                }
            }

        }

        /// <summary>
        /// keyChar is a 1-based channel number typed on the keys, so it is converted to an index.
        /// For example, a keyChar of 3 switches to index 2. keyChar is cleared only when it is
        /// within 1..aInfo.Length. pkeyChar is cleared on every tick.
        /// </summary>
        private void tmSwitchChannel_Tick(object sender, EventArgs e)
        {
            tmSwitchChannel.Enabled = false;
            pkeyChar = 0;
            if (keyChar > 0 && keyChar <= aInfo.Length)
            {
                SwitchChannel(keyChar - 1, false);
                keyChar = 0;
            }
        }

        /// <summary>
        /// Runs only in no-panel mode and outside time shifting. For antenna or cable sources
        /// without signal lock, a noise image is placed over plTV's exact bounds and plTV is
        /// hidden, but only if the image file exists. A locked signal, or any other source, shows
        /// plTV again.
        /// </summary>
        private void Signaltimer_Tick(object sender, EventArgs e)
        {
            if (InitWindow.MainPanel.isNoPanelMode && !isTSMode)
            {

                if (isAntennaMode || isCableMode)
                {
                    bool lock2 = false;
                    analogTV.getIsLocked(ref lock2);
                    if (!lock2)
                    {
                        if (File.Exists(InitWindow.UIFolder + "\\Noise.png"))
                        {
                            pbTop.ImageLocation = InitWindow.UIFolder + "\\Noise.png";
                            pbTop.Left = plTV.Left;
                            pbTop.Top = plTV.Top;
                            pbTop.Width = plTV.Width;
                            pbTop.Height = plTV.Height;
                            if (plTV.Visible == true)
                            {
                                pbTop.Visible = true;
                                plTV.Visible = false;
                            }
                        }
                    }
                    else
                    {
                        pbTop.Visible = false;
                        plTV.Visible = true;
                    }
                }
                else
                {
                    pbTop.Visible = false;
                    plTV.Visible = true;
                }

            }
        }

        /// <summary>
        /// Each tick adds one to capturetime, which is formatted as seconds. For example, 3725
        /// gives sec 5, minute (3720 / 60) % 60 = 2 and hour 1, so the text is "01:02:05". The
        /// shared label is updated only for the focused device and tuner.
        /// </summary>
        private void tmCaptureTime_Tick(object sender, EventArgs e)
        {
            capturetime++;
            int sec = 0;
            int minute = 0;
            int hour = 0;
            sec = capturetime % 60;
            minute = (capturetime - sec) / 60 % 60;
            hour = capturetime / 3600;
            TimeMessage = string.Format("{0:00}:{1:00}:{2:00}", hour, minute, sec);

            if (InitWindow.MainPanel.FocusDeviceID == DeviceID && InitWindow.MainPanel.FocusAtunerID == AtunerID)
                InitWindow.StartForm.lbTime.Content = TimeMessage;
        }

        private void tmHideCursor_Tick(object sender, EventArgs e)
        {
            isCursorShow = false;
        }


        /// <summary>
        /// Hides both overlay bars and stops the timer as soon as the screen pointer lies outside
        /// the form's left-to-right or top-to-bottom extent. Otherwise the timer keeps polling.
        /// </summary>
        private void tmCheckMouse_Tick(object sender, EventArgs e)
        {
            if (System.Windows.Forms.Cursor.Position.X < this.Left || System.Windows.Forms.Cursor.Position.X > this.Left + this.Width)
            {
                ControlForm.Top = -1000;
                SizeForm.Top = -1000;
                tmCheckMouse.Enabled = false;
            }
            else if (System.Windows.Forms.Cursor.Position.Y < this.Top || System.Windows.Forms.Cursor.Position.Y > this.Top + this.Height)
            {
                ControlForm.Top = -1000;
                SizeForm.Top = -1000;
                tmCheckMouse.Enabled = false;
            }


        }




        /// <summary>
        /// The wheel offset accumulated since the last tick is applied once, relative to
        /// ChannelNow, and then reset.
        /// </summary>
        private void tmWheel_Tick(object sender, EventArgs e)
        {
            tmWheel.Enabled = false;
            SwitchChannel(ChannelNow + offect, false);
            offect = 0;
        }
        /// <summary>
        /// The parameterless Win32Exception takes the last Win32 error when GetDiskFreeSpaceEx
        /// fails. The check uses total free bytes, not the bytes available to the caller. Bytes are
        /// divided by 1024 twice to get MB, and below 500 MB Recording(-1) is called. Any failure
        /// is only logged.
        /// </summary>
        private void tmDiskFreeSpace_Tick(object sender, EventArgs e)
        {

            try
            {
                string Folder = InitWindow.MainPanel.VideoFolder;
                ulong FreeBytesAvailable;
                ulong TotalNumberOfBytes;
                ulong TotalNumberOfFreeBytes;
                bool success = Utility.GetDiskFreeSpaceEx(Folder,
                   out FreeBytesAvailable,
                   out TotalNumberOfBytes,
                   out TotalNumberOfFreeBytes);
                if (!success)
                    throw new System.ComponentModel.Win32Exception();
                double TBytesAvailable = TotalNumberOfFreeBytes / 1024d;
                double MBytesAvailable = TBytesAvailable / 1024;

                if (MBytesAvailable < 500)
                {
                    this.Recording(-1);
                }
               
            }
            catch (System.Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("FileSizeLimit error: " + ex.Message);
            }

        }

        /// <summary>
        /// Any mute for the current mode is lifted first. The tuner volume is converted to a
        /// percent with 10^((v + 4000) / 4000 * 2), so 0 gives 100 and -4000 gives 1. The percent
        /// is moved by 5, clamped to 0..100, and converted back with log10(p) / 2 * 4000 - 4000.
        /// For example, -602 gives 50%, then 55%, then -519. A percent of 0 maps to MIN_VOLUME
        /// instead, because log10(0) is undefined.
        /// </summary>
        public void VolumeChange(bool increase)
        {
            if (isTSMode ? isTSMuteMode : isMuteMode)
                Mute(-1);
            int processvalue = 0;
            analogTV.getVolume(ref processvalue);

            if (increase)
            {

                processvalue = Convert.ToInt16(Math.Pow(10, ((processvalue + 4000) / ((double)4000)) * 2));
                processvalue += 5;
                if (processvalue > 100)
                    processvalue = 100;
            }
            else
            {
                processvalue = Convert.ToInt16(Math.Pow(10, ((processvalue + 4000) / ((double)4000)) * 2));
                processvalue -= 5;
                if (processvalue < 0)
                    processvalue = 0;
            }
            if (processvalue == 0)
                processvalue = MIN_VOLUME;
            else
                processvalue = Convert.ToInt32((Math.Log10(processvalue) / 2) * 4000 - 4000);
            // The time-shift stream gets the same level only while time shifting is active. The
            // slider receives the raw tuner value, not the percent.
            analogTV.setVolume(processvalue);
            if (isTSMode)
                analogTV.setTSVolume(processvalue);
            InitWindow.StartForm.sliVolume.Value = processvalue;
            try
            {
                // The new level is written to every channel's entry, not just the current one, and
                // saved. The write is skipped when ChannelNow is outside the list.
                if (ChannelNow < aInfo.Length && ChannelNow >= 0)
                {
                    this.aInfo[ChannelNow].volume = processvalue;
                    for (int x = 0; x < aInfo.Length; x++)
                    {
                        aInfo[x].volume = processvalue;
                    }
                }
                // Converted back to a percent only for the OSD text.
                processvalue = Convert.ToInt16(Math.Pow(10, ((processvalue + 4000) / ((double)4000)) * 2));
                this.ShowOSD(processvalue + "%");
                SaveSettingToFile();
            }
            catch (System.Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("VolumeChange error " + ex.Message);
            }
        }
        /// <summary>
        /// Delegates to SetTSMute while time shifting. bMute 0 toggles the tuner's current mute, a
        /// positive value mutes, and a negative value unmutes, and the resulting state is returned.
        /// Each branch updates the control bar, the start form's audio button and the context-menu
        /// item. The state is stored in the registry under a name built from DeviceID, AtunerID and
        /// "AMute", and registry errors are only logged.
        /// </summary>
        public bool Mute(int bMute)
        {
            if (isTSMode)
                return SetTSMute(bMute);
            bool status = false;
            if (bMute == 0)
            {
                analogTV.getMute(ref status);
                status = !status;
            }
            else if (bMute > 0)
                status = true;
            else if (bMute < 0)
                status = false;

            if (status == false)
            {
                analogTV.setMute(false);
                isMuteMode = false;
                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Audio.png", UriKind.Absolute);
                System.Windows.Media.ImageSource imageSource = new BitmapImage(uri);
                ControlForm.imAudio.Source = imageSource;
                ControlForm.imAudio.ToolTip = Utility.GetLanuageString("Mute","Mute");
                ControlForm.isMute = false;

                uri = new Uri(InitWindow.UIFolder + "\\buttons\\Audio.png", UriKind.Absolute);
                imageSource = new BitmapImage(uri);
                InitWindow.StartForm.wpfAudio.imBack.Source = imageSource;
                InitWindow.StartForm.wpfAudio.isMute = false;
                msiMute.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\Audio.png");
                msiMute.Text = Utility.GetLanuageString("Mute", "Mute");
                this.ShowOSD(Utility.GetLanuageString("Mute", "Mute"));
                try
                {
                    RegistryKey KeyKW = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (KeyKW != null)
                        KeyKW.SetValue(DeviceID.ToString() + AtunerID.ToString() + "AMute", false);
                }
                catch (System.Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("SetMute error: " + ex.Message);
                }
            }
            else
            {
                analogTV.setMute(true);
                isMuteMode = true;
                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Mute.png", UriKind.Absolute);
                System.Windows.Media.ImageSource imageSource = new BitmapImage(uri);
                ControlForm.imAudio.Source = imageSource;
                ControlForm.imAudio.ToolTip = Utility.GetLanuageString("Mute", "Mute");
                ControlForm.isMute = true;

                uri = new Uri(InitWindow.UIFolder + "\\buttons\\Mute.png", UriKind.Absolute);
                imageSource = new BitmapImage(uri);
                InitWindow.StartForm.wpfAudio.imBack.Source = imageSource;
                InitWindow.StartForm.wpfAudio.isMute = true;
                msiMute.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\Mute.png");
                msiMute.Text = Utility.GetLanuageString("Mute", "Mute");
                this.ShowOSD(Utility.GetLanuageString("Mute", "Mute"));
                try
                {
                    RegistryKey KeyKW = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (KeyKW != null)
                        KeyKW.SetValue(DeviceID.ToString() + AtunerID.ToString() + "AMute", true);
                }
                catch (System.Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("Mute function error: " + ex.Message);
                }

            }
            return status;
        }


        private void msiVolumeUp_Click(object sender, EventArgs e)
        {
            VolumeChange(true);

        }

        private void msiVolumeDown_Click(object sender, EventArgs e)
        {
            VolumeChange(false);
        }

        private void msiMute_Click(object sender, EventArgs e)
        {
            Mute(0);
        }
        private void msiFullScreen_Click(object sender, EventArgs e)
        {
            this.SetFullScreen();
        }

        /// <summary>
        /// The three screen-mode items use red to mark the active choice and black for the others.
        /// </summary>
        private void msiSizableScreen_Click(Object sender, EventArgs e)
        {
            this.ShowBorders();
            msiFullScreen.ForeColor = System.Drawing.Color.Black;
            msiSizableScreen.ForeColor = System.Drawing.Color.Red;
            msiWindowScreen.ForeColor = System.Drawing.Color.Black;
        }

        private void msiWindowScreen_Click(Object sender, EventArgs e)
        {
            this.HideBorders();
            msiFullScreen.ForeColor = System.Drawing.Color.Black;
            msiSizableScreen.ForeColor = System.Drawing.Color.Black;
            msiWindowScreen.ForeColor = System.Drawing.Color.Red;
        }

        /// <summary>
        /// Passes the inverse of the current TopMost value, so each click toggles it.
        /// </summary>
        private void msiTop_Click(object sender, EventArgs e)
        {
            this.SetTopMost(!TopMost);
        }



        private void msiSnapshot_Click(object sender, EventArgs e)
        {
            this.SnapShot(0, 0);
        }

    }
}
