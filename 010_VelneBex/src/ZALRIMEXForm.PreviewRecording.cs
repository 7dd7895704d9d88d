/*
 * Runs three full-screen viewing features of the TV form from its menu items. The first is a
 * channel preview that steps through the channel list and builds a wall of snapshots. The second
 * starts and stops TS or PS recordings along with their limit timers. The third is a multi-view
 * that shows up to three other channels from the current frequency in separate TViewForm windows.
 * Preview layout and interval, the video folder and file-name choices are read from the registry
 * key at InitWindow.RegKey. Preview state lives in form fields that a CP* layout method sets up
 * and ChPreviewtimer_Tick advances one channel per tick, while the recording timers end a capture
 * by calling Recording(false, -1).
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using TalviVel;
using TalviVel.GC;
using System.IO;
using TalviVelUtility;
using ATSCType = TalviVel.GC.ATSCType;

namespace VelneBex
{
    public partial class ZALRIMEXForm : Form
    {
        #region Ch Preview
        /// <summary>
        /// Each layout item stores its ChannelPreview Type only when the registry key opens, then
        /// calls ChannelPreview. If a preview is already running, that call just stops it, so
        /// picking a layout mid-preview ends the preview instead of switching layout.
        /// </summary>
        private void msi4x4_Click(object sender, EventArgs e)
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);

            if (key != null)
                key.SetValue("ChannelPreview Type", (int)PanelForm.ChannelPreviewType.x4);

            ChannelPreview();
        }

        private void msi5x5_Click(object sender, EventArgs e)
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);

            if (key != null)
                key.SetValue("ChannelPreview Type", (int)PanelForm.ChannelPreviewType.x5);
			
            ChannelPreview();
        }

        private void msiLType_Click(object sender, EventArgs e)
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);

            if (key != null)
                key.SetValue("ChannelPreview Type", (int)PanelForm.ChannelPreviewType.LType);

            ChannelPreview();
        }

        private void msiOType_Click(object sender, EventArgs e)
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);

            if (key != null)
                key.SetValue("ChannelPreview Type", (int)PanelForm.ChannelPreviewType.CycleType);

            ChannelPreview();
        }

        /// <summary>
        /// Grid layout: the live panel plTV shrinks to one cell and sits in the top-left cell, over
        /// thumbnail slot 0, because the first tick snapshots that channel into slot 0 before
        /// tuning the next one. With a 1920x1080 form each cell is 640x360.
        /// </summary>
        public void CP3x3()
        {
            // Needs a player, a non-empty channel list and a tuned channel; otherwise any running
            // preview is stopped.
            if (atsctv != null && tInfo.Length > 0 && ChannelNow != -1)
            {
                // b345 selects the grid branch of the tick, where plTV walks across the cells and
                // ImageIndex wraps at num * num.
                b345 = true;
                num = 3;
                ImageIndex = 0;

                // Must run after num is set, because the picture-box array and cell size come from
                // it.
                CreateImageList(num);

                iLeft = Width / num;
                plTV.Width = iLeft;

                iTop = Height / num;
                plTV.Height = iTop;

                // x is the column plTV moves to on the next successful tick; it starts at 1
                // because plTV already occupies column 0.
                x = 1;
                y = 0;

                plTV.Left = 0;
                plTV.Top = 0;

                // The preview starts from the channel already on screen, so that channel fills the
                // first slot.
                previewch = ChannelNow;

                ChPreviewtimer.Enabled = true;
            }
            else
                StopChannelPreview();
        }

        /// <summary>
        /// Same steps as CP3x3 with num = 4, giving 16 slots; a 1920-pixel-wide form gives
        /// 480-pixel cells.
        /// </summary>
        public void CP4x4()
        {
            if (atsctv != null && tInfo.Length > 0 && ChannelNow != -1)
            {
                b345 = true;
                num = 4;
                ImageIndex = 0;

                CreateImageList(num);

                iLeft = Width / num;
                plTV.Width = iLeft;

                iTop = Height / num;
                plTV.Height = iTop;

                x = 1;
                y = 0;

                plTV.Left = 0;
                plTV.Top = 0;

                previewch = ChannelNow;

                ChPreviewtimer.Enabled = true;
            }
            else
                StopChannelPreview();
        }

        /// <summary>
        /// Same steps as CP3x3 with num = 5, giving 25 slots of one fifth of the form each.
        /// </summary>
        public void CP5x5()
        {
            if (atsctv != null && tInfo.Length > 0 && ChannelNow != -1)
            {
                b345 = true;
                num = 5;
                ImageIndex = 0;

                CreateImageList(num);

                iLeft = Width / num;
                plTV.Width = iLeft;

                iTop = Height / num;
                plTV.Height = iTop;

                x = 1;
                y = 0;

                plTV.Left = 0;
                plTV.Top = 0;

                previewch = ChannelNow;

                ChPreviewtimer.Enabled = true;
            }
            else
                StopChannelPreview();
        }

        /// <summary>
        /// L layout: plTV fills the top-right block, two thirds wide and two thirds high, and stays
        /// there. Five one-third thumbnails fill the left column and the bottom row.
        /// </summary>
        public void CPLType()
        {
            if (atsctv != null && tInfo.Length > 0 && ChannelNow != -1)
            {
                // With b345 false the tick never moves plTV and wraps ImageIndex at num instead of
                // num * num.
                b345 = false;
                // num must be 5 before CreateLImageList runs, since that method sizes its array
                // from num and places slots 0 to 4 by index.
                num = 5;

                ImageIndex = 0;

                CreateLImageList();

                iLeft = Width / 3;
                plTV.Width = iLeft * 2;

                iTop = Height / 3;
                plTV.Height = iTop * 2;

                x = 0;
                y = 0;

                plTV.Left = iLeft;
                plTV.Top = 0;

                // TopPanel is kept on the same bounds as plTV, here and after every move in the
                // tick.
                TopPanel.Left = plTV.Left;
                TopPanel.Top = plTV.Top;
                TopPanel.Width = plTV.Width;
                TopPanel.Height = plTV.Height;

                previewch = ChannelNow;

                ChPreviewtimer.Enabled = true;
            }
            else
                StopChannelPreview();

        }

        /// <summary>
        /// Ring layout: plTV stays in the centre cell of a 3x3 grid, and eight thumbnails (num = 8)
        /// surround it.
        /// </summary>
        public void CPOType()
        {
            if (atsctv != null && tInfo.Length > 0 && ChannelNow != -1)
            {
                b345 = false;
                num = 8;

                ImageIndex = 0;

                CreateCircleImageList();

                iLeft = Width / 3;
                plTV.Width = iLeft;

                iTop = Height / 3;
                plTV.Height = iTop;

                x = 0;
                y = 0;

                plTV.Left = iLeft;
                plTV.Top = iTop;

                TopPanel.Left = plTV.Left;
                TopPanel.Top = plTV.Top;
                TopPanel.Width = plTV.Width;
                TopPanel.Height = plTV.Height;

                previewch = ChannelNow;

                ChPreviewtimer.Enabled = true;
            }
            else
                StopChannelPreview();
        }

        /// <summary>
        /// Toggles the preview. A second call while isChannelPreviewMode is set stops it. A start
        /// happens only in live mode, outside multi-view, with channels present and with the
        /// registry key opening.
        /// </summary>
        public void ChannelPreview()
        {
            int nChInterval;

            if (isChannelPreviewMode)
            {
                StopChannelPreview();
                return;
            }

            if (isLiveMode && tInfo.Length > 0 && !isMultiViewMode)
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);

                PanelForm.ChannelPreviewType t_type = PanelForm.ChannelPreviewType.CycleType;

                if (key != null)
                {
                    // The type is stored as an int; CycleType is used when the value is absent.
                    t_type = (PanelForm.ChannelPreviewType)key.GetValue("ChannelPreview Type", (int)PanelForm.ChannelPreviewType.CycleType);
                    // The stored interval is an enum index (default 1), not seconds. Indices
                    // matching a ChannelPreviewSecond member map to 3, 5, 10, 15 or 30 seconds,
                    // and any other value falls back to 5000 ms.
                    nChInterval = Convert.ToInt32(key.GetValue("ChannelPreview Interval", (int)1));

                    switch (nChInterval)
                    {
                        case (int)PanelForm.ChannelPreviewSecond.Sec3:
                            ChPreviewtimer.Interval = 3000;
                            break;
                        case (int)PanelForm.ChannelPreviewSecond.Sec5:
                            ChPreviewtimer.Interval = 5000;
                            break;
                        case (int)PanelForm.ChannelPreviewSecond.Sec10:
                            ChPreviewtimer.Interval = 10000;
                            break;
                        case (int)PanelForm.ChannelPreviewSecond.Sec15:
                            ChPreviewtimer.Interval = 15000;
                            break;
                        case (int)PanelForm.ChannelPreviewSecond.Sec30:
                            ChPreviewtimer.Interval = 30000;
                            break;
                        default:
                            ChPreviewtimer.Interval = 5000;
                            break;
                    }

                    // The wall is laid out from the form's Width and Height, so the form goes full
                    // screen before a layout method reads them.
                    if (WindowState != FormWindowState.Maximized)
                        SetFullScreen();

                    // Moving ControlForm and SizeForm far above the screen keeps them from
                    // covering the thumbnails.
                    ControlForm.Top = -1000;
                    SizeForm.Top = -1000;

                    UpdateATSCStatus(eATSCStatus.ChannelPreview);

                    switch (t_type)
                    {
                        case PanelForm.ChannelPreviewType.x3:
                            CP3x3();
                            break;
                        case PanelForm.ChannelPreviewType.x4:
                            CP4x4();
                            break;
                        case PanelForm.ChannelPreviewType.x5:
                            CP5x5();
                            break;
                        case PanelForm.ChannelPreviewType.LType:
                            CPLType();
                            break;
                        case PanelForm.ChannelPreviewType.CycleType:
                            CPOType();
                            break;
                    }
                }

            }
        }

        /// <summary>
        /// One preview step: snapshot the channel now showing into slot ImageIndex, tag the slot
        /// with that channel, tune the next channel and show the saved image. If tuning fails, the
        /// step repeats for the channel after it.
        /// </summary>
        private void ChPreviewtimer_Tick(object sender, EventArgs e)
        {
            // The timer is off while the step runs, so slow tuning or the recursive retry cannot
            // overlap another tick; it is turned back on at the end only if preview mode is still
            // on.
            ChPreviewtimer.Enabled = false;
            // Snapshot files are named by slot index, e.g. 3.bmp, so each slot reuses one file in
            // SettingFolder, which FreeImageList deletes later.
            string fn = ImageIndex.ToString();

            // For a scrambled or parental-locked channel no new file is written, so the slot keeps
            // whatever image file it had.
            if (!tInfo[previewch].IsScrambled && !tInfo[previewch].BeParentalLocked)
            {
                // A channel with no video PID but with audio gets Radio.png copied under the
                // slot's .bmp name; with neither, nothing is written.
                if (tInfo[previewch].VideoPID != 0)
                    atsctv.snapshot(InitWindow.SettingFolder + @"\" + fn + ".bmp");
                else if (tInfo[previewch].TotalAudioCount != 0)
                {
                    try
                    {
                        File.Copy(InitWindow.UIFolder + @"\Radio.png", InitWindow.SettingFolder + @"\" + fn + ".bmp", true);
                    }
                    catch (Exception ex)
                    {

                        InitWindow.MainPanel.WriteErrorMessage("Copy radio image error: " + ex.Message);
                    }


                }
            }

            // The tag lets a double-click on the slot tune the channel it shows.
            pb[ImageIndex].Tag = previewch;

            // Wraps around the list: with 10 channels, channel 9 is followed by 0.
            previewch++;
            previewch %= tInfo.Length;

            if (SwitchChannel(previewch))
            {
                // A successful tune resets the consecutive-failure counter kept in the timer's
                // Tag.
                ChPreviewtimer.Tag = 0;
                if (b345)
                {
                    // Moves plTV to the next cell in row-major order. For num = 3 starting at x =
                    // 1: column 1, then column 2; then x = 3 makes 3/3 = 1, so y goes to row 1 and
                    // x wraps to 0. After the bottom-right cell, y wraps to row 0, matching
                    // ImageIndex wrapping to slot 0.
                    if (((x / num)) >= 1)
                    {
                        y++;
                        y %= num;
                        plTV.Top = iTop * y;
                    }

                    x %= num;
                    plTV.Left = iLeft * x;
                    x++;

                    TopPanel.Left = plTV.Left;
                    TopPanel.Top = plTV.Top;
                    TopPanel.Width = plTV.Width;
                    TopPanel.Height = plTV.Height;

                    // The slot just captured now displays its new file, and plTV moves on to cover
                    // the slot whose channel is now tuned.
                    pb[ImageIndex].ImageLocation = InitWindow.SettingFolder + @"\" + ImageIndex + ".bmp";
                    ImageIndex++;
                    ImageIndex %= num * num;
                }
                else
                {
                    // L and ring layouts keep plTV fixed and fill slots 0 to num - 1 in turn.
                    pb[ImageIndex].ImageLocation = InitWindow.SettingFolder + @"\" + ImageIndex + ".bmp";
                    ImageIndex++;
                    ImageIndex %= num;
                }
            }
            else
            {
                // A null Tag converts to 0, so the counter starts cleanly on the first failure.
                ChPreviewtimer.Tag = Convert.ToInt32(ChPreviewtimer.Tag) + 1;

                // After more than 100 consecutive failed tunes, the retry chain ends here and
                // waits for the next timer interval.
                if (Convert.ToInt32(ChPreviewtimer.Tag) > 100)
                {
                    ChPreviewtimer.Tag = 0;
                    ChPreviewtimer.Enabled = true;
                    return;
                }

                // The recursive call runs the whole step again without waiting: it snapshots, tags
                // the current slot with the failed channel and tries the following channel, so
                // channels that do not tune are skipped.
                ChPreviewtimer_Tick(null, null);
            }

            // Pending UI messages, such as a stop from a double-click or menu, are processed here,
            // and the following check then keeps the timer off.
            Application.DoEvents();
            if (!isChannelPreviewMode)
                return;
            ChPreviewtimer.Enabled = true;

            return;
        }

        /// <summary>
        /// Builds count * count black thumbnails in row-major order at one count-th of the form
        /// each. For count 3, slot 5 sits at row 5/3 = 1, column 5%3 = 2, the same cell plTV visits
        /// while slot 5 is filled.
        /// </summary>
        private void CreateImageList(int count)
        {
            int w = this.Width / count;
            int h = this.Height / count;

            pb = new PictureBox[count * count];

            for (int i = 0; i < count * count; i++)
            {
                pb[i] = new PictureBox();

                pb[i].BackColor = System.Drawing.Color.Black;
                pb[i].BackgroundImageLayout = ImageLayout.Stretch;

                this.Controls.Add(pb[i]);
                pb[i].Width = w;
                pb[i].Height = h;

                pb[i].Top = (i / count) * h;
                pb[i].Left = (i % count) * w;

                pb[i].SizeMode = PictureBoxSizeMode.StretchImage;
                // Every thumbnail shares the double-click handler, which reads the channel from
                // the clicked box's Tag.
                pb[i].MouseDoubleClick += TVForm_MouseDoubleClick;
            }
        }

        /// <summary>
        /// Stops the preview and tunes the clicked slot's channel. A slot not yet filled has a null
        /// Tag, which Convert.ToInt32 turns into 0, so it tunes channel 0.
        /// </summary>
        void TVForm_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            StopChannelPreview();
            SwitchChannel(Convert.ToInt32((((PictureBox)sender)).Tag));
        }

        /// <summary>
        /// Slots 0 to 2 go down the left column and slots 3 and 4 along the bottom row, leaving the
        /// top-right two-by-two block for plTV.
        /// </summary>
        private void CreateLImageList()
        {
            int w = this.Width / 3;
            int h = this.Height / 3;

            pb = new PictureBox[num];

            for (int i = 0; i < num; i++)
            {
                pb[i] = new PictureBox();

                pb[i].BackColor = System.Drawing.Color.Black;
                pb[i].BackgroundImageLayout = ImageLayout.Stretch;

                this.Controls.Add(pb[i]);
                pb[i].Width = w;
                pb[i].Height = h;

                pb[i].SizeMode = PictureBoxSizeMode.StretchImage;
                pb[i].MouseDoubleClick += TVForm_MouseDoubleClick;
            }

            pb[0].Top = 0;
            pb[0].Left = 0;

            pb[1].Top = h;
            pb[1].Left = 0;

            pb[2].Top = h * 2;
            pb[2].Left = 0;

            pb[3].Top = h * 2;
            pb[3].Left = w;

            pb[4].Top = h * 2;
            pb[4].Left = w * 2;
        }

        /// <summary>
        /// Slots 0 to 2 fill the top row, 3 and 4 flank the centre, and 5 to 7 fill the bottom row;
        /// the centre cell is left for plTV.
        /// </summary>
        private void CreateCircleImageList()
        {
            int w = this.Width / 3;
            int h = this.Height / 3;

            pb = new PictureBox[num];

            for (int i = 0; i < num; i++)
            {
                pb[i] = new PictureBox();
                pb[i].BackColor = System.Drawing.Color.Black;
                pb[i].BackgroundImageLayout = ImageLayout.Stretch;

                this.Controls.Add(pb[i]);
                pb[i].Width = w;
                pb[i].Height = h;

                pb[i].SizeMode = PictureBoxSizeMode.StretchImage;
                pb[i].MouseDoubleClick += TVForm_MouseDoubleClick;
            }

            pb[0].Top = 0;
            pb[0].Left = 0;

            pb[1].Top = 0;
            pb[1].Left = w;

            pb[2].Top = 0;
            pb[2].Left = w * 2;

            pb[3].Top = h;
            pb[3].Left = 0;


            pb[4].Top = h;
            pb[4].Left = w * 2;

            pb[5].Top = h * 2;
            pb[5].Left = 0;


            pb[6].Top = h * 2;
            pb[6].Left = w;

            pb[7].Top = h * 2;
            pb[7].Left = w * 2;

        }

        /// <summary>
        /// Disposes every thumbnail and deletes its snapshot file. Because ImageIndex stays below
        /// pb.Length in every layout, the indexes here cover every file the tick could have
        /// written. A failed delete is logged and the loop continues.
        /// </summary>
        private void FreeImageList()
        {
            for (int i = 0; i < pb.Length; i++)
            {
                pb[i].Dispose();

                if (File.Exists(InitWindow.SettingFolder + @"\" + i + ".bmp"))
                {
                    try
                    {
                        File.Delete(InitWindow.SettingFolder + @"\" + i + ".bmp");
                    }
                    catch (Exception ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("FreeImageList error:" + ex.Message);
                    }
                }
            }
        }

        #endregion

        #region Recording

        /// <summary>
        /// Capture argument 0 toggles: it starts a TS recording when idle and stops when recording.
        /// </summary>
        private void msiCaptureTS_Click(object sender, EventArgs e)
        {
            Recording(true, 0);
        }

        private void msiCapturePS_Click(object sender, EventArgs e)
        {
            Recording(false, 0);
        }

        /// <summary>
        /// Capture &gt; 0 forces a start and Capture &lt; 0 forces a stop. It returns true only
        /// when asked to start while already capturing, or to stop while not; every other path,
        /// including a successful start or stop, returns false. Nothing happens without a player,
        /// during channel preview or in isTSMode.
        /// </summary>
        public bool Recording(bool TS, int Capture)
        {
            if (atsctv != null && !isChannelPreviewMode && !isTSMode)
            {
                bool bCapture = false;
                string fn = string.Empty;

                if (Capture > 0)
                {
                    bCapture = true;

                    if (isCaptureMode)
                        return true;
                }
                else if (Capture < 0)
                {
                    bCapture = false;

                    if (!isCaptureMode)
                        return true;
                }
                else
                    bCapture = !isCaptureMode;

                if (bCapture)
                {
                    // VideoFolder is refreshed from the registry only when the key opens; a stored
                    // path that no longer exists falls back to the Personal folder.
                    RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);

                    if (key != null)
                    {
                        InitWindow.MainPanel.VideoFolder = (string)key.GetValue("VideoPath", Environment.GetFolderPath(Environment.SpecialFolder.Personal)).ToString();

                        if (!Directory.Exists(InitWindow.MainPanel.VideoFolder))
                            InitWindow.MainPanel.VideoFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\";
                    }

                    // The suffix carries channel number, channel name and EPGProgram[2], which
                    // GetCurrentEPG fills for the current channel first.
                    if (tInfo.Length > 0 && ChannelNow != -1)
                    {
                        fn = @"_CH" + tInfo[ChannelNow].CHNum + @"_" + tInfo[ChannelNow].CHName;

                        GetCurrentEPG();
                        fn += "_" + EPGProgram[2]; 
                    }

                    RegistryKey key2 = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);

                    if (key2 != null)
                    {
                        // A user-defined name replaces the whole name, so fn is not appended in
                        // that case.
                        if (Convert.ToBoolean(key2.GetValue("UserDefine", false)))
                            RecordingFileName = Convert.ToString(key2.GetValue("CaptureFileName", "userdefine"));
                        else
                            RecordingFileName = string.Format("{0:0000}{1:00}{2:00}_{3:00}{4:00}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute) + fn;
                    }
                    else
                        RecordingFileName = string.Format("{0:0000}{1:00}{2:00}_{3:00}{4:00}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute) + fn;

                    RecordingFileName = TalviVelUtility.Utility.CheckAvailableString(RecordingFileName);

                    // Pictures taller than 720 lines are always recorded as TS, whatever the
                    // caller asked.
                    if (pHeight > 720)
                        TS = true;

                    string ext = ".mpg";
                    if (TS)
                        ext = ".ts";

                    // Appends _1, _2 and so on until the name is free: if name.ts and name_1.ts
                    // exist, the recording goes to name_2.ts.
                    int i = 1;
                    string file = RecordingFileName;
                    while (File.Exists(InitWindow.MainPanel.VideoFolder + @"\" + file + ext))
                    {
                        file = RecordingFileName + "_" + i.ToString();
                        i++;
                    }

                    RecordingFileName = file;

                    if (TS)
                    {
                        int ts = atsctv.startCapture(InitWindow.MainPanel.VideoFolder + @"\" + RecordingFileName + ".ts", true, tCaptureType);

                        // A return value of 0 is treated as success; anything else only logs an
                        // error, and no timers start.
                        if (ts == 0)
                        {
                            // The limit timer counts its own ticks in Tag, so the counter is reset
                            // here.
                            if (RecordTimeLimit > 0)
                            {
                                tmRecordingTimeLimit.Tag = 0;
                                tmRecordingTimeLimit.Enabled = true;
                            }

                            ResetModandFreq();

                            // tempMute records that this recording did the muting, so a stop
                            // unmutes only in that case and leaves a user's mute alone.
                            if (isSilentRecord && !isMuteMode)
                            {
                                tempMute = true;
                                Mute(1);
                            }

                            if (FileSizeLimit > 0)
                                tmFileSizeLimit.Enabled = true;

                            // Disk-space monitoring runs for every recording, unlike the two
                            // optional limit timers.
                            tmDiskFreeSpace.Enabled = true;

                            capturetime = 0;
                            tmCaptureTime.Enabled = true;

                            UpdateATSCStatus(eATSCStatus.Capture);
                        }
                        else
                        {
                            InitWindow.MainPanel.WriteErrorMessage("Capture TS Fail");
                        }
                    }
                    else
                    {
                        // The PS branch differs from the TS one only in the .mpg extension and the
                        // false argument; the follow-up steps are the same.
                        int ps = atsctv.startCapture(InitWindow.MainPanel.VideoFolder + @"\" + RecordingFileName + ".mpg", false, tCaptureType);

                        if (ps == 0)
                        {
                            if (RecordTimeLimit > 0)
                            {
                                tmRecordingTimeLimit.Tag = 0;
                                tmRecordingTimeLimit.Enabled = true;
                            }

                            ResetModandFreq();

                            if (isSilentRecord && !isMuteMode)
                            {
                                tempMute = true;
                                Mute(1);
                            }

                            if (FileSizeLimit > 0)
                                tmFileSizeLimit.Enabled = true;

                            tmDiskFreeSpace.Enabled = true;

                            capturetime = 0;
                            tmCaptureTime.Enabled = true;

                            UpdateATSCStatus(eATSCStatus.Capture);
                        }
                        else
                        {
                            InitWindow.MainPanel.WriteErrorMessage("Capture PS Fail");
                        }
                    }
                } // bCapture
                else
                {
                    // All recording timers and the capture type are reset only when stopCapture
                    // returns 0; on failure the state is left as it was.
                    if (atsctv.stopCapture() == 0)
                    {
                        TimeMessage = string.Empty;
                        InitWindow.StartForm.lbTime.Content = TimeMessage;

                        tmRecordingTimeLimit.Enabled = false;
                        tmFileSizeLimit.Enabled = false;
                        tmCaptureTime.Enabled = false;

                        // tmSchedule is cleared too, so a manual stop also cancels the pending end
                        // of a scheduled recording.
                        tmSchedule.Enabled = false;

                        tmDiskFreeSpace.Enabled = false;

                        tCaptureType = ATSCType.CaptureType.All;

                        UpdateATSCStatus(eATSCStatus.Live);

                        ResetModandFreq();

                        if (tempMute)
                        {
                            tempMute = false;
                            Mute(-1);
                        }
                    }
                }
            }

            return false;
        }

        private void msiStopCapture_Click(object sender, EventArgs e)
        {
            Recording(false, -1);
        }

        /// <summary>
        /// Counts ticks in Tag and stops once the count reaches RecordTimeLimit: with a limit of 3,
        /// the third tick stops it. While a scheduled end is pending, the timer turns itself off
        /// after this tick's check.
        /// </summary>
        private void tmRecordingTimeLimit_Tick(object sender, EventArgs e)
        {
            if (tmSchedule.Enabled)
                tmRecordingTimeLimit.Enabled = false;

            int tl = Convert.ToInt32(tmRecordingTimeLimit.Tag);
            tl++;

            if (tl >= RecordTimeLimit)
            {
                Recording(false, -1);
            }

            tmRecordingTimeLimit.Tag = tl;
        }

        /// <summary>
        /// While a schedule is pending this timer also turns itself off after one more check.
        /// Picking the extension from CaptureTS means that flag must match the format Recording
        /// actually chose.
        /// </summary>
        private void tmFileSizeLimit_Tick(object sender, EventArgs e)
        {
            if (tmSchedule.Enabled)
                tmFileSizeLimit.Enabled = false;

            try
            {
                string fn;
                if (CaptureTS)
                    fn = InitWindow.MainPanel.VideoFolder + @"\" + RecordingFileName + ".ts";
                else
                    fn = InitWindow.MainPanel.VideoFolder + @"\" + RecordingFileName + ".mpg";

                // A missing file makes FileInfo.Length throw, which is logged below instead of
                // stopping the recording.
                FileInfo f = new FileInfo(fn);

                //MB
                float t_s = f.Length / 1024 / 1024;

                // The size is divided as a long before the float conversion, so it counts whole
                // megabytes rounded down: 1,572,864 bytes gives 1. The recording stops only once
                // that exceeds FileSizeLimit.
                if (t_s > FileSizeLimit)
                {
                    Recording(false, -1);
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("FileSizeLimit error: " + ex.Message);
            }
        }

        /// <summary>
        /// Ends a scheduled recording, then notifies the Scheduled Record window, if one exists,
        /// with message 9502.
        /// </summary>
        private void tmSchedule_Tick(object sender, EventArgs e)
        {
            Recording(false, -1);

            string windowCaption = "Scheduled Record";
            // FindWindow returns 0 when no top-level window has this caption, so no message is
            // sent then.
            int hWnd = TalviVelUtility.Utility.FindWindow(null, windowCaption);

            if (hWnd != 0)
                TalviVelUtility.Utility.SendMessage(hWnd, 9502, 0, 0);
        }

        /// <summary>
        /// A scheduled recording (the panel's message 9501): tunes the item's channel, starts a TS or
        /// PS recording and lets tmSchedule end it after the item's duration.
        /// </summary>
        public void StartScheduledRecord(int channel, bool TS, TimeSpan duration)
        {
            SwitchChannel(channel);
            // Forces a start. If a recording was already running, the call returns without
            // starting a new one, and tmSchedule below still ends the running one.
            Recording(TS, 1);
            if (isCaptureMode)
            {
                // The duration must be at least one millisecond and fit in an int of milliseconds,
                // since Timer.Interval rejects values below 1.
                tmSchedule.Interval = (int)duration.TotalMilliseconds;
                tmSchedule.Enabled = true;
            }
        }

        #endregion

        #region MultiView

        /// <summary>
        /// Collects up to three other channels that share the current channel's frequency and carry
        /// video, then gives each its own TViewForm. ChannelNow must index tInfo.
        /// </summary>
        private void msiStartMV_Click(object sender, EventArgs e)
        {
            int r = -1;

            int ct = 0;

            mvChannel.Clear();

            for (int i = 0; i < tInfo.Length; i++)
            {
                if (tInfo[i].Frequency == tInfo[ChannelNow].Frequency && i != ChannelNow && tInfo[i].VideoPID != 0)
                {
                    ct++;
                    mvChannel.Add(i);

                    // ct reaches at most 3, so every view lands in the first row of the grid
                    // placement below.
                    if (ct > 2)
                        break;
                }
            }

            ATSCType.VideoFormat[] vfmt = new ATSCType.VideoFormat[ct];

            for (int i = 0; i < ct; i++)
            {
                vfmt[i] = (ATSCType.VideoFormat)tInfo[mvChannel[i]].VideoType;
            }

            if (ct > 0)
            {
                // The main playback is stopped before multi-view is enabled and restarted with
                // run() afterwards, on both the success and the failure path.
                atsctv.stop();

                r = atsctv.enableMultiView((uint)ct, vfmt);
                
                if (r == 0)
                {
                    vf = new TViewForm[ct];

                    for (int i = 0; i < vf.Length; i++)
                    {
                        vf[i] = new TViewForm();

                        // Views sit in a three-column grid with a 1/24 inset at quarter size: with
                        // Width 1200, view 1 is at Left + 400 + 50 and is 300 wide.
                        vf[i].Left = Left + Width / 3 * (i % 3) + Width / 24;
                        vf[i].Top = Top + Height / 3 * (i / 3) + Height / 24;
                        vf[i].Width = this.Width / 4;
                        vf[i].Height = this.Height / 4;

                        vf[i].DeviceID = DeviceID;
                        vf[i].TtunerID = TtunerID;
                        vf[i].ViewID = i;

                        vf[i].TopMost = true;
                        vf[i].TopMost = false;

                        vf[i].Owner = InitWindow.MainPanel;
                        vf[i].Show();

                        // The decoder renders view i into that view's plTV panel.
                        atsctv.setMultiViewOwner((uint)i, vf[i].plTV.Handle);

                        ATSCType.ATSCCHInfo proInfo = new ATSCType.ATSCCHInfo();

                        proInfo.Frequency = Convert.ToInt32(tInfo[mvChannel[i]].Frequency);
                        proInfo.Bandwidth = tInfo[mvChannel[i]].Bandwidth;
                        proInfo.Modulation = tInfo[mvChannel[i]].ModulationMode;

                        proInfo.PMTPID = Convert.ToInt32(tInfo[mvChannel[i]].PMTPID);
                        proInfo.Video.PID = Convert.ToInt32(tInfo[mvChannel[i]].VideoPID);

                        if (proInfo.Video.PID == 0)
                        {
                            vf[i].pbTop.ImageLocation = InitWindow.UIFolder + @"\Radio.png";
                            vf[i].pbTop.Left = plTV.Left;
                            vf[i].pbTop.Top = plTV.Top;
                            vf[i].pbTop.Width = plTV.Width;
                            vf[i].pbTop.Height = plTV.Height;
                            vf[i].pbTop.Visible = true;

                            vf[i].plTV.Visible = false;
                        }

                        proInfo.Video.Type = Convert.ToInt32(tInfo[mvChannel[i]].VideoType);

                        // Only the first audio track of each channel is passed to its view.
                        ATSCType.AudioInfo aInfo = new ATSCType.AudioInfo(Convert.ToInt32(tInfo[mvChannel[i]].AudioType[0]), Convert.ToInt32(tInfo[mvChannel[i]].AudioPID[0]), tInfo[mvChannel[i]].AudioDescript[0] );

                        proInfo.Audio.Clear();
                        proInfo.Audio.Add(aInfo);
                        proInfo.CurrentAudioIndex = 0;

                        r = atsctv.setMultiViewProgram((uint)i, proInfo);

                        atsctv.setMultiViewKeepRatio((uint)i, true);
                        atsctv.resizeMultiView((uint)i);
                    }

                    atsctv.run();

                    msiStopMV.Visible = true;
                    msiPIPMV.Visible = true;
                    msiPOPMV.Visible = true;
                    msiStartMV.Visible = false;

                    msiStream.Visible = false;

                    // This call toggles the POP state, so with MultiViewPOP initially false, the
                    // views start in POP mode with borders.
                    msiPOPMV_Click(null, null);

                    UpdateATSCStatus(eATSCStatus.MultiView);

                    ResetModandFreq();
                }
                else
                    atsctv.run();
            }
        }

        private void msiStopMV_Click(object sender, EventArgs e)
        {
            StopMultiView();
        }

        /// <summary>
        /// Swaps between PIP (borders hidden) and POP (borders shown); red marks the active mode.
        /// Both branches reset the same geometry, re-own the views to this form and resize the
        /// video to fit.
        /// </summary>
        private void msiPIPMV_Click(object sender, EventArgs e)
        {
            if (MultiViewPIP)
            {
                msiPIPMV.ForeColor = System.Drawing.Color.Black;
                MultiViewPIP = false;
                msiPOPMV.ForeColor = System.Drawing.Color.Red;
                MultiViewPOP = true;

                for (int i = 0; i < vf.Length; i++)
                {
                    vf[i].Left = Left + Width / 3 * (i % 3) + Width / 24;
                    vf[i].Top = Top + Height / 3 * (i / 3) + Height / 24;
                    vf[i].Width = this.Width / 4;
                    vf[i].Height = this.Height / 4;

                    vf[i].Owner = this;
                    vf[i].ShowBorders();

                    vf[i].BringToFront();

                    atsctv.resizeMultiView((uint)i);
                }
            }
            else
            {
                msiPIPMV.ForeColor = System.Drawing.Color.Red;
                MultiViewPIP = true;
                msiPOPMV.ForeColor = System.Drawing.Color.Black;
                MultiViewPOP = false;

                for (int i = 0; i < vf.Length; i++)
                {
                    vf[i].Left = Left + Width / 3 * (i % 3) + Width / 24;
                    vf[i].Top = Top + Height / 3 * (i / 3) + Height / 24;
                    vf[i].Width = this.Width / 4;
                    vf[i].Height = this.Height / 4;

                    vf[i].Owner = this;
                    vf[i].HideBorders();

                    vf[i].BringToFront();

                    atsctv.resizeMultiView((uint)i);
                }
            }
        }

        /// <summary>
        /// Mirror of msiPIPMV_Click: turning POP off turns PIP on, and the reverse, with the same
        /// geometry reset.
        /// </summary>
        private void msiPOPMV_Click(object sender, EventArgs e)
        {
            if (MultiViewPOP)
            {
                msiPOPMV.ForeColor = System.Drawing.Color.Black;
                MultiViewPOP = false;
                msiPIPMV.ForeColor = System.Drawing.Color.Red;
                MultiViewPIP = true;

                for (int i = 0; i < vf.Length; i++)
                {
                    vf[i].Left = Left + Width / 3 * (i % 3) + Width / 24;
                    vf[i].Top = Top + Height / 3 * (i / 3) + Height / 24;
                    vf[i].Width = this.Width / 4;
                    vf[i].Height = this.Height / 4;

                    vf[i].Owner = this;
                    vf[i].HideBorders();

                    vf[i].BringToFront();

                    atsctv.resizeMultiView((uint)i);
                }
            }
            else
            {
                msiPOPMV.ForeColor = System.Drawing.Color.Red;
                MultiViewPOP = true;
                msiPIPMV.ForeColor = System.Drawing.Color.Black;
                MultiViewPIP = false;

                for (int i = 0; i < vf.Length; i++)
                {
                    vf[i].Left = Left + Width / 3 * (i % 3) + Width / 24;
                    vf[i].Top = Top + Height / 3 * (i / 3) + Height / 24;
                    vf[i].Width = this.Width / 4;
                    vf[i].Height = this.Height / 4;

                    vf[i].Owner = this;
                    vf[i].ShowBorders();

                    vf[i].BringToFront();

                    atsctv.resizeMultiView((uint)i);
                }
            }
        }

        /// <summary>
        /// Toggles PIP for the main panel; turning it on also clears MainPOP, so the two flags are
        /// never both true.
        /// </summary>
        private void msiPIP_Click(object sender, EventArgs e)
        {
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

        /// <summary>
        /// Toggles POP for the main panel; turning it on also clears MainPIP.
        /// </summary>
        private void msiPOP_Click(object sender, EventArgs e)
        {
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

        /// <summary>
        /// Swaps the main picture with view iViewID: the view gets the channel now on the main
        /// screen, and the main screen gets the channel the view showed. Nothing happens while a
        /// capture is running.
        /// </summary>
        public void SwitchMVChannel(int iViewID)
        {
            if (isCaptureMode)
                return;

            ATSCType.ATSCCHInfo proInfo = new ATSCType.ATSCCHInfo();
            int id = 0;

            proInfo.Frequency = Convert.ToInt32(tInfo[ChannelNow].Frequency);
            proInfo.Bandwidth = tInfo[ChannelNow].Bandwidth;
            proInfo.Modulation = tInfo[ChannelNow].ModulationMode;

            proInfo.PMTPID = Convert.ToInt32(tInfo[ChannelNow].PMTPID);
            proInfo.Video.PID = Convert.ToInt32(tInfo[ChannelNow].VideoPID);

            // A radio channel shows Radio.png in the view and hides the video panel; a video
            // channel reverses that, so a view that showed radio earlier is restored.
            if (proInfo.Video.PID == 0)
            {
                vf[iViewID].pbTop.ImageLocation = InitWindow.UIFolder + @"\Radio.png";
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


            proInfo.Video.Type = Convert.ToInt32(tInfo[ChannelNow].VideoType);

            ATSCType.AudioInfo aInfo = new ATSCType.AudioInfo(Convert.ToInt32(tInfo[ChannelNow].AudioType[0]), Convert.ToInt32(tInfo[ChannelNow].AudioPID[0]), tInfo[ChannelNow].AudioDescript[0] );

            proInfo.Audio.Clear();
            proInfo.Audio.Add(aInfo);
            proInfo.CurrentAudioIndex = 0;

            atsctv.setMultiViewProgram((uint)iViewID, proInfo);

            // The view's old channel is read before its mvChannel entry is overwritten, so both
            // sides of the swap stay known.
            id = mvChannel[iViewID];
            mvChannel[iViewID] = ChannelNow;

            proInfo.Frequency = Convert.ToInt32(tInfo[id].Frequency);
            proInfo.Bandwidth = tInfo[id].Bandwidth;
            proInfo.Modulation = tInfo[id].ModulationMode;

            proInfo.PMTPID = Convert.ToInt32(tInfo[id].PMTPID);
            proInfo.Video.PID = Convert.ToInt32(tInfo[id].VideoPID);

            // The same visibility switch is applied to the main form's own pbTop and plTV for the
            // incoming channel.
            if (proInfo.Video.PID == 0)
            {
                pbTop.ImageLocation = InitWindow.UIFolder + @"\Radio.png";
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

            proInfo.Video.Type = Convert.ToInt32(tInfo[id].VideoType);

            ATSCType.AudioInfo aInfo_ = new ATSCType.AudioInfo(Convert.ToInt32(tInfo[id].AudioType[0]), Convert.ToInt32(tInfo[id].AudioPID[0]), tInfo[id].AudioDescript[0] );

            proInfo.Audio.Clear();
            proInfo.Audio.Add(aInfo_);
            proInfo.CurrentAudioIndex = 0;

            atsctv.setProgram(proInfo);

            // ChannelNow changes only after both programs are set, since the first half of the
            // swap reads tInfo[ChannelNow] as the outgoing channel.
            ChannelNow = id;

            ResetModandFreq();
        }

        #endregion

    }

}
