/*
 * Drives four features of the TV form from its menus: a channel preview that walks the channel
 * list on a timer, recording to a .ts or .mpg file, a multi-view of several channels in separate
 * view forms, and two option toggles. Preview starts in ChannelPreview, which reads the layout and
 * interval from the registry and calls one of the CP layout methods; each layout method builds a
 * set of picture boxes, places plTV in the first live cell and enables ChPreviewtimer. Each tick
 * saves the channel on screen as a numbered .bmp under the settings folder, loads that file into a
 * box, tunes the next channel and, in grid layouts, moves plTV one cell on. Recording is one
 * method that takes a start, stop or toggle request, and the time-limit, file-size and schedule
 * timer handlers end a capture by calling it with -1. Multi-view passes one video format per
 * chosen channel to CTV, then opens one CViewForm per channel and binds a program to it.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using TalviVel.GC.DigitalType;
using ChannelConfig;

namespace VelneBex
{
    public partial class CTVForm : Form
    {
        #region Channel Preview

        /// <summary>
        /// Max 3x3
        /// </summary>
        public void CP3x3()
        {
            // Preview needs CTV, at least one channel and a tuned channel; if any is missing the
            // preview is torn down instead of laid out.
            if (CTV != null && cInfo.Length > 0 && this.ChannelNow != -1)
            {
                // b345 sends ChPreviewtimer_Tick down the grid path, which moves plTV across the
                // cells; num is the number of cells per side.
                b345 = true;
                num = 3;
                ImageIndex = 0;
                CreateImageList(num);
                // Cell size uses integer division, so with a form width of 1000 each cell is 333
                // wide and the last pixel column stays uncovered.
                this.iLeft = this.Width / num;
                this.plTV.Width = iLeft;
                this.iTop = this.Height / num;
                this.plTV.Height = iTop;
                // plTV already sits in column 0 of row 0, so x holds the next column it will move
                // to, not the current one.
                this.x = 1;
                this.y = 0;
                this.plTV.Left = 0;
                this.plTV.Top = 0;

                // The walk starts from the channel being watched; its snapshot fills box 0 on the
                // first tick.
                this.previewch = this.ChannelNow;
                this.ChPreviewtimer.Enabled = true;
            }
            else
            {
                StopChannelPreview();
            }
        }
        /// <summary>
        /// Max 4x4
        /// </summary>
        public void CP4x4()
        {
            if (CTV != null && cInfo.Length > 0 && this.ChannelNow != -1)
            {
                // Same set-up as CP3x3 but with a 4x4 grid, so ImageIndex later wraps after 16
                // boxes.
                b345 = true;
                num = 4;
                ImageIndex = 0;
                CreateImageList(num);
                this.iLeft = this.Width / num;
                this.plTV.Width = iLeft;
                this.iTop = this.Height / num;
                this.plTV.Height = iTop;
                this.x = 1;
                this.y = 0;
                this.plTV.Left = 0;
                this.plTV.Top = 0;

                this.previewch = this.ChannelNow;
                this.ChPreviewtimer.Enabled = true;
            }
            else
            {
                StopChannelPreview();
            }
        }
        /// <summary>
        /// Max 5x5
        /// </summary>
        public void CP5x5()
        {
            if (CTV != null && cInfo.Length > 0 && this.ChannelNow != -1)
            {
                // Same set-up as CP3x3 but with a 5x5 grid of 25 boxes.
                b345 = true;
                num = 5;
                ImageIndex = 0;
                CreateImageList(num);
                this.iLeft = this.Width / num;
                this.plTV.Width = iLeft;
                this.iTop = this.Height / num;
                this.plTV.Height = iTop;
                this.x = 1;
                this.y = 0;
                this.plTV.Left = 0;
                this.plTV.Top = 0;

                this.previewch = this.ChannelNow;
                this.ChPreviewtimer.Enabled = true;
            }
            else
            {
                StopChannelPreview();
            }
        }
        /// <summary>
        /// Preview type L
        /// </summary>
        public void CPLType()
        {
            if (CTV != null && cInfo.Length > 0 && this.ChannelNow != -1)
            {
                // b345 is false, so plTV stays in one place and only ImageIndex moves; here num is
                // the box count (5), not a side length.
                b345 = false;
                num = 5;
                ImageIndex = 0;
                CreateLImageList();
                // The form is split into a 3x3 grid and plTV takes the top-right 2x2 block,
                // leaving the left column and bottom row for the five boxes that CreateLImageList
                // lays out.
                this.iLeft = this.Width / 3;
                this.plTV.Width = iLeft * 2;
                this.iTop = this.Height / 3;
                this.plTV.Height = iTop * 2;
                this.x = 0;
                this.y = 0;
                this.plTV.Left = iLeft;
                this.plTV.Top = 0;
                // TopPanel is kept on exactly the same bounds as plTV, here and after every move
                // in the tick handler.
                TopPanel.Left = plTV.Left; TopPanel.Top = plTV.Top; TopPanel.Width = plTV.Width; TopPanel.Height = plTV.Height;
                this.previewch = this.ChannelNow;
                this.ChPreviewtimer.Enabled = true;
            }
            else
            {
                StopChannelPreview();
            }
        }
        /// <summary>
        /// Preview type cycle
        /// </summary>
        public void CPOType()
        {
            if (CTV != null && cInfo.Length > 0 && this.ChannelNow != -1)
            {
                b345 = false;
                // num is the number of boxes in the ring around the centre cell, so ImageIndex
                // wraps after 8.
                num = 8;
                ImageIndex = 0;
                CreateCircleImageList();
                this.iLeft = this.Width / 3;
                this.plTV.Width = iLeft;
                this.iTop = this.Height / 3;
                this.plTV.Height = iTop;
                this.x = 0;
                this.y = 0;
                // plTV takes the centre cell of the 3x3 grid, which CreateCircleImageList leaves
                // empty.
                this.plTV.Left = iLeft;
                this.plTV.Top = iTop;
                TopPanel.Left = plTV.Left; TopPanel.Top = plTV.Top; TopPanel.Width = plTV.Width; TopPanel.Height = plTV.Height;
                this.previewch = this.ChannelNow;
                this.ChPreviewtimer.Enabled = true;
            }
            else
            {
                StopChannelPreview();
            }
        }
        /// <summary>
        /// Start Channel Preview
        /// </summary>
        public void ChannelPreview()
        {          
            // The method is a toggle: while preview is running, any call (including one from the
            // layout menu items) stops it.
            if (isChannelPreviewMode)
            {
                StopChannelPreview();
            }
            else
            {
                if (isLiveMode)
                {
                    // Preview is not started in multi-view or without channels, and nothing
                    // happens if the registry key cannot be opened.
                    if (cInfo.Length > 0 && !isMultiViewMode)
                    {
                        Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                        if (rk != null)
                        {
                            PanelForm.ChannelPreviewType cpype = PanelForm.ChannelPreviewType.CycleType;
                            cpype = (PanelForm.ChannelPreviewType)rk.GetValue("ChannelPreview Type", 0);
                            // The stored interval is an index, not a time: 0 gives 3 s, 1 gives 5
                            // s, 2 gives 10 s, 3 gives 15 s, 4 gives 30 s, and any other value
                            // falls back to 5 s.
                            int interval = Convert.ToInt32(rk.GetValue("ChannelPreview Interval", 1));
                            switch (interval)
                            {
                                case 0: ChPreviewtimer.Interval = 3 * 1000; break;
                                case 1: ChPreviewtimer.Interval = 5 * 1000; break;
                                case 2: ChPreviewtimer.Interval = 10 * 1000; break;
                                case 3: ChPreviewtimer.Interval = 15 * 1000; break;
                                case 4: ChPreviewtimer.Interval = 30 * 1000; break;
                                default: ChPreviewtimer.Interval = 5 * 1000; break;
                            }
                            if (this.WindowState != FormWindowState.Maximized)
                            {
                                SetFullScreen();
                            }

                            // Moving the control and size forms to a top of -1000 puts them above
                            // the visible screen for the length of the preview.
                            ControlForm.Top = -1000;
                            SizeForm.Top = -1000;
                            UpdateDVBCStatus(eDVBCStatus.ChannelPreview);

                            // The stored type is cast straight to the enum; a value that matches
                            // no case leaves preview unstarted even though the status was already
                            // set.
                            switch (cpype)
                            {
                                case PanelForm.ChannelPreviewType.CycleType: CPOType(); break;
                                case PanelForm.ChannelPreviewType.LType: CPLType(); break;
                                case PanelForm.ChannelPreviewType.x3: CP3x3(); break;
                                case PanelForm.ChannelPreviewType.x4: CP4x4(); break;
                                case PanelForm.ChannelPreviewType.x5: CP5x5(); break;
                            }
                        }
                    }
                }
            }
        }

        private void ChPreviewtimer_Tick(object sender, EventArgs e)
        {
            // The timer is off while the handler works, so a slow snapshot or channel switch
            // cannot start a second tick; it is turned back on only at the end.
            ChPreviewtimer.Enabled = false;
            // Snapshot files are named by box index, so box 3 always loads 3.bmp and each pass
            // overwrites the file from the pass before.
            string fileName = ImageIndex.ToString();
            // Scrambled or parental-locked channels get no new file, so their box loads whatever
            // that index's file held from an earlier pass, if anything.
            if (!cInfo[previewch].IsScrambled && !cInfo[previewch].BeParentalLocked)
            {
                if (cInfo[previewch].VideoPID != 0)
                {
                    CTV.snapshot(InitWindow.SettingFolder + "\\" + fileName + ".bmp");
                }
                else if (cInfo[previewch].TotalAudioCount != 0)
                {
                    try
                    {
                        File.Copy(InitWindow.UIFolder + "\\Radio.png", InitWindow.SettingFolder + "\\" + fileName + ".bmp", true);
                    }
                    catch (Exception err)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("Copy radio image error: " + err.Message);
                    }
                }
            }

            // The box remembers which channel it shows so a double-click on it can tune that
            // channel.
            pb[ImageIndex].Tag = previewch;
            previewch++;
            // The channel index wraps at the end of the list: with 10 channels, channel 9 is
            // followed by channel 0.
            previewch %= cInfo.Length;

            if (SwitchChannel(previewch))
            {
                // The Tag counts back-to-back failed switches and is cleared on every success.
                ChPreviewtimer.Tag = 0;
                if (b345)
                {

                    // Grid walk, traced for 3x3: x=1 puts plTV in column 1, x=2 in column 2, and
                    // x=3 gives x/num=1, so y moves to the next row (wrapping after the last) and
                    // x%=num returns it to column 0.
                    if (x / num >= 1)
                    {
                        y++;
                        y %= num;
                        plTV.Top = iTop * y;
                    }
                    x %= num;
                    plTV.Left = iLeft * x;
                    x++;

                    TopPanel.Left = plTV.Left; TopPanel.Top = plTV.Top; TopPanel.Width = plTV.Width; TopPanel.Height = plTV.Height;
                  
                    // The box loaded here is the cell plTV just left, so the live video always
                    // stays one cell ahead of the newest still picture.
                    pb[ImageIndex].ImageLocation = InitWindow.SettingFolder + "\\" + ImageIndex.ToString() + ".bmp";
                    ImageIndex++;
                    // ImageIndex runs through all num*num boxes, e.g. 0 to 8 for 3x3, then
                    // restarts at 0 in step with plTV's return to the top-left cell.
                    ImageIndex %= (num * num);
                }
                else
                {
                    pb[ImageIndex].ImageLocation = InitWindow.SettingFolder + "\\" + ImageIndex.ToString() + ".bmp";
                    ImageIndex++;
                    ImageIndex %= num;
                }
            }
            else
            {
                // A failed switch re-enters the handler at once, which moves previewch on to the
                // following channel; after more than 100 failures in a row it gives up for this
                // tick and waits for the timer.
                ChPreviewtimer.Tag = Convert.ToInt32(ChPreviewtimer.Tag) + 1;
                if (Convert.ToInt32(ChPreviewtimer.Tag) > 100)
                {
                    ChPreviewtimer.Tag = 0;
                    ChPreviewtimer.Enabled = true;
                    return;
                }
                ChPreviewtimer_Tick(null, null);                
            }
            // Pending window messages run here, so a stop request made during the tick can clear
            // isChannelPreviewMode before the timer is re-enabled.
            Application.DoEvents();
            if (!isChannelPreviewMode)
                return;
            ChPreviewtimer.Enabled = true;            
        }

        /// <summary>
        /// Ceat Image list, windows * windows
        /// </summary>
        /// <param name="count"></param>
        void CreateImageList(int count)
        {
            // Box c is placed at row c / count and column c % count; with count 3, box 5 lands in
            // row 1, column 2.
            int width = this.Width / count;
            int height = this.Height / count;
            pb = new PictureBox[(count) * (count)];
            for (int c = 0; c < count * count; c++)
            {
                pb[c] = new PictureBox();
                pb[c].BackColor = Color.Black;
                pb[c].BackgroundImageLayout = ImageLayout.Stretch;
                this.Controls.Add(pb[c]);
                pb[c].Width = width;
                pb[c].Height = height;
                pb[c].Top = (c / count) * height;
                pb[c].Left = (c % count) * width;
                pb[c].SizeMode = PictureBoxSizeMode.StretchImage;
                pb[c].MouseDoubleClick += new MouseEventHandler(TVForm_MouseDoubleClick);
            }
        }
        /// <summary>
        /// Double click event for pb
        /// Change channel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void TVForm_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Preview is stopped before the channel is tuned. A box whose Tag was never set
            // converts to channel 0.
            StopChannelPreview();
            this.SwitchChannel(Convert.ToInt32((sender as PictureBox).Tag));
        }
        /// <summary>
        /// Create Preview l type image list
        /// </summary>
        void CreateLImageList()
        {
            // Boxes use one third of the form in each direction, matching the cells CPLType gives
            // plTV.
            int width = this.Width / 3;
            int height = this.Height / 3;
            pb = new PictureBox[num];
            for (int c = 0; c < num; c++)
            {
                pb[c] = new PictureBox();
                pb[c].BackColor = Color.Black;
                pb[c].BackgroundImageLayout = ImageLayout.Stretch;
                this.Controls.Add(pb[c]);
                pb[c].Width = width;
                pb[c].Height = height;
                pb[c].SizeMode = PictureBoxSizeMode.StretchImage;
                pb[c].MouseDoubleClick += new MouseEventHandler(TVForm_MouseDoubleClick);
            }
            // Boxes 0 to 2 run down the left column and boxes 3 and 4 fill the rest of the bottom
            // row, so the fill order goes down and then right around plTV's 2x2 block.
            pb[0].Top = 0;
            pb[0].Left = 0;
            pb[1].Top = height;
            pb[1].Left = 0;
            pb[2].Top = height * 2;
            pb[2].Left = 0;
            pb[3].Top = height * 2;
            pb[3].Left = width;
            pb[4].Top = height * 2;
            pb[4].Left = width * 2;
        }
        /// <summary>
        /// Create cycle preview image list
        /// </summary>
        void CreateCircleImageList()
        {
            // Same 3x3 cell size as CPOType uses for plTV in the centre.
            int width = this.Width / 3;
            int height = this.Height / 3;
            pb = new PictureBox[num];
            for (int c = 0; c < num; c++)
            {
                pb[c] = new PictureBox();
                pb[c].BackColor = Color.Black;
                pb[c].BackgroundImageLayout = ImageLayout.Stretch;
                this.Controls.Add(pb[c]);
                pb[c].Width = width;
                pb[c].Height = height;                
                pb[c].SizeMode = PictureBoxSizeMode.StretchImage;
                pb[c].MouseDoubleClick += new MouseEventHandler(TVForm_MouseDoubleClick);
            }
            // The eight boxes fill the 3x3 grid in reading order and skip the centre cell, so box
            // 3 is left of centre and box 4 is right of it.
            pb[0].Top = 0;
            pb[0].Left = 0;
            pb[1].Top = 0;
            pb[1].Left = width;
            pb[2].Top = 0;
            pb[2].Left = width * 2;
            pb[3].Top = height;
            pb[3].Left = 0;
            pb[4].Top = height;
            pb[4].Left = width * 2;
            pb[5].Top = height * 2;
            pb[5].Left = 0;
            pb[6].Top = height * 2;
            pb[6].Left = width;
            pb[7].Top = height * 2;
            pb[7].Left = width * 2;
        }
        /// <summary>
        /// Free memory of Preview
        /// </summary>
        void FreeImageList()
        {
            // Each box is disposed and the snapshot file with the same index is deleted; a failed
            // delete is logged and the loop goes on with the next box.
            for (int c = 0; c < pb.Length; c++)
            {
                pb[c].Dispose();
                if (File.Exists(InitWindow.SettingFolder + "\\" + c.ToString() + ".bmp"))
                {
                    try
                    {
                        File.Delete(InitWindow.SettingFolder + "\\" + c.ToString() + ".bmp");
                    }
                    catch(Exception err)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("FreeImageList error:" + err.Message);                        
                    }
                }
            }
        }
        void msi3x3_Click(object sender, EventArgs e)
        {
            // Each layout item stores its type code in the registry (0 cycle, 1 L, 2 3x3, 3 4x4, 4
            // 5x5) and then calls ChannelPreview, which reads the code back.
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (rk != null)
            {
                rk.SetValue("ChannelPreview Type", 2);
            }
            ChannelPreview();
        }
        void msi4x4_Click(object sender, EventArgs e)
        {
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (rk != null)
            {
                rk.SetValue("ChannelPreview Type", 3);
            }
            ChannelPreview();
        }
        void msi5x5_Click(object sender, EventArgs e)
        {
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (rk != null)
            {
                rk.SetValue("ChannelPreview Type", 4);
            }
            ChannelPreview();
        }
        void msiLType_Click(object sender, EventArgs e)
        {
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (rk != null)
            {
                rk.SetValue("ChannelPreview Type", 1);
            }
            ChannelPreview();
        }
        void msiOType_Click(object sender, EventArgs e)
        {
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (rk != null)
            {
                rk.SetValue("ChannelPreview Type", 0);
            }
            ChannelPreview();
        }
        #endregion

        #region Recording

        void msiCaptureTS_Click(object sender, EventArgs e)
        {
            // Capture 0 means toggle: the item starts a TS recording when idle and stops the
            // current one when recording.
            Recording(true, 0);
        }
        void msiCapturePS_Click(object sender, EventArgs e)
        {
            Recording(false, 0);
        }
        /// <summary>
        /// Touch Recording Button
        /// </summary>
        public bool Recording(bool TS, int Capture)
        {
            // Recording is ignored during channel preview, in isTSMode, or without CTV.
            if (CTV != null && !isChannelPreviewMode && !isTSMode)
            {
                bool isVideoStart = false;
                string CaptureName = string.Empty;

                // A positive Capture forces start and a negative one forces stop; when the
                // requested state already holds the method returns true, and every other path,
                // including one that starts, stops or fails, returns false.
                if (Capture > 0)
                {
                    isVideoStart = true;
                    if (isCaptureMode)
                    {
                        return true;
                    }
                }
                else if (Capture < 0)
                {
                    isVideoStart = false;
                    if (!isCaptureMode)
                    {
                        return true;
                    }
                }
                else
                {
                    isVideoStart = !isCaptureMode;
                }

                if (isVideoStart)//Start
                {
                    Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (rk != null)
                    {
                        // The save folder comes from the registry with the Personal folder as
                        // default; if the stored folder does not exist, the Personal folder plus a
                        // backslash is used. With no registry key VideoFolder keeps its previous
                        // value.
                        InitWindow.MainPanel.VideoFolder = rk.GetValue("VideoPath", Environment.GetFolderPath(Environment.SpecialFolder.Personal)).ToString();
                        if (!Directory.Exists(InitWindow.MainPanel.VideoFolder))
                        {
                            InitWindow.MainPanel.VideoFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\";
                        }
                    }                    
                    if (cInfo.Length > 0 && ChannelNow != -1)
                    {
                        // A channel with no video but with audio is recorded as radio sound. The
                        // stop branch resets this to AV_BOTH.
                        if (cInfo[ChannelNow].VideoPID == 0 && cInfo[ChannelNow].TotalAudioCount != 0)
                        {
                            this.dCaptureType = TalviVel.GC.DigitalType.CaptureType.ONLY_AUDIO;
                        }
                        // The suffix is "_CH", the channel number, "_", the channel name, "_" and
                        // the third EPGProgram entry, read right after GetCurrentEPG.
                        CaptureName = "_CH" + cInfo[ChannelNow].CHNum + "_" + cInfo[ChannelNow].CHName;
                        GetCurrentEPG();
                        CaptureName += "_" + EPGProgram[2];
                    }

                    Microsoft.Win32.RegistryKey rk2 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (rk2 != null)
                    {
                        // With UserDefine set, the stored CaptureFileName (default "userdefine")
                        // is the base name and the channel suffix is dropped; otherwise the base
                        // is a four-digit year, two-digit month and day, an underscore and
                        // two-digit hour and minute, followed by the suffix.
                        if (Convert.ToBoolean(rk2.GetValue("UserDefine", false)))
                        {
                            RecordingFileName = Convert.ToString(rk2.GetValue("CaptureFileName", "userdefine"));
                        }
                        else
                        {
                            RecordingFileName = string.Format("{0:0000}{1:00}{2:00}_{3:00}{4:00}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute) + CaptureName;
                        }
                    }
                    else
                    {
                        RecordingFileName = string.Format("{0:0000}{1:00}{2:00}_{3:00}{4:00}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute) + CaptureName;
                    }

                    RecordingFileName = TalviVelUtility.Utility.CheckAvailableString(RecordingFileName);
                    string FileType = ".mpg";
                    if (TS)
                        FileType = ".ts";

                    // An existing file is never overwritten: if name.ts exists, name_1.ts,
                    // name_2.ts and so on are tried, each built from the base name, until one is
                    // free.
                    int fileIndex = 1;
                    string tmpFileName = RecordingFileName;
                    while (File.Exists(InitWindow.MainPanel.VideoFolder + "\\" + tmpFileName + FileType))
                    {
                        tmpFileName = RecordingFileName + "_" + fileIndex.ToString();
                        fileIndex++;
                    }
                    RecordingFileName = tmpFileName;

                    int res;
                    if (TS)
                    {
                        res = CTV.startCapture(InitWindow.MainPanel.VideoFolder + "\\" + RecordingFileName + ".ts", true, this.dCaptureType);
                        if (res == 0)
                        {
                            // Silent recording mutes only when sound is on, and tempMute marks
                            // that this method did it so the stop branch unmutes only in that
                            // case.
                            if (isSilentRecord && !isMuteMode)
                            {
                                tempMute = true;
                                Mute(1);
                            }
                            if (RecordTimeLimit > 0)
                            {
                                // The time-limit timer counts its ticks in its Tag, so the count
                                // starts again at 0 for each recording.
                                this.tmRecordingTimeLimit.Tag = 0;
                                tmRecordingTimeLimit.Enabled = true;
                            }
                            if (FileSizeLimit > 0)
                            {
                                tmFileSizeLimit.Enabled = true;
                            }
                            tmDiskFreeSpace.Enabled = true;
                            capturetime = 0;
                            tmCaptureTime.Enabled = true;
                            UpdateDVBCStatus(eDVBCStatus.Capture);
                            if (isSubtitleMode)
                            {
                                SetSubtitle();
                                SetSubtitle();
                            }
                        }
                        else
                        {
                            InitWindow.MainPanel.WriteErrorMessage("Capture TS Fail");
                            // On a failed start the capture type goes back to AV_BOTH so an
                            // audio-only choice does not carry over to the next attempt.
                            this.dCaptureType = CaptureType.AV_BOTH;
                        }
                    }
                    else
                    {
                        res = CTV.startCapture(InitWindow.MainPanel.VideoFolder + "\\" + RecordingFileName + ".mpg", false, this.dCaptureType);
                        if (res == 0)
                        {
                            // Same start-up steps as the TS branch, for a program-stream .mpg
                            // file.
                            if (isSilentRecord && !isMuteMode)
                            {
                                tempMute = true;
                                Mute(1);
                            }
                            if (RecordTimeLimit > 0)
                            {
                                this.tmRecordingTimeLimit.Tag = 0;
                                tmRecordingTimeLimit.Enabled = true;
                            }
                            if (FileSizeLimit > 0)
                            {
                                tmFileSizeLimit.Enabled = true;
                            }
                            tmDiskFreeSpace.Enabled = true;
                            capturetime = 0;
                            tmCaptureTime.Enabled = true;
                            UpdateDVBCStatus(eDVBCStatus.Capture);
                            if (isSubtitleMode)
                            {
                                SetSubtitle();
                                SetSubtitle();
                            }
                        }
                        else
                        {
                            InitWindow.MainPanel.WriteErrorMessage("Capture PS Fail");
                            this.dCaptureType = CaptureType.AV_BOTH;
                        }
                    }
                }
                else//Stop
                {
                    // All teardown depends on stopCapture returning 0; otherwise timers, mute and
                    // status stay as they are.
                    if (CTV.stopCapture() == 0)
                    {
                        TimeMessage = string.Empty;
                        InitWindow.StartForm.lbTime.Content = TimeMessage;
                        if (tempMute)
                        {
                            tempMute = false;
                            Mute(-1);
                        }
                        tmRecordingTimeLimit.Enabled = false;
                        tmFileSizeLimit.Enabled = false;
                        tmCaptureTime.Enabled = false;
                        // tmSchedule is switched off here as well, so a manual or limit stop also
                        // ends a pending scheduled stop.
                        tmSchedule.Enabled = false;
                        tmDiskFreeSpace.Enabled = false;
                        this.dCaptureType = CaptureType.AV_BOTH;
                        UpdateDVBCStatus(eDVBCStatus.Live);
                        if (isSubtitleMode)
                        {
                            SetSubtitle();
                            SetSubtitle();
                        }
                    }
                }
            }
            return false;
        }
        void msiStopCapture_Click(object sender, EventArgs e)
        {
            // -1 forces a stop, so this item does nothing when no recording is running.
            this.Recording(false, -1);
        }

        /// <summary>
        /// Record time / Recording limit time
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tmRecordingTimeLimit_Tick(object sender, EventArgs e)
        {
            // While a scheduled recording runs this timer switches itself off, but the current
            // tick still counts and can still stop the recording.
            if (tmSchedule.Enabled)
            {
                this.tmRecordingTimeLimit.Enabled = false;                
            }
            // With RecordTimeLimit 3, the ticks raise the count to 1, 2 and 3, and the third one
            // stops the recording; the tick unit is the timer's interval.
            int nowtime = Convert.ToInt32(this.tmRecordingTimeLimit.Tag);
            nowtime++;
            if (nowtime >= this.RecordTimeLimit)
            {                
                Recording(false, -1);
            }
            this.tmRecordingTimeLimit.Tag = nowtime;
        }

        private void tmFileSizeLimit_Tick(object sender, EventArgs e)
        {
            if (tmSchedule.Enabled)
            {
                this.tmFileSizeLimit.Enabled = false;                
            }
            FileInfo fi;
            string filepath;
            try
            {
                // The path is picked by CaptureTS, not by the TS argument that Recording used to
                // name the file.
                if (CaptureTS)
                {
                    filepath = InitWindow.MainPanel.VideoFolder + "\\" + RecordingFileName + ".ts";
                }
                else
                {
                    filepath = InitWindow.MainPanel.VideoFolder + "\\" + RecordingFileName + ".mpg";
                }
                fi = new FileInfo(filepath);
                // Length is a long, so the divisions are whole-number: 5,767,168 bytes gives 5,
                // not 5.5, and the recording stops only once that whole number is above
                // FileSizeLimit.
                float filesize = fi.Length / 1024 / 1024;
                if (filesize > this.FileSizeLimit)
                {
                    Recording(false, -1);
                }                
            }
            catch(Exception err)
            {
                // A missing or unreadable file is only logged; the recording goes on and the next
                // tick checks again.
                InitWindow.MainPanel.WriteErrorMessage("FileSizeLimit error: " + err.Message);                
            }
        }

        private void tmSchedule_Tick(object sender, EventArgs e)
        {
            //stop record.
            Recording(false, -1);
            // After stopping, message 9502 is sent to a top-level window with this exact title if
            // one is found; with none, nothing more happens.
            string wintitle = "Scheduled Record";
            int winHandle = TalviVelUtility.Utility.FindWindow(null, wintitle);
            if (winHandle != 0)
            {
                TalviVelUtility.Utility.SendMessage(winHandle, 9502, 0, 0);
            }
        }

        /// <summary>
        /// A scheduled recording (the panel's message 9501): tunes the item's channel, starts a TS or
        /// PS recording and lets tmSchedule end it after the item's duration.
        /// </summary>
        public void StartScheduledRecord(int channel, bool TS, TimeSpan duration)
        {
            // The channel is tuned first so the recording is made from it; Recording(TS, 1) forces
            // a start and returns at once if a capture is already running.
            SwitchChannel(channel);
            Recording(TS, 1);
            if (isCaptureMode)
            {
                // The schedule timer is armed only when capture mode is on after the call; its
                // first tick stops the recording, e.g. a 90-minute duration gives 5,400,000 ms.
                tmSchedule.Interval = (int)duration.TotalMilliseconds;
                tmSchedule.Enabled = true;
            }
        }
        #endregion

        #region Multi view

        void msiStartMV_Click(object sender, EventArgs e)
        {
            int res = -1;
            if (chCount > 0)
            {
                // One format per selected channel, taken from the VideoType of the channel that
                // mvChannel[i] names; the default set on the first line is always replaced.
                multiVF = new VideoFormat[chCount];
                for (int i = 0; i < chCount; i++)
                {
                    multiVF[i] = VideoFormat.MPEG2_MAIN; // default
                    multiVF[i] = ((VideoFormat)(cInfo[mvChannel[i]].VideoType));
                }
                // Single-channel playback is stopped before multi-view is enabled and is restarted
                // with CTV.run only after every view has a program.
                CTV.stop();
                try
                {
                    // Any exception from enabling multi-view is treated as out of memory and
                    // closes the form.
                    res = CTV.enableMultiView((uint)chCount, multiVF);
                }
                catch
                {
                    MessageBox.Show("Out of memory");
                    TVForm_FormClosed(null, null);
                    this.Close();
                    return;
                }

                if (res == 0)
                {
                    vf = new CViewForm[chCount];
                    for (int i = 0; i < vf.Length; i++)
                    {
                        vf[i] = new CViewForm();
                        // Views sit in a three-column grid: view i goes to column i % 3 and row i
                        // / 3, offset by 1/24 of the form size and sized to a quarter of it; with
                        // a width of 960, view 4 sits 360 px right of the form's left edge.
                        vf[i].Left = this.Left + this.Width / 3 * (i % 3) + this.Width / 24;
                        vf[i].Top = this.Top + this.Height / 3 * (i / 3) + this.Height / 24;
                        vf[i].Width = this.Width / 4;
                        vf[i].Height = this.Height / 4;
                        vf[i].DeviceID = DeviceID;
                        vf[i].CtunerID = CtunerID;
                        vf[i].ViewID = i;
                        vf[i].TopMost = true; vf[i].TopMost = false;
                        vf[i].Owner = InitWindow.MainPanel;
                        vf[i].Show();
                        // CTV is given the handle of the view's plTV so that the view's video goes
                        // there.
                        CTV.setMultiViewOwner((uint)i, vf[i].plTV.Handle);

                        TalviVel.GC.DigitalType.DVBTCHInfo dch = new TalviVel.GC.DigitalType.DVBTCHInfo();
                        dch.Frequency = Convert.ToInt32(cInfo[mvChannel[i]].Frequency);
                        dch.Bandwidth = cInfo[mvChannel[i]].Bandwidth;
                        dch.PMTPID = Convert.ToInt32(cInfo[mvChannel[i]].PMTPID);
                        dch.ServiceID = Convert.ToInt32(cInfo[mvChannel[i]].ServiceID);
                        dch.Video.PID = Convert.ToInt32(cInfo[mvChannel[i]].VideoPID);
                        // A channel with no video PID shows the radio image and hides the video
                        // panel; the image takes the bounds of this form's plTV.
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
                        dch.Video.Type = Convert.ToInt32(cInfo[mvChannel[i]].VideoType);
                        // Only the first audio track of the channel is passed to the view.
                        AudioInfo ai = new AudioInfo(Convert.ToInt32(cInfo[mvChannel[i]].AudioType[0]),
                                                     Convert.ToInt32(cInfo[mvChannel[i]].AudioPID[0]),
                                                     (cInfo[mvChannel[i]].AudioDescript[0]));
                        dch.Audio.Clear();
                        dch.Audio.Add(ai);
                        dch.CurrentAudioIndex = 0;
                        res = CTV.setMultiViewProgram((uint)i, dch);

                        CTV.setMultiViewKeepRatio((uint)i, true);
                        CTV.resizeMultiView((uint)i);
                    }

                    CTV.run();

                    msiStopMV.Visible = true;
                    msiPIPMV.Visible = true;
                    msiPOPMV.Visible = true;
                    msiStartMV.Visible = false;

                    // Both handlers toggle from the current MultiViewPIP and MultiViewPOP flags,
                    // so the mode that results depends on those flags as well as on MVPOP.
                    if (InitWindow.MainPanel.MVPOP)
                    {
                        this.msiPOPMV_Click(null, null);
                    }
                    else
                    {
                        this.msiPIPMV_Click(null, null);
                    }
                    msiStream.Visible = false;
                    UpdateDVBCStatus(eDVBCStatus.MultiView);
                }
            }
        }

        void msiStopMV_Click(object sender, EventArgs e)
        {
            StopMultiView();
        }

        void msiPIPMV_Click(object sender, EventArgs e)
        {
            // PIP and POP place the views identically; PIP hides the view borders, POP shows them,
            // and the active item is shown in red.
            if (MultiViewPIP)
            {
                msiPIPMV.ForeColor = Color.Black;
                MultiViewPIP = false;
                msiPOPMV.ForeColor = Color.Red;
                MultiViewPOP = true;

                for (int i = 0; i < vf.Length; i++)
                {
                    vf[i].Left = this.Left + this.Width / 3 * (i % 3) + this.Width / 24;
                    vf[i].Top = this.Top + this.Height / 3 * (i / 3) + this.Height / 24;
                    vf[i].Width = this.Width / 4;
                    vf[i].Height = this.Height / 4;
                    // Ownership moves from the main panel (set when the views were opened) to this
                    // form.
                    vf[i].Owner = this;
                    vf[i].ShowBorders();
                    vf[i].BringToFront();
                    CTV.resizeMultiView((uint)i);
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
                    vf[i].Left = this.Left + this.Width / 3 * (i % 3) + this.Width / 24;
                    vf[i].Top = this.Top + this.Height / 3 * (i / 3) + this.Height / 24;
                    vf[i].Width = this.Width / 4;
                    vf[i].Height = this.Height / 4;
                    vf[i].Owner = this;
                    vf[i].HideBorders();
                    vf[i].BringToFront();
                    CTV.resizeMultiView((uint)i);
                }
            }
        }

        void msiPOPMV_Click(object sender, EventArgs e)
        {
            // Mirror of msiPIPMV_Click: a click while POP is active switches to PIP with hidden
            // borders, otherwise POP with borders shown.
            if (MultiViewPOP)
            {
                msiPOPMV.ForeColor = Color.Black;
                MultiViewPOP = false;
                msiPIPMV.ForeColor = Color.Red;
                MultiViewPIP = true;

                for (int i = 0; i < vf.Length; i++)
                {
                    vf[i].Left = this.Left + this.Width / 3 * (i % 3) + this.Width / 24;
                    vf[i].Top = this.Top + this.Height / 3 * (i / 3) + this.Height / 24;
                    vf[i].Width = this.Width / 4;
                    vf[i].Height = this.Height / 4;
                    vf[i].Owner = this;
                    vf[i].HideBorders();
                    vf[i].BringToFront();
                    CTV.resizeMultiView((uint)i);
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
                    vf[i].Left = this.Left + this.Width / 3 * (i % 3) + this.Width / 24;
                    vf[i].Top = this.Top + this.Height / 3 * (i / 3) + this.Height / 24;
                    vf[i].Width = this.Width / 4;
                    vf[i].Height = this.Height / 4;
                    vf[i].Owner = this;
                    vf[i].ShowBorders();
                    vf[i].BringToFront();
                    CTV.resizeMultiView((uint)i);
                }
            }
        }

        #endregion

        #region Option

        void msiPIP_Click(object sender, EventArgs e)
        {
            // Each click flips MainPIP and copies it to MainPanel.PIP; turning it on also clears
            // MainPOP.
            if (!MainPIP)
            {
                msiPIP.ForeColor = Color.Red;
                InitWindow.MainPanel.PIP = true;
                MainPIP = true;
                MainPOP = false;
            }
            else
            {
                msiPIP.ForeColor = Color.Black;
                InitWindow.MainPanel.PIP = false;
                MainPIP = false;
            }
        }

        void msiPOP_Click(object sender, EventArgs e)
        {
            // Each click flips MainPOP and copies it to MainPanel.POP; turning it on also clears
            // MainPIP.
            if (!MainPOP)
            {
                msiPOP.ForeColor = Color.Red;
                InitWindow.MainPanel.POP = true;
                MainPOP = true;
                MainPIP = false;
            }
            else
            {
                msiPOP.ForeColor = Color.Black;
                InitWindow.MainPanel.POP = false;
                MainPOP = false;
            }
        }
        #endregion
    }
}
