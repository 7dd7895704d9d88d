/*
 * Turns clicks on the four image buttons of a capture-card viewer's size bar into window actions
 * on that viewer, found through DeviceID and CaptureID on each click.
 * CaptureTVForm.ExecuteCaptureTV assigns the IDs and shows the bar, and its TVForm_SizeChanged
 * keeps the bar at the viewer's top-right corner. Images and background load when the window
 * loads.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace VelneBex.CaptureTV
{
    /// <summary>
    /// The top-right size bar of one capture-card window (on top, minimize, full screen, close),
    /// the capture member of the family of ASizeForm.
    /// </summary>
    public partial class CaptureSizeForm : Window
    {
        /// <summary>
        /// Both must be set before any click, as the Capture property indexes DeviceNow with them
        /// directly.
        /// </summary>
        public int DeviceID = -1;
        public int CaptureID = -1;

        public CaptureSizeForm()
        {
            InitializeComponent();
            AllowsTransparency = InitWindow.MainPanel.isTranspatent;
            imTop.MouseLeftButtonUp += new MouseButtonEventHandler(imTop_MouseLeftButtonUp);
            imMin.MouseLeftButtonUp += new MouseButtonEventHandler(imMin_MouseLeftButtonUp);
            imMax.MouseLeftButtonUp += new MouseButtonEventHandler(imMax_MouseLeftButtonUp);
            imClose.MouseLeftButtonUp += new MouseButtonEventHandler(imClose_MouseLeftButtonUp);
        }

        private CaptureTVForm Capture
        {
            get { return InitWindow.MainPanel.DeviceNow[DeviceID].CaptureTVForm[CaptureID]; }
        }

        private void SizeWindow_Loaded(object sender, RoutedEventArgs e)
        {
            LoadImage();
        }

        public void ResetLanguage()
        {
            imTop.ToolTip = TalviVelUtility.Utility.GetLanuageString("Top", "Top");
            imMin.ToolTip = TalviVelUtility.Utility.GetLanuageString("Min", "Min");
            imMax.ToolTip = TalviVelUtility.Utility.GetLanuageString("Max", "Max");
            imClose.ToolTip = TalviVelUtility.Utility.GetLanuageString("Close", "Close");
        }

        public void LoadImage()
        {
            try
            {
                // With transparency on, the background is cleared so only the images show;
                // otherwise the main panel's colour is used.
                if (InitWindow.MainPanel.isTranspatent)
                    this.Background = Brushes.Transparent;
                else
                    this.Background = InitWindow.MainPanel.BackgroundColor;
                // The on-top button shows Down.png; all four images are absolute file URIs under
                // InitWindow.UIFolder.
                imTop.Source = new BitmapImage(new Uri(InitWindow.UIFolder + "\\TVR\\Down.png", UriKind.Absolute));
                imMin.Source = new BitmapImage(new Uri(InitWindow.UIFolder + "\\TVR\\Min.png", UriKind.Absolute));
                imMax.Source = new BitmapImage(new Uri(InitWindow.UIFolder + "\\TVR\\Max.png", UriKind.Absolute));
                imClose.Source = new BitmapImage(new Uri(InitWindow.UIFolder + "\\TVR\\Exit.png", UriKind.Absolute));
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("CaptureSize image error: " + ex.Message);
            }
        }

        private void imTop_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Toggles the viewer's on-top state by passing the inverse of its current TopMost to
            // SetTopMost.
            Capture.SetTopMost(!Capture.TopMost);
        }

        private void imMin_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The viewer is a Windows Forms window, so the WinForms WindowState is set here, not
            // the WPF one.
            Capture.WindowState = System.Windows.Forms.FormWindowState.Minimized;
        }

        private void imMax_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Capture.SetFullScreen();
        }

        private void imClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Closing is requested from MainPanel.Close_CaptureTV with this viewer's IDs, the same
            // call the viewer's own Exit menu item makes.
            InitWindow.MainPanel.Close_CaptureTV(DeviceID, CaptureID);
        }
    }
}
