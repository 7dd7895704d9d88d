/*
 * Builds and starts an analog capture preview for the slot chosen by DeviceID and CaptureID, using
 * the filter names and device paths stored for that slot in InitWindow.MainPanel.DevInformation.
 * The steps run in a fixed order: fill a FilterInfo, construct the AnalogCapture (with a line-in
 * filter read from the registry for line-in devices), call init with graphState and the plTV
 * handle, apply setup for UTH5x or HS USB mode, call startPreview, then choose the renderer, show
 * the form and its overlays, set focus, and apply audio, volume, source and resolution settings.
 * Each failure path clears capTV and returns false; only the path through a successful preview
 * returns true.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Threading;
using TalviVelUtility;
using System.Windows.Threading;

using System.Windows.Media;
using System.Windows;
using Application = System.Windows.Forms.Application;
using Rectangle = System.Drawing.Rectangle;
using UserControl = System.Windows.Controls.UserControl;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using Label = System.Windows.Controls.Label;
using ListView = System.Windows.Controls.ListView;
using Message = System.Windows.Forms.Message;
using MessageBox = System.Windows.Forms.MessageBox;
using Panel = System.Windows.Controls.Panel;
using RadioButton = System.Windows.Controls.RadioButton;
using TextBox = System.Windows.Controls.TextBox;
using ToolTip = System.Windows.Controls.ToolTip;
using Binding = System.Windows.Data.Binding;
using DataFormat = System.Windows.DataFormat;
using DragDropEffects = System.Windows.DragDropEffects;
using DragEventArgs = System.Windows.DragEventArgs;
using FocusManager = System.Windows.Input.FocusManager;
using Mouse = System.Windows.Input.Mouse;
using Point = System.Windows.Point;
using Size = System.Windows.Size;
using UIElement = System.Windows.UIElement;


using System.Windows.Input;

using System.Windows.Interop;
using System.Linq;
using VelneBex;

namespace VelneBex
{
    public partial class CaptureTVForm : Form
    {
        /// <summary>
        /// Reads DeviceID, CaptureID, graphState, plTV, rResolution and the timers from the form's
        /// other partial parts. Returns true only after startPreview reports success.
        /// </summary>
        private bool Launch_CaptureTV()
        {

            // With no analog entries for this device there is nothing to build, so control goes
            // straight to the final return false without touching capTV or the status label.
            if (InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo.Count > 0)
            {

                // FilterInfo collects the name and device path of each filter that the
                // AnalogCapture constructor receives.
                TalviVel.GC.AnalogType.FilterInfo Info = new TalviVel.GC.AnalogType.FilterInfo();

                // Each name and path is copied pairwise from the same AnalogInfo[CaptureID] entry,
                // so both values describe one capture slot.
                Info.pTvTunerName = InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[CaptureID].TVTunerFilter;
                Info.pTvAudioName = InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[CaptureID].TVAudioFilter;
                Info.pCrossbarName = InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[CaptureID].CrossbarFilter;
                Info.pVideoCaptureName = InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[CaptureID].CaptureFilter;
                Info.pTvTunerDevicePath = InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[CaptureID].TVTunerPath;
                Info.pTvAudioDevicePath = InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[CaptureID].TVAudioPath;
                Info.pCrossbarDevicePath = InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[CaptureID].CrossbarPath;
                Info.pVideoCaptureDevicePath = InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[CaptureID].CapturePath;

                // The USB audio filter is attached only when the crossbar filter name contains one
                // of these literal substrings or the configured USB audio filter name. Only the
                // last test lowercases both sides, so it ignores case while the literal tests are
                // case-sensitive. For example, "ABC 2861 Crossbar" matches.
                if (InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[CaptureID].CrossbarFilter.Contains("Roxio") ||
                     InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[CaptureID].CrossbarFilter.Contains("2861") ||
                     InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[CaptureID].CrossbarFilter.Contains("2881") ||
                     InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[CaptureID].CrossbarFilter.Contains("GAMECAP") ||
                     InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[CaptureID].CrossbarFilter.Contains("2828x") ||
                     InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[CaptureID].CrossbarFilter.Contains("28480") ||
                 InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[CaptureID].CrossbarFilter.ToLower().Contains(InitWindow.MainPanel.USBAudioFilterName.ToLower()))
                {
                    // The null checks leave pUSBAudioName and pUSBAudioDevicePath at their
                    // FilterInfo defaults when the slot has no audio capture entry.
                    if (InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[CaptureID].AudioCapture != null)
                    {
                        Info.pUSBAudioName = InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[CaptureID].AudioCapture;
                    }
                    if (InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[CaptureID].AudioCapturePath != null)
                    {
                        Info.pUSBAudioDevicePath = InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[CaptureID].AudioCapturePath;
                    }
                }

                // Declared outside the try because it is reopened after the preview starts, to
                // read the audio output and volume.
                RegistryKey rkApp1;
                try
                {
                    // Devices that are not line-in get an empty line-in filter name and input 0.
                    if (InitWindow.MainPanel.isLineInDeivce == false)
                    {
                        capTV = new TalviVel.GC.AnalogCapture(Info, string.Empty, 0);
                    }
                    else
                    {
                        rkApp1 = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                        if (rkApp1 != null)
                        {
                            // The registry value names join DeviceID and CaptureID as decimal text
                            // before the suffix. For example, DeviceID 1 and CaptureID 0 give
                            // "10LineInFilter" and "10LineInInput".
                            InitWindow.MainPanel.LineInFilterName = Convert.ToString(rkApp1.GetValue(DeviceID.ToString() + CaptureID.ToString() + "LineInFilter", string.Empty));
                            InitWindow.MainPanel.LineInInput = Convert.ToInt32(rkApp1.GetValue(DeviceID.ToString() + CaptureID.ToString() + "LineInInput", 0));
                        }
                        // When no line-in filter has been chosen, the start form is disabled and
                        // the setup wizard is shown with the start form as its owner. This slot's
                        // CaptureTVForm entry is cleared directly, and unlike the other failure
                        // paths Close_CaptureTV is not called.
                        if (InitWindow.MainPanel.LineInFilterName == string.Empty)
                        {
                            InitWindow.StartForm.IsEnabled = false;
                            InitWindow.SetupWizard.Owner = InitWindow.StartForm;
                            InitWindow.SetupWizard.Visibility = Visibility.Visible;
                            capTV = null;
                            InitWindow.MainPanel.DeviceNow[DeviceID].CaptureTVForm[CaptureID] = null;
                            return false;
                        }
                        capTV = new TalviVel.GC.AnalogCapture(Info, InitWindow.MainPanel.LineInFilterName, InitWindow.MainPanel.LineInInput);
                    }
                }
                catch (Exception exc)
                {
                    // Exceptions from the constructor or the registry reads end here. The error is
                    // logged, the status label is updated and the slot is closed through
                    // Close_CaptureTV.
                    InitWindow.MainPanel.WriteErrorMessage("Create Error: " + exc.Message);
                    StatusMessage = "Create Error";
                    InitWindow.StartForm.lbStatus.Content = StatusMessage;
                    capTV = null;
                    InitWindow.MainPanel.Close_CaptureTV(DeviceID, CaptureID);
                    return false;
                }
                // DoEvents pumps pending Windows Forms messages between creating the graph and
                // initialising it.
                Application.DoEvents();

                int returnValue;

                try
                {
                    TalviVelUtility.Utility.OutputDebugMessage("capTV.init start");

                    // init receives graphState and the native handle of plTV. A return of zero is
                    // success; any other value is treated as failure.
                    returnValue = capTV.init(graphState, plTV.Handle);

                    TalviVelUtility.Utility.OutputDebugMessage("capTV.init 1");

                    Application.DoEvents();

                    TalviVelUtility.Utility.OutputDebugMessage("capTV.init 2");

                    // Only the debug trace runs on success; execution continues after the try
                    // block.
                    if (returnValue == 0)
                    {
                        TalviVelUtility.Utility.OutputDebugMessage("capTV.init 3");
                    }
                    else
                    {
                        // When init returns nonzero, the user sees the localized "CheckAVStandard"
                        // string (falling back to "Init Fail.") before cleanup. In game mode or
                        // no-panel mode the process then exits with code 0 instead of returning.
                        MessageBox.Show(Utility.GetLanuageString("CheckAVStandard", "Init Fail."));
                        InitWindow.MainPanel.WriteErrorMessage("Init Fail");
                        StatusMessage = "Init Fail";
                        capTV = null;
                        InitWindow.StartForm.lbStatus.Content = StatusMessage;
                        InitWindow.MainPanel.Close_CaptureTV(DeviceID, CaptureID);
                        if (InitWindow.MainPanel.isGameMode || InitWindow.MainPanel.isNoPanelMode)
                        {
                            Environment.Exit(0);
                        }
                        return false;
                    }
                }
                catch (Exception exc)
                {
                    // An exception thrown by init is cleaned up like a nonzero return, but without
                    // the message box and without exiting the process.
                    InitWindow.MainPanel.WriteErrorMessage("Init Error: " + exc.Message);
                    StatusMessage = "Init Error";
                    capTV = null;
                    InitWindow.StartForm.lbStatus.Content = StatusMessage;
                    InitWindow.MainPanel.Close_CaptureTV(DeviceID, CaptureID);
                    return false;
                }

                #region UT H5 video preview
                // For UTH5x, "PreviewResolution" holds WIDTHxHEIGHT. For example, "1280x720" split
                // on 'x' gives width 1280 and height 720. These are applied as the resolution and
                // as the downscale target at 30 with a last argument of 0. An empty value passes 0
                // and 0. stopPreview and enableTS then run before the shared startPreview below.
                if (InitWindow.MainPanel.isUTH5x)
                {
                    RegistryKey rkApp;
                    string sPreviewRes;

                    rkApp = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    sPreviewRes = String.Empty;
                    var PreviewRes = new TalviVel.GC.AnalogType.Resolution();
                    if (rkApp != null)
                    {
                        sPreviewRes = rkApp.GetValue("PreviewResolution", string.Empty).ToString();
                        rkApp.Close();
                    }
                    if (sPreviewRes != "")
                    {
                        // The value must be exactly two integers separated by 'x'; element 0 is
                        // the width and element 1 is the height.
                        var sResAry = sPreviewRes.Split('x');
                        PreviewRes.width = Convert.ToInt32(sResAry[0]);
                        PreviewRes.height = Convert.ToInt32(sResAry[1]);
                        capTV.setResolution(PreviewRes);
                        capTV.setDownScaleFramerate(PreviewRes.width, PreviewRes.height, 30, 0);
                    }
                    else
                    {
                        capTV.setDownScaleFramerate(0, 0, 30, 0);
                    }
                    capTV.stopPreview();
                    capTV.enableTS();
                }
                #endregion
                else if (InitWindow.MainPanel.isHSUsbmode) // HS Usb Mode
                {
                    // HS USB mode selects source 0 and calls setUsbmodeApi(0) twice, 300 ms apart,
                    // before any source-specific setup. The blocking sleep runs on the calling
                    // thread.
                    capTV.SwitchSource(0);
                    capTV.setUsbmodeApi(0);
                    Thread.Sleep(300);
                    capTV.setUsbmodeApi(0);
                    // For YPbPr, the CheUsbmodeRes argument depends on the registry flag
                    // "TVConnected": 2 when true, 1 when false or missing. The source is then
                    // switched to 1. If the key cannot be opened, none of this runs and
                    // CheckResValue keeps its earlier value.
                    if (graphState.videoSource == TalviVel.GC.AnalogType.VideoSource.vidSrcYPbPr)
                    {
                        RegistryKey rkApp;
                        bool bYPbPrConnect;
                        rkApp = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                        if (rkApp != null)
                        {
                            bYPbPrConnect = Convert.ToBoolean(rkApp.GetValue("TVConnected", false));
                            if (bYPbPrConnect)
                            {
                                CheckResValue = capTV.CheUsbmodeRes(2);
                            }
                            else
                            {
                                CheckResValue = capTV.CheUsbmodeRes(1);
                            }
                            capTV.SwitchSource(1);
                            capTV._Control9534(1, 0);
                        }

                    }
                    else if (graphState.videoSource == TalviVel.GC.AnalogType.VideoSource.vidSrcSerialDigital)
                    {
                        // Serial digital uses CheUsbmodeRes(0) and stays on source 0.
                        CheckResValue = capTV.CheUsbmodeRes(0);
                        capTV.SwitchSource(0);
                        capTV._Control9534(1, 1);
                    }

                    // One-second blocking wait before the final control sequence; the UI does not
                    // process messages during it.
                    Thread.Sleep(1000);

                    // These four calls run whichever source branch ran, including when neither
                    // matched.
                    capTV._Control9534(0, 1);
                    capTV._Control9534(3, 0);
                    capTV._Control9534(2, 1);
                    capTV._Control9534(6, 1);
                }

                // startPreview runs for every mode; zero means success.
                var hResult = capTV.startPreview();

                // Mute(1, false) is applied before the result is checked. The four known video
                // sources later call Mute(0, true) after their status is updated.
                Mute(1, false);
                Application.DoEvents();

                if (hResult == 0)
                {
                    #region Set VMR Type
                    // For UTH5x, the chosen renderer is also written back to registry "VMRType": 0
                    // with EVR, 2 with VMR7. When the acceleration checkbox is enabled and
                    // "HardwareAcceleration" is 1, VMR7 is used with changeSpecialFilter(1, ...).
                    // Otherwise isSWConnectVMRFlag chooses between EVR and VMR7, followed by
                    // changeSpecialFilter(0, ...).
                    if (InitWindow.MainPanel.isUTH5x)
                    {
                        RegistryKey rkUTHAPP;

                        rkUTHAPP = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);

                        if (InitWindow.MainPanel.isHardwareAccelerationCheckboxEnable)
                        {
                            // isHardwareAcceleration is overwritten from the registry on every
                            // launch and defaults to 0 when the value is missing.
                            InitWindow.MainPanel.isHardwareAcceleration = Convert.ToInt32(rkUTHAPP.GetValue("HardwareAcceleration", 0));
                            if (InitWindow.MainPanel.isHardwareAcceleration == 1)
                            {
                                rkUTHAPP.SetValue("VMRType", 2);
                                capTV.setVRType(TalviVel.GC.AnalogType.VideoRenderType.vrtVMR7);
                                capTV.changeSpecialFilter(1, "{A2983DA7-B9BC-4a95-A60F-B4BFF2EB3CF5}");
                            }
                            else
                            {
                                if (InitWindow.MainPanel.isSWConnectVMRFlag)
                                {
                                    rkUTHAPP.SetValue("VMRType", 0);
                                    capTV.setVRType(TalviVel.GC.AnalogType.VideoRenderType.vrtEVR);
                                }
                                else
                                {
                                    rkUTHAPP.SetValue("VMRType", 2);
                                    capTV.setVRType(TalviVel.GC.AnalogType.VideoRenderType.vrtVMR7);
                                }
                                capTV.changeSpecialFilter(0, "{6F697AD2-F390-4aa1-A3E5-08A811797C8E}");
                            }

                        }
                        else
                        {
                            if (InitWindow.MainPanel.isSWConnectVMRFlag)
                            {
                                rkUTHAPP.SetValue("VMRType", 0);
                                capTV.setVRType(TalviVel.GC.AnalogType.VideoRenderType.vrtEVR);
                            }
                            else
                            {
                                rkUTHAPP.SetValue("VMRType", 2);
                                capTV.setVRType(TalviVel.GC.AnalogType.VideoRenderType.vrtVMR7);
                            }
                            capTV.changeSpecialFilter(0, "{6F697AD2-F390-4aa1-A3E5-08A811797C8E}");
                        }
                    }
                    else if (!InitWindow.MainPanel.isHU347 && !InitWindow.MainPanel.isHU370)
                    {
                        // Devices other than UTH5x, HU347 and HU370 compare the stored VMRType (0
                        // EVR, 1 VMR9, 2 VMR7) with the renderer reported by getVRType. setVRType
                        // is called only when the two differ. A missing value converts to 0,
                        // meaning EVR.
                        RegistryKey rkApp;
                        int iVMRType;

                        rkApp = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                        if (rkApp != null)
                        {
                            iVMRType = Convert.ToInt32(rkApp.GetValue("VMRType"));
                            // The initial EVR value is required because the variable is passed by
                            // ref to getVRType.
                            TalviVel.GC.AnalogType.VideoRenderType VRType = TalviVel.GC.AnalogType.VideoRenderType.vrtEVR;
                            capTV.getVRType(ref VRType);
                            switch (VRType)
                            {
                                // An overlay renderer is left unchanged whatever VMRType is
                                // stored.
                                case TalviVel.GC.AnalogType.VideoRenderType.vrtOverlay:
                                    break;
                                case TalviVel.GC.AnalogType.VideoRenderType.vrtEVR:
                                    #region//switch VMR
                                    // Example: the current renderer is EVR and the stored VMRType
                                    // is 1, so it switches to VMR9. A stored 0 matches the current
                                    // renderer and nothing is called.
                                    if (iVMRType == 1)
                                    {
                                        capTV.setVRType(TalviVel.GC.AnalogType.VideoRenderType.vrtVMR9);
                                    }
                                    else if (iVMRType == 2)
                                    {
                                        capTV.setVRType(TalviVel.GC.AnalogType.VideoRenderType.vrtVMR7);
                                    }
                                    #endregion
                                    break;
                                case TalviVel.GC.AnalogType.VideoRenderType.vrtVMR9:
                                    #region//switch VR VMR
                                    // Example: the current renderer is VMR9 and the stored VMRType
                                    // is 0, so it switches to EVR.
                                    if (iVMRType == 0)
                                    {
                                        capTV.setVRType(TalviVel.GC.AnalogType.VideoRenderType.vrtEVR);
                                    }
                                    else if (iVMRType == 2)
                                    {
                                        capTV.setVRType(TalviVel.GC.AnalogType.VideoRenderType.vrtVMR7);
                                    }
                                    #endregion
                                    break;
                                case TalviVel.GC.AnalogType.VideoRenderType.vrtVMR7:
                                    #region//switch VR VMR9
                                    // Example: the current renderer is VMR7 and the stored VMRType
                                    // is 1, so it switches to VMR9.
                                    if (iVMRType == 0)
                                    {
                                        capTV.setVRType(TalviVel.GC.AnalogType.VideoRenderType.vrtEVR);
                                    }
                                    else if (iVMRType == 1)
                                    {
                                        capTV.setVRType(TalviVel.GC.AnalogType.VideoRenderType.vrtVMR9);
                                    }
                                    #endregion
                                    break;
                                default:
                                    break;

                            }
                        }
                    }
                    #endregion
                    // The signal timer starts here only for standard devices. UTH5x and HS USB
                    // start it further down with their own intervals of 3000 and 2000 ms.
                    if (!InitWindow.MainPanel.isUTH5x && !InitWindow.MainPanel.isHSUsbmode)
                    {
                        Signaltimer.Enabled = true;
                    }

                    // The form, the OSD overlay and the scroll overlay are made visible only after
                    // a successful preview.
                    Visible = true;
                    OSDForm.Visibility = Visibility.Visible;
                    ScrollForm.Visibility = Visibility.Visible;
                    // Focus moves to this analog capture slot, and every tuner focus ID is set to
                    // -1 so that only the capture ID is active. ATVCount rises by one per
                    // successful launch.
                    InitWindow.MainPanel.FocusDeviceID = DeviceID;
                    InitWindow.MainPanel.FocusAtunerID = -1;
                    InitWindow.MainPanel.FocusDtunerID = -1;
                    InitWindow.MainPanel.FocusTtunerID = -1;
                    InitWindow.MainPanel.FocusFtunerID = -1;
                    InitWindow.MainPanel.FocusPtunerID = -1;
                    InitWindow.MainPanel.FocusCaptureID = CaptureID;
                    InitWindow.MainPanel.ATVCount++;
                    Focus();
                    InitWindow.MainPanel.CheckFocus();
                    // The size handler is invoked with null sender and null arguments to lay out
                    // the video for the current size, so it must not depend on them.
                    TVForm_SizeChanged(null, null);
                    string AudioOutput = string.Empty;
                    int CrVolume;
                    rkApp1 = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (rkApp1 != null)
                    {
                        // The audio output uses the same concatenated key scheme with the
                        // "AAudioOutput" suffix. A missing value becomes an empty string.
                        AudioOutput = Convert.ToString(rkApp1.GetValue(DeviceID.ToString() + CaptureID.ToString() + "AAudioOutput"));

                        // The audio renderer is set only for standard devices. Conexant and HDMI
                        // capture cards fall back to "Default WaveOut Device" when no output is
                        // stored; other devices pass the stored value even when it is empty.
                        if (!InitWindow.MainPanel.isUTH5x && !InitWindow.MainPanel.isHSUsbmode)
                        {
                            if (InitWindow.MainPanel.DeviceIs[DeviceID].Conexant || InitWindow.MainPanel.DeviceIs[DeviceID].HDMICaptureCard)
                            {
                                if (AudioOutput == string.Empty)
                                {
                                    capTV.setAudioRender("Default WaveOut Device");
                                }
                                else
                                {
                                    capTV.setAudioRender(AudioOutput);
                                }
                            }
                            else
                            {
                                capTV.setAudioRender(AudioOutput);
                            }
                        }


                        // "crVolume" is applied in every mode whenever the key opens, defaulting
                        // to 0.
                        CrVolume = Convert.ToInt32(rkApp1.GetValue("crVolume", "0"));
                        capTV.setVolume(CrVolume);
                    }
                    // The source status update and Mute(0, true) run only for these four sources;
                    // any other source keeps the state set by Mute(1, false).
                    if (graphState.videoSource == TalviVel.GC.AnalogType.VideoSource.vidSrcComposite)
                    {
                        UpdateSourceStatus(eSource.Composite);
                        Mute(0, true);
                    }
                    else if (graphState.videoSource == TalviVel.GC.AnalogType.VideoSource.vidSrcSVideo)
                    {
                        UpdateSourceStatus(eSource.S_Video);
                        Mute(0, true);
                    }
                    else if (graphState.videoSource == TalviVel.GC.AnalogType.VideoSource.vidSrcYPbPr)
                    {
                        UpdateSourceStatus(eSource.YPBPR);
                        Mute(0, true);
                    }
                    else if (graphState.videoSource == TalviVel.GC.AnalogType.VideoSource.vidSrcSerialDigital)
                    {
                        UpdateSourceStatus(eSource.SerialDigital);
                        Mute(0, true);
                    }
                    // UTH5x relabels the serial digital menu item as HDMI, polls the signal every
                    // 3000 ms and sets quality 0. HS600 also starts the button-check and IR
                    // timers.
                    if (InitWindow.MainPanel.isUTH5x)
                    {
                        msiSerialDigital.Text = Utility.GetLanuageString("HDMI", "HDMI");
                        Signaltimer.Interval = 3000;
                        Signaltimer.Enabled = true;

                        capTV.setQuality(0);

                        if (InitWindow.MainPanel.isHS600)
                        {
                            tmCheckButton.Enabled = true;
                            tmIRControl.Enabled = true;
                        }
                    }
                    else if (InitWindow.MainPanel.isHSUsbmode)
                    {
                        // HS USB pumps messages, relabels the same menu item and polls the signal
                        // every 2000 ms.
                        Application.DoEvents();
                        msiSerialDigital.Text = Utility.GetLanuageString("HDMI", "HDMI");
                        Signaltimer.Interval = 2000;
                        Signaltimer.Enabled = true;
                    }
                    else
                    {
                        // For standard devices, "PreviewResolution" is read again. When present,
                        // rResolution is first filled through the focused form's capTV, which is
                        // this form because the focus IDs were just set, and then its width and
                        // height are overwritten.
                        RegistryKey rkApp;
                        string sPreviewRes;

                        rkApp = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                        sPreviewRes = String.Empty;
                        if (rkApp != null)
                        {
                            sPreviewRes = rkApp.GetValue("PreviewResolution", string.Empty).ToString();
                            rkApp.Close();
                        }
                        if (sPreviewRes != "")
                        {
                            var sResAry = sPreviewRes.Split('x');

                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].capTV.getResolution(rResolution);
                            rResolution.width = Convert.ToInt32(sResAry[0]);
                            rResolution.height = Convert.ToInt32(sResAry[1]);


                        }
                        // setResolution runs even with no stored value, applying rResolution as it
                        // currently stands.
                        capTV.setResolution(rResolution);

                    }
                    // Looks up a top-level window by its exact title. A nonzero handle means it
                    // exists, and it is sent message 0x251f with both parameters zero.
                    var dwResult = Utility.FindWindow(null, "Schedule Agent");
                    if (dwResult != 0)
                    {
                        Utility.SendMessage(dwResult, 0x251f, 0, 0);
                    }
                }
                else
                {
                    // A nonzero startPreview result gets the same cleanup as an init failure,
                    // without the message box or process exit.
                    InitWindow.MainPanel.WriteErrorMessage("Start preview fail");
                    StatusMessage = "Start preview fail.";
                    capTV = null;
                    InitWindow.StartForm.lbStatus.Content = StatusMessage;
                    InitWindow.MainPanel.Close_CaptureTV(DeviceID, CaptureID);
                    return false;
                }

                // Reached only when startPreview succeeded and all post-start setup completed.
                return true;
            }
            // Reached only when the device has no analog entries.
            return false;
        }
    }
}
