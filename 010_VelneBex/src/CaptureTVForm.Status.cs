/*
 * Switches the capture window between recording states and input sources, keeping its mode flags,
 * control bar images, menu items, status label and registry values in step. UpdateCaptureTVStatus
 * sets the Live, Capture and TimeShifting flags and swaps button images between their normal, _D
 * and _ON/_on variants. SetDenoise calls it once the device accepts a new denoise setting.
 * UpdateSourceStatus clears channel and source-size state, builds a source label with an optional
 * port suffix, retitles the window and restores the stored video position for the device and
 * capture index. ShowOSD lays out an overlay relative to this form, and SetTopMost and
 * SetFullScreen change window placement and update the matching menu items.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using System.IO;
using Microsoft.Win32;
using KW.TVSDK;
using VelneBex.CaptureTV;
using KW.TVSDK.AnalogTV;




namespace VelneBex
{
	public partial class CaptureTVForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Live, Capture and TimeShifting each set exactly one of isLiveMode, isCaptureMode and
		/// isTSMode and clear isChannelPreviewMode. Denoise only sets isDenoiseMode and shows the
		/// OSD, leaving the other flags and buttons alone. Snapshot changes nothing.
		/// </summary>
		public void UpdateCaptureTVStatus(eCaptureTVStatus StatusMode)
		{
			switch(StatusMode)
			{
				case eCaptureTVStatus.Live:
					this.isLiveMode = true;
					this.isCaptureMode = false;
					this.isTSMode = false;
					this.isChannelPreviewMode = false;
					InitWindow.StartForm.EnableCaptureItem();

					// Any exception from building a URI or loading an image is logged, and the
					// status label and context menu below are still updated. The block stops at
					// the first failure, so buttons later in the list keep their previous image
					// and enabled state.
					try
					{
						// UriKind.Absolute requires InitWindow.UIFolder plus the relative part to
						// form an absolute path; otherwise the Uri constructor throws and the
						// catch below logs it.
						Uri ri = new Uri(InitWindow.UIFolder + "Buttons\\Audio.png", UriKind.Absolute);
						System.Windows.Media.ImageSource imsr = new System.Windows.Media.Imaging.BitmapImage(ri);
						InitWindow.StartForm.wpfAudio.imBack.Source = imsr;
						InitWindow.StartForm.wpfAudio.IsEnabled = true;

						ri = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting.png", UriKind.Absolute);
						imsr = new System.Windows.Media.Imaging.BitmapImage(ri);
						ControlForm.imTimeShifting.Source = imsr;
						ControlForm.imTimeShifting.IsEnabled = true;
						this.msiTimeShifting.Enabled = true;

						ri = new Uri(InitWindow.UIFolder + "\\TVR\\Capture.png", UriKind.Absolute);
						imsr = new System.Windows.Media.Imaging.BitmapImage(ri);
						ControlForm.imCapture.Source = imsr;
						ControlForm.imCapture.IsEnabled = true;
						// The tooltip is restored here because the Capture case replaces it with
						// the "Stop Capture" text.
						ControlForm.imCapture.ToolTip = TalviVelUtility.Utility.GetLanuageString("Capture", "Capture");

						this.msiCapture.Enabled = true;

						ri = new Uri(InitWindow.UIFolder + "\\TVR\\Denoise.png", UriKind.Absolute);
						imsr = new System.Windows.Media.Imaging.BitmapImage(ri);
						ControlForm.imDenoise.Source = imsr;
						ControlForm.imDenoise.IsEnabled = true;
						this.msiDenoise.Enabled = true;

						ri = new Uri(InitWindow.UIFolder + "\\TVR\\Snapshot.png", UriKind.Absolute);
						imsr = new System.Windows.Media.Imaging.BitmapImage(ri);
						ControlForm.imSnapshot.Source = imsr;
						ControlForm.imSnapshot.IsEnabled = true;
						this.msiSnapshot.Enabled = true;

						ri = new Uri(InitWindow.UIFolder + "\\TVR\\Ratio.png", UriKind.Absolute);
						imsr = new System.Windows.Media.Imaging.BitmapImage(ri);
						ControlForm.imRatio.Source = imsr;
						ControlForm.imRatio.IsEnabled = true;

						ri = new Uri(InitWindow.UIFolder + "\\Buttons\\schedule.png", UriKind.Absolute);
						imsr = new System.Windows.Media.Imaging.BitmapImage(ri);
						ControlForm.imSchedule.IsEnabled = true;
						ControlForm.imSchedule.Source = imsr;

						ri = new Uri(InitWindow.UIFolder + "\\Buttons\\setup.png", UriKind.Absolute);
						imsr = new System.Windows.Media.Imaging.BitmapImage(ri);
						ControlForm.imSetup.IsEnabled = true;
						ControlForm.imSetup.Source = imsr;

						ri = new Uri(InitWindow.UIFolder + "\\Buttons\\source.png", UriKind.Absolute);
						imsr = new System.Windows.Media.Imaging.BitmapImage(ri);
						ControlForm.imSource.IsEnabled = true;
						ControlForm.imSource.Source = imsr;

						ri = new Uri(InitWindow.UIFolder + "\\Buttons\\playback.png", UriKind.Absolute);
						imsr = new System.Windows.Media.Imaging.BitmapImage(ri);
						ControlForm.imFilelist.IsEnabled = true;
						ControlForm.imFilelist.Source = imsr;

					}
					catch (Exception exp)
					{
						InitWindow.MainPanel.WriteErrorMessage("UpdateCaptureTVStatus Live error: " + exp.Message);
					}
					// SourceString is set by UpdateSourceStatus, so the label names the current
					// input only after that method has run for it.
					StatusMessage = SourceString + " - " + TalviVelUtility.Utility.GetLanuageString("Live", "Live");
					InitWindow.StartForm.lbStatus.Content = StatusMessage;
					// The context menu is attached only while the bar is shown; when it is hidden,
					// TopPanel keeps whatever menu it already had.
					if(!InitWindow.MainPanel.isHideBar)
					{
						TopPanel.ContextMenuStrip = cmsMain;
					}

					break;
				// Every other control is disabled, but imCapture stays enabled with its _ON image
				// and a stop tooltip, so the same button ends the capture. msiCapture and the
				// audio button are not touched here.
				case eCaptureTVStatus.Capture:
					this.isLiveMode = false;
					this.isCaptureMode = true;
					this.isTSMode = false;
					this.isChannelPreviewMode = false;

					try
					{
						Uri ri = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting_D.png", UriKind.Absolute);
						System.Windows.Media.ImageSource imsr = new System.Windows.Media.Imaging.BitmapImage(ri);
						ControlForm.imTimeShifting.Source = imsr;
						ControlForm.imTimeShifting.IsEnabled = false;
						this.msiTimeShifting.Enabled = false;

						ri = new Uri(InitWindow.UIFolder + "\\TVR\\Denoise_D.png", UriKind.Absolute);
						imsr = new System.Windows.Media.Imaging.BitmapImage(ri);
						ControlForm.imDenoise.Source = imsr;
						ControlForm.imDenoise.IsEnabled = false;
						this.msiDenoise.Enabled = false;

						ri = new Uri(InitWindow.UIFolder + "\\TVR\\Snapshot_D.png", UriKind.Absolute);
						imsr = new System.Windows.Media.Imaging.BitmapImage(ri);
						ControlForm.imSnapshot.Source = imsr;
						ControlForm.imSnapshot.IsEnabled = false;
						this.msiSnapshot.Enabled = false;

						ri = new Uri(InitWindow.UIFolder + "\\TVR\\Capture_ON.png", UriKind.Absolute);
						imsr = new System.Windows.Media.Imaging.BitmapImage(ri);
						ControlForm.imCapture.Source = imsr;
						ControlForm.imCapture.ToolTip = TalviVelUtility.Utility.GetLanuageString("StopCapture", "Stop Capture");

						ri = new Uri(InitWindow.UIFolder + "\\TVR\\Ratio_D.png", UriKind.Absolute);
						imsr = new System.Windows.Media.Imaging.BitmapImage(ri);
						ControlForm.imRatio.IsEnabled = false;
						ControlForm.imRatio.Source = imsr;

						ri = new Uri(InitWindow.UIFolder + "\\Buttons\\schedule_d.png", UriKind.Absolute);
						imsr = new System.Windows.Media.Imaging.BitmapImage(ri);
						ControlForm.imSchedule.IsEnabled = false;
						ControlForm.imSchedule.Source = imsr;

						ri = new Uri(InitWindow.UIFolder + "\\Buttons\\setup_d.png", UriKind.Absolute);
						imsr = new System.Windows.Media.Imaging.BitmapImage(ri);
						ControlForm.imSetup.IsEnabled = false;
						ControlForm.imSetup.Source = imsr;

						ri = new Uri(InitWindow.UIFolder + "\\Buttons\\source_d.png", UriKind.Absolute);
						imsr = new System.Windows.Media.Imaging.BitmapImage(ri);
						ControlForm.imSource.IsEnabled = false;
						ControlForm.imSource.Source = imsr;

						ri = new Uri(InitWindow.UIFolder + "\\Buttons\\playback_d.png", UriKind.Absolute);
						imsr = new System.Windows.Media.Imaging.BitmapImage(ri);
						ControlForm.imFilelist.IsEnabled = false;
						ControlForm.imFilelist.Source = imsr;
					}
					catch (Exception exp)
					{
						InitWindow.MainPanel.WriteErrorMessage("UpdateCaptureTVStatus Capture error: " + exp.Message);
					}
					StatusMessage = TalviVelUtility.Utility.GetLanuageString("Capture", "Capture");
					InitWindow.StartForm.lbStatus.Content = StatusMessage;
					// Unlike the Live and TimeShifting cases, this menu is assigned whether or not
					// the bar is hidden.
					TopPanel.ContextMenuStrip = cmsStopCapture;

					break;
				// Mirrors the Capture case: capture, denoise and snapshot are disabled, while the
				// time-shifting button keeps its enabled state and only switches to its _on image.
				case eCaptureTVStatus.TimeShifting:
					this.isLiveMode = false;
					this.isCaptureMode = false;
					this.isTSMode = true;

					this.isChannelPreviewMode = false;
					InitWindow.StartForm.DisableAnalogTSItem();

					try
					{

						Uri ri = new Uri(InitWindow.UIFolder + "Buttons\\Audio_D.png", UriKind.Absolute);
						System.Windows.Media.ImageSource imsr = new System.Windows.Media.Imaging.BitmapImage(ri);
						InitWindow.StartForm.wpfAudio.imBack.Source = imsr;
						InitWindow.StartForm.wpfAudio.IsEnabled = false;

						ri = new Uri(InitWindow.UIFolder + "\\TVR\\Capture_D.png", UriKind.Absolute);
						imsr = new System.Windows.Media.Imaging.BitmapImage(ri);
						ControlForm.imCapture.Source = imsr;
						ControlForm.imCapture.IsEnabled = false;
						this.msiCapture.Enabled = false;

						ri = new Uri(InitWindow.UIFolder + "\\TVR\\Denoise_D.png", UriKind.Absolute);
						imsr = new System.Windows.Media.Imaging.BitmapImage(ri);
						ControlForm.imDenoise.Source = imsr;
						ControlForm.imDenoise.IsEnabled = false;
						this.msiDenoise.Enabled = false;

						ri = new Uri(InitWindow.UIFolder + "\\TVR\\Snapshot_D.png", UriKind.Absolute);
						imsr = new System.Windows.Media.Imaging.BitmapImage(ri);
						ControlForm.imSnapshot.Source = imsr;
						ControlForm.imSnapshot.IsEnabled = false;
						this.msiSnapshot.Enabled = false;


						ri = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting_on.png", UriKind.Absolute);
						imsr = new System.Windows.Media.Imaging.BitmapImage(ri);
						ControlForm.imTimeShifting.Source = imsr;

						// imRatio gets only its _D image here; its IsEnabled value is left as it
						// was.
						ri = new Uri(InitWindow.UIFolder + "\\TVR\\Ratio_D.png", UriKind.Absolute);
						imsr = new System.Windows.Media.Imaging.BitmapImage(ri);
						ControlForm.imRatio.Source = imsr;

						ri = new Uri(InitWindow.UIFolder + "\\Buttons\\schedule_d.png", UriKind.Absolute);
						imsr = new System.Windows.Media.Imaging.BitmapImage(ri);
						ControlForm.imSchedule.IsEnabled = false;
						ControlForm.imSchedule.Source = imsr;

						ri = new Uri(InitWindow.UIFolder + "\\Buttons\\setup_d.png", UriKind.Absolute);
						imsr = new System.Windows.Media.Imaging.BitmapImage(ri);
						ControlForm.imSetup.IsEnabled = false;
						ControlForm.imSetup.Source = imsr;

						ri = new Uri(InitWindow.UIFolder + "\\Buttons\\source_d.png", UriKind.Absolute);
						imsr = new System.Windows.Media.Imaging.BitmapImage(ri);
						ControlForm.imSource.IsEnabled = false;
						ControlForm.imSource.Source = imsr;

						ri = new Uri(InitWindow.UIFolder + "\\Buttons\\playback_d.png", UriKind.Absolute);
						imsr = new System.Windows.Media.Imaging.BitmapImage(ri);
						ControlForm.imFilelist.IsEnabled = false;
						ControlForm.imFilelist.Source = imsr;
					}
					catch (Exception exp)
					{
						InitWindow.MainPanel.WriteErrorMessage("UpdateCaptureTVStatus TS error: " + exp.Message);
					}
					StatusMessage = TalviVelUtility.Utility.GetLanuageString("Timeshifting", "Time shifting");
					InitWindow.StartForm.lbStatus.Content = StatusMessage;
					if(!InitWindow.MainPanel.isHideBar)
					{
						TopPanel.ContextMenuStrip = cmsTimeShifting;
					}

					break;
				// Only the denoise flag changes, so this status can be applied on top of Live
				// without disturbing its buttons.
				case eCaptureTVStatus.Denoise:
					this.isDenoiseMode = true;
					this.ShowOSD(TalviVelUtility.Utility.GetLanuageString("DeNoiseOn", "De-Noise On"));
					break;
				case eCaptureTVStatus.Snapshot:
					break;
			}
		}

		/// <summary>
		/// Each case sets exactly one input flag, hides the time-shift and denoise controls and
		/// marks the source size as unknown. Most cases then persist state through the registry;
		/// the default case does not.
		/// </summary>
		public void UpdateSourceStatus(eSource SourceMode)
		{
			string portid = string.Empty;
			// The port suffix appears only when the device reports more than one analog input.
			// CaptureID is zero-based, so CaptureID 1 gives " #2". DevInformation must hold an
			// entry for DeviceID, or the indexer fails before anything else changes.
			if(InitWindow.MainPanel.DevInformation[this.DeviceID].AnalogInfo.Count > 1)
			{
				portid = " #" + (CaptureID + 1).ToString();
			}

			// The audio source menu is hidden for every input; only the HS600 path under
			// SerialDigital shows it again.
			msiAudioSourceSelect.Visible = false;
			InitWindow.MainPanel.NowSourceMode = SourceMode;
			
			switch(SourceMode)
			{
				case eSource.Composite:
					this.isFMMode = false;
					this.isCompositeMode = true;
					this.isSVideoMode = false;
					this.isYPbPrMode = false;
					this.isSerialDigitalMode = false;
					this.isHDMIMode = false;
					this.isHDCPVideo = false;
					this.msiTimeShifting.Visible = false;
					this.msiDenoise.Visible = false;
					ControlForm.imTimeShifting.Visibility = Visibility.Hidden;
					ControlForm.imDenoise.Visibility = Visibility.Hidden;
					// -1 marks width, height and frame rate as unknown for the newly selected
					// input.
					this.iSourceWidth = -1;
					this.iSourceHeight = -1;
					this.iSourceFrameRate = -1;
					this.ChannelMessage = string.Empty;
                    InitWindow.StartForm.lbChannel.Content = string.Empty;
					this.SourceString = TalviVelUtility.Utility.GetLanuageString("Composite", "Composite") + portid;
					StatusMessage = this.SourceString + " - " + TalviVelUtility.Utility.GetLanuageString("Live", "Live");
					InitWindow.StartForm.lbStatus.Content = StatusMessage;
					// The title keeps everything up to and including its last space and replaces
					// the rest. For example, "Capture 1 Composite" becomes "Capture 1 S-Video". If
					// the title has no space, LastIndexOf returns -1, Substring(0, 0) is empty,
					// and the title becomes the source string alone.
					this.Text = this.Text.Substring(0, this.Text.LastIndexOf(" ") + 1) + this.SourceString;

					// The key is opened writable. If it does not exist or capTV is null, the
					// position restore and every registry write in this case are skipped.
					RegistryKey rk1 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
					if (rk1 != null &&capTV != null)
					{
						// Value names join the DeviceID and CaptureID digits with the input name,
						// so DeviceID 0 and CaptureID 1 read "01CompositeTop". A missing value
						// falls back to 0.
						int t1 = Convert.ToInt32(rk1.GetValue(DeviceID.ToString() + CaptureID.ToString() + "CompositeTop", 0));
						int h1 = Convert.ToInt32(rk1.GetValue(DeviceID.ToString() + CaptureID.ToString() + "CompositeHeight", 0));
						int l1 = Convert.ToInt32(rk1.GetValue(DeviceID.ToString() + CaptureID.ToString() + "CompositeLeft", 0));
						int w1 = Convert.ToInt32(rk1.GetValue(DeviceID.ToString() + CaptureID.ToString() + "CompositeWidth", 0));
						// Arguments are passed in the order they were read: top, height, left,
						// width.
						capTV.adjustVideoPos(t1, h1, l1, w1);
						// Each input case stores its own fixed number under LastSource.
						rk1.SetValue("LastSource", 2);
						// ChannelNow still holds the channel that was active before the switch, so
						// it is saved here before being cleared below. -1 means there is no
						// channel to save.
						if (ChannelNow != -1)
						{
							rk1.SetValue(DeviceID.ToString() + CaptureID.ToString() + "ALastDChannel", ChannelNow);
						}
						// Only when is28480 is set, the stored TVConnected flag (default false) is
						// passed to the device.
						if (InitWindow.MainPanel.is28480)
						{
							bool isConnected = Convert.ToBoolean(rk1.GetValue("TVConnected", false));
							capTV.setDeviceConnectToPC(isConnected);
						}
					}
					// Clearing ChannelNow means a later source switch saves no channel until one
					// is selected again.
					this.ChannelNow = -1;

					break;
				case eSource.S_Video:
					this.isFMMode = false;
					this.isCompositeMode = false;
					this.isSVideoMode = true;
					this.isYPbPrMode = false;
					this.isSerialDigitalMode = false;
					this.isHDMIMode = false;
					this.msiTimeShifting.Visible = false;
					this.msiDenoise.Visible = false;
					this.iSourceWidth = -1;
					this.iSourceHeight = -1;
					this.iSourceFrameRate = -1;
					ControlForm.imTimeShifting.Visibility = Visibility.Hidden;
					ControlForm.imDenoise.Visibility = Visibility.Hidden;
					this.ChannelMessage = string.Empty;
					InitWindow.StartForm.lbChannel.Content = string.Empty;
					this.SourceString = TalviVelUtility.Utility.GetLanuageString("SVideo", "S-Video") + portid;
					StatusMessage = this.SourceString + " - " + TalviVelUtility.Utility.GetLanuageString("Live", "Live");
					InitWindow.StartForm.lbStatus.Content = StatusMessage;
					this.Text = this.Text.Substring(0, this.Text.LastIndexOf(" ") + 1) + this.SourceString;

					RegistryKey rk2 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
					if (rk2 != null &&capTV != null)
					{
						int t1 = Convert.ToInt32(rk2.GetValue(DeviceID.ToString() + CaptureID.ToString() + "SVideoTop", 0));
						int h1 = Convert.ToInt32(rk2.GetValue(DeviceID.ToString() + CaptureID.ToString() + "SVideoHeight", 0));
						int l1 = Convert.ToInt32(rk2.GetValue(DeviceID.ToString() + CaptureID.ToString() + "SVideoLeft", 0));
						int w1 = Convert.ToInt32(rk2.GetValue(DeviceID.ToString() + CaptureID.ToString() + "SVideoWidth", 0));
						capTV.adjustVideoPos(t1, h1, l1, w1);
						rk2.SetValue("LastSource", 3);
						if (ChannelNow != -1)
						{
							rk2.SetValue(DeviceID.ToString() + CaptureID.ToString() + "ALastDChannel", ChannelNow);
						}
						if (InitWindow.MainPanel.is28480)
						{
							bool isConnected = Convert.ToBoolean(rk2.GetValue("TVConnected", false));
							capTV.setDeviceConnectToPC(isConnected);
						}
					}
					this.ChannelNow = -1;
					break;
				// Unlike the other cases, isYPbPrMode and isHDMIMode are not cleared up front; the
				// branch below sets them.
				case eSource.YPBPR:
					this.isFMMode = false;
					this.isCompositeMode = false;
					this.isSVideoMode = false;
					this.isSerialDigitalMode = false;
					this.msiTimeShifting.Visible = false;
					this.msiDenoise.Visible = false;
					this.iSourceWidth = -1;
					this.iSourceHeight = -1;
					this.iSourceFrameRate = -1;
					ControlForm.imTimeShifting.Visibility = Visibility.Hidden;
					ControlForm.imDenoise.Visibility = Visibility.Hidden;
					ChannelMessage = string.Empty;
					InitWindow.StartForm.lbChannel.Content = string.Empty;

					// A card without HDMICaptureCard is always labelled YPbPr. On such a card,
					// capture index 0 is YPbPr and any other index is HDMI. The HDMI branch leaves
					// isHDCPVideo unchanged.
					if(!InitWindow.MainPanel.DeviceIs[this.DeviceID].HDMICaptureCard)
					{
						this.SourceString = TalviVelUtility.Utility.GetLanuageString("YPBPR", "YPbPr") + portid;
						this.isYPbPrMode = true;
						this.isHDMIMode = false;
						this.isHDCPVideo = false;
					}
					else
					{
						if(this.CaptureID == 0)
						{
							this.SourceString = TalviVelUtility.Utility.GetLanuageString("YPBPR", "YPbPr") + portid;
							this.isYPbPrMode = true;
							this.isHDMIMode = false;
							this.isHDCPVideo = false;
						}
						else
						{
							this.SourceString = TalviVelUtility.Utility.GetLanuageString("HDMI", "HDMI") + portid;
							this.isYPbPrMode = false;
							this.isHDMIMode = true;
						}
					}
					StatusMessage = this.SourceString + " - " + TalviVelUtility.Utility.GetLanuageString("Live", "Live");
					InitWindow.StartForm.lbStatus.Content = StatusMessage;
					this.Text = this.Text.Substring(0, this.Text.LastIndexOf(" ") + 1)  + this.SourceString;

					RegistryKey rk3 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
					if (rk3 != null &&capTV != null)
					{
						int t1 = Convert.ToInt32(rk3.GetValue(DeviceID.ToString() + CaptureID.ToString() + "YPbPrTop", 0));
						int h1 = Convert.ToInt32(rk3.GetValue(DeviceID.ToString() + CaptureID.ToString() + "YPbPrHeight", 0));
						int l1 = Convert.ToInt32(rk3.GetValue(DeviceID.ToString() + CaptureID.ToString() + "YPbPrLeft", 0));
						int w1 = Convert.ToInt32(rk3.GetValue(DeviceID.ToString() + CaptureID.ToString() + "YPbPrWidth", 0));
						capTV.adjustVideoPos(t1, h1, l1, w1);
						// LastSource is chosen by CaptureID alone (4 for index 0, otherwise 11),
						// whatever the card type.
						if (CaptureID == 0)
						{
							rk3.SetValue("LastSource", 4);
						}
						else
						{
							rk3.SetValue("LastSource", 11);
						}

						if (ChannelNow != -1)
						{
							rk3.SetValue(DeviceID.ToString() + CaptureID.ToString() + "ALastDChannel", ChannelNow);
						}
						if (InitWindow.MainPanel.is28480)
						{
							bool isConnected = Convert.ToBoolean(rk3.GetValue("TVConnected", false));
							capTV.setDeviceConnectToPC(isConnected);
						}
					}

					this.ChannelNow = -1;

					break;
				// The label depends on device flags checked in order: isUTH5x and isHSUsbmode both
				// give "HDMI", and otherwise "Serial Digital". Only the last branch clears
				// isHDCPVideo.
				case eSource.SerialDigital:
					this.isFMMode = false;
					this.isCompositeMode = false;
					this.isSVideoMode = false;
					this.isYPbPrMode = false;
					this.isSerialDigitalMode = true;
					this.isHDMIMode = false;
					this.msiTimeShifting.Visible = false;
					this.msiDenoise.Visible = false;
					this.iSourceWidth = -1;
					this.iSourceHeight = -1;
					this.iSourceFrameRate = -1;
					ControlForm.imTimeShifting.Visibility = Visibility.Hidden;
					ControlForm.imDenoise.Visibility = Visibility.Hidden;
					ChannelMessage = string.Empty;
					InitWindow.StartForm.lbChannel.Content = string.Empty;

					if (InitWindow.MainPanel.isUTH5x)
					{
						this.SourceString = TalviVelUtility.Utility.GetLanuageString("HDMI", "HDMI") + portid;
						// With isHS600, the audio source menu is shown and the stored AudioSource
						// choice (default true) is applied through setAudioSource. This happens
						// only when the key opens and capTV is set.
						if(InitWindow.MainPanel.isHS600)
						{
							msiAudioSourceSelect.Visible = true;
							RegistryKey rkAudioSource = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
							if (rkAudioSource != null && capTV != null)
							{
								this.isHDMIAudio = Convert.ToBoolean(rkAudioSource.GetValue("AudioSource", true));
								setAudioSource(isHDMIAudio);
							}
						}
					}
					else if (InitWindow.MainPanel.isHSUsbmode)
					{
						this.SourceString = TalviVelUtility.Utility.GetLanuageString("HDMI", "HDMI") + portid;
					}
					else
					{
						this.isHDCPVideo = false;
						this.SourceString = TalviVelUtility.Utility.GetLanuageString("SerialDigital", "Serial Digital") + portid;
					}
					StatusMessage = this.SourceString + " - " + TalviVelUtility.Utility.GetLanuageString("Live", "Live");
					InitWindow.StartForm.lbStatus.Content = StatusMessage;
					this.Text = this.Text.Substring(0, this.Text.LastIndexOf(" ") + 1)  + this.SourceString;

					RegistryKey rk4 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
					if (rk4 != null &&capTV != null)
					{
						// This input reads the YPbPr position values, so it shares its stored
						// position with the YPbPr input of the same device and capture index.
						int t1 = Convert.ToInt32(rk4.GetValue(DeviceID.ToString() + CaptureID.ToString() + "YPbPrTop", 0));
						int h1 = Convert.ToInt32(rk4.GetValue(DeviceID.ToString() + CaptureID.ToString() + "YPbPrHeight", 0));
						int l1 = Convert.ToInt32(rk4.GetValue(DeviceID.ToString() + CaptureID.ToString() + "YPbPrLeft", 0));
						int w1 = Convert.ToInt32(rk4.GetValue(DeviceID.ToString() + CaptureID.ToString() + "YPbPrWidth", 0));
						capTV.adjustVideoPos(t1, h1, l1, w1);
						rk4.SetValue("LastSource", 10);
						if (ChannelNow != -1)
						{
							rk4.SetValue(DeviceID.ToString() + CaptureID.ToString() + "ALastDChannel", ChannelNow);
						}
						if (InitWindow.MainPanel.is28480)
						{
							bool isConnected = Convert.ToBoolean(rk4.GetValue("TVConnected", false));
							capTV.setDeviceConnectToPC(isConnected);
						}
					}
					this.ChannelNow = -1;

					break;
				// Any other source is labelled Antenna. It sets isCompositeMode and shows the
				// capture, time-shift and denoise menu items, while the matching control bar
				// images stay hidden. It does not touch the registry, ChannelNow, isHDMIMode or
				// isHDCPVideo.
				default:
					this.isFMMode = false;
					this.isCompositeMode = true;
					this.isSVideoMode = false;
					this.isYPbPrMode = false;
					this.isSerialDigitalMode = false;
					this.msiCapture.Visible = true;
					this.msiTimeShifting.Visible = true;
					this.msiDenoise.Visible = true;
					this.iSourceWidth = -1;
					this.iSourceHeight = -1;
					this.iSourceFrameRate = -1;
					ControlForm.imTimeShifting.Visibility = Visibility.Hidden;
					ControlForm.imDenoise.Visibility = Visibility.Hidden;
					this.ChannelMessage = string.Empty;
					InitWindow.StartForm.lbChannel.Content = string.Empty;
					this.SourceString = TalviVelUtility.Utility.GetLanuageString("Antenna", "Antenna") + portid;
					StatusMessage = this.SourceString + " - " + TalviVelUtility.Utility.GetLanuageString("Live", "Live");
					InitWindow.StartForm.lbStatus.Content = StatusMessage;
					this.Text = this.Text.Substring(0, this.Text.LastIndexOf(" ") + 1)  + this.SourceString;
					break;
			}
		}

		/// <summary>
		/// Both branches set the form's TopMost, mirror it in IsTopMost, mark the two menu items
		/// red for on and black for off, swap the SizeForm image and store the choice under
		/// DeviceID, CaptureID and "AOnTop". CheckTopMost then runs in either case.
		/// </summary>
		public void SetTopMost(bool isTop)
		{
			if(isTop)
			{
				this.TopMost = true;
				this.IsTopMost = true;
				this.msiTop.ForeColor = System.Drawing.Color.Red;
				this.msiTopmost.ForeColor = System.Drawing.Color.Red;

				Uri ri = new Uri(InitWindow.UIFolder + "\\TVR\\Top.png", UriKind.Absolute);
				System.Windows.Media.ImageSource imsr = new System.Windows.Media.Imaging.BitmapImage(ri);
				SizeForm.imTop.Source = imsr;
                      
				RegistryKey r1 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
				if (r1 != null)
				{
					r1.SetValue(DeviceID.ToString() + CaptureID.ToString() + "AOnTop", true);
                    
				}
                  
			}
			else
			{
				this.TopMost = false;
				this.IsTopMost = false;
				this.msiTop.ForeColor = System.Drawing.Color.Black;
				this.msiTopmost.ForeColor = System.Drawing.Color.Black;

				Uri ri = new Uri(InitWindow.UIFolder + "\\TVR\\Down.png", UriKind.Absolute);
				System.Windows.Media.ImageSource imsr = new System.Windows.Media.Imaging.BitmapImage(ri);
				SizeForm.imTop.Source = imsr;
                      
				RegistryKey r1 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
				if (r1 != null)
				{
					r1.SetValue(DeviceID.ToString() + CaptureID.ToString() + "AOnTop", false);
                    
				}

			}
              
			InitWindow.MainPanel.CheckTopMost();
		}

		/// <summary>
		/// Nothing happens unless the form is visible, the global ShowOSD setting is on and
		/// ShowMessage is set. Sizes and offsets are fractions of the form scaled by
		/// VOLUME_INTERVAL, and positions are divided by DPI.
		/// </summary>
		public void ShowOSD(string text)
		{
			if (this.Visible && InitWindow.MainPanel.ShowOSD&&ShowMessage)
			{
				// The text is cleared before the font size changes, so old text is never laid out
				// at the new size.
				this.OSDForm.tbOSD.Text = string.Empty;
				if (this.Height > 0)
				{
					// Font size scales with form height. For example, Height 480, OSDSize 10 and a
					// VOLUME_INTERVAL of 100 would give 48. A zero height keeps the previous size.
					this.OSDForm.tbOSD.FontSize = this.Height * InitWindow.MainPanel.OSDSize / VOLUME_INTERVAL;
				}

				this.OSDForm.tbOSD.Text = text;
				// With Left 100, BorderWidth 4, Width 640, OSDX 5, VOLUME_INTERVAL 100 and DPI 1,
				// the overlay left edge is 100 + 4 + 32 = 136. Top is computed the same way from
				// OSDY.
				this.OSDForm.Left = (this.Left + this.BorderWidth + this.Width * InitWindow.MainPanel.OSDX / VOLUME_INTERVAL) / InitWindow.MainPanel.DPI;
				this.OSDForm.Top = (this.Top + this.BorderWidth + this.Height * InitWindow.MainPanel.OSDY / VOLUME_INTERVAL) / InitWindow.MainPanel.DPI;

				// The width runs from the overlay's left edge to the form's right edge less the
				// border. A zero or negative result falls back to the full form width.
				double OSDWidth = (this.Width-BorderWidth+this.Left) / InitWindow.MainPanel.DPI -Convert.ToInt32(this.OSDForm.Left);
				if (OSDWidth > 0)
				{
					this.OSDForm.Width = OSDWidth;
				}
				else
				{
					this.OSDForm.Width = this.Width;
				}
				// The height allows 1.3 times the font size. If that would extend below the form's
				// bottom, it is cut back so the overlay ends at the form bottom.
				this.OSDForm.Height = this.OSDForm.tbOSD.FontSize * 1.3;
				double fHeight = this.OSDForm.Height + this.OSDForm.Top;
				if (fHeight - this.Top - this.Height > 0)
				{
					this.OSDForm.Height = (this.Top + this.Height) / InitWindow.MainPanel.DPI - this.OSDForm.Top;
				}
				// The background image is set only if the file exists; otherwise the overlay keeps
				// its previous background.
				if(System.IO.File.Exists(InitWindow.UIFolder + "\\TVR\\ControlBar.png"))
				{
					Uri ri = new Uri(InitWindow.UIFolder + "\\TVR\\ControlBar.png", UriKind.Absolute);
					System.Windows.Media.ImageSource imsr = new System.Windows.Media.Imaging.BitmapImage(ri);
					this.OSDForm.imBack.Source = imsr;
				}
				// OSDtimer is enabled only after the overlay text, size and position are all set.
				OSDtimer.Enabled = true;
			}
		}

		/// <summary>
		/// In gadget mode, the call switches between 240x180 and 360x270 and returns without
		/// changing the window state. Any width other than 240 goes to 240x180.
		/// </summary>
		public void SetFullScreen()
		{
			if(InitWindow.MainPanel.isGadgetMode)
			{

				if(this.Width == 240)
				{
					this.Width = 360;
					this.Height = 270;
				}
				else
				{
					this.Width = 240;
					this.Height = 180;
				}
				return;
			}
			
			// From Normal, the borders are hidden and the window is maximized. Any other state,
			// including Minimized, returns to Normal.
			if (this.WindowState == System.Windows.Forms.FormWindowState.Normal)
			{
				fullRatio = true;
				this.HideBorders();
			 	this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
				this.msiFullScreen.ForeColor = System.Drawing.Color.Black;
				this.msiFullScreen.Text = TalviVelUtility.Utility.GetLanuageString("NormalWindow", "Normal Window");

				this.msiSizableScreen.Visible = false;
				this.msiWindowScreen.Visible = false;

				this.ShowPanel = false;
			}
			else
			{
				fullRatio = false;
				// StartForm's Topmost is cleared before CheckTopMost, so the check starts from a
				// non-topmost start form.
				InitWindow.StartForm.Topmost = false;
				InitWindow.MainPanel.CheckTopMost();//For Top

				this.WindowState = System.Windows.Forms.FormWindowState.Normal;
				this.msiFullScreen.ForeColor = System.Drawing.Color.Black;
				this.msiFullScreen.Text = TalviVelUtility.Utility.GetLanuageString("FullScreen", "Full Screen");

				this.msiSizableScreen.Visible = true;
				this.msiWindowScreen.Visible = true;

				// Borders come back only if the sizable-screen item is marked red, meaning that
				// mode was active.
				if (this.msiSizableScreen.ForeColor ==System.Drawing.Color.Red)
				{
					this.ShowBorders();
				}
			}
		}

		/// <summary>
		/// useDenoise is tri-state: a positive value turns denoise on, a negative value turns it
		/// off, and zero toggles the device's current setting. The current configuration is read
		/// first so its other fields are kept; level and advanced mode always come from this form's
		/// fields.
		/// </summary>
		public bool SetDenoise(int useDenoise)
		{
			TalviVel.GC.AnalogType.DenoiseParam param = new TalviVel.GC.AnalogType.DenoiseParam();
			capTV.getDenoiseConf(param);
			param.denoiseLevel = this.DenoiseLevel;
			param.useAdvDenoise = this.UseAdvDenoise;

			if(useDenoise > 0)
			{
				param.useDenoise = true;

			}
			else if(useDenoise < 0)
			{
				param.useDenoise = false;
			}
			else
				param.useDenoise = !param.useDenoise;
			
			// 0 means the device accepted the setting. On any other result, no flags or buttons
			// change; only the failure OSD is shown, and the method returns false.
			int res = capTV.setDenoiseConf(param);
			if (res == 0)
			{
				if (param.useDenoise)
				{
					this.UpdateCaptureTVStatus(eCaptureTVStatus.Denoise);
					this.ShowOSD(TalviVelUtility.Utility.GetLanuageString("DeNoiseOn", "De-Noise On"));
				}
				else
				{
					// Turning denoise off reapplies the Live state, which re-enables and restores
					// the Live button images. isDenoiseMode is cleared afterwards because the Live
					// case does not touch it.
					this.UpdateCaptureTVStatus(eCaptureTVStatus.Live);
					this.isDenoiseMode = false;
					this.ShowOSD(TalviVelUtility.Utility.GetLanuageString("DeNoiseOff", "De-Noise Off"));
				}
				return true;
			}
			else
			{
				this.ShowOSD(TalviVelUtility.Utility.GetLanuageString("SetDeNoiseFail", "Set De-Noise Fail"));
				return false;
			}
		}
	}
}
