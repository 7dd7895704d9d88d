/*
 * Builds the preview thumbnail layouts and drives starting and stopping of recordings for the
 * digital TV form. The three layout builders fill the shared pb array with PictureBoxes in a grid,
 * an L shape or a ring. Double-clicking any box stops the preview and switches to a channel, and
 * FreeImageList disposes the boxes and deletes the matching snapshot bitmaps. Recording(bool, int)
 * and Recording(CaptureFormat, int) each start or stop a capture through digitalTV, name the
 * output file and arm or disarm the limit timers. The menu handlers and tmRecordingTimeLimit_Tick
 * call into them, and CaptureTSFile tells the stop handler which overload path to use.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Drawing;
using Microsoft.Win32;
using TalviVel.GC;
using DigitalType = TalviVel.GC.DigitalType;

namespace VelneBex
{
    public partial class DTVForm : Form
    {

        /// <summary>
        /// Lays out count × count PictureBoxes as an even grid over the whole form and stores them
        /// in pb. Each cell's size is the form size divided by count using integer division, so any
        /// leftover pixels on the right and bottom stay uncovered. A count of zero throws
        /// DivideByZeroException.
        /// </summary>
        private void CreateImageList(int count)
        {
            // Example: a 900×600 form with count 3 gives 300×200 cells, and nine boxes are
            // created.
            int wid = this.Width / count;
            int hei = this.Height / count;
            
            // pb is replaced outright, so boxes from an earlier layout are only disposed if
            // FreeImageList ran on the old array before this call.
            pb = new PictureBox[count * count];
            for (int i = 0; i < (count * count); i++)
            {
                pb[i] = new PictureBox();
                pb[i].BackColor = Color.Black;
                pb[i].BackgroundImageLayout = ImageLayout.Stretch;
                this.Controls.Add(pb[i]);
                pb[i].Width = wid;
                pb[i].Height = hei;
                // Row is i / count and column is i % count. With count 3 and i = 5, that is row 1
                // and column 2, so Top = 200 and Left = 600 in the 900×600 example.
                pb[i].Top = (i / count) * hei;
                pb[i].Left = (i % count) * wid;
                pb[i].SizeMode = PictureBoxSizeMode.StretchImage;
                // Every box shares the same double-click handler. The box itself is passed as
                // sender, so the handler reads the channel from that box's Tag.
                pb[i].MouseDoubleClick += new MouseEventHandler(TVForm_MouseDoubleClick);
            }
        }

        /// <summary>
        /// Stops the multi-channel preview first, then tunes to the channel held in the clicked
        /// box's Tag. The order matters because switching happens only after preview mode is left.
        /// </summary>
        private void TVForm_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            StopChannelPreview();
            // Convert.ToInt32 on a null Tag yields 0, and a non-numeric Tag string throws
            // FormatException.
            SwitchChannel(Convert.ToInt32((sender as PictureBox).Tag));

        }
        /// <summary>
        /// Creates num boxes, each a third of the form's width and height, and positions the first
        /// five in an L: down the left column, then along the bottom row.
        /// </summary>
        private void CreateLImageList()
        {
            int wid = this.Width / 3;
            int hei = this.Height / 3;
            
            // The array length comes from num, but only indexes 0 to 4 are positioned below, so
            // num must be at least 5 or the assignments throw IndexOutOfRangeException.
            pb = new PictureBox[num];
            for (int i = 0; i < num; i++)
            {
                pb[i] = new PictureBox();
                pb[i].BackColor = Color.Black;
                pb[i].BackgroundImageLayout = ImageLayout.Stretch;
                this.Controls.Add(pb[i]);
                pb[i].Width = wid;
                pb[i].Height = hei;
                pb[i].SizeMode = PictureBoxSizeMode.StretchImage;
                pb[i].MouseDoubleClick += new MouseEventHandler(TVForm_MouseDoubleClick);
            }
            // Cells in (row, column) order: box 0 (0,0), box 1 (1,0), box 2 (2,0) at the corner,
            // box 3 (2,1), box 4 (2,2). Boxes past index 4 keep the default location of the
            // upper-left corner.
            pb[0].Top = 0;
            pb[0].Left = 0;
            pb[1].Top = hei;
            pb[1].Left = 0;
            pb[2].Top = hei * 2;
            pb[2].Left = 0;
            pb[3].Top = hei * 2;
            pb[3].Left = wid;
            pb[4].Top = hei * 2;
            pb[4].Left = wid * 2;
            
        }

        /// <summary>
        /// Creates num boxes on a 3×3 grid and places eight of them around the edge, leaving the
        /// centre cell (wid, hei) uncovered.
        /// </summary>
        private void CreateCircleImageList()
        {
            int wid = this.Width / 3;
            int hei = this.Height / 3;

            // Indexes 0 to 7 are positioned below, so num must be at least 8 here.
            pb = new PictureBox[num];
            for (int i = 0; i < num; i++)
            {
                pb[i] = new PictureBox();
                pb[i].BackColor = Color.Black;
                pb[i].BackgroundImageLayout = ImageLayout.Stretch;
                this.Controls.Add(pb[i]);
                pb[i].Width = wid;
                pb[i].Height = hei;
                pb[i].SizeMode = PictureBoxSizeMode.StretchImage;
                pb[i].MouseDoubleClick += new MouseEventHandler(TVForm_MouseDoubleClick);
            }
            // The order goes clockwise-free in reading order: top row 0, 1, 2; middle row 3 at the
            // left and 4 at the right; bottom row 5, 6, 7.
            pb[0].Top = 0;
            pb[0].Left = 0;
            pb[1].Top = 0;
            pb[1].Left = wid;
            pb[2].Top = 0;
            pb[2].Left = wid * 2;
            pb[3].Top = hei;
            pb[3].Left = 0;
            pb[4].Top = hei;
            pb[4].Left = wid * 2;
            pb[5].Top = hei * 2;
            pb[5].Left = 0;
            pb[6].Top = hei * 2;
            pb[6].Left = wid;
            pb[7].Top = hei * 2;
            pb[7].Left = wid * 2;
        }
        /// <summary>
        /// Disposes every box in pb and deletes any snapshot bitmap named after that box's index in
        /// the settings folder. pb must already hold boxes, because a null array throws here.
        /// </summary>
        private void FreeImageList()
        {
            for (int i = 0; i < pb.Length; i++)
            {
                pb[i].Dispose();
                // The file for index i is SettingFolder\i.bmp, so box 0 pairs with 0.bmp, box 1
                // with 1.bmp, and so on up to pb.Length − 1.
                if (File.Exists(InitWindow.SettingFolder + "\\" + i.ToString() + ".bmp"))
                {
                    try
                    {
                        File.Delete(InitWindow.SettingFolder + "\\" + i.ToString() + ".bmp");
                    }
                    catch (Exception e)
                    {
                        // A failed delete is only logged, and the loop continues with the next box
                        // and file.
                        InitWindow.MainPanel.WriteErrorMessage("FreeImageList error:" + e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Toggles a transport-stream recording, because Capture 0 means start if idle and stop if
        /// already recording.
        /// </summary>
        private void msiCaptureTS_Click(object sender, EventArgs e)
        {
            Recording(true, 0);
        }

        /// <summary>
        /// Toggles a program-stream (.mpg, or .rts for the JP country code) recording.
        /// </summary>
        private void msiCapturePS_Click(object sender, EventArgs e)
        {
            Recording(false, 0);
        }

        /// <summary>
        /// Toggles an EVR recording through the format overload, which writes a .wmv file.
        /// </summary>
        private void msiWMV_Click(object sender, EventArgs e)
        {
            Recording(DigitalType.CaptureFormat.EVR, 0);
        }

        /// <summary>
        /// Starts or stops a TS or PS capture. Capture &gt; 0 forces a start, Capture &lt; 0 forces
        /// a stop, and 0 toggles based on isCaptureMode. It returns true only when a forced request
        /// matches the state already in effect. Every other path returns false, including a
        /// successful start or stop and a call blocked by the guard.
        /// </summary>
        public bool Recording(bool TS, int Capture)
        {
            // Nothing happens unless a tuner object exists and the form is not in channel preview,
            // TS playback or any stream mode. Otherwise the method falls through to return false.
            if (digitalTV != null && !isChannelPreviewMode && !isTSMode && streammode == PanelForm.StreamMode.None)
            {
                bool isCaptureTSMode = false;
                string EncStr = string.Empty;

                // Example: with Capture = 1 while isCaptureMode is already true, the method
                // returns true at once without starting a second capture.
                if (Capture > 0)
                {
                    isCaptureTSMode = true;
                    if(isCaptureMode)
                        return true;
                }
                else if (Capture < 0)
                {
                    isCaptureTSMode = false;
                    if (!isCaptureMode)
                        return true;
                }
                else
                {
                    // Toggle case: idle means start and recording means stop.
                    isCaptureTSMode = !isCaptureMode;
                }

                // Start path. It chooses the folder, builds a unique file name, starts the capture
                // and then arms the timers and UI state only if the tuner returned 0.
                if (isCaptureTSMode)
                {
                    // VideoPath comes from the per-user registry key, defaulting to the user's
                    // Documents folder. If the key itself is missing, VideoFolder keeps whatever
                    // value it had.
                    RegistryKey PSKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (PSKey != null)
                    {
                        InitWindow.MainPanel.VideoFolder = PSKey.GetValue("VideoPath", System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal)).ToString();
                        if (!Directory.Exists(InitWindow.MainPanel.VideoFolder))
                        {
                            // A configured folder that no longer exists falls back to Documents
                            // with a trailing backslash.
                            InitWindow.MainPanel.VideoFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + @"\";
                        }
                    }

                    // The channel and programme suffix is built only when a channel list exists
                    // and a channel is selected. Otherwise EncStr stays empty and the name is just
                    // the timestamp.
                    if (dInfo.Length > 0 && ChannelNow != -1)
                    {
                        // A channel with no video PID but at least one audio track is captured as
                        // audio only. The type stays set until a stop or a failed start resets it
                        // to AV_BOTH.
                        if (dInfo[ChannelNow].VideoPID == 0 && dInfo[ChannelNow].TotalAudioCount != 0)
                        {
                            dCaptureType = DigitalType.CaptureType.ONLY_AUDIO;
                        }

                        // Long channel names are cut to 10 characters. For example, CHNum 5 and
                        // CHName "NewsChannelOne" give "_CH5_NewsChanne".
                        if (dInfo[ChannelNow].CHName.Length > 10)
                        {
                            EncStr = "_CH" + dInfo[ChannelNow].CHNum + "_" + dInfo[ChannelNow].CHName.Substring(0, 10);
                        }
                        else
                        {
                            EncStr = "_CH" + dInfo[ChannelNow].CHNum + "_" + dInfo[ChannelNow].CHName;
                        }
                        // GetCurrentEPG refreshes EPGProgram before its third entry is appended as
                        // the programme part of the name.
                        GetCurrentEPG();
                        EncStr += "_" + EPGProgram[2];
                    }

                    // When the UserDefine registry flag is true, the fixed CaptureFileName value
                    // (or "userdefine") is used, and no timestamp or channel suffix is added.
                    RegistryKey CapturePSKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (CapturePSKey != null)
                    {
                        if (Convert.ToBoolean(CapturePSKey.GetValue("UserDefine", false)))
                        {
                            RecordingFileName = Convert.ToString(CapturePSKey.GetValue("CaptureFileName", "userdefine"));
                        }
                        else
                        {
                            // The timestamp is a four-digit year, then two-digit month and day, an
                            // underscore, then two-digit hour and minute, all followed by the
                            // channel and programme suffix.
                            RecordingFileName = string.Format("{0:0000}{1:00}{2:00}_{3:00}{4:00}", System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, System.DateTime.Now.Hour, System.DateTime.Now.Minute) + EncStr;
                        }

                    }
                    else
                    {
                        RecordingFileName = string.Format("{0:0000}{1:00}{2:00}_{3:00}{4:00}", System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, System.DateTime.Now.Hour, System.DateTime.Now.Minute) + EncStr;
                    }

                    // The assembled name always passes through CheckAvailableString before the
                    // extension is chosen and the file is checked for existence.
                    RecordingFileName = TalviVelUtility.Utility.CheckAvailableString(RecordingFileName);
                    // Extension precedence: .mpg by default, .ts when TS is set, and .rts for the
                    // JP country code, which overrides both.
                    string Extension = ".mpg";
                    if (TS)
                    {
                        Extension = ".ts";
                    }
                    if (InitWindow.MainPanel.CountryCode == (int)TalviVelUtility.TImportDLL.LANGUAGE_CODE.JP)
                    {
                        Extension = ".rts";
                    }

                    // Avoids overwriting: if name.ts exists it tries name_1.ts, then name_2.ts,
                    // and so on, always suffixing the base name rather than the last attempt.
                    int repeat = 1;
                    string temp = RecordingFileName;
                    while (File.Exists(InitWindow.MainPanel.VideoFolder + "\\" + temp + Extension))
                    {
                        temp = RecordingFileName + "_" + repeat.ToString();
                        repeat++;
                    }
                    RecordingFileName = temp;

                    // The TS start writes to the same folder and name checked above, picking .rts
                    // or .ts to match the extension chosen there.
                    if (TS)
                    {
                        int ret = 0;
                        if (InitWindow.MainPanel.CountryCode == (int)TalviVelUtility.TImportDLL.LANGUAGE_CODE.JP)
                        {
                            ret = digitalTV.startCapture(InitWindow.MainPanel.VideoFolder + "\\" + RecordingFileName + ".rts", true, dCaptureType);
                        }
                        else
                        {
                            ret = digitalTV.startCapture(InitWindow.MainPanel.VideoFolder + "\\" + RecordingFileName + ".ts", true, dCaptureType);
                        }

                        // A return of 0 from startCapture is treated as success, and any other
                        // value as failure.
                        if (ret == 0)
                        {
                            // Silent recording mutes only if the user had not muted already.
                            // tempMute records that this method did the muting so the stop path
                            // can undo it.
                            if (isSilentRecord && !isMuteMode)
                            {
                                tempMute = true;
                                Mute(1);
                            }

                            if (RecordTimeLimit > 0)
                            {
                                // The Tag holds the elapsed tick count that
                                // tmRecordingTimeLimit_Tick compares with RecordTimeLimit, so it
                                // restarts from 0 on each new recording.
                                tmRecordingTimeLimit.Tag = 0;
                                tmRecordingTimeLimit.Enabled = true;

                            }
                            if (FileSizeLimit > 0)
                            {
                                tmFileSizeLimit.Enabled = true;
                            }
                            // The free-disk-space timer runs for every TS or PS recording
                            // regardless of limits.
                            tmDiskFreeSpace.Enabled = true;

                            // capturetime is zeroed so the running-time counter starts fresh for
                            // this capture.
                            capturetime = 0;
                            tmCaptureTime.Enabled = true;
                            
                            UpdateDTVStatus(eDTVStatus.Capture);
                            // Records that the running capture is TS, so msiStopCapture_Click
                            // later stops it through the TS branch.
                            CaptureTSFile = true;
                            if (isSubtitleMode)
                            {
                                // The subtitle pair is called only while subtitles are on.
                                // ShowMessage is cleared around the two calls and then set back to
                                // true regardless of its earlier value.
                                ShowMessage = false;
                                SetSubtitle();
                                SetSubtitle();
                                ShowMessage = true;
                            }

                            // In multi-view mode, each of the chCount panes is re-sent its
                            // channel's tuning data after the capture starts.
                            if (isMultiViewMode)
                            {
                                for (int l = 0; l < chCount; l++)
                                {
                                    DigitalType.DVBTCHInfo DVBTCH = new DigitalType.DVBTCHInfo();
                                    // mvChannel maps a pane index to an index in dInfo, so dInfo
                                    // must hold an entry at every mapped position.
                                    int Num = mvChannel[l];
                                    DVBTCH.Frequency = Convert.ToInt32(dInfo[Num].Frequency);
                                    DVBTCH.Bandwidth = dInfo[Num].Bandwidth;
                                    DVBTCH.PMTPID = Convert.ToInt32(dInfo[Num].PMTPID);
                                    DVBTCH.ServiceID = Convert.ToInt32(dInfo[Num].ServiceID);


                                    DVBTCH.Video.PID = Convert.ToInt32(dInfo[Num].VideoPID);
                                    // A pane whose channel has no video PID shows Radio.png in its
                                    // top picture box, sized to this form's plTV, and hides its
                                    // own video panel.
                                    if (DVBTCH.Video.PID == 0)
                                    {
                                        vf[l].pbTop.ImageLocation = InitWindow.UIFolder + "\\Radio.png";
                                        vf[l].pbTop.Left = plTV.Left;
                                        vf[l].pbTop.Top = plTV.Top;
                                        vf[l].pbTop.Width = plTV.Width;
                                        vf[l].pbTop.Height = plTV.Height;
                                        vf[l].pbTop.Visible = true;
                                        vf[l].plTV.Visible = false;
                                    }
                                    else
                                    {
                                        vf[l].pbTop.Visible = false;
                                        vf[l].plTV.Visible = true;
                                    }
                                    DVBTCH.Video.Type = Convert.ToInt32(dInfo[Num].VideoType);
                                    // Only the first audio track is passed, so each multi-view
                                    // channel needs at least one entry in AudioType, AudioPID and
                                    // AudioDescript.
                                    DigitalType.AudioInfo DAudioC = new DigitalType.AudioInfo(Convert.ToInt32(dInfo[Num].AudioType[0]),
                                                                                               Convert.ToInt32(dInfo[Num].AudioPID[0]),
                                                                                               dInfo[Num].AudioDescript[0]);
                                    DVBTCH.Audio.Clear();
                                    DVBTCH.Audio.Add(DAudioC);
                                    DVBTCH.CurrentAudioIndex = 0;
                                    // The pane index l is the slot number passed to the tuner.
                                    digitalTV.setMultiViewProgram((uint)l, DVBTCH);
                                }
                            }
                        }
                        else
                        {
                            // On failure, only an error is logged and the capture type returns to
                            // AV_BOTH. No timers or status change.
                            InitWindow.MainPanel.WriteErrorMessage("Capture TS Fail");
                            dCaptureType = DigitalType.CaptureType.AV_BOTH;
                        }
                    }
                    else
                    {
                        // ret starts at −1, so a JP call with no channel list or no selected
                        // channel skips both start calls and is reported as "Capture PS Fail".
                        int ret = -1;
                        if (InitWindow.MainPanel.CountryCode == (int)TalviVelUtility.TImportDLL.LANGUAGE_CODE.JP && dInfo.Length > 0 && ChannelNow != -1)
                        {
                            // For the JP country code, the PID filter is cleared and then loaded
                            // with PID 0, the PMT PID, the service ID, the video PID, every audio
                            // PID, and the subtitle and teletext PIDs. Only the return of the
                            // final start call decides success, because each earlier ret is
                            // overwritten.
                            ret = digitalTV.resetCapturePID();
                            ret = digitalTV.setCapturePID((int)0);
                            ret = digitalTV.setCapturePID(Convert.ToInt32(dInfo[ChannelNow].PMTPID));
                            ret = digitalTV.setCapturePID(Convert.ToInt32(dInfo[ChannelNow].ServiceID));
                            ret = digitalTV.setCapturePID(Convert.ToInt32(dInfo[ChannelNow].VideoPID));
                            for (int i = 0; i < dInfo[ChannelNow].AudioPID.Length; i++)
                            {
                                ret = digitalTV.setCapturePID(Convert.ToInt32(dInfo[ChannelNow].AudioPID[i]));
                            }
                            ret = digitalTV.setCapturePID(Convert.ToInt32(dInfo[ChannelNow].SubtitlePID));
                            ret = digitalTV.setCapturePID(Convert.ToInt32(dInfo[ChannelNow].TeletextPID));
                            // ISDB-T encoding is switched on just before the MPEG-TS capture
                            // starts, and the output goes to an .rts file.
                            digitalTV.SetEncISDBT(true);
                            ret = digitalTV.startMPEGTSCapture(InitWindow.MainPanel.VideoFolder + "\\" + RecordingFileName + ".rts");
                        }
                        else if (InitWindow.MainPanel.CountryCode != (int)TalviVelUtility.TImportDLL.LANGUAGE_CODE.JP)
                        {
                            // For other countries, a program-stream capture goes to .mpg, with
                            // false selecting the non-TS mode of startCapture.
                            ret = digitalTV.startCapture(InitWindow.MainPanel.VideoFolder + "\\" + RecordingFileName + ".mpg", false, dCaptureType);
                        }
                        // The success steps match the TS branch, except that CaptureTSFile is set
                        // to false.
                        if (ret == 0)
                        {
                            if (isSilentRecord && !isMuteMode)
                            {
                                tempMute = true;
                                Mute(1);
                            }

                            if (RecordTimeLimit > 0)
                            {
                                tmRecordingTimeLimit.Tag = 0;
                                tmRecordingTimeLimit.Enabled = true;

                            }
                            if (FileSizeLimit > 0)
                            {
                                tmFileSizeLimit.Enabled = true;
                            }
                            tmDiskFreeSpace.Enabled = true;

                            capturetime = 0;
                            tmCaptureTime.Enabled = true;
                            

                            UpdateDTVStatus(eDTVStatus.Capture);
                            // A PS capture is marked so the stop menu routes through the non-TS
                            // stop branch.
                            CaptureTSFile = false;
                            if (isSubtitleMode)
                            {
                                ShowMessage = false;
                                SetSubtitle();
                                SetSubtitle();
                                ShowMessage = true;
                            }

                            if (isMultiViewMode)
                            {
                                for (int l = 0; l < chCount; l++)
                                {
                                    DigitalType.DVBTCHInfo DVBTCH = new DigitalType.DVBTCHInfo();
                                    int Num = mvChannel[l];
                                    DVBTCH.Frequency = Convert.ToInt32(dInfo[Num].Frequency);
                                    DVBTCH.Bandwidth = dInfo[Num].Bandwidth;
                                    DVBTCH.PMTPID = Convert.ToInt32(dInfo[Num].PMTPID);
                                    DVBTCH.ServiceID = Convert.ToInt32(dInfo[Num].ServiceID);


                                    DVBTCH.Video.PID = Convert.ToInt32(dInfo[Num].VideoPID);
                                    if (DVBTCH.Video.PID == 0)
                                    {
                                        vf[l].pbTop.ImageLocation = InitWindow.UIFolder + "\\Radio.png";
                                        vf[l].pbTop.Left = plTV.Left;
                                        vf[l].pbTop.Top = plTV.Top;
                                        vf[l].pbTop.Width = plTV.Width;
                                        vf[l].pbTop.Height = plTV.Height;
                                        vf[l].pbTop.Visible = true;
                                        vf[l].plTV.Visible = false;
                                    }
                                    else
                                    {
                                        vf[l].pbTop.Visible = false;
                                        vf[l].plTV.Visible = true;
                                    }
                                    DVBTCH.Video.Type = Convert.ToInt32(dInfo[Num].VideoType);
                                    DigitalType.AudioInfo DAudioC = new DigitalType.AudioInfo(Convert.ToInt32(dInfo[Num].AudioType[0]),
                                                                                               Convert.ToInt32(dInfo[Num].AudioPID[0]),
                                                                                               dInfo[Num].AudioDescript[0]);
                                    DVBTCH.Audio.Clear();
                                    DVBTCH.Audio.Add(DAudioC);
                                    DVBTCH.CurrentAudioIndex = 0;
                                    digitalTV.setMultiViewProgram((uint)l, DVBTCH);
                                }
                            }
                        }
                        else
                        {
                            // A failed PS or JP start is logged and the capture type resets to
                            // AV_BOTH.
                            InitWindow.MainPanel.WriteErrorMessage("Capture PS Fail");
                            dCaptureType = DigitalType.CaptureType.AV_BOTH;
                        }
                    }

                }
                else
                {
                    
                    // Stop path. TS decides only whether the multi-view panes are re-sent. Both
                    // branches act only when stopCapture returns 0.
                    if (!TS)
                    {
                        // For a non-TS stop, the multi-view panes are re-tuned after the capture
                        // ends, using the same per-pane build as the start path.
                        if (digitalTV.stopCapture() == 0)
                        {
                            if (isMultiViewMode)
                            {
                                for (int l = 0; l < chCount; l++)
                                {
                                    DigitalType.DVBTCHInfo DVBTCH = new DigitalType.DVBTCHInfo();
                                    int Num = mvChannel[l];
                                    DVBTCH.Frequency = Convert.ToInt32(dInfo[Num].Frequency);
                                    DVBTCH.Bandwidth = dInfo[Num].Bandwidth;
                                    DVBTCH.PMTPID = Convert.ToInt32(dInfo[Num].PMTPID);
                                    DVBTCH.ServiceID = Convert.ToInt32(dInfo[Num].ServiceID);


                                    DVBTCH.Video.PID = Convert.ToInt32(dInfo[Num].VideoPID);
                                    if (DVBTCH.Video.PID == 0)
                                    {
                                        vf[l].pbTop.ImageLocation = InitWindow.UIFolder + "\\Radio.png";
                                        vf[l].pbTop.Left = plTV.Left;
                                        vf[l].pbTop.Top = plTV.Top;
                                        vf[l].pbTop.Width = plTV.Width;
                                        vf[l].pbTop.Height = plTV.Height;
                                        vf[l].pbTop.Visible = true;
                                        vf[l].plTV.Visible = false;
                                    }
                                    else
                                    {
                                        vf[l].pbTop.Visible = false;
                                        vf[l].plTV.Visible = true;
                                    }
                                    DVBTCH.Video.Type = Convert.ToInt32(dInfo[Num].VideoType);
                                    DigitalType.AudioInfo DAudioC = new DigitalType.AudioInfo(Convert.ToInt32(dInfo[Num].AudioType[0]),
                                                                                               Convert.ToInt32(dInfo[Num].AudioPID[0]),
                                                                                               dInfo[Num].AudioDescript[0]);
                                    DVBTCH.Audio.Clear();
                                    DVBTCH.Audio.Add(DAudioC);
                                    DVBTCH.CurrentAudioIndex = 0;
                                    digitalTV.setMultiViewProgram((uint)l, DVBTCH);
                                }
                            }
                            // The recording time label on the start form is cleared.
                            TimeMessage = string.Empty;
                            InitWindow.StartForm.lbTime.Content = TimeMessage;
                            // Unmutes only if this class muted for silent recording, leaving a
                            // user-chosen mute in place.
                            if (tempMute)
                            {
                                tempMute = false;
                                Mute(-1);
                            }
                            // All recording timers stop, including the schedule timer, so a
                            // scheduled recording does not continue after a manual stop.
                            tmRecordingTimeLimit.Enabled = false;
                            tmFileSizeLimit.Enabled = false;
                            tmCaptureTime.Enabled = false;
                            tmSchedule.Enabled = false;
                            tmDiskFreeSpace.Enabled = false;
                            // The capture type returns to AV_BOTH so the next recording defaults
                            // to audio and video unless the channel check changes it again.
                            dCaptureType = DigitalType.CaptureType.AV_BOTH;
                            UpdateDTVStatus(eDTVStatus.Live);
                            if (isSubtitleMode)
                            {
                                ShowMessage = false;
                                SetSubtitle();
                                SetSubtitle();
                                ShowMessage = true;
                            }
                        }
                    }
                    else
                    {
                        // A TS stop skips the multi-view re-tune but otherwise resets the same
                        // state. If stopCapture fails, nothing here changes and the form stays in
                        // capture state.
                        if (digitalTV.stopCapture() == 0)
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
                            tmSchedule.Enabled = false;
                            tmDiskFreeSpace.Enabled = false;
                            dCaptureType = DigitalType.CaptureType.AV_BOTH;
                            UpdateDTVStatus(eDTVStatus.Live);
                            if (isSubtitleMode)
                            {
                                ShowMessage = false;
                                SetSubtitle();
                                SetSubtitle();
                                ShowMessage = true;
                            }
                        }
                    }
                }
            }
            // Reached after every start or stop attempt and when the guard fails. Only the early
            // returns above yield true.
            return false;
        }

        /// <summary>
        /// Starts or stops a capture in the given format with the same Capture convention of &gt; 0
        /// start, &lt; 0 stop and 0 toggle. MPEG2 TS and PS are handed to the bool overload. Other
        /// formats are handled here, with EVR writing a .wmv file and any other format writing a
        /// program-stream .mpg.
        /// </summary>
        public bool Recording(DigitalType.CaptureFormat cFormat, int Capture)
        {
            // Delegation keeps TS and PS behaviour, including the JP handling and CaptureTSFile,
            // in one place.
            if (cFormat == DigitalType.CaptureFormat.MPEG2_TS)
            {
                return Recording(true, Capture);
            }
            if (cFormat == DigitalType.CaptureFormat.MPEG2_PS)
            {
                return Recording(false, Capture);
            }


            // This guard does not check streammode, unlike the bool overload.
            if (digitalTV != null && !isChannelPreviewMode && !isTSMode)
            {
                bool isCaptureMpegMode = false;
                string EncStr = string.Empty;

                // Example: Capture = −1 while no capture is running returns true immediately.
                if (Capture > 0)
                {
                    isCaptureMpegMode = true;
                    if (isCaptureMode)
                        return true;
                }
                else if (Capture < 0)
                {
                    isCaptureMpegMode = false;
                    if (!isCaptureMode)
                        return true;
                }
                else
                {
                    isCaptureMpegMode = !isCaptureMode;
                }

                if (isCaptureMpegMode)
                {
                        // The folder is not re-read from the registry here. It only falls back to
                        // Documents when the current VideoFolder does not exist.
                        if (!Directory.Exists(InitWindow.MainPanel.VideoFolder))
                        {
                            InitWindow.MainPanel.VideoFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + @"\";
                        }

                    if (dInfo.Length > 0 && ChannelNow != -1)
                    {
                        if (dInfo[ChannelNow].VideoPID == 0 && dInfo[ChannelNow].TotalAudioCount != 0)
                        {
                            dCaptureType = DigitalType.CaptureType.ONLY_AUDIO;
                        }

                        // Here the channel name is not shortened to 10 characters.
                        EncStr = "_CH" + dInfo[ChannelNow].CHNum + "_" + dInfo[ChannelNow].CHName;
                        GetCurrentEPG();
                        EncStr += "_" + EPGProgram[2];
                    }

                    // Name selection matches the bool overload: either the registry's user-defined
                    // name or the timestamp followed by the channel and programme suffix.
                    RegistryKey CapturePSKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (CapturePSKey != null)
                    {
                        if (Convert.ToBoolean(CapturePSKey.GetValue("UserDefine", false)))
                        {
                            RecordingFileName = Convert.ToString(CapturePSKey.GetValue("CaptureFileName", "userdefine"));
                        }
                        else
                        {
                            RecordingFileName = string.Format("{0:0000}{1:00}{2:00}_{3:00}{4:00}", System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, System.DateTime.Now.Hour, System.DateTime.Now.Minute) + EncStr;
                        }

                    }
                    else
                    {
                        RecordingFileName = string.Format("{0:0000}{1:00}{2:00}_{3:00}{4:00}", System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, System.DateTime.Now.Hour, System.DateTime.Now.Minute) + EncStr;
                    }

                    RecordingFileName = TalviVelUtility.Utility.CheckAvailableString(RecordingFileName);


                    // EVR gets .wmv and every other format reaching this point gets .mpg. The
                    // duplicate check below uses the same extension.
                    string Extension = ".mpg";
                    if (cFormat == DigitalType.CaptureFormat.EVR)
                    {
                        Extension = ".wmv";
                    }

                    int repeat = 1;
                    string temp = RecordingFileName;
                    while (File.Exists(InitWindow.MainPanel.VideoFolder + "\\" + temp + Extension))
                    {
                        temp = RecordingFileName + "_" + repeat.ToString();
                        repeat++;
                    }
                    RecordingFileName = temp;


                    // EVR capture needs a selected channel, because the video format passed to the
                    // tuner is that channel's VideoType cast to VideoFormat. Without one, ret
                    // stays −1 and the start fails.
                    if (cFormat == DigitalType.CaptureFormat.EVR)
                    {
                        int ret = -1;
                        if (dInfo.Length > 0 && ChannelNow != -1)
                            ret = digitalTV.startCapture(InitWindow.MainPanel.VideoFolder + "\\" + RecordingFileName + ".wmv", DigitalType.CaptureFormat.EVR, dCaptureType, (DigitalType.VideoFormat)dInfo[ChannelNow].VideoType);
                        // Unlike the bool overload, this success path leaves tmDiskFreeSpace and
                        // CaptureTSFile untouched.
                        if (ret == 0)
                        {
                            if (isSilentRecord && !isMuteMode)
                            {
                                tempMute = true;
                                Mute(1);
                            }

                            if (RecordTimeLimit > 0)
                            {
                                tmRecordingTimeLimit.Tag = 0;
                                tmRecordingTimeLimit.Enabled = true;

                            }
                            if (FileSizeLimit > 0)
                            {
                                tmFileSizeLimit.Enabled = true;
                            }
                            // capturetime restarts at zero and the capture-time timer is enabled,
                            // the same as the TS and PS paths.
                            capturetime = 0;
                            tmCaptureTime.Enabled = true;

                            UpdateDTVStatus(eDTVStatus.Capture);
                            if (isSubtitleMode)
                            {
                                ShowMessage = false;
                                SetSubtitle();
                                SetSubtitle();
                                ShowMessage = true;
                            }

                            if (isMultiViewMode)
                            {
                                for (int l = 0; l < chCount; l++)
                                {
                                    DigitalType.DVBTCHInfo DVBTCH = new DigitalType.DVBTCHInfo();
                                    int Num = mvChannel[l];
                                    DVBTCH.Frequency = Convert.ToInt32(dInfo[Num].Frequency);
                                    DVBTCH.Bandwidth = dInfo[Num].Bandwidth;
                                    DVBTCH.PMTPID = Convert.ToInt32(dInfo[Num].PMTPID);
                                    DVBTCH.ServiceID = Convert.ToInt32(dInfo[Num].ServiceID);


                                    DVBTCH.Video.PID = Convert.ToInt32(dInfo[Num].VideoPID);
                                    if (DVBTCH.Video.PID == 0)
                                    {
                                        vf[l].pbTop.ImageLocation = InitWindow.UIFolder + "\\Radio.png";
                                        vf[l].pbTop.Left = plTV.Left;
                                        vf[l].pbTop.Top = plTV.Top;
                                        vf[l].pbTop.Width = plTV.Width;
                                        vf[l].pbTop.Height = plTV.Height;
                                        vf[l].pbTop.Visible = true;
                                        vf[l].plTV.Visible = false;
                                    }
                                    else
                                    {
                                        vf[l].pbTop.Visible = false;
                                        vf[l].plTV.Visible = true;
                                    }
                                    DVBTCH.Video.Type = Convert.ToInt32(dInfo[Num].VideoType);
                                    DigitalType.AudioInfo DAudioC = new DigitalType.AudioInfo(Convert.ToInt32(dInfo[Num].AudioType[0]),
                                                                                               Convert.ToInt32(dInfo[Num].AudioPID[0]),
                                                                                               dInfo[Num].AudioDescript[0]);
                                    DVBTCH.Audio.Clear();
                                    DVBTCH.Audio.Add(DAudioC);
                                    DVBTCH.CurrentAudioIndex = 0;
                                    digitalTV.setMultiViewProgram((uint)l, DVBTCH);
                                }
                            }
                        }
                        else
                        {
                            InitWindow.MainPanel.WriteErrorMessage("Capture WMV Fail");
                            dCaptureType = DigitalType.CaptureType.AV_BOTH;
                        }
                    }
                    else
                    {
                        // Any other format falls back to a program-stream .mpg capture with non-TS
                        // mode.
                        int ret = digitalTV.startCapture(InitWindow.MainPanel.VideoFolder + "\\" + RecordingFileName + ".mpg", false, dCaptureType);
                        if (ret == 0)
                        {
                            if (isSilentRecord && !isMuteMode)
                            {
                                tempMute = true;
                                Mute(1);
                            }

                            if (RecordTimeLimit > 0)
                            {
                                tmRecordingTimeLimit.Tag = 0;
                                tmRecordingTimeLimit.Enabled = true;

                            }
                            if (FileSizeLimit > 0)
                            {
                                tmFileSizeLimit.Enabled = true;
                            }
                            capturetime = 0;
                            tmCaptureTime.Enabled = true;

                            UpdateDTVStatus(eDTVStatus.Capture);
                            if (isSubtitleMode)
                            {
                                ShowMessage = false;
                                SetSubtitle();
                                SetSubtitle();
                                ShowMessage = true;
                            }

                            if (isMultiViewMode)
                            {
                                for (int l = 0; l < chCount; l++)
                                {
                                    DigitalType.DVBTCHInfo DVBTCH = new DigitalType.DVBTCHInfo();
                                    int Num = mvChannel[l];
                                    DVBTCH.Frequency = Convert.ToInt32(dInfo[Num].Frequency);
                                    DVBTCH.Bandwidth = dInfo[Num].Bandwidth;
                                    DVBTCH.PMTPID = Convert.ToInt32(dInfo[Num].PMTPID);
                                    DVBTCH.ServiceID = Convert.ToInt32(dInfo[Num].ServiceID);


                                    DVBTCH.Video.PID = Convert.ToInt32(dInfo[Num].VideoPID);
                                    if (DVBTCH.Video.PID == 0)
                                    {
                                        vf[l].pbTop.ImageLocation = InitWindow.UIFolder + "\\Radio.png";
                                        vf[l].pbTop.Left = plTV.Left;
                                        vf[l].pbTop.Top = plTV.Top;
                                        vf[l].pbTop.Width = plTV.Width;
                                        vf[l].pbTop.Height = plTV.Height;
                                        vf[l].pbTop.Visible = true;
                                        vf[l].plTV.Visible = false;
                                    }
                                    else
                                    {
                                        vf[l].pbTop.Visible = false;
                                        vf[l].plTV.Visible = true;
                                    }
                                    DVBTCH.Video.Type = Convert.ToInt32(dInfo[Num].VideoType);
                                    DigitalType.AudioInfo DAudioC = new DigitalType.AudioInfo(Convert.ToInt32(dInfo[Num].AudioType[0]),
                                                                                               Convert.ToInt32(dInfo[Num].AudioPID[0]),
                                                                                               dInfo[Num].AudioDescript[0]);
                                    DVBTCH.Audio.Clear();
                                    DVBTCH.Audio.Add(DAudioC);
                                    DVBTCH.CurrentAudioIndex = 0;
                                    digitalTV.setMultiViewProgram((uint)l, DVBTCH);
                                }
                            }
                        }
                        else
                        {
                            InitWindow.MainPanel.WriteErrorMessage("Capture PS Fail");
                            dCaptureType = DigitalType.CaptureType.AV_BOTH;
                        }
                    }

                }
                else
                {
                    // Stop path for non-TS formats. If stopCapture returns non-zero, the form
                    // stays in capture state.
                    if (digitalTV.stopCapture() == 0)
                    {
                        if (cFormat != DigitalType.CaptureFormat.MPEG2_TS && isMultiViewMode)
                        {
                            for (int l = 0; l < chCount; l++)
                            {
                                DigitalType.DVBTCHInfo DVBTCH = new DigitalType.DVBTCHInfo();
                                int Num = mvChannel[l];
                                DVBTCH.Frequency = Convert.ToInt32(dInfo[Num].Frequency);
                                DVBTCH.Bandwidth = dInfo[Num].Bandwidth;
                                DVBTCH.PMTPID = Convert.ToInt32(dInfo[Num].PMTPID);
                                DVBTCH.ServiceID = Convert.ToInt32(dInfo[Num].ServiceID);


                                DVBTCH.Video.PID = Convert.ToInt32(dInfo[Num].VideoPID);
                                if (DVBTCH.Video.PID == 0)
                                {
                                    vf[l].pbTop.ImageLocation = InitWindow.UIFolder + "\\Radio.png";
                                    vf[l].pbTop.Left = plTV.Left;
                                    vf[l].pbTop.Top = plTV.Top;
                                    vf[l].pbTop.Width = plTV.Width;
                                    vf[l].pbTop.Height = plTV.Height;
                                    vf[l].pbTop.Visible = true;
                                    vf[l].plTV.Visible = false;
                                }
                                else
                                {
                                    vf[l].pbTop.Visible = false;
                                    vf[l].plTV.Visible = true;
                                }
                                DVBTCH.Video.Type = Convert.ToInt32(dInfo[Num].VideoType);
                                DigitalType.AudioInfo DAudioC = new DigitalType.AudioInfo(Convert.ToInt32(dInfo[Num].AudioType[0]),
                                                                                           Convert.ToInt32(dInfo[Num].AudioPID[0]),
                                                                                           dInfo[Num].AudioDescript[0]);
                                DVBTCH.Audio.Clear();
                                DVBTCH.Audio.Add(DAudioC);
                                DVBTCH.CurrentAudioIndex = 0;
                                digitalTV.setMultiViewProgram((uint)l, DVBTCH);
                            }
                        }
                        // Resets the time label, undoes any silent-record mute, disables the
                        // limit, capture-time and schedule timers, and returns the status to Live.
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
                        tmSchedule.Enabled = false;
                        dCaptureType = DigitalType.CaptureType.AV_BOTH;
                        UpdateDTVStatus(eDTVStatus.Live);
                        if (isSubtitleMode)
                        {
                            ShowMessage = false;
                            SetSubtitle();
                            SetSubtitle();
                            ShowMessage = true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Stops whichever capture is running, using CaptureTSFile to choose the TS or non-TS stop
        /// branch. Capture −1 makes the call a no-op returning true when nothing is recording.
        /// </summary>
        private void msiStopCapture_Click(object sender, EventArgs e)
        {
            if (CaptureTSFile)
            {
                Recording(true, -1);
            }
            else
            {
                Recording(false, -1);
            }
        }

        /// <summary>
        /// Counts ticks in the timer's Tag and stops the recording once the count reaches
        /// RecordTimeLimit.
        /// </summary>
        private void tmRecordingTimeLimit_Tick(object sender, EventArgs e)
        {
            // While a schedule timer is running, this timer switches itself off. The current tick
            // still counts and can still stop the recording.
            if (tmSchedule.Enabled)
            {
                tmRecordingTimeLimit.Enabled = false;
            }

            // Example: with RecordTimeLimit 3, the Tag goes 0→1 and 1→2, and on the third tick 3 ≥
            // 3 triggers the stop.
            int CaptureTime = Convert.ToInt32(tmRecordingTimeLimit.Tag);
            CaptureTime++;
            // The stop goes through the non-TS branch, which re-tunes multi-view panes, and that
            // branch disables this timer when stopCapture succeeds.
            if (CaptureTime >= RecordTimeLimit)
            {
                Recording(false, -1);
            }
            tmRecordingTimeLimit.Tag = CaptureTime;
        }
    }
}
