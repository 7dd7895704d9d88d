/*
 * Shows the electronic program guide for one tuner of one digital device in a WPF window, and lets
 * the user change channel, page through days and book a recording by double-clicking a program.
 * RefEPG does the drawing. It reads the shared DTVForm.EPGData map, which goes from service ID to
 * that service's events, and rebuilds Label controls for the layout EPGType selects: a day-by-time
 * grid for the services on the current channel's frequency, a channel-by-time grid for one day, or
 * two list views. RefEPG runs when the window is activated, on each tick of a 10-second timer, on
 * close, and after the mode, channel and day buttons, which first set EPGCount to 0 so the old
 * drawing is discarded. Each program label carries a '#'-joined Tag; the hover handler copies it
 * into the detail panel and SetScheduleInfo turns it into a ScheduledRecording.RecordItem. Scroll
 * handlers keep the channel column, time header and program grid at the same offsets.
 */
using ScheduledRecording;
using TalviVelUtility;
using TalviVel.GC.DigitalType;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

namespace VelneBex
{
    /// <summary>
    /// Interaction logic for EPGSetupForm.xaml
    /// </summary>
    public partial class EPGSetupForm : Window
    {
        /// <summary>
        /// Every 10 seconds its Tick calls RefEPG. In this class, activation turns it on and
        /// btClose_Click turns it off.
        /// </summary>
        public System.Windows.Threading.DispatcherTimer EPGTimer = new System.Windows.Threading.DispatcherTimer(); 

        /// <summary>
        /// -1 means no device is set, and RefEPG returns at once while either ID is -1. The
        /// constructor replaces both IDs with the indexes used for every
        /// DeviceNow[...].DTVForm[...] and DevInformation lookup.
        /// </summary>
        private int EPGDeviceID = -1;
        private int EPGTunerID = -1;

        /// <summary>
        /// Scale factor for the time axis. A label's left edge and width are hours*120 + minutes*2
        /// pixels times iZoom, so at 1 an hour is 120 px. Label heights are 40*iZoom. Nothing in
        /// this class changes it from 1.
        /// </summary>
        int iZoom = 1;

        /// <summary>
        /// Resting background for program labels when EPGType is not 0; MouseLeave restores it in
        /// those layouts.
        /// </summary>
        SolidColorBrush sb = new SolidColorBrush(Color.FromArgb((byte)255, (byte)142, (byte)142, (byte)142));
        /// <summary>
        /// Hover background for program labels when EPGType is not 0, applied by MouseEnter.
        /// </summary>
        SolidColorBrush sf = new SolidColorBrush(Color.FromArgb((byte)255, (byte)164, (byte)169, (byte)91));

        /// <summary>
        /// Holds the program labels and 'No Data' labels that RefEPG builds, indexed by its running
        /// counter n. It starts with 600 slots. Activated resizes it to 40 per dInfo entry, the
        /// timeline path grows it to twice the current service's event count, and the channel-list
        /// path reallocates it to 40 per dInfo entry before each rebuild.
        /// </summary>
        private Label[] EPGTextBox = new Label[600];
        /// <summary>
        /// Channel-name labels for the left column of the channel-list view, indexed by row j. It
        /// is reallocated with one slot per dInfo entry on each list refresh, and slots skipped by
        /// the JP mapping stay null.
        /// </summary>
        private Label[] ChannelTextBox;
		
        /// <summary>
        /// Number of EPG events counted at the last draw: the service's event count in the
        /// timeline, or the total over all services in the channel list. Zero makes the next RefEPG
        /// treat the view as new. The mode, channel, day and close buttons set it to 0 before
        /// calling RefEPG.
        /// </summary>
        private int EPGCount = 0;
        /// <summary>
        /// dInfo index of the service RefEPG last handled, compared with the current index when
        /// deciding whether to reset the drawn labels. RefEPG assigns it right after reading the
        /// ServiceID, which is before those comparisons.
        /// </summary>
        private int EPGChannel = -1;
        /// <summary>
        /// dInfo indexes of the channels whose Frequency equals the current channel's. It is
        /// rebuilt at the start of each RefEPG and walked by its main loop.
        /// </summary>
        private List<int> liEPGChannel = new List<int>();

        /// <summary>
        /// Day offset from today (0 = today) that the day-based views show. The Day buttons keep it
        /// between 0 and 6 by disabling themselves at the two ends. Close and switching into the
        /// channel list reset it to 0.
        /// </summary>
        public int EPGDay = 0;
        /// <summary>
        /// Selects the layout RefEPG builds: 0 is the day-by-time grid for the current frequency's
        /// services, 1 is the channel-by-time grid for EPGDay, and 2 is the list views. The switch
        /// button toggles between 0 and 1 and does nothing at 2, and OEM builds start at 1. The
        /// value also decides what the Up/Down buttons do and which label colors are used.
        /// </summary>
        public int EPGType = 0;

        /// <summary>
        /// Binds the form to one device and tuner, wires the handlers, picks the starting layout
        /// and styles it. No EPG labels are built here; the first RefEPG runs from Activated.
        /// </summary>
        public EPGSetupForm(int device, int index)
        {
            this.InitializeComponent();
            
            EPGDeviceID = device;
            EPGTunerID = index;
                                                
            // Makes the main panel's native window, given by its handle, the owner of this window;
            // an owned window stays above its owner.
            WindowInteropHelper wih = new WindowInteropHelper(this);
            wih.Owner = InitWindow.MainPanel.Handle;

            // A left press anywhere on the window starts a drag move. Program labels hook the same
            // handler.
            this.MouseDown += new MouseButtonEventHandler(EPGSetupForm_MouseDown);
            
            this.Activated += new EventHandler(EPGSetupForm_Activated);
            this.btClose.Click += new RoutedEventHandler(btClose_Click);

            btChannelUp.Click += new RoutedEventHandler(btChannelUp_Click);
            btChannelDown.Click += new RoutedEventHandler(btChannelDown_Click);
                        
            // Ten-second refresh period. On a tick, the channel-list view redraws only when new
            // events have arrived, while the other layouts are rebuilt on every tick.
            EPGTimer.Interval = new TimeSpan(0, 0, 10);       //10sec
            EPGTimer.Tick += new EventHandler(EPGTimer_Tick);

            // The two standalone scrollbars move the program grid together with the time header or
            // the channel column. The ScrollChanged handlers below carry changes in the other
            // direction.
            sbTime_List.Scroll += new System.Windows.Controls.Primitives.ScrollEventHandler(sbTime_List_Scroll);
            sbChannel_List.Scroll += new System.Windows.Controls.Primitives.ScrollEventHandler(sbChannel_List_Scroll);

            svEPG_List.ScrollChanged += new ScrollChangedEventHandler(svEPG_List_ScrollChanged);
            svChannel_List.ScrollChanged += new ScrollChangedEventHandler(svChannel_List_ScrollChanged);

            btSwitchEPG.Click += new RoutedEventHandler(btSwitchEPG_Click);

            #region //OEM
            // OEM builds hide the layout switch and fix the form on the channel-list view. This
            // runs before the EPGType test below, so an OEM form gets the list styling and not the
            // day headers.
            if (InitWindow.MainPanel.isOEM)
            {
                btSwitchEPG.Visibility = System.Windows.Visibility.Hidden;
                EPGType = 1;
            }
            #endregion

            // Fills the seven day-row headers of the timeline with today through six days ahead,
            // which are the same offsets h that RefEPG uses to choose a row. The English weekday
            // name is passed to Utility.GetLanuageString as both arguments. The headers are
            // computed only here, so they reflect the date at construction.
            if (EPGType == 0)
            {
                DateTime dt;
                dt = DateTime.Today;
                this.lbFirstDay.Content = dt.ToShortDateString() + " " + Utility.GetLanuageString(dt.DayOfWeek.ToString(), dt.DayOfWeek.ToString());
                this.lbSecondDay.Content = dt.AddDays(1).ToShortDateString() + " " + Utility.GetLanuageString(dt.AddDays(1).DayOfWeek.ToString(), dt.AddDays(1).DayOfWeek.ToString());
                this.lbThirdDay.Content = dt.AddDays(2).ToShortDateString() + " " + Utility.GetLanuageString(dt.AddDays(2).DayOfWeek.ToString(), dt.AddDays(2).DayOfWeek.ToString());
                this.lbFourthDay.Content = dt.AddDays(3).ToShortDateString() + " " + Utility.GetLanuageString(dt.AddDays(3).DayOfWeek.ToString(), dt.AddDays(3).DayOfWeek.ToString());
                this.lbFifthDay.Content = dt.AddDays(4).ToShortDateString() + " " + Utility.GetLanuageString(dt.AddDays(4).DayOfWeek.ToString(), dt.AddDays(4).DayOfWeek.ToString());
                this.lbSixthDay.Content = dt.AddDays(5).ToShortDateString() + " " + Utility.GetLanuageString(dt.AddDays(5).DayOfWeek.ToString(), dt.AddDays(5).DayOfWeek.ToString());
                this.lbSeventhDay.Content = dt.AddDays(6).ToShortDateString() + " " + Utility.GetLanuageString(dt.AddDays(6).DayOfWeek.ToString(), dt.AddDays(6).DayOfWeek.ToString());
            }
            else
            {
                #region//CI Plus  Single TS Foreground
                // List-mode styling for the detail fields. The Day - button is also disabled here
                // because EPGDay begins at 0, which matches what btSwitchEPG_Click does when
                // entering this mode.
                this.lbDate.Foreground = System.Windows.Media.Brushes.White;
                this.lbDuration.Foreground = lbDate.Foreground;
                this.lbTime.Foreground = lbDate.Foreground;
                this.lbProgram.Foreground = System.Windows.Media.Brushes.Navy;

                // One fill shared by the three rectangles behind the date, duration and time
                // fields.
                SolidColorBrush rtForeg = new SolidColorBrush(Color.FromArgb((byte)255, (byte)74,(byte)74, (byte)74));

                this.rtDate.Fill = rtForeg;
                this.rtDuration.Fill = rtForeg;
                this.rtTime.Fill = rtForeg;

                //3.2015 11 20 EPG channel select fix
                this.btChannelDown.IsEnabled = false;
                #endregion
            }

            ChangeFontSize();
        }

        /// <summary>
        /// Sets fixed font sizes on the XAML controls. Size 12 goes to the hour labels, day
        /// headers, device caption, list views, description and buttons. Size 16 goes to the list
        /// date and to the date, time, duration and title of the detail panel. It is called once,
        /// from the constructor.
        /// </summary>
        private void ChangeFontSize()
        {
            #region//ChangeFontSize
            this.lb1.FontSize = 12;
            this.lb2.FontSize = 12;
            this.lb3.FontSize = 12;
            this.lb4.FontSize = 12;
            this.lb5.FontSize = 12;
            this.lb6.FontSize = 12;
            this.lb7.FontSize = 12;
            this.lb8.FontSize = 12;
            this.lb9.FontSize = 12;
            this.lb10.FontSize = 12;
            this.lb11.FontSize = 12;
            this.lb12.FontSize = 12;
            this.lb13.FontSize = 12;
            this.lb14.FontSize = 12;
            this.lb15.FontSize = 12;
            this.lb16.FontSize = 12;
            this.lb17.FontSize = 12;
            this.lb18.FontSize = 12;
            this.lb19.FontSize = 12;
            this.lb20.FontSize = 12;
            this.lb21.FontSize = 12;
            this.lb22.FontSize = 12;
            this.lb23.FontSize = 12;

            this.lbFirstDay.FontSize = 12;
            this.lbSecondDay.FontSize = 12;
            this.lbThirdDay.FontSize = 12;
            this.lbFourthDay.FontSize = 12;
            this.lbFifthDay.FontSize = 12;
            this.lbSixthDay.FontSize = 12;
            this.lbSeventhDay.FontSize = 12;

            this.tbDevice.FontSize = 12;

            this.lbTimeBack_List.FontSize = 12;
            this.lb1_List.FontSize = 12;
            this.lb2_List.FontSize = 12;
            this.lb3_List.FontSize = 12;
            this.lb4_List.FontSize = 12;
            this.lb5_List.FontSize = 12;
            this.lb6_List.FontSize = 12;
            this.lb7_List.FontSize = 12;
            this.lb8_List.FontSize = 12;
            this.lb9_List.FontSize = 12;
            this.lb10_List.FontSize = 12;
            this.lb11_List.FontSize = 12;
            this.lb12_List.FontSize = 12;
            this.lb13_List.FontSize = 12;
            this.lb14_List.FontSize = 12;
            this.lb15_List.FontSize = 12;
            this.lb16_List.FontSize = 12;
            this.lb17_List.FontSize = 12;
            this.lb18_List.FontSize = 12;
            this.lb19_List.FontSize = 12;
            this.lb20_List.FontSize = 12;
            this.lb21_List.FontSize = 12;
            this.lb22_List.FontSize = 12;
            this.lb23_List.FontSize = 12;

            this.lbDate_List.FontSize = 16;

            this.lvChannel.FontSize = 12;
            this.lvProgram.FontSize = 12;

            this.lbDate.FontSize = 16;
            this.tbDesc.FontSize = 12;
            this.lbProgram.FontSize = 16;
            this.lbTime.FontSize = 16;
            this.lbDuration.FontSize = 16;

            this.btClose.FontSize = 12;
            this.btChannelUp.FontSize = 12;
            this.btChannelDown.FontSize = 12;
            this.btSwitchEPG.FontSize = 12;
            #endregion
        }
       
        /// <summary>
        /// Toggles between the timeline (0) and the channel list (1) and redraws from scratch.
        /// Entering the list resets EPGDay to today and leaves only Day + enabled. Returning to the
        /// timeline enables both buttons for channel stepping but keeps the current EPGDay. At
        /// EPGType 2 the click does nothing.
        /// </summary>
        void btSwitchEPG_Click(object sender, RoutedEventArgs e)
        {
            if (EPGType == 0)
            {
                EPGType = 1;
                EPGDay = 0;
                btChannelDown.IsEnabled = false;
                btChannelUp.IsEnabled = true;
                EPGCount = 0;     //清掉now  & next shows
                RefEPG();
            }
            else if (EPGType == 1)
            {
                EPGType = 0;
                btChannelDown.IsEnabled = true;
                btChannelUp.IsEnabled = true;
                EPGCount = 0;     //清掉now  & next shows
                RefEPG();
            }
        }

        /// <summary>
        /// Keeps the program grid level with the channel column when the column is scrolled
        /// vertically. The VerticalChange test ends the echo between the two viewers: once both
        /// share an offset, the follow-up event carries zero change.
        /// </summary>
        void svChannel_List_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (e.VerticalChange != 0)
            {
                // The scrollbar first takes the grid's old offset. It is brought up to date when
                // the grid's own ScrollChanged runs after the scroll on the next line.
                this.sbChannel_List.Value = this.svEPG_List.VerticalOffset;
                this.svEPG_List.ScrollToVerticalOffset(this.svChannel_List.VerticalOffset);
            }
        }

        /// <summary>
        /// Counterpart of the handler above for the program grid, which also scrolls horizontally.
        /// Vertical moves update the channel scrollbar and the channel column; horizontal moves
        /// update the time scrollbar and the time header.
        /// </summary>
        void svEPG_List_ScrollChanged(object sender, ScrollChangedEventArgs e)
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
        /// Dragging the channel scrollbar moves both the program grid and the channel column to the
        /// scrollbar's value.
        /// </summary>
        void sbChannel_List_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            this.svEPG_List.ScrollToVerticalOffset(this.sbChannel_List.Value);
            this.svChannel_List.ScrollToVerticalOffset(this.sbChannel_List.Value);
        }

        /// <summary>
        /// Dragging the time scrollbar moves the program grid and the time header horizontally to
        /// the scrollbar's value.
        /// </summary>
        void sbTime_List_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            this.svEPG_List.ScrollToHorizontalOffset(this.sbTime_List.Value);
            this.svTime_List.ScrollToHorizontalOffset(this.sbTime_List.Value);
        }

        /// <summary>
        /// This button has two roles. In the timeline it tunes the DTVForm to the previous channel
        /// and redraws; in the other layouts it steps EPGDay back one day. Any exception, such as
        /// an index outside DeviceNow or DTVForm, is logged and swallowed.
        /// </summary>
        void btChannelDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (EPGType == 0)
                {
                    // If this tuner has no DTVForm, the click does nothing.
                    if (InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID] != null)
                    {
                        InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].ChannelDown();
                        EPGCount = 0;
                        RefEPG();
                    }
                }
                else
                {
                    // The button states keep EPGDay within 0..6. From 1, the step lands on 0 and
                    // disables Day -. From 6, it lands on 5 and re-enables Day +, which had been
                    // disabled on reaching 6.
                    EPGDay--;

                    if (EPGDay == 0)
                    {
                        btChannelDown.IsEnabled = false;
                    }
                    else if (EPGDay < 7)
                    {
                        btChannelUp.IsEnabled = true;
                    }

                    EPGCount = 0;

                    RefEPG();
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("btChannelDown_Click error:" + ex.Message);
            }
        }

        /// <summary>
        /// Same two roles as btChannelDown_Click, going forward: the next channel in the timeline,
        /// the next day in the other layouts.
        /// </summary>
        void btChannelUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (EPGType == 0)
                {
                    if (InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID] != null)
                    {
                        InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].ChannelUp();
                        EPGCount = 0;
                        RefEPG();
                    }
                }
                else
                {
                    // From 0, the step lands on 1 and enables Day -. Landing on 6 disables Day +,
                    // so the view goes no further than six days ahead. Steps in between leave Day
                    // + as it is.
                    EPGDay++;

                    if (EPGDay >= 6)
                    {
                        btChannelUp.IsEnabled = false;
                    }
                    else if (EPGDay > 0)
                    {
                        btChannelDown.IsEnabled = true;
                    }

                    EPGCount = 0;

                    RefEPG();
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("btChannelUp_Click error:" + ex.Message);
            }
        }

        /// <summary>
        /// Hides the form rather than closing it, which keeps this instance usable for the next
        /// show. It stops the refresh timer and puts the day state back to today, with Day -
        /// disabled. The closing RefEPG runs with EPGCount 0, so the hidden window is redrawn for
        /// the current channel and today.
        /// </summary>
        void btClose_Click(object sender, RoutedEventArgs e)
        {
            this.Hide();
            EPGTimer.IsEnabled = false;

            EPGDay = 0;
            btChannelDown.IsEnabled = false;
            btChannelUp.IsEnabled = true;

            EPGCount = 0;

            RefEPG();
        }

        /// <summary>
        /// Periodic refresh while the form is active. RefEPG decides, per layout, whether anything
        /// is redrawn.
        /// </summary>
        void EPGTimer_Tick(object sender, EventArgs e)
        {
            RefEPG();
        }

        /// <summary>
        /// Runs whenever the window becomes active, not only the first time it is shown. Each
        /// activation resizes the label array, redraws the guide, restarts the timer and rewrites
        /// the device caption.
        /// </summary>
        void EPGSetupForm_Activated(object sender, EventArgs e)
        {
            try
            {
                // Forty label slots per dInfo entry. If the DTVForm or dInfo is missing, the
                // exception is dropped and the previous array is kept.
                EPGTextBox = new Label[InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo.Length * 40];
            }
            catch { }

            RefEPG();

            EPGTimer.IsEnabled = true;

            // Device and tuner are shown 1-based: device 0 with tuner 1 gives "#1 Digital #2",
            // with "Digital" passed through the language lookup. The list view's caption copies
            // this text.
            tbDevice.Text = "#" + (EPGDeviceID + 1).ToString() + " " + Utility.GetLanuageString("Digital", "Digital") + " #" + (EPGTunerID + 1).ToString();
            tbDevice_List.Text = tbDevice.Text;
        }
        
        //20120909 fix GR-0462	EPG display 他並沒有清除變換Channel之前的EPG資料
        
        private void RefEPG()
        {
            // RefEPG rebuilds the layout EPGType selects, using DTVForm.EPGData, a sorted map from
            // service ID to that service's events keyed by int. With either index still -1 there
            // is no tuner to read, so it returns before touching any control.
            if (EPGDeviceID == -1 || EPGTunerID == -1)
            {
                return;
            }
            
            // Collects the services that share the current channel's frequency. The current
            // channel matches itself, so the list has at least one entry whenever ChannelNow is a
            // valid index. Example: dInfo entries 3, 4 and 5 on one frequency, with ChannelNow 4,
            // give [3, 4, 5].
            liEPGChannel.Clear();
            
            for (int i = 0; i < InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo.Length; i++)
            {
                if (InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo[i].Frequency ==
                    InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo[InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].ChannelNow].Frequency)
                {
                    liEPGChannel.Add(i);
                }
            }
            
            // These locals persist across all passes of the service loop. n is the last slot used
            // in EPGTextBox, h is the row of the current label, and LeftPoint is the right edge of
            // the previous timeline label (-1 before the first). They are not reset per service.
            int inx = 0;
            int n = -1;
            int h = -1;
            double LeftPoint = -1;

            // One pass per service in liEPGChannel. The timeline clears grEPG at the start of
            // every pass, the channel list clears its grids only on the first pass, and the list
            // views clear theirs on every pass.
            for (int i = 0; i < liEPGChannel.Count; i++)
            {
                int index = liEPGChannel[i];

                try
                {
                    // inx is the service ID, used as the key into DTVForm.EPGData. If the ID does
                    // not convert, the empty catch leaves inx and EPGChannel at their previous
                    // values.
                    inx = Convert.ToInt32(InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo[index].ServiceID);
                    EPGChannel = index;

                    // The program detail panel is made visible when this service has events;
                    // nothing in this method hides it again. A service missing from EPGData throws
                    // here, and the empty catch skips it.
                    if (DTVForm.EPGData[inx].Count > 0)
                    {
                        grProgram.Visibility = Visibility.Visible;
                    }
                }
                catch { }

                if (EPGType == 0)
                {
                    #region EPGType == 0

                    #region grBase
                    // Timeline grid shown, channel-list grid hidden.
                    grBase_Channel.Visibility = Visibility.Visible;
                    grBase_Channel_List.Visibility = Visibility.Hidden;

                    try
                    {
                        // Clearing grEPG also removes the 23 hour labels lb1..lb23, so they are
                        // added back before any program labels.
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

                    //20120909 fix GR-0462	EPG display 他並沒有清除變換Channel之前的EPG資料
                    try
                    {
                        // isDEPGOn is held false while this pass resets and rebuilds the timeline,
                        // and is set true afterwards, including on the error path below.
                        InitWindow.isDEPGOn = false;

                        // If the service now holds fewer events than were drawn, the first
                        // EPGCount labels are blanked, hidden and given the grid background, and
                        // EPGCount restarts at 0. A service missing from EPGData throws on this
                        // line, which logs the error and ends the whole refresh.
                        if (EPGCount > DTVForm.EPGData[inx].Count || EPGChannel != index)
                        {
                            // Only the first EPGCount slots are touched, and null slots are passed
                            // over.
                            for (int j = 0; j < EPGCount; j++)
                            {
                                if (EPGTextBox[j] != null)
                                {
                                    EPGTextBox[j].Content = string.Empty;
                                    EPGTextBox[j].Background = svEPG.Background;
                                    EPGTextBox[j].BorderBrush = Brushes.Transparent;
                                    EPGTextBox[j].Visibility = Visibility.Hidden;
                                }
                            }
                            EPGCount = 0;
                        }
                    }
                    catch (Exception ex)
                    {
                        InitWindow.isDEPGOn = true;
                        InitWindow.MainPanel.WriteErrorMessage("RefEPG error:" + ex.Message);
                        return;
                    }

                    try
                    {
                        SortedDictionary<int, EPG_DATA>.KeyCollection s = DTVForm.EPGData[inx].Keys;
                        // Each entry can add a program label and one filler, so the array must hold
                        // twice the entry count.
                        if (EPGTextBox.Length < DTVForm.EPGData[inx].Count * 2)
                            Array.Resize(ref EPGTextBox, DTVForm.EPGData[inx].Count * 2);

                        // SortedDictionary keys come in ascending order, so labels are built in
                        // key order. The filler logic below compares each label only with the one
                        // built just before it.
                        foreach (int j in s)
                        {
                            try
                            {
                                //20120910 fix GR-0468	EPG ENGLISH 和時間有錯
                                DateTime dtTime = System.Convert.ToDateTime(DTVForm.EPGData[inx][j].LocalDate.ToString() + " " + DTVForm.EPGData[inx][j].LocalTime.ToString(), new System.Globalization.CultureInfo("en-US"));
                                // Shifts the broadcast time by the configured zone offset, parsed
                                // as a TimeSpan. The shift can move an event to another day: 22:30
                                // with an offset of 02:00 becomes 00:30 on the following day,
                                // which raises h by one.
                                dtTime = dtTime.Add(TimeSpan.Parse(InitWindow.TimeZoneOffset));
                                TimeSpan ts = dtTime.TimeOfDay;
                                // TimeOfDay prints as hh:mm:ss, plus a fraction if there is one,
                                // so Ary[0] is the hour and Ary[1] the minute used for the left
                                // edge.
                                string[] Ary = ts.ToString().Split(new Char[] { ':' });
                                DateTime dt = dtTime.Date;
                                // h is the whole-day distance from today to the event's date, and
                                // it serves as the row: 0 for today, 1 for tomorrow, and so on.
                                // Events dated before today give a negative h and are not drawn.
                                ts = dt.Subtract(DateTime.Today);
                                h = ts.Days;

                                if (h >= 0)
                                {
                                    n++;
                                    // Slots are taken in sequence from n, which continues from any
                                    // earlier pass of the service loop.
                                    EPGTextBox[n] = new Label();
                                    EPGTextBox[n].Content = DTVForm.EPGData[inx][j].EventTitle;
                                    // The Tag layout is date#time#duration#title#text#channel.
                                    // EPGSetupForm_MouseEnter and SetScheduleInfo read it back by
                                    // index; a '#' in title or text is written as the full-width
                                    // U+FF03 so those indexes hold. SetScheduleInfo books field 5 as the index into dInfo.
                                    EPGTextBox[n].Tag = dtTime.ToShortDateString() + "#" + dtTime.TimeOfDay + "#" + DTVForm.EPGData[inx][j].DurTime + "#" + DTVForm.EPGData[inx][j].EventTitle.Replace('#', '\uFF03') + "#" + DTVForm.EPGData[inx][j].EventText.Replace('#', '\uFF03') + "#" + index.ToString();
                                    EPGTextBox[n].Visibility = Visibility.Visible;
                                    //20120831 fix GR-0455 GR0125數位頻道列播每小時節目時間不對
                                    EPGTextBox[n].Margin = new Thickness(Convert.ToInt32(Ary[0]) * 120 * iZoom + Convert.ToInt32(Ary[1]) * 2 * iZoom, (40 * h) + 20, 0, 0);
                                    EPGTextBox[n].HorizontalAlignment = HorizontalAlignment.Left;
                                    EPGTextBox[n].VerticalAlignment = VerticalAlignment.Top;
                                    // Label height scales with iZoom, but the 40*h row spacing
                                    // above does not.
                                    EPGTextBox[n].Height = 40 * iZoom;
                                    
                                    // DurTime is read like the start time: its first two ':'
                                    // fields are hours and minutes. Example: 01:30:00 gives width
                                    // 120 + 60 = 180 px. A DurTime with no ':' yields one field,
                                    // so Ary[1] throws, and the catch drops the event after its
                                    // slot was filled but before it joins the grid.
                                    Ary = DTVForm.EPGData[inx][j].DurTime.Split(new Char[] { ':' });
                                    EPGTextBox[n].Width = Convert.ToInt32(Ary[0]) * 120 * iZoom + Convert.ToInt32(Ary[1]) * 2 * iZoom;
                                    
                                    // Both branches set a background, and the Orange border
                                    // assigned after them replaces the Silver one.
                                    if (EPGType == 0)
                                    {
                                        EPGTextBox[n].Background = Brushes.SkyBlue;
                                        EPGTextBox[n].BorderBrush = Brushes.Silver;
                                    }
                                    else
                                    {
                                        EPGTextBox[n].Background = sb;
                                        EPGTextBox[n].Foreground = Brushes.DarkSlateGray;
                                    }
                                    
                                    EPGTextBox[n].BorderThickness = new Thickness(1);
                                    EPGTextBox[n].BorderBrush = Brushes.Orange;
                                    // Only program labels get the hover, leave, drag and
                                    // double-click handlers. The 'No Data' fillers below get none
                                    // of them and carry no Tag, so the handlers that split Tag
                                    // never run on a filler.
                                    EPGTextBox[n].MouseEnter += new MouseEventHandler(EPGSetupForm_MouseEnter);                                        
                                    EPGTextBox[n].MouseLeave += new MouseEventHandler(EPGSetupForm_MouseLeave);
                                    EPGTextBox[n].MouseLeftButtonDown += new MouseButtonEventHandler(EPGSetupForm_MouseDown);
                                    EPGTextBox[n].MouseDoubleClick += new MouseButtonEventHandler(EPGSetupForm_MouseDoubleClick);

                                    grEPG.Children.Add(EPGTextBox[n]);
                                    
                                    // LeftPoint records where the previous label ended. The first
                                    // label only sets it; each later label is compared with it to
                                    // decide whether a filler is needed.
                                    if (LeftPoint == -1)
                                    {
                                        LeftPoint = EPGTextBox[n].Margin.Left + EPGTextBox[n].Width;
                                    }
                                    else
                                    {
                                        // This label starts after the previous one ended, leaving
                                        // a gap on the same line, so a 'No Data' filler spans from
                                        // LeftPoint to this label's left edge. Example: the
                                        // previous program ends at 1920 and this one starts at
                                        // 2040, so the filler sits at 1920 with width 120, and
                                        // LeftPoint then moves to this label's right edge.
                                        if (LeftPoint < EPGTextBox[n].Margin.Left)
                                        {
                                            double aa = EPGTextBox[n].Width;
                                            double bb = EPGTextBox[n].Margin.Left;
                                            n += 1;
                                            EPGTextBox[n] = new Label();
                                            EPGTextBox[n].Content = "No Data";
                                            EPGTextBox[n].Visibility = Visibility.Visible;
                                            // The filler goes on the row of the label that follows
                                            // the gap, with its left edge at LeftPoint converted
                                            // to an int.
                                            EPGTextBox[n].Margin = new Thickness(Convert.ToInt32(LeftPoint), 40 * h + 20, 0, 0);
                                            EPGTextBox[n].HorizontalAlignment = HorizontalAlignment.Left;
                                            EPGTextBox[n].VerticalAlignment = VerticalAlignment.Top;
                                            EPGTextBox[n].Height = 40 * iZoom;
                                            EPGTextBox[n].Width = Convert.ToInt32(bb - LeftPoint);

                                            if (EPGType == 0)
                                            {
                                                EPGTextBox[n].Background = Brushes.SkyBlue;
                                                EPGTextBox[n].BorderBrush = Brushes.Silver;
                                            }
                                            else
                                            {
                                                EPGTextBox[n].Background = sb;
                                                EPGTextBox[n].Foreground = Brushes.DarkSlateGray;
                                            }

                                            EPGTextBox[n].BorderThickness = new Thickness(1);
                                            EPGTextBox[n].BorderBrush = Brushes.Orange;

                                            grEPG.Children.Add(EPGTextBox[n]);

                                            // aa and bb were saved before n advanced, so LeftPoint
                                            // becomes the program label's right edge, not the
                                            // filler's.
                                            LeftPoint = bb + aa;
                                        }
                                        else if (LeftPoint > EPGTextBox[n].Margin.Left)
                                        {
                                            // This label starts left of where the previous one
                                            // ended. That happens when the next day's row begins,
                                            // or when two programs on one row overlap, and a
                                            // filler then covers the row from 0 up to the label's
                                            // left edge. Example: a first program at 06:00 has
                                            // left 720, so the filler spans 0..720.
                                            double aa = EPGTextBox[n].Width;
                                            double bb = EPGTextBox[n].Margin.Left;
                                            n += 1;
                                            EPGTextBox[n] = new Label();
                                            EPGTextBox[n].Content = "No Data";
                                            EPGTextBox[n].Visibility = Visibility.Visible;
                                            // Left edge 0 and width bb make this filler run from
                                            // the start of the row to the program.
                                            EPGTextBox[n].Margin = new Thickness(0, 40 * h + 20, 0, 0);
                                            EPGTextBox[n].HorizontalAlignment = HorizontalAlignment.Left;
                                            EPGTextBox[n].VerticalAlignment = VerticalAlignment.Top;
                                            EPGTextBox[n].Height = 40 * iZoom;
                                            EPGTextBox[n].Width = Convert.ToInt32(bb);

                                            if (EPGType == 0)
                                            {
                                                EPGTextBox[n].Background = Brushes.SkyBlue;
                                                EPGTextBox[n].BorderBrush = Brushes.Silver;
                                            }
                                            else
                                            {
                                                EPGTextBox[n].Background = sb;
                                                EPGTextBox[n].Foreground = Brushes.DarkSlateGray;
                                            }

                                            EPGTextBox[n].BorderThickness = new Thickness(1);
                                            EPGTextBox[n].BorderBrush = Brushes.Orange;

                                            grEPG.Children.Add(EPGTextBox[n]);

                                            // As with the other filler, LeftPoint becomes the
                                            // right edge of the program label, not the filler.
                                            LeftPoint = bb + aa;
                                        }
                                        else
                                        {
                                            // Labels that touch end to start need no filler;
                                            // LeftPoint simply advances.
                                            LeftPoint = EPGTextBox[n].Margin.Left + EPGTextBox[n].Width;
                                        }
                                    }
                                }

                                // Set inside the per-event try, so once any event gets this far
                                // EPGCount holds this service's event count. The reset check on
                                // the next refresh compares against this value.
                                EPGCount = DTVForm.EPGData[inx].Count;
                            }
                            catch
                            {
                                
                            }
                        }
                    }
                    catch { InitWindow.isDEPGOn = true; }

                    // isDEPGOn is set true again after the timeline pass, whether or not the build
                    // succeeded.
                    InitWindow.isDEPGOn = true;
                    #endregion

                    #endregion
                }
                else if (EPGType == 1)
                {
                    #region EPGType == 1

                    // Channel-list layout: one row per channel on the left, with that channel's
                    // programs for EPGDay to the right.
                    grBase_Channel.Visibility = Visibility.Hidden;
                    grBase_Channel_List.Visibility = Visibility.Visible;

                    // The date header uses DateTime.Now while rows are chosen by day distance from
                    // DateTime.Today; both refer to the same calendar day.
                    lbDate_List.Content = DateTime.Now.AddDays(EPGDay).ToShortDateString();
                    
                    // Row offset subtracted from j in each channel label's top. It is 0, so row j
                    // sits at 20 + 40*j.
                    int indY = 0;
                    try
                    {
                        if (InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo.Length > 0)
                        {
                            // The channel column is cleared only on the first service pass, and
                            // its two fixed children, lbWeekBack_List and tbDevice_List, are then
                            // added back.
                            if (i == 0)
                            {
                                grChannel_List.Children.Clear();

                                grChannel_List.Children.Add(lbWeekBack_List);
                                grChannel_List.Children.Add(tbDevice_List);
                            }

                            // One slot per dInfo entry. In the JP mapping branches the slot index
                            // is the mapping position j, not a dInfo index.
                            ChannelTextBox = new Label[InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo.Length];

                            // For JP devices not flagged is1Seq, rows follow a mapping array:
                            // fullseq when bCLFullSegment is set, oneseq otherwise. Each slot j
                            // holds a dInfo index.
                            if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP && !InitWindow.MainPanel.DeviceIs[EPGDeviceID].is1Seq)
                            {
                                if (InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].bCLFullSegment)
                                {
                                    for (int j = 0; j < InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].fullseq.Length; j++)
                                    {
                                        // Slot 0 is always drawn. A later slot holding 0 counts as
                                        // empty and is skipped, and its 40 px row stays blank
                                        // because the top offset still uses j.
                                        if (j <= 0 ? false : InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].fullseq[j] == 0)
                                        {
                                            continue;
                                        }
                                        ChannelTextBox[j] = new Label();
                                        // When CHNum equals LCN, the label reads "CHNum CHName";
                                        // otherwise a dot is inserted before CHNum's last
                                        // character.
                                        if (InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo[InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].fullseq[j]].CHNum == InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo[InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].fullseq[j]].LCN)
                                        {
                                            ChannelTextBox[j].Content = InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo[InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].fullseq[j]].CHNum.ToString() + " " + InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo[InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].fullseq[j]].CHName;
                                        }
                                        else
                                        {
                                            string CHNum = InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo[InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].fullseq[j]].CHNum.ToString();
                                            // Example: a CHNum that prints as 211 becomes "21.1"
                                            // followed by a space and the name. A one-character
                                            // CHNum such as 5 gives ".5".
                                            ChannelTextBox[j].Content = CHNum.Substring(0, CHNum.Length - 1) + "." + CHNum.Substring(CHNum.Length - 1, 1) + " " + InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo[InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].fullseq[j]].CHName;
                                        }
                                        // Rows are 40 px tall and 142 px wide, starting 20 px down
                                        // the column.
                                        ChannelTextBox[j].Margin = new Thickness(0, 20 + (40 * (j - indY)), 0, 0);
                                        ChannelTextBox[j].Width = 142;
                                        ChannelTextBox[j].Height = 40;
                                        ChannelTextBox[j].HorizontalAlignment = HorizontalAlignment.Left;
                                        ChannelTextBox[j].VerticalAlignment = VerticalAlignment.Top;
                                        ChannelTextBox[j].BorderBrush = Brushes.AliceBlue;
                                        ChannelTextBox[j].Foreground = Brushes.White;
                                   
                                        ChannelTextBox[j].BorderThickness = new Thickness(1);
                                        // Tag holds the row position j.
                                        // EPGSetupForm_MouseLeftButtonDown maps it back through
                                        // the same fullseq or oneseq array before switching
                                        // channel.
                                        ChannelTextBox[j].Tag = j;
                                        ChannelTextBox[j].MouseLeftButtonDown += new MouseButtonEventHandler(EPGSetupForm_MouseLeftButtonDown);

                                        grChannel_List.Children.Add(ChannelTextBox[j]);
                                    }
                                }
                                else
                                {
                                    // Same row build as the full-segment branch above, driven by
                                    // oneseq instead.
                                    for (int j = 0; j < InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].oneseq.Length; j++)
                                    {
                                        if (j <= 0 ? false : InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].oneseq[j] == 0)
                                        {
                                            continue;
                                        }
                                        ChannelTextBox[j] = new Label();
                                        if (InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo[InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].oneseq[j]].CHNum == InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo[InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].oneseq[j]].LCN)
                                        {
                                            ChannelTextBox[j].Content = InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo[InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].oneseq[j]].CHNum.ToString() + " " + InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo[InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].oneseq[j]].CHName;
                                        }
                                        else
                                        {
                                            string CHNum = InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo[InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].oneseq[j]].CHNum.ToString();
                                            ChannelTextBox[j].Content = CHNum.Substring(0, CHNum.Length - 1) + "." + CHNum.Substring(CHNum.Length - 1, 1) + " " + InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo[InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].oneseq[j]].CHName;
                                        }

                                        ChannelTextBox[j].Margin = new Thickness(0, 20 + (40 * (j - indY)), 0, 0);
                                        ChannelTextBox[j].Width = 142;
                                        ChannelTextBox[j].Height = 40;
                                        ChannelTextBox[j].HorizontalAlignment = HorizontalAlignment.Left;
                                        ChannelTextBox[j].VerticalAlignment = VerticalAlignment.Top;
                                        ChannelTextBox[j].BorderBrush = Brushes.AliceBlue;
                                        ChannelTextBox[j].Foreground = Brushes.White;
                                      
                                        ChannelTextBox[j].BorderThickness = new Thickness(1);
                                        ChannelTextBox[j].Tag = j;
                                        ChannelTextBox[j].MouseLeftButtonDown += new MouseButtonEventHandler(EPGSetupForm_MouseLeftButtonDown);

                                        grChannel_List.Children.Add(ChannelTextBox[j]);
                                    }
                                }
                            }
                            else
                            {
                                // Outside the JP mapping, row j shows dInfo[j] directly, and its
                                // Tag is that dInfo index.
                                for (int j = 0; j < InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo.Length; j++)
                                {
                                    ChannelTextBox[j] = new Label();
                                    // Here JP devices flagged is1Seq use the CHNum/LCN naming.
                                    // Other countries number rows 1-based by position, so row 0
                                    // reads "1" followed by a space and the name.
                                    if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)
                                    {
                                        if (InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo[j].CHNum == InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo[j].LCN)
                                        {
                                            ChannelTextBox[j].Content = InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo[j].CHNum.ToString() + " " + InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo[j].CHName;
                                        }
                                        else
                                        {
                                            string CHNum = InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo[j].CHNum.ToString();
                                            ChannelTextBox[j].Content = CHNum.Substring(0, CHNum.Length - 1) + "." + CHNum.Substring(CHNum.Length - 1, 1) + " " + InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo[j].CHName;
                                        }
                                    }
                                    else
                                    {
                                        ChannelTextBox[j].Content = (j + 1).ToString() + " " + InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo[j].CHName;
                                    }
                                    ChannelTextBox[j].Margin = new Thickness(0, 20 + (40 * (j - indY)), 0, 0);
                                    ChannelTextBox[j].Width = 142;
                                    ChannelTextBox[j].Height = 40;
                                    ChannelTextBox[j].HorizontalAlignment = HorizontalAlignment.Left;
                                    ChannelTextBox[j].VerticalAlignment = VerticalAlignment.Top;
                                    ChannelTextBox[j].BorderBrush = Brushes.AliceBlue;
                                    ChannelTextBox[j].Foreground = Brushes.White;
                               
                                    ChannelTextBox[j].BorderThickness = new Thickness(1);
                                    ChannelTextBox[j].Tag = j;
                                    ChannelTextBox[j].MouseLeftButtonDown += new MouseButtonEventHandler(EPGSetupForm_MouseLeftButtonDown);

                                    grChannel_List.Children.Add(ChannelTextBox[j]);
                                }
                            }

                            // Grid heights follow the channel count: 40 px per dInfo entry for the
                            // program grid and 20 px more for the channel column. Example: 20
                            // channels give 800 and 820.
                            grEPG_List.Height = InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo.Length * 40;
                            grChannel_List.Height = grEPG_List.Height + 20;

                            // The scrollbar range stops 280 px short of the grid height, for
                            // example 520 with 20 channels. With 7 channels the range is 0.
                            sbChannel_List.Maximum = grEPG_List.Height - 280;
                        }
                    }
                    catch (Exception ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("get channel name error:" + ex.Message);
                    }

                    // PanelForm.EPGTotalCount receives the whole EPGData map. Its result is
                    // compared with EPGCount to decide whether to rebuild.
                    int total = PanelForm.EPGTotalCount(DTVForm.EPGData);
                    try
                    {
                        // Same reset rule as the timeline, over all services. EPGCount = 0 forces
                        // the redraw below.
                        if (EPGCount > total || EPGChannel != index)
                        {
                            EPGCount = 0;
                        }
                    }
                    catch (Exception ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("RefEPG error:" + ex.Message);
                        return;
                    }

                    // The list is rebuilt only when all services hold more events than were last
                    // drawn. Otherwise RefEPG returns and skips any remaining services, so timer
                    // ticks with no new data leave the view untouched.
                    if (EPGCount < total)
                    {
                        // isDEPGOn is false while the list is rebuilt and is set true when the
                        // rebuild ends.
                        InitWindow.isDEPGOn = false;

                        // Program labels are cleared only on the first pass, the same as the
                        // channel column.
                        if (i == 0)
                        {
                            grEPG_List.Children.Clear();
                        }

                        // Fresh array of 40 slots per dInfo entry for this rebuild. n is a local
                        // that starts at -1 on each RefEPG call, so on the first pass the first
                        // label goes into slot 0.
                        EPGTextBox = new Label[InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo.Length * 40];

                        try
                        {
                            // Walks every service in EPGData, not only those on the current
                            // frequency, and places each one on its channel row.
                            SortedDictionary<int, SortedDictionary<int, EPG_DATA>>.KeyCollection sList = DTVForm.EPGData.Keys;

                            foreach (int sl in sList)
                            {
                                if (DTVForm.EPGData.ContainsKey(sl))
                                {
                                    SortedDictionary<int, EPG_DATA>.KeyCollection s = DTVForm.EPGData[sl].Keys;

                                    // Finds this service's row by matching ServiceID, and the last
                                    // match wins. A service on no row is not drawn.
                                    h = -1;
                                    if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP && !InitWindow.MainPanel.DeviceIs[EPGDeviceID].is1Seq)
                                    {
                                        if (InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].bCLFullSegment)
                                        {
                                            for (int j = 0; j < InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].fullseq.Length; j++)
                                            {
                                                if (j <= 0 ? false : InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].fullseq[j] == 0)
                                                {
                                                    continue;
                                                }
                                                if (InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo[InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].fullseq[j]].ServiceID == sl)
                                                {
                                                    h = j;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            for (int j = 0; j < InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].oneseq.Length; j++)
                                            {
                                                if (j <= 0 ? false : InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].oneseq[j] == 0)
                                                {
                                                    continue;
                                                }
                                                if (InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo[InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].oneseq[j]].ServiceID == sl)
                                                {
                                                    h = j;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        for (int j = 0; j < InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo.Length; j++)
                                        {
                                            if (InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo[j].ServiceID == sl)
                                            {
                                                h = j;
                                            }
                                        }
                                    }
                                    if (h == -1) continue;

                                    // Events are taken in key order; only those whose zone-shifted
                                    // date is EPGDay days from today are drawn.
                                    foreach (int j in s)
                                    {
                                        try
                                        {
                                            //20120910 fix GR-0468	EPG ENGLISH 和時間有錯
                                            DateTime dtTime = System.Convert.ToDateTime(DTVForm.EPGData[sl][j].LocalDate.ToString() + " " + DTVForm.EPGData[sl][j].LocalTime.ToString(), new System.Globalization.CultureInfo("en-US"));
                                            dtTime = dtTime.Add(TimeSpan.Parse(InitWindow.TimeZoneOffset));

                                            TimeSpan ts = dtTime.TimeOfDay;
                                            string[] Ary = ts.ToString().Split(new Char[] { ':' });
                                            DateTime dt = dtTime.Date;
                                            ts = dt.Subtract(DateTime.Today);

                                            // Example: with EPGDay 2, an event dated two days from
                                            // today is drawn, and one dated tomorrow is skipped.
                                            if (ts.Days == EPGDay)
                                            {
                                                n++;
                                                EPGTextBox[n] = new Label();
                                                EPGTextBox[n].Content = DTVForm.EPGData[sl][j].EventTitle;

                                                // Field 5 of this Tag is the row h. Outside the JP
                                                // mapping, h equals the dInfo index; in the JP
                                                // branches it is the mapping position.
                                                EPGTextBox[n].Tag = dtTime.ToShortDateString() + "#" + dtTime.TimeOfDay + "#" + DTVForm.EPGData[sl][j].DurTime + "#" + DTVForm.EPGData[sl][j].EventTitle.Replace('#', '\uFF03') + "#" + DTVForm.EPGData[sl][j].EventText.Replace('#', '\uFF03') + "#" + h.ToString();

                                                EPGTextBox[n].Visibility = Visibility.Visible;

                                                // Same horizontal math as the timeline, but the top
                                                // is 40*h with no 20 px offset, so row 0 starts at
                                                // the top of grEPG_List.
                                                EPGTextBox[n].Margin = new Thickness(Convert.ToInt32(Ary[0]) * 120 * iZoom + Convert.ToInt32(Ary[1]) * 2 * iZoom, 40 * h, 0, 0);
                                                EPGTextBox[n].HorizontalAlignment = HorizontalAlignment.Left;
                                                EPGTextBox[n].VerticalAlignment = VerticalAlignment.Top;
                                                EPGTextBox[n].Height = 40 * iZoom;
                                                Ary = DTVForm.EPGData[sl][j].DurTime.Split(new Char[] { ':' });
                                                EPGTextBox[n].Width = Convert.ToInt32(Ary[0]) * 120 * iZoom + Convert.ToInt32(Ary[1]) * 2 * iZoom;
                                                if (EPGType == 0)
                                                {
                                                    EPGTextBox[n].Background = Brushes.SkyBlue;
                                                    EPGTextBox[n].BorderBrush = Brushes.Silver;
                                                }
                                                else
                                                {
                                                    EPGTextBox[n].Background = sb;
                                                    EPGTextBox[n].Foreground = Brushes.DarkSlateGray;
                                                }
                                                EPGTextBox[n].BorderThickness = new Thickness(1);
                                                EPGTextBox[n].BorderBrush = Brushes.Orange;
                                                EPGTextBox[n].MouseEnter += new MouseEventHandler(EPGSetupForm_MouseEnter);
                                                EPGTextBox[n].MouseLeave += new MouseEventHandler(EPGSetupForm_MouseLeave);
                                                EPGTextBox[n].MouseLeftButtonDown += new MouseButtonEventHandler(EPGSetupForm_MouseDown);
                                                EPGTextBox[n].MouseDoubleClick += new MouseButtonEventHandler(EPGSetupForm_MouseDoubleClick);

                                                grEPG_List.Children.Add(EPGTextBox[n]);

                                                // LeftPoint is only initialized here; this view adds
                                                // no 'No Data' fillers.
                                                if (LeftPoint == -1)
                                                {
                                                    LeftPoint = EPGTextBox[n].Margin.Left + EPGTextBox[n].Width;
                                                }
                                            }
                                            // EPGCount tracks the count over all services, so it
                                            // is what the check above compares on the next
                                            // refresh.
                                            EPGCount = total;
                                        }
                                        catch { }
                                    }
                                }
                            }
                        }
                        catch { InitWindow.isDEPGOn = true; }

                        InitWindow.isDEPGOn = true;
                    }
                    else
                    {
                        return;
                    }
                    #endregion
                }
                else if (EPGType == 2)
                {
                    #region EPGType == 2

                    //fix list time line view error
                    grBase_Time.Visibility = Visibility.Visible;
                    // List-view layout: lvChannel lists every channel, and lvProgram lists the
                    // current service's events for EPGDay.
                    grBase_Channel_List.Visibility = Visibility.Hidden;

                    try
                    {
                        if (InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo.Length > 0)
                        {
                            // lvChannel is cleared and refilled, with 1-based numbers and names,
                            // on every pass.
                            lvChannel.Items.Clear();

                            for (int j = 0; j < InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo.Length; j++)
                            {
                                lvChannel.Items.Add(new PanelForm.EPGChannelData { Index = (j + 1), ChannelName = InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo[j].CHName });
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("get channel name error:" + ex.Message);
                    }

                    // isDEPGOn stays false here until the assignment at the end of RefEPG.
                    InitWindow.isDEPGOn = false;

                    lvProgram.Items.Clear();

                    // This lookup sits outside the try below, so a service missing from EPGData
                    // throws out of RefEPG.
                    SortedDictionary<int, EPG_DATA>.KeyCollection s = DTVForm.EPGData[inx].Keys;

                    try
                    {
                        foreach (int j in s)
                        {
                            DateTime dtTime;

                            dtTime = System.Convert.ToDateTime(DTVForm.EPGData[inx][j].LocalDate.ToString() + " " + DTVForm.EPGData[inx][j].LocalTime.ToString(), new System.Globalization.CultureInfo("en-US"));
                            dtTime = dtTime.Add(TimeSpan.Parse(InitWindow.TimeZoneOffset));
                            DateTime dt = dtTime.Date;
                            TimeSpan ts = dt.Subtract(DateTime.Today);

                            // Each matching event becomes one row with its zone-shifted start
                            // time, title and text, in key order.
                            if (ts.Days == EPGDay)
                            {
                                lvProgram.Items.Add(new PanelForm.EPGProgramData
                                {
                                    Time = dtTime.TimeOfDay.ToString(),
                                    ProgramName = DTVForm.EPGData[inx][j].EventTitle,
                                    Description = DTVForm.EPGData[inx][j].EventText
                                });
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("RefEPG error:" + ex.Message);
                    }
                    #endregion
                }
            }
            
            // Final reset of isDEPGOn for the paths that reach the end of the loop; the early
            // returns above skip this line.
            InitWindow.isDEPGOn = true;
        }

        /// <summary>
        /// Channel-row click in the list view tunes to that row's channel. Example: a JP
        /// full-segment row with Tag 3 and fullseq[3] = 7 switches to dInfo entry 7, while outside
        /// the JP mapping, Tag 3 switches to entry 3.
        /// </summary>
        void EPGSetupForm_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (InitWindow.MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP && !InitWindow.MainPanel.DeviceIs[EPGDeviceID].is1Seq)
            {
                if (InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].bCLFullSegment)
                    InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].SwitchChannel(InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].fullseq[Convert.ToInt32((sender as Label).Tag)]);
                else
                    InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].SwitchChannel(InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].oneseq[Convert.ToInt32((sender as Label).Tag)]);
            }
            else
                InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].SwitchChannel(Convert.ToInt32((sender as Label).Tag));
        }

        /// <summary>
        /// Double-clicking a program offers to book it. On Yes, Utility.FindWindow is called with
        /// the dialog caption, and a result of 0 starts ScheduleAgent.exe. After that the recording
        /// is built from the label's Tag.
        /// </summary>
        void EPGSetupForm_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            string str = Utility.GetLanuageString("AddItemFormEPG", "Do you want to add this item to schedule recording?");
            string caption = Utility.GetLanuageString("Confirm", "Confirm");
            if (System.Windows.MessageBox.Show(str, caption, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                int eh = Utility.FindWindow(null, caption);
                if (eh == 0)
                {
                    // ScheduleAgent.exe is launched from the application's startup folder with the
                    // argument " srec"; Process.Start does not wait for it.
                    ProcessStartInfo psi = new ProcessStartInfo(System.Windows.Forms.Application.StartupPath + "\\ScheduleAgent.exe", " srec");
                    Process.Start(psi);
                }
                // The booking runs whether or not the agent was started here.
                SetScheduleInfo((sender as Label).Tag.ToString());
            }
        }

        /// <summary>
        /// Restores the resting background for the current layout. The detail panel keeps the last
        /// hovered program.
        /// </summary>
        void EPGSetupForm_MouseLeave(object sender, MouseEventArgs e)
        {
            if (EPGType == 0)
            {
                (sender as Label).Background = Brushes.SkyBlue;
            }
            else
            {
                (sender as Label).Background = sb;
            }
        }

        /// <summary>
        /// Hover highlight plus detail panel: the date, start time, duration, title and description
        /// are copied from the label's Tag.
        /// </summary>
        void EPGSetupForm_MouseEnter(object sender, MouseEventArgs e)
        {
            if (EPGType == 0)
            {
                (sender as Label).Background = Brushes.Pink;
            }
            else
            {
                (sender as Label).Background = sf;
            }

            // Splitting on '#' yields six fields; this handler uses fields 0 to 4.
            var s = (sender as Label).Tag.ToString().Split(new Char[] { '#' });

            lbDate.Content = s[0];
            lbTime.Content = s[1];
            lbDuration.Content = s[2];
            lbProgram.Content = s[3];
            tbDesc.Text = s[4];

            // The rectangles behind the date, duration and time are shown on hover, and no code in
            // this class hides them again.
            rtDate.Visibility = Visibility.Visible;
            rtDuration.Visibility = Visibility.Visible;
            rtTime.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Drag handler for the window and its program labels. WPF allows DragMove only while the
        /// left button is down, hence the check.
        /// </summary>
        void EPGSetupForm_MouseDown(object sender, MouseButtonEventArgs e)
        {
            //Left button pressed
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        /// <summary>
        /// Applies translated text to the Exit button and the tooltips. In the channel-list layout,
        /// the Up/Down buttons instead get the fixed English texts "Day +" and "Day -".
        /// </summary>
        public void ResetLanguage()
        {
            this.btClose.Content = Utility.GetLanuageString("Exit", "Exit");
            btChannelUp.ToolTip = Utility.GetLanuageString("ChannelUp", "Channel Up");
            btChannelDown.ToolTip = Utility.GetLanuageString("ChannelDown", "Channel Down");

            lbDate.ToolTip = Utility.GetLanuageString("Date", "Date");
            lbTime.ToolTip = Utility.GetLanuageString("Time", "Time");
            lbDuration.ToolTip = Utility.GetLanuageString("EDuration", "Duration of Program");

            if (EPGType == 1)
            {
                btChannelUp.Content = "Day +";
                btChannelUp.ToolTip = "Day +";
                btChannelDown.Content = "Day -";
                btChannelDown.ToolTip = "Day -";
            }
        }

        /// <summary>
        /// Turns a program label's Tag into a ScheduledRecording.RecordItem and passes it to
        /// Scheduled.AddItem, provided the program starts later than now. Parse failures are
        /// logged, and a start that is not in the future shows a message instead.
        /// </summary>
        void SetScheduleInfo(string Tag)
        {
            ScheduledRecording.RecordItem ri = new ScheduledRecording.RecordItem();
            // Tag fields: 0 date, 1 start time, 2 duration, 3 title, 4 text, 5 channel index.
            var tag = Tag.ToString().Split(new Char[] { '#' });

            Scheduled etor = new Scheduled();
            
            try
            {
                // Parses with the current culture, the same culture ToShortDateString used when
                // the Tag was written.
                System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentCulture.ToString());
                DateTime dt = Convert.ToDateTime(tag[0] + " " + tag[1], ci);

                // TimeSpan.Parse("0") is zero, so only starts later than now pass. Example: now
                // 20:00 and a 21:00 start give -1 h, which passes.
                if (DateTime.Now.Subtract(dt) < TimeSpan.Parse("0"))
                {
                    // Source filter and path come from the device information for this device and
                    // tuner.
                    ri.CaptureDeviceName = InitWindow.MainPanel.DevInformation[EPGDeviceID].DigitalInfo[EPGTunerID].SourceFilter;
                    ri.CaptureDevicePath = InitWindow.MainPanel.DevInformation[EPGDeviceID].DigitalInfo[EPGTunerID].SourcePath;
                    ri.CaptureSourceType = ScheduledRecording.CaptureSource.Digital;
                    // Field 5 selects the channel: "4" gives ChannelIndex 4 and a ChannelName of
                    // "5", three spaces, then dInfo[4].CHName.
                    ri.ChannelIndex = Convert.ToInt32(tag[5]);
                    ri.ChannelName = (Convert.ToInt32(tag[5])+1).ToString() + "   " + InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].dInfo[Convert.ToInt32(tag[5])].CHName;

                    // Round-trips through the default string format, which drops any fraction of a
                    // second.
                    ri.StartTime = DateTime.Parse(dt.ToString());

                    try
                    {
                        // A duration with '/' separators is rebuilt with ':' from its first three
                        // parts, so 01/30/00 becomes 01:30:00, or 90 minutes. Any other text goes
                        // to TimeSpan.Parse as it is. A failure logs the error and returns without
                        // booking.
                        if (tag[2].Contains("/"))
                        {
                            string[] ary = tag[2].Split(new Char[] { '/' });
                            ri.Duration = TimeSpan.Parse(ary[0] + ":" + ary[1] + ":" + ary[2]);
                        }
                        else
                        {
                            ri.Duration = TimeSpan.Parse(tag[2]);
                        }
                    }
                    catch (Exception ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("SetScheduleInfo error:" + ex.Message);
                        return;
                    }

                    // The recording format is fixed at DVR_MS. The digital format follows the
                    // tuner's CaptureTS flag: TS when set, Replay otherwise.
                    ri.RecordingFormatIndex = CaptureProfileFormat.DVR_MS;
                    // Example: a 21:00 start with a 01:30:00 duration stops at 22:30.
                    ri.StopTime = ri.StartTime.Add(ri.Duration);

                    //11.01.28 none TVPanel recording error...
                    if (InitWindow.MainPanel.DeviceNow[EPGDeviceID].DTVForm[EPGTunerID].CaptureTS)
                        ri.DigitalFormatIndex = DigitalCaptureFormat.TS;
                    else
                        ri.DigitalFormatIndex = DigitalCaptureFormat.Replay;

                    // The remaining settings are fixed: size, bit rate and frame rate 0, default
                    // quality, SAP audio with the Secondary option, silent mode off, rule SPOnly,
                    // and item index 0. The tuner index is this form's.
                    ri.CaptureWidth = 0;
                    ri.CaptureHeight = 0;
                    ri.RecordingQualityIndex = ScheduledRecording.CaptureQuality.Default;
                    ri.BitRate = 0;
                    ri.FrameRateIndex = 0;
                    ri.AudioIndex = CaptureAudioOption.SAP;
                    ri.SAPIndex = CaptureSAPOption.Secondary;
                    ri.IsSilentMode = false;
                    ri.TunerIndex = EPGTunerID;
                    ri.RuleCode = ScheduledRecording.RecordRule.SPOnly;
                    ri.ItemIndex = 0;

                    // A second Scheduled instance supplies getEndOption for the AddItem call on
                    // etor.
                    Scheduled aaa = new Scheduled();
                    etor.AddItem(false, string.Empty, aaa.getEndOption(), ri);
                }
                else
                {
                    // Shown when the program's start time is not later than now.
                    MessageBox.Show(Utility.GetLanuageString("TimeOverNow", "Cannot accept this item, starting time is too early than now."));
                }
            }
            catch (Exception ex)
            {
                // Any other failure, such as a Tag date that does not parse or a channel index
                // outside dInfo, is logged, and nothing is booked.
                InitWindow.MainPanel.WriteErrorMessage("SetScheduleInfo error: " + ex.Message);
            }
        }
    }
}
