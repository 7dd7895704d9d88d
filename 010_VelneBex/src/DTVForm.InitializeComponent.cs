/*
 * Builds the borderless TV form, with edge strips showing resize cursors, stacked video panels,
 * and context menus and timers wired to handlers.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using KW.TVSDK;
using System.Drawing;
using System.Net.Sockets;
using System.Threading;
using System.Security.Cryptography;
using ScheduledRecording;
using KW.TVSDK.DigitalTV;
using System.Management;
using System.Security.Cryptography.X509Certificates;

namespace VelneBex
{
    public partial class DTVForm : Form
    {
        /// <summary>
        /// Layout stays suspended while every control is configured, then resumes once at the end.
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
            this.plTV = new System.Windows.Forms.Panel();
            this.cmsMain = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.msiTop = new System.Windows.Forms.ToolStripMenuItem();
            this.msiRatio = new System.Windows.Forms.ToolStripMenuItem();
            this.msiFree = new System.Windows.Forms.ToolStripMenuItem();
            this.msi43 = new System.Windows.Forms.ToolStripMenuItem();
            this.msi169 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiBaseOnSource = new System.Windows.Forms.ToolStripMenuItem();
            this.msiApplytoAllChannel = new System.Windows.Forms.ToolStripMenuItem();
            this.msiSize = new System.Windows.Forms.ToolStripMenuItem();
            this.msiFullScreen = new System.Windows.Forms.ToolStripMenuItem();
            this.msiSizableScreen = new System.Windows.Forms.ToolStripMenuItem();
            this.msiWindowScreen = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.msiChannelListType = new System.Windows.Forms.ToolStripMenuItem();
            this.msiNormal = new System.Windows.Forms.ToolStripMenuItem();
            this.msiMyFavorite = new System.Windows.Forms.ToolStripMenuItem();
            this.msiVideo = new System.Windows.Forms.ToolStripMenuItem();
            this.msiRadio = new System.Windows.Forms.ToolStripMenuItem();
            this.msiNotScramble = new System.Windows.Forms.ToolStripMenuItem();
            this.msiNotScrambleVideo = new System.Windows.Forms.ToolStripMenuItem();
            this.msiFullSegment = new System.Windows.Forms.ToolStripMenuItem();
            this.msiOneSegment = new System.Windows.Forms.ToolStripMenuItem();
            this.msiChannelList = new System.Windows.Forms.ToolStripMenuItem();
            this.msiChannelPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.msi3x3 = new System.Windows.Forms.ToolStripMenuItem();
            this.msi4x4 = new System.Windows.Forms.ToolStripMenuItem();
            this.msi5x5 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiLType = new System.Windows.Forms.ToolStripMenuItem();
            this.msiOType = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.msiCapture = new System.Windows.Forms.ToolStripMenuItem();
            this.msiCaptureTS = new System.Windows.Forms.ToolStripMenuItem();
            this.msiCapturePS = new System.Windows.Forms.ToolStripMenuItem();
            this.msiWMV = new System.Windows.Forms.ToolStripMenuItem();
            this.msiTimeShifting = new System.Windows.Forms.ToolStripMenuItem();
            this.msiStreamMode = new System.Windows.Forms.ToolStripMenuItem();
            this.msiWMVStream = new System.Windows.Forms.ToolStripMenuItem();
            this.msiStartTSStream = new System.Windows.Forms.ToolStripMenuItem();
            this.msiSnapshot = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.msiMultiView = new System.Windows.Forms.ToolStripMenuItem();
            this.msiStartMV = new System.Windows.Forms.ToolStripMenuItem();
            this.msiStream = new System.Windows.Forms.ToolStripMenuItem();
            this.msiMV3 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiMV4 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiMV5 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiMV6 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiMV7 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiMV8 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiMV9 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiEPG = new System.Windows.Forms.ToolStripMenuItem();
            this.msiSap = new System.Windows.Forms.ToolStripMenuItem();
            this.msiLRSap = new System.Windows.Forms.ToolStripMenuItem();
            this.msiLRSound = new System.Windows.Forms.ToolStripMenuItem();
            this.msiLSound = new System.Windows.Forms.ToolStripMenuItem();
            this.msiRSound = new System.Windows.Forms.ToolStripMenuItem();
            this.msiTeletext = new System.Windows.Forms.ToolStripMenuItem();
            this.msiSubtitle = new System.Windows.Forms.ToolStripMenuItem();
            this.msiDigitalZoom = new System.Windows.Forms.ToolStripMenuItem();
            this.msiOriginalZoom = new System.Windows.Forms.ToolStripMenuItem();
            this.msi2Zoom = new System.Windows.Forms.ToolStripMenuItem();
            this.msi3Zoom = new System.Windows.Forms.ToolStripMenuItem();
            this.msi4Zoom = new System.Windows.Forms.ToolStripMenuItem();
            this.msiPIP = new System.Windows.Forms.ToolStripMenuItem();
            this.msiPOP = new System.Windows.Forms.ToolStripMenuItem();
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
            this.OSDtimer = new System.Windows.Forms.Timer(this.components);
            this.Signaltimer = new System.Windows.Forms.Timer(this.components);
            this.ChPreviewtimer = new System.Windows.Forms.Timer(this.components);
            this.pbTop = new System.Windows.Forms.PictureBox();
            this.tmCaptureTime = new System.Windows.Forms.Timer(this.components);
            this.cmsStopChannelPreview = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.msiStopChannelPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsTimeShifting = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.msiPlayTS = new System.Windows.Forms.ToolStripMenuItem();
            this.msiPauseTS = new System.Windows.Forms.ToolStripMenuItem();
            this.msiForwardTS = new System.Windows.Forms.ToolStripMenuItem();
            this.msiBackwardTS = new System.Windows.Forms.ToolStripMenuItem();
            this.msiStopTS = new System.Windows.Forms.ToolStripMenuItem();
            this.msiSwitchToPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.plTimeShifting = new System.Windows.Forms.Panel();
            this.tmSwitchChannel = new System.Windows.Forms.Timer(this.components);
            this.borderSE = new System.Windows.Forms.PictureBox();
            this.borderSW = new System.Windows.Forms.PictureBox();
            this.borderS = new System.Windows.Forms.PictureBox();
            this.panelSouth = new System.Windows.Forms.Panel();
            this.tmHideCursor = new System.Windows.Forms.Timer(this.components);
            this.cmsStopCapture = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.msiStopCapture = new System.Windows.Forms.ToolStripMenuItem();
            this.tmRecordingTimeLimit = new System.Windows.Forms.Timer(this.components);
            this.tmFileSizeLimit = new System.Windows.Forms.Timer(this.components);
            this.tmCheckMouse = new System.Windows.Forms.Timer(this.components);
            this.tmSchedule = new System.Windows.Forms.Timer(this.components);
            this.tmShowEPG = new System.Windows.Forms.Timer(this.components);
            this.tmHideEPG = new System.Windows.Forms.Timer(this.components);
            this.tmShowText = new System.Windows.Forms.Timer(this.components);
            this.tmWheel = new System.Windows.Forms.Timer(this.components);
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
            this.cmsStopMultiView = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.msiPOPMV = new System.Windows.Forms.ToolStripMenuItem();
            this.msiPIPMV = new System.Windows.Forms.ToolStripMenuItem();
            this.msiStopMV = new System.Windows.Forms.ToolStripMenuItem();
            this.msiMVCapture = new System.Windows.Forms.ToolStripMenuItem();
            this.msiMVCapture_TS = new System.Windows.Forms.ToolStripMenuItem();
            this.msiMVCapture_PS = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsStopStream = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.msiStopStream = new System.Windows.Forms.ToolStripMenuItem();
            this.tmSkipParser = new System.Windows.Forms.Timer(this.components);
            this.tmDiskFreeSpace = new System.Windows.Forms.Timer(this.components);
            this.RTMPStatusTimer = new System.Windows.Forms.Timer(this.components);
            this.msiLiveControl = new System.Windows.Forms.ToolStripMenuItem();
            this.msiLiveChannel = new System.Windows.Forms.ToolStripMenuItem();
            this.msiLiveControl1 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiLiveChannel1 = new System.Windows.Forms.ToolStripMenuItem();
            this.TopPanel = new TransPanel();
            this.panelNorth.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.borderN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderNW)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderNE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderW)).BeginInit();
            this.cmsMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbTop)).BeginInit();
            this.cmsStopChannelPreview.SuspendLayout();
            this.cmsTimeShifting.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.borderSE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderSW)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderS)).BeginInit();
            this.panelSouth.SuspendLayout();
            this.cmsStopCapture.SuspendLayout();
            this.cmsGadget.SuspendLayout();
            this.cmsStopMultiView.SuspendLayout();
            this.cmsStopStream.SuspendLayout();
            this.SuspendLayout();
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
            this.borderN.Location = new System.Drawing.Point(9, 0);
            this.borderN.Name = "borderN";
            this.borderN.Size = new System.Drawing.Size(376, 3);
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
            this.borderNW.Size = new System.Drawing.Size(9, 3);
            this.borderNW.TabIndex = 1;
            this.borderNW.TabStop = false;
            // 
            // borderNE
            // 
            this.borderNE.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.borderNE.Cursor = System.Windows.Forms.Cursors.SizeNESW;
            this.borderNE.Dock = System.Windows.Forms.DockStyle.Right;
            this.borderNE.Location = new System.Drawing.Point(385, 0);
            this.borderNE.Name = "borderNE";
            this.borderNE.Size = new System.Drawing.Size(9, 3);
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
            this.plTV.Location = new System.Drawing.Point(0, 0);
            this.plTV.Name = "plTV";
            this.plTV.Size = new System.Drawing.Size(400, 300);
            this.plTV.TabIndex = 0;
            this.plTV.LocationChanged += new System.EventHandler(this.plTV_LocationChanged);
            this.plTV.SizeChanged += new System.EventHandler(this.plTV_SizeChanged);
            // 
            // cmsMain
            // 
            this.cmsMain.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.cmsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiTop,
            this.msiRatio,
            this.msiSize,
            this.msiLiveControl,
            this.toolStripSeparator4,
            this.msiChannelListType,
            this.msiChannelList,
            this.msiChannelPreview,
            this.toolStripSeparator1,
            this.msiCapture,
            this.msiTimeShifting,
            this.msiStreamMode,
            this.msiSnapshot,
            this.toolStripSeparator2,
            this.msiMultiView,
            this.msiEPG,
            this.msiSap,
            this.msiLRSap,
            this.msiTeletext,
            this.msiSubtitle,
            this.msiDigitalZoom,
            this.msiPIP,
            this.msiPOP,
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
            this.cmsMain.Name = "contextMenuStrip1";
            this.cmsMain.Size = new System.Drawing.Size(182, 716);
            this.cmsMain.Opened += new System.EventHandler(this.cmsMain_Opened);
            this.cmsMain.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.cmsMain_Closed);
            // 
            // msiTop
            // 
            this.msiTop.Name = "msiTop";
            this.msiTop.Size = new System.Drawing.Size(181, 22);
            this.msiTop.Text = "Always On Top";
            this.msiTop.Click += new System.EventHandler(this.msiTop_Click);
            // 
            // msiRatio
            // 
            this.msiRatio.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiFree,
            this.msi43,
            this.msi169,
            this.msiBaseOnSource,
            this.msiApplytoAllChannel});
            this.msiRatio.Name = "msiRatio";
            this.msiRatio.Size = new System.Drawing.Size(181, 22);
            this.msiRatio.Text = "Display Ratio";
            // 
            // msiFree
            // 
            this.msiFree.Name = "msiFree";
            this.msiFree.Size = new System.Drawing.Size(190, 22);
            this.msiFree.Text = "Free";
            this.msiFree.Click += new System.EventHandler(this.msiFree_Click);
            // 
            // msi43
            // 
            this.msi43.Name = "msi43";
            this.msi43.Size = new System.Drawing.Size(190, 22);
            this.msi43.Text = "4:3";
            this.msi43.Click += new System.EventHandler(this.msi43_Click);
            // 
            // msi169
            // 
            this.msi169.Name = "msi169";
            this.msi169.Size = new System.Drawing.Size(190, 22);
            this.msi169.Text = "16:9";
            this.msi169.Click += new System.EventHandler(this.msi169_Click);
            // 
            // msiBaseOnSource
            // 
            this.msiBaseOnSource.Name = "msiBaseOnSource";
            this.msiBaseOnSource.Size = new System.Drawing.Size(190, 22);
            this.msiBaseOnSource.Text = "Base On Source";
            this.msiBaseOnSource.Click += new System.EventHandler(this.msiBaseOnSource_Click);
            // 
            // msiApplytoAllChannel
            // 
            this.msiApplytoAllChannel.Name = "msiApplytoAllChannel";
            this.msiApplytoAllChannel.Size = new System.Drawing.Size(190, 22);
            this.msiApplytoAllChannel.Text = "Apply to All Channel";
            this.msiApplytoAllChannel.Click += new System.EventHandler(this.msiApplytoAllChannel_Click);
            // 
            // msiSize
            // 
            this.msiSize.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiFullScreen,
            this.msiSizableScreen,
            this.msiWindowScreen});
            this.msiSize.Name = "msiSize";
            this.msiSize.Size = new System.Drawing.Size(181, 22);
            this.msiSize.Text = "Preview Window";
            // 
            // msiFullScreen
            // 
            this.msiFullScreen.Name = "msiFullScreen";
            this.msiFullScreen.Size = new System.Drawing.Size(136, 22);
            this.msiFullScreen.Text = "Full Screen";
            this.msiFullScreen.Click += new System.EventHandler(this.msiFullScreen_Click);
            // 
            // msiSizableScreen
            // 
            this.msiSizableScreen.ForeColor = System.Drawing.Color.Red;
            this.msiSizableScreen.Name = "msiSizableScreen";
            this.msiSizableScreen.Size = new System.Drawing.Size(136, 22);
            this.msiSizableScreen.Text = "Sizable";
            this.msiSizableScreen.Click += new System.EventHandler(this.msiSizableScreen_Click);
            // 
            // msiWindowScreen
            // 
            this.msiWindowScreen.Name = "msiWindowScreen";
            this.msiWindowScreen.Size = new System.Drawing.Size(136, 22);
            this.msiWindowScreen.Text = "Window";
            this.msiWindowScreen.Click += new System.EventHandler(this.msiWindowScreen_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(178, 6);
            // 
            // msiChannelListType
            // 
            this.msiChannelListType.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiNormal,
            this.msiMyFavorite,
            this.msiVideo,
            this.msiRadio,
            this.msiNotScramble,
            this.msiNotScrambleVideo,
            this.msiFullSegment,
            this.msiOneSegment});
            this.msiChannelListType.Name = "msiChannelListType";
            this.msiChannelListType.Size = new System.Drawing.Size(181, 22);
            this.msiChannelListType.Text = "Channel List Type";
            // 
            // msiNormal
            // 
            this.msiNormal.ForeColor = System.Drawing.Color.Red;
            this.msiNormal.Name = "msiNormal";
            this.msiNormal.Size = new System.Drawing.Size(244, 22);
            this.msiNormal.Text = "Normal";
            this.msiNormal.Visible = false;
            this.msiNormal.Click += new System.EventHandler(this.msiNormal_Click);
            // 
            // msiMyFavorite
            // 
            this.msiMyFavorite.Name = "msiMyFavorite";
            this.msiMyFavorite.Size = new System.Drawing.Size(244, 22);
            this.msiMyFavorite.Text = "My Favorite";
            this.msiMyFavorite.Visible = false;
            this.msiMyFavorite.Click += new System.EventHandler(this.msiMyFavorite_Click);
            // 
            // msiVideo
            // 
            this.msiVideo.Name = "msiVideo";
            this.msiVideo.Size = new System.Drawing.Size(244, 22);
            this.msiVideo.Text = "Video";
            this.msiVideo.Visible = false;
            this.msiVideo.Click += new System.EventHandler(this.msiVideo_Click);
            // 
            // msiRadio
            // 
            this.msiRadio.Name = "msiRadio";
            this.msiRadio.Size = new System.Drawing.Size(244, 22);
            this.msiRadio.Text = "Radio";
            this.msiRadio.Visible = false;
            this.msiRadio.Click += new System.EventHandler(this.msiRadio_Click);
            // 
            // msiNotScramble
            // 
            this.msiNotScramble.Name = "msiNotScramble";
            this.msiNotScramble.Size = new System.Drawing.Size(244, 22);
            this.msiNotScramble.Text = "Non-Scramble for All Channel";
            this.msiNotScramble.Visible = false;
            this.msiNotScramble.Click += new System.EventHandler(this.msiNotScramble_Click);
            // 
            // msiNotScrambleVideo
            // 
            this.msiNotScrambleVideo.Name = "msiNotScrambleVideo";
            this.msiNotScrambleVideo.Size = new System.Drawing.Size(244, 22);
            this.msiNotScrambleVideo.Text = "Non-Scramble for Video only";
            this.msiNotScrambleVideo.Visible = false;
            this.msiNotScrambleVideo.Click += new System.EventHandler(this.msiNotScrambleVideo_Click);
            // 
            // msiFullSegment
            // 
            this.msiFullSegment.Name = "msiFullSegment";
            this.msiFullSegment.Size = new System.Drawing.Size(244, 22);
            this.msiFullSegment.Text = "Full Segment";
            this.msiFullSegment.Click += new System.EventHandler(this.msiFullSegment_Click);
            // 
            // msiOneSegment
            // 
            this.msiOneSegment.Name = "msiOneSegment";
            this.msiOneSegment.Size = new System.Drawing.Size(244, 22);
            this.msiOneSegment.Text = "1-Segment";
            this.msiOneSegment.Click += new System.EventHandler(this.msiOneSegment_Click);
            // 
            // msiChannelList
            // 
            this.msiChannelList.Name = "msiChannelList";
            this.msiChannelList.Size = new System.Drawing.Size(181, 22);
            this.msiChannelList.Text = "Channel List";
            this.msiChannelList.Visible = false;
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
            this.msiChannelPreview.Size = new System.Drawing.Size(181, 22);
            this.msiChannelPreview.Text = "Channel Preview";
            // 
            // msi3x3
            // 
            this.msi3x3.Name = "msi3x3";
            this.msi3x3.Size = new System.Drawing.Size(107, 22);
            this.msi3x3.Text = "3x3";
            this.msi3x3.Click += new System.EventHandler(this.msi3x3_Click);
            // 
            // msi4x4
            // 
            this.msi4x4.Name = "msi4x4";
            this.msi4x4.Size = new System.Drawing.Size(107, 22);
            this.msi4x4.Text = "4x4";
            this.msi4x4.Click += new System.EventHandler(this.msi4x4_Click);
            // 
            // msi5x5
            // 
            this.msi5x5.Name = "msi5x5";
            this.msi5x5.Size = new System.Drawing.Size(107, 22);
            this.msi5x5.Text = "5x5";
            this.msi5x5.Click += new System.EventHandler(this.msi5x5_Click);
            // 
            // msiLType
            // 
            this.msiLType.Name = "msiLType";
            this.msiLType.Size = new System.Drawing.Size(107, 22);
            this.msiLType.Text = "L";
            this.msiLType.Click += new System.EventHandler(this.msiLType_Click);
            // 
            // msiOType
            // 
            this.msiOType.Name = "msiOType";
            this.msiOType.Size = new System.Drawing.Size(107, 22);
            this.msiOType.Text = "Circle";
            this.msiOType.Click += new System.EventHandler(this.msiOType_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(178, 6);
            // 
            // msiCapture
            // 
            this.msiCapture.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiCaptureTS,
            this.msiCapturePS,
            this.msiWMV});
            this.msiCapture.Name = "msiCapture";
            this.msiCapture.Size = new System.Drawing.Size(181, 22);
            this.msiCapture.Text = "Capture";
            // 
            // msiCaptureTS
            // 
            this.msiCaptureTS.Name = "msiCaptureTS";
            this.msiCaptureTS.Size = new System.Drawing.Size(108, 22);
            this.msiCaptureTS.Text = "TS";
            this.msiCaptureTS.Click += new System.EventHandler(this.msiCaptureTS_Click);
            // 
            // msiCapturePS
            // 
            this.msiCapturePS.Name = "msiCapturePS";
            this.msiCapturePS.Size = new System.Drawing.Size(108, 22);
            this.msiCapturePS.Text = "PS";
            this.msiCapturePS.Click += new System.EventHandler(this.msiCapturePS_Click);
            // 
            // msiWMV
            // 
            this.msiWMV.Name = "msiWMV";
            this.msiWMV.Size = new System.Drawing.Size(108, 22);
            this.msiWMV.Text = "WMV";
            this.msiWMV.Visible = false;
            this.msiWMV.Click += new System.EventHandler(this.msiWMV_Click);
            // 
            // msiTimeShifting
            // 
            this.msiTimeShifting.Name = "msiTimeShifting";
            this.msiTimeShifting.Size = new System.Drawing.Size(181, 22);
            this.msiTimeShifting.Text = "Time Shifting";
            this.msiTimeShifting.Click += new System.EventHandler(this.msiTimeShifting_Click);
            // 
            // msiStreamMode
            // 
            this.msiStreamMode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiWMVStream,
            this.msiStartTSStream});
            this.msiStreamMode.Name = "msiStreamMode";
            this.msiStreamMode.Size = new System.Drawing.Size(181, 22);
            this.msiStreamMode.Text = "Stream";
            this.msiStreamMode.Visible = false;
            // 
            // msiWMVStream
            // 
            this.msiWMVStream.Name = "msiWMVStream";
            this.msiWMVStream.Size = new System.Drawing.Size(151, 22);
            this.msiWMVStream.Text = "WMV Stream";
            this.msiWMVStream.Visible = false;
            this.msiWMVStream.Click += new System.EventHandler(this.msiWMVStream_Click);
            // 
            // msiStartTSStream
            // 
            this.msiStartTSStream.Name = "msiStartTSStream";
            this.msiStartTSStream.Size = new System.Drawing.Size(151, 22);
            this.msiStartTSStream.Text = "TS Stream";
            this.msiStartTSStream.Visible = false;
            this.msiStartTSStream.Click += new System.EventHandler(this.msiStartTSStream_Click);
            // 
            // msiSnapshot
            // 
            this.msiSnapshot.Name = "msiSnapshot";
            this.msiSnapshot.Size = new System.Drawing.Size(181, 22);
            this.msiSnapshot.Text = "Snapshot";
            this.msiSnapshot.Click += new System.EventHandler(this.msiSnapshot_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(178, 6);
            // 
            // msiMultiView
            // 
            this.msiMultiView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiStartMV,
            this.msiStream});
            this.msiMultiView.Name = "msiMultiView";
            this.msiMultiView.Size = new System.Drawing.Size(181, 22);
            this.msiMultiView.Text = "Multi-View";
            // 
            // msiStartMV
            // 
            this.msiStartMV.Name = "msiStartMV";
            this.msiStartMV.Size = new System.Drawing.Size(119, 22);
            this.msiStartMV.Text = "Start";
            this.msiStartMV.Visible = false;
            this.msiStartMV.Click += new System.EventHandler(this.msiStartMV_Click);
            // 
            // msiStream
            // 
            this.msiStream.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiMV3,
            this.msiMV4,
            this.msiMV5,
            this.msiMV6,
            this.msiMV7,
            this.msiMV8,
            this.msiMV9});
            this.msiStream.Name = "msiStream";
            this.msiStream.Size = new System.Drawing.Size(119, 22);
            this.msiStream.Text = "TV Wall";
            this.msiStream.Click += new System.EventHandler(this.msiStream_Click);
            // 
            // msiMV3
            // 
            this.msiMV3.Name = "msiMV3";
            this.msiMV3.Size = new System.Drawing.Size(83, 22);
            this.msiMV3.Text = "3";
            this.msiMV3.Visible = false;
            this.msiMV3.Click += new System.EventHandler(this.msiMV3_Click);
            // 
            // msiMV4
            // 
            this.msiMV4.Name = "msiMV4";
            this.msiMV4.Size = new System.Drawing.Size(83, 22);
            this.msiMV4.Text = "4";
            this.msiMV4.Visible = false;
            this.msiMV4.Click += new System.EventHandler(this.msiMV4_Click);
            // 
            // msiMV5
            // 
            this.msiMV5.Name = "msiMV5";
            this.msiMV5.Size = new System.Drawing.Size(83, 22);
            this.msiMV5.Text = "5";
            this.msiMV5.Visible = false;
            this.msiMV5.Click += new System.EventHandler(this.msiMV5_Click);
            // 
            // msiMV6
            // 
            this.msiMV6.Name = "msiMV6";
            this.msiMV6.Size = new System.Drawing.Size(83, 22);
            this.msiMV6.Text = "6";
            this.msiMV6.Visible = false;
            this.msiMV6.Click += new System.EventHandler(this.msiMV6_Click);
            // 
            // msiMV7
            // 
            this.msiMV7.Name = "msiMV7";
            this.msiMV7.Size = new System.Drawing.Size(83, 22);
            this.msiMV7.Text = "7";
            this.msiMV7.Visible = false;
            this.msiMV7.Click += new System.EventHandler(this.msiMV7_Click);
            // 
            // msiMV8
            // 
            this.msiMV8.Name = "msiMV8";
            this.msiMV8.Size = new System.Drawing.Size(83, 22);
            this.msiMV8.Text = "8";
            this.msiMV8.Visible = false;
            this.msiMV8.Click += new System.EventHandler(this.msiMV8_Click);
            // 
            // msiMV9
            // 
            this.msiMV9.Name = "msiMV9";
            this.msiMV9.Size = new System.Drawing.Size(83, 22);
            this.msiMV9.Text = "9";
            this.msiMV9.Visible = false;
            this.msiMV9.Click += new System.EventHandler(this.msiMV9_Click);
            // 
            // msiEPG
            // 
            this.msiEPG.Name = "msiEPG";
            this.msiEPG.Size = new System.Drawing.Size(181, 22);
            this.msiEPG.Text = "EPG";
            this.msiEPG.Click += new System.EventHandler(this.msiEPG_Click);
            // 
            // msiSap
            // 
            this.msiSap.Name = "msiSap";
            this.msiSap.Size = new System.Drawing.Size(181, 22);
            this.msiSap.Text = "Audio Option";
            this.msiSap.Click += new System.EventHandler(this.msiSap_Click);
            // 
            // msiLRSap
            // 
            this.msiLRSap.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiLRSound,
            this.msiLSound,
            this.msiRSound});
            this.msiLRSap.Name = "msiLRSap";
            this.msiLRSap.Size = new System.Drawing.Size(181, 22);
            this.msiLRSap.Text = "Multi Sound";
            this.msiLRSap.Visible = false;
            // 
            // msiLRSound
            // 
            this.msiLRSound.ForeColor = System.Drawing.Color.Red;
            this.msiLRSound.Name = "msiLRSound";
            this.msiLRSound.Size = new System.Drawing.Size(115, 22);
            this.msiLRSound.Text = "¥D + °Æ";
            this.msiLRSound.Click += new System.EventHandler(this.msiLRSound_Click);
            // 
            // msiLSound
            // 
            this.msiLSound.Name = "msiLSound";
            this.msiLSound.Size = new System.Drawing.Size(115, 22);
            this.msiLSound.Text = "¥D";
            this.msiLSound.Click += new System.EventHandler(this.msiLSound_Click);
            // 
            // msiRSound
            // 
            this.msiRSound.Name = "msiRSound";
            this.msiRSound.Size = new System.Drawing.Size(115, 22);
            this.msiRSound.Text = "°Æ";
            this.msiRSound.Click += new System.EventHandler(this.msiRSound_Click);
            // 
            // msiTeletext
            // 
            this.msiTeletext.Name = "msiTeletext";
            this.msiTeletext.Size = new System.Drawing.Size(181, 22);
            this.msiTeletext.Text = "Teletext";
            this.msiTeletext.Click += new System.EventHandler(this.msiTetetext_Click);
            // 
            // msiSubtitle
            // 
            this.msiSubtitle.Name = "msiSubtitle";
            this.msiSubtitle.Size = new System.Drawing.Size(181, 22);
            this.msiSubtitle.Text = "Subtitle";
            this.msiSubtitle.Click += new System.EventHandler(this.msiSubtitle_Click);
            // 
            // msiDigitalZoom
            // 
            this.msiDigitalZoom.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiOriginalZoom,
            this.msi2Zoom,
            this.msi3Zoom,
            this.msi4Zoom});
            this.msiDigitalZoom.Name = "msiDigitalZoom";
            this.msiDigitalZoom.Size = new System.Drawing.Size(181, 22);
            this.msiDigitalZoom.Text = "Digital Zoom";
            // 
            // msiOriginalZoom
            // 
            this.msiOriginalZoom.Name = "msiOriginalZoom";
            this.msiOriginalZoom.Size = new System.Drawing.Size(118, 22);
            this.msiOriginalZoom.Text = "Orginal";
            this.msiOriginalZoom.Click += new System.EventHandler(this.msiOriginalZoom_Click);
            // 
            // msi2Zoom
            // 
            this.msi2Zoom.Name = "msi2Zoom";
            this.msi2Zoom.Size = new System.Drawing.Size(118, 22);
            this.msi2Zoom.Text = "X2";
            this.msi2Zoom.Click += new System.EventHandler(this.msi2Zoom_Click);
            // 
            // msi3Zoom
            // 
            this.msi3Zoom.Name = "msi3Zoom";
            this.msi3Zoom.Size = new System.Drawing.Size(118, 22);
            this.msi3Zoom.Text = "X3";
            this.msi3Zoom.Click += new System.EventHandler(this.msi3Zoom_Click);
            // 
            // msi4Zoom
            // 
            this.msi4Zoom.Name = "msi4Zoom";
            this.msi4Zoom.Size = new System.Drawing.Size(118, 22);
            this.msi4Zoom.Text = "X4";
            this.msi4Zoom.Click += new System.EventHandler(this.msi4Zoom_Click);
            // 
            // msiPIP
            // 
            this.msiPIP.Name = "msiPIP";
            this.msiPIP.Size = new System.Drawing.Size(181, 22);
            this.msiPIP.Text = "PIP";
            this.msiPIP.Visible = false;
            this.msiPIP.Click += new System.EventHandler(this.msiPIP_Click);
            // 
            // msiPOP
            // 
            this.msiPOP.Name = "msiPOP";
            this.msiPOP.Size = new System.Drawing.Size(181, 22);
            this.msiPOP.Text = "POP";
            this.msiPOP.Visible = false;
            this.msiPOP.Click += new System.EventHandler(this.msiPOP_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(178, 6);
            // 
            // msiAddtomyfavorite
            // 
            this.msiAddtomyfavorite.Name = "msiAddtomyfavorite";
            this.msiAddtomyfavorite.Size = new System.Drawing.Size(181, 22);
            this.msiAddtomyfavorite.Text = "Add to my favorite";
            this.msiAddtomyfavorite.Click += new System.EventHandler(this.msiAddtomyfavorite_Click);
            // 
            // msiChannelUp
            // 
            this.msiChannelUp.Name = "msiChannelUp";
            this.msiChannelUp.Size = new System.Drawing.Size(181, 22);
            this.msiChannelUp.Text = "Channel Up";
            this.msiChannelUp.Click += new System.EventHandler(this.msiChannelUp_Click);
            // 
            // msiChannelDown
            // 
            this.msiChannelDown.Name = "msiChannelDown";
            this.msiChannelDown.Size = new System.Drawing.Size(181, 22);
            this.msiChannelDown.Text = "Channel Down";
            this.msiChannelDown.Click += new System.EventHandler(this.msiChannelDown_Click);
            // 
            // msiChannelRecall
            // 
            this.msiChannelRecall.Name = "msiChannelRecall";
            this.msiChannelRecall.Size = new System.Drawing.Size(181, 22);
            this.msiChannelRecall.Text = "Recall Channel";
            this.msiChannelRecall.Click += new System.EventHandler(this.msiChannelRecall_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(178, 6);
            // 
            // msiMute
            // 
            this.msiMute.Name = "msiMute";
            this.msiMute.Size = new System.Drawing.Size(181, 22);
            this.msiMute.Text = "Mute";
            this.msiMute.Click += new System.EventHandler(this.msiMute_Click);
            // 
            // msiVolumeUp
            // 
            this.msiVolumeUp.Name = "msiVolumeUp";
            this.msiVolumeUp.Size = new System.Drawing.Size(181, 22);
            this.msiVolumeUp.Text = "Volume Up";
            this.msiVolumeUp.Click += new System.EventHandler(this.msiVolumeUp_Click);
            // 
            // msiVolumeDown
            // 
            this.msiVolumeDown.Name = "msiVolumeDown";
            this.msiVolumeDown.Size = new System.Drawing.Size(181, 22);
            this.msiVolumeDown.Text = "Volume Down";
            this.msiVolumeDown.Click += new System.EventHandler(this.msiVolumeDown_Click);
            // 
            // msiHidePanel
            // 
            this.msiHidePanel.Name = "msiHidePanel";
            this.msiHidePanel.Size = new System.Drawing.Size(181, 22);
            this.msiHidePanel.Text = "Hide Panel";
            this.msiHidePanel.Click += new System.EventHandler(this.msiHidePanel_Click);
            // 
            // msiGadgetMode
            // 
            this.msiGadgetMode.Name = "msiGadgetMode";
            this.msiGadgetMode.Size = new System.Drawing.Size(181, 22);
            this.msiGadgetMode.Text = "Gadget Mode";
            this.msiGadgetMode.Click += new System.EventHandler(this.msiGadgetMode_Click);
            // 
            // msiExit
            // 
            this.msiExit.Name = "msiExit";
            this.msiExit.Size = new System.Drawing.Size(181, 22);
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
            // ChPreviewtimer
            // 
            this.ChPreviewtimer.Interval = 5000;
            this.ChPreviewtimer.Tick += new System.EventHandler(this.ChPreviewtimer_Tick);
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
            this.pbTop.Visible = false;
            // 
            // tmCaptureTime
            // 
            this.tmCaptureTime.Interval = 1000;
            this.tmCaptureTime.Tick += new System.EventHandler(this.tmCaptureTime_Tick);
            // 
            // cmsStopChannelPreview
            // 
            this.cmsStopChannelPreview.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiStopChannelPreview});
            this.cmsStopChannelPreview.Name = "msStopChannelPreview";
            this.cmsStopChannelPreview.Size = new System.Drawing.Size(199, 26);
            // 
            // msiStopChannelPreview
            // 
            this.msiStopChannelPreview.Name = "msiStopChannelPreview";
            this.msiStopChannelPreview.Size = new System.Drawing.Size(198, 22);
            this.msiStopChannelPreview.Text = "Stop Channel Preview";
            this.msiStopChannelPreview.Click += new System.EventHandler(this.msiStopChannelPreview_Click);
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
            this.cmsTimeShifting.Size = new System.Drawing.Size(174, 136);
            // 
            // msiPlayTS
            // 
            this.msiPlayTS.Name = "msiPlayTS";
            this.msiPlayTS.Size = new System.Drawing.Size(173, 22);
            this.msiPlayTS.Text = "Play";
            this.msiPlayTS.Click += new System.EventHandler(this.msiPlayTS_Click);
            // 
            // msiPauseTS
            // 
            this.msiPauseTS.Name = "msiPauseTS";
            this.msiPauseTS.Size = new System.Drawing.Size(173, 22);
            this.msiPauseTS.Text = "Pause";
            this.msiPauseTS.Click += new System.EventHandler(this.msiPauseTS_Click);
            // 
            // msiForwardTS
            // 
            this.msiForwardTS.Name = "msiForwardTS";
            this.msiForwardTS.Size = new System.Drawing.Size(173, 22);
            this.msiForwardTS.Text = "Forward";
            this.msiForwardTS.Click += new System.EventHandler(this.msiForwardTS_Click);
            // 
            // msiBackwardTS
            // 
            this.msiBackwardTS.Name = "msiBackwardTS";
            this.msiBackwardTS.Size = new System.Drawing.Size(173, 22);
            this.msiBackwardTS.Text = "Backward";
            this.msiBackwardTS.Click += new System.EventHandler(this.msiBackwardTS_Click);
            // 
            // msiStopTS
            // 
            this.msiStopTS.Name = "msiStopTS";
            this.msiStopTS.Size = new System.Drawing.Size(173, 22);
            this.msiStopTS.Text = "Stop";
            this.msiStopTS.Click += new System.EventHandler(this.msiStopTS_Click);
            // 
            // msiSwitchToPreview
            // 
            this.msiSwitchToPreview.Name = "msiSwitchToPreview";
            this.msiSwitchToPreview.Size = new System.Drawing.Size(173, 22);
            this.msiSwitchToPreview.Text = "Switch to Preview";
            this.msiSwitchToPreview.Visible = false;
            this.msiSwitchToPreview.Click += new System.EventHandler(this.msiSwitchToPreview_Click);
            // 
            // plTimeShifting
            // 
            this.plTimeShifting.BackColor = System.Drawing.Color.Black;
            this.plTimeShifting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plTimeShifting.Location = new System.Drawing.Point(0, 0);
            this.plTimeShifting.Name = "plTimeShifting";
            this.plTimeShifting.Size = new System.Drawing.Size(400, 300);
            this.plTimeShifting.TabIndex = 10;
            this.plTimeShifting.Visible = false;
            this.plTimeShifting.SizeChanged += new System.EventHandler(this.plTimeShifting_SizeChanged);
            // 
            // tmSwitchChannel
            // 
            this.tmSwitchChannel.Interval = 1500;
            this.tmSwitchChannel.Tick += new System.EventHandler(this.tmSwitchChannel_Tick);
            // 
            // borderSE
            // 
            this.borderSE.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.borderSE.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
            this.borderSE.Dock = System.Windows.Forms.DockStyle.Right;
            this.borderSE.Location = new System.Drawing.Point(391, 0);
            this.borderSE.Name = "borderSE";
            this.borderSE.Size = new System.Drawing.Size(9, 3);
            this.borderSE.TabIndex = 0;
            this.borderSE.TabStop = false;
            // 
            // borderSW
            // 
            this.borderSW.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.borderSW.Cursor = System.Windows.Forms.Cursors.SizeNESW;
            this.borderSW.Dock = System.Windows.Forms.DockStyle.Left;
            this.borderSW.Location = new System.Drawing.Point(0, 0);
            this.borderSW.Name = "borderSW";
            this.borderSW.Size = new System.Drawing.Size(9, 3);
            this.borderSW.TabIndex = 1;
            this.borderSW.TabStop = false;
            // 
            // borderS
            // 
            this.borderS.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.borderS.Cursor = System.Windows.Forms.Cursors.SizeNS;
            this.borderS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.borderS.Location = new System.Drawing.Point(9, 0);
            this.borderS.Name = "borderS";
            this.borderS.Size = new System.Drawing.Size(382, 3);
            this.borderS.TabIndex = 9;
            this.borderS.TabStop = false;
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
            // tmHideCursor
            // 
            this.tmHideCursor.Interval = 3000;
            this.tmHideCursor.Tick += new System.EventHandler(this.tmHideCursor_Tick);
            // 
            // cmsStopCapture
            // 
            this.cmsStopCapture.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiStopCapture,
            this.msiLiveControl1});
            this.cmsStopCapture.Name = "cmsStopCapture";
            this.cmsStopCapture.Size = new System.Drawing.Size(148, 48);
            // 
            // msiStopCapture
            // 
            this.msiStopCapture.Name = "msiStopCapture";
            this.msiStopCapture.Size = new System.Drawing.Size(152, 22);
            this.msiStopCapture.Text = "Stop";
            this.msiStopCapture.Click += new System.EventHandler(this.msiStopCapture_Click);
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
            // tmShowEPG
            // 
            this.tmShowEPG.Interval = 1000;
            this.tmShowEPG.Tick += new System.EventHandler(this.tmShowEPG_Tick);
            // 
            // tmHideEPG
            // 
            this.tmHideEPG.Interval = 5000;
            this.tmHideEPG.Tick += new System.EventHandler(this.tmHideEPG_Tick);
            // 
            // tmShowText
            // 
            this.tmShowText.Interval = 300;
            this.tmShowText.Tick += new System.EventHandler(this.tmShowText_Tick);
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
            // cmsGadget
            // 
            this.cmsGadget.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiOpacity,
            this.msiTopmost,
            this.msiNormalMode});
            this.cmsGadget.Name = "contextMenuStrip1";
            this.cmsGadget.Size = new System.Drawing.Size(158, 70);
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
            this.msiOpacity.Size = new System.Drawing.Size(157, 22);
            this.msiOpacity.Text = "Opacity";
            // 
            // msiOpacity100
            // 
            this.msiOpacity100.Name = "msiOpacity100";
            this.msiOpacity100.Size = new System.Drawing.Size(108, 22);
            this.msiOpacity100.Text = "100%";
            this.msiOpacity100.Click += new System.EventHandler(this.msiOpacity100_Click);
            // 
            // msiOpacity80
            // 
            this.msiOpacity80.Name = "msiOpacity80";
            this.msiOpacity80.Size = new System.Drawing.Size(108, 22);
            this.msiOpacity80.Text = "80%";
            this.msiOpacity80.Click += new System.EventHandler(this.msiOpacity80_Click);
            // 
            // msiOpacity60
            // 
            this.msiOpacity60.Name = "msiOpacity60";
            this.msiOpacity60.Size = new System.Drawing.Size(108, 22);
            this.msiOpacity60.Text = "60%";
            this.msiOpacity60.Click += new System.EventHandler(this.msiOpacity60_Click);
            // 
            // msiOpacity40
            // 
            this.msiOpacity40.Name = "msiOpacity40";
            this.msiOpacity40.Size = new System.Drawing.Size(108, 22);
            this.msiOpacity40.Text = "40%";
            this.msiOpacity40.Click += new System.EventHandler(this.msiOpacity40_Click);
            // 
            // msiOpacity20
            // 
            this.msiOpacity20.Name = "msiOpacity20";
            this.msiOpacity20.Size = new System.Drawing.Size(108, 22);
            this.msiOpacity20.Text = "20%";
            this.msiOpacity20.Click += new System.EventHandler(this.msiOpacity20_Click);
            // 
            // msiTopmost
            // 
            this.msiTopmost.Name = "msiTopmost";
            this.msiTopmost.Size = new System.Drawing.Size(157, 22);
            this.msiTopmost.Text = "Topmost";
            this.msiTopmost.Click += new System.EventHandler(this.msiTopmost_Click);
            // 
            // msiNormalMode
            // 
            this.msiNormalMode.Name = "msiNormalMode";
            this.msiNormalMode.Size = new System.Drawing.Size(157, 22);
            this.msiNormalMode.Text = "Normal Mode";
            this.msiNormalMode.Click += new System.EventHandler(this.msiNormalMode_Click);
            // 
            // cmsStopMultiView
            // 
            this.cmsStopMultiView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiPOPMV,
            this.msiPIPMV,
            this.msiStopMV,
            this.msiMVCapture});
            this.cmsStopMultiView.Name = "cmsStopCapture";
            this.cmsStopMultiView.Size = new System.Drawing.Size(122, 92);
            // 
            // msiPOPMV
            // 
            this.msiPOPMV.Name = "msiPOPMV";
            this.msiPOPMV.Size = new System.Drawing.Size(121, 22);
            this.msiPOPMV.Text = "POP";
            this.msiPOPMV.Click += new System.EventHandler(this.msiPOPMV_Click);
            // 
            // msiPIPMV
            // 
            this.msiPIPMV.Name = "msiPIPMV";
            this.msiPIPMV.Size = new System.Drawing.Size(121, 22);
            this.msiPIPMV.Text = "PIP";
            this.msiPIPMV.Click += new System.EventHandler(this.msiPIPMV_Click);
            // 
            // msiStopMV
            // 
            this.msiStopMV.Name = "msiStopMV";
            this.msiStopMV.Size = new System.Drawing.Size(121, 22);
            this.msiStopMV.Text = "Stop";
            this.msiStopMV.Click += new System.EventHandler(this.msiStopMV_Click);
            // 
            // msiMVCapture
            // 
            this.msiMVCapture.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiMVCapture_TS,
            this.msiMVCapture_PS});
            this.msiMVCapture.Name = "msiMVCapture";
            this.msiMVCapture.Size = new System.Drawing.Size(121, 22);
            this.msiMVCapture.Text = "Capture";
            // 
            // msiMVCapture_TS
            // 
            this.msiMVCapture_TS.Name = "msiMVCapture_TS";
            this.msiMVCapture_TS.Size = new System.Drawing.Size(90, 22);
            this.msiMVCapture_TS.Text = "TS";
            this.msiMVCapture_TS.Click += new System.EventHandler(this.msiCaptureTS_Click);
            // 
            // msiMVCapture_PS
            // 
            this.msiMVCapture_PS.Name = "msiMVCapture_PS";
            this.msiMVCapture_PS.Size = new System.Drawing.Size(90, 22);
            this.msiMVCapture_PS.Text = "PS";
            this.msiMVCapture_PS.Click += new System.EventHandler(this.msiCapturePS_Click);
            // 
            // cmsStopStream
            // 
            this.cmsStopStream.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiStopStream});
            this.cmsStopStream.Name = "cmsStopCapture";
            this.cmsStopStream.Size = new System.Drawing.Size(104, 26);
            // 
            // msiStopStream
            // 
            this.msiStopStream.Name = "msiStopStream";
            this.msiStopStream.Size = new System.Drawing.Size(103, 22);
            this.msiStopStream.Text = "Stop";
            this.msiStopStream.Click += new System.EventHandler(this.msiStopStream_Click);
            // 
            // tmSkipParser
            // 
            this.tmSkipParser.Interval = 6000;
            this.tmSkipParser.Tick += new System.EventHandler(this.tmSkipParser_Tick);
            // 
            // tmDiskFreeSpace
            // 
            this.tmDiskFreeSpace.Interval = 30000;
            this.tmDiskFreeSpace.Tick += new System.EventHandler(this.tmDiskFreeSpace_Tick);
            // 
            // RTMPStatusTimer
            // 
            this.RTMPStatusTimer.Tick += new System.EventHandler(this.RTMPStatusTimer_Tick);
            // 
            // msiLiveControl
            // 
            this.msiLiveControl.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiLiveChannel});
            this.msiLiveControl.Name = "msiLiveControl";
            this.msiLiveControl.Size = new System.Drawing.Size(181, 22);
            this.msiLiveControl.Text = "Live Channel";
            this.msiLiveControl.MouseEnter += new System.EventHandler(this.msiLiveControl_MouseEnter);
            // 
            // msiLiveChannel
            // 
            this.msiLiveChannel.Name = "msiLiveChannel";
            this.msiLiveChannel.Size = new System.Drawing.Size(152, 22);
            this.msiLiveChannel.Text = "No Channel";
            // 
            // msiLiveControl1
            // 
            this.msiLiveControl1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiLiveChannel1});
            this.msiLiveControl1.Name = "msiLiveControl1";
            this.msiLiveControl1.Size = new System.Drawing.Size(152, 22);
            this.msiLiveControl1.Text = "Live Channel";
            this.msiLiveControl1.MouseEnter += new System.EventHandler(this.msiLiveControl_MouseEnter);
            // 
            // msiLiveChannel1
            // 
            this.msiLiveChannel1.Name = "msiLiveChannel1";
            this.msiLiveChannel1.Size = new System.Drawing.Size(152, 22);
            this.msiLiveChannel1.Text = "No Channel";
            // 
            // TopPanel
            // 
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
            // DTVForm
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
            this.Name = "DTVForm";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "DTV";
            this.Load += new System.EventHandler(this.TVForm_Load);
            this.EnabledChanged += new System.EventHandler(this.TVForm_EnabledChanged);
            this.SizeChanged += new System.EventHandler(this.TVForm_SizeChanged);
            this.VisibleChanged += new System.EventHandler(this.TVForm_VisibleChanged);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TVForm_FormClosed);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TVForm_KeyUp);
            this.LocationChanged += new System.EventHandler(this.TVForm_LocationChanged);
            this.panelNorth.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.borderN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderNW)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderNE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderW)).EndInit();
            this.cmsMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbTop)).EndInit();
            this.cmsStopChannelPreview.ResumeLayout(false);
            this.cmsTimeShifting.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.borderSE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderSW)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderS)).EndInit();
            this.panelSouth.ResumeLayout(false);
            this.cmsStopCapture.ResumeLayout(false);
            this.cmsGadget.ResumeLayout(false);
            this.cmsStopMultiView.ResumeLayout(false);
            this.cmsStopStream.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
