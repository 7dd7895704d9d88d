/*
 * Switches the analog TV window between its operating modes and toggles its overlay features,
 * keeping the WPF control bar, the WinForms menu items, the status label and the top panel's
 * context menu in step with the chosen mode. For Live, Capture, ChannelPreview, TimeShifting and
 * Stream, the code first sets the mode flags (isLiveMode, isCaptureMode, isTSMode,
 * isChannelPreviewMode) so that at most one is true. It then swaps each ControlForm button image
 * between its normal, "_D" and "_ON" files under UIFolder and enables or disables the matching msi
 * menu item. Teletext and CloseCaption flip their own flags, swap one image and show an on-screen
 * message, while EPG and Denoise only change a flag. Image loading sits inside try blocks that log
 * and swallow any exception, so the status text and context menu are still updated after a failed
 * load.
 */
using Microsoft.Win32;
using static VelneBex.PanelForm;
using System;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;


namespace VelneBex
{
	public partial class ATVForm : Form
	{
		/// <summary>
		/// Every handled case ends in its own return, and the cases do not share code. Each mode
		/// case writes out its full set of button states rather than undoing the previous mode, so
		/// callers can move from any mode to any other.
		/// </summary>
		public void UpdateATVStatus(ATVForm.eATVStatus StatusMode)
		{
			// There is no default branch, so any eATVStatus value not listed below leaves every
			// flag and control as it was.
			switch (StatusMode)
			{
			case ATVForm.eATVStatus.Live:
				this.isLiveMode = true;
				this.isCaptureMode = false;
				this.isTSMode = false;
				this.isChannelPreviewMode = false;
                // Only the Live case resets streammode to None. Capture, TimeShifting and Stream
                // leave it unchanged, so code that leaves stream mode depends on passing through
                // Live.
                this.streammode = PanelForm.StreamMode.None;
				// This call sits outside the try block, so it still runs when a button image fails
				// to load.
				InitWindow.StartForm.EnableAnalogItem();
				try
				{
					// The path is built by appending "Buttons" directly to UIFolder. The Uri must
					// be absolute, so a relative UIFolder throws here, and every later button
					// update in this block is skipped because control jumps to the catch.
					System.Uri uri = new System.Uri(string.Concat(new string[] {
						InitWindow.UIFolder,
						"Buttons",
						System.IO.Path.DirectorySeparatorChar.ToString(),
						"Audio.png"
					}), System.UriKind.Absolute);
					System.Windows.Media.ImageSource source = new BitmapImage(uri);
					InitWindow.StartForm.wpfAudio.imBack.Source = source;
					InitWindow.StartForm.wpfAudio.IsEnabled = true;
					// Live re-enables time shifting in two places, the WPF image button and the
					// WinForms menu item. Both must be switched, because TimeShifting, Capture and
					// Stream each disable only the ones they touch.
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imTimeShifting.Source = source;
					this.ControlForm.imTimeShifting.IsEnabled = true;
					this.msiTimeShifting.Enabled = true;
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\Capture.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imCapture.Source = source;
					this.ControlForm.imCapture.IsEnabled = true;
                    // The tooltip is reset here because the Capture case changes it to "Stop
                    // Capture". Without this line, the old tooltip would stay after returning to
                    // Live.
                    this.ControlForm.imCapture.ToolTip = TalviVelUtility.Utility.GetLanuageString("Capture", "Capture");
					this.msiCapture.Enabled = true;
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imChannelPreview.Source = source;
					this.ControlForm.imChannelPreview.IsEnabled = true;
					this.msiChannelPreview.Enabled = true;
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\Denoise.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imDenoise.Source = source;
					this.ControlForm.imDenoise.IsEnabled = true;
					this.msiDenoise.Enabled = true;
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\SAP.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imSap.Source = source;
					this.ControlForm.imSap.IsEnabled = true;
					this.msiSap.Enabled = true;
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\Snapshot.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imSnapshot.Source = source;
					this.ControlForm.imSnapshot.IsEnabled = true;
					this.msiSnapshot.Enabled = true;
					// A VideoStandard of 1 or 2 selects the closed-caption button, and any other
					// value selects teletext. The visibility swap between the two happens only for
					// antenna or cable input. For other inputs, both buttons keep whatever
					// visibility they already had.
					if (InitWindow.MainPanel.VideoStandard == 1 || InitWindow.MainPanel.VideoStandard == 2)
					{
						uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\CloseCaption.png", System.UriKind.Absolute);
						source = new BitmapImage(uri);
						this.ControlForm.imCloseCaption.Source = source;
						this.ControlForm.imCloseCaption.IsEnabled = true;
						this.msiCloseCaption.Enabled = true;
						if (this.isAntennaMode || this.isCableMode)
						{
							this.ControlForm.imCloseCaption.Visibility = System.Windows.Visibility.Visible;
							this.msiCloseCaption.Visible = true;
							this.ControlForm.imTeletext.Visibility = System.Windows.Visibility.Collapsed;
							this.msiTeletext.Visible = false;
						}
					}
					else
					{
						uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\Teletext.png", System.UriKind.Absolute);
						source = new BitmapImage(uri);
						this.ControlForm.imTeletext.Source = source;
						this.ControlForm.imTeletext.IsEnabled = true;
						this.msiTeletext.Enabled = true;
						if (this.isAntennaMode || this.isCableMode)
						{
							this.ControlForm.imCloseCaption.Visibility = System.Windows.Visibility.Collapsed;
							this.msiCloseCaption.Visible = false;
							this.ControlForm.imTeletext.Visibility = System.Windows.Visibility.Visible;
							this.msiTeletext.Visible = true;
						}
					}
					// Channel up and down, ratio and recall have no menu item here, so only the
					// WPF button is re-enabled.
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imChannelUp.Source = source;
					this.ControlForm.imChannelUp.IsEnabled = true;
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imChannelDown.Source = source;
					this.ControlForm.imChannelDown.IsEnabled = true;
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\Ratio.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imRatio.Source = source;
					this.ControlForm.imRatio.IsEnabled = true;
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\Recall.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imRecall.Source = source;
					this.ControlForm.imRecall.IsEnabled = true;
				}
				catch (System.Exception ex)
				{
					// The error is logged and the method carries on to update the status. Buttons
					// after the failing one keep the images and enabled states of the previous
					// mode.
					InitWindow.MainPanel.WriteErrorMessage("UpdateATVStatus Live error: " + ex.Message);
				}
				// The status combines the source name with the localized word. For example, with
				// SourceString "Cable" and the lookup returning its default, it becomes "Cable -
				// Live".
				this.StatusMessage = this.SourceString + " - " + TalviVelUtility.Utility.GetLanuageString("Live", "Live");
                InitWindow.StartForm.lbStatus.Content = this.StatusMessage;
				// The context menu is replaced only when the bar is shown. With isHideBar true,
				// the previous mode's menu remains attached to TopPanel.
				if (!InitWindow.MainPanel.isHideBar)
				{
                    this.TopPanel.ContextMenuStrip = this.cmsMain;
				}
				return;
			// Capture clears the other mode flags but does not touch streammode, the StartForm
			// analog items or the audio button.
			case ATVForm.eATVStatus.Capture:
				this.isLiveMode = false;
				this.isCaptureMode = true;
				this.isTSMode = false;
				this.isChannelPreviewMode = false;
				try
				{
					// Time shifting, channel preview, denoise, SAP, snapshot, caption or teletext,
					// channel up and down and recall are all disabled during capture.
					System.Uri uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting_D.png", System.UriKind.Absolute);
					System.Windows.Media.ImageSource source = new BitmapImage(uri);
					this.ControlForm.imTimeShifting.Source = source;
					this.ControlForm.imTimeShifting.IsEnabled = false;
					this.msiTimeShifting.Enabled = false;
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview_D.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imChannelPreview.Source = source;
					this.ControlForm.imChannelPreview.IsEnabled = false;
					this.msiChannelPreview.Enabled = false;
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\Denoise_D.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imDenoise.Source = source;
					this.ControlForm.imDenoise.IsEnabled = false;
					this.msiDenoise.Enabled = false;
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\SAP_D.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imSap.Source = source;
					this.ControlForm.imSap.IsEnabled = false;
					this.msiSap.Enabled = false;
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\Snapshot_D.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imSnapshot.Source = source;
					this.ControlForm.imSnapshot.IsEnabled = false;
					this.msiSnapshot.Enabled = false;
					if (InitWindow.MainPanel.VideoStandard == 1 || InitWindow.MainPanel.VideoStandard == 2)
					{
						uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\CloseCaption_D.png", System.UriKind.Absolute);
						source = new BitmapImage(uri);
						this.ControlForm.imCloseCaption.Source = source;
						this.ControlForm.imCloseCaption.IsEnabled = false;
						this.msiCloseCaption.Enabled = false;
						if (this.isAntennaMode || this.isCableMode)
						{
							this.ControlForm.imCloseCaption.Visibility = System.Windows.Visibility.Visible;
							this.msiCloseCaption.Visible = true;
							this.ControlForm.imTeletext.Visibility = System.Windows.Visibility.Collapsed;
							this.msiTeletext.Visible = false;
						}
					}
					else
					{
						uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\Teletext_D.png", System.UriKind.Absolute);
						source = new BitmapImage(uri);
						this.ControlForm.imTeletext.Source = source;
						this.ControlForm.imTeletext.IsEnabled = false;
						this.msiTeletext.Enabled = false;
						if (this.isAntennaMode || this.isCableMode)
						{
							this.ControlForm.imCloseCaption.Visibility = System.Windows.Visibility.Collapsed;
							this.msiCloseCaption.Visible = false;
							this.ControlForm.imTeletext.Visibility = System.Windows.Visibility.Visible;
							this.msiTeletext.Visible = true;
						}
					}
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp_D.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imChannelUp.Source = source;
					this.ControlForm.imChannelUp.IsEnabled = false;
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown_D.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imChannelDown.Source = source;
					this.ControlForm.imChannelDown.IsEnabled = false;
					// The capture button itself stays enabled and gets the "_ON" image and a "Stop
					// Capture" tooltip, so the same button ends the capture. Its menu item is not
					// changed.
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\Capture_ON.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imCapture.Source = source;
					this.ControlForm.imCapture.ToolTip = TalviVelUtility.Utility.GetLanuageString("StopCapture", "Stop Capture");
					// The ratio button gets its normal image back, but its IsEnabled is not set,
					// so it keeps the value it had before this call.
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\Ratio.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imRatio.Source = source;
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\Recall_D.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imRecall.Source = source;
					this.ControlForm.imRecall.IsEnabled = false;
				}
				catch (System.Exception ex)
				{
					InitWindow.MainPanel.WriteErrorMessage("UpdateATVStatus Capture error: " + ex.Message);
				}
				// Unlike Live, this status carries no source prefix; it is just the localized
				// "Capture".
				this.StatusMessage = TalviVelUtility.Utility.GetLanuageString("Capture", "Capture");
                InitWindow.StartForm.lbStatus.Content = this.StatusMessage;
				if (!InitWindow.MainPanel.isHideBar)
				{
                    // cmsStopCapture replaces the main menu so the right-click menu offers
                    // stopping capture, again only when the bar is visible.
                    this.TopPanel.ContextMenuStrip = this.cmsStopCapture;
				}
				return;
			// Channel preview changes only the flags, the context menu and the status. No button
			// images or enabled states are touched, so the buttons keep the previous mode's look.
			case ATVForm.eATVStatus.ChannelPreview:
				this.isLiveMode = false;
				this.isCaptureMode = false;
				this.isTSMode = false;
				this.isChannelPreviewMode = true;
				// Here the menu is assigned before the status text, the reverse of the other
				// modes. Nothing between the two steps depends on that order.
				if (!InitWindow.MainPanel.isHideBar)
				{
					this.TopPanel.ContextMenuStrip = this.cmsStopChannelPreview;
				}
                this.StatusMessage = TalviVelUtility.Utility.GetLanuageString("ChannelPreview", "Channel Preview");
                InitWindow.StartForm.lbStatus.Content = this.StatusMessage;
				return;
			// Time shifting clears the other flags and, like Capture, leaves streammode unchanged.
			case ATVForm.eATVStatus.TimeShifting:
				this.isLiveMode = false;
				this.isCaptureMode = false;
				this.isTSMode = true;
				this.isChannelPreviewMode = false;
				// This is called before the try block, so it runs even if an image fails to load
				// below.
				InitWindow.StartForm.DisableAnalogTSItem();
				try
				{
					// The audio button is disabled during time shifting. Live is the only case
					// here that enables it again.
					System.Uri uri = new System.Uri(string.Concat(new string[] {
						InitWindow.UIFolder,
						"Buttons",
						System.IO.Path.DirectorySeparatorChar.ToString(),
						"Audio_D.png"
					}), System.UriKind.Absolute);
					System.Windows.Media.ImageSource source = new BitmapImage(uri);
					InitWindow.StartForm.wpfAudio.imBack.Source = source;
					InitWindow.StartForm.wpfAudio.IsEnabled = false;
					// Capture is disabled on both the WPF button and its menu item. In Stream, by
					// contrast, only the WPF button is changed.
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\Capture_D.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imCapture.Source = source;
					this.ControlForm.imCapture.IsEnabled = false;
					this.msiCapture.Enabled = false;
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview_D.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imChannelPreview.Source = source;
					this.ControlForm.imChannelPreview.IsEnabled = false;
					this.msiChannelPreview.Enabled = false;
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\Denoise_D.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imDenoise.Source = source;
					this.ControlForm.imDenoise.IsEnabled = false;
					this.msiDenoise.Enabled = false;
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\SAP_D.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imSap.Source = source;
					this.ControlForm.imSap.IsEnabled = false;
					this.msiSap.Enabled = false;
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\Snapshot_D.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imSnapshot.Source = source;
					this.ControlForm.imSnapshot.IsEnabled = false;
					this.msiSnapshot.Enabled = false;
					// In this mode the caption or teletext button gets its "_D" image but is left
					// enabled along with its menu item. The visibility swap also runs without the
					// antenna/cable check used in the other modes.
					if (InitWindow.MainPanel.VideoStandard == 1 || InitWindow.MainPanel.VideoStandard == 2)
					{
						uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\CloseCaption_D.png", System.UriKind.Absolute);
						source = new BitmapImage(uri);
						this.ControlForm.imCloseCaption.Source = source;
						this.ControlForm.imCloseCaption.IsEnabled = true;
						this.msiCloseCaption.Enabled = true;
						this.ControlForm.imCloseCaption.Visibility = System.Windows.Visibility.Visible;
						this.msiCloseCaption.Visible = true;
						this.ControlForm.imTeletext.Visibility = System.Windows.Visibility.Collapsed;
						this.msiTeletext.Visible = false;
					}
					else
					{
						uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\Teletext_D.png", System.UriKind.Absolute);
						source = new BitmapImage(uri);
						this.ControlForm.imTeletext.Source = source;
						this.ControlForm.imTeletext.IsEnabled = true;
						this.msiTeletext.Enabled = true;
						this.ControlForm.imCloseCaption.Visibility = System.Windows.Visibility.Collapsed;
						this.msiCloseCaption.Visible = false;
						this.ControlForm.imTeletext.Visibility = System.Windows.Visibility.Visible;
						this.msiTeletext.Visible = true;
					}
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp_D.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imChannelUp.Source = source;
					this.ControlForm.imChannelUp.IsEnabled = false;
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown_D.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imChannelDown.Source = source;
					this.ControlForm.imChannelDown.IsEnabled = false;
					// The time-shifting button is given its "_on" image and its enabled state is
					// not changed. If it was enabled on entry, as Live leaves it, the same button
					// can end time shifting.
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting_on.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imTimeShifting.Source = source;
					// Ratio shows its "_D" image, but IsEnabled is not set, so it stays clickable
					// if it was enabled before.
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\Ratio_D.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imRatio.Source = source;
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\Recall_D.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imRecall.Source = source;
					this.ControlForm.imRecall.IsEnabled = false;
				}
				catch (System.Exception ex)
				{
					InitWindow.MainPanel.WriteErrorMessage("UpdateATVStatus TS error: " + ex.Message);
				}
                // The status key is "Timeshifting" with a lowercase s, and it falls back to "Time
                // shifting" when no translation is found.
                this.StatusMessage = TalviVelUtility.Utility.GetLanuageString("Timeshifting", "Time shifting");
				InitWindow.StartForm.lbStatus.Content = this.StatusMessage;
				if (!InitWindow.MainPanel.isHideBar)
				{
                    this.TopPanel.ContextMenuStrip = this.cmsTimeShifting;
				}
				return;
			// Teletext toggles rather than sets. Each call flips isTeletextMode, so two calls
			// return to the starting state. The flag changes before the try block, so it flips
			// even if the images fail to load.
			case ATVForm.eATVStatus.Teletext:
				this.isTeletextMode = !this.isTeletextMode;
				if (this.isTeletextMode)
				{
					try
					{
						System.Uri uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\Teletext_ON.png", System.UriKind.Absolute);
						System.Windows.Media.ImageSource source = new BitmapImage(uri);
						this.ControlForm.imTeletext.Source = source;
						// The menu item takes a System.Drawing image loaded straight from disk.
						// Image.FromFile throws if the file is missing or is not a valid image,
						// and the catch below handles that.
						this.msiTeletext.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\Teletext_ON.png");
						// OEM builds skip the panel swap. Otherwise the teletext function panel
						// replaces the normal and time-shift panels, and Hidden keeps their layout
						// space reserved.
						if(!InitWindow.MainPanel.isOEM)
						{
						    this.ControlForm.dpFunction.Visibility = System.Windows.Visibility.Hidden;
						    this.ControlForm.dpTSFunction.Visibility = System.Windows.Visibility.Hidden;
						    this.ControlForm.dpTTFunction.Visibility = System.Windows.Visibility.Visible;
						}
					}
					catch (System.Exception ex)
					{
						InitWindow.MainPanel.WriteErrorMessage("UpdateATVStatus Teletext error: " + ex.Message);
					}
					// The on-screen message is shown after the try block, so it appears even when
					// the image swap failed.
					this.ShowOSD( TalviVelUtility.Utility.GetLanuageString("TeletextOn", "Teletext On"));
					return;
				}
				// Turning teletext off restores the normal image and brings back the standard
				// function panel, with the time-shift and teletext panels hidden.
				try
				{
					System.Uri uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\Teletext.png", System.UriKind.Absolute);
					System.Windows.Media.ImageSource source = new BitmapImage(uri);
					this.ControlForm.imTeletext.Source = source;
					this.msiTeletext.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\Teletext.png");
					if(!InitWindow.MainPanel.isOEM)
					{
					    this.ControlForm.dpFunction.Visibility = System.Windows.Visibility.Visible;
					    this.ControlForm.dpTSFunction.Visibility = System.Windows.Visibility.Hidden;
					    this.ControlForm.dpTTFunction.Visibility = System.Windows.Visibility.Hidden;
					}
				}
				catch (System.Exception ex)
				{
					InitWindow.MainPanel.WriteErrorMessage("UpdateATVStatus Teletext error: " + ex.Message);
				}
				// As in the on branch, the message is shown whether or not the image swap
				// succeeded.
				this.ShowOSD( TalviVelUtility.Utility.GetLanuageString("TeletextOff", "Teletext Off"));
				return;
			// Closed caption toggles the same way as teletext. The flag flips first, and only the
			// button image and menu image change, with no panel visibility swap.
			case ATVForm.eATVStatus.CloseCaption:
				this.isCloseCaptionMode = !this.isCloseCaptionMode;
				if (this.isCloseCaptionMode)
				{
					try
					{
						System.Uri uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\CloseCaption_On.png", System.UriKind.Absolute);
						System.Windows.Media.ImageSource source = new BitmapImage(uri);
						this.ControlForm.imCloseCaption.Source = source;
						// Image.FromFile on the "_On" file throws if it cannot be read. The catch
						// logs it, and the OSD still reports the new state.
						this.msiCloseCaption.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\CloseCaption_On.png");
					}
					catch (System.Exception ex)
					{
						InitWindow.MainPanel.WriteErrorMessage("UpdateATVStatus CC error: " + ex.Message);
					}

					this.ShowOSD(TalviVelUtility.Utility.GetLanuageString("CloseCaptionOn","CloseCaption On"));
					return;
				}
				try
				{
					// Turning captions off restores the normal image on both the WPF button and
					// the menu item.
					System.Uri uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\CloseCaption.png", System.UriKind.Absolute);
					System.Windows.Media.ImageSource source = new BitmapImage(uri);
					this.ControlForm.imCloseCaption.Source = source;
					this.msiCloseCaption.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\CloseCaption.png");
				}
				catch (System.Exception ex)
				{
					InitWindow.MainPanel.WriteErrorMessage("UpdateATVStatus CC error: " + ex.Message);
				}
				this.ShowOSD(TalviVelUtility.Utility.GetLanuageString("CloseCaptionOff", "CloseCaption Off"));
				return;
			// EPG only flips its flag. No control, status text or OSD is changed here.
			case ATVForm.eATVStatus.EPG:
				this.isEPGMode = !this.isEPGMode;
				return;
			// Denoise sets the flag to true instead of toggling it, so repeated calls always
			// report "De-Noise On". No case here sets it back to false, and no image is changed.
			case ATVForm.eATVStatus.Denoise:
				this.isDenoiseMode = true;
				this.ShowOSD( TalviVelUtility.Utility.GetLanuageString("DeNoiseOn", "De-Noise On"));
				return;
			// Stream clears all four mode flags, so no mode reads as active while streaming.
			case ATVForm.eATVStatus.Stream:
				this.isLiveMode = false;
				this.isCaptureMode = false;
				this.isTSMode = false;
				this.isChannelPreviewMode = false;
				try
				{
					// Time shifting, channel preview, denoise and SAP are disabled on both the
					// button and the menu item. Snapshot, channel up and down, recall and the
					// audio button are left as they were.
					System.Uri uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting_D.png", System.UriKind.Absolute);
					System.Windows.Media.ImageSource source = new BitmapImage(uri);
					this.ControlForm.imTimeShifting.Source = source;
					this.ControlForm.imTimeShifting.IsEnabled = false;
					this.msiTimeShifting.Enabled = false;
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview_D.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imChannelPreview.Source = source;
					this.ControlForm.imChannelPreview.IsEnabled = false;
					this.msiChannelPreview.Enabled = false;
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\Denoise_D.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imDenoise.Source = source;
					this.ControlForm.imDenoise.IsEnabled = false;
					this.msiDenoise.Enabled = false;
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\SAP_D.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imSap.Source = source;
					this.ControlForm.imSap.IsEnabled = false;
					this.msiSap.Enabled = false;

					// This uses the same VideoStandard rule as Live and Capture. Caption or
					// teletext is disabled, and its visibility is swapped only for antenna or
					// cable input.
					if (InitWindow.MainPanel.VideoStandard == 1 || InitWindow.MainPanel.VideoStandard == 2)
					{
						uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\CloseCaption_D.png", System.UriKind.Absolute);
						source = new BitmapImage(uri);
						this.ControlForm.imCloseCaption.Source = source;
						this.ControlForm.imCloseCaption.IsEnabled = false;
						this.msiCloseCaption.Enabled = false;
						if (this.isAntennaMode || this.isCableMode)
						{
							this.ControlForm.imCloseCaption.Visibility = System.Windows.Visibility.Visible;
							this.msiCloseCaption.Visible = true;
							this.ControlForm.imTeletext.Visibility = System.Windows.Visibility.Collapsed;
							this.msiTeletext.Visible = false;
						}
					}
					else
					{
						uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\Teletext_D.png", System.UriKind.Absolute);
						source = new BitmapImage(uri);
						this.ControlForm.imTeletext.Source = source;
						this.ControlForm.imTeletext.IsEnabled = false;
						this.msiTeletext.Enabled = false;
						if (this.isAntennaMode || this.isCableMode)
						{
							this.ControlForm.imCloseCaption.Visibility = System.Windows.Visibility.Collapsed;
							this.msiCloseCaption.Visible = false;
							this.ControlForm.imTeletext.Visibility = System.Windows.Visibility.Visible;
							this.msiTeletext.Visible = true;
						}
					}
					// Capture is disabled only on the WPF button, and msiCapture keeps its
					// previous enabled state.
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\Capture_D.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imCapture.Source = source;
					this.ControlForm.imCapture.IsEnabled = false;
					// Ratio gets its normal image, with its enabled state left unchanged.
					uri = new System.Uri(InitWindow.UIFolder + "\\TVR\\Ratio.png", System.UriKind.Absolute);
					source = new BitmapImage(uri);
					this.ControlForm.imRatio.Source = source;
				}
				catch (System.Exception ex)
				{
					InitWindow.MainPanel.WriteErrorMessage("UpdateATVStatus Stream error: " + ex.Message);
				}
                // The status reads only the localized "Stream Mode", with no source prefix.
                this.StatusMessage = TalviVelUtility.Utility.GetLanuageString("StreamMode", "Stream Mode");
                InitWindow.StartForm.lbStatus.Content = this.StatusMessage;
                // Unlike the other modes, this assignment ignores isHideBar, so the stop-stream
                // menu is attached even when the bar is hidden.
                this.TopPanel.ContextMenuStrip = this.cmsStopStream;
				return;
			}
		}
	}
}
