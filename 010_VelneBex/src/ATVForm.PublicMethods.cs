/*
 * Holds the public operations of the analog TV form that other parts of the program call. Channel
 * reloading reads Antenna.ini or Cable.ini from the settings folder into the shared aInfo array,
 * depending on the mode flags. Language and image refreshes first pass the call on to ControlForm,
 * SizeForm and, for language, ChannelListWindow. They then relabel, re-icon and, for OEM builds,
 * recolor the WinForms context-menu items. The marquee works in two steps: SetMarqueeText fills
 * the shared MarqueeText list according to the main panel's MarqueeType, then StartMarquee places
 * ScrollForm over the video and starts its timer. StopMarquee stops the timer and moves ScrollForm
 * off screen. The teletext color keys are forwarded to analogTV only while teletext mode is on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Windows.Threading;
using TalviVelUtility;

namespace VelneBex
{
    public partial class ATVForm : Form
    {
        #region Public Method
        /// <summary>
        /// Antenna mode is checked first, so if both isAntennaMode and isCableMode were set the
        /// antenna table would win. If neither flag is set, aInfo keeps whatever table it held
        /// before.
        /// </summary>
        public void ReloadChannelInfo()
        {
            if (isAntennaMode)
            {
                // The record count is read before the records so the array can be sized exactly; a
                // count of 0 yields an empty array.
                int iTotalChannelCount = ChannelConfig.getTotalChannelCount(InitWindow.SettingFolder, "\\ChannelTable\\Antenna.ini");

                // A new array replaces the old one, so entries from the previously loaded table,
                // or from the other mode, are dropped before the fill call writes into it through
                // the ref parameter.
                aInfo = new ChannelConfig.AnalogCHInfo[iTotalChannelCount];
                ChannelConfig.getRecordbyFilename(InitWindow.SettingFolder, "\\ChannelTable\\Antenna.ini", ref aInfo);
            }
            else if (isCableMode)
            {
                // Same two-step load as the antenna branch, but from the cable channel table in
                // the same settings subfolder.
                int iTotalChannelCount = ChannelConfig.getTotalChannelCount(InitWindow.SettingFolder, "\\ChannelTable\\Cable.ini");

                aInfo = new ChannelConfig.AnalogCHInfo[iTotalChannelCount];
                ChannelConfig.getRecordbyFilename(InitWindow.SettingFolder, "\\ChannelTable\\Cable.ini", ref aInfo);
            }
        }

        /// <summary>
        /// The child windows are refreshed before this form's menu items. Each item's text comes
        /// from Utility.GetLanuageString, which takes a lookup key and an English wording. For some
        /// items the key differs from the field name, so an edit must keep the key as written.
        /// </summary>
        public void ResetLanguage()
        {
            ControlForm.ResetLanguage();
            SizeForm.ResetLanguage();
            ChannelListWindow.ResetLanguage();

            msiSnapshot.Text = Utility.GetLanuageString("Snapshot", "Snapshot");
            msiChannelPreview.Text = Utility.GetLanuageString("ChannelPreview", "Channel Preview");
            msiCapture.Text = Utility.GetLanuageString("Capture", "Capture");
            msiTimeShifting.Text = Utility.GetLanuageString("TimeShifting", "Time-Shifting");
            // This key and its English wording are both "DisplayRatio", without a space, unlike
            // the other two-word labels.
            msiRatio.Text = Utility.GetLanuageString("DisplayRatio", "DisplayRatio");
            msiTop.Text = Utility.GetLanuageString("AlwaysOnTop", "Always On Top");
            msiSize.Text = Utility.GetLanuageString("PreviewWindow", "Preview Window");
            msiHidePanel.Text = Utility.GetLanuageString("HidePanel", "Hide Panel");
            msiTeletext.Text = Utility.GetLanuageString("Teletext", "Teletext");
            msiCloseCaption.Text = Utility.GetLanuageString("CloseCaption", "Close Caption");
            msiChannelList.Text = Utility.GetLanuageString("ChannelList", "Channel List");
            msiSap.Text = Utility.GetLanuageString("SAP", "SAP");
            msiVolumeUp.Text = Utility.GetLanuageString("VolumeUp", "Volume Up");
            msiVolumeDown.Text = Utility.GetLanuageString("VolumeDown", "Volume Down");
            msiMute.Text = Utility.GetLanuageString("Mute", "Mute");
            msiSourceSelect.Text = Utility.GetLanuageString("SourceInput", "Source Input");
            msiChannelRecall.Text = Utility.GetLanuageString("ChannelRecall", "Recall Channel");
            msiExit.Text = Utility.GetLanuageString("Exit", "Exit");
            msiStopCapture.Text = Utility.GetLanuageString("StopCapture", "Stop Capture");
            msiFullScreen.Text = Utility.GetLanuageString("FullScreen", "Full Screen");
            msiSizableScreen.Text = Utility.GetLanuageString("SizableScreen", "Sizable Screen");
            // msiWindowScreen is looked up under the "BorderlessScreen" key, not a key matching
            // its own name.
            msiWindowScreen.Text = Utility.GetLanuageString("BorderlessScreen", "Borderless Screen");
            msiLType.Text = Utility.GetLanuageString("LType", "L Type");
            // msiOType is labelled with the "CircleType" key, not a key matching its own name.
            msiOType.Text = Utility.GetLanuageString("CircleType", "Circle Type");
            msiAntenna.Text = Utility.GetLanuageString("Antenna", "Antenna");
            msiCable.Text = Utility.GetLanuageString("Cable", "Cable");
            msiComposite.Text = Utility.GetLanuageString("Composite", "Composite");
            msiSVideo.Text = Utility.GetLanuageString("SVideo", "S-Video");
            msiYPbPr.Text = Utility.GetLanuageString("YPBPR", "YPbPr");
            msiSerialDigital.Text = Utility.GetLanuageString("SerialDigital", "Serial Digital");
            msiDenoise.Text = Utility.GetLanuageString("DeNoise", "De-Noise");
            msiChannelUp.Text = Utility.GetLanuageString("ChannelUp", "Channel Up");
            msiChannelDown.Text = Utility.GetLanuageString("ChannelDown", "Channel Down");
            msiChannelListType.Text = Utility.GetLanuageString("ChannelListType", "Channel List Type");
            msiNormal.Text = Utility.GetLanuageString("Normal", "Normal");
            msiMyFavorite.Text = Utility.GetLanuageString("MyFavorite", "My Favorite");
            msiAddtomyfavorite.Text = Utility.GetLanuageString("Addtomyfavorite", "Add/Remove to my favorite");
            msiDigitalZoom.Text = Utility.GetLanuageString("DigitalZoom", "Digital Zoom");
            msiOriginalZoom.Text = Utility.GetLanuageString("OriginZoom", "Original");
            msi2Zoom.Text = Utility.GetLanuageString("2x", "2X");
            msi3Zoom.Text = Utility.GetLanuageString("3x", "3X");
            msi4Zoom.Text = Utility.GetLanuageString("4x", "4X");
            msiApplytoAllChannel.Text = Utility.GetLanuageString("ApplyToAll", "Apply To All Channel");
            msiFree.Text = Utility.GetLanuageString("Free", "Free");
            msiStopChannelPreview.Text = Utility.GetLanuageString("StopChannelPreview", "Stop Channel Preview");
            msiPlayTS.Text = Utility.GetLanuageString("Play", "Play");
            msiPauseTS.Text = Utility.GetLanuageString("Pause", "Pause");
            msiBackwardTS.Text = Utility.GetLanuageString("Backward", "Backward");
            msiForwardTS.Text = Utility.GetLanuageString("Forward", "Forward");
            msiStopTS.Text = Utility.GetLanuageString("Stop", "Stop");
            msiSwitchToPreview.Text = Utility.GetLanuageString("SwitchToPreview", "Switch To Preview");
            msiGadgetMode.Text = Utility.GetLanuageString("SwitchToGadget", "Switch To Gadget Mode");
            msiOpacity.Text = Utility.GetLanuageString("TransparentLevel", "Transparent Level");
            msiTopmost.Text = Utility.GetLanuageString("Top", "Top");
            msiNormalMode.Text = Utility.GetLanuageString("SwitchToNormal", "Switch To Normal Mode");
            // Note the cross-naming in these four lines: the two msiMPEG4_* items take the H264
            // "HIGH" keys, and the two msiH264_* items take the H264 "LOW" keys. The key, not the
            // field name, decides what the user sees.
            msiMPEG4_iPod.Text = Utility.GetLanuageString("H264_iPod_HIGH", "iPod[High 4:3]");
            msiMPEG4_PSP.Text = Utility.GetLanuageString("H264_PSP_HIGH", "PSP[High 4:3]");
            msiH264_iPod.Text = Utility.GetLanuageString("H264_iPod_LOW", "iPod[Low 4:3]");
            msiH264_PSP.Text = Utility.GetLanuageString("H264_PSP_LOW", "PSP[Low 4:3]");
            msiH264.Text = Utility.GetLanuageString("H264", "H264");
            msiStreamMode.Text = Utility.GetLanuageString("Stream", "Stream");
            msiWMVStream.Text = Utility.GetLanuageString("Stream(WMV)", "Stream(WMV)");
            msiStopStream.Text = Utility.GetLanuageString("StopStream", "Stop Stream");

            // The language name is lower-cased before comparison, so "Arabic" and "ARABIC" both
            // match. Only these three languages switch the layout to right-to-left.
            if ((InitWindow.MainPanel.Language.ToLower() == "arabic") ||
                (InitWindow.MainPanel.Language.ToLower() == "hebrew") ||
                (InitWindow.MainPanel.Language.ToLower() == "farsi"))
            {
                // The two context menus are WinForms and use the RightToLeft enum. The three child
                // windows use WPF's System.Windows.FlowDirection, so both direction systems have
                // to be set to stay consistent.
                cmsMain.RightToLeft = RightToLeft.Yes;
                cmsGadget.RightToLeft = RightToLeft.Yes;
                ControlForm.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                SizeForm.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                ChannelListWindow.FlowDirection = System.Windows.FlowDirection.RightToLeft;
            }
            else
            {
                // This branch is needed so that switching from a right-to-left language to any
                // other language puts all five surfaces back to left-to-right; without it they
                // would stay mirrored.
                cmsMain.RightToLeft = RightToLeft.No;
                cmsGadget.RightToLeft = RightToLeft.No;
                ControlForm.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                SizeForm.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                ChannelListWindow.FlowDirection = System.Windows.FlowDirection.LeftToRight;
            }
        }

        /// <summary>
        /// The child forms reload their own images first. Every icon load in this form shares one
        /// try block, so a missing or unreadable file stops the loads after it. Icons assigned
        /// before the failure stay in place, the error is logged through the main panel, and the
        /// OEM styling below still runs.
        /// </summary>
        public void LoadImage()
        {
            ControlForm.LoadImage();
            SizeForm.LoadImage();
            try
            {
                // All paths are built by appending a backslash-led relative path to
                // InitWindow.UIFolder. Image.FromFile keeps the file open for as long as the Image
                // object lives.
                msiSnapshot.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\Snapshot.png");
                msiChannelPreview.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\ChannelPreview.png");
                msiCapture.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\Capture.png");
                msiTimeShifting.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\TimeShifting.png");
                msiRatio.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\Ratio.png");
                msiTop.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\Top.png");
                msiSize.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\Size.png");
                msiHidePanel.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\hide-panel.png");
                msiTeletext.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\Teletext.png");
                msiCloseCaption.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\CloseCaption.png");
                msiChannelList.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\Channellist.png");
                msiSap.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\SAP.png");
                msiVolumeUp.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\VolumeUp.png");
                msiVolumeDown.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\VolumeDown.png");
                msiMute.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\Audio.png");
                msiSourceSelect.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\source.png");
                msiChannelRecall.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\channelrecall.png");
                msiExit.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\exit.png");
                // This is the one icon in the list taken from the Playback folder instead of TVR.
                msiStopCapture.Image = Image.FromFile(InitWindow.UIFolder + "\\Playback\\Stop.png");
                msiChannelUp.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\ChannelUp.png");
                msiChannelDown.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\ChannelDown.png");
                msiDigitalZoom.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\DigitalZoom.png");
                msiChannelListType.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\ChannelListType.png");
                msiAddtomyfavorite.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\Addtomyfavorite.png");
                msiDenoise.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\Denoise.png");
                msiGadgetMode.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\Gadget.png");
                // Both live-control items load the same upload_O.png file, each as its own Image
                // instance.
                msiLiveControl.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\upload_O.png");
                msiLiveControl1.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\upload_O.png");
            }
            catch(Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("ATV Load image error: " + ex.Message);
            }

            // For OEM builds every menu item gets the main panel's popup-menu background and black
            // text. Some items are then hidden, and the screen-mode items are highlighted. Items
            // not listed here keep their designer colors.
            if (InitWindow.MainPanel.isOEM)
            {
                // msiSnapshot is set first and then used as the source color for the rest of the
                // list. Changing the color in this one line therefore recolors every item that
                // copies from it.
                msiSnapshot.BackColor = InitWindow.MainPanel.PopupMenuBackColor;
                msiChannelPreview.BackColor = msiSnapshot.BackColor;
                msiCapture.BackColor = msiSnapshot.BackColor;   
                msiTimeShifting.BackColor = msiSnapshot.BackColor; 
                msiRatio.BackColor = msiSnapshot.BackColor;
                msiTop.BackColor = msiSnapshot.BackColor;
                msiSize.BackColor = msiSnapshot.BackColor;
                msiHidePanel.BackColor = msiSnapshot.BackColor;
                msiTeletext.BackColor = msiSnapshot.BackColor;
                msiCloseCaption.BackColor = msiSnapshot.BackColor;
                msiChannelList.BackColor = msiSnapshot.BackColor;
                msiSap.BackColor = msiSnapshot.BackColor;
                msiVolumeUp.BackColor = msiSnapshot.BackColor;
                msiVolumeDown.BackColor = msiSnapshot.BackColor;
                msiMute.BackColor = msiSnapshot.BackColor;
                msiSourceSelect.BackColor = msiSnapshot.BackColor;
                msiChannelRecall.BackColor = msiSnapshot.BackColor;
                msiExit.BackColor = msiSnapshot.BackColor;
                msiStopCapture.BackColor = msiSnapshot.BackColor;
                msiChannelUp.BackColor = msiSnapshot.BackColor;
                msiChannelDown.BackColor = msiSnapshot.BackColor;
                msiDigitalZoom.BackColor = msiSnapshot.BackColor;
                msiChannelListType.BackColor = msiSnapshot.BackColor;
                msiAddtomyfavorite.BackColor = msiSnapshot.BackColor;
                msiDenoise.BackColor = msiSnapshot.BackColor;
                msiFree.BackColor = msiSnapshot.BackColor;
                msi43.BackColor = msiSnapshot.BackColor;
                msi169.BackColor = msiSnapshot.BackColor;
                msiApplytoAllChannel.BackColor = msiSnapshot.BackColor;
                msiFullScreen.BackColor = msiSnapshot.BackColor;
                msiWindowScreen.BackColor = msiSnapshot.BackColor;
                msiSizableScreen.BackColor = msiSnapshot.BackColor;
                msiAntenna.BackColor = msiSnapshot.BackColor;
                msiCable.BackColor = msiSnapshot.BackColor;
                msiComposite.BackColor = msiSnapshot.BackColor;
                msiSVideo.BackColor = msiSnapshot.BackColor;
                msiYPbPr.BackColor = msiSnapshot.BackColor;
                msiSerialDigital.BackColor = msiSnapshot.BackColor;
                msiNormal.BackColor = msiSnapshot.BackColor;
                msiMyFavorite.BackColor = msiSnapshot.BackColor;
                msi3x3.BackColor = msiSnapshot.BackColor;
                msi4x4.BackColor = msiSnapshot.BackColor;
                msi5x5.BackColor = msiSnapshot.BackColor;
                msiLType.BackColor = msiSnapshot.BackColor;
                msiOType.BackColor = msiSnapshot.BackColor;
                msiMPEG1.BackColor = msiSnapshot.BackColor;
                msiVCD.BackColor = msiSnapshot.BackColor;
                msiMPEG2.BackColor = msiSnapshot.BackColor;
                msiDVD.BackColor = msiSnapshot.BackColor;
                msiAVI.BackColor = msiSnapshot.BackColor;
                msiMPEG4.BackColor = msiSnapshot.BackColor;
                msiMPEG4_PSP.BackColor = msiSnapshot.BackColor;
                msiMPEG4_iPod.BackColor = msiSnapshot.BackColor;
                msiH264.BackColor = msiSnapshot.BackColor;
                msiH264_PSP.BackColor = msiSnapshot.BackColor;
                msiH264_iPod.BackColor = msiSnapshot.BackColor;
                msiPSP.BackColor = msiSnapshot.BackColor;
                msiPSPLow.BackColor = msiSnapshot.BackColor;
                msiPSPHigh.BackColor = msiSnapshot.BackColor;
                msiPSPLow43.BackColor = msiSnapshot.BackColor;
                msiPSPLow169.BackColor = msiSnapshot.BackColor;
                msiPSPHigh43.BackColor = msiSnapshot.BackColor;
                msiPSPHigh169.BackColor = msiSnapshot.BackColor;
                msiiPod.BackColor = msiSnapshot.BackColor;
                msiiPodLow.BackColor = msiSnapshot.BackColor;
                msiiPodHigh.BackColor = msiSnapshot.BackColor;
                msiiPodLow43.BackColor = msiSnapshot.BackColor;
                msiiPodLow169.BackColor = msiSnapshot.BackColor;
                msiiPodHigh43.BackColor = msiSnapshot.BackColor;
                msiiPodHigh169.BackColor = msiSnapshot.BackColor;
                msiiPhone.BackColor = msiSnapshot.BackColor;
                msiiPhoneLow.BackColor = msiSnapshot.BackColor;
                msiiPhoneLow43.BackColor = msiSnapshot.BackColor;
                msiiPhoneLow169.BackColor = msiSnapshot.BackColor;
                msiiPhoneHigh.BackColor = msiSnapshot.BackColor;
                msiiPhoneHigh43.BackColor = msiSnapshot.BackColor;
                msiiPhoneHigh169.BackColor = msiSnapshot.BackColor;
                msiiPad.BackColor = msiSnapshot.BackColor;
                msiiPadHigh.BackColor = msiSnapshot.BackColor;
                msiiPadHigh43.BackColor = msiSnapshot.BackColor;
                msiiPadHigh169.BackColor = msiSnapshot.BackColor;
                msiWMV.BackColor = msiSnapshot.BackColor;
                // These items copy from msiCapture rather than msiSnapshot. msiCapture was given
                // the snapshot color a few lines above, so they end up the same color.
                // msiStopCapture is assigned here a second time with that same value.
                msiStopCapture.BackColor = msiCapture.BackColor;
                msiPlayTS.BackColor = msiCapture.BackColor;
                msiPauseTS.BackColor = msiCapture.BackColor;
                msiForwardTS.BackColor = msiCapture.BackColor;
                msiBackwardTS.BackColor = msiCapture.BackColor;
                msiStopTS.BackColor = msiCapture.BackColor;
                msiSwitchToPreview.BackColor = msiCapture.BackColor;
                msiStopChannelPreview.BackColor = msiCapture.BackColor;
                msiGadgetMode.BackColor = msiSnapshot.BackColor;
                msiOpacity.BackColor = msiSnapshot.BackColor;
                msiOpacity100.BackColor = msiSnapshot.BackColor;
                msiOpacity80.BackColor = msiSnapshot.BackColor;
                msiOpacity60.BackColor = msiSnapshot.BackColor;
                msiOpacity40.BackColor = msiSnapshot.BackColor;
                msiOpacity20.BackColor = msiSnapshot.BackColor;
                msiTopmost.BackColor = msiSnapshot.BackColor;
                msiNormalMode.BackColor = msiSnapshot.BackColor;
                msiStreamMode.BackColor = msiSnapshot.BackColor;
                msiWMVStream.BackColor = msiSnapshot.BackColor;
                msiStopStream.BackColor = msiSnapshot.BackColor;
                msiLiveControl.BackColor = msiSnapshot.BackColor;
                msiLiveChannel.BackColor = msiSnapshot.BackColor;
                msiLiveControl1.BackColor = msiSnapshot.BackColor;
                msiLiveChannel1.BackColor = msiSnapshot.BackColor;

                // Text color follows the same pattern as the background: it is set on msiSnapshot
                // and copied from there, here as black.
                msiSnapshot.ForeColor = Color.Black;
                msiChannelPreview.ForeColor = msiSnapshot.ForeColor;
                msiCapture.ForeColor = msiSnapshot.ForeColor;
                msiTimeShifting.ForeColor = msiSnapshot.ForeColor; 
                msiRatio.ForeColor = msiSnapshot.ForeColor;
                msiTop.ForeColor = msiSnapshot.ForeColor;
                msiSize.ForeColor = msiSnapshot.ForeColor;
                msiHidePanel.ForeColor = msiSnapshot.ForeColor;
                msiTeletext.ForeColor = msiSnapshot.ForeColor;
                msiCloseCaption.ForeColor = msiSnapshot.ForeColor;
                msiChannelList.ForeColor = msiSnapshot.ForeColor;
                msiSap.ForeColor = msiSnapshot.ForeColor;
                msiVolumeUp.ForeColor = msiSnapshot.ForeColor;
                msiVolumeDown.ForeColor = msiSnapshot.ForeColor;
                msiMute.ForeColor = msiSnapshot.ForeColor;
                msiSourceSelect.ForeColor = msiSnapshot.ForeColor;
                msiChannelRecall.ForeColor = msiSnapshot.ForeColor;
                msiExit.ForeColor = msiSnapshot.ForeColor;
                msiStopCapture.ForeColor = msiSnapshot.ForeColor;
                msiChannelUp.ForeColor = msiSnapshot.ForeColor;
                msiChannelDown.ForeColor = msiSnapshot.ForeColor;
                msiDigitalZoom.ForeColor = msiSnapshot.ForeColor;
                msiChannelListType.ForeColor = msiSnapshot.ForeColor;
                msiAddtomyfavorite.ForeColor = msiSnapshot.ForeColor;
                msiDenoise.ForeColor = msiSnapshot.ForeColor;
                msiFree.ForeColor = msiSnapshot.ForeColor;
                msi43.ForeColor = msiSnapshot.ForeColor;
                msi169.ForeColor = msiSnapshot.ForeColor;
                msiApplytoAllChannel.ForeColor = msiSnapshot.ForeColor;
                msiFullScreen.ForeColor = msiSnapshot.ForeColor;
                msiWindowScreen.ForeColor = msiSnapshot.ForeColor;
                msiSizableScreen.ForeColor = msiSnapshot.ForeColor;
                msiAntenna.ForeColor = msiSnapshot.ForeColor;
                msiCable.ForeColor = msiSnapshot.ForeColor;
                msiComposite.ForeColor = msiSnapshot.ForeColor;
                msiSVideo.ForeColor = msiSnapshot.ForeColor;
                msiYPbPr.ForeColor = msiSnapshot.ForeColor;
                msiSerialDigital.ForeColor = msiSnapshot.ForeColor;
                // msiNormal is the only item in this block given red text instead of black. Red is
                // also the color used below to mark the screen mode that matches BorderWidth.
                msiNormal.ForeColor = Color.Red;
                msiMyFavorite.ForeColor = msiSnapshot.ForeColor;
                msi3x3.ForeColor = msiSnapshot.ForeColor;
                msi4x4.ForeColor = msiSnapshot.ForeColor;
                msi5x5.ForeColor = msiSnapshot.ForeColor;
                msiLType.ForeColor = msiSnapshot.ForeColor;
                msiOType.ForeColor = msiSnapshot.ForeColor;
                msiMPEG1.ForeColor = msiSnapshot.ForeColor;
                msiVCD.ForeColor = msiSnapshot.ForeColor;
                msiMPEG2.ForeColor = msiSnapshot.ForeColor;
                msiDVD.ForeColor = msiSnapshot.ForeColor;
                msiAVI.ForeColor = msiSnapshot.ForeColor;
                msiMPEG4.ForeColor = msiSnapshot.ForeColor;
                msiMPEG4_PSP.ForeColor = msiSnapshot.ForeColor;
                msiMPEG4_iPod.ForeColor = msiSnapshot.ForeColor;
                msiH264.ForeColor = msiSnapshot.ForeColor;
                msiH264_PSP.ForeColor = msiSnapshot.ForeColor;
                msiH264_iPod.ForeColor = msiSnapshot.ForeColor;
                msiPSP.ForeColor = msiSnapshot.ForeColor;
                msiPSPLow.ForeColor = msiSnapshot.ForeColor;
                msiPSPHigh.ForeColor = msiSnapshot.ForeColor;
                msiPSPLow43.ForeColor = msiSnapshot.ForeColor;
                msiPSPLow169.ForeColor = msiSnapshot.ForeColor;
                msiPSPHigh43.ForeColor = msiSnapshot.ForeColor;
                msiPSPHigh169.ForeColor = msiSnapshot.ForeColor;
                msiiPod.ForeColor = msiSnapshot.ForeColor;
                msiiPodLow.ForeColor = msiSnapshot.ForeColor;
                msiiPodHigh.ForeColor = msiSnapshot.ForeColor;
                msiiPodLow43.ForeColor = msiSnapshot.ForeColor;
                msiiPodLow169.ForeColor = msiSnapshot.ForeColor;
                msiiPodHigh43.ForeColor = msiSnapshot.ForeColor;
                msiiPodHigh169.ForeColor = msiSnapshot.ForeColor;
                msiiPhone.ForeColor = msiSnapshot.ForeColor;
                msiiPhoneLow.ForeColor = msiSnapshot.ForeColor;
                msiiPhoneHigh.ForeColor = msiSnapshot.ForeColor;
                msiiPhoneLow43.ForeColor = msiSnapshot.ForeColor;
                msiiPhoneLow169.ForeColor = msiSnapshot.ForeColor;
                msiiPhoneHigh43.ForeColor = msiSnapshot.ForeColor;
                msiiPhoneHigh169.ForeColor = msiSnapshot.ForeColor;
                msiiPad.ForeColor = msiSnapshot.ForeColor;
                msiiPadHigh.ForeColor = msiSnapshot.ForeColor;
                msiiPadHigh43.ForeColor = msiSnapshot.ForeColor;
                msiiPadHigh169.ForeColor = msiSnapshot.ForeColor;
                msiWMV.ForeColor = msiSnapshot.ForeColor;
                // As with the background block, these items copy from msiCapture, which already
                // holds black at this point.
                msiStopCapture.ForeColor = msiCapture.ForeColor;
                msiPlayTS.ForeColor = msiCapture.ForeColor;
                msiPauseTS.ForeColor = msiCapture.ForeColor;
                msiForwardTS.ForeColor = msiCapture.ForeColor;
                msiBackwardTS.ForeColor = msiCapture.ForeColor;
                msiStopTS.ForeColor = msiCapture.ForeColor;
                msiSwitchToPreview.ForeColor = msiCapture.ForeColor;
                msiStopChannelPreview.ForeColor = msiCapture.ForeColor;
                msiGadgetMode.ForeColor = msiSnapshot.ForeColor;
                msiOpacity.ForeColor = msiSnapshot.ForeColor;
                msiOpacity100.ForeColor = msiSnapshot.ForeColor;
                msiOpacity80.ForeColor = msiSnapshot.ForeColor;
                msiOpacity60.ForeColor = msiSnapshot.ForeColor;
                msiOpacity40.ForeColor = msiSnapshot.ForeColor;
                msiOpacity20.ForeColor = msiSnapshot.ForeColor;
                msiTopmost.ForeColor = msiSnapshot.ForeColor;
                msiNormalMode.ForeColor = msiSnapshot.ForeColor;
                msiStreamMode.ForeColor = msiSnapshot.ForeColor;
                msiWMVStream.ForeColor = msiSnapshot.ForeColor;
                msiStopStream.ForeColor = msiSnapshot.ForeColor;
                msiLiveControl.ForeColor = msiSnapshot.ForeColor;
                msiLiveChannel.ForeColor = msiSnapshot.ForeColor;
                msiLiveControl1.ForeColor = msiSnapshot.ForeColor;
                msiLiveChannel1.ForeColor = msiSnapshot.ForeColor;

                // In OEM builds the digital zoom entry, five separators, msiM101, msiM102 and,
                // further down, msiChannelListType are hidden. Their text and colors were still
                // set above, so they look correct if they are made visible again.
                msiDigitalZoom.Visible = false;
                toolStripSeparator1.Visible = false;
                toolStripSeparator2.Visible = false;
                toolStripSeparator3.Visible = false;
                toolStripSeparator4.Visible = false;
                toolStripSeparator5.Visible = false;

                msiM101.Visible = false;
                msiM102.Visible = false;

                // This must come after the blanket black assignment above, or that assignment
                // would overwrite the highlight. A BorderWidth of 0 highlights msiWindowScreen
                // (labelled "Borderless Screen") in red; any other width highlights
                // msiSizableScreen instead.
                if (BorderWidth == 0)
                {
                    msiWindowScreen.ForeColor = Color.Red;
                    msiSizableScreen.ForeColor = Color.Black;
                }
                else
                {
                    msiWindowScreen.ForeColor = Color.Black;
                    msiSizableScreen.ForeColor = Color.Red;
                }
                
                msiChannelListType.Visible = false;
            }
        }

        /// <summary>
        /// The marquee text uses the same font size as the OSD text. ScrollForm is a WPF window, so
        /// this form's pixel position is divided by the main panel's DPI value. For example, Left
        /// 300 with DPI 1.5 places ScrollForm at 200. Top is pushed down by BorderWidth so the
        /// strip sits below the border.
        /// </summary>
        public void StartMarquee()
        {
            ScrollForm.tbScrollText.FontSize = OSDForm.tbOSD.FontSize;
            ScrollForm.Left = this.Left / InitWindow.MainPanel.DPI;
            ScrollForm.Top = (this.Top + BorderWidth) / InitWindow.MainPanel.DPI;
            // The text's left margin is set to the strip's full width, so the text starts just
            // past the right edge and enters from there.
            ScrollForm.tbScrollText.Margin = new System.Windows.Thickness(ScrollForm.ActualWidth, 0, 0, 0);
            // The strip is 1.3 times the font height, which leaves room for the glyphs. For
            // example, a font size of 20 gives a height of 26.
            ScrollForm.Height = ScrollForm.tbScrollText.FontSize * 1.3;
            // The strip is clipped so it does not extend below this form. For example, with DPI 1,
            // BorderWidth 0, Top 100 and font 20: the strip bottom is 126. A form Height of 300
            // gives 126 - 100 - 300 < 0, so nothing changes. A form Height of 20 gives 6 > 0, so
            // the strip height becomes (100 + 20) - 100 = 20.
            double dBottom = ScrollForm.Height + ScrollForm.Top;
            if (dBottom - this.Top - this.Height > 0)
            {
                ScrollForm.Height = (this.Top + this.Height) / InitWindow.MainPanel.DPI - ScrollForm.Top;
            }
            // Both counters are reset before the timer starts, so the first tick always sees them
            // at zero. This restarts the marquee from the beginning each time StartMarquee is
            // called.
            InitWindow.MainPanel.CountNow = 0;
            TextCount = 0;
            ScrollForm.ScrollTimer.Start();
        }

        /// <summary>
        /// The timer is stopped before the window is moved, so no tick repositions text while the
        /// window is parked. At -1000, -1000 the window is hidden without being closed, and
        /// StartMarquee moves it back.
        /// </summary>
        public void StopMarquee()
        {
            ScrollForm.ScrollTimer.Stop();
            ScrollForm.Left = -1000;
            ScrollForm.Top = -1000;
        }

        /// <summary>
        /// Outside teletext mode these four color-key methods do nothing, so callers can forward
        /// the key presses without checking the mode themselves.
        /// </summary>
        public void setRedKey()
        {
            if (isTeletextMode)
                analogTV.selRedKey();
        }

        public void setGreenKey()
        {
            if (isTeletextMode)
                analogTV.selGreenKey();
        }

        public void setYellowKey()
        {
            if (isTeletextMode)
                analogTV.selYellowKey();
        }

        public void setBlueKey()
        {
            if (isTeletextMode)
                analogTV.selBlueKey();
        }

        /// <summary>
        /// MarqueeType decides what content is. With 0, content is the literal text, stored as the
        /// only entry. With 1, content is a file path and each line of the file becomes one entry.
        /// With 2, the list is emptied and content is ignored. Any other value leaves the list
        /// unchanged.
        /// </summary>
        public void SetMarqueeText(string content)
        {
            switch (InitWindow.MainPanel.MarqueeType)
            {
                case 0:
                    MarqueeText.Clear();
                    MarqueeText.Add(content);
                    // The index counter is reset only in this case. With type 1, TextCount keeps
                    // its old value even though the list is rebuilt.
                    TextCount = 0;
                    break;
                case 1:
                    // If the file does not exist, the list is neither cleared nor replaced, so the
                    // previous marquee text stays. An existing but empty file produces an empty
                    // list.
                    if (File.Exists(content))
                    {
                        MarqueeText.Clear();
                        // The file is read with the platform's default encoding. The using block
                        // closes the reader even if a ReadLine call throws partway through the
                        // file.
                        using (StreamReader sr = new StreamReader(content, Encoding.Default))
                        {
                            while (!sr.EndOfStream)
                            {
                                MarqueeText.Add(sr.ReadLine());
                            }
                        }
                    }
                    break;
                case 2:
                    // Type 2 clears the list so there is no text to scroll.
                    MarqueeText.Clear();
                    break;
            }
        }
        #endregion
    }
}
