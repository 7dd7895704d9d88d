namespace VelneBex
{
    partial class SViewForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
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
        private TransPanel TopPanel;
        private System.Windows.Forms.ContextMenuStrip msMain;
        public System.Windows.Forms.Timer OSDtimer;
        private System.Windows.Forms.ToolStripMenuItem msiSize;
        private System.Windows.Forms.ToolStripMenuItem fullScreenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sizableToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem windowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem msiTop;
        private System.Windows.Forms.Timer tmHideToolbar;
        private System.Windows.Forms.Timer tmCaptureTime;
        private System.Windows.Forms.ToolStripMenuItem snaToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem msiRatio;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem msiFree;
        private System.Windows.Forms.ToolStripMenuItem msi43;
        private System.Windows.Forms.ToolStripMenuItem msi169;
        public System.Windows.Forms.PictureBox pbTop;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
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
            this.msMain = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.snaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.msiRatio = new System.Windows.Forms.ToolStripMenuItem();
            this.msiFree = new System.Windows.Forms.ToolStripMenuItem();
            this.msi43 = new System.Windows.Forms.ToolStripMenuItem();
            this.msi169 = new System.Windows.Forms.ToolStripMenuItem();
            this.msiTop = new System.Windows.Forms.ToolStripMenuItem();
            this.msiSize = new System.Windows.Forms.ToolStripMenuItem();
            this.fullScreenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sizableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.windowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.OSDtimer = new System.Windows.Forms.Timer(this.components);
            this.tmHideToolbar = new System.Windows.Forms.Timer(this.components);
            this.pbTop = new System.Windows.Forms.PictureBox();
            this.tmCaptureTime = new System.Windows.Forms.Timer(this.components);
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
            this.msMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbTop)).BeginInit();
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
            this.plTV.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plTV.Location = new System.Drawing.Point(0, 0);
            this.plTV.Name = "plTV";
            this.plTV.Size = new System.Drawing.Size(400, 300);
            this.plTV.TabIndex = 0;
            this.plTV.SizeChanged += new System.EventHandler(this.plTV_SizeChanged);
            // 
            // msMain
            // 
            this.msMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.snaToolStripMenuItem,
            this.toolStripSeparator1,
            this.msiRatio,
            this.msiTop,
            this.msiSize,
            this.toolStripSeparator2});
            this.msMain.Name = "contextMenuStrip1";
            this.msMain.Size = new System.Drawing.Size(124, 104);
            // 
            // snaToolStripMenuItem
            // 
            this.snaToolStripMenuItem.Name = "snaToolStripMenuItem";
            this.snaToolStripMenuItem.Size = new System.Drawing.Size(123, 22);
            this.snaToolStripMenuItem.Text = "Snapshot";
            this.snaToolStripMenuItem.Click += new System.EventHandler(this.snaToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(120, 6);
            // 
            // msiRatio
            // 
            this.msiRatio.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiFree,
            this.msi43,
            this.msi169});
            this.msiRatio.Name = "msiRatio";
            this.msiRatio.Size = new System.Drawing.Size(123, 22);
            this.msiRatio.Text = "Ratio";
            // 
            // msiFree
            // 
            this.msiFree.Name = "msiFree";
            this.msiFree.Size = new System.Drawing.Size(96, 22);
            this.msiFree.Text = "Free";
            this.msiFree.Click += new System.EventHandler(this.msiFree_Click);
            // 
            // msi43
            // 
            this.msi43.Name = "msi43";
            this.msi43.Size = new System.Drawing.Size(96, 22);
            this.msi43.Text = "4:3";
            this.msi43.Click += new System.EventHandler(this.msi43_Click);
            // 
            // msi169
            // 
            this.msi169.Name = "msi169";
            this.msi169.Size = new System.Drawing.Size(96, 22);
            this.msi169.Text = "16:9";
            this.msi169.Click += new System.EventHandler(this.msi169_Click);
            // 
            // msiTop
            // 
            this.msiTop.Name = "msiTop";
            this.msiTop.Size = new System.Drawing.Size(123, 22);
            this.msiTop.Text = "Top";
            this.msiTop.Click += new System.EventHandler(this.topToolStripMenuItem_Click);
            // 
            // msiSize
            // 
            this.msiSize.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fullScreenToolStripMenuItem,
            this.sizableToolStripMenuItem,
            this.windowToolStripMenuItem});
            this.msiSize.Name = "msiSize";
            this.msiSize.Size = new System.Drawing.Size(123, 22);
            this.msiSize.Text = "Size";
            // 
            // fullScreenToolStripMenuItem
            // 
            this.fullScreenToolStripMenuItem.Name = "fullScreenToolStripMenuItem";
            this.fullScreenToolStripMenuItem.Size = new System.Drawing.Size(131, 22);
            this.fullScreenToolStripMenuItem.Text = "Full Screen";
            this.fullScreenToolStripMenuItem.Visible = false;
            this.fullScreenToolStripMenuItem.Click += new System.EventHandler(this.fullScreenToolStripMenuItem_Click);
            // 
            // sizableToolStripMenuItem
            // 
            this.sizableToolStripMenuItem.Name = "sizableToolStripMenuItem";
            this.sizableToolStripMenuItem.Size = new System.Drawing.Size(131, 22);
            this.sizableToolStripMenuItem.Text = "Sizable";
            this.sizableToolStripMenuItem.Click += new System.EventHandler(this.sizableToolStripMenuItem_Click);
            // 
            // windowToolStripMenuItem
            // 
            this.windowToolStripMenuItem.Name = "windowToolStripMenuItem";
            this.windowToolStripMenuItem.Size = new System.Drawing.Size(131, 22);
            this.windowToolStripMenuItem.Text = "Window";
            this.windowToolStripMenuItem.Click += new System.EventHandler(this.windowToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(120, 6);
            // 
            // OSDtimer
            // 
            this.OSDtimer.Interval = 3000;
            this.OSDtimer.Tick += new System.EventHandler(this.OSDtimer_Tick);
            // 
            // tmHideToolbar
            // 
            this.tmHideToolbar.Interval = 3000;
            // 
            // pbTop
            // 
            this.pbTop.BackColor = System.Drawing.Color.Gainsboro;
            this.pbTop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pbTop.Dock = System.Windows.Forms.DockStyle.Fill;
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
            // 
            // TopPanel
            // 
            this.TopPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TopPanel.Location = new System.Drawing.Point(0, 0);
            this.TopPanel.Name = "TopPanel";
            this.TopPanel.Size = new System.Drawing.Size(400, 300);
            this.TopPanel.TabIndex = 3;
            this.TopPanel.TabStop = true;
            this.TopPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.broculosDrawing1_MouseMove);
            this.TopPanel.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.broculosDrawing1_MouseDoubleClick);
            this.TopPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.broculosDrawing1_MouseDown);
            this.TopPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.broculosDrawing1_MouseUp);
            // 
            // SViewForm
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
            this.DoubleBuffered = true;
            this.ForeColor = System.Drawing.Color.Gray;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MinimumSize = new System.Drawing.Size(80, 60);
            this.Name = "DViewForm";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Deactivate += new System.EventHandler(this.CustomizedForm_Deactivate);
            this.SizeChanged += new System.EventHandler(this.TVForm_SizeChanged);
            this.Activated += new System.EventHandler(this.CustomizedForm_Activated);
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
            this.msMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbTop)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
