/*
 * Runs a satellite TV playback window: loading, enabling and disabling, resizing by dragging the
 * borders, and laying out the picture for a chosen aspect ratio. On load it restores the window's
 * geometry and flags from per-user registry values keyed by device and tuner ID, passes those IDs
 * to the companion windows, and turns on EPG through satelliteTV. The border handlers share one
 * Active flag: MouseDown sets it, MouseMove resizes the form by the pointer offset, and MouseUp
 * clears it. The four Ratio methods store a KeepRatioType code on the current channel's sInfo
 * entry (1 source, 2 free, 3 4:3, 4 16:9), lay out plTV and pbTop, and save the settings.
 * TVForm_SizeChanged replays that code on every resize and then repositions the overlay windows,
 * while SwitchRatio steps through the codes in a cycle.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ChannelConfig;
using System.Timers;
using VelneBex.STV;
namespace VelneBex
{
    /// <summary>
    /// DVBS 播放窗口
    /// </summary>
    public partial class STVForm:Form
    {
        #region 对话框初始化

        /// <summary>
        /// 初始化程式
        /// </summary>
        private void TVForm_Load(object sender, EventArgs e)
        {
            // Opens the key for writing. When the key is absent the whole block is skipped, and
            // the form keeps its designer geometry and default flags. Each per-window value name
            // starts with DeviceID and StunerID joined as text, so each device and tuner pair
            // keeps its own values; device 1 with tuner 0 reads "10SLeft", for example.
            Microsoft.Win32.RegistryKey hKCU = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (hKCU != null)
            {                               
                // A saved left edge outside 0 to the primary screen width is reset to 0. Top below
                // follows the same rule against the screen height. Both limits come from the WPF
                // SystemParameters values.
                this.Left = Convert.ToInt32(hKCU.GetValue(DeviceID.ToString()+StunerID.ToString()+"SLeft", 0)); ;
                if (this.Left > System.Windows.SystemParameters.PrimaryScreenWidth || this.Left < 0)
                {
                    this.Left = 0;
                }
                this.Top = Convert.ToInt32(hKCU.GetValue(DeviceID.ToString() + StunerID.ToString() + "STop", 0));
                if (this.Top > System.Windows.SystemParameters.PrimaryScreenHeight || this.Top < 0)
                {
                    this.Top = 0;
                }
                // Width and height fall back to 401 by 300 when nothing is stored. Unlike Left and
                // Top, they are not range-checked.
                this.Width = Convert.ToInt32(hKCU.GetValue(DeviceID.ToString()+StunerID.ToString()+"SWidth", 401));
                this.Height = Convert.ToInt32(hKCU.GetValue(DeviceID.ToString() + StunerID.ToString() + "SHeight", 300));
                SetTopMost(Convert.ToBoolean(hKCU.GetValue(DeviceID.ToString() + StunerID.ToString() + "SOnTop", false)));
                // CaptureTS and SSaveTSFile are read without the device and tuner prefix, so every
                // tuner window shares these two values.
                CaptureTS = Convert.ToBoolean(hKCU.GetValue("CaptureTS", false));
                isSaveTSFile = Convert.ToBoolean(hKCU.GetValue("SSaveTSFile", false));
                isMuteMode = Convert.ToBoolean(hKCU.GetValue(DeviceID.ToString() + StunerID.ToString() + "SMute", false));
                // Mute is called only when the stored flag is true. Otherwise the current audio
                // state is left as it is.
                if (isMuteMode)
                {
                    Mute(1);
                }
            }
            // The companion windows get this form's device and tuner IDs before they are made
            // visible below. The channel list takes the tuner through its TunerID member and is
            // told that its source type is "DVBS".
            ControlForm.DeviceID = DeviceID;
            ControlForm.StunerID = StunerID;
            SizeForm.DeviceID = DeviceID;
            SizeForm.StunerID = StunerID;
            ScrollForm.DeviceID = DeviceID;
            ScrollForm.StunerID = StunerID;
            ChannelListWindow.DeviceID = DeviceID;
            ChannelListWindow.TunerID = StunerID;
            ChannelListWindow.SourceType = "DVBS";
            ChannelListWindow.SetMode();//设定频道列表窗口为普通模式窗口模式
            ControlForm.Visibility = System.Windows.Visibility.Visible;
            SizeForm.Visibility = System.Windows.Visibility.Visible;

            // The mouse-check timer starts only after the control and size windows have been made
            // visible.
            tmCheckMouse.Enabled = true;

            int ret = 0;
            //注册EPG回调函数
            ret = ReregistryEPGCallback();
            if (ret != 0)
            {
                StatusMessage = TalviVelUtility.Utility.GetLanuageString("RegisterEPGError", "Register EPG callback error.");
                InitWindow.StartForm.lbStatus.Content = StatusMessage;
            }
            else
            {
                ret = satelliteTV.setEPGStatus(true);
                if (ret != 0)
                {
                    StatusMessage = TalviVelUtility.Utility.GetLanuageString("SetEPGError", "Set EPG status error.");
                    InitWindow.StartForm.lbStatus.Content =StatusMessage;
                }
            }
            // In no-panel mode the border strips are hidden. With the bar hidden, the top panel's
            // context menu is removed.
            if (InitWindow.MainPanel.isNoPanelMode)
            {
                HideBorders();
            }
            if(InitWindow.MainPanel.isHideBar)
            {
                TopPanel.ContextMenuStrip = null;
            }                                 
        }
        /// <summary>
        /// 回应浏览器活性状态的改变
        /// </summary>
        private void TVForm_EnabledChanged(object sender,EventArgs e)
        {
            // Enabling re-enables the companion windows. Disabling turns them off and also parks
            // them off screen by setting Top to -1000, or -3000 for the channel list. Nothing here
            // moves them back; TVForm_SizeChanged is where ControlForm and SizeForm are placed
            // again.
            if (this.Enabled)
            {
                ControlForm.IsEnabled = true;
                SizeForm.IsEnabled = true;
                OSDForm.IsEnabled = true;
                EPGForm.IsEnabled = true;
                ScrollForm.IsEnabled = true;
                CHListForm.IsEnabled = true;          
                ChannelListWindow.IsEnabled = true;                              
            }
            else
            {
                ControlForm.IsEnabled = false;
                SizeForm.IsEnabled = false;
                OSDForm.IsEnabled = false;
                EPGForm.IsEnabled = true;
                ScrollForm.IsEnabled = false;
                CHListForm.IsEnabled = false;
                ChannelListWindow.IsEnabled = false;

                ControlForm.Top = -1000;
                SizeForm.Top = -1000;
                OSDForm.Top = -1000;
                EPGForm.Top = -1000;
                ScrollForm.Top = -1000;
                CHListForm.Top = -1000;
                ChannelListWindow.Top = -3000;
            }
        }

        /// <summary>
        /// 指向边窗外框的各项事件
        /// </summary>
        private void borderEvents()
        {
            // Connects the press, move and release events of all eight border pieces to the
            // handlers below. All of them share the single Active flag, so only one drag is
            // tracked at a time. The north-west piece is also set to stretch its image.
            borderNW.SizeMode = PictureBoxSizeMode.StretchImage;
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

        #region 向各个方向拉大窗口
        /// <summary>
        /// A press sets Active and a release clears it; while Active is true, each mouse move
        /// resizes the form. The pointer stays captured by the pressed border piece, so e.Location
        /// is measured from that piece's own corner and not from the form.
        /// </summary>
        private void borderE_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Active = true;
        }
        private void borderE_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (Active)
            {
                // Each move adds the pointer's X inside the east strip to the width. For example,
                // X = 15 widens a 400-pixel form to 415. The strip then moves right with the form,
                // so the next event sees a smaller X, and the edge settles under the pointer.
                this.Size = new Size(this.Width + e.Location.X, this.Height);
                this.Refresh();
            }
        }
        private void borderE_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Active = false;
        }

        private void borderS_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Active = true;
        }
        private void borderS_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (Active)
            {
                // Grows the height by the pointer's Y inside the south strip, using the same rule
                // as the east edge.
                this.Size = new Size(this.Width, this.Height + e.Y);
                this.Refresh();
            }
        }
        private void borderS_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Active = false;
        }

        private void borderSE_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Active = true;
        }
        private void borderSE_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (Active)
            {
                // The south-east corner applies the east rule and the south rule together.
                this.Size = new Size(this.Width + e.X, this.Height + e.Y);
                this.Refresh();
            }
        }
        private void borderSE_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Active = false;
        }

        private void borderW_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Active = true;
        }
        /// <summary>
        /// The west edge moves Left by e.X and shrinks the width by the same amount, so the right
        /// edge stays put. For example, e.X = -10 turns Left 200 and width 400 into 190 and 410.
        /// The two branches differ only in whether the location or the size is assigned first.
        /// </summary>
        private void borderW_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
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
        private void borderW_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Active = false;
        }

        private void borderSW_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Active = true;
        }
        /// <summary>
        /// The south-west corner applies the west rule to X and the south rule to Y. When the
        /// pointer is left of the piece (X &lt; 0), the location is set first.
        /// </summary>
        private void borderSW_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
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
        private void borderSW_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Active = false;
        }

        private void borderN_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Active = true;
        }
        /// <summary>
        /// The north edge mirrors the west rule along Y. A positive e.Y moves Top down and shrinks
        /// the height by the same amount, so the bottom edge stays fixed.
        /// </summary>
        private void borderN_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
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
        private void borderN_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Active = false;
        }

        private void borderNE_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Active = true;
        }
        /// <summary>
        /// The north-east corner adds X to the width as the east edge does, and shifts Top by Y as
        /// the north edge does.
        /// </summary>
        private void borderNE_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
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
        private void borderNE_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Active = false;
        }

        private void borderNW_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Active = true;
        }
        /// <summary>
        /// The north-west corner moves both Left and Top by the offset and shrinks both dimensions
        /// to match. The location is assigned first when either offset is negative.
        /// </summary>
        private void borderNW_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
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
        private void borderNW_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Active = false;
        }
        #endregion

        /// <summary>
        /// 设置和获取四面外边框宽度
        /// </summary>
        public int BorderWidth
        {
            // Applies the value to the east and west strip widths and to the north and south panel
            // heights. The getter reads only borderE.Width, so it speaks for all four sides only
            // when they were set through this property.
            set
            {
                borderE.Width = value;
                borderW.Width = value;
                panelSouth.Height = value;
                panelNorth.Height = value;
            }
            get
            {
                return borderE.Width;
            }
        }
        /// <summary>
        /// 设置外边框颜色
        /// </summary>
        public Color BorderColor
        {
            // Write-only: paints all eight border pieces the same colour.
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
        /// 隐藏窗体四周外边框
        /// </summary>
        public void HideBorders()
        {
            // The width is set to zero before the strips are hidden, so the BorderWidth arithmetic
            // in TVForm_SizeChanged for ControlForm, SizeForm and ScrollForm treats the border as
            // absent.
            BorderWidth = 0;
            borderE.Visible = false;
            borderW.Visible = false;
            panelSouth.Visible = false;
            panelNorth.Visible = false;
        }
        /// <summary>
        /// 显示出窗体四周边框
        /// </summary>
        public void ShowBorders()
        {
            // Returns without change in no-panel mode, so borders hidden by TVForm_Load stay
            // hidden. Otherwise the width comes from MainPanel.BorderSize.
            if (InitWindow.MainPanel.isNoPanelMode)
            {
                return;
            }
            BorderWidth = InitWindow.MainPanel.BorderSize;
            borderE.Visible = true;
            borderW.Visible = true;
            panelSouth.Visible = true;
            panelNorth.Visible = true;
        }
        #endregion

        #region 比例初始化

        /// <summary>
        /// Each menu handler only forwards to a Ratio method; SwitchRatio calls those same methods.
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
        /// 以16：9宽高比显示图像
        /// </summary>
        public void Ratio169()
        {
            // Does nothing in TS mode. Code 4 is stored and setKeepRatio(false) is called only
            // when a channel is selected. The menu highlight, layout, OSD text and save still run
            // without a channel.
            if (!isTSMode)
            {
                if (ChannelNow != -1)
                {
                    sInfo[ChannelNow].KeepRatioType = 4;
                    satelliteTV.setKeepRatio(false);
                }
                msiBaseOnSource.ForeColor = Color.Black;
                msiFree.ForeColor = Color.Black;
                msi43.ForeColor = Color.Black;
                msi169.ForeColor = Color.Red;
                // plTV is hidden while it is resized and shown again afterwards, and Refresh
                // repaints the form in between.
                plTV.Visible = false;
                this.Refresh();
                // Integer division picks the limiting side. With iZoom 1 and a 1000×450 form, 62 >
                // 50, so the height stays 450, the width becomes 450/9*16 = 800, and Left = 100.
                // With a 401×300 form, 25 is not greater than 33, so the width stays 401, the
                // height becomes 25*9 = 225, and Top = 37.
                if (this.Width / 16 > this.Height / 9)
                {
                    plTV.Height = this.Height * iZoom;
                    plTV.Width = (this.Height / 9 * 16) * iZoom;
                    plTV.Left = ((this.Width - plTV.Width) / 2);
                    plTV.Top = 0;
                }
                else
                {
                    plTV.Width = this.Width * iZoom;
                    plTV.Height = (this.Width / 16 * 9) * iZoom;
                    plTV.Top = (this.Height - plTV.Height) / 2;
                    plTV.Left = 0;
                }
                // pbTop copies plTV's rectangle so that it covers the video exactly.
                pbTop.Top = plTV.Top;
                pbTop.Left = plTV.Left;
                pbTop.Width = plTV.Width;
                pbTop.Height = plTV.Height;

                plTV.Visible = true;
                ShowOSD("16:9");
                SaveSettingToFile();
            }
        }
        /// <summary>
        /// 以4：3宽高比显示图像
        /// </summary>
        public void Ratio43()
        {
            if (!isTSMode)
            {
                if (ChannelNow != -1)
                {
                    sInfo[ChannelNow].KeepRatioType = 3;
                    satelliteTV.setKeepRatio(false);
                }
                msiBaseOnSource.ForeColor = Color.Black;
                msiFree.ForeColor = Color.Black;
                msi43.ForeColor = Color.Red;
                msi169.ForeColor = Color.Black;
                plTV.Visible = false;
                this.Refresh();
                // Uses the same choice with 4 and 3. A 401×300 form gives 100 against 100, which
                // is not greater, so the panel becomes 401 wide and 100*3 = 300 high at Top 0.
                if (this.Width / 4 > this.Height / 3)
                {
                    plTV.Height = this.Height * iZoom;
                    plTV.Width = (this.Height / 3 * 4) * iZoom;
                    plTV.Left = ((this.Width - plTV.Width) / 2);
                    plTV.Top = 0;
                }
                else
                {
                    plTV.Width = this.Width * iZoom;
                    plTV.Height = (this.Width / 4 * 3) * iZoom;
                    plTV.Top = (this.Height - plTV.Height) / 2;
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
        /// <summary>
        /// 自由调整图像比例
        /// </summary>
        public void RatioFree()
        {
            if (!isTSMode)
            {
                if (ChannelNow != -1)
                {
                    sInfo[ChannelNow].KeepRatioType = 2;
                    satelliteTV.setKeepRatio(false);
                }
                msiBaseOnSource.ForeColor = Color.Black;
                msiFree.ForeColor = Color.Red;
                msi43.ForeColor = Color.Black;
                msi169.ForeColor = Color.Black;
                plTV.Visible = false;
                this.Refresh();
                // The panel fills the form scaled by iZoom, and each side is shifted back by half
                // the growth so it stays centred. With iZoom 2, a 400×300 form gives an 800×600
                // panel at (-200, -150); with iZoom 1 both offsets are 0.
                plTV.Width = this.Width * iZoom;
                plTV.Height = this.Height * iZoom;
                plTV.Top = -(iZoom - 1) * this.Height / 2;
                plTV.Left = -(iZoom - 1) * this.Width / 2;
                pbTop.Top = plTV.Top;
                pbTop.Left = plTV.Left;
                pbTop.Width = plTV.Width;
                pbTop.Height = plTV.Height;

                plTV.Visible = true;
                ShowOSD(TalviVelUtility.Utility.GetLanuageString("Free", "Free"));
                SaveSettingToFile();
            }
        }
        /// <summary>
        /// 依信号原始比例显示图像
        /// </summary>
        public void RatioKeep()
        {
            if (!isTSMode)
            {
                // Unlike the other three methods, every step here needs a selected channel; with
                // ChannelNow at -1 nothing changes. This is the only Ratio method that passes true
                // to setKeepRatio. Its layout is the same zoomed full-form rectangle as RatioFree.
                if (ChannelNow != -1)
                {
                    sInfo[ChannelNow].KeepRatioType = 1;
                    satelliteTV.setKeepRatio(true);
                    msiBaseOnSource.ForeColor = Color.Red;
                    msiFree.ForeColor = Color.Black;
                    msi43.ForeColor = Color.Black;
                    msi169.ForeColor = Color.Black;
                    plTV.Visible = false;
                    this.Refresh();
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
        }
        #endregion

        #region 缩放控制

        /// <summary>
        /// 缩放窗口
        /// </summary>
        private void TVForm_SizeChanged(object sender, EventArgs e)
        {
            // j stays 0 when there is no valid channel or when reading sInfo throws, which is
            // logged. The switch then reaches default, which lays out the same way as code 1.
            int j = 0;
            try
            {
                if (ChannelNow >= 0 && ChannelNow <= sInfo.Length)
                {
                    j = sInfo[ChannelNow].KeepRatioType;
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("Get ChannelNow Info error: " + ex.Message);
            }
            // Repeats the layout of the Ratio methods for the stored code, without the OSD message
            // or the save, so a resize keeps the chosen ratio. If satelliteTV is null, plTV keeps
            // its old rectangle, and the lines below copy that rectangle.
            if (satelliteTV != null)
            {
                switch (j)
                {
                    case 1:
                        satelliteTV.setKeepRatio(true);
                        plTV.Top = -(iZoom - 1) * this.Height / 2;
                        plTV.Left = -(iZoom - 1) * this.Width / 2;
                        plTV.Width = this.Width * iZoom;
                        plTV.Height = this.Height * iZoom;
                        break;
                    case 2:
                        satelliteTV.setKeepRatio(false);
                        plTV.Top = -(iZoom - 1) * this.Height / 2;
                        plTV.Left = -(iZoom - 1) * this.Width / 2;
                        plTV.Width = this.Width * iZoom;
                        plTV.Height = this.Height * iZoom;
                        break;
                    case 3:
                        satelliteTV.setKeepRatio(false);
                        if (this.Width / 4 > this.Height / 3)
                        {
                            plTV.Height = this.Height * iZoom;
                            plTV.Width = (this.Height / 3 * 4) * iZoom;
                            plTV.Left = ((this.Width - plTV.Width) / 2);
                            plTV.Top = 0;
                        }
                        else
                        {
                            plTV.Width = this.Width * iZoom;
                            plTV.Height = (this.Width / 4 * 3) * iZoom;
                            plTV.Top = (this.Height - plTV.Height) / 2;
                            plTV.Left = 0;
                        }
                        break;
                    case 4:
                        satelliteTV.setKeepRatio(false);
                        if (this.Width / 16 > this.Height / 9)
                        {
                            plTV.Height = this.Height * iZoom;
                            plTV.Width = (this.Height / 9 * 16) * iZoom;
                            plTV.Left = ((this.Width - plTV.Width) / 2);
                            plTV.Top = 0;
                        }
                        else
                        {
                            plTV.Width = this.Width * iZoom;
                            plTV.Height = (this.Width / 16 * 9) * iZoom;
                            plTV.Top = (this.Height - plTV.Height) / 2;
                            plTV.Left = 0;
                        }
                        break;
                    default:
                        satelliteTV.setKeepRatio(true);
                        plTV.Top = -(iZoom - 1) * this.Height / 2;
                        plTV.Left = -(iZoom - 1) * this.Width / 2;
                        plTV.Width = this.Width * iZoom;
                        plTV.Height = this.Height * iZoom;
                        break;
                }
            }
            // The time-shifting panel and pbTop copy plTV's rectangle, whichever branch produced
            // it.
            plTimeShifting.Width = plTV.Width;
            plTimeShifting.Height = plTV.Height;
            plTimeShifting.Left = plTV.Left;
            plTimeShifting.Top = plTV.Top;
            pbTop.Width = plTV.Width;
            pbTop.Height = plTV.Height;
            pbTop.Left = plTV.Left;
            pbTop.Top = plTV.Top;
			// In channel preview mode the top panel covers only the video rectangle. Otherwise it
			// covers the whole form from (0, 0).
			if (isChannelPreviewMode)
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
            // The control bar's width is the form width minus both borders, divided by
            // MainPanel.DPI. For example, an 800-pixel form with border 4 and DPI 1 gives 792. Its
            // height is then 1/20 of the width (39.6), or 1/8 in gadget mode (99).
            if (this.Width - BorderWidth * 2 > 0)
            {
                ControlForm.Width = (this.Width - BorderWidth * 2) / InitWindow.MainPanel.DPI;
            }
            else
            {
                ControlForm.Width = 0;
            }
            if (!InitWindow.MainPanel.isGadgetMode)
            {
                ControlForm.Height = ControlForm.Width / 20;
            }
            else
            {
                ControlForm.Height = ControlForm.Width / 8;
            }
			// Unless the bar is hidden, the control bar is placed along the bottom inside the
			// border, and the size window at the top-right inside the border. Both positions start
			// from the form's screen position and are divided by DPI.
			if (!InitWindow.MainPanel.isHideBar)
            {
                ControlForm.Left = (this.Left + BorderWidth) / InitWindow.MainPanel.DPI;
                ControlForm.Top = (this.Top + this.Height - BorderWidth) / InitWindow.MainPanel.DPI - ControlForm.Height;

                SizeForm.Left = (this.Left + this.Width - BorderWidth) / InitWindow.MainPanel.DPI - SizeForm.Width;
                SizeForm.Top = (this.Top + BorderWidth) / InitWindow.MainPanel.DPI;
            }
            // The EPG and OSD windows are parked off screen again on every resize.
            EPGForm.Top = -1000;
            OSDForm.Top = -1000;
            
            // The scroll font is a percentage of the form height: height 300 with OSDSize 10 gives
            // 30. The scroll window is 1.3 times that tall (39). The guard skips the font update
            // at height 0, but the height and width lines below still run.
            if (this.Height > 0)
            {
                ScrollForm.tbScrollText.FontSize = this.Height * InitWindow.MainPanel.OSDSize /100;
            }
            ScrollForm.Height = ScrollForm.tbScrollText.FontSize * 1.3;
            if (this.Width - BorderWidth > 0)
            {
                ScrollForm.Width = (this.Width - BorderWidth)/InitWindow.MainPanel.DPI ;
            }
            // In multi-view mode each non-null vf window is placed on a three-column grid at a
            // quarter of the form's size, inset by 1/24 of the form inside its cell. On a 960×720
            // form, i = 4 lands in column 1, row 1: Left is form Left + 360, Top is form Top +
            // 270, and the size is 240×180.
            if (MultiViewPIP)
            {
                for (int i = 0;i < vf.Length;i++)
                {
                    if (vf[i] != null)
                    {
                        vf[i].Left = this.Left + (this.Width / 3) * (i % 3) + this.Width / 24;
                        vf[i].Top = this.Top + (this.Height / 3) * (i / 3) + this.Height / 24;
                        vf[i].Width = this.Width / 4;
                        vf[i].Height = this.Height / 4;
                    }
                }
            }
            // The channel list's height follows the form's height, divided by DPI.
            ChannelListWindow.Height = this.Height /InitWindow.MainPanel.DPI;
        }

        /// <summary>
        /// Copies the current channel's ratio code to every channel and then saves all settings.
        /// Any exception thrown while doing so, including one from indexing sInfo with ChannelNow,
        /// is logged and not raised.
        /// </summary>
        private void msiApplytoAllChannel_Click(object sender, EventArgs e)
        {
            try
            {
                if (sInfo.Length > 0)
                {
                    for (int i = 0; i < sInfo.Length; i++)
                    {
                        sInfo[i].KeepRatioType = sInfo[ChannelNow].KeepRatioType;
                    }
                    this.SaveAllSettingToFile();
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("STV msiApplytoAllChannel_Click error: " + ex.Message);
            }
        }

        /// <summary>
        /// 切换显示的比例
        /// </summary>
        public void SwitchRatio()
        {
            // With a selected channel the cycle is 1 → free, or 4:3 when DisableFreeRadio is set;
            // 2 → 4:3; 3 → 16:9; 4 → source; any other code → free. No code is assigned here,
            // because each Ratio method writes the new code itself.
            if (ChannelNow != -1 && sInfo.Length > 0)
            {
                try
                {
                    switch (sInfo[ChannelNow].KeepRatioType)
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
                // Without a channel, tempRatio tracks the position in the same cycle. RatioKeep
                // changes nothing without a channel, so the step from 4 to 1 only updates
                // tempRatio, and the next press goes on to free or 4:3.
                switch (tempRatio)
                {
                    case 1:
                        if (!InitWindow.MainPanel.DisableFreeRadio)
                        {
                            RatioFree();
                            tempRatio = 2;
                        }
                        else
                        {
                            Ratio43();
                            tempRatio = 3;
                        }
                        break;
                    case 2:
                        Ratio43();
                        tempRatio = 3;
                        break;
                    case 3:
                        Ratio169();
                        tempRatio = 4;
                        break;
                    case 4:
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
        #endregion
    }
}
