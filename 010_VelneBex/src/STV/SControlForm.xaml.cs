/*
 * Runs a WPF control bar for one satellite tuner view. DeviceID and StunerID pick the view, and
 * button clicks go to InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID] while the button
 * images track that tuner's state. The constructor gives each clickable image four mouse handlers,
 * and most follow one pattern: hover shows the "_O" image, press the "_P" image, leave the plain
 * image, and release shows "_O" and then calls the tuner action. Toggle buttons swap in an "_On"
 * or "_ON" image when the tuner reports the mode as active. LoadImage fills every image from
 * InitWindow.UIFolder, and ResetLanguage fills the tooltips; the state icons appear only once both
 * IDs are set. A one-second timer, once started, copies the playback position into sliTSPosition
 * and a time text, and scrolling sliTSPosition seeks the other way.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.IO;
using System.Drawing;
using System.Windows.Threading;

namespace VelneBex.STV
{
    public partial class SControlForm : Window
    {
        /// <summary>
        /// Created stopped with a one-second interval. DispatcherTimer raises Tick only after Start
        /// is called, and the field is public, so Start and Stop can be called from outside this
        /// class. It is built on the window's thread, so Tick runs there and can write
        /// sliTSPosition and the shared label directly.
        /// </summary>
        public DispatcherTimer tmTimeShifting;
        /// <summary>
        /// Index into InitWindow.MainPanel.DeviceNow, with -1 meaning not assigned. Most handlers
        /// index with it directly and do not compare it with -1, so it must hold a valid index
        /// before the window takes mouse input.
        /// </summary>
        public int DeviceID = -1;
        /// <summary>
        /// Index into the device's STVForm entries, with -1 meaning not assigned. The SAP, channel,
        /// volume, audio, time-shift mute and play/pause releases compare it with -1 and do nothing
        /// when it is unset, and LoadImage skips the state-dependent icons unless both IDs are set.
        /// </summary>
        public int StunerID = -1;
        /// <summary>
        /// Mute state drawn on imTSMute, kept apart from isMute. Only imTSMute_MouseLeftButtonUp
        /// writes it, from the result of SetTSMute(0), and only the imTSMute hover, press and leave
        /// handlers read it.
        /// </summary>
        private Boolean isTSMute = false;
        /// <summary>
        /// Mute state behind the imAudio hover, press and leave images. In this class only
        /// imAudio_MouseLeftButtonUp sets it, from the return of Mute(0). LoadImage instead reads
        /// the tuner's isMuteMode, so the two can disagree until the audio button is clicked.
        /// </summary>
        public Boolean isMute = false;

        /// <summary>
        /// Builds the window, fixes its transparency mode, creates the timer and subscribes every
        /// mouse handler. Nothing here reads DeviceNow, so the window can be built before DeviceID
        /// and StunerID are assigned, as long as they are set before any handler runs.
        /// </summary>
        public SControlForm()
        {
            // Must come first because it creates the named elements, such as imAudio and
            // sliTSPosition, that every subscription below dereferences. Moving a subscription
            // above it would throw a NullReferenceException.
            InitializeComponent();

            // WPF only lets AllowsTransparency change before the window is first shown and throws
            // InvalidOperationException afterwards, so it is settled here from the global
            // isTranspatent flag. LoadImage reads the same flag to pick a transparent background,
            // so the two places must keep agreeing.
            if (InitWindow.MainPanel.isTranspatent == true)
            {
                this.AllowsTransparency = true;
            }
            else
            { 
                this.AllowsTransparency = false;
            }

            // The Tick handler treats the values it reads as whole seconds, so this one-second
            // interval makes the displayed time advance about once per tick.
            tmTimeShifting = new DispatcherTimer();
            tmTimeShifting.Interval = new TimeSpan(0, 0, 1);
            // Tick goes to tmTimeShifting_Tick, which polls playback position from the tuner and
            // never starts or stops the timer itself.
            tmTimeShifting.Tick += new EventHandler(tmTimeShifting_Tick);

            // Each image is a button made of four events. Press and hover only change the picture,
            // and release carries the action. Without mouse capture, MouseLeftButtonUp fires on
            // whatever element is under the pointer, so the action runs when the button is
            // released over the image even if the press began elsewhere, and a press dragged off
            // the image triggers nothing.
            imAudio.MouseLeftButtonUp += new MouseButtonEventHandler(imAudio_MouseLeftButtonUp);
            imAudio.MouseEnter += new MouseEventHandler(imAudio_MouseEnter);
            imAudio.MouseLeave += new MouseEventHandler(imAudio_MouseLeave);
            imAudio.MouseLeftButtonDown += new MouseButtonEventHandler(imAudio_MouseLeftButtonDown);

            // The capture button's hover, press and leave handlers read the tuner's isCaptureMode,
            // so they keep the Capture_On picture while capture is active.
            imCapture.MouseLeftButtonUp += new MouseButtonEventHandler(imCapture_MouseLeftButtonUp);
            imCapture.MouseEnter += new MouseEventHandler(imCapture_MouseEnter);
            imCapture.MouseLeave += new MouseEventHandler(imCapture_MouseLeave);
            imCapture.MouseLeftButtonDown += new MouseButtonEventHandler(imCapture_MouseLeftButtonDown);

            imSnapshot.MouseLeftButtonUp += new MouseButtonEventHandler(imSnapshot_MouseLeftButtonUp);
            imSnapshot.MouseEnter += new MouseEventHandler(imSnapshot_MouseEnter);
            imSnapshot.MouseLeave += new MouseEventHandler(imSnapshot_MouseLeave);
            imSnapshot.MouseLeftButtonDown += new MouseButtonEventHandler(imSnapshot_MouseLeftButtonDown);

            // Time-shift button: leave reads isTSMode, while hover and press ignore it and always
            // show the _O and _P pictures.
            imTimeShifting.MouseLeftButtonUp += new MouseButtonEventHandler(imTimeShifting_MouseLeftButtonUp);
            imTimeShifting.MouseEnter += new MouseEventHandler(imTimeShifting_MouseEnter);
            imTimeShifting.MouseLeave += new MouseEventHandler(imTimeShifting_MouseLeave);
            imTimeShifting.MouseLeftButtonDown += new MouseButtonEventHandler(imTimeShifting_MouseLeftButtonDown);

            imSubtitle.MouseLeftButtonUp += new MouseButtonEventHandler(imSubtitle_MouseLeftButtonUp);
            imSubtitle.MouseEnter += new MouseEventHandler(imSubtitle_MouseEnter);
            imSubtitle.MouseLeave += new MouseEventHandler(imSubtitle_MouseLeave);
            imSubtitle.MouseLeftButtonDown += new MouseButtonEventHandler(imSubtitle_MouseLeftButtonDown);

            imTeletext.MouseLeftButtonUp += new MouseButtonEventHandler(imTeletext_MouseLeftButtonUp);
            imTeletext.MouseEnter += new MouseEventHandler(imTeletext_MouseEnter);
            imTeletext.MouseLeave += new MouseEventHandler(imTeletext_MouseLeave);
            imTeletext.MouseLeftButtonDown += new MouseButtonEventHandler(imTeletext_MouseLeftButtonDown);

            imSap.MouseLeftButtonUp += new MouseButtonEventHandler(imSap_MouseLeftButtonUp);
            imSap.MouseEnter += new MouseEventHandler(imSap_MouseEnter);
            imSap.MouseLeave += new MouseEventHandler(imSap_MouseLeave);
            imSap.MouseLeftButtonDown += new MouseButtonEventHandler(imSap_MouseLeftButtonDown);

            imChannelUp.MouseLeftButtonUp += new MouseButtonEventHandler(imChannelUp_MouseLeftButtonUp);
            imChannelUp.MouseEnter += new MouseEventHandler(imChannelUp_MouseEnter);
            imChannelUp.MouseLeave += new MouseEventHandler(imChannelUp_MouseLeave);
            imChannelUp.MouseLeftButtonDown += new MouseButtonEventHandler(imChannelUp_MouseLeftButtonDown);

            imChannelDown.MouseLeftButtonUp += new MouseButtonEventHandler(imChannelDown_MouseLeftButtonUp);
            imChannelDown.MouseEnter += new MouseEventHandler(imChannelDown_MouseEnter);
            imChannelDown.MouseLeave += new MouseEventHandler(imChannelDown_MouseLeave);
            imChannelDown.MouseLeftButtonDown += new MouseButtonEventHandler(imChannelDown_MouseLeftButtonDown);

            imChannelPreview.MouseLeftButtonUp += new MouseButtonEventHandler(imChannelPreview_MouseLeftButtonUp);
            imChannelPreview.MouseEnter += new MouseEventHandler(imChannelPreview_MouseEnter);
            imChannelPreview.MouseLeave += new MouseEventHandler(imChannelPreview_MouseLeave);
            imChannelPreview.MouseLeftButtonDown += new MouseButtonEventHandler(imChannelPreview_MouseLeftButtonDown);

            // The time-shift mute button is drawn from the local isTSMute field, not from any
            // tuner flag.
            imTSMute.MouseLeftButtonUp += new MouseButtonEventHandler(imTSMute_MouseLeftButtonUp);
            imTSMute.MouseEnter += new MouseEventHandler(imTSMute_MouseEnter);
            imTSMute.MouseLeave += new MouseEventHandler(imTSMute_MouseLeave);
            imTSMute.MouseLeftButtonDown += new MouseButtonEventHandler(imTSMute_MouseLeftButtonDown);

            imStop.MouseLeftButtonUp += new MouseButtonEventHandler(imStop_MouseLeftButtonUp);
            imStop.MouseEnter += new MouseEventHandler(imStop_MouseEnter);
            imStop.MouseLeave += new MouseEventHandler(imStop_MouseLeave);
            imStop.MouseLeftButtonDown += new MouseButtonEventHandler(imStop_MouseLeftButtonDown);

            imBackward.MouseLeftButtonUp += new MouseButtonEventHandler(imBackward_MouseLeftButtonUp);
            imBackward.MouseEnter += new MouseEventHandler(imBackward_MouseEnter);
            imBackward.MouseLeave += new MouseEventHandler(imBackward_MouseLeave);
            imBackward.MouseLeftButtonDown += new MouseButtonEventHandler(imBackward_MouseLeftButtonDown);

            imForward.MouseLeftButtonUp += new MouseButtonEventHandler(imForward_MouseLeftButtonUp);
            imForward.MouseEnter += new MouseEventHandler(imForward_MouseEnter);
            imForward.MouseLeave += new MouseEventHandler(imForward_MouseLeave);
            imForward.MouseLeftButtonDown += new MouseButtonEventHandler(imForward_MouseLeftButtonDown);

            // Play/pause also rewrites its tooltip in its hover, press, leave and release handlers
            // according to the tuner's isTSPlay flag.
            imPlayorPause.MouseLeftButtonUp += new MouseButtonEventHandler(imPlayorPause_MouseLeftButtonUp);
            imPlayorPause.MouseEnter += new MouseEventHandler(imPlayorPause_MouseEnter);
            imPlayorPause.MouseLeave += new MouseEventHandler(imPlayorPause_MouseLeave);
            imPlayorPause.MouseLeftButtonDown += new MouseButtonEventHandler(imPlayorPause_MouseLeftButtonDown);

            imVolumeUp.MouseLeftButtonUp += new MouseButtonEventHandler(imVolumeUp_MouseLeftButtonUp);
            imVolumeUp.MouseEnter += new MouseEventHandler(imVolumeUp_MouseEnter);
            imVolumeUp.MouseLeave += new MouseEventHandler(imVolumeUp_MouseLeave);
            imVolumeUp.MouseLeftButtonDown += new MouseButtonEventHandler(imVolumeUp_MouseLeftButtonDown);

            imVolumeDown.MouseLeftButtonUp += new MouseButtonEventHandler(imVolumeDown_MouseLeftButtonUp);
            imVolumeDown.MouseEnter += new MouseEventHandler(imVolumeDown_MouseEnter);
            imVolumeDown.MouseLeave += new MouseEventHandler(imVolumeDown_MouseLeave);
            imVolumeDown.MouseLeftButtonDown += new MouseButtonEventHandler(imVolumeDown_MouseLeftButtonDown);

            imRatio.MouseLeftButtonUp += new MouseButtonEventHandler(imRatio_MouseLeftButtonUp);
            imRatio.MouseEnter += new MouseEventHandler(imRatio_MouseEnter);
            imRatio.MouseLeave += new MouseEventHandler(imRatio_MouseLeave);
            imRatio.MouseLeftButtonDown += new MouseButtonEventHandler(imRatio_MouseLeftButtonDown);

            imEPG.MouseLeftButtonUp += new MouseButtonEventHandler(imEPG_MouseLeftButtonUp);
            imEPG.MouseEnter += new MouseEventHandler(imEPG_MouseEnter);
            imEPG.MouseLeave += new MouseEventHandler(imEPG_MouseLeave);
            imEPG.MouseLeftButtonDown += new MouseButtonEventHandler(imEPG_MouseLeftButtonDown);

            imRecall.MouseLeftButtonUp += new MouseButtonEventHandler(imRecall_MouseLeftButtonUp);
            imRecall.MouseEnter += new MouseEventHandler(imRecall_MouseEnter);
            imRecall.MouseLeave += new MouseEventHandler(imRecall_MouseLeave);
            imRecall.MouseLeftButtonDown += new MouseButtonEventHandler(imRecall_MouseLeftButtonDown);

            // imTT, the teletext colour keys and imTeletext are separate buttons; imTT and
            // imTeletext both end in SetTeletext on the tuner.
            imTT.MouseLeftButtonUp += new MouseButtonEventHandler(imTT_MouseLeftButtonUp);
            imTT.MouseEnter += new MouseEventHandler(imTT_MouseEnter);
            imTT.MouseLeave += new MouseEventHandler(imTT_MouseLeave);
            imTT.MouseLeftButtonDown += new MouseButtonEventHandler(imTT_MouseLeftButtonDown);

            // The four colour keys share one shape: hover _O, press _P, and release restores the
            // plain image and then calls the matching set...Key method.
            imTTRed.MouseLeftButtonUp += new MouseButtonEventHandler(imTTRed_MouseLeftButtonUp);
            imTTRed.MouseEnter += new MouseEventHandler(imTTRed_MouseEnter);
            imTTRed.MouseLeave += new MouseEventHandler(imTTRed_MouseLeave);
            imTTRed.MouseLeftButtonDown += new MouseButtonEventHandler(imTTRed_MouseLeftButtonDown);

            imTTGreen.MouseLeftButtonUp += new MouseButtonEventHandler(imTTGreen_MouseLeftButtonUp);
            imTTGreen.MouseEnter += new MouseEventHandler(imTTGreen_MouseEnter);
            imTTGreen.MouseLeave += new MouseEventHandler(imTTGreen_MouseLeave);
            imTTGreen.MouseLeftButtonDown += new MouseButtonEventHandler(imTTGreen_MouseLeftButtonDown);

            imTTYellow.MouseLeftButtonUp += new MouseButtonEventHandler(imTTYellow_MouseLeftButtonUp);
            imTTYellow.MouseEnter += new MouseEventHandler(imTTYellow_MouseEnter);
            imTTYellow.MouseLeave += new MouseEventHandler(imTTYellow_MouseLeave);
            imTTYellow.MouseLeftButtonDown += new MouseButtonEventHandler(imTTYellow_MouseLeftButtonDown);

            imTTBlue.MouseLeftButtonUp += new MouseButtonEventHandler(imTTBlue_MouseLeftButtonUp);
            imTTBlue.MouseEnter += new MouseEventHandler(imTTBlue_MouseEnter);
            imTTBlue.MouseLeave += new MouseEventHandler(imTTBlue_MouseLeave);
            imTTBlue.MouseLeftButtonDown += new MouseButtonEventHandler(imTTBlue_MouseLeftButtonDown);


            // A ScrollEventHandler is used, and Scroll is raised by user interaction with the bar,
            // not by assigning Value in code. The Value writes in tmTimeShifting_Tick therefore do
            // not loop back into a seek.
            sliTSPosition.Scroll += new System.Windows.Controls.Primitives.ScrollEventHandler(sliTSPosition_Scroll);
            // Activating the window, for example by clicking into it, makes this tuner the focused
            // one for the whole application.
            this.Activated += new EventHandler(ControlForm_Activated);
        }

        /// <summary>
        /// Marks this device and StunerID as focused on MainPanel and sets every other tuner-kind
        /// slot to -1, so only the S slot names a tuner. CheckFocus then reacts to the new focus.
        /// If the tuner view or its satelliteTV is missing, focus is not claimed, and any exception
        /// from the lookup is logged.
        /// </summary>
        private void ControlForm_Activated(object sender, EventArgs e)
        {
            try
            {
                // Both the STVForm entry and its satelliteTV must exist. A window whose tuner has
                // not started yet can therefore be activated without moving focus.
                if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID] != null && InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].satelliteTV != null)
                {
                    // The tick handler later compares FocusDeviceID and FocusStunerID with its own
                    // IDs to decide whether it may write the shared time label, so these two
                    // assignments decide which control bar owns that label.
                    InitWindow.MainPanel.FocusDeviceID = DeviceID;
                    // The other kinds are cleared to -1 so that no earlier T, A, D, F, P, capture
                    // or C focus stays alongside this one.
                    InitWindow.MainPanel.FocusTtunerID = -1;
                    InitWindow.MainPanel.FocusAtunerID = -1;
                    InitWindow.MainPanel.FocusDtunerID = -1;
                    InitWindow.MainPanel.FocusStunerID = StunerID;
                    InitWindow.MainPanel.FocusFtunerID = -1;
                    InitWindow.MainPanel.FocusPtunerID = -1;
                    InitWindow.MainPanel.FocusCaptureID = -1;
                    InitWindow.MainPanel.FocusCtunerID = -1;
                    // Called only after every slot is written, so CheckFocus sees a complete focus
                    // set rather than a half-updated one.
                    InitWindow.MainPanel.CheckFocus();
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so a failed activation leaves the
                // focus slots as they were and the window stays usable.
                InitWindow.MainPanel.WriteErrorMessage("ControlForm active error: " + ex.Message);
            }
        }

        /// <summary>
        /// Hands off to LoadImage, so the icons reflect whatever DeviceID and StunerID hold when
        /// this runs. While either is -1, only the static icons and background are loaded.
        /// </summary>
        private void ControlWindow_Loaded(object sender, RoutedEventArgs e)
        {
            LoadImage();
        }

        /// <summary>
        /// Refreshes every button tooltip by calling GetLanuageString with a key and an English
        /// text; call it again after the language changes. Tooltips set here last only until a
        /// handler rewrites them, which currently only the play/pause handlers do.
        /// </summary>
        public void ResetLanguage()
        {
            //語言變更
            imAudio.ToolTip = TalviVelUtility.Utility.GetLanuageString("Mute", "Mute");//靜音
            // imCapture, imSnapshot and imTimeShifting tooltips stay fixed; their state shows only
            // through the pictures.
            imCapture.ToolTip = TalviVelUtility.Utility.GetLanuageString("Capture", "Capture");//擷取
            imSnapshot.ToolTip = TalviVelUtility.Utility.GetLanuageString("Snapshot", "Snapshot");//快照
            imTimeShifting.ToolTip = TalviVelUtility.Utility.GetLanuageString("TimeShifting", "Time Shifting");//節目時間平移
            imTeletext.ToolTip= TalviVelUtility.Utility.GetLanuageString("Teletext","Teletext");//文字廣播
            imSubtitle.ToolTip= TalviVelUtility.Utility.GetLanuageString("SubTitle","SubTitle");//字幕
            // The SAP tooltip uses the key "SAP" with the same text as its fallback argument.
            imSap.ToolTip = TalviVelUtility.Utility.GetLanuageString("SAP", "SAP");//多國語音
            imChannelUp.ToolTip = TalviVelUtility.Utility.GetLanuageString("ChannelUp", "Channel Up");//向上換台
            imChannelDown.ToolTip = TalviVelUtility.Utility.GetLanuageString("ChannelDown", "Channel Down");//向下換台
            imChannelPreview.ToolTip = TalviVelUtility.Utility.GetLanuageString("ChannelPreview", "Channel Preview");//前一個頻道
            // The time-shift mute button reuses the "Mute" key of imAudio, so both show the same
            // tooltip text.
            imTSMute.ToolTip = TalviVelUtility.Utility.GetLanuageString("Mute", "Mute");//靜音
            imStop.ToolTip = TalviVelUtility.Utility.GetLanuageString("Stop", "Stop");//停止
            imBackward.ToolTip = TalviVelUtility.Utility.GetLanuageString("Backward", "Backward");//倒退
            // Only a starting value: the play/pause hover, press, leave and release handlers
            // replace it with Play or Pause, depending on isTSPlay.
            imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString("Pause", "Pause");//暫停
            imForward.ToolTip = TalviVelUtility.Utility.GetLanuageString("Forward", "Forward");//向前
            imVolumeUp.ToolTip = TalviVelUtility.Utility.GetLanuageString("VolumeUp", "Volume Up");//增加音量
            imVolumeDown.ToolTip = TalviVelUtility.Utility.GetLanuageString("VolumeDown", "Volume Down");//降低音量
            imRatio.ToolTip = TalviVelUtility.Utility.GetLanuageString("DisplayRatio", "Display Ratio");//螢幕比例
            imEPG.ToolTip = TalviVelUtility.Utility.GetLanuageString("EPG", "EPG");//電子節目表
            imRecall.ToolTip = TalviVelUtility.Utility.GetLanuageString("ChannelRecall", "Channel Recall");
            // imTT gets the "TeletextOff" key, so its tooltip describes switching teletext off,
            // while imTeletext uses the plain "Teletext" key.
            imTT.ToolTip = TalviVelUtility.Utility.GetLanuageString("TeletextOff", "Teletext Off");//關閉文字廣播
            // The colour-key tooltips are set even when isOEM is true, although LoadImage then
            // skips their pictures.
            imTTRed.ToolTip = TalviVelUtility.Utility.GetLanuageString("Red", "Red");
            imTTGreen.ToolTip = TalviVelUtility.Utility.GetLanuageString("Green", "Green");
            imTTYellow.ToolTip = TalviVelUtility.Utility.GetLanuageString("Yellow", "Yellow");
            imTTBlue.ToolTip = TalviVelUtility.Utility.GetLanuageString("Blue", "Blue");
        }

        /// <summary>
        /// Sets the window background and the default picture of every button from files under
        /// InitWindow.UIFolder. When both IDs are set, it then picks the teletext, subtitle and
        /// audio icons from the tuner's state. All of this sits in one try block, so the first
        /// exception skips every later assignment and is logged, and buttons after that point keep
        /// their previous Source.
        /// </summary>
        public void LoadImage()
        {
            try
            {
                Uri ImageSource;
                ImageSource sourceBackground;

                // In transparent mode the background is cleared and imBack is left as it is.
                // Otherwise ControlBar.png goes into imBack when the file exists, and
                // MainPanel.BackgroundColor is the window background when it does not.
                if (InitWindow.MainPanel.isTranspatent == true)
                {
                    this.Background = System.Windows.Media.Brushes.Transparent;
                }
                else
                {
                    // ControlBar.png is the only image this method checks with File.Exists before
                    // loading; the button images below are loaded without that check.
                    if (File.Exists(InitWindow.UIFolder + "\\TVR\\ControlBar.png") == true)
                    {
                        //設定背景
                        ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\ControlBar.png", UriKind.Absolute);
                        sourceBackground = new BitmapImage(ImageSource);
                        imBack.Source = sourceBackground;
                    }
                    else
                    {
                        // Used only when ControlBar.png is absent; imBack is then left without a
                        // new Source.
                        this.Background = InitWindow.MainPanel.BackgroundColor;
                    }
                }


                //設定預設圖片
                //工具列
                ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Capture.png", UriKind.Absolute);
                // The default toolbar icons are the plain resting pictures. Capture and time-shift
                // start plain even if their mode is already on, and their leave handlers switch to
                // the _On picture once the pointer has passed over them.
                sourceBackground = new BitmapImage(ImageSource);
                imCapture.Source = sourceBackground;

                ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Snapshot.png", UriKind.Absolute);
                sourceBackground = new BitmapImage(ImageSource);
                // The snapshot icon has no state variant; it only ever cycles between plain, _O
                // and _P.
                imSnapshot.Source = sourceBackground;

                ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting.png", UriKind.Absolute);
                sourceBackground = new BitmapImage(ImageSource);
                imTimeShifting.Source = sourceBackground;


                ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\SAP.png", UriKind.Absolute);
                sourceBackground = new BitmapImage(ImageSource);
                // The SAP picture loaded here is SAP.png, while its hover, press, leave and
                // release handlers load Sap.png, Sap_O.png and Sap_P.png.
                imSap.Source = sourceBackground;

                ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp.png", UriKind.Absolute);
                sourceBackground = new BitmapImage(ImageSource);
                // Channel up and down have no state variant, so these pictures are reset only by
                // their leave handlers.
                imChannelUp.Source = sourceBackground;
                ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown.png", UriKind.Absolute);
                sourceBackground = new BitmapImage(ImageSource);
                imChannelDown.Source = sourceBackground;

                ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview.png", UriKind.Absolute);
                sourceBackground = new BitmapImage(ImageSource);
                imChannelPreview.Source = sourceBackground;
                //播放工具列
                ImageSource = new Uri(InitWindow.UIFolder + "\\Playback\\Volume.png", UriKind.Absolute);
                sourceBackground = new BitmapImage(ImageSource);
                // imTSMute starts on the Volume picture, which matches isTSMute starting as false.
                imTSMute.Source = sourceBackground;

                ImageSource = new Uri(InitWindow.UIFolder + "\\Playback\\Stop.png", UriKind.Absolute);
                sourceBackground = new BitmapImage(ImageSource);
                imStop.Source = sourceBackground;

                ImageSource = new Uri(InitWindow.UIFolder + "\\Playback\\Backward.png", UriKind.Absolute);
                sourceBackground = new BitmapImage(ImageSource);
                imBackward.Source = sourceBackground;

                ImageSource = new Uri(InitWindow.UIFolder + "\\Playback\\Pause.png", UriKind.Absolute);
                sourceBackground = new BitmapImage(ImageSource);
                // imPlayorPause starts on Pause.png, the same picture its leave handler shows
                // while isTSPlay is true.
                imPlayorPause.Source = sourceBackground;

                ImageSource = new Uri(InitWindow.UIFolder + "\\Playback\\Forward.png", UriKind.Absolute);
                sourceBackground = new BitmapImage(ImageSource);
                imForward.Source = sourceBackground;

                ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeUp.png", UriKind.Absolute);
                sourceBackground = new BitmapImage(ImageSource);
                imVolumeUp.Source = sourceBackground;

                ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeDown.png", UriKind.Absolute);
                sourceBackground = new BitmapImage(ImageSource);
                // Volume buttons come from the TVR folder, while stop, backward, forward and
                // play/pause come from Playback.
                imVolumeDown.Source = sourceBackground;

                ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Ratio.png", UriKind.Absolute);
                sourceBackground = new BitmapImage(ImageSource);
                imRatio.Source = sourceBackground;

                ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\EPG.png", UriKind.Absolute);
                sourceBackground = new BitmapImage(ImageSource);
                imEPG.Source = sourceBackground;

                ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Recall.png", UriKind.Absolute);
                sourceBackground = new BitmapImage(ImageSource);
                imRecall.Source = sourceBackground;

                ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Teletext_ON.png", UriKind.Absolute);
                sourceBackground = new BitmapImage(ImageSource);
                // imTT always starts on Teletext_ON, the picture its leave handler restores as
                // well.
                imTT.Source = sourceBackground;

                // With isOEM true, the four colour-key pictures are not loaded here and keep
                // whatever Source they already had. Their mouse handlers stay subscribed, and
                // those handlers load pictures on hover, press, leave and release.
                if (InitWindow.MainPanel.isOEM == false)
                {
                    ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Red.png", UriKind.Absolute);
                    sourceBackground = new BitmapImage(ImageSource);
                    imTTRed.Source = sourceBackground;

                    ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Green.png", UriKind.Absolute);
                    sourceBackground = new BitmapImage(ImageSource);
                    imTTGreen.Source = sourceBackground;

                    ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Yellow.png", UriKind.Absolute);
                    sourceBackground = new BitmapImage(ImageSource);
                    imTTYellow.Source = sourceBackground;

                    ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Blue.png", UriKind.Absolute);
                    sourceBackground = new BitmapImage(ImageSource);
                    imTTBlue.Source = sourceBackground;
                }

                // The state-dependent icons need a tuner, so they are skipped while either ID is
                // -1. imTeletext, imSubtitle and imAudio then keep the Source they already had.
                if (DeviceID != -1 && StunerID != -1)
                {
                    // Needs a current channel above 0 and a non-empty sInfo, after which
                    // ChannelNow indexes sInfo directly. ChannelNow must also be below
                    // sInfo.Length, otherwise the index throws and the catch ends the method
                    // before the audio icon is set.
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].ChannelNow > 0 && InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].sInfo.Length > 0)
                    {
                        // A TeletextPID of 0 selects Teletext_D.png, and any other value selects
                        // Teletext.png. For example, with ChannelNow 3 and sInfo[3].TeletextPID ==
                        // 0, imTeletext shows Teletext_D.png.
                        if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].sInfo[InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].ChannelNow].TeletextPID == 0)
                        {
                            ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Teletext_D.png", UriKind.Absolute);
                            sourceBackground = new BitmapImage(ImageSource);
                            imTeletext.Source = sourceBackground;
                        }
                        else
                        {
                            ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Teletext.png", UriKind.Absolute);
                            sourceBackground = new BitmapImage(ImageSource);
                            imTeletext.Source = sourceBackground;
                        }
                                                

                        // Same rule for subtitles: a SubtitlePID of 0 gives Subtitle_D.png, and
                        // anything else gives Subtitle.png.
                        if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].sInfo[InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].ChannelNow].SubtitlePID == 0)
                        {
                            ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Subtitle_D.png", UriKind.Absolute);
                            sourceBackground = new BitmapImage(ImageSource);
                            imSubtitle.Source = sourceBackground;
                        }
                        else
                        {
                            ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Subtitle.png", UriKind.Absolute);
                            sourceBackground = new BitmapImage(ImageSource);
                            imSubtitle.Source = sourceBackground;
                        }
                    }
                   
                    // The audio icon follows the tuner's isMuteMode here, while imAudio's mouse
                    // handlers follow this window's isMute field.
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].isMuteMode == false)
                    {
                        ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Audio.png", UriKind.Absolute);
                        sourceBackground = new BitmapImage(ImageSource);
                        imAudio.Source = sourceBackground;
                    }
                    else
                    {
                        ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Mute.png", UriKind.Absolute);
                        sourceBackground = new BitmapImage(ImageSource);
                        imAudio.Source = sourceBackground;
                    }
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("DControl image error: " + ex.Message);
            }
        }

        /// <summary>
        /// Pressing keeps Capture_On while the tuner's isCaptureMode is true; only when capture
        /// mode is off does the press show Capture_P.
        /// </summary>
        private void imCapture_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].isCaptureMode == true)
            {
                Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Capture_On.png", UriKind.Absolute);
                ImageSource sourceBackground = new BitmapImage(ImageSource);
                imCapture.Source = sourceBackground;
            }
            else
            {
                Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Capture_P.png", UriKind.Absolute);
                ImageSource sourceBackground = new BitmapImage(ImageSource);
                imCapture.Source = sourceBackground;
            }
        }

        /// <summary>
        /// Restores the resting picture: Capture_On while isCaptureMode is true, and the plain
        /// Capture picture otherwise.
        /// </summary>
        private void imCapture_MouseLeave(object sender, MouseEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].isCaptureMode == true)
            {
                Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Capture_On.png", UriKind.Absolute);
                ImageSource sourceBackground = new BitmapImage(ImageSource);
                imCapture.Source = sourceBackground;
            }
            else
            {
                Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Capture.png", UriKind.Absolute);
                ImageSource sourceBackground = new BitmapImage(ImageSource);
                imCapture.Source = sourceBackground;
            }
        }

        /// <summary>
        /// Hover also keeps Capture_On during capture; Capture_O appears only while capture mode is
        /// off.
        /// </summary>
        private void imCapture_MouseEnter(object sender, MouseEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].isCaptureMode == true)
            {
                Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Capture_On.png", UriKind.Absolute);
                ImageSource sourceBackground = new BitmapImage(ImageSource);
                imCapture.Source = sourceBackground;
            }
            else
            {
                Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Capture_O.png", UriKind.Absolute);
                ImageSource sourceBackground = new BitmapImage(ImageSource);
                imCapture.Source = sourceBackground;
            }
        }

        /// <summary>
        /// Shows Capture_O no matter what, then passes the click to Recording with the tuner's
        /// CaptureTS flag first and 0 second. The two branches differ only in that flag, so the
        /// effect equals Recording(CaptureTS, 0). The picture does not yet show any new capture
        /// mode; the next leave or hover reads isCaptureMode again.
        /// </summary>
        private void imCapture_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Capture_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imCapture.Source = sourceBackground;

            if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].CaptureTS == true)
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].Recording(true, 0);
            }
            else
            { 
               
                InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].Recording(false, 0);
            }
        }

        /// <summary>
        /// Press always shows TimeShifting_P, whatever the time-shift state.
        /// </summary>
        private void imTimeShifting_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting_P.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imTimeShifting.Source = sourceBackground;
        }

        /// <summary>
        /// The resting picture follows isTSMode: TimeShifting_On while time-shift is active, plain
        /// TimeShifting otherwise.
        /// </summary>
        private void imTimeShifting_MouseLeave(object sender, MouseEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].isTSMode == true)
            {
                Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting_On.png", UriKind.Absolute);
                ImageSource sourceBackground = new BitmapImage(ImageSource);
                imTimeShifting.Source = sourceBackground;
            }
            else
            {
                Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting.png", UriKind.Absolute);
                ImageSource sourceBackground = new BitmapImage(ImageSource);
                imTimeShifting.Source = sourceBackground;
            }
        }

        /// <summary>
        /// Hover always shows TimeShifting_O, even while time-shift is active.
        /// </summary>
        private void imTimeShifting_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imTimeShifting.Source = sourceBackground;
        }

        /// <summary>
        /// One button both starts and stops time-shift, depending on isLiveMode. In live mode it
        /// tries TimeShiftingFunction; outside live mode it calls StopTS with the tuner's
        /// isSaveTSFile flag, the same call imStop makes.
        /// </summary>
        private void imTimeShifting_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imTimeShifting.Source = sourceBackground;

            if(InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].isLiveMode == true)
            {
                // SetTSStatus(false) runs only when TimeShiftingFunction returns true, so a start
                // that returns false leaves the status untouched.
                if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].TimeShiftingFunction() == true)
                { 
                    InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].SetTSStatus(false);
                }
            }
            else
            {
                // The stop passes the tuner's own isSaveTSFile value through unchanged; this
                // window holds no copy of it.
                InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].StopTS(InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].isSaveTSFile);
            }
        }

        /// <summary>
        /// Each tick polls the tuner's playback position and length, mirrors them on sliTSPosition,
        /// and builds the "hh:mm:ss / hh:mm:ss" text stored in the tuner's TimeMessage. The shared
        /// StartForm.lbTime label is written only while this tuner has focus. Any exception is
        /// logged, and the next tick tries again.
        /// </summary>
        void tmTimeShifting_Tick(object sender, EventArgs e)
        {
            try
            {
                // Without a satelliteTV nothing is polled, and the bar and text keep their last
                // values.
                if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].satelliteTV != null)
                {
                    int iPosition = 0;
                    int iTotal = 0;
                    // getTSPlaybackInfo fills both ref values. Only a return of 0 counts as
                    // success, and any other code leaves the bar, TimeMessage and label unchanged.
                    int iRTN = InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].satelliteTV.getTSPlaybackInfo(ref iPosition, ref iTotal);

                    if (iRTN == 0)
                    {
                        // Minimum is pinned to 0 and Maximum is set to total minus 1, so valid
                        // positions run from 0 to total-1. For example, a total of 7200 gives a
                        // Maximum of 7199.
                        sliTSPosition.Minimum = 0;
                        sliTSPosition.Maximum = iTotal - 1;

                        // A position in [0, Maximum) is shown as is. A position at or beyond
                        // Maximum is clamped, and the clamped value also feeds the text: position
                        // 7300 with total 7200 becomes 7199 and reads 01:59:59 / 02:00:00. A
                        // negative position matches neither branch, so the bar keeps its old value
                        // while the text uses the raw number.
                        if (iPosition >= sliTSPosition.Minimum && iPosition < sliTSPosition.Maximum)
                        {
                            sliTSPosition.Value = iPosition;
                        }
                        else if (iPosition >= sliTSPosition.Maximum)
                        {
                            iPosition = Convert.ToInt32(sliTSPosition.Maximum);
                            sliTSPosition.Value = sliTSPosition.Maximum;
                        }

                        int iS1 = 0;
                        int iM1 = 0;
                        int iH1 = 0;
                        int iS2 = 0;
                        int iM2 = 0;
                        int iH2 = 0;
                        // Splits whole seconds into hours, minutes and seconds. For 3725: seconds
                        // = 3725 % 60 = 5, minutes = (3725 - 5) / 60 % 60 = 62 % 60 = 2, hours =
                        // 3725 / 3600 = 1, giving 01:02:05. Hours are not wrapped, so 360000
                        // seconds gives 100, and {0:00} prints all three digits.
                        iS1 = iPosition % 60;
                        iM1 = (iPosition - iS1) / 60 % 60;
                        iH1 = iPosition / 3600;
                        // The total uses the same arithmetic on the raw iTotal and is not affected
                        // by the clamping above; 7200 gives 02:00:00.
                        iS2 = iTotal % 60;
                        iM2 = (iTotal - iS2) / 60 % 60;
                        iH2 = iTotal / 3600;

                        // TimeMessage is written to the tuner on every successful tick, whether or
                        // not this tuner is focused.
                        InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].TimeMessage = string.Format("{0:00}:{1:00}:{2:00} / {3:00}:{4:00}:{5:00}", iH1, iM1, iS1, iH2, iM2, iS2);
                        // Only the focused tuner writes the shared lbTime label, and the focus IDs
                        // come from ControlForm_Activated. Several control bars can tick at once
                        // without overwriting one another's time.
                        if (InitWindow.MainPanel.FocusDeviceID == DeviceID && InitWindow.MainPanel.FocusStunerID == StunerID)
                        {
                            InitWindow.StartForm.lbTime.Content = InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].TimeMessage;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("DTV tmTimeShifting_Tick error: " + ex.Message);
            }
        }

        /// <summary>
        /// Seeks to the bar's current Value, converted by Convert.ToInt32. That call rounds halves
        /// to even, so 10.5 seeks to 10 and 11.5 to 12. It is skipped when satelliteTV is null.
        /// </summary>
        private void sliTSPosition_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].satelliteTV != null)
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].satelliteTV.setTSPosition(Convert.ToInt32(sliTSPosition.Value));
            }
        }

        /// <summary>
        /// The snapshot button has no state: press _P, leave plain, hover and release _O.
        /// </summary>
        private void imSnapshot_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        { 
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Snapshot_P.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imSnapshot.Source = sourceBackground;
        }

        private void imSnapshot_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Snapshot.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imSnapshot.Source = sourceBackground;
        }

        private void imSnapshot_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Snapshot_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imSnapshot.Source = sourceBackground;
        }

        /// <summary>
        /// Shows Snapshot_O, then calls the tuner's SnapShot with the arguments 0 and 0.
        /// </summary>
        private void imSnapshot_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Snapshot_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imSnapshot.Source = sourceBackground;

            InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].SnapShot(0,0);
        }


        /// <summary>
        /// The preview button pictures never depend on tuner state.
        /// </summary>
        private void imChannelPreview_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview_P.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imChannelPreview.Source = sourceBackground;
        }

        private void imChannelPreview_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imChannelPreview.Source = sourceBackground;
        }

        private void imChannelPreview_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imChannelPreview.Source = sourceBackground;
        }
          
        /// <summary>
        /// Shows ChannelPreview_O, then calls ChannelPreview directly, without the StunerID,
        /// satelliteTV and sInfo tests that the channel up and down releases make.
        /// </summary>
        private void imChannelPreview_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imChannelPreview.Source = sourceBackground;         
    
            InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].ChannelPreview();
        }


        /// <summary>
        /// Press always shows Subtitle_P, even if LoadImage had set Subtitle_D for a channel with a
        /// SubtitlePID of 0.
        /// </summary>
        private void imSubtitle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Subtitle_P.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imSubtitle.Source = sourceBackground;
        }

        /// <summary>
        /// The resting picture follows isSubtitleMode: Subtitle_ON while on, plain Subtitle
        /// otherwise. Once the pointer has passed over the button, this replaces any Subtitle_D
        /// that LoadImage chose.
        /// </summary>
        private void imSubtitle_MouseLeave(object sender, MouseEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].isSubtitleMode == true)
            {
                Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Subtitle_ON.png", UriKind.Absolute);
                ImageSource sourceBackground = new BitmapImage(ImageSource);
                imSubtitle.Source = sourceBackground;
            }
            else
            {
                Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Subtitle.png", UriKind.Absolute);
                ImageSource sourceBackground = new BitmapImage(ImageSource);
                imSubtitle.Source = sourceBackground;
            }
        }

        /// <summary>
        /// Hover shows Subtitle_O whatever the mode or PID.
        /// </summary>
        private void imSubtitle_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Subtitle_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imSubtitle.Source = sourceBackground;
        }

        /// <summary>
        /// SetSubtitle is called on every release. Subtitle_O stays until the pointer leaves, when
        /// isSubtitleMode is read again to pick the resting picture.
        /// </summary>
        private void imSubtitle_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Subtitle_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imSubtitle.Source = sourceBackground;

            InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].SetSubtitle();
        }

        /// <summary>
        /// Press always shows Teletext_P, even over a Teletext_D chosen by LoadImage.
        /// </summary>
        private void imTeletext_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Teletext_P.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imTeletext.Source = sourceBackground;
        }

        /// <summary>
        /// The resting picture follows isTeletextMode: Teletext_ON while on, plain Teletext
        /// otherwise. Like subtitles, this overrides the PID-based choice from LoadImage.
        /// </summary>
        private void imTeletext_MouseLeave(object sender, MouseEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].isTeletextMode == true)
            {
                Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Teletext_ON.png", UriKind.Absolute);
                ImageSource sourceBackground = new BitmapImage(ImageSource);
                imTeletext.Source = sourceBackground;
            }
            else
            {
                Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Teletext.png", UriKind.Absolute);
                ImageSource sourceBackground = new BitmapImage(ImageSource);
                imTeletext.Source = sourceBackground;
            }
        }

        /// <summary>
        /// Hover shows Teletext_O whatever the mode.
        /// </summary>
        private void imTeletext_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Teletext_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imTeletext.Source = sourceBackground;
        }

        /// <summary>
        /// Calls SetTeletext, the same method imTT's release calls, so both buttons act on the same
        /// tuner state.
        /// </summary>
        private void imTeletext_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Teletext_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imTeletext.Source = sourceBackground;

            InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].SetTeletext();
        }

        /// <summary>
        /// The SAP button has no state picture; it cycles between Sap_P, Sap_O and Sap.
        /// </summary>
        private void imSap_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Sap_P.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imSap.Source = sourceBackground;
        }

        private void imSap_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Sap.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imSap.Source = sourceBackground;
        }

        private void imSap_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Sap_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imSap.Source = sourceBackground;
        }

        /// <summary>
        /// SetSAP runs only once StunerID is set; DeviceID is used as it stands.
        /// </summary>
        private void imSap_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Sap_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imSap.Source = sourceBackground;

            if (StunerID != -1)
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].SetSAP();
            }
        }

        /// <summary>
        /// The channel buttons only change pictures on hover and press; the channel change happens
        /// on release.
        /// </summary>
        private void imChannelUp_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp_P.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imChannelUp.Source = sourceBackground;
        }

        private void imChannelUp_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imChannelUp.Source = sourceBackground;
        }

        private void imChannelUp_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imChannelUp.Source = sourceBackground;
        }

        /// <summary>
        /// Three checks must pass before ChannelUp runs: StunerID is set, satelliteTV exists, and
        /// sInfo has at least one entry. If any fails, only the picture changes.
        /// </summary>
        private void imChannelUp_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imChannelUp.Source = sourceBackground;

            if (StunerID != -1)
            {
                if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].satelliteTV != null)
                {
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].sInfo.Length > 0)
                    {
                        InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].ChannelUp();
                    }
                }
            }
        }

        private void imChannelDown_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown_P.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imChannelDown.Source = sourceBackground;
        }

        private void imChannelDown_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imChannelDown.Source = sourceBackground;
        }

        private void imChannelDown_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imChannelDown.Source = sourceBackground;
        }

        /// <summary>
        /// Same three checks as channel up, then ChannelDown.
        /// </summary>
        private void imChannelDown_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imChannelDown.Source = sourceBackground;

            if (StunerID != -1)
            {
                if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].satelliteTV != null)
                {
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].sInfo.Length > 0)
                    {
                        InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].ChannelDown();
                    }
                }
            }
        }

        /// <summary>
        /// The volume buttons have no state picture of their own.
        /// </summary>
        private void imVolumeUp_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeUp_P.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imVolumeUp.Source = sourceBackground;
        }

        private void imVolumeUp_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeUp.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imVolumeUp.Source = sourceBackground;
        }

        private void imVolumeUp_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeUp_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imVolumeUp.Source = sourceBackground;
        }

        /// <summary>
        /// The volume up and down releases share one VolumeChange call: this button passes true and
        /// imVolumeDown passes false. Both need StunerID set and satelliteTV present.
        /// </summary>
        private void imVolumeUp_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeUp_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imVolumeUp.Source = sourceBackground;

            if (StunerID != -1)
            {
                if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].satelliteTV != null)
                {
                    InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].VolumeChange(true);
                }
            }
        }

        private void imVolumeDown_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeDown_P.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imVolumeDown.Source = sourceBackground;
        }

        private void imVolumeDown_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeDown.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imVolumeDown.Source = sourceBackground;
        }

        private void imVolumeDown_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeDown_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imVolumeDown.Source = sourceBackground;
        }

        /// <summary>
        /// Passes false to VolumeChange, under the same StunerID and satelliteTV checks as volume
        /// up.
        /// </summary>
        private void imVolumeDown_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeDown_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imVolumeDown.Source = sourceBackground;

            if (StunerID != -1)
            {
                if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].satelliteTV != null)
                {
                    InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].VolumeChange(false);
                }
            }
        }

        /// <summary>
        /// The pressed picture follows this window's isMute: Mute_P when muted, Audio_P otherwise.
        /// </summary>
        private void imAudio_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (isMute == true)
            {
                Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Mute_P.png", UriKind.Absolute);
                ImageSource sourceBackground = new BitmapImage(ImageSource);
                imAudio.Source = sourceBackground;
            }
            else
            {
                Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Audio_P.png", UriKind.Absolute);
                ImageSource sourceBackground = new BitmapImage(ImageSource);
                imAudio.Source = sourceBackground;
            }
        }

        /// <summary>
        /// The resting picture follows isMute, not the tuner's isMuteMode that LoadImage used.
        /// </summary>
        private void imAudio_MouseLeave(object sender, MouseEventArgs e)
        {
            if (isMute == true)
            {
                Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Mute.png", UriKind.Absolute);
                ImageSource sourceBackground = new BitmapImage(ImageSource);
                imAudio.Source = sourceBackground;
            }
            else
            {
                Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Audio.png", UriKind.Absolute);
                ImageSource sourceBackground = new BitmapImage(ImageSource);
                imAudio.Source = sourceBackground;
            }
        }

        /// <summary>
        /// Hover picks Mute_O or Audio_O from isMuteMode's local counterpart, isMute.
        /// </summary>
        private void imAudio_MouseEnter(object sender, MouseEventArgs e)
        {
            if (isMute == true)
            {
                Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Mute_O.png", UriKind.Absolute);
                ImageSource sourceBackground = new BitmapImage(ImageSource);
                imAudio.Source = sourceBackground;
            }
            else
            {
                Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Audio_O.png", UriKind.Absolute);
                ImageSource sourceBackground = new BitmapImage(ImageSource);
                imAudio.Source = sourceBackground;
            }
        }

        /// <summary>
        /// Toggles through Mute(0) and takes its return value as the new state: true records muted
        /// and shows Mute_O, false records unmuted and shows Audio_O. With StunerID unset or no
        /// satelliteTV, neither state nor picture changes, and the pressed picture stays until the
        /// pointer leaves.
        /// </summary>
        private void imAudio_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (StunerID != -1)
            {
                if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].satelliteTV != null)
                {
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].Mute(0) == true)
                    {
                        isMute = true;

                        Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Mute_O.png", UriKind.Absolute);
                        ImageSource sourceBackground = new BitmapImage(ImageSource);
                        imAudio.Source = sourceBackground;
                    }
                    else
                    {
                        isMute = false;

                        Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Audio_O.png", UriKind.Absolute);
                        ImageSource sourceBackground = new BitmapImage(ImageSource);
                        imAudio.Source = sourceBackground;
                    }
                }
            }
        }

        /// <summary>
        /// Picture and tooltip show what a click will do. While isTSPlay is true the Pause picture
        /// and tooltip appear, otherwise Play. Leave and hover repeat the same rule, so the tooltip
        /// set by ResetLanguage is replaced on the first pointer event.
        /// </summary>
        private void imPlayorPause_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].isTSPlay == true)
            {
                imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString( "Pause", "Pause");
                Uri ImageSource = new Uri(InitWindow.UIFolder + "\\Playback\\Pause_P.png", UriKind.Absolute);
                ImageSource sourceBackground = new BitmapImage(ImageSource);
                imPlayorPause.Source = sourceBackground;
            }
            else
            {
                imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString( "Play", "Play");
                Uri ImageSource = new Uri(InitWindow.UIFolder + "\\Playback\\Play_P.png", UriKind.Absolute);
                ImageSource sourceBackground = new BitmapImage(ImageSource);
                imPlayorPause.Source = sourceBackground;
            }
        }

        /// <summary>
        /// Resting Pause or Play picture, chosen by isTSPlay.
        /// </summary>
        private void imPlayorPause_MouseLeave(object sender, MouseEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].isTSPlay == true)
            {
                imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString( "Pause", "Pause");
                Uri ImageSource = new Uri(InitWindow.UIFolder + "\\Playback\\Pause.png", UriKind.Absolute);
                ImageSource sourceBackground = new BitmapImage(ImageSource);
                imPlayorPause.Source = sourceBackground;
            }
            else
            {
                imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString( "Play", "Play");
                Uri ImageSource = new Uri(InitWindow.UIFolder + "\\Playback\\Play.png", UriKind.Absolute);
                ImageSource sourceBackground = new BitmapImage(ImageSource);
                imPlayorPause.Source = sourceBackground;
            }
        }

        /// <summary>
        /// Hover Pause_O or Play_O picture, chosen by isTSPlay.
        /// </summary>
        private void imPlayorPause_MouseEnter(object sender, MouseEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].isTSPlay == true)
            {
                imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString( "Pause", "Pause");
                Uri ImageSource = new Uri(InitWindow.UIFolder + "\\Playback\\Pause_O.png", UriKind.Absolute);
                ImageSource sourceBackground = new BitmapImage(ImageSource);
                imPlayorPause.Source = sourceBackground;
            }
            else
            {
                imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString( "Play", "Play");
                Uri ImageSource = new Uri(InitWindow.UIFolder + "\\Playback\\Play_O.png", UriKind.Absolute);
                ImageSource sourceBackground = new BitmapImage(ImageSource);
                imPlayorPause.Source = sourceBackground;
            }
        }

        /// <summary>
        /// Flips playback. When isTSPlay is false it calls PlayTS and sets isTSPlay to true;
        /// otherwise it calls PauseTS and sets it to false. The flag is written right after each
        /// call, so it follows the clicks on this button, and the picture and tooltip then offer
        /// the opposite action.
        /// </summary>
        private void imPlayorPause_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (StunerID != -1)
            {
                if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].isTSPlay == false)
                {
                    
                    InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].PlayTS();
                    InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].isTSPlay = true;
                    imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString( "Pause", "Pause");
                    Uri ImageSource = new Uri(InitWindow.UIFolder + "\\Playback\\Pause_O.png", UriKind.Absolute);
                    ImageSource sourceBackground = new BitmapImage(ImageSource);
                    imPlayorPause.Source = sourceBackground;
                }
                else
                {
                    
                    InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].PauseTS();
                    InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].isTSPlay = false;
                    imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString( "Play", "Play");
                    Uri ImageSource = new Uri(InitWindow.UIFolder + "\\Playback\\Play_O.png", UriKind.Absolute);
                    ImageSource sourceBackground = new BitmapImage(ImageSource);
                    imPlayorPause.Source = sourceBackground;
                }
            }
        }


        /// <summary>
        /// Forward, backward and stop have no state picture; they only cycle between plain, _O and
        /// _P from the Playback folder.
        /// </summary>
        private void imForward_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\Playback\\Forward_P.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imForward.Source = sourceBackground;
        }

        private void imForward_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\Playback\\Forward.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imForward.Source = sourceBackground;
        }

        private void imForward_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\Playback\\Forward_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imForward.Source = sourceBackground;
        }

        /// <summary>
        /// Shows Forward_O, then calls ForwardTS on the tuner with no StunerID or satelliteTV
        /// check.
        /// </summary>
        private void imForward_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\Playback\\Forward_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imForward.Source = sourceBackground;

            InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].ForwardTS();
        }

        private void imBackward_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\Playback\\Backward_P.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imBackward.Source = sourceBackground;
        }

        private void imBackward_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\Playback\\Backward.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imBackward.Source = sourceBackground;
        }

        private void imBackward_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\Playback\\Backward_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imBackward.Source = sourceBackground;
        }

        /// <summary>
        /// Shows Backward_O, then calls BackwardTS on the tuner with no StunerID or satelliteTV
        /// check.
        /// </summary>
        private void imBackward_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\Playback\\Backward_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imBackward.Source = sourceBackground;

            InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].BackwardTS();
        }


        private void imStop_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\Playback\\Stop_P.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imStop.Source = sourceBackground;
        }

        private void imStop_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\Playback\\Stop.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imStop.Source = sourceBackground;
        }

        private void imStop_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\Playback\\Stop_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imStop.Source = sourceBackground;
        }

        /// <summary>
        /// Stops with the tuner's isSaveTSFile flag, the same call the time-shift button makes
        /// outside live mode.
        /// </summary>
        private void imStop_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\Playback\\Stop_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imStop.Source = sourceBackground;

            InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].StopTS(InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].isSaveTSFile);
        }

        /// <summary>
        /// The pressed picture follows isTSMute: Volume_O while it is true, Mute_P while it is
        /// false.
        /// </summary>
        private void imTSMute_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (isTSMute == true)
            {
                Uri ImageSource = new Uri(InitWindow.UIFolder + "\\Playback\\Volume_O.png", UriKind.Absolute);
                ImageSource sourceBackground = new BitmapImage(ImageSource);
                imTSMute.Source = sourceBackground;
            }
            else
            {
                Uri ImageSource = new Uri(InitWindow.UIFolder + "\\Playback\\Mute_P.png", UriKind.Absolute);
                ImageSource sourceBackground = new BitmapImage(ImageSource);
                imTSMute.Source = sourceBackground;
            }
        }

        /// <summary>
        /// The resting picture follows isTSMute: Mute while it is true, Volume otherwise.
        /// </summary>
        private void imTSMute_MouseLeave(object sender, MouseEventArgs e)
        {
            if (isTSMute == true)
            {
                Uri ImageSource = new Uri(InitWindow.UIFolder + "\\Playback\\Mute.png", UriKind.Absolute);
                ImageSource sourceBackground = new BitmapImage(ImageSource);
                imTSMute.Source = sourceBackground;
            }
            else
            {
                Uri ImageSource = new Uri(InitWindow.UIFolder + "\\Playback\\Volume.png", UriKind.Absolute);
                ImageSource sourceBackground = new BitmapImage(ImageSource);
                imTSMute.Source = sourceBackground;
            }
        }

        /// <summary>
        /// The hover picture follows isTSMute: Mute_O while it is true, Volume_O otherwise.
        /// </summary>
        private void imTSMute_MouseEnter(object sender, MouseEventArgs e)
        {
            if (isTSMute == true)
            {
                Uri ImageSource = new Uri(InitWindow.UIFolder + "\\Playback\\Mute_O.png", UriKind.Absolute);
                ImageSource sourceBackground = new BitmapImage(ImageSource);
                imTSMute.Source = sourceBackground;
            }
            else
            {
                Uri ImageSource = new Uri(InitWindow.UIFolder + "\\Playback\\Volume_O.png", UriKind.Absolute);
                ImageSource sourceBackground = new BitmapImage(ImageSource);
                imTSMute.Source = sourceBackground;
            }
        }

        /// <summary>
        /// Stores the result of SetTSMute(0) in isTSMute but leaves the picture alone, so the new
        /// state shows on the next hover, press or leave. It needs StunerID set and satelliteTV
        /// present, otherwise isTSMute keeps its value.
        /// </summary>
        private void imTSMute_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (StunerID != -1)
            {
                if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].satelliteTV != null)
                {
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].SetTSMute(0) == true)
                    {
                        isTSMute = true;
                    }
                    else
                    {
                        isTSMute = false;
                    }
                }
            }
        }


        /// <summary>
        /// The ratio button has no state picture.
        /// </summary>
        private void imRatio_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Ratio_P.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imRatio.Source = sourceBackground;
        }

        private void imRatio_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Ratio.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imRatio.Source = sourceBackground;
        }

        private void imRatio_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Ratio_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imRatio.Source = sourceBackground;
        }

        /// <summary>
        /// Shows Ratio_O, then calls SwitchRatio on the tuner with no arguments, so each click is
        /// one call.
        /// </summary>
        private void imRatio_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Ratio_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imRatio.Source = sourceBackground;

            InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].SwitchRatio();
        }




        /// <summary>
        /// The EPG button only changes pictures until release.
        /// </summary>
        private void imEPG_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\EPG_P.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imEPG.Source = sourceBackground;
        }

        private void imEPG_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\EPG.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imEPG.Source = sourceBackground;
        }

        private void imEPG_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\EPG_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imEPG.Source = sourceBackground;
        }


        /// <summary>
        /// Opens the EPG through StartForm.wpfEPG at System.Windows.Forms.Cursor.Position. That
        /// position is in screen pixels, not WPF device-independent units, so the two differ on a
        /// scaled display.
        /// </summary>
        private void imEPG_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\EPG_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imEPG.Source = sourceBackground;

            InitWindow.StartForm.wpfEPG.ShowEPGForm(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y);
        }

        /// <summary>
        /// The recall button has no state picture.
        /// </summary>
        private void imRecall_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Recall_P.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imRecall.Source = sourceBackground;
        }

        private void imRecall_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Recall.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imRecall.Source = sourceBackground;
        }

        private void imRecall_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Recall_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imRecall.Source = sourceBackground;
        }


        /// <summary>
        /// Builds a WinForms KeyEventArgs for Keys.Back and hands it to the tuner's Key_Up, so a
        /// click takes the same path as a released Backspace key there.
        /// </summary>
        private void imRecall_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Recall_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imRecall.Source = sourceBackground;


            System.Windows.Forms.KeyEventArgs ke = new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Back);
            InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].Key_Up(ke);
        }



        /// <summary>
        /// Press shows teletext_P regardless of teletext mode.
        /// </summary>
        private void imTT_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\teletext_P.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imTT.Source = sourceBackground;
        }

        /// <summary>
        /// Release only calls SetTeletext and leaves the pressed picture in place until the pointer
        /// leaves; it shares SetTeletext with imTeletext.
        /// </summary>
        private void imTT_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].SetTeletext();
        }

        /// <summary>
        /// Leave always restores Teletext_ON, the picture LoadImage sets, whatever the teletext
        /// mode.
        /// </summary>
        private void imTT_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Teletext_ON.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imTT.Source = sourceBackground;
        }

        /// <summary>
        /// Hover shows teletext_O regardless of mode.
        /// </summary>
        private void imTT_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\teletext_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imTT.Source = sourceBackground;
        }

        /// <summary>
        /// Press shows Red_P.
        /// </summary>
        private void imTTRed_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Red_P.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imTTRed.Source = sourceBackground;
        }

        private void imTTRed_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Red.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imTTRed.Source = sourceBackground;
        }

        private void imTTRed_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Red_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imTTRed.Source = sourceBackground;
        }

        /// <summary>
        /// Unlike most buttons, release restores the plain Red picture instead of the hover one,
        /// then calls setRedKey.
        /// </summary>
        private void imTTRed_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Red.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imTTRed.Source = sourceBackground;

            InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].setRedKey();
        }

        private void imTTGreen_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Green_P.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imTTGreen.Source = sourceBackground;
        }

        private void imTTGreen_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Green.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imTTGreen.Source = sourceBackground;
        }

        private void imTTGreen_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Green_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imTTGreen.Source = sourceBackground;
        }

        /// <summary>
        /// Release restores plain Green, then calls setGreenKey.
        /// </summary>
        private void imTTGreen_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Green.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imTTGreen.Source = sourceBackground;

            InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].setGreenKey();
        }


        private void imTTYellow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Yellow_P.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imTTYellow.Source = sourceBackground;
        }

        private void imTTYellow_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Yellow.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imTTYellow.Source = sourceBackground;
        }

        private void imTTYellow_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Yellow_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imTTYellow.Source = sourceBackground;
        }

        /// <summary>
        /// Release restores plain Yellow, then calls setYellowKey.
        /// </summary>
        private void imTTYellow_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Yellow.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imTTYellow.Source = sourceBackground;

            InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].setYellowKey();
        }

        private void imTTBlue_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Blue_P.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imTTBlue.Source = sourceBackground;
        }

        private void imTTBlue_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Blue.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imTTBlue.Source = sourceBackground;
        }

        private void imTTBlue_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Blue_O.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imTTBlue.Source = sourceBackground;
        }

        /// <summary>
        /// Release restores plain Blue, then calls setBlueKey.
        /// </summary>
        private void imTTBlue_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri ImageSource = new Uri(InitWindow.UIFolder + "\\TVR\\Blue.png", UriKind.Absolute);
            ImageSource sourceBackground = new BitmapImage(ImageSource);
            imTTBlue.Source = sourceBackground;

            InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].setBlueKey();
        }
    }
}
