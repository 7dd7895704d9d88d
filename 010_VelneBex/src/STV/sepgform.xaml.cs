/*
 * Builds three WPF windows that work on one device slot and one tuner slot in the shared
 * InitWindow.MainPanel state: a skinned text window whose tbOSD color comes from a registry value,
 * a marquee window that scrolls text across its own width, and a control bar with close, maximize,
 * minimize and top-most buttons. Each window takes its skin images from the TVR subfolder of
 * InitWindow.UIFolder and uses a plain background when ControlBar.png is absent. The marquee and
 * the bar find their target through DeviceID and StunerID, which start at -1 and must be set
 * before the timers tick or the buttons are pressed. In the marquee, ScrollTimer and RestartTimer
 * take turns: one moves the text, and the other holds a pause before the next pass.
 */
namespace VelneBex.STV
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;
    using Microsoft.Win32;
    using System.Windows.Interop;
    using System.IO;
    using TalviVelUtility;
    
    public partial class SEPGForm : System.Windows.Window
    {   
        /// <summary>
        /// Applies the skin and text color only when the registry key exists; without it the window
        /// keeps its XAML defaults for transparency, background and tbOSD color.
        /// </summary>
        public SEPGForm()
        {
            this.InitializeComponent();
            
            // Insert code required on object creation below this point.
            Microsoft.Win32.RegistryKey key;
            // OpenSubKey on CurrentUser returns null when the path in InitWindow.RegKey is
            // missing, and the null check below relies on that.
            key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (key != null)
            {
                // WPF accepts AllowsTransparency only before the window is first shown, so it has
                // to be set here in the constructor.
                if (InitWindow.MainPanel.isTranspatent)
                    this.AllowsTransparency = true;
                else
                {
                    this.AllowsTransparency = false;
                    // The bar image is read from an absolute file path, and a solid LightSkyBlue
                    // background is used when the file is missing.
                    if (File.Exists(InitWindow.UIFolder + "\\TVR\\ControlBar.png"))
                    {
                        System.Uri resourceLocater = new System.Uri(InitWindow.UIFolder + "\\TVR\\ControlBar.png", System.UriKind.Absolute);
                        System.Windows.Media.ImageSource imageSource = new System.Windows.Media.Imaging.BitmapImage(resourceLocater);
                        imBack.Source = imageSource;
                    }
                    else
                        this.Background = Brushes.LightSkyBlue;
                }

                // OSDColor is read as an integer and defaults to 0 when the value is absent.
                // Values 0 to 7 each pick a brush, and any other value falls to Aqua, the same
                // color as 0; for example, 9 gives Aqua.
                switch (Convert.ToInt32(key.GetValue("OSDColor", 0)))
                {
                    case 0:
                        tbOSD.Foreground = Brushes.Aqua;
                        break;
                    case 1:
                        tbOSD.Foreground = Brushes.Red;
                        break;
                    case 2:
                        tbOSD.Foreground = Brushes.Black;
                        break;
                    case 3:
                        tbOSD.Foreground = Brushes.White;
                        break;
                    case 4:
                        tbOSD.Foreground = Brushes.Yellow;
                        break;
                    case 5:
                        tbOSD.Foreground = Brushes.Green;
                        break;
                    case 6:
                        tbOSD.Foreground = Brushes.Orange;
                        break;
                    case 7:
                        tbOSD.Foreground = Brushes.Pink;
                        break;
                    default:
                        tbOSD.Foreground = Brushes.Aqua;
                        break;
                }
            }
        }
    }

    public partial class SScrollForm : System.Windows.Window
    {
        /// <summary>
        /// Moves the text one step on each tick. Its interval is ScrollInterval milliseconds and is
        /// checked again on every tick.
        /// </summary>
        public System.Windows.Threading.DispatcherTimer ScrollTimer;
        /// <summary>
        /// Holds the pause between passes for StopInterval seconds. Its own tick stops it, so it
        /// fires once for each pause.
        /// </summary>
        public System.Windows.Threading.DispatcherTimer RestartTimer;

        /// <summary>
        /// Index into InitWindow.MainPanel.DeviceNow. It is -1 until the owner sets it, and every
        /// scroll tick indexes with it, so it must be valid before ScrollTimer runs.
        /// </summary>
        public int DeviceID = -1;
        /// <summary>
        /// Index into that device's STVForm array. It has the same -1 default and the same
        /// requirement as DeviceID.
        /// </summary>
        public int StunerID = -1;

         /// <summary>
         /// The timers are created only inside the registry-key check, so when the key is missing,
         /// ScrollTimer and RestartTimer stay null.
         /// </summary>
         public SScrollForm()
        {
            this.InitializeComponent();
            Microsoft.Win32.RegistryKey key;
            key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (key != null)
            {
                if (InitWindow.MainPanel.isTranspatent)
                {
                    this.AllowsTransparency = true;
                    // With transparency on, a Transparent background leaves only the scrolling
                    // text visible.
                    this.Background = Brushes.Transparent;
                }
                else
                {
                    this.AllowsTransparency = false;
                    if (File.Exists(InitWindow.UIFolder + "\\TVR\\ControlBar.png"))
                    {
                        System.Uri resourceLocater = new System.Uri(InitWindow.UIFolder + "\\TVR\\ControlBar.png", System.UriKind.Absolute);
                        System.Windows.Media.ImageSource imageSource = new System.Windows.Media.Imaging.BitmapImage(resourceLocater);
                        imBack.Source = imageSource;
                    }
                    else
                        this.Background = Brushes.LightSkyBlue;
                }

               // Neither timer is started here; a pass begins only when a caller starts one of
               // them.
               ScrollTimer=new System.Windows.Threading.DispatcherTimer();
               // The five-argument TimeSpan takes milliseconds last, so a ScrollInterval of 30
               // gives one step every 30 ms.
               ScrollTimer.Interval = new TimeSpan(0, 0, 0, 0, InitWindow.MainPanel.ScrollInterval);
               ScrollTimer.Tick += new EventHandler(ScrollTimer_Tick);

               RestartTimer = new System.Windows.Threading.DispatcherTimer();
               // The three-argument TimeSpan is hours, minutes and seconds, so StopInterval is a
               // pause in seconds; for example, 5 leaves a five-second gap between passes.
               RestartTimer.Interval = new TimeSpan(0, 0, InitWindow.MainPanel.StopInterval);
               RestartTimer.Tick += new EventHandler(RestartTimer_Tick);
            }
        }

         /// <summary>
         /// Begins a pass. It stops the pause timer, restarts scrolling and sets the text's left
         /// margin to the window's width, which places the text just past the right edge.
         /// ScrollTimer_Tick also calls it directly to skip a pass that has nothing to show.
         /// </summary>
         private void RestartTimer_Tick(object sender, EventArgs e)
         {
             RestartTimer.Stop();
             ScrollTimer.Start();
             // Setting the margin after Start is fine: DispatcherTimer ticks run on this same
             // dispatcher thread, so no scroll tick can fire before this handler returns.
             tbScrollText.Margin = new Thickness(this.ActualWidth, 0, 0, 0);
         }

         /// <summary>
         /// Each tick first chooses the text for the current MarqueeType, then refreshes both
         /// intervals, then shifts the text left by Distance. Once the text has fully left the
         /// window, the tick ends the pass instead of shifting it.
         /// </summary>
         private void ScrollTimer_Tick(object sender, EventArgs e)
         {
             // Types 0 and 1 both show the MarqueeText entry at TextCount. If TextCount is not
             // below the list's Count, including when the list is empty, the tick returns early
             // and the text neither moves nor advances.
             if (InitWindow.MainPanel.MarqueeType == 0)
             {
                 if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].TextCount >=
                     InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].MarqueeText.Count)
                     return;
                 tbScrollText.Text = InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].
                        MarqueeText[InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].TextCount];
             }
             else if (InitWindow.MainPanel.MarqueeType == 1)
             {
                 if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].TextCount >=
                     InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].MarqueeText.Count)
                     return;
                 tbScrollText.Text = InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].
                        MarqueeText[InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].TextCount];
             }
             else if (InitWindow.MainPanel.MarqueeType == 2)
             {
                 // Type 2 refreshes EPGProgram through GetCurrentEPG and shows its first four
                 // entries joined by spaces, so the array needs at least four slots.
                 InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].GetCurrentEPG();
                 String[] RTime = InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].EPGProgram;
                 // A null third entry means there is nothing to show. The pass is reset at once
                 // instead of scrolled, and this repeats on every tick until the entry is filled.
                 if (RTime[2] == null)
                 {
                     RestartTimer_Tick(null, null);
                     return;
                 }
                 tbScrollText.Text = RTime[0] + " " + RTime[1] + " " + RTime[2] + " " + RTime[3];
             }
             else if (InitWindow.MainPanel.MarqueeType == 3)
             {
                 // Type 3 shows the long date and short time only during minute 0 of each hour. In
                 // any other minute each tick resets the pass, so the text stays parked at the
                 // right edge. Minute is already 0 to 59, so the % 60 leaves it unchanged.
                 int min = DateTime.Now.Minute % 60;
                 if (min == 0)
                 {
                     tbScrollText.Text = DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToShortTimeString();
                 }
                 else
                 {
                     RestartTimer_Tick(null, null);
                     return;
                 }
             }

             // Re-reading the settings here lets changes to ScrollInterval or StopInterval take
             // effect without rebuilding the timers. Each interval is assigned only when its value
             // differs.
             if (ScrollTimer.Interval.TotalMilliseconds != InitWindow.MainPanel.ScrollInterval)
                 ScrollTimer.Interval = new TimeSpan(0, 0, 0, 0, InitWindow.MainPanel.ScrollInterval);

             if (RestartTimer.Interval.TotalSeconds != InitWindow.MainPanel.StopInterval)
                 RestartTimer.Interval = new TimeSpan(0, 0, InitWindow.MainPanel.StopInterval);
                 

             // The text is still partly visible while its right edge, width plus left margin, is
             // above 0. For example, width 200 and margin -150 give 50, so the text shifts left by
             // Distance; at margin -200 the sum is 0 and the pass ends.
             if (tbScrollText.ActualWidth + tbScrollText.Margin.Left > 0)
                 tbScrollText.Margin = new Thickness(tbScrollText.Margin.Left - InitWindow.MainPanel.Distance, 0, 0, 0);
             else
             {
                 // A finished pass moves on to the next MarqueeText entry. Going past the last
                 // entry resets TextCount to 0 and adds one full cycle to CountNow, which sits on
                 // the shared MainPanel rather than on the tuner.
                 InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].TextCount++;
                 if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].TextCount >=
                 InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].MarqueeText.Count)
                 {
                     InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].TextCount = 0;
                     InitWindow.MainPanel.CountNow++;
                 }
                                     
                 // With RepeatForever set, or with fewer than RepeatCount cycles finished, another
                 // pass follows after the pause; otherwise scrolling ends. For example, with
                 // CountNow starting at 0, RepeatCount 2 and three entries give six passes:
                 // CountNow reaches 1 after the third and 2 after the sixth.
                 if (InitWindow.MainPanel.RepeatForever)
                 {
                     ScrollTimer.Stop();
                     RestartTimer.Start();                    
                 }
                 else 
                     if (InitWindow.MainPanel.CountNow < InitWindow.MainPanel.RepeatCount)
                     {
                         ScrollTimer.Stop();
                         RestartTimer.Start();       
                     }                           
                     else
                     {
                         // Ending moves the window up to Top -1000 and resets the Start caption on
                         // whichever setup panel is in use, OEM or standard, so the marquee can be
                         // started again from there.
                         ScrollTimer.Stop();
                         this.Top = -1000;
                         if (InitWindow.MainPanel.isOEM)
                         {
                             InitWindow.StartForm.wpfSetup.OEMSF.btStartMarquee.Content = Utility.GetLanuageString("Start", "Start");
                         }
                         else
                         {
                             InitWindow.StartForm.wpfSetup.SetupSF.btStartMarquee.Content = Utility.GetLanuageString("Start", "Start");
                         }
                     }
             }

         }
    }
  
    public partial class SSizeForm : System.Windows.Window 
    {
        /// <summary>
        /// DeviceID and StunerID select the STVForm this bar controls. A value of -1 means none is
        /// attached, and several handlers check for it before touching the form.
        /// </summary>
        public int DeviceID = -1;
        public int StunerID = -1;
         /// <summary>
         /// Handlers for the four image buttons are wired here. MouseEnter, MouseLeave and
         /// MouseLeftButtonDown only swap images, while MouseLeftButtonUp carries out the button's
         /// action.
         /// </summary>
         public SSizeForm()
        {
            this.InitializeComponent();

            // As in the other windows, transparency must be settled before the window is shown.
            if (InitWindow.MainPanel.isTranspatent)
                this.AllowsTransparency = true;
            else
                this.AllowsTransparency = false;
                

            imClose.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(imClose_MouseLeftButtonUp);
            imMax.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(imMax_MouseLeftButtonUp);
            imMin.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(imMin_MouseLeftButtonUp);
            imTop.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(imTop_MouseLeftButtonUp);

            imClose.MouseEnter += new System.Windows.Input.MouseEventHandler(imClose_MouseEnter);
            imClose.MouseLeave += new System.Windows.Input.MouseEventHandler(imClose_MouseLeave);
            imClose.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(imClose_MouseLeftButtonDown);

            imMax.MouseEnter += new System.Windows.Input.MouseEventHandler(imMax_MouseEnter);
            imMax.MouseLeave += new System.Windows.Input.MouseEventHandler(imMax_MouseLeave);
            imMax.MouseLeftButtonDown+=new System.Windows.Input.MouseButtonEventHandler(imMax_MouseLeftButtonDown);
            
            imMin.MouseEnter += new System.Windows.Input.MouseEventHandler(imMin_MouseEnter);
            imMin.MouseLeave += new System.Windows.Input.MouseEventHandler(imMin_MouseLeave);
            imMin.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(imMin_MouseLeftButtonDown);

            imTop.MouseEnter += new System.Windows.Input.MouseEventHandler(imTop_MouseEnter);
            imTop.MouseLeave += new System.Windows.Input.MouseEventHandler(imTop_MouseLeave);
            imTop.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(imTop_MouseLeftButtonDown);

            // Activating this bar makes its tuner the focused one.
            this.Activated += new EventHandler(DSizeForm_Activated);
        }

        /// <summary>
        /// Marks this device and tuner as the focus, sets every other focus slot to -1, and then
        /// calls CheckFocus. The null checks skip all of this when the STVForm or its satelliteTV
        /// is missing. Any exception is logged through WriteErrorMessage instead of escaping the
        /// Activated event.
        /// </summary>
        void DSizeForm_Activated(object sender, EventArgs e)
        {
            try
            {
                if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID] != null && InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].satelliteTV != null)
                {
                    InitWindow.MainPanel.FocusDeviceID = DeviceID;
                    InitWindow.MainPanel.FocusAtunerID = -1;
                    InitWindow.MainPanel.FocusDtunerID = -1;
                    InitWindow.MainPanel.FocusStunerID = StunerID;
                    InitWindow.MainPanel.FocusFtunerID = -1;
                    InitWindow.MainPanel.FocusTtunerID = -1;
                    InitWindow.MainPanel.FocusPtunerID = -1;
                    InitWindow.MainPanel.FocusCaptureID = -1;
                    InitWindow.MainPanel.FocusCtunerID = -1;
                    InitWindow.MainPanel.CheckFocus();
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("SizeForm active error: " + ex.Message);
            }
        }

        /// <summary>
        /// Loading the images here instead of in the constructor lets the top button's image
        /// reflect DeviceID and StunerID values assigned after construction.
        /// </summary>
        private void SizeWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this.LoadImage();
        }

        /// <summary>
        /// Refreshes the tooltips in the current language. The max and top tooltips follow the
        /// tuner's WindowState and TopMost. When no tuner is attached they fall back to Max and
        /// Down.
        /// </summary>
        public void ResetLanguage()
        {
            imClose.ToolTip = Utility.GetLanuageString("Exit", "Exit");
            imMin.ToolTip = Utility.GetLanuageString("Min", "Min");
            // The tuner slot can hold null after imClose has closed its window, so the slot is
            // checked before its state is read.
            if (DeviceID != -1 && StunerID != -1)
            {
                if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID] != null)
                {
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized)
                        imMax.ToolTip = Utility.GetLanuageString("NormalWindow", "Normal Window");
                    else
                        imMax.ToolTip = Utility.GetLanuageString("Max", "Max");

                    if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].TopMost == false)
                        imTop.ToolTip = Utility.GetLanuageString("Down", "Down");
                    else
                        imTop.ToolTip = Utility.GetLanuageString("Top", "Top");
                }
            }
            else
            {
                imMax.ToolTip = Utility.GetLanuageString("Max", "Max");
                imTop.ToolTip = Utility.GetLanuageString("Down", "Down");
            }
        }

        /// <summary>
        /// Sets the background and each button's idle image from the TVR folder. Without the bar
        /// image, the background comes from MainPanel.BackgroundColor, while the other two windows
        /// use LightSkyBlue. Any exception is logged, and images after the failing step keep what
        /// they had.
        /// </summary>
        public void LoadImage()
        {
            try
            {
                System.Uri resourceLocater;
                System.Windows.Media.ImageSource imageSource;
                // With transparency on, imBack gets no image and the background becomes
                // Transparent.
                if (InitWindow.MainPanel.isTranspatent)
                    this.Background = Brushes.Transparent;
                else
                    if (File.Exists(InitWindow.UIFolder + "\\TVR\\ControlBar.png"))
                    {
                        resourceLocater = new System.Uri(InitWindow.UIFolder + "\\TVR\\ControlBar.png", System.UriKind.Absolute);
                        imageSource = new System.Windows.Media.Imaging.BitmapImage(resourceLocater);
                        imBack.Source = imageSource;
                    }
                    else
                        this.Background = InitWindow.MainPanel.BackgroundColor;

                resourceLocater = new System.Uri(InitWindow.UIFolder + "\\TVR\\Exit.png", System.UriKind.Absolute);
                imageSource = new System.Windows.Media.Imaging.BitmapImage(resourceLocater);
                imClose.Source = imageSource;

                resourceLocater = new System.Uri(InitWindow.UIFolder + "\\TVR\\Max.png", System.UriKind.Absolute);
                imageSource = new System.Windows.Media.Imaging.BitmapImage(resourceLocater);
                imMax.Source = imageSource;

                resourceLocater = new System.Uri(InitWindow.UIFolder + "\\TVR\\Min.png", System.UriKind.Absolute);
                imageSource = new System.Windows.Media.Imaging.BitmapImage(resourceLocater);
                imMin.Source = imageSource;

                // The top button's idle image depends on the tuner's TopMost, so it is set only
                // when a tuner is attached.
                if (DeviceID != -1 && StunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].TopMost == false)
                    {
                        resourceLocater = new System.Uri(InitWindow.UIFolder + "\\TVR\\Down.png", System.UriKind.Absolute);
                        imageSource = new System.Windows.Media.Imaging.BitmapImage(resourceLocater);
                        imTop.Source = imageSource;
                    }
                    else
                    {
                        resourceLocater = new System.Uri(InitWindow.UIFolder + "\\TVR\\Top.png", System.UriKind.Absolute);
                        imageSource = new System.Windows.Media.Imaging.BitmapImage(resourceLocater);
                        imTop.Source = imageSource;
                    }
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("DSize image error: " + ex.Message);
            }
        }

        /// <summary>
        /// The button images follow one naming scheme: the plain name while idle, _O while the
        /// pointer is over the button, and _P while it is pressed. The top button uses the Down set
        /// when the tuner is not top-most and the Top set when it is.
        /// </summary>
        private void imTop_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].TopMost == false)
            {
                System.Uri resourceLocater = new System.Uri(InitWindow.UIFolder + "\\TVR\\Down_P.png", System.UriKind.Absolute);
                System.Windows.Media.ImageSource imageSource = new System.Windows.Media.Imaging.BitmapImage(resourceLocater);
                imTop.Source = imageSource;
            }
            else
            {
                System.Uri resourceLocater = new System.Uri(InitWindow.UIFolder + "\\TVR\\Top_P.png", System.UriKind.Absolute);
                System.Windows.Media.ImageSource imageSource = new System.Windows.Media.Imaging.BitmapImage(resourceLocater);
                imTop.Source = imageSource;
            }
        }

        private void imTop_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].TopMost == false)
            {
                System.Uri resourceLocater = new System.Uri(InitWindow.UIFolder + "\\TVR\\Down.png", System.UriKind.Absolute);
                System.Windows.Media.ImageSource imageSource = new System.Windows.Media.Imaging.BitmapImage(resourceLocater);
                imTop.Source = imageSource;
            }
            else
            {
                System.Uri resourceLocater = new System.Uri(InitWindow.UIFolder + "\\TVR\\Top.png", System.UriKind.Absolute);
                System.Windows.Media.ImageSource imageSource = new System.Windows.Media.Imaging.BitmapImage(resourceLocater);
                imTop.Source = imageSource;
            }
        }

        private void imTop_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].TopMost == false)
            {
                System.Uri resourceLocater = new System.Uri(InitWindow.UIFolder + "\\TVR\\Down_O.png", System.UriKind.Absolute);
                System.Windows.Media.ImageSource imageSource = new System.Windows.Media.Imaging.BitmapImage(resourceLocater);
                imTop.Source = imageSource;
                // The tooltip names the state a click switches to: Top while the tuner is not
                // top-most, and Down while it is.
                imTop.ToolTip = Utility.GetLanuageString("Top", "Top");
            }
            else
            {
                System.Uri resourceLocater = new System.Uri(InitWindow.UIFolder + "\\TVR\\Top_O.png", System.UriKind.Absolute);
                System.Windows.Media.ImageSource imageSource = new System.Windows.Media.Imaging.BitmapImage(resourceLocater);
                imTop.Source = imageSource;
                imTop.ToolTip = Utility.GetLanuageString("Down", "Down");
            }
        }

        /// <summary>
        /// Toggles the tuner's top-most state through SetTopMost. It then shows the hover image and
        /// tooltip for the new state, because the pointer is still over the button.
        /// </summary>
        private void imTop_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].TopMost == false)
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].SetTopMost(true);
                System.Uri resourceLocater = new System.Uri(InitWindow.UIFolder + "\\TVR\\Top_O.png", System.UriKind.Absolute);
                System.Windows.Media.ImageSource imageSource = new System.Windows.Media.Imaging.BitmapImage(resourceLocater);
                imTop.Source = imageSource;
                imTop.ToolTip = Utility.GetLanuageString("Down", "Down");
            }
            else
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].SetTopMost(false);
                System.Uri resourceLocater = new System.Uri(InitWindow.UIFolder + "\\TVR\\Down_O.png", System.UriKind.Absolute);
                System.Windows.Media.ImageSource imageSource = new System.Windows.Media.Imaging.BitmapImage(resourceLocater);
                imTop.Source = imageSource;
                imTop.ToolTip = Utility.GetLanuageString("Top", "Top");
            }
        }

        private void imMin_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            System.Uri resourceLocater = new System.Uri(InitWindow.UIFolder + "\\TVR\\Min_P.png", System.UriKind.Absolute);
            System.Windows.Media.ImageSource imageSource = new System.Windows.Media.Imaging.BitmapImage(resourceLocater);
            imMin.Source = imageSource;
        }

        private void imMin_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Uri resourceLocater = new System.Uri(InitWindow.UIFolder + "\\TVR\\Min.png", System.UriKind.Absolute);
            System.Windows.Media.ImageSource imageSource = new System.Windows.Media.Imaging.BitmapImage(resourceLocater);
            imMin.Source = imageSource;
        }

        private void imMin_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Uri resourceLocater = new System.Uri(InitWindow.UIFolder + "\\TVR\\Min_O.png", System.UriKind.Absolute);
            System.Windows.Media.ImageSource imageSource = new System.Windows.Media.Imaging.BitmapImage(resourceLocater);
            imMin.Source = imageSource;
        }

        /// <summary>
        /// Shows the hover image and minimizes the tuner window. When the 16 flag is set in Debug,
        /// it also saves the live graph to Live.grf in VideoFolder, and any failure while saving is
        /// ignored.
        /// </summary>
        private void imMin_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            System.Uri resourceLocater = new System.Uri(InitWindow.UIFolder + "\\TVR\\Min_O.png", System.UriKind.Absolute);
            System.Windows.Media.ImageSource imageSource = new System.Windows.Media.Imaging.BitmapImage(resourceLocater);
            imMin.Source = imageSource;

            // WindowState here is the Windows Forms enum, so the STVForm being minimized is a
            // Windows Forms window driven from this WPF bar.
            InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].WindowState = System.Windows.Forms.FormWindowState.Minimized;
            try
            {
                if ((InitWindow.MainPanel.Debug & 16) == 16)
                    InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].satelliteTV.SaveLiveGraph(InitWindow.MainPanel.VideoFolder + "\\Live.grf");
            }
            catch
            {
                ;
            }
        }

        /// <summary>
        /// Unlike the top and min handlers, the max handlers check StunerID first and log any
        /// exception. While the button is pressed, the image is Normal_P when the tuner is not
        /// maximized and Max_P when it is.
        /// </summary>
        private void imMax_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (StunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized)
                    {
                        System.Uri resourceLocater = new System.Uri(InitWindow.UIFolder + "\\TVR\\Normal_P.png", System.UriKind.Absolute);
                        System.Windows.Media.ImageSource imageSource = new System.Windows.Media.Imaging.BitmapImage(resourceLocater);
                        imMax.Source = imageSource;
                    }
                    else
                    {
                        System.Uri resourceLocater = new System.Uri(InitWindow.UIFolder + "\\TVR\\Max_P.png", System.UriKind.Absolute);
                        System.Windows.Media.ImageSource imageSource = new System.Windows.Media.Imaging.BitmapImage(resourceLocater);
                        imMax.Source = imageSource;
                    }
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("imMax_MouseLeftButtonDown active error: " + ex.Message);
            }
        }

        /// <summary>
        /// Restores the idle image: Max when the tuner is not maximized, and Normal when it is.
        /// </summary>
        private void imMax_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                if (StunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized)
                    {
                        System.Uri resourceLocater = new System.Uri(InitWindow.UIFolder + "\\TVR\\Max.png", System.UriKind.Absolute);
                        System.Windows.Media.ImageSource imageSource = new System.Windows.Media.Imaging.BitmapImage(resourceLocater);
                        imMax.Source = imageSource;
                    }
                    else
                    {
                        System.Uri resourceLocater = new System.Uri(InitWindow.UIFolder + "\\TVR\\Normal.png", System.UriKind.Absolute);
                        System.Windows.Media.ImageSource imageSource = new System.Windows.Media.Imaging.BitmapImage(resourceLocater);
                        imMax.Source = imageSource;
                    }
                }

            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("imMax_MouseLeave active error: " + ex.Message);
            }
        }

        /// <summary>
        /// Shows the hover image: Max_O when the tuner is not maximized, and Normal_O when it is.
        /// </summary>
        private void imMax_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                if (StunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized)
                    {
                        System.Uri resourceLocater = new System.Uri(InitWindow.UIFolder + "\\TVR\\Max_O.png", System.UriKind.Absolute);
                        System.Windows.Media.ImageSource imageSource = new System.Windows.Media.Imaging.BitmapImage(resourceLocater);
                        imMax.Source = imageSource;
                    }
                    else
                    {
                        System.Uri resourceLocater = new System.Uri(InitWindow.UIFolder + "\\TVR\\Normal_O.png", System.UriKind.Absolute);
                        System.Windows.Media.ImageSource imageSource = new System.Windows.Media.Imaging.BitmapImage(resourceLocater);
                        imMax.Source = imageSource;
                    }
                }

            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("imMax_MouseEnter active error: " + ex.Message);
            }
        }
        
        /// <summary>
        /// Chooses the hover image and tooltip from the tuner's state before the click, then calls
        /// SetFullScreen on the tuner window.
        /// </summary>
        private void imMax_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (StunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized)
                    {
                        System.Uri resourceLocater = new System.Uri(InitWindow.UIFolder + "\\TVR\\Max_O.png", System.UriKind.Absolute);
                        System.Windows.Media.ImageSource imageSource = new System.Windows.Media.Imaging.BitmapImage(resourceLocater);
                        imMax.Source = imageSource;
                        imMax.ToolTip = Utility.GetLanuageString("NormalWindow", "Normal Window");
                    }
                    else
                    {
                        System.Uri resourceLocater = new System.Uri(InitWindow.UIFolder + "\\TVR\\Normal_O.png", System.UriKind.Absolute);
                        System.Windows.Media.ImageSource imageSource = new System.Windows.Media.Imaging.BitmapImage(resourceLocater);
                        imMax.Source = imageSource;
                        imMax.ToolTip = Utility.GetLanuageString("Max", "Max");
                    }
                }
                
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("imMax_MouseEnter active error: " + ex.Message);
            }
            // SetFullScreen runs outside the try, so it still runs after an image-loading failure.
            // It is skipped while no tuner is attached or its slot has been cleared.
            if (StunerID != -1 && InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID] != null)
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].SetFullScreen();
            }
        }

        /// <summary>
        /// The close button only swaps between Exit, Exit_O and Exit_P images until it is released.
        /// </summary>
        private void imClose_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            System.Uri resourceLocater = new System.Uri(InitWindow.UIFolder + "\\TVR\\Exit_P.png", System.UriKind.Absolute);
            System.Windows.Media.ImageSource imageSource = new System.Windows.Media.Imaging.BitmapImage(resourceLocater);
            imClose.Source = imageSource;
        }

        private void imClose_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Uri resourceLocater = new System.Uri(InitWindow.UIFolder + "\\TVR\\Exit.png", System.UriKind.Absolute);
            System.Windows.Media.ImageSource imageSource = new System.Windows.Media.Imaging.BitmapImage(resourceLocater);
            imClose.Source = imageSource;
        }

        private void imClose_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Uri resourceLocater = new System.Uri(InitWindow.UIFolder + "\\TVR\\Exit_O.png", System.UriKind.Absolute);
            System.Windows.Media.ImageSource imageSource = new System.Windows.Media.Imaging.BitmapImage(resourceLocater);
            imClose.Source = imageSource;
        }

        /// <summary>
        /// Closes and disposes the tuner window and sets its slot to null, which the null checks in
        /// ResetLanguage, DSizeForm_Activated and imMax_MouseLeftButtonUp depend on. The bar window
        /// itself is not closed here.
        /// </summary>
        private void imClose_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (StunerID != -1)
            {
                if (InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID] != null)
                {
                    InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].Close();
                    InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].Dispose();
                    InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID] = null;
                }
            }
        }
    }
}
