/*
 * Keeps the DTV form's controls in step with its viewing mode, and collects data pushed up from
 * the digital TV layer. UpdateDTVStatus sets the mode flags that the rest of the partial class
 * reads. It then updates each function in pairs: the WPF button image on ControlForm and the
 * matching WinForms menu item, so both show the same state. The two static callbacks run apart
 * from that path. EPG_Callback fills the shared EPGData and EPGDataStatus tables, keyed by program
 * number and event ID. ISDBT_SUBTITLE_Callback stores the latest subtitle text and color and then
 * sends a message to a window found by title. Most failures are written to the error log or
 * swallowed rather than thrown.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Windows = System.Windows;
using Drawing = System.Drawing;
using Forms = System.Windows.Forms;
using DirectShowLib;
using TalviVelUtility;
using TalviVel.GC;

namespace VelneBex
{
    public partial class DTVForm : Forms.Form
    {
        /// <summary>
        /// Switches the form to the given mode. Live, Capture, ChannelPreview and TimeShifting each
        /// set the four mode flags so that exactly one is true, and Stream clears all four.
        /// Teletext, Subtitle, EPG and MultiView instead flip their own flag, so calling one of
        /// them twice returns to the starting state. Buttons are refreshed by loading a PNG from
        /// the TVR folder under InitWindow.UIFolder: an _D file goes with disabling, and an _ON or
        /// _on file marks the running function. Most cases end by setting the status label text and
        /// the top panel's context menu.
        /// </summary>
        public void UpdateDTVStatus(eDTVStatus StatusMode)
        {
            switch (StatusMode)
            {
                case eDTVStatus.Live:
                    // Live clears the other mode flags and calls setEPGStatus(true) on digitalTV.
                    // This is the counterpart of the setEPGStatus(false) calls made by
                    // ChannelPreview, TimeShifting and Stream.
                    isLiveMode = true;
                    isCaptureMode = false;
                    isTSMode = false;
                    isChannelPreviewMode = false;
                    digitalTV.setEPGStatus(true);
                    streammode = PanelForm.StreamMode.None;
                    InitWindow.StartForm.EnableDigitalItem();
                    try
                    {
                        // Time shifting is switched on only for a channel that is not radio, is
                        // not scrambled and has a nonzero video PID. When this test fails, the
                        // time-shifting button and menu item are not touched here and keep
                        // whatever state an earlier call gave them.
                        if (dInfo[ChannelNow].VideoType != (int)TalviVel.GC.DigitalType.VideoType.Radio && dInfo[ChannelNow].IsScrambled == false
                            && dInfo[ChannelNow].VideoPID != 0)
                        {
                            Uri u8 = new Uri(InitWindow.UIFolder + @"\TVR\TimeShifting.png", System.UriKind.Absolute);
                            ImageSource img8 = new BitmapImage(u8);
                            ControlForm.imTimeShifting.Source = img8;
                            ControlForm.imTimeShifting.IsEnabled = true;
                            msiTimeShifting.Enabled = true;
                        }

                        // Capture is enabled with no condition, and its tooltip is reset to the
                        // plain Capture text. This replaces the Stop Capture tooltip that the
                        // Capture case sets.
                        Uri u9 = new Uri(InitWindow.UIFolder + @"\TVR\Capture.png", System.UriKind.Absolute);
                        ImageSource img9 = new BitmapImage(u9);
                        ControlForm.imCapture.Source = img9;
                        ControlForm.imCapture.IsEnabled = true;
                        ControlForm.imCapture.ToolTip = TalviVelUtility.Utility.GetLanuageString("Capture", "Capture");
                        msiCapture.Enabled = true;

                        // Channel preview is enabled with no condition in Live, undoing the
                        // disabling done by Capture, TimeShifting, Stream or multi-view.
                        Uri u10 = new Uri(InitWindow.UIFolder + @"\TVR\ChannelPreview.png", System.UriKind.Absolute);
                        ImageSource img10 = new BitmapImage(u10);
                        ControlForm.imChannelPreview.Source = img10;
                        ControlForm.imChannelPreview.IsEnabled = true;
                        msiChannelPreview.Enabled = true;

                        // The teletext and subtitle buttons are set only when the channel list is
                        // non-empty and a channel is selected (ChannelNow is not -1). Inside, a
                        // PID of 0 is treated as absent, giving the _D image and a disabled
                        // button.
                        if ((dInfo.Length > 0) && (ChannelNow != -1))
                        {
                            if (dInfo[ChannelNow].TeletextPID == 0)
                            {
                                Uri u2 = new Uri(InitWindow.UIFolder + @"\TVR\Teletext_D.png", System.UriKind.Absolute);
                                ImageSource img2 = new BitmapImage(u2);
                                ControlForm.imTeletext.Source = img2;
                                ControlForm.imTeletext.IsEnabled = false;
                                // With no teletext PID the menu item is hidden, and the else
                                // branch shows it again when a later channel has teletext.
                                msiTeletext.Visible = false;
                            }
                            else
                            {
                                Uri u2 = new Uri(InitWindow.UIFolder + @"\TVR\Teletext.png", System.UriKind.Absolute);
                                ImageSource img2 = new BitmapImage(u2);
                                ControlForm.imTeletext.Source = img2;
                                ControlForm.imTeletext.IsEnabled = true;
                                msiTeletext.Visible = true;
                                msiTeletext.Enabled = true;
                            }

                            if (dInfo[ChannelNow].SubtitlePID == 0)
                            {
                                Uri u = new Uri(InitWindow.UIFolder + @"\TVR\Subtitle_D.png", System.UriKind.Absolute);
                                ImageSource img = new BitmapImage(u);
                                ControlForm.imSubtitle.Source = img;
                                ControlForm.imSubtitle.IsEnabled = false;
                                // Only Visible is set here, not Enabled. A later channel with a
                                // subtitle PID sets both Visible and Enabled to true in the else
                                // branch.
                                msiSubtitle.Visible = false;
                            }
                            else
                            {
                                Uri u = new Uri(InitWindow.UIFolder + @"\TVR\subtitle.png", System.UriKind.Absolute);
                                ImageSource img = new BitmapImage(u);
                                ControlForm.imSubtitle.Source = img;
                                ControlForm.imSubtitle.IsEnabled = true;
                                msiSubtitle.Visible = true;
                                msiSubtitle.Enabled = true;
                            }
                        }

                        // The audio (SAP) switch is enabled only when the channel reports more
                        // than one audio track. For example, a TotalAudioCount of 2 enables it,
                        // while 1 or 0 shows SAP_D and disables both the button and the menu item.
                        if (dInfo[ChannelNow].TotalAudioCount > 1)
                        {
                            Uri u3 = new Uri(InitWindow.UIFolder + @"\TVR\SAP.png", System.UriKind.Absolute);
                            ImageSource img3 = new BitmapImage(u3);
                            ControlForm.imSap.Source = img3;
                            ControlForm.imSap.IsEnabled = true;
                            msiSap.Enabled = true;
                        }
                        else
                        {
                            Uri u3 = new Uri(InitWindow.UIFolder + @"\TVR\SAP_D.png", System.UriKind.Absolute);
                            ImageSource img3 = new BitmapImage(u3);
                            ControlForm.imSap.Source = img3;
                            ControlForm.imSap.IsEnabled = false;
                            msiSap.Enabled = false;
                        }

                        // Snapshot, channel up and channel down are always re-enabled in Live,
                        // together with their menu items. This reverses what Capture, TimeShifting
                        // and multi-view disable.
                        Uri u4 = new Uri(InitWindow.UIFolder + @"\TVR\Snapshot.png", System.UriKind.Absolute);
                        ImageSource img4 = new BitmapImage(u4);
                        ControlForm.imSnapshot.Source = img4;
                        ControlForm.imSnapshot.IsEnabled = true;
                        msiSnapshot.Enabled = true;

                        Uri u5 = new Uri(InitWindow.UIFolder + @"\TVR\ChannelUp.png", System.UriKind.Absolute);
                        ImageSource img5 = new BitmapImage(u5);
                        ControlForm.imChannelUp.Source = img5;
                        ControlForm.imChannelUp.IsEnabled = true;
                        msiChannelUp.Enabled = true;

                        Uri u6 = new Uri(InitWindow.UIFolder + @"\TVR\ChannelDown.png", System.UriKind.Absolute);
                        ImageSource img6 = new BitmapImage(u6);
                        ControlForm.imChannelDown.Source = img6;
                        ControlForm.imChannelDown.IsEnabled = true;
                        msiChannelDown.Enabled = true;

                        // For ratio, EPG and recall, only the ControlForm buttons are updated;
                        // this method has no menu item for them.
                        Uri u11 = new Uri(InitWindow.UIFolder + @"\TVR\Ratio.png", System.UriKind.Absolute);
                        ImageSource img11 = new BitmapImage(u11);
                        ControlForm.imRatio.Source = img11;
                        ControlForm.imRatio.IsEnabled = true;

                        Uri u12 = new Uri(InitWindow.UIFolder + @"\TVR\EPG.png", System.UriKind.Absolute);
                        ImageSource img12 = new BitmapImage(u12);
                        ControlForm.imEPG.Source = img12;
                        ControlForm.imEPG.IsEnabled = true;

                        Uri u13 = new Uri(InitWindow.UIFolder + @"\TVR\Recall.png", System.UriKind.Absolute);
                        ImageSource img13 = new BitmapImage(u13);
                        ControlForm.imRecall.Source = img13;
                        ControlForm.imRecall.IsEnabled = true;
                    }
                    catch (Exception ex)
                    {
                        // An exception from any image load or channel lookup skips every remaining
                        // button update in this block. The status text and context menu below are
                        // still set.
                        InitWindow.MainPanel.WriteErrorMessage("UpdateDTVStatus Live error: " + ex.Message);
                    }

                    // A tuner number is added only when the device has more than one DigitalInfo
                    // entry, and DtunerID is shown plus one. For example, with two entries and
                    // DtunerID 1, the label reads as the localized "DTV #2 - Live".
                    string szDevNum = string.Empty;
                    if (InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo.Count > 1)
                    {
                        szDevNum = " #" + Convert.ToString(DtunerID + 1);
                    }
                    StatusMessage = TalviVelUtility.Utility.GetLanuageString("DTV", "DTV") + szDevNum + " - " +
                        TalviVelUtility.Utility.GetLanuageString("Live", "Live");
                    // For country code JP or 852, LRModeText is appended after the mode text on
                    // the status label. Other countries get the plain message.
                    if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP || InitWindow.MainPanel.CountryCode == 852)
                    {
                        InitWindow.StartForm.lbStatus.Content = StatusMessage + LRModeText;
                    }
                    else
                    {
                        InitWindow.StartForm.lbStatus.Content = StatusMessage;
                    }

                    // The context menu is replaced only while isHideBar is false. While multi-view
                    // is still on, Live keeps cmsStopMultiView instead of installing cmsMain.
                    if (isMultiViewMode)
                    {
                        if (InitWindow.MainPanel.isHideBar == false)
                            TopPanel.ContextMenuStrip = cmsStopMultiView;
                    }
                    else
                    {
                        if (InitWindow.MainPanel.isHideBar == false)
                            TopPanel.ContextMenuStrip = cmsMain;
                    }
                    break;

                case eDTVStatus.Capture:
                    // Capture resets streammode to None. Unlike Live, it does not call
                    // setEPGStatus, so the EPG status stays as it was.
                    isLiveMode = false;
                    isCaptureMode = true;
                    isTSMode = false;
                    isChannelPreviewMode = false;
                    streammode = PanelForm.StreamMode.None;

                    try
                    {
                        // While capturing, time shifting, channel preview, teletext, audio,
                        // snapshot, channel up, channel down and recall each get their _D image
                        // and are disabled. Subtitle is not changed in this case.
                        Uri u1 = new Uri(InitWindow.UIFolder + @"\TVR\TimeShifting_D.png", System.UriKind.Absolute);
                        ImageSource img1 = new BitmapImage(u1);
                        ControlForm.imTimeShifting.Source = img1;
                        ControlForm.imTimeShifting.IsEnabled = false;
                        msiTimeShifting.Enabled = false;

                        Uri u10 = new Uri(InitWindow.UIFolder + @"\TVR\ChannelPreview_D.png", System.UriKind.Absolute);
                        ImageSource img10 = new BitmapImage(u10);
                        ControlForm.imChannelPreview.Source = img10;
                        ControlForm.imChannelPreview.IsEnabled = false;
                        msiChannelPreview.Enabled = false;

                        Uri u2 = new Uri(InitWindow.UIFolder + @"\TVR\Teletext_D.png", System.UriKind.Absolute);
                        ImageSource img2 = new BitmapImage(u2);
                        ControlForm.imTeletext.Source = img2;
                        ControlForm.imTeletext.IsEnabled = false;
                        msiTeletext.Enabled = false;

                        Uri u3 = new Uri(InitWindow.UIFolder + @"\TVR\SAP_D.png", System.UriKind.Absolute);
                        ImageSource img3 = new BitmapImage(u3);
                        ControlForm.imSap.Source = img3;
                        ControlForm.imSap.IsEnabled = false;
                        msiSap.Enabled = false;

                        Uri u4 = new Uri(InitWindow.UIFolder + @"\TVR\Snapshot_D.png", System.UriKind.Absolute);
                        ImageSource img4 = new BitmapImage(u4);
                        ControlForm.imSnapshot.Source = img4;
                        ControlForm.imSnapshot.IsEnabled = false;
                        msiSnapshot.Enabled = false;

                        Uri u5 = new Uri(InitWindow.UIFolder + @"\TVR\ChannelUp_D.png", System.UriKind.Absolute);
                        ImageSource img5 = new BitmapImage(u5);
                        ControlForm.imChannelUp.Source = img5;
                        ControlForm.imChannelUp.IsEnabled = false;
                        msiChannelUp.Enabled = false;
                        
                        Uri u6 = new Uri(InitWindow.UIFolder + @"\TVR\ChannelDown_D.png", System.UriKind.Absolute);
                        ImageSource img6 = new BitmapImage(u6);
                        ControlForm.imChannelDown.Source = img6;
                        ControlForm.imChannelDown.IsEnabled = false;
                        msiChannelDown.Enabled = false;

                        // The capture button keeps its enabled state but shows the _ON image and a
                        // Stop Capture tooltip, so that same button now offers to stop the
                        // capture.
                        Uri u9 = new Uri(InitWindow.UIFolder + @"\TVR\Capture_ON.png", System.UriKind.Absolute);
                        ImageSource img9 = new BitmapImage(u9);
                        ControlForm.imCapture.Source = img9;
                        ControlForm.imCapture.ToolTip = TalviVelUtility.Utility.GetLanuageString("StopCapture", "Stop Capture");

                        // Ratio and EPG get their normal images back, but their IsEnabled values
                        // are left as they were.
                        Uri u11 = new Uri(InitWindow.UIFolder + @"\TVR\Ratio.png", System.UriKind.Absolute);
                        ImageSource img11 = new BitmapImage(u11);
                        ControlForm.imRatio.Source = img11;

                        Uri u12 = new Uri(InitWindow.UIFolder + @"\TVR\EPG.png", System.UriKind.Absolute);
                        ImageSource img12 = new BitmapImage(u12);
                        ControlForm.imEPG.Source = img12;

                        Uri u13 = new Uri(InitWindow.UIFolder + @"\TVR\Recall_D.png", System.UriKind.Absolute);
                        ImageSource img13 = new BitmapImage(u13);
                        ControlForm.imRecall.Source = img13;
                        ControlForm.imRecall.IsEnabled = false;
                    }
                    catch (Exception ex)
                    {
                        // A failed image load stops the remaining updates in this block. The
                        // Capture status text and cmsStopCapture menu are still applied below.
                        InitWindow.MainPanel.WriteErrorMessage("UpdateDTVStatus Capture error: " + ex.Message);
                    }

                    StatusMessage = TalviVelUtility.Utility.GetLanuageString("Capture", "Capture");
                    InitWindow.StartForm.lbStatus.Content = StatusMessage;
                    // The context menu changes only while the bar is shown; with isHideBar true
                    // the previous menu stays attached.
                    if (InitWindow.MainPanel.isHideBar == false)
                        TopPanel.ContextMenuStrip = cmsStopCapture;
                    break;

                case eDTVStatus.ChannelPreview:
                    // Channel preview changes only the flags, the EPG status, the context menu and
                    // the status label. It swaps no button images, so the buttons keep the state
                    // the previous call left.
                    isLiveMode = false;
                    isCaptureMode = false;
                    isTSMode = false;
                    isChannelPreviewMode = true;
                    streammode = PanelForm.StreamMode.None;
                    digitalTV.setEPGStatus(false);

                    if (InitWindow.MainPanel.isHideBar == false)
                        TopPanel.ContextMenuStrip = cmsStopChannelPreview;
                    StatusMessage = TalviVelUtility.Utility.GetLanuageString("ChannelPreview", "Channel Preview");
                    InitWindow.StartForm.lbStatus.Content = StatusMessage;
                    break;

                case eDTVStatus.TimeShifting:
                    // Time shifting also calls DisableDigitalTSItem on the start form and turns
                    // EPG status off before updating the buttons.
                    isLiveMode = false;
                    isCaptureMode = false;
                    isTSMode = true;
                    isChannelPreviewMode = false;
                    streammode = PanelForm.StreamMode.None;
                    digitalTV.setEPGStatus(false);
                    InitWindow.StartForm.DisableDigitalTSItem();
                    try
                    {
                        // While time shifting, capture, channel preview, teletext, audio,
                        // snapshot, subtitle, channel up, channel down and recall are disabled.
                        // Unlike Capture, this case also disables subtitle.
                        Uri u7 = new Uri(InitWindow.UIFolder + @"\TVR\Capture_D.png", System.UriKind.Absolute);
                        ImageSource img7 = new BitmapImage(u7);
                        ControlForm.imCapture.Source = img7;
                        ControlForm.imCapture.IsEnabled = false;
                        msiCapture.Enabled = false;

                        Uri u10 = new Uri(InitWindow.UIFolder + @"\TVR\ChannelPreview_D.png", System.UriKind.Absolute);
                        ImageSource img10 = new BitmapImage(u10);
                        ControlForm.imChannelPreview.Source = img10;
                        ControlForm.imChannelPreview.IsEnabled = false;
                        msiChannelPreview.Enabled = false;

                        Uri u2 = new Uri(InitWindow.UIFolder + @"\TVR\Teletext_D.png", System.UriKind.Absolute);
                        ImageSource img2 = new BitmapImage(u2);
                        ControlForm.imTeletext.Source = img2;
                        ControlForm.imTeletext.IsEnabled = false;
                        msiTeletext.Enabled = false;

                        Uri u3 = new Uri(InitWindow.UIFolder + @"\TVR\SAP_D.png", System.UriKind.Absolute);
                        ImageSource img3 = new BitmapImage(u3);
                        ControlForm.imSap.Source = img3;
                        ControlForm.imSap.IsEnabled = false;
                        msiSap.Enabled = false;

                        Uri u4 = new Uri(InitWindow.UIFolder + @"\TVR\Snapshot_D.png", System.UriKind.Absolute);
                        ImageSource img4 = new BitmapImage(u4);
                        ControlForm.imSnapshot.Source = img4;
                        ControlForm.imSnapshot.IsEnabled = false;
                        msiSnapshot.Enabled = false;

                        Uri u = new Uri(InitWindow.UIFolder + @"\TVR\Subtitle_D.png", System.UriKind.Absolute);
                        ImageSource img = new BitmapImage(u);
                        ControlForm.imSubtitle.Source = img;
                        ControlForm.imSubtitle.IsEnabled = false;
                        msiSubtitle.Enabled = false;

                        Uri u5 = new Uri(InitWindow.UIFolder + @"\TVR\ChannelUp_D.png", System.UriKind.Absolute);
                        ImageSource img5 = new BitmapImage(u5);
                        ControlForm.imChannelUp.Source = img5;
                        ControlForm.imChannelUp.IsEnabled = false;
                        msiChannelUp.Enabled = false;

                        Uri u6 = new Uri(InitWindow.UIFolder + @"\TVR\ChannelDown_D.png", System.UriKind.Absolute);
                        ImageSource img6 = new BitmapImage(u6);
                        ControlForm.imChannelDown.Source = img6;
                        ControlForm.imChannelDown.IsEnabled = false;
                        msiChannelDown.Enabled = false;

                        // The time-shifting button shows the _on image to mark the running
                        // function, and its IsEnabled value is left unchanged.
                        Uri u8 = new Uri(InitWindow.UIFolder + @"\TVR\TimeShifting_on.png", System.UriKind.Absolute);
                        ImageSource img8 = new BitmapImage(u8);
                        ControlForm.imTimeShifting.Source = img8;

                        // Ratio shows its _D image while its IsEnabled value is not changed. EPG
                        // keeps its normal image.
                        Uri u11 = new Uri(InitWindow.UIFolder + @"\TVR\Ratio_D.png", System.UriKind.Absolute);
                        ImageSource img11 = new BitmapImage(u11);
                        ControlForm.imRatio.Source = img11;

                        Uri u12 = new Uri(InitWindow.UIFolder + @"\TVR\EPG.png", System.UriKind.Absolute);
                        ImageSource img12 = new BitmapImage(u12);
                        ControlForm.imEPG.Source = img12;

                        Uri u13 = new Uri(InitWindow.UIFolder + @"\TVR\Recall_D.png", System.UriKind.Absolute);
                        ImageSource img13 = new BitmapImage(u13);
                        ControlForm.imRecall.Source = img13;
                        ControlForm.imRecall.IsEnabled = false;
                    }
                    catch (Exception ex)
                    {
                        // Errors are logged with a TS prefix. The Time shifting status and
                        // cmsTimeShifting menu are still applied afterwards.
                        InitWindow.MainPanel.WriteErrorMessage("UpdateDTVStatus TS error: " + ex.Message);
                    }

                    StatusMessage = TalviVelUtility.Utility.GetLanuageString("Timeshifting", "Time shifting");
                    InitWindow.StartForm.lbStatus.Content = StatusMessage;
                    if (InitWindow.MainPanel.isHideBar == false)
                        TopPanel.ContextMenuStrip = cmsTimeShifting;
                    break;

                case eDTVStatus.Teletext:
                    // Each call flips teletext. Starting from off, the first call shows
                    // Teletext_ON and the next call restores Teletext.png. The WPF button takes a
                    // BitmapImage, while the menu item needs a System.Drawing image loaded from
                    // the same file.
                    isTeletextMode = !isTeletextMode;
                    if (isTeletextMode)
                    {
                        try
                        {
                            Uri u = new Uri(InitWindow.UIFolder + @"\TVR\Teletext_ON.png", System.UriKind.Absolute);
                            ImageSource img = new BitmapImage(u);
                            ControlForm.imTeletext.Source = img;
                            msiTeletext.Image = Image.FromFile(InitWindow.UIFolder + @"\TVR\Teletext_ON.png");

                            // When isOEM is false, the function panels swap: teletext on shows
                            // only dpTTFunction, and teletext off shows dpFunction again. Both
                            // paths keep dpTSFunction hidden.
                            if (InitWindow.MainPanel.isOEM == false)
                            {
                                ControlForm.dpFunction.Visibility = System.Windows.Visibility.Hidden;
                                ControlForm.dpTSFunction.Visibility = System.Windows.Visibility.Hidden;
                                ControlForm.dpTTFunction.Visibility = Windows.Visibility.Visible;
                            }

                        }
                        catch (Exception ex)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("UpdateDTVStatus Teletext error: " + ex.Message);
                        }
                        // ShowOSD is outside the try block, so the on-screen message still appears
                        // when an image failed to load.
                        ShowOSD(TalviVelUtility.Utility.GetLanuageString("TeletextOn", "Teletext On"));
                    }
                    else
                    {
                        try
                        {
                            Uri u = new Uri(InitWindow.UIFolder + @"\TVR\Teletext.png", System.UriKind.Absolute);
                            ImageSource img = new BitmapImage(u);
                            ControlForm.imTeletext.Source = img;
                            msiTeletext.Image = Image.FromFile(InitWindow.UIFolder + @"\TVR\Teletext.png");

                            if (InitWindow.MainPanel.isOEM == false)
                            {
                                ControlForm.dpFunction.Visibility = System.Windows.Visibility.Visible;
                                ControlForm.dpTSFunction.Visibility = System.Windows.Visibility.Hidden;
                                ControlForm.dpTTFunction.Visibility = System.Windows.Visibility.Hidden;
                            }
                        }
                        catch (Exception ex)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("UpdateDTVStatus Teletext error: " + ex.Message);
                        }
                        ShowOSD(TalviVelUtility.Utility.GetLanuageString("TeletextOff", "Teletext Off"));
                    }
                    break;

                case eDTVStatus.Subtitle:
                    // Subtitle uses the same toggle as teletext, with the _ON and plain images. It
                    // does no panel switching and does not change Enabled.
                    isSubtitleMode = !isSubtitleMode;
                    if (isSubtitleMode)
                    {
                        try
                        {
                            Uri u = new Uri(InitWindow.UIFolder + @"\TVR\Subtitle_ON.png", System.UriKind.Absolute);
                            ImageSource img = new BitmapImage(u);
                            ControlForm.imSubtitle.Source = img;
                            msiSubtitle.Image = Image.FromFile(InitWindow.UIFolder + @"\TVR\Subtitle_ON.png");
                        }
                        catch (Exception ex)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("UpdateDTVStatus Subtitle error: " + ex.Message);
                        }
                        ShowOSD(TalviVelUtility.Utility.GetLanuageString("SubtitleOn", "Subtitle On"));

                    }
                    else
                    {
                        try
                        {
                            Uri u = new Uri(InitWindow.UIFolder + @"\TVR\Subtitle.png", System.UriKind.Absolute);
                            ImageSource img = new BitmapImage(u);
                            ControlForm.imSubtitle.Source = img;
                            msiSubtitle.Image = Image.FromFile(InitWindow.UIFolder + @"\TVR\Subtitle.png");
                        }
                        catch (Exception ex)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("UpdateDTVStatus Subtitle error: " + ex.Message);
                        }
                        ShowOSD(TalviVelUtility.Utility.GetLanuageString("SubtitleOff", "Subtitle Off"));
                    }
                    break;

                case eDTVStatus.EPG:
                    // Only the flag flips here; no control, status label or menu is changed.
                    isEPGMode = !isEPGMode;
                    break;

                case eDTVStatus.MultiView:
                    // After the flip, false means multi-view has just ended. Channel preview,
                    // channel up, channel down, recall and time shifting are restored, and the
                    // label returns to the Live text. These steps sit outside any try block, so an
                    // exception from creating an image reaches the caller.
                    isMultiViewMode = !isMultiViewMode;
                    if (isMultiViewMode == false)
                    {
                        Uri u5 = new Uri(InitWindow.UIFolder + @"\TVR\ChannelPreview.png", System.UriKind.Absolute);
                        ImageSource img5 = new BitmapImage(u5);
                        ControlForm.imChannelPreview.Source = img5;
                        ControlForm.imChannelPreview.IsEnabled = true;
                        msiChannelPreview.Enabled = true;

                        Uri u6 = new Uri(InitWindow.UIFolder + @"\TVR\ChannelUp.png", System.UriKind.Absolute);
                        ImageSource img6 = new BitmapImage(u6);
                        ControlForm.imChannelUp.Source = img6;
                        ControlForm.imChannelUp.IsEnabled = true;
                        msiChannelUp.Enabled = true;

                        Uri u7 = new Uri(InitWindow.UIFolder + @"\TVR\ChannelDown.png", System.UriKind.Absolute);
                        ImageSource img7 = new BitmapImage(u7);
                        ControlForm.imChannelDown.Source = img7;
                        ControlForm.imChannelDown.IsEnabled = true;
                        msiChannelDown.Enabled = true;

                        Uri u13 = new Uri(InitWindow.UIFolder + @"\TVR\Recall.png", System.UriKind.Absolute);
                        ImageSource img13 = new BitmapImage(u13);
                        ControlForm.imRecall.Source = img13;
                        ControlForm.imRecall.IsEnabled = true;

                        // Here time shifting is re-enabled without the radio, scrambled and video
                        // PID test used in Live, and msiTimeShifting is not changed.
                        Uri u8 = new Uri(InitWindow.UIFolder + @"\TVR\TimeShifting.png", System.UriKind.Absolute);
                        ImageSource img8 = new BitmapImage(u8);
                        ControlForm.imTimeShifting.Source = img8;
                        ControlForm.imTimeShifting.IsEnabled = true;

                        // szDevNum is declared in the Live case, but all switch sections share one
                        // scope in C#. It is therefore assigned again here before use, and the
                        // label is built the same way as in Live.
                        szDevNum = string.Empty;
                        if (InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo.Count > 1)
                        {
                            szDevNum = " #" + Convert.ToString(DtunerID + 1);
                        }
                        StatusMessage = TalviVelUtility.Utility.GetLanuageString("DTV", "DTV") + szDevNum + " - " +
                            TalviVelUtility.Utility.GetLanuageString("Live", "Live");
                        if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP || InitWindow.MainPanel.CountryCode == 852)
                        {
                            InitWindow.StartForm.lbStatus.Content = StatusMessage + LRModeText;
                        }
                        else
                        {
                            InitWindow.StartForm.lbStatus.Content = StatusMessage;
                        }                        
                        // On leaving multi-view, cmsMain is installed, but only while the bar is
                        // shown.
                        if (InitWindow.MainPanel.isHideBar == false)
                            TopPanel.ContextMenuStrip = cmsMain;
                    }
                    else
                    {
                        // Entering multi-view disables the same five buttons that leaving it
                        // restores. CheckTopMost is called after the status label is set.
                        Uri u5 = new Uri(InitWindow.UIFolder + @"\TVR\ChannelPreview_D.png", System.UriKind.Absolute);
                        ImageSource img5 = new BitmapImage(u5);
                        ControlForm.imChannelPreview.Source = img5;
                        ControlForm.imChannelPreview.IsEnabled = false;
                        msiChannelPreview.Enabled = false;

                        Uri u6 = new Uri(InitWindow.UIFolder + @"\TVR\ChannelUp_D.png", System.UriKind.Absolute);
                        ImageSource img6 = new BitmapImage(u6);
                        ControlForm.imChannelUp.Source = img6;
                        ControlForm.imChannelUp.IsEnabled = false;
                        msiChannelUp.Enabled = false;

                        Uri u7 = new Uri(InitWindow.UIFolder + @"\TVR\ChannelDown_D.png", System.UriKind.Absolute);
                        ImageSource img7 = new BitmapImage(u7);
                        ControlForm.imChannelDown.Source = img7;
                        ControlForm.imChannelDown.IsEnabled = false;
                        msiChannelDown.Enabled = false;

                        Uri u13 = new Uri(InitWindow.UIFolder + @"\TVR\Recall_D.png", System.UriKind.Absolute);
                        ImageSource img13 = new BitmapImage(u13);
                        ControlForm.imRecall.Source = img13;
                        ControlForm.imRecall.IsEnabled = false;

                        Uri u8 = new Uri(InitWindow.UIFolder + @"\TVR\TimeShifting_D.png", System.UriKind.Absolute);
                        ImageSource img8 = new BitmapImage(u8);
                        ControlForm.imTimeShifting.Source = img8;
                        ControlForm.imTimeShifting.IsEnabled = false;

                        StatusMessage = TalviVelUtility.Utility.GetLanuageString("MultiViewOn", "Multi-view now");
                        InitWindow.StartForm.lbStatus.Content = StatusMessage;
                        InitWindow.MainPanel.CheckTopMost();

                        if (InitWindow.MainPanel.isHideBar == false)
                            TopPanel.ContextMenuStrip = cmsStopMultiView;
                    }
                    break;
                case eDTVStatus.Stream:
                    // Stream clears all four mode flags and turns EPG status off. Unlike the other
                    // mode cases, it does not reset streammode.
                    isLiveMode = false;
                    isCaptureMode = false;
                    isTSMode = false;
                    isChannelPreviewMode = false;
                    digitalTV.setEPGStatus(false);

                    try
                    {
                        // Time shifting, channel preview, teletext, audio and capture are
                        // disabled, and so is the multi-view menu item.
                        Uri u1 = new Uri(InitWindow.UIFolder + @"\TVR\TimeShifting_D.png", System.UriKind.Absolute);
                        ImageSource img1 = new BitmapImage(u1);
                        ControlForm.imTimeShifting.Source = img1;
                        ControlForm.imTimeShifting.IsEnabled = false;
                        msiTimeShifting.Enabled = false;
                        
                        Uri u2 = new Uri(InitWindow.UIFolder + @"\TVR\ChannelPreview_D.png", System.UriKind.Absolute);
                        ImageSource img2 = new BitmapImage(u2);
                        ControlForm.imChannelPreview.Source = img2;
                        ControlForm.imChannelPreview.IsEnabled = false;
                        msiChannelPreview.Enabled = false;

                        Uri u3 = new Uri(InitWindow.UIFolder + @"\TVR\Teletext_D.png", System.UriKind.Absolute);
                        ImageSource img3 = new BitmapImage(u3);
                        ControlForm.imTeletext.Source = img3;
                        ControlForm.imTeletext.IsEnabled = false;
                        msiTeletext.Enabled = false;

                        Uri u4 = new Uri(InitWindow.UIFolder + @"\TVR\SAP_D.png", System.UriKind.Absolute);
                        ImageSource img4 = new BitmapImage(u4);
                        ControlForm.imSap.Source = img4;
                        ControlForm.imSap.IsEnabled = false;
                        msiSap.Enabled = false;

                        Uri u5 = new Uri(InitWindow.UIFolder + @"\TVR\Capture_D.png", System.UriKind.Absolute);
                        ImageSource img5 = new BitmapImage(u5);
                        ControlForm.imCapture.Source = img5;
                        ControlForm.imCapture.IsEnabled = false;
                        msiCapture.Enabled = false;

                        msiMultiView.Enabled = false;

                        // Here the context menu is set without checking isHideBar. Because it is
                        // set inside the try, a failed image load above leaves the previous menu
                        // in place.
                        TopPanel.ContextMenuStrip = cmsStopStream;
                    }
                    catch (Exception ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("UpdateDTVStatus Stream error: " + ex.Message);
                    }

                    // The Stream Mode status label is set even when the updates above failed.
                    StatusMessage = TalviVelUtility.Utility.GetLanuageString("StreamMode", "Stream Mode");
                    InitWindow.StartForm.lbStatus.Content = StatusMessage;
                    break;
                   
            }
        }
        
        /// <summary>
        /// Stores each EPG event once, under its program number and event ID, but only while
        /// InitWindow.isDEPGOn is set. Events that arrive while it is off are dropped, not queued.
        /// Before storing, the event text and title are passed through the configured code page
        /// unless Codepage is -1. Any exception inside the try, such as an encoding lookup failure
        /// or a null text given to GetBytes, drops that event silently.
        /// </summary>
        private static void EPG_Callback(TalviVel.GC.DigitalType.EPG_DATA data)
        {
            if (InitWindow.isDEPGOn)
            {
                // A new program number gets an empty table in both EPGData and EPGDataStatus at
                // once, so this method always adds program keys to the two tables together.
                if (!EPGData.ContainsKey((int)data.ProgramNumber))
                {
                    EPGData.Add((int)data.ProgramNumber, new SortedDictionary<int, TalviVel.GC.DigitalType.EPG_DATA>());
                    EPGDataStatus.Add((int)data.ProgramNumber, new SortedDictionary<int, int>());
                }

                // A repeated event ID for the same program is ignored, so the first copy of an
                // event is kept. For example, if program 5 sends event 17 twice, the second copy
                // skips all conversion and storing.
                if (!EPGData[(int)data.ProgramNumber].ContainsKey((int)data.EventID))
                {
                    try
                    {
                        // With Codepage -1 the text and title are stored exactly as received.
                        if (InitWindow.MainPanel.Codepage != -1)
                        {
                            //Transverse code page
                            Encoding srcEncoding = Encoding.Unicode;
                            // Each conversion encodes a string with the configured code page,
                            // converts those bytes from that code page to UTF-16
                            // (Encoding.Unicode), and decodes them as UTF-16. The srcBytes
                            // computed here hold the EventText bytes; the DMB_TH branch falls back
                            // on them when it picks no other text.
                            Encoding dstEncoding = Encoding.GetEncoding(InitWindow.MainPanel.Codepage);
                            byte[] srcBytes = dstEncoding.GetBytes(data.EventText);
                            byte[] dstBytes = Encoding.Convert(dstEncoding, srcEncoding, srcBytes);
                            string strpackage;

                            // The DMB_TH test reads the source type of the focused device,
                            // InitWindow.MainPanel.FocusDeviceID.
                            if (InitWindow.MainPanel.DeviceIs[InitWindow.MainPanel.FocusDeviceID].dSourceType ==
                                PanelForm.DigitalSourceType.DMB_TH)
                            {
                                // When the language is Chinese(Traditional) and the second text is
                                // marked MS950, EventText2nd is converted instead of EventText.
                                // Otherwise srcBytes still holds the EventText bytes from above.
                                if (InitWindow.MainPanel.Language == "Chinese(Traditional)")
                                {
                                    if (data.EventText2ndCodepage == (uint)TalviVel.GC.DigitalType.CODEPAGE.MS950)
                                    {
                                        srcBytes = dstEncoding.GetBytes(data.EventText2nd);
                                    }
                                }
                                else if (data.EventText != string.Empty)
                                {
                                    srcBytes = dstEncoding.GetBytes(data.EventText);
                                }

                                dstBytes = Encoding.Convert(dstEncoding, srcEncoding, srcBytes);
                                strpackage = srcEncoding.GetString(dstBytes);
                                data.EventText = strpackage;

                                // In Chinese(Traditional), an MS950 second title is used first.
                                // Failing that, an empty converted text ends the method without
                                // storing the event; otherwise EventTitle is used.
                                if (InitWindow.MainPanel.Language == "Chinese(Traditional)")
                                {
                                    if (data.EventTitle2ndCodepage == (uint)TalviVel.GC.DigitalType.CODEPAGE.MS950)
                                    {
                                        srcBytes = dstEncoding.GetBytes(data.EventTitle2nd);
                                    }
                                    else if (data.EventText == string.Empty)
                                    {
                                        return;
                                    }
                                    else
                                    {
                                        srcBytes = dstEncoding.GetBytes(data.EventTitle);
                                    }
                                }
                                else if (data.EventTitle != string.Empty)
                                {
                                    srcBytes = dstEncoding.GetBytes(data.EventTitle);
                                }
                                else if (data.EventText == string.Empty)
                                {
                                    return;
                                }

                                dstBytes = Encoding.Convert(dstEncoding, srcEncoding, srcBytes);
                                strpackage = srcEncoding.GetString(dstBytes);
                                data.EventTitle = strpackage;
                            }
                            else
                            {
                                // For other source types, text and title are both converted with
                                // no checks, so empty strings are stored as empty.
                                srcBytes = dstEncoding.GetBytes(data.EventText);
                                dstBytes = Encoding.Convert(dstEncoding, srcEncoding, srcBytes);
                                strpackage = srcEncoding.GetString(dstBytes);
                                data.EventText = strpackage;

                                srcBytes = dstEncoding.GetBytes(data.EventTitle);
                                dstBytes = Encoding.Convert(dstEncoding, srcEncoding, srcBytes);
                                strpackage = srcEncoding.GetString(dstBytes);
                                data.EventTitle = strpackage;
                            }
                        }

                        // The event goes into EPGData before its status entry is added. Each
                        // stored event starts with status -1 in EPGDataStatus.
                        EPGData[(int)data.ProgramNumber].Add((int)data.EventID, data);
                        EPGDataStatus[(int)data.ProgramNumber].Add((int)data.EventID, -1);
                    }
                    catch { }
                }
            }
        }
        
        /// <summary>
        /// Receives one ISDB-T subtitle item. A single fixed literal is skipped. Any other item has
        /// its text and color stored in shared fields, and then a window message is sent.
        /// </summary>
        private static void ISDBT_SUBTITLE_Callback(TalviVel.GC.DigitalType.ISDBT_SUBTITLE data)
        {
            // Everything runs inside a try with an empty catch. If Convert.ToInt16 fails on the
            // color, the text is already stored, the color is not, and no message is sent.
            try
            {
                // Data equal to this literal is ignored entirely: nothing is stored and no message
                // is sent.
                if (data.SubtitleData != "¡@")
                {
                   
                    // The latest text and color overwrite the shared values on every accepted
                    // call, whether or not the line is finished.
                    InitWindow.ISDBT_SUBTITLE = data.SubtitleData;
                    ISDBT_Subtitle_Color = Convert.ToInt16(data.Color);

                    // When bFinish is false, the text and color are also kept as the first line,
                    // and isLineFinish is set to false. A finished line updates only the latest
                    // values above.
                    if (!data.bFinish)
                    {
                        isLineFinish = data.bFinish;
                        Subtitle_FirstLine = data.SubtitleData;
                        Subtitle_FirstLine_Color = Convert.ToInt16(data.Color);
                    }

                    // The target window is looked up by its title on every call. A handle of 0
                    // means no window was found, and only a debug message is written.
                    int hwnd_TiVme = Utility.FindWindow(null, "Personal TV Agent");
                    if (hwnd_TiVme != 0)
                    {
                       
                        // The message carries only fixed numbers; no subtitle text or color is
                        // passed in its parameters.
                        Utility.SendMessage(hwnd_TiVme, 5000, 100, 0);                           
                    }
                    else
                    {
                        Utility.OutputDebugMessage("Can't Find Personal TV Agent");
                    }
                }
			}
			catch
			{
			}
        }
    }
    
}
