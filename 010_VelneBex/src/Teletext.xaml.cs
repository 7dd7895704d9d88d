/*
 * Provides the teletext toolbar button and the small setup popup it opens. The button swaps
 * between normal, hover, pressed and disabled images loaded from files under InitWindow.UIFolder.
 * A click sends a teletext toggle to whichever tuner form currently has focus. The setup label
 * positions and shows the single TeletextSetupForm instance held in TeletextSF. The control
 * disables itself once loaded, and LoadImage reads IsEnabled to choose between the normal and the
 * disabled image.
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
    /// Teletext.xaml 的互動邏輯
    /// </summary>
    public partial class Teletext : UserControl
    {

        /// <summary>
        /// One popup instance is created with this control and reused. It is hidden and shown again
        /// rather than rebuilt, so its checkbox state and page text persist between openings.
        /// </summary>
        public TeletextSetupForm TeletextSF = new TeletextSetupForm();
        
        public Teletext()
        {
            InitializeComponent();
            this.imBack.MouseUp += new MouseButtonEventHandler(this.imBack_MouseUp);
            this.lbSetup.MouseUp += new MouseButtonEventHandler(this.lbSetup_MouseUp);
            this.imBack.MouseEnter+=new MouseEventHandler(imBack_MouseEnter);
            this.imBack.MouseLeave+=new MouseEventHandler(imBack_MouseLeave);
            this.imBack.MouseLeftButtonDown += new MouseButtonEventHandler(imBack_MouseLeftButtonDown);
            this.Loaded += new RoutedEventHandler(Source_Loaded);
            // In OEM mode the setup label is hidden, so the popup cannot be opened from this
            // control.
            if (InitWindow.MainPanel.isOEM)
                lbSetup.Visibility = Visibility.Hidden;
        }

        void imBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\Teletext_P.png", UriKind.Absolute);
            ImageSource imageSource = new BitmapImage(uri);
            imBack.Source = imageSource;
        }

        void imBack_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\Teletext.png", UriKind.Absolute);
            ImageSource imageSource = new BitmapImage(uri);
            imBack.Source = imageSource;
        }

        void imBack_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\Teletext_O.png", UriKind.Absolute);
            ImageSource imageSource = new BitmapImage(uri);
            imBack.Source = imageSource;
        }

        private void Source_Loaded(object sender, RoutedEventArgs e)
        {
            // The control is disabled as soon as it loads. LoadImage then picks the disabled image
            // unless IsEnabled has been set back to true before it runs.
            this.IsEnabled = false;
        }

        private void lbSetup_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The popup is only opened when it is not already showing. A second click while it is
            // visible does nothing.
            if (TeletextSF.Visibility == Visibility.Hidden || TeletextSF.Visibility == Visibility.Collapsed)
            {
                DoubleAnimation animation = new DoubleAnimation();
                // The mouse position is converted to screen pixels and then to device-independent
                // units. Window.Left and Top use those units, so the result stays correct on
                // high-DPI screens.
                System.Windows.Point PT1 = this.PointToScreen(Mouse.GetPosition(this));
                PT1 = PresentationSource.FromVisual(this).CompositionTarget.TransformFromDevice.Transform(PT1);
                // If the popup would run past the primary screen's right edge, it opens to the
                // left of the cursor instead. For example, with a 1920-wide screen, a 300-wide
                // form and a click at X=1800, the sum 2100 exceeds 1920, so Left becomes 1500.
                if (PT1.X + TeletextSF.Width > SystemParameters.PrimaryScreenWidth)
                    TeletextSF.Left = PT1.X - TeletextSF.Width;
                else
                    TeletextSF.Left = PT1.X;

                if (PT1.Y + TeletextSF.Height > SystemParameters.PrimaryScreenHeight)
                    TeletextSF.Top = PT1.Y - TeletextSF.Height;
                else
                    TeletextSF.Top = PT1.Y;
                
                // The animation has no To value, so the height grows from 0 to the form's own
                // Height over 0.2 seconds. It is started just before Show, so the form appears to
                // unroll.
                animation.From = 0;
                animation.Duration = new Duration(TimeSpan.Parse("0:0:0.2"));
                TeletextSF.BeginAnimation(HeightProperty, animation);
                TeletextSF.Show();
            }
        }

        private void imBack_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The image returns to the hover version on release, because the pointer is still over
            // the button.
            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\Teletext_O.png", UriKind.Absolute);
            ImageSource imageSource = new BitmapImage(uri);
            imBack.Source = imageSource;
            // Focus is checked in a fixed order: analog, then D, then C, then S tuner IDs. The
            // first ID that is not -1 receives the call, and nothing happens if all are -1.
            if (InitWindow.MainPanel.FocusAtunerID != -1)
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].SetTeletext();
            else if (InitWindow.MainPanel.FocusDtunerID != -1)
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].SetTeletext();
            else if (InitWindow.MainPanel.FocusCtunerID != -1)
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].SetTeletext();
            else if (InitWindow.MainPanel.FocusStunerID != -1)
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].SetTeletext();
        }

        public void ResetLanguage()
        {
            TeletextSF.ResetLanguage();
            lbSetup.ToolTip = TalviVelUtility.Utility.GetLanuageString("TeletextSetting", "Teletext Setting");
            imBack.ToolTip = TalviVelUtility.Utility.GetLanuageString("Teletext","Teletext");
            // The language name is compared case-insensitively. Only these three languages switch
            // the popup to right-to-left layout.
            if (InitWindow.MainPanel.Language.ToLower() == "arabic" || InitWindow.MainPanel.Language.ToLower() == "hebrew" || InitWindow.MainPanel.Language.ToLower() == "farsi")
                TeletextSF.FlowDirection = FlowDirection.RightToLeft;
            else
                TeletextSF.FlowDirection = FlowDirection.LeftToRight;
        }

        public void LoadImage()
        {
            try
            {
                if (InitWindow.MainPanel.isOEM)
                    TeletextSF.Background = InitWindow.MainPanel.BackgroundColor;
                
                // The disabled image is used whenever IsEnabled is false, which is the state
                // Source_Loaded leaves the control in.
                if (this.IsEnabled)
                {
                    Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\Teletext.png", UriKind.Absolute);
                    ImageSource imageSource = new BitmapImage(uri);
                    imBack.Source = imageSource;
                }
                else
                {
                    Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\Teletext_D.png", UriKind.Absolute);
                    ImageSource imageSource = new BitmapImage(uri);
                    imBack.Source = imageSource;
                }
            }
            catch (Exception e)
            {
                // A missing image file or bad path is logged instead of thrown, and the button
                // keeps its previous image.
                InitWindow.MainPanel.WriteErrorMessage("Teletext image error: " + e.Message);
            }
        }
    }
}
