using System;
using System.Drawing;
using System.Windows.Forms;

namespace VelneBex
{
    public partial class ZALRIMEXForm : Form
    {
		/// <summary>
		///  Required method for Designer support - do not modify
		///  the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			panelNorth = new System.Windows.Forms.Panel();
			borderN = new System.Windows.Forms.PictureBox();
			borderNW = new System.Windows.Forms.PictureBox();
			borderNE = new System.Windows.Forms.PictureBox();
			borderE = new System.Windows.Forms.PictureBox();
			borderW = new System.Windows.Forms.PictureBox();
			plTV = new System.Windows.Forms.Panel();
			cmsMain = new System.Windows.Forms.ContextMenuStrip(components);
			msiTop = new System.Windows.Forms.ToolStripMenuItem();
			msiRatio = new System.Windows.Forms.ToolStripMenuItem();
			msiFree = new System.Windows.Forms.ToolStripMenuItem();
			msi43 = new System.Windows.Forms.ToolStripMenuItem();
			msi169 = new System.Windows.Forms.ToolStripMenuItem();
			msiBaseOnSource = new System.Windows.Forms.ToolStripMenuItem();
			msiApplytoAllChannel = new System.Windows.Forms.ToolStripMenuItem();
			msiSize = new System.Windows.Forms.ToolStripMenuItem();
			msiFullScreen = new System.Windows.Forms.ToolStripMenuItem();
			msiSizableScreen = new System.Windows.Forms.ToolStripMenuItem();
			msiWindowScreen = new System.Windows.Forms.ToolStripMenuItem();
			toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			msiChannelListType = new System.Windows.Forms.ToolStripMenuItem();
			msiNormal = new System.Windows.Forms.ToolStripMenuItem();
			msiMyFavorite = new System.Windows.Forms.ToolStripMenuItem();
			msiVideo = new System.Windows.Forms.ToolStripMenuItem();
			msiRadio = new System.Windows.Forms.ToolStripMenuItem();
			msiNotScramble = new System.Windows.Forms.ToolStripMenuItem();
			msiNotScrambleVideo = new System.Windows.Forms.ToolStripMenuItem();
			msiAntennaChannelList = new System.Windows.Forms.ToolStripMenuItem();
			msiCableChannelList = new System.Windows.Forms.ToolStripMenuItem();
			msiChannelList = new System.Windows.Forms.ToolStripMenuItem();
			msiChannelPreview = new System.Windows.Forms.ToolStripMenuItem();
			msi3x3 = new System.Windows.Forms.ToolStripMenuItem();
			msi4x4 = new System.Windows.Forms.ToolStripMenuItem();
			msi5x5 = new System.Windows.Forms.ToolStripMenuItem();
			msiLType = new System.Windows.Forms.ToolStripMenuItem();
			msiOType = new System.Windows.Forms.ToolStripMenuItem();
			toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			msiCapture = new System.Windows.Forms.ToolStripMenuItem();
			msiCaptureTS = new System.Windows.Forms.ToolStripMenuItem();
			msiCapturePS = new System.Windows.Forms.ToolStripMenuItem();
			msiTimeShifting = new System.Windows.Forms.ToolStripMenuItem();
			msiSnapshot = new System.Windows.Forms.ToolStripMenuItem();
			toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			msiMultiView = new System.Windows.Forms.ToolStripMenuItem();
			msiStartMV = new System.Windows.Forms.ToolStripMenuItem();
			msiStream = new System.Windows.Forms.ToolStripMenuItem();
			msiMV3 = new System.Windows.Forms.ToolStripMenuItem();
			msiMV4 = new System.Windows.Forms.ToolStripMenuItem();
			msiMV5 = new System.Windows.Forms.ToolStripMenuItem();
			msiMV6 = new System.Windows.Forms.ToolStripMenuItem();
			msiMV7 = new System.Windows.Forms.ToolStripMenuItem();
			msiMV8 = new System.Windows.Forms.ToolStripMenuItem();
			msiMV9 = new System.Windows.Forms.ToolStripMenuItem();
			msiEPG = new System.Windows.Forms.ToolStripMenuItem();
			msiSap = new System.Windows.Forms.ToolStripMenuItem();
			msiCloseCaption = new System.Windows.Forms.ToolStripMenuItem();
			msiDigitalZoom = new System.Windows.Forms.ToolStripMenuItem();
			msiOriginalZoom = new System.Windows.Forms.ToolStripMenuItem();
			msi2Zoom = new System.Windows.Forms.ToolStripMenuItem();
			msi3Zoom = new System.Windows.Forms.ToolStripMenuItem();
			msi4Zoom = new System.Windows.Forms.ToolStripMenuItem();
			msiPIP = new System.Windows.Forms.ToolStripMenuItem();
			msiPOP = new System.Windows.Forms.ToolStripMenuItem();
			toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			msiAddtomyfavorite = new System.Windows.Forms.ToolStripMenuItem();
			msiChannelUp = new System.Windows.Forms.ToolStripMenuItem();
			msiChannelDown = new System.Windows.Forms.ToolStripMenuItem();
			msiChannelRecall = new System.Windows.Forms.ToolStripMenuItem();
			toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			msiMute = new System.Windows.Forms.ToolStripMenuItem();
			msiVolumeUp = new System.Windows.Forms.ToolStripMenuItem();
			msiVolumeDown = new System.Windows.Forms.ToolStripMenuItem();
			msiHidePanel = new System.Windows.Forms.ToolStripMenuItem();
			msiGadgetMode = new System.Windows.Forms.ToolStripMenuItem();
			msiExit = new System.Windows.Forms.ToolStripMenuItem();
			OSDtimer = new System.Windows.Forms.Timer(components);
			Signaltimer = new System.Windows.Forms.Timer(components);
			ChPreviewtimer = new System.Windows.Forms.Timer(components);
			pbTop = new System.Windows.Forms.PictureBox();
			tmCaptureTime = new System.Windows.Forms.Timer(components);
			cmsStopChannelPreview = new System.Windows.Forms.ContextMenuStrip(components);
			msiStopChannelPreview = new System.Windows.Forms.ToolStripMenuItem();
			cmsTimeShifting = new System.Windows.Forms.ContextMenuStrip(components);
			msiPlayTS = new System.Windows.Forms.ToolStripMenuItem();
			msiPauseTS = new System.Windows.Forms.ToolStripMenuItem();
			msiForwardTS = new System.Windows.Forms.ToolStripMenuItem();
			msiBackwardTS = new System.Windows.Forms.ToolStripMenuItem();
			msiStopTS = new System.Windows.Forms.ToolStripMenuItem();
			msiSwitchToPreview = new System.Windows.Forms.ToolStripMenuItem();
			plTimeShifting = new System.Windows.Forms.Panel();
			tmSwitchChannel = new System.Windows.Forms.Timer(components);
			borderSE = new System.Windows.Forms.PictureBox();
			borderSW = new System.Windows.Forms.PictureBox();
			borderS = new System.Windows.Forms.PictureBox();
			panelSouth = new System.Windows.Forms.Panel();
			tmHideCursor = new System.Windows.Forms.Timer(components);
			cmsStopCapture = new System.Windows.Forms.ContextMenuStrip(components);
			msiStopCapture = new System.Windows.Forms.ToolStripMenuItem();
			tmRecordingTimeLimit = new System.Windows.Forms.Timer(components);
			tmFileSizeLimit = new System.Windows.Forms.Timer(components);
			tmCheckMouse = new System.Windows.Forms.Timer(components);
			tmSchedule = new System.Windows.Forms.Timer(components);
			tmShowEPG = new System.Windows.Forms.Timer(components);
			tmHideEPG = new System.Windows.Forms.Timer(components);
			tmWheel = new System.Windows.Forms.Timer(components);
			CHListTimer = new System.Windows.Forms.Timer(components);
			cmsGadget = new System.Windows.Forms.ContextMenuStrip(components);
			msiOpacity = new System.Windows.Forms.ToolStripMenuItem();
			msiOpacity100 = new System.Windows.Forms.ToolStripMenuItem();
			msiOpacity80 = new System.Windows.Forms.ToolStripMenuItem();
			msiOpacity60 = new System.Windows.Forms.ToolStripMenuItem();
			msiOpacity40 = new System.Windows.Forms.ToolStripMenuItem();
			msiOpacity20 = new System.Windows.Forms.ToolStripMenuItem();
			msiTopmost = new System.Windows.Forms.ToolStripMenuItem();
			msiNormalMode = new System.Windows.Forms.ToolStripMenuItem();
			cmsStopMultiView = new System.Windows.Forms.ContextMenuStrip(components);
			msiPOPMV = new System.Windows.Forms.ToolStripMenuItem();
			msiPIPMV = new System.Windows.Forms.ToolStripMenuItem();
			msiStopMV = new System.Windows.Forms.ToolStripMenuItem();
			msiMVCapture = new System.Windows.Forms.ToolStripMenuItem();
			msiMVCapture_TS = new System.Windows.Forms.ToolStripMenuItem();
			msiMVCapture_PS = new System.Windows.Forms.ToolStripMenuItem();
			TopPanel = new TransPanel();
			tmDiskFreeSpace = new System.Windows.Forms.Timer(components);
			panelNorth.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(borderN)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(borderNW)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(borderNE)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(borderE)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(borderW)).BeginInit();
			cmsMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(pbTop)).BeginInit();
			cmsStopChannelPreview.SuspendLayout();
			cmsTimeShifting.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(borderSE)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(borderSW)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(borderS)).BeginInit();
			panelSouth.SuspendLayout();
			cmsStopCapture.SuspendLayout();
			cmsGadget.SuspendLayout();
			cmsStopMultiView.SuspendLayout();
			SuspendLayout();
            // 
			// panelNorth
			// 
			panelNorth.Controls.Add(borderN);
			panelNorth.Controls.Add(borderNW);
			panelNorth.Controls.Add(borderNE);
			panelNorth.Dock = System.Windows.Forms.DockStyle.Top;
			panelNorth.Location = new System.Drawing.Point(3, 0);
			panelNorth.Name = "panelNorth";
			panelNorth.Size = new System.Drawing.Size(394, 3);
			panelNorth.TabIndex = 8;
			// 
			// borderN
			// 
			borderN.BackColor = System.Drawing.SystemColors.ActiveCaption;
			borderN.Cursor = System.Windows.Forms.Cursors.SizeNS;
            borderN.Dock = System.Windows.Forms.DockStyle.Fill;
			borderN.Location = new System.Drawing.Point(10, 0);
			borderN.Name = "borderN";
			borderN.Size = new System.Drawing.Size(374, 3);
			borderN.TabIndex = 9;
			borderN.TabStop = false;
			// 
			// borderNW
			// 
			borderNW.BackColor = System.Drawing.SystemColors.ActiveCaption;
			borderNW.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
			borderNW.Dock = System.Windows.Forms.DockStyle.Left;
			borderNW.Location = new System.Drawing.Point(0, 0);
			borderNW.Name = "borderNW";
			borderNW.Size = new System.Drawing.Size(10, 3);
			borderNW.TabIndex = 1;
			borderNW.TabStop = false;
			// 
			// borderNE
			// 
			borderNE.BackColor = System.Drawing.SystemColors.ActiveCaption;
			borderNE.Cursor = System.Windows.Forms.Cursors.SizeNESW;
			borderNE.Dock = System.Windows.Forms.DockStyle.Right;
			borderNE.Location = new System.Drawing.Point(384, 0);
			borderNE.Name = "borderNE";
			borderNE.Size = new System.Drawing.Size(10, 3);
			borderNE.TabIndex = 0;
			borderNE.TabStop = false;
			// 
			// borderE
			// 
			borderE.BackColor = System.Drawing.SystemColors.ActiveCaption;
			borderE.Cursor = System.Windows.Forms.Cursors.SizeWE;
			borderE.Dock = System.Windows.Forms.DockStyle.Right;
			borderE.Location = new System.Drawing.Point(397, 0);
			borderE.Name = "borderE";
			borderE.Size = new System.Drawing.Size(3, 274);
			borderE.TabIndex = 3;
			borderE.TabStop = false;
			// 
			// borderW
			// 
			borderW.BackColor = System.Drawing.SystemColors.ActiveCaption;
			borderW.Cursor = System.Windows.Forms.Cursors.SizeWE;
			borderW.Dock = System.Windows.Forms.DockStyle.Left;
			borderW.Location = new System.Drawing.Point(0, 0);
			borderW.Name = "borderW";
			borderW.Size = new System.Drawing.Size(3, 274);
			borderW.TabIndex = 7;
			borderW.TabStop = false;
			// 
			// plTV
			// 
			plTV.BackColor = System.Drawing.Color.Black;
			plTV.Location = new System.Drawing.Point(0, 0);
			plTV.Name = "plTV";
			plTV.Size = new System.Drawing.Size(400, 277);
			plTV.TabIndex = 0;
			plTV.LocationChanged += plTV_LocationChanged;
			plTV.SizeChanged += plTV_SizeChanged;
			// 
			// cmsMain
			// 
			cmsMain.ImageScalingSize = new System.Drawing.Size(24, 24);
			cmsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { msiTop, msiRatio, msiSize, toolStripSeparator4, msiChannelListType, msiChannelList, msiChannelPreview, toolStripSeparator1, msiCapture, msiTimeShifting, msiSnapshot, toolStripSeparator2, msiMultiView, msiEPG, msiSap, msiCloseCaption, msiDigitalZoom, msiPIP, msiPOP, toolStripSeparator3, msiAddtomyfavorite, msiChannelUp, msiChannelDown, msiChannelRecall, toolStripSeparator5, msiMute, msiVolumeUp, msiVolumeDown, msiHidePanel, msiGadgetMode, msiExit });
			cmsMain.Name = "contextMenuStrip1";
			cmsMain.Size = new System.Drawing.Size(165, 606);
			cmsMain.Opened += cmsMain_Opened;
			cmsMain.Closed += cmsMain_Closed;
			// 
			// msiTop
			// 
			msiTop.Name = "msiTop";
			msiTop.Size = new System.Drawing.Size(164, 22);
			msiTop.Text = "Always On Top";
			msiTop.Click += msiTop_Click;
			// 
			// msiRatio
			// 
			msiRatio.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { msiFree, msi43, msi169, msiBaseOnSource, msiApplytoAllChannel });
			msiRatio.Name = "msiRatio";
			msiRatio.Size = new System.Drawing.Size(164, 22);
			msiRatio.Text = "Display Ratio";
			// 
			// msiFree
			// 
			msiFree.Name = "msiFree";
			msiFree.Size = new System.Drawing.Size(170, 22);
			msiFree.Text = "Free";
			msiFree.Click += msiFree_Click;
			// 
			// msi43
			// 
			msi43.Name = "msi43";
			msi43.Size = new System.Drawing.Size(170, 22);
			msi43.Text = "4:3";
			msi43.Click += msi43_Click;
			// 
			// msi169
			// 
			msi169.Name = "msi169";
			msi169.Size = new System.Drawing.Size(170, 22);
			msi169.Text = "16:9";
			msi169.Click += msi169_Click;
			// 
			// msiBaseOnSource
			// 
			msiBaseOnSource.Name = "msiBaseOnSource";
			msiBaseOnSource.Size = new System.Drawing.Size(170, 22);
			msiBaseOnSource.Text = "Base On Source";
			msiBaseOnSource.Click += msiBaseOnSource_Click;
			// 
			// msiApplytoAllChannel
			// 
			msiApplytoAllChannel.Name = "msiApplytoAllChannel";
			msiApplytoAllChannel.Size = new System.Drawing.Size(170, 22);
			msiApplytoAllChannel.Text = "Apply to All Channel";
			msiApplytoAllChannel.Click += msiApplytoAllChannel_Click;
			// 
			// msiSize
			// 
			msiSize.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { msiFullScreen, msiSizableScreen, msiWindowScreen });
			msiSize.Name = "msiSize";
			msiSize.Size = new System.Drawing.Size(164, 22);
			msiSize.Text = "Preview Window";
			// 
			// msiFullScreen
			// 
			msiFullScreen.Name = "msiFullScreen";
			msiFullScreen.Size = new System.Drawing.Size(126, 22);
			msiFullScreen.Text = "Full Screen";
			msiFullScreen.Click += msiFullScreen_Click;
			// 
			// msiSizableScreen
			// 
			msiSizableScreen.ForeColor = System.Drawing.Color.Red;
			msiSizableScreen.Name = "msiSizableScreen";
			msiSizableScreen.Size = new System.Drawing.Size(126, 22);
			msiSizableScreen.Text = "Sizable";
			msiSizableScreen.Click += msiSizableScreen_Click;
			// 
			// msiWindowScreen
			// 
			msiWindowScreen.Name = "msiWindowScreen";
			msiWindowScreen.Size = new System.Drawing.Size(126, 22);
			msiWindowScreen.Text = "Window";
			msiWindowScreen.Click += msiWindowScreen_Click;
			// 
			// toolStripSeparator4
			// 
			toolStripSeparator4.ForeColor = System.Drawing.SystemColors.ControlText;
			toolStripSeparator4.Name = "toolStripSeparator4";
			toolStripSeparator4.Size = new System.Drawing.Size(161, 6);
			// 
			// msiChannelListType
			// 
			msiChannelListType.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { msiNormal, msiMyFavorite, msiVideo, msiRadio, msiNotScramble, msiNotScrambleVideo, msiAntennaChannelList, msiCableChannelList });
			msiChannelListType.Name = "msiChannelListType";
			msiChannelListType.Size = new System.Drawing.Size(164, 22);
			msiChannelListType.Text = "Channel List Type";
			// 
			// msiNormal
			// 
			msiNormal.ForeColor = System.Drawing.Color.Red;
			msiNormal.Name = "msiNormal";
			msiNormal.Size = new System.Drawing.Size(213, 22);
			msiNormal.Text = "Normal";
			msiNormal.Click += msiNormal_Click;
			// 
			// msiMyFavorite
			// 
			msiMyFavorite.Name = "msiMyFavorite";
			msiMyFavorite.Size = new System.Drawing.Size(213, 22);
			msiMyFavorite.Text = "My Favorite";
			msiMyFavorite.Click += msiMyFavorite_Click;
			// 
			// msiVideo
			// 
			msiVideo.Name = "msiVideo";
			msiVideo.Size = new System.Drawing.Size(213, 22);
			msiVideo.Text = "Video";
			msiVideo.Click += msiVideo_Click;
			// 
			// msiRadio
			// 
			msiRadio.Name = "msiRadio";
			msiRadio.Size = new System.Drawing.Size(213, 22);
			msiRadio.Text = "Radio";
			msiRadio.Click += msiRadio_Click;
			// 
			// msiNotScramble
			// 
			msiNotScramble.Name = "msiNotScramble";
			msiNotScramble.Size = new System.Drawing.Size(213, 22);
			msiNotScramble.Text = "Non-Scramble for All Channel";
			msiNotScramble.Click += msiNotScramble_Click;
			// 
			// msiNotScrambleVideo
			// 
			msiNotScrambleVideo.Name = "msiNotScrambleVideo";
			msiNotScrambleVideo.Size = new System.Drawing.Size(213, 22);
			msiNotScrambleVideo.Text = "Non-Scramble for Video Only";
			msiNotScrambleVideo.Click += msiNotScrambleVideo_Click;
			// 
			// msiAntennaChannelList
			// 
			msiAntennaChannelList.Name = "msiAntennaChannelList";
			msiAntennaChannelList.Size = new System.Drawing.Size(213, 22);
			msiAntennaChannelList.Text = "Antenna";
			msiAntennaChannelList.Click += msiAntennaChannelList_Click;
			// 
			// msiCableChannelList
			// 
			msiCableChannelList.Name = "msiCableChannelList";
			msiCableChannelList.Size = new System.Drawing.Size(213, 22);
			msiCableChannelList.Text = "Cable";
			msiCableChannelList.Click += msiCableChannelList_Click;
			// 
			// msiChannelList
			// 
			msiChannelList.Name = "msiChannelList";
			msiChannelList.Size = new System.Drawing.Size(164, 22);
			msiChannelList.Text = "Channel List";
			msiChannelList.Visible = false;
			// 
			// msiChannelPreview
			// 
			msiChannelPreview.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { msi3x3, msi4x4, msi5x5, msiLType, msiOType });
			msiChannelPreview.Name = "msiChannelPreview";
			msiChannelPreview.Size = new System.Drawing.Size(164, 22);
			msiChannelPreview.Text = "Channel Preview";
			// 
			// msi3x3
			// 
			msi3x3.Name = "msi3x3";
			msi3x3.Size = new System.Drawing.Size(100, 22);
			msi3x3.Text = "3x3";
			msi3x3.Click += msi3x3_Click;
			// 
			// msi4x4
			// 
			msi4x4.Name = "msi4x4";
			msi4x4.Size = new System.Drawing.Size(100, 22);
			msi4x4.Text = "4x4";
			msi4x4.Click += msi4x4_Click;
			// 
			// msi5x5
			// 
			msi5x5.Name = "msi5x5";
			msi5x5.Size = new System.Drawing.Size(100, 22);
			msi5x5.Text = "5x5";
			msi5x5.Click += msi5x5_Click;
			// 
			// msiLType
			// 
			msiLType.Name = "msiLType";
			msiLType.Size = new System.Drawing.Size(100, 22);
			msiLType.Text = "L";
			msiLType.Click += msiLType_Click;
			// 
			// msiOType
			// 
			msiOType.Name = "msiOType";
			msiOType.Size = new System.Drawing.Size(100, 22);
			msiOType.Text = "Circle";
			msiOType.Click += msiOType_Click;
			// 
			// toolStripSeparator1
			// 
			toolStripSeparator1.Name = "toolStripSeparator1";
			toolStripSeparator1.Size = new System.Drawing.Size(161, 6);
			// 
			// msiCapture
			// 
			msiCapture.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { msiCaptureTS, msiCapturePS });
			msiCapture.Name = "msiCapture";
			msiCapture.Size = new System.Drawing.Size(164, 22);
			msiCapture.Text = "Capture";
			// 
			// msiCaptureTS
			// 
			msiCaptureTS.Name = "msiCaptureTS";
			msiCaptureTS.Size = new System.Drawing.Size(86, 22);
			msiCaptureTS.Text = "TS";
			msiCaptureTS.Click += msiCaptureTS_Click;
			// 
			// msiCapturePS
			// 
			msiCapturePS.Name = "msiCapturePS";
			msiCapturePS.Size = new System.Drawing.Size(86, 22);
			msiCapturePS.Text = "PS";
			msiCapturePS.Click += msiCapturePS_Click;
			// 
			// msiTimeShifting
			// 
			msiTimeShifting.Name = "msiTimeShifting";
			msiTimeShifting.Size = new System.Drawing.Size(164, 22);
			msiTimeShifting.Text = "Time Shifting";
			msiTimeShifting.Click += msiTimeShifting_Click;
			// 
			// msiSnapshot
			// 
			msiSnapshot.Name = "msiSnapshot";
			msiSnapshot.Size = new System.Drawing.Size(164, 22);
			msiSnapshot.Text = "Snapshot";
			msiSnapshot.Click += msiSnapshot_Click;
			// 
			// toolStripSeparator2
			// 
			toolStripSeparator2.Name = "toolStripSeparator2";
			toolStripSeparator2.Size = new System.Drawing.Size(161, 6);
			// 
			// msiMultiView
			// 
			msiMultiView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { msiStartMV, msiStream });
			msiMultiView.Name = "msiMultiView";
			msiMultiView.Size = new System.Drawing.Size(164, 22);
			msiMultiView.Text = "Multi-View";
			// 
			// msiStartMV
			// 
			msiStartMV.Name = "msiStartMV";
			msiStartMV.Size = new System.Drawing.Size(109, 22);
			msiStartMV.Text = "Start";
			msiStartMV.Visible = false;
			msiStartMV.Click += msiStartMV_Click;
			// 
			// msiStream
			// 
			msiStream.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { msiMV3, msiMV4, msiMV5, msiMV6, msiMV7, msiMV8, msiMV9 });
			msiStream.Name = "msiStream";
			msiStream.Size = new System.Drawing.Size(109, 22);
			msiStream.Text = "TV Wall";
			// 
			// msiMV3
			// 
			msiMV3.Name = "msiMV3";
			msiMV3.Size = new System.Drawing.Size(80, 22);
			msiMV3.Text = "3";
			msiMV3.Click += msiMV3_Click;
			// 
			// msiMV4
			// 
			msiMV4.Name = "msiMV4";
			msiMV4.Size = new System.Drawing.Size(80, 22);
			msiMV4.Text = "4";
			msiMV4.Click += msiMV4_Click;
			// 
			// msiMV5
			// 
			msiMV5.Name = "msiMV5";
			msiMV5.Size = new System.Drawing.Size(80, 22);
			msiMV5.Text = "5";
			msiMV5.Click += msiMV5_Click;
			// 
			// msiMV6
			// 
			msiMV6.Name = "msiMV6";
			msiMV6.Size = new System.Drawing.Size(80, 22);
			msiMV6.Text = "6";
			msiMV6.Click += msiMV6_Click;
			// 
			// msiMV7
			// 
			msiMV7.Name = "msiMV7";
			msiMV7.Size = new System.Drawing.Size(80, 22);
			msiMV7.Text = "7";
			msiMV7.Click += msiMV7_Click;
			// 
			// msiMV8
			// 
			msiMV8.Name = "msiMV8";
			msiMV8.Size = new System.Drawing.Size(80, 22);
			msiMV8.Text = "8";
			msiMV8.Click += msiMV8_Click;
			// 
			// msiMV9
			// 
			msiMV9.Name = "msiMV9";
			msiMV9.Size = new System.Drawing.Size(80, 22);
			msiMV9.Text = "9";
			msiMV9.Click += msiMV9_Click;
			// 
			// msiEPG
			// 
			msiEPG.Name = "msiEPG";
			msiEPG.Size = new System.Drawing.Size(164, 22);
			msiEPG.Text = "EPG";
			msiEPG.Click += msiEPG_Click;
			// 
			// msiSap
			// 
			msiSap.Name = "msiSap";
			msiSap.Size = new System.Drawing.Size(164, 22);
			msiSap.Text = "Audio Option";
			msiSap.Click += msiSap_Click;
			// 
			// msiCloseCaption
			// 
			msiCloseCaption.Name = "msiCloseCaption";
			msiCloseCaption.Size = new System.Drawing.Size(164, 22);
			msiCloseCaption.Text = "CloseCaption";
			msiCloseCaption.Click += msiCloseCaption_Click;
			// 
			// msiDigitalZoom
			// 
			msiDigitalZoom.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { msiOriginalZoom, msi2Zoom, msi3Zoom, msi4Zoom });
			msiDigitalZoom.Name = "msiDigitalZoom";
			msiDigitalZoom.Size = new System.Drawing.Size(164, 22);
			msiDigitalZoom.Text = "Digital Zoom";
			// 
			// msiOriginalZoom
			// 
			msiOriginalZoom.Name = "msiOriginalZoom";
			msiOriginalZoom.Size = new System.Drawing.Size(108, 22);
			msiOriginalZoom.Text = "Orginal";
			msiOriginalZoom.Click += msiOriginalZoom_Click;
			// 
			// msi2Zoom
			// 
			msi2Zoom.Name = "msi2Zoom";
			msi2Zoom.Size = new System.Drawing.Size(108, 22);
			msi2Zoom.Text = "X2";
			msi2Zoom.Click += msi2Zoom_Click;
			// 
			// msi3Zoom
			// 
			msi3Zoom.Name = "msi3Zoom";
			msi3Zoom.Size = new System.Drawing.Size(108, 22);
			msi3Zoom.Text = "X3";
			msi3Zoom.Click += msi3Zoom_Click;
			// 
			// msi4Zoom
			// 
			msi4Zoom.Name = "msi4Zoom";
			msi4Zoom.Size = new System.Drawing.Size(108, 22);
			msi4Zoom.Text = "X4";
			msi4Zoom.Click += msi4Zoom_Click;
			// 
			// msiPIP
			// 
			msiPIP.Name = "msiPIP";
			msiPIP.Size = new System.Drawing.Size(164, 22);
			msiPIP.Text = "PIP";
			msiPIP.Visible = false;
			msiPIP.Click += msiPIP_Click;
			// 
			// msiPOP
			// 
			msiPOP.Name = "msiPOP";
			msiPOP.Size = new System.Drawing.Size(164, 22);
			msiPOP.Text = "POP";
			msiPOP.Visible = false;
			msiPOP.Click += msiPOP_Click;
			// 
			// toolStripSeparator3
			// 
			toolStripSeparator3.Name = "toolStripSeparator3";
			toolStripSeparator3.Size = new System.Drawing.Size(161, 6);
			// 
			// msiAddtomyfavorite
			// 
			msiAddtomyfavorite.Name = "msiAddtomyfavorite";
			msiAddtomyfavorite.Size = new System.Drawing.Size(164, 22);
			msiAddtomyfavorite.Text = "Add to my favorite";
			msiAddtomyfavorite.Click += msiAddtomyfavorite_Click;
			// 
			// msiChannelUp
			// 
			msiChannelUp.Name = "msiChannelUp";
			msiChannelUp.Size = new System.Drawing.Size(164, 22);
			msiChannelUp.Text = "Channel Up";
			msiChannelUp.Click += msiChannelUp_Click;
			// 
			// msiChannelDown
			// 
			msiChannelDown.Name = "msiChannelDown";
			msiChannelDown.Size = new System.Drawing.Size(164, 22);
			msiChannelDown.Text = "Channel Down";
			msiChannelDown.Click += msiChannelDown_Click;
			// 
			// msiChannelRecall
			// 
			msiChannelRecall.Name = "msiChannelRecall";
			msiChannelRecall.Size = new System.Drawing.Size(164, 22);
			msiChannelRecall.Text = "Recall Channel";
			msiChannelRecall.Click += msiChannelRecall_Click;
			// 
			// toolStripSeparator5
			// 
			toolStripSeparator5.Name = "toolStripSeparator5";
			toolStripSeparator5.Size = new System.Drawing.Size(161, 6);
			// 
			// msiMute
			// 
			msiMute.Name = "msiMute";
			msiMute.Size = new System.Drawing.Size(164, 22);
			msiMute.Text = "Mute";
			msiMute.Click += msiMute_Click;
			// 
			// msiVolumeUp
			// 
			msiVolumeUp.Name = "msiVolumeUp";
			msiVolumeUp.Size = new System.Drawing.Size(164, 22);
			msiVolumeUp.Text = "Volume Up";
			msiVolumeUp.Click += msiVolumeUp_Click;
			// 
			// msiVolumeDown
			// 
			msiVolumeDown.Name = "msiVolumeDown";
			msiVolumeDown.Size = new System.Drawing.Size(164, 22);
			msiVolumeDown.Text = "Volume Down";
			msiVolumeDown.Click += msiVolumeDown_Click;
			// 
			// msiHidePanel
			// 
			msiHidePanel.Name = "msiHidePanel";
			msiHidePanel.Size = new System.Drawing.Size(164, 22);
			msiHidePanel.Text = "Hide Panel";
			msiHidePanel.Click += msiHidePanel_Click;
			// 
			// msiGadgetMode
			// 
			msiGadgetMode.Name = "msiGadgetMode";
			msiGadgetMode.Size = new System.Drawing.Size(164, 22);
			msiGadgetMode.Text = "Gadget Mode";
			msiGadgetMode.Click += msiGadgetMode_Click;
			// 
			// msiExit
			// 
			msiExit.Name = "msiExit";
			msiExit.Size = new System.Drawing.Size(164, 22);
			msiExit.Text = "Exit";
			msiExit.Click += msiExit_Click;
			// 
			// OSDtimer
			// 
			OSDtimer.Interval = 3000;
			OSDtimer.Tick += OSDtimer_Tick;
			// 
			// Signaltimer
			// 
			Signaltimer.Interval = 2000;
			Signaltimer.Tick += Signaltimer_Tick;
			// 
			// ChPreviewtimer
			// 
			ChPreviewtimer.Interval = 5000;
			ChPreviewtimer.Tick += ChPreviewtimer_Tick;
			// 
			// pbTop
			// 
			pbTop.BackColor = System.Drawing.Color.Gainsboro;
			pbTop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			pbTop.Location = new System.Drawing.Point(0, 0);
			pbTop.Name = "pbTop";
			pbTop.Size = new System.Drawing.Size(400, 277);
			pbTop.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			pbTop.TabIndex = 1;
			pbTop.TabStop = false;
			pbTop.Visible = false;
			// 
			// tmCaptureTime
			// 
			tmCaptureTime.Interval = 1000;
			tmCaptureTime.Tick += tmCaptureTime_Tick;
			// 
			// cmsStopChannelPreview
			// 
			cmsStopChannelPreview.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { msiStopChannelPreview });
			cmsStopChannelPreview.Name = "msStopChannelPreview";
			cmsStopChannelPreview.Size = new System.Drawing.Size(180, 26);
			// 
			// msiStopChannelPreview
			// 
			msiStopChannelPreview.Name = "msiStopChannelPreview";
			msiStopChannelPreview.Size = new System.Drawing.Size(179, 22);
			msiStopChannelPreview.Text = "Stop Channel Preview";
			msiStopChannelPreview.Click += msiStopChannelPreview_Click;
			// 
			// cmsTimeShifting
			// 
			cmsTimeShifting.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { msiPlayTS, msiPauseTS, msiForwardTS, msiBackwardTS, msiStopTS, msiSwitchToPreview });
			cmsTimeShifting.Name = "msTimeShifting";
			cmsTimeShifting.Size = new System.Drawing.Size(160, 136);
			// 
			// msiPlayTS
			// 
			msiPlayTS.Name = "msiPlayTS";
			msiPlayTS.Size = new System.Drawing.Size(159, 22);
			msiPlayTS.Text = "Play";
			msiPlayTS.Click += msiPlayTS_Click;
			// 
			// msiPauseTS
			// 
			msiPauseTS.Name = "msiPauseTS";
			msiPauseTS.Size = new System.Drawing.Size(159, 22);
			msiPauseTS.Text = "Pause";
			msiPauseTS.Click += msiPauseTS_Click;
			// 
			// msiForwardTS
			// 
			msiForwardTS.Name = "msiForwardTS";
			msiForwardTS.Size = new System.Drawing.Size(159, 22);
			msiForwardTS.Text = "Forward";
			msiForwardTS.Click += msiForwardTS_Click;
			// 
			// msiBackwardTS
			// 
			msiBackwardTS.Name = "msiBackwardTS";
			msiBackwardTS.Size = new System.Drawing.Size(159, 22);
			msiBackwardTS.Text = "Backward";
			msiBackwardTS.Click += msiBackwardTS_Click;
			// 
			// msiStopTS
			// 
			msiStopTS.Name = "msiStopTS";
			msiStopTS.Size = new System.Drawing.Size(159, 22);
			msiStopTS.Text = "Stop";
			msiStopTS.Click += msiStopTS_Click;
			// 
			// msiSwitchToPreview
			// 
			msiSwitchToPreview.Name = "msiSwitchToPreview";
			msiSwitchToPreview.Size = new System.Drawing.Size(159, 22);
			msiSwitchToPreview.Text = "Switch to Preview";
			msiSwitchToPreview.Visible = false;
			msiSwitchToPreview.Click += msiSwitchToPreview_Click;
			// 
			// plTimeShifting
			// 
			plTimeShifting.BackColor = System.Drawing.Color.Black;
			plTimeShifting.Dock = System.Windows.Forms.DockStyle.Fill;
			plTimeShifting.Location = new System.Drawing.Point(0, 0);
			plTimeShifting.Name = "plTimeShifting";
			plTimeShifting.Size = new System.Drawing.Size(400, 277);
			plTimeShifting.TabIndex = 10;
			plTimeShifting.Visible = false;
			plTimeShifting.SizeChanged += plTimeShifting_SizeChanged;
			// 
			// tmSwitchChannel
			// 
			tmSwitchChannel.Interval = 1500;
			tmSwitchChannel.Tick += tmSwitchChannel_Tick;
			// 
			// borderSE
			// 
			borderSE.BackColor = System.Drawing.SystemColors.ActiveCaption;
			borderSE.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
			borderSE.Dock = System.Windows.Forms.DockStyle.Right;
			borderSE.Location = new System.Drawing.Point(390, 0);
			borderSE.Name = "borderSE";
			borderSE.Size = new System.Drawing.Size(10, 3);
			borderSE.TabIndex = 0;
			borderSE.TabStop = false;
			// 
			// borderSW
			// 
			borderSW.BackColor = System.Drawing.SystemColors.ActiveCaption;
			borderSW.Cursor = System.Windows.Forms.Cursors.SizeNESW;
			borderSW.Dock = System.Windows.Forms.DockStyle.Left;
			borderSW.Location = new System.Drawing.Point(0, 0);
			borderSW.Name = "borderSW";
			borderSW.Size = new System.Drawing.Size(10, 3);
			borderSW.TabIndex = 1;
			borderSW.TabStop = false;
			// 
			// borderS
			// 
			borderS.BackColor = System.Drawing.SystemColors.ActiveCaption;
			borderS.Cursor = System.Windows.Forms.Cursors.SizeNS;
			borderS.Dock = System.Windows.Forms.DockStyle.Fill;
			borderS.Location = new System.Drawing.Point(10, 0);
			borderS.Name = "borderS";
			borderS.Size = new System.Drawing.Size(380, 3);
			borderS.TabIndex = 9;
			borderS.TabStop = false;
			// 
			// panelSouth
			// 
			panelSouth.Controls.Add(borderS);
			panelSouth.Controls.Add(borderSW);
			panelSouth.Controls.Add(borderSE);
			panelSouth.Dock = System.Windows.Forms.DockStyle.Bottom;
			panelSouth.Location = new System.Drawing.Point(0, 274);
			panelSouth.Name = "panelSouth";
			panelSouth.Size = new System.Drawing.Size(400, 3);
			panelSouth.TabIndex = 6;
			// 
			// tmHideCursor
			// 
			tmHideCursor.Interval = 3000;
			tmHideCursor.Tick += tmHideCursor_Tick;
			// 
			// cmsStopCapture
			// 
			cmsStopCapture.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { msiStopCapture });
			cmsStopCapture.Name = "cmsStopCapture";
			cmsStopCapture.Size = new System.Drawing.Size(97, 26);
			// 
			// msiStopCapture
			// 
			msiStopCapture.Name = "msiStopCapture";
			msiStopCapture.Size = new System.Drawing.Size(96, 22);
			msiStopCapture.Text = "Stop";
			msiStopCapture.Click += msiStopCapture_Click;
			// 
			// tmRecordingTimeLimit
			// 
			tmRecordingTimeLimit.Interval = 60000;
			tmRecordingTimeLimit.Tick += tmRecordingTimeLimit_Tick;
			// 
			// tmFileSizeLimit
			// 
			tmFileSizeLimit.Interval = 1000;
			tmFileSizeLimit.Tick += tmFileSizeLimit_Tick;
			// 
			// tmCheckMouse
			// 
			tmCheckMouse.Interval = 3000;
			tmCheckMouse.Tick += tmCheckMouse_Tick;
			// 
			// tmSchedule
			// 
			tmSchedule.Tick += tmSchedule_Tick;
			// 
			// tmShowEPG
			// 
			tmShowEPG.Interval = 1000;
			tmShowEPG.Tick += tmShowEPG_Tick;
			// 
			// tmHideEPG
			// 
			tmHideEPG.Interval = 5000;
			tmHideEPG.Tick += tmHideEPG_Tick;
			// 
			// tmWheel
			// 
			tmWheel.Interval = 2000;
			tmWheel.Tick += tmWheel_Tick;
			// 
			// CHListTimer
			// 
			CHListTimer.Interval = 3000;
			CHListTimer.Tick += CHListTimer_Tick;
			// 
			// cmsGadget
			// 
			cmsGadget.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { msiOpacity, msiTopmost, msiNormalMode });
			cmsGadget.Name = "contextMenuStrip1";
			cmsGadget.Size = new System.Drawing.Size(137, 70);
			// 
			// msiOpacity
			// 
			msiOpacity.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { msiOpacity100, msiOpacity80, msiOpacity60, msiOpacity40, msiOpacity20 });
			msiOpacity.Name = "msiOpacity";
			msiOpacity.Size = new System.Drawing.Size(136, 22);
			msiOpacity.Text = "Opacity";
			// 
			// msiOpacity100
			// 
			msiOpacity100.Name = "msiOpacity100";
			msiOpacity100.Size = new System.Drawing.Size(103, 22);
			msiOpacity100.Text = "100%";
			msiOpacity100.Click += msiOpacity100_Click;
			// 
			// msiOpacity80
			// 
			msiOpacity80.Name = "msiOpacity80";
			msiOpacity80.Size = new System.Drawing.Size(103, 22);
			msiOpacity80.Text = "80%";
			msiOpacity80.Click += msiOpacity80_Click;
			// 
			// msiOpacity60
			// 
			msiOpacity60.Name = "msiOpacity60";
			msiOpacity60.Size = new System.Drawing.Size(103, 22);
			msiOpacity60.Text = "60%";
			msiOpacity60.Click += msiOpacity60_Click;
			// 
			// msiOpacity40
			// 
			msiOpacity40.Name = "msiOpacity40";
			msiOpacity40.Size = new System.Drawing.Size(103, 22);
			msiOpacity40.Text = "40%";
			msiOpacity40.Click += msiOpacity40_Click;
			// 
			// msiOpacity20
			// 
			msiOpacity20.Name = "msiOpacity20";
			msiOpacity20.Size = new System.Drawing.Size(103, 22);
			msiOpacity20.Text = "20%";
			msiOpacity20.Click += msiOpacity20_Click;
			// 
			// msiTopmost
			// 
			msiTopmost.Name = "msiTopmost";
			msiTopmost.Size = new System.Drawing.Size(136, 22);
			msiTopmost.Text = "Topmost";
			msiTopmost.Click += msiTopmost_Click;
			// 
			// msiNormalMode
			// 
			msiNormalMode.Name = "msiNormalMode";
			msiNormalMode.Size = new System.Drawing.Size(136, 22);
			msiNormalMode.Text = "Normal Mode";
			msiNormalMode.Click += msiNormalMode_Click;
			// 
			// cmsStopMultiView
			// 
			cmsStopMultiView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { msiPOPMV, msiPIPMV, msiStopMV, msiMVCapture });
			cmsStopMultiView.Name = "cmsStopCapture";
			cmsStopMultiView.Size = new System.Drawing.Size(114, 92);
			// 
			// msiPOPMV
			// 
			msiPOPMV.Name = "msiPOPMV";
			msiPOPMV.Size = new System.Drawing.Size(113, 22);
			msiPOPMV.Text = "POP";
			msiPOPMV.Click += msiPOPMV_Click;
			// 
			// msiPIPMV
			// 
			msiPIPMV.Name = "msiPIPMV";
			msiPIPMV.Size = new System.Drawing.Size(113, 22);
			msiPIPMV.Text = "PIP";
			msiPIPMV.Click += msiPIPMV_Click;
			// 
			// msiStopMV
			// 
			msiStopMV.Name = "msiStopMV";
			msiStopMV.Size = new System.Drawing.Size(113, 22);
			msiStopMV.Text = "Stop";
			msiStopMV.Click += msiStopMV_Click;
			// 
			// msiMVCapture
			// 
			msiMVCapture.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { msiMVCapture_TS, msiMVCapture_PS });
			msiMVCapture.Name = "msiMVCapture";
			msiMVCapture.Size = new System.Drawing.Size(113, 22);
			msiMVCapture.Text = "Capture";
			// 
			// msiMVCapture_TS
			// 
			msiMVCapture_TS.Name = "msiMVCapture_TS";
			msiMVCapture_TS.Size = new System.Drawing.Size(86, 22);
			msiMVCapture_TS.Text = "TS";
			msiMVCapture_TS.Click += msiCaptureTS_Click;
			// 
			// msiMVCapture_PS
			// 
			msiMVCapture_PS.Name = "msiMVCapture_PS";
			msiMVCapture_PS.Size = new System.Drawing.Size(86, 22);
			msiMVCapture_PS.Text = "PS";
			msiMVCapture_PS.Click += msiCapturePS_Click;
			// 
			// TopPanel
			// 
			TopPanel.ContextMenuStrip = cmsMain;
			TopPanel.Location = new System.Drawing.Point(0, 0);
			TopPanel.Name = "TopPanel";
			TopPanel.Size = new System.Drawing.Size(400, 277);
			TopPanel.TabIndex = 3;
			TopPanel.TabStop = true;
			TopPanel.MouseLeave += TopPanel_MouseLeave;
			TopPanel.MouseMove += TopPanel_MouseMove;
			TopPanel.MouseDoubleClick += TopPanel_MouseDoubleClick;
			TopPanel.MouseClick += TopPanel_MouseClick;
			TopPanel.MouseDown += TopPanel_MouseDown;
			TopPanel.MouseUp += TopPanel_MouseUp;
			// 
			// tmDiskFreeSpace
			// 
			tmDiskFreeSpace.Interval = 30000;
			tmDiskFreeSpace.Tick += tmDiskFreeSpace_Tick;
			// 
			// ZALRIMEXForm
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			BackColor = System.Drawing.Color.Black;
			ClientSize = new System.Drawing.Size(400, 277);
			ControlBox = false;
			Controls.Add(panelNorth);
			Controls.Add(borderE);
			Controls.Add(borderW);
			Controls.Add(panelSouth);
			Controls.Add(TopPanel);
			Controls.Add(pbTop);
			Controls.Add(plTV);
			Controls.Add(plTimeShifting);
			DoubleBuffered = true;
			ForeColor = System.Drawing.Color.Gray;
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			KeyPreview = true;
			MinimumSize = new System.Drawing.Size(240, 166);
			Name = "ZALRIMEXForm";
			RightToLeft = System.Windows.Forms.RightToLeft.No;
			ShowIcon = false;
			StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			Text = "DTV";
			Load += TVForm_Load;
			EnabledChanged += TVForm_EnabledChanged;
			SizeChanged += TVForm_SizeChanged;
			VisibleChanged += TVForm_VisibleChanged;
			FormClosed += TVForm_FormClosed;
			KeyUp += TVForm_KeyUp;
			LocationChanged += TVForm_LocationChanged;
			panelNorth.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(borderN)).EndInit();
			((System.ComponentModel.ISupportInitialize)(borderNW)).EndInit();
			((System.ComponentModel.ISupportInitialize)(borderNE)).EndInit();
			((System.ComponentModel.ISupportInitialize)(borderE)).EndInit();
			((System.ComponentModel.ISupportInitialize)(borderW)).EndInit();
			cmsMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(pbTop)).EndInit();
			cmsStopChannelPreview.ResumeLayout(false);
			cmsTimeShifting.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(borderSE)).EndInit();
			((System.ComponentModel.ISupportInitialize)(borderSW)).EndInit();
			((System.ComponentModel.ISupportInitialize)(borderS)).EndInit();
			panelSouth.ResumeLayout(false);
			cmsStopCapture.ResumeLayout(false);
			cmsGadget.ResumeLayout(false);
			cmsStopMultiView.ResumeLayout(false);
			ResumeLayout(false);
        }
    }
}
