/*
 * Lets the user resize this borderless video form by dragging its edge controls, lays out the
 * video panel for four aspect-ratio modes, and starts the ATSC or cable tuner. All eight border
 * controls share one Active flag: MouseDown sets it, MouseMove changes Size and Location by the
 * pointer's offset inside the border, and MouseUp clears it. Each ratio method stores a mode
 * number in the current channel's tInfo entry (1 keep source, 2 free, 3 4:3, 4 16:9), lays out
 * plTV and pbTop, and saves settings. TVForm_SizeChanged reapplies that stored mode on each resize
 * and places overlay panels and companion windows from plTV's bounds. ExecuteATSC initialises the
 * device, loads the channel table into tInfo, tunes the last channel, applies the saved renderer,
 * shows the windows, and then runs TVForm_SizeChanged once.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Timers;
using System.IO;

using TalviVel.GC;
using ChannelConfig;
using Microsoft.Win32;
using System.Windows;
using System.Drawing;
using TalviVel.GC;
using Point = System.Drawing.Point;
using VMRtype = TalviVel.GC.ATSCType.VMRtype;

namespace VelneBex
{
    public partial class ZALRIMEXForm : System.Windows.Forms.Form
    {
        #region BorderEvents
        /// <summary>
        /// Subscribes the MouseDown, MouseMove and MouseUp handlers of all eight border controls.
        /// Each call adds another set of subscriptions, so calling it twice would run every resize
        /// step twice per mouse move.
        /// </summary>
        private void borderEvents()
        {
            // Only the north-west corner is set to stretch its image; the other borders keep their
            // designer settings.
            borderNW.SizeMode = PictureBoxSizeMode.StretchImage;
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
        #endregion

        #region border action
        #region E
        /// <summary>
        /// Active is one flag shared by all eight borders, so a press on any border arms every
        /// MouseMove handler until a MouseUp clears it. Windows Forms captures the mouse for the
        /// pressed control, so its MouseMove events keep arriving while the pointer is dragged
        /// outside it.
        /// </summary>
        private void borderE_MouseDown(object sender, MouseEventArgs e)
        {
            Active = true;
        }
        private void borderE_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                // e.Location.X is measured from the east border's own left edge, so the form
                // widens by the pointer's offset into or past that border. Example: Width 800 with
                // the pointer at X=3 gives Width 803. The border then moves right by 3, so the
                // next offset is close to zero again. A negative X shrinks the form.
                this.Size = new System.Drawing.Size(this.Width + e.Location.X, this.Height);
                this.Refresh();
            }
        }
        private void borderE_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }
        #endregion
        #region S
        private void borderS_MouseDown(object sender, MouseEventArgs e)
        {
          
            Active = true;
        }
        private void borderS_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                // Same idea vertically: e.Y is measured from the south border's top, so Height
                // grows by the pointer's offset below that edge.
                this.Size = new System.Drawing.Size(this.Width, this.Height + e.Y);
                this.Refresh();
            }
        }
        private void borderS_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }
        #endregion
        #region SE
        private void borderSE_MouseDown(object sender, MouseEventArgs e)
        {
          
            Active = true;
        }
        private void borderSE_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                // The corner combines the east and south rules, adding e.X to Width and e.Y to
                // Height in one Size assignment.
                this.Size = new System.Drawing.Size(this.Width + e.X, this.Height + e.Y);
                this.Refresh();
            }
        }
        private void borderSE_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }
        #endregion
        #region W
        private void borderW_MouseDown(object sender, MouseEventArgs e)
        {
           
            Active = true;
        }
        private void borderW_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                this.Refresh();

                // For the west edge the form moves by e.X and shrinks by the same amount, so the
                // right edge stays fixed. Example: Left 100, Width 800, X=-10 gives Left 90 and
                // Width 810, and the right edge stays at 900. Growing moves first and shrinking
                // resizes first, which only changes the order in which the two intermediate frames
                // appear.
                if (e.X < 0) 
                {
                    this.Location = new Point(this.Left + e.X, this.Top);
                    this.Size = new System.Drawing.Size(this.Width - e.X, this.Height);
                }
                else
                {
                    this.Size = new System.Drawing.Size(this.Width - e.X, this.Height);
                    this.Location = new Point(this.Left + e.X, this.Top);
                }
                this.Refresh();
            }
        }
        private void borderW_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }
        #endregion
        #region SW
        private void borderSW_MouseDown(object sender, MouseEventArgs e)
        {
            
            Active = true;
        }
        private void borderSW_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                // Horizontal part follows the west-edge rule (move by X, shrink width by X). The
                // vertical part follows the south rule and adds Y to Height, with the top left in
                // place.
                if (e.X < 0)
                {
                    this.Location = new Point(this.Left + e.Location.X, this.Top);
                    this.Size = new System.Drawing.Size(this.Width - e.Location.X, this.Height + e.Location.Y);
                }
                else
                {
                    this.Size = new System.Drawing.Size(this.Width - e.Location.X, this.Height + e.Location.Y);
                    this.Location = new Point(this.Left + e.Location.X, this.Top);
                }
                this.Refresh();
            }
        }
        private void borderSW_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }
        #endregion
        #region N
        private void borderN_MouseDown(object sender, MouseEventArgs e)
        {
          
            Active = true;
        }
        private void borderN_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                // The top edge moves by e.Y while Height shrinks by e.Y, so the bottom edge is
                // kept. Example: Top 50, Height 600, Y=-8 gives Top 42 and Height 608, and the
                // bottom stays at 650. Shrinking (Y>0) resizes before moving; growing moves first.
                if (e.Y > 0) 
                {
                    this.Size = new System.Drawing.Size(this.Width, this.Height - e.Y);
                    this.Location = new Point(this.Left, this.Top + e.Y);
                }
                else
                {
                    this.Location = new Point(this.Left, this.Top + e.Y);
                    this.Size = new System.Drawing.Size(this.Width, this.Height - e.Y);
                }
                this.Refresh();
            }
        }
        private void borderN_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }
        #endregion
        #region NE
        private void borderNE_MouseDown(object sender, MouseEventArgs e)
        {
           
            Active = true;
        }
        private void borderNE_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                // Width follows the pointer's X like the east edge, while the top follows Y like
                // the north edge. The branch only decides whether Location or Size is applied
                // first.
                if (e.Y < 0)
                {
                    this.Location = new Point(this.Left, this.Top + e.Y);
                    this.Size = new System.Drawing.Size(this.Width + e.X, this.Height - e.Y);
                }
                else
                {
                    this.Size = new System.Drawing.Size(this.Width + e.X, this.Height - e.Y);
                    this.Location = new Point(this.Left, this.Top +e.Y);
                }
                this.Refresh();
            }
        }
        private void borderNE_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }
        #endregion
        #region NW
        private void borderNW_MouseDown(object sender, MouseEventArgs e)
        {
           
            Active = true;
        }
        private void borderNW_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active )
            {
                // Either coordinate being negative selects move-first, so a mixed drag such as
                // X=-5, Y=3 also moves before resizing. Both branches give the same final bounds,
                // with the bottom-right corner held in place.
                if (e.Y < 0||e.X<0)
                {
                    this.Location = new Point(this.Left + e.X, this.Top+e.Y);
                    this.Size = new System.Drawing.Size(this.Width-e.X, this.Height-e.Y);
                }
                else
                {
                    this.Size = new System.Drawing.Size(this.Width - e.X, this.Height - e.Y);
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
        #endregion

        #region ATSC settings
        /// <summary>
        /// Getter reads only borderE.Width. The setter applies the value to the east and west
        /// border widths and to the heights of the north and south panels. TVForm_SizeChanged uses
        /// this value to inset ControlForm and ScrollForm.
        /// </summary>
        public int BorderWidth
        {
            get
            {
                return borderE.Width;
            }
            set
            {
                borderE.Width = value;
                borderW.Width = value;
                panelSouth.Height = value;
                panelNorth.Height = value;
            }
        }
        /// <summary>
        /// Write-only; paints all eight border controls the same colour.
        /// </summary>
        public System.Drawing.Color BorderColor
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
        /// Zeroes BorderWidth before hiding, so layout in TVForm_SizeChanged no longer subtracts
        /// any border inset.
        /// </summary>
        public void HideBorders()
        {
            BorderWidth = 0;
            borderE.Visible = false;
            borderW.Visible = false;
            panelSouth.Visible = false;
            panelNorth.Visible = false;
        }
        /// <summary>
        /// Restores the width from MainPanel.BorderSize rather than from a value saved by
        /// HideBorders.
        /// </summary>
        public void ShowBorders()
        {
            if (InitWindow.MainPanel.isNoPanelMode)
            {
                //ShowBorders would case the hidden nopanelmode borders to display again.
                return;
            }
            BorderWidth = InitWindow.MainPanel.BorderSize;
            borderE.Visible = true;
            borderW.Visible = true;
            panelSouth.Visible = true;
            panelNorth.Visible = true;

        }

       
        #region ratio choice
        /// <summary>
        /// Menu handlers for the four ratio items; each one delegates to the public method that
        /// SwitchRatio also uses.
        /// </summary>
        private void msiBaseOnSource_Click(object sender, EventArgs e)
        {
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
        /// <summary>
        /// Letterbox or pillarbox layout for 16:9, skipped entirely in isTSMode. The mode number 4
        /// is stored and the renderer's own ratio keeping is turned off only when a channel is
        /// selected; the layout below runs either way.
        /// </summary>
        public void Ratio169()
        {
            if (!isTSMode)
            {
                if (ChannelNow != -1)
                {
                    tInfo[ChannelNow].KeepRatioType = 4;
                    atsctv.setKeepRatio(false);
                }


                msiBaseOnSource.ForeColor = System.Drawing.Color.Black;
                msiFree.ForeColor = System.Drawing.Color.Black;
                msi43.ForeColor = System.Drawing.Color.Black;
                msi169.ForeColor = System.Drawing.Color.Red;

                // plTV is hidden and the form repainted before resizing, then shown again after
                // pbTop has been matched to it.
                this.plTV.Visible = false;
                this.Refresh();
                // Integer division decides whether the form is wider than 16:9. Example: 1280x600
                // gives 80 > 66, so Height = 600, Width = 600/9*16 = 66*16 = 1056, and Left =
                // (1280-1056)/2 = 112. Dividing before multiplying truncates, which is why the
                // width is 1056 rather than 1066. With iZoom above 1, Left comes out negative and
                // the panel overflows the form.
                if (this.Width / 16 > this.Height / 9)
                {
                    this.plTV.Height = this.Height * iZoom;
                    this.plTV.Width = this.Height / 9 * 16 * iZoom;

                    this.plTV.Left = (this.Width - plTV.Width) / 2;
                    this.plTV.Top = 0;

                }
                else
                {
                    this.plTV.Width = this.Width * iZoom;
                    this.plTV.Height = this.Width / 16 * 9 * iZoom;

                    this.plTV.Top = (this.Height - plTV.Height) / 2;
                    this.plTV.Left = 0;
                }
                // pbTop is kept on the same bounds as plTV so it stays over the video area.
                pbTop.Top = plTV.Top;
                pbTop.Left = plTV.Left;
                pbTop.Width = plTV.Width;
                pbTop.Height = plTV.Height;
                this.plTV.Visible = true;
                ShowOSD("16:9");
                // Persists the new ratio; SaveSettingToFile is separate from SaveAllSettingToFile,
                // which msiApplytoAllChannel_Click uses.
                SaveSettingToFile();
            }
        }
        /// <summary>
        /// Same flow as Ratio169 but stores mode 3 and uses a 4:3 frame.
        /// </summary>
        public void Ratio43()
        {
            if (!isTSMode)
            {
                if (ChannelNow != -1)
                {
                    tInfo[ChannelNow].KeepRatioType = 3;
                    atsctv.setKeepRatio(false);
                }

                msiBaseOnSource.ForeColor = System.Drawing.Color.Black;
                msiFree.ForeColor = System.Drawing.Color.Black;
                msi43.ForeColor = System.Drawing.Color.Red;
                msi169.ForeColor = System.Drawing.Color.Black;

                this.plTV.Visible = false;
                this.Refresh();
                // Example: 800x700 gives 200 > 233, which is false, so Width = 800, Height =
                // 800/4*3 = 600, and Top = (700-600)/2 = 50, centring the video vertically.
                if (this.Width / 4 > this.Height / 3)
                {
                    this.plTV.Height = this.Height * iZoom;
                    this.plTV.Width = this.Height / 3 * 4 * iZoom;

                    this.plTV.Left = (this.Width - plTV.Width) / 2;
                    this.plTV.Top = 0;
                }
                else
                {
                    this.plTV.Width = this.Width * iZoom;
                    this.plTV.Height = this.Width / 4 * 3 * iZoom;

                    this.plTV.Top = (this.Height - plTV.Height) / 2;
                    this.plTV.Left = 0;
                }
                pbTop.Top = plTV.Top;
                pbTop.Left = plTV.Left;
                pbTop.Width = plTV.Width;
                pbTop.Height = plTV.Height;
                this.plTV.Visible = true;
                ShowOSD("4:3");
                SaveSettingToFile();
            }
        }

        /// <summary>
        /// Mode 2 stretches plTV over the whole form scaled by iZoom, with renderer ratio keeping
        /// off, so the picture fills the area whatever its source shape.
        /// </summary>
        public void RatioFree()
        {
            if (!isTSMode)
            {
                if (ChannelNow != -1)
                {
                    tInfo[ChannelNow].KeepRatioType = 2;
                    atsctv.setKeepRatio(false);
                }

                msiBaseOnSource.ForeColor = System.Drawing.Color.Black;
                msiFree.ForeColor = System.Drawing.Color.Red;
                msi43.ForeColor = System.Drawing.Color.Black;
                msi169.ForeColor = System.Drawing.Color.Black;
                this.plTV.Visible = false;
                this.Refresh();
                this.plTV.Width = this.Width * iZoom;
                this.plTV.Height = this.Height * iZoom;
                // Negative offsets centre the zoomed panel. Example: iZoom 2 on 800x600 gives
                // 1600x1200 at Top -300 and Left -400, so only the middle quarter of the panel
                // shows. With iZoom 1 the offsets are 0.
                this.plTV.Top = -(iZoom - 1) * this.Height / 2;
                this.plTV.Left = -(iZoom - 1) * this.Width / 2;
                pbTop.Top = plTV.Top;
                pbTop.Left = plTV.Left;
                pbTop.Width = plTV.Width;
                pbTop.Height = plTV.Height;
                this.plTV.Visible = true;
                ShowOSD(TalviVelUtility.Utility.GetLanuageString("Free", "Free"));
                SaveSettingToFile();
            }
        }
        /// <summary>
        /// Unlike the other three ratio methods, this one has no isTSMode check. All of its work,
        /// including the menu colours and layout, is inside the ChannelNow check, so with no
        /// channel selected nothing changes.
        /// </summary>
        public void RatioKeep()
        {
            if (ChannelNow != -1)
            {
                tInfo[ChannelNow].KeepRatioType = 1;
                // The panel fills the zoomed form as in RatioFree, but setKeepRatio(true) leaves
                // it to the renderer to preserve the source shape inside that panel.
                atsctv.setKeepRatio(true);

                msiBaseOnSource.ForeColor = System.Drawing.Color.Red;
                msiFree.ForeColor = System.Drawing.Color.Black;
                msi43.ForeColor = System.Drawing.Color.Black;
                msi169.ForeColor = System.Drawing.Color.Black;

                this.plTV.Visible = false;
                this.Refresh();
                this.plTV.Width = this.Width * iZoom;
                this.plTV.Height = this.Height * iZoom;
                this.plTV.Top = -(iZoom - 1) * this.Height / 2;
                this.plTV.Left = -(iZoom - 1) * this.Width / 2;
                pbTop.Top = plTV.Top;
                pbTop.Left = plTV.Left;
                pbTop.Width = plTV.Width;
                pbTop.Height = plTV.Height;
                this.plTV.Visible = true;
                ShowOSD(TalviVelUtility.Utility.GetLanuageString("BaseOnSource", "Base On Source"));
                SaveSettingToFile();
            }

        }

        /// <summary>
        /// MainForm SizeChanged event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TVForm_SizeChanged(object sender, EventArgs e)
        {
            // Starts at 0, so with no valid channel, or if reading tInfo throws, the default
            // branch lays the panel out like mode 1.
            int iRatioType = 0;
            try
            {
                // Bounds check on ChannelNow; any remaining exception is logged, and layout
                // continues with mode 0.
                if (ChannelNow >= 0 && ChannelNow < tInfo.Length)
                {
                    iRatioType = tInfo[ChannelNow].KeepRatioType;
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("Get ChannelNow Info error: " + ex.Message);
            }


            // plTV is only re-laid out once the tuner object exists. Before that, plTV keeps its
            // old bounds, but the overlays below still follow it.
            if (atsctv != null)
            {

                switch (iRatioType)
                {
                    case 1:
                        atsctv.setKeepRatio(true);
                        this.plTV.Top = -(iZoom - 1) * this.Height / 2;
                        this.plTV.Left = -(iZoom - 1) * this.Width / 2;
                        this.plTV.Width = this.Width * iZoom;
                        this.plTV.Height = this.Height * iZoom;
                        break;
                    case 2:
                        atsctv.setKeepRatio(false);
                        this.plTV.Top = -(iZoom - 1) * this.Height / 2;
                        this.plTV.Left = -(iZoom - 1) * this.Width / 2;
                        this.plTV.Width = this.Width * iZoom;
                        this.plTV.Height = this.Height * iZoom;
                        break;
                    case 3:
                        atsctv.setKeepRatio(false);
                        // Same 4:3 calculation as Ratio43, repeated here so a resize keeps the
                        // chosen frame without saving settings or showing the OSD.
                        if (this.Width / 4 > this.Height / 3)
                        {
                            this.plTV.Height = this.Height * iZoom;
                            this.plTV.Width = this.Height / 3 * 4 * iZoom;

                            this.plTV.Left = (this.Width - plTV.Width) / 2;
                            this.plTV.Top = 0;

                        }
                        else
                        {
                            this.plTV.Width = this.Width * iZoom;
                            this.plTV.Height = this.Width / 4 * 3 * iZoom;

                            this.plTV.Top = (this.Height - plTV.Height) / 2;
                            this.plTV.Left = 0;
                        }
                        break;
                    case 4:
                        atsctv.setKeepRatio(false);
                        if (this.Width / 16 > this.Height / 9)
                        {
                            this.plTV.Height = this.Height * iZoom;
                            this.plTV.Width = this.Height / 9 * 16 * iZoom;

                            this.plTV.Left = (this.Width - plTV.Width) / 2;
                            this.plTV.Top = 0;

                        }
                        else
                        {
                            this.plTV.Width = this.Width * iZoom;
                            this.plTV.Height = this.Width / 16 * 9 * iZoom;

                            this.plTV.Top = (this.Height - plTV.Height) / 2;
                            this.plTV.Left = 0;
                        }
                        break;
                    default:
                        // Ratio keep
                        atsctv.setKeepRatio(true);
                        this.plTV.Top = -(iZoom - 1) * this.Height / 2;
                        this.plTV.Left = -(iZoom - 1) * this.Width / 2;
                        this.plTV.Width = this.Width * iZoom;
                        this.plTV.Height = this.Height * iZoom;
                        break;
                }
            }
            // The time-shifting panel and pbTop always copy plTV's final bounds, so they track
            // every ratio mode.
            plTimeShifting.Width = plTV.Width;
            plTimeShifting.Height = plTV.Height;
            plTimeShifting.Left = plTV.Left;
            plTimeShifting.Top = plTV.Top;

            pbTop.Width = plTV.Width;
            pbTop.Height = plTV.Height;
            pbTop.Left = plTV.Left;
            pbTop.Top = plTV.Top;

            // In channel preview mode TopPanel covers only the video area; otherwise it covers the
            // whole form from its origin.
            if (this.isChannelPreviewMode == true)
            {
                TopPanel.Width = plTV.Width;
                TopPanel.Height = plTV.Height;
                TopPanel.Left = plTV.Left;
                TopPanel.Top = plTV.Top;
            }
            else
            {
                TopPanel.Width = this.Width;
                TopPanel.Height = this.Height;
                TopPanel.Left = 0;
                TopPanel.Top = 0;
            }

            // ControlForm uses DPI-scaled units and sits inside both side borders. Example: Width
            // 1000, BorderWidth 4, DPI 1.25 gives (1000-8)/1.25 = 793.6. A form narrower than both
            // borders gives 0 instead of a negative width.
            if (this.Width - BorderWidth * 2 > 0)
            {
                ControlForm.Width = (this.Width - BorderWidth * 2) / InitWindow.MainPanel.DPI;
            }
            else
            {
                ControlForm.Width = 0.0;
            }

            // The bar's height is a fixed fraction of its width: 1/20 normally (793.6 gives 39.68)
            // and 1/8 in gadget mode.
            if (InitWindow.MainPanel.isGadgetMode == false)
            {
                ControlForm.Height = ControlForm.Width / 20;
            }
            else
            {
                ControlForm.Height = ControlForm.Width / 8;
            }

            // When the bar is not hidden, ControlForm is placed inside the bottom border, with its
            // bottom edge on the inner border line, and SizeForm inside the top-right corner. Both
            // positions are converted from pixels by dividing by DPI.
            if (InitWindow.MainPanel.isHideBar == false)
            {
                ControlForm.Left = (this.Left + BorderWidth) / InitWindow.MainPanel.DPI;
                ControlForm.Top = (this.Top + this.Height - BorderWidth) / InitWindow.MainPanel.DPI - ControlForm.Height;

                this.SizeForm.Left = ((this.Left + this.Width - BorderWidth) / InitWindow.MainPanel.DPI - SizeForm.Width);
                this.SizeForm.Top = (this.Top + BorderWidth) / InitWindow.MainPanel.DPI;
            }
            // EPGForm and OSDForm are moved above the screen on every resize.
            this.EPGForm.Top = -1000;
            this.OSDForm.Top = -1000;
            // The scroll text size is OSDSize percent of the form height. Example: Height 600 with
            // OSDSize 5 gives 30, and the ScrollForm height becomes 39 (1.3 times the font).
            if (this.Height > 0)
            {
                ScrollForm.tbScrollText.FontSize = (this.Height * InitWindow.MainPanel.OSDSize / 100);
            }
            ScrollForm.Height = ScrollForm.tbScrollText.FontSize * 1.3;
            // ScrollForm's width subtracts BorderWidth once, whereas ControlForm subtracts it for
            // both sides.
            if (this.Width - BorderWidth > 0)
            {
                ScrollForm.Width = (this.Width - BorderWidth) / InitWindow.MainPanel.DPI;
            }
            // Picture-in-picture windows are placed on a 3x3 grid: i%3 is the column and i/3 the
            // row. Each window is a quarter of the form, offset by 1/24 so it sits centred in its
            // third-sized cell. Example: Width 1200 and i=4 gives column 1, Left = form Left + 400
            // + 50, and Width 300, leaving 50 pixels on each side of the cell.
            if (MultiViewPIP)
            {
                for (int i = 0; i < vf.Length; i++)
                {
                    if (vf[i] != null)
                    {
                        vf[i].Left = this.Left + this.Width / 3 * (i % 3) + this.Width / 24;
                        vf[i].Top = this.Top + this.Height / 3 * ((int)(i / 3)) + this.Height / 24;
                        vf[i].Width = this.Width / 4;
                        vf[i].Height = this.Height / 4;
                    }
                }

            }
            // The channel list always spans the form's full height in DPI units.
            ChannelListWindow.Height = this.Height / InitWindow.MainPanel.DPI;
        }
        #endregion

        /// <summary>
        /// apply to all channel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void msiApplytoAllChannel_Click(object sender, EventArgs e)
        {
            try
            {
                // Copies the current channel's ratio mode to every entry, then saves all of them.
                // If ChannelNow is -1, the indexing throws, and the exception is caught and logged
                // without saving.
                if (tInfo.Length > 0)
                {
                    for (int t = 0; t < tInfo.Length; t++)
                    {
                        tInfo[t].KeepRatioType = tInfo[ChannelNow].KeepRatioType;
                    }
                    SaveAllSettingToFile();
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("ATSC msiApplytoAllChannel_Click error: " + ex.Message);
            }
        }


        /// <summary>
        /// Cycles the ratio mode keep, free, 4:3, 16:9 and back to keep, skipping free when
        /// DisableFreeRadio is set. The next mode is chosen from the current channel's stored
        /// value, so the called ratio method both lays out and records it.
        /// </summary>
        public void SwitchRatio()
        {
            if (ChannelNow != -1 && tInfo.Length > 0)
            {
                try
                {
                    // An unrecognised stored value such as 0 goes to free. TVForm_SizeChanged,
                    // however, lays 0 out like keep, so the first press after loading moves from a
                    // keep-looking picture to free.
                    switch (tInfo[ChannelNow].KeepRatioType)
                    {
                        case 1:
                            if (!InitWindow.MainPanel.DisableFreeRadio)
                            {
                                RatioFree();
                            }
                            else
                            {
                                Ratio43();
                            }
                            break;
                        case 2:
                            Ratio43();
                            break;
                        case 3:
                            Ratio169();
                            break;
                        case 4:
                            RatioKeep();
                            break;
                        default:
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
                // With no channel selected there is no tInfo entry to read, so tempRatio remembers
                // the position in the cycle. Because RatioKeep does nothing without a channel, the
                // keep step only sets tempRatio to 1.
                switch (tempRatio)
                {
                    case 1:
                        if (!InitWindow.MainPanel.DisableFreeRadio)
                        {
                            RatioFree(); tempRatio = 2;
                        }
                        else
                        {
                            Ratio43(); tempRatio = 3;
                        }
                        break;
                    case 2:
                        Ratio43(); tempRatio = 3;
                        break;
                    case 3:
                        Ratio169(); tempRatio = 4;
                        break;
                    case 4:
                        RatioKeep(); tempRatio = 1;
                        break;
                    default:
                        RatioFree(); tempRatio = 2;
                        break;
                }
            }
        }

        /// <summary>
        /// Create ATSC
        /// </summary>
        public bool ExecuteATSC()
        {
            // Stays -1 unless init returns; only 0 continues startup.
            int value = -1;

            // The source type is read per device and tuner under a key built from DeviceID,
            // TtunerID and a suffix, defaulting to 3 when the value is missing.
            RegistryKey subKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (subKey != null)
            {
                ATSCSourceType = Convert.ToInt32(subKey.GetValue(DeviceID.ToString() + TtunerID.ToString() + "ATSCSourceType", 3));
            }
            // With no digital tuner entries for this device, returns false without creating the
            // tuner or touching the status label.
            if (InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo.Count > 0)
            {
                atsctv = new TalviVel.GC.ATSC();
                string device = string.Empty;
                // A tuner number suffix is added only when the device has more than one digital
                // tuner. It is 1-based, so TtunerID 1 shows as " #2".
                if (InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo.Count > 1)
                {
                    device = " #" + (TtunerID + 1).ToString();
                }
                if (ATSCSourceType == (int)TalviVel.GC.ATSCType.SourceType.ATSC)
                {
                    StatusMessage = TalviVelUtility.Utility.GetLanuageString("ATSC", "ATSC") + device + " - " + TalviVelUtility.Utility.GetLanuageString("Startnow", "Start now");
                }
                else
                {
                    StatusMessage = TalviVelUtility.Utility.GetLanuageString("Cable", "Cable") + device + " - " + TalviVelUtility.Utility.GetLanuageString("Startnow", "Start now");
                }
                InitWindow.StartForm.lbStatus.Content = StatusMessage;
                try
                {
                    // An empty receiver path is replaced with null before it is passed to init.
                    if ( InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo[TtunerID].ReceiverPath == string.Empty)
                        InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo[TtunerID].ReceiverPath = null;
                    // The EmpiaATSC flag on the device selects which device model init is told to
                    // drive; the paths are the same in both calls.
                    if (InitWindow.MainPanel.DeviceIs[DeviceID].EmpiaATSC)
                    {
                        value = atsctv.init(InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo[TtunerID].SourcePath, InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo[TtunerID].ReceiverPath, TalviVel.GC.ATSCType.DeviceModel.Empia2880);
                    }
                    else
                    {
                        value = atsctv.init(InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo[TtunerID].SourcePath, InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo[TtunerID].ReceiverPath, TalviVel.GC.ATSCType.DeviceModel.FusionHDTV5RTD);
                        
                    }
                }
                catch (Exception ex_message)
                {
                    // An init exception clears atsctv, closes this tuner through MainPanel, and in
                    // game or no-panel mode ends the whole process. Otherwise it returns false.
                    InitWindow.MainPanel.WriteErrorMessage("ATSC init fail: " + ex_message.Message);
                    atsctv = null;
                    InitWindow.MainPanel.Close_ATSC(DeviceID, TtunerID);
                    if (InitWindow.MainPanel.isGameMode == true || InitWindow.MainPanel.isNoPanelMode == true)
                    {
                        Environment.Exit(0);
                    }
                    return false;
                }
                if (value == 0)
                {
                    // The tuner renders into plTV's window handle. Pending messages are pumped
                    // before setOwner and after run so the form and the StartForm status stay
                    // responsive during startup.
                    System.Windows.Forms.Application.DoEvents();
                    atsctv.setOwner(plTV.Handle);
                    
                    atsctv.run();
                    System.Windows.Forms.Application.DoEvents();

                    // first scan
                    if (File.Exists(InitWindow.SettingFolder + "\\ChannelTable\\ATSC.ini") == false && InitWindow.StartForm.IsEnabled == true)
                    {
                        // When no ATSC.ini channel table exists yet, the start window is disabled
                        // and the setup wizard is shown for this device to run the first scan.
                        InitWindow.StartForm.IsEnabled = false;
                        InitWindow.SetupWizard.Owner = InitWindow.StartForm;
                        InitWindow.SetupWizard.Visibility = System.Windows.Visibility.Visible;
                        InitWindow.SetupWizard.bNeedChanged = false;
                        InitWindow.SetupWizard.ShowATSC(DeviceID);
                    }

                    ChannelConfig = new ChannelConfig.chConfig(System.Windows.Forms.Application.StartupPath);

                    // The channel count read from ATSC.ini sizes tInfo. Each entry then gets three
                    // 10-slot audio arrays before getRecordbyFilename fills the entries through
                    // ref.
                    int ch_count = ChannelConfig.getTotalChannelCount(InitWindow.SettingFolder, "\\ChannelTable\\ATSC.ini");

                    tInfo = new ChannelConfig.ATSCCHInfo[ch_count];

                    for (int c = 0; c < ch_count; c++)
                    {
                        
                        tInfo[c].AudioPID = new long [10];
                        tInfo[c].AudioDescript = new string[10];
                        tInfo[c].AudioType = new int[10];
                    }
                    // The program audio list is replaced with a new empty list on each start.
                    tProgramInfo.Audio=new List<TalviVel.GC.ATSCType.AudioInfo>();
                    try
                    {
                        // A failure while loading the table or building the channel list shows a
                        // message asking for a rescan and is logged, but startup continues with
                        // the allocated tInfo.
                        ChannelConfig.getRecordbyFilename(InitWindow.SettingFolder, "\\ChannelTable\\ATSC.ini", ref tInfo);

                        SetChannelList();
                    }
                    catch (Exception error)
                    {
                        System.Windows.Forms.MessageBox.Show(TalviVelUtility.Utility.GetLanuageString("LoadTableError", "Load channel table error and please scan again."));
                        InitWindow.MainPanel.WriteErrorMessage("Load channel table error: " + error.Message);
                    }

                    RegistryKey sub = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (sub != null)
                    {
                        // Tunes the last channel saved for this device and tuner, or channel 0
                        // when the value or the registry key is missing.
                        SwitchChannel(Convert.ToInt32(sub.GetValue(DeviceID.ToString() + TtunerID.ToString() + "TLastDChannel", 0)));
                    }
                    else
                    {
                        SwitchChannel(0);
                    }

                    RegistryKey VMRTypeSub = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);

                    if (VMRTypeSub != null)
                    {
                        // Reads the saved renderer choice (Convert.ToInt32 turns a missing value
                        // into 0) and compares it with the renderer the tuner currently reports.
                        int isVMR = Convert.ToInt32(sub.GetValue("VMRType"));
                        TalviVel.GC.ATSCType.VideoRendererType VMRType = TalviVel.GC.ATSCType.VideoRendererType.Overlay;
                        atsctv.getVideoRendererType(ref VMRType);
                        // Maps the saved choice to a renderer depending on the current one. With
                        // EVR current: OVERLAY selects VMR9 and VMR9 selects VMR9Windowless. With
                        // Overlay current: VMR9 selects VMR9Windowless and VMR9Windowless selects
                        // EVR. With VMR9 or VMR9Windowless current: OVERLAY selects VMR9 and
                        // VMR9Windowless selects EVR. Every other combination leaves the renderer
                        // unchanged.
                        switch ((int)VMRType)
                        {
                            case (int)TalviVel.GC.ATSCType.VideoRendererType.EVR:
                                if (isVMR == (int)VMRtype.OVERLAY)
                                {
                                    atsctv.setVideoRendererType(TalviVel.GC.ATSCType.VideoRendererType.VMR9);
                                }
                                else if (isVMR == (int)VMRtype.VMR9)
                                {
                                    atsctv.setVideoRendererType(TalviVel.GC.ATSCType.VideoRendererType.VMR9Windowless);
                                }
                                break;
                            case (int)TalviVel.GC.ATSCType.VideoRendererType.Overlay:
                                if (isVMR == (int)VMRtype.VMR9)
                                {
                                    atsctv.setVideoRendererType(TalviVel.GC.ATSCType.VideoRendererType.VMR9Windowless);
                                }
                                else if (isVMR == (int)VMRtype.VMR9Windowless)
                                {
                                    atsctv.setVideoRendererType(TalviVel.GC.ATSCType.VideoRendererType.EVR);
                                }
                                break;
                            case (int)TalviVel.GC.ATSCType.VideoRendererType.VMR9:
                                if (isVMR == (int)VMRtype.OVERLAY)
                                {
                                    atsctv.setVideoRendererType(TalviVel.GC.ATSCType.VideoRendererType.VMR9);
                                }
                                else if (isVMR == (int)VMRtype.VMR9Windowless)
                                {
                                    atsctv.setVideoRendererType(TalviVel.GC.ATSCType.VideoRendererType.EVR);
                                }
                                break;
                            case (int)TalviVel.GC.ATSCType.VideoRendererType.VMR9Windowless:
                                if (isVMR == (int)VMRtype.OVERLAY)
                                {
                                    atsctv.setVideoRendererType(TalviVel.GC.ATSCType.VideoRendererType.VMR9);
                                }
                                else if (isVMR == (int)VMRtype.VMR9Windowless)
                                {
                                    atsctv.setVideoRendererType(TalviVel.GC.ATSCType.VideoRendererType.EVR);
                                }
                                break;
                            default:
                                break;
                        }

                        // When the saved choice is EVR, the tuner's DXVA mode is set to
                        // MainPanel.bDxVAenable, but only if it currently differs.
                        if ((VMRtype)isVMR == VMRtype.EVR)
                        {
                            bool DxVAEnable = false;
                            atsctv.getDxVAMode(ref DxVAEnable);
                            if (DxVAEnable != InitWindow.MainPanel.bDxVAenable)
                            {
                                atsctv.setDxVAMode(InitWindow.MainPanel.bDxVAenable);
                            }
                        }
                    }
                    // ResetModandFreq runs before Signaltimer is enabled.
                    ResetModandFreq();

                    Signaltimer.Enabled = true;

                    
                    // Shows this form and its companion windows, then makes this ATSC tuner the
                    // focused device and sets the focus index of every other tuner kind to -1.
                    this.Visible = true;
                    this.OSDForm.Visibility = System.Windows.Visibility.Visible;
                    EPGForm.Visibility = System.Windows.Visibility.Visible;
                    ScrollForm.Visibility = System.Windows.Visibility.Visible;
                    ChannelListWindow.Visibility = System.Windows.Visibility.Visible;
                    InitWindow.MainPanel.FocusDeviceID = DeviceID;
                    InitWindow.MainPanel.FocusTtunerID = TtunerID;
                    InitWindow.MainPanel.FocusAtunerID = -1;
                    InitWindow.MainPanel.FocusDtunerID = -1;
                    InitWindow.MainPanel.FocusFtunerID = -1;
                    InitWindow.MainPanel.FocusPtunerID = -1;
                    InitWindow.MainPanel.FocusCaptureID = -1;
                    InitWindow.MainPanel.FocusCtunerID = -1;
                    // ATSCCount is incremented only on a successful start.
                    InitWindow.MainPanel.ATSCCount++;
                    this.Focus();
                    InitWindow.MainPanel.CheckFocus();                   
                    // Runs the resize layout once by hand so plTV, the overlays and the companion
                    // windows fit the stored ratio; the handler does not use its sender or args.
                    TVForm_SizeChanged(null, null);
                    if (ATSCSourceType == (int)TalviVel.GC.ATSCType.SourceType.ATSC)
                    {
                        StatusMessage = TalviVelUtility.Utility.GetLanuageString("ATSC", "ATSC") + device + " - " + TalviVelUtility.Utility.GetLanuageString("Live", "Live");
                    }
                    else
                    {
                        StatusMessage = TalviVelUtility.Utility.GetLanuageString("Cable", "Cable") + device + " - " + TalviVelUtility.Utility.GetLanuageString("Live", "Live");
                    }
                    InitWindow.StartForm.lbStatus.Content = StatusMessage;
                    return true;
                }
                else
                {
                    // init returned a nonzero code: the status label shows the failure, and
                    // cleanup and the process exit rule match the exception path.
                    if (ATSCSourceType == (int)TalviVel.GC.ATSCType.SourceType.ATSC)
                    {
                        StatusMessage = TalviVelUtility.Utility.GetLanuageString("ATSC", "ATSC") + device + " - " + TalviVelUtility.Utility.GetLanuageString("initfail", "init fail");
                    }
                    else
                    {
                        StatusMessage = TalviVelUtility.Utility.GetLanuageString("Cable", "Cable") + device + " - " + TalviVelUtility.Utility.GetLanuageString("initfail", "init fail");
                    }
                    InitWindow.StartForm.lbStatus.Content = StatusMessage;
                    atsctv = null;
                    InitWindow.MainPanel.Close_ATSC(DeviceID, TtunerID);
                    if (InitWindow.MainPanel.isGameMode == true || InitWindow.MainPanel.isNoPanelMode == true)
                    {
                        Environment.Exit(0);
                    }

                    return false;

                }
            }
            else
            {
                return false;
            }
        }
        #endregion ---------------------------

        private void msiStopChannelPreview_Click(object sender, EventArgs e)
        {
            StopChannelPreview();
        }

        /// <summary>
        /// ChPreviewtimer being enabled is used as the test for preview mode, so this does nothing
        /// when no preview is running. Stopping restores TopPanel, moves plTV back to the origin,
        /// sets the status to live, frees the preview images, and turns EPG back on.
        /// </summary>
        public void StopChannelPreview()
        {
            if (ChPreviewtimer.Enabled == true)
            {
                TopPanel.Visible = true;
                ChPreviewtimer.Enabled = false;
                plTV.Left = 0;
                plTV.Top = 0;
                UpdateATSCStatus(eATSCStatus.Live);
                FreeImageList();

                // When the form is maximized, SetFullScreen is called again so the full-screen
                // layout is rebuilt after the preview.
                if (this.WindowState == FormWindowState.Maximized)
                {
                    SetFullScreen();
                }
                atsctv.setEPGStatus(true);
            }
        }

        /// <summary>
        /// Stores the 3x3 preview type in the registry before starting the preview. If the key
        /// cannot be opened, the preview still starts but the type is not saved.
        /// </summary>
        private void msi3x3_Click(object sender, EventArgs e)
        {
            RegistryKey subKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (subKey != null)
            {
                subKey.SetValue("ChannelPreview Type", (int)PanelForm.ChannelPreviewType._3x3);
            }
            ChannelPreview();
        }
    }
}
