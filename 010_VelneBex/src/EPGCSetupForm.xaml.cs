/*
 * Displays the program guide of one tuner on one device in a draggable window, in one of three
 * layouts chosen by EPGType: a seven-day timeline for the current channel, a one-day grid of all
 * channels, or two list views. RefEPG does all the drawing. Activated, the ten-second timer, the
 * mode switch, the up/down buttons and Close adjust state, mostly by zeroing EPGCount, and then
 * call it. Entries come from the static CTVForm.EPGData, keyed by service ID and then by entry
 * key. Each entry becomes a Label whose '#'-separated Tag feeds the hover panel and, on
 * double-click, SetScheduleInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Interop;
using TalviVelUtility;

namespace VelneBex
{
    /// <summary>
    /// Interaction logic for EPGCSetupForm.xaml
    /// </summary>
    public partial class EPGCSetupForm : Window
    {
        /// <summary>
        /// The DispatcherTimer ticks every ten seconds on the UI thread and only calls RefEPG.
        /// Activated starts it and btClose_Click stops it, so it runs while the window is shown.
        /// </summary>
        public System.Windows.Threading.DispatcherTimer EPGTimer;
        /// <summary>
        /// Index into InitWindow.MainPanel.DeviceNow and DevInformation. A value of -1 makes RefEPG
        /// return at once; the constructor overwrites both indices with the caller's values.
        /// </summary>
        private int EPGDeviceID = -1;
        private int EPGTunerID = -1;
        /// <summary>
        /// Day offset from today that the grid and list layouts show. The day buttons keep it
        /// between 0 and 6 by disabling themselves at the ends. The timeline layout ignores it and
        /// shows every day from today on.
        /// </summary>
        public int EPGDay = 0;
        /// <summary>
        /// Scale factor for entry placement. Nothing in this class changes it from 1, so an entry
        /// row is 40 px high, an hour is 120 px wide and a minute is 2 px wide.
        /// </summary>
        private int iZoom = 1;
        /// <summary>
        /// 0 is the per-channel timeline, 1 is the all-channel grid for one day, and 2 is the
        /// list-view layout. btSwitchEPG only toggles between 0 and 1.
        /// </summary>
        public int EPGType = 0;
        /// <summary>
        /// sb is the resting background and sf the hovered background of entries in the grid
        /// layouts; MouseEnter and MouseLeave swap between them.
        /// </summary>
        SolidColorBrush sb = new SolidColorBrush(Color.FromArgb(255, 142, 142, 142)), sf = new SolidColorBrush(Color.FromArgb(255, 164, 169, 91));
        /// <summary>
        /// Holds the entry and "No Data" filler labels of the last pass, indexed by the running
        /// counter c in RefEPG. Activated and the grid branch reallocate it with 40 slots per
        /// channel, and the timeline branch grows it to twice the entry count when needed.
        /// </summary>
        System.Windows.Controls.Label[] EPGTextBox = new System.Windows.Controls.Label[600];
        /// <summary>
        /// One label per channel row in the grid layout, rebuilt on each grid pass; each label's
        /// Tag is its 0-based channel index.
        /// </summary>
        System.Windows.Controls.Label[] ChannelTextBox;
        /// <summary>
        /// Channel index (not service ID) that the timeline was last drawn for; it is written into
        /// field 5 of each timeline tag.
        /// </summary>
        private int EPGChannel = -1;
        /// <summary>
        /// Count recorded by the last drawing pass. Every handler that changes what should be shown
        /// sets it to 0, so RefEPG treats the display as empty and draws it again.
        /// </summary>
        private int EPGCount = 0;
        /// <summary>
        /// The device and tuner indices are stored before anything reads them. The handlers are
        /// wired here, but nothing is drawn until Activated calls RefEPG.
        /// </summary>
        public EPGCSetupForm(int device, int index)
        {
            InitializeComponent();
            EPGDeviceID = device;
            EPGTunerID = index;

            // Setting the native owner to the main panel's handle makes this window an owned
            // window of it, so Windows keeps it above the main panel.
            System.Windows.Interop.WindowInteropHelper hwp=new WindowInteropHelper(this);
            hwp.Owner = InitWindow.MainPanel.Handle;
            
            this.MouseDown += new System.Windows.Input.MouseButtonEventHandler(EPGSetupForm_MouseDown);
            this.Activated += new EventHandler(EPGSetupForm_Activated);
            this.btClose.Click += new RoutedEventHandler(btClose_Click);
            this.btChannelUp.Click += new RoutedEventHandler(btChannelUp_Click);
            this.btChannelDown.Click += new RoutedEventHandler(btChannelDown_Click);
            this.EPGTimer = new System.Windows.Threading.DispatcherTimer();
            EPGTimer.Interval = new TimeSpan(0, 0, 10);            
            EPGTimer.Tick += new EventHandler(EPGTimer_Tick);
            this.sbTime_List.Scroll += new System.Windows.Controls.Primitives.ScrollEventHandler(sbTime_List_Scroll);
            this.sbChannel_List.Scroll += new System.Windows.Controls.Primitives.ScrollEventHandler(sbChannel_List_Scroll);
            this.svEPG_List.ScrollChanged += new ScrollChangedEventHandler(svEPG_List_ScrollChanged);
            this.svChannel_List.ScrollChanged += new ScrollChangedEventHandler(svChannel_List_ScrollChanged);
            this.btSwitchEPG.Click += new RoutedEventHandler(btSwitchEPG_Click);
            // When MainPanel.isOEM is set, the mode button is hidden and the grid layout is
            // forced, so this window can no longer switch to the timeline.
            if (InitWindow.MainPanel.isOEM)
            {   
                btSwitchEPG.Visibility = System.Windows.Visibility.Hidden;
                this.EPGType = 1;
            }
            // Only the timeline layout uses the seven day headers. They run from today through
            // today plus six, each with the short date and the weekday name. The English weekday
            // name, e.g. "Monday", serves as both the lookup key and the fallback.
            if (this.EPGType == 0)
            {
                DateTime dt=DateTime.Today;            
                this.lbFirstDay.Content = dt.ToShortDateString()+" "+Utility.GetLanuageString(dt.DayOfWeek.ToString(), dt.DayOfWeek.ToString());
                this.lbSecondDay.Content = dt.AddDays(1).ToShortDateString() + " " + Utility.GetLanuageString(dt.AddDays(1).DayOfWeek.ToString(), dt.AddDays(1).DayOfWeek.ToString());
                this.lbThirdDay.Content = dt.AddDays(2).ToShortDateString() + " " + Utility.GetLanuageString(dt.AddDays(2).DayOfWeek.ToString(), dt.AddDays(2).DayOfWeek.ToString());
                this.lbFourthDay.Content = dt.AddDays(3).ToShortDateString() + " " + Utility.GetLanuageString(dt.AddDays(3).DayOfWeek.ToString(), dt.AddDays(3).DayOfWeek.ToString());
                this.lbFifthDay.Content = dt.AddDays(4).ToShortDateString() + " " + Utility.GetLanuageString(dt.AddDays(4).DayOfWeek.ToString(), dt.AddDays(4).DayOfWeek.ToString());
                this.lbSixthDay.Content = dt.AddDays(5).ToShortDateString() + " " + Utility.GetLanuageString(dt.AddDays(5).DayOfWeek.ToString(), dt.AddDays(5).DayOfWeek.ToString());                
                this.lbSeventhDay.Content = dt.AddDays(6).ToShortDateString() + " " + Utility.GetLanuageString(dt.AddDays(6).DayOfWeek.ToString(), dt.AddDays(6).DayOfWeek.ToString());
            }
            else
            {
                // The grid layout gets white text on dark grey headers. Day - starts disabled
                // because EPGDay starts at 0.
                this.lbDate.Foreground = Brushes.White;
                this.lbDuration.Foreground = this.lbDate.Foreground;
                this.lbTime.Foreground = this.lbDate.Foreground;
                this.lbProgram.Foreground = Brushes.Navy;
                SolidColorBrush s=new SolidColorBrush(Color.FromArgb(255, 74, 74, 74));
                this.rtDate.Fill = s;
                this.rtDuration.Fill = s;
                this.rtTime.Fill = s;
                this.btChannelDown.IsEnabled = false;
            }
            ChangeFontSize();
        }
        /// <summary>
        /// Writes fixed font sizes to the named XAML elements, so it must run after
        /// InitializeComponent. The 23 hour labels of each layout and the detail headers get 16;
        /// the day labels, lists, description and buttons get 12.
        /// </summary>
        private void ChangeFontSize()
        {            
            this.lb1.FontSize = 16;
            this.lb2.FontSize = 16;
            this.lb3.FontSize = 16;
            this.lb4.FontSize = 16;
            this.lb5.FontSize = 16;
            this.lb6.FontSize = 16;
            this.lb7.FontSize = 16;
            this.lb8.FontSize = 16;
            this.lb9.FontSize = 16;
            this.lb10.FontSize = 16;
            this.lb11.FontSize = 16;
            this.lb12.FontSize = 16;
            this.lb13.FontSize = 16;
            this.lb14.FontSize = 16;
            this.lb15.FontSize = 16;
            this.lb16.FontSize = 16;
            this.lb17.FontSize = 16;
            this.lb18.FontSize = 16;
            this.lb19.FontSize = 16;
            this.lb20.FontSize = 16;
            this.lb21.FontSize = 16;
            this.lb22.FontSize = 16;
            this.lb23.FontSize = 16;
            this.lbFirstDay.FontSize = 12;
            this.lbSecondDay.FontSize = 12;
            this.lbThirdDay.FontSize = 12;
            this.lbFourthDay.FontSize = 12;
            this.lbFifthDay.FontSize = 12;
            this.lbSixthDay.FontSize = 12;
            this.lbSeventhDay.FontSize = 12;                                    
            this.tbDevice.FontSize = 12;
            this.lbTimeBack_List.FontSize = 16;
            this.lb1_List.FontSize = 16;
            this.lb2_List.FontSize = 16;
            this.lb3_List.FontSize = 16;
            this.lb4_List.FontSize = 16;
            this.lb5_List.FontSize = 16;
            this.lb6_List.FontSize = 16;
            this.lb7_List.FontSize = 16;
            this.lb8_List.FontSize = 16;
            this.lb9_List.FontSize = 16;
            this.lb10_List.FontSize = 16;
            this.lb11_List.FontSize = 16;
            this.lb12_List.FontSize = 16;
            this.lb13_List.FontSize = 16;
            this.lb14_List.FontSize = 16;
            this.lb15_List.FontSize = 16;
            this.lb16_List.FontSize = 16;
            this.lb17_List.FontSize = 16;
            this.lb18_List.FontSize = 16;
            this.lb19_List.FontSize = 16;
            this.lb20_List.FontSize = 16;
            this.lb21_List.FontSize = 16;
            this.lb22_List.FontSize = 16;
            this.lb23_List.FontSize = 16;
            this.lbDate_List.FontSize = 16;
            this.lvChannel.FontSize = 12;
            this.lvProgram.FontSize = 12;                        
            this.lbDate.FontSize=16;
            this.tbDesc.FontSize=12;
            this.lbProgram.FontSize=16;
            this.lbTime.FontSize=16;
            this.lbDuration.FontSize = 16;
            this.btClose.FontSize = 12;
            this.btChannelUp.FontSize = 12;
            this.btChannelDown.FontSize = 12;         
            this.btSwitchEPG.FontSize = 12;
        }
        /// <summary>
        /// Toggles between the timeline and grid layouts. Zeroing EPGCount makes the following
        /// RefEPG draw from scratch instead of reusing the count from the other layout. Going to
        /// the grid resets the day to 0 and disables Day -. Going back enables both buttons,
        /// because they then step channels.
        /// </summary>
        private void btSwitchEPG_Click(object sender, RoutedEventArgs e)
        {
            if (this.EPGType == 0)
            {
                this.EPGType = 1;
                this.EPGDay = 0;
                this.btChannelDown.IsEnabled = false;
                this.btChannelUp.IsEnabled = true;
                this.EPGCount = 0;
                RefEPG();
            }
            else if (this.EPGType == 1)
            {
                this.EPGType = 0;
                this.btChannelDown.IsEnabled = true;
                this.btChannelUp.IsEnabled = true;
                this.EPGCount = 0;
                RefEPG();
            }
        }
        /// <summary>
        /// The channel column and the grid scroll together vertically. The scrollbar takes the
        /// grid's current offset, then the grid moves to the column's offset, and the grid's own
        /// handler updates the bar again. The non-zero check ignores horizontal-only events and
        /// stops the pair from echoing each other once both offsets are equal.
        /// </summary>
        private void svChannel_List_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (e.VerticalChange != 0)
            {
                this.sbChannel_List.Value = this.svEPG_List.VerticalOffset;
                this.svEPG_List.ScrollToVerticalOffset(this.svChannel_List.VerticalOffset);
            }

        }
        /// <summary>
        /// svEPG_List leads the other controls. A vertical move is copied to the channel column and
        /// its scrollbar, and a horizontal move to the time header and its scrollbar.
        /// </summary>
        private void svEPG_List_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (e.VerticalChange != 0)
            {
                this.sbChannel_List.Value = this.svEPG_List.VerticalOffset;
                this.svChannel_List.ScrollToVerticalOffset(this.svEPG_List.VerticalOffset);
            }
            if (e.HorizontalChange != 0)
            {
                this.sbTime_List.Value = this.svEPG_List.HorizontalOffset;
                this.svTime_List.ScrollToHorizontalOffset(this.svEPG_List.HorizontalOffset);
            }
        }

        /// <summary>
        /// Dragging an external scrollbar moves both viewers to the bar's value. Their
        /// ScrollChanged handlers then see a change and keep the remaining controls in line;
        /// sbTime_List_Scroll below does the same horizontally.
        /// </summary>
        private void sbChannel_List_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            double d = this.sbChannel_List.Value;
            this.svEPG_List.ScrollToVerticalOffset(d);
            this.svChannel_List.ScrollToVerticalOffset(d);
        }

        private void sbTime_List_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            double d = this.sbTime_List.Value;
            this.svEPG_List.ScrollToHorizontalOffset(d);
            this.svTime_List.ScrollToHorizontalOffset(d);
        }

        /// <summary>
        /// In the timeline layout, the button tunes the tuner's CTVForm one channel down and
        /// redraws for the new channel; nothing happens if that form is null. In the grid layout,
        /// it steps one day back instead. Example: EPGDay 1 becomes 0, which disables the button,
        /// so the day cannot go below today. Errors are only logged.
        /// </summary>
        private void btChannelDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.EPGType == 0)
                {
                    if (InitWindow.MainPanel.DeviceNow[EPGDeviceID].CTVForm[EPGTunerID] != null)
                    {
                        InitWindow.MainPanel.DeviceNow[EPGDeviceID].CTVForm[EPGTunerID].ChannelDown();
                        this.EPGCount = 0;
                        RefEPG();
                    }
                }
                else
                {
                    this.EPGDay--;
                    if (this.EPGDay == 0)
                        this.btChannelDown.IsEnabled = false;
                    else if (this.EPGDay < 7)
                        this.btChannelUp.IsEnabled = true;
                    this.EPGCount = 0;
                    RefEPG();
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("btChannelDown_Click error:" + ex.Message);
            }
        }

        /// <summary>
        /// Mirrors btChannelDown_Click. In the grid layout, EPGDay 5 becomes 6, which disables the
        /// button, so the grid never goes past six days after today.
        /// </summary>
        private void btChannelUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.EPGType == 0)
                {
                    if (InitWindow.MainPanel.DeviceNow[EPGDeviceID].CTVForm[EPGTunerID] != null)
                    {
                        InitWindow.MainPanel.DeviceNow[EPGDeviceID].CTVForm[EPGTunerID].ChannelUp();
                        this.EPGCount = 0;
                        RefEPG();
                    }
                }
                else
                {
                    this.EPGDay++;
                    if (this.EPGDay >= 6)
                        this.btChannelUp.IsEnabled = false;
                    else if (this.EPGDay > 0)
                        this.btChannelDown.IsEnabled = true;
                    this.EPGCount = 0;
                    RefEPG();
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("btChannelUp_Click error:" + ex.Message);
            }
        }

        /// <summary>
        /// Closing only hides the window. The timer stops, the day and buttons return to their
        /// starting state, and a redraw with EPGCount 0 runs, so the next time the window appears
        /// it starts from today.
        /// </summary>
        private void btClose_Click(object sender, RoutedEventArgs e)
        {
            this.Hide();
            this.EPGTimer.IsEnabled = false;
            this.EPGDay = 0;
            this.btChannelDown.IsEnabled = false;
            this.btChannelUp.IsEnabled = true;
            this.EPGCount = 0;
            RefEPG();
        }
        private void EPGTimer_Tick(object sender, EventArgs e)
        {
            RefEPG();
        }

        /// <summary>
        /// Runs each time the window gets focus, not only when it is first shown. It sizes the
        /// label array at 40 slots per channel of the tuner, keeping the old array if the lookup
        /// throws. It then draws, starts the timer and writes the header: device 0 with tuner 1
        /// gives "#1 " plus the DVB-C text plus " #2".
        /// </summary>
        private void EPGSetupForm_Activated(object sender, EventArgs e)
        {
            try
            {
                EPGTextBox = new System.Windows.Controls.Label[InitWindow.MainPanel.DeviceNow[EPGDeviceID].CTVForm[EPGTunerID].cInfo.Length * 40];
            }
            catch { }
            RefEPG();
            this.EPGTimer.IsEnabled = true;
            this.tbDevice.Text = "#" + (EPGDeviceID + 1).ToString() + " " + Utility.GetLanuageString("DVBC", "DVB-C") + " #" + (EPGTunerID + 1).ToString();
            this.tbDevice_List.Text = this.tbDevice.Text;
        }
        /// <summary>
        /// Redraws the layout chosen by EPGType from CTVForm.EPGData. Each entry's date and time
        /// are parsed with en-US rules and shifted by InitWindow.TimeZoneOffset. The result maps to
        /// x = hours × 120 + minutes × 2, and the width comes from DurTime the same way. Example:
        /// 14:30 lasting 01:15 gives x 1740 and width 150. The static flag InitWindow.isCEPGOn is
        /// cleared while labels are rebuilt and set again afterwards.
        /// </summary>
        private void RefEPG()
        {
            if (EPGDeviceID == -1 || EPGTunerID == -1)
                return;
            // j is the service ID of the current channel and keys its table. c is the index of the
            // last label placed. d is a day offset in the timeline and a channel row in the grid.
            // Start_X is the right edge of the last label placed, -1 before the first.
            int j = 0;
            int c = -1, d = -1;
            double Start_X = -1;
            try
            {
                // If any lookup here throws, the exception is dropped: j stays 0 and EPGChannel
                // keeps its previous value.
                j = Convert.ToInt32(InitWindow.MainPanel.DeviceNow[EPGDeviceID].CTVForm[EPGTunerID].cInfo[InitWindow.MainPanel.DeviceNow[EPGDeviceID].CTVForm[EPGTunerID].ChannelNow].ServiceID);
                EPGChannel = InitWindow.MainPanel.DeviceNow[EPGDeviceID].CTVForm[EPGTunerID].ChannelNow;
                // The detail panel is shown once the current service has any entries; nothing in
                // this class hides it again.
                if (CTVForm.EPGData[j].Count > 0)
                    this.grProgram.Visibility = System.Windows.Visibility.Visible;
            }
            catch { }

            // Timeline layout: one row per day from today, and one label per entry of the current
            // channel.
            if (this.EPGType == 0)
            {
                this.grBase_Channel.Visibility = System.Windows.Visibility.Visible;
                this.grBase_Channel_List.Visibility = System.Windows.Visibility.Hidden;
                try
                {
                    // Clearing the grid drops every label of the last pass, so the 23 fixed hour
                    // labels from the XAML are put back first. Each pass then draws all entries
                    // again.
                    grEPG.Children.Clear();
                    grEPG.Children.Add(lb1);
                    grEPG.Children.Add(lb2);
                    grEPG.Children.Add(lb3);
                    grEPG.Children.Add(lb4);
                    grEPG.Children.Add(lb5);
                    grEPG.Children.Add(lb6);
                    grEPG.Children.Add(lb7);
                    grEPG.Children.Add(lb8);
                    grEPG.Children.Add(lb9);
                    grEPG.Children.Add(lb10);
                    grEPG.Children.Add(lb11);
                    grEPG.Children.Add(lb12);
                    grEPG.Children.Add(lb13);
                    grEPG.Children.Add(lb14);
                    grEPG.Children.Add(lb15);
                    grEPG.Children.Add(lb16);
                    grEPG.Children.Add(lb17);
                    grEPG.Children.Add(lb18);
                    grEPG.Children.Add(lb19);
                    grEPG.Children.Add(lb20);
                    grEPG.Children.Add(lb21);
                    grEPG.Children.Add(lb22);
                    grEPG.Children.Add(lb23);
                }
                catch { }
                #region Show Program name
                try
                {
                    // If the table now has fewer entries than the last count, or the tuner is on
                    // another channel, the labels of the last pass are blanked and hidden and the
                    // count restarts at 0. If that check throws, the flag is restored and drawing
                    // is abandoned.
                    InitWindow.isCEPGOn = false;
                    if ((this.EPGCount > CTVForm.EPGData[j].Count) || (EPGChannel != InitWindow.MainPanel.DeviceNow[EPGDeviceID].CTVForm[EPGTunerID].ChannelNow))
                    {
                        for (int z = 0; z < this.EPGCount; z++)
                        {
                            if (this.EPGTextBox[z] != null)
                            {
                                this.EPGTextBox[z].Content = string.Empty;
                                this.EPGTextBox[z].Background = this.svEPG.Background;
                                this.EPGTextBox[z].BorderBrush = Brushes.Transparent;
                                this.EPGTextBox[z].Visibility = System.Windows.Visibility.Hidden;
                            }
                        }
                        this.EPGCount = 0;
                    }
                }
                catch (Exception ex)
                {
                    InitWindow.isCEPGOn = true;
                    InitWindow.MainPanel.WriteErrorMessage("RefEPG error:" + ex.Message);
                    return;
                }
                try
                {
                    // Each entry can add a program label and one filler, so the array must hold
                    // twice the entry count.
                    if (EPGTextBox.Length < CTVForm.EPGData[j].Count * 2)
                        Array.Resize(ref EPGTextBox, CTVForm.EPGData[j].Count * 2);
                    System.Collections.Generic.SortedDictionary<int, TalviVel.GC.DigitalType.EPG_DATA>.KeyCollection keys = CTVForm.EPGData[j].Keys;
                    foreach (int k in keys)
                    {
                        string culture = "en-US";
                        System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(culture);
                        // Parsing with en-US reads the date and time strings the same way on any
                        // system culture. The offset is then added, so an entry at 22:00 with an
                        // offset of 08:00 lands at 06:00 the next day and moves down one row.
                        DateTime dx = Convert.ToDateTime(CTVForm.EPGData[j][k].LocalDate + " " +
                            CTVForm.EPGData[j][k].LocalTime, ci);
                        dx = dx.Add(TimeSpan.Parse(InitWindow.TimeZoneOffset));
                        // TimeSpan.ToString gives hh:mm:ss, so s[0] is hours and s[1] is minutes;
                        // seconds do not affect placement.
                        string[] s = dx.TimeOfDay.ToString().Split(':');
                        // d counts calendar days from today. Entries before today (d below 0) are
                        // skipped, and d picks the row at y = 40 × d + 20, below the 20 px header.
                        d = dx.Date.Subtract(DateTime.Today).Days;
                        if (d >= 0)
                        {
                            c++;
                            EPGTextBox[c] = new System.Windows.Controls.Label();
                            EPGTextBox[c].Content = CTVForm.EPGData[j][k].EventTitle;
                            // The tag holds date#time#duration#title#text#channel, separated by '#'.
                            // A '#' in the title or text is written as the full-width U+FF03.
                            // The hover panel reads fields 0 to 4 and SetScheduleInfo books field 5
                            // as the channel index.
                            EPGTextBox[c].Tag = dx.ToShortDateString() + "#" + dx.TimeOfDay + "#" + CTVForm.EPGData[j][k].DurTime + "#" + CTVForm.EPGData[j][k].EventTitle.Replace('#', '\uFF03') + "#" + CTVForm.EPGData[j][k].EventText.Replace('#', '\uFF03') + "#" + EPGChannel.ToString();
                            EPGTextBox[c].Visibility = System.Windows.Visibility.Visible;
                            EPGTextBox[c].Margin = new System.Windows.Thickness(Convert.ToInt32(s[0]) * 120 * iZoom + Convert.ToInt32(s[1]) * 2 * iZoom, 40 * d+20, 0, 0);
                            EPGTextBox[c].HorizontalAlignment = HorizontalAlignment.Left;
                            EPGTextBox[c].VerticalAlignment = VerticalAlignment.Top;
                            EPGTextBox[c].Height = 40 * iZoom;
                            // DurTime is split on ':' and read as hours and minutes, so a duration
                            // of 00:30 gives a 60 px label.
                            s = CTVForm.EPGData[j][k].DurTime.Split(new char[] { ':' });
                            EPGTextBox[c].Width = Convert.ToInt32(s[0]) * 120 * iZoom + Convert.ToInt32(s[1]) * 2 * iZoom;
                            // In this branch EPGType is 0, so the SkyBlue colors apply. The Orange
                            // border set a few lines below replaces Silver on every label.
                            if (this.EPGType == 0)
                            {
                                EPGTextBox[c].Background = Brushes.SkyBlue;
                                EPGTextBox[c].BorderBrush = Brushes.Silver;
                            }
                            else
                            {
                                EPGTextBox[c].Background = this.sb;
                                EPGTextBox[c].Foreground = Brushes.DarkSlateGray;
                            }
                            EPGTextBox[c].BorderThickness = new Thickness(1);
                            EPGTextBox[c].BorderBrush = Brushes.Orange;
                            // Only entry labels get the hover, drag and double-click handlers. The
                            // "No Data" fillers get none, so MouseEnter never splits a filler's
                            // missing Tag.
                            EPGTextBox[c].MouseEnter += new MouseEventHandler(EPGSetupForm_MouseEnter);
                            EPGTextBox[c].MouseLeave += new MouseEventHandler(EPGSetupForm_MouseLeave);
                            EPGTextBox[c].MouseLeftButtonDown += new MouseButtonEventHandler(EPGSetupForm_MouseDown);
                            EPGTextBox[c].MouseDoubleClick += new MouseButtonEventHandler(EPGSetupForm_MouseDoubleClick);
                            grEPG.Children.Add(EPGTextBox[c]);
                            // Start_X follows the labels in key order, so that holes between
                            // consecutive entries can be found and filled.
                            if (Start_X == -1)
                                Start_X = EPGTextBox[c].Margin.Left + EPGTextBox[c].Width;
                            else
                            {
                                //first line
                                if (Start_X < EPGTextBox[c].Margin.Left)
                                {
                                    // A gap between the previous end and this entry's start gets a
                                    // "No Data" filler. Example: the previous label ends at 1740
                                    // and this one starts at 1800, so a 60 px filler is placed at
                                    // 1740. Start_X then moves past the current entry.
                                    double w = EPGTextBox[c].Width, start = EPGTextBox[c].Margin.Left;
                                    c++;
                                    EPGTextBox[c] = new System.Windows.Controls.Label();
                                    EPGTextBox[c].Content = "No Data";
                                    EPGTextBox[c].Visibility = System.Windows.Visibility.Visible;
                                    EPGTextBox[c].Margin = new Thickness(Convert.ToInt32(Start_X),40 * d + 20, 0, 0);
                                    EPGTextBox[c].HorizontalAlignment = HorizontalAlignment.Left;
                                    EPGTextBox[c].VerticalAlignment = VerticalAlignment.Top;
                                    EPGTextBox[c].Height = 40 * iZoom;
                                    EPGTextBox[c].Width = Convert.ToInt32(start - Start_X);
                                    if (this.EPGType == 0)
                                    {
                                        EPGTextBox[c].Background = Brushes.SkyBlue;
                                        EPGTextBox[c].BorderBrush = Brushes.Silver;
                                    }
                                    else
                                    {
                                        EPGTextBox[c].Background = this.sb;
                                        EPGTextBox[c].Foreground = Brushes.DarkSlateGray;
                                    }
                                    EPGTextBox[c].BorderThickness = new Thickness(1);
                                    EPGTextBox[c].BorderBrush = Brushes.Orange;
                                    this.grEPG.Children.Add(EPGTextBox[c]);
                                    Start_X = start + w;
                                }
                                else if (Start_X > EPGTextBox[c].Margin.Left)
                                {//last line + 1
                                    // A start left of the previous end means the entries have
                                    // moved on to a new day row. A filler then covers that row
                                    // from x 0 up to the entry's start, e.g. 720 px for a first
                                    // entry at 06:00.
                                    double width = EPGTextBox[c].Width, start = EPGTextBox[c].Margin.Left;
                                    c++;
                                    EPGTextBox[c] = new System.Windows.Controls.Label();
                                    EPGTextBox[c].Content = "No Data";
                                    EPGTextBox[c].Visibility = System.Windows.Visibility.Visible;
                                    EPGTextBox[c].Margin = new Thickness(0, 40 * d + 20, 0, 0);
                                    EPGTextBox[c].HorizontalAlignment = HorizontalAlignment.Left;
                                    EPGTextBox[c].VerticalAlignment = VerticalAlignment.Top;
                                    EPGTextBox[c].Height = 40 * iZoom;
                                    EPGTextBox[c].Width = Convert.ToInt32(start);
                                    if (this.EPGType == 0)
                                    {
                                        EPGTextBox[c].Background = Brushes.SkyBlue;
                                        EPGTextBox[c].BorderBrush = Brushes.Silver;
                                    }
                                    else
                                    {
                                        EPGTextBox[c].Background = this.sb;
                                        EPGTextBox[c].Foreground = Brushes.DarkSlateGray;
                                    }
                                    EPGTextBox[c].BorderThickness = new Thickness(1);
                                    EPGTextBox[c].BorderBrush = Brushes.Orange;
                                    this.grEPG.Children.Add(EPGTextBox[c]);
                                    Start_X = start + width;
                                }
                                else
                                    Start_X = EPGTextBox[c].Margin.Left + EPGTextBox[c].Width;
                            }
                        }
                        // Set after each entry, so after the loop it equals the table's entry
                        // count, not the number of labels drawn.
                        this.EPGCount = CTVForm.EPGData[j].Count;
                    }
                }
                catch
                {
                    InitWindow.isCEPGOn = true;
                }
            #endregion
                // Restores the flag on the normal path; the catch above does the same on failure.
                InitWindow.isCEPGOn = true;
                return;
            }
            else if (this.EPGType == 1)
            {
                // Grid layout: one row per channel of this tuner for the day EPGDay, drawn from
                // every service's table.
                this.grBase_Channel.Visibility = System.Windows.Visibility.Hidden;
                this.grBase_Channel_List.Visibility = System.Windows.Visibility.Visible;
                this.lbDate_List.Content = DateTime.Now.AddDays(this.EPGDay).ToShortDateString();
                #region get channel name
                try
                {
                    // Rebuilds the channel column. The header label and device text go back first,
                    // then one 142 × 40 label per channel at y = 20 + 40 × i. Each shows its
                    // 1-based number, so index 2 shows "3 " plus the channel name.
                    if (InitWindow.MainPanel.DeviceNow[EPGDeviceID].CTVForm[EPGTunerID].cInfo.Length > 0)
                    {
                        this.grChannel_List.Children.Clear();
                        this.grChannel_List.Children.Add(this.lbWeekBack_List);
                        this.grChannel_List.Children.Add(this.tbDevice_List);
                        ChannelTextBox = new System.Windows.Controls.Label[InitWindow.MainPanel.DeviceNow[EPGDeviceID].CTVForm[EPGTunerID].cInfo.Length];
                        for (int i = 0; i < InitWindow.MainPanel.DeviceNow[EPGDeviceID].CTVForm[EPGTunerID].cInfo.Length; i++)
                        {
                            ChannelTextBox[i] = new System.Windows.Controls.Label();
                            ChannelTextBox[i].Content = (i + 1).ToString() + " " + InitWindow.MainPanel.DeviceNow[EPGDeviceID].CTVForm[EPGTunerID].cInfo[i].CHName;
                            ChannelTextBox[i].Margin = new System.Windows.Thickness(0, 20 + 40 * i, 0, 0);
                            ChannelTextBox[i].Width = 142;
                            ChannelTextBox[i].Height = 40;
                            ChannelTextBox[i].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            ChannelTextBox[i].VerticalAlignment = System.Windows.VerticalAlignment.Top;
                            ChannelTextBox[i].BorderBrush = System.Windows.Media.Brushes.AliceBlue;
                            ChannelTextBox[i].Foreground = System.Windows.Media.Brushes.White;
                            ChannelTextBox[i].BorderThickness = new Thickness(1);
                            ChannelTextBox[i].Tag = i;
                            ChannelTextBox[i].MouseLeftButtonDown+=new MouseButtonEventHandler(EPGSetupForm_MouseLeftButtonDown);
                            this.grChannel_List.Children.Add(ChannelTextBox[i]);
                        }
                        // Each channel takes 40 px. For 20 channels that makes an 800 px grid, an
                        // 820 px column including the header, and a scrollbar maximum of 800 − 280
                        // = 520.
                        this.grEPG_List.Height = InitWindow.MainPanel.DeviceNow[EPGDeviceID].CTVForm[EPGTunerID].cInfo.Length * 40;
                        this.grChannel_List.Height = this.grEPG_List.Height + 20;
                        this.sbChannel_List.Maximum = this.grEPG_List.Height - 280;
                    }
                }
                catch(Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("get channel name error:" + ex.Message);
                }
            #endregion
                #region Show Program name
                // total is the figure PanelForm.EPGTotalCount returns for the whole EPGData table;
                // it is compared with EPGCount to decide whether to redraw.
                int total = PanelForm.EPGTotalCount(CTVForm.EPGData);
                try
                {
                    // A count above total, or a changed channel, restarts the count, so the check
                    // below lets the redraw through.
                    if ((this.EPGCount > total) || (EPGChannel != InitWindow.MainPanel.DeviceNow[EPGDeviceID].CTVForm[EPGTunerID].ChannelNow))
                    {
                        this.EPGCount = 0;
                    }
                }
                catch (Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("RefEPG error:" + ex.Message);
                    return;
                }
                // In grid mode the redraw is skipped once the drawn count has reached the entry
                // count of all channels. This keeps the ten-second tick from rebuilding an
                // unchanged grid.
                if (this.EPGCount >= total)
                    return;
                // The flag is cleared only once a redraw is certain; the early return above leaves
                // it untouched. The old labels are removed, and the array is reallocated with 40
                // slots per channel.
                InitWindow.isCEPGOn = false;
                this.grEPG_List.Children.Clear();                
                EPGTextBox = new System.Windows.Controls.Label[InitWindow.MainPanel.DeviceNow[EPGDeviceID].CTVForm[EPGTunerID].cInfo.Length * 40];
                try
                {
                    System.Collections.Generic.SortedDictionary<int, System.Collections.Generic.SortedDictionary<int, TalviVel.GC.DigitalType.EPG_DATA>>.KeyCollection all = CTVForm.EPGData.Keys;
                    foreach (int ch in all)
                    {
                        if (CTVForm.EPGData.ContainsKey(ch))
                        {
                            System.Collections.Generic.SortedDictionary<int, TalviVel.GC.DigitalType.EPG_DATA>.KeyCollection keys = CTVForm.EPGData[ch].Keys;
                            // Maps the service ID back to a channel row. A service on no row of
                            // this tuner is not drawn.
                            d = -1;
                            for (int y = 0; y < InitWindow.MainPanel.DeviceNow[EPGDeviceID].CTVForm[EPGTunerID].cInfo.Length; y++)
                            {
                                if (InitWindow.MainPanel.DeviceNow[EPGDeviceID].CTVForm[EPGTunerID].cInfo[y].ServiceID == ch)
                                    d = y;
                            }
                            if (d == -1) continue;
                            foreach (int k in keys)
                            {
                                string culture = "en-US";
                                System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(culture);
                                // Uses the same parsing and offset as the timeline. Only entries
                                // whose shifted date is exactly EPGDay days after today are drawn,
                                // at y = 40 × d, where d is the channel row. This layout adds no
                                // fillers.
                                DateTime dx = Convert.ToDateTime(CTVForm.EPGData[ch][k].LocalDate + " " +
                                    CTVForm.EPGData[ch][k].LocalTime, ci);
                                dx = dx.Add(TimeSpan.Parse(InitWindow.TimeZoneOffset));
                                string[] s = dx.TimeOfDay.ToString().Split(':');
                                if (dx.Date.Subtract(DateTime.Today).Days == this.EPGDay)
                                {
                                    c++;
                                    EPGTextBox[c] = new System.Windows.Controls.Label();
                                    EPGTextBox[c].Content = CTVForm.EPGData[ch][k].EventTitle;
                                    // Field 5 is the row index d rather than EPGChannel, so a grid
                                    // entry books the channel it is drawn on.
                                    EPGTextBox[c].Tag = dx.ToShortDateString() + "#" + dx.TimeOfDay + "#" + CTVForm.EPGData[ch][k].DurTime + "#" + CTVForm.EPGData[ch][k].EventTitle.Replace('#', '\uFF03') + "#" + CTVForm.EPGData[ch][k].EventText.Replace('#', '\uFF03') + "#" + d.ToString();
                                    EPGTextBox[c].Visibility = System.Windows.Visibility.Visible;
                                    EPGTextBox[c].Margin = new Thickness(Convert.ToInt32(s[0]) * 120 * iZoom + Convert.ToInt32(s[1]) * 2 * iZoom, 40 * d, 0, 0);
                                    EPGTextBox[c].HorizontalAlignment = HorizontalAlignment.Left;
                                    EPGTextBox[c].VerticalAlignment = VerticalAlignment.Top;
                                    EPGTextBox[c].Height = 40 * iZoom;
                                    s = CTVForm.EPGData[ch][k].DurTime.Split(new char[] { ':' });
                                    EPGTextBox[c].Width = Convert.ToInt32(s[0]) * 120 * iZoom + Convert.ToInt32(s[1]) * 2 * iZoom;
                                    if (this.EPGType == 0)
                                    {
                                        EPGTextBox[c].Background = Brushes.SkyBlue;
                                        EPGTextBox[c].BorderBrush = Brushes.Silver;
                                    }
                                    else
                                    {
                                        EPGTextBox[c].Background = this.sb;
                                        EPGTextBox[c].Foreground = Brushes.DarkSlateGray;
                                    }
                                    EPGTextBox[c].BorderThickness = new Thickness(1);
                                    EPGTextBox[c].BorderBrush = Brushes.Orange;
                                    EPGTextBox[c].MouseEnter += new MouseEventHandler(EPGSetupForm_MouseEnter);
                                    EPGTextBox[c].MouseLeave += new MouseEventHandler(EPGSetupForm_MouseLeave);
                                    EPGTextBox[c].MouseLeftButtonDown += new MouseButtonEventHandler(EPGSetupForm_MouseDown);
                                    EPGTextBox[c].MouseDoubleClick += new MouseButtonEventHandler(EPGSetupForm_MouseDoubleClick);
                                    this.grEPG_List.Children.Add(EPGTextBox[c]);
                                    if (Start_X == -1)
                                        Start_X = EPGTextBox[c].Margin.Left + EPGTextBox[c].Width;
                                }
                                // The count is taken over all channels' tables. This is the value
                                // the early-return check above compares against.
                                this.EPGCount = total;
                            }
                        }
                    }
                }
                catch
                {
                    InitWindow.isCEPGOn = true;
                }
                #endregion
                InitWindow.isCEPGOn = true;
            }
            else if (this.EPGType == 2)
            {
                // List layout: the channel list view gets one row per channel, and the program
                // list gets the current service's entries for EPGDay, with the time shown as
                // hh:mm:ss.
                this.grBase_Time.Visibility = System.Windows.Visibility.Visible;
                this.grBase_Channel_List.Visibility = System.Windows.Visibility.Hidden;
                #region get channel name
                try
                {
                    if (InitWindow.MainPanel.DeviceNow[EPGDeviceID].CTVForm[EPGTunerID].cInfo.Length > 0)
                    {
                        this.lvChannel.Items.Clear();
                        for (int i = 0; i < InitWindow.MainPanel.DeviceNow[EPGDeviceID].CTVForm[EPGTunerID].cInfo.Length; i++)
                        {
                            this.lvChannel.Items.Add(new PanelForm.EPGChannelData() { Index = i + 1, ChannelName = InitWindow.MainPanel.DeviceNow[EPGDeviceID].CTVForm[EPGTunerID].cInfo[i].CHName });
                        }
                    }
                }
                catch (Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("get channel name error:" + ex.Message);
                }
#endregion
                InitWindow.isCEPGOn = false;
                this.lvProgram.Items.Clear();
                // The current service's table is looked up before the try below begins.
                System.Collections.Generic.SortedDictionary < int, TalviVel.GC.DigitalType.EPG_DATA >.KeyCollection keys = CTVForm.EPGData[j].Keys;
                try
                {                    
                    foreach (int k in keys)
                    {                        
                        string culture = "en-US";
                        System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(culture);
                        DateTime dx = Convert.ToDateTime(CTVForm.EPGData[j][k].LocalDate + " " +
                            CTVForm.EPGData[j][k].LocalTime, ci);
                        dx = dx.Add(TimeSpan.Parse(InitWindow.TimeZoneOffset));
                        // The same day filter as the grid: the shifted date must be exactly EPGDay
                        // days after today.
                        if (dx.Date.Subtract(DateTime.Today).Days == this.EPGDay) 
                      {
                          this.lvProgram.Items.Add(new PanelForm.EPGProgramData() { Time = dx.TimeOfDay.ToString(), ProgramName = CTVForm.EPGData[j][k].EventTitle, Description = CTVForm.EPGData[j][k].EventText }); 
                      }

                    }
                }
                catch (Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("RefEPG error:" + ex.Message);
                }
                InitWindow.isCEPGOn = true;
            }
        }

        /// <summary>
        /// Clicking a channel label in the grid tunes the tuner's CTVForm to the index stored in
        /// the label's Tag.
        /// </summary>
        private void EPGSetupForm_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            InitWindow.MainPanel.DeviceNow[EPGDeviceID].CTVForm[EPGTunerID].SwitchChannel(Convert.ToInt32((sender as System.Windows.Controls.Label).Tag));
        }

        /// <summary>
        /// Asks for confirmation first. The dialog's caption str is then passed to
        /// Utility.FindWindow. If that returns 0, ScheduleAgent.exe is started from the startup
        /// folder with the argument " srec". Either way, SetScheduleInfo then books the entry from
        /// the label's tag.
        /// </summary>
        private void EPGSetupForm_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            String sMessage = Utility.GetLanuageString("AddItemFormEPG", "Do you want to add this item to schedule recording?");
            String str = Utility.GetLanuageString("Confirm", "Confirm");            
            if (MessageBox.Show(sMessage, str, System.Windows.MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                int hw = Utility.FindWindow(null, str);
                if (hw == 0)
                {
                    System.Diagnostics.ProcessStartInfo processInfo = new System.Diagnostics.ProcessStartInfo(System.Windows.Forms.Application.StartupPath + "\\ScheduleAgent.exe", " srec");
                    System.Diagnostics.Process.Start(processInfo);
                }
                this.SetScheduleInfo((sender as System.Windows.Controls.Label).Tag.ToString());                
            }
        }

        /// <summary>
        /// Restores the resting background of the layout in use: SkyBlue for the timeline and sb
        /// for the grid layouts.
        /// </summary>
        private void EPGSetupForm_MouseLeave(object sender, MouseEventArgs e)
        {
            if (this.EPGType == 0)
                (sender as System.Windows.Controls.Label).Background = Brushes.SkyBlue;
            else
                (sender as System.Windows.Controls.Label).Background = this.sb;
        }

        /// <summary>
        /// Highlights the entry with Pink or sf and fills the detail panel from the tag. The three
        /// header rectangles are made visible here and stay visible after the pointer leaves.
        /// </summary>
        private void EPGSetupForm_MouseEnter(object sender, MouseEventArgs e)
        {
            if (this.EPGType == 0)
                (sender as System.Windows.Controls.Label).Background = Brushes.Pink;
            else
                (sender as System.Windows.Controls.Label).Background = this.sf;
            string[] s = (sender as System.Windows.Controls.Label).Tag.ToString().Split(new char[] { '#' });
            this.lbDate.Content = s[0];
            this.lbTime.Content = s[1];
            this.lbDuration.Content = s[2];
            this.lbProgram.Content = s[3];
            this.tbDesc.Text = s[4];
            this.rtDate.Visibility = System.Windows.Visibility.Visible;
            this.rtDuration.Visibility = System.Windows.Visibility.Visible;
            this.rtTime.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Attached to the window and to each entry label, so a left press anywhere, including on
        /// an entry, drags the window. DragMove is only valid while the left button is down, hence
        /// the check.
        /// </summary>
        private void EPGSetupForm_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
        /// <summary>
        /// Public so the language can be reapplied. It reads EPGType when called, so in the grid
        /// layout the fixed captions "Day +" and "Day -" replace the channel tooltips that were
        /// looked up just above.
        /// </summary>
        public void ResetLanguage()
        {
            this.btClose.Content = Utility.GetLanuageString("Exit", "Exit");
            this.btChannelUp.ToolTip = Utility.GetLanuageString("ChannelUp","Channel Up");
            this.btChannelDown.ToolTip = Utility.GetLanuageString("ChannelDown","Channel Down");
            this.lbDate.ToolTip=Utility.GetLanuageString("Date", "Date");
            this.lbTime.ToolTip = Utility.GetLanuageString("Time", "Time");
            this.lbDuration.ToolTip = Utility.GetLanuageString("EDuration", "Duration of Program");
            if (this.EPGType == 1)
            {
                this.btChannelUp.Content = "Day +";
                this.btChannelUp.ToolTip = "Day +";
                this.btChannelDown.Content = "Day -";
                this.btChannelDown.ToolTip = "Day -";
             }
        }

        /// <summary>
        /// Turns an entry's tag into a scheduled recording. s[0] and s[1] were written with the
        /// current culture's short date and TimeSpan text, so parsing with the current culture
        /// reads them back. Only a start later than now is accepted: at 20:00, an entry at 21:30
        /// gives −01:30, which is below zero, so it is booked. An earlier start shows a message
        /// instead.
        /// </summary>
        private void SetScheduleInfo(string Tag)
        {
            ScheduledRecording.RecordItem item = new ScheduledRecording.RecordItem();
            string[] s = Tag.ToString().Split(new char[] { '#' });
            ScheduledRecording.Scheduled add_item = new ScheduledRecording.Scheduled();
            try
            {
                System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentCulture.ToString());
                DateTime dx = Convert.ToDateTime(s[0] + " " + s[1], culture);
                if (DateTime.Now.Subtract(dx) < System.TimeSpan.Parse("0"))
                {
                    // The capture device's filter name and path come from DevInformation, using
                    // the same device and tuner indices as the program guide.
                    item.CaptureDeviceName = InitWindow.MainPanel.DevInformation[EPGDeviceID].DigitalInfo[EPGTunerID].SourceFilter;
                    item.CaptureDevicePath = InitWindow.MainPanel.DevInformation[EPGDeviceID].DigitalInfo[EPGTunerID].SourcePath;
                    item.CaptureSourceType = ScheduledRecording.CaptureSource.Digital_TV;
                    // Field 5 is a 0-based channel index. The displayed name is 1-based, so index
                    // 2 becomes "3   " plus the channel name.
                    item.ChannelIndex = Convert.ToInt32(s[5]);
                    item.ChannelName = (Convert.ToInt32(s[5]) + 1).ToString() + "   " + InitWindow.MainPanel.DeviceNow[EPGDeviceID].CTVForm[EPGTunerID].cInfo[Convert.ToInt32(s[5])].CHName;
                    item.StartTime = System.DateTime.Parse(dx.ToString());
                    try
                    {
                        // A duration containing '/' is read as three parts, so "01/30/00" becomes
                        // 01:30:00; otherwise the text is parsed directly as a TimeSpan. A failure
                        // is logged and nothing is booked.
                        if (s[2].Contains("/"))
                        {
                            string[] ss = s[2].Split(new char[] { '/' });
                            item.Duration = System.TimeSpan.Parse(ss[0] + ":" + ss[1] + ":" + ss[2]);
                        }
                        else
                            item.Duration = System.TimeSpan.Parse(s[2]);
                    }
                    catch (Exception ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("SetScheduleInfo error:" + ex.Message);
                        return;
                    }
                    item.RecordingFormatIndex = ScheduledRecording.CaptureProfileFormat.MPEG2_TS;
                    // The stop time is the start plus the duration, e.g. 21:30 plus 01:30 gives
                    // 23:00.
                    item.StopTime = item.StartTime.Add(item.Duration);
                    // The recording format is always the transport stream profile; the digital
                    // format is TS or PS according to the tuner's CaptureTS setting.
                    if (InitWindow.MainPanel.DeviceNow[EPGDeviceID].CTVForm[EPGTunerID].CaptureTS) 
                        item.DigitalFormatIndex = ScheduledRecording.DigitalCaptureFormat.MPEG2_TS;
                    else
                        item.DigitalFormatIndex = ScheduledRecording.DigitalCaptureFormat.MPEG2_PS;

                    // The remaining fields take fixed values: size, bit rate and frame rate 0,
                    // quality same as input, no audio or SAP option, not silent, the guide's tuner
                    // index, and the WaitTillStop rule.
                    item.CaptureWidth = 0;
                    item.CaptureHeight = 0;
                    item.RecordingQualityIndex = ScheduledRecording.CaptureQuality.SameAsInput;
                    item.BitRate = 0;
                    item.FrameRateIndex = 0;
                    item.AudioIndex = ScheduledRecording.CaptureAudioOption.None;
                    item.SAPIndex = ScheduledRecording.CaptureSAPOption.None;
                    item.IsSilentMode = false;
                    item.TunerIndex = EPGTunerID;
                    item.RuleCode = ScheduledRecording.RecordRule.WaitTillStop;
                    item.ItemIndex = 0;
                    ScheduledRecording.Scheduled scheduled = new ScheduledRecording.Scheduled();
                    // getEndOption is taken from a second, fresh Scheduled instance, and the item
                    // is added through add_item.
                    add_item.AddItem(false,string.Empty,scheduled.getEndOption(), item);
                }
                else
                    MessageBox.Show(Utility.GetLanuageString("TimeOverNow", "Cannot accept this item, starting time is too early than now."));
            }
            catch (Exception ex) 
            {
                // Any other failure, including a date that does not parse, is only logged, and
                // nothing is booked.
                InitWindow.MainPanel.WriteErrorMessage("SetScheduleInfo error: " + ex.Message);

            }
        }
    }
}
