/*
 * Image button that starts a separate scheduling program or signals its window if it is already
 * open. Mouse events swap the picture between the normal, hover and pressed files in the UI
 * folder. A release calls OpenSchedule, which looks for a window by its exact title. If there is
 * none, it launches ScheduleAgent.exe from the application's startup folder; otherwise it sends a
 * message to that window. LoadImage restores the normal picture and reports load failures.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Windows.Media;
using System.IO;
using System.Windows.Media.Animation;
using TalviVelUtility;
using Microsoft.Win32;

namespace VelneBex
{
    /// <summary>
    /// Interaction logic for ScheduleButton.xaml
    /// </summary>
    public partial class ScheduleButton : UserControl
    {
        public ScheduleButton()
        {
            InitializeComponent();
            imBack.MouseUp += new MouseButtonEventHandler(imBack_MouseUp);
            imBack.MouseEnter += new MouseEventHandler(imBack_MouseEnter);
            imBack.MouseLeave += new MouseEventHandler(imBack_MouseLeave);
            imBack.MouseLeftButtonDown += new MouseButtonEventHandler(imBack_MouseLeftButtonDown);
        }
        void imBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\buttons\Schedule_P.png", UriKind.Absolute);
            ImageSource imageSource = new BitmapImage(uri);
            imBack.Source = imageSource;
        }
        void imBack_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\buttons\Schedule.png", UriKind.Absolute);
            ImageSource imageSource = new BitmapImage(uri);
            imBack.Source = imageSource;
        }
        void imBack_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\buttons\Schedule_O.png", UriKind.Absolute);
            ImageSource imageSource = new BitmapImage(uri);
            imBack.Source = imageSource;
        }
        void imBack_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The release shows the hover picture again before opening the scheduler.
            Uri uri = new Uri(InitWindow.UIFolder + @"\buttons\Schedule_O.png", UriKind.Absolute);
            ImageSource imageSource = new BitmapImage(uri);
            imBack.Source = imageSource;
            OpenSchedule();
        }

        /// <summary>
        /// Starts the scheduler or brings it to the front; the capture viewer's control bar calls
        /// it too.
        /// </summary>
        public void OpenSchedule()
        {
            string title = "Scheduled Record";
            // The window is searched by title alone (class name null); a result of 0 is treated as
            // no such window open.
            int recordHwnd = Utility.FindWindow(null, title);
            if (recordHwnd == 0)
            {
                // If the executable is not in the startup folder, nothing happens and nothing is
                // reported.
                if (File.Exists(System.Windows.Forms.Application.StartupPath + @"\ScheduleAgent.exe") == true)
                {
                    System.Diagnostics.Process.Start(System.Windows.Forms.Application.StartupPath + @"\ScheduleAgent.exe");
                }
            }
            else
            {
                // Message 9301 goes to the found window with both parameters zero, and no new
                // process is started.
                Utility.SendMessage(recordHwnd, 9301, 0, 0);
            }
        }
        public void ResetLanguage()
        {
            // Tooltip text is looked up under the key "Schedule".
            imBack.ToolTip = Utility.GetLanuageString("Schedule", "Schedule"); 
        }
        public void LoadImage()
        {
            try
            {
                Uri uri = new Uri(InitWindow.UIFolder + @"\buttons\Schedule.png", UriKind.Absolute);
                ImageSource imageSource = new BitmapImage(uri);
                imBack.Source = imageSource;
            }
            catch (Exception ex)
            {
                // Failures while loading the picture are passed to WriteErrorMessage, and the
                // previous picture stays.
                InitWindow.MainPanel.WriteErrorMessage("Schedule image error: " + ex.Message);
            }
            
        }
    }
}
