/*
 * Runs the video window's timers and its right-click menu. The timers advance an elapsed-time
 * counter shown as hh:mm:ss, move the control and EPG overlays off-screen, poll for EPG data,
 * apply wheel channel jumps and call Recording(false, -1) when free space on the video folder's
 * drive falls below 500 MB. The menu handlers drive volume, mute, screen mode, channel-list
 * filters, favorites, zoom and channel switching, and many of them share the cInfo channel array
 * and the ChannelNow index. Volume is held on the device on a logarithmic scale and shown as a
 * percentage, and state is saved through SaveSettingToFile and the registry. Each time the menu
 * opens, cmsMain_Opened rebuilds the channel submenu through SwitchChannelList and refreshes item
 * icons and the multi-view entry.
 */
using System;
using System.Windows.Forms;
using System.Media;
using System.Timers;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using Microsoft.Win32;
using ChannelConfig;
using TalviVel.GC;
using VelneBex.CTV;

namespace VelneBex
{
    public partial class CTVForm : Form
    {
        #region Control Timer
        /// <summary>
        /// Counts one per tick and formats the count as hours:minutes:seconds, so it reads as
        /// elapsed time only when the timer interval is one second. Example: capturetime 3725 gives
        /// s = 5, m = 3720 / 60 % 60 = 2 and h = 1, so "01:02:05". Hours are never wrapped, so that
        /// field grows past two digits after 99 hours.
        /// </summary>
        private void tmCaptureTime_Tick(object sender, EventArgs e)
        {
            capturetime++;
            int s = 0;
            int m = 0;
            int h = 0;
            s = capturetime % 60;
            m = (capturetime - s) / 60 % 60;
            h = (capturetime) / 3600;
            TimeMessage = String.Format("{0:00}:{1:00}:{2:00}", h, m, s);
            // The shared panel label shows only the focused tuner's time, so the forms of other
            // tuners keep counting without touching it.
            if (InitWindow.MainPanel.FocusDeviceID == DeviceID && InitWindow.MainPanel.FocusCtunerID == CtunerID)
            {
                InitWindow.StartForm.lbTime.Content = TimeMessage;
            }
        }

        private void tmHideCursor_Tick(object sender, EventArgs e)
        {
            isCursorShow = false;

        }
        /// <summary>
        /// The bounds test is inclusive on all four edges, and while the cursor stays inside the
        /// form nothing happens.
        /// </summary>
        private void tmCheckMouse_Tick(object sender, EventArgs e)
        {
            if (Cursor.Position.X >= this.Left && Cursor.Position.X <= this.Left + this.Width &&
                Cursor.Position.Y >= this.Top && Cursor.Position.Y <= this.Top + this.Height)
            {
            }
            else
            {
                // Setting Top to -1000 parks the overlay forms off-screen rather than closing
                // them, and disabling the timer ends the polling until something enables it again.
                ControlForm.Top = -1000;
                SizeForm.Top = -1000;
                tmCheckMouse.Enabled = false;
            }
        }
        /// <summary>
        /// Polls until GetCurrentEPG has filled EPGProgram[2], retrying on each tick while that
        /// slot is null. The timer then stops itself before calling ShowEPG, so the display happens
        /// once.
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
        /// <summary>
        /// One-shot handler: it moves the EPG overlay off-screen, clears its text and disables its
        /// own timer.
        /// </summary>
        private void tmHideEPG_Tick(object sender, EventArgs e)
        {
            EPGForm.Top = -1000;
            EPGForm.tbOSD.Text = string.Empty;
            tmHideEPG.Enabled = false;
        }
        /// <summary>
        /// The timer is turned off first so the switch happens once per firing. Whatever offset
        /// offect holds is applied relative to ChannelNow and then reset to zero; for example,
        /// ChannelNow 4 with offect -2 switches to 2.
        /// </summary>
        private void tmWheel_Tick(object sender, EventArgs e)
        {
            tmWheel.Enabled = false;
            SwitchChannel(ChannelNow + offect);
            offect = 0;
        }
        private void tmDiskFreeSpace_Tick(object sender, EventArgs e)
        {
            try
            {
                string directory = InitWindow.MainPanel.VideoFolder;
                ulong FreeBytesAvailable;
                ulong TotalNumberOfBytes;
                ulong TotalNumberOfFreeBytes;
                // Queries the drive that holds VideoFolder. A false return becomes a
                // Win32Exception, whose parameterless constructor picks up the last Win32 error,
                // so the failure reaches the catch below and is logged like any other.
                bool retval = TalviVelUtility.Utility.GetDiskFreeSpaceEx(directory, out FreeBytesAvailable, out TotalNumberOfBytes, out TotalNumberOfFreeBytes);
                if (retval == false)
                {
                    System.ComponentModel.Win32Exception e2 = new System.ComponentModel.Win32Exception();
                    throw e2;
                }
                Int64 FBA, TB, TNFB;
                // Uses the total free bytes on the volume rather than the caller-available figure,
                // then divides down so that FBA is in KB and TB is in MB.
                FBA = (Int64)TotalNumberOfFreeBytes;
                FBA /= 1024;         //  K
                TB = FBA / 1024;     //  M
                TNFB = TB / 1024;    //  G
                // Below 500 MB free, Recording(false, -1) is called on every tick for as long as
                // the condition holds. Example: 400,000,000 free bytes is 390,625 KB, which
                // becomes 381 MB with integer division, so it triggers.
                if (TB < 500)
                {
                    Recording(false, -1);
                }
            }
            catch (System.Exception err)
            {
                InitWindow.MainPanel.WriteErrorMessage("FileSizeLimit error: " + err.Message);
            }
        }

        #endregion
        #region MouseRight-Menu
        /// <summary>
        /// Reads the device volume, converts it to a percentage from 0 to 100, steps it by 5,
        /// clamps it and converts it back. Any mute is lifted first: Mute(0) toggles, and it is
        /// called only while isMuteMode is set.
        /// </summary>
        public void VolumeChange(bool increase)
        {
            if (isMuteMode)
            {
                Mute(0);
            }

            int vol = 0;

            CTV.getVolume(ref vol);
            if (increase)
            {
                // The device value maps to a percentage as 10^(2 * (vol + 4000) / 4000). So 0 is
                // 100%, -2000 is 10% and -4000 is 1%, while -10000 gives 0.001, which
                // Convert.ToInt16 rounds to 0. Any value below about -4600 therefore reads as 0%.
                vol = System.Convert.ToInt16(Math.Pow(10.0, ((vol + 4000) / 4000.0) * 2));
                vol += 5;
                if (vol > 100)
                {
                    vol = 100;
                }
            }
            else
            {
                vol = System.Convert.ToInt16(Math.Pow(10.0, ((vol + 4000) / 4000.0) * 2));
                vol -= 5;
                if (vol < 0)
                {
                    vol = 0;
                }
            }
            // 0% is stored as -10000 rather than through the log, which has no value for zero, and
            // every other percentage maps back into -4000..0. Example: 15% gives log10(15) =
            // 1.176, then 1.176 / 2 * 4000 - 4000 = -1648.
            if (vol == 0)
            {
                vol = -10000;
            }
            else
            {
                vol = System.Convert.ToInt32((((Math.Log10((double)vol)) / 2.0) * 4000) - 4000);
            }
            CTV.setVolume(vol);

            // In TS mode the same value is also sent to the TS volume.
            if (isTSMode)
            {
                CTV.setTSVolume(vol);
            }

            InitWindow.StartForm.sliVolume.Value = vol;
            // When ChannelNow is a valid index, the new level is written to every channel entry
            // and not only the current one, so all channels share one saved volume.
            if (ChannelNow < cInfo.Length && ChannelNow >= 0)
            {
                cInfo[ChannelNow].volume = vol;

                for (int i = 0; i < cInfo.Length; i++)
                {
                    cInfo[i].volume = vol;
                }
            }
            // Converts back to a percentage only for the on-screen text; the device keeps the
            // log-scale value.
            vol = System.Convert.ToInt16(Math.Pow(10.0, ((vol + 4000) / 4000.0) * 2));
            ShowOSD(string.Concat(vol.ToString(), "%"));
            SaveSettingToFile();
        }
        /// <summary>
        /// bMute 0 toggles the device's current mute state, a positive value forces mute and a
        /// negative one forces unmute, and the return value is the resulting mute state. In TS mode
        /// the whole call goes to SetTSMute, and none of the icons, the menu item or the registry
        /// below are touched.
        /// </summary>
        public Boolean Mute(int bMute)
        {
            if (isTSMode)
            {
                return SetTSMute(bMute);
            }
            Boolean bM = false;
            if (bMute == 0)
            {
                CTV.getMute(ref bM);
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
            // Both branches update the same set of views together: the control form's audio icon
            // and isMute, the start panel's audio button, the menu item and the OSD, and then they
            // save the state.
            if (!bM)
            {
                CTV.setMute(false);
                isMuteMode = false;
                Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Audio.png");
                System.Windows.Media.ImageSource imgSource = new System.Windows.Media.Imaging.BitmapImage(uri);
                ControlForm.imAudio.Source = imgSource;
                ControlForm.imAudio.ToolTip = TalviVelUtility.Utility.GetLanuageString("Mute", "Mute");
                ControlForm.isMute = false;
                uri = new Uri(InitWindow.UIFolder + @"\buttons\Audio.png");
                imgSource = new System.Windows.Media.Imaging.BitmapImage(uri);
                InitWindow.StartForm.wpfAudio.imBack.Source = imgSource;
                InitWindow.StartForm.wpfAudio.isMute = false;
                msiMute.Image = Image.FromFile(InitWindow.UIFolder + @"\TVR\Audio.png");
                msiMute.Text = TalviVelUtility.Utility.GetLanuageString("Mute", "Mute");
                ShowOSD(TalviVelUtility.Utility.GetLanuageString("Mute", "Mute"));
                try
                {
                    // The mute state is stored per tuner under a value named DeviceID + CtunerID +
                    // "DMute", which TVForm_Load reads back. Registry failures are logged and do not undo the mute change.
                    RegistryKey regkey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (regkey != null)
                    {
                        regkey.SetValue(DeviceID.ToString() + CtunerID.ToString() + "DMute", false);
                    }
                }
                catch (System.Exception err)
                {
                    InitWindow.MainPanel.WriteErrorMessage("SetMute error: " + err.Message);
                }
                return false;
            }
            else
            {
                CTV.setMute(true);
                isMuteMode = true;
                Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Mute.png");
                System.Windows.Media.ImageSource imgSource = new System.Windows.Media.Imaging.BitmapImage(uri);
                ControlForm.imAudio.Source = imgSource;
                ControlForm.imAudio.ToolTip = TalviVelUtility.Utility.GetLanuageString("Mute", "Mute");
                ControlForm.isMute = true;
                uri = new Uri(InitWindow.UIFolder + @"\buttons\Mute.png");
                imgSource = new System.Windows.Media.Imaging.BitmapImage(uri);
                InitWindow.StartForm.wpfAudio.imBack.Source = imgSource;
                InitWindow.StartForm.wpfAudio.isMute = true;
                msiMute.Image = Image.FromFile(InitWindow.UIFolder + @"\TVR\Mute.png");
                msiMute.Text = TalviVelUtility.Utility.GetLanuageString("Mute", "Mute");
                ShowOSD(TalviVelUtility.Utility.GetLanuageString("Mute", "Mute"));
                try
                {
                    // Writes the same per-tuner value as the unmute branch, set here to true.
                    RegistryKey regkey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (regkey != null)
                    {
                        regkey.SetValue(DeviceID.ToString() + CtunerID.ToString() + "DMute", true);
                    }
                }
                catch (System.Exception err)
                {
                    InitWindow.MainPanel.WriteErrorMessage("SetMute error: " + err.Message);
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
            Mute(0);
        }
        private void msiFullScreen_Click(object sender, EventArgs e)
        {
            SetFullScreen();
        }
        /// <summary>
        /// The three screen-mode items act as a group: the red one marks the current mode and the
        /// other two are reset to black.
        /// </summary>
        private void msiSizableScreen_Click(object sender, EventArgs e)
        {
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
            // Toggles against the form's current TopMost value, so repeated clicks alternate.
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
        /// Runs on every menu opening. It rebuilds the channel submenu first, then sets icons and
        /// text to match the current teletext, subtitle, topmost and panel state. Any exception is
        /// logged, and the updates after the failing step are skipped.
        /// </summary>
        private void cmsMain_Opened(object sender, EventArgs e)
        {
            this.SwitchChannelList();
            try
            {
                if (isTeletextMode)
                {
                    msiTeletext.Image = Image.FromFile(InitWindow.UIFolder + @"\TVR\Teletext_ON.png");
                }
                else
                {
                    msiTeletext.Image = Image.FromFile(InitWindow.UIFolder + @"\TVR\Teletext.png");
                }
                if (isSubtitleMode)
                {
                    msiSubtitle.Image = Image.FromFile(InitWindow.UIFolder + @"\TVR\Subtitle_ON.png");
                }
                else
                {
                    msiSubtitle.Image = Image.FromFile(InitWindow.UIFolder + @"\TVR\Subtitle.png");
                }
                if (TopMost)
                {
                    msiTop.Image = Image.FromFile(InitWindow.UIFolder + @"\TVR\Top.png");
                }
                else
                {
                    msiTop.Image = Image.FromFile(InitWindow.UIFolder + @"\TVR\Down.png");
                }
                if (InitWindow.StartForm.IsVisible)
                {
                    msiHidePanel.Text = TalviVelUtility.Utility.GetLanuageString("HidePanel", "Hide Panel");
                }
                else
                {
                    msiHidePanel.Text = TalviVelUtility.Utility.GetLanuageString("ShowPanel", "Show Panel");
                }
                // Outside multi-view, collects into mvChannel the other channels that share the
                // current channel's frequency and have a nonzero VideoPID, in cInfo order,
                // stopping once MVCount are found. Example: with MVCount 3 and five such channels,
                // the first three indexes are kept. The limit is checked after adding, so one
                // channel is kept even when MVCount is 0 or less.
                if (!isMultiViewMode)
                {
                    mvChannel.Clear();
                    chCount = 0;
                    for (int i = 0; i < cInfo.Length; i++)
                    {
                        if (cInfo[i].Frequency == cInfo[ChannelNow].Frequency && i != ChannelNow && cInfo[i].VideoPID != 0)
                        {
                            chCount++;
                            mvChannel.Add(i);
                            if (chCount >= InitWindow.MainPanel.MVCount)
                            {
                                break;
                            }
                        }
                    }
                    // This overrides any msiStartMV visibility that SwitchChannelList set, so the
                    // final state depends only on the collected count.
                    if (chCount > 0)
                    {
                        msiStartMV.Visible = true;
                    }
                    else
                    {
                        msiStartMV.Visible = false;
                    }
                    if (InitWindow.MainPanel.isOEM)
                    {
                        msiStream.Visible = false;
                    }
                }
            }
            catch (System.Exception err)
            {
                InitWindow.MainPanel.WriteErrorMessage("DVBC cmsMain_Opened error: " + err.Message);
            }
        }
        /// <summary>
        /// Shared Click handler for every channel submenu item. Tag holds the cInfo index set in
        /// SwitchChannelList and is unboxed here as an int.
        /// </summary>
        private void TVForm_Click(object sender, EventArgs e)
        {
            SwitchChannel((int)((ToolStripMenuItem)sender).Tag);
        }
        /// <summary>
        /// Red marks the panel as hidden, while cmsMain_Opened reads IsVisible separately to choose
        /// the item's Hide or Show text.
        /// </summary>
        private void msiHidePanel_Click(object sender, EventArgs e)
        {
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
        /// <summary>
        /// A LastChannel of -1 means there is no previous channel, and the click then does nothing.
        /// </summary>
        private void msiChannelRecall_Click(object sender, EventArgs e)
        {
            if (LastChannel != -1)
            {
                SwitchChannel(LastChannel);
            }
        }
        private void msiExit_Click(object sender, EventArgs e)
        {
            InitWindow.MainPanel.Close_CTV(DeviceID, CtunerID);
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
        /// Each filter item sets a ChannelListType code and the six bCL include flags, marks itself
        /// red and calls SetChannelList. The codes are: -1 leaves all flags on, 0 clears
        /// bCLNotFavorite, 1 clears bCLRadio, 2 clears bCLTV, 3 clears bCLScramble, and 4 clears
        /// both bCLScramble and bCLRadio.
        /// </summary>
        private void msiNormal_Click(object sender, EventArgs e)
        {
            msiNormal.ForeColor = System.Drawing.Color.Red;
            msiMyFavorite.ForeColor = System.Drawing.Color.Black;
            msiVideo.ForeColor = System.Drawing.Color.Black;
            msiRadio.ForeColor = System.Drawing.Color.Black;
            msiNotScramble.ForeColor = System.Drawing.Color.Black;
            msiNotScrambleVideo.ForeColor = System.Drawing.Color.Black;

            this.ChannelListType = -1;
            this.bCLScramble = true;
            this.bCLNotScramble = true;
            this.bCLTV = true;
            this.bCLRadio = true;
            this.bCLFavorite = true;
            this.bCLNotFavorite = true;

            SetChannelList();
        }
        private void msiMyFavorite_Click(object sender, EventArgs e)
        {
            msiNormal.ForeColor = System.Drawing.Color.Black;
            msiMyFavorite.ForeColor = System.Drawing.Color.Red;
            msiVideo.ForeColor = System.Drawing.Color.Black;
            msiRadio.ForeColor = System.Drawing.Color.Black;
            msiNotScramble.ForeColor = System.Drawing.Color.Black;
            msiNotScrambleVideo.ForeColor = System.Drawing.Color.Black;

            this.ChannelListType = 0;
            this.bCLScramble = true;
            this.bCLNotScramble = true;
            this.bCLTV = true;
            this.bCLRadio = true;
            this.bCLFavorite = true;
            this.bCLNotFavorite = false;

            SetChannelList();
        }
        private void msiVideo_Click(object sender, EventArgs e)
        {
            msiNormal.ForeColor = System.Drawing.Color.Black;
            msiMyFavorite.ForeColor = System.Drawing.Color.Black;
            msiVideo.ForeColor = System.Drawing.Color.Red;
            msiRadio.ForeColor = System.Drawing.Color.Black;
            msiNotScramble.ForeColor = System.Drawing.Color.Black;
            msiNotScrambleVideo.ForeColor = System.Drawing.Color.Black;

            this.ChannelListType = 1;
            this.bCLScramble = true;
            this.bCLNotScramble = true;
            this.bCLTV = true;
            this.bCLRadio = false;
            this.bCLFavorite = true;
            this.bCLNotFavorite = true;

            SetChannelList();
        }
        private void msiRadio_Click(object sender, EventArgs e)
        {
            msiNormal.ForeColor = System.Drawing.Color.Black;
            msiMyFavorite.ForeColor = System.Drawing.Color.Black;
            msiVideo.ForeColor = System.Drawing.Color.Black;
            msiRadio.ForeColor = System.Drawing.Color.Red;
            msiNotScramble.ForeColor = System.Drawing.Color.Black;
            msiNotScrambleVideo.ForeColor = System.Drawing.Color.Black;

            this.ChannelListType = 2;
            this.bCLScramble = true;
            this.bCLNotScramble = true;
            this.bCLTV = false;
            this.bCLRadio = true;
            this.bCLFavorite = true;
            this.bCLNotFavorite = true;
            SetChannelList();
        }
        private void msiNotScramble_Click(object sender, EventArgs e)
        {
            msiNormal.ForeColor = System.Drawing.Color.Black;
            msiMyFavorite.ForeColor = System.Drawing.Color.Black;
            msiVideo.ForeColor = System.Drawing.Color.Black;
            msiRadio.ForeColor = System.Drawing.Color.Black;
            msiNotScramble.ForeColor = System.Drawing.Color.Red;
            msiNotScrambleVideo.ForeColor = System.Drawing.Color.Black;

            this.ChannelListType = 3;
            this.bCLScramble = false;
            this.bCLNotScramble = true;
            this.bCLTV = true;
            this.bCLRadio = true;
            this.bCLFavorite = true;
            this.bCLNotFavorite = true;
            SetChannelList();
        }
        private void msiNotScrambleVideo_Click(object sender, EventArgs e)
        {
            msiNormal.ForeColor = System.Drawing.Color.Black;
            msiMyFavorite.ForeColor = System.Drawing.Color.Black;
            msiVideo.ForeColor = System.Drawing.Color.Black;
            msiRadio.ForeColor = System.Drawing.Color.Black;
            msiNotScramble.ForeColor = System.Drawing.Color.Black;
            msiNotScrambleVideo.ForeColor = System.Drawing.Color.Red;

            this.ChannelListType = 4;
            this.bCLScramble = false;
            this.bCLNotScramble = true;
            this.bCLTV = true;
            this.bCLRadio = false;
            this.bCLFavorite = true;
            this.bCLNotFavorite = true;
            SetChannelList();
        }

        /// <summary>
        /// Toggles the current channel's favorite flag, reports the new state on the OSD, saves and
        /// rebuilds the list. Exceptions, such as one from a ChannelNow that does not index cInfo,
        /// are logged.
        /// </summary>
        private void msiAddtomyfavorite_Click(object sender, EventArgs e)
        {
            try
            {
                cInfo[ChannelNow].BeFavorite = !cInfo[ChannelNow].BeFavorite;
                if (cInfo[ChannelNow].BeFavorite)
                {
                    ShowOSD(TalviVelUtility.Utility.GetLanuageString("AddToFavorite", "Add To Favorite"));
                }
                else
                {
                    ShowOSD(TalviVelUtility.Utility.GetLanuageString("RemoveFromFavorite", "Remove From Favorite"));
                }
                SaveSettingToFile();
                SetChannelList();
            }
            catch (System.Exception err)
            {
                InitWindow.MainPanel.WriteErrorMessage("DVBC msiAddtomyfavorite_Click error: " + err.Message);
            }
        }
        /// <summary>
        /// The zoom items set iZoom to a value from 1 to 4 and call TVForm_SizeChanged directly
        /// with a null sender and null args, so that handler must not depend on either argument.
        /// </summary>
        private void msiOriginalZoom_Click(object sender, EventArgs e)
        {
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
        #region Public Function
        /// <summary>
        /// Rebuilds the channel submenu from scratch. Entries that pass CheckChannelType fill slots
        /// 0..j-1 in cInfo order, each tagged with its cInfo index and wired to TVForm_Click. With
        /// an empty cInfo the submenu is hidden.
        /// </summary>
        private void SwitchChannelList()
        {
            if ((int)cInfo.Length > 0)
            {
                msiChannelList.Visible = true;

                if (msiChannel == null)
                {
                    // A fresh array is allocated in both branches, so every slot starts null and
                    // each pass creates new items, each with one Click handler.
                    msiChannel = new ToolStripMenuItem[cInfo.Length];
                }
                else
                {
                    msiChannel = new ToolStripMenuItem[cInfo.Length];
                }
                msiChannelList.DropDownItems.Clear();
                int j = 0;
                for (int i = 0; i < (int)cInfo.Length; i++)
                {
                    if (CheckChannelType(i))
                    {
                        if (msiChannel[j] == null)
                        {
                            msiChannel[j] = new ToolStripMenuItem();
                            msiChannel[j].Click += new System.EventHandler(this.TVForm_Click);
                        }
                        msiChannel[j].Text = cInfo[i].CHNum.ToString() + " " + cInfo[i].CHName;
                        msiChannel[j].Tag = i;

                        if (InitWindow.MainPanel.isOEM)
                        {
                            msiChannel[j].BackColor = InitWindow.MainPanel.PopupMenuBackColor;
                            msiChannel[j].ForeColor = System.Drawing.Color.Black;
                        }

                        // The current channel is drawn in red, and any channel sharing its
                        // frequency makes the multi-view item visible unless multi-view is already
                        // running. On OEM this red replaces the black set just above.
                        if (ChannelNow >= 0)
                        {
                            if (cInfo[i].Frequency == cInfo[ChannelNow].Frequency)
                            {
                                if (i == ChannelNow)
                                {
                                    msiChannel[j].ForeColor = System.Drawing.Color.Red;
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

                // The remaining slots get hidden placeholder items, so the array holds no null
                // entries when it is passed to AddRange. Example: 10 channels with 6 passing the
                // filter give 6 visible items and 4 hidden ones.
                for (int i = j; i < cInfo.Length; i++)
                {
                    if (msiChannel[i] == null)
                    {
                        msiChannel[i] = new ToolStripMenuItem();
                        msiChannel[i].Visible = false;
                    }
                }
                msiChannelList.DropDownItems.AddRange(msiChannel);
            }
            else
            {
                msiChannelList.Visible = false;
            }
        }
        #endregion
    }
}
