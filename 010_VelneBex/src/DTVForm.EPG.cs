/*
 * Sets up the TV window's popup-menu look and drives its on-screen overlays: program-guide text, a
 * scrolling marquee and teletext colour keys. LoadImage loads menu icons from the UI folder and,
 * in OEM mode, recolours every menu item and marks the current choices in red. GetCurrentEPG scans
 * the current channel's entries in EPGData and writes the event airing now into the four
 * EPGProgram slots. ShowEPG lays out up to four strings of that shape in the EPGForm overlay and
 * starts the tmHideEPG timer. SetMarqueeText fills MarqueeText according to the marquee type, and
 * StartMarquee/StopMarquee place ScrollForm and run or halt its ScrollTimer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using TalviVel.GC.DigitalType;
using System.Drawing;
using Microsoft.Win32;
using System.Text;
using System.Windows.Controls;
using System.Security.AccessControl;
using System.Security.Principal;
using ScheduledRecording;

namespace VelneBex
{
    public partial class DTVForm : System.Windows.Forms.Form
    {
	    
	    	    
	    /// <summary>
	    /// Refreshes menu visuals. It first delegates to ControlForm and SizeForm, then loads this
	    /// form's own icons, then applies OEM colours. All icon loads share one try block. The
	    /// first missing or unreadable file therefore logs a single message and leaves every later
	    /// item without its new image, while items loaded before it keep theirs.
	    /// </summary>
	    public void LoadImage()
        {
	        ControlForm.LoadImage();
	        SizeForm.LoadImage();
	        try
	        {	

	            // Each icon path is UIFolder plus a fixed relative file name; a file that cannot
	            // be loaded throws and ends the whole block.
	            msiSnapshot.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + @"\TVR\Snapshot.png");
                msiChannelPreview.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + @"\TVR\ChannelPreview.png");
                msiCapture.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + @"\TVR\Capture.png");
                msiTimeShifting.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + @"\TVR\TimeShifting.png");
                msiRatio.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + @"\TVR\Ratio.png");
                msiTop.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + @"\TVR\Top.png");
                msiSize.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + @"\TVR\Size.png");
                msiMultiView.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + @"\TVR\Multi-view.png");
                msiTeletext.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + @"\TVR\Teletext.png");
                msiHidePanel.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + @"\TVR\hide-panel.png");
                msiSubtitle.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + @"\TVR\Subtitle.png");
                msiChannelList.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + @"\TVR\Channellist.png");
                msiSap.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + @"\TVR\SAP.png");
                
                // The stereo-sound item gets an icon and is shown only when the main panel's
                // country code equals the JP language code or 852; in every other case it is
                // hidden. Because this check sits inside the try, an earlier failed load skips it
                // and leaves the item's visibility unchanged.
                if(InitWindow.MainPanel.CountryCode == (int)TalviVelUtility.TImportDLL.LANGUAGE_CODE.JP || InitWindow.MainPanel.CountryCode == 852)
                {
                    msiLRSap.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + @"\TVR\SAP_LR.png");
                    msiLRSap.Visible = true;
                }
                else
                {
                    msiLRSap.Visible = false;
                }
                
                msiVolumeUp.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + @"\TVR\VolumeUp.png");
                msiVolumeDown.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + @"\TVR\VolumeDown.png");
                msiMute.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + @"\TVR\Audio.png");
                msiEPG.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + @"\TVR\epg.png");
                msiChannelRecall.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + @"\TVR\channelrecall.png");
                msiExit.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + @"\TVR\exit.png");
                // Unlike the other icons, this one is taken from the Playback folder rather than
                // TVR.
                msiStopCapture.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + @"\Playback\Stop.png");
                msiChannelUp.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + @"\TVR\ChannelUp.png");
                msiChannelDown.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + @"\TVR\ChannelDown.png");
                msiDigitalZoom.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + @"\TVR\DigitalZoom.png");

                msiChannelListType.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + @"\TVR\ChannelListType.png");
                msiAddtomyfavorite.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + @"\TVR\Addtomyfavorite.png");
               
                msiGadgetMode.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + @"\TVR\Gadget.png"); 
                
                // Both live-control items share the same image file.
                msiLiveControl.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + @"\TVR\upload_O.png");
                msiLiveControl1.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + @"\TVR\upload_O.png");
	        }
	        catch(Exception err)
            {
                // Only the exception message is logged; the method still goes on to the OEM
                // colouring.
                InitWindow.MainPanel.WriteErrorMessage("DTV LoadImage error: " + err.Message);
            }

	        // OEM builds recolour the whole menu tree: background from the main panel's popup
	        // colour, text black, then selected choices turned red further down. This runs even
	        // when image loading failed.
	        if (InitWindow.MainPanel.isOEM)
	        {
	            // msiSnapshot serves as the colour source: it is set first and the other items
	            // copy its BackColor, so this line must stay ahead of all the copies.
	            msiSnapshot.BackColor = InitWindow.MainPanel.PopupMenuBackColor;
	            msiChannelPreview.BackColor = msiSnapshot.BackColor;
	            msiCapture.BackColor = msiSnapshot.BackColor;
	            msiMVCapture.BackColor = msiSnapshot.BackColor;
	            msiTimeShifting.BackColor = msiSnapshot.BackColor;
	            msiRatio.BackColor = msiSnapshot.BackColor;
	            msiTop.BackColor = msiSnapshot.BackColor;
	            msiSize.BackColor = msiSnapshot.BackColor;
	            msiMultiView.BackColor = msiSnapshot.BackColor;
	            msiTeletext.BackColor = msiSnapshot.BackColor;
	            msiHidePanel.BackColor = msiSnapshot.BackColor;
	            msiSubtitle.BackColor = msiSnapshot.BackColor;
	            msiChannelList.BackColor = msiSnapshot.BackColor;
	            msiSap.BackColor = msiSnapshot.BackColor;
	            msiLRSap.BackColor = msiSnapshot.BackColor;
	            msiLRSound.BackColor = msiSnapshot.BackColor;
	            msiLSound.BackColor = msiSnapshot.BackColor;
	            msiRSound.BackColor = msiSnapshot.BackColor;
	            msiVolumeUp.BackColor = msiSnapshot.BackColor;
	            msiVolumeDown.BackColor = msiSnapshot.BackColor;
	            msiMute.BackColor = msiSnapshot.BackColor;
	            msiEPG.BackColor = msiSnapshot.BackColor;
	            msiChannelRecall.BackColor = msiSnapshot.BackColor;
	            msiExit.BackColor = msiSnapshot.BackColor;
	            msiStopCapture.BackColor = msiSnapshot.BackColor;
	            msiChannelUp.BackColor = msiSnapshot.BackColor;
	            msiChannelDown.BackColor = msiSnapshot.BackColor;
	            msiDigitalZoom.BackColor = msiSnapshot.BackColor;
	            msiChannelListType.BackColor = msiSnapshot.BackColor;
	            msiAddtomyfavorite.BackColor = msiSnapshot.BackColor;
	            msiFree.BackColor = msiSnapshot.BackColor;
	            msi43.BackColor = msiSnapshot.BackColor;
	            msi169.BackColor = msiSnapshot.BackColor;
	            msiBaseOnSource.BackColor = msiSnapshot.BackColor;
	            msiApplytoAllChannel.BackColor = msiSnapshot.BackColor;
	            msiFullScreen.BackColor = msiSnapshot.BackColor;
	            msiWindowScreen.BackColor = msiSnapshot.BackColor;
	            msiSizableScreen.BackColor = msiSnapshot.BackColor;
	            msiNormal.BackColor = msiSnapshot.BackColor;
	            msiMyFavorite.BackColor = msiSnapshot.BackColor;
	            msiVideo.BackColor = msiSnapshot.BackColor;
	            msiRadio.BackColor = msiSnapshot.BackColor;
	            msiNotScramble.BackColor = msiSnapshot.BackColor;
	            msiNotScrambleVideo.BackColor = msiSnapshot.BackColor;
	            msi3x3.BackColor = msiSnapshot.BackColor;
	            msi4x4.BackColor = msiSnapshot.BackColor;
	            msi5x5.BackColor = msiSnapshot.BackColor;
	            msiLType.BackColor = msiSnapshot.BackColor;
	            msiOType.BackColor = msiSnapshot.BackColor;
	            msiCapturePS.BackColor = msiSnapshot.BackColor;
	            msiCaptureTS.BackColor = msiSnapshot.BackColor;
	            msiWMV.BackColor = msiSnapshot.BackColor;
	            msiMVCapture_PS.BackColor = msiSnapshot.BackColor;
	            msiMVCapture_TS.BackColor = msiSnapshot.BackColor;
	            // msiCapture already holds msiSnapshot's colour at this point, so the transport
	            // and preview items copied from it get the same background.
	            msiStopCapture.BackColor = msiCapture.BackColor;
	            msiPlayTS.BackColor = msiCapture.BackColor;
	            msiPauseTS.BackColor = msiCapture.BackColor;
	            msiForwardTS.BackColor = msiCapture.BackColor;
	            msiBackwardTS.BackColor = msiCapture.BackColor;
	            msiStopTS.BackColor = msiCapture.BackColor;
	            msiSwitchToPreview.BackColor = msiCapture.BackColor;
	            msiStopChannelPreview.BackColor = msiCapture.BackColor;
	            msiStartMV.BackColor = msiSnapshot.BackColor;
	            msiPIP.BackColor = msiSnapshot.BackColor;
	            msiPOP.BackColor = msiSnapshot.BackColor;
	            msiStopMV.BackColor = msiSnapshot.BackColor;
	            msiStream.BackColor = msiSnapshot.BackColor;
	            msiMV3.BackColor = msiSnapshot.BackColor;
	            msiMV4.BackColor = msiSnapshot.BackColor;
	            msiMV5.BackColor = msiSnapshot.BackColor;
	            msiMV6.BackColor = msiSnapshot.BackColor;
	            msiMV7.BackColor = msiSnapshot.BackColor;
	            msiMV8.BackColor = msiSnapshot.BackColor;
	            msiMV9.BackColor = msiSnapshot.BackColor;
	            msiPIPMV.BackColor = msiSnapshot.BackColor;
	            msiPOPMV.BackColor = msiSnapshot.BackColor;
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
	            msiStartTSStream.BackColor = msiSnapshot.BackColor;
	            msiWMVStream.BackColor = msiSnapshot.BackColor;
	            msiStopStream.BackColor = msiSnapshot.BackColor;
	            msiFullSegment.BackColor = msiSnapshot.BackColor;
	            msiOneSegment.BackColor = msiSnapshot.BackColor;
	            msiLiveControl.BackColor = msiSnapshot.BackColor;
	            msiLiveChannel.BackColor = msiSnapshot.BackColor;
	            msiLiveControl1.BackColor = msiSnapshot.BackColor;
	            msiLiveChannel1.BackColor = msiSnapshot.BackColor;
	            // Text colour follows the same pattern: black is set on msiSnapshot and copied to
	            // the rest. The radio-style groups below then overwrite single items with red, so
	            // they must run after this block.
	            msiSnapshot.ForeColor = Color.Black;
	            msiChannelPreview.ForeColor = msiSnapshot.ForeColor;
	            msiCapture.ForeColor = msiSnapshot.ForeColor;
	            msiMVCapture.ForeColor = msiSnapshot.ForeColor;
	            msiTimeShifting.ForeColor = msiSnapshot.ForeColor;
	            msiRatio.ForeColor = msiSnapshot.ForeColor;
	            msiTop.ForeColor = msiSnapshot.ForeColor;
	            msiSize.ForeColor = msiSnapshot.ForeColor;
	            msiMultiView.ForeColor = msiSnapshot.ForeColor;
	            msiTeletext.ForeColor = msiSnapshot.ForeColor;
	            msiHidePanel.ForeColor = msiSnapshot.ForeColor;
	            msiSubtitle.ForeColor = msiSnapshot.ForeColor;
	            msiChannelList.ForeColor = msiSnapshot.ForeColor;
	            msiSap.ForeColor = msiSnapshot.ForeColor;
	            msiLRSap.ForeColor = msiSnapshot.ForeColor;
	            msiVolumeUp.ForeColor = msiSnapshot.ForeColor;
	            msiVolumeDown.ForeColor = msiSnapshot.ForeColor;
	            msiMute.ForeColor = msiSnapshot.ForeColor;
	            msiEPG.ForeColor = msiSnapshot.ForeColor;
	            msiChannelRecall.ForeColor = msiSnapshot.ForeColor;
	            msiExit.ForeColor = msiSnapshot.ForeColor;
	            msiStopCapture.ForeColor = msiSnapshot.ForeColor;
	            msiChannelUp.ForeColor = msiSnapshot.ForeColor;
	            msiChannelDown.ForeColor = msiSnapshot.ForeColor;
	            msiDigitalZoom.ForeColor = msiSnapshot.ForeColor;
	            msiChannelListType.ForeColor = msiSnapshot.ForeColor;
	            msiAddtomyfavorite.ForeColor = msiSnapshot.ForeColor;
	            msiFree.ForeColor = msiSnapshot.ForeColor;
	            msi43.ForeColor = msiSnapshot.ForeColor;
	            msi169.ForeColor = msiSnapshot.ForeColor;
	            msiBaseOnSource.ForeColor = msiSnapshot.ForeColor;
	            msiApplytoAllChannel.ForeColor = msiSnapshot.ForeColor;
	            msiFullScreen.ForeColor = msiSnapshot.ForeColor;
	            msiWindowScreen.ForeColor = msiSnapshot.ForeColor;
	            msiSizableScreen.ForeColor = msiSnapshot.ForeColor;
	            msiNormal.ForeColor = msiSnapshot.ForeColor;
	            msiVideo.ForeColor = msiSnapshot.ForeColor;
	            msiRadio.ForeColor = msiSnapshot.ForeColor;
	            msiNotScramble.ForeColor = msiSnapshot.ForeColor;
	            msiNotScrambleVideo.ForeColor = msiSnapshot.ForeColor;
	            msiMyFavorite.ForeColor = msiSnapshot.ForeColor;
	            msi3x3.ForeColor = msiSnapshot.ForeColor;
	            msi4x4.ForeColor = msiSnapshot.ForeColor;
	            msi5x5.ForeColor = msiSnapshot.ForeColor;
	            msiLType.ForeColor = msiSnapshot.ForeColor;
	            msiOType.ForeColor = msiSnapshot.ForeColor;
	            msiCapturePS.ForeColor = msiSnapshot.ForeColor;
	            msiCaptureTS.ForeColor = msiSnapshot.ForeColor;
	            msiWMV.ForeColor = msiSnapshot.ForeColor;
	            msiMVCapture_PS.ForeColor = msiSnapshot.ForeColor;
	            msiMVCapture_TS.ForeColor = msiSnapshot.ForeColor;
	            msiStopCapture.ForeColor = msiCapture.ForeColor;
	            msiPlayTS.ForeColor = msiCapture.ForeColor;
	            msiPauseTS.ForeColor = msiCapture.ForeColor;
	            msiForwardTS.ForeColor = msiCapture.ForeColor;
	            msiBackwardTS.ForeColor = msiCapture.ForeColor;
	            msiStopTS.ForeColor = msiCapture.ForeColor;
	            msiSwitchToPreview.ForeColor = msiCapture.ForeColor;
	            msiStopChannelPreview.ForeColor = msiCapture.ForeColor;
	            msiStartMV.ForeColor = msiSnapshot.ForeColor;
	            msiPIP.ForeColor = msiSnapshot.ForeColor;
	            msiPOP.ForeColor = msiSnapshot.ForeColor;
	            msiStopMV.ForeColor = msiSnapshot.ForeColor;
	            msiStream.ForeColor = msiSnapshot.ForeColor;
	            msiMV3.ForeColor = msiSnapshot.ForeColor;
	            msiMV4.ForeColor = msiSnapshot.ForeColor;
	            msiMV5.ForeColor = msiSnapshot.ForeColor;
	            msiMV6.ForeColor = msiSnapshot.ForeColor;
	            msiMV7.ForeColor = msiSnapshot.ForeColor;
	            msiMV8.ForeColor = msiSnapshot.ForeColor;
	            msiMV9.ForeColor = msiSnapshot.ForeColor;
	            msiPIPMV.ForeColor = msiSnapshot.ForeColor;
	            msiPOPMV.ForeColor = msiSnapshot.ForeColor;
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
	            msiStartTSStream.ForeColor = msiSnapshot.ForeColor;
	            msiWMVStream.ForeColor = msiSnapshot.ForeColor;
	            msiStopStream.ForeColor = msiSnapshot.ForeColor;
	            msiLiveControl.ForeColor = msiSnapshot.ForeColor;
	            msiLiveChannel.ForeColor = msiSnapshot.ForeColor;
	            msiLiveControl1.ForeColor = msiSnapshot.ForeColor;
	            msiLiveChannel1.ForeColor = msiSnapshot.ForeColor;
	            // In OEM mode the digital-zoom item and five separators are hidden.
	            msiDigitalZoom.Visible = false;
	            toolStripSeparator1.Visible = false;
	            toolStripSeparator2.Visible = false;
	            toolStripSeparator3.Visible = false;
	            toolStripSeparator4.Visible = false;
	            toolStripSeparator5.Visible = false;
               
	            // Marks the active left/right sound mode in red. One specific LRModeText value
	            // selects msiLSound and another selects msiRSound. Any other value, including
	            // unset text, falls to msiLRSound.
	            switch (LRModeText)
	            {
	                case "¥D":
	                    msiLRSound.ForeColor = Color.Black;
	                    msiLSound.ForeColor = Color.Red;
	                    msiRSound.ForeColor = Color.Black;
	                    break;
	                case "°Æ":
	                    msiLRSound.ForeColor = Color.Black;
	                    msiLSound.ForeColor = Color.Black;
	                    msiRSound.ForeColor = Color.Red;
	                    break;
	                default:
	                    msiLRSound.ForeColor = Color.Red;
	                    msiLSound.ForeColor = Color.Black;
	                    msiRSound.ForeColor = Color.Black;
	                    break;
	            }
	            
	            // A zero border width counts as the window-screen mode being active, and any other
	            // width as sizable; whichever applies is drawn red.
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
	            
	            // bCLFullSegment picks which of full-segment or one-segment is drawn red.
	            if (bCLFullSegment)
	            {
	                msiFullSegment.ForeColor = Color.Red;
	                msiOneSegment.ForeColor = Color.Black;
	            }
	            else
	            {
	                msiFullSegment.ForeColor = Color.Black;
	                msiOneSegment.ForeColor = Color.Red;
	            }
	        }
        }
        /// <summary>
        /// Displays program-guide or subtitle text in the EPGForm overlay, sized and placed over
        /// this window. Nothing happens unless the form is visible, the main panel allows OSD and
        /// ShowMessage is set. content needs at least three entries, and four when isTranspatent is
        /// on, because those indexes are read without checks.
        /// </summary>
        private void ShowEPG(string[] content)
        {
            if (Visible && InitWindow.MainPanel.ShowOSD && ShowMessage)
            {
                EPGForm.tbOSD.Text = "";
                // Both WPF text blocks use the same font family; their sizes scale with the window
                // height.
                EPGForm.tbOSD_Firstline.FontFamily = new System.Windows.Media.FontFamily("Tahoma");
                EPGForm.tbOSD.FontFamily = new System.Windows.Media.FontFamily("Tahoma");
                if (Height > 0)
                {

                    // Font size is the window height times OSDSize over 200. For example, a
                    // 600-pixel form with OSDSize 10 gives 600*10/200 = 30. A zero height skips
                    // this and keeps the previous size.
                    EPGForm.tbOSD_Firstline.FontSize = Height * InitWindow.MainPanel.OSDSize / 200;
                    EPGForm.tbOSD.FontSize = Height * InitWindow.MainPanel.OSDSize / 200;
                }
                if (Width - BorderWidth * 2 > 0)
                {
                    // Overlay width is the client width inside both borders, converted from pixels
                    // to WPF units by dividing by DPI. For example, a 1280-wide form with 4-pixel
                    // borders at DPI 1.25 gives 1272/1.25 = 1017.6. A non-positive result sets the
                    // width to 0 instead.
                    EPGForm.Width = Convert.ToDouble(Width - BorderWidth * 2) / InitWindow.MainPanel.DPI;
                }
                else
                {
                    EPGForm.Width = 0;
                }
                // isLineFinish hides the separate first-line block. It is set true at the end of
                // every display, so a following call collapses that line unless the flag is
                // cleared in between.
                if (isLineFinish)
                {
                    EPGForm.tbOSD_Firstline.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    EPGForm.tbOSD_Firstline.Visibility = System.Windows.Visibility.Visible;
                }
                // Subtitle mode uses one palette indexed 0 to 7 for both the main text and the
                // first line; any value outside that range falls back to white.
                if (isShowISDBT_Subtitle)
                {
                    switch (ISDBT_Subtitle_Color)
                    {
                        case 0: EPGForm.tbOSD.Foreground = System.Windows.Media.Brushes.Black; break;
                        case 1: EPGForm.tbOSD.Foreground = System.Windows.Media.Brushes.Red; break;
                        case 2: EPGForm.tbOSD.Foreground = System.Windows.Media.Brushes.GreenYellow; break;
                        case 3: EPGForm.tbOSD.Foreground = System.Windows.Media.Brushes.Yellow; break;
                        case 4: EPGForm.tbOSD.Foreground = System.Windows.Media.Brushes.Blue; break;
                        case 5: EPGForm.tbOSD.Foreground = System.Windows.Media.Brushes.Maroon; break;
                        case 6: EPGForm.tbOSD.Foreground = System.Windows.Media.Brushes.Cyan; break;
                        case 7: EPGForm.tbOSD.Foreground = System.Windows.Media.Brushes.White; break;
                        default: EPGForm.tbOSD.Foreground = System.Windows.Media.Brushes.White; break;
                    }

                    switch (Subtitle_FirstLine_Color)
                    {
                        case 0: EPGForm.tbOSD_Firstline.Foreground = System.Windows.Media.Brushes.Black; break;
                        case 1: EPGForm.tbOSD_Firstline.Foreground = System.Windows.Media.Brushes.Red; break;
                        case 2: EPGForm.tbOSD_Firstline.Foreground = System.Windows.Media.Brushes.GreenYellow; break;
                        case 3: EPGForm.tbOSD_Firstline.Foreground = System.Windows.Media.Brushes.Yellow; break;
                        case 4: EPGForm.tbOSD_Firstline.Foreground = System.Windows.Media.Brushes.Blue; break;
                        case 5: EPGForm.tbOSD_Firstline.Foreground = System.Windows.Media.Brushes.Maroon; break;
                        case 6: EPGForm.tbOSD_Firstline.Foreground = System.Windows.Media.Brushes.Cyan; break;
                        case 7: EPGForm.tbOSD_Firstline.Foreground = System.Windows.Media.Brushes.White; break;
                        default: EPGForm.tbOSD_Firstline.Foreground = System.Windows.Media.Brushes.White; break;
                    }
                }
                else
                {
                    // Otherwise the text colour comes from the OSDColor registry value under
                    // InitWindow.RegKey. A missing value reads as 0, which maps to aqua, as does
                    // any number outside 0 to 7. If the key itself is absent, the foreground keeps
                    // its previous brush.
                    RegistryKey reg = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (reg != null)
                    {
                        switch (Convert.ToInt32(reg.GetValue("OSDColor", 0)))
                        {
                            case 0: EPGForm.tbOSD.Foreground = System.Windows.Media.Brushes.Aqua; break;
                            case 1: EPGForm.tbOSD.Foreground = System.Windows.Media.Brushes.Red; break;
                            case 2: EPGForm.tbOSD.Foreground = System.Windows.Media.Brushes.Black; break;
                            case 3: EPGForm.tbOSD.Foreground = System.Windows.Media.Brushes.White; break;
                            case 4: EPGForm.tbOSD.Foreground = System.Windows.Media.Brushes.Yellow; break;
                            case 5: EPGForm.tbOSD.Foreground = System.Windows.Media.Brushes.Green; break;
                            case 6: EPGForm.tbOSD.Foreground = System.Windows.Media.Brushes.Orange; break;
                            case 7: EPGForm.tbOSD.Foreground = System.Windows.Media.Brushes.Pink; break;
                            default: EPGForm.tbOSD.Foreground = System.Windows.Media.Brushes.Aqua; break;
                        }
                    }
                }

                // In transparent mode, guide text gets a second line (content[3]) and a block six
                // font-sizes tall. Subtitles and the non-transparent case use one line at 2.5
                // font-sizes, so a font size of 30 gives 180 or 75 units.
                if (InitWindow.MainPanel.isTranspatent)
                {
                    if (isShowISDBT_Subtitle)
                        EPGForm.Height = EPGForm.tbOSD.FontSize * 2.5;
                    else
                        EPGForm.Height = EPGForm.tbOSD.FontSize * 6;

                    // Entries are joined with two leading spaces and four-space gaps. The
                    // first-line block always shows Subtitle_FirstLine, whatever content holds.
                    EPGForm.tbOSD.Text = "  " + content[0] + "    " + content[1] + "    " + content[2] + Environment.NewLine + "  " + content[3];
                    EPGForm.tbOSD_Firstline.Text = "  " + Subtitle_FirstLine;
                }
                else
                {
                    EPGForm.Height = EPGForm.tbOSD.FontSize * 2.5;
                    EPGForm.tbOSD.Text = "  " + content[0] + "    " + content[1] + "    " + content[2];
                    EPGForm.tbOSD_Firstline.Text = "  " + Subtitle_FirstLine;
                }

                // Left aligns with the inner left border. Top puts the overlay's bottom at the
                // inner bottom edge in subtitle mode, or just above ControlForm otherwise. For
                // example, with Top 100, Height 600, border 4, DPI 1 and a 75-high overlay, the
                // subtitle top is 696 - 75 = 621.
                EPGForm.Left = Convert.ToDouble(Left + BorderWidth) / InitWindow.MainPanel.DPI;
                if (isShowISDBT_Subtitle)
                {
                    EPGForm.Top = Convert.ToDouble(Top + Height - BorderWidth) / InitWindow.MainPanel.DPI - EPGForm.Height;
                }
                else
                {
                    EPGForm.Top = Convert.ToDouble(Top + Height - BorderWidth) / InitWindow.MainPanel.DPI - ControlForm.Height - EPGForm.Height;
                }

                // When EPGmove is set, the overlay is lifted by another ControlForm height and
                // ControlForm itself is pinned to the inner bottom-left corner.
                if (EPGForm.EPGmove)
                {
                    EPGForm.Top = EPGForm.Top - ControlForm.Height;
                    ControlForm.Left = Convert.ToDouble(Left + BorderWidth) / InitWindow.MainPanel.DPI;
                    ControlForm.Top = Convert.ToDouble(Top + Height - BorderWidth) / InitWindow.MainPanel.DPI - ControlForm.Height;
                }
                // Marks the first line as shown and enables the timer that hides the overlay.
                isLineFinish = true;
                tmHideEPG.Enabled = true;
            }
        }
        /// <summary>
        /// Re-attaches callbacks to digitalTV. The EPG callback is registered on every call; the
        /// ISDB-T parser callback only when the registry DigitalType reads exactly "ISDBT_B". A
        /// missing value defaults to "DVBT_8M" and a missing key leaves the type empty, so neither
        /// case registers the parser callback.
        /// </summary>
        public void ReregistryEPGCallback()
        {
            digitalTV.regEPGCallback(pEPG_Callback);//EPG callback
            string DigitalType = string.Empty;
            RegistryKey reg = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (reg != null)
            {
                DigitalType = Convert.ToString(reg.GetValue("DigitalType", "DVBT_8M"));
            }

            if (DigitalType == "ISDBT_B")
            {
                digitalTV.regISDBT_PARSERCallback(ISDBT_PARSER_Callback);
            }
        }
        /// <summary>
        /// Starts the scrolling text bar at the top of the window. The bar takes OSDForm's current
        /// font size and sits at the form's left edge, just inside the top border. It is 1.3
        /// font-sizes tall, e.g. 26 for a size-20 font.
        /// </summary>
        public void StartMarquee()
        {
            ScrollForm.tbScrollText.FontSize = OSDForm.tbOSD.FontSize;
            ScrollForm.Left = Left / InitWindow.MainPanel.DPI;
            ScrollForm.Top = (Top + BorderWidth) / InitWindow.MainPanel.DPI;
            // A left margin equal to the bar's current width puts the text just past the right
            // edge, so it scrolls in from there.
            ScrollForm.tbScrollText.Margin = new System.Windows.Thickness(ScrollForm.ActualWidth, 0, 0, 0);
            ScrollForm.Height = ScrollForm.tbScrollText.FontSize * 1.3;

            // If the bar's bottom would pass Top + Height, its height is cut so that it ends at
            // (Top + Height)/DPI.
            double Scroll_Height = ScrollForm.Height + ScrollForm.Top;
            if ((Scroll_Height - Top - Height) > 0)
            {
                ScrollForm.Height = ((Top + Height) / InitWindow.MainPanel.DPI) - ScrollForm.Top;
            }

                    // Both counters are reset before the timer starts, so each start begins from
                    // zero instead of continuing a previous run.
                    InitWindow.MainPanel.CountNow = 0;
                    TextCount = 0;

                    ScrollForm.ScrollTimer.Start();
        }

        /// <summary>
        /// Halts the scroll timer and parks ScrollForm at -1000,-1000, outside the visible screen,
        /// instead of closing it, so StartMarquee can reuse the same form.
        /// </summary>
        public void StopMarquee()
        {
                    ScrollForm.ScrollTimer.Stop();
                    ScrollForm.Left = -1000;
                    ScrollForm.Top = -1000;
        }
	    /// <summary>
	    /// The four colour-key methods forward to digitalTV only while teletext mode is on and
	    /// isTeletextModeEx is off; otherwise the key press does nothing.
	    /// </summary>
	    public void setRedKey()
        {
            if (isTeletextMode && !isTeletextModeEx)
                digitalTV.selRedKey();
        }

        public void setGreenKey()
        {
            if (isTeletextMode && !isTeletextModeEx)
                digitalTV.selGreenKey();
        }

        public void setYellowKey()
        {
            if (isTeletextMode && !isTeletextModeEx)
                digitalTV.selYellowKey();
        }

        public void setBlueKey()
        {
            if (isTeletextMode && !isTeletextModeEx)
                digitalTV.selBlueKey();
        }
        /// <summary>
        /// Finds the guide event airing now on the current channel and writes its start time,
        /// duration, title and text into EPGProgram[0..3]. The slots are cleared first, so every
        /// early exit leaves them null. Events come from the channel's SortedDictionary in
        /// ascending event-id order, and the first match wins.
        /// </summary>
        public void GetCurrentEPG()
        {
            Array.Clear(EPGProgram, 0, 4);
            // An empty channel list or a negative channel index returns before EPGData is touched.
            if (dInfo.Length <= 0 || ChannelNow < 0)
            {
                return;
            }

            // The channel is looked up by its ServiceID converted to int; a channel with no entry
            // in EPGData leaves all four slots empty.
            int PID = Convert.ToInt32(dInfo[ChannelNow].ServiceID);
            if (!EPGData.ContainsKey(PID))
            {
                return;
            }
            SortedDictionary<int, EPG_DATA>.KeyCollection ev_ids = EPGData[PID].Keys;
            DateTime NowTime = DateTime.Now;
            string Locale = "en-US";
            var provider = new System.Globalization.CultureInfo(Locale);

            // isDEPGOn stays false during the scan and is set true both when an event matches and
            // when the scan ends without one.
            InitWindow.isDEPGOn = false; //reset flag
            try
            {
                foreach (int ev_id in ev_ids)
                {
                    try
                    {

                        // Date and time strings are parsed with en-US rules, then shifted by
                        // InitWindow.TimeZoneOffset read as a TimeSpan, so "02:00:00" adds two
                        // hours. A parse error on one event is logged and the loop moves on to the
                        // next event.
                        DateTime dt = Convert.ToDateTime(EPGData[PID][ev_id].LocalDate + " " + EPGData[PID][ev_id].LocalTime, provider);
                        dt = dt.Add(TimeSpan.Parse(InitWindow.TimeZoneOffset));

                        // An event matches when its shifted start is today, starts less than 30
                        // seconds after now, and ends more than 30 seconds after now. At 20:00:00,
                        // a 19:30 event lasting 1:00:00 ends at 20:30 and matches. One starting
                        // 20:00:20 also matches, while one ending 20:00:25 does not.
                        if (dt.Date.Subtract(DateTime.Today).Days == 0 &&
                            dt.Subtract(NowTime) < TimeSpan.Parse("0:0:30") &&
                            dt.Add(TimeSpan.Parse(EPGData[PID][ev_id].DurTime)) > NowTime.AddSeconds(30)
                            )
                        {

                            // The start time is stored with DateTime.ToString, so its format
                            // follows the current culture rather than en-US.
                            EPGProgram[0] = dt.ToString();
                            EPGProgram[1] = EPGData[PID][ev_id].DurTime;
                            EPGProgram[2] = EPGData[PID][ev_id].EventTitle;
                            EPGProgram[3] = EPGData[PID][ev_id].EventText;
                            InitWindow.isDEPGOn = true;
                            return;
                            
                        }
                        
                    }
                    catch (Exception e)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("DTV GetCurrentEPG error:" + e.Message);
                    }
                }
            }
            catch
            {
            }

            // Reached when no event matched; the four slots stay null while the flag still ends
            // true.
            InitWindow.isDEPGOn = true;
            return;
        }
        /// <summary>
        /// Fills MarqueeText according to the main panel's MarqueeType. Type 0 treats content as
        /// the single line to scroll, and type 1 treats it as a file path and loads one entry per
        /// line. Type 2 empties the list, while 3 and any other value leave it untouched.
        /// </summary>
        public void SetMarqueeText(string content)
        {
            switch (InitWindow.MainPanel.MarqueeType)
            {
                case 0:
                    MarqueeText.Clear();
                    MarqueeText.Add(content);
                    TextCount = 0;
                    break;
                case 1:
                    // A missing file leaves the previous list in place, while an existing empty
                    // file leaves it empty. Unlike types 0 and 2, this branch does not reset
                    // TextCount.
                    if (File.Exists(content))
                    {
                        MarqueeText.Clear();
                        // Encoding.Default reads the file with the system's default code page on
                        // .NET Framework; the reader is disposed when the loop finishes or throws.
                        using (StreamReader MarqueeReader = new StreamReader(content, Encoding.Default))
                        {
                            while(!MarqueeReader.EndOfStream)
                            {
                                MarqueeText.Add(MarqueeReader.ReadLine());
                            }
                        }
                    }
                    break;
                case 2:
                    MarqueeText.Clear();
                    TextCount = 0;
                    break;
                case 3:
                    break;
                default:
                    break;
            }
        }
    }
}
