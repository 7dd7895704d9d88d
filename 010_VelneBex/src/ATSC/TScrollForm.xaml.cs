/*
 * Scrolls marquee text right to left across this window using two dispatcher timers, with speeds
 * and repeat rules read from InitWindow.MainPanel. ScrollTimer shifts tbScrollText left by
 * Distance on each tick. Once the text has fully left the window, it moves to the next entry of
 * the tuner's MarqueeText list. It then either waits on RestartTimer, which restarts the scroll
 * from the right edge, or stops and moves the window off-screen once the repeat count is reached.
 * DeviceID and TtunerID must be set to valid indexes before ScrollTimer starts, because every tick
 * indexes DeviceNow and ATSCForm with them.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Win32;

namespace VelneBex.ATSC
{
    /// <summary>
    /// Interaction logic for TScrollForm.xaml
    /// </summary>
    public partial class TScrollForm : Window
    {
        /// <summary>
        /// Both timers are created only when the registry key opens, so they stay null otherwise.
        /// </summary>
        public DispatcherTimer ScrollTimer;
        public DispatcherTimer RestartTimer;


        /// <summary>
        /// -1 until the owner assigns real indexes; the tick handler uses them without checking.
        /// </summary>
        public int DeviceID = -1;
        public int TtunerID = -1;

        public TScrollForm()
        {
            InitializeComponent();

            RegistryKey keyRoot = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);

            if (keyRoot != null)
            {
                if (InitWindow.MainPanel.isTranspatent)
                {
                    this.AllowsTransparency = true;
                    this.Background = Brushes.Transparent;
                }
                else
                {
                    this.AllowsTransparency = false;

                    if (System.IO.File.Exists(InitWindow.UIFolder + "\\TVR\\ControlBar.png"))
                    {
                        Uri image = new Uri(InitWindow.UIFolder + "\\TVR\\ControlBar.png", UriKind.Absolute);
                        ImageSource imageSource = new System.Windows.Media.Imaging.BitmapImage(image);

                        this.imBack.Source = imageSource;
                    }
                    else
                    {
                        this.Background = Brushes.LightSkyBlue;
                    }
                }

                ScrollTimer = new DispatcherTimer();
                // ScrollInterval is in milliseconds, while StopInterval below is in seconds.
                ScrollTimer.Interval = new TimeSpan(0, 0, 0, 0, InitWindow.MainPanel.ScrollInterval);
                ScrollTimer.Tick += new EventHandler(this.ScrollTimer_Tick);

                RestartTimer = new DispatcherTimer();
                RestartTimer.Interval = new TimeSpan(0, 0, InitWindow.MainPanel.StopInterval);
                RestartTimer.Tick += new EventHandler(this.RestartTimer_Tick);
            }
        }

        /// <summary>
        /// Acts as a one-shot pause: it stops itself, resumes scrolling, and places the text's left
        /// edge at the window's width so the next pass enters from off the right side.
        /// </summary>
        private void RestartTimer_Tick(object sender, EventArgs e)
        {
            RestartTimer.Stop();

            ScrollTimer.Start();
            this.tbScrollText.Margin = new Thickness(this.ActualWidth, 0, 0, 0);
        }
        private void ScrollTimer_Tick(object sender, EventArgs e)
        {
            switch (InitWindow.MainPanel.MarqueeType)
            {
                case 0:
                case 1:
                    // When no text exists at the current index, the tick does nothing and the
                    // timer keeps running.
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].MarqueeText.Count
                        <= InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].TextCount)
                    {
                        return;
                    }

                    tbScrollText.Text = InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].MarqueeText[InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].TextCount];
                    break;

                // Type 3 shows the date and time only during minute 0 of each hour; on any other
                // minute, each tick resets the text to the right edge, so it never scrolls.
                case 3:
                    int Time = DateTime.Now.Minute % 60;
                    if (Time == 0)
                    {
                        tbScrollText.Text = DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToShortTimeString();
                    }
                    else
                    {
                        RestartTimer_Tick(null, null);
                        return;
                    }
                    break;
            }
            // Reapplies both intervals on every tick so that setting changes take effect while the
            // marquee runs.
            if (ScrollTimer.Interval.TotalMilliseconds != InitWindow.MainPanel.ScrollInterval)
            {
                ScrollTimer.Interval = new TimeSpan(0, 0, 0, 0, InitWindow.MainPanel.ScrollInterval);
            }
            if (RestartTimer.Interval.TotalSeconds != InitWindow.MainPanel.StopInterval)
            {
                RestartTimer.Interval = new TimeSpan(0, 0, InitWindow.MainPanel.StopInterval);
            }
            // The text is still partly visible while its width plus its (negative) left margin is
            // above zero; for example, with width 300 and margin -290, 10 > 0, so it shifts again,
            // but at -300 the pass ends.
            if ((this.tbScrollText.ActualWidth + this.tbScrollText.Margin.Left) > 0)
            {
                this.tbScrollText.Margin = new Thickness(this.tbScrollText.Margin.Left - InitWindow.MainPanel.Distance, 0, 0, 0);
            }
            else
            {
                // Advances to the next text; after the last one it wraps to 0 and counts one
                // completed cycle in CountNow.
                InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].TextCount++;
                if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].MarqueeText.Count
                    <= InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].TextCount)
                {
                    InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].TextCount = 0;
                    InitWindow.MainPanel.CountNow++;
                }

                if (InitWindow.MainPanel.RepeatForever)
                {
                    ScrollTimer.Stop();
                    RestartTimer.Start();
                }
                else
                {
                    // Cycles are counted across all passes; once CountNow reaches RepeatCount,
                    // scrolling ends.
                    if (InitWindow.MainPanel.CountNow < InitWindow.MainPanel.RepeatCount)
                    {
                        ScrollTimer.Stop();
                        RestartTimer.Start();
                    }
                    else
                    {
                        ScrollTimer.Stop();
                        // The window is hidden by moving it far above the screen rather than
                        // closed, and the setup form's start button (OEM or standard) is set back
                        // to "Start".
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
