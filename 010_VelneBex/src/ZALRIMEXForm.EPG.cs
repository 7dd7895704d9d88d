#define FORMOPEN
#if (TW != TRUE && NEW_HOME == FALSE)
#define LICENSE
#endif
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Management;
using System.Text;
using System.Windows;
using System.Windows.Forms;
#if FACEBOOK
#endif
using Microsoft.Win32;
using TalviVel.GC.ATSCType;

namespace VelneBex
{
	public partial class ZALRIMEXForm
	{
		public void LoadImage()
		{
			ControlForm.LoadImage();
			SizeForm.LoadImage();
			try
			{
				msiSnapshot.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\Snapshot.png");
				msiChannelPreview.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\ChannelPreview.png");
				msiCapture.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\Capture.png");
				msiTimeShifting.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\TimeShifting.png");
				msiRatio.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\Ratio.png");
				msiTop.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\Top.png");
				msiSize.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\Size.png");
				msiMultiView.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\Multi-view.png");
				msiHidePanel.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\hide-panel.png");
				msiChannelList.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\Channellist.png");
				msiSap.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\SAP.png");
				msiVolumeUp.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\VolumeUp.png");
				msiVolumeDown.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\VolumeDown.png");
				msiMute.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\Audio.png");
				msiEPG.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\epg.png");
				msiChannelRecall.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\channelrecall.png");
				msiExit.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\exit.png");
				msiStopCapture.Image = Image.FromFile(InitWindow.UIFolder + "\\Playback\\Stop.png");
				msiChannelUp.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\ChannelUp.png");
				msiChannelDown.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\ChannelDown.png");
				msiDigitalZoom.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\DigitalZoom.png");
				msiChannelListType.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\ChannelListType.png");
				msiAddtomyfavorite.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\Addtomyfavorite.png");
				msiCloseCaption.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\CloseCaption.png");
				msiGadgetMode.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\Gadget.png");
			}
			catch (Exception e)
			{
				InitWindow.MainPanel.WriteErrorMessage("ATSC LoadImage error: " + e.Message);
			}

			if (InitWindow.MainPanel.isOEM)
			{
				//ContextMenuStrip
				msiSnapshot.BackColor = InitWindow.MainPanel.PopupMenuBackColor;
				msiChannelPreview.BackColor = msiSnapshot.BackColor;
				msiCapture.BackColor = msiSnapshot.BackColor;
				msiMVCapture.BackColor = msiSnapshot.BackColor;
				msiTimeShifting.BackColor = msiSnapshot.BackColor;
				msiRatio.BackColor = msiSnapshot.BackColor;
				msiTop.BackColor = msiSnapshot.BackColor;
				msiSize.BackColor = msiSnapshot.BackColor;
				msiMultiView.BackColor = msiSnapshot.BackColor;
				msiHidePanel.BackColor = msiSnapshot.BackColor;
				msiChannelList.BackColor = msiSnapshot.BackColor;
				msiSap.BackColor = msiSnapshot.BackColor;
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
				msiCloseCaption.BackColor = msiSnapshot.BackColor;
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
				msiAntennaChannelList.BackColor = msiSnapshot.BackColor;
				msiCableChannelList.BackColor = msiSnapshot.BackColor;
				msi3x3.BackColor = msiSnapshot.BackColor;
				msi4x4.BackColor = msiSnapshot.BackColor;
				msi5x5.BackColor = msiSnapshot.BackColor;
				msiLType.BackColor = msiSnapshot.BackColor;
				msiOType.BackColor = msiSnapshot.BackColor;
				msiCapturePS.BackColor = msiSnapshot.BackColor;
				msiCaptureTS.BackColor = msiSnapshot.BackColor;
				msiMVCapture_PS.BackColor = msiSnapshot.BackColor;
				msiMVCapture_TS.BackColor = msiSnapshot.BackColor;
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

				//ForeColor
				msiSnapshot.ForeColor = Color.Black;
				msiChannelPreview.ForeColor = msiSnapshot.ForeColor;
				msiCapture.ForeColor = msiSnapshot.ForeColor;
				msiMVCapture.ForeColor = msiSnapshot.ForeColor;
				msiTimeShifting.ForeColor = msiSnapshot.ForeColor;
				msiRatio.ForeColor = msiSnapshot.ForeColor;
				msiTop.ForeColor = msiSnapshot.ForeColor;
				msiSize.ForeColor = msiSnapshot.ForeColor;
				msiMultiView.ForeColor = msiSnapshot.ForeColor;
				msiHidePanel.ForeColor = msiSnapshot.ForeColor;
				msiChannelList.ForeColor = msiSnapshot.ForeColor;
				msiSap.ForeColor = msiSnapshot.ForeColor;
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
				msiCloseCaption.ForeColor = msiSnapshot.ForeColor;
				msiFree.ForeColor = msiSnapshot.ForeColor;
				msi43.ForeColor = msiSnapshot.ForeColor;
				msi169.ForeColor = msiSnapshot.ForeColor;
				msiBaseOnSource.ForeColor = msiSnapshot.ForeColor;
				msiApplytoAllChannel.ForeColor = msiSnapshot.ForeColor;
				msiFullScreen.ForeColor = msiSnapshot.ForeColor;
				msiWindowScreen.ForeColor = msiSnapshot.ForeColor;
				msiSizableScreen.ForeColor = msiSnapshot.ForeColor;
				msiNormal.ForeColor = msiSnapshot.ForeColor;
				msiMyFavorite.ForeColor = msiSnapshot.ForeColor;
				msiVideo.ForeColor = msiSnapshot.ForeColor;
				msiRadio.ForeColor = msiSnapshot.ForeColor;
				msiNotScramble.ForeColor = msiSnapshot.ForeColor;
				msiNotScrambleVideo.ForeColor = msiSnapshot.ForeColor;
				msiAntennaChannelList.ForeColor = msiSnapshot.ForeColor;
				msiCableChannelList.ForeColor = msiSnapshot.ForeColor;
				msi3x3.ForeColor = msiSnapshot.ForeColor;
				msi4x4.ForeColor = msiSnapshot.ForeColor;
				msi5x5.ForeColor = msiSnapshot.ForeColor;
				msiLType.ForeColor = msiSnapshot.ForeColor;
				msiOType.ForeColor = msiSnapshot.ForeColor;
				msiCapturePS.ForeColor = msiSnapshot.ForeColor;
				msiCaptureTS.ForeColor = msiSnapshot.ForeColor;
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

				msiDigitalZoom.Visible = false;
				toolStripSeparator1.Visible = false;
				toolStripSeparator2.Visible = false;
				toolStripSeparator3.Visible = false;
				toolStripSeparator4.Visible = false;
				toolStripSeparator5.Visible = false;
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
				switch (ChannelListType)
				{
					case -1:
						msiNormal.ForeColor = Color.Red;
						msiMyFavorite.ForeColor = Color.Black;
						msiVideo.ForeColor = Color.Black;
						msiRadio.ForeColor = Color.Black;
						msiNotScramble.ForeColor = Color.Black;
						msiNotScrambleVideo.ForeColor = Color.Black;
						msiAntennaChannelList.ForeColor = Color.Black;
						msiCableChannelList.ForeColor = Color.Black;
						break;
					case 9:
						msiNormal.ForeColor = Color.Black;
						msiMyFavorite.ForeColor = Color.Black;
						msiVideo.ForeColor = Color.Black;
						msiRadio.ForeColor = Color.Black;
						msiNotScramble.ForeColor = Color.Black;
						msiNotScrambleVideo.ForeColor = Color.Black;
						msiAntennaChannelList.ForeColor = Color.Red;
						msiCableChannelList.ForeColor = Color.Black;
						break;
					case 10:
						msiNormal.ForeColor = Color.Black;
						msiMyFavorite.ForeColor = Color.Black;
						msiVideo.ForeColor = Color.Black;
						msiRadio.ForeColor = Color.Black;
						msiNotScramble.ForeColor = Color.Black;
						msiNotScrambleVideo.ForeColor = Color.Black;
						msiAntennaChannelList.ForeColor = Color.Red;
						msiCableChannelList.ForeColor = Color.Black;
						break;
				}
				msiMyFavorite.Visible = false;
				msiVideo.Visible = false;
				msiRadio.Visible = false;
				msiNotScramble.Visible = false;
				msiNotScrambleVideo.Visible = false;
			}
		}

		private void ShowEPG(string[] content)
		{
			if (Visible && InitWindow.MainPanel.ShowOSD && ShowMessage)
			{
				EPGForm.tbOSD.Text = string.Empty;
				if (Height > 0)
					EPGForm.tbOSD.FontSize = Height * InitWindow.MainPanel.OSDSize / 250;
				if (Width - BorderWidth * 2 > 0)
					EPGForm.Width = (Width - BorderWidth * 2) / InitWindow.MainPanel.DPI;
				else
					EPGForm.Width = 0;
				if (InitWindow.MainPanel.isTranspatent)
				{
					EPGForm.Height = EPGForm.tbOSD.FontSize * 6;
					EPGForm.tbOSD.Text = "  " + content[0] + "    " + content[1] + "    " + content[2]
						+ Environment.NewLine + "  " + content[3];
				}
				else
				{
					EPGForm.Height = EPGForm.tbOSD.FontSize * 2;
					EPGForm.tbOSD.Text = "  " + content[0] + "    " + content[1] + "    " + content[2];
				}
				EPGForm.Left = (Left + BorderWidth) / InitWindow.MainPanel.DPI;
				EPGForm.Top = (Top + Height - BorderWidth) / InitWindow.MainPanel.DPI - ControlForm.Height
					- EPGForm.Height;
				tmHideEPG.Enabled = true;
			}
		}

		public void ReregistryEPGCallback()
		{
			atsctv.regEPGCallback(pEPG_Callback);
		}

		public void ResetModandFreq()
		{
			if (ChannelNow != -1)
			{
				atsctv.setModulation(tInfo[ChannelNow].ModulationMode);
				atsctv.setFrequency((int)tInfo[ChannelNow].Frequency);
			}
		}

		public void StartMarquee()
		{
			ScrollForm.tbScrollText.FontSize = OSDForm.tbOSD.FontSize;
			ScrollForm.Left = Left / InitWindow.MainPanel.DPI;
			ScrollForm.Top = (Top + BorderWidth) / InitWindow.MainPanel.DPI;
			ScrollForm.tbScrollText.Margin = new Thickness(ScrollForm.ActualWidth, 0, 0, 0);
			ScrollForm.Height = ScrollForm.tbScrollText.FontSize * 1.3;
			double ScrollFormBottom = ScrollForm.Height + ScrollForm.Top;
			if (ScrollFormBottom - Top - Height > 0)
				ScrollForm.Height = (Top + Height) / InitWindow.MainPanel.DPI - ScrollForm.Top;
			InitWindow.MainPanel.CountNow = 0;
			TextCount = 0;
			ScrollForm.ScrollTimer.Start();
		}

		public void StopMarquee()
		{
			ScrollForm.ScrollTimer.Stop();
			ScrollForm.Left = -1000;
			ScrollForm.Top = -1000;
		}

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
					if (File.Exists(content))
					{
						MarqueeText.Clear();
						using (StreamReader sr = new StreamReader(content, Encoding.Default))
						{
							string line = string.Empty;
							while (!sr.EndOfStream)
							{
								MarqueeText.Add(sr.ReadLine());
							}
						}
					}
					break;
				case 2:
					MarqueeText.Clear();
					TextCount = 0;
					break;
				case 3:
					//Do nothing
					break;
			}
		}

		public void GetCurrentEPG()
		{
			Array.Clear(EPGProgram, 0, 4);
			if (tInfo.Length <= 0 || ChannelNow < 0) //Mod for channellist empty exception. 20100315
				return;
			int id = Convert.ToInt32(tInfo[ChannelNow].SourceID);
			if (!EPGData.ContainsKey(id))
				return;
			SortedDictionary<int, TalviVel.GC.ATSCType.EPG_DATA>.KeyCollection keyColl = EPGData[id].Keys;
			DateTime now = DateTime.Now;
			string language = "en-US";
			CultureInfo provider = new CultureInfo(language);
			InitWindow.isTEPGOn = false;
			foreach (int n in keyColl)
			{
				try
				{
					DateTime eventtime = Convert.ToDateTime(EPGData[id][n].LocalDate + " " + EPGData[id][n].LocalTime, provider);
					eventtime = eventtime.Add(TimeSpan.Parse(InitWindow.TimeZoneOffset));
					if (eventtime.Date.Subtract(DateTime.Today).Days == 0 && eventtime.Subtract(now) < TimeSpan.Parse("0:0:30")
						&& eventtime.Add(TimeSpan.Parse(EPGData[id][n].DurTime)) > now.AddSeconds(30)) //Mod for EPG display time calc. 20100118
					{
						EPGProgram[0] = eventtime.ToString();
						EPGProgram[1] = EPGData[id][n].DurTime;
						EPGProgram[2] = EPGData[id][n].ChannelDescriptor;
						InitWindow.isTEPGOn = true;
						return;
					}
				}
				catch (Exception e)
				{
					InitWindow.MainPanel.WriteErrorMessage("ATSC GetCurrentEPG error:" + e.Message);
				}
			}
			InitWindow.isTEPGOn = true; //Mod for no EPG other channellist lost, EX. Analog & DTV
		}
	}
}
