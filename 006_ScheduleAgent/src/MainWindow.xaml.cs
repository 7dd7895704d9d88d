/*
 * Runs a background window that waits for the next scheduled recording and drives a separate TV
 * program through window messages. The constructor loads the channel tables and the schedule, then
 * startAction arms CheckDeviceTimer to fire DevTime before the next start. That tick checks the
 * capture device through WMI and then either launches the TV program or tells it to get ready, and
 * it arms StartRecTimer for the remaining DevTime. StartRecTimer sends the start message, counts
 * the recordings in ExistRecordItem, reloads the schedule and re-arms. WndProc takes incoming
 * messages to show the window, run the end action after the last recording ends, or reload the
 * schedule; the remaining handlers keep a small entry form and the autostart entry. The timers and
 * the message hook all run on the UI dispatcher thread, so nitem, DevTime and ExistRecordItem are
 * never touched at the same time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;


using System.IO;
using NetworkLib;
using System.Net.Sockets;
using System.Diagnostics;
using ScheduledRecording;
using ChannelConfig;
using System.Security.Principal;

using Microsoft.Win32; 
using System.Runtime.InteropServices;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Management;
namespace Schedule_Agent
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// FindWindow returns a top-level window handle as an int, and 0 when no window has the
        /// given class or title; every caller here tests for 0 before sending.
        /// </summary>
        [DllImport("User32.dll")]
        static extern int FindWindow(string lpClassName, string lpWindowName);
        /// <summary>
        /// SendMessage waits until the target window has handled the message, so the TV program's
        /// handling finishes before the next line here runs.
        /// </summary>
        [DllImport("User32.dll")]
        static extern int SendMessage(int hWnd, int Msg, int wParam, int lParam);

        // Sent to the TV program (TVpanel.exe): get ready to record, then start recording.
        public const int WM_READY_SRECORD = Scheduled.WM_READY_TO_RECORD;
        public const int WM_START_SRECORD = Scheduled.WM_START_SRECORD;

        /// <summary>
        /// Per-user key for the agent's settings: AutoExecute for the startup checkbox, and
        /// H264format and CaptureBitrate for the format choices. Handlers skip their registry work
        /// when the key is missing.
        /// </summary>
        private string RegKey = "Software\\Renmelio\\TiVme";
        /// <summary>
        /// Per-user roaming data folder; the channel tables are read from its ChannelTable
        /// subfolder.
        /// </summary>
        private string SettingFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Renmelio\\TiVme\\";

        /// <summary>
        /// Armed by startAction to fire DevTime before the next item starts; its tick checks the
        /// device and prepares the TV program.
        /// </summary>
        private DispatcherTimer CheckDeviceTimer = new DispatcherTimer();
        /// <summary>
        /// Armed by CheckDeviceTimer_Tick for DevTime, so it fires at about the item's start time
        /// and sends the start message.
        /// </summary>
        private DispatcherTimer StartRecTimer = new DispatcherTimer();
        private DispatcherTimer ShowDatetimeTimer = new DispatcherTimer();
        /// <summary>
        /// Lead time between preparing and starting a recording; startAction resets it to 30
        /// seconds on every call.
        /// </summary>
        private TimeSpan DevTime;
        /// <summary>
        /// Next items of the schedule. Only element 0 decides the timing, while checkDevice and the
        /// ExistRecordItem count look at every element; a null entry marks an empty slot.
        /// </summary>
        private RecordItem[] nitem;
        /// <summary>
        /// Recordings started by StartRecTimer_Tick and not yet reported as ended by message 9502;
        /// the end action runs when this drops to zero.
        /// </summary>
        private int ExistRecordItem = 0;
        private bool bSRPO = false;
        private bool HDCP = false;
        /// <summary>
        /// Last day of the month shown in the start fields; the day, month and year handlers
        /// recompute it before clamping.
        /// </summary>
        private int MaxStartDay;

        /// <summary>
        /// Digital channel table loaded in the constructor; dcount holds its length and is 0 if
        /// loading failed.
        /// </summary>
        private ChannelConfig.DVBTCHInfo[] dInfo;
        /// <summary>
        /// ATSC channel table, with tcount as its length under the same rule.
        /// </summary>
        private ChannelConfig.ATSCCHInfo[] tInfo;
        private int dcount = 0;
        private int tcount = 0;

        /// <summary>
        /// Frame size of the current resolution choice, updated by cbResolution_SelectionChanged;
        /// 640x480 is also that handler's fallback.
        /// </summary>
        private int width = 640;
        private int height = 480;
        /// <summary>
        /// Option fields that the combo box handlers set from the selected index.
        /// </summary>
        private CaptureSAPOption sapoption;
        private CaptureAudioOption aoption;
        private RecordRule rule;
        private RestartOptions option;
        private DigitalCaptureFormat dformat;

        /// <summary>
        /// The order of steps matters: InitializeComponent must run before the controls are filled,
        /// and getSheduledData must fill nitem before startAction reads it.
        /// </summary>
        public MainWindow()
        {
            // One agent: a running one already reads every change of the schedule (12321).
            if (FindWindow(null, "Scheduled Record") != 0)
                Environment.Exit(0);
            InitializeComponent();
            // The EPG screens of the TV program start the agent with " srec" when they add an
            // item: it then records in the background instead of coming up in front.
            if (Environment.GetCommandLineArgs().Contains("srec"))
                WindowState = WindowState.Minimized;

            // Handlers are attached only once, here; afterwards startAction and the ticks change
            // only IsEnabled and Interval, so each firing runs its handler once.
            CheckDeviceTimer.Tick += new EventHandler(CheckDeviceTimer_Tick);
            StartRecTimer.Tick += new EventHandler(StartRecTimer_Tick);
            ShowDatetimeTimer.Tick += new EventHandler(ShowDatetimeTimer_Tick);
            ShowDatetimeTimer.Interval = TimeSpan.FromSeconds(1);

            // The start fields default to the current moment, and MaxStartDay follows the current
            // month, for example 29 in February of a leap year.
            DateTime now = DateTime.Now;
            tbStartYear.Text = now.Year.ToString();
            tbStartMonth.Text = now.Month.ToString();
            tbStartDay.Text = now.Day.ToString();
            tbStartHour.Text = now.Hour.ToString();
            tbStartMin.Text = now.Minute.ToString();
            tbStartSec.Text = now.Second.ToString();
            MaxStartDay = getDayInMonth(now.Year, now.Month);

            // Channel lists of the TV program, the same files it scans into.
            try
            {
                // Each array is sized by getTotalChannelCount, and every slot is constructed
                // before getRecordbyFilename fills the array by reference.
                chConfig config = new chConfig(System.Windows.Forms.Application.StartupPath);
                dcount = config.getTotalChannelCount(SettingFolder, "\\ChannelTable\\Digital.ini");
                dInfo = new ChannelConfig.DVBTCHInfo[dcount];
                for (int i = 0; i < dcount; i++)
                    dInfo[i] = new ChannelConfig.DVBTCHInfo(10);
                config.getRecordbyFilename(SettingFolder, "\\ChannelTable\\Digital.ini", ref dInfo);
                tcount = config.getTotalChannelCount(SettingFolder, "\\ChannelTable\\ATSC.ini");
                tInfo = new ChannelConfig.ATSCCHInfo[tcount];
                for (int i = 0; i < tcount; i++)
                    tInfo[i] = new ChannelConfig.ATSCCHInfo(10);
                config.getRecordbyFilename(SettingFolder, "\\ChannelTable\\ATSC.ini", ref tInfo);
            }
            catch (Exception err)
            {
                // On any failure both counts drop to 0, so cbSource_SelectionChanged lists no
                // channels and the channel loops never index the arrays.
                dcount = 0;
                tcount = 0;
                WriteErrorMessage("Load channel list error: " + err.Message);
            }

            // Items that the handlers compare with language strings are filled here.
            cbSource.Items.Add(GetLanuageString("Digital", "Digital"));
            // Labels come from the language table, so the handlers compare against the same
            // GetLanuageString calls instead of fixed English text.
            cbSource.Items.Add(GetLanuageString("ATSC", "ATSC"));
            string[] formats = { "MPEG1", "MPEG2", "VCD", "DVD", "H264",
                GetLanuageString("H264_PSP_LOW", "PSP[Low 4:3]"), GetLanuageString("H264_PSP_LOW_169", "PSP[Low 16:9]"),
                GetLanuageString("H264_PSP_HIGH", "PSP[High 4:3]"), GetLanuageString("H264_PSP_HIGH_169", "PSP[High 16:9]"),
                GetLanuageString("H264_iPod_LOW", "iPod[Low 4:3]"), GetLanuageString("H264_iPod_LOW_169", "iPod[Low 16:9]"),
                GetLanuageString("H264_iPod_HIGH", "iPod[High 4:3]"), GetLanuageString("H264_iPod_HIGH_169", "iPod[High 16:9]"),
                GetLanuageString("H264_iPhone_LOW", "iPod touch/iPhone[Low 4:3]"), GetLanuageString("H264_iPhone_LOW_169", "iPod touch/iPhone[Low 16:9]"),
                GetLanuageString("H264_iPhone_HIGH", "iPod touch/iPhone[High 4:3]"), GetLanuageString("H264_iPhone_HIGH_169", "iPod touch/iPhone[High 16:9]"),
                GetLanuageString("H264_iPad_HIGH", "Apple TV/iPad[High 4:3]"), GetLanuageString("H264_iPad_HIGH_169", "Apple TV/iPad[High 16:9]"),
                "M101", "M102/M200" };
            // cbACaptureFormat_SelectionChanged matches these entries by their text, so a new
            // entry here needs a matching branch there.
            foreach (string format in formats)
                cbACaptureFormat.Items.Add(format);

            // The checkbox starts from the stored AutoExecute flag, false when the value is
            // missing; without the key it keeps the state set in the markup.
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(RegKey);
            if (rk != null)
                cbAutoStartup.IsChecked = Convert.ToBoolean(rk.GetValue("AutoExecute", false));

            // getSheduledData fills nitem, startAction arms the first wait from it, and the clock
            // starts last.
            getSheduledData();
            startAction();
            ShowDatetimeTimer.IsEnabled = true;
        }

        /// <summary>
        /// Window messages sent to "Scheduled Record" by the TV program, 003's Scheduled.exe and
        /// 007's Scheduled.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            // The window handle exists only once the source is initialized, so the hook is
            // attached here and not in the constructor.
            base.OnSourceInitialized(e);
            HwndSource.FromHwnd(new WindowInteropHelper(this).Handle).AddHook(WndProc);
        }

        /// <summary>
        /// Runs on the UI thread for every message sent to this window. Unlisted messages leave
        /// handled false and go on to default processing, and IntPtr.Zero is the reply that
        /// SendMessage callers receive.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case 9301:      // schedule button of the TV program: come to the front
                    if (WindowState == WindowState.Minimized)
                        WindowState = WindowState.Normal;
                    // Show and Activate bring a hidden or background window to the front after the
                    // minimized state has been cleared.
                    Show();
                    Activate();
                    handled = true;
                    break;
                case 9502:      // the TV program has ended a scheduled recording
                    // The guard keeps the count at zero or above, for example when an end message
                    // arrives while the count still holds its starting 0.
                    if (ExistRecordItem > 0)
                        ExistRecordItem--;
                    // Only the last counted recording triggers the end option. Two items started
                    // together count 2, so the first 9502 leaves 1 and nothing runs until the
                    // second one arrives.
                    if (ExistRecordItem == 0)
                    {
                        // A new Scheduled object is created for each use here and throughout the
                        // class; none is kept in a field.
                        Scheduled scheduled = new Scheduled();
                        RestartOptions endOption = scheduled.getEndOption();
                        if (endOption != RestartOptions.NoAction)
                            scheduled.SystemAction(endOption);
                    }
                    handled = true;
                    break;
                case 12300:     // Scheduled.exe (003)
                case Scheduled.WM_NOTIFY_SCHEDULELISTCHANGE:
                    // The schedule is read again and the next item armed.
                    getSheduledData();
                    startAction();
                    handled = true;
                    break;
                case Scheduled.WM_IOException:
                    WriteErrorMessage("Schedule file IO error");
                    handled = true;
                    break;
                case Scheduled.WM_SUPPORT_CONFLICT:
                    // The box has a caption of its own: FindWindow(null, "Scheduled Record") in the
                    // senders would find a box captioned with the window's title while it is open.
                    MessageBox.Show(GetLanuageString("ScheduleConflict", "The item conflicts with another scheduled item and was not added"),
                        GetLanuageString("ScheduleConflictTitle", "Schedule Conflict"));
                    handled = true;
                    break;
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Reads the next items of the schedule and keeps them in nItemInfo.txt beside it.
        /// </summary>
        private void getSheduledData()
        {
            // If element 0 from getNextItem is null, nothing is scheduled and the info file is
            // left untouched.
            Scheduled scheduled = new Scheduled();
            nitem = scheduled.getNextItem();
            if (nitem[0] != null)
            {
                RecordingItemInfo nextInfo = new RecordingItemInfo();
                nextInfo.ItemInfo = new List<RecordItem>();
                // The file is read first so that its other fields, such as the RecordEndOption
                // written by cbSystemOption_SelectionChanged, are saved back unchanged; only
                // ItemInfo is replaced, by the non-null items.
                scheduled.GetItemInfoformFile(ref nextInfo);
                nextInfo.ItemInfo = nitem.Where(item => item != null).ToList();
                scheduled.SaveItemInfoToFile(nextInfo, true);
            }
        }

        /// <summary>
        /// Arms CheckDeviceTimer to fire the lead time DevTime before the next item starts. A
        /// one-time item that starts within the lead time, or has started, is not armed again; a
        /// repeating item is armed for its next day of the rule after that.
        /// </summary>
        private void startAction()
        {
            // Disabling first drops any earlier arm, so calling this again never leaves two
            // pending waits.
            CheckDeviceTimer.IsEnabled = false;
            if (nitem == null || nitem[0] == null)
                return;
            // CheckDeviceTimer_Tick later compares against twice this value, 60 seconds.
            DevTime = TimeSpan.Parse("0:0:30");
            DateTime start = nitem[0].StartTime;
            if (nitem[0].RuleCode != RecordRule.Only_Once)
            {
                // The stored StartTime can lie in the past, so whole days are added, keeping the
                // time of day, until it is more than DevTime away. A stored Monday 20:00 of last
                // week with now Tuesday 10:00 becomes Tuesday 20:00.
                while (start.Subtract(DateTime.Now) <= DevTime)
                    start = start.AddDays(1);
                // Up to seven more days are then added until the weekday's bit is in RuleCode;
                // Enum.Parse needs a RecordRule member named after each DayOfWeek. With a
                // Monday|Wednesday rule, Tuesday 20:00 becomes Wednesday 20:00.
                for (int i = 0; i < 7 && (nitem[0].RuleCode & (RecordRule)Enum.Parse(typeof(RecordRule), start.DayOfWeek.ToString())) == 0; i++)
                    start = start.AddDays(1);
            }
            // The wait ends DevTime before the start: Wednesday 20:00 with now Tuesday 10:00 gives
            // 33:59:30.
            TimeSpan wait = start.Subtract(DateTime.Now).Subtract(DevTime);
            OutputString("startAction " + start.ToString() + " wait " + wait.ToString());
            // A one-time item already within DevTime, or already past, gives a wait of zero or
            // less and is not armed; the next reload of the schedule decides what follows.
            if (wait.TotalMilliseconds <= 0)
                return;
            // A DispatcherTimer takes at most Int32.MaxValue ms; a later item is armed again then.
            if (wait.TotalMilliseconds > int.MaxValue)
                wait = TimeSpan.FromMilliseconds(int.MaxValue);
            try
            {
                // If the timer rejects the interval, the catch logs it and the timer stays
                // disabled from the first line.
                CheckDeviceTimer.Interval = wait;
                CheckDeviceTimer.IsEnabled = true;
            }
            catch (Exception err)
            {
                WriteErrorMessage("CheckDeviceTimer.Interval " + wait.ToString() + " " + err.Message);
            }
        }

        /// <summary>
        /// One flag for each next item: true when the capture device that the item records from
        /// is plugged in. The item keeps the device's DirectShow path
        /// (@device:pnp:\\?\usb#vid_..&amp;pid_..#instance#{category}\..), whose middle part is the
        /// Plug and Play ID of the device.
        /// </summary>
        private bool[] checkDevice()
        {
            // One flag per slot, all false until a match is found. A WMI error leaves the rest
            // false, so those items count as having no device.
            bool[] dev = new bool[nitem.Length];
            try
            {
                // Device IDs of every Plug and Play entity, upper-cased so the comparison ignores
                // case.
                List<string> present = new List<string>();
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT DeviceID FROM Win32_PnPEntity"))
                {
                    foreach (ManagementObject device in searcher.Get())
                        present.Add(Convert.ToString(device["DeviceID"]).ToUpper());
                }
                for (int i = 0; i < nitem.Length; i++)
                {
                    // Slots with no item or no device path stay false.
                    if (nitem[i] == null || String.IsNullOrEmpty(nitem[i].CaptureDevicePath))
                        continue;
                    string path = nitem[i].CaptureDevicePath.ToUpper();
                    // For a path containing \\?\USB#VID_1234&PID_5678#5&AB#{guid}\global, the text
                    // between \\?\ and #{ is USB#VID_1234&PID_5678#5&AB. Replacing # with \ gives
                    // USB\VID_1234&PID_5678\5&AB, the form of a DeviceID.
                    int start = path.IndexOf("\\\\?\\");
                    int end = path.IndexOf("#{");
                    // A path that lacks either marker, or has #{ before \\?\, leaves the flag
                    // false.
                    if (start >= 0 && end > start)
                        dev[i] = present.Contains(path.Substring(start + 4, end - start - 4).Replace('#', '\\'));
                }
            }
            catch (Exception err)
            {
                WriteErrorMessage("checkDevice error: " + err.Message);
            }
            return dev;
        }

        /// <summary>
        /// The title of the TV program's window, as it sets it from the registry.
        /// </summary>
        private string getCaptionName()
        {
            // Read from the machine-wide key, with the built-in default when the key or value is
            // missing. Every FindWindow for the TV program depends on this text matching its
            // window title exactly.
            RegistryKey rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Renmelio\\TiVme");
            if (rk != null)
                return Convert.ToString(rk.GetValue("Caption Name", "Personal TV Agent"));
            return "Personal TV Agent";
        }

        /// <summary>
        /// Any month other than 2, 4, 6, 9 and 11 returns 31, including the 0 and 13 that the month
        /// buttons can pass. February 2024 gives 29 and February 2023 gives 28.
        /// </summary>
        private int getDayInMonth(int year, int month)
        {
            switch (month)
            {
                case 2: return DateTime.IsLeapYear(year) ? 29 : 28;
                case 4:
                case 6:
                case 9:
                case 11: return 30;
                default: return 31;
            }
        }

        /// <summary>
        /// All label lookups go through this one helper, so list contents and handler comparisons
        /// get the same text.
        /// </summary>
        private string GetLanuageString(string index, string Defaultstring)
        {
            return TalviVelUtility.Utility.GetLanuageString(index, Defaultstring);
        }

        /// <summary>
        /// Trace output along the timing path; where it appears depends on the configured trace
        /// listeners.
        /// </summary>
        private void OutputString(string msg)
        {
            Trace.WriteLine(msg);
        }

        /// <summary>
        /// Errors go to trace only; nothing is shown to the user.
        /// </summary>
        private void WriteErrorMessage(string msg)
        {
            Trace.TraceError(msg);
        }

        /// <summary>
        /// Every spin handler parses its box, steps by one and clamps. Non-numeric text makes
        /// Convert.ToInt32 throw, which is logged and leaves the box unchanged; seconds stay within
        /// 0 to 59.
        /// </summary>
        private void btStartSecDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int val = Convert.ToInt32(tbStartSec.Text);
                val--;
                if (val < 0)
                    tbStartSec.Text = "0";
                else
                    tbStartSec.Text = val.ToString();
            }
            catch (Exception err)
            {
                WriteErrorMessage("btStartSecDown_Click error: " + err.Message);
            }
        }

        /// <summary>
        /// Lists the channels of the chosen source as "number   name", the form that
        /// cbChannelName_SelectionChanged matches.
        /// </summary>
        private void cbSource_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The list is cleared first so that switching source never mixes channels; with no
            // source selected it stays empty.
            cbChannelName.Items.Clear();
            if (cbSource.SelectedItem == null)
                return;
            string Devtype = cbSource.SelectedItem.ToString();
            if (Devtype.Contains(GetLanuageString("Digital", "Digital")))
            {
                // Item text is the channel number, three spaces and the name.
                // cbChannelName_SelectionChanged rebuilds the same string to find the index, so
                // both must change together.
                for (int i = 0; i < dcount; i++)
                    cbChannelName.Items.Add(dInfo[i].CHNum.ToString() + "   " + dInfo[i].CHName);
            }
            else if (Devtype.Contains(GetLanuageString("ATSC", "ATSC")))
            {
                for (int i = 0; i < tcount; i++)
                    cbChannelName.Items.Add(tInfo[i].CHNum.ToString() + "   " + tInfo[i].CHName);
            }
            // Selecting the first channel raises cbChannelName_SelectionChanged, which sets the
            // audio and digital format boxes for that channel.
            if (cbChannelName.Items.Count > 0)
                cbChannelName.SelectedIndex = 0;
        }

       /// <summary>
       /// Upper bound 59: a box showing 59 stays at 59.
       /// </summary>
       private void btStartSecUp_Click(object sender, RoutedEventArgs e)
        {   
            try
            {
                int val= Convert.ToInt32(tbStartSec.Text);
                val++;
                if (val > 59)
                    tbStartSec.Text = "59";
                else
                    tbStartSec.Text = val.ToString();
            }
            catch  (Exception err)
            {
                WriteErrorMessage("btStartSecUp_Click error: " + err.Message);
            }
        }

        /// <summary>
        /// Minutes stay within 0 to 59.
        /// </summary>
        private void btStartMinDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int val = Convert.ToInt32(tbStartMin.Text);
                val--;
                if (val < 0)
                    tbStartMin.Text = "0";
                else
                    tbStartMin.Text = val.ToString();
            }
            catch (Exception err)
            {
                WriteErrorMessage("btStartMinDown_Click error: " + err.Message);
            }
        }

        private void btStartMinUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int val = Convert.ToInt32(tbStartMin.Text);
                val++;
                if (val > 59)
                    tbStartMin.Text = "59";
                else
                    tbStartMin.Text = val.ToString();
            }
            catch (Exception err)
            {
                WriteErrorMessage("btStartMinUp_Click error: " + err.Message);
            }
        }

        /// <summary>
        /// Hours stay within 0 to 23.
        /// </summary>
        private void btStartHourDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
            int val = Convert.ToInt32(tbStartHour.Text);
            val--;
            if (val < 0)
                tbStartHour.Text = "0";
            else
                tbStartHour.Text = val.ToString();
            }
            catch (Exception err)
            {
                WriteErrorMessage("btStartHourDown_Click error: " + err.Message);
            }
        }

        private void btStartHourUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int val = Convert.ToInt32(tbStartHour.Text);
                val++;
                if (val > 23)
                    tbStartHour.Text = "23";
                else
                    tbStartHour.Text = val.ToString();
            }
            catch (Exception err)
            {
                WriteErrorMessage("btStartHourUp_Click error: " + err.Message);
            }
        }

        private void btStartDayDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Stepping down needs only the lower bound 1, but MaxStartDay is still refreshed
                // from the shown year and month.
                MaxStartDay= getDayInMonth(Convert.ToInt32(tbStartYear.Text), Convert.ToInt32(tbStartMonth.Text));
                int val = Convert.ToInt32(tbStartDay.Text);
                val--;
                if (val < 1)
                    tbStartDay.Text = "1";
                else
                    tbStartDay.Text = val.ToString();
            }
            catch (Exception err)
            {
                WriteErrorMessage("btStartDayDown_Click error: " + err.Message);
            }
        }

        private void btStartDayUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The upper bound is the month's length from the shown year and month, so in April
                // a box showing 30 stays at 30.
                MaxStartDay = getDayInMonth(Convert.ToInt32(tbStartYear.Text), Convert.ToInt32(tbStartMonth.Text));
                int val = Convert.ToInt32(tbStartDay.Text);
                val++;
                if (val > MaxStartDay)
                    tbStartDay.Text = MaxStartDay.ToString();
                else
                    tbStartDay.Text = val.ToString();
            }
            catch (Exception err)
            {
                WriteErrorMessage("btStartDayUp_Click error: " + err.Message);
            }
        }

        private void btStartMonthDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The month stays within 1 to 12, and the day is pulled down when the new month is
                // shorter: March 31 stepped down gives February 28 in a common year.
                int month= Convert.ToInt32(tbStartMonth.Text);
                month--;
                if (month < 1)
                    tbStartMonth.Text = "1";
                else
                    tbStartMonth.Text = month.ToString();
                // month holds the stepped value even when the box was clamped. Stepping down from
                // 1 gives 0, and getDayInMonth's default of 31 matches the January still shown.
                MaxStartDay = getDayInMonth(Convert.ToInt32(tbStartYear.Text), month);
                if (Convert.ToInt32(tbStartDay.Text) > MaxStartDay)
                    tbStartDay.Text = MaxStartDay.ToString();
            }
            catch (Exception err)
            {
                WriteErrorMessage("btStartMonthDown_Click error: " + err.Message);
            }
        }

        private void btStartMonthUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The day follows the new month's length: January 31 stepped up gives February 29
                // in a leap year.
                int month= Convert.ToInt32(tbStartMonth.Text);
                month++;
                if (month > 12)
                    tbStartMonth.Text = "12";
                else
                    tbStartMonth.Text = month.ToString();
                // Stepping up from 12 gives 13 here, and getDayInMonth's default of 31 matches the
                // December still shown.
                MaxStartDay = getDayInMonth(Convert.ToInt32(tbStartYear.Text), month);
                if (Convert.ToInt32(tbStartDay.Text) > MaxStartDay)
                    tbStartDay.Text = MaxStartDay.ToString();
            }
            catch (Exception err)
            {
                WriteErrorMessage("btStartMonthUp_Click error: " + err.Message);
            }
        }

        private void btStartYearDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The box is written only when the stepped year is not earlier than the current
                // year, so the start year never falls below it.
                int nowyear= System.DateTime.Now.Year;
             int   year =Convert.ToInt32(tbStartYear.Text);
                year--;
                if (year >= nowyear)
                    tbStartYear.Text = year.ToString();

                MaxStartDay = getDayInMonth(year, Convert.ToInt32(tbStartMonth.Text));
                if (Convert.ToInt32(tbStartDay.Text) > MaxStartDay)
                    tbStartDay.Text = MaxStartDay.ToString();
            }
            catch (Exception err)
            {
                WriteErrorMessage("btStartYearDown_Click error: " + err.Message);
            }
        }

        private void btStartYearUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The start year can go up to two years after the current one.
                int nowyear = System.DateTime.Now.Year;
                int year = Convert.ToInt32(tbStartYear.Text);
                year++;
                if (year <= nowyear + 2)
                    tbStartYear.Text = year.ToString();


                MaxStartDay = getDayInMonth(year,Convert.ToInt32(tbStartMonth.Text));
                if (Convert.ToInt32(tbStartDay.Text) > MaxStartDay)
                    tbStartDay.Text = MaxStartDay.ToString();
                
            }
            catch (Exception err)
            {
                WriteErrorMessage("btStartYearUp_Click error: " + err.Message);
            }
        }

        private void CheckDeviceTimer_Tick(object sender, EventArgs e)
        {
            // A one-time item still more than 2×DevTime away means this tick came early, as after
            // the Int32 clamp in startAction, so it re-arms for the remaining time instead of
            // preparing now. An item 40 days away is first armed for about 24.8 days and re-armed
            // here.
            if (nitem[0] != null && nitem[0].RuleCode == RecordRule.Only_Once && nitem[0].StartTime - DateTime.Now > DevTime + DevTime)
            {
                startAction();
                return;
            }
            
           
            // Only slot 0's flag is used below.
            bool[] dev = checkDevice();      //Check Device
            // Disabled so the tick does not repeat; startAction at the end re-arms it for the
            // following occurrence.
            CheckDeviceTimer.IsEnabled = false;
            if (bSRPO)
                bSRPO = false;
            OutputString("CheckDeviceTimer_Tick");
            if (dev[0])          //if use acquire card
            {
                int hWnd;
                hWnd = FindWindow(null, getCaptionName());
                OutputString("FindWindow");
                if (hWnd == 0)
                {
                    // If the TV program is not running, it is launched from the AppPath value of a
                    // second machine-wide key, or from this program's folder. No ready message is
                    // sent in that case; StartRecTimer_Tick sends the start message only if it
                    // finds the window by then.
                    String exePath = System.Windows.Forms.Application.StartupPath + "\\TVpanel.exe";
                    RegistryKey rk = Registry.LocalMachine.OpenSubKey(
                             @"Software\Renmelio\GiVme");
                    if (rk != null)
                        exePath = Convert.ToString(rk.GetValue("AppPath",System.Windows.Forms.Application.StartupPath))+"\\TVpanel.exe"; 
                        
                    if (File.Exists(exePath))
                        
                        Process.Start(exePath);
                   
                    
                }
                else
                    SendMessage(hWnd, WM_READY_SRECORD, 0, 0);   //Send Message to Dshow

                OutputString("StartRecTimer Interval " + StartRecTimer.Interval.ToString());
                // startAction sets DevTime to 30 seconds; this guard keeps a zero or negative
                // interval from reaching the timer.
                if (DevTime.TotalSeconds <= 0)
                {
                    DevTime = TimeSpan.Parse("0:0:30");
                    OutputString("StartRecTimer Interval " + StartRecTimer.Interval.ToString());
                }           
                try
                {
                    // This tick came DevTime before the start, so StartRecTimer fires at about the
                    // start time.
                    StartRecTimer.Interval = DevTime;
                    StartRecTimer.IsEnabled = true;
                }
                catch (Exception err)
                {
                    WriteErrorMessage("StartRecTimer.Interval " + StartRecTimer.Interval.TotalSeconds.ToString() + " " + err.Message);
                }
            }
            else
            {
            // Without the device, no start timer is armed for this item, and a translated failure
            // line goes to the schedule log.
            OutputString("NotFindDevice");
               Scheduled scheduled = new Scheduled();
               string data=GetLanuageString("NotFindDevice", "Can not find Device to Record");
               scheduled.SaveLogFile(data);
            }
            // Re-arms for the next occurrence. A repeating item moves on to its next rule day,
            // while a one-time item now within DevTime gives a wait of zero or less and stays
            // unarmed until the schedule is reloaded.
            startAction();
            OutputString("CheckDeviceTimer End");
        }

        private void StartRecTimer_Tick(object sender, EventArgs e)
        {
            OutputString("StartRecTimer_Tick");
            // Disabled first so that it fires once per arm.
            StartRecTimer.IsEnabled = false;
            Scheduled scheduled = new Scheduled();
            string monitorStr;
            int hWnd;
            hWnd = FindWindow(null, getCaptionName());                   //Find Dshow window
            // With no TV window, the failure is logged and the count is left as it is, so no end
            // action waits for this item.
            if (hWnd == 0)                     //Not Find
            {
                monitorStr = GetLanuageString("TiVmeNotOpen", "Application do not open and can not record");
                scheduled.SaveLogFile(monitorStr);
            }
            else
            {
                HDCP = false;
                // SendMessage returns only after the TV program has handled the start message, so
                // HDCP is cleared just before the call and read right after it.
                SendMessage(hWnd, WM_START_SRECORD, 0, 0);          //Send message to Dshow start record
                if (!HDCP)
                {
                    monitorStr = GetLanuageString("StartRecord", "Start to Record");
                    scheduled.SaveLogFile(monitorStr);
                    // Every non-null slot counts as a started recording, so two items in nitem add
                    // 2; WndProc takes one off for each 9502 message.
                    ExistRecordItem += nitem.Count(item => item != null);
                }
            }
            // getSheduledData reloads nitem and rewrites the info file; getNextItem is then called
            // again on a new Scheduled object, and its result replaces nitem.
            getSheduledData();
             OutputString("getSheduledData()");
            nitem = scheduled.getNextItem();
            // A non-null array whose first slot holds an item re-arms, and one whose first slot is
            // null arms nothing; only a null result reaches the file deletion.
            if (nitem != null)
            {
                if ((nitem[0] != null))
                {
                    startAction();        
                    OutputString("getSheduledData ok");
                }
            }
            else
            {
                // The per-user AppData path comes from the Explorer Shell Folders key. On any
                // error it stays empty, and the check below then looks at a relative path.
                string Appdatapath = "";
                try
                {
                    Appdatapath = Registry.GetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders", "AppData", "")
                        .ToString();
                }
                catch
                { }
                Appdatapath = Appdatapath + "\\Renmelio\\DorsaTor\\nItemInfo.txt";
                if (File.Exists(Appdatapath))
                {
                    File.Delete(Appdatapath);
                }
            }
            
            OutputString("StartRecTimer_Tick End");

        }
        private void ShowDatetimeTimer_Tick(object sender, EventArgs e)
        {
            // Formatted with the current culture's date and time pattern.
            lbTime.Content=System.DateTime.Now.ToString();
        }
        /// <summary>
        /// Clears AutoExecute and removes the per-user Run entry; DeleteValue with false does not
        /// throw when the entry is absent. Both steps are skipped when the settings key is missing.
        /// </summary>
        private void cbAutoStartup_Unchecked(object sender, RoutedEventArgs e)
        {

            RegistryKey rk = Registry.CurrentUser.OpenSubKey(RegKey, true);
            if (rk != null)
            {

                rk.SetValue("AutoExecute", false);
                rk = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run", true);
                rk.DeleteValue("GiVme Agent", false);
            }
        }

        /// <summary>
        /// Stores AutoExecute and adds a per-user Run entry for ScheduleAgent.exe in this program's
        /// folder, so Windows starts the agent when the user logs on. Both steps are skipped when
        /// the settings key is missing.
        /// </summary>
        private void cbAutoStartup_Checked(object sender, RoutedEventArgs e)
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(RegKey, true);
            if (rk != null)
            {
                rk.SetValue("AutoExecute", true);
                rk = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run", true);
                rk.SetValue("GiVme Agent", System.Windows.Forms.Application.StartupPath+"\\ScheduleAgent.exe");
            }
        }

        /// <summary>
        /// Preset formats get a fixed resolution and bitrate with both boxes locked; free formats
        /// unlock them. Labels are matched through the same lookups the constructor used to fill
        /// the list.
        /// </summary>
        private void cbACaptureFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
          if(  cbACaptureFormat.SelectedIndex!=-1)
          {
          String value=cbACaptureFormat.SelectedValue.ToString();
          // H264 takes its resolution and bitrate from the registry, with defaults 320x240 and
          // 3000. Without the key, val stays empty and the bitrate box keeps its text.
          if (value == "H264")       //H264Format
         {
             RegistryKey rk = Registry.CurrentUser.OpenSubKey(RegKey);
             String val = String.Empty;
             if (rk != null)
                 val = Convert.ToString(rk.GetValue("H264format", "320x240"));
             cbResolution.IsEnabled = true;
             // A change of SelectedItem raises cbResolution_SelectionChanged, which updates width
             // and height.
             cbResolution.SelectedItem =val;
             tbBitrate.IsEnabled = true;
             if (rk != null)
                 tbBitrate.Text = Convert.ToInt32(rk.GetValue("CaptureBitrate", 3000)).ToString();
         }
         else if (value == "VCD")
         {
             // VCD is fixed at 320x240 and 1350.
             cbResolution.IsEnabled = false;
             cbResolution.SelectedItem = "320x240";
             tbBitrate.IsEnabled = false;
             tbBitrate.Text = "1350";
         }
         else if (value == "DVD")
         {
             // DVD is fixed at 640x480 and 3950.
             cbResolution.IsEnabled = false;
             cbResolution.SelectedItem = "640x480";
             tbBitrate.IsEnabled = false;
             tbBitrate.Text = "3950";
         }
         else if (value == GetLanuageString("H264_PSP_LOW", "PSP[Low 4:3]"))
         {
             // Each device preset from here down pairs a fixed frame with a fixed bitrate, and
             // both boxes are locked.
             cbResolution.IsEnabled = false;
             cbResolution.SelectedItem = "320x240";
             tbBitrate.IsEnabled = false;
             tbBitrate.Text = "384";
         }
         else if (value == GetLanuageString("H264_PSP_LOW_169", "PSP[Low 16:9]"))
         {
             cbResolution.IsEnabled = false;
             cbResolution.SelectedItem = "480x272";
             tbBitrate.IsEnabled = false;
             tbBitrate.Text = "384";
         }
         else if (value == GetLanuageString("H264_PSP_HIGH", "PSP[High 4:3]"))
         {
             cbResolution.IsEnabled = false;
             cbResolution.SelectedItem = "640x480";
             tbBitrate.IsEnabled = false;
             tbBitrate.Text = "1024";
         }
         else if (value == GetLanuageString("H264_PSP_HIGH_169", "PSP[High 16:9]"))
         {
             cbResolution.IsEnabled = false;
             cbResolution.SelectedItem = "720x416";
             tbBitrate.IsEnabled = false;
             tbBitrate.Text = "1024";
         }
         else if (value == GetLanuageString("H264_iPod_LOW", "iPod[Low 4:3]"))
         {
             cbResolution.IsEnabled = false;
             cbResolution.SelectedItem = "320x240";
             tbBitrate.IsEnabled = false;
             tbBitrate.Text = "512";
         }
         else if (value == GetLanuageString("H264_iPod_LOW_169", "iPod[Low 16:9]"))
         {
             cbResolution.IsEnabled = false;
             cbResolution.SelectedItem = "320x180";
             tbBitrate.IsEnabled = false;
             tbBitrate.Text = "512";
         }
         else if (value == GetLanuageString("H264_iPod_HIGH", "iPod[High 4:3]"))
         {
             cbResolution.IsEnabled = false;
             cbResolution.SelectedItem = "640x480";
             tbBitrate.IsEnabled = false;
             tbBitrate.Text = "768";
         }
         else if (value == GetLanuageString("H264_iPod_HIGH_169", "iPod[High 16:9]"))
         {
             cbResolution.IsEnabled = false;
             cbResolution.SelectedItem = "640x360";
             tbBitrate.IsEnabled = false;
             tbBitrate.Text = "1024";
         }
         else if (value == GetLanuageString("H264_iPhone_LOW", "iPod touch/iPhone[Low 4:3]"))
         {
             cbResolution.IsEnabled = false;
             cbResolution.SelectedItem = "480x368";
             tbBitrate.IsEnabled = false;
             tbBitrate.Text = "512";
         }
         else if (value == GetLanuageString("H264_iPhone_LOW_169", "iPod touch/iPhone[Low 16:9]"))
         {
             cbResolution.IsEnabled = false;
             cbResolution.SelectedItem = "480x272";
             tbBitrate.IsEnabled = false;
             tbBitrate.Text = "512";
         }
         else if (value == GetLanuageString("H264_iPhone_HIGH", "iPod touch/iPhone[High 4:3]"))
         {
             cbResolution.IsEnabled = false;
             cbResolution.SelectedItem = "640x480";
             tbBitrate.IsEnabled = false;
             tbBitrate.Text = "1024";
         }
         else if (value == GetLanuageString("H264_iPhone_HIGH_169", "iPod touch/iPhone[High 16:9]"))
         {
             cbResolution.IsEnabled = false;
             cbResolution.SelectedItem = "640x368";
             tbBitrate.IsEnabled = false;
             tbBitrate.Text = "1024";
         }
         else if (value == GetLanuageString("H264_iPad_HIGH", "Apple TV/iPad[High 4:3]"))
         {
             cbResolution.IsEnabled = false;
             cbResolution.SelectedItem = "640x480";
             tbBitrate.IsEnabled = false;
             tbBitrate.Text = "1024";

         }
         else if (value == GetLanuageString("H264_iPad_HIGH_169", "Apple TV/iPad[High 16:9]"))
         {
             cbResolution.IsEnabled = false;
             cbResolution.SelectedItem = "640x368";
             tbBitrate.IsEnabled = false;
             tbBitrate.Text = "768";
         }
         else if (value == "M101")
         {
             cbResolution.IsEnabled = false;
             cbResolution.SelectedItem = "640x480";
             tbBitrate.IsEnabled = false;
             tbBitrate.Text = "3000";
         }
         else if (value == "M102/M200")
         {
             cbResolution.IsEnabled = false;
             cbResolution.SelectedItem = "640x480";
             tbBitrate.IsEnabled = false;
             tbBitrate.Text = "3000";
         }
         else
         {
             // MPEG1, MPEG2 and any unmatched text unlock both boxes. Only the bitrate is
             // reloaded, from the registry with default 3000, and the resolution keeps its current
             // selection.
             cbResolution.IsEnabled = true;
             tbBitrate.IsEnabled = true;
             
             RegistryKey rk = Registry.CurrentUser.OpenSubKey(RegKey);
             if (rk != null)
             {
                 tbBitrate.Text = Convert.ToInt32(rk.GetValue("CaptureBitrate", 3000)).ToString();
             }
             
         }
          }
        }

        private void cbDigitalSap_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
          
            // Index 1 gives Stereo; any other index, including -1 for no selection, gives Mono.
            int index = cbDigitalSap.SelectedIndex;
            if (index == 1)
                sapoption = CaptureSAPOption.Stereo;
            else
            sapoption = CaptureSAPOption.Mono;
        }

        private void cbCaptureRule_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 or no selection gives None; 1 to 7 give one weekday, Sunday to Saturday; 8
            // is Monday to Thursday, 9 Monday to Friday, 10 Monday to Saturday, 11 the weekend and
            // 12 All. These are the same flag bits startAction tests in RuleCode.
            int index= cbCaptureRule.SelectedIndex;
            switch (index)
            {
                case 1: rule = RecordRule.Sunday; break;
                case 2: rule = RecordRule.Monday; break;
                case 3: rule = RecordRule.Tuesday; break;
                case 4: rule = RecordRule.Wednesday; break;
                case 5: rule = RecordRule.Thursday; break;
                case 6: rule = RecordRule.Friday; break;
                case 7: rule = RecordRule.Saturday; break;
                case 8: rule = RecordRule.Monday | RecordRule.Tuesday | RecordRule.Wednesday | RecordRule.Thursday; break;
                case 9: rule = RecordRule.Monday | RecordRule.Tuesday | RecordRule.Wednesday | RecordRule.Thursday | RecordRule.Friday; break;
                case 10: rule = RecordRule.Monday | RecordRule.Tuesday | RecordRule.Wednesday | RecordRule.Thursday | RecordRule.Friday | RecordRule.Saturday; break;
                case 11: rule = RecordRule.Saturday | RecordRule.Sunday; break;
                case 12: rule = RecordRule.All; break;
                default:
                    rule = RecordRule.None; break;
            }

        }

        private void cbSystemOption_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {       
            // Index 0 or no selection gives DoNothing.
            int index = cbSystemOption.SelectedIndex;
            switch (index)
            {
                
                case 1: option = RestartOptions.LogOff; break;
                case 2: option = RestartOptions.PowerOff; break;
                case 3: option = RestartOptions.Reboot; break;
                case 4: option = RestartOptions.Shutdown; break;
                case 5: option = RestartOptions.LogOffforced; break;
                case 6: option = RestartOptions.Suspend; break;
                default: option = RestartOptions.DoNothing; break;
            }
             // The choice is saved at once: the info file is read, only RecordEndOption is
             // replaced, and the file is saved back with the items it already held.
             Scheduled scheduled=new Scheduled ();
             RecordingItemInfo oneItemInfo;
             oneItemInfo = new RecordingItemInfo();
             oneItemInfo.ItemInfo = new List<RecordItem>();
             RecordItem bigitem = new RecordItem();
             scheduled.GetItemInfoformFile(ref oneItemInfo);
            oneItemInfo.RecordEndOption = option;
            scheduled.SaveItemInfoToFile(oneItemInfo,false);
     
        }

        private void cbAudio_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 1 is stereo and 2 is no audio; anything else is mono.
            int index = cbAudio.SelectedIndex;
            switch (index)
            {
                case 1: aoption = CaptureAudioOption.Stereo; break;
                case 2: aoption = CaptureAudioOption.NoAudio; break;
                default:
                    aoption = CaptureAudioOption.Mono; break;
            }
        }

        private void cbResolution_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbResolution.SelectedItem != null)
            {
                // Unknown labels fall back to 640x480, the fields' starting size.
                string res = cbResolution.SelectedItem.ToString();
                switch (res)
                {                
                case "352x288":height = 288; width = 352; break;
                case "320x240":height = 240; width = 320; break;
                case "352x240": height = 240; width = 352; break;
                case "640x480": height = 480; width = 640; break;
                case "720x480": height = 480; width = 720; break;
                case "720x576": height = 576; width = 720; break;
                case "480x272": height = 272; width = 480; break;
                case "720x416": height = 416; width = 720; break;
                case "320x180": height = 180; width = 320; break;
                case "480x368": height = 368; width = 480; break;
                case "640x368": height = 368; width = 640; break;
                default:height = 480; width = 640; break;
                }
            }
        }

        private void cbDCaptureFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the text TS gives TS; any other text gives PS.
            string Dformat = cbDCaptureFormat.SelectedItem.ToString(); 
            if (Dformat == "TS")
                dformat = DigitalCaptureFormat.TS;
            else //PS
                dformat = DigitalCaptureFormat.PS;
        }

        private void cbChannelName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The chosen channel is found by rebuilding the item text of
            // cbSource_SelectionChanged. If nothing matches, index stays 0 and channel 0's
            // settings apply; with an empty table the array access throws, and the empty catch
            // leaves the boxes as they were.
            if (cbSource.SelectedItem != null)
            {
                try
                {  
                    string Devtype= cbSource.SelectedValue.ToString();
                    string chName = cbChannelName.SelectedItem.ToString();
                    int index = 0;
                    if (Devtype.Contains(GetLanuageString("Digital", "Digital")))
                    {
                        for (int i = 0; i < dcount; i++)
                        {
                            string chName_1 = dInfo[i].CHNum.ToString() + "   " + dInfo[i].CHName;
                            if (chName == chName_1)
                            {
                                index = i;
                                break;
                            }
                        }

                        // More than one audio track enables the SAP box; either way it is reset to
                        // Mono.
                        if (dInfo[index].TotalAudioCount > 1)
                        {
                            cbDigitalSap.IsEnabled = true;
                            cbDigitalSap.SelectedItem = "Mono";
                        }
                        else
                        {
                            cbDigitalSap.IsEnabled = false;
                            cbDigitalSap.SelectedItem = "Mono";
                        }
                        // Digital channels end with the digital format box enabled and PS
                        // selected; selecting TS first raises its own SelectionChanged before
                        // that.
                        cbDCaptureFormat.IsEnabled = false;
                        cbDCaptureFormat.SelectedItem = "TS";
                        cbDCaptureFormat.IsEnabled = true;
                        cbDCaptureFormat.SelectedItem = "PS";

                    }
                    else if (Devtype.Contains(GetLanuageString("ATSC", "ATSC")))
                    {
                        for (int i = 0; i < tcount; i++)
                        {
                            string chName_1 = tInfo[i].CHNum.ToString() + "   " + tInfo[i].CHName;
                            if (chName == chName_1)
                            {
                                index = i;
                                break;
                            }
                        }
                        // ATSC channels use the same audio-track rule as digital ones.
                        if (tInfo[index].TotalAudioCount > 1)
                        {
                            cbDigitalSap.IsEnabled = true;
                            cbDigitalSap.SelectedItem = "Mono";
                        }
                        else
                        {
                            cbDigitalSap.IsEnabled = false;
                            cbDigitalSap.SelectedItem = "Mono";
                        }
                        // VideoType 1 locks the format to TS; any other value unlocks the box and
                        // selects PS.
                        if (tInfo[index].VideoType == 1)
                        {
                            cbDCaptureFormat.IsEnabled = false;
                            cbDCaptureFormat.SelectedItem = "TS";
                        }
                        else
                        {
                            cbDCaptureFormat.IsEnabled = true;
                            cbDCaptureFormat.SelectedItem = "PS";
                        }
                    }
                }
                catch
                { }
            }
        }
    }
}
