/*
 * Wires the TV form's menus to live-stream control, window-appearance settings and hardware PID
 * programming. Streaming has two independent paths. TS/WMV streaming is guarded by the streammode
 * field, so only one mode runs at a time and stopStreamTV undoes whichever one is active. RTMP
 * live upload starts when the user hovers the live menu, which rebuilds one item per configured
 * channel. Clicking an item starts or stops that channel through rtmpSetting, and a timer then
 * polls the upload status. selectChannelIndex holds the one channel being uploaded, or -1 when
 * none is.
 */
namespace VelneBex
{
    using ChannelConfig;
    using TalviVel.GC;
    using DigitalType = TalviVel.GC.DigitalType;
    using TalviVelUtility;
    using static VelneBex.PanelForm;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Text;
    using System.Windows;
    using System.Windows.Forms;
    using System.Xml;
    using VelneBex.Component;
    using VelneBex.DTV;
    using MessageBox = System.Windows.Forms.MessageBox;
    using Size = System.Drawing.Size;

    public partial class DTVForm : Form
    {
        /// <summary>
        /// Packs each PID into two bytes, high byte first, and writes them in a single demod write
        /// starting at register 0x66. For example, PID 0x1FF0 becomes the bytes 0x1F, 0xF0. The
        /// 64-byte buffer holds at most 32 PIDs. It always returns 1.
        /// </summary>
        public int SetPidValue(int PidNum, int[] Pid)
        {
            int _pidNum = PidNum;
            byte[] pidArr = new byte[0x40];
            byte ReadPath = 0;
            ushort pidRegister = 0x66;
            for (int pidIndex = 0; pidIndex < _pidNum; pidIndex++)
            {
                int PIDNUM = Pid[pidIndex];
                // The assignment inside the expression overwrites PIDNUM with its high byte, but
                // PIDNUM is not read again, and the low byte on the next line comes straight from
                // Pid.
                pidArr[pidIndex * 2] = Convert.ToByte((int)(PIDNUM = PIDNUM >> 8 & 0xff));
                pidArr[(pidIndex * 2) + 1] = Convert.ToByte((int)(Pid[pidIndex] & 0xff));
            }
            // The write length is two bytes per PID, so only the filled part of the buffer is
            // sent.
            int _closePid = _pidNum * 2;
            Utility.RTK_Demod_Byte_Write(ReadPath, pidRegister, _closePid, pidArr);
            return 1;
        }

        /// <summary>
        /// Shows or hides the preview panel: true hides it, false shows it.
        /// </summary>
        public void HidePreviewPanel(bool isHidePanel)
        {
            if (isHidePanel)
            {
                this.plTV.Visible = false;
            }
            else
            {
                this.plTV.Visible = true;
            }
        }

        private void msiTopmost_Click(object sender, EventArgs e)
        {
            // Toggles the form's current TopMost state through SetTopMost.
            this.SetTopMost(!base.TopMost);
        }

        /// <summary>
        /// Each opacity handler sets the form opacity and colours only its own menu item red, so
        /// the red item always marks the current level.
        /// </summary>
        private void msiOpacity100_Click(object sender, EventArgs e)
        {
            base.Opacity = 1.0;
            this.msiOpacity100.ForeColor = Color.Red;
            this.msiOpacity80.ForeColor = Color.Black;
            this.msiOpacity60.ForeColor = Color.Black;
            this.msiOpacity40.ForeColor = Color.Black;
            this.msiOpacity20.ForeColor = Color.Black;
        }

        private void msiOpacity80_Click(object sender, EventArgs e)
        {
            base.Opacity = 0.8;
            this.msiOpacity100.ForeColor = Color.Black;
            this.msiOpacity80.ForeColor = Color.Red;
            this.msiOpacity60.ForeColor = Color.Black;
            this.msiOpacity40.ForeColor = Color.Black;
            this.msiOpacity20.ForeColor = Color.Black;
        }

        private void msiOpacity60_Click(object sender, EventArgs e)
        {
            base.Opacity = 0.6;
            this.msiOpacity100.ForeColor = Color.Black;
            this.msiOpacity80.ForeColor = Color.Black;
            this.msiOpacity60.ForeColor = Color.Red;
            this.msiOpacity40.ForeColor = Color.Black;
            this.msiOpacity20.ForeColor = Color.Black;
        }

        private void msiOpacity40_Click(object sender, EventArgs e)
        {
            base.Opacity = 0.4;
            this.msiOpacity100.ForeColor = Color.Black;
            this.msiOpacity80.ForeColor = Color.Black;
            this.msiOpacity60.ForeColor = Color.Black;
            this.msiOpacity40.ForeColor = Color.Red;
            this.msiOpacity20.ForeColor = Color.Black;
        }

        private void msiOpacity20_Click(object sender, EventArgs e)
        {
            base.Opacity = 0.2;
            this.msiOpacity100.ForeColor = Color.Black;
            this.msiOpacity80.ForeColor = Color.Black;
            this.msiOpacity60.ForeColor = Color.Black;
            this.msiOpacity40.ForeColor = Color.Black;
            this.msiOpacity20.ForeColor = Color.Red;
        }

        private void msiNormalMode_Click(object sender, EventArgs e)
        {
            // Gadget mode is switched through the main panel rather than on this form directly.
            InitWindow.MainPanel.SetGadgetMode(false);
        }

        private void msiGadgetMode_Click(object sender, EventArgs e)
        {
            InitWindow.MainPanel.SetGadgetMode(true);
        }

        /// <summary>
        /// Switches between a small borderless tile on the right edge of the primary screen and the
        /// saved normal layout. count is the tile's slot, and tiles are stacked downward.
        /// </summary>
        public void GadgetMode(bool bMode, int count)
        {
            if (bMode)
            {
                // Leave the maximized state first, so the size saved below is the normal window
                // size and not the full-screen size.
                if (base.WindowState == FormWindowState.Maximized)
                {
                    base.WindowState = FormWindowState.Normal;
                    this.msiFullScreen.ForeColor = Color.Black;
                    this.msiSizableScreen.Visible = true;
                    this.msiWindowScreen.Visible = true;
                }
                // Top is saved into iGadgetLeft and Left into GadgetTop. The restore branch reads
                // them back the same way, so the position still round-trips.
                this.iGadgetWidth = base.Width;
                this.iGadgetHeight = base.Height;
                this.iGadgetLeft = base.Top;
                this.GadgetTop = base.Left;
                base.Width = 240;
                base.Height = 180;
                // This depends on Height already being 180. With DPI 1, slot 0 gives Top = 10 and
                // slot 1 gives 10 + 190 = 200.
                base.Top = Convert.ToInt32((double)((10 + (10 + base.Height) * count) * InitWindow.MainPanel.DPI));
                // This keeps a 10-pixel margin from the right edge. For example, with DPI 1 and a
                // 1920-wide screen, Left = 1920 - 250 = 1670.
                base.Left = Convert.ToInt32((double)((SystemParameters.PrimaryScreenWidth * InitWindow.MainPanel.DPI) - ((base.Width + 10) * InitWindow.MainPanel.DPI)));
                // Shrinks the control bar to one eighth of its width and collapses most of its
                // buttons to fit the tile.
                this.ControlForm.Height = this.ControlForm.Width / 8.0;
                this.ControlForm.imTimeShifting.Visibility = Visibility.Collapsed;
                this.ControlForm.imCapture.Visibility = Visibility.Collapsed;
                this.ControlForm.imSnapshot.Visibility = Visibility.Collapsed;
                this.ControlForm.imChannelPreview.Visibility = Visibility.Collapsed;
                this.ControlForm.imSubtitle.Visibility = Visibility.Collapsed;
                this.ControlForm.imTeletext.Visibility = Visibility.Collapsed;
                this.ControlForm.imSap.Visibility = Visibility.Collapsed;
                this.ControlForm.imRecall.Visibility = Visibility.Collapsed;
                this.ControlForm.imEPG.Visibility = Visibility.Collapsed;
                this.ControlForm.imRatio.Visibility = Visibility.Collapsed;
                // Entering gadget mode marks 100% as the selected opacity in the gadget menu.
                this.msiOpacity100.ForeColor = Color.Red;
                this.msiOpacity80.ForeColor = Color.Black;
                this.msiOpacity60.ForeColor = Color.Black;
                this.msiOpacity40.ForeColor = Color.Black;
                this.msiOpacity20.ForeColor = Color.Black;
                // The opacity submenu is hidden when the main panel reports XP.
                if (InitWindow.MainPanel.isXP)
                {
                    this.msiOpacity.Visible = false;
                }
                // The gadget context menu replaces the main one on the top panel. The else branch
                // swaps the menus back.
                this.HideBorders();
                this.TopPanel.ContextMenuStrip = this.cmsGadget;
            }
            else
            {
                // Restores the size and position saved on entry. This assumes gadget mode was
                // entered earlier, because otherwise the saved fields hold whatever they held
                // before.
                base.Width = this.iGadgetWidth;
                base.Height = this.iGadgetHeight;
                base.Top = this.iGadgetLeft;
                base.Left = this.GadgetTop;
                // Opacity is reset to fully opaque on exit, because gadget mode may have lowered
                // it.
                base.Opacity = 1.0;
                this.ControlForm.imTimeShifting.Visibility = Visibility.Visible;
                this.ControlForm.imCapture.Visibility = Visibility.Visible;
                this.ControlForm.imSnapshot.Visibility = Visibility.Visible;
                this.ControlForm.imChannelPreview.Visibility = Visibility.Visible;
                this.ControlForm.imSubtitle.Visibility = Visibility.Visible;
                this.ControlForm.imTeletext.Visibility = Visibility.Visible;
                this.ControlForm.imSap.Visibility = Visibility.Visible;
                this.ControlForm.imRecall.Visibility = Visibility.Visible;
                this.ControlForm.imEPG.Visibility = Visibility.Visible;
                this.ControlForm.imRatio.Visibility = Visibility.Visible;
                this.ShowBorders();
                this.TopPanel.ContextMenuStrip = this.cmsMain;
            }
        }

        /// <summary>
        /// Callback handed to the DTV library for stream events. It sets the shared getMessage flag
        /// and forwards cmd as the wParam of message 0xbb8 to the window found by its fixed
        /// caption.
        /// </summary>
        private static void Message_Callback(int nIndex, int cmd)
        {
            getMessage = true;
            int num = Utility.FindWindow(null, "Personal TV Agent");
            Utility.SendMessage(num, 0xbb8, cmd, 0);
        }

        private void msiStartTSStream_Click(object sender, EventArgs e)
        {
            this.startStreamTVwithTS();
        }

        private void msiWMVStream_Click(object sender, EventArgs e)
        {
            this.startStreamTVwithWMV();
        }

        private void msiStopStream_Click(object sender, EventArgs e)
        {
            this.stopStreamTV();
        }

        public void startStreamTVwithTS()
        {
            // The mode is set only when no stream is running, so a second start request is ignored
            // until stopStreamTV runs.
            if (this.streammode == StreamMode.None)
            {
                this.streammode = StreamMode.TS;
                // The message callback is registered right after the TS stream starts.
                this.digitalTV.startTSStream();
                this.digitalTV.regMessageCallback(new DigitalType.MessageCall(DTVForm.Message_Callback));
                this.UpdateDTVStatus(eDTVStatus.Stream);
            }
        }

        public void startStreamTVwithWMV()
        {
            if (this.streammode == StreamMode.None)
            {
                this.streammode = StreamMode.WMV;
                // Channels whose VideoType is 0 pass 0 as the video format. All other channels
                // pass MPEG2_MAIN to the real-time WMV capture.
                if (this.dInfo[this.ChannelNow].VideoType == 0)
                {
                    this.digitalTV.startCapture(string.Empty, DigitalType.CaptureFormat.WMV, DigitalType.CaptureType.RealTime, 0);
                }
                else
                {
                    this.digitalTV.startCapture(string.Empty, DigitalType.CaptureFormat.WMV, DigitalType.CaptureType.RealTime, DigitalType.VideoFormat.MPEG2_MAIN);
                }
                this.UpdateDTVStatus(eDTVStatus.Stream);
                // For WMV, the callback is registered after the status update, through the
                // WMV-specific registration call.
                this.digitalTV.setWMVMessageCallback(new DigitalType.MessageCall(DTVForm.Message_Callback));
            }
        }

        /// <summary>
        /// Stops whichever stream mode is active, returns the mode to None and the status to Live.
        /// When the mode is None, nothing happens.
        /// </summary>
        public void stopStreamTV()
        {
            if (this.streammode == StreamMode.TS)
            {
                this.streammode = StreamMode.None;
                this.digitalTV.stopTSStream();
                this.UpdateDTVStatus(eDTVStatus.Live);
            }
            else if (this.streammode == StreamMode.WMV)
            {
                this.streammode = StreamMode.None;
                this.digitalTV.stopCapture();
                this.UpdateDTVStatus(eDTVStatus.Live);
            }
        }

        /// <summary>
        /// Returns true as soon as one interface is up, is not loopback or tunnel, has at least
        /// minimumSpeed bits per second, has no "virtual" in its name or description, and is not
        /// the loopback adapter. If the OS reports no network at all, the loop is skipped.
        /// </summary>
        public static bool IsNetworkAvailable(long minimumSpeed)
        {
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                return false;
            }
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                if ((((ni.OperationalStatus == OperationalStatus.Up) && (ni.NetworkInterfaceType != NetworkInterfaceType.Loopback)) && ((ni.NetworkInterfaceType != NetworkInterfaceType.Tunnel) && (ni.Speed >= minimumSpeed))) && ((ni.Description.IndexOf("virtual", StringComparison.OrdinalIgnoreCase) < 0) && (ni.Name.IndexOf("virtual", StringComparison.OrdinalIgnoreCase) < 0)) && !ni.Description.Equals("Microsoft Loopback Adapter", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Polls the RTMP upload status while the start form is enabled. Results 0 and 2 end
        /// polling and reset the live menu. Any other result marks the stream as live.
        /// </summary>
        private void RTMPStatusTimer_Tick(object sender, EventArgs e)
        {
            if (!InitWindow.StartForm.IsEnabled)
            {
                return;
            }
            int _result = this.digitalTV.getRTMPStatus();
            if ((_result == 0) || (_result == 2))
            {
                this.RTMPStatusTimer.Stop();
                this.msiLiveChannel.ForeColor = Color.Black;
                // Clearing selectChannelIndex lets any channel be started again from the menu.
                this.selectChannelIndex = -1;
                this.msiLiveControl.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\upload_D.png");
                if (_result == 0)
                {
                    this.isLiveStreamingFlag = false;
                    MessageBox.Show("Live Streaming was stopped!!");
                }
                else if (_result == 2)
                {
                    // After a result of 2, the upload is called with flag 0, which is the same
                    // flag value rtmpSetting uses to stop, and then the user is told the URL or
                    // key failed.
                    this.digitalTV.startRTMPUpload(0x7d0, 0, 0x320, 600, 0x19, "rtmp://localhost/live", "myStream");
                    MessageBox.Show("URL or StreamKey can not work!!");
                }
            }
            else
            {
                this.isLiveStreamingFlag = true;
            }
        }

        /// <summary>
        /// Starts or stops the clicked live channel. The item's text begins with a 1-based channel
        /// number, and its AccessibleDescription carries url;streamKey;BW;website as built in
        /// msiLiveControl_MouseEnter.
        /// </summary>
        private void msiLiveChannel_Click(object sender, EventArgs e)
        {
            // The shared field is pointed at the clicked item, so later colour changes and the
            // status timer act on this item.
            this.msiLiveChannel = (ToolStripMenuItem)sender;
            // 0x100000 is 1,048,576 bits per second, the lowest interface speed accepted.
            if (!IsNetworkAvailable(0x100000L))
            {
                MessageBox.Show("The Status of Network is disconnect!!");
                return;
            }
            // For website 3, the first two fields hold the user name and password instead of a URL
            // and stream key.
            string[] s = this.msiLiveChannel.AccessibleDescription.Split(new char[] { ';' });
            string url = s[0];
            string streamKey = s[1];
            int BW = Convert.ToInt32(s[2]);
            int website = Convert.ToInt32(s[3]);
            int ind = this.msiLiveChannel.Text.IndexOf(":");
            if (ind >= 0)
            {
                // Converts the number before the first colon to a 0-based index. For example,
                // "2:..." gives 1. A value of 0 stays 0.
                int channelSelect = Convert.ToInt32(this.msiLiveChannel.Text.Substring(0, ind));
                if (channelSelect > 0)
                {
                    channelSelect--;
                }
                if (((url == null) || (streamKey == null)) || ((url == "") || (streamKey == "")))
                {
                    MessageBox.Show("No URL or No StreamKey!!");
                }
                else
                {
                    // Flag 1 means start and 0 means stop. Clicking the channel that is already
                    // live stops it, while clicking another channel is refused so that only one
                    // upload runs.
                    int Flag = 1;
                    if (this.selectChannelIndex != -1)
                    {
                        if (this.selectChannelIndex == channelSelect)
                        {
                            Flag = 0;
                            this.msiLiveChannel.ForeColor = Color.Black;
                        }
                        else
                        {
                            MessageBox.Show("Close other channel!!");
                            return;
                        }
                    }
                    else
                    {
                        // The channel is claimed before the upload starts. Each failure path below
                        // clears it back to -1.
                        this.selectChannelIndex = channelSelect;
                    }
                    string niconicoURL = "";
                    string niconicoStream = "";
                    // When starting on website 3, the stored credentials are exchanged for a real
                    // RTMP URL and stream key before the upload is set up.
                    if ((Flag != 0) && (website == 3))
                    {
                        if (this.getNICONICOStreamKey(url, streamKey, ref niconicoURL, ref niconicoStream) == 0)
                        {
                            MessageBox.Show("Can not get niconico live channel!!");
                            this.selectChannelIndex = -1;
                            return;
                        }
                        url = niconicoURL;
                        streamKey = niconicoStream;
                    }
                    Utility.OutputDebugMessage("if (rtmpSetting(BW, flag, url, streamKey, website) == true)");
                    if (this.rtmpSetting(BW, Flag, url, streamKey, website))
                    {
                        // On success, a stop clears the selection and resets the colour, and a
                        // start marks the item red. A failed start releases the claimed channel.
                        if (Flag == 0)
                        {
                            this.selectChannelIndex = -1;
                            this.msiLiveChannel.ForeColor = Color.Black;
                        }
                        else
                        {
                            this.msiLiveChannel.ForeColor = Color.Red;
                        }
                    }
                    else if (Flag != 0)
                    {
                        this.selectChannelIndex = -1;
                    }
                }
            }
        }

        /// <summary>
        /// Logs in with the given credentials, then asks for the publish status with the returned
        /// ticket. Both requests share one cookie container. It returns 1 only when the rtmp
        /// element gave the url, stream and ticket values, and 0 on any request, XML or lookup
        /// failure.
        /// </summary>
        private int getNICONICOStreamKey(string email, string password, ref string niconicoURL, ref string niconicoStream)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // A null resolver stops the XML parser from fetching external resources named in the
            // response.
            xmlDoc.XmlResolver = null;
            CookieContainer container = new CookieContainer();
            Encoding encode = Encoding.GetEncoding("utf-8");
            // Both credentials are percent-escaped and sent as a form-urlencoded body, and null is
            // treated as an empty string.
            string postData = "mail=" + Uri.EscapeDataString(email ?? "") + "&password=" + Uri.EscapeDataString(password ?? "");
            byte[] bytedata = encode.GetBytes(postData);
            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create("https://secure.nicovideo.jp/secure/login?site=nicolive_antenna");
            httpRequest.Method = "POST";
            httpRequest.KeepAlive = true;
            httpRequest.CookieContainer = container;
            httpRequest.ContentType = "application/x-www-form-urlencoded";
            httpRequest.ContentLength = bytedata.Length;
            HttpWebResponse httpRes = null;
            try
            {
                System.IO.Stream reqStream = httpRequest.GetRequestStream();
                reqStream.Write(bytedata, 0, bytedata.Length);
                reqStream.Close();
                httpRes = (HttpWebResponse)httpRequest.GetResponse();
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("password Failed: " + ex.Message);
                return 0;
            }
            System.IO.Stream resStream = httpRes.GetResponseStream();
            System.IO.StreamReader readStream = new System.IO.StreamReader(resStream, encode);
            string sResponse = readStream.ReadToEnd();
            readStream.Close();
            httpRes.Close();
            try
            {
                xmlDoc.LoadXml(sResponse);
            }
            catch (XmlException ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("password Failed: " + ex.Message);
                return 0;
            }
            string ticket = "";
            // break exits only the inner loop, so the ticket comes from the last top-level node
            // that has a ticket child.
            foreach (XmlNode docNode in xmlDoc.ChildNodes)
            {
                foreach (XmlNode xn in docNode.ChildNodes)
                {
                    if (xn.Name == "ticket")
                    {
                        ticket = xn.InnerText;
                        break;
                    }
                }
            }
            // Without a ticket, the second request cannot be made.
            if (ticket == "")
            {
                return 0;
            }
            string url = "https://live.nicovideo.jp/api/getpublishstatus?ticket=" + Uri.EscapeDataString(ticket);
            httpRequest = (HttpWebRequest)WebRequest.Create(url);
            httpRequest.Method = "GET";
            httpRequest.KeepAlive = true;
            httpRequest.CookieContainer = container;
            httpRequest.ContentType = "application/x-www-form-urlencoded";
            // 0x1388 is a 5000 ms timeout for the status request.
            httpRequest.Timeout = 0x1388;
            httpRes = null;
            try
            {
                httpRes = (HttpWebResponse)httpRequest.GetResponse();
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("account Failed: " + ex.Message);
                return 0;
            }
            resStream = httpRes.GetResponseStream();
            readStream = new System.IO.StreamReader(resStream, encode);
            sResponse = readStream.ReadToEnd();
            readStream.Close();
            httpRes.Close();
            try
            {
                xmlDoc.LoadXml(sResponse);
            }
            catch (XmlException ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("account Failed: " + ex.Message);
                return 0;
            }
            // val counts the rtmp fields found, and exactly 3 means success. A repeated field also
            // raises the count.
            int val = 0;
            foreach (XmlNode docNode in xmlDoc.ChildNodes)
            {
                foreach (XmlNode xn in docNode.ChildNodes)
                {
                    if (xn.Name != "rtmp")
                    {
                        continue;
                    }
                    foreach (XmlNode rtmpNode in xn.ChildNodes)
                    {
                        if (rtmpNode.Name == "url")
                        {
                            // The URL is joined as url + "?" + ticket. For example, url U and
                            // ticket T give "U?T". A url child that appears after the ticket child
                            // overwrites the ticket already appended.
                            niconicoURL = rtmpNode.InnerText + "?";
                            val++;
                        }
                        else if (rtmpNode.Name == "stream")
                        {
                            niconicoStream = rtmpNode.InnerText;
                            val++;
                        }
                        else if (rtmpNode.Name == "ticket")
                        {
                            niconicoURL = niconicoURL + rtmpNode.InnerText;
                            val++;
                        }
                    }
                }
            }
            if (val == 3)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Rebuilds the live-channel submenu on every hover from a new LiveStreaming object, so the
        /// list follows the current configuration.
        /// </summary>
        private void msiLiveControl_MouseEnter(object sender, EventArgs e)
        {
            this.msiLiveControl = (ToolStripMenuItem)sender;
            // Items are removed from the end so that the remaining indexes stay valid.
            int x = this.msiLiveControl.DropDownItems.Count - 1;
            while (x >= 0)
            {
                this.msiLiveControl.DropDownItems.RemoveAt(x);
                x--;
            }
            LiveStreaming LiveObject = new LiveStreaming();
            if (LiveObject.channelCounts == 0)
            {
                // The placeholder item has no click handler, so choosing it does nothing.
                this.msiLiveChannel = new ToolStripMenuItem();
                this.msiLiveChannel.Text = "NoChannel";
                this.msiLiveChannel.Name = "msiLiveChannel";
                this.msiLiveChannel.Size = new Size(0x9a, 0x18);
                this.msiLiveChannel.ForeColor = this.msiLiveControl.ForeColor;
                this.msiLiveChannel.BackColor = this.msiLiveControl.BackColor;
                this.msiLiveControl.DropDownItems.Add(this.msiLiveChannel);
            }
            else
            {
                for (int i = 0; i < LiveObject.channelCounts; i++)
                {
                    this.msiLiveChannel = new ToolStripMenuItem();
                    this.msiLiveChannel.Click += new EventHandler(this.msiLiveChannel_Click);
                    // The item text is "n:website:user:channel" with a 1-based n.
                    // msiLiveChannel_Click parses n back from the text before the first colon.
                    string _dropDownTxt = ((i + 1)).ToString() + ":" + LiveObject.WebsiteString[LiveObject.LiveChannelInfo[i].Website] + ":" + LiveObject.LiveChannelInfo[i].UserName + ":" + LiveObject.LiveChannelInfo[i].ChannelName;
                    this.msiLiveChannel.Text = _dropDownTxt;
                    if (LiveObject.LiveChannelInfo[i].Website == 3)
                    {
                        this.msiLiveChannel.AccessibleDescription = (((LiveObject.LiveChannelInfo[i].UserName + ";" + LiveObject.LiveChannelInfo[i].Password) + ";" + LiveObject.LiveChannelInfo[i].BW) + ";" + LiveObject.LiveChannelInfo[i].Website);
                    }
                    else
                    {
                        this.msiLiveChannel.AccessibleDescription = (((LiveObject.LiveChannelInfo[i].URL + ";" + LiveObject.LiveChannelInfo[i].StreamKey) + ";" + LiveObject.LiveChannelInfo[i].BW) + ";" + LiveObject.LiveChannelInfo[i].Website);
                    }
                    this.msiLiveChannel.Name = "msiLiveChannel" + i;
                    this.msiLiveChannel.BackColor = this.msiLiveControl.BackColor;
                    // The channel currently uploading is drawn red again after the menu is
                    // rebuilt.
                    if (i == this.selectChannelIndex)
                    {
                        this.msiLiveChannel.ForeColor = Color.Red;
                    }
                    else
                    {
                        this.msiLiveChannel.ForeColor = this.msiLiveControl.ForeColor;
                    }
                    this.msiLiveChannel.Size = new Size(200, 0x18);
                    // When the loop ends, the shared field refers to the last item created. The
                    // click handler resets it to the clicked item.
                    this.msiLiveControl.DropDownItems.Add(this.msiLiveChannel);
                }
            }
        }

        /// <summary>
        /// Starts (Flag 1) or stops (Flag 0) the RTMP upload at a fixed 720x480 and 30. It updates
        /// the menu icon, the status timer and isLiveStreamingFlag, and returns false only on a
        /// rejected URL/key or a nonzero upload result.
        /// </summary>
        private bool rtmpSetting(int BW, int Flag, string url, string streamKey, int website)
        {
            string sShows;
            if (Flag == 1)
            {
                // The minimum length check runs only when starting, so a stop is never blocked by
                // the stored values.
                if ((url.Length < 5) || (streamKey.Length < 5))
                {
                    sShows = "url:" + url + "\r\n, Streamkey:" + streamKey + "\r\n, can not work!!";
                    MessageBox.Show(sShows);
                    return false;
                }
            }
            int[] getConfig = new int[5];
            // BW from the configuration is multiplied by 1000 before it is passed on. For example,
            // 2000 becomes 2,000,000.
            BW *= 0x3e8;
            getConfig[0] = BW;
            getConfig[1] = Flag;
            getConfig[2] = 720;
            getConfig[3] = 480;
            getConfig[4] = 30;
            int _result = this.digitalTV.startRTMPUpload(getConfig[0], getConfig[1], getConfig[2], getConfig[3], getConfig[4], url, streamKey);
            if (_result != 0)
            {
                Utility.OutputDebugMessage("setting failed");
                return false;
            }
            if (getConfig[1] == 1)
            {
                this.msiLiveControl.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\upload_P.png");
                // While uploading, the timer polls the status every 3000 ms through
                // RTMPStatusTimer_Tick.
                this.RTMPStatusTimer.Interval = 0xbb8;
                this.RTMPStatusTimer.Start();
            }
            else
            {
                this.RTMPStatusTimer.Stop();
                this.msiLiveControl.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\upload_O.png");
            }
            Utility.OutputDebugMessage("setting success");
            if (getConfig[1] == 1)
            {
                this.isLiveStreamingFlag = true;
                return true;
            }
            this.isLiveStreamingFlag = false;
            return true;
        }

        /// <summary>
        /// Disposes the designer's component container before the base form releases its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
