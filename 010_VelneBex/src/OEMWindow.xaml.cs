namespace VelneBex
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// The visible main panel ("Personal TV Agent"): status lines, volume and the panel buttons.
    /// Other programs and the second panel reach it by its title with window messages.
    /// </summary>
    public partial class OEMWindow : Window
    {
        /// <summary>Message 3000: a remote-control key, its code in wParam.</summary>
        const int WM_REMOTE = 3000;
        /// <summary>Message 5000: an ISDB-T subtitle is ready for the focused digital viewer.</summary>
        const int WM_ISDBT_SUBTITLE = 5000;
        /// <summary>Message 6000: an ISDB-T channel-info pass ended; the viewer checks it.</summary>
        const int WM_ISDBT_CHANNELINFO = 6000;

        public SleepWindow SleepTimerWindow;

        public OEMWindow()
        {
            InitializeComponent();
            // As the viewers' WPF windows: in transparent mode only the skin image shows.
            if (InitWindow.MainPanel.isTranspatent)
            {
                AllowsTransparency = true;
                Background = System.Windows.Media.Brushes.Transparent;
            }
            SleepTimerWindow = new SleepWindow();
            try
            {
                imBackground.Source = new BitmapImage(new Uri(InitWindow.BackgroundSkin, UriKind.Absolute));
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("Panel background error: " + ex.Message);
            }
            wpfClose.LoadImage(); wpfMin.LoadImage(); wpfAbout.LoadImage(); wpfChannelUp.LoadImage(); wpfChannelDown.LoadImage();
            wpfAudio.LoadImage(); wpfVideo.LoadImage(); wpfCapture.LoadImage(); wpfTimeShifting.LoadImage(); wpfSnapshot.LoadImage();
            wpfChannelPreview.LoadImage(); wpfEPG.LoadImage(); wpfOSD.LoadImage(); wpfSubtitle.LoadImage(); wpfTeletext.LoadImage();
            wpfSchedule.LoadImage(); wpfPlayback.LoadImage(); wpfSetup.LoadImage();
            ResetLanguage();
            MouseLeftButtonDown += (s, e) => DragMove();
            SourceInitialized += OEMWindow_SourceInitialized;
            Loaded += (s, e) => InitWindow.MainPanel.EnableDefaultSource();
            // Closing the panel (Alt+F4) exits like its Exit button.
            Closed += (s, e) => InitWindow.MainPanel.CloseWindow();
        }

        public void ResetLanguage()
        {
            wpfClose.ResetLanguage(); wpfMin.ResetLanguage(); wpfAbout.ResetLanguage(); wpfChannelUp.ResetLanguage();
            wpfChannelDown.ResetLanguage(); wpfAudio.ResetLanguage(); wpfVideo.ResetLanguage(); wpfCapture.ResetLanguage();
            wpfTimeShifting.ResetLanguage(); wpfSnapshot.ResetLanguage(); wpfChannelPreview.ResetLanguage(); wpfEPG.ResetLanguage();
            wpfOSD.ResetLanguage(); wpfSubtitle.ResetLanguage(); wpfTeletext.ResetLanguage(); wpfSchedule.ResetLanguage();
            wpfPlayback.ResetLanguage(); wpfSetup.ResetLanguage();
        }

        void OEMWindow_SourceInitialized(object sender, EventArgs e)
        {
            HwndSource.FromHwnd(new WindowInteropHelper(this).Handle).AddHook(WndProc);
        }

        IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            PanelForm p = InitWindow.MainPanel;
            switch (msg)
            {
                case WM_REMOTE:
                    handled = RCFunctionClass.RCFunctionCall(wParam.ToInt32());
                    break;
                case WM_ISDBT_SUBTITLE:
                    if (p.FocusDeviceID != -1 && p.FocusDtunerID != -1 && p.DeviceNow[p.FocusDeviceID].DTVForm[p.FocusDtunerID] != null)
                    {
                        p.DeviceNow[p.FocusDeviceID].DTVForm[p.FocusDtunerID].ShowISDBT_SUBTITLE();
                        handled = true;
                    }
                    break;
                case WM_ISDBT_CHANNELINFO:
                    if (p.FocusDeviceID != -1 && p.FocusDtunerID != -1 && p.DeviceNow[p.FocusDeviceID].DTVForm[p.FocusDtunerID] != null)
                    {
                        p.DeviceNow[p.FocusDeviceID].DTVForm[p.FocusDtunerID].StartCheck();
                        handled = true;
                    }
                    break;
            }
            return IntPtr.Zero;
        }

        /// <summary>Which panel buttons a source offers.</summary>
        void SetItems(bool channel, bool video, bool preview, bool epg, bool subtitle, bool teletext)
        {
            wpfChannelUp.IsEnabled = wpfChannelDown.IsEnabled = channel;
            wpfVideo.IsEnabled = wpfSnapshot.IsEnabled = video;
            wpfChannelPreview.IsEnabled = preview;
            wpfEPG.IsEnabled = epg;
            wpfSubtitle.IsEnabled = subtitle;
            wpfTeletext.IsEnabled = teletext;
            wpfCapture.IsEnabled = wpfTimeShifting.IsEnabled = wpfAudio.IsEnabled = true;
        }

        public void EnableAnalogItem() { SetItems(true, true, true, false, true, true); }
        public void EnableDigitalItem() { SetItems(true, true, true, true, true, true); }
        public void EnableATSCItem() { SetItems(true, true, true, true, true, false); }
        public void EnableFMItem() { SetItems(true, false, false, false, false, false); }
        public void EnableCaptureItem() { SetItems(false, true, false, false, false, false); }

        /// <summary>While time shifting, recording, channel changes, preview and the guide are off.</summary>
        void DisableTSItem()
        {
            wpfCapture.IsEnabled = wpfChannelPreview.IsEnabled = wpfChannelUp.IsEnabled = wpfChannelDown.IsEnabled = wpfEPG.IsEnabled = false;
        }

        public void DisableAnalogTSItem() { DisableTSItem(); }
        public void DisableDigitalTSItem() { DisableTSItem(); }
        public void DisableATSCTSItem() { DisableTSItem(); }
        public void DisableFMTSItem() { DisableTSItem(); }
    }
}
