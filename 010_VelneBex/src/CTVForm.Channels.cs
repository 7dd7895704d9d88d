/*
 * Tunes this form to one entry of the channel array cInfo and keeps the window's overlays, toolbar
 * icons and menu items in step with that entry. SwitchChannel first screens the request with
 * CheckChannelType. It then copies the entry's frequency, PIDs and selected audio track into the
 * shared tProgramInfo and passes that to CTV.setProgram. Only when setProgram returns 0 does it
 * update LastChannel and ChannelNow and restyle the UI. SetChannelList and CheckChannelType read
 * the same six bCL filter flags, so a channel left out of the list is also refused by
 * SwitchChannel. ShowOSD, ShowCHList and setCHList place WPF overlay windows relative to this form
 * by dividing its pixel geometry by MainPanel.DPI, while SetSAP, SetTeletext and SetSubtitle
 * toggle per-channel features through CTV.
 */
#region Using
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Forms;
using TalviVel.GC;
using System.IO;
using Microsoft.Win32;
using ChannelConfig;
using VelneBex.CTV;
using VelneBex.DTV;
using System.Xml.Serialization;
using TalviVelUtility;
using static VelneBex.PanelForm;
#endregion

namespace VelneBex
{
    public partial class CTVForm : Form
    {
        /// <summary>
        /// Returns true only after CTV.setProgram reports 0 and the UI has been updated. A
        /// rejection by the channel filter, by the multi-view frequency rule or by setProgram
        /// returns false at once. Every other refusal falls through to the final "Switch channel II
        /// error" log: CTV null, Channel out of range or -1, parental lock, TS or capture mode, or
        /// any exception.
        /// </summary>
        public bool SwitchChannel(int Channel)
        {
            try
            {
                // -1 is refused outright, but other negative values get past this check and are
                // clamped just below.
                if (CTV != null && Channel < cInfo.Length && Channel != -1)
                {
                    // Example: Channel -3 with ten entries becomes 0, so the first entry is tuned.
                    if (cInfo.Length > 0 && Channel < 0)
                    {
                        Channel = 0;
                    }
                    // channel type check //
                    if (CheckChannelType(Channel) == false)
                    {
                        // A filtered-out channel leaves the current program untouched, and this
                        // early return writes no log.
                        return false;
                    }
                    // set program //
                    this.EPGForm.tbOSD.Text = String.Empty;
                    // The EPG overlay is emptied and parked off-screen at Top -1000 before tuning.
                    // Its hide timer is stopped, and tmShowEPG is started again only at the end of
                    // a successful switch.
                    this.EPGForm.Top = -1000;
                    tmHideEPG.Enabled = false;

                    // Parental-locked entries skip tuning entirely and end in the fall-through
                    // error log.
                    if (!cInfo[Channel].BeParentalLocked)
                    {
                        if (isTSMode == false && isCaptureMode == false)
                        {
                            // ShowOSD checks ShowMessage, so clearing it silences any OSD text
                            // that SetTeletext and SetSubtitle raise while they switch those modes
                            // off for the outgoing channel. It is set back right after.
                            ShowMessage = false;

                            // While isTeletextMode is set, SetTeletext takes its switch-off
                            // branch; SetSubtitle likewise turns subtitles off when isSubtitleMode
                            // is set.
                            if (isTeletextMode == true)
                                SetTeletext();

                            if (isSubtitleMode == true)
                                SetSubtitle();

                            ShowMessage = true;
                            // In multi-view mode only channels sharing ChannelNow's frequency are
                            // accepted. By the time this rejects, teletext and subtitles have
                            // already been turned off, while tProgramInfo is still unchanged.
                            if (isMultiViewMode == true && (cInfo[Channel].Frequency != cInfo[ChannelNow].Frequency))
                            {
                                return false;
                            }

                            // tProgramInfo is a field reused by every call, so each value it
                            // carries is overwritten here from the target entry before setProgram.
                            tProgramInfo.Frequency = Convert.ToInt32(cInfo[Channel].Frequency);
                            // For a device flagged isRTKDVBC, the tuner is put into DVB-C mode and
                            // the entry's Bandwidth value is passed to setSymbolRate. The same
                            // value is still copied into tProgramInfo.Bandwidth below.
                            if (InitWindow.MainPanel.DeviceIs[DeviceID].isRTKDVBC)
                            {
                                CTV.setDVBCType(true);
                                CTV.setSymbolRate(cInfo[Channel].Bandwidth);
                            }
                            tProgramInfo.Bandwidth = cInfo[Channel].Bandwidth;
                            tProgramInfo.PMTPID = Convert.ToInt32(cInfo[Channel].PMTPID);
                            tProgramInfo.ServiceID = Convert.ToInt32(cInfo[Channel].ServiceID);
                            tProgramInfo.Video.PID = Convert.ToInt32(cInfo[Channel].VideoPID);
                            tProgramInfo.Video.Type = Convert.ToInt32(cInfo[Channel].VideoType);
                            // AudioType, AudioPID and AudioDescript are parallel arrays read at
                            // CurrentAudioIndex, so only the track last chosen through SetSAP is
                            // tuned. Example: CurrentAudioIndex 1 sends AudioType[1], AudioPID[1]
                            // and AudioDescript[1].
                            TalviVel.GC.DigitalType.AudioInfo CurrentAudio = new TalviVel.GC.DigitalType.AudioInfo(Convert.ToInt32(cInfo[Channel].AudioType[cInfo[Channel].CurrentAudioIndex]), Convert.ToInt32(cInfo[Channel].AudioPID[cInfo[Channel].CurrentAudioIndex]), cInfo[Channel].AudioDescript[cInfo[Channel].CurrentAudioIndex]);
                            // Clearing first keeps exactly one audio entry in the reused
                            // tProgramInfo; without it, tracks from earlier switches would pile
                            // up.
                            tProgramInfo.Audio.Clear();
                            tProgramInfo.Audio.Add(CurrentAudio);
                            // Zero means success. Any other result logs "Set program error" and
                            // leaves ChannelNow and LastChannel as they were.
                            if (CTV.setProgram(tProgramInfo) == 0)
                            {
                                // LastChannel must be captured before ChannelNow changes, because
                                // the scramble block below reads it to decide whether to unmute.
                                // Example: switching from entry 3 to entry 7 leaves LastChannel 3
                                // and ChannelNow 7.
                                LastChannel = ChannelNow;
                                ChannelNow = Channel;
                                if (isTSMode == false)
                                {
                                    // The entry's stored volume goes to the device and to
                                    // StartForm's slider, so both show the same level.
                                    CTV.setVolume(cInfo[Channel].volume);
                                    InitWindow.StartForm.sliVolume.Value = cInfo[Channel].volume;
                                }
                                // Colour settings are stored per channel and passed in the order
                                // brightness, hue Cb, hue Cr, contrast, saturation.
                                CTV.setColorControl(cInfo[Channel].VideoBrightness, cInfo[Channel].VideoHueCb, cInfo[Channel].VideoHueCr, cInfo[Channel].VideoContrast, cInfo[Channel].VideoSaturation);

                                // In channel preview mode the aspect ratio and its menu highlight
                                // are left alone.
                                if (isChannelPreviewMode == false)
                                {
                                    // KeepRatioType 1 selects based-on-source, 2 free, 3 4:3 and 4
                                    // 16:9; any other value, 0 included, is treated as 2. The
                                    // matching menu item is coloured red, the same marker this
                                    // form uses for other active choices. No other item's colour
                                    // is reset here.
                                    switch (cInfo[Channel].KeepRatioType)
                                    {
                                        case 1:
                                            msiBaseOnSource.ForeColor = System.Drawing.Color.Red;
                                            RatioKeep();
                                            break;
                                        case 2:
                                            msiFree.ForeColor = System.Drawing.Color.Red;
                                            RatioFree();
                                            break;
                                        case 3:
                                            msi43.ForeColor = System.Drawing.Color.Red;
                                            Ratio43();
                                            break;
                                        case 4:
                                            msi169.ForeColor = System.Drawing.Color.Red;
                                            Ratio169();
                                            break;
                                        default:
                                            msiFree.ForeColor = System.Drawing.Color.Red;
                                            RatioFree();
                                            break;
                                    }
                                }

                                #region scramble or radio
                                // A scrambled channel shows a static image laid exactly over the
                                // video panel, mutes the audio and disables snapshot. Leaving a
                                // scrambled channel for a clear one undoes that mute.
                                if (!cInfo[Channel].IsScrambled && LastChannel >= 0 && LastChannel < cInfo.Length && cInfo[LastChannel].IsScrambled)
                                    this.Mute(-1);
                                if (cInfo[Channel].IsScrambled)
                                {
                                    pbTop.ImageLocation = InitWindow.UIFolder + "\\Scrambled.png";
                                    pbTop.Left = plTV.Left;
                                    pbTop.Top = plTV.Top;
                                    pbTop.Width = plTV.Width;
                                    pbTop.Height = plTV.Height;
                                    pbTop.Visible = true;
                                    plTV.Visible = false;
                                    this.Mute(1);
                                    // Each icon swap below follows one pattern: an absolute Uri
                                    // under InitWindow.UIFolder is wrapped in a BitmapImage and
                                    // set as the Image source. The _D file is the variant paired
                                    // with IsEnabled false.
                                    System.Uri iconUri_TVR_Snapshot = new System.Uri(InitWindow.UIFolder + "\\TVR\\snapshot_D.png", System.UriKind.Absolute);
                                    System.Windows.Media.ImageSource iconSource_TVR_Snapshot = new System.Windows.Media.Imaging.BitmapImage(iconUri_TVR_Snapshot);
                                    ControlForm.imSnapshot.Source = iconSource_TVR_Snapshot;
                                    ControlForm.imSnapshot.IsEnabled = false;
                                    msiSnapshot.Enabled = false;
                                }
                                else if (cInfo[Channel].VideoPID == 0)
                                {
                                    // An entry with no video PID but with audio is shown as radio:
                                    // Radio.png covers the panel and snapshot is disabled, but the
                                    // audio is not muted. With neither video nor audio, snapshot
                                    // stays enabled and pbTop and plTV visibility are not touched,
                                    // so whatever overlay the previous channel left remains.
                                    if (cInfo[Channel].TotalAudioCount != 0)
                                    {
                                        pbTop.ImageLocation = InitWindow.UIFolder + "\\Radio.png";
                                        pbTop.Left = plTV.Left;
                                        pbTop.Top = plTV.Top;
                                        pbTop.Width = plTV.Width;
                                        pbTop.Height = plTV.Height;
                                        pbTop.Visible = true;
                                        plTV.Visible = false;
                                        System.Uri iconUri_TVR_Snapshot = new System.Uri(InitWindow.UIFolder + "\\TVR\\snapshot_D.png", System.UriKind.Absolute);
                                        System.Windows.Media.ImageSource iconSource_TVR_Snapshot = new System.Windows.Media.Imaging.BitmapImage(iconUri_TVR_Snapshot);
                                        ControlForm.imSnapshot.Source = iconSource_TVR_Snapshot;
                                        ControlForm.imSnapshot.IsEnabled = false;
                                        msiSnapshot.Enabled = false;
                                    }
                                    else
                                    {
                                        System.Uri iconUri_TVR_Snapshot = new System.Uri(InitWindow.UIFolder + "\\TVR\\snapshot.png", System.UriKind.Absolute);
                                        System.Windows.Media.ImageSource iconSource_TVR_Snapshot = new System.Windows.Media.Imaging.BitmapImage(iconUri_TVR_Snapshot);
                                        ControlForm.imSnapshot.Source = iconSource_TVR_Snapshot;
                                        ControlForm.imSnapshot.IsEnabled = true;
                                        msiSnapshot.Enabled = true;
                                    }

                                }
                                else
                                {
                                    // An entry with video hides the overlay and shows the live
                                    // panel again, undoing any scrambled or radio layout.
                                    pbTop.Visible = false;
                                    plTV.Visible = true;
                                    System.Uri iconUri_TVR_Snapshot = new System.Uri(InitWindow.UIFolder + "\\TVR\\snapshot.png", System.UriKind.Absolute);
                                    System.Windows.Media.ImageSource iconSource_TVR_Snapshot = new System.Windows.Media.Imaging.BitmapImage(iconUri_TVR_Snapshot);
                                    ControlForm.imSnapshot.Source = iconSource_TVR_Snapshot;
                                    ControlForm.imSnapshot.IsEnabled = true;
                                    msiSnapshot.Enabled = true;
                                }
                                #endregion
                                #region Teletext
                                // A TeletextPID of 0 means the entry has no teletext. The toolbar
                                // icon is then greyed and disabled, and the menu item is hidden
                                // rather than disabled, matching the check SetTeletext makes.
                                if (cInfo[Channel].TeletextPID == 0)
                                {
                                    System.Uri iconUri_TVR_Teletext = new System.Uri(InitWindow.UIFolder + "\\TVR\\Teletext_D.png", System.UriKind.Absolute);
                                    System.Windows.Media.ImageSource iconSource_TVR_Teletext = new System.Windows.Media.Imaging.BitmapImage(iconUri_TVR_Teletext);
                                    ControlForm.imTeletext.Source = iconSource_TVR_Teletext;
                                    ControlForm.imTeletext.IsEnabled = false;
                                    msiTeletext.Visible = false;
                                }
                                else
                                {
                                    System.Uri iconUri_TVR_Teletext = new System.Uri(InitWindow.UIFolder + "\\TVR\\Teletext.png", System.UriKind.Absolute);
                                    System.Windows.Media.ImageSource iconSource_TVR_Teletext = new System.Windows.Media.Imaging.BitmapImage(iconUri_TVR_Teletext);
                                    ControlForm.imTeletext.Source = iconSource_TVR_Teletext;
                                    ControlForm.imTeletext.IsEnabled = true;
                                    msiTeletext.Visible = true;
                                }
                                #endregion
                                #region Subtitle
                                // Subtitles follow the same rule on SubtitlePID, matching the
                                // check in SetSubtitle's non-61 branch.
                                if (cInfo[Channel].SubtitlePID == 0)
                                {
                                    System.Uri iconUri_TVR_Subtitle = new System.Uri(InitWindow.UIFolder + "\\TVR\\Subtitle_D.png", System.UriKind.Absolute);
                                    System.Windows.Media.ImageSource iconSource_TVR_Subtitle = new System.Windows.Media.Imaging.BitmapImage(iconUri_TVR_Subtitle);
                                    ControlForm.imSubtitle.Source = iconSource_TVR_Subtitle;
                                    ControlForm.imSubtitle.IsEnabled = false;
                                    msiSubtitle.Visible = false;
                                }
                                else
                                {
                                    System.Uri iconUri_TVR_Subtitle = new System.Uri(InitWindow.UIFolder + "\\TVR\\Subtitle.png", System.UriKind.Absolute);
                                    System.Windows.Media.ImageSource iconSource_TVR_Subtitle = new System.Windows.Media.Imaging.BitmapImage(iconUri_TVR_Subtitle);
                                    ControlForm.imSubtitle.Source = iconSource_TVR_Subtitle;
                                    ControlForm.imSubtitle.IsEnabled = true;
                                    msiSubtitle.Visible = true;
                                }
                                #endregion
                                #region Timeshifting
                                // Timeshifting is offered only for entries that have a video PID,
                                // are not scrambled and whose VideoType is not 1.
                                if (cInfo[Channel].VideoType == 1 || cInfo[Channel].IsScrambled || cInfo[Channel].VideoPID == 0)
                                {
                                    System.Uri iconUri_TVR_TimeShifting = new System.Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting_D.png", System.UriKind.Absolute);
                                    System.Windows.Media.ImageSource iconSource_TVR_TimeShifting = new System.Windows.Media.Imaging.BitmapImage(iconUri_TVR_TimeShifting);
                                    ControlForm.imTimeShifting.Source = iconSource_TVR_TimeShifting;
                                    ControlForm.imTimeShifting.IsEnabled = false;
                                    msiTimeShifting.Visible = false;
                                }
                                else
                                {
                                    System.Uri iconUri_TVR_TimeShifting = new System.Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting.png", System.UriKind.Absolute);
                                    System.Windows.Media.ImageSource iconSource_TVR_TimeShifting = new System.Windows.Media.Imaging.BitmapImage(iconUri_TVR_TimeShifting);
                                    ControlForm.imTimeShifting.Source = iconSource_TVR_TimeShifting;
                                    ControlForm.imTimeShifting.IsEnabled = true;
                                    msiTimeShifting.Visible = true;
                                }
                                #endregion

                                // The displayed number is the 1-based array position, not CHNum,
                                // and NUL characters are trimmed from both ends of the name.
                                // Example: Channel 4 named "News" padded with NULs gives "5 -
                                // News".
                                ChannelMessage = (Channel + 1).ToString() + " - " +
                                            cInfo[Channel].CHName.Trim(new char[] { '\0' });
                                InitWindow.StartForm.lbChannel.Content = ChannelMessage;

                                #region show message
                                // Both branches show the message. When the timer is already
                                // running, switching Enabled off and on again restarts its
                                // interval, so the new text stays up for the full period.
                                if (OSDtimer.Enabled == false)
                                {
                                    this.ShowOSD(ChannelMessage);
                                }
                                else
                                {
                                    this.ShowOSD(ChannelMessage);
                                    OSDtimer.Enabled = false;
                                    OSDtimer.Enabled = true;
                                }
                                #endregion
                                tmShowEPG.Enabled = true;
                                return true;
                            }
                            else
                            {
                                // Only a setProgram failure produces this message, and it returns
                                // without the fall-through log.
                                InitWindow.MainPanel.WriteErrorMessage("Set program error");
                                return false;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is logged and execution then continues to the general error log,
                // so a thrown switch writes two messages.
                InitWindow.MainPanel.WriteErrorMessage("Switch channel error: " + e.Message);
            }
            // Reached by every refusal that did not return early: CTV null, bad index, parental
            // lock, TS or capture mode, or an exception.
            InitWindow.MainPanel.WriteErrorMessage("Switch channel II error");
            return false;
        }

        /// <summary>
        /// Applies or removes always-on-top for this form and saves the choice per device and
        /// tuner. The registry value name joins DeviceID, CtunerID and "DOnTop", so DeviceID 1 with
        /// CtunerID 0 gives "10DOnTop". If InitWindow.RegKey cannot be opened under
        /// HKEY_CURRENT_USER, OpenSubKey returns null: the window still changes, but nothing is
        /// saved.
        /// </summary>
        public void SetTopMost(bool isTop)
        {
            if (isTop == true)
            {
                this.TopMost = true;
                msiTop.ForeColor = System.Drawing.Color.Red;
                msiTopmost.ForeColor = System.Drawing.Color.Red;
                System.Uri iconUri_TVR_Top = new System.Uri(InitWindow.UIFolder + "\\TVR\\Top.png", System.UriKind.Absolute);
                System.Windows.Media.ImageSource iconSource_TVR_Top = new System.Windows.Media.Imaging.BitmapImage(iconUri_TVR_Top);
                SizeForm.imTop.Source = iconSource_TVR_Top;

                #region Save on top
                Microsoft.Win32.RegistryKey RK = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (RK != null)
                {
                    // RegistryKey.SetValue stores a bool as its string form, "True" or "False".
                    RK.SetValue(DeviceID.ToString() + CtunerID.ToString() + "DOnTop", true);
                }
                #endregion
            }
            else
            {
                this.TopMost = false;
                // Black menu text and the Down.png icon mark the not-topmost state, mirroring the
                // red text and Top.png above.
                msiTop.ForeColor = System.Drawing.Color.Black;
                msiTopmost.ForeColor = System.Drawing.Color.Black;
                System.Uri iconUri_TVR_Top = new System.Uri(InitWindow.UIFolder + "\\TVR\\Down.png", System.UriKind.Absolute);
                System.Windows.Media.ImageSource iconSource_TVR_Top = new System.Windows.Media.Imaging.BitmapImage(iconUri_TVR_Top);
                SizeForm.imTop.Source = iconSource_TVR_Top;
                #region Save on top
                Microsoft.Win32.RegistryKey RK = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (RK != null)
                {
                    RK.SetValue(DeviceID.ToString() + CtunerID.ToString() + "DOnTop", false);
                }
                #endregion
            }
            // MainPanel is told only after this form's own flag, menus and saved setting have been
            // updated.
            InitWindow.MainPanel.CheckTopMost();
        }

        /// <summary>
        /// Shows text in OSDForm over this form and arms OSDtimer. Nothing happens when the form is
        /// hidden, when MainPanel.ShowOSD is off, or when ShowMessage is false, as during
        /// SwitchChannel's teletext and subtitle shutdown.
        /// </summary>
        public void ShowOSD(string text)
        {
            if (this.Visible == true && InitWindow.MainPanel.ShowOSD == true && ShowMessage == true)
            {
                this.OSDForm.tbOSD.Text = String.Empty;
                if (Height > 0)
                {
                    // The font size is OSDSize percent of the form height, so Height 600 with
                    // OSDSize 5 gives 30. A non-positive height keeps the previous size.
                    this.OSDForm.tbOSD.FontSize = ((this.Height * InitWindow.MainPanel.OSDSize) /100);
                }
                this.OSDForm.tbOSD.Text = text;

                // The OSD sits OSDX and OSDY percent into the form from its inner top-left corner,
                // divided by DPI to turn form pixels into the overlay's units. Example: Left 100,
                // BorderWidth 8, Width 800, OSDX 10 and DPI 1 give OSD Left 188.
                this.OSDForm.Left = (Left + BorderWidth + (Width * InitWindow.MainPanel.OSDX / 100)) / InitWindow.MainPanel.DPI;
                this.OSDForm.Top = (Top + BorderWidth + (Height * InitWindow.MainPanel.OSDY / 100)) / InitWindow.MainPanel.DPI;
                // Width runs from the rounded OSD left to the form's right edge less the border.
                // Continuing the example, (800 - 8 + 100) / 1 - 188 gives 704. If the result is
                // zero or less, the form's unscaled Width is used instead.
                double tWidth = (Width - BorderWidth + Left) / InitWindow.MainPanel.DPI - Convert.ToInt32(this.OSDForm.Left);
                if (tWidth > 0)
                {
                    this.OSDForm.Width = tWidth;
                }
                else
                {
                    this.OSDForm.Width = Width;
                }
                // The height allows one line of text at 1.3 times the font size, so size 30 gives
                // 39.
                this.OSDForm.Height = (this.OSDForm.tbOSD.FontSize * 1.3);
                double tHeight = this.OSDForm.Height + this.OSDForm.Top;
                // When the OSD's bottom would pass the form's bottom edge, its height is cut so it
                // ends at (Top + Height) / DPI.
                if ((tHeight - this.Top - this.Height)> 0)
                {
                    this.OSDForm.Height = ((this.Top + this.Height) / InitWindow.MainPanel.DPI) - this.OSDForm.Top;
                }
                // The background image is set only if ControlBar.png exists; otherwise the
                // previous source stays.
                if (System.IO.File.Exists(InitWindow.UIFolder + "\\TVR\\ControlBar.png"))
                {
                    System.Uri iconUri_TVR_OSDBack = new System.Uri(InitWindow.UIFolder + "\\TVR\\ControlBar.png", System.UriKind.Absolute);
                    System.Windows.Media.ImageSource iconSource_TVR_OSDBack = new System.Windows.Media.Imaging.BitmapImage(iconUri_TVR_OSDBack);
                    this.OSDForm.imBack.Source = iconSource_TVR_OSDBack;
                }
                // The timer is armed only when text was actually shown, so suppressed calls leave
                // it as it was.
                this.OSDtimer.Enabled = true;
            }
        }


        /// <summary>
        /// Opens a channel picker around the current channel. It does so only outside preview,
        /// capture and TS modes, and only when cInfo has entries. When MainPanel.isOEM is false,
        /// CHListForm is filled by setCHList; otherwise ChannelListWindow is used. In either case
        /// CHListTimer is restarted afterwards.
        /// </summary>
        public void ShowCHList()
        {
            if (isChannelPreviewMode == false)
            {
                if (isCaptureMode == false && isTSMode == false)
                {
                    if (cInfo.Length > 0)
                    {
                        if (InitWindow.MainPanel.isOEM == false)
                        {
                            // ChannelNow is -1 before any channel has been tuned, and in that case
                            // the list is centred on entry 0.
                            setCHList(ChannelNow < 0 ? 0 : ChannelNow);
                            // CHListForm sits at the form's inner left edge, 50 pixels below its
                            // top, converted by DPI.
                            this.CHListForm.Left = (this.Left + this.BorderWidth) / InitWindow.MainPanel.DPI;
                            this.CHListForm.Top = (this.Top + this.BorderWidth + 50) / InitWindow.MainPanel.DPI;
                            this.CHListForm.Visibility = System.Windows.Visibility.Visible;
                        }
                        else
                        {
                            // ChannelListWindow is moved and shown only while it is parked far
                            // above the screen, with Top below -500. If it is already placed, only
                            // the timer restart below happens.
                            if (this.ChannelListWindow.Top < -500)
                            {
                                // The window is placed flush against the left of this form. If
                                // that position would be negative, the form's own unscaled Left is
                                // used, so the window overlaps the form instead.
                                double tLeft = this.Left / InitWindow.MainPanel.DPI - Convert.ToInt32(this.ChannelListWindow.Width);
                                if (tLeft < 0)
                                {
                                    tLeft = this.Left;
                                }
                                this.ChannelListWindow.Left = tLeft;
                                this.ChannelListWindow.Top = this.Top / InitWindow.MainPanel.DPI;
                                this.ChannelListWindow.Height = this.Height / InitWindow.MainPanel.DPI;
                                this.ChannelListWindow.Visibility = System.Windows.Visibility.Visible;
                            }
                        }


                        // Toggling Enabled off and then on restarts the list timer's interval on
                        // each call.
                        CHListTimer.Enabled = false;
                        CHListTimer.Enabled = true;

                    }
                }
            }
        }

        /// <summary>
        /// Fills CHListForm's labels around index, but only when ChannelListType is -1; any other
        /// value leaves the form untouched. With more than 11 entries it builds an 11-slot wheel;
        /// otherwise it shows one label per entry.
        /// </summary>
        public void setCHList(int index)
        {
            int tIndex = -1;
            if (ChannelListType == -1)
            {
                // Eleven slots need at least twelve entries for the wrap-around to show eleven
                // distinct channels, so smaller lists use the fixed layout.
                if (cInfo.Length > 11)
                {
                    #region center
                    // lbChannel6 is the centre slot and lbIndex[5] holds its array index; each
                    // later step reads the previous slot's lbIndex. index is used unchecked, so
                    // callers must pass a valid position.
                    tIndex = index;
                    this.CHListForm.lbChannel6.Content = cInfo[tIndex].CHNum + " " + cInfo[tIndex].CHName;
                    this.CHListForm.lbChannel6.Foreground = System.Windows.Media.Brushes.Black;
                    this.CHListForm.lbIndex[5] = tIndex;
                    this.CHListForm.SelectedChannel = tIndex;
                    #endregion
                    #region left
                    // The left slots walk backward, wrapping from 0 to the last entry. Example:
                    // with 20 entries and index 1, lbChannel5 to lbChannel1 get entries 0, 19, 18,
                    // 17 and 16.
                    tIndex = this.CHListForm.lbIndex[5];
                    tIndex--;
                    if (tIndex < 0)
                    {
                        tIndex = cInfo.Length - 1;
                    }
                    this.CHListForm.lbChannel5.Content = cInfo[tIndex].CHNum + " " + cInfo[tIndex].CHName;
                    this.CHListForm.lbChannel5.Foreground = System.Windows.Media.Brushes.Black;
                    this.CHListForm.lbIndex[4] = tIndex;
                    
                    tIndex = this.CHListForm.lbIndex[4];
                    tIndex--;
                    if (tIndex < 0)
                    {
                        tIndex = cInfo.Length - 1;
                    }
                    this.CHListForm.lbChannel4.Content = cInfo[tIndex].CHNum + " " + cInfo[tIndex].CHName;
                    this.CHListForm.lbChannel4.Foreground = System.Windows.Media.Brushes.Black;
                    this.CHListForm.lbIndex[3] = tIndex; 
                    
                    tIndex = this.CHListForm.lbIndex[3];
                    tIndex--;
                    if (tIndex < 0)
                    {
                        tIndex = cInfo.Length - 1;
                    }
                    this.CHListForm.lbChannel3.Content = cInfo[tIndex].CHNum + " " + cInfo[tIndex].CHName;
                    this.CHListForm.lbChannel3.Foreground = System.Windows.Media.Brushes.Black;
                    this.CHListForm.lbIndex[2] = tIndex; 
                    
                    tIndex = this.CHListForm.lbIndex[2];
                    tIndex--;
                    if (tIndex < 0)
                    {
                        tIndex = cInfo.Length - 1;
                    }
                    this.CHListForm.lbChannel2.Content = cInfo[tIndex].CHNum + " " + cInfo[tIndex].CHName;
                    this.CHListForm.lbChannel2.Foreground = System.Windows.Media.Brushes.Black;
                    this.CHListForm.lbIndex[1] = tIndex; 
                    
                    tIndex = this.CHListForm.lbIndex[1];
                    tIndex--;
                    if (tIndex < 0)
                    {
                        tIndex = cInfo.Length - 1;
                    }
                    this.CHListForm.lbChannel1.Content = cInfo[tIndex].CHNum + " " + cInfo[tIndex].CHName;
                    this.CHListForm.lbChannel1.Foreground = System.Windows.Media.Brushes.Black;
                    this.CHListForm.lbIndex[0] = tIndex;
                    #endregion
                    #region right
                    // The right slots walk forward from the centre, wrapping past the last entry
                    // to 0. Continuing the example, lbChannel7 to lbChannel11 get entries 2, 3, 4,
                    // 5 and 6.
                    tIndex = this.CHListForm.lbIndex[5];
                    tIndex++;
                    if (tIndex >= cInfo.Length)
                    {
                        tIndex = 0;
                    }
                    this.CHListForm.lbChannel7.Content = cInfo[tIndex].CHNum + " " + cInfo[tIndex].CHName;
                    this.CHListForm.lbChannel7.Foreground = System.Windows.Media.Brushes.Black;
                    this.CHListForm.lbIndex[6] = tIndex;

                    tIndex = this.CHListForm.lbIndex[6];
                    tIndex++;
                    if (tIndex >= cInfo.Length)
                    {
                        tIndex = 0;
                    }
                    this.CHListForm.lbChannel8.Content = cInfo[tIndex].CHNum + " " + cInfo[tIndex].CHName;
                    this.CHListForm.lbChannel8.Foreground = System.Windows.Media.Brushes.Black;
                    this.CHListForm.lbIndex[7] = tIndex;

                    tIndex = this.CHListForm.lbIndex[7];
                    tIndex++;
                    if (tIndex >= cInfo.Length)
                    {
                        tIndex = 0;
                    }
                    this.CHListForm.lbChannel9.Content = cInfo[tIndex].CHNum + " " + cInfo[tIndex].CHName;
                    this.CHListForm.lbChannel9.Foreground = System.Windows.Media.Brushes.Black;
                    this.CHListForm.lbIndex[8] = tIndex;

                    tIndex = this.CHListForm.lbIndex[8];
                    tIndex++;
                    if (tIndex >= cInfo.Length)
                    {
                        tIndex = 0;
                    }
                    this.CHListForm.lbChannel10.Content = cInfo[tIndex].CHNum + " " + cInfo[tIndex].CHName;
                    this.CHListForm.lbChannel10.Foreground = System.Windows.Media.Brushes.Black;
                    this.CHListForm.lbIndex[9] = tIndex;

                    tIndex = this.CHListForm.lbIndex[9];
                    tIndex++;
                    if (tIndex >= cInfo.Length)
                    {
                        tIndex = 0;
                    }
                    this.CHListForm.lbChannel11.Content = cInfo[tIndex].CHNum + " " + cInfo[tIndex].CHName;
                    this.CHListForm.lbChannel11.Foreground = System.Windows.Media.Brushes.Black;
                    this.CHListForm.lbIndex[10] = tIndex;
                    #endregion
                    // canWheel lets CHListForm scroll through the slots; it is cleared for the
                    // fixed layout below.
                    this.CHListForm.canWheel = true;
                }
                else
                {
                    // The fixed layout stores IndexNum in lbIndex, while the wheel stores array
                    // positions. Code reading lbIndex therefore sees a different kind of value
                    // depending on the list length.
                    this.CHListForm.canWheel = false;
                    for (int i = 0; i < cInfo.Length; i++)
                    {
                        if (cInfo.Length > i)
                        {
                            this.CHListForm.CHListLabel[i].Content = cInfo[i].CHNum + " " + cInfo[i].CHName;
                            this.CHListForm.CHListLabel[i].Foreground = System.Windows.Media.Brushes.Black;
                            this.CHListForm.lbIndex[i] = cInfo[i].IndexNum;
                        }
                    }
                    // The form is 25 units tall per entry, so 8 entries give 200.
                    this.CHListForm.Height = cInfo.Length * 25;
                    // Here the selection follows ChannelNow, not the index argument.
                    this.CHListForm.SelectedChannel = ChannelNow;
                }
            }
        }
        /// <summary>
        /// Rebuilds ChannelListWindow.lvChannel from cInfo using the bCL filter flags. Each flag
        /// pair covers one attribute (scrambled, radio, favourite), and that attribute's column is
        /// 25 wide only when both values are shown, since otherwise every row would read the same.
        /// The Diseqc and frequency columns are hidden. Example: bCLScramble on and bCLNotScramble
        /// off lists only scrambled entries and hides the scramble column.
        /// </summary>
        public void SetChannelList()
        {
            if (bCLScramble == true & bCLNotScramble == true)
            {
                ChannelListWindow.gcScramble.Width = 25;
            }
            else
            {
                ChannelListWindow.gcScramble.Width = 0;
            }
            if (bCLTV == true & bCLRadio == true)
            {
                ChannelListWindow.gcTV.Width = 25;
            }
            else
            {
                ChannelListWindow.gcTV.Width = 0;
            }
            if (bCLFavorite == true & bCLNotFavorite == true)
            {
                ChannelListWindow.gcFavorite.Width = 25;
            }
            else
            {
                ChannelListWindow.gcFavorite.Width = 0;
            }
            ChannelListWindow.gcDiseqc.Width = 0;
            ChannelListWindow.gcFreq.Width = 0;

            // The view is cleared first, so each call starts from an empty list instead of
            // appending.
            ChannelListWindow.lvChannel.Items.Clear();
            for (int i = 0; i < cInfo.Length; i++)
            {
                // These are the same three tests as in CheckChannelType, so each listed entry is
                // one that SwitchChannel accepts past its filter check.
                if ((cInfo[i].IsScrambled == true && bCLScramble == true) || (cInfo[i].IsScrambled == false && bCLNotScramble == true))
                {
                    if ((cInfo[i].IsRadio == false && bCLTV == true) || (cInfo[i].IsRadio == true && bCLRadio == true))
                    {
                        if ((cInfo[i].BeFavorite == true && bCLFavorite == true) || (cInfo[i].BeFavorite == false && bCLNotFavorite == true))
                        {
                            // IndexNum is shown 1-based, and IsRadio is stored negated, so the
                            // item's IsRadio is true for non-radio entries.
                            ChannelListData tData = new ChannelListData()
                            {
                                IndexNum = cInfo[i].IndexNum + 1,
                                IsScrambled = cInfo[i].IsScrambled,
                                IsRadio = !cInfo[i].IsRadio,
                                BeFavorite = cInfo[i].BeFavorite,
                                CHName = cInfo[i].CHName
                            };
                            ChannelListWindow.lvChannel.Items.Add(tData);
                        }
                    }
                }


            }
        }
        /// <summary>
        /// Passes a channel only when, for each of scrambled, radio and favourite, the flag
        /// matching the channel's value is set. Example: a clear, non-radio favourite needs
        /// bCLNotScramble, bCLTV and bCLFavorite. index is not range-checked here; SwitchChannel
        /// checks it before calling.
        /// </summary>
        public bool CheckChannelType(int index)
        {
            if ((cInfo[index].IsScrambled == true && bCLScramble == false) || (cInfo[index].IsScrambled == false && bCLNotScramble == false))
            {
                return false;
            }
            if ((cInfo[index].IsRadio == false && bCLTV == false) || (cInfo[index].IsRadio == true && bCLRadio == false))
            {
                return false;
            }
            if ((cInfo[index].BeFavorite == true && bCLFavorite == false) || (cInfo[index].BeFavorite == false && bCLNotFavorite == false))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Toggles the form's size mode. In channel preview mode it only stops the preview. In
        /// gadget mode it flips between 240 x 180 and 360 x 270 by testing whether Width is 240, so
        /// any other width goes to 240 x 180.
        /// </summary>
        public void SetFullScreen()
        {
            if (isChannelPreviewMode == true)
            {
                StopChannelPreview();
            }
            else
            {
                if (InitWindow.MainPanel.isGadgetMode == true)
                {
                    if (this.Width == 240)
                    {
                        this.Width = 360;
                        this.Height = 270;
                    }
                    else
                    {
                        this.Width = 240;
                        this.Height = 180;
                    }
                }
                else
                {
                    // From Normal, the borders are removed and the form is maximised; the
                    // fullscreen menu item turns red, the other two size modes are hidden and
                    // ShowPanel is cleared. Any other window state, Minimized included, goes back
                    // to Normal.
                    if (WindowState == System.Windows.Forms.FormWindowState.Normal)
                    {
                        HideBorders();
                        WindowState = System.Windows.Forms.FormWindowState.Maximized;
                        msiFullScreen.ForeColor = System.Drawing.Color.Red;
                        msiSizableScreen.Visible = false;
                        msiWindowScreen.Visible = false;
                        ShowPanel = false;
                    }
                    else
                    {
                        // StartForm's topmost flag is dropped and MainPanel rechecks topmost
                        // before the window leaves fullscreen.
                        InitWindow.StartForm.Topmost = false;
                        InitWindow.MainPanel.CheckTopMost();
                        WindowState = System.Windows.Forms.FormWindowState.Normal;
                        msiFullScreen.ForeColor = System.Drawing.Color.Black;
                        msiSizableScreen.Visible = true;
                        msiWindowScreen.Visible = true;
                        // Borders come back only if the sizable mode is the one marked red;
                        // otherwise the form stays borderless.
                        if (msiSizableScreen.ForeColor == System.Drawing.Color.Red)
                        {
                            ShowBorders();
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Audio change
        /// </summary>
        /// <returns></returns>
        public bool SetSAP()
        {
            // Holds the next track index; it stays 0 unless the channel has more than one track.
            int isNextAudio = 0;
            // ID is read before the checks below. With ChannelNow at -1 nothing is changed.
            int ID = InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].ChannelNow;
            // Reads the channel data through the form registered at
            // DeviceNow[DeviceID].CTVForm[CtunerID] instead of this instance. The error message
            // goes to that form, while the success and "No SAP" messages use this form's ShowOSD.
            if (CtunerID != -1 && ID != -1 && InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].CTV != null && InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].cInfo.Length > 0)
            {
                if (InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].cInfo[ID].TotalAudioCount > 1)
                {
                    // Tracks cycle and wrap around, so with 3 tracks and CurrentAudioIndex 2 the
                    // next index is 0.
                    isNextAudio = InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].cInfo[ID].CurrentAudioIndex + 1;

                    if (isNextAudio >= InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].cInfo[ID].TotalAudioCount)
                        isNextAudio = 0;
                    // newCHInfo only wraps the single chosen track, and just Audio[0] is passed to
                    // setAudio.
                    TalviVel.GC.DigitalType.DVBTCHInfo newCHInfo = new TalviVel.GC.DigitalType.DVBTCHInfo();
                    TalviVel.GC.DigitalType.AudioInfo CurrentAudio = new TalviVel.GC.DigitalType.AudioInfo(Convert.ToInt32(InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].cInfo[ID].AudioType[isNextAudio]), Convert.ToInt32(InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].cInfo[ID].AudioPID[isNextAudio]), InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].cInfo[ID].AudioDescript[isNextAudio]);
                    newCHInfo.Audio.Clear();
                    newCHInfo.Audio.Add(CurrentAudio);
                    newCHInfo.CurrentAudioIndex = 0;
                    // A nonzero result means failure: CurrentAudioIndex stays unchanged and the
                    // method returns false.
                    int err = InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].CTV.setAudio(newCHInfo.Audio[0]);
                    if (err != 0)
                    {
                        InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].ShowOSD(Utility.GetLanuageString("SetAudioError", "Set audio error"));
                    }
                    else
                    {
                        // Storing the index makes later SwitchChannel calls tune this track, and
                        // SaveSettingToFile persists it. The OSD shows the index 1-based, so index
                        // 0 appears as "Language - 1".
                        InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].cInfo[ID].CurrentAudioIndex = isNextAudio;
                        ShowOSD(Utility.GetLanuageString("Language", "Language") + " - " + (isNextAudio + 1).ToString());
                        InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].cInfo[ID].CurrentAudioIndex = isNextAudio;
                        SaveSettingToFile();
                        return true;
                    }
                }
                else
                {
                    // With one track or none, the user sees "No SAP" and the method returns false.
                    ShowOSD(Utility.GetLanuageString("NoSAP", "No SAP"));
                }
            }
            return false;
        }

        /// <summary>
        /// Toggles teletext for ChannelNow and needs CTV, a tuned channel and a non-empty cInfo.
        /// This method does not assign isTeletextMode; each successful change is reported through
        /// UpdateDVBCStatus(eDVBCStatus.Teletext). A failed switch-off returns false with no
        /// message.
        /// </summary>
        public bool SetTeletext()
        {
            if (CTV != null && ChannelNow != -1 && cInfo.Length > 0)
            {
                if (isTeletextMode == true)
                {
                    int err = CTV.setTeletextStatus(false);
                    if (err == 0)
                    {
                        UpdateDVBCStatus(eDVBCStatus.Teletext);
                        return true;
                    }
                }
                else
                {
                    // A TeletextPID of 0 means no teletext, matching the greyed icon that
                    // SwitchChannel sets.
                    if (cInfo[ChannelNow].TeletextPID == 0)
                    {
                        ShowOSD(Utility.GetLanuageString("NoTeletext", "No Teletext"));
                    }
                    else
                    {
                        int err = CTV.setTeletextStatus(true);
                        if (err == 0)
                        {
                            // When CountryCode is 61, selBlueKey is called after teletext turns
                            // on.
                            if (InitWindow.MainPanel.CountryCode == 61)
                            {
                                CTV.selBlueKey();
                            }
                            // The display mode comes from the "TeletextMode" registry value under
                            // InitWindow.RegKey. A missing value reads as null, which
                            // Convert.ToBoolean turns into false. If the key itself cannot be
                            // opened, setTTDisplayMode is not called.
                            RegistryKey RK = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                            if (RK != null)
                            {
                                bool isTeletextTrans = Convert.ToBoolean(RK.GetValue("TeletextMode"));
                                CTV.setTTDisplayMode(isTeletextTrans);
                            }
                            UpdateDVBCStatus(eDVBCStatus.Teletext);
                            return true;
                        }
                        else
                        {
                            ShowOSD(Utility.GetLanuageString("SetTeletextFail", "Set Teletext fail"));
                        }
                    }
                }
            }
            // Reached when a precondition fails, when the channel has no teletext, or when a
            // switch fails.
            return false;
        }

        /// <summary>
        /// Toggles subtitles in one of two ways, chosen by CountryCode. With 61, subtitles come
        /// through teletext page 801, and neither SubtitlePID nor ChannelNow is checked. Otherwise
        /// setSubtitleStatus is used, which needs a tuned channel with a nonzero SubtitlePID.
        /// Returns true only after a successful switch-on in the 61 path or a successful toggle in
        /// the other path.
        /// </summary>
        public bool SetSubtitle()
        {
            if (CTV != null)
            {
                if (InitWindow.MainPanel.CountryCode == 61)
                {
                    if (isSubtitleMode == false)
                    {
                        int err = CTV.setTeletextStatus(true);
                        if (err == 0)
                        {
                            UpdateDVBCStatus(eDVBCStatus.Subtitle);
                            CTV.setTeletextCurPage(801);
                            return true;
                        }
                        else
                        {
                            ShowOSD(Utility.GetLanuageString("NoSubtitle", "No Subtitle"));
                        }
                    }
                    else
                    {
                        // Switching off in this path ignores the result of setTeletextStatus,
                        // reports the status change and still returns false.
                        int err = CTV.setTeletextStatus(false);
                        UpdateDVBCStatus(eDVBCStatus.Subtitle);
                    }

                }
                else
                {
                    // enabled starts as the current mode and is inverted before use, so
                    // setSubtitleStatus is asked for the opposite state.
                    bool enabled = isSubtitleMode;
                    if (ChannelNow != -1 && cInfo.Length > 0)
                    {
                        if (cInfo[ChannelNow].SubtitlePID == 0)
                        {
                            ShowOSD(Utility.GetLanuageString("NoSubtitle", "No Subtitle"));
                        }
                        else
                        {
                            enabled = !enabled;
                            int err = CTV.setSubtitleStatus(enabled);
                            if (err == 0)
                            {
                                if (enabled == true)
                                {
                                    UpdateDVBCStatus(eDVBCStatus.Subtitle);
                                }
                                else
                                {
                                    UpdateDVBCStatus(eDVBCStatus.Subtitle);
                                }
                                return true;
                            }
                            else
                            {
                                ShowOSD(Utility.GetLanuageString("SetSubtitleFail", "Set Subtitle Fail"));
                            }
                        }
                    }
                }
            }
            // Reached on every failure, and also by the switch-off path when CountryCode is 61.
            return false;
        }

    }
}
