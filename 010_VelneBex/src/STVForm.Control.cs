/*
 * Event handlers and public methods of the satellite TV form cover recording limits, scheduled
 * recordings, multi-view windows, PIP/POP modes, time-shifting and focus. Menu clicks and timers
 * call into the satelliteTV object, which does the playback and capture. Multi-view runs in a
 * fixed order: stop, enableMultiView, one SViewForm per view tied to the player with
 * setMultiViewOwner and setMultiViewProgram, then run; StopMultiView undoes it. Time-shifting
 * starts in TimeShiftingFunction and ends in StopTS, and SetTSStatus switches the panels, audio
 * and control bar between the two states. The methods share vf, mvChannel, multiVF, chCount,
 * ChannelNow, sInfo and the PIP/POP and mute flags.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TalviVelUtility;
using TalviVel.GC;
using TalviVel.GC.DigitalType;
using VelneBex.STV;

namespace VelneBex
{
    public partial class STVForm
    {

        /// <summary>
        /// Counts ticks in the timer's Tag, which starts as null and so converts to 0. When the
        /// count reaches RecordTimeLimit, the recording is stopped. With RecordTimeLimit 3, ticks
        /// one and two only count, and the third tick stops the recording. The limit is in ticks,
        /// so its real length depends on the timer's interval.
        /// </summary>
        private void tmRecordingTimeLimit_Tick(object sender, EventArgs e)
        {
            // While a scheduled recording runs, tmSchedule decides when it ends, so this limit
            // timer switches itself off. The current tick still runs to the end.
            if (tmSchedule.Enabled)
            {
                tmRecordingTimeLimit.Enabled = false;
            }

            int iDuration = Convert.ToInt32(tmRecordingTimeLimit.Tag);

            iDuration++;
            // This is the same Recording(false, -1) call that tmSchedule uses to end a recording.
            if (iDuration >= RecordTimeLimit)
            {
                Recording(false,-1);
            }

            // The new count is written back even after the recording stops; the Tag is not reset
            // here.
            tmRecordingTimeLimit.Tag = iDuration;
        }

        /// <summary>
        /// Checks the size of the file being recorded and stops the recording once it passes
        /// FileSizeLimit megabytes.
        /// </summary>
        private void tmFileSizeLimit_Tick(object sender, EventArgs e)
        {
            if (tmSchedule.Enabled)
            {
                tmFileSizeLimit.Enabled = false;
            }

            // Any exception is logged and the tick ends while the timer keeps running. One example
            // is FileNotFoundException from Length when the file does not exist yet.
            try
            {
                string recFileName;

                // The extension has to match the one the recording was started with, or the size
                // is read from the wrong file.
                if (CaptureTS)
                {
                    recFileName = InitWindow.MainPanel.VideoFolder + "\\" + RecordingFileName + ".ts";
                }
                else
                {
                    recFileName = InitWindow.MainPanel.VideoFolder + "\\" + RecordingFileName + ".mpg";
                }

                FileInfo fi = new FileInfo(recFileName);

                // The division runs on the long byte count before it is stored as a float, so the
                // value is whole megabytes. For example, 1,572,864 bytes gives 1, not 1.5.
                float fFilsSize = fi.Length / 1024 / 1024;

                // The test is strictly greater than. With FileSizeLimit 500, a file of exactly 500
                // MB keeps recording.
                if (fFilsSize > FileSizeLimit)
                {
                    Recording(false,-1);
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("FileSizeLimit error: " + ex.Message);
            }
        }

        /// <summary>
        /// Fires once the scheduled item's duration has passed, since StartScheduledRecord sets the
        /// interval. It stops the recording and then notifies the "Scheduled Record" window, if one
        /// is open.
        /// </summary>
        private void tmSchedule_Tick(object sender, EventArgs e)
        {
            Recording(false,-1);

            string strFormTitle = "Scheduled Record";

            // FindWindow with a null class name matches on the title alone and returns 0 when no
            // such window exists, so the message is sent only to a window that is present.
            int WinWin = TalviVelUtility.Utility.FindWindow(null, strFormTitle);
            if (WinWin != 0)
            {
                TalviVelUtility.Utility.SendMessage(WinWin, 9502, 0, 0);
            }
        }

        /// <summary>
        /// A scheduled recording (the panel's message 9501): tunes the item's channel, starts a TS or
        /// PS recording and lets tmSchedule end it after the item's duration.
        /// </summary>
        public void StartScheduledRecord(int channel, bool TS, TimeSpan duration)
        {
            // The channel is switched first, so the recording that starts next captures the new
            // channel.
            SwitchChannel(channel);
            Recording(TS, 1);
            // isCaptureMode is read after Recording returns, so the stop timer is armed only if
            // the form is in capture mode at that point. Otherwise no automatic stop is set. A
            // 90-minute duration gives an interval of 5,400,000 ms.
            if (isCaptureMode)
            {
                tmSchedule.Interval = (int)duration.TotalMilliseconds;
                tmSchedule.Enabled = true;
            }
        }

        /// <summary>
        /// Starts multi-view with one window for each channel listed in mvChannel, each with its
        /// own video format. It does nothing when chCount is 0.
        /// </summary>
        private void msiStartMV_Click(object sender, EventArgs e)
        {
            int ret = -1;

            if (chCount > 0)
            {
                multiVF = new VideoFormat[chCount];
                for (int i = 0; i < chCount; i++)
                {
                    // The formats are kept in the multiVF field, because SwitchMVChannel later
                    // passes this array back to the player.
                    multiVF[i] = (VideoFormat)sInfo[mvChannel[i]].VideoType;
                }

                // Playback stops before the layout changes and restarts with run() only after
                // every view has its window and program.
                satelliteTV.stop();
                try
                {
                    ret = satelliteTV.enableMultiView((uint)chCount, multiVF);
                }
                catch
                {
                    MessageBox.Show("Out of memory");
                    TVForm_FormClosed(null, null);
                    this.Close();
                    return;
                }

                // Windows, menus and run() happen only on a zero result; any other value leaves
                // this method with no further change.
                if (ret == 0)
                {
                    vf = new SViewForm[chCount];
                    for (int i = 0; i < vf.Length; i++)
                    {
                        vf[i] = new SViewForm();
                        // Views sit on a three-column grid: column i % 3, row i / 3, each cell a
                        // third of the form and offset by 1/24. For a 1200x900 form at (0,0), view
                        // 4 is in column 1, row 1, at Left 450 and Top 337, sized 300x225.
                        vf[i].Left = this.Left + (this.Width / 3) * (i % 3) + this.Width / 24;
                        vf[i].Top = this.Top + (this.Height / 3) * (i / 3) + this.Height / 24;
                        vf[i].Width = this.Width / 4;
                        vf[i].Height = this.Height / 4;

                        // The view window receives the device, tuner and slot it belongs to.
                        vf[i].DeviceID = DeviceID;
                        vf[i].StunerID = StunerID;
                        vf[i].ViewID = i;

                        vf[i].TopMost = true;
                        vf[i].TopMost = false;

                        // The main panel owns the view windows at first; the PIP/POP toggles below
                        // make this form their owner.
                        vf[i].Owner = InitWindow.MainPanel;
                        vf[i].Show();

                        // Ties the player's view i to this window's plTV panel, so the panel's
                        // handle is where that view is drawn.
                        satelliteTV.setMultiViewOwner((uint)i, vf[i].plTV.Handle);

                        // Built from the stored channel entry. The Bandwidth field is filled from
                        // the channel's Symbolrate.
                        DVBTCHInfo programInfo = new DVBTCHInfo();
                        programInfo.Frequency = Convert.ToInt32(sInfo[mvChannel[i]].Frequency);
                        programInfo.Bandwidth = sInfo[mvChannel[i]].Symbolrate;
                        programInfo.PMTPID = Convert.ToInt32(sInfo[mvChannel[i]].PMTPID);
                        programInfo.ServiceID = Convert.ToInt32(sInfo[mvChannel[i]].ServiceID);
                        programInfo.Video.PID = Convert.ToInt32(sInfo[mvChannel[i]].VideoPID);
                        // A video PID of 0 means the entry has no video. The window then shows
                        // Radio.png over an area the size of this form's plTV and hides its own
                        // video panel.
                        if (programInfo.Video.PID == 0)
                        {
                            vf[i].pbTop.ImageLocation = InitWindow.UIFolder + "\\Radio.png";
                            vf[i].pbTop.Left = plTV.Left;
                            vf[i].pbTop.Top = plTV.Top;
                            vf[i].pbTop.Width = plTV.Width;
                            vf[i].pbTop.Height = plTV.Height;
                            vf[i].pbTop.Visible = true;
                            vf[i].plTV.Visible = false;
                        }

                        programInfo.Video.Type = Convert.ToInt32(sInfo[mvChannel[i]].VideoType);

                        // Only the first audio track is passed, and CurrentAudioIndex 0 selects
                        // it. A channel whose audio arrays are empty throws
                        // IndexOutOfRangeException here.
                        AudioInfo packageAudio = new AudioInfo(
                            Convert.ToInt32(sInfo[mvChannel[i]].AudioType[0])
                            , Convert.ToInt32(sInfo[mvChannel[i]].AudioPID[0])
                            , sInfo[mvChannel[i]].AudioDescript[0]);
                        programInfo.Audio.Clear();
                        programInfo.Audio.Add(packageAudio);

                        programInfo.CurrentAudioIndex = 0;
                        ret = satelliteTV.setMultiViewProgram((uint)i, programInfo);
                        satelliteTV.setMultiViewKeepRatio((uint)i, true);
                        satelliteTV.resizeMultiView((uint)i);
                    }

                    satelliteTV.run();

                    // Multi-view controls replace the start and stream items until StopMultiView
                    // restores them.
                    msiStopMV.Visible = true;
                    msiPIPMV.Visible = true;
                    msiPOPMV.Visible = true;
                    msiStartMV.Visible = false;
                    msiStream.Visible = false;

                    // Both mode flags are false before multi-view starts, so each toggle handler
                    // acts as "turn on": the POP path shows borders and the PIP path hides them.
                    if (InitWindow.MainPanel.MVPOP)
                    {
                        msiPOPMV_Click(null, null);
                    }
                    else
                    {
                        msiPIPMV_Click(null, null);
                    }

                    // SwitchChannel retunes the main view after the player has been restarted in
                    // multi-view.
                    UpdateSTVStatus(eSTVStatus.MultiView);
                    SwitchChannel(ChannelNow);
                }
            }
        }

        private void msiStopMV_Click(object sender, EventArgs e)
        {
            StopMultiView();
        }

        /// <summary>
        /// Toggles between PIP, where view windows have no borders, and POP, where they do. Every
        /// click leaves exactly one of MultiViewPIP and MultiViewPOP true. Both branches put the
        /// windows back on the grid and resize each player view.
        /// </summary>
        private void msiPIPMV_Click(object sender, EventArgs e)
        {
            // If PIP is already on, this click switches to POP.
            if (MultiViewPIP)
            {
                msiPIPMV.ForeColor = Color.Black;
                MultiViewPIP = false;
                msiPOPMV.ForeColor = Color.Red;
                MultiViewPOP = true;

                for (int i = 0; i < vf.Length; i++)
                {
                    vf[i].Left = this.Left + (this.Width / 3) * (i % 3) + this.Width / 24;
                    vf[i].Top = this.Top + (this.Height / 3) * (i / 3) + this.Height / 24;
                    vf[i].Width = this.Width / 4;
                    vf[i].Height = this.Height / 4;

                    // With this form as owner, the view windows stay in front of it and minimize
                    // with it.
                    vf[i].Owner = this;
                    vf[i].ShowBorders();
                    vf[i].BringToFront();

                    // Each view is resized after its window moves, so the video fits the new
                    // window bounds.
                    satelliteTV.resizeMultiView((uint)i);
                }
            }
            else
            {
                msiPIPMV.ForeColor = Color.Red;
                MultiViewPIP = true;
                msiPOPMV.ForeColor = Color.Black;
                MultiViewPOP = false;

                for (int i = 0; i < vf.Length; i++)
                {
                    vf[i].Left = this.Left + (this.Width / 3) * (i % 3) + this.Width / 24;
                    vf[i].Top = this.Top + (this.Height / 3) * (i / 3) + this.Height / 24;
                    vf[i].Width = this.Width / 4;
                    vf[i].Height = this.Height / 4;

                    vf[i].Owner = this;
                    vf[i].HideBorders();
                    vf[i].BringToFront();

                    satelliteTV.resizeMultiView((uint)i);
                }
            }
        }

        /// <summary>
        /// Mirror of msiPIPMV_Click. If POP is already on, the click switches to PIP, borderless;
        /// otherwise it switches to POP, with borders.
        /// </summary>
        private void msiPOPMV_Click(object sender, EventArgs e)
        {
            if (MultiViewPOP)
            {
                msiPOPMV.ForeColor = Color.Black;
                MultiViewPOP = false;
                msiPIPMV.ForeColor = Color.Red;
                MultiViewPIP = true;

                for (int i = 0; i < vf.Length; i++)
                {
                    vf[i].Left = this.Left + (this.Width / 3) * (i % 3) + this.Width / 24;
                    vf[i].Top = this.Top + (this.Height / 3) * (i / 3) + this.Height / 24;
                    vf[i].Width = this.Width / 4;
                    vf[i].Height = this.Height / 4;

                    vf[i].Owner = this;
                    vf[i].HideBorders();
                    vf[i].BringToFront();

                    satelliteTV.resizeMultiView((uint)i);
                }
            }
            else
            {
                msiPOPMV.ForeColor = Color.Red;
                MultiViewPOP = true;
                msiPIPMV.ForeColor = Color.Black;
                MultiViewPIP = false;

                for (int i = 0; i < vf.Length; i++)
                {
                    vf[i].Left = this.Left + (this.Width / 3) * (i % 3) + this.Width / 24;
                    vf[i].Top = this.Top + (this.Height / 3) * (i / 3) + this.Height / 24;
                    vf[i].Width = this.Width / 4;
                    vf[i].Height = this.Height / 4;

                    vf[i].Owner = this;
                    vf[i].ShowBorders();
                    vf[i].BringToFront();

                    satelliteTV.resizeMultiView((uint)i);
                }
            }
        }

        /// <summary>
        /// Toggles the main panel's PIP setting and the local MainPIP flag. Turning PIP on also
        /// clears MainPOP; turning it off touches only PIP.
        /// </summary>
        private void msiPIP_Click(object sender, EventArgs e)
        {
            if (MainPIP)
            {
                msiPIP.ForeColor = Color.Black;
                InitWindow.MainPanel.PIP = false;
                MainPIP = false;
            }
            else
            {
                msiPIP.ForeColor = Color.Red;
                InitWindow.MainPanel.PIP = true;
                MainPIP = true;
                MainPOP = false;
            }
        }

        /// <summary>
        /// Mirror of msiPIP_Click: turning POP on also clears MainPIP.
        /// </summary>
        private void msiPOP_Click(object sender, EventArgs e)
        {
            if (MainPOP)
            {
                msiPOP.ForeColor = Color.Black;
                InitWindow.MainPanel.POP = false;
                MainPOP = false;
            }
            else
            {
                msiPOP.ForeColor = Color.Red;
                InitWindow.MainPanel.POP = true;
                MainPOP = true;
                MainPIP = false;
            }
        }

        /// <summary>
        /// Swaps channels between the main view and view iViewID. With ChannelNow 5 and
        /// mvChannel[2] = 8, view 2 starts showing 5 and then the main view is tuned to 8. It does
        /// nothing while capturing.
        /// </summary>
        public void SwitchMVChannel(int iViewID)
        {
            if (isCaptureMode)
            {
                return;
            }

            DVBTCHInfo programInfo = new DVBTCHInfo();

            programInfo.Frequency = Convert.ToInt32(sInfo[ChannelNow].Frequency);
            programInfo.Bandwidth = sInfo[ChannelNow].Symbolrate;
            programInfo.PMTPID = Convert.ToInt32(sInfo[ChannelNow].PMTPID);
            programInfo.ServiceID = Convert.ToInt32(sInfo[ChannelNow].ServiceID);
            programInfo.Video.PID = Convert.ToInt32(sInfo[ChannelNow].VideoPID);

            // Unlike multi-view creation, this resets both cases: a view that showed the radio
            // picture gets its video panel back when the new channel has video.
            if (programInfo.Video.PID == 0)
            {
                vf[iViewID].pbTop.ImageLocation = InitWindow.UIFolder + "\\Radio.png";
                vf[iViewID].pbTop.Left = plTV.Left;
                vf[iViewID].pbTop.Top = plTV.Top;
                vf[iViewID].pbTop.Width = plTV.Width;
                vf[iViewID].pbTop.Height = plTV.Height;
                vf[iViewID].pbTop.Visible = true;
                vf[iViewID].plTV.Visible = false;
            }
            else
            {
                vf[iViewID].pbTop.Visible = false;
                vf[iViewID].plTV.Visible = true;
            }

            programInfo.Video.Type = Convert.ToInt32(sInfo[ChannelNow].VideoType);

            AudioInfo packageAudio = new AudioInfo(
                Convert.ToInt32(sInfo[ChannelNow].AudioType[0])
                , Convert.ToInt32(sInfo[ChannelNow].AudioPID[0])
                , sInfo[ChannelNow].AudioDescript[0]);
            programInfo.Audio.Clear();
            programInfo.Audio.Add(packageAudio);

            programInfo.CurrentAudioIndex = 0;

            // The view's old channel is read before mvChannel is overwritten; the final
            // SwitchChannel needs it to complete the swap.
            int iTVChannel = mvChannel[iViewID];

            // The view format is sent again only when the two channels' video types differ. The
            // new type goes into the first slot of multiVF, and that array is passed with the view
            // index.
            if (sInfo[iTVChannel].VideoType != sInfo[ChannelNow].VideoType)
            {
                multiVF[0] = (VideoFormat)sInfo[ChannelNow].VideoType;
                satelliteTV.setMultiViewFormat((uint)iViewID, multiVF);
            }

            satelliteTV.setMultiViewProgram((uint)iViewID, programInfo);
            // mvChannel keeps the same index as the view, so it must be updated when the view's
            // program changes.
            mvChannel[iViewID] = ChannelNow;

            // The main view is retuned last, to the channel the view showed before.
            SwitchChannel(iTVChannel);

        }

        /// <summary>
        /// Starts multi-view with iCount windows, all showing the current channel in the same
        /// format. mvChannel is rebuilt so that each entry is ChannelNow.
        /// </summary>
        private void MultiMultiView(int iCount)
        {
            int ret = -1;

            VideoFormat[] format = new VideoFormat[iCount];

            // Cleared first so that, after the loop, the list index matches the view index.
            mvChannel.Clear();

            for (int i = 0; i < iCount; i++)
            {
                format[i] = (VideoFormat)sInfo[ChannelNow].VideoType;
            }

            satelliteTV.stop();
            try
            {
                // Any exception is handled as in msiStartMV: an out-of-memory message, then the
                // form closes.
                ret = satelliteTV.enableMultiView((uint)iCount, format);
            }
            catch
            {
                MessageBox.Show("Out of memory");
                TVForm_FormClosed(null, null);
                this.Close();
                return;
            }

            // vf is replaced before the result is checked. On failure it holds iCount null
            // entries.
            vf = new SViewForm[iCount];
            if (ret == 0)
            {
                // One program description is built and shared by every view, since all views show
                // ChannelNow.
                DVBTCHInfo programInfo = new DVBTCHInfo();
                programInfo.Frequency = Convert.ToInt32(sInfo[ChannelNow].Frequency);
                programInfo.Bandwidth = sInfo[ChannelNow].Symbolrate;
                programInfo.PMTPID = Convert.ToInt32(sInfo[ChannelNow].PMTPID);
                programInfo.ServiceID = Convert.ToInt32(sInfo[ChannelNow].ServiceID);
                programInfo.Video.PID = Convert.ToInt32(sInfo[ChannelNow].VideoPID);
                programInfo.Video.Type = Convert.ToInt32(sInfo[ChannelNow].VideoType);
                AudioInfo packageAudio = new AudioInfo(
                    Convert.ToInt32(sInfo[ChannelNow].AudioType[0])
                    , Convert.ToInt32(sInfo[ChannelNow].AudioPID[0])
                    , sInfo[ChannelNow].AudioDescript[0]);
                programInfo.Audio.Clear();
                programInfo.Audio.Add(packageAudio);

                programInfo.CurrentAudioIndex = 0;

                for (int i = 0; i < iCount; i++)
                {
                    vf[i] = new SViewForm();
                    // Same grid as msiStartMV. Nine views fill rows 0 to 2 of the three columns.
                    vf[i].Left = this.Left + (this.Width / 3) * (i % 3) + this.Width / 24;
                    vf[i].Top = this.Top + (this.Height / 3) * (i / 3) + this.Height / 24;
                    vf[i].Width = this.Width / 4; ;
                    vf[i].Height = this.Height / 4; ;

                    vf[i].DeviceID = DeviceID;
                    vf[i].StunerID = StunerID;
                    vf[i].ViewID = i;

                    vf[i].TopMost = true;
                    vf[i].TopMost = false;

                    vf[i].Owner = InitWindow.MainPanel;
                    if (programInfo.Video.PID == 0)
                    {
                        vf[i].pbTop.ImageLocation = InitWindow.UIFolder + "\\Radio.png";
                        vf[i].pbTop.Left = plTV.Left;
                        vf[i].pbTop.Top = plTV.Top;
                        vf[i].pbTop.Width = plTV.Width;
                        vf[i].pbTop.Height = plTV.Height;
                        vf[i].pbTop.Visible = true;
                        vf[i].plTV.Visible = false;
                    }

                    // Shown only after the radio picture setup, so a window without video never
                    // flashes its empty video panel.
                    vf[i].Show();

                    satelliteTV.setMultiViewOwner((uint)i, vf[i].plTV.Handle);
                    satelliteTV.setMultiViewProgram((uint)i, programInfo);

                    // Entry i records the channel of view i, which SwitchMVChannel relies on.
                    mvChannel.Add(ChannelNow);

                    satelliteTV.setMultiViewKeepRatio((uint)i, true);
                    satelliteTV.resizeMultiView((uint)i);
                }
            }

            // run() is called even when enableMultiView failed, so playback resumes. The menus and
            // mode stay unchanged in that case.
            satelliteTV.run();
            if (ret != 0)
            {
                return;
            }

            msiStopMV.Visible = true;
            msiPIPMV.Visible = true;
            msiPOPMV.Visible = true;
            msiStartMV.Visible = false;
            msiStream.Visible = false;

            // This path reads the TWPOP setting, while msiStartMV reads MVPOP.
            if (InitWindow.MainPanel.TWPOP)
            {
                msiPOPMV_Click(null, null);
            }
            else
            {
                msiPIPMV_Click(null, null);
            }

            UpdateSTVStatus(eSTVStatus.MultiView);
            SwitchChannel(ChannelNow);
        }

        /// <summary>
        /// Leaves multi-view. Windows are disposed and menus restored only when disableMultiView
        /// returns 0, but the channel list, count and mode flags are reset either way.
        /// </summary>
        public void StopMultiView()
        {
            int ret = satelliteTV.disableMultiView();
            if (ret == 0)
            {
                for (int i = 0; i < vf.Length; i++)
                {
                    vf[i].Dispose();
                    vf[i] = null;
                }

                msiStopMV.Visible = false;
                msiPIPMV.Visible = false;
                msiPOPMV.Visible = false;
                msiStartMV.Visible = true;
                msiStream.Visible = true;
            }

            // chCount 0 makes msiStartMV do nothing until channels are chosen again.
            mvChannel.Clear();
            chCount = 0;

            // Both flags are cleared so the next multi-view start's toggle call turns on the
            // configured mode.
            msiPIPMV.ForeColor = Color.Black;
            MultiViewPIP = false;
            msiPOPMV.ForeColor = Color.Black;
            MultiViewPOP = false;

            UpdateSTVStatus(eSTVStatus.MultiView);
            // Retunes the main view to the current channel.
            SwitchChannel(ChannelNow);
        }

        /// <summary>
        /// The stream item uses the view count set on the main panel; the MV3 to MV9 items below
        /// pass fixed counts.
        /// </summary>
        private void msiStream_Click(object sender, EventArgs e)
        {
            MultiMultiView(InitWindow.MainPanel.TWCount);
        }

        private void msiMV3_Click(object sender, EventArgs e)
        {
            MultiMultiView(3);
        }

        private void msiMV4_Click(object sender, EventArgs e)
        {
            MultiMultiView(4);
        }

        private void msiMV5_Click(object sender, EventArgs e)
        {
            MultiMultiView(5);
        }

        private void msiMV6_Click(object sender, EventArgs e)
        {
            MultiMultiView(6);
        }

        private void msiMV7_Click(object sender, EventArgs e)
        {
            MultiMultiView(7);
        }

        private void msiMV8_Click(object sender, EventArgs e)
        {
            MultiMultiView(8);
        }

        private void msiMV9_Click(object sender, EventArgs e)
        {
            MultiMultiView(9);
        }

        /// <summary>
        /// TimeShiftingFunction removes the context menu when it starts. If it fails, the menu is
        /// put back here, unless the main panel's bar is hidden.
        /// </summary>
        private void msiTimeShifting_Click(object sender, EventArgs e)
        {
            if (TimeShiftingFunction())
            {
                SetTSStatus(false);
            }
            else
            {
                if (!InitWindow.MainPanel.isHideBar)
                {
                    TopPanel.ContextMenuStrip = cmsMain;
                }
            }
        }

        /// <summary>
        /// Switches between live, LiveNow true, and time-shift playback, false. Each side shows its
        /// own panel and plays its own audio while the other is muted, shows the matching WPF
        /// control group and runs the time-shift timer only during playback.
        /// </summary>
        public void SetTSStatus(bool LiveNow)
        {
            if (LiveNow)
            {
                plTimeShifting.Visible = false;
                plTV.Visible = true;

                // ShowMessage is off while both mute calls run and is turned back on afterwards.
                ShowMessage = false;
                satelliteTV.setTSMute(true);
                satelliteTV.setMute(false);
                isMuteMode = false;
                ShowMessage = true;

                ControlForm.dpFunction.Visibility = System.Windows.Visibility.Visible;
                // These are WPF visibilities; Hidden keeps the panel's layout space. The TT group
                // is hidden in both states.
                ControlForm.dpTSFunction.Visibility = System.Windows.Visibility.Hidden;
                ControlForm.dpTTFunction.Visibility = System.Windows.Visibility.Hidden;

                ControlForm.tmTimeShifting.IsEnabled = false;

                UpdateSTVStatus(eSTVStatus.Live);
            }
            else
            {
                plTimeShifting.Visible = true;
                plTV.Visible = false;

                ShowMessage = false;
                satelliteTV.setTSMute(false);
                satelliteTV.setMute(true);
                isMuteMode = true;
                ShowMessage = true;

                ControlForm.dpFunction.Visibility = System.Windows.Visibility.Hidden;
                ControlForm.dpTSFunction.Visibility = System.Windows.Visibility.Visible;
                ControlForm.dpTTFunction.Visibility = System.Windows.Visibility.Hidden;

                ControlForm.tmTimeShifting.IsEnabled = true;

                UpdateSTVStatus(eSTVStatus.TimeShifting);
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

        private void msiStopTS_Click(object sender, EventArgs e)
        {
            // StopTS already calls SetTSStatus(true), so this runs it again only when StopTS
            // reports that it stopped.
            if (StopTS(isSaveTSFile)) //false = Save Timeshitf file
            {
                SetTSStatus(true);
            }
        }

        /// <summary>
        /// The item's color is the only record of the state: black means the time-shift panel is
        /// showing, so a click switches to live.
        /// </summary>
        private void msiSwitchToPreview_Click(object sender, EventArgs e)
        {
            if (msiSwitchToPreview.ForeColor == Color.Black)
            {
                SwitchTSandLive(true);
            }
            else
            {
                SwitchTSandLive(false);
            }

        }

        /// <summary>
        /// Changes only which panel is visible and which audio plays. Time-shift capture keeps
        /// running and the status is not updated.
        /// </summary>
        public void SwitchTSandLive(bool Live)
        {
            if (Live)
            {
                plTimeShifting.Visible = false;
                plTV.Visible = true;
                msiSwitchToPreview.ForeColor = Color.Red;
                msiPlayTS.Visible = false;
                msiPauseTS.Visible = false;
                msiForwardTS.Visible = false;
                msiBackwardTS.Visible = false;
                satelliteTV.setMute(false);
                satelliteTV.setTSMute(true);
            }
            else
            {
                plTimeShifting.Visible = true;
                plTV.Visible = false;
                msiSwitchToPreview.ForeColor = Color.Black;
                msiPlayTS.Visible = true;
                msiPauseTS.Visible = true;
                msiForwardTS.Visible = true;
                msiBackwardTS.Visible = true;
                satelliteTV.setMute(true);
                satelliteTV.setTSMute(false);
            }

        }

        /// <summary>
        /// Start TimeShifting capture and preview.
        /// </summary>
        public bool TimeShiftingFunction()
        {
            // Starts capture to a new file, waits until the file has some data, then starts
            // playback in plTimeShifting. It returns true only when playback starts.
            bool ret = false;
            // Every false return below leaves the context menu removed; the caller restores it.
            TopPanel.ContextMenuStrip = null;
            if (satelliteTV != null)
            {
                // Refused in channel preview, capture or multi-view mode, when no channel is
                // selected, or when the channel list is empty.
                if (!isChannelPreviewMode && ChannelNow != -1 && sInfo.Length > 0 && !isCaptureMode && !isMultiViewMode)
                {
                    // A channel with no video PID but with audio tracks is treated as radio and
                    // refused.
                    if (sInfo[ChannelNow].VideoPID == 0 && sInfo[ChannelNow].TotalAudioCount != 0)
                    {
                        return false;
                    }

                    if (sInfo[ChannelNow].VideoType == 1)//DVBS no support TS function
                    {
                        return false;
                    }

                    ShowOSD(Utility.GetLanuageString("StartTimeShifting", "Start TimeShifting"));

                    string strFileName;
                    // The name is the current year, month and day, an underscore, then hour and
                    // minute; a start at 9:05 ends in "_0905".
                    strFileName = String.Format("{0:0000}{1:00}{2:00}_{3:00}{4:00}",
                        DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
                        DateTime.Now.Hour, DateTime.Now.Minute);

                    string StrFileNameAfterEx = ".mpg";
                    int hadAscTime = 1;
                    string txtBase = strFileName;
                    // If the name is taken, it tries "_1", "_2" and so on until a free .mpg name
                    // is found, so an earlier recording is never overwritten.
                    while (File.Exists(InitWindow.MainPanel.VideoFolder + "\\" + txtBase + StrFileNameAfterEx))
                    {
                        txtBase = strFileName + "_" + hadAscTime.ToString();
                        hadAscTime = hadAscTime + 1;
                    }

                    strFileName = txtBase + StrFileNameAfterEx;

                    // Capture writes to the file and draws into the plTimeShifting panel.
                    int iRet = satelliteTV.startTimeshift(InitWindow.MainPanel.VideoFolder + "\\" + strFileName, plTimeShifting.Handle);

                    // The channel is retuned before the result is checked, so this also happens on
                    // failure.
                    SwitchChannel(ChannelNow);
                    if (iRet != 0)
                    {
                        ShowOSD(Utility.GetLanuageString("TSCapturefail", "Start TimeShifting capture fail"));
                        InitWindow.MainPanel.WriteErrorMessage("Start TS capture fail : " + iRet.ToString());
                        return false;
                    }

                    float fSize = 0;
                    int itimeCount = 0;
                    FileInfo fInfo;

                    // Polls every 500 ms until the file reaches 2,048,000 bytes or 31 passes
                    // (about 15.5 s) have gone by. DoEvents keeps the UI responsive while the OSD
                    // is refreshed.
                    do
                    {
                        if (File.Exists(InitWindow.MainPanel.VideoFolder + "\\" + strFileName))
                        {
                            fInfo = new FileInfo(InitWindow.MainPanel.VideoFolder + "\\" + strFileName);
                            fSize = fInfo.Length;
                        }

                        ShowOSD(Utility.GetLanuageString("StartTimeShifting", "Start TimeShifting"));
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(500);
                        itimeCount++;
                    } while (itimeCount <= 30 && fSize < (float)2.048e6);

                    // Playback starts after the wait even if the size threshold was never reached.
                    iRet = satelliteTV.playTS();

                    if (iRet != 0)
                    {
                        ShowOSD(Utility.GetLanuageString("TSPreviewfail", "Start TimeShifting preview fail"));
                        InitWindow.MainPanel.WriteErrorMessage("Start TS preview fail : " + iRet.ToString());
                        // On preview failure, capture is stopped with true and the method falls
                        // through to return false.
                        satelliteTV.stopTimeshift(true);
                    }
                    else
                    {
                        int iVolume = 0;

                        // The time-shift player starts at the live player's current volume.
                        satelliteTV.getVolume(ref iVolume);
                        satelliteTV.setTSVolume(iVolume);

                        SetTSStatus(false);
                        return true;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Mute or UnMute in playback window
        /// </summary>
        /// <param name="bMute">1: set Mute; -1: set Unmute; 0: switch Mute/Unmute</param>
        /// <returns></returns>
        public bool SetTSMute(int bMute)
        {
            bool mute = false;
            if (satelliteTV != null)
            {
                if (bMute == 0)
                {
                    // In toggle mode the player's current time-shift mute state is read and
                    // inverted.
                    satelliteTV.getTSMute(ref mute);
                    mute = !mute;
                }
                else if (bMute > 0)
                {
                    mute = true;
                }
                else if (bMute < 0)
                {
                    mute = false;
                }

                if (!mute)
                {
                    satelliteTV.setTSMute(false);
                    isTSMuteMode = false;

                    // An absolute Uri needs UIFolder to be a full path; a relative one throws
                    // UriFormatException.
                    Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Audio_O.png", UriKind.Absolute);
                    System.Windows.Media.ImageSource imga = new System.Windows.Media.Imaging.BitmapImage(uri);
                    ControlForm.imAudio.Source = imga;
                    ControlForm.isMute = false;

                    uri = new Uri(InitWindow.UIFolder + "\\buttons\\Audio_O.png", UriKind.Absolute);
                    imga = new System.Windows.Media.Imaging.BitmapImage(uri);
                    InitWindow.StartForm.wpfAudio.imBack.Source = imga;
                    InitWindow.StartForm.wpfAudio.isMute = false;
                    

                    ShowOSD(Utility.GetLanuageString("Mute", "Mute"));
                }
                else
                {
                    satelliteTV.setTSMute(true);
                    isTSMuteMode = true;

                    Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Mute_O.png", UriKind.Absolute);
                    System.Windows.Media.ImageSource imga = new System.Windows.Media.Imaging.BitmapImage(uri);
                    ControlForm.imAudio.Source = imga;
                    ControlForm.isMute = true;

                    uri = new Uri(InitWindow.UIFolder + "\\buttons\\Mute_O.png", UriKind.Absolute);
                    imga = new System.Windows.Media.Imaging.BitmapImage(uri);
                    InitWindow.StartForm.wpfAudio.imBack.Source = imga;
                    InitWindow.StartForm.wpfAudio.isMute = true;

                    ShowOSD(Utility.GetLanuageString("Mute", "Mute"));
                }

                return mute;
            }
            return false;
        }

        /// <summary>
        /// Play TimeShifting preview file if timeshifting is on.
        /// </summary>
        public bool PlayTS()
        {
            if ((satelliteTV != null))
            {
                satelliteTV.playTS();
                ShowOSD(Utility.GetLanuageString("Play", "Play"));
                isTSPlay = true;
            }
            return false;
        }

        /// <summary>
        /// Pause TimeShifting preview if timeshifting is on
        /// </summary>
        public bool PauseTS()
        {

            if ((satelliteTV != null))
            {
                satelliteTV.pauseTS();
                ShowOSD(Utility.GetLanuageString("Pause", "Pause"));
                isTSPlay = false;
            }
            return false;
        }

        /// <summary>
        /// Fast backward TimeShifting preview file if timeshifting is on
        /// </summary>
        public bool BackwardTS()
        {
            // Moves back by a fifth of the total. At 300 of 1000 it seeks to 100; at 150 of 1000
            // the result of -50 is clamped to 0. At position 0 nothing happens.
            int CurrentPosition = 0;
            int TotalPosition = 0;
            if (satelliteTV != null)
            {
                int retValue = satelliteTV.getTSPlaybackInfo(ref CurrentPosition, ref TotalPosition);
                if (retValue == 0)
                {
                    if (CurrentPosition != 0)
                    {
                        int BackPosition = CurrentPosition - (TotalPosition / 5);
                        if (BackPosition < 0)
                        {
                            BackPosition = 0;
                        }
                        satelliteTV.setTSPosition(BackPosition);
                        ShowOSD(Utility.GetLanuageString("Backward", "Backward"));
                    }
                }
                else
                {
                    // A non-zero result from getTSPlaybackInfo is logged and no seek is made.
                    InitWindow.MainPanel.WriteErrorMessage("DVBS TS backward error");
                }
            }
            return false;
        }

        /// <summary>
        /// Fast forward TimeShifting preview file if timeshifting is on.
        /// </summary>
        public bool ForwardTS()
        {
            // Moves forward by a fifth of the total. At 900 of 1000 the result of 1100 is clamped
            // to 1000; at the end nothing happens.
            int CurrentPosition = 0;
            int TotalPosition = 0;
            if (satelliteTV != null)
            {
                int retValue = satelliteTV.getTSPlaybackInfo(ref CurrentPosition, ref TotalPosition);
                if (retValue == 0)
                {
                    if (CurrentPosition != TotalPosition)
                    {
                        int BackPosition = CurrentPosition + (TotalPosition / 5);
                        if (BackPosition > TotalPosition)
                        {
                            BackPosition = TotalPosition;
                        }
                        satelliteTV.setTSPosition(BackPosition);
                        ShowOSD(Utility.GetLanuageString("Forward", "Forward"));
                    }
                }
                else
                {
                    InitWindow.MainPanel.WriteErrorMessage("DVBS TS forward error");
                }
            }

            return false;
        }

        /// <summary>
        /// Go to the begin of TimeShifting preview file if timeshifting is on.
        /// </summary>
        public bool GotoBeginTS()
        {
            // Returns true only when the player accepts the seek to position 0.
            int retValue = satelliteTV.setTSPosition(0);
            if (retValue == 0)
            {
                ShowOSD(Utility.GetLanuageString("GotoBegin", "Go to Begin"));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Go to the end of TimeShifting preview file if timeshifting is on.
        /// </summary>
        public bool GoToEndTS()
        {
            int CurrentPosition = 0;
            int TotalPosition = 0;
            if (satelliteTV != null)
            {
                int retValue = satelliteTV.getTSPlaybackInfo(ref CurrentPosition, ref TotalPosition);
                if (retValue == 0)
                {
                    // Seeks to three units before the reported total, not to the total itself.
                    satelliteTV.setTSPosition(TotalPosition - 3);
                    ShowOSD(Utility.GetLanuageString("GotoEnd", "Go to End"));
                }
            }

            return false;
        }

        /// <summary>
        /// Stop TimeShifting function.
        /// </summary>
        /// <param name="SaveFile">false: need to save file, true: no need to save file.</param>
        /// <returns></returns>
        public bool StopTS(bool SaveFile)
        {
            // Acts only while time-shift mode is on. It stops capture, returns the status, panels
            // and audio to live and retunes the channel.
            if (isTSMode && (satelliteTV != null))
            {
                // SaveFile is inverted before the call.
                satelliteTV.stopTimeshift(!SaveFile);
                UpdateSTVStatus(eSTVStatus.Live);
                SetTSStatus(true);

                SwitchChannel(ChannelNow);

                // The stored time text is cleared for this tuner, but the shared label is
                // refreshed only when this tuner has focus, so another tuner's display is left
                // alone.
                InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].TimeMessage = string.Empty;
                if (InitWindow.MainPanel.FocusDeviceID == DeviceID && InitWindow.MainPanel.FocusStunerID == StunerID)
                {
                    InitWindow.StartForm.lbTime.Content = InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].TimeMessage;
                }

                return true;
            }
            return false;
        }

        private void TopPanel_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // gMainFormClick is cleared before SetFullScreen runs.
            gMainFormClick = false;
            SetFullScreen();
        }

        private void TopPanel_MouseDown(object sender, MouseEventArgs e)
        {
            // The press position and button flag are kept in fields for the form's other mouse
            // handlers.
            OldPosition = e.Location;
            LeftMouseButtonDown = true;

            // This device and tuner take focus, and every other tuner kind is set to -1 so only
            // one tuner holds it. CheckFocus then runs with the new values.
            InitWindow.MainPanel.FocusDeviceID = DeviceID;
            InitWindow.MainPanel.FocusStunerID = StunerID;
            InitWindow.MainPanel.FocusTtunerID = -1;
            InitWindow.MainPanel.FocusAtunerID = -1;
            InitWindow.MainPanel.FocusDtunerID = -1;
            InitWindow.MainPanel.FocusFtunerID = -1;
            InitWindow.MainPanel.FocusPtunerID = -1;
            InitWindow.MainPanel.FocusCaptureID = -1;
            InitWindow.MainPanel.FocusCtunerID = -1;
            this.Focus();

            InitWindow.MainPanel.CheckFocus();
        }
    }
}
