/*
 * Holds the state of one digital TV window, one for each device and tuner, and runs its setup,
 * wheel tuning, companion window placement and shutdown. The constructor builds seven WPF
 * companion windows, makes this form their owner, and places the control bar and size bar from the
 * form's bounds. When the form hides, those windows are moved off screen. While they are on screen
 * they follow the form on each move, and a Top above -500 is what marks them as shown. The wheel
 * handler only stages a channel offset for tmWheel to apply. Closing saves per-tuner values to the
 * registry, then stops and disposes digitalTV.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Threading;
using VelneBex.DTV;

namespace VelneBex
{
    public partial class DTVForm : Form
    {
        #region Variable
        public ChannelConfig.chConfig ChannelConfig;
        public int[] oneseqSubChannel;
        public int[] fullseqSubChannel;
        private TalviVel.GC.DigitalType.DVBTCHInfo tProgramInfo = new TalviVel.GC.DigitalType.DVBTCHInfo();
        private int curPLPID = -1;
        private int NowStreamTVFormat = 0;
        private bool codecchange = false;
        private bool isHWPIDEnable = false;
        /// <summary>
        /// Pending wheel offset from ChannelNow: ChannelNow + offect is the channel the OSD shows.
        /// The wheel handler sets it back to 0 when it steps all the way round to the current
        /// channel, or when no channel is current.
        /// </summary>
        private int offect = 0;
        private int tempRatio = 0;
        private bool ShowMessage = true;
        private bool ShowPanel = true;
        private bool LeftMouseButtonDown = false;
        private System.Drawing.Point oldp = new System.Drawing.Point();
        private System.Drawing.Point OldPosition = new System.Drawing.Point();
        private bool isCursorShow = true;
        private System.Windows.Forms.ToolStripMenuItem[] msiChannel;
        public string TimeMessage = string.Empty;
        public List<string> MarqueeText = new List<string>();
        public int TextCount = 0;

        //ISDB-T
        public string LRModeText = string.Empty;
        private int tmpLRmode = 0;
        private Thread CheckInfo;
        private bool isChangeChannnelInfo = false;
        /// <summary>
        /// These four counts are static, so every DTVForm instance, that is every open tuner
        /// window, reads and writes the same values.
        /// </summary>
        private static int tmpOneSeqCount = 0;
        private static int tmpFullSeqCount = 0;
        private static int totalOneSeqCount = 0;
        private static int totalFullSeqCount = 0;
        public static string Subtitle_FirstLine = string.Empty;
        private bool isShowISDBT_Subtitle = false;
        public DTeletextForm teForm;

        //AutoScan
        private int ChannelListType = -1;
        public bool bCLNotScramble = true;
        public bool bCLTV = true;
        public bool bCLRadio = true;
        public bool bCLFavorite = true;
        public bool bCLNotFavorite = true;

        //Mode Status
        public bool isLiveMode = true;
        public bool isCaptureMode = false;
        public bool isChannelPreviewMode = false;
        public bool isTeletextMode = false;
        public bool isTeletextModeEx = false;
        public bool isSubtitleMode = false;
        public bool isEPGMode = false;
        public bool isTSMuteMode = false;
        public bool isMultiViewMode = false;
        public PanelForm.StreamMode streammode = PanelForm.StreamMode.None;

        //Record
        public bool isSilentRecord = false;
        private bool tempMute = false;
        public TalviVel.GC.DigitalType.CaptureType dCaptureType = TalviVel.GC.DigitalType.CaptureType.AV_BOTH;
        public int capturetime = 0;
        public int RecordTimeLimit = -1;
        public int FileSizeLimit = -1;
        private string RecordingFileName = string.Empty;
        private bool CaptureTSFile = false;

        //Time Shifting
        public bool isTSPlay = true;
        public bool isSaveTSFile = false;

        //Channel Preview
        private System.Windows.Forms.PictureBox[] pb;
        private int num;
        private int ImageIndex = 0;
        private int previewch = -1;
        private int iLeft;
        private int iTop;
        private int x;
        private int y;
        private bool b345 = false;

        //Multi View
        public DViewForm[] vf;
        private bool MainPIP = false;
        private bool MainPOP = false;
        private bool MultiViewPIP = false;
        private bool MultiViewPOP = false;
        private int chCount;
        private List<int> mvChannel = new List<int>();
        private TalviVel.GC.DigitalType.VideoFormat[] multiVF;
        public int pWidth = -1;
        public int pHeight = -1;

        //Main Window Click
        private bool gMainFormClick = true;

        //EPG
        public string[] EPGProgram = new string[4];

        //Snapshot
        public bool isShapshotMode = false;
        private int snapshotcount = 0;
        /// <summary>
        /// Its Tick is hooked to SnapShot_timer_Tick in the constructor. As a DispatcherTimer it
        /// raises ticks on the dispatcher of the thread that created the form.
        /// </summary>
        private DispatcherTimer SnapShot_timer = new DispatcherTimer();
        private int totalcount = 1;
        /// <summary>
        /// Field initializers run before the constructor body, so this takes PictureFolder once,
        /// when the form is created. A later change of that setting does not reach a form that is
        /// already open.
        /// </summary>
        private string SnapFolder = InitWindow.MainPanel.PictureFolder;

        //Gadget
        private int iGadgetLeft;
        private int iGadgetWidth = 240;
        private int GadgetTop;
        private int iGadgetHeight = 180;

        //Live Streaming
        private int selectChannelIndex = -1;
        private bool isLiveStreamingFlag = false;
        #endregion

        public DTVForm()
        {
            OSDForm = new OSDForm();
            ControlForm = new DControlForm();
            SizeForm = new DSizeForm();
            EPGForm = new DEPGForm();
            ScrollForm = new DScrollForm();
            ChannelListWindow = new ChannelListWindow();
            CHListForm = new CHListForm();

            InitializeComponent();
            borderEvents();

            // Each WPF window gets this form's Win32 handle as its owner, so it stays above the
            // form and is hidden when the form is minimized. Reading this.Handle creates the
            // form's handle if it does not exist yet.
            System.Windows.Interop.WindowInteropHelper h = new System.Windows.Interop.WindowInteropHelper(this.OSDForm);
            h.Owner = this.Handle;
            System.Windows.Interop.WindowInteropHelper h1 = new System.Windows.Interop.WindowInteropHelper(ControlForm);
            h1.Owner = this.Handle;
            System.Windows.Interop.WindowInteropHelper h2 = new System.Windows.Interop.WindowInteropHelper(SizeForm);
            h2.Owner = this.Handle;
            System.Windows.Interop.WindowInteropHelper h3 = new System.Windows.Interop.WindowInteropHelper(EPGForm);
            h3.Owner = this.Handle;
            System.Windows.Interop.WindowInteropHelper h4 = new System.Windows.Interop.WindowInteropHelper(ScrollForm);
            h4.Owner = this.Handle;
            System.Windows.Interop.WindowInteropHelper h5 = new System.Windows.Interop.WindowInteropHelper(this.CHListForm);
            h5.Owner = this.Handle;
            System.Windows.Interop.WindowInteropHelper h6 = new System.Windows.Interop.WindowInteropHelper(this.ChannelListWindow);
            h6.Owner = this.Handle;

            // The delegate is kept in a field so it stays reachable while the tuner holds the
            // registered callback (TVForm_Load and ReregistryEPGCallback register it).
            pEPG_Callback = new TalviVel.GC.DigitalType.EPGCallback(EPG_Callback);

            this.MouseWheel += new System.Windows.Forms.MouseEventHandler(DTVForm_MouseWheel);

            BorderWidth = InitWindow.MainPanel.BorderSize;

            // With the bar shown, the control bar sits bottom-left inside the border and the size
            // bar sits top-right. Form pixels are divided by DPI for the WPF windows. Example:
            // Left 100, Top 50, Height 600, BorderWidth 4 and DPI 1 give the control bar Left 104
            // and Top 646 minus its own height.
            if (!InitWindow.MainPanel.isHideBar)
            {
                ControlForm.Left = (this.Left + BorderWidth) / InitWindow.MainPanel.DPI;
                ControlForm.Top = (this.Top + this.Height - BorderWidth) / InitWindow.MainPanel.DPI - ControlForm.Height;
                SizeForm.Left = (this.Left + this.Width - BorderWidth) / InitWindow.MainPanel.DPI - SizeForm.Width;
                SizeForm.Top = (this.Top + BorderWidth) / InitWindow.MainPanel.DPI;
            }

            // Shows the signal icon on the start window; TVForm_FormClosed hides it again.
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
        /// Wheel notches move a pending offset (offect) from ChannelNow without tuning; each notch
        /// shows the candidate on the OSD and restarts tmWheel, which does the switch.
        /// </summary>
        private void DTVForm_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                // The wheel is ignored only when no channel is current and the list is empty, or
                // time shifting or multi view is on. If channels exist but none is current, the
                // first step below sees DeviceChannel below 0, clears offect and returns.
                if (!(ChannelNow == -1 && (dInfo.Length == 0 || isTSMode || isMultiViewMode)))
                {
                    if (e.Delta > 0)
                    {
                        int DeviceChannel = ChannelNow;
                        int index = ChannelNow;
                        // Steps forward, wraps past the last entry to index 0, and skips entries
                        // that CheckChannelType rejects. Example: with five channels and
                        // ChannelNow 3, the first step gives 4. If 4 is rejected, offect becomes
                        // 2; 3 + 2 exceeds 4, so offect is set to -3 and index 0 is tested next.
                        // Reaching ChannelNow again means no other channel qualifies, so offect
                        // returns to 0 and nothing is shown.
                        do
                        {
                            offect++;
                            if (index + offect > dInfo.Length - 1)
                                offect = -index;
                            if (index + offect == DeviceChannel || DeviceChannel < 0)
                            {
                                offect = 0;
                                return;
                            }
                        } while (!CheckChannelType(index + offect));

                        ShowOSD(dInfo[index + offect].CHNum + " - " + dInfo[index + offect].CHName);
                        // Turning the timer off and on restarts its interval. tmWheel therefore
                        // fires only after the wheel has been still for one full interval, and the
                        // last candidate shown is the one that counts.
                        tmWheel.Enabled = false;
                        tmWheel.Enabled = true;
                    }
                    else
                    {
                        int DeviceChannel = ChannelNow;
                        int index = ChannelNow;
                        // Steps backward and wraps from index 0 to the last entry. Example: with
                        // five channels and ChannelNow 1, the first step gives 0. On the next step
                        // 1 + (-2) is negative, so offect becomes 5 - 1 - 1 = 3 and index 4 is
                        // tested.
                        do
                        {
                            offect--;
                            if (ChannelNow + offect < 0)
                                offect = dInfo.Length - ChannelNow - 1;
                            if (index + offect == DeviceChannel || DeviceChannel < 0)
                            {
                                offect = 0;
                                return;
                            }
                        } while (!CheckChannelType(index + offect));

                        ShowOSD(dInfo[ChannelNow + offect].CHNum + " - " + dInfo[ChannelNow + offect].CHName);
                        // Same restart as for the upward direction, so quick notches in either
                        // direction collapse into one switch.
                        tmWheel.Enabled = false;
                        tmWheel.Enabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("DTVForm_MouseWheel error:" + ex.Message);
            }
        }

        /// <summary>
        /// Hidden companion windows are parked off screen (Top below -500) instead of being closed.
        /// </summary>
        private void TVForm_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible)
            {
                // -1000 and -3000 both lie below the -500 test that TVForm_LocationChanged uses.
                // Parked windows are therefore not pulled back when the hidden form moves.
                SizeForm.Top = -1000;
                ControlForm.Top = -1000;
                OSDForm.Top = -1000;
                EPGForm.Top = -1000;
                ScrollForm.Top = -1000;
                CHListForm.Top = -1000;
                ChannelListWindow.Top = -3000;
            }
        }

        /// <summary>
        /// The companion windows that are on screen follow the form. They are WPF windows, so the
        /// form's pixel positions are divided by MainPanel.DPI.
        /// </summary>
        private void TVForm_LocationChanged(object sender, EventArgs e)
        {
            if (OSDForm.Top > -500)
            {
                // OSDX and OSDY are percentages of the form's width and height. Example: Left 100,
                // BorderWidth 4, Width 800, OSDX 10 and DPI 1 put the OSD at Left 184.
                OSDForm.Left = (this.Left + BorderWidth + Width * InitWindow.MainPanel.OSDX / 100) / InitWindow.MainPanel.DPI;
                OSDForm.Top = (this.Top + BorderWidth + Height * InitWindow.MainPanel.OSDY / 100) / InitWindow.MainPanel.DPI;
            }

            if (ScrollForm.Top > -500)
            {
                ScrollForm.Left = (this.Left + BorderWidth + Width * InitWindow.MainPanel.OSDX / 100) / InitWindow.MainPanel.DPI;
                ScrollForm.Top = (this.Top + BorderWidth + Height * InitWindow.MainPanel.OSDY / 100) / InitWindow.MainPanel.DPI;
            }

            if (ControlForm.Top > -500 && !InitWindow.MainPanel.isHideBar)
            {
                ControlForm.Left = (this.Left + BorderWidth) / InitWindow.MainPanel.DPI;
                ControlForm.Top = (this.Top + this.Height - BorderWidth) / InitWindow.MainPanel.DPI - ControlForm.Height;
                SizeForm.Left = (this.Left + this.Width - BorderWidth) / InitWindow.MainPanel.DPI - SizeForm.Width;
                SizeForm.Top = (this.Top + BorderWidth) / InitWindow.MainPanel.DPI;
            }

            if (EPGForm.Top > -500)
            {
                EPGForm.Left = (this.Left + BorderWidth) / InitWindow.MainPanel.DPI;
                // The EPG window sits at the bottom of the form, directly above the control bar,
                // so both heights are taken off.
                EPGForm.Top = (this.Top + this.Height - BorderWidth) / InitWindow.MainPanel.DPI - ControlForm.Height - EPGForm.Height;
            }

            if (CHListForm.Top > -500)
            {
                CHListForm.Left = (this.Left + BorderWidth) / InitWindow.MainPanel.DPI;
                CHListForm.Top = (this.Top + BorderWidth + 50) / InitWindow.MainPanel.DPI;
            }

            if (ChannelListWindow.Top > -500)
            {
                // The channel list goes to the left of the form. When that would give a negative
                // Left, the form's own Left is used instead.
                Double xx = this.Left / InitWindow.MainPanel.DPI - Convert.ToInt32(ChannelListWindow.Width);
                if (xx < 0)
                    xx = this.Left;
                ChannelListWindow.Left = xx;
                ChannelListWindow.Top = this.Top / InitWindow.MainPanel.DPI;
            }
        }

        /// <summary>
        /// Saves the values TVForm_Load and ExecuteDTV read back (per DeviceID + DtunerID), stops
        /// recording, time shifting, multi view, streaming and the marquee, then the tuner.
        /// </summary>
        private void TVForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (this.digitalTV != null)
            {
                // Values go under InitWindow.RegKey in the current user's hive. Each name starts
                // with DeviceID and DtunerID as text, so device 0, tuner 1 writes names such as
                // "01DLeft" and "01DMute".
                Microsoft.Win32.RegistryKey myKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (myKey != null)
                {
                    if (ChannelNow != -1)
                        myKey.SetValue(DeviceID.ToString() + DtunerID.ToString() + "DLastDChannel", ChannelNow);
                    // Bounds are kept only for a normal, non-gadget window, and each value only
                    // when it passes its check: a position of 0 or more, a width of at least 180
                    // and a height of at least 140.
                    if (!(WindowState == FormWindowState.Maximized || InitWindow.MainPanel.isGadgetMode))
                    {
                        if (this.Left >= 0)
                            myKey.SetValue(DeviceID.ToString() + DtunerID.ToString() + "DLeft", this.Left);
                        if (this.Top >= 0)
                            myKey.SetValue(DeviceID.ToString() + DtunerID.ToString() + "DTop", this.Top);
                        if (this.Width >= 180)
                            myKey.SetValue(DeviceID.ToString() + DtunerID.ToString() + "DWidth", this.Width);
                        if (this.Height >= 140)
                            myKey.SetValue(DeviceID.ToString() + DtunerID.ToString() + "DHeight", this.Height);
                    }
                    myKey.SetValue(DeviceID.ToString() + DtunerID.ToString() + "DMute", isMuteMode);
                }

                // Only one of time shifting and recording is stopped, with time shifting first;
                // both come before digitalTV.stop. StopTS is told whether to keep the shift file
                // through isSaveTSFile.
                if (isTSMode)
                    StopTS(isSaveTSFile);
                else if (isCaptureMode)
                    Recording(false, -1);
                if (isMultiViewMode)
                    StopMultiView();
                stopStreamTV();

                StopMarquee();

                // stop is called before Dispose. If Dispose throws, the error is logged and the
                // null assignment is skipped, so digitalTV stays set.
                this.digitalTV.stop();
                try
                {
                    this.digitalTV.Dispose();
                    this.digitalTV = null;
                }
                catch (Exception x)
                {
                    InitWindow.MainPanel.WriteErrorMessage("DTV dispose error: " + x.Message);
                }

                // Clears this window's status, channel and time texts, both here and on the start
                // window's labels.
                StatusMessage = string.Empty;
                InitWindow.StartForm.lbStatus.Content = StatusMessage;
                ChannelMessage = string.Empty;
                InitWindow.StartForm.lbChannel.Content = ChannelMessage;
                TimeMessage = string.Empty;
                InitWindow.StartForm.lbTime.Content = TimeMessage;

                // Focus IDs go back to -1, and DTVCount drops by one for this window.
                InitWindow.MainPanel.FocusDeviceID = -1;
                InitWindow.MainPanel.FocusDtunerID = -1;

                InitWindow.MainPanel.DTVCount--;

                InitWindow.StartForm.imSignal.Visibility = System.Windows.Visibility.Hidden;
                InitWindow.StartForm.wpfEPG.HideEPGForm(1, DeviceID, DtunerID);
                InitWindow.StartForm.imShow.Visibility = System.Windows.Visibility.Hidden;

                InitWindow.MainPanel.GetFocus();
                // The whole program exits only when CheckFocus returns false after GetFocus and
                // the start window is hidden.
                if (!InitWindow.MainPanel.CheckFocus() && InitWindow.StartForm.Visibility == System.Windows.Visibility.Hidden)
                {
                    InitWindow.MainPanel.Close();
                    System.Windows.Forms.Application.Exit();
                }
            }
        }
    }
}
