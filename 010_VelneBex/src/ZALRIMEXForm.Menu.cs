/*
 * Handles the TV window's context menu and the volume and mute controls. VolumeChange and Mute
 * convert between the device's volume value and a 0–100 percent scale, push the result to the
 * tuner object `atsctv`, and mirror the state onto the WPF control panel, the start form and the
 * WinForms menu items. The channel-filter handlers set `ChannelListType` and the `bCL*` flags,
 * then call `SetChannelList`. `cmsMain_Opened` rebuilds the channel submenu through
 * `SwitchChannelList` on every opening, so the submenu reflects the current `tInfo`, filter and
 * channel. Settings changed here are saved through `SaveSettingToFile` or the current-user
 * registry key `InitWindow.RegKey`.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Windows.Interop;
using ChannelConfig;
using System.Windows.Threading;
using System.Windows;

namespace VelneBex
{
    public partial class ZALRIMEXForm : Form
    {
        /// <summary>
        /// Steps the volume by 5 percent up or down. The device value is a log scale in which 0
        /// means 100% and -4000 means 1%. Example: -1204 gives 10^((2796/4000)*2) ≈ 25%. Raising it
        /// gives 30%, which converts back to log10(30)/2*4000-4000 ≈ -1046. After the change, the
        /// value is sent to the device, the slider, every channel entry and the OSD, and then
        /// saved.
        /// </summary>
        public void VolumeChange(bool increase)
        {
            // Mute(0) flips the mute flag read back from the device. When that flag agrees with
            // isMuteMode, this unmutes before the level changes. In TS mode the call goes to
            // SetTSMute instead.
            if (isMuteMode)
            {
                Mute(0);
            }

            int nVolume = 0;
            atsctv.getVolume(ref nVolume);

            if (increase)
            {
                // Converts the device value to a percent, rounded to the nearest integer. For
                // example, 0 becomes 10^2 = 100, and the silent value -10000 becomes 10^-3, which
                // rounds to 0.
                nVolume = Convert.ToInt16(Math.Pow(10.0, ((nVolume + 4000) / 4000.0) * 2.0));
                nVolume += 5;
                // Clamps the result to 100, so repeated presses at full volume stay at 100% rather
                // than overflowing the scale.
                if (nVolume > 100)
                {
                    nVolume = 100;
                }
            }
            else
            {
                nVolume = Convert.ToInt16(Math.Pow(10.0, ((nVolume + 4000) / 4000.0) * 2.0));
                nVolume -= 5;
                // Clamps the result to 0, which the branch below maps to the silent value -10000.
                if (nVolume < 0)
                {
                    nVolume = 0;
                }
            }

            // Log10 of 0 is undefined, so 0% gets the fixed value -10000 instead of the formula.
            // Every other percent from 1 to 100 lands between -4000 and 0. For example, 5% gives
            // log10(5)/2*4000-4000 ≈ -2602.
            if (nVolume == 0)
            {
                nVolume = -10000;
            }
            else
            {
                nVolume = Convert.ToInt32(((Math.Log10(nVolume) / 2.0) * 4000.0) - 4000.0);
            }

            atsctv.setVolume(nVolume);

            // In TS mode the same value also goes to the TS audio path, so both outputs stay at
            // the same level.
            if (isTSMode)
            {
                atsctv.setTSVolume(nVolume);
            }

            InitWindow.StartForm.sliVolume.Value = nVolume;

            // The level is shared by all channels. It is copied into every tInfo entry, but only
            // when ChannelNow is a valid index, so with no current channel the per-channel values
            // are left unchanged.
            if (ChannelNow < tInfo.Length && ChannelNow >= 0)
            {
                tInfo[ChannelNow].volume = nVolume;
                for (int i = 0; i < tInfo.Length; i++)
                {
                    tInfo[i].volume = nVolume;
                }
            }

            // Converts the stored value back to a percent for display. Because -10000 comes back
            // as 0.001, rounded to 0, the OSD shows "0%" for silence.
            nVolume = Convert.ToInt16(Math.Pow(10.0, ((nVolume + 4000) / 4000.0) * 2.0));
            ShowOSD(nVolume.ToString() + "%");

            SaveSettingToFile();
        }

        /// <summary>
        /// Sets the mute state. A bMute of 0 toggles the device's current flag, a positive value
        /// mutes, and a negative value unmutes. The method returns true when the result is muted
        /// and false when it is unmuted. In TS mode the whole call is handed to SetTSMute and its
        /// result is returned.
        /// </summary>
        public Boolean Mute(int bMute)
        {
            if (isTSMode)
            {
                return SetTSMute(bMute);
            }

            bool mute = false;
            if (bMute == 0)
            {
                atsctv.getMute(ref mute);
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

            // The unmute branch updates three surfaces: the control form icon, the start form's
            // audio button and the context menu item. Each is updated in both branches, so they
            // stay in step with isMuteMode.
            if (mute == false)
            {
                atsctv.setMute(false);
                isMuteMode = false;
                Uri uriAudio = new Uri(InitWindow.UIFolder + "\\TVR\\Audio.png", UriKind.Absolute);
                System.Windows.Media.ImageSource imgAudio = new System.Windows.Media.Imaging.BitmapImage(uriAudio);
                ControlForm.imAudio.Source = imgAudio; //UnMute Icon
                ControlForm.imAudio.ToolTip = TalviVelUtility.Utility.GetLanuageString("Mute", "Mute");
                ControlForm.isMute = false;

                uriAudio = new Uri(InitWindow.UIFolder + "\\buttons\\Audio.png", UriKind.Absolute);
                imgAudio = new System.Windows.Media.Imaging.BitmapImage(uriAudio);
                InitWindow.StartForm.wpfAudio.imBack.Source = imgAudio;
                InitWindow.StartForm.wpfAudio.isMute = false;

                msiMute.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\Audio.png");
                msiMute.Text = TalviVelUtility.Utility.GetLanuageString("Mute", "Mute");
                ShowOSD(TalviVelUtility.Utility.GetLanuageString("Mute", "Mute"));

                // The state is stored per tuner, under a value named from DeviceID, TtunerID and
                // "TMute". A missing key skips the write. Registry errors are logged and do not
                // stop the UI update, so the screen can show a state that was not saved.
                try
                {
                    RegistryKey UKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (UKey != null)
                    {
                        UKey.SetValue(DeviceID.ToString() + TtunerID.ToString() + "TMute", false);
                    }
                }
                catch (Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("SetMute error: " + ex.Message);
                }

                return false;
            }
            else
            {
                // The mute branch mirrors the unmute branch exactly, with Mute.png icons and true
                // flags.
                atsctv.setMute(true);
                isMuteMode = true;
                Uri uriAudio = new Uri(InitWindow.UIFolder + "\\TVR\\Mute.png", UriKind.Absolute);
                System.Windows.Media.ImageSource imgAudio = new System.Windows.Media.Imaging.BitmapImage(uriAudio);
                ControlForm.imAudio.Source = imgAudio;
                ControlForm.imAudio.ToolTip = TalviVelUtility.Utility.GetLanuageString("Mute", "Mute");
                ControlForm.isMute = true;

                uriAudio = new Uri(InitWindow.UIFolder + "\\buttons\\Mute.png", UriKind.Absolute);
                imgAudio = new System.Windows.Media.Imaging.BitmapImage(uriAudio);
                InitWindow.StartForm.wpfAudio.imBack.Source = imgAudio;
                InitWindow.StartForm.wpfAudio.isMute = true;

                msiMute.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\Mute.png");
                msiMute.Text = TalviVelUtility.Utility.GetLanuageString("Mute", "Mute");
                ShowOSD(TalviVelUtility.Utility.GetLanuageString("Mute", "Mute"));

                try
                {
                    RegistryKey UKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (UKey != null)
                    {
                        UKey.SetValue(DeviceID.ToString() + TtunerID.ToString() + "TMute", true);
                    }
                }
                catch (Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("SetMute error: " + ex.Message);
                }
            }

            return true;
        }

        /// <summary>
        /// Volume up button click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void msiVolumeUp_Click(object sender, EventArgs e)
        {
            VolumeChange(true);
        }

        /// <summary>
        /// Volume down button click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void msiVolumeDown_Click(object sender, EventArgs e)
        {
            VolumeChange(false);
        }

        /// <summary>
        /// Mute button click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void msiMute_Click(object sender, EventArgs e)
        {
            Mute(0);
        }

        /// <summary>
        /// FullScreen button click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void msiFullScreen_Click(object sender, EventArgs e)
        {
            SetFullScreen();
        }

        /// <summary>
        /// SizableScreen button click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void msiSizableScreen_Click(object sender, EventArgs e)
        {
            ShowBorders();

            // Red marks the active screen mode. Exactly one of the three mode items is red after
            // this handler.
            msiFullScreen.ForeColor = Color.Black;
            msiSizableScreen.ForeColor = Color.Red;
            msiWindowScreen.ForeColor = Color.Black;
        }

        /// <summary>
        /// WindowScreen button click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void msiWindowScreen_Click(object sender, EventArgs e)
        {
            HideBorders();

            msiFullScreen.ForeColor = Color.Black;
            msiSizableScreen.ForeColor = Color.Black;
            msiWindowScreen.ForeColor = Color.Red;
        }

        /// <summary>
        /// Top most button click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void msiTop_Click(object sender, EventArgs e)
        {
            // Toggles the window's always-on-top state. cmsMain_Opened picks the matching Top or
            // Down icon the next time the menu opens.
            SetTopMost(!this.TopMost);
        }

        /// <summary>
        /// Snapshot button click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void msiSnapshot_Click(object sender, EventArgs e)
        {
            SnapShot(0, 0);
        }

        /// <summary>
        /// Channel change.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TVForm_Click(object sender, EventArgs e)
        {
            // The Tag holds the channel's index in tInfo, set in SwitchChannelList, not its
            // position in the menu. The index is therefore still correct when filters hide some
            // channels.
            int tag = Convert.ToInt32((sender as ToolStripMenuItem).Tag);
            SwitchChannel(tag);
        }

        /// <summary>
        /// Show/Hide.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void msiHidePanel_Click(object sender, EventArgs e)
        {
            // Red on msiHidePanel marks the panel as hidden. cmsMain_Opened also reads the panel's
            // visibility to choose the item's text.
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

            // Opens the EPG at the current mouse position, which is where the context menu was
            // clicked.
            InitWindow.StartForm.wpfEPG.ShowEPGForm(Cursor.Position.X, Cursor.Position.Y);
        }

        private void msiSap_Click(object sender, EventArgs e)
        {
            SetSAP();
        }

        private void msiChannelRecall_Click(object sender, EventArgs e)
        {
            // -1 means there is no previous channel to return to, so the click does nothing.
            if (LastChannel != -1)
            {
                SwitchChannel(LastChannel);
            }
        }

        private void msiExit_Click(object sender, EventArgs e)
        {
            // Closing goes through the main panel, identified by this form's DeviceID and
            // TtunerID, rather than closing this form directly.
            InitWindow.MainPanel.Close_ATSC(DeviceID, TtunerID);
        }

        private void msiChannelUp_Click(object sender, EventArgs e)
        {
            this.ChannelUp();
        }

        private void msiChannelDown_Click(object sender, EventArgs e)
        {
            this.ChannelDown();
        }

        /// <summary>
        /// Each list-filter handler turns its own item red and the other seven black. It sets
        /// ChannelListType to its own code and rebuilds the list with SetChannelList. This handler
        /// selects code -1 and enables all six category flags, so no channel is filtered out by
        /// them.
        /// </summary>
        private void msiNormal_Click(object sender, EventArgs e)
        {
            msiNormal.ForeColor = Color.Red;
            msiMyFavorite.ForeColor = Color.Black;
            msiVideo.ForeColor = Color.Black;
            msiRadio.ForeColor = Color.Black;
            msiNotScramble.ForeColor = Color.Black;
            msiNotScrambleVideo.ForeColor = Color.Black;
            msiAntennaChannelList.ForeColor = Color.Black;
            msiCableChannelList.ForeColor = Color.Black;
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
            msiAntennaChannelList.ForeColor = Color.Black;
            msiCableChannelList.ForeColor = Color.Black;
            ChannelListType = 0;
            bCLScramble = true;
            bCLNotScramble = true;
            bCLTV = true;
            bCLRadio = true;
            bCLFavorite = true;
            // The favorites view is the only one that turns off bCLNotFavorite, which leaves only
            // channels marked as favorites.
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
            msiAntennaChannelList.ForeColor = Color.Black;
            msiCableChannelList.ForeColor = Color.Black;
            ChannelListType = 1;
            bCLScramble = true;
            bCLNotScramble = true;
            bCLTV = true;
            // The video view turns off bCLRadio, and the radio view below turns off bCLTV instead.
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
            msiAntennaChannelList.ForeColor = Color.Black;
            msiCableChannelList.ForeColor = Color.Black;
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
            msiAntennaChannelList.ForeColor = Color.Black;
            msiCableChannelList.ForeColor = Color.Black;
            ChannelListType = 3;
            // Code 3 drops scrambled channels. Code 4 below also drops scrambled channels and
            // additionally drops radio channels.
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
            msiAntennaChannelList.ForeColor = Color.Black;
            msiCableChannelList.ForeColor = Color.Black;
            ChannelListType = 4;
            bCLScramble = false;
            bCLNotScramble = true;
            bCLTV = true;
            bCLRadio = false;
            bCLFavorite = true;
            bCLNotFavorite = true;
            SetChannelList();
        }

        private void msiAntennaChannelList_Click(object sender, EventArgs e)
        {
            msiNormal.ForeColor = Color.Black;
            msiMyFavorite.ForeColor = Color.Black;
            msiVideo.ForeColor = Color.Black;
            msiRadio.ForeColor = Color.Black;
            msiNotScramble.ForeColor = Color.Black;
            msiNotScrambleVideo.ForeColor = Color.Black;
            msiAntennaChannelList.ForeColor = Color.Red;
            msiCableChannelList.ForeColor = Color.Black;
            // The antenna and cable views set only bCLAntenna and bCLCable, plus codes 9 and 10.
            // The six category flags keep whatever the last category view set.
            bCLAntenna = true;
            bCLCable = false;
            ChannelListType = 9;
            SetChannelList();
        }

        private void msiCableChannelList_Click(object sender, EventArgs e)
        {
            msiNormal.ForeColor = Color.Black;
            msiMyFavorite.ForeColor = Color.Black;
            msiVideo.ForeColor = Color.Black;
            msiRadio.ForeColor = Color.Black;
            msiNotScramble.ForeColor = Color.Black;
            msiNotScrambleVideo.ForeColor = Color.Black;
            msiAntennaChannelList.ForeColor = Color.Black;
            msiCableChannelList.ForeColor = Color.Red;
            bCLAntenna = false;
            bCLCable = true;
            ChannelListType = 10;
            SetChannelList();
        }

        private void msiAddtomyfavorite_Click(object sender, EventArgs e)
        {
            try
            {
                // Toggles the favorite flag of the current channel. If ChannelNow is outside
                // tInfo, for example -1, the indexer throws, and the exception is caught and
                // logged without any change.
                tInfo[ChannelNow].BeFavorite = !(tInfo[ChannelNow].BeFavorite);

                if (tInfo[ChannelNow].BeFavorite)
                {
                    ShowOSD(TalviVelUtility.Utility.GetLanuageString("AddToFavorite", "Add To Favorite"));
                }
                else
                {
                    ShowOSD(TalviVelUtility.Utility.GetLanuageString("RemoveFromFavorite", "Remove From Favorite"));
                }

                // The change is saved before the list is rebuilt, so a favorites-only view drops
                // or adds this channel at once.
                SaveSettingToFile();
                SetChannelList();
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("ATSC msiAddtomyfavorite_Click error: " + ex.Message);
            }
        }

        private void msiOriginalZoom_Click(object sender, EventArgs e)
        {
            // iZoom runs from 1 to 4. Calling the size-changed handler with null arguments
            // reapplies the layout for the new zoom without any actual resize.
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

        #region Tools

        /// <summary>
        /// Rebuilds the channel submenu from tInfo. It uses an array with one slot per channel:
        /// matching channels fill the first j slots, and hidden items pad the rest. Example: with 5
        /// channels of which 3 pass CheckChannelType, slots 0–2 are shown and slots 3 and 4 are
        /// hidden. If tInfo is empty, the submenu is hidden instead.
        /// </summary>
        private void SwitchChannelList()
        {
            if (tInfo.Length > 0)
            {
                msiChannelList.Visible = true;
                msiChannel = new ToolStripMenuItem[tInfo.Length];
                msiChannelList.DropDownItems.Clear();
                int j = 0;
                for (int i = 0; i < tInfo.Length; i++)
                {
                    if (CheckChannelType(i))
                    {
                        // The array is recreated on every call, so every slot starts null. Each
                        // shown item is therefore new and gets exactly one click handler.
                        if (msiChannel[j] == null)
                        {
                            msiChannel[j] = new ToolStripMenuItem();
                            msiChannel[j].Click += new EventHandler(TVForm_Click);
                        }
                        msiChannel[j].Text = tInfo[i].CHNum.ToString() + " " + tInfo[i].CHName;
                        msiChannel[j].Tag = i;
                        if (InitWindow.MainPanel.isOEM)
                        {
                            msiChannel[j].BackColor = InitWindow.MainPanel.PopupMenuBackColor;
                            msiChannel[j].ForeColor = Color.Black;
                        }

                        // This check is skipped when ChannelNow is negative. Only the current
                        // channel is coloured red. Any listed channel on the same frequency,
                        // including the current one, makes the multi-view item visible unless
                        // multi-view is already running. Nothing in this method hides that item
                        // again.
                        if (ChannelNow >= 0 && tInfo[i].Frequency == tInfo[ChannelNow].Frequency)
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
                        j++;
                    }
                }

                // Unused slots are filled with hidden items so that AddRange receives no null
                // entries.
                for (int i = j; i < tInfo.Length; i++)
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

        private void cmsMain_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {            
        }

        private void cmsMain_Opened(object sender, EventArgs e)
        {
            // The channel submenu is rebuilt on every opening, so filters, favorites and the
            // current channel are up to date. This call sits outside the try, so its exceptions
            // are not caught here.
            SwitchChannelList();

            try
            {
                if (TopMost)
                {
                    msiTop.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\Top.png");
                }
                else
                {
                    msiTop.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\Down.png");
                }

                if (InitWindow.StartForm.IsVisible)
                {
                    msiHidePanel.Text = TalviVelUtility.Utility.GetLanuageString("HidePanel", "Hide Panel");
                }
                else
                {
                    msiHidePanel.Text = TalviVelUtility.Utility.GetLanuageString("ShowPanel", "Show Panel");
                }

                // The capture item is offered only when pHeight is 720 or less.
                if (pHeight > 720)
                {
                    msiCapturePS.Visible = false;
                }
                else
                {
                    msiCapturePS.Visible = true;
                }

                // OEM builds hide the stream item. This handler never makes it visible again.
                if (InitWindow.MainPanel.isOEM)
                {
                    msiStream.Visible = false;
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("ATSC cmsMain_Opened error: " + ex.Message);
            }
        }

        #endregion


        private void msiCloseCaption_Click(object sender, EventArgs e)
        {
            // Forwards the click to SetCloseCaption.
            SetCloseCaption();
        }
    }
}
