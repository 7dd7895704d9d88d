/*
 * Handles channel switching for a digital TV tuner, plus the overlays that go with it.
 * SwitchChannel copies a stored dInfo record into the shared tProgramInfo and passes it to
 * digitalTV.setProgram. On success it reapplies PID filtering, volume, colour, aspect ratio,
 * toolbar icons, subtitles and the on-screen caption. In Japan mode, the static
 * ISDBT_PARSER_Callback gathers program records into oneSeqInfo and FullSeqInfo between a 10000
 * marker and a 20000 marker, then posts a message to another window when a pass completes.
 * SwitchChannel pauses that gathering through isSwitchChannel and
 * InitWindow.isStopCheckISDBTPARSER while tuning, and re-arms tmSkipParser afterwards. ShowOSD,
 * ShowCHList and setCHList place the caption overlay and the channel list relative to this form.
 */
using System;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using TalviVel.GC.DigitalType;
using TalviVelUtility;
using Microsoft.Win32;
using System.IO;
using ImageSource = System.Windows.Media.ImageSource;
using Brushes = System.Windows.Media.Brushes;

namespace VelneBex
{
    public partial class DTVForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Receives one parsed program record per call and runs a small state machine over shared
        /// static fields. A record whose ProvideName2ndCodepage is 10000 opens a pass, and later
        /// records are appended while epgindex is 1 and isRightChannelInfo is true. A record with
        /// 20000 closes the pass, publishes the counts into totalOneSeqCount and totalFullSeqCount,
        /// and posts a window message.
        /// </summary>
        private static void ISDBT_PARSER_Callback(DVBTCHInfo data)
        {
            try
            {
                // While the parser check is stopped, every record is dropped and the state machine
                // is reset. A pass cut off this way is lost, and collection restarts only at the
                // next 10000 marker.
                if (InitWindow.isStopCheckISDBTPARSER)
                {
                    isCheckChannelInfo = false;
                    isRightChannelInfo = false;
                    epgindex = 0;
                    return;
                }
                // A channel switch in progress resets the state the same way, so records from
                // before the retune never mix with records from after it.
                if (isSwitchChannel)
                {
                    isCheckChannelInfo = false;
                    isRightChannelInfo = false;
                    epgindex = 0;
                    return;
                }

                if (data.ProvideName2ndCodepage == 10000)
                {
                    // isCheckChannelInfo stays true after a completed pass, so later start markers
                    // are ignored until a stop or a switch clears it at the top of this method.
                    if (!isCheckChannelInfo)
                    {
                        isRightChannelInfo = true;
                        // Counts restart at zero, so each new pass overwrites both arrays from
                        // index 0. The committed totals are not touched until the end marker.
                        tmpOneSeqCount = 0;
                        tmpFullSeqCount = 0;
                        // The start marker record is itself stored when it carries a non-zero
                        // video PID. Stored records are split by PMT PID: 8136 through 8143 go to
                        // oneSeqInfo and every other value goes to FullSeqInfo.
                        if (data.Video.PID != 0)
                        {
                            if (data.PMTPID >= 8136 && data.PMTPID < 8144)
                            {
                                oneSeqInfo[tmpOneSeqCount] = data;
                                tmpOneSeqCount++;
                            }
                            else
                            {
                                FullSeqInfo[tmpFullSeqCount] = data;
                                tmpFullSeqCount++;
                            }
                        }
                        // Setting epgindex to 1 opens the last else-if branch for the records that
                        // follow this marker.
                        epgindex = 1;

                    }
                }
                else if (data.ProvideName2ndCodepage == 20000)
                {
                    // An end marker commits only a pass that was actually started; an end marker
                    // with no start in progress just clears epgindex.
                    if (isRightChannelInfo)
                    {
                        isCheckChannelInfo = true;
                        isRightChannelInfo = false;
                        // Readers of the arrays should use these totals, not the temp counts. With
                        // isRightChannelInfo now false, no further record can be appended until
                        // the next start marker.
                        totalOneSeqCount = tmpOneSeqCount;
                        totalFullSeqCount = tmpFullSeqCount;
                        tmpOneSeqCount = 0;
                        tmpFullSeqCount = 0;
                        Utility.OutputDebugMessage("totalOneSeqCount = " + totalOneSeqCount.ToString());
                        Utility.OutputDebugMessage("totalFullSeqCount = " + totalFullSeqCount.ToString());
                        // Looks up the receiving window by its title and posts message 6000 with
                        // wParam 100 and lParam 0 to announce that a pass finished.
                        int WHandle = Utility.FindWindow(null, "Personal TV Agent");
                        Utility.PostMessage(WHandle, 6000, 100, 0);
                    }
                    epgindex = 0;
                }
                else if (epgindex != 0 && isRightChannelInfo)
                {
                    // Records with video PID 0 are never stored. The others are appended only when
                    // their video PID differs from the last entry in the same list, so consecutive
                    // repeats collapse. For example, PIDs 0x111, 0x111, 0x112 in the FullSeqInfo
                    // range give two entries, while 0x111, 0x112, 0x111 gives three.
                    if (data.Video.PID != 0)
                    {
                        if (data.PMTPID >= 8136 && data.PMTPID < 8144)
                        {
                            // The first record of a list has no predecessor to compare against, so
                            // it is always stored.
                            if (tmpOneSeqCount != 0)
                            {
                                if (oneSeqInfo[tmpOneSeqCount - 1].Video.PID != data.Video.PID)
                                {
                                    oneSeqInfo[tmpOneSeqCount] = data;
                                    tmpOneSeqCount++;
                                }
                            }
                            else
                            {
                                oneSeqInfo[tmpOneSeqCount] = data;
                                tmpOneSeqCount++;
                            }
                        }
                        else
                        {
                            if (tmpFullSeqCount != 0)
                            {
                                if (FullSeqInfo[tmpFullSeqCount - 1].Video.PID != data.Video.PID)
                                {
                                    FullSeqInfo[tmpFullSeqCount] = data;
                                    tmpFullSeqCount++;
                                }
                            }
                            else
                            {
                                FullSeqInfo[tmpFullSeqCount] = data;
                                tmpFullSeqCount++;
                            }
                        }
                    }
                    // epgindex stays 1 for the rest of the pass, so every record up to the end
                    // marker is considered.
                    epgindex = 1;
                }
            }
            catch
            {
                // Any exception is only logged. The state fields keep whatever values they had
                // when it was thrown, and the next record is handled normally.
                Utility.OutputDebugMessage("ISDBTParserCallback Error!!");
            }
        }

        /// <summary>
        /// 其他程式呼叫，切換頻道
        /// </summary>
        /// <param name="Channel"></param>

        public bool SwitchChannel(int Channel)
        {
            // Returns true only when setProgram accepts the channel. No tuner, out-of-range index,
            // wrong channel type, multi-view frequency mismatch, parental lock, TS or capture
            // mode, setProgram failure and exceptions all return false. Exceptions and the
            // lock/mode cases also reach the generic log line at the end.
            try
            {
                // Channel must be below dInfo.Length and must not be -1. Other negative values
                // pass this test and are clamped to 0 just below, so -2 selects the first channel.
                if ((digitalTV != null) && Channel < dInfo.Length && Channel != -1)
                {
                    if (dInfo.Length > 0 && Channel < 0)
                    {
                        Channel = 0;
                    }

                    // A rejected channel type returns before any tuning. In Japan mode the parser
                    // check is resumed first and the skip timer re-armed for 10 seconds.
                    if (CheckChannelType(Channel) == false)
                    {
                        if (InitWindow.MainPanel.CountryCode == (int)CountryID.Japan)
                        {
                            tmSkipParser.Interval = 10 * 1000;
                            tmSkipParser.Enabled = true;
                            InitWindow.isStopCheckISDBTPARSER = false;
                        }
                        return false;
                    }

                    // For Japan and country code 852, the left/right audio mode is reset to 0 and
                    // its caption is appended to the status label.
                    if (InitWindow.MainPanel.CountryCode == (int)CountryID.Japan || InitWindow.MainPanel.CountryCode == 852)
                    {
                        digitalTV.setLRmode(0);
                        LRModeText = "   ¥D + °Æ";
                        InitWindow.StartForm.lbStatus.Content = StatusMessage + LRModeText;
                    }
                    // Empties the EPG overlay and parks it off screen at Top -1000 with its hide
                    // timer stopped. tmShowEPG is enabled again only after a successful switch.
                    EPGForm.tbOSD.Text = string.Empty;
                    EPGForm.Top = -1000;
                    tmHideEPG.Enabled = false;
                    if (dInfo[Channel].BeParentalLocked == false && isTSMode == false && isCaptureMode == false)
                    {
                        // In multi-view mode, only channels on the same frequency as the current
                        // one can be selected; anything else returns false before the tuner is
                        // touched.
                        if (isMultiViewMode && dInfo[Channel].Frequency != dInfo[ChannelNow].Frequency)
                        {
                            return false;
                        }

                        // Japan mode pauses the skip timer and the parser callback, then pumps UI
                        // messages until the CheckInfo thread ends or isChangeChannnelInfo is set.
                        // Because DoEvents runs pending UI messages, other handlers can execute
                        // inside this call.
                        if (InitWindow.MainPanel.CountryCode == (int)CountryID.Japan)
                        {
                            tmSkipParser.Enabled = false;
                            isSwitchChannel = true;
                            InitWindow.isStopCheckISDBTPARSER = true;
                            if (CheckInfo != null)
                            {
                                while (CheckInfo.IsAlive && !isChangeChannnelInfo)
                                    System.Windows.Forms.Application.DoEvents();
                            }
                        }

                        // Copies the stored channel fields into the shared tProgramInfo. A value
                        // Convert.ToInt32 cannot convert throws, and the catch below turns that
                        // into a false return.
                        tProgramInfo.Frequency = Convert.ToInt32(dInfo[Channel].Frequency);
                        tProgramInfo.Bandwidth = dInfo[Channel].Bandwidth;
                        tProgramInfo.PMTPID = Convert.ToInt32(dInfo[Channel].PMTPID);
                        tProgramInfo.ServiceID = Convert.ToInt32(dInfo[Channel].ServiceID);
                        tProgramInfo.Video.PID = Convert.ToInt32(dInfo[Channel].VideoPID);
                        tProgramInfo.Video.Type = Convert.ToInt32(dInfo[Channel].VideoType);
                        // With multiple PLPs, a PLP change first calls setFrequency with the fixed
                        // value 123456 and records the new curPLPID; an unchanged PLP skips that
                        // call. Without multi-PLP, PLPID is -1.
                        if (InitWindow.MainPanel.isMultiPLP)
                        {
                            tProgramInfo.PLPID = Convert.ToInt32(dInfo[Channel].PlpID);
                            if (curPLPID != tProgramInfo.PLPID)
                            {
                                digitalTV.setFrequency(123456);
                                curPLPID = tProgramInfo.PLPID;
                            }

                        }
                        else
                            tProgramInfo.PLPID = -1;

                        // Only the channel's selected audio track, at CurrentAudioIndex, goes to
                        // the tuner. Clearing Audio first keeps the previous channel's track out
                        // of the list.
                        AudioInfo tAudioInfo = new AudioInfo(Convert.ToInt32(dInfo[Channel].AudioType[dInfo[Channel].CurrentAudioIndex]), Convert.ToInt32(dInfo[Channel].AudioPID[dInfo[Channel].CurrentAudioIndex]), dInfo[Channel].AudioDescript[dInfo[Channel].CurrentAudioIndex]);
                        tProgramInfo.Audio.Clear();
                        tProgramInfo.Audio.Add(tAudioInfo);

                        // NowStreamTVFormat is updated before setProgram, so it already holds the
                        // new video type even if setProgram then fails.
                        NowStreamTVFormat = tProgramInfo.Video.Type;

                        // In WMV stream mode the graph is stopped before setProgram when the video
                        // type changes. With no current channel, it is stopped when the new type
                        // is not 0. needStart makes run() happen only at the end of the success
                        // path.
                        bool needStart = false;
                        if (streammode == PanelForm.StreamMode.WMV)
                        {
                            if (ChannelNow < 0)
                            {
                                if (dInfo[Channel].VideoType != 0)
                                {
                                    digitalTV.stop();
                                    needStart = true;
                                }
                            }
                            else
                            {
                                if (dInfo[ChannelNow].VideoType != dInfo[Channel].VideoType)
                                {
                                    digitalTV.stop();
                                    needStart = true;
                                }
                            }
                        }
                        // setProgram returning 0 is treated as success; any other value takes the
                        // error branch.
                        if (digitalTV.setProgram(tProgramInfo) == 0)
                        {
                            Utility.OutputDebugMessage("Now Switch Channel");
                            getMessage = true;
                            // codecchange uses the same video-type comparison as the WMV check,
                            // but in every stream mode. It has to run before ChannelNow is
                            // overwritten just below.
                            if (ChannelNow < 0)
                            {
                                if (dInfo[Channel].VideoType != 0)
                                {
                                    codecchange = true;
                                }
                            }
                            else
                            {
                                if (dInfo[ChannelNow].VideoType != dInfo[Channel].VideoType)
                                {
                                    codecchange = true;
                                }
                            }

                            // LastChannel receives the previous index, which is negative when
                            // nothing was tuned before.
                            LastChannel = ChannelNow;
                            ChannelNow = Channel;
                            // HWPIDEnable is reread from the registry on every successful switch.
                            // When the key is missing, isHWPIDEnable keeps its last value.
                            RegistryKey rKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                            if (rKey != null)
                            {
                                isHWPIDEnable = Convert.ToBoolean(rKey.GetValue("HWPIDEnable", false));
                            }
                            // On Realtek devices with hardware PID filtering on, the filter setup
                            // runs between RTK_BDAFilterInit and RTK_BDAFilterRelease. It uses a
                            // two-element array: the video PID, then the selected audio PID.
                            if (isHWPIDEnable && InitWindow.MainPanel.DeviceIs[DeviceID].IsRealtek)
                            {
                                Utility.RTK_BDAFilterInit(0);
                                int[] pid = new int[] { Convert.ToInt32(dInfo[Channel].VideoPID), Convert.ToInt32(dInfo[Channel].AudioPID[dInfo[Channel].CurrentAudioIndex]) };
                                SetPidFilterControlValue(2);
                                SetPidValue(2, pid);
                                Utility.RTK_BDAFilterRelease(0);
                            }

                            if (isTSMode == false)
                            {
                                // Applies the channel's stored volume to the tuner and mirrors it
                                // on the start form's volume slider.
                                digitalTV.setVolume(dInfo[Channel].volume);
                                InitWindow.StartForm.sliVolume.Value = dInfo[Channel].volume;
                            }
                            // Each channel carries its own brightness, hue and contrast values, so
                            // colour settings follow the channel rather than the device.
                            digitalTV.setColorControl(dInfo[Channel].VideoBrightness, dInfo[Channel].VideoHueCb, dInfo[Channel].VideoHueCr, dInfo[Channel].VideoContrast, dInfo[Channel].VideoSaturation);
                            if (isChannelPreviewMode == false)
                            {
                                // KeepRatioType picks the aspect mode: 1 keeps the source ratio, 2
                                // is free, 3 is 4:3 and 4 is 16:9. Any other value falls back to
                                // free. Preview mode skips this entirely.
                                switch (dInfo[Channel].KeepRatioType)
                                {
                                    case 1:
                                        msiBaseOnSource.ForeColor = Color.Red;
                                        RatioKeep();
                                        break;
                                    case 2:
                                        msiFree.ForeColor = Color.Red;
                                        RatioFree();
                                        break;
                                    case 3:
                                        msi43.ForeColor = Color.Red;
                                        Ratio43();
                                        break;
                                    case 4:
                                        msi169.ForeColor = Color.Red;
                                        Ratio169();
                                        break;
                                    default:
                                        msiFree.ForeColor = Color.Red;
                                        RatioFree();
                                        break;
                                }
                            }
                            // Scrambled channels cover the video panel with Scrambled.png, mute
                            // audio and disable snapshot. Images with the _D suffix are paired
                            // with disabled controls throughout this method.
                            if (dInfo[Channel].IsScrambled == true)
                            {
                                pbTop.ImageLocation = InitWindow.UIFolder + "\\" + "Scrambled.png";
                                pbTop.Left = plTV.Left;
                                pbTop.Top = plTV.Top;
                                pbTop.Width = plTV.Width;
                                pbTop.Height = plTV.Height;
                                pbTop.Visible = true;
                                plTV.Visible = false;
                                // Mute(1) applies only to scrambled channels; none of the other
                                // branches here unmute.
                                Mute(1);
                                Uri uriin = new Uri(InitWindow.UIFolder + "\\TVR\\" + "snapshot_D.png", UriKind.Absolute);
                                ImageSource imagin = new BitmapImage(uriin);
                                ControlForm.imSnapshot.Source = imagin;
                                ControlForm.imSnapshot.IsEnabled = false;
                                msiSnapshot.Enabled = false;
                            }
                            else if (dInfo[Channel].VideoPID == 0)
                            {
                                if (dInfo[Channel].TotalAudioCount != 0)
                                {
                                    pbTop.ImageLocation = InitWindow.UIFolder + "\\" + "Radio.png";
                                    pbTop.Left = plTV.Left;
                                    pbTop.Top = plTV.Top;
                                    pbTop.Width = plTV.Width;
                                    pbTop.Height = plTV.Height;
                                    pbTop.Visible = true;
                                    plTV.Visible = false;
                                    Uri uriin = new Uri(InitWindow.UIFolder + "\\TVR\\" + "snapshot_D.png", UriKind.Absolute);
                                    ImageSource imagin = new BitmapImage(uriin);
                                    ControlForm.imSnapshot.Source = imagin;
                                    ControlForm.imSnapshot.IsEnabled = false;
                                    msiSnapshot.Enabled = false;
                                }
                                else
                                {
                                    Uri urie = new Uri(InitWindow.UIFolder + "\\TVR\\" + "snapshot.png", UriKind.Absolute);
                                    ImageSource imagee = new BitmapImage(urie);
                                    ControlForm.imSnapshot.Source = imagee;
                                    ControlForm.imSnapshot.IsEnabled = true;
                                    msiSnapshot.Enabled = true;
                                }
                            }
                            else
                            {
                                pbTop.Visible = false;
                                plTV.Visible = true;
                                Uri uriout = new Uri(InitWindow.UIFolder + "\\TVR\\" + "snapshot.png", UriKind.Absolute);
                                ImageSource imageout = new BitmapImage(uriout);
                                ControlForm.imSnapshot.Source = imageout;
                                ControlForm.imSnapshot.IsEnabled = true;
                                msiSnapshot.Enabled = true;
                            }

                            // A TeletextPID or SubtitlePID of 0 disables and hides the matching
                            // control. SAP is enabled only when TotalAudioCount is above 1, e.g. a
                            // channel with two audio tracks.
                            if (dInfo[Channel].TeletextPID == 0)
                            {
                                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\" + "Teletext_D.png", UriKind.Absolute);
                                ImageSource imagei = new BitmapImage(uri);
                                ControlForm.imTeletext.Source = imagei;
                                ControlForm.imTeletext.IsEnabled = false;
                                msiTeletext.Visible = false;
                            }
                            else
                            {
                                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\" + "Teletext.png", UriKind.Absolute);
                                ImageSource imagei = new BitmapImage(uri);
                                ControlForm.imTeletext.Source = imagei;
                                ControlForm.imTeletext.IsEnabled = true;
                                msiTeletext.Visible = true;
                            }

                            if (dInfo[Channel].TotalAudioCount > 1)
                            {
                                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\" + "SAP.png", UriKind.Absolute);
                                ImageSource imagei = new BitmapImage(uri);
                                ControlForm.imSap.Source = imagei;
                                ControlForm.imSap.IsEnabled = true;
                                msiSap.Enabled = true;
                            }
                            else
                            {
                                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\" + "SAP_D.png", UriKind.Absolute);
                                ImageSource imagei = new BitmapImage(uri);
                                ControlForm.imSap.Source = imagei;
                                ControlForm.imSap.IsEnabled = false;
                                msiSap.Enabled = false;
                            }

                            if (dInfo[Channel].SubtitlePID == 0)
                            {
                                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\" + "Subtitle_D.png", UriKind.Absolute);
                                ImageSource imagei = new BitmapImage(uri);
                                ControlForm.imSubtitle.Source = imagei;
                                ControlForm.imSubtitle.IsEnabled = false;
                                msiSubtitle.Visible = false;
                            }
                            else
                            {
                                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\" + "Subtitle.png", UriKind.Absolute);
                                ImageSource imagei = new BitmapImage(uri);
                                ControlForm.imSubtitle.Source = imagei;
                                ControlForm.imSubtitle.IsEnabled = true;
                                msiSubtitle.Visible = true;
                            }

                            // Time shifting is hidden for VideoType 1, for channels without a
                            // video PID and for scrambled channels.
                            if (dInfo[Channel].VideoType == 1 || dInfo[Channel].VideoPID == 0 || dInfo[Channel].IsScrambled == true)
                            {
                                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\" + "TimeShifting_D.png", UriKind.Absolute);
                                ImageSource imagei = new BitmapImage(uri);
                                ControlForm.imTimeShifting.Source = imagei;
                                ControlForm.imTimeShifting.IsEnabled = false;
                                msiTimeShifting.Visible = false;
                            }
                            else
                            {
                                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\" + "TimeShifting.png", UriKind.Absolute);
                                ImageSource imagei = new BitmapImage(uri);
                                ControlForm.imTimeShifting.Source = imagei;
                                ControlForm.imTimeShifting.IsEnabled = true;
                                msiTimeShifting.Visible = true;
                            }

                            // ShowMessage is false while teletext and subtitle state is reapplied,
                            // so ShowOSD shows nothing during that step. It is set back to true
                            // afterwards.
                            if (dInfo[Channel].BeParentalLocked == false && isTSMode == false && isCaptureMode == false)
                            {
                                ShowMessage = false;
                                if (isTeletextMode == true)
                                    SetTeletext();
                                if (isSubtitleMode == true)
                                {
                                    SetSubtitle();
                                    SetSubtitle();
                                }
                                else
                                {
                                    SetSubtitle();
                                }

                                ShowMessage = true;
                            }
                            if (InitWindow.MainPanel.CountryCode == (int)CountryID.Japan)
                            {
                                // In Japan mode, a CHNum equal to LCN is shown as is. Otherwise
                                // the last digit becomes a decimal part: CHNum 123 gives "12.3 -
                                // name" and a one-digit 5 gives ".5 - name".
                                if (dInfo[Channel].CHNum == dInfo[Channel].LCN)
                                {                                    
                                    this.ChannelMessage = dInfo[Channel].CHNum.ToString() + " - " + dInfo[Channel].CHName.Trim(new char[] { (char)0 });
                                }
                                else
                                {
                                    string ChNum = dInfo[Channel].CHNum.ToString();
                                    this.ChannelMessage = ChNum.Substring(0, ChNum.Length - 1) + "." + ChNum.Substring(ChNum.Length - 1, 1) + " - " + dInfo[Channel].CHName.Trim(new char[] { (char)0 });
                                }
                            }
                            else
                                this.ChannelMessage = (Channel + 1).ToString() + " - " + dInfo[Channel].CHName.Trim(new char[] { (char)0 });
                            InitWindow.StartForm.lbChannel.Content = this.ChannelMessage;
                            // When the OSD timer is already running, switching Enabled off and on
                            // restarts its interval, so the new caption gets the full display
                            // time.
                            if (this.OSDtimer.Enabled == false)
                                ShowOSD(this.ChannelMessage);
                            else
                            {
                                ShowOSD(this.ChannelMessage);
                                OSDtimer.Enabled = false;
                                OSDtimer.Enabled = true;
                            }
                            tmShowEPG.Enabled = true;
                            if (InitWindow.MainPanel.isEMPIABCAS)
                            {
                                // With isEMPIABCAS set, this thread waits six times
                                // DVBTScanInterval milliseconds, pumping UI messages between the
                                // sleeps.
                                System.Threading.Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
                                System.Windows.Forms.Application.DoEvents();
                                System.Threading.Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
                                System.Windows.Forms.Application.DoEvents();
                                System.Threading.Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
                                System.Windows.Forms.Application.DoEvents();
                                System.Threading.Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
                                System.Windows.Forms.Application.DoEvents();
                                System.Threading.Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
                                System.Windows.Forms.Application.DoEvents();
                                System.Threading.Thread.Sleep(InitWindow.MainPanel.DVBTScanInterval);
                                System.Windows.Forms.Application.DoEvents();
                            }
                            if (InitWindow.MainPanel.CountryCode == (int)CountryID.Japan)
                            {
                                // Snapshot is shown only when CHDescript is exactly "1-seg"; any
                                // other text hides it and clears isShowSnapshot.
                                if (dInfo[Channel].CHDescript == "1-seg")
                                {
                                    msiSnapshot.Visible = true;
                                    ControlForm.imSnapshot.Visibility = Visibility.Visible;
                                    InitWindow.MainPanel.isShowSnapshot = true;
                                }
                                else
                                {
                                    msiSnapshot.Visible = false;
                                    ControlForm.imSnapshot.Visibility = Visibility.Collapsed;
                                    InitWindow.MainPanel.isShowSnapshot = false;
                                }
                                // Re-arms the skip timer for 10 seconds and lets the parser
                                // callback accept records again.
                                tmSkipParser.Interval = 10 * 1000;
                                tmSkipParser.Enabled = true;
                                InitWindow.isStopCheckISDBTPARSER = false;
                            }

                            // Restarts the graph stopped before setProgram in WMV mode.
                            if (needStart)
                                digitalTV.run();

                            return true;
                        }
                        else
                        {
                            // On failure, ChannelNow and the UI are left unchanged and the parser
                            // is resumed the same way as on success.
                            InitWindow.MainPanel.WriteErrorMessage("Set program error");
                            tmSkipParser.Interval = 10 * 1000;
                            tmSkipParser.Enabled = true;
                            InitWindow.isStopCheckISDBTPARSER = false;
                            return false;
                        }


                    }
                }
            }
            catch (Exception ex)
            {
                // The catch re-arms the parser as well, so an exception thrown after it was paused
                // does not leave it stopped. Control then continues to the generic log line.
                tmSkipParser.Interval = 10 * 1000;
                tmSkipParser.Enabled = true;
                InitWindow.isStopCheckISDBTPARSER = false;
                InitWindow.MainPanel.WriteErrorMessage("Switch channel error: " + ex.Message);
            }
            // Reached after the catch, and whenever the first checks or the lock/TS/capture
            // condition failed without an earlier return.
            InitWindow.MainPanel.WriteErrorMessage("Switch channel II error");
            return false;
        }


        /// <summary>
        /// Applies the topmost state to the form, both menu items and the size form icon, then
        /// saves it per device and tuner. The registry value name is DeviceID, DtunerID and
        /// "DOnTop" joined; DeviceID 1 with DtunerID 0 writes "10DOnTop". CheckTopMost runs after
        /// either branch.
        /// </summary>
        public void SetTopMost(bool isTop)
        {
            if (isTop)
            {
                TopMost = true;
                msiTop.ForeColor = Color.Red;
                msiTopmost.ForeColor = Color.Red;
                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\" + "Top.png", UriKind.Absolute);
                ImageSource image = new BitmapImage(uri);
                SizeForm.imTop.Source = image;
                RegistryKey rKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (rKey != null)
                {
                    rKey.SetValue(DeviceID.ToString() + DtunerID.ToString() + "DOnTop", true);
                }
            }
            else
            {
                TopMost = false;
                msiTop.ForeColor = Color.Black;
                msiTopmost.ForeColor = Color.Black;
                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\" + "Down.png", UriKind.Absolute);
                ImageSource image = new BitmapImage(uri);
                SizeForm.imTop.Source = image;
                RegistryKey rKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (rKey != null)
                {
                    rKey.SetValue(DeviceID.ToString() + DtunerID.ToString() + "DOnTop", false);
                }
            }
            InitWindow.MainPanel.CheckTopMost();
        }

        /// <summary>
        /// Draws text only when the form is visible, OSD is enabled on the main panel and
        /// ShowMessage is true; otherwise the call does nothing. The text is cleared first so the
        /// font size change applies to an empty box.
        /// </summary>
        public void ShowOSD(string text)
        {
            if (Visible && InitWindow.MainPanel.ShowOSD && ShowMessage)
            {
                OSDForm.tbOSD.Text = string.Empty;
                if (Height > 0)
                {
                    // Font size is OSDSize percent of form height, e.g. Height 400 and OSDSize 10
                    // give 40. A zero-height form keeps the previous size.
                    OSDForm.tbOSD.FontSize = Height * InitWindow.MainPanel.OSDSize / 100;
                }

                OSDForm.tbOSD.Text = text;
                // Position is BorderWidth plus OSDX/OSDY percent of the form size, divided by DPI
                // to get overlay units. Left 100, BorderWidth 4, Width 800, OSDX 5 and DPI 1 give
                // Left 144.
                OSDForm.Left = (Left + BorderWidth + Width * InitWindow.MainPanel.OSDX / 100) / InitWindow.MainPanel.DPI;
                OSDForm.Top = (Top + BorderWidth + Height * InitWindow.MainPanel.OSDY / 100) / InitWindow.MainPanel.DPI;
                // Width runs from the overlay's left edge to the form's right edge minus
                // BorderWidth; the example above gives 896 - 144 = 752. A non-positive result
                // falls back to the full form width.
                double tWidth = ((Width - BorderWidth) + Left) / InitWindow.MainPanel.DPI - Convert.ToInt32(OSDForm.Left);
                if (tWidth > 0)
                    OSDForm.Width = tWidth;
                else
                    OSDForm.Width = Width;
                // Overlay height is 1.3 times the font size, so font 40 gives 52. It is cut back
                // when it would extend below the form bottom.
                OSDForm.Height = OSDForm.tbOSD.FontSize * 1.3;
                double tHeight = OSDForm.Height + OSDForm.Top;
                if (tHeight - Top - Height > 0)
                {
                    OSDForm.Height = (Top + Height) / InitWindow.MainPanel.DPI - OSDForm.Top;
                }
                // The background image is set only when ControlBar.png exists; otherwise the
                // previous background stays.
                if (System.IO.File.Exists(InitWindow.UIFolder + "\\TVR\\" + "ControlBar.png"))
                {
                    Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\" + "ControlBar.png", UriKind.Absolute);
                    ImageSource image = new BitmapImage(uri);
                    OSDForm.imBack.Source = image;
                }

                OSDtimer.Enabled = true;
            }
        }

        /// <summary>
        /// Shows the channel list only outside preview, capture and TS modes, and only with at
        /// least one channel. The list timer is restarted on every call that passes these checks.
        /// </summary>
        public void ShowCHList()
        {
            if (isChannelPreviewMode == false && isCaptureMode == false && isTSMode == false)
            {
                if (dInfo.Length <= 0)
                    return;
                if (InitWindow.MainPanel.isOEM == false)
                {
                    // The non-OEM list is centred on ChannelNow, or on 0 when nothing is tuned. It
                    // is placed 50 pixels below the form's top border.
                    setCHList(ChannelNow < 0 ? 0 : ChannelNow);
                    CHListForm.Left = (Left + BorderWidth) / InitWindow.MainPanel.DPI;
                    CHListForm.Top = (Top + BorderWidth + 50) / InitWindow.MainPanel.DPI;
                    CHListForm.Visibility = Visibility.Visible;
                }
                else
                {
                    // The OEM window opens only when it is parked off screen (Top below -500), so
                    // a call while it is already open just restarts the timer.
                    if (ChannelListWindow.Top < -500)
                    {
                        // The window is placed to the left of the form. If that would go past the
                        // screen's left edge, it is placed at Left instead.
                        double posX = Left / InitWindow.MainPanel.DPI - Convert.ToInt32(ChannelListWindow.Width);
                        if (posX < 0)
                            posX = Left;
                        ChannelListWindow.Left = posX;
                        ChannelListWindow.Top = Top / InitWindow.MainPanel.DPI;
                        ChannelListWindow.Height = Height / InitWindow.MainPanel.DPI;
                        ChannelListWindow.Visibility = Visibility.Visible;
                    }
                }
                CHListTimer.Enabled = false;
                CHListTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Only ChannelListType -1 fills anything; other values leave the list as it was. More than
        /// 11 channels give a wrapping 11-row window with index on row 6 and wheel scrolling on; 11
        /// or fewer list every channel in order with the wheel off.
        /// </summary>
        public void setCHList(int index)
        {
            int tCH = -1;
            if (ChannelListType == -1)
            {
                if (dInfo.Length > 11)
                {
                    // lbIndex[r] holds the dInfo index shown on row r+1. Each following step reads
                    // the neighbouring row's entry back and moves one position from it.
                    tCH = index;
                    CHListForm.lbChannel6.Content = dInfo[tCH].CHNum + " " + dInfo[tCH].CHName;
                    CHListForm.lbChannel6.Foreground = Brushes.Black;
                    CHListForm.lbIndex[5] = tCH;
                    CHListForm.SelectedChannel = tCH;
                    tCH = CHListForm.lbIndex[5];
                    tCH--;
                    // Moving up wraps from 0 to the last channel. With 15 channels and index 2,
                    // rows 1 to 5 show 12, 13, 14, 0, 1.
                    if (tCH < 0)
                    {
                        tCH = dInfo.Length - 1; ;
                    }

                    CHListForm.lbChannel5.Content = dInfo[tCH].CHNum + " " + dInfo[tCH].CHName;
                    CHListForm.lbChannel5.Foreground = Brushes.Black;
                    CHListForm.lbIndex[4] = tCH;

                    tCH = CHListForm.lbIndex[4];
                    tCH--;
                    if (tCH < 0)
                    {
                        tCH = dInfo.Length - 1;

                    }
                    CHListForm.lbChannel4.Content = dInfo[tCH].CHNum + " " + dInfo[tCH].CHName;
                    CHListForm.lbChannel4.Foreground = Brushes.Black;
                    CHListForm.lbIndex[3] = tCH;

                    tCH = CHListForm.lbIndex[3];
                    tCH--;
                    if (tCH < 0)
                    {
                        tCH = dInfo.Length - 1;
                    }
                    CHListForm.lbChannel3.Content = dInfo[tCH].CHNum + " " + dInfo[tCH].CHName;
                    CHListForm.lbChannel3.Foreground = Brushes.Black;
                    CHListForm.lbIndex[2] = tCH;

                    tCH = CHListForm.lbIndex[2];
                    tCH--;
                    if (tCH < 0)
                    {
                        tCH = dInfo.Length - 1;

                    }
                    CHListForm.lbChannel2.Content = dInfo[tCH].CHNum + " " + dInfo[tCH].CHName;
                    CHListForm.lbChannel2.Foreground = Brushes.Black;
                    CHListForm.lbIndex[1] = tCH;

                    tCH = CHListForm.lbIndex[1];
                    tCH--;
                    if (tCH < 0)
                    {
                        tCH = dInfo.Length - 1;
                    }
                    CHListForm.lbChannel1.Content = dInfo[tCH].CHNum + " " + dInfo[tCH].CHName;
                    CHListForm.lbChannel1.Foreground = Brushes.Black;
                    CHListForm.lbIndex[0] = tCH;

                    // Moving down restarts from the selected row and wraps past the last channel
                    // to 0. With 15 channels and index 12, rows 7 to 11 show 13, 14, 0, 1, 2.
                    tCH = CHListForm.lbIndex[5];
                    tCH++;
                    if (tCH >= dInfo.Length)
                    {
                        tCH = 0;
                    }
                    CHListForm.lbChannel7.Content = dInfo[tCH].CHNum + " " + dInfo[tCH].CHName;
                    CHListForm.lbChannel7.Foreground = Brushes.Black;
                    CHListForm.lbIndex[6] = tCH;

                    tCH = CHListForm.lbIndex[6];
                    tCH++;
                    if (tCH >= dInfo.Length)
                    {
                        tCH = 0;
                    }
                    CHListForm.lbChannel8.Content = dInfo[tCH].CHNum + " " + dInfo[tCH].CHName;
                    CHListForm.lbChannel8.Foreground = Brushes.Black;
                    CHListForm.lbIndex[7] = tCH;

                    tCH = CHListForm.lbIndex[7];
                    tCH++;
                    if (tCH >= dInfo.Length)
                    {
                        tCH = 0;
                    }
                    CHListForm.lbChannel9.Content = dInfo[tCH].CHNum + " " + dInfo[tCH].CHName;
                    CHListForm.lbChannel9.Foreground = Brushes.Black;
                    CHListForm.lbIndex[8] = tCH;

                    tCH = CHListForm.lbIndex[8];
                    tCH++;
                    if (tCH >= dInfo.Length)
                    {
                        tCH = 0;
                    }
                    CHListForm.lbChannel10.Content = dInfo[tCH].CHNum + " " + dInfo[tCH].CHName;
                    CHListForm.lbChannel10.Foreground = Brushes.Black;
                    CHListForm.lbIndex[9] = tCH;

                    tCH = CHListForm.lbIndex[9];
                    tCH++;
                    if (tCH >= dInfo.Length)
                    {
                        tCH = 0;
                    }
                    CHListForm.lbChannel11.Content = dInfo[tCH].CHNum + " " + dInfo[tCH].CHName;
                    CHListForm.lbChannel11.Foreground = Brushes.Black;
                    CHListForm.lbIndex[10] = tCH;

                    CHListForm.canWheel = true;
                }
                else
                {
                    // In the short list, row i shows dInfo[i], but lbIndex stores the channel's
                    // IndexNum rather than the position i.
                    CHListForm.canWheel = false;
                    for (int i = 0; i < dInfo.Length; i++)
                    {
                        if (dInfo.Length > i)
                        {
                            CHListForm.CHListLabel[i].Content = dInfo[i].CHNum + " " + dInfo[i].CHName;
                            CHListForm.CHListLabel[i].Foreground = Brushes.Black;
                            CHListForm.lbIndex[i] = dInfo[i].IndexNum;
                        }
                    }
                    // The form is 25 units tall per channel, e.g. 8 channels give 200.
                    CHListForm.Height = dInfo.Length * 25;
                    // In the short list, the selection comes from ChannelNow, and the index
                    // argument is not used.
                    CHListForm.SelectedChannel = ChannelNow;
                }

            }
        }   
    }
}
