namespace VelneBex
{
    partial class FMForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelSouth = new System.Windows.Forms.Panel();
            this.borderS = new System.Windows.Forms.PictureBox();
            this.borderSW = new System.Windows.Forms.PictureBox();
            this.borderSE = new System.Windows.Forms.PictureBox();
            this.panelNorth = new System.Windows.Forms.Panel();
            this.borderN = new System.Windows.Forms.PictureBox();
            this.borderNW = new System.Windows.Forms.PictureBox();
            this.borderNE = new System.Windows.Forms.PictureBox();
            this.borderE = new System.Windows.Forms.PictureBox();
            this.borderW = new System.Windows.Forms.PictureBox();
            this.plTV = new System.Windows.Forms.Panel();
            this.lbPTYN = new System.Windows.Forms.Label();
            this.lbPTY = new System.Windows.Forms.Label();
            this.lbPSN = new System.Windows.Forms.Label();
            this.lbMS = new System.Windows.Forms.Label();
            this.tbxRT = new System.Windows.Forms.TextBox();
            this.lblRT = new System.Windows.Forms.Label();
            this.lblMS = new System.Windows.Forms.Label();
            this.lblPTYN = new System.Windows.Forms.Label();
            this.lblPTY16 = new System.Windows.Forms.Label();
            this.lblPSN = new System.Windows.Forms.Label();
            this.cmsMain = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.msiTop = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.msiChannelListType = new System.Windows.Forms.ToolStripMenuItem();
            this.msiNormal = new System.Windows.Forms.ToolStripMenuItem();
            this.msiMyFavorite = new System.Windows.Forms.ToolStripMenuItem();
            this.msiChannelList = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.msiTimeShifting = new System.Windows.Forms.ToolStripMenuItem();
            this.msiCapture = new System.Windows.Forms.ToolStripMenuItem();
            this.msiCaptureWave = new System.Windows.Forms.ToolStripMenuItem();
            this.msiCaptureWMA = new System.Windows.Forms.ToolStripMenuItem();
            this.msiCaptureAAC = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.msiAddtomyfavorite = new System.Windows.Forms.ToolStripMenuItem();
            this.msiChannelUp = new System.Windows.Forms.ToolStripMenuItem();
            this.msiChannelDown = new System.Windows.Forms.ToolStripMenuItem();
            this.msiChannelRecall = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.msiMute = new System.Windows.Forms.ToolStripMenuItem();
            this.msiVolumeUp = new System.Windows.Forms.ToolStripMenuItem();
            this.msiVolumeDown = new System.Windows.Forms.ToolStripMenuItem();
            this.msiHidePanel = new System.Windows.Forms.ToolStripMenuItem();
            this.msiGadgetMode = new System.Windows.Forms.ToolStripMenuItem();
            this.msiExit = new System.Windows.Forms.ToolStripMenuItem();
            this.OSDtimer = new System.Windows.Forms.Timer(this.components);
            this.Signaltimer = new System.Windows.Forms.Timer(this.components);
            this.tmCaptureTime = new System.Windows.Forms.Timer(this.components);
            this.cmsTimeShifting = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.msiPlayTS = new System.Windows.Forms.ToolStripMenuItem();
            this.msiPauseTS = new System.Windows.Forms.ToolStripMenuItem();
            this.msiForwardTS = new System.Windows.Forms.ToolStripMenuItem();
            this.msiBackwardTS = new System.Windows.Forms.ToolStripMenuItem();
            this.msiStopTS = new System.Windows.Forms.ToolStripMenuItem();
            this.msiSwitchToPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.plTimeShifting = new System.Windows.Forms.Panel();
            this.tmHideCursor = new System.Windows.Forms.Timer(this.components);
            this.tmSwitchChannel = new System.Windows.Forms.Timer(this.components);
            this.cmsStopCapture = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.msiStopCapture = new System.Windows.Forms.ToolStripMenuItem();
            this.pbTop = new System.Windows.Forms.PictureBox();
            this.tmRecordingTimeLimit = new System.Windows.Forms.Timer(this.components);
            this.tmFileSizeLimit = new System.Windows.Forms.Timer(this.components);
            this.tmCheckMouse = new System.Windows.Forms.Timer(this.components);
            this.tmSchedule = new System.Windows.Forms.Timer(this.components);
            this.tmWheel = new System.Windows.Forms.Timer(this.components);
            this.tmRDS = new System.Windows.Forms.Timer(this.components);
            this.CHListTimer = new System.Windows.Forms.Timer(this.components);
            this.cmsGadget = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.msiOpacity = new System.Windows.Forms.ToolStripMenuItem();
            this.msiOpacity100 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiOpacity80 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiOpacity60 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiOpacity40 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiOpacity20 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiTopmost = new System.Windows.Forms.ToolStripMenuItem();
            this.msiNormalMode = new System.Windows.Forms.ToolStripMenuItem();
            this.TopPanel = new TransPanel();
            this.panelSouth.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.borderS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderSW)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderSE)).BeginInit();
            this.panelNorth.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.borderN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderNW)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderNE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderW)).BeginInit();
            this.plTV.SuspendLayout();
            this.cmsMain.SuspendLayout();
            this.cmsTimeShifting.SuspendLayout();
            this.cmsStopCapture.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbTop)).BeginInit();
            this.cmsGadget.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelSouth
            // 
            this.panelSouth.Controls.Add(this.borderS);
            this.panelSouth.Controls.Add(this.borderSW);
            this.panelSouth.Controls.Add(this.borderSE);
            this.panelSouth.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelSouth.Location = new System.Drawing.Point(0, 297);
            this.panelSouth.Name = "panelSouth";
            this.panelSouth.Size = new System.Drawing.Size(400, 3);
            this.panelSouth.TabIndex = 6;
            // 
            // borderS
            // 
            this.borderS.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.borderS.Cursor = System.Windows.Forms.Cursors.SizeNS;
            this.borderS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.borderS.Location = new System.Drawing.Point(10, 0);
            this.borderS.Name = "borderS";
            this.borderS.Size = new System.Drawing.Size(380, 3);
            this.borderS.TabIndex = 9;
            this.borderS.TabStop = false;
            // 
            // borderSW
            // 
            this.borderSW.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.borderSW.Cursor = System.Windows.Forms.Cursors.SizeNESW;
            this.borderSW.Dock = System.Windows.Forms.DockStyle.Left;
            this.borderSW.Location = new System.Drawing.Point(0, 0);
            this.borderSW.Name = "borderSW";
            this.borderSW.Size = new System.Drawing.Size(10, 3);
            this.borderSW.TabIndex = 1;
            this.borderSW.TabStop = false;
            // 
            // borderSE
            // 
            this.borderSE.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.borderSE.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
            this.borderSE.Dock = System.Windows.Forms.DockStyle.Right;
            this.borderSE.Location = new System.Drawing.Point(390, 0);
            this.borderSE.Name = "borderSE";
            this.borderSE.Size = new System.Drawing.Size(10, 3);
            this.borderSE.TabIndex = 0;
            this.borderSE.TabStop = false;
            // 
            // panelNorth
            // 
            this.panelNorth.Controls.Add(this.borderN);
            this.panelNorth.Controls.Add(this.borderNW);
            this.panelNorth.Controls.Add(this.borderNE);
            this.panelNorth.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelNorth.Location = new System.Drawing.Point(3, 0);
            this.panelNorth.Name = "panelNorth";
            this.panelNorth.Size = new System.Drawing.Size(394, 3);
            this.panelNorth.TabIndex = 8;
            // 
            // borderN
            // 
            this.borderN.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.borderN.Cursor = System.Windows.Forms.Cursors.SizeNS;
            this.borderN.Dock = System.Windows.Forms.DockStyle.Fill;
            this.borderN.Location = new System.Drawing.Point(10, 0);
            this.borderN.Name = "borderN";
            this.borderN.Size = new System.Drawing.Size(374, 3);
            this.borderN.TabIndex = 9;
            this.borderN.TabStop = false;
            // 
            // borderNW
            // 
            this.borderNW.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.borderNW.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
            this.borderNW.Dock = System.Windows.Forms.DockStyle.Left;
            this.borderNW.Location = new System.Drawing.Point(0, 0);
            this.borderNW.Name = "borderNW";
            this.borderNW.Size = new System.Drawing.Size(10, 3);
            this.borderNW.TabIndex = 1;
            this.borderNW.TabStop = false;
            // 
            // borderNE
            // 
            this.borderNE.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.borderNE.Cursor = System.Windows.Forms.Cursors.SizeNESW;
            this.borderNE.Dock = System.Windows.Forms.DockStyle.Right;
            this.borderNE.Location = new System.Drawing.Point(384, 0);
            this.borderNE.Name = "borderNE";
            this.borderNE.Size = new System.Drawing.Size(10, 3);
            this.borderNE.TabIndex = 0;
            this.borderNE.TabStop = false;
            // 
            // borderE
            // 
            this.borderE.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.borderE.Cursor = System.Windows.Forms.Cursors.SizeWE;
            this.borderE.Dock = System.Windows.Forms.DockStyle.Right;
            this.borderE.Location = new System.Drawing.Point(397, 0);
            this.borderE.Name = "borderE";
            this.borderE.Size = new System.Drawing.Size(3, 297);
            this.borderE.TabIndex = 3;
            this.borderE.TabStop = false;
            // 
            // borderW
            // 
            this.borderW.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.borderW.Cursor = System.Windows.Forms.Cursors.SizeWE;
            this.borderW.Dock = System.Windows.Forms.DockStyle.Left;
            this.borderW.Location = new System.Drawing.Point(0, 0);
            this.borderW.Name = "borderW";
            this.borderW.Size = new System.Drawing.Size(3, 297);
            this.borderW.TabIndex = 7;
            this.borderW.TabStop = false;
            // 
            // plTV
            // 
            this.plTV.BackColor = System.Drawing.Color.Black;
            this.plTV.Controls.Add(this.lbPTYN);
            this.plTV.Controls.Add(this.lbPTY);
            this.plTV.Controls.Add(this.lbPSN);
            this.plTV.Controls.Add(this.lbMS);
            this.plTV.Controls.Add(this.tbxRT);
            this.plTV.Controls.Add(this.lblRT);
            this.plTV.Controls.Add(this.lblMS);
            this.plTV.Controls.Add(this.lblPTYN);
            this.plTV.Controls.Add(this.lblPTY16);
            this.plTV.Controls.Add(this.lblPSN);
            this.plTV.Location = new System.Drawing.Point(0, 0);
            this.plTV.Name = "plTV";
            this.plTV.Size = new System.Drawing.Size(400, 300);
            this.plTV.TabIndex = 0;
            // 
            // lbPTYN
            // 
            this.lbPTYN.AutoSize = true;
            this.lbPTYN.BackColor = System.Drawing.Color.Transparent;
            this.lbPTYN.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lbPTYN.ForeColor = System.Drawing.Color.White;
            this.lbPTYN.Location = new System.Drawing.Point(202, 119);
            this.lbPTYN.Name = "lbPTYN";
            this.lbPTYN.Size = new System.Drawing.Size(0, 20);
            this.lbPTYN.TabIndex = 78;
            // 
            // lbPTY
            // 
            this.lbPTY.AutoSize = true;
            this.lbPTY.BackColor = System.Drawing.Color.Transparent;
            this.lbPTY.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lbPTY.ForeColor = System.Drawing.Color.White;
            this.lbPTY.Location = new System.Drawing.Point(202, 89);
            this.lbPTY.Name = "lbPTY";
            this.lbPTY.Size = new System.Drawing.Size(0, 20);
            this.lbPTY.TabIndex = 77;
            // 
            // lbPSN
            // 
            this.lbPSN.AutoSize = true;
            this.lbPSN.BackColor = System.Drawing.Color.Transparent;
            this.lbPSN.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lbPSN.ForeColor = System.Drawing.Color.White;
            this.lbPSN.Location = new System.Drawing.Point(202, 60);
            this.lbPSN.Name = "lbPSN";
            this.lbPSN.Size = new System.Drawing.Size(0, 20);
            this.lbPSN.TabIndex = 76;
            // 
            // lbMS
            // 
            this.lbMS.AutoSize = true;
            this.lbMS.BackColor = System.Drawing.Color.Transparent;
            this.lbMS.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lbMS.ForeColor = System.Drawing.Color.White;
            this.lbMS.Location = new System.Drawing.Point(202, 29);
            this.lbMS.Name = "lbMS";
            this.lbMS.Size = new System.Drawing.Size(0, 20);
            this.lbMS.TabIndex = 75;
            // 
            // tbxRT
            // 
            this.tbxRT.Location = new System.Drawing.Point(30, 175);
            this.tbxRT.Multiline = true;
            this.tbxRT.Name = "tbxRT";
            this.tbxRT.ReadOnly = true;
            this.tbxRT.Size = new System.Drawing.Size(354, 113);
            this.tbxRT.TabIndex = 74;
            // 
            // lblRT
            // 
            this.lblRT.AutoSize = true;
            this.lblRT.BackColor = System.Drawing.Color.Transparent;
            this.lblRT.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lblRT.ForeColor = System.Drawing.Color.White;
            this.lblRT.Location = new System.Drawing.Point(-1, 152);
            this.lblRT.Name = "lblRT";
            this.lblRT.Size = new System.Drawing.Size(93, 20);
            this.lblRT.TabIndex = 68;
            this.lblRT.Text = "Radio Text :";
            // 
            // lblMS
            // 
            this.lblMS.AutoSize = true;
            this.lblMS.BackColor = System.Drawing.Color.Transparent;
            this.lblMS.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lblMS.ForeColor = System.Drawing.Color.White;
            this.lblMS.Location = new System.Drawing.Point(-1, 29);
            this.lblMS.Name = "lblMS";
            this.lblMS.Size = new System.Drawing.Size(117, 20);
            this.lblMS.TabIndex = 67;
            this.lblMS.Text = "Music/Speech :";
            // 
            // lblPTYN
            // 
            this.lblPTYN.AutoSize = true;
            this.lblPTYN.BackColor = System.Drawing.Color.Transparent;
            this.lblPTYN.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lblPTYN.ForeColor = System.Drawing.Color.White;
            this.lblPTYN.Location = new System.Drawing.Point(-1, 119);
            this.lblPTYN.Name = "lblPTYN";
            this.lblPTYN.Size = new System.Drawing.Size(183, 20);
            this.lblPTYN.TabIndex = 66;
            this.lblPTYN.Text = "Programme Type Name :";
            // 
            // lblPTY16
            // 
            this.lblPTY16.AutoSize = true;
            this.lblPTY16.BackColor = System.Drawing.Color.Transparent;
            this.lblPTY16.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lblPTY16.ForeColor = System.Drawing.Color.White;
            this.lblPTY16.Location = new System.Drawing.Point(-1, 89);
            this.lblPTY16.Name = "lblPTY16";
            this.lblPTY16.Size = new System.Drawing.Size(129, 20);
            this.lblPTY16.TabIndex = 65;
            this.lblPTY16.Text = "Programme Type";
            // 
            // lblPSN
            // 
            this.lblPSN.AutoSize = true;
            this.lblPSN.BackColor = System.Drawing.Color.Transparent;
            this.lblPSN.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lblPSN.ForeColor = System.Drawing.Color.White;
            this.lblPSN.Location = new System.Drawing.Point(-1, 60);
            this.lblPSN.Name = "lblPSN";
            this.lblPSN.Size = new System.Drawing.Size(201, 20);
            this.lblPSN.TabIndex = 63;
            this.lblPSN.Text = "Programme Service Name :";
            // 
            // cmsMain
            // 
            this.cmsMain.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.cmsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiTop,
            this.toolStripSeparator2,
            this.msiChannelListType,
            this.msiChannelList,
            this.toolStripSeparator3,
            this.msiTimeShifting,
            this.msiCapture,
            this.toolStripSeparator1,
            this.msiAddtomyfavorite,
            this.msiChannelUp,
            this.msiChannelDown,
            this.msiChannelRecall,
            this.toolStripSeparator4,
            this.msiMute,
            this.msiVolumeUp,
            this.msiVolumeDown,
            this.msiHidePanel,
            this.msiGadgetMode,
            this.msiExit});
            this.cmsMain.Name = "contextMenuStrip1";
            this.cmsMain.Size = new System.Drawing.Size(174, 380);
            this.cmsMain.Opened += new System.EventHandler(this.cmsMain_Opened);
            this.cmsMain.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.cmsMain_Closed);
            // 
            // msiTop
            // 
            this.msiTop.Name = "msiTop";
            this.msiTop.Size = new System.Drawing.Size(173, 22);
            this.msiTop.Text = "Always On Top";
            this.msiTop.Click += new System.EventHandler(this.msiTop_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(170, 6);
            // 
            // msiChannelListType
            // 
            this.msiChannelListType.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiNormal,
            this.msiMyFavorite});
            this.msiChannelListType.Name = "msiChannelListType";
            this.msiChannelListType.Size = new System.Drawing.Size(173, 22);
            this.msiChannelListType.Text = "Channel List Type";
            // 
            // msiNormal
            // 
            this.msiNormal.ForeColor = System.Drawing.Color.Red;
            this.msiNormal.Name = "msiNormal";
            this.msiNormal.Size = new System.Drawing.Size(136, 22);
            this.msiNormal.Text = "Normal";
            this.msiNormal.Click += new System.EventHandler(this.msiNormal_Click);
            // 
            // msiMyFavorite
            // 
            this.msiMyFavorite.Name = "msiMyFavorite";
            this.msiMyFavorite.Size = new System.Drawing.Size(136, 22);
            this.msiMyFavorite.Text = "My Favorite";
            this.msiMyFavorite.Click += new System.EventHandler(this.msiMyFavorite_Click);
            // 
            // msiChannelList
            // 
            this.msiChannelList.Name = "msiChannelList";
            this.msiChannelList.Size = new System.Drawing.Size(173, 22);
            this.msiChannelList.Text = "Channel List";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(170, 6);
            // 
            // msiTimeShifting
            // 
            this.msiTimeShifting.Name = "msiTimeShifting";
            this.msiTimeShifting.Size = new System.Drawing.Size(173, 22);
            this.msiTimeShifting.Text = "TimeShifting";
            this.msiTimeShifting.Click += new System.EventHandler(this.msiTimeShifting_Click);
            // 
            // msiCapture
            // 
            this.msiCapture.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiCaptureWave,
            this.msiCaptureWMA,
            this.msiCaptureAAC});
            this.msiCapture.Name = "msiCapture";
            this.msiCapture.Size = new System.Drawing.Size(173, 22);
            this.msiCapture.Text = "Capture";
            this.msiCapture.Click += new System.EventHandler(this.msiCapture_Click);
            // 
            // msiCaptureWave
            // 
            this.msiCaptureWave.Name = "msiCaptureWave";
            this.msiCaptureWave.Size = new System.Drawing.Size(104, 22);
            this.msiCaptureWave.Text = "Wave";
            this.msiCaptureWave.Click += new System.EventHandler(this.msiCaptureWave_Click);
            // 
            // msiCaptureWMA
            // 
            this.msiCaptureWMA.Name = "msiCaptureWMA";
            this.msiCaptureWMA.Size = new System.Drawing.Size(104, 22);
            this.msiCaptureWMA.Text = "WMA";
            this.msiCaptureWMA.Click += new System.EventHandler(this.msiCaptureWMA_Click);
            // 
            // msiCaptureAAC
            // 
            this.msiCaptureAAC.Name = "msiCaptureAAC";
            this.msiCaptureAAC.Size = new System.Drawing.Size(104, 22);
            this.msiCaptureAAC.Text = "AAC";
            this.msiCaptureAAC.Visible = false;
            this.msiCaptureAAC.Click += new System.EventHandler(this.msiCaptureAAC_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(170, 6);
            // 
            // msiAddtomyfavorite
            // 
            this.msiAddtomyfavorite.Name = "msiAddtomyfavorite";
            this.msiAddtomyfavorite.Size = new System.Drawing.Size(173, 22);
            this.msiAddtomyfavorite.Text = "Add to my favorite";
            this.msiAddtomyfavorite.Click += new System.EventHandler(this.msiAddtomyfavorite_Click);
            // 
            // msiChannelUp
            // 
            this.msiChannelUp.Name = "msiChannelUp";
            this.msiChannelUp.Size = new System.Drawing.Size(173, 22);
            this.msiChannelUp.Text = "Channel Up";
            this.msiChannelUp.Click += new System.EventHandler(this.msiChannelUp_Click);
            // 
            // msiChannelDown
            // 
            this.msiChannelDown.Name = "msiChannelDown";
            this.msiChannelDown.Size = new System.Drawing.Size(173, 22);
            this.msiChannelDown.Text = "Channel Down";
            this.msiChannelDown.Click += new System.EventHandler(this.msiChannelDown_Click);
            // 
            // msiChannelRecall
            // 
            this.msiChannelRecall.Name = "msiChannelRecall";
            this.msiChannelRecall.Size = new System.Drawing.Size(173, 22);
            this.msiChannelRecall.Text = "Recall Channel";
            this.msiChannelRecall.Click += new System.EventHandler(this.msiChannelRecall_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(170, 6);
            // 
            // msiMute
            // 
            this.msiMute.Name = "msiMute";
            this.msiMute.Size = new System.Drawing.Size(173, 22);
            this.msiMute.Text = "Mute";
            this.msiMute.Click += new System.EventHandler(this.msiMute_Click);
            // 
            // msiVolumeUp
            // 
            this.msiVolumeUp.Name = "msiVolumeUp";
            this.msiVolumeUp.Size = new System.Drawing.Size(173, 22);
            this.msiVolumeUp.Text = "Volume Up";
            this.msiVolumeUp.Click += new System.EventHandler(this.msiVolumeUp_Click);
            // 
            // msiVolumeDown
            // 
            this.msiVolumeDown.Name = "msiVolumeDown";
            this.msiVolumeDown.Size = new System.Drawing.Size(173, 22);
            this.msiVolumeDown.Text = "Volume Down";
            this.msiVolumeDown.Click += new System.EventHandler(this.msiVolumeDown_Click);
            // 
            // msiHidePanel
            // 
            this.msiHidePanel.Name = "msiHidePanel";
            this.msiHidePanel.Size = new System.Drawing.Size(173, 22);
            this.msiHidePanel.Text = "Hide Panel";
            this.msiHidePanel.Click += new System.EventHandler(this.msiHidePanel_Click);
            // 
            // msiGadgetMode
            // 
            this.msiGadgetMode.Name = "msiGadgetMode";
            this.msiGadgetMode.Size = new System.Drawing.Size(173, 22);
            this.msiGadgetMode.Text = "Gadget Mode";
            this.msiGadgetMode.Click += new System.EventHandler(this.msiGadgetMode_Click);
            // 
            // msiExit
            // 
            this.msiExit.Name = "msiExit";
            this.msiExit.Size = new System.Drawing.Size(173, 22);
            this.msiExit.Text = "Exit";
            this.msiExit.Click += new System.EventHandler(this.msiExit_Click);
            // 
            // OSDtimer
            // 
            this.OSDtimer.Interval = 3000;
            this.OSDtimer.Tick += new System.EventHandler(this.OSDtimer_Tick);
            // 
            // Signaltimer
            // 
            this.Signaltimer.Interval = 2000;
            this.Signaltimer.Tick += new System.EventHandler(this.Signaltimer_Tick);
            // 
            // tmCaptureTime
            // 
            this.tmCaptureTime.Interval = 1000;
            this.tmCaptureTime.Tick += new System.EventHandler(this.tmCaptureTime_Tick);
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
            this.cmsTimeShifting.Name = "msTimeShifting";
            this.cmsTimeShifting.Size = new System.Drawing.Size(168, 136);
            this.cmsTimeShifting.Opened += new System.EventHandler(this.cmsTimeShifting_Opened);
            // 
            // msiPlayTS
            // 
            this.msiPlayTS.Name = "msiPlayTS";
            this.msiPlayTS.Size = new System.Drawing.Size(167, 22);
            this.msiPlayTS.Text = "Play";
            this.msiPlayTS.Visible = false;
            this.msiPlayTS.Click += new System.EventHandler(this.msiPlayTS_Click);
            // 
            // msiPauseTS
            // 
            this.msiPauseTS.Name = "msiPauseTS";
            this.msiPauseTS.Size = new System.Drawing.Size(167, 22);
            this.msiPauseTS.Text = "Pause";
            this.msiPauseTS.Click += new System.EventHandler(this.msiPauseTS_Click);
            // 
            // msiForwardTS
            // 
            this.msiForwardTS.Name = "msiForwardTS";
            this.msiForwardTS.Size = new System.Drawing.Size(167, 22);
            this.msiForwardTS.Text = "Forward";
            this.msiForwardTS.Click += new System.EventHandler(this.msiForwardTS_Click);
            // 
            // msiBackwardTS
            // 
            this.msiBackwardTS.Name = "msiBackwardTS";
            this.msiBackwardTS.Size = new System.Drawing.Size(167, 22);
            this.msiBackwardTS.Text = "Backward";
            this.msiBackwardTS.Click += new System.EventHandler(this.msiBackwardTS_Click);
            // 
            // msiStopTS
            // 
            this.msiStopTS.Name = "msiStopTS";
            this.msiStopTS.Size = new System.Drawing.Size(167, 22);
            this.msiStopTS.Text = "Stop";
            this.msiStopTS.Click += new System.EventHandler(this.msiStopTS_Click);
            // 
            // msiSwitchToPreview
            // 
            this.msiSwitchToPreview.Name = "msiSwitchToPreview";
            this.msiSwitchToPreview.Size = new System.Drawing.Size(167, 22);
            this.msiSwitchToPreview.Text = "Switch to Preview";
            this.msiSwitchToPreview.Visible = false;
            this.msiSwitchToPreview.Click += new System.EventHandler(this.msiSwitchtoPreview_Click);
            // 
            // plTimeShifting
            // 
            this.plTimeShifting.BackColor = System.Drawing.Color.Black;
            this.plTimeShifting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plTimeShifting.Location = new System.Drawing.Point(0, 0);
            this.plTimeShifting.Name = "plTimeShifting";
            this.plTimeShifting.Size = new System.Drawing.Size(400, 300);
            this.plTimeShifting.TabIndex = 9;
            this.plTimeShifting.Visible = false;
            // 
            // tmHideCursor
            // 
            this.tmHideCursor.Interval = 3000;
            this.tmHideCursor.Tick += new System.EventHandler(this.tmHideCursor_Tick);
            // 
            // tmSwitchChannel
            // 
            this.tmSwitchChannel.Interval = 5000;
            this.tmSwitchChannel.Tick += new System.EventHandler(this.tmSwitchChannel_Tick);
            // 
            // cmsStopCapture
            // 
            this.cmsStopCapture.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiStopCapture});
            this.cmsStopCapture.Name = "cmsStopCapture";
            this.cmsStopCapture.Size = new System.Drawing.Size(99, 26);
            // 
            // msiStopCapture
            // 
            this.msiStopCapture.Name = "msiStopCapture";
            this.msiStopCapture.Size = new System.Drawing.Size(98, 22);
            this.msiStopCapture.Text = "Stop";
            this.msiStopCapture.Click += new System.EventHandler(this.msiStopCapture_Click);
            // 
            // pbTop
            // 
            this.pbTop.BackColor = System.Drawing.Color.Gainsboro;
            this.pbTop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pbTop.Location = new System.Drawing.Point(0, 0);
            this.pbTop.Name = "pbTop";
            this.pbTop.Size = new System.Drawing.Size(400, 300);
            this.pbTop.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbTop.TabIndex = 1;
            this.pbTop.TabStop = false;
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
            this.tmWheel.Interval = 1000;
            this.tmWheel.Tick += new System.EventHandler(this.tmWheel_Tick);
            // 
            // tmRDS
            // 
            this.tmRDS.Interval = 15;
            this.tmRDS.Tick += new System.EventHandler(this.tmRDS_Tick);
            // 
            // CHListTimer
            // 
            this.CHListTimer.Interval = 3000;
            this.CHListTimer.Tick += new System.EventHandler(this.CHListTimer_Tick);
            // 
            // cmsGadget
            // 
            this.cmsGadget.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiOpacity,
            this.msiTopmost,
            this.msiNormalMode});
            this.cmsGadget.Name = "contextMenuStrip1";
            this.cmsGadget.Size = new System.Drawing.Size(149, 70);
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
            this.msiOpacity.Size = new System.Drawing.Size(148, 22);
            this.msiOpacity.Text = "Opacity";
            // 
            // msiOpacity100
            // 
            this.msiOpacity100.Name = "msiOpacity100";
            this.msiOpacity100.Size = new System.Drawing.Size(102, 22);
            this.msiOpacity100.Text = "100%";
            this.msiOpacity100.Click += new System.EventHandler(this.msiOpacity100_Click);
            // 
            // msiOpacity80
            // 
            this.msiOpacity80.Name = "msiOpacity80";
            this.msiOpacity80.Size = new System.Drawing.Size(102, 22);
            this.msiOpacity80.Text = "80%";
            this.msiOpacity80.Click += new System.EventHandler(this.msiOpacity80_Click);
            // 
            // msiOpacity60
            // 
            this.msiOpacity60.Name = "msiOpacity60";
            this.msiOpacity60.Size = new System.Drawing.Size(102, 22);
            this.msiOpacity60.Text = "60%";
            this.msiOpacity60.Click += new System.EventHandler(this.msiOpacity60_Click);
            // 
            // msiOpacity40
            // 
            this.msiOpacity40.Name = "msiOpacity40";
            this.msiOpacity40.Size = new System.Drawing.Size(102, 22);
            this.msiOpacity40.Text = "40%";
            this.msiOpacity40.Click += new System.EventHandler(this.msiOpacity40_Click);
            // 
            // msiOpacity20
            // 
            this.msiOpacity20.Name = "msiOpacity20";
            this.msiOpacity20.Size = new System.Drawing.Size(102, 22);
            this.msiOpacity20.Text = "20%";
            this.msiOpacity20.Click += new System.EventHandler(this.msiOpacity20_Click);
            // 
            // msiTopmost
            // 
            this.msiTopmost.Name = "msiTopmost";
            this.msiTopmost.Size = new System.Drawing.Size(148, 22);
            this.msiTopmost.Text = "Topmost";
            this.msiTopmost.Click += new System.EventHandler(this.msiTopmost_Click);
            // 
            // msiNormalMode
            // 
            this.msiNormalMode.Name = "msiNormalMode";
            this.msiNormalMode.Size = new System.Drawing.Size(148, 22);
            this.msiNormalMode.Text = "Normal Mode";
            this.msiNormalMode.Click += new System.EventHandler(this.msiNormalMode_Click);
            // 
            // TopPanel
            // 
            this.TopPanel.BackColor = System.Drawing.Color.Black;
            this.TopPanel.ContextMenuStrip = this.cmsMain;
            this.TopPanel.Location = new System.Drawing.Point(0, 0);
            this.TopPanel.Name = "TopPanel";
            this.TopPanel.Size = new System.Drawing.Size(400, 300);
            this.TopPanel.TabIndex = 3;
            this.TopPanel.TabStop = true;
            this.TopPanel.MouseLeave += new System.EventHandler(this.TopPanel_MouseLeave);
            this.TopPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TopPanel_MouseMove);
            this.TopPanel.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.TopPanel_MouseDoubleClick);
            this.TopPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.TopPanel_MouseClick);
            this.TopPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TopPanel_MouseDown);
            this.TopPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TopPanel_MouseUp);
            // 
            // FMForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(400, 300);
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
            this.ForeColor = System.Drawing.Color.Gray;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(180, 146);
            this.Name = "FMForm";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "FM";
            this.Load += new System.EventHandler(this.FMForm_Load);
            this.EnabledChanged += new System.EventHandler(this.FMForm_EnabledChanged);
            this.SizeChanged += new System.EventHandler(this.TVForm_SizeChanged);
            this.VisibleChanged += new System.EventHandler(this.FMForm_VisibleChanged);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TVForm_FormClosed);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TVForm_KeyUp);
            this.LocationChanged += new System.EventHandler(this.TVForm_LocationChanged);
            this.panelSouth.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.borderS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderSW)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderSE)).EndInit();
            this.panelNorth.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.borderN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderNW)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderNE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderW)).EndInit();
            this.plTV.ResumeLayout(false);
            this.plTV.PerformLayout();
            this.cmsMain.ResumeLayout(false);
            this.cmsTimeShifting.ResumeLayout(false);
            this.cmsStopCapture.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbTop)).EndInit();
            this.cmsGadget.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox borderE;
        private System.Windows.Forms.Panel panelSouth;
        private System.Windows.Forms.PictureBox borderSE;
        private System.Windows.Forms.PictureBox borderW;
        private System.Windows.Forms.PictureBox borderS;
        private System.Windows.Forms.PictureBox borderSW;
        private System.Windows.Forms.Panel panelNorth;
        private System.Windows.Forms.PictureBox borderN;
        private System.Windows.Forms.PictureBox borderNW;
        private System.Windows.Forms.PictureBox borderNE;
        public System.Windows.Forms.Panel plTV;
        public System.Windows.Forms.Timer OSDtimer;
        private System.Windows.Forms.ToolStripMenuItem msiTop;
        private System.Windows.Forms.Timer Signaltimer;
        private System.Windows.Forms.ToolStripMenuItem msiTimeShifting;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        public System.Windows.Forms.Panel plTimeShifting;
        private System.Windows.Forms.ToolStripMenuItem msiPlayTS;
        private System.Windows.Forms.ToolStripMenuItem msiPauseTS;
        private System.Windows.Forms.ToolStripMenuItem msiForwardTS;
        private System.Windows.Forms.ToolStripMenuItem msiBackwardTS;
        private System.Windows.Forms.ToolStripMenuItem msiStopTS;
        private System.Windows.Forms.ToolStripMenuItem msiSwitchToPreview;
        private System.Windows.Forms.ToolStripMenuItem msiCapture;
        public System.Windows.Forms.Timer tmCaptureTime;
        private System.Windows.Forms.Timer tmHideCursor;
        private System.Windows.Forms.Timer tmSwitchChannel;
        private System.Windows.Forms.ToolStripMenuItem msiChannelList;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem msiHidePanel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem msiVolumeUp;
        private System.Windows.Forms.ToolStripMenuItem msiVolumeDown;
        private System.Windows.Forms.ToolStripMenuItem msiMute;
        private System.Windows.Forms.ToolStripMenuItem msiChannelRecall;
        private System.Windows.Forms.ToolStripMenuItem msiExit;
        private System.Windows.Forms.ToolStripMenuItem msiStopCapture;
        private System.Windows.Forms.PictureBox pbTop;
        private System.Windows.Forms.Timer tmRecordingTimeLimit;
        private System.Windows.Forms.Timer tmFileSizeLimit;
        private System.Windows.Forms.Timer tmCheckMouse;
        private System.Windows.Forms.ToolStripMenuItem msiChannelUp;
        private System.Windows.Forms.ToolStripMenuItem msiChannelDown;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem msiChannelListType;
        private System.Windows.Forms.ToolStripMenuItem msiNormal;
        private System.Windows.Forms.ToolStripMenuItem msiMyFavorite;
        private System.Windows.Forms.ToolStripMenuItem msiAddtomyfavorite;
        public System.Windows.Forms.Timer tmSchedule;
        private System.Windows.Forms.ToolStripMenuItem msiCaptureWave;
        private System.Windows.Forms.ToolStripMenuItem msiCaptureWMA;
        private System.Windows.Forms.ToolStripMenuItem msiCaptureAAC;
        private System.Windows.Forms.Timer tmWheel;
        private System.Windows.Forms.TextBox tbxRT;
        private System.Windows.Forms.Label lblRT;
        private System.Windows.Forms.Label lblPTYN;
        private System.Windows.Forms.Label lblPTY16;
        private System.Windows.Forms.Label lblPSN;
        private TransPanel TopPanel;
        private System.Windows.Forms.Timer tmRDS;
        private System.Windows.Forms.Label lbPSN;
        private System.Windows.Forms.Label lbMS;
        private System.Windows.Forms.Label lblMS;
        private System.Windows.Forms.Label lbPTYN;
        private System.Windows.Forms.Label lbPTY;
        public System.Windows.Forms.Timer CHListTimer;
        private System.Windows.Forms.ContextMenuStrip cmsGadget;
        private System.Windows.Forms.ToolStripMenuItem msiOpacity;
        private System.Windows.Forms.ToolStripMenuItem msiOpacity100;
        private System.Windows.Forms.ToolStripMenuItem msiOpacity80;
        private System.Windows.Forms.ToolStripMenuItem msiOpacity60;
        private System.Windows.Forms.ToolStripMenuItem msiOpacity40;
        private System.Windows.Forms.ToolStripMenuItem msiOpacity20;
        private System.Windows.Forms.ToolStripMenuItem msiTopmost;
        private System.Windows.Forms.ToolStripMenuItem msiNormalMode;
        private System.Windows.Forms.ToolStripMenuItem msiGadgetMode;
    }
}
