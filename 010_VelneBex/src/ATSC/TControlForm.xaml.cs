/*
 * Drives the floating control bar of one ATSC tuner window: image buttons for live audio, capture,
 * snapshot, time shifting, captions, SAP, channels, volume, aspect ratio, EPG and recall, plus
 * time-shift playback buttons and a position bar. Each button is an Image with four mouse
 * handlers. Enter, leave and press change its icon among PNG files under InitWindow.UIFolder, and
 * play/pause also changes its tooltip; release usually resets the icon and forwards a command to
 * InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID]. DeviceID and TtunerID pick that
 * tuner window, so they must be set before the bar is used; LoadImage and ResetLanguage fill the
 * icons and tooltips, and activating the bar marks its tuner as the focused one. A one-second
 * timer reads the playback position and duration, moves the position bar and builds a time string,
 * which the start form shows while this tuner has focus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Text.RegularExpressions;
using System.IO;

namespace VelneBex.ATSC
{
    /// <summary>
    /// TControlForm.xaml 的互動邏輯
    /// </summary>
    public partial class TControlForm : Window
    {
        /// <summary>
        /// Index into InitWindow.MainPanel.DeviceNow for the device this bar controls; -1 means not
        /// yet assigned. Only LoadImage compares it with -1; every other use indexes with it
        /// directly, so it must be valid before the bar gets mouse input or is activated.
        /// </summary>
        public int DeviceID = -1;
        /// <summary>
        /// Index into that device's ATSCForm array; -1 means not assigned. The release handlers for
        /// audio, SAP, channel up/down, volume, play/pause and time-shift mute do nothing while it
        /// is -1; the other handlers index with it without a check.
        /// </summary>
        public int TtunerID = -1;

        /// <summary>
        /// One-second timer whose Tick refreshes the time-shift position bar and time text. It is
        /// public, so code outside this class can start and stop it; a DispatcherTimer ticks on the
        /// dispatcher thread that created it, here the window's UI thread, so Tick can set controls
        /// directly.
        /// </summary>
        public DispatcherTimer tmTimeShifting;

        /// <summary>
        /// Mute state of time-shift playback as seen by this bar. It is set only from the return
        /// value of SetTSMute(0) on release, and the TSMute enter, leave and press handlers use it
        /// to pick Mute or Volume icons.
        /// </summary>
        bool isTSMute = false;

        /// <summary>
        /// Live audio mute state as last returned by ATSCForm.Mute(0) on release of the audio
        /// button; the audio hover and press handlers read it to choose between the Mute and Audio
        /// icon sets.
        /// </summary>
        public bool isMute = false;

        


        /// <summary>
        /// Builds the bar: sets transparency from the main panel flag, creates the time-shift timer
        /// and wires the mouse handlers of every button, the position bar's Scroll event and the
        /// window's Activated event.
        /// </summary>
        public TControlForm()
        {
            InitializeComponent();

            // WPF allows AllowsTransparency to change only before the window is first shown, so it
            // is set here in the constructor; LoadImage checks the same isTranspatent flag to pick
            // a transparent background that matches.
            if (InitWindow.MainPanel.isTranspatent)
            {
                this.AllowsTransparency = true;
            }
            else
            {
                this.AllowsTransparency = false;
            }

            // A new DispatcherTimer does not run until Start is called or IsEnabled is set, and
            // this constructor does neither, so Tick only fires once other code starts
            // tmTimeShifting.
            tmTimeShifting = new DispatcherTimer();
            tmTimeShifting.Interval = new TimeSpan(0, 0, 1);
            tmTimeShifting.Tick += new EventHandler(tmTimeShifting_Tick);

            // Audio
            this.imAudio.MouseLeftButtonUp += new MouseButtonEventHandler(imAudio_MouseLeftButtonUp);
            // Each image button below gets the same four handlers: MouseEnter shows the hover (_O)
            // icon, MouseLeave the resting or active-mode icon, MouseLeftButtonDown the pressed
            // (_P) icon, and MouseLeftButtonUp runs the command and usually shows the hover icon,
            // since the pointer is still over the button.
            this.imAudio.MouseEnter += new MouseEventHandler(imAudio_MouseEnter);
            this.imAudio.MouseLeave += new MouseEventHandler(imAudio_MouseLeave);
            this.imAudio.MouseLeftButtonDown += new MouseButtonEventHandler(imAudio_MouseLeftButtonDown);

            // Capture
            this.imCapture.MouseLeftButtonUp += new MouseButtonEventHandler(imCapture_MouseLeftButtonUp);
            this.imCapture.MouseEnter += new MouseEventHandler(imCapture_MouseEnter);
            this.imCapture.MouseLeave += new MouseEventHandler(imCapture_MouseLeave);
            this.imCapture.MouseLeftButtonDown += new MouseButtonEventHandler(imCapture_MouseLeftButtonDown);

            // Snapshot
            this.imSnapshot.MouseLeftButtonUp += new MouseButtonEventHandler(imSnapshot_MouseLeftButtonUp);
            this.imSnapshot.MouseEnter += new MouseEventHandler(imSnapshot_MouseEnter);
            this.imSnapshot.MouseLeave += new MouseEventHandler(imSnapshot_MouseLeave);
            this.imSnapshot.MouseLeftButtonDown += new MouseButtonEventHandler(imSnapshot_MouseLeftButtonDown);

            // Time Shifting
            this.imTimeShifting.MouseLeftButtonUp += new MouseButtonEventHandler(imTimeShifting_MouseLeftButtonUp);
            this.imTimeShifting.MouseEnter += new MouseEventHandler(imTimeShifting_MouseEnter);
            this.imTimeShifting.MouseLeave += new MouseEventHandler(imTimeShifting_MouseLeave);
            this.imTimeShifting.MouseLeftButtonDown += new MouseButtonEventHandler(imTimeShifting_MouseLeftButtonDown);

            // Close Caption
            this.imCloseCaption.MouseLeftButtonUp += new MouseButtonEventHandler(imCloseCaption_MouseLeftButtonUp);
            this.imCloseCaption.MouseEnter += new MouseEventHandler(imCloseCaption_MouseEnter);
            this.imCloseCaption.MouseLeave += new MouseEventHandler(imCloseCaption_MouseLeave);
            this.imCloseCaption.MouseLeftButtonDown += new MouseButtonEventHandler(imCloseCaption_MouseLeftButtonDown);

            // SAP
            this.imSap.MouseLeftButtonUp += new MouseButtonEventHandler(imSap_MouseLeftButtonUp);
            this.imSap.MouseEnter += new MouseEventHandler(imSap_MouseEnter);
            this.imSap.MouseLeave += new MouseEventHandler(imSap_MouseLeave);
            this.imSap.MouseLeftButtonDown += new MouseButtonEventHandler(imSap_MouseLeftButtonDown);

            // Channel Up
            this.imChannelUp.MouseLeftButtonUp += new MouseButtonEventHandler(imChannelUp_MouseLeftButtonUp);
            this.imChannelUp.MouseEnter += new MouseEventHandler(imChannelUp_MouseEnter);
            this.imChannelUp.MouseLeave += new MouseEventHandler(imChannelUp_MouseLeave);
            this.imChannelUp.MouseLeftButtonDown += new MouseButtonEventHandler(imChannelUp_MouseLeftButtonDown);

            // Channel Down
            this.imChannelDown.MouseLeftButtonUp += new MouseButtonEventHandler(imChannelDown_MouseLeftButtonUp);
            this.imChannelDown.MouseEnter += new MouseEventHandler(imChannelDown_MouseEnter);
            this.imChannelDown.MouseLeave += new MouseEventHandler(imChannelDown_MouseLeave);
            this.imChannelDown.MouseLeftButtonDown += new MouseButtonEventHandler(imChannelDown_MouseLeftButtonDown);

            // Channel Preview
            this.imChannelPreview.MouseLeftButtonUp += new MouseButtonEventHandler(imChannelPreview_MouseLeftButtonUp);
            this.imChannelPreview.MouseEnter += new MouseEventHandler(imChannelPreview_MouseEnter);
            this.imChannelPreview.MouseLeave += new MouseEventHandler(imChannelPreview_MouseLeave);
            this.imChannelPreview.MouseLeftButtonDown += new MouseButtonEventHandler(imChannelPreview_MouseLeftButtonDown);

            //TS Mute
            this.imTSMute.MouseLeftButtonUp += new MouseButtonEventHandler(imTSMute_MouseLeftButtonUp);
            this.imTSMute.MouseEnter += new MouseEventHandler(imTSMute_MouseEnter);
            this.imTSMute.MouseLeave += new MouseEventHandler(imTSMute_MouseLeave);
            this.imTSMute.MouseLeftButtonDown += new MouseButtonEventHandler(imTSMute_MouseLeftButtonDown);

            // TS Stop
            this.imStop.MouseLeftButtonUp += new MouseButtonEventHandler(imStop_MouseLeftButtonUp);
            this.imStop.MouseEnter += new MouseEventHandler(imStop_MouseEnter);
            this.imStop.MouseLeave += new MouseEventHandler(imStop_MouseLeave);
            this.imStop.MouseLeftButtonDown += new MouseButtonEventHandler(imStop_MouseLeftButtonDown);

            // TS Backward
            this.imBackward.MouseLeftButtonUp += new MouseButtonEventHandler(imBackward_MouseLeftButtonUp);
            this.imBackward.MouseEnter += new MouseEventHandler(imBackward_MouseEnter);
            this.imBackward.MouseLeave += new MouseEventHandler(imBackward_MouseLeave);
            this.imBackward.MouseLeftButtonDown += new MouseButtonEventHandler(imBackward_MouseLeftButtonDown);

            // TS Forward
            this.imForward.MouseLeftButtonUp += new MouseButtonEventHandler(imForward_MouseLeftButtonUp);
            this.imForward.MouseEnter += new MouseEventHandler(imForward_MouseEnter);
            this.imForward.MouseLeave += new MouseEventHandler(imForward_MouseLeave);
            this.imForward.MouseLeftButtonDown += new MouseButtonEventHandler(imForward_MouseLeftButtonDown);

            // TS Play Pause
            this.imPlayorPause.MouseLeftButtonUp += new MouseButtonEventHandler(imPlayorPause_MouseLeftButtonUp);
            this.imPlayorPause.MouseEnter += new MouseEventHandler(imPlayorPause_MouseEnter);
            this.imPlayorPause.MouseLeave += new MouseEventHandler(imPlayorPause_MouseLeave);
            this.imPlayorPause.MouseLeftButtonDown += new MouseButtonEventHandler(imPlayorPause_MouseLeftButtonDown);

            // Volume Up
            this.imVolumeUp.MouseLeftButtonUp += new MouseButtonEventHandler(imVolumeUp_MouseLeftButtonUp);
            this.imVolumeUp.MouseEnter += new MouseEventHandler(imVolumeUp_MouseEnter);
            this.imVolumeUp.MouseLeave += new MouseEventHandler(imVolumeUp_MouseLeave);
            this.imVolumeUp.MouseLeftButtonDown += new MouseButtonEventHandler(imVolumeUp_MouseLeftButtonDown);

            // Volume Down
            this.imVolumeDown.MouseLeftButtonUp += new MouseButtonEventHandler(imVolumeDown_MouseLeftButtonUp);
            this.imVolumeDown.MouseEnter += new MouseEventHandler(imVolumeDown_MouseEnter);
            this.imVolumeDown.MouseLeave += new MouseEventHandler(imVolumeDown_MouseLeave);
            this.imVolumeDown.MouseLeftButtonDown += new MouseButtonEventHandler(imVolumeDown_MouseLeftButtonDown);

            // Display Ratio
            this.imRatio.MouseLeftButtonUp += new MouseButtonEventHandler(imRatio_MouseLeftButtonUp);
            this.imRatio.MouseEnter += new MouseEventHandler(imRatio_MouseEnter);
            this.imRatio.MouseLeave += new MouseEventHandler(imRatio_MouseLeave);
            this.imRatio.MouseLeftButtonDown += new MouseButtonEventHandler(imRatio_MouseLeftButtonDown);

            // EPG
            this.imEPG.MouseLeftButtonUp += new MouseButtonEventHandler(imEPG_MouseLeftButtonUp);
            this.imEPG.MouseEnter += new MouseEventHandler(imEPG_MouseEnter);
            this.imEPG.MouseLeave += new MouseEventHandler(imEPG_MouseLeave);
            this.imEPG.MouseLeftButtonDown += new MouseButtonEventHandler(imEPG_MouseLeftButtonDown);

            // Recall
            this.imRecall.MouseLeftButtonUp += new MouseButtonEventHandler(imRecall_MouseLeftButtonUp);
            this.imRecall.MouseEnter += new MouseEventHandler(imRecall_MouseEnter);
            this.imRecall.MouseLeave += new MouseEventHandler(imRecall_MouseLeave);
            this.imRecall.MouseLeftButtonDown += new MouseButtonEventHandler(imRecall_MouseLeftButtonDown);
            // Scroll is raised when the user moves the position bar, not when tmTimeShifting_Tick
            // assigns Value, so timer refreshes do not send a seek back to the tuner.
            this.sliTSPosition.Scroll += new System.Windows.Controls.Primitives.ScrollEventHandler(sliTSPosition_Scroll);
            
            // Activated is wired after the button handlers; each activation of this bar runs
            // ControlForm_Activated to move application focus to its tuner.
            this.Activated += new EventHandler(ControlForm_Activated);
        }

        /// <summary>
        /// Makes this bar's tuner the focused one in the main panel whenever the bar window is
        /// activated, so focus-driven features such as the time display in tmTimeShifting_Tick
        /// follow the bar the user clicked.
        /// </summary>
        void ControlForm_Activated(object sender, EventArgs e)
        {
            try
            {
                // Focus is moved only if the tuner window exists and its atsctv object is not
                // null; otherwise activation leaves the current focus untouched.
                if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID] != null)
                {
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].atsctv != null)
                    {
                        // Sets the focused device and T tuner to this bar's IDs and every other
                        // tuner kind to -1, so exactly one tuner is marked as focused; CheckFocus
                        // runs last so it sees the complete new set.
                        InitWindow.MainPanel.FocusDeviceID = DeviceID;
                        InitWindow.MainPanel.FocusAtunerID = -1;
                        InitWindow.MainPanel.FocusTtunerID = TtunerID;
                        InitWindow.MainPanel.FocusDtunerID = -1;
                        InitWindow.MainPanel.FocusFtunerID = -1;
                        InitWindow.MainPanel.FocusPtunerID = -1;
                        InitWindow.MainPanel.FocusCaptureID = -1;
                        InitWindow.MainPanel.FocusCtunerID = -1;
                        InitWindow.MainPanel.CheckFocus();
                    }
                }
            }
            catch (Exception err)
            {
                // Any exception while reading DeviceNow or updating focus is written to the error
                // log and the activation goes on without a focus change.
                InitWindow.MainPanel.WriteErrorMessage("ControlForm active error: " + err.Message);
            }
        }

        /// <summary>
        /// Loads the icons and background once the window has loaded. The audio icon is set only if
        /// DeviceID and TtunerID were assigned by then, since LoadImage skips it while either is
        /// -1.
        /// </summary>
        private void ControlWindow_Loaded(object sender, RoutedEventArgs e)
        {
            LoadImage();
        }

        /// <summary>
        /// Sets each button's tooltip through GetLanuageString with a resource key and an English
        /// text. imAudio and imTSMute share the "Mute" key, and the play/pause tooltip starts as
        /// "Pause" until its hover, press or release handler replaces it based on isTSPlay.
        /// </summary>
        public void ResetLanguage()
        {
            // Tooltip
            this.imAudio.ToolTip = TalviVelUtility.Utility.GetLanuageString("Mute", "Mute");

            this.imCapture.ToolTip = TalviVelUtility.Utility.GetLanuageString("Capture", "Capture");
            this.imSnapshot.ToolTip = TalviVelUtility.Utility.GetLanuageString("Snapshot", "Snapshot");
            this.imTimeShifting.ToolTip = TalviVelUtility.Utility.GetLanuageString("TimeShifting", "Time Shifting");
            this.imCloseCaption.ToolTip = TalviVelUtility.Utility.GetLanuageString("CloseCaption", "CloseCaption");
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
            this.imEPG.ToolTip = TalviVelUtility.Utility.GetLanuageString("EPG", "EPG");
            this.imRecall.ToolTip = TalviVelUtility.Utility.GetLanuageString("ChannelRecall", "Channel Recall");
        }

        /// <summary>
        /// Sets the bar background and the resting icon of every button from image files under
        /// InitWindow.UIFolder. All of it runs inside one try block, so a failure on one file stops
        /// the remaining loads, and buttons already assigned keep their new images.
        /// </summary>
        public void LoadImage()
        {
            try
            {
                Uri TempUri;
                ImageSource TempImageSource;

                // Background
                if (InitWindow.MainPanel.isTranspatent)
                {
                    // In transparent mode the window background is cleared and imBack is not
                    // assigned, so only the button icons are visible.
                    this.Background = Brushes.Transparent;

                }
                else if (File.Exists(InitWindow.UIFolder + "\\TVR\\ControlBar.png"))
                {
                    // When the skin's ControlBar.png exists, it is shown through the imBack image
                    // and the window's own Background is left as it is.
                    TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\ControlBar.png", UriKind.Absolute);
                    TempImageSource = new BitmapImage(TempUri);
                    this.imBack.Source = TempImageSource;
                }
                else
                {
                    // With no transparency and no ControlBar.png, the bar falls back to the main
                    // panel's BackgroundColor brush.
                    this.Background = InitWindow.MainPanel.BackgroundColor;
                }

                //Capture
                TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Capture.png", UriKind.Absolute);
                // Tuner function icons load from the TVR subfolder, while the time-shift controls
                // (mute, stop, backward, play/pause, forward) load from the Playback subfolder;
                // each path is absolute because it is built on UIFolder.
                TempImageSource = new BitmapImage(TempUri);
                this.imCapture.Source = TempImageSource;

                // Snapshot
                TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Snapshot.png", UriKind.Absolute);
                TempImageSource = new BitmapImage(TempUri);
                this.imSnapshot.Source = TempImageSource;

                // Time Shifting
                TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting.png", UriKind.Absolute);
                TempImageSource = new BitmapImage(TempUri);
                this.imTimeShifting.Source = TempImageSource;

                // Close Caption
                TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\CloseCaption.png", UriKind.Absolute);
                TempImageSource = new BitmapImage(TempUri);
                this.imCloseCaption.Source = TempImageSource;

                // SAP
                TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\SAP.png", UriKind.Absolute);
                TempImageSource = new BitmapImage(TempUri);
                this.imSap.Source = TempImageSource;

                // Channel Up
                TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp.png", UriKind.Absolute);
                TempImageSource = new BitmapImage(TempUri);
                this.imChannelUp.Source = TempImageSource;

                // Channel Down
                TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown.png", UriKind.Absolute);
                TempImageSource = new BitmapImage(TempUri);
                this.imChannelDown.Source = TempImageSource;

                // Channel Preview
                TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview.png", UriKind.Absolute);
                TempImageSource = new BitmapImage(TempUri);
                this.imChannelPreview.Source = TempImageSource;

                //TS Mute
                TempUri = new Uri(InitWindow.UIFolder + "\\Playback\\Volume.png", UriKind.Absolute);
                TempImageSource = new BitmapImage(TempUri);
                // The time-shift mute button always starts with Volume.png here, whatever isTSMute
                // holds; the icon changes only when its hover handlers run.
                this.imTSMute.Source = TempImageSource;

                //TS Stop
                TempUri = new Uri(InitWindow.UIFolder + "\\Playback\\Stop.png", UriKind.Absolute);
                TempImageSource = new BitmapImage(TempUri);
                this.imStop.Source = TempImageSource;

                //TS Backward
                TempUri = new Uri(InitWindow.UIFolder + "\\Playback\\Backward.png", UriKind.Absolute);
                TempImageSource = new BitmapImage(TempUri);
                this.imBackward.Source = TempImageSource;

                // TS Play Pause
                TempUri = new Uri(InitWindow.UIFolder + "\\Playback\\Pause.png", UriKind.Absolute);
                TempImageSource = new BitmapImage(TempUri);
                // Play/pause starts with the Pause icon, matching the "Pause" tooltip set in
                // ResetLanguage; the hover handlers then switch both to match isTSPlay.
                this.imPlayorPause.Source = TempImageSource;

                //TS Forward
                TempUri = new Uri(InitWindow.UIFolder + "\\Playback\\Forward.png", UriKind.Absolute);
                TempImageSource = new BitmapImage(TempUri);
                this.imForward.Source = TempImageSource;

                // Volume Up
                TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeUp.png", UriKind.Absolute);
                TempImageSource = new BitmapImage(TempUri);
                this.imVolumeUp.Source = TempImageSource;

                // Volume Down
                TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeDown.png", UriKind.Absolute);
                TempImageSource = new BitmapImage(TempUri);
                this.imVolumeDown.Source = TempImageSource;

                // Display Ratio
                TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Ratio.png", UriKind.Absolute);
                TempImageSource = new BitmapImage(TempUri);
                this.imRatio.Source = TempImageSource;

                // EPG
                TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\EPG.png", UriKind.Absolute);
                TempImageSource = new BitmapImage(TempUri);
                this.imEPG.Source = TempImageSource;

                // Recall
                TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Recall.png", UriKind.Absolute);
                TempImageSource = new BitmapImage(TempUri);
                this.imRecall.Source = TempImageSource;

                // The audio icon depends on the tuner window, so it is set only when both IDs are
                // assigned. It reads ATSCForm.isMuteMode, not this bar's isMute field: Mute.png
                // when in mute mode, Audio.png otherwise.
                if (DeviceID != -1 && TtunerID != -1)
                {
                    if (!InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].isMuteMode)
                    {
                        TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Audio.png", UriKind.Absolute);
                        TempImageSource = new BitmapImage(TempUri);
                        this.imAudio.Source = TempImageSource;
                    }
                    else
                    {
                        TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Mute.png", UriKind.Absolute);
                        TempImageSource = new BitmapImage(TempUri);
                        this.imAudio.Source = TempImageSource;
                    }
                }
            }
            catch (Exception err)
            {
                // A missing file or a bad index lands here; the message is logged and the buttons
                // not yet reached keep whatever Source they had.
                InitWindow.MainPanel.WriteErrorMessage("TControl image error: " + err.Message);
            }
        }

      

    

        #region Audio

        /// <summary>
        /// Shows the pressed icon for the current live mute state: Mute_P while isMute is true,
        /// Audio_P otherwise.
        /// </summary>
        private void imAudio_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.isMute)
            {
                Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Mute_P.png", UriKind.Absolute);
                ImageSource TempImageSource = new BitmapImage(TempUri);
                this.imAudio.Source = TempImageSource;
            }
            else
            {
                Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Audio_P.png", UriKind.Absolute);
                ImageSource TempImageSource = new BitmapImage(TempUri);
                this.imAudio.Source = TempImageSource;
            }
        }

        /// <summary>
        /// Restores the resting icon that matches isMute once the pointer leaves the button.
        /// </summary>
        private void imAudio_MouseLeave(object sender, MouseEventArgs e)
        {
            if (this.isMute)
            {
                Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Mute.png", UriKind.Absolute);
                ImageSource TempImageSource = new BitmapImage(TempUri);
                this.imAudio.Source = TempImageSource;
            }
            else
            {
                Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Audio.png", UriKind.Absolute);
                ImageSource TempImageSource = new BitmapImage(TempUri);
                this.imAudio.Source = TempImageSource;
            }
        }

        /// <summary>
        /// Shows the hover icon for the current mute state, Mute_O or Audio_O, when the pointer
        /// enters.
        /// </summary>
        private void imAudio_MouseEnter(object sender, MouseEventArgs e)
        {
            if (this.isMute)
            {
                Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Mute_O.png", UriKind.Absolute);
                ImageSource TempImageSource = new BitmapImage(TempUri);
                this.imAudio.Source = TempImageSource;
            }
            else
            {
                Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Audio_O.png", UriKind.Absolute);
                ImageSource TempImageSource = new BitmapImage(TempUri);
                this.imAudio.Source = TempImageSource;
            }
        }

        /// <summary>
        /// Toggles live mute through ATSCForm.Mute(0) and stores its return value in isMute: true
        /// means muted now, so the hover Mute_O icon is shown; false shows Audio_O. Nothing happens
        /// while TtunerID is -1 or atsctv is null.
        /// </summary>
        private void imAudio_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (TtunerID != -1)
            {
                if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].atsctv != null)
                {
                    if (TtunerID != -1)
                    {
                        if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].Mute(0) == true)
                        {
                            isMute = true;

                            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Mute_O.png", UriKind.Absolute);
                            ImageSource TempImageSource = new BitmapImage(TempUri);
                            this.imAudio.Source = TempImageSource;
                        }
                        else
                        {
                            isMute = false;

                            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Audio_O.png", UriKind.Absolute);
                            ImageSource TempImageSource = new BitmapImage(TempUri);
                            this.imAudio.Source = TempImageSource;
                        }
                    }
                }
            }
        }

        #endregion

        #region Capture

        /// <summary>
        /// While the tuner is in capture mode the press keeps the Capture_On icon, so an active
        /// capture stays visible; only when not capturing is the pressed Capture_P icon shown.
        /// </summary>
        private void imCapture_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].isCaptureMode)
            {
                Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Capture_On.png", UriKind.Absolute);
                ImageSource TempImageSource = new BitmapImage(TempUri);
                this.imCapture.Source = TempImageSource;
            }
            else
            {
                Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Capture_P.png", UriKind.Absolute);
                ImageSource TempImageSource = new BitmapImage(TempUri);
                this.imCapture.Source = TempImageSource;
            }
        }

        /// <summary>
        /// On leave, capture mode again takes precedence: Capture_On while capturing, the plain
        /// Capture icon otherwise.
        /// </summary>
        private void imCapture_MouseLeave(object sender, MouseEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].isCaptureMode)
            {
                Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Capture_On.png", UriKind.Absolute);
                ImageSource TempImageSource = new BitmapImage(TempUri);
                this.imCapture.Source = TempImageSource;
            }
            else
            {
                Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Capture.png", UriKind.Absolute);
                ImageSource TempImageSource = new BitmapImage(TempUri);
                this.imCapture.Source = TempImageSource;
            }
        }

        /// <summary>
        /// Hover shows Capture_O only when not capturing; during capture the Capture_On icon is
        /// kept.
        /// </summary>
        private void imCapture_MouseEnter(object sender, MouseEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].isCaptureMode)
            {
                Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Capture_On.png", UriKind.Absolute);
                ImageSource TempImageSource = new BitmapImage(TempUri);
                this.imCapture.Source = TempImageSource;
            }
            else
            {
                Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Capture_O.png", UriKind.Absolute);
                ImageSource TempImageSource = new BitmapImage(TempUri);
                this.imCapture.Source = TempImageSource;
            }
        }

        /// <summary>
        /// Shows the hover icon, then calls Recording with the tuner's CaptureTS flag as first
        /// argument and 0 as second; the branch only passes true or false according to CaptureTS.
        /// No ID or atsctv check is made first, so the IDs must already point at a live tuner
        /// window.
        /// </summary>
        private void imCapture_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Capture_O.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imCapture.Source = TempImageSource;
            if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].CaptureTS)
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].Recording(true, 0);
            }
            else
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].Recording(false, 0);
            }
        }
        #endregion

        #region TimeShifting

        /// <summary>
        /// Press always shows TimeShifting_P, whether or not time shifting is active.
        /// </summary>
        private void imTimeShifting_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting_P.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imTimeShifting.Source = TempImageSource;

        }

        /// <summary>
        /// On leave the icon shows whether time shifting is running: TimeShifting_On when isTSMode
        /// is true, the plain icon otherwise.
        /// </summary>
        private void imTimeShifting_MouseLeave(object sender, MouseEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].isTSMode)
            {
                Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting_On.png", UriKind.Absolute);
                ImageSource TempImageSource = new BitmapImage(TempUri);
                this.imTimeShifting.Source = TempImageSource;
            }
            else
            {
                Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting.png", UriKind.Absolute);
                ImageSource TempImageSource = new BitmapImage(TempUri);
                this.imTimeShifting.Source = TempImageSource;
            }
        }

        /// <summary>
        /// Hover always shows TimeShifting_O, even while time shifting is active; MouseLeave
        /// restores the On icon.
        /// </summary>
        private void imTimeShifting_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting_O.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imTimeShifting.Source = TempImageSource;
        }

        /// <summary>
        /// One button both starts and stops time shifting, chosen by the tuner's isLiveMode flag.
        /// </summary>
        private void imTimeShifting_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting_O.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imTimeShifting.Source = TempImageSource;
            // In live mode the click tries to start time shifting; TimeShiftingFunction reports
            // success with true.
            if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].isLiveMode)
            {
                // Only after a successful start is SetTSStatus(false) called; if the start returns
                // false the tuner status is left unchanged.
                if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].TimeShiftingFunction())
                {
                    InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].SetTSStatus(false);
                }
            }
            else
            {
                // When not in live mode the click stops time shifting, passing the tuner's
                // isSaveTSFile flag to StopTS, the same call the Stop button makes.
                InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].StopTS(InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].isSaveTSFile);
            }
        }

        /// <summary>
        /// Runs once per second while the timer is enabled: asks atsctv for the time-shift position
        /// and duration, moves the position bar and builds an "hh:mm:ss / hh:mm:ss" string that is
        /// kept on the tuner window and shown on the start form for the focused tuner.
        /// </summary>
        private void tmTimeShifting_Tick(object sender, EventArgs e)
        {
            try
            {
                // Nothing is read while atsctv is null, so the position bar and time text keep
                // their last values.
                if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].atsctv != null)
                {
                    int PlayPosition = 0;
                    int Duration = 0;
                    // getTSPlaybackInfo fills PlayPosition and Duration through ref parameters;
                    // both start at 0, so if the call leaves them untouched the values below stay
                    // 0.
                    int ret = InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].atsctv.getTSPlaybackInfo(ref PlayPosition, ref Duration);

                    // Only a return value of 0 updates the display; any other value skips this
                    // tick and the next tick tries again.
                    if (ret == 0)
                    {
                        this.sliTSPosition.Minimum = 0;
                        // The bar's range is 0 to Duration - 1, e.g. a Duration of 7384 gives a
                        // Maximum of 7383. With a Duration of 0 the computed Maximum is -1, which
                        // WPF coerces up to the Minimum of 0.
                        this.sliTSPosition.Maximum = Duration - 1;
                        // Value is set only when 0 <= PlayPosition < Maximum; with Maximum 7383 a
                        // position of 7383 or more, or a negative one, leaves the thumb where it
                        // was while the time text below still uses the raw position.
                        if (PlayPosition >= this.sliTSPosition.Minimum && PlayPosition < this.sliTSPosition.Maximum)
                        {
                            this.sliTSPosition.Value = PlayPosition;
                        }

                        // PlayTime
                        int PlaySecond = 0;
                        int PlayMinute = 0;
                        int PlayHour = 0;

                        // The position is split as seconds: for PlayPosition 3725, PlaySecond =
                        // 3725 % 60 = 5, PlayMinute = (3720 / 60) % 60 = 62 % 60 = 2, PlayHour =
                        // 3725 / 3600 = 1, giving 01:02:05.
                        PlaySecond = PlayPosition % 60;
                        PlayMinute = ((PlayPosition - PlaySecond) / 60) % 60;
                        PlayHour = PlayPosition / 3600;

                        // Duration
                        int DurSecond = 0;
                        int DurMinute = 0;
                        int DurHour = 0;

                        // Duration uses the same split: 7384 gives 7384 % 60 = 4 seconds, (7380 /
                        // 60) % 60 = 123 % 60 = 3 minutes and 7384 / 3600 = 2 hours, i.e.
                        // 02:03:04. Hours are not wrapped, so 100 hours prints as 100.
                        DurSecond = Duration % 60;
                        DurMinute = ((Duration - DurSecond) / 60) % 60;
                        DurHour = Duration / 3600;

                        // The formatted text is stored on the tuner window even when it has no
                        // focus, so it is ready when this tuner becomes focused; with the values
                        // above it reads "01:02:05 / 02:03:04".
                        InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].TimeMessage = string.Format("{0:00}:{1:00}:{2:00} / {3:00}:{4:00}:{5:00}", PlayHour, PlayMinute, PlaySecond, DurHour, DurMinute, DurSecond);

                        // Only the focused tuner writes to the start form's lbTime label, so
                        // several tuner bars with running timers do not overwrite each other's
                        // display.
                        if (InitWindow.MainPanel.FocusDeviceID == DeviceID && InitWindow.MainPanel.FocusTtunerID == TtunerID)
                        {
                            InitWindow.StartForm.lbTime.Content = InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].TimeMessage;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // Any failure during the tick, such as a bad index, is logged; the timer keeps
                // running and tries again on the next tick.
                InitWindow.MainPanel.WriteErrorMessage("ATSC tmTimeShifting_Tick error: " + err.Message);
            }
        }

        /// <summary>
        /// Seeks time-shift playback to where the user moved the position bar, as long as atsctv is
        /// not null.
        /// </summary>
        private void sliTSPosition_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].atsctv != null)
            {
                // The bar's double Value goes through Convert.ToInt32, which rounds to the nearest
                // integer with ties to even, e.g. 12.5 becomes 12 and 13.5 becomes 14, before it
                // reaches setTSPosition.
                InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].atsctv.setTSPosition(Convert.ToInt32(this.sliTSPosition.Value));
            }
        }

        #endregion

        #region Snapshot

        /// <summary>
        /// Snapshot icons have no active state: press shows Snapshot_P, leave shows Snapshot and
        /// enter shows Snapshot_O.
        /// </summary>
        private void imSnapshot_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Snapshot_P.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imSnapshot.Source = TempImageSource;

        }

        private void imSnapshot_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Snapshot.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imSnapshot.Source = TempImageSource;
        }

        private void imSnapshot_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Snapshot_O.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imSnapshot.Source = TempImageSource;
        }

        /// <summary>
        /// Shows the hover icon, then asks the tuner window for a snapshot with arguments (0, 0);
        /// no ID or atsctv check is made first.
        /// </summary>
        private void imSnapshot_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Snapshot_O.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imSnapshot.Source = TempImageSource;
            InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].SnapShot(0, 0);
        }
        #endregion

        #region Channel Preview

        private void imChannelPreview_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview_P.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imChannelPreview.Source = TempImageSource;
        }

        private void imChannelPreview_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imChannelPreview.Source = TempImageSource;
        }

        private void imChannelPreview_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview_O.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imChannelPreview.Source = TempImageSource;
        }

        /// <summary>
        /// Shows the hover icon and calls the tuner window's ChannelPreview; the IDs must already
        /// point at a live tuner window, since nothing is checked first.
        /// </summary>
        private void imChannelPreview_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview_O.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imChannelPreview.Source = TempImageSource;
            InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].ChannelPreview();
        }
        #endregion

        #region CloseCaption

        private void imCloseCaption_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\CloseCaption_P.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imCloseCaption.Source = TempImageSource;
        }

        /// <summary>
        /// On leave the icon reflects caption state: CloseCaption_ON while isCloseCaptionMode is
        /// true, the plain icon otherwise. Enter and press show hover or pressed icons regardless
        /// of that state.
        /// </summary>
        private void imCloseCaption_MouseLeave(object sender, MouseEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].isCloseCaptionMode)
            {
                Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\CloseCaption_ON.png", UriKind.Absolute);
                ImageSource TempImageSource = new BitmapImage(TempUri);
                this.imCloseCaption.Source = TempImageSource;
            }
            else
            {
                Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\CloseCaption.png", UriKind.Absolute);
                ImageSource TempImageSource = new BitmapImage(TempUri);
                this.imCloseCaption.Source = TempImageSource;
            }
        }

        private void imCloseCaption_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\CloseCaption_O.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imCloseCaption.Source = TempImageSource;
        }

        /// <summary>
        /// Shows the hover icon and calls SetCloseCaption on the tuner window; the ON icon comes
        /// back through MouseLeave once the pointer leaves.
        /// </summary>
        private void imCloseCaption_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\CloseCaption_O.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imCloseCaption.Source = TempImageSource;
            InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].SetCloseCaption();
        }
        #endregion

        #region SAP

        private void imSap_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Sap_P.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imSap.Source = TempImageSource;
        }

        private void imSap_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Sap.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imSap.Source = TempImageSource;
        }

        private void imSap_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Sap_O.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imSap.Source = TempImageSource;
        }

        /// <summary>
        /// Shows the hover icon and, when TtunerID is assigned, calls SetSAP on the tuner window;
        /// atsctv is not checked here.
        /// </summary>
        private void imSap_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Sap_O.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imSap.Source = TempImageSource;
            if (TtunerID != -1)
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].SetSAP();
            }
        }
        #endregion

        #region Channel Up

        private void imChannelUp_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp_P.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imChannelUp.Source = TempImageSource;
        }

        private void imChannelUp_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imChannelUp.Source = TempImageSource;
        }

        private void imChannelUp_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp_O.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imChannelUp.Source = TempImageSource;
        }

        /// <summary>
        /// Shows the hover icon, then steps the tuner window up one channel if the tuner is
        /// assigned, atsctv exists and tInfo holds at least one entry.
        /// </summary>
        private void imChannelUp_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp_O.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imChannelUp.Source = TempImageSource;

            if (TtunerID != -1)
            {
                if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].atsctv != null)
                {
                    // With an empty tInfo there is no channel to move to, so ChannelUp is not
                    // called and the click only changes the icon.
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].tInfo.Length > 0)
                    {
                        InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].ChannelUp();
                        
                    }
                }
            }
        }
        #endregion

        #region Channel Down

        private void imChannelDown_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown_P.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imChannelDown.Source = TempImageSource;
        }

        private void imChannelDown_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imChannelDown.Source = TempImageSource;
        }

        private void imChannelDown_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown_O.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imChannelDown.Source = TempImageSource;
        }

        /// <summary>
        /// Same guards as channel up, tuner assigned, atsctv not null and a non-empty tInfo, before
        /// ChannelDown is called; otherwise the click only changes the icon.
        /// </summary>
        private void imChannelDown_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown_O.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imChannelDown.Source = TempImageSource;

            if (TtunerID != -1)
            {
                if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].atsctv != null)
                {
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].tInfo.Length > 0)
                    {
                        InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].ChannelDown();

                    }
                }
            }
        }
        #endregion

        #region Volume Up

        private void imVolumeUp_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeUp_P.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imVolumeUp.Source = TempImageSource;
        }

        private void imVolumeUp_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeUp.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imVolumeUp.Source = TempImageSource;
        }

        private void imVolumeUp_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeUp_O.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imVolumeUp.Source = TempImageSource;
        }

        /// <summary>
        /// Shows the hover icon, then raises the volume through VolumeChange(true) when the tuner
        /// is assigned and atsctv is not null.
        /// </summary>
        private void imVolumeUp_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeUp_O.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imVolumeUp.Source = TempImageSource;
            if (TtunerID != -1)
            {
                if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].atsctv != null)
                {
                    InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].VolumeChange(true);
                }
            }
        }
        #endregion

        #region Volume Down

        private void imVolumeDown_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeDown_P.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imVolumeDown.Source = TempImageSource;
        }

        private void imVolumeDown_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeDown.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imVolumeDown.Source = TempImageSource;
        }

        private void imVolumeDown_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeDown_O.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imVolumeDown.Source = TempImageSource;
        }

        /// <summary>
        /// Lowers the volume through VolumeChange(false) under the same guards as volume up,
        /// TtunerID assigned and atsctv not null.
        /// </summary>
        private void imVolumeDown_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeDown_O.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imVolumeDown.Source = TempImageSource;
            if (TtunerID != -1)
            {
                if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].atsctv != null)
                {
                    InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].VolumeChange(false);
                }
            }
        }
        #endregion

        #region Play Pause
        /// <summary>
        /// Pressed icon and tooltip follow the tuner's isTSPlay flag: while playing, the button
        /// offers Pause (Pause_P and "Pause"); while paused, it offers Play (Play_P and "Play").
        /// </summary>
        private void imPlayorPause_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].isTSPlay == true)
            {
                this.imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString("Pause", "Pause");

                Uri TempUri = new Uri(InitWindow.UIFolder + "\\Playback\\Pause_P.png", UriKind.Absolute);
                ImageSource TempImageSource = new BitmapImage(TempUri);
                this.imPlayorPause.Source = TempImageSource;
            }
            else
            {
                this.imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString("Play", "Play");

                Uri TempUri = new Uri(InitWindow.UIFolder + "\\Playback\\Play_P.png", UriKind.Absolute);
                ImageSource TempImageSource = new BitmapImage(TempUri);
                this.imPlayorPause.Source = TempImageSource;
            }
        }

        /// <summary>
        /// On leave, the resting Pause or Play icon and matching tooltip are chosen from isTSPlay,
        /// so the button always shows the action a click would take.
        /// </summary>
        private void imPlayorPause_MouseLeave(object sender, MouseEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].isTSPlay == true)
            {
                this.imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString("Pause", "Pause");

                Uri TempUri = new Uri(InitWindow.UIFolder + "\\Playback\\Pause.png", UriKind.Absolute);
                ImageSource TempImageSource = new BitmapImage(TempUri);
                this.imPlayorPause.Source = TempImageSource;
            }
            else
            {
                this.imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString("Play", "Play");

                Uri TempUri = new Uri(InitWindow.UIFolder + "\\Playback\\Play.png", UriKind.Absolute);
                ImageSource TempImageSource = new BitmapImage(TempUri);
                this.imPlayorPause.Source = TempImageSource;
            }
        }

        /// <summary>
        /// Hover picks Pause_O or Play_O from isTSPlay and resets the tooltip to match, which keeps
        /// the tooltip right even after ResetLanguage set it to "Pause".
        /// </summary>
        private void imPlayorPause_MouseEnter(object sender, MouseEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].isTSPlay == true)
            {
                this.imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString("Pause", "Pause");
                Uri TempUri = new Uri(InitWindow.UIFolder + "\\Playback\\Pause_O.png", UriKind.Absolute);
                ImageSource TempImageSource = new BitmapImage(TempUri);
                this.imPlayorPause.Source = TempImageSource;
            }
            else
            {
                this.imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString("Play", "Play");
                Uri TempUri = new Uri(InitWindow.UIFolder + "\\Playback\\Play_O.png", UriKind.Absolute);
                ImageSource TempImageSource = new BitmapImage(TempUri);
                this.imPlayorPause.Source = TempImageSource;
            }
        }

        /// <summary>
        /// Toggles time-shift playback and keeps the tuner window's isTSPlay flag in step: the flag
        /// is written here, right after PlayTS or PauseTS, and then the icon and tooltip switch to
        /// the next action.
        /// </summary>
        private void imPlayorPause_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (TtunerID != -1)
            {
                if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].isTSPlay == false)
                {
                    // When paused, PlayTS is called first and isTSPlay set to true after it, so
                    // the button now offers Pause with the Pause_O hover icon.
                    InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].PlayTS();
                    InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].isTSPlay = true;
                    
                    this.imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString("Pause", "Pause");

                    Uri TempUri = new Uri(InitWindow.UIFolder + "\\Playback\\Pause_O.png", UriKind.Absolute);
                    ImageSource TempImageSource = new BitmapImage(TempUri);
                    this.imPlayorPause.Source = TempImageSource;
                }
                else
                {
                    // When playing, PauseTS is called and isTSPlay cleared, so the button now
                    // offers Play with the Play_O hover icon.
                    InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].PauseTS();
                    InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].isTSPlay = false;

                    this.imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString("Play", "Play");

                    Uri TempUri = new Uri(InitWindow.UIFolder + "\\Playback\\Play_O.png", UriKind.Absolute);
                    ImageSource TempImageSource = new BitmapImage(TempUri);
                    this.imPlayorPause.Source = TempImageSource;
                }
            }
        }
        #endregion

        #region Forward

        private void imForward_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\Playback\\Forward_P.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imForward.Source = TempImageSource;
        }

        private void imForward_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\Playback\\Forward.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imForward.Source = TempImageSource;
        }

        private void imForward_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\Playback\\Forward_O.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imForward.Source = TempImageSource;
        }

        /// <summary>
        /// Shows the hover icon and calls ForwardTS on the tuner window; no ID or atsctv check is
        /// made first.
        /// </summary>
        private void imForward_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\Playback\\Forward_O.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imForward.Source = TempImageSource;
            InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].ForwardTS();
        }
        #endregion

        #region TS Backward
        private void imBackward_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\Playback\\Backward_P.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imBackward.Source = TempImageSource;
        }

        private void imBackward_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\Playback\\Backward.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imBackward.Source = TempImageSource;
        }

        private void imBackward_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\Playback\\Backward_O.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imBackward.Source = TempImageSource;
        }

        /// <summary>
        /// Shows the hover icon and calls BackwardTS on the tuner window; like forward, it depends
        /// on valid IDs without checking them.
        /// </summary>
        private void imBackward_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\Playback\\Backward_O.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imBackward.Source = TempImageSource;
            InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].BackwardTS();
        }
        #endregion

        #region TS Stop
        private void imStop_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\Playback\\Stop_P.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imStop.Source = TempImageSource;
        }

        private void imStop_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\Playback\\Stop.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imStop.Source = TempImageSource;
        }

        private void imStop_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\Playback\\Stop_O.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imStop.Source = TempImageSource;
        }

        /// <summary>
        /// Stops time shifting with the tuner's isSaveTSFile flag, the same call the time-shifting
        /// button makes when not in live mode.
        /// </summary>
        private void imStop_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\Playback\\Stop_O.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imStop.Source = TempImageSource;
            InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].StopTS(InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].isSaveTSFile);
        }
        #endregion

        #region TSMute
        /// <summary>
        /// The pressed image shows the icon of the opposite state: Volume_O while isTSMute is true,
        /// Mute_P while it is false.
        /// </summary>
        private void imTSMute_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.isTSMute)
            {
                Uri TempUri = new Uri(InitWindow.UIFolder + "\\Playback\\Volume_O.png", UriKind.Absolute);
                ImageSource TempImageSource = new BitmapImage(TempUri);
                this.imTSMute.Source = TempImageSource;
            }
            else
            {
                Uri TempUri = new Uri(InitWindow.UIFolder + "\\Playback\\Mute_P.png", UriKind.Absolute);
                ImageSource TempImageSource = new BitmapImage(TempUri);
                this.imTSMute.Source = TempImageSource;
            }
        }

        /// <summary>
        /// On leave, Mute.png is shown while isTSMute is true and Volume.png otherwise.
        /// </summary>
        private void imTSMute_MouseLeave(object sender, MouseEventArgs e)
        {
            if (this.isTSMute)
            {
                Uri TempUri = new Uri(InitWindow.UIFolder + "\\Playback\\Mute.png", UriKind.Absolute);
                ImageSource TempImageSource = new BitmapImage(TempUri);
                this.imTSMute.Source = TempImageSource;
            }
            else
            {
                Uri TempUri = new Uri(InitWindow.UIFolder + "\\Playback\\Volume.png", UriKind.Absolute);
                ImageSource TempImageSource = new BitmapImage(TempUri);
                this.imTSMute.Source = TempImageSource;
            }
        }

        /// <summary>
        /// Hover shows Mute_O while isTSMute is true and Volume_O otherwise.
        /// </summary>
        private void imTSMute_MouseEnter(object sender, MouseEventArgs e)
        {
            if (this.isTSMute)
            {
                Uri TempUri = new Uri(InitWindow.UIFolder + "\\Playback\\Mute_O.png", UriKind.Absolute);
                ImageSource TempImageSource = new BitmapImage(TempUri);
                this.imTSMute.Source = TempImageSource;
            }
            else
            {
                Uri TempUri = new Uri(InitWindow.UIFolder + "\\Playback\\Volume_O.png", UriKind.Absolute);
                ImageSource TempImageSource = new BitmapImage(TempUri);
                this.imTSMute.Source = TempImageSource;
            }
        }

        /// <summary>
        /// Toggles time-shift mute when the tuner is assigned and atsctv is not null. The release
        /// does not change the icon; the new state shows on the next enter or leave of the button.
        /// </summary>
        private void imTSMute_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (TtunerID != -1)
            {
                if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].atsctv != null)
                {

                    // SetTSMute(0) returns the new mute state, true meaning muted, and isTSMute
                    // copies it so the icon handlers choose Mute or Volume images.
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].SetTSMute(0) == true)
                    {
                        this.isTSMute = true;
                    }
                    else
                    {
                        this.isTSMute = false;
                    }
                }
            }
        }
        #endregion

        #region Ratio

        private void imRatio_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Ratio_P.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imRatio.Source = TempImageSource;
        }

        private void imRatio_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Ratio.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imRatio.Source = TempImageSource;
        }

        private void imRatio_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Ratio_O.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imRatio.Source = TempImageSource;
        }

        /// <summary>
        /// Shows the hover icon and calls SwitchRatio on the tuner window to change the display
        /// ratio; no ID or atsctv check is made first.
        /// </summary>
        private void imRatio_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Ratio_O.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imRatio.Source = TempImageSource;
            InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].SwitchRatio();
        }
        #endregion

        #region EPG

        private void imEPG_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\EPG_P.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imEPG.Source = TempImageSource;
        }

        private void imEPG_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\EPG.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imEPG.Source = TempImageSource;
        }

        private void imEPG_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\EPG_O.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imEPG.Source = TempImageSource;
        }

        /// <summary>
        /// Shows the hover icon and opens the start form's EPG window at the current mouse
        /// position.
        /// </summary>
        private void imEPG_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\EPG_O.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imEPG.Source = TempImageSource;
            // System.Windows.Forms.Cursor.Position gives screen coordinates in pixels, not WPF
            // device-independent units; ShowEPGForm receives those X and Y values.
            InitWindow.StartForm.wpfEPG.ShowEPGForm(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y);
        }
        #endregion


        #region Recall

        private void imRecall_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Recall_P.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imRecall.Source = TempImageSource;
        }

        private void imRecall_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Recall.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imRecall.Source = TempImageSource;
        }

        private void imRecall_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Recall_O.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imRecall.Source = TempImageSource;
        }

        /// <summary>
        /// Shows the hover icon and runs channel recall by sending a key event to the tuner window.
        /// </summary>
        private void imRecall_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri TempUri = new Uri(InitWindow.UIFolder + "\\TVR\\Recall_O.png", UriKind.Absolute);
            ImageSource TempImageSource = new BitmapImage(TempUri);
            this.imRecall.Source = TempImageSource;
            // A WinForms KeyEventArgs for Keys.Back is built and passed to the tuner window's
            // Key_Up, so this button takes the same path as releasing Backspace in that window.
            System.Windows.Forms.KeyEventArgs ke = new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Back);
            InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].Key_Up(ke);
        }
        #endregion
    }
}
