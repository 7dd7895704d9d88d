/*
 * Runs the channel-preview mosaic and the capture workflow of the analog TV form. In preview mode,
 * ChPreviewtimer_Tick steps through the channels whose IsLock is set. On each step it snapshots
 * the shown channel into a numbered bitmap in the settings folder and points a tile of the pb
 * array at that file. One of the three image-list builders creates the tiles, and FreeImageList
 * disposes them and deletes the bitmaps. Recording starts, stops or toggles capture on analogTV,
 * and arms timers whose ticks call Recording(-1) when a time, size or schedule limit is hit. The
 * format menu handlers store the choice in the registry, set presets and then toggle capture
 * through Recording(0).
 */
using DeviceInfo;
using TalviVelUtility;
using TalviVel.GC;
using AnalogType = TalviVel.GC.AnalogType;
using TalviVel.GC.DigitalType;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

// Analog TV form
namespace VelneBex
{
  public partial class ATVForm : Form
  {
    private void ChPreviewtimer_Tick(object sender, EventArgs e)
    {
        // The timer is switched off for the whole tick, so a slow snapshot, channel switch or the
        // DoEvents call below can't start a second tick; it is switched back on at the end only
        // while preview mode is still active.
        ChPreviewtimer.Enabled = false;
        // The snapshot file is named after the tile it will fill, so tile ImageIndex always shows
        // SettingFolder\ImageIndex.bmp.
        var str = ImageIndex.ToString();
        var last = previewch;
        var current = ChannelNow;
        // Walks forward cyclically from the last previewed channel to the next one with IsLock set
        // that is neither the channel now playing nor parental-locked. Example: with five channels
        // and previewch 3, it tries 4 and then wraps to 0.
        do
        {
            last++;
            last %= aInfo.Length;
        }
        while (!aInfo[last].IsLock || last == current || aInfo[last].BeParentalLocked);
        // The snapshot is taken before switching, so it captures the channel that has been showing
        // since the last tick (previewch), not the one chosen above.
        analogTV.doSnapshot(InitWindow.SettingFolder + "\\", ref str, true);
        if (SwitchChannel(last, true))
        {
            // The tile is tagged with the channel its new snapshot came from, and a double-click
            // on it switches to that channel.
            pb[ImageIndex].Tag = previewch;
            previewch = last;
            // In the b345 branch, x counts tiles filled in the current row and y is the row, and
            // the live video panel plTV moves to the next grid cell. Example with num 3: when x
            // reaches 3, y advances (wrapping modulo 3) and plTV.Top moves down; x is folded back
            // to 0, so plTV.Left becomes 0 and x becomes 1.
            if (b345)
            {
                if (x / num >= 1)
                {
                    y = y + 1;
                    y = y % num;
                    plTV.Top = iTop * y;
                }
                x = x % num;
                plTV.Left = iLeft * x;
                x = x + 1;
                // TopPanel is sized and placed exactly over plTV, so it follows the live picture
                // from cell to cell.
                TopPanel.Left = plTV.Left;
                TopPanel.Top = plTV.Top;
                TopPanel.Width = plTV.Width;
                TopPanel.Height = plTV.Height;
                pb[ImageIndex].ImageLocation = InitWindow.SettingFolder + "\\" + ImageIndex + ".bmp";
                ImageIndex++;
                // The index wraps at num*num, the tile count of the square grid built by
                // CreateImageList.
                ImageIndex = ImageIndex % (num * num);
            }
            else
            {
                pb[ImageIndex].ImageLocation = InitWindow.SettingFolder + "\\" + ImageIndex + ".bmp";
                ImageIndex++;
                // In the other layouts there are num tiles, so the index wraps at num.
                ImageIndex = ImageIndex % num;
            }
        }
        // Lets pending UI messages run, including the repaint of the tile whose ImageLocation just
        // changed, before the timer is re-armed.
        System.Windows.Forms.Application.DoEvents();
        if (!isChannelPreviewMode)
            return;
        ChPreviewtimer.Enabled = true;
    }

    /// <summary>
    /// Builds a count x count grid of tiles that together fill the form. Width and height use
    /// integer division, so a few pixels may be left at the right and bottom edges. Example with
    /// count 3: index 5 lands in row 5/3 = 1 and column 5%3 = 2, at Top = height and Left =
    /// 2*width.
    /// </summary>
    private void CreateImageList(int count)
    {
        int width = Width / count;
        int height = Height / count;
        pb = new PictureBox[count * count];
        for (var index = 0; index < count * count; ++index)
        {
            pb[index] = new PictureBox();
            pb[index].BackColor = System.Drawing.Color.Black;
            pb[index].BackgroundImageLayout = ImageLayout.Stretch;
            // Each tile is added to the form's Controls, so FreeImageList must dispose them to
            // remove them from the form.
            Controls.Add(pb[index]);
            pb[index].Width = width;
            pb[index].Height = height;
            pb[index].Top = index / count * height;
            pb[index].Left = index % count * width;
            pb[index].SizeMode = PictureBoxSizeMode.StretchImage;
            pb[index].MouseDoubleClick += ATVForm_MouseDoubleClick;
        }
    }

    /// <summary>
    /// Any click on a tile leaves preview mode before the tag is checked, even if no switch
    /// follows.
    /// </summary>
    private void ATVForm_MouseDoubleClick(object sender, MouseEventArgs e)
    {
        StopChannelPreview();
        // Convert.ToInt32 on a null Tag gives 0, so a tile that has never been tagged falls into
        // the early return below. Tags of 0 or below never trigger a switch.
        int tag = Convert.ToInt32((sender as PictureBox).Tag);
        if (tag <= 0)
        return;
        SwitchChannel(Convert.ToInt32((sender as PictureBox).Tag), false);
    }

    /// <summary>
    /// Lays out num tiles of one third of the form's size in an L shape: down the left column, then
    /// along the bottom row. The fixed placements use indices 0 to 4, so num must be at least 5;
    /// any further tiles stay at the top-left corner.
    /// </summary>
    private void CreateLImageList()
    {
        int width = Width / 3;
        int height = Height / 3;

        pb = new PictureBox[num];

        for (var index = 0; index < num; ++index)
        {
        pb[index] = new PictureBox();
        pb[index].BackColor = System.Drawing.Color.Black;
        pb[index].BackgroundImageLayout = ImageLayout.Stretch;
        Controls.Add(pb[index]);
        pb[index].Width = width;
        pb[index].Height = height;
        pb[index].SizeMode = PictureBoxSizeMode.StretchImage;
        pb[index].MouseDoubleClick += ATVForm_MouseDoubleClick;
        }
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
    /// Places eight third-sized tiles around the border of a 3x3 grid, leaving the centre cell
    /// uncovered. The placements use indices 0 to 7, so num must be at least 8.
    /// </summary>
    private void CreateCircleImageList()
    {
        int width = Width / 3;
        int height = Height / 3;

        pb = new PictureBox[num];

        for (var index = 0; index < num; ++index)
        {
        pb[index] = new PictureBox();
        pb[index].BackColor = System.Drawing.Color.Black;
        pb[index].BackgroundImageLayout = ImageLayout.Stretch;
        Controls.Add(pb[index]);
        pb[index].Width = width;
        pb[index].Height = height;
        pb[index].SizeMode = PictureBoxSizeMode.StretchImage;
        pb[index].MouseDoubleClick += ATVForm_MouseDoubleClick;
        }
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
    /// Disposes every tile and deletes the bitmap with the same index from the settings folder. The
    /// file names match those written by ChPreviewtimer_Tick only while pb.Length equals the number
    /// of tiles used there.
    /// </summary>
    private void FreeImageList()
    {
        for (var index = 0; index < pb.Length; ++index)
        {
        pb[index].Dispose();
        if (File.Exists(InitWindow.SettingFolder + "\\" + index.ToString() + ".bmp"))
        {
            // A file that can't be deleted is logged, and the loop goes on with the next tile.
            try
            {
            File.Delete(InitWindow.SettingFolder + "\\" + index.ToString() + ".bmp");
            }
            catch (Exception ex)
            {
            InitWindow.MainPanel.WriteErrorMessage("FreeImageList error:" + ex.Message);
            }
        }
        }
    }

    /// <summary>
    /// Capture &gt; 0 means start, Capture &lt; 0 means stop and 0 toggles the current state.
    /// Asking for the state already in effect returns true without doing anything. It returns false
    /// when there is no analogTV, when preview or TS mode is active, or when starting fails.
    /// </summary>
    public bool Recording(int Capture)
    {
      if (analogTV == null || isChannelPreviewMode || isTSMode)
        return false;
      var flag = false;
      var str = string.Empty;
      if (Capture > 0)
      {
        flag = true;
        if (isCaptureMode)
          return true;
      }
      else if (Capture < 0)
      {
        flag = false;
        if (!isCaptureMode)
          return true;
      }
      else
        flag = !isCaptureMode;
      // The stop path ends capture, returns the status to Live and resets the audio mode to
      // normal. It undoes the temporary mute set for a silent recording, and for tuner inputs it
      // re-applies the stored video position of the current channel. It then disables every limit
      // timer, including tmSchedule, which is what makes the schedule timer fire only once.
      if (!flag)
      {
        analogTV.stopCapture();
            UpdateATVStatus(eATVStatus.Live);
        CaptureAudioMode = 0;
        if (tempMute)
        {
          tempMute = false;
          Mute(-1);
        }
        if (isAntennaMode || isCableMode)
        {
          if (ChannelNow != -1 && aInfo.Length > 0)
            analogTV.adjustVideoPos(aInfo[ChannelNow].VMPTop, aInfo[ChannelNow].VMPHeight, aInfo[ChannelNow].VMPLeft, aInfo[ChannelNow].VMPWidth);
        }
        tmRecordingTimeLimit.Enabled = false;
        tmFileSizeLimit.Enabled = false;
        tmCaptureTime.Enabled = false;
        tmSchedule.Enabled = false;
        tmDiskFreeSpace.Enabled = false;
        TimeMessage = string.Empty;
        InitWindow.StartForm.lbTime.Content = TimeMessage;
        return true;
      }
      // Closed caption and teletext are set up again before capture starts, when those modes are
      // on.
      if (isCloseCaptionMode)
        SetCloseCaption();
      if (isTeletextMode)
        SetTeletext();
      RegistryKey registryKey1 = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
      if (registryKey1 != null)
      {
        // The output folder is read again on every start. It falls back to the user's Documents
        // folder when the VideoPath value is missing or points to a folder that doesn't exist.
        InitWindow.MainPanel.VideoFolder = registryKey1.GetValue("VideoPath", (object) Environment.GetFolderPath(Environment.SpecialFolder.Personal)).ToString();
        if (!Directory.Exists(InitWindow.MainPanel.VideoFolder))
          InitWindow.MainPanel.VideoFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\";
      }
      var bitRateKbps = 2000;
      try
      {
        bitRateKbps = CaptureBitrate;
      }
      catch (Exception ex)
      {
        InitWindow.MainPanel.WriteErrorMessage("Bitrate format error : " + ex.Message);
        return false;
      }
      // Accepts 300 to 9999 kbps. The encoder takes bits per second, so 2000 kbps becomes
      // 2,000,000.
      if (bitRateKbps < 300 || bitRateKbps > 9999)
      {
        InitWindow.MainPanel.WriteErrorMessage("Bitrate out of range.");
        return false;
      }
      var encParam = new AnalogType.EncParam();
      encParam.pVideoSize = new AnalogType.Resolution();
      encParam.bitRate = bitRateKbps * 1000;
      encParam.captureFormat = CaptureFormatItemToCaptureFormatList(CaptureFormat);
      var Standard = AnalogType.VideoStandard.vsNone;
      List<AnalogType.Resolution> resList = new List<AnalogType.Resolution>();
      analogTV.getVideoStandard(ref Standard);
      if (InitWindow.MainPanel.DeviceIs[this.DeviceID].isNXP713x)
      {
        analogTV.getAvailableResolution(resList);
      }
      else if (InitWindow.MainPanel.DeviceIs[this.DeviceID].is23888)
      {
        analogTV.getAvailableResolution(resList);
      }
      else
      {
        analogTV.getAvailableResolution(resList);
      }
      // NXP7160 devices always record at 768x480. Other devices take the size chosen by
      // CheckResolution from the video standard, the configured resolution and the sizes the
      // device reports.
      if (InitWindow.MainPanel.DeviceIs[this.DeviceID].isNXP7160)
      {
        encParam.pVideoSize.width = 768;
        encParam.pVideoSize.height = 480;
      }
      else
      {
        int width;
        int height;
        InitWindow.MainPanel.CheckResolution(Standard, CaptureResolution, resList, out width, out height);
        encParam.pVideoSize.width = width;
        encParam.pVideoSize.height = height;
      }
      // A ratio of 1.5 or less counts as 4:3. Example: 720x480 gives exactly 1.5, so 4:3; 640x368
      // gives about 1.74, so 16:9.
      if ((float) encParam.pVideoSize.width / encParam.pVideoSize.height <= 1.5)
      {
        encParam.aspectRatio = AnalogType.AspectRatio.ar4_3;
      }
      else
      {
        encParam.aspectRatio = AnalogType.AspectRatio.ar16_9;
      }
      encParam.quality = CaptureQuality;
      // Only antenna and cable inputs with a valid current channel add the "_CH<number>_<name>"
      // suffix to the default name.
      if (aInfo.Length > 0 && ChannelNow != -1)
      {
        if (isAntennaMode || isCableMode)
          str = "_CH" + aInfo[ChannelNow].CHNum.ToString() + "_" + aInfo[ChannelNow].CHName;
      }
      RegistryKey registryKey2 = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
      if (registryKey2 != null)
      {
        // A user-defined name replaces the timestamp name. The timestamp name is a four-digit year
        // followed by a two-digit month, day, hour and minute, plus the channel suffix.
        if (Convert.ToBoolean(registryKey2.GetValue("UserDefine", (object) false)))
          RecordingFileName = Convert.ToString(registryKey2.GetValue("CaptureFileName", (object) "userdefine"));
        else
          RecordingFileName = string.Format("{0:0000}{1:00}{2:00}_{3:00}{4:00}", (object)DateTime.Now.Year, (object)DateTime.Now.Month, (object)DateTime.Now.Day, (object)DateTime.Now.Hour, (object) DateTime.Now.Minute) + str;
      }
      else
        RecordingFileName = string.Format("{0:0000}{1:00}{2:00}_{3:00}{4:00}", (object)DateTime.Now.Year, (object)DateTime.Now.Month, (object)DateTime.Now.Day, (object)DateTime.Now.Hour, (object) DateTime.Now.Minute) + str;
      RecordingFileName = Utility.CheckAvailableString(RecordingFileName);
      var extension = string.Empty;
      // This mapping from format to extension must match the one in tmFileSizeLimit_Tick, because
      // that timer rebuilds the path to measure the file.
      switch(CaptureFormat)
      {
        case PanelForm.CaptureFormatList.MPEG1:
        case PanelForm.CaptureFormatList.VCD:
        case PanelForm.CaptureFormatList.MPEG2:
        case PanelForm.CaptureFormatList.DivX:
        case PanelForm.CaptureFormatList.AAC:
          extension += ".mpg";
          break;
        case PanelForm.CaptureFormatList.DVD:
        case PanelForm.CaptureFormatList.AVI:
        case PanelForm.CaptureFormatList.Xvid:
          extension += ".avi";
          break;
        case PanelForm.CaptureFormatList.MPEG4:
        case PanelForm.CaptureFormatList.MPEG4_PSP:
        case PanelForm.CaptureFormatList.MPEG4_iPod:
        case PanelForm.CaptureFormatList.H264:
        case PanelForm.CaptureFormatList.H264_PSP_LOW:
        case PanelForm.CaptureFormatList.H264_PSP_LOW_169:
        case PanelForm.CaptureFormatList.H264_iPod_LOW:
        case PanelForm.CaptureFormatList.H264_iPod_LOW_169:
        case PanelForm.CaptureFormatList.H264_PSP_HIGH:
        case PanelForm.CaptureFormatList.H264_PSP_HIGH_169:
        case PanelForm.CaptureFormatList.H264_iPod_HIGH:
        case PanelForm.CaptureFormatList.H264_iPod_HIGH_169:
        case PanelForm.CaptureFormatList.H264_iPhone_LOW:
        case PanelForm.CaptureFormatList.H264_iPhone_LOW_169:
        case PanelForm.CaptureFormatList.H264_iPhone_HIGH:
        case PanelForm.CaptureFormatList.H264_iPhone_HIGH_169:
        case PanelForm.CaptureFormatList.H264_iPad_HIGH:
        case PanelForm.CaptureFormatList.H264_iPad_HIGH_169:
        case PanelForm.CaptureFormatList.M101:
        case PanelForm.CaptureFormatList.M102:
          extension += ".mp4";
          break;
        case PanelForm.CaptureFormatList.WAVE:
          extension += ".wav";
          break;
        case PanelForm.CaptureFormatList.WMA:
          extension += ".wma";
          break;
        case PanelForm.CaptureFormatList.WMV:
          extension += ".wmv";
          break;
        default:
          extension += ".mpg";
          break;
      }
      // Finds a name that doesn't collide with an existing file. Example: if X.mpg and X_1.mpg
      // exist, the recording becomes X_2.
      var repeat = 1;
      var fileName = RecordingFileName;
      while (File.Exists(InitWindow.MainPanel.VideoFolder + "\\" + fileName + extension))
      {
        fileName = RecordingFileName + "_" + repeat.ToString();
        ++repeat;
      }
      RecordingFileName = fileName;
      encParam.pFilePath = InitWindow.MainPanel.VideoFolder + "\\";
      encParam.pFileBaseName = RecordingFileName;
      // Composite, S-Video, YPbPr and serial digital inputs use 30 fps when their standard setting
      // is 0 and 25 fps otherwise. For tuner inputs, frameRate is not assigned here.
      if(isCompositeMode)
      {
        if (InitWindow.MainPanel.CompositeStandard == 0)
          encParam.frameRate = AnalogType.FrameRate.fr30;
        else
          encParam.frameRate = AnalogType.FrameRate.fr25;
      }
      else if(isSVideoMode)
      {
        if (InitWindow.MainPanel.SVideoStandard == 0)
          encParam.frameRate = AnalogType.FrameRate.fr30;
        else
          encParam.frameRate = AnalogType.FrameRate.fr25;
      }
      else if(isYPbPrMode)
      {
        if (InitWindow.MainPanel.YpbprStandard == 0)
          encParam.frameRate = AnalogType.FrameRate.fr30;
        else
          encParam.frameRate = AnalogType.FrameRate.fr25;
      }
      else if (isSerialDigitalMode)
      {
        if (InitWindow.MainPanel.YpbprStandard == 0)
          encParam.frameRate = AnalogType.FrameRate.fr30;
        else
          encParam.frameRate = AnalogType.FrameRate.fr25;
      }
      // CaptureAudioMode 1 records video only and 2 records audio only. Any other value records
      // both.
      switch (CaptureAudioMode)
      {
        case 0:
          encParam.captureType = AnalogType.CaptureType.ctNormal;
          break;
        case 1:
          encParam.captureType = AnalogType.CaptureType.ctOnlyVideo;
          break;
        case 2:
          encParam.captureType = AnalogType.CaptureType.ctOnlyAudio;
          break;
        default:
          encParam.captureType = AnalogType.CaptureType.ctNormal;
          break;
      }
      // A non-zero return from startCapture is logged, and nothing else changes: no timers are
      // armed and the status stays as it was.
      var ret = analogTV.startCapture(encParam);
      if (ret != 0)
      {
        InitWindow.MainPanel.WriteErrorMessage("Start captrue fail : " + ret.ToString() + Environment.NewLine);
        return false;
      }
      // A silent recording mutes only when the user hasn't muted already, and tempMute records
      // this so the stop path unmutes.
      if (isSilentRecord && !isMuteMode)
      {
        tempMute = true;
        Mute(1);
      }
      if (RecordTimeLimit > 0)
      {
        // The Tag holds the tick count that tmRecordingTimeLimit_Tick compares with
        // RecordTimeLimit, so it must be reset for each recording.
        tmRecordingTimeLimit.Tag = 0;
        tmRecordingTimeLimit.Enabled = true;
      }
      if (FileSizeLimit > 0)
        tmFileSizeLimit.Enabled = true;
      tmDiskFreeSpace.Enabled = true;
      UpdateATVStatus(eATVStatus.Capture);
      // Counting for the elapsed-time display starts from zero for each recording.
      capturetime = 0;
      tmCaptureTime.Enabled = true;
      return true;
    }

    /// <summary>
    /// Toggles, so the same menu item both starts and stops capture.
    /// </summary>
    private void msiCapture_Click(object sender, EventArgs e) => Recording(0);

    private void msiStopCapture_Click(object sender, EventArgs e) => Recording(-1);

    /// <summary>
    /// Counts ticks in the timer's Tag and stops capture once the count reaches RecordTimeLimit, so
    /// the limit is measured in timer intervals. When a scheduled recording is running, this timer
    /// switches itself off, but the current tick still counts and checks.
    /// </summary>
    private void tmRecordingTimeLimit_Tick(object sender, EventArgs e)
    {
      if (tmSchedule.Enabled)
        tmRecordingTimeLimit.Enabled = false;
      var num = Convert.ToInt32(tmRecordingTimeLimit.Tag);
      ++num;
      if (num >= RecordTimeLimit)
        Recording(-1);
      tmRecordingTimeLimit.Tag = num;
    }

    /// <summary>
    /// Stops capture once the output file grows past FileSizeLimit megabytes. When a scheduled
    /// recording is running, this timer switches itself off after this tick.
    /// </summary>
    private void tmFileSizeLimit_Tick(object sender, EventArgs e)
    {
      if (tmSchedule.Enabled)
        tmFileSizeLimit.Enabled = false;
      try
      {
        var str = InitWindow.MainPanel.VideoFolder + "\\" + RecordingFileName;
        switch (CaptureFormat)
        {
          case PanelForm.CaptureFormatList.MPEG1:
          case PanelForm.CaptureFormatList.VCD:
          case PanelForm.CaptureFormatList.MPEG2:
          case PanelForm.CaptureFormatList.DivX:
          case PanelForm.CaptureFormatList.AAC:
            str += ".mpg";
            break;
          case PanelForm.CaptureFormatList.DVD:
          case PanelForm.CaptureFormatList.AVI:
          case PanelForm.CaptureFormatList.Xvid:
            str += ".avi";
            break;
          case PanelForm.CaptureFormatList.MPEG4:
          case PanelForm.CaptureFormatList.MPEG4_PSP:
          case PanelForm.CaptureFormatList.MPEG4_iPod:
          case PanelForm.CaptureFormatList.H264:
          case PanelForm.CaptureFormatList.H264_PSP_LOW:
          case PanelForm.CaptureFormatList.H264_PSP_LOW_169:
          case PanelForm.CaptureFormatList.H264_iPod_LOW:
          case PanelForm.CaptureFormatList.H264_iPod_LOW_169:
          case PanelForm.CaptureFormatList.H264_PSP_HIGH:
          case PanelForm.CaptureFormatList.H264_PSP_HIGH_169:
          case PanelForm.CaptureFormatList.H264_iPod_HIGH:
          case PanelForm.CaptureFormatList.H264_iPod_HIGH_169:
          case PanelForm.CaptureFormatList.H264_iPhone_LOW:
          case PanelForm.CaptureFormatList.H264_iPhone_LOW_169:
          case PanelForm.CaptureFormatList.H264_iPhone_HIGH:
          case PanelForm.CaptureFormatList.H264_iPhone_HIGH_169:
          case PanelForm.CaptureFormatList.H264_iPad_HIGH:
          case PanelForm.CaptureFormatList.H264_iPad_HIGH_169:
          case PanelForm.CaptureFormatList.M101:
          case PanelForm.CaptureFormatList.M102:
            str += ".mp4";
            break;
          case PanelForm.CaptureFormatList.WAVE:
            str += ".wav";
            break;
          case PanelForm.CaptureFormatList.WMA:
            str += ".wma";
            break;
          case PanelForm.CaptureFormatList.WMV:
            str += ".wmv";
            break;
          default:
            str += ".mpg";
            break;
        }
        // Integer division by 1024 twice gives whole MiB, rounded down. Example: 1,572,864 bytes
        // gives 1, so capture stops only when the size is strictly above the limit.
        var num = new FileInfo(str).Length / 1024L / 1024L;
        if (num <= FileSizeLimit)
          return;
        Recording(-1);
      }
      catch (Exception ex)
      {
        // Any exception while reading the size, such as the file not existing yet, is logged, and
        // capture goes on.
        InitWindow.MainPanel.WriteErrorMessage("FileSizeLimit error: " + ex.Message);
      }
    }

    /// <summary>
    /// Fires once after the scheduled duration, because Recording(-1) disables tmSchedule. It then
    /// sends message 9502 to a window titled "Scheduled Record" if one exists.
    /// </summary>
    private void tmSchedule_Tick(object sender, EventArgs e)
    {
      Recording(-1);
      var windowName = "Scheduled Record";
      var hWnd = Utility.FindWindow((string) null, windowName);
      if (hWnd == 0)
        return;
      Utility.SendMessage(hWnd, 9502, 0, 0);
    }

    /// <summary>
    /// A scheduled recording (the panel's message 9501): tunes the item's channel, starts capture
    /// and lets tmSchedule end it after the item's duration.
    /// </summary>
    public void StartScheduledRecord(int channel, TimeSpan duration)
    {
      // The result of the channel switch is ignored; capture is attempted on whatever channel is
      // current.
      SwitchChannel(channel, true);
      // Recording(1) only starts, so a capture that is already running is kept and the schedule
      // timer is still armed for it.
      if (!Recording(1))
        return;
      // The duration becomes the one-shot delay in milliseconds. Example: 1 h 30 min gives
      // 5,400,000 ms.
      tmSchedule.Interval = (int) duration.TotalMilliseconds;
      tmSchedule.Enabled = true;
    }

    /// <summary>
    /// Each format handler follows the same pattern: persist the choice under ACaptureFormat, set
    /// CaptureFormat (and for presets also the bitrate and resolution), then toggle capture. If the
    /// application's registry key is missing, nothing changes. Because Recording(0) toggles,
    /// picking a format while recording stops the recording.
    /// </summary>
    private void msiMPEG1_Click(object sender, EventArgs e)
    {
      var registryKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
      if (registryKey == null)
        return;
      registryKey.SetValue("ACaptureFormat", "MPEG1");
      CaptureFormat = PanelForm.CaptureFormatList.MPEG1;
      Recording(0);
    }

    private void msiVCD_Click(object sender, EventArgs e)
    {
      var registryKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
      if (registryKey == null)
        return;
      registryKey.SetValue("ACaptureFormat", "VCD");
      CaptureFormat = PanelForm.CaptureFormatList.VCD;
      // The VCD preset is 1350 kbps at 320x240.
      CaptureBitrate = 1350;
      CaptureResolution = PanelForm.eResolution.Resolution_320x240;
      Recording(0);
    }

    private void msiMPEG2_Click(object sender, EventArgs e)
    {
      var registryKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
      if (registryKey == null)
        return;
      registryKey.SetValue("ACaptureFormat", "MPEG2");
      CaptureFormat = PanelForm.CaptureFormatList.MPEG2;
      Recording(0);
    }

    private void msiDVD_Click(object sender, EventArgs e)
    {
      var registryKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
      if (registryKey == null)
        return;
      registryKey.SetValue("ACaptureFormat", "DVD");
      CaptureFormat = PanelForm.CaptureFormatList.DVD;
      // The DVD preset is 3950 kbps at 640x480.
      CaptureBitrate = 3950;
      CaptureResolution = PanelForm.eResolution.Resolution_640x480;
      Recording(0);
    }

    private void msiAVI_Click(object sender, EventArgs e)
    {
      var registryKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
      if (registryKey == null)
        return;
      registryKey.SetValue("ACaptureFormat", "AVI");
      CaptureFormat = PanelForm.CaptureFormatList.AVI;
      Recording(0);
    }

    private void msiMPEG4_Click(object sender, EventArgs e)
    {
      var registryKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
      if (registryKey == null)
        return;
      registryKey.SetValue("ACaptureFormat", "MPEG4");
      CaptureFormat = PanelForm.CaptureFormatList.MPEG4;
      Recording(0);
    }

    private void msiMPEG4_PSP_Click(object sender, EventArgs e)
    {
      var registryKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
      if (registryKey == null)
        return;
      // This handler stores the localized menu text returned by GetLanuageString, with the English
      // text as the fallback, instead of a plain format key.
      registryKey.SetValue("ACaptureFormat", Utility.GetLanuageString("H264_PSP_HIGH", "PSP[High 4:3]"));
      CaptureFormat = PanelForm.CaptureFormatList.H264_PSP_HIGH;
      CaptureBitrate = 1024;
      CaptureResolution = PanelForm.eResolution.Resolution_640x480;
      Recording(0);
    }

    private void msiMPEG4_iPod_Click(object sender, EventArgs e)
    {
      var registryKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
      if (registryKey == null)
        return;
      registryKey.SetValue("ACaptureFormat", Utility.GetLanuageString("H264_iPod_HIGH", "iPod[High 4:3]"));
      CaptureFormat = PanelForm.CaptureFormatList.H264_iPod_HIGH;
      CaptureBitrate = 1024;
      CaptureResolution = PanelForm.eResolution.Resolution_640x480;
      Recording(0);
    }

    private void msiH264_Click(object sender, EventArgs e)
    {
      var registryKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
      if (registryKey == null)
        return;
      registryKey.SetValue("ACaptureFormat", Utility.GetLanuageString("H264", "H264"));
      CaptureFormat = PanelForm.CaptureFormatList.H264;
      Recording(0);
    }

    private void msiH264_PSP_Click(object sender, EventArgs e)
    {
      var registryKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
      if (registryKey == null)
        return;
      registryKey.SetValue("ACaptureFormat", Utility.GetLanuageString("H264_PSP_LOW", "PSP[Low 4:3]"));
      CaptureFormat = PanelForm.CaptureFormatList.H264_PSP_LOW;
      // Low presets use 384 or 512 kbps at small sizes. All preset bitrates lie inside the 300 to
      // 9999 kbps range that Recording accepts.
      CaptureBitrate = 384;
      CaptureResolution = PanelForm.eResolution.Resolution_320x240;
      Recording(0);
    }

    private void msiH264_iPod_Click(object sender, EventArgs e)
    {
      var registryKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
      if (registryKey == null)
        return;
      registryKey.SetValue("ACaptureFormat", Utility.GetLanuageString("H264_iPod_LOW", "iPod[Low 4:3]"));
      CaptureFormat = PanelForm.CaptureFormatList.H264_iPod_LOW;
      CaptureBitrate = 512;
      CaptureResolution = PanelForm.eResolution.Resolution_320x240;
      Recording(0);
    }

    private void msiM101_Click(object sender, EventArgs e)
    {
      var registryKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
      if (registryKey == null)
        return;
      registryKey.SetValue("ACaptureFormat", "H264");
      CaptureFormat = PanelForm.CaptureFormatList.MPEG4;
      CaptureBitrate = 3000;
      CaptureResolution = PanelForm.eResolution.Resolution_640x480;
      Recording(0);
    }

    private void msiM102_Click(object sender, EventArgs e)
    {
      var registryKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
      if (registryKey == null)
        return;
      registryKey.SetValue("ACaptureFormat", "H264");
      CaptureFormat = PanelForm.CaptureFormatList.MPEG4;
      CaptureBitrate = 3000;
      CaptureResolution = PanelForm.eResolution.Resolution_640x480;
      Recording(0);
    }

    private void msiWMV_Click(object sender, EventArgs e)
    {
      var registryKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
      if (registryKey == null)
        return;
      registryKey.SetValue("ACaptureFormat", "WMV");
      CaptureFormat = PanelForm.CaptureFormatList.WMV;
      Recording(0);
    }

    private void msiiPhoneHigh43_Click(object sender, EventArgs e)
    {
      var registryKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
      if (registryKey == null)
        return;
      registryKey.SetValue("ACaptureFormat", Utility.GetLanuageString("H264_iPhone_HIGH", "iPod touch/iPhone[High 4:3]"));
      CaptureFormat = PanelForm.CaptureFormatList.H264_iPod_HIGH;
      CaptureBitrate = 1024;
      CaptureResolution = PanelForm.eResolution.Resolution_640x480;
      Recording(0);
    }

    private void msiPSPLow169_Click(object sender, EventArgs e)
    {
      var registryKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
      if (registryKey == null)
        return;
      registryKey.SetValue("ACaptureFormat", Utility.GetLanuageString("H264_PSP_LOW_169", "PSP[Low 16:9]"));
      CaptureFormat = PanelForm.CaptureFormatList.H264_PSP_LOW_169;
      CaptureBitrate = 384;
      // 480x272 has a ratio of about 1.76, so Recording picks a 16:9 aspect ratio.
      CaptureResolution = PanelForm.eResolution.Resolution_480x272;
      Recording(0);
    }

    private void msiPSPHigh169_Click(object sender, EventArgs e)
    {
      var registryKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
      if (registryKey == null)
        return;
      registryKey.SetValue("ACaptureFormat", Utility.GetLanuageString("H264_PSP_HIGH_169", "PSP[High 16:9]"));
      CaptureFormat = PanelForm.CaptureFormatList.H264_PSP_HIGH_169;
      CaptureBitrate = 1024;
      // 720x416 has a ratio of about 1.73, which is above 1.5, so Recording records it as 16:9.
      CaptureResolution = PanelForm.eResolution.Resolution_720x416;
      Recording(0);
    }

    private void msiiPodLow169_Click(object sender, EventArgs e)
    {
      var registryKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
      if (registryKey == null)
        return;
      registryKey.SetValue("ACaptureFormat", Utility.GetLanuageString("H264_iPod_LOW_169", "iPod[Low 16:9]"));
      CaptureFormat = PanelForm.CaptureFormatList.H264_iPod_LOW_169;
      CaptureBitrate = 384;
      // 320x180 is exactly 16:9 (about 1.78).
      CaptureResolution = PanelForm.eResolution.Resolution_320x180;
      Recording(0);
    }

    private void msiiPodHigh169_Click(object sender, EventArgs e)
    {
      var registryKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
      if (registryKey == null)
        return;
      registryKey.SetValue("ACaptureFormat", Utility.GetLanuageString("H264_iPod_HIGH_169", "iPod[High 16:9]"));
      CaptureFormat = PanelForm.CaptureFormatList.H264_iPod_HIGH_169;
      CaptureBitrate = 768;
      CaptureResolution = PanelForm.eResolution.Resolution_640x368;
      Recording(0);
    }

    private void msiiPhoneHigh169_Click(object sender, EventArgs e)
    {
      var registryKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
      if (registryKey == null)
        return;
      registryKey.SetValue("ACaptureFormat", Utility.GetLanuageString("H264_iPhone_HIGH_169", "iPod touch/iPhone[High 16:9]"));
      CaptureFormat = PanelForm.CaptureFormatList.H264_iPhone_HIGH_169;
      CaptureBitrate = 768;
      CaptureResolution = PanelForm.eResolution.Resolution_640x368;
      Recording(0);
    }
  }
}
