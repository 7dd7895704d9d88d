/*
 * Scrolls lines of marquee text from right to left across a WPF window, one line at a time. Once
 * started, ScrollTimer moves tbScrollText left by a fixed distance on each tick. When a line has
 * fully left the window, ScrollTimer stops, and RestartTimer waits a pause, puts the text back at
 * the right edge and starts scrolling again. The text list and the current index are not stored
 * here: they belong to the capture or analog viewer picked by DeviceID and AtunerID, so the index
 * is shared with that viewer. Speed, pause, step and repeat settings are read again from
 * InitWindow.MainPanel on every tick.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Media;
using System.Security.Principal; 
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using System.Windows.Interop;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Microsoft.Win32;
#region Added by 20150504
using ArgumentException = System.ArgumentException;
using Stream = System.IO.Stream;
using WinFormApi = System.Windows.Forms.Application;
#endregion

namespace VelneBex
{
    /// <summary>
    /// ScrollForm.xaml 的交互逻辑
    /// </summary>
    public partial class ScrollForm : System.Windows.Window
    {
        /// <summary>
        /// Created only when the registry key opens in the constructor, so both timers stay null
        /// when it is missing.
        /// </summary>
        public System.Windows.Threading.DispatcherTimer ScrollTimer;
        public System.Windows.Threading.DispatcherTimer RestartTimer;
        /// <summary>
        /// These start at -1 and must be set to valid indexes before any tick, because each text
        /// property indexes DeviceNow and its viewer arrays with them.
        /// </summary>
        public int DeviceID = -1, AtunerID = -1;

        public ScrollForm()
        {
            InitializeComponent();

            RegistryKey rkey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (rkey != null)
            {
                if (InitWindow.MainPanel.isTranspatent)
                {
                    this.AllowsTransparency = true;
                    this.Background = System.Windows.Media.Brushes.Transparent;
                }
                else
                {
                    this.AllowsTransparency = false;
                    this.Background = System.Windows.Media.Brushes.Pink;
                    if (System.IO.File.Exists(InitWindow.UIFolder + "\\TVR\\ControlBar.png"))
                    {
                        System.Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\ControlBar.png", UriKind.Absolute);
                        System.Windows.Media.ImageSource imgSource = new BitmapImage(uri);
                        this.imBack.Source = imgSource;
                    }
                    else
                    {
                        this.Background = System.Windows.Media.Brushes.LightSkyBlue;
                    }
                }

                this.ScrollTimer = new System.Windows.Threading.DispatcherTimer();
                // The setting is in milliseconds here, while StopInterval below is in seconds.
                this.ScrollTimer.Interval = new TimeSpan(0, 0, 0, 0, InitWindow.MainPanel.ScrollInterval);
                this.ScrollTimer.Tick += new EventHandler(ScrollTimer_Tick);

                this.RestartTimer = new System.Windows.Threading.DispatcherTimer();
                this.RestartTimer.Interval = new TimeSpan(0, 0, InitWindow.MainPanel.StopInterval);
                this.RestartTimer.Tick += new EventHandler(RestartTimer_Tick);
                
            }

          
        }

        /// <summary>
        /// The viewer this window scrolls for: the capture viewer of DeviceID/AtunerID when this
        /// is its window, else the analog viewer; the text list and its index are that viewer's.
        /// </summary>
        private CaptureTVForm Capture
        {
            get
            {
                CaptureTVForm form = InitWindow.MainPanel.DeviceNow[DeviceID].CaptureTVForm[AtunerID];
                return form != null && form.ScrollForm == this ? form : null;
            }
        }

        private System.Collections.Generic.List<string> MarqueeText
        {
            get { return Capture != null ? Capture.MarqueeText : InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID].MarqueeText; }
        }

        private int TextCount
        {
            get { return Capture != null ? Capture.TextCount : InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID].TextCount; }
            set
            {
                if (Capture != null)
                    Capture.TextCount = value;
                else
                    InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID].TextCount = value;
            }
        }

        private void RestartTimer_Tick(object sender, EventArgs e)
        {
            RestartTimer.Stop();
            ScrollTimer.Start();
            // Starting at the window's width puts the left edge of the text at the right border.
            // Both timers tick on the dispatcher, so no scroll tick can run before this margin is
            // set.
            this.tbScrollText.Margin = new Thickness(this.ActualWidth, 0,0,0);
        }

        private void ScrollTimer_Tick(object sender, EventArgs e)
        {
            // This also covers an empty list or an index past its end: the tick does nothing and
            // the text stays where it is.
            if (MarqueeText.Count <= TextCount)
            {
                return;
            }
            this.tbScrollText.Text = MarqueeText[TextCount];
            // Settings changed elsewhere take effect on the next tick without restarting the
            // timers.
            if (ScrollTimer.Interval.TotalMilliseconds != InitWindow.MainPanel.ScrollInterval)
            {
                this.ScrollTimer.Interval = new TimeSpan(0, 0, 0, 0, InitWindow.MainPanel.ScrollInterval);
            }
            if (RestartTimer.Interval.TotalSeconds != InitWindow.MainPanel.StopInterval)
            {
                this.RestartTimer.Interval = new TimeSpan(0, 0, InitWindow.MainPanel.StopInterval);
            }
            // With the window at 800 and text 200 wide, a step of Distance 5 moves the left margin
            // from 800 down to -200. That is 200 ticks, and then the sum is no longer positive.
            if (this.tbScrollText.ActualWidth + this.tbScrollText.Margin.Left > 0)
            {
                this.tbScrollText.Margin = new Thickness(this.tbScrollText.Margin.Left - InitWindow.MainPanel.Distance, 0, 0, 0);
            }
            else
            {
                // The line is now off-screen, so the shared index moves to the next line.
                TextCount++;
                if (MarqueeText.Count <= TextCount)
                {
                    TextCount = 0;
                    // CountNow counts full passes through the list and lives on MainPanel rather
                    // than in this window.
                    InitWindow.MainPanel.CountNow++;
                }
                // With RepeatForever set, the pause-and-restart cycle continues whatever CountNow
                // is.
                if (InitWindow.MainPanel.RepeatForever)
                {
                    this.ScrollTimer.Stop();
                    RestartTimer.Start();
                    return;
                }
                else if (InitWindow.MainPanel.CountNow < InitWindow.MainPanel.RepeatCount)
                {
                    this.ScrollTimer.Stop();
                    RestartTimer.Start();
                    return;
                }
                else
                {
                    this.ScrollTimer.Stop();
                    // The window is moved off-screen instead of closed, and both timers stay
                    // stopped.
                    this.Top = -1000;
                }
            }
        }
    }
}
