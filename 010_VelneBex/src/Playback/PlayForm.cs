using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using TalviVel;
using TalviVelUtility;

namespace VelneBex
{
    /// <summary>
    /// The playback video window (InitWindow.MainPanel.PbFile[PlayID]): plays one file, or the
    /// entries of playlist.lst in order, through 005's FilePlayback. PControlForm and PScrollForm
    /// sit on it as the other video forms' control and scroll windows do.
    /// </summary>
    public class PlayForm : Form
    {
        public TalviVel.GC.FilePlayback pl = null;
        public Playback.PControlForm ControlForm = new Playback.PControlForm();
        public Playback.PScrollForm ScrollForm = new Playback.PScrollForm();
        public int PlayID = -1;

        /// <summary>
        /// Set by the playback button: bListPlay plays playlist.lst from entry PlayOrder (1 = the
        /// first); bContinuous resumes at the position saved when the last list play closed.
        /// </summary>
        public bool bListPlay = false;
        public bool bContinuous = false;
        public int PlayOrder = 1;
        public int TotalFileCount = 1;
        public int TotalDuration = 0;
        public string FileName = string.Empty;

        public bool isPlay = false;
        public bool isMuteMode = false;
        public bool isSubtitleOn = false;
        private bool KeepRatio = true;
        private int Volume = (int)TalviVel.GC.Playback.ConstDef.GC_VOLUME_MAX;
        private int TSChannel = 0;
        private int TSAudio = 0;
        private int LRMode = 0;

        public List<string> MarqueeText = new List<string>();
        public int TextCount = 0;

        private ContextMenuStrip cmsMain;
        public ToolStripMenuItem msiPlay;
        public ToolStripMenuItem msiStop;
        public ToolStripMenuItem msiPreviousFile;
        public ToolStripMenuItem msiNextFile;
        public ToolStripMenuItem msiExit;

        public PlayForm(string fileName)
        {
            FileName = fileName;
            InitializeComponent();

            // The WPF windows are owned by this form's handle so they stay above it.
            new System.Windows.Interop.WindowInteropHelper(ControlForm).Owner = this.Handle;
            new System.Windows.Interop.WindowInteropHelper(ScrollForm).Owner = this.Handle;
            // The control window's own Loaded handler resets previous/next; the list position is
            // applied after it.
            ControlForm.Loaded += (s, e) => UpdateFileButtons();
            ControlForm.ResetLanguage();
            ResetLanguage();
        }

        private void InitializeComponent()
        {
            cmsMain = new ContextMenuStrip();
            msiPlay = new ToolStripMenuItem();
            msiStop = new ToolStripMenuItem();
            msiPreviousFile = new ToolStripMenuItem();
            msiNextFile = new ToolStripMenuItem();
            msiExit = new ToolStripMenuItem();
            cmsMain.Items.AddRange(new ToolStripItem[] { msiPlay, msiStop, msiPreviousFile, msiNextFile, msiExit });
            msiPlay.Click += (s, e) => { if (isPlay) Pause(); else Play(); };
            msiStop.Click += (s, e) => Stop();
            msiPreviousFile.Click += (s, e) => PreviousFile();
            msiNextFile.Click += (s, e) => NextFile();
            msiExit.Click += (s, e) => ClosePLForm();

            BackColor = System.Drawing.Color.Black;
            ClientSize = new System.Drawing.Size(InitWindow.FormWidth, InitWindow.FormHeight);
            ContextMenuStrip = cmsMain;
            StartPosition = FormStartPosition.CenterScreen;
            Text = Path.GetFileName(FileName);
            Load += new EventHandler(PlayForm_Load);
            Activated += new EventHandler(PlayForm_Activated);
            FormClosed += new FormClosedEventHandler(PlayForm_FormClosed);
            LocationChanged += (s, e) => PlaceWindows();
            SizeChanged += (s, e) => { PlaceWindows(); if (pl != null) pl.refleshVideoWindow(); };
            VisibleChanged += new EventHandler(PlayForm_VisibleChanged);
            MouseDoubleClick += (s, e) => SetFullScreen();
        }

        public void ResetLanguage()
        {
            msiPlay.Text = Utility.GetLanuageString("Play", "Play");
            msiStop.Text = Utility.GetLanuageString("Stop", "Stop");
            msiPreviousFile.Text = Utility.GetLanuageString("PreviousFile", "Previous File");
            msiNextFile.Text = Utility.GetLanuageString("NextFile", "NextFile");
            msiExit.Text = Utility.GetLanuageString("Exit", "Exit");
        }

        /// <summary>
        /// Show() runs this after the playback button has set PlayID and the list fields: the
        /// first file starts before the control window opens, because its Loaded handlers read
        /// pl, TotalDuration and bContinuous.
        /// </summary>
        private void PlayForm_Load(object sender, EventArgs e)
        {
            ControlForm.PlayID = PlayID;
            ControlForm.bListPlay = bListPlay;
            ScrollForm.PlayID = PlayID;
            if (bListPlay)
            {
                TotalFileCount = PlaybackListForm.ReadPlayList().Count;
            }
            StopMarquee();
            PlayBackInit(FileName);
            PlaceWindows();
            ControlForm.Show();
            ScrollForm.Show();
            PlayForm_Activated(null, null);
        }

        /// <summary>The playback window takes the focus: remote keys and panel buttons act on it.</summary>
        private void PlayForm_Activated(object sender, EventArgs e)
        {
            InitWindow.MainPanel.FocusDeviceID = -1;
            InitWindow.MainPanel.FocusAtunerID = -1;
            InitWindow.MainPanel.FocusDtunerID = -1;
            InitWindow.MainPanel.FocusFtunerID = -1;
            InitWindow.MainPanel.FocusTtunerID = -1;
            InitWindow.MainPanel.FocusCaptureID = -1;
            InitWindow.MainPanel.FocusCtunerID = -1;
            InitWindow.MainPanel.FocusStunerID = -1;
            InitWindow.MainPanel.FocusPtunerID = PlayID;
            InitWindow.MainPanel.CheckFocus();
        }

        /// <summary>
        /// Opens fileName in a new player on this window and starts it. The control window's
        /// timer, which stops itself before a list advance, runs again.
        /// </summary>
        public bool PlayBackInit(string fileName)
        {
            try
            {
                if (pl != null)
                {
                    pl.stop();
                    pl.ReleasePlayback();
                    pl = null;
                }
                FileName = fileName;
                Text = Path.GetFileName(fileName);
                TSChannel = 0;
                TSAudio = 0;
                pl = new TalviVel.GC.FilePlayback(fileName, PlaybackMessage);
                if (pl.init(this.Handle) != 0)
                {
                    InitWindow.MainPanel.WriteErrorMessage("Playback init error: " + fileName);
                    pl.ReleasePlayback();
                    pl = null;
                    isPlay = false;
                    return false;
                }
                pl.setKeepRatio(KeepRatio);
                pl.setVolume(Volume);
                pl.setMute(isMuteMode);
                Play();

                int iCurPosition = 0;
                pl.getPlaybackInfo(out iCurPosition, out TotalDuration);
                ControlForm.sliderPosition.Maximum = TotalDuration - 1;
                ControlForm.sliderPosition.Value = 0;
                ControlForm.tmPlayState.IsEnabled = true;
                UpdateFileButtons();
                return true;
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("PlayBackInit error: " + ex.Message);
                return false;
            }
        }

        private void PlaybackMessage(int cmd)
        {
            Utility.OutputDebugMessage("Playback message: " + cmd.ToString());
        }

        public void Play()
        {
            if (pl != null && pl.play() == 0)
            {
                isPlay = true;
                SetPlayImage("Pause");
                msiPlay.Text = Utility.GetLanuageString("Pause", "Pause");
            }
        }

        public void Pause()
        {
            if (pl != null && pl.pause() == 0)
            {
                isPlay = false;
                SetPlayImage("Play");
                msiPlay.Text = Utility.GetLanuageString("Play", "Play");
            }
        }

        public void Stop()
        {
            if (pl != null && pl.stop() == 0)
            {
                isPlay = false;
                SetPlayImage("Play");
                msiPlay.Text = Utility.GetLanuageString("Play", "Play");
            }
        }

        /// <summary>The play button shows what a click does: Pause while playing, Play otherwise.</summary>
        private void SetPlayImage(string name)
        {
            try
            {
                ControlForm.imPlay.Source = new BitmapImage(new Uri(InitWindow.UIFolder + "\\Playback\\" + name + ".png", UriKind.Absolute));
                ControlForm.imPlay.ToolTip = Utility.GetLanuageString(name, name);
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("Playback image error: " + ex.Message);
            }
        }

        /// <summary>Jumps forward by one fifth of the file, at most to its end.</summary>
        public void Forward()
        {
            int Cur = 0;
            int total = 0;
            if (pl != null && pl.getPlaybackInfo(out Cur, out total) == 0 && Cur != total)
            {
                pl.setPosition(Math.Min(Cur + total / 5, total));
            }
        }

        /// <summary>Jumps back by one fifth of the file, at least to its start.</summary>
        public void Backward()
        {
            int Cur = 0;
            int total = 0;
            if (pl != null && pl.getPlaybackInfo(out Cur, out total) == 0 && Cur != 0)
            {
                pl.setPosition(Math.Max(Cur - total / 5, 0));
            }
        }

        public void GotoBegin()
        {
            if (pl != null)
            {
                pl.setPosition(0);
            }
        }

        /// <summary>Seeks to 3 seconds before the end, as the time-shift GoToEnd does.</summary>
        public void GotoEnd()
        {
            if (pl != null)
            {
                pl.setPosition(Math.Max(0, TotalDuration - 3));
            }
        }

        public void NextFile()
        {
            if (PlayOrder < TotalFileCount)
            {
                PlayOrder++;
                PlayBackInit(GetListFile(PlayOrder));
            }
        }

        public void PreviousFile()
        {
            if (PlayOrder > 1)
            {
                PlayOrder--;
                PlayBackInit(GetListFile(PlayOrder));
            }
        }

        /// <summary>The path of playlist entry order, as the control window reads it.</summary>
        private string GetListFile(int order)
        {
            GetIniFile k = new GetIniFile(InitWindow.SettingFolder + "playlist.lst");
            string sFileName = k.GetStrValue(order.ToString(), "fullname", string.Empty);
            k.Dispose();
            return sFileName;
        }

        /// <summary>Previous and next are offered only where the list has a file before or after this one.</summary>
        private void UpdateFileButtons()
        {
            bool previous = PlayOrder > 1;
            bool next = PlayOrder < TotalFileCount;
            msiPreviousFile.Enabled = previous;
            msiNextFile.Enabled = next;
            try
            {
                msiPreviousFile.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + (previous ? "\\Playback\\Backward.png" : "\\Playback\\Backward_D.png"));
                msiNextFile.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + (next ? "\\Playback\\Forward.png" : "\\Playback\\Forward_D.png"));
                ControlForm.imPreviousFile.Source = new BitmapImage(new Uri(InitWindow.UIFolder + (previous ? "\\Playback\\PreviousFile.png" : "\\Playback\\PreviousFile_D.png"), UriKind.Absolute));
                ControlForm.imNextFile.Source = new BitmapImage(new Uri(InitWindow.UIFolder + (next ? "\\Playback\\NextFile.png" : "\\Playback\\NextFile_D.png"), UriKind.Absolute));
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("Playback image error: " + ex.Message);
            }
            ControlForm.imPreviousFile.IsEnabled = previous;
            ControlForm.imNextFile.IsEnabled = next;
        }

        /// <summary>The next program of a transport stream; past the last one the engine refuses and the first comes back.</summary>
        public void SwitchTSChannel()
        {
            if (pl == null)
                return;
            TSChannel++;
            if (pl.setTSChannel(TSChannel) != 0)
            {
                TSChannel = 0;
                pl.setTSChannel(TSChannel);
            }
            TSAudio = 0;
        }

        /// <summary>The next audio track of the program; past the last one the first comes back.</summary>
        public void SwitchTSAudio()
        {
            if (pl == null)
                return;
            TSAudio++;
            if (pl.setAudio(TSChannel, TSAudio) != 0)
            {
                TSAudio = 0;
                pl.setAudio(TSChannel, TSAudio);
            }
        }

        public void SetSubtitle(bool on)
        {
            if (pl != null)
            {
                pl.setSubtitleStatus(on);
                isSubtitleOn = on;
            }
        }

        public void SetCloseCaption(bool on)
        {
            if (pl != null)
            {
                if (on)
                    pl.startClosedCaption();
                else
                    pl.stopClosedCaption();
                isSubtitleOn = on;
            }
        }

        /// <summary>Main + sub, main, sub: the decoder's three L/R modes in turn.</summary>
        public void SetLRSAP()
        {
            LRMode = (LRMode + 1) % 3;
            if (pl != null)
                pl.setLRmode(LRMode);
        }

        public void SwitchRatio()
        {
            KeepRatio = !KeepRatio;
            if (pl != null)
                pl.setKeepRatio(KeepRatio);
        }

        /// <summary>
        /// Steps the volume by 5% on the renderer's scale (-10000..0), as the tuner forms do; a
        /// volume key also ends a mute.
        /// </summary>
        public void VolumeChange(bool increase)
        {
            if (isMuteMode)
            {
                Mute(0);
            }
            int volumenum = Convert.ToInt16(Math.Pow(10, (((Volume + 4000) / 4000.0) * 2.0)));
            volumenum = Math.Max(0, Math.Min(100, volumenum + (increase ? 5 : -5)));
            if (volumenum == 0)
            {
                Volume = (int)TalviVel.GC.Playback.ConstDef.GC_VOLUME_MIN;
            }
            else
            {
                Volume = System.Convert.ToInt32((long)(Math.Log10(volumenum) / 2 * 4000 - 4000));
            }
            if (pl != null)
                pl.setVolume(Volume);
        }

        /// <summary>1 mutes, -1 unmutes, 0 toggles; returns the mute state now.</summary>
        public bool Mute(int bMute)
        {
            bool mute = bMute == 0 ? !isMuteMode : bMute > 0;
            if (pl != null)
                pl.setMute(mute);
            isMuteMode = mute;
            ControlForm.isMute = mute;
            try
            {
                ControlForm.imVolume.Source = new BitmapImage(new Uri(InitWindow.UIFolder + (mute ? "\\Playback\\Mute.png" : "\\Playback\\Volume.png"), UriKind.Absolute));
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("Playback image error: " + ex.Message);
            }
            return mute;
        }

        public void HideBorders()
        {
            FormBorderStyle = FormBorderStyle.None;
        }

        public void ShowBorders()
        {
            FormBorderStyle = FormBorderStyle.Sizable;
        }

        public void SetFullScreen()
        {
            if (InitWindow.MainPanel.isGadgetMode)
            {
                if (Width == 240)
                {
                    Width = 360;
                    Height = 270;
                }
                else
                {
                    Width = 240;
                    Height = 180;
                }
            }
            else if (WindowState == FormWindowState.Normal)
            {
                HideBorders();
                WindowState = FormWindowState.Maximized;
            }
            else
            {
                ShowBorders();
                WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        /// The control bar lies along the bottom of the picture, the scroll text along its top;
        /// windows parked off-screen (Top -1000) stay there. A window not yet placed has no Top.
        /// </summary>
        private void PlaceWindows()
        {
            Rectangle r = RectangleToScreen(ClientRectangle);
            if ((double.IsNaN(ControlForm.Top) || ControlForm.Top > -500) && InitWindow.MainPanel.isHideBar == false)
            {
                ControlForm.Width = r.Width / InitWindow.MainPanel.DPI;
                ControlForm.Left = r.Left / InitWindow.MainPanel.DPI;
                ControlForm.Top = r.Bottom / InitWindow.MainPanel.DPI - ControlForm.Height;
            }
            if (ScrollForm.Top > -500)
            {
                ScrollForm.Width = r.Width / InitWindow.MainPanel.DPI;
                ScrollForm.Left = r.Left / InitWindow.MainPanel.DPI;
                ScrollForm.Top = r.Top / InitWindow.MainPanel.DPI;
            }
        }

        private void PlayForm_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible == false)
            {
                ControlForm.Top = -1000;
            }
            else if (ControlForm.IsLoaded)
            {
                ControlForm.Top = 0;
                PlaceWindows();
            }
        }

        public void StartMarquee()
        {
            Rectangle r = RectangleToScreen(ClientRectangle);
            ScrollForm.Left = r.Left / InitWindow.MainPanel.DPI;
            ScrollForm.Top = r.Top / InitWindow.MainPanel.DPI;
            ScrollForm.Width = r.Width / InitWindow.MainPanel.DPI;
            // A left margin equal to the form width starts the text just off the right edge.
            ScrollForm.tbScrollText.Margin = new System.Windows.Thickness(ScrollForm.Width, 0, 0, 0);
            ScrollForm.Height = ScrollForm.tbScrollText.FontSize * 1.3;

            // Each start begins from the first marquee line.
            InitWindow.MainPanel.CountNow = 0;
            TextCount = 0;

            ScrollForm.ScrollTimer.Start();
        }

        public void StopMarquee()
        {
            if (ScrollForm.ScrollTimer != null)
                ScrollForm.ScrollTimer.Stop();
            // Parked off-screen; StartMarquee places it back.
            ScrollForm.Left = -1000;
            ScrollForm.Top = -1000;
        }

        public void SetMarqueeText(string content)
        {
            switch (InitWindow.MainPanel.MarqueeType)
            {
                // Type 0 shows the text as one line, type 1 reads one line per line of the file that
                // content names, type 2 empties the marquee.
                case 0:
                    MarqueeText.Clear();
                    MarqueeText.Add(content);
                    TextCount = 0;
                    break;
                case 1:
                    if (File.Exists(content))
                    {
                        MarqueeText.Clear();
                        using (StreamReader MarqueeReader = new StreamReader(content, Encoding.Default))
                        {
                            while (!MarqueeReader.EndOfStream)
                            {
                                MarqueeText.Add(MarqueeReader.ReadLine());
                            }
                        }
                    }
                    break;
                case 2:
                    MarqueeText.Clear();
                    TextCount = 0;
                    break;
            }
        }

        /// <summary>Closes the window; FormClosed releases the player and frees the PbFile slot.</summary>
        public void ClosePLForm()
        {
            Close();
            Dispose();
        }

        /// <summary>
        /// A list play keeps its place: the next continuous play starts at this entry and
        /// position (registry PlayOrder, PLPosition).
        /// </summary>
        private void PlayForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (pl != null)
            {
                if (bListPlay)
                {
                    int iCurPosition = 0;
                    int iDuration = 0;
                    pl.getPlaybackInfo(out iCurPosition, out iDuration);
                    RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (key != null)
                    {
                        key.SetValue("PlayOrder", PlayOrder);
                        key.SetValue("PLPosition", iCurPosition);
                    }
                }
                pl.stop();
                pl.ReleasePlayback();
                pl = null;
            }
            ControlForm.tmPlayState.Stop();
            ControlForm.Close();
            if (ScrollForm.ScrollTimer != null)
                ScrollForm.ScrollTimer.Stop();
            ScrollForm.Close();
            InitWindow.StartForm.lbPlay.Content = string.Empty;

            if (PlayID != -1 && InitWindow.MainPanel.PbFile[PlayID] == this)
            {
                InitWindow.MainPanel.PbFile[PlayID] = null;
            }
            if (InitWindow.MainPanel.FocusPtunerID == PlayID)
            {
                InitWindow.MainPanel.FocusPtunerID = -1;
                InitWindow.MainPanel.GetFocus();
            }
        }
    }
}
