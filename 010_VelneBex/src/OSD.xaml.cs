/*
 * Implements a WPF user control with an image button that shows the on-screen display for
 * whichever tuner or capture view has focus in InitWindow.MainPanel, and a setup label that opens
 * an OSDSetupForm next to the mouse. The constructor wires the mouse handlers, and the hover and
 * press handlers swap the button bitmap between files in InitWindow.UIFolder. The control disables
 * itself once it is loaded, and LoadImage picks the normal or disabled bitmap from IsEnabled. The
 * OSD click reads the shared focus IDs and the DeviceNow collection on MainPanel to find its
 * target form. ResetLanguage refreshes tooltips and the setup form's text direction.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using System.Windows.Input;
using System.Windows.Threading;

namespace VelneBex
{
    /// <summary>
    /// OSD.xaml 的互動邏輯
    /// </summary>
    public partial class OSD : UserControl
    {
        /// <summary>
        /// The setup window is created once with the control and reused, so each click on lbSetup
        /// repositions and shows the same instance rather than a new one.
        /// </summary>
        public OSDSetupForm OSDSF = new OSDSetupForm();

        public OSD()
        {
            InitializeComponent();
            // MouseUp on the image triggers the OSD, while Enter, Leave and LeftButtonDown only
            // change its bitmap to the hover, normal and pressed versions.
            imBack.MouseUp += new MouseButtonEventHandler(imBack_MouseUp);

            imBack.MouseEnter += new MouseEventHandler(imBack_MouseEnter);
            imBack.MouseLeave += new MouseEventHandler(imBack_MouseLeave);
            imBack.MouseLeftButtonDown += new MouseButtonEventHandler(imBack_MouseLeftButtonDown);
            lbSetup.MouseUp += new MouseButtonEventHandler(OSDSetup_MouseUp);
            this.Loaded += new RoutedEventHandler(Source_Loaded);
            // In OEM mode the setup label is hidden, so only the OSD button itself stays usable.
            if (InitWindow.MainPanel.isOEM)
            {
                lbSetup.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// The pressed bitmap is not replaced on MouseUp, so it stays until the pointer leaves the
        /// button and MouseLeave restores the normal image.
        /// </summary>
        void imBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\OSD_P.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            imBack.Source = imgSource;
        }

        void imBack_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\OSD.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            imBack.Source = imgSource;
        }

        void imBack_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\OSD_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            imBack.Source = imgSource;
        }

        /// <summary>
        /// Runs when the control is loaded.
        /// </summary>
        void Source_Loaded(object sender, RoutedEventArgs e)
        {
            // The control starts disabled once loaded, and LoadImage checks IsEnabled to choose
            // between OSD.png and OSD_D.png.
            this.IsEnabled = false;

        }

        /// <summary>
        /// Nothing happens unless a device has focus (FocusDeviceID is not -1). The branches test
        /// the focus IDs in a fixed order: analog, capture, FM, then D, T, C and S tuners. The
        /// first ID that is not -1 wins, so if several are set, only the earliest in that order
        /// gets the OSD.
        /// </summary>
        private void imBack_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    try
                    {
                        // ChannelNow is used as a zero-based index into aInfo, and the shown
                        // number adds one. For example, ChannelNow 4 with CHName "News" padded by
                        // null characters gives "5 - News" after Trim('\0') strips the padding. A
                        // bad index or a missing form lands in the catch and is only logged.
                        int index = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelNow;
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ShowOSD((index + 1).ToString() + " - " + InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].aInfo[index].CHName.Trim('\0'));
                    }
                    catch (Exception ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("OSD error: " + ex.Message);
                    }
                }
                else if (InitWindow.MainPanel.FocusCaptureID != -1)
                {
                    // The capture view has no channel list here, so it always gets the fixed text
                    // "OSD".
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].ShowOSD("OSD");
                }
                else if (InitWindow.MainPanel.FocusFtunerID != -1)
                {
                    try
                    {
                        // Same numbering as the analog branch, but it reads the FM form's fInfo
                        // list; "index + 1" turns ChannelNow 0 into channel "1".
                        int index = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].ChannelNow;
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].ShowOSD((index + 1).ToString() + " - " + InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].fInfo[index].CHName.Trim('\0'));
                    }
                    catch (Exception ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("OSD error: " + ex.Message);
                    }
                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    try
                    {
                        // The channel message is copied to the start form's label before the OSD
                        // is shown, so both places show the same text.
                        InitWindow.StartForm.lbChannel.Content = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelMessage;

                        // If the OSD timer is idle, the message is simply shown. If the timer is
                        // already running, the message is shown again and Enabled is switched off
                        // and back on, which restarts the timer's interval from this click.
                        if (!InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].OSDtimer.Enabled)
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ShowOSD(InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelMessage);
                        else
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ShowOSD(InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelMessage);
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].OSDtimer.Enabled = false;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].OSDtimer.Enabled = true;
                        }
                        // The EPG tick handler is called directly with null sender and arguments,
                        // so the programme information refreshes now instead of on the timer's
                        // next tick.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].tmShowEPG_Tick(null, null);
                    }
                    catch (Exception ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("OSD error: " + ex.Message);
                    }
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    try
                    {
                        // Same steps as the D tuner branch, applied to the ATSCForm selected by
                        // FocusTtunerID: label, OSD with timer restart, then an immediate EPG
                        // refresh.
                        InitWindow.StartForm.lbChannel.Content = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelMessage;

                        if (!InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].OSDtimer.Enabled)
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ShowOSD(InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelMessage);
                        else
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ShowOSD(InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelMessage);
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].OSDtimer.Enabled = false;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].OSDtimer.Enabled = true;
                        }
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].tmShowEPG_Tick(null, null);
                    }
                    catch (Exception ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("OSD error: " + ex.Message);
                    }
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    try
                    {
                        // Same steps again for the CTVForm selected by FocusCtunerID.
                        InitWindow.StartForm.lbChannel.Content = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelMessage;

                        if (!InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].OSDtimer.Enabled)
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ShowOSD(InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelMessage);
                        else
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ShowOSD(InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelMessage);
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].OSDtimer.Enabled = false;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].OSDtimer.Enabled = true;
                        }

                        // The direct EPG call comes after the OSD step, matching the order of the
                        // other digital branches.
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].tmShowEPG_Tick(null, null);
                    }
                    catch (Exception ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("OSD error: " + ex.Message);
                    }
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    try
                    {
                        // Same steps for the STVForm selected by FocusStunerID, the last type
                        // checked in the chain.
                        InitWindow.StartForm.lbChannel.Content = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelMessage;

                        if (!InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].OSDtimer.Enabled)
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ShowOSD(InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelMessage);
                        else
                        {
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ShowOSD(InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelMessage);
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].OSDtimer.Enabled = false;
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].OSDtimer.Enabled = true;
                        }
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].tmShowEPG_Tick(null, null);
                    }
                    catch (Exception ex)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("OSD error: " + ex.Message);
                    }
                }
            }
        }
        /// <summary>
        /// Opens the setup window at the cursor, flipping it to the other side of the cursor when
        /// it would run off the primary screen, and grows its height in with a short animation.
        /// </summary>
        void OSDSetup_MouseUp(object sender, MouseButtonEventArgs e)
        {
            DoubleAnimation apperHA = new DoubleAnimation();
            // The OSD button is set to its hover image while the setup window opens.
            Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\OSD_O.png", UriKind.Absolute);
            ImageSource imgSource = new BitmapImage(uri);
            imBack.Source = imgSource;
            // The mouse position is converted to screen device pixels and then, through
            // TransformFromDevice, to device-independent units. This lets it be compared with
            // OSDSF.Width and SystemParameters, which use those units. At 150% scaling, a device
            // point of (1500, 900) becomes (1000, 600).
            System.Windows.Point p = this.PointToScreen(System.Windows.Input.Mouse.GetPosition(this));
            p = PresentationSource.FromVisual(this).CompositionTarget.TransformFromDevice.Transform(p);
            //if the form will over the boundary, adjust it 
            if (p.X + OSDSF.Width > SystemParameters.PrimaryScreenWidth)
            {
                OSDSF.Left = p.X - OSDSF.Width;
            }
            else
            {
                OSDSF.Left = p.X;
            }
            // The vertical check works the same way: the form opens above the cursor when its
            // height would pass the bottom of the primary screen.
            if (p.Y + OSDSF.Height > SystemParameters.PrimaryScreenHeight)
            {
                OSDSF.Top = p.Y - OSDSF.Height;
            }
            else
            {
                OSDSF.Top = p.Y;
            }

            // With only From set, the animation runs the window's Height from 0 up to its base
            // Height value.
            apperHA.From = 0;
            // "0:0:0.2" parses to 200 milliseconds.
            apperHA.Duration = new Duration(TimeSpan.Parse("0:0:0.2"));
            // The animation starts before Show, so the window first appears at zero height and
            // grows to full size.
            OSDSF.BeginAnimation(HeightProperty, apperHA);
            OSDSF.Show();
        }

        /// <summary>
        /// Updates the setup form's language first, then sets the two tooltips by passing a lookup
        /// key and an English text to GetLanuageString.
        /// </summary>
        public void ResetLanguage()
        {
            OSDSF.ResetLanguage();

            lbSetup.ToolTip = TalviVelUtility.Utility.GetLanuageString("OSDSetting", "OSD Setting");
            imBack.ToolTip = TalviVelUtility.Utility.GetLanuageString("OSD", "OSD");

            // The language name is lower-cased before comparing, so any casing of Arabic, Hebrew
            // or Farsi matches. Only the setup form's FlowDirection changes; this control's own
            // direction is left as it is.
            if (InitWindow.MainPanel.Language.ToLower() == "arabic" || InitWindow.MainPanel.Language.ToLower() == "hebrew" || InitWindow.MainPanel.Language.ToLower() == "farsi")
            {
                OSDSF.FlowDirection = System.Windows.FlowDirection.RightToLeft;
            }
            else
            {
                OSDSF.FlowDirection = System.Windows.FlowDirection.LeftToRight;
            }
        }

        /// <summary>
        /// Sets the OSD button bitmap from the control's current enabled state. Any exception while
        /// building the URI or bitmap is written to the error log instead of being thrown.
        /// </summary>
        public void LoadImage()
        {
            try
            {
                // In OEM mode the setup form takes MainPanel's BackgroundColor. Otherwise its
                // background is left untouched.
                if (InitWindow.MainPanel.isOEM)
                {
                    OSDSF.Background = InitWindow.MainPanel.BackgroundColor;
                }
                // Because Source_Loaded disables the control, this shows OSD_D.png unless
                // IsEnabled has been set to true before the call.
                if (this.IsEnabled)
                {
                    Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\OSD.png", UriKind.Absolute);
                    ImageSource imgSource = new BitmapImage(uri);
                    imBack.Source = imgSource;

                }
                else
                {
                    Uri uri = new Uri(InitWindow.UIFolder + "\\buttons\\OSD_D.png", UriKind.Absolute);
                    ImageSource imgSource = new BitmapImage(uri);
                    imBack.Source = imgSource;
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("OSD image error: " + ex.Message);
            }
        }
    }

}
