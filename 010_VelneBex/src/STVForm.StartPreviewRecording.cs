/*
 * Starts a satellite tuner session on this form, runs a timed channel preview that tiles snapshots
 * over the window, and starts or stops recording. ExecuteSTV creates satelliteTV from the device's
 * digital entry for StunerID. It loads the DVBS.ini channel table into sInfo, restores the last
 * channel and renderer from the registry, then shows the video and overlay forms. ChannelPreview
 * reads a layout code, and a CP* method sets the shared grid fields (num, x, y, iLeft, iTop,
 * ImageIndex, previewch) and the pb boxes that ChPreviewtimer_Tick then walks one channel per
 * tick. Preview and Recording stay inactive while satelliteTV is null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Management;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.IO;
using System.Text.RegularExpressions;
using TalviVel.GC;

namespace VelneBex
{
    public partial class STVForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Returns true only when init returns 0 and setup finishes. It returns false when the
        /// device has no digital entry, when init throws, or when init returns nonzero; in game
        /// mode or no-panel mode those two failure paths exit the process instead.
        /// </summary>
        public bool ExecuteSTV()
        {
            int iRet = -1;
            string CountString = string.Empty; ;
            // With no digital entries nothing is created or shown and the method falls through to
            // return false.
            if (InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo.Count > 0)
            {
                satelliteTV = new TalviVel.GC.DVBT();
                // The suffix is added only when the device has more than one digital tuner, and
                // StunerID is zero-based, so tuner 0 shows as " #1".
                if (InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo.Count > 1)
                {
                    CountString = " #" + (StunerID+1).ToString();
                }
                StatusMessage = TalviVelUtility.Utility.GetLanuageString("STV", "STV") + CountString + " - " + TalviVelUtility.Utility.GetLanuageString("Startnow", "Start now");
                InitWindow.StartForm.lbStatus.Content = StatusMessage;

                try
                {
                    //If the receiver path is empty or the receiver equals the source, clear the receiver path
                    if (InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo[StunerID].ReceiverPath == string.Empty)
                    {
                        // The write goes into the shared DevInformation entry, so later starts of
                        // this tuner also see null rather than an empty string.
                        InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo[StunerID].ReceiverPath = null;
                    }
                    else if (InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo[StunerID].ReceiverFilter == InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo[StunerID].SourceFilter)
                    {
                        InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo[StunerID].ReceiverPath = null;
                    }

                    // init receives the source path, the possibly null receiver path and the DVBS
                    // source type as an int; only a return of 0 counts as success at the check
                    // below.
                    iRet = satelliteTV.init(InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo[StunerID].SourcePath, InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo[StunerID].ReceiverPath, Convert.ToInt32(PanelForm.DigitalSourceType.DVBS));
                    // The type code is 2 for NXP, 1 for EMPIA and 0 otherwise; NXP is tested
                    // first, so a device flagged as both gets 2.
                    if (InitWindow.MainPanel.DeviceIs[DeviceID].NXP_DVBS)
                    {
                        satelliteTV.setDVBSType(2);
                    }
                    else if (InitWindow.MainPanel.DeviceIs[DeviceID].EMPIA_DVBS)
                    {
                        satelliteTV.setDVBSType(1);
                    }
                    else
                    {
                        satelliteTV.setDVBSType(0);
                    }
                }
                catch (Exception Ex)
                {
                    // Any exception from init or setDVBSType takes this path: log it, drop the
                    // tuner object, release the STV slot in the main panel, then quit or return
                    // false.
                    InitWindow.MainPanel.WriteErrorMessage("STV init fail: " + Ex.Message);
                    satelliteTV = null;
                    InitWindow.MainPanel.Close_STV(DeviceID, StunerID);
                    if (InitWindow.MainPanel.isGameMode || InitWindow.MainPanel.isNoPanelMode)
                        Environment.Exit(0);
                    return false;
                }

                if (iRet == 0)
                {

                    // Pending window messages are pumped before the video is attached to plTV's
                    // handle and run, and again after.
                    Application.DoEvents();
                    satelliteTV.setOwner(plTV.Handle);
                    satelliteTV.run();
                    Application.DoEvents();

                    // With no saved DVBS channel table, the setup wizard opens on its DVBS page
                    // over a disabled start form; startup continues below without a table.
                    if (!File.Exists(InitWindow.SettingFolder + "\\ChannelTable\\DVBS.ini") && InitWindow.StartForm.IsEnabled)
                    {
                        InitWindow.StartForm.IsEnabled = false;
                        InitWindow.SetupWizard.Owner = InitWindow.StartForm;
                        InitWindow.SetupWizard.Visibility = System.Windows.Visibility.Visible;
                        InitWindow.SetupWizard.bNeedChanged = false;
                        InitWindow.SetupWizard.ShowDVBS(DeviceID);
                    }

                    // getTotalChannelCount sizes sInfo. Each record gets ten audio slots (PID,
                    // description, type) before getRecordbyFilename fills them by ref. A count of
                    // 0 leaves sInfo empty, which later blocks preview and channel-based naming
                    // through their sInfo.Length checks.
                    ChannelConfig = new ChannelConfig.chConfig(Application.StartupPath);
                    int count = ChannelConfig.getTotalChannelCount(InitWindow.SettingFolder, "\\ChannelTable\\DVBS.ini");
                    sInfo = new ChannelConfig.DVBSCHInfo[count];
                    for (int i = 0; i < count; i++)
                    {
                        sInfo[i].AudioPID = new System.Int64[10];
                        sInfo[i].AudioDescript = new System.String[10];
                        sInfo[i].AudioType = new System.Int32[10];
                    }

                    // The current program's audio list starts empty for this session.
                    tProgramInfo.Audio = new List<TalviVel.GC.DigitalType.AudioInfo>();
                    try
                    {
                        ChannelConfig.getRecordbyFilename(InitWindow.SettingFolder, "\\ChannelTable\\DVBS.ini", ref sInfo);
                        this.SetChannelList();
                    }
                    catch (Exception Ex)
                    {
                        // A table load failure is reported and logged but startup still continues,
                        // with sInfo left as allocated.
                        MessageBox.Show(TalviVelUtility.Utility.GetLanuageString("LoadTableError", "Load channel table error and please scan again."));
                        InitWindow.MainPanel.WriteErrorMessage("Load channel table error: " + Ex.Message);
                    }
                    // The last channel is stored per tuner under DeviceID and StunerID joined as
                    // text, so device 1 tuner 0 reads "10SLastDChannel". A missing value gives
                    // channel 0, and so does a missing key.
                    RegistryKey sk1 = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (sk1 != null)
                    {
                        SwitchChannel(Convert.ToInt32(sk1.GetValue(DeviceID.ToString() + StunerID.ToString() + "SLastDChannel", 0)));
                        SwitchChannel(Convert.ToInt32(sk1.GetValue(DeviceID.ToString() + StunerID.ToString() + "SLastDChannel", 0)));
                    }
                    else
                    {
                        SwitchChannel(0);
                    }

                    RegistryKey sk2 = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (sk2 != null)
                    {
                        // A missing VMRType value comes back null, and Convert.ToInt32(null) is 0,
                        // which maps to VMR9.
                        int vmrtype = Convert.ToInt32(sk1.GetValue("VMRType"));
                        TalviVel.GC.DigitalType.VideoRendererType eOldVMRType = TalviVel.GC.DigitalType.VideoRendererType.VMR9;
                        satelliteTV.getVideoRendererType(ref eOldVMRType);
                        // The stored number maps to a renderer as 0 = VMR9, 1 = EVR, 2 = VR.
                        // setVideoRendererType is called only when that differs from the current
                        // renderer; a DEFAULT current renderer is left unchanged.
                        switch (eOldVMRType)
                        {
                            case TalviVel.GC.DigitalType.VideoRendererType.VR:
                                if (vmrtype == 0)
                                {
                                    satelliteTV.setVideoRendererType(TalviVel.GC.DigitalType.VideoRendererType.VMR9);
                                }
                                else if (vmrtype == 1)
                                {
                                    satelliteTV.setVideoRendererType(TalviVel.GC.DigitalType.VideoRendererType.EVR);
                                }
                                break;
                            case TalviVel.GC.DigitalType.VideoRendererType.VMR9:
                                if (vmrtype == 1)
                                {
                                    satelliteTV.setVideoRendererType(TalviVel.GC.DigitalType.VideoRendererType.EVR);
                                }
                                else if (vmrtype == 2)
                                {
                                    satelliteTV.setVideoRendererType(TalviVel.GC.DigitalType.VideoRendererType.VR);
                                }
                                break;
                            case TalviVel.GC.DigitalType.VideoRendererType.EVR:
                                if (vmrtype == 0)
                                {
                                    satelliteTV.setVideoRendererType(TalviVel.GC.DigitalType.VideoRendererType.VMR9);
                                }
                                else if (vmrtype == 2)
                                {
                                    satelliteTV.setVideoRendererType(TalviVel.GC.DigitalType.VideoRendererType.VR);
                                }
                                break;
                            case TalviVel.GC.DigitalType.VideoRendererType.DEFAULT:
                                break;
                        }

                        // The DxVA mode is synced to the main panel's bDxVAenable only for VMRType
                        // 2, and only when it differs from the current mode.
                        if (vmrtype == 2)
                        {
                            bool oldDxVAMode = false;
                            satelliteTV.getDxVAMode(ref oldDxVAMode);
                            if (oldDxVAMode != InitWindow.MainPanel.bDxVAenable)
                            {
                                satelliteTV.setDxVAMode(InitWindow.MainPanel.bDxVAenable);
                            }
                        }
                    }

                    // Signal polling starts only after a successful init and run.
                    Signaltimer.Enabled = true;

                    Visible = true;
                    this.OSDForm.Visibility = System.Windows.Visibility.Visible;
                    this.EPGForm.Visibility = System.Windows.Visibility.Visible;
                    this.ScrollForm.Visibility = System.Windows.Visibility.Visible;
                    this.CHListForm.Visibility = System.Windows.Visibility.Visible;
                    this.ChannelListWindow.Visibility = System.Windows.Visibility.Visible;
                    // This satellite tuner becomes the focused one, and every other tuner kind's
                    // focus is cleared to -1 so the main panel sees a single focus.
                    InitWindow.MainPanel.FocusDeviceID = DeviceID;
                    InitWindow.MainPanel.FocusStunerID = StunerID;
                    InitWindow.MainPanel.FocusAtunerID = -1;
                    InitWindow.MainPanel.FocusDtunerID = -1;
                    InitWindow.MainPanel.FocusTtunerID = -1;
                    InitWindow.MainPanel.FocusFtunerID = -1;
                    InitWindow.MainPanel.FocusPtunerID = -1;
                    InitWindow.MainPanel.FocusCaptureID = -1;
                    InitWindow.MainPanel.FocusCtunerID = -1;
                    // Incremented once per successful start.
                    InitWindow.MainPanel.STVCount++;
                    this.Focus();
                    InitWindow.MainPanel.CheckFocus();

                    // Calling the size handler directly lays out the video for the form's current
                    // size without waiting for a resize event.
                    TVForm_SizeChanged(null, null);

                    StatusMessage = TalviVelUtility.Utility.GetLanuageString("STV", "STV") + CountString + " - " + TalviVelUtility.Utility.GetLanuageString("Live", "Live");
                    InitWindow.StartForm.lbStatus.Content = StatusMessage;
                    // The CACI callback is registered only for devices flagged CACI_DVBS, after
                    // the rest of the setup.
                    if (InitWindow.MainPanel.DeviceIs[DeviceID].CACI_DVBS)
                    {
                        satelliteTV.regCACI_Callback(CACI_Callback);
                    }
                    return true;
                }
                else
                {
                    // This status omits the tuner number suffix used by the other messages;
                    // cleanup matches the exception path.
                    StatusMessage = TalviVelUtility.Utility.GetLanuageString("STV", "STV") + " " + TalviVelUtility.Utility.GetLanuageString("initfail", "init fail");
                    InitWindow.StartForm.lbStatus.Content = StatusMessage;

                    satelliteTV = null;
                    InitWindow.MainPanel.Close_STV(DeviceID, StunerID);
                    if (InitWindow.MainPanel.isGameMode || InitWindow.MainPanel.isNoPanelMode)
                        Environment.Exit(0);
                }
            }
            return false;
        }

        /// <summary>
        /// Reads this tuner's dish settings as the wizard and the setup screens last saved them;
        /// SwitchChannel reads them on every switch.
        /// </summary>
        private void ReadDishSettings()
        {
            RegistryKey sk1 = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (sk1 != null)
            {
                // Registry suffixes 1 to 4 map to array slots 0 to 3, and any missing value
                // becomes -1.
                iLowOscillator[0] = Convert.ToInt32(sk1.GetValue(DeviceID.ToString() + StunerID.ToString() + "LowOscillator1", -1));
                iHighOscillator[0] = Convert.ToInt32(sk1.GetValue(DeviceID.ToString() + StunerID.ToString() + "HighOscillator1", -1));
                iLNBSwitch[0] = Convert.ToInt32(sk1.GetValue(DeviceID.ToString() + StunerID.ToString() + "LNBSwitch1", -1));
                iLowOscillator[1] = Convert.ToInt32(sk1.GetValue(DeviceID.ToString() + StunerID.ToString() + "LowOscillator2", -1));
                iHighOscillator[1] = Convert.ToInt32(sk1.GetValue(DeviceID.ToString() + StunerID.ToString() + "HighOscillator2", -1));
                iLNBSwitch[1] = Convert.ToInt32(sk1.GetValue(DeviceID.ToString() + StunerID.ToString() + "LNBSwitch2", -1));
                iLowOscillator[2] = Convert.ToInt32(sk1.GetValue(DeviceID.ToString() + StunerID.ToString() + "LowOscillator3", -1));
                iHighOscillator[2] = Convert.ToInt32(sk1.GetValue(DeviceID.ToString() + StunerID.ToString() + "HighOscillator3", -1));
                iLNBSwitch[2] = Convert.ToInt32(sk1.GetValue(DeviceID.ToString() + StunerID.ToString() + "LNBSwitch3", -1));
                iLowOscillator[3] = Convert.ToInt32(sk1.GetValue(DeviceID.ToString() + StunerID.ToString() + "LowOscillator4", -1));
                iHighOscillator[3] = Convert.ToInt32(sk1.GetValue(DeviceID.ToString() + StunerID.ToString() + "HighOscillator4", -1));
                iLNBSwitch[3] = Convert.ToInt32(sk1.GetValue(DeviceID.ToString() + StunerID.ToString() + "LNBSwitch4", -1));
                // The stored DiseqcCount is offset by one, so a missing value (-1) gives 0 and a
                // stored 0 gives 1.
                DisceqCount = Convert.ToInt32(sk1.GetValue(DeviceID.ToString() + StunerID.ToString() + "DiseqcCount", -1)) + 1;
            }
        }

        private void msiStopChannelPreview_Click(object sender, EventArgs e)
        {
            this.StopChannelPreview();
        }

        /// <summary>
        /// Does nothing unless the preview timer is enabled. It brings back TopPanel and moves plTV
        /// to the origin, then sets Live status and disposes the preview boxes together with their
        /// snapshot files. It re-applies full screen if the form is maximized and turns EPG back
        /// on.
        /// </summary>
        public void StopChannelPreview()
        {
            if (ChPreviewtimer.Enabled)
            {
                TopPanel.Visible = true;
                ChPreviewtimer.Enabled = false;
                plTV.Left = 0;
                plTV.Top = 0;

                UpdateSTVStatus(eSTVStatus.Live);

                // This must come after the timer is disabled so no tick uses pb after its boxes
                // are disposed.
                FreeImageList();

                if (this.WindowState == FormWindowState.Maximized)
                {
                    this.SetFullScreen();
                }

                satelliteTV.setEPGStatus(true);
            }
        }

        private void msi3x3_Click(object sender, EventArgs e)
        {
            // Each layout handler stores its code (0 cycle, 1 L, 2 3x3, 3 4x4, 4 5x5) for
            // ChannelPreview, which casts it to PanelForm.ChannelPreviewType. If preview is
            // already running, ChannelPreview stops it instead of switching layout.
            RegistryKey chkTVType = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (chkTVType != null)
            {
                chkTVType.SetValue("ChannelPreview Type", 2);
            }

            this.ChannelPreview();
        }

        private void msi4x4_Click(object sender, EventArgs e)
        {
            RegistryKey chkTVType = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (chkTVType != null)
            {
                chkTVType.SetValue("ChannelPreview Type", 3);
            }

            this.ChannelPreview();
        }

        private void msi5x5_Click(object sender, EventArgs e)
        {
            RegistryKey chkTVType = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (chkTVType != null)
            {
                chkTVType.SetValue("ChannelPreview Type", 4);
            }

            this.ChannelPreview();
        }

        private void msiLType_Click(object sender, EventArgs e)
        {
            RegistryKey chkTVType = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (chkTVType != null)
            {
                chkTVType.SetValue("ChannelPreview Type", 1);
            }

            this.ChannelPreview();
        }

        private void msiOType_Click(object sender, EventArgs e)
        {
            RegistryKey chkTVType = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (chkTVType != null)
            {
                chkTVType.SetValue("ChannelPreview Type", 0);
            }

            this.ChannelPreview();
        }

        /// <summary>
        /// Sets up a 3x3 tile preview. plTV shrinks to one cell at the top left, and
        /// CreateImageList builds nine boxes. x starts at 1 because each tick moves plTV to column
        /// x before incrementing it, so plTV stays one cell ahead of the box being filled. Without
        /// a tuner, channels or a current channel it falls back to StopChannelPreview.
        /// </summary>
        public void CP3x3()
        {
            if (satelliteTV != null && sInfo.Length > 0 && ChannelNow != -1)
            {
                b345 = true;
                num = 3;
                ImageIndex = 0;
                CreateImageList(num);
                iLeft = this.Width / num;
                plTV.Width = iLeft;
                iTop = this.Height / num;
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
                this.StopChannelPreview();
            }
        }

        /// <summary>
        /// Same as CP3x3 with num 4: sixteen boxes and a quarter-size plTV stepping through them
        /// row by row.
        /// </summary>
        public void CP4x4()
        {
            if (satelliteTV != null && sInfo.Length > 0 && ChannelNow != -1)
            {
                b345 = true;
                num = 4;
                ImageIndex = 0;
                CreateImageList(num);
                iLeft = this.Width / num;
                plTV.Width = iLeft;
                iTop = this.Height / num;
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
                this.StopChannelPreview();
            }
        }

        /// <summary>
        /// Same as CP3x3 with num 5: twenty-five boxes and a fifth-size plTV stepping through them
        /// row by row.
        /// </summary>
        public void CP5x5()
        {
            if (satelliteTV != null && sInfo.Length > 0 && ChannelNow != -1)
            {
                b345 = true;
                num = 5;
                ImageIndex = 0;
                CreateImageList(num);
                iLeft = this.Width / num;
                plTV.Width = iLeft;
                iTop = this.Height / num;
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
                this.StopChannelPreview();
            }
        }

        /// <summary>
        /// L layout: plTV fills the top-right two-thirds square, for example a 1200 px wide form
        /// gives iLeft 400 and a 800 px plTV at Left 400. Five boxes run down the left column and
        /// along the bottom row. b345 false makes ticks keep plTV still and only cycle ImageIndex 0
        /// to 4.
        /// </summary>
        public void CPLType()
        {
            if (satelliteTV != null && sInfo.Length > 0 && ChannelNow != -1)
            {
                b345 = false;
                num = 5;
                ImageIndex = 0;
                this.CreateLImageList();
                iLeft = this.Width / 3;
                plTV.Width = iLeft * 2;
                iTop = this.Height / 3;
                plTV.Height = iTop * 2;
                x = 0;
                y = 0;
                plTV.Left = iLeft;
                plTV.Top = 0;
                // TopPanel is matched to plTV's new bounds so it covers the same area.
                TopPanel.Left = plTV.Left;
                TopPanel.Top = plTV.Top;
                TopPanel.Width = plTV.Width;
                TopPanel.Height = plTV.Height;

                previewch = ChannelNow;
                ChPreviewtimer.Enabled = true;
            }
            else
            {
                this.StopChannelPreview();
            }

        }

        /// <summary>
        /// Ring layout: plTV sits in the centre third, and eight one-third boxes fill the other
        /// cells. As with the L layout, plTV stays still and ImageIndex cycles 0 to 7.
        /// </summary>
        public void CPOType()
        {
            if (satelliteTV != null && sInfo.Length > 0 && ChannelNow != -1)
            {
                b345 = false;
                num = 8;
                ImageIndex = 0;
                this.CreateCircleImageList();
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
            {
                this.StopChannelPreview();
            }
        }

        /// <summary>
        /// Toggles preview: a second call stops it. It starts only in live mode with a loaded table
        /// and outside multi-view, and only when the registry key opens. The interval code maps 0
        /// to 3 s, 1 to 5 s, 2 to 10 s, 3 to 15 s and 4 to 30 s; a missing or other value gives 5
        /// s.
        /// </summary>
        public void ChannelPreview()
        {
            if (isChannelPreviewMode)
            {
                this.StopChannelPreview();
                return;
            }
            if (isLiveMode && sInfo.Length > 0 && !isMultiViewMode)
            {
                RegistryKey sk1 = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (sk1 != null)
                {
                    PanelForm.ChannelPreviewType cpType = PanelForm.ChannelPreviewType.CycleType;
                    cpType = (PanelForm.ChannelPreviewType)sk1.GetValue("ChannelPreview Type", 0);

                    switch (Convert.ToInt32(sk1.GetValue("ChannelPreview Interval", 1)))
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

                    // Preview always runs full screen; the control and size forms are moved to Top
                    // -1000 to get them out of the way.
                    if (this.WindowState != FormWindowState.Maximized)
                    {
                        this.SetFullScreen();
                    }
                    ControlForm.Top = -1000;
                    SizeForm.Top = -1000;

                    // The status changes before the layout method runs, so the CP* guard failing
                    // still leaves this status set until StopChannelPreview handles it.
                    UpdateSTVStatus(eSTVStatus.ChannelPreview);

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

        /// <summary>
        /// The timer is disabled first so it cannot fire again during the DoEvents or recursion
        /// below. It is re-enabled at the end only if preview mode still holds.
        /// </summary>
        private void ChPreviewtimer_Tick(object sender, EventArgs e)
        {
            ChPreviewtimer.Enabled = false;

            string s = ImageIndex.ToString();
            // Scrambled or parental-locked channels get no new snapshot, so their cell later
            // points at whatever file that index already has, which may be an older picture or
            // none.
            if (!sInfo[previewch].IsScrambled && !sInfo[previewch].BeParentalLocked)
            {
                if (sInfo[previewch].VideoPID != 0)
                {
                    // The snapshot for cell ImageIndex is taken before switching away, while plTV
                    // still shows the channel that cell represents.
                    satelliteTV.snapshot(InitWindow.SettingFolder + "\\" + s + ".bmp");
                }
                else if (sInfo[previewch].TotalAudioCount != 0)
                {
                    try
                    {
                        System.IO.File.Copy(InitWindow.UIFolder + "\\Radio.png", InitWindow.SettingFolder + "\\" + s + ".bmp", true);
                    }
                    catch (Exception Ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("Copy radio image error: " + Ex.Message);
                    }
                }
            }
            // The box remembers which channel its picture came from, so a double-click on it can
            // tune that channel.
            pb[ImageIndex].Tag = previewch;

            previewch++;
            // Wraps past the last channel back to 0, so preview loops through the whole table.
            previewch %= sInfo.Length;
            if (SwitchChannel(previewch))
            {
                ChPreviewtimer.Tag = 0;
                if (b345)
                {
                    // Row step, traced for 3x3 from x=1, y=0. Ticks put plTV at columns 1 and 2.
                    // Then x=3 gives 3/3 >= 1, so y becomes 1, x becomes 0 and plTV moves to the
                    // start of row 1. After the ninth cell y wraps to 0 and ImageIndex wraps to 0
                    // together.
                    if ((x / num) >= 1)
                    {
                        y++;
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

                    pb[ImageIndex].ImageLocation = InitWindow.SettingFolder + "\\" + ImageIndex + ".bmp";
                    ImageIndex++;
                    ImageIndex %= num * num;
                }
                else
                {
                    pb[ImageIndex].ImageLocation = InitWindow.SettingFolder + "\\" + ImageIndex + ".bmp";
                    ImageIndex++;
                    ImageIndex %= num;
                }
            }
            else
            {
                // Tag counts consecutive failed switches and starts null, which Convert.ToInt32
                // reads as 0. Each failure recurses to try the next channel, and ImageIndex stays
                // put, so the same cell is rewritten. After more than 100 failures in a row the
                // counter resets and the timer simply waits for the next tick.
                ChPreviewtimer.Tag = Convert.ToInt32(ChPreviewtimer.Tag) + 1;
                if (Convert.ToInt32(ChPreviewtimer.Tag) > 100)
                {
                    ChPreviewtimer.Tag = 0;
                    ChPreviewtimer.Enabled = true;
                    return;
                }
                else
                    this.ChPreviewtimer_Tick(null, null);
            }
            Application.DoEvents();
            // A double-click or stop handled during DoEvents can end preview mode, in which case
            // the timer stays off.
            if (!isChannelPreviewMode)
                return;

            ChPreviewtimer.Enabled = true;
        }

        /// <summary>
        /// Builds count*count boxes in row-major order: box i sits at row i / count and column i %
        /// count, so for count 3 box 5 is row 1, column 2. Every box is added to the form and wired
        /// to the double-click handler.
        /// </summary>
        private void CreateImageList(int count)
        {
            int width = this.Width / count;
            int height = this.Height / count;
            pb = new PictureBox[count * count];
            for (int i = 0; i < count * count; i++)
            {
                pb[i] = new PictureBox();
                pb[i].BackColor = Color.Black;
                pb[i].BackgroundImageLayout = ImageLayout.Stretch;
                this.Controls.Add(pb[i]);
                pb[i].Width = width;
                pb[i].Height = height;
                pb[i].Top = (i / count * height);
                pb[i].Left = (i % count * width);
                pb[i].SizeMode = PictureBoxSizeMode.StretchImage;
                pb[i].MouseDoubleClick += new MouseEventHandler(this.TVForm_MouseDoubleClick);
            }
        }

        /// <summary>
        /// Stops preview and tunes the box's stored channel. A box that never received a snapshot
        /// has a null Tag, which converts to channel 0.
        /// </summary>
        void TVForm_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            StopChannelPreview();
            SwitchChannel(Convert.ToInt32((sender as PictureBox).Tag));
        }

        /// <summary>
        /// Box order for the L layout runs down the left column first (0 to 2), then across the
        /// bottom row (3 and 4) under plTV.
        /// </summary>
        private void CreateLImageList()
        {
            int width = this.Width / 3;
            int height = this.Height / 3;
            pb = new PictureBox[num];
            for (int i = 0; i < num; i++)
            {
                pb[i] = new PictureBox();
                pb[i].BackColor = Color.Black;
                pb[i].BackgroundImageLayout = ImageLayout.Stretch;
                this.Controls.Add(pb[i]);
                pb[i].Width = width;
                pb[i].Height = height;
                pb[i].SizeMode = PictureBoxSizeMode.StretchImage;
                pb[i].MouseDoubleClick += new MouseEventHandler(this.TVForm_MouseDoubleClick);
            }
            pb[0].Top = 0;              pb[0].Left = 0;
            pb[1].Top = height;         pb[1].Left = 0;
            pb[2].Top = height * 2;     pb[2].Left = 0;

            pb[3].Top = height * 2;     pb[3].Left = width;
            pb[4].Top = height * 2;     pb[4].Left = width * 2;
        }

        /// <summary>
        /// Box order for the ring is row-major around the empty centre cell: 0 to 2 on top, 3 and 4
        /// on the middle row's left and right, and 5 to 7 on the bottom.
        /// </summary>
        private void CreateCircleImageList()
        {
            int width = this.Width / 3;
            int height = this.Height / 3;
            pb = new PictureBox[num];
            for (int i = 0; i < num; i++)
            {
                pb[i] = new PictureBox();
                pb[i].BackColor = Color.Black;
                pb[i].BackgroundImageLayout = ImageLayout.Stretch;
                this.Controls.Add(pb[i]);
                pb[i].Width = width;
                pb[i].Height = height;
                pb[i].SizeMode = PictureBoxSizeMode.StretchImage;
                pb[i].MouseDoubleClick += new MouseEventHandler(this.TVForm_MouseDoubleClick);
            }
            pb[0].Top = 0; pb[0].Left = 0;
            pb[1].Top = 0; pb[1].Left = width;
            pb[2].Top = 0; pb[2].Left = width * 2;

            pb[3].Top = height; pb[3].Left = 0;
            pb[4].Top = height; pb[4].Left = width * 2;

            pb[5].Top = height * 2; pb[5].Left = 0;
            pb[6].Top = height * 2; pb[6].Left = width;
            pb[7].Top = height * 2; pb[7].Left = width * 2;
        }


        /// <summary>
        /// Relies on pb having been built by a CP* method. It disposes every box and deletes the
        /// matching i.bmp snapshot; a failed delete is only logged, so cleanup goes on for the
        /// remaining boxes.
        /// </summary>
        private void FreeImageList()
        {
            for (int i = 0; i < pb.Length; i++)
            {
                pb[i].Dispose();
                if (System.IO.File.Exists(InitWindow.SettingFolder + "\\" + i.ToString() + ".bmp"))
                {
                    try
                    {
                        System.IO.File.Delete(InitWindow.SettingFolder + "\\" + i.ToString() + ".bmp");
                    }
                    catch (Exception Ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("FreeImageList error:" + Ex.Message);
                    }
                }
            }
        }

        private void msiCaptureTS_Click(object sender, EventArgs e)
        {
            // Capture 0 toggles recording, so clicking either format while already recording stops
            // it.
            Recording(true, 0);
        }

        private void msiCapturePS_Click(object sender, EventArgs e)
        {
            Recording(false, 0);
        }

        /// <summary>
        /// Capture above 0 forces a start and below 0 forces a stop; either returns true straight
        /// away if recording is already in that state, and 0 toggles. Every other path returns
        /// false, including a successful start or stop. Nothing happens while there is no tuner,
        /// during channel preview or in TS mode.
        /// </summary>
        public bool Recording(bool TS, int Capture)
        {
            if (satelliteTV != null && !isChannelPreviewMode && !isTSMode)
            {
                bool bStartRecord = false;
                string Info = string.Empty;
                if (Capture > 0)
                {
                    bStartRecord = true;
                    if (isCaptureMode)
                    {
                        return true;
                    }
                }
                else if (Capture < 0)
                {
                    bStartRecord = false;
                    if (!isCaptureMode)
                    {
                        return true;
                    }
                }
                else
                {
                    bStartRecord = !isCaptureMode;
                }

                if (bStartRecord)        //start record
                {
                    RegistryKey savevideopath = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (savevideopath != null)
                    {
                        // VideoPath defaults to the Personal folder, and a stored path that no
                        // longer exists also falls back there. VideoFolder keeps its earlier value
                        // if the key cannot be opened.
                        InitWindow.MainPanel.VideoFolder = savevideopath.GetValue("VideoPath", Environment.GetFolderPath(System.Environment.SpecialFolder.Personal)).ToString();

                        if (!System.IO.Directory.Exists(InitWindow.MainPanel.VideoFolder))
                        {
                            InitWindow.MainPanel.VideoFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "\\";
                        }
                    }

                    if (sInfo.Length > 0 && ChannelNow != -1)
                    {
                        // A channel with no video PID but some audio is captured audio-only;
                        // dCaptureType goes back to AV_BOTH after a failed start or a stop.
                        if (sInfo[ChannelNow].VideoPID == 0 && sInfo[ChannelNow].TotalAudioCount != 0)
                        {
                            dCaptureType = TalviVel.GC.DigitalType.CaptureType.ONLY_AUDIO;
                        }
                        // The suffix is "_CH", the channel number, "_", the channel name, then "_"
                        // and the third EPG field after GetCurrentEPG refreshes it.
                        Info = "_CH" + sInfo[ChannelNow].CHNum + "_" + sInfo[ChannelNow].CHName;

                        GetCurrentEPG();
                        Info = Info + "_" + EPGProgram[2];
                    }

                    RegistryKey saveVMRtype = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (saveVMRtype != null)
                    {
                        // A user-defined name replaces the whole name, channel suffix included;
                        // otherwise the name is a four-digit year, two-digit month and day, an
                        // underscore, and hour and minute, followed by the channel suffix.
                        if (Convert.ToBoolean(saveVMRtype.GetValue("UserDefine", false)))
                        {
                            RecordingFileName = Convert.ToString(saveVMRtype.GetValue("CaptureFileName", "userdefine"));
                        }
                        else
                        {
                            RecordingFileName = string.Format("{0:0000}{1:00}{2:00}_{3:00}{4:00}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute) + Info;
                        }
                    }
                    else
                    {
                        RecordingFileName = string.Format("{0:0000}{1:00}{2:00}_{3:00}{4:00}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute) + Info;
                    }
                    RecordingFileName = TalviVelUtility.Utility.CheckAvailableString(RecordingFileName);
                    string extension = ".mpg";
                    if (TS)
                    {
                        extension = ".ts";
                    }

                    //first check file name is avaliable
                    int count = 1;
                    string tempname = RecordingFileName;
                    // Appends _1, _2 and so on until the name is free, for example with rec.ts and
                    // rec_1.ts present the result is rec_2. Only the chosen extension is checked.
                    while (System.IO.File.Exists(InitWindow.MainPanel.VideoFolder + "\\" + tempname + extension))
                    {
                        tempname = RecordingFileName + "_" + count.ToString();
                        count++;
                    }
                    RecordingFileName = tempname;

                    int ret = -1;

                    if (TS)
                    {
                        ret = satelliteTV.startCapture(InitWindow.MainPanel.VideoFolder + "\\" + RecordingFileName + ".ts", true, dCaptureType);
                        if (ret == 0)
                        {
                            //recheck audio and av set
                            this.SwitchChannel(ChannelNow);

                            if (isSilentRecord && !isMuteMode)
                            {
                                // tempMute records that this recording did the muting, so the stop
                                // path unmutes only what it muted itself.
                                tempMute = true;
                                Mute(1);
                            }

                            //determine recording countdown timer
                            if (RecordTimeLimit > 0)
                            {
                                // The time-limit timer's counter restarts at 0 each time recording
                                // starts.
                                tmRecordingTimeLimit.Tag = 0;
                                tmRecordingTimeLimit.Enabled = true;
                            }
                            if (FileSizeLimit > 0)
                            {
                                tmFileSizeLimit.Enabled = true;
                            }
                            capturetime = 0;
                            tmCaptureTime.Enabled = true;
                            UpdateSTVStatus(eSTVStatus.Capture);

                            if (isSubtitleMode)
                            {
                                SetSubtitle();
                                SetSubtitle();
                            }
                        }
                        else
                        {
                            InitWindow.MainPanel.WriteErrorMessage("Capture TS Fail");
                            dCaptureType = TalviVel.GC.DigitalType.CaptureType.AV_BOTH;
                        }
                    }
                    else
                    {
                        // The program-stream branch repeats the TS branch's start steps, writing
                        // an .mpg file with the TS flag false.
                        ret = satelliteTV.startCapture(InitWindow.MainPanel.VideoFolder + "\\" + RecordingFileName + ".mpg", false, dCaptureType);
                        if (ret == 0)
                        {
                            //recheck audio and av set
                            this.SwitchChannel(ChannelNow);

                            if (isSilentRecord && !isMuteMode)
                            {
                                tempMute = true;
                                Mute(1);
                            }

                            //determine recording countdown timer
                            if (RecordTimeLimit > 0)
                            {
                                tmRecordingTimeLimit.Tag = 0;
                                tmRecordingTimeLimit.Enabled = true;
                            }
                            if (FileSizeLimit > 0)
                            {
                                tmFileSizeLimit.Enabled = true;
                            }
                            capturetime = 0;
                            tmCaptureTime.Enabled = true;
                            UpdateSTVStatus(eSTVStatus.Capture);

                            if (isSubtitleMode)
                            {
                                SetSubtitle();
                                SetSubtitle();
                            }
                        }
                        else
                        {
                            // A failed start leaves status and timers untouched and restores the
                            // AV_BOTH capture type.
                            InitWindow.MainPanel.WriteErrorMessage("Capture PS Fail");
                            dCaptureType = TalviVel.GC.DigitalType.CaptureType.AV_BOTH;
                        }
                    }
                }
                else                    //stop record
                {
                    // If stopCapture returns nonzero nothing changes, so the capture status and
                    // timers stay active.
                    if (satelliteTV.stopCapture() == 0)
                    {
                        TimeMessage = string.Empty;
                        InitWindow.StartForm.lbTime.Content = TimeMessage;
                        if (tempMute)
                        {
                            tempMute = false;
                            Mute(-1);
                        }
                        //to disable recording countdown timer
                        tmRecordingTimeLimit.Enabled = false;
                        tmFileSizeLimit.Enabled = false;
                        tmCaptureTime.Enabled = false;
                        // The schedule timer is also turned off here, along with the recording,
                        // size and elapsed-time timers.
                        tmSchedule.Enabled = false;


                        dCaptureType = TalviVel.GC.DigitalType.CaptureType.AV_BOTH;
                        UpdateSTVStatus(eSTVStatus.Live);

                        //recheck audio and av set
                        this.SwitchChannel(ChannelNow);

                        if (isSubtitleMode)
                        {
                            SetSubtitle();
                            SetSubtitle();
                        }
                    }

                }
            }
            return false;
        }

        private void msiStopCapture_Click(object sender, EventArgs e)
        {
            // Capture -1 forces a stop, so the TS flag passed here has no effect.
            Recording(false, -1);
        }




    }
}
