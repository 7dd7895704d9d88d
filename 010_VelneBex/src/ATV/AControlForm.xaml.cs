/*
 * Provides the floating control bar for one analog tuner view, which is picked out by DeviceID and
 * AtunerID inside InitWindow.MainPanel.DeviceNow[...].ATVForm[...]. Every image button gets four
 * mouse handlers. Enter, leave and press swap skin pictures loaded from InitWindow.UIFolder, using
 * the plain name, an _O hover name, a _P pressed name and sometimes an _On active name. Release
 * forwards the command to the tuner form. A one-second DispatcherTimer polls the tuner's playback
 * position to move the position bar and build the hh:mm:ss text, and dragging that bar seeks.
 * Activating the window makes this tuner the focused one, so both IDs must be valid before any
 * mouse input arrives.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace VelneBex.ATV
{
    /// <summary>
    /// AControlForm.xaml 的互動邏輯
    /// </summary>

    public partial class AControlForm : Window
    {
        /// <summary>
        /// Index of the device in InitWindow.MainPanel.DeviceNow; -1 means not yet assigned. Only
        /// LoadImage and some release handlers check for -1. Most other handlers index with it
        /// directly, so it must hold a valid index before the user can hover over or click any
        /// button.
        /// </summary>
        public int DeviceID = -1;

        /// <summary>
        /// Index of this tuner in the device's ATVForm collection; -1 means unassigned. The SAP,
        /// channel, volume, mute and play/pause release handlers test it against -1 before calling
        /// the tuner form. The remaining handlers do not.
        /// </summary>
        public int AtunerID = -1;
        /// <summary>
        /// Polling timer for time-shift playback. It is public, and the constructor sets its
        /// one-second interval and Tick handler but does not start it.
        /// </summary>
        public System.Windows.Threading.DispatcherTimer tmTimeShifting;

        /// <summary>
        /// Last result of SetTSMute, held only in this window. The three hover/press handlers of
        /// imTSMute read it to choose between the Mute and Volume pictures. It starts false, so the
        /// button first shows the Volume picture whatever the tuner's real state.
        /// </summary>
        private bool isTSMute;
        /// <summary>
        /// Last result of Mute(0), used by the imAudio hover/press handlers to choose between the
        /// Mute and Audio pictures. Within this class only imAudio_MouseLeftButtonUp changes it.
        /// LoadImage reads the tuner form's isMuteMode instead, so the two are independent sources.
        /// </summary>
        public bool isMute;

        /// <summary>
        /// Builds the window, fixes transparency from the shared MainPanel.isTranspatent setting,
        /// prepares the time-shift timer and subscribes every image button to its handlers. No skin
        /// images are loaded here; that happens in LoadImage.
        /// </summary>
        public AControlForm()
        {
            // Must run first, because it creates imAudio, imCapture, sliTSPosition and the other
            // named elements. Subscribing before it would dereference null fields.
            InitializeComponent();

            // WPF only allows AllowsTransparency to change before the window is first shown, so it
            // is decided in the constructor. LoadImage later makes the matching choice between a
            // transparent brush and the ControlBar picture.
            if (InitWindow.MainPanel.isTranspatent == true)
            {
                AllowsTransparency = true;
            }
            else
            {
                AllowsTransparency = false;
            }

            // One tick per second, so the position bar and the hh:mm:ss text refresh once a second
            // while the timer runs.
            tmTimeShifting = new System.Windows.Threading.DispatcherTimer();
            tmTimeShifting.Interval = new TimeSpan(0, 0, 1);
            tmTimeShifting.Tick += new EventHandler(tmTimeShifting_Tick);

            // Each button below is wired the same way. Enter shows hover art, leave restores plain
            // or active art, press shows pressed art, and release performs the action.
            this.imAudio.MouseLeftButtonUp += new MouseButtonEventHandler(imAudio_MouseLeftButtonUp);
            this.imAudio.MouseEnter += new MouseEventHandler(imAudio_MouseEnter);
            this.imAudio.MouseLeave += new MouseEventHandler(imAudio_MouseLeave);
            this.imAudio.MouseLeftButtonDown += new MouseButtonEventHandler(imAudio_MouseLeftButtonDown);

            this.imCapture.MouseLeftButtonUp += new MouseButtonEventHandler(imCapture_MouseLeftButtonUp);
            this.imCapture.MouseEnter += new MouseEventHandler(imCapture_MouseEnter);
            this.imCapture.MouseLeave += new MouseEventHandler(imCapture_MouseLeave);
            this.imCapture.MouseLeftButtonDown += new MouseButtonEventHandler(imCapture_MouseLeftButtonDown);


            this.imSnapshot.MouseLeftButtonUp += new MouseButtonEventHandler(imSnapshot_MouseLeftButtonUp);
            this.imSnapshot.MouseEnter += new MouseEventHandler(imSnapshot_MouseEnter);
            this.imSnapshot.MouseLeave += new MouseEventHandler(imSnapshot_MouseLeave);
            this.imSnapshot.MouseLeftButtonDown += new MouseButtonEventHandler(imSnapshot_MouseLeftButtonDown);

            this.imTimeShifting.MouseLeftButtonUp += new MouseButtonEventHandler(imTimeShifting_MouseLeftButtonUp);
            this.imTimeShifting.MouseEnter += new MouseEventHandler(imTimeShifting_MouseEnter);
            this.imTimeShifting.MouseLeave += new MouseEventHandler(imTimeShifting_MouseLeave);
            this.imTimeShifting.MouseLeftButtonDown += new MouseButtonEventHandler(imTimeShifting_MouseLeftButtonDown);

            this.imDenoise.MouseLeftButtonUp += new MouseButtonEventHandler(imDenoise_MouseLeftButtonUp);
            this.imDenoise.MouseEnter += new MouseEventHandler(imDenoise_MouseEnter);
            this.imDenoise.MouseLeave += new MouseEventHandler(imDenoise_MouseLeave);
            this.imDenoise.MouseLeftButtonDown += new MouseButtonEventHandler(imDenoise_MouseLeftButtonDown);

            this.imCloseCaption.MouseLeftButtonUp += new MouseButtonEventHandler(imCloseCaption_MouseLeftButtonUp);
            this.imCloseCaption.MouseEnter += new MouseEventHandler(imCloseCaption_MouseEnter);
            this.imCloseCaption.MouseLeave += new MouseEventHandler(imCloseCaption_MouseLeave);
            this.imCloseCaption.MouseLeftButtonDown += new MouseButtonEventHandler(imCloseCaption_MouseLeftButtonDown);

            this.imTeletext.MouseLeftButtonUp += new MouseButtonEventHandler(imTeletext_MouseLeftButtonUp);
            this.imTeletext.MouseEnter += new MouseEventHandler(imTeletext_MouseEnter);
            this.imTeletext.MouseLeave += new MouseEventHandler(imTeletext_MouseLeave);
            this.imTeletext.MouseLeftButtonDown += new MouseButtonEventHandler(imTeletext_MouseLeftButtonDown);

            this.imSap.MouseLeftButtonUp += new MouseButtonEventHandler(imSap_MouseLeftButtonUp);
            this.imSap.MouseEnter += new MouseEventHandler(imSap_MouseEnter);
            this.imSap.MouseLeave += new MouseEventHandler(imSap_MouseLeave);
            this.imSap.MouseLeftButtonDown += new MouseButtonEventHandler(imSap_MouseLeftButtonDown);

            // The channel buttons, like SAP, volume, mute and play/pause, guard their release
            // action with AtunerID and null checks. Capture, snapshot and the teletext colour keys
            // do not.
            this.imChannelUp.MouseLeftButtonUp += new MouseButtonEventHandler(imChannelUp_MouseLeftButtonUp);
            this.imChannelUp.MouseEnter += new MouseEventHandler(imChannelUp_MouseEnter);
            this.imChannelUp.MouseLeave += new MouseEventHandler(imChannelUp_MouseLeave);
            this.imChannelUp.MouseLeftButtonDown += new MouseButtonEventHandler(imChannelUp_MouseLeftButtonDown);

            this.imChannelDown.MouseLeftButtonUp += new MouseButtonEventHandler(imChannelDown_MouseLeftButtonUp);
            this.imChannelDown.MouseEnter += new MouseEventHandler(imChannelDown_MouseEnter);
            this.imChannelDown.MouseLeave += new MouseEventHandler(imChannelDown_MouseLeave);
            this.imChannelDown.MouseLeftButtonDown += new MouseButtonEventHandler(imChannelDown_MouseLeftButtonDown);

            this.imChannelPreview.MouseLeftButtonUp += new MouseButtonEventHandler(imChannelPreview_MouseLeftButtonUp);
            this.imChannelPreview.MouseEnter += new MouseEventHandler(imChannelPreview_MouseEnter);
            this.imChannelPreview.MouseLeave += new MouseEventHandler(imChannelPreview_MouseLeave);
            this.imChannelPreview.MouseLeftButtonDown += new MouseButtonEventHandler(imChannelPreview_MouseLeftButtonDown);

            this.imTSMute.MouseLeftButtonUp += new MouseButtonEventHandler(imTSMute_MouseLeftButtonUp);
            this.imTSMute.MouseEnter += new MouseEventHandler(imTSMute_MouseEnter);
            this.imTSMute.MouseLeave += new MouseEventHandler(imTSMute_MouseLeave);
            this.imTSMute.MouseLeftButtonDown += new MouseButtonEventHandler(imTSMute_MouseLeftButtonDown);

            this.imStop.MouseLeftButtonUp += new MouseButtonEventHandler(imStop_MouseLeftButtonUp);
            this.imStop.MouseEnter += new MouseEventHandler(imStop_MouseEnter);
            this.imStop.MouseLeave += new MouseEventHandler(imStop_MouseLeave);
            this.imStop.MouseLeftButtonDown += new MouseButtonEventHandler(imStop_MouseLeftButtonDown);

            this.imBackward.MouseLeftButtonUp += new MouseButtonEventHandler(imBackward_MouseLeftButtonUp);
            this.imBackward.MouseEnter += new MouseEventHandler(imBackward_MouseEnter);
            this.imBackward.MouseLeave += new MouseEventHandler(imBackward_MouseLeave);
            this.imBackward.MouseLeftButtonDown += new MouseButtonEventHandler(imBackward_MouseLeftButtonDown);

            this.imForward.MouseLeftButtonUp += new MouseButtonEventHandler(imForward_MouseLeftButtonUp);
            this.imForward.MouseEnter += new MouseEventHandler(imForward_MouseEnter);
            this.imForward.MouseLeave += new MouseEventHandler(imForward_MouseLeave);
            this.imForward.MouseLeftButtonDown += new MouseButtonEventHandler(imForward_MouseLeftButtonDown);

            // The play/pause button has no separate play and pause pictures in LoadImage. Its
            // hover/press handlers choose between Play and Pause art from the tuner form's
            // isTSPlay on every event.
            this.imPlayorPause.MouseLeftButtonUp += new MouseButtonEventHandler(imPlayorPause_MouseLeftButtonUp);
            this.imPlayorPause.MouseEnter += new MouseEventHandler(imPlayorPause_MouseEnter);
            this.imPlayorPause.MouseLeave += new MouseEventHandler(imPlayorPause_MouseLeave);
            this.imPlayorPause.MouseLeftButtonDown += new MouseButtonEventHandler(imPlayorPause_MouseLeftButtonDown);

            this.imVolumeUp.MouseLeftButtonUp += new MouseButtonEventHandler(imVolumeUp_MouseLeftButtonUp);
            this.imVolumeUp.MouseEnter += new MouseEventHandler(imVolumeUp_MouseEnter);
            this.imVolumeUp.MouseLeave += new MouseEventHandler(imVolumeUp_MouseLeave);
            this.imVolumeUp.MouseLeftButtonDown += new MouseButtonEventHandler(imVolumeUp_MouseLeftButtonDown);


            this.imVolumeDown.MouseLeftButtonUp += new MouseButtonEventHandler(imVolumeDown_MouseLeftButtonUp);
            this.imVolumeDown.MouseEnter += new MouseEventHandler(imVolumeDown_MouseEnter);
            this.imVolumeDown.MouseLeave += new MouseEventHandler(imVolumeDown_MouseLeave);
            this.imVolumeDown.MouseLeftButtonDown += new MouseButtonEventHandler(imVolumeDown_MouseLeftButtonDown);

            this.imRatio.MouseLeftButtonUp += new MouseButtonEventHandler(imRatio_MouseLeftButtonUp);
            this.imRatio.MouseEnter += new MouseEventHandler(imRatio_MouseEnter);
            this.imRatio.MouseLeave += new MouseEventHandler(imRatio_MouseLeave);
            this.imRatio.MouseLeftButtonDown += new MouseButtonEventHandler(imRatio_MouseLeftButtonDown);

            this.imRecall.MouseLeftButtonUp += new MouseButtonEventHandler(imRecall_MouseLeftButtonUp);
            this.imRecall.MouseEnter += new MouseEventHandler(imRecall_MouseEnter);
            this.imRecall.MouseLeave += new MouseEventHandler(imRecall_MouseLeave);
            this.imRecall.MouseLeftButtonDown += new MouseButtonEventHandler(imRecall_MouseLeftButtonDown);

            this.imTT.MouseLeftButtonUp += new MouseButtonEventHandler(imTT_MouseLeftButtonUp);
            this.imTT.MouseEnter += new MouseEventHandler(imTT_MouseEnter);
            this.imTT.MouseLeave += new MouseEventHandler(imTT_MouseLeave);
            this.imTT.MouseLeftButtonDown += new MouseButtonEventHandler(imTT_MouseLeftButtonDown);

            this.imTTRed.MouseLeftButtonUp += new MouseButtonEventHandler(imTTRed_MouseLeftButtonUp);
            this.imTTRed.MouseEnter += new MouseEventHandler(imTTRed_MouseEnter);
            this.imTTRed.MouseLeave += new MouseEventHandler(imTTRed_MouseLeave);
            this.imTTRed.MouseLeftButtonDown += new MouseButtonEventHandler(imTTRed_MouseLeftButtonDown);

            this.imTTGreen.MouseLeftButtonUp += new MouseButtonEventHandler(imTTGreen_MouseLeftButtonUp);
            this.imTTGreen.MouseEnter += new MouseEventHandler(imTTGreen_MouseEnter);
            this.imTTGreen.MouseLeave += new MouseEventHandler(imTTGreen_MouseLeave);
            this.imTTGreen.MouseLeftButtonDown += new MouseButtonEventHandler(imTTGreen_MouseLeftButtonDown);

            this.imTTYellow.MouseLeftButtonUp += new MouseButtonEventHandler(imTTYellow_MouseLeftButtonUp);
            this.imTTYellow.MouseEnter += new MouseEventHandler(imTTYellow_MouseEnter);
            this.imTTYellow.MouseLeave += new MouseEventHandler(imTTYellow_MouseLeave);
            this.imTTYellow.MouseLeftButtonDown += new MouseButtonEventHandler(imTTYellow_MouseLeftButtonDown);

            this.imTTBlue.MouseLeftButtonUp += new MouseButtonEventHandler(imTTBlue_MouseLeftButtonUp);
            this.imTTBlue.MouseEnter += new MouseEventHandler(imTTBlue_MouseEnter);
            this.imTTBlue.MouseLeave += new MouseEventHandler(imTTBlue_MouseLeave);
            this.imTTBlue.MouseLeftButtonDown += new MouseButtonEventHandler(imTTBlue_MouseLeftButtonDown);

            // The position control raises Scroll only for user interaction. The timer's
            // assignments to its Value therefore do not trigger a seek.
            this.sliTSPosition.Scroll += new System.Windows.Controls.Primitives.ScrollEventHandler(sliTSPosition_Scroll);

            // Activation is how this bar tells the main panel which tuner the shared commands and
            // time label belong to.
            this.Activated += new EventHandler(AControlForm_Activated);
        }

        /// <summary>
        /// When the window becomes active and its tuner form exists with a non-null analogTV,
        /// records this device and analog tuner as the focus and calls CheckFocus. If either lookup
        /// fails, or the form or its analogTV is null, focus is left unchanged.
        /// </summary>
        void AControlForm_Activated(object sender, EventArgs e)
        {
            try
            {
                // Both checks must pass, so a form whose analog engine is gone cannot take focus.
                if (InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID] != null)
                {
                    if (InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].analogTV != null)
                    {
                        // Sets the focused device before the tuner IDs, so CheckFocus later sees
                        // the complete pair.
                        InitWindow.MainPanel.FocusDeviceID = this.DeviceID;

                        InitWindow.MainPanel.FocusAtunerID = this.AtunerID;
                        // Only one kind of tuner can hold focus at once, so every other kind's
                        // focus index is cleared to -1. For example, activating device 0, tuner 1
                        // leaves FocusDeviceID=0, FocusAtunerID=1 and all other Focus*ID fields at
                        // -1.
                        InitWindow.MainPanel.FocusDtunerID = -1;
                        InitWindow.MainPanel.FocusFtunerID = -1;
                        InitWindow.MainPanel.FocusPtunerID = -1;
                        InitWindow.MainPanel.FocusTtunerID = -1;
                        InitWindow.MainPanel.FocusCaptureID = -1;
                        InitWindow.MainPanel.FocusCtunerID = -1;
                        // Called after all the focus fields are written, so it never sees a
                        // half-updated mix of old and new IDs.
                        InitWindow.MainPanel.CheckFocus();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the indexing or from CheckFocus is logged with a prefix
                // instead of escaping the Activated event.
                InitWindow.MainPanel.WriteErrorMessage("ControlForm active error: " + ex.Message);
            }
        }

        /// <summary>
        /// Applies the skin once the window has loaded. LoadImage reads DeviceID and AtunerID, so
        /// the mute icon reflects the tuner only if both were assigned before this event.
        /// </summary>
        private void ControlWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // LoadImage catches its own exceptions, so a missing picture is logged and does not
            // stop the window from loading.
            LoadImage();

        }

        /// <summary>
        /// Refreshes every button tooltip through GetLanuageString, passing a lookup key and the
        /// English text for it. imAudio and imTSMute share the Mute key. imPlayorPause is given the
        /// Pause text here, but its hover and press handlers rewrite it to Play or Pause from
        /// isTSPlay.
        /// </summary>
        public void ResetLanguage()
        {
            this.imAudio.ToolTip = TalviVelUtility.Utility.GetLanuageString("Mute", "Mute");
            this.imCapture.ToolTip = TalviVelUtility.Utility.GetLanuageString("Capture", "Capture");
            this.imSnapshot.ToolTip = TalviVelUtility.Utility.GetLanuageString("Snapshot", "Snapshot");
            this.imTimeShifting.ToolTip = TalviVelUtility.Utility.GetLanuageString("TimeShifting", "Time Shifting");
            this.imCloseCaption.ToolTip = TalviVelUtility.Utility.GetLanuageString("CloseCaption", "Close Caption");
            this.imDenoise.ToolTip = TalviVelUtility.Utility.GetLanuageString("DeNoise", "De-Noise");
            this.imSap.ToolTip = TalviVelUtility.Utility.GetLanuageString("SAP", "SAP");
            this.imChannelUp.ToolTip = TalviVelUtility.Utility.GetLanuageString("ChannelUp", "Channel Up");
            this.imChannelDown.ToolTip = TalviVelUtility.Utility.GetLanuageString("ChannelDown", "Channel Down");
            this.imChannelPreview.ToolTip = TalviVelUtility.Utility.GetLanuageString("ChannelPreview", "Channel Preview");
            this.imTSMute.ToolTip = TalviVelUtility.Utility.GetLanuageString("Mute", "Mute");
            this.imStop.ToolTip = TalviVelUtility.Utility.GetLanuageString("Stop", "Stop");
            this.imBackward.ToolTip = TalviVelUtility.Utility.GetLanuageString("Backward", "Backward");
            this.imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString("Pause", "Pause");
            this.imForward.ToolTip = TalviVelUtility.Utility.GetLanuageString("Forward", "Forward");
            this.imVolumeUp.ToolTip = TalviVelUtility.Utility.GetLanuageString("VolumeUp", "Volume Up");
            this.imVolumeDown.ToolTip = TalviVelUtility.Utility.GetLanuageString("VolumeDown", "Volume Down");
            this.imRatio.ToolTip = TalviVelUtility.Utility.GetLanuageString("DisplayRatio", "Display Ratio");
            this.imTeletext.ToolTip = TalviVelUtility.Utility.GetLanuageString("Teletext", "Teletext");
            this.imRecall.ToolTip = TalviVelUtility.Utility.GetLanuageString("ChannelRecall", "Channel Recall");
            // imTT is labelled with the TeletextOff key, while imTeletext uses the plain Teletext
            // key, even though both buttons call SetTeletext on release.
            this.imTT.ToolTip = TalviVelUtility.Utility.GetLanuageString("TeletextOff", "Teletext Off");
            this.imTTRed.ToolTip = TalviVelUtility.Utility.GetLanuageString("Red", "Red");
            this.imTTGreen.ToolTip = TalviVelUtility.Utility.GetLanuageString("Green", "Green");
            this.imTTYellow.ToolTip = TalviVelUtility.Utility.GetLanuageString("Yellow", "Yellow");
            this.imTTBlue.ToolTip = TalviVelUtility.Utility.GetLanuageString("Blue", "Blue");
        }

        /// <summary>
        /// Applies the default skin. It sets the bar background first, then the resting picture of
        /// every button, then picks the audio icon from the tuner's mute state. All image paths are
        /// absolute file URIs under InitWindow.UIFolder. If any step throws, the catch logs it and
        /// the remaining assignments in the sequence are skipped, so later buttons keep their
        /// previous Source.
        /// </summary>
        public void LoadImage()
        {
            try
            {

                Uri uri;
                ImageSource imgSource;

                // Transparent mode only clears the window background. imBack gets no picture, so
                // nothing is drawn behind the buttons.
                if (InitWindow.MainPanel.isTranspatent == true)
                {
                    this.Background = Brushes.Transparent;
                }
                else
                {
                    // ControlBar.png is the only picture whose existence is checked first. If it
                    // is missing, the window falls back to the solid MainPanel.BackgroundColor
                    // brush instead of failing.
                    if (System.IO.File.Exists(InitWindow.UIFolder + @"\TVR\ControlBar.png"))
                    {
                        uri = new Uri(InitWindow.UIFolder + @"\TVR\ControlBar.png", UriKind.Absolute);
                        imgSource = new BitmapImage(uri);
                        this.imBack.Source = imgSource;
                    }
                    else
                    {
                        this.Background = InitWindow.MainPanel.BackgroundColor;
                    }
                }

                // From here on each button gets its plain picture. The handlers below switch to
                // the _O, _P and _On variants that follow the same naming under the same folder.
                uri = new Uri(InitWindow.UIFolder + @"\TVR\Capture.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imCapture.Source = imgSource;

                uri = new Uri(InitWindow.UIFolder + @"\TVR\Snapshot.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imSnapshot.Source = imgSource;

                uri = new Uri(InitWindow.UIFolder + @"\TVR\TimeShifting.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imTimeShifting.Source = imgSource;

                uri = new Uri(InitWindow.UIFolder + @"\TVR\CloseCaption.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imCloseCaption.Source = imgSource;

                uri = new Uri(InitWindow.UIFolder + @"\TVR\Teletext.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imTeletext.Source = imgSource;

                uri = new Uri(InitWindow.UIFolder + @"\TVR\Denoise.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imDenoise.Source = imgSource;

                uri = new Uri(InitWindow.UIFolder + @"\TVR\SAP.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imSap.Source = imgSource;

                uri = new Uri(InitWindow.UIFolder + @"\TVR\ChannelUp.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imChannelUp.Source = imgSource;

                uri = new Uri(InitWindow.UIFolder + @"\TVR\ChannelDown.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imChannelDown.Source = imgSource;

                uri = new Uri(InitWindow.UIFolder + @"\TVR\ChannelPreview.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imChannelPreview.Source = imgSource;

                // The time-shift mute button starts with the Playback Volume picture, matching
                // isTSMute's initial false value.
                uri = new Uri(InitWindow.UIFolder + @"\Playback\Volume.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imTSMute.Source = imgSource;

                uri = new Uri(InitWindow.UIFolder + @"\Playback\Stop.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imStop.Source = imgSource;

                uri = new Uri(InitWindow.UIFolder + @"\Playback\Backward.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imBackward.Source = imgSource;

                // The play/pause button starts with the Pause picture, the same as the default
                // tooltip in ResetLanguage.
                uri = new Uri(InitWindow.UIFolder + @"\Playback\Pause.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imPlayorPause.Source = imgSource;

                uri = new Uri(InitWindow.UIFolder + @"\Playback\Forward.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imForward.Source = imgSource;

                uri = new Uri(InitWindow.UIFolder + @"\TVR\VolumeUp.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imVolumeUp.Source = imgSource;

                uri = new Uri(InitWindow.UIFolder + @"\TVR\VolumeDown.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imVolumeDown.Source = imgSource;

                uri = new Uri(InitWindow.UIFolder + @"\TVR\Ratio.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imRatio.Source = imgSource;

                uri = new Uri(InitWindow.UIFolder + @"\TVR\Recall.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imRecall.Source = imgSource;

                // imTT starts on the Teletext_ON picture, and its MouseLeave handler restores that
                // same picture.
                uri = new Uri(InitWindow.UIFolder + @"\TVR\Teletext_ON.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imTT.Source = imgSource;

                // The four teletext colour keys are only skinned when isOEM is false. In OEM mode
                // their Source stays whatever it was before this call.
                if (InitWindow.MainPanel.isOEM == false)
                {

                    uri = new Uri(InitWindow.UIFolder + @"\TVR\Red.png", UriKind.Absolute);
                    imgSource = new BitmapImage(uri);
                    this.imTTRed.Source = imgSource;

                    uri = new Uri(InitWindow.UIFolder + @"\TVR\Green.png", UriKind.Absolute);
                    imgSource = new BitmapImage(uri);
                    this.imTTGreen.Source = imgSource;

                    uri = new Uri(InitWindow.UIFolder + @"\TVR\Yellow.png", UriKind.Absolute);
                    imgSource = new BitmapImage(uri);
                    this.imTTYellow.Source = imgSource;

                    uri = new Uri(InitWindow.UIFolder + @"\TVR\Blue.png", UriKind.Absolute);
                    imgSource = new BitmapImage(uri);
                    this.imTTBlue.Source = imgSource;
                }

                // LoadImage can run before the IDs are assigned. Indexing with -1 would throw into
                // the catch, so the audio icon is simply left untouched in that case.
                if (this.DeviceID != -1 && this.AtunerID != -1)
                {
                    // The initial icon comes from the tuner form's isMuteMode, not from this
                    // window's isMute field. isMute only drives the hover and press variants
                    // afterwards.
                    if (InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].isMuteMode == false)
                    {
                        uri = new Uri(InitWindow.UIFolder + @"\TVR\Audio.png", UriKind.Absolute);
                        imgSource = new BitmapImage(uri);
                        this.imAudio.Source = imgSource;
                    }
                    else
                    {
                        uri = new Uri(InitWindow.UIFolder + @"\TVR\Mute.png", UriKind.Absolute);
                        imgSource = new BitmapImage(uri);
                        this.imAudio.Source = imgSource;
                    }
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("AControl image error: " + ex.Message);
            }

        }

        /// <summary>
        /// Press feedback for capture. While the tuner form reports isCaptureMode, the active
        /// Capture_On picture stays; otherwise the pressed Capture_P picture is shown.
        /// </summary>
        private void imCapture_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri;
            ImageSource imgSource;

            if (InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].isCaptureMode)
            {
                uri = new Uri(InitWindow.UIFolder + @"\TVR\Capture_On.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imCapture.Source = imgSource;
            }
            else
            {
                uri = new Uri(InitWindow.UIFolder + @"\TVR\Capture_P.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imCapture.Source = imgSource;
            }
        }

        /// <summary>
        /// Restores the resting picture, which is Capture_On while capturing and the plain Capture
        /// picture otherwise. This is where a change made by the last click becomes visible.
        /// </summary>
        private void imCapture_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri;
            ImageSource imgSource;

            if (InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].isCaptureMode)
            {
                uri = new Uri(InitWindow.UIFolder + @"\TVR\Capture_On.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imCapture.Source = imgSource;
            }
            else
            {
                uri = new Uri(InitWindow.UIFolder + @"\TVR\Capture.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imCapture.Source = imgSource;
            }

        }

        /// <summary>
        /// Hover shows Capture_O only when not capturing. During capture the _On picture stays, so
        /// hovering does not hide the active state.
        /// </summary>
        private void imCapture_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri;
            ImageSource imgSource;

            if (InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].isCaptureMode)
            {
                uri = new Uri(InitWindow.UIFolder + @"\TVR\Capture_On.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imCapture.Source = imgSource;
            }
            else
            {
                uri = new Uri(InitWindow.UIFolder + @"\TVR\Capture_O.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imCapture.Source = imgSource;
            }
        }

        /// <summary>
        /// Shows the hover picture whatever the new state, then asks the tuner form to toggle
        /// recording through Recording(0). The active picture appears on the next enter or leave,
        /// which read isCaptureMode.
        /// </summary>
        private void imCapture_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Capture_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imCapture.Source = imgSource;

            InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].Recording(0);
        }

        /// <summary>
        /// Pressed feedback for time shifting, shown in every mode.
        /// </summary>
        private void imTimeShifting_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\TimeShifting_P.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imTimeShifting.Source = imgSource;
        }

        /// <summary>
        /// Resting picture depends on isTSMode: TimeShifting_On while time shifting is active,
        /// plain otherwise.
        /// </summary>
        private void imTimeShifting_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri;
            ImageSource imgSource;

            if (InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].isTSMode)
            {
                uri = new Uri(InitWindow.UIFolder + @"\TVR\TimeShifting_On.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imTimeShifting.Source = imgSource;
            }
            else
            {
                uri = new Uri(InitWindow.UIFolder + @"\TVR\TimeShifting.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imTimeShifting.Source = imgSource;
            }
        }

        /// <summary>
        /// Hover always uses TimeShifting_O, even while time shifting is active; only MouseLeave
        /// shows the _On variant.
        /// </summary>
        private void imTimeShifting_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\TimeShifting_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imTimeShifting.Source = imgSource;
        }

        /// <summary>
        /// The button acts as a toggle chosen by isLiveMode. In live viewing it starts time
        /// shifting. Outside live mode it stops time shifting, passing isSaveTSFile to say whether
        /// the recorded file is kept.
        /// </summary>
        private void imTimeShifting_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\TimeShifting_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imTimeShifting.Source = imgSource;

            if (InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].isLiveMode == true)
            {
                // SetTSStatus(false) is called only when TimeShiftingFunction returns true. On a
                // false return the tuner form is left as it was.
                if (InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].TimeShiftingFunction())
                {
                    InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].SetTSStatus(false);
                }
            }
            else
            {
                InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].StopTS(InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].isSaveTSFile);

            }
        }

        /// <summary>
        /// Runs once per second while the timer is enabled. It reads the current and total playback
        /// seconds from analogTV, updates the position bar, formats an elapsed/total string on the
        /// tuner form and, if this tuner has focus, copies it into the main window's time label. A
        /// nonzero return code skips the update silently.
        /// </summary>
        private void tmTimeShifting_Tick(object sender, EventArgs e)
        {
            try
            {
                if (InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].analogTV != null)
                {
                    int CurrentSeconds = 0;
                    int TotalSeconds = 0;


                    // Both counters are filled through ref parameters; a return of 0 is treated as
                    // success.
                    int r = InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].analogTV.getPlaybackInfo(ref CurrentSeconds, ref TotalSeconds);
                    if (r == 0)
                    {

                        // The bar's range is 0..TotalSeconds-1. If TotalSeconds is 0, WPF coerces
                        // Maximum up to Minimum, giving a 0..0 range.
                        this.sliTSPosition.Minimum = 0;
                        this.sliTSPosition.Maximum = TotalSeconds - 1;
                        // Value is set only when CurrentSeconds is strictly below Maximum. With
                        // TotalSeconds=125 (Maximum 124), a current value of 61 moves the thumb,
                        // but 124 leaves it where it was.
                        if ((CurrentSeconds >= this.sliTSPosition.Minimum) && (CurrentSeconds < this.sliTSPosition.Maximum))
                        {
                            this.sliTSPosition.Value = (double)CurrentSeconds;
                        }

                        int CurrentSec = 0;
                        int CurrentMin = 0;
                        int CurrentHour = 0;

                        int TotalSec = 0;
                        int TotalMin = 0;
                        int TotalHour = 0;

                        // Splits seconds into h:m:s. For 3725 seconds: sec = 3725 % 60 = 5, min =
                        // (3720 / 60) % 60 = 62 % 60 = 2, hour = 3725 / 3600 = 1, giving 01:02:05.
                        CurrentSec = CurrentSeconds % 60;
                        CurrentMin = ((CurrentSeconds - CurrentSec) / 60) % 60;
                        // Hours are not wrapped. The {0:00} format pads to at least two digits, so
                        // 100 hours prints as 100.
                        CurrentHour = CurrentSeconds / 3600;

                        TotalSec = TotalSeconds % 60;
                        TotalMin = ((TotalSeconds - TotalSec) / 60) % 60;
                        TotalHour = TotalSeconds / 3600;

                        // The text is stored on the tuner form even when this tuner is not
                        // focused, so it can be shown later. For current 3725 and total 7384
                        // seconds it reads "01:02:05 / 02:03:04".
                        InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].TimeMessage = String.Format("{0:00}:{1:00}:{2:00} / {3:00}:{4:00}:{5:00}", CurrentHour, CurrentMin, CurrentSec, TotalHour, TotalMin, TotalSec);
                        // Only the focused analog tuner writes to the shared StartForm label, so
                        // several running control bars do not overwrite each other's time.
                        if (InitWindow.MainPanel.FocusDeviceID == this.DeviceID && InitWindow.MainPanel.FocusAtunerID == this.AtunerID)
                        {
                            InitWindow.StartForm.lbTime.Content = InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].TimeMessage;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Lookup or engine exceptions are logged and the handler returns normally, so the
                // DispatcherTimer keeps ticking and tries again next second.
                InitWindow.MainPanel.WriteErrorMessage("ATV tmTimeShifting_Tick error: " + ex.Message);
            }
        }

        /// <summary>
        /// Seeks the time-shift playback to the position the user dragged to. The double Value is
        /// truncated to whole seconds (61.8 becomes 61). A nonzero return code is logged with the
        /// code and a newline, and the bar is not moved back.
        /// </summary>
        private void sliTSPosition_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].analogTV != null)
            {
                int r = InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].analogTV.setCurrentPosition((int)this.sliTSPosition.Value);
                if (r != 0)
                {
                    InitWindow.MainPanel.WriteErrorMessage("Set TS time fail : " + r.ToString() + System.Environment.NewLine);
                }
            }
        }

        /// <summary>
        /// Snapshot has no on/off state, so press, leave and hover use fixed pictures.
        /// </summary>
        private void imSnapshot_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Snapshot_P.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imSnapshot.Source = imgSource;
        }

        private void imSnapshot_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Snapshot.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imSnapshot.Source = imgSource;
        }

        private void imSnapshot_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Snapshot_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imSnapshot.Source = imgSource;
        }

        /// <summary>
        /// Restores hover art and asks the tuner form for a snapshot with both arguments 0. No ID
        /// guard is applied before the call.
        /// </summary>
        private void imSnapshot_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Snapshot_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imSnapshot.Source = imgSource;

            InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].SnapShot(0, 0);

        }

        /// <summary>
        /// Channel preview is stateless like snapshot: pressed, plain and hover pictures only.
        /// </summary>
        private void imChannelPreview_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\ChannelPreview_P.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imChannelPreview.Source = imgSource;
        }

        private void imChannelPreview_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\ChannelPreview.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imChannelPreview.Source = imgSource;
        }

        private void imChannelPreview_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\ChannelPreview_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imChannelPreview.Source = imgSource;
        }

        /// <summary>
        /// Shows hover art, then calls ChannelPreview on the tuner form without checking the IDs or
        /// analogTV.
        /// </summary>
        private void imChannelPreview_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\ChannelPreview_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imChannelPreview.Source = imgSource;

            InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].ChannelPreview();
        }

        /// <summary>
        /// Pressed feedback for de-noise, shown whatever the current mode.
        /// </summary>
        private void imDenoise_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Denoise_P.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imDenoise.Source = imgSource;
        }

        /// <summary>
        /// Resting picture follows isDenoiseMode: Denoise_On when enabled, plain otherwise.
        /// </summary>
        private void imDenoise_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri;
            ImageSource imgSource;

            if (InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].isDenoiseMode)
            {
                uri = new Uri(InitWindow.UIFolder + @"\TVR\Denoise_On.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imDenoise.Source = imgSource;
            }
            else
            {
                uri = new Uri(InitWindow.UIFolder + @"\TVR\Denoise.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imDenoise.Source = imgSource;
            }
        }

        /// <summary>
        /// Hover shows Denoise_O in both modes; the active picture is restored only on leave.
        /// </summary>
        private void imDenoise_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Denoise_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imDenoise.Source = imgSource;
        }

        /// <summary>
        /// Unlike most buttons, release resets to the plain Denoise picture rather than the hover
        /// one, then calls SetDenoise(0). The _On picture appears on the next MouseLeave.
        /// </summary>
        private void imDenoise_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Denoise.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imDenoise.Source = imgSource;

            InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].SetDenoise(0);
        }

        /// <summary>
        /// Pressed feedback for closed caption.
        /// </summary>
        private void imCloseCaption_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\CloseCaption_P.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imCloseCaption.Source = imgSource;
        }

        /// <summary>
        /// Resting picture follows isCloseCaptionMode on the tuner form.
        /// </summary>
        private void imCloseCaption_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri;
            ImageSource imgSource;

            if (InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].isCloseCaptionMode)
            {
                uri = new Uri(InitWindow.UIFolder + @"\TVR\CloseCaption_On.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imCloseCaption.Source = imgSource;
            }
            else
            {
                uri = new Uri(InitWindow.UIFolder + @"\TVR\CloseCaption.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imCloseCaption.Source = imgSource;
            }
        }

        /// <summary>
        /// Hover uses CloseCaption_O regardless of whether captions are on.
        /// </summary>
        private void imCloseCaption_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\CloseCaption_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imCloseCaption.Source = imgSource;
        }

        /// <summary>
        /// Shows hover art and hands off to SetCloseCaption. The active-state picture is chosen on
        /// the next leave from isCloseCaptionMode.
        /// </summary>
        private void imCloseCaption_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\CloseCaption_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imCloseCaption.Source = imgSource;

            InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].SetCloseCaption();
        }

        /// <summary>
        /// SAP has no active picture; its handlers cycle only through the pressed, plain and hover
        /// pictures.
        /// </summary>
        private void imSap_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Sap_P.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imSap.Source = imgSource;
        }

        private void imSap_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Sap.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imSap.Source = imgSource;
        }

        private void imSap_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Sap_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imSap.Source = imgSource;
        }

        /// <summary>
        /// The call is guarded only on AtunerID. DeviceID is used as is.
        /// </summary>
        private void imSap_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Sap_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imSap.Source = imgSource;

            if (this.AtunerID != -1)
            {
                InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].SetSap();
            }

        }

        /// <summary>
        /// Channel up and down are stateless buttons with pressed, plain and hover art.
        /// </summary>
        private void imChannelUp_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\ChannelUp_P.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imChannelUp.Source = imgSource;
        }

        private void imChannelUp_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\ChannelUp.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imChannelUp.Source = imgSource;
        }

        private void imChannelUp_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\ChannelUp_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imChannelUp.Source = imgSource;
        }

        /// <summary>
        /// Changes channel only when three conditions hold: a tuner is assigned, its analogTV
        /// exists, and aInfo has at least one entry. With an empty aInfo the click only refreshes
        /// the picture.
        /// </summary>
        private void imChannelUp_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\ChannelUp_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imChannelUp.Source = imgSource;

            if (this.AtunerID != -1)
            {
                if (InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].analogTV != null)
                {
                    if (InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].aInfo.Length > 0)
                    {
                        InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].ChannelUp();
                    }
                }
            }
        }

        /// <summary>
        /// Pressed picture for channel down.
        /// </summary>
        private void imChannelDown_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\ChannelDown_P.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imChannelDown.Source = imgSource;
        }

        private void imChannelDown_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\ChannelDown.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imChannelDown.Source = imgSource;
        }

        private void imChannelDown_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\ChannelDown_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imChannelDown.Source = imgSource;
        }

        /// <summary>
        /// Same three guards as channel up before calling ChannelDown.
        /// </summary>
        private void imChannelDown_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\ChannelDown_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imChannelDown.Source = imgSource;

            if (this.AtunerID != -1)
            {
                if (InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].analogTV != null)
                {
                    if (InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].aInfo.Length > 0)
                    {
                        InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].ChannelDown();
                    }
                }
            }
        }

        /// <summary>
        /// Volume buttons are stateless; only the direction flag passed to VolumeChange differs
        /// between them.
        /// </summary>
        private void imVolumeUp_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\VolumeUp_P.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imVolumeUp.Source = imgSource;
        }

        private void imVolumeUp_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\VolumeUp.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imVolumeUp.Source = imgSource;
        }

        private void imVolumeUp_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\VolumeUp_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imVolumeUp.Source = imgSource;
        }

        /// <summary>
        /// VolumeChange(true) raises the volume. It is skipped when no tuner is assigned or
        /// analogTV is null.
        /// </summary>
        private void imVolumeUp_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\VolumeUp_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imVolumeUp.Source = imgSource;

            if (this.AtunerID != -1)
            {
                if (InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].analogTV != null)
                {
                        // Only runs after the AtunerID and analogTV checks above have passed.
                        InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].VolumeChange(true);
                }
            }
        }

        /// <summary>
        /// Pressed picture for volume down.
        /// </summary>
        private void imVolumeDown_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\VolumeDown_P.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imVolumeDown.Source = imgSource;
        }

        private void imVolumeDown_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\VolumeDown.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imVolumeDown.Source = imgSource;
        }

        private void imVolumeDown_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\VolumeDown_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imVolumeDown.Source = imgSource;

        }

        /// <summary>
        /// VolumeChange(false) lowers the volume under the same guards as volume up.
        /// </summary>
        private void imVolumeDown_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\VolumeDown_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imVolumeDown.Source = imgSource;

            if (this.AtunerID != -1)
            {
                if (InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].analogTV != null)
                {
                    InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].VolumeChange(false);
                }
            }
        }

        /// <summary>
        /// Press feedback for the live mute button, chosen from this window's isMute rather than
        /// the tuner's isMuteMode.
        /// </summary>
        private void imAudio_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri;
            ImageSource imgSource;
            if (this.isMute == true)
            {
                uri = new Uri(InitWindow.UIFolder + @"\TVR\Mute_P.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imAudio.Source = imgSource;
            }
            else
            {
                uri = new Uri(InitWindow.UIFolder + @"\TVR\Audio_P.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imAudio.Source = imgSource;
            }
        }

        /// <summary>
        /// Resting picture from isMute: Mute when muted, Audio otherwise.
        /// </summary>
        private void imAudio_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri;
            ImageSource imgSource;

            if (this.isMute == true)
            {
                uri = new Uri(InitWindow.UIFolder + @"\TVR\Mute.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imAudio.Source = imgSource;
            }
            else
            {
                uri = new Uri(InitWindow.UIFolder + @"\TVR\Audio.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imAudio.Source = imgSource;
            }
        }

        /// <summary>
        /// Hover picture from isMute, keeping the muted and unmuted looks distinct while the
        /// pointer is over the button.
        /// </summary>
        private void imAudio_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri;
            ImageSource imgSource;

            if (this.isMute == true)
            {
                uri = new Uri(InitWindow.UIFolder + @"\TVR\Mute_O.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imAudio.Source = imgSource;
            }
            else
            {
                uri = new Uri(InitWindow.UIFolder + @"\TVR\Audio_O.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imAudio.Source = imgSource;
            }
        }

        /// <summary>
        /// Toggles mute through Mute(0) and takes its boolean result as the new state: true means
        /// muted. The hover picture of that state is shown at once. If no tuner is assigned or
        /// analogTV is null, nothing changes and the pressed picture remains until MouseLeave.
        /// </summary>
        private void imAudio_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.AtunerID != -1)
            {
                if (InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].analogTV != null)
                {
                    if (InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].Mute(0))
                    {
                        this.isMute = true;

                        Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Mute_O.png", UriKind.Absolute);
                        ImageSource imgSource = new BitmapImage(uri);
                        this.imAudio.Source = imgSource;
                    }
                    else
                    {
                        this.isMute = false;

                        Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Audio_O.png", UriKind.Absolute);
                        ImageSource imgSource = new BitmapImage(uri);
                        this.imAudio.Source = imgSource;
                    }
                }
            }
        }

        /// <summary>
        /// Press feedback reflects the current isTSPlay. The Pause art and tooltip are shown while
        /// playing, and Play art otherwise, so the button always shows the action it will perform.
        /// </summary>
        private void imPlayorPause_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            if (InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].isTSPlay)
            {

                this.imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString("Pause", "Pause");

                Uri uri = new Uri(InitWindow.UIFolder + @"\Playback\Pause_P.png", UriKind.Absolute);
                ImageSource imgSource = new BitmapImage(uri);
                this.imPlayorPause.Source = imgSource;
            }
            else
            {
                this.imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString("Play", "Play");

                Uri uri = new Uri(InitWindow.UIFolder + @"\Playback\Play_P.png", UriKind.Absolute);
                ImageSource imgSource = new BitmapImage(uri);
                this.imPlayorPause.Source = imgSource;
            }
        }

        /// <summary>
        /// Restores the plain Play or Pause picture and tooltip from isTSPlay.
        /// </summary>
        private void imPlayorPause_MouseLeave(object sender, MouseEventArgs e)
        {

            if (InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].isTSPlay)
            {

                this.imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString("Pause", "Pause");

                Uri uri = new Uri(InitWindow.UIFolder + @"\Playback\Pause.png", UriKind.Absolute);
                ImageSource imgSource = new BitmapImage(uri);
                this.imPlayorPause.Source = imgSource;
            }
            else
            {
                this.imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString("Play", "Play");

                Uri uri = new Uri(InitWindow.UIFolder + @"\Playback\Play.png", UriKind.Absolute);
                ImageSource imgSource = new BitmapImage(uri);
                this.imPlayorPause.Source = imgSource;
            }
        }

        /// <summary>
        /// Hover variant of the same Play/Pause choice, also rewriting the tooltip.
        /// </summary>
        private void imPlayorPause_MouseEnter(object sender, MouseEventArgs e)
        {

            if (InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].isTSPlay)
            {

                this.imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString("Pause", "Pause");

                Uri uri = new Uri(InitWindow.UIFolder + @"\Playback\Pause_O.png", UriKind.Absolute);
                ImageSource imgSource = new BitmapImage(uri);
                this.imPlayorPause.Source = imgSource;
            }
            else
            {
                this.imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString("Play", "Play");

                Uri uri = new Uri(InitWindow.UIFolder + @"\Playback\Play_O.png", UriKind.Absolute);
                ImageSource imgSource = new BitmapImage(uri);
                this.imPlayorPause.Source = imgSource;
            }

        }

        /// <summary>
        /// Toggles time-shift playback. If not playing it calls PlayTS and marks isTSPlay true;
        /// otherwise it calls PauseTS and marks it false. The flag is written here on the tuner
        /// form, whatever the call did, and the icon switches to show the next action.
        /// </summary>
        private void imPlayorPause_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.AtunerID != -1)
            {
                if (InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].isTSPlay == false)
                {
                    InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].PlayTS();

                    InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].isTSPlay = true;

                    this.imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString("Pause", "Pause");

                    Uri uri = new Uri(InitWindow.UIFolder + @"\Playback\Pause_O.png", UriKind.Absolute);
                    ImageSource imgSource = new BitmapImage(uri);
                    this.imPlayorPause.Source = imgSource;
                }
                else
                {
                    InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].PauseTS();

                    InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].isTSPlay = false;

                    this.imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString("Play", "Play");

                    Uri uri = new Uri(InitWindow.UIFolder + @"\Playback\Play_O.png", UriKind.Absolute);
                    ImageSource imgSource = new BitmapImage(uri);
                    this.imPlayorPause.Source = imgSource;
                }
            }

        }

        /// <summary>
        /// Forward, backward and stop are stateless playback buttons with pressed, plain and hover
        /// art.
        /// </summary>
        private void imForward_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\Playback\Forward_P.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imForward.Source = imgSource;
        }

        private void imForward_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\Playback\Forward.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imForward.Source = imgSource;
        }

        private void imForward_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\Playback\Forward_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imForward.Source = imgSource;
        }

        /// <summary>
        /// Shows hover art and calls ForwardTS on the tuner form, with no ID or analogTV guard.
        /// </summary>
        private void imForward_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\Playback\Forward_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imForward.Source = imgSource;

            InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].ForwardTS();

        }

        /// <summary>
        /// Pressed picture for backward.
        /// </summary>
        private void imBackward_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\Playback\Backward_P.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imBackward.Source = imgSource;
        }

        private void imBackward_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\Playback\Backward.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imBackward.Source = imgSource;
        }

        private void imBackward_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\Playback\Backward_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imBackward.Source = imgSource;
        }

        /// <summary>
        /// Shows hover art and calls BackwardTS on the tuner form, unguarded like forward.
        /// </summary>
        private void imBackward_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\Playback\Backward_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imBackward.Source = imgSource;

            InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].BackwardTS();
        }

        /// <summary>
        /// Pressed picture for stop.
        /// </summary>
        private void imStop_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\Playback\Stop_P.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imStop.Source = imgSource;
        }

        private void imStop_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\Playback\Stop.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imStop.Source = imgSource;
        }

        private void imStop_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\Playback\Stop_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imStop.Source = imgSource;
        }

        /// <summary>
        /// Stops time shifting exactly as the time-shift button does outside live mode, passing the
        /// tuner's isSaveTSFile flag.
        /// </summary>
        private void imStop_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\Playback\Stop_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imStop.Source = imgSource;

            InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].StopTS(InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].isSaveTSFile);

        }

        /// <summary>
        /// Press feedback for the time-shift mute button, chosen from the locally held isTSMute.
        /// </summary>
        private void imTSMute_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri;
            ImageSource imgSource;


            if (isTSMute)
            {
                uri = new Uri(InitWindow.UIFolder + @"\Playback\Volume_O.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imTSMute.Source = imgSource;
            }
            else
            {
                uri = new Uri(InitWindow.UIFolder + @"\Playback\Mute_P.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imTSMute.Source = imgSource;
            }
        }

        /// <summary>
        /// Resting picture from isTSMute: Mute when muted, Volume otherwise.
        /// </summary>
        private void imTSMute_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri;
            ImageSource imgSource;


            if (isTSMute)
            {
                uri = new Uri(InitWindow.UIFolder + @"\Playback\Mute.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imTSMute.Source = imgSource;
            }
            else
            {
                uri = new Uri(InitWindow.UIFolder + @"\Playback\Volume.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imTSMute.Source = imgSource;
            }
        }

        /// <summary>
        /// Hover picture from isTSMute, Mute_O or Volume_O.
        /// </summary>
        private void imTSMute_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri;
            ImageSource imgSource;


            if (isTSMute)
            {
                uri = new Uri(InitWindow.UIFolder + @"\Playback\Mute_O.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imTSMute.Source = imgSource;
            }
            else
            {
                uri = new Uri(InitWindow.UIFolder + @"\Playback\Volume_O.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imTSMute.Source = imgSource;
            }
        }

        /// <summary>
        /// Toggles mute for time-shift playback through SetTSMute(0) and stores its result in
        /// isTSMute. No picture is set here, so the new state first shows on the next MouseLeave or
        /// MouseEnter.
        /// </summary>
        private void imTSMute_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.AtunerID != -1)
            {
                if (InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].analogTV != null)
                {
                    if (InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].SetTSMute(0) == false)
                    {
                        this.isTSMute = false;
                    }
                    else
                    {
                        this.isTSMute = true;

                    }
                }
            }
        }

        /// <summary>
        /// Display ratio is a stateless button with pressed, plain and hover art.
        /// </summary>
        private void imRatio_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Ratio_P.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imRatio.Source = imgSource;
        }

        private void imRatio_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Ratio.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imRatio.Source = imgSource;
        }

        private void imRatio_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Ratio_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imRatio.Source = imgSource;
        }

        /// <summary>
        /// Shows hover art and calls SwitchRatio on the tuner form without guards.
        /// </summary>
        private void imRatio_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Ratio_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imRatio.Source = imgSource;

            InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].SwitchRatio();
        }

        /// <summary>
        /// Pressed picture for the teletext button.
        /// </summary>
        private void imTeletext_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Teletext_P.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imTeletext.Source = imgSource;
        }

        /// <summary>
        /// Resting picture follows isTeletextMode: Teletext_On while teletext is shown.
        /// </summary>
        private void imTeletext_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri;
            ImageSource imgSource;

            if (InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].isTeletextMode)
            {
                uri = new Uri(InitWindow.UIFolder + @"\TVR\Teletext_On.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imTeletext.Source = imgSource;
            }
            else
            {
                uri = new Uri(InitWindow.UIFolder + @"\TVR\Teletext.png", UriKind.Absolute);
                imgSource = new BitmapImage(uri);
                this.imTeletext.Source = imgSource;
            }
        }

        /// <summary>
        /// The picture set on hover is the plain Teletext one, not an _O variant.
        /// </summary>
        private void imTeletext_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Teletext.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imTeletext.Source = imgSource;
        }

        /// <summary>
        /// Shows Teletext_O and calls SetTeletext. imTT triggers the same call.
        /// </summary>
        private void imTeletext_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Teletext_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imTeletext.Source = imgSource;

            InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].SetTeletext();
        }

        /// <summary>
        /// Recall is a stateless button with pressed, plain and hover art.
        /// </summary>
        private void imRecall_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Recall_P.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imRecall.Source = imgSource;
        }

        private void imRecall_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Recall.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imRecall.Source = imgSource;
        }

        private void imRecall_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Recall_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imRecall.Source = imgSource;
        }

        /// <summary>
        /// Performs recall by building a WinForms KeyEventArgs for the Backspace key and passing it
        /// to the tuner form's Key_Up. The button therefore acts exactly as that key does in the
        /// tuner form's keyboard handling.
        /// </summary>
        private void imRecall_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Recall_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imRecall.Source = imgSource;

            System.Windows.Forms.KeyEventArgs keyEvent = new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Back);
            InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].Key_Up(keyEvent);
        }

        /// <summary>
        /// Pressed picture for imTT, the second teletext control.
        /// </summary>
        private void imTT_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\teletext_P.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imTT.Source = imgSource;
        }

        /// <summary>
        /// No picture is set on release; the pressed picture stays until MouseLeave restores
        /// Teletext_ON.
        /// </summary>
        private void imTT_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].SetTeletext();
        }

        /// <summary>
        /// Always returns to Teletext_ON, the same picture LoadImage gives this button.
        /// </summary>
        private void imTT_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Teletext_ON.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imTT.Source = imgSource;
        }

        /// <summary>
        /// Hover picture for imTT.
        /// </summary>
        private void imTT_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\teletext_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imTT.Source = imgSource;
        }

        /// <summary>
        /// The four colour keys share one pattern: pressed, plain and hover art, then a key call on
        /// release.
        /// </summary>
        private void imTTRed_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Red_P.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imTTRed.Source = imgSource;
        }

        private void imTTRed_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Red.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imTTRed.Source = imgSource;
        }

        private void imTTRed_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Red_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imTTRed.Source = imgSource;
        }

        /// <summary>
        /// Release restores the plain Red picture rather than the hover one, then calls setRedKey
        /// on the tuner form.
        /// </summary>
        private void imTTRed_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Red.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imTTRed.Source = imgSource;

            InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].setRedKey();
        }

        /// <summary>
        /// Pressed picture for the green key.
        /// </summary>
        private void imTTGreen_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Green_P.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imTTGreen.Source = imgSource;
        }

        private void imTTGreen_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Green.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imTTGreen.Source = imgSource;
        }

        private void imTTGreen_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Green_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imTTGreen.Source = imgSource;
        }

        /// <summary>
        /// Restores the plain Green picture and calls setGreenKey.
        /// </summary>
        private void imTTGreen_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Green.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imTTGreen.Source = imgSource;

            InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].setGreenKey();
        }

        /// <summary>
        /// Pressed picture for the yellow key.
        /// </summary>
        private void imTTYellow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Yellow_P.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imTTYellow.Source = imgSource;
        }

        private void imTTYellow_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Yellow.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imTTYellow.Source = imgSource;
        }

        private void imTTYellow_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Yellow_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imTTYellow.Source = imgSource;
        }

        /// <summary>
        /// Restores the plain Yellow picture and calls setYellowKey.
        /// </summary>
        private void imTTYellow_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Yellow.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imTTYellow.Source = imgSource;

            InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].setYellowKey();
        }

        /// <summary>
        /// Pressed picture for the blue key.
        /// </summary>
        private void imTTBlue_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Blue_P.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imTTBlue.Source = imgSource;
        }

        private void imTTBlue_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Blue.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imTTBlue.Source = imgSource;
        }

        private void imTTBlue_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Blue_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imTTBlue.Source = imgSource;
        }

        /// <summary>
        /// Restores the plain Blue picture and calls setBlueKey. Like the other colour keys, it is
        /// not guarded by isOEM, so it stays active even when LoadImage skipped its picture.
        /// </summary>
        private void imTTBlue_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\TVR\Blue.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            this.imTTBlue.Source = imgSource;

            InitWindow.MainPanel.DeviceNow[this.DeviceID].ATVForm[this.AtunerID].setBlueKey();
        }
    }
}
