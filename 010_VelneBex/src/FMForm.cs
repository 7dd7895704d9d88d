/*
 * Runs one FM tuner as a borderless WinForms window. It builds the radio graph, tunes stored or
 * typed frequencies, and switches between live listening, capture to a file and time-shifted
 * playback. Launch_FM fills fInfo from the FM.ini channel table. SwitchChannel,
 * ChannelUp/ChannelDown, the mouse wheel and the key handler all index that array through
 * ChannelNow, filtered by CheckChannelType. Recording, TimeShiftingFunction and StopTS drive the
 * mode changes through UpdateFMStatus, which leaves exactly one of isLiveMode, isCaptureMode and
 * isTSMode true. The owned WPF bars, OSD and channel list are placed in form pixels divided by the
 * panel DPI, and are hidden by moving them far off screen (Top -1000, or -3000 for the list).
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Management;
using Microsoft.Win32;

using TalviVel.GC;
using AnalogType = TalviVel.GC.AnalogType;
using ChannelConfig;
using TalviVelUtility;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using Visibility = System.Windows.Visibility;

namespace VelneBex
{
    public partial class FMForm : Form
    {
        #region ---Items &  Variables Define---
        /// <summary>
        /// The analog radio control, used for controlling the DirectShow graph of the FM tuner.
        /// </summary>
        public TalviVel.GC.AnalogRadio Radio = null;

        /// <summary>
        /// Channel index that was current before the latest successful SwitchChannel. Backspace and
        /// Recall Channel return to it; -1 means there is no earlier channel yet.
        /// </summary>
        private int LastChannel = -1;
        /// <summary>
        /// The variable is controlling channel that the system is used now.
        /// Value "-1" is non-initial status.
        /// Value above 0 is the value of channel list index.
        /// </summary>
        public int ChannelNow = -1;

        /// <summary>
        /// Digits typed so far for direct tuning, accumulated as a decimal number. The key handler
        /// and tmSwitchChannel_Tick scale it to hertz and then reset it to 0.
        /// </summary>
        private int keyChar = 0;

        /// <summary>
        /// Record scroll-wheel changing  channel offset;
        /// </summary>
        private int offect = 0;

        /// <summary>
        /// The form of OSD message.
        /// </summary>
        public OSDForm OSDForm = new OSDForm();
        /// <summary>
        /// The form of function control bar.
        /// </summary>
        public FM.FControlForm ControlForm = new FM.FControlForm();
        /// <summary>
        /// The form of resize window control.
        /// </summary>
        public FM.FSizeForm SizeForm = new FM.FSizeForm();
        /// <summary>
        /// The form of channel list window.
        /// </summary>
        public ChannelListWindow ChannelListWindow = new ChannelListWindow();
        /// <summary>
        /// Store the channel list of configuration file "FM.ini"
        /// </summary>
        public FMInfo[] fInfo;
        /// <summary>
        /// It's a class to provide some methods for exercising channel list and producing number format
        /// of the List<string> structure data type.
        /// </summary>
        public chConfig ChannelConfig;

        /// <summary>
        /// Play device ID
        /// </summary>
        public int DeviceID = -1;
        /// <summary>
        /// Play tuner ID
        /// </summary>
        public int FtunerID = -1;
        /// <summary>
        /// If true, playback is muted while recording.
        /// </summary>
        public bool isSilentRecord = false;
        /// <summary>
        /// Set when Recording muted playback for a silent recording while sound was on. Stopping
        /// the capture clears it and then calls Mute(1).
        /// </summary>
        private bool tempMute = false;
        /// <summary>
        /// If true, the timeshifting source will be saved.If false, not saved source file.
        /// </summary>
        public bool isSaveTSFile = false;
        public bool Focusable;
        /// <summary>
        /// True after the decimal key was pressed during direct entry. The next digit then
        /// completes a frequency with one decimal place instead of extending the number.
        /// </summary>
        private bool decimalkey;
        /// <summary>
        /// Record capture video time limit.
        /// </summary>
        public int RecordTimeLimit = -1;
        /// <summary>
        /// Record capture file size limit.
        /// </summary>
        public int FileSizeLimit = -1;
        /// <summary>
        /// Status message for UI of device status.
        /// </summary>
        public string StatusMessage = string.Empty;
        /// <summary>
        /// Channel message for UI of channel information.
        /// </summary>
        public string ChannelMessage = string.Empty;
        /// <summary>
        /// Time message for UI of record file information.
        /// </summary>
        public string TimeMessage = string.Empty;
        /// <summary>
        /// Message filte switch.If true, the OSD will be allowed showed.
        /// </summary>
        private bool ShowMessage = true;
        /// <summary>
        /// The switch for selector off the channel list show mode is about preference.
        /// true = Yes, false = None
        /// </summary>
        public bool bCLFavorite = true;
        /// <summary>
        /// The switch for selector off the channel list show mode is about NOT preference .
        /// true = Yes, false = None
        /// </summary>
        public bool bCLNotFavorite = true;

        /// <summary>
        /// Graph settings handed to Radio.init. ExecuteFM fills them in before Launch_FM builds the
        /// radio.
        /// </summary>
        private TalviVel.GC.AnalogType.GraphState graphState = new TalviVel.GC.AnalogType.GraphState();
        /// <summary>
        /// Backing store for CaptureFormat, whose setter accepts only WAVE, WMA or AAC. It stays
        /// WMA until a capture submenu item changes it.
        /// </summary>
        private TalviVel.GC.AnalogType.CaptureFormatType mCaptureFormat = TalviVel.GC.AnalogType.CaptureFormatType.cfpWMA;

        /// <summary>
        /// The switch for signal Capturing source status.
        /// </summary>
        public bool isCaptureMode;

        /// <summary>
        /// Time shifting switch.
        /// </summary>
        public bool isTSMode;

        /// <summary>
        /// Mute switch.
        /// </summary>
        public bool isMuteMode = false;
        /// <summary>
        /// Time-Shifting mute switch.
        /// </summary>
        public bool isTSMuteMode = false;
        /// <summary>
        /// Time-Shifting playback switch.
        /// </summary>
        public bool isTSPlay = true;
        /// <summary>
        /// Live mode switch.
        /// </summary>
        public bool isLiveMode = true;
        /// <summary>
        /// RDS switch.
        /// </summary>
        public bool isRDS;
        /// <summary>
        /// Last frequency in hertz set through SwitchChannel, SwitchFreq or SetFreq. SetFreq steps
        /// from it, and Add to my favorite stores it as a channel.
        /// </summary>
        private int freq;

        /// <summary>
        /// Main Menu
        /// </summary>
        public ContextMenuStrip cmsMain;
        /// <summary>
        /// Time-Shifting Menu
        /// </summary>
        public ContextMenuStrip cmsTimeShifting;

        /// <summary>
        /// Stop Capture Menu
        /// </summary>
        private ContextMenuStrip cmsStopCapture;

        /// <summary>
        /// The member that contains the menu item interface.
        /// </summary>
        ToolStripMenuItem[] msiChannel;
        /// <summary>
        /// Shared by all eight border handlers. It is true between a border's MouseDown and
        /// MouseUp, and MouseMove events resize the form only while it is true.
        /// </summary>
        private bool Active = false;
        /// <summary>
        /// Mouse position from the previous TopPanel move. A change in X restarts the hide-cursor
        /// timer.
        /// </summary>
        private Point oldp = new Point();

        /// <summary>
        /// Size and position saved on entering gadget mode and restored on leaving it. iGadgetLeft
        /// holds the old Top and GadgetTop the old Left, and GadgetMode reads them back in that
        /// same crossed pairing, so both sides must change together.
        /// </summary>
        private int iGadgetWidth = 240;
        private int iGadgetHeight = 180;
        private int iGadgetLeft;
        private int GadgetTop;

        #endregion

        #region ---Declare for Standalone Mode Items---
        /// <summary>
        /// The variable is controlling capture sometime (unit is second).
        /// </summary>
        private int capturetime = 0;
        /// <summary>
        /// Base name of the current capture, without folder or extension. tmFileSizeLimit_Tick
        /// rebuilds the full path from it.
        /// </summary>
        private string RecordingFileName = String.Empty;
        /// <summary>
        /// Cursor position within TopPanel when the left button went down. Dragging moves the form
        /// by the cursor's offset from this point.
        /// </summary>
        private Point OldPosition;
        private bool LeftMouseButtonDown = false;
        /// <summary>
        /// Whether a single click on the maximized form last brought the start panel forward; the
        /// next click reverses it.
        /// </summary>
        private bool ShowPanel = false;
        #endregion

        #region ---Declare for OEM Mode Items---
        /// <summary>
        /// Cleared by tmHideCursor after three seconds without horizontal movement. It is set again
        /// by movement or by leaving the panel.
        /// </summary>
        private bool isCursorShow = true;
        /// <summary>
        /// Cleared by a double click, so the delayed single-click handler that runs for the same
        /// clicks returns without acting and sets it back.
        /// </summary>
        private bool gMainFormClick = true;
        #endregion

        /// <summary>
        /// Modes passed to UpdateFMStatus. Each mode selects which of isLiveMode, isCaptureMode and
        /// isTSMode is true, and which context menu TopPanel shows.
        /// </summary>
        public enum eFMStatus : int
        {
            Live = 0,
            Capture = 1,
            TimeShifting = 2,
        }

        /// <summary>
        /// Construct function for FMForm class.
        /// </summary>
        public FMForm()
        {
            // Must run first, because borderEvents and the positioning below use controls it
            // creates.
            InitializeComponent();

            borderEvents();

            // Setting each WPF window's owner to this form's handle makes it an owned window,
            // which stays above this form and hides when the form is minimized. Reading Handle
            // here creates the form's window handle if it does not exist yet.
            System.Windows.Interop.WindowInteropHelper interop = new System.Windows.Interop.WindowInteropHelper(OSDForm);
            interop.Owner = this.Handle;

            System.Windows.Interop.WindowInteropHelper interop1 = new System.Windows.Interop.WindowInteropHelper(ControlForm);
            interop1.Owner = this.Handle;

            System.Windows.Interop.WindowInteropHelper interop2 = new System.Windows.Interop.WindowInteropHelper(SizeForm);
            interop2.Owner = this.Handle;

            System.Windows.Interop.WindowInteropHelper interop3 = new System.Windows.Interop.WindowInteropHelper(ChannelListWindow);
            interop3.Owner = this.Handle;

            // The wheel browses channels. Each notch moves a pending offset, and tmWheel tunes
            // once scrolling pauses.
            this.MouseWheel += FMForm_MouseWheel;

            // Border thickness comes from the panel settings, and the bars are then aligned inside
            // it. Positions are divided by DPI because the WPF windows use scaled units: at DPI
            // 1.25, a form Left of 500 with a 5-pixel border puts ControlForm at (500 + 5) / 1.25
            // = 404.
            BorderWidth = InitWindow.MainPanel.BorderSize;

            if (InitWindow.MainPanel.isHideBar == false)
            {
                ControlForm.Left = (this.Left + BorderWidth) / InitWindow.MainPanel.DPI;
                ControlForm.Top = ((this.Top + this.Height - BorderWidth) / InitWindow.MainPanel.DPI) - ControlForm.Height;
                SizeForm.Left = ((this.Left + this.Width - BorderWidth) / InitWindow.MainPanel.DPI) - SizeForm.Width;
                SizeForm.Top = (this.Top + BorderWidth) / InitWindow.MainPanel.DPI;
            }
            // Icons and texts are applied once here. ResetLanguage is public, so the texts can be
            // refreshed later.
            LoadImage();
            ResetLanguage();
        }

        /// <summary>
        /// Moves the pending wheel offset to the next channel that passes the list filter, wrapping
        /// around the ends, and previews that channel in the OSD; the actual tune happens in
        /// tmWheel_Tick. A scroll that comes back to the current channel, or any scroll while no
        /// channel is current, resets the offset and returns.
        /// </summary>
        private void FMForm_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                if (ChannelNow != -1 || fInfo.Length > 0)
                {
                    // Scrolling up. With 5 channels, ChannelNow 4 and no offset, the offset
                    // becomes 1. Index 5 is past the end, so the offset becomes -4 and the preview
                    // lands on channel 0.
                    if (e.Delta > 0)    //up
                    {
                        int FirstChannel = ChannelNow;
                        int ChannelIndex = ChannelNow;
                        do
                        {
                            offect++;
                            if ((ChannelIndex + offect) > (fInfo.Length - 1))
                            {
                                offect = -ChannelIndex;
                            }
                            // Ends the search after a full lap, so a list with no channel passing
                            // the filter does not loop forever.
                            if ((ChannelIndex + offect) == FirstChannel || FirstChannel < 0)
                            {
                                offect = 0;
                                return;
                            }
                        }
                        while (!CheckChannelType(ChannelIndex + offect));

                        // Splits hertz into whole MHz and hundredths: 89,700,000 gives 89 and 70,
                        // shown as 89.70 MHz.
                        long abc1 = fInfo[ChannelIndex + offect].Frequency / 1000000;
                        long abc2 = (fInfo[ChannelIndex + offect].Frequency - (abc1 * 1000000)) / 10000;

                        ShowOSD(fInfo[ChannelIndex + offect].CHNum + " - " + fInfo[ChannelIndex + offect].CHName + " - " + abc1.ToString() + "." + abc2.ToString("00") + " MHz");

                        // Disabling then enabling restarts tmWheel's one-second count, so the tune
                        // waits until a second after the last notch.
                        tmWheel.Enabled = false;
                        tmWheel.Enabled = true;
                    }
                    else
                    {
                        // Scrolling down mirrors the up case: from channel 0, the offset -1 wraps
                        // to fInfo.Length - 1, the last channel.
                        int FirstChannel = ChannelNow;
                        int ChannelIndex = ChannelNow;
                        do
                        {
                            offect--;
                            if ((ChannelIndex + offect) < 0)
                            {
                                offect = fInfo.Length - ChannelIndex - 1;
                            }
                            if ((ChannelIndex + offect) == FirstChannel || FirstChannel < 0)
                            {
                                offect = 0;
                                return;
                            }
                        }
                        while (!CheckChannelType(ChannelIndex + offect));

                        long abc1 = fInfo[ChannelIndex + offect].Frequency / 1000000;
                        long abc2 = (fInfo[ChannelIndex + offect].Frequency - (abc1 * 1000000)) / 10000;

                        ShowOSD(fInfo[ChannelIndex + offect].CHNum + " - " + fInfo[ChannelIndex + offect].CHName + " - " + abc1.ToString() + "." + abc2.ToString("00") + " MHz");
                        tmWheel.Enabled = false;
                        tmWheel.Enabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("FMForm_MouseWheel error:" + ex.Message);
            }
        }

        private void FMForm_VisibleChanged(object sender, EventArgs e)
        {
            // When the form hides, its owned windows are parked off screen. The location and mouse
            // handlers bring them back later.
            if (this.Visible == false)
            {
                SizeForm.Top = -1000;
                ControlForm.Top = -1000;
                OSDForm.Top = -1000;
                ChannelListWindow.Top = -3000;
            }
        }

        private void TVForm_LocationChanged(object sender, EventArgs e)
        {
            // Only windows currently on screen (Top above -500) follow the form; parked ones stay
            // parked.
            if (OSDForm.Top > -500)
            {
                OSDForm.Left = (this.Left + BorderWidth + (this.Width * InitWindow.MainPanel.OSDX) / 100) / InitWindow.MainPanel.DPI;
                OSDForm.Top = (this.Top + BorderWidth + (this.Height * InitWindow.MainPanel.OSDY) / 100) / InitWindow.MainPanel.DPI;
            }

            if (ControlForm.Top > -500 && InitWindow.MainPanel.isHideBar == false)
            {
                ControlForm.Left = (this.Left + BorderWidth) / InitWindow.MainPanel.DPI;
                ControlForm.Top = ((this.Top + this.Height - BorderWidth) / InitWindow.MainPanel.DPI) - ControlForm.Height;
                SizeForm.Left = ((this.Left + this.Width - BorderWidth) / InitWindow.MainPanel.DPI) - SizeForm.Width;
                SizeForm.Top = (this.Top + BorderWidth) / InitWindow.MainPanel.DPI;
            }
            if (ChannelListWindow.Top > -500)
            {
                // The channel list sits just left of the form. When that position would be left of
                // the screen, it falls back to the form's own Left value.
                double tempWidth = this.Left / InitWindow.MainPanel.DPI - (Convert.ToInt32(ChannelListWindow.Width));
                if (tempWidth < 0)
                {
                    tempWidth = this.Left;
                }
                ChannelListWindow.Left = tempWidth;
                ChannelListWindow.Top = this.Top / InitWindow.MainPanel.DPI;
            }
        }

        /// <summary>
        /// Only a tuner that has a Radio saves its state and releases the graph. Window geometry is
        /// saved only for a normal-size window outside gadget mode, and each value only when it
        /// passes the check beside it, so a maximized or off-screen window does not overwrite the
        /// stored layout.
        /// </summary>
        private void TVForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (Radio != null)
            {
                RegistryKey Flag = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (Flag != null)
                {
                    if (ChannelNow != -1)
                    {
                        // Keys join DeviceID and FtunerID as text, so device 0, tuner 1 stores
                        // 01FLastDChannel. Load and Launch_FM read the same keys back.
                        Flag.SetValue(DeviceID + FtunerID.ToString() + "FLastDChannel", ChannelNow);
                    }
                    if (WindowState != FormWindowState.Maximized && !InitWindow.MainPanel.isGadgetMode)
                    {
                        if (Left >= 0)
                        {
                            Flag.SetValue(DeviceID + FtunerID.ToString() + "FLeft", Left);
                        }
                        if (Top >= 0)
                        {
                            Flag.SetValue(DeviceID + FtunerID.ToString() + "FTop", Top);
                        }
                        if (Width >= 180)
                        {
                            Flag.SetValue(DeviceID + FtunerID.ToString() + "FWidth", Width);
                        }
                        if (Height >= 140)
                        {
                            Flag.SetValue(DeviceID + FtunerID.ToString() + "FHeight", Height);
                        }
                    }
                    Flag.SetValue(DeviceID + FtunerID.ToString() + "FMute", isMuteMode);
                    Flag.SetValue("LastSource", 5);
                }
                // Time-shifting is stopped without keeping its buffer file before the graph is
                // disposed.
                if (isTSMode == true)
                {
                    StopTS(false);
                }
                // A failure in Dispose is only logged, so the rest of the cleanup still runs.
                try
                {
                    Radio.Dispose();
                }
                catch (Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("FM dispose error: " + ex.Message);
                }
                Radio = null;
                StatusMessage = string.Empty;
                InitWindow.StartForm.lbStatus.Content = StatusMessage;
                ChannelMessage = string.Empty;
                InitWindow.StartForm.lbChannel.Content = ChannelMessage;
                TimeMessage = string.Empty;
                InitWindow.StartForm.lbTime.Content = TimeMessage;
                InitWindow.MainPanel.FocusDeviceID = -1;
                InitWindow.MainPanel.FocusFtunerID = -1;
                // Releases the focus ids and the FM count, then asks the panel to focus another
                // source. When CheckFocus returns false and the start panel is hidden, or the app
                // runs in game or no-panel mode, the whole application exits.
                InitWindow.MainPanel.FMCount--;
                InitWindow.StartForm.imShow.Visibility = Visibility.Hidden;
                InitWindow.MainPanel.GetFocus();
                if (InitWindow.MainPanel.CheckFocus() == false)
                {
                    if (InitWindow.StartForm.Visibility == Visibility.Hidden || InitWindow.MainPanel.isGameMode == true || InitWindow.MainPanel.isNoPanelMode == true)
                    {
                        InitWindow.MainPanel.Close();
                        Application.Exit();
                    }
                }
            }
        }

        /// <summary>
        /// Exercising keypad control UI function.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TVForm_KeyUp(object sender, KeyEventArgs e)
        {
            // Keys are ignored when the device lists no analog tuner. Every branch below works on
            // this form's Radio, fInfo and direct-entry state.
            if (InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo.Count > 0)
            {
                if (e.Modifiers == Keys.Control)
                {
                    if (e.KeyCode == Keys.L)        //Control+L the "Channel List".
                    {
                        if (InitWindow.MainPanel.isOEM == true)
                        {
                            // The channel list toggles. A parked window is shown, with CHListTimer
                            // stopped so it stays open; a shown window is parked.
                            if (ChannelListWindow.Top < -500)
                            {
                                ShowCHList();
                                CHListTimer.Enabled = false;
                            }
                            else
                            {
                                ChannelListWindow.Top = -3000;
                            }
                        }
                    }
                    else if (e.KeyCode == Keys.R)        //Control+R the "Capture"
                    {
                        Recording(0);
                    }
                    else if (e.KeyCode == Keys.S)        //Control+S the "TimeShifting"
                    {
                        TimeShiftingFunction();
                    }
                    else if (e.KeyCode == Keys.T)        //Control+T the "Always On Top"
                    {
                        SetTopMost(!TopMost);
                    }
                }
                else if (e.Modifiers == Keys.Alt)
                {
                    if (e.KeyCode == Keys.Return)         //Alt + Enter full screen
                    {
                        SetFullScreen();
                    }
                }
                else
                {
                    if (e.KeyCode == Keys.F8)
                    {
                        Mute(0);
                    }
                    if (e.KeyCode == Keys.F10)
                    {
                        VolumeChange(true);
                    }
                    if (e.KeyCode == Keys.F9)
                    {
                        VolumeChange(false);
                    }
                    // Key values 96 to 105 are the numeric keypad digits 0 to 9, so KeyValue - 96
                    // is the digit.
                    if (e.KeyValue >= 96 && e.KeyValue <= 105)
                    {
                        // Without a pending decimal point, each digit extends the number, and
                        // entries above 919 (Japan) or 1099 (elsewhere) are rejected and cleared.
                        // Typing 9, 7, 5 builds 975 and starts tmSwitchChannel, which tunes it as
                        // 97.5 MHz if no further key finishes the entry.
                        if (decimalkey == false)
                        {
                            keyChar = keyChar * 10 + (e.KeyValue - 96);
                            if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)
                            {
                                if (keyChar > 919)
                                {
                                    ShowOSD(Utility.GetLanuageString("InputError", "Input Error"));
                                    tmSwitchChannel.Enabled = false;
                                    keyChar = 0;
                                }
                                else
                                {
                                    ShowOSD(keyChar + " ...");
                                    tmSwitchChannel.Enabled = true;
                                }
                            }
                            else
                            {
                                if (keyChar > 1099)
                                {
                                    ShowOSD(Utility.GetLanuageString("InputError", "Input Error"));
                                    tmSwitchChannel.Enabled = false;
                                    keyChar = 0;
                                }
                                else
                                {
                                    ShowOSD(keyChar + " ...");
                                    tmSwitchChannel.Enabled = true;
                                }
                            }
                        }
                        else
                        {
                            // A digit after the decimal point completes the entry. 97, '.', 5
                            // gives keyChar1 97, keyChar2 5 and keyChar (970 + 5) * 100000 =
                            // 97,500,000 Hz, which lies inside the 87.5 to 108 MHz window and is
                            // tuned by SwitchFreq(97, 5).
                            int keyChar1 = keyChar;
                            int keyChar2 = e.KeyValue - 96;
                            keyChar = (keyChar * 10 + (e.KeyValue - 96)) * 100000;
                            decimalkey = false;
                            // For the Japanese country code the accepted window is 76.5 to 90 MHz,
                            // with both ends excluded.
                            if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)
                            {
                                if (keyChar > 76500000 && keyChar < 90000000)
                                {
                                    SwitchFreq(keyChar1, keyChar2);
                                }
                                else
                                {
                                    ShowOSD(Utility.GetLanuageString("InputError", "Input Error"));
                                }
                            }
                            else
                            {
                                if (keyChar > 87500000 && keyChar < 108000000)
                                {
                                    SwitchFreq(keyChar1, keyChar2);
                                }
                                else
                                {
                                    ShowOSD(Utility.GetLanuageString("InputError", "Input Error"));
                                }
                            }
                            // The entry is cleared and the pending timer stopped whether or not
                            // the frequency was accepted.
                            keyChar = 0;
                            tmSwitchChannel.Enabled = false;
                        }
                    }
                    else if (e.KeyValue >= 48 && e.KeyValue <= 57)
                    {
                        // Key values 48 to 57 are the main-row digits; this branch repeats the
                        // keypad logic with KeyValue - 48.
                        if (decimalkey == false)
                        {
                            keyChar = keyChar * 10 + (e.KeyValue - 48);
                            if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)
                            {
                                if (keyChar > 919)
                                {
                                    ShowOSD(Utility.GetLanuageString("InputError", "Input Error"));
                                    tmSwitchChannel.Enabled = false;
                                    keyChar = 0;
                                }
                                else
                                {
                                    ShowOSD(keyChar + " ...");
                                    tmSwitchChannel.Enabled = true;
                                }
                            }
                            else
                            {
                                if (keyChar > 1099)
                                {
                                    ShowOSD(Utility.GetLanuageString("InputError", "Input Error"));
                                    tmSwitchChannel.Enabled = false;
                                    keyChar = 0;
                                }
                                else
                                {
                                    ShowOSD(keyChar + " ...");
                                    tmSwitchChannel.Enabled = true;
                                }
                            }
                        }
                        else
                        {
                            int keyChar1 = keyChar;
                            int keyChar2 = e.KeyValue - 48;
                            keyChar = (keyChar * 10 + (e.KeyValue - 48)) * 100000;
                            decimalkey = false;
                            if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)
                            {
                                if (keyChar > 76500000 && keyChar < 90000000)
                                {
                                    SwitchFreq(keyChar1, keyChar2);
                                }
                                else
                                {
                                    ShowOSD(Utility.GetLanuageString("InputError", "Input Error"));
                                }
                            }
                            else
                            {
                                if (keyChar > 87500000 && keyChar < 108000000)
                                {
                                    SwitchFreq(keyChar1, keyChar2);
                                }
                                else
                                {
                                    ShowOSD(Utility.GetLanuageString("InputError", "Input Error"));
                                }
                            }
                            keyChar = 0;
                            tmSwitchChannel.Enabled = false;
                        }
                    }
                    else if (e.KeyValue == 110 || e.KeyValue == 190)
                    {
                        // 110 is the keypad decimal key and 190 the period key. The first press
                        // arms decimalkey, and a second press before a digit has no effect.
                        if (decimalkey == false)
                        {
                            decimalkey = true;
                            return;
                        }
                    }
                    else if (e.KeyCode == Keys.Right)
                    {
                        // Right and Left change the volume only once the form has a device and a
                        // Radio.
                        if (this.DeviceID != -1 && Radio != null)
                        {
                            VolumeChange(true);
                        }
                    }
                    else if (e.KeyCode == Keys.Left)
                    {
                        if (this.DeviceID != -1 && Radio != null)
                        {
                            VolumeChange(false);
                        }
                    }
                    else if (e.KeyCode == Keys.Up)
                    {
                        ChannelUp();
                    }
                    else if (e.KeyCode == Keys.Down)
                    {
                        ChannelDown();
                    }

                    else if (e.KeyCode == Keys.Return)
                    {
                        // Enter treats the digits as whole MHz: 98 becomes 98,000,000 Hz and is
                        // tuned through SwitchFreq(98, 0). Any pending decimal point is dropped.
                        int keyChar1 = keyChar;
                        keyChar = keyChar * 1000000;
                        decimalkey = false;
                        if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)
                        {
                            if (keyChar > 76500000 && keyChar < 90000000)
                            {
                                SwitchFreq(keyChar1, 0);
                                keyChar = 0;
                            }
                            else
                            {
                                ShowOSD(Utility.GetLanuageString("InputError", "Input Error"));
                                keyChar = 0;
                            }
                        }
                        else
                        {
                            if (keyChar > 87500000 && keyChar < 108000000)
                            {
                                SwitchFreq(keyChar1, 0);
                                keyChar = 0;
                            }
                            else
                            {
                                ShowOSD(Utility.GetLanuageString("InputError", "Input Error"));
                                keyChar = 0;
                            }
                        }
                        tmSwitchChannel.Enabled = false;
                    }
                    else if (e.KeyCode == Keys.Back)
                    {
                        // Backspace recalls the previous channel, as the Recall Channel menu item
                        // does.
                        if (LastChannel != -1)
                        {
                            SwitchChannel(LastChannel);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Restores this tuner's window geometry, topmost and mute settings from the registry, then
        /// passes the ids to the owned windows and makes the bars visible. Visible = true in
        /// Launch_FM raises this event after Radio exists, so Mute can reach the graph.
        /// </summary>
        private void FMForm_Load(object sender, EventArgs e)
        {
            RegistryKey Flag = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (Flag != null)
            {
                this.Left = Convert.ToInt32(Flag.GetValue(DeviceID + FtunerID.ToString() + "FLeft", 0));
                // A stored position that is negative or beyond the primary screen falls back to 0,
                // so the window's corner starts on the primary screen.
                if (this.Left > System.Windows.SystemParameters.PrimaryScreenWidth || this.Left < 0)
                {
                    this.Left = 0;
                }
                this.Top = Convert.ToInt32(Flag.GetValue(DeviceID + FtunerID.ToString() + "FTop", 0));
                if (this.Top > System.Windows.SystemParameters.PrimaryScreenHeight || this.Top < 0)
                {
                    this.Top = 0;
                }
                // Missing size values default to 401 by 300 pixels.
                this.Width = Convert.ToInt32(Flag.GetValue(DeviceID + FtunerID.ToString() + "FWidth", 401));
                this.Height = Convert.ToInt32(Flag.GetValue(DeviceID + FtunerID.ToString() + "FHeight", 300));
                SetTopMost(Convert.ToBoolean(Flag.GetValue(DeviceID + FtunerID.ToString() + "FOnTop", false)));
                isMuteMode = Convert.ToBoolean(Flag.GetValue(DeviceID + FtunerID.ToString() + "FMute", false));
                isSaveTSFile = Convert.ToBoolean(Flag.GetValue("FSaveTSFile", false));
                if (isMuteMode == true)
                {
                    Mute(1);
                }
            }

            // The owned windows get the same ids, so their own actions address this tuner.
            ControlForm.DeviceID = DeviceID;
            ControlForm.FtunerID = FtunerID;
            SizeForm.DeviceID = DeviceID;
            SizeForm.FtunerID = FtunerID;
            ChannelListWindow.DeviceID = DeviceID;
            ChannelListWindow.TunerID = FtunerID;
            ChannelListWindow.SourceType = "FM";
            ChannelListWindow.SetMode();
            ControlForm.Visibility = Visibility.Visible;
            SizeForm.Visibility = Visibility.Visible;
            // tmCheckMouse hides the bars once the cursor has left the form.
            tmCheckMouse.Enabled = true;

            if (InitWindow.MainPanel.isNoPanelMode)
            {
                HideBorders();
            }

            // With the bar hidden, the right-click menu is removed too. UpdateFMStatus and the
            // time-shifting handlers check isHideBar before putting a menu back.
            if (InitWindow.MainPanel.isHideBar)
            {
                TopPanel.ContextMenuStrip = null;
            }
        }

        /// <summary>
        /// Mirrors the form's Enabled state onto the owned WPF windows. When the form is disabled,
        /// those windows are also parked off screen, so none can be used while this form is
        /// blocked.
        /// </summary>
        private void FMForm_EnabledChanged(object sender, EventArgs e)
        {
            if (Enabled)
            {
                ControlForm.IsEnabled = true;
                SizeForm.IsEnabled = true;
                OSDForm.IsEnabled = true;
                ChannelListWindow.IsEnabled = true;
            }
            else
            {
                ControlForm.IsEnabled = false;
                SizeForm.IsEnabled = false;
                OSDForm.IsEnabled = false;
                ChannelListWindow.IsEnabled = false;
                ControlForm.Top = -1000;
                SizeForm.Top = -1000;
                OSDForm.Top = -1000;
                ChannelListWindow.Top = -3000;
            }
        }

        #region ---Panel events---
        /// <summary>
        /// Connects the eight border strips to their resize handlers; all of them share the Active
        /// flag.
        /// </summary>
        private void borderEvents()
        {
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

        #region ---borderE events---
        private void borderE_MouseDown(object sender, MouseEventArgs e)
        {
            Active = true;
        }
        /// <summary>
        /// e.Location is relative to the border strip, so dragging 12 pixels past the east edge
        /// gives X 12 and widens the form by 12.
        /// </summary>
        private void borderE_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                Size = new Size(Width + e.Location.X, Height);
                Refresh();
            }
        }
        private void borderE_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }
        #endregion

        #region ---borderS events---
        private void borderS_MouseDown(object sender, MouseEventArgs e)
        {
            Active = true;
        }
        /// <summary>
        /// The bottom edge follows the same rule with Y: dragging 8 pixels below the strip adds 8
        /// to Height.
        /// </summary>
        private void borderS_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                Size = new Size(Width, Height + e.Y);
                Refresh();
            }
        }
        private void borderS_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }
        #endregion

        #region ---borderSE events---
        private void borderSE_MouseDown(object sender, MouseEventArgs e)
        {
            Active = true;
        }
        /// <summary>
        /// The bottom-right corner grows both dimensions by the cursor's offset from the strip.
        /// </summary>
        private void borderSE_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                Size = new Size(Width + e.X, Height + e.Y);
                Refresh();
            }
        }
        private void borderSE_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }
        #endregion

        #region ---borderW events---
        private void borderW_MouseDown(object sender, MouseEventArgs e)
        {
            Active = true;
        }
        /// <summary>
        /// Dragging the left edge moves Left by e.X and shrinks Width by e.X, keeping the right
        /// edge fixed: X -10 moves the form 10 pixels left and makes it 10 wider. The two
        /// assignments swap order with the drag direction.
        /// </summary>
        private void borderW_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                Refresh();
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
        private void borderW_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }
        #endregion

        #region ---borderSW events---
        private void borderSW_MouseDown(object sender, MouseEventArgs e)
        {
            Active = true;
        }
        /// <summary>
        /// Combines the left-edge rule for X with the bottom-edge rule for Y, so the top-right
        /// corner stays put.
        /// </summary>
        private void borderSW_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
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
        private void borderSW_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }
        #endregion

        #region ---borderN events---
        private void borderN_MouseDown(object sender, MouseEventArgs e)
        {
            Active = true;
        }
        /// <summary>
        /// Top edge: Top moves by e.Y and Height shrinks by the same amount, keeping the bottom
        /// edge fixed.
        /// </summary>
        private void borderN_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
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
        private void borderN_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }
        #endregion

        #region ---borderNE events---
        private void borderNE_MouseDown(object sender, MouseEventArgs e)
        {
            Active = true;
        }
        /// <summary>
        /// Uses the top-edge rule for Y and the right-edge rule for X, so the bottom-left corner
        /// stays put.
        /// </summary>
        private void borderNE_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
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
        private void borderNE_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }
        #endregion

        #region ---borderNW events---
        private void borderNW_MouseDown(object sender, MouseEventArgs e)
        {
            Active = true;
        }
        /// <summary>
        /// Both the left and top edges move, so the bottom-right corner stays fixed.
        /// </summary>
        private void borderNW_MouseMove(object sender, MouseEventArgs e)
        {
            if (Active)
            {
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
        private void borderNW_MouseUp(object sender, MouseEventArgs e)
        {
            Active = false;
        }
        #endregion

        /// <summary>
        /// Thickness of the resize frame. The east strip's width is the stored value, and setting
        /// it sizes all four sides. Positions of the owned bars add or subtract this value.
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
        /// Write-only. borderSW and borderNW both receive the value through the chained assignment.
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
                borderSW.BackColor =
                borderNW.BackColor = value;
            }
        }

        /// <summary>
        /// Zero thickness plus hidden strips let the content fill the whole form, as used by full
        /// screen, gadget and no-panel modes.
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
        /// Does nothing in no-panel mode, so borders hidden at load stay hidden there.
        /// </summary>
        public void ShowBorders()
        {
            if (InitWindow.MainPanel.isNoPanelMode == true)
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

        /// <summary>
        /// Keeps the stacked panels the size of the form, then recomputes the control bar. Its
        /// width is the inner width in WPF units, and its height a twentieth of that, or an eighth
        /// in gadget mode. A 406-pixel form with 3-pixel borders at DPI 1 gives a bar 400 wide and
        /// 20 high.
        /// </summary>
        private void TVForm_SizeChanged(object sender, EventArgs e)
        {
            plTimeShifting.Width = plTV.Width;
            plTimeShifting.Height = plTV.Height;
            plTimeShifting.Left = plTV.Left;
            plTimeShifting.Top = plTV.Top;

            TopPanel.Width = this.Width;
            TopPanel.Height = this.Height;
            TopPanel.Left = 0;
            TopPanel.Top = 0;

            pbTop.Left = TopPanel.Left;
            pbTop.Top = TopPanel.Top;
            pbTop.Width = TopPanel.Width;
            pbTop.Height = TopPanel.Height;


            // A form no wider than both borders gets a zero-width bar instead of a negative one.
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
            if (!InitWindow.MainPanel.isHideBar)
            {
                ControlForm.Left = (this.Left + BorderWidth) / InitWindow.MainPanel.DPI;
                ControlForm.Top = ((this.Top + this.Height - BorderWidth) / InitWindow.MainPanel.DPI) - ControlForm.Height;
                SizeForm.Left = ((this.Left + this.Width - BorderWidth) / InitWindow.MainPanel.DPI) - SizeForm.Width;
                SizeForm.Top = (this.Top + BorderWidth) / InitWindow.MainPanel.DPI;
            }
            // The OSD is parked because its position and font depend on the old size; the next
            // ShowOSD recomputes them.
            OSDForm.Top = -1000;
            ChannelListWindow.Height = this.Height / InitWindow.MainPanel.DPI;
        }

        /// <summary>
        /// Builds the radio only when this tuner's registered form has no Radio yet. It uses fixed
        /// start settings: 89,700,000 Hz, antenna input, no video source and the display layer.
        /// </summary>
        public void ExecuteFM()
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[FtunerID].Radio == null)
            {
                graphState.countryCode = InitWindow.MainPanel.CountryCode;
                graphState.frequency = 89700000;
                graphState.tunerType = AnalogType.AnalogInputType.aitAntenna;
                graphState.videoSource = AnalogType.VideoSource.vidSrcNone;
                graphState.videoStandard = AnalogType.VideoStandard.vsNTSC_M;
                graphState.pResolution.width = 720;
                graphState.pResolution.height = 480;
                graphState.sdkLayer = AnalogType.SDKLayer.slDisplayLayer;

                Launch_FM();
            }
        }

        /// <summary>
        /// Creates and starts the FM graph for tuner FtunerID, loads the channel table and tunes
        /// the last saved channel. Each failure writes StatusMessage and the error log, drops Radio
        /// and returns. Creation errors, init exceptions and preview failures also call Close_FM,
        /// while a non-zero init result ends the process in game or no-panel mode.
        /// </summary>
        private void Launch_FM()
        {
            if (InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo.Count > 0)
            {
                // For devices with the E390 flag, a registry value is set to 1 while the graph is
                // built and back to 0 at the end.
                if (InitWindow.MainPanel.DeviceIs[DeviceID].E390)
                {
                    RegistryKey Flag = Registry.CurrentUser.OpenSubKey(@"Software\Trident", true);
                    if (Flag != null)
                    {
                        Flag.SetValue("TridentFM", "1");
                    }
                }

                // Filter names and device paths for this tuner come from the device enumeration in
                // DevInformation.
                AnalogType.FilterInfo mFilterInfo = new AnalogType.FilterInfo();
                mFilterInfo.pTvTunerName = InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[FtunerID].TVTunerFilter;
                mFilterInfo.pTvAudioName = InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[FtunerID].TVAudioFilter;
                mFilterInfo.pCrossbarName = InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[FtunerID].CrossbarFilter;
                mFilterInfo.pVideoCaptureName = InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[FtunerID].CaptureFilter;
                mFilterInfo.pTvTunerDevicePath = InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[FtunerID].TVTunerPath;
                mFilterInfo.pTvAudioDevicePath = InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[FtunerID].TVAudioPath;
                mFilterInfo.pCrossbarDevicePath = InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[FtunerID].CrossbarPath;
                mFilterInfo.pVideoCaptureDevicePath = InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo[FtunerID].CapturePath;

                try
                {
                    Radio = new AnalogRadio(mFilterInfo, "", 0);
                }
                catch (Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("Create Error: " + ex.Message);
                    StatusMessage = "Create Error";
                    InitWindow.StartForm.lbStatus.Content = StatusMessage;
                    InitWindow.MainPanel.Close_FM(DeviceID, FtunerID);
                    Radio = null;
                    return;
                }

                int iRet;
                try
                {
                    iRet = Radio.init(graphState);
                    // DoEvents lets the UI handle queued messages while the graph starts.
                    Application.DoEvents();
                    if (iRet != 0)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("Init Fail");
                        StatusMessage = "Init Fail";
                        InitWindow.StartForm.lbStatus.Content = StatusMessage;
                        Radio = null;
                        if (InitWindow.MainPanel.isGameMode == true || InitWindow.MainPanel.isNoPanelMode == true)
                        {
                            Environment.Exit(0);
                        }
                        return;
                    }
                }
                catch (Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("Init Error" + ex.Message);
                    StatusMessage = "Init Error";
                    InitWindow.StartForm.lbStatus.Content = StatusMessage;
                    InitWindow.MainPanel.Close_FM(DeviceID, FtunerID);
                    Radio = null;
                    return;
                }

                // The preview result decides further down whether the tuner is kept; the channel
                // table is loaded either way.
                int iPreviewReturn = Radio.startPreview();
                Application.DoEvents();

                // Without a channel table, the setup wizard opens for this device, and the start
                // panel is disabled while it is shown.
                if ((!File.Exists(InitWindow.SettingFolder + "\\ChannelTable\\FM.ini")) && InitWindow.StartForm.IsEnabled == true)
                {
                    InitWindow.StartForm.IsEnabled = false;
                    InitWindow.SetupWizard.Owner = InitWindow.StartForm;
                    InitWindow.SetupWizard.Visibility = Visibility.Visible;
                    InitWindow.SetupWizard.bNeedChanged = false;
                    InitWindow.SetupWizard.ShowFM(DeviceID);
                }

                // fInfo is sized from the table's channel count before the records are read, so it
                // is allocated even when reading the records throws.
                ChannelConfig = new chConfig(Application.StartupPath);
                int TotalCount1 = ChannelConfig.getTotalChannelCount(InitWindow.SettingFolder, "\\ChannelTable\\FM.ini");
                fInfo = new FMInfo[TotalCount1];
                try
                {
                    ChannelConfig.getRecordbyFilename(InitWindow.SettingFolder, "\\ChannelTable\\FM.ini", ref fInfo);
                    SetChannelList();
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(Utility.GetLanuageString("LoadTableError", "Load channel table error and please scan again."));
                    InitWindow.MainPanel.WriteErrorMessage("Load channel table error: " + ex.Message);
                }
                if (iPreviewReturn == 0)
                {
                    string tuner = string.Empty;
                    // The tuner number is shown one-based, and only when the device has more than
                    // one analog tuner: FtunerID 1 shows as #2.
                    if (InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo.Count > 1)
                    {
                        tuner = " #" + (FtunerID + 1).ToString();
                    }
                    StatusMessage = Utility.GetLanuageString("FM", "FM") + tuner + " - " + Utility.GetLanuageString("Live", "Live");
                    InitWindow.StartForm.lbStatus.Content = StatusMessage;
                    RegistryKey Flag = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (Flag != null)
                    {
                        // Tunes the last channel saved at close, or 0 when none is stored.
                        // SwitchChannel refuses an index that no longer fits the table.
                        SwitchChannel(Convert.ToInt32(Flag.GetValue(DeviceID + FtunerID.ToString() + "FLastDChannel", 0)));
                    }
                    else
                    {
                        SwitchChannel(0);
                    }
                    // Visible = true raises Load, which restores the saved layout and mute. The
                    // focus ids of every other source type are then cleared, so this tuner becomes
                    // the focused one.
                    Visible = true;
                    OSDForm.Visibility = Visibility.Visible;
                    ChannelListWindow.Visibility = Visibility.Visible;
                    InitWindow.MainPanel.FocusDeviceID = DeviceID;
                    InitWindow.MainPanel.FocusFtunerID = FtunerID;
                    InitWindow.MainPanel.FocusAtunerID = -1;
                    InitWindow.MainPanel.FocusDtunerID = -1;
                    InitWindow.MainPanel.FocusTtunerID = -1;
                    InitWindow.MainPanel.FocusPtunerID = -1;
                    InitWindow.MainPanel.FocusCaptureID = -1;
                    InitWindow.MainPanel.FocusCtunerID = -1;
                    InitWindow.MainPanel.FMCount++;
                    Focus();
                    InitWindow.MainPanel.CheckFocus();
                    string atunerOutput = string.Empty;
                    RegistryKey Flag2 = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (Flag2 != null)
                    {
                        // The audio output comes from the analog tuner's stored setting. For one
                        // device flag, an empty setting is replaced by a fixed default output
                        // device name.
                        atunerOutput = Convert.ToString(Flag2.GetValue(DeviceID.ToString() + FtunerID.ToString() + "AAudioOutput"));
                        if (InitWindow.MainPanel.DeviceIs[DeviceID].Conexant == true && atunerOutput == string.Empty)
                        {
                            Radio.setAudioRender("Default WaveOut Device");
                        }
                        else
                        {
                            Radio.setAudioRender(atunerOutput);
                        }
                    }
                }
                else
                {
                    InitWindow.MainPanel.WriteErrorMessage("Start preview fail");
                    StatusMessage = "Start preview fail";
                    InitWindow.StartForm.lbStatus.Content = StatusMessage;
                    InitWindow.MainPanel.Close_FM(DeviceID, FtunerID);
                    Radio = null;
                    return;
                }
                // The RDS button appears only for devices flagged as RDS-capable.
                if (Radio != null && InitWindow.MainPanel.DeviceIs[DeviceID].RDS == true)
                {
                    ControlForm.imRDS.Visibility = Visibility.Visible;
                }
                else
                {
                    ControlForm.imRDS.Visibility = Visibility.Collapsed;
                }
                if (InitWindow.MainPanel.DeviceIs[DeviceID].E390)
                {
                    RegistryKey Flag = Registry.CurrentUser.OpenSubKey(@"Software\Trident", true);
                    if (Flag != null)
                    {
                        Flag.SetValue("TridentFM", "0");
                    }
                }

            }
        }

        /// <summary>
        /// Values other than WAVE, WMA and AAC are ignored, and the previous format is kept.
        /// </summary>
        public AnalogType.CaptureFormatType CaptureFormat
        {
            get
            {
                return mCaptureFormat;
            }
            set
            {
                if ((value == AnalogType.CaptureFormatType.cfpWAVE) || 
                    (value == AnalogType.CaptureFormatType.cfpWMA) || 
                    (value == AnalogType.CaptureFormatType.cfpAAC))
                {
                    mCaptureFormat = value;
                }
            }
        }
        /// <summary>
        /// Capture &gt; 0 starts, &lt; 0 stops and 0 toggles. Asking for the state already in force
        /// returns true without doing anything. Returns false when there is no Radio, time-shifting
        /// is on, or startCapture fails.
        /// </summary>
        public bool Recording(int Capture)
        {
            if (Radio != null && isTSMode == false)
            {
                bool doCapture = false;
                string CHName = string.Empty;

                if (Capture > 0)
                {
                    doCapture = true;
                    if (isCaptureMode == true)
                    {
                        return true;
                    }
                }
                else if (Capture < 0)
                {
                    doCapture = false;
                    if (isCaptureMode == false)
                    {
                        return true;
                    }
                }
                else
                {
                    doCapture = !isCaptureMode;
                }
                if (!doCapture)
                {

                    // Stopping returns to live mode, turns off the limit, clock and schedule
                    // timers, and clears the elapsed time on the panel.
                    Radio.stopCapture();
                    UpdateFMStatus(eFMStatus.Live);

                    if (tempMute)
                    {
                        tempMute = false;
                        Mute(1);
                    }
                    tmRecordingTimeLimit.Enabled = false;
                    tmFileSizeLimit.Enabled = false;
                    tmCaptureTime.Enabled = false;
                    tmSchedule.Enabled = false;
                    TimeMessage = string.Empty;
                    InitWindow.StartForm.lbTime.Content = TimeMessage;
                    return true;
                }
                else
                {
                    RegistryKey Flag2 = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (Flag2 != null)
                    {
                        // The capture folder is reread from the registry on each start. A folder
                        // that does not exist falls back to the user's Documents folder.
                        InitWindow.MainPanel.VideoFolder = Flag2.GetValue("VideoPath", System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal)).ToString();
                        if (!Directory.Exists(InitWindow.MainPanel.VideoFolder))
                        {
                            InitWindow.MainPanel.VideoFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\";
                        }
                    }

                    //set capture filename
                    // When the "Channel List" don't have any channel.
                    if (fInfo.Length > 0 && ChannelNow != -1)
                    {
                        // With a current channel, the name gets a suffix of _CH, the channel
                        // number, an underscore and the channel name; without channels it is the
                        // time stamp alone.
                        CHName = "_CH" + fInfo[ChannelNow].CHNum + "_" + fInfo[ChannelNow].CHName;
                    }
                    AnalogType.EncParam encPara = new AnalogType.EncParam();
                    encPara.captureFormat = mCaptureFormat;
                    RegistryKey Flag = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    if (Flag != null)
                    {
                        if (Convert.ToBoolean(Flag.GetValue("UserDefine", false)))
                        {
                            RecordingFileName = Convert.ToString(Flag.GetValue("CaptureFileName", "userdefine"));
                        }
                        else
                        {
                            // The default name is the local date and time as a four-digit year,
                            // then two-digit month, day, hour and minute, in the shape
                            // yyyyMMdd_HHmm.
                            RecordingFileName = String.Format("{0:0000}{1:00}{2:00}_{3:00}{4:00}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute) + CHName;
                        }
                    }
                    else
                    {
                        RecordingFileName = String.Format("{0:0000}{1:00}{2:00}_{3:00}{4:00}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute) + CHName;
                    }
                    RecordingFileName = Utility.CheckAvailableString(RecordingFileName);

                    string ext = string.Empty;
                    // AAC captures use the .mpg extension. The extension is used here only to look
                    // for an existing file.
                    switch (CaptureFormat)
                    {
                        case AnalogType.CaptureFormatType.cfpAAC:
                            ext = ext + ".mpg";
                            break;
                        case AnalogType.CaptureFormatType.cfpWAVE:
                            ext = ext + ".wav";
                            break;
                        case AnalogType.CaptureFormatType.cfpWMA:
                            ext = ext + ".wma";
                            break;
                        default:
                            ext = ext + ".wav";
                            break;
                    }
                    // An existing file is not reused: if name.wav exists, the first free name
                    // among name_1.wav, name_2.wav and so on is taken.
                    int i = 1;
                    string tempFileName = RecordingFileName;
                    while (File.Exists(InitWindow.MainPanel.VideoFolder + "\\" + tempFileName + ext))
                    {
                        tempFileName = RecordingFileName + "_" + i;
                        i += 1;
                    }
                    RecordingFileName = tempFileName;

                    encPara.pFilePath = InitWindow.MainPanel.VideoFolder + "\\";
                    encPara.pFileBaseName = RecordingFileName;
                    // On a non-zero result, only the error is logged and the state stays live.
                    int iRet = Radio.startCapture(encPara);
                    if (iRet != 0)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("Start captrue fail : " + iRet + Environment.NewLine);
                        return false;
                    }
                    // Silent recording mutes only when sound was on, and it marks that with
                    // tempMute.
                    if (isSilentRecord && !isMuteMode)
                    {
                        tempMute = true;
                        Mute(1);
                    }
                    // Limits of 0 or below (-1 by default) leave the matching timer off. The time
                    // limit counts minutes in the timer's Tag, starting from 0.
                    if (RecordTimeLimit > 0)
                    {
                        tmRecordingTimeLimit.Tag = 0;
                        tmRecordingTimeLimit.Enabled = true;
                    }
                    if (FileSizeLimit > 0)
                    {
                        tmFileSizeLimit.Enabled = true;
                    }
                    UpdateFMStatus(eFMStatus.Capture);

                    // capturetime counts seconds for the elapsed-time label and restarts at 0 with
                    // each capture.
                    capturetime = 0;
                    tmCaptureTime.Enabled = true;
                    return true;
                }
            }
            return false;
        }

        private void msiCapture_Click(object sender, EventArgs e)
        {
            Recording(0);
        }

        private void msiStopCapture_Click(object sender, EventArgs e)
        {
            Recording(-1);
        }

        /// <summary>
        /// Runs once a minute, with Tag counting the ticks, so RecordTimeLimit 30 stops the capture
        /// on the thirtieth tick, about 30 minutes in. While a schedule is running, the timer turns
        /// itself off and leaves the end time to tmSchedule.
        /// </summary>
        private void tmRecordingTimeLimit_Tick(object sender, EventArgs e)
        {
            if (tmSchedule.Enabled == true)
            {
                tmRecordingTimeLimit.Enabled = false;
            }
            int count = Convert.ToInt32(tmRecordingTimeLimit.Tag);
            count++;
            if (count >= RecordTimeLimit)
            {
                Recording(-1);
            }
            tmRecordingTimeLimit.Tag = count;
        }

        /// <summary>
        /// Checked every second. Length / 1024 / 1024 is integer division, so the size is in whole
        /// megabytes: with a limit of 100, the capture stops once the file reaches 101 MB. Errors
        /// such as a file not yet present are logged, and the next tick tries again.
        /// </summary>
        private void tmFileSizeLimit_Tick(object sender, EventArgs e)
        {
            if (tmSchedule.Enabled == true)
            {
                tmFileSizeLimit.Enabled = false;
            }
            try
            {
                string SourcePath = InitWindow.MainPanel.VideoFolder + "\\" + RecordingFileName;
                switch (CaptureFormat)
                {
                    case AnalogType.CaptureFormatType.cfpAAC:
                        SourcePath = SourcePath + ".mpg";
                        break;
                    case AnalogType.CaptureFormatType.cfpWAVE:
                        SourcePath = SourcePath + ".wav";
                        break;
                    case AnalogType.CaptureFormatType.cfpWMA:
                        SourcePath = SourcePath + ".wma";
                        break;
                    default:
                        SourcePath = SourcePath + ".mpg";
                        break;
                }
                FileInfo fileInfo = new FileInfo(SourcePath);
                float FileSize = fileInfo.Length / 1024 / 1024;
                if (FileSize > FileSizeLimit)
                {
                    Recording(-1);
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("FileSizeLimit error: " + ex.Message);
            }
        }

        /// <summary>
        /// Fires after the scheduled duration. It stops the capture, which also disables this
        /// timer, then sends message 9502 to a window titled Scheduled Record if one is found.
        /// </summary>
        private void tmSchedule_Tick(object sender, EventArgs e)
        {
            Recording(-1);
            string caption = "Scheduled Record";
            int DayList = Utility.FindWindow(null, caption);
            if (DayList != 0)
            {
                Utility.SendMessage(DayList, 9502, 0, 0);
            }
        }

        /// <summary>
        /// A scheduled recording (the panel's message 9501): tunes the item's channel, starts capture
        /// and lets tmSchedule end it after the item's duration.
        /// </summary>
        public void StartScheduledRecord(int channel, TimeSpan duration)
        {
            SwitchChannel(channel);
            if (Recording(1) == true)
            {
                // Interval is in milliseconds, so a 90-minute item gives 5,400,000.
                tmSchedule.Interval = (int)duration.TotalMilliseconds;
                tmSchedule.Enabled = true;
            }
        }

        /// <summary>
        /// Each format item saves its index (0 WAVE, 1 WMA, 2 AAC) under FMCaptureFormat, sets the
        /// format and toggles capture. Nothing happens when the registry key cannot be opened.
        /// </summary>
        private void msiCaptureWave_Click(object sender, EventArgs e)
        {
            RegistryKey Flag = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (Flag != null)
            {
                Flag.SetValue("FMCaptureFormat", 0);
                CaptureFormat = AnalogType.CaptureFormatType.cfpWAVE;
                Recording(0);
            }
        }
        private void msiCaptureWMA_Click(object sender, EventArgs e)
        {
            RegistryKey Flag = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (Flag != null)
            {
                Flag.SetValue("FMCaptureFormat", 1);
                CaptureFormat = AnalogType.CaptureFormatType.cfpWMA;
                Recording(0);
            }
        }
        private void msiCaptureAAC_Click(object sender, EventArgs e)
        {
            RegistryKey Flag = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (Flag != null)
            {
                Flag.SetValue("FMCaptureFormat", 2);
                CaptureFormat = AnalogType.CaptureFormatType.cfpAAC;
                Recording(0);
            }
        }

        #region ---TimeShifting Menu & Channel Menu Use---
        /// <summary>
        /// On failure, TimeShiftingFunction has already removed the context menu, so it is put back
        /// here unless the bar is hidden.
        /// </summary>
        private void msiTimeShifting_Click(object sender, EventArgs e)
        {
            if (TimeShiftingFunction() == true)
            {
                SetTSStatus(false);
            }
            else
            {
                if (!InitWindow.MainPanel.isHideBar)
                {
                    TopPanel.ContextMenuStrip = cmsMain;
                }
            }
        }

        /// <summary>
        /// Routes sound and panels between live and time-shifted playback, and switches the control
        /// bar's button set. ShowMessage is off during the mute swap, so any ShowOSD call made in
        /// between is suppressed. isMuteMode tracks the live mute the swap leaves in force.
        /// </summary>
        public void SetTSStatus(bool LiveNow)
        {
            //When LiveNow is false to Launch off TS Status,if true doing LiveNow status.

            if (LiveNow)
            {
                plTimeShifting.Visible = false;
                plTV.Visible = true;

                ShowMessage = false;
                Radio.setTSMute(true);
                Radio.setMute(false);
                isMuteMode = false;
                ShowMessage = true;
                ControlForm.dpFunction.Visibility = Visibility.Visible;
                ControlForm.dpTSFunction.Visibility = Visibility.Hidden;
                ControlForm.tmTimeShifting.IsEnabled = false;

                UpdateFMStatus(eFMStatus.Live);
            }
            else
            {
                plTimeShifting.Visible = true;
                plTV.Visible = false;

                ShowMessage = false;
                Radio.setTSMute(false);
                Radio.setMute(true);
                isMuteMode = true;
                ShowMessage = true;
                ControlForm.dpFunction.Visibility = Visibility.Hidden;
                ControlForm.dpTSFunction.Visibility = Visibility.Visible;
                ControlForm.tmTimeShifting.IsEnabled = true;

                UpdateFMStatus(eFMStatus.TimeShifting);
            }
        }

        private void msiPlayTS_Click(object sender, EventArgs e)
        {
            PlayTS();
        }

        private void msiPauseTS_Click(object sender, EventArgs e)
        {
            PauseTS();
        }

        private void msiForwardTS_Click(object sender, EventArgs e)
        {
            ForwardTS();
        }

        private void msiBackwardTS_Click(object sender, EventArgs e)
        {
            BackwardTS();
        }

        /// <summary>
        /// The buffer file is kept only when the isSaveTSFile setting asks for it.
        /// </summary>
        private void msiStopTS_Click(object sender, EventArgs e)
        {
            if (StopTS(isSaveTSFile))
            {
                SetTSStatus(true);
            }
        }

        /// <summary>
        /// The Switch to Preview item's color is its state. Black means the time-shifted view is
        /// showing, so a click goes to live; red means the reverse.
        /// </summary>
        private void msiSwitchtoPreview_Click(object sender, EventArgs e)
        {
            if (msiSwitchToPreview.ForeColor == System.Drawing.Color.Black)
            {
                SwitchTSandLive(true);
            }
            else
            {
                SwitchTSandLive(false);
            }
        }

        /// <summary>
        /// Flips between hearing the live tuner and the time-shifted player without stopping
        /// time-shifting. Only one of the two audio paths is unmuted, and the transport items are
        /// shown only in the time-shifted view.
        /// </summary>
        public void SwitchTSandLive(bool Live)
        {
            if (Live)
            {
                plTimeShifting.Visible = false;
                plTV.Visible = true;
                msiSwitchToPreview.ForeColor = System.Drawing.Color.Red;
                msiPlayTS.Visible = false;
                msiPauseTS.Visible = false;
                msiForwardTS.Visible = false;
                msiBackwardTS.Visible = false;

                Radio.setMute(false);
                Radio.setTSMute(true);
            }
            else
            {
                plTimeShifting.Visible = true;
                plTV.Visible = false;
                msiSwitchToPreview.ForeColor = System.Drawing.Color.Black;
                msiPlayTS.Visible = true;
                msiPauseTS.Visible = true;
                msiForwardTS.Visible = true;
                msiBackwardTS.Visible = true;

                Radio.setMute(true);
                Radio.setTSMute(false);
            }
        }

        /// <summary>
        /// Control TS(TimeShifting) on and off switch.
        /// </summary>
        public bool TimeShiftingFunction()
        {
            // The context menu is removed at once, before any check. Success installs the
            // time-shifting menu through UpdateFMStatus; failure leaves restoring it to the
            // caller.
            bool result = false;
            TopPanel.ContextMenuStrip = null;
            ShowOSD(Utility.GetLanuageString("StartTimeShifting", "Start TimeShifting"));
            // Needs a Radio, no running capture, and a current channel in a non-empty table.
            if (Radio != null && !isCaptureMode && ChannelNow != -1 && fInfo.Length > 0)
            {
                // The buffer file name is built from unpadded date parts. For example,
                // "2024-1-5-9-7-30_TS", written as .mpg.
                string filename = DateTime.Now.Year.ToString() + "-" + DateTime.Now.Month.ToString() + "-" + DateTime.Now.Day.ToString() + "-" + DateTime.Now.Hour.ToString() + "-" + DateTime.Now.Minute.ToString() + "-" + DateTime.Now.Second.ToString();
                int iReturn;
                iReturn = Radio.startTSCapture(InitWindow.MainPanel.VideoFolder + "\\", filename + "_TS");
                if (iReturn != 0)
                {
                    ShowOSD(Utility.GetLanuageString("TSCapturefail", "Start TimeShifting capture fail"));
                    InitWindow.MainPanel.WriteErrorMessage("Start TS capture fail : " + iReturn);
                    return false;
                }
                //By inspect TSCaptureFile size for checking TSCaptuing was normal operate.
                float TSFilesize = 0;
                int retry = 0;
                FileInfo TSInfo;
                // Waits for the buffer file to reach 128 * 1600 = 204,800 bytes. It checks every
                // 500 ms for at most 31 passes (about 15.5 s), pumping messages between checks.
                // Preview starts after the loop whether or not that size was reached.
                do
                {
                    if (File.Exists(InitWindow.MainPanel.VideoFolder + "\\" + filename + "_TS" + ".mpg"))
                    {
                        TSInfo = new FileInfo(InitWindow.MainPanel.VideoFolder + "\\" + filename + "_TS" +".mpg");
                        TSFilesize = TSInfo.Length;
                    }
                    ShowOSD(Utility.GetLanuageString("StartTimeShifting", "Start TimeShifting fail"));
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(500);
                    retry++;
                }
                while (retry <= 30 && TSFilesize < (128*1600));
                
                // A zero result switches the view to time-shifted playback.
                iReturn = Radio.startTSPreview();
                if (iReturn != 0)
                {
                    ShowOSD(Utility.GetLanuageString("TSPreviewfail", "Start TimeShifting preview fail"));
                    InitWindow.MainPanel.WriteErrorMessage("Start TS preview fail : " + iReturn);
                }
                else
                {
                    SetTSStatus(false);
                    return true;
                }
            }
            return result;
        }

        /// <summary>
        /// Control TS(TimeShifting)player on and off switch.
        /// </summary>        
        /// <param name="bMute">On: bMute = 1, Off: bMute = -1, Invert off status: bMute = 0</param>
        /// <returns></returns>
        public bool SetTSMute(int bMute)
        {
            // Same mode rule as Mute, but acting on the time-shifting player and using the _O icon
            // set. Returns the new mute state, so false means sound is on.
            bool Mute = false;
            if (Radio != null)
            {
                if (bMute == 0)
                {
                    Radio.getTSMute(ref Mute);
                    Mute = !Mute;

                }
                else if (bMute > 0)
                {
                    Mute = true;
                }
                else if (bMute < 0)
                {
                    Mute = false;
                }
                if (!Mute)
                {
                    Radio.setTSMute(false);
                    isTSMuteMode = false;
                    Uri temp = new Uri(InitWindow.UIFolder + "\\TVR\\Audio_O.png", UriKind.Absolute);
                    ImageSource temp1 = new BitmapImage(temp);
                    ControlForm.imAudio.Source = temp1;
                    ControlForm.isMute = false;

                    temp = new Uri(InitWindow.UIFolder + "\\buttons\\Audio_O.png", UriKind.Absolute);
                    temp1 = new BitmapImage(temp);
                    InitWindow.StartForm.wpfAudio.imBack.Source = temp1;
                    InitWindow.StartForm.wpfAudio.isMute = false;
                    ShowOSD(Utility.GetLanuageString("Mute", "Mute"));
                    return false;
                }
                else
                {
                    Radio.setTSMute(true);
                    isTSMuteMode = true;

                    Uri temp = new Uri(InitWindow.UIFolder + "\\TVR\\Mute_O.png", UriKind.Absolute);
                    ImageSource temp1 = new BitmapImage(temp);
                    ControlForm.imAudio.Source = temp1;
                    ControlForm.isMute = true;

                    temp = new Uri(InitWindow.UIFolder + "\\buttons\\Mute_O.png", UriKind.Absolute);
                    temp1 = new BitmapImage(temp);
                    InitWindow.StartForm.wpfAudio.imBack.Source = temp1;
                    InitWindow.StartForm.wpfAudio.isMute = true;
                    ShowOSD(Utility.GetLanuageString("Mute", "Mute"));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Control TS(TimeShifting)on and off which status is playing now.
        /// </summary>
        public bool PlayTS()
        {
            // The result is false on every path. isTSPlay decides whether the time-shifting menu
            // offers Play or Pause.
            if (Radio != null)
            {
                Radio.playTS();
                ShowOSD(Utility.GetLanuageString("Play", "Play"));
                isTSPlay = true;
            }
            return false;
        }
        /// <summary>
        /// Control TS(TimeShifting)on and off which status is pause now.
        /// </summary>
        public bool PauseTS()
        {
            // Same as PlayTS for pausing; the menu then offers Play.
            if (Radio != null)
            {
                Radio.pauseTS();

                ShowOSD(Utility.GetLanuageString("Pause", "Pause"));
                isTSPlay = false;
            }
            return false;
        }
        /// <summary>
        /// Jumps back a fifth of the recorded length, clamped at 0: at position 600 of 1000 it goes
        /// to 400, and at 100 it goes to 0. Nothing happens at position 0 or when getPlaybackInfo
        /// fails.
        /// </summary>
        public bool BackwardTS()
        {
            int Cur = 0;
            int total = 0;
            if (Radio != null)
            {
                int hr = Radio.getPlaybackInfo(ref Cur, ref total);
                if (hr == 0 && Cur != 0)
                {
                    int temp = Cur - (total / 5);
                    if (temp < 0)
                    {
                        temp = 0;
                    }
                    Radio.setCurrentPosition(temp);

                    ShowOSD(Utility.GetLanuageString("Backward", "Backward"));
                }
            }
            return false;
        }
        /// <summary>
        /// Jumps ahead a fifth of the recorded length, clamped at the end: at 900 of 1000 it goes
        /// to 1000. Nothing happens when playback is already at the end.
        /// </summary>
        public bool ForwardTS()
        {
            int Cur = 0;
            int total = 0;
            if (Radio != null)
            {
                int hr = Radio.getPlaybackInfo(ref Cur, ref total);
                if (hr == 0 && Cur != total)
                {
                    int temp = Cur + (total / 5);
                    if (temp > total)
                    {
                        temp = total;
                    }
                    Radio.setCurrentPosition(temp);

                    ShowOSD(Utility.GetLanuageString("Forward", "Forward"));
                }
            }
            return false;
        }

        /// <summary>
        /// Reports success when setCurrentPosition returns 0.
        /// </summary>
        public bool GotoBeginTS()
        {
            int Position = Radio.setCurrentPosition(0);
            if (Position == 0)
            {
                ShowOSD(Utility.GetLanuageString("GotoBegin", "Go to Begin"));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Seeks to 3 units before the recorded total rather than to the total itself.
        /// </summary>
        public bool GoToEndTS()
        {
            int Cur = 0;
            int total = 0;
            if (Radio != null)
            {
                int hr = Radio.getPlaybackInfo(ref Cur, ref total);
                if (hr == 0)
                {
                    int temp = total - 3;
                    Radio.setCurrentPosition(temp);
                    ShowOSD(Utility.GetLanuageString("GotoEnd", "Go to End"));
                }
            }
            return false;
        }

        /// <summary>
        /// Stop TimeShifting function.
        /// </summary>
        /// <param name="SaveFile">true: save timeshifting sources, false: not save timeshifting sources</param>
        /// <returns></returns>
        public bool StopTS(bool SaveFile)
        {
            // Acts only while time-shifting. It returns the form to live mode and clears the
            // elapsed time, updating the panel label only when this tuner has focus.
            if (isTSMode == true && Radio != null)
            {
                Radio.stopTS(SaveFile);
                UpdateFMStatus(eFMStatus.Live);
                SetTSStatus(true);

                InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[FtunerID].TimeMessage = "";
                if (InitWindow.MainPanel.FocusDeviceID == DeviceID && InitWindow.MainPanel.FocusFtunerID == FtunerID)
                {
                    InitWindow.StartForm.lbTime.Content = InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[FtunerID].TimeMessage;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shows whichever of Play and Pause applies to the current playback state.
        /// </summary>
        private void cmsTimeShifting_Opened(object sender, EventArgs e)
        {
            if (isTSPlay)
            {
                msiPlayTS.Visible = false;
                msiPauseTS.Visible = true;
            }
            else
            {
                msiPlayTS.Visible = true;
                msiPauseTS.Visible = false;
            }
        }
        #endregion

        /// <summary>
        /// The flag tells the pending single-click handler that this click belongs to a double
        /// click.
        /// </summary>
        private void TopPanel_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            gMainFormClick = false;
            SetFullScreen();
        }

        /// <summary>
        /// Pressing on the picture starts a drag and makes this tuner the focused source, clearing
        /// the focus ids of every other source type.
        /// </summary>
        private void TopPanel_MouseDown(object sender, MouseEventArgs e)
        {
            OldPosition = e.Location;
            LeftMouseButtonDown = true;
            InitWindow.MainPanel.FocusDeviceID = DeviceID;
            InitWindow.MainPanel.FocusAtunerID = -1;
            InitWindow.MainPanel.FocusDtunerID = -1;
            InitWindow.MainPanel.FocusFtunerID = FtunerID;
            InitWindow.MainPanel.FocusTtunerID = -1;
            InitWindow.MainPanel.FocusPtunerID = -1;
            InitWindow.MainPanel.FocusCaptureID = -1;
            InitWindow.MainPanel.FocusCtunerID = -1;
            Focus();
            InitWindow.MainPanel.CheckFocus();
        }

        /// <summary>
        /// Handles three jobs: dragging the window, showing the bar that belongs to the zone under
        /// the cursor, and restarting the hide-cursor timer. Moving over the panel stops
        /// tmCheckMouse, and MouseLeave starts it again.
        /// </summary>
        private void TopPanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (tmCheckMouse.Enabled)
            {
                tmCheckMouse.Enabled = false;
            }

            if (LeftMouseButtonDown && WindowState != FormWindowState.Maximized)
            {
                // OldPosition is in panel coordinates and the panel moves with the form, so e.X -
                // OldPosition.X is the cursor's travel since the previous move.
                this.Left = e.X - OldPosition.X + this.Left;
                this.Top = e.Y - OldPosition.Y + this.Top;
            }

            //hide Control function bar
            if (e.Y > this.Height * 9 / 10 && e.Y < this.Height)
            {
                // Bottom tenth: on a 300-pixel form, Y from 271 to 299 brings the control bar back
                // to its docked position. The bar is moved only when its Top differs.
                if (InitWindow.MainPanel.isHideBar == false)
                {
                    double TempV = this.Top + this.Height - ControlForm.Height - BorderWidth;
                    if (TempV != ControlForm.Top)
                    {
                        if (this.Width - BorderWidth * 2 > 0)
                        {
                            ControlForm.Width = (this.Width - BorderWidth * 2) / InitWindow.MainPanel.DPI;
                        }
                        else
                        {
                            ControlForm.Width = 0;
                        }
                        ControlForm.Left = (this.Left + BorderWidth) / InitWindow.MainPanel.DPI;
                        ControlForm.Top = ((this.Top + this.Height - BorderWidth) / InitWindow.MainPanel.DPI) - ControlForm.Height;
                    }
                }
            }
            else if (e.Y < 40 && e.Y > 0)
            {
                // The top 40 pixels bring back the size bar at the top-right corner.
                if (InitWindow.MainPanel.isHideBar == false)
                {
                    double TempV = this.Top + BorderWidth;
                    if (TempV != SizeForm.Top)
                    {
                        SizeForm.Top = (this.Top + BorderWidth) / InitWindow.MainPanel.DPI;
                        SizeForm.Left = ((this.Left + this.Width - BorderWidth) / InitWindow.MainPanel.DPI) - SizeForm.Width;
                    }
                }
            }
            else if (e.X > 0 && e.X < 50)
            {
                // The left 50 pixels open the channel list when the panel setting allows it.
                if (InitWindow.MainPanel.ShowChList)
                {
                    ShowCHList();
                }
            }
            else
            {
                // Anywhere else, both bars are parked off screen.
                ControlForm.Top = -1000;
                SizeForm.Top = -1000;
            }
            // Only horizontal movement counts as activity for the cursor timer; the off-then-on
            // switch restarts its three seconds.
            if (e.X != oldp.X)
            {
                if (isCursorShow == false)
                {
                    isCursorShow = true;
                }
                if (!tmHideCursor.Enabled)
                {
                    tmHideCursor.Enabled = true;
                }
                else
                {
                    tmHideCursor.Enabled = false;
                    tmHideCursor.Enabled = true;
                }
            }

            oldp = e.Location;
        }
        private void TopPanel_MouseUp(object sender, MouseEventArgs e)
        {
            LeftMouseButtonDown = false;
        }
        private void TopPanel_MouseLeave(object sender, EventArgs e)
        {
            tmHideCursor.Enabled = false;
            isCursorShow = true;
            if (!tmCheckMouse.Enabled)
            {
                tmCheckMouse.Enabled = true;
            }
        }
        /// <summary>
        /// Waits about one double-click interval before acting: GetDoubleClickTime() / 5 passes of
        /// a 5 ms sleep, so 500 gives 100 passes. DoEvents lets a pending double click run first
        /// and clear gMainFormClick. A single click has an effect only while maximized, where it
        /// alternately brings the start panel forward and releases it.
        /// </summary>
        private void TopPanel_MouseClick(object sender, MouseEventArgs e)
        {
            int delayseconds;
            delayseconds = (Utility.GetDoubleClickTime() / 5);
            while (delayseconds > 0)
            {
                System.Threading.Thread.Sleep(5);
                Application.DoEvents();
                delayseconds--;
            }
            if (gMainFormClick == false)
            {
                gMainFormClick = true;
                return;
            }
            if (WindowState == FormWindowState.Maximized)
            {
                if (ShowPanel == false)
                {
                    // A topmost form would cover the panel, so the panel is raised to topmost too,
                    // and lowered again on the next click.
                    if (TopMost)
                    {
                        InitWindow.StartForm.Topmost = true;
                    }
                    InitWindow.StartForm.Focus();
                    ShowPanel = true;
                }
                else
                {
                    if (TopMost)
                    {
                        InitWindow.StartForm.Topmost = false;
                        InitWindow.MainPanel.CheckTopMost();
                    }
                    ShowPanel = false;
                }
            }
        }

        /// <summary>
        /// Hides the OSD three seconds after it was last started, and empties its text.
        /// </summary>
        private void OSDtimer_Tick(object sender, EventArgs e)
        {
            OSDForm.Top = -1000;
            OSDForm.tbOSD.Text = string.Empty;
            OSDtimer.Enabled = false;
        }

        /// <summary>
        /// Closes the channel list three seconds after ShowCHList, only in OEM mode and only while
        /// the list is not locked. A locked list keeps the timer running and is checked again on
        /// the next tick.
        /// </summary>
        private void CHListTimer_Tick(object sender, EventArgs e)
        {
            if (!InitWindow.MainPanel.isOEM)
            {
                return;
            }
            //close channel list by itself , meanwhile hide channelList will disable action, so need add condition to check this.            
            if (ChannelListWindow.isLock == false)
            {
                CHListTimer.Enabled = false;
                ChannelListWindow.Top = -3000;
            }
        }

        /// <summary>
        /// Fires five seconds after direct entry began when neither a decimal digit nor Enter
        /// finished it, and reads the digits as tenths of a MHz: 975 becomes 97,500,000 Hz, shown
        /// as 97.5 Mhz. It tunes directly, without looking up stored channels, and an out-of-band
        /// entry such as 97 (9,700,000 Hz) is dropped with no message.
        /// </summary>
        private void tmSwitchChannel_Tick(object sender, EventArgs e)
        {
            tmSwitchChannel.Enabled = false;
            keyChar = keyChar * 100000;
            decimalkey = false;

            if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)
            {
                if (keyChar > 76500000 && keyChar < 90000000)
                {
                    Radio.setFrequency(keyChar);
                    int Freq1 = keyChar / 1000000;
                    int Freq2 = keyChar % 1000000;
                    Freq2 = Freq2 / 100000;
                    ShowOSD(Freq1.ToString() + "." + Freq2.ToString() + " Mhz");
                    ChannelMessage = Freq1.ToString() + "." + Freq2.ToString() + " Mhz";
                    // update channelLable on control bar
                    InitWindow.StartForm.lbChannel.Content = ChannelMessage;
                }
            }
            else
            {
                if (keyChar > 87500000 && keyChar < 108000000)
                {
                    Radio.setFrequency(keyChar);
                    int Freq1 = keyChar / 1000000;
                    int Freq2 = keyChar % 1000000;
                    Freq2 = Freq2 / 100000;
                    ShowOSD(Freq1.ToString() + "." + Freq2.ToString() + " Mhz");
                    ChannelMessage = Freq1.ToString() + "." + Freq2.ToString() + " Mhz";
                    // update channelLable on control bar
                    InitWindow.StartForm.lbChannel.Content = ChannelMessage;
                }
            }
            keyChar = 0;
        }

        private void Signaltimer_Tick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Splits the seconds counter into hours, minutes and seconds: 3725 gives 01:02:05. Hours
        /// do not wrap.
        /// </summary>
        private void tmCaptureTime_Tick(object sender, EventArgs e)
        {
            capturetime++;

            int sec = 0;
            int min = 0;
            int hr = 0;

            sec = capturetime % 60;
            min = (capturetime - sec) / 60 % 60;
            hr = capturetime / 3600;
            TimeMessage = string.Format("{0:00}:{1:00}:{2:00}", hr, min, sec);
            if (InitWindow.MainPanel.FocusDeviceID == DeviceID && InitWindow.MainPanel.FocusFtunerID == FtunerID)
            {
                InitWindow.StartForm.lbTime.Content = TimeMessage;
            }
        }
        private void tmHideCursor_Tick(object sender, EventArgs e)
        {
            isCursorShow = false;
        }
        /// <summary>
        /// Every three seconds, checks the cursor; once it lies outside the form's bounds, both
        /// bars are parked and the timer stops itself.
        /// </summary>
        private void tmCheckMouse_Tick(object sender, EventArgs e)
        {
            if (System.Windows.Forms.Cursor.Position.X < this.Left || System.Windows.Forms.Cursor.Position.X > this.Left + this.Width
                || System.Windows.Forms.Cursor.Position.Y < this.Top || System.Windows.Forms.Cursor.Position.Y > this.Top + this.Height)
            {
                ControlForm.Top = -1000;
                SizeForm.Top = -1000;
                tmCheckMouse.Enabled = false;
            }
        }
        /// <summary>
        /// One second after the last wheel notch, tunes the previewed channel and clears the
        /// offset.
        /// </summary>
        private void tmWheel_Tick(object sender, EventArgs e)
        {
            tmWheel.Enabled = false;
            SwitchChannel(ChannelNow + offect);
            offect = 0;
        }
        /// <summary>
        /// Polls RDS every 15 ms while running. The timer is off while it reads and updates, then
        /// restarted, so the next 15 ms count starts after this work finishes. Labels are written
        /// only when their text changes.
        /// </summary>
        private void tmRDS_Tick(object sender, EventArgs e)
        {
            tmRDS.Enabled = false;
            if (Radio != null)
            {
                tbxRT.Clear();
                AnalogType.RDSData RDSdata = new AnalogType.RDSData();
                int iRet = Radio.getRDSData(ref RDSdata);
                if (iRet != 0)
                {
                    ShowOSD("Get RDS data fail : " + iRet + Environment.NewLine);
                }
                else
                {
                    if (RDSdata.RDSOnAir == true)
                    {
                        // MusicSpeech true is shown as Music, false as Speech.
                        if (RDSdata.MusicSpeech == true)
                        {
                            if (lbMS.Text != "Music")
                            {
                                lbMS.Text = "Music";
                            }
                        }
                        else
                        {
                            if (lbMS.Text != "Speech")
                            {
                                lbMS.Text = "Speech";
                            }
                        }

                        if (lbPSN.Text != RDSdata.ProgrammeServiceName)
                        {
                            lbPSN.Text = RDSdata.ProgrammeServiceName;
                        }
                        if (lbPTY.Text != RDSdata.ProgrammeType16Char)
                        {
                            lbPTY.Text = RDSdata.ProgrammeType16Char;
                        }
                        if (lbPTYN.Text != RDSdata.ProgrammeTypeName)
                        {
                            lbPTYN.Text = RDSdata.ProgrammeTypeName;
                        }
                        // The box was cleared at the start of the pass, so it holds only the
                        // latest radio text.
                        tbxRT.AppendText(RDSdata.RadioText);

                    }
                    else
                    {
                        // Without RDS on air, only the service-name label changes, to _NO_RDS_;
                        // the other labels keep their last values.
                        if (lbPSN.Text != "_NO_RDS_")
                        {
                            lbPSN.Text = "_NO_RDS_";
                        }
                    }
                }
            }
            tmRDS.Enabled = true;
        }

        /// <summary>
        /// Works on a 0–100 percent scale, while the graph holds a logarithmic value where 0 is
        /// full volume and -4000 is 1 percent: percent = 10^((v + 4000) / 4000 * 2). From -1200
        /// that gives 25, plus 5 is 30, and back through log10(30) / 2 * 4000 - 4000 the graph gets
        /// -1045. Any change first unmutes.
        /// </summary>
        public void VolumeChange(bool increase)
        {
            if (isMuteMode)
            {
                Mute(0);
            }
            int volumenum = 0;
            Radio.getVolume(ref volumenum);
            if (increase)
            {
                volumenum = Convert.ToInt16(Math.Pow(10, (((volumenum + 4000) / 4000.0) * 2.0)));
                volumenum += 5;
                if (volumenum > 100)
                {
                    volumenum = 100;
                }
            }
            else
            {
                volumenum = Convert.ToInt16(Math.Pow(10, (((volumenum + 4000) / 4000.0) * 2.0)));
                volumenum -= 5;
                if (volumenum < 0)
                {
                    volumenum = 0;
                }
            }
            // 0 percent is sent as -10000, since log10(0) has no value.
            if (volumenum == 0)
            {
                volumenum = -10000;
            }
            else
            {
                // The cast to long truncates toward zero, so -1045.75 becomes -1045.
                volumenum = System.Convert.ToInt32((long)(Math.Log10(volumenum) / 2 * 4000 - 4000));
            }

            Radio.setVolume(volumenum);
            if (isTSMode)
            {
                Radio.setTSVolume(volumenum);
            }
            InitWindow.StartForm.sliVolume.Value = volumenum;

            // The new volume is copied into every channel record, not only the current one, so
            // later channel switches keep it. SaveSettingToFile then writes only the current
            // channel's record.
            if (ChannelNow < fInfo.Length && ChannelNow >= 0)
            {
                fInfo[ChannelNow].volume = volumenum;
                for (int i = 0; i < fInfo.Length; i++)
                {
                    fInfo[i].volume = volumenum;
                }
            }
            // Converted back to percent for the OSD.
            volumenum = Convert.ToInt16(Math.Pow(10, (((volumenum + 4000) / 4000.0) * 2.0)));
            ShowOSD(volumenum.ToString() + "%");
            SaveSettingToFile();
        }

        /// <summary>
        /// Mode rule: 1 mutes, -1 unmutes, and 0 toggles from the graph's current state. In
        /// time-shifting it hands off to SetTSMute. Otherwise it sets the graph, both mute icons,
        /// the menu item and the stored FMute value, and returns the new state.
        /// </summary>
        public bool Mute(int bMute)
        {
            if (isTSMode)
            {
                return SetTSMute(bMute);
            }
            bool Mute = false;
            if (bMute == 0)
            {
                Radio.getMute(ref Mute);
                Mute = !Mute;

            }
            else if (bMute > 0)
            {
                Mute = true;
            }
            else if (bMute < 0)
            {
                Mute = false;
            }
            if (Mute == false)
            {
                Radio.setMute(false);
                isMuteMode = false;

                Uri temp = new Uri(InitWindow.UIFolder + "\\TVR\\Audio.png", UriKind.Absolute);
                ImageSource temp1 = new BitmapImage(temp);
                ControlForm.imAudio.Source = temp1;
                ControlForm.imAudio.ToolTip = Utility.GetLanuageString("Mute", "Mute");
                ControlForm.isMute = false;

                temp = new Uri(InitWindow.UIFolder + "\\buttons\\Audio.png", UriKind.Absolute);
                temp1 = new BitmapImage(temp);
                InitWindow.StartForm.wpfAudio.imBack.Source = temp1;
                InitWindow.StartForm.wpfAudio.isMute = false;

                msiMute.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\Audio.png");
                msiMute.Text = Utility.GetLanuageString("Mute", "Mute");

                ShowOSD(Utility.GetLanuageString("Mute", "Mute"));

                Microsoft.Win32.RegistryKey Flag = null;
                Flag = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (Flag != null)
                {
                    Flag.SetValue(DeviceID + FtunerID.ToString() + "FMute", false);
                }
                return false;
            }
            else
            {
                Radio.setMute(true);
                isMuteMode = true;

                Uri temp = new Uri(InitWindow.UIFolder + "\\TVR\\Mute.png", UriKind.Absolute);
                ImageSource temp1 = new BitmapImage(temp);
                ControlForm.imAudio.Source = temp1;
                ControlForm.imAudio.ToolTip = Utility.GetLanuageString("Mute", "Mute");
                ControlForm.isMute = true;

                temp = new Uri(InitWindow.UIFolder + "\\buttons\\Mute.png", UriKind.Absolute);
                temp1 = new BitmapImage(temp);
                InitWindow.StartForm.wpfAudio.imBack.Source = temp1;
                InitWindow.StartForm.wpfAudio.isMute = true;

                msiMute.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\Mute.png");
                msiMute.Text = Utility.GetLanuageString("Mute", "Mute");

                ShowOSD(Utility.GetLanuageString("Mute", "Mute"));
                Microsoft.Win32.RegistryKey Flag = null;
                Flag = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (Flag != null)
                {
                    Flag.SetValue(DeviceID + FtunerID.ToString() + "FMute", true);
                }
                return true;
            }
        }

        private void msiVolumeUp_Click(object sender, EventArgs e)
        {
            VolumeChange(true);
        }

        private void msiVolumeDown_Click(object sender, EventArgs e)
        {
            VolumeChange(false);
        }

        private void msiMute_Click(object sender, EventArgs e)
        {
            Mute(0);
        }

        /// <summary>
        /// Same toggle as Ctrl+T and the gadget menu's Topmost item.
        /// </summary>
        private void msiTop_Click(object sender, EventArgs e)
        {
            if (TopMost == true)
            {
                SetTopMost(false);
            }
            else
            {
                SetTopMost(true);
            }
        }

        private void cmsMain_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
        }

        /// <summary>
        /// The channel submenu is rebuilt on every opening, so it reflects the current table and
        /// filter.
        /// </summary>
        private void cmsMain_Opened(object sender, EventArgs e)
        {
            SwitchChannelList();
            try
            {
                if (TopMost)
                {
                    msiTop.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\Top.png");
                }
                else
                {
                    msiTop.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\Down.png");
                }
                if (InitWindow.StartForm.IsVisible)
                {
                    msiHidePanel.Text = Utility.GetLanuageString("HidePanel", "Hide Panel");
                }
                else
                {
                    msiHidePanel.Text = Utility.GetLanuageString("ShowPanel", "Show Panel");
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("FM cmsMain_Opened error: " + ex.Message);
            }
        }

        /// <summary>
        /// Handler of each channel menu item; the item's Tag holds its fInfo index.
        /// </summary>
        private void FMForm_Click(object sender, EventArgs e)
        {
            SwitchChannel(Convert.ToInt32((sender as ToolStripMenuItem).Tag));
        }

        /// <summary>
        /// The text color marks the state: red while the panel is hidden.
        /// </summary>
        private void msiHidePanel_Click(object sender, EventArgs e)
        {
            if (InitWindow.StartForm.Visibility == Visibility.Visible)
            {
                InitWindow.StartForm.Visibility = Visibility.Hidden;
                msiHidePanel.ForeColor = System.Drawing.Color.Red;
            }
            else
            {
                InitWindow.StartForm.Visibility = Visibility.Visible;
                msiHidePanel.ForeColor = System.Drawing.Color.Black;
            }
        }

        private void msiChannelRecall_Click(object sender, EventArgs e)
        {
            if (LastChannel != -1)
            {
                SwitchChannel(LastChannel);
            }
        }

        private void msiExit_Click(object sender, EventArgs e)
        {
            InitWindow.MainPanel.Close_FM(DeviceID, FtunerID);
        }

        private void msiChannelUp_Click(object sender, EventArgs e)
        {
            ChannelUp();
        }

        private void msiChannelDown_Click(object sender, EventArgs e)
        {
            ChannelDown();
        }

        /// <summary>
        /// Normal shows favourites and all other channels. My Favorite clears bCLNotFavorite, so
        /// CheckChannelType and SetChannelList keep favourites only.
        /// </summary>
        private void msiNormal_Click(object sender, EventArgs e)
        {
            msiNormal.ForeColor = System.Drawing.Color.Red;
            msiMyFavorite.ForeColor = System.Drawing.Color.Black;
            bCLFavorite = true;
            bCLNotFavorite = true;
            SetChannelList();
        }

        private void msiMyFavorite_Click(object sender, EventArgs e)
        {
            msiNormal.ForeColor = System.Drawing.Color.Black;
            msiMyFavorite.ForeColor = System.Drawing.Color.Red;
            bCLFavorite = true;
            bCLNotFavorite = false;
            SetChannelList();
        }

        /// <summary>
        /// Toggles the favourite flag of the tuned frequency. An empty table gets a first entry, CH
        /// 1, for it. A frequency not yet in the table is appended with the next number and name,
        /// so a table of 4 gains CH 5 at index 4, marked favourite. Each path saves the whole table
        /// to FM.ini and refreshes the list.
        /// </summary>
        private void msiAddtomyfavorite_Click(object sender, EventArgs e)
        {
            try
            {
                if (fInfo.Length == 0)
                {
                    fInfo = new FMInfo[1];
                    fInfo[0].IndexNum = 0;
                    fInfo[0].Frequency = freq;
                    fInfo[0].CHNum = 1;
                    fInfo[0].CHName = "CH 1";
                    fInfo[0].IsLock = true;
                    ChannelNow = 0;
                }
                else
                {
                    int i = 0;
                    for (i = 0; i < fInfo.Length; i++)
                    {
                        // If the frequency is already stored, that channel's favourite flag is
                        // toggled and the table saved, without the OSD message.
                        if (freq == fInfo[i].Frequency)
                        {
                            fInfo[i].BeFavorite = !fInfo[i].BeFavorite;
                            ChannelConfig.setRecord(InitWindow.SettingFolder, "\\ChannelTable\\FM.ini", false, fInfo);
                            SetChannelList();
                            return;
                        }
                    }
                    // The table grows by copying into a new array one entry longer.
                    FMInfo[] temp = new FMInfo[fInfo.Length];
                    temp = fInfo;
                    fInfo = new FMInfo[fInfo.Length + 1];
                    for (int j = 0; j < temp.Length; j++)
                    {
                        fInfo[j] = temp[j];
                    }
                    fInfo[fInfo.Length - 1].IndexNum = fInfo.Length - 1;
                    fInfo[fInfo.Length - 1].Frequency = freq;
                    fInfo[fInfo.Length - 1].CHNum = fInfo.Length;
                    fInfo[fInfo.Length - 1].CHName = "CH " + fInfo.Length;
                    fInfo[fInfo.Length - 1].IsLock = true;
                    ChannelNow = fInfo.Length - 1;
                }
                // The new entry starts as non-favourite, so this toggle marks it favourite and the
                // OSD reports the addition.
                fInfo[ChannelNow].BeFavorite = !fInfo[ChannelNow].BeFavorite;
                if (fInfo[ChannelNow].BeFavorite == true)
                {
                    ShowOSD(Utility.GetLanuageString("AddToFavorite", "Add To Favorite"));
                }
                else
                {
                    ShowOSD(Utility.GetLanuageString("RemoveFromFavorite", "Remove From Favorite"));
                }
                ChannelConfig.setRecord(InitWindow.SettingFolder, "\\ChannelTable\\FM.ini", false, fInfo);
                SetChannelList();
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("FM msiAddtomyfavorite_Click error: " + ex.Message);
            }
        }

        /// <summary>
        /// Fills the channel submenu with the channels that pass the filter, in table order. The
        /// rest of the array, sized for the whole table, gets hidden placeholders so AddRange sees
        /// no null entry. The current channel's item is red.
        /// </summary>
        private void SwitchChannelList()
        {
            if (fInfo.Length > 0)
            {
                msiChannelList.Visible = true;
                msiChannel = new ToolStripMenuItem[fInfo.Length];
                msiChannelList.DropDownItems.Clear();
                int j = 0;
                for (int i = 0; i < fInfo.Length; i++)
                {
                    if (CheckChannelType(i))
                    {
                        if (msiChannel[j] == null)
                        {
                            msiChannel[j] = new ToolStripMenuItem();
                            msiChannel[j].Click += new EventHandler(FMForm_Click);
                        }
                        msiChannel[j].Text = fInfo[i].CHNum.ToString() + "   " + fInfo[i].CHName + "   " + fInfo[i].Frequency;
                        // Tag keeps the table index, which differs from the menu position when
                        // channels are filtered out.
                        msiChannel[j].Tag = i;
                        if (InitWindow.MainPanel.isOEM)
                        {
                            msiChannel[j].BackColor = InitWindow.MainPanel.PopupMenuBackColor;
                            msiChannel[j].ForeColor = System.Drawing.Color.Black;
                        }
                        if (ChannelNow >= 0 && fInfo[i].Frequency == fInfo[ChannelNow].Frequency && i == ChannelNow)
                        {
                            msiChannel[j].ForeColor = System.Drawing.Color.Red;
                        }
                        j++;

                    }
                }
                for (int i = j; i < fInfo.Length; i++)
                {
                    if (msiChannel[i] == null)
                    {
                        msiChannel[i] = new ToolStripMenuItem();
                        msiChannel[i].Visible = false;
                    }
                }
                msiChannelList.DropDownItems.AddRange(msiChannel);
            }
            else
            {
                msiChannelList.Visible = false;
            }
        }

        /// <summary>
        /// Sets exactly one of isLiveMode, isCaptureMode and isTSMode, and swaps the control bar
        /// icons between the normal and _D versions with matching IsEnabled values. It also sets
        /// the status text and picks the context menu: main, stop-capture or time-shifting. Icon
        /// load errors are logged, and the status and menu are still set.
        /// </summary>
        public void UpdateFMStatus(eFMStatus StatusMode)
        {
            switch (StatusMode)
            {
                case eFMStatus.Live:
                    isLiveMode = true;
                    isCaptureMode = false;
                    isTSMode = false;
                    InitWindow.StartForm.EnableFMItem();

                    try
                    {
                        ControlForm.imTimeShifting.Source = new BitmapImage(new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting.png", UriKind.Absolute));
                        ControlForm.imTimeShifting.IsEnabled = true;
                        msiTimeShifting.Enabled = true;
                        ControlForm.imCapture.Source = new BitmapImage(new Uri(InitWindow.UIFolder + "\\TVR\\Capture.png", UriKind.Absolute));
                        ControlForm.imCapture.IsEnabled = true;
                        ControlForm.imCapture.ToolTip = Utility.GetLanuageString("Capture", "Capture");
                        msiCapture.Enabled = true;
                        ControlForm.imChannelUp.Source = new BitmapImage(new Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp.png", UriKind.Absolute));
                        ControlForm.imChannelUp.IsEnabled = true;
                        ControlForm.imChannelDown.Source = new BitmapImage(new Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown.png", UriKind.Absolute));
                        ControlForm.imChannelDown.IsEnabled = true;
                        ControlForm.imFreqAdd.Source = new BitmapImage(new Uri(InitWindow.UIFolder + "\\TVR\\frequency+.png", UriKind.Absolute));
                        ControlForm.imFreqAdd.IsEnabled = true;
                        ControlForm.imFreqMinus.Source = new BitmapImage(new Uri(InitWindow.UIFolder + "\\TVR\\frequency-.png", UriKind.Absolute));
                        ControlForm.imFreqMinus.IsEnabled = true;
                        ControlForm.imRecall.Source = new BitmapImage(new Uri(InitWindow.UIFolder + "\\TVR\\Recall.png", UriKind.Absolute));
                        ControlForm.imRecall.IsEnabled = true;
                    }
                    catch (Exception ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("UpdateFMStatus Live error: " + ex.Message);
                    }

                    string tuner = string.Empty;
                    if (InitWindow.MainPanel.DevInformation[DeviceID].AnalogInfo.Count > 1)
                    {
                        tuner = " #" + (FtunerID + 1).ToString();
                    }
                    StatusMessage = Utility.GetLanuageString("FM", "FM") + tuner + " - " + Utility.GetLanuageString("Live", "Live");
                    InitWindow.StartForm.lbStatus.Content = StatusMessage;
                    if (!InitWindow.MainPanel.isHideBar)
                    {
                        TopPanel.ContextMenuStrip = cmsMain;
                    }
                    break;
                // Capture keeps volume and mute usable but blocks tuning changes and time-shifting
                // until the capture stops.
                case eFMStatus.Capture:
                    isLiveMode = false;
                    isCaptureMode = true;
                    isTSMode = false;

                    try
                    {
                        ControlForm.imTimeShifting.Source = new BitmapImage(new Uri(InitWindow.UIFolder + "\\TVR\\TimeShifting_D.png", UriKind.Absolute));
                        ControlForm.imTimeShifting.IsEnabled = false;
                        msiTimeShifting.Enabled = false;
                        ControlForm.imCapture.Source = new BitmapImage(new Uri(InitWindow.UIFolder + "\\TVR\\Capture_ON.png", UriKind.Absolute));
                        ControlForm.imCapture.ToolTip = Utility.GetLanuageString("StopCapture", "Stop Capture");
                        ControlForm.imChannelUp.Source = new BitmapImage(new Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp_D.png", UriKind.Absolute));
                        ControlForm.imChannelUp.IsEnabled = false;
                        ControlForm.imChannelDown.Source = new BitmapImage(new Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown_D.png", UriKind.Absolute));
                        ControlForm.imChannelDown.IsEnabled = false;
                        ControlForm.imFreqAdd.Source = new BitmapImage(new Uri(InitWindow.UIFolder + "\\TVR\\frequency+_D.png", UriKind.Absolute));
                        ControlForm.imFreqAdd.IsEnabled = false;
                        ControlForm.imFreqMinus.Source = new BitmapImage(new Uri(InitWindow.UIFolder + "\\TVR\\frequency-_D.png", UriKind.Absolute));
                        ControlForm.imFreqMinus.IsEnabled = false;
                        ControlForm.imRecall.Source = new BitmapImage(new Uri(InitWindow.UIFolder + "\\TVR\\Recall_D.png", UriKind.Absolute));
                        ControlForm.imRecall.IsEnabled = false;
                    }
                    catch (Exception ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("UpdateFMStatus Capture error: " + ex.Message);
                    }

                    StatusMessage = Utility.GetLanuageString("Capture", "Capture");
                    InitWindow.StartForm.lbStatus.Content = StatusMessage;
                    if (!InitWindow.MainPanel.isHideBar)
                    {
                        TopPanel.ContextMenuStrip = cmsStopCapture;
                    }
                    break;
                case eFMStatus.TimeShifting:
                    isLiveMode = false;
                    isCaptureMode = false;
                    isTSMode = true;
                    InitWindow.StartForm.DisableFMTSItem();

                    try
                    {
                        ControlForm.imCapture.Source = new BitmapImage(new Uri(InitWindow.UIFolder + "\\TVR\\Capture_D.png", UriKind.Absolute));
                        ControlForm.imCapture.IsEnabled = false;
                        msiCapture.Enabled = false;
                        ControlForm.imChannelUp.Source = new BitmapImage(new Uri(InitWindow.UIFolder + "\\TVR\\ChannelUp_D.png", UriKind.Absolute));
                        ControlForm.imChannelUp.IsEnabled = false;
                        ControlForm.imChannelDown.Source = new BitmapImage(new Uri(InitWindow.UIFolder + "\\TVR\\ChannelDown_D.png", UriKind.Absolute));
                        ControlForm.imChannelDown.IsEnabled = false;
                        ControlForm.imFreqAdd.Source = new BitmapImage(new Uri(InitWindow.UIFolder + "\\TVR\\frequency+_D.png", UriKind.Absolute));
                        ControlForm.imFreqAdd.IsEnabled = false;
                        ControlForm.imFreqMinus.Source = new BitmapImage(new Uri(InitWindow.UIFolder + "\\TVR\\frequency-_D.png", UriKind.Absolute));
                        ControlForm.imFreqMinus.IsEnabled = false;
                        ControlForm.imRecall.Source = new BitmapImage(new Uri(InitWindow.UIFolder + "\\TVR\\Recall_D.png", UriKind.Absolute));
                        ControlForm.imRecall.IsEnabled = false;
                    }
                    catch (Exception ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("UpdateFMStatus TS error: " + ex.Message);
                    }

                    StatusMessage = Utility.GetLanuageString("Timeshifting", "Time shifting");
                    InitWindow.StartForm.lbStatus.Content = StatusMessage;
                    if (!InitWindow.MainPanel.isHideBar)
                    {
                        TopPanel.ContextMenuStrip = cmsTimeShifting;
                    }
                    break;
            }
        }

        /// <summary>
        /// Tunes fInfo[Channel] and makes it current. Refuses during time-shifting, without a
        /// Radio, for an index outside the table, for a channel hidden by the favourite filter, and
        /// when setFrequency fails. On success the channel's stored volume is applied, and the OSD
        /// and panel label show its name and frequency.
        /// </summary>
        public bool SwitchChannel(int Channel)
        {
            try
            {
               if (isTSMode == true)
                {
                    return false;
                }
                if (Radio != null && Channel >= 0 && Channel < fInfo.Length)
                {
                    if (!CheckChannelType(Channel))
                    {
                        return false;
                    }
                    // RDS is reset before the tune. SetRDS flips the device's RDS state and
                    // updates isRDS from the result, and the check after tuning reads isRDS again.
                    if (InitWindow.MainPanel.DeviceIs[DeviceID].RDS == true && isRDS == true)
                    {
                        SetRDS();
                        Radio.resetRDSData();
                    }
                    if (Radio.setFrequency((int)fInfo[Channel].Frequency) == 0)
                    {
                        freq = (int)fInfo[Channel].Frequency;
                        // LastChannel is updated only on a successful tune, so Recall returns to
                        // the last channel actually tuned.
                        LastChannel = ChannelNow;
                        ChannelNow = Channel;
                        if (!isTSMode)
                        {
                            Radio.setVolume(fInfo[Channel].volume);
                            InitWindow.StartForm.sliVolume.Value = fInfo[Channel].volume;
                        }
                        long temp1 = fInfo[Channel].Frequency / 1000000;
                        long temp2 = (fInfo[Channel].Frequency - (temp1 * 1000000)) / 10000;

                        // Trim removes leading and trailing NUL characters from the stored name.
                        ChannelMessage = fInfo[Channel].CHNum + " - " + fInfo[Channel].CHName.Trim('\0') + " - " + temp1.ToString() + "." + temp2.ToString("00") + " MHz";
                        InitWindow.StartForm.lbChannel.Content = ChannelMessage;

                        // Both branches show the OSD. When the OSD timer was already running, it
                        // is restarted so the message gets its full three seconds.
                        if (!OSDtimer.Enabled)
                        {
                            ShowOSD(ChannelMessage);
                        }
                        else
                        {
                            ShowOSD(ChannelMessage);
                            OSDtimer.Enabled = false;
                            OSDtimer.Enabled = true;
                        }

                        if (InitWindow.MainPanel.DeviceIs[DeviceID].RDS == true && isRDS == true)
                        {
                            SetRDS();
                        }
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("Switch channel error: " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Builds hertz from whole and tenth MHz: (97, 5) gives 97,500,000. A stored channel on
        /// exactly that frequency is tuned through SwitchChannel, so its name, volume and history
        /// apply; otherwise the radio is tuned directly and labelled with the number alone.
        /// </summary>
        public void SwitchFreq(int freq1, int freq2)
        {
            freq = freq1;
            freq = freq * 1000000 + freq2 * 100000;
            if (fInfo.Length > 0)
            {
                for (int i = 0; i < fInfo.Length; i++)
                {
                    if (freq == fInfo[i].Frequency)
                    {
                        SwitchChannel(i);
                        return;
                    }
                }
            }
            Radio.setFrequency(freq);
            ShowOSD(freq1.ToString() + "." + freq2.ToString() + " Mhz");
            ChannelMessage = freq1.ToString() + "." + freq2.ToString() + "Mhz";
            // update channelLable on control bar
            InitWindow.StartForm.lbChannel.Content = ChannelMessage;
        }

        /// <summary>
        /// Applies and stores the topmost setting for this tuner, marks both topmost menu items red
        /// when on, and lets the panel recheck topmost across its windows.
        /// </summary>
        public void SetTopMost(bool isTop)
        {
            if (isTop)
            {
                TopMost = true;
                msiTop.ForeColor = System.Drawing.Color.Red;
                msiTopmost.ForeColor = System.Drawing.Color.Red;
                Uri temp = new Uri(InitWindow.UIFolder + "\\TVR\\Top.png", UriKind.Absolute);
                ImageSource temp1 = new BitmapImage(temp);
                SizeForm.imTop.Source = temp1;
                Microsoft.Win32.RegistryKey Flag = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (Flag != null)
                {
                    Flag.SetValue(DeviceID + FtunerID.ToString() + "FOnTop", true);
                }
            }
            else
            {
                TopMost = false;
                msiTop.ForeColor = System.Drawing.Color.Black;
                msiTopmost.ForeColor = System.Drawing.Color.Black;

                Uri temp = new Uri(InitWindow.UIFolder + "\\TVR\\Down.png", UriKind.Absolute);
                ImageSource temp1 = new BitmapImage(temp);
                SizeForm.imTop.Source = temp1;
                Microsoft.Win32.RegistryKey Flag = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (Flag != null)
                {
                    Flag.SetValue(DeviceID + FtunerID.ToString() + "FOnTop", false);
                }
            }
            InitWindow.MainPanel.CheckTopMost();
        }

        /// <summary>
        /// Shown only while this form is visible, OSD display is enabled in settings and
        /// ShowMessage is set. The font size is OSDSize percent of the form height, and the
        /// position is offset by OSDX and OSDY percent of the width and height. With height 300 and
        /// OSDSize 10, the font is 30 and the OSD 39 high.
        /// </summary>
        public void ShowOSD(string text)
        {
            if (this.Visible && InitWindow.MainPanel.ShowOSD && ShowMessage)
            {
                OSDForm.tbOSD.Text = string.Empty;
                if (this.Height > 0)
                {
                    OSDForm.tbOSD.FontSize = this.Height * InitWindow.MainPanel.OSDSize / 100;
                }
                OSDForm.tbOSD.Text = text;

                OSDForm.Left = (this.Left + BorderWidth + (this.Width * InitWindow.MainPanel.OSDX) / 100) / InitWindow.MainPanel.DPI;
                OSDForm.Top = (this.Top + BorderWidth + (this.Height * InitWindow.MainPanel.OSDY) / 100) / InitWindow.MainPanel.DPI;
                // The width reaches the inner right edge of the form; a non-positive result falls
                // back to the form width.
                double TempWidth = ((this.Width - BorderWidth + this.Left) / InitWindow.MainPanel.DPI - (Convert.ToInt32(OSDForm.Left)));
                if (TempWidth > 0)
                {
                    OSDForm.Width = TempWidth;
                }
                else
                {
                    OSDForm.Width = this.Width;
                }
                OSDForm.Height = OSDForm.tbOSD.FontSize * 1.3;
                double TempHeight = OSDForm.Height + OSDForm.Top;
                // An OSD that would extend past the form's bottom is cut to end there.
                if (TempHeight - this.Top - this.Height > 0)
                {
                    OSDForm.Height = ((this.Top + this.Height) / InitWindow.MainPanel.DPI - OSDForm.Top);
                }

                if (System.IO.File.Exists(InitWindow.UIFolder + "\\TVR\\ControlBar.png"))
                {
                    Uri temp = new Uri(InitWindow.UIFolder + "\\TVR\\ControlBar.png", UriKind.Absolute);
                    ImageSource temp1 = new BitmapImage(temp);
                    OSDForm.imBack.Source = temp1;
                }
                // OSDtimer then hides it after three seconds.
                OSDtimer.Enabled = true;
            }
        }

        /// <summary>
        /// Works only in live mode with a non-empty table. In OEM mode a parked list is placed left
        /// of the form at the form's height, and every call restarts CHListTimer's three seconds.
        /// </summary>
        public void ShowCHList()
        {
            if (!isCaptureMode && !isTSMode)
            {
                if (fInfo.Length > 0)
                {
                    if (InitWindow.MainPanel.isOEM && ChannelListWindow.Top < -500)
                    {
                        double tempWidth = this.Left / InitWindow.MainPanel.DPI - (Convert.ToInt32(ChannelListWindow.Width));
                        if (tempWidth < 0)
                        {
                            tempWidth = this.Left;
                        }
                        ChannelListWindow.Left = tempWidth;
                        ChannelListWindow.Top = this.Top / InitWindow.MainPanel.DPI;
                        ChannelListWindow.Height = this.Height / InitWindow.MainPanel.DPI;
                        ChannelListWindow.Visibility = Visibility.Visible;
                    }
                    CHListTimer.Enabled = false;
                    CHListTimer.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Rebuilds the channel list window from fInfo with the same favourite filter as
        /// CheckChannelType. Columns unused for FM are collapsed to width 0, and numbers are shown
        /// one-based from IndexNum.
        /// </summary>
        public void SetChannelList()
        {
            ChannelListWindow.gcScramble.Width = 0;
            ChannelListWindow.gcTV.Width = 0;
            ChannelListWindow.gcFavorite.Width = 25;
            ChannelListWindow.gcDiseqc.Width = 0;
            ChannelListWindow.gcFreq.Width = 50;

            ChannelListWindow.lvChannel.Items.Clear();
            for (int i = 0; i < fInfo.Length; i++)
            {
                if ((fInfo[i].BeFavorite == true && bCLFavorite == true)
                    || (fInfo[i].BeFavorite == false && bCLNotFavorite == true))
                {
                    ChannelListWindow.lvChannel.Items.Add(new PanelForm.ChannelListData()
                    {
                        IndexNum = fInfo[i].IndexNum + 1,
                        BeFavorite = fInfo[i].BeFavorite,
                        CHName = fInfo[i].CHName,
                        Freq = fInfo[i].Frequency
                    });
                }
            }
        }

        /// <summary>
        /// Whether a channel passes the current list filter: a favourite passes when bCLFavorite is
        /// set, and any other channel when bCLNotFavorite is set. With both set (Normal) every
        /// channel passes; in My Favorite only favourites do. The index must lie inside fInfo.
        /// </summary>
        public bool CheckChannelType(int index)
        {
            if (fInfo[index].BeFavorite == false || bCLFavorite == false)
            {
                if (fInfo[index].BeFavorite == true || bCLNotFavorite == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// In gadget mode, toggles between 240 by 180 and 360 by 270. Otherwise it maximizes
        /// without borders, or restores the normal window with its borders.
        /// </summary>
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
                ShowPanel = false;
            }
            else
            {
                ShowBorders();
                WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        /// Writes only the current channel's record, and only when FM.ini exists and a channel is
        /// current.
        /// </summary>
        public void SaveSettingToFile()
        {
            if (File.Exists(InitWindow.SettingFolder + "\\ChannelTable\\FM.ini") && ChannelNow != -1)
            {
                ChannelConfig.setRecord(InitWindow.SettingFolder, "\\ChannelTable\\FM.ini", false, fInfo[ChannelNow]);
            }
        }

        /// <summary>
        /// Lets other windows pass key presses to this form's key handler.
        /// </summary>
        public void Key_Up(KeyEventArgs e)
        {
            TVForm_KeyUp(null, e);
        }

        /// <summary>
        /// Tries the following channels in order, wrapping to 0 after the last, until SwitchChannel
        /// accepts one or the search is back at the start. With 5 channels, channel 3 current and
        /// channel 4 filtered out, it tries 4 and then tunes 0.
        /// </summary>
        public void ChannelUp()
        {
            if (fInfo.Length > 0 && ChannelNow != -1)
            {
                int Index = ChannelNow;
                int FirstChannel = ChannelNow;
                do
                {
                    Index++;
                    Index %= fInfo.Length;
                }
                while (SwitchChannel(Index) == false && Index != FirstChannel);
            }
        }

        /// <summary>
        /// Same search in the other direction, wrapping from 0 to the last index.
        /// </summary>
        public void ChannelDown()
        {
            if (fInfo.Length > 0 && ChannelNow != -1)
            {
                int Index = ChannelNow;
                int FirstChannel = ChannelNow;
                do
                {
                    Index--;
                    if (Index < 0)
                    {
                        Index = fInfo.Length - 1;
                    }
                }
                while (SwitchChannel(Index) == false && Index != FirstChannel);
            }
        }

        /// <summary>
        /// Steps the raw frequency by 50 kHz and wraps at the band edges: 87.5 to 108 MHz, or 76.5
        /// to 90 MHz for the Japanese country code. 108,000,000 plus one step exceeds the top and
        /// becomes 87,500,000. The label shows hundredths, so 97,550,000 reads 97.55 MHz. fInfo and
        /// ChannelNow are not changed.
        /// </summary>
        public void SetFreq(bool Add)
        {
            if (Add)
            {
                freq += 50000;
                if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)
                {
                    if (freq > 90000000)
                    {
                        freq = 76500000;
                    }
                }
                else
                {
                    if (freq > 108000000)
                    {
                        freq = 87500000;
                    }
                }
                if (Radio.setFrequency(freq) == 0)
                {
                    long temp1 = freq / 1000000;
                    long temp2 = (freq - (temp1 * 1000000)) / 10000;
                    ChannelMessage = temp1.ToString() + "." + temp2.ToString("00") + " MHz";
                    // update channelLable on control bar
                    InitWindow.StartForm.lbChannel.Content = ChannelMessage;
                    if (!OSDtimer.Enabled)
                    {
                        ShowOSD(ChannelMessage);
                    }
                    else
                    {
                        ShowOSD(ChannelMessage);
                        OSDtimer.Enabled = false;
                        OSDtimer.Enabled = true;
                    }
                }
            }
            else
            {
                freq -= 50000;
                if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)
                {
                    if (freq < 76500000)
                    {
                        freq = 90000000;
                    }
                }
                else
                {
                    if (freq < 87500000)
                    {
                        freq = 108000000;
                    }
                }
                if (Radio.setFrequency(freq) == 0)
                {
                    long temp1 = freq / 1000000;
                    long temp2 = (freq - (temp1 * 1000000)) / 10000;
                    ChannelMessage = temp1.ToString() + "." + temp2.ToString("00") + " MHz";
                    InitWindow.StartForm.lbChannel.Content = ChannelMessage;
                    if (!OSDtimer.Enabled)
                    {
                        ShowOSD(ChannelMessage);
                    }
                    else
                    {
                        ShowOSD(ChannelMessage);
                        OSDtimer.Enabled = false;
                        OSDtimer.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Toggles RDS on the device. Turning it on starts the tmRDS poll and hides pbTop, which
        /// lies in front of plTV in z-order, so the RDS labels on plTV show. Turning it off stops
        /// the poll and shows pbTop again. A failed call sets isRDS false and shows an OSD message.
        /// </summary>
        public void SetRDS()
        {
            if (Radio != null && InitWindow.MainPanel.DeviceIs[DeviceID].RDS == true)
            {
                bool RDSon = false;
                Radio.getRDSState(ref RDSon);
                tmRDS.Enabled = !RDSon;
                int iRet = Radio.setRDSState(!RDSon);
                if (iRet == 0)
                {
                    isRDS = !RDSon;
                    pbTop.Visible = RDSon;
                }
                else
                {
                    isRDS = false;
                    ShowOSD("Set RDS Fail");
                }
            }
        }

        /// <summary>
        /// Reapplies texts from the language table to this form's menus and the owned windows.
        /// Arabic, Hebrew and Farsi switch the menus and windows to right-to-left.
        /// </summary>
        public void ResetLanguage()
        {
            ControlForm.ResetLanguage();
            SizeForm.ResetLanguage();
            ChannelListWindow.ResetLanguage();
            msiCapture.Text = Utility.GetLanuageString("Capture", "Capture");
            msiTimeShifting.Text = Utility.GetLanuageString("TimeShifting", "Time-Shifting");
            msiTop.Text = Utility.GetLanuageString("AlwaysOnTop", "Always On Top");
            msiHidePanel.Text = Utility.GetLanuageString("HidePanel", "Hide Panel");
            msiChannelList.Text = Utility.GetLanuageString("ChannelList", "Channel List");
            msiVolumeUp.Text = Utility.GetLanuageString("VolumeUp", "Volume Up");
            msiVolumeDown.Text = Utility.GetLanuageString("VolumeDown", "Volume Down");
            msiMute.Text = Utility.GetLanuageString("Mute", "Mute");
            msiChannelRecall.Text = Utility.GetLanuageString("ChannelRecall", "Recall Channel");
            msiExit.Text = Utility.GetLanuageString("Exit", "Exit");
            msiStopCapture.Text = Utility.GetLanuageString("StopCapture", "Stop Capture");
            msiChannelUp.Text = Utility.GetLanuageString("ChannelUp", "Channel Up");
            msiChannelDown.Text = Utility.GetLanuageString("ChannelDown", "Channel Down");
            msiChannelListType.Text = Utility.GetLanuageString("ChannelListType", "Channel List Type");
            msiNormal.Text = Utility.GetLanuageString("Normal", "Normal");
            msiMyFavorite.Text = Utility.GetLanuageString("MyFavorite", "My Favorite");
            msiAddtomyfavorite.Text = Utility.GetLanuageString("Addtomyfavorite", "Add to my favorite");
            msiGadgetMode.Text = Utility.GetLanuageString("SwitchToGadget", "Switch To Gadget Mode");
            msiOpacity.Text = Utility.GetLanuageString("TransparentLevel", "Transparent Level");
            msiTopmost.Text = Utility.GetLanuageString("Top", "Top");
            msiNormalMode.Text = Utility.GetLanuageString("SwitchToNormal", "Switch To Normal Mode");

            if (InitWindow.MainPanel.Language.ToLower() == "arabic" || InitWindow.MainPanel.Language.ToLower() == "hebrew" || InitWindow.MainPanel.Language.ToLower() == "farsi")
            {
                cmsMain.RightToLeft = RightToLeft.Yes;
                cmsGadget.RightToLeft = RightToLeft.Yes;
                ControlForm.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                SizeForm.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                ChannelListWindow.FlowDirection = System.Windows.FlowDirection.RightToLeft;
            }
            else
            {
                cmsMain.RightToLeft = RightToLeft.No;
                cmsGadget.RightToLeft = RightToLeft.No;
                ControlForm.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                SizeForm.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                ChannelListWindow.FlowDirection = System.Windows.FlowDirection.LeftToRight;
            }
        }

        /// <summary>
        /// Loads menu icons from the UI folder; a file that cannot be read stops the rest of the
        /// list and is only logged. In OEM mode every menu item takes the panel's popup color with
        /// black text, and the separators and list-type submenu are hidden.
        /// </summary>
        public void LoadImage()
        {
            ControlForm.LoadImage();
            SizeForm.LoadImage();
            try
            {
                msiCapture.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\Capture.png");
                msiTimeShifting.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\TimeShifting.png");
                msiTop.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\Top.png");
                msiHidePanel.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\hide-panel.png");
                msiChannelList.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\Channellist.png");
                msiVolumeUp.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\VolumeUp.png");
                msiVolumeDown.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\VolumeDown.png");
                msiMute.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\Audio.png");
                msiChannelRecall.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\channelrecall.png");
                msiExit.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\exit.png");
                msiChannelUp.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\ChannelUp.png");
                msiChannelDown.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\ChannelDown.png");
                msiChannelListType.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\ChannelListType.png");
                msiAddtomyfavorite.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\Addtomyfavorite.png");
                pbTop.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\Radio.png");

                msiGadgetMode.Image = System.Drawing.Image.FromFile(InitWindow.UIFolder + "\\TVR\\Gadget.png");
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("FM LoadImage error: " + ex.Message);
            }

            if (InitWindow.MainPanel.isOEM)
            {
                msiCapture.BackColor = InitWindow.MainPanel.PopupMenuBackColor;
                msiTimeShifting.BackColor = msiCapture.BackColor;
                msiTop.BackColor = msiCapture.BackColor;
                msiHidePanel.BackColor = msiCapture.BackColor;
                msiChannelList.BackColor = msiCapture.BackColor;
                msiVolumeUp.BackColor = msiCapture.BackColor;
                msiVolumeDown.BackColor = msiCapture.BackColor;
                msiMute.BackColor = msiCapture.BackColor;
                msiChannelRecall.BackColor = msiCapture.BackColor;
                msiExit.BackColor = msiCapture.BackColor;
                msiStopCapture.BackColor = msiCapture.BackColor;
                msiChannelUp.BackColor = msiCapture.BackColor;
                msiChannelDown.BackColor = msiCapture.BackColor;
                msiChannelListType.BackColor = msiCapture.BackColor;
                msiAddtomyfavorite.BackColor = msiCapture.BackColor;
                msiNormal.BackColor = msiCapture.BackColor;
                msiMyFavorite.BackColor = msiCapture.BackColor;

                msiCaptureWave.BackColor = msiCapture.BackColor;
                msiCaptureWMA.BackColor = msiCapture.BackColor;
                msiCaptureAAC.BackColor = msiCapture.BackColor;
                msiStopCapture.BackColor = msiCapture.BackColor;

                msiPlayTS.BackColor = msiCapture.BackColor;
                msiPauseTS.BackColor = msiCapture.BackColor;
                msiForwardTS.BackColor = msiCapture.BackColor;
                msiBackwardTS.BackColor = msiCapture.BackColor;
                msiStopTS.BackColor = msiCapture.BackColor;
                msiSwitchToPreview.BackColor = msiCapture.BackColor;

                msiGadgetMode.BackColor = msiCapture.BackColor;
                msiOpacity.BackColor = msiCapture.BackColor;
                msiOpacity100.BackColor = msiCapture.BackColor;
                msiOpacity80.BackColor = msiCapture.BackColor;
                msiOpacity60.BackColor = msiCapture.BackColor;
                msiOpacity40.BackColor = msiCapture.BackColor;
                msiOpacity20.BackColor = msiCapture.BackColor;
                msiTopmost.BackColor = msiCapture.BackColor;
                msiNormalMode.BackColor = msiCapture.BackColor;

                msiCapture.ForeColor = System.Drawing.Color.Black;
                msiTimeShifting.ForeColor = msiCapture.ForeColor;
                msiTop.ForeColor = msiCapture.ForeColor;
                msiHidePanel.ForeColor = msiCapture.ForeColor;
                msiChannelList.ForeColor = msiCapture.ForeColor;
                msiVolumeUp.ForeColor = msiCapture.ForeColor;
                msiVolumeDown.ForeColor = msiCapture.ForeColor;
                msiMute.ForeColor = msiCapture.ForeColor;
                msiChannelRecall.ForeColor = msiCapture.ForeColor;
                msiExit.ForeColor = msiCapture.ForeColor;
                msiStopCapture.ForeColor = msiCapture.ForeColor;
                msiChannelUp.ForeColor = msiCapture.ForeColor;
                msiChannelDown.ForeColor = msiCapture.ForeColor;
                msiChannelListType.ForeColor = msiCapture.ForeColor;
                msiAddtomyfavorite.ForeColor = msiCapture.ForeColor;
                msiNormal.ForeColor = msiCapture.ForeColor;
                msiMyFavorite.ForeColor = msiCapture.ForeColor;

                msiCaptureWave.ForeColor = msiCapture.ForeColor;
                msiCaptureWMA.ForeColor = msiCapture.ForeColor;
                msiCaptureAAC.ForeColor = msiCapture.ForeColor;
                msiStopCapture.ForeColor = msiCapture.ForeColor;

                msiPlayTS.ForeColor = msiCapture.ForeColor;
                msiPauseTS.ForeColor = msiCapture.ForeColor;
                msiForwardTS.ForeColor = msiCapture.ForeColor;
                msiBackwardTS.ForeColor = msiCapture.ForeColor;
                msiStopTS.ForeColor = msiCapture.ForeColor;
                msiSwitchToPreview.ForeColor = msiCapture.ForeColor;

                msiGadgetMode.ForeColor = msiCapture.ForeColor;
                msiOpacity.ForeColor = msiCapture.ForeColor;
                msiOpacity100.ForeColor = msiCapture.ForeColor;
                msiOpacity80.ForeColor = msiCapture.ForeColor;
                msiOpacity60.ForeColor = msiCapture.ForeColor;
                msiOpacity40.ForeColor = msiCapture.ForeColor;
                msiOpacity20.ForeColor = msiCapture.ForeColor;
                msiTopmost.ForeColor = msiCapture.ForeColor;
                msiNormalMode.ForeColor = msiCapture.ForeColor;

                toolStripSeparator1.Visible = false;
                toolStripSeparator2.Visible = false;
                toolStripSeparator3.Visible = false;
                toolStripSeparator4.Visible = false;
                msiChannelListType.Visible = false;
            }
        }

        private void msiTopmost_Click(object sender, EventArgs e)
        {
            SetTopMost(!TopMost);
        }

        /// <summary>
        /// Each opacity item sets the form opacity and marks itself red, with the other four black.
        /// </summary>
        private void msiOpacity100_Click(object sender, EventArgs e)
        {
            this.Opacity = 1;
            msiOpacity100.ForeColor = System.Drawing.Color.Red;
            msiOpacity80.ForeColor = System.Drawing.Color.Black;
            msiOpacity60.ForeColor = System.Drawing.Color.Black;
            msiOpacity40.ForeColor = System.Drawing.Color.Black;
            msiOpacity20.ForeColor = System.Drawing.Color.Black;
        }

        private void msiOpacity80_Click(object sender, EventArgs e)
        {
            this.Opacity = 0.8;
            msiOpacity100.ForeColor = System.Drawing.Color.Black;
            msiOpacity80.ForeColor = System.Drawing.Color.Red;
            msiOpacity60.ForeColor = System.Drawing.Color.Black;
            msiOpacity40.ForeColor = System.Drawing.Color.Black;
            msiOpacity20.ForeColor = System.Drawing.Color.Black;
        }

        private void msiOpacity60_Click(object sender, EventArgs e)
        {
            this.Opacity = 0.6;
            msiOpacity100.ForeColor = System.Drawing.Color.Black;
            msiOpacity80.ForeColor = System.Drawing.Color.Black;
            msiOpacity60.ForeColor = System.Drawing.Color.Red;
            msiOpacity40.ForeColor = System.Drawing.Color.Black;
            msiOpacity20.ForeColor = System.Drawing.Color.Black;
        }

        private void msiOpacity40_Click(object sender, EventArgs e)
        {
            this.Opacity = 0.4;
            msiOpacity100.ForeColor = System.Drawing.Color.Black;
            msiOpacity80.ForeColor = System.Drawing.Color.Black;
            msiOpacity60.ForeColor = System.Drawing.Color.Black;
            msiOpacity40.ForeColor = System.Drawing.Color.Red;
            msiOpacity20.ForeColor = System.Drawing.Color.Black;
        }

        private void msiOpacity20_Click(object sender, EventArgs e)
        {
            this.Opacity = 0.2;
            msiOpacity100.ForeColor = System.Drawing.Color.Black;
            msiOpacity80.ForeColor = System.Drawing.Color.Black;
            msiOpacity60.ForeColor = System.Drawing.Color.Black;
            msiOpacity40.ForeColor = System.Drawing.Color.Black;
            msiOpacity20.ForeColor = System.Drawing.Color.Red;
        }

        /// <summary>
        /// The panel's SetGadgetMode handles the switch, with false to leave gadget mode and true
        /// to enter it.
        /// </summary>
        private void msiNormalMode_Click(object sender, EventArgs e)
        {
            InitWindow.MainPanel.SetGadgetMode(false);
        }

        private void msiGadgetMode_Click(object sender, EventArgs e)
        {
            InitWindow.MainPanel.SetGadgetMode(true);
        }

        /// <summary>
        /// Entering saves the current size and position, shrinks the form to 240 by 180 and stacks
        /// it at the right of the primary screen by count. At DPI 1 with count 2, Top is 10 + 190 *
        /// 2 = 390, and on a 1920-wide screen Left is 1670. Leaving restores size, position, full
        /// opacity, buttons, borders and the main menu.
        /// </summary>
        public void GadgetMode(bool bMode,int count)
        {
            if (bMode == true)
            {
                // Returning from maximized first makes the saved size the normal one.
                if (WindowState == FormWindowState.Maximized)
                {
                    WindowState = FormWindowState.Normal;
                }
                iGadgetWidth = this.Width;
                iGadgetHeight = this.Height;
                iGadgetLeft = this.Top;
                GadgetTop = this.Left;
                Width = 240;
                Height = 180;
                Top = Convert.ToInt32((10 + (10 + Height) * count) * InitWindow.MainPanel.DPI);
                Left = Convert.ToInt32((System.Windows.SystemParameters.PrimaryScreenWidth * InitWindow.MainPanel.DPI) - ((Width + 10) * InitWindow.MainPanel.DPI));
                ControlForm.Height = ControlForm.Width / 8;
                ControlForm.imTimeShifting.Visibility = Visibility.Collapsed;
                ControlForm.imCapture.Visibility = Visibility.Collapsed;
                ControlForm.imRecall.Visibility = Visibility.Collapsed;

                msiOpacity100.ForeColor = System.Drawing.Color.Red;
                msiOpacity80.ForeColor = System.Drawing.Color.Black;
                msiOpacity60.ForeColor = System.Drawing.Color.Black;
                msiOpacity40.ForeColor = System.Drawing.Color.Black;
                msiOpacity20.ForeColor = System.Drawing.Color.Black;
                if (TopMost)
                {
                    msiTopmost.ForeColor = System.Drawing.Color.Red;
                }
                else
                {
                    msiTopmost.ForeColor = System.Drawing.Color.Black;
                }
                // On XP the opacity submenu is hidden.
                if (InitWindow.MainPanel.isXP)
                {
                    msiOpacity.Visible = false;
                }
                HideBorders();
                TopPanel.ContextMenuStrip = cmsGadget;
            }
            else
            {
                Width = iGadgetWidth;
                Height = iGadgetHeight;
                Top = iGadgetLeft;
                Left = GadgetTop;
                Opacity = 1;
                ControlForm.imTimeShifting.Visibility = Visibility.Visible;
                ControlForm.imCapture.Visibility = Visibility.Visible;
                ControlForm.imRecall.Visibility = Visibility.Visible;
                ShowBorders();
                TopPanel.ContextMenuStrip = cmsMain;
            }
        }
    }
}
