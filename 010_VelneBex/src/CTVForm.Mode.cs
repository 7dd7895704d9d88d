/*
 * Drives the DVB-C viewer's mode switching for the TV form: one method moves the form between live
 * viewing, capture, channel preview and time shifting, and toggles teletext, subtitles, EPG and
 * multi-view. Each mode change sets the shared mode flags, tells CTV whether EPG gathering should
 * run, and swaps the WPF button images on ControlForm between normal, "_D" and "_ON" variants. It
 * also enables or disables the matching WinForms menu items, writes the status label and picks the
 * TopPanel context menu. A static EPG callback collects incoming program-guide events into the
 * shared EPGData and EPGDataStatus dictionaries, grouped by program number and keyed by event ID.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Drawing;
using TalviVel;
using TalviVel.GC;
using TalviVelUtility;
namespace VelneBex
{
    public partial class CTVForm
    {
        /// <summary>
        /// Applies one status change to the form. The four mode cases (Live, Capture,
        /// ChannelPreview, TimeShifting) each set the flags so that exactly one of isLiveMode,
        /// isCaptureMode, isTSMode and isChannelPreviewMode is true. Teletext, Subtitle, EPG and
        /// MultiView instead flip their own flag on every call, so calling one of them twice
        /// restores the earlier state. Image loads happen inside try blocks in most cases, so a
        /// missing image file stops the remaining image updates of that block but still lets the
        /// status text and context menu be set afterwards.
        /// </summary>
        public void UpdateDVBCStatus(eDVBCStatus StatusMode)
        {
            switch (StatusMode)
            {                
                // Live re-enables the digital controls and shows normal images, but some buttons
                // depend on what the current channel carries.
                case eDVBCStatus.Live:
                    {
                        // Clearing the other three mode flags keeps only one of them set after
                        // leaving capture, preview or time shifting.
                        isLiveMode = true; isCaptureMode = false; isTSMode = false; isChannelPreviewMode = false;
                        // Live is the only case here that passes true to setEPGStatus; the
                        // Capture, ChannelPreview and TimeShifting cases pass false.
                        CTV.setEPGStatus(true);
                        InitWindow.StartForm.EnableDigitalItem();
                        // Anything thrown in this block, including a failed image load or an
                        // invalid channel index, is logged and skips the rest of the icon updates,
                        // but the status text below is still written.
                        try
                        {
                            // Time shifting is offered only when VideoType is not 1, the channel
                            // is not scrambled and VideoPID is nonzero; if any test fails, the
                            // time-shift icon and menu item keep whatever state they had before.
                            if (cInfo[ChannelNow].VideoType != 1 && !cInfo[ChannelNow].IsScrambled)
                            {
                                if (cInfo[ChannelNow].VideoPID != 0)
                                {
                                    Uri uriSource5 = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting.png", UriKind.Absolute);
                                    System.Windows.Media.ImageSource imageSrc5 = new System.Windows.Media.Imaging.BitmapImage(uriSource5);

                                    ControlForm.imTimeShifting.Source = imageSrc5;
                                    ControlForm.imTimeShifting.IsEnabled = true;

                                    this.msiTimeShifting.Enabled = true;
                                }
                            }

                            // Capture gets its normal image and the plain "Capture" tooltip back,
                            // undoing the "Capture_ON" image and "Stop Capture" tooltip set by the
                            // Capture case.
                            Uri uriSource = new Uri(InitWindow.UIFolder + "\\TVR\\Capture.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource imageSrc = new System.Windows.Media.Imaging.BitmapImage(uriSource);
                            ControlForm.imCapture.Source = imageSrc;

                            ControlForm.imCapture.IsEnabled = true;
                            ControlForm.imCapture.ToolTip = TalviVelUtility.Utility.GetLanuageString("Capture", "Capture");
                            this.msiCapture.Enabled = true;

                            // Channel preview is enabled unconditionally in Live, since the
                            // Capture, TimeShifting and MultiView cases may have disabled it.
                            Uri uriSource1 = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource imageSrc1 = new System.Windows.Media.Imaging.BitmapImage(uriSource1);
                            ControlForm.imChannelPreview.Source = imageSrc1;

                            ControlForm.imChannelPreview.IsEnabled = true;

                            this.msiChannelPreview.Enabled = true;

                            // Teletext and subtitle icons are updated only when there is at least
                            // one channel and a channel is selected (ChannelNow not -1); otherwise
                            // both keep their previous state.
                            if (cInfo.Length > 0 && this.ChannelNow != -1)
                            {
                                // A TeletextPID of 0 is treated as "no teletext on this channel",
                                // so the disabled image is shown and the button cannot be pressed.
                                if (cInfo[ChannelNow].TeletextPID == 0)
                                {
                                    Uri uriSource2 = new Uri(InitWindow.UIFolder + "\\TVR\\Teletext_D.png", UriKind.Absolute);
                                    System.Windows.Media.ImageSource imageSrc2 = new System.Windows.Media.Imaging.BitmapImage(uriSource2);
                                    ControlForm.imTeletext.Source = imageSrc2;
                                    ControlForm.imTeletext.IsEnabled = false;

                                    // Visible is set false here, and the other branch sets it
                                    // true again when the channel has teletext.
                                    this.msiTeletext.Visible = false;
                                }
                                else
                                {
                                    Uri uriSource2 = new Uri(InitWindow.UIFolder + "\\TVR\\Teletext.png", UriKind.Absolute);
                                    System.Windows.Media.ImageSource imageSrc2 = new System.Windows.Media.Imaging.BitmapImage(uriSource2);
                                    ControlForm.imTeletext.Source = imageSrc2;
                                    ControlForm.imTeletext.IsEnabled = true;
                                    this.msiTeletext.Visible = true;
                                    this.msiTeletext.Enabled = true;
                                }

                                // Same rule as teletext: SubtitlePID 0 means no subtitles, so the
                                // disabled image is used and the menu item is hidden; a nonzero
                                // PID shows and enables it.
                                if (cInfo[ChannelNow].SubtitlePID == 0)
                                {
                                    Uri uriSource3 = new Uri(InitWindow.UIFolder + "\\TVR\\Subtitle_D.png", UriKind.Absolute);
                                    System.Windows.Media.ImageSource imageSrc3 = new System.Windows.Media.Imaging.BitmapImage(uriSource3);
                                    ControlForm.imSubtitle.Source = imageSrc3; ControlForm.imSubtitle.IsEnabled = false;
                                    this.msiSubtitle.Visible = false;
                                }
                                else
                                {
                                    Uri uriSource3 = new Uri(InitWindow.UIFolder + "\\TVR\\subtitle.png", UriKind.Absolute);
                                    System.Windows.Media.ImageSource imageSrc3 = new System.Windows.Media.Imaging.BitmapImage(uriSource3);
                                    ControlForm.imSubtitle.Source = imageSrc3; ControlForm.imSubtitle.IsEnabled = true;
                                    this.msiSubtitle.Visible = true;
                                    this.msiSubtitle.Enabled = true;
                                }

                            }                            

                            // SAP, snapshot and channel up/down are always re-enabled in Live,
                            // both on the control bar and in the menu.
                            Uri uriSource4 = new Uri(InitWindow.UIFolder + "\\TVR\\SAP.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource imageSrc4 = new System.Windows.Media.Imaging.BitmapImage(uriSource4);
                            ControlForm.imSap.Source = imageSrc4;

                            ControlForm.imSap.IsEnabled = true;

                            this.msiSap.Enabled = true;

                            Uri uriSource6 = new Uri(InitWindow.UIFolder + "\\TVR\\Snapshot.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource imageSrc6 = new System.Windows.Media.Imaging.BitmapImage(uriSource6);

                            ControlForm.imSnapshot.Source = imageSrc6;

                            ControlForm.imSnapshot.IsEnabled = true;
                            this.msiSnapshot.Enabled = true;

                            Uri uriSource7 = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource imageSrc7 = new System.Windows.Media.Imaging.BitmapImage(uriSource7);

                            ControlForm.imChannelUp.Source = imageSrc7;

                            ControlForm.imChannelUp.IsEnabled = true;
                            this.msiChannelUp.Enabled = true;

                            Uri uriSource8 = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource imageSrc8 = new System.Windows.Media.Imaging.BitmapImage(uriSource8);

                            ControlForm.imChannelDown.Source = imageSrc8;

                            ControlForm.imChannelDown.IsEnabled = true;
                            this.msiChannelDown.Enabled = true;

                            // Ratio, EPG and recall exist only as control-bar images here; they
                            // have no menu item touched in this method.
                            Uri uriSource9 = new Uri(InitWindow.UIFolder + "\\TVR\\Ratio.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource imageSrc9 = new System.Windows.Media.Imaging.BitmapImage(uriSource9);

                            ControlForm.imRatio.Source = imageSrc9;
                            ControlForm.imRatio.IsEnabled = true;

                            Uri uriSource10 = new Uri(InitWindow.UIFolder + "\\TVR\\EPG.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource imageSrc10 = new System.Windows.Media.Imaging.BitmapImage(uriSource10);

                            ControlForm.imEPG.Source = imageSrc10;
                            ControlForm.imEPG.IsEnabled = true;

                            Uri uriSource11 = new Uri(InitWindow.UIFolder + "\\TVR\\Recall.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource imageSrc11 = new System.Windows.Media.Imaging.BitmapImage(uriSource11);

                            ControlForm.imRecall.Source = imageSrc11;
                            ControlForm.imRecall.IsEnabled = true;

                        }
                        catch (Exception e)
                        {
                            // Logging replaces rethrowing, so a broken UI folder degrades to
                            // missing or stale icons rather than stopping the mode switch.
                            InitWindow.MainPanel.WriteErrorMessage("UpdateDVBCStatus Live error: " + e.Message);
                        }

                        // Multi stays empty for a device with one digital tuner. With two or more,
                        // the zero-based CtunerID is shown one-based: DigitalInfo.Count 2 and
                        // CtunerID 1 give " #2", so the status reads the DVB-C label, " #2 - ",
                        // then the Live label.
                        string Multi = string.Empty;
                        if (InitWindow.MainPanel.DevInformation[this.DeviceID].DigitalInfo.Count > 1)
                        {
                            Multi = " #" + (this.CtunerID + 1).ToString();
                        }

                        // StatusMessage is stored on the form as well as written to the start
                        // form's label, so it holds the latest status text.
                        this.StatusMessage = Utility.GetLanuageString("DVBC", "DVB-C") + Multi + " - " + Utility.GetLanuageString("Live", "Live");

                        InitWindow.StartForm.lbStatus.Content = this.StatusMessage;

                        // While multi-view is active, returning to Live keeps the stop-multi-view
                        // menu instead of the main menu.
                        if (isMultiViewMode)
                        {
                            // When isHideBar is true, the TopPanel menu is not replaced, so
                            // whichever menu was set earlier remains attached.
                            if (!InitWindow.MainPanel.isHideBar)
                            {
                                this.TopPanel.ContextMenuStrip = cmsStopMultiView;
                            }
                        }
                        else
                        {
                            if (!InitWindow.MainPanel.isHideBar)
                            {
                                this.TopPanel.ContextMenuStrip = cmsMain;
                            }
                        }
                    } 
                    break;
                // Capture locks out every action that would change what is being recorded, and
                // marks the capture button as active.
                case eDVBCStatus.Capture:
                    {
                        // Only isCaptureMode is left true; teletext, subtitle and multi-view flags
                        // are not touched by this case.
                        isLiveMode = false; isCaptureMode = true; isTSMode = false; isChannelPreviewMode = false;
                        CTV.setEPGStatus(false);
                        try
                        {
                            // Time shifting, channel preview and teletext are disabled both on the
                            // control bar (IsEnabled) and in the menu (Enabled), so neither path
                            // can start them during capture.
                            Uri uriSource = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting_D.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource imageSrc = new System.Windows.Media.Imaging.BitmapImage(uriSource);

                            ControlForm.imTimeShifting.Source = imageSrc;
                            ControlForm.imTimeShifting.IsEnabled = false;
                            this.msiTimeShifting.Enabled = false;

                            Uri uriSource1 = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview_D.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource imageSrc1 = new System.Windows.Media.Imaging.BitmapImage(uriSource1);

                            ControlForm.imChannelPreview.Source = imageSrc1;
                            ControlForm.imChannelPreview.IsEnabled = false;
                            this.msiChannelPreview.Enabled = false;

                            Uri uriSource2 = new Uri(InitWindow.UIFolder + "\\TVR\\Teletext_D.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource imageSrc2 = new System.Windows.Media.Imaging.BitmapImage(uriSource2);

                            ControlForm.imTeletext.Source = imageSrc2;
                            ControlForm.imTeletext.IsEnabled = false;
                            this.msiTeletext.Enabled = false;

                            Uri uriSource4 = new Uri(InitWindow.UIFolder + "\\TVR\\SAP_D.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource imageSrc4 = new System.Windows.Media.Imaging.BitmapImage(uriSource4);
                            ControlForm.imSap.Source = imageSrc4; ControlForm.imSap.IsEnabled = false;
                            this.msiSap.Enabled = false;

                            Uri uriSource6 = new Uri(InitWindow.UIFolder + "\\TVR\\Snapshot_D.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource imageSrc6 = new System.Windows.Media.Imaging.BitmapImage(uriSource6);

                            ControlForm.imSnapshot.Source = imageSrc6; ControlForm.imSnapshot.IsEnabled = false;
                            this.msiSnapshot.Enabled = false;

                            // Channel up and down are disabled so the channel cannot change while
                            // recording.
                            Uri uriSource8 = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp_D.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource imageSrc8 = new System.Windows.Media.Imaging.BitmapImage(uriSource8);

                            ControlForm.imChannelUp.Source = imageSrc8;
                            ControlForm.imChannelUp.IsEnabled = false;
                            this.msiChannelUp.Enabled = false;

                            Uri uriSource9 = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown_D.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource imageSrc9 = new System.Windows.Media.Imaging.BitmapImage(uriSource9);

                            ControlForm.imChannelDown.Source = imageSrc9;
                            ControlForm.imChannelDown.IsEnabled = false;
                            this.msiChannelDown.Enabled = false;

                            // The capture button keeps its enabled state but shows the "_ON" image
                            // and a "Stop Capture" tooltip, so the same button now ends the
                            // capture.
                            Uri uriSource10 = new Uri(InitWindow.UIFolder + "\\TVR\\Capture_ON.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource imageSrc10 = new System.Windows.Media.Imaging.BitmapImage(uriSource10);

                            ControlForm.imCapture.Source = imageSrc10;
                            ControlForm.imCapture.ToolTip = TalviVelUtility.Utility.GetLanuageString("StopCapture", "Stop Capture");

                            // Ratio and EPG get their normal images but their IsEnabled is left as
                            // it was; subtitle is not touched at all in this case.
                            Uri uriSource11 = new Uri(InitWindow.UIFolder + "\\TVR\\Ratio.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource imageSrc11 = new System.Windows.Media.Imaging.BitmapImage(uriSource11);

                            ControlForm.imRatio.Source = imageSrc11;

                            Uri uriSource12 = new Uri(InitWindow.UIFolder + "\\TVR\\EPG.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource imageSrc12 = new System.Windows.Media.Imaging.BitmapImage(uriSource12);

                            ControlForm.imEPG.Source = imageSrc12;

                            // Recall is disabled, matching the locked channel.
                            Uri uriSource13 = new Uri(InitWindow.UIFolder + "\\TVR\\Recall_D.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource imageSrc13 = new System.Windows.Media.Imaging.BitmapImage(uriSource13);

                            ControlForm.imRecall.Source = imageSrc13;
                            ControlForm.imRecall.IsEnabled = false;
                        }
                        catch (Exception e)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("UpdateDVBCStatus Capture error: " + e.Message);
                        }

                        // The Capture status text has no tuner number suffix, unlike the Live
                        // text.
                        this.StatusMessage = Utility.GetLanuageString("Capture", "Capture");

                        InitWindow.StartForm.lbStatus.Content = this.StatusMessage;

                        // The stop-capture menu becomes the TopPanel's context menu unless the bar
                        // is hidden.
                        if (!InitWindow.MainPanel.isHideBar)
                        {
                            this.TopPanel.ContextMenuStrip = cmsStopCapture;
                        }
                    } 
                    break;
                // Channel preview changes only flags, EPG status, menu and status text; it swaps
                // no images and enables or disables no buttons here.
                case eDVBCStatus.ChannelPreview:
                    {
                        // Only isChannelPreviewMode is left true.
                        isLiveMode = false; isCaptureMode = false; isTSMode = false; isChannelPreviewMode = true;
                        CTV.setEPGStatus(false);
                        // The stop-preview menu is attached only when the bar is visible.
                        if (!InitWindow.MainPanel.isHideBar)
                        {
                            this.TopPanel.ContextMenuStrip = cmsStopChannelPreview;
                        }
                        this.StatusMessage = Utility.GetLanuageString("ChannelPreview", "Channel Preview");
                        InitWindow.StartForm.lbStatus.Content = this.StatusMessage;
                    }
                    break;
                // Time shifting disables capture and the channel and feature buttons, and shows
                // the time-shift button in its "on" state.
                case eDVBCStatus.TimeShifting:
                    {
                        // Only isTSMode is left true among the four mode flags.
                        isLiveMode = false; isCaptureMode = false; isTSMode = true; isChannelPreviewMode = false;
                        CTV.setEPGStatus(false);
                        // DisableDigitalTSItem runs before the try block, so it runs even if an
                        // image load below fails.
                        InitWindow.StartForm.DisableDigitalTSItem();
                        try
                        {
                            // Capture is disabled both on the bar and in the menu while time
                            // shifting runs.
                            Uri uriSource = new Uri(InitWindow.UIFolder + "\\TVR\\Capture_D.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource imageSrc = new System.Windows.Media.Imaging.BitmapImage(uriSource);

                            ControlForm.imCapture.Source = imageSrc;
                            ControlForm.imCapture.IsEnabled = false;
                            this.msiCapture.Enabled = false;

                            Uri uriSource1 = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview_D.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource imageSrc1 = new System.Windows.Media.Imaging.BitmapImage(uriSource1);

                            ControlForm.imChannelPreview.Source = imageSrc1;
                            ControlForm.imChannelPreview.IsEnabled = false;
                            this.msiChannelPreview.Enabled = false;

                            Uri uriSource2 = new Uri(InitWindow.UIFolder + "\\TVR\\Teletext_D.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource imageSrc2 = new System.Windows.Media.Imaging.BitmapImage(uriSource2);

                            ControlForm.imTeletext.Source = imageSrc2;
                            ControlForm.imTeletext.IsEnabled = false;
                            this.msiTeletext.Enabled = false;

                            Uri uriSource3 = new Uri(InitWindow.UIFolder + "\\TVR\\SAP_D.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource imageSrc3 = new System.Windows.Media.Imaging.BitmapImage(uriSource3);
                            ControlForm.imSap.Source = imageSrc3; ControlForm.imSap.IsEnabled = false;
                            this.msiSap.Enabled = false;

                            Uri uriSource5 = new Uri(InitWindow.UIFolder + "\\TVR\\Snapshot_D.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource imageSrc5 = new System.Windows.Media.Imaging.BitmapImage(uriSource5);

                            ControlForm.imSnapshot.Source = imageSrc5; ControlForm.imSnapshot.IsEnabled = false;
                            this.msiSnapshot.Enabled = false;
                            
                            // Subtitle is disabled during time shifting, although the Capture case
                            // leaves it alone.
                            Uri uriSource6 = new Uri(InitWindow.UIFolder + "\\TVR\\Subtitle_D.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource imageSrc6 = new System.Windows.Media.Imaging.BitmapImage(uriSource6);
                            
                            ControlForm.imSubtitle.Source = imageSrc6; ControlForm.imSubtitle.IsEnabled = false;
                            this.msiSubtitle.Enabled = false;

                            Uri uriSource7 = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp_D.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource imageSrc7 = new System.Windows.Media.Imaging.BitmapImage(uriSource7);

                            ControlForm.imChannelUp.Source = imageSrc7;
                            ControlForm.imChannelUp.IsEnabled = false;
                            this.msiChannelUp.Enabled = false;

                            Uri uriSource8 = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown_D.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource imageSrc8 = new System.Windows.Media.Imaging.BitmapImage(uriSource8);

                            ControlForm.imChannelDown.Source = imageSrc8;
                            ControlForm.imChannelDown.IsEnabled = false;
                            this.msiChannelDown.Enabled = false;

                            // The time-shift button keeps its enabled state and shows the "_on"
                            // image, so pressing it again can stop time shifting.
                            Uri uriSource9 = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting_on.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource imageSrc9 = new System.Windows.Media.Imaging.BitmapImage(uriSource9);

                            ControlForm.imTimeShifting.Source = imageSrc9;

                            // Ratio shows its disabled image but IsEnabled is not changed here,
                            // while EPG keeps its normal image.
                            Uri uriSource10 = new Uri(InitWindow.UIFolder + "\\TVR\\Ratio_D.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource imageSrc10 = new System.Windows.Media.Imaging.BitmapImage(uriSource10);

                            ControlForm.imRatio.Source = imageSrc10;

                            Uri uriSource11 = new Uri(InitWindow.UIFolder + "\\TVR\\EPG.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource imageSrc11 = new System.Windows.Media.Imaging.BitmapImage(uriSource11);

                            ControlForm.imEPG.Source = imageSrc11;

                            // Recall is disabled alongside channel up/down.
                            Uri uriSource12 = new Uri(InitWindow.UIFolder + "\\TVR\\Recall_D.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource imageSrc12 = new System.Windows.Media.Imaging.BitmapImage(uriSource12);

                            ControlForm.imRecall.Source = imageSrc12;
                            ControlForm.imRecall.IsEnabled = false;
                        }
                        catch (Exception e)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("UpdateDVBCStatus TS error: " + e.Message);
                        }

                        // The status text reads the Timeshifting label and the TopPanel gets the
                        // time-shifting menu unless the bar is hidden.
                        this.StatusMessage = Utility.GetLanuageString("Timeshifting", "Time shifting");

                        InitWindow.StartForm.lbStatus.Content = this.StatusMessage;

                        if (!InitWindow.MainPanel.isHideBar)
                        {
                            this.TopPanel.ContextMenuStrip = cmsTimeShifting;
                        }
                    } 
                    break;
                // Teletext toggles isTeletextMode; it changes no mode flag and does not call
                // setEPGStatus.
                case eDVBCStatus.Teletext:
                    {
                        // The flag flips first, so the branch below runs for the new state: a
                        // false flag becomes true and the "on" branch runs.
                        isTeletextMode = !isTeletextMode;
                        if (isTeletextMode)
                        {
                            try
                            {
                                Uri uriSource = new Uri(InitWindow.UIFolder + "\\TVR\\Teletext_ON.png", UriKind.Absolute);
                                System.Windows.Media.ImageSource imageSrc = new System.Windows.Media.Imaging.BitmapImage(uriSource);

                                this.ControlForm.imTeletext.Source = imageSrc;
                                // The menu item image is loaded with System.Drawing from the same
                                // file, because the menu is WinForms while the control bar is WPF.
                                msiTeletext.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\Teletext_ON.png");
                                // For non-OEM builds the bar swaps panels: with teletext on, only
                                // dpTTFunction is visible and both dpFunction and dpTSFunction are
                                // hidden.
                                if (!InitWindow.MainPanel.isOEM)
                                {
                                    this.ControlForm.dpFunction.Visibility = System.Windows.Visibility.Hidden;
                                    this.ControlForm.dpTSFunction.Visibility = System.Windows.Visibility.Hidden;
                                    this.ControlForm.dpTTFunction.Visibility = System.Windows.Visibility.Visible;
                                }
                            }
                            catch (Exception e)
                            {
                                InitWindow.MainPanel.WriteErrorMessage("UpdateDVBCStatus Teletext error: " + e.Message);
                            }
                            // ShowOSD sits outside the try, so the on-screen message appears even
                            // if loading the image failed.
                            ShowOSD(Utility.GetLanuageString("TeletextOn", "Teletext On"));
                        }
                        else
                        {
                            try
                            {
                                // Turning teletext off restores the normal images on both the bar
                                // and the menu item.
                                Uri uriSource = new Uri(InitWindow.UIFolder + "\\TVR\\Teletext.png", UriKind.Absolute);
                                System.Windows.Media.ImageSource imageSrc = new System.Windows.Media.Imaging.BitmapImage(uriSource);

                                this.ControlForm.imTeletext.Source = imageSrc;
                                msiTeletext.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\Teletext.png");
                                // For non-OEM builds, dpFunction is shown again and both the
                                // time-shift and teletext panels are hidden.
                                if (!InitWindow.MainPanel.isOEM)
                                {
                                    this.ControlForm.dpFunction.Visibility = System.Windows.Visibility.Visible;
                                    this.ControlForm.dpTSFunction.Visibility = System.Windows.Visibility.Hidden;
                                    this.ControlForm.dpTTFunction.Visibility = System.Windows.Visibility.Hidden;
                                }
                            }
                            catch (Exception e)
                            {
                                InitWindow.MainPanel.WriteErrorMessage("UpdateDVBCStatus Teletext error: " + e.Message);
                            }
                            // The "Teletext Off" message is shown whether or not the image swap
                            // succeeded.
                            ShowOSD(Utility.GetLanuageString("TeletextOff", "Teletext Off"));
                        }
                    } 
                    break;
                // Subtitle toggles isSubtitleMode the same way as teletext, but it changes no
                // function panels.
                case eDVBCStatus.Subtitle:
                    {
                        // Flipped before the branch, so the branch runs for the new state.
                        isSubtitleMode = !isSubtitleMode;
                        if (isSubtitleMode)
                        {
                            try
                            {
                                Uri uriSource = new Uri(InitWindow.UIFolder + "\\TVR\\Subtitle_ON.png", UriKind.Absolute);
                                System.Windows.Media.ImageSource imageSrc = new System.Windows.Media.Imaging.BitmapImage(uriSource);

                                this.ControlForm.imSubtitle.Source = imageSrc;
                                // The WinForms menu image is loaded from the same file as the WPF
                                // button image.
                                msiSubtitle.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\Subtitle_ON.png");
                            }
                            catch (Exception e)
                            {
                                InitWindow.MainPanel.WriteErrorMessage("UpdateDVBCStatus Subtitle error: " + e.Message);
                            }
                            // The OSD message appears after the try, so a failed image load does
                            // not suppress it.
                            ShowOSD(Utility.GetLanuageString("SubtitleOn", "Subtitle On"));
                        }
                        else
                        {
                            try
                            {
                                Uri uriSource = new Uri(InitWindow.UIFolder + "\\TVR\\Subtitle.png", UriKind.Absolute);
                                System.Windows.Media.ImageSource imageSrc = new System.Windows.Media.Imaging.BitmapImage(uriSource);

                                this.ControlForm.imSubtitle.Source = imageSrc;
                                msiSubtitle.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\Subtitle.png");
                            }
                            catch (Exception e)
                            {
                                InitWindow.MainPanel.WriteErrorMessage("UpdateDVBCStatus Subtitle error: " + e.Message);
                            }
                            ShowOSD(Utility.GetLanuageString("SubtitleOff", "Subtitle Off"));
                        }


                    } 
                    break;
                // EPG only flips isEPGMode; it changes no image, no menu and no status text here.
                case eDVBCStatus.EPG:
                    {
                        isEPGMode = !isEPGMode;
                    } 
                    break;
                // MultiView toggles isMultiViewMode and then enables or disables the
                // channel-related controls to match the new state.
                case eDVBCStatus.MultiView:
                    {
                            // These image loads have no try/catch around them, so an exception
                            // while loading an image leaves this method and reaches the caller.
                            isMultiViewMode = !isMultiViewMode;

                            // Turning multi-view off restores channel preview, channel up/down,
                            // recall and time shifting, then rebuilds the Live status text and the
                            // main context menu.
                            if (!isMultiViewMode)
                            {
                                Uri uriSource1 = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview.png", UriKind.Absolute);
                                System.Windows.Media.ImageSource imageSrc1 = new System.Windows.Media.Imaging.BitmapImage(uriSource1);
                                ControlForm.imChannelPreview.Source = imageSrc1;

                                ControlForm.imChannelPreview.IsEnabled = true;

                                this.msiChannelPreview.Enabled = true;

                                Uri uriSource7 = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp.png", UriKind.Absolute);
                                System.Windows.Media.ImageSource imageSrc7 = new System.Windows.Media.Imaging.BitmapImage(uriSource7);

                                ControlForm.imChannelUp.Source = imageSrc7;

                                ControlForm.imChannelUp.IsEnabled = true;
                                this.msiChannelUp.Enabled = true;

                                Uri uriSource8 = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown.png", UriKind.Absolute);
                                System.Windows.Media.ImageSource imageSrc8 = new System.Windows.Media.Imaging.BitmapImage(uriSource8);

                                ControlForm.imChannelDown.Source = imageSrc8;

                                ControlForm.imChannelDown.IsEnabled = true;
                                this.msiChannelDown.Enabled = true;

                                Uri uriSource5 = new Uri(InitWindow.UIFolder + "\\TVR\\Recall.png", UriKind.Absolute);
                                System.Windows.Media.ImageSource imageSrc5 = new System.Windows.Media.Imaging.BitmapImage(uriSource5);

                                ControlForm.imRecall.Source = imageSrc5;

                                ControlForm.imRecall.IsEnabled = true;

                                Uri uriSource6 = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting.png", UriKind.Absolute);
                                System.Windows.Media.ImageSource imageSrc6 = new System.Windows.Media.Imaging.BitmapImage(uriSource6);

                                ControlForm.imTimeShifting.Source = imageSrc6;

                                ControlForm.imTimeShifting.IsEnabled = true;

                                // Same tuner suffix rule as in Live: with more than one digital
                                // tuner, CtunerID 0 shows as " #1", and with one tuner the suffix
                                // is empty.
                                string Multi = string.Empty;
                                if (InitWindow.MainPanel.DevInformation[this.DeviceID].DigitalInfo.Count > 1)
                                {
                                    Multi = " #" + (this.CtunerID + 1).ToString();
                                }

                                this.StatusMessage = Utility.GetLanuageString("DVBC", "DVB-C") + Multi + " - " + Utility.GetLanuageString("Live", "Live");

                                InitWindow.StartForm.lbStatus.Content = this.StatusMessage;
                                if (!InitWindow.MainPanel.isHideBar)
                                {
                                    this.TopPanel.ContextMenuStrip = cmsMain;
                                }
                            }
                            else
                            {
                                // Turning multi-view on disables channel preview, channel up/down,
                                // recall and time shifting, since these act on one channel.
                                Uri uriSource1 = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview_D.png", UriKind.Absolute);
                                System.Windows.Media.ImageSource imageSrc1 = new System.Windows.Media.Imaging.BitmapImage(uriSource1);
                                ControlForm.imChannelPreview.Source = imageSrc1;

                                ControlForm.imChannelPreview.IsEnabled = false;

                                this.msiChannelPreview.Enabled = false;

                                Uri uriSource7 = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp_D.png", UriKind.Absolute);
                                System.Windows.Media.ImageSource imageSrc7 = new System.Windows.Media.Imaging.BitmapImage(uriSource7);

                                ControlForm.imChannelUp.Source = imageSrc7;

                                ControlForm.imChannelUp.IsEnabled = false;
                                this.msiChannelUp.Enabled = false;

                                Uri uriSource8 = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown_D.png", UriKind.Absolute);
                                System.Windows.Media.ImageSource imageSrc8 = new System.Windows.Media.Imaging.BitmapImage(uriSource8);

                                ControlForm.imChannelDown.Source = imageSrc8;

                                ControlForm.imChannelDown.IsEnabled = false;
                                this.msiChannelDown.Enabled = false;

                                Uri uriSource5 = new Uri(InitWindow.UIFolder + "\\TVR\\Recall_D.png", UriKind.Absolute);
                                System.Windows.Media.ImageSource imageSrc5 = new System.Windows.Media.Imaging.BitmapImage(uriSource5);

                                ControlForm.imRecall.Source = imageSrc5;

                                ControlForm.imRecall.IsEnabled = false;

                                Uri uriSource6 = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting_D.png", UriKind.Absolute);
                                System.Windows.Media.ImageSource imageSrc6 = new System.Windows.Media.Imaging.BitmapImage(uriSource6);

                                ControlForm.imTimeShifting.Source = imageSrc6;

                                ControlForm.imTimeShifting.IsEnabled = false;                           

                                // The status text changes to the multi-view label with no tuner
                                // suffix.
                                this.StatusMessage = Utility.GetLanuageString("MultiViewOn", "Multi-view now");

                                InitWindow.StartForm.lbStatus.Content = this.StatusMessage;

                                // CheckTopMost runs only when multi-view is turned on, not when it
                                // is turned off.
                                InitWindow.MainPanel.CheckTopMost();

                                // The stop-multi-view menu replaces the current one unless the bar
                                // is hidden; Live also keeps this menu while multi-view stays on.
                                if (!InitWindow.MainPanel.isHideBar)
                                {
                                    this.TopPanel.ContextMenuStrip = cmsStopMultiView;
                                }
                            }
                    }
                    break;
                case eDVBCStatus.Snapshot:                    
                    break;
            }
        }
        /// <summary>
        /// Receives EPG events and stores each one under its program number and event ID. It is
        /// static and writes only to the static EPGData and EPGDataStatus dictionaries. Events are
        /// kept only while InitWindow.isCEPGOn is true; an event whose ID is already stored for
        /// that program is ignored, so the first copy received stays.
        /// </summary>
        private static void EPG_Callback(TalviVel.GC.DigitalType.EPG_DATA data)
        {
            if (InitWindow.isCEPGOn)
            {
                // The inner dictionaries for a new program are created in both maps at once, so
                // EPGData and EPGDataStatus hold the same program keys. SortedDictionary keeps
                // each program's events in ascending event ID order.
                if (!CTVForm.EPGData.ContainsKey((int)data.ProgramNumber))
                {
                    CTVForm.EPGData.Add((int)data.ProgramNumber, new SortedDictionary<int, TalviVel.GC.DigitalType.EPG_DATA>());
                    CTVForm.EPGDataStatus.Add((int)data.ProgramNumber, new SortedDictionary<int, int>());
                }
                // Duplicate check: program 5 with event 100 is stored once; a later callback with
                // program 5 and event 100 changes nothing.
                if (!CTVForm.EPGData[(int)data.ProgramNumber].ContainsKey((int)data.EventID))
                {
                    // Any exception from the text conversion or the Add calls is swallowed, and
                    // that event is simply not stored.
                    try
                    {
                        // A Codepage of -1 skips conversion, so the event text and title are
                        // stored as received.
                        if (InitWindow.MainPanel.Codepage != -1)
                        {
                            // Despite its name, the utf8 variable holds Encoding.Unicode, which is
                            // UTF-16.
                            Encoding utf8 = Encoding.Unicode;
                            Encoding big5 = Encoding.GetEncoding(InitWindow.MainPanel.Codepage);
                            // The text is encoded with the configured code page, and those bytes
                            // are then converted from that code page to UTF-16 and decoded back
                            // into a string.
                            byte[] u8_bytes = big5.GetBytes(data.EventText);
                            byte[] u16_bytes = Encoding.Convert(big5, utf8, u8_bytes);
                            String big5_msg = utf8.GetString(u16_bytes);
                            data.EventText = big5_msg;

                            // The title goes through the same encode, convert and decode steps as
                            // the event text.
                            u8_bytes = big5.GetBytes(data.EventTitle);
                            u16_bytes = Encoding.Convert(big5, utf8, u8_bytes);
                            big5_msg = utf8.GetString(u16_bytes);
                            data.EventTitle = big5_msg;

                        }
                        // The event is stored only after any conversion, so EPGData holds the
                        // converted title and text.
                        CTVForm.EPGData[(int)data.ProgramNumber].Add((int)data.EventID, data);
                        // Each new event starts with status -1 in EPGDataStatus under the same
                        // program and event ID as its EPGData entry.
                        CTVForm.EPGDataStatus[(int)data.ProgramNumber].Add((int)data.EventID, -1);
                    }
                    catch
                    {
                    }
                }
            }
        }
    }
}
