/*
 * A toolbar control whose image button tells the focused tuner form to run its channel preview,
 * and whose setup label opens a separate setup form beside the pointer. The button bitmap is
 * swapped among normal, hover, pressed and disabled images under the UI folder, and LoadImage
 * picks normal or disabled from IsEnabled. The control disables itself once loaded, and whenever
 * it becomes disabled the setup form is hidden. ResetLanguage refreshes tooltips and mirrors the
 * setup form for right-to-left languages. All shared state (OEM flag, DPI, focus indices, device
 * list, language) is read from InitWindow.MainPanel.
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
    public partial class ChannelPreview : UserControl
    {
        /// <summary>
        /// Created once with the control and reused: the setup label shows it, and disabling the
        /// control or calling HideForm hides it.
        /// </summary>
        public ChannelPreviewSetupForm ChannelPreviewSF = new ChannelPreviewSetupForm();
        public ChannelPreview()
        {
            InitializeComponent();
            
            // The enter, leave and left-button-down handlers only swap the bitmap; the preview
            // action itself runs in MouseUp.
            imBack.MouseUp += new MouseButtonEventHandler(imBack_MouseUp);
            imBack.MouseEnter+=new MouseEventHandler(imBack_MouseEnter);
            imBack.MouseLeave += new MouseEventHandler(imBack_MouseLeave);
            imBack.MouseLeftButtonDown += new MouseButtonEventHandler(imBack_MouseLeftButtonDown);
            lbSetup.MouseUp += new MouseButtonEventHandler(lbSetup_MouseUp);
			this.Loaded += new RoutedEventHandler(Source_Loaded);

			this.IsEnabledChanged += new DependencyPropertyChangedEventHandler(ChannelPreview_IsEnabledChanged);

            // In OEM mode the setup label is hidden, so the setup form cannot be opened from this
            // control.
            if (InitWindow.MainPanel.isOEM)
            {
                lbSetup.Visibility = Visibility.Hidden;

            }
        }

        private void ChannelPreview_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
			// Hiding here keeps an open setup form from staying on screen while the control cannot
			// be used.
			if (!this.IsEnabled)
			{
				ChannelPreviewSF.Hide();
			}
        }

        void imBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The _P bitmap shows while the left button is held; MouseUp then switches to the _O
            // bitmap used for hover.
            Uri ur = new Uri(InitWindow.UIFolder + @"\buttons\ChannelPreview_P.png", UriKind.Absolute);
            ImageSource im = new BitmapImage(ur);
            imBack.Source = im;
        }

        void imBack_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri ur = new Uri(InitWindow.UIFolder + @"\buttons\ChannelPreview.png", UriKind.Absolute);
            ImageSource im = new BitmapImage(ur);
            imBack.Source = im;
        }

        void imBack_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri ur = new Uri(InitWindow.UIFolder + @"\buttons\ChannelPreview_O.png", UriKind.Absolute);
            ImageSource im = new BitmapImage(ur);
            imBack.Source = im;
        }

		void Source_Loaded(object sender, RoutedEventArgs e)
		{

			// The control starts disabled after loading; this also fires IsEnabledChanged, which
			// hides the setup form.
			this.IsEnabled = false;

		}

        void lbSetup_MouseUp(object sender, MouseButtonEventArgs e)
        {

            // Runs only when the form is not already visible, so repeated clicks do not move an
            // open form.
            if (ChannelPreviewSF.Visibility == Visibility.Hidden || ChannelPreviewSF.Visibility==Visibility.Collapsed)
            {
                DoubleAnimation da = new DoubleAnimation();
                // Example: with a form Width of 300, a primary screen width of 1920 and DPI 1.25,
                // a click at X 1800 overflows (1800+300 > 1920), so Left = (1800-300)/1.25 = 1200;
                // the vertical check works the same way.
                Point p = this.PointToScreen(Mouse.GetPosition(this));
                if (p.X + ChannelPreviewSF.Width > SystemParameters.PrimaryScreenWidth)
                {
                    ChannelPreviewSF.Left = (p.X- ChannelPreviewSF.Width) / InitWindow.MainPanel.DPI; 
                }
                else
                {
                    ChannelPreviewSF.Left = p.X / InitWindow.MainPanel.DPI;
                }
                if (p.Y + ChannelPreviewSF.Height > SystemParameters.PrimaryScreenHeight)
                {
                    ChannelPreviewSF.Top = (p.Y - ChannelPreviewSF.Height) / InitWindow.MainPanel.DPI;   
                }
                else {
                    ChannelPreviewSF.Top = p.Y / InitWindow.MainPanel.DPI;

                }
                // With no To value, Height grows from 0 to the form's own Height over 0.2 seconds.
                da.From = 0;
                da.Duration = new Duration(TimeSpan.Parse("0:0:0.2"));
                ChannelPreviewSF.BeginAnimation(Canvas.HeightProperty, da);
                ChannelPreviewSF.Show();
            }
        }

        void imBack_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Uri ur = new Uri(InitWindow.UIFolder + @"\buttons\ChannelPreview_O.png", UriKind.Absolute);
            ImageSource im = new BitmapImage(ur);
            imBack.Source = im;
            // Nothing happens unless a device has focus; then the first tuner index that is not -1
            // wins, checked in the order Atuner, Dtuner, Ttuner, Ctuner, Stuner, and the matching
            // form of that device is called.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelPreview();

                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelPreview();
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {

                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelPreview();
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelPreview();
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelPreview();
                }
            }

        }

        public void ResetLanguage()
        {
            ChannelPreviewSF.ResetLanguage();
            lbSetup.ToolTip = TalviVelUtility.Utility.GetLanuageString("ChannelSetting", "Channel Setting");
            imBack.ToolTip = TalviVelUtility.Utility.GetLanuageString("ChannelPreview", "ChannelPreview");
            // The language is lower-cased before comparing. Arabic, Hebrew and Farsi make the form
            // right-to-left, and any other language sets it back to left-to-right, so switching
            // away undoes the mirroring.
            if (InitWindow.MainPanel.Language.ToLower() == "arabic" || InitWindow.MainPanel.Language.ToLower() == "hebrew" || InitWindow.MainPanel.Language.ToLower()=="farsi")
            {
                ChannelPreviewSF.FlowDirection = FlowDirection.RightToLeft;
            }
            else
            {
                ChannelPreviewSF.FlowDirection = FlowDirection.LeftToRight;
            }
        }

        public void LoadImage()
        {
            try
            {
                // OEM builds take the setup form background from the main panel.
                if (InitWindow.MainPanel.isOEM)
                {
                    ChannelPreviewSF.Background = InitWindow.MainPanel.BackgroundColor;
                }
                // The bitmap follows IsEnabled at the time of the call, and the enabled-change
                // handler does not reload it, so call this again after the enabled state changes.
                if (this.IsEnabled)
                {
                    Uri ur = new Uri(InitWindow.UIFolder + @"\buttons\ChannelPreview.png", UriKind.Absolute);
                    ImageSource im = new BitmapImage(ur);
                    imBack.Source = im;
                }
                else
                {

                    Uri ur = new Uri(InitWindow.UIFolder + @"\buttons\ChannelPreview_D.png", UriKind.Absolute);
                    ImageSource im = new BitmapImage(ur);
                    imBack.Source = im;
                }

            }
            catch (Exception e)
            {
                // Load failures are logged through the main panel rather than thrown to the
                // caller.
                InitWindow.MainPanel.WriteErrorMessage("ChannelPreview image error: " + e.Message);
            }
        }

        public void HideForm()
        {
            // Sets Visibility directly; a Hidden form passes the check in lbSetup_MouseUp, so the
            // setup label can open it again.
            ChannelPreviewSF.Visibility = Visibility.Hidden;
        }




    }
}
