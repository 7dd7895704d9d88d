/*
 * Runs a marquee window for one playback file, using the same timer cycle as the tuner marquee.
 * ScrollTimer moves the text left on each tick, and RestartTimer waits StopInterval seconds before
 * the next pass starts from the right edge. The text comes from the PbFile entry's MarqueeText
 * list or from the date and time at the top of the hour, and the program guide mode shows nothing.
 * TextCount on the PbFile entry and CountNow on the main panel carry progress across ticks until
 * RepeatCount rounds end the marquee.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace VelneBex.Playback
{
    /// <summary>
    /// PScrollForm.xaml 的互動邏輯
    /// </summary>
    public partial class PScrollForm : Window
    {
        public System.Windows.Threading.DispatcherTimer ScrollTimer;
        public System.Windows.Threading.DispatcherTimer RestartTimer;
        /// <summary>
        /// Must be a valid index into PbFile before ScrollTimer runs, since each tick reads that
        /// entry without a check.
        /// </summary>
        public int PlayID = -1;

        public PScrollForm()
        {
            InitializeComponent();
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            // Both timers and the background are set up only when the registry key opens.
            if (key != null)
            {
                if (InitWindow.MainPanel.isTranspatent)
                {
                    this.AllowsTransparency = true;
                    this.Background = System.Windows.Media.Brushes.Transparent;
                }
                else
                {
                    this.AllowsTransparency = false;

                    if (System.IO.File.Exists(InitWindow.UIFolder + "\\TVR\\ControlBar.png"))
                    {
                        Uri backUri1 = new Uri(InitWindow.UIFolder + "\\TVR\\ControlBar.png", UriKind.Absolute);
                        ImageSource backImage1 = new BitmapImage(backUri1);
                        this.imBack.Source = backImage1;
                    }
                    else
                        this.Background = System.Windows.Media.Brushes.LightSkyBlue;
                }

                this.ScrollTimer = new System.Windows.Threading.DispatcherTimer();
                // ScrollInterval is read as milliseconds here, and StopInterval below as seconds.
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
            // Each pass restarts with the text placed just past the right edge of the window.
            this.tbScrollText.Margin = new Thickness(this.ActualWidth, 0, 0, 0);
        }

        private void ScrollTimer_Tick(object sender, EventArgs e)
        {

            switch (InitWindow.MainPanel.MarqueeType)
            {
                case 0:
                case 1:
                    // An index past the end of the list, as with an empty list, leaves the text
                    // where it is for this tick.
                    if (InitWindow.MainPanel.PbFile[this.PlayID].MarqueeText.Count <= InitWindow.MainPanel.PbFile[this.PlayID].TextCount)
                        return;
                    this.tbScrollText.Text = InitWindow.MainPanel.PbFile[this.PlayID].MarqueeText[InitWindow.MainPanel.PbFile[this.PlayID].TextCount];
                    break;

                // In this mode each tick clears the text and returns before the interval sync and
                // the movement step.
                case 2: this.tbScrollText.Text = "";
                        return;

                case 3:
                    DateTime dt = System.DateTime.Now;
                    // The date and time appear only in minute 0 of each hour; otherwise each tick
                    // resets the margin.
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

            // The interval settings are read again on each tick, so changes apply to the running
            // timers.
            if (this.ScrollTimer.Interval.TotalMilliseconds != InitWindow.MainPanel.ScrollInterval)
                this.ScrollTimer.Interval = new TimeSpan(0, 0, 0, 0, InitWindow.MainPanel.ScrollInterval);

            if (this.RestartTimer.Interval.TotalSeconds != InitWindow.MainPanel.StopInterval)
                this.RestartTimer.Interval = new TimeSpan(0, 0, InitWindow.MainPanel.StopInterval);

            // The text moves by Distance until its right edge reaches zero. With a window 600
            // wide, text 200 wide and Distance 4, a pass takes (600 + 200) / 4 = 200 ticks.
            if (this.tbScrollText.ActualWidth + this.tbScrollText.Margin.Left > 0)
                this.tbScrollText.Margin = new Thickness(this.tbScrollText.Margin.Left - InitWindow.MainPanel.Distance, 0, 0, 0);
            else
            {
                // Wrapping back to the first entry counts one finished round of the list. CountNow
                // is on the main panel, and both scroll forms raise it.
                InitWindow.MainPanel.PbFile[this.PlayID].TextCount += 1;
                if (InitWindow.MainPanel.PbFile[this.PlayID].MarqueeText.Count <= InitWindow.MainPanel.PbFile[this.PlayID].TextCount)
                {
                    InitWindow.MainPanel.PbFile[this.PlayID].TextCount = 0;
                    InitWindow.MainPanel.CountNow += 1;
                }

                if (InitWindow.MainPanel.RepeatForever)
                {
                    this.ScrollTimer.Stop();
                    this.RestartTimer.Start();
                }
                else
                {
                    // Below RepeatCount, another pass follows after the pause. At the limit, the
                    // window moves off-screen and the start button text is reset.
                    if (InitWindow.MainPanel.CountNow < InitWindow.MainPanel.RepeatCount)
                    {
                        this.ScrollTimer.Stop();
                        this.RestartTimer.Start();
                    }
                    else
                    {
                        this.ScrollTimer.Stop();
                        this.Top = -1000;
                        if (InitWindow.MainPanel.isOEM)
                            InitWindow.StartForm.wpfSetup.OEMSF.btStartMarquee.Content = TalviVelUtility.Utility.GetLanuageString("Start", "Start");
                        else
                            InitWindow.StartForm.wpfSetup.SetupSF.btStartMarquee.Content = TalviVelUtility.Utility.GetLanuageString("Start", "Start");
                    }
                }
            }
        }
    }
}
