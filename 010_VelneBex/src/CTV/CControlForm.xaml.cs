/*
 * Implements the floating control bar for one C tuner. The tuner is picked by DeviceID and
 * CtunerID, and the bar drives it through
 * InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID]. The constructor subscribes four
 * mouse handlers to each image button, plus the position bar's Scroll event and the window's
 * Activated event. LoadImage runs on Loaded and paints each skin from InitWindow.UIFolder. Hover
 * and press handlers then swap images, often choosing between plain and "_On"/"_ON" variants from
 * mode flags on the tuner form. Release handlers call the matching tuner-form method.
 * tmTimeShifting, which nothing here starts, polls time-shift playback into the position bar and a
 * formatted time string.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using TalviVelUtility;

namespace VelneBex.CTV
{
    /// <summary>
    /// CControlForm.xaml 的互動邏輯
    /// </summary>
    public partial class CControlForm : Window
    {
        /// <summary>
        /// Both IDs default to -1, meaning no tuner is assigned yet. LoadImage and several release
        /// handlers test CtunerID against -1. Most other handlers index DeviceNow and CTVForm
        /// directly, so both IDs need valid indexes before the user can reach the buttons.
        /// </summary>
        public int DeviceID = -1, CtunerID = -1;
        /// <summary>
        /// Public so the owning code can start and stop it. Each tick runs tmTimeShifting_Tick,
        /// which reads the playback position from the tuner's CTV object.
        /// </summary>
        public DispatcherTimer tmTimeShifting;
        /// <summary>
        /// Local copy of the time-shift mute state. Only imTSMute_MouseLeftButtonUp writes it, from
        /// the return value of SetTSMute(0). The imTSMute hover and press handlers read it to
        /// choose between Mute and Volume images.
        /// </summary>
        private bool isTSMute;
        /// <summary>
        /// Local copy of the live audio mute state. imAudio_MouseLeftButtonUp sets it from the
        /// result of Mute(0), and the imAudio hover and press handlers read it. LoadImage does not
        /// use it; it reads the tuner form's isMuteMode instead.
        /// </summary>
        public bool isMute;


        public CControlForm()
        {
            // Must come first: it creates the named image controls and sliTSPosition that every
            // subscription below dereferences.
            InitializeComponent();
            // Follows the main panel's transparency setting. WPF rejects a change to
            // AllowsTransparency once the window has been shown, so it is set here in the
            // constructor. LoadImage pairs this with a transparent Background.
            if (InitWindow.MainPanel.isTranspatent)
                AllowsTransparency = true;
            else
                AllowsTransparency = false;

            // Ticks once per second. The tick handler formats the playback values it reads as
            // seconds, so this interval gives roughly one display update per displayed second.
            tmTimeShifting = new DispatcherTimer();
            tmTimeShifting.Interval = new TimeSpan(0, 0, 1);
            tmTimeShifting.Tick += new EventHandler(tmTimeShifting_Tick);

            // For most buttons the pattern is the same. MouseEnter shows the "_O" image,
            // MouseLeave restores the normal or state image, MouseLeftButtonDown shows the "_P"
            // image, and MouseLeftButtonUp shows "_O" again and performs the action. The
            // exceptions are noted on their handlers.
            imAudio.MouseLeftButtonUp += new MouseButtonEventHandler( imAudio_MouseLeftButtonUp);
            imAudio.MouseEnter += new MouseEventHandler( imAudio_MouseEnter);
            imAudio.MouseLeave += new MouseEventHandler( imAudio_MouseLeave);
            imAudio.MouseLeftButtonDown += new MouseButtonEventHandler( imAudio_MouseLeftButtonDown);

            imCapture.MouseLeftButtonUp += new MouseButtonEventHandler( imCapture_MouseLeftButtonUp);
            imCapture.MouseEnter += new MouseEventHandler(imCapture_MouseEnter);
            imCapture.MouseLeave += new MouseEventHandler(imCapture_MouseLeave);
            imCapture.MouseLeftButtonDown += new MouseButtonEventHandler(imCapture_MouseLeftButtonDown);

            imSnapshot.MouseLeftButtonUp += new MouseButtonEventHandler(imSnapshot_MouseLeftButtonUp);
            imSnapshot.MouseEnter += new MouseEventHandler(imSnapshot_MouseEnter);
            imSnapshot.MouseLeave += new MouseEventHandler(imSnapshot_MouseLeave);
            imSnapshot.MouseLeftButtonDown += new MouseButtonEventHandler(imSnapshot_MouseLeftButtonDown);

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

            // imTSMute and the four playback buttons below it take their images from the Playback
            // skin folder, not TVR.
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

            // imTT and the four colour keys below it forward to teletext methods on the tuner
            // form. The colour keys get images in LoadImage only when isOEM is false.
            imTT.MouseLeftButtonUp += new MouseButtonEventHandler(imTT_MouseLeftButtonUp);
            imTT.MouseEnter += new MouseEventHandler(imTT_MouseEnter);
            imTT.MouseLeave += new MouseEventHandler(imTT_MouseLeave);
            imTT.MouseLeftButtonDown += new MouseButtonEventHandler(imTT_MouseLeftButtonDown);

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

            // ScrollBar.Scroll is raised by user interaction with the bar, not by assignments to
            // Value. The tick handler's position updates therefore do not feed back into a seek.
            sliTSPosition.Scroll += new System.Windows.Controls.Primitives.ScrollEventHandler(sliTSPosition_Scroll);
            // Activation is how this window tells the main panel which tuner has focus. The tick
            // handler relies on that focus to decide whether to show the time on StartForm.
            this.Activated += new EventHandler(ControlForm_Activated);
        }

        /// <summary>
        /// Runs when the window becomes active. If the tuner form and its CTV object both exist, it
        /// makes this device and C tuner the only focused tuner. The try/catch logs any failure,
        /// such as an index error while the IDs are still -1, instead of letting it escape from the
        /// event.
        /// </summary>
        private void ControlForm_Activated(object sender, EventArgs e)
        {
            try
            {
                if (InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID] != null && InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].CTV != null)
                {
                    // Every other tuner-type focus ID is cleared to -1 so that only the C-tuner
                    // focus is set. CheckFocus is called last so it sees the complete set of
                    // values.
                    InitWindow.MainPanel.FocusDeviceID = DeviceID;
                    InitWindow.MainPanel.FocusTtunerID = -1;
                    InitWindow.MainPanel.FocusAtunerID = -1;
                    InitWindow.MainPanel.FocusDtunerID = -1;
                    InitWindow.MainPanel.FocusFtunerID = -1;
                    InitWindow.MainPanel.FocusPtunerID = -1;
                    InitWindow.MainPanel.FocusCaptureID = -1;
                    InitWindow.MainPanel.FocusCtunerID = CtunerID;
                    InitWindow.MainPanel.CheckFocus();
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("ControlForm active error: " + ex.Message);
            }
        }

        /// <summary>
        /// LoadImage runs on Loaded, not in the constructor. DeviceID and CtunerID are public
        /// fields defaulting to -1, so this lets code assign them after construction and still have
        /// the tuner-specific checks in LoadImage use them.
        /// </summary>
        private void ControlWindow_Loaded(object sender, RoutedEventArgs e)
        {
            LoadImage();
        }

        /// <summary>
        /// Sets each button's tooltip from Utility.GetLanuageString, passing a language key and
        /// English text. Call it again after a language change to refresh all tooltips. imAudio and
        /// imTSMute share the "Mute" key. imPlayorPause starts at "Pause", but its hover handlers
        /// later replace the tooltip with Play or Pause according to isTSPlay.
        /// </summary>
        public void ResetLanguage()
        {
            this.imAudio.ToolTip = Utility.GetLanuageString("Mute", "Mute");
            this.imCapture.ToolTip = Utility.GetLanuageString("Capture", "Capture");
            this.imSnapshot.ToolTip = Utility.GetLanuageString("Snapshot", "Snapshot");
            this.imTimeShifting.ToolTip = Utility.GetLanuageString("TimeShifting", "Time Shifting");
            this.imTeletext.ToolTip = Utility.GetLanuageString("Teletext", "Teletext");
            this.imSubtitle.ToolTip = Utility.GetLanuageString("SubTitle", "SubTitle");
            this.imSap.ToolTip = Utility.GetLanuageString("SAP", "SAP");
            this.imChannelUp.ToolTip = Utility.GetLanuageString("ChannelUp", "Channel Up");
            this.imChannelDown.ToolTip = Utility.GetLanuageString("ChannelDown", "Channel Down");
            this.imChannelPreview.ToolTip = Utility.GetLanuageString("ChannelPreview", "Channel Preview");
            this.imTSMute.ToolTip = Utility.GetLanuageString("Mute", "Mute");
            this.imStop.ToolTip = Utility.GetLanuageString("Stop", "Stop");
            this.imBackward.ToolTip = Utility.GetLanuageString("Backward", "Backward");
            this.imPlayorPause.ToolTip = Utility.GetLanuageString("Pause", "Pause");
            this.imForward.ToolTip = Utility.GetLanuageString("Forward", "Forward");
            this.imVolumeUp.ToolTip = Utility.GetLanuageString("VolumeUp", "Volume Up");
            this.imVolumeDown.ToolTip = Utility.GetLanuageString("VolumeDown", "Volume Down");
            this.imRatio.ToolTip = Utility.GetLanuageString("DisplayRatio", "Display Ratio");
            this.imEPG.ToolTip = Utility.GetLanuageString("EPG", "EPG");
            this.imRecall.ToolTip = Utility.GetLanuageString("ChannelRecall", "Channel Recall");
            this.imTT.ToolTip = Utility.GetLanuageString("TeletextOff", "Teletext Off");
            this.imTTRed.ToolTip = Utility.GetLanuageString("Red", "Red");
            this.imTTGreen.ToolTip = Utility.GetLanuageString("Green", "Green");
            this.imTTYellow.ToolTip = Utility.GetLanuageString("Yellow", "Yellow");
            this.imTTBlue.ToolTip = Utility.GetLanuageString("Blue", "Blue");
        }

        /// <summary>
        /// Paints the initial skin in three stages. First it picks a background. Then it loads the
        /// normal image of each fixed button. Last, if both IDs are set, it picks the teletext,
        /// subtitle and audio images from the current channel and mute state. An exception at any
        /// point is logged, and every later assignment in the block is skipped.
        /// </summary>
        public void LoadImage()
        {
            try
            {
                Uri uri;
                ImageSource imgsrc;

                // In transparent mode only the brush is cleared; imBack gets no image.
                if (InitWindow.MainPanel.isTranspatent)
                    Background = Brushes.Transparent;

                else
                {
                    // ControlBar.png is optional. When the file is absent, the window falls back
                    // to the main panel's BackgroundColor brush. No other image in this method is
                    // checked with File.Exists first.
                    if (File.Exists(InitWindow.UIFolder + "\\TVR\\ControlBar.png"))
                    {
                         uri = new Uri(InitWindow.UIFolder + "\\TVR\\ControlBar.png", UriKind.Absolute);
                         imgsrc = new BitmapImage(uri);
                         imBack.Source = imgsrc;
                    }
                    else
                        Background = InitWindow.MainPanel.BackgroundColor;
                }

                // Each image is built from an absolute file URI made by appending a relative skin
                // path to InitWindow.UIFolder.
                uri = new Uri(InitWindow.UIFolder + "\\TVR\\Capture.png", UriKind.Absolute);
                imgsrc = new BitmapImage(uri);
                imCapture.Source = imgsrc;

                uri = new Uri(InitWindow.UIFolder + "\\TVR\\Snapshot.png", UriKind.Absolute);
                imgsrc = new BitmapImage(uri);
                imSnapshot.Source = imgsrc;

                uri = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting.png", UriKind.Absolute);
                imgsrc = new BitmapImage(uri);
                imTimeShifting.Source = imgsrc;

                uri = new Uri(InitWindow.UIFolder + "\\TVR\\SAP.png", UriKind.Absolute);
                imgsrc = new BitmapImage(uri);
                imSap.Source = imgsrc;

                uri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp.png", UriKind.Absolute);
                imgsrc = new BitmapImage(uri);
                imChannelUp.Source = imgsrc;

                uri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown.png", UriKind.Absolute);
                imgsrc = new BitmapImage(uri);
                imChannelDown.Source = imgsrc;

                uri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview.png", UriKind.Absolute);
                imgsrc = new BitmapImage(uri);
                imChannelPreview.Source = imgsrc;

                // imTSMute starts on Volume.png, which matches isTSMute's initial false. Its
                // MouseLeave shows the same image while not muted.
                uri = new Uri(InitWindow.UIFolder + "\\Playback\\Volume.png", UriKind.Absolute);
                imgsrc = new BitmapImage(uri);
                imTSMute.Source = imgsrc;

                uri = new Uri(InitWindow.UIFolder + "\\Playback\\Stop.png", UriKind.Absolute);
                imgsrc = new BitmapImage(uri);
                imStop.Source = imgsrc;

                uri = new Uri(InitWindow.UIFolder + "\\Playback\\Backward.png", UriKind.Absolute);
                imgsrc = new BitmapImage(uri);
                imBackward.Source = imgsrc;

                // imPlayorPause starts on the Pause image, in line with the "Pause" tooltip that
                // ResetLanguage assigns.
                uri = new Uri(InitWindow.UIFolder + "\\Playback\\Pause.png", UriKind.Absolute);
                imgsrc = new BitmapImage(uri);
                imPlayorPause.Source = imgsrc;

                uri = new Uri(InitWindow.UIFolder + "\\Playback\\Forward.png", UriKind.Absolute);
                imgsrc = new BitmapImage(uri);
                imForward.Source = imgsrc;

                uri = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeUp.png", UriKind.Absolute);
                imgsrc = new BitmapImage(uri);
                imVolumeUp.Source = imgsrc;

                uri = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeDown.png", UriKind.Absolute);
                imgsrc = new BitmapImage(uri);
                imVolumeDown.Source = imgsrc;

                uri = new Uri(InitWindow.UIFolder + "\\TVR\\Ratio.png", UriKind.Absolute);
                imgsrc = new BitmapImage(uri);
                imRatio.Source = imgsrc;

                uri = new Uri(InitWindow.UIFolder + "\\TVR\\EPG.png", UriKind.Absolute);
                imgsrc = new BitmapImage(uri);
                imEPG.Source = imgsrc;

                uri = new Uri(InitWindow.UIFolder + "\\TVR\\Recall.png", UriKind.Absolute);
                imgsrc = new BitmapImage(uri);
                imRecall.Source = imgsrc;

                // imTT starts with Teletext_ON, the same image its MouseLeave restores.
                uri = new Uri(InitWindow.UIFolder + "\\TVR\\Teletext_ON.png", UriKind.Absolute);
                imgsrc = new BitmapImage(uri);
                imTT.Source = imgsrc;
                
                // The four teletext colour keys are given images only when isOEM is false. With
                // isOEM true, this method leaves their Source unchanged.
                if (!InitWindow.MainPanel.isOEM)
                {
                    uri = new Uri(InitWindow.UIFolder + "\\TVR\\Red.png", UriKind.Absolute);
                    imgsrc = new BitmapImage(uri);
                    imTTRed.Source = imgsrc;

                    uri = new Uri(InitWindow.UIFolder + "\\TVR\\Green.png", UriKind.Absolute);
                    imgsrc = new BitmapImage(uri);
                    imTTGreen.Source = imgsrc;

                    uri = new Uri(InitWindow.UIFolder + "\\TVR\\Yellow.png", UriKind.Absolute);
                    imgsrc = new BitmapImage(uri);
                    imTTYellow.Source = imgsrc;

                    uri = new Uri(InitWindow.UIFolder + "\\TVR\\Blue.png", UriKind.Absolute);
                    imgsrc = new BitmapImage(uri);
                    imTTBlue.Source = imgsrc;
                }

                // The tuner-specific images need both IDs. If either is -1, imTeletext, imSubtitle
                // and imAudio keep whatever Source they already have.
                if (DeviceID != -1 && CtunerID != -1)
                {
                    // ChannelNow is used directly as an index into cInfo, so the block runs only
                    // when ChannelNow is above 0 and the channel table is not empty. For example,
                    // with ChannelNow 3, cInfo[3] decides both images below.
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].ChannelNow > 0 && InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].cInfo.Length > 0)
                    {
                        // A TeletextPID of 0 selects Teletext_D.png and any other value selects
                        // Teletext.png. The teletext hover handlers do not check the PID, so they
                        // replace either image.
                        if (InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].cInfo[InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].ChannelNow].TeletextPID == 0)
                        {
                            uri = new Uri(InitWindow.UIFolder + "\\TVR\\Teletext_D.png", UriKind.Absolute);
                            imgsrc = new BitmapImage(uri);
                            imTeletext.Source = imgsrc;
                        }
                        else
                        {
                            uri = new Uri(InitWindow.UIFolder + "\\TVR\\Teletext.png", UriKind.Absolute);
                            imgsrc = new BitmapImage(uri);
                            imTeletext.Source = imgsrc;
                        }

                        // The subtitle image follows the same rule from SubtitlePID: 0 gives
                        // Subtitle_D.png and anything else gives Subtitle.png.
                        if (InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].cInfo[InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].ChannelNow].SubtitlePID == 0)
                        {
                            uri = new Uri(InitWindow.UIFolder + "\\TVR\\Subtitle_D.png", UriKind.Absolute);
                            imgsrc = new BitmapImage(uri);
                            imSubtitle.Source = imgsrc;
                        }
                        else
                        {
                            uri = new Uri(InitWindow.UIFolder + "\\TVR\\Subtitle.png", UriKind.Absolute);
                            imgsrc = new BitmapImage(uri);
                            imSubtitle.Source = imgsrc;
                        }
                       
                    }

                    // The audio image comes from the tuner form's isMuteMode: Mute.png when it is
                    // true, Audio.png otherwise. This window's isMute field is neither read nor
                    // updated here.
                    if (!InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].isMuteMode)
                    {
                        uri = new Uri(InitWindow.UIFolder + "\\TVR\\Audio.png", UriKind.Absolute);
                        imgsrc = new BitmapImage(uri);
                        imAudio.Source = imgsrc;
                    }
                    else
                    {
                        uri = new Uri(InitWindow.UIFolder + "\\TVR\\Mute.png", UriKind.Absolute);
                        imgsrc = new BitmapImage(uri);
                        imAudio.Source = imgsrc;
                    }
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("DControl image error: " + ex.Message);
            }
        }

        /// <summary>
        /// While isCaptureMode is true, press, enter and leave all show Capture_On. Hover and press
        /// feedback therefore appears only when not capturing.
        /// </summary>
        private void imCapture_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].isCaptureMode)
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Capture_On.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);
                imCapture.Source = imgsrc;
            }
            else
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Capture_P.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);
                imCapture.Source = imgsrc;
            }
        }

        /// <summary>
        /// On leave, the plain image returns only when capture mode is off.
        /// </summary>
        private void imCapture_MouseLeave(object sender, MouseEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].isCaptureMode)
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Capture_On.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);
                imCapture.Source = imgsrc;
            }
            else
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Capture.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);
                imCapture.Source = imgsrc;
            }
        }

        /// <summary>
        /// On enter, the "_O" image shows only when capture mode is off.
        /// </summary>
        private void imCapture_MouseEnter(object sender, MouseEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].isCaptureMode)
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Capture_On.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);
                imCapture.Source = imgsrc;
            }
            else
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Capture_O.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);
                imCapture.Source = imgsrc;
            }
        }

        /// <summary>
        /// Shows Capture_O whatever the capture mode, then calls Recording with CaptureTS's current
        /// value as the first argument and 0 as the second. Both branches differ only in that first
        /// argument.
        /// </summary>
        private void imCapture_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Capture_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imCapture.Source = imgsrc;

            if (InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].CaptureTS)
                InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].Recording(true,0);
            else
                InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].Recording(false,0);
        }

        /// <summary>
        /// Unlike the capture button, the press image here does not depend on the time-shift mode.
        /// </summary>
        private void imTimeShifting_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting_P.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imTimeShifting.Source = imgsrc;
        }

        /// <summary>
        /// Restores TimeShifting_On while isTSMode is true and the plain image otherwise.
        /// MouseEnter and MouseLeftButtonDown ignore the mode.
        /// </summary>
        private void imTimeShifting_MouseLeave(object sender, MouseEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].isTSMode)
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting_On.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);
                imTimeShifting.Source = imgsrc;
            }
            else
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);
                imTimeShifting.Source = imgsrc;
            }
        }

        private void imTimeShifting_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imTimeShifting.Source = imgsrc;
        }

        /// <summary>
        /// The same button both starts and stops time shifting. In live mode it calls
        /// TimeShiftingFunction, and only if that returns true does it call SetTSStatus(false).
        /// Outside live mode it calls StopTS, passing the tuner form's isSaveTSFile flag, just as
        /// imStop does.
        /// </summary>
        private void imTimeShifting_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imTimeShifting.Source = imgsrc;

            if (InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].isLiveMode)
            {
                if (InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].TimeShiftingFunction())
                {
                    InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].SetTSStatus(false);
                }
            }
            else
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].StopTS(InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].isSaveTSFile);
            }
        }

        /// <summary>
        /// Each tick asks CTV for the playback position nValue and the total nMax. A nonzero return
        /// code leaves the bar and text unchanged. Example: nValue 3725 and nMax 7200 give a range
        /// of 0 to 7199, a bar value of 3725 and the text "01:02:05 / 02:00:00". Any exception,
        /// including an index error from unset IDs, is logged.
        /// </summary>
        void tmTimeShifting_Tick(object sender, EventArgs e)
        {
            try
            {
                if (InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].CTV != null)
                {
                    int nValue = 0, nMax = 0;
                    int nRet = InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].CTV.getTSPlaybackInfo(ref nValue, ref nMax);
                    if (nRet == 0)
                    {
                        sliTSPosition.Minimum = 0;
                        // The bar's range ends at nMax - 1, while the time text below uses nMax
                        // itself as the total.
                        sliTSPosition.Maximum = nMax - 1;
                        // Only a position inside [Minimum, Maximum) is copied to the bar as is. A
                        // negative nValue is not applied to the bar, but it is still formatted
                        // into the text.
                        if (nValue >= sliTSPosition.Minimum && nValue < sliTSPosition.Maximum)
                        {
                            sliTSPosition.Value = nValue;
                        }
                        // A position at or past the end is clamped, and nValue is overwritten too
                        // so the text shows the clamped value. Example: nMax 100 and nValue 120
                        // give Maximum 99, and the text reads "00:01:39 / 00:01:40".
                        if (nValue >= sliTSPosition.Maximum)
                        {
                            nValue = System.Convert.ToInt32(sliTSPosition.Maximum);
                            sliTSPosition.Value = sliTSPosition.Maximum;
                        }

                        int second = 0, min = 0, hour = 0;
                        int second2 = 0, min2 = 0, hour2 = 0;
                        // Splits the seconds into h:m:s. For 3725: second = 3725 % 60 = 5, min =
                        // 3720 / 60 % 60 = 62 % 60 = 2, hour = 3725 / 3600 = 1. Hours are not
                        // wrapped, so values of 100 hours and more print with three digits.
                        second = nValue % 60;
                        min = (nValue - second) / 60 % 60;
                        hour = nValue / 3600;

                        second2 = nMax % 60;
                        min2 = (nMax - second2) / 60 % 60;
                        hour2 = nMax / 3600;
                        // The formatted text is stored on the tuner form on every successful tick.
                        // It is copied to StartForm's time label only while this device and C
                        // tuner are the focused pair, as set by ControlForm_Activated.
                        InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].TimeMessage = String.Format("{0:00}:{1:00}:{2:00} / {3:00}:{4:00}:{5:00}", hour, min, second, hour2, min2, second2);
                        if (InitWindow.MainPanel.FocusDeviceID == DeviceID && InitWindow.MainPanel.FocusCtunerID == CtunerID)
                        {
                            InitWindow.StartForm.lbTime.Content = InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].TimeMessage;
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
        /// Seeks time-shift playback to the bar's value when the user scrolls. Convert.ToInt32
        /// rounds a double to the nearest integer and sends halves to the even neighbour, so 12.5
        /// seeks to 12 and 13.5 to 14. The CTV object is checked for null, but the IDs are not.
        /// </summary>
        private void sliTSPosition_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].CTV != null)
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].CTV.setTSPosition(System.Convert.ToInt32(sliTSPosition.Value));
            }
        }

        /// <summary>
        /// The snapshot button has no state image: press, enter and leave each show one fixed
        /// image.
        /// </summary>
        private void imSnapshot_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Snapshot_P.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imSnapshot.Source = imgsrc;
        }

        private void imSnapshot_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Snapshot.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imSnapshot.Source = imgsrc;
        }

        private void imSnapshot_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Snapshot_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imSnapshot.Source = imgsrc;
        }

        /// <summary>
        /// Release shows "_O" because the pointer is still over the button, then calls SnapShot(0,
        /// 0) on the tuner form with no ID checks.
        /// </summary>
        private void imSnapshot_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Snapshot_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imSnapshot.Source = imgsrc;
            InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].SnapShot(0, 0);
        }

        /// <summary>
        /// The channel preview button has no state image: press, enter and leave each show one
        /// fixed image.
        /// </summary>
        private void imChannelPreview_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview_P.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imChannelPreview.Source = imgsrc;
        }

        private void imChannelPreview_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imChannelPreview.Source = imgsrc;
        }

        private void imChannelPreview_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imChannelPreview.Source = imgsrc;
        }

        /// <summary>
        /// Release restores the hover image, then opens the tuner form's channel preview with no ID
        /// checks.
        /// </summary>
        private void imChannelPreview_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imChannelPreview.Source = imgsrc;
            InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].ChannelPreview();
        }

        /// <summary>
        /// The press image does not depend on isSubtitleMode.
        /// </summary>
        private void imSubtitle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Subtitle_P.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imSubtitle.Source = imgsrc;
        }

        /// <summary>
        /// Restores Subtitle_ON while isSubtitleMode is true and Subtitle.png otherwise. The
        /// Subtitle_D image that LoadImage may have set is not kept after a hover.
        /// </summary>
        private void imSubtitle_MouseLeave(object sender, MouseEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].isSubtitleMode)
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Subtitle_ON.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);
                imSubtitle.Source = imgsrc;
            }
            else
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Subtitle.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);
                imSubtitle.Source = imgsrc;
            }
        }

        private void imSubtitle_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Subtitle_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imSubtitle.Source = imgsrc;
        }

        /// <summary>
        /// Restores the hover image, then calls SetSubtitle on the tuner form. The resulting mode
        /// shows on the next MouseLeave, which reads isSubtitleMode.
        /// </summary>
        private void imSubtitle_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Subtitle_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imSubtitle.Source = imgsrc;
            InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].SetSubtitle();
        }

        private void imTeletext_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Teletext_P.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imTeletext.Source = imgsrc;
        }

        /// <summary>
        /// Restores Teletext_ON while isTeletextMode is true and Teletext.png otherwise. The
        /// PID-based Teletext_D image from LoadImage is not kept after a hover.
        /// </summary>
        private void imTeletext_MouseLeave(object sender, MouseEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].isTeletextMode)
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Teletext_ON.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);
                imTeletext.Source = imgsrc;
            }
            else
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Teletext.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);
                imTeletext.Source = imgsrc;
            }
        }

        private void imTeletext_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Teletext_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imTeletext.Source = imgsrc;
        }

        /// <summary>
        /// Calls the same SetTeletext as imTT. The new mode shows on the next MouseLeave.
        /// </summary>
        private void imTeletext_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Teletext_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imTeletext.Source = imgsrc;

            InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].SetTeletext();
        }

        private void imSap_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Sap_P.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imSap.Source = imgsrc;
        }

        private void imSap_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Sap.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imSap.Source = imgsrc;
        }

        private void imSap_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Sap_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imSap.Source = imgsrc;
        }

        /// <summary>
        /// SetSAP is called only when CtunerID is set. DeviceID is used as the index without a
        /// check.
        /// </summary>
        private void imSap_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Sap_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imSap.Source = imgsrc;
            if (CtunerID != -1)
                InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].SetSAP();
        }

        private void imChannelUp_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp_P.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imChannelUp.Source = imgsrc;
        }

        private void imChannelUp_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imChannelUp.Source = imgsrc;
        }

        private void imChannelUp_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imChannelUp.Source = imgsrc;
        }

        /// <summary>
        /// &amp;&amp; short-circuits from left to right. The CTV and cInfo lookups run only once
        /// CtunerID is known not to be -1. With an empty channel table the click does nothing.
        /// </summary>
        private void imChannelUp_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imChannelUp.Source = imgsrc;
            if (CtunerID != -1 && InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].CTV != null && 
                InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].cInfo.Length > 0)
                InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].ChannelUp();
        }

        private void imChannelDown_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown_P.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imChannelDown.Source = imgsrc;
        }

        private void imChannelDown_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imChannelDown.Source = imgsrc;
        }

        private void imChannelDown_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imChannelDown.Source = imgsrc;
        }

        /// <summary>
        /// Uses the same guard as the channel-up button: an assigned tuner ID, a live CTV object
        /// and at least one channel entry.
        /// </summary>
        private void imChannelDown_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imChannelDown.Source = imgsrc;
            if (CtunerID != -1 && InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].CTV != null &&
                InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].cInfo.Length > 0)
                InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].ChannelDown();
        }

        private void imVolumeUp_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeUp_P.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imVolumeUp.Source = imgsrc;
        }

        private void imVolumeUp_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeUp.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imVolumeUp.Source = imgsrc;
        }

        private void imVolumeUp_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeUp_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imVolumeUp.Source = imgsrc;
        }

        /// <summary>
        /// VolumeChange(true) raises the volume and the volume-down button passes false. Both
        /// require CtunerID set and a non-null CTV.
        /// </summary>
        private void imVolumeUp_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeUp_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imVolumeUp.Source = imgsrc;
            if (CtunerID != -1 && InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].CTV != null)
                InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].VolumeChange(true);
        }

        private void imVolumeDown_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeDown_P.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imVolumeDown.Source = imgsrc;
        }

        private void imVolumeDown_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeDown.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imVolumeDown.Source = imgsrc;
        }

        private void imVolumeDown_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeDown_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imVolumeDown.Source = imgsrc;
        }

        private void imVolumeDown_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeDown_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imVolumeDown.Source = imgsrc;
            if (CtunerID != -1 && InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].CTV != null)
                InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].VolumeChange(false);
        }

        /// <summary>
        /// Press, enter and leave choose between the Mute and Audio image sets from this window's
        /// isMute. That flag changes only on a successful click.
        /// </summary>
        private void imAudio_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (isMute)
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Mute_P.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);
                imAudio.Source = imgsrc;
            }
            else
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Audio_P.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);
                imAudio.Source = imgsrc;
            }
        }

        private void imAudio_MouseLeave(object sender, MouseEventArgs e)
        {
            if (isMute)
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Mute.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);
                imAudio.Source = imgsrc;
            }
            else
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Audio.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);
                imAudio.Source = imgsrc;
            }
        }

        private void imAudio_MouseEnter(object sender, MouseEventArgs e)
        {
            if (isMute)
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Mute_O.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);
                imAudio.Source = imgsrc;
            }
            else
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Audio_O.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);
                imAudio.Source = imgsrc;
            }
        }

        /// <summary>
        /// Mute(0)'s boolean result becomes the new isMute. The image switches to Mute_O when it
        /// returns true and Audio_O when it returns false. If the guard fails, neither isMute nor
        /// the image changes, so the press image stays until MouseLeave.
        /// </summary>
        private void imAudio_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (CtunerID != -1 && InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].CTV != null)
            {
                if (InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].Mute(0))
                {
                    isMute = true;
                    Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Mute_O.png", UriKind.Absolute);
                    ImageSource imgsrc = new BitmapImage(uri);
                    imAudio.Source = imgsrc;
                }
                else
                {
                    isMute = false;
                    Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Audio_O.png", UriKind.Absolute);
                    ImageSource imgsrc = new BitmapImage(uri);
                    imAudio.Source = imgsrc;
                }
            }
        }

        /// <summary>
        /// Image and tooltip both follow the tuner form's isTSPlay. While playing, the Pause
        /// variant and tooltip are shown; otherwise the Play ones. The leave and enter handlers
        /// repeat this with the plain and "_O" images.
        /// </summary>
        private void imPlayorPause_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].isTSPlay)
            {
                imPlayorPause.ToolTip = Utility.GetLanuageString("Pause", "Pause");
                Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Pause_P.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);
                imPlayorPause.Source = imgsrc;
            }
            else
            {
                imPlayorPause.ToolTip = Utility.GetLanuageString("Play", "Play");
                Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Play_P.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);
                imPlayorPause.Source = imgsrc;
            }
        }

        private void imPlayorPause_MouseLeave(object sender, MouseEventArgs e)
        {

            if (InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].isTSPlay)
            {
                imPlayorPause.ToolTip = Utility.GetLanuageString("Pause", "Pause");
                Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Pause.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);
                imPlayorPause.Source = imgsrc;
            }
            else
            {
                imPlayorPause.ToolTip = Utility.GetLanuageString("Play", "Play");
                Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Play.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);
                imPlayorPause.Source = imgsrc;
            }
        }

        private void imPlayorPause_MouseEnter(object sender, MouseEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].isTSPlay)
            {
                imPlayorPause.ToolTip = Utility.GetLanuageString("Pause", "Pause");
                Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Pause_O.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);
                imPlayorPause.Source = imgsrc;
            }
            else
            {
                imPlayorPause.ToolTip = Utility.GetLanuageString("Play", "Play");
                Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Play_O.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);
                imPlayorPause.Source = imgsrc;
            }
        }

        /// <summary>
        /// Toggles time-shift playback. When isTSPlay is false it calls PlayTS and sets isTSPlay to
        /// true; otherwise it calls PauseTS and sets it to false. The flag is set after the call
        /// and does not depend on any result. The image and tooltip then switch to the action now
        /// on offer.
        /// </summary>
        private void imPlayorPause_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (CtunerID != -1)
            {
                if (!InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].isTSPlay)
                {
                    InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].PlayTS();
                    InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].isTSPlay = true;

                    imPlayorPause.ToolTip = Utility.GetLanuageString("Pause", "Pause");
                    Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Pause_O.png", UriKind.Absolute);
                    ImageSource imgsrc = new BitmapImage(uri);
                    imPlayorPause.Source = imgsrc;
                }
                else
                {
                    InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].PauseTS();
                    InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].isTSPlay = false;

                    imPlayorPause.ToolTip = Utility.GetLanuageString("Play", "Play");
                    Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Play_O.png", UriKind.Absolute);
                    ImageSource imgsrc = new BitmapImage(uri);
                    imPlayorPause.Source = imgsrc;
                }
            }
        }

        private void imForward_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Forward_P.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imForward.Source = imgsrc;
        }

        private void imForward_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Forward.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imForward.Source = imgsrc;
        }

        private void imForward_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Forward_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imForward.Source = imgsrc;
        }

        /// <summary>
        /// Restores the hover image and calls ForwardTS on the tuner form. Neither ID is checked
        /// first.
        /// </summary>
        private void imForward_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Forward_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imForward.Source = imgsrc;
            InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].ForwardTS();
        }

        private void imBackward_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Backward_P.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imBackward.Source = imgsrc;
        }

        private void imBackward_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Backward.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imBackward.Source = imgsrc;
        }

        private void imBackward_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Backward_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imBackward.Source = imgsrc;
        }

        /// <summary>
        /// Restores the hover image and calls BackwardTS on the tuner form, with no ID checks.
        /// </summary>
        private void imBackward_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Backward_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imBackward.Source = imgsrc;
            InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].BackwardTS();
        }

        private void imStop_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Stop_P.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imStop.Source = imgsrc;
        }

        private void imStop_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Stop.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imStop.Source = imgsrc;
        }

        private void imStop_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Stop_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imStop.Source = imgsrc;
        }

        /// <summary>
        /// Makes the same StopTS call, with isSaveTSFile, as the time-shifting button makes outside
        /// live mode.
        /// </summary>
        private void imStop_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Stop_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imStop.Source = imgsrc;
            InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].StopTS(InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].isSaveTSFile);
        }

        /// <summary>
        /// When isTSMute is true the press shows Volume_O; otherwise it shows Mute_P.
        /// </summary>
        private void imTSMute_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (isTSMute)
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Volume_O.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);
                imTSMute.Source = imgsrc;
            }
            else
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Mute_P.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);
                imTSMute.Source = imgsrc;
            }
        }

        /// <summary>
        /// Leave shows Mute.png while isTSMute is true and Volume.png otherwise.
        /// </summary>
        private void imTSMute_MouseLeave(object sender, MouseEventArgs e)
        {
            if (isTSMute)
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Mute.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);
                imTSMute.Source = imgsrc;
            }
            else
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Volume.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);
                imTSMute.Source = imgsrc;
            }
        }

        private void imTSMute_MouseEnter(object sender, MouseEventArgs e)
        {
            if (isTSMute)
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Mute_O.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);
                imTSMute.Source = imgsrc;
            }
            else
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Volume_O.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);
                imTSMute.Source = imgsrc;
            }
        }

        /// <summary>
        /// Stores SetTSMute(0)'s boolean result in isTSMute but changes no image. The new state
        /// appears on the next MouseEnter or MouseLeave. Nothing changes when CtunerID is -1 or CTV
        /// is null.
        /// </summary>
        private void imTSMute_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (CtunerID != -1 && InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].CTV != null)
            {
                if (InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].SetTSMute(0))
                {
                    isTSMute = true;
                }
                else
                {
                    isTSMute = false;
                }
            }
        }

        private void imRatio_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Ratio_P.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imRatio.Source = imgsrc;
        }

        private void imRatio_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Ratio.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imRatio.Source = imgsrc;
        }

        private void imRatio_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Ratio_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imRatio.Source = imgsrc;
        }

        /// <summary>
        /// Restores the hover image, then asks the tuner form to switch to its next display ratio
        /// via SwitchRatio.
        /// </summary>
        private void imRatio_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Ratio_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imRatio.Source = imgsrc;
            InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].SwitchRatio();
        }

        private void imEPG_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\EPG_P.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imEPG.Source = imgsrc;
        }

        private void imEPG_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\EPG.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imEPG.Source = imgsrc;
        }

        private void imEPG_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\EPG_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imEPG.Source = imgsrc;
        }

        /// <summary>
        /// Opens the EPG window at the pointer's screen position, read through the Windows Forms
        /// Cursor.Position in screen pixels rather than WPF element coordinates. Only the skin
        /// image depends on this window's tuner; the EPG call does not use DeviceID or CtunerID.
        /// </summary>
        private void imEPG_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\EPG_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imEPG.Source = imgsrc;
            InitWindow.StartForm.wpfEPG.ShowEPGForm(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y);
        }

        private void imRecall_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Recall_P.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imRecall.Source = imgsrc;
        }

        private void imRecall_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Recall.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imRecall.Source = imgsrc;
        }

        private void imRecall_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Recall_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imRecall.Source = imgsrc;
        }

        private void imRecall_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Recall_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imRecall.Source = imgsrc;
            
            // A synthetic Windows Forms key-up of Keys.Back is sent to the tuner form's Key_Up.
            // The recall button therefore does exactly what that handler does for Backspace, and a
            // change there changes this button too.
            System.Windows.Forms.KeyEventArgs key = new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Back);
            InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].Key_Up(key);
        }

        private void imTT_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\teletext_P.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imTT.Source = imgsrc;
        }

        /// <summary>
        /// Only calls SetTeletext and sets no image. The press image stays until MouseLeave
        /// restores Teletext_ON.
        /// </summary>
        private void imTT_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].SetTeletext();
        }

        private void imTT_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Teletext_ON.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imTT.Source = imgsrc;
        }

        private void imTT_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\teletext_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imTT.Source = imgsrc;
        }

        private void imTTRed_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Red_P.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imTTRed.Source = imgsrc;
        }

        private void imTTRed_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Red.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imTTRed.Source = imgsrc;
        }

        private void imTTRed_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Red_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imTTRed.Source = imgsrc;
        }

        /// <summary>
        /// Release restores the plain image, not the hover image, then sends the red key to the
        /// tuner form. The green, yellow and blue handlers below follow the same order.
        /// </summary>
        private void imTTRed_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Red.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imTTRed.Source = imgsrc;
            
            InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].setRedKey();
        }

        private void imTTGreen_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Green_P.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imTTGreen.Source = imgsrc;
        }

        private void imTTGreen_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Green.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imTTGreen.Source = imgsrc;
        }

        private void imTTGreen_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Green_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imTTGreen.Source = imgsrc;
        }

        /// <summary>
        /// Restores the plain Green image, then calls setGreenKey.
        /// </summary>
        private void imTTGreen_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Green.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imTTGreen.Source = imgsrc;
            
            InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].setGreenKey();
        }

        private void imTTYellow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Yellow_P.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imTTYellow.Source = imgsrc;
        }

        private void imTTYellow_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Yellow.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imTTYellow.Source = imgsrc;
        }

        private void imTTYellow_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Yellow_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imTTYellow.Source = imgsrc;
        }

        /// <summary>
        /// Restores the plain Yellow image, then calls setYellowKey.
        /// </summary>
        private void imTTYellow_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Yellow.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imTTYellow.Source = imgsrc;
            
            InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].setYellowKey();
        }

        private void imTTBlue_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Blue_P.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imTTBlue.Source = imgsrc;
        }

        private void imTTBlue_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Blue.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imTTBlue.Source = imgsrc;
        }

        private void imTTBlue_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Blue_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imTTBlue.Source = imgsrc;
        }

        /// <summary>
        /// Restores the plain Blue image, then calls setBlueKey.
        /// </summary>
        private void imTTBlue_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Blue.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);
            imTTBlue.Source = imgsrc;
            
            InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].setBlueKey();
        }
    }
}
