using System;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Media;
using System.Threading;
using System.IO;
using TalviVelUtility;

namespace VelneBex
{
    public partial class CTVForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Swaps channels between the main view and the multi-view window iViewID. The main view's
        /// current channel, ChannelNow, goes to that window, and the channel the window held, taken
        /// from mvChannel, is tuned in the main view. Afterwards ChannelNow names the channel that
        /// was swapped in. One DVBTCHInfo object is filled twice: first for the sub-view, then
        /// again for the main view. Example: ChannelNow 3 and mvChannel[1] 7 become ChannelNow 7
        /// and mvChannel[1] 3.
        /// </summary>
        public void SwitchMVChannel(int iViewID)
        {
            // Nothing is swapped while capture mode is on, so channel state stays as it is.
            if (isCaptureMode)
                return;

            TalviVel.GC.DigitalType.DVBTCHInfo Info = new TalviVel.GC.DigitalType.DVBTCHInfo();
            int indexC = 0;
            {
                Info.Frequency = Convert.ToInt32(cInfo[ChannelNow].Frequency);
                Info.Bandwidth = cInfo[ChannelNow].Bandwidth;
                Info.PMTPID = Convert.ToInt32(cInfo[ChannelNow].PMTPID);
                Info.ServiceID = Convert.ToInt32(cInfo[ChannelNow].ServiceID);
                Info.Video.PID = Convert.ToInt32(cInfo[ChannelNow].VideoPID);
                // A video PID of zero means a channel with no picture. The sub-view then shows
                // Radio.png, sized like this form's plTV, and hides its video panel. Otherwise the
                // image is hidden and the video panel is shown again.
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

                Info.Video.Type = Convert.ToInt32(cInfo[ChannelNow].VideoType);

                // Only element 0 of the audio type, PID and description arrays is read, so each
                // channel needs at least one audio entry here.
                TalviVel.GC.DigitalType.AudioInfo Audio = new TalviVel.GC.DigitalType.AudioInfo(Convert.ToInt32(cInfo[ChannelNow].AudioType[0]), Convert.ToInt32(cInfo[ChannelNow].AudioPID[0]), cInfo[ChannelNow].AudioDescript[0]);
                Info.Audio.Clear();
                Info.Audio.Add(Audio);

                Info.CurrentAudioIndex = 0;

                // The sub-view gets the current channel before the Info fields are refilled below
                // with the other channel.
                CTV.setMultiViewProgram((uint)iViewID, Info);

                // The sub-view's previous channel is kept in indexC before mvChannel is
                // overwritten; it becomes the main view's channel.
                indexC = mvChannel[iViewID];
                mvChannel[iViewID] = ChannelNow;

                Info.Frequency = Convert.ToInt32(cInfo[indexC].Frequency);
                Info.Bandwidth = cInfo[indexC].Bandwidth;
                Info.PMTPID = Convert.ToInt32(cInfo[indexC].PMTPID);
                Info.ServiceID = Convert.ToInt32(cInfo[indexC].ServiceID);
                Info.Video.PID = Convert.ToInt32(cInfo[indexC].VideoPID);
                // The same radio-or-video choice as above, applied to this form's own image and
                // video panel.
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

                Info.Video.Type = Convert.ToInt32(cInfo[indexC].VideoType);

                TalviVel.GC.DigitalType.AudioInfo Audio1 = new TalviVel.GC.DigitalType.AudioInfo(Convert.ToInt32(cInfo[indexC].AudioType[0]), Convert.ToInt32(cInfo[indexC].AudioPID[0]), cInfo[indexC].AudioDescript[0]);
                Info.Audio.Clear();
                Info.Audio.Add(Audio1);

                Info.CurrentAudioIndex = 0;

                // setProgram retunes the main view to the sub-view's former channel.
                CTV.setProgram(Info);

                // ChannelNow changes last, so every read above used the channel that was current
                // on entry.
                ChannelNow = indexC;
            }
        }

        /// <summary>
        /// Switches the tuner into multi-view with iCount windows, all starting on the current
        /// channel. The order is: stop playback, enable multi-view in CTV, create one CViewForm per
        /// view bound to its view index, then run CTV again. Menu items and the PIP/POP layout
        /// change only when enableMultiView returned 0. On a non-zero result CTV still runs, but no
        /// view windows are created.
        /// </summary>
        private void MultiMultiView(int iCount)
        {
            int ret = -1;
            // Every view gets the current channel's video type as its format.
            TalviVel.GC.DigitalType.VideoFormat[] vfs = new TalviVel.GC.DigitalType.VideoFormat[iCount];

            // mvChannel is rebuilt in view order below, so index i holds view i's channel.
            mvChannel.Clear();
            for (int i = 0; i < iCount; i++)
            {
                vfs[i] = (TalviVel.GC.DigitalType.VideoFormat)cInfo[ChannelNow].VideoType;
            }

            // Playback stops before multi-view is enabled; CTV.run restarts it after setup whether
            // or not enabling succeeded.
            CTV.stop();

            try
            {
                ret = CTV.enableMultiView((uint)iCount, vfs);
            }
            catch
            {
                // Any exception from enableMultiView is reported as out of memory. The form then
                // runs its closed handler and closes instead of continuing.
                System.Windows.Forms.MessageBox.Show("Out of memory");
                TVForm_FormClosed(null, null);
                Close();
                return;
            }

            // The array is replaced even when ret is non-zero; in that case every element stays
            // null.
            vf = new CViewForm[iCount];

            if (ret == 0)
            {
                TalviVel.GC.DigitalType.DVBTCHInfo Info = new TalviVel.GC.DigitalType.DVBTCHInfo();
                Info.Frequency = Convert.ToInt32(cInfo[ChannelNow].Frequency);
                Info.Bandwidth = cInfo[ChannelNow].Bandwidth;
                Info.PMTPID = Convert.ToInt32(cInfo[ChannelNow].PMTPID);
                Info.ServiceID = Convert.ToInt32(cInfo[ChannelNow].ServiceID);
                Info.Video.PID = Convert.ToInt32(cInfo[ChannelNow].VideoPID);
                Info.Video.Type = Convert.ToInt32(cInfo[ChannelNow].VideoType);

                TalviVel.GC.DigitalType.AudioInfo Audio = new TalviVel.GC.DigitalType.AudioInfo(Convert.ToInt32(cInfo[ChannelNow].AudioType[0]), Convert.ToInt32(cInfo[ChannelNow].AudioPID[0]), cInfo[ChannelNow].AudioDescript[0]);
                Info.Audio.Clear();
                Info.Audio.Add(Audio);

                Info.CurrentAudioIndex = 0;

                for (int i = 0; i < iCount; i++)
                {
                    vf[i] = new CViewForm();
                    // Views sit in a grid of three columns. Each cell is a third of the form, each
                    // window a quarter of its size, and each is offset by a twenty-fourth. Example
                    // with Width 1200 and Height 900: view 4 is in column 4 % 3 = 1 and row 4 / 3
                    // = 1. Its Left is the form's Left + 400 + 50, its Top is the form's Top + 300
                    // + 37, and it measures 300 by 225.
                    vf[i].Left = Left + Width / 3 * (i % 3) + Width / 24;
                    vf[i].Top = Top + Height / 3 * (i / 3) + Height / 24;
                    vf[i].Width = Width / 4;
                    vf[i].Height = Height / 4;
                    vf[i].DeviceID = DeviceID;
                    vf[i].CtunerID = CtunerID;
                    vf[i].ViewID = i;
                    // Setting TopMost on and then off brings the new window to the front without
                    // leaving it pinned above other windows.
                    vf[i].TopMost = true;
                    vf[i].TopMost = false;
                    vf[i].Owner = InitWindow.MainPanel;

                    // All views share one Info, so a radio channel makes every window show
                    // Radio.png, sized to this form's plTV, instead of video.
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

                    // Each window is shown first. Its plTV handle then becomes the owner of view
                    // i, followed by the program, the mvChannel entry, the aspect setting and the
                    // resize for that same index.
                    vf[i].Show();

                    CTV.setMultiViewOwner((uint)i, vf[i].plTV.Handle);
                    CTV.setMultiViewProgram((uint)i, Info);
                    mvChannel.Add(ChannelNow);
                    CTV.setMultiViewKeepRatio((uint)i, true);
                    CTV.resizeMultiView((uint)i);
                }
            }

            CTV.run();
            // On a failed enable the method ends here, leaving the menus in their non-multi-view
            // state.
            if (ret != 0)
            {
                return;
            }

            msiStopMV.Visible = true;
            msiPIPMV.Visible = true;
            msiPOPMV.Visible = true;
            msiStartMV.Visible = false;
            msiStream.Visible = false;

            // The stored TWPOP setting picks the first arrangement by running the same handler as
            // the POP or PIP menu item.
            if (InitWindow.MainPanel.TWPOP)
                msiPOPMV_Click(null, null);
            else
                msiPIPMV_Click(null, null);

            UpdateDVBCStatus(eDVBCStatus.MultiView);
        }

        /// <summary>
        /// Leaves multi-view. The view windows are disposed and the start/stream menu items
        /// restored only when disableMultiView returns 0. The channel list, chCount and the PIP/POP
        /// flags and menu colours are reset in every case.
        /// </summary>
        public void StopMultiView()
        {
            int ret = CTV.disableMultiView();
            if (ret == 0)
            {
                // Each slot is disposed and then set to null, which TopPanel_MouseMove checks
                // before moving a view.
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

            mvChannel.Clear();
            chCount = 0;

            msiPIPMV.ForeColor = System.Drawing.Color.Black;
            MultiViewPIP = false;
            msiPOPMV.ForeColor = System.Drawing.Color.Black;
            MultiViewPOP = false;

            UpdateDVBCStatus(eDVBCStatus.MultiView);
        }

        /// <summary>
        /// The stream item uses the stored TWCount as the number of views; the numbered items below
        /// pass fixed counts from 3 to 9.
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
        /// TimeShiftingFunction clears the panel's context menu on entry. On success the timeshift
        /// UI is set and the menu stays cleared. On failure cmsMain is put back, unless the bar is
        /// hidden.
        /// </summary>
        private void msiTimeShifting_Click(object sender, EventArgs e)
        {
            if (TimeShiftingFunction())
            {
                SetTSStatus(false);
                return;
            }

            if (!InitWindow.MainPanel.isHideBar)
                TopPanel.ContextMenuStrip = cmsMain;
        }

        /// <summary>
        /// LiveNow true returns to live video: the timeshift panel is hidden, timeshift audio is
        /// muted, live audio is unmuted, and the control form shows its normal function bar with
        /// the timeshift timer off. False does the reverse and enables tmTimeShifting. Each branch
        /// ends by reporting the matching status through UpdateDVBCStatus.
        /// </summary>
        public void SetTSStatus(bool LiveNow)
        {
            if (LiveNow)
            {
                plTimeShifting.Visible = false;
                plTV.Visible = true;

                // The live and timeshift audio are always set opposite to each other, so only the
                // stream on screen is heard. ShowMessage is cleared around the two calls.
                ShowMessage = false;
                CTV.setTSMute(true);
                CTV.setMute(false);
                // isMuteMode tracks the live audio only; timeshift mute has its own isTSMuteMode.
                isMuteMode = false;
                ShowMessage = true;

                ControlForm.dpFunction.Visibility = Visibility.Visible;
                ControlForm.dpTSFunction.Visibility = Visibility.Hidden;
                ControlForm.dpTTFunction.Visibility = Visibility.Hidden;
                ControlForm.tmTimeShifting.IsEnabled = false;

                UpdateDVBCStatus(eDVBCStatus.Live);
                return;
            }

            plTimeShifting.Visible = true;
            plTV.Visible = false;

            ShowMessage = false;
            CTV.setTSMute(false);
            CTV.setMute(true);
            isMuteMode = true;
            ShowMessage = true;

            ControlForm.dpFunction.Visibility = Visibility.Hidden;
            ControlForm.dpTSFunction.Visibility = Visibility.Visible;
            ControlForm.dpTTFunction.Visibility = Visibility.Hidden;
            ControlForm.tmTimeShifting.IsEnabled = true;

            UpdateDVBCStatus(eDVBCStatus.TimeShifting);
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
        /// isSaveTSFile decides the argument to StopTS. The UI returns to live only when StopTS
        /// actually stopped a timeshift.
        /// </summary>
        private void msiStopTS_Click(object sender, EventArgs e)
        {
            if (StopTS(isSaveTSFile))
                SetTSStatus(true);
        }

        /// <summary>
        /// The item's colour doubles as state. Black means the timeshift picture is on screen, so a
        /// click switches to live and turns the item red; red switches back.
        /// </summary>
        private void msiSwitchToPreview_Click(object sender, EventArgs e)
        {
            if (msiSwitchToPreview.ForeColor == System.Drawing.Color.Black)
            {
                SwitchTSandLive(true);
                return;
            }

            SwitchTSandLive(false);
        }

        /// <summary>
        /// Switches only the picture and audio between live and the timeshift playback; the
        /// timeshift itself is not stopped. The play, pause, forward and backward items are hidden
        /// while live is shown.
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
                CTV.setMute(false);
                CTV.setTSMute(true);
                return;
            }

            plTimeShifting.Visible = true;
            plTV.Visible = false;
            msiSwitchToPreview.ForeColor = System.Drawing.Color.Black;
            msiPlayTS.Visible = true;
            msiPauseTS.Visible = true;
            msiForwardTS.Visible = true;
            msiBackwardTS.Visible = true;
            CTV.setMute(true);
            CTV.setTSMute(false);
        }

        /// <summary>
        /// Starts timeshift recording into a new .mpg file in VideoFolder, then plays it back in
        /// plTimeShifting. It returns true only when both startTimeshift and playTS returned 0;
        /// every other path returns false. It requires a CTV, a current channel and a non-empty
        /// channel list, with no channel preview, capture or multi-view mode.
        /// </summary>
        public bool TimeShiftingFunction()
        {
            bool result = false;
            TopPanel.ContextMenuStrip = null;

            if (CTV != null && !isChannelPreviewMode && ChannelNow != -1 && cInfo.Length > 0 && !isCaptureMode && !isMultiViewMode)
            {
                // A channel with no video PID but with audio tracks is not timeshifted, nor is one
                // whose VideoType is 1.
                if (cInfo[ChannelNow].VideoPID == 0 && cInfo[ChannelNow].TotalAudioCount != 0)
                    return false;

                if (cInfo[ChannelNow].VideoType == 1)
                    return false;

                ShowOSD(Utility.GetLanuageString("StartTimeShifting", "Start TimeShifting"));

                // The name is the current year as four digits, month and day as two digits each,
                // an underscore, then hour and minute as two digits each.
                string fileName = string.Format("{0:0000}{1:00}{2:00}_{3:00}{4:00}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute);
                string extension = ".mpg";
                int index = 1;
                string baseName = fileName;
                // While the candidate file exists, a new name is built from RecordingFileName with
                // a suffix _1, _2 and so on until no file has that name.
                while (File.Exists(InitWindow.MainPanel.VideoFolder + "\\" + baseName + extension))
                {
                    baseName = RecordingFileName + "_" + index.ToString();
                    index++;
                }
                fileName = baseName + extension;

                int ret = CTV.startTimeshift(InitWindow.MainPanel.VideoFolder + "\\" + fileName, plTimeShifting.Handle);
                if (ret != 0)
                {
                    ShowOSD(Utility.GetLanuageString("TSCapturefail", "Start TimeShifting capture fail"));
                    InitWindow.MainPanel.WriteErrorMessage("Start TS capture fail : " + ret.ToString());
                    return false;
                }

                // Playback starts only after the file reaches at least 2048000 bytes or the wait
                // gives up. waitCount reaches 31 after 31 passes of 500 ms, about 15.5 seconds.
                // DoEvents keeps the form responsive and lets the OSD repaint during the wait.
                float fileSize = 0f;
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

                ret = CTV.playTS();
                if (ret != 0)
                {
                    ShowOSD(Utility.GetLanuageString("TSPreviewfail", "Start TimeShifting preview fail"));
                    InitWindow.MainPanel.WriteErrorMessage("Start TS preview fail : " + ret.ToString());
                    // Playback failed, so recording stops with true, the value StopTS passes when
                    // its SaveFile is false.
                    CTV.stopTimeshift(true);
                }
                else
                {
                    // The live volume is copied to the timeshift stream so playback starts at the
                    // same loudness.
                    int volume = 0;
                    CTV.getVolume(ref volume);
                    CTV.setTSVolume(volume);
                    SetTSStatus(false);
                    return true;
                }
            }

            return result;
        }

        /// <summary>
        /// bMute selects the action: 0 toggles the timeshift mute state read from CTV, a positive
        /// value mutes, and a negative one unmutes. The control form's icon and the start form's
        /// audio button both get matching images and flags. Returns true when the result is muted,
        /// and false when unmuted or when CTV is null.
        /// </summary>
        public bool SetTSMute(int bMute)
        {
            bool isMute = false;
            if (CTV != null)
            {
                if (bMute == 0)
                {
                    CTV.getTSMute(ref isMute);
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

                if (!isMute)
                {
                    CTV.setTSMute(false);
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
                    return false;
                }

                CTV.setTSMute(true);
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

        /// <summary>
        /// isTSPlay is set after the play request, and PauseTS clears it.
        /// </summary>
        public bool PlayTS()
        {
            if (CTV != null)
            {
                CTV.playTS();
                ShowOSD(Utility.GetLanuageString("Play", "Play"));
                isTSPlay = true;
            }
            return false;
        }

        public bool PauseTS()
        {
            if (CTV != null)
            {
                CTV.pauseTS();
                ShowOSD(Utility.GetLanuageString("Pause", "Pause"));
                isTSPlay = false;
            }
            return false;
        }

        /// <summary>
        /// Jumps back by a fifth of the recorded duration, clamped at 0, in the units
        /// getTSPlaybackInfo reports. Example: position 500 and duration 1000 give 300, while
        /// position 100 gives -100, clamped to 0. Nothing happens at position 0, and a failed info
        /// call is only logged.
        /// </summary>
        public bool BackwardTS()
        {
            int position = 0;
            int duration = 0;
            if (CTV != null)
            {
                int ret = CTV.getTSPlaybackInfo(ref position, ref duration);
                if (ret == 0)
                {
                    if (position != 0)
                    {
                        int newPosition = position - duration / 5;
                        if (newPosition < 0)
                            newPosition = 0;

                        CTV.setTSPosition(newPosition);
                        ShowOSD(Utility.GetLanuageString("Backward", "Backward"));
                    }
                }
                else
                {
                    InitWindow.MainPanel.WriteErrorMessage("DVBC TS backward error");
                }
            }
            return false;
        }

        /// <summary>
        /// Jumps forward by a fifth of the duration, clamped at the duration. Example: position 900
        /// and duration 1000 give 1100, clamped to 1000. When position already equals duration
        /// nothing moves.
        /// </summary>
        public bool ForwardTS()
        {
            int position = 0;
            int duration = 0;
            if (CTV != null)
            {
                int ret = CTV.getTSPlaybackInfo(ref position, ref duration);
                if (ret == 0)
                {
                    if (position != duration)
                    {
                        int newPosition = position + duration / 5;
                        if (newPosition > duration)
                            newPosition = duration;

                        CTV.setTSPosition(newPosition);
                        ShowOSD(Utility.GetLanuageString("Forward", "Forward"));
                    }
                }
                else
                {
                    InitWindow.MainPanel.WriteErrorMessage("DVBC TS forward error");
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true only when setTSPosition(0) returned 0.
        /// </summary>
        public bool GotoBeginTS()
        {
            int ret = CTV.setTSPosition(0);
            if (ret == 0)
            {
                ShowOSD(Utility.GetLanuageString("GotoBegin", "Go to Begin"));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Seeks to three units before the reported duration, not to the exact end.
        /// </summary>
        public bool GoToEndTS()
        {
            int position = 0;
            int duration = 0;
            if (CTV != null)
            {
                int ret = CTV.getTSPlaybackInfo(ref position, ref duration);
                if (ret == 0)
                {
                    CTV.setTSPosition(duration - 3);
                    ShowOSD(Utility.GetLanuageString("GotoEnd", "Go to End"));
                }
            }
            return false;
        }

        /// <summary>
        /// Acts only while isTSMode is set, and passes SaveFile inverted to stopTimeshift. After
        /// stopping, the UI returns to live and this tuner's time text is cleared. The start form's
        /// label is also cleared when this DeviceID and CtunerID have focus.
        /// </summary>
        public bool StopTS(bool SaveFile)
        {
            if (isTSMode && CTV != null)
            {
                CTV.stopTimeshift(!SaveFile);
                UpdateDVBCStatus(eDVBCStatus.Live);
                SetTSStatus(true);

                InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].TimeMessage = string.Empty;
                if (InitWindow.MainPanel.FocusDeviceID == DeviceID && InitWindow.MainPanel.FocusCtunerID == CtunerID)
                    InitWindow.StartForm.lbTime.Content = InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].TimeMessage;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Clearing gMainFormClick tells the pending TopPanel_MouseClick that its click was part of
        /// a double-click.
        /// </summary>
        private void TopPanel_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            gMainFormClick = false;
            SetFullScreen();
        }

        /// <summary>
        /// Starts a drag at the pressed point and makes this DeviceID and CtunerID the focus. All
        /// other tuner and capture focus IDs are set to -1 before CheckFocus runs.
        /// </summary>
        private void TopPanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            OldPosition = e.Location;
            LeftMouseButtonDown = true;

            InitWindow.MainPanel.FocusDeviceID = DeviceID;
            InitWindow.MainPanel.FocusCtunerID = CtunerID;
            InitWindow.MainPanel.FocusTtunerID = -1;
            InitWindow.MainPanel.FocusAtunerID = -1;
            InitWindow.MainPanel.FocusFtunerID = -1;
            InitWindow.MainPanel.FocusPtunerID = -1;
            InitWindow.MainPanel.FocusCaptureID = -1;
            InitWindow.MainPanel.FocusDtunerID = -1;

            Focus();
            InitWindow.MainPanel.CheckFocus();
        }

        /// <summary>
        /// While the left button is held and the form is not maximized, the form follows the mouse
        /// by its offset from the press point. In PIP or POP mode every remaining view window moves
        /// by the same amount. The pointer's position then picks an overlay: the bottom tenth docks
        /// the control form along the bottom edge, the top 40 pixels dock the size form at the top
        /// right, and the left 50 pixels open the channel list. Anywhere else both forms move off
        /// screen.
        /// </summary>
        private void TopPanel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!isChannelPreviewMode)
            {
                if (tmCheckMouse.Enabled)
                    tmCheckMouse.Enabled = false;

                if (LeftMouseButtonDown && WindowState != FormWindowState.Maximized)
                {
                    // Example: pressed at x 100 and now at x 130 moves Left by 30.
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

                if (e.Y > Height * 9 / 10 && e.Y < Height)
                {
                    if (!isChannelPreviewMode && !InitWindow.MainPanel.isHideBar)
                    {
                        // Form coordinates are in pixels and are divided by MainPanel.DPI before
                        // being applied to the WPF ControlForm and SizeForm.
                        double controlTop = Top + Height - ControlForm.Height - BorderWidth;
                        if (controlTop != ControlForm.Top)
                        {
                            // The width is clamped to 0 when the two borders together are wider
                            // than the form.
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
                    if (InitWindow.MainPanel.ShowChList)
                        ShowCHList();
                }
                else
                {
                    // -1000 places both forms outside the visible screen until the pointer enters
                    // a zone again.
                    ControlForm.Top = -1000d;
                    SizeForm.Top = -1000d;
                }
            }

            // Only a horizontal change counts as movement. It shows the cursor and restarts the
            // hide timer, turning it off and on so the countdown begins anew.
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

        /// <summary>
        /// Leaving the panel stops cursor hiding and enables tmCheckMouse; the next move over the
        /// panel turns it off.
        /// </summary>
        private void TopPanel_MouseLeave(object sender, EventArgs e)
        {
            tmHideCursor.Enabled = false;
            isCursorShow = true;
            if (!tmCheckMouse.Enabled)
                tmCheckMouse.Enabled = true;
        }

        /// <summary>
        /// Waits one double-click interval in 5 ms steps while pumping messages, so a double-click
        /// can run TopPanel_MouseDoubleClick first. If that cleared gMainFormClick, the flag is
        /// reset and this click is ignored. Example: 500 from GetDoubleClickTime gives 100 waits of
        /// 5 ms. Otherwise, in a maximized form, single clicks alternate between bringing the start
        /// form forward and releasing it, with ShowPanel recording which.
        /// </summary>
        private void TopPanel_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            int waitCount = Utility.GetDoubleClickTime() / 5;
            for (; waitCount > 0; waitCount--)
            {
                Thread.Sleep(5);
                System.Windows.Forms.Application.DoEvents();
            }

            if (!gMainFormClick)
            {
                gMainFormClick = true;
                return;
            }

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

        /// <summary>
        /// The timeshift picture is resized through CTV only while timeshift is active. The panel's
        /// bounds are then copied from plTV, so it covers the live panel.
        /// </summary>
        private void plTimeShifting_SizeChanged(object sender, EventArgs e)
        {
            if (plTimeShifting.Width > 0 && isTSMode && CTV != null)
                CTV.resizeTS();

            plTimeShifting.Width = plTV.Width;
            plTimeShifting.Height = plTV.Height;
            plTimeShifting.Left = plTV.Left;
            plTimeShifting.Top = plTV.Top;
        }

        /// <summary>
        /// In channel preview, TopPanel follows plTV's position.
        /// </summary>
        private void plTV_LocationChanged(object sender, EventArgs e)
        {
            if (isChannelPreviewMode)
            {
                TopPanel.Left = plTV.Left;
                TopPanel.Top = plTV.Top;
            }
        }

        /// <summary>
        /// In channel preview TopPanel also takes plTV's size. CTV.resize runs only for a non-zero
        /// width.
        /// </summary>
        private void plTV_SizeChanged(object sender, EventArgs e)
        {
            if (isChannelPreviewMode)
            {
                TopPanel.Width = plTV.Width;
                TopPanel.Height = plTV.Height;
            }

            if (plTV.Width > 0 && CTV != null)
                CTV.resize();
        }

        /// <summary>
        /// Hides the OSD by moving it off screen and clearing its text; the timer disables itself,
        /// so it fires once per start.
        /// </summary>
        private void OSDtimer_Tick(object sender, EventArgs e)
        {
            OSDForm.Top = -1000d;
            OSDForm.tbOSD.Text = string.Empty;
            OSDtimer.Enabled = false;
        }

        /// <summary>
        /// Non-OEM builds hide CHListForm and reset its selection and all 11 index slots to -1. OEM
        /// builds hide ChannelListWindow only while it is not locked; otherwise the timer keeps
        /// running and checks again.
        /// </summary>
        private void CHListTimer_Tick(object sender, EventArgs e)
        {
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
        /// keyChar holds a 1-based channel number. Example: keyChar 12 with 20 channels switches to
        /// index 11. Values of 0 or beyond the list cause no switch.
        /// </summary>
        private void tmSwitchChannel_Tick(object sender, EventArgs e)
        {
            tmSwitchChannel.Enabled = false;
            pkeyChar = 0;
            if (keyChar > 0 && keyChar <= cInfo.Length)
            {
                SwitchChannel(keyChar - 1);
                keyChar = 0;
            }
        }

        /// <summary>
        /// Refreshes the channel label, signal icon and tooltip. It returns early without a CTV or
        /// a valid current channel. Each label or icon change is made only when this DeviceID and
        /// CtunerID have focus.
        /// </summary>
        private void Signaltimer_Tick(object sender, EventArgs e)
        {
            int strength = 0;
            int quality = 0;

            if (CTV == null)
                return;

            if (ChannelNow < 0 || cInfo.Length <= 0)
                return;

            if (cInfo[ChannelNow].VideoPID != 0)
            {
                // A width or height of -1 leaves the label as it is.
                CTV.getVideoDimension(ref pWidth, ref pHeight);
                if (pWidth != -1 && pHeight != -1 && ChannelMessage != string.Empty && InitWindow.MainPanel.FocusDeviceID == DeviceID && InitWindow.MainPanel.FocusCtunerID == CtunerID)
                    InitWindow.StartForm.lbChannel.Content = ChannelMessage + "(" + pWidth.ToString() + " x " + pHeight.ToString() + ")";
            }
            else if (ChannelMessage != string.Empty && InitWindow.MainPanel.FocusDeviceID == DeviceID && InitWindow.MainPanel.FocusCtunerID == CtunerID)
            {
                InitWindow.StartForm.lbChannel.Content = ChannelMessage;
            }

            int ret = CTV.getSignalStrength(ref strength);
            CTV.getSignalQuality(ref quality);

            if (ret == 0 && InitWindow.MainPanel.FocusDeviceID == DeviceID && InitWindow.MainPanel.FocusCtunerID == CtunerID)
            {
                // Quality maps to bars in steps of 20: 0 gives 0 bars, 1 to 20 gives 1, 21 to 40
                // gives 2, and so on up to 5 bars above 80. For example, 35 shows two bars. A
                // negative quality leaves the icon unchanged. On an ExtraDev device, quality 0
                // with strength above 20 shows five bars instead.
                if (quality == 0)
                {
                    Uri uri = new Uri(InitWindow.UIFolder + "\\Signal\\FSO_0_Bars.png", UriKind.Absolute);
                    ImageSource image = new BitmapImage(uri);
                    InitWindow.StartForm.imSignal.Source = image;

                    if (InitWindow.MainPanel.DevInformation[DeviceID].ExtraDev && strength > 20)
                    {
                        uri = new Uri(InitWindow.UIFolder + "\\Signal\\FSO_5_Bars.png", UriKind.Absolute);
                        image = new BitmapImage(uri);
                        InitWindow.StartForm.imSignal.Source = image;
                    }
                }
                else if (quality > 0 && quality <= 20)
                {
                    Uri uri = new Uri(InitWindow.UIFolder + "\\Signal\\FSO_1_Bars.png", UriKind.Absolute);
                    ImageSource image = new BitmapImage(uri);
                    InitWindow.StartForm.imSignal.Source = image;
                }
                else if (quality > 20 && quality <= 40)
                {
                    Uri uri = new Uri(InitWindow.UIFolder + "\\Signal\\FSO_2_Bars.png", UriKind.Absolute);
                    ImageSource image = new BitmapImage(uri);
                    InitWindow.StartForm.imSignal.Source = image;
                }
                else if (quality > 40 && quality <= 60)
                {
                    Uri uri = new Uri(InitWindow.UIFolder + "\\Signal\\FSO_3_Bars.png", UriKind.Absolute);
                    ImageSource image = new BitmapImage(uri);
                    InitWindow.StartForm.imSignal.Source = image;
                }
                else if (quality > 60 && quality <= 80)
                {
                    Uri uri = new Uri(InitWindow.UIFolder + "\\Signal\\FSO_4_Bars.png", UriKind.Absolute);
                    ImageSource image = new BitmapImage(uri);
                    InitWindow.StartForm.imSignal.Source = image;
                }
                else if (quality > 80)
                {
                    Uri uri = new Uri(InitWindow.UIFolder + "\\Signal\\FSO_5_Bars.png", UriKind.Absolute);
                    ImageSource image = new BitmapImage(uri);
                    InitWindow.StartForm.imSignal.Source = image;
                }

                // A radio image left showing is replaced by the video panel once the current
                // channel has video and is not scrambled.
                if (pbTop.Visible && cInfo[ChannelNow].VideoPID != 0 && !cInfo[ChannelNow].IsScrambled)
                {
                    pbTop.Visible = false;
                    plTV.Visible = true;
                }

                InitWindow.StartForm.imSignal.ToolTip = Utility.GetLanuageString("Signal", "Signal") + ":" + strength.ToString() + " " + Utility.GetLanuageString("Quality", "Quality") + ":" + quality.ToString() + "%";
            }
        }
    }
}
