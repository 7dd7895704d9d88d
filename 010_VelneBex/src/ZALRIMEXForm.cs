/*
 * Hosts the video window for one ATSC tuner as a WinForms form and owns a group of WPF companion
 * windows (OSD, control bar, size bar, EPG, scroll text and two channel lists) that it keeps
 * placed relative to its own bounds. Load restores per-tuner settings from the current user's
 * registry under names prefixed with DeviceID and TtunerID, and FormClosed writes them back.
 * FormClosed then stops time shifting or recording and multi-view before stopping and disposing
 * the tuner object atsctv. Keyboard and mouse-wheel input pick entries of tInfo by index and hand
 * them to SwitchChannel, ShowOSD and the wheel and channel-switch timers. atsctv must be assigned
 * before Load runs, because Load registers the EPG callback on it. Companion windows are hidden by
 * moving them far above the screen, and a Top above -500 is read as shown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using KWD = TalviVel.GC.ATSCType.USBTVW_DeviceType;

namespace VelneBex
{
    public partial class ZALRIMEXForm : Form
    {
        /// <summary>
        /// Index into tInfo of the previously tuned channel; Backspace switches to it when it is
        /// not -1.
        /// </summary>
        int LastChannel = -1;
        /// <summary>
        /// Index into tInfo of the channel now tuned, or -1 when none is. FormClosed uses it to
        /// save the last channel, and the wheel handler starts its search from it.
        /// </summary>
        public int ChannelNow = -1;

        /// <summary>
        /// Tuner object for this window. FormClosed does its save-and-stop work only when this is
        /// non-null and sets it back to null after Dispose succeeds.
        /// </summary>
        public TalviVel.GC.ATSC atsctv = null;

        /// <summary>
        /// Each companion window is created with the form and made owned by it in the constructor,
        /// so they share its lifetime and z-order.
        /// </summary>
        public OSDForm OSDForm = new OSDForm();
        public VelneBex.ATSC.TControlForm ControlForm = new VelneBex.ATSC.TControlForm();
        public VelneBex.ATSC.TSizeForm SizeForm = new VelneBex.ATSC.TSizeForm();
        public VelneBex.ATSC.TEPGForm EPGForm = new VelneBex.ATSC.TEPGForm();
        public VelneBex.ATSC.TScrollForm ScrollForm = new VelneBex.ATSC.TScrollForm();
        public ChannelListWindow ChannelListWindow = new ChannelListWindow();
        public CHListForm CHListForm = new CHListForm();

        /// <summary>
        /// DeviceID and TtunerID are joined as strings to prefix the per-tuner registry value
        /// names. For example, device 1 and tuner 0 give "10TLeft".
        /// </summary>
        public int DeviceID = -1;
        public int TtunerID = -1;

        /// <summary>
        /// keyChar is the channel number typed so far, counted from 1. pkeyChar is the prefix that
        /// the next digit is appended to.
        /// </summary>
        int keyChar = 0;
        int pkeyChar = 0;
        /// <summary>
        /// Offset from ChannelNow chosen by the mouse wheel. It is a field, so it keeps adding up
        /// across successive wheel notches until it is cleared.
        /// </summary>
        int offect = 0;
        public int RecordTimeLimit = -1;
        public int FileSizeLimit = -1;
        public string StatusMessage = string.Empty;
        public string ChannelMessage = string.Empty;
        public string TimeMessage = string.Empty;
        int ChannelListType = -1;

        bool MainPIP = false;
        bool MainPOP = false;

        /// <summary>
        /// Channel table that every index in this form refers to. Keyboard selection maps typed
        /// number n to tInfo[n - 1].
        /// </summary>
        public ChannelConfig.ATSCCHInfo[] tInfo;
        public ChannelConfig.chConfig ChannelConfig;

        int iZoom = 1;
        public bool isSilentRecord = false;
        bool tempMute = false;
        bool ShowMessage = true;
        public bool isSaveTSFile = false;

        public int pWidth = -1;
        public int pHeight = -1;

        public bool Focusable = false;

        public TalviVel.GC.ATSCType.CaptureType tCaptureType;
        public int TextCount = 0;

        public List<string> MarqueeText = new List<string>();

        public bool bCLScramble = false;
        public bool bCLNotScramble = true;
        public bool bCLTV = true;
        public bool bCLRadio = true;
        public bool bCLFavorite = true;
        public bool bCLNotFavorite = true;
        public bool bCLAntenna = true;
        public bool bCLCable = true;

        /// <summary>
        /// Initial value only. FormClosed replaces it with the registry value, which defaults to
        /// 23, before comparing it with the current channel's ModulationMode.
        /// </summary>
        public int ATSCSourceType = 3;
        bool Active = false;
        int tempRatio = 0;
        private List<int> mvChannel = new List<int>();
        int num = 0;
        int iLeft = 0;
        int iTop = 0;
        int x = 0;
        int y = 0;
        bool b345 = false;

        System.Drawing.Point oldp = default(System.Drawing.Point);
        System.Drawing.Point OldPosition = default(System.Drawing.Point);
        bool isCursorShow = true;
        bool gMainFormClick = true;

        /// <summary>
        /// Held in a field so the delegate passed to regEPGCallback in Load stays referenced for as
        /// long as the form exists.
        /// </summary>
        TalviVel.GC.ATSCType.EPGCallback pEPG_Callback = EPG_Callback;
        public string[] EPGProgram = new string[4];

        PictureBox[] pb;
        int ImageIndex = 0;
        int previewch = 0;
        TalviVel.GC.ATSCType.ATSCCHInfo tProgramInfo = new TalviVel.GC.ATSCType.ATSCCHInfo();
        public int capturetime = 0;

        public bool CaptureTS = false;
        public bool isTSPlay = true;

        private string RecordingFileName = null;
        public TViewForm[] vf = null;
        bool MultiViewPIP = false;
        bool MultiViewPOP = false;
        bool LeftMouseButtonDown = false;
        bool ShowPanel = true;

        ToolStripMenuItem[] msiChannel = null;

        public bool isCaptureMode = false;
        public bool isTSMode = false;
        public bool isChannelPreviewMode = false;
        public bool isCloseCaptionMode = false;
        public bool isLiveMode = true;
        public bool isEPGMode = false;
        public bool isMuteMode = false;
        public bool isTSMuteMode = false;
        public bool isMultiViewMode = false;
        public bool isShapshotMode = false;

        /// <summary>
        /// WPF dispatcher timer, not a WinForms Timer. Its Tick is wired to SnapShot_timer_Tick in
        /// the constructor.
        /// </summary>
        System.Windows.Threading.DispatcherTimer SnapShot_timer = new System.Windows.Threading.DispatcherTimer();

        int snapshotcount = 0, totalcount = 1;
        /// <summary>
        /// Read once, when the form is constructed. Later changes to MainPanel.PictureFolder do not
        /// reach this field.
        /// </summary>
        string SnapFolder = InitWindow.MainPanel.PictureFolder;

        int iGadgetLeft = 0;
        int GadgetTop = 0;
        int iGadgetWidth = 240;
        int iGadgetHeight = 180;

        private System.ComponentModel.IContainer components;
        private PictureBox borderE;
        private PictureBox borderW;
        private Panel panelNorth;
        private PictureBox borderN;
        private PictureBox borderNW;
        private PictureBox borderNE;
        public Panel plTV;
        private TransPanel TopPanel;
        private ContextMenuStrip cmsMain;
        public Timer OSDtimer;
        private ToolStripMenuItem msiSize;
        private ToolStripMenuItem msiFullScreen;
        private ToolStripMenuItem msiSizableScreen;
        private ToolStripMenuItem msiWindowScreen;
        private ToolStripMenuItem msiTop;
        private PictureBox pbTop;
        private Timer Signaltimer;
        private ToolStripMenuItem msiChannelPreview;
        private ToolStripMenuItem msi3x3;
        private ToolStripMenuItem msi4x4;
        private ToolStripMenuItem msi5x5;
        private ToolStripMenuItem msiLType;
        private ToolStripMenuItem msiOType;
        private Timer ChPreviewtimer;
        private ToolStripMenuItem msiCapture;
        private ToolStripMenuItem msiCaptureTS;
        private ToolStripMenuItem msiCapturePS;
        private ToolStripMenuItem msiSnapshot;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem msiRatio;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem msiFree;
        private ToolStripMenuItem msi43;
        private ToolStripMenuItem msi169;
        private ContextMenuStrip cmsStopChannelPreview;
        private ContextMenuStrip cmsTimeShifting;
        private ToolStripMenuItem msiStopChannelPreview;
        private ToolStripMenuItem msiTimeShifting;
        private ToolStripMenuItem msiMultiView;
        private ToolStripMenuItem msiStartMV;
        private ToolStripMenuItem msiPIP;
        private ToolStripMenuItem msiPOP;
        private ToolStripMenuItem msiStream;
        private ToolStripMenuItem msiMV3;
        private ToolStripMenuItem msiMV4;
        private ToolStripMenuItem msiMV5;
        private ToolStripMenuItem msiMV6;
        private ToolStripMenuItem msiMV7;
        private ToolStripMenuItem msiMV8;
        private ToolStripMenuItem msiMV9;
        public Panel plTimeShifting;
        private ToolStripMenuItem msiPlayTS;
        private ToolStripMenuItem msiPauseTS;
        private ToolStripMenuItem msiForwardTS;
        private ToolStripMenuItem msiBackwardTS;
        private ToolStripMenuItem msiStopTS;
        private ToolStripMenuItem msiSwitchToPreview;
        private ToolStripSeparator toolStripSeparator3;
        private Timer tmSwitchChannel;
        private PictureBox borderSE;
        private PictureBox borderSW;
        private PictureBox borderS;
        private Panel panelSouth;
        private ToolStripMenuItem msiHidePanel;
        private Timer tmHideCursor;
        private ToolStripMenuItem msiChannelList;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem msiSap;
        private ToolStripMenuItem msiEPG;
        private ToolStripMenuItem msiVolumeUp;
        private ToolStripMenuItem msiVolumeDown;
        private ToolStripMenuItem msiMute;
        public Timer tmCaptureTime;
        private ToolStripMenuItem msiChannelRecall;
        private ToolStripMenuItem msiExit;
        private ToolStripMenuItem msiBaseOnSource;
        private ContextMenuStrip cmsStopCapture;
        private ToolStripMenuItem msiStopCapture;
        private Timer tmRecordingTimeLimit;
        private Timer tmFileSizeLimit;
        private Timer tmCheckMouse;
        private ToolStripMenuItem msiChannelUp;
        private ToolStripMenuItem msiChannelDown;
        private ToolStripMenuItem msiAddtomyfavorite;
        private ToolStripMenuItem msiChannelListType;
        private ToolStripMenuItem msiNormal;
        private ToolStripMenuItem msiMyFavorite;
        private ToolStripMenuItem msiDigitalZoom;
        private ToolStripMenuItem msiOriginalZoom;
        private ToolStripMenuItem msi2Zoom;
        private ToolStripMenuItem msi3Zoom;
        private ToolStripMenuItem msi4Zoom;
        private ToolStripMenuItem msiApplytoAllChannel;
        public Timer tmSchedule;
        private Timer tmShowEPG;
        private Timer tmHideEPG;
        private ToolStripMenuItem msiCloseCaption;
        private Timer tmWheel;
        private ToolStripMenuItem msiAntennaChannelList;
        private ToolStripMenuItem msiCableChannelList;
        public Timer CHListTimer;
        private ToolStripMenuItem msiVideo;
        private ToolStripMenuItem msiRadio;
        private ToolStripMenuItem msiNotScramble;
        private ToolStripMenuItem msiNotScrambleVideo;
        private ToolStripMenuItem msiGadgetMode;
        private ContextMenuStrip cmsGadget;
        private ToolStripMenuItem msiOpacity;
        private ToolStripMenuItem msiOpacity100;
        private ToolStripMenuItem msiOpacity80;
        private ToolStripMenuItem msiOpacity60;
        private ToolStripMenuItem msiOpacity40;
        private ToolStripMenuItem msiOpacity20;
        private ToolStripMenuItem msiTopmost;
        private ToolStripMenuItem msiNormalMode;
        private ContextMenuStrip cmsStopMultiView;
        private ToolStripMenuItem msiPOPMV;
        private ToolStripMenuItem msiPIPMV;
        private ToolStripMenuItem msiStopMV;
        private ToolStripMenuItem msiMVCapture;
        private ToolStripMenuItem msiMVCapture_TS;
        private ToolStripMenuItem msiMVCapture_PS;
        private Timer tmDiskFreeSpace;

        /// <summary>
        /// Builds the form's controls and hooks the border events. Each WPF companion window's
        /// owner is set to this form's handle through WindowInteropHelper, and the wheel handler is
        /// attached. If the control bar is not hidden, the control and size bars are placed inside
        /// the border. Images, language strings and the free aspect-ratio menu item are then set
        /// up.
        /// </summary>
        public ZALRIMEXForm()
        {
            InitializeComponent();
            borderEvents();
            // A WPF window cannot take a WinForms form as Owner directly. WindowInteropHelper sets
            // the native owner handle instead, so the companion stays above this form and
            // minimizes with it.
            System.Windows.Interop.WindowInteropHelper OSDHelper = new System.Windows.Interop.WindowInteropHelper(OSDForm);
            OSDHelper.Owner = this.Handle;

            System.Windows.Interop.WindowInteropHelper ControlHelper = new System.Windows.Interop.WindowInteropHelper(ControlForm);
            ControlHelper.Owner = this.Handle;

            System.Windows.Interop.WindowInteropHelper SizeHelper = new System.Windows.Interop.WindowInteropHelper(SizeForm);
            SizeHelper.Owner = this.Handle;

            System.Windows.Interop.WindowInteropHelper EPGHelper = new System.Windows.Interop.WindowInteropHelper(EPGForm);
            EPGHelper.Owner = this.Handle;

            System.Windows.Interop.WindowInteropHelper ScrollHelper = new System.Windows.Interop.WindowInteropHelper(ScrollForm);
            ScrollHelper.Owner = this.Handle;

            System.Windows.Interop.WindowInteropHelper CHListHelper = new System.Windows.Interop.WindowInteropHelper(CHListForm);
            CHListHelper.Owner = this.Handle;

            System.Windows.Interop.WindowInteropHelper ChannelListHelper = new System.Windows.Interop.WindowInteropHelper(ChannelListWindow);
            ChannelListHelper.Owner = this.Handle;

            this.MouseWheel += new MouseEventHandler(ZALRIMEXForm_MouseWheel);
            // BorderWidth must be set before the placement below, which insets the bars by it.
            BorderWidth = InitWindow.MainPanel.BorderSize;

            if (!InitWindow.MainPanel.isHideBar)
            {
                // Form coordinates are in device pixels and WPF window positions are divided by
                // MainPanel.DPI. The control bar sits at the bottom-left inside the border, and
                // the size bar at the top-right.
                ControlForm.Left = (this.Left + BorderWidth) / InitWindow.MainPanel.DPI;
                ControlForm.Top = (this.Top + this.Height - BorderWidth) / InitWindow.MainPanel.DPI - ControlForm.Height;
                SizeForm.Left = (this.Left + this.Width - BorderWidth) / InitWindow.MainPanel.DPI - SizeForm.Width;
                SizeForm.Top = (this.Top + BorderWidth) / InitWindow.MainPanel.DPI;
            };
            // Shows the signal indicator on the start window while this tuner window exists.
            // FormClosed hides it again.
            InitWindow.StartForm.imSignal.Visibility = System.Windows.Visibility.Visible;
            SnapShot_timer.Tick += new EventHandler(SnapShot_timer_Tick);

            LoadImage();
            ResetLanguage();

            if (InitWindow.MainPanel.DisableFreeRadio)
            {
                msiFree.Visible = false;
            }
        }


        /// <summary>
        /// Moves the wheel selection one passing channel per notch and shows its number and name on
        /// the OSD without tuning it. Actual tuning is left to tmWheel's tick.
        /// </summary>
        void ZALRIMEXForm_MouseWheel(object sender, MouseEventArgs e)
        {
            try
            {
                // The search below also runs when ChannelNow is -1 if the list is non-empty
                // outside TS and multi-view mode. In that case the iMin < 0 test inside the loop
                // clears offect and returns on the first pass.
                if (ChannelNow != -1 || (tInfo.Length > 0 && !isTSMode && !isMultiViewMode))
                {
                    if (e.Delta > 0)
                    {
                        // iMin records where the search started, so a full lap through tInfo can
                        // be detected.
                        int iMin = ChannelNow, pChannel = ChannelNow;
                        do
                        {
                            // Each step moves one entry further. The loop repeats until
                            // CheckChannelType accepts the entry, so entries filtered out by the
                            // channel-list filters are skipped.
                            offect += 1;
                            // Scrolling up wraps to index 0 by setting offect to -pChannel. For
                            // example, with pChannel 5 and 10 entries, offect reaches 5 (5 + 5 = 10
                            // > 9) and is then set to -5, so the target becomes index 0.
                            if (pChannel + offect > tInfo.Length - 1)
                            {
                                offect = (-pChannel);
                            }

                            // Landing back on the start index means a whole lap found no other
                            // accepted channel. offect is cleared so the selection snaps back to
                            // the current channel, and no OSD is shown.
                            if (pChannel + offect == iMin || iMin < 0)
                            {
                                offect = 0;
                                return;
                            }
                        }
                        while (!CheckChannelType(pChannel + offect));
                        // The OSD shows the candidate as "CHNum - CHName". ChannelNow is not
                        // changed here.
                        ShowOSD(tInfo[(pChannel + offect)].CHNum + " - " + tInfo[(pChannel + offect)].CHName);
                        // Turning the timer off and on restarts its interval. Each notch therefore
                        // postpones the tick, and quick scrolling lands only once.
                        tmWheel.Enabled = false;
                        tmWheel.Enabled = true;
                    }
                    else
                    {
                        int iMin = ChannelNow, pChannel = ChannelNow;
                        do
                        {
                            // Mirror of the upward search. Each step goes one entry lower and
                            // wraps from index 0 to the end of tInfo.
                            offect -= 1;
                            // Scrolling down wraps to the last index. For example, with pChannel 3
                            // and 10 entries, offect reaches -4 (3 - 4 = -1 < 0) and is then set
                            // to 6, so the target becomes index 9.
                            if (pChannel + offect < 0)
                            {
                                offect = (tInfo.Length - pChannel - 1);
                            }

                            // Same full-lap and no-channel exit as the upward branch.
                            if (pChannel + offect == iMin || iMin < 0)
                            {
                                offect = 0;
                                return;
                            }
                        } while (!CheckChannelType(pChannel + offect));
                        ShowOSD(tInfo[(pChannel + offect)].CHNum + " - " + tInfo[(pChannel + offect)].CHName);
                        tmWheel.Enabled = false;
                        tmWheel.Enabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("ZALRIMEXForm_MouseWheel error:" + ex.Message);
            }

        }

        /// <summary>
        /// When the form is hidden, every companion window is parked far above the screen instead
        /// of being closed. The channel list goes to -3000 and the others to -1000, all below the
        /// -500 threshold that LocationChanged uses as its shown test.
        /// </summary>
        private void TVForm_VisibleChanged(object sender, EventArgs e)
        {
            if (!this.Visible)
            {
                SizeForm.Top = -1000;
                ControlForm.Top = -1000;
                this.OSDForm.Top = -1000;
                EPGForm.Top = -1000;
                ScrollForm.Top = -1000;
                this.CHListForm.Top = -1000;
                this.ChannelListWindow.Top = -3000;
            }
        }

        /// <summary>
        /// Moves each companion window that is shown (Top above -500) along with the form. Parked
        /// windows stay off-screen.
        /// </summary>
        private void TVForm_LocationChanged(object sender, EventArgs e)
        {
            if (this.OSDForm.Top > -500)
            {
                // OSDX and OSDY are percentages of the form size. For example, with Left 100,
                // BorderWidth 4, Width 400, OSDX 10 and DPI 1, the OSD's Left becomes 100 + 4 + 40
                // = 144.
                this.OSDForm.Left = (this.Left + BorderWidth + (this.Width * InitWindow.MainPanel.OSDX / 100)) / InitWindow.MainPanel.DPI;
                this.OSDForm.Top = (this.Top + BorderWidth + (this.Height * InitWindow.MainPanel.OSDY / 100)) / InitWindow.MainPanel.DPI;
            }
            // The scroll window uses the same anchor as the OSD, so the two overlap.
            if (this.ScrollForm.Top > -500)
            {
                this.ScrollForm.Left = (this.Left + BorderWidth + (this.Width * InitWindow.MainPanel.OSDX / 100))/ InitWindow.MainPanel.DPI;
                this.ScrollForm.Top = (this.Top + BorderWidth + (this.Height * InitWindow.MainPanel.OSDY / 100))/ InitWindow.MainPanel.DPI;

            }
            // The bars are moved only when the control bar is in use, matching the constructor's
            // placement rule.
            if (this.ControlForm.Top > -500 && (!InitWindow.MainPanel.isHideBar))
            {
                ControlForm.Left = (this.Left + BorderWidth) / InitWindow.MainPanel.DPI;
                ControlForm.Top = (this.Top + this.Height - BorderWidth) / InitWindow.MainPanel.DPI - ControlForm.Height;
                SizeForm.Left = (this.Left + this.Width - BorderWidth) / InitWindow.MainPanel.DPI - SizeForm.Width;
                SizeForm.Top = (this.Top + BorderWidth) / InitWindow.MainPanel.DPI;
            }
            if (EPGForm.Top > -500)
            {
                EPGForm.Left = (this.Left + BorderWidth) / InitWindow.MainPanel.DPI;
                // The EPG panel sits directly above the control bar, so it subtracts both its own
                // height and the control bar's height from the form's inner bottom edge.
                EPGForm.Top = (this.Top + this.Height - BorderWidth)/ InitWindow.MainPanel.DPI - ControlForm.Height - EPGForm.Height;
            }

            if (this.CHListForm.Top > -500)
            {
                this.CHListForm.Left = (this.Left + BorderWidth)/ InitWindow.MainPanel.DPI;
                // The small channel list is placed 50 units below the inner top-left corner.
                this.CHListForm.Top = (this.Top + BorderWidth + 50)/ InitWindow.MainPanel.DPI;
            }
            // The channel list window is placed just left of the form, with tops aligned.
            if (this.ChannelListWindow.Top > -500)
            {
                // If the list would start left of x = 0, its Left falls back to the form's own
                // Left value, so it overlaps the form instead.
                double l = (this.Left / InitWindow.MainPanel.DPI) - System.Convert.ToInt32(this.ChannelListWindow.Width);
                if (l < 0)
                {
                    l = this.Left;
                }
                this.ChannelListWindow.Left = l;
                this.ChannelListWindow.Top = this.Top/ InitWindow.MainPanel.DPI;
            }

        }

        /// <summary>
        /// Runs its cleanup only when a tuner object is still attached. It saves settings, stops
        /// capture modes and the tuner, and clears shared status. It may also close the whole
        /// application.
        /// </summary>
        private void TVForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (atsctv != null)
            {
                // Opened writable because values are saved below. If the key does not exist, no
                // settings are saved, but shutdown still goes ahead.
                Microsoft.Win32.RegistryKey HWRegSubkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (HWRegSubkey != null)
                {
                    ATSCSourceType = System.Convert.ToInt32(HWRegSubkey.GetValue(DeviceID.ToString() + TtunerID.ToString() + "ATSCSourceType", 23));
                    // The last channel is saved only if its modulation matches the source type
                    // stored for this tuner. A channel of the other source type does not overwrite
                    // the saved value.
                    if (ChannelNow != -1 && tInfo.Length > 0 && tInfo[ChannelNow].ModulationMode == ATSCSourceType)
                    {
                        HWRegSubkey.SetValue(DeviceID.ToString() + TtunerID.ToString() + "TLastDChannel", ChannelNow);
                    }
                    // Geometry is saved only for a normal window, not a maximized one or gadget
                    // mode, so those layouts are not restored as the default.
                    if (this.WindowState != FormWindowState.Maximized && !InitWindow.MainPanel.isGadgetMode)
                    {
                        // Negative positions and sizes under 180x140 are not written, so the value
                        // saved earlier stays in place.
                        if (this.Left >= 0)
                        {
                            HWRegSubkey.SetValue(DeviceID.ToString() + TtunerID.ToString() + "TLeft", this.Left);
                        }
                        if (this.Top >= 0)
                        {
                            HWRegSubkey.SetValue(DeviceID.ToString() + TtunerID.ToString() + "TTop", this.Top);
                        }
                        if (this.Width >= 180)
                        {
                            HWRegSubkey.SetValue(DeviceID.ToString() + TtunerID.ToString() + "TWidth", this.Width);
                        }
                        if (this.Height >= 140)
                        {
                            HWRegSubkey.SetValue(DeviceID.ToString() + TtunerID.ToString() + "THeight", this.Height);
                        }
                    }
                    // Mute is saved per tuner, and Load applies it again through Mute(1).
                    HWRegSubkey.SetValue(DeviceID.ToString() + TtunerID.ToString() + "TMute", isMuteMode);
                    // LastSource is a single shared value, not prefixed per tuner.
                    HWRegSubkey.SetValue("LastSource", 8);
                }
                // Time shifting and recording are exclusive here. A TS session is stopped using
                // the saved choice of keeping its file, otherwise recording is stopped with
                // Recording(false, -1).
                if (isTSMode)
                {
                    StopTS(isSaveTSFile);
                }
                else if (isCaptureMode)
                {
                    Recording(false, -1);
                }
                if (isMultiViewMode)
                {
                    StopMultiView();
                }
                StopMarquee();
                // The tuner is stopped only after every consumer of its stream (TS, recording,
                // multi-view, marquee) has been stopped.
                atsctv.stop();
                // A failing Dispose is logged but does not stop the rest of shutdown. atsctv then
                // stays non-null.
                try
                {
                    atsctv.Dispose();
                    atsctv = null;
                }
                catch (Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("ATSC dispose error: " + ex.Message);
                }

                StatusMessage = string.Empty;
                InitWindow.StartForm.lbStatus.Content = StatusMessage;
                ChannelMessage = string.Empty;
                InitWindow.StartForm.lbChannel.Content = ChannelMessage;
                TimeMessage = string.Empty;
                InitWindow.StartForm.lbTime.Content = TimeMessage;

                // Clears the focused tuner IDs and lowers the count of open ATSC windows, so the
                // main panel no longer treats this tuner as active.
                InitWindow.MainPanel.FocusDeviceID = -1;
                InitWindow.MainPanel.FocusTtunerID = -1;
                InitWindow.MainPanel.ATSCCount -= 1;
                InitWindow.StartForm.imSignal.Visibility = System.Windows.Visibility.Hidden;
                InitWindow.StartForm.wpfEPG.HideEPGForm(3, DeviceID, TtunerID);

                InitWindow.StartForm.imShow.Visibility = System.Windows.Visibility.Hidden;
                InitWindow.MainPanel.GetFocus();
                // If no other window takes focus and the start window is hidden, nothing visible
                // remains, so the main panel is closed and the application exits.
                if (!InitWindow.MainPanel.CheckFocus() && InitWindow.StartForm.Visibility == System.Windows.Visibility.Hidden)
                {
                    InitWindow.MainPanel.Close();
                    Application.Exit();
                }
            }
        }

        /// <summary>
        /// Keyboard control, handled on key release. Ctrl and Alt chords run menu actions, function
        /// keys run media actions, and digits, arrows, Enter, Backspace and Space change channel,
        /// volume or take a snapshot. Nothing happens unless the device has at least one digital
        /// channel.
        /// </summary>
        private void TVForm_KeyUp(object sender, KeyEventArgs e)
        {
           // DeviceID must be a valid index into DevInformation before any key is handled.
           if (InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo.Count > 0)
            {
                if (e.Modifiers == Keys.Control)
                {
                    if (e.KeyCode == Keys.L)
                    {
                        // The Ctrl+L toggle works only in OEM mode. The list is shown if parked
                        // and parked again if shown, and CHListTimer is disabled after showing it.
                        if (InitWindow.MainPanel.isOEM )
                        {
                            if (ChannelListWindow.Top < -500)
                            {
                                ShowCHList();
                                this.CHListTimer.Enabled = false;
                            }
                            else
                            {
                                this.ChannelListWindow.Top = -3000;
                            }
                        }
                    }
                    else if (e.KeyCode == Keys.P)
                    {
                        ChannelPreview();
                    }
                    else if (e.KeyCode == Keys.R)
                    {
                        // The saved CaptureTS setting picks the first argument to Recording, so
                        // the same key records in whichever capture format is configured.
                        if (CaptureTS)
                        {
                            this.Recording(true, 0);
                        }
                        else
                        {
                            this.Recording(false, 0);
                        }
                    }
                    else if (e.KeyCode == Keys.S)
                    {
                        TimeShiftingFunction();
                    }
                    else if (e.KeyCode == Keys.T)
                    {
                        this.SetTopMost(!this.TopMost);
                    }
                }
                else if (e.Modifiers == Keys.Alt)
                {
                    if (e.KeyCode == Keys.Return)
                    {
                        SetFullScreen();
                    }
                }
                else
                {
                    if (e.KeyCode == Keys.F5)
                    {
                        DoSnapshot();
                    }
                    else if (e.KeyCode == Keys.F6)
                    {
                        SetSAP();
                    }
                    else if (e.KeyCode == Keys.F7)
                    {
                        SetCloseCaption();
                    }
                    else if (e.KeyCode == Keys.F8)
                    {
                        Mute(0);
                    }
                    else if (e.KeyCode == Keys.F10)
                    {
                        VolumeChange(true);
                    }
                    else if (e.KeyCode == Keys.F9)
                    {
                        VolumeChange(false);
                    }
                    else if (e.KeyCode == Keys.F12)
                    {
                        SwitchRatio();
                    }
                    else if (e.KeyValue >= 96 && e.KeyValue <= 105)
                    {
                        // Keypad digits (key values 96 to 105) and top-row digits (48 to 57) build
                        // the same number. Each new digit is appended to pkeyChar in decimal.
                        keyChar = pkeyChar * 10 + (e.KeyValue - 96);
                        pkeyChar = keyChar;
                        ShowOSD(keyChar + "...");
                        // Switches at once when no further digit could give a valid number. With
                        // 25 channels, typing 3 gives 30 > 24, which tunes index 2. Typing 2 gives
                        // 20, not above 24, so tmSwitchChannel is started to wait for more. A
                        // following 5 makes 25, which tunes index 24.
                        if ((keyChar * 10) > tInfo.Length - 1)
                        {
                            pkeyChar = 0;
                            // A number of 0 or one above the channel count is not tuned. pkeyChar
                            // is still cleared, but keyChar keeps the rejected value until Enter
                            // or a valid number replaces it.
                            if (keyChar > 0 && keyChar < (tInfo.Length + 1))
                            {
                                tmSwitchChannel.Enabled = false;
                                SwitchChannel(keyChar - 1);
                                keyChar = 0;
                            }
                        }
                        else
                        {
                            // Leaves the partial number pending. Enter, another digit or the
                            // timer's own tick completes it.
                            tmSwitchChannel.Enabled = true;
                        }
                    }
                    else if (e.KeyValue >= 48 && e.KeyValue <= 57)
                    {
                        keyChar = pkeyChar * 10 + (e.KeyValue - 48);
                        pkeyChar = keyChar;
                        ShowOSD(keyChar + "...");
                        if ((keyChar * 10) > tInfo.Length - 1)
                        {
                            pkeyChar = 0;
                            if (keyChar > 0 && keyChar < (tInfo.Length + 1))
                            {
                                tmSwitchChannel.Enabled = false;
                                SwitchChannel(keyChar - 1);
                                keyChar = 0;
                            }
                        }
                        else
                        {
                            tmSwitchChannel.Enabled = true;
                        }
                    }
                    else if (e.KeyCode == Keys.Right)
                    {
                        // Right and Left change volume only while a device is set and the tuner
                        // exists.
                        if (DeviceID != -1 && atsctv != null)
                        {
                            VolumeChange(true);
                        }
                    }
                    else if (e.KeyCode == Keys.Left)
                    {
                        if (DeviceID != -1 && atsctv != null)
                        {
                            VolumeChange(false);
                        }
                    }
                    else if (e.KeyCode == Keys.Up)
                    {
                        this.ChannelUp();
                    }
                    else if (e.KeyCode == Keys.Down)
                    {
                        this.ChannelDown();
                    }
                    else if (e.KeyCode == Keys.Enter)
                    {
                        // Enter commits a pending typed number the same way as the automatic digit
                        // switch.
                        pkeyChar = 0;
                        if (keyChar > 0 && keyChar < (tInfo.Length + 1))
                        {
                            SwitchChannel(keyChar - 1);
                            keyChar = 0;
                        }
                        else
                        {
                            // With no valid number pending, Enter re-shows the current channel on
                            // the start window and OSD. If the OSD timer is already running, it is
                            // restarted so the message stays up for a full interval.
                            InitWindow.StartForm.lbChannel.Content = ChannelMessage;
                            if (!OSDtimer.Enabled)
                            {
                                ShowOSD(ChannelMessage);
                            }
                            else
                            {
                                ShowOSD(ChannelMessage);
                                OSDtimer.Enabled = false;
                                OSDtimer.Enabled = true;
                            }
                            // Called directly so the EPG panel appears at once instead of waiting
                            // for tmShowEPG.
                            tmShowEPG_Tick(null, null);
                        }
                    }
                    else if (e.KeyCode == Keys.Back)
                    {
                        // Backspace recalls the previous channel only when one has been recorded.
                        if (LastChannel != -1)
                        {
                            this.SwitchChannel(LastChannel);
                        }
                    }
                    else if (e.KeyCode == Keys.Space)
                    {
                        DoSnapshot();
                    }
                }
            }
           
        }

        /// <summary>
        /// Restores this tuner's window geometry, top-most state, capture options and mute from the
        /// registry. It then passes the tuner IDs to the companion windows and shows the two bars.
        /// Last, it registers the EPG callback on atsctv and enables EPG, which requires atsctv to
        /// be assigned already.
        /// </summary>
        private void TVForm_Load(object sender, EventArgs e)
        {
          

            Microsoft.Win32.RegistryKey HWRegSubkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (HWRegSubkey != null)
            {                
                // Left and Top default to 0 and are reset to 0 when stored outside the primary
                // screen. For example, a saved Left of -50 or one wider than the screen gives 0.
                this.Left = System.Convert.ToInt32(HWRegSubkey.GetValue(DeviceID.ToString() + TtunerID.ToString() + "TLeft", 0));
                if (this.Left > System.Windows.SystemParameters.PrimaryScreenWidth || this.Left < 0)
                {
                    this.Left = 0;
                }
                this.Top = System.Convert.ToInt32(HWRegSubkey.GetValue(DeviceID.ToString() + TtunerID.ToString() + "TTop", 0));
                if (this.Top > System.Windows.SystemParameters.PrimaryScreenHeight || this.Top < 0)
                {
                    this.Top = 0;
                }
                // Width and Height default to 401x300 and are not clamped here.
                this.Width = System.Convert.ToInt32(HWRegSubkey.GetValue(DeviceID.ToString() + TtunerID.ToString() + "TWidth", 401));
                this.Height = System.Convert.ToInt32(HWRegSubkey.GetValue(DeviceID.ToString() + TtunerID.ToString() + "THeight", 300));
                this.SetTopMost(System.Convert.ToBoolean(HWRegSubkey.GetValue(DeviceID.ToString() + TtunerID.ToString() + "TOnTop",false)));
                // CaptureTS and TSaveTSFile are shared by all tuners, unlike the prefixed
                // per-tuner values.
                CaptureTS = System.Convert.ToBoolean(HWRegSubkey.GetValue("CaptureTS", false));
                isSaveTSFile = System.Convert.ToBoolean(HWRegSubkey.GetValue("TSaveTSFile", false));
                isMuteMode = System.Convert.ToBoolean(HWRegSubkey.GetValue(DeviceID.ToString() + TtunerID.ToString() + "TMute", false));
                // The saved mute state is applied to the tuner, not just stored in the flag.
                if (isMuteMode)
                {
                    Mute(1);
                }
            }
            // The companion windows need the same device and tuner IDs to act on this tuner.
            ControlForm.DeviceID = DeviceID;
            ControlForm.TtunerID = TtunerID;
            SizeForm.DeviceID = DeviceID;
            SizeForm.TtunerID = TtunerID;
            ScrollForm.DeviceID = DeviceID;
            ScrollForm.TtunerID = TtunerID;
            ChannelListWindow.DeviceID = DeviceID;
            ChannelListWindow.TunerID = TtunerID;
            ChannelListWindow.SourceType = "ATSC";
            // SetMode is called after DeviceID, TunerID and SourceType are assigned.
            ChannelListWindow.SetMode();            

            ControlForm.Visibility = System.Windows.Visibility.Visible;
            SizeForm.Visibility = System.Windows.Visibility.Visible;

            tmCheckMouse.Enabled = true;

            int iReturn = 0;

            // A return of 0 is success, and any other code is reported on the start window's
            // status label.
            iReturn = atsctv.regEPGCallback(pEPG_Callback);

            if (iReturn != 0)
            {
                StatusMessage = TalviVelUtility.Utility.GetLanuageString("RegisterEPGError", "Register EPG callback error.");
                InitWindow.StartForm.lbStatus.Content = StatusMessage;
            }
            else
            {

                // EPG is enabled only after the callback is registered, so the callback is in
                // place before EPG is turned on.
                iReturn = atsctv.setEPGStatus(true);
                if (iReturn != 0)
                {
                    StatusMessage = TalviVelUtility.Utility.GetLanuageString("SetEPGError", "Set EPG status error.");
                    InitWindow.StartForm.lbStatus.Content = StatusMessage;
                }
            }

            // The border-hiding and context-menu changes are applied after the settings above have
            // been restored.
            if (InitWindow.MainPanel.isNoPanelMode) HideBorders();

            if (InitWindow.MainPanel.isHideBar)
            {
                // With the control bar hidden, right-clicking the top panel shows no context menu.
                TopPanel.ContextMenuStrip = null;
            }
        }

        /// <summary>
        /// Mirrors the form's Enabled state onto its companion windows. When the form is disabled,
        /// they are also parked off-screen, so the next LocationChanged leaves them there.
        /// </summary>
        private void TVForm_EnabledChanged(object sender, EventArgs e)
        {
            if (Enabled)
            {
                ControlForm.IsEnabled = true;
                SizeForm.IsEnabled = true;
                OSDForm.IsEnabled = true;
                EPGForm.IsEnabled = true;
                ScrollForm.IsEnabled = true;
                CHListForm.IsEnabled = true;
                ChannelListWindow.IsEnabled = true;
            }
            else
            {
                ControlForm.IsEnabled = false;
                SizeForm.IsEnabled = false;
                OSDForm.IsEnabled = false;
                EPGForm.IsEnabled = true;
                ScrollForm.IsEnabled = false;
                CHListForm.IsEnabled = false;
                ChannelListWindow.IsEnabled = false;
                // Parking values match TVForm_VisibleChanged, keeping every hidden window below
                // the -500 shown threshold.
                ControlForm.Top = -1000;
                SizeForm.Top = -1000;
                this.OSDForm.Top = -1000;
                EPGForm.Top = -1000;
                ScrollForm.Top = -1000;
                this.CHListForm.Top = -1000;
                this.ChannelListWindow.Top = -3000;
            }
        }


       
    }
}
