/*
 * Scrolls one line of text leftward across a strip for the DVB-C picture window found at DeviceID
 * and CtunerID, so both must be set before the timers run. ScrollTimer moves the text by Distance
 * each tick. Once the text has fully left the left edge, the tick advances the message index kept
 * on the CTVForm and then either starts RestartTimer or moves the strip off-screen.
 * RestartTimer_Tick puts the text back at the right edge and resumes scrolling. Text source, step,
 * pause and repeat settings are all read from InitWindow.MainPanel on each tick.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace VelneBex.CTV
{
    /// <summary>
    /// The marquee of a DVB-C picture window (custom text, the current EPG or the time): the DVB-C
    /// member of the family of DTV/DScrollForm.
    /// </summary>
    public partial class CScrollForm : Window
    {
        /// <summary>
        /// ScrollTimer moves the text one step per tick; RestartTimer is the pause between passes.
        /// </summary>
        public DispatcherTimer ScrollTimer;
        public DispatcherTimer RestartTimer;
        /// <summary>
        /// -1 means not yet bound to a tuner; ScrollTimer_Tick uses both ids as indexes without
        /// checking them.
        /// </summary>
        public int DeviceID = -1;
        public int CtunerID = -1;

        public CScrollForm()
        {
            InitializeComponent();
            // The timers are created only inside this branch, so if the key cannot be opened they
            // stay null.
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (key != null)
            {
                if (InitWindow.MainPanel.isTranspatent)
                {
                    AllowsTransparency = true;
                    Background = Brushes.Transparent;
                }
                else
                {
                    AllowsTransparency = false;
                    if (System.IO.File.Exists(InitWindow.UIFolder + "\\TVR\\ControlBar.png"))
                        imBack.Source = new BitmapImage(new Uri(InitWindow.UIFolder + "\\TVR\\ControlBar.png", UriKind.Absolute));
                    else
                        Background = Brushes.LightSkyBlue;
                }
                // ScrollInterval is in milliseconds, StopInterval in seconds.
                ScrollTimer = new DispatcherTimer();
                // For example, a ScrollInterval of 30 gives one step every 30 ms.
                ScrollTimer.Interval = new TimeSpan(0, 0, 0, 0, InitWindow.MainPanel.ScrollInterval);
                ScrollTimer.Tick += new EventHandler(ScrollTimer_Tick);

                RestartTimer = new DispatcherTimer();
                // The three-argument TimeSpan is hours, minutes, seconds, so a StopInterval of 5
                // gives a 5 s pause.
                RestartTimer.Interval = new TimeSpan(0, 0, InitWindow.MainPanel.StopInterval);
                RestartTimer.Tick += new EventHandler(RestartTimer_Tick);
            }
        }

        /// <summary>
        /// Each pass enters from the right edge.
        /// </summary>
        private void RestartTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the pause fire once per pass instead of repeating.
            RestartTimer.Stop();
            ScrollTimer.Start();
            // A left margin equal to the window width places the text just beyond the right edge.
            tbScrollText.Margin = new Thickness(ActualWidth, 0, 0, 0);
        }

        private void ScrollTimer_Tick(object sender, EventArgs e)
        {
            CTVForm form = InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID];
            switch (InitWindow.MainPanel.MarqueeType)
            {
                // Types 0 and 1 both show the current entry of the form's MarqueeText; if
                // TextCount is at or past the end, the tick does nothing and the text stays where
                // it is.
                case 0:
                case 1:
                    if (form.MarqueeText.Count <= form.TextCount)
                        return;
                    tbScrollText.Text = form.MarqueeText[form.TextCount];
                    break;
                case 2:
                    form.GetCurrentEPG();
                    string[] strEPG = form.EPGProgram;
                    // With no third field the pass is skipped: the reset keeps the text at the
                    // right edge and ScrollTimer running, so the check repeats on the next tick.
                    if (strEPG[2] == null)
                    {
                        RestartTimer_Tick(null, null);
                        return;
                    }
                    tbScrollText.Text = strEPG[0] + " " + strEPG[1] + " " + strEPG[2] + " " + strEPG[3];
                    break;
                case 3:
                    // The time is shown during minute 0 of each hour only.
                    if (DateTime.Now.Minute == 0)
                        tbScrollText.Text = DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToShortTimeString();
                    else
                    {
                        // Outside minute 0 the text is held off-screen at the right edge each
                        // tick.
                        RestartTimer_Tick(null, null);
                        return;
                    }
                    break;
            }

            // Settings changed while running take effect on the next step.
            if (ScrollTimer.Interval.TotalMilliseconds != InitWindow.MainPanel.ScrollInterval)
                ScrollTimer.Interval = new TimeSpan(0, 0, 0, 0, InitWindow.MainPanel.ScrollInterval);
            if (RestartTimer.Interval.TotalSeconds != InitWindow.MainPanel.StopInterval)
                RestartTimer.Interval = new TimeSpan(0, 0, InitWindow.MainPanel.StopInterval);

            // The text is still partly visible while its right end is past zero; for example, with
            // width 300 and margin -250 the sum is 50, so it moves again, and at margin -300 the
            // pass ends.
            if (tbScrollText.ActualWidth + tbScrollText.Margin.Left > 0)
                tbScrollText.Margin = new Thickness(tbScrollText.Margin.Left - InitWindow.MainPanel.Distance, 0, 0, 0);
            else
            {
                // A pass has ended: the next message, and after the last one a completed round.
                form.TextCount += 1;
                // With three messages, TextCount goes 0, 1, 2, then 3 wraps to 0 and one round is
                // counted.
                if (form.MarqueeText.Count <= form.TextCount)
                {
                    form.TextCount = 0;
                    InitWindow.MainPanel.CountNow += 1;
                }

                ScrollTimer.Stop();
                // With RepeatCount 2, CountNow 1 restarts after the first round; after the second
                // round CountNow is 2 and scrolling stops.
                if (InitWindow.MainPanel.RepeatForever || InitWindow.MainPanel.CountNow < InitWindow.MainPanel.RepeatCount)
                    RestartTimer.Start();
                else
                {
                    // The strip is moved off-screen rather than closed, and the setup page's
                    // marquee button goes back to its Start label.
                    Top = -1000;
                    if (InitWindow.MainPanel.isOEM)
                        InitWindow.StartForm.wpfSetup.OEMSF.btStartMarquee.Content = TalviVelUtility.Utility.GetLanuageString("Start", "Start");
                    else
                        InitWindow.StartForm.wpfSetup.SetupSF.btStartMarquee.Content = TalviVelUtility.Utility.GetLanuageString("Start", "Start");
                }
            }
        }
    }
}
