using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace VelneBex
{
    partial class ATVForm
    {
        #region Variable
        private const int MIN_VOLUME = (int)TalviVel.GC.AnalogType.ConstDef.GC_VOLUME_MIN;

        public TalviVel.GC.AnalogType.GraphState graphState = new TalviVel.GC.AnalogType.GraphState();
        public OSDForm OSDForm = new OSDForm();
        public VelneBex.ATV.AControlForm ControlForm = new VelneBex.ATV.AControlForm();
        public VelneBex.ATV.ASizeForm SizeForm = new VelneBex.ATV.ASizeForm();
        public ScrollForm ScrollForm = new ScrollForm();
        public ChannelListWindow ChannelListWindow = new ChannelListWindow();
        public CHListForm CHListForm = new CHListForm();

        private int LastChannel = -1;
        private int keyChar = 0;
        private int pkeyChar = 0;
        private int offect = 0;
        private int ChannelListType = -1;
        public int TextCount = 0;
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
        private bool LeftMouseButtonDown = false;
        private bool ShowPanel = true;
        private System.Windows.Forms.ToolStripMenuItem[] msiChannel;
        private Point oldp = new Point();
        private Point OldPosition = new Point();
        private bool isCursorShow = true;
        private bool gMainFormClick = true;

        public string SourceString = string.Empty;
        public string StatusMessage = string.Empty;
        public string ChannelMessage = string.Empty;
        public string TimeMessage = string.Empty;
        public List<string> MarqueeText = new List<string>();

        //Capture
        public int capturetime = 0;
        public int RecordTimeLimit = -1;
        public int FileSizeLimit = -1;
        private string RecordingFileName = string.Empty;
        public bool isSilentRecord = false;
        public bool isSaveTSFile = false;
        private bool tempMute = false;
        public int CaptureBitrate = 2000;
        public int CaptureAudioMode = 0;
        public PanelForm.CaptureFormatList CaptureFormat = PanelForm.CaptureFormatList.MPEG2;
        public PanelForm.eResolution CaptureResolution;
        public TalviVel.GC.AnalogType.CaptureQuality CaptureQuality;
        public int DenoiseLevel = 5;
        public bool UseAdvDenoise = false;

        //Stream
        public PanelForm.StreamMode streammode = PanelForm.StreamMode.None;
        private int selectChannelIndex = -1;
        public bool isLiveStreamingFlag = false;

        //Channel list filter
        public bool bCLFavorite = true;
        public bool bCLNotFavorite = true;

        //Mode Status
        public bool isLiveMode = true;
        public bool isCaptureMode = false;
        public bool isTSMode = false;
        public bool isChannelPreviewMode = false;
        public bool isTeletextMode = false;
        public bool isCloseCaptionMode = false;
        public bool isEPGMode = false;
        public bool isDenoiseMode = false;
        public bool isMuteMode = false;
        public bool isTSMuteMode = false;

        //Time Shifting
        public bool isTSPlay = true;

        #region Snapshot Variable
        private int snapshotcount = 0;
        private System.Windows.Threading.DispatcherTimer SnapShot_timer = new System.Windows.Threading.DispatcherTimer();
        private int totalcount = 1;
        private string SnapFolder = string.Empty;
        #endregion

        #region Gadget
        private int iGadgetLeft;
        private int iGadgetWidth = 240;
        private int GadgetTop;
        private int iGadgetHeight = 180;
        #endregion
        #endregion

        public ATVForm()
        {
            InitializeComponent();
            borderEvents();

            System.Windows.Interop.WindowInteropHelper h = new System.Windows.Interop.WindowInteropHelper(this.OSDForm);
            h.Owner = this.Handle;
            System.Windows.Interop.WindowInteropHelper h1 = new System.Windows.Interop.WindowInteropHelper(ControlForm);
            h1.Owner = this.Handle;
            System.Windows.Interop.WindowInteropHelper h2 = new System.Windows.Interop.WindowInteropHelper(SizeForm);
            h2.Owner = this.Handle;
            System.Windows.Interop.WindowInteropHelper h4 = new System.Windows.Interop.WindowInteropHelper(ScrollForm);
            h4.Owner = this.Handle;
            System.Windows.Interop.WindowInteropHelper h5 = new System.Windows.Interop.WindowInteropHelper(this.CHListForm);
            h5.Owner = this.Handle;
            System.Windows.Interop.WindowInteropHelper h6 = new System.Windows.Interop.WindowInteropHelper(this.ChannelListWindow);
            h6.Owner = this.Handle;

            this.MouseWheel += new System.Windows.Forms.MouseEventHandler(ATVForm_MouseWheel);

            BorderWidth = InitWindow.MainPanel.BorderSize;

            if (!InitWindow.MainPanel.isHideBar)
            {
                ControlForm.Left = (this.Left + BorderWidth) / InitWindow.MainPanel.DPI;
                ControlForm.Top = (this.Top + this.Height - BorderWidth) / InitWindow.MainPanel.DPI - ControlForm.Height;
                SizeForm.Left = (this.Left + this.Width - BorderWidth) / InitWindow.MainPanel.DPI - SizeForm.Width;
                SizeForm.Top = (this.Top + BorderWidth) / InitWindow.MainPanel.DPI;
            }

            SnapShot_timer.Tick += new System.EventHandler(SnapShot_timer_Tick);

            LoadImage();
            ResetLanguage();

            if (InitWindow.MainPanel.DisableFreeRadio)
            {
                msiFree.Visible = false;
            }
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// InitializeComponent
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelNorth = new System.Windows.Forms.Panel();
            this.borderN = new System.Windows.Forms.PictureBox();
            this.borderNW = new System.Windows.Forms.PictureBox();
            this.borderNE = new System.Windows.Forms.PictureBox();
            this.borderE = new System.Windows.Forms.PictureBox();
            this.borderW = new System.Windows.Forms.PictureBox();
            this.panelSouth = new System.Windows.Forms.Panel();
            this.borderS = new System.Windows.Forms.PictureBox();
            this.borderSW = new System.Windows.Forms.PictureBox();
            this.borderSE = new System.Windows.Forms.PictureBox();
            this.plTV = new System.Windows.Forms.Panel();
            this.plTimeShifting = new System.Windows.Forms.Panel();
            this.pbTop = new System.Windows.Forms.PictureBox();
            this.TopPanel = new VelneBex.TransPanel();
            this.cmsMain = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmsStopChannelPreview = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmsTimeShifting = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmsStopCapture = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmsStopStream = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmsGadget = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.msiTop = new System.Windows.Forms.ToolStripMenuItem();
            this.msiRatio = new System.Windows.Forms.ToolStripMenuItem();
            this.msiFree = new System.Windows.Forms.ToolStripMenuItem();
            this.msi43 = new System.Windows.Forms.ToolStripMenuItem();
            this.msi169 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiApplytoAllChannel = new System.Windows.Forms.ToolStripMenuItem();
            this.msiSize = new System.Windows.Forms.ToolStripMenuItem();
            this.msiFullScreen = new System.Windows.Forms.ToolStripMenuItem();
            this.msiSizableScreen = new System.Windows.Forms.ToolStripMenuItem();
            this.msiWindowScreen = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.msiSourceSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.msiAntenna = new System.Windows.Forms.ToolStripMenuItem();
            this.msiCable = new System.Windows.Forms.ToolStripMenuItem();
            this.msiComposite = new System.Windows.Forms.ToolStripMenuItem();
            this.msiSVideo = new System.Windows.Forms.ToolStripMenuItem();
            this.msiYPbPr = new System.Windows.Forms.ToolStripMenuItem();
            this.msiSerialDigital = new System.Windows.Forms.ToolStripMenuItem();
            this.msiChannelListType = new System.Windows.Forms.ToolStripMenuItem();
            this.msiNormal = new System.Windows.Forms.ToolStripMenuItem();
            this.msiMyFavorite = new System.Windows.Forms.ToolStripMenuItem();
            this.msiChannelList = new System.Windows.Forms.ToolStripMenuItem();
            this.msiChannelPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.msi3x3 = new System.Windows.Forms.ToolStripMenuItem();
            this.msi4x4 = new System.Windows.Forms.ToolStripMenuItem();
            this.msi5x5 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiLType = new System.Windows.Forms.ToolStripMenuItem();
            this.msiOType = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.msiCapture = new System.Windows.Forms.ToolStripMenuItem();
            this.msiMPEG1 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiVCD = new System.Windows.Forms.ToolStripMenuItem();
            this.msiMPEG2 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiDVD = new System.Windows.Forms.ToolStripMenuItem();
            this.msiAVI = new System.Windows.Forms.ToolStripMenuItem();
            this.msiMPEG4 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiH264 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiWMV = new System.Windows.Forms.ToolStripMenuItem();
            this.msiM101 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiM102 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiH264_PSP = new System.Windows.Forms.ToolStripMenuItem();
            this.msiMPEG4_PSP = new System.Windows.Forms.ToolStripMenuItem();
            this.msiH264_iPod = new System.Windows.Forms.ToolStripMenuItem();
            this.msiMPEG4_iPod = new System.Windows.Forms.ToolStripMenuItem();
            this.msiPSP = new System.Windows.Forms.ToolStripMenuItem();
            this.msiPSPLow = new System.Windows.Forms.ToolStripMenuItem();
            this.msiPSPLow43 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiPSPLow169 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiPSPHigh = new System.Windows.Forms.ToolStripMenuItem();
            this.msiPSPHigh43 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiPSPHigh169 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiiPod = new System.Windows.Forms.ToolStripMenuItem();
            this.msiiPodLow = new System.Windows.Forms.ToolStripMenuItem();
            this.msiiPodLow43 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiiPodLow169 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiiPodHigh = new System.Windows.Forms.ToolStripMenuItem();
            this.msiiPodHigh43 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiiPodHigh169 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiiPhone = new System.Windows.Forms.ToolStripMenuItem();
            this.msiiPhoneLow = new System.Windows.Forms.ToolStripMenuItem();
            this.msiiPhoneLow43 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiiPhoneLow169 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiiPhoneHigh = new System.Windows.Forms.ToolStripMenuItem();
            this.msiiPhoneHigh43 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiiPhoneHigh169 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiiPad = new System.Windows.Forms.ToolStripMenuItem();
            this.msiiPadHigh = new System.Windows.Forms.ToolStripMenuItem();
            this.msiiPadHigh43 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiiPadHigh169 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiTimeShifting = new System.Windows.Forms.ToolStripMenuItem();
            this.msiSnapshot = new System.Windows.Forms.ToolStripMenuItem();
            this.msiStreamMode = new System.Windows.Forms.ToolStripMenuItem();
            this.msiWMVStream = new System.Windows.Forms.ToolStripMenuItem();
            this.msiLiveControl = new System.Windows.Forms.ToolStripMenuItem();
            this.msiLiveChannel = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.msiSap = new System.Windows.Forms.ToolStripMenuItem();
            this.msiTeletext = new System.Windows.Forms.ToolStripMenuItem();
            this.msiCloseCaption = new System.Windows.Forms.ToolStripMenuItem();
            this.msiDenoise = new System.Windows.Forms.ToolStripMenuItem();
            this.msiDigitalZoom = new System.Windows.Forms.ToolStripMenuItem();
            this.msiOriginalZoom = new System.Windows.Forms.ToolStripMenuItem();
            this.msi2Zoom = new System.Windows.Forms.ToolStripMenuItem();
            this.msi3Zoom = new System.Windows.Forms.ToolStripMenuItem();
            this.msi4Zoom = new System.Windows.Forms.ToolStripMenuItem();
            this.msiPIP = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.msiAddtomyfavorite = new System.Windows.Forms.ToolStripMenuItem();
            this.msiChannelUp = new System.Windows.Forms.ToolStripMenuItem();
            this.msiChannelDown = new System.Windows.Forms.ToolStripMenuItem();
            this.msiChannelRecall = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.msiMute = new System.Windows.Forms.ToolStripMenuItem();
            this.msiVolumeUp = new System.Windows.Forms.ToolStripMenuItem();
            this.msiVolumeDown = new System.Windows.Forms.ToolStripMenuItem();
            this.msiHidePanel = new System.Windows.Forms.ToolStripMenuItem();
            this.msiGadgetMode = new System.Windows.Forms.ToolStripMenuItem();
            this.msiExit = new System.Windows.Forms.ToolStripMenuItem();
            this.msiStopChannelPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.msiPlayTS = new System.Windows.Forms.ToolStripMenuItem();
            this.msiPauseTS = new System.Windows.Forms.ToolStripMenuItem();
            this.msiForwardTS = new System.Windows.Forms.ToolStripMenuItem();
            this.msiBackwardTS = new System.Windows.Forms.ToolStripMenuItem();
            this.msiStopTS = new System.Windows.Forms.ToolStripMenuItem();
            this.msiSwitchToPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.msiStopCapture = new System.Windows.Forms.ToolStripMenuItem();
            this.msiStopStream = new System.Windows.Forms.ToolStripMenuItem();
            this.msiLiveControl1 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiLiveChannel1 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiOpacity = new System.Windows.Forms.ToolStripMenuItem();
            this.msiOpacity100 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiOpacity80 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiOpacity60 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiOpacity40 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiOpacity20 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiTopmost = new System.Windows.Forms.ToolStripMenuItem();
            this.msiNormalMode = new System.Windows.Forms.ToolStripMenuItem();
            this.OSDtimer = new System.Windows.Forms.Timer(this.components);
            this.Signaltimer = new System.Windows.Forms.Timer(this.components);
            this.ChPreviewtimer = new System.Windows.Forms.Timer(this.components);
            this.tmCaptureTime = new System.Windows.Forms.Timer(this.components);
            this.tmSwitchChannel = new System.Windows.Forms.Timer(this.components);
            this.tmHideCursor = new System.Windows.Forms.Timer(this.components);
            this.tmRecordingTimeLimit = new System.Windows.Forms.Timer(this.components);
            this.tmFileSizeLimit = new System.Windows.Forms.Timer(this.components);
            this.tmCheckMouse = new System.Windows.Forms.Timer(this.components);
            this.tmSchedule = new System.Windows.Forms.Timer(this.components);
            this.tmWheel = new System.Windows.Forms.Timer(this.components);
            this.CHListTimer = new System.Windows.Forms.Timer(this.components);
            this.tmDiskFreeSpace = new System.Windows.Forms.Timer(this.components);
            this.RTMPStatusTimer = new System.Windows.Forms.Timer(this.components);
            this.cmsMain.SuspendLayout();
            this.cmsStopChannelPreview.SuspendLayout();
            this.cmsTimeShifting.SuspendLayout();
            this.cmsStopCapture.SuspendLayout();
            this.cmsStopStream.SuspendLayout();
            this.cmsGadget.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelNorth
            // 
            this.panelNorth.Controls.Add(this.borderN);
            this.panelNorth.Controls.Add(this.borderNW);
            this.panelNorth.Controls.Add(this.borderNE);
            this.panelNorth.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelNorth.Name = "panelNorth";
            this.panelNorth.Size = new System.Drawing.Size(401, 3);
            // 
            // borderN
            // 
            this.borderN.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.borderN.Cursor = System.Windows.Forms.Cursors.SizeNS;
            this.borderN.Dock = System.Windows.Forms.DockStyle.Fill;
            this.borderN.Name = "borderN";
            this.borderN.Size = new System.Drawing.Size(383, 3);
            this.borderN.TabStop = false;
            // 
            // borderNW
            // 
            this.borderNW.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.borderNW.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
            this.borderNW.Dock = System.Windows.Forms.DockStyle.Left;
            this.borderNW.Name = "borderNW";
            this.borderNW.Size = new System.Drawing.Size(9, 3);
            this.borderNW.TabStop = false;
            // 
            // borderNE
            // 
            this.borderNE.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.borderNE.Cursor = System.Windows.Forms.Cursors.SizeNESW;
            this.borderNE.Dock = System.Windows.Forms.DockStyle.Right;
            this.borderNE.Name = "borderNE";
            this.borderNE.Size = new System.Drawing.Size(9, 3);
            this.borderNE.TabStop = false;
            // 
            // borderE
            // 
            this.borderE.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.borderE.Cursor = System.Windows.Forms.Cursors.SizeWE;
            this.borderE.Dock = System.Windows.Forms.DockStyle.Right;
            this.borderE.Name = "borderE";
            this.borderE.Size = new System.Drawing.Size(3, 300);
            this.borderE.TabStop = false;
            // 
            // borderW
            // 
            this.borderW.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.borderW.Cursor = System.Windows.Forms.Cursors.SizeWE;
            this.borderW.Dock = System.Windows.Forms.DockStyle.Left;
            this.borderW.Name = "borderW";
            this.borderW.Size = new System.Drawing.Size(3, 300);
            this.borderW.TabStop = false;
            // 
            // panelSouth
            // 
            this.panelSouth.Controls.Add(this.borderS);
            this.panelSouth.Controls.Add(this.borderSW);
            this.panelSouth.Controls.Add(this.borderSE);
            this.panelSouth.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelSouth.Name = "panelSouth";
            this.panelSouth.Size = new System.Drawing.Size(401, 3);
            // 
            // borderS
            // 
            this.borderS.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.borderS.Cursor = System.Windows.Forms.Cursors.SizeNS;
            this.borderS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.borderS.Name = "borderS";
            this.borderS.Size = new System.Drawing.Size(383, 3);
            this.borderS.TabStop = false;
            // 
            // borderSW
            // 
            this.borderSW.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.borderSW.Cursor = System.Windows.Forms.Cursors.SizeNESW;
            this.borderSW.Dock = System.Windows.Forms.DockStyle.Left;
            this.borderSW.Name = "borderSW";
            this.borderSW.Size = new System.Drawing.Size(9, 3);
            this.borderSW.TabStop = false;
            // 
            // borderSE
            // 
            this.borderSE.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.borderSE.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
            this.borderSE.Dock = System.Windows.Forms.DockStyle.Right;
            this.borderSE.Name = "borderSE";
            this.borderSE.Size = new System.Drawing.Size(9, 3);
            this.borderSE.TabStop = false;
            // 
            // plTV
            // 
            this.plTV.BackColor = System.Drawing.Color.Black;
            this.plTV.Location = new System.Drawing.Point(0, 0);
            this.plTV.Name = "plTV";
            this.plTV.Size = new System.Drawing.Size(401, 300);
            this.plTV.LocationChanged += new System.EventHandler(this.plTV_LocationChanged);
            this.plTV.SizeChanged += new System.EventHandler(this.plTV_SizeChanged);
            // 
            // plTimeShifting
            // 
            this.plTimeShifting.BackColor = System.Drawing.Color.Black;
            this.plTimeShifting.Name = "plTimeShifting";
            this.plTimeShifting.Size = new System.Drawing.Size(401, 300);
            this.plTimeShifting.Visible = false;
            this.plTimeShifting.SizeChanged += new System.EventHandler(this.plTimeShifting_SizeChanged);
            // 
            // pbTop
            // 
            this.pbTop.Name = "pbTop";
            this.pbTop.Size = new System.Drawing.Size(0, 0);
            this.pbTop.TabStop = false;
            this.pbTop.Visible = false;
            // 
            // TopPanel
            // 
            this.TopPanel.ContextMenuStrip = this.cmsMain;
            this.TopPanel.Location = new System.Drawing.Point(0, 0);
            this.TopPanel.Name = "TopPanel";
            this.TopPanel.Size = new System.Drawing.Size(401, 300);
            this.TopPanel.MouseLeave += new System.EventHandler(this.TopPanel_MouseLeave);
            this.TopPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TopPanel_MouseMove);
            this.TopPanel.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.TopPanel_MouseDoubleClick);
            this.TopPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.TopPanel_MouseClick);
            this.TopPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TopPanel_MouseDown);
            this.TopPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TopPanel_MouseUp);
            // 
            // cmsMain
            // 
            this.cmsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiTop,
            this.msiRatio,
            this.msiSize,
            this.toolStripSeparator4,
            this.msiSourceSelect,
            this.msiChannelListType,
            this.msiChannelList,
            this.msiChannelPreview,
            this.toolStripSeparator1,
            this.msiCapture,
            this.msiTimeShifting,
            this.msiSnapshot,
            this.msiStreamMode,
            this.msiLiveControl,
            this.toolStripSeparator2,
            this.msiSap,
            this.msiTeletext,
            this.msiCloseCaption,
            this.msiDenoise,
            this.msiDigitalZoom,
            this.msiPIP,
            this.toolStripSeparator3,
            this.msiAddtomyfavorite,
            this.msiChannelUp,
            this.msiChannelDown,
            this.msiChannelRecall,
            this.toolStripSeparator5,
            this.msiMute,
            this.msiVolumeUp,
            this.msiVolumeDown,
            this.msiHidePanel,
            this.msiGadgetMode,
            this.msiExit});
            this.cmsMain.Name = "cmsMain";
            this.cmsMain.Opened += new System.EventHandler(this.cmsMain_Opened);
            // 
            // cmsStopChannelPreview
            // 
            this.cmsStopChannelPreview.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiStopChannelPreview});
            this.cmsStopChannelPreview.Name = "cmsStopChannelPreview";
            // 
            // cmsTimeShifting
            // 
            this.cmsTimeShifting.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiPlayTS,
            this.msiPauseTS,
            this.msiForwardTS,
            this.msiBackwardTS,
            this.msiStopTS,
            this.msiSwitchToPreview});
            this.cmsTimeShifting.Name = "cmsTimeShifting";
            this.cmsTimeShifting.Opened += new System.EventHandler(this.cmsTimeShifting_Opened);
            // 
            // cmsStopCapture
            // 
            this.cmsStopCapture.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiStopCapture});
            this.cmsStopCapture.Name = "cmsStopCapture";
            // 
            // cmsStopStream
            // 
            this.cmsStopStream.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiStopStream,
            this.msiLiveControl1});
            this.cmsStopStream.Name = "cmsStopStream";
            // 
            // cmsGadget
            // 
            this.cmsGadget.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiOpacity,
            this.msiTopmost,
            this.msiNormalMode});
            this.cmsGadget.Name = "cmsGadget";
            // 
            // msiTop
            // 
            this.msiTop.Name = "msiTop";
            this.msiTop.Text = "Always On Top";
            this.msiTop.Click += new System.EventHandler(this.msiTop_Click);
            // 
            // msiRatio
            // 
            this.msiRatio.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiFree,
            this.msi43,
            this.msi169,
            this.msiApplytoAllChannel});
            this.msiRatio.Name = "msiRatio";
            this.msiRatio.Text = "Display Ratio";
            // 
            // msiFree
            // 
            this.msiFree.Name = "msiFree";
            this.msiFree.Text = "Free";
            this.msiFree.Click += new System.EventHandler(this.msiFree_Click);
            // 
            // msi43
            // 
            this.msi43.Name = "msi43";
            this.msi43.Text = "4:3";
            this.msi43.Click += new System.EventHandler(this.msi43_Click);
            // 
            // msi169
            // 
            this.msi169.Name = "msi169";
            this.msi169.Text = "16:9";
            this.msi169.Click += new System.EventHandler(this.msi169_Click);
            // 
            // msiApplytoAllChannel
            // 
            this.msiApplytoAllChannel.Name = "msiApplytoAllChannel";
            this.msiApplytoAllChannel.Text = "Apply To All Channel";
            this.msiApplytoAllChannel.Click += new System.EventHandler(this.msiApplytoAllChannel_Click);
            // 
            // msiSize
            // 
            this.msiSize.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiFullScreen,
            this.msiSizableScreen,
            this.msiWindowScreen});
            this.msiSize.Name = "msiSize";
            this.msiSize.Text = "Preview Window";
            // 
            // msiFullScreen
            // 
            this.msiFullScreen.Name = "msiFullScreen";
            this.msiFullScreen.Text = "Full Screen";
            this.msiFullScreen.Click += new System.EventHandler(this.msiFullScreen_Click);
            // 
            // msiSizableScreen
            // 
            this.msiSizableScreen.Name = "msiSizableScreen";
            this.msiSizableScreen.Text = "Sizable Screen";
            this.msiSizableScreen.Click += new System.EventHandler(this.msiSizableScreen_Click);
            // 
            // msiWindowScreen
            // 
            this.msiWindowScreen.Name = "msiWindowScreen";
            this.msiWindowScreen.Text = "Borderless Screen";
            this.msiWindowScreen.Click += new System.EventHandler(this.msiWindowScreen_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            // 
            // msiSourceSelect
            // 
            this.msiSourceSelect.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiAntenna,
            this.msiCable,
            this.msiComposite,
            this.msiSVideo,
            this.msiYPbPr,
            this.msiSerialDigital});
            this.msiSourceSelect.Name = "msiSourceSelect";
            this.msiSourceSelect.Text = "Source Input";
            // 
            // msiAntenna
            // 
            this.msiAntenna.Name = "msiAntenna";
            this.msiAntenna.Text = "Antenna";
            this.msiAntenna.Visible = false;
            this.msiAntenna.Click += new System.EventHandler(this.msiAntenna_Click);
            // 
            // msiCable
            // 
            this.msiCable.Name = "msiCable";
            this.msiCable.Text = "Cable";
            this.msiCable.Visible = false;
            this.msiCable.Click += new System.EventHandler(this.msiCable_Click);
            // 
            // msiComposite
            // 
            this.msiComposite.Name = "msiComposite";
            this.msiComposite.Text = "Composite";
            this.msiComposite.Visible = false;
            this.msiComposite.Click += new System.EventHandler(this.msiComposite_Click);
            // 
            // msiSVideo
            // 
            this.msiSVideo.Name = "msiSVideo";
            this.msiSVideo.Text = "S-Video";
            this.msiSVideo.Visible = false;
            this.msiSVideo.Click += new System.EventHandler(this.msiSVideo_Click);
            // 
            // msiYPbPr
            // 
            this.msiYPbPr.Name = "msiYPbPr";
            this.msiYPbPr.Text = "YPbPr";
            this.msiYPbPr.Visible = false;
            this.msiYPbPr.Click += new System.EventHandler(this.msiYPbPr_Click);
            // 
            // msiSerialDigital
            // 
            this.msiSerialDigital.Name = "msiSerialDigital";
            this.msiSerialDigital.Text = "Serial Digital";
            this.msiSerialDigital.Visible = false;
            this.msiSerialDigital.Click += new System.EventHandler(this.msiSerialDigital_Click);
            // 
            // msiChannelListType
            // 
            this.msiChannelListType.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiNormal,
            this.msiMyFavorite});
            this.msiChannelListType.Name = "msiChannelListType";
            this.msiChannelListType.Text = "Channel List Type";
            // 
            // msiNormal
            // 
            this.msiNormal.Name = "msiNormal";
            this.msiNormal.Text = "Normal";
            this.msiNormal.Click += new System.EventHandler(this.msiNormal_Click);
            // 
            // msiMyFavorite
            // 
            this.msiMyFavorite.Name = "msiMyFavorite";
            this.msiMyFavorite.Text = "My Favorite";
            this.msiMyFavorite.Click += new System.EventHandler(this.msiMyFavorite_Click);
            // 
            // msiChannelList
            // 
            this.msiChannelList.Name = "msiChannelList";
            this.msiChannelList.Text = "Channel List";
            // 
            // msiChannelPreview
            // 
            this.msiChannelPreview.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msi3x3,
            this.msi4x4,
            this.msi5x5,
            this.msiLType,
            this.msiOType});
            this.msiChannelPreview.Name = "msiChannelPreview";
            this.msiChannelPreview.Text = "Channel Preview";
            // 
            // msi3x3
            // 
            this.msi3x3.Name = "msi3x3";
            this.msi3x3.Text = "3x3";
            this.msi3x3.Click += new System.EventHandler(this.msi3x3_Click);
            // 
            // msi4x4
            // 
            this.msi4x4.Name = "msi4x4";
            this.msi4x4.Text = "4x4";
            this.msi4x4.Click += new System.EventHandler(this.msi4x4_Click);
            // 
            // msi5x5
            // 
            this.msi5x5.Name = "msi5x5";
            this.msi5x5.Text = "5x5";
            this.msi5x5.Click += new System.EventHandler(this.msi5x5_Click);
            // 
            // msiLType
            // 
            this.msiLType.Name = "msiLType";
            this.msiLType.Text = "L Type";
            this.msiLType.Click += new System.EventHandler(this.msiLType_Click);
            // 
            // msiOType
            // 
            this.msiOType.Name = "msiOType";
            this.msiOType.Text = "Circle Type";
            this.msiOType.Click += new System.EventHandler(this.msiOType_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // msiCapture
            // 
            this.msiCapture.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiMPEG1,
            this.msiVCD,
            this.msiMPEG2,
            this.msiDVD,
            this.msiAVI,
            this.msiMPEG4,
            this.msiH264,
            this.msiWMV,
            this.msiM101,
            this.msiM102,
            this.msiH264_PSP,
            this.msiMPEG4_PSP,
            this.msiH264_iPod,
            this.msiMPEG4_iPod,
            this.msiPSP,
            this.msiiPod,
            this.msiiPhone,
            this.msiiPad});
            this.msiCapture.Name = "msiCapture";
            this.msiCapture.Text = "Capture";
            this.msiCapture.Click += new System.EventHandler(this.msiCapture_Click);
            // 
            // msiMPEG1
            // 
            this.msiMPEG1.Name = "msiMPEG1";
            this.msiMPEG1.Text = "MPEG1";
            this.msiMPEG1.Click += new System.EventHandler(this.msiMPEG1_Click);
            // 
            // msiVCD
            // 
            this.msiVCD.Name = "msiVCD";
            this.msiVCD.Text = "VCD";
            this.msiVCD.Click += new System.EventHandler(this.msiVCD_Click);
            // 
            // msiMPEG2
            // 
            this.msiMPEG2.Name = "msiMPEG2";
            this.msiMPEG2.Text = "MPEG2";
            this.msiMPEG2.Click += new System.EventHandler(this.msiMPEG2_Click);
            // 
            // msiDVD
            // 
            this.msiDVD.Name = "msiDVD";
            this.msiDVD.Text = "DVD";
            this.msiDVD.Click += new System.EventHandler(this.msiDVD_Click);
            // 
            // msiAVI
            // 
            this.msiAVI.Name = "msiAVI";
            this.msiAVI.Text = "AVI";
            this.msiAVI.Click += new System.EventHandler(this.msiAVI_Click);
            // 
            // msiMPEG4
            // 
            this.msiMPEG4.Name = "msiMPEG4";
            this.msiMPEG4.Text = "MPEG4";
            this.msiMPEG4.Click += new System.EventHandler(this.msiMPEG4_Click);
            // 
            // msiH264
            // 
            this.msiH264.Name = "msiH264";
            this.msiH264.Text = "H264";
            this.msiH264.Click += new System.EventHandler(this.msiH264_Click);
            // 
            // msiWMV
            // 
            this.msiWMV.Name = "msiWMV";
            this.msiWMV.Text = "WMV";
            this.msiWMV.Click += new System.EventHandler(this.msiWMV_Click);
            // 
            // msiM101
            // 
            this.msiM101.Name = "msiM101";
            this.msiM101.Text = "M101";
            this.msiM101.Click += new System.EventHandler(this.msiM101_Click);
            // 
            // msiM102
            // 
            this.msiM102.Name = "msiM102";
            this.msiM102.Text = "M102";
            this.msiM102.Click += new System.EventHandler(this.msiM102_Click);
            // 
            // msiH264_PSP
            // 
            this.msiH264_PSP.Name = "msiH264_PSP";
            this.msiH264_PSP.Text = "PSP[Low 4:3]";
            this.msiH264_PSP.Click += new System.EventHandler(this.msiH264_PSP_Click);
            // 
            // msiMPEG4_PSP
            // 
            this.msiMPEG4_PSP.Name = "msiMPEG4_PSP";
            this.msiMPEG4_PSP.Text = "PSP[High 4:3]";
            this.msiMPEG4_PSP.Click += new System.EventHandler(this.msiMPEG4_PSP_Click);
            // 
            // msiH264_iPod
            // 
            this.msiH264_iPod.Name = "msiH264_iPod";
            this.msiH264_iPod.Text = "iPod[Low 4:3]";
            this.msiH264_iPod.Click += new System.EventHandler(this.msiH264_iPod_Click);
            // 
            // msiMPEG4_iPod
            // 
            this.msiMPEG4_iPod.Name = "msiMPEG4_iPod";
            this.msiMPEG4_iPod.Text = "iPod[High 4:3]";
            this.msiMPEG4_iPod.Click += new System.EventHandler(this.msiMPEG4_iPod_Click);
            // 
            // msiPSP
            // 
            this.msiPSP.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiPSPLow,
            this.msiPSPHigh});
            this.msiPSP.Name = "msiPSP";
            this.msiPSP.Text = "PSP";
            // 
            // msiPSPLow
            // 
            this.msiPSPLow.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiPSPLow43,
            this.msiPSPLow169});
            this.msiPSPLow.Name = "msiPSPLow";
            this.msiPSPLow.Text = "Low";
            // 
            // msiPSPLow43
            // 
            this.msiPSPLow43.Name = "msiPSPLow43";
            this.msiPSPLow43.Text = "4:3";
            this.msiPSPLow43.Click += new System.EventHandler(this.msiH264_PSP_Click);
            // 
            // msiPSPLow169
            // 
            this.msiPSPLow169.Name = "msiPSPLow169";
            this.msiPSPLow169.Text = "16:9";
            this.msiPSPLow169.Click += new System.EventHandler(this.msiPSPLow169_Click);
            // 
            // msiPSPHigh
            // 
            this.msiPSPHigh.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiPSPHigh43,
            this.msiPSPHigh169});
            this.msiPSPHigh.Name = "msiPSPHigh";
            this.msiPSPHigh.Text = "High";
            // 
            // msiPSPHigh43
            // 
            this.msiPSPHigh43.Name = "msiPSPHigh43";
            this.msiPSPHigh43.Text = "4:3";
            this.msiPSPHigh43.Click += new System.EventHandler(this.msiMPEG4_PSP_Click);
            // 
            // msiPSPHigh169
            // 
            this.msiPSPHigh169.Name = "msiPSPHigh169";
            this.msiPSPHigh169.Text = "16:9";
            this.msiPSPHigh169.Click += new System.EventHandler(this.msiPSPHigh169_Click);
            // 
            // msiiPod
            // 
            this.msiiPod.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiiPodLow,
            this.msiiPodHigh});
            this.msiiPod.Name = "msiiPod";
            this.msiiPod.Text = "iPod";
            // 
            // msiiPodLow
            // 
            this.msiiPodLow.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiiPodLow43,
            this.msiiPodLow169});
            this.msiiPodLow.Name = "msiiPodLow";
            this.msiiPodLow.Text = "Low";
            // 
            // msiiPodLow43
            // 
            this.msiiPodLow43.Name = "msiiPodLow43";
            this.msiiPodLow43.Text = "4:3";
            this.msiiPodLow43.Click += new System.EventHandler(this.msiH264_iPod_Click);
            // 
            // msiiPodLow169
            // 
            this.msiiPodLow169.Name = "msiiPodLow169";
            this.msiiPodLow169.Text = "16:9";
            this.msiiPodLow169.Click += new System.EventHandler(this.msiiPodLow169_Click);
            // 
            // msiiPodHigh
            // 
            this.msiiPodHigh.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiiPodHigh43,
            this.msiiPodHigh169});
            this.msiiPodHigh.Name = "msiiPodHigh";
            this.msiiPodHigh.Text = "High";
            // 
            // msiiPodHigh43
            // 
            this.msiiPodHigh43.Name = "msiiPodHigh43";
            this.msiiPodHigh43.Text = "4:3";
            this.msiiPodHigh43.Click += new System.EventHandler(this.msiMPEG4_iPod_Click);
            // 
            // msiiPodHigh169
            // 
            this.msiiPodHigh169.Name = "msiiPodHigh169";
            this.msiiPodHigh169.Text = "16:9";
            this.msiiPodHigh169.Click += new System.EventHandler(this.msiiPodHigh169_Click);
            // 
            // msiiPhone
            // 
            this.msiiPhone.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiiPhoneLow,
            this.msiiPhoneHigh});
            this.msiiPhone.Name = "msiiPhone";
            this.msiiPhone.Text = "iPhone";
            // 
            // msiiPhoneLow
            // 
            this.msiiPhoneLow.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiiPhoneLow43,
            this.msiiPhoneLow169});
            this.msiiPhoneLow.Name = "msiiPhoneLow";
            this.msiiPhoneLow.Text = "Low";
            // 
            // msiiPhoneLow43
            // 
            this.msiiPhoneLow43.Name = "msiiPhoneLow43";
            this.msiiPhoneLow43.Text = "4:3";
            this.msiiPhoneLow43.Click += new System.EventHandler(this.msiiPhoneLow43_Click);
            // 
            // msiiPhoneLow169
            // 
            this.msiiPhoneLow169.Name = "msiiPhoneLow169";
            this.msiiPhoneLow169.Text = "16:9";
            this.msiiPhoneLow169.Click += new System.EventHandler(this.msiiPhoneLow169_Click);
            // 
            // msiiPhoneHigh
            // 
            this.msiiPhoneHigh.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiiPhoneHigh43,
            this.msiiPhoneHigh169});
            this.msiiPhoneHigh.Name = "msiiPhoneHigh";
            this.msiiPhoneHigh.Text = "High";
            // 
            // msiiPhoneHigh43
            // 
            this.msiiPhoneHigh43.Name = "msiiPhoneHigh43";
            this.msiiPhoneHigh43.Text = "4:3";
            this.msiiPhoneHigh43.Click += new System.EventHandler(this.msiiPhoneHigh43_Click);
            // 
            // msiiPhoneHigh169
            // 
            this.msiiPhoneHigh169.Name = "msiiPhoneHigh169";
            this.msiiPhoneHigh169.Text = "16:9";
            this.msiiPhoneHigh169.Click += new System.EventHandler(this.msiiPhoneHigh169_Click);
            // 
            // msiiPad
            // 
            this.msiiPad.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiiPadHigh});
            this.msiiPad.Name = "msiiPad";
            this.msiiPad.Text = "iPad";
            // 
            // msiiPadHigh
            // 
            this.msiiPadHigh.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiiPadHigh43,
            this.msiiPadHigh169});
            this.msiiPadHigh.Name = "msiiPadHigh";
            this.msiiPadHigh.Text = "High";
            // 
            // msiiPadHigh43
            // 
            this.msiiPadHigh43.Name = "msiiPadHigh43";
            this.msiiPadHigh43.Text = "4:3";
            this.msiiPadHigh43.Click += new System.EventHandler(this.msiiPadHigh43_Click);
            // 
            // msiiPadHigh169
            // 
            this.msiiPadHigh169.Name = "msiiPadHigh169";
            this.msiiPadHigh169.Text = "16:9";
            this.msiiPadHigh169.Click += new System.EventHandler(this.msiiPadHigh169_Click);
            // 
            // msiTimeShifting
            // 
            this.msiTimeShifting.Name = "msiTimeShifting";
            this.msiTimeShifting.Text = "Time-Shifting";
            this.msiTimeShifting.Click += new System.EventHandler(this.msiTimeShifting_Click);
            // 
            // msiSnapshot
            // 
            this.msiSnapshot.Name = "msiSnapshot";
            this.msiSnapshot.Text = "Snapshot";
            this.msiSnapshot.Click += new System.EventHandler(this.msiSnapshot_Click);
            // 
            // msiStreamMode
            // 
            this.msiStreamMode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiWMVStream});
            this.msiStreamMode.Name = "msiStreamMode";
            this.msiStreamMode.Text = "Stream";
            this.msiStreamMode.Visible = false;
            this.msiStreamMode.Click += new System.EventHandler(this.msiStream_Click);
            // 
            // msiWMVStream
            // 
            this.msiWMVStream.Name = "msiWMVStream";
            this.msiWMVStream.Text = "Stream(WMV)";
            this.msiWMVStream.Click += new System.EventHandler(this.msiWMVStream_Click);
            // 
            // msiLiveControl
            // 
            this.msiLiveControl.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiLiveChannel});
            this.msiLiveControl.Name = "msiLiveControl";
            this.msiLiveControl.Text = "Live Streaming";
            this.msiLiveControl.MouseEnter += new System.EventHandler(this.msiLiveControl_MouseEnter);
            // 
            // msiLiveChannel
            // 
            this.msiLiveChannel.Name = "msiLiveChannel";
            this.msiLiveChannel.Text = "NoChannel";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // msiSap
            // 
            this.msiSap.Name = "msiSap";
            this.msiSap.Text = "SAP";
            this.msiSap.Click += new System.EventHandler(this.msiSap_Click);
            // 
            // msiTeletext
            // 
            this.msiTeletext.Name = "msiTeletext";
            this.msiTeletext.Text = "Teletext";
            this.msiTeletext.Click += new System.EventHandler(this.msiTeletext_Click);
            // 
            // msiCloseCaption
            // 
            this.msiCloseCaption.Name = "msiCloseCaption";
            this.msiCloseCaption.Text = "Close Caption";
            this.msiCloseCaption.Click += new System.EventHandler(this.msiCloseCaption_Click);
            // 
            // msiDenoise
            // 
            this.msiDenoise.Name = "msiDenoise";
            this.msiDenoise.Text = "De-Noise";
            this.msiDenoise.Click += new System.EventHandler(this.msiDenoise_Click);
            // 
            // msiDigitalZoom
            // 
            this.msiDigitalZoom.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiOriginalZoom,
            this.msi2Zoom,
            this.msi3Zoom,
            this.msi4Zoom});
            this.msiDigitalZoom.Name = "msiDigitalZoom";
            this.msiDigitalZoom.Text = "Digital Zoom";
            // 
            // msiOriginalZoom
            // 
            this.msiOriginalZoom.Name = "msiOriginalZoom";
            this.msiOriginalZoom.Text = "Original";
            this.msiOriginalZoom.Click += new System.EventHandler(this.msiOriginalZoom_Click);
            // 
            // msi2Zoom
            // 
            this.msi2Zoom.Name = "msi2Zoom";
            this.msi2Zoom.Text = "2X";
            this.msi2Zoom.Click += new System.EventHandler(this.msi2Zoom_Click);
            // 
            // msi3Zoom
            // 
            this.msi3Zoom.Name = "msi3Zoom";
            this.msi3Zoom.Text = "3X";
            this.msi3Zoom.Click += new System.EventHandler(this.msi3Zoom_Click);
            // 
            // msi4Zoom
            // 
            this.msi4Zoom.Name = "msi4Zoom";
            this.msi4Zoom.Text = "4X";
            this.msi4Zoom.Click += new System.EventHandler(this.msi4Zoom_Click);
            // 
            // msiPIP
            // 
            this.msiPIP.Name = "msiPIP";
            this.msiPIP.Text = "PIP";
            this.msiPIP.Click += new System.EventHandler(this.msiPIP_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // msiAddtomyfavorite
            // 
            this.msiAddtomyfavorite.Name = "msiAddtomyfavorite";
            this.msiAddtomyfavorite.Text = "Add/Remove to my favorite";
            this.msiAddtomyfavorite.Click += new System.EventHandler(this.msiAddtomyfavorite_Click);
            // 
            // msiChannelUp
            // 
            this.msiChannelUp.Name = "msiChannelUp";
            this.msiChannelUp.Text = "Channel Up";
            this.msiChannelUp.Click += new System.EventHandler(this.msiChannelUp_Click);
            // 
            // msiChannelDown
            // 
            this.msiChannelDown.Name = "msiChannelDown";
            this.msiChannelDown.Text = "Channel Down";
            this.msiChannelDown.Click += new System.EventHandler(this.msiChannelDown_Click);
            // 
            // msiChannelRecall
            // 
            this.msiChannelRecall.Name = "msiChannelRecall";
            this.msiChannelRecall.Text = "Recall Channel";
            this.msiChannelRecall.Click += new System.EventHandler(this.msiChannelRecall_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            // 
            // msiMute
            // 
            this.msiMute.Name = "msiMute";
            this.msiMute.Text = "Mute";
            this.msiMute.Click += new System.EventHandler(this.msiMute_Click);
            // 
            // msiVolumeUp
            // 
            this.msiVolumeUp.Name = "msiVolumeUp";
            this.msiVolumeUp.Text = "Volume Up";
            this.msiVolumeUp.Click += new System.EventHandler(this.msiVolumeUp_Click);
            // 
            // msiVolumeDown
            // 
            this.msiVolumeDown.Name = "msiVolumeDown";
            this.msiVolumeDown.Text = "Volume Down";
            this.msiVolumeDown.Click += new System.EventHandler(this.msiVolumeDown_Click);
            // 
            // msiHidePanel
            // 
            this.msiHidePanel.Name = "msiHidePanel";
            this.msiHidePanel.Text = "Hide Panel";
            this.msiHidePanel.Click += new System.EventHandler(this.msiHidePanel_Click);
            // 
            // msiGadgetMode
            // 
            this.msiGadgetMode.Name = "msiGadgetMode";
            this.msiGadgetMode.Text = "Switch To Gadget Mode";
            this.msiGadgetMode.Click += new System.EventHandler(this.msiGadgetMode_Click);
            // 
            // msiExit
            // 
            this.msiExit.Name = "msiExit";
            this.msiExit.Text = "Exit";
            this.msiExit.Click += new System.EventHandler(this.msiExit_Click);
            // 
            // msiStopChannelPreview
            // 
            this.msiStopChannelPreview.Name = "msiStopChannelPreview";
            this.msiStopChannelPreview.Text = "Stop Channel Preview";
            this.msiStopChannelPreview.Click += new System.EventHandler(this.msiStopChannelPreview_Click);
            // 
            // msiPlayTS
            // 
            this.msiPlayTS.Name = "msiPlayTS";
            this.msiPlayTS.Text = "Play";
            this.msiPlayTS.Click += new System.EventHandler(this.msiPlayTS_Click);
            // 
            // msiPauseTS
            // 
            this.msiPauseTS.Name = "msiPauseTS";
            this.msiPauseTS.Text = "Pause";
            this.msiPauseTS.Click += new System.EventHandler(this.msiPauseTS_Click);
            // 
            // msiForwardTS
            // 
            this.msiForwardTS.Name = "msiForwardTS";
            this.msiForwardTS.Text = "Forward";
            this.msiForwardTS.Click += new System.EventHandler(this.msiForwardTS_Click);
            // 
            // msiBackwardTS
            // 
            this.msiBackwardTS.Name = "msiBackwardTS";
            this.msiBackwardTS.Text = "Backward";
            this.msiBackwardTS.Click += new System.EventHandler(this.msiBackwardTS_Click);
            // 
            // msiStopTS
            // 
            this.msiStopTS.Name = "msiStopTS";
            this.msiStopTS.Text = "Stop";
            this.msiStopTS.Click += new System.EventHandler(this.msiStopTS_Click);
            // 
            // msiSwitchToPreview
            // 
            this.msiSwitchToPreview.Name = "msiSwitchToPreview";
            this.msiSwitchToPreview.Text = "Switch To Preview";
            this.msiSwitchToPreview.Visible = false;
            this.msiSwitchToPreview.Click += new System.EventHandler(this.msiSwitchToPreview_Click);
            // 
            // msiStopCapture
            // 
            this.msiStopCapture.Name = "msiStopCapture";
            this.msiStopCapture.Text = "Stop Capture";
            this.msiStopCapture.Click += new System.EventHandler(this.msiStopCapture_Click);
            // 
            // msiStopStream
            // 
            this.msiStopStream.Name = "msiStopStream";
            this.msiStopStream.Text = "Stop Stream";
            this.msiStopStream.Click += new System.EventHandler(this.msiStopStream_Click);
            // 
            // msiLiveControl1
            // 
            this.msiLiveControl1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiLiveChannel1});
            this.msiLiveControl1.Name = "msiLiveControl1";
            this.msiLiveControl1.Text = "Live Streaming";
            this.msiLiveControl1.MouseEnter += new System.EventHandler(this.msiLiveControl_MouseEnter);
            // 
            // msiLiveChannel1
            // 
            this.msiLiveChannel1.Name = "msiLiveChannel1";
            this.msiLiveChannel1.Text = "NoChannel";
            // 
            // msiOpacity
            // 
            this.msiOpacity.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiOpacity100,
            this.msiOpacity80,
            this.msiOpacity60,
            this.msiOpacity40,
            this.msiOpacity20});
            this.msiOpacity.Name = "msiOpacity";
            this.msiOpacity.Text = "Transparent Level";
            // 
            // msiOpacity100
            // 
            this.msiOpacity100.Name = "msiOpacity100";
            this.msiOpacity100.Text = "100%";
            this.msiOpacity100.Click += new System.EventHandler(this.msiOpacity100_Click);
            // 
            // msiOpacity80
            // 
            this.msiOpacity80.Name = "msiOpacity80";
            this.msiOpacity80.Text = "80%";
            this.msiOpacity80.Click += new System.EventHandler(this.msiOpacity80_Click);
            // 
            // msiOpacity60
            // 
            this.msiOpacity60.Name = "msiOpacity60";
            this.msiOpacity60.Text = "60%";
            this.msiOpacity60.Click += new System.EventHandler(this.msiOpacity60_Click);
            // 
            // msiOpacity40
            // 
            this.msiOpacity40.Name = "msiOpacity40";
            this.msiOpacity40.Text = "40%";
            this.msiOpacity40.Click += new System.EventHandler(this.msiOpacity40_Click);
            // 
            // msiOpacity20
            // 
            this.msiOpacity20.Name = "msiOpacity20";
            this.msiOpacity20.Text = "20%";
            this.msiOpacity20.Click += new System.EventHandler(this.msiOpacity20_Click);
            // 
            // msiTopmost
            // 
            this.msiTopmost.Name = "msiTopmost";
            this.msiTopmost.Text = "Top";
            this.msiTopmost.Click += new System.EventHandler(this.msiTopmost_Click);
            // 
            // msiNormalMode
            // 
            this.msiNormalMode.Name = "msiNormalMode";
            this.msiNormalMode.Text = "Switch To Normal Mode";
            this.msiNormalMode.Click += new System.EventHandler(this.msiNormalMode_Click);
            // 
            // OSDtimer
            // 
            this.OSDtimer.Interval = 3000;
            this.OSDtimer.Tick += new System.EventHandler(this.OSDtimer_Tick);
            // 
            // Signaltimer
            // 
            this.Signaltimer.Interval = 1000;
            this.Signaltimer.Tick += new System.EventHandler(this.Signaltimer_Tick);
            // 
            // ChPreviewtimer
            // 
            this.ChPreviewtimer.Interval = 5000;
            this.ChPreviewtimer.Tick += new System.EventHandler(this.ChPreviewtimer_Tick);
            // 
            // tmCaptureTime
            // 
            this.tmCaptureTime.Interval = 1000;
            this.tmCaptureTime.Tick += new System.EventHandler(this.tmCaptureTime_Tick);
            // 
            // tmSwitchChannel
            // 
            this.tmSwitchChannel.Interval = 1500;
            this.tmSwitchChannel.Tick += new System.EventHandler(this.tmSwitchChannel_Tick);
            // 
            // tmHideCursor
            // 
            this.tmHideCursor.Interval = 3000;
            this.tmHideCursor.Tick += new System.EventHandler(this.tmHideCursor_Tick);
            // 
            // tmRecordingTimeLimit
            // 
            this.tmRecordingTimeLimit.Interval = 60000;
            this.tmRecordingTimeLimit.Tick += new System.EventHandler(this.tmRecordingTimeLimit_Tick);
            // 
            // tmFileSizeLimit
            // 
            this.tmFileSizeLimit.Interval = 1000;
            this.tmFileSizeLimit.Tick += new System.EventHandler(this.tmFileSizeLimit_Tick);
            // 
            // tmCheckMouse
            // 
            this.tmCheckMouse.Interval = 3000;
            this.tmCheckMouse.Tick += new System.EventHandler(this.tmCheckMouse_Tick);
            // 
            // tmSchedule
            // 
            this.tmSchedule.Tick += new System.EventHandler(this.tmSchedule_Tick);
            // 
            // tmWheel
            // 
            this.tmWheel.Interval = 2000;
            this.tmWheel.Tick += new System.EventHandler(this.tmWheel_Tick);
            // 
            // CHListTimer
            // 
            this.CHListTimer.Interval = 3000;
            this.CHListTimer.Tick += new System.EventHandler(this.CHListTimer_Tick);
            // 
            // tmDiskFreeSpace
            // 
            this.tmDiskFreeSpace.Interval = 30000;
            this.tmDiskFreeSpace.Tick += new System.EventHandler(this.tmDiskFreeSpace_Tick);
            // 
            // RTMPStatusTimer
            // 
            this.RTMPStatusTimer.Interval = 3000;
            this.RTMPStatusTimer.Tick += new System.EventHandler(this.RTMPStatusTimer_Tick);
            // 
            // ATVForm
            // 
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(401, 300);
            this.ControlBox = false;
            this.Controls.Add(this.panelNorth);
            this.Controls.Add(this.borderE);
            this.Controls.Add(this.borderW);
            this.Controls.Add(this.panelSouth);
            this.Controls.Add(this.TopPanel);
            this.Controls.Add(this.pbTop);
            this.Controls.Add(this.plTV);
            this.Controls.Add(this.plTimeShifting);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(180, 135);
            this.Name = "ATVForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "ATV";
            this.Load += new System.EventHandler(this.ATVForm_Load);
            this.EnabledChanged += new System.EventHandler(this.ATVForm_EnabledChanged);
            this.SizeChanged += new System.EventHandler(this.TVForm_SizeChanged);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TVForm_KeyUp);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TVForm_FormClosed);
            this.cmsMain.ResumeLayout(false);
            this.cmsStopChannelPreview.ResumeLayout(false);
            this.cmsTimeShifting.ResumeLayout(false);
            this.cmsStopCapture.ResumeLayout(false);
            this.cmsStopStream.ResumeLayout(false);
            this.cmsGadget.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip cmsMain;
        private System.Windows.Forms.ContextMenuStrip cmsStopChannelPreview;
        private System.Windows.Forms.ContextMenuStrip cmsTimeShifting;
        private System.Windows.Forms.ContextMenuStrip cmsStopCapture;
        private System.Windows.Forms.ContextMenuStrip cmsStopStream;
        private System.Windows.Forms.ContextMenuStrip cmsGadget;
        private System.Windows.Forms.ToolStripMenuItem msiTop;
        private System.Windows.Forms.ToolStripMenuItem msiRatio;
        private System.Windows.Forms.ToolStripMenuItem msiFree;
        private System.Windows.Forms.ToolStripMenuItem msi43;
        private System.Windows.Forms.ToolStripMenuItem msi169;
        private System.Windows.Forms.ToolStripMenuItem msiApplytoAllChannel;
        private System.Windows.Forms.ToolStripMenuItem msiSize;
        private System.Windows.Forms.ToolStripMenuItem msiFullScreen;
        private System.Windows.Forms.ToolStripMenuItem msiSizableScreen;
        private System.Windows.Forms.ToolStripMenuItem msiWindowScreen;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem msiSourceSelect;
        private System.Windows.Forms.ToolStripMenuItem msiAntenna;
        private System.Windows.Forms.ToolStripMenuItem msiCable;
        private System.Windows.Forms.ToolStripMenuItem msiComposite;
        private System.Windows.Forms.ToolStripMenuItem msiSVideo;
        private System.Windows.Forms.ToolStripMenuItem msiYPbPr;
        private System.Windows.Forms.ToolStripMenuItem msiSerialDigital;
        private System.Windows.Forms.ToolStripMenuItem msiChannelListType;
        private System.Windows.Forms.ToolStripMenuItem msiNormal;
        private System.Windows.Forms.ToolStripMenuItem msiMyFavorite;
        private System.Windows.Forms.ToolStripMenuItem msiChannelList;
        private System.Windows.Forms.ToolStripMenuItem msiChannelPreview;
        private System.Windows.Forms.ToolStripMenuItem msi3x3;
        private System.Windows.Forms.ToolStripMenuItem msi4x4;
        private System.Windows.Forms.ToolStripMenuItem msi5x5;
        private System.Windows.Forms.ToolStripMenuItem msiLType;
        private System.Windows.Forms.ToolStripMenuItem msiOType;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem msiCapture;
        private System.Windows.Forms.ToolStripMenuItem msiMPEG1;
        private System.Windows.Forms.ToolStripMenuItem msiVCD;
        private System.Windows.Forms.ToolStripMenuItem msiMPEG2;
        private System.Windows.Forms.ToolStripMenuItem msiDVD;
        private System.Windows.Forms.ToolStripMenuItem msiAVI;
        private System.Windows.Forms.ToolStripMenuItem msiMPEG4;
        private System.Windows.Forms.ToolStripMenuItem msiH264;
        private System.Windows.Forms.ToolStripMenuItem msiWMV;
        private System.Windows.Forms.ToolStripMenuItem msiM101;
        private System.Windows.Forms.ToolStripMenuItem msiM102;
        private System.Windows.Forms.ToolStripMenuItem msiH264_PSP;
        private System.Windows.Forms.ToolStripMenuItem msiMPEG4_PSP;
        private System.Windows.Forms.ToolStripMenuItem msiH264_iPod;
        private System.Windows.Forms.ToolStripMenuItem msiMPEG4_iPod;
        private System.Windows.Forms.ToolStripMenuItem msiPSP;
        private System.Windows.Forms.ToolStripMenuItem msiPSPLow;
        private System.Windows.Forms.ToolStripMenuItem msiPSPLow43;
        private System.Windows.Forms.ToolStripMenuItem msiPSPLow169;
        private System.Windows.Forms.ToolStripMenuItem msiPSPHigh;
        private System.Windows.Forms.ToolStripMenuItem msiPSPHigh43;
        private System.Windows.Forms.ToolStripMenuItem msiPSPHigh169;
        private System.Windows.Forms.ToolStripMenuItem msiiPod;
        private System.Windows.Forms.ToolStripMenuItem msiiPodLow;
        private System.Windows.Forms.ToolStripMenuItem msiiPodLow43;
        private System.Windows.Forms.ToolStripMenuItem msiiPodLow169;
        private System.Windows.Forms.ToolStripMenuItem msiiPodHigh;
        private System.Windows.Forms.ToolStripMenuItem msiiPodHigh43;
        private System.Windows.Forms.ToolStripMenuItem msiiPodHigh169;
        private System.Windows.Forms.ToolStripMenuItem msiiPhone;
        private System.Windows.Forms.ToolStripMenuItem msiiPhoneLow;
        private System.Windows.Forms.ToolStripMenuItem msiiPhoneLow43;
        private System.Windows.Forms.ToolStripMenuItem msiiPhoneLow169;
        private System.Windows.Forms.ToolStripMenuItem msiiPhoneHigh;
        private System.Windows.Forms.ToolStripMenuItem msiiPhoneHigh43;
        private System.Windows.Forms.ToolStripMenuItem msiiPhoneHigh169;
        private System.Windows.Forms.ToolStripMenuItem msiiPad;
        private System.Windows.Forms.ToolStripMenuItem msiiPadHigh;
        private System.Windows.Forms.ToolStripMenuItem msiiPadHigh43;
        private System.Windows.Forms.ToolStripMenuItem msiiPadHigh169;
        private System.Windows.Forms.ToolStripMenuItem msiTimeShifting;
        private System.Windows.Forms.ToolStripMenuItem msiSnapshot;
        private System.Windows.Forms.ToolStripMenuItem msiStreamMode;
        private System.Windows.Forms.ToolStripMenuItem msiWMVStream;
        private System.Windows.Forms.ToolStripMenuItem msiLiveControl;
        private System.Windows.Forms.ToolStripMenuItem msiLiveChannel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem msiSap;
        private System.Windows.Forms.ToolStripMenuItem msiTeletext;
        private System.Windows.Forms.ToolStripMenuItem msiCloseCaption;
        private System.Windows.Forms.ToolStripMenuItem msiDenoise;
        private System.Windows.Forms.ToolStripMenuItem msiDigitalZoom;
        private System.Windows.Forms.ToolStripMenuItem msiOriginalZoom;
        private System.Windows.Forms.ToolStripMenuItem msi2Zoom;
        private System.Windows.Forms.ToolStripMenuItem msi3Zoom;
        private System.Windows.Forms.ToolStripMenuItem msi4Zoom;
        private System.Windows.Forms.ToolStripMenuItem msiPIP;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem msiAddtomyfavorite;
        private System.Windows.Forms.ToolStripMenuItem msiChannelUp;
        private System.Windows.Forms.ToolStripMenuItem msiChannelDown;
        private System.Windows.Forms.ToolStripMenuItem msiChannelRecall;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem msiMute;
        private System.Windows.Forms.ToolStripMenuItem msiVolumeUp;
        private System.Windows.Forms.ToolStripMenuItem msiVolumeDown;
        private System.Windows.Forms.ToolStripMenuItem msiHidePanel;
        private System.Windows.Forms.ToolStripMenuItem msiGadgetMode;
        private System.Windows.Forms.ToolStripMenuItem msiExit;
        private System.Windows.Forms.ToolStripMenuItem msiStopChannelPreview;
        private System.Windows.Forms.ToolStripMenuItem msiPlayTS;
        private System.Windows.Forms.ToolStripMenuItem msiPauseTS;
        private System.Windows.Forms.ToolStripMenuItem msiForwardTS;
        private System.Windows.Forms.ToolStripMenuItem msiBackwardTS;
        private System.Windows.Forms.ToolStripMenuItem msiStopTS;
        private System.Windows.Forms.ToolStripMenuItem msiSwitchToPreview;
        private System.Windows.Forms.ToolStripMenuItem msiStopCapture;
        private System.Windows.Forms.ToolStripMenuItem msiStopStream;
        private System.Windows.Forms.ToolStripMenuItem msiLiveControl1;
        private System.Windows.Forms.ToolStripMenuItem msiLiveChannel1;
        private System.Windows.Forms.ToolStripMenuItem msiOpacity;
        private System.Windows.Forms.ToolStripMenuItem msiOpacity100;
        private System.Windows.Forms.ToolStripMenuItem msiOpacity80;
        private System.Windows.Forms.ToolStripMenuItem msiOpacity60;
        private System.Windows.Forms.ToolStripMenuItem msiOpacity40;
        private System.Windows.Forms.ToolStripMenuItem msiOpacity20;
        private System.Windows.Forms.ToolStripMenuItem msiTopmost;
        private System.Windows.Forms.ToolStripMenuItem msiNormalMode;
        private System.Windows.Forms.Timer OSDtimer;
        private System.Windows.Forms.Timer Signaltimer;
        private System.Windows.Forms.Timer ChPreviewtimer;
        private System.Windows.Forms.Timer tmCaptureTime;
        private System.Windows.Forms.Timer tmSwitchChannel;
        private System.Windows.Forms.Timer tmHideCursor;
        private System.Windows.Forms.Timer tmRecordingTimeLimit;
        private System.Windows.Forms.Timer tmFileSizeLimit;
        private System.Windows.Forms.Timer tmCheckMouse;
        private System.Windows.Forms.Timer tmSchedule;
        private System.Windows.Forms.Timer tmWheel;
        public System.Windows.Forms.Timer CHListTimer;
        private System.Windows.Forms.Timer tmDiskFreeSpace;
        private System.Windows.Forms.Timer RTMPStatusTimer;
        private System.Windows.Forms.Panel panelNorth;
        private System.Windows.Forms.PictureBox borderN;
        private System.Windows.Forms.PictureBox borderNW;
        private System.Windows.Forms.PictureBox borderNE;
        private System.Windows.Forms.PictureBox borderE;
        private System.Windows.Forms.PictureBox borderW;
        private System.Windows.Forms.Panel panelSouth;
        private System.Windows.Forms.PictureBox borderS;
        private System.Windows.Forms.PictureBox borderSW;
        private System.Windows.Forms.PictureBox borderSE;
        private System.Windows.Forms.Panel plTV;
        private System.Windows.Forms.Panel plTimeShifting;
        private System.Windows.Forms.PictureBox pbTop;
        private TransPanel TopPanel;
    }
}

