using System;
using System.Windows.Forms;
using System.Drawing;

namespace VelneBex
{
    /**
     * @brief Class that represent a multiple window customized form.
     */
    public partial class DViewForm : Form
    {
        /// <summary>
        /// One flag shared by all eight handles. Any handle's MouseDown sets it and any handle's
        /// MouseUp clears it, so only one resize runs at a time.
        /// </summary>
        private bool Active; /**< Variable to maintain the border active. */
        /// <summary>
        /// Each of these three IDs is -1 until assigned.
        /// </summary>
        public int DeviceID = -1; /**< Device associeted with the form. */
        public int DtunerID = -1; /**< DTV tunner code associeted with the form. */
        public int ViewID = -1; /**< View into the tunner device. */
        /// <summary>
        /// The ratio methods write 0 for free, 1 for 4:3, 2 for 16:9 and 3 for 16:10.
        /// </summary>
        public int ratio; /**< Ratio represent the size. */
        /// <summary>
        /// False while the borders are hidden, which also blocks dragging by the video surface.
        /// </summary>
        private bool Movable = true; /**< Flag variable that indicate the active border. */
        /// <summary>
        /// Holds a saved value only after full screen has been entered.
        /// </summary>
        private FormBorderStyle oldstatus; /**< Variable that indicate the previous border type. */
        private bool LeftMouseButtonDown; /**< Variable that indicate the left mouse button is pressed. */
        /// <summary>
        /// Last pointer position seen on the video surface, used to detect horizontal motion.
        /// </summary>
        private Point oldp = new Point(); /**< Point from which the mouse is moved to. */
        /// <summary>
        /// Grab point in TopPanel client coordinates, kept for the whole drag.
        /// </summary>
        private Point OldPosition = new Point(); /**< Point where it was before. */
        /**
         * @brief Constructor. Inits the multiple window form components and associates the borders.
         */
        public DViewForm()
        {
            InitializeComponent();
            borderEvents();
            // Must follow InitializeComponent, because the setter writes to border controls
            // created there.
            BorderWidth = InitWindow.MainPanel.BorderSize;
        }
        /**
         * @brief Funcition that associate border events.
         */
        private void borderEvents()
        {
            // Each handle has its own handlers, but they all share the Active flag.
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
        /**
         * @brief Flag active mouse press even in east border.
         */
        private void borderE_MouseDown(object sender, MouseEventArgs e)
        {
            Active = true;
        }
        /**
         * @brief Change size active mouse press even in east border.
         */
        private void borderE_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                // e.X is measured from the handle's left edge, and the handle moves with the right
                // edge, so each move adds only the new offset. With Width 400 and the pointer 5 px
                // into the handle, Width becomes 405.
                Size=new Size(Width + e.X,Height);
                Refresh();
            }
        }
        /**
         * @brief Flag unactive mouse press even in east border.
         */
        private void borderE_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }
        /**
         * @brief Flag active mouse press even in south border.
         */
        private void borderS_MouseDown(object sender, MouseEventArgs e)
        {
            Active = true;
        }
        /**
         * @brief Change size active mouse press even in south border.
         */
        private void borderS_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                // e.Y is measured from the handle's top, so Height 300 with the pointer 4 px down
                // gives 304.
                Size = new Size(Width, Height + e.Y);
                Refresh();
            }
        }
        /**
         * @brief Flag unactive mouse press even in south border.
         */
        private void borderS_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }
        /**
         * @brief Flag active mouse press even in Southeast border.
         */
        private void borderSE_MouseDown(object sender, MouseEventArgs e)
        {
            Active = true;
        }
        /**
        * @brief Change size active mouse press even in Southeast border.
        */
        private void borderSE_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                // Grows both axes by the pointer offset within the corner handle.
                Size = new Size(Width + e.X, Height + e.Y);
                Refresh();
            }
        }
        /**
         * @brief Flag unactive mouse press even in Southeast border.
         */
        private void borderSE_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }
        /**
         * @brief Flag active mouse press even in west border.
         */
        private void borderW_MouseDown(object sender, MouseEventArgs e)
        {
            Active = true;
        }
        /**
         * @brief Change size active mouse press even in west border.
         */
        private void borderW_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                Refresh();
                // The right edge stays put because Left moves by e.X and Width changes by -e.X.
                // With Left 100, Width 400 and e.X -10, the result is Left 90 and Width 410, and
                // the right edge is 500 either way. When growing, the form moves first; when
                // shrinking, it shrinks first. Either way, the in-between frame is never wider
                // than the end result.
                if (e.X < 0)
                {
                    Location = new Point(Left + e.X, Top);
                    Size = new Size(Width - e.X, Height);
                }
                else
                {
                    Size = new Size(Width - e.X, Height);
                    Location = new Point(Left + e.X, Top);
                }
                Refresh();
            }
        }
        /**
         * @brief Flag unactive mouse press even in west border.
         */
        private void borderW_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }
        /**
         * @brief Flag active mouse press even in southwest border.
         */
        private void borderSW_MouseDown(object sender, MouseEventArgs e)
        {
            Active = true;
        }
         /**
         * @brief Change size active mouse press even in southwest border.
         */
        private void borderSW_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                // Same left-edge handling as the west handle, while the height grows downward by
                // e.Y.
                if (e.X < 0)
                {
                    Location = new Point(Left + e.Location.X, Top);
                    Size = new Size(Width - e.Location.X, Height + e.Location.Y);
                }
                else
                {
                    Size = new Size(Width - e.Location.X, Height + e.Location.Y);
                    Location = new Point(Left + e.Location.X, Top);
                }
                Refresh();
            }
        }
        /**
         * @brief Flag unactive mouse press event in southwest border.
         */
        private void borderSW_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }
        /**
         * @brief Flag active mouse press event in north border.
         */
        private void borderN_MouseDown(object sender, MouseEventArgs e)
        {
            Active = true;
        }
        /**
         * @brief Change size active mouse press even in north border.
         */
        private void borderN_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                // The bottom edge stays put. With Top 200, Height 300 and e.Y 10, the result is
                // Top 210 and Height 290. The form shrinks before moving, or moves before growing.
                if (e.Y > 0)
                {
                    Size = new Size(Width, Height - e.Y);
                    Location = new Point(Left, Top + e.Y);
                }
                else
                {
                    Location = new Point(Left, Top + e.Y);
                    Size = new Size(Width, Height - e.Y);
                }
                Refresh();
            }
        }
        /**
         * @brief Flag unactive mouse press event in north border.
         */
        private void borderN_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }
        /**
         * @brief Flag active mouse press even in northeast border.
         */
        private void borderNE_MouseDown(object sender, MouseEventArgs e)
        {
            Active = true;
        }
        /**
         * @brief Change size active mouse press even in northeast border.
         */
        private void borderNE_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                // Only the top edge is compensated here. The width grows to the right as on the
                // east handle.
                if (e.Y < 0)
                {
                    Location = new Point(Left, Top + e.Y);
                    Size = new Size(Width + e.X, Height - e.Y);
                }
                else
                {
                    Size = new Size(Width + e.X, Height - e.Y);
                    Location = new Point(Left, Top + e.Y);
                }
                Refresh();
            }
        }
        /**
         * @brief Flag unactive mouse press event in northeast border.
         */
        private void borderNE_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }
        /**
         * @brief Flag active mouse press even in northwest border.
         */
        private void borderNW_MouseDown(object sender, MouseEventArgs e)
        {
            Active = true;
        }
        /**
         * @brief Change size active mouse press even in northwest border.
         */
        private void borderNW_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                // If either axis is negative, the form moves first, even when the other axis is
                // positive.
                if (e.Y < 0 || e.X < 0)
                {
                    Location = new Point(Left + e.X, Top + e.Y);
                    Size = new Size(Width - e.X, Height - e.Y);
                }
                else
                {
                    Size = new Size(Width - e.X, Height - e.Y);
                    Location = new Point(Left + e.X, Top + e.Y);
                }
                Refresh();
            }
        }
        /**
         * @brief Flag unactive mouse press even in northwest border.
         */
        private void borderNW_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }
        /**
         * @brief Function to set border width.
         * 
         */
        public int BorderWidth
        {
            // Reads only the east handle. The setter writes all four edges together, so they are
            // taken to match.
            get { return borderE.Width; }
            set
            {
                // East/West border width
                borderE.Width = value;
                borderW.Width = value;
                // South/North border height
                panelSouth.Height = value;
                panelNorth.Height = value;
            }
        }
        /**
         * @brief Function to set border color.
         */
        public Color BorderColor
        {
            set
            {
                // Write-only. Covers all eight handles, including the corners.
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
        /**
         * @brief Function to hide all the borders.
         */
        public void HideBorders()
        {
            borderE.Visible = false;
            borderW.Visible = false;
            // Hiding the two panels also hides the corner handles inside them.
            panelSouth.Visible = false;
            panelNorth.Visible = false;
            Movable = false;
        }
        /**
         * @brief Function to show all the borders.
         */
        public void ShowBorders()
        {
            borderE.Visible = true;
            borderW.Visible = true;
            panelSouth.Visible = true;
            panelNorth.Visible = true;
            Movable = true;
        }
        /**
         * @brief Function to resize the multiple view when the video panel size changes.
         */
        private void plTV_SizeChanged(object sender, EventArgs e)
        {
            // -1 means no view is bound yet. Once ViewID is set, DeviceID and DtunerID must index
            // valid entries.
            if (ViewID != -1)
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].digitalTV.resizeMultiView((uint)ViewID);
            }
        }
        /**
         * @brief Function to disable the OSD timer.
         */
        private void OSDtimer_Tick(object sender, EventArgs e)
        {
            // Disables itself on the first tick, so each enabling gives a single 3000 ms timeout.
            OSDtimer.Enabled = false;
        }
        /**
        * @brief Function executed when the location changes.
        */
        private void TVForm_LocationChanged(object sender, EventArgs e)
        {
        }
        /**
         * @brief Function to set the free ratio.
         */
        private void msiFree_Click(object sender, EventArgs e)
        {
            RatioFree();
        }
        /**
         * @brief Function to set the ratio 4:3
         */
        private void msi43_Click(object sender, EventArgs e)
        {
            Ratio43();
        }
        /**
         * @brief Function to set the ratio 16:9
         */
        private void msi169_Click(object sender, EventArgs e)
        {
            Ratio169();
        }
        /**
         * @brief Function to set the ratio 16:9
         */
        public void Ratio169()
        {
            // When maximized, both ratio and height stay unchanged.
            if (WindowState != FormWindowState.Maximized)
            {
                // Only records the choice. The height below is set once, at this call.
                ratio = 2;
                // The division is done before the multiplication, so any remainder is dropped.
                // Width 400 gives 400 / 16 * 9 = 225, and Width 410 also gives 225. MinimumSize
                // clamps the result: Width 80 gives 45, which becomes 60.
                this.Height = this.Width / 16 * 9;
            }
        }
        /**
         * @brief Function to set the ratio 4:3
         */
        public void Ratio43()
        {
            if (WindowState != FormWindowState.Maximized)
            {
                ratio = 1;
                // Width 400 gives 400 / 4 * 3 = 300. Width 402 also gives 300.
                this.Height = this.Width / 4 * 3;
            }
        }
        /**
         * @brief Function to set the ratio 16:10
         */
        public void Ratio1610()
        {
            if (WindowState != FormWindowState.Maximized)
            {
                ratio = 3;
                // Width 400 gives 400 / 16 * 10 = 250.
                this.Height = this.Width / 16 * 10;
            }
        }
        /**
         * @brief Function to set the free ratio
         */
        public void RatioFree()
        {
            if (WindowState != FormWindowState.Maximized)
            {
                // The size is left as it is; only the code changes.
                ratio = 0;
            }
        }
        /**
         * @brief Function that execute upon resize the form.
         */
        private void TVForm_SizeChanged(object sender, EventArgs e)
        {
        }
        /**
         * @brief Function that toggles between fullscreen and window mode.
         */
        private void fullScreenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Normal)
            {
                // Saved before it is overwritten with None, so the else branch can restore it.
                oldstatus = this.FormBorderStyle;
                // The borders are hidden before maximizing, and the Movable flag cleared there
                // blocks dragging while full screen.
                HideBorders();
                FormBorderStyle = FormBorderStyle.None;
                WindowState = FormWindowState.Maximized;
            }
            else
            {
                // Restores whatever style was saved when full screen was entered.
                FormBorderStyle = oldstatus;
                ShowBorders();
                WindowState = FormWindowState.Normal;
            }
        }
        /**
         * @brief Function that shows the borders.
         */
        private void sizableToolStripMenuItem_Click(object sender, EventArgs e)
        {                
            ShowBorders();
        }
        /**
         * @brief Function that hides the borders.
         */
        private void windowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Besides hiding the handles, this stops dragging until ShowBorders runs.
            HideBorders();
        }
        /**
         * @brief Function that toggles the form always on top.
         */
        private void topToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Each click flips the current state.
            TopMost = !TopMost;            
        }
        /**
         * @brief Function executed upon form close.
         */
        private void TVForm_FormClosed(object sender, FormClosedEventArgs e)
        {
                  
        }
        /**
         * @brief Function executed upon key release.
         */
        private void TVForm_KeyUp(object sender, KeyEventArgs e)
        {

        }
        /**
         * @brief Function executed upon click on the snapshot menu item.
         */
        private void snaToolStripMenuItem_Click(object sender, EventArgs e)
        {                       

        }
        /**
         * @brief Function to set the focus border color when the form is active.
         */
        private void CustomizedForm_Activated(object sender, EventArgs e)
        {
            BorderColor = InitWindow.MainPanel.FocusBorderColor;
        }
        /**
         * @brief Function executed when the form is deactivated.
         */
        private void CustomizedForm_Deactivate(object sender, EventArgs e)
        {
        }
        /**
         * @brief Function to get when mouse key pressed.
         */
        private void broculosDrawing1_MouseDown(object sender, MouseEventArgs e)
        {
            // The grab point is not updated during the drag.
            OldPosition = e.Location;
            LeftMouseButtonDown = true;
        }
        /**
         * @brief Function to get when mouse key released.
         */
        private void broculosDrawing1_MouseUp(object sender, MouseEventArgs e)
        {
            LeftMouseButtonDown = false;
        }
        /**
         * @brief Function to get the new location when the form is moved.
         */
        private void broculosDrawing1_MouseMove(object sender, MouseEventArgs e)
        {
            Cursor.Show();
			if (LeftMouseButtonDown && WindowState != FormWindowState.Maximized && Movable)
            {
                // TopPanel moves with the form, so after each move the pointer is back at the grab
                // point. The offset from the grab point is therefore the distance to move. With a
                // grab at (50,40) and the pointer at (55,38), Left gains 5 and Top loses 2.
                this.Left = e.X - OldPosition.X + this.Left;
                this.Top = e.Y - OldPosition.Y + this.Top;
            }
            // Only horizontal motion restarts the hide timer. Purely vertical moves do not.
            if (e.X != oldp.X)
            {
                if (tmHideToolbar.Enabled == false)
                {
                    tmHideToolbar.Enabled = true;
                    // Focus is taken only when the timer starts, not on every move.
                    this.Focus();
                }
                else
                {
                    // Turning the timer off and on again restarts its 3000 ms countdown from zero.
                    tmHideToolbar.Enabled = false;
                    tmHideToolbar.Enabled = true;
                }
            }
            // Stored on every move, so the next event compares against the latest position.
            oldp = e.Location;
        }
        /**
         * @brief Function to switch to a channel of the multiple view or single view upon mouse double click.
         */
        private void broculosDrawing1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].SwitchMVChannel(ViewID);
        }
    }
}
