/*
 * A WPF toolbar control whose image button starts recording on whichever device form currently has
 * focus, and whose setup label opens a capture settings window next to the mouse pointer. Focus,
 * the device table, the language, the OEM flag and the UI folder all come from shared static state
 * on InitWindow and InitWindow.MainPanel. The button image is swapped between normal, hover,
 * pressed and disabled PNG files from the UI folder's buttons subfolder as the mouse moves and
 * clicks.
 */
using System;
using TalviVelUtility;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;


namespace VelneBex
{
    /// <summary>
    /// Interaction logic for Capture.xaml
    /// </summary>
    public partial class Capture : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// A single settings window is created with the control and reused on every click of
        /// lbSetup, so its position and language settings persist between openings.
        /// </summary>
        public CaptureSetupForm CaptureSF = new CaptureSetupForm();

        public Capture()
        {
            InitializeComponent();

            imBack.MouseUp += new MouseButtonEventHandler(imBack_MouseUp);
            imBack.MouseEnter += new MouseEventHandler(imBack_MouseEnter);
            imBack.MouseLeave += new MouseEventHandler(imBack_MouseLeave);
            imBack.MouseLeftButtonDown += new MouseButtonEventHandler(imBack_MouseLeftButtonDown);
            lbSetup.MouseUp += new MouseButtonEventHandler(lbSetup_MouseUp);

            Loaded += new RoutedEventHandler(Source_Loaded);

            // In OEM mode the settings label is hidden, so the settings window cannot be opened
            // from this control.
            if (InitWindow.MainPanel.isOEM)
                this.lbSetup.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Pressing shows the "_P" image; the release handler restores the hover image.
        /// </summary>
        private void imBack_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var uriSource = new Uri(InitWindow.UIFolder + @"\buttons\Capture_P.png", UriKind.Absolute);
            ImageSource imgSource = new System.Windows.Media.Imaging.BitmapImage(uriSource);
            imBack.Source = imgSource;
        }

        private void imBack_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var uriSource = new Uri(InitWindow.UIFolder + @"\buttons\Capture.png", UriKind.Absolute);
            ImageSource imgSource = new System.Windows.Media.Imaging.BitmapImage(uriSource);
            imBack.Source = imgSource;
        }

        private void imBack_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var uriSource = new Uri(InitWindow.UIFolder + @"\buttons\Capture_O.png", UriKind.Absolute);
            ImageSource imgSource = new System.Windows.Media.Imaging.BitmapImage(uriSource);
            imBack.Source = imgSource;
        }

        /// <summary>
        /// The control disables itself each time it is loaded, so the button does not respond until
        /// IsEnabled is set to true again.
        /// </summary>
        void Source_Loaded(object sender, RoutedEventArgs e)
        {
            this.IsEnabled = false;
        }

        private void lbSetup_MouseUp(object sender, MouseButtonEventArgs e)
        {
            DoubleAnimation ani = new DoubleAnimation();
            // The pointer position is converted to screen coordinates before it is compared with
            // the primary screen size.
            Point pos = PointToScreen(Mouse.GetPosition(this));

            // The window opens to the right of the pointer unless it would pass the screen's right
            // edge, in which case it opens to the left. For example, with pos.X 1800, Width 300
            // and a screen width of 1920, 2100 exceeds 1920, so Left becomes 1500 divided by
            // MainPanel.DPI.
            if (pos.X + CaptureSF.Width > SystemParameters.PrimaryScreenWidth)
                CaptureSF.Left = (pos.X - CaptureSF.Width) / InitWindow.MainPanel.DPI;
            else
                CaptureSF.Left = pos.X / InitWindow.MainPanel.DPI;

            // The same rule applies vertically: the window is placed above the pointer when
            // placing it below would pass the bottom edge.
            if (pos.Y + CaptureSF.Height > SystemParameters.PrimaryScreenHeight)
                CaptureSF.Top = (pos.Y - CaptureSF.Height) / InitWindow.MainPanel.DPI;
            else
                CaptureSF.Top = pos.Y / InitWindow.MainPanel.DPI;

            // With only From set, the animation grows the window's height from 0 to its normal
            // height over 0.2 seconds. It is started before Show so the window first appears
            // collapsed.
            ani.From = 0;
            ani.Duration = new Duration(TimeSpan.Parse("0:0:0.2"));
            CaptureSF.BeginAnimation(FrameworkElement.HeightProperty, ani);

            CaptureSF.Show();

        }

        void imBack_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var uriSource = new Uri(InitWindow.UIFolder + @"\buttons\Capture_O.png", UriKind.Absolute);
            ImageSource imgSource = new System.Windows.Media.Imaging.BitmapImage(uriSource);
            imBack.Source = imgSource;

            // Nothing is recorded unless a device has focus; -1 marks "no focus" for every ID
            // checked here.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                // The focus IDs are tested in a fixed order: analog, capture, FM, then the four
                // TS-capable tuner types. Only the first one that is not -1 receives the Recording
                // call, so if several IDs are set, the later ones are ignored.
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].Recording(0);
                else if (InitWindow.MainPanel.FocusCaptureID != -1)
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].Recording(0);
                else if (InitWindow.MainPanel.FocusFtunerID != -1)
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].Recording(0);
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    // For these forms, the form's own CaptureTS flag is passed as the first
                    // argument of Recording, and 0 as the second.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].CaptureTS)
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].Recording(true, 0);
                    else
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].Recording(false, 0);
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].CaptureTS)
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].Recording(true, 0);
                    else
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].Recording(false, 0);
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CaptureTS)
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].Recording(true, 0);
                    else
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].Recording(false, 0);
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].CaptureTS)
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].Recording(true, 0);
                    else
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].Recording(false, 0);
                }
            }
        }

        public void ResetLanguage()
        {
            CaptureSF.ResetLanguage();
            lbSetup.ToolTip = TalviVelUtility.Utility.GetLanuageString("CaptureSetting", "Capture Setting");
            imBack.ToolTip = TalviVelUtility.Utility.GetLanuageString("Capture", "Capture");
            // The language name is lower-cased, so Arabic, Hebrew and Farsi match in any casing.
            // Only the settings window's flow direction changes; this control keeps its own
            // layout.
            if (InitWindow.MainPanel.Language.ToLower() == "arabic" || InitWindow.MainPanel.Language.ToLower() == "hebrew" || InitWindow.MainPanel.Language.ToLower() == "farsi")
            {
                CaptureSF.FlowDirection = System.Windows.FlowDirection.RightToLeft;
            }
            else
            {
                CaptureSF.FlowDirection = System.Windows.FlowDirection.LeftToRight;
            }
        }

        /// <summary>
        /// The setup background is set first, and the button image is chosen from IsEnabled:
        /// Capture.png when enabled, Capture_D.png when disabled. Call it again after IsEnabled
        /// changes so the image matches.
        /// </summary>
        public void LoadImage()
        {
            try
            {
                if (InitWindow.MainPanel.isOEM)
                    this.CaptureSF.Background = InitWindow.MainPanel.BackgroundColor;

                if (this.IsEnabled)
                {
                    var uriSource = new Uri(InitWindow.UIFolder + @"\buttons\Capture.png", UriKind.Absolute);
                    ImageSource imgSource = new System.Windows.Media.Imaging.BitmapImage(uriSource);
                    imBack.Source = imgSource;
                }
                else
                {
                    var uriSource = new Uri(InitWindow.UIFolder + @"\buttons\Capture_D.png", UriKind.Absolute);
                    ImageSource imgSource = new System.Windows.Media.Imaging.BitmapImage(uriSource);
                    imBack.Source = imgSource;
                }

            }
            catch (Exception XX)
            {
                InitWindow.MainPanel.WriteErrorMessage("Capture image error: " + XX.Message);
            }
        }
    }
}
