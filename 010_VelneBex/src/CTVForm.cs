/*
 * Hosts one digital TV tuner view: the CTV object drives playback, and this form owns a set of
 * companion WPF windows for OSD, control bar, size buttons, EPG, scrolling text and channel lists.
 * The companion windows are owned by this form's handle and are placed relative to its bounds. A
 * Top below -500 marks a companion as hidden, and VisibleChanged parks them at -1000 or -3000.
 * Load restores per-tuner settings from registry values whose names start with DeviceID followed
 * by CtunerID, then registers the EPG callback. Key and wheel input change channel, volume,
 * recording and display modes. FormClosed saves settings back, stops recording, time shifting and
 * multi view, and disposes CTV.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TalviVel;
using System.Windows;
using TalviVelUtility;
using System.Collections.Generic;
using System.Windows.Threading;

namespace VelneBex
{
    public partial class CTVForm : Form
    {
        /// <summary>
        /// Tuner/player object for this window; FormClosed does its shutdown work only while it is
        /// non-null and sets it to null after a successful Dispose.
        /// </summary>
        public TalviVel.GC.DVBT CTV;

        #region Variable
        /// <summary>
        /// Index into cInfo of the previously watched channel, used by the Backspace key; -1 means
        /// there is none.
        /// </summary>
        private int LastChannel = -1;
        /// <summary>
        /// Index into cInfo of the channel being shown; -1 means no channel is tuned.
        /// </summary>
        public int ChannelNow = -1;
        /// <summary>
        /// Channel number typed so far with digit keys, 1-based; the index switched to is keyChar -
        /// 1.
        /// </summary>
        private int keyChar = 0;
        /// <summary>
        /// Running prefix for the next digit, so typing 1 then 2 gives 1 * 10 + 2 = 12; reset to 0
        /// once the entry can take no more digits.
        /// </summary>
        private int pkeyChar = 0;
        /// <summary>
        /// Pending offset from ChannelNow that builds up over mouse wheel notches; the wheel
        /// handler resets it to 0 when a scan finds no channel.
        /// </summary>
        private int offect = 0;

        /// <summary>
        /// Companion windows are created with the form, so the constructor can give each of them
        /// this form as owner before they are shown.
        /// </summary>
        public OSDForm OSDForm = new OSDForm();
        public VelneBex.CTV.CControlForm ControlForm = new VelneBex.CTV.CControlForm();
        public VelneBex.CTV.CSizeForm SizeForm = new VelneBex.CTV.CSizeForm();
        public VelneBex.CTV.CEPGForm EPGForm = new VelneBex.CTV.CEPGForm();
        public VelneBex.CTV.CScrollForm ScrollForm = new VelneBex.CTV.CScrollForm();
        public ChannelListWindow ChannelListWindow = new ChannelListWindow();
        public CHListForm CHListForm = new CHListForm();

        private bool MainPIP = false;
        private bool MainPOP = false;
        /// <summary>
        /// Channel table indexed by ChannelNow, LastChannel and the wheel and digit logic; its
        /// Length bounds every index those paths compute.
        /// </summary>
        public ChannelConfig.DVBTCHInfo[] cInfo;
        public ChannelConfig.chConfig ChannelConfig;

        public bool isSilentRecord = false;
        private bool tempMute = false;
        public bool isSaveTSFile = false;
        public bool Focusable = false;
        public TalviVel.GC.DigitalType.CaptureType dCaptureType = TalviVel.GC.DigitalType.CaptureType.AV_BOTH;
        /// <summary>
        /// Device and tuner indexes, -1 until set; they must be assigned before Load because they
        /// build every per-tuner registry value name and are passed to the companion windows.
        /// </summary>
        public int DeviceID = -1;
        public int CtunerID = -1;
        private int ChannelListType = -1;
        public int TextCount = 0;
        public bool bCLScramble = true;
        private bool Active = false;
        private int tempRatio = 0;
        private int iZoom = 1;
        private int num;
        private int iLeft;
        private int iTop;
        private int x;
        private int y;
        private bool b345 = false;
        private bool ShowMessage = true;
        private System.Windows.Forms.PictureBox[] pb;
        private int ImageIndex = 0;
        private int previewch = -1;
        public int capturetime = 0;
        public bool CaptureTS = false;
        public int RecordTimeLimit = -1;
        public int FileSizeLimit = -1;
        private string RecordingFileName = string.Empty;

        public CViewForm[] vf;
        private bool MultiViewPIP = false;
        private bool MultiViewPOP = false;
        private int chCount;
        public int pWidth = -1;
        public int pHeight = -1;
        private TalviVel.GC.DigitalType.VideoFormat[] multiVF;
        private bool LeftMouseButtonDown = false;
        private bool ShowPanel = true;
        private System.Windows.Forms.ToolStripMenuItem[] msiChannel;

        public string StatusMessage = string.Empty;
        public string ChannelMessage = string.Empty;
        public string TimeMessage = string.Empty;
        public List<string> MarqueeText = new List<string>();
        private System.Drawing.Point oldp = new System.Drawing.Point();
        private System.Drawing.Point OldPosition = new System.Drawing.Point();
        private bool isCursorShow = true;

        //AutoScan
        public bool bCLNotScramble = true;
        public bool bCLTV = true;
        public bool bCLRadio = true;
        public bool bCLFavorite = true;
        public bool bCLNotFavorite = true;

        //Mode Status
        public bool isCaptureMode = false;
        public bool isTSMode = false;
        public bool isChannelPreviewMode = false;
        public bool isTeletextMode = false;
        public bool isSubtitleMode = false;
        public bool isEPGMode = false;
        public bool isMuteMode = false;
        public bool isTSMuteMode = false;
        public bool isMultiViewMode = false;

        //Multi View
        private List<int> mvChannel = new List<int>();

        //Time Shifting
        public bool isTSPlay = true;

        //Main Window Click
        private bool gMainFormClick = true;
        #endregion

        #region EPG Variable
        /// <summary>
        /// The callback target must be static because a field initializer cannot refer to instance
        /// members; the delegate is held in a field so it lives as long as the form.
        /// </summary>
        private TalviVel.GC.DigitalType.EPGCallback pEPG_Callback = new TalviVel.GC.DigitalType.EPGCallback(EPG_Callback);
        /// <summary>
        /// Four text slots for EPG program strings.
        /// </summary>
        public string[] EPGProgram = new string[4];
        private TalviVel.GC.DigitalType.DVBTCHInfo tProgramInfo = new TalviVel.GC.DigitalType.DVBTCHInfo();
        #endregion

        #region Snapshot Variable
        public bool isShapshotMode = false;
        private int snapshotcount = 0;
        private DispatcherTimer SnapShot_timer = new DispatcherTimer();
        private int totalcount = 1;
        /// <summary>
        /// Read once when the form is constructed, so later changes to PictureFolder do not reach
        /// this form.
        /// </summary>
        private string SnapFolder = InitWindow.MainPanel.PictureFolder;
        #endregion

        #region Gadget
        private int iGadgetLeft;
        /// <summary>
        /// Gadget mode view size, 240 by 180.
        /// </summary>
        private int iGadgetWidth = 240;
        private int GadgetTop;
        private int iGadgetHeight = 180;
        #endregion

        #region LiveChart
        public bool isLiveMode = true;
        #endregion

        #region FormEvent
        /// <summary>
        /// Builds the form, ties the companion windows to its handle, places the bar windows and
        /// starts snapshot timing and language setup.
        /// </summary>
        public CTVForm()
        {
            InitializeComponent();
            borderEvents();

            // Setting the Win32 owner keeps each WPF companion above this WinForms window and
            // makes it minimize and close with it; reading this.Handle creates the handle if it
            // does not exist yet.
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

            this.MouseWheel += new System.Windows.Forms.MouseEventHandler(CTVForm_MouseWheel);

            // BorderWidth must be set before the layout math below and in LocationChanged, which
            // offsets every companion by it.
            BorderWidth = InitWindow.MainPanel.BorderSize;

            // Form coordinates are in device pixels and WPF positions are in DPI-scaled units, so
            // each sum is divided by DPI; the control bar sits on the bottom edge and the size
            // form on the top-right corner.
            if (!InitWindow.MainPanel.isHideBar)
            {
                ControlForm.Left = (this.Left + BorderWidth) / InitWindow.MainPanel.DPI;
                ControlForm.Top = (this.Top + this.Height - BorderWidth) / InitWindow.MainPanel.DPI - ControlForm.Height;
                SizeForm.Left = (this.Left + this.Width - BorderWidth) / InitWindow.MainPanel.DPI - SizeForm.Width;
                SizeForm.Top = (this.Top + BorderWidth) / InitWindow.MainPanel.DPI;
            }

            InitWindow.StartForm.imSignal.Visibility = Visibility.Visible;

            SnapShot_timer.Tick += new EventHandler(SnapShot_timer_Tick);

            LoadImage();
            ResetLanguage();

            if (InitWindow.MainPanel.DisableFreeRadio)
            {
                msiFree.Visible = false;
            }
        }

        /// <summary>
        /// Scrolls through channels without tuning: each notch moves the pending offset to the next
        /// channel that CheckChannelType accepts, wrapping at the list ends, shows it on the OSD
        /// and restarts tmWheel.
        /// </summary>
        private void CTVForm_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // A null cInfo or any other fault here is caught and written to the error log.
            try
            {
                // Skips the wheel when no channel is tuned and the list is empty or time shifting
                // or multi view is active; with ChannelNow at -1 and a non-empty list, the loop
                // returns at once because DeviceChannel is negative.
                if (!(ChannelNow == -1 && (cInfo.Length == 0 || isTSMode || isMultiViewMode)))
                {
                    if (e.Delta > 0)
                    {
                        int DeviceChannel = ChannelNow;
                        int index = ChannelNow;
                        // Worked upward case: 5 channels, ChannelNow 3; the first notch gives
                        // offect 1, index 4; the next gives offect 2, and 5 > 4 wraps offect to
                        // -3, index 0.
                        do
                        {
                            offect++;
                            if (index + offect > cInfo.Length - 1)
                                offect = -index;
                            // Reaching the current channel again means a full lap found no
                            // acceptable channel, so the offset is cleared and nothing is shown.
                            if (index + offect == DeviceChannel || DeviceChannel < 0)
                            {
                                offect = 0;
                                return;
                            }
                        } while (!CheckChannelType(index + offect));

                        ShowOSD(cInfo[index + offect].CHNum + " - " + cInfo[index + offect].CHName);
                        // Turning the timer off and on restarts its interval, so the wait counts
                        // from the last notch.
                        tmWheel.Enabled = false;
                        tmWheel.Enabled = true;
                    }
                    else
                    {
                        int DeviceChannel = ChannelNow;
                        int index = ChannelNow;
                        do
                        {
                            offect--;
                            // Worked downward case: 5 channels, ChannelNow 1; offect -1 gives
                            // index 0, then -2 gives -1, which wraps offect to 5 - 1 - 1 = 3,
                            // index 4.
                            if (ChannelNow + offect < 0)
                                offect = cInfo.Length - ChannelNow - 1;
                            if (index + offect == DeviceChannel || DeviceChannel < 0)
                            {
                                offect = 0;
                                return;
                            }
                        } while (!CheckChannelType(index + offect));

                        ShowOSD(cInfo[ChannelNow + offect].CHNum + " - " + cInfo[ChannelNow + offect].CHName);
                        tmWheel.Enabled = false;
                        tmWheel.Enabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("CTVForm_MouseWheel error:" + ex.Message);
            }
        }

        /// <summary>
        /// Hiding the form moves every companion window far above the screen; the -500 checks
        /// elsewhere treat that as hidden.
        /// </summary>
        private void TVForm_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible)
            {
                SizeForm.Top = -1000;
                ControlForm.Top = -1000;
                OSDForm.Top = -1000;
                EPGForm.Top = -1000;
                ScrollForm.Top = -1000;
                CHListForm.Top = -1000;
                // The channel list goes to -3000, while KeyUp and LocationChanged only test for
                // below -500.
                ChannelListWindow.Top = -3000;
            }
        }

        /// <summary>
        /// Moves each visible companion (Top above -500) along with the form, converting pixel
        /// positions to WPF units by dividing by DPI.
        /// </summary>
        private void TVForm_LocationChanged(object sender, EventArgs e)
        {
            if (OSDForm.Top > -500)
            {
                // OSDX and OSDY are percentages of the form size; for example Left 100,
                // BorderWidth 4, Width 400, OSDX 10 and DPI 1 put the OSD at 100 + 4 + 40 = 144.
                OSDForm.Left = (this.Left + BorderWidth + Width * InitWindow.MainPanel.OSDX / 100) / InitWindow.MainPanel.DPI;
                OSDForm.Top = (this.Top + BorderWidth + Height * InitWindow.MainPanel.OSDY / 100) / InitWindow.MainPanel.DPI;
            }

            if (ScrollForm.Top > -500)
            {
                ScrollForm.Left = (this.Left + BorderWidth + Width * InitWindow.MainPanel.OSDX / 100) / InitWindow.MainPanel.DPI;
                ScrollForm.Top = (this.Top + BorderWidth + Height * InitWindow.MainPanel.OSDY / 100) / InitWindow.MainPanel.DPI;
            }

            // The control bar and size form follow only when the bar is not hidden, matching the
            // placement in the constructor.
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
                // The EPG window is stacked directly above the control bar, so ControlForm.Height
                // is subtracted too.
                EPGForm.Top = (this.Top + this.Height - BorderWidth) / InitWindow.MainPanel.DPI - ControlForm.Height - EPGForm.Height;
            }

            if (CHListForm.Top > -500)
            {
                CHListForm.Left = (this.Left + BorderWidth) / InitWindow.MainPanel.DPI;
                CHListForm.Top = (this.Top + BorderWidth + 50) / InitWindow.MainPanel.DPI;
            }

            if (ChannelListWindow.Top > -500)
            {
                // Puts the channel list just left of the form; if that falls off the left edge of
                // the screen, it uses the form's own Left instead.
                Double xx = this.Left / InitWindow.MainPanel.DPI - Convert.ToInt32(ChannelListWindow.Width);
                if (xx < 0)
                    xx = this.Left;
                ChannelListWindow.Left = xx;
                ChannelListWindow.Top = this.Top / InitWindow.MainPanel.DPI;
            }
        }

        /// <summary>
        /// Closing the form saves this tuner's state, stops any active recording, time shifting,
        /// multi view and marquee, releases CTV and clears the shared status labels.
        /// </summary>
        private void TVForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (this.CTV != null)
            {
                Microsoft.Win32.RegistryKey myKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (myKey != null)
                {
                    // Value names join DeviceID and CtunerID as text, so device 1 tuner 0 writes
                    // "10DLastDChannel".
                    if (ChannelNow != -1)
                        myKey.SetValue(DeviceID.ToString() + CtunerID.ToString() + "DLastDChannel", ChannelNow);
                    // Bounds are saved only for a normal window outside gadget mode, and only when
                    // the position is not negative and the size is at least 180 by 140.
                    if (!(WindowState == FormWindowState.Maximized || InitWindow.MainPanel.isGadgetMode))
                    {
                        if (this.Left >= 0)
                            myKey.SetValue(DeviceID.ToString() + CtunerID.ToString() + "DLeft", this.Left);
                        if (this.Top >= 0)
                            myKey.SetValue(DeviceID.ToString() + CtunerID.ToString() + "DTop", this.Top);
                        if (this.Width >= 180)
                            myKey.SetValue(DeviceID.ToString() + CtunerID.ToString() + "DWidth", this.Width);
                        if (this.Height >= 140)
                            myKey.SetValue(DeviceID.ToString() + CtunerID.ToString() + "DHeight", this.Height);
                    }
                    myKey.SetValue(DeviceID.ToString() + CtunerID.ToString() + "DMute", isMuteMode);
                    myKey.SetValue("LastSource", 9);
                }

                // Time shifting takes precedence over capture; only one of them is stopped here.
                if (isTSMode)
                    StopTS(isSaveTSFile);
                else if (isCaptureMode)
                    Recording(false, -1);
                if (isMultiViewMode)
                    StopMultiView();

                StopMarquee();

                // CTV is stopped before Dispose; if Dispose throws, the error is logged and CTV
                // keeps its reference.
                this.CTV.stop();
                try
                {
                    this.CTV.Dispose();
                    this.CTV = null;
                }
                catch (Exception x)
                {
                    InitWindow.MainPanel.WriteErrorMessage("DVBC dispose error: " + x.Message);
                }

                StatusMessage = string.Empty;
                InitWindow.StartForm.lbStatus.Content = StatusMessage;
                ChannelMessage = string.Empty;
                InitWindow.StartForm.lbChannel.Content = ChannelMessage;
                TimeMessage = string.Empty;
                InitWindow.StartForm.lbTime.Content = TimeMessage;

                InitWindow.MainPanel.FocusDeviceID = -1;
                InitWindow.MainPanel.FocusCtunerID = -1;

                // Shared count of open CTV forms, decremented once for each close that reaches
                // this point.
                InitWindow.MainPanel.CTVCount--;

                InitWindow.StartForm.imSignal.Visibility = Visibility.Hidden;
                InitWindow.StartForm.wpfEPG.HideEPGForm(6, DeviceID, CtunerID);
                InitWindow.StartForm.imShow.Visibility = Visibility.Hidden;

                InitWindow.MainPanel.GetFocus();
                // When no other view takes focus and the start window is hidden, closing this form
                // shuts down the whole application.
                if (!InitWindow.MainPanel.CheckFocus() && InitWindow.StartForm.Visibility == Visibility.Hidden)
                {
                    InitWindow.MainPanel.Close();
                    System.Windows.Forms.Application.Exit();
                }
            }
        }

        /// <summary>
        /// Maps keys to actions only while the device has digital info and the form is visible;
        /// Ctrl, Alt and unmodified keys use separate tables.
        /// </summary>
        private void TVForm_KeyUp(object sender, KeyEventArgs e)
        {
            if (InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo.Count > 0 && Visible)
            {
                if (e.Modifiers == Keys.Control)
                {
                    switch (e.KeyCode)
                    {
                        case Keys.L:
                            if (InitWindow.MainPanel.isOEM)
                            {
                                // Ctrl+L toggles the channel list window, only in OEM mode, with
                                // Top below -500 meaning it is hidden.
                                if (ChannelListWindow.Top < -500)
                                {
                                    ShowCHList();
                                    CHListTimer.Enabled = false;
                                }
                                else
                                    ChannelListWindow.Top = -3000;
                            }
                            break;
                        case Keys.P:
                            ChannelPreview();
                            break;
                        case Keys.R:
                            // Ctrl+R starts recording in TS format when CaptureTS is set,
                            // otherwise in the other format, both with 0 as the second argument.
                            if (CaptureTS)
                                Recording(true, 0);
                            else
                                Recording(false, 0);
                            break;
                        case Keys.S:
                            TimeShiftingFunction();
                            break;
                        case Keys.T:
                            SetTopMost(!TopMost);
                            break;
                        case Keys.E:
                            setRedKey();
                            break;
                        case Keys.G:
                            setGreenKey();
                            break;
                        case Keys.Y:
                            setYellowKey();
                            break;
                        case Keys.B:
                            setBlueKey();
                            break;
                    }
                }
                else if (e.Modifiers == Keys.Alt)
                {
                    switch (e.KeyCode)
                    {
                        case Keys.Enter:
                            SetFullScreen();
                            break;
                    }
                }
                else
                {
                    switch (e.KeyCode)
                    {
                        case Keys.F5:
                            DoSnapshot();
                            break;
                        case Keys.F6:
                            SetSAP();
                            break;
                        case Keys.F7:
                            SetSubtitle();
                            break;
                        case Keys.F8:
                            Mute(0);
                            break;
                        case Keys.F10:
                            VolumeChange(true);
                            break;
                        case Keys.F9:
                            VolumeChange(false);
                            break;
                        case Keys.F11:
                            SetTeletext();
                            break;
                        case Keys.F12:
                            SwitchRatio();
                            break;
                        case Keys.D0:
                        case Keys.D1:
                        case Keys.D2:
                        case Keys.D3:
                        case Keys.D4:
                        case Keys.D5:
                        case Keys.D6:
                        case Keys.D7:
                        case Keys.D8:
                        case Keys.D9:
                        case Keys.NumPad0:
                        case Keys.NumPad1:
                        case Keys.NumPad2:
                        case Keys.NumPad3:
                        case Keys.NumPad4:
                        case Keys.NumPad5:
                        case Keys.NumPad6:
                        case Keys.NumPad7:
                        case Keys.NumPad8:
                        case Keys.NumPad9:
                            // KeyValue 96 to 105 are the numeric keypad digits and 48 to 57 the
                            // top-row digits; both branches accumulate the same way.
                            if (e.KeyValue >= 96 && e.KeyValue <= 105)
                            {
                                keyChar = pkeyChar * 10 + (e.KeyValue - 96);
                                pkeyChar = keyChar;

                                ShowOSD(keyChar + "...");

                                // Once another digit could not make a valid index, the number is
                                // final: with 25 channels, typing 3 gives 30 > 24 and switches to
                                // index 2 at once, while typing 1 arms tmSwitchChannel and a
                                // following 2 makes 12 and switches to index 11.
                                if (keyChar * 10 > cInfo.Length - 1)
                                {
                                    pkeyChar = 0;

                                    // A final number above the list size, such as 27 with 25
                                    // channels, switches nothing and stays in keyChar until Enter
                                    // or another digit.
                                    if (keyChar > 0 && keyChar <= cInfo.Length)
                                    {
                                        tmSwitchChannel.Enabled = false;
                                        SwitchChannel(keyChar - 1);
                                        keyChar = 0;
                                    }
                                }
                                else
                                    tmSwitchChannel.Enabled = true;
                            }

                            if (e.KeyValue >= 48 && e.KeyValue <= 57)
                            {
                                keyChar = pkeyChar * 10 + (e.KeyValue - 48);
                                pkeyChar = keyChar;

                                ShowOSD(keyChar + "...");

                                if ((keyChar * 10) > cInfo.Length - 1)
                                {
                                    pkeyChar = 0;

                                    if (keyChar > 0 && keyChar <= cInfo.Length)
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
                            break;
                        case Keys.Right:
                            // Arrow volume changes need a device and a live CTV object.
                            if (DeviceID != -1 && (CTV != null))
                                VolumeChange(true);
                            break;
                        case Keys.Left:
                            if (DeviceID != -1 && (CTV != null))
                                VolumeChange(false);
                            break;
                        case Keys.Up:
                            ChannelUp();
                            break;
                        case Keys.Down:
                            ChannelDown();
                            break;
                        case Keys.Enter:
                            // Enter commits a typed number at once; with no valid number, it shows
                            // the current channel again on the status bar and OSD and runs the EPG
                            // tick directly.
                            pkeyChar = 0;
                            if (keyChar > 0 && keyChar <= cInfo.Length)
                            {
                                tmSwitchChannel.Enabled = false;
                                SwitchChannel(keyChar - 1);
                                keyChar = 0;
                            }
                            else
                            {
                                InitWindow.StartForm.lbChannel.Content = ChannelMessage;
                                if (!OSDtimer.Enabled)
                                    ShowOSD(ChannelMessage);
                                else
                                {
                                    // When the OSD timer is already running, it is restarted so
                                    // the message stays for a full interval.
                                    ShowOSD(ChannelMessage);
                                    OSDtimer.Enabled = false;
                                    OSDtimer.Enabled = true;
                                }
                                tmShowEPG_Tick(null, null);
                            }
                            break;
                        case Keys.Back:
                            // Backspace returns to the previously watched channel, if one is
                            // recorded.
                            if (LastChannel != -1)
                                SwitchChannel(LastChannel);
                            break;
                        case Keys.Space:
                            DoSnapshot();
                            break;
                        default:

                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Restores this tuner's window bounds, topmost, capture and mute settings from the
        /// registry, links the companion windows to this tuner and turns on EPG collection.
        /// </summary>
        private void TVForm_Load(object sender, EventArgs e)
        {
            Microsoft.Win32.RegistryKey myKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (myKey != null)
            {
                this.Left = Convert.ToInt32(myKey.GetValue(DeviceID.ToString() + CtunerID.ToString() + "DLeft", 0));
                // A saved position off the primary screen, or negative, falls back to 0 so the
                // window cannot open out of view.
                if (this.Left > System.Windows.SystemParameters.PrimaryScreenWidth || this.Left < 0)
                    this.Left = 0;

                this.Top = Convert.ToInt32(myKey.GetValue(DeviceID.ToString() + CtunerID.ToString() + "DTop", 0));
                if (this.Top > System.Windows.SystemParameters.PrimaryScreenHeight || this.Top < 0)
                    this.Top = 0;

                // Width and height default to 401 by 300 when nothing was saved for this tuner.
                this.Width = Convert.ToInt32(myKey.GetValue(DeviceID.ToString() + CtunerID.ToString() + "DWidth", 401));
                this.Height = Convert.ToInt32(myKey.GetValue(DeviceID.ToString() + CtunerID.ToString() + "DHeight", 300));
                SetTopMost(Convert.ToBoolean(myKey.GetValue(DeviceID.ToString() + CtunerID.ToString() + "DOnTop", false)));
                CaptureTS = Convert.ToBoolean(myKey.GetValue("CaptureTS", false));
                isSaveTSFile = Convert.ToBoolean(myKey.GetValue("DSaveTSFile", false));
                isMuteMode = Convert.ToBoolean(myKey.GetValue(DeviceID.ToString() + CtunerID.ToString() + "DMute", false));
                // Mute(1) applies a saved mute state, unlike F8, which calls Mute(0).
                if (isMuteMode)
                    Mute(1);
            }

            ControlForm.DeviceID = DeviceID;
            ControlForm.CtunerID = CtunerID;
            SizeForm.DeviceID = DeviceID;
            SizeForm.CtunerID = CtunerID;
            ScrollForm.DeviceID = DeviceID;
            ScrollForm.CtunerID = CtunerID;
            ChannelListWindow.DeviceID = DeviceID;
            ChannelListWindow.TunerID = CtunerID;
            ChannelListWindow.SourceType = "DVBC";
            ChannelListWindow.SetMode();
            ControlForm.Visibility = Visibility.Visible;
            SizeForm.Visibility = Visibility.Visible;

            tmCheckMouse.Enabled = true;

            int rc = 0;
            // EPG status is enabled only after the callback registers with return code 0; any
            // nonzero code is shown as a status message and leaves EPG off.
            rc = CTV.regEPGCallback(this.pEPG_Callback);
            if (rc != 0)
            {
                StatusMessage = Utility.GetLanuageString("RegisterEPGError", "Register EPG callback error.");
                InitWindow.StartForm.lbStatus.Content = StatusMessage;
            }
            else
            {
                rc = CTV.setEPGStatus(true);
                if (rc != 0)
                {
                    StatusMessage = Utility.GetLanuageString("SetEPGError", "Set EPG status error.");
                    InitWindow.StartForm.lbStatus.Content = StatusMessage;
                }
            }

            // No-panel mode strips the borders, and hide-bar mode removes the top panel's context
            // menu.
            if (InitWindow.MainPanel.isNoPanelMode)
                HideBorders();
            if (InitWindow.MainPanel.isHideBar)
                TopPanel.ContextMenuStrip = null;
        }
        #endregion
    }
}
