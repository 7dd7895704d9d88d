/*
 * Hosts the DVB-C playback window's startup, aspect-ratio layout and hand-drawn border resizing.
 * ExecuteCTV builds and runs the tuner graph into plTV, loads the channel table into cInfo and
 * tunes the channel last stored in the registry. It then calls TVForm_SizeChanged to lay out the
 * window. The Ratio methods and TVForm_SizeChanged share cInfo[ChannelNow].KeepRatioType (1 keep
 * source, 2 free, 3 for 4:3, 4 for 16:9) and iZoom to size plTV, with pbTop, plTimeShifting and
 * TopPanel copying its bounds. The eight border pieces share one Active flag, which is set on
 * mouse-down, used on mouse-move and cleared on mouse-up.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.Drawing;
using System.Management;
using TalviVel.GC;
using TalviVel.GC.DigitalType;
using TalviVelUtility;
using ChannelConfig;
using System.Windows.Interop;
using System.Windows.Media.Effects;
using ScheduledRecording;
using System.Windows;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;

namespace VelneBex
{
    public partial class CTVForm : Form
    {
        private void TVForm_EnabledChanged(object sender, System.EventArgs e)
        {
            // The companion overlay windows follow the form's enabled state. Disabling also parks
            // them off-screen. Re-enabling only restores IsEnabled and moves nothing back, so
            // TVForm_SizeChanged is what places ControlForm and SizeForm again.
            if (this.Enabled)//disable event
            {
                ControlForm.IsEnabled = true;
                SizeForm.IsEnabled = true;
                this.OSDForm.IsEnabled = true;
                EPGForm.IsEnabled = true;
                ScrollForm.IsEnabled = true;
                CHListForm.IsEnabled = true;
                ChannelListWindow.IsEnabled = true;
            }
            else
            {
                ControlForm.IsEnabled = false;
                SizeForm.IsEnabled = false;
                this.OSDForm.IsEnabled = false;
                EPGForm.IsEnabled = true;
                ScrollForm.IsEnabled = false;
                CHListForm.IsEnabled = false;
                ChannelListWindow.IsEnabled = false;

                // Negative Top values push the overlays above the visible desktop. The channel
                // list goes further up, to -3000, presumably because it is the tallest.
                ControlForm.Top = -1000;
                SizeForm.Top = -1000;
                this.OSDForm.Top = -1000;
                EPGForm.Top = -1000;
                ScrollForm.Top = -1000;
                CHListForm.Top = -1000;
                ChannelListWindow.Top = -3000;
            }
        }

        private void borderEvents()
        {
            // Subscribes each of the eight border pieces to its own down/move/up handlers. Every
            // call adds another set of subscriptions, so this must run only once per form, or each
            // drag would resize the form several times.
            borderNW.SizeMode = PictureBoxSizeMode.StretchImage;

            borderE.MouseDown += new MouseEventHandler(this.borderE_MouseDown);
            borderE.MouseMove += new MouseEventHandler(this.borderE_MouseMove);
            borderE.MouseUp += new MouseEventHandler(this.borderE_MouseUp);

            borderS.MouseDown += new MouseEventHandler(this.borderS_MouseDown);
            borderS.MouseMove += new MouseEventHandler(this.borderS_MouseMove);
            borderS.MouseUp += new MouseEventHandler(this.borderS_MouseUp);

            borderSE.MouseDown += new MouseEventHandler(this.borderSE_MouseDown);
            borderSE.MouseMove += new MouseEventHandler(this.borderSE_MouseMove);
            borderSE.MouseUp += new MouseEventHandler(this.borderSE_MouseUp);

            borderW.MouseDown += new MouseEventHandler(this.borderW_MouseDown);
            borderW.MouseMove += new MouseEventHandler(this.borderW_MouseMove);
            borderW.MouseUp += new MouseEventHandler(this.borderW_MouseUp);

            borderSW.MouseDown += new MouseEventHandler(this.borderSW_MouseDown);
            borderSW.MouseMove += new MouseEventHandler(this.borderSW_MouseMove);
            borderSW.MouseUp += new MouseEventHandler(this.borderSW_MouseUp);

            borderN.MouseDown += new MouseEventHandler(this.borderN_MouseDown);
            borderN.MouseMove += new MouseEventHandler(this.borderN_MouseMove);
            borderN.MouseUp += new MouseEventHandler(this.borderN_MouseUp);

            borderNE.MouseDown += new MouseEventHandler(this.borderNE_MouseDown);
            borderNE.MouseMove += new MouseEventHandler(this.borderNE_MouseMove);
            borderNE.MouseUp += new MouseEventHandler(this.borderNE_MouseUp);

            borderNW.MouseDown += new MouseEventHandler(this.borderNW_MouseDown);
            borderNW.MouseMove += new MouseEventHandler(this.borderNW_MouseMove);
            borderNW.MouseUp += new MouseEventHandler(this.borderNW_MouseUp);
        }

        //Border Event Start
        #region
        private void borderE_MouseDown(object sender, MouseEventArgs e)
        {
            // Active is one flag shared by all eight borders, so only the piece that received the
            // mouse-down drives resizing until mouse-up clears it.
            Active = true;
        }

        private void borderE_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                // e.Location.X is relative to the east border, so a pointer 12 px to the right of
                // its left edge widens the form by 12 px on every move event.
                this.Size = new System.Drawing.Size(this.Width + e.Location.X, this.Height);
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

        private void borderS_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                // e.Y is measured from the top of the south border, so dragging below it grows the
                // height by that offset and dragging above it (negative Y) shrinks it.
                this.Size = new System.Drawing.Size(this.Width, this.Height + e.Y);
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

        private void borderSE_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                // The corner combines the east and south rules, adding both offsets to the current
                // size.
                this.Size = new System.Drawing.Size(this.Width + e.X, this.Height + e.Y);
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
        private void borderW_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                this.Refresh();

                // For the west edge, the form moves left by e.X and widens by the same amount, so
                // the right edge stays fixed. For example, with Left 100, Width 400 and e.X -10,
                // the result is Left 90 and Width 410, and the right edge stays at 500. When
                // growing, the form moves first; when shrinking, it narrows first.
                if (e.X < 0)
                {
                    this.Location = new System.Drawing.Point(this.Left + e.X, this.Top);
                    this.Size = new System.Drawing.Size(this.Width - e.X, this.Height);
                }
                else
                {
                    this.Size = new System.Drawing.Size(this.Width - e.X, this.Height);
                    this.Location = new System.Drawing.Point(this.Left + e.X, this.Top);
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

        private void borderSW_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                // Applies the west-edge rule horizontally while the height grows by e.Y as on the
                // south edge. The move/size order again depends on whether the drag grows
                // (negative X) or shrinks the width.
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

        private void borderSW_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }

        private void borderN_MouseDown(object sender, MouseEventArgs e)
        {
            Active = true;
        }

        private void borderN_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                // The top edge moves by e.Y and the height changes by the opposite amount, keeping
                // the bottom edge in place. When shrinking (positive Y), the size is set before
                // the move; when growing, the move comes first.
                if (e.Y > 0)
                {
                    this.Size = new System.Drawing.Size(this.Width, this.Height - e.Y);
                    this.Location = new System.Drawing.Point(this.Left, this.Top + e.Y);
                }
                else
                {
                    this.Location = new System.Drawing.Point(this.Left, this.Top + e.Y);
                    this.Size = new System.Drawing.Size(this.Width, this.Height - e.Y);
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

        private void borderNE_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                // Width follows the east rule (+e.X) and the top follows the north rule. The
                // branch only decides whether the location or the size is applied first.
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
        private void borderNE_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }



        private void borderNW_MouseDown(object sender, MouseEventArgs e)
        {
            Active = true;
        }

        private void borderNW_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                // Moves the top-left corner by (e.X, e.Y) and shrinks the size by the same
                // amounts, keeping the bottom-right corner fixed. Moving first is chosen whenever
                // either axis is growing.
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
        private void borderNW_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }
        #endregion

        //Border Parameters
        #region
        public int BorderWidth
        {
            // The east border's width stands for all four sides. The setter applies one value to
            // the east and west strips and to the north and south panels, which hold the top and
            // bottom pieces.
            get { return borderE.Width; }
            set
            {
                borderE.Width = value;
                borderW.Width = value;
                panelSouth.Height = value;
                panelNorth.Height = value;
            }
        }

        public System.Drawing.Color BorderColor
        {
            set
            {
                // Chained assignment gives all eight border pieces the same background colour. No
                // getter is provided.
                borderE.BackColor =
                borderW.BackColor =
                borderN.BackColor =
                borderNE.BackColor =
                borderS.BackColor =
                borderSE.BackColor =
                borderSW.BackColor =
                borderNW.BackColor =
                value;
            }
        }

        public void HideBorders()
        {
            // Setting the width to 0 as well as hiding collapses the strips, so docked content can
            // use the space.
            BorderWidth = 0;
            borderE.Visible = false;
            borderW.Visible = false;
            panelSouth.Visible = false;
            panelNorth.Visible = false;
        }

        public void ShowBorders()
        {
            // In no-panel mode the borders stay hidden and BorderWidth keeps whatever value it
            // had.
            if (InitWindow.MainPanel.isNoPanelMode)
            {
                return;
            }
            // Width comes from the main panel's BorderSize setting, so TVForm_SizeChanged's
            // BorderWidth-based offsets follow it.
            BorderWidth = InitWindow.MainPanel.BorderSize;
            borderE.Visible = true;
            borderW.Visible = true;
            panelSouth.Visible = true;
            panelNorth.Visible = true;
        }
        #endregion

        #region
        private void msiBaseOnSource_Click(object sender, EventArgs e)
        {
            // The four menu items only forward to the public Ratio methods, which the
            // keyboard/remote path through SwitchRatio also uses.
            RatioKeep();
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

        public void Ratio169()
        {
            // Has no effect during time-shift playback. With no channel tuned (ChannelNow -1), the
            // layout is still applied but nothing is stored in cInfo.
            if (!isTSMode)
            {
                if (ChannelNow != -1)
                {
                    // 4 is the code TVForm_SizeChanged reads back as 16:9. Keep-ratio is turned
                    // off in the graph because the panel itself now forces the shape.
                    cInfo[ChannelNow].KeepRatioType = 4;
                    CTV.setKeepRatio(false);
                }
                // Red marks the active ratio in the menu. Each Ratio method resets the other three
                // items to black.
                msiBaseOnSource.ForeColor = System.Drawing.Color.Black;
                msiFree.ForeColor = System.Drawing.Color.Black;
                msi43.ForeColor = System.Drawing.Color.Black;
                msi169.ForeColor = System.Drawing.Color.Red;

                // plTV is hidden while its bounds change and shown again only after pbTop has been
                // matched to it.
                plTV.Visible = false;
                Refresh();

                // Integer division compares how many 16-wide and 9-high units fit. With Width 1280
                // and Height 600, 80 > 66, so height limits: Height 600, Width 66*16 = 1056, Left
                // (1280-1056)/2 = 112 at iZoom 1. Truncation can leave the panel a few pixels
                // short of exact 16:9.
                if (Width / 16 > Height / 9)
                {
                    plTV.Height = this.Height * iZoom;
                    plTV.Width = Height / 9 * 16 * iZoom;
                    plTV.Left = (Width - plTV.Width) / 2;
                    plTV.Top = 0;
                }
                else
                {
                    // Width-limited case: the panel fills the width and is centred vertically. For
                    // example, Width 800 and Height 600 give Height 50*9 = 450 and Top 75.
                    plTV.Width = this.Width * iZoom;
                    plTV.Height = Width / 16 * 9 * iZoom;
                    plTV.Top = (Height - plTV.Height) / 2;
                    plTV.Left = 0;
                }

                // pbTop is kept exactly over the video panel so it covers the same area.
                pbTop.Top = plTV.Top;
                pbTop.Left = plTV.Left;
                pbTop.Width = plTV.Width;
                pbTop.Height = plTV.Height;
                plTV.Visible = true;

                ShowOSD("16:9");
                // Persists the choice right away, so the ratio survives a restart.
                SaveSettingToFile();
            }
        }

        public void Ratio43()
        {
            if (!isTSMode)
            {
                if (ChannelNow != -1)
                {
                    // 3 is the 4:3 code used by TVForm_SizeChanged. The layout below follows the
                    // same steps as Ratio169 with 4 and 3 as the units.
                    cInfo[ChannelNow].KeepRatioType = 3;
                    CTV.setKeepRatio(false);
                }
                msiBaseOnSource.ForeColor = System.Drawing.Color.Black;
                msiFree.ForeColor = System.Drawing.Color.Black;
                msi43.ForeColor = System.Drawing.Color.Red;
                msi169.ForeColor = System.Drawing.Color.Black;

                plTV.Visible = false;
                Refresh();

                // With Width 1000 and Height 600, 250 > 200, so height limits: Width 200*4 = 800
                // and Left 100 at iZoom 1.
                if (Width / 4 > Height / 3)
                {
                    plTV.Height = this.Height * iZoom;
                    plTV.Width = Height / 3 * 4 * iZoom;
                    plTV.Left = (Width - plTV.Width) / 2;
                    plTV.Top = 0;
                }
                else
                {
                    plTV.Width = this.Width * iZoom;
                    plTV.Height = Width / 4 * 3 * iZoom;
                    plTV.Top = (Height - plTV.Height) / 2;
                    plTV.Left = 0;
                }

                pbTop.Top = plTV.Top;
                pbTop.Left = plTV.Left;
                pbTop.Width = plTV.Width;
                pbTop.Height = plTV.Height;
                plTV.Visible = true;

                ShowOSD("4:3");
                SaveSettingToFile();
            }
        }

        public void RatioFree()
        {
            if (!isTSMode)
            {
                if (ChannelNow != -1)
                {
                    // 2 is the free-stretch code. The panel simply fills the form, scaled by
                    // iZoom.
                    cInfo[ChannelNow].KeepRatioType = 2;
                    CTV.setKeepRatio(false);
                }
                msiBaseOnSource.ForeColor = System.Drawing.Color.Black;
                msiFree.ForeColor = System.Drawing.Color.Red;
                msi43.ForeColor = System.Drawing.Color.Black;
                msi169.ForeColor = System.Drawing.Color.Black;

                plTV.Visible = false;
                Refresh();

                plTV.Width = this.Width * iZoom;
                plTV.Height = this.Height * iZoom;
                // Centres a zoomed panel by shifting it back by half the extra size. With iZoom 2
                // and Height 600, the panel is 1200 high and Top is -300, so its middle stays in
                // view.
                plTV.Top = -(iZoom - 1) * this.Height / 2;
                plTV.Left = -(iZoom - 1) * this.Width / 2;
                pbTop.Top = plTV.Top;
                pbTop.Left = plTV.Left;
                pbTop.Width = plTV.Width;
                pbTop.Height = plTV.Height;
                plTV.Visible = true;

                // The OSD text goes through the language table, with "Free" as the fallback when
                // no translation exists.
                ShowOSD(TalviVelUtility.Utility.GetLanuageString("Free", "Free"));
                SaveSettingToFile();
            }
        }

        public void RatioKeep()
        {
            // Unlike the other three ratios, keep-source needs a tuned channel. With ChannelNow -1
            // the method does nothing at all.
            if (!isTSMode && ChannelNow != -1)
            {
                cInfo[ChannelNow].KeepRatioType = 1;
                // 1 keeps the source aspect in the graph itself (setKeepRatio(true)), so the panel
                // fills the form and the renderer letterboxes inside it.
                CTV.setKeepRatio(true);

                msiBaseOnSource.ForeColor = System.Drawing.Color.Red;
                msiFree.ForeColor = System.Drawing.Color.Black;
                msi43.ForeColor = System.Drawing.Color.Black;
                msi169.ForeColor = System.Drawing.Color.Black;

                plTV.Visible = false;
                Refresh();

                plTV.Width = this.Width * iZoom;
                plTV.Height = this.Height * iZoom;
                plTV.Top = -(iZoom - 1) * this.Height / 2;
                plTV.Left = -(iZoom - 1) * this.Width / 2;
                pbTop.Top = plTV.Top;
                pbTop.Left = plTV.Left;
                pbTop.Width = plTV.Width;
                pbTop.Height = plTV.Height;
                plTV.Visible = true;

                ShowOSD(TalviVelUtility.Utility.GetLanuageString("BaseOnSource", "Base On Source"));
                SaveSettingToFile();
            }
        }
        #endregion

        private void TVForm_SizeChanged(object sender, System.EventArgs e)
        {
            // Defaults to 0 when no valid channel is tuned, which falls into the switch's default
            // keep-ratio layout.
            int iRatio = 0;
            try
            {
                // Bounds-checks ChannelNow before indexing. Any other failure, such as cInfo still
                // being null before a table is loaded, is caught and logged so the layout still
                // runs.
                if (ChannelNow >= 0 && ChannelNow < cInfo.Length)
                {
                    iRatio = cInfo[ChannelNow].KeepRatioType;
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("Get ChannelNow Info error: " + ex.Message);
            }

            // The ratio layout needs the graph object. Before ExecuteCTV creates CTV, plTV keeps
            // its previous bounds while the panels below still copy them.
            if (CTV != null)
            {
                switch (iRatio)//AspectRatio
                {
                    // The case codes match the values written by RatioKeep (1), RatioFree (2),
                    // Ratio43 (3) and Ratio169 (4). These are the same calculations those methods
                    // do, without the menu, OSD and save steps.
                    case 1://KeepRatio
                        CTV.setKeepRatio(true);
                        plTV.Top = -(iZoom - 1) * this.Height / 2;
                        plTV.Left = -(iZoom - 1) * this.Width / 2;
                        plTV.Width = Width * iZoom;
                        plTV.Height = Height * iZoom;
                        break;
                    case 2://Free
                        CTV.setKeepRatio(false);
                        plTV.Top = -(iZoom - 1) * this.Height / 2;
                        plTV.Left = -(iZoom - 1) * this.Width / 2;
                        plTV.Width = Width * iZoom;
                        plTV.Height = Height * iZoom;
                        break;
                    case 3://4:3
                        CTV.setKeepRatio(false);
                        if (Width / 4 > Height / 3)
                        {
                            plTV.Height = this.Height * iZoom;
                            plTV.Width = Height / 3 * 4 * iZoom;
                            plTV.Left = (Width - plTV.Width) / 2;
                            plTV.Top = 0;
                        }
                        else
                        {
                            plTV.Width = this.Width * iZoom;
                            plTV.Height = Width / 4 * 3 * iZoom;
                            plTV.Top = (Height - plTV.Height) / 2;
                            plTV.Left = 0;
                        }
                        break;
                    case 4://16:9
                        CTV.setKeepRatio(false);
                        if (Width / 16 > Height / 9)
                        {
                            plTV.Height = this.Height * iZoom;
                            plTV.Width = Height / 9 * 16 * iZoom;
                            plTV.Left = (Width - plTV.Width) / 2;
                            plTV.Top = 0;
                        }
                        else
                        {
                            plTV.Width = this.Width * iZoom;
                            plTV.Height = Width / 16 * 9 * iZoom;
                            plTV.Top = (Height - plTV.Height) / 2;
                            plTV.Left = 0;
                        }
                        break;
                    default:
                        CTV.setKeepRatio(true);
                        plTV.Top = -(iZoom - 1) * this.Height / 2;
                        plTV.Left = -(iZoom - 1) * this.Width / 2;
                        plTV.Width = Width * iZoom;
                        plTV.Height = Height * iZoom;
                        break;
                }
            }

            // The time-shift panel and pbTop take plTV's final bounds, whichever ratio branch
            // produced them.
            plTimeShifting.Width = plTV.Width;
            plTimeShifting.Height = plTV.Height;
            plTimeShifting.Left = plTV.Left;
            plTimeShifting.Top = plTV.Top;

            pbTop.Width = plTV.Width;
            pbTop.Height = plTV.Height;
            pbTop.Left = plTV.Left;
            pbTop.Top = plTV.Top;

            // During channel preview TopPanel covers only the video area. Otherwise it covers the
            // whole form from (0,0).
            if (isChannelPreviewMode)
            {
                TopPanel.Width = plTV.Width;
                TopPanel.Height = plTV.Height;
                TopPanel.Left = plTV.Left;
                TopPanel.Top = plTV.Top;
            }
            else
            {
                TopPanel.Width = Width;
                TopPanel.Height = Height;
                TopPanel.Left = 0;
                TopPanel.Top = 0;
            }

            // ControlForm spans the form minus both side borders, converted through the main
            // panel's DPI divisor. For example, Width 1000, BorderWidth 5 and DPI 1.25 give 792. A
            // form narrower than its borders gets width 0.
            if (Width - BorderWidth * 2 > 0)
            {
                ControlForm.Width = (Width - BorderWidth * 2) / InitWindow.MainPanel.DPI;
            }
            else
                ControlForm.Width = 0;

            // The bar height is a fixed fraction of its width: 1/20 normally and 1/8 in gadget
            // mode. A 800-wide bar is therefore 40 or 100 high.
            if (!InitWindow.MainPanel.isGadgetMode)
                ControlForm.Height = ControlForm.Width / 20;
            else
                ControlForm.Height = ControlForm.Width / 8;


            if (!InitWindow.MainPanel.isHideBar)
            {
                // Unless the bar is hidden, ControlForm sits on the bottom edge inside the borders
                // and SizeForm in the top-right corner. Screen positions are divided by DPI like
                // the sizes.
                ControlForm.Left = (this.Left + BorderWidth) / InitWindow.MainPanel.DPI;
                ControlForm.Top = (this.Top + Height - BorderWidth) / InitWindow.MainPanel.DPI - ControlForm.Height;
                SizeForm.Left = (this.Left + Width - BorderWidth) / InitWindow.MainPanel.DPI - SizeForm.Width;
                SizeForm.Top = (this.Top + BorderWidth) / InitWindow.MainPanel.DPI;
            }
            
            // The EPG and OSD overlays are parked off-screen on every resize.
            EPGForm.Top = -1000;
            this.OSDForm.Top = -1000;

            if (this.Height > 0)
            {
                // Scroll text size is a percentage of the form height. Height 600 with OSDSize 5
                // gives font size 30 and a scroll strip 39 high.
                ScrollForm.tbScrollText.FontSize = this.Height * InitWindow.MainPanel.OSDSize / 100;
            }
            ScrollForm.Height = ScrollForm.tbScrollText.FontSize * 1.3;
            if (this.Width - BorderWidth > 0)
            {
                ScrollForm.Width = (Width - BorderWidth) / InitWindow.MainPanel.DPI;
            }

            // In picture-in-picture multi-view, up to nine child views are laid out in a 3x3 grid:
            // i % 3 picks the column and i / 3 the row. Each view is a quarter of the form and is
            // inset by 1/24. With Width 900, view 4 sits at Left + 300 + 37 and is 225 wide.
            if (MultiViewPIP)
            {
                for (int i = 0; i < vf.Length; i++)
                {
                    if (vf[i] != null)
                    {
                        vf[i].Left = this.Left + this.Width / 3 * (i % 3) + this.Width / 24;
                        vf[i].Top = this.Top + this.Height / 3 * (i / 3) + this.Height / 24;
                        vf[i].Width = this.Width / 4;
                        vf[i].Height = this.Height / 4;
                    }
                }
            }
            ChannelListWindow.Height = this.Height / InitWindow.MainPanel.DPI;
        }

        private void msiApplytoAllChannel_Click(object sender, EventArgs e)
        {
            try
            {
                // Copies the current channel's ratio code to every channel and saves them all. If
                // ChannelNow is -1 the indexing throws, and the catch logs the error instead.
                if (cInfo.Length > 0)
                {
                    for (int i = 0; i < cInfo.Length; i++)
                    {
                        cInfo[i].KeepRatioType = cInfo[ChannelNow].KeepRatioType;
                    }
                    SaveAllSettingToFile();
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("DVBC msiApplytoAllChannel_Click error: " + ex.Message);
            }
        }

        public void SwitchRatio()
        {
            // Each call advances one step in the ratio cycle. With a tuned channel, the stored
            // code decides the next mode; each Ratio method then writes its own code, so the cycle
            // is keep (1) → free (2) → 4:3 (3) → 16:9 (4) → keep.
            if (ChannelNow != -1 && cInfo.Length > 0)
            {
                try
                {
                    switch (cInfo[ChannelNow].KeepRatioType)
                    {
                        case 1://Free
                            // When free stretch is disabled, keep-source skips straight to 4:3.
                            if (!InitWindow.MainPanel.DisableFreeRadio)
                            {
                                RatioFree();
                                break;
                            }
                            else
                            {
                                Ratio43();
                                break;
                            }
                        case 2://43
                            Ratio43();
                            break;
                        case 3://169
                            Ratio169();
                            break;
                        case 4://Base On Source
                            RatioKeep();
                            break;
                        // Any unexpected code, such as 0, restarts the cycle at free.
                        default://Free
                            RatioFree();
                            break;
                    }
                }
                catch (Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("SwitchRatio error:" + ex.Message);
                }
            }
            else
            {
                // Without a channel, the position in the cycle is kept in tempRatio instead of
                // cInfo and is advanced by hand after each call. It follows the same order as the
                // channel branch.
                switch (tempRatio)
                {
                    case 1://KeepRatio
                        if (!InitWindow.MainPanel.DisableFreeRadio)
                        {
                            RatioFree();
                            tempRatio = 2;
                            break;
                        }
                        else
                        {
                            Ratio43();
                            tempRatio = 3;
                            break;
                        }
                    case 2://Free
                        Ratio43();
                        tempRatio = 3;
                        break;
                    case 3://4:3
                        Ratio169();
                        tempRatio = 4;
                        break;
                    case 4://16:9
                        RatioKeep();
                        tempRatio = 1;
                        break;
                    default:
                        RatioFree();
                        tempRatio = 2;
                        break;
                }
            }
        }

        public bool ExecuteCTV()
        {
            // -1 means "not initialised". Only a return value of 0 from CTV.init is treated as
            // success below.
            int iTuningSpace = -1;
            string csMultiDev;
            // Does nothing and returns false when the device has no digital tuner entries.
            if (InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo.Count > 0)
            {
                CTV = new TalviVel.GC.DVBT();

                csMultiDev = string.Empty;

                // The tuner number is shown only when the device has more than one digital tuner,
                // and it is 1-based: CtunerID 1 shows " #2".
                if (InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo.Count > 1)
                    csMultiDev = " #" + (CtunerID + 1).ToString();

                StatusMessage = TalviVelUtility.Utility.GetLanuageString("DVBC", "DVB-C") + csMultiDev + " - " + TalviVelUtility.Utility.GetLanuageString("Startnow", "Start now");
                InitWindow.StartForm.lbStatus.Content = StatusMessage;

                try
                {
                    // An empty receiver path, or a receiver filter equal to the source filter, is
                    // turned into null, so init builds the graph from the source filter alone.
                    if (InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo[CtunerID].ReceiverPath == string.Empty)
                    {
                        InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo[CtunerID].ReceiverPath = null;
                    }
                    else if (InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo[CtunerID].ReceiverFilter == InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo[CtunerID].SourceFilter)
                    {
                        InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo[CtunerID].ReceiverPath = null;
                    }

                    // This device type is set to DVB-C mode and then initialised with the DVB-T
                    // source type. It uses tuner 0's receiver path, which was just nulled,
                    // whatever CtunerID is.
                    if (InitWindow.MainPanel.DeviceIs[DeviceID].isRTKDVBC)
                    {
                        InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo[0].ReceiverPath = null;
                        iTuningSpace = CTV.setDVBCType(true);
                        iTuningSpace = CTV.init(InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo[CtunerID].SourcePath, InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo[0].ReceiverPath, Convert.ToInt32(PanelForm.DigitalSourceType.DVBT));
                    }
                    else
                    {
                        iTuningSpace = CTV.init(InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo[CtunerID].SourcePath, InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo[CtunerID].ReceiverPath, Convert.ToInt32(PanelForm.DigitalSourceType.DVBC));
                    }
                }
                catch (Exception ex)
                {
                    // An exception during init releases the graph and closes this tuner's window.
                    // In game or no-panel mode the whole process exits, since there is no panel to
                    // return to.
                    InitWindow.MainPanel.WriteErrorMessage("DVBC init fail: " + ex.Message);
                    CTV = null;
                    InitWindow.MainPanel.Close_CTV(DeviceID, CtunerID);
                    if (InitWindow.MainPanel.isGameMode || InitWindow.MainPanel.isNoPanelMode)
                    {
                        System.Environment.Exit(0);
                    }
                    return false;
                }

                if (iTuningSpace == 0)
                {
                    // DoEvents before and after attaching lets pending window messages run while
                    // the video is bound to plTV's handle and started.
                    System.Windows.Forms.Application.DoEvents();
                    CTV.setOwner(plTV.Handle);
                    CTV.run();
                    System.Windows.Forms.Application.DoEvents();

                    // With no saved DVB-C channel table, the setup wizard opens over a disabled
                    // start form, but only if the start form is still enabled. Otherwise the
                    // wizard is not opened a second time.
                    if (!File.Exists(InitWindow.SettingFolder + "\\ChannelTable\\DVBC.ini"))
                        if (InitWindow.StartForm.IsEnabled == true)
                        {
                            InitWindow.StartForm.IsEnabled = false;
                            InitWindow.SetupWizard.Owner = InitWindow.StartForm;
                            InitWindow.SetupWizard.Visibility = Visibility.Visible;
                            InitWindow.SetupWizard.bNeedChanged = false;
                            InitWindow.SetupWizard.ShowDVBC(DeviceID);
                        }

                    ChannelConfig = new chConfig(System.Windows.Forms.Application.StartupPath);
                    int i = ChannelConfig.getTotalChannelCount(InitWindow.SettingFolder, "\\ChannelTable\\DVBC.ini");

                    // One entry per channel found in DVBC.ini. Each entry gets room for 10 audio
                    // tracks before the table is read into it.
                    cInfo = new ChannelConfig.DVBTCHInfo[i];
                    for (int j = 0; j < i; j++)
                    {
                        cInfo[j].AudioPID = new long[10];
                        cInfo[j].AudioDescript = new string[10];
                        cInfo[j].AudioType = new int[10];
                    }

                    // Create the audio info list
                    tProgramInfo.Audio = new List<AudioInfo>();

                    try
                    {
                        // A failed table load shows a message box and is logged, but startup
                        // continues with the channels allocated so far.
                        ChannelConfig.getRecordbyFilename(InitWindow.SettingFolder, "\\ChannelTable\\DVBC.ini", ref cInfo);
                        SetChannelList();
                    }
                    catch (Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show(TalviVelUtility.Utility.GetLanuageString("LoadTableError", "Load channel table error and please scan again."));
                        InitWindow.MainPanel.WriteErrorMessage("Load channel table error: " + ex.Message);
                    }

                    RegistryKey rkApp;
                    rkApp = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);

                    if (rkApp != null)
                    {
                        // The last channel is stored per device and tuner under their IDs joined
                        // as text plus "DLastDChannel". Device 0, tuner 1 reads "01DLastDChannel".
                        // A missing value or key starts on channel 0.
                        SwitchChannel(Convert.ToInt32(rkApp.GetValue(DeviceID.ToString() + CtunerID.ToString() + "DLastDChannel", 0)));//LastChannel
                    }
                    else
                    {
                        SwitchChannel(0);
                    }

                    rkApp = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (rkApp != null)
                    {
                        // VMRType from the registry maps 0 to VMR7, 1 to EVR and 2 to VMR9. A
                        // missing value converts to 0. The renderer is changed only when the
                        // graph's current one differs from the setting.
                        int iVMRType = Convert.ToInt32(rkApp.GetValue("VMRType"));

                        VideoRendererType curVMR = new VideoRendererType();
                        curVMR = VideoRendererType.VMR7;

                        CTV.getVideoRendererType(ref curVMR);

                        switch (curVMR)
                        {
                            case VideoRendererType.VMR9:
                                if (iVMRType == 0)
                                {
                                    CTV.setVideoRendererType(VideoRendererType.VMR7);
                                }
                                else if (iVMRType == 1)
                                {
                                    CTV.setVideoRendererType(VideoRendererType.EVR);
                                }
                                break;
                            case VideoRendererType.VMR7:
                                if (iVMRType == 1)
                                {
                                    CTV.setVideoRendererType(VideoRendererType.EVR);
                                }
                                else if (iVMRType == 2)
                                {
                                    CTV.setVideoRendererType(VideoRendererType.VMR9);
                                }
                                break;
                            case VideoRendererType.EVR:
                                if (iVMRType == 0)
                                {
                                    CTV.setVideoRendererType(VideoRendererType.VMR7);
                                }
                                else if (iVMRType == 2)
                                {
                                    CTV.setVideoRendererType(VideoRendererType.VMR9);
                                }
                                break;
                            case VideoRendererType.DEFAULT:
                                break;
                            default:
                                break;
                        }

                        // DXVA is only adjusted for VMR9, and only when the graph's current mode
                        // differs from the main panel setting.
                        if (iVMRType == 2)//9
                        {
                            bool bDxVAenableRet = false;
                            CTV.getDxVAMode(ref bDxVAenableRet);
                            if (bDxVAenableRet != InitWindow.MainPanel.bDxVAenable)
                            {
                                CTV.setDxVAMode(InitWindow.MainPanel.bDxVAenable);
                            }
                        }
                    }
                    Signaltimer.Enabled = true;
                    this.Visible = true;
                    this.OSDForm.Visibility = Visibility.Visible;
                    EPGForm.Visibility = Visibility.Visible;
                    ScrollForm.Visibility = Visibility.Visible;
                    CHListForm.Visibility = Visibility.Visible;
                    ChannelListWindow.Visibility = Visibility.Visible;

                    // This DVB-C tuner becomes the focused device. Every other tuner kind's focus
                    // ID is cleared to -1 before CheckFocus runs.
                    InitWindow.MainPanel.FocusDeviceID = DeviceID;
                    InitWindow.MainPanel.FocusCtunerID = CtunerID;
                    InitWindow.MainPanel.FocusAtunerID = -1;
                    InitWindow.MainPanel.FocusTtunerID = -1;
                    InitWindow.MainPanel.FocusFtunerID = -1;
                    InitWindow.MainPanel.FocusPtunerID = -1;
                    InitWindow.MainPanel.FocusCaptureID = -1;
                    InitWindow.MainPanel.FocusDtunerID = -1;
                    // Counts running DVB-C windows on the main panel. This happens only on the
                    // success path.
                    InitWindow.MainPanel.CTVCount++;
                    this.Focus();

                    InitWindow.MainPanel.CheckFocus();
                    // The handler ignores sender and e, so calling it directly lays out plTV and
                    // the overlays for the loaded channel's ratio.
                    TVForm_SizeChanged(null, null);

                    StatusMessage = TalviVelUtility.Utility.GetLanuageString("DVBC", "DVB-C") + csMultiDev + " - " + TalviVelUtility.Utility.GetLanuageString("Live", "Live");
                    InitWindow.StartForm.lbStatus.Content = StatusMessage;

                    return true;
                }
                else
                {
                    // A non-zero init result gets the same cleanup as an exception: the status
                    // shows the failure, the graph is released, the window closes, and game or
                    // no-panel mode exits.
                    StatusMessage = TalviVelUtility.Utility.GetLanuageString("DVBC", "DVB-C") + " " + TalviVelUtility.Utility.GetLanuageString("initfail", "init fail");
                    InitWindow.StartForm.lbStatus.Content = StatusMessage;
                    CTV = null;
                    InitWindow.MainPanel.Close_CTV(DeviceID, CtunerID);
                    if (InitWindow.MainPanel.isGameMode || InitWindow.MainPanel.isNoPanelMode)
                    {
                        System.Environment.Exit(0);
                    }
                    return false;
                }

            }
            return false;
        }

        private void msiStopChannelPreview_Click(object sender, EventArgs e)
        {
            StopChannelPreview();
        }

        public void StopChannelPreview()
        {
            // Does nothing unless preview is running, so repeated calls are harmless.
            if (ChPreviewtimer.Enabled)
            {
                TopPanel.Visible = true;
                ChPreviewtimer.Enabled = false;
                // Preview moves the video panel. Resetting it to (0,0) returns it to the form's
                // origin before the live status and fullscreen layout are restored.
                plTV.Left = 0;
                plTV.Top = 0;
                UpdateDVBCStatus(eDVBCStatus.Live);
                FreeImageList();
                if (WindowState == FormWindowState.Maximized)
                    SetFullScreen();

                // EPG collection is turned back on in the graph once preview ends.
                CTV.setEPGStatus(true);
            }
        }
    }
}
