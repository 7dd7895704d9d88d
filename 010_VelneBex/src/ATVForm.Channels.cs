/*
 * Drives an analog TV viewer window: tuning and stepping channels, filling the channel list
 * popups, switching the input, placing on-screen text, toggling teletext, captions, noise
 * reduction and TV sound, taking snapshot series, handling keys, and tearing down on close. Every
 * channel move ends in SwitchChannel, which applies CheckChannelType's filter and updates
 * ChannelNow and LastChannel; up, down, the wheel and the digit keys only choose the index. The
 * mode flags set by UpdateSourceStatus gate most methods, and a null analogTV marks a closed
 * device. Per-viewer settings go to the registry under InitWindow.RegKey, prefixed by DeviceID and
 * AtunerID.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using TalviVelUtility;

namespace VelneBex
{
    public partial class ATVForm : Form
    {
        #region Channel
        /// <summary>
        /// Tunes aInfo[Channel] on the antenna or cable input and applies its stored audio mode,
        /// volume, picture position and ratio. Force skips the channel list filter (a channel
        /// picked by number or at start). Returns true only when the tuner accepted the frequency.
        /// </summary>
        public bool SwitchChannel(int Channel, bool Force)
        {
            try
            {
                // Tuning needs an open device, the antenna or cable input, an index inside aInfo,
                // and neither time shifting nor recording running. Otherwise the method falls
                // through to false without touching any state.
                if (analogTV != null && (isAntennaMode || isCableMode) && Channel >= 0 && Channel < aInfo.Length && !isTSMode && !isCaptureMode)
                {
                    // Force bypasses only this filter. The parental lock below applies to forced
                    // and unforced switches alike, and channel preview mode is the one case that
                    // lets a locked channel through.
                    if (!Force && !CheckChannelType(Channel))
                        return false;
                    if (aInfo[Channel].BeParentalLocked && !isChannelPreviewMode)
                        return false;

                    // setFrequency returns 0 on success. Any other value skips all the updates
                    // below and ends in false, so ChannelNow stays on the previous channel.
                    if (analogTV.setFrequency((int)aInfo[Channel].Frequency) == 0)
                    {
                        // LastChannel moves only after a successful tune, so Backspace recalls the
                        // channel that was tuned before this one.
                        LastChannel = ChannelNow;
                        ChannelNow = Channel;
                        analogTV.setAudioMode((TalviVel.GC.AnalogType.TVAudioMode)aInfo[Channel].AudioMode);
                        analogTV.setVolume(aInfo[Channel].volume);
                        // Shows the channel's stored volume on the start panel's slider as well.
                        InitWindow.StartForm.sliVolume.Value = aInfo[Channel].volume;
                        analogTV.adjustVideoPos(aInfo[Channel].VMPTop, aInfo[Channel].VMPHeight, aInfo[Channel].VMPLeft, aInfo[Channel].VMPWidth);

                        // In channel preview mode the current aspect ratio is left as it is.
                        if (!isChannelPreviewMode)
                        {
                            // KeepRatioType: 2 is free, 3 is 4:3 and 4 is 16:9; anything else is free.
                            switch (aInfo[Channel].KeepRatioType)
                            {
                                case 3:
                                    Ratio43();
                                    break;
                                case 4:
                                    Ratio169();
                                    break;
                                default:
                                    RatioFree();
                                    break;
                            }
                        }

                        // Trim('\0') drops any leading or trailing NUL characters from the stored
                        // name, so the OSD and the status label end at the real text.
                        ChannelMessage = aInfo[Channel].CHNum + " - " + aInfo[Channel].CHName.Trim('\0');
                        InitWindow.StartForm.lbChannel.Content = ChannelMessage;
                        ShowOSD(ChannelMessage);
                        // Turning the timer off and on restarts its interval, so the OSD stays up
                        // for a full period after every switch, even during a fast series of
                        // switches.
                        OSDtimer.Enabled = false;
                        OSDtimer.Enabled = true;

                        // The last channel is remembered per device and tuner. Without the
                        // registry key, the tune still counts as a success.
                        RegistryKey regKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                        if (regKey != null)
                            regKey.SetValue(DeviceID.ToString() + AtunerID.ToString() + "ALastDChannel", ChannelNow);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged to the main panel and reported as false, so the up and
                // down searches move on to the next index.
                InitWindow.MainPanel.WriteErrorMessage("Switch channel error: " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// True when the channel was found by the scan and passes the favourite filter.
        /// </summary>
        public bool CheckChannelType(int index)
        {
            // A channel with IsLock false never passes, whatever the favourite settings are.
            if (!aInfo[index].IsLock)
                return false;
            // The net rule is that a favourite passes only while bCLFavorite is set, and any other
            // channel passes only while bCLNotFavorite is set. Example: BeFavorite true with
            // bCLFavorite false enters this block, and the inner test returns false. BeFavorite
            // false with bCLNotFavorite true also enters it, but the inner test fails, so the
            // channel passes.
            if (aInfo[index].BeFavorite == false || bCLFavorite == false)
            {
                if (aInfo[index].BeFavorite == true || bCLNotFavorite == false)
                    return false;
            }
            return true;
        }

        public void ChannelUp()
        {
            // Returns at once while recording or time shifting, when SwitchChannel would reject
            // every index anyway.
            if (isCaptureMode || isTSMode)
                return;
            if (aInfo.Length > 0 && ChannelNow != -1)
            {
                // Steps forward with wrap-around until SwitchChannel accepts an index. Example:
                // with 5 channels and ChannelNow 4, the first try is (4+1)%5 = 0. When no other
                // channel passes, the loop ends after trying oldChannel itself, which retunes the
                // current channel.
                int nextChannel = ChannelNow, oldChannel = ChannelNow;
                do
                {
                    nextChannel++;
                    nextChannel = nextChannel % aInfo.Length;
                }
                while (!SwitchChannel(nextChannel, false) && nextChannel != oldChannel);
            }
        }

        public void ChannelDown()
        {
            if (aInfo.Length > 0 && ChannelNow != -1)
            {
                // The same search runs backwards. Going below 0 wraps to the last index, so from 0
                // with 5 channels the first try is 4. A ChannelNow of -1 (no tuner input) skips
                // the search.
                int nextChannel = ChannelNow, oldChannel = ChannelNow;
                do
                {
                    nextChannel--;
                    if (nextChannel < 0)
                        nextChannel = aInfo.Length - 1;
                }
                while (!SwitchChannel(nextChannel, false) && nextChannel != oldChannel);
            }
        }

        /// <summary>
        /// Wheel notches move a pending offset (offect) from ChannelNow; tmWheel tunes it when
        /// the wheel has been idle for one tick.
        /// </summary>
        private void ATVForm_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (ChannelNow == -1 || aInfo.Length == 0 || isTSMode || isCaptureMode)
                return;
            // offect persists across notches until tmWheel acts on it, so several quick notches
            // add up. Each notch moves at least one index and keeps going past channels that
            // CheckChannelType rejects.
            int index = ChannelNow;
            do
            {
                offect += (e.Delta > 0) ? 1 : -1;
                // Past either end the target wraps. With 10 channels, ChannelNow 9 and offect
                // reaching 1, 9+1 exceeds 9, so offect becomes -9 and the target is 0. Below 0,
                // the target becomes the last index.
                if (index + offect > aInfo.Length - 1)
                    offect = -index;
                if (index + offect < 0)
                    offect = aInfo.Length - index - 1;
                // Coming back around to the current channel cancels the pending move and leaves
                // the OSD and the timer untouched. This also ends the loop when no other channel
                // passes the filter.
                if (index + offect == ChannelNow)
                {
                    offect = 0;
                    return;
                }
            } while (!CheckChannelType(index + offect));

            // Only the OSD shows the target here. The tune happens when tmWheel ticks, and
            // restarting the timer pushes that tick back after every notch.
            ShowOSD(aInfo[index + offect].CHNum + " - " + aInfo[index + offect].CHName);
            tmWheel.Enabled = false;
            tmWheel.Enabled = true;
        }

        public void SetChannelList()
        {
            // The scramble, TV, DiSEqC and frequency columns are collapsed to zero width, and the
            // favourite column is kept at 25.
            ChannelListWindow.gcScramble.Width = 0;
            ChannelListWindow.gcTV.Width = 0;
            ChannelListWindow.gcFavorite.Width = 25;
            ChannelListWindow.gcDiseqc.Width = 0;
            ChannelListWindow.gcFreq.Width = 0;

            // The list is rebuilt from scratch on each call. It holds only the channels
            // CheckChannelType passes, numbered from IndexNum + 1 so the first shows as 1.
            ChannelListWindow.lvChannel.Items.Clear();
            for (int i = 0; i < aInfo.Length; i++)
            {
                if (CheckChannelType(i))
                {
                    ChannelListWindow.lvChannel.Items.Add(new PanelForm.ChannelListData()
                    {
                        IndexNum = aInfo[i].IndexNum + 1,
                        BeFavorite = aInfo[i].BeFavorite,
                        CHName = aInfo[i].CHName,
                        Freq = aInfo[i].Frequency
                    });
                }
            }
        }

        public void ShowCHList()
        {
            // Nothing is shown in preview, recording or time-shift mode, or when the channel list
            // is empty.
            if (!isChannelPreviewMode && !isCaptureMode && !isTSMode && aInfo.Length > 0)
            {
                if (!InitWindow.MainPanel.isOEM)
                {
                    // The non-OEM popup is refilled around ChannelNow and pinned near the viewer's
                    // top left, 50 pixels down. Window pixels are divided by DPI to get the
                    // popup's units.
                    setCHList(ChannelNow);
                    CHListForm.Left = (Left + BorderWidth) / InitWindow.MainPanel.DPI;
                    CHListForm.Top = (Top + BorderWidth + 50) / InitWindow.MainPanel.DPI;
                    CHListForm.Visibility = Visibility.Visible;
                }
                else if (ChannelListWindow.Top < -500)
                {
                    // The OEM side list is placed only while it is parked off screen (Top below
                    // -500, as Ctrl+L's -3000 leaves it). It goes to the left of the viewer, or at
                    // the viewer's own Left when there is no room on that side, and takes the
                    // viewer's top and height.
                    double tempWidth = this.Left / InitWindow.MainPanel.DPI - (Convert.ToInt32(ChannelListWindow.Width));
                    if (tempWidth < 0)
                        tempWidth = this.Left;
                    ChannelListWindow.Left = tempWidth;
                    ChannelListWindow.Top = this.Top / InitWindow.MainPanel.DPI;
                    ChannelListWindow.Height = this.Height / InitWindow.MainPanel.DPI;
                    ChannelListWindow.Visibility = Visibility.Visible;
                }
                CHListTimer.Enabled = false;
                CHListTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Fills the 11 slots of the channel list popup, as DTVForm does, from the channels that
        /// CheckChannelType lets through: with more than 11 slot 6 holds index (or the next
        /// such channel) and the others its neighbours, wrapping at the ends; with fewer every
        /// channel has its own slot.
        /// </summary>
        public void setCHList(int index)
        {
            // Only list type -1 is filled here. Any other type, or an index outside aInfo, leaves
            // the popup as it is.
            if (ChannelListType != -1 || index < 0 || index >= aInfo.Length)
                return;
            // shown holds the aInfo indexes that pass CheckChannelType, in ascending order.
            int[] shown = Enumerable.Range(0, aInfo.Length).Where(CheckChannelType).ToArray();
            if (shown.Length > 11)
            {
                // at is the first shown position whose channel is index or later. When none is,
                // FindIndex gives -1 and Math.Max turns it into 0, wrapping to the first channel.
                int at = Math.Max(Array.FindIndex(shown, ch => ch >= index), 0);
                for (int slot = 0; slot < 11; slot++)
                {
                    // Slot 5 gets shown[at], slots 0 to 4 get the five channels before it, and
                    // slots 6 to 10 the five after. The double modulo keeps the position
                    // non-negative, because C# % keeps the sign: with 20 shown channels and at 0,
                    // slot 0 gives ((0+0-5)%20+20)%20 = 15.
                    int tCH = shown[((at + slot - 5) % shown.Length + shown.Length) % shown.Length];
                    CHListForm.CHListLabel[slot].Content = aInfo[tCH].CHNum + " " + aInfo[tCH].CHName;
                    CHListForm.CHListLabel[slot].Foreground = Brushes.Black;
                    CHListForm.lbIndex[slot] = tCH;
                }
                // The wheel flag is set only in this branch, and the selection is index itself.
                CHListForm.SelectedChannel = index;
                CHListForm.canWheel = true;
            }
            else
            {
                // With 11 or fewer channels no scrolling is allowed. Each channel takes a slot
                // from the top, the popup shrinks to 25 pixels per row, and lbIndex keeps the
                // channel's IndexNum.
                CHListForm.canWheel = false;
                for (int i = 0; i < shown.Length; i++)
                {
                    CHListForm.CHListLabel[i].Content = aInfo[shown[i]].CHNum + " " + aInfo[shown[i]].CHName;
                    CHListForm.CHListLabel[i].Foreground = Brushes.Black;
                    CHListForm.lbIndex[i] = aInfo[shown[i]].IndexNum;
                }
                CHListForm.Height = shown.Length * 25;
                CHListForm.SelectedChannel = ChannelNow;
            }
        }

        /// <summary>
        /// Writes the current channel's record back to the table of the input being watched.
        /// </summary>
        public void SaveSettingToFile()
        {
            try
            {
                // The table is Cable.ini in cable mode and Antenna.ini otherwise, under
                // SettingFolder\ChannelTable.
                string table = "\\ChannelTable\\" + (isCableMode ? "Cable" : "Antenna") + ".ini";
                // Only an existing table is updated, and only while a valid channel is tuned;
                // errors are logged, not thrown.
                if ((isAntennaMode || isCableMode) && File.Exists(InitWindow.SettingFolder + table) && ChannelNow >= 0 && ChannelNow < aInfo.Length)
                    ChannelConfig.setRecord(InitWindow.SettingFolder, table, false, aInfo[ChannelNow]);
            }
            catch (Exception e)
            {
                InitWindow.MainPanel.WriteErrorMessage("SaveSettingToFile error: " + e.Message);
            }
        }

        public void SaveAllSettingToFile()
        {
            try
            {
                // Writes every record in aInfo to the input's table; errors are logged.
                if (isAntennaMode || isCableMode)
                    ChannelConfig.setRecord(InitWindow.SettingFolder, "\\ChannelTable\\" + (isCableMode ? "Cable" : "Antenna") + ".ini", false, aInfo);
            }
            catch (Exception e)
            {
                InitWindow.MainPanel.WriteErrorMessage("SaveAllSettingToFile error: " + e.Message);
            }
        }
        #endregion

        #region Source
        /// <summary>
        /// Sets the mode flags, labels and title for the chosen input, applies the saved picture
        /// position of an external input and stores the input as LastSource (0 antenna, 1 cable,
        /// 2 composite, 3 S-Video, 4 YPbPr, 10 serial digital).
        /// </summary>
        public void UpdateSourceStatus(eSource SourceMode)
        {
            string portid = string.Empty;
            // When the device has more than one analog tuner, the source name gets a 1-based port
            // suffix: AtunerID 0 gives " #1".
            if (InitWindow.MainPanel.DevInformation[this.DeviceID].AnalogInfo.Count > 1)
                portid = " #" + (AtunerID + 1).ToString();

            // Exactly one flag ends up true for a listed source; a source outside these six clears
            // all of them.
            isAntennaMode = SourceMode == eSource.Antenna;
            isCableMode = SourceMode == eSource.Cable;
            isCompositeMode = SourceMode == eSource.Composite;
            isSVideoMode = SourceMode == eSource.S_Video;
            isYPbPrMode = SourceMode == eSource.YPBPR;
            isSerialDigitalMode = SourceMode == eSource.SerialDigital;
            bool tuner = isAntennaMode || isCableMode;

            string regName = string.Empty;
            // lastSource stays 0 for antenna. regName stays empty for both tuner inputs, so no
            // stored picture position is applied to them here.
            int lastSource = 0;
            switch (SourceMode)
            {
                case eSource.Antenna:
                    SourceString = Utility.GetLanuageString("Antenna", "Antenna");
                    break;
                case eSource.Cable:
                    SourceString = Utility.GetLanuageString("Cable", "Cable");
                    lastSource = 1;
                    break;
                case eSource.Composite:
                    SourceString = Utility.GetLanuageString("Composite", "Composite");
                    regName = "Composite";
                    lastSource = 2;
                    break;
                case eSource.S_Video:
                    SourceString = Utility.GetLanuageString("SVideo", "S-Video");
                    regName = "SVideo";
                    lastSource = 3;
                    break;
                case eSource.YPBPR:
                    SourceString = Utility.GetLanuageString("YPBPR", "YPbPr");
                    regName = "YPbPr";
                    lastSource = 4;
                    break;
                case eSource.SerialDigital:
                    SourceString = Utility.GetLanuageString("SerialDigital", "Serial Digital");
                    // Serial digital reads and applies the YPbPr position values.
                    regName = "YPbPr";
                    lastSource = 10;
                    break;
            }
            SourceString += portid;

            msiChannelPreview.Visible = tuner;
            msiChannelList.Visible = tuner;
            msiChannelListType.Visible = tuner;
            msiChannelUp.Visible = tuner;
            msiChannelDown.Visible = tuner;
            msiChannelRecall.Visible = tuner;
            msiAddtomyfavorite.Visible = tuner;
            msiTimeShifting.Visible = tuner;
            ControlForm.imTimeShifting.Visibility = tuner ? Visibility.Visible : Visibility.Hidden;
            ControlForm.imChannelPreview.Visibility = tuner ? Visibility.Visible : Visibility.Hidden;
            // Leaving the tuner sets ChannelNow to -1, which makes channel up, channel down and
            // the wheel do nothing until a tuner input tunes a channel again.
            if (!tuner)
            {
                ChannelNow = -1;
                ChannelMessage = string.Empty;
                InitWindow.StartForm.lbChannel.Content = string.Empty;
            }

            StatusMessage = SourceString + " - " + Utility.GetLanuageString("Live", "Live");
            InitWindow.StartForm.lbStatus.Content = StatusMessage;
            // The title keeps everything up to its last space and swaps the rest for the source:
            // "TV Antenna" becomes "TV Cable". A title without a space becomes the source name
            // alone, because LastIndexOf returns -1.
            this.Text = this.Text.Substring(0, this.Text.LastIndexOf(" ") + 1) + SourceString;

            RegistryKey rk = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            // The registry steps need both the key and an open device; missing position values
            // default to 0.
            if (rk != null && analogTV != null)
            {
                if (regName != string.Empty)
                {
                    int t1 = Convert.ToInt32(rk.GetValue(DeviceID.ToString() + AtunerID.ToString() + regName + "Top", 0));
                    int h1 = Convert.ToInt32(rk.GetValue(DeviceID.ToString() + AtunerID.ToString() + regName + "Height", 0));
                    int l1 = Convert.ToInt32(rk.GetValue(DeviceID.ToString() + AtunerID.ToString() + regName + "Left", 0));
                    int w1 = Convert.ToInt32(rk.GetValue(DeviceID.ToString() + AtunerID.ToString() + regName + "Width", 0));
                    analogTV.adjustVideoPos(t1, h1, l1, w1);
                }
                rk.SetValue("LastSource", lastSource);
            }
        }
        #endregion

        #region Window
        public void SetTopMost(bool isTop)
        {
            // Red menu text marks the on-top state on both menu items. The pin image on the size
            // bar follows, and a missing image is only logged.
            this.TopMost = isTop;
            this.msiTop.ForeColor = isTop ? System.Drawing.Color.Red : System.Drawing.Color.Black;
            this.msiTopmost.ForeColor = this.msiTop.ForeColor;
            try
            {
                Uri ri = new Uri(InitWindow.UIFolder + (isTop ? "\\TVR\\Top.png" : "\\TVR\\Down.png"), UriKind.Absolute);
                SizeForm.imTop.Source = new BitmapImage(ri);
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("SetTopMost image error: " + ex.Message);
            }
            RegistryKey r1 = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            // The choice is saved per device and tuner before InitWindow.MainPanel.CheckTopMost
            // runs.
            if (r1 != null)
                r1.SetValue(DeviceID.ToString() + AtunerID.ToString() + "AOnTop", isTop);
            InitWindow.MainPanel.CheckTopMost();
        }

        /// <summary>
        /// Shows a text overlay placed and sized relative to this window, as the other viewers do.
        /// </summary>
        public void ShowOSD(string text)
        {
            // Shown only while this window is visible, the main panel's OSD option is on and
            // ShowMessage is set; otherwise the call does nothing.
            if (this.Visible && InitWindow.MainPanel.ShowOSD && ShowMessage)
            {
                this.OSDForm.tbOSD.Text = string.Empty;
                // Font size, left and top are the window's height or width times OSDSize, OSDX or
                // OSDY, divided by VOLUME_INTERVAL, so the text scales with the window. A zero
                // height keeps the previous font size.
                if (this.Height > 0)
                    this.OSDForm.tbOSD.FontSize = this.Height * InitWindow.MainPanel.OSDSize / VOLUME_INTERVAL;
                this.OSDForm.tbOSD.Text = text;
                this.OSDForm.Left = (this.Left + this.BorderWidth + this.Width * InitWindow.MainPanel.OSDX / VOLUME_INTERVAL) / InitWindow.MainPanel.DPI;
                this.OSDForm.Top = (this.Top + this.BorderWidth + this.Height * InitWindow.MainPanel.OSDY / VOLUME_INTERVAL) / InitWindow.MainPanel.DPI;
                // The width runs from the OSD's left edge to the window's right edge, less the
                // border. A non-positive result falls back to the window width.
                double OSDWidth = (this.Width - BorderWidth + this.Left) / InitWindow.MainPanel.DPI - Convert.ToInt32(this.OSDForm.Left);
                this.OSDForm.Width = OSDWidth > 0 ? OSDWidth : this.Width;
                // The height is 1.3 times the font size, cut back so the overlay does not extend
                // below the window's bottom edge.
                this.OSDForm.Height = this.OSDForm.tbOSD.FontSize * 1.3;
                if (this.OSDForm.Height + this.OSDForm.Top - this.Top - this.Height > 0)
                    this.OSDForm.Height = (this.Top + this.Height) / InitWindow.MainPanel.DPI - this.OSDForm.Top;
                if (File.Exists(InitWindow.UIFolder + "\\TVR\\ControlBar.png"))
                    this.OSDForm.imBack.Source = new BitmapImage(new Uri(InitWindow.UIFolder + "\\TVR\\ControlBar.png", UriKind.Absolute));
                // This only enables OSDtimer. Callers that must restart a running timer, as
                // SwitchChannel does, toggle it themselves.
                OSDtimer.Enabled = true;
            }
        }

        public void SetFullScreen()
        {
            // In gadget mode, full screen just toggles between 240x180 and 360x270; any width
            // other than 240 goes to the small size.
            if (InitWindow.MainPanel.isGadgetMode)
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
                return;
            }
            if (this.WindowState == FormWindowState.Normal)
            {
                // Borders are hidden before maximizing, and the resize menu items and the panel
                // stay hidden while in full screen.
                this.HideBorders();
                this.WindowState = FormWindowState.Maximized;
                this.msiFullScreen.Text = Utility.GetLanuageString("NormalWindow", "Normal Window");
                this.msiSizableScreen.Visible = false;
                this.msiWindowScreen.Visible = false;
                this.ShowPanel = false;
            }
            else
            {
                // On leaving full screen, the start form's top-most flag is dropped and then
                // recalculated. Borders return only when the sizable mode item is marked red.
                InitWindow.StartForm.Topmost = false;
                InitWindow.MainPanel.CheckTopMost();
                this.WindowState = FormWindowState.Normal;
                this.msiFullScreen.Text = Utility.GetLanuageString("FullScreen", "Full Screen");
                this.msiSizableScreen.Visible = true;
                this.msiWindowScreen.Visible = true;
                if (this.msiSizableScreen.ForeColor == System.Drawing.Color.Red)
                    this.ShowBorders();
            }
        }

        /// <summary>
        /// Saves what ATVForm_Load reads back (per DeviceID + AtunerID, "A" values), stops time
        /// shifting, recording (a scheduled one is reported as ended), the stream, the marquee and
        /// the preview, then hands the focus on; the last viewer ends a hidden or no-panel program.
        /// </summary>
        private void TVForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // With no device there is nothing to save or stop.
            if (analogTV == null)
                return;
            string id = DeviceID.ToString() + AtunerID.ToString();
            RegistryKey myKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (myKey != null)
            {
                // Position and size are saved only for a normal, non-gadget window, and only for
                // values of at least 0 (left, top), 180 (width) or 140 (height). Mute is saved in
                // every case.
                if (!(WindowState == FormWindowState.Maximized || InitWindow.MainPanel.isGadgetMode))
                {
                    if (this.Left >= 0)
                        myKey.SetValue(id + "ALeft", this.Left);
                    if (this.Top >= 0)
                        myKey.SetValue(id + "ATop", this.Top);
                    if (this.Width >= 180)
                        myKey.SetValue(id + "AWidth", this.Width);
                    if (this.Height >= 140)
                        myKey.SetValue(id + "AHeight", this.Height);
                }
                myKey.SetValue(id + "AMute", isMuteMode);
            }

            // Only one of these runs, in this order of priority: time shifting stops; an active
            // schedule timer has its tick called directly so the scheduled recording ends; or a
            // manual recording stops via Recording(-1).
            if (isTSMode)
                StopTS(isSaveTSFile);
            else if (tmSchedule.Enabled)
                tmSchedule_Tick(null, null);
            else if (isCaptureMode)
                Recording(-1);
            stopStreamTV();
            StopMarquee();
            analogTV.stopPreview();
            // Clearing analogTV after the preview stops makes the handlers here that test it for
            // null ignore any later calls.
            analogTV = null;

            StatusMessage = string.Empty;
            InitWindow.StartForm.lbStatus.Content = StatusMessage;
            ChannelMessage = string.Empty;
            InitWindow.StartForm.lbChannel.Content = ChannelMessage;
            TimeMessage = string.Empty;
            InitWindow.StartForm.lbTime.Content = TimeMessage;

            // The focus IDs are cleared and the viewer count is lowered before GetFocus runs.
            InitWindow.MainPanel.FocusDeviceID = -1;
            InitWindow.MainPanel.FocusAtunerID = -1;
            InitWindow.MainPanel.ATVCount--;
            InitWindow.StartForm.imShow.Visibility = Visibility.Hidden;

            InitWindow.MainPanel.GetFocus();
            // The program exits when CheckFocus reports no viewer in focus and either the start
            // panel is hidden or game or no-panel mode is on.
            if (!InitWindow.MainPanel.CheckFocus() && (InitWindow.StartForm.Visibility == Visibility.Hidden || InitWindow.MainPanel.isGameMode || InitWindow.MainPanel.isNoPanelMode))
            {
                InitWindow.MainPanel.Close();
                System.Windows.Forms.Application.Exit();
            }
        }
        #endregion

        #region Teletext, close caption, denoise, SAP
        public bool SetTeletext()
        {
            // Asks for the opposite of the current teletext flag. Only a 0 result runs the status
            // update and returns true.
            if (analogTV != null && analogTV.setTeletextStatus(!isTeletextMode) == 0)
            {
                UpdateATVStatus(eATVStatus.Teletext);
                return true;
            }
            return false;
        }

        public bool SetCloseCaption()
        {
            if (analogTV != null && analogTV.setCloseCaptionStatus(!isCloseCaptionMode) == 0)
            {
                UpdateATVStatus(eATVStatus.CloseCaption);
                return true;
            }
            return false;
        }

        /// <summary>
        /// useDenoise above 0 turns noise reduction on, below 0 turns it off, and 0 toggles the
        /// setting the device reports.
        /// </summary>
        public bool SetDenoise(int useDenoise)
        {
            if (analogTV == null)
                return false;
            // The device's current settings are read first, so fields not set here keep their
            // values; the level and advanced mode always come from this form.
            TalviVel.GC.AnalogType.DenoiseParam param = new TalviVel.GC.AnalogType.DenoiseParam();
            analogTV.getDenoiseConf(param);
            param.denoiseLevel = this.DenoiseLevel;
            param.useAdvDenoise = this.UseAdvDenoise;
            // Example: SetDenoise(0) while the device reports denoise as on turns it off.
            if (useDenoise > 0)
                param.useDenoise = true;
            else if (useDenoise < 0)
                param.useDenoise = false;
            else
                param.useDenoise = !param.useDenoise;

            // On success, turning it on goes through UpdateATVStatus, and turning it off clears
            // isDenoiseMode and shows its own OSD. A failure shows an error and changes no flag.
            if (analogTV.setDenoiseConf(param) == 0)
            {
                if (param.useDenoise)
                {
                    UpdateATVStatus(eATVStatus.Denoise);
                }
                else
                {
                    isDenoiseMode = false;
                    ShowOSD(Utility.GetLanuageString("DeNoiseOff", "De-Noise Off"));
                }
                return true;
            }
            ShowOSD(Utility.GetLanuageString("SetDeNoiseFail", "Set De-Noise Fail"));
            return false;
        }

        /// <summary>
        /// Steps the current channel's TV sound mode: mono, stereo, dual A, dual B, then mono.
        /// </summary>
        public bool SetSap()
        {
            if (analogTV == null || ChannelNow < 0 || ChannelNow >= aInfo.Length)
                return false;
            // The two arrays are parallel: names[i] labels modes[i] for the OSD.
            TalviVel.GC.AnalogType.TVAudioMode[] modes = { TalviVel.GC.AnalogType.TVAudioMode.tvAudioMono, TalviVel.GC.AnalogType.TVAudioMode.tvAudioStereo, TalviVel.GC.AnalogType.TVAudioMode.tvAudioDualA, TalviVel.GC.AnalogType.TVAudioMode.tvAudioDualB };
            string[] names = { "Mono", "Stereo", "Dual A", "Dual B" };
            // A stored mode not in the list gives IndexOf -1, which steps to 0 (mono). From stereo
            // (1) the next mode is dual A (2), and dual B (3) wraps to mono.
            int i = Array.IndexOf(modes, (TalviVel.GC.AnalogType.TVAudioMode)aInfo[ChannelNow].AudioMode);
            i = (i + 1) % modes.Length;
            if (analogTV.setAudioMode(modes[i]) != 0)
            {
                ShowOSD(Utility.GetLanuageString("SetAudioError", "Set audio error"));
                return false;
            }
            // The channel's mode and its table are updated only after the device accepts the
            // change, so a failed step leaves both unchanged.
            aInfo[ChannelNow].AudioMode = (int)modes[i];
            ShowOSD(Utility.GetLanuageString("SAP", "SAP") + " - " + Utility.GetLanuageString(names[i], names[i]));
            SaveSettingToFile();
            return true;
        }
        #endregion

        #region Snapshot
        public bool SnapShot(int Count, int Interval)
        {
            // A call while a series is running stops it instead of starting a new one; the return
            // value is false in both cases.
            if (!SnapShot_timer.IsEnabled)
            {
                // A Count or Interval of 0 is replaced from the registry through SnapshotSettings
                // before the timer interval, in milliseconds, is set.
                SnapFolder = SnapshotSettings(ref Count, ref Interval);
                SnapShot_timer.Interval = new TimeSpan(0, 0, 0, 0, Interval);
                totalcount = Count;
                snapshotcount = 0;
                // The first picture is taken at once. The timer takes the rest, and DoSnapshot
                // stops it once totalcount is reached.
                DoSnapshot();
                if (Count > 1)
                    SnapShot_timer.IsEnabled = true;
            }
            else
            {
                SnapShot_timer.IsEnabled = false;
                ShowOSD(Utility.GetLanuageString("SnapshotStop", "Snapshot Stop"));
            }
            return false;
        }

        /// <summary>
        /// The snapshot settings that the viewers share: a Count or Interval of 0 takes the
        /// registry's (1 shot and 1000 ms without a key); the folder is "PicturePath", or My
        /// Pictures (written back) when that folder is not there.
        /// </summary>
        internal static string SnapshotSettings(ref int Count, ref int Interval)
        {
            // The key is opened writable so that a missing picture folder can be replaced in the
            // registry.
            RegistryKey regKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (Count == 0)
                Count = regKey != null ? Convert.ToInt16(regKey.GetValue("SnapShotCount", 1)) : 1;
            if (Interval == 0)
                Interval = regKey != null ? Convert.ToInt16(regKey.GetValue("SnapShotInterval", 1000)) : 1000;
            string SnapFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            if (regKey != null)
            {
                // A PicturePath that no longer exists reverts to My Pictures, and that path is
                // stored back so later calls use it.
                SnapFolder = regKey.GetValue("PicturePath", SnapFolder).ToString();
                if (!Directory.Exists(SnapFolder))
                {
                    SnapFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                    regKey.SetValue("PicturePath", SnapFolder);
                }
            }
            return SnapFolder;
        }

        void SnapShot_timer_Tick(object sender, EventArgs e)
        {
            DoSnapshot();
        }

        public void DoSnapshot()
        {
            // Skipped entirely when the main panel's snapshot option is off or the device is
            // closed.
            if (!InitWindow.MainPanel.isShowSnapshot || analogTV == null)
                return;
            // The name is yyyyMMdd_HHmmss in a fixed en-US culture plus the shot's sequence
            // number. When a .bmp of that name already exists, "_1" is appended.
            string SnapFile = DateTime.Now.ToString("yyyyMMdd_HHmmss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + "_" + snapshotcount.ToString();
            if (File.Exists(SnapFolder + "\\" + SnapFile + ".bmp"))
                SnapFile += "_1";
            // doSnapshot takes the name by ref, so the conversion at the end uses whatever name it
            // hands back. A nonzero result stops the series.
            int retval = analogTV.doSnapshot(SnapFolder + "\\", ref SnapFile, true);
            if (retval != 0)
            {
                ShowOSD(Utility.GetLanuageString("SnapshotFail", "Snapshot fail"));
                InitWindow.MainPanel.WriteErrorMessage("Snapshot fail : " + retval.ToString());
                SnapShot_timer.IsEnabled = false;
                return;
            }
            // The shutter sound is optional, and any playback error is caught and ignored.
            try
            {
                if (File.Exists(InitWindow.UIFolder + "\\snapshot.wav"))
                    new System.Media.SoundPlayer(InitWindow.UIFolder + "\\snapshot.wav").Play();
            }
            catch
            {
            }
            snapshotcount++;
            // Counting happens after a successful shot: with totalcount 5, the fifth shot disables
            // the timer and the OSD shows "5/5 Snapshot OK".
            if (snapshotcount >= totalcount)
                SnapShot_timer.IsEnabled = false;
            if (totalcount > 1)
                ShowOSD(snapshotcount.ToString() + "/" + totalcount.ToString() + " " + Utility.GetLanuageString("SnapshotOK", "Snapshot OK"));
            else
                ShowOSD(Utility.GetLanuageString("SnapshotOK", "Snapshot OK"));
            DTVForm.ConvertFormat(SnapFolder + "\\" + SnapFile);
        }
        #endregion

        #region Keys
        /// <summary>
        /// Lets another window pass its key-up events into this viewer's key handling.
        /// </summary>
        public void Key_Up(KeyEventArgs e)
        {
            TVForm_KeyUp(null, e);
        }

        /// <summary>
        /// Keyboard control, as in the other viewers: Ctrl+L/P/R/S/T, Alt+Enter, F5 snapshot,
        /// F6 SAP, F7 close caption, F8 mute, F9/F10 volume, F11 teletext, F12 ratio, digits
        /// pick a channel (1-based), arrows step volume and channel.
        /// </summary>
        private void TVForm_KeyUp(object sender, KeyEventArgs e)
        {
            if (!this.Visible || analogTV == null)
                return;
            // Ctrl combinations are handled here and always return, so a Ctrl+digit never reaches
            // the channel number entry below.
            if (e.Modifiers == Keys.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.L:
                        // Ctrl+L works only in OEM mode. It shows the side list and disables
                        // CHListTimer, or parks the list at Top -3000 when it is already shown.
                        if (InitWindow.MainPanel.isOEM)
                        {
                            if (ChannelListWindow.Top < -500)
                            {
                                ShowCHList();
                                CHListTimer.Enabled = false;
                            }
                            else
                                ChannelListWindow.Top = -3000;
                        }
                        break;
                    case Keys.P:
                        ChannelPreview();
                        break;
                    case Keys.R:
                        Recording(0);
                        break;
                    case Keys.S:
                        // SetTSStatus(false) runs only when TimeShiftingFunction returns true.
                        if (TimeShiftingFunction())
                            SetTSStatus(false);
                        break;
                    case Keys.T:
                        SetTopMost(!this.TopMost);
                        break;
                    case Keys.E:
                        setRedKey();
                        break;
                    case Keys.G:
                        setGreenKey();
                        break;
                    case Keys.Y:
                        setYellowKey();
                        break;
                    case Keys.B:
                        setBlueKey();
                        break;
                }
                return;
            }
            if (e.Modifiers == Keys.Alt)
            {
                if (e.KeyCode == Keys.Return)
                    SetFullScreen();
                return;
            }
            // KeyValue 96 to 105 are the keypad digits and 48 to 57 the top-row digits.
            // Subtracting the base gives 0 to 9, which is appended to pkeyChar as the next decimal
            // digit, so 1 then 2 gives 12.
            if (e.KeyValue >= 96 && e.KeyValue <= 105 || e.KeyValue >= 48 && e.KeyValue <= 57)
            {
                keyChar = pkeyChar * 10 + (e.KeyValue - (e.KeyValue >= 96 ? 96 : 48));
                pkeyChar = keyChar;
                ShowOSD(keyChar.ToString() + "...");
                // The switch happens at once when no further digit could still give a valid
                // number; otherwise tmSwitchChannel waits for the next digit.
                if ((keyChar * 10) > aInfo.Length)
                {
                    // Example with 25 channels: 3 gives 30 > 25, so index 2 tunes at once. 2 gives
                    // 20, so the timer waits for another digit. 2 then 9 gives 29, which is out of
                    // range, so nothing tunes and pkeyChar restarts at 0.
                    pkeyChar = 0;
                    if (keyChar > 0 && keyChar <= aInfo.Length)
                    {
                        tmSwitchChannel.Enabled = false;
                        // Typed numbers are 1-based and are forced past the favourite filter.
                        SwitchChannel(keyChar - 1, true);
                        keyChar = 0;
                    }
                }
                else
                    tmSwitchChannel.Enabled = true;
                return;
            }
            switch (e.KeyCode)
            {
                case Keys.F5:
                    SnapShot(0, 0);
                    break;
                case Keys.F6:
                    SetSap();
                    break;
                case Keys.F7:
                    SetCloseCaption();
                    break;
                case Keys.F8:
                    Mute(0);
                    break;
                case Keys.F9:
                case Keys.Left:
                    VolumeChange(false);
                    break;
                case Keys.F10:
                case Keys.Right:
                    VolumeChange(true);
                    break;
                case Keys.F11:
                    SetTeletext();
                    break;
                case Keys.F12:
                    SwitchRatio();
                    break;
                case Keys.Up:
                    ChannelUp();
                    break;
                case Keys.Down:
                    ChannelDown();
                    break;
                case Keys.Return:
                    // Enter commits a pending number at once instead of waiting for
                    // tmSwitchChannel, then clears it either way.
                    pkeyChar = 0;
                    if (keyChar > 0 && keyChar <= aInfo.Length)
                    {
                        tmSwitchChannel.Enabled = false;
                        SwitchChannel(keyChar - 1, true);
                    }
                    keyChar = 0;
                    break;
                case Keys.Back:
                    // Backspace recalls the channel that was active before the last switch.
                    if (LastChannel != -1)
                        SwitchChannel(LastChannel, false);
                    break;
                case Keys.Escape:
                    // Escape only leaves full screen; in a normal window it does nothing.
                    if (WindowState == FormWindowState.Maximized)
                        SetFullScreen();
                    break;
            }
        }
        #endregion
    }
}
