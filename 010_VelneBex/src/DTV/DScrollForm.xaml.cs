/*
 * Runs a marquee window for one TV tuner view. ScrollTimer moves a text block left by a fixed step
 * on each tick. RestartTimer pauses between passes and then puts the text back at the right edge.
 * Each tick picks its text by the main panel's MarqueeType: an entry from the tuner form's
 * MarqueeText list, the current program guide entry, or the date and time at the top of the hour.
 * The tuner form's TextCount and the main panel's CountNow carry progress across ticks, and
 * reaching the repeat limit hides the window and resets the setup screen's start button.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace VelneBex.DTV
{
    /// <summary>
    /// DScrollForm.xaml 的互動邏輯
    /// </summary>
    public partial class DScrollForm : Window
    {
        /// <summary>
        /// Fires every ScrollInterval milliseconds; each tick refreshes the text and moves it one
        /// step.
        /// </summary>
        public System.Windows.Threading.DispatcherTimer ScrollTimer;
        /// <summary>
        /// Fires once after StopInterval seconds, stops itself and starts a new pass.
        /// </summary>
        public System.Windows.Threading.DispatcherTimer RestartTimer;
        /// <summary>
        /// Both IDs must be valid indexes into DeviceNow and its DTVForm before ScrollTimer runs,
        /// because every tick indexes them without a check.
        /// </summary>
        public int DeviceID = -1;
        public int DtunerID=-1;

        public DScrollForm()
        {
            InitializeComponent();
            // The background and both timers are set up only when this registry key opens;
            // otherwise the timers stay null.
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
           
            if (key != null)
            {
                if (InitWindow.MainPanel.isTranspatent)
                {
                    // WPF accepts AllowsTransparency only before the window is shown, so it is set
                    // here in the constructor.
                    this.AllowsTransparency = true;
                    this.Background = System.Windows.Media.Brushes.Transparent;
                }
                else
                {
                    this.AllowsTransparency = false;

                    // The skin image is used as the background when the file exists; otherwise a
                    // solid light blue is used.
                    if(System.IO.File.Exists(InitWindow.UIFolder + "\\TVR\\ControlBar.png"))
                    {
                        Uri backUri1 = new Uri(InitWindow.UIFolder + "\\TVR\\ControlBar.png", UriKind.Absolute);
                        ImageSource backImage1 = new BitmapImage(backUri1);
                        this.imBack.Source = backImage1;
                    }
                    else
                        this.Background = System.Windows.Media.Brushes.LightSkyBlue;
                }
                this.ScrollTimer = new System.Windows.Threading.DispatcherTimer();
                // The five-argument TimeSpan reads ScrollInterval as milliseconds, while the
                // three-argument one below reads StopInterval as seconds.
                this.ScrollTimer.Interval = new System.TimeSpan(0, 0, 0, 0, InitWindow.MainPanel.ScrollInterval);
                this.ScrollTimer.Tick += new EventHandler(ScrollTimer_Tick);

                this.RestartTimer = new System.Windows.Threading.DispatcherTimer();
                this.RestartTimer.Interval = new System.TimeSpan(0, 0, InitWindow.MainPanel.StopInterval);
                this.RestartTimer.Tick += new EventHandler(RestartTimer_Tick);
            }
        }
        private void RestartTimer_Tick(object sender, EventArgs e)
        {
            this.RestartTimer.Stop();
            this.ScrollTimer.Start();
            // Setting the left margin to the window width puts the text just past the right edge,
            // which is where each pass starts.
            this.tbScrollText.Margin = new Thickness(this.ActualWidth, 0, 0, 0);
        }
        private void ScrollTimer_Tick(object sender, EventArgs e)
        {
            string[] strEPG = new string[4];

            switch (InitWindow.MainPanel.MarqueeType)
            {
                case 0:
                case 1:
                    // When TextCount has run past the end of the list, as with an empty list, the
                    // tick returns without moving the text.
                    if (InitWindow.MainPanel.DeviceNow[this.DeviceID].DTVForm[this.DtunerID].MarqueeText.Count <=
                        InitWindow.MainPanel.DeviceNow[this.DeviceID].DTVForm[this.DtunerID].TextCount)
                        return;
                    this.tbScrollText.Text = InitWindow.MainPanel.DeviceNow[this.DeviceID].DTVForm[this.DtunerID].MarqueeText[InitWindow.MainPanel.DeviceNow[this.DeviceID].DTVForm[this.DtunerID].TextCount];
                    break;
                case 2:
                    // GetCurrentEPG refills EPGProgram. A null third field means there is no
                    // current program, so the margin is reset and the tick ends, and the next tick
                    // tries again.
                    InitWindow.MainPanel.DeviceNow[this.DeviceID].DTVForm[this.DtunerID].GetCurrentEPG();
                    strEPG = InitWindow.MainPanel.DeviceNow[this.DeviceID].DTVForm[this.DtunerID].EPGProgram;
                    if (strEPG[2] == null)
                    {
                        this.RestartTimer_Tick(null, null);
                        return;
                    }
                    this.tbScrollText.Text = strEPG[0] + " " + strEPG[1] + " " + strEPG[2] + " " + strEPG[3];
                    break;

                case 3:
                    DateTime dt = System.DateTime.Now;
                    // Minute is already 0 to 59, so the text shows only in the first minute of
                    // each hour; at other times each tick only resets the margin.
                    int CountMin = dt.Minute % 60;
                    if (CountMin == 0)
                        this.tbScrollText.Text = DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToShortTimeString();
                    else
                    {
                        this.RestartTimer_Tick(null, null);
                        return;
                    }
                    break;
            }

            // Reading the settings again on each tick lets interval changes take effect without
            // creating the timers again.
            if (this.ScrollTimer.Interval.TotalMilliseconds != InitWindow.MainPanel.ScrollInterval)
                this.ScrollTimer.Interval = new TimeSpan(0, 0, 0, 0, InitWindow.MainPanel.ScrollInterval);

            if (this.RestartTimer.Interval.TotalSeconds != InitWindow.MainPanel.StopInterval)
                this.RestartTimer.Interval = new TimeSpan(0, 0, InitWindow.MainPanel.StopInterval);

            // The text is still visible while its right edge is above zero. For example, a window
            // 800 wide, text 300 wide and Distance 5 give (800 + 300) / 5 = 220 ticks per pass.
            if (this.tbScrollText.ActualWidth + this.tbScrollText.Margin.Left > 0)
                this.tbScrollText.Margin = new Thickness(this.tbScrollText.Margin.Left - InitWindow.MainPanel.Distance, 0, 0, 0);
            else
            {
                // The text has left the window, so the next entry is chosen. Wrapping past the
                // last entry counts one full round in CountNow.
                InitWindow.MainPanel.DeviceNow[this.DeviceID].DTVForm[this.DtunerID].TextCount += 1;
                if (InitWindow.MainPanel.DeviceNow[this.DeviceID].DTVForm[this.DtunerID].MarqueeText.Count <=
                    InitWindow.MainPanel.DeviceNow[this.DeviceID].DTVForm[this.DtunerID].TextCount)
                {
                    InitWindow.MainPanel.DeviceNow[this.DeviceID].DTVForm[this.DtunerID].TextCount = 0;
                    InitWindow.MainPanel.CountNow += 1;
                }

                // A pause of StopInterval seconds comes before each new pass, forever or until
                // CountNow reaches RepeatCount. With RepeatCount 2, the window hides on the wrap
                // that raises CountNow to 2.
                if (InitWindow.MainPanel.RepeatForever)
                {
                    this.ScrollTimer.Stop();
                    this.RestartTimer.Start();
                }
                else
                {
                    if (InitWindow.MainPanel.CountNow < InitWindow.MainPanel.RepeatCount)
                    {
                        this.ScrollTimer.Stop();
                        this.RestartTimer.Start();
                    }
                    else
                    {
                        this.ScrollTimer.Stop();
                        // Moving the window above the screen hides it without closing it, and the
                        // start button label is restored so the marquee can be started again.
                        this.Top = -1000;
                        if(InitWindow.MainPanel.isOEM)
                            InitWindow.StartForm.wpfSetup.OEMSF.btStartMarquee.Content = TalviVelUtility.Utility.GetLanuageString("Start", "Start");
                        else
                            InitWindow.StartForm.wpfSetup.SetupSF.btStartMarquee.Content = TalviVelUtility.Utility.GetLanuageString("Start", "Start");
                    }
                }
            }
        }

    }
}
