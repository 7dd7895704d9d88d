/*
 * Runs the digital TV window: it starts the tuner graph, lays out the video panel and its
 * companion windows, cycles aspect-ratio modes and runs a timer-driven multi-channel thumbnail
 * preview. ExecuteDTV has to succeed first, because it creates digitalTV, fills dInfo from the
 * channel table and tunes the last channel; the other methods check digitalTV, dInfo or ChannelNow
 * before using them. TVForm_SizeChanged works out every panel and child-window rectangle from the
 * form size, the current channel's KeepRatioType and iZoom, and it is also called directly once
 * start-up finishes. For channel preview, ChannelPreview picks a layout from the registry, a CP*
 * method sets the shared grid fields (num, iLeft, iTop, x, y, ImageIndex, previewch), and each
 * ChPreviewtimer tick snapshots one channel and tunes the next until StopChannelPreview turns the
 * timer off.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using System.Drawing;
using TalviVelUtility;
using TalviVel.GC;
using TalviVel.GC.DigitalType;
using static VelneBex.PanelForm;
using Microsoft.Win32;
using System.IO;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Automation.Provider;
using System.Windows.Threading;
using System.Security.Policy;



using Facebook;


using Application = System.Windows.Forms.Application;
using MessageBox = System.Windows.Forms.MessageBox;
namespace VelneBex
{
    public partial class DTVForm : Form
    {
        /// <summary>
        /// Sizes plTV from the current channel's ratio type and iZoom, then makes the overlay
        /// panels, the control, size, scroll and channel-list windows and any multi-view windows
        /// follow that rectangle and the form bounds.
        /// </summary>
        private void TVForm_SizeChanged(object sender, EventArgs e)
        {
            // iRatio stays 0 when ChannelNow is out of range (for example -1 before any channel is
            // tuned) or when reading the table throws, and 0 falls to the default layout below.
            int iRatio = 0;
            try
            {

                if (ChannelNow >= 0 && ChannelNow < dInfo.Length)
                {
                    iRatio = dInfo[ChannelNow].KeepRatioType;
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("Get ChannelNow Info error: " + ex.Message);
            }
            
            if (digitalTV != null)
            {
                switch (iRatio)
                {
                    case 1:
                        digitalTV.setKeepRatio(true);
                        // Zoomed fill centred on the form: with iZoom 2 and an 800x600 form, plTV
                        // becomes 1600x1200 at (-400,-300), so only its middle half shows; with
                        // iZoom 1 it matches the form exactly at the origin.
                        plTV.Top = -(iZoom - 1) * Height / 2;
                        plTV.Left = -(iZoom - 1) * Width / 2;
                        plTV.Width = Width * iZoom;
                        plTV.Height = Height * iZoom;
                        break;
                    case 2:
                        // Same geometry as case 1; the only difference is that the renderer is
                        // told not to keep the aspect ratio.
                        digitalTV.setKeepRatio(false);
                        plTV.Top = -(iZoom - 1) * Height / 2;
                        plTV.Left = -(iZoom - 1) * Width / 2;
                        plTV.Width = Width * iZoom;
                        plTV.Height = Height * iZoom;
                        break;
                    case 3:
                        digitalTV.setKeepRatio(false);
                        // Fits a 4:3 box using integer division. For a 1600x900 form, 400 > 300,
                        // so the height fills, the width is 300*4 = 1200 and Left is (1600-1200)/2
                        // = 200, which gives side bars.
                        if (Width / 4 > Height / 3)
                        {
                            plTV.Height = Height * iZoom;
                            plTV.Width = Height / 3 * 4 * iZoom;
                            plTV.Left = (Width - plTV.Width) / 2;
                            plTV.Top = 0;
                        }
                        else
                        {
                            plTV.Width = Width * iZoom;
                            plTV.Height = Width / 4 * 3 * iZoom;
                            plTV.Top = (Height - plTV.Height) / 2;
                            plTV.Left = 0;
                        }
                        break;
                    case 4:
                        digitalTV.setKeepRatio(false);
                        // Same fit for 16:9. For a 1280x1024 form, 80 > 113 is false, so the width
                        // fills, the height is 80*9 = 720 and Top is (1024-720)/2 = 152, which
                        // gives bars above and below.
                        if (Width / 16 > Height / 9)
                        {
                            plTV.Height = Height * iZoom;
                            plTV.Width = Height / 9 * 16 * iZoom;
                            plTV.Left = (Width - plTV.Width) / 2;
                            plTV.Top = 0;
                        }
                        else
                        {
                            plTV.Width = Width * iZoom;
                            plTV.Height = Width / 16 * 9 * iZoom;
                            plTV.Top = (Height - plTV.Height) / 2;
                            plTV.Left = 0;
                        }
                        break;
                    default:
                        digitalTV.setKeepRatio(true);
                        plTV.Top = -(iZoom - 1) * Height / 2;
                        plTV.Left = -(iZoom - 1) * Width / 2;
                        plTV.Width = Width * iZoom;
                        plTV.Height = Height * iZoom;
                        break;
                }
            }
            // The time-shifting panel and pbTop copy plTV's rectangle so they cover exactly the
            // video area in every ratio mode.
            plTimeShifting.Width = plTV.Width;
            plTimeShifting.Height = plTV.Height;
            plTimeShifting.Left = plTV.Left;
            plTimeShifting.Top = plTV.Top;
            pbTop.Width = plTV.Width;
            pbTop.Height = plTV.Height;
            pbTop.Left = plTV.Left;
            pbTop.Top = plTV.Top;

            // In preview mode plTV is a single tile, so TopPanel stays over that tile; otherwise
            // it covers the whole form.
            if (isChannelPreviewMode)
            {
                TopPanel.Width = plTV.Width;
                TopPanel.Height = plTV.Height;
                TopPanel.Left = plTV.Left;
                TopPanel.Top = plTV.Top; 
            }
            else
            {
                TopPanel.Width = Width;
                TopPanel.Height = Height; 
              
                     TopPanel.Left = 0; TopPanel.Top = 0;
            }

            // The guard stops a form narrower than both borders from giving a negative width. The
            // pixel width is divided by MainPanel.DPI before it is assigned to the control window.
            if (Width - BorderWidth * 2 > 0)
            {
                ControlForm.Width = (Width - BorderWidth * 2) / InitWindow.MainPanel.DPI;
            }
            else
            {
                ControlForm.Width = 0;
            }


            // The control bar is one twentieth of its width tall, or one eighth in gadget mode; a
            // width of 1000 gives 50 or 125.
            if (InitWindow.MainPanel.isGadgetMode == false)
            {
                ControlForm.Height = ControlForm.Width / 20;
            }
            else
            {
                ControlForm.Height = ControlForm.Width / 8;
            }
            


            // The control bar is anchored to the inner bottom-left corner and the size window to
            // the inner top-right corner, only while the bar is not hidden; otherwise they keep
            // their current positions.
            if (InitWindow.MainPanel.isHideBar == false)
            {
                ControlForm.Left = (Left + BorderWidth) / InitWindow.MainPanel.DPI;
                ControlForm.Top = ((Top + Height) - BorderWidth) / InitWindow.MainPanel.DPI - ControlForm.Height;
                SizeForm.Left = ((Left + Width) - BorderWidth) / InitWindow.MainPanel.DPI - SizeForm.Width;
                SizeForm.Top = (Top + BorderWidth) / InitWindow.MainPanel.DPI;
            }
           
            // The EPG and OSD windows are moved above the visible area instead of being hidden, so
            // a resize always takes them off screen.
            EPGForm.Top = -1000;
            OSDForm.Top = -1000;
            // The scroll text size is a percentage of the form height: Height 600 with OSDSize 5
            // gives 30, and the window height becomes 39. If the height is zero, the previous font
            // size is kept.
            if (Height > 0)
            {
                ScrollForm.tbScrollText.FontSize = Height * InitWindow.MainPanel.OSDSize / 100;
            }
            ScrollForm.Height = ScrollForm.tbScrollText.FontSize * 1.3;
            if (Width - BorderWidth > 0)
            {
                ScrollForm.Width = (Width - BorderWidth) / InitWindow.MainPanel.DPI;
            }

            // Places up to nine picture-in-picture windows on a 3x3 grid, each a quarter of the
            // form, inset by 1/24. For index 4, i%3 = 1 and i/3 = 1, so it sits one third across
            // and one third down.
            if (MultiViewPIP)
            {
                for (int i = 0; i < vf.Length; i++)
                {
                    if (vf[i] != null)
                    {
                        vf[i].Left = Left + Width / 3 * (i % 3) + Width / 24;
                        vf[i].Top = Top + Height / 3 * (i / 3) + Height / 24;
                        vf[i].Width = Width / 4;
                        vf[i].Height = Height / 4;
                    }
                }
            }

            ChannelListWindow.Height = Height / InitWindow.MainPanel.DPI;

        }
    
		/// <summary>
		/// Copies the current channel's KeepRatioType into every channel and saves. If ChannelNow
		/// is -1, the indexing throws, the error is logged and nothing is saved.
		/// </summary>
		private void msiApplytoAllChannel_Click(object sender, EventArgs e)
		{
			try
			{
                if (dInfo.Length > 0)
                {
                    for (int i = 0; i < dInfo.Length; i++)
                    {
                        dInfo[i].KeepRatioType = dInfo[ChannelNow].KeepRatioType;
                    }
                    SaveAllSettingToFile();
                }
			}
			catch(Exception ex)
			{
				InitWindow.MainPanel.WriteErrorMessage("DTV msiApplytoAllChannel_Click error: " + ex.Message);
			}
		}

        /// <summary>
        /// Moves to the next aspect-ratio mode. With a tuned channel, the branch depends on the
        /// stored KeepRatioType; with no channel, a local tempRatio holds the position in the cycle
        /// instead.
        /// </summary>
        public void SwitchRatio()
        {
            if (ChannelNow != -1 && dInfo.Length > 0)
            {
                try
                {
                    switch (dInfo[ChannelNow].KeepRatioType)
                    {
                        case 1:
                            // When DisableFreeRadio is set, the free mode is skipped and the cycle
                            // goes straight to 4:3.
                            if (!InitWindow.MainPanel.DisableFreeRadio)
                            {
                                RatioFree();
                            }
                            else
                            {
                                Ratio43();
                            }
                            break;
                        case 2:
                            Ratio43();
                            break;
                        case 3:
                            Ratio169();
                            break;
                        case 4:
                            RatioKeep();
                            break;
                        default:
                            RatioFree();
                            break;
                    }
                }
                catch (Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("SwitchRatio error:" + ex.Message);
                }
            }
            else
            {
                // With no channel, tempRatio always holds the next step: 1 gives free then 2, 2
                // gives 4:3 then 3, 3 gives 16:9 then 4, and 4 gives keep then 1. A value outside
                // 1-4 restarts at free. The DisableFreeRadio skip jumps to 3.
                switch (tempRatio)
                {
                    case 1:
                        if (!InitWindow.MainPanel.DisableFreeRadio)
                        {
                            RatioFree();
                            tempRatio = 2;
                        }
                        else
                        {
                            Ratio43();
                            tempRatio = 3;
                        }
                        break;
                    case 2:
                        Ratio43();
                        tempRatio = 3;
                        break;
                    case 3:
                        Ratio169();
                        tempRatio = 4;
                        break;
                    case 4:
                        RatioKeep();
                        tempRatio = 1;
                        break;
                    default:
                        RatioFree();
                        tempRatio = 2;
                        break;
                }
            }
        }

		/// <summary>
		/// Builds and starts the digital tuner for DeviceID/DtunerID. It returns true only when
		/// digitalTV.init returns 0 and the channel table, renderer and UI setup have run. It
		/// returns false when the device has no digital entries, when init throws or when init
		/// returns non-zero; the last two also close this DTV entry and, in game or no-panel mode,
		/// end the process.
		/// </summary>
		public bool ExecuteDTV()
		{
            // The stream menu entries are shown only when that filter file sits in the application
            // folder.
            if (File.Exists(Application.StartupPath + "\\UTServer.ax"))
            {
                msiStreamMode.Visible = true;
                msiWMVStream.Visible = true;
            }
            
			int iRetVal = -1; 
            // A device without digital tuner entries skips everything and reaches the final return
            // false.
            if (InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo.Count > 0)
            {
                digitalTV = new TalviVel.GC.DVBT();
                string strDemodName = string.Empty;
                // A tuner number is added only when the device has several demodulators; DtunerID
                // 1 shows as " #2".
                if (InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo.Count > 1)
                {
                    strDemodName = " #" + (DtunerID + 1).ToString();
                }

                StatusMessage = TalviVelUtility.Utility.GetLanuageString("DTV", "DTV") + strDemodName + " - " + TalviVelUtility.Utility.GetLanuageString("Startnow", "Start now");
                InitWindow.StartForm.lbStatus.Content = StatusMessage;
                try
                {

                    // An empty receiver path, or a receiver filter identical to the source filter,
                    // is turned into null so that init gets no separate receiver.
                    if (InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo[DtunerID].ReceiverPath == string.Empty)
                    {
                        InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo[DtunerID].ReceiverPath = null;
                    }
                    else if (InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo[DtunerID].ReceiverFilter == InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo[DtunerID].SourceFilter)
                    {
                        InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo[DtunerID].ReceiverPath = null;
                    }
                    // A CACI_DVBS device with no receiver of its own borrows the first tuner's
                    // receiver path.
                    if (InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo[DtunerID].ReceiverPath == null && InitWindow.MainPanel.DeviceIs[DeviceID].CACI_DVBS)
                    {
                        InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo[DtunerID].ReceiverPath = InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo[0].ReceiverPath;
                    }

			        string DTVType = string.Empty;
                    // If the key is missing, DTVType stays empty and the code falls through to the
                    // DVBT source type.
                    RegistryKey reg = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey,true);
                    if (reg != null)
                    {
				        DTVType = Convert.ToString(reg.GetValue("DigitalType", "DVBT_8M"));
                    }

                    if (DTVType == "ISDBT_B")
                    {
                        
                        // reg is non-null here, because DTVType can only equal "ISDBT_B" when it
                        // was read from the key.
                        if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)
                        {
                            bCLFullSegment = Convert.ToBoolean(reg.GetValue("FullSegment", true));
                            // Full-segment mode hides the snapshot options; one-segment mode shows
                            // them. The red menu item marks the active mode.
                            if (bCLFullSegment)
                            {
                                msiFullSegment.ForeColor = Color.Red;
                                msiOneSegment.ForeColor = Color.Black;
                                msiSnapshot.Visible = false;
                                ControlForm.imSnapshot.Visibility = Visibility.Collapsed;
                            }
                            else
                            {
                                msiFullSegment.ForeColor = Color.Black;
                                msiOneSegment.ForeColor = Color.Red;
                                msiSnapshot.Visible = true;
                                ControlForm.imSnapshot.Visibility = Visibility.Visible;
                            }
                        }
                        
                        // A one-segment device always forces one-segment mode for Japan and writes
                        // it back as the string "False", overriding the stored choice above.
                        if (InitWindow.MainPanel.DeviceIs[DeviceID].is1Seq)
                        {
                            if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)
                            {
                                bCLFullSegment = false;
                                msiFullSegment.ForeColor = Color.Black;
                                msiOneSegment.ForeColor = Color.Red;
                                reg.SetValue("FullSegment", false.ToString());
                            }
                            if (InitWindow.MainPanel.DeviceIs[DeviceID].IsRealtek)
                            {
                                InitWindow.MainPanel.DeviceIs[DeviceID].dSourceType =
                                    DigitalSourceType.Realtek_ISDBT_1Seq;
                            }
                            else
                            {
                                InitWindow.MainPanel.DeviceIs[DeviceID].dSourceType = DigitalSourceType.ISDB_T_1_SEQ;
                            }
   				        }
					    else
                        {
                            // ISDBT_B on a device that is not one-segment uses the DVBT source
                            // type.
                            InitWindow.MainPanel.DeviceIs[DeviceID].dSourceType = DigitalSourceType.DVBT;
						}
					}
                    else if (DTVType == "DMBTH")
                    {
                        InitWindow.MainPanel.DeviceIs[DeviceID].dSourceType = DigitalSourceType.DMB_TH;
                    }
					else
					{
						InitWindow.MainPanel.DeviceIs[DeviceID].dSourceType = DigitalSourceType.DVBT;
					}

                    // The source type is passed as its integer value; a return of 0 means success
                    // and is checked below.
                    iRetVal = digitalTV.init(InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo[DtunerID].SourcePath,
                                             InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo[DtunerID].
                                                 ReceiverPath, Convert.ToInt32(InitWindow.MainPanel.DeviceIs[DeviceID].dSourceType));

                    // The channel-list-type menu is offered only for Japan on a full-segment
                    // source.
                    if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)
                    {
                        if (InitWindow.MainPanel.DeviceIs[DeviceID].dSourceType == DigitalSourceType.ISDB_T_1_SEQ ||
                            InitWindow.MainPanel.DeviceIs[DeviceID].dSourceType == DigitalSourceType.Realtek_ISDBT_1Seq)
                        {
                            msiChannelListType.Visible = false;
                        }
                        else
                        {
                            msiChannelListType.Visible = true;
                        }
                    }
                    else
                    {
                        msiChannelListType.Visible = false;
                    }
                }
                catch( Exception ex )
                {
                    // On an init exception, digitalTV is cleared before Close_DTV so that nothing
                    // later uses a half-built graph.
                    InitWindow.MainPanel.WriteErrorMessage("DTV init fail: " + ex.Message);
                    digitalTV = null;
                    InitWindow.MainPanel.Close_DTV(DeviceID, DtunerID);
                    if (InitWindow.MainPanel.isGameMode || InitWindow.MainPanel.isNoPanelMode)
                    {
                        Environment.Exit(0);
                    }


                    return false;
                }
                // Any non-zero init result goes to the failure branch, which leaves iRetVal -1
                // only if init was never reached.
                if (iRetVal == 0)
                {
					// setOwner binds the video to plTV's window handle before run starts playback;
					// DoEvents lets pending UI messages run on both sides.
					Application.DoEvents();
                    digitalTV.setOwner(this.plTV.Handle);
                    digitalTV.run();
					Application.DoEvents();

                    // With no digital channel table yet, the setup wizard opens at the digital
                    // page and the start form is disabled. This is skipped if the start form is
                    // already disabled or carries that specific title.
                    if (!File.Exists(InitWindow.SettingFolder + "\\ChannelTable\\Digital.ini"))
                    {
                        if (InitWindow.StartForm.IsEnabled && InitWindow.StartForm.Title != "Personal TV Agent 2")
                        {
                            InitWindow.StartForm.IsEnabled = false;
                            InitWindow.SetupWizard.Owner = InitWindow.StartForm;
                            InitWindow.SetupWizard.Visibility = Visibility.Visible;
                            InitWindow.SetupWizard.bNeedChanged = false;
                            InitWindow.SetupWizard.ShowDigital(DeviceID);   
                        }
                    }

                    this.ChannelConfig = new ChannelConfig.chConfig(Application.StartupPath);

                    // Every per-channel array is sized to the record count of the table file, so
                    // all of them share dInfo's indexing.
                    int consttotalrecord;
                    consttotalrecord = ChannelConfig.getTotalChannelCount(InitWindow.SettingFolder, "\\ChannelTable\\Digital.ini");
                    dInfo = new ChannelConfig.DVBTCHInfo[consttotalrecord];

                    fullseq = new int[consttotalrecord];
                    oneseq = new int[consttotalrecord];
                    oneseqSubChannel = new int[consttotalrecord];
                    fullseqSubChannel = new int[consttotalrecord];

                    // Each record gets ten-slot audio arrays before loading, so the loader can
                    // write audio tracks into them.
                    for (int i = 0; i < consttotalrecord; i++)
                    {
                        dInfo[i].AudioPID = new Int64[10];
                        dInfo[i].AudioDescript = new string[10];
                        dInfo[i].AudioType = new int[10];
                    }

                    tProgramInfo.Audio = new List<AudioInfo>();

                    // If loading fails, a message is shown but start-up goes on with the
                    // allocated, unfilled records.
                    try
                    {
                        ChannelConfig.getRecordbyFilename(InitWindow.SettingFolder, "\\ChannelTable\\Digital.ini", ref dInfo);

                        SetChannelList();
                    }
					catch (Exception ex)
					{
						MessageBox.Show(TalviVelUtility.Utility.GetLanuageString("LoadTableError", "Load channel table error and please scan again."));
						InitWindow.MainPanel.WriteErrorMessage("Load channel table error: " + ex.Message);
					}

                    // Sorts Japanese records into one-seg and full-seg lists of dInfo indices with
                    // their channel numbers. Records 0 "full", 1 "1-seg", 2 "full" give fullseq
                    // {0,2} and oneseq {1}.
                    int iFullSeqIndex = 0;
                    int iOneSeqIndex = 0;
                    if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)
                    {
                        for (int i = 0; i < consttotalrecord; i++)
                        {
                            if (dInfo[i].CHDescript == "1-seg")
                            {
                                oneseq[iOneSeqIndex] = i;
                                oneseqSubChannel[iOneSeqIndex] = dInfo[i].CHNum;
                                iOneSeqIndex++;
                            }
                            else if (dInfo[i].CHDescript == "full")
                            {
                                fullseq[iFullSeqIndex] = i;
                                fullseqSubChannel[iFullSeqIndex] = dInfo[i].CHNum;
                                iFullSeqIndex++;
                            }
                        }
                    }
                    // The last channel is stored per device and tuner: device 0, tuner 1 reads
                    // "01DLastDChannel".
                    RegistryKey regtw = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (regtw != null)
                    {
                        if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)
                        {
                            
                            if (consttotalrecord != 0)
                            {
                                // The default is the first full-seg or one-seg index. If none was
                                // found, it is 0, because the new int arrays start zeroed.
                                if (bCLFullSegment)
                                {
                                    SwitchChannel(Convert.ToInt32(regtw.GetValue(DeviceID.ToString() +
                                                                                 DtunerID.ToString() +
                                                                                 "DLastDChannel", fullseq[0])));
                                }
                                else
                                {
                                    SwitchChannel(Convert.ToInt32(regtw.GetValue(DeviceID.ToString() +
                                                                                 DtunerID.ToString() +
                                                                                 "DLastDChannel", oneseq[0])));
                                }
                            }
                            else
                            {
                                SwitchChannel(Convert.ToInt32(regtw.GetValue(DeviceID.ToString() + DtunerID.ToString() +
                                            "DLastDChannel", 0)));
                            }
                        }
                        else
                        {
                            SwitchChannel(Convert.ToInt32(regtw.GetValue(DeviceID.ToString() + DtunerID.ToString() +
                                                                             "DLastDChannel", 0)));
                        }
                    }
                    else
                    {
                        // Without the registry key, tuning starts at the first table entry.
                        SwitchChannel(0);
                    }
                    
                    RegistryKey r = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (r != null)
                    {
                        // The VMRType setting maps 0 to VMR7, 1 to EVR and 2 to VMR9. The renderer
                        // is changed only when the current type differs, and any other value
                        // leaves it as it is.
                        int iVMRType = Convert.ToInt32(regtw.GetValue("VMRType"));

                        VideoRendererType iRetType = VideoRendererType.EVR;
                        digitalTV.getVideoRendererType(ref iRetType);
                        switch (iRetType)
                        {
                            case VideoRendererType.VMR9: 
                                if (iVMRType == 0)
                                {
                                    digitalTV.setVideoRendererType(VideoRendererType.VMR7);
                                }
                                else if (iVMRType == 1)
                                {
                                    digitalTV.setVideoRendererType(VideoRendererType.EVR);
                                }
                                break;
                            case VideoRendererType.VMR7:
                                if (iVMRType == 1)
                                {
                                    digitalTV.setVideoRendererType(VideoRendererType.EVR);
                                }
                                else if (iVMRType == 2)
                                {
                                    digitalTV.setVideoRendererType(VideoRendererType.VMR9);
                                }
                                break;
                            case VideoRendererType.EVR:
                                if (iVMRType == 0)
                                {
                                    digitalTV.setVideoRendererType(VideoRendererType.VMR7);
                                }
                                else if (iVMRType == 2)
                                {
                                    digitalTV.setVideoRendererType(VideoRendererType.VMR9);
                                }
                                break;
                        }
                        

                        
                        // DxVA is adjusted only for VMR9 or on XP. DMB_TH2 devices under that
                        // specific start-form title always turn it off; otherwise it is set to
                        // bDxVAenable only when the current state differs.
                        if (iVMRType == 2  || InitWindow.MainPanel.isXP)
                        {
                            bool Enable = false;
                            digitalTV.getDxVAMode(ref Enable);
                            if (InitWindow.MainPanel.DeviceIs[DeviceID].DMB_TH2 && InitWindow.StartForm.Title == "Personal TV Agent 2")
                            {
                                digitalTV.setDxVAMode(false);
                            }
                            else
                            {
                                if (Enable != InitWindow.MainPanel.bDxVAenable)
                                {
                                    digitalTV.setDxVAMode(InitWindow.MainPanel.bDxVAenable);
                                }
                            }
                        }
                    }
                    
                    // Signal polling and the companion windows start only after the graph is
                    // running and a channel is tuned.
                    Signaltimer.Enabled = true;
					Visible = true;
                    OSDForm.Visibility = Visibility.Visible;
                    EPGForm.Visibility = Visibility.Visible;
                    ScrollForm.Visibility = Visibility.Visible;
                    CHListForm.Visibility = Visibility.Visible;
                    ChannelListWindow.Visibility = Visibility.Visible;            
                    
                    // Focus moves to this device's digital tuner, and every other tuner kind is
                    // marked -1 so that only this one counts as focused.
                    InitWindow.MainPanel.FocusDeviceID = DeviceID;
                    InitWindow.MainPanel.FocusDtunerID = DtunerID;
                    InitWindow.MainPanel.FocusAtunerID = -1;
                    InitWindow.MainPanel.FocusTtunerID = -1;
                    InitWindow.MainPanel.FocusFtunerID = -1;
                    InitWindow.MainPanel.FocusPtunerID = -1;
                    InitWindow.MainPanel.FocusCaptureID = -1;
                    InitWindow.MainPanel.FocusCtunerID = -1;
                    InitWindow.MainPanel.DTVCount++;
                    
                    Focus();
                    InitWindow.MainPanel.CheckFocus();



					// Called directly so that the panels get the ratio layout of the channel just
					// tuned, without waiting for a real resize.
					TVForm_SizeChanged(null, null);
                    StatusMessage = TalviVelUtility.Utility.GetLanuageString("DTV", "DTV") + strDemodName + " - " + TalviVelUtility.Utility.GetLanuageString("Live", "Live");
					if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP || InitWindow.MainPanel.CountryCode == 852)//Hong Kong
					{                        
						// The LRModeText suffix is added to the status text only for the two
						// country codes tested here.
						InitWindow.StartForm.lbStatus.Content = StatusMessage + LRModeText;
                        InitWindow.isStopCheckISDBTPARSER = false;//只要有用到ISDB-T就要一直偵測
                        if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)
                        {
                            // AES is enabled only for devices flagged AES, and time shifting is
                            // hidden for Japan.
                            if (InitWindow.MainPanel.DeviceIs[DeviceID].AES)
                            {
                                digitalTV.SetEmpiaAESStatus(true);
                            }

                            msiTimeShifting.Visible = false;
                            ControlForm.imTimeShifting.Visibility = Visibility.Collapsed;
                           
                        }
					}
					else
					{
                        InitWindow.StartForm.lbStatus.Content = StatusMessage;
					}
                 
                    return true;
                }
                else
                {
                    // When init returns non-zero, the same teardown as the exception path runs,
                    // but the status bar shows the failure.
                    StatusMessage = TalviVelUtility.Utility.GetLanuageString("DTV", "DTV") + " " + TalviVelUtility.Utility.GetLanuageString("initfail", "init fail");
                    InitWindow.StartForm.lbStatus.Content = StatusMessage;
                    digitalTV = null;
                    InitWindow.MainPanel.Close_DTV(DeviceID, DtunerID);
                    if (InitWindow.MainPanel.isGameMode||InitWindow.MainPanel.isNoPanelMode)
                    {
                        Environment.Exit(0);
                    }

                    return false;
                }
            }
            return false;
		}


        private void msiStopChannelPreview_Click(object sender, EventArgs e)
        {
            StopChannelPreview();

        }

        /// <summary>
        /// Ends channel preview only while its timer runs; otherwise nothing happens. Only plTV's
        /// position is reset here, not its size. The thumbnail images are freed, and EPG processing
        /// is turned back on.
        /// </summary>
        public void StopChannelPreview()
        {
            if (ChPreviewtimer.Enabled)
            {
                TopPanel.Visible = true;
                ChPreviewtimer.Enabled = false;
                plTV.Left = 0; plTV.Top = 0;
                UpdateDTVStatus(eDTVStatus.Live);
                FreeImageList();
                if (WindowState == FormWindowState.Maximized)
                {
                    // A maximised form goes through SetFullScreen again after the preview layout.
                    SetFullScreen();
                }


                digitalTV.setEPGStatus(true);
            }
        }

        /// <summary>
        /// Each preview-layout menu item saves its type and then calls ChannelPreview, which reads
        /// that type back. If a preview is already running, ChannelPreview stops it instead, so the
        /// saved type applies on the next start.
        /// </summary>
        private void msi3x3_Click(object sender, EventArgs e)
        {
            RegistryKey r = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (r != null)
            {
                r.SetValue("ChannelPreview Type", (int)ChannelPreviewType.x3);
            }
            this.ChannelPreview();
        }

        /// <summary>
        /// Same as the 3x3 item, with the 4x4 type.
        /// </summary>
        private void msi4x4_Click(object sender, EventArgs e)
        {
            RegistryKey r = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (r != null)
            {
                r.SetValue("ChannelPreview Type", (int)ChannelPreviewType.x4);
            }
            this.ChannelPreview();
        }

        /// <summary>
        /// Same as the 3x3 item, with the 5x5 type.
        /// </summary>
        private void msi5x5_Click(object sender, EventArgs e)
        {
            RegistryKey r = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (r != null)
            {
                r.SetValue("ChannelPreview Type", (int)ChannelPreviewType.x5);
            }
            this.ChannelPreview();
        }

        /// <summary>
        /// Same as the 3x3 item, with the L layout type.
        /// </summary>
        private void msiLType_Click(object sender, EventArgs e)
        {
            RegistryKey r = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (r != null)
            {
                r.SetValue("ChannelPreview Type", (int)ChannelPreviewType.LType);
            }
            this.ChannelPreview();
        }

        /// <summary>
        /// Same as the 3x3 item, with the cycle layout type.
        /// </summary>
        private void msiOType_Click(object sender, EventArgs e)
        {
            RegistryKey r = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (r != null)
            {
                r.SetValue("ChannelPreview Type", (int)ChannelPreviewType.CycleType);
            }
            this.ChannelPreview();
        }

        /// <summary>
        /// Starts a 3x3 grid preview (b345 true). plTV shrinks to one cell at the top-left and the
        /// timer drives the walk. If there is no graph, no channels or no tuned channel, preview
        /// stops instead.
        /// </summary>
        public void CP3x3()
        {
            if (digitalTV != null && dInfo.Length > 0 && ChannelNow != -1)
            {
                b345 = true;
                num = 3;
                ImageIndex = 0;
                CreateImageList(num);
                // The cell size comes from integer division: a 1920x1080 form gives 640x360 cells.
                iLeft = Width / num;
                plTV.Width = iLeft;
                iTop = Height / num;
                plTV.Height = iTop;
                // x = 1 means the first tick moves the video to column 1, while thumbnail slot 0
                // takes the snapshot of cell 0.
                x = 1;
                y = 0;
                plTV.Left = 0;
                plTV.Top = 0;
                // The walk starts at the channel being watched.
                previewch = ChannelNow;
                ChPreviewtimer.Enabled = true;
            }
            else
            {
                StopChannelPreview();
            }
        }

        /// <summary>
        /// Same as CP3x3 with num 4, which gives 16 cells.
        /// </summary>
        public void CP4x4()
        {
            if (digitalTV != null && dInfo.Length > 0 && ChannelNow != -1)
            {
                b345 = true;
                num = 4;
                ImageIndex = 0;
                CreateImageList(num);
                iLeft = Width / num;
                plTV.Width = iLeft;
                iTop = Height / num;
                plTV.Height = iTop;
                x = 1;
                y = 0;
                plTV.Left = 0;
                plTV.Top = 0;
                previewch = ChannelNow;
                ChPreviewtimer.Enabled = true;
            }
            else
            {
                StopChannelPreview();
            }
        }

        /// <summary>
        /// Same as CP3x3 with num 5, which gives 25 cells.
        /// </summary>
        public void CP5x5()
        {
            if (digitalTV != null && dInfo.Length > 0 && ChannelNow != -1)
            {
                b345 = true;
                num = 5;
                ImageIndex = 0;
                CreateImageList(num);
                iLeft = Width / num;
                plTV.Width = iLeft;
                iTop = Height / num;
                plTV.Height = iTop;
                x = 1;
                y = 0;
                plTV.Left = 0;
                plTV.Top = 0;
                previewch = ChannelNow;
                ChPreviewtimer.Enabled = true;
            }
            else
            {
                StopChannelPreview();
            }
        }

        /// <summary>
        /// L layout: the video fills the top-right 2x2 block of a 3x3 grid and stays there. num = 5
        /// thumbnails fill the remaining cells (9 - 4).
        /// </summary>
        public void CPLType()
        {
            if (digitalTV != null && dInfo.Length > 0 && ChannelNow != -1)
            {
                b345 = false;
                num = 5;
                ImageIndex = 0;
                CreateLImageList();
                iLeft = Width / 3;
                plTV.Width = iLeft * 2;
                iTop = Height / 3;
                plTV.Height = iTop * 2;
                x = 0;
                y = 0;
                plTV.Left = iLeft;
                plTV.Top = 0;

                TopPanel.Left = plTV.Left;
                TopPanel.Top = plTV.Top;
                TopPanel.Width = plTV.Width;
                TopPanel.Height = plTV.Height;

                previewch = ChannelNow;
                ChPreviewtimer.Enabled = true;
            }
            else
            {
                StopChannelPreview();
            }
        }

        /// <summary>
        /// Cycle layout: the video stays in the centre cell of a 3x3 grid, and num = 8 thumbnails
        /// fill the surrounding cells (9 - 1).
        /// </summary>
        public void CPOType()
        {
            if (digitalTV != null && dInfo.Length > 0 && ChannelNow != -1)
            {
                b345 = false;
                num = 8;
                ImageIndex = 0;
                CreateCircleImageList();
                iLeft = Width / 3;
                plTV.Width = iLeft;
                iTop = Height / 3;
                plTV.Height = iTop;
                x = 0;
                y = 0;
                plTV.Left = iLeft;
                plTV.Top = iTop;

                TopPanel.Left = plTV.Left;
                TopPanel.Top = plTV.Top;
                TopPanel.Width = plTV.Width;
                TopPanel.Height = plTV.Height;

                previewch = ChannelNow;
                ChPreviewtimer.Enabled = true;
            }
            else
            {
                StopChannelPreview();
            }
        }

        /// <summary>
        /// Toggles preview. A running preview is stopped; otherwise a preview starts only in live,
        /// single-view mode with at least one channel and an existing registry key.
        /// </summary>
        public void ChannelPreview()
        {
            if (isChannelPreviewMode)
            {
                StopChannelPreview();
            }
            else
            {
                if (isLiveMode && dInfo.Length > 0 && !isMultiViewMode)
                {
                    RegistryKey r = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (r != null)
                    {
                        ChannelPreviewType iType = ChannelPreviewType.CycleType;
                        // When no type is stored, 0 is cast to the enum; a value that matches no
                        // case starts no layout in the switch below.
                        iType = (ChannelPreviewType)r.GetValue("ChannelPreview Type", 0);
                        // The interval setting maps 0-4 to 3, 5, 10, 15 and 30 seconds; any other
                        // value gives 5 seconds.
                        switch (Convert.ToInt32(r.GetValue("ChannelPreview Interval", 1)))
                        {
                            case 0:
                                ChPreviewtimer.Interval = 3000;
                                break;
                            case 1:
                                ChPreviewtimer.Interval = 5000;
                                break;
                            case 2:
                                ChPreviewtimer.Interval = 10000;
                                break;
                            case 3:
                                ChPreviewtimer.Interval = 15000;
                                break;
                            case 4:
                                ChPreviewtimer.Interval = 30000;
                                break;
                            default:
                                ChPreviewtimer.Interval = 5000;
                                break;
                        }

                        if (WindowState != FormWindowState.Maximized)
                        {
                            SetFullScreen();
                        }

                        // The control and size windows are pushed off screen for the preview, like
                        // the EPG and OSD windows in TVForm_SizeChanged.
                        ControlForm.Top = -1000;
                        SizeForm.Top = -1000;

                        UpdateDTVStatus(eDTVStatus.ChannelPreview);

                        switch (iType)
                        {

                            case ChannelPreviewType.CycleType:
                                CPOType();
                                break;
                            case ChannelPreviewType.LType:
                                CPLType();
                                break;
                            case ChannelPreviewType.x3:
                                CP3x3();
                                break;
                            case ChannelPreviewType.x4:
                                CP4x4();
                                break;
                            case ChannelPreviewType.x5:
                                CP5x5();
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One preview step: it saves a thumbnail of previewch into slot ImageIndex, tunes the next
        /// channel and moves plTV to the next cell.
        /// </summary>
        private void ChPreviewtimer_Tick(object sender, EventArgs e)
        {
            // The timer is disabled while the step runs, because DoEvents and the retry recursion
            // below could otherwise let another tick start in the middle.
            ChPreviewtimer.Enabled = false;
            string imgfilename = ImageIndex.ToString();

            // Scrambled or parental-locked channels get no new image, so that slot keeps whatever
            // file it already had.
            if (!dInfo[previewch].IsScrambled && !dInfo[previewch].BeParentalLocked)
            {
                if (dInfo[previewch].VideoPID != 0)
                {
                    // A video channel is captured from the renderer; an audio-only channel gets
                    // the radio picture; a channel with neither writes nothing.
                    digitalTV.snapshot(InitWindow.SettingFolder + "\\" + imgfilename + ".bmp");
                }
                else if (dInfo[previewch].TotalAudioCount != 0)
                {
                    try
                    {
                        File.Copy(InitWindow.UIFolder + "\\Radio.png", InitWindow.SettingFolder + "\\" + imgfilename + ".bmp", true);
                    }
                    catch (Exception ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("Copy radio image error: " + ex.Message);
                    }
                }
            }

            // Each thumbnail remembers which channel it shows.
            pb[ImageIndex].Tag = previewch;
            // Wraps around the table: with 10 channels, 9 moves to 0.
            previewch += 1;
            previewch = previewch % dInfo.Length;
            if (SwitchChannel(previewch))
            {
                // Tag counts consecutive tuning failures and is reset after any success.
                ChPreviewtimer.Tag = 0;
                if (b345)
                {
                    // Grid walk in row-major order. For a 3x3 grid starting at x = 1: tick 1 puts
                    // the video at column 1, tick 2 at column 2, and tick 3 sees 3/3 >= 1, moves
                    // to row 1 and column 0. Rows wrap with y %= num.
                    if (x / num >= 1)
                    {
                        y += 1;
                        y %= num;
                        plTV.Top = iTop * y;
                    }


                    x %= num;
                    plTV.Left = iLeft * x;

                    x++;
                    TopPanel.Left = plTV.Left;
                    TopPanel.Top = plTV.Top;
                    TopPanel.Width = plTV.Width;
                    TopPanel.Height = plTV.Height;



                    // The slot filled is the cell the video just left, so the thumbnails build up
                    // behind the moving video.
                    pb[ImageIndex].ImageLocation = InitWindow.SettingFolder + "\\" + ImageIndex + ".bmp";


                    ImageIndex += 1;
                    // Slots wrap after num*num cells in grid mode, and after num (5 or 8) in the
                    // fixed layouts, where plTV does not move.
                    ImageIndex %= (num * num);
                }
                else
                {
                    pb[ImageIndex].ImageLocation = InitWindow.SettingFolder + "\\" + ImageIndex + ".bmp";
                    ImageIndex += 1;
                    ImageIndex %= num;
                }
            }
            else
            {
                // A failed tune keeps the same ImageIndex and retries the following channel by
                // recursion, so the retry overwrites that slot. After more than 100 failures in a
                // row, the count is reset and the next attempt waits for the timer interval.
                ChPreviewtimer.Tag = Convert.ToInt32(ChPreviewtimer.Tag) + 1;
                if (Convert.ToInt32(ChPreviewtimer.Tag) > 100)
                {
                    ChPreviewtimer.Tag = 0;
                    ChPreviewtimer.Enabled = true;
                    return;
                }
                else
                {
                    ChPreviewtimer_Tick(null, null);
                }
            }

			// DoEvents lets the UI draw the new cell. If preview ended meanwhile, the timer stays
			// off, so the loop stops.
			Application.DoEvents();
            if (!isChannelPreviewMode)
                return;
            ChPreviewtimer.Enabled = true;
        }
    }
}
