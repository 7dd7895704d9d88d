/*
 * Runs a playback control bar window for one entry of InitWindow.MainPanel.PbFile, picked by
 * PlayID, where -1 means no entry and every PbFile access sits behind that check. The constructor
 * wires four mouse handlers to each image button: enter shows the _O image, press shows _P, leave
 * restores the plain, _D or _On image from current state, and release acts on the PbFile entry. A
 * 200 ms DispatcherTimer polls the player, writes the elapsed and total time to a label on
 * InitWindow.StartForm, moves the position slider, and at the end of a file repeats it, stops and
 * rewinds, or steps through playlist.lst. The timer and the handlers share the PlayID, bRepeat,
 * bListPlay, isMute and slider-drag fields, all on the dispatcher thread.
 */
using System;
using System.Windows;
using TalviVelUtility;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.IO;
using System.Timers;
using Microsoft.Win32;


namespace VelneBex.Playback
{
    /// <summary>
    /// PControlForm.xaml 的互動邏輯
    /// </summary>
    public partial class PControlForm : Window
    {
        /// <summary>
        /// Index into InitWindow.MainPanel.PbFile of the file this bar controls. It stays -1 until
        /// a caller assigns it, so the timer that starts in the constructor does nothing until
        /// then. LoadImage also reads it, so the next, previous, mute and multi-sound images are
        /// only set up if PlayID is assigned before LoadImage runs.
        /// </summary>
        public int PlayID = -1;

        /// <summary>
        /// Must be true for the timer to act at the end of a file when TotalFileCount is above 1;
        /// if it is false in that case, reaching the end does nothing at all, not even the
        /// single-file stop or repeat. Nothing in this class sets it.
        /// </summary>
        public bool bListPlay;
        /// <summary>
        /// Public; the tick handler turns it off before every PlayBackInit, and in this class only
        /// the constructor turns it on.
        /// </summary>
        public DispatcherTimer tmPlayState;

        /// <summary>
        /// Chooses which volume image the hover and press handlers show. It is assigned only from
        /// the result of Mute(0) on click, while LoadImage takes the first volume image from the
        /// entry's isMuteMode instead.
        /// </summary>
        public bool isMute = false;
        /// <summary>
        /// Flipped by the repeat button and read at the end of each file: in the single-file branch
        /// it makes the tick stop and replay, and in the list branch it wraps from the last entry
        /// back to entry 1 instead of stopping.
        /// </summary>
        public bool bRepeat = false;

        /// <summary>
        /// Chooses the seek target after an end-of-playback stop, position 1 when true and 0 when
        /// false; the list branch and the single-file branch of the tick both apply it.
        /// </summary>
        public bool bRealtek1seq = false;

        /// <summary>
        /// True from the slider's PreviewMouseLeftButtonDown until its PreviewMouseLeftButtonUp;
        /// while it is set the timer leaves sliderPosition.Value alone, so polling does not pull
        /// the thumb back under the user's drag.
        /// </summary>
        public bool SliderPositionMovingFlag = false;

        /// <summary>
        /// Sets the window background, starts the polling timer and hooks up every button and
        /// slider handler. The timer starts here, before any caller can have set PlayID, which is
        /// harmless because each tick checks PlayID first.
        /// </summary>
        public PControlForm()
        {
            InitializeComponent();

            // AllowsTransparency can only be changed before the window is first shown, so it is
            // decided in the constructor. With transparency the background is cleared; without it,
            // ControlBar.png from the TVR skin folder is drawn in imBack when that file exists,
            // and otherwise MainPanel's BackgroundColor fills the window.
            if (InitWindow.MainPanel.isTranspatent)
            {
                AllowsTransparency = true;
                this.Background = Brushes.Transparent;
            }
            else
            {
                AllowsTransparency = false;
                // This image is checked with File.Exists before a BitmapImage is built; the
                // Playback images in LoadImage get no such check and depend on LoadImage's try
                // block.
                if (File.Exists(InitWindow.UIFolder + "\\TVR\\ControlBar.png"))
                {
                    Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\ControlBar.png", UriKind.Absolute);
                    ImageSource imgsrc = new BitmapImage(uri);
                    imBack.Source = imgsrc;
                }
                else
                    this.Background = InitWindow.MainPanel.BackgroundColor;
            }

            // A DispatcherTimer raises Tick on the thread that created it, the window's UI thread,
            // so the tick can write to controls directly; at 200 ms it runs about five times a
            // second, and the label and slider may trail playback by up to that interval.
            tmPlayState = new System.Windows.Threading.DispatcherTimer();
            tmPlayState.Interval = new TimeSpan(0, 0, 0,0,200);
            tmPlayState.Tick += new EventHandler(tmPlayState_Tick);
            tmPlayState.IsEnabled = true;

            // Every image button gets the same four handlers: enter, leave, press and release,
            // with only the release calling into the PbFile entry.
            imPlay.MouseLeftButtonUp += new MouseButtonEventHandler(imPlay_MouseLeftButtonUp);
            imPlay.MouseEnter += new System.Windows.Input.MouseEventHandler(imPlay_MouseEnter);
            imPlay.MouseLeave += new System.Windows.Input.MouseEventHandler(imPlay_MouseLeave);
            imPlay.MouseLeftButtonDown += new MouseButtonEventHandler(imPlay_MouseLeftButtonDown);

            imStop.MouseLeftButtonUp += new MouseButtonEventHandler(imStop_MouseLeftButtonUp);
            imStop.MouseEnter += new System.Windows.Input.MouseEventHandler(imStop_MouseEnter);
            imStop.MouseLeave += new System.Windows.Input.MouseEventHandler(imStop_MouseLeave);
            imStop.MouseLeftButtonDown += new MouseButtonEventHandler(imStop_MouseLeftButtonDown);

            imRatio.MouseLeftButtonUp+=new MouseButtonEventHandler(imRatio_MouseLeftButtonUp);
            imRatio.MouseEnter += new System.Windows.Input.MouseEventHandler(imRatio_MouseEnter);
            imRatio.MouseLeave += new System.Windows.Input.MouseEventHandler(imRatio_MouseLeave);
            imRatio.MouseLeftButtonDown += new MouseButtonEventHandler(imRatio_MouseLeftButtonDown);

            imRepeat.MouseLeftButtonUp += new MouseButtonEventHandler(imRepeat_MouseLeftButtonUp);
            imRepeat.MouseEnter += new System.Windows.Input.MouseEventHandler(imRepeat_MouseEnter);
            imRepeat.MouseLeave += new System.Windows.Input.MouseEventHandler(imRepeat_MouseLeave);
            imRepeat.MouseLeftButtonDown += new MouseButtonEventHandler(imRepeat_MouseLeftButtonDown);
            
            imVolDown.MouseLeftButtonUp += new MouseButtonEventHandler(imVolDown_MouseLeftButtonUp);
            imVolDown.MouseEnter += new System.Windows.Input.MouseEventHandler(imVolDown_MouseEnter);
            imVolDown.MouseLeave += new System.Windows.Input.MouseEventHandler(imVolDown_MouseLeave);
            imVolDown.MouseLeftButtonDown += new MouseButtonEventHandler(imVolDown_MouseLeftButtonDown);

            imVolUp.MouseLeftButtonUp += new MouseButtonEventHandler(imVolUp_MouseLeftButtonUp);
            imVolUp.MouseEnter += new System.Windows.Input.MouseEventHandler(imVolUp_MouseEnter);
            imVolUp.MouseLeave += new System.Windows.Input.MouseEventHandler(imVolUp_MouseLeave);
            imVolUp.MouseLeftButtonDown += new MouseButtonEventHandler(imVolUp_MouseLeftButtonDown);

            imVolume.MouseLeftButtonUp += new MouseButtonEventHandler(imVolume_MouseLeftButtonUp);
            imVolume.MouseEnter += new System.Windows.Input.MouseEventHandler(imVolume_MouseEnter);
            imVolume.MouseLeave += new System.Windows.Input.MouseEventHandler(imVolume_MouseLeave);
            imVolume.MouseLeftButtonDown += new MouseButtonEventHandler(imVolume_MouseLeftButtonDown);

            imBackward.MouseLeftButtonUp += new MouseButtonEventHandler(imBackward_MouseLeftButtonUp);
            imBackward.MouseEnter += new System.Windows.Input.MouseEventHandler(imBackward_MouseEnter);
            imBackward.MouseLeave += new System.Windows.Input.MouseEventHandler(imBackward_MouseLeave);
            imBackward.MouseLeftButtonDown += new MouseButtonEventHandler(imBackward_MouseLeftButtonDown);

            imForward.MouseLeftButtonUp += new MouseButtonEventHandler(imForward_MouseLeftButtonUp);
            imForward.MouseEnter += new System.Windows.Input.MouseEventHandler(imForward_MouseEnter);
            imForward.MouseLeave += new System.Windows.Input.MouseEventHandler(imForward_MouseLeave);
            imForward.MouseLeftButtonDown += new MouseButtonEventHandler(imForward_MouseLeftButtonDown);

            imPreviousFile.MouseLeftButtonUp += new MouseButtonEventHandler(imPreviousFile_MouseLeftButtonUp);
            imPreviousFile.MouseEnter += new System.Windows.Input.MouseEventHandler(imPreviousFile_MouseEnter);
            imPreviousFile.MouseLeave += new System.Windows.Input.MouseEventHandler(imPreviousFile_MouseLeave);
            imPreviousFile.MouseLeftButtonDown += new MouseButtonEventHandler(imPreviousFile_MouseLeftButtonDown);

            imNextFile.MouseLeftButtonUp += new MouseButtonEventHandler(imNextFile_MouseLeftButtonUp);
            imNextFile.MouseEnter += new System.Windows.Input.MouseEventHandler(imNextFile_MouseEnter);
            imNextFile.MouseLeave += new System.Windows.Input.MouseEventHandler(imNextFile_MouseLeave);
            imNextFile.MouseLeftButtonDown += new MouseButtonEventHandler(imNextFile_MouseLeftButtonDown);

            imSwitchChannel.MouseLeftButtonUp += new MouseButtonEventHandler(imSwitchChannel_MouseLeftButtonUp);
            imSwitchChannel.MouseEnter += new System.Windows.Input.MouseEventHandler(imSwitchChannel_MouseEnter);
            imSwitchChannel.MouseLeave += new System.Windows.Input.MouseEventHandler(imSwitchChannel_MouseLeave);
            imSwitchChannel.MouseLeftButtonDown += new MouseButtonEventHandler(imSwitchChannel_MouseLeftButtonDown);

            imSwitchAudio.MouseLeftButtonUp += new MouseButtonEventHandler(imSwitchAudio_MouseLeftButtonUp);
            imSwitchAudio.MouseEnter += new System.Windows.Input.MouseEventHandler(imSwitchAudio_MouseEnter);
            imSwitchAudio.MouseLeave += new System.Windows.Input.MouseEventHandler(imSwitchAudio_MouseLeave);
            imSwitchAudio.MouseLeftButtonDown += new MouseButtonEventHandler(imSwitchAudio_MouseLeftButtonDown);

            imSubtitle.MouseLeftButtonUp += new MouseButtonEventHandler(imSubtitle_MouseLeftButtonUp);
            imSubtitle.MouseEnter += new System.Windows.Input.MouseEventHandler(imSubtitle_MouseEnter);
            imSubtitle.MouseLeave += new System.Windows.Input.MouseEventHandler(imSubtitle_MouseLeave);
            imSubtitle.MouseLeftButtonDown += new MouseButtonEventHandler(imSubtitle_MouseLeftButtonDown);

            imLRSap.MouseLeftButtonUp += new MouseButtonEventHandler(imLRSap_MouseLeftButtonUp);
            imLRSap.MouseEnter += new System.Windows.Input.MouseEventHandler(imLRSap_MouseEnter);
            imLRSap.MouseLeave += new System.Windows.Input.MouseEventHandler(imLRSap_MouseLeave);
            imLRSap.MouseLeftButtonDown += new MouseButtonEventHandler(imLRSap_MouseLeftButtonDown);

            // Loaded sets the slider's range and, for continuous playback, restores the saved
            // position.
            sliderPosition.Loaded += new RoutedEventHandler(sliderPosition_Loaded);
            // Preview events are used because the slider's thumb marks the plain left-button
            // events handled during a drag, so handlers on the bubbling events would not reliably
            // run.
            sliderPosition.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(sliderPosition_MouseLeftButtonUp);
            sliderPosition.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(sliderPosition_MouseLeftButtonDown);
        }

        /// <summary>
        /// Loads the button images when the window loads, so a PlayID assigned after construction
        /// but before loading is seen by LoadImage.
        /// </summary>
        private void ControlWindow_Loaded(object sender, RoutedEventArgs e)
        {
            LoadImage();
        }

        /// <summary>
        /// Sets each button's tooltip from the language table, passing a key and English text per
        /// button. The play button's enter, leave and press handlers later replace its tooltip with
        /// Play or Pause by playback state, so the value set here for it lasts only until the mouse
        /// first reaches it.
        /// </summary>
        public void ResetLanguage()
        {
            imPlay.ToolTip = Utility.GetLanuageString("Play", "Play");
            imStop.ToolTip = Utility.GetLanuageString("Stop", "Stop");
            imRatio.ToolTip = Utility.GetLanuageString("DisplayRatio", "Display Ratio");
            imRepeat.ToolTip = Utility.GetLanuageString("Repeat", "Repeat");
            imVolume.ToolTip = Utility.GetLanuageString("Mute", "Mute");

            imVolUp.ToolTip = Utility.GetLanuageString("VolumeUp", "Volume Up");

            imVolDown.ToolTip = Utility.GetLanuageString("VolumeDown", "Volume Down");

            imBackward.ToolTip = Utility.GetLanuageString("Backward", "Backward");

            imForward.ToolTip = Utility.GetLanuageString("Forward", "Forward");

            imNextFile.ToolTip = Utility.GetLanuageString("NextFile", "NextFile");

            imPreviousFile.ToolTip = Utility.GetLanuageString("PreviousFile", "Previous File");

            imSwitchChannel.ToolTip = Utility.GetLanuageString("SwitchTSChannel", "Switch TS Channel");

            imSwitchAudio.ToolTip = Utility.GetLanuageString("SwitchAudio", "Switch Audio");


            imSubtitle.ToolTip = Utility.GetLanuageString("Subtitle", "Subtitle");
            // The multi-sound tooltip is set even when LoadImage collapses that button.
            imLRSap.ToolTip = Utility.GetLanuageString("LRSAP", "Multi Sound");
        }


        
        

        /// <summary>
        /// Sets each button's starting image from the Playback skin folder. All loads share one try
        /// block, so the first exception skips every image after it and is only logged through
        /// WriteErrorMessage, while buttons handled before the failure keep their new images.
        /// </summary>
        public void LoadImage()
        {
            try
            {
                //======播放、暫停==========
                Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Pause.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);

                // The play button starts on Pause.png, the image it shows while playing; from then
                // on the mouse handlers pick its image from the entry's isPlay.
                imPlay.Source = imgsrc;

                //======停止========
                uri = new Uri(InitWindow.UIFolder + "\\Playback\\Stop.png", UriKind.Absolute);
                imgsrc = new BitmapImage(uri);

                imStop.Source = imgsrc;

                //======訊號比例========
                uri = new Uri(InitWindow.UIFolder + "\\Playback\\Ratio.png", UriKind.Absolute);
                imgsrc = new BitmapImage(uri);

                imRatio.Source = imgsrc;

                //======重複設定========
                uri = new Uri(InitWindow.UIFolder + "\\Playback\\NoRepeat.png", UriKind.Absolute);
                imgsrc = new BitmapImage(uri);

                imRepeat.Source = imgsrc;

                //======聲音調大========
                uri = new Uri(InitWindow.UIFolder + "\\Playback\\VolumeUp.png", UriKind.Absolute);
                imgsrc = new BitmapImage(uri);

                imVolUp.Source = imgsrc;

                //======聲音調小========
                uri = new Uri(InitWindow.UIFolder + "\\Playback\\VolumeDown.png", UriKind.Absolute);
                imgsrc = new BitmapImage(uri);

                imVolDown.Source = imgsrc;

                //======緩衝========
                uri = new Uri(InitWindow.UIFolder + "\\Playback\\Backward.png", UriKind.Absolute);
                imgsrc = new BitmapImage(uri);

                imBackward.Source = imgsrc;

                //======快轉========
                uri = new Uri(InitWindow.UIFolder + "\\Playback\\Forward.png", UriKind.Absolute);
                imgsrc = new BitmapImage(uri);

                imForward.Source = imgsrc;

                // Without a PlayID the next, previous, volume and multi-sound images are left
                // unset, since every branch inside reads the PbFile entry.
                if (PlayID != -1)
                {
                    // The previous button starts disabled and next is enabled only when the list
                    // has more than one file; PlayForm then sets both from the list position.
                    if (InitWindow.MainPanel.PbFile[PlayID].TotalFileCount > 1)
                    {
                        //======下一首========
                        uri = new Uri(InitWindow.UIFolder + "\\Playback\\NextFile.png", UriKind.Absolute);
                        imgsrc = new BitmapImage(uri);

                        imNextFile.Source = imgsrc;
                        imNextFile.IsEnabled = true;

                        //======上一首========
                        uri = new Uri(InitWindow.UIFolder + "\\Playback\\PreviousFile_D.png", UriKind.Absolute);
                        imgsrc = new BitmapImage(uri);

                        imPreviousFile.Source = imgsrc;
                        imPreviousFile.IsEnabled = false;

                    }
                    else
                    {
                        //======下一首========
                        uri = new Uri(InitWindow.UIFolder + "\\Playback\\NextFile_D.png", UriKind.Absolute);
                        imgsrc = new BitmapImage(uri);

                        imNextFile.Source = imgsrc;
                        imNextFile.IsEnabled = false;

                        //======上一首========
                        uri = new Uri(InitWindow.UIFolder + "\\Playback\\PreviousFile_D.png", UriKind.Absolute);
                        imgsrc = new BitmapImage(uri);

                        imPreviousFile.Source = imgsrc;
                        imPreviousFile.IsEnabled = false;
                    }

                    //======靜音========
                    if (!InitWindow.MainPanel.PbFile[PlayID].isMuteMode)
                    {
                        // Volume.png or Mute.png follows the entry's isMuteMode here, not this
                        // window's isMute field.
                        uri = new Uri(InitWindow.UIFolder + "\\Playback\\Volume.png", UriKind.Absolute);
                        imgsrc = new BitmapImage(uri);

                        imVolume.Source = imgsrc;
                    }
                    else
                    {
                        uri = new Uri(InitWindow.UIFolder + "\\Playback\\Mute.png", UriKind.Absolute);
                        imgsrc = new BitmapImage(uri);

                        imVolume.Source = imgsrc;
                    }

                    // The multi-sound button is shown only when CountryCode equals
                    // TImportDLL.LANGUAGE_CODE.JP or 852; otherwise it is Collapsed, so it takes
                    // no layout space.
                    if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP || InitWindow.MainPanel.CountryCode == 852)
                    {
                        //======左右音道========
                        imLRSap.Visibility = Visibility.Visible;
                        uri = new Uri(InitWindow.UIFolder + "\\Playback\\sap_LR.png", UriKind.Absolute);
                        imgsrc = new BitmapImage(uri);

                        imLRSap.Source = imgsrc;
                    }
                    else
                    {
                        imLRSap.Visibility = Visibility.Collapsed;
                    }
                }

                //======數位轉頻========
                uri = new Uri(InitWindow.UIFolder + "\\Playback\\SwitchTSChannel.png", UriKind.Absolute);
                imgsrc = new BitmapImage(uri);

                imSwitchChannel.Source = imgsrc;


                //======數位音訊========
                uri = new Uri(InitWindow.UIFolder + "\\Playback\\SwitchTSAudio.png", UriKind.Absolute);
                imgsrc = new BitmapImage(uri);

                imSwitchAudio.Source = imgsrc;

                // CountryCode 1 or 82 selects the close-caption image and any other code the
                // subtitle image. Every subtitle handler and both switch handlers use the same
                // test to choose between SetCloseCaption and SetSubtitle, so the image family and
                // the call always match.
                if (1 == InitWindow.MainPanel.CountryCode || 82 == InitWindow.MainPanel.CountryCode)
                {
                    //============Close Caption=======
                    uri = new Uri(InitWindow.UIFolder + "\\Playback\\CloseCaption.png", UriKind.Absolute);
                }
                else
                {
                    //============Subtitle=======
                    uri = new Uri(InitWindow.UIFolder + "\\Playback\\Subtitle.png", UriKind.Absolute);
                }

                // Both branches only choose the uri, so a single BitmapImage is built here for
                // whichever was picked.
                imgsrc = new BitmapImage(uri);
                imSubtitle.Source = imgsrc;

            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("Play ControlWindow_Loaded error: " + ex.Message);
            }
        }

        /// <summary>
        /// Seeks the player to the slider value, truncated to int; the slider runs from 0 to
        /// TotalDuration - 1 once sliderPosition_Loaded has run.
        /// </summary>
        private void sliderPosition_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            if (PlayID != -1)
                InitWindow.MainPanel.PbFile[PlayID].pl.setPosition((int)sliderPosition.Value);
        }

        /// <summary>
        /// Seeks to the slider's value when mouse capture ends, the same call the button-up handler
        /// makes.
        /// </summary>
        private void sliderPosition_LostMouseCapture(object sender, MouseEventArgs e)
        {
            if (PlayID != -1)
                InitWindow.MainPanel.PbFile[PlayID].pl.setPosition((int)sliderPosition.Value);
        }

        /// <summary>
        /// Only raises the drag flag; this handler does not seek, the seek happens on button-up.
        /// </summary>
        private void sliderPosition_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Utility.OutputDebugMessage("sliderPosition_MouseLeftButtonDown");
            SliderPositionMovingFlag = true;
        }

        /// <summary>
        /// The seek is sent before the flag clears; from the next tick on, the slider again follows
        /// whatever position the player reports.
        /// </summary>
        private void sliderPosition_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (PlayID != -1)
                InitWindow.MainPanel.PbFile[PlayID].pl.setPosition((int)sliderPosition.Value);
            SliderPositionMovingFlag = false;

            Utility.OutputDebugMessage("sliderPosition_MouseLeftButtonUp");
        }

        /// <summary>
        /// Sets Maximum to TotalDuration - 1, the same threshold the timer treats as the end: with
        /// TotalDuration 120 the slider runs 0 to 119 and a reported position of 119 ends the file.
        /// With bContinuous set it also resumes from the PLPosition value stored under
        /// InitWindow.RegKey in HKEY_CURRENT_USER.
        /// </summary>
        private void sliderPosition_Loaded(object sender, RoutedEventArgs e)
        {
            if (PlayID != -1)
                sliderPosition.Maximum = InitWindow.MainPanel.PbFile[PlayID].TotalDuration - 1;

            if (PlayID != -1 && InitWindow.MainPanel.PbFile[PlayID].bContinuous)
            {
                // If the key does not exist OpenSubKey returns null and playback resumes at 0; a
                // stored value that Convert.ToInt32 cannot convert throws out of this Loaded
                // handler.
                RegistryKey R_local = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                int iPosition = 0;

                if (R_local != null)
                    iPosition = Convert.ToInt32(R_local.GetValue("PLPosition", 0));

                // The player is seeked first and the slider set to the same value, so the thumb
                // shows the resumed point before the first tick reports it.
                InitWindow.MainPanel.PbFile[PlayID].pl.setPosition(iPosition);

                sliderPosition.Value = iPosition;
            }
        }


        /// <summary>
        /// Polls the player, refreshes the time label and slider, and handles the end of the
        /// current file. With more than one file it can advance to the next playlist.lst entry,
        /// wrap to the first, or stop; with one file it replays when bRepeat is set and otherwise
        /// stops and rewinds. Nothing happens while PlayID is -1, and with a null player only the
        /// playlist reader is opened and disposed.
        /// </summary>
        private void tmPlayState_Tick(object sender, EventArgs e)
        {
            int iCurPosition = 0;
            int iDuration = 0;

            if (PlayID != -1)
            {
                // playlist.lst is opened through GetIniFile on every tick that has a PlayID, even
                // when no advance follows. Entries are looked up by the 1-based PlayOrder, using
                // the order number as section name and fullname as key.
                TalviVel.GetIniFile k = new TalviVel.GetIniFile(InitWindow.SettingFolder + "playlist.lst");

                if (InitWindow.MainPanel.PbFile[PlayID].pl != null)
                {
                    // getPlaybackInfo fills both values through out parameters; the arithmetic
                    // below treats them as whole seconds.
                    InitWindow.MainPanel.PbFile[PlayID].pl.getPlaybackInfo(out iCurPosition, out iDuration);

                    Utility.OutputDebugMessage("tmPlayState_Tick Curpos:" + iCurPosition.ToString() + ", Duration:" + iDuration.ToString());

                    int CurrentSec = 0;
                    int CurrentMin = 0;
                    int CurrentHr = 0;

                    int TotalSec = 0;
                    int TotalMin = 0;
                    int TotalHr = 0;

                    // Splits each value into hours, minutes and seconds. For 3725: seconds 3725 %
                    // 60 = 5, minutes (3720 / 60) % 60 = 62 % 60 = 2, hours 62 / 60 = 1, shown as
                    // 01:02:05. Hours are not capped; {0:00} only pads to at least two digits, so
                    // 100 hours prints as 100.
                    CurrentSec = iCurPosition % 60;

                    CurrentMin = ((iCurPosition - CurrentSec) / 60) % 60;

                    CurrentHr = ((iCurPosition - CurrentSec) / 60) / 60;

                    TotalSec = iDuration % 60;

                    TotalMin = ((iDuration - TotalSec) / 60) % 60;

                    TotalHr = ((iDuration - TotalSec) / 60) / 60;
                    
                    // The label lives on InitWindow.StartForm, so this tick writes into another
                    // window's control.
                    InitWindow.StartForm.lbPlay.Content = string.Format("{0:00}:{1:00}:{2:00} / {3:00}:{4:00}:{5:00}", CurrentHr, CurrentMin, CurrentSec, TotalHr, TotalMin, TotalSec);

                    // Skipped during a drag so the thumb stays where the user holds it; the time
                    // label above still updates.
                    if (!SliderPositionMovingFlag)
                        sliderPosition.Value = iCurPosition;


                    // More than one file routes the end of a file through the playlist; a count of
                    // one or less falls to the single-file branch below.
                    if (InitWindow.MainPanel.PbFile[PlayID].TotalFileCount > 1)
                    {
                        // In list mode the advance fires once the reported position is within
                        // one second of TotalDuration and bListPlay is set, the same margin as
                        // the single-file branch further down.
                        if (iCurPosition >= InitWindow.MainPanel.PbFile[PlayID].TotalDuration - 1 && bListPlay)
                        {
                            // At the last entry: with bRepeat the order wraps to 1 and the code
                            // below reloads entry 1. Without it playback stops, the player seeks
                            // to 0 or 1 by bRealtek1seq, the slider resets and PlayOrder returns
                            // to 1, then the tick returns early, so no file is loaded and the
                            // button images below are left as they were.
                            if (InitWindow.MainPanel.PbFile[PlayID].TotalFileCount == InitWindow.MainPanel.PbFile[PlayID].PlayOrder)
                            {
                                if (bRepeat)
                                    InitWindow.MainPanel.PbFile[PlayID].PlayOrder = 1;
                                else
                                {
                                    InitWindow.MainPanel.PbFile[PlayID].Stop();

                                    //NGR_1Seq (Realtek限定)
                                    if (bRealtek1seq)
                                        InitWindow.MainPanel.PbFile[PlayID].pl.setPosition(1);
                                    else
                                        InitWindow.MainPanel.PbFile[PlayID].pl.setPosition(0);

                                    sliderPosition.Value = 0;

                                    InitWindow.MainPanel.PbFile[PlayID].PlayOrder = 1;
                                    return;
                                }
                            }
                            else
                                InitWindow.MainPanel.PbFile[PlayID].PlayOrder = InitWindow.MainPanel.PbFile[PlayID].PlayOrder + 1;

                            // PlayOrder equals 1 here after the bRepeat wrap above, so the first
                            // branch reloads entry 1; the else that only stops the timer covers a
                            // PlayOrder of 0 before the increment. With three files, the end of
                            // entry 3 under bRepeat gives PlayOrder 1 and reloads entry 1, while
                            // the end of entry 1 gives PlayOrder 2 and the next branch loads entry
                            // 2.
                            if (InitWindow.MainPanel.PbFile[PlayID].PlayOrder == 1)
                            {
                                if (bRepeat)
                                {
                                    // The entry's path comes from the fullname key of the section
                                    // named after the order number.
                                    int order = InitWindow.MainPanel.PbFile[PlayID].PlayOrder;
                                    String sOrder = order.ToString();

                                    string sFileName = k.GetStrValue("list", sOrder, string.Empty);

                                    sFileName = k.GetStrValue(sOrder.ToString(), "fullname", string.Empty);

                                    // Polling stops before PlayBackInit, so no further tick runs
                                    // this end-of-file check against the old file's position;
                                    // nothing in this class turns the timer back on.
                                    tmPlayState.IsEnabled = false;

                                    InitWindow.MainPanel.PbFile[PlayID].PlayBackInit(sFileName);
                                }
                                else
                                    tmPlayState.IsEnabled = false;
                            }
                            else if (InitWindow.MainPanel.PbFile[PlayID].PlayOrder <= InitWindow.MainPanel.PbFile[PlayID].TotalFileCount)
                            {
                                // Ordinary advance with PlayOrder already incremented: with three
                                // files, finishing entry 2 arrives here with PlayOrder 3 and loads
                                // the fullname from section 3.
                                int order = InitWindow.MainPanel.PbFile[PlayID].PlayOrder;
                                String sOrder = order.ToString();

                                string sFileName = k.GetStrValue("list", sOrder, string.Empty);

                                sFileName = k.GetStrValue(sOrder.ToString(), "fullname", string.Empty);

                                // Same order as the repeat case: polling stops first, then
                                // PlayBackInit receives the looked-up path.
                                tmPlayState.IsEnabled = false;

                                InitWindow.MainPanel.PbFile[PlayID].PlayBackInit(sFileName);
                            }
                            else
                                InitWindow.MainPanel.PbFile[PlayID].PlayOrder = InitWindow.MainPanel.PbFile[PlayID].TotalFileCount;

                            // Updates both this window's buttons and the entry's msiPreviousFile
                            // and msiNextFile items, which take System.Drawing images from the
                            // same skin folder, so both sets agree. At the last entry previous is
                            // enabled and next disabled, at entry 1 the reverse, and in between
                            // both are enabled; the menu items use the Backward and Forward images
                            // where the buttons use PreviousFile and NextFile.
                            if (InitWindow.MainPanel.PbFile[PlayID].PlayOrder == InitWindow.MainPanel.PbFile[PlayID].TotalFileCount)
                            {
                                InitWindow.MainPanel.PbFile[PlayID].msiPreviousFile.Enabled = true;

                                InitWindow.MainPanel.PbFile[PlayID].msiPreviousFile.Image = System.Drawing.Image.FromFile(
                                    InitWindow.UIFolder + "\\Playback\\Backward.png");


                                Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\PreviousFile.png", 
                                    UriKind.Absolute);
                                ImageSource imgsrc = new BitmapImage(uri);

                                imPreviousFile.Source = imgsrc;
                                imPreviousFile.IsEnabled = true;

                                InitWindow.MainPanel.PbFile[PlayID].msiNextFile.Enabled = false;
                                InitWindow.MainPanel.PbFile[PlayID].msiNextFile.Image = System.Drawing.Image.FromFile(
                                    InitWindow.UIFolder + "\\Playback\\Forward_D.png");

                                uri = new Uri(InitWindow.UIFolder + "\\Playback\\NextFile_D.png", 
                                    UriKind.Absolute);
                                imgsrc = new BitmapImage(uri);

                                imNextFile.Source = imgsrc;
                                imNextFile.IsEnabled = false;
                            }
                            else if (InitWindow.MainPanel.PbFile[PlayID].PlayOrder == 1)
                            {
                                // Entry 1, reached after a bRepeat wrap: nothing comes before it,
                                // so previous is disabled and next enabled.
                                InitWindow.MainPanel.PbFile[PlayID].msiPreviousFile.Enabled = false;
                                InitWindow.MainPanel.PbFile[PlayID].msiPreviousFile.Image = System.Drawing.Image.FromFile(
                                    InitWindow.UIFolder + "\\Playback\\Backward_D.png");

                                Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\PreviousFile_D.png", 
                                    UriKind.Absolute);
                                ImageSource imgsrc = new BitmapImage(uri);

                                imPreviousFile.Source = imgsrc;
                                imPreviousFile.IsEnabled = false;

                                InitWindow.MainPanel.PbFile[PlayID].msiNextFile.Enabled = true;
                                InitWindow.MainPanel.PbFile[PlayID].msiNextFile.Image = System.Drawing.Image.FromFile(
                                    InitWindow.UIFolder + "\\Playback\\Forward.png");

                                uri = new Uri(InitWindow.UIFolder + "\\Playback\\NextFile.png", 
                                    UriKind.Absolute);
                                imgsrc = new BitmapImage(uri);

                                imNextFile.Source = imgsrc;
                                imNextFile.IsEnabled = true;
                            }
                            else
                            {
                                // A middle entry, for example 2 of 3: both directions stay
                                // enabled.
                                InitWindow.MainPanel.PbFile[PlayID].msiPreviousFile.Enabled = true;
                                InitWindow.MainPanel.PbFile[PlayID].msiPreviousFile.Image = System.Drawing.Image.FromFile(
                                    InitWindow.UIFolder + "\\Playback\\Backward.png");

                                Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\PreviousFile.png", 
                                    UriKind.Absolute);
                                ImageSource imgsrc = new BitmapImage(uri);

                                imPreviousFile.Source = imgsrc;
                                imPreviousFile.IsEnabled = true;

                                InitWindow.MainPanel.PbFile[PlayID].msiNextFile.Enabled = true;
                                InitWindow.MainPanel.PbFile[PlayID].msiNextFile.Image = System.Drawing.Image.FromFile(
                                    InitWindow.UIFolder + "\\Playback\\Forward.png");

                                uri = new Uri(InitWindow.UIFolder + "\\Playback\\NextFile.png", 
                                    UriKind.Absolute);
                                imgsrc = new BitmapImage(uri);

                                imNextFile.Source = imgsrc;
                                imNextFile.IsEnabled = true;
                            }
                        }
                    }
                    else if (iCurPosition >= InitWindow.MainPanel.PbFile[PlayID].TotalDuration - 1)
                    {
                        // A single file at its end, by the same TotalDuration - 1 threshold. With
                        // bRepeat the file is stopped and played again; any exception from those
                        // calls is only logged, so the tick finishes and a later tick that still
                        // sees the end position runs this branch again.
                        if (bRepeat)
                        {
                            try
                            {
                                InitWindow.MainPanel.PbFile[PlayID].Stop();
                                Utility.OutputDebugMessage("TiVme.InitWindow.MainPanel.PbFile[PlayID] Stop");

                                // Thread.Sleep runs on the dispatcher thread, so the whole window,
                                // including further ticks, waits the 500 ms between Stop and Play.
                                System.Threading.Thread.Sleep(500);

                                InitWindow.MainPanel.PbFile[PlayID].Play();
                                Utility.OutputDebugMessage("TiVme.InitWindow.MainPanel.PbFile[PlayID] Play");
                            }
                            catch (Exception ex)
                            {
                                Utility.OutputDebugMessage("Repeat error: " + ex.Message);
                            }
                        }
                        else
                        {
                            // Without repeat: stop, seek to 0 or 1 by bRealtek1seq, reset the
                            // slider, then set the entry's isPlay to false and put the Play image
                            // back, so the next click on the play button calls Play.
                            InitWindow.MainPanel.PbFile[PlayID].Stop();

                            //NGR_1Seq (Realtek限定)
                            if (bRealtek1seq)
                                InitWindow.MainPanel.PbFile[PlayID].pl.setPosition(1);
                            else
                                InitWindow.MainPanel.PbFile[PlayID].pl.setPosition(0);
                            
                            sliderPosition.Value = 0;

                            if (PlayID != -1)
                            {
                                InitWindow.MainPanel.PbFile[PlayID].isPlay = false;

                                imPlay.ToolTip = Utility.GetLanuageString("Stop", "Stop"); ;
                                Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Play.png", UriKind.Absolute);
                                ImageSource imgsrc = new BitmapImage(uri);

                                imPlay.Source = imgsrc;
                            }
                        }
                    }
                }


                k.Dispose();
            }
        }


        /// <summary>
        /// The volume press image follows this window's isMute, Mute_P while muted and Volume_P
        /// otherwise; the enter and leave handlers below make the same choice with the _O and plain
        /// images.
        /// </summary>
        private void imVolume_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri;
            if (isMute)
                uri = new Uri(InitWindow.UIFolder + "\\Playback\\Mute_P.png", UriKind.Absolute);
            else
                uri = new Uri(InitWindow.UIFolder + "\\Playback\\Volume_P.png", UriKind.Absolute);

            ImageSource imgsrc = new BitmapImage(uri);

            imVolume.Source = imgsrc;
        }

        private void imVolume_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri;
            if (isMute)
                uri = new Uri(InitWindow.UIFolder + "\\Playback\\Mute.png", UriKind.Absolute);
            else
                uri = new Uri(InitWindow.UIFolder + "\\Playback\\Volume.png", UriKind.Absolute);

            ImageSource imgsrc = new BitmapImage(uri);

            imVolume.Source = imgsrc;

        }

        private void imVolume_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri;
            if (isMute)
                uri = new Uri(InitWindow.UIFolder + "\\Playback\\Mute_O.png", UriKind.Absolute);
            else
                uri = new Uri(InitWindow.UIFolder + "\\Playback\\Volume_O.png", UriKind.Absolute);

            ImageSource imgsrc = new BitmapImage(uri);

            imVolume.Source = imgsrc;

        }

        /// <summary>
        /// isMute takes the boolean that Mute(0) returns, so the following leave or enter shows the
        /// matching image; with a null player the click changes nothing, not even isMute. The
        /// release sets no image, so the press image stays until the mouse leaves.
        /// </summary>
        private void imVolume_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (PlayID != -1)
                if (InitWindow.MainPanel.PbFile[PlayID].pl != null)
                    if (InitWindow.MainPanel.PbFile[PlayID].Mute(0))
                        isMute = true;
                    else
                        isMute = false;
        }


        private void imVolUp_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\VolumeUp_P.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);

            imVolUp.Source = imgsrc;
            
        }

        private void imVolUp_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\VolumeUp.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);

            imVolUp.Source = imgsrc;
        }

        private void imVolUp_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\VolumeUp_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);

            imVolUp.Source = imgsrc;
        }

        /// <summary>
        /// Shows the hover image again because the pointer is still on the button, then calls
        /// VolumeChange(true); the volume-down release passes false.
        /// </summary>
        private void imVolUp_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\VolumeUp_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);

            imVolUp.Source = imgsrc;

            if (PlayID != -1)
                InitWindow.MainPanel.PbFile[PlayID].VolumeChange(true);

        }

        private void imVolDown_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\VolumeDown_P.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);

            imVolDown.Source = imgsrc;
        }

        private void imVolDown_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\VolumeDown.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);

            imVolDown.Source = imgsrc;
        }

        private void imVolDown_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\VolumeDown_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);

            imVolDown.Source = imgsrc;
        }

        /// <summary>
        /// Calls VolumeChange(false), the counterpart of the volume-up release.
        /// </summary>
        private void imVolDown_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\VolumeDown_P.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);

            imVolDown.Source = imgsrc;

            if (PlayID != -1)
                InitWindow.MainPanel.PbFile[PlayID].VolumeChange(false);
        }

        /// <summary>
        /// Press, hover and leave images all follow bRepeat: repeat images while on, NoRepeat
        /// images while off.
        /// </summary>
        private void imRepeat_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri;
            if (bRepeat)
                uri = new Uri(InitWindow.UIFolder + "\\Playback\\repeat_P.png", UriKind.Absolute);
            else
                uri = new Uri(InitWindow.UIFolder + "\\Playback\\NoRepeat_P.png", UriKind.Absolute);

            ImageSource imgsrc = new BitmapImage(uri);

            imRepeat.Source = imgsrc;
        }

        private void imRepeat_MouseLeave(object sender, MouseEventArgs e)
        {
             Uri uri;
             if (bRepeat)
                 uri = new Uri(InitWindow.UIFolder + "\\Playback\\repeat.png", UriKind.Absolute);
             else
                 uri = new Uri(InitWindow.UIFolder + "\\Playback\\NoRepeat.png", UriKind.Absolute);

             ImageSource imgsrc = new BitmapImage(uri);

             imRepeat.Source = imgsrc;
        }

        private void imRepeat_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri;
            if (bRepeat)
                uri = new Uri(InitWindow.UIFolder + "\\Playback\\repeat_O.png", UriKind.Absolute);
            else
                uri = new Uri(InitWindow.UIFolder + "\\Playback\\NoRepeat_O.png", UriKind.Absolute);

            ImageSource imgsrc = new BitmapImage(uri);

            imRepeat.Source = imgsrc;
        }

        /// <summary>
        /// Toggles bRepeat only when a PlayID is set, then shows the hover image for the new state;
        /// the tick reads the new value at the next file end.
        /// </summary>
        private void imRepeat_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (PlayID != -1)
            {
                bRepeat = !bRepeat;

                if (bRepeat)
                {
                    Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Repeat_O.png", UriKind.Absolute);
                    ImageSource imgsrc = new BitmapImage(uri);

                    imRepeat.Source = imgsrc;
                }
                else
                {
                    Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Norepeat_O.png", UriKind.Absolute);
                    ImageSource imgsrc = new BitmapImage(uri);

                    imRepeat.Source = imgsrc;
                }
            }
        }

        private void imRatio_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Ratio_P.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);

            imRatio.Source = imgsrc;
        }

        private void imRatio_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Ratio.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);

            imRatio.Source = imgsrc;
        }

        private void imRatio_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Ratio_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);

            imRatio.Source = imgsrc;
        }

        /// <summary>
        /// Shows the hover image again and calls SwitchRatio on the entry; the window keeps no
        /// record of the current ratio, so the Ratio images never change with it.
        /// </summary>
        private void imRatio_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Ratio_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);

            imRatio.Source = imgsrc;

            if (PlayID != -1)
                InitWindow.MainPanel.PbFile[PlayID].SwitchRatio();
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
        /// Stops the entry's playback; the play button's image and the entry's isPlay are not
        /// assigned in this handler.
        /// </summary>
        private void imStop_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Stop_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);

            imStop.Source = imgsrc;

            if (PlayID != -1)
                InitWindow.MainPanel.PbFile[PlayID].Stop();
        }

        /// <summary>
        /// A press shows the image and tooltip of the action the release will take: Play_P with
        /// Play while playing, Pause_P with Pause while paused.
        /// </summary>
        private void imPlay_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (PlayID != -1)
            {
                if (InitWindow.MainPanel.PbFile[PlayID].isPlay)
                {
                    imPlay.ToolTip = Utility.GetLanuageString("Play", "Play");

                    Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Play_P.png", UriKind.Absolute);
                    ImageSource imgsrc = new BitmapImage(uri);

                    imPlay.Source = imgsrc;    
                }
                else
                {
                    imPlay.ToolTip = Utility.GetLanuageString("Pause", "Pause");

                    Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Pause_P.png", UriKind.Absolute);
                    ImageSource imgsrc = new BitmapImage(uri);

                    imPlay.Source = imgsrc;
                }
            }
        }

        /// <summary>
        /// At rest the button shows the action available now: Pause while isPlay is true, Play
        /// while it is false.
        /// </summary>
        private void imPlay_MouseLeave(object sender, MouseEventArgs e)
        {
            if (PlayID != -1)
            {
                if (InitWindow.MainPanel.PbFile[PlayID].isPlay)
                {
                    imPlay.ToolTip = Utility.GetLanuageString("Pause", "Pause");

                    Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Pause.png", UriKind.Absolute);
                    ImageSource imgsrc = new BitmapImage(uri);

                    imPlay.Source = imgsrc;
                }
                else
                {
                    imPlay.ToolTip = Utility.GetLanuageString("Play", "Play");

                    Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Play.png", UriKind.Absolute);
                    ImageSource imgsrc = new BitmapImage(uri);

                    imPlay.Source = imgsrc;
                }
            }
        }

        private void imPlay_MouseEnter(object sender, MouseEventArgs e)
        {
            if (PlayID != -1)
            {
                if (InitWindow.MainPanel.PbFile[PlayID].isPlay)
                {
                    imPlay.ToolTip = Utility.GetLanuageString("Pause", "Pause");

                    Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Pause_O.png", UriKind.Absolute);
                    ImageSource imgsrc = new BitmapImage(uri);

                    imPlay.Source = imgsrc;
                }
                else
                {
                    imPlay.ToolTip = Utility.GetLanuageString("Play", "Play");

                    Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Play_O.png", UriKind.Absolute);
                    ImageSource imgsrc = new BitmapImage(uri);

                    imPlay.Source = imgsrc;
                }
            }
        }

        /// <summary>
        /// Calls Pause when isPlay is true and Play otherwise, then shows the hover image for the
        /// state just entered. isPlay is not assigned in this handler, so the next enter or leave
        /// image depends on the entry updating it.
        /// </summary>
        private void imPlay_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (PlayID != -1)
            {
                if (InitWindow.MainPanel.PbFile[PlayID].isPlay)
                {
                    InitWindow.MainPanel.PbFile[PlayID].Pause();

                    Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Play_O.png", UriKind.Absolute);
                    ImageSource imgsrc = new BitmapImage(uri);

                    imPlay.Source = imgsrc;
                }
                else
                {
                    InitWindow.MainPanel.PbFile[PlayID].Play();

                    Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Pause_O.png", UriKind.Absolute);
                    ImageSource imgsrc = new BitmapImage(uri);

                    imPlay.Source = imgsrc;
                }
            }
        }

        private void imNextFile_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\NextFile_P.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);

            imNextFile.Source = imgsrc;
        }

        /// <summary>
        /// Leaves to the disabled image once PlayOrder has reached TotalFileCount, for example
        /// entry 3 of 3, and to the normal image otherwise.
        /// </summary>
        private void imNextFile_MouseLeave(object sender, MouseEventArgs e)
        {
            if (PlayID == -1) return;
            if (InitWindow.MainPanel.PbFile[PlayID].PlayOrder >= InitWindow.MainPanel.PbFile[PlayID].TotalFileCount)
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\NextFile_D.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);

                imNextFile.Source = imgsrc;
            }
            else
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\NextFile.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);

                imNextFile.Source = imgsrc;
            }
        }

        /// <summary>
        /// No state check is needed: a disabled WPF element receives no mouse events, so this hover
        /// image only appears while next is enabled.
        /// </summary>
        private void imNextFile_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\NextFile_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);

            imNextFile.Source = imgsrc;
        }

        /// <summary>
        /// Moves through the entry's NextFile; this handler changes neither PlayOrder nor any
        /// button image.
        /// </summary>
        private void imNextFile_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (PlayID != -1)
                InitWindow.MainPanel.PbFile[PlayID].NextFile();
        }

        private void imPreviousFile_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\PreviousFile_P.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);

            imPreviousFile.Source = imgsrc;
        }

        /// <summary>
        /// Normal image when PlayOrder is above 1, disabled image at entry 1.
        /// </summary>
        private void imPreviousFile_MouseLeave(object sender, MouseEventArgs e)
        {
            if (PlayID == -1) return;
            if (InitWindow.MainPanel.PbFile[PlayID].PlayOrder > 1)
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\PreviousFile.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);

                imPreviousFile.Source = imgsrc;
            }
            else
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\PreviousFile_D.png", UriKind.Absolute);
                ImageSource imgsrc = new BitmapImage(uri);

                imPreviousFile.Source = imgsrc;
            }
        }

        private void imPreviousFile_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\PreviousFile_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);

            imPreviousFile.Source = imgsrc;
        }

        /// <summary>
        /// Moves through the entry's PreviousFile; as with next, the images are left to the leave
        /// handler and the tick.
        /// </summary>
        private void imPreviousFile_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (PlayID != -1)
                InitWindow.MainPanel.PbFile[PlayID].PreviousFile();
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
        /// Shows the hover image again and calls Forward with no amount, so the step is whatever
        /// the entry's Forward uses; Backward below works the same way.
        /// </summary>
        private void imForward_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Forward_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);

            imForward.Source = imgsrc;

            if (PlayID != -1)
                InitWindow.MainPanel.PbFile[PlayID].Forward();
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

        private void imBackward_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Backward_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);

            imBackward.Source = imgsrc;

            if (PlayID != -1)
                InitWindow.MainPanel.PbFile[PlayID].Backward();
        }

        private void imSwitchChannel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\SwitchTSChannel_P.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);

            imSwitchChannel.Source = imgsrc;
        }

        private void imSwitchChannel_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\SwitchTSChannel.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);

            imSwitchChannel.Source = imgsrc;
        }

        private void imSwitchChannel_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\SwitchTSChannel_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);

            imSwitchChannel.Source = imgsrc;
        }

        /// <summary>
        /// After SwitchTSChannel, when isSubtitleOn is false the caption or subtitle is set off
        /// again by the CountryCode 1 or 82 test, so the switch leaves it off; when it is on,
        /// nothing is reapplied.
        /// </summary>
        private void imSwitchChannel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\SwitchTSChannel_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);

            imSwitchChannel.Source = imgsrc;

            if (PlayID != -1)
            {
                InitWindow.MainPanel.PbFile[PlayID].SwitchTSChannel();
                
                if (!InitWindow.MainPanel.PbFile[PlayID].isSubtitleOn)
                {
                    if (1 == InitWindow.MainPanel.CountryCode || 82 == InitWindow.MainPanel.CountryCode)
                        InitWindow.MainPanel.PbFile[PlayID].SetCloseCaption(false);
                    else
                        InitWindow.MainPanel.PbFile[PlayID].SetSubtitle(false);
                }
            }
        }

        private void imSwitchAudio_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\SwitchTSAudio_P.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);

            imSwitchAudio.Source = imgsrc;
        }

        private void imSwitchAudio_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\SwitchTSAudio.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);

            imSwitchAudio.Source = imgsrc;
        }

        private void imSwitchAudio_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\SwitchTSAudio_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);

            imSwitchAudio.Source = imgsrc;
        }

        /// <summary>
        /// Same sequence as the channel switch: SwitchTSAudio, then the caption or subtitle is set
        /// off again when isSubtitleOn is false.
        /// </summary>
        private void imSwitchAudio_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\SwitchTSAudio_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);

            imSwitchAudio.Source = imgsrc;

            if (PlayID != -1)
            {
                InitWindow.MainPanel.PbFile[PlayID].SwitchTSAudio();

                if (!InitWindow.MainPanel.PbFile[PlayID].isSubtitleOn)
                {
                    if (1 == InitWindow.MainPanel.CountryCode || 82 == InitWindow.MainPanel.CountryCode)
                        InitWindow.MainPanel.PbFile[PlayID].SetCloseCaption(false);
                    else
                        InitWindow.MainPanel.PbFile[PlayID].SetSubtitle(false);
                }
            }
        }

        /// <summary>
        /// The press image ignores PlayID and the on state; only the caption or subtitle family is
        /// picked by CountryCode.
        /// </summary>
        private void imSubtitle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri;
            if (1 == InitWindow.MainPanel.CountryCode || 82 == InitWindow.MainPanel.CountryCode)
                uri = new Uri(InitWindow.UIFolder + "\\Playback\\CloseCaption_P.png", UriKind.Absolute);
            else
                uri = new Uri(InitWindow.UIFolder + "\\Playback\\Subtitle_P.png", UriKind.Absolute);

            ImageSource imgsrc = new BitmapImage(uri);
            imSubtitle.Source = imgsrc;
        }

        /// <summary>
        /// Leave shows _On while isSubtitleOn is true and the plain image otherwise; enter shows
        /// _On or _O the same way, so an active subtitle has no separate hover image.
        /// </summary>
        private void imSubtitle_MouseLeave(object sender, MouseEventArgs e)
        {
            if (PlayID == -1) return;
            if (InitWindow.MainPanel.PbFile[PlayID].isSubtitleOn)
            {
                Uri uri;
                if (1 == InitWindow.MainPanel.CountryCode || 82 == InitWindow.MainPanel.CountryCode)
                    uri = new Uri(InitWindow.UIFolder + "\\Playback\\CloseCaption_On.png", UriKind.Absolute);
                else
                    uri = new Uri(InitWindow.UIFolder + "\\Playback\\Subtitle_On.png", UriKind.Absolute);

                ImageSource imgsrc = new BitmapImage(uri);
                imSubtitle.Source = imgsrc;
            }
            else
            {
                Uri uri;
                if (1 == InitWindow.MainPanel.CountryCode || 82 == InitWindow.MainPanel.CountryCode)
                    uri = new Uri(InitWindow.UIFolder + "\\Playback\\CloseCaption.png", UriKind.Absolute);
                else
                    uri = new Uri(InitWindow.UIFolder + "\\Playback\\Subtitle.png", UriKind.Absolute);

                ImageSource imgsrc = new BitmapImage(uri);
                imSubtitle.Source = imgsrc;
            }
        }

        private void imSubtitle_MouseEnter(object sender, MouseEventArgs e)
        {
            if (PlayID == -1) return;
            if (InitWindow.MainPanel.PbFile[PlayID].isSubtitleOn)
            {
                Uri uri;
                if (1 == InitWindow.MainPanel.CountryCode || 82 == InitWindow.MainPanel.CountryCode)
                    uri = new Uri(InitWindow.UIFolder + "\\Playback\\CloseCaption_On.png", UriKind.Absolute);
                else
                    uri = new Uri(InitWindow.UIFolder + "\\Playback\\Subtitle_On.png", UriKind.Absolute);

                ImageSource imgsrc = new BitmapImage(uri);
                imSubtitle.Source = imgsrc;
            }
            else
            {
                Uri uri;
                if (1 == InitWindow.MainPanel.CountryCode || 82 == InitWindow.MainPanel.CountryCode)
                    uri = new Uri(InitWindow.UIFolder + "\\Playback\\CloseCaption_O.png", UriKind.Absolute);
                else
                    uri = new Uri(InitWindow.UIFolder + "\\Playback\\Subtitle_O.png", UriKind.Absolute);

                ImageSource imgsrc = new BitmapImage(uri);
                imSubtitle.Source = imgsrc;
            }
        }

        /// <summary>
        /// Turns the caption or subtitle off when isSubtitleOn is true and on otherwise, then shows
        /// the hover image after turning off or the _On image after turning on. isSubtitleOn is
        /// read before the call and not assigned here.
        /// </summary>
        private void imSubtitle_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (PlayID == -1) return;
            if (InitWindow.MainPanel.PbFile[PlayID].isSubtitleOn)
            {
                if (1 == InitWindow.MainPanel.CountryCode || 82 == InitWindow.MainPanel.CountryCode)
                    InitWindow.MainPanel.PbFile[PlayID].SetCloseCaption(false);
                else
                    InitWindow.MainPanel.PbFile[PlayID].SetSubtitle(false);

                Uri uri;
                if (1 == InitWindow.MainPanel.CountryCode || 82 == InitWindow.MainPanel.CountryCode)
                    uri = new Uri(InitWindow.UIFolder + "\\Playback\\CloseCaption_O.png", UriKind.Absolute);
                else
                    uri = new Uri(InitWindow.UIFolder + "\\Playback\\Subtitle_O.png", UriKind.Absolute);

                ImageSource imgsrc = new BitmapImage(uri);
                imSubtitle.Source = imgsrc;
            }
            else
            {
                if (1 == InitWindow.MainPanel.CountryCode || 82 == InitWindow.MainPanel.CountryCode)
                    InitWindow.MainPanel.PbFile[PlayID].SetCloseCaption(true);
                else
                    InitWindow.MainPanel.PbFile[PlayID].SetSubtitle(true);

                Uri uri;
                if (1 == InitWindow.MainPanel.CountryCode || 82 == InitWindow.MainPanel.CountryCode)
                    uri = new Uri(InitWindow.UIFolder + "\\Playback\\CloseCaption_On.png", UriKind.Absolute);
                else
                    uri = new Uri(InitWindow.UIFolder + "\\Playback\\Subtitle_On.png", UriKind.Absolute);

                ImageSource imgsrc = new BitmapImage(uri);
                imSubtitle.Source = imgsrc;
            }
        }

        private void imLRSap_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\sap_LR_P.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);

            imLRSap.Source = imgsrc;
        }

        private void imLRSap_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\Sap_LR.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);

            imLRSap.Source = imgsrc;
        }

        private void imLRSap_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\sap_LR_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);

            imLRSap.Source = imgsrc;
        }

        /// <summary>
        /// Shows the hover image again and calls SetLRSAP only when the entry's player exists; the
        /// button has no on or off image of its own, and LoadImage shows it only for the country
        /// codes it checks.
        /// </summary>
        private void imLRSap_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\Playback\\sap_LR_O.png", UriKind.Absolute);
            ImageSource imgsrc = new BitmapImage(uri);

            imLRSap.Source = imgsrc;
            
            if (PlayID != -1)
                if (InitWindow.MainPanel.PbFile[PlayID].pl != null)
                    InitWindow.MainPanel.PbFile[PlayID].SetLRSAP();
        }
    }
}
