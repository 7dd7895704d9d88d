/*
 * Adds multi-view, time-shifting, mouse handling and timer ticks to the tuner window, all driven
 * through the atsctv object. Multi-view stops the live stream and enables N views of the current
 * channel. It then opens one TViewForm per view, binds each view index to that form's panel, and
 * restarts the stream; StopMultiView later disposes those forms. Time-shifting starts a capture
 * file and waits for it to grow, then plays it into plTimeShifting, with SetTSStatus swapping
 * which panel and which audio path is active. Mouse handlers and timers move the form, place the
 * WPF control overlays, and refresh signal, capture time, channel and disk-space state, using
 * ChannelNow, tInfo, vf, mvChannel and the focus IDs on InitWindow.MainPanel.
 */
#pragma warning disable 1591

using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Threading;
using Microsoft.Win32;
using TalviVelUtility;
using TalviVel.GC.ATSCType;
using ScheduledRecording;

namespace VelneBex
{
    /// <summary>
    /// Description of ZALRIMEXForm.
    /// </summary>
    public partial class ZALRIMEXForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Shows the current channel in iCount separate windows laid out on a three-column grid.
        /// ChannelNow must index tInfo, because its video type, PIDs and first audio track are read
        /// without a guard. The menu handlers pass 3 to 9, so i / 3 stays at most 2 and the grid
        /// never passes three rows.
        /// </summary>
        private void MultiMultiView(int iCount)
        {
            int ret = -1;
            TalviVel.GC.ATSCType.VideoFormat[] VType = new TalviVel.GC.ATSCType.VideoFormat[iCount];
            // Cleared first so that, on success, mvChannel ends with exactly one entry per view,
            // in the same order as vf.
            this.mvChannel.Clear();
            for (int i = 0; i < iCount; i++)
            {
                // Every view slot gets the same format, the current channel's, because every view
                // below is tuned to that same channel.
                VType[i] = (TalviVel.GC.ATSCType.VideoFormat)tInfo[ChannelNow].VideoType;
            }
            // The stream is stopped before enableMultiView. The run() call further down restarts
            // it whether or not enabling succeeded.
            this.atsctv.stop();
            ret = this.atsctv.enableMultiView((uint)iCount, VType);

            // Allocated even when enableMultiView fails; in that case no form is created and every
            // entry stays null.
            this.vf = new TViewForm[iCount];
            if (ret == 0)
            {
                // One channel description is built and handed to every view, with only audio track
                // 0 of the channel in its audio list.
                TalviVel.GC.ATSCType.ATSCCHInfo ach = new TalviVel.GC.ATSCType.ATSCCHInfo();
                ach.Frequency = Convert.ToInt32(tInfo[ChannelNow].Frequency);
                ach.Bandwidth = tInfo[ChannelNow].Bandwidth;
                ach.Modulation = tInfo[ChannelNow].ModulationMode;
                ach.PMTPID = Convert.ToInt32(tInfo[ChannelNow].PMTPID);
                ach.Video.PID = Convert.ToInt32(tInfo[ChannelNow].VideoPID);
                ach.Video.Type = Convert.ToInt32(tInfo[ChannelNow].VideoType);
                TalviVel.GC.ATSCType.AudioInfo ai = new TalviVel.GC.ATSCType.AudioInfo(Convert.ToInt32(tInfo[ChannelNow].AudioType[0]), Convert.ToInt32(tInfo[ChannelNow].AudioPID[0]), tInfo[ChannelNow].AudioDescript[0]);

                ach.Audio.Clear();
                ach.Audio.Add(ai);
                ach.CurrentAudioIndex = 0;
                for (int i = 0; i < iCount; i++)
                {
                    this.vf[i] = new TViewForm();
                    // Cells are a third of the form wide and tall, inset by 1/24, and each window
                    // is a quarter of the form's size. For example, with Width 1200 and i = 4,
                    // Left is this.Left + 400 * 1 + 50, and Top uses row 4 / 3 = 1.
                    this.vf[i].Left = this.Left + (this.Width / 3) * (i % 3) + (this.Width / 24);
                    this.vf[i].Top = this.Top + (this.Height / 3) * (i / 3) + (this.Height / 24);
                    this.vf[i].Width = this.Width / 4;
                    this.vf[i].Height = this.Height / 4;
                    this.vf[i].DeviceID = this.DeviceID;
                    this.vf[i].TtunerID = this.TtunerID;
                    this.vf[i].ViewID = i;
                    // Switching TopMost on and then off raises the new window once without leaving
                    // it always on top.
                    this.vf[i].TopMost = true;
                    this.vf[i].TopMost = false;
                    // With the main panel as owner, WinForms keeps the view above its owner and
                    // minimizes or closes it together with the owner.
                    this.vf[i].Owner = InitWindow.MainPanel;
                    // A video PID of 0 means the channel has no video. The view then shows the
                    // Radio.png picture, sized to this form's plTV, and hides its own video panel.
                    if (ach.Video.PID == 0)
                    {
                        this.vf[i].pbTop.ImageLocation = InitWindow.UIFolder + @"\Radio.png";
                        this.vf[i].pbTop.Left = this.plTV.Left;
                        this.vf[i].pbTop.Top = this.plTV.Top;
                        this.vf[i].pbTop.Width = this.plTV.Width;
                        this.vf[i].pbTop.Height = this.plTV.Height;
                        this.vf[i].pbTop.Visible = true;
                        this.vf[i].plTV.Visible = false;
                    }
                    this.vf[i].Show();
                    // The view's plTV window handle becomes the render target for view index i, so
                    // the form must exist before this call.
                    this.atsctv.setMultiViewOwner((uint)i, this.vf[i].plTV.Handle);
                    this.atsctv.setMultiViewProgram((uint)i, ach);
                    // Entry i records the channel shown in view i.
                    this.mvChannel.Add(this.ChannelNow);
                    this.atsctv.setMultiViewKeepRatio((uint)i, true);
                    this.atsctv.resizeMultiView((uint)i);
                }

            }

            // Reached on both paths, so a failed enableMultiView leaves the stream running again
            // with the menus unchanged.
            this.atsctv.run();
            if (ret != 0)
            {
                return;
            }
            // The menu and status switch to multi-view only after enabling succeeded.
            this.msiStopMV.Visible = true;
            this.msiPIPMV.Visible = true;
            this.msiPOPMV.Visible = true;
            this.msiStartMV.Visible = false;
            this.msiStream.Visible = false;
            this.UpdateATSCStatus(eATSCStatus.MultiView);
            ResetModandFreq();
        }

        /// <summary>
        /// Turns multi-view off. The view windows are disposed only when disableMultiView returns
        /// 0, which requires every vf entry to be a live form, as after a successful
        /// MultiMultiView. The channel list, the PIP/POP flags and menu colors, the status and the
        /// modulation/frequency reset run whatever the return code.
        /// </summary>
        public void StopMultiView()
        {
            int ret = -1;
            ret = this.atsctv.disableMultiView();
            if (ret == 0)
            {
                for (int i = 0; i < this.vf.Length; i++)
                {
                    this.vf[i].Dispose();
                    this.vf[i] = null;
                }
                this.msiStopMV.Visible = false;
                this.msiPIPMV.Visible = false;
                this.msiPOPMV.Visible = false;
                this.msiStartMV.Visible = true;
                this.msiStream.Visible = true;
            }
            mvChannel.Clear();
            this.msiPIPMV.ForeColor = System.Drawing.Color.Black;
            // Clearing MultiViewPIP and MultiViewPOP stops TopPanel_MouseMove from dragging the
            // view windows along with this form.
            this.MultiViewPIP = false;
            this.msiPOPMV.ForeColor = System.Drawing.Color.Black;
            this.MultiViewPOP = false;
            this.UpdateATSCStatus(eATSCStatus.MultiView);
            ResetModandFreq();
        }

        void msiMV3_Click(object sender, EventArgs e)
        {
            // Each msiMV handler passes its own view count from 3 to 9.
            MultiMultiView(3);
        }

        void msiMV4_Click(object sender, EventArgs e)
        {
            MultiMultiView(4);
        }

        void msiMV5_Click(object sender, EventArgs e)
        {
            MultiMultiView(5);
        }

        void msiMV6_Click(object sender, EventArgs e)
        {
            MultiMultiView(6);
        }

        void msiMV7_Click(object sender, EventArgs e)
        {
            MultiMultiView(7);
        }

        void msiMV8_Click(object sender, EventArgs e)
        {
            MultiMultiView(8);
        }

        void msiMV9_Click(object sender, EventArgs e)
        {
            MultiMultiView(9);
        }

        /// <summary>
        /// TimeShiftingFunction clears the context menu before starting. On success the menu stays
        /// cleared; on failure it is restored unless the bar is hidden.
        /// </summary>
        void msiTimeShifting_Click(object sender, EventArgs e)
        {
            if (TimeShiftingFunction())
            {
                SetTSStatus(false);
                return;
            }

            if (!InitWindow.MainPanel.isHideBar)
            {
                TopPanel.ContextMenuStrip = cmsMain;
            }
        }

        /// <summary>
        /// LiveNow true shows plTV, mutes the time-shift audio and unmutes live audio, and shows
        /// the normal WPF controls. False does the reverse and enables tmTimeShifting. ShowMessage
        /// is false while the two mute calls run and ends true in both branches. isMuteMode follows
        /// the live path, so it is true during time-shifting.
        /// </summary>
        public void SetTSStatus(bool LiveNow)
        {
            if (LiveNow)
            {
                this.plTimeShifting.Visible = false;
                this.plTV.Visible = true;
                this.ShowMessage = false;
                this.atsctv.setTSMute(true);
                this.atsctv.setMute(false);
                this.isMuteMode = false;
                this.ShowMessage = true;

                this.ControlForm.dpFunction.Visibility = Visibility.Visible;
                this.ControlForm.dpTSFunction.Visibility = Visibility.Hidden;
                this.ControlForm.tmTimeShifting.IsEnabled = false;
                this.UpdateATSCStatus(eATSCStatus.Live);
            }
            else
            {
                this.plTimeShifting.Visible = true;
                this.plTV.Visible = false;
                this.ShowMessage = false;
                this.atsctv.setTSMute(false);
                this.atsctv.setMute(true);
                this.isMuteMode = true;
                this.ShowMessage = true;

                this.ControlForm.dpFunction.Visibility = Visibility.Hidden;
                this.ControlForm.dpTSFunction.Visibility = Visibility.Visible;
                this.ControlForm.tmTimeShifting.IsEnabled = true;
                this.UpdateATSCStatus(eATSCStatus.TimeShifting);
            }
        }

        void msiPlayTS_Click(object sender, EventArgs e)
        {
            PlayTS();
        }

        void msiPauseTS_Click(object sender, EventArgs e)
        {
            PauseTS();
        }

        void msiForwardTS_Click(object sender, EventArgs e)
        {
            ForwardTS();
        }

        void msiBackwardTS_Click(object sender, EventArgs e)
        {
            BackwardTS();
        }

        void msiStopTS_Click(object sender, EventArgs e)
        {
            // isSaveTSFile decides whether the capture file is kept. StopTS already calls
            // SetTSStatus(true) on success, so this second call sets the same state again.
            if (StopTS(isSaveTSFile))
            {
                SetTSStatus(true);
            }
        }

        void msiSwitchToPreview_Click(object sender, EventArgs e)
        {
            // The item's color holds the toggle state: black means the time-shift panel is shown
            // and red means the live preview is shown, so each click flips it.
            if (this.msiSwitchToPreview.ForeColor == System.Drawing.Color.Black)
            {
                SwitchTSandLive(true);
            }
            else
            {
                SwitchTSandLive(false);
            }
        }

        /// <summary>
        /// Swaps only the visible panel, the audible path and the time-shift transport menu items.
        /// It does not call stopTimeshift and leaves isTSMode as it is.
        /// </summary>
        public void SwitchTSandLive(bool Live)
        {
            if (Live)
            {
                this.plTimeShifting.Visible = false;
                this.plTV.Visible = true;
                this.msiSwitchToPreview.ForeColor = System.Drawing.Color.Red;
                this.msiPlayTS.Visible = false;
                this.msiPauseTS.Visible = false;
                this.msiForwardTS.Visible = false;
                this.msiBackwardTS.Visible = false;

                // setMute sets the live audio directly, because Mute would go through SetTSMute
                // while isTSMode is set, and setTSMute sets the time-shift audio, so only the
                // shown panel is heard.
                this.atsctv.setMute(false);
                this.atsctv.setTSMute(true);
            }
            else
            {
                this.plTimeShifting.Visible = true;
                this.plTV.Visible = false;
                this.msiSwitchToPreview.ForeColor = System.Drawing.Color.Black;
                this.msiPlayTS.Visible = true;
                this.msiPauseTS.Visible = true;
                this.msiForwardTS.Visible = true;
                this.msiBackwardTS.Visible = true;
                // The reverse of the live branch: live audio is muted and time-shift audio is
                // heard, matching the panel made visible.
                this.atsctv.setMute(true);
                this.atsctv.setTSMute(false);
            }
        }

        /// <summary>
        /// Run the TimeShifting function
        /// </summary>
        public bool TimeShiftingFunction()
        {
            bool ret = false;

            this.TopPanel.ContextMenuStrip = null;
            if (this.atsctv != null && !this.isChannelPreviewMode && ChannelNow != -1 && tInfo.Length > 0)
            {
                if (!isTSMode && !isMultiViewMode)
                {

                    // Video taller than 720 rows is refused. pHeight is refreshed by
                    // Signaltimer_Tick, which also greys out the time-shift buttons at the same
                    // limit.
                    if (pHeight > 720)
                    {
                        return ret;
                    }

                    ShowOSD(Utility.GetLanuageString("StartTimeShifting", "Start TimeShifting"));
                    // Builds the base name as a four-digit year, two-digit month and day, an
                    // underscore, then a two-digit hour and minute.
                    string FileName = string.Format("{0:0000}{1:00}{2:00}_{3:00}{4:00}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute);
                    string tmp = ".mpg";
                    int Index = 1;
                    string Name = FileName;
                    // If that file already exists in VideoFolder, later tries use
                    // RecordingFileName plus "_1", "_2" and so on until the name is unused.
                    while (System.IO.File.Exists(InitWindow.MainPanel.VideoFolder + @"\" + Name + tmp))
                    {
                        Name = RecordingFileName + "_" + Index.ToString();
                        Index++;
                    }
                    FileName = Name + tmp;
                    // Starts capturing to the file and binds playback to the plTimeShifting panel
                    // handle; any nonzero return is an error code.
                    int ret1 = this.atsctv.startTimeshift(InitWindow.MainPanel.VideoFolder + @"\" + FileName, plTimeShifting.Handle);
                    if (ret1 != 0)
                    {
                        ShowOSD(Utility.GetLanuageString("TSCapturefail", "Start TimeShifting capture fail"));
                        InitWindow.MainPanel.WriteErrorMessage("Start TS capture fail : " + ret1.ToString());
                        ResetModandFreq();
                        return ret;
                    }
                    ResetModandFreq();

                    // Polls every 500 ms until the file reaches 204800 bytes or SleepIndex passes
                    // 30, which is at most 31 polls or about 15.5 seconds. DoEvents keeps the form
                    // responsive, and playTS runs next even if the size was never reached.
                    float FileSize = 0;
                    int SleepIndex = 0;
                    do
                    {
                        if (System.IO.File.Exists(InitWindow.MainPanel.VideoFolder + @"\" + FileName))
                        {
                            System.IO.FileInfo fi = new System.IO.FileInfo(InitWindow.MainPanel.VideoFolder + @"\" + FileName);
                            FileSize = fi.Length;
                        }
                        ShowOSD(Utility.GetLanuageString("StartTimeShifting", "Start TimeShifting fail"));
                        System.Windows.Forms.Application.DoEvents();
                        System.Threading.Thread.Sleep(500);
                        SleepIndex++;
                    }
                    while (SleepIndex <= 30 && FileSize < 204800);

                    // A nonzero return means playback of the growing file failed.
                    ret1 = this.atsctv.playTS();
                    if (ret1 != 0)
                    {
                        ShowOSD(Utility.GetLanuageString("TSPreviewfail", "Start TimeShifting preview fail"));
                        InitWindow.MainPanel.WriteErrorMessage("Start TS preview fail : " + ret1.ToString());
                        // StopTS passes !SaveFile to stopTimeshift, so true here means the capture
                        // file is not kept.
                        atsctv.stopTimeshift(true);

                        Thread.Sleep(1000);
                        ResetModandFreq();
                    }
                    else
                    {
                        // Copies the live volume to the time-shift path so the loudness stays the
                        // same when the audio source switches.
                        int volume = 0;
                        this.atsctv.getVolume(ref volume);
                        this.atsctv.setTSVolume(volume);
                        SetTSStatus(false);
                        return true;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Mute for TimeShifting mode
        /// </summary>
        /// <param name="bMute">Mute, -1:on, 0:toggle, 1:off</param>   
        public bool SetTSMute(int bMute)
        {
            bool ret = false;

            if (this.atsctv != null)
            {
                if (bMute == 0)
                {
                    this.atsctv.getTSMute(ref ret);
                    ret = !ret;
                }
                else if (bMute > 0)
                {
                    ret = true;
                }
                else if (bMute < 0)
                {
                    ret = false;
                }

                // Both branches update the control-bar icon and the start-window button icon
                // together, with their isMute flags, so the two stay in step. Both show the same
                // "Mute" OSD text.
                if (!ret)
                {
                    this.atsctv.setTSMute(false);
                    this.isTSMuteMode = false;

                    Uri ImageUri = new Uri(InitWindow.UIFolder + @"\TVR\Audio_O.png", UriKind.Absolute);
                    ImageSource Image1 = new System.Windows.Media.Imaging.BitmapImage(ImageUri);
                    this.ControlForm.imAudio.Source = Image1;
                    this.ControlForm.isMute = false;

                    ImageUri = new Uri(InitWindow.UIFolder + @"\buttons\Audio_O.png", UriKind.Absolute);
                    Image1 = new System.Windows.Media.Imaging.BitmapImage(ImageUri);
                    InitWindow.StartForm.wpfAudio.imBack.Source = Image1;
                    InitWindow.StartForm.wpfAudio.isMute = false;

                    ShowOSD(Utility.GetLanuageString("Mute", "Mute"));

                    return false;
                }
                else
                {
                    this.atsctv.setTSMute(true);
                    this.isTSMuteMode = true;

                    Uri ImageUri = new Uri(InitWindow.UIFolder + @"\TVR\Mute_O.png", UriKind.Absolute);
                    ImageSource Image1 = new System.Windows.Media.Imaging.BitmapImage(ImageUri);
                    ControlForm.imAudio.Source = Image1;
                    ControlForm.isMute = true;

                    ImageUri = new Uri(InitWindow.UIFolder + @"\buttons\Mute_O.png", UriKind.Absolute);
                    Image1 = new System.Windows.Media.Imaging.BitmapImage(ImageUri);
                    InitWindow.StartForm.wpfAudio.imBack.Source = Image1;
                    InitWindow.StartForm.wpfAudio.isMute = true;

                    ShowOSD(Utility.GetLanuageString("Mute", "Mute"));

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// TimeShifting mode play
        /// </summary>
        public bool PlayTS()
        {
            if (this.atsctv != null)
            {
                this.atsctv.playTS();
                ShowOSD(Utility.GetLanuageString("Play", "Play"));
                isTSPlay = true;
            }

            return false;
        }

        /// <summary>
        /// TimeShifting mode pause
        /// </summary>
        public bool PauseTS()
        {
            if (this.atsctv != null)
            {
                this.atsctv.pauseTS();
                ShowOSD(Utility.GetLanuageString("Pause", "Pause"));
                isTSPlay = false;
            }

            return false;
        }

        /// <summary>
        /// TimeShifting mode backward
        /// </summary>
        public bool BackwardTS()
        {
            int position = 0;
            int duration = 0;

            if (this.atsctv != null)
            {
                int ret = this.atsctv.getTSPlaybackInfo(ref position, ref duration);
                if (ret == 0)
                {
                    if (position != 0)
                    {
                        int i = position - (duration / 5);
                        if (i < 0)
                        {
                            i = 0;
                        }
                        this.atsctv.setTSPosition(i);
                        ShowOSD(Utility.GetLanuageString("Backward", "Backward"));
                    }
                }
                else
                {
                    InitWindow.MainPanel.WriteErrorMessage("ATSC TS backward error");
                }
            }

            return false;
        }

        /// <summary>
        /// TimeShifting mode forward
        /// </summary>
        public bool ForwardTS()
        {
            int position = 0;
            int duration = 0;

            if (this.atsctv != null)
            {
                int ret = this.atsctv.getTSPlaybackInfo(ref position, ref duration);
                if (ret == 0)
                {
                    if (position != duration)
                    {
                        int i = position + (duration / 5);
                        if (i > duration)
                        {
                            i = duration;
                        }
                        this.atsctv.setTSPosition(i);
                        ShowOSD(Utility.GetLanuageString("Forward", "Forward"));
                    }
                }
                else
                {
                    InitWindow.MainPanel.WriteErrorMessage("ATSC TS forward error");
                }
            }

            return false;
        }

        /// <summary>
        /// TimeShifting mode go to begin
        /// </summary>
        public bool GotoBeginTS()
        {
            int ret = atsctv.setTSPosition(0);
            if (ret == 0)
            {
                ShowOSD(Utility.GetLanuageString("GotoBegin", "Go to Begin"));
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// TimeShifting mode go to end
        /// </summary>
        public bool GoToEndTS()
        {
            int position = 0, duration = 0;
            if (this.atsctv != null)
            {
                int ret = this.atsctv.getTSPlaybackInfo(ref position, ref duration);
                if (ret == 0)
                {
                    this.atsctv.setTSPosition(duration - 3);
                    ShowOSD(Utility.GetLanuageString("GotoEnd", "Go to End"));
                }
            }

            return false;
        }

        /// <summary>
        /// Stop TimeShifting
        /// </summary>
        /// <param name="SaveFile">whether save time shifting file</param>  
        public bool StopTS(bool SaveFile)
        {
            if (this.isTSMode)
            {
                if (this.atsctv != null)
                {
                    this.atsctv.stopTimeshift(!SaveFile);

                    UpdateATSCStatus(eATSCStatus.Live);
                    SetTSStatus(true);
                    // Clears this tuner's time text in the shared device table. The shared
                    // start-window label is cleared only when this tuner has focus.
                    InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].TimeMessage = String.Empty;
                    if (InitWindow.MainPanel.FocusDeviceID == DeviceID && InitWindow.MainPanel.FocusTtunerID == TtunerID)
                    {

                        InitWindow.StartForm.lbTime.Content = InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].TimeMessage;
                    }
                    ResetModandFreq();
                    return true;
                }
            }

            return false;
        }

        void TopPanel_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Clearing gMainFormClick tells the click handler, which is still waiting out the
            // double-click time, to skip its single-click action.
            gMainFormClick = false;
            SetFullScreen();
        }

        void TopPanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Stores the press point in panel coordinates as the drag origin. It also makes this T
            // tuner the only focused tuner by clearing every other tuner's focus ID before
            // CheckFocus.
            OldPosition = e.Location;
            this.LeftMouseButtonDown = true;
            InitWindow.MainPanel.FocusDeviceID = this.DeviceID;
            InitWindow.MainPanel.FocusTtunerID = this.TtunerID;
            InitWindow.MainPanel.FocusDtunerID = -1;
            InitWindow.MainPanel.FocusAtunerID = -1;
            InitWindow.MainPanel.FocusFtunerID = -1;
            InitWindow.MainPanel.FocusPtunerID = -1;
            InitWindow.MainPanel.FocusCaptureID = -1;
            InitWindow.MainPanel.FocusCtunerID = -1;
            this.Focus(); 
            InitWindow.MainPanel.CheckFocus();
        }

        void TopPanel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Channel preview windows are neither dragged nor given overlays.
            if (!this.isChannelPreviewMode)
            {
                if (this.tmCheckMouse.Enabled)
                {
                    tmCheckMouse.Enabled = false;
                }
                if (LeftMouseButtonDown)
                {
                    if (WindowState != FormWindowState.Maximized)
                    {
                        // Moves the form by the pointer's offset from the press point. Because the
                        // panel moves with the form, the next event is measured from the same
                        // origin. For example, pressing at (100,50) and moving to (130,40) moves
                        // the form 30 right and 10 up.
                        this.Left = e.X - OldPosition.X + this.Left;
                        this.Top = e.Y - OldPosition.Y + this.Top;

                        // In PIP or POP layout the view windows move by the same offset, so they
                        // keep their place relative to this form.
                        if (MultiViewPIP || MultiViewPOP)
                        {
                            for (int i = 0; i < this.vf.Length; i++)
                            {
                                if (vf[i] != null)
                                {
                                    this.vf[i].Left = e.X - OldPosition.X + vf[i].Left;
                                    this.vf[i].Top = e.Y - OldPosition.Y + vf[i].Top;
                                }
                            }
                        }
                    }
                }
                // The bottom tenth of the form shows ControlForm along the bottom edge, inside the
                // borders; for example, with Height 600 the band is 540 < Y < 600. The pixel
                // values are divided by DPI because the WPF window uses device-independent units.
                if (e.Y > this.Height * 9 / 10 && e.Y < this.Height)
                {
                    if (!this.isChannelPreviewMode && !InitWindow.MainPanel.isHideBar)
                    {
                        double NewTop = this.Top + this.Height - ControlForm.Height - BorderWidth;
                        if (NewTop != ControlForm.Top)
                        {
                            if (this.Width - (this.BorderWidth * 2) > 0)
                            {                                
                                this.ControlForm.Width = (this.Width - (this.BorderWidth * 2)) / InitWindow.MainPanel.DPI;
                            }
                            else
                            {
                                this.ControlForm.Width = 0;
                            }
                            this.ControlForm.Left = (this.Left + this.BorderWidth) / InitWindow.MainPanel.DPI;
                            this.ControlForm.Top = (this.Top + this.Height - this.BorderWidth) / InitWindow.MainPanel.DPI - this.ControlForm.Height;
                        }
                    }
                }
                else if (e.Y < 40 && e.Y > 0)
                {
                    if (!this.isChannelPreviewMode && !InitWindow.MainPanel.isHideBar)
                    {
                        double NewTop = this.Top + BorderWidth;
                        if (NewTop != SizeForm.Top)
                        {
                            this.SizeForm.Top = (this.Top + this.BorderWidth) / InitWindow.MainPanel.DPI;
                            this.SizeForm.Left = (this.Left + this.Width - this.BorderWidth) / InitWindow.MainPanel.DPI - this.SizeForm.Width;                            
                        }
                    }
                }
                else if (e.X > 0 && e.X < 50)
                {
                    if (InitWindow.MainPanel.ShowChList)
                    {
                        ShowCHList();
                    }
                }
                else
                {
                    // Anywhere else, both overlays are moved far above the screen instead of being
                    // closed.
                    ControlForm.Top = -1000;
                    SizeForm.Top = -1000;
                }
            }

            // Only horizontal movement counts. Switching the Enabled flag off and on restarts the
            // timer interval, so the cursor hides only after the pointer rests for a full
            // interval.
            if (e.X != oldp.X)
            {
                if (!this.isCursorShow)
                {
                    this.isCursorShow = true;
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

        void TopPanel_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            LeftMouseButtonDown = false;
        }

        void TopPanel_MouseLeave(object sender, EventArgs e)
        {
            // Stops the hide timer and starts tmCheckMouse, which hides the overlays once the
            // pointer is really outside the form's bounds.
            tmHideCursor.Enabled = false;
            isCursorShow = true;
            if (!this.tmCheckMouse.Enabled)
            {
                this.tmCheckMouse.Enabled = true;
            }
        }

        /// <summary>
        /// Waits about one system double-click time, in 5 ms steps with DoEvents, so that a
        /// double-click can run first and clear gMainFormClick. For example, a 500 ms setting gives
        /// 100 steps. A cleared flag is set back and the click is ignored.
        /// </summary>
        void TopPanel_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            int i = 0;
            i = Utility.GetDoubleClickTime() / 5;
            while (i > 0)
            {
                System.Threading.Thread.Sleep(5);
                System.Windows.Forms.Application.DoEvents();
                i--;
            }

            if (!gMainFormClick)
            {
                gMainFormClick = true;
                return;
            }

            // When maximized, each single click toggles the start panel. While this form is
            // TopMost, the start window's Topmost follows the panel, and CheckTopMost runs when
            // the panel is hidden.
            if (this.WindowState == FormWindowState.Maximized)
            {
                if (!ShowPanel)
                {
                    if (TopMost)
                    {
                        InitWindow.StartForm.Topmost = true;
                    }
                    InitWindow.StartForm.Focus();
                    ShowPanel = true;
                }
                else
                {
                    if (TopMost)
                    {
                        InitWindow.StartForm.Topmost = false;
                        InitWindow.MainPanel.CheckTopMost();
                    }
                    ShowPanel = false;
                }
            }
        }

        void plTimeShifting_SizeChanged(object sender, EventArgs e)
        {
            // A zero width, as when minimized, skips the renderer resize.
            if (plTimeShifting.Width > 0)
            {
                if (this.isTSMode && this.atsctv != null)
                {
                    this.atsctv.resizeTS();
                }
            }
            // Keeps the time-shift panel on exactly the same bounds as plTV, so switching between
            // the two panels does not move the picture.
            this.plTimeShifting.Width = this.plTV.Width;
            this.plTimeShifting.Height = this.plTV.Height;
            this.plTimeShifting.Left = this.plTV.Left;
            this.plTimeShifting.Top = this.plTV.Top;
        }

        void plTV_LocationChanged(object sender, EventArgs e)
        {
            // In channel preview, TopPanel follows plTV's position and, below, its size, so the
            // two stay in step.
            if (this.isChannelPreviewMode)
            {
                this.TopPanel.Left = this.plTV.Left;
                this.TopPanel.Top = this.plTV.Top;
            }
        }

        void plTV_SizeChanged(object sender, EventArgs e)
        {
            if (this.isChannelPreviewMode)
            {
                this.TopPanel.Width = this.plTV.Width;
                this.TopPanel.Height = this.plTV.Height;
            }
            // The video is rescaled only for a positive width.
            if (plTV.Width > 0)
            {
                if (this.atsctv != null)
                {
                    this.atsctv.resize();
                }
            }
        }

        /// <summary>
        /// OSD Message timer.
        /// </summary>
        void OSDtimer_Tick(object sender, System.EventArgs e)
        {
            // One-shot timer: it moves the OSD window off screen, empties its text and disables
            // itself.
            this.OSDForm.Top = -1000;
            this.OSDForm.tbOSD.Text = String.Empty;
            this.OSDtimer.Enabled = false;
        }

        /// <summary>
        /// Channel List timer.
        /// </summary>
        void CHListTimer_Tick(object sender, System.EventArgs e)
        {
            // In normal mode it hides the list and clears the selection and all 11 index slots. In
            // OEM mode a locked list stays visible and the timer keeps running, so it tries again
            // on the next tick.
            if (!InitWindow.MainPanel.isOEM)
            {
                this.CHListForm.Top = -1000;
                this.CHListTimer.Enabled = false;
                this.CHListForm.SelectedChannel = -1;
                for (int i = 0; i < 11; i++)
                {
                    this.CHListForm.lbIndex[i] = -1;
                }
            }
            else
            {
                if (!this.ChannelListWindow.isLock)
                {
                    this.CHListTimer.Enabled = false;
                    this.ChannelListWindow.Top = -3000;
                }
            }
        }

        /// <summary>
        /// Switch channel.	
        /// </summary>
        void tmSwitchChannel_Tick(object sender, System.EventArgs e)
        {
            // One-shot timer. keyChar holds a 1-based channel number typed on the keyboard and is
            // turned into a 0-based index. For example, 12 with 20 channels switches to index 11,
            // while 25 is ignored and keyChar keeps its value.
            this.tmSwitchChannel.Enabled = false;
            this.pkeyChar = 0;
            if (this.keyChar > 0)
            {
                if (this.keyChar <= this.tInfo.Length)
                {
                    SwitchChannel(keyChar - 1);
                    this.keyChar = 0;
                }
            }
        }

        /// <summary>
        /// Display current DTV program A/V information and check channel information.
        /// </summary>
        void Signaltimer_Tick(object sender, System.EventArgs e)
        {
            // Needs a device and a selected channel. Radio channels, which have a video PID of 0,
            // skip the resolution check.
            int SignalStrength = 0;
            int SignalQuality = 0;

            if (this.atsctv == null)
            {
                return;
            }
            if (this.ChannelNow < 0 || this.tInfo.Length <= 0)
            {
                return;
            }
            if (this.tInfo[ChannelNow].VideoPID != 0)
            {                
                // Writes the shared pWidth and pHeight that TimeShiftingFunction checks. A value
                // of -1 means the dimension is not known yet.
                this.atsctv.getVideoDimension(ref pWidth, ref pHeight);
                if (pWidth != -1 && pHeight != -1)
                {
                    if (this.ChannelMessage != String.Empty)
                    {
                        if (InitWindow.MainPanel.FocusDeviceID == this.DeviceID && InitWindow.MainPanel.FocusTtunerID == this.TtunerID)
                        {
                            InitWindow.StartForm.lbChannel.Content = ChannelMessage + "(" + pWidth + " x " + pHeight + ")";
                        }
                    }

                    // Greys out the time-shift buttons in both windows for video taller than 720
                    // rows, the same limit TimeShiftingFunction refuses.
                    if (pHeight > 720)
                    {
                        Uri ImageUri = new Uri(InitWindow.UIFolder + @"\TVR\TimeShifting_D.png", UriKind.Absolute);
                        System.Windows.Media.ImageSource Image1 = new System.Windows.Media.Imaging.BitmapImage(ImageUri);                        
                        ControlForm.imTimeShifting.Source = Image1;
                        ControlForm.imTimeShifting.IsEnabled = false;

                        ImageUri = new Uri(InitWindow.UIFolder + @"Buttons\TimeShifting_D.png", UriKind.Absolute);
                        Image1 = new System.Windows.Media.Imaging.BitmapImage(ImageUri);
                        InitWindow.StartForm.wpfTimeShifting.imBack.Source = Image1;
                        InitWindow.StartForm.wpfTimeShifting.IsEnabled = false;
                    }
                    else
                    {
                        Uri ImageUri = new Uri(InitWindow.UIFolder + @"\TVR\TimeShifting.png", UriKind.Absolute);
                        System.Windows.Media.ImageSource Image1 = new System.Windows.Media.Imaging.BitmapImage(ImageUri);
                        ControlForm.imTimeShifting.Source = Image1;
                        ControlForm.imTimeShifting.IsEnabled = true;

                        ImageUri = new Uri(InitWindow.UIFolder + @"Buttons\TimeShifting.png", UriKind.Absolute);
                        Image1 = new System.Windows.Media.Imaging.BitmapImage(ImageUri);
                        InitWindow.StartForm.wpfTimeShifting.imBack.Source = Image1;
                        InitWindow.StartForm.wpfTimeShifting.IsEnabled = true;
                    }
                }
            }
            else
            {
                if (this.ChannelMessage != String.Empty)
                {
                    if (InitWindow.MainPanel.FocusDeviceID == this.DeviceID && InitWindow.MainPanel.FocusTtunerID == this.TtunerID)
                    {
                        InitWindow.StartForm.lbChannel.Content = ChannelMessage;
                    }
                }
            }

            // The signal bars and tooltip are updated only when strength can be read and this
            // tuner has focus.
            int ret = this.atsctv.getSignalStrength(ref SignalStrength);
            if (ret == 0)
            {
                if (InitWindow.MainPanel.FocusDeviceID == this.DeviceID && InitWindow.MainPanel.FocusTtunerID == this.TtunerID)
                {
                    this.atsctv.getSignalQuality(ref SignalQuality);

                    // Maps quality to bars: 0 gives 0 bars, 1–20 gives 1, 21–40 gives 2, 41–60
                    // gives 3, 61–80 gives 4, and above 80 gives 5. For example, 55 shows 3 bars,
                    // and a negative value leaves the icon as it was.
                    if (SignalQuality == 0)
                    {
                        Uri ImageUri = new Uri(InitWindow.UIFolder + @"\Signal\FSO_0_Bars.png", UriKind.Absolute);
                        System.Windows.Media.ImageSource Image1 = new System.Windows.Media.Imaging.BitmapImage(ImageUri);
                        InitWindow.StartForm.imSignal.Source = Image1;
                    }
                    else if (SignalQuality > 0 && SignalQuality <= 20)
                    {
                        Uri ImageUri = new Uri(InitWindow.UIFolder + @"\Signal\FSO_1_Bars.png", UriKind.Absolute);
                        System.Windows.Media.ImageSource Image1 = new System.Windows.Media.Imaging.BitmapImage(ImageUri);
                        InitWindow.StartForm.imSignal.Source = Image1;
                    }
                    else if (SignalQuality > 20 && SignalQuality <= 40)
                    {
                        Uri ImageUri = new Uri(InitWindow.UIFolder + @"\Signal\FSO_2_Bars.png", UriKind.Absolute);
                        System.Windows.Media.ImageSource Image1 = new System.Windows.Media.Imaging.BitmapImage(ImageUri);
                        InitWindow.StartForm.imSignal.Source = Image1;
                    }
                    else if (SignalQuality > 40 && SignalQuality <= 60)
                    {
                        Uri ImageUri = new Uri(InitWindow.UIFolder + @"\Signal\FSO_3_Bars.png", UriKind.Absolute);
                        System.Windows.Media.ImageSource Image1 = new System.Windows.Media.Imaging.BitmapImage(ImageUri);
                        InitWindow.StartForm.imSignal.Source = Image1;
                    }
                    else if (SignalQuality > 60 && SignalQuality <= 80)
                    {
                        Uri ImageUri = new Uri(InitWindow.UIFolder + @"\Signal\FSO_4_Bars.png", UriKind.Absolute);
                        System.Windows.Media.ImageSource Image1 = new System.Windows.Media.Imaging.BitmapImage(ImageUri);
                        InitWindow.StartForm.imSignal.Source = Image1;
                    }
                    else if (SignalQuality > 80)
                    {
                        Uri ImageUri = new Uri(InitWindow.UIFolder + @"\Signal\FSO_5_Bars.png", UriKind.Absolute);
                        System.Windows.Media.ImageSource Image1 = new System.Windows.Media.Imaging.BitmapImage(ImageUri);
                        InitWindow.StartForm.imSignal.Source = Image1;
                    }
                    // The placeholder picture gives way to the video panel once the channel has
                    // video and is not scrambled.
                    if (this.pbTop.Visible)
                    {
                        if (tInfo[ChannelNow].VideoPID != 0 && !tInfo[ChannelNow].IsScrambled)
                        {
                            this.pbTop.Visible = false;
                            this.plTV.Visible = true;
                        }
                    }
                    InitWindow.StartForm.imSignal.ToolTip = Utility.GetLanuageString("Signal", "Signal") + ":" + SignalStrength + " " + Utility.GetLanuageString("Quality", "Quality") + ":" + SignalQuality + "%";
                }
            }

        }

        void tmCaptureTime_Tick(object sender, System.EventArgs e)
        {
            // Counts elapsed seconds and formats them as hours, minutes and seconds. For example,
            // 3725 gives second 5, minute (3720 / 60) % 60 = 2 and hour 1, so "01:02:05". Hours do
            // not wrap.
            this.capturetime++;
            int second = 0, minute = 0, hour = 0;
            second = this.capturetime % 60;
            minute = ((this.capturetime - second) / 60) % 60;
            hour = this.capturetime / 3600;
            this.TimeMessage = String.Format("{0:00}:{1:00}:{2:00}", hour, minute, second);
            if (InitWindow.MainPanel.FocusDeviceID == this.DeviceID && InitWindow.MainPanel.FocusTtunerID == this.TtunerID)
            {
                InitWindow.StartForm.lbTime.Content = this.TimeMessage;
            }

        }

        void tmHideCursor_Tick(object sender, System.EventArgs e)
        {
            this.isCursorShow = false;
        }

        /// <summary>
        /// Mouse Over timer
        /// </summary>
        void tmCheckMouse_Tick(object sender, System.EventArgs e)
        {
            // Keeps polling while the pointer is inside the form's bounds. Once it leaves
            // horizontally or vertically, both overlays are moved off screen and polling stops.
            if (System.Windows.Forms.Cursor.Position.X < this.Left || System.Windows.Forms.Cursor.Position.X > this.Left + this.Width)
            {
                ControlForm.Top = -1000;
                SizeForm.Top = -1000;
                tmCheckMouse.Enabled = false;
                return;
            }

            if (System.Windows.Forms.Cursor.Position.Y < this.Top || System.Windows.Forms.Cursor.Position.Y > this.Top + this.Height)
            {
                ControlForm.Top = -1000;
                SizeForm.Top = -1000;
                this.tmCheckMouse.Enabled = false;
            }
        }

        /// <summary>
        /// Show EPG timer.
        /// </summary>
        public void tmShowEPG_Tick(object sender, System.EventArgs e)
        {
            // Keeps polling the EPG until a third program entry exists, then stops the timer and
            // shows the programs once.
            this.GetCurrentEPG();
            if (this.EPGProgram[2] != null)
            {
                tmShowEPG.Enabled = false;
                ShowEPG(this.EPGProgram);
            }
        }

        /// <summary>
        /// Hide EPG timer.
        /// </summary>
        void tmHideEPG_Tick(object sender, System.EventArgs e)
        {
            this.EPGForm.Top = -1000;
            this.EPGForm.tbOSD.Text = String.Empty;
            this.tmHideEPG.Enabled = false;
        }

        /// <summary>
        /// Check the mouse wheele is stop.
        /// </summary>
        void tmWheel_Tick(object sender, System.EventArgs e)
        {
            // offect holds the wheel steps gathered while the wheel turned and is applied once the
            // wheel stops. For example, ChannelNow 4 with offect -2 switches to index 2. Any range
            // check is left to SwitchChannel.
            this.tmWheel.Enabled = false;
            this.SwitchChannel(this.ChannelNow + offect);
            this.offect = 0;
        }

        void tmDiskFreeSpace_Tick(object sender, System.EventArgs e)
        {
            // Checks the free space on VideoFolder's volume. A failed query raises a
            // Win32Exception carrying the last system error, which is caught and logged, so the
            // timer continues.
            try
            {
                string destDrive = InitWindow.MainPanel.VideoFolder;
                ulong FreeBytesAvailable, TotalNumberOfBytes, TotalNumberOfFreeBytes;
                bool success = Utility.GetDiskFreeSpaceEx(destDrive, out FreeBytesAvailable, out TotalNumberOfBytes, out TotalNumberOfFreeBytes);

                if (!success)
                {
                    throw new System.ComponentModel.Win32Exception();
                }

                // Uses the total free bytes on the volume, not the per-user FreeBytesAvailable,
                // divided twice by 1024 to get megabytes. For example, 400 MB free is below 500
                // and triggers Recording(false, -1).
                double everySecond = TotalNumberOfFreeBytes / 1024d; //free space in Kbytes
                double everyMinute = everySecond / 1024d; //free space in Mb

                if (everyMinute < 500)
                {
                    Recording(false, -1);
                }
            }
            catch (Exception ee)
            {
                InitWindow.MainPanel.WriteErrorMessage("FileSizeLimit error: " + ee.Message);
            }
        }
    }


    #pragma warning restore 1591
}
