/*
 * Shows a sleep icon and label that hide themselves about three seconds after each time the window
 * becomes visible. The constructor loads the icon from InitWindow.UIFolder, applies the OEM
 * background when set, and hooks visibility changes to a timer whose tick hides the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace VelneBex
{
    /// <summary>
    /// Interaction logic for SleepWindow.xaml
    /// </summary>
    public partial class SleepWindow : Window
    {
        /// <summary>
        /// Public so other code can reach it; it runs once per showing because the tick handler
        /// stops it.
        /// </summary>
        public DispatcherTimer ShowTimer;

        public SleepWindow()
        {
            InitializeComponent();

            ShowTimer = new DispatcherTimer();
            ShowTimer.Tick += new EventHandler(ShowTimer_Tick);
            ShowTimer.Interval = new TimeSpan(0, 0, 3); //3 seconds

            Uri ico = new Uri(InitWindow.UIFolder + "\\Buttons\\Sleep.png", UriKind.Absolute);
            ImageSource imgIco = new BitmapImage(ico);
            imSleep.Source = imgIco;
            imSleep.Visibility = Visibility.Visible;

            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(SleepWindow_IsVisibleChanged);

            if (InitWindow.MainPanel.isOEM)
            {
                this.Background = InitWindow.MainPanel.BackgroundColor;
            }

            ChangeFontSize();
        }

        private void ChangeFontSize()
        {
            lbSleep.FontSize = 20;
        }

        private void SleepWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The event fires on hiding too, so this check keeps the hide in the tick handler from
            // restarting the countdown.
            if (this.Visibility == Visibility.Visible)
            {
                ShowTimer.Start();
            }
        }

        private void ShowTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the timer one-shot; otherwise it would keep ticking every three
            // seconds while hidden.
            ShowTimer.Stop();

            this.Visibility = Visibility.Hidden;
        }



    }
}
