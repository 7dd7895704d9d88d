/*
 * Handles the events of one tuner's TV window: mouse input on the top panel, timer ticks and
 * context-menu clicks. Moving the mouse over the panel drags the form and any PIP/POP view forms.
 * It also places the control bar or size bar, or opens the channel list, depending on where the
 * pointer is. Timers park overlay forms off screen, apply typed or wheeled channel changes, poll
 * signal and picture size, and count capture time. Menu items change volume, mute, screen mode,
 * channel-list filter and zoom through the shared satelliteTV, sInfo and ChannelNow state. Labels
 * on InitWindow.StartForm are written only when MainPanel's focused DeviceID and StunerID equal
 * this form's.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;
using TalviVelUtility;
using System.Windows;
using System.Threading;
using System.Windows.Media.Imaging;

namespace VelneBex
{
    public partial class STVForm : System.Windows.Forms.Form
    {
        #region Form1 Event

        /// <summary>
        /// Outside preview mode, holding the left button drags the form unless it is maximized. The
        /// pointer's zone then decides which overlay to show. After that, any horizontal movement
        /// restarts the cursor-hide timer.
        /// </summary>
        private void TopPanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (!isChannelPreviewMode)
            {
                // Stopping tmCheckMouse while the pointer is over the panel keeps its tick from
                // parking the bars; MouseLeave starts it again.
                if (tmCheckMouse.Enabled)
                    tmCheckMouse.Enabled = false;
                if ((LeftMouseButtonDown) && (this.WindowState != System.Windows.Forms.FormWindowState.Maximized))
                {
                    // The panel moves with the form, so adding the pointer's offset from
                    // OldPosition keeps the grab point under the cursor. Example: OldPosition.X
                    // 100, e.X 110, Left 300 gives Left 310.
                    this.Left = e.X - OldPosition.X + this.Left;
                    this.Top = e.Y - OldPosition.Y + this.Top;

                    // The vf forms get the same offset so PIP/POP views keep their place relative
                    // to the main form; null slots are skipped.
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
                // Zones are tested in order: bottom tenth, then top 40 px, then left 50 px, else
                // both bars are parked. With Height 500, 500*9/10 is 450, so e.Y 451 to 499 is the
                // bottom zone. A point there that is also within 50 px of the left edge shows the
                // control bar, not the channel list.
                if ((e.Y > this.Height * 9 / 10 && e.Y < this.Height))
                {
                    if ((!isChannelPreviewMode) && (!InitWindow.MainPanel.isHideBar))
                    {
                        // Repositioning is skipped when this computed top equals ControlForm.Top.
                        double y =((double)this.Top + this.Height - ControlForm.Height- BorderWidth);
                        if (y != ControlForm.Top)
                        {
                            // A form narrower than two borders gives width 0 rather than a
                            // negative width. Form pixels are divided by MainPanel.DPI before they
                            // are given to ControlForm.
                            if (this.Width - BorderWidth*2 > 0)
                                ControlForm.Width = (this.Width - BorderWidth * 2) / InitWindow.MainPanel.DPI;
                            else
                                ControlForm.Width = 0;
                            ControlForm.Left = (this.Left + BorderWidth) / InitWindow.MainPanel.DPI;
                            // Aligns the bar's bottom to the inner bottom edge. Example: Top 100,
                            // Height 600, BorderWidth 4, DPI 1 and bar height 60 give (100+600-4)
                            // - 60 = 636.
                            ControlForm.Top = ((this.Top + this.Height - BorderWidth) / InitWindow.MainPanel.DPI) - ControlForm.Height;
                        }
                    }
                }
                else if (e.Y < 40 && e.Y > 0)
                {
                    if ((!isChannelPreviewMode) && (!InitWindow.MainPanel.isHideBar))
                    {
                        double y = ((double)this.Top + BorderWidth);
                        if (y != SizeForm.Top)
                        {
                            SizeForm.Top = (this.Top + BorderWidth) / InitWindow.MainPanel.DPI ;
                            // Aligns the size bar's right edge to the form's inner right edge,
                            // just below the top border.
                            SizeForm.Left = ((this.Left + this.Width - BorderWidth) / InitWindow.MainPanel.DPI) - SizeForm.Width ;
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
                    // Overlays are hidden by moving them to Top -1000 rather than closing them;
                    // the timers below use the same convention.
                    ControlForm.Top = -1000;
                    SizeForm.Top = -1000;
                }
            }
            // Only a change in X counts as movement. Switching Enabled off and on restarts the
            // WinForms timer, so isCursorShow is cleared only after a full interval with no
            // horizontal motion.
            if (e.X != oldp.X)
            {
                if (!isCursorShow)
                    isCursorShow = true;
                if (!tmHideCursor.Enabled)
                    tmHideCursor.Enabled = true;
                else
                {
                    tmHideCursor.Enabled = false;
                    tmHideCursor.Enabled = true;
                }
            }
            // Saved so the next move event can detect horizontal motion.
            oldp = e.Location;
        }

        private void TopPanel_MouseUp(object sender, MouseEventArgs e)
        {
            // Ends the drag that MouseMove applies while LeftMouseButtonDown is set.
            LeftMouseButtonDown = false;
        }

        /// <summary>
        /// The bars are separate forms, so the pointer can leave the panel while still inside the
        /// window. tmCheckMouse therefore hides the bars only once the cursor is outside the form's
        /// bounds.
        /// </summary>
        private void TopPanel_MouseLeave(object sender, EventArgs e)
        {
                tmHideCursor.Enabled = false;
                isCursorShow = true;
                if (!tmCheckMouse.Enabled)
                    tmCheckMouse.Enabled = true;
        }

        private void TopPanel_MouseClick(object sender, MouseEventArgs e)
        {
            // Waits about one system double-click interval while pumping messages, so a following
            // double click can be handled before the single click acts. The interval is given in
            // milliseconds and is divided by 5 into 5 ms sleeps, so 500 ms gives 100 loops,
            // roughly 500 ms plus the DoEvents time.
            int DCTime = Utility.GetDoubleClickTime() / 5;
            while (DCTime > 0)
            {
                Thread.Sleep(5);
                System.Windows.Forms.Application.DoEvents();
                DCTime--;
            }
            // A false gMainFormClick swallows this click and re-arms the flag. Whatever code
            // clears the flag can suppress the next single click this way.
            if (gMainFormClick == false)
            {
                gMainFormClick = true;
                return;
            }

            // The panel toggle applies only when maximized. The first click raises and focuses
            // StartForm, and makes it topmost only if this form is topmost. The next click drops
            // its topmost state and lets MainPanel.CheckTopMost decide.
            if (this.WindowState == System.Windows.Forms.FormWindowState.Maximized)
            {
                if (ShowPanel == false)
                {
                    if (this.TopMost == true)
                        InitWindow.StartForm.Topmost = true;
                    InitWindow.StartForm.Focus();
                    ShowPanel = true;
                }
                else
                {
                    if (this.TopMost == true)
                    {
                        InitWindow.StartForm.Topmost = false;
                        InitWindow.MainPanel.CheckTopMost();
                    }
                    ShowPanel = false;
                }
            }
        }

        /// <summary>
        /// resizeTS runs only with a positive width, time-shift mode on and a live satelliteTV. The
        /// time-shift panel is then snapped to plTV's bounds so both video surfaces overlap.
        /// </summary>
        private void plTimeShifting_SizeChanged(object sender, EventArgs e)
        {
            if (plTimeShifting.Width > 0 && isTSMode && satelliteTV != null)
            {
                satelliteTV.resizeTS();
            }
            plTimeShifting.Width = plTV.Width;
            plTimeShifting.Height = plTV.Height;
            plTimeShifting.Left = plTV.Left;
            plTimeShifting.Top = plTV.Top;
        }

        private void plTV_LocationChanged(object sender, EventArgs e)
        {
            // In preview mode TopPanel follows plTV's position so it keeps covering the video.
            if (isChannelPreviewMode)
            {
                TopPanel.Left = plTV.Left;
                TopPanel.Top = plTV.Top;
            }
        }

        private void plTV_SizeChanged(object sender, EventArgs e)
        {
            // Keeps TopPanel the same size as plTV in preview mode.
            if (isChannelPreviewMode)
            {
                TopPanel.Width = plTV.Width;
                TopPanel.Height = plTV.Height;
            }

            // A zero width, as when collapsed, skips the video resize.
            if (plTV.Width >0 && satelliteTV != null)
            {
                satelliteTV.resize();
            }
        }
        #endregion

        #region Screen Change 

        /// <summary>
        /// One-shot hide: parks the OSD, clears its text and stops the timer until ShowOSD or
        /// similar starts it again.
        /// </summary>
        private void OSDtimer_Tick(object sender, EventArgs e)
        {
            this.OSDForm.Top = -1000;
            this.OSDForm.tbOSD.Text = string.Empty;
            OSDtimer.Enabled = false;
        }

        private void CHListTimer_Tick(object sender, EventArgs e)
        {
            // Non-OEM builds use CHListForm: it is parked, its selection is cleared and all 11
            // lbIndex slots are reset to -1.
            if (!InitWindow.MainPanel.isOEM)
            {
                this.CHListForm.Top = -1000;
                CHListTimer.Enabled = false;
                this.CHListForm.SelectedChannel = -1;
                for (int i = 0; i < 11; i++)
                {
                    this.CHListForm.lbIndex[i] = -1;
                }
            }
            else
            {
                
                // While ChannelListWindow is locked, the timer stays enabled, so hiding is retried
                // on each tick until the lock is released.
                if (!this.ChannelListWindow.isLock)
                {
                    CHListTimer.Enabled = false;
                    this.ChannelListWindow.Top = -3000;
                }
            }
        }

        /// <summary>
        /// keyChar holds a 1-based channel number, valid from 1 to sInfo.Length, and is converted
        /// to a 0-based index. Example: keyChar 12 with 20 channels calls SwitchChannel(11). An
        /// out-of-range value switches nothing and leaves keyChar as it is, while pkeyChar is
        /// always reset.
        /// </summary>
        private void tmSwitchChannel_Tick(object sender, EventArgs e)
        {
            tmSwitchChannel.Enabled = false;
            pkeyChar = 0;
            if (keyChar > 0 && keyChar <= sInfo.Length)
            {
                SwitchChannel(keyChar - 1);
                keyChar = 0;
            }
        }

        /// <summary>
        /// Polls the tuner. Without a tuner, with ChannelNow negative or with an empty channel
        /// table it does nothing.
        /// </summary>
        private void Signaltimer_Tick(object sender, EventArgs e)
        {
            int Siglevel = 0;
            int Sigquality = 0;

            if (satelliteTV == null)
                return;
            if (ChannelNow <0 || sInfo.Length <=0)
                return;

            if (sInfo[ChannelNow].VideoPID != 0)
            {
                satelliteTV.getVideoDimension(ref pWidth, ref pHeight);
               
                // Either dimension being -1 leaves the channel label as it is. Otherwise the label
                // reads like "name(720 x 576)".
                if (pWidth != -1 && pHeight != -1)
                {
                    if (ChannelMessage != string.Empty && InitWindow.MainPanel.FocusDeviceID == DeviceID && InitWindow.MainPanel.FocusStunerID == StunerID)
                        InitWindow.StartForm.lbChannel.Content = ChannelMessage + "(" + pWidth + " x " + pHeight + ")";
                       
                }
            }
            else
            {
                if (ChannelMessage != string.Empty && InitWindow.MainPanel.FocusDeviceID == DeviceID && InitWindow.MainPanel.FocusStunerID == StunerID)
                    InitWindow.StartForm.lbChannel.Content = ChannelMessage;
            }
            // The signal image, the video-panel swap and the tooltip are updated only when
            // getSignalStrength returns 0 and this tuner has focus.
            int lockFlag = satelliteTV.getSignalStrength(ref Siglevel);
            satelliteTV.getSignalQuality(ref Sigquality);
            if (lockFlag == 0 && InitWindow.MainPanel.FocusDeviceID == DeviceID && InitWindow.MainPanel.FocusStunerID == StunerID)
            {
                
                // Quality maps to bars: 0 is 0 bars, 1-20 is 1, 21-40 is 2, 41-60 is 3, 61-80 is 4
                // and above 80 is 5, so 55 gives 3 bars. On an ExtraDev device, quality 0 with
                // level above 20 shows 5 bars instead. A negative quality matches no branch and
                // leaves the image unchanged.
                if (Sigquality == 0)
                {
                    Uri uri = new Uri(InitWindow.UIFolder + @"\Signal\FSO_0_Bars.png", UriKind.Absolute);
                    System.Windows.Media.ImageSource source = new BitmapImage(uri);
                    InitWindow.StartForm.imSignal.Source = source;
                    if (InitWindow.MainPanel.DevInformation[DeviceID].ExtraDev)
                        if (Siglevel > 20)
                        {
                            uri = new Uri(InitWindow.UIFolder + @"\Signal\FSO_5_Bars.png", UriKind.Absolute);
                            source = new BitmapImage(uri);
                            InitWindow.StartForm.imSignal.Source = source;
                        }
                }
                else if (Sigquality > 0 && Sigquality <= 20)
                {

                    Uri uri = new Uri(InitWindow.UIFolder + @"\Signal\FSO_1_Bars.png", UriKind.Absolute);
                    System.Windows.Media.ImageSource source = new BitmapImage(uri);
                    InitWindow.StartForm.imSignal.Source = source;
                }
                else if (Sigquality > 20 && Sigquality <= 40)
                {
                    Uri uri = new Uri(InitWindow.UIFolder + @"\Signal\FSO_2_Bars.png", UriKind.Absolute);
                    System.Windows.Media.ImageSource source = new BitmapImage(uri);
                    InitWindow.StartForm.imSignal.Source = source;
                }
                else if (Sigquality > 40 && Sigquality <= 60)
                {
                    Uri uri = new Uri(InitWindow.UIFolder + @"\Signal\FSO_3_Bars.png", UriKind.Absolute);
                    System.Windows.Media.ImageSource source = new BitmapImage(uri);
                    InitWindow.StartForm.imSignal.Source = source;
                }
                else if (Sigquality > 60 && Sigquality <= 80)
                {
                    Uri uri = new Uri(InitWindow.UIFolder + @"\Signal\FSO_4_Bars.png", UriKind.Absolute);
                    System.Windows.Media.ImageSource source = new BitmapImage(uri);
                    InitWindow.StartForm.imSignal.Source = source;
                }
                else if (Sigquality > 80)
                {
                    Uri uri = new Uri(InitWindow.UIFolder + @"\Signal\FSO_5_Bars.png", UriKind.Absolute);
                    System.Windows.Media.ImageSource source = new BitmapImage(uri);
                    InitWindow.StartForm.imSignal.Source = source;
                }

                // Once the signal is reported and the channel has video and is not scrambled, the
                // pbTop placeholder is swapped for the plTV video panel.
                if (pbTop.Visible == true && sInfo[ChannelNow].VideoPID != 0 && sInfo[ChannelNow].IsScrambled ==false)
                {
                    pbTop.Visible = false;
                    plTV.Visible = true;
                }
                // Tooltip text comes from the language lookup plus raw numbers, e.g. "Signal:45
                // Quality:80%".
                InitWindow.StartForm.imSignal.ToolTip = Utility.GetLanuageString("Signal", "Signal") + ":" + Siglevel + " " + Utility.GetLanuageString("Quality", "Quality") + ":" + Sigquality + "%";
                
            }
            
        }

        /// <summary>
        /// Each tick adds one to capturetime, which is formatted as seconds. Example: 3725 gives
        /// Second 5, Minute 62 % 60 = 2 and Hour 1, shown as "01:02:05". Hours do not wrap, so past
        /// 99 they print with more digits.
        /// </summary>
        private void tmCaptureTime_Tick(object sender, EventArgs e)
        {
            int Second = 0;
            int Minute = 0;
            int Hour = 0;

            capturetime++;
            Second = capturetime % 60;
            Minute = ((capturetime - Second) / 60) % 60;
            Hour = (capturetime / 3600);
            TimeMessage = string.Format("{0:00}:{1:00}:{2:00}", Hour, Minute, Second);
            if (InitWindow.MainPanel.FocusDeviceID == DeviceID && InitWindow.MainPanel.FocusStunerID == StunerID)
                InitWindow.StartForm.lbTime.Content = TimeMessage;
        }

        private void tmHideCursor_Tick(object sender, EventArgs e)
        {
            // Only clears the flag; TopPanel_MouseMove sets it again on the next horizontal move.
            isCursorShow = false;
        }
        
        private void tmCheckMouse_Tick(object sender, EventArgs e)
        {
            // Compares the screen cursor with the form's screen bounds; points exactly on an edge
            // count as inside. Once outside, both bars are parked and the timer stops itself.
            if (System.Windows.Forms.Cursor.Position.X < this.Left || System.Windows.Forms.Cursor.Position.X > this.Left + this.Width ||
                System.Windows.Forms.Cursor.Position.Y < this.Top || System.Windows.Forms.Cursor.Position.Y > this.Top + this.Height)
            {
                ControlForm.Top = -1000;
                SizeForm.Top = -1000;
                tmCheckMouse.Enabled = false;
            }
        }

        /// <summary>
        /// Retries on every tick until GetCurrentEPG fills EPGProgram[2]; only then does it stop
        /// and show the guide.
        /// </summary>
        public void tmShowEPG_Tick(object sender, EventArgs e)
        {
            GetCurrentEPG();
            if (EPGProgram[2] != null)
            {
                tmShowEPG.Enabled = false;
                ShowEPG(EPGProgram);
            }
        }

        private void tmHideEPG_Tick(object sender, EventArgs e)
        {
            // One-shot hide for the EPG overlay, like OSDtimer_Tick.
            this.EPGForm.Top = -1000;
            this.EPGForm.tbOSD.Text = string.Empty;
            tmHideEPG.Enabled = false;
        }

        private void tmWheel_Tick(object sender, EventArgs e)
        {
            // Applies offect as one relative step from ChannelNow, then clears it. Example:
            // ChannelNow 5 and offect -3 call SwitchChannel(2).
            tmWheel.Enabled = false;
            SwitchChannel(ChannelNow + offect);
            offect = 0;
        }
        #endregion
        
        #region Tool Strip menu
        /// <summary>
        /// Unmutes first if muted, since Mute(0) toggles. The device value v is turned into a
        /// percent with 10^(((v+4000)/4000)*2), stepped by 5, clamped to 0..100 and turned back
        /// with the inverse log formula. Example: v -602 gives about 50%. +5 gives 55, and
        /// log10(55)/2*4000-4000 rounds to -519.
        /// </summary>
        public void VolumeChange(bool increase)
        {
            if (isMuteMode == true)
                Mute(0);
            int v = 0;
            int volume = 0;
            satelliteTV.getVolume(ref v);
            if (increase == true)
            {
                volume = Convert.ToInt16(Math.Pow(10, (((v + 4000) / 4000d) * 2)));
                volume = volume + 5;
                if (volume > 100)
                    volume = 100;
            }
            else
            {
                volume = Convert.ToInt16(Math.Pow(10, (((v + 4000) / 4000d) * 2)));
                volume = volume - 5;
                if (volume < 0)
                    volume = 0;
            }

            // log10(0) is undefined, so 0% is written as -10000 directly instead of through the
            // formula.
            if (volume == 0)
                volume = -10000;
            else
                volume = Convert.ToInt32((Math.Log10(volume) / 2) * 4000 - 4000);
            satelliteTV.setVolume (volume);
            // In time-shift mode the time-shift playback gets the same volume as the live stream.
            if (isTSMode)
                satelliteTV.setTSVolume(volume);
            if (InitWindow.StartForm.sliVolume != null)
                InitWindow.StartForm.sliVolume.Value = volume;
            
            // The new volume is stored on every channel entry, only when ChannelNow is a valid
            // index, and then persisted by SaveSettingToFile.
            if (ChannelNow < sInfo.Length && ChannelNow>=0)
            {
                sInfo[ChannelNow].volume = volume;
                for (int i = 0; i < sInfo.Length; i++)
                {
                    sInfo[i].volume = volume;
                }
            }
                
            // Back to a percent for the OSD: -10000 gives 10^-3, which converts to 0, so "0%" is
            // shown; 0 gives 100.
            volume = Convert.ToInt16(Math.Pow(10, (((volume + 4000) / 4000d) * 2)));
            ShowOSD(volume.ToString() + "%");
            SaveSettingToFile();
        }

        /// <summary>
        /// In time-shift mode the call goes to SetTSMute. Otherwise bMute 0 toggles the device's
        /// current mute, a positive value forces mute and a negative value unmutes. It returns the
        /// resulting mute state after updating the device, both audio buttons, the menu item, the
        /// OSD and a registry flag.
        /// </summary>
        public bool Mute(int bMute)
        {
            if (isTSMode)
            {
                return SetTSMute(bMute);
            }
            bool bM = false;
            if (bMute == 0)
            {
                satelliteTV.getMute(ref bM);
                bM = !bM;
            }
            else if (bMute > 0)
            {
                bM = true;
            }
            else if (bMute < 0)
            {
                bM = false;
            }
            Uri uri;
            System.Windows.Media.ImageSource source;
            RegistryKey rk;
            if (!bM)
            {
                satelliteTV.setMute(false);
                isMuteMode = false;
                uri = new Uri(InitWindow.UIFolder + @"\TVR\Audio.png", UriKind.Absolute);
                source = new BitmapImage(uri);
                ControlForm.imAudio.Source = source;
                ControlForm.imAudio.ToolTip = Utility.GetLanuageString("Mute", "Mute");
                ControlForm.isMute = false;
                uri = new Uri(InitWindow.UIFolder + @"\buttons\Audio.png", UriKind.Absolute);
                source = new BitmapImage(uri);
                InitWindow.StartForm.wpfAudio.imBack.Source = source;
                InitWindow.StartForm.wpfAudio.isMute = false;
                msiMute.Image = Image.FromFile(InitWindow.UIFolder + @"\TVR\Audio.png");
                msiMute.Text = Utility.GetLanuageString("Mute", "Mute");
                ShowOSD(Utility.GetLanuageString("Mute", "Mute"));
                try
                {
                    // The key is opened writable; if it is missing, nothing is stored. Registry
                    // errors are logged, not thrown, so the UI state still changes. The value name
                    // joins the two IDs with no separator, e.g. DeviceID 1 and StunerID 0 give
                    // "10SMute".
                    rk = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (rk != null)
                        rk.SetValue(DeviceID.ToString() + StunerID.ToString() + "SMute", false);

                }
                catch (Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("SetMute error: " + ex.Message);

                }
                return false;

            }
            else
            {
                satelliteTV.setMute(true);
                isMuteMode = true;
                uri = new Uri(InitWindow.UIFolder + @"\TVR\Mute.png", UriKind.Absolute);
                source = new BitmapImage(uri);
                ControlForm.imAudio.Source = source;
                ControlForm.imAudio.ToolTip = Utility.GetLanuageString("Mute", "Mute");
                ControlForm.isMute = true;
                uri = new Uri(InitWindow.UIFolder + @"\buttons\Mute.png", UriKind.Absolute);
                source = new BitmapImage(uri);
                InitWindow.StartForm.wpfAudio.imBack.Source = source;
                InitWindow.StartForm.wpfAudio.isMute = true;
                msiMute.Image = Image.FromFile(InitWindow.UIFolder + @"\TVR\Mute.png");
                msiMute.Text = Utility.GetLanuageString("Mute", "Mute");
                ShowOSD(Utility.GetLanuageString("Mute", "Mute"));
                try
                {
                    rk = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (rk != null)
                        rk.SetValue(DeviceID.ToString() + StunerID.ToString() + "SMute", true);

                }
                catch (Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("SetMute error: " + ex.Message);

                }
                return true;
            }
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
            // 0 asks Mute to toggle the current device state.
            Mute(0);
        }

        private void msiFullScreen_Click(object sender, EventArgs e)
        {
            SetFullScreen();
        }

        private void msiSizableScreen_Click(object sender, EventArgs e)
        {
            // The three screen-mode items act as a group, with red marking the active mode.
            ShowBorders();
            msiFullScreen.ForeColor = Color.Black;
            msiSizableScreen.ForeColor = Color.Red;
            msiWindowScreen.ForeColor = Color.Black;
        }

        private void msiWindowScreen_Click(object sender, EventArgs e)
        {
            HideBorders();
            msiFullScreen.ForeColor = Color.Black;
            msiSizableScreen.ForeColor = Color.Black;
            msiWindowScreen.ForeColor = Color.Red;
        }

        private void msiTop_Click(object sender, EventArgs e)
        {
            bool BG = false;
            // Inverts the current TopMost state and lets SetTopMost apply it.
            if (this.TopMost == true)
            {
                BG = false;
            }
            else
            {
                BG = true;
            }
            SetTopMost(BG);
        }

        private void msiSnapshot_Click(object sender, EventArgs e)
        {
            SnapShot(0, 0);
        }

        private void cmsMain_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {

        }

        /// <summary>
        /// Each time the menu opens it rebuilds the channel submenu and refreshes the teletext,
        /// subtitle and topmost icons and the panel text to the current modes. Any exception is
        /// logged rather than thrown.
        /// </summary>
        private void cmsMain_Opened(object sender, EventArgs e)
        {
            SwitchChannelList();
            try
            {
                if (isTeletextMode)
                    msiTeletext.Image = Image.FromFile(InitWindow.UIFolder + @"\TVR\Teletext_ON.png");
                else
                    msiTeletext.Image = Image.FromFile(InitWindow.UIFolder + @"\TVR\Teletext.png");
                if (isSubtitleMode)
                    msiSubtitle.Image = Image.FromFile(InitWindow.UIFolder + @"\TVR\Subtitle_ON.png");
                else
                    msiSubtitle.Image = Image.FromFile(InitWindow.UIFolder + @"\TVR\Subtitle.png");
                if (TopMost == true)
                    msiTop.Image = Image.FromFile(InitWindow.UIFolder + @"\TVR\Top.png");
                else
                    msiTop.Image = Image.FromFile(InitWindow.UIFolder + @"\TVR\Down.png");

                if (InitWindow.StartForm.IsVisible == true)
                {
                    msiHidePanel.Text = Utility.GetLanuageString("HidePanel", "Hide Panel");
                }
                else
                {
                    msiHidePanel.Text = Utility.GetLanuageString("ShowPanel", "Show Panel");
                }

                // Outside multi-view it collects channels that share the current frequency, have
                // video and are not scrambled, skipping the current one. At most MVCount are taken
                // in index order, so 5 matches with MVCount 3 keep the first 3. Start-multi-view
                // shows only if any were found, overriding what SwitchChannelList set.
                if (!isMultiViewMode)
                {
                    mvChannel.Clear();
                    chCount = 0;
                    for (int i = 0; i < sInfo.Length; i++)
                    {
                        if (sInfo[i].Frequency == sInfo[ChannelNow].Frequency && i != ChannelNow && sInfo[i].VideoPID !=0 && sInfo[i].IsScrambled == false)
                        {
                            chCount++;
                            mvChannel.Add(i);
                            if (chCount >= InitWindow.MainPanel.MVCount)
                                break;
                        }
                    }
                    if (chCount <= 0)
                    {
                        msiStartMV.Visible = false;
                    }
                    else
                    {
                        msiStartMV.Visible = true;
                    }
                    if (InitWindow.MainPanel.isOEM)
                        msiStream.Visible = false;
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("STV cmsMain_Opened error: " + ex.Message);
            }
        }
                
        private void TVForm_Click(object sender, EventArgs e)
        {
            // Tag holds the sInfo index stored by SwitchChannelList, not the displayed channel
            // number.
            this.SwitchChannel(Convert.ToInt32((sender as ToolStripMenuItem).Tag));
        }

        private void msiHidePanel_Click(object sender, EventArgs e)
        {
            // StartForm is hidden with Hidden, not closed; red on the item marks the hidden state.
            if (InitWindow.StartForm.Visibility == Visibility.Visible)
            {
                InitWindow.StartForm.Visibility = Visibility.Hidden;
                msiHidePanel.ForeColor = Color.Red;
            }
            else
            {
                InitWindow.StartForm.Visibility = Visibility.Visible;
                msiHidePanel.ForeColor = Color.Black;
            }
        }

        private void msiEPG_Click(object sender, EventArgs e)
        {
            // Opens the EPG window at the cursor's screen position.
            InitWindow.StartForm.wpfEPG.ShowEPGForm(System.Windows.Forms.Cursor.Position.X,System.Windows.Forms.Cursor.Position.Y);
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
            // -1 in LastChannel means there is nothing to recall.
            if (LastChannel != -1)
                SwitchChannel(LastChannel);
        }

        private void msiExit_Click(object sender, EventArgs e)
        {
            // Closing is done by MainPanel, identified by this form's DeviceID and StunerID.
            InitWindow.MainPanel.Close_STV(DeviceID, StunerID);
        }

        private void msiChannelUp_Click(object sender, EventArgs e)
        {
            this.ChannelUp();
        }

        private void msiChannelDown_Click(object sender, EventArgs e)
        {
            this.ChannelDown();
        }

        #region Channel List Category
        /// <summary>
        /// Each category handler marks itself red and sets ChannelListType and six bCL filter flags
        /// before SetChannelList rebuilds the list. Normal (-1) allows all. Favorite (0) excludes
        /// non-favorites, Video (1) excludes radio and Radio (2) excludes TV. NotScramble (3)
        /// excludes scrambled, and NotScrambleVideo (4) excludes scrambled and radio.
        /// </summary>
        private void msiNormal_Click(object sender, EventArgs e)
        {
            msiNormal.ForeColor = Color.Red;
            msiMyFavorite.ForeColor = Color.Black;
            msiVideo.ForeColor = Color.Black;
            msiRadio.ForeColor = Color.Black;
            msiNotScramble.ForeColor = Color.Black;
            msiNotScrambleVideo.ForeColor = Color.Black;
            ChannelListType = -1;
            bCLScramble = true;
            bCLNotScramble = true;
            bCLTV = true;
            bCLRadio = true;
            bCLFavorite = true;
            bCLNotFavorite = true;
            SetChannelList();
        }

        private void msiMyFavorite_Click(object sender, EventArgs e)
        {
            msiNormal.ForeColor = Color.Black;
            msiMyFavorite.ForeColor = Color.Red;
            msiVideo.ForeColor = Color.Black;
            msiRadio.ForeColor = Color.Black;
            msiNotScramble.ForeColor = Color.Black;
            msiNotScrambleVideo.ForeColor = Color.Black;
            ChannelListType = 0;
            bCLScramble = true;
            bCLNotScramble = true;
            bCLTV = true;
            bCLRadio = true;
            bCLFavorite = true;
            bCLNotFavorite = false;
            SetChannelList();
        }

        private void msiVideo_Click(object sender, EventArgs e)
        {
            msiNormal.ForeColor = Color.Black;
            msiMyFavorite.ForeColor = Color.Black;
            msiVideo.ForeColor = Color.Red;
            msiRadio.ForeColor = Color.Black;
            msiNotScramble.ForeColor = Color.Black;
            msiNotScrambleVideo.ForeColor = Color.Black;
            ChannelListType = 1;
            bCLScramble = true;
            bCLNotScramble = true;
            bCLTV = true;
            bCLRadio = false;
            bCLFavorite = true;
            bCLNotFavorite = true;
            SetChannelList();
        }

        private void msiRadio_Click(object sender, EventArgs e)
        {
            msiNormal.ForeColor = Color.Black;
            msiMyFavorite.ForeColor = Color.Black;
            msiVideo.ForeColor = Color.Black;
            msiRadio.ForeColor = Color.Red;
            msiNotScramble.ForeColor = Color.Black;
            msiNotScrambleVideo.ForeColor = Color.Black;
            ChannelListType = 2;
            bCLScramble = true;
            bCLNotScramble = true;
            bCLTV = false;
            bCLRadio = true;
            bCLFavorite = true;
            bCLNotFavorite = true;
            SetChannelList();
        }

        private void msiNotScramble_Click(object sender, EventArgs e)
        {
            msiNormal.ForeColor = Color.Black;
            msiMyFavorite.ForeColor = Color.Black;
            msiVideo.ForeColor = Color.Black;
            msiRadio.ForeColor = Color.Black;
            msiNotScramble.ForeColor = Color.Red;
            msiNotScrambleVideo.ForeColor = Color.Black;
            ChannelListType = 3;
            bCLScramble = false;
            bCLNotScramble = true;
            bCLTV = true;
            bCLRadio = true;
            bCLFavorite = true;
            bCLNotFavorite = true;
            SetChannelList();
        }

        private void msiNotScrambleVideo_Click(object sender, EventArgs e)
        {
            msiNormal.ForeColor = Color.Black;
            msiMyFavorite.ForeColor = Color.Black;
            msiVideo.ForeColor = Color.Black;
            msiRadio.ForeColor = Color.Black;
            msiNotScramble.ForeColor = Color.Black;
            msiNotScrambleVideo.ForeColor = Color.Red;
            ChannelListType = 4;
            bCLScramble = false;    
            bCLNotScramble = true;
            bCLTV = true;
            bCLRadio = false;
            bCLFavorite = true;
            bCLNotFavorite = true;
            SetChannelList();
        }
        #endregion

        /// <summary>
        /// Toggles the current channel's favorite flag, reports it on the OSD, saves it and
        /// rebuilds the list. Errors are logged.
        /// </summary>
        private void msiAddtomyfavorite_Click(object sender, EventArgs e)
        {
            try
            {
                    sInfo[ChannelNow].BeFavorite = !sInfo[ChannelNow].BeFavorite;
                    if (sInfo[ChannelNow].BeFavorite)
                        ShowOSD(Utility.GetLanuageString("AddToFavorite", "Add To Favorite"));
                    else
                        ShowOSD(Utility.GetLanuageString("RemoveFromFavorite", "Remove From Favorite"));
                    SaveSettingToFile();
                    
                    SetChannelList();
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("STV msiAddtomyfavorite_Click error: " + ex.Message);
            }
        }
        #region TV Screen Video Size
        private void msiOriginalZoom_Click(object sender, EventArgs e)
        {
            // Sets the zoom factor and re-runs the size handler directly with null arguments, so
            // that handler must not rely on sender or e.
            iZoom = 1;
            TVForm_SizeChanged(null, null);
        }

        private void msi2Zoom_Click(object sender, EventArgs e)
        {
            iZoom = 2;
            TVForm_SizeChanged(null, null);
        }

        private void msi3Zoom_Click(object sender, EventArgs e)
        {
            iZoom = 3;
            TVForm_SizeChanged(null, null);
        }

        private void msi4Zoom_Click(object sender, EventArgs e)
        {
            iZoom = 4;
            TVForm_SizeChanged(null, null);
        }
        #endregion
       
        /// <summary>
        /// Rebuilds the channel submenu from sInfo. Channels passing CheckChannelType are packed
        /// into the front slots. Example: 10 channels with 6 passing fill slots 0-5 with visible
        /// items and 6-9 with hidden ones. When sInfo is empty the whole submenu is hidden.
        /// </summary>
        private void SwitchChannelList()
        {
            if (sInfo.Length > 0)
            {
                this.msiChannelList.Visible = true;
                // The array is reallocated here, so every slot starts null: each call creates new
                // items and attaches TVForm_Click once to each.
                msiChannel = new ToolStripMenuItem[sInfo.Length];
                this.msiChannelList.DropDownItems.Clear();
                int j = 0;
                for (int i = 0; i < sInfo.Length; i++)
                {
                    if (CheckChannelType(i))
                    {
                        if (msiChannel[j] == null)
                        {
                            msiChannel[j] = new ToolStripMenuItem();
                            msiChannel[j].Click += new EventHandler(TVForm_Click);
                        }
                        msiChannel[j].Text = sInfo[i].CHNum.ToString() + " " + sInfo[i].CHName;
                        msiChannel[j].Tag = i;
                        if (InitWindow.MainPanel.isOEM)
                        {
                            msiChannel[j].BackColor = InitWindow.MainPanel.PopupMenuBackColor;
                            msiChannel[j].ForeColor = Color.Black;
                        }
                        // Channels sharing the current frequency make start-multi-view visible
                        // outside multi-view mode, and the current channel is shown in red.
                        if (ChannelNow >= 0)
                        {
                            if (sInfo[i].Frequency == sInfo[ChannelNow].Frequency)
                            {
                                if (i == ChannelNow)
                                {
                                    msiChannel[j].ForeColor = Color.Red;
                                }

                                if (!isMultiViewMode)
                                {
                                    msiStartMV.Visible = true;
                                }
                            }
                        }
                        j++;
                    }
                }
                // Leftover slots get hidden items so the array handed to AddRange has no null
                // entries.
                for (int i = j; i < sInfo.Length; i++)
                {
                    if (msiChannel[i] == null)
                    {
                        msiChannel[i] = new ToolStripMenuItem();
                        msiChannel[i].Visible = false;
                    }
                }
                this.msiChannelList.DropDownItems.AddRange(msiChannel);
            }
            else
                this.msiChannelList.Visible = false;
        }
        #endregion
    }
}
