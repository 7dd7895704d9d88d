/*
 * Runs this TV window's multi-view mode, time-shift playback, top-panel mouse handling, its timers
 * and the right-click menu cmsMain. Multi-view asks the tuner object digitalTV for N sub-streams
 * and creates one DViewForm per stream in vf. Each window's panel handle goes to the tuner, and
 * the dInfo index each view shows is kept in mvChannel. cmsMain_Opened fills mvChannel,
 * msiStartMV_Click reads it, SwitchMVChannel updates it and StopMultiView clears it. Time-shifting
 * records to a file in the video folder and plays it back into plTimeShifting, and the live and
 * time-shift audio paths are muted in turn. Timers poll signal, disk space, file size and EPG
 * data, and they hide transient windows by moving them to a top of -1000.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using TalviVelUtility;

namespace VelneBex
{
    public partial class DTVForm : Form
    {
        #region Multi view
        /// <summary>
        /// Swaps the current main channel into small view iViewID and the channel that view held
        /// into the main view. Does nothing while capturing.
        /// </summary>
        public void SwitchMVChannel(int iViewID)
        {
            // Returns at once while isCaptureMode is set, leaving both views and mvChannel
            // unchanged.
            if (isCaptureMode)
                return;

            // One Info object is filled twice: first with the main channel for the small view,
            // then with the view's old channel for the main view. Only audio track 0 of each
            // channel is used. Example: ChannelNow 2 and mvChannel[1] 5 give view 1 channel 2 and
            // the main view channel 5, and ChannelNow becomes 5.
            TalviVel.GC.DigitalType.DVBTCHInfo Info = new TalviVel.GC.DigitalType.DVBTCHInfo();
            int indexC = 0;
            {
                Info.Frequency = Convert.ToInt32(dInfo[ChannelNow].Frequency);
                Info.Bandwidth = dInfo[ChannelNow].Bandwidth;
                Info.PMTPID = Convert.ToInt32(dInfo[ChannelNow].PMTPID);
                Info.ServiceID = Convert.ToInt32(dInfo[ChannelNow].ServiceID);
                Info.Video.PID = Convert.ToInt32(dInfo[ChannelNow].VideoPID);
                // A zero video PID means no picture. The view's panel is hidden and the Radio
                // image is shown in its place, sized to the main form's plTV rectangle. Otherwise
                // the picture box is hidden again.
                if (Info.Video.PID == 0)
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

                Info.Video.Type = Convert.ToInt32(dInfo[ChannelNow].VideoType);

                TalviVel.GC.DigitalType.AudioInfo Audio = new TalviVel.GC.DigitalType.AudioInfo(Convert.ToInt32(dInfo[ChannelNow].AudioType[0]), Convert.ToInt32(dInfo[ChannelNow].AudioPID[0]), dInfo[ChannelNow].AudioDescript[0]);
                // Clearing before adding keeps exactly one audio entry in Info.
                Info.Audio.Clear();
                Info.Audio.Add(Audio);

                Info.CurrentAudioIndex = 0;

                // The small view is retuned before mvChannel is overwritten: its old value picks
                // the channel for the main view.
                digitalTV.setMultiViewProgram((uint)iViewID, Info);

                // indexC keeps the view's old channel, and the view's slot now records the former
                // main channel.
                indexC = mvChannel[iViewID];
                mvChannel[iViewID] = ChannelNow;

                Info.Frequency = Convert.ToInt32(dInfo[indexC].Frequency);
                Info.Bandwidth = dInfo[indexC].Bandwidth;
                Info.PMTPID = Convert.ToInt32(dInfo[indexC].PMTPID);
                Info.ServiceID = Convert.ToInt32(dInfo[indexC].ServiceID);
                Info.Video.PID = Convert.ToInt32(dInfo[indexC].VideoPID);
                // Same radio check, this time for the main form's own picture box and panel.
                if (Info.Video.PID == 0)
                {
                    pbTop.ImageLocation = InitWindow.UIFolder + "\\Radio.png";
                    pbTop.Left = plTV.Left;
                    pbTop.Top = plTV.Top;
                    pbTop.Width = plTV.Width;
                    pbTop.Height = plTV.Height;
                    pbTop.Visible = true;

                    plTV.Visible = false;
                }
                else
                {
                    pbTop.Visible = false;
                    plTV.Visible = true;
                }

                Info.Video.Type = Convert.ToInt32(dInfo[indexC].VideoType);

                TalviVel.GC.DigitalType.AudioInfo Audio1 = new TalviVel.GC.DigitalType.AudioInfo(Convert.ToInt32(dInfo[indexC].AudioType[0]), Convert.ToInt32(dInfo[indexC].AudioPID[0]), dInfo[indexC].AudioDescript[0]);
                // The audio list still holds the first channel's track, so it is cleared again
                // before the second one is added.
                Info.Audio.Clear();
                Info.Audio.Add(Audio1);

                Info.CurrentAudioIndex = 0;

                // setProgram retunes the main view. ChannelNow changes only after it, so every
                // dInfo[ChannelNow] read above still meant the old main channel.
                digitalTV.setProgram(Info);

                ChannelNow = indexC;
            }
        }

        /// <summary>
        /// Starts multi-view with iCount small windows, all tuned to the current channel at first.
        /// </summary>
        private void MultiMultiView(int iCount)
        {
            // ret stays -1 when enableMultiView throws; that path closes the form instead of going
            // on.
            int ret = -1;
            // Every sub-stream is declared with the current channel's video format, because each
            // view starts on that channel.
            TalviVel.GC.DigitalType.VideoFormat[] vfs = new TalviVel.GC.DigitalType.VideoFormat[iCount];

            // mvChannel is rebuilt in the loop below with one entry per view created, so it stays
            // empty when enabling fails.
            mvChannel.Clear();
            for (int i = 0; i < iCount; i++)
            {
                vfs[i] = (TalviVel.GC.DigitalType.VideoFormat)dInfo[ChannelNow].VideoType;
            }

            // The tuner is stopped before multi-view is enabled, and run() starts it again whether
            // or not enabling succeeded.
            digitalTV.stop();

            try
            {
                // An exception is reported as out of memory. The form runs its closed handler
                // directly and then closes.
                ret = digitalTV.enableMultiView((uint)iCount, vfs);
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Out of memory");
                TVForm_FormClosed(null, null);
                Close();
                return;
            }

            // vf gets iCount slots before ret is checked; when ret is not 0 they stay null.
            vf = new DViewForm[iCount];

            if (ret == 0)
            {
                // One channel description is built once and reused for every view.
                TalviVel.GC.DigitalType.DVBTCHInfo Info = new TalviVel.GC.DigitalType.DVBTCHInfo();
                Info.Frequency = Convert.ToInt32(dInfo[ChannelNow].Frequency);
                Info.Bandwidth = dInfo[ChannelNow].Bandwidth;
                Info.PMTPID = Convert.ToInt32(dInfo[ChannelNow].PMTPID);
                Info.ServiceID = Convert.ToInt32(dInfo[ChannelNow].ServiceID);
                Info.Video.PID = Convert.ToInt32(dInfo[ChannelNow].VideoPID);
                Info.Video.Type = Convert.ToInt32(dInfo[ChannelNow].VideoType);

                TalviVel.GC.DigitalType.AudioInfo Audio = new TalviVel.GC.DigitalType.AudioInfo(Convert.ToInt32(dInfo[ChannelNow].AudioType[0]), Convert.ToInt32(dInfo[ChannelNow].AudioPID[0]), dInfo[ChannelNow].AudioDescript[0]);
                Info.Audio.Clear();
                Info.Audio.Add(Audio);

                Info.CurrentAudioIndex = 0;

                for (int i = 0; i < iCount; i++)
                {
                    vf[i] = new DViewForm();
                    // Three views to a row, each a quarter of the form, offset 1/24 inside its third.
                    vf[i].Left = Left + Width / 3 * (i % 3) + Width / 24;
                    // Example: a 1200 x 900 form puts view 4 (column 4 % 3 = 1, row 4 / 3 = 1) at
                    // Left + 400 + 50 and Top + 300 + 37, at 300 x 225. Views 6 to 8 start a third
                    // row.
                    vf[i].Top = Top + Height / 3 * (i / 3) + Height / 24;
                    vf[i].Width = Width / 4;
                    vf[i].Height = Height / 4;
                    vf[i].DeviceID = DeviceID;
                    vf[i].DtunerID = DtunerID;
                    vf[i].ViewID = i;
                    // Setting TopMost on and straight off raises the window above others without
                    // leaving it top-most.
                    vf[i].TopMost = true;
                    vf[i].TopMost = false;
                    // Views are owned by the main panel here; PlaceMultiView later makes this form
                    // their owner.
                    vf[i].Owner = InitWindow.MainPanel;

                    // Info is the same for every view, so either all views show the Radio image or
                    // none do.
                    if (Info.Video.PID == 0)
                    {
                        vf[i].pbTop.ImageLocation = InitWindow.UIFolder + "\\Radio.png";
                        vf[i].pbTop.Left = plTV.Left;
                        vf[i].pbTop.Top = plTV.Top;
                        vf[i].pbTop.Width = plTV.Width;
                        vf[i].pbTop.Height = plTV.Height;
                        vf[i].pbTop.Visible = true;

                        vf[i].plTV.Visible = false;
                    }

                    // The window is shown before its panel handle goes to the tuner.
                    vf[i].Show();

                    // Each view gets its owner window before its program, keep-ratio flag and
                    // resize. Entries are added to mvChannel in index order, so mvChannel[i]
                    // matches view i.
                    digitalTV.setMultiViewOwner((uint)i, vf[i].plTV.Handle);
                    digitalTV.setMultiViewProgram((uint)i, Info);
                    mvChannel.Add(ChannelNow);
                    digitalTV.setMultiViewKeepRatio((uint)i, true);
                    digitalTV.resizeMultiView((uint)i);
                }
            }

            // run() restarts the tuner in both outcomes. On failure the method stops here, leaving
            // the menu items as they were and the status not updated.
            digitalTV.run();
            if (ret != 0)
            {
                return;
            }

            // The menu switches to its multi-view set: stop, PIP and POP are offered, and both
            // start entries are hidden.
            msiStopMV.Visible = true;
            msiPIPMV.Visible = true;
            msiPOPMV.Visible = true;
            msiStartMV.Visible = false;
            msiStream.Visible = false;

            // TWPOP picks the starting layout. With both flags false, the POP handler turns POP on
            // and the PIP handler turns PIP on. Either handler then places the views.
            if (InitWindow.MainPanel.TWPOP)
                msiPOPMV_Click(null, null);
            else
                msiPIPMV_Click(null, null);

            UpdateDTVStatus(eDTVStatus.MultiView);
        }

        /// <summary>
        /// Tears down multi-view. The small windows and menu items are reset only when the tuner
        /// reports success; the channel list and PIP/POP flags are always cleared.
        /// </summary>
        public void StopMultiView()
        {
            // Zero from disableMultiView means the tuner left multi-view. Only then are the
            // windows disposed and the start items offered again.
            int ret = digitalTV.disableMultiView();
            if (ret == 0)
            {
                // Slots are set to null after Dispose, while the array itself stays in vf with its
                // length.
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

            // mvChannel and chCount are cleared even when disableMultiView fails, so the next menu
            // opening rebuilds the Start MV list.
            mvChannel.Clear();
            chCount = 0;

            // Clearing both flags stops TopPanel_MouseMove from dragging the view windows along
            // with the form.
            msiPIPMV.ForeColor = System.Drawing.Color.Black;
            MultiViewPIP = false;
            msiPOPMV.ForeColor = System.Drawing.Color.Black;
            MultiViewPOP = false;

            UpdateDTVStatus(eDTVStatus.MultiView);
        }

        private void msiStream_Click(object sender, EventArgs e)
        {
            // The view count comes from the main panel's TWCount setting.
            MultiMultiView(InitWindow.MainPanel.TWCount);
        }

        private void msiMV3_Click(object sender, EventArgs e)
        {
            // Each fixed-count item starts multi-view on the current channel with that many
            // windows, from 3 to 9; nine fills the three-by-three grid.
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
        /// Starts multi-view over the channels that cmsMain_Opened collected in mvChannel (the
        /// other services on the current frequency), one view each.
        /// </summary>
        private void msiStartMV_Click(object sender, EventArgs e)
        {
            // res stays -1 and nothing happens when chCount is 0. That is the case when
            // cmsMain_Opened found no other video service on the frequency.
            int res = -1;
            if (chCount > 0)
            {
                // multiVF is a field, not a local. Each entry takes the video format of the
                // channel its view will show, in mvChannel order.
                multiVF = new TalviVel.GC.DigitalType.VideoFormat[chCount];
                for (int i = 0; i < chCount; i++)
                {
                    multiVF[i] = (TalviVel.GC.DigitalType.VideoFormat)dInfo[mvChannel[i]].VideoType;
                }
                // As in MultiMultiView the tuner is stopped first, but here run() is called again
                // only inside the success branch.
                digitalTV.stop();
                try
                {
                    res = digitalTV.enableMultiView((uint)chCount, multiVF);
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show("Out of memory");
                    TVForm_FormClosed(null, null);
                    this.Close();
                    return;
                }

                // On a nonzero res the tuner stays stopped and no windows are made.
                if (res == 0)
                {
                    vf = new DViewForm[chCount];
                    for (int i = 0; i < vf.Length; i++)
                    {
                        vf[i] = new DViewForm();
                        // Same grid as MultiMultiView: three views to a row, each a quarter of the
                        // form in size.
                        vf[i].Left = this.Left + this.Width / 3 * (i % 3) + this.Width / 24;
                        vf[i].Top = this.Top + this.Height / 3 * (i / 3) + this.Height / 24;
                        vf[i].Width = this.Width / 4;
                        vf[i].Height = this.Height / 4;
                        vf[i].DeviceID = DeviceID;
                        vf[i].DtunerID = DtunerID;
                        vf[i].ViewID = i;
                        vf[i].TopMost = true; vf[i].TopMost = false;
                        vf[i].Owner = InitWindow.MainPanel;
                        vf[i].Show();
                        // The owner handle is set before the program, as in MultiMultiView.
                        digitalTV.setMultiViewOwner((uint)i, vf[i].plTV.Handle);

                        // Unlike MultiMultiView, each view gets its own channel description, built
                        // from mvChannel[i] with that channel's first audio track.
                        TalviVel.GC.DigitalType.DVBTCHInfo dch = new TalviVel.GC.DigitalType.DVBTCHInfo();
                        dch.Frequency = Convert.ToInt32(dInfo[mvChannel[i]].Frequency);
                        dch.Bandwidth = dInfo[mvChannel[i]].Bandwidth;
                        dch.PMTPID = Convert.ToInt32(dInfo[mvChannel[i]].PMTPID);
                        dch.ServiceID = Convert.ToInt32(dInfo[mvChannel[i]].ServiceID);
                        dch.Video.PID = Convert.ToInt32(dInfo[mvChannel[i]].VideoPID);
                        if (dch.Video.PID == 0)//Radio
                        {
                            vf[i].pbTop.ImageLocation = InitWindow.UIFolder + "\\Radio.png";
                            vf[i].pbTop.Left = plTV.Left;
                            vf[i].pbTop.Top = plTV.Top;
                            vf[i].pbTop.Width = plTV.Width;
                            vf[i].pbTop.Height = plTV.Height;
                            vf[i].pbTop.Visible = true;
                            vf[i].plTV.Visible = false;
                        }
                        dch.Video.Type = Convert.ToInt32(dInfo[mvChannel[i]].VideoType);
                        TalviVel.GC.DigitalType.AudioInfo ai = new TalviVel.GC.DigitalType.AudioInfo(Convert.ToInt32(dInfo[mvChannel[i]].AudioType[0]),
                                                     Convert.ToInt32(dInfo[mvChannel[i]].AudioPID[0]),
                                                     (dInfo[mvChannel[i]].AudioDescript[0]));
                        dch.Audio.Clear();
                        dch.Audio.Add(ai);
                        dch.CurrentAudioIndex = 0;
                        // Each setMultiViewProgram call overwrites res, and res is not checked
                        // after the loop.
                        res = digitalTV.setMultiViewProgram((uint)i, dch);

                        digitalTV.setMultiViewKeepRatio((uint)i, true);
                        digitalTV.resizeMultiView((uint)i);
                    }

                    // run() is called once, after every view is set up.
                    digitalTV.run();

                    msiStopMV.Visible = true;
                    msiPIPMV.Visible = true;
                    msiPOPMV.Visible = true;
                    msiStartMV.Visible = false;

                    // MVPOP, not TWPOP as in MultiMultiView, picks the layout here.
                    if (InitWindow.MainPanel.MVPOP)
                    {
                        this.msiPOPMV_Click(null, null);
                    }
                    else
                    {
                        this.msiPIPMV_Click(null, null);
                    }
                    msiStream.Visible = false;
                    UpdateDTVStatus(eDTVStatus.MultiView);
                }
            }
        }

        private void msiStopMV_Click(object sender, EventArgs e)
        {
            StopMultiView();
        }

        /// <summary>
        /// Toggles the views between PIP (borders hidden) and POP (borders shown).
        /// </summary>
        private void msiPIPMV_Click(object sender, EventArgs e)
        {
            // After either click the two flags end opposite to each other, so a click on the
            // active mode switches to the other. Red marks the active item.
            if (MultiViewPIP)
            {
                msiPIPMV.ForeColor = System.Drawing.Color.Black;
                MultiViewPIP = false;
                msiPOPMV.ForeColor = System.Drawing.Color.Red;
                MultiViewPOP = true;
            }
            else
            {
                msiPIPMV.ForeColor = System.Drawing.Color.Red;
                MultiViewPIP = true;
                msiPOPMV.ForeColor = System.Drawing.Color.Black;
                MultiViewPOP = false;
            }
            // PlaceMultiView reapplies the grid and the border style for the new mode.
            PlaceMultiView();
        }

        private void msiPOPMV_Click(object sender, EventArgs e)
        {
            // Mirror of msiPIPMV_Click with the roles of PIP and POP swapped.
            if (MultiViewPOP)
            {
                msiPOPMV.ForeColor = System.Drawing.Color.Black;
                MultiViewPOP = false;
                msiPIPMV.ForeColor = System.Drawing.Color.Red;
                MultiViewPIP = true;
            }
            else
            {
                msiPOPMV.ForeColor = System.Drawing.Color.Red;
                MultiViewPOP = true;
                msiPIPMV.ForeColor = System.Drawing.Color.Black;
                MultiViewPIP = false;
            }
            PlaceMultiView();
        }

        private void PlaceMultiView()
        {
            // Positions are recomputed from the form's current bounds, so each call puts the views
            // back on the grid. Every slot of vf must hold a created window.
            for (int i = 0; i < vf.Length; i++)
            {
                vf[i].Left = this.Left + this.Width / 3 * (i % 3) + this.Width / 24;
                vf[i].Top = this.Top + this.Height / 3 * (i / 3) + this.Height / 24;
                vf[i].Width = this.Width / 4;
                vf[i].Height = this.Height / 4;
                // The views are given this form as owner here, while at creation the main panel
                // owns them.
                vf[i].Owner = this;
                if (MultiViewPIP)
                    vf[i].HideBorders();
                else
                    vf[i].ShowBorders();
                vf[i].BringToFront();
                // Each view's tuner output is resized after its window has been moved and resized.
                digitalTV.resizeMultiView((uint)i);
            }
        }

        private void msiPIP_Click(object sender, EventArgs e)
        {
            // Turning PIP on clears MainPOP, while turning it off leaves MainPOP as it is. The
            // setting is also written to the main panel's PIP property.
            if (!MainPIP)
            {
                msiPIP.ForeColor = System.Drawing.Color.Red;
                InitWindow.MainPanel.PIP = true;
                MainPIP = true;
                MainPOP = false;
            }
            else
            {
                msiPIP.ForeColor = System.Drawing.Color.Black;
                InitWindow.MainPanel.PIP = false;
                MainPIP = false;
            }
        }

        private void msiPOP_Click(object sender, EventArgs e)
        {
            // Mirror of msiPIP_Click for POP.
            if (!MainPOP)
            {
                msiPOP.ForeColor = System.Drawing.Color.Red;
                InitWindow.MainPanel.POP = true;
                MainPOP = true;
                MainPIP = false;
            }
            else
            {
                msiPOP.ForeColor = System.Drawing.Color.Black;
                InitWindow.MainPanel.POP = false;
                MainPOP = false;
            }
        }
        #endregion

        #region Time Shifting
        private void msiTimeShifting_Click(object sender, EventArgs e)
        {
            // TimeShiftingFunction removes the top panel's menu at its start. On success the menu
            // stays removed, and SetTSStatus(false) is applied again here.
            if (TimeShiftingFunction())
            {
                SetTSStatus(false);
                return;
            }

            // On failure the menu comes back, unless the main panel's bar is hidden; then the top
            // panel is left without a menu.
            if (!InitWindow.MainPanel.isHideBar)
                TopPanel.ContextMenuStrip = cmsMain;
        }

        /// <summary>
        /// Switches the UI between live viewing (LiveNow true) and time-shift playback; exactly one
        /// of the two audio paths is left unmuted.
        /// </summary>
        public void SetTSStatus(bool LiveNow)
        {
            if (LiveNow)
            {
                plTimeShifting.Visible = false;
                plTV.Visible = true;

                // ShowMessage is false only while the two mute calls run and is set true again
                // right after.
                ShowMessage = false;
                digitalTV.setTSMute(true);
                digitalTV.setMute(false);
                isMuteMode = false;
                ShowMessage = true;

                // Only one of the three control bar groups is visible in each mode, and
                // dpTTFunction is hidden in both.
                ControlForm.dpFunction.Visibility = System.Windows.Visibility.Visible;
                ControlForm.dpTSFunction.Visibility = System.Windows.Visibility.Hidden;
                ControlForm.dpTTFunction.Visibility = System.Windows.Visibility.Hidden;
                ControlForm.tmTimeShifting.IsEnabled = false;

                UpdateDTVStatus(eDTVStatus.Live);
                return;
            }

            plTimeShifting.Visible = true;
            plTV.Visible = false;

            ShowMessage = false;
            digitalTV.setTSMute(false);
            digitalTV.setMute(true);
            isMuteMode = true;
            ShowMessage = true;

            ControlForm.dpFunction.Visibility = System.Windows.Visibility.Hidden;
            ControlForm.dpTSFunction.Visibility = System.Windows.Visibility.Visible;
            ControlForm.dpTTFunction.Visibility = System.Windows.Visibility.Hidden;
            // tmTimeShifting runs only in time-shift mode; the live branch disables it.
            ControlForm.tmTimeShifting.IsEnabled = true;

            UpdateDTVStatus(eDTVStatus.TimeShifting);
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
            if (StopTS(isSaveTSFile))
                SetTSStatus(true);
        }

        /// <summary>
        /// Black text means live preview is off, so a click turns it on; otherwise it turns it off.
        /// </summary>
        private void msiSwitchToPreview_Click(object sender, EventArgs e)
        {
            // The item's colour holds the state: SwitchTSandLive makes it red when live and black
            // when back on playback.
            if (msiSwitchToPreview.ForeColor == System.Drawing.Color.Black)
            {
                SwitchTSandLive(true);
                return;
            }

            SwitchTSandLive(false);
        }

        /// <summary>
        /// Live true shows the live picture and sound while the time-shift recording goes on;
        /// Live false goes back to the time-shift playback.
        /// </summary>
        public void SwitchTSandLive(bool Live)
        {
            // Unlike SetTSStatus, this leaves isMuteMode, the control bar and the DTV status
            // untouched. Only the panels, the play controls in the menu and the two mute paths
            // change.
            if (Live)
            {
                plTimeShifting.Visible = false;
                plTV.Visible = true;
                msiSwitchToPreview.ForeColor = System.Drawing.Color.Red;
                msiPlayTS.Visible = false;
                msiPauseTS.Visible = false;
                msiForwardTS.Visible = false;
                msiBackwardTS.Visible = false;
                digitalTV.setMute(false);
                digitalTV.setTSMute(true);
                return;
            }

            plTimeShifting.Visible = true;
            plTV.Visible = false;
            msiSwitchToPreview.ForeColor = System.Drawing.Color.Black;
            msiPlayTS.Visible = true;
            msiPauseTS.Visible = true;
            msiForwardTS.Visible = true;
            msiBackwardTS.Visible = true;
            digitalTV.setMute(true);
            digitalTV.setTSMute(false);
        }

        /// <summary>
        /// Starts recording to a file and plays it back with a delay. Returns true only when both
        /// capture and playback start. Radio channels and channels with VideoType 1 are refused.
        /// </summary>
        public bool TimeShiftingFunction()
        {
            bool result = false;
            // The top panel loses its menu on every call, refusals included. The caller restores
            // it when this returns false.
            TopPanel.ContextMenuStrip = null;

            // Needs a tuner, a current channel, a non-empty channel list and no preview, capture
            // or multi-view mode. Otherwise false is returned.
            if (digitalTV != null && !isChannelPreviewMode && ChannelNow != -1 && dInfo.Length > 0 && !isCaptureMode && !isMultiViewMode)
            {
                // A channel with no video PID is refused only when it lists audio; one with
                // neither passes this check.
                if (dInfo[ChannelNow].VideoPID == 0 && dInfo[ChannelNow].TotalAudioCount != 0)
                    return false;

                if (dInfo[ChannelNow].VideoType == 1)
                    return false;

                ShowOSD(Utility.GetLanuageString("StartTimeShifting", "Start TimeShifting"));

                // The file is named from the current time to the minute, as yyyyMMdd_HHmm.
                string fileName = string.Format("{0:0000}{1:00}{2:00}_{3:00}{4:00}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute);
                // When the name is taken, _1, _2 and so on are appended before the extension until
                // a free name is found, e.g. name.mpg, then name_1.mpg.
                string extension = ".mpg";
                int index = 1;
                string baseName = fileName;
                while (File.Exists(InitWindow.MainPanel.VideoFolder + "\\" + baseName + extension))
                {
                    baseName = fileName + "_" + index.ToString();
                    index++;
                }
                fileName = baseName + extension;

                // startTimeshift records into the file and draws into plTimeShifting. A nonzero
                // code is shown and logged, and nothing else is started.
                int ret = digitalTV.startTimeshift(InitWindow.MainPanel.VideoFolder + "\\" + fileName, plTimeShifting.Handle);
                if (ret != 0)
                {
                    ShowOSD(Utility.GetLanuageString("TSCapturefail", "Start TimeShifting capture fail"));
                    InitWindow.MainPanel.WriteErrorMessage("Start TS capture fail : " + ret.ToString());
                    return false;
                }

                // Playback waits until the file reaches about 2 MB or about 15 seconds have passed.
                float fileSize = 0f;
                // The loop body runs at least once and at most 31 times (waitCount 0 to 30),
                // sleeping 500 ms each time. DoEvents keeps the window processing messages
                // meanwhile, and fileSize stays 0 until the file exists.
                int waitCount = 0;
                do
                {
                    if (File.Exists(InitWindow.MainPanel.VideoFolder + "\\" + fileName))
                    {
                        FileInfo info = new FileInfo(InitWindow.MainPanel.VideoFolder + "\\" + fileName);
                        fileSize = info.Length;
                    }
                    ShowOSD(Utility.GetLanuageString("StartTimeShifting", "Start TimeShifting"));
                    System.Windows.Forms.Application.DoEvents();
                    Thread.Sleep(500);
                    waitCount++;
                } while (waitCount <= 30 && fileSize < 2048000f);

                // playTS starts playback of the growing file. On failure the recording is stopped
                // with true, the value StopTS passes when the file is not to be saved, and false
                // is returned.
                ret = digitalTV.playTS();
                if (ret != 0)
                {
                    ShowOSD(Utility.GetLanuageString("TSPreviewfail", "Start TimeShifting preview fail"));
                    InitWindow.MainPanel.WriteErrorMessage("Start TS preview fail : " + ret.ToString());
                    digitalTV.stopTimeshift(true);
                }
                else
                {
                    // Playback takes the live volume before the UI switches to time-shift mode.
                    int volume = 0;
                    digitalTV.getVolume(ref volume);
                    digitalTV.setTSVolume(volume);
                    SetTSStatus(false);
                    return true;
                }
            }

            return result;
        }

        /// <summary>
        /// bMute 0 toggles the time-shift mute, a positive value mutes and a negative value
        /// unmutes. Returns the new mute state, and false when there is no tuner.
        /// </summary>
        public bool SetTSMute(int bMute)
        {
            bool isMute = false;
            if (digitalTV != null)
            {
                if (bMute == 0)
                {
                    // The tuner's current time-shift mute is read and inverted, so a muted stream
                    // becomes unmuted.
                    digitalTV.getTSMute(ref isMute);
                    isMute = !isMute;
                }
                else if (bMute > 0)
                {
                    isMute = true;
                }
                else if (bMute < 0)
                {
                    isMute = false;
                }

                // Both branches update the two audio icons (control bar and start panel) and their
                // isMute flags, and both show the same Mute OSD text.
                if (!isMute)
                {
                    digitalTV.setTSMute(false);
                    isTSMuteMode = false;

                    Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Audio_O.png", UriKind.Absolute);
                    ImageSource image = new BitmapImage(uri);
                    ControlForm.imAudio.Source = image;
                    ControlForm.isMute = false;

                    uri = new Uri(InitWindow.UIFolder + "\\buttons\\Audio_O.png", UriKind.Absolute);
                    image = new BitmapImage(uri);
                    InitWindow.StartForm.wpfAudio.imBack.Source = image;
                    InitWindow.StartForm.wpfAudio.isMute = false;

                    ShowOSD(Utility.GetLanuageString("Mute", "Mute"));
                    // The return value is the state just set: false for unmuted, true for muted.
                    return false;
                }

                digitalTV.setTSMute(true);
                isTSMuteMode = true;

                Uri muteUri = new Uri(InitWindow.UIFolder + "\\TVR\\Mute_O.png", UriKind.Absolute);
                ImageSource muteImage = new BitmapImage(muteUri);
                ControlForm.imAudio.Source = muteImage;
                ControlForm.isMute = true;

                muteUri = new Uri(InitWindow.UIFolder + "\\buttons\\Mute_O.png", UriKind.Absolute);
                muteImage = new BitmapImage(muteUri);
                InitWindow.StartForm.wpfAudio.imBack.Source = muteImage;
                InitWindow.StartForm.wpfAudio.isMute = true;

                ShowOSD(Utility.GetLanuageString("Mute", "Mute"));
                return true;
            }

            return false;
        }

        public bool PlayTS()
        {
            if (digitalTV != null)
            {
                // The tuner's return code is ignored; isTSPlay records that playback was asked
                // for, and false is returned on both paths.
                digitalTV.playTS();
                ShowOSD(Utility.GetLanuageString("Play", "Play"));
                isTSPlay = true;
            }
            return false;
        }

        public bool PauseTS()
        {
            if (digitalTV != null)
            {
                // As in PlayTS, the result code is ignored and false is returned; isTSPlay goes
                // false.
                digitalTV.pauseTS();
                ShowOSD(Utility.GetLanuageString("Pause", "Pause"));
                isTSPlay = false;
            }
            return false;
        }

        /// <summary>
        /// Moves back by one fifth of the buffered duration, clamped at 0.
        /// </summary>
        public bool BackwardTS()
        {
            int position = 0;
            int duration = 0;
            if (digitalTV != null)
            {
                // When getTSPlaybackInfo fails, only an error is logged and the position is left
                // alone.
                int ret = digitalTV.getTSPlaybackInfo(ref position, ref duration);
                if (ret == 0)
                {
                    // At position 0 nothing is done. Example: position 100 and duration 300 step
                    // back 60, to 40; position 50 would give -10 and is clamped to 0.
                    if (position != 0)
                    {
                        int newPosition = position - duration / 5;
                        if (newPosition < 0)
                            newPosition = 0;

                        digitalTV.setTSPosition(newPosition);
                        ShowOSD(Utility.GetLanuageString("Backward", "Backward"));
                    }
                }
                else
                {
                    InitWindow.MainPanel.WriteErrorMessage("DTV TS backward error");
                }
            }
            return false;
        }

        /// <summary>
        /// Moves forward by one fifth of the duration, clamped to the end.
        /// </summary>
        public bool ForwardTS()
        {
            int position = 0;
            int duration = 0;
            if (digitalTV != null)
            {
                int ret = digitalTV.getTSPlaybackInfo(ref position, ref duration);
                if (ret == 0)
                {
                    // At the end nothing is done. Example: position 280 and duration 300 would
                    // give 340, which is clamped to 300.
                    if (position != duration)
                    {
                        int newPosition = position + duration / 5;
                        if (newPosition > duration)
                            newPosition = duration;

                        digitalTV.setTSPosition(newPosition);
                        ShowOSD(Utility.GetLanuageString("Forward", "Forward"));
                    }
                }
                else
                {
                    InitWindow.MainPanel.WriteErrorMessage("DTV TS forward error");
                }
            }
            return false;
        }

        public bool GotoBeginTS()
        {
            // Returns true only when the tuner accepts position 0.
            int ret = digitalTV.setTSPosition(0);
            if (ret == 0)
            {
                ShowOSD(Utility.GetLanuageString("GotoBegin", "Go to Begin"));
                return true;
            }
            return false;
        }

        public bool GoToEndTS()
        {
            int position = 0;
            int duration = 0;
            if (digitalTV != null)
            {
                // When the playback info call fails, nothing moves and nothing is logged; the
                // return is false either way.
                int ret = digitalTV.getTSPlaybackInfo(ref position, ref duration);
                if (ret == 0)
                {
                    // Seeks 3 units short of the duration, not to the exact end.
                    digitalTV.setTSPosition(duration - 3);
                    ShowOSD(Utility.GetLanuageString("GotoEnd", "Go to End"));
                }
            }
            return false;
        }

        /// <summary>
        /// Stops time-shifting; SaveFile false has the file deleted. Returns false when not in
        /// time-shift mode.
        /// </summary>
        public bool StopTS(bool SaveFile)
        {
            if (isTSMode && digitalTV != null)
            {
                // stopTimeshift takes the inverse of SaveFile, so true deletes the file, the same
                // value TimeShiftingFunction uses after a failed preview.
                digitalTV.stopTimeshift(!SaveFile);
                UpdateDTVStatus(eDTVStatus.Live);
                SetTSStatus(true);

                // The elapsed-time text is cleared, and the start panel's label is updated only
                // when this tuner has focus.
                TimeMessage = string.Empty;
                if (InitWindow.MainPanel.FocusDeviceID == DeviceID && InitWindow.MainPanel.FocusDtunerID == DtunerID)
                    InitWindow.StartForm.lbTime.Content = TimeMessage;

                return true;
            }
            return false;
        }

        private void plTimeShifting_SizeChanged(object sender, EventArgs e)
        {
            // The tuner output is resized only when the panel has a width and time-shifting is
            // active.
            if (plTimeShifting.Width > 0 && isTSMode && digitalTV != null)
                digitalTV.resizeTS();

            // The panel is then aligned to plTV. Assigning a different size raises SizeChanged
            // again, but the second pass finds the sizes equal, so it settles.
            plTimeShifting.Width = plTV.Width;
            plTimeShifting.Height = plTV.Height;
            plTimeShifting.Left = plTV.Left;
            plTimeShifting.Top = plTV.Top;
        }
        #endregion

        #region Top panel
        private void TopPanel_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Clearing gMainFormClick makes the pending single-click handler ignore this click.
            gMainFormClick = false;
            SetFullScreen();
        }

        private void TopPanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // OldPosition is the grab point in panel coordinates, which MouseMove uses to move the
            // form.
            OldPosition = e.Location;
            LeftMouseButtonDown = true;

            // Focus moves to this DTV tuner, and every other tuner kind's focus ID is set to -1 so
            // only this one is focused. The main panel then re-checks focus.
            InitWindow.MainPanel.FocusDeviceID = DeviceID;
            InitWindow.MainPanel.FocusDtunerID = DtunerID;
            InitWindow.MainPanel.FocusTtunerID = -1;
            InitWindow.MainPanel.FocusAtunerID = -1;
            InitWindow.MainPanel.FocusFtunerID = -1;
            InitWindow.MainPanel.FocusPtunerID = -1;
            InitWindow.MainPanel.FocusCaptureID = -1;
            InitWindow.MainPanel.FocusCtunerID = -1;

            Focus();
            InitWindow.MainPanel.CheckFocus();
        }

        private void TopPanel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // In channel preview no dragging or bar handling happens; only the cursor-hide
            // handling below still runs.
            if (!isChannelPreviewMode)
            {
                // Movement inside the panel stops tmCheckMouse, and MouseLeave starts it again.
                if (tmCheckMouse.Enabled)
                    tmCheckMouse.Enabled = false;

                // Dragging moves the form (and the multi-view windows with it) unless maximised.
                if (LeftMouseButtonDown && WindowState != FormWindowState.Maximized)
                {
                    // The panel moves with the form, so the offset from the grab point is the
                    // distance moved. Example: grabbed at (100, 20) with the cursor now at (110,
                    // 25), the form and each non-null view shift 10 right and 5 down.
                    Left = e.X - OldPosition.X + Left;
                    Top = e.Y - OldPosition.Y + Top;

                    if (MultiViewPIP || MultiViewPOP)
                    {
                        for (int i = 0; i < vf.Length; i++)
                        {
                            if (vf[i] != null)
                            {
                                vf[i].Left = e.X - OldPosition.X + vf[i].Left;
                                vf[i].Top = e.Y - OldPosition.Y + vf[i].Top;
                            }
                        }
                    }
                }

                // The bottom tenth brings up the control bar, the top 40 pixels the size bar and
                // the left 50 pixels the channel list.
                if (e.Y > Height * 9 / 10 && e.Y < Height)
                {
                    if (!isChannelPreviewMode && !InitWindow.MainPanel.isHideBar)
                    {
                        // ControlForm and SizeForm are WPF windows, so pixel values are divided by
                        // the main panel's DPI. The bar is moved only when its top differs from
                        // the computed value.
                        double controlTop = Top + Height - ControlForm.Height - BorderWidth;
                        if (controlTop != ControlForm.Top)
                        {
                            // A form narrower than two borders gives the bar a width of 0 rather
                            // than a negative one.
                            if (Width - BorderWidth * 2 > 0)
                                ControlForm.Width = (Width - BorderWidth * 2) / InitWindow.MainPanel.DPI;
                            else
                                ControlForm.Width = 0d;

                            ControlForm.Left = (Left + BorderWidth) / InitWindow.MainPanel.DPI;
                            ControlForm.Top = (Top + Height - BorderWidth) / InitWindow.MainPanel.DPI - ControlForm.Height;
                        }
                    }
                }
                else if (e.Y < 40 && e.Y > 0)
                {
                    if (!isChannelPreviewMode && !InitWindow.MainPanel.isHideBar)
                    {
                        double sizeTop = Top + BorderWidth;
                        if (sizeTop != SizeForm.Top)
                        {
                            SizeForm.Top = (Top + BorderWidth) / InitWindow.MainPanel.DPI;
                            SizeForm.Left = (Left + Width - BorderWidth) / InitWindow.MainPanel.DPI - SizeForm.Width;
                        }
                    }
                }
                else if (e.X > 0 && e.X < 50)
                {
                    // The left strip opens the channel list only when the main panel's ShowChList
                    // is set.
                    if (InitWindow.MainPanel.ShowChList)
                        ShowCHList();
                }
                else
                {
                    // Anywhere else, both bars are moved off screen.
                    ControlForm.Top = -1000d;
                    SizeForm.Top = -1000d;
                }
            }

            // Only horizontal movement counts. A change in X shows the cursor and restarts
            // tmHideCursor, whose tick hides it again, and turning the timer off and on restarts
            // its countdown.
            if (e.X != oldp.X)
            {
                if (!isCursorShow)
                    isCursorShow = true;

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

        private void TopPanel_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            LeftMouseButtonDown = false;
        }

        private void TopPanel_MouseLeave(object sender, EventArgs e)
        {
            // Leaving the panel keeps the cursor shown and starts tmCheckMouse, which hides the
            // bars once the cursor is outside the form.
            tmHideCursor.Enabled = false;
            isCursorShow = true;
            if (!tmCheckMouse.Enabled)
                tmCheckMouse.Enabled = true;
        }

        /// <summary>
        /// Waits about the double-click time so a double-click can cancel this click. In full
        /// screen, clicks take turns showing and hiding the start panel.
        /// </summary>
        private void TopPanel_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The wait is GetDoubleClickTime / 5 sleeps of 5 ms; a value of 500 gives 100 passes,
            // about half a second. DoEvents lets a double-click event run during the wait and
            // clear gMainFormClick.
            int waitCount = Utility.GetDoubleClickTime() / 5;
            for (; waitCount > 0; waitCount--)
            {
                Thread.Sleep(5);
                System.Windows.Forms.Application.DoEvents();
            }

            // A cleared flag means this click was part of a double-click, so the flag is reset for
            // the next click and nothing else happens.
            if (!gMainFormClick)
            {
                gMainFormClick = true;
                return;
            }

            // In full screen, clicks alternate on ShowPanel. The first click brings the start
            // panel forward, top-most if this form is top-most. The next drops its top-most state
            // and asks the main panel to recheck.
            if (WindowState == FormWindowState.Maximized)
            {
                if (!ShowPanel)
                {
                    if (TopMost)
                        InitWindow.StartForm.Topmost = true;

                    InitWindow.StartForm.Focus();
                    ShowPanel = true;
                    return;
                }

                if (TopMost)
                {
                    InitWindow.StartForm.Topmost = false;
                    InitWindow.MainPanel.CheckTopMost();
                }
                ShowPanel = false;
            }
        }

        private void plTV_LocationChanged(object sender, EventArgs e)
        {
            // In channel preview, TopPanel follows plTV's position and size so it keeps covering
            // the video.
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

            // The tuner output is resized whenever plTV has a width.
            if (plTV.Width > 0 && digitalTV != null)
                digitalTV.resize();
        }
        #endregion

        #region Control Timer
        private void OSDtimer_Tick(object sender, EventArgs e)
        {
            // One-shot: the OSD window is hidden off screen and its text emptied.
            OSDForm.Top = -1000d;
            OSDForm.tbOSD.Text = string.Empty;
            OSDtimer.Enabled = false;
        }

        private void CHListTimer_Tick(object sender, EventArgs e)
        {
            // Non-OEM: the list form is hidden, and its selection and its 11 index slots are reset
            // to -1. OEM: the channel list window is hidden only when it is not locked; while
            // locked, the timer keeps running and checks again next tick.
            if (!InitWindow.MainPanel.isOEM)
            {
                CHListForm.Top = -1000d;
                CHListTimer.Enabled = false;
                CHListForm.SelectedChannel = -1;
                for (int i = 0; i < 11; i++)
                    CHListForm.lbIndex[i] = -1;
                return;
            }

            if (!ChannelListWindow.isLock)
            {
                CHListTimer.Enabled = false;
                ChannelListWindow.Top = -3000d;
            }
        }

        /// <summary>
        /// Digits typed for a channel are applied after a pause. keyChar is 1-based; with country
        /// code 81 it is a position in the full- or one-segment list, as with Return in TVForm_KeyUp.
        /// </summary>
        private void tmSwitchChannel_Tick(object sender, EventArgs e)
        {
            // The timer is one-shot, and pkeyChar is reset on every tick.
            tmSwitchChannel.Enabled = false;
            pkeyChar = 0;
            if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)
            {
                // Under the JP country code, bCLFullSegment picks which sequence the key indexes.
                // Example: keyChar 3 tunes seq[2]; elsewhere it tunes dInfo index 2.
                int[] seq = bCLFullSegment ? fullseq : oneseq;
                if (keyChar > 0 && keyChar <= seq.Length)
                {
                    SwitchChannel(seq[keyChar - 1]);
                    keyChar = 0;
                }
                else
                {
                    // An out-of-range key under JP clears isStopCheckISDBTPARSER. In both
                    // branches, keyChar is left unchanged when out of range.
                    InitWindow.isStopCheckISDBTPARSER = false;
                }
            }
            else if (keyChar > 0 && keyChar <= dInfo.Length)
            {
                SwitchChannel(keyChar - 1);
                keyChar = 0;
            }
        }

        /// <summary>
        /// SwitchChannel sets isSwitchChannel and arms this timer: the ISDB-T parser records are
        /// dropped until it fires, so none from the old tuning reach the new collection.
        /// </summary>
        private void tmSkipParser_Tick(object sender, EventArgs e)
        {
            tmSkipParser.Enabled = false;
            isSwitchChannel = false;
        }

        /// <summary>
        /// Shows the ISDB-T subtitle line (InitWindow.ISDBT_SUBTITLE, set by the subtitle callback)
        /// in the EPG box in the stream's colours; ShowISDBT_SUBTITLE starts this timer.
        /// </summary>
        private void tmShowText_Tick(object sender, EventArgs e)
        {
            tmShowText.Enabled = false;
            // The flag is set only for this one ShowEPG call; the other three lines are empty.
            isShowISDBT_Subtitle = true;
            ShowEPG(new string[] { InitWindow.ISDBT_SUBTITLE, string.Empty, string.Empty, string.Empty });
            isShowISDBT_Subtitle = false;
        }

        /// <summary>
        /// Updates the channel label with the video size and, for the focused tuner only, the
        /// signal icon and tooltip.
        /// </summary>
        private void Signaltimer_Tick(object sender, EventArgs e)
        {
            int strength = 0;
            int quality = 0;

            // Nothing is polled without a tuner, a current channel and a non-empty channel list.
            if (digitalTV == null)
                return;

            if (ChannelNow < 0 || dInfo.Length <= 0)
                return;

            if (dInfo[ChannelNow].VideoPID != 0)
            {
                // pWidth and pHeight are fields filled by the tuner, and -1 in either keeps the
                // label unchanged. The size is appended in brackets, as in "(1920 x 1080)".
                digitalTV.getVideoDimension(ref pWidth, ref pHeight);
                if (pWidth != -1 && pHeight != -1 && ChannelMessage != string.Empty && InitWindow.MainPanel.FocusDeviceID == DeviceID && InitWindow.MainPanel.FocusDtunerID == DtunerID)
                    InitWindow.StartForm.lbChannel.Content = ChannelMessage + "(" + pWidth.ToString() + " x " + pHeight.ToString() + ")";
            }
            else if (ChannelMessage != string.Empty && InitWindow.MainPanel.FocusDeviceID == DeviceID && InitWindow.MainPanel.FocusDtunerID == DtunerID)
            {
                InitWindow.StartForm.lbChannel.Content = ChannelMessage;
            }

            // Only the strength call's code gates the display; the quality call's result code is
            // not checked.
            int ret = digitalTV.getSignalStrength(ref strength);
            digitalTV.getSignalQuality(ref quality);

            if (ret == 0 && InitWindow.MainPanel.FocusDeviceID == DeviceID && InitWindow.MainPanel.FocusDtunerID == DtunerID)
            {
                // Quality is shown as 0-5 bars in steps of 20 (45 gives 3 bars). At quality 0 an
                // extra device with strength over 20 still shows 5 bars.
                int bars = -1;
                // Example: quality 81 or more gives 5 bars, 80 gives 99 / 20 = 4 and 1 gives 1. A
                // negative quality leaves bars at -1 and the icon unchanged.
                if (quality == 0)
                    bars = (InitWindow.MainPanel.DevInformation[DeviceID].ExtraDev && strength > 20) ? 5 : 0;
                else if (quality > 0)
                    bars = quality > 80 ? 5 : (quality + 19) / 20;
                if (bars >= 0)
                {
                    Uri uri = new Uri(InitWindow.UIFolder + "\\Signal\\FSO_" + bars.ToString() + "_Bars.png", UriKind.Absolute);
                    InitWindow.StartForm.imSignal.Source = new BitmapImage(uri);
                }

                // The still picture gives way to the video once a channel with video that is not
                // scrambled has signal.
                if (pbTop.Visible && dInfo[ChannelNow].VideoPID != 0 && !dInfo[ChannelNow].IsScrambled)
                {
                    pbTop.Visible = false;
                    plTV.Visible = true;
                }

                InitWindow.StartForm.imSignal.ToolTip = Utility.GetLanuageString("Signal", "Signal") + ":" + strength.ToString() + " " + Utility.GetLanuageString("Quality", "Quality") + ":" + quality.ToString() + "%";
            }
        }

        private void tmCaptureTime_Tick(object sender, EventArgs e)
        {
            // capturetime is counted in ticks and formatted as seconds. Example: 3725 gives s = 5,
            // m = 3720 / 60 % 60 = 2 and h = 1, shown as 01:02:05.
            capturetime++;
            int s = 0;
            int m = 0;
            int h = 0;
            s = capturetime % 60;
            m = (capturetime - s) / 60 % 60;
            h = (capturetime) / 3600;
            TimeMessage = String.Format("{0:00}:{1:00}:{2:00}", h, m, s);
            if (InitWindow.MainPanel.FocusDeviceID == DeviceID && InitWindow.MainPanel.FocusDtunerID == DtunerID)
            {
                InitWindow.StartForm.lbTime.Content = TimeMessage;
            }
        }

        private void tmHideCursor_Tick(object sender, EventArgs e)
        {
            isCursorShow = false;
        }

        /// <summary>
        /// When the cursor has left the form, the control and size bars are moved off screen and
        /// the timer stops.
        /// </summary>
        private void tmCheckMouse_Tick(object sender, EventArgs e)
        {
            // Screen coordinates are compared against the form's bounds, edges included. While the
            // cursor is inside, the timer keeps running.
            if (!(Cursor.Position.X >= this.Left && Cursor.Position.X <= this.Left + this.Width &&
                Cursor.Position.Y >= this.Top && Cursor.Position.Y <= this.Top + this.Height))
            {
                ControlForm.Top = -1000;
                SizeForm.Top = -1000;
                tmCheckMouse.Enabled = false;
            }
        }

        /// <summary>
        /// Polls the guide until the current programme (EPGProgram[2]) has arrived, then shows it.
        /// </summary>
        public void tmShowEPG_Tick(object sender, EventArgs e)
        {
            // Each tick refreshes EPGProgram. Polling stops and the guide is shown once slot 2 is
            // non-null.
            GetCurrentEPG();
            if (EPGProgram[2] != null)
            {
                tmShowEPG.Enabled = false;
                ShowEPG(EPGProgram);
            }
        }

        private void tmHideEPG_Tick(object sender, EventArgs e)
        {
            // One-shot: the EPG box is moved off screen and emptied.
            EPGForm.Top = -1000;
            EPGForm.tbOSD.Text = string.Empty;
            tmHideEPG.Enabled = false;
        }

        private void tmWheel_Tick(object sender, EventArgs e)
        {
            // offect gathers wheel steps until the timer fires, and the channel then changes once
            // by the total. Example: ChannelNow 5 with offect -2 asks for index 3.
            tmWheel.Enabled = false;
            SwitchChannel(ChannelNow + offect);
            offect = 0;
        }

        /// <summary>
        /// Stops the recording when less than 500 MB are left in the video folder.
        /// </summary>
        private void tmDiskFreeSpace_Tick(object sender, EventArgs e)
        {
            try
            {
                string directory = InitWindow.MainPanel.VideoFolder;
                ulong FreeBytesAvailable;
                ulong TotalNumberOfBytes;
                ulong TotalNumberOfFreeBytes;
                // On failure a Win32Exception, which takes the last Win32 error, is thrown and
                // caught below, so it only gets logged.
                bool retval = Utility.GetDiskFreeSpaceEx(directory, out FreeBytesAvailable, out TotalNumberOfBytes, out TotalNumberOfFreeBytes);
                if (retval == false)
                {
                    throw new System.ComponentModel.Win32Exception();
                }
                // TotalNumberOfFreeBytes is used, not the per-caller FreeBytesAvailable, counted
                // in whole MB. Example: 524,288,000 bytes are exactly 500 MB and do not stop the
                // recording; one MB less does.
                Int64 TB = (Int64)TotalNumberOfFreeBytes / 1024 / 1024;
                if (TB < 500)
                {
                    Recording(false, -1);
                }
            }
            catch (System.Exception err)
            {
                InitWindow.MainPanel.WriteErrorMessage("DiskFreeSpace error: " + err.Message);
            }
        }

        /// <summary>
        /// Stops the recording once its file is larger than FileSizeLimit MB.
        /// </summary>
        private void tmFileSizeLimit_Tick(object sender, EventArgs e)
        {
            // While tmSchedule runs, this timer turns itself off, but the check below still runs
            // on this tick.
            if (tmSchedule.Enabled)
            {
                this.tmFileSizeLimit.Enabled = false;
            }
            try
            {
                string filepath;
                // CaptureTS picks the .ts or .mpg extension for RecordingFileName.
                if (CaptureTS)
                {
                    filepath = InitWindow.MainPanel.VideoFolder + "\\" + RecordingFileName + ".ts";
                }
                else
                {
                    filepath = InitWindow.MainPanel.VideoFolder + "\\" + RecordingFileName + ".mpg";
                }
                FileInfo fi = new FileInfo(filepath);
                // The division is integer, so the size is whole MB rounded down: 1.9 MB counts as
                // 1. A missing file throws, and the error is logged.
                float filesize = fi.Length / 1024 / 1024;
                if (filesize > this.FileSizeLimit)
                {
                    Recording(false, -1);
                }
            }
            catch (Exception err)
            {
                InitWindow.MainPanel.WriteErrorMessage("FileSizeLimit error: " + err.Message);
            }
        }

        /// <summary>
        /// Ends a scheduled recording and tells the "Scheduled Record" window (message 9502).
        /// </summary>
        private void tmSchedule_Tick(object sender, EventArgs e)
        {
            // Recording(false, -1) is the same stop call the disk-space and file-size timers use.
            Recording(false, -1);
            // The window is found by its title; a zero handle means none is open, and no message
            // is sent.
            int winHandle = Utility.FindWindow(null, "Scheduled Record");
            if (winHandle != 0)
            {
                Utility.SendMessage(winHandle, 9502, 0, 0);
            }
        }

        /// <summary>
        /// A scheduled recording (the panel's message 9501): tunes the item's channel, starts a TS or
        /// PS recording and lets tmSchedule end it after the item's duration.
        /// </summary>
        public void StartScheduledRecord(int channel, bool TS, TimeSpan duration)
        {
            SwitchChannel(channel);
            // isCaptureMode is read afterwards to see whether recording started, and only then is
            // the end timer armed. The duration must be at least 1 ms, as a WinForms timer
            // interval must be positive; one hour becomes 3,600,000.
            Recording(TS, 1);
            if (isCaptureMode)
            {
                tmSchedule.Interval = (int)duration.TotalMilliseconds;
                tmSchedule.Enabled = true;
            }
        }
        #endregion

        #region MouseRight-Menu
        /// <summary>
        /// Steps the volume by 5 % on the log scale the tuner uses (0 = 100 %, -4000 = 1 %,
        /// -10000 = silent) and applies it to every channel.
        /// </summary>
        public void VolumeChange(bool increase)
        {
            // A muted tuner is unmuted first, through the toggle.
            if (isMuteMode)
            {
                Mute(0);
            }

            int vol = 0;

            digitalTV.getVolume(ref vol);
            // Tuner value to percent is 10^(2 (vol + 4000) / 4000): 0 gives 100, -2000 gives 10
            // and -4000 gives 1. Example: -602 gives 50, and a step up to 55 maps back to
            // log10(55) / 2 * 4000 - 4000 = -519.
            vol = System.Convert.ToInt16(Math.Pow(10.0, ((vol + 4000) / 4000.0) * 2));
            if (increase)
            {
                vol += 5;
                if (vol > 100)
                {
                    vol = 100;
                }
            }
            else
            {
                vol -= 5;
                if (vol < 0)
                {
                    vol = 0;
                }
            }
            // 0 % is written as -10000 because log10(0) has no value. That value maps back to
            // 0.001, which rounds to 0 % in the OSD.
            if (vol == 0)
            {
                vol = -10000;
            }
            else
            {
                vol = System.Convert.ToInt32((((Math.Log10((double)vol)) / 2.0) * 4000) - 4000);
            }
            digitalTV.setVolume(vol);

            // While time-shifting, the time-shift stream gets the same level.
            if (isTSMode)
            {
                digitalTV.setTSVolume(vol);
            }

            InitWindow.StartForm.sliVolume.Value = vol;
            // Every channel's stored volume is set to the new level, and the settings are saved
            // after the OSD is shown.
            if (ChannelNow < dInfo.Length && ChannelNow >= 0)
            {
                for (int i = 0; i < dInfo.Length; i++)
                {
                    dInfo[i].volume = vol;
                }
            }
            vol = System.Convert.ToInt16(Math.Pow(10.0, ((vol + 4000) / 4000.0) * 2));
            ShowOSD(string.Concat(vol.ToString(), "%"));
            SaveSettingToFile();
        }

        /// <summary>
        /// bMute 0 toggles, a positive value mutes and a negative value unmutes; returns the new
        /// state. In TS mode the call goes to SetTSMute. The state is saved as DeviceID + DtunerID +
        /// "DMute", which TVForm_Load reads.
        /// </summary>
        public Boolean Mute(int bMute)
        {
            if (isTSMode)
            {
                return SetTSMute(bMute);
            }
            Boolean bM = false;
            // A negative bMute leaves bM false, which unmutes.
            if (bMute == 0)
            {
                digitalTV.getMute(ref bM);
                bM = !bM;
            }
            else if (bMute > 0)
            {
                bM = true;
            }

            digitalTV.setMute(bM);
            isMuteMode = bM;
            // The same Mute.png or Audio.png name is used for the control bar, the start panel
            // button and the menu item, taken from the TVR or buttons folder.
            string image = bM ? "Mute.png" : "Audio.png";
            ControlForm.imAudio.Source = new BitmapImage(new Uri(InitWindow.UIFolder + @"\TVR\" + image));
            ControlForm.imAudio.ToolTip = Utility.GetLanuageString("Mute", "Mute");
            ControlForm.isMute = bM;
            InitWindow.StartForm.wpfAudio.imBack.Source = new BitmapImage(new Uri(InitWindow.UIFolder + @"\buttons\" + image));
            InitWindow.StartForm.wpfAudio.isMute = bM;
            msiMute.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + @"\TVR\" + image);
            msiMute.Text = Utility.GetLanuageString("Mute", "Mute");
            ShowOSD(Utility.GetLanuageString("Mute", "Mute"));
            try
            {
                // The value is written only when the key already exists. Errors are logged, and
                // the tuner keeps the state already set.
                RegistryKey regkey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (regkey != null)
                {
                    regkey.SetValue(DeviceID.ToString() + DtunerID.ToString() + "DMute", bM);
                }
            }
            catch (System.Exception err)
            {
                InitWindow.MainPanel.WriteErrorMessage("SetMute error: " + err.Message);
            }
            return bM;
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
            SetFullScreen();
        }

        private void msiSizableScreen_Click(object sender, EventArgs e)
        {
            // The sizable item shows borders and the window item hides them; the chosen item of
            // the three turns red.
            ShowBorders();
            msiFullScreen.ForeColor = System.Drawing.Color.Black;
            msiSizableScreen.ForeColor = System.Drawing.Color.Red;
            msiWindowScreen.ForeColor = System.Drawing.Color.Black;
        }

        private void msiWindowScreen_Click(object sender, EventArgs e)
        {
            HideBorders();
            msiFullScreen.ForeColor = System.Drawing.Color.Black;
            msiSizableScreen.ForeColor = System.Drawing.Color.Black;
            msiWindowScreen.ForeColor = System.Drawing.Color.Red;
        }

        private void msiTop_Click(object sender, EventArgs e)
        {
            // Flips the form's top-most state.
            SetTopMost(!this.TopMost);
        }

        private void msiSnapshot_Click(object sender, EventArgs e)
        {
            SnapShot(0, 0);
        }

        private void cmsMain_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
        }

        /// <summary>
        /// Rebuilds the channel submenu and the item images each time the menu opens. Outside
        /// multi-view, the other video services on the current frequency (up to MVCount) are
        /// collected for Start MV.
        /// </summary>
        private void cmsMain_Opened(object sender, EventArgs e)
        {
            // SwitchChannelList rebuilds the channel submenu first. Errors in the steps below are
            // logged and end the handler early.
            this.SwitchChannelList();
            try
            {
                msiTeletext.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + (isTeletextMode ? @"\TVR\Teletext_ON.png" : @"\TVR\Teletext.png"));
                msiSubtitle.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + (isSubtitleMode ? @"\TVR\Subtitle_ON.png" : @"\TVR\Subtitle.png"));
                msiTop.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + (TopMost ? @"\TVR\Top.png" : @"\TVR\Down.png"));
                if (InitWindow.StartForm.IsVisible)
                {
                    msiHidePanel.Text = Utility.GetLanuageString("HidePanel", "Hide Panel");
                }
                else
                {
                    msiHidePanel.Text = Utility.GetLanuageString("ShowPanel", "Show Panel");
                }
                // During multi-view, mvChannel holds the views' channels, which SwitchMVChannel
                // reads, so it is not rebuilt then.
                if (!isMultiViewMode)
                {
                    mvChannel.Clear();
                    chCount = 0;
                    for (int i = 0; i < dInfo.Length; i++)
                    {
                        // Example: channels 1, 3 and 4 share the current frequency and have video.
                        // With MVCount 2 the list becomes [1, 3] and chCount 2.
                        if (dInfo[i].Frequency == dInfo[ChannelNow].Frequency && i != ChannelNow && dInfo[i].VideoPID != 0)
                        {
                            chCount++;
                            mvChannel.Add(i);
                            if (chCount >= InitWindow.MainPanel.MVCount)
                            {
                                break;
                            }
                        }
                    }
                    msiStartMV.Visible = chCount > 0;
                    if (InitWindow.MainPanel.isOEM)
                    {
                        msiStream.Visible = false;
                    }
                }
            }
            catch (System.Exception err)
            {
                InitWindow.MainPanel.WriteErrorMessage("DTV cmsMain_Opened error: " + err.Message);
            }
        }

        /// <summary>
        /// A channel item of the submenu: its Tag holds the index into dInfo.
        /// </summary>
        private void TVForm_Click(object sender, EventArgs e)
        {
            // The cast throws unless the Tag holds a boxed int.
            SwitchChannel((int)((ToolStripMenuItem)sender).Tag);
        }

        private void msiHidePanel_Click(object sender, EventArgs e)
        {
            // Hidden is used rather than Collapsed, and the item stays red while the panel is
            // hidden.
            if (InitWindow.StartForm.Visibility == System.Windows.Visibility.Visible)
            {
                InitWindow.StartForm.Visibility = System.Windows.Visibility.Hidden;
                msiHidePanel.ForeColor = System.Drawing.Color.Red;
            }
            else
            {
                InitWindow.StartForm.Visibility = System.Windows.Visibility.Visible;
                msiHidePanel.ForeColor = System.Drawing.Color.Black;
            }
        }

        private void msiEPG_Click(object sender, EventArgs e)
        {
            // The guide window opens at the cursor's screen position.
            InitWindow.StartForm.wpfEPG.ShowEPGForm(Cursor.Position.X, Cursor.Position.Y);
        }

        private void msiSap_Click(object sender, EventArgs e)
        {
            SetSAP();
        }

        private void msiTetetext_Click(object sender, EventArgs e)
        {
            SetTeletext();
        }

        private void msiSubtitle_Click(object sender, EventArgs e)
        {
            SetSubtitle();
        }

        private void msiChannelRecall_Click(object sender, EventArgs e)
        {
            // LastChannel -1 means there is no previous channel to recall.
            if (LastChannel != -1)
            {
                SwitchChannel(LastChannel);
            }
        }

        private void msiExit_Click(object sender, EventArgs e)
        {
            // The main panel closes this tuner's window, found by device ID and tuner ID.
            InitWindow.MainPanel.Close_DTV(DeviceID, DtunerID);
        }

        private void msiChannelUp_Click(object sender, EventArgs e)
        {
            ChannelUp();
        }

        private void msiChannelDown_Click(object sender, EventArgs e)
        {
            ChannelDown();
        }

        /// <summary>
        /// The channel filters: -1 all, 0 favourites, 1 TV, 2 radio (3 and 4, free-to-air, are in
        /// DTVForm.4.cs). The chosen item is red.
        /// </summary>
        private void msiNormal_Click(object sender, EventArgs e)
        {
            // The arguments after the item are type, scramble, tv, radio and notFavorite.
            SetChannelFilter(msiNormal, -1, true, true, true, true);
        }

        private void msiMyFavorite_Click(object sender, EventArgs e)
        {
            SetChannelFilter(msiMyFavorite, 0, true, true, true, false);
        }

        private void msiVideo_Click(object sender, EventArgs e)
        {
            SetChannelFilter(msiVideo, 1, true, true, false, true);
        }

        private void msiRadio_Click(object sender, EventArgs e)
        {
            SetChannelFilter(msiRadio, 2, true, false, true, true);
        }

        private void SetChannelFilter(ToolStripMenuItem item, int type, bool scramble, bool tv, bool radio, bool notFavorite)
        {
            // All six filter items go black and then the chosen one turns red. Every filter here
            // sets bCLNotScramble and bCLFavorite true.
            msiNormal.ForeColor = System.Drawing.Color.Black;
            msiMyFavorite.ForeColor = System.Drawing.Color.Black;
            msiVideo.ForeColor = System.Drawing.Color.Black;
            msiRadio.ForeColor = System.Drawing.Color.Black;
            msiNotScramble.ForeColor = System.Drawing.Color.Black;
            msiNotScrambleVideo.ForeColor = System.Drawing.Color.Black;
            item.ForeColor = System.Drawing.Color.Red;

            ChannelListType = type;
            bCLScramble = scramble;
            bCLNotScramble = true;
            bCLTV = tv;
            bCLRadio = radio;
            bCLFavorite = true;
            bCLNotFavorite = notFavorite;

            // SetChannelList applies the new flags to the channel list.
            SetChannelList();
        }
        #endregion
    }
}
