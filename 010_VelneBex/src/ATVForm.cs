/*
 * Builds, reconfigures and shows the analog TV picture for one device and analog tuner pair, and
 * drives the channel preview layouts on the same form. ExecuteATV either fills graphState and
 * hands it to Launch_analogTV to create a new AnalogTV graph, or adjusts an existing graph in
 * place. Launch_analogTV creates the graph, initialises it, starts preview, and then applies
 * renderer, audio, focus and channel state. LoadChannelTable fills aInfo from the Antenna or Cable
 * ini file. The preview menu stores a layout code and starts ChPreviewtimer, reading aInfo,
 * ChannelNow and analogTV and writing registry values under InitWindow.RegKey.
 */
using System;
using System.IO;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using ChannelConfig;
using TalviVel.GC;
using TalviVel.GC.AnalogType;
using TalviVelUtility;
using Resolution = TalviVel.GC.AnalogType.Resolution;

namespace VelneBex
{
    /// <summary>
    /// The form for picture
    /// </summary>
    public partial class ATVForm : Form
    {
        #region ATV Setting, SetFrequency
        /// <summary>
        /// Initial AnalogTV Graph
        /// </summary>
        /// <param name="Source">VideoSrouce</param>
        /// <param name="TunerType">Antenna or Cable</param>
        /// <returns>Execute ATV success/fail</returns>
        public bool ExecuteATV(VideoSource Source, AnalogInputType TunerType)
        {
            // success is returned only by the existing-graph branch; the new-graph branch returns
            // the result of Launch_analogTV directly.
            bool success = false;
            // The form stays hidden while the graph is set up. Only the success paths, after a
            // one-second sleep, make it visible again, so a failure leaves it hidden.
            Visible = false;
            // The null test reads the graph through the form stored at
            // DeviceNow[DeviceID].ATVForm[AtunerID]. The else branch reads source and tuner type
            // through that same object but applies its changes through this form's own analogTV
            // field.
            if (InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID].analogTV == null)
            {
                #region Frequency, videoStandard
                // Everything set on graphState here is passed to analogTV.init inside
                // Launch_analogTV, so it configures the graph that is about to be built.
                graphState.countryCode = InitWindow.MainPanel.CountryCode;
                graphState.videoSource = Source;
                graphState.tunerType = TunerType;
                graphState.sdkLayer = SDKLayer.slDisplayLayer;

                RegistryKey skey;
                // The key is opened writable and is null if it does not exist. The value name
                // joins DeviceID and AtunerID as text; for example, device 1 and tuner 0 read
                // "10ALastFrequency". If the value is missing, 415250000 is used, the same figure
                // used when the key itself is absent.
                skey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (skey != null)
                    graphState.frequency = Convert.ToInt32(skey.GetValue(DeviceID.ToString() + AtunerID.ToString() + "ALastFrequency", 415250000));
                else
                    graphState.frequency = 415250000;

                // For the tuner input, the panel's VideoStandard integer is cast straight to the
                // enum. For each external input, a setting of 0 gives NTSC_M and any other value
                // gives PAL_BG. An unlisted source falls back to NTSC_M.
                if (Source == VideoSource.vidSrcTVTuner)
                    graphState.videoStandard = (VideoStandard)InitWindow.MainPanel.VideoStandard;
                else if (Source == VideoSource.vidSrcSVideo)
                {
                    if (InitWindow.MainPanel.SVideoStandard == 0)
                        graphState.videoStandard = VideoStandard.vsNTSC_M;
                    else
                        graphState.videoStandard = VideoStandard.vsPAL_BG;
                }
                else if (Source == VideoSource.vidSrcComposite)
                {
                    if (InitWindow.MainPanel.CompositeStandard == 0)
                        graphState.videoStandard = VideoStandard.vsNTSC_M;
                    else
                        graphState.videoStandard = VideoStandard.vsPAL_BG;
                }
                else if (Source == VideoSource.vidSrcYPbPr || Source == VideoSource.vidSrcSerialDigital)
                {
                    // YPbPr and serial digital share the single YpbprStandard setting.
                    if (InitWindow.MainPanel.YpbprStandard == 0)
                        graphState.videoStandard = VideoStandard.vsNTSC_M;
                    else
                        graphState.videoStandard = VideoStandard.vsPAL_BG;
                }
                else
                    graphState.videoStandard = VideoStandard.vsNTSC_M;

                // The capture size follows the line count of the standard. NTSC variants, PAL_M
                // and PAL_60 use 720x480. The other PAL and SECAM variants use 720x576. Any
                // value not listed falls back to 720x480.
                switch (graphState.videoStandard)
                {
                    case VideoStandard.vsNTSC_M:
                    case VideoStandard.vsNTSC_443:
                    case VideoStandard.vsNTSC_M_J:
                    case VideoStandard.vsPAL_M:
                    case VideoStandard.vsPAL_60:
                        graphState.pResolution = new Resolution(720, 480);
                        break;
                    case VideoStandard.vsPAL_BG:
                    case VideoStandard.vsPAL_DK:
                    case VideoStandard.vsPAL_G:
                    case VideoStandard.vsPAL_H:
                    case VideoStandard.vsPAL_I:
                    case VideoStandard.vsPAL_N:
                        graphState.pResolution = new Resolution(720, 576);
                        break;
                    case VideoStandard.vsSECAM_L:
                    case VideoStandard.vsSECAM_B:
                    case VideoStandard.vsSECAM_D:
                    case VideoStandard.vsSECAM_G:
                    case VideoStandard.vsSECAM_H:
                    case VideoStandard.vsSECAM_K:
                    case VideoStandard.vsSECAM_K1:
                        graphState.pResolution = new Resolution(720, 576);
                        break;
                    default:
                        graphState.pResolution = new Resolution(720, 480);
                        break;
                }
                #endregion Frequency, videoStandard

                // On isNXP7160 devices, this overrides the result of the switch above for every
                // source: the resolution becomes 768x480 and the standard becomes NTSC_M.
                if (InitWindow.MainPanel.DeviceIs[DeviceID].isNXP7160)
                {
                    graphState.pResolution = new Resolution(768, 480);
                    graphState.videoStandard = VideoStandard.vsNTSC_M;
                }

                // Launch_analogTV creates, initialises and starts the graph and cleans up on
                // failure, so its result is the result of this call.
                return Launch_analogTV();

            }

            else
            {
                // These values only seed the ref parameters; the getters overwrite them.
                VideoSource oldsource = VideoSource.vidSrcTVTuner;
                AnalogInputType oldTuner = AnalogInputType.aitAntenna;
                YPbPrAudioSource aSrc = YPbPrAudioSource.yasNone;

                // A return of 0 from getVideoSource is the only path that changes anything. Any
                // other value returns false, and the form stays hidden because Visible was cleared
                // above. The return value of getTunerType is not checked.
                int iR = InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID].analogTV.getVideoSource(ref oldsource, ref aSrc);
                InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID].analogTV.getTunerType(ref oldTuner);
                if (iR == 0)
                {
                    // Tuner type and video source are pushed to the graph only when they differ
                    // from what it reports. The audio source read back is passed along unchanged
                    // with the new video source.
                    if (oldTuner != TunerType)
                        analogTV.setTunerType(TunerType);
                    if (oldsource != Source)
                        analogTV.setVideoSource(Source, aSrc);

                    //Set Country Code

                    int countrycode = 0;

                    // The country code follows the same rule: it is read back and set only when it
                    // differs from the panel's CountryCode.
                    analogTV.getCountryCode(ref countrycode);
                    if (countrycode != InitWindow.MainPanel.CountryCode)
                        analogTV.setCountryCode(InitWindow.MainPanel.CountryCode);

                    #region Frequency

                    if (Source == VideoSource.vidSrcTVTuner)
                    {
                        // For the tuner, the channel table and source label are refreshed only
                        // while the form is Enabled. Otherwise aInfo and the status keep their
                        // previous contents.
                        analogTV.setVideoStandard((VideoStandard)InitWindow.MainPanel.VideoStandard);
                        if (Enabled)
                        {
                            LoadChannelTable(TunerType);
                            UpdateSourceStatus(TunerType == AnalogInputType.aitAntenna ? eSource.Antenna : eSource.Cable);
                        }
                    }
                    else if (Source == VideoSource.vidSrcSVideo)
                    {
                        if (InitWindow.MainPanel.SVideoStandard == 0)
                            analogTV.setVideoStandard(VideoStandard.vsNTSC_M);
                        else
                            analogTV.setVideoStandard(VideoStandard.vsPAL_BG);
                        // External inputs carry no channels, so aInfo is emptied. The preview
                        // methods and the channel restore in Launch_analogTV all require
                        // aInfo.Length > 0, so both are skipped for these sources.
                        aInfo = new AnalogCHInfo[0];
                        UpdateSourceStatus(eSource.S_Video);
                    }
                    else if (Source == VideoSource.vidSrcComposite)
                    {
                        if (InitWindow.MainPanel.CompositeStandard == 0)
                            analogTV.setVideoStandard(VideoStandard.vsNTSC_M);
                        else
                            analogTV.setVideoStandard(VideoStandard.vsPAL_BG);
                        aInfo = new AnalogCHInfo[0];
                        UpdateSourceStatus(eSource.Composite);
                    }
                    else if (Source == VideoSource.vidSrcYPbPr || Source == VideoSource.vidSrcSerialDigital)
                    {
                        if (InitWindow.MainPanel.YpbprStandard == 0)
                            analogTV.setVideoStandard(VideoStandard.vsNTSC_M);
                        else
                            analogTV.setVideoStandard(VideoStandard.vsPAL_BG);
                        aInfo = new AnalogCHInfo[0];
                        UpdateSourceStatus(Source == VideoSource.vidSrcYPbPr ? eSource.YPBPR : eSource.SerialDigital);
                    }
                    else
                        analogTV.setVideoStandard(VideoStandard.vsNTSC_M);
                    #endregion

                    // The standard is read back from the graph instead of reusing the value just
                    // set, so the resolution below follows what the graph reports.
                    VideoStandard videostandard = VideoStandard.vsNTSC_M;
                    analogTV.getVideoStandard(ref videostandard);

                    Resolution tmpRes;
                    // This mapping matches the one used for a new graph: 480-line standards give
                    // 720x480, the PAL and SECAM 576-line standards give 720x576, and anything
                    // else gives 720x480.
                    switch (videostandard)
                    {
                        case VideoStandard.vsNTSC_M:
                        case VideoStandard.vsNTSC_443:
                        case VideoStandard.vsNTSC_M_J:
                        case VideoStandard.vsPAL_M:
                        case VideoStandard.vsPAL_60:
                            tmpRes = new Resolution(720, 480);
                            break;
                        case VideoStandard.vsPAL_BG:
                        case VideoStandard.vsPAL_DK:
                        case VideoStandard.vsPAL_G:
                        case VideoStandard.vsPAL_H:
                        case VideoStandard.vsPAL_I:
                        case VideoStandard.vsPAL_N:
                            tmpRes = new Resolution(720, 576);
                            break;
                        case VideoStandard.vsSECAM_L:
                        case VideoStandard.vsSECAM_B:
                        case VideoStandard.vsSECAM_D:
                        case VideoStandard.vsSECAM_G:
                        case VideoStandard.vsSECAM_H:
                        case VideoStandard.vsSECAM_K:
                        case VideoStandard.vsSECAM_K1:
                            tmpRes = new Resolution(720, 576);
                            break;
                        default:
                            tmpRes = new Resolution(720, 480);
                            break;
                    }

                    // On isNXP7160 devices the resolution becomes 768x480 and the standard is
                    // forced to NTSC_M, after the lookup above.
                    if (InitWindow.MainPanel.DeviceIs[DeviceID].isNXP7160)
                    {
                        tmpRes = new Resolution(768, 480);
                        analogTV.setVideoStandard(VideoStandard.vsNTSC_M);
                    }
                    // On NXP_7231 devices, preview is stopped before setResolution and started
                    // again afterwards. On other devices, the resolution is changed while preview
                    // runs. None of these return codes is checked.
                    if (InitWindow.MainPanel.DeviceIs[DeviceID].NXP_7231)
                    {
                        analogTV.stopPreview();
                    }
                    analogTV.setResolution(tmpRes);

                    if (InitWindow.MainPanel.DeviceIs[DeviceID].NXP_7231)
                    {
                        analogTV.startPreview();
                    }
                    
                    // The renderer name comes from "<device><tuner>AAudioOutput". On Conexant
                    // devices an empty name is replaced with "Default WaveOut Device"; on other
                    // devices the value is passed as is, even when empty. When the registry key is
                    // missing, no renderer is set.
                    String audRend = string.Empty;

                    RegistryKey key;
                    key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (key != null)
                    {
                        audRend = Convert.ToString(key.GetValue(DeviceID.ToString() + AtunerID.ToString() + "AAudioOutput"));

                        if (InitWindow.MainPanel.DeviceIs[DeviceID].Conexant && audRend == String.Empty)
                        {
                            analogTV.setAudioRender("Default WaveOut Device");
                        }
                        else
                        {
                            analogTV.setAudioRender(audRend);
                        }
                    }
                    // The one-second sleep runs on the UI thread and blocks message handling
                    // before the form is shown.
                    Thread.Sleep(1000);
                    Visible = true;
                    success = true;
                }
                else
                    success = false;
            }
            return success;
        }

        #region Launch_analogTV
        /// <summary>
        /// Returns false without creating a graph when the device has no analog info entries. Each
        /// failure after that logs a message, sets StatusMessage and lbStatus, clears analogTV, and
        /// calls Close_ATV.
        /// </summary>
        private bool Launch_analogTV()
        {
            Visible = false;
            // The two stream menu items are shown only when UTServer.ax sits in the startup
            // folder. Nothing here hides them when the file is absent.
            if (System.IO.File.Exists(Application.StartupPath + "\\UTServer.ax"))
            {
                msiStreamMode.Visible = true;
                msiWMVStream.Visible = true;
            }
            // Count > 0 is checked, but AnalogInfo is indexed by AtunerID, so AtunerID must also
            // be below Count.
            if (InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo.Count > 0)
            {
                // finfo carries the filter names and device paths from the device information into
                // the AnalogTV constructor.
                FilterInfo finfo = new FilterInfo();
                finfo.pTvTunerName = InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[AtunerID].TVTunerFilter;
                finfo.pTvAudioName = InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[AtunerID].TVAudioFilter;
                finfo.pCrossbarName = InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[AtunerID].CrossbarFilter;
                finfo.pVideoCaptureName = InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[AtunerID].CaptureFilter;
                finfo.pTvTunerDevicePath = InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[AtunerID].TVTunerPath;
                finfo.pTvAudioDevicePath = InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[AtunerID].TVAudioPath;
                finfo.pCrossbarDevicePath = InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[AtunerID].CrossbarPath;
                finfo.pVideoCaptureDevicePath = InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[AtunerID].CapturePath;
                // USB audio capture names are copied only when the crossbar filter name contains
                // one of these substrings, or contains USBAudioFilterName ignoring case. Null
                // audio capture values leave the matching finfo fields unset.
                if ((InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[AtunerID].CrossbarFilter.Contains("2861")) 
                    || (InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[AtunerID].CrossbarFilter.Contains("2881")) 
                    || (InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[AtunerID].CrossbarFilter.Contains("GAMECAP"))
                    || (InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[AtunerID].CrossbarFilter.Contains("2828x"))
                    || (InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[AtunerID].CrossbarFilter.Contains("28480"))
                    || InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[AtunerID].CrossbarFilter.ToLower().Contains(InitWindow.MainPanel.USBAudioFilterName.ToLower()))
                {
                    if (InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[AtunerID].AudioCapture != null)
                        finfo.pUSBAudioName = InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[AtunerID].AudioCapture;
                    if (InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[AtunerID].AudioCapturePath != null)
                        finfo.pUSBAudioDevicePath = InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[AtunerID].AudioCapturePath;
                }
                
                try
                {
                    // If construction throws, the graph is never initialised, and the catch below
                    // returns false after closing this tuner.
                    analogTV = new AnalogTV(finfo, string.Empty, 0);
                }
                catch (Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("Create Error: " + ex.Message);
                    StatusMessage = "Create Error";
                    InitWindow.StartForm.lbStatus.Content = StatusMessage;
                    analogTV = null;
                    InitWindow.MainPanel.Close_ATV(DeviceID, AtunerID);
                    return false;
                }
                // Application.DoEvents lets the UI handle pending messages between the long graph
                // steps.
                Application.DoEvents();

                try
                {
                    // init receives graphState and the handle of plTV, so the video is drawn into
                    // that panel. Any return other than 0 counts as failure.
                    int i = analogTV.init(graphState, plTV.Handle);
                    Application.DoEvents();
                    if (i != 0)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("Init Fail");
                        StatusMessage = "Init Fail";
                        analogTV = null;
                        InitWindow.StartForm.lbStatus.Content = StatusMessage;
                        InitWindow.MainPanel.Close_ATV(DeviceID, AtunerID);

                        // In game mode or no-panel mode, a nonzero init result ends the whole
                        // process with exit code 0 after the cleanup calls. An exception thrown by
                        // init does not exit; it is handled by the catch below.
                        if (InitWindow.MainPanel.isGameMode || InitWindow.MainPanel.isNoPanelMode)
                        {
                            System.Environment.Exit(0);
                        }
                       
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("Init Error: " + ex.Message);
                    StatusMessage = "Init Error";
                    analogTV = null;
                    InitWindow.StartForm.lbStatus.Content = StatusMessage;
                    InitWindow.MainPanel.Close_ATV(DeviceID, AtunerID);
                    return false;
                }

                // startPreview returning 0 is the only path on which the form becomes visible and
                // the channel state is restored.
                int j = analogTV.startPreview();
                Application.DoEvents();
                if (j == 0)
                {
                    RegistryKey regKey;
                    regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (regKey != null)
                    {
                        // Convert.ToInt32 turns a missing VMRType value (null) into 0. The switch
                        // below treats 0 as EVR, 1 as Overlay and 2 as VMR9.
                        int renderType = Convert.ToInt32(regKey.GetValue("VMRType"));

                        // set vmr type again for setting changed after video restart. 
                        VideoRenderType vrtype = VideoRenderType.vrtEVR;
                        analogTV.getVRType(ref vrtype);

                        // The renderer changes only when the stored choice differs from the
                        // current one. For example, if the current renderer is EVR and VMRType is
                        // 2, it becomes VMR9. When the current renderer is VMR7, it is left as is.
                        switch (vrtype)
                        {
                            case VideoRenderType.vrtVMR7:
                                break;

                            case VideoRenderType.vrtEVR:
                                {
                                    if (renderType == 1)
                                        analogTV.setVRType(VideoRenderType.vrtOverlay);
                                    else if (renderType == 2)
                                        analogTV.setVRType(VideoRenderType.vrtVMR9);
                                }
                                break;

                            case VideoRenderType.vrtOverlay:
                                {
                                    if (renderType == 0)
                                        analogTV.setVRType(VideoRenderType.vrtEVR);
                                    else if (renderType == 2)
                                        analogTV.setVRType(VideoRenderType.vrtVMR9);
                                }
                                break;

                            case VideoRenderType.vrtVMR9:
                                {
                                    if (renderType == 0)
                                        analogTV.setVRType(VideoRenderType.vrtEVR);
                                    else if (renderType == 1)
                                        analogTV.setVRType(VideoRenderType.vrtOverlay);
                                }
                                break;

                        }

                    }

                    // The signal timer starts only after preview has succeeded, so it never runs
                    // against a graph that failed to start.
                    Signaltimer.Enabled = true;
                    OSDForm.Visibility = System.Windows.Visibility.Visible;
                    ScrollForm.Visibility = System.Windows.Visibility.Visible;
                    ChannelListWindow.Visibility = System.Windows.Visibility.Visible;

                    // This device and analog tuner take focus, and every other tuner kind is set
                    // to -1 before ATVCount is incremented and CheckFocus runs.
                    InitWindow.MainPanel.FocusDeviceID = DeviceID;
					InitWindow.MainPanel.FocusAtunerID = AtunerID;
					InitWindow.MainPanel.FocusDtunerID = -1;
					InitWindow.MainPanel.FocusTtunerID = -1;
					InitWindow.MainPanel.FocusFtunerID = -1;
					InitWindow.MainPanel.FocusPtunerID = -1;
					InitWindow.MainPanel.FocusCaptureID = -1;
					InitWindow.MainPanel.FocusCtunerID = -1;
                    InitWindow.MainPanel.ATVCount++;

                    Focus();
                    InitWindow.MainPanel.CheckFocus();
                    // Calling the size handler with null arguments lays out the video for the
                    // form's current size.
                    TVForm_SizeChanged(null, null);
                        
                    #region Audio Output setting
                    // The same audio renderer rule applies as in ExecuteATV: on Conexant devices,
                    // an empty name means the default WaveOut device.
                    String audRend = string.Empty;
                    RegistryKey key;
                    key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (key != null)
                    {
                        audRend = Convert.ToString(key.GetValue(DeviceID.ToString() + AtunerID.ToString() + "AAudioOutput"));

                        if (InitWindow.MainPanel.DeviceIs[DeviceID].Conexant && audRend == String.Empty)
                        {
                            analogTV.setAudioRender("Default WaveOut Device");
                        }
                        else
                        {
                            analogTV.setAudioRender(audRend);
                        }

                    }
                    #endregion

                    // Only the tuner source (the default case) loads a channel table. Composite,
                    // S-Video, YPbPr and serial digital clear aInfo and only update the source
                    // label.
                    switch (graphState.videoSource)
                    {
                        case VideoSource.vidSrcComposite:
                            aInfo = new AnalogCHInfo[0];
                            UpdateSourceStatus(eSource.Composite);
                            break;
                        case VideoSource.vidSrcSVideo:
                            aInfo = new AnalogCHInfo[0];
                            UpdateSourceStatus(eSource.S_Video);
                            break;
                        case VideoSource.vidSrcYPbPr:
                            aInfo = new AnalogCHInfo[0];
                            UpdateSourceStatus(eSource.YPBPR);
                            break;
                        case VideoSource.vidSrcSerialDigital:
                            aInfo = new AnalogCHInfo[0];
                            UpdateSourceStatus(eSource.SerialDigital);
                            break;
                        default:
                            // LoadChannelTable already tries to switch to a channel, and the block
                            // below switches again from the registry value.
                            LoadChannelTable(graphState.tunerType);
                            UpdateSourceStatus(graphState.tunerType == AnalogInputType.aitAntenna ? eSource.Antenna : eSource.Cable);
                            break;
                    }

                    // The last channel is read from "<device><tuner>ALastDChannel", with a default
                    // of 0. A nonzero value goes to SwitchChannel with true. A 0 goes to
                    // SwitchChannel with false and then ChannelUp.
                    RegistryKey gReg;
                    gReg = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
					if(gReg != null)
					{
						// When aInfo is empty, as it always is for external inputs, no channel is
						// restored.
						if(aInfo.Length> 0)
						{
                            ChannelNow = Convert.ToInt32(gReg.GetValue(DeviceID.ToString() + AtunerID.ToString() + "ALastDChannel", 0));
							if(ChannelNow != 0)
								SwitchChannel(ChannelNow, true);
							else
							{
								SwitchChannel(ChannelNow, false);
								ChannelUp();
							}
						}
					}

                }
                else
                {
                    // Preview failure uses the same cleanup as init failure but never exits the
                    // process.
                    InitWindow.MainPanel.WriteErrorMessage("Start preview fail");
                    StatusMessage = "Start preview fail.";
                    analogTV = null;
                    InitWindow.StartForm.lbStatus.Content = StatusMessage;
                    InitWindow.MainPanel.Close_ATV(DeviceID, AtunerID);
                    return false;
                }

                // Same one-second blocking sleep as the reconfigure path, before the form is
                // shown.
                Thread.Sleep(1000);
                Visible = true;
                return true;
            }
            
            // Reached only when the device has no analog info. The form stays hidden, and
            // Close_ATV is not called on this path.
            return false;
        }
        #endregion

        #region LoadChannelTable
        /// <summary>
        /// Read channel table to memory
        /// </summary>
        /// <param name="it">Antenna or Cable</param>
        private void LoadChannelTable(AnalogInputType it)
        {

            // The input type picks the table file, SettingFolder\ChannelTable\Antenna.ini or
            // Cable.ini, and sets exactly one of the two mode flags.
            String default_CHANNEL_NAME = "Antenna";
            if (it == AnalogInputType.aitAntenna)
            {
                default_CHANNEL_NAME = "Antenna";
                isAntennaMode = true;
                isCableMode = false;
            }
            else
            {
                default_CHANNEL_NAME = "Cable";
                isAntennaMode = false;
                isCableMode = true;
            }

            // When the table file is missing and the start form is enabled, the start form is
            // disabled and the setup wizard is shown for this device. The method then carries on
            // to read the table whether or not the file now exists.
            if (!File.Exists(InitWindow.SettingFolder + "\\ChannelTable\\" + default_CHANNEL_NAME + ".ini"))
            {
                if (InitWindow.StartForm.IsEnabled)
                {
                    InitWindow.StartForm.IsEnabled = false;
                    InitWindow.SetupWizard.Owner = InitWindow.StartForm;
                    InitWindow.SetupWizard.Visibility = System.Windows.Visibility.Visible;
                    InitWindow.SetupWizard.bNeedChanged = false;
                    InitWindow.SetupWizard.ShowAnalog(DeviceID, default_CHANNEL_NAME);
                }
            }

            this.ChannelConfig = new chConfig(InitWindow.SettingFolder + "\\ChannelTable\\");
            // The total count sizes aInfo, and getRecordbyFilename then fills that array through
            // the ref argument.
            int scanTableTotalCount = this.ChannelConfig.getTotalChannelCount(InitWindow.SettingFolder, "\\ChannelTable\\" + default_CHANNEL_NAME + ".ini");

            aInfo = new AnalogCHInfo[scanTableTotalCount];

            // Only the record read and the channel switches sit inside the try. On failure, a
            // localised message is shown and the error is logged, while aInfo keeps the array
            // allocated above.
            try
            {
                this.ChannelConfig.getRecordbyFilename(InitWindow.SettingFolder, "\\ChannelTable\\" + default_CHANNEL_NAME + ".ini", ref aInfo);

                SetChannelList();

                // A ChannelNow of -1 means no current channel. In that case the registry's last
                // channel is used, or channel 0 when the key is missing. Any failed switch clears
                // the channel label.
                if (ChannelNow != -1)
                {
                    if (!SwitchChannel(ChannelNow, false))
                    {
                        InitWindow.StartForm.lbChannel.Content = string.Empty;
                    }
                }
                else
                {
                    RegistryKey gReg;
                    gReg = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (gReg != null)
                    {
                        int channel = Convert.ToInt32(gReg.GetValue(DeviceID.ToString() + AtunerID.ToString() + "ALastDChannel", 0));
                        if (!SwitchChannel(channel, false))
                        {
                            InitWindow.StartForm.lbChannel.Content = string.Empty;
                        }
                    }
                    else
                    {
                        if (!SwitchChannel(0, false))
                        {
                            InitWindow.StartForm.lbChannel.Content = string.Empty;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(Utility.GetLanuageString("LoadTableError","Load channel table error and please scan again."));
                InitWindow.MainPanel.WriteErrorMessage("Load +" + default_CHANNEL_NAME + "channel table error: " + exc.Message);
            }
           
        }
        #endregion
        #endregion

        #region menu
        private void msiStopChannelPreview_Click(object sender, EventArgs e)
        {
            // The menu item simply ends any running preview.
            StopChannelPreview();
        }
        #region ChannelPreview
        /// <summary>
        /// For Stop Channel ScanChannel Timer
        /// </summary>
        public void StopChannelPreview()
        {
            // Does nothing unless the preview timer is running. Otherwise it restores TopPanel,
            // moves plTV back to the top-left corner, sets the status to Live and frees the
            // preview images. A maximized form gets SetFullScreen again.
            if (ChPreviewtimer.Enabled)
            {
                TopPanel.Visible = true;
                ChPreviewtimer.Enabled = false;
                plTV.Left = 0;
                plTV.Top = 0;
                UpdateATVStatus(eATVStatus.Live);
                FreeImageList();

                if (WindowState == FormWindowState.Maximized)
                    SetFullScreen();
            }
        }

        private void msi3x3_Click(object sender, EventArgs e)
        {
            // The layout menu handlers store a code under "ChannelPreview Type": 0 for O-type, 1
            // for L-type, and 2, 3 and 4 for the 3x3, 4x4 and 5x5 grids. They then call
            // ChannelPreview, which reads the code back. If preview is already running, that call
            // stops it instead, but the new code stays stored.
            RegistryKey regKey;
            regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (regKey != null)
            {
                regKey.SetValue("ChannelPreview Type", 2);
            }
            ChannelPreview();
        }

        private void msi4x4_Click(object sender, EventArgs e)
        {
            RegistryKey regKey;
            regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (regKey != null)
            {
                regKey.SetValue("ChannelPreview Type", 3);
            }
            ChannelPreview();
        }

        private void msi5x5_Click(object sender, EventArgs e)
        {
            RegistryKey regKey;
            regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (regKey != null)
            {
                regKey.SetValue("ChannelPreview Type", 4);
            }
            ChannelPreview();
        }

        private void msiLType_Click(object sender, EventArgs e)
        {
            RegistryKey regKey;
            regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (regKey != null)
            {
                regKey.SetValue("ChannelPreview Type", 1);
            }
            ChannelPreview();
        }

        private void msiOType_Click(object sender, EventArgs e)
        {
            RegistryKey regKey;
            regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (regKey != null)
            {
                regKey.SetValue("ChannelPreview Type", 0);
            }
            ChannelPreview();
        }

        /// <summary>
        /// Channel Preview 3 by 3
        /// </summary>
        public void CP3x3()
        {
            // Needs a graph, a non-empty channel table and a current channel; otherwise any
            // running preview is stopped. b345 marks the square grid layouts. plTV shrinks to one
            // cell of a num by num grid; for example, a 900x600 form gives 300x200 cells. Preview
            // starts from ChannelNow.
            if (analogTV != null && aInfo.Length > 0 && ChannelNow != -1)
            {
                b345 = true;
                num = 3;
                ImageIndex = 0;
                CreateImageList(num);
                iLeft = this.Width / num;
                iTop = this.Height / num;
                plTV.Width = iLeft;
                plTV.Height = iTop;
                x = 1;
                y = 0;
                plTV.Left = 0;
                plTV.Top = 0;
                previewch = ChannelNow;
                ChPreviewtimer.Enabled = true;
            }
            else
                StopChannelPreview();
        }
        /// <summary>
        /// Channel Preview 4 by 4
        /// </summary>
        public void CP4x4()
        {
            // Same as the 3x3 grid with num 4; a 900x600 form gives 225x150 cells.
            if (analogTV != null && aInfo.Length > 0 && ChannelNow != -1)
            {
                b345 = true;
                num = 4;
                ImageIndex = 0;
                CreateImageList(num);
                iLeft = this.Width / num;
                iTop = this.Height / num;
                plTV.Width = iLeft;
                plTV.Height = iTop;
                x = 1;
                y = 0;
                plTV.Left = 0;
                plTV.Top = 0;
                previewch = ChannelNow;
                ChPreviewtimer.Enabled = true;
            }
            else
                StopChannelPreview();
        }
        /// <summary>
        /// Channel Preview 5 by 5
        /// </summary>
        public void CP5x5()
        {
            // Same as the 3x3 grid with num 5; a 900x600 form gives 180x120 cells.
            if (analogTV != null && aInfo.Length > 0 && ChannelNow != -1)
            {
                b345 = true;
                num = 5;
                ImageIndex = 0;
                CreateImageList(num);
                iLeft = this.Width / num;
                iTop = this.Height / num;
                plTV.Width = iLeft;
                plTV.Height = iTop;
                x = 1;
                y = 0;
                plTV.Left = 0;
                plTV.Top = 0;
                previewch = ChannelNow;
                ChPreviewtimer.Enabled = true;
            }
            else
                StopChannelPreview();
        }
        /// <summary>
        /// Channel Preview L-Type 
        /// </summary>
        public void CPLType()
        {
            // In the L layout, plTV covers two thirds of the width and height, offset one third
            // from the left. For example, a 900x600 form gives iLeft 300, and plTV becomes 600x400
            // at (300,0). TopPanel is placed exactly over plTV.
            if (analogTV != null && aInfo.Length > 0 && ChannelNow != -1)
            {
                b345 = false;
                num = 5;
                ImageIndex = 0;
                CreateLImageList();
                iLeft = this.Width / 3;
                plTV.Width = iLeft * 2;
                iTop = this.Height / 3;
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
                StopChannelPreview();
        }
        /// <summary>
        /// Channel Preview O-Type 
        /// </summary>
        public void CPOType()
        {
            // In the O layout, plTV is a one-third cell at the centre position (iLeft, iTop). num
            // is 8, the count of cells around the centre cell of a 3x3 layout. TopPanel again
            // covers plTV.
            if (analogTV != null && aInfo.Length > 0 && ChannelNow != -1)
            {
                b345 = false;
                num = 8;
                ImageIndex = 0;
                CreateCircleImageList();
                iLeft = this.Width / 3;
                plTV.Width = iLeft;
                iTop = this.Height / 3;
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
                StopChannelPreview();
        }

        /// <summary>
        /// For Channel ScanChannel Timer
        /// </summary>
        public void ChannelPreview()
        {
            // Acts as a toggle: while preview mode is on, a call only stops it.
            if (isChannelPreviewMode == true)
            {
                StopChannelPreview();
                return;
            }

            // Preview starts only in live mode with channels and a current channel, and only when
            // the registry key exists.
            if (isLiveMode && aInfo.Length > 0 && ChannelNow != -1)
            {
                RegistryKey regKey;
                regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (regKey != null)
                {
                    PanelForm.ChannelPreviewType cpType = PanelForm.ChannelPreviewType.CycleType;
                    cpType = (PanelForm.ChannelPreviewType)regKey.GetValue("ChannelPreview Type", 0);
                    // The stored interval code maps 0 to 3 s, 1 to 5 s, 2 to 10 s, 3 to 15 s and 4
                    // to 30 s. A missing value defaults to code 1, and any other code also gives 5
                    // s.
                    switch (Convert.ToInt32(regKey.GetValue("ChannelPreview Interval", 1)))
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
                    // The form is made full screen before the layout runs, because each layout
                    // divides the form's Width and Height.
                    if (WindowState != FormWindowState.Maximized)
                        SetFullScreen();

                    // Moving ControlForm and SizeForm to a Top of -1000 takes them off the visible
                    // screen during preview.
                    ControlForm.Top = -1000;
                    SizeForm.Top = -1000;

                    UpdateATVStatus(eATVStatus.ChannelPreview);

                    // A type outside the five listed values starts no layout, although the status
                    // has already been set above.
                    switch (cpType)
                    {
                        case PanelForm.ChannelPreviewType.CycleType:
                            CPOType();
                            break;
                        case PanelForm.ChannelPreviewType.LType:
                            CPLType();
                            break;
                        case PanelForm.ChannelPreviewType.x3:
                            CP3x3();
                            break;
                        case PanelForm.ChannelPreviewType.x4:
                            CP4x4();
                            break;
                        case PanelForm.ChannelPreviewType.x5:
                            CP5x5();
                            break;
                    }
                }
            }
        }
        #endregion ChannelPreview
        #endregion
    }
}
