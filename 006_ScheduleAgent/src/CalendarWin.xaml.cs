/*
 * Embeds a Windows Forms MonthCalendar in a WPF window so the user can pick a single date; picking
 * one stores it and closes the window, after which the caller reads it through getSelectedDate.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace Schedule_Agent
{
    /// <summary>
    /// Interaction logic for CalendarWin.xaml
    /// </summary>
    public partial class CalendarWin : Window
    {
        private MonthCalendar mcCalendar = new MonthCalendar();
        private DateTime mSelectedDate;

        public CalendarWin(DateTime dtDateTime)
        {
            InitializeComponent();
            mcCalendar.MaxSelectionCount = 1;
            mcCalendar.DateSelected += new DateRangeEventHandler(mcStartCalendar_DateSelected);
            // MinValue means no preset date, so the calendar keeps its own default.
            if (dtDateTime != System.DateTime.MinValue)
            {
                mcCalendar.SetDate(dtDateTime);
            }
            wfhHost.Child = mcCalendar;
        }

        private void mcStartCalendar_DateSelected(object sender, DateRangeEventArgs e)
        {
            // With MaxSelectionCount at 1, SelectionEnd is the one picked day.
            mSelectedDate = mcCalendar.SelectionEnd;
            this.Close();
        }

        public DateTime getSelectedDate()
        {
            // Returns DateTime.MinValue if the window closed without a pick.
            return mSelectedDate;

        }
    }
}
