/*
 * A borderless video window that draws its own resize edges, can be dragged by its overlay panel,
 * offers aspect-ratio presets and a context menu, and reports to the owning tuner form through
 * InitWindow.MainPanel. Each of the eight border strips sets the shared Active flag on MouseDown
 * and clears it on MouseUp; while it is set, MouseMove changes Location and Size by the pointer
 * offset inside that strip. DeviceID, StunerID and ViewID pick the tuner form in
 * DeviceNow[DeviceID].STVForm[StunerID] that receives resize and double-click calls. The
 * constructor must run InitializeComponent before wiring events or setting BorderWidth, since both
 * touch designer controls.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Xml.Serialization;
using System.Drawing;

namespace VelneBex
{
    public partial class SViewForm : Form
    {
        /// <summary>
        /// Indexes into InitWindow.MainPanel.DeviceNow and its STVForm array; -1 is the initial
        /// value, and only the panel resize hook checks ViewID against it.
        /// </summary>
        public int DeviceID = -1;
        public int StunerID = -1;
        public int ViewID = -1;

        /// <summary>
        /// One flag shared by all eight border strips, so the Move handler of any strip resizes
        /// only between a MouseDown and MouseUp on strips.
        /// </summary>
        private Boolean Active = false;
        /// <summary>
        /// Cleared by HideBorders and set by ShowBorders; while false, dragging the overlay panel
        /// does not move the form.
        /// </summary>
        private Boolean Movable = true;
        /// <summary>
        /// Set by the Ratio methods: 0 free, 1 for 4:3, 2 for 16:9, 3 for 16:10.
        /// </summary>
        public int ratio = 0;

        /// <summary>
        /// Last pointer position over TopPanel, compared on each move to detect horizontal motion.
        /// </summary>
        private Point oldp = new Point();
        /// <summary>
        /// Border style saved on entering full screen and restored on leaving it.
        /// </summary>
        private FormBorderStyle oldstatus;
        private Point OldPosition = new Point(); //to move form on Left MouseDown
        private Boolean LeftMouseButtonDown = false;
        public SViewForm()
        {
            InitializeComponent();
            borderEvents();
            // The setter sizes the edge strips and the north and south panels to the shared
            // main-panel border size.
            BorderWidth = InitWindow.MainPanel.BorderSize;
        }
        /// <summary>
        /// The designer sets only cursors and colours on the strips; this gives each strip its own
        /// down, move and up handlers.
        /// </summary>
        private void borderEvents()
        {
            borderE.MouseDown += new System.Windows.Forms.MouseEventHandler(this.borderE_MouseDown);
            borderE.MouseMove += new System.Windows.Forms.MouseEventHandler(this.borderE_MouseMove);
            borderE.MouseUp += new System.Windows.Forms.MouseEventHandler(this.borderE_MouseUp);

            borderS.MouseDown += new System.Windows.Forms.MouseEventHandler(this.borderS_MouseDown);
            borderS.MouseMove += new System.Windows.Forms.MouseEventHandler(this.borderS_MouseMove);
            borderS.MouseUp += new System.Windows.Forms.MouseEventHandler(this.borderS_MouseUp);

            borderSE.MouseDown += new System.Windows.Forms.MouseEventHandler(this.borderSE_MouseDown);
            borderSE.MouseMove += new System.Windows.Forms.MouseEventHandler(this.borderSE_MouseMove);
            borderSE.MouseUp += new System.Windows.Forms.MouseEventHandler(this.borderSE_MouseUp);

            borderW.MouseDown += new System.Windows.Forms.MouseEventHandler(this.borderW_MouseDown);
            borderW.MouseMove += new System.Windows.Forms.MouseEventHandler(this.borderW_MouseMove);
            borderW.MouseUp += new System.Windows.Forms.MouseEventHandler(this.borderW_MouseUp);

            borderSW.MouseDown += new System.Windows.Forms.MouseEventHandler(this.borderSW_MouseDown);
            borderSW.MouseMove += new System.Windows.Forms.MouseEventHandler(this.borderSW_MouseMove);
            borderSW.MouseUp += new System.Windows.Forms.MouseEventHandler(this.borderSW_MouseUp);

            borderN.MouseDown += new System.Windows.Forms.MouseEventHandler(this.borderN_MouseDown);
            borderN.MouseMove += new System.Windows.Forms.MouseEventHandler(this.borderN_MouseMove);
            borderN.MouseUp += new System.Windows.Forms.MouseEventHandler(this.borderN_MouseUp);

            borderNE.MouseDown += new System.Windows.Forms.MouseEventHandler(this.borderNE_MouseDown);
            borderNE.MouseMove += new System.Windows.Forms.MouseEventHandler(this.borderNE_MouseMove);
            borderNE.MouseUp += new System.Windows.Forms.MouseEventHandler(this.borderNE_MouseUp);

            borderNW.MouseDown += new System.Windows.Forms.MouseEventHandler(this.borderNW_MouseDown);
            borderNW.MouseMove += new System.Windows.Forms.MouseEventHandler(this.borderNW_MouseMove);
            borderNW.MouseUp += new System.Windows.Forms.MouseEventHandler(this.borderNW_MouseUp);
        }

        #region borders events
        private void borderE_MouseDown(object sender, MouseEventArgs e)
        {
            Active = true;
        }
        /// <summary>
        /// e.Location is relative to the strip's left edge, so the width grows by the pointer's X;
        /// with Width 400 and X 6 the form becomes 406 wide and the strip moves with the new edge.
        /// Refresh repaints during the drag.
        /// </summary>
        private void borderE_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                this.Size = new Size(this.Width + e.Location.X, this.Height);
                this.Refresh();
            }
        }
        private void borderE_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }
        private void borderS_MouseDown(object sender, MouseEventArgs e)
        {
            Active = true;
        }

        /// <summary>
        /// Same as the east edge but on the vertical axis, growing the height by the pointer's Y
        /// within the strip.
        /// </summary>
        private void borderS_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                this.Size = new Size(this.Width, this.Height + e.Y);
                this.Refresh();
            }
        }

        private void borderS_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }

        private void borderSE_MouseDown(object sender, MouseEventArgs e)
        {
            Active = true;
        }

        /// <summary>
        /// Combines the east and south rules, growing width by X and height by Y.
        /// </summary>
        private void borderSE_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                this.Size = new Size(this.Width + e.X, this.Height + e.Y);
                this.Refresh();
            }
        }
        private void borderSE_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }

        private void borderW_MouseDown(object sender, MouseEventArgs e)
        {
            Active = true;
        }
        /// <summary>
        /// The left edge follows the pointer while the right edge stays put: Left 100, Width 400
        /// and X -10 give Left 90 and Width 410. The two branches set the same values, moving first
        /// when growing and resizing first when shrinking.
        /// </summary>
        private void borderW_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                this.Refresh();
                if (e.X < 0)
                {
                    this.Location = new Point(this.Left + e.X, this.Top);
                    this.Size = new Size(this.Width - e.X, this.Height);
                }
                else
                {
                    this.Size = new Size(this.Width - e.X, this.Height);
                    this.Location = new Point(this.Left + e.X, this.Top);
                }
                this.Refresh();
            }
        }
        private void borderW_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }
        private void borderSW_MouseDown(object sender, MouseEventArgs e)
        {
            Active = true;
        }
        /// <summary>
        /// Horizontal handling as on the west edge, with the height growing by Y as on the south
        /// edge.
        /// </summary>
        private void borderSW_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                if (e.X < 0)
                {
                    this.Location = new Point(this.Left + e.Location.X, this.Top);
                    this.Size = new Size(this.Width - e.Location.X, this.Height + e.Location.Y);

                }
                else
                {
                    this.Size = new Size(this.Width - e.Location.X, this.Height + e.Location.Y);
                    this.Location = new Point(this.Left + e.Location.X, this.Top);
                }
                this.Refresh();
            }
        }
        private void borderSW_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }

        private void borderN_MouseDown(object sender, MouseEventArgs e)
        {
            Active = true;
        }
        /// <summary>
        /// The top edge follows the pointer and the bottom stays put: Top 50, Height 300 and Y 8
        /// give Height 292 and Top 58.
        /// </summary>
        private void borderN_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                if (e.Y > 0)
                {
                    this.Size = new Size(this.Width, this.Height - e.Y);
                    this.Location = new Point(this.Left, this.Top + e.Y);
                }
                else
                {
                    this.Location = new Point(this.Left, this.Top + e.Y);
                    this.Size = new Size(this.Width, this.Height - e.Y);
                }
                this.Refresh();
            }
        }
        private void borderN_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }

        private void borderNE_MouseDown(object sender, MouseEventArgs e)
        {
            Active = true;
        }
        /// <summary>
        /// Width grows by X as on the east edge; top and height follow the north-edge rule.
        /// </summary>
        private void borderNE_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                if (e.Y < 0)
                {
                    this.Location = new Point(this.Left, this.Top + e.Y);
                    this.Size = new Size(this.Width + e.X, this.Height - e.Y);
                }
                else
                {
                    this.Size = new Size(this.Width + e.X, this.Height - e.Y);
                    this.Location = new Point(this.Left, this.Top + e.Y);
                }
                this.Refresh();
            }
        }
        private void borderNE_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }

        private void borderNW_MouseDown(object sender, MouseEventArgs e)
        {
            Active = true;
        }
        /// <summary>
        /// Moves both the top and left edges; the move-first branch is taken when either offset is
        /// negative.
        /// </summary>
        private void borderNW_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                if (e.Y < 0 || e.X < 0)
                {
                    this.Location = new Point(this.Left + e.X, this.Top + e.Y);
                    this.Size = new Size(this.Width - e.X, this.Height - e.Y);
                }
                else
                {
                    this.Size = new Size(this.Width - e.X, this.Height - e.Y);
                    this.Location = new Point(this.Left + e.X, this.Top + e.Y);
                }
                this.Refresh();
            }
        }
        private void borderNW_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }
        #endregion

        #region Border
        /// <summary>
        /// Reads the east strip's width. The setter changes the east and west widths and the north
        /// and south panel heights, while corner pieces keep their designer width of 10.
        /// </summary>
        public int BorderWidth
        {
            get { return borderE.Width; }
            set
            {
                borderE.Width = value;
                borderW.Width = value;
                panelSouth.Height = value;
                panelNorth.Height = value;
            }
        }
        /// <summary>
        /// Write-only; paints every one of the eight strips with the same colour.
        /// </summary>
        public Color BorderColor
        {
            set
            {
                borderE.BackColor = value;
                borderW.BackColor = value;
                borderN.BackColor = value;
                borderNE.BackColor = value;
                borderS.BackColor = value;
                borderSE.BackColor = value;
                borderSW.BackColor = value;
                borderNW.BackColor = value;
            }
        }

        /// <summary>
        /// Hiding the north and south panels also hides the corner pieces inside them, and clearing
        /// Movable stops drag-moving as well as resizing.
        /// </summary>
        public void HideBorders()
        {
            borderE.Visible = false;
            borderW.Visible = false;
            panelSouth.Visible = false;
            panelNorth.Visible = false;
            Movable = false;
        }
        public void ShowBorders()
        {
            borderE.Visible = true;
            borderW.Visible = true;
            panelSouth.Visible = true;
            panelNorth.Visible = true;
            Movable = true;
        }
        #endregion


        /// <summary>
        /// Forwards each video-panel resize to the owning tuner form's multi-view layout, skipped
        /// while ViewID is -1.
        /// </summary>
        private void plTV_SizeChanged(object sender, System.EventArgs e)
        {
            if (ViewID != -1)
                InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].satelliteTV.resizeMultiView((uint)ViewID);
        }

        #region OSD Timer
        /// <summary>
        /// Disables itself on the first tick, so each enable yields one tick after the 3000 ms
        /// interval.
        /// </summary>
        private void OSDtimer_Tick(object sender, System.EventArgs e)
        {
            OSDtimer.Enabled = false;
        }
        #endregion

        #region TVForm
        private void TVForm_LocationChanged(object sender, System.EventArgs e)
        {
        }
        #endregion

        #region Ratio
        private void msiFree_Click(object sender, System.EventArgs e)
        {
            RatioFree();
        }

        private void msi43_Click(object sender, System.EventArgs e)
        {
            Ratio43();
        }

        private void msi169_Click(object sender, System.EventArgs e)
        {
            Ratio169();
        }

        /// <summary>
        /// Height comes from width, dividing before multiplying, so width is floored to a multiple
        /// of 16: Width 405 gives 405/16 = 25, then 225. While maximized neither ratio nor size
        /// changes.
        /// </summary>
        public void Ratio169()
        {
            if (this.WindowState != FormWindowState.Maximized)
            {
                ratio = 2;
                this.Height = (this.Width / 16) * 9;
            }
        }
        /// <summary>
        /// Same as 16:9 with quarters: Width 405 gives 101 * 3 = 303.
        /// </summary>
        public void Ratio43()
        {
            if (this.WindowState != FormWindowState.Maximized)
            {
                ratio = 1;
                this.Height = (this.Width / 4) * 3;
            }
        }
        /// <summary>
        /// Not on the context menu; reached only by callers of this public method. Width 405 gives
        /// 25 * 10 = 250.
        /// </summary>
        public void Ratio1610()
        {
            if (this.WindowState != FormWindowState.Maximized)
            {
                ratio = 3;
                this.Height = (this.Width / 16) * 10;
            }
        }
        /// <summary>
        /// Only records the free mode and leaves the current size as it is.
        /// </summary>
        public void RatioFree()
        {
            if (this.WindowState != FormWindowState.Maximized)
            {
                ratio = 0;
            }
        }
        #endregion

        private void TVForm_SizeChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// From Normal it saves the border style, hides the edges and maximizes; from any other
        /// state it restores them. The designer sets this menu item invisible.
        /// </summary>
        private void fullScreenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Normal)
            {
                oldstatus = this.FormBorderStyle;
                this.HideBorders();
                this.FormBorderStyle = FormBorderStyle.None;
                WindowState = FormWindowState.Maximized;
            }
            else
            {
                this.FormBorderStyle = oldstatus;
                this.ShowBorders();
                WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        /// Brings back the edges and re-enables drag-moving.
        /// </summary>
        private void sizableToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowBorders();
        }

        /// <summary>
        /// Hides the edges and disables drag-moving.
        /// </summary>
        private void windowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.HideBorders();
        }

        /// <summary>
        /// Toggles whether the window stays above other windows.
        /// </summary>
        private void topToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.TopMost = !this.TopMost;
        }

        private void TVForm_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        private void TVForm_KeyUp(object sender, KeyEventArgs e)
        {
        }

        private void snaToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// On activation every border strip takes the main panel's focus colour.
        /// </summary>
        private void CustomizedForm_Activated(object sender, EventArgs e)
        {
            BorderColor = InitWindow.MainPanel.FocusBorderColor;
        }

        private void CustomizedForm_Deactivate(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Stores the press point in TopPanel coordinates so later moves can measure the drag.
        /// </summary>
        private void broculosDrawing1_MouseDown(object sender, MouseEventArgs e)
        {
            OldPosition = e.Location; //assinging mouse position to oldposition variable at MouseDown event
            LeftMouseButtonDown = true;
        }

        private void broculosDrawing1_MouseUp(object sender, MouseEventArgs e)
        {
            LeftMouseButtonDown = false;
        }

        /// <summary>
        /// The form moves along with the pointer, so e.X - OldPosition.X is the step since the last
        /// move: pressed at (50,40) and now at (58,40) moves Left by 8, and the pointer is back at
        /// (50,40) relative to the panel.
        /// </summary>
        private void broculosDrawing1_MouseMove(object sender, MouseEventArgs e)
        {
            Cursor.Show();
            if (LeftMouseButtonDown && this.WindowState != FormWindowState.Maximized && Movable)
            {
                this.Left = e.X - OldPosition.X + this.Left;
                this.Top = e.Y - OldPosition.Y + this.Top;
            }

            // Horizontal motion restarts the hide-toolbar countdown; toggling Enabled off and on
            // resets its 3000 ms interval, and the first enable also focuses the form.
            if (e.X != oldp.X)
            {
                if (!tmHideToolbar.Enabled)
                {
                    tmHideToolbar.Enabled = true;
                    this.Focus();
                }
                else
                {
                    tmHideToolbar.Enabled = false;
                    tmHideToolbar.Enabled = true;
                }
            }
            // Saved after the comparison so the next move compares against this event.
            oldp = e.Location;
        }
        /// <summary>
        /// A double-click asks the owning tuner form to switch the multi-view channel shown in this
        /// view.
        /// </summary>
        private void broculosDrawing1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            InitWindow.MainPanel.DeviceNow[DeviceID].STVForm[StunerID].SwitchMVChannel(ViewID);
        }
    }
}
