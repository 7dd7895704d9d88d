/*
 * A WPF control bar for one FM tuner window. The constructor turns the skin images into buttons
 * and sets up a one-second time-shift timer. Each handler forwards its click to the FMForm that
 * the Tuner property looks up from DeviceID and FtunerID, so both IDs must be set before any
 * button, tick or activation runs. Activating the bar makes this tuner the main panel's focus. The
 * mute, time-shift mute and play/pause buttons swap their picture to match the state the tuner
 * reports back, and while the timer runs it copies the radio's playback position into the slider
 * and a time string.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace VelneBex.FM
{
    /// <summary>
    /// The control bar of one FM tuner window, the FM member of the family of AControlForm.
    /// Every action goes through InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[FtunerID].
    /// </summary>
    public partial class FControlForm : Window
    {
        /// <summary>
        /// -1 marks an ID that has not been assigned yet. Tuner indexes DeviceNow and FMForm with
        /// these two values, and LoadImage skips the mute picture while either one is still -1.
        /// </summary>
        public int DeviceID = -1;
        public int FtunerID = -1;
        /// <summary>
        /// Public, and it is not started here. It only gets a one-second interval and its tick
        /// handler.
        /// </summary>
        public System.Windows.Threading.DispatcherTimer tmTimeShifting;

        /// <summary>
        /// The value SetTSMute returned last. It picks the picture for the time-shift mute button.
        /// </summary>
        private bool isTSMute;
        /// <summary>
        /// The value Tuner.Mute returned last when the audio button was clicked.
        /// </summary>
        public bool isMute;

        public FControlForm()
        {
            InitializeComponent();

            // WPF throws if AllowsTransparency changes after the window is shown, so it is set in
            // the constructor. SetBackground checks the same flag to choose a transparent brush.
            if (InitWindow.MainPanel.isTranspatent == true)
            {
                AllowsTransparency = true;
            }
            else
            {
                AllowsTransparency = false;
            }

            tmTimeShifting = new System.Windows.Threading.DispatcherTimer();
            tmTimeShifting.Interval = new TimeSpan(0, 0, 1);
            tmTimeShifting.Tick += new EventHandler(tmTimeShifting_Tick);

            // The bar has no Button controls. Each image acts as a button through its
            // left-button-up event.
            this.imCapture.MouseLeftButtonUp += new MouseButtonEventHandler(imCapture_MouseLeftButtonUp);
            this.imTimeShifting.MouseLeftButtonUp += new MouseButtonEventHandler(imTimeShifting_MouseLeftButtonUp);
            this.imRDS.MouseLeftButtonUp += new MouseButtonEventHandler(imRDS_MouseLeftButtonUp);
            this.imFreqMinus.MouseLeftButtonUp += new MouseButtonEventHandler(imFreqMinus_MouseLeftButtonUp);
            this.imFreqAdd.MouseLeftButtonUp += new MouseButtonEventHandler(imFreqAdd_MouseLeftButtonUp);
            this.imChannelDown.MouseLeftButtonUp += new MouseButtonEventHandler(imChannelDown_MouseLeftButtonUp);
            this.imChannelUp.MouseLeftButtonUp += new MouseButtonEventHandler(imChannelUp_MouseLeftButtonUp);
            this.imVolumeDown.MouseLeftButtonUp += new MouseButtonEventHandler(imVolumeDown_MouseLeftButtonUp);
            this.imVolumeUp.MouseLeftButtonUp += new MouseButtonEventHandler(imVolumeUp_MouseLeftButtonUp);
            this.imAudio.MouseLeftButtonUp += new MouseButtonEventHandler(imAudio_MouseLeftButtonUp);
            this.imRecall.MouseLeftButtonUp += new MouseButtonEventHandler(imRecall_MouseLeftButtonUp);
            this.imTSMute.MouseLeftButtonUp += new MouseButtonEventHandler(imTSMute_MouseLeftButtonUp);
            this.imStop.MouseLeftButtonUp += new MouseButtonEventHandler(imStop_MouseLeftButtonUp);
            this.imBackward.MouseLeftButtonUp += new MouseButtonEventHandler(imBackward_MouseLeftButtonUp);
            this.imPlayorPause.MouseLeftButtonUp += new MouseButtonEventHandler(imPlayorPause_MouseLeftButtonUp);
            this.imForward.MouseLeftButtonUp += new MouseButtonEventHandler(imForward_MouseLeftButtonUp);
            this.sliTSPosition.Scroll += new System.Windows.Controls.Primitives.ScrollEventHandler(sliTSPosition_Scroll);

            this.Activated += new EventHandler(FControlForm_Activated);
        }

        /// <summary>
        /// The tuner is looked up again on every access, so every handler acts on whatever FMForm
        /// the panel holds at that moment for these two IDs.
        /// </summary>
        private FMForm Tuner
        {
            get { return InitWindow.MainPanel.DeviceNow[this.DeviceID].FMForm[this.FtunerID]; }
        }

        private void FControlForm_Activated(object sender, EventArgs e)
        {
            try
            {
                // The bar claims focus only when its tuner and that tuner's Radio both exist.
                if (Tuner != null && Tuner.Radio != null)
                {
                    InitWindow.MainPanel.FocusDeviceID = this.DeviceID;
                    InitWindow.MainPanel.FocusFtunerID = this.FtunerID;
                    // Every other tuner-kind focus ID is cleared so that only this FM tuner counts
                    // as focused. CheckFocus runs only after all the IDs are set.
                    InitWindow.MainPanel.FocusAtunerID = -1;
                    InitWindow.MainPanel.FocusDtunerID = -1;
                    InitWindow.MainPanel.FocusPtunerID = -1;
                    InitWindow.MainPanel.FocusTtunerID = -1;
                    InitWindow.MainPanel.FocusCaptureID = -1;
                    InitWindow.MainPanel.FocusCtunerID = -1;
                    InitWindow.MainPanel.CheckFocus();
                }
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so a failed activation leaves the focus
                // IDs as they were.
                InitWindow.MainPanel.WriteErrorMessage("FControlForm active error: " + ex.Message);
            }
        }

        private void ControlWindow_Loaded(object sender, RoutedEventArgs e)
        {
            LoadImage();
        }

        /// <summary>
        /// Each entry passes a language key and an English fallback. The audio button and the
        /// time-shift mute button share the "Mute" key. The play/pause tooltip stays "Pause" even
        /// while its picture shows Play.
        /// </summary>
        public void ResetLanguage()
        {
            this.imAudio.ToolTip = TalviVelUtility.Utility.GetLanuageString("Mute", "Mute");
            this.imCapture.ToolTip = TalviVelUtility.Utility.GetLanuageString("Capture", "Capture");
            this.imTimeShifting.ToolTip = TalviVelUtility.Utility.GetLanuageString("TimeShifting", "Time Shifting");
            this.imRDS.ToolTip = TalviVelUtility.Utility.GetLanuageString("RDS", "RDS");
            this.imFreqAdd.ToolTip = TalviVelUtility.Utility.GetLanuageString("FrequencyUp", "Frequency +");
            this.imFreqMinus.ToolTip = TalviVelUtility.Utility.GetLanuageString("FrequencyDown", "Frequency -");
            this.imChannelUp.ToolTip = TalviVelUtility.Utility.GetLanuageString("ChannelUp", "Channel Up");
            this.imChannelDown.ToolTip = TalviVelUtility.Utility.GetLanuageString("ChannelDown", "Channel Down");
            this.imVolumeUp.ToolTip = TalviVelUtility.Utility.GetLanuageString("VolumeUp", "Volume Up");
            this.imVolumeDown.ToolTip = TalviVelUtility.Utility.GetLanuageString("VolumeDown", "Volume Down");
            this.imRecall.ToolTip = TalviVelUtility.Utility.GetLanuageString("ChannelRecall", "Channel Recall");
            this.imTSMute.ToolTip = TalviVelUtility.Utility.GetLanuageString("Mute", "Mute");
            this.imStop.ToolTip = TalviVelUtility.Utility.GetLanuageString("Stop", "Stop");
            this.imBackward.ToolTip = TalviVelUtility.Utility.GetLanuageString("Backward", "Backward");
            this.imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString("Pause", "Pause");
            this.imForward.ToolTip = TalviVelUtility.Utility.GetLanuageString("Forward", "Forward");
        }

        /// <summary>Shows the skin picture UIFolder + file (CaptureControlForm uses it too).</summary>
        internal static void SetImage(Image image, string file)
        {
            // The file argument starts with a backslash, so it is appended directly to UIFolder.
            // Callers other than LoadImage have no catch around this load.
            image.Source = new BitmapImage(new Uri(InitWindow.UIFolder + file, UriKind.Absolute));
        }

        /// <summary>
        /// The bar's background: transparent, else the skin's ControlBar.png in imBack, else the
        /// panel's background colour (CaptureControlForm uses it too).
        /// </summary>
        internal static void SetBackground(Window bar, Image imBack)
        {
            // The transparency check comes first, so a ControlBar.png in the skin is ignored while
            // the panel is transparent.
            if (InitWindow.MainPanel.isTranspatent == true)
            {
                bar.Background = Brushes.Transparent;
            }
            else if (System.IO.File.Exists(InitWindow.UIFolder + @"\TVR\ControlBar.png"))
            {
                // The picture goes into the imBack image, and the window's Background is left
                // unchanged.
                SetImage(imBack, @"\TVR\ControlBar.png");
            }
            else
            {
                bar.Background = InitWindow.MainPanel.BackgroundColor;
            }
        }

        public void LoadImage()
        {
            try
            {
                // A single catch covers every load. If one picture fails, for example RDS.png, the
                // pictures after it in this list stay unset.
                SetBackground(this, this.imBack);
                SetImage(this.imCapture, @"\TVR\Capture.png");
                SetImage(this.imTimeShifting, @"\TVR\TimeShifting.png");
                SetImage(this.imRDS, @"\TVR\RDS.png");
                SetImage(this.imFreqAdd, @"\TVR\frequency+.png");
                SetImage(this.imFreqMinus, @"\TVR\frequency-.png");
                SetImage(this.imChannelUp, @"\TVR\ChannelUp.png");
                SetImage(this.imChannelDown, @"\TVR\ChannelDown.png");
                SetImage(this.imVolumeUp, @"\TVR\VolumeUp.png");
                SetImage(this.imVolumeDown, @"\TVR\VolumeDown.png");
                SetImage(this.imRecall, @"\TVR\Recall.png");
                SetImage(this.imTSMute, @"\Playback\Volume.png");
                SetImage(this.imStop, @"\Playback\Stop.png");
                SetImage(this.imBackward, @"\Playback\Backward.png");
                SetImage(this.imPlayorPause, @"\Playback\Pause.png");
                SetImage(this.imForward, @"\Playback\Forward.png");
                // Choosing between Mute.png and Audio.png needs the tuner's isMuteMode, so this
                // waits until both IDs are known.
                if (this.DeviceID != -1 && this.FtunerID != -1)
                {
                    SetImage(this.imAudio, Tuner.isMuteMode ? @"\TVR\Mute.png" : @"\TVR\Audio.png");
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("FControl image error: " + ex.Message);
            }
        }

        private void imCapture_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // 0 is passed straight to Recording.
            Tuner.Recording(0);
        }

        private void imTimeShifting_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The button toggles time shifting. In live mode it starts time shifting and calls
            // SetTSStatus(false) only if the start succeeded. Otherwise it stops time shifting,
            // keeping or dropping the file according to the tuner's isSaveTSFile.
            if (Tuner.isLiveMode == true)
            {
                if (Tuner.TimeShiftingFunction())
                {
                    Tuner.SetTSStatus(false);
                }
            }
            else
            {
                Tuner.StopTS(Tuner.isSaveTSFile);
            }
        }

        private void imRDS_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Tuner.SetRDS();
        }

        /// <summary>
        /// Steps the tuned frequency by 50 kHz (SetFreq wraps around the band).
        /// </summary>
        private void imFreqAdd_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Tuner.SetFreq(true);
        }

        private void imFreqMinus_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Tuner.SetFreq(false);
        }

        private void imChannelUp_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only FtunerID is checked here. DeviceID still goes into the Tuner lookup.
            if (this.FtunerID != -1)
            {
                Tuner.ChannelUp();
            }
        }

        private void imChannelDown_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.FtunerID != -1)
            {
                Tuner.ChannelDown();
            }
        }

        private void imVolumeUp_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Tuner.VolumeChange(true);
        }

        private void imVolumeDown_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Tuner.VolumeChange(false);
        }

        private void imAudio_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The picture follows the state Mute returns, not a local toggle, so the bar stays in
            // step with the tuner.
            this.isMute = Tuner.Mute(0);
            SetImage(this.imAudio, this.isMute ? @"\TVR\Mute.png" : @"\TVR\Audio.png");
        }

        /// <summary>
        /// Recall goes through the form's key handling, where Backspace recalls the last channel.
        /// </summary>
        private void imRecall_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Key_Up takes a WinForms KeyEventArgs, so the Back key is wrapped in one even though
            // this is a WPF window.
            Tuner.Key_Up(new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Back));
        }

        private void imTSMute_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The same pattern as the audio button: the returned state chooses between Mute.png
            // and Volume.png.
            this.isTSMute = Tuner.SetTSMute(0);
            SetImage(this.imTSMute, this.isTSMute ? @"\Playback\Mute.png" : @"\Playback\Volume.png");
        }

        private void imStop_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // This stop takes the same call as the time-shift button's stop path.
            Tuner.StopTS(Tuner.isSaveTSFile);
        }

        private void imBackward_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Tuner.BackwardTS();
        }

        private void imForward_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Tuner.ForwardTS();
        }

        private void imPlayorPause_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // isTSPlay chooses the action. The new picture shows what the next click will do, so
            // pausing shows Play and playing shows Pause.
            if (Tuner.isTSPlay)
            {
                Tuner.PauseTS();
                SetImage(this.imPlayorPause, @"\Playback\Play.png");
            }
            else
            {
                Tuner.PlayTS();
                SetImage(this.imPlayorPause, @"\Playback\Pause.png");
            }
        }

        /// <summary>
        /// Once a second while time shifting: moves the position bar and shows current / total
        /// time of the buffer.
        /// </summary>
        private void tmTimeShifting_Tick(object sender, EventArgs e)
        {
            try
            {
                if (Tuner.Radio != null)
                {
                    int CurrentSeconds = 0;
                    int TotalSeconds = 0;
                    // A return of 0 means the info is valid. For any other return the slider and
                    // the time text keep their last values.
                    if (Tuner.Radio.getPlaybackInfo(ref CurrentSeconds, ref TotalSeconds) == 0)
                    {
                        this.sliTSPosition.Minimum = 0;
                        // The slider runs from 0 to the last whole second. With TotalSeconds 120
                        // the range is 0–119: CurrentSeconds 45 sets Value to 45, but 119 fails
                        // the strict < Maximum check and leaves the slider where it was.
                        this.sliTSPosition.Maximum = TotalSeconds - 1;
                        if ((CurrentSeconds >= this.sliTSPosition.Minimum) && (CurrentSeconds < this.sliTSPosition.Maximum))
                        {
                            this.sliTSPosition.Value = (double)CurrentSeconds;
                        }
                        // Hours, minutes and seconds come from integer division. CurrentSeconds
                        // 3725 gives 1, 62 % 60 = 2 and 5, so "01:02:05". TotalSeconds 7384 gives
                        // "02:03:04".
                        Tuner.TimeMessage = String.Format("{0:00}:{1:00}:{2:00} / {3:00}:{4:00}:{5:00}", CurrentSeconds / 3600, (CurrentSeconds / 60) % 60, CurrentSeconds % 60, TotalSeconds / 3600, (TotalSeconds / 60) % 60, TotalSeconds % 60);
                        // TimeMessage is stored for every tuner, but only the focused tuner writes
                        // it to the shared label on the start form.
                        if (InitWindow.MainPanel.FocusDeviceID == this.DeviceID && InitWindow.MainPanel.FocusFtunerID == this.FtunerID)
                        {
                            InitWindow.StartForm.lbTime.Content = Tuner.TimeMessage;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("FM tmTimeShifting_Tick error: " + ex.Message);
            }
        }

        private void sliTSPosition_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            if (Tuner.Radio != null)
            {
                // The slider value is cast to int, so 45.7 seeks to second 45. A nonzero result is
                // logged, and the slider is not put back.
                int r = Tuner.Radio.setCurrentPosition((int)this.sliTSPosition.Value);
                if (r != 0)
                {
                    InitWindow.MainPanel.WriteErrorMessage("Set TS time fail : " + r.ToString() + System.Environment.NewLine);
                }
            }
        }
    }
}
