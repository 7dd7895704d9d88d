/*
 * Holds the satellite viewer's state and the members that drive it. SwitchChannel configures the
 * dish and tuner from the sInfo channel table, then updates volume, colour, aspect, icons and the
 * OSD; ChannelUp/ChannelDown, the mouse wheel, digit keys, Backspace and the CI re-tune all go
 * through it. UpdateSTVStatus keeps the mode flags and the control bar in step. ShowOSD, ShowEPG,
 * the marquee and the channel lists place WPF companion windows over this WinForms window in
 * DPI-scaled units. Guide events arrive through a static callback into shared tables that
 * GetCurrentEPG reads, and TVForm_FormClosed saves the window state to the registry before it
 * stops and disposes the tuner.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Windows.Threading;
using Microsoft.Win32;
using TalviVelUtility;
using VelneBex.STV;

namespace VelneBex
{
    /// <summary>
    /// DVB-S viewer: the fields, the constructor and the channel, OSD, EPG, teletext/subtitle,
    /// audio, snapshot, list and window-state members that the other STVForm parts call. They
    /// follow their DVB-T and DVB-C counterparts (DTVForm, CTVForm); the tuner is tuned with the
    /// dish settings (DiSEqC port, LNB oscillators and switch, polarisation, FEC ...) as the scan
    /// in the wizard does.
    /// </summary>
    public partial class STVForm : Form
    {
        #region Variable
        /// <summary>
        /// The tuner object that receives every tuning, audio, teletext, EPG and snapshot call. It
        /// is null before a tuner is assigned and again after TVForm_FormClosed disposes it, which
        /// is why most public methods test it before use.
        /// </summary>
        public TalviVel.GC.DVBT satelliteTV;
        public ChannelConfig.chConfig ChannelConfig;
        /// <summary>
        /// The channel table. ChannelNow, LastChannel, the typed channel number, the wheel offset
        /// and the CHListForm slots are all indexes into it. It starts as an empty array rather
        /// than null, so Length and the modulo arithmetic are always valid.
        /// </summary>
        public ChannelConfig.DVBSCHInfo[] sInfo = new ChannelConfig.DVBSCHInfo[0];
        /// <summary>
        /// A single program description that SwitchChannel refills for each tune; its audio list is
        /// cleared every time, so no track from an earlier channel remains.
        /// </summary>
        private TalviVel.GC.DigitalType.DVBTCHInfo tProgramInfo = new TalviVel.GC.DigitalType.DVBTCHInfo();

        /// <summary>
        /// Indexes InitWindow.MainPanel.DevInformation and DeviceIs; together with StunerID it also
        /// forms the prefix of this viewer's registry values (for example "0" and "1" give
        /// "01SOnTop").
        /// </summary>
        public int DeviceID = -1;
        public int StunerID = -1;
        /// <summary>
        /// -1 means no channel has been tuned; ChannelUp/Down, the wheel, SetSAP, GetCurrentEPG and
        /// others do nothing in that state.
        /// </summary>
        public int ChannelNow = -1;
        /// <summary>
        /// The channel that was current before the last successful SwitchChannel. Backspace returns
        /// to it, and SwitchChannel checks it to undo the mute of a scrambled channel.
        /// </summary>
        private int LastChannel = -1;
        /// <summary>
        /// keyChar is the channel number being typed on the keyboard, pkeyChar the digits
        /// accumulated so far, and offect the pending wheel offset from ChannelNow, which is kept
        /// between notches.
        /// </summary>
        private int keyChar = 0;
        private int pkeyChar = 0;
        private int offect = 0;

        //Dish: LNB slots 1..4 (index 0..3) and the DiSEqC port count, read in ExecuteSTV
        public int[] iLowOscillator = new int[4];
        /// <summary>
        /// A high oscillator value of -1 marks an LNB without one; SwitchChannel then passes the
        /// low oscillator for both.
        /// </summary>
        public int[] iHighOscillator = new int[4];
        public int[] iLNBSwitch = new int[4];
        /// <summary>
        /// Passed as the first argument of SetDiSEqCCommand on every tune.
        /// </summary>
        public int DisceqCount = 0;
        /// <summary>
        /// Per-port filters for DiSEqC slots 1 to 4, checked by CheckChannelType after the other
        /// filters have passed.
        /// </summary>
        public bool bDiseqc1 = true;
        public bool bDiseqc2 = true;
        public bool bDiseqc3 = true;
        public bool bDiseqc4 = true;

        /// <summary>
        /// Created together with the form; the constructor makes each one owned by this window's
        /// handle.
        /// </summary>
        public OSDForm OSDForm = new OSDForm();
        public SControlForm ControlForm = new SControlForm();
        public SSizeForm SizeForm = new SSizeForm();
        public SEPGForm EPGForm = new SEPGForm();
        public SScrollForm ScrollForm = new SScrollForm();
        public ChannelListWindow ChannelListWindow = new ChannelListWindow();
        public CHListForm CHListForm = new CHListForm();

        /// <summary>
        /// Mirrored into the StartForm status, channel and time labels; TVForm_FormClosed clears
        /// all three.
        /// </summary>
        public string StatusMessage = string.Empty;
        public string ChannelMessage = string.Empty;
        public string TimeMessage = string.Empty;
        /// <summary>
        /// The ticker lines set by SetMarqueeText; TextCount is the line position, reset to 0 by
        /// StartMarquee and by marquee types 0 and 2.
        /// </summary>
        public List<string> MarqueeText = new List<string>();
        public int TextCount = 0;

        private bool Active = false;
        private int iZoom = 1;
        private int tempRatio = 0;
        /// <summary>
        /// While false, ShowOSD and ShowEPG draw nothing; SwitchChannel clears it briefly so that
        /// turning teletext or subtitles off does not flash a message.
        /// </summary>
        private bool ShowMessage = true;
        private bool ShowPanel = true;
        private bool LeftMouseButtonDown = false;
        private Point oldp = new Point();
        private Point OldPosition = new Point();
        private bool isCursorShow = true;
        private bool gMainFormClick = true;
        private ToolStripMenuItem[] msiChannel;

        //Channel list filter
        private int ChannelListType = -1;
        /// <summary>
        /// Filter pairs for the channel list and for tuning: with both flags of a pair true, both
        /// kinds of channel pass; clearing one flag hides that kind, for example bCLScramble false
        /// hides scrambled channels.
        /// </summary>
        public bool bCLScramble = true;
        public bool bCLNotScramble = true;
        public bool bCLTV = true;
        public bool bCLRadio = true;
        public bool bCLFavorite = true;
        public bool bCLNotFavorite = true;

        //Mode Status
        public bool isLiveMode = true;
        public bool isCaptureMode = false;
        public bool isTSMode = false;
        public bool isChannelPreviewMode = false;
        public bool isTeletextMode = false;
        public bool isSubtitleMode = false;
        public bool isEPGMode = false;
        public bool isMuteMode = false;
        public bool isTSMuteMode = false;
        public bool isMultiViewMode = false;

        //Record
        public bool CaptureTS = false;
        public bool isSilentRecord = false;
        private bool tempMute = false;
        public TalviVel.GC.DigitalType.CaptureType dCaptureType = TalviVel.GC.DigitalType.CaptureType.AV_BOTH;
        public int capturetime = 0;
        public int RecordTimeLimit = -1;
        public int FileSizeLimit = -1;
        private string RecordingFileName = string.Empty;

        //Time Shifting
        public bool isTSPlay = true;
        public bool isSaveTSFile = false;

        //Channel Preview
        private PictureBox[] pb = new PictureBox[0];
        private int num;
        private int ImageIndex = 0;
        private int previewch = -1;
        private int iLeft;
        private int iTop;
        private int x;
        private int y;
        private bool b345 = false;

        //Multi View
        public SViewForm[] vf = new SViewForm[0];
        private bool MainPIP = false;
        private bool MainPOP = false;
        private bool MultiViewPIP = false;
        private bool MultiViewPOP = false;
        private int chCount;
        private List<int> mvChannel = new List<int>();
        private TalviVel.GC.DigitalType.VideoFormat[] multiVF;
        public int pWidth = -1;
        public int pHeight = -1;

        //EPG: the delegate is kept in a field so it stays reachable while the tuner holds it
        private TalviVel.GC.DigitalType.EPGCallback pEPG_Callback = new TalviVel.GC.DigitalType.EPGCallback(EPG_Callback);
        /// <summary>
        /// Four slots (start, duration, title, text) filled by GetCurrentEPG and passed to ShowEPG,
        /// which reads all four in transparent mode.
        /// </summary>
        public string[] EPGProgram = new string[4];

        //Snapshot
        private int snapshotcount = 0;
        private DispatcherTimer SnapShot_timer = new DispatcherTimer();
        private int totalcount = 1;
        /// <summary>
        /// Only a starting value; SnapShot replaces it with the folder that
        /// ATVForm.SnapshotSettings returns.
        /// </summary>
        private string SnapFolder = InitWindow.MainPanel.PictureFolder;

        //Gadget
        private int iGadgetLeft;
        private int iGadgetWidth = 240;
        private int GadgetTop;
        private int iGadgetHeight = 180;
        #endregion

        public STVForm()
        {
            InitializeComponent();
            borderEvents();

            // The WPF companion windows are owned by this form, so they stay above it and close
            // with it.
            new System.Windows.Interop.WindowInteropHelper(OSDForm).Owner = this.Handle;
            new System.Windows.Interop.WindowInteropHelper(ControlForm).Owner = this.Handle;
            new System.Windows.Interop.WindowInteropHelper(SizeForm).Owner = this.Handle;
            new System.Windows.Interop.WindowInteropHelper(EPGForm).Owner = this.Handle;
            new System.Windows.Interop.WindowInteropHelper(ScrollForm).Owner = this.Handle;
            new System.Windows.Interop.WindowInteropHelper(CHListForm).Owner = this.Handle;
            new System.Windows.Interop.WindowInteropHelper(ChannelListWindow).Owner = this.Handle;

            // Wheel notches move the pending channel offset handled in STVForm_MouseWheel.
            this.MouseWheel += new MouseEventHandler(STVForm_MouseWheel);

            // BorderWidth must be set before the companion windows are placed, because every
            // position formula below includes it.
            BorderWidth = InitWindow.MainPanel.BorderSize;
            if (!InitWindow.MainPanel.isHideBar)
            {
                // Positions are converted from WinForms pixels to WPF units by dividing by DPI;
                // for example, Left 100, BorderWidth 4 and DPI 1.25 give (100 + 4) / 1.25 = 83.2.
                // The control bar sits at the bottom-left inside the border and SizeForm at the
                // top-right.
                ControlForm.Left = (this.Left + BorderWidth) / InitWindow.MainPanel.DPI;
                ControlForm.Top = (this.Top + this.Height - BorderWidth) / InitWindow.MainPanel.DPI - ControlForm.Height;
                SizeForm.Left = (this.Left + this.Width - BorderWidth) / InitWindow.MainPanel.DPI - SizeForm.Width;
                SizeForm.Top = (this.Top + BorderWidth) / InitWindow.MainPanel.DPI;
            }

            ControlForm.ResetLanguage();
            SizeForm.ResetLanguage();
            ChannelListWindow.ResetLanguage();
            // The signal icon stays visible while this viewer is open; TVForm_FormClosed hides it
            // again.
            InitWindow.StartForm.imSignal.Visibility = System.Windows.Visibility.Visible;
            // The tick handler is attached only once, here; SnapShot only changes the interval and
            // the enabled state.
            SnapShot_timer.Tick += new EventHandler(SnapShot_timer_Tick);

            // Hides the msiFree menu item when MainPanel.DisableFreeRadio is set.
            if (InitWindow.MainPanel.DisableFreeRadio)
            {
                msiFree.Visible = false;
            }
        }

        #region Channel
        /// <summary>
        /// Tunes sInfo[Channel]: the dish is set up for the channel's DiSEqC port first (LNB
        /// oscillators, switch, polarisation, symbol rate, FEC, modulation, pilot, roll-off, in the
        /// order the scan uses), then the program goes to the tuner. Returns true only when
        /// setProgram returns 0; ChannelNow and LastChannel change only then.
        /// </summary>
        public bool SwitchChannel(int Channel)
        {
            try
            {
                // Testing Channel < sInfo.Length also rejects every channel when the table is
                // empty, and -1 is refused explicitly. Any other negative index passes and is
                // clamped to 0 just below.
                if (satelliteTV != null && Channel < sInfo.Length && Channel != -1)
                {
                    // For example, Channel -3 with 20 channels becomes 0.
                    if (sInfo.Length > 0 && Channel < 0)
                    {
                        Channel = 0;
                    }
                    // Filtered channels are refused, so the loops in ChannelUp and ChannelDown
                    // step over them.
                    if (!CheckChannelType(Channel))
                    {
                        return false;
                    }
                    // The programme panel is emptied and parked at -1000, below the -500 mark that
                    // TVForm_LocationChanged uses for hidden windows, and its hide timer is
                    // stopped. tmShowEPG starts again after a successful tune.
                    this.EPGForm.tbOSD.Text = string.Empty;
                    this.EPGForm.Top = -1000;
                    tmHideEPG.Enabled = false;

                    // A parentally locked channel, and any switch during time shift or capture,
                    // skips tuning and ends at the final error log with false.
                    if (!sInfo[Channel].BeParentalLocked && !isTSMode && !isCaptureMode)
                    {
                        // Teletext and subtitles belong to the old channel's PIDs.
                        ShowMessage = false;
                        // SetTeletext and SetSubtitle toggle, so calling them while the mode is on
                        // switches it off before the PIDs change.
                        if (isTeletextMode)
                            SetTeletext();
                        if (isSubtitleMode)
                            SetSubtitle();
                        ShowMessage = true;
                        // Multi-view shares one transponder.
                        if (isMultiViewMode && sInfo[Channel].Frequency != sInfo[ChannelNow].Frequency)
                        {
                            return false;
                        }

                        // Runs before the dish arrays below are indexed.
                        ReadDishSettings();
                        // DiseqcIndex is the satellite slot 1..4 the scan stored; the LNB arrays
                        // are indexed from 0. A high oscillator of -1 means none: the low one is
                        // passed instead.
                        int slot = sInfo[Channel].DiseqcIndex;
                        satelliteTV.SetDiSEqCCommand(DisceqCount, slot, true);
                        satelliteTV.setLowOscillator(iLowOscillator[slot - 1]);
                        // For example, low 9750 and high -1 send 9750 as the high oscillator as
                        // well.
                        satelliteTV.setHighOscillator(iHighOscillator[slot - 1] == -1 ? iLowOscillator[slot - 1] : iHighOscillator[slot - 1]);
                        satelliteTV.setLNBSwitch(iLNBSwitch[slot - 1]);
                        // The enum values are passed to the tuner as plain integers.
                        satelliteTV.setPolarisation((int)sInfo[Channel].Polarisation);
                        satelliteTV.setSymbolRate(sInfo[Channel].Symbolrate);
                        satelliteTV.setFecRate((int)sInfo[Channel].FecRate);
                        satelliteTV.setDVBSModulationType((int)sInfo[Channel].ModulationType);
                        satelliteTV.setPilot((int)sInfo[Channel].Pilot);
                        satelliteTV.setRollOff((int)sInfo[Channel].RollOff);

                        // The shared program structure has no symbol-rate field, so the symbol
                        // rate is carried in Bandwidth.
                        tProgramInfo.Frequency = Convert.ToInt32(sInfo[Channel].Frequency);
                        tProgramInfo.Bandwidth = sInfo[Channel].Symbolrate;
                        tProgramInfo.PMTPID = Convert.ToInt32(sInfo[Channel].PMTPID);
                        tProgramInfo.ServiceID = Convert.ToInt32(sInfo[Channel].ServiceID);
                        tProgramInfo.TeletextPID = Convert.ToInt32(sInfo[Channel].TeletextPID);
                        tProgramInfo.SubtitlePID = Convert.ToInt32(sInfo[Channel].SubtitlePID);
                        tProgramInfo.Video.PID = Convert.ToInt32(sInfo[Channel].VideoPID);
                        tProgramInfo.Video.Type = sInfo[Channel].VideoType;
                        // Only the selected audio track is passed, which is why the tuner index
                        // below is 0. For example, a channel with three tracks and
                        // CurrentAudioIndex 2 sends a one-entry list holding track 2.
                        int a = sInfo[Channel].CurrentAudioIndex;
                        tProgramInfo.Audio.Clear();
                        tProgramInfo.Audio.Add(new TalviVel.GC.DigitalType.AudioInfo(sInfo[Channel].AudioType[a], Convert.ToInt32(sInfo[Channel].AudioPID[a]), sInfo[Channel].AudioDescript[a]));
                        tProgramInfo.CurrentAudioIndex = 0;
                        // A return of 0 means success; any other value logs "Set program error"
                        // and leaves ChannelNow unchanged.
                        if (satelliteTV.setProgram(tProgramInfo) == 0)
                        {
                            // LastChannel is updated before ChannelNow so Backspace returns to the
                            // previous channel. Re-tuning the same channel, as tmCheckCACIfile
                            // does, makes both equal.
                            LastChannel = ChannelNow;
                            ChannelNow = Channel;
                            // Volume and colour are kept per channel.
                            satelliteTV.setVolume(sInfo[Channel].volume);
                            InitWindow.StartForm.sliVolume.Value = sInfo[Channel].volume;
                            satelliteTV.setColorControl(sInfo[Channel].VideoBrightness, sInfo[Channel].VideoHueCb, sInfo[Channel].VideoHueCr, sInfo[Channel].VideoContrast, sInfo[Channel].VideoSaturation);

                            // In channel preview the aspect mode is left alone. Otherwise
                            // KeepRatioType 1 keeps the ratio, 3 forces 4:3, 4 forces 16:9 and any
                            // other value allows a free ratio.
                            if (!isChannelPreviewMode)
                            {
                                switch (sInfo[Channel].KeepRatioType)
                                {
                                    case 1: RatioKeep(); break;
                                    case 3: Ratio43(); break;
                                    case 4: Ratio169(); break;
                                    default: RatioFree(); break;
                                }
                            }

                            // A scrambled channel shows its picture over the video and is muted; a
                            // radio channel shows the radio picture. Neither can be snapshot.
                            // Leaving a scrambled channel for a clear one undoes that mute.
                            if (!sInfo[Channel].IsScrambled && LastChannel >= 0 && LastChannel < sInfo.Length && sInfo[LastChannel].IsScrambled)
                                this.Mute(-1);
                            // A channel counts as still when it is scrambled, or when it is radio
                            // (no video PID but at least one audio track). A channel with neither
                            // video nor audio matches neither branch, so pbTop and plTV keep their
                            // previous visibility.
                            bool still = sInfo[Channel].IsScrambled || (sInfo[Channel].VideoPID == 0 && sInfo[Channel].TotalAudioCount != 0);
                            if (still)
                            {
                                // The still picture is copied to plTV's bounds so it covers
                                // exactly the video area.
                                pbTop.ImageLocation = InitWindow.UIFolder + (sInfo[Channel].IsScrambled ? "\\Scrambled.png" : "\\Radio.png");
                                pbTop.Left = plTV.Left;
                                pbTop.Top = plTV.Top;
                                pbTop.Width = plTV.Width;
                                pbTop.Height = plTV.Height;
                                pbTop.Visible = true;
                                plTV.Visible = false;
                                if (sInfo[Channel].IsScrambled)
                                {
                                    this.Mute(1);
                                    // A CI module descrambles the channel once it has the CA data:
                                    // tmCheckCACIfile re-applies the program then.
                                    if (InitWindow.MainPanel.DeviceIs[DeviceID].CACI_DVBS)
                                        tmCheckCACIfile.Enabled = true;
                                }
                            }
                            else if (sInfo[Channel].VideoPID != 0)
                            {
                                pbTop.Visible = false;
                                plTV.Visible = true;
                            }
                            // Snapshot is offered only for channels with a picture; the teletext
                            // and subtitle controls below follow whether the channel carries those
                            // PIDs.
                            SetIcon(ControlForm.imSnapshot, still ? "snapshot_D" : "snapshot", !still);
                            msiSnapshot.Enabled = !still;
                            SetIcon(ControlForm.imTeletext, sInfo[Channel].TeletextPID == 0 ? "Teletext_D" : "Teletext", sInfo[Channel].TeletextPID != 0);
                            msiTeletext.Visible = sInfo[Channel].TeletextPID != 0;
                            SetIcon(ControlForm.imSubtitle, sInfo[Channel].SubtitlePID == 0 ? "Subtitle_D" : "Subtitle", sInfo[Channel].SubtitlePID != 0);
                            msiSubtitle.Visible = sInfo[Channel].SubtitlePID != 0;
                            // Time shifting needs a clear video channel (VideoType 1 is not
                            // supported on DVB-S, see TimeShiftingFunction).
                            bool ts = !(sInfo[Channel].VideoType == 1 || sInfo[Channel].IsScrambled || sInfo[Channel].VideoPID == 0);
                            SetIcon(ControlForm.imTimeShifting, ts ? "TimeShifting" : "TimeShifting_D", ts);
                            msiTimeShifting.Visible = ts;

                            // The displayed number is 1-based, and trailing NUL characters from
                            // the fixed-length name are trimmed. For example, index 4 named
                            // "News\0\0" gives "5 - News".
                            ChannelMessage = (Channel + 1).ToString() + " - " + sInfo[Channel].CHName.Trim(new char[] { '\0' });
                            InitWindow.StartForm.lbChannel.Content = ChannelMessage;
                            // A running OSD timer is restarted so the new name gets the full time.
                            this.ShowOSD(ChannelMessage);
                            // ShowOSD only enables the timer; disabling and re-enabling it
                            // restarts the count for a timer that is already running.
                            if (OSDtimer.Enabled)
                            {
                                OSDtimer.Enabled = false;
                                OSDtimer.Enabled = true;
                            }
                            tmShowEPG.Enabled = true;
                            return true;
                        }
                        InitWindow.MainPanel.WriteErrorMessage("Set program error");
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                InitWindow.MainPanel.WriteErrorMessage("STV Switch channel error: " + e.Message);
            }
            // Reached when the guard at the top or the parental/mode check refuses the switch, and
            // after an exception.
            InitWindow.MainPanel.WriteErrorMessage("STV Switch channel II error");
            return false;
        }

        /// <summary>Loads a control-bar icon from UI\TVR; a missing file leaves the old one.</summary>
        private void SetIcon(System.Windows.Controls.Image im, string name, bool enabled)
        {
            try
            {
                // The icon path is absolute under UIFolder\TVR; a load failure is logged, and
                // IsEnabled is still applied below.
                im.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(InitWindow.UIFolder + "\\TVR\\" + name + ".png", UriKind.Absolute));
            }
            catch (Exception e)
            {
                InitWindow.MainPanel.WriteErrorMessage("STV icon " + name + ": " + e.Message);
            }
            im.IsEnabled = enabled;
        }

        public void ChannelUp()
        {
            // Channel up is ignored while capturing or time shifting.
            if (isCaptureMode || isTSMode)
                return;
            if (sInfo.Length > 0 && ChannelNow != -1)
            {
                int nextChannel = ChannelNow, oldChannel = ChannelNow;
                do
                {
                    // The modulo wraps past the end; for example, with 10 channels, ChannelNow 9
                    // steps to 0.
                    nextChannel = (nextChannel + 1) % sInfo.Length;
                }
                while (!SwitchChannel(nextChannel) && nextChannel != oldChannel);
            }
        }

        public void ChannelDown()
        {
            if (sInfo.Length > 0 && ChannelNow != -1)
            {
                int nextChannel = ChannelNow, oldChannel = ChannelNow;
                do
                {
                    // Stepping below 0 wraps to the last channel.
                    nextChannel--;
                    if (nextChannel < 0)
                        nextChannel = sInfo.Length - 1;
                }
                while (!SwitchChannel(nextChannel) && nextChannel != oldChannel);
            }
        }

        /// <summary>
        /// The channel passes the scramble, TV/radio and favourite filter pairs and the DiSEqC
        /// port filter (bDiseqc1..4, set by the channel-list setup).
        /// </summary>
        public bool CheckChannelType(int index)
        {
            // Each pair rejects a channel whose kind has its flag cleared; for example, a clear
            // channel fails when bCLNotScramble is false.
            if ((sInfo[index].IsScrambled && !bCLScramble) || (!sInfo[index].IsScrambled && !bCLNotScramble))
                return false;
            if ((!sInfo[index].IsRadio && !bCLTV) || (sInfo[index].IsRadio && !bCLRadio))
                return false;
            if ((sInfo[index].BeFavorite && !bCLFavorite) || (!sInfo[index].BeFavorite && !bCLNotFavorite))
                return false;
            // A DiseqcIndex outside 1 to 4 is not filtered by port; the index passed in must
            // already be inside sInfo.
            switch (sInfo[index].DiseqcIndex)
            {
                case 1: return bDiseqc1;
                case 2: return bDiseqc2;
                case 3: return bDiseqc3;
                case 4: return bDiseqc4;
            }
            return true;
        }

        /// <summary>Rebuilds the channel list window from the filters (the same test as CheckChannelType).</summary>
        public void SetChannelList()
        {
            // A column is 25 wide only when both kinds of its filter pair are shown, because
            // otherwise every row would show the same value. The frequency column is always
            // hidden.
            ChannelListWindow.gcScramble.Width = (bCLScramble && bCLNotScramble) ? 25 : 0;
            ChannelListWindow.gcTV.Width = (bCLTV && bCLRadio) ? 25 : 0;
            ChannelListWindow.gcFavorite.Width = (bCLFavorite && bCLNotFavorite) ? 25 : 0;
            ChannelListWindow.gcFreq.Width = 0;

            ChannelListWindow.lvChannel.Items.Clear();
            for (int i = 0; i < sInfo.Length; i++)
            {
                if (CheckChannelType(i))
                {
                    // Numbers are shown 1-based from IndexNum.
                    ChannelListWindow.lvChannel.Items.Add(new PanelForm.ChannelListData()
                    {
                        IndexNum = sInfo[i].IndexNum + 1,
                        IsScrambled = sInfo[i].IsScrambled,
                        IsRadio = !sInfo[i].IsRadio,
                        BeFavorite = sInfo[i].BeFavorite,
                        CHName = sInfo[i].CHName,
                        Freq = sInfo[i].Frequency
                    });
                }
            }
        }

        /// <summary>
        /// Shows the channel list (CHListForm, or the OEM ChannelListWindow docked left) and
        /// restarts its hide timer; not in preview, capture or time-shift mode.
        /// </summary>
        public void ShowCHList()
        {
            if (!isChannelPreviewMode && !isCaptureMode && !isTSMode && sInfo.Length > 0)
            {
                // Outside OEM builds the list is CHListForm, placed 50 px below the top inside the
                // border. In OEM builds ChannelListWindow is positioned only when it is parked
                // (Top below -500), docked to the left of this window with the same height.
                if (!InitWindow.MainPanel.isOEM)
                {
                    setCHList(ChannelNow);
                    CHListForm.Left = (this.Left + BorderWidth) / InitWindow.MainPanel.DPI;
                    CHListForm.Top = (this.Top + BorderWidth + 50) / InitWindow.MainPanel.DPI;
                    CHListForm.Visibility = System.Windows.Visibility.Visible;
                }
                else if (ChannelListWindow.Top < -500)
                {
                    double tLeft = this.Left / InitWindow.MainPanel.DPI - Convert.ToInt32(ChannelListWindow.Width);
                    if (tLeft < 0)
                        tLeft = this.Left;
                    ChannelListWindow.Left = tLeft;
                    ChannelListWindow.Top = this.Top / InitWindow.MainPanel.DPI;
                    ChannelListWindow.Height = this.Height / InitWindow.MainPanel.DPI;
                    ChannelListWindow.Visibility = System.Windows.Visibility.Visible;
                }
                // Disabling and re-enabling restarts the hide delay on every call.
                CHListTimer.Enabled = false;
                CHListTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Fills CHListForm: with more than 11 channels it is a wrapping wheel with index in the
        /// middle slot (5) and five neighbours on each side; otherwise every channel has a slot.
        /// </summary>
        public void setCHList(int index)
        {
            if (ChannelListType != -1)
                return;
            if (sInfo.Length > 11)
            {
                for (int slot = 0; slot < 11; slot++)
                {
                    // The double modulo keeps the index non-negative, because C# % can return a
                    // negative result. For example, with 20 channels, index 2 and slot 0: ((2 - 5)
                    // % 20 + 20) % 20 = 17.
                    int tIndex = ((index + slot - 5) % sInfo.Length + sInfo.Length) % sInfo.Length;
                    CHListForm.CHListLabel[slot].Content = sInfo[tIndex].CHNum + " " + sInfo[tIndex].CHName;
                    CHListForm.CHListLabel[slot].Foreground = System.Windows.Media.Brushes.Black;
                    CHListForm.lbIndex[slot] = tIndex;
                }
                CHListForm.SelectedChannel = index;
                CHListForm.canWheel = true;
            }
            else
            {
                CHListForm.canWheel = false;
                for (int i = 0; i < sInfo.Length; i++)
                {
                    CHListForm.CHListLabel[i].Content = sInfo[i].CHNum + " " + sInfo[i].CHName;
                    CHListForm.CHListLabel[i].Foreground = System.Windows.Media.Brushes.Black;
                    CHListForm.lbIndex[i] = sInfo[i].IndexNum;
                }
                // Each row is 25 high; for example, 8 channels give a height of 200.
                CHListForm.Height = sInfo.Length * 25;
                CHListForm.SelectedChannel = ChannelNow;
            }
        }

        /// <summary>
        /// Wheel notches move a pending offset from ChannelNow (skipping filtered channels) and
        /// restart tmWheel, whose tick tunes it.
        /// </summary>
        private void STVForm_MouseWheel(object sender, MouseEventArgs e)
        {
            try
            {
                // Without a tuned channel or channels there is no base for the offset.
                if (ChannelNow < 0 || sInfo.Length == 0)
                    return;
                // Each wheel event moves one channel in the direction of Delta, whatever its size.
                int step = e.Delta > 0 ? 1 : -1;
                do
                {
                    offect += step;
                    // Past the end, the offset jumps so the target is channel 0; below 0, it jumps
                    // to the last channel. For example, with 10 channels and ChannelNow 8, offsets
                    // 1 and then 2 target channel 9 and then channel 0 (offect -8).
                    if (ChannelNow + offect > sInfo.Length - 1)
                        offect = -ChannelNow;
                    if (ChannelNow + offect < 0)
                        offect = sInfo.Length - ChannelNow - 1;
                    // Returning to offset 0 means the target is the current channel again, so
                    // nothing is shown. This also ends the loop when every other channel is
                    // filtered out.
                    if (offect == 0)
                        return;
                } while (!CheckChannelType(ChannelNow + offect));

                // Only the pending channel is announced here; tuning waits for tmWheel.
                ShowOSD(sInfo[ChannelNow + offect].CHNum + " - " + sInfo[ChannelNow + offect].CHName);
                tmWheel.Enabled = false;
                tmWheel.Enabled = true;
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("STVForm_MouseWheel error:" + ex.Message);
            }
        }

        public void SaveSettingToFile()
        {
            try
            {
                // Writes only the current channel's record, and only when DVBS.ini already exists;
                // errors are logged.
                if (File.Exists(InitWindow.SettingFolder + "\\ChannelTable\\DVBS.ini") && ChannelNow != -1)
                    ChannelConfig.setRecord(InitWindow.SettingFolder, "\\ChannelTable\\DVBS.ini", false, sInfo[ChannelNow]);
            }
            catch (Exception e)
            {
                InitWindow.MainPanel.WriteErrorMessage("STV SaveSettingToFile error: " + e.Message);
            }
        }

        public void SaveAllSettingToFile()
        {
            try
            {
                // Writes the whole table to DVBS.ini.
                ChannelConfig.setRecord(InitWindow.SettingFolder, "\\ChannelTable\\DVBS.ini", false, sInfo);
            }
            catch (Exception e)
            {
                InitWindow.MainPanel.WriteErrorMessage("STV SaveAllSettingToFile error: " + e.Message);
            }
        }
        #endregion

        #region Status
        /// <summary>
        /// Live, Capture, ChannelPreview and TimeShifting set the mode flags so that one of them is
        /// true and set the control bar, menu, status text and context menu for it; Teletext,
        /// Subtitle, EPG and MultiView flip their own flag; Snapshot changes nothing.
        /// </summary>
        public void UpdateSTVStatus(eSTVStatus StatusMode)
        {
            // The tuner number is appended only when the device has more than one digital tuner;
            // for example, StunerID 1 gives " #2".
            string multi = InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo.Count > 1 ? " #" + (StunerID + 1).ToString() : string.Empty;
            string live = Utility.GetLanuageString("STV", "STV") + multi + " - " + Utility.GetLanuageString("Live", "Live");
            ContextMenuStrip menu = null;
            switch (StatusMode)
            {
                case eSTVStatus.Live:
                    isLiveMode = true; isCaptureMode = false; isTSMode = false; isChannelPreviewMode = false;
                    // Guide collection runs only in live mode; the capture, time-shift and preview
                    // branches turn it off.
                    satelliteTV.setEPGStatus(true);
                    InitWindow.StartForm.EnableDigitalItem();
                    if (sInfo.Length > 0 && ChannelNow != -1)
                    {
                        // For a channel that cannot time shift, the icon is left as SwitchChannel
                        // set it.
                        if (sInfo[ChannelNow].VideoType != 1 && !sInfo[ChannelNow].IsScrambled && sInfo[ChannelNow].VideoPID != 0)
                        {
                            SetIcon(ControlForm.imTimeShifting, "TimeShifting", true);
                            msiTimeShifting.Enabled = true;
                        }
                        SetIcon(ControlForm.imTeletext, sInfo[ChannelNow].TeletextPID == 0 ? "Teletext_D" : "Teletext", sInfo[ChannelNow].TeletextPID != 0);
                        msiTeletext.Enabled = sInfo[ChannelNow].TeletextPID != 0;
                        SetIcon(ControlForm.imSubtitle, sInfo[ChannelNow].SubtitlePID == 0 ? "Subtitle_D" : "Subtitle", sInfo[ChannelNow].SubtitlePID != 0);
                        msiSubtitle.Enabled = sInfo[ChannelNow].SubtitlePID != 0;
                    }
                    SetIcon(ControlForm.imCapture, "Capture", true);
                    ControlForm.imCapture.ToolTip = Utility.GetLanuageString("Capture", "Capture");
                    SetIcon(ControlForm.imChannelPreview, "ChannelPreview", true);
                    SetIcon(ControlForm.imSap, "SAP", true);
                    SetIcon(ControlForm.imSnapshot, "Snapshot", true);
                    SetIcon(ControlForm.imChannelUp, "ChannelUp", true);
                    SetIcon(ControlForm.imChannelDown, "ChannelDown", true);
                    SetIcon(ControlForm.imRatio, "Ratio", true);
                    SetIcon(ControlForm.imEPG, "EPG", true);
                    SetIcon(ControlForm.imRecall, "Recall", true);
                    msiCapture.Enabled = msiChannelPreview.Enabled = msiSap.Enabled = msiSnapshot.Enabled = msiChannelUp.Enabled = msiChannelDown.Enabled = true;
                    StatusMessage = live;
                    // The context menu is chosen here but applied at the end of the method.
                    menu = isMultiViewMode ? cmsStopMultiView : cmsMain;
                    break;
                case eSTVStatus.Capture:
                case eSTVStatus.TimeShifting:
                    // Capture and time shift share one branch, and the capture flag picks the
                    // differences. In capture the ratio and subtitles stay usable; in time shift
                    // only the time-shift control stays enabled.
                    bool capture = StatusMode == eSTVStatus.Capture;
                    isLiveMode = false; isCaptureMode = capture; isTSMode = !capture; isChannelPreviewMode = false;
                    satelliteTV.setEPGStatus(false);
                    // Only time shift disables the StartForm's digital items.
                    if (!capture)
                        InitWindow.StartForm.DisableDigitalTSItem();
                    SetIcon(ControlForm.imTimeShifting, capture ? "TimeShifting_D" : "TimeShifting_on", !capture);
                    SetIcon(ControlForm.imCapture, capture ? "Capture_ON" : "Capture_D", capture);
                    SetIcon(ControlForm.imChannelPreview, "ChannelPreview_D", false);
                    SetIcon(ControlForm.imTeletext, "Teletext_D", false);
                    SetIcon(ControlForm.imSap, "SAP_D", false);
                    SetIcon(ControlForm.imSnapshot, "Snapshot_D", false);
                    SetIcon(ControlForm.imChannelUp, "ChannelUp_D", false);
                    SetIcon(ControlForm.imChannelDown, "ChannelDown_D", false);
                    SetIcon(ControlForm.imRatio, capture ? "Ratio" : "Ratio_D", capture);
                    SetIcon(ControlForm.imEPG, "EPG", true);
                    SetIcon(ControlForm.imRecall, "Recall_D", false);
                    if (capture)
                        ControlForm.imCapture.ToolTip = Utility.GetLanuageString("StopCapture", "Stop Capture");
                    else
                        SetIcon(ControlForm.imSubtitle, "Subtitle_D", false);
                    msiTimeShifting.Enabled = !capture;
                    msiCapture.Enabled = capture;
                    msiSubtitle.Enabled = capture;
                    msiChannelPreview.Enabled = msiTeletext.Enabled = msiSap.Enabled = msiSnapshot.Enabled = msiChannelUp.Enabled = msiChannelDown.Enabled = false;
                    StatusMessage = capture ? Utility.GetLanuageString("Capture", "Capture") : Utility.GetLanuageString("Timeshifting", "Time shifting");
                    menu = capture ? cmsStopCapture : cmsTimeShifting;
                    break;
                case eSTVStatus.ChannelPreview:
                    isLiveMode = false; isCaptureMode = false; isTSMode = false; isChannelPreviewMode = true;
                    satelliteTV.setEPGStatus(false);
                    StatusMessage = Utility.GetLanuageString("ChannelPreview", "Channel Preview");
                    menu = cmsStopChannelPreview;
                    break;
                case eSTVStatus.Teletext:
                    // Only the flag and its icon change here; SetTeletext makes the tuner call and
                    // invokes this after it succeeds. The return skips the status label and
                    // context-menu update at the end.
                    isTeletextMode = !isTeletextMode;
                    SetIcon(ControlForm.imTeletext, isTeletextMode ? "Teletext_ON" : "Teletext", true);
                    if (!InitWindow.MainPanel.isOEM)
                    {
                        // Outside OEM builds the control bar swaps its normal button panel for the
                        // teletext colour-key panel and back.
                        ControlForm.dpFunction.Visibility = isTeletextMode ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Visible;
                        ControlForm.dpTSFunction.Visibility = System.Windows.Visibility.Hidden;
                        ControlForm.dpTTFunction.Visibility = isTeletextMode ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
                    }
                    ShowOSD(isTeletextMode ? Utility.GetLanuageString("TeletextOn", "Teletext On") : Utility.GetLanuageString("TeletextOff", "Teletext Off"));
                    return;
                case eSTVStatus.Subtitle:
                    isSubtitleMode = !isSubtitleMode;
                    SetIcon(ControlForm.imSubtitle, isSubtitleMode ? "Subtitle_ON" : "Subtitle", true);
                    ShowOSD(isSubtitleMode ? Utility.GetLanuageString("SubtitleOn", "Subtitle On") : Utility.GetLanuageString("SubtitleOff", "Subtitle Off"));
                    return;
                case eSTVStatus.EPG:
                    // Only the flag is toggled; nothing on screen changes here.
                    isEPGMode = !isEPGMode;
                    return;
                case eSTVStatus.MultiView:
                    // While multi-view is on, channel navigation, preview, recall and time shift
                    // are disabled; leaving restores the live status text.
                    isMultiViewMode = !isMultiViewMode;
                    string state = isMultiViewMode ? "_D" : string.Empty;
                    SetIcon(ControlForm.imChannelPreview, "ChannelPreview" + state, !isMultiViewMode);
                    SetIcon(ControlForm.imChannelUp, "ChannelUp" + state, !isMultiViewMode);
                    SetIcon(ControlForm.imChannelDown, "ChannelDown" + state, !isMultiViewMode);
                    SetIcon(ControlForm.imRecall, "Recall" + state, !isMultiViewMode);
                    SetIcon(ControlForm.imTimeShifting, "TimeShifting" + state, !isMultiViewMode);
                    msiChannelPreview.Enabled = msiChannelUp.Enabled = msiChannelDown.Enabled = !isMultiViewMode;
                    StatusMessage = isMultiViewMode ? Utility.GetLanuageString("MultiViewOn", "Multi-view now") : live;
                    if (isMultiViewMode)
                        InitWindow.MainPanel.CheckTopMost();
                    menu = isMultiViewMode ? cmsStopMultiView : cmsMain;
                    break;
                case eSTVStatus.Snapshot:
                    return;
            }
            // Reached only by Live, Capture, TimeShifting, ChannelPreview and MultiView.
            InitWindow.StartForm.lbStatus.Content = StatusMessage;
            if (!InitWindow.MainPanel.isHideBar)
                TopPanel.ContextMenuStrip = menu;
        }
        #endregion

        #region OSD, EPG, marquee
        /// <summary>
        /// Shows text in the OSD window (size and place are percentages of this window) and starts
        /// its hide timer; nothing while hidden, with OSD off or while ShowMessage is false.
        /// </summary>
        public void ShowOSD(string text)
        {
            if (this.Visible && InitWindow.MainPanel.ShowOSD && ShowMessage)
            {
                OSDForm.tbOSD.Text = string.Empty;
                if (Height > 0)
                    OSDForm.tbOSD.FontSize = (this.Height * InitWindow.MainPanel.OSDSize) / 100;
                OSDForm.tbOSD.Text = text;
                // For example, Left 100, BorderWidth 4, Width 640, OSDX 5 and DPI 1 put the OSD at
                // 100 + 4 + 32 = 136.
                OSDForm.Left = (Left + BorderWidth + (Width * InitWindow.MainPanel.OSDX / 100)) / InitWindow.MainPanel.DPI;
                OSDForm.Top = (Top + BorderWidth + (Height * InitWindow.MainPanel.OSDY / 100)) / InitWindow.MainPanel.DPI;
                // The width runs to the right border; if that is not positive, the window width is
                // used instead.
                double tWidth = (Width - BorderWidth + Left) / InitWindow.MainPanel.DPI - Convert.ToInt32(OSDForm.Left);
                OSDForm.Width = tWidth > 0 ? tWidth : Width;
                // The window is 1.3 times the font size high, for one line of text.
                OSDForm.Height = OSDForm.tbOSD.FontSize * 1.3;
                // The OSD does not reach below the video window.
                if (OSDForm.Height + OSDForm.Top - this.Top - this.Height > 0)
                    OSDForm.Height = ((this.Top + this.Height) / InitWindow.MainPanel.DPI) - OSDForm.Top;
                // The background image is used only when the file exists.
                if (File.Exists(InitWindow.UIFolder + "\\TVR\\ControlBar.png"))
                    OSDForm.imBack.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(InitWindow.UIFolder + "\\TVR\\ControlBar.png", UriKind.Absolute));
                OSDtimer.Enabled = true;
            }
        }

        /// <summary>Shows the current programme (start, duration, title, and the text in transparent mode) above the control bar.</summary>
        private void ShowEPG(string[] content)
        {
            if (this.Visible && InitWindow.MainPanel.ShowOSD && ShowMessage)
            {
                EPGForm.tbOSD.Text = string.Empty;
                if (this.Height > 0)
                    EPGForm.tbOSD.FontSize = (this.Height * InitWindow.MainPanel.OSDSize) / 250;
                EPGForm.Width = this.Width - BorderWidth * 2 > 0 ? (this.Width - BorderWidth * 2) / InitWindow.MainPanel.DPI : 0;
                if (InitWindow.MainPanel.isTranspatent)
                {
                    // In transparent mode the window is six font sizes high and also shows the
                    // event text on a second line. Otherwise it is two high and shows start,
                    // duration and title only. content must have four entries in the first case.
                    EPGForm.Height = EPGForm.tbOSD.FontSize * 6;
                    EPGForm.tbOSD.Text = "  " + content[0] + "    " + content[1] + "    " + content[2] + Environment.NewLine + "  " + content[3];
                }
                else
                {
                    EPGForm.Height = EPGForm.tbOSD.FontSize * 2;
                    EPGForm.tbOSD.Text = "  " + content[0] + "    " + content[1] + "    " + content[2];
                }
                EPGForm.Left = (this.Left + BorderWidth) / InitWindow.MainPanel.DPI;
                // The panel sits directly above the control bar.
                EPGForm.Top = (this.Top + this.Height - BorderWidth) / InitWindow.MainPanel.DPI - ControlForm.Height - EPGForm.Height;
                tmHideEPG.Enabled = true;
            }
        }

        public int ReregistryEPGCallback()
        {
            // The field-held delegate is registered rather than a new one; the tuner's return
            // value is passed back unchanged.
            return satelliteTV.regEPGCallback(pEPG_Callback);
        }

        /// <summary>
        /// Stores one guide event in the shared EPGData/EPGDataStatus tables (by service, then
        /// event ID), while InitWindow.isSEPGOn; with a code page set, title and text are converted
        /// from it.
        /// </summary>
        private static void EPG_Callback(TalviVel.GC.DigitalType.EPG_DATA data)
        {
            // Static because the delegate is created in a field initializer, which cannot refer to
            // instance members; it works only on the shared tables.
            if (!InitWindow.isSEPGOn)
                return;
            // Keyed by ProgramNumber, which GetCurrentEPG matches against the channel's ServiceID.
            int program = (int)data.ProgramNumber;
            if (!EPGData.ContainsKey(program))
            {
                // Both tables gain the service together, so EPGDataStatus always has the same
                // services as EPGData.
                EPGData.Add(program, new SortedDictionary<int, TalviVel.GC.DigitalType.EPG_DATA>());
                EPGDataStatus.Add(program, new SortedDictionary<int, int>());
            }
            // A repeated event ID is ignored, and the first copy received is kept.
            if (!EPGData[program].ContainsKey((int)data.EventID))
            {
                try
                {
                    if (InitWindow.MainPanel.Codepage != -1)
                    {
                        // The strings are encoded with the configured code page and then converted
                        // to Unicode. If the conversion or the Add throws, the event is dropped
                        // silently.
                        Encoding cp = Encoding.GetEncoding(InitWindow.MainPanel.Codepage);
                        data.EventText = Encoding.Unicode.GetString(Encoding.Convert(cp, Encoding.Unicode, cp.GetBytes(data.EventText)));
                        data.EventTitle = Encoding.Unicode.GetString(Encoding.Convert(cp, Encoding.Unicode, cp.GetBytes(data.EventTitle)));
                    }
                    EPGData[program].Add((int)data.EventID, data);
                    // Every new event starts with status -1.
                    EPGDataStatus[program].Add((int)data.EventID, -1);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Fills EPGProgram (start, duration, title, text) with the current channel's event that
        /// runs now (today, started by 30 s from now, ending later than 30 s from now).
        /// </summary>
        public void GetCurrentEPG()
        {
            // Cleared first so a channel without a current event shows no stale programme.
            Array.Clear(EPGProgram, 0, 4);
            if (sInfo.Length <= 0 || ChannelNow < 0)
                return;
            int serviceId = Convert.ToInt32(sInfo[ChannelNow].ServiceID);
            if (!EPGData.ContainsKey(serviceId))
                return;
            DateTime now = DateTime.Now;
            System.Globalization.CultureInfo enCulture = new System.Globalization.CultureInfo("en-US");
            // Clearing the flag makes EPG_Callback return at once, so the tables are not changed
            // during the foreach. Events that arrive meanwhile are not stored.
            InitWindow.isSEPGOn = false;
            foreach (int key in EPGData[serviceId].Keys)
            {
                try
                {
                    TalviVel.GC.DigitalType.EPG_DATA ev = EPGData[serviceId][key];
                    // The local date and time are parsed with en-US rules, then
                    // InitWindow.TimeZoneOffset (h:m:s) is added.
                    DateTime eventDay = Convert.ToDateTime(ev.LocalDate + " " + ev.LocalTime, enCulture).Add(TimeSpan.Parse(InitWindow.TimeZoneOffset));
                    // Events are scanned in event-ID order and the first match wins. For example,
                    // at 20:00:00 an event at 19:30 lasting 1:00:00 matches (it started before
                    // 20:00:30 and ends at 20:30). An event starting at 20:00:20 also matches, but
                    // one ending at 20:00:20 does not.
                    if (eventDay.Date.Subtract(DateTime.Today).Days == 0 &&
                        eventDay.Subtract(now) < TimeSpan.Parse("0:0:30") &&
                        eventDay.Add(TimeSpan.Parse(ev.DurTime)) > now.AddSeconds(30))
                    {
                        EPGProgram[0] = eventDay.ToString();
                        EPGProgram[1] = ev.DurTime;
                        EPGProgram[2] = ev.EventTitle;
                        EPGProgram[3] = ev.EventText;
                        break;
                    }
                }
                catch (Exception e)
                {
                    // A record that fails to parse is logged and skipped, and the scan continues.
                    InitWindow.MainPanel.WriteErrorMessage("DVBS GetCurrentEPG error:" + e.Message);
                }
            }
            // The flag is set again whether or not an event was found.
            InitWindow.isSEPGOn = true;
        }

        public void StartMarquee()
        {
            // The ticker uses the OSD's current font size.
            ScrollForm.tbScrollText.FontSize = OSDForm.tbOSD.FontSize;
            ScrollForm.Left = this.Left / InitWindow.MainPanel.DPI;
            ScrollForm.Top = (this.Top + BorderWidth) / InitWindow.MainPanel.DPI;
            // The text starts just past the right edge and scrolls in.
            ScrollForm.tbScrollText.Margin = new System.Windows.Thickness(ScrollForm.ActualWidth, 0, 0, 0);
            ScrollForm.Height = ScrollForm.tbScrollText.FontSize * 1.3;
            // As in ShowOSD, the height is clipped so the ticker ends at the video window's
            // bottom.
            if (ScrollForm.Height + ScrollForm.Top - this.Top - this.Height > 0)
                ScrollForm.Height = ((this.Top + this.Height) / InitWindow.MainPanel.DPI) - ScrollForm.Top;
            // Both ticker counters restart before the scroll timer runs.
            InitWindow.MainPanel.CountNow = 0;
            TextCount = 0;
            ScrollForm.ScrollTimer.Start();
        }

        public void StopMarquee()
        {
            ScrollForm.ScrollTimer.Stop();
            // Parked at -1000 so TVForm_LocationChanged does not move it while it is hidden.
            ScrollForm.Left = -1000;
            ScrollForm.Top = -1000;
        }

        /// <summary>MarqueeType 0: the text itself, 1: a file with one line per ticker text, 2: none.</summary>
        public void SetMarqueeText(string content)
        {
            switch (InitWindow.MainPanel.MarqueeType)
            {
                case 0:
                    MarqueeText.Clear();
                    MarqueeText.Add(content);
                    TextCount = 0;
                    break;
                case 1:
                    if (File.Exists(content))
                    {
                        MarqueeText.Clear();
                        using (StreamReader reader = new StreamReader(content, Encoding.Default))
                        {
                            // Each line becomes one ticker text, read with Encoding.Default (the
                            // system's ANSI code page). A missing file leaves the previous texts
                            // in place.
                            while (!reader.EndOfStream)
                                MarqueeText.Add(reader.ReadLine());
                        }
                    }
                    break;
                case 2:
                    MarqueeText.Clear();
                    TextCount = 0;
                    break;
            }
        }
        #endregion

        #region Teletext, subtitle, audio
        /// <summary>Toggles teletext (needs a teletext PID); the display mode comes from "TeletextMode".</summary>
        public bool SetTeletext()
        {
            if (satelliteTV != null && ChannelNow != -1 && sInfo.Length > 0)
            {
                // Switching off goes to the tuner first; the flag changes through UpdateSTVStatus
                // only when the call returns 0, and a failure returns false without a message.
                if (isTeletextMode)
                {
                    if (satelliteTV.setTeletextStatus(false) == 0)
                    {
                        UpdateSTVStatus(eSTVStatus.Teletext);
                        return true;
                    }
                }
                else if (sInfo[ChannelNow].TeletextPID == 0)
                {
                    ShowOSD(Utility.GetLanuageString("NoTeletext", "No Teletext"));
                }
                else if (satelliteTV.setTeletextStatus(true) == 0)
                {
                    // For CountryCode 61 the blue key is selected right after teletext starts.
                    if (InitWindow.MainPanel.CountryCode == 61)
                        satelliteTV.selBlueKey();
                    // The display mode is read from the registry; an absent value becomes false
                    // through Convert.ToBoolean.
                    RegistryKey RK = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (RK != null)
                        satelliteTV.setTTDisplayMode(Convert.ToBoolean(RK.GetValue("TeletextMode")));
                    UpdateSTVStatus(eSTVStatus.Teletext);
                    return true;
                }
                else
                {
                    ShowOSD(Utility.GetLanuageString("SetTeletextFail", "Set Teletext fail"));
                }
            }
            return false;
        }

        /// <summary>
        /// Toggles subtitles; with CountryCode 61 they come from teletext page 801 instead of a
        /// subtitle PID.
        /// </summary>
        public bool SetSubtitle()
        {
            if (satelliteTV == null)
                return false;
            // In this branch no channel or PID is checked, because subtitles are read from
            // teletext.
            if (InitWindow.MainPanel.CountryCode == 61)
            {
                if (!isSubtitleMode)
                {
                    if (satelliteTV.setTeletextStatus(true) == 0)
                    {
                        UpdateSTVStatus(eSTVStatus.Subtitle);
                        // The page is set after the flag changes, and only when teletext started
                        // successfully.
                        satelliteTV.setTeletextCurPage(801);
                        return true;
                    }
                    ShowOSD(Utility.GetLanuageString("NoSubtitle", "No Subtitle"));
                }
                else
                {
                    // When switching off, the flag flips even if the tuner call fails.
                    satelliteTV.setTeletextStatus(false);
                    UpdateSTVStatus(eSTVStatus.Subtitle);
                }
            }
            else if (ChannelNow != -1 && sInfo.Length > 0)
            {
                if (sInfo[ChannelNow].SubtitlePID == 0)
                {
                    ShowOSD(Utility.GetLanuageString("NoSubtitle", "No Subtitle"));
                }
                else if (satelliteTV.setSubtitleStatus(!isSubtitleMode) == 0)
                {
                    UpdateSTVStatus(eSTVStatus.Subtitle);
                    return true;
                }
                else
                {
                    ShowOSD(Utility.GetLanuageString("SetSubtitleFail", "Set Subtitle Fail"));
                }
            }
            return false;
        }

        /// <summary>Switches to the channel's next audio track and keeps the choice in the channel table.</summary>
        public bool SetSAP()
        {
            if (satelliteTV != null && sInfo.Length > 0 && ChannelNow != -1)
            {
                if (sInfo[ChannelNow].TotalAudioCount > 1)
                {
                    // The index wraps after the last track; for example, with 3 tracks, index 2
                    // goes to 0.
                    int next = sInfo[ChannelNow].CurrentAudioIndex + 1;
                    if (next >= sInfo[ChannelNow].TotalAudioCount)
                        next = 0;
                    TalviVel.GC.DigitalType.AudioInfo audio = new TalviVel.GC.DigitalType.AudioInfo(sInfo[ChannelNow].AudioType[next], Convert.ToInt32(sInfo[ChannelNow].AudioPID[next]), sInfo[ChannelNow].AudioDescript[next]);
                    if (satelliteTV.setAudio(audio) != 0)
                    {
                        ShowOSD(Utility.GetLanuageString("SetAudioError", "Set audio error"));
                    }
                    else
                    {
                        // The new index is stored only after setAudio succeeds, and it is saved to
                        // DVBS.ini so the next SwitchChannel to this channel picks the same track.
                        sInfo[ChannelNow].CurrentAudioIndex = next;
                        // The track number shown is 1-based.
                        ShowOSD(Utility.GetLanuageString("Language", "Language") + " - " + (next + 1).ToString());
                        SaveSettingToFile();
                        return true;
                    }
                }
                else
                {
                    ShowOSD(Utility.GetLanuageString("NoSAP", "No SAP"));
                }
            }
            return false;
        }

        public void setRedKey()
        {
            // Colour keys reach the tuner only while teletext is on.
            if (isTeletextMode)
                satelliteTV.selRedKey();
        }

        public void setGreenKey()
        {
            if (isTeletextMode)
                satelliteTV.selGreenKey();
        }

        public void setYellowKey()
        {
            if (isTeletextMode)
                satelliteTV.selYellowKey();
        }

        public void setBlueKey()
        {
            if (isTeletextMode)
                satelliteTV.selBlueKey();
        }

        /// <summary>The CI module's message: it has written the CA data of the scrambled channel.</summary>
        static void CACI_Callback(int nIndex, int cmd)
        {
            // Only raises the shared flag; tmCheckCACIfile_Tick acts on it on the UI thread.
            isWriteFileFinish = true;
        }

        /// <summary>Once the CI module has its CA data, the scrambled channel is tuned again so it is descrambled.</summary>
        private void tmCheckCACIfile_Tick(object sender, EventArgs e)
        {
            if (isWriteFileFinish)
            {
                // The flag and timer are reset before re-tuning, so one message causes one
                // re-tune. SwitchChannel enables the timer again if the channel is still scrambled
                // on a CI device.
                isWriteFileFinish = false;
                tmCheckCACIfile.Enabled = false;
                SwitchChannel(ChannelNow);
            }
        }
        #endregion

        #region Snapshot
        /// <summary>
        /// Takes Count pictures Interval ms apart (0: the saved "SnapShotCount"/"SnapShotInterval")
        /// into "PicturePath"; a second call while shooting stops. Radio channels have no picture.
        /// </summary>
        public bool SnapShot(int Count, int Interval)
        {
            // Radio channels (no video PID, some audio) refuse to snapshot.
            if (sInfo.Length > 0 && ChannelNow != -1 && sInfo[ChannelNow].VideoPID == 0 && sInfo[ChannelNow].TotalAudioCount != 0)
                return false;
            if (!SnapShot_timer.IsEnabled)
            {
                // Count and Interval are passed by reference, so the saved defaults replace zero
                // values before they are used below.
                SnapFolder = ATVForm.SnapshotSettings(ref Count, ref Interval);
                // Interval is in milliseconds.
                SnapShot_timer.Interval = new TimeSpan(0, 0, 0, 0, Interval);
                totalcount = Count;
                snapshotcount = 0;
                // The first picture is taken at once and the timer takes the rest. For example,
                // Count 3 and Interval 500 give one picture now and two more 500 ms apart, after
                // which DoSnapshot stops the timer.
                DoSnapshot();
                if (Count > 1)
                    SnapShot_timer.IsEnabled = true;
            }
            else
            {
                // A call made while a burst is running stops it.
                SnapShot_timer.IsEnabled = false;
                ShowOSD(Utility.GetLanuageString("SnapshotStop", "Snapshot Stop"));
            }
            return false;
        }

        void SnapShot_timer_Tick(object sender, EventArgs e)
        {
            DoSnapshot();
        }

        /// <summary>One picture "yyyyMMdd_HHmmss_n" from the tuner (BMP), then saved in the chosen format.</summary>
        public void DoSnapshot()
        {
            // Nothing happens unless MainPanel.isShowSnapshot is set and a tuner exists.
            if (InitWindow.MainPanel.isShowSnapshot && satelliteTV != null)
            {
                // The en-US culture keeps the digits in the timestamp independent of the user's
                // locale; snapshotcount numbers the pictures within a burst.
                string fTemp = SnapFolder + "\\" + DateTime.Now.ToString("yyyyMMdd_HHmmss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + "_" + snapshotcount.ToString();
                // On a name clash "_1" is appended, and on a second clash "_1" again. For example,
                // "..._0" becomes "..._0_1" and then "..._0_1_1".
                if (File.Exists(fTemp + ".bmp"))
                {
                    fTemp += "_1";
                    if (File.Exists(fTemp + ".bmp"))
                        fTemp += "_1";
                }
                // The tuner writes a BMP. A non-zero result is shown (except in preview), logged,
                // and stops any running burst.
                int retval = satelliteTV.snapshot(fTemp + ".bmp");
                if (retval != 0)
                {
                    if (!isChannelPreviewMode)
                        ShowOSD(Utility.GetLanuageString("SnapshotFail", "Snapshot fail"));
                    InitWindow.MainPanel.WriteErrorMessage("Snapshot fail : " + retval.ToString());
                    SnapShot_timer.IsEnabled = false;
                    return;
                }
                try
                {
                    // The shutter sound is optional, and any playback error is ignored.
                    if (File.Exists(InitWindow.UIFolder + "\\snapshot.wav"))
                        new System.Media.SoundPlayer(InitWindow.UIFolder + "\\snapshot.wav").Play();
                }
                catch
                {
                }
                snapshotcount++;
                // The timer stops once the burst count is reached, including after the last timed
                // picture.
                if (snapshotcount >= totalcount)
                    SnapShot_timer.IsEnabled = false;
                // Bursts show progress, for example "2/3 Snapshot OK"; a single picture shows only
                // the text.
                ShowOSD((totalcount > 1 ? snapshotcount.ToString() + "/" + totalcount.ToString() + " " : string.Empty) + Utility.GetLanuageString("SnapshotOK", "Snapshot OK"));
                // Receives the path without an extension; the format conversion starts from the
                // BMP just written.
                DTVForm.ConvertFormat(fTemp);
            }
        }
        #endregion

        #region Window
        public void SetTopMost(bool isTop)
        {
            this.TopMost = isTop;
            // Both menu items show the state in red.
            msiTop.ForeColor = isTop ? Color.Red : Color.Black;
            msiTopmost.ForeColor = isTop ? Color.Red : Color.Black;
            try
            {
                SizeForm.imTop.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(InitWindow.UIFolder + (isTop ? "\\TVR\\Top.png" : "\\TVR\\Down.png"), UriKind.Absolute));
            }
            catch (Exception e)
            {
                InitWindow.MainPanel.WriteErrorMessage("STV SetTopMost image: " + e.Message);
            }
            RegistryKey RK = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            // The state is saved per viewer; for example, DeviceID 0 and StunerID 1 write
            // "01SOnTop".
            if (RK != null)
                RK.SetValue(DeviceID.ToString() + StunerID.ToString() + "SOnTop", isTop);
            InitWindow.MainPanel.CheckTopMost();
        }

        /// <summary>
        /// Preview: stops it. Gadget mode: 240x180 and 360x270 in turn. Otherwise maximized
        /// without borders and back.
        /// </summary>
        public void SetFullScreen()
        {
            if (isChannelPreviewMode)
            {
                StopChannelPreview();
            }
            else if (InitWindow.MainPanel.isGadgetMode)
            {
                // Gadget size toggles on the current width; any width other than 240 goes back to
                // 240x180.
                bool small = this.Width == 240;
                this.Width = small ? 360 : 240;
                this.Height = small ? 270 : 180;
            }
            else if (WindowState == FormWindowState.Normal)
            {
                // Borders are hidden before maximising, and the other screen-mode menu items are
                // hidden while full screen.
                HideBorders();
                WindowState = FormWindowState.Maximized;
                msiFullScreen.ForeColor = Color.Red;
                msiSizableScreen.Visible = false;
                msiWindowScreen.Visible = false;
                ShowPanel = false;
            }
            else
            {
                // On return from full screen, StartForm loses Topmost and MainPanel re-checks the
                // topmost order.
                InitWindow.StartForm.Topmost = false;
                InitWindow.MainPanel.CheckTopMost();
                WindowState = FormWindowState.Normal;
                msiFullScreen.ForeColor = Color.Black;
                msiSizableScreen.Visible = true;
                msiWindowScreen.Visible = true;
                // Borders return only when the sizable mode is the one marked in red.
                if (msiSizableScreen.ForeColor == Color.Red)
                    ShowBorders();
            }
        }

        /// <summary>
        /// Gadget mode: a 240x180 window stacked at the right screen edge (count = its place),
        /// a reduced control bar and the gadget menu; off: the old bounds come back.
        /// </summary>
        public void GadgetMode(bool bMode, int count)
        {
            System.Windows.Visibility bar = bMode ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Visible;
            if (bMode)
            {
                // A maximised window is restored first, so the saved bounds are normal ones.
                if (WindowState == FormWindowState.Maximized)
                {
                    WindowState = FormWindowState.Normal;
                    msiFullScreen.ForeColor = Color.Black;
                    msiSizableScreen.Visible = true;
                    msiWindowScreen.Visible = true;
                }
                // The current bounds are saved for GadgetMode(false).
                iGadgetWidth = this.Width;
                iGadgetHeight = this.Height;
                iGadgetLeft = this.Left;
                GadgetTop = this.Top;
                this.Width = 240;
                this.Height = 180;
                // Gadgets stack from the top with a 10 px gap; for example, count 2 at DPI 1 gives
                // 10 + (10 + 180) * 2 = 390.
                this.Top = Convert.ToInt32((10 + (10 + this.Height) * count) * InitWindow.MainPanel.DPI);
                // PrimaryScreenWidth is in WPF units, so it is scaled by DPI; for example, 1920 at
                // DPI 1 gives 1920 - 250 = 1670.
                this.Left = Convert.ToInt32(System.Windows.SystemParameters.PrimaryScreenWidth * InitWindow.MainPanel.DPI - (this.Width + 10) * InitWindow.MainPanel.DPI);
                // The gadget control bar is one eighth of its width high.
                ControlForm.Height = ControlForm.Width / 8;
                // Gadget mode always starts fully opaque; the opacity menu is hidden when
                // MainPanel.isXP is set.
                msiOpacity100_Click(null, null);
                msiTopmost.ForeColor = TopMost ? Color.Red : Color.Black;
                if (InitWindow.MainPanel.isXP)
                    msiOpacity.Visible = false;
                HideBorders();
            }
            else
            {
                this.Width = iGadgetWidth;
                this.Height = iGadgetHeight;
                this.Left = iGadgetLeft;
                this.Top = GadgetTop;
                Opacity = 1f;
                ShowBorders();
            }
            // In gadget mode every button except the channel and volume controls is hidden; normal
            // mode shows them again.
            ControlForm.imTimeShifting.Visibility = bar;
            ControlForm.imCapture.Visibility = bar;
            ControlForm.imSnapshot.Visibility = bar;
            ControlForm.imChannelPreview.Visibility = bar;
            ControlForm.imSubtitle.Visibility = bar;
            ControlForm.imTeletext.Visibility = bar;
            ControlForm.imSap.Visibility = bar;
            ControlForm.imRecall.Visibility = bar;
            ControlForm.imEPG.Visibility = bar;
            ControlForm.imRatio.Visibility = bar;
            TopPanel.ContextMenuStrip = bMode ? cmsGadget : cmsMain;
        }

        private void msiGadgetMode_Click(object sender, EventArgs e)
        {
            InitWindow.MainPanel.SetGadgetMode(true);
        }

        private void msiNormalMode_Click(object sender, EventArgs e)
        {
            InitWindow.MainPanel.SetGadgetMode(false);
        }

        private void msiTopmost_Click(object sender, EventArgs e)
        {
            SetTopMost(!TopMost);
        }

        /// <summary>Sets the window opacity and marks the chosen level in red.</summary>
        private void SetOpacity(double value, ToolStripMenuItem chosen)
        {
            Opacity = value;
            // Exactly one of the five levels is marked red.
            foreach (ToolStripMenuItem item in new ToolStripMenuItem[] { msiOpacity100, msiOpacity80, msiOpacity60, msiOpacity40, msiOpacity20 })
                item.ForeColor = item == chosen ? Color.Red : Color.Black;
        }

        private void msiOpacity100_Click(object sender, EventArgs e) { SetOpacity(1.0, msiOpacity100); }
        private void msiOpacity80_Click(object sender, EventArgs e) { SetOpacity(0.8, msiOpacity80); }
        private void msiOpacity60_Click(object sender, EventArgs e) { SetOpacity(0.6, msiOpacity60); }
        private void msiOpacity40_Click(object sender, EventArgs e) { SetOpacity(0.4, msiOpacity40); }
        private void msiOpacity20_Click(object sender, EventArgs e) { SetOpacity(0.2, msiOpacity20); }

        /// <summary>Hidden companion windows are parked off screen (Top below -500).</summary>
        private void TVForm_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible)
            {
                // Parked far off screen so TVForm_LocationChanged, which moves only windows with
                // Top above -500, leaves them there.
                SizeForm.Top = -1000;
                ControlForm.Top = -1000;
                OSDForm.Top = -1000;
                EPGForm.Top = -1000;
                ScrollForm.Top = -1000;
                CHListForm.Top = -1000;
                ChannelListWindow.Top = -3000;
            }
        }

        /// <summary>The companion windows on screen follow the form (WPF units: pixels / DPI).</summary>
        private void TVForm_LocationChanged(object sender, EventArgs e)
        {
            double dpi = InitWindow.MainPanel.DPI;
            // Each window follows only if it is on screen, so hidden ones stay parked.
            if (OSDForm.Top > -500)
            {
                OSDForm.Left = (this.Left + BorderWidth + Width * InitWindow.MainPanel.OSDX / 100) / dpi;
                OSDForm.Top = (this.Top + BorderWidth + Height * InitWindow.MainPanel.OSDY / 100) / dpi;
            }
            if (ScrollForm.Top > -500)
            {
                // The ticker follows to the OSD position rather than the top-left place that
                // StartMarquee gives it.
                ScrollForm.Left = (this.Left + BorderWidth + Width * InitWindow.MainPanel.OSDX / 100) / dpi;
                ScrollForm.Top = (this.Top + BorderWidth + Height * InitWindow.MainPanel.OSDY / 100) / dpi;
            }
            if (ControlForm.Top > -500 && !InitWindow.MainPanel.isHideBar)
            {
                ControlForm.Left = (this.Left + BorderWidth) / dpi;
                ControlForm.Top = (this.Top + this.Height - BorderWidth) / dpi - ControlForm.Height;
                SizeForm.Left = (this.Left + this.Width - BorderWidth) / dpi - SizeForm.Width;
                SizeForm.Top = (this.Top + BorderWidth) / dpi;
            }
            if (EPGForm.Top > -500)
            {
                EPGForm.Left = (this.Left + BorderWidth) / dpi;
                EPGForm.Top = (this.Top + this.Height - BorderWidth) / dpi - ControlForm.Height - EPGForm.Height;
            }
            if (CHListForm.Top > -500)
            {
                CHListForm.Left = (this.Left + BorderWidth) / dpi;
                CHListForm.Top = (this.Top + BorderWidth + 50) / dpi;
            }
            if (ChannelListWindow.Top > -500)
            {
                // The docked list sits left of the window; if that would go past the screen's left
                // edge, it uses this.Left.
                double xx = this.Left / dpi - Convert.ToInt32(ChannelListWindow.Width);
                ChannelListWindow.Left = xx < 0 ? this.Left : xx;
                ChannelListWindow.Top = this.Top / dpi;
            }
        }

        /// <summary>
        /// Saves what TVForm_Load and ExecuteSTV read back (per DeviceID + StunerID, "S" values),
        /// stops recording, time shifting, multi view and the marquee, then the tuner.
        /// </summary>
        private void TVForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Without a tuner, nothing is saved or stopped.
            if (satelliteTV == null)
                return;
            string id = DeviceID.ToString() + StunerID.ToString();
            RegistryKey myKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (myKey != null)
            {
                if (ChannelNow != -1)
                    myKey.SetValue(id + "SLastDChannel", ChannelNow);
                // Bounds are saved only from a normal, non-gadget window. Negative positions and
                // sizes under 180x140 are skipped, so the restored window stays on screen and
                // usable.
                if (!(WindowState == FormWindowState.Maximized || InitWindow.MainPanel.isGadgetMode))
                {
                    if (this.Left >= 0)
                        myKey.SetValue(id + "SLeft", this.Left);
                    if (this.Top >= 0)
                        myKey.SetValue(id + "STop", this.Top);
                    if (this.Width >= 180)
                        myKey.SetValue(id + "SWidth", this.Width);
                    if (this.Height >= 140)
                        myKey.SetValue(id + "SHeight", this.Height);
                }
                myKey.SetValue(id + "SMute", isMuteMode);
                // 6 is DVB-S for the start-up "last source" (RCFunctionClass).
                myKey.SetValue("LastSource", 6);
            }

            // Time shift or recording is stopped before the tuner itself is stopped.
            if (isTSMode)
                StopTS(isSaveTSFile);
            else if (isCaptureMode)
                Recording(false, -1);
            if (isMultiViewMode)
                StopMultiView();
            StopMarquee();

            // The tuner is stopped before disposal, and the field is cleared so later calls skip
            // it.
            satelliteTV.stop();
            try
            {
                satelliteTV.Dispose();
                satelliteTV = null;
            }
            catch (Exception x)
            {
                InitWindow.MainPanel.WriteErrorMessage("DVBS dispose error: " + x.Message);
            }

            StatusMessage = string.Empty;
            InitWindow.StartForm.lbStatus.Content = StatusMessage;
            ChannelMessage = string.Empty;
            InitWindow.StartForm.lbChannel.Content = ChannelMessage;
            TimeMessage = string.Empty;
            InitWindow.StartForm.lbTime.Content = TimeMessage;

            // Focus is cleared and the DVB-S viewer count is reduced.
            InitWindow.MainPanel.FocusDeviceID = -1;
            InitWindow.MainPanel.FocusStunerID = -1;
            InitWindow.MainPanel.STVCount--;

            InitWindow.StartForm.imSignal.Visibility = System.Windows.Visibility.Hidden;
            InitWindow.StartForm.wpfEPG.HideEPGForm(2, DeviceID, StunerID);
            InitWindow.StartForm.imShow.Visibility = System.Windows.Visibility.Hidden;

            InitWindow.MainPanel.GetFocus();
            // When no other viewer has focus and StartForm is hidden, the application closes.
            if (!InitWindow.MainPanel.CheckFocus() && InitWindow.StartForm.Visibility == System.Windows.Visibility.Hidden)
            {
                InitWindow.MainPanel.Close();
                Application.Exit();
            }
        }

        public void Key_Up(KeyEventArgs e)
        {
            // Lets other windows pass their key releases to this viewer.
            TVForm_KeyUp(null, e);
        }

        /// <summary>
        /// Keys of the viewer: Ctrl+L/P/R/S/T and the teletext colours (E, G, Y, B), Alt+Enter, F5-F12,
        /// digits (a 1-based channel number, tuned once no further digit fits or by tmSwitchChannel),
        /// arrows, Enter, Backspace (last channel) and Space (snapshot).
        /// </summary>
        private void TVForm_KeyUp(object sender, KeyEventArgs e)
        {
            // Keys are ignored for a device without digital tuners or while the window is hidden.
            if (InitWindow.MainPanel.DevInformation[DeviceID].DigitalInfo.Count <= 0 || !Visible)
                return;
            // Only Ctrl on its own matches here; Ctrl+Shift combinations fall through to nothing.
            if (e.Modifiers == Keys.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.L:
                        // In OEM builds Ctrl+L toggles the docked list. When shown this way its
                        // hide timer is stopped, so it stays open until toggled off.
                        if (InitWindow.MainPanel.isOEM)
                        {
                            if (ChannelListWindow.Top < -500)
                            {
                                ShowCHList();
                                CHListTimer.Enabled = false;
                            }
                            else
                                ChannelListWindow.Top = -3000;
                        }
                        break;
                    case Keys.P: ChannelPreview(); break;
                    // Passes CaptureTS and 0 to Recording.
                    case Keys.R: Recording(CaptureTS, 0); break;
                    case Keys.S: TimeShiftingFunction(); break;
                    case Keys.T: SetTopMost(!TopMost); break;
                    case Keys.E: setRedKey(); break;
                    case Keys.G: setGreenKey(); break;
                    case Keys.Y: setYellowKey(); break;
                    case Keys.B: setBlueKey(); break;
                }
            }
            else if (e.Modifiers == Keys.Alt)
            {
                if (e.KeyCode == Keys.Enter)
                    SetFullScreen();
            }
            else
            {
                switch (e.KeyCode)
                {
                    case Keys.F5: DoSnapshot(); break;
                    case Keys.F6: SetSAP(); break;
                    case Keys.F7: SetSubtitle(); break;
                    case Keys.F8: Mute(0); break;
                    case Keys.F9: VolumeChange(false); break;
                    case Keys.F10: VolumeChange(true); break;
                    case Keys.F11: SetTeletext(); break;
                    case Keys.F12: SwitchRatio(); break;
                    case Keys.Right:
                        if (DeviceID != -1 && satelliteTV != null)
                            VolumeChange(true);
                        break;
                    case Keys.Left:
                        if (DeviceID != -1 && satelliteTV != null)
                            VolumeChange(false);
                        break;
                    case Keys.Up: ChannelUp(); break;
                    case Keys.Down: ChannelDown(); break;
                    case Keys.Enter:
                        // Enter tunes a typed number in range at once. Otherwise it shows the
                        // current channel name and programme again.
                        pkeyChar = 0;
                        if (keyChar > 0 && keyChar <= sInfo.Length)
                        {
                            tmSwitchChannel.Enabled = false;
                            SwitchChannel(keyChar - 1);
                            keyChar = 0;
                        }
                        else
                        {
                            InitWindow.StartForm.lbChannel.Content = ChannelMessage;
                            ShowOSD(ChannelMessage);
                            if (OSDtimer.Enabled)
                            {
                                OSDtimer.Enabled = false;
                                OSDtimer.Enabled = true;
                            }
                            tmShowEPG_Tick(null, null);
                        }
                        break;
                    case Keys.Back:
                        if (LastChannel != -1)
                            SwitchChannel(LastChannel);
                        break;
                    case Keys.Space: DoSnapshot(); break;
                    default:
                        int digit = -1;
                        // Windows virtual-key codes: 96 to 105 are keypad 0 to 9 and 48 to 57 the
                        // top-row digits.
                        if (e.KeyValue >= 96 && e.KeyValue <= 105)
                            digit = e.KeyValue - 96;
                        else if (e.KeyValue >= 48 && e.KeyValue <= 57)
                            digit = e.KeyValue - 48;
                        if (digit >= 0)
                        {
                            // Digits accumulate; for example, 1 then 2 gives 12.
                            keyChar = pkeyChar * 10 + digit;
                            pkeyChar = keyChar;
                            ShowOSD(keyChar + "...");
                            // Tunes as soon as another digit would pass the table. For example,
                            // with 25 channels, 3 tunes channel 3 (index 2) at once, while 2 waits
                            // and then 21 tunes index 20. A number past the table, such as 27, is
                            // not tuned.
                            if (keyChar * 10 > sInfo.Length - 1)
                            {
                                pkeyChar = 0;
                                if (keyChar > 0 && keyChar <= sInfo.Length)
                                {
                                    tmSwitchChannel.Enabled = false;
                                    SwitchChannel(keyChar - 1);
                                    keyChar = 0;
                                }
                            }
                            else
                                tmSwitchChannel.Enabled = true;
                        }
                        break;
                }
            }
        }
        #endregion
    }
}
