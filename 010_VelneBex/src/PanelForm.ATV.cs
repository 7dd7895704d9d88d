/*
 * Sets up and lays out an analog TV viewing window: on load it reads per-tuner window geometry and
 * shared capture settings from the registry into the form's fields, passes the device and tuner
 * IDs to its companion WPF windows, and shows only the input and format menu items that the device
 * and main panel support. A borderless-resize layer uses eight border controls and one shared
 * Active flag that mouse-down sets and mouse-up clears; mouse-move handlers resize or move the
 * form while the flag is set. Aspect ratio is stored as a code (2 free, 3 for 4:3, 4 for 16:9),
 * either on the current channel's aInfo entry or in tempRatio when no channel is selected. The
 * Ratio methods and the SizeChanged handler use that code to place and size plTV, and SizeChanged
 * also lines up the time-shifting panel, the top panel and the companion windows with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TalviVel.GC;
using AnalogType = TalviVel.GC.AnalogType;
using Microsoft.Win32;
using System.Windows;
using System.Drawing;


namespace VelneBex
{
    public partial class ATVForm: System.Windows.Forms.Form
    {
        #region ATV 从注册表加载设置
        /// <summary>
        /// Load handler: it restores settings only when the registry key exists, then always wires
        /// the companion windows and sets up the menus. If the key is missing, every capture and
        /// window field keeps whatever value it already had.
        /// </summary>
        private void ATVForm_Load(object sender, EventArgs e)
        {       
              // Opens the key for writing (second argument true). A null result skips the whole
              // settings block below.
              RegistryKey driverCheck = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
              if (driverCheck != null)
              {
                  // Window geometry keys are prefixed with the device ID followed by the tuner ID,
                  // so each tuner keeps its own position. For example, device 1 and tuner 0 read
                  // "10ALeft".
                  this.Left = Convert.ToInt32(driverCheck.GetValue(DeviceID.ToString() + AtunerID.ToString() + "ALeft", 0)); //获取本地保存数据的方式打开或运行窗体的位置
                  // A saved left edge that is negative or past the primary screen width (WPF
                  // SystemParameters) is reset to 0. Top below gets the same check against the
                  // screen height, but width and height are not range-checked.
                  if (this.Left > SystemParameters.PrimaryScreenWidth || this.Left < 0)
                  {
                      this.Left = 0;
                  }
                  this.Top = Convert.ToInt32(driverCheck.GetValue(DeviceID.ToString() + AtunerID.ToString() + "ATop", 0));
                  if (this.Top > SystemParameters.PrimaryScreenHeight || this.Top < 0)
                  {
                      this.Top = 0;
                  }
                  // Default size 401×300 is used when no value has been saved yet.
                  this.Width = Convert.ToInt32(driverCheck.GetValue(DeviceID.ToString() + AtunerID.ToString() + "AWidth", 401));//获取运行窗体或打开窗体的大小
                  this.Height = Convert.ToInt32(driverCheck.GetValue(DeviceID.ToString() + AtunerID.ToString() + "AHeight", 300));
                  SetTopMost(Convert.ToBoolean(driverCheck.GetValue(DeviceID.ToString() + AtunerID.ToString() + "AOnTop", false)));//让程序置顶运行

                  // These keys have no device/tuner prefix, so denoise, bitrate, capture format,
                  // resolution and the TS-save flag are shared by all tuners.
                  DenoiseLevel = Convert.ToInt32(driverCheck.GetValue("DenoiseLevel", 5));//降噪等级设置
                  UseAdvDenoise = Convert.ToBoolean(driverCheck.GetValue("UseAdvDenoise", false));//是否进行降噪

                  isMuteMode = Convert.ToBoolean(driverCheck.GetValue(DeviceID.ToString() + AtunerID.ToString() + "AMute", false));//是否为静音模式
                  isSaveTSFile = Convert.ToBoolean(driverCheck.GetValue("ASaveTSFile", false));
                  // Mute is applied at once when the saved mode is muted, so the form opens
                  // silent.
                  if (isMuteMode)
                  {
                      Mute(1);//静音
                  }
                  CaptureBitrate = Convert.ToInt32(driverCheck.GetValue("CaptureBitrate", 2000));
                  // The saved format label passes through GetLanuageString with itself as the
                  // fallback before it is matched to a CaptureFormatList value.
                  String tvlvideo = Convert.ToString(driverCheck.GetValue("ACaptureFormat", "MPEG2"));//获取视频编码格式
                  tvlvideo = TalviVelUtility.Utility.GetLanuageString(tvlvideo, tvlvideo);
                  // The tests run in this order and the first substring match wins, so any label
                  // containing "MPEG1" becomes MPEG1 even if a later word also appears in it. If
                  // nothing matches, CaptureFormat keeps its previous value.
                  if (tvlvideo.Contains("MPEG1"))
                  {
                      CaptureFormat = PanelForm.CaptureFormatList.MPEG1;
                  }
                  else if (tvlvideo.Contains("VCD"))
                  {
                      CaptureFormat = PanelForm.CaptureFormatList.VCD;
                  }
                  else if (tvlvideo.Contains("MPEG2"))
                  {
                      CaptureFormat = PanelForm.CaptureFormatList.MPEG2;
                  }
                  else if (tvlvideo.Contains("DVD"))
                  {
                      CaptureFormat = PanelForm.CaptureFormatList.DVD;
                  }
                  else if (tvlvideo.Contains("AVI"))
                  {
                      CaptureFormat = PanelForm.CaptureFormatList.AVI;
                  }
                  else if (tvlvideo.Contains(TalviVelUtility.Utility.GetLanuageString("H264", "H264")))
                  {
                      CaptureFormat = PanelForm.CaptureFormatList.H264;
                  }
                  else if (tvlvideo.Contains(TalviVelUtility.Utility.GetLanuageString("H264_PSP_LOW", "PSP[Low 4:3]")))
                  {
                      CaptureFormat = PanelForm.CaptureFormatList.H264_PSP_LOW;
                  }
                  else if (tvlvideo.Contains(TalviVelUtility.Utility.GetLanuageString("H264_PSP_LOW_169", "PSP[Low 16:9]")))
                  {
                      CaptureFormat = PanelForm.CaptureFormatList.H264_PSP_LOW_169;
                  }
                  else if (tvlvideo.Contains(TalviVelUtility.Utility.GetLanuageString("H264_PSP_HIGH", "PSP[High 4:3]")))
                  {
                      CaptureFormat = PanelForm.CaptureFormatList.H264_PSP_HIGH;
                  }
                  else if (tvlvideo.Contains(TalviVelUtility.Utility.GetLanuageString("H264_PSP_HIGH_169", "PSP[High 16:9]")))
                  {
                      CaptureFormat = PanelForm.CaptureFormatList.H264_PSP_HIGH_169;
                  }
                  else if (tvlvideo.Contains(TalviVelUtility.Utility.GetLanuageString("H264_iPod_LOW", "iPod[Low 4:3]")))
                  {
                      CaptureFormat = PanelForm.CaptureFormatList.H264_iPod_LOW;
                  }
                  else if (tvlvideo.Contains(TalviVelUtility.Utility.GetLanuageString("H264_iPod_LOW_169", "iPod[Low 16:9]")))
                  {
                      CaptureFormat = PanelForm.CaptureFormatList.H264_iPod_LOW_169;
                  }
                  else if (tvlvideo.Contains(TalviVelUtility.Utility.GetLanuageString("H264_iPod_HIGH", "iPod[High 4:3]")))
                  {
                      CaptureFormat = PanelForm.CaptureFormatList.H264_iPod_HIGH;
                  }
                  else if (tvlvideo.Contains(TalviVelUtility.Utility.GetLanuageString("H264_iPod_HIGH_169", "iPod[High 16:9]")))
                  {
                      CaptureFormat = PanelForm.CaptureFormatList.H264_iPod_HIGH_169;
                  }
                  else if (tvlvideo.Contains(TalviVelUtility.Utility.GetLanuageString("H264_iPhone_LOW", "iPod touch/iPhone[Low 4:3]")))
                  {
                      CaptureFormat = PanelForm.CaptureFormatList.H264_iPhone_LOW;
                  }
                  else if (tvlvideo.Contains(TalviVelUtility.Utility.GetLanuageString("H264_iPhone_LOW_169", "iPod touch/iPhone[Low 16:9]")))
                  {
                      CaptureFormat = PanelForm.CaptureFormatList.H264_iPhone_LOW_169;
                  }
                  else if (tvlvideo.Contains(TalviVelUtility.Utility.GetLanuageString("H264_iPhone_HIGH", "iPod touch/iPhone[High 4:3]")))
                  {
                      CaptureFormat = PanelForm.CaptureFormatList.H264_iPhone_HIGH;
                  }
                  else if (tvlvideo.Contains(TalviVelUtility.Utility.GetLanuageString("H264_iPhone_HIGH_169", "iPod touch/iPhone[High 16:9]")))
                  {
                      CaptureFormat = PanelForm.CaptureFormatList.H264_iPhone_HIGH_169;
                  }
                  else if (tvlvideo.Contains(TalviVelUtility.Utility.GetLanuageString("H264_iPad_HIGH", "Apple TV/iPad[High 4:3]")))
                  {
                      CaptureFormat = PanelForm.CaptureFormatList.H264_iPad_HIGH;
                  }
                  else if (tvlvideo.Contains(TalviVelUtility.Utility.GetLanuageString("H264_iPad_HIGH_169", "Apple TV/iPad[High 16:9]")))
                  {
                      CaptureFormat = PanelForm.CaptureFormatList.H264_iPad_HIGH_169;
                  }
                  else if (tvlvideo.Contains("WAVE"))
                  {
                      CaptureFormat = PanelForm.CaptureFormatList.WAVE;
                  }
                  else if (tvlvideo.Contains("WMA"))
                  {
                      CaptureFormat = PanelForm.CaptureFormatList.WMA;
                  }
                  else if (tvlvideo.Contains("AAC"))
                  {
                      CaptureFormat = PanelForm.CaptureFormatList.AAC;
                  }
                  else if (tvlvideo.Contains("M101"))
                  {
                      CaptureFormat = PanelForm.CaptureFormatList.M101;
                  }
                  else if (tvlvideo.Contains("M102"))
                  {
                      CaptureFormat = PanelForm.CaptureFormatList.M102;
                  }
                  else if (tvlvideo.Contains("WMV"))
                  {
                      CaptureFormat = PanelForm.CaptureFormatList.WMV;
                  }

                  // The resolution is stored as an index. The default of 2 gives 640×480.
                  int rtvl= Convert.ToInt32(driverCheck.GetValue("CaptureResolution", 2));//获取分辨率
                  switch (rtvl)
                  {
                      case 0:
                          CaptureResolution = PanelForm.eResolution.Resolution_720x576;
                          break;
                      case 1:
                          CaptureResolution = PanelForm.eResolution.Resolution_720x480;
                          break;
                      case 2:
                          CaptureResolution = PanelForm.eResolution.Resolution_640x480;
                          break;
                      case 3:
                          CaptureResolution = PanelForm.eResolution.Resolution_352x288;
                          break;
                      case 4:
                          CaptureResolution = PanelForm.eResolution.Resolution_352x240;
                          break;
                      case 5:
                          CaptureResolution = PanelForm.eResolution.Resolution_320x240;
                          break;
                      case 6:
                          CaptureResolution = PanelForm.eResolution.Resolution_480x272;
                          break;
                      case 7:
                          CaptureResolution = PanelForm.eResolution.Resolution_720x416;
                          break;
                      case 8:
                          CaptureResolution = PanelForm.eResolution.Resolution_320x180;
                          break;
                      case 9:
                          CaptureResolution = PanelForm.eResolution.Resolution_480x368;
                          break;
                      case 10:
                          CaptureResolution = PanelForm.eResolution.Resolution_640x368;
                          break;
                      // Any index outside 0–10 also falls back to 640×480, the same as index 2.
                      default:
                          CaptureResolution = PanelForm.eResolution.Resolution_640x480;
                          break;
                  }
                  // Quality is not read from the registry. It is set to cqHigher whenever the key
                  // exists.
                  CaptureQuality = AnalogType.CaptureQuality.cqHigher;
            }
              // The companion windows get the IDs even when the registry key is missing, because
              // they are needed for later per-tuner use.
              ControlForm.DeviceID = DeviceID;
              ControlForm.AtunerID = AtunerID;
              SizeForm.DeviceID = DeviceID;
              SizeForm.AtunerID = AtunerID;
              ScrollForm.DeviceID = DeviceID;
              ScrollForm.AtunerID = AtunerID;
              // Channel List 
              ChannelListWindow.DeviceID = this.DeviceID;
              ChannelListWindow.TunerID = this.AtunerID;
              ChannelListWindow.SourceType = "ATV"; 
              // DeviceID, TunerID and SourceType are all set before SetMode so the channel list
              // refreshes with the ATV source for this tuner.
              ChannelListWindow.SetMode(); // Update infomation.
              // The control bar and size windows are WPF windows, so they use Visibility and
              // IsEnabled instead of the WinForms properties.
              ControlForm.Visibility = Visibility.Visible;
              SizeForm.Visibility = Visibility.Visible;
              // The mouse-check timer starts only after the companion windows have been made
              // visible.
              tmCheckMouse.Enabled = true;
              

              // Input menu items are only ever switched on here, never off. Items for inputs the
              // tuner lacks keep their designer visibility. Antenna and cable both depend on
              // whether a tuner filter name is present.
              if (InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[AtunerID].TVTunerFilter != String.Empty)
              {
                  msiAntenna.Visible = true;
                  msiCable.Visible = true;
              }
              if (InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[AtunerID].Composite == true)
              {
                  msiComposite.Visible = true;
              }
              if (InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[AtunerID].SVideo == true)
              {
                  msiSVideo.Visible = true;
              }
              if (InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[AtunerID].Ypbpr == true)
              {
                  msiYPbPr.Visible = true;
              }
              if (InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[AtunerID].SerialDigital == true)
              {
                  msiSerialDigital.Visible = true;
              }
              // Each format item mirrors the matching MainPanel capability flag, so a format can
              // only be picked when the main panel reports support for it.
              msiMPEG1.Visible = InitWindow.MainPanel.MPEG1;
              msiVCD.Visible = InitWindow.MainPanel.VCD;
              msiMPEG2.Visible = InitWindow.MainPanel.MPEG2;
              msiDVD.Visible = InitWindow.MainPanel.DVD;
              msiAVI.Visible = InitWindow.MainPanel.AVI;
              msiMPEG4_PSP.Visible = InitWindow.MainPanel.H264_PSP_High;
              msiPSPHigh169.Visible = InitWindow.MainPanel.H264_PSP_High_169;
              msiMPEG4_iPod.Visible = InitWindow.MainPanel.H264_iPod_High;
              msiiPodHigh169.Visible = InitWindow.MainPanel.H264_iPod_High_169;
              msiH264.Visible = InitWindow.MainPanel.H264;
              msiH264_PSP.Visible = InitWindow.MainPanel.H264_PSP_Low;
              msiPSPLow169.Visible = InitWindow.MainPanel.H264_PSP_Low_169;
              msiH264_iPod.Visible = InitWindow.MainPanel.H264_iPod_Low;
              msiiPodLow169.Visible = InitWindow.MainPanel.H264_iPod_Low_169;
              // The generic PSP, iPod, iPhone and iPad items show only when the matching low/high
              // variant items are hidden. iPhone and iPad both follow the iPod High flag.
              msiPSP.Visible = !InitWindow.MainPanel.H264_PSP_Low;
              msiiPod.Visible = !InitWindow.MainPanel.H264_iPod_Low;
              msiiPhone.Visible = !InitWindow.MainPanel.H264_iPod_High;
              msiiPad.Visible = !InitWindow.MainPanel.H264_iPod_High;
              msiWMV.Visible = InitWindow.MainPanel.WMV;
              // This check runs after the flag-driven assignments so it can override them, hiding
              // four H.264/MPEG-4 device items for UB403 devices.
              if (InitWindow.MainPanel.DeviceIs[DeviceID].UB403)
              {
                  msiH264_iPod.Visible = false;
                  msiH264_PSP.Visible = false;
                  msiMPEG4_iPod.Visible = false;
                  msiMPEG4_PSP.Visible = false;
              }
              // In no-panel mode the borders are hidden, which also sets BorderWidth to 0 for
              // later layout maths.
              if (InitWindow.MainPanel.isNoPanelMode == true)
              {
                  HideBorders();
              }
              // With the bar hidden, removing the context menu takes away the right-click menu on
              // the video area.
              if (InitWindow.MainPanel.isHideBar == true)
              {
                  this.TopPanel.ContextMenuStrip = null;
              }
        }
        /// <summary>
        /// Keeps the six companion WPF windows enabled or disabled along with this form, since they
        /// are separate top-level windows and do not inherit its state.
        /// </summary>
        private void ATVForm_EnabledChanged(object sender, EventArgs e)
        {
            if (this.Enabled)
            {
                ControlForm.IsEnabled = true;
                SizeForm.IsEnabled = true;
                OSDForm.IsEnabled = true;
                ScrollForm.IsEnabled = true;
                CHListForm.IsEnabled = true;
                ChannelListWindow.IsEnabled = true;
            }
            else
            {
                ControlForm.IsEnabled = false;
                SizeForm.IsEnabled = false;
                OSDForm.IsEnabled = false;
                ScrollForm.IsEnabled = false;
                CHListForm.IsEnabled = false;
                ChannelListWindow.IsEnabled = false;
                // When disabled, the companions are also moved far above the screen (the channel
                // list further up). Re-enabling does not move them back. SizeChanged puts the
                // control bar and size window back in place only when the bar is not hidden.
                ControlForm.Top = -1000;
                SizeForm.Top = -1000;
                OSDForm.Top = -1000;
                ScrollForm.Top = -1000;
                CHListForm.Top = -1000;
                ChannelListWindow.Top = -3000;
            }
        }
        #endregion
        #region 无边框窗口体鼠标事件
        /// <summary>
        /// Hooks up the borderless-resize handlers. Each call adds another set of handlers, because
        /// += adds them again, so it should run only once per form.
        /// </summary>
        private void borderEvents()
        {

            borderNW.SizeMode = PictureBoxSizeMode.StretchImage;


            // Each border gets a down/move/up trio. All of them share the single Active flag, so
            // only the border that was pressed drives resizing until the mouse is released.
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
        /// <summary>
        /// Mouse-down on any border starts a drag by setting the shared Active flag. The matching
        /// mouse-up handlers clear it.
        /// </summary>
        private void borderE_MouseDown(object sender, MouseEventArgs e)
        {
            Active = true;
        }
        /// <summary>
        /// e.Location is relative to the east border control, so the form grows by how far the
        /// cursor is past the border's left edge. For example, width 400 with the cursor 12 px into
        /// the border gives width 412.
        /// </summary>
        private void borderE_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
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
        /// <summary>
        /// The same idea vertically: the height grows by the cursor's Y offset inside the south
        /// border.
        /// </summary>
        private void borderS_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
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
        /// <summary>
        /// The corner grows both width and height by the cursor offsets inside the corner control.
        /// </summary>
        private void borderSE_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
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
        /// <summary>
        /// For the west edge, the left side moves by e.X and the width shrinks by e.X, so the right
        /// edge stays put. For example, Left 100, Width 400 and e.X −20 give Left 80 and Width 420,
        /// with the right edge still at 500.
        /// </summary>
        private void borderW_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                this.Refresh();
                // The two branches set location and size in opposite orders depending on drag
                // direction. The final bounds are the same either way.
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
        /// <summary>
        /// Combines the west rule for X (move left edge, keep right edge) with the south rule for
        /// height.
        /// </summary>
        private void borderSW_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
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
        /// <summary>
        /// The north edge moves Top by e.Y and subtracts e.Y from the height, keeping the bottom
        /// edge fixed. For example, Top 200, Height 300 and e.Y 10 give Top 210 and Height 290.
        /// </summary>
        private void borderN_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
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
        /// <summary>
        /// The right side grows by e.X as on the east edge, while the top follows the north rule so
        /// the bottom edge stays put.
        /// </summary>
        private void borderNE_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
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
        /// <summary>
        /// Both the left and top edges move, so the bottom-right corner stays fixed. Moving first
        /// is used when either offset is negative, meaning the form is growing.
        /// </summary>
        private void borderNW_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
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
        /// <summary>
        /// Setting the width applies it to the east/west strips and to the heights of the
        /// south/north panels, so all four sides get the same thickness.
        /// </summary>
        public int BorderWidth
        {
            set
            {
                borderE.Width = value;
                borderW.Width = value;
                panelSouth.Height = value;
                panelNorth.Height = value;
            }
            // The getter reads only the east strip, on the assumption that the setter has kept all
            // sides equal.
            get
            {
                return borderE.Width;
            }
        }
        /// <summary>
        /// Write-only: it paints all eight border pieces the same colour.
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
        /// Zeroes the border thickness before hiding the pieces so that SizeChanged's layout, which
        /// subtracts BorderWidth, uses the full form size.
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
        /// Does nothing in no-panel mode, so borders cannot reappear there. Otherwise it restores
        /// the main panel's configured thickness.
        /// </summary>
        public void ShowBorders()
        {
            if(InitWindow.MainPanel.isNoPanelMode == true) return;
            BorderWidth = InitWindow.MainPanel.BorderSize;
            borderE.Visible = true;
            borderW.Visible = true;
            panelSouth.Visible = true;
            panelNorth.Visible = true;
        }
        #endregion

        #region 窗体大小改变，不规则拉伸图像
        // 设置自由比例播放
        private void msiFree_Click(object sender, EventArgs e)
        {
            // The three menu handlers only forward to the public ratio methods, which SwitchRatio
            // also uses.
            RatioFree();
        }

        // 设置4x3播放
        private void msi43_Click(object sender, EventArgs e)
        {
            Ratio43();
        }

        // 设置16x9播放
        private void msi169_Click(object sender, EventArgs e)
        {
            Ratio169();
        }
        // 设置播放比例为 16:9
        public void Ratio169()
        {
            // The ratio cannot be changed in TS mode.
            if (isTSMode == false)
            {
                // Code 4 means 16:9. It is saved on the current channel, or in tempRatio when
                // ChannelNow is −1 because no channel is selected.
                if (ChannelNow != -1){
                    aInfo[ChannelNow].KeepRatioType = 4;
                }else{
                    tempRatio = 4;
                }
                msiFree.ForeColor = Color.Black;
                msi43.ForeColor = Color.Black;
                msi169.ForeColor = Color.Red;
                // plTV is hidden and the form refreshed before resizing, then shown again. This
                // avoids drawing the video panel at intermediate sizes.
                plTV.Visible = false;
                this.Refresh();
                // Integer division picks the limiting side. For a 1000×450 form, 62 > 50, so the
                // height stays 450 and the width becomes 450/9×16 = 800, centred with Left
                // (1000−800)/2 = 100. For an 800×450 form, 50 is not greater than 50, so the width
                // stays 800 and the height becomes 800/16×9 = 450.
                if (this.Width / 16 > this.Height / 9)
                { plTV.Height = (int)(this.Height  * iZoom ); plTV.Width = this.Height / 9 * 16 * iZoom; plTV.Left = (this.Width - plTV.Width) / 2; plTV.Top = 0; }
                else
                { plTV.Width = this.Width * iZoom; plTV.Height = this.Width / 16 * 9 * iZoom; plTV.Top = (this.Height - plTV.Height) / 2; plTV.Left = 0; }
                plTV.Visible = true;
                ShowOSD("16:9");
                // Saves the ratio choice so it survives a restart.
                SaveSettingToFile();
            }
        }

        // 设置播放比例为 4:3
        public void Ratio43()
        {
            // Same flow as Ratio169 with code 3.
            if (isTSMode == false)
            {
                if (ChannelNow != -1){
                    aInfo[ChannelNow].KeepRatioType = 3;
                }else{
                    tempRatio = 3;
                }
                msiFree.ForeColor = Color.Black;
                msi43.ForeColor = Color.Red;
                msi169.ForeColor = Color.Black;
                plTV.Visible = false;
                this.Refresh();
                // For a 500×400 form, 125 is not greater than 133, so the width stays 500 and the
                // height becomes 500/4×3 = 375, with Top (400−375)/2 = 12 after integer division.
                if (this.Width / 4 > this.Height / 3)
                { plTV.Height = (int)(this.Height  * iZoom ); plTV.Width = this.Height / 3 * 4 * iZoom; plTV.Left = (this.Width - plTV.Width) / 2; plTV.Top = 0; }
                else
                { plTV.Width = this.Width * iZoom; plTV.Height = this.Width / 4 * 3 * iZoom; plTV.Top = (this.Height - plTV.Height) / 2; plTV.Left = 0; }
                plTV.Visible = true;
                ShowOSD("4:3");
                SaveSettingToFile();
            }
        }

        // 设置播放比例为自由状态
        public void RatioFree()
        {
            // Same flow with code 2, filling the form instead of keeping an aspect ratio.
            if (isTSMode == false)
            {
                if (ChannelNow != -1 ){
                    aInfo[ChannelNow].KeepRatioType = 2;
                }else{
                    tempRatio = 2;
                }
                msiFree.ForeColor = Color.Red;
                msi43.ForeColor = Color.Black;
                msi169.ForeColor = Color.Black;
                plTV.Visible = false;
                this.Refresh();
                // The panel is scaled by iZoom and shifted by negative offsets so it stays
                // centred. For example, with iZoom 2 on an 800×600 form, plTV is 1600×1200 at
                // (−400, −300).
                plTV.Width = this.Width * iZoom; plTV.Height = this.Height * iZoom; 
                plTV.Top = -(iZoom - 1) * this.Height / 2; plTV.Left = -(iZoom - 1) * this.Width / 2;
                plTV.Visible = true;
                ShowOSD(TalviVelUtility.Utility.GetLanuageString("Free", "Free"));
                SaveSettingToFile();
            }
        }
        /// <summary>
        /// Re-applies the stored ratio code whenever the form resizes, then lines up the overlay
        /// panels and the WPF companion windows with the new size.
        /// </summary>
        private void TVForm_SizeChanged(object sender, EventArgs e)
        {
            int videoDisPlayOption=0;
            try
            {
                // An in-range channel supplies its own ratio. Otherwise tempRatio is used.
                if (ChannelNow >= 0 && ChannelNow < aInfo.Length)
                {
                    videoDisPlayOption = aInfo[ChannelNow].KeepRatioType;
                }
                else
                {
                    videoDisPlayOption = tempRatio;
                }
            }
            catch (System.Exception ce)
            {
                // If reading the channel fails, the error is logged and the code stays 0, which
                // falls through to the free layout below.
                InitWindow.MainPanel.WriteErrorMessage("Get ChannelNow Info error: " + ce.Message);
            }

            
            // plTV is laid out only once analogTV exists. The overlay and companion layout below
            // runs in every case.
            if (analogTV != null)
            {
               
                switch (videoDisPlayOption)
                {
                    case 2:
                        plTV.Top = -(iZoom - 1) * this.Height / 2; plTV.Left = -(iZoom - 1) * this.Width / 2;
                        plTV.Width = this.Width * iZoom; plTV.Height = this.Height * iZoom;
                        break;
                    case 3:
                        if (this.Width / 4 > this.Height / 3)
                        {
                            plTV.Height = (int)(this.Height  * iZoom ); plTV.Width = this.Height / 3 * 4 * iZoom;
                            plTV.Left = (this.Width - plTV.Width) / 2; plTV.Top = 0;
                        }
                        else
                        {
                            plTV.Width = this.Width* iZoom ; plTV.Height = this.Width / 4 * 3 * iZoom;
                            plTV.Top = (this.Height - plTV.Height) / 2; plTV.Left = 0;
                        }
                        break;
                    case 4:
                        if (this.Width / 16 > this.Height / 9)
                        { plTV.Height = (int)(this.Height * iZoom ); plTV.Width = this.Height / 9 * 16 * iZoom; plTV.Left = (this.Width - plTV.Width) / 2; plTV.Top = 0; }
                        else
                        { plTV.Width = this.Width * iZoom; plTV.Height = this.Width / 16 * 9 * iZoom; plTV.Top = (this.Height - plTV.Height) / 2; plTV.Left = 0; }
                        break;
                    // Any unknown code, including 0, gets the same free layout as code 2.
                    default:
                        plTV.Top = -(iZoom - 1) * this.Height / 2; plTV.Left = -(iZoom - 1) * this.Width / 2;
                        plTV.Width = this.Width * iZoom; plTV.Height = this.Height * iZoom;
                        break;
                }//End Switch
            }
            // The time-shifting panel always covers exactly the same area as the video panel.
            plTimeShifting.Width = plTV.Width;
            plTimeShifting.Height = plTV.Height;
            plTimeShifting.Left = plTV.Left;
            plTimeShifting.Top = plTV.Top;
            // In channel preview mode the top panel covers only the video area. Otherwise it
            // covers the whole form.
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
            // WPF companions work in device-independent units, so pixel sizes are divided by the
            // DPI factor. For example, width 800, border 4 and DPI 1.25 give (800−8)/1.25 = 633.6.
            // A form narrower than both borders gives 0.
            if (this.Width - BorderWidth * 2 > 0)
            {
                ControlForm.Width = (this.Width - BorderWidth * 2) / InitWindow.MainPanel.DPI;
            }
            else
            {
                ControlForm.Width = 0;
            }
            // The bar's height follows its width: 1/20 normally, or 1/8 in gadget mode (a taller
            // bar).
            if(!InitWindow.MainPanel.isGadgetMode)
                ControlForm.Height = ControlForm.Width / 20;
            else
                ControlForm.Height = ControlForm.Width / 8;
            // The control bar sits along the inner bottom edge and the size window sits at the
            // inner top-right corner. Neither is moved when the bar is hidden.
            if (!InitWindow.MainPanel.isHideBar)
            {
                ControlForm.Left = (this.Left + BorderWidth) / InitWindow.MainPanel.DPI;
                ControlForm.Top = (this.Top + this.Height - BorderWidth) / InitWindow.MainPanel.DPI - ControlForm.Height;

                SizeForm.Left = (this.Left + this.Width - BorderWidth) / InitWindow.MainPanel.DPI - SizeForm.Width;
                SizeForm.Top = (this.Top + BorderWidth) / InitWindow.MainPanel.DPI;
            }
            // The OSD is parked above the screen on every resize.
            OSDForm.Top = -1000;
            // The scroll text font grows with the window height and the OSD size setting. The
            // zero-height guard skips this when the form is collapsed.
            if (this.Height > 0)
            {
                ScrollForm.tbScrollText.FontSize = this.Height * InitWindow.MainPanel.OSDSize / VOLUME_INTERVAL;
            }
            // The scroll window is 1.3 times the font size tall so the text fits with some margin.
            ScrollForm.Height = ScrollForm.tbScrollText.FontSize * 1.3;
            if (this.Width - BorderWidth > 0)
            {
                ScrollForm.Width = (this.Width - BorderWidth) / InitWindow.MainPanel.DPI;
            }
            // The channel list is as tall as the form, converted to WPF units.
            ChannelListWindow.Height = this.Height / InitWindow.MainPanel.DPI;
 
        }

        /// <summary>
        /// Copies the current channel's ratio code to every channel and saves them all.
        /// </summary>
        private void msiApplytoAllChannel_Click(object sender, EventArgs e)
        {
            try
            {
                // If ChannelNow is −1, the first index throws before any entry is changed. The
                // catch logs the error and nothing is saved.
                if (aInfo.Length > 0)
                {
                    for (int i = 0; i < aInfo.Length; i++)
                    {
                        aInfo[i].KeepRatioType = aInfo[ChannelNow].KeepRatioType;
                    }
                    SaveAllSettingToFile();
                }
            }
            catch (System.Exception ce)
            {
                InitWindow.MainPanel.WriteErrorMessage("msiApplytoAllChannel error: " + ce.Message);
            }
        }
        /// <summary>
        /// Cycles the ratio from free to 4:3 to 16:9, then back to free. When DisableFreeRadio is
        /// set, 16:9 goes back to 4:3 instead of free.
        /// </summary>
        public void SwitchRatio()
        {
            // In antenna or cable mode the current channel's stored code drives the cycle, and the
            // Ratio methods update it themselves. With no channel selected nothing happens.
            if (isAntennaMode || isCableMode)
            {
                if (ChannelNow != -1)
                {
                    if (aInfo.Length > 0)
                    {
                        
                        try
                        {
                            switch (aInfo[ChannelNow].KeepRatioType)
                            {

                                // From 16:9 the cycle returns to free unless free ratio is
                                // disabled.
                                case 4:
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
                                default:
                                    RatioFree();
                                    break;
                            }

                        }
                        catch (System.Exception ex)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("SwitchRatio error:" + ex.Message);
                        }
                        
                    }
                }
            }
            else
            {
                // With no antenna or cable mode, tempRatio drives the cycle. It is set explicitly
                // here because the Ratio methods write tempRatio only when ChannelNow is −1.
                switch (tempRatio)
                {
                    case 4:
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
