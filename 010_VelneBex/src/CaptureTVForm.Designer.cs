using System.Collections.Generic;
using System.Windows.Forms;

namespace VelneBex
{
    partial class CaptureTVForm
    {
        #region Variable
        public const int VOLUME_INTERVAL = 100;
        private const int MIN_VOLUME = (int)TalviVel.GC.AnalogType.ConstDef.GC_VOLUME_MIN;

        public TalviVel.GC.AnalogCapture capTV;
        public int DeviceID = -1;
        public int CaptureID = -1;
        public int ChannelNow = -1;
        public TalviVel.GC.AnalogType.GraphState graphState = new TalviVel.GC.AnalogType.GraphState();
        private TalviVel.GC.AnalogType.Resolution rResolution = new TalviVel.GC.AnalogType.Resolution();
        private int CheckResValue = 0;

        public OSDForm OSDForm = new OSDForm();
        public VelneBex.CaptureTV.CaptureControlForm ControlForm = new VelneBex.CaptureTV.CaptureControlForm();
        public VelneBex.CaptureTV.CaptureSizeForm SizeForm = new VelneBex.CaptureTV.CaptureSizeForm();
        public ScrollForm ScrollForm = new ScrollForm();

        public string SourceString = string.Empty;
        public string StatusMessage = string.Empty;
        public string ChannelMessage = string.Empty;
        public string TimeMessage = string.Empty;
        public List<string> MarqueeText = new List<string>();
        public int TextCount = 0;

        //Source
        public bool isFMMode = false;
        public bool isCompositeMode = false;
        public bool isSVideoMode = false;
        public bool isYPbPrMode = false;
        public bool isSerialDigitalMode = false;
        public bool isHDMIMode = false;
        public bool isHDCPVideo = false;
        public bool isHDMIAudio = true;
        public int iSourceWidth = -1;
        public int iSourceHeight = -1;
        public int iSourceFrameRate = -1;

        //Mode Status
        public bool isLiveMode = true;
        public bool isCaptureMode = false;
        public bool isTSMode = false;
        public bool isChannelPreviewMode = false;
        public bool isDenoiseMode = false;
        public bool isMuteMode = false;
        public bool isTSMuteMode = false;
        public bool isTSPlay = true;
        public bool isSaveTSFile = false;
        public bool IsTopMost = false;

        //Capture
        public int capturetime = 0;
        private string RecordingFileName = string.Empty;
        public int DenoiseLevel = 5;
        public bool UseAdvDenoise = false;

        //Window
        public int tempRatio = 0;
        private bool fullRatio = false;
        private bool ShowMessage = true;
        private bool ShowPanel = true;
        private bool Active = false;
        private System.Drawing.Point OldPosition = new System.Drawing.Point();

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

        public CaptureTVForm()
        {
            InitializeComponent();
            borderEvents();

            new System.Windows.Interop.WindowInteropHelper(this.OSDForm).Owner = this.Handle;
            new System.Windows.Interop.WindowInteropHelper(ControlForm).Owner = this.Handle;
            new System.Windows.Interop.WindowInteropHelper(SizeForm).Owner = this.Handle;
            new System.Windows.Interop.WindowInteropHelper(ScrollForm).Owner = this.Handle;

            BorderWidth = InitWindow.MainPanel.BorderSize;
            SnapShot_timer.Tick += new System.EventHandler(SnapShot_timer_Tick);

            ControlForm.ResetLanguage();
            SizeForm.ResetLanguage();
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
            this.TopPanel = new VelneBex.TransPanel();
            this.cmsMain = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmsTimeShifting = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmsStopCapture = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmsGadget = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.msiTop = new System.Windows.Forms.ToolStripMenuItem();
            this.msiRatio = new System.Windows.Forms.ToolStripMenuItem();
            this.msiFree = new System.Windows.Forms.ToolStripMenuItem();
            this.msi43 = new System.Windows.Forms.ToolStripMenuItem();
            this.msi169 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiSize = new System.Windows.Forms.ToolStripMenuItem();
            this.msiFullScreen = new System.Windows.Forms.ToolStripMenuItem();
            this.msiSizableScreen = new System.Windows.Forms.ToolStripMenuItem();
            this.msiWindowScreen = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.msiSourceSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.msiComposite = new System.Windows.Forms.ToolStripMenuItem();
            this.msiSVideo = new System.Windows.Forms.ToolStripMenuItem();
            this.msiYPbPr = new System.Windows.Forms.ToolStripMenuItem();
            this.msiSerialDigital = new System.Windows.Forms.ToolStripMenuItem();
            this.msiAudioSourceSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.msiHDMIAudio = new System.Windows.Forms.ToolStripMenuItem();
            this.msiLineInAudio = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.msiCapture = new System.Windows.Forms.ToolStripMenuItem();
            this.msiTimeShifting = new System.Windows.Forms.ToolStripMenuItem();
            this.msiSnapshot = new System.Windows.Forms.ToolStripMenuItem();
            this.msiDenoise = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.msiMute = new System.Windows.Forms.ToolStripMenuItem();
            this.msiVolumeUp = new System.Windows.Forms.ToolStripMenuItem();
            this.msiVolumeDown = new System.Windows.Forms.ToolStripMenuItem();
            this.msiGadgetMode = new System.Windows.Forms.ToolStripMenuItem();
            this.msiExit = new System.Windows.Forms.ToolStripMenuItem();
            this.msiPlayTS = new System.Windows.Forms.ToolStripMenuItem();
            this.msiPauseTS = new System.Windows.Forms.ToolStripMenuItem();
            this.msiForwardTS = new System.Windows.Forms.ToolStripMenuItem();
            this.msiBackwardTS = new System.Windows.Forms.ToolStripMenuItem();
            this.msiStopTS = new System.Windows.Forms.ToolStripMenuItem();
            this.msiStopCapture = new System.Windows.Forms.ToolStripMenuItem();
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
            this.tmCaptureTime = new System.Windows.Forms.Timer(this.components);
            this.tmCheckButton = new System.Windows.Forms.Timer(this.components);
            this.tmIRControl = new System.Windows.Forms.Timer(this.components);
            this.cmsMain.SuspendLayout();
            this.cmsTimeShifting.SuspendLayout();
            this.cmsStopCapture.SuspendLayout();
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
            // 
            // TopPanel
            // 
            this.TopPanel.ContextMenuStrip = this.cmsMain;
            this.TopPanel.Location = new System.Drawing.Point(0, 0);
            this.TopPanel.Name = "TopPanel";
            this.TopPanel.Size = new System.Drawing.Size(401, 300);
            this.TopPanel.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.TopPanel_MouseDoubleClick);
            this.TopPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TopPanel_MouseDown);
            this.TopPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TopPanel_MouseMove);
            // 
            // cmsMain
            // 
            this.cmsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiTop,
            this.msiRatio,
            this.msiSize,
            this.toolStripSeparator1,
            this.msiSourceSelect,
            this.msiAudioSourceSelect,
            this.toolStripSeparator2,
            this.msiCapture,
            this.msiTimeShifting,
            this.msiSnapshot,
            this.msiDenoise,
            this.toolStripSeparator3,
            this.msiMute,
            this.msiVolumeUp,
            this.msiVolumeDown,
            this.msiGadgetMode,
            this.msiExit});
            this.cmsMain.Name = "cmsMain";
            // 
            // cmsTimeShifting
            // 
            this.cmsTimeShifting.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiPlayTS,
            this.msiPauseTS,
            this.msiForwardTS,
            this.msiBackwardTS,
            this.msiStopTS});
            this.cmsTimeShifting.Name = "cmsTimeShifting";
            // 
            // cmsStopCapture
            // 
            this.cmsStopCapture.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiStopCapture});
            this.cmsStopCapture.Name = "cmsStopCapture";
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
            this.msi169});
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
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // msiSourceSelect
            // 
            this.msiSourceSelect.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiComposite,
            this.msiSVideo,
            this.msiYPbPr,
            this.msiSerialDigital});
            this.msiSourceSelect.Name = "msiSourceSelect";
            this.msiSourceSelect.Text = "Source Input";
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
            // msiAudioSourceSelect
            // 
            this.msiAudioSourceSelect.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiHDMIAudio,
            this.msiLineInAudio});
            this.msiAudioSourceSelect.Name = "msiAudioSourceSelect";
            this.msiAudioSourceSelect.Text = "Audio Source";
            this.msiAudioSourceSelect.Visible = false;
            // 
            // msiHDMIAudio
            // 
            this.msiHDMIAudio.Name = "msiHDMIAudio";
            this.msiHDMIAudio.Text = "HDMI";
            this.msiHDMIAudio.Click += new System.EventHandler(this.msiHDMIAudio_Click);
            // 
            // msiLineInAudio
            // 
            this.msiLineInAudio.Name = "msiLineInAudio";
            this.msiLineInAudio.Text = "Line In";
            this.msiLineInAudio.Click += new System.EventHandler(this.msiLineInAudio_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // msiCapture
            // 
            this.msiCapture.Name = "msiCapture";
            this.msiCapture.Text = "Capture";
            this.msiCapture.Click += new System.EventHandler(this.msiCapture_Click);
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
            // msiDenoise
            // 
            this.msiDenoise.Name = "msiDenoise";
            this.msiDenoise.Text = "De-Noise";
            this.msiDenoise.Click += new System.EventHandler(this.msiDenoise_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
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
            // msiStopCapture
            // 
            this.msiStopCapture.Name = "msiStopCapture";
            this.msiStopCapture.Text = "Stop Capture";
            this.msiStopCapture.Click += new System.EventHandler(this.msiStopCapture_Click);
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
            // 
            // tmCaptureTime
            // 
            this.tmCaptureTime.Interval = 1000;
            this.tmCaptureTime.Tick += new System.EventHandler(this.tmCaptureTime_Tick);
            // 
            // tmCheckButton
            // 
            this.tmCheckButton.Interval = 500;
            // 
            // tmIRControl
            // 
            this.tmIRControl.Interval = 500;
            // 
            // CaptureTVForm
            // 
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(401, 300);
            this.ControlBox = false;
            this.Controls.Add(this.panelNorth);
            this.Controls.Add(this.borderE);
            this.Controls.Add(this.borderW);
            this.Controls.Add(this.panelSouth);
            this.Controls.Add(this.TopPanel);
            this.Controls.Add(this.plTV);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(180, 135);
            this.Name = "CaptureTVForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Capture";
            this.SizeChanged += new System.EventHandler(this.TVForm_SizeChanged);
            this.LocationChanged += new System.EventHandler(this.TVForm_SizeChanged);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TVForm_KeyUp);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TVForm_FormClosed);
            this.cmsMain.ResumeLayout(false);
            this.cmsTimeShifting.ResumeLayout(false);
            this.cmsStopCapture.ResumeLayout(false);
            this.cmsGadget.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip cmsMain;
        private System.Windows.Forms.ContextMenuStrip cmsTimeShifting;
        private System.Windows.Forms.ContextMenuStrip cmsStopCapture;
        private System.Windows.Forms.ContextMenuStrip cmsGadget;
        private System.Windows.Forms.ToolStripMenuItem msiTop;
        private System.Windows.Forms.ToolStripMenuItem msiRatio;
        private System.Windows.Forms.ToolStripMenuItem msiFree;
        private System.Windows.Forms.ToolStripMenuItem msi43;
        private System.Windows.Forms.ToolStripMenuItem msi169;
        private System.Windows.Forms.ToolStripMenuItem msiSize;
        private System.Windows.Forms.ToolStripMenuItem msiFullScreen;
        private System.Windows.Forms.ToolStripMenuItem msiSizableScreen;
        private System.Windows.Forms.ToolStripMenuItem msiWindowScreen;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem msiSourceSelect;
        private System.Windows.Forms.ToolStripMenuItem msiComposite;
        private System.Windows.Forms.ToolStripMenuItem msiSVideo;
        private System.Windows.Forms.ToolStripMenuItem msiYPbPr;
        private System.Windows.Forms.ToolStripMenuItem msiSerialDigital;
        private System.Windows.Forms.ToolStripMenuItem msiAudioSourceSelect;
        private System.Windows.Forms.ToolStripMenuItem msiHDMIAudio;
        private System.Windows.Forms.ToolStripMenuItem msiLineInAudio;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem msiCapture;
        private System.Windows.Forms.ToolStripMenuItem msiTimeShifting;
        private System.Windows.Forms.ToolStripMenuItem msiSnapshot;
        private System.Windows.Forms.ToolStripMenuItem msiDenoise;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem msiMute;
        private System.Windows.Forms.ToolStripMenuItem msiVolumeUp;
        private System.Windows.Forms.ToolStripMenuItem msiVolumeDown;
        private System.Windows.Forms.ToolStripMenuItem msiGadgetMode;
        private System.Windows.Forms.ToolStripMenuItem msiExit;
        private System.Windows.Forms.ToolStripMenuItem msiPlayTS;
        private System.Windows.Forms.ToolStripMenuItem msiPauseTS;
        private System.Windows.Forms.ToolStripMenuItem msiForwardTS;
        private System.Windows.Forms.ToolStripMenuItem msiBackwardTS;
        private System.Windows.Forms.ToolStripMenuItem msiStopTS;
        private System.Windows.Forms.ToolStripMenuItem msiStopCapture;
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
        private System.Windows.Forms.Timer tmCaptureTime;
        private System.Windows.Forms.Timer tmCheckButton;
        private System.Windows.Forms.Timer tmIRControl;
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
        private TransPanel TopPanel;
    }
}

