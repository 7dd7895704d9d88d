/*
 * Shows program-guide entries for one device and tuner in a WPF window and lets the user browse
 * them, switch channels and turn an entry into a scheduled recording. RefEPG is the single redraw
 * routine. The channel and day buttons, the mode switch, close, activation and a 10-second timer
 * all end by calling it. It draws one of three layouts chosen by EPGType: Graph puts one service's
 * entries on seven day rows, List puts every channel's entries for one day on channel rows, and
 * Table fills two list views. EPGCount and EPGChannel carry state between redraws. Setting
 * EPGCount to 0 forces a rebuild, and a change of the tuner's current channel forces one too. Each
 * program label carries a '#'-separated Tag that the hover and double-click handlers parse back
 * into fields.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Win32;


namespace VelneBex
{
    public partial class EPGSSetupForm
    {
        /// <summary>
        /// Both indices start at -1 and RefEPG does nothing while either is still -1. The
        /// constructor sets them, and they then index MainPanel.DeviceNow and that device's STVForm
        /// array.
        /// </summary>
        private int EPGDeviceID=-1;
        private int EPGTunerID=-1;
        /// <summary>
        /// Fires every 10 seconds and calls RefEPG. Activated enables it and close disables it, so
        /// it only runs while the window has been shown.
        /// </summary>
        public DispatcherTimer EPGTimer;
        /// <summary>
        /// Multiplier in every position and width formula. At 1, one hour spans 120 pixels and one
        /// minute spans 2, so a full day is 2880 pixels wide.
        /// </summary>
        private int iZoom=1;
        /// <summary>
        /// Day offset from today, used by List and Table. The day buttons keep it within 0 to 6 by
        /// disabling Day - at 0 and Day + at 6.
        /// </summary>
        public int EPGDay;
        /// <summary>
        /// Holds a PanelForm.EPGShowType value cast to int. It is public, so outside code can
        /// change the mode between redraws.
        /// </summary>
        public int EPGType;
        /// <summary>
        /// One label per channel row in List mode, rebuilt on every List redraw. Each label's Tag
        /// is its zero-based channel index.
        /// </summary>
        private Label[] ChannelTextBox;
        /// <summary>
        /// In Graph mode this is the entry count of the current service after a draw. In List mode
        /// it is the value from EPGTotalCount. Every handler that needs a full redraw sets it to 0
        /// first.
        /// </summary>
        private int EPGCount;
        /// <summary>
        /// Grey background for program labels in the non-Graph layout. MouseLeave also uses it to
        /// restore a label.
        /// </summary>
        private SolidColorBrush sb = new SolidColorBrush(Color.FromArgb(255, 142, 142, 142));
        /// <summary>
        /// Highlight used by MouseEnter in the non-Graph layout.
        /// </summary>
        private SolidColorBrush sf = new SolidColorBrush(Color.FromArgb(255, 164, 169, 091));
        /// <summary>
        /// Holds program labels and "No Data" fillers. It starts with 600 slots, is replaced in
        /// Activated with channel count × 40, is grown in Graph mode and is replaced on each List
        /// rebuild.
        /// </summary>
        private Label[] EPGTextBox = new Label[600];
        /// <summary>
        /// Channel index seen at the last refresh. Graph and List mode compare it with the tuner's
        /// ChannelNow to detect a channel change and discard the old drawing.
        /// </summary>
        private int EPGChannel = -1;
        /// <summary>
        /// device and index are zero-based positions into MainPanel.DeviceNow and that device's
        /// STVForm array. RefEPG, the buttons and scheduling all rely on them.
        /// </summary>
        public EPGSSetupForm(int device,int index)
        {
            InitializeComponent();
            EPGDeviceID = device;
            EPGTunerID = index;
            // Makes the main panel's window the Win32 owner of this one, so this window stays
            // above its owner.
            var wih = new System.Windows.Interop.WindowInteropHelper(this);
            wih.Owner = InitWindow.MainPanel.Handle;

            // The window-level MouseDown lets the user drag the window from any empty area.
            this.MouseDown += EPGSetupForm_MouseDown;
            Activated += EPGSetupForm_Activated;
            btClose.Click+=btClose_Click;
            btChannelUp.Click += btChannelUp_Click;
            btChannelDown.Click += btChannelDown_Click;
            // The timer is only created here. Activated starts it, so no tick arrives before the
            // first activation.
            EPGTimer = new System.Windows.Threading.DispatcherTimer();
            EPGTimer.Interval = new TimeSpan(0, 0, 10);
            EPGTimer.Tick += EPGTimer_Tick;
            // These four handlers keep the grid, the channel column, the time header and the two
            // separate scrollbars at the same offsets.
            sbTime_List.Scroll += sbTime_List_Scroll;
            sbChannel_List.Scroll += sbChannel_List_Scroll;
            svEPG_List.ScrollChanged += svEPG_List_ScrollChanged;
            svChannel_List.ScrollChanged += svChannel_List_ScrollChanged;


            btSwitchEPG.Click += btSwitchEPG_Click;
            // OEM builds hide the mode switch and force List. This runs before the Graph check
            // below, so an OEM window never fills the seven day labels.
            if (InitWindow.MainPanel.isOEM == true)
            {
                btSwitchEPG.Visibility = Visibility.Hidden;
                EPGType = (int)PanelForm.EPGShowType.List;
            }  

            // Fills the seven day labels for today and the next six days as short date plus
            // weekday. They line up with the rows RefEPG places at top 40 × dayOffset + 20.
            if (EPGType == (int)PanelForm.EPGShowType.Graph)
            {
                DateTime Today = DateTime.Today;
                lbFirstDay.Content = Today.ToShortDateString() + " " + TalviVelUtility.Utility.GetLanuageString(Today.DayOfWeek.ToString(), Today.DayOfWeek.ToString());
                lbSecondDay.Content = Today.AddDays(1).ToShortDateString() + " " + TalviVelUtility.Utility.GetLanuageString(Today.AddDays(1).DayOfWeek.ToString(), Today.AddDays(1).DayOfWeek.ToString()); ;
                lbThirdDay.Content = Today.AddDays(2).ToShortDateString() + " " + TalviVelUtility.Utility.GetLanuageString(Today.AddDays(2).DayOfWeek.ToString(), Today.AddDays(2).DayOfWeek.ToString());
                lbFourthDay.Content = Today.AddDays(3).ToShortDateString() + " " + TalviVelUtility.Utility.GetLanuageString(Today.AddDays(3).DayOfWeek.ToString(), Today.AddDays(3).DayOfWeek.ToString());
                lbFifthDay.Content = Today.AddDays(4).ToShortDateString() + " " + TalviVelUtility.Utility.GetLanuageString(Today.AddDays(4).DayOfWeek.ToString(), Today.AddDays(4).DayOfWeek.ToString());
                lbSixthDay.Content = Today.AddDays(5).ToShortDateString() + " " + TalviVelUtility.Utility.GetLanuageString(Today.AddDays(5).DayOfWeek.ToString(), Today.AddDays(5).DayOfWeek.ToString());
                lbSeventhDay.Content = Today.AddDays(6).ToShortDateString() + " " + TalviVelUtility.Utility.GetLanuageString(Today.AddDays(6).DayOfWeek.ToString(), Today.AddDays(6).DayOfWeek.ToString());
            }
            else
            {
                // In any mode other than Graph, the detail header is recolored. Day - starts
                // disabled because EPGDay begins on today.
                lbDate.Foreground = Brushes.White;
                lbDuration.Foreground = lbDate.Foreground;
                lbTime.Foreground = lbDate.Foreground;

                lbProgram.Foreground = Brushes.Navy;
                SolidColorBrush sbt = new SolidColorBrush(Color.FromArgb(255, 74, 74, 74));
                rtDate.Fill = sbt;
                rtDuration.Fill = sbt;
                rtTime.Fill = sbt;
                btChannelDown.IsEnabled = false;
            }
            // Font sizes are set from code after the colors, overriding whatever the markup gave
            // these controls.
            ChangeFontSize();
        }
        /// <summary>
        /// Applies fixed font sizes: 16 for the numbered labels of both layouts and the detail
        /// header, 12 for the day labels, the list views, the description and the buttons.
        /// </summary>
        void ChangeFontSize()
        {
            lb1.FontSize = lb2.FontSize = lb3.FontSize = lb4.FontSize = lb5.FontSize = lb6.FontSize = lb7.FontSize = lb8.FontSize = lb9.FontSize = lb10.FontSize = lb11.FontSize = lb12.FontSize = lb13.FontSize = lb14.FontSize = lb15.FontSize = lb16.FontSize = lb17.FontSize = lb18.FontSize = lb19.FontSize = lb20.FontSize = lb21.FontSize = lb22.FontSize = lb23.FontSize = 16;
            lbFirstDay.FontSize = lbSecondDay.FontSize = lbThirdDay.FontSize = lbFourthDay.FontSize = lbFifthDay.FontSize = lbSixthDay.FontSize = lbSeventhDay.FontSize =12;

            tbDevice.FontSize =12;

            lbTimeBack_List.FontSize = lb1_List.FontSize = lb2_List.FontSize = lb3_List.FontSize = lb4_List.FontSize = lb5_List.FontSize = lb6_List.FontSize = lb7_List.FontSize = lb8_List.FontSize = lb9_List.FontSize = lb10_List.FontSize = lb11_List.FontSize = lb12_List.FontSize = lb13_List.FontSize = lb14_List.FontSize = lb15_List.FontSize = lb16_List.FontSize = lb17_List.FontSize = lb18_List.FontSize = lb19_List.FontSize = lb20_List.FontSize = lb21_List.FontSize = lb22_List.FontSize = lb23_List.FontSize =16;
            lbDate_List.FontSize =16;

            lvChannel.FontSize =12;

            lvProgram.FontSize =12;

            lbDate.FontSize =16;

            tbDesc.FontSize=12;

            lbProgram.FontSize =16;

            lbTime.FontSize =16;

            lbDuration.FontSize =16;

            btClose.FontSize = 12;
            btChannelUp.FontSize =12;
            btChannelDown.FontSize =12;
            btSwitchEPG.FontSize = 12;
        }

        /// <summary>
        /// Toggles only between Graph and List. If EPGType holds any other value, neither branch
        /// runs and the click does nothing. Each branch sets EPGCount to 0 so RefEPG rebuilds
        /// instead of keeping the old layout.
        /// </summary>
        void btSwitchEPG_Click(object sender, RoutedEventArgs e)
        {
            // Entering List mode starts on today, so Day - is disabled and Day + enabled.
            if (EPGType == (int)PanelForm.EPGShowType.Graph)
            {
                EPGType = (int)PanelForm.EPGShowType.List;
                EPGDay = 0;
                btChannelDown.IsEnabled = false;
                btChannelUp.IsEnabled = true;
                EPGCount = 0;
                RefEPG();
            }
            else if (EPGType == (int)PanelForm.EPGShowType.List)
            {
                // In Graph mode the same two buttons step channels, so both are enabled whatever
                // the current day.
                EPGType = (int)PanelForm.EPGShowType.Graph;
                btChannelDown.IsEnabled = true;
                btChannelUp.IsEnabled = true;
                EPGCount = 0;
                RefEPG();
            }
        }

        /// <summary>
        /// Fires when the channel column scrolls. It moves the grid to the same vertical offset,
        /// and the grid's own ScrollChanged then updates the scrollbar. The nonzero-change check
        /// ends the echo between the two viewers once their offsets agree.
        /// </summary>
        void svChannel_List_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (e.VerticalChange != 0)
            {
                sbChannel_List.Value = svEPG_List.VerticalOffset;
                svEPG_List.ScrollToVerticalOffset(svChannel_List.VerticalOffset);
            }
        }

        /// <summary>
        /// The grid drives the other views: vertical movement goes to the channel column and its
        /// scrollbar, horizontal movement to the time header and its scrollbar.
        /// </summary>
        void svEPG_List_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (e.VerticalChange != 0)
            {
                sbChannel_List.Value = svEPG_List.VerticalOffset;
                svChannel_List.ScrollToVerticalOffset(svEPG_List.VerticalOffset);
            }
            if (e.HorizontalChange != 0)
            {
                sbTime_List.Value = svEPG_List.HorizontalOffset;
                svTime_List.ScrollToHorizontalOffset(svEPG_List.HorizontalOffset);
            }

        }

        /// <summary>
        /// Dragging the separate vertical scrollbar moves the grid and the channel column together.
        /// </summary>
        void sbChannel_List_Scroll(object sender, ScrollEventArgs e)
        {
            svEPG_List.ScrollToVerticalOffset(sbChannel_List.Value);
            svChannel_List.ScrollToVerticalOffset(sbChannel_List.Value);
        }

        /// <summary>
        /// Dragging the separate horizontal scrollbar moves the grid and the time header together.
        /// </summary>
        void sbTime_List_Scroll(object sender, ScrollEventArgs e)
        {
            svEPG_List.ScrollToHorizontalOffset(sbTime_List.Value);
            svTime_List.ScrollToHorizontalOffset(sbTime_List.Value);

        }

        /// <summary>
        /// In Graph mode this steps the tuner one channel down and redraws; RefEPG then sees the
        /// new ChannelNow and discards the old labels. In any other mode it moves one day back.
        /// Exceptions are logged, not rethrown.
        /// </summary>
        void btChannelDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If the tuner form is null, the click is ignored and nothing is redrawn.
                if (EPGType == (int)PanelForm.EPGShowType.Graph)
                {
                    if (InitWindow.MainPanel.DeviceNow[EPGDeviceID].STVForm[EPGTunerID] != null)
                    {
                        InitWindow.MainPanel.DeviceNow[EPGDeviceID].STVForm[EPGTunerID].ChannelDown();
                        EPGCount = 0;
                        RefEPG();
                    }
                }
                else
                {
                    // Going back from day 1 reaches 0 and disables Day -. For example, from day 6
                    // to 5 the second branch runs and re-enables Day +.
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
        /// Mirror of btChannelDown_Click: the next channel in Graph mode, the next day otherwise,
        /// with errors logged.
        /// </summary>
        void btChannelUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (EPGType == (int)PanelForm.EPGShowType.Graph)
                {
                    if (InitWindow.MainPanel.DeviceNow[EPGDeviceID].STVForm[EPGTunerID] != null)
                    {
                        InitWindow.MainPanel.DeviceNow[EPGDeviceID].STVForm[EPGTunerID].ChannelUp();
                        EPGCount = 0;
                        RefEPG();
                    }
                }
                else
                {
                    // Reaching day 6 disables Day +, so at most seven days (0 to 6) can be shown.
                    // For example, from 0 to 1 the second branch re-enables Day -.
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
        /// Hides the window instead of closing it, so the same instance is shown again and
        /// Activated rebuilds it.
        /// </summary>
        void btClose_Click(object sender, RoutedEventArgs e)
        {

            // The timer stops and the day and buttons return to their initial state. RefEPG then
            // rebuilds while hidden, so the next show starts on today.
            this.Hide();
            EPGTimer.IsEnabled = false;
            EPGDay = 0;
            btChannelDown.IsEnabled = false;
            btChannelUp.IsEnabled = true;
            EPGCount = 0;
            RefEPG();
        }
        /// <summary>
        /// Periodic refresh. Graph mode clears and redraws its grid on each tick. List mode returns
        /// early once EPGCount has reached the total.
        /// </summary>
        void EPGTimer_Tick(object sender, EventArgs e)
        {
            RefEPG();
        }
        /// <summary>
        /// Runs on every activation, including each time the window regains focus, not only the
        /// first show.
        /// </summary>
        void EPGSetupForm_Activated(object sender, EventArgs e)
        {
            try
            {
                // Sizes the label array at 40 per channel. If the tuner or its channel list cannot
                // be read, the exception is swallowed and the current array stays.
                EPGTextBox = new Label[InitWindow.MainPanel.DeviceNow[EPGDeviceID].STVForm[EPGTunerID].sInfo.Length * 40];
            }
            catch { }
            // Redraws before starting the timer, so the window is filled as soon as it is shown.
            RefEPG();
            EPGTimer.IsEnabled = true;
            // Caption shows one-based numbers; for example, device 0 and tuner 1 give "#1 … #2".
            // The List header reuses the same text.
            tbDevice.Text = "#" + (EPGDeviceID + 1) + " " + TalviVelUtility.Utility.GetLanuageString("DVBS", "DVB-S") + " #" + (EPGTunerID + 1);
            tbDevice_List.Text = tbDevice.Text;

        }
        /// <summary>
        /// Rebuilds the current layout from STVForm.EPGData for the tuner's current channel.
        /// InitWindow.isSEPGOn is cleared while labels are being rebuilt and set again on the exit
        /// paths inside each branch.
        /// </summary>
        private void RefEPG()
        {
            // Returns before any drawing if the device or tuner was never set.
            if (EPGDeviceID == -1 || EPGTunerID == -1) return;
            // ChannelIndex is the last used slot of EPGTextBox and starts at -1, so the first
            // label goes into slot 0. NextMarginLeft at -1 means no label has been placed yet.
            int ServiceID = 0, ChannelIndex = -1;
            int sCount = -1;
            double NextMarginLeft = -1;
            try
            {
                // Looks up the service ID of the tuner's current channel and records that channel
                // in EPGChannel. On any failure ServiceID stays 0 and EPGChannel keeps its old
                // value.
                ServiceID = Convert.ToInt32(InitWindow.MainPanel.DeviceNow[EPGDeviceID].STVForm[EPGTunerID].sInfo[InitWindow.MainPanel.DeviceNow[EPGDeviceID].STVForm[EPGTunerID].ChannelNow].ServiceID);
                EPGChannel = InitWindow.MainPanel.DeviceNow[EPGDeviceID].STVForm[EPGTunerID].ChannelNow;
                // Only shows the detail area, once the service has at least one entry; this block
                // never hides it.
                if (STVForm.EPGData[ServiceID].Count > 0)
                {
                    grProgram.Visibility = Visibility.Visible;
                }
            }
            catch
            {
            }
            // Graph layout: one service, one row per day offset and one column per time of day.
            if (EPGType == (int)PanelForm.EPGShowType.Graph)
            {
                grBase_Channel.Visibility = Visibility.Visible;
                grBase_Channel_List.Visibility = Visibility.Hidden;
                try
                {
                    // Clear also removes the 23 fixed labels from markup, so they are put back
                    // before any program label is added.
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
                try
                {
                    // Cleared here and set true again on every exit from this branch, including
                    // both catch blocks.
                    InitWindow.isSEPGOn = false;
                    // A drop in the entry count or a channel change means the labels from the
                    // previous draw no longer apply, so they are blanked and hidden and counting
                    // restarts.
                    if (EPGCount > STVForm.EPGData[ServiceID].Count || EPGChannel != InitWindow.MainPanel.DeviceNow[EPGDeviceID].STVForm[EPGTunerID].ChannelNow)
                    {
                        // Walks the first EPGCount slots and skips null slots.
                        for (int i = 0; i < EPGCount; i++)
                        {
                            if (EPGTextBox[i] != null)
                            {
                                EPGTextBox[i].Content = string.Empty;
                                EPGTextBox[i].Background = svEPG.Background;
                                EPGTextBox[i].BorderBrush = Brushes.Transparent;
                                EPGTextBox[i].Visibility = Visibility.Hidden;
                            }
                        }
                        EPGCount = 0;
                    }
                }
                catch (Exception ex)
                {
                    // If this step fails, the flag is restored, the error is logged and nothing
                    // new is drawn.
                    InitWindow.isSEPGOn = true; 
                    InitWindow.MainPanel.WriteErrorMessage("RefEPG error:" + ex.Message);
                    return;
                }
                try
                {
                    // Each entry can add a program label and one filler, so the array must hold
                    // twice the entry count.
                    if (EPGTextBox.Length < STVForm.EPGData[ServiceID].Count * 2)
                        Array.Resize(ref EPGTextBox, STVForm.EPGData[ServiceID].Count * 2);
                    // SortedDictionary yields keys in ascending order. The filler logic below
                    // compares each entry with the one before it, so it depends on this order.
                    var tmpKeys = (STVForm.EPGData[ServiceID] as System.Collections.Generic.SortedDictionary<int, TalviVel.GC.DigitalType.EPG_DATA>).Keys;
                    foreach (int tKey in tmpKeys)
                    {
                        // Entry dates and times are parsed with the en-US culture, independent of
                        // the machine's regional settings.
                        string tmpStr = "en-US";
                        System.Globalization.CultureInfo tmpCI = new System.Globalization.CultureInfo(tmpStr);
                        DateTime tmpDT = Convert.ToDateTime(STVForm.EPGData[ServiceID][tKey].LocalDate + " " + STVForm.EPGData[ServiceID][tKey].LocalTime, tmpCI);
                        // Shifts the time by InitWindow.TimeZoneOffset parsed as a TimeSpan. For
                        // example, 23:30 plus "08:00" gives 07:30 on the next day, which moves the
                        // entry down one row.
                        tmpDT = tmpDT.Add(TimeSpan.Parse(InitWindow.TimeZoneOffset));
                        // TimeOfDay prints as hh:mm:ss, so tmp[0] holds hours and tmp[1] holds
                        // minutes.
                        string[] tmp = tmpDT.TimeOfDay.ToString().Split(':');
                        // Whole days between the entry's date and today; this is the row index.
                        // Past days give a negative value and are skipped.
                        sCount = (tmpDT.Date.Subtract(DateTime.Today)).Days;
                        if (sCount >= 0)
                        {
                            // Each drawn entry takes the next slot. A filler below can take one
                            // more slot, which the resize above allows for.
                            ChannelIndex++;
                            EPGTextBox[ChannelIndex] = new Label();
                            EPGTextBox[ChannelIndex].Content = STVForm.EPGData[ServiceID][tKey].EventTitle;
                            // The Tag is a '#'-separated record: date, time of day, duration,
                            // title, text, then a sixth field. MouseEnter reads the first five
                            // fields by position and SetScheduleInfo reads fields 0, 1, 2 and 5,
                            // so the field order must stay fixed. A '#' inside the title or text
                            // is written as the full-width U+FF03, so it adds no field.
                            EPGTextBox[ChannelIndex].Tag = tmpDT.ToShortDateString() + "#" + tmpDT.TimeOfDay + "#" + STVForm.EPGData[ServiceID][tKey].DurTime + "#" +STVForm.EPGData[ServiceID][tKey].EventTitle.Replace('#', '\uFF03')+"#"+ STVForm.EPGData[ServiceID][tKey].EventText.Replace('#', '\uFF03')+ "#"+ EPGChannel.ToString();
                            EPGTextBox[ChannelIndex].Visibility = Visibility.Visible;
                            // Left = hours × 120 + minutes × 2 and top = 40 × day + 20. For
                            // example, 07:30 on day 2 gives left 900 and top 100.
                            EPGTextBox[ChannelIndex].Margin = new Thickness(Convert.ToInt32(tmp[0]) * 120 * iZoom + Convert.ToInt32(tmp[1]) * 2 * iZoom, 40 * sCount + 20, 0, 0);
                            EPGTextBox[ChannelIndex].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            EPGTextBox[ChannelIndex].VerticalAlignment = VerticalAlignment.Top;
                            EPGTextBox[ChannelIndex].Height = 40 * iZoom;
                            // DurTime is split the same way, so it must hold at least hours and
                            // minutes separated by ':'. Otherwise Convert throws and the outer
                            // catch stops drawing the rest.
                            tmp = STVForm.EPGData[ServiceID][tKey].DurTime.Split(':');
                            // For example, a DurTime of "01:15:00" gives a width of 120 + 30 = 150
                            // pixels.
                            EPGTextBox[ChannelIndex].Width = Convert.ToInt32(tmp[0]) * 120 * iZoom + Convert.ToInt32(tmp[1]) * 2 * iZoom;
                            if (EPGType==(int)PanelForm.EPGShowType.Graph)
                             {
                                EPGTextBox[ChannelIndex].Background = Brushes.SkyBlue;
                                EPGTextBox[ChannelIndex].BorderBrush = Brushes.Silver;
                             }
                            else
                             {
                                EPGTextBox[ChannelIndex].Background = sb;
                                EPGTextBox[ChannelIndex].Foreground = Brushes.DarkSlateGray;
                            }
                            EPGTextBox[ChannelIndex].BorderThickness = new Thickness(1);
                            // The orange border set here replaces the silver one chosen just
                            // above.
                            EPGTextBox[ChannelIndex].BorderBrush = Brushes.Orange;
                            // Hover shows details, left press drags the window and double-click
                            // offers to schedule a recording. Fillers get none of these handlers
                            // and no Tag.
                            EPGTextBox[ChannelIndex].MouseEnter += EPGSetupForm_MouseEnter;
                            EPGTextBox[ChannelIndex].MouseLeave += EPGSetupForm_MouseLeave;
                            EPGTextBox[ChannelIndex].MouseLeftButtonDown += EPGSetupForm_MouseDown;
                            EPGTextBox[ChannelIndex].MouseDoubleClick += EPGSetupForm_MouseDoubleClick;

                            grEPG.Children.Add(EPGTextBox[ChannelIndex]);

                            // NextMarginLeft holds the right edge of the previous label. The first
                            // label only sets it; later labels are checked for a gap or for
                            // starting to the left of that edge.
                            if (NextMarginLeft == -1)
                            {
                                NextMarginLeft = EPGTextBox[ChannelIndex].Margin.Left + EPGTextBox[ChannelIndex].Width;
                            }
                            else if (NextMarginLeft < EPGTextBox[ChannelIndex].Margin.Left)
                            {
                                // Gap case: a "No Data" filler covers the space from the previous
                                // label's right edge to this one's start. For example, if the
                                // previous label ends at 900 and this one starts at 960, the
                                // filler is at 900 with width 60.
                                double WTmp = EPGTextBox[ChannelIndex].Width;
                                double MLTmp = EPGTextBox[ChannelIndex].Margin.Left;
                                ChannelIndex++;
                                EPGTextBox[ChannelIndex] = new Label();
                                EPGTextBox[ChannelIndex].Content = "No Data";
                                EPGTextBox[ChannelIndex].Visibility = Visibility.Visible;
                                EPGTextBox[ChannelIndex].Margin = new Thickness(Convert.ToInt32(NextMarginLeft), 40 * sCount + 20, 0, 0);
                                EPGTextBox[ChannelIndex].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                EPGTextBox[ChannelIndex].VerticalAlignment = VerticalAlignment.Top;
                                EPGTextBox[ChannelIndex].Height = 40 * iZoom;
                                EPGTextBox[ChannelIndex].Width = Convert.ToInt32(MLTmp - NextMarginLeft);
                                if (EPGType == (int)PanelForm.EPGShowType.Graph)
                                {
                                    EPGTextBox[ChannelIndex].Background = Brushes.SkyBlue;
                                    EPGTextBox[ChannelIndex].BorderBrush = Brushes.Silver;
                                }
                                else
                                {
                                    EPGTextBox[ChannelIndex].Background = sb;
                                    EPGTextBox[ChannelIndex].Foreground = Brushes.DarkSlateGray;
                                }
                                EPGTextBox[ChannelIndex].BorderThickness = new Thickness(1);
                                EPGTextBox[ChannelIndex].BorderBrush = Brushes.Orange;

                                grEPG.Children.Add(EPGTextBox[ChannelIndex]);
                                NextMarginLeft = MLTmp + WTmp;                      
                            }
                            else if (NextMarginLeft > EPGTextBox[ChannelIndex].Margin.Left)
                            {
                                // Start-left-of-edge case, as at the first entry of a new day row:
                                // the filler runs from x = 0 to this entry's start. For example, a
                                // start at 00:30 gives a filler of width 60.
                                double WTmp = EPGTextBox[ChannelIndex].Width;
                                double MLTmp = EPGTextBox[ChannelIndex].Margin.Left;
                                ChannelIndex++;
                                EPGTextBox[ChannelIndex] = new Label();
                                EPGTextBox[ChannelIndex].Content = "No Data";
                                EPGTextBox[ChannelIndex].Visibility = Visibility.Visible;
                                EPGTextBox[ChannelIndex].Margin = new Thickness(0, 40 * sCount + 20, 0, 0);
                                EPGTextBox[ChannelIndex].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                EPGTextBox[ChannelIndex].VerticalAlignment = VerticalAlignment.Top;
                                EPGTextBox[ChannelIndex].Height = 40 * iZoom;
                                EPGTextBox[ChannelIndex].Width = Convert.ToInt32(MLTmp);
                                if (EPGType == (int)PanelForm.EPGShowType.Graph)
                                {
                                    EPGTextBox[ChannelIndex].Background = Brushes.SkyBlue;
                                    EPGTextBox[ChannelIndex].BorderBrush = Brushes.Silver;
                                }
                                else
                                {
                                    EPGTextBox[ChannelIndex].Background = sb;
                                    EPGTextBox[ChannelIndex].Foreground = Brushes.DarkSlateGray;
                                }
                                EPGTextBox[ChannelIndex].BorderThickness = new Thickness(1);
                                EPGTextBox[ChannelIndex].BorderBrush = Brushes.Orange;

                                grEPG.Children.Add(EPGTextBox[ChannelIndex]);

                                NextMarginLeft = MLTmp + WTmp ;
                            }
                            else
                            {
                                // Entries that touch exactly need no filler; only the right edge
                                // moves on.
                                NextMarginLeft = EPGTextBox[ChannelIndex].Margin.Left + EPGTextBox[ChannelIndex].Width;
                            }

                        }
                        // Assigned inside the loop, so after any run it equals the service's entry
                        // count. The next refresh compares against this value.
                        EPGCount = STVForm.EPGData[ServiceID].Count;
                    }

                }
                catch
                {
                    // A failure part way keeps the labels already drawn and skips the rest.
                    InitWindow.isSEPGOn = true;
                    return;
                }
                InitWindow.isSEPGOn = true;
            }
            else if (EPGType == (int)PanelForm.EPGShowType.List)
            {
                // List layout: every channel of the tuner on its own row, one day chosen by
                // EPGDay.
                grBase_Channel.Visibility = Visibility.Hidden;
                grBase_Channel_List.Visibility = Visibility.Visible;
                // Header date is today's date (DateTime.Now) plus EPGDay, in short date form.
                lbDate_List.Content = DateTime.Now.AddDays(EPGDay).ToShortDateString();                
                try
                {
                    // The channel column is rebuilt on every List refresh, even when the program
                    // grid itself is left as it is.
                    if (InitWindow.MainPanel.DeviceNow[EPGDeviceID].STVForm[EPGTunerID].sInfo.Length > 0)
                    {
                        grChannel_List.Children.Clear();
                        grChannel_List.Children.Add(lbWeekBack_List);
                        grChannel_List.Children.Add(tbDevice_List);
                        // Row i has top 20 + 40 × i and reads "i+1 name". Its Tag is i, which the
                        // left-press handler passes to SwitchChannel.
                        ChannelTextBox = new Label[InitWindow.MainPanel.DeviceNow[EPGDeviceID].STVForm[EPGTunerID].sInfo.Length];
                        for (int i = 0; i < InitWindow.MainPanel.DeviceNow[EPGDeviceID].STVForm[EPGTunerID].sInfo.Length; i++)
                        {
                            ChannelTextBox[i] = new Label();
                            ChannelTextBox[i].Content = (i + 1).ToString() + " " + InitWindow.MainPanel.DeviceNow[EPGDeviceID].STVForm[EPGTunerID].sInfo[i].CHName;
                            ChannelTextBox[i].Margin = new Thickness(0, 20 + 40 * i, 0, 0);
                            ChannelTextBox[i].Width = 142;
                            ChannelTextBox[i].Height = 40;
                            ChannelTextBox[i].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            ChannelTextBox[i].VerticalAlignment = VerticalAlignment.Top;
                            ChannelTextBox[i].BorderBrush = Brushes.AliceBlue;
                            ChannelTextBox[i].Foreground = Brushes.White;
                            ChannelTextBox[i].BorderThickness = new Thickness(1);
                            ChannelTextBox[i].Tag = i;
                            ChannelTextBox[i].MouseLeftButtonDown += EPGSetupForm_MouseLeftButtonDown;
                            grChannel_List.Children.Add(ChannelTextBox[i]);

                        }
                        // 40 pixels per channel. The column is 20 taller to match its label
                        // offset, and the scrollbar maximum is the grid height minus 280. For
                        // example, 10 channels give 400, 420 and 120.
                        grEPG_List.Height = InitWindow.MainPanel.DeviceNow[EPGDeviceID].STVForm[EPGTunerID].sInfo.Length * 40;
                        grChannel_List.Height = grEPG_List.Height + 20;
                        sbChannel_List.Maximum = grEPG_List.Height - 280;
                    }

                }
                catch (Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("get channel name error:" + ex.Message);
                }
                // Compared with EPGCount to decide whether the day grid needs rebuilding.
                int total = PanelForm.EPGTotalCount(STVForm.EPGData);
                try
                {
                    // A channel change, or a total smaller than what was drawn, resets the count
                    // so the grid is rebuilt below.
                    if (EPGCount > total || EPGChannel != InitWindow.MainPanel.DeviceNow[EPGDeviceID].STVForm[EPGTunerID].ChannelNow)
                    {
                        EPGCount = 0;
                    }
                }
                catch (Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("RefEPG error:" + ex.Message);
                    return;
                }

                // Once the entry count of all services has been drawn, timer ticks leave the day
                // grid untouched. Day changes, mode switches and close reset EPGCount to 0 to
                // force a rebuild.
                if (EPGCount >= total) return;

                // When total is 0, the return above already ran, so the grid keeps whatever it
                // last showed.
                InitWindow.isSEPGOn = false;
                grEPG_List.Children.Clear();
                // A new array of 40 slots per channel; drawing more labels than that throws, and
                // the catch below ends the drawing.
                EPGTextBox = new Label[InitWindow.MainPanel.DeviceNow[EPGDeviceID].STVForm[EPGTunerID].sInfo.Length * 40];
                try
                {
                    // Walks every service in the guide data in ascending key order.
                    var tmpKeys = (STVForm.EPGData as SortedDictionary<int, SortedDictionary<int, TalviVel.GC.DigitalType.EPG_DATA>>).Keys;
                    foreach (int tKey in tmpKeys)
                    {
                        if (STVForm.EPGData.ContainsKey(tKey))
                        {
                            var EPGKeys = (STVForm.EPGData[tKey] as SortedDictionary<int, TalviVel.GC.DigitalType.EPG_DATA>).Keys;

                            // Finds the row of the channel carrying this service. A service on no
                            // row of this tuner is not drawn.
                            sCount = -1;
                            // The loop does not stop at the first match, so if two rows carry the
                            // same service ID the later row is used.
                            for (int i = 0; i < InitWindow.MainPanel.DeviceNow[EPGDeviceID].STVForm[EPGTunerID].sInfo.Length; i++)
                            {
                                if (InitWindow.MainPanel.DeviceNow[EPGDeviceID].STVForm[EPGTunerID].sInfo[i].ServiceID == tKey)
                                {
                                    sCount = i;
                                }
                            }
                            // Services with no row on this tuner are skipped.
                            if (sCount == -1) continue;
                            foreach (int tEKey in EPGKeys)
                            {
                                string tmpStr = "en-US";
                                System.Globalization.CultureInfo tmpCI = new System.Globalization.CultureInfo(tmpStr);
                                // Same en-US parsing and offset shift as the Graph layout, so both
                                // layouts place an entry on the same day.
                                DateTime tmpDT = Convert.ToDateTime(STVForm.EPGData[tKey][tEKey].LocalDate + " " + STVForm.EPGData[tKey][tEKey].LocalTime, tmpCI);
                                tmpDT = tmpDT.Add(TimeSpan.Parse(InitWindow.TimeZoneOffset));
                                string[] tmp = tmpDT.TimeOfDay.ToString().Split(':');
                                // Only entries whose shifted date is exactly EPGDay days after
                                // today are drawn.
                                if ((tmpDT.Date.Subtract(DateTime.Today)).Days == EPGDay)
                                {
                                    ChannelIndex++;
                                    EPGTextBox[ChannelIndex] = new Label();
                                    EPGTextBox[ChannelIndex].Content = STVForm.EPGData[tKey][tEKey].EventTitle;
                                    // Unlike the Graph layout, the sixth field here is the channel
                                    // row sCount, which SetScheduleInfo uses as the channel index.
                                    EPGTextBox[ChannelIndex].Tag = tmpDT.ToShortDateString() + "#" + tmpDT.TimeOfDay + "#" + STVForm.EPGData[tKey][tEKey].DurTime + "#" + STVForm.EPGData[tKey][tEKey].EventTitle.Replace('#', '\uFF03') + "#" + STVForm.EPGData[tKey][tEKey].EventText.Replace('#', '\uFF03') + "#" + sCount;
                                    EPGTextBox[ChannelIndex].Visibility = Visibility.Visible;
                                    // Top is 40 × row without the Graph layout's +20, because here
                                    // the grid is separate from the channel column and its header.
                                    EPGTextBox[ChannelIndex].Margin = new Thickness(Convert.ToInt32(tmp[0]) * 120 * iZoom + Convert.ToInt32(tmp[1]) * 2 * iZoom, 40 * sCount, 0, 0);
                                    EPGTextBox[ChannelIndex].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                    EPGTextBox[ChannelIndex].VerticalAlignment = VerticalAlignment.Top;
                                    EPGTextBox[ChannelIndex].Height = 40 * iZoom;
                                    tmp = STVForm.EPGData[tKey][tEKey].DurTime.Split(':');
                                    EPGTextBox[ChannelIndex].Width = Convert.ToInt32(tmp[0]) * 120 * iZoom + Convert.ToInt32(tmp[1]) * 2 * iZoom;

                                    if (EPGType == (int)PanelForm.EPGShowType.Graph)
                                    {
                                        EPGTextBox[ChannelIndex].Background = Brushes.SkyBlue;
                                        EPGTextBox[ChannelIndex].BorderBrush = Brushes.Silver;
                                    }
                                    else
                                    {
                                        EPGTextBox[ChannelIndex].Background = sb;
                                        EPGTextBox[ChannelIndex].Foreground = Brushes.DarkSlateGray;
                                    }
                                    EPGTextBox[ChannelIndex].BorderThickness = new Thickness(1);
                                    EPGTextBox[ChannelIndex].BorderBrush = Brushes.Orange;

                                    EPGTextBox[ChannelIndex].MouseEnter += EPGSetupForm_MouseEnter;
                                    EPGTextBox[ChannelIndex].MouseLeave += EPGSetupForm_MouseLeave;
                                    EPGTextBox[ChannelIndex].MouseLeftButtonDown += EPGSetupForm_MouseDown;
                                    EPGTextBox[ChannelIndex].MouseDoubleClick += EPGSetupForm_MouseDoubleClick;
                                    grEPG_List.Children.Add(EPGTextBox[ChannelIndex]);
                                    // This layout creates no "No Data" fillers; NextMarginLeft is
                                    // only set here.
                                    if (NextMarginLeft == -1)
                                    {
                                        NextMarginLeft = EPGTextBox[ChannelIndex].Margin.Left + EPGTextBox[ChannelIndex].Width;                                       
                                    }
                                }
                                // Set inside the entry loop, so any processed entry marks the grid
                                // as complete. The early-return check then skips later ticks until
                                // a reset.
                                EPGCount = total;
                            }
                        }
                    }
                }
                catch
                {
                    InitWindow.isSEPGOn = true;
                    return;
                }
                InitWindow.isSEPGOn = true;
            }
            else if (EPGType == (int)PanelForm.EPGShowType.Table)
            {
                // Table layout: lvChannel lists every channel and lvProgram lists the current
                // service's entries for EPGDay.
                grBase_Time.Visibility = Visibility.Visible;
                grBase_Channel_List.Visibility = Visibility.Hidden;
                try
                {
                    if (InitWindow.MainPanel.DeviceNow[EPGDeviceID].STVForm[EPGTunerID].sInfo.Length > 0)
                    {
                        // Each item carries a one-based index and the channel name.
                        lvChannel.Items.Clear();
                        for (int i = 0; i < InitWindow.MainPanel.DeviceNow[EPGDeviceID].STVForm[EPGTunerID].sInfo.Length; i++)
                        {
                            lvChannel.Items.Add(new PanelForm.EPGChannelData()
                            {
                                Index = i + 1,
                                ChannelName = InitWindow.MainPanel.DeviceNow[EPGDeviceID].STVForm[EPGTunerID].sInfo[i].CHName
                            });
                        }
                    }
                }
                catch (Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("get channel name error:" + ex.Message);
                }
                // The program list is cleared and refilled on each refresh.
                InitWindow.isSEPGOn = false;
                lvProgram.Items.Clear();
                var EPGKeys = (STVForm.EPGData[ServiceID] as SortedDictionary<int, TalviVel.GC.DigitalType.EPG_DATA>).Keys;
                try
                {
                    // Uses the same parse and offset shift as the other layouts, then keeps only
                    // entries on the selected day.
                    foreach (int tEKey in EPGKeys)
                    {
                        string tmpStr = "en-US";
                        System.Globalization.CultureInfo tmpCI = new System.Globalization.CultureInfo(tmpStr);
                        DateTime tmpDT = Convert.ToDateTime(STVForm.EPGData[ServiceID][tEKey].LocalDate + " " + STVForm.EPGData[ServiceID][tEKey].LocalTime, tmpCI);
                        tmpDT = tmpDT.Add(TimeSpan.Parse(InitWindow.TimeZoneOffset));

                        // Each kept entry adds its time of day, title and description as one row.
                        if (tmpDT.Date.Subtract(DateTime.Today).Days == EPGDay)
                        {
                            lvProgram.Items.Add(new PanelForm.EPGProgramData()
                            {
                                Time = tmpDT.TimeOfDay.ToString(),
                                ProgramName = STVForm.EPGData[ServiceID][tEKey].EventTitle,
                                Description = STVForm.EPGData[ServiceID][tEKey].EventText
                            });
                        }
                    }

                }
                catch (Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("RefEPG error:" + ex.Message);
                }
                InitWindow.isSEPGOn = true;

            }
        }
        /// <summary>
        /// Only channel labels in the List column subscribe to this, so their Tag always holds the
        /// int row index passed to SwitchChannel.
        /// </summary>
        void EPGSetupForm_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            InitWindow.MainPanel.DeviceNow[EPGDeviceID].STVForm[EPGTunerID].SwitchChannel(Convert.ToInt32((sender as Label).Tag));
        }
        /// <summary>
        /// Offers to turn the double-clicked program into a one-time recording.
        /// </summary>
        void EPGSetupForm_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            string MessageStr = TalviVelUtility.Utility.GetLanuageString("AddItemFormEPG", "Do you want to add this item to schedule recording?");
            string hWndName = TalviVelUtility.Utility.GetLanuageString("Confirm", "Confirm");
            if (MessageBox.Show(MessageStr, hWndName, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {

                // FindWindow looks for a top-level window whose title is the same localized
                // caption as the confirmation box.
                int Win1hWnd = TalviVelUtility.Utility.FindWindow(null, hWndName);
                if (Win1hWnd == 0)
                {
                    // If no such window is found, ScheduleAgent.exe is started from the
                    // application's startup folder with the argument " srec" before the item is
                    // added.
                    System.Diagnostics.ProcessStartInfo ps11 = new System.Diagnostics.ProcessStartInfo(System.Windows.Forms.Application.StartupPath + "\\ScheduleAgent.exe", " srec");
                    System.Diagnostics.Process.Start(ps11);
                }

                // The label's Tag supplies the date, time, duration and channel for the recording.
                SetScheduleInfo((sender as Label).Tag.ToString());
            }


        }
        /// <summary>
        /// Restores the background the label got when drawn: sky blue in Graph mode, the grey brush
        /// otherwise.
        /// </summary>
        void EPGSetupForm_MouseLeave(object sender, MouseEventArgs e)
        {
            if (EPGType == (int)PanelForm.EPGShowType.Graph)
            {
                (sender as Label).Background = Brushes.SkyBlue;
            }
            else
            {
                (sender as Label).Background = sb;
            }

        }

        /// <summary>
        /// Highlights the label and copies its Tag fields into the detail area. Only program labels
        /// subscribe, and every Tag built for them has at least five '#'-separated fields.
        /// </summary>
        void EPGSetupForm_MouseEnter(object sender, MouseEventArgs e)
        {
            if (EPGType == (int)PanelForm.EPGShowType.Graph)
            {
                (sender as Label).Background = Brushes.Pink;
            }
            else
            {
                (sender as Label).Background = sf;
            }
            // Fields 0 to 4 are date, time of day, duration, title and text, in the order RefEPG
            // writes them.
            string[] tmp = (sender as Label).Tag.ToString().Split('#');
            lbDate.Content = tmp[0];
            lbTime.Content = tmp[1];
            lbDuration.Content = tmp[2];
            lbProgram.Content = tmp[3];
            tbDesc.Text = tmp[4];
            rtDate.Visibility = Visibility.Visible;
            rtDuration.Visibility = Visibility.Visible;
            rtTime.Visibility = Visibility.Visible;



        }

        /// <summary>
        /// Shared by the window and every program label. DragMove requires the left button to be
        /// down, which the check ensures.
        /// </summary>
        void EPGSetupForm_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        /// <summary>
        /// Applies localized captions and tooltips, with the English text as the second argument of
        /// GetLanuageString.
        /// </summary>
        public void ResetLanguage()
        {
            btClose.Content = TalviVelUtility.Utility.GetLanuageString("Exit", "Exit");
            btChannelUp.ToolTip = TalviVelUtility.Utility.GetLanuageString("ChannelUp", "Channel Up");
            btChannelDown.ToolTip = TalviVelUtility.Utility.GetLanuageString("ChannelDown", "Channel Down");
            lbDate.ToolTip = TalviVelUtility.Utility.GetLanuageString("Date", "Date");
            lbTime.ToolTip = TalviVelUtility.Utility.GetLanuageString("Time", "Time");
            lbDuration.ToolTip = TalviVelUtility.Utility.GetLanuageString("EDuration", "Duration of Program");

            // In List mode the channel buttons become fixed "Day +" and "Day -" captions that are
            // not localized.
            if (EPGType == (int)PanelForm.EPGShowType.List)
            {
                btChannelUp.Content = "Day +";
                btChannelUp.ToolTip = "Day +";
                btChannelDown.Content = "Day -";
                btChannelDown.ToolTip = "Day -";
            }
        }

        /// <summary>
        /// Builds a one-time recording from a program label's Tag and adds it to the schedule.
        /// Errors are logged and only a start time in the past produces a message box.
        /// </summary>
        private void SetScheduleInfo(string Tag)
        {
            ScheduledRecording.RecordItem MyRecItem = new ScheduledRecording.RecordItem();
            // Fields 0, 1, 2 and 5 are used: date, time of day, duration and channel index.
            string[] strTmp = Tag.ToString().Split('#');
            ScheduledRecording.Scheduled MyScheduled = new ScheduledRecording.Scheduled();
            try
            {
                // Parses with the current culture, matching ToShortDateString, which also
                // formatted the date in RefEPG.
                System.Globalization.CultureInfo tmpCI = new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentCulture.ToString());
                DateTime tmpDT = Convert.ToDateTime(strTmp[0] + " " + strTmp[1], tmpCI);
                // Accepts only starts still in the future: Now minus start must be negative. A
                // start one minute ago is rejected with a message.
                if (DateTime.Now.Subtract(tmpDT) < TimeSpan.Parse("0"))
                {
                    // Device name and path come from DevInformation at the same device and tuner
                    // indices this window shows.
                    MyRecItem.CaptureDeviceName = InitWindow.MainPanel.DevInformation[EPGDeviceID].DigitalInfo[EPGTunerID].SourceFilter;
                    MyRecItem.CaptureDevicePath = InitWindow.MainPanel.DevInformation[EPGDeviceID].DigitalInfo[EPGTunerID].SourcePath;
                    MyRecItem.CaptureSourceType = ScheduledRecording.CaptureSource.DVBS;
                    // The channel index is the Tag's sixth field: the current channel in Graph
                    // mode and the row index in List mode.
                    MyRecItem.ChannelIndex = Convert.ToInt32(strTmp[5]);
                    // The name is the one-based index, three spaces and the channel name; for
                    // example, index 4 gives "5   " plus that channel's name.
                    MyRecItem.ChannelName = (Convert.ToInt32(strTmp[5]) + 1).ToString() + "   " + InitWindow.MainPanel.DeviceNow[EPGDeviceID].STVForm[EPGTunerID].sInfo[Convert.ToInt32(strTmp[5])].CHName;
                    MyRecItem.StartTime = Convert.ToDateTime(tmpDT.ToString());
                    try
                    {
                        // A duration written with '/' is rejoined from its first three parts with
                        // ':', so "01/30/00" becomes "01:30:00". A duration that fails to parse is
                        // logged and nothing is added.
                        if (strTmp[2].Contains("/"))
                        {
                            string[] tmpMin = strTmp[2].Split('/');
                            MyRecItem.Duration = TimeSpan.Parse(tmpMin[0] + ":" + tmpMin[1]+ ":" + tmpMin[2]);
                        }
                        else
                        {
                            // A duration already in TimeSpan form, such as "01:30:00", is parsed
                            // directly.
                            MyRecItem.Duration = TimeSpan.Parse(strTmp[2]);
                        }
                    }
                    catch (Exception EX)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("SetScheduleInfo error:" + EX.Message);
                        return;
                    }
                    MyRecItem.RecordingFormatIndex = ScheduledRecording.CaptureProfileFormat.Profile;
                    // Stop time is the start plus the duration; for example, 20:00 plus 01:30:00
                    // gives 21:30.
                    MyRecItem.StopTime = MyRecItem.StartTime.Add(MyRecItem.Duration);                   

                    // The container follows the tuner's CaptureTS setting: TS when true, MPG2
                    // otherwise.
                    if (InitWindow.MainPanel.DeviceNow[EPGDeviceID].STVForm[EPGTunerID].CaptureTS == true)
                    {
                        MyRecItem.DigitalFormatIndex = ScheduledRecording.DigitalCaptureFormat.TS;
                    }
                    else
                    {
                        MyRecItem.DigitalFormatIndex = ScheduledRecording.DigitalCaptureFormat.MPG2;
                    }
                    MyRecItem.CaptureWidth = 0;
                    MyRecItem.CaptureHeight = 0;

                    MyRecItem.RecordingQualityIndex = ScheduledRecording.CaptureQuality.Source;
                    MyRecItem.BitRate = 0;
                    MyRecItem.FrameRateIndex = 0;
                    MyRecItem.AudioIndex = ScheduledRecording.CaptureAudioOption.Original;
                    MyRecItem.SAPIndex = ScheduledRecording.CaptureSAPOption.Original;
                    MyRecItem.IsSilentMode = false;

                    MyRecItem.TunerIndex = EPGTunerID;

                    // A Once rule with item index 0. AddItem takes its end option from a separate
                    // Scheduled instance.
                    MyRecItem.RuleCode = ScheduledRecording.RecordRule.Once;
                    MyRecItem.ItemIndex = 0;
                    ScheduledRecording.Scheduled tmpme = new ScheduledRecording.Scheduled();
                    MyScheduled.AddItem(false, string.Empty, tmpme.getEndOption(), MyRecItem);

                }
                else
                {
                    // Shown when the entry has already started, so no item is added.
                    MessageBox.Show(TalviVelUtility.Utility.GetLanuageString("TimeOverNow", "Cannot accept this item, starting time is too early than now."));
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("SetScheduleInfo error: " + ex.Message);
            }
        }
    }

}
