/*
 * Runs one capture-card viewer. ExecuteCaptureTV fills graphState from the chosen input and stored
 * standard, restores window geometry and shared settings from the registry, and starts the graph
 * through Launch_CaptureTV; after that, the menu, keys, control bar and size bar drive the same
 * public methods. Recording and time shifting each refuse to start while either one is running,
 * and closing or switching input stops whichever is active before the preview is stopped. Settings
 * live under InitWindow.RegKey, and per-window keys are prefixed with DeviceID and CaptureID. Each
 * capTV call here is guarded by a null check.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using TalviVel.GC.AnalogType;
using TalviVelUtility;
using Resolution = TalviVel.GC.AnalogType.Resolution;

namespace VelneBex
{
    /// <summary>
    /// The capture-card viewer's start, recording, time shifting, audio, snapshot, picture and
    /// window handling. It is the ATVForm of an input without a tuner (composite, S-Video,
    /// YPbPr, serial digital/HDMI) over TalviVel.GC.AnalogCapture, and follows ATVForm's code.
    /// </summary>
    public partial class CaptureTVForm : System.Windows.Forms.Form
    {
        public enum eSource : int
        {
            Antenna = 0,
            Cable,
            Composite,
            S_Video,
            YPBPR,
            SerialDigital
        }

        /// <summary>
        /// States passed to UpdateCaptureTVStatus; Live is the plain preview, set after start and
        /// after recording or time shifting stops.
        /// </summary>
        public enum eCaptureTVStatus : int
        {
            Live = 0,
            Capture,
            TimeShifting,
            Snapshot,
            Denoise
        }

        #region Start
        /// <summary>
        /// Builds the graph state for the chosen input and starts the capture graph. An open graph
        /// is stopped first, so choosing another input restarts the preview on it.
        /// </summary>
        public bool ExecuteCaptureTV(VideoSource Source, AnalogInputType TunerType)
        {
            // The form is hidden while its geometry is restored below. TVForm_SizeChanged saves
            // only while the form is visible, so the resizes from those assignments are not
            // written back to the registry.
            Visible = false;
            // The bars and the marquee learn which viewer they serve before they are shown;
            // ScrollForm keeps the capture ID in its AtunerID field.
            ControlForm.DeviceID = DeviceID;
            ControlForm.CaptureID = CaptureID;
            SizeForm.DeviceID = DeviceID;
            SizeForm.CaptureID = CaptureID;
            ScrollForm.DeviceID = DeviceID;
            ScrollForm.AtunerID = CaptureID;
            // On a running graph, recording and then time shifting are stopped before the preview,
            // while capTV still exists; capTV is then cleared before Launch_CaptureTV runs.
            if (capTV != null)
            {
                if (isCaptureMode)
                    Recording(-1);
                if (isTSMode)
                    StopTS(isSaveTSFile);
                capTV.stopPreview();
                capTV = null;
            }

            // Inputs other than S-Video, composite, YPbPr and serial digital keep standard 0,
            // which selects NTSC below; serial digital uses the YPbPr setting.
            int standard = 0;
            if (Source == VideoSource.vidSrcSVideo)
                standard = InitWindow.MainPanel.SVideoStandard;
            else if (Source == VideoSource.vidSrcComposite)
                standard = InitWindow.MainPanel.CompositeStandard;
            else if (Source == VideoSource.vidSrcYPbPr || Source == VideoSource.vidSrcSerialDigital)
                standard = InitWindow.MainPanel.YpbprStandard;

            graphState.countryCode = InitWindow.MainPanel.CountryCode;
            graphState.videoSource = Source;
            graphState.tunerType = TunerType;
            // A stored standard of 0 selects NTSC_M (720x480), any other PAL_B (720x576).
            graphState.videoStandard = standard == 0 ? VideoStandard.vsNTSC_M : VideoStandard.vsPAL_BG;
            graphState.pResolution = standard == 0 ? new Resolution(720, 480) : new Resolution(720, 576);
            rResolution = graphState.pResolution;

            RegistryKey rk = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (rk != null)
            {
                // Window keys join the two IDs before the name; for example, device 1 and capture
                // 0 give "10ALeft". Missing entries place a 401x300 window at 0,0.
                this.Left = Convert.ToInt32(rk.GetValue(DeviceID.ToString() + CaptureID.ToString() + "ALeft", 0));
                this.Top = Convert.ToInt32(rk.GetValue(DeviceID.ToString() + CaptureID.ToString() + "ATop", 0));
                this.Width = Convert.ToInt32(rk.GetValue(DeviceID.ToString() + CaptureID.ToString() + "AWidth", 401));
                this.Height = Convert.ToInt32(rk.GetValue(DeviceID.ToString() + CaptureID.ToString() + "AHeight", 300));
                // DenoiseLevel, UseAdvDenoise and ASaveTSFile are shared by all capture viewers,
                // while AOnTop is per window.
                DenoiseLevel = Convert.ToInt32(rk.GetValue("DenoiseLevel", 5));
                UseAdvDenoise = Convert.ToBoolean(rk.GetValue("UseAdvDenoise", false));
                isSaveTSFile = Convert.ToBoolean(rk.GetValue("ASaveTSFile", false));
                SetTopMost(Convert.ToBoolean(rk.GetValue(DeviceID.ToString() + CaptureID.ToString() + "AOnTop", false)));
            }
            // An input's menu item is shown only when the device information lists that input for
            // this capture slot.
            msiComposite.Visible = InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[CaptureID].Composite;
            msiSVideo.Visible = InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[CaptureID].SVideo;
            msiYPbPr.Visible = InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[CaptureID].Ypbpr;
            msiSerialDigital.Visible = InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[CaptureID].SerialDigital;

            // On a failed launch the form stays hidden and the bars are not shown.
            if (!Launch_CaptureTV())
                return false;
            // The status is set to Live before the bars are shown, so their buttons start in the
            // preview state.
            UpdateCaptureTVStatus(eCaptureTVStatus.Live);
            ControlForm.Show();
            SizeForm.Show();
            return true;
        }

        private void msiComposite_Click(object sender, EventArgs e)
        {
            // Every capture input passes aitCable as the tuner type; only the video source
            // differs.
            ExecuteCaptureTV(VideoSource.vidSrcComposite, AnalogInputType.aitCable);
        }

        private void msiSVideo_Click(object sender, EventArgs e)
        {
            ExecuteCaptureTV(VideoSource.vidSrcSVideo, AnalogInputType.aitCable);
        }

        private void msiYPbPr_Click(object sender, EventArgs e)
        {
            ExecuteCaptureTV(VideoSource.vidSrcYPbPr, AnalogInputType.aitCable);
        }

        private void msiSerialDigital_Click(object sender, EventArgs e)
        {
            ExecuteCaptureTV(VideoSource.vidSrcSerialDigital, AnalogInputType.aitCable);
        }

        /// <summary>
        /// HDMI or line-in audio for the HDMI input (HS600); the choice is kept as "AudioSource".
        /// </summary>
        public void setAudioSource(bool isHDMI)
        {
            if (capTV == null)
                return;
            // The menu marks and the stored "AudioSource" change only when the SDK returns 0; a
            // failed switch leaves isHDMIAudio as it was.
            if (capTV.setAudioSource(isHDMI) == 0)
            {
                isHDMIAudio = isHDMI;
                msiHDMIAudio.ForeColor = isHDMI ? Color.Red : Color.Black;
                msiLineInAudio.ForeColor = isHDMI ? Color.Black : Color.Red;
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (rk != null)
                    rk.SetValue("AudioSource", isHDMI);
            }
        }

        private void msiHDMIAudio_Click(object sender, EventArgs e)
        {
            setAudioSource(true);
        }

        private void msiLineInAudio_Click(object sender, EventArgs e)
        {
            setAudioSource(false);
        }
        #endregion

        #region Recording
        /// <summary>
        /// Capture above 0 starts, below 0 stops and 0 toggles recording into the video folder as
        /// an MPEG2 file named by date and time (or the user-defined name).
        /// </summary>
        public bool Recording(int Capture)
        {
            // Recording is refused while time shifting runs or before the graph exists.
            if (capTV == null || isTSMode)
                return false;
            // A Capture of 1 gives start true, -1 gives false, and 0 gives the opposite of
            // isCaptureMode. When start already matches the current mode, nothing changes and true
            // is returned.
            bool start = Capture > 0 || (Capture == 0 && !isCaptureMode);
            if (start == isCaptureMode)
                return true;
            if (!start)
            {
                // Stopping returns the status to Live, stops the elapsed-time timer and clears the
                // time shown on the start form.
                capTV.stopCapture();
                UpdateCaptureTVStatus(eCaptureTVStatus.Live);
                tmCaptureTime.Enabled = false;
                TimeMessage = string.Empty;
                InitWindow.StartForm.lbTime.Content = TimeMessage;
                return true;
            }

            RegistryKey rk = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            int bitrate = 2000;
            // The default base name is the start time to the minute, in the form yyyyMMdd_HHmm.
            RecordingFileName = DateTime.Now.ToString("yyyyMMdd_HHmm");
            if (rk != null)
            {
                // The folder is read again here so the current registry path is used; an unset
                // path falls back to the user's Personal (Documents) folder.
                InitWindow.MainPanel.VideoFolder = rk.GetValue("VideoPath", Environment.GetFolderPath(Environment.SpecialFolder.Personal)).ToString();
                bitrate = Convert.ToInt32(rk.GetValue("CaptureBitrate", 2000));
                if (Convert.ToBoolean(rk.GetValue("UserDefine", false)))
                    RecordingFileName = Convert.ToString(rk.GetValue("CaptureFileName", "userdefine"));
            }
            // A folder that no longer exists also falls back to the Personal folder.
            if (!Directory.Exists(InitWindow.MainPanel.VideoFolder))
                InitWindow.MainPanel.VideoFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // After CheckAvailableString, "_1", "_2" and so on are appended until no .mpg of that
            // name exists; for example, with rec and rec_1 taken, the file is rec_2.
            RecordingFileName = Utility.CheckAvailableString(RecordingFileName);
            string name = RecordingFileName;
            for (int i = 1; File.Exists(InitWindow.MainPanel.VideoFolder + "\\" + name + ".mpg"); i++)
                name = RecordingFileName + "_" + i.ToString();
            RecordingFileName = name;

            EncParam encParam = new EncParam();
            encParam.pVideoSize = new Resolution();
            // The setting is in kbit/s and the encoder takes bit/s, so 2000 becomes 2000000.
            encParam.bitRate = bitrate * 1000;
            encParam.captureFormat = CaptureFormatType.cfpMPEG2;
            // The encoded size comes from rResolution, which ExecuteCaptureTV set to the
            // standard's frame size and which is handed to capTV.getResolution before use.
            capTV.getResolution(rResolution);
            encParam.pVideoSize.width = rResolution.width;
            encParam.pVideoSize.height = rResolution.height;
            // Width over height up to 1.5 counts as 4:3. Both 720x480 (1.5) and 720x576 (1.25)
            // give 4:3, while 1920x1080 (about 1.78) gives 16:9.
            encParam.aspectRatio = (float)rResolution.width / rResolution.height <= 1.5 ? AspectRatio.ar4_3 : AspectRatio.ar16_9;
            // The frame rate follows the standard chosen in ExecuteCaptureTV: 30 for NTSC_M and 25
            // for the other.
            encParam.frameRate = graphState.videoStandard == VideoStandard.vsNTSC_M ? FrameRate.fr30 : FrameRate.fr25;
            encParam.captureType = CaptureType.ctNormal;
            encParam.pFilePath = InitWindow.MainPanel.VideoFolder + "\\";
            encParam.pFileBaseName = RecordingFileName;

            // A non-zero result is shown on the OSD and logged with its code, and the viewer stays
            // in live mode.
            int r = capTV.startCapture(encParam);
            if (r != 0)
            {
                ShowOSD(Utility.GetLanuageString("CaptureFail", "Capture fail"));
                InitWindow.MainPanel.WriteErrorMessage("Start capture fail : " + r.ToString());
                return false;
            }
            UpdateCaptureTVStatus(eCaptureTVStatus.Capture);
            // The elapsed counter restarts at 0, and each tick of tmCaptureTime adds one.
            capturetime = 0;
            tmCaptureTime.Enabled = true;
            ShowOSD(Utility.GetLanuageString("Capture", "Capture"));
            return true;
        }

        private void tmCaptureTime_Tick(object sender, EventArgs e)
        {
            capturetime++;
            // The count is formatted as hh:mm:ss; for example, 3725 gives 01:02:05. Each viewer
            // keeps its own TimeMessage, but only the focused one writes it to the shared time
            // label.
            TimeMessage = string.Format("{0:00}:{1:00}:{2:00}", capturetime / 3600, capturetime / 60 % 60, capturetime % 60);
            if (InitWindow.MainPanel.FocusDeviceID == DeviceID && InitWindow.MainPanel.FocusCaptureID == CaptureID)
                InitWindow.StartForm.lbTime.Content = TimeMessage;
        }

        private void msiCapture_Click(object sender, EventArgs e)
        {
            Recording(0);
        }

        private void msiStopCapture_Click(object sender, EventArgs e)
        {
            Recording(-1);
        }
        #endregion

        #region Time shifting
        /// <summary>
        /// Records into a buffer file and plays it back delayed in the video panel.
        /// </summary>
        public bool TimeShiftingFunction()
        {
            // Time shifting needs the graph and no recording or time shifting already running.
            if (capTV == null || isCaptureMode || isTSMode)
                return false;
            ShowOSD(Utility.GetLanuageString("StartTimeShifting", "Start TimeShifting"));
            // The buffer is named after the start time without zero padding, plus "_TS", and is
            // written to the video folder.
            string name = DateTime.Now.ToString("yyyy-M-d-H-m-s") + "_TS";
            // The preview is switched to the buffer in plTV only if the buffer capture started;
            // either failure is reported with its code.
            int r = capTV.startTSCapture(InitWindow.MainPanel.VideoFolder + "\\", name);
            if (r == 0)
                r = capTV.startTSPreview(plTV.Handle);
            if (r != 0)
            {
                ShowOSD(Utility.GetLanuageString("TSCapturefail", "Start TimeShifting capture fail"));
                InitWindow.MainPanel.WriteErrorMessage("Start TS fail : " + r.ToString());
                return false;
            }
            // Buffer audio is turned on and live audio muted, so only the delayed sound plays;
            // StopTS reverses both.
            capTV.setTSMute(false);
            capTV.setMute(true);
            isTSPlay = true;
            UpdateCaptureTVStatus(eCaptureTVStatus.TimeShifting);
            return true;
        }

        public bool SetTSMute(int bMute)
        {
            bool status = false;
            if (capTV != null)
            {
                // A bMute of 0 toggles by reading the buffer's current mute state; any other value
                // sets it by sign.
                if (bMute == 0)
                {
                    capTV.getTSMute(ref status);
                    status = !status;
                }
                else
                    status = bMute > 0;
                capTV.setTSMute(status);
                isTSMuteMode = status;
                ShowOSD(Utility.GetLanuageString("Mute", "Mute"));
            }
            return status;
        }

        public bool PlayTS()
        {
            if (capTV != null)
            {
                capTV.playTS();
                ShowOSD(Utility.GetLanuageString("Play", "Play"));
                isTSPlay = true;
            }
            return false;
        }

        public bool PauseTS()
        {
            if (capTV != null)
            {
                capTV.pauseTS();
                ShowOSD(Utility.GetLanuageString("Pause", "Pause"));
                isTSPlay = false;
            }
            return false;
        }

        /// <summary>
        /// Moves the playback position by a fifth of the buffer, backwards or forwards.
        /// </summary>
        private bool StepTS(int direction, string text)
        {
            int current = 0;
            int end = 0;
            if (capTV != null && capTV.getPlaybackInfo(ref current, ref end) == 0)
            {
                // The step is a fifth of the reported end, clamped to 0..end. With current 100 and
                // end 500, going back gives 0 and going forward 200. The division is integer, so
                // an end below 5 gives a step of 0.
                int pos = Math.Max(0, Math.Min(end, current + direction * end / 5));
                capTV.setCurrentPosition(pos);
                ShowOSD(Utility.GetLanuageString(text, text));
                return true;
            }
            return false;
        }

        public bool BackwardTS()
        {
            return StepTS(-1, "Backward");
        }

        public bool ForwardTS()
        {
            return StepTS(1, "Forward");
        }

        public bool GotoBeginTS()
        {
            if (capTV != null && capTV.setCurrentPosition(0) == 0)
            {
                ShowOSD(Utility.GetLanuageString("GotoBegin", "Go to Begin"));
                return true;
            }
            return false;
        }

        public bool GoToEndTS()
        {
            int current = 0;
            int end = 0;
            if (capTV != null && capTV.getPlaybackInfo(ref current, ref end) == 0)
            {
                // The position is set three units short of the reported end, not to the end
                // itself.
                capTV.setCurrentPosition(end - 3);
                ShowOSD(Utility.GetLanuageString("GotoEnd", "Go to End"));
                return true;
            }
            return false;
        }

        public bool StopTS(bool SaveFile)
        {
            // Acts only while time shifting runs; SaveFile decides whether the buffer file is
            // kept.
            if (isTSMode && capTV != null)
            {
                capTV.stopTS(SaveFile);
                // Buffer audio is muted, and live audio returns to the viewer's own stored mute
                // state.
                capTV.setTSMute(true);
                capTV.setMute(isMuteMode);
                UpdateCaptureTVStatus(eCaptureTVStatus.Live);
                TimeMessage = string.Empty;
                // Only the focused viewer clears the shared time label.
                if (InitWindow.MainPanel.FocusDeviceID == DeviceID && InitWindow.MainPanel.FocusCaptureID == CaptureID)
                    InitWindow.StartForm.lbTime.Content = TimeMessage;
                return true;
            }
            return false;
        }

        private void msiTimeShifting_Click(object sender, EventArgs e)
        {
            TimeShiftingFunction();
        }

        private void msiPlayTS_Click(object sender, EventArgs e)
        {
            PlayTS();
        }

        private void msiPauseTS_Click(object sender, EventArgs e)
        {
            PauseTS();
        }

        private void msiForwardTS_Click(object sender, EventArgs e)
        {
            ForwardTS();
        }

        private void msiBackwardTS_Click(object sender, EventArgs e)
        {
            BackwardTS();
        }

        private void msiStopTS_Click(object sender, EventArgs e)
        {
            StopTS(isSaveTSFile);
        }
        #endregion

        #region Audio
        /// <summary>
        /// Steps the volume by 5 percent on the SDK's log scale (see ATVForm.VolumeChange) and
        /// keeps it as "crVolume", which Launch_CaptureTV applies at start.
        /// </summary>
        public void VolumeChange(bool increase)
        {
            if (capTV == null)
                return;
            int processvalue = 0;
            capTV.getVolume(ref processvalue);
            // The SDK value v becomes a percent by 10^(2(v+4000)/4000), so 0 gives 100, -2000
            // gives 10 and -4000 gives 1. The percent moves by 5 within 0..100 and is converted
            // back with log10(p)/2*4000-4000, with 0 mapped to MIN_VOLUME. For example, -2000
            // gives 10%, then 15%, then about -1648.
            processvalue = Convert.ToInt16(Math.Pow(10, ((processvalue + 4000) / ((double)4000)) * 2));
            processvalue = Math.Max(0, Math.Min(100, processvalue + (increase ? 5 : -5)));
            int percent = processvalue;
            processvalue = processvalue == 0 ? MIN_VOLUME : Convert.ToInt32((Math.Log10(processvalue) / 2) * 4000 - 4000);
            capTV.setVolume(processvalue);
            // During time shifting the buffer's volume is set to the same value as the live one.
            if (isTSMode)
                capTV.setTSVolume(processvalue);
            InitWindow.StartForm.sliVolume.Value = processvalue;
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (rk != null)
                rk.SetValue("crVolume", processvalue);
            ShowOSD(percent + "%");
        }

        /// <summary>
        /// bMute above 0 mutes, below 0 unmutes, 0 toggles. bShow updates the buttons, shows the
        /// OSD and keeps the state; the start of the graph mutes silently. Returns the new state.
        /// </summary>
        public bool Mute(int bMute, bool bShow)
        {
            // While time shifting, muting acts on the buffer's audio through SetTSMute, and the
            // live mute state and the buttons are left unchanged.
            if (isTSMode)
                return SetTSMute(bMute);
            bool status = false;
            if (capTV == null)
                return status;
            // A bMute of 0 reads the current live mute state and inverts it.
            if (bMute == 0)
            {
                capTV.getMute(ref status);
                status = !status;
            }
            else
                status = bMute > 0;
            capTV.setMute(status);
            isMuteMode = status;
            if (bShow)
            {
                try
                {
                    // The start form's audio button image and its isMute flag follow the new
                    // state; an image load error is only logged.
                    InitWindow.StartForm.wpfAudio.imBack.Source = new BitmapImage(new Uri(InitWindow.UIFolder + (status ? "\\buttons\\Mute.png" : "\\buttons\\Audio.png"), UriKind.Absolute));
                    InitWindow.StartForm.wpfAudio.isMute = status;
                }
                catch (Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("Capture mute image error: " + ex.Message);
                }
                ShowOSD(Utility.GetLanuageString("Mute", "Mute"));
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                // The mute state is stored per window, for example "10AMute" for device 1, capture
                // 0.
                if (rk != null)
                    rk.SetValue(DeviceID.ToString() + CaptureID.ToString() + "AMute", status);
            }
            return status;
        }

        private void msiMute_Click(object sender, EventArgs e)
        {
            Mute(0, true);
        }

        private void msiVolumeUp_Click(object sender, EventArgs e)
        {
            VolumeChange(true);
        }

        private void msiVolumeDown_Click(object sender, EventArgs e)
        {
            VolumeChange(false);
        }
        #endregion

        #region Snapshot
        public bool SnapShot(int Count, int Interval)
        {
            // A call while a series is running stops it instead of starting a new one.
            if (!SnapShot_timer.IsEnabled)
            {
                // SnapshotSettings receives Count and Interval by reference and can replace them;
                // it returns the folder the series is saved to.
                SnapFolder = ATVForm.SnapshotSettings(ref Count, ref Interval);
                // The interval is taken as milliseconds.
                SnapShot_timer.Interval = new TimeSpan(0, 0, 0, 0, Interval);
                totalcount = Count;
                snapshotcount = 0;
                // The first shot is taken at once; the timer takes the rest only when more than
                // one is wanted.
                DoSnapshot();
                if (Count > 1)
                    SnapShot_timer.IsEnabled = true;
            }
            else
            {
                SnapShot_timer.IsEnabled = false;
                ShowOSD(Utility.GetLanuageString("SnapshotStop", "Snapshot Stop"));
            }
            return false;
        }

        void SnapShot_timer_Tick(object sender, EventArgs e)
        {
            DoSnapshot();
        }

        public void DoSnapshot()
        {
            // Nothing is taken while snapshots are turned off in the main panel or no graph
            // exists.
            if (!InitWindow.MainPanel.isShowSnapshot || capTV == null)
                return;
            // The name is the time to the second in en-US formatting plus the shot index; if a
            // .bmp of that name exists, "_1" is appended once.
            string SnapFile = DateTime.Now.ToString("yyyyMMdd_HHmmss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + "_" + snapshotcount.ToString();
            if (File.Exists(SnapFolder + "\\" + SnapFile + ".bmp"))
                SnapFile += "_1";
            // doSnapshot receives the name by reference, and the name it leaves there is the one
            // converted below.
            int retval = capTV.doSnapshot(SnapFolder + "\\", ref SnapFile, true);
            if (retval != 0)
            {
                ShowOSD(Utility.GetLanuageString("SnapshotFail", "Snapshot fail"));
                InitWindow.MainPanel.WriteErrorMessage("Snapshot fail : " + retval.ToString());
                // A failure ends the series.
                SnapShot_timer.IsEnabled = false;
                return;
            }
            snapshotcount++;
            // The timer stops after the last of totalcount shots; a single shot never started it.
            if (snapshotcount >= totalcount)
                SnapShot_timer.IsEnabled = false;
            // A series shows its progress, for example "3/5 Snapshot OK"; a single shot shows only
            // the message.
            ShowOSD((totalcount > 1 ? snapshotcount.ToString() + "/" + totalcount.ToString() + " " : string.Empty) + Utility.GetLanuageString("SnapshotOK", "Snapshot OK"));
            // ConvertFormat is given the folder and name without an extension.
            DTVForm.ConvertFormat(SnapFolder + "\\" + SnapFile);
        }

        private void msiSnapshot_Click(object sender, EventArgs e)
        {
            SnapShot(0, 0);
        }

        private void msiDenoise_Click(object sender, EventArgs e)
        {
            SetDenoise(0);
        }
        #endregion

        #region Picture position and ratio
        /// <summary>
        /// The registry name of the current input's picture position (serial digital shares
        /// YPbPr's), or null.
        /// </summary>
        private string PositionName()
        {
            // Each input keeps its own stored position. Other inputs give null, and the step
            // methods then do nothing.
            if (isCompositeMode)
                return "Composite";
            if (isSVideoMode)
                return "SVideo";
            if (isYPbPrMode || isSerialDigitalMode)
                return "YPbPr";
            return null;
        }

        /// <summary>
        /// Steps one of the four stored picture values and applies them, as SetTVBottom does.
        /// </summary>
        private void StepTVPosition(string part, bool increase)
        {
            string name = PositionName();
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (name == null || rk == null || capTV == null)
                return;
            // Keys look like "10CompositeLeft" for device 1, capture 0 on the composite input.
            string prefix = DeviceID.ToString() + CaptureID.ToString() + name;
            // The stored value, 0 when unset, moves by one and is saved before all four values are
            // applied together.
            int value = Convert.ToInt32(rk.GetValue(prefix + part, 0)) + (increase ? 1 : -1);
            rk.SetValue(prefix + part, value);
            // adjustVideoPos takes top, height, left and width, in that order.
            capTV.adjustVideoPos(Convert.ToInt32(rk.GetValue(prefix + "Top", 0)), Convert.ToInt32(rk.GetValue(prefix + "Height", 0)),
                Convert.ToInt32(rk.GetValue(prefix + "Left", 0)), Convert.ToInt32(rk.GetValue(prefix + "Width", 0)));
        }

        public void SetTVLeft(bool incerase)
        {
            StepTVPosition("Left", incerase);
        }

        /// <summary>
        /// The right side is changed through the stored width value.
        /// </summary>
        public void SetTVRight(bool incerase)
        {
            StepTVPosition("Width", incerase);
        }

        public void SetTVTop(bool incerase)
        {
            StepTVPosition("Top", incerase);
        }

        /// <summary>
        /// tempRatio: 2 is free, 3 is 4:3 and 4 is 16:9; the picture panel is fitted inside the
        /// window.
        /// </summary>
        private void ApplyRatio()
        {
            // Integer division picks the limiting side. An 800x450 window at 4:3 gives 800/4=200 >
            // 450/3=150, so the panel is 450 high, 150*4=600 wide and placed at left 100.
            int w = 0, h = 0;
            if (tempRatio == 3) { w = 4; h = 3; }
            else if (tempRatio == 4) { w = 16; h = 9; }
            if (w == 0)
            {
                // The free ratio fills the whole window.
                plTV.Bounds = new Rectangle(0, 0, this.Width, this.Height);
            }
            else if (this.Width / w > this.Height / h)
            {
                plTV.Height = this.Height;
                plTV.Width = this.Height / h * w;
                plTV.Left = (this.Width - plTV.Width) / 2;
                plTV.Top = 0;
            }
            else
            {
                plTV.Width = this.Width;
                plTV.Height = this.Width / w * h;
                plTV.Top = (this.Height - plTV.Height) / 2;
                plTV.Left = 0;
            }
            // The free item is marked red for any tempRatio other than 3 or 4.
            msiFree.ForeColor = tempRatio == 3 || tempRatio == 4 ? Color.Black : Color.Red;
            msi43.ForeColor = tempRatio == 3 ? Color.Red : Color.Black;
            msi169.ForeColor = tempRatio == 4 ? Color.Red : Color.Black;
        }

        public void RatioFree()
        {
            tempRatio = 2;
            ApplyRatio();
            ShowOSD(Utility.GetLanuageString("Free", "Free"));
        }

        public void Ratio43()
        {
            tempRatio = 3;
            ApplyRatio();
            ShowOSD("4:3");
        }

        public void Ratio169()
        {
            tempRatio = 4;
            ApplyRatio();
            ShowOSD("16:9");
        }

        /// <summary>
        /// Steps free, 4:3, 16:9 and back (16:9 goes to 4:3 when the free ratio is disabled).
        /// </summary>
        public void SwitchRatio()
        {
            if (tempRatio == 3)
                Ratio169();
            else if (tempRatio == 4 && InitWindow.MainPanel.DisableFreeRadio)
                Ratio43();
            else if (tempRatio == 4)
                RatioFree();
            else
                Ratio43();
        }

        private void msiFree_Click(object sender, EventArgs e)
        {
            RatioFree();
        }

        private void msi43_Click(object sender, EventArgs e)
        {
            Ratio43();
        }

        private void msi169_Click(object sender, EventArgs e)
        {
            Ratio169();
        }
        #endregion

        #region Window
        public int BorderWidth
        {
            set
            {
                // The east and west pieces take the value as width, and the north and south panels
                // as height; the getter reports the east width.
                borderE.Width = value;
                borderW.Width = value;
                panelSouth.Height = value;
                panelNorth.Height = value;
            }
            get
            {
                return borderE.Width;
            }
        }

        public void HideBorders()
        {
            // A width of 0 plus hidden pieces leave the window without a visible frame.
            BorderWidth = 0;
            borderE.Visible = false;
            borderW.Visible = false;
            panelSouth.Visible = false;
            panelNorth.Visible = false;
        }

        public void ShowBorders()
        {
            // In no-panel mode the borders stay hidden.
            if (InitWindow.MainPanel.isNoPanelMode == true) return;
            BorderWidth = InitWindow.MainPanel.BorderSize;
            borderE.Visible = true;
            borderW.Visible = true;
            panelSouth.Visible = true;
            panelNorth.Visible = true;
        }

        /// <summary>
        /// The eight border pieces resize the borderless window while the left button is held.
        /// </summary>
        private void borderEvents()
        {
            foreach (PictureBox border in new PictureBox[] { borderN, borderNE, borderE, borderSE, borderS, borderSW, borderW, borderNW })
            {
                // Active is set on press and cleared on release, so mouse moves without a held
                // button do nothing.
                border.MouseDown += delegate { Active = true; };
                border.MouseUp += delegate { Active = false; };
                border.MouseMove += new MouseEventHandler(border_MouseMove);
            }
        }

        private void border_MouseMove(object sender, MouseEventArgs e)
        {
            if (!Active)
                return;
            int left = Left, top = Top, width = Width, height = Height;
            // e.X and e.Y are relative to the border piece, so they are the drag offset. East,
            // south and their corners grow by it; west and north move the origin and shrink by it,
            // keeping the opposite edge fixed. Dragging the west piece 10 pixels left gives
            // left-10 and width+10.
            if (sender == borderE || sender == borderNE || sender == borderSE)
                width += e.X;
            if (sender == borderW || sender == borderNW || sender == borderSW)
            {
                left += e.X;
                width -= e.X;
            }
            if (sender == borderS || sender == borderSE || sender == borderSW)
                height += e.Y;
            if (sender == borderN || sender == borderNE || sender == borderNW)
            {
                top += e.Y;
                height -= e.Y;
            }
            this.Bounds = new Rectangle(left, top, width, height);
            this.Refresh();
        }

        /// <summary>
        /// Fits the picture to the window and keeps the control bar at the bottom and the size
        /// bar at the top-right corner, as ATVForm does.
        /// </summary>
        private void TVForm_SizeChanged(object sender, EventArgs e)
        {
            // The picture is refitted first, then the top panel is stretched over the whole
            // window, then the floating WPF bars are placed, using the window's pixels divided by
            // MainPanel.DPI.
            ApplyRatio();
            TopPanel.Bounds = new Rectangle(0, 0, this.Width, this.Height);
            // The bar spans the inner width. A window 820 wide with border 10 and DPI 1 gives 800,
            // and a height of 40, or 100 in gadget mode.
            ControlForm.Width = Math.Max(0, this.Width - BorderWidth * 2) / InitWindow.MainPanel.DPI;
            ControlForm.Height = InitWindow.MainPanel.isGadgetMode ? ControlForm.Width / 8 : ControlForm.Width / 20;
            // With isHideBar set, the bars are resized but not moved to the window.
            if (!InitWindow.MainPanel.isHideBar)
            {
                ControlForm.Left = (this.Left + BorderWidth) / InitWindow.MainPanel.DPI;
                ControlForm.Top = (this.Top + this.Height - BorderWidth) / InitWindow.MainPanel.DPI - ControlForm.Height;
                // The size bar's right edge sits at the window's inner right edge, and its top
                // just below the top border.
                SizeForm.Left = (this.Left + this.Width - BorderWidth) / InitWindow.MainPanel.DPI - SizeForm.Width;
                SizeForm.Top = (this.Top + BorderWidth) / InitWindow.MainPanel.DPI;
            }
            // Moving the OSD far off screen hides it on every resize.
            OSDForm.Top = -1000;
            // The marquee width is updated only while the inner width is positive.
            if (this.Width - BorderWidth > 0)
                ScrollForm.Width = (this.Width - BorderWidth) / InitWindow.MainPanel.DPI;
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            // Only a normal, visible window is saved, so maximized bounds and the restore in
            // ExecuteCaptureTV do not overwrite the stored geometry.
            if (rk != null && WindowState == FormWindowState.Normal && Visible)
            {
                rk.SetValue(DeviceID.ToString() + CaptureID.ToString() + "ALeft", this.Left);
                rk.SetValue(DeviceID.ToString() + CaptureID.ToString() + "ATop", this.Top);
                rk.SetValue(DeviceID.ToString() + CaptureID.ToString() + "AWidth", this.Width);
                rk.SetValue(DeviceID.ToString() + CaptureID.ToString() + "AHeight", this.Height);
            }
        }

        /// <summary>
        /// Stops time shifting or recording, the marquee and the preview, then hands the focus on;
        /// the last viewer ends a hidden or no-panel program. The geometry ExecuteCaptureTV reads
        /// back is saved as the window moves (TVForm_SizeChanged).
        /// </summary>
        private void TVForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // A viewer without a graph skips all cleanup.
            if (capTV == null)
                return;
            // At most one of the two can be running, as each refuses to start while the other
            // runs.
            if (isTSMode)
                StopTS(isSaveTSFile);
            else if (isCaptureMode)
                Recording(-1);
            StopMarquee();
            capTV.stopPreview();
            capTV = null;

            // The shared status, channel and time labels of the start form are cleared.
            StatusMessage = string.Empty;
            InitWindow.StartForm.lbStatus.Content = StatusMessage;
            ChannelMessage = string.Empty;
            InitWindow.StartForm.lbChannel.Content = ChannelMessage;
            TimeMessage = string.Empty;
            InitWindow.StartForm.lbTime.Content = TimeMessage;

            // The focus is cleared and the viewer count lowered before GetFocus and CheckFocus are
            // called.
            InitWindow.MainPanel.FocusDeviceID = -1;
            InitWindow.MainPanel.FocusCaptureID = -1;
            InitWindow.MainPanel.ATVCount--;
            InitWindow.StartForm.imShow.Visibility = System.Windows.Visibility.Hidden;

            InitWindow.MainPanel.GetFocus();
            // When CheckFocus returns false and the start form is hidden, or game or no-panel mode
            // is on, the main panel closes and the application exits.
            if (!InitWindow.MainPanel.CheckFocus() && (InitWindow.StartForm.Visibility == System.Windows.Visibility.Hidden || InitWindow.MainPanel.isGameMode || InitWindow.MainPanel.isNoPanelMode))
            {
                InitWindow.MainPanel.Close();
                Application.Exit();
            }
        }

        private void TopPanel_MouseDown(object sender, MouseEventArgs e)
        {
            // The grab point is kept for TopPanel_MouseMove; clicking the picture also makes this
            // viewer the focused one, as activating its control bar does.
            OldPosition = e.Location;
            InitWindow.MainPanel.FocusDeviceID = DeviceID;
            InitWindow.MainPanel.FocusCaptureID = CaptureID;
            InitWindow.MainPanel.FocusAtunerID = -1;
            InitWindow.MainPanel.FocusDtunerID = -1;
            InitWindow.MainPanel.FocusTtunerID = -1;
            InitWindow.MainPanel.FocusFtunerID = -1;
            InitWindow.MainPanel.FocusPtunerID = -1;
            InitWindow.MainPanel.FocusCtunerID = -1;
            this.Focus();
            InitWindow.MainPanel.CheckFocus();
        }

        private void TopPanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && WindowState != FormWindowState.Maximized)
            {
                // The window moves by the mouse's offset from the grab point; a maximized window
                // is not moved.
                Left = e.X - OldPosition.X + Left;
                Top = e.Y - OldPosition.Y + Top;
            }
        }

        private void TopPanel_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            SetFullScreen();
        }

        private void OSDtimer_Tick(object sender, EventArgs e)
        {
            // The OSD is hidden by moving it off screen, and the timer is stopped so it fires once
            // per display.
            OSDForm.Top = -1000;
            OSDtimer.Enabled = false;
        }

        private void msiTop_Click(object sender, EventArgs e)
        {
            SetTopMost(!TopMost);
        }

        private void msiFullScreen_Click(object sender, EventArgs e)
        {
            SetFullScreen();
        }

        private void msiSizableScreen_Click(object sender, EventArgs e)
        {
            // The chosen window style is marked red in the menu.
            ShowBorders();
            msiFullScreen.ForeColor = Color.Black;
            msiSizableScreen.ForeColor = Color.Red;
            msiWindowScreen.ForeColor = Color.Black;
        }

        private void msiWindowScreen_Click(object sender, EventArgs e)
        {
            HideBorders();
            msiFullScreen.ForeColor = Color.Black;
            msiSizableScreen.ForeColor = Color.Black;
            msiWindowScreen.ForeColor = Color.Red;
        }

        private void msiExit_Click(object sender, EventArgs e)
        {
            InitWindow.MainPanel.Close_CaptureTV(DeviceID, CaptureID);
        }

        public void StartMarquee()
        {
            // The marquee uses the OSD's font size and a height of 1.3 times it, and sits at the
            // window's left edge below the top border. Its text starts pushed right by the
            // marquee's own width, so it enters from the right.
            ScrollForm.tbScrollText.FontSize = OSDForm.tbOSD.FontSize;
            ScrollForm.Left = this.Left / InitWindow.MainPanel.DPI;
            ScrollForm.Top = (this.Top + BorderWidth) / InitWindow.MainPanel.DPI;
            ScrollForm.tbScrollText.Margin = new System.Windows.Thickness(ScrollForm.ActualWidth, 0, 0, 0);
            ScrollForm.Height = ScrollForm.tbScrollText.FontSize * 1.3;
            // A marquee that would reach below the window is cut to end at the window's bottom.
            if (ScrollForm.Height + ScrollForm.Top - this.Top - this.Height > 0)
                ScrollForm.Height = (this.Top + this.Height) / InitWindow.MainPanel.DPI - ScrollForm.Top;
            // Both counters restart at 0 before the scroll timer starts.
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
            // MarqueeType 0 uses content as the single line, 1 treats it as a file path and takes
            // each line as an entry, and 2 empties the list. For type 1, a missing file leaves the
            // list unchanged.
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
                        // Encoding.Default reads the file in the system's ANSI code page.
                        using (StreamReader sr = new StreamReader(content, Encoding.Default))
                        {
                            while (!sr.EndOfStream)
                                MarqueeText.Add(sr.ReadLine());
                        }
                    }
                    break;
                case 2:
                    MarqueeText.Clear();
                    break;
            }
        }
        #endregion

        #region Keys
        public void Key_Up(KeyEventArgs e)
        {
            // Lets other windows forward key releases to this viewer, with a null sender.
            TVForm_KeyUp(null, e);
        }

        /// <summary>
        /// Ctrl+R record, Ctrl+S time shifting, Ctrl+T on top, Alt+Enter full screen, F5
        /// snapshot, F8 mute, F9/F10 and Left/Right volume, F12 ratio.
        /// </summary>
        private void TVForm_KeyUp(object sender, KeyEventArgs e)
        {
            // Keys are ignored while the viewer is hidden or has no graph.
            if (!this.Visible || capTV == null)
                return;
            // Only exact modifiers match, so Ctrl+Shift+R does nothing, and other Ctrl or Alt keys
            // end here without action.
            if (e.Modifiers == Keys.Control)
            {
                if (e.KeyCode == Keys.R)
                    Recording(0);
                else if (e.KeyCode == Keys.S)
                    TimeShiftingFunction();
                else if (e.KeyCode == Keys.T)
                    SetTopMost(!this.TopMost);
                return;
            }
            if (e.Modifiers == Keys.Alt)
            {
                if (e.KeyCode == Keys.Return)
                    SetFullScreen();
                return;
            }
            switch (e.KeyCode)
            {
                case Keys.F5:
                    SnapShot(0, 0);
                    break;
                case Keys.F8:
                    Mute(0, true);
                    break;
                case Keys.F9:
                case Keys.Left:
                    VolumeChange(false);
                    break;
                case Keys.F10:
                case Keys.Right:
                    VolumeChange(true);
                    break;
                case Keys.F12:
                    SwitchRatio();
                    break;
                case Keys.Escape:
                    // Escape calls SetFullScreen only while the window is maximized; otherwise it
                    // does nothing.
                    if (WindowState == FormWindowState.Maximized)
                        SetFullScreen();
                    break;
            }
        }
        #endregion
    }
}
