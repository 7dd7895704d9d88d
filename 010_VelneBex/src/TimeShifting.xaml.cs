/*
 * Shows a time-shifting button with the same normal, hover, pressed and disabled picture swapping
 * as the other toolbar buttons. It also has a setup link that opens a borderless
 * TimeShiftingSetupForm next to the pointer. Releasing the button either starts time shifting on
 * the focused tuner form or stops it. When stopping, it passes that form's isSaveTSFile flag,
 * which the setup form's checkbox writes. OEM builds hide the setup link and paint the setup form
 * with the main panel's background. ResetLanguage refreshes tooltips and the setup form's text
 * direction.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;

namespace VelneBex
{
    /// <summary>
    /// TimeShifting.xaml 的互動邏輯
    /// </summary>
    public partial class TimeShifting : UserControl
    {
        /// <summary>
        /// This one setup window lives as long as the control. It is shown and hidden rather than
        /// closed, so the same instance can be shown again on every setup click.
        /// </summary>
        public TimeShiftingSetupForm TimeShiftingSF = new TimeShiftingSetupForm();

        public TimeShifting()
        {
            InitializeComponent();
            lbSetup.MouseUp += new MouseButtonEventHandler(lbSetup_MouseUp);
            imBack.MouseUp += new MouseButtonEventHandler(imBack_MouseUp);
            imBack.MouseEnter += new MouseEventHandler(imBack_MouseEnter);
            imBack.MouseLeave += new MouseEventHandler(imBack_MouseLeave);
            imBack.MouseLeftButtonDown += new MouseButtonEventHandler(imBack_MouseLeftButtonDown);
            Loaded += new RoutedEventHandler(Source_Loaded);

            // InitWindow.MainPanel must already exist when this control is constructed, because
            // isOEM is read here. Hidden keeps the link's layout space, unlike Collapsed.
            if (InitWindow.MainPanel.isOEM)
            {
                lbSetup.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        void imBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri UiUriLogo = new Uri(InitWindow.UIFolder + "\\buttons\\TimeShifting_P.png", UriKind.Absolute);
            ImageSource UiUriLogoSource = new BitmapImage(UiUriLogo);
            imBack.Source = UiUriLogoSource;
        }

        void imBack_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri UiUriLogo = new Uri(InitWindow.UIFolder + "\\buttons\\TimeShifting.png", UriKind.Absolute);
            ImageSource UiUriLogoSource = new BitmapImage(UiUriLogo);
            imBack.Source = UiUriLogoSource;
        }

        void imBack_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri UiUriLogo = new Uri(InitWindow.UIFolder + "\\buttons\\TimeShifting_O.png", UriKind.Absolute);
            ImageSource UiUriLogoSource = new BitmapImage(UiUriLogo);
            imBack.Source = UiUriLogoSource;
        }

        /// <summary>
        /// The control starts disabled, so LoadImage shows TimeShifting_D.png and clicks are
        /// ignored until IsEnabled is set true.
        /// </summary>
        void Source_Loaded(object sender, RoutedEventArgs e)
        {
            IsEnabled = false;
        }

        void lbSetup_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The form opens only when it is not already showing. Clicking the link while the form
            // is visible does nothing.
            if ((TimeShiftingSF.Visibility == System.Windows.Visibility.Hidden) || (TimeShiftingSF.Visibility == System.Windows.Visibility.Collapsed))
            {
                System.Windows.Media.Animation.DoubleAnimation myDoubleAnimation = new System.Windows.Media.Animation.DoubleAnimation();
                // Mouse.GetPosition gives a point relative to this control, and PointToScreen
                // turns it into screen device pixels. The transform on the next line converts
                // those pixels into the device-independent units that Window.Left/Top and
                // SystemParameters use, which matters on high-DPI screens.
                System.Windows.Point startPoint = this.PointToScreen(System.Windows.Input.Mouse.GetPosition(this));
                startPoint = PresentationSource.FromVisual(this).CompositionTarget.TransformFromDevice.Transform(startPoint);

                // If the form would run past the right edge of the primary screen, it opens to the
                // left of the pointer instead. For example, with a 1920-unit screen, a
                // 300-unit-wide form and a click at X = 1800: 1800 + 300 = 2100, which is more
                // than 1920, so Left = 1500. Only the primary screen's size is checked.
                if (startPoint.X + TimeShiftingSF.Width > System.Windows.SystemParameters.PrimaryScreenWidth)
                {
                    TimeShiftingSF.Left = startPoint.X - TimeShiftingSF.Width;
                }
                else
                {
                    TimeShiftingSF.Left = startPoint.X;
                }
                // The same flip applies vertically: if the form would pass the bottom edge, it
                // opens above the pointer.
                if (startPoint.Y + TimeShiftingSF.Height > System.Windows.SystemParameters.PrimaryScreenHeight)
                {
                    TimeShiftingSF.Top = startPoint.Y - TimeShiftingSF.Height;
                }
                else
                {
                    TimeShiftingSF.Top = startPoint.Y;
                }
                // No To value is set, so Height grows from 0 to the form's own Height over 0.2
                // seconds. The animation is started before Show so the window first appears
                // collapsed.
                myDoubleAnimation.From = 0;
                myDoubleAnimation.Duration = new Duration(TimeSpan.Parse("0:0:0.2"));
                TimeShiftingSF.BeginAnimation(System.Windows.Window.HeightProperty, myDoubleAnimation);
                TimeShiftingSF.Show();
            }
        }

        /// <summary>
        /// This goes back to the hover picture because the pointer is still over the button on
        /// release.
        /// </summary>
        void imBack_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Uri UiUriLogo = new Uri(InitWindow.UIFolder + "\\buttons\\TimeShifting_O.png", UriKind.Absolute);
            ImageSource UiUriLogoSource = new BitmapImage(UiUriLogo);
            imBack.Source = UiUriLogoSource;

            // With a focused device, the tuner kinds are checked in the order A, F, D, T, C, S,
            // and only the first focus ID that is not -1 is acted on. Capture focus is not handled
            // here.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    // isLiveMode makes the button a toggle. In live mode it calls
                    // TimeShiftingFunction; otherwise it calls StopTS.
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isLiveMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].TimeShiftingFunction();
                    }
                    else
                    {
                        // StopTS receives the form's own isSaveTSFile. That flag is set by
                        // TimeShiftingSetupForm's checkbox, so the checkbox state when stopping
                        // decides the value passed.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].StopTS(InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isSaveTSFile);
                    }
                }
                else if (InitWindow.MainPanel.FocusFtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].isLiveMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].TimeShiftingFunction();
                    }
                    else
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].StopTS(InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].isSaveTSFile);
                    }
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].isLiveMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].TimeShiftingFunction();
                    }
                    else
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].StopTS(InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].isSaveTSFile);
                    }
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].isLiveMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].TimeShiftingFunction();
                    }
                    else
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].StopTS(InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].isSaveTSFile);
                    }
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].isLiveMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].TimeShiftingFunction();
                    }
                    else
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].StopTS(InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].isSaveTSFile);
                    }
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].isLiveMode)
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].TimeShiftingFunction();
                    }
                    else
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].StopTS(InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].isSaveTSFile);
                    }
                }
            }
        }

        /// <summary>
        /// This passes the language change on to the setup window, then sets the two tooltips from
        /// the language table.
        /// </summary>
        public void ResetLanguage()
        {
            TimeShiftingSF.ResetLanguage();
            lbSetup.ToolTip = TalviVelUtility.Utility.GetLanuageString("TimeShiftingSetting", "Time Shifting Setting");        
            imBack.ToolTip = TalviVelUtility.Utility.GetLanuageString("TimeShifting", "Time Shifting");

            // The comparison uses ToLower, so it ignores case. Arabic, Hebrew and Farsi lay the
            // setup form out right to left, and every other language resets it to left to right.
            if (InitWindow.MainPanel.Language.ToLower() == "arabic" || InitWindow.MainPanel.Language.ToLower() == "hebrew" || InitWindow.MainPanel.Language.ToLower() == "farsi")
            {
                TimeShiftingSF.FlowDirection = FlowDirection.RightToLeft;
            }
            else
            {
                TimeShiftingSF.FlowDirection = FlowDirection.LeftToRight;
            }
        }

        public void LoadImage()
        {
            try
            {
                // Only OEM builds override the setup form's background. Other builds keep whatever
                // the form's XAML sets.
                if (InitWindow.MainPanel.isOEM)
                {
                    TimeShiftingSF.Background = InitWindow.MainPanel.BackgroundColor;
                }

                // IsEnabled is read at call time, so LoadImage must be called again after
                // IsEnabled changes for the picture to match. Errors from building the Uri or the
                // bitmap are logged rather than thrown.
                if (this.IsEnabled)
                {
                    Uri UiUriLogo = new Uri(InitWindow.UIFolder + "\\buttons\\TimeShifting.png", UriKind.Absolute);
                    ImageSource UiUriLogoSource = new BitmapImage(UiUriLogo);
                    imBack.Source = UiUriLogoSource;
                }
                else
                {
                    Uri UiUriLogo = new Uri(InitWindow.UIFolder + "\\buttons\\TimeShifting_D.png", UriKind.Absolute);
                    ImageSource UiUriLogoSource = new BitmapImage(UiUriLogo);
                    imBack.Source = UiUriLogoSource;
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("Timeshifting image error: " + ex.Message);
            }
        }      
    }
}
