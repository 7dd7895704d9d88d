namespace VelneBex
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;
    using Microsoft.Win32;
    using ScheduledRecording;
    using AnalogType = TalviVel.GC.AnalogType;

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
        /// <summary>The "Scheduled Record" agent's message at the start time of its next items.</summary>
        const int WM_START_SRECORD = ScheduledRecording.Scheduled.WM_START_SRECORD;
        /// <summary>A hot key registered with RegisterHotKey, its id in wParam: the boss keys.</summary>
        const int WM_HOTKEY = 0x0312;
        const int HOTKEY_MIN = 1, HOTKEY_RESTORE = 2;
        const int MOD_ALT = 1, MOD_CONTROL = 2, MOD_SHIFT = 4;

        [DllImport("user32.dll", SetLastError = true)]
        static extern bool RegisterHotKey(IntPtr hWnd, int id, int fsModifiers, int vk);

        [DllImport("user32.dll", SetLastError = true)]
        static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        /// <summary>True while the panel's own volume steps set sliVolume.</summary>
        bool volumeStepping;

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
            // The UI page's opacity, panel size and custom background, as its handlers apply them.
            string background = InitWindow.BackgroundSkin;
            RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey);
            if (key != null)
            {
                if (InitWindow.MainPanel.isTranspatent)
                    Opacity = Convert.ToInt32(key.GetValue("TransparentLevel", 100)) / 100.0;
                double size = double.Parse(key.GetValue("PanelSize", 1).ToString(), System.Globalization.CultureInfo.InvariantCulture);
                grBase.LayoutTransform = new ScaleTransform(size, size);
                if (Convert.ToBoolean(key.GetValue("CustomBackground", false)) && File.Exists(Convert.ToString(key.GetValue("CustomBackgroundPath", string.Empty))))
                    background = Convert.ToString(key.GetValue("CustomBackgroundPath"));
                key.Close();
            }
            try
            {
                imBackground.Source = new BitmapImage(new Uri(background, UriKind.Absolute));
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
            // The panel buttons act on MouseUp: only a press on the background drags the panel.
            MouseLeftButtonDown += (s, e) => { if (e.OriginalSource == imBackground || e.OriginalSource == grBase) DragMove(); };
            SourceInitialized += OEMWindow_SourceInitialized;
            sliVolume.ValueChanged += sliVolume_ValueChanged;
            // Shown again after the first-run wizard (InitWindow created it hidden at Top -1000): back on
            // screen and in the taskbar. Checked once InitWindow's own Show/Hide is over; game and
            // no-panel mode keep it off-screen, the second panel stays at -10000.
            IsVisibleChanged += (s, e) => Dispatcher.BeginInvoke(new Action(() =>
            {
                if (IsVisible && Top < -500 && Top > -5000 && !InitWindow.MainPanel.isGameMode && !InitWindow.MainPanel.isNoPanelMode)
                {
                    Top = (SystemParameters.WorkArea.Height - ActualHeight) / 2;
                    ShowInTaskbar = true;
                }
            }));
            // Once the buttons' own Loaded code has switched them off; the second panel only opens the channel it was given.
            Loaded += (s, e) => Dispatcher.BeginInvoke(new Action(() =>
            {
                if (Title != "Personal TV Agent 2")
                {
                    PanelForm p = InitWindow.MainPanel;
                    // The capture inputs of 28480 and HS-USB devices read the answer (TVConnected) when they open.
                    RegistryKey settings = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey);
                    if ((p.is28480 || p.isHSUsbmode) && settings != null && Convert.ToBoolean(settings.GetValue("TVConnectedSetup", true)))
                    {
                        new Component.TVConnectWindow().ShowDialog();
                    }
                    // Auto update: the Update page's check runs, on the setup form made without showing it.
                    if (!p.isOEM && p.getAutoUpdateStatus())
                    {
                        if (wpfSetup.SetupSF == null)
                            wpfSetup.SetupSF = new SetupSetupForm();
                        wpfSetup.SetupSF.btUpdateCheck.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
                    }
                    p.EnableDefaultSource();
                }
            }));
            // The clock, while the sleep countdown does not show its minutes there.
            DispatcherTimer clock = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            clock.Tick += (s, e) =>
            {
                if (wpfSetup.SetupSF == null || !wpfSetup.SetupSF.IsSleeping)
                {
                    lbTimeNow.Content = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();
                }
            };
            clock.Start();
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
            RegisterBossKeys();
        }

        /// <summary>
        /// The Other page's boss keys: FNKey (Ctrl, Alt, Shift) with MinAlphaKey or RestoreAlphaKey
        /// (A..Z). Registered again when the page changes them.
        /// </summary>
        public void RegisterBossKeys()
        {
            IntPtr hwnd = new WindowInteropHelper(this).Handle;
            UnregisterHotKey(hwnd, HOTKEY_MIN);
            UnregisterHotKey(hwnd, HOTKEY_RESTORE);
            RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey);
            if (key != null)
            {
                int fn = new[] { MOD_CONTROL, MOD_ALT, MOD_SHIFT }[Convert.ToInt32(key.GetValue("FNKey", 0))];
                RegisterHotKey(hwnd, HOTKEY_MIN, fn, 'A' + Convert.ToInt32(key.GetValue("MinAlphaKey", 0)));
                RegisterHotKey(hwnd, HOTKEY_RESTORE, fn, 'A' + Convert.ToInt32(key.GetValue("RestoreAlphaKey", 1)));
                key.Close();
            }
        }

        /// <summary>
        /// The user's drag or click (the slider holds the mouse) steps the focused viewer's volume as
        /// the remote's volume keys do, until it reaches the slider's place; each step sets the
        /// slider to the viewer's volume, which ends the steps at either end.
        /// </summary>
        void sliVolume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (volumeStepping || !sliVolume.IsMouseCaptureWithin)
            {
                return;
            }
            volumeStepping = true;
            bool up = e.NewValue > e.OldValue;
            double last;
            do
            {
                last = sliVolume.Value;
                RCFunctionClass.RCFunctionCall(up ? 401 : 402);
            }
            while (sliVolume.Value != last && (up ? sliVolume.Value < e.NewValue : sliVolume.Value > e.NewValue));
            volumeStepping = false;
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
                case WM_START_SRECORD:
                    StartScheduledRecord();
                    handled = true;
                    break;
                case WM_HOTKEY:
                    p.SetBossMode(wParam.ToInt32() == HOTKEY_MIN);
                    handled = true;
                    break;
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// The items due now are those the agent keeps in nItemInfo.txt: it writes them there when it
        /// arms its timers and only rewrites the file after this message (by then the schedule itself
        /// has dropped a one-time item that starts now). Each item opens its source on the device
        /// whose DirectShow path it keeps, tunes its channel and records in its format; the viewer's
        /// tmSchedule ends the recording after the item's duration and tells the agent (9502).
        /// </summary>
        void StartScheduledRecord()
        {
            PanelForm p = InitWindow.MainPanel;
            Scheduled scheduled = new Scheduled();
            RecordingItemInfo due = new RecordingItemInfo();
            due.ItemInfo = new List<RecordItem>();
            scheduled.FileName = scheduled.nItemFileName;
            scheduled.GetItemInfoformFile(ref due);
            foreach (RecordItem item in due.ItemInfo)
            {
                try
                {
                    int t = item.TunerIndex;
                    bool ts = item.DigitalFormatIndex == DigitalCaptureFormat.TS;
                    int d;
                    switch (item.CaptureSourceType)
                    {
                        case CaptureSource.TVAntenna:
                        case CaptureSource.TVCable:
                            d = FindDevice(item, false);
                            if (item.CaptureSourceType == CaptureSource.TVAntenna ? p.Open_Antenna(d, t) : p.Open_Cable(d, t))
                            {
                                PanelForm.CaptureFormatList format;
                                if (Enum.TryParse(item.RecordingFormatIndex.ToString(), out format))
                                    p.DeviceNow[d].ATVForm[t].CaptureFormat = format;
                                p.DeviceNow[d].ATVForm[t].StartScheduledRecord(item.ChannelIndex, item.Duration);
                            }
                            break;
                        case CaptureSource.FM:
                            d = FindDevice(item, false);
                            if (p.Open_FM(d, t))
                            {
                                AnalogType.CaptureFormatType format;
                                if (Enum.TryParse("cfp" + item.RecordingFormatIndex, out format))
                                    p.DeviceNow[d].FMForm[t].CaptureFormat = format;
                                p.DeviceNow[d].FMForm[t].StartScheduledRecord(item.ChannelIndex, item.Duration);
                            }
                            break;
                        case CaptureSource.DVBT:
                            d = FindDevice(item, true);
                            if (p.Open_Digital(d, t))
                                p.DeviceNow[d].DTVForm[t].StartScheduledRecord(item.ChannelIndex, ts, item.Duration);
                            break;
                        case CaptureSource.ATSC:
                            d = FindDevice(item, true);
                            if (p.Open_ATSC(d, t))
                                p.DeviceNow[d].ATSCForm[t].StartScheduledRecord(item.ChannelIndex, ts, item.Duration);
                            break;
                        case CaptureSource.DVBC:
                            d = FindDevice(item, true);
                            if (p.Open_DVBC(d, t))
                                p.DeviceNow[d].CTVForm[t].StartScheduledRecord(item.ChannelIndex, ts, item.Duration);
                            break;
                        case CaptureSource.DVBS:
                            d = FindDevice(item, true);
                            if (p.Open_DVBS(d, t))
                                p.DeviceNow[d].STVForm[t].StartScheduledRecord(item.ChannelIndex, ts, item.Duration);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    p.WriteErrorMessage("Scheduled record error: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// The device whose tuner TunerIndex has the path the item keeps (a digital source's
        /// SourcePath, an analog capture filter's CapturePath), or -1.
        /// </summary>
        static int FindDevice(RecordItem item, bool digital)
        {
            PanelForm p = InitWindow.MainPanel;
            int t = item.TunerIndex;
            for (int d = 0; d < p.DevInfo.TotalDeviceCount; d++)
            {
                if (digital ? t < p.DevInformation[d].DigitalInfo.Count && p.DevInformation[d].DigitalInfo[t].SourcePath == item.CaptureDevicePath
                            : t < p.DevInformation[d].AnalogInfo.Count && p.DevInformation[d].AnalogInfo[t].CapturePath == item.CaptureDevicePath)
                {
                    return d;
                }
            }
            return -1;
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
            wpfCapture.IsEnabled = wpfTimeShifting.IsEnabled = wpfAudio.IsEnabled = wpfOSD.IsEnabled = true;
        }

        public void EnableAnalogItem() { SetItems(true, true, true, false, false, true); }
        public void EnableDigitalItem() { SetItems(true, true, true, true, true, true); }
        public void EnableATSCItem() { SetItems(true, true, true, true, false, false); }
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
