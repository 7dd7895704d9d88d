/*
 * A borderless view window for one multi-view slot that the user can resize and drag. Eight border
 * strips act as resize handles. MouseDown on any strip sets the shared Active flag, MouseMove
 * changes Location and Size by the cursor's offset within the strip, and MouseUp clears the flag.
 * Dragging TopPanel moves the whole form unless Movable is off or the form is maximised.
 * Double-clicking TopPanel, or resizing plTV, calls back into the owning CTVForm, found through
 * DeviceID, CtunerID and ViewID, so the creator must set those IDs first.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using System.Drawing;

namespace VelneBex
{
    public partial class CViewForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Shared by all eight strips. It is true from a MouseDown on any strip until a MouseUp,
        /// and only while it is true does MouseMove resize the form.
        /// </summary>
        private bool Active;

        /// <summary>
        /// The east strip's width stands for the thickness of every side. The setter also sizes the
        /// west strip and both horizontal panels, and the corner boxes docked inside those panels
        /// take the panel height.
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
        /// Write-only. Every strip gets the colour, the four corners included.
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
        /// Hiding the strips also clears Movable, so dragging TopPanel no longer moves the form
        /// until ShowBorders runs.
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

        /// <summary>
        /// -1 means unset. DeviceID indexes MainPanel.DeviceNow, CtunerID that device's CTVForm
        /// array, and ViewID the multi-view slot passed to the CTV.
        /// </summary>
        public int DeviceID = -1;
        public int CtunerID = -1;
        public int ViewID = -1;
        /// <summary>
        /// Set by a press of any mouse button on TopPanel, not only the left one.
        /// </summary>
        private bool LeftMouseButtonDown;

        private bool Movable = true;
        /// <summary>
        /// oldp is the last cursor position seen on TopPanel; OldPosition is where the current drag
        /// began.
        /// </summary>
        Point oldp = new Point();
        Point OldPosition = new Point();

        public CViewForm()
        {
            InitializeComponent();
            borderEvents();
            // BorderWidth is applied after InitializeComponent because its setter resizes the
            // strips that the designer code creates.
            BorderWidth = InitWindow.MainPanel.BorderSize;
        }
        /// <summary>
        /// The mouse handlers for the strips are attached here in code. The designer sets only
        /// their cursors and colours.
        /// </summary>
        private void borderEvents()
        {
            borderE.MouseDown += new MouseEventHandler(borderE_MouseDown);
            borderE.MouseMove += new MouseEventHandler(borderE_MouseMove);
            borderE.MouseUp += new MouseEventHandler(borderE_MouseUp);

            borderS.MouseDown += new MouseEventHandler(borderS_MouseDown);
            borderS.MouseMove += new MouseEventHandler(borderS_MouseMove);
            borderS.MouseUp += new MouseEventHandler(borderS_MouseUp);

            borderSE.MouseDown += new MouseEventHandler(borderSE_MouseDown);
            borderSE.MouseMove += new MouseEventHandler(borderSE_MouseMove);
            borderSE.MouseUp += new MouseEventHandler(borderSE_MouseUp);

            borderW.MouseDown += new MouseEventHandler(borderW_MouseDown);
            borderW.MouseMove += new MouseEventHandler(borderW_MouseMove);
            borderW.MouseUp += new MouseEventHandler(borderW_MouseUp);

            borderSW.MouseDown += new MouseEventHandler(borderSW_MouseDown);
            borderSW.MouseMove += new MouseEventHandler(borderSW_MouseMove);
            borderSW.MouseUp += new MouseEventHandler(borderSW_MouseUp);

            borderN.MouseDown += new MouseEventHandler(borderN_MouseDown);
            borderN.MouseMove += new MouseEventHandler(borderN_MouseMove);
            borderN.MouseUp += new MouseEventHandler(borderN_MouseUp);

            borderNE.MouseDown += new MouseEventHandler(borderNE_MouseDown);
            borderNE.MouseMove += new MouseEventHandler(borderNE_MouseMove);
            borderNE.MouseUp += new MouseEventHandler(borderNE_MouseUp);

            borderNW.MouseDown += new MouseEventHandler(borderNW_MouseDown);
            borderNW.MouseMove += new MouseEventHandler(borderNW_MouseMove);
            borderNW.MouseUp += new MouseEventHandler(borderNW_MouseUp);
        }
        #region Borders
        //Right Border
        private void borderE_MouseDown(object sender, MouseEventArgs e)
        {
            Active = true;
        }
        private void borderE_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                // e.X is measured from the strip's own left edge, which lies at the form's right
                // side, so moving the cursor 20 px past it makes Width grow by about 20.
                this.Size = new System.Drawing.Size(this.Width + e.Location.X, this.Height);
                this.Refresh();
            }
        }
        private void borderE_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }
        
        //Bottom Border
        private void borderS_MouseDown(object sender, MouseEventArgs e)
        {
            Active = true;
        }
        private void borderS_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                // The bottom strip works the same way vertically, adding e.Y to Height.
                this.Size = new System.Drawing.Size(this.Width, this.Height + e.Y);
                this.Refresh();
            }
        }
        private void borderS_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }
        
        //Bottom Right Border
        private void borderSE_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Active = true;
        }
        private void borderSE_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (Active)
            {
                // The corner adds both offsets, widening by e.X and heightening by e.Y.
                this.Size = new System.Drawing.Size(this.Width + e.X, this.Height + e.Y);
                this.Refresh();
            }
        }
        private void borderSE_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }
        
        //Left Border
        private void borderW_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Active = true;
        }
        private void borderW_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (Active)
            {
                this.Refresh();
                // Left and Width change by e.X in opposite directions so the right edge stays put.
                // With e.X of -10, Left drops by 10 and Width grows by 10. Growing moves the form
                // first; shrinking narrows it first.
                if (e.X < 0)
                {
                    this.Location = new System.Drawing.Point(this.Left + (e.X), this.Top);
                    this.Size = new System.Drawing.Size(this.Width - (e.X), this.Height);
                }
                else
                {
                    this.Size = new System.Drawing.Size(this.Width - (e.X), this.Height);
                    this.Location = new System.Drawing.Point(this.Left + (e.X), this.Top);
                }
                this.Refresh();
            }
        }
        private void borderW_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Active = false;
        }
        
        //Left Bottom Border
        private void borderSW_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Active = true;
        }
        private void borderSW_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (Active)
            {
                // Horizontally the same as the west strip; Height also grows by e.Y, as with the
                // bottom strip.
                if (e.X < 0)
                {
                    this.Location = new System.Drawing.Point(this.Left + e.Location.X, this.Top);
                    this.Size = new System.Drawing.Size(this.Width - e.Location.X, this.Height + e.Location.Y);
                }
                else
                {
                    this.Size = new System.Drawing.Size(this.Width - e.Location.X, this.Height + e.Location.Y);
                    this.Location = new System.Drawing.Point(this.Left + e.Location.X, this.Top);
                }
                this.Refresh();
            }
        }
        private void borderSW_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Active = false;
        }

        //Top Border
        private void borderN_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Active = true;
        }
        private void borderN_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (Active)
            {
                // Top and Height change by e.Y in opposite directions so the bottom edge stays.
                // With e.Y of 15, Height drops by 15 and Top moves down 15; a negative e.Y moves
                // the form first.
                if (e.Y > 0)
                {
                    this.Size = new System.Drawing.Size(this.Width, this.Height - (e.Y));
                    this.Location = new System.Drawing.Point(this.Left, this.Top + (e.Y));
                }
                else
                {
                    this.Location = new System.Drawing.Point(this.Left, this.Top + (e.Y));
                    this.Size = new System.Drawing.Size(this.Width, this.Height - (e.Y));
                }
                this.Refresh();
            }
        }
        private void borderN_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Active = false;
        }
        
        //Right Top Border
        private void borderNE_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Active = true;
        }
        private void borderNE_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (Active)
            {
                // The top is handled as on the north strip and the width as on the east strip. The
                // form moves first when the cursor is above the strip.
                if (e.Y < 0)
                {
                    this.Location = new System.Drawing.Point(this.Left, this.Top + e.Y);
                    this.Size = new System.Drawing.Size(this.Width + e.X, this.Height - e.Y);
                }
                else
                {
                    this.Size = new System.Drawing.Size(this.Width + e.X, this.Height - e.Y);
                    this.Location = new System.Drawing.Point(this.Left, this.Top + e.Y);
                }
                this.Refresh();
            }
        }
        private void borderNE_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Active = false;
        }

        //Top Left Border
        private void borderNW_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Active = true;
        }
        private void borderNW_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (Active)
            {
                // Both edges move. If either offset is negative the form is moved first; otherwise
                // it is shrunk first.
                if (e.Y < 0 || e.X < 0)
                {
                    this.Location = new System.Drawing.Point(this.Left + e.X, this.Top + e.Y);
                    this.Size = new System.Drawing.Size(this.Width - e.X, this.Height - e.Y);
                }
                else
                {
                    this.Size = new System.Drawing.Size(this.Width - e.X, this.Height - e.Y);
                    this.Location = new System.Drawing.Point(this.Left + e.X, this.Top + e.Y);
                }
                this.Refresh();
            }
        }
        private void borderNW_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Active = false;
        }
        #endregion

        /// <summary>
        /// Whenever the video panel changes size, the owning tuner's CTV is asked to resize this
        /// view's slot. This is skipped while ViewID is still -1.
        /// </summary>
        private void plTV_SizeChanged(object sender, EventArgs e)
        {
            if (ViewID != -1)
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].CTV.resizeMultiView((uint)ViewID);
            }
        }

        private void OSDtimer_Tick(object sender, EventArgs e)
        {
            // The designer gives this timer 3000 ms, and it switches itself off after its first
            // tick.
            OSDtimer.Enabled = false;
        }

        private void TVForm_LocationChanged(object sender, EventArgs e)
        {
        }

        private void msiFree_Click(object sender, EventArgs e)
        {
            RatioFree();
        }

        private void msi43_Click(object sender, EventArgs e)
        {
            Ratio43();
        }

        private void msi169_Click(object sender, EventArgs e)
        {
            Ratio169();
        }
        public int ratio = 0; //0=free,1=4:3,2=16:9,3=16:10
        /// <summary>
        /// Width is kept and Height is derived, dividing before multiplying. Width 400 gives 400/16
        /// = 25 and 25*9 = 225; Width 410 also gives 225, because the integer division drops the
        /// remainder.
        /// </summary>
        public void Ratio169()
        {
            if ((this).WindowState != FormWindowState.Maximized)
            {
                ratio = 2;
                this.Height = (this.Width / 16) * 9;
            }
        }
        /// <summary>
        /// Width 402 gives 402/4 = 100, so Height becomes 300.
        /// </summary>
        public void Ratio43()
        {
            if ((this).WindowState != FormWindowState.Maximized)
            {
                ratio = 1;
                this.Height = (this.Width / 4) * 3;
            }
        }
        /// <summary>
        /// Width 400 gives 25*10, a Height of 250.
        /// </summary>
        public void Ratio1610()
        {
            if ((this).WindowState != FormWindowState.Maximized)
            {
                ratio = 3;
                this.Height = (this.Width / 16) * 10;
            }
        }
        /// <summary>
        /// Only records the free mode and leaves the size as it is. All four ratio methods do
        /// nothing while the form is maximised.
        /// </summary>
        public void RatioFree()
        {
            if ((this).WindowState != FormWindowState.Maximized)
            {
                ratio = 0;
            }
        }
        private void TVForm_SizeChanged(object sender, EventArgs e)
        {
        }

        private void fullScreenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // From Normal, the border style is saved, the strips are hidden and the form is
            // maximised. From any other state, the saved style and the strips are restored and the
            // form returns to Normal.
            if (WindowState == FormWindowState.Normal)
            {
                oldstatus = FormBorderStyle;
                this.HideBorders();
                FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                WindowState = FormWindowState.Maximized;
            }
            else
            {
                FormBorderStyle = oldstatus;
                this.ShowBorders();
                WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        /// Filled on entering full screen and read back on leaving it.
        /// </summary>
        FormBorderStyle oldstatus;

        private void sizableToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shows the resize strips and re-enables dragging.
            this.ShowBorders();
        }

        private void windowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Hides the resize strips and disables dragging.
            this.HideBorders();
        }

        private void topToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Each click flips TopMost.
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

        private void CustomizedForm_Activated(object sender, EventArgs e)
        {
            // Activation recolours every strip with the panel's focus colour.
            BorderColor = InitWindow.MainPanel.FocusBorderColor;
        }

        private void CustomizedForm_Deactivate(object sender, EventArgs e)
        {
        }

        private void broculosDrawing1_MouseDown(object sender, MouseEventArgs e)
        {
            // Drag origin, in TopPanel coordinates.
            OldPosition = e.Location;
            LeftMouseButtonDown = true;
        }

        private void broculosDrawing1_MouseUp(object sender, MouseEventArgs e)
        {
            LeftMouseButtonDown = false;
        }

        private void broculosDrawing1_MouseMove(object sender, MouseEventArgs e)
        {
            // The cursor is shown again on every move over the panel.
            Cursor.Show();
            if ((LeftMouseButtonDown) && (WindowState != FormWindowState.Maximized) && (Movable))
            {
                // The form moves by the cursor's offset from the drag origin, so the grabbed point
                // stays under the cursor. Grabbed at (50,40) and now at (60,35), Left moves +10
                // and Top -5.
                this.Left = e.X - OldPosition.X + this.Left;
                this.Top = e.Y - OldPosition.Y + this.Top;
            }

            // Only horizontal movement counts. The first such move starts tmHideToolbar and
            // focuses the form; later moves switch it off and on to restart its 3000 ms count.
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
            oldp = e.Location;
        }

        private void broculosDrawing1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Passes this view's ViewID to the owning tuner form's SwitchMVChannel. DeviceID and
            // CtunerID index the arrays directly here, so they must already be set.
            InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID].SwitchMVChannel(ViewID);
        }
    }
}
