/*
 * A partial WinForms form that shows one digital tuner's video panel and drives it from the
 * keyboard, the mouse and saved settings. On load it restores its geometry and flags from the
 * registry under names built from DeviceID and DtunerID. It passes those IDs to its companion WPF
 * windows and registers EPG and, for ISDB-T, parser callbacks on digitalTV. Key presses go to
 * channel, volume, recording and display actions; typed digits build a pending channel number in
 * keyChar and pkeyChar. The border pictures resize the form while a shared Active flag is set. The
 * ratio methods fit plTV and pbTop into the client size and then save the settings.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ChannelConfig;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Threading;
using VelneBex.DTV;

namespace VelneBex
{
    public partial class DTVForm : Form
    {
        #region "Class Varible"

        /// <summary>
        /// Tuner control object; the ratio methods call setKeepRatio on it and Load registers the
        /// EPG callback on it, so it must be set before the form loads.
        /// </summary>
        public TalviVel.GC.DVBT digitalTV = null;
        /// <summary>
        /// The channel number being typed, built one digit at a time by the digit keys and used by
        /// Return and by the non-Japan auto-switch.
        /// </summary>
        private Int32 keyChar = 0;
        /// <summary>
        /// The typed value before the newest digit; each digit computes keyChar = pkeyChar * 10 +
        /// digit, so resetting this to 0 starts a fresh number.
        /// </summary>
        private Int32 pkeyChar = 0;
        /// <summary>
        /// Per-channel settings indexed by channel index; ChannelNow indexes it and the ratio
        /// methods write KeepRatioType into the current entry.
        /// </summary>
        public ChannelConfig.DVBTCHInfo[] dInfo;
        /// <summary>
        /// In Japan mode with bCLFullSegment false, maps the 1-based number typed before Return to
        /// a channel index: typing 2 switches to oneseq[1].
        /// </summary>
        public Int32[] oneseq;
        /// <summary>
        /// Like oneseq, but used when bCLFullSegment is true.
        /// </summary>
        public Int32[] fullseq;
        /// <summary>
        /// Resize-drag flag shared by every border: any border's MouseDown sets it, any MouseUp
        /// clears it, and each MouseMove resizes only while it is true.
        /// </summary>
        private Boolean Active;
        /// <summary>
        /// Loaded from the registry in Load; Ctrl+R passes it as the first argument to Recording.
        /// </summary>
        public Boolean CaptureTS;
        /// <summary>
        /// While true, Ratio169, Ratio43, RatioFree and RatioKeep return without doing anything.
        /// </summary>
        public Boolean isTSMode;
        /// <summary>
        /// Per-device mute flag read from the registry in Load; when true, Load calls Mute(1).
        /// </summary>
        public Boolean isMuteMode;
        #endregion "Class Varible"

        #region "Window"
        private PictureBox borderE;
        private PictureBox borderW;
        private System.Windows.Forms.Panel panelNorth;
        private PictureBox borderN;
        private PictureBox borderNW;
        private PictureBox borderNE;
        /// <summary>
        /// The video panel; the ratio methods size and centre it inside the form and keep pbTop on
        /// exactly the same bounds.
        /// </summary>
        public System.Windows.Forms.Panel plTV;
        private TransPanel TopPanel;
        public System.Windows.Forms.Timer OSDtimer;
        private System.Windows.Forms.PictureBox pbTop;
        private System.Windows.Forms.ToolStripMenuItem msiFree;
        private System.Windows.Forms.ToolStripMenuItem msi43;
        private System.Windows.Forms.ToolStripMenuItem msi169;
        /// <summary>
        /// Timer armed while a typed channel number may still get more digits; it is disabled
        /// whenever a number is switched to or dropped.
        /// </summary>
        private System.Windows.Forms.Timer tmSwitchChannel;
        private PictureBox borderSE;
        private PictureBox borderSW;
        private PictureBox borderS;
        private System.Windows.Forms.Panel panelSouth;
        private System.Windows.Forms.ToolStripMenuItem msiBaseOnSource;
        private System.Windows.Forms.Timer tmCheckMouse;
        /// <summary>
        /// Disabled by Ctrl+L right after the channel list is shown.
        /// </summary>
        public System.Windows.Forms.Timer CHListTimer;
        /// <summary>
        /// In Japan mode each digit press disables this timer while a number is being typed.
        /// </summary>
        private System.Windows.Forms.Timer tmSkipParser;

        #endregion "Window"

        /// <summary>
        /// Target of the Backspace key; -1 means there is no previous channel, and the key does
        /// nothing.
        /// </summary>
        private Int32 LastChannel = -1;
        /// <summary>
        /// Index of the current channel in dInfo, or -1 when none; the ratio methods skip the
        /// per-channel update when it is -1.
        /// </summary>
        public Int32 ChannelNow = -1;

        #region "OSD"
        public OSDForm OSDForm;
        public DControlForm ControlForm;
        public DSizeForm SizeForm;
        public DEPGForm EPGForm;
        public DScrollForm ScrollForm;
        public ChannelListWindow ChannelListWindow;
        public CHListForm CHListForm;
        /// <summary>
        /// Index into InitWindow.MainPanel.DevInformation; -1 until set. It and DtunerID are copied
        /// into the companion windows in Load and prefix this form's registry value names.
        /// </summary>
        public Int32 DeviceID = -1;
        public Int32 DtunerID = -1;
        /// <summary>
        /// Last status text; Load puts EPG setup errors here and on the start form's status label.
        /// </summary>
        public String StatusMessage;
        /// <summary>
        /// Text put back on the start form's channel label and the OSD when Return is pressed
        /// without a valid typed number.
        /// </summary>
        public String ChannelMessage;

        /// <summary>
        /// Scale factor for plTV in every ratio method; at 1 the panel exactly fills the computed
        /// area.
        /// </summary>
        private int iZoom = 1;

        /// <summary>
        /// Chooses which table Return uses in Japan mode: fullseq when true, oneseq when false.
        /// </summary>
        public bool bCLFullSegment = false;
        #endregion "OSD"

        /// <summary>
        /// Passed to digitalTV.regEPGCallback in Load; a nonzero result is reported as an EPG
        /// error.
        /// </summary>
        private TalviVel.GC.DigitalType.EPGCallback pEPG_Callback = null;

        #region "Form Event"

        /// <summary>
        /// Keyboard dispatcher: Ctrl and Alt combinations, function keys, digits, arrows, Return,
        /// Backspace and Space each map to one action, and most branches return at once.
        /// </summary>
        private void TVForm_KeyUp(object sender, KeyEventArgs e)
        {
            // Keys do nothing unless the device has at least one digital channel entry and the
            // form is visible.
            if (InitWindow.MainPanel.DevInformation[this.DeviceID].DigitalInfo.Count > 0 && this.Visible)
            {
                // Compared with ==, so only Ctrl by itself matches; Ctrl+Shift+L falls to neither
                // this branch nor the Alt branch and goes to the plain-key branch.
                if (e.Modifiers == System.Windows.Forms.Keys.Control)
                {
                    if (e.KeyCode == System.Windows.Forms.Keys.L)
                    {//ChannelList
                        // Ctrl+L toggles the channel list only in OEM mode; otherwise the key does
                        // nothing.
                        if (InitWindow.MainPanel.isOEM == true)
                        {
                            // The channel list counts as hidden when it sits far above the screen;
                            // hiding it moves it to Top -3000, the same value used when the form
                            // is disabled, so the next Ctrl+L shows it again.
                            if (ChannelListWindow.Top < -500)
                            {
                                ShowCHList();
                                CHListTimer.Enabled = false;
                                return;
                            }
                            else
                            {
                                ChannelListWindow.Top = -3000;
                                return;
                            }
                        }
                    }
                    else if (e.KeyCode == System.Windows.Forms.Keys.P)
                    {//ChannelPreview
                        ChannelPreview();
                        return;
                    }
                    else if (e.KeyCode == System.Windows.Forms.Keys.R)
                    {//Recording
                        // Ctrl+R passes the saved CaptureTS flag, loaded in Load, as the first
                        // argument to Recording.
                        if (CaptureTS == true)
                        {
                            Recording(true, 0);
                        }
                        else
                        {
                            Recording(false, 0);
                        }
                        return;
                    }
                    else if (e.KeyCode == System.Windows.Forms.Keys.S)
                    {//TimeShifting
                        TimeShiftingFunction();
                        return;
                    }
                    else if (e.KeyCode == System.Windows.Forms.Keys.T)
                    {//TopMost
                        // Ctrl+T flips the TopMost state through SetTopMost.
                        if (this.TopMost == false)
                        {
                            SetTopMost(true);
                        }
                        else
                        {
                            SetTopMost(false);
                        }
                        return;
                    }
                    else if (e.KeyCode == System.Windows.Forms.Keys.E)
                    {
                        setRedKey();
                        return;
                    }
                    else if (e.KeyCode == System.Windows.Forms.Keys.G)
                    {
                        setGreenKey();
                        return;
                    }
                    else if (e.KeyCode == System.Windows.Forms.Keys.Y)
                    {
                        setYellowKey();
                        return;
                    }
                    else if (e.KeyCode == System.Windows.Forms.Keys.B)
                    {
                        setBlueKey();
                        return;
                    }
                }
                else if (e.Modifiers == System.Windows.Forms.Keys.Alt)
                {
                    // Alt+Return switches to full screen.
                    if (e.KeyCode == System.Windows.Forms.Keys.Return)
                    {
                        //Fullscreen
                        SetFullScreen();
                        return;
                    }
                }
                else
                {
                    if (e.KeyCode == System.Windows.Forms.Keys.F5)
                    {//Snapshot
                        DoSnapshot();
                        return;
                    }
                    else if (e.KeyCode == System.Windows.Forms.Keys.F6)
                    {//SAP
                        SetSAP();
                        return;
                    }
                    else if (e.KeyCode == System.Windows.Forms.Keys.F7)
                    {//Subtitle
                        SetSubtitle();
                        return;
                    }
                    else if (e.KeyCode == System.Windows.Forms.Keys.F8)
                    {//Mute
                        // F8 calls Mute with 0, while Load calls Mute(1) when the saved mute flag
                        // is set.
                        Mute(0);
                        return;
                    }
                    else if (e.KeyCode == System.Windows.Forms.Keys.F10)
                    {
                        // F10 raises the volume and F9 lowers it; unlike the arrow keys below,
                        // these do not first check DeviceID and digitalTV.
                        VolumeChange(true);
                        return;
                    }
                    else if (e.KeyCode == System.Windows.Forms.Keys.F9)
                    {
                        VolumeChange(false);
                        return;
                    }
                    else if (e.KeyCode == System.Windows.Forms.Keys.F11)
                    {//Teletext
                        SetTeletext();
                        return;
                    }
                    else if (e.KeyCode == System.Windows.Forms.Keys.F12)
                    {//Ratio
                        SwitchRatio();
                        return;
                    }
                    else if (e.KeyValue >= 96 && e.KeyValue <= 105)
                    {//Chaneel KeyInput
                        // Numeric keypad digits: KeyValue 96 to 105 are Keys.NumPad0 to NumPad9,
                        // so subtracting 96 gives the digit. Pressing 1 then 2 gives keyChar 1 and
                        // then 1 * 10 + 2 = 12.
                        keyChar = pkeyChar * 10 + (e.KeyValue - 96);
                        pkeyChar = keyChar;
                        ShowOSD(keyChar.ToString() + "...");
                        // In Japan mode a number is only committed by Return or by
                        // tmSwitchChannel, and digit entry pauses the ISDB-T parser check.
                        if (InitWindow.MainPanel.CountryCode == (int)TalviVelUtility.TImportDLL.LANGUAGE_CODE.JP)
                        {
                            // A fourth digit drops the whole number: keyChar and pkeyChar go back
                            // to 0, the switch timer stops and the parser check resumes.
                            if (keyChar.ToString().Length > 3)
                            {
                                tmSwitchChannel.Enabled = false;
                                InitWindow.isStopCheckISDBTPARSER = false;
                                keyChar = 0;
                                pkeyChar = 0;
                            }
                            else
                            {
                                // Up to three digits: the skip-parser timer stops, the parser
                                // check is paused and the switch timer is armed to wait for more
                                // input.
                                tmSkipParser.Enabled = false;
                                InitWindow.isStopCheckISDBTPARSER = true;
                                tmSwitchChannel.Enabled = true;
                            }
                        }
                        else
                        {
                            // If one more digit would give an index past the end of dInfo, the
                            // number is complete. With 25 channels, typing 3 gives 30 > 24, so it
                            // switches at once to index 2; typing 2 gives 20 <= 24, so it waits.
                            if ((keyChar * 10) > (dInfo.Length - 1))
                            {
                                pkeyChar = 0;
                                // The typed number is 1-based, so 1 selects dInfo[0]. A complete
                                // number past the list, such as 26 with 25 channels, does not
                                // switch; keyChar keeps it for Return, which then shows
                                // ChannelMessage instead.
                                if (keyChar > 0 && keyChar <= dInfo.Length)
                                {
                                    tmSwitchChannel.Enabled = false;
                                    SwitchChannel(keyChar - 1);
                                    keyChar = 0;
                                    return;
                                }
                            }
                            else
                            {
                                // More digits could still make a valid number, so the timer is
                                // armed to act on the number if no more keys arrive.
                                tmSwitchChannel.Enabled = true;
                            }
                        }
                    }
                    else if (e.KeyValue >= 48 && e.KeyValue <= 57)
                    {
                        //Chaneel KeyInput
                        keyChar = pkeyChar * 10 + (e.KeyValue - 48);
                        // Top-row digits work like the keypad: KeyValue 48 to 57 are Keys.D0 to
                        // D9, and the same accumulate, Japan and auto-switch rules follow.
                        pkeyChar = keyChar;
                        ShowOSD(keyChar.ToString() + "...");
                        if (InitWindow.MainPanel.CountryCode == (int)TalviVelUtility.TImportDLL.LANGUAGE_CODE.JP)
                        {
                            if (keyChar.ToString().Length > 3)
                            {
                                tmSwitchChannel.Enabled = false;
                                InitWindow.isStopCheckISDBTPARSER = false;
                                keyChar = 0;
                                pkeyChar = 0;
                            }
                            else
                            {
                                tmSkipParser.Enabled = false;
                                InitWindow.isStopCheckISDBTPARSER = true;
                                tmSwitchChannel.Enabled = true;
                            }
                        }
                        else
                        {
                            if ((keyChar * 10) > (dInfo.Length - 1))
                            {
                                pkeyChar = 0;
                                if (keyChar > 0 && keyChar <= dInfo.Length)
                                {
                                    tmSwitchChannel.Enabled = false;
                                    SwitchChannel(keyChar - 1);
                                    keyChar = 0;
                                    return;
                                }
                            }
                            else
                            {
                                tmSwitchChannel.Enabled = true;
                            }
                        }
                    }
                    else if (e.KeyCode == System.Windows.Forms.Keys.Right)
                    {//Volume+
                        // The arrow keys change the volume only when a device is assigned and the
                        // tuner object exists.
                        if (this.DeviceID != -1 && this.digitalTV != null)
                        {
                            VolumeChange(true);
                        }
                        return;
                    }
                    else if (e.KeyCode == System.Windows.Forms.Keys.Left)
                    {//Volume-
                        if (this.DeviceID != -1 && this.digitalTV != null)
                        {
                            VolumeChange(false);
                        }
                        return;
                    }
                    else if (e.KeyCode == System.Windows.Forms.Keys.Up)
                    {//ChannelUp
                        // Up and Down step through channels with ChannelUp and ChannelDown.
                        ChannelUp();
                        return;
                    }
                    else if (e.KeyCode == System.Windows.Forms.Keys.Down)
                    {//ChannelDown
                        ChannelDown();
                        return;
                    }
                    else if (e.KeyCode == System.Windows.Forms.Keys.Return)
                    {
                        // Return always ends digit entry; pkeyChar is cleared first so the next
                        // digit starts a new number whether or not this one is valid.
                        pkeyChar = 0;
                        if (InitWindow.MainPanel.CountryCode == (int)TalviVelUtility.TImportDLL.LANGUAGE_CODE.JP)
                        {
                            // In Japan mode the typed number is a 1-based position in the segment
                            // table chosen by bCLFullSegment, not a direct dInfo index.
                            if (bCLFullSegment)
                            {//Full segment
                                // Typing 3 then Return switches to fullseq[2] when fullseq has at
                                // least three entries; 0 or a number past the end goes to the else
                                // branch.
                                if (keyChar > 0 && keyChar <= fullseq.Length)
                                {
                                    tmSwitchChannel.Enabled = false;
                                    SwitchChannel(fullseq[keyChar - 1]);
                                    keyChar = 0;
                                }
                                else
                                {
                                    // Invalid or empty entry: the channel label and OSD go back to
                                    // the current channel text, and the EPG refresh handler is
                                    // called directly.
                                    InitWindow.StartForm.lbChannel.Content = ChannelMessage;
                                    if (this.OSDtimer.Enabled == false)
                                    {
                                        ShowOSD(ChannelMessage);
                                    }
                                    else
                                    {
                                        // When the OSD timer is already running, turning it off
                                        // and on again restarts its interval, so the restored text
                                        // stays for a full period.
                                        ShowOSD(ChannelMessage);
                                        this.OSDtimer.Enabled = false;
                                        this.OSDtimer.Enabled = true;
                                    }
                                    // Called with null sender and arguments to refresh the EPG
                                    // display at once rather than waiting for its timer.
                                    tmShowEPG_Tick(null, null);
                                }
                            }
                            else
                            {//1 segment
                                // The one-segment case, using the same rules as the full-segment
                                // case but indexing oneseq.
                                if (keyChar > 0 && keyChar <= oneseq.Length)
                                {
                                    tmSwitchChannel.Enabled = false;
                                    SwitchChannel(oneseq[keyChar - 1]);
                                    keyChar = 0;
                                }
                                else
                                {
                                    InitWindow.StartForm.lbChannel.Content = ChannelMessage;
                                    if (this.OSDtimer.Enabled == false)
                                    {
                                        ShowOSD(ChannelMessage);
                                    }
                                    else
                                    {
                                        ShowOSD(ChannelMessage);
                                        this.OSDtimer.Enabled = false;
                                        this.OSDtimer.Enabled = true;
                                    }
                                    tmShowEPG_Tick(null, null);
                                }
                            }
                        }
                        else
                        {
                            //Chaneel KeyInput
                            if (keyChar > 0 && keyChar <= dInfo.Length)
                            {
                                // Outside Japan the number maps straight to a dInfo index: 12
                                // selects index 11 if dInfo has at least 12 entries.
                                tmSwitchChannel.Enabled = false;
                                SwitchChannel(keyChar - 1);
                                keyChar = 0;
                            }
                            else
                            {
                                InitWindow.StartForm.lbChannel.Content = ChannelMessage;
                                if (this.OSDtimer.Enabled == false)
                                {
                                    ShowOSD(ChannelMessage);
                                }
                                else
                                {
                                    ShowOSD(ChannelMessage);
                                    this.OSDtimer.Enabled = false;
                                    this.OSDtimer.Enabled = true;
                                }
                                tmShowEPG_Tick(null, null);
                            }
                        }
                        return;
                    }
                    else if (e.KeyCode == System.Windows.Forms.Keys.Back)
                    {//Last channel
                        // Backspace returns to LastChannel only when one has been set.
                        if (LastChannel != -1)
                        {
                            SwitchChannel(LastChannel);
                        }
                        return;
                    }
                    else if (e.KeyCode == System.Windows.Forms.Keys.Space)
                    {//Space snapshot
                        // Space takes a snapshot, the same action as F5.
                        DoSnapshot();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Restores saved window and playback settings, wires the companion windows to this device,
        /// and sets up the EPG and, for ISDB-T, the parser callbacks.
        /// </summary>
        private void TVForm_Load(object sender, EventArgs e)
        {
            // Opened writable; when the key is missing, every saved setting is skipped and the
            // designer defaults stay.
            Microsoft.Win32.RegistryKey key2 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (key2 != null)
            {
                // Value names join DeviceID and DtunerID, so device 0 with tuner 1 reads
                // "01DLeft"; each tuner has its own geometry.
                this.Left = Convert.ToInt32(key2.GetValue(this.DeviceID.ToString() + this.DtunerID.ToString() + "DLeft", 0));
                // A saved position beyond the primary screen width or below zero is reset to 0 so
                // the window cannot open off the primary screen.
                if (this.Left > SystemParameters.PrimaryScreenWidth || this.Left < 0)
                { this.Left = 0; }
                this.Top = Convert.ToInt32(key2.GetValue(this.DeviceID.ToString() + this.DtunerID.ToString() + "DTop", 0));
                if (this.Top > SystemParameters.PrimaryScreenHeight || this.Top < 0)
                { this.Top = 0; }
                // Without saved values the window is 401 by 300; these sizes are not clamped.
                this.Width = Convert.ToInt32(key2.GetValue(this.DeviceID.ToString() + this.DtunerID.ToString() + "DWidth", 401));
                this.Height = Convert.ToInt32(key2.GetValue(this.DeviceID.ToString() + this.DtunerID.ToString() + "DHeight", 300));
                // The on-top flag goes through SetTopMost rather than setting TopMost directly.
                this.SetTopMost(Convert.ToBoolean(key2.GetValue(this.DeviceID.ToString() + this.DtunerID.ToString() + "DOnTop", false)));
                // CaptureTS and DSaveTSFile are shared by all devices, unlike the per-tuner values
                // around them.
                CaptureTS = Convert.ToBoolean(key2.GetValue("CaptureTS", false));
                isSaveTSFile = Convert.ToBoolean(key2.GetValue("DSaveTSFile", false));
                // Mute is applied at load only when the saved flag is true.
                isMuteMode = Convert.ToBoolean(key2.GetValue(this.DeviceID.ToString() + this.DtunerID.ToString() + "DMute", false));
                if (this.isMuteMode == true)
                {
                    Mute(1);
                }
            }

            // The companion windows need the same IDs as this form before they are used; the
            // channel list uses the name TunerID for DtunerID.
            this.ControlForm.DeviceID = this.DeviceID;
            this.ControlForm.DtunerID = this.DtunerID;
            this.SizeForm.DeviceID = this.DeviceID;
            this.SizeForm.DtunerID = this.DtunerID;
            this.ScrollForm.DeviceID = DeviceID;
            this.ScrollForm.DtunerID = DtunerID;
            this.EPGForm.DeviceID = DeviceID;
            this.EPGForm.DtunerID = DtunerID;
            this.ChannelListWindow.DeviceID = DeviceID;
            this.ChannelListWindow.TunerID = DtunerID;
            // SourceType must be set before SetMode.
            this.ChannelListWindow.SourceType = "DVBT";
            ChannelListWindow.SetMode();

            // Only the control and size windows are made visible here; the others keep their
            // current visibility.
            this.ControlForm.Visibility = System.Windows.Visibility.Visible;
            this.SizeForm.Visibility = System.Windows.Visibility.Visible;

            // Starts mouse polling now that the form and its companions are set up.
            tmCheckMouse.Enabled = true;
            Int32 iRet = 0;

            // A nonzero result means registration failed; it is checked below, after the digital
            // type is read.
            iRet = this.digitalTV.regEPGCallback(pEPG_Callback);

            String digitalType = String.Empty;
            // The registry is read again for the digital standard; "DVBT_8M" is the default when
            // the value is absent, and digitalType stays empty when the key is missing.
            Microsoft.Win32.RegistryKey KeySource = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (KeySource != null)
            {
                digitalType = Convert.ToString(KeySource.GetValue("DigitalType", "DVBT_8M"));
                
            }

            // Only the "ISDBT_B" standard gets the parser callback, and it is registered whatever
            // the EPG registration returned.
            if (digitalType == "ISDBT_B")
            {
                this.digitalTV.regISDBT_PARSERCallback(new TalviVel.GC.DigitalType.ISDBT_PARSERCallback(ISDBT_PARSER_Callback));
            }

            // EPG is switched on only after the callback registered; each failure puts a localized
            // message in StatusMessage and on the start form's status label.
            if (iRet != 0)
            {
                StatusMessage = TalviVelUtility.Utility.GetLanuageString("RegisterEPGError", "Register EPG callback error.");
                InitWindow.StartForm.lbStatus.Content = StatusMessage;
            }
            else
            {
                iRet = this.digitalTV.setEPGStatus(true);

                if (iRet != 0)
                {
                    StatusMessage = TalviVelUtility.Utility.GetLanuageString("SetEPGError", "Set EPG status error.");
                    InitWindow.StartForm.lbStatus.Content = StatusMessage;
                }
            }

            // No-panel mode starts without borders, and hide-bar mode removes the top panel's
            // context menu.
            if (InitWindow.MainPanel.isNoPanelMode)
            { HideBorders(); }
            if (InitWindow.MainPanel.isHideBar)
            {
                TopPanel.ContextMenuStrip = null;
            }
        }

        /// <summary>
        /// Mirrors this form's enabled state onto its companion WPF windows.
        /// </summary>
        private void TVForm_EnabledChanged(object sender, EventArgs e)
        {
            if (this.Enabled == true)
            {
                ControlForm.IsEnabled = true;
                SizeForm.IsEnabled = true;
                this.OSDForm.IsEnabled = true;
                this.EPGForm.IsEnabled = true;
                ScrollForm.IsEnabled = true;
                this.CHListForm.IsEnabled = true;
                this.ChannelListWindow.IsEnabled = true;
            }
            else
            {
                // On disable the companion windows are also moved off-screen; the channel list
                // goes to Top -3000, which Ctrl+L treats as hidden.
                ControlForm.IsEnabled = false;
                SizeForm.IsEnabled = false;
                this.OSDForm.IsEnabled = false;
                EPGForm.IsEnabled = true;
                ScrollForm.IsEnabled = false;
                this.CHListForm.IsEnabled = false;
                this.ChannelListWindow.IsEnabled = false;
                ControlForm.Top = -1000;
                SizeForm.Top = -1000;
                this.OSDForm.Top = -1000;
                EPGForm.Top = -1000;
                ScrollForm.Top = -1000;
                this.CHListForm.Top = -1000;
                this.ChannelListWindow.Top = -3000;
            }
        }

        #endregion "Form Event"

        #region "MouseEvent"

        /// <summary>
        /// Hooks down, move and up handlers to all eight border pictures; the form can only be
        /// resized by dragging them after this has run.
        /// </summary>
        private void borderEvents()
        {
            borderNW.SizeMode = PictureBoxSizeMode.StretchImage;

            this.borderE.MouseDown += new MouseEventHandler(borderE_MouseDown);
            this.borderE.MouseMove += new MouseEventHandler(borderE_MouseMove);
            this.borderE.MouseUp += new MouseEventHandler(borderE_MouseUp);

            this.borderS.MouseDown += new MouseEventHandler(borderS_MouseDown);
            this.borderS.MouseMove += new MouseEventHandler(borderS_MouseMove);
            this.borderS.MouseUp += new MouseEventHandler(borderS_MouseUp);

            this.borderSE.MouseDown += new MouseEventHandler(borderSE_MouseDown);
            this.borderSE.MouseMove += new MouseEventHandler(borderSE_MouseMove);
            this.borderSE.MouseUp += new MouseEventHandler(borderSE_MouseUp);

            this.borderW.MouseDown += new MouseEventHandler(borderW_MouseDown);
            this.borderW.MouseMove += new MouseEventHandler(borderW_MouseMove);
            this.borderW.MouseUp += new MouseEventHandler(borderW_MouseUp);

            this.borderSW.MouseDown += new MouseEventHandler(borderSW_MouseDown);
            this.borderSW.MouseMove += new MouseEventHandler(borderSW_MouseMove);
            this.borderSW.MouseUp += new MouseEventHandler(borderSW_MouseUp);

            this.borderN.MouseDown += new MouseEventHandler(borderN_MouseDown);
            this.borderN.MouseMove += new MouseEventHandler(borderN_MouseMove);
            this.borderN.MouseUp += new MouseEventHandler(borderN_MouseUp);

            this.borderNE.MouseDown += new MouseEventHandler(borderNE_MouseDown);
            this.borderNE.MouseMove += new MouseEventHandler(borderNE_MouseMove);
            this.borderNE.MouseUp += new MouseEventHandler(borderNE_MouseUp);

            this.borderNW.MouseDown += new MouseEventHandler(borderNW_MouseDown);
            this.borderNW.MouseMove += new MouseEventHandler(borderNW_MouseMove);
            this.borderNW.MouseUp += new MouseEventHandler(borderNW_MouseUp);
        }
        /// <summary>
        /// Each border's MouseDown only raises the shared Active flag; the matching MouseMove does
        /// the resizing.
        /// </summary>
        private void borderE_MouseDown(object sender, MouseEventArgs e)
        {
            Active = true;
        }

        private void borderE_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active == true)
            {
                // e.Location is relative to the east border, so the pointer's X offset past the
                // border's left edge is added to the width: 10 pixels right of it widens the form
                // by 10.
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
            if (Active == true)
            {
                // The bottom edge grows by the pointer's Y offset within the south border.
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
            if (Active == true)
            {
                // The corner applies both offsets, so the width and height change together.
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
        /// Dragging the west edge moves the left side and changes the width by the opposite amount,
        /// so the right edge stays where it was.
        /// </summary>
        private void borderW_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active == true)
            {
                this.Refresh();
                // When the pointer is left of the border, the form is moved first and then
                // widened; otherwise it is narrowed first and then moved.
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
                // Repainted both before and after the change.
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
        /// Combines the west-edge rule for X with the south-edge rule for Y.
        /// </summary>
        private void borderSW_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active == true)
            {
                // The order of Location and Size depends on whether the pointer is left of the
                // border, as in the west handler.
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
        /// The top edge follows the pointer: Top grows by e.Y and Height shrinks by the same
        /// amount, so the bottom edge stays put.
        /// </summary>
        private void borderN_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active == true)
            {
                // Pointer below the border's top: shrink first, then move. Above it: move first,
                // then grow.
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
        /// The top edge follows the pointer's Y as on the north border while the right edge follows
        /// X as on the east border.
        /// </summary>
        private void borderNE_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active == true)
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
        /// Both the left and top edges move with the pointer, so the bottom-right corner stays
        /// fixed.
        /// </summary>
        private void borderNW_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active == true)
            {
                // Moves first when either offset is negative, otherwise resizes first.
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
        #endregion "MouseEvnet"

        /// <summary>
        /// One thickness for the frame: the getter reads only the east border, and the setter
        /// applies the value to the east and west widths and to the north and south panel heights.
        /// </summary>
        public Int32 BorderWidth
        {
            get
            {
                return this.borderE.Width;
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
        /// Write-only; sets the same back colour on all eight border pieces.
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
        /// Setting BorderWidth to 0 collapses the frame before the pieces are hidden.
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
        /// Puts the frame back at MainPanel.BorderSize.
        /// </summary>
        public void ShowBorders()
        {
            // In no-panel mode borders stay hidden, so this call cannot undo the HideBorders done
            // in Load.
            if(InitWindow.MainPanel.isNoPanelMode)
            { return; }
            BorderWidth = InitWindow.MainPanel.BorderSize;
            borderE.Visible = true;
            borderW.Visible = true;
            panelSouth.Visible = true;
            panelNorth.Visible = true;
        }

        /// <summary>
        /// Each ratio menu item only calls the matching public ratio method, which also marks that
        /// item red.
        /// </summary>
        private void msiBaseOnSource_Click(object sender, EventArgs e)
        {
            RatioKeep();
        }

        private void msiFree_Click(object sender, EventArgs e)
        {
            this.RatioFree();
        }

        private void msi43_Click(object sender, EventArgs e)
        {
            this.Ratio43();
        }

        private void msi169_Click(object sender, EventArgs e)
        {
            this.Ratio169();
        }

        /// <summary>
        /// Fits plTV to the largest 16:9 area inside the form, records 16:9 for the current
        /// channel, and turns off source-ratio keeping.
        /// </summary>
        public void Ratio169()
        {
            // Nothing happens in TS mode, not even the menu highlight or OSD text.
            if (!this.isTSMode)
            {
                // Without a current channel only the layout changes; no dInfo entry is written and
                // setKeepRatio is not called.
                if (this.ChannelNow != -1)
                {
                    this.dInfo[this.ChannelNow].KeepRatioType = (Int32)TalviVelUtility.Resolution.RatioType.RATIO_16_9;
                    this.digitalTV.setKeepRatio(false);
                }
                // The chosen ratio item is shown in red and the other three in black.
                this.msiBaseOnSource.ForeColor = System.Drawing.Color.Black;
                this.msiFree.ForeColor = System.Drawing.Color.Black;
                this.msi43.ForeColor = System.Drawing.Color.Black;
                this.msi169.ForeColor = System.Drawing.Color.Red;
                // The panel is hidden and the form repainted before the new bounds are set, and
                // shown again afterward.
                this.plTV.Visible = false;
                this.Refresh();
                // Integer division decides whether the form is wider than 16:9. At 800 by 400, 800
                // / 16 = 50 > 400 / 9 = 44, so the full height is used.
                if ((this.Width / 16) > (this.Height / 9))
                {
                    this.plTV.Height = this.Height * iZoom;
                    // Continuing 800 by 400: width is 400 / 9 * 16 = 44 * 16 = 704, since the
                    // division is truncated first.
                    this.plTV.Width = this.Height / 9 * 16 * iZoom;
                    // The panel is centred horizontally: (800 - 704) / 2 = 48. The else branch
                    // centres vertically instead.
                    this.plTV.Left = (this.Width - this.plTV.Width) / 2;
                    this.plTV.Top = 0;
                }
                else
                {
                    this.plTV.Width = this.Width * iZoom;
                    this.plTV.Height = this.Width / 16 * 9 * iZoom;
                    this.plTV.Top = (this.Height - this.plTV.Height) / 2;
                    this.plTV.Left = 0;
                }
                // pbTop is kept on exactly the same bounds as the video panel.
                this.pbTop.Top = this.plTV.Top;
                this.pbTop.Left = this.plTV.Left;
                this.pbTop.Width = this.plTV.Width;
                this.pbTop.Height = this.plTV.Height;
                this.plTV.Visible = true;
                this.ShowOSD("16:9");
                this.SaveSettingToFile();
            }
        }

        /// <summary>
        /// Same steps as Ratio169 with 4:3. At 800 by 400, 800 / 4 = 200 &gt; 400 / 3 = 133, so the
        /// height is kept, width is 133 * 4 = 532 and Left is (800 - 532) / 2 = 134.
        /// </summary>
        public void Ratio43()
        {
            if (!this.isTSMode)
            {
                if (this.ChannelNow != -1)
                {
                    this.dInfo[this.ChannelNow].KeepRatioType = (Int32)TalviVelUtility.Resolution.RatioType.RATIO_4_3;
                    this.digitalTV.setKeepRatio(false);
                }
                this.msiBaseOnSource.ForeColor = System.Drawing.Color.Black;
                this.msiFree.ForeColor = System.Drawing.Color.Black;
                this.msi43.ForeColor = System.Drawing.Color.Red;
                this.msi169.ForeColor = System.Drawing.Color.Black;
                this.plTV.Visible = false;
                this.Refresh();
                // Integer division decides whether the form is wider than 4:3.
                if ((this.Width / 4) > (this.Height / 3))
                {
                    this.plTV.Height = this.Height * iZoom;
                    this.plTV.Width = this.Height / 3 * 4 * iZoom;
                    this.plTV.Left = (this.Width - this.plTV.Width) / 2;
                    this.plTV.Top = 0;
                }
                else
                {
                    this.plTV.Width = this.Width * iZoom;
                    this.plTV.Height = this.Width / 4 * 3 * iZoom;
                    this.plTV.Top = (this.Height - this.plTV.Height) / 2;
                    this.plTV.Left = 0;
                }
                this.pbTop.Top = this.plTV.Top;
                this.pbTop.Left = this.plTV.Left;
                this.pbTop.Width = this.plTV.Width;
                this.pbTop.Height = this.plTV.Height;
                this.plTV.Visible = true;
                this.ShowOSD("4:3");
                this.SaveSettingToFile();
            }

        }

        /// <summary>
        /// Stretches the panel to the whole client area and records FREE for the current channel.
        /// </summary>
        public void RatioFree()
        {
            if (!this.isTSMode)
            {
                if (this.ChannelNow != -1)
                {
                    this.dInfo[this.ChannelNow].KeepRatioType = (Int32)TalviVelUtility.Resolution.RatioType.FREE;
                    this.digitalTV.setKeepRatio(false);
                }
                this.msiBaseOnSource.ForeColor = System.Drawing.Color.Black;
                this.msiFree.ForeColor = System.Drawing.Color.Red;
                this.msi43.ForeColor = System.Drawing.Color.Black;
                this.msi169.ForeColor = System.Drawing.Color.Black;
                this.plTV.Visible = false;
                this.Refresh();
                // With iZoom above 1 the panel is larger than the form and centred by negative
                // offsets.
                this.plTV.Width = this.Width * iZoom;
                this.plTV.Height = this.Height * iZoom;
                // Offsets centre the enlarged panel: iZoom 2 and Height 300 give Height 600 and
                // Top -(1) * 300 / 2 = -150; at iZoom 1 both offsets are 0.
                this.plTV.Top = -(iZoom - 1) * this.Height / 2;
                this.plTV.Left = -(iZoom - 1) * this.Width / 2;
                this.pbTop.Top = this.plTV.Top;
                this.pbTop.Left = this.plTV.Left;
                this.pbTop.Width = this.plTV.Width;
                this.pbTop.Height = this.plTV.Height;
                this.plTV.Visible = true;
                this.ShowOSD(TalviVelUtility.Utility.GetLanuageString("Free", "Free"));
                this.SaveSettingToFile();
            }
        }

        /// <summary>
        /// Fills the form like RatioFree but calls setKeepRatio(true), so the tuner keeps the
        /// picture's own proportions inside the panel.
        /// </summary>
        public void RatioKeep()
        {
            if (!this.isTSMode)
            {
                // Every step here, including the menu highlight, OSD text and save, runs only when
                // there is a current channel; with ChannelNow at -1 nothing changes.
                if (this.ChannelNow != -1)
                {
                    // BASE_ON_SOURCE is stored for the current channel together with
                    // setKeepRatio(true); the other three ratio methods pass false.
                    this.dInfo[this.ChannelNow].KeepRatioType = (Int32)TalviVelUtility.Resolution.RatioType.BASE_ON_SOURCE;
                    this.digitalTV.setKeepRatio(true);
                    this.msiBaseOnSource.ForeColor = System.Drawing.Color.Red;
                    this.msiFree.ForeColor = System.Drawing.Color.Black;
                    this.msi43.ForeColor = System.Drawing.Color.Black;
                    this.msi169.ForeColor = System.Drawing.Color.Black;
                    this.plTV.Visible = false;
                    this.Refresh();
                    this.plTV.Width = this.Width * iZoom;
                    this.plTV.Height = this.Height * iZoom;
                    this.plTV.Top = -(iZoom - 1) * this.Height / 2;
                    this.plTV.Left = -(iZoom - 1) * this.Width / 2;
                    this.pbTop.Top = this.plTV.Top;
                    this.pbTop.Left = this.plTV.Left;
                    this.pbTop.Width = this.plTV.Width;
                    this.pbTop.Height = this.plTV.Height;
                    this.plTV.Visible = true;
                    this.ShowOSD(TalviVelUtility.Utility.GetLanuageString("BaseOnSource", "Base On Source"));
                    this.SaveSettingToFile();
                }
            }
        }
    }
}
