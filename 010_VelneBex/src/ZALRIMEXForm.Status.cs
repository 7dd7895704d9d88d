/*
 * Drives the viewer window's mode switching and channel tuning within this partial form class.
 * UpdateATSCStatus moves the form between live, capture, time-shifting and channel-preview modes,
 * and toggles the caption, EPG and multi-view flags. For each change it swaps toolbar images
 * between their normal, _D and _ON files under UIFolder\TVR, enables or disables the matching menu
 * items, and sets the status label and the top-panel context menu. SwitchChannel reads an entry
 * from tInfo and hands it to the atsctv tuner; on success it updates ChannelNow, volume, colour,
 * aspect ratio, the overlay picture and time-shifting availability, then announces the channel
 * through ShowOSD. EPG_Callback fills the shared EPGData and EPGDataStatus tables by source and
 * event ID, and SetTopMost saves the always-on-top choice per device and tuner in the registry.
 * The mode flags set by UpdateATSCStatus are read back by SwitchChannel, which refuses to tune
 * during capture or time shifting.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using TalviVel.GC.ATSCType;
using Microsoft.Win32;
using TalviVelUtility;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

namespace VelneBex
{
    public partial class ZALRIMEXForm : Form
    {
        /// <summary>
        /// Applies one mode or toggle to the UI. Live, Capture, ChannelPreview and TimeShifting
        /// each set isLiveMode, isCaptureMode, isChannelPreviewMode and isTSMode so that exactly
        /// one of the four is true; only Live also clears isMultiViewMode. CloseCaption, EPG and
        /// MultiView flip their own flag instead of setting it, so two calls in a row return to the
        /// starting state. An enum value with no case here changes nothing.
        /// </summary>
        public void UpdateATSCStatus(eATSCStatus StatusMode)
        {
            switch (StatusMode)
            {
                case eATSCStatus.Live:
                    isLiveMode = true;
                    isCaptureMode = false;
                    isTSMode = false;
                    isChannelPreviewMode = false;
                    isMultiViewMode = false;
                    // The tuner's EPG status is turned on only in Live; Capture, ChannelPreview
                    // and TimeShifting all turn it off.
                    atsctv.setEPGStatus(true);
                    InitWindow.StartForm.EnableATSCItem();
                    {
                        // If any step in this block throws, for example while building a URI or
                        // loading an image, the remaining button updates are skipped. The catch
                        // logs the message, and the status text below is still set.
                        try
                        {
                            // Time shifting is re-enabled only when pHeight is at most 720 and the
                            // current channel's VideoType is not 1, it is not scrambled and its
                            // video PID is nonzero. Otherwise the button keeps whatever image and
                            // state it already had. SwitchChannel resets pHeight to -1, which
                            // passes this test until a real height is stored.
                            if ((pHeight <= 720) && (tInfo[ChannelNow].VideoType != 1) && (!tInfo[ChannelNow].IsScrambled) && (tInfo[ChannelNow].VideoPID != 0))
                            {
                                Uri LogoUri = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting.png", UriKind.Absolute);
                                var Logo = new BitmapImage(LogoUri);
                                ControlForm.imTimeShifting.Source = Logo;
                                ControlForm.imTimeShifting.IsEnabled = true;
                                msiTimeShifting.Enabled = true;
                            }

                            // The capture, preview, SAP, snapshot and channel buttons are restored
                            // with no conditions. This undoes the _D images that Capture and
                            // TimeShifting set.
                            Uri CaptureUri = new Uri(InitWindow.UIFolder + "\\TVR\\Capture.png", UriKind.Absolute);
                            var Capture = new BitmapImage(CaptureUri);
                            ControlForm.imCapture.Source = Capture;
                            ControlForm.imCapture.IsEnabled = true;
                            // Resets the tooltip that Capture mode changes to Stop Capture.
                            ControlForm.imCapture.ToolTip = Utility.GetLanuageString("Capture", "Capture");

                            msiCapture.Enabled = true;

                            Uri ChannelPreviewUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview.png", UriKind.Absolute);
                            var ChannelPreview = new BitmapImage(ChannelPreviewUri);
                            ControlForm.imChannelPreview.Source = ChannelPreview;
                            ControlForm.imChannelPreview.IsEnabled = true;
                            msiChannelPreview.Enabled = true;

                            Uri SAPUri = new Uri(InitWindow.UIFolder + "\\TVR\\SAP.png", UriKind.Absolute);
                            var SAP = new BitmapImage(SAPUri);
                            ControlForm.imSap.Source = SAP;
                            ControlForm.imSap.IsEnabled = true;
                            msiSap.Enabled = true;

                            Uri SnapshotUri = new Uri(InitWindow.UIFolder + "\\TVR\\Snapshot.png", UriKind.Absolute);
                            var Snapshot = new BitmapImage(SnapshotUri);
                            ControlForm.imSnapshot.Source = Snapshot;
                            ControlForm.imSnapshot.IsEnabled = true;
                            msiSnapshot.Enabled = true;

                            Uri ChannelUpUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp.png", UriKind.Absolute);
                            var ChannelUp = new BitmapImage(ChannelUpUri);
                            ControlForm.imChannelUp.Source = ChannelUp;
                            ControlForm.imChannelUp.IsEnabled = true;
                            msiChannelUp.Enabled = true;

                            Uri ChannelDownUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown.png", UriKind.Absolute);
                            var ChannelDown = new BitmapImage(ChannelDownUri);
                            ControlForm.imChannelDown.Source = ChannelDown;
                            ControlForm.imChannelDown.IsEnabled = true;
                            msiChannelDown.Enabled = true;

                            // For Ratio, EPG and Recall only the WPF image button is changed here;
                            // no menu item is updated for them.
                            Uri RatioUri = new Uri(InitWindow.UIFolder + "\\TVR\\Ratio.png", UriKind.Absolute);
                            var Ratio = new BitmapImage(RatioUri);
                            ControlForm.imRatio.Source = Ratio;
                            ControlForm.imRatio.IsEnabled = true;

                            Uri EPGUri = new Uri(InitWindow.UIFolder + "\\TVR\\EPG.png", UriKind.Absolute);
                            var EPG = new BitmapImage(EPGUri);
                            ControlForm.imEPG.Source = EPG;
                            ControlForm.imEPG.IsEnabled = true;

                            Uri RecallUri = new Uri(InitWindow.UIFolder + "\\TVR\\Recall.png", UriKind.Absolute);
                            var Recall = new BitmapImage(RecallUri);
                            ControlForm.imRecall.Source = Recall;
                            ControlForm.imRecall.IsEnabled = true;
                        }
                        catch (Exception err)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("UpdateATSCStatus Live error: " + err.Message);
                        }

                        // Builds status text such as ATSC #2 - Live. The suffix appears only when
                        // the device lists more than one digital tuner, and TtunerID is shown
                        // one-based, so TtunerID 1 gives #2.
                        string strType = string.Empty;
                        if (InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo.Count > 1)
                        {
                            strType = " #" + (TtunerID + 1);
                        }
                        // A source type of 23 selects the ATSC label; any other value is shown as
                        // Cable.
                        if (ATSCSourceType == 23)
                        {
                            StatusMessage = Utility.GetLanuageString("ATSC", "ATSC") + strType + " - " + Utility.GetLanuageString("Live", "Live");
                        }
                        else
                        {
                            StatusMessage = Utility.GetLanuageString("Cable", "Cable") + strType + " - " + Utility.GetLanuageString("Live", "Live");
                        }
                        InitWindow.StartForm.lbStatus.Content = StatusMessage;
                        // The top-panel context menu is replaced only while the bar is not hidden.
                        // When the bar is hidden, the menu set earlier stays in place.
                        if (isMultiViewMode)
                        {
                            if (!InitWindow.MainPanel.isHideBar)
                                TopPanel.ContextMenuStrip = cmsStopMultiView;
                        }
                        else if (!InitWindow.MainPanel.isHideBar)
                            TopPanel.ContextMenuStrip = cmsMain;
                    }
                    break;
                // Capture leaves isMultiViewMode unchanged. It greys out and disables navigation,
                // preview, SAP, snapshot, time shifting and recall, and switches the capture
                // button to its _ON image.
                case eATSCStatus.Capture:
                    isLiveMode = false;
                    isCaptureMode = true;
                    isTSMode = false;
                    isChannelPreviewMode = false;
                    atsctv.setEPGStatus(false);
                    {
                        try
                        {
                            Uri TimeShiftingDUri = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting_D.png", UriKind.Absolute);
                            var TimeShiftingD = new BitmapImage(TimeShiftingDUri);
                            ControlForm.imTimeShifting.Source = TimeShiftingD;
                            ControlForm.imTimeShifting.IsEnabled = false;
                            msiTimeShifting.Enabled = false;

                            Uri ChannelPreviewDUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview_D.png", UriKind.Absolute);
                            var ChannelPreviewD = new BitmapImage(ChannelPreviewDUri);
                            ControlForm.imChannelPreview.Source = ChannelPreviewD;
                            ControlForm.imChannelPreview.IsEnabled = false;
                            msiChannelPreview.Enabled = false;

                            Uri SAPDUri = new Uri(InitWindow.UIFolder + "\\TVR\\SAP_D.png", UriKind.Absolute);
                            var SAPD = new BitmapImage(SAPDUri);
                            ControlForm.imSap.Source = SAPD;
                            ControlForm.imSap.IsEnabled = false;
                            msiSap.Enabled = false;

                            Uri SnapshotDUri = new Uri(InitWindow.UIFolder + "\\TVR\\Snapshot_D.png", UriKind.Absolute);
                            var SnapshotD = new BitmapImage(SnapshotDUri);
                            ControlForm.imSnapshot.Source = SnapshotD;
                            ControlForm.imSnapshot.IsEnabled = false;
                            msiSnapshot.Enabled = false;

                            Uri ChannelUpDUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp_D.png", UriKind.Absolute);
                            var ChannelUpD = new BitmapImage(ChannelUpDUri);
                            ControlForm.imChannelUp.Source = ChannelUpD;
                            ControlForm.imChannelUp.IsEnabled = false;
                            msiChannelUp.Enabled = false;

                            Uri ChannelDownDUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown_D.png", UriKind.Absolute);
                            var ChannelDownD = new BitmapImage(ChannelDownDUri);
                            ControlForm.imChannelDown.Source = ChannelDownD;
                            ControlForm.imChannelDown.IsEnabled = false;
                            msiChannelDown.Enabled = false;

                            // IsEnabled of the capture button is not changed here, and its tooltip
                            // becomes Stop Capture.
                            Uri CaptureUri = new Uri(InitWindow.UIFolder + "\\TVR\\Capture_ON.png", UriKind.Absolute);
                            var Capture = new BitmapImage(CaptureUri);
                            ControlForm.imCapture.Source = Capture;
                            ControlForm.imCapture.ToolTip = Utility.GetLanuageString("StopCapture", "Stop Capture");

                            // Ratio and EPG get their normal images back, but their IsEnabled is
                            // not set in this case.
                            Uri RatioUri = new Uri(InitWindow.UIFolder + "\\TVR\\Ratio.png", UriKind.Absolute);
                            var Ratio = new BitmapImage(RatioUri);
                            ControlForm.imRatio.Source = Ratio;

                            Uri EPGUri = new Uri(InitWindow.UIFolder + "\\TVR\\EPG.png", UriKind.Absolute);
                            var EPG = new BitmapImage(EPGUri);
                            ControlForm.imEPG.Source = EPG;

                            Uri RecallDUri = new Uri(InitWindow.UIFolder + "\\TVR\\Recall_D.png", UriKind.Absolute);
                            var RecallD = new BitmapImage(RecallDUri);
                            ControlForm.imRecall.Source = RecallD;
                            ControlForm.imRecall.IsEnabled = false;
                        }
                        catch (Exception err)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("UpdateATSCStatus Capture error: " + err.Message);
                        }

                        // The status shows only the capture label, without the source and tuner
                        // suffix used in Live.
                        StatusMessage = Utility.GetLanuageString("Capture", "Capture");
                        InitWindow.StartForm.lbStatus.Content = StatusMessage;
                        if (!InitWindow.MainPanel.isHideBar)
                            TopPanel.ContextMenuStrip = cmsStopCapture;
                    }
                    break;
                // Channel preview changes only the flags, the EPG status, the context menu and the
                // status text. No toolbar image is touched, so the buttons keep the state of the
                // previous mode.
                case eATSCStatus.ChannelPreview:
                    isLiveMode = false;
                    isCaptureMode = false;
                    isTSMode = false;
                    isChannelPreviewMode = true;
                    atsctv.setEPGStatus(false);
                    if (!InitWindow.MainPanel.isHideBar)
                        TopPanel.ContextMenuStrip = cmsStopChannelPreview;
                    StatusMessage = Utility.GetLanuageString("ChannelPreview", "Channel Preview");
                    InitWindow.StartForm.lbStatus.Content = StatusMessage;
                    break;
                // Time shifting greys out capture, preview, SAP, snapshot, channel navigation,
                // ratio and recall. It also shows the time-shifting button in its _on image.
                case eATSCStatus.TimeShifting:
                    isLiveMode = false;
                    isCaptureMode = false;
                    isTSMode = true;
                    isChannelPreviewMode = false;
                    atsctv.setEPGStatus(false);
                    InitWindow.StartForm.DisableATSCTSItem();
                    {
                        try
                        {
                            Uri CaptureDUri = new Uri(InitWindow.UIFolder + "\\TVR\\Capture_D.png", UriKind.Absolute);
                            var CaptureD = new BitmapImage(CaptureDUri);
                            ControlForm.imCapture.Source = CaptureD;
                            ControlForm.imCapture.IsEnabled = false;
                            msiCapture.Enabled = false;

                            Uri ChannelPreviewDUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview_D.png", UriKind.Absolute);
                            var ChannelPreviewD = new BitmapImage(ChannelPreviewDUri);
                            ControlForm.imChannelPreview.Source = ChannelPreviewD;
                            ControlForm.imChannelPreview.IsEnabled = false;
                            msiChannelPreview.Enabled = false;

                            Uri SAPDUri = new Uri(InitWindow.UIFolder + "\\TVR\\SAP_D.png", UriKind.Absolute);
                            var SAPD = new BitmapImage(SAPDUri);
                            ControlForm.imSap.Source = SAPD;
                            ControlForm.imSap.IsEnabled = false;
                            msiSap.Enabled = false;

                            Uri SnapshotDUri = new Uri(InitWindow.UIFolder + "\\TVR\\Snapshot_D.png", UriKind.Absolute);
                            var SnapshotD = new BitmapImage(SnapshotDUri);
                            ControlForm.imSnapshot.Source = SnapshotD;
                            ControlForm.imSnapshot.IsEnabled = false;
                            msiSnapshot.Enabled = false;

                            Uri ChannelUpDUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp_D.png", UriKind.Absolute);
                            var ChannelUpD = new BitmapImage(ChannelUpDUri);
                            ControlForm.imChannelUp.Source = ChannelUpD;
                            ControlForm.imChannelUp.IsEnabled = false;
                            msiChannelUp.Enabled = false;

                            Uri ChannelDownDUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown_D.png", UriKind.Absolute);
                            var ChannelDownD = new BitmapImage(ChannelDownDUri);
                            ControlForm.imChannelDown.Source = ChannelDownD;
                            ControlForm.imChannelDown.IsEnabled = false;
                            msiChannelDown.Enabled = false;

                            Uri TimeShiftingUri = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting_on.png", UriKind.Absolute);
                            var TimeShifting = new BitmapImage(TimeShiftingUri);
                            ControlForm.imTimeShifting.Source = TimeShifting;

                            // Ratio gets its _D image, but its IsEnabled is not changed here; only
                            // the picture changes.
                            Uri RatioDUri = new Uri(InitWindow.UIFolder + "\\TVR\\Ratio_D.png", UriKind.Absolute);
                            var RatioD = new BitmapImage(RatioDUri);
                            ControlForm.imRatio.Source = RatioD;

                            Uri EPGUri = new Uri(InitWindow.UIFolder + "\\TVR\\EPG.png", UriKind.Absolute);
                            var EPG = new BitmapImage(EPGUri);
                            ControlForm.imEPG.Source = EPG;

                            Uri RecallDUri = new Uri(InitWindow.UIFolder + "\\TVR\\Recall_D.png", UriKind.Absolute);
                            var RecallD = new BitmapImage(RecallDUri);
                            ControlForm.imRecall.Source = RecallD;
                            ControlForm.imRecall.IsEnabled = false;
                        }
                        catch (Exception err)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("UpdateATSCStatus TS error: " + err.Message);
                        }

                        // The status shows the time-shifting label alone, and the context menu
                        // becomes cmsTimeShifting if the bar is shown.
                        StatusMessage = Utility.GetLanuageString("Timeshifting", "Time shifting");
                        InitWindow.StartForm.lbStatus.Content = StatusMessage;
                        if (!InitWindow.MainPanel.isHideBar)
                            TopPanel.ContextMenuStrip = cmsTimeShifting;
                    }
                    break;
                case eATSCStatus.CloseCaption:
                    // The flag flips before the test, so the branch acts on the new state. Going
                    // from off to on loads CloseCaption_ON for both the WPF button and the menu
                    // item and shows the On message; the else branch does the reverse.
                    isCloseCaptionMode = !isCloseCaptionMode;
                    if (isCloseCaptionMode)
                    {
                        try
                        {
                            Uri CloseCaptionDUri = new Uri(InitWindow.UIFolder + "\\TVR\\CloseCaption_ON.png", UriKind.Absolute);
                            var CloseCaptionD = new BitmapImage(CloseCaptionDUri);
                            ControlForm.imCloseCaption.Source = CloseCaptionD;

                            // The WinForms menu item needs a System.Drawing image, so the same
                            // file is read a second time through Image.FromFile after the WPF
                            // BitmapImage above.
                            msiCloseCaption.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\CloseCaption_ON.png");
                        }
                        catch (Exception err)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("UpdateATSCSatus CloseCaption error: " + err.Message);
                        }

                        // The OSD message follows the catch, so it is shown even if loading the
                        // images failed.
                        ShowOSD(Utility.GetLanuageString("CloseCaptionOn", "CloseCaption On"));
                    }
                    else
                    {
                        try
                        {
                            Uri CloseCaptionDUri = new Uri(InitWindow.UIFolder + "\\TVR\\CloseCaption.png", UriKind.Absolute);
                            var CloseCaptionD = new BitmapImage(CloseCaptionDUri);
                            ControlForm.imCloseCaption.Source = CloseCaptionD;

                            msiCloseCaption.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\CloseCaption.png");
                        }
                        catch (Exception err)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("UpdateATSCSatus CloseCaption error: " + err.Message);
                        }

                        ShowOSD(Utility.GetLanuageString("CloseCaptionOff", "CloseCaption Off"));
                    }
                    break;
                case eATSCStatus.EPG:
                    // EPG only flips isEPGMode. No image, menu or status text changes here.
                    isEPGMode = !isEPGMode;
                    break;
                case eATSCStatus.MultiView:
                    // After the flip, false means multi-view has just ended: navigation, preview,
                    // recall and time shifting are restored and the Live status text is rebuilt.
                    // True means it has just started, and those controls are greyed out and
                    // disabled.
                    isMultiViewMode = !isMultiViewMode;
                    if (!isMultiViewMode)
                    {
                        Uri ChannelPreviewUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview.png", UriKind.Absolute);
                        var ChannelPreview = new BitmapImage(ChannelPreviewUri);
                        ControlForm.imChannelPreview.Source = ChannelPreview;
                        ControlForm.imChannelPreview.IsEnabled = true;
                        msiChannelPreview.Enabled = true;

                        Uri ChannelUpUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp.png", UriKind.Absolute);
                        var ChannelUp = new BitmapImage(ChannelUpUri);
                        ControlForm.imChannelUp.Source = ChannelUp;
                        ControlForm.imChannelUp.IsEnabled = true;
                        msiChannelUp.Enabled = true;

                        Uri ChannelDownUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown.png", UriKind.Absolute);
                        var ChannelDown = new BitmapImage(ChannelDownUri);
                        ControlForm.imChannelDown.Source = ChannelDown;
                        ControlForm.imChannelDown.IsEnabled = true;
                        msiChannelDown.Enabled = true;

                        Uri RecallUri = new Uri(InitWindow.UIFolder + "\\TVR\\Recall.png", UriKind.Absolute);
                        var Recall = new BitmapImage(RecallUri);
                        ControlForm.imRecall.Source = Recall;
                        ControlForm.imRecall.IsEnabled = true;

                        // The time-shifting button is re-enabled here with no per-channel checks,
                        // and its menu item is not changed.
                        Uri TimeShiftingUri = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting.png", UriKind.Absolute);
                        var TimeShifting = new BitmapImage(TimeShiftingUri);
                        ControlForm.imTimeShifting.Source = TimeShifting;
                        ControlForm.imTimeShifting.IsEnabled = true;

                        // This produces the same text as the Live case, for example Cable #1 -
                        // Live on a multi-tuner device with TtunerID 0.
                        string strType = string.Empty;
                        if (InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo.Count > 1)
                        {
                            strType = " #" + (TtunerID + 1);
                        }
                        if (ATSCSourceType == 23)
                        {
                            StatusMessage = Utility.GetLanuageString("ATSC", "ATSC") + strType + " - " + Utility.GetLanuageString("Live", "Live");
                        }
                        else
                        {
                            StatusMessage = Utility.GetLanuageString("Cable", "Cable") + strType + " - " + Utility.GetLanuageString("Live", "Live");
                        }
                        InitWindow.StartForm.lbStatus.Content = StatusMessage;
                        if (!InitWindow.MainPanel.isHideBar)
                            TopPanel.ContextMenuStrip = cmsMain;
                    }
                    else
                    {
                        Uri ChannelPreviewDUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview_D.png", UriKind.Absolute);
                        var ChannelPreviewD = new BitmapImage(ChannelPreviewDUri);
                        ControlForm.imChannelPreview.Source = ChannelPreviewD;
                        ControlForm.imChannelPreview.IsEnabled = false;
                        msiChannelPreview.Enabled = false;

                        Uri ChannelUpDUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp_D.png", UriKind.Absolute);
                        var ChannelUpD = new BitmapImage(ChannelUpDUri);
                        ControlForm.imChannelUp.Source = ChannelUpD;
                        ControlForm.imChannelUp.IsEnabled = false;
                        msiChannelUp.Enabled = false;

                        Uri ChannelDownDUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown_D.png", UriKind.Absolute);
                        var ChannelDownD = new BitmapImage(ChannelDownDUri);
                        ControlForm.imChannelDown.Source = ChannelDownD;
                        ControlForm.imChannelDown.IsEnabled = false;
                        msiChannelDown.Enabled = false;

                        Uri RecallDUri = new Uri(InitWindow.UIFolder + "\\TVR\\Recall_D.png", UriKind.Absolute);
                        var RecallD = new BitmapImage(RecallDUri);
                        ControlForm.imRecall.Source = RecallD;
                        ControlForm.imRecall.IsEnabled = false;

                        Uri TimeShiftingDUri = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting_D.png", UriKind.Absolute);
                        var TimeShiftingD = new BitmapImage(TimeShiftingDUri);
                        ControlForm.imTimeShifting.Source = TimeShiftingD;
                        ControlForm.imTimeShifting.IsEnabled = false;
                        StatusMessage = Utility.GetLanuageString("MultiViewOn", "Multi-view now");
                        InitWindow.StartForm.lbStatus.Content = StatusMessage;
                        // The main panel's CheckTopMost runs after multi-view starts, as it also
                        // does at the end of SetTopMost.
                        InitWindow.MainPanel.CheckTopMost();
                        if (!InitWindow.MainPanel.isHideBar)
                            TopPanel.ContextMenuStrip = cmsStopMultiView;
                    }
                    break;
            }
        }

        /// <summary>
        /// Static receiver for EPG events, so it works only on shared state. EPGData maps SourceID
        /// to a sorted map of EventID to event, and EPGDataStatus mirrors it with one status per
        /// event that starts at -1. Nothing is stored while InitWindow.isTEPGOn is false. An event
        /// whose EventID is already stored for its source is dropped, so the first copy received is
        /// kept.
        /// </summary>
        private static void EPG_Callback(EPG_DATA data)
        {
            if (InitWindow.isTEPGOn)
            {
                // Both per-source maps are created together so that the two tables share the same
                // source keys.
                if (!EPGData.ContainsKey((int)data.SourceID))
                {
                    EPGData.Add((int)data.SourceID, new SortedDictionary<int, EPG_DATA>());
                    EPGDataStatus.Add((int)data.SourceID, new SortedDictionary<int, int>());
                }

                if (!EPGData[(int)data.SourceID].ContainsKey((int)data.EventID))
                {
                    try
                    {
                        // A Codepage of -1 skips the conversion. Otherwise ChannelDescriptor is
                        // encoded with that code page and decoded back through UTF-16, so
                        // characters the code page cannot represent come back as the encoding's
                        // fallback.
                        if (InitWindow.MainPanel.Codepage != -1)
                        {
                            Encoding Uni = Encoding.Unicode;
                            Encoding Utf = Encoding.GetEncoding(InitWindow.MainPanel.Codepage);
                            byte[] utfBytes = Utf.GetBytes(data.ChannelDescriptor);
                            byte[] isoBytes = Encoding.Convert(Utf, Uni, utfBytes);
                            string msg = Uni.GetString(isoBytes);
                            data.ChannelDescriptor = msg;
                        }
                        // The event is added before its status. If the conversion or either Add
                        // throws, the empty catch hides it and nothing is logged.
                        EPGData[(int)data.SourceID].Add((int)data.EventID, data);
                        EPGDataStatus[(int)data.SourceID].Add((int)data.EventID, -1);
                    }
                    catch
                    {
                        // do nothing
                    }
                }
            }
        }

        /// <summary>
        /// Tunes to the zero-based index Channel in tInfo and returns true only when the tuner
        /// accepts the program and the UI has been updated. It returns false when atsctv is null or
        /// the index is -1 or not below tInfo.Length. It also returns false when CheckChannelType
        /// rejects the channel, the channel is parental-locked, time shifting or capture is active,
        /// or, in multi-view, the channel's Frequency differs from the current channel's.
        /// </summary>
        public bool SwitchChannel(int Channel)
        {
            try
            {
                // The CheckChannelType and multi-view rejections return without logging. Failing
                // this check or the lock and mode check, a nonzero setProgram result, and an
                // exception all end at the Switch channel II error log below.
                if ((atsctv != null) && (Channel < tInfo.Length) && (Channel != -1))
                {
                    // Any other negative index, such as -3, is clamped to 0 when the table is not
                    // empty.
                    if ((tInfo.Length > 0) && (Channel < 0))
                        Channel = 0;

                    if (!CheckChannelType(Channel))
                        return false;

                    // Before tuning, the EPG overlay is cleared, parked off-screen at Top -1000
                    // and its hide timer stopped. tmShowEPG is started again only on success.
                    EPGForm.tbOSD.Text = string.Empty;
                    EPGForm.Top = -1000;
                    tmHideEPG.Enabled = false;

                    if ((!tInfo[Channel].BeParentalLocked) && (!isTSMode) && (!isCaptureMode))
                    {
                        if (isMultiViewMode)
                        {
                            if (tInfo[Channel].Frequency != tInfo[ChannelNow].Frequency)
                                return false;
                        }

                        // The program description is rebuilt from the channel entry. Audio is
                        // cleared and then holds only the track at CurrentAudioIndex, so only that
                        // stream is requested.
                        tProgramInfo.Frequency = Convert.ToInt32(tInfo[Channel].Frequency);
                        tProgramInfo.Bandwidth = tInfo[Channel].Bandwidth;
                        tProgramInfo.Modulation = tInfo[Channel].ModulationMode;
                        tProgramInfo.PMTPID = Convert.ToInt32(tInfo[Channel].PMTPID);
                        tProgramInfo.Video.PID = Convert.ToInt32(tInfo[Channel].VideoPID);
                        tProgramInfo.Video.Type = Convert.ToInt32(tInfo[Channel].VideoType);
                        var aInfo = new AudioInfo(Convert.ToInt32(tInfo[Channel].AudioType[tInfo[Channel].CurrentAudioIndex]),
                                                   Convert.ToInt32(tInfo[Channel].AudioPID[tInfo[Channel].CurrentAudioIndex]),
                                                  tInfo[Channel].AudioDescript[tInfo[Channel].CurrentAudioIndex]);

                        tProgramInfo.Audio.Clear();
                        tProgramInfo.Audio.Add(aInfo);

                        // The modulation is set before setProgram. A setProgram result of 0 counts
                        // as success; any other value leaves ChannelNow unchanged and ends in the
                        // logged false.
                        atsctv.setModulation(tInfo[Channel].ModulationMode);
                        if (atsctv.setProgram(tProgramInfo) == 0)
                        {
                            // LastChannel is copied before ChannelNow is overwritten so that it
                            // holds the previous channel, which the scrambled check below reads.
                            // ChannelNow then feeds the multi-view frequency test on the next
                            // call.
                            LastChannel = ChannelNow;
                            ChannelNow = Channel;

                            if (!isTSMode)
                            {
                                // Each channel carries its own volume, which is applied to the
                                // tuner and mirrored on the start form's slider.
                                atsctv.setVolume(tInfo[Channel].volume);
                                InitWindow.StartForm.sliVolume.Value = tInfo[Channel].volume;
                            }

                            // Applies the channel's stored brightness, Cb and Cr hue, contrast and
                            // saturation to the tuner.
                            atsctv.setColorControl(tInfo[Channel].VideoBrightness,
                                                   tInfo[Channel].VideoHueCb,
                                                   tInfo[Channel].VideoHueCr,
                                                   tInfo[Channel].VideoContrast,
                                                   tInfo[Channel].VideoSaturation);

                            // Aspect handling is skipped in channel preview. KeepRatioType 1, 2, 3
                            // and 4 call RatioKeep, RatioFree, Ratio43 and Ratio169, and 0 or any
                            // other value falls back to RatioFree. The chosen menu item is painted
                            // red.
                            if (!isChannelPreviewMode)
                            {
                                switch (tInfo[Channel].KeepRatioType)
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

                            // Scrambled channels and channels with video PID 0 show a full-size
                            // picture over the video panel instead of video. Scrambled channels
                            // are also muted. Leaving a scrambled channel for a clear one undoes
                            // that mute.
                            if (!tInfo[Channel].IsScrambled && LastChannel >= 0 && LastChannel < tInfo.Length && tInfo[LastChannel].IsScrambled)
                                Mute(-1);
                            if (tInfo[Channel].IsScrambled)
                            {
                                // The overlay picture takes plTV's exact bounds, and plTV is then
                                // hidden so the picture shows in place of video.
                                pbTop.ImageLocation = InitWindow.UIFolder + "\\Scrambled.png";
                                pbTop.Left = plTV.Left;
                                pbTop.Top = plTV.Top;
                                pbTop.Width = plTV.Width;
                                pbTop.Height = plTV.Height;
                                pbTop.Visible = true;
                                plTV.Visible = false;
                                Mute(1);
                            }
                            else if (tInfo[Channel].VideoPID == 0)
                            {
                                pbTop.ImageLocation = InitWindow.UIFolder + "\\Radio.png";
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

                            // Time shifting is offered only when VideoType is not 1, the channel
                            // is not scrambled and the video PID is nonzero. Here the menu item is
                            // hidden or shown, while UpdateATSCStatus enables or disables it.
                            if (tInfo[Channel].VideoType == 1 ||
                                tInfo[Channel].IsScrambled ||
                                tInfo[Channel].VideoPID == 0)
                            {
                                Uri TimeShiftingDUri = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting_D.png", UriKind.Absolute);
                                var TimeShiftingD = new BitmapImage(TimeShiftingDUri);
                                ControlForm.imTimeShifting.Source = TimeShiftingD;
                                ControlForm.imTimeShifting.IsEnabled = false;
                                msiTimeShifting.Visible = false;
                            }
                            else
                            {
                                Uri TimeShiftingUri = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting.png", UriKind.Absolute);
                                var TimeShifting = new BitmapImage(TimeShiftingUri);
                                ControlForm.imTimeShifting.Source = TimeShifting;
                                ControlForm.imTimeShifting.IsEnabled = true;
                                msiTimeShifting.Visible = true;

                            }

                            // Resets the picture size to -1 for the new channel. A pHeight of -1
                            // also passes the 720 test in the Live case of UpdateATSCStatus.
                            pWidth = -1;
                            pHeight = -1;

                            // The label is one-based, and NUL padding is trimmed from both ends of
                            // the name. For example, index 4 with the name News followed by two
                            // NULs shows 5 - News.
                            ChannelMessage = (Channel + 1) + " - " + (tInfo[Channel].CHName).Trim('\0');
                            InitWindow.StartForm.lbChannel.Content = ChannelMessage;
                            // Both branches show the OSD. When OSDtimer is already running,
                            // turning it off and on again restarts its countdown so the new
                            // channel gets a full interval; ShowOSD alone only sets Enabled to
                            // true.
                            if (!OSDtimer.Enabled)
                            {
                                ShowOSD(ChannelMessage);
                            }
                            else
                            {
                                ShowOSD(ChannelMessage);
                                OSDtimer.Enabled = false;
                                OSDtimer.Enabled = true;
                            }
                            tmShowEPG.Enabled = true;
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("Switch channel error: " + ex.Message);
            }

            // Every path that does not return earlier reaches this line, including the path where
            // an exception was already logged above.
            InitWindow.MainPanel.WriteErrorMessage("Switch channel II error");
            return false;
        }

        /// <summary>
        /// Applies and saves the always-on-top choice. It sets TopMost, paints both menu items red
        /// when on or black when off, and swaps the size form's button between Top.png and
        /// Down.png. It then writes the flag under InitWindow.RegKey for the current user.
        /// </summary>
        public void SetTopMost(bool isTop)
        {
            if (isTop)
            {
                this.TopMost = true;

                msiTop.ForeColor = Color.Red;
                msiTopmost.ForeColor = Color.Red;

                Uri TopUri = new Uri(InitWindow.UIFolder + "\\TVR\\Top.png", UriKind.Absolute);
                var Top = new BitmapImage(TopUri);
                SizeForm.imTop.Source = Top;

                // The key is opened for writing; if it does not exist, nothing is stored and no
                // key is created. The value name joins DeviceID, TtunerID and TOnTop, so device 0
                // with tuner 1 gives 01TOnTop, keeping one setting per tuner.
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (rk != null)
                {
                    rk.SetValue(DeviceID.ToString() + TtunerID.ToString() + "TOnTop", true);
                }
            }
            else
            {
                this.TopMost = false;

                msiTop.ForeColor = Color.Black;
                msiTopmost.ForeColor = Color.Black;

                Uri TopUri = new Uri(InitWindow.UIFolder + "\\TVR\\Down.png", UriKind.Absolute);
                var Top = new BitmapImage(TopUri);
                SizeForm.imTop.Source = Top;

                RegistryKey rk = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (rk != null)
                {
                    // SetValue with a bool stores it as its string form.
                    rk.SetValue(DeviceID.ToString() + TtunerID.ToString() + "TOnTop", false);
                }
            }

            // Runs after either branch so that the main panel sees the new TopMost value.
            InitWindow.MainPanel.CheckTopMost();
        }

        /// <summary>
        /// Shows text on the overlay form only when this form is visible, the main panel's ShowOSD
        /// setting is on and ShowMessage is true. Otherwise the call does nothing and the timer is
        /// not started.
        /// </summary>
        public void ShowOSD(string text)
        {
            if ((Visible) && (InitWindow.MainPanel.ShowOSD) && (ShowMessage))
            {
                OSDForm.tbOSD.Text = string.Empty;
                // The font size is OSDSize percent of the form height, so Height 480 with OSDSize
                // 10 gives 48. With a height of zero the previous size is kept.
                if (Height > 0)
                    OSDForm.tbOSD.FontSize = Height * InitWindow.MainPanel.OSDSize / 100;
                OSDForm.tbOSD.Text = text;

                // The position is OSDX and OSDY percent into the form past its border, divided by
                // DPI. With Left 100, Top 50, BorderWidth 4, Width 800, Height 480, OSDX 5, OSDY
                // 90 and DPI 1, the overlay sits at 144, 486.
                OSDForm.Left = (Left + BorderWidth + Width * InitWindow.MainPanel.OSDX / 100) / InitWindow.MainPanel.DPI;
                OSDForm.Top = (Top + BorderWidth + Height * InitWindow.MainPanel.OSDY / 100) / InitWindow.MainPanel.DPI;
                // The width runs from the overlay's left edge, truncated to an integer, to the
                // form's right edge less the border. In the example that is (800 - 4 + 100) - 144
                // = 752. If the result is not positive, the form's own Width is used without
                // dividing by DPI.
                double v = (Width - BorderWidth + Left) / InitWindow.MainPanel.DPI - Convert.ToInt32(OSDForm.Left);
                if (v > 0)
                {
                    OSDForm.Width = v;
                }
                else
                {
                    OSDForm.Width = Width;
                }
                // The height is 1.3 times the font size, 62.4 for size 48. If the bottom would
                // pass the form's bottom it is cut to end there: 486 + 62.4 = 548.4 exceeds 50 +
                // 480 = 530, so the height becomes 530 - 486 = 44.
                OSDForm.Height = OSDForm.tbOSD.FontSize * 1.3;
                double dy = OSDForm.Height + OSDForm.Top;
                if ((dy - Top - Height) > 0)
                {
                    OSDForm.Height = (Top + Height) / InitWindow.MainPanel.DPI - OSDForm.Top;
                }

                // The background is set only if ControlBar.png exists; otherwise the overlay keeps
                // its previous background.
                if (System.IO.File.Exists(InitWindow.UIFolder + "\\TVR\\ControlBar.png"))
                {
                    Uri TaskBarUri = new Uri(InitWindow.UIFolder + "\\TVR\\ControlBar.png", UriKind.Absolute);
                    var TaskBar = new BitmapImage(TaskBarUri);
                    OSDForm.imBack.Source = TaskBar;
                }

                // Setting Enabled on a timer that is already running does not restart its
                // countdown; SwitchChannel turns it off and on for that.
                OSDtimer.Enabled = true;
            }
        }
    }
}
