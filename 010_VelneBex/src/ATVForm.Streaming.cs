/*
 * Handles the window-look menus, a compact gadget layout and the start and stop of streams from
 * the capture device held in analogTV. The opacity handlers set Form.Opacity and mark the chosen
 * menu item red. GadgetMode saves the window's size and position, shrinks the window and hides
 * control-bar icons, and later puts them back. WMV streaming goes through analogTV.startCapture
 * and stopCapture, guarded by streammode. For live RTMP upload, msiLiveControl_MouseEnter rebuilds
 * the channel submenu, msiLiveChannel_Click parses the clicked item, rtmpSetting starts or stops
 * the upload, and RTMPStatusTimer_Tick polls its status; selectChannelIndex (-1 for none) records
 * the active channel across all of them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using TalviVelUtility;

using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

using System.Threading;
using System.Windows;


using System.IO;

using TalviVel.GC;
using AnalogType = TalviVel.GC.AnalogType;



namespace VelneBex
{
    public partial class ATVForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Each of the five opacity handlers paints only its own item red and the other four black,
        /// so the red item marks the current level; adding a level means editing every handler.
        /// </summary>
        private void msiOpacity100_Click(object sender, EventArgs e)
        {
            this.Opacity = 1.0;
            msiOpacity100.ForeColor = Color.Red;
            msiOpacity80.ForeColor = Color.Black;
            msiOpacity60.ForeColor = Color.Black;
            msiOpacity40.ForeColor = Color.Black;
            msiOpacity20.ForeColor = Color.Black;
        }

        private void msiOpacity80_Click(object sender, EventArgs e)
        {
            this.Opacity = 0.8;
            msiOpacity100.ForeColor = Color.Black;
            msiOpacity80.ForeColor = Color.Red;
            msiOpacity60.ForeColor = Color.Black;
            msiOpacity40.ForeColor = Color.Black;
            msiOpacity20.ForeColor = Color.Black;
        }

        private void msiOpacity60_Click(object sender, EventArgs e)
        {
            this.Opacity = 0.6;
            msiOpacity100.ForeColor = Color.Black;
            msiOpacity80.ForeColor = Color.Black;
            msiOpacity60.ForeColor = Color.Red;
            msiOpacity40.ForeColor = Color.Black;
            msiOpacity20.ForeColor = Color.Black;
        }

        private void msiOpacity40_Click(object sender, EventArgs e)
        {
            this.Opacity = 0.4;
            msiOpacity100.ForeColor = Color.Black;
            msiOpacity80.ForeColor = Color.Black;
            msiOpacity60.ForeColor = Color.Black;
            msiOpacity40.ForeColor = Color.Red;
            msiOpacity20.ForeColor = Color.Black;
        }

        private void msiOpacity20_Click(object sender, EventArgs e)
        {
            this.Opacity = 0.2;
            msiOpacity100.ForeColor = Color.Black;
            msiOpacity80.ForeColor = Color.Black;
            msiOpacity60.ForeColor = Color.Black;
            msiOpacity40.ForeColor = Color.Black;
            msiOpacity20.ForeColor = Color.Red;
        }

        private void msiNormalMode_Click(object sender, EventArgs e)
        {
            InitWindow.MainPanel.SetGadgetMode(false);
        }

        /// <summary>
        /// The mode change goes through MainPanel.SetGadgetMode and not straight to GadgetMode on
        /// this form.
        /// </summary>
        private void msiGadgetMode_Click(object sender, EventArgs e)
        {
            InitWindow.MainPanel.SetGadgetMode(true);
        }

        /// <summary>
        /// The false branch restores from fields that only the true branch writes, so
        /// GadgetMode(true) has to run before GadgetMode(false). The count argument sets how far
        /// down the gadget stacks in a column along the right edge of the primary screen.
        /// </summary>
        public void GadgetMode(bool bMode,int count)
        {
            if (bMode)
            {
                // A maximized window is first made Normal, so the size saved below is the
                // normal-state size and the later resize takes effect.
                if (WindowState == System.Windows.Forms.FormWindowState.Maximized)
                {
                    WindowState = System.Windows.Forms.FormWindowState.Normal;
                    msiFullScreen.ForeColor = Color.Black;
                    msiSizableScreen.Visible = true;
                    msiWindowScreen.Visible = true;
                }
                //Save Gadget infomation
                iGadgetWidth = Width;
                // Top is stored in iGadgetLeft and Left in GadgetTop; the false branch reads them
                // back crossed the same way, so the round trip restores the original position.
                iGadgetHeight = Height;
                iGadgetLeft = this.Top;
                GadgetTop = this.Left;

                //Gadget resize
                Width = 240;
                Height = 180;

                // With count 2 and DPI 1.0, Top = 10 + (10 + 180) * 2 = 390, so each gadget sits
                // 190 units below the one before it.
                Top = Convert.ToInt32((10 + (10 + Height) * count) * InitWindow.MainPanel.DPI);
                // PrimaryScreenWidth comes from WPF SystemParameters and is scaled by DPI. With a
                // width of 1920 and DPI 1.0, Left = 1920 - 250 = 1670, which leaves a margin of 10
                // at the right edge.
                Left = Convert.ToInt32(SystemParameters.PrimaryScreenWidth * InitWindow.MainPanel.DPI - (Width + 10) * InitWindow.MainPanel.DPI);
                //Gadget resize Control
                ControlForm.Height = ControlForm.Width / 8;

                //hide control
                ControlForm.imTimeShifting.Visibility = Visibility.Hidden;
                ControlForm.imCapture.Visibility = Visibility.Hidden;
                ControlForm.imSnapshot.Visibility = Visibility.Hidden;
                ControlForm.imChannelPreview.Visibility = Visibility.Hidden;
                ControlForm.imTeletext.Visibility = Visibility.Hidden;
                ControlForm.imSap.Visibility = Visibility.Hidden;
                ControlForm.imRecall.Visibility = Visibility.Hidden;
                ControlForm.imRatio.Visibility = Visibility.Hidden;
                ControlForm.imDenoise.Visibility = Visibility.Hidden;
                ControlForm.imCloseCaption.Visibility = Visibility.Hidden;

                //Inti menu
                msiOpacity100.ForeColor = Color.Red;
                msiOpacity80.ForeColor = Color.Black;
                msiOpacity60.ForeColor = Color.Black;
                msiOpacity40.ForeColor = Color.Black;
                msiOpacity20.ForeColor = Color.Black;

                // The topmost menu item is coloured from the current TopMost value rather than set
                // to a fixed state.
                if (TopMost)
                    msiTopmost.ForeColor = Color.Red;
                else
                    msiTopmost.ForeColor = Color.Black;

                // When MainPanel.isXP is set, the opacity submenu is hidden from the gadget menu.
                if (InitWindow.MainPanel.isXP)
                    msiOpacity.Visible = false;                
                //Borders invisible
                HideBorders();
                // The gadget context menu replaces the main one on the top panel; the false branch
                // switches it back to cmsMain.
                TopPanel.ContextMenuStrip = cmsGadget;

            }
            else
            {
                //Restore gadget mode infomation
                Width = iGadgetWidth;
                Height = iGadgetHeight;
                Top = iGadgetLeft;
                Left = GadgetTop;

                //Control visible
                Opacity = 1;
                ControlForm.imTimeShifting.Visibility = Visibility.Visible;
                ControlForm.imCapture.Visibility = Visibility.Visible;
                ControlForm.imSnapshot.Visibility = Visibility.Visible;
                ControlForm.imChannelPreview.Visibility = Visibility.Visible;
                ControlForm.imTeletext.Visibility = Visibility.Visible;
                ControlForm.imSap.Visibility = Visibility.Visible;
                ControlForm.imRecall.Visibility = Visibility.Visible;
                ControlForm.imRatio.Visibility = Visibility.Visible;
                ControlForm.imDenoise.Visibility = Visibility.Visible;
                ControlForm.imCloseCaption.Visibility = Visibility.Visible;

                //Restore border
                ShowBorders();

                TopPanel.ContextMenuStrip = cmsMain;
            }
        }

        /// <summary>
        /// This static callback is handed to native code by startStreamTVwithWMV. It finds a
        /// top-level window by its title and sends it cmd as wParam under a fixed message code.
        /// </summary>
        private static void aMessage_Callback(int nIndex, uint cmd)
        {
            int hWnd = Utility.FindWindow(null, "Personal TV Agent");
            Utility.SendMessage(hWnd, 0xbb8, Convert.ToInt32(cmd), 0);
        }
        private void msiWMVStream_Click(object sender, EventArgs e)
        {
            startStreamTVwithWMV();
        }

        private void msiStopStream_Click(object sender, EventArgs e)
        {
            stopStreamTV();
        }

        /// <summary>
        /// It acts only when no stream is running. streammode is set to WMV before capture starts,
        /// so a second click does nothing. Only captureFormat is set on EncParam, and the others
        /// keep their defaults.
        /// </summary>
        public void startStreamTVwithWMV()
        {
            if (streammode == PanelForm.StreamMode.None)
            {
                streammode = PanelForm.StreamMode.WMV;
                AnalogType.EncParam aparam = new AnalogType.EncParam();

                aparam.captureFormat = (AnalogType.CaptureFormatType)((int)AnalogType.CaptureFormatType.cfpWMVStream);
                analogTV.startCapture(aparam);
                UpdateATVStatus(eATVStatus.Stream);


                AnalogType.MessageCall callmessage = new AnalogType.MessageCall(aMessage_Callback);

                analogTV.setWMVMessageCallback(callmessage);
            }
        }

        /// <summary>
        /// It acts only while WMV streaming is active. It resets the mode, stops capture and sets
        /// the status back to Live; in any other mode the call does nothing.
        /// </summary>
        public void stopStreamTV()
        {
            if (streammode == PanelForm.StreamMode.WMV)
            {
                streammode = PanelForm.StreamMode.None;
                
                //Stop Capture
                analogTV.stopCapture();
                UpdateATVStatus(eATVStatus.Live);
            }
        }

        /// <summary>
        /// Returns true at the first interface that is Up, is neither loopback nor tunnel, reports
        /// Speed (in bits per second) of at least minimumSpeed, has "virtual" in neither its name
        /// nor its description (ignoring case), and is not the Microsoft Loopback Adapter. Example:
        /// with 1048576, a 100 Mbit/s adapter passes and a 512 kbit/s link does not.
        /// </summary>
        public static bool IsNetworkAvailable(long minimumSpeed)
        {
            // The system-wide check runs first, so no interfaces are listed when no network is up.
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                return false;
            }
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.OperationalStatus != OperationalStatus.Up)
                {
                    continue;
                }
                if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback || nic.NetworkInterfaceType == NetworkInterfaceType.Tunnel)
                {
                    continue;
                }
                if (nic.Speed < minimumSpeed)
                {
                    continue;
                }
                if (nic.Description.IndexOf("virtual", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    continue;
                }
                if (nic.Name.IndexOf("virtual", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    continue;
                }
                if (nic.Description.Equals("Microsoft Loopback Adapter", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// The timer ticks every 3000 ms once rtmpSetting starts an upload, and it does nothing
        /// while StartForm is disabled. Statuses 0 and 2 end the session: the timer stops, the item
        /// colour and selectChannelIndex are cleared, and the icon goes to upload_D. Any other
        /// value is taken as running.
        /// </summary>
        private void RTMPStatusTimer_Tick(object sender, EventArgs e)
        {
            if (!InitWindow.StartForm.IsEnabled)
                return;

            int status = analogTV.getRTMPStatus();
            if (status == 0 || status == 2)
            {
                RTMPStatusTimer.Stop();

                msiLiveChannel.ForeColor = Color.Black;
                selectChannelIndex = -1;
                msiLiveControl.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\upload_D.png");

                if (status == 0)
                {
                    isLiveStreamingFlag = false;
                    System.Windows.Forms.MessageBox.Show("Live Streaming was stopped!!");
                }
                else if (status == 2)
                {
                    // On status 2, isLiveStreamingFlag is left unchanged. A flag-0 call with fixed
                    // arguments goes to startRTMPUpload before the message box; flag 0 is the
                    // value msiLiveChannel_Click passes to stop an upload.
                    analogTV.startRTMPUpload(2000, 0, 800, 600, 25, "rtmp://localhost/live", "myStream");
                    System.Windows.Forms.MessageBox.Show("URL or StreamKey can not work!!");
                }
                return;
            }
            isLiveStreamingFlag = true;
        }

        private void msiLiveChannel_Click(object sender, EventArgs e)
        {
            // The sender is stored in the shared msiLiveChannel field so that RTMPStatusTimer_Tick
            // and the code below recolour the clicked item. Rebuilding the submenu on hover
            // overwrites the field with the last item created.
            msiLiveChannel = (ToolStripMenuItem)sender;
            if (!IsNetworkAvailable(1048576))
            {
                System.Windows.Forms.MessageBox.Show("The Status of Network is disconnect!!");
                return;
            }


            string[] LiveChannelInfoString = { ";" };
            // AccessibleDescription holds "url;streamKey;bw;website" as written in
            // msiLiveControl_MouseEnter. Split with None keeps empty fields, so the indexes stay
            // fixed. Example: "A;B;2;1" gives url A, key B, bw 2 and website 1.
            string[] chInfo = msiLiveChannel.AccessibleDescription.Split(LiveChannelInfoString, StringSplitOptions.None);

            int bw;
            int flag;
            string url;
            string streamKey;
            string strIndex;
            int website;

            url = chInfo[0];
            streamKey = chInfo[1];
            bw = Convert.ToInt32(chInfo[2]);
            website = Convert.ToInt32(chInfo[3]);

            int index2;

            // Menu text begins "n:" with n counted from one. For "3:..." the value of ch is 2,
            // which matches the zero-based channel index used when the menu was built and stored
            // in selectChannelIndex. Text with no colon exits quietly.
            index2 = msiLiveChannel.Text.IndexOf(":");
            if (index2 < 0)
                return;
            strIndex = msiLiveChannel.Text.Substring(0, index2);
            int ch = Convert.ToInt32(strIndex);
            if (ch > 0)
                ch--;




            // Split never yields null entries, so the empty-string tests are the ones that reject
            // a missing URL or key.
            if ((url == null) || (streamKey == null) || (url == "") || (streamKey == ""))
            {
                System.Windows.Forms.MessageBox.Show("No URL or No StreamKey!!");
                return;
            }

            // Flag 1 asks rtmpSetting to start an upload and 0 asks it to stop one.
            flag = 1;

            // Clicking the channel that is already live turns the click into a stop. Clicking a
            // different channel while one is live is refused, and the live one stays untouched.
            if (selectChannelIndex != -1)//關掉直播!
            {
                if (selectChannelIndex == ch)
                {
                    flag = 0;

                    msiLiveChannel.ForeColor = Color.Black;
                }
                else//其他頻道已經開啟了!
                {
                    System.Windows.Forms.MessageBox.Show("Close other channel!!");
                    return;
                }
            }
            else
            {
                // The channel is reserved before the login and the upload start. A failed niconico
                // login or upload start clears it again.
                selectChannelIndex = ch;
            }


            string niconicoURL = "";
            string niconicoStream = "";

            if (flag != 0)
            {
                // For website 3, the stored user name and password are exchanged for the publish
                // URL and stream key. This happens only when starting.
                if (website == 3)
                {
                    if (getNICONICOStreamKey(url, streamKey, ref niconicoURL, ref niconicoStream) == 0)
                    {
                        System.Windows.Forms.MessageBox.Show("Can not get niconico live channel!!");
                        selectChannelIndex = -1;
                        return;
                    }
                    url = niconicoURL;
                    streamKey = niconicoStream;
                }
            }


            TalviVelUtility.Utility.OutputDebugMessage("if (rtmpSetting(BW, flag, url, streamKey, website) == true)");

            // A successful stop clears the selection and the red marker. A failed start drops the
            // reserved channel. A failed stop leaves selectChannelIndex set, so the channel still
            // counts as live.
            if (rtmpSetting(bw, flag, url, streamKey, website) == true)
            {
                if (flag == 0)
                {
                    selectChannelIndex = -1;
                    msiLiveChannel.ForeColor = Color.Black;
                }
                else
                {
                    msiLiveChannel.ForeColor = Color.Red;
                }
            }
            else if (flag != 0)
            {
                selectChannelIndex = -1;
            }
        }

        /// <summary>
        /// Runs two requests that share one CookieContainer. The first POSTs mail and password as a
        /// form and takes the first "ticket" element among the root's children. The second GETs the
        /// publish status with that ticket, with a 5000 ms timeout, and reads url, stream and
        /// ticket under "rtmp". Returns 1 on success and 0 on any request or XML failure or on an
        /// empty ticket.
        /// </summary>
        private int getNICONICOStreamKey(string email, string password, ref string niconicoURL, ref string niconicoStream)
        {
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            // With XmlResolver set to null, LoadXml does not fetch external resources that the
            // response refers to.
            xmlDoc.XmlResolver = null;
            System.Net.CookieContainer cc = new System.Net.CookieContainer();

            //日本語はUTF-8
            System.Text.Encoding enc = System.Text.Encoding.GetEncoding("utf-8");

            //POST時のデータを作成する
            string postDataString =
                "mail=" + Uri.EscapeDataString(email ?? "") + "&" +
                "password=" + Uri.EscapeDataString(password ?? "") + "";
            // Both values are percent-escaped and null becomes empty, so an '&' or '=' in either
            // value cannot split the form body.
            byte[] postDataBytes = enc.GetBytes(postDataString);

            //HttpWebRequestの作成
            System.Net.HttpWebRequest webreq = (System.Net.HttpWebRequest)
                System.Net.WebRequest.Create(
                    "https://secure.nicovideo.jp/secure/login?site=nicolive_antenna");

            //メソッドにPOSTを指定
            webreq.Method = "POST";
            webreq.KeepAlive = true;

            //クッキーコンテナを設定
            webreq.CookieContainer = cc;

            //ContentTypeを"application/x-www-form-urlencoded"にする
            webreq.ContentType = "application/x-www-form-urlencoded";

            //POST時のデータの長さを指定
            webreq.ContentLength = postDataBytes.Length;

            //サーバーからの応答を受信するためのHttpWebResponseを取得
            System.Net.HttpWebResponse id = null;
            try
            {
                //データをPOSTするためのStreamを取得
                System.IO.Stream reqStream = webreq.GetRequestStream();

                //POST時のデータを書き込む
                reqStream.Write(postDataBytes, 0, postDataBytes.Length);
                // The request stream is closed before GetResponse, which ends the body of the
                // POST.
                reqStream.Close();

                id = (System.Net.HttpWebResponse)webreq.GetResponse();
            }
            catch (Exception e)
            {
                InitWindow.MainPanel.WriteErrorMessage("password Failed: " + e.Message);
                return 0;
            }

            //応答データを受信するためのStreamを取得
            System.IO.Stream resStream = id.GetResponseStream();

            //受信
            System.IO.StreamReader idread = new System.IO.StreamReader(resStream, enc);

            string config_temp = idread.ReadToEnd();
            idread.Close();
            id.Close();
            try
            {
                xmlDoc.LoadXml(config_temp);
            }
            catch (System.Xml.XmlException e)
            {
                InitWindow.MainPanel.WriteErrorMessage("password Failed: " + e.Message);
                return 0;
            }
            string ticket = "";
            // Only the children of top-level nodes are searched. The break leaves just the inner
            // loop, so a later top-level node can still overwrite ticket.
            foreach (System.Xml.XmlNode nodedevice in xmlDoc.ChildNodes)
            {
                foreach (System.Xml.XmlNode nodeChannel in nodedevice.ChildNodes)
                {
                    if (nodeChannel.Name == "ticket")
                    {
                        ticket = nodeChannel.InnerText;
                        break;
                    }
                }
            }

            if (ticket == "")
                return 0;

            // The ticket is escaped before it goes into the query string.
            string url = "https://live.nicovideo.jp/api/getpublishstatus?ticket=" + Uri.EscapeDataString(ticket);

            //HttpWebRequestの作成
            webreq = (System.Net.HttpWebRequest)
                System.Net.WebRequest.Create(url);

            //メソッドにGETを指定
            webreq.Method = "GET";
            webreq.KeepAlive = true;

            //クッキーコンテナを設定
            webreq.CookieContainer = cc;

            //ContentTypeを"application/x-www-form-urlencoded"にする
            webreq.ContentType = "application/x-www-form-urlencoded";

            webreq.Timeout = 5000;

            //サーバーからの応答を受信するためのHttpWebResponseを取得
            id = null;
            try
            {
                id = (System.Net.HttpWebResponse)webreq.GetResponse();
            }
            catch (Exception e)
            {
                InitWindow.MainPanel.WriteErrorMessage("account Failed: " + e.Message);
                return 0;
            }

            //応答データを受信するためのStreamを取得
            resStream = id.GetResponseStream();

            //受信
            idread = new System.IO.StreamReader(resStream, enc);

            config_temp = idread.ReadToEnd();
            idread.Close();
            id.Close();
            try
            {
                xmlDoc.LoadXml(config_temp);
            }
            catch (System.Xml.XmlException e)
            {
                InitWindow.MainPanel.WriteErrorMessage("account Failed: " + e.Message);
                return 0;
            }

            int count = 0;
            foreach (System.Xml.XmlNode nodedevice in xmlDoc.ChildNodes)
            {
                foreach (System.Xml.XmlNode rtmp in nodedevice.ChildNodes)
                {
                    if (rtmp.Name == "rtmp")
                    {
                        foreach (System.Xml.XmlNode rtmpVersion in rtmp.ChildNodes)
                        {
                            if (rtmpVersion.Name == "url")
                            {
                                // The URL gets "?" and the ticket is appended later, so the result
                                // depends on url coming before ticket. With url A followed by
                                // ticket T, niconicoURL becomes "A?T".
                                niconicoURL = rtmpVersion.InnerText+"?";
                                count++;
                            }
                            if (rtmpVersion.Name == "stream")
                            {
                                niconicoStream = rtmpVersion.InnerText;
                                count++;
                            }
                            if (rtmpVersion.Name == "ticket")
                            {
                                niconicoURL = niconicoURL + rtmpVersion.InnerText;
                                count++;
                            }
                        }
                    }
                }
            }

            // count tallies matching elements rather than distinct names, and success needs
            // exactly three.
            if (count == 3)
            {
                return 1;
            }

            return 0;
        }
        private void msiLiveControl_MouseEnter(object sender, EventArgs e)
        {
            // The submenu is emptied from the end so that removing items does not shift the
            // indexes still to be removed. Channels are read from a new Component.LiveStreaming
            // instance on every hover.
            msiLiveControl = (ToolStripMenuItem)sender;

            int i;
            for (i = msiLiveControl.DropDownItems.Count - 1; i >= 0; i--)
            {
                msiLiveControl.DropDownItems.RemoveAt(i);
            }

            Component.LiveStreaming LiveStreamingForm = new Component.LiveStreaming();

            if (LiveStreamingForm.channelCounts == 0)
            {
                // With no channels, a single "NoChannel" item is added with no Click handler, so
                // it does nothing.
                msiLiveChannel = new ToolStripMenuItem();

                msiLiveChannel.Text = "NoChannel";
                msiLiveChannel.Name = "msiLiveChannel";
                msiLiveChannel.Size = new System.Drawing.Size(154, 24);
                msiLiveChannel.ForeColor = msiLiveControl.ForeColor;
                msiLiveChannel.BackColor = msiLiveControl.BackColor;

                msiLiveControl.DropDownItems.Add(msiLiveChannel);
                return;
            }

            for (int channel = 0; channel < LiveStreamingForm.channelCounts; channel++)
            {


                msiLiveChannel = new ToolStripMenuItem();

                msiLiveChannel.Click += new EventHandler(msiLiveChannel_Click);



                // The text is "n:website:user:channel" with n counted from one; the "n:" prefix is
                // what msiLiveChannel_Click parses back into the channel index.
                string name = (channel + 1).ToString() + ":" +
                    LiveStreamingForm.WebsiteString[LiveStreamingForm.LiveChannelInfo[channel].Website] + ":" +
                    LiveStreamingForm.LiveChannelInfo[channel].UserName + ":" +
                    LiveStreamingForm.LiveChannelInfo[channel].ChannelName;
                msiLiveChannel.Text = name;
                // For website 3, UserName and Password fill the URL and stream key slots;
                // msiLiveChannel_Click later passes them to getNICONICOStreamKey as mail and
                // password. A ';' inside any value would shift the fields when they are split.
                if (LiveStreamingForm.LiveChannelInfo[channel].Website == 3)
                    msiLiveChannel.AccessibleDescription = LiveStreamingForm.LiveChannelInfo[channel].UserName + ";" +  //URL
                                                            LiveStreamingForm.LiveChannelInfo[channel].Password + ";" +  //StreamKey
                                                            LiveStreamingForm.LiveChannelInfo[channel].BW.ToString() + ";" +  //BW
                                                            LiveStreamingForm.LiveChannelInfo[channel].Website.ToString();           //Website
                else
                    msiLiveChannel.AccessibleDescription = LiveStreamingForm.LiveChannelInfo[channel].URL + ";" +            //URL
                                                            LiveStreamingForm.LiveChannelInfo[channel].StreamKey + ";" +     //StreamKey
                                                            LiveStreamingForm.LiveChannelInfo[channel].BW.ToString() + ";" +  //BW
                                                            LiveStreamingForm.LiveChannelInfo[channel].Website.ToString();           //Website
                msiLiveChannel.Name = "msiLiveChannel" + channel.ToString();
                msiLiveChannel.BackColor = msiLiveControl.BackColor;
                // Comparing with selectChannelIndex keeps the live channel red across rebuilds.
                if (channel == selectChannelIndex)
                {
                    msiLiveChannel.ForeColor = Color.Red;
                }
                else
                {
                    msiLiveChannel.ForeColor = msiLiveControl.ForeColor;
                }
                msiLiveChannel.Size = new System.Drawing.Size(200, 24);
                msiLiveControl.DropDownItems.Add(msiLiveChannel);
            }

            
        }

        /// <summary>
        /// Flag 1 starts an upload and 0 stops one. For a start, a url or key shorter than 5
        /// characters is rejected with a message before any call to analogTV.
        /// </summary>
        private bool rtmpSetting(int BW, int Flag, string url, string streamKey, int website)
        {
            if (Flag == 1)
                if ((url.Length < 5) || (streamKey.Length < 5))
                {
                    string text = "url:" + url + "\r\n, Streamkey:" + streamKey + "\r\n, can not work!!";
                    System.Windows.Forms.MessageBox.Show(text);

                    return false;
                }

            int[] Settings = new int[5];

            TalviVel.GC.AnalogType.Resolution resolution = new TalviVel.GC.AnalogType.Resolution();
            // The resolution is read from source 1 in serial digital mode and from source 0
            // otherwise.
            if (isSerialDigitalMode == false)
                analogTV.getResolution(resolution, 0);
            else
                analogTV.getResolution(resolution, 1);

            int framerate = resolution.framerate;


            // The stored BW is multiplied by 1000, so 2 becomes 2000. A website 3 start ignores
            // this and uses 4000. A frame rate above 40 is halved there, so 60 becomes 30 and 50
            // becomes 25.
            BW *=1000;
            if (website == 3 && Flag == 1)
            {
                BW = 4000;
                if (resolution.framerate > 40)
                {
                    framerate = resolution.framerate / 2;
                }
            }
            Settings[0] = BW;
            Settings[1] = Flag;
            Settings[2] = resolution.width;
            Settings[3] = resolution.height;
            Settings[4] = framerate;

            int errorState;
            errorState = analogTV.startRTMPUpload(Settings[0], Settings[1], Settings[2], Settings[3], Settings[4], url, streamKey);
            // A nonzero return is a failure; the method returns false and leaves the icon, the
            // timer and the flag unchanged.
            if (errorState != 0)
            {
                TalviVelUtility.Utility.OutputDebugMessage("setting failed");
                return false;
            }

            // A start shows the upload_P icon and polls the status every 3000 ms. A stop halts the
            // polling and shows upload_O.
            if (Settings[1] == 1)
            {
                msiLiveControl.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\upload_P.png");
                RTMPStatusTimer.Interval = 3000;
                RTMPStatusTimer.Start();
            }
            else
            {
                RTMPStatusTimer.Stop();
                msiLiveControl.Image = Image.FromFile(InitWindow.UIFolder + "\\TVR\\upload_O.png");
            }

            TalviVelUtility.Utility.OutputDebugMessage("setting success");
            // isLiveStreamingFlag mirrors the flag of the request that just succeeded.
            if (Settings[1] == 1)
            {
                isLiveStreamingFlag = true;
            }
            else
            {
                isLiveStreamingFlag = false;
            }
            return true;
        }

        /// <summary>
        /// Disposes the designer-created components when disposing is true, then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }

}
