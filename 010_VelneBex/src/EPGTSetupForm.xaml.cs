/*
 * Shows the ATSC program guide of one device and tuner in one of three layouts, chosen by EPGType.
 * Layout 0 is a seven-day grid of the current channel with one row per day. Layout 1 is a one-day
 * grid of every channel with Day + and Day - buttons, and layout 2 is a pair of lists. RefEPG
 * builds each layout from ZALRIMEXForm.EPGData, keyed first by a channel's SourceID and then by
 * event, and shifts every time by InitWindow.TimeZoneOffset. It runs on activation, every ten
 * seconds and after each button. Each program label keeps its details in a '#'-separated Tag,
 * which hovering shows and a double-click turns into a scheduled recording.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using TalviVel;
using TalviVelUtility;
using TalviVel.GC.ATSCType;
using ScheduledRecording;
using Microsoft.Win32;

namespace VelneBex
{
    /// <summary>
    /// EPGTSetupForm.xaml 的互動邏輯
    /// </summary>
    public partial class EPGTSetupForm : System.Windows.Window
    {
       #region Define
        /// <summary>
        /// Index into InitWindow.MainPanel.DeviceNow and its ATSCForm array. RefEPG does nothing
        /// while either value is still -1.
        /// </summary>
        private int EPGDeviceID = -1;
        private int EPGTunerID = -1;
        /// <summary>
        /// Pixel scale of the grids: a program label is 120 * iZoom wide per hour and 2 * iZoom per
        /// minute.
        /// </summary>
        private int iZoom = 1;
        private System.Windows.Controls.Label[] ChannelTextBox;
        public System.Windows.Threading.DispatcherTimer EPGTimer;
        /// <summary>
        /// Background of program labels in the one-day view; sf is their hover colour in that view.
        /// </summary>
        private SolidColorBrush sb = new SolidColorBrush(Color.FromArgb(0xff, 0x8e, 0x8e, 0x8e));
        private SolidColorBrush sf = new SolidColorBrush(Color.FromArgb(0xff, (byte)164, (byte)169, (byte)91));
        /// <summary>
        /// Holds the program labels and No Data fillers of the last pass. Activation reallocates it
        /// to channel count * 40 slots, the one-day view does the same before each redraw, and the
        /// week view grows it when a table needs more.
        /// </summary>
        private Label[] EPGTextBox = new Label[600];
        /// <summary>
        /// Number of entries drawn last. The week view clears old labels when this exceeds the
        /// table's count. The one-day view redraws only while it is below the total, so setting it
        /// to zero forces a redraw.
        /// </summary>
        private int EPGCount;
        /// <summary>
        /// Day offset from today for the one-day view. The day buttons keep it between 0 and 6,
        /// matching the seven day labels.
        /// </summary>
        public int EPGDay;
        public int EPGType;
        /// <summary>
        /// Channel index that RefEPG read last. A different ChannelNow on the next pass counts as a
        /// channel change, and SetScheduleInfo falls back to this value outside the one-day view.
        /// </summary>
        private int EPGChannel = -1;
       #endregion

        #region Construtor
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="device"></param>
        public EPGTSetupForm(int device, int index)
        {

            this.InitializeComponent();

            // These select the tuner form at
            // InitWindow.MainPanel.DeviceNow[device].ATSCForm[index], which every handler here
            // reads.
            EPGDeviceID = device;
            EPGTunerID = index;
            // The main panel's Win32 handle becomes this WPF window's owner, so the guide stays
            // above the panel.
            WindowInteropHelper parent = new WindowInteropHelper(this);
            parent.Owner = InitWindow.MainPanel.Handle;
            //解決重複視窗顯示的問題
            this.MouseDown += new MouseButtonEventHandler(EPGSetupForm_MouseDown);
            // Activated rebuilds the label array, redraws and restarts the timer, so the guide is
            // refreshed each time the window comes to the front.
            this.Activated += new EventHandler(EPGSetupForm_Activated);
            this.btClose.Click += new RoutedEventHandler(btClose_Click);
            this.btChannelUp.Click += new RoutedEventHandler(btChannelUp_Click);
            this.btChannelDown.Click += new RoutedEventHandler(btChannelDown_Click);
            this.EPGTimer = new System.Windows.Threading.DispatcherTimer();
            // While running, the timer redraws every ten seconds; Activated starts it and
            // btClose_Click stops it.
            this.EPGTimer.Interval = new TimeSpan(0, 0, 10);
            this.EPGTimer.Tick += new EventHandler(EPGTimer_Tick);


            //List
            this.sbTime_List.Scroll += new System.Windows.Controls.Primitives.ScrollEventHandler(sbTime_List_Scroll);
            this.sbChannel_List.Scroll += new System.Windows.Controls.Primitives.ScrollEventHandler(sbChannel_List_Scroll);
            this.svEPG_List.ScrollChanged += new System.Windows.Controls.ScrollChangedEventHandler(svEPG_List_ScrollChanged);
            this.svChannel_List.ScrollChanged += new System.Windows.Controls.ScrollChangedEventHandler(svChannel_List_ScrollChanged);
            this.btSwitchEPG.Click += new RoutedEventHandler(btSwitchEPG_Click);

            // EPGType is still 0 at this point, so OEM builds always open in the one-day view and
            // have no switch button.
            if (InitWindow.MainPanel.isOEM)
            {
                this.btSwitchEPG.Visibility = Visibility.Hidden;
                this.EPGType = 1;
            }


            
            // The week view labels its seven day rows with today and the next six dates, each
            // followed by the localized weekday name. The one-day view instead darkens the header
            // boxes and disables Day -, because EPGDay starts at 0.
            if (this.EPGType == 0)
            {
                DateTime dt = DateTime.Today;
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
                this.lbDate.Foreground = System.Windows.Media.Brushes.White;
                this.lbDuration.Foreground = this.lbDate.Foreground;
                this.lbTime.Foreground = this.lbDate.Foreground;
                this.lbProgram.Foreground = System.Windows.Media.Brushes.Navy;

                SolidColorBrush sb = new SolidColorBrush(Color.FromArgb(0xff, 0x4a, 0x4a, 0x4a));
                this.rtDate.Fill = sb;
                this.rtDuration.Fill = sb;
                this.rtTime.Fill = sb;

                this.btChannelDown.IsEnabled = false;
            }
            this.ChangeFontSize();
        }

        /// <summary>
        /// 解析度修改時，修改字型大小
        /// </summary>
        private void ChangeFontSize()
        {
            // Fixed sizes are set whatever the screen resolution: 16 for lb1 to lb23, the list
            // headers and the detail labels, and 12 for day labels, lists, description and
            // buttons.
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



            
            
            
            
            //List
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
            this.lbDate.FontSize = 16;
            this.tbDesc.FontSize = 12;
            this.lbProgram.FontSize = 16;
            this.lbTime.FontSize = 16;
            this.lbDuration.FontSize = 16;


            this.btClose.FontSize = 12;
            this.btChannelUp.FontSize = 12;
            this.btChannelDown.FontSize = 12;
            this.btSwitchEPG.FontSize = 12;
            
        }
       #endregion
        
       #region Button Event
       private void btSwitchEPG_Click(object sender, RoutedEventArgs e)
        {
           // Switching to the one-day view always starts at today with Day - disabled; switching
           // back keeps EPGDay as it is. EPGCount is zeroed either way, so the next pass redraws
           // from scratch.
           if (this.EPGType == 0)
           {
               this.EPGType = 1;
               this.EPGDay = 0;
               this.btChannelDown.IsEnabled = false;
               this.btChannelUp.IsEnabled = true;
               this.EPGCount = 0;
               this.RefEPG();
           }
           else if (this.EPGType == 1)
           {
               this.EPGType = 0;
               this.btChannelDown.IsEnabled = true;
               this.btChannelUp.IsEnabled = true;
               this.EPGCount = 0;
               this.RefEPG();
           }
        }
       
       #region List
       void svChannel_List_ScrollChanged(object sender, ScrollChangedEventArgs e)
       {
           if (e.VerticalChange != 0)
           {
               // The channel column and the program grid scroll together, and the vertical
               // scrollbar follows the grid. The VerticalChange test ends the echo: scrolling the
               // other viewer to the offset it already has changes nothing, so the calls do not
               // bounce back and forth.
               this.sbChannel_List.Value = this.svEPG_List.VerticalOffset;
               this.svEPG_List.ScrollToVerticalOffset(this.svChannel_List.VerticalOffset);
           }
       }

       void svEPG_List_ScrollChanged(object sender, ScrollChangedEventArgs e)
       {
           if (e.VerticalChange != 0)
           {
               this.sbChannel_List.Value = this.svEPG_List.VerticalOffset;
               this.svChannel_List.ScrollToVerticalOffset(this.svEPG_List.VerticalOffset);
           }

           if (e.HorizontalChange != 0)
           {
               // A horizontal scroll of the grid moves the time header and the horizontal
               // scrollbar with it.
               this.sbTime_List.Value = this.svEPG_List.HorizontalOffset;
               this.svTime_List.ScrollToHorizontalOffset(this.svEPG_List.HorizontalOffset);
           }
       }


       void sbChannel_List_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
       {
           // Dragging a scrollbar moves both viewers it controls. Their ScrollChanged handlers
           // then set the bar back to the same value.
           this.svEPG_List.ScrollToVerticalOffset(this.sbChannel_List.Value);
           this.svChannel_List.ScrollToVerticalOffset(this.sbChannel_List.Value);
           
       }

       void sbTime_List_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
       {
           this.svEPG_List.ScrollToHorizontalOffset(this.sbTime_List.Value);
           this.svTime_List.ScrollToHorizontalOffset(this.sbTime_List.Value);
       }
       #endregion
       private void btChannelDown_Click(object sender, RoutedEventArgs e)
       {
           try
           {
               // In the week view this button tunes the tuner form one channel down and redraws
               // for the new channel; in the one-day view it moves one day back.
               if (this.EPGType == 0)
               {
                   if (InitWindow.MainPanel.DeviceNow[this.EPGDeviceID].ATSCForm[this.EPGTunerID] != null)
                   {
                       InitWindow.MainPanel.DeviceNow[this.EPGDeviceID].ATSCForm[this.EPGTunerID].ChannelDown();
                       this.EPGCount = 0;
                       this.RefEPG();
                   }
               }
               else
               {
                   this.EPGDay--;
                   // Stepping back from 1 to 0 disables Day -. Any other step back enables Day +
                   // again; for example, from 6 the button gives 5 and Day + becomes usable.
                   if (this.EPGDay == 0)
                   {
                       this.btChannelDown.IsEnabled = false;
                   }
                   else if (this.EPGDay < 7)
                   {
                       this.btChannelUp.IsEnabled = true;
                   }
                   this.EPGCount = 0;
                   this.RefEPG();
               }
           }
           catch(Exception ex)
           {
               InitWindow.MainPanel.WriteErrorMessage("btChannelDown_Click error:" + ex.Message);
           }
       }

       private void btChannelUp_Click(object sender, RoutedEventArgs e)
       {
           try
           {
               if (this.EPGType == 0)
               {
                   if (InitWindow.MainPanel.DeviceNow[this.EPGDeviceID].ATSCForm[this.EPGTunerID] != null)
                   {
                       InitWindow.MainPanel.DeviceNow[this.EPGDeviceID].ATSCForm[this.EPGTunerID].ChannelUp();
                       this.EPGCount = 0;
                       this.RefEPG();
                   }
               }
               else
               {
                   // Day + mirrors Day -: reaching 6 disables Day +, and any smaller positive day
                   // enables Day -. Together the two buttons keep EPGDay between 0 and 6.
                   this.EPGDay++;
                   if (this.EPGDay >= 6)
                   {
                       this.btChannelUp.IsEnabled = false;
                   }
                   else if (this.EPGDay > 0)
                   {
                       this.btChannelDown.IsEnabled = true;
                   }
                   this.EPGCount = 0;
                   this.RefEPG();
               }
           }
           catch(Exception ex)
           {
               InitWindow.MainPanel.WriteErrorMessage("btChannelUp_Click error:" + ex.Message);
           }
       }

        private void btClose_Click(object sender, RoutedEventArgs e)
        {
                // Closing only hides the window. The timer stops and the view is reset to today,
                // so the next showing starts there.
                this.Hide();
                this.EPGTimer.IsEnabled = false;
                this.EPGDay = 0;
                this.btChannelDown.IsEnabled = false;
                this.btChannelUp.IsEnabled = true;
                this.EPGCount = 0;
                this.RefEPG();
        }
        #endregion

        #region Timer Event
        /// <summary>
        /// EPG Flash
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EPGTimer_Tick(object sender, EventArgs e)
        {
            this.RefEPG();
        }

        private void EPGSetupForm_Activated(object sender, EventArgs e)
        {
            try
            {
                // Each activation gives 40 label slots per channel. If the tuner form lookup
                // throws, the empty catch keeps the old array.
                this.EPGTextBox = new Label[InitWindow.MainPanel.DeviceNow[this.EPGDeviceID].ATSCForm[this.EPGTunerID].tInfo.Length * 40];
            }
            catch
            {
            }
            this.RefEPG();
            this.EPGTimer.IsEnabled = true;

            // Device and tuner are shown 1-based, so device 0, tuner 1 gives "#1 Digital #2", with
            // Digital localized.
            this.tbDevice.Text = "#" + (EPGDeviceID + 1).ToString() + " "+ Utility.GetLanuageString("Digital","Digital") +" #" + (EPGTunerID + 1).ToString();
            this.tbDevice_List.Text = this.tbDevice.Text;
        }

        /// <summary>
        /// 重繪EPG
        /// </summary>
        private void RefEPG()
        {
            // Until the constructor has set a device and tuner there is nothing to read.
            if(EPGDeviceID == -1 || EPGTunerID == -1)
                return;

            #region flash epg
            // PSIP is the SourceID of the current channel and selects its entry table. In the week
            // view x counts program labels and day is the row. In the one-day view x is the
            // channel row and day counts labels. LastX is the right edge of the last label placed,
            // or -1 before the first.
            int PSIP = 0,x = -1,day=-1;
            double LastX = -1;
            try
            {
                // If any lookup fails, the catch leaves PSIP at 0. grProgram is shown once the
                // table has entries and is not hidden again here.
                PSIP = Convert.ToInt32(InitWindow.MainPanel.DeviceNow[this.EPGDeviceID].ATSCForm[this.EPGTunerID].tInfo[InitWindow.MainPanel.DeviceNow[this.EPGDeviceID].ATSCForm[this.EPGTunerID].ChannelNow].SourceID);
                this.EPGChannel = InitWindow.MainPanel.DeviceNow[this.EPGDeviceID].ATSCForm[this.EPGTunerID].ChannelNow;
                if (ZALRIMEXForm.EPGData[PSIP].Count > 0)
                {
                    this.grProgram.Visibility = Visibility.Visible;
                }
            }
            catch { }
            #endregion


            #region flash epg
            if (this.EPGType == 0)
            {
                this.grBase_Channel.Visibility = Visibility.Visible;
                this.grBase_Channel_List.Visibility = Visibility.Hidden;

                #region clear epg
                try
                {
                    // Removes the labels of earlier passes and puts back the fixed labels lb1 to
                    // lb23, so each pass draws onto the same base.
                    this.grEPG.Children.Clear();
                    this.grEPG.Children.Add(this.lb1);
                    this.grEPG.Children.Add(this.lb2);
                    this.grEPG.Children.Add(this.lb3);
                    this.grEPG.Children.Add(this.lb4);
                    this.grEPG.Children.Add(this.lb5);
                    this.grEPG.Children.Add(this.lb6);
                    this.grEPG.Children.Add(this.lb7);
                    this.grEPG.Children.Add(this.lb8);
                    this.grEPG.Children.Add(this.lb9);
                    this.grEPG.Children.Add(this.lb10);
                    this.grEPG.Children.Add(this.lb11);
                    this.grEPG.Children.Add(this.lb12);
                    this.grEPG.Children.Add(this.lb13);
                    this.grEPG.Children.Add(this.lb14);
                    this.grEPG.Children.Add(this.lb15);
                    this.grEPG.Children.Add(this.lb16);
                    this.grEPG.Children.Add(this.lb17);
                    this.grEPG.Children.Add(this.lb18);
                    this.grEPG.Children.Add(this.lb19);
                    this.grEPG.Children.Add(this.lb20);
                    this.grEPG.Children.Add(this.lb21);
                    this.grEPG.Children.Add(this.lb22);
                    this.grEPG.Children.Add(this.lb23);
                }
                catch { }
                #endregion

                #region draw epg
                try
                {
                    // isTEPGOn stays false while labels are rebuilt. It is set true again on every
                    // way out below, including both error paths.
                    InitWindow.isTEPGOn = false;
                    #region re new or close epg program
                    // When the table now has fewer entries than the last pass drew, or the channel
                    // has changed, the old labels are blanked and hidden and the count restarts at
                    // 0.
                    if (this.EPGCount > ZALRIMEXForm.EPGData[PSIP].Count || this.EPGChannel != InitWindow.MainPanel.DeviceNow[this.EPGDeviceID].ATSCForm[this.EPGTunerID].ChannelNow)
                    {
                        for (int i = 0; i < this.EPGCount; i++)
                        {
                            if (this.EPGTextBox[i] != null)
                            {
                                this.EPGTextBox[i].Content = string.Empty;
                                this.EPGTextBox[i].Background = this.svEPG.Background;
                                this.EPGTextBox[i].BorderBrush = System.Windows.Media.Brushes.Transparent;
                                this.EPGTextBox[i].Visibility = Visibility.Hidden;

                            }
                        }
                        this.EPGCount = 0;
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    InitWindow.isTEPGOn = true;
                    InitWindow.MainPanel.WriteErrorMessage("RefEPG error:" + ex.Message);
                    return;
                }
                try
                {
                    
                    #region for epg event
                    // Each entry can add a program label and one filler, so the array must hold
                    // twice the entry count.
                    if (this.EPGTextBox.Length < ZALRIMEXForm.EPGData[PSIP].Count * 2)
                    {
                        Array.Resize(ref this.EPGTextBox, ZALRIMEXForm.EPGData[PSIP].Count * 2);
                    }
                    // Entries are laid out in key order. Each entry's LocalDate and LocalTime are
                    // read as en-US text, so they must be in that format whatever the user's
                    // culture.
                    foreach (int key in ZALRIMEXForm.EPGData[PSIP].Keys)
                    {
                        string CultureInfos = "en-US";
                        System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(CultureInfos);
                        DateTime dt = Convert.ToDateTime(ZALRIMEXForm.EPGData[PSIP][key].LocalDate + " " + ZALRIMEXForm.EPGData[PSIP][key].LocalTime, ci);

                        // The offset string is parsed as a TimeSpan and can move an entry across
                        // midnight. Example: 22:30 with offset "03:00" becomes 01:30 on the next
                        // day, one row lower.
                        dt = dt.Add(TimeSpan.Parse(InitWindow.TimeZoneOffset));

                        // TimeOfDay prints as hh:mm:ss, so ps[0] is the hour and ps[1] the minute;
                        // seconds play no part in placement.
                        string[] ps = dt.TimeOfDay.ToString().Split(':');

                        // day is the row: 0 for today, 1 for tomorrow. Entries before today give a
                        // negative value and are skipped.
                        day = dt.Date.Subtract(DateTime.Today).Days;
                        if (day >= 0)
                        {
                            x++;

                            this.EPGTextBox[x] = new System.Windows.Controls.Label();
                            this.EPGTextBox[x].Content = ZALRIMEXForm.EPGData[PSIP][key].ChannelDescriptor;
                            // The Tag holds date#time#duration#name#name#day. MouseEnter reads
                            // fields 0 to 4 and SetScheduleInfo reads 0 to 2, so the field order
                            // must not change. The date comes from ToShortDateString, so it uses
                            // the current culture. A '#' in the name is written as the full-width
                            // U+FF03, so it adds no field.
                            this.EPGTextBox[x].Tag = dt.ToShortDateString() + "#" + dt.TimeOfDay + "#" + ZALRIMEXForm.EPGData[PSIP][key].DurTime + "#" + ZALRIMEXForm.EPGData[PSIP][key].ChannelDescriptor.Replace('#', '\uFF03') + "#" + ZALRIMEXForm.EPGData[PSIP][key].ChannelDescriptor.Replace('#', '\uFF03') + "#" + day.ToString();
                            this.EPGTextBox[x].Visibility = Visibility.Visible;
                            // The left edge comes from the start time and the top from the day
                            // row. Example: 20:30 on day 2 at zoom 1 gives Left 20 * 120 + 30 * 2
                            // = 2460 and Top 40 * 2 + 20 = 100.
                            this.EPGTextBox[x].Margin = new Thickness((Convert.ToInt32(ps[0])*120*iZoom)+(Convert.ToInt32(ps[1])*2*iZoom),(40*day)+20, 0, 0);
                            this.EPGTextBox[x].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            this.EPGTextBox[x].VerticalAlignment = System.Windows.VerticalAlignment.Top;
                            this.EPGTextBox[x].Height = 40*iZoom;
                            ps = ZALRIMEXForm.EPGData[PSIP][key].DurTime.Split(':');
                            // The width uses the same scale, from DurTime: 01:30 gives 120 + 60 =
                            // 180, so a label starting at 2460 ends at 2640.
                            this.EPGTextBox[x].Width = (Convert.ToInt32(ps[0]) * 120 * iZoom) + (Convert.ToInt32(ps[1]) * 2 * iZoom);
                            if (this.EPGType == 0)
                            {
                                this.EPGTextBox[x].Background = System.Windows.Media.Brushes.SkyBlue;
                                this.EPGTextBox[x].BorderBrush = System.Windows.Media.Brushes.Silver;
                            }
                            else
                            {
                                this.EPGTextBox[x].Background = this.sb;
                                this.EPGTextBox[x].Foreground = System.Windows.Media.Brushes.DarkSlateGray;
                            }
                            this.EPGTextBox[x].BorderThickness = new Thickness(1);
                            this.EPGTextBox[x].BorderBrush = System.Windows.Media.Brushes.Orange;
                            // Only program labels get these handlers. The No Data fillers below
                            // have no Tag, so hovering and double-clicking never reach them.
                            this.EPGTextBox[x].MouseEnter += new System.Windows.Input.MouseEventHandler(EPGSetupForm_MouseEnter);
                            this.EPGTextBox[x].MouseLeave += new System.Windows.Input.MouseEventHandler(EPGSetupForm_MouseLeave);
                            this.EPGTextBox[x].MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(EPGSetupForm_MouseDown);
                            this.EPGTextBox[x].MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(EPGSetupForm_MouseDoubleClick);
                            this.grEPG.Children.Add(this.EPGTextBox[x]);

                            // LastX records where the last label ended, so any gap in a row gets a
                            // No Data filler. Example: the previous label ended at 2640 and this
                            // one starts at 2760. A filler 120 wide is added from 2640, and LastX
                            // moves to this label's end.
                            if (LastX == -1)
                            {
                                LastX = this.EPGTextBox[x].Margin.Left + this.EPGTextBox[x].Width;
                            }
                            else
                            {
                                if (LastX < this.EPGTextBox[x].Margin.Left)
                                {
                                    double Z = this.EPGTextBox[x].Width;
                                    double Y = this.EPGTextBox[x].Margin.Left;
                                    x++;
                                    this.EPGTextBox[x] = new System.Windows.Controls.Label();
                                    this.EPGTextBox[x].Content = "No Data";
                                    this.EPGTextBox[x].Visibility = Visibility.Visible;
                                    this.EPGTextBox[x].Margin = new Thickness(Convert.ToInt32(LastX), (40 * day) + 20, 0, 0);
                                    this.EPGTextBox[x].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                    this.EPGTextBox[x].VerticalAlignment = System.Windows.VerticalAlignment.Top;
                                    this.EPGTextBox[x].Height = 40 * iZoom;
                                    this.EPGTextBox[x].Width = Convert.ToInt32(Y - LastX);
                                    if (this.EPGType == 0)
                                    {
                                        this.EPGTextBox[x].Background = System.Windows.Media.Brushes.SkyBlue;
                                        this.EPGTextBox[x].BorderBrush = System.Windows.Media.Brushes.Silver;
                                    }
                                    else
                                    {
                                        this.EPGTextBox[x].Background = this.sb;
                                        this.EPGTextBox[x].Foreground = System.Windows.Media.Brushes.DarkSlateGray;
                                    }
                                    this.EPGTextBox[x].BorderThickness = new Thickness(1);
                                    this.EPGTextBox[x].BorderBrush = System.Windows.Media.Brushes.Orange;
                                    this.grEPG.Children.Add(this.EPGTextBox[x]);
                                    LastX = Y + Z;
                                }
                                else if (LastX > this.EPGTextBox[x].Margin.Left)
                                {
                                    // A start before LastX, as when the next day's row begins,
                                    // gets a filler from the left edge to that start. Example:
                                    // 06:00 on the next row starts at 720 while LastX is 2640, so
                                    // a filler from 0 to 720 is added.
                                    double Z = this.EPGTextBox[x].Width;
                                    double Y = this.EPGTextBox[x].Margin.Left;
                                    x++;
                                    this.EPGTextBox[x] = new System.Windows.Controls.Label();
                                    this.EPGTextBox[x].Content = "No Data";
                                    this.EPGTextBox[x].Visibility = Visibility.Visible;
                                    this.EPGTextBox[x].Margin = new Thickness(0, (40 * day) + 20, 0, 0);
                                    this.EPGTextBox[x].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                    this.EPGTextBox[x].VerticalAlignment = System.Windows.VerticalAlignment.Top;
                                    this.EPGTextBox[x].Height = 40 * iZoom;
                                    this.EPGTextBox[x].Width = Convert.ToInt32(Y);
                                    if (this.EPGType == 0)
                                    {
                                        this.EPGTextBox[x].Background = System.Windows.Media.Brushes.SkyBlue;
                                        this.EPGTextBox[x].BorderBrush = System.Windows.Media.Brushes.Silver;
                                    }
                                    else
                                    {
                                        this.EPGTextBox[x].Background = this.sb;
                                        this.EPGTextBox[x].Foreground = System.Windows.Media.Brushes.DarkSlateGray;
                                    }
                                    this.EPGTextBox[x].BorderThickness = new Thickness(1);
                                    this.EPGTextBox[x].BorderBrush = System.Windows.Media.Brushes.Orange;
                                    this.grEPG.Children.Add(this.EPGTextBox[x]);
                                    LastX = Y + Z;
                                }
                                else
                                {
                                    // A label that starts exactly at LastX needs no filler.
                                    LastX = this.EPGTextBox[x].Margin.Left + this.EPGTextBox[x].Width;
                                }
                            }
                        }
                        // EPGCount ends as the table's full count, past entries included. The
                        // clear test compares against this value on the next pass.
                        this.EPGCount = ZALRIMEXForm.EPGData[PSIP].Count;
                    }
                    #endregion
                }
                catch { InitWindow.isTEPGOn = true; }
                InitWindow.isTEPGOn = true;
                #endregion
            }
            else if (this.EPGType == 1)
            {
                // One-day view: the left column lists every channel of the tuner, and the grid has
                // one 40-pixel row per channel.
                this.grBase_Channel.Visibility = Visibility.Hidden;
                this.grBase_Channel_List.Visibility = Visibility.Visible;

                // The header date is today plus EPGDay, in the user's short date format.
                this.lbDate_List.Content = System.DateTime.Now.AddDays(this.EPGDay).ToShortDateString();

                #region List
                try
                {
                    
                    if (InitWindow.MainPanel.DeviceNow[this.EPGDeviceID].ATSCForm[this.EPGTunerID].tInfo.Length > 0)
                    {
                        
                        // The channel column is rebuilt on every pass. Its two fixed labels stay,
                        // and each channel gets a label "n name", with n 1-based and the channel's
                        // index in Tag for the click handler to tune.
                        this.grChannel_List.Children.Clear();
                        this.grChannel_List.Children.Add(this.lbWeekBack_List);
                        this.grChannel_List.Children.Add(this.tbDevice_List);
                        this.ChannelTextBox = new System.Windows.Controls.Label[InitWindow.MainPanel.DeviceNow[this.EPGDeviceID].ATSCForm[this.EPGTunerID].tInfo.Length];
                        for (int i = 0; i < InitWindow.MainPanel.DeviceNow[this.EPGDeviceID].ATSCForm[this.EPGTunerID].tInfo.Length; i++)
                        {
                            this.ChannelTextBox[i] = new System.Windows.Controls.Label();
                            this.ChannelTextBox[i].Content = (i + 1).ToString() + " " + InitWindow.MainPanel.DeviceNow[this.EPGDeviceID].ATSCForm[this.EPGTunerID].tInfo[i].CHName;
                            this.ChannelTextBox[i].Margin = new Thickness(0, 20 + (40*i), 0, 0);
                            this.ChannelTextBox[i].Width = 142;
                            this.ChannelTextBox[i].Height = 40;
                            this.ChannelTextBox[i].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            this.ChannelTextBox[i].VerticalAlignment = System.Windows.VerticalAlignment.Top;
                            this.ChannelTextBox[i].BorderBrush = System.Windows.Media.Brushes.AliceBlue;
                            this.ChannelTextBox[i].Foreground = System.Windows.Media.Brushes.White;
                            this.ChannelTextBox[i].BorderThickness = new Thickness(1);
                            this.ChannelTextBox[i].Tag = i;
                            this.ChannelTextBox[i].MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(EPGSetupForm_MouseLeftButtonDown);
                            this.grChannel_List.Children.Add(this.ChannelTextBox[i]);
                        }

                        // Example: 10 channels give a grid 400 high, a channel column 420 high and
                        // a scrollbar maximum of 120.
                        this.grEPG_List.Height = InitWindow.MainPanel.DeviceNow[this.EPGDeviceID].ATSCForm[this.EPGTunerID].tInfo.Length * 40;
                        this.grChannel_List.Height = this.grEPG_List.Height + 20;
                        this.sbChannel_List.Maximum = this.grEPG_List.Height - 280;
                    }

                    

                }
                catch (Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("get channel name error:" + ex.Message);
                }
                #endregion 

                #region draw epg
                // total counts the entries of every table in EPGData, not only the current
                // channel's.
                int total = PanelForm.EPGTotalCount(ZALRIMEXForm.EPGData);
                try
                {
                    
                        #region re new or close epg program
                        // A smaller total or a channel change zeroes EPGCount, which forces the
                        // redraw below.
                        if (this.EPGCount > total || this.EPGChannel != InitWindow.MainPanel.DeviceNow[this.EPGDeviceID].ATSCForm[this.EPGTunerID].ChannelNow)
                        {
                            this.EPGCount = 0;
                        }
                        #endregion
                }
                catch (Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("RefEPG error:" + ex.Message);
                    return;
                }

                    // The grid is redrawn only while EPGCount is below total. A finished pass sets
                    // EPGCount to total, so timer ticks draw again only when entries are added,
                    // the channel changes or a button zeroes the count.
                    if (this.EPGCount < total)
                    {
                        InitWindow.isTEPGOn = false;
                        this.grEPG_List.Children.Clear();
                        // A fresh array of channel count * 40 slots replaces the old labels, which
                        // the grid no longer holds after the Clear.
                        this.EPGTextBox = new Label[InitWindow.MainPanel.DeviceNow[this.EPGDeviceID].ATSCForm[this.EPGTunerID].tInfo.Length * 40];
                        #region for epg event
                        try
                        {

                            foreach (int PSINum in ZALRIMEXForm.EPGData.Keys)
                            {
                                if (ZALRIMEXForm.EPGData.ContainsKey(PSINum))
                                {
                                    // This finds the row of the channel whose SourceID matches the
                                    // table. A table on no row of this tuner is not drawn.
                                    x = -1;
                                    for (int i = 0; i < InitWindow.MainPanel.DeviceNow[this.EPGDeviceID].ATSCForm[this.EPGTunerID].tInfo.Length; i++)
                                    {
                                        // A later match replaces an earlier one, so channels that
                                        // share a SourceID all use the row of the last of them.
                                        if (InitWindow.MainPanel.DeviceNow[this.EPGDeviceID].ATSCForm[this.EPGTunerID].tInfo[i].SourceID == PSINum)
                                            x = i;
                                    }
                                    if (x == -1) continue;

                                    foreach (int key in ZALRIMEXForm.EPGData[PSINum].Keys)
                                    {
                                        string CultureInfos = "en-US";
                                        System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(CultureInfos);
                                        DateTime dt = Convert.ToDateTime(ZALRIMEXForm.EPGData[PSINum][key].LocalDate + " " + ZALRIMEXForm.EPGData[PSINum][key].LocalTime, ci);

                                        dt = dt.Add(TimeSpan.Parse(InitWindow.TimeZoneOffset));

                                        string[] ps = dt.TimeOfDay.ToString().Split(':');

                                        // Only entries whose shifted date is today plus EPGDay are
                                        // drawn; the rest of the table is passed over.
                                        if (dt.Date.Subtract(DateTime.Today).Days == this.EPGDay)
                                        {
                                            // In this view day starts at -1 from its declaration,
                                            // so the first label goes into slot 0.
                                            day++;
                                            this.EPGTextBox[day] = new System.Windows.Controls.Label();
                                            this.EPGTextBox[day].Content = ZALRIMEXForm.EPGData[PSINum][key].ChannelDescriptor;
                                            // Field 4 of this Tag is empty, so MouseEnter leaves
                                            // the description empty. SetScheduleInfo finds date,
                                            // time and duration at fields 0 to 2 and the channel
                                            // row at field 5.
                                            this.EPGTextBox[day].Tag = dt.ToShortDateString() + "#" + dt.TimeOfDay + "#" + ZALRIMEXForm.EPGData[PSINum][key].DurTime + "#" + ZALRIMEXForm.EPGData[PSINum][key].ChannelDescriptor.Replace('#', '\uFF03') + "##" + x.ToString();
                                            this.EPGTextBox[day].Visibility = Visibility.Visible;
                                            // The horizontal scale matches the week view, but the
                                            // top is the channel row with no header offset: row 3
                                            // gives Top 120.
                                            this.EPGTextBox[day].Margin = new Thickness((Convert.ToInt32(ps[0]) * 120 * iZoom) + (Convert.ToInt32(ps[1]) * 2 * iZoom), 40 * x, 0, 0);
                                            this.EPGTextBox[day].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                            this.EPGTextBox[day].VerticalAlignment = System.Windows.VerticalAlignment.Top;
                                            this.EPGTextBox[day].Height = 40 * iZoom;
                                            ps = ZALRIMEXForm.EPGData[PSINum][key].DurTime.Split(':');
                                            this.EPGTextBox[day].Width = (Convert.ToInt32(ps[0]) * 120 * iZoom) + (Convert.ToInt32(ps[1]) * 2 * iZoom);
                                            if (this.EPGType == 0)
                                            {
                                                this.EPGTextBox[day].Background = System.Windows.Media.Brushes.SkyBlue;
                                                this.EPGTextBox[day].BorderBrush = System.Windows.Media.Brushes.Silver;
                                            }
                                            else
                                            {
                                                this.EPGTextBox[day].Background = this.sb;
                                                this.EPGTextBox[day].Foreground = System.Windows.Media.Brushes.DarkSlateGray;
                                            }
                                            this.EPGTextBox[day].BorderThickness = new Thickness(1);
                                            this.EPGTextBox[day].BorderBrush = System.Windows.Media.Brushes.Orange;
                                            this.EPGTextBox[day].MouseEnter += new System.Windows.Input.MouseEventHandler(EPGSetupForm_MouseEnter);
                                            this.EPGTextBox[day].MouseLeave += new System.Windows.Input.MouseEventHandler(EPGSetupForm_MouseLeave);
                                            this.EPGTextBox[day].MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(EPGSetupForm_MouseDown);
                                            this.EPGTextBox[day].MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(EPGSetupForm_MouseDoubleClick);
                                            this.grEPG_List.Children.Add(this.EPGTextBox[day]);

                                            // Only the first label's end is recorded; this view
                                            // draws no No Data fillers.
                                            if (LastX == -1)
                                            {
                                                LastX = this.EPGTextBox[day].Margin.Left + this.EPGTextBox[day].Width;
                                            }
                                        }
                                        // EPGCount takes total whenever an entry of a listed
                                        // channel is visited, whatever its day.
                                        this.EPGCount = total;
                                    }
                                }
                            }
                        }
                        catch { InitWindow.isTEPGOn = true; }
                        InitWindow.isTEPGOn = true;
                        #endregion 
                    }
                #endregion
            }
            else if (this.EPGType == 2)
            { 
                // List layout: lvChannel lists the channels 1-based, and lvProgram lists the
                // current channel's entries on EPGDay, each as its shifted time and name.
                this.grBase_Time.Visibility = Visibility.Visible;
                this.grBase_Channel_List.Visibility = Visibility.Hidden;


                #region List
                try
                {

                    if (InitWindow.MainPanel.DeviceNow[this.EPGDeviceID].ATSCForm[this.EPGTunerID].tInfo.Length > 0)
                    {
                        this.lvChannel.Items.Clear();
                        for (int i = 0; i < InitWindow.MainPanel.DeviceNow[this.EPGDeviceID].ATSCForm[this.EPGTunerID].tInfo.Length; i++)
                        {
                            this.lvChannel.Items.Add(new PanelForm.EPGChannelData { Index = i + 1, ChannelName = InitWindow.MainPanel.DeviceNow[this.EPGDeviceID].ATSCForm[this.EPGTunerID].tInfo[i].CHName });
                        }
                    }
                }
                catch (Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("get channel name error:" + ex.Message);
                }
                #endregion

                InitWindow.isTEPGOn = false;
                this.lvProgram.Items.Clear();
                var listKey = ZALRIMEXForm.EPGData[PSIP].Keys;

                #region flash epg data
                try
                {

                    foreach (int key in listKey)
                    {

                        string CultureInfos = "en-US";
                        System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(CultureInfos);
                        DateTime dt = Convert.ToDateTime(ZALRIMEXForm.EPGData[PSIP][key].LocalDate + " " + ZALRIMEXForm.EPGData[PSIP][key].LocalTime, ci);

                        dt = dt.Add(TimeSpan.Parse(InitWindow.TimeZoneOffset));
                        // The day test is the same as in the grids; the time shown is the
                        // TimeOfDay text in hh:mm:ss form.
                        if (dt.Date.Subtract(DateTime.Today).Days == this.EPGDay)
                        {
                            this.lvProgram.Items.Add(new PanelForm.EPGProgramData() { Time = dt.TimeOfDay.ToString(), ProgramName = ZALRIMEXForm.EPGData[PSIP][key].ChannelDescriptor });
                        }

                    }
                }
                catch (Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("RefEPG error:" + ex.Message);
                }
                #endregion
                InitWindow.isTEPGOn = true;
                #endregion

            }

        }

        private void EPGSetupForm_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Channel labels carry their index in Tag, so a click tunes the tuner form to that
            // channel.
            InitWindow.MainPanel.DeviceNow[this.EPGDeviceID].ATSCForm[this.EPGTunerID].SwitchChannel(Convert.ToInt32((sender as System.Windows.Controls.Label).Tag));
                 
        }

        private void EPGSetupForm_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            string AddMessage = Utility.GetLanuageString("AddItemFormEPG", "Do you want to add this item to schedule recording?");
            string AddTitle = Utility.GetLanuageString("Confirm", "Confirm");
            MessageBoxResult mr = MessageBox.Show(AddMessage, AddTitle, MessageBoxButton.YesNo);
            if (mr == MessageBoxResult.Yes)
            {
                // Looks for a top-level window titled with the localized Confirm text. Only when
                // none exists (0) is ScheduleAgent.exe started from the program folder with the
                // argument " srec". The item is passed to SetScheduleInfo in both cases.
                int mw = Utility.FindWindow(null, AddTitle);
                if (mw == 0)
                {
                    System.Diagnostics.ProcessStartInfo ps = new System.Diagnostics.ProcessStartInfo(System.Windows.Forms.Application.StartupPath + "\\" + "ScheduleAgent.exe", " srec");
                    System.Diagnostics.Process.Start(ps);
                }
                this.SetScheduleInfo((sender as System.Windows.Controls.Label).Tag.ToString());
            }
        }

        private void EPGSetupForm_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Restores the resting colour of the view in use.
            if (this.EPGType == 0)
            {
                (sender as System.Windows.Controls.Label).Background = System.Windows.Media.Brushes.SkyBlue;
            }
            else
            {
                (sender as System.Windows.Controls.Label).Background = this.sb;
            }
        }

        private void EPGSetupForm_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Highlights the label, then copies date, time, duration and name from its Tag into
            // the header fields.
            if (this.EPGType == 0)
            {
                (sender as System.Windows.Controls.Label).Background = System.Windows.Media.Brushes.Pink;
            }
            else
            {
                (sender as System.Windows.Controls.Label).Background = this.sf;
            }
            // Field 4 is read only when it exists.
            string[] ss = (sender as System.Windows.Controls.Label).Tag.ToString().Split('#');
            this.lbDate.Content = ss[0];
            this.lbTime.Content = ss[1];
            this.lbDuration.Content = ss[2];
            this.lbProgram.Content = ss[3];
            this.tbDesc.Text = ss.Length > 4 ? ss[4] : string.Empty;
            this.rtDate.Visibility = Visibility.Visible;
            this.rtDuration.Visibility = Visibility.Visible;
            this.rtTime.Visibility = Visibility.Visible;
        }

        private void EPGSetupForm_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Program labels share this handler, so a left press on one of them also drags the
            // window.
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        /// <summary>
        /// 變更語系
        /// </summary>
        public void ResetLanguage()
        {
            this.btClose.Content = Utility.GetLanuageString("Exit", "Exit"); //關閉
            this.btChannelUp.ToolTip = Utility.GetLanuageString("ChannelUp", "Channel Up"); //頻道上
            this.btChannelDown.ToolTip = Utility.GetLanuageString("ChannelDown", "Channel Down");  //頻道下
            this.lbDate.ToolTip = Utility.GetLanuageString("Date", "Date");  //日期
            this.lbTime.ToolTip = Utility.GetLanuageString("Time", "Time"); //時間
            this.lbDuration.ToolTip = Utility.GetLanuageString("EDuration", "Duration of Program"); //持續時間

            if(this.EPGType == 1)
            {

                // The one-day view reuses the channel buttons as day buttons, with fixed English
                // text that is not localized.
                this.btChannelUp.Content = "Day +";
                this.btChannelUp.ToolTip = "Day +";
                this.btChannelDown.Content = "Day -";
                this.btChannelDown.ToolTip = "Day -";
            }

        }


        #endregion



        /// <summary>
        /// 設定預約內容
        /// </summary>
        /// <param name="Tag"></param>
        private void SetScheduleInfo(string Tag)
        {
            // Turns a program label's Tag into a RecordItem and adds it through Scheduled.AddItem,
            // but only when the program starts in the future.
            RecordItem ri = new RecordItem();
            string[] ss = Tag.ToString().Split('#');

#region setting schedule item
            Scheduled sScheduled = new Scheduled();
            try
            {

                //對時間格式作轉換
                System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentCulture.ToString());
                // Date and time are read back with the current culture, the same one
                // ToShortDateString used when the Tag was built.
                DateTime dt = Convert.ToDateTime(ss[0] + " " + ss[1], culture);
                // The item is accepted only when Now minus the start is negative. Example: a start
                // at 20:00 with the time now 19:00 gives -01:00 and is accepted. A program that
                // has already begun is refused with a message.
                if (DateTime.Now.Subtract(dt) < TimeSpan.Parse("0"))
                {
                    //視訊
                    ri.CaptureDeviceName = InitWindow.MainPanel.DevInformation[this.EPGDeviceID].DigitalInfo[this.EPGTunerID].SourceFilter;
                    ri.CaptureDevicePath = InitWindow.MainPanel.DevInformation[this.EPGDeviceID].DigitalInfo[this.EPGTunerID].SourcePath;
                    ri.CaptureSourceType = CaptureSource.AirDigital;
                    // In the one-day view the Tag carries the clicked row's channel in field 5;
                    // otherwise EPGChannel, the channel drawn last, is used.
                    int channel = (this.EPGType == 1 && ss.Length > 5) ? Convert.ToInt32(ss[5]) : this.EPGChannel;
                    ri.ChannelIndex = channel;
                    // The name is read from the tuner's channel list at that index. An index
                    // outside the list ends in the catch and is only logged.
                    ri.ChannelName = InitWindow.MainPanel.DeviceNow[this.EPGDeviceID].ATSCForm[this.EPGTunerID].tInfo[channel].CHName;

                    ri.StartTime = DateTime.Parse(dt.ToString());
                    // Duration takes the first three ':' parts of DurTime: "01:30:00" gives 1 h 30
                    // min, so a 20:00 start stops at 21:30.
                    string[] timeStr = ss[2].Split(':');
                    ri.Duration = TimeSpan.Parse(timeStr[0] + ":" + timeStr[1] + ":" + timeStr[2]);
                    
                    //錄影影音格式已濾波格式為主
                    ri.RecordingFormatIndex = CaptureProfileFormat.Original;
                    ri.StopTime = ri.StartTime.Add(ri.Duration);
                    
                    
                    // The file format follows the tuner form's CaptureTS setting: transport stream
                    // when it is set, program stream otherwise.
                    if (InitWindow.MainPanel.DeviceNow[this.EPGDeviceID].ATSCForm[this.EPGTunerID].CaptureTS ==true)
                    {
                        ri.DigitalFormatIndex = DigitalCaptureFormat.MPEG2TS;
                    }
                    else
                    {
                        ri.DigitalFormatIndex = DigitalCaptureFormat.MPEG2PS;
                    }


                    ri.CaptureWidth = 0;
                    ri.CaptureHeight = 0;
                    ri.RecordingQualityIndex = CaptureQuality.Standard;
                    ri.BitRate = 0;
                    ri.FrameRateIndex = 0;
                    ri.AudioIndex = CaptureAudioOption.Stereo;
                    ri.SAPIndex = CaptureSAPOption.Original;
                    ri.IsSilentMode = false;
                    ri.TunerIndex = this.EPGTunerID;
                    ri.RuleCode = RecordRule.None;
                    ri.ItemIndex = 0;
                    Scheduled ss1 = new Scheduled();
                    sScheduled.AddItem(false, string.Empty, ss1.getEndOption(), ri);

                }
                else
                {
                    MessageBox.Show(Utility.GetLanuageString("TimeOverNow", "Cannot accept this item, starting time is too early than now."));
                }
            }
            catch (Exception ex)
            {
                // Parse errors and bad indexes are logged, and no message is shown to the user.
                InitWindow.MainPanel.WriteErrorMessage("SetScheduleInfo error: " + ex.Message);
            }
#endregion
        }


      


    }

   
}
