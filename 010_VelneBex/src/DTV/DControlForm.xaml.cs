/*
 * Drives one digital-TV tuner view from a WPF bar of image buttons. Each button swaps its picture
 * on hover, press and release, and on release calls into the tuner form found at
 * InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID]. The pictures are PNG files under the
 * TVR and Playback folders of InitWindow.UIFolder. Which variant is shown comes from flags on that
 * tuner form (capture, time-shift, subtitle, teletext, play) or from this class's own mute fields.
 * LoadImage sets the starting pictures and the per-channel variants, ResetLanguage sets the
 * tooltips, and a one-second timer keeps the time-shift slider and time text current. Activating
 * the window makes its tuner the application's focused one, and DeviceID and DtunerID start at -1
 * and must be set before the bar handles input.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Windows.Threading;

namespace VelneBex.DTV
{
    /// <summary>
    /// DControlForm.xaml 的互動邏輯
    /// </summary>
    public partial class DControlForm : Window
    {
        /// <summary>
        /// Index into InitWindow.MainPanel.DeviceNow, with -1 meaning not yet assigned. LoadImage
        /// skips its tuner-dependent block while either ID is -1, and several release handlers test
        /// DtunerID against -1. Most handlers, though, index with both IDs directly, so both must
        /// hold valid indexes before the pointer can reach the bar.
        /// </summary>
        public int DeviceID = -1;
        /// <summary>
        /// Index into that device's DTVForm collection. Together with DeviceID it picks the single
        /// tuner form this bar reads state from and sends commands to. It is also -1 until
        /// assigned.
        /// </summary>
        public int DtunerID = -1;
        /// <summary>
        /// Polls time-shift playback once a second through tmTimeShifting_Tick. This class creates
        /// and wires the timer but never calls Start or Stop on it; being public, other code can.
        /// </summary>
        public DispatcherTimer tmTimeShifting;
        /// <summary>
        /// Mute state of time-shift playback, copied from the last SetTSMute(0) result in
        /// imTSMute_MouseLeftButtonUp. Within this class it only decides which Playback picture
        /// imTSMute shows.
        /// </summary>
        private bool isTSMute;
        /// <summary>
        /// Live mute state, copied from the last Mute(0) result on the tuner form. The imAudio
        /// press, enter and leave handlers read it to choose between the Mute and Audio pictures.
        /// </summary>
        public bool isMute;

        /// <summary>
        /// Builds the XAML tree, settles transparency, creates the timer and wires every handler in
        /// code rather than in markup. Each image button gets the same four subscriptions: enter,
        /// leave, left press and left release.
        /// </summary>
        public DControlForm()
        {
            // InitializeComponent must run first, because every im* and sliTSPosition field used
            // below is only assigned by it.
            InitializeComponent();

            // AllowsTransparency has to be decided here, before the window is first shown, since
            // WPF refuses to change it afterwards. LoadImage later makes the background
            // transparent under the same isTranspatent flag, so the two settings stay in step.
            if (InitWindow.MainPanel.isTranspatent)
            {
                this.AllowsTransparency = true;
            }
            else
            {
                this.AllowsTransparency = false;
            }

            // Window-level leave handler. It acts only when the country code is JP.
            this.MouseLeave += new MouseEventHandler(DControlForm_MouseLeave);
            tmTimeShifting = new DispatcherTimer();
            // The one-second interval matches tmTimeShifting_Tick, which formats the positions it
            // reads as seconds.
            tmTimeShifting.Interval = new TimeSpan(0, 0, 1);
            tmTimeShifting.Tick += new EventHandler(tmTimeShifting_Tick);

            // For most buttons the pattern is the same: MouseEnter shows the _O picture,
            // MouseLeftButtonDown the _P picture, MouseLeave the base or state picture, and
            // MouseLeftButtonUp shows the hover picture again and performs the action. The colour
            // keys, imTT and imTSMute depart from it, as noted at their handlers.
            imAudio.MouseLeftButtonUp += new MouseButtonEventHandler(imAudio_MouseLeftButtonUp);
            imAudio.MouseEnter += new MouseEventHandler(imAudio_MouseEnter);
            imAudio.MouseLeave += new MouseEventHandler(imAudio_MouseLeave);
            imAudio.MouseLeftButtonDown += new MouseButtonEventHandler(imAudio_MouseLeftButtonDown);

            imCapture.MouseLeftButtonUp += new MouseButtonEventHandler(imCapture_MouseLeftButtonUp);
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

            imLRSap.MouseLeftButtonUp += new MouseButtonEventHandler(imLRSap_MouseLeftButtonUp);
            imLRSap.MouseEnter += new MouseEventHandler(imLRSap_MouseEnter);
            imLRSap.MouseLeave += new MouseEventHandler(imLRSap_MouseLeave);
            imLRSap.MouseLeftButtonDown += new MouseButtonEventHandler(imLRSap_MouseLeftButtonDown);

            // Scroll is raised by user interaction with the control, not when tmTimeShifting_Tick
            // assigns Value in code. This keeps the timer's once-a-second updates from seeking
            // playback back to the position they just read.
            this.sliTSPosition.Scroll += new System.Windows.Controls.Primitives.ScrollEventHandler(sliTSPosition_Scroll);

            // Activating this window hands application focus to its tuner; see
            // ControlForm_Activated.
            this.Activated += new EventHandler(ControlForm_Activated);
        }

        /// <summary>
        /// For JP only, moves the bar to Top -1000 when the pointer leaves it. If the EPG form is
        /// flagged EPGmove, the flag is cleared first. That form is then pushed down by this bar's
        /// Height, unless it already sits at Top -500 or lower. Example: EPG Top 100 and bar Height
        /// 60 give EPG Top 160.
        /// </summary>
        void DControlForm_MouseLeave(object sender, MouseEventArgs e)
        {
            if (InitWindow.MainPanel.CountryCode == (int)TalviVelUtility.TImportDLL.LANGUAGE_CODE.JP)
            {
                if (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].EPGForm.EPGmove)
                {
                    // Clearing EPGmove here means a second leave event does not shift the EPG form
                    // again.
                    InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].EPGForm.EPGmove = false;
                    // An EPG form already parked far above the screen (Top -500 or lower) is left
                    // where it is.
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].EPGForm.Top > -500)
                        InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].EPGForm.Top += this.Height;
                }

                // The bar itself goes to Top -1000 whether or not the EPG form moved.
                this.Top = -1000;
            }
        }

        /// <summary>
        /// Makes this bar's tuner the focused one. It sets FocusDeviceID and FocusDtunerID to this
        /// bar's IDs, resets every other Focus*ID to -1 and then calls CheckFocus. Nothing changes
        /// unless both the tuner form and its digitalTV exist. Any exception from these lookups is
        /// written through WriteErrorMessage instead of propagating out of the Activated event.
        /// </summary>
        void ControlForm_Activated(object sender, EventArgs e)
        {
            try
            {
                if (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID] != null && InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].digitalTV != null)
                {
                    InitWindow.MainPanel.FocusDeviceID = DeviceID;
                    // The other tuner-kind focus IDs are reset so that only this digital tuner is
                    // marked as focused.
                    InitWindow.MainPanel.FocusTtunerID = -1;
                    InitWindow.MainPanel.FocusAtunerID = -1;
                    InitWindow.MainPanel.FocusDtunerID = DtunerID;
                    InitWindow.MainPanel.FocusFtunerID = -1;
                    InitWindow.MainPanel.FocusPtunerID = -1;
                    InitWindow.MainPanel.FocusCaptureID = -1;
                    InitWindow.MainPanel.FocusCtunerID = -1;
                    // CheckFocus runs last, so it sees the complete new set of focus IDs.
                    InitWindow.MainPanel.CheckFocus();
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("ControlForm active error: " + ex.Message);
            }
        }

        /// <summary>
        /// Loads every picture once the window is loaded. This is the only call to LoadImage inside
        /// this class, and its per-channel part shows the right variants only if DeviceID and
        /// DtunerID are already set.
        /// </summary>
        private void ControlWindow_Loaded(object sender, RoutedEventArgs e)
        {
             LoadImage();
        }

        /// <summary>
        /// Reapplies every tooltip through TalviVelUtility.Utility.GetLanuageString, passing a
        /// lookup key and an English text for each button. Nothing in this class calls it; it is
        /// public for outside callers.
        /// </summary>
        public void ResetLanguage() {
            imAudio.ToolTip = TalviVelUtility.Utility.GetLanuageString("Mute", "Mute");
            imCapture.ToolTip = TalviVelUtility.Utility.GetLanuageString("Capture", "Capture");
            imSnapshot.ToolTip = TalviVelUtility.Utility.GetLanuageString("Snapshot", "Snapshot");
            imTimeShifting.ToolTip = TalviVelUtility.Utility.GetLanuageString("TimeShifting", "Time Shifting");
            imTeletext.ToolTip = TalviVelUtility.Utility.GetLanuageString("Teletext", "Teletext");
            imSubtitle.ToolTip = TalviVelUtility.Utility.GetLanuageString("SubTitle", "SubTitle");
            imSap.ToolTip = TalviVelUtility.Utility.GetLanuageString("SAP", "SAP");
            imChannelUp.ToolTip = TalviVelUtility.Utility.GetLanuageString("ChannelUp", "Channel Up");
            imChannelDown.ToolTip = TalviVelUtility.Utility.GetLanuageString("ChannelDown", "Channel Down");
            imChannelPreview.ToolTip = TalviVelUtility.Utility.GetLanuageString("ChannelPreview", "Channel Preview");
            // Shares the Mute key with imAudio, so live mute and time-shift mute show the same
            // tooltip text.
            imTSMute.ToolTip = TalviVelUtility.Utility.GetLanuageString("Mute", "Mute");
            imStop.ToolTip = TalviVelUtility.Utility.GetLanuageString("Stop", "Stop");
            imBackward.ToolTip = TalviVelUtility.Utility.GetLanuageString("Backward", "Backward");
            // Starts as Pause. The imPlayorPause handlers later switch it between Play and Pause
            // as isTSPlay changes, so a later call here can briefly show Pause while playback is
            // paused, until the next hover.
            imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString("Pause", "Pause");
            imForward.ToolTip = TalviVelUtility.Utility.GetLanuageString("Forward", "Forward");
            imVolumeUp.ToolTip = TalviVelUtility.Utility.GetLanuageString("VolumeUp", "Volume Up");
            imVolumeDown.ToolTip = TalviVelUtility.Utility.GetLanuageString("VolumeDown", "Volume Down");
            imRatio.ToolTip = TalviVelUtility.Utility.GetLanuageString("DisplayRatio", "Display Ratio");
            imEPG.ToolTip = TalviVelUtility.Utility.GetLanuageString("EPG", "EPG");
            imRecall.ToolTip = TalviVelUtility.Utility.GetLanuageString("ChannelRecall", "Channel Recall");
            // imTT uses the TeletextOff key. Its release calls SetTeletext, just as imTeletext
            // does.
            imTT.ToolTip = TalviVelUtility.Utility.GetLanuageString("TeletextOff", "Teletext Off");
            imTTRed.ToolTip = TalviVelUtility.Utility.GetLanuageString("Red", "Red");
            imTTGreen.ToolTip = TalviVelUtility.Utility.GetLanuageString("Green", "Green");
            imTTYellow.ToolTip = TalviVelUtility.Utility.GetLanuageString("Yellow", "Yellow");
            imTTBlue.ToolTip = TalviVelUtility.Utility.GetLanuageString("Blue", "Blue");
            // The key is LRSAP, while the English text reads Multi Sound.
            imLRSap.ToolTip = TalviVelUtility.Utility.GetLanuageString("LRSAP", "Multi Sound");
        }

        /// <summary>
        /// Sets the background and every button picture from files under InitWindow.UIFolder. When
        /// both IDs are set, it then picks the per-channel and mute variants from the tuner form.
        /// Everything runs inside one try block, so the first failing load or lookup stops all
        /// later assignments and the error is only logged. Buttons set before the failure keep
        /// their new pictures, and the rest keep what they had.
        /// </summary>
        public void LoadImage()
        {
            try
            {
                // With transparency on, the bar draws no background at all. Otherwise it uses
                // ControlBar.png in imBack when that file exists, or MainPanel.BackgroundColor as
                // a plain fill.
                if (InitWindow.MainPanel.isTranspatent)
                {
                    this.Background = Brushes.Transparent;

                }
                else
                {
                    // Only this file is checked for existence. The button pictures below are
                    // loaded without a check and rely on the catch at the end of the method.
                    if (System.IO.File.Exists(InitWindow.UIFolder + "\\TVR\\ControlBar.png"))
                    {
                        // imBack carries the bar picture, while the window Background keeps
                        // whatever it had.
                        Uri oUri6 = new Uri(InitWindow.UIFolder + "\\TVR\\ControlBar.png", UriKind.Absolute);
                        System.Windows.Media.ImageSource oImage6 = new BitmapImage(oUri6);
                        imBack.Source = oImage6;
                    }
                    else
                    {
                        this.Background = InitWindow.MainPanel.BackgroundColor;
                    }
                }

                // Base pictures for the buttons whose starting look never depends on tuner state.
                Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Capture.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                imCapture.Source = oImage;

                Uri oUri2 = new Uri(InitWindow.UIFolder + "\\TVR\\Snapshot.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage2 = new BitmapImage(oUri2);
                imSnapshot.Source = oImage2;

                Uri oUri13 = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage13 = new BitmapImage(oUri13);
                imTimeShifting.Source = oImage13;

                // imSap gets SAP.png here. The per-channel block further down may replace it with
                // SAP_D.png once the channel is known.
                Uri oUri3 = new Uri(InitWindow.UIFolder + "\\TVR\\SAP.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage3 = new BitmapImage(oUri3);
                imSap.Source = oImage3;

                Uri oUri11 = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage11 = new BitmapImage(oUri11);
                imChannelUp.Source = oImage11;

                Uri oUri12= new Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage12 = new BitmapImage(oUri12);
                imChannelDown.Source = oImage12;

                Uri oUri22 = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage22 = new BitmapImage(oUri22);
                imChannelPreview.Source = oImage22;

                // The time-shift controls (mute, stop, backward, play/pause, forward) take their
                // pictures from the Playback folder, not from TVR.
                Uri oUri7 = new Uri(InitWindow.UIFolder + "\\Playback\\Volume.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage7 = new BitmapImage(oUri7);
                imTSMute.Source = oImage7;

                Uri oUri8 = new Uri(InitWindow.UIFolder + "\\Playback\\Stop.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage8 = new BitmapImage(oUri8);
                imStop.Source = oImage8;

                Uri oUri9 = new Uri(InitWindow.UIFolder + "\\Playback\\Backward.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage9 = new BitmapImage(oUri9);
                imBackward.Source = oImage9;

                Uri oUri10 = new Uri(InitWindow.UIFolder + "\\Playback\\Pause.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage10 = new BitmapImage(oUri10);
                imPlayorPause.Source = oImage10;

                Uri oUri14 = new Uri(InitWindow.UIFolder + "\\Playback\\Forward.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage14 = new BitmapImage(oUri14);
                imForward.Source = oImage14;

                Uri oUri15 = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeUp.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage15 = new BitmapImage(oUri15);
                imVolumeUp.Source = oImage15;

                Uri oUri16 = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeDown.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage16 = new BitmapImage(oUri16);
                imVolumeDown.Source = oImage16;

                Uri oUri17 = new Uri(InitWindow.UIFolder + "\\TVR\\Ratio.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage17 = new BitmapImage(oUri17);
                imRatio.Source = oImage17;

                Uri oUri18 = new Uri(InitWindow.UIFolder + "\\TVR\\EPG.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage18 = new BitmapImage(oUri18);
                imEPG.Source = oImage18;

                Uri oUri20 = new Uri(InitWindow.UIFolder + "\\TVR\\Recall.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage20 = new BitmapImage(oUri20);
                imRecall.Source = oImage20;

                // imTT always starts with the Teletext_ON picture, the same file that
                // imTT_MouseLeave restores.
                Uri oUri21 = new Uri(InitWindow.UIFolder + "\\TVR\\Teletext_ON.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage21 = new BitmapImage(oUri21);
                imTT.Source = oImage21;
                // The four teletext colour-key pictures are loaded only when isOEM is false. With
                // isOEM true those images keep whatever Source they already had.
                if (!InitWindow.MainPanel.isOEM)
                {
                    Uri oUri24 = new Uri(InitWindow.UIFolder + "\\TVR\\Red.png", UriKind.Absolute);
                    System.Windows.Media.ImageSource oImage24 = new BitmapImage(oUri24);
                    imTTRed.Source = oImage24;

                    Uri oUri25 = new Uri(InitWindow.UIFolder + "\\TVR\\Green.png", UriKind.Absolute);
                    System.Windows.Media.ImageSource oImage25 = new BitmapImage(oUri25);
                    imTTGreen.Source = oImage25;

                    Uri oUri26 = new Uri(InitWindow.UIFolder + "\\TVR\\Yellow.png", UriKind.Absolute);
                    System.Windows.Media.ImageSource oImage26 = new BitmapImage(oUri26);
                    imTTYellow.Source = oImage26;

                    Uri oUri27 = new Uri(InitWindow.UIFolder + "\\TVR\\Blue.png", UriKind.Absolute);
                    System.Windows.Media.ImageSource oImage27 = new BitmapImage(oUri27);
                    imTTBlue.Source = oImage27;
                }

                // Tuner-dependent pictures need both IDs. Until both are set, the teletext,
                // subtitle, audio and multi-sound pictures are left as they were.
                if (DeviceID != -1 && DtunerID != -1)
                {
                    // Channel-specific variants need ChannelNow above 0 and a non-empty dInfo.
                    // ChannelNow is used directly as the dInfo index, so ChannelNow 0 skips the
                    // whole block.
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].ChannelNow > 0 && InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].dInfo.Length > 0)
                    {
                        // A TeletextPID of 0 selects Teletext_D.png, and any other value selects
                        // Teletext.png. Example: with ChannelNow 3 and dInfo[3].TeletextPID = 0,
                        // the button shows Teletext_D.png.
                        if (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].dInfo[InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].ChannelNow].TeletextPID == 0)
                        {
                            Uri oUri4 = new Uri(InitWindow.UIFolder + "\\TVR\\Teletext_D.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource oImage4 = new BitmapImage(oUri4);
                            imTeletext.Source = oImage4;
                        }
                        else
                        {
                            Uri oUri4 = new Uri(InitWindow.UIFolder + "\\TVR\\Teletext.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource oImage4 = new BitmapImage(oUri4);
                            imTeletext.Source = oImage4;
                        }

                        // The same rule applies to subtitles, keyed on SubtitlePID: 0 gives
                        // Subtitle_D.png, otherwise Subtitle.png.
                        if (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].dInfo[InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].ChannelNow].SubtitlePID == 0)
                        {
                            Uri oUri5 = new Uri(InitWindow.UIFolder + "\\TVR\\Subtitle_D.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource oImage5 = new BitmapImage(oUri5);
                            imSubtitle.Source = oImage5;
                        }
                        else
                        {
                            Uri oUri5 = new Uri(InitWindow.UIFolder + "\\TVR\\Subtitle.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource oImage5 = new BitmapImage(oUri5);
                            imSubtitle.Source = oImage5;
                        }

                        // More than one audio track selects SAP.png, and one or none selects
                        // SAP_D.png. Example: TotalAudioCount 2 gives SAP.png, and 1 gives
                        // SAP_D.png.
                        if (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].dInfo[InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].ChannelNow].TotalAudioCount > 1)
                        {
                            Uri oUri3b = new Uri(InitWindow.UIFolder + "\\TVR\\SAP.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource oImage3b = new BitmapImage(oUri3b);
                            imSap.Source = oImage3b;
                        }
                        else
                        {
                            Uri oUri3b = new Uri(InitWindow.UIFolder + "\\TVR\\SAP_D.png", UriKind.Absolute);
                            System.Windows.Media.ImageSource oImage3b = new BitmapImage(oUri3b);
                            imSap.Source = oImage3b;
                        }
                    }
                    // This picture follows the tuner form's isMuteMode, whereas the imAudio hover
                    // and press handlers follow this class's isMute field. This block runs even
                    // when the channel block above was skipped.
                    if (!InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].isMuteMode)
                    {
                        Uri oUri19 = new Uri(InitWindow.UIFolder + "\\TVR\\Audio.png", UriKind.Absolute);
                        System.Windows.Media.ImageSource oImage19 = new BitmapImage(oUri19);
                        imAudio.Source = oImage19;
                    }
                    else
                    {
                        Uri oUri19 = new Uri(InitWindow.UIFolder + "\\TVR\\Mute.png", UriKind.Absolute);
                        System.Windows.Media.ImageSource oImage19 = new BitmapImage(oUri19);
                        imAudio.Source = oImage19;
                    }

                    // The multi-sound button is shown only for the JP country code or for code
                    // 852. In every other case it is set to Hidden, which keeps its layout space,
                    // so the other buttons do not shift.
                    if (InitWindow.MainPanel.CountryCode == (int)TalviVelUtility.TImportDLL.LANGUAGE_CODE.JP || InitWindow.MainPanel.CountryCode == 852)
                    {
                        imLRSap.Visibility = System.Windows.Visibility.Visible;
                        Uri oUri28 = new Uri(InitWindow.UIFolder + "\\TVR\\SAP_LR.png", UriKind.Absolute);
                        System.Windows.Media.ImageSource oImage28 = new BitmapImage(oUri28);
                        imLRSap.Source = oImage28;
                    }
                    else
                    {
                        imLRSap.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("DControl image error: " + ex.Message);
            }
        }

        /// <summary>
        /// While isCaptureMode is true, the capture button keeps showing Capture_On through press,
        /// enter and leave. The pressed and hover pictures therefore appear only when not
        /// capturing.
        /// </summary>
        private void imCapture_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].isCaptureMode)
            {
                Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Capture_On.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                imCapture.Source = oImage;
            }
            else
            {
                Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Capture_P.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                imCapture.Source = oImage;
            }
        }

        /// <summary>
        /// Restores Capture_On during capture, otherwise the base Capture.png.
        /// </summary>
        private void imCapture_MouseLeave(object sender, MouseEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].isCaptureMode)
            {
                Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Capture_On.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                imCapture.Source = oImage;
            }
            else
            {
                Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Capture.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                imCapture.Source = oImage;
            }
        }

        /// <summary>
        /// Hover shows Capture_O only when not capturing.
        /// </summary>
        private void imCapture_MouseEnter(object sender, MouseEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].isCaptureMode)
            {
                Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Capture_On.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                imCapture.Source = oImage;
            }
            else
            {

                Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Capture_O.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                imCapture.Source = oImage;
            }
        }

        /// <summary>
        /// Shows the hover picture first, because the pointer is still over the button, then calls
        /// Recording on the tuner form. The Capture_On look returns on the next enter or leave if
        /// isCaptureMode is then true.
        /// </summary>
        private void imCapture_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Capture_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imCapture.Source = oImage;
            // Both branches amount to Recording(CaptureTS, 0). The first argument always equals
            // the tuner form's CaptureTS flag and the second is always 0.
            if (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].CaptureTS)
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].Recording(true, 0);
            }
            else
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].Recording(false, 0);
            }
        }

        /// <summary>
        /// Unlike capture, the time-shift button always shows its pressed and hover pictures. Only
        /// leave consults the time-shift state.
        /// </summary>
        private void imTimeShifting_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting_P.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imTimeShifting.Source = oImage;
        }

        /// <summary>
        /// Leave shows TimeShifting_On while the tuner form's isTSMode is true, otherwise the base
        /// picture.
        /// </summary>
        private void imTimeShifting_MouseLeave(object sender, MouseEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].isTSMode)
            {
                Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting_On.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                imTimeShifting.Source = oImage;
            }
            else
            {
                Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                imTimeShifting.Source = oImage;
            }
        }

        private void imTimeShifting_MouseEnter(object sender, MouseEventArgs e)
        {

            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imTimeShifting.Source = oImage;
        }

        /// <summary>
        /// Starting from live viewing, it tries TimeShiftingFunction and calls SetTSStatus(false)
        /// only when that returns true. From any other mode it stops the time shift with StopTS,
        /// passing the form's isSaveTSFile flag. That is the same call the stop button makes.
        /// </summary>
        private void imTimeShifting_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imTimeShifting.Source = oImage;

            if (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].isLiveMode)
            {
                // A false return from TimeShiftingFunction leaves the status untouched and shows
                // nothing extra here.
                if (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].TimeShiftingFunction())
                {
                    InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].SetTSStatus(false);
                }
            }
            else
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].StopTS(InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].isSaveTSFile);
            }
        }

        /// <summary>
        /// Once a second, reads the current and maximum time-shift positions from
        /// digitalTV.getTSPlaybackInfo. On a 0 return it moves the slider and writes hh:mm:ss /
        /// hh:mm:ss into the tuner form's TimeMessage. Nothing happens while digitalTV is null, and
        /// any exception is logged rather than stopping the dispatcher.
        /// </summary>
        private void tmTimeShifting_Tick(object sender, EventArgs e)
        {
            try
            {
                if (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].digitalTV != null)
                {
                    // Both values start at 0 and are filled through ref by getTSPlaybackInfo.
                    int cpos = 0;
                    int maxpos = 0;

                    int rtn = InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].digitalTV.getTSPlaybackInfo(ref cpos, ref maxpos);

                    // Any non-zero return leaves the slider and TimeMessage untouched for this
                    // tick.
                    if (rtn == 0)
                    {
                        sliTSPosition.Minimum = 0;
                        // The slider range is reset on every tick to 0 through maxpos-1, so it
                        // follows a growing buffer. Example: maxpos 600 gives Maximum 599.
                        sliTSPosition.Maximum = maxpos - 1;

                        // A cpos from 0 up to, but not including, Maximum is shown as is. A
                        // negative cpos leaves the slider where it was and still goes into the
                        // text below.
                        if (cpos >= sliTSPosition.Minimum && cpos < sliTSPosition.Maximum)
                        {
                            sliTSPosition.Value = cpos;
                        }
                        else if (cpos >= sliTSPosition.Maximum)
                        {
                            // A cpos at or past Maximum is clamped to Maximum, and the clamped
                            // value also feeds the displayed time. Example: maxpos 600 and cpos
                            // 650 give slider 599 and text 00:09:59 / 00:10:00.
                            cpos = Convert.ToInt32(sliTSPosition.Maximum);
                            sliTSPosition.Value = sliTSPosition.Maximum;
                        }

                        int nowS = 0;
                        int nowM = 0;
                        int nowH = 0;

                        int totalS = 0;
                        int totalM = 0;
                        int totalH = 0;

                        // Splits seconds into hours, minutes and seconds. Example: cpos 3725 gives
                        // s = 3725 % 60 = 5, m = (3720 / 60) % 60 = 2 and h = 3725 / 3600 = 1,
                        // shown as 01:02:05. Hours are not wrapped, so 100 hours prints as 100.
                        nowS = cpos % 60;
                        nowM = ((cpos - nowS) / 60) % 60;
                        nowH = cpos / 3600;

                        // The same split is applied to the total. Example: maxpos 7200 gives
                        // 02:00:00.
                        totalS = maxpos % 60;
                        totalM = ((maxpos - totalS) / 60) % 60;
                        totalH = maxpos / 3600;

                        // The text is stored on the tuner form every tick, whether or not this
                        // tuner is focused.
                        InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].TimeMessage = string.Format("{0:00}:{1:00}:{2:00} / {3:00}:{4:00}:{5:00}", nowH, nowM, nowS, totalH, totalM, totalS);
                        // Only the tuner matching FocusDeviceID and FocusDtunerID writes its text
                        // into StartForm.lbTime, so a tuner without focus never overwrites the
                        // shared label.
                        if (InitWindow.MainPanel.FocusDeviceID == DeviceID && InitWindow.MainPanel.FocusDtunerID == DtunerID)
                        {
                            InitWindow.StartForm.lbTime.Content = InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].TimeMessage;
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
        /// Seeks time-shift playback to the slider position the user chose, doing nothing while
        /// digitalTV is null. Convert.ToInt32 rounds the double to the nearest integer with ties
        /// going to even: 12.5 becomes 12 and 13.5 becomes 14.
        /// </summary>
        private void sliTSPosition_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].digitalTV != null)
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].digitalTV.setTSPosition(Convert.ToInt32(sliTSPosition.Value));
            }
        }

        /// <summary>
        /// Snapshot button. Press, leave and enter only swap pictures.
        /// </summary>
        private void imSnapshot_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Snapshot_P.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imSnapshot.Source = oImage;
        }

        private void imSnapshot_MouseLeave(object sender, MouseEventArgs e)
        {

            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Snapshot.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imSnapshot.Source = oImage;
        }

        private void imSnapshot_MouseEnter(object sender, MouseEventArgs e)
        {

            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Snapshot_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imSnapshot.Source = oImage;
        }

        /// <summary>
        /// Shows the hover picture, then takes the snapshot through SnapShot(0, 0) with no check of
        /// the IDs or digitalTV.
        /// </summary>
        private void imSnapshot_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Snapshot_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imSnapshot.Source = oImage;
            InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].SnapShot(0,0);
        }

        /// <summary>
        /// Channel-preview button. Its pictures follow the common pattern.
        /// </summary>
        private void imChannelPreview_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview_P.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imChannelPreview.Source = oImage;
        }

        private void imChannelPreview_MouseLeave(object sender, MouseEventArgs e)
        {

            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imChannelPreview.Source = oImage;
        }

        private void imChannelPreview_MouseEnter(object sender, MouseEventArgs e)
        {

            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imChannelPreview.Source = oImage;
        }

        /// <summary>
        /// Release calls ChannelPreview on the tuner form, with no guard on the IDs or digitalTV.
        /// </summary>
        private void imChannelPreview_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelPreview_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imChannelPreview.Source = oImage;
            InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].ChannelPreview();
        }

        /// <summary>
        /// Subtitle button. Leave shows Subtitle_ON while isSubtitleMode is true, whereas enter and
        /// press ignore that flag.
        /// </summary>
        private void imSubtitle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Subtitle_P.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imSubtitle.Source = oImage;
        }

        /// <summary>
        /// Leave restores Subtitle.png when subtitles are off. This also replaces any Subtitle_D
        /// picture that LoadImage set for a channel whose SubtitlePID is 0.
        /// </summary>
        private void imSubtitle_MouseLeave(object sender, MouseEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].isSubtitleMode)
            {
                Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Subtitle_ON.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                imSubtitle.Source = oImage;
            }
            else
            {
                Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Subtitle.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                imSubtitle.Source = oImage;
            }
        }

        private void imSubtitle_MouseEnter(object sender, MouseEventArgs e)
        {

            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Subtitle_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imSubtitle.Source = oImage;
        }

        /// <summary>
        /// Release calls SetSubtitle. The resulting state shows on the next leave, which reads
        /// isSubtitleMode.
        /// </summary>
        private void imSubtitle_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Subtitle_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imSubtitle.Source = oImage;
            InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].SetSubtitle();
        }

        /// <summary>
        /// Teletext button. It uses the same scheme as subtitles, with the leave picture keyed on
        /// isTeletextMode.
        /// </summary>
        private void imTeletext_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Teletext_P.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imTeletext.Source = oImage;
        }

        /// <summary>
        /// Leave restores Teletext.png when teletext is off, replacing any Teletext_D picture
        /// chosen in LoadImage.
        /// </summary>
        private void imTeletext_MouseLeave(object sender, MouseEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].isTeletextMode)
            {
                Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Teletext_ON.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                imTeletext.Source = oImage;
            }
            else
            {
                Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Teletext.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                imTeletext.Source = oImage;
            }
        }

        private void imTeletext_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Teletext_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imTeletext.Source = oImage;
        }

        /// <summary>
        /// Release calls SetTeletext, the same call imTT makes.
        /// </summary>
        private void imTeletext_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Teletext_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imTeletext.Source = oImage;
            InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].SetTeletext();
        }

        /// <summary>
        /// SAP button. Press, leave and enter swap pictures without consulting TotalAudioCount.
        /// </summary>
        private void imSap_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Sap_P.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imSap.Source = oImage;
        }

        /// <summary>
        /// Leave always restores the base picture, so the per-channel SAP or SAP_D choice made in
        /// LoadImage lasts only until the first hover.
        /// </summary>
        private void imSap_MouseLeave(object sender, MouseEventArgs e)
        {

            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Sap.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imSap.Source = oImage;
        }

        private void imSap_MouseEnter(object sender, MouseEventArgs e)
        {

            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Sap_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imSap.Source = oImage;
        }

        /// <summary>
        /// Release calls SetSAP only when DtunerID is not -1. The picture changes either way.
        /// </summary>
        private void imSap_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Sap_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imSap.Source = oImage;
            if (DtunerID != -1)
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].SetSAP();
            }
        }

        /// <summary>
        /// Channel-up button. Its pictures follow the common pattern.
        /// </summary>
        private void imChannelUp_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp_P.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imChannelUp.Source = oImage;
        }

        private void imChannelUp_MouseLeave(object sender, MouseEventArgs e)
        {

            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imChannelUp.Source = oImage;
        }

        private void imChannelUp_MouseEnter(object sender, MouseEventArgs e)
        {

            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imChannelUp.Source = oImage;
        }

        /// <summary>
        /// Changes channel only when a tuner is assigned, its digitalTV exists and dInfo holds at
        /// least one channel. Otherwise only the picture changes.
        /// </summary>
        private void imChannelUp_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imChannelUp.Source = oImage;
            if (DtunerID != -1 && InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].digitalTV != null && InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].dInfo.Length > 0)
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].ChannelUp();
            }
        }

        /// <summary>
        /// Channel-down button. Its pictures follow the common pattern.
        /// </summary>
        private void imChannelDown_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown_P.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imChannelDown.Source = oImage;
        }

        private void imChannelDown_MouseLeave(object sender, MouseEventArgs e)
        {

            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imChannelDown.Source = oImage;
        }

        private void imChannelDown_MouseEnter(object sender, MouseEventArgs e)
        {

            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imChannelDown.Source = oImage;
        }

        /// <summary>
        /// Uses the same three guards as channel up, then calls ChannelDown.
        /// </summary>
        private void imChannelDown_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imChannelDown.Source = oImage;
            if (DtunerID != -1 && InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].digitalTV != null && InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].dInfo.Length > 0)
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].ChannelDown();
            }
        }

        /// <summary>
        /// Volume-up button. Its pictures follow the common pattern.
        /// </summary>
        private void imVolumeUp_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeUp_P.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imVolumeUp.Source = oImage;
        }

        private void imVolumeUp_MouseLeave(object sender, MouseEventArgs e)
        {

            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeUp.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imVolumeUp.Source = oImage;
        }

        private void imVolumeUp_MouseEnter(object sender, MouseEventArgs e)
        {

            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeUp_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imVolumeUp.Source = oImage;
        }

        /// <summary>
        /// Calls VolumeChange(true) only when DtunerID is set and digitalTV exists.
        /// </summary>
        private void imVolumeUp_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeUp_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imVolumeUp.Source = oImage;

            if (DtunerID != -1 && InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].digitalTV != null)
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].VolumeChange(true);
            }
        }

        /// <summary>
        /// Volume-down button. Its pictures follow the common pattern.
        /// </summary>
        private void imVolumeDown_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeDown_P.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imVolumeDown.Source = oImage;
        }

        private void imVolumeDown_MouseLeave(object sender, MouseEventArgs e)
        {

            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeDown.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imVolumeDown.Source = oImage;
        }

        private void imVolumeDown_MouseEnter(object sender, MouseEventArgs e)
        {

            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeDown_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imVolumeDown.Source = oImage;
        }

        /// <summary>
        /// Calls VolumeChange(false) under the same guards as volume up.
        /// </summary>
        private void imVolumeDown_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\VolumeDown_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imVolumeDown.Source = oImage;

            if (DtunerID != -1 && InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].digitalTV != null)
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].VolumeChange(false);
            }
        }

        /// <summary>
        /// Live mute button. Press, leave and enter choose the Mute or Audio pictures from isMute,
        /// which in this class is set only by imAudio_MouseLeftButtonUp.
        /// </summary>
        private void imAudio_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (isMute)
            {
                Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Mute_P.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                imAudio.Source = oImage;
            }
            else
            {
                Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Audio_P.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                imAudio.Source = oImage;
            }
        }

        private void imAudio_MouseLeave(object sender, MouseEventArgs e)
        {
            if (isMute)
            {
                Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Mute.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                imAudio.Source = oImage;
            }
            else
            {
                Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Audio.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                imAudio.Source = oImage;
            }
        }

        private void imAudio_MouseEnter(object sender, MouseEventArgs e)
        {
            if (isMute)
            {
                Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Mute_O.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                imAudio.Source = oImage;
            }
            else
            {
                Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Audio_O.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                imAudio.Source = oImage;
            }
        }

        /// <summary>
        /// Calls Mute(0) on the tuner form and stores its result in isMute, treating true as muted.
        /// True shows Mute_O and false shows Audio_O, since the pointer is still over the button.
        /// Without a tuner or digitalTV nothing changes, not even the picture, so the pressed
        /// picture stays until leave.
        /// </summary>
        private void imAudio_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            if (DtunerID != -1 && InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].digitalTV != null)
            {
                if (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].Mute(0))
                {
                    isMute = true;
                    Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Mute_O.png", UriKind.Absolute);
                    System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                    imAudio.Source = oImage;
                }
                else
                {
                    isMute = false;
                    Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Audio_O.png", UriKind.Absolute);
                    System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                    imAudio.Source = oImage;
                }
            }
        }

        /// <summary>
        /// Play/pause button for time-shift playback. While isTSPlay is true the button offers
        /// Pause, otherwise Play. Each handler sets the tooltip together with the picture so the
        /// two always agree.
        /// </summary>
        private void imPlayorPause_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].isTSPlay)
            {
                imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString("Pause", "Pause");
                Uri oUri = new Uri(InitWindow.UIFolder + "\\Playback\\Pause_P.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                imPlayorPause.Source = oImage;
            }
            else
            {
                imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString("Play", "Play");
                Uri oUri = new Uri(InitWindow.UIFolder + "\\Playback\\Play_P.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                imPlayorPause.Source = oImage;
            }
        }

        /// <summary>
        /// Leave shows the base Pause or Play picture for the current isTSPlay.
        /// </summary>
        private void imPlayorPause_MouseLeave(object sender, MouseEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].isTSPlay)
            {
                imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString("Pause", "Pause");
                Uri oUri = new Uri(InitWindow.UIFolder + "\\Playback\\Pause.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                imPlayorPause.Source = oImage;

            }
            else
            {
                imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString("Play", "Play");
                Uri oUri = new Uri(InitWindow.UIFolder + "\\Playback\\Play.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                imPlayorPause.Source = oImage;
            }
        }

        /// <summary>
        /// Enter shows the hover Pause or Play picture for the current isTSPlay.
        /// </summary>
        private void imPlayorPause_MouseEnter(object sender, MouseEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].isTSPlay)
            {
                imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString("Pause", "Pause");
                Uri oUri = new Uri(InitWindow.UIFolder + "\\Playback\\Pause_O.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                imPlayorPause.Source = oImage;
            }
            else
            {
                imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString("Play", "Play");
                Uri oUri = new Uri(InitWindow.UIFolder + "\\Playback\\Play_O.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                imPlayorPause.Source = oImage;
            }
        }

        /// <summary>
        /// Toggles playback when DtunerID is set. When not playing it calls PlayTS, and when
        /// playing it calls PauseTS. Nothing happens while DtunerID is -1, and the pressed picture
        /// stays until leave.
        /// </summary>
        private void imPlayorPause_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (DtunerID != -1)
            {
                if (!InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].isTSPlay)
                {
                    InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].PlayTS();
                    // The flag is set unconditionally after PlayTS, so later press, hover and
                    // leave pictures show Pause from here on.
                    InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].isTSPlay = true;
                    imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString("Pause", "Pause");
                    Uri oUri = new Uri(InitWindow.UIFolder + "\\Playback\\Pause_O.png", UriKind.Absolute);
                    System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                    imPlayorPause.Source = oImage;
                }
                else
                {
                    InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].PauseTS();
                    // Likewise set unconditionally after PauseTS, so the button offers Play next.
                    InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].isTSPlay = false;
                    imPlayorPause.ToolTip = TalviVelUtility.Utility.GetLanuageString("Play", "Play");
                    Uri oUri = new Uri(InitWindow.UIFolder + "\\Playback\\Play_O.png", UriKind.Absolute);
                    System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                    imPlayorPause.Source = oImage;
                }
            }
        }

        /// <summary>
        /// Forward button for time-shift playback. Its pictures follow the common pattern.
        /// </summary>
        private void imForward_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\Playback\\Forward_P.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imForward.Source = oImage;
        }

        private void imForward_MouseLeave(object sender, MouseEventArgs e)
        {

            Uri oUri = new Uri(InitWindow.UIFolder + "\\Playback\\Forward.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imForward.Source = oImage;
        }

        private void imForward_MouseEnter(object sender, MouseEventArgs e)
        {

            Uri oUri = new Uri(InitWindow.UIFolder + "\\Playback\\Forward_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imForward.Source = oImage;
        }

        private void imForward_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\Playback\\Forward_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imForward.Source = oImage;
            // Calls ForwardTS with no check of the IDs or digitalTV.
            InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].ForwardTS();
        }

        /// <summary>
        /// Backward button. Its pictures follow the common pattern.
        /// </summary>
        private void imBackward_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\Playback\\Backward_P.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imBackward.Source = oImage;
        }

        private void imBackward_MouseLeave(object sender, MouseEventArgs e)
        {

            Uri oUri = new Uri(InitWindow.UIFolder + "\\Playback\\Backward.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imBackward.Source = oImage;
        }

        private void imBackward_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\Playback\\Backward_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imBackward.Source = oImage;
        }

        private void imBackward_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\Playback\\Backward_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imBackward.Source = oImage;
            // Calls BackwardTS with no check of the IDs or digitalTV.
            InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].BackwardTS();
        }

        /// <summary>
        /// Stop button. Its pictures follow the common pattern.
        /// </summary>
        private void imStop_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            Uri oUri = new Uri(InitWindow.UIFolder + "\\Playback\\Stop_P.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imStop.Source = oImage;
        }

        private void imStop_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\Playback\\Stop.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imStop.Source = oImage;
        }

        private void imStop_MouseEnter(object sender, MouseEventArgs e)
        {

            Uri oUri = new Uri(InitWindow.UIFolder + "\\Playback\\Stop_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imStop.Source = oImage;
        }

        private void imStop_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\Playback\\Stop_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imStop.Source = oImage;
            // Passes the form's isSaveTSFile flag to StopTS. This is the same call the time-shift
            // button makes outside live mode.
            InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].StopTS(InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].isSaveTSFile);
        }

        /// <summary>
        /// Time-shift mute button, with pictures from the Playback folder chosen by isTSMute. Leave
        /// shows Mute or Volume, and enter shows Mute_O or Volume_O. Press shows Volume_O while
        /// muted and Mute_P while not.
        /// </summary>
        private void imTSMute_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (isTSMute)
            {
                Uri oUri = new Uri(InitWindow.UIFolder + "\\Playback\\Volume_O.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                imTSMute.Source = oImage;
            }
            else
            {
                Uri oUri = new Uri(InitWindow.UIFolder + "\\Playback\\Mute_P.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                imTSMute.Source = oImage;
            }
        }

        private void imTSMute_MouseLeave(object sender, MouseEventArgs e)
        {
            if (isTSMute)
            {
                Uri oUri = new Uri(InitWindow.UIFolder + "\\Playback\\Mute.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                imTSMute.Source = oImage;
            }
            else
            {
                Uri oUri = new Uri(InitWindow.UIFolder + "\\Playback\\Volume.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                imTSMute.Source = oImage;
            }
        }

        private void imTSMute_MouseEnter(object sender, MouseEventArgs e)
        {
            if (isTSMute)
            {
                Uri oUri = new Uri(InitWindow.UIFolder + "\\Playback\\Mute_O.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                imTSMute.Source = oImage;
            }
            else
            {
                Uri oUri = new Uri(InitWindow.UIFolder + "\\Playback\\Volume_O.png", UriKind.Absolute);
                System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
                imTSMute.Source = oImage;
            }
        }

        /// <summary>
        /// Stores the result of SetTSMute(0) in isTSMute but does not touch the picture. The new
        /// state appears on the next enter, leave or press. Without a tuner or digitalTV, isTSMute
        /// keeps its old value.
        /// </summary>
        private void imTSMute_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (DtunerID != -1 && InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].digitalTV != null)
            {
                if (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].SetTSMute(0))
                {
                    isTSMute = true;
                }
                else
                {
                    isTSMute = false;
                }
            }
        }

        /// <summary>
        /// Display-ratio button. Its pictures follow the common pattern.
        /// </summary>
        private void imRatio_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Ratio_P.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imRatio.Source = oImage;
        }

        private void imRatio_MouseLeave(object sender, MouseEventArgs e)
        {

            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Ratio.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imRatio.Source = oImage;
        }

        private void imRatio_MouseEnter(object sender, MouseEventArgs e)
        {

            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Ratio_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imRatio.Source = oImage;
        }

        private void imRatio_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Ratio_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imRatio.Source = oImage;
            // Calls SwitchRatio on the tuner form with no guard.
            InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].SwitchRatio();
        }

        /// <summary>
        /// EPG button. Its pictures follow the common pattern.
        /// </summary>
        private void imEPG_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\EPG_P.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imEPG.Source = oImage;
        }

        private void imEPG_MouseLeave(object sender, MouseEventArgs e)
        {

            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\EPG.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imEPG.Source = oImage;
        }

        private void imEPG_MouseEnter(object sender, MouseEventArgs e)
        {

            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\EPG_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imEPG.Source = oImage;
        }

        private void imEPG_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\EPG_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imEPG.Source = oImage;
            // Opens the EPG form at System.Windows.Forms.Cursor.Position. That position is in
            // screen pixels, not WPF device-independent units, so on a scaled display the two
            // differ.
            InitWindow.StartForm.wpfEPG.ShowEPGForm(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y);
        }

        /// <summary>
        /// Channel-recall button. Its pictures follow the common pattern.
        /// </summary>
        private void imRecall_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Recall_P.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imRecall.Source = oImage;
        }

        private void imRecall_MouseLeave(object sender, MouseEventArgs e)
        {

            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Recall.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imRecall.Source = oImage;
        }

        private void imRecall_MouseEnter(object sender, MouseEventArgs e)
        {

            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Recall_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imRecall.Source = oImage;
        }

        /// <summary>
        /// Recalls the channel by giving the tuner form's Key_Up a synthetic Windows Forms key
        /// event for Keys.Back. This button therefore runs whatever Key_Up does for that key.
        /// </summary>
        private void imRecall_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Recall_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imRecall.Source = oImage;

            System.Windows.Forms.KeyEventArgs e1 = new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Back);
            InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].Key_Up(e1);
        }

        /// <summary>
        /// Second teletext button, loaded with Teletext_ON by LoadImage.
        /// </summary>
        private void imTT_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\teletext_P.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imTT.Source = oImage;
        }

        /// <summary>
        /// Calls SetTeletext without changing the picture, so the pressed picture stays until the
        /// pointer leaves.
        /// </summary>
        private void imTT_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].SetTeletext();
        }

        /// <summary>
        /// Leave always restores Teletext_ON, whatever isTeletextMode holds.
        /// </summary>
        private void imTT_MouseLeave(object sender, MouseEventArgs e)
        {

            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Teletext_ON.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imTT.Source = oImage;
        }

        private void imTT_MouseEnter(object sender, MouseEventArgs e)
        {

            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\teletext_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imTT.Source = oImage;
        }

        /// <summary>
        /// Teletext red key. Like the other colour keys, release restores the base picture rather
        /// than the hover one.
        /// </summary>
        private void imTTRed_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Red_P.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imTTRed.Source = oImage;
        }

        private void imTTRed_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Red.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imTTRed.Source = oImage;
        }

        private void imTTRed_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Red_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imTTRed.Source = oImage;
        }

        /// <summary>
        /// Restores Red.png, then sends the key through setRedKey.
        /// </summary>
        private void imTTRed_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Red.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imTTRed.Source = oImage;
            InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].setRedKey();
        }

        /// <summary>
        /// Teletext green key, on the same scheme as red.
        /// </summary>
        private void imTTGreen_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Green_P.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imTTGreen.Source = oImage;
        }

        private void imTTGreen_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Green.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imTTGreen.Source = oImage;
        }

        private void imTTGreen_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Green_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imTTGreen.Source = oImage;
        }

        private void imTTGreen_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Green.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imTTGreen.Source = oImage;
            // Sends the green key through setGreenKey.
            InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].setGreenKey();
        }

        /// <summary>
        /// Teletext yellow key, on the same scheme as red.
        /// </summary>
        private void imTTYellow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Yellow_P.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imTTYellow.Source = oImage;
        }

        private void imTTYellow_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Yellow.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imTTYellow.Source = oImage;
        }

        private void imTTYellow_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Yellow_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imTTYellow.Source = oImage;
        }

        private void imTTYellow_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Yellow.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imTTYellow.Source = oImage;
            // Sends the yellow key through setYellowKey.
            InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].setYellowKey();
        }

        /// <summary>
        /// Teletext blue key, on the same scheme as red.
        /// </summary>
        private void imTTBlue_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Blue_P.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imTTBlue.Source = oImage;
        }

        private void imTTBlue_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Blue.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imTTBlue.Source = oImage;
        }

        private void imTTBlue_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Blue_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imTTBlue.Source = oImage;
        }

        private void imTTBlue_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Blue.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imTTBlue.Source = oImage;
            // Sends the blue key through setBlueKey.
            InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].setBlueKey();
        }

        /// <summary>
        /// Multi-sound button, which LoadImage makes visible only for the JP country code or 852.
        /// </summary>
        private void imLRSap_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Sap_LR_P.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imLRSap.Source = oImage;
        }

        private void imLRSap_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Sap_LR.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imLRSap.Source = oImage;
        }

        private void imLRSap_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Sap_LR_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imLRSap.Source = oImage;
        }

        /// <summary>
        /// Shows the hover picture, then calls SetLRSAP only when DtunerID is not -1. The picture
        /// changes even when it is -1.
        /// </summary>
        private void imLRSap_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri oUri = new Uri(InitWindow.UIFolder + "\\TVR\\Sap_LR_O.png", UriKind.Absolute);
            System.Windows.Media.ImageSource oImage = new BitmapImage(oUri);
            imLRSap.Source = oImage;
            if (DtunerID != -1)
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].SetLRSAP();
            }
        }
    }
}
