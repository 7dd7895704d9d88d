/*
 * A WPF user control that pairs an image button with a setup label to drive a video colour-mode
 * popup held in VideoSF. Hovering over and pressing the image swaps its picture between files in
 * the buttons folder under InitWindow.UIFolder. Releasing the image steps a DMType value in the
 * current user's registry key from 0 to 4 and back to 0, and copies each new value into the
 * popup's combo box. Clicking the label places the popup near the mouse, keeps it on the primary
 * screen and opens it with a height animation. ResetLanguage, LoadImage and the colour-mode
 * methods are public, and the colour-mode methods pass straight through to VideoSF.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using TalviVelUtility;
using Microsoft.Win32;
namespace VelneBex
{
    public partial class Video : UserControl
    {
        /// <summary>
        /// The popup is created once with the control and reused for every opening, so its position
        /// and combo selection carry over between showings.
        /// </summary>
        public VideoSetupForm VideoSF = new VideoSetupForm();
        public Video()
        {
            InitializeComponent();
            imBack.MouseUp += new MouseButtonEventHandler(imBack_MouseUp);
            imBack.MouseEnter += new MouseEventHandler(imBack_MouseEnter);
            imBack.MouseLeave += new MouseEventHandler(imBack_MouseLeave);
            imBack.MouseLeftButtonDown += new MouseButtonEventHandler(imBack_MouseLeftButtonDown);
            lbSetup.MouseLeftButtonUp += new MouseButtonEventHandler(lbSetup_MouseLeftButtonUp);

            // Once loaded the control disables itself, and LoadImage then picks the disabled
            // picture unless IsEnabled has been set back to true.
            this.Loaded += new RoutedEventHandler(Source_Loaded);
            // In OEM mode the setup label is hidden, which leaves no way to open the popup from
            // this control.
            if (InitWindow.MainPanel.isOEM == true)
            {
                lbSetup.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// The pressed picture shows only while the left button is down, and imBack_MouseUp
        /// restores the hover picture.
        /// </summary>
        private void imBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri Photo = new Uri(InitWindow.UIFolder + "\\buttons\\Video_P.png", UriKind.Absolute);
            ImageSource BitmapSrc = new BitmapImage(Photo);
            imBack.Source = BitmapSrc;
        }

        private void imBack_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri Photo = new Uri(InitWindow.UIFolder + "\\buttons\\Video.png", UriKind.Absolute);
            ImageSource BitmapSrc = new BitmapImage(Photo);
            imBack.Source = BitmapSrc;
        }

        private void imBack_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri Photo = new Uri(InitWindow.UIFolder + "\\buttons\\Video_O.png", UriKind.Absolute);
            ImageSource BitmapSrc = new BitmapImage(Photo);
            imBack.Source = BitmapSrc;
        }
        private void Source_Loaded(object sender, RoutedEventArgs e)
        {
            this.IsEnabled = false;
        }
        private void lbSetup_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The popup opens only when it is not already visible, so a click while it is showing
            // does nothing.
            if (VideoSF.Visibility == Visibility.Hidden || VideoSF.Visibility == Visibility.Collapsed)
            {
                // Any FocusFtunerID other than -1 blocks the popup from opening.
                if (InitWindow.MainPanel.FocusFtunerID == -1)
                {
                    DoubleAnimation anim_1 = new DoubleAnimation();
                    Point pt = PointToScreen(Mouse.GetPosition(this));
                    // The screen point is in device pixels, and this converts it to
                    // device-independent units so it can be compared with VideoSF.Width and
                    // SystemParameters. At 150% scaling, a device x of 1500 becomes 1000.
                    pt = PresentationSource.FromVisual(this).CompositionTarget.TransformFromDevice.Transform(pt);
                    // The popup flips to the left of the cursor when it would pass the right edge.
                    // For example, pt.X 1800 plus width 300 gives 2100, which exceeds 1920, so
                    // Left becomes 1500.
                    if (pt.X + VideoSF.Width > SystemParameters.PrimaryScreenWidth)
                    {
                        VideoSF.Left = pt.X - VideoSF.Width;
                    }
                    else
                    {
                        VideoSF.Left = pt.X;
                    }
                    if (pt.Y + VideoSF.Height > SystemParameters.PrimaryScreenHeight)
                    {
                        VideoSF.Top = pt.Y - VideoSF.Height;
                    }
                    else
                    {
                        VideoSF.Top = pt.Y;
                    }
                    // With From set to 0 and no To, the Height grows from 0 to its base value over
                    // 0.2 seconds.
                    anim_1.From = 0;
                    anim_1.Duration = new Duration(TimeSpan.Parse("0:0:0.2"));
                    VideoSF.BeginAnimation(Label.HeightProperty, anim_1);
                    VideoSF.Show();
                }
            }
        }

        private void imBack_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Uri Photo = new Uri(InitWindow.UIFolder + "\\buttons\\Video_O.png", UriKind.Absolute);
            ImageSource BitmapSrc = new BitmapImage(Photo);
            imBack.Source = BitmapSrc;
            // A missing value reads as 0, and a value that cannot be converted is also treated as
            // 0. If the key is missing, dmtype stays -1 and nothing is written.
            int dmtype=-1;
            // The key is opened writable so that the SetValue calls below can store the new mode.
            RegistryKey applicationdataKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            {
                try{
                    if (applicationdataKey != null)
                    {
                        dmtype = Convert.ToInt16(applicationdataKey.GetValue("DMType", 0));
                    }
                }catch{
                    dmtype = 0;
                }

                if (applicationdataKey != null)
                {
                    // Each release advances the mode by one and wraps 4 back to 0, keeping the
                    // combo index equal to the stored value. For example, a stored 2 becomes index
                    // 3 and DMType 3. A stored value outside 0 to 4 matches no case and leaves
                    // both unchanged.
                    switch (dmtype)
                    {
                        case 0: 
                            {
                                VideoSF.cbDModeType.SelectedIndex = 1;
                                applicationdataKey.SetValue("DMType", 1);
                                break;
                            }
                        case 1:
                            {
                                VideoSF.cbDModeType.SelectedIndex = 2;
                                applicationdataKey.SetValue("DMType", 2);
                                break;
                            }
                        case 2:
                            {
                                VideoSF.cbDModeType.SelectedIndex = 3;
                                applicationdataKey.SetValue("DMType", 3);
                                break;
                            }
                        case 3:
                            {
                                VideoSF.cbDModeType.SelectedIndex = 4;
                                applicationdataKey.SetValue("DMType", 4);
                                break;
                            }
                        case 4:
                            {
                                VideoSF.cbDModeType.SelectedIndex = 0;
                                applicationdataKey.SetValue("DMType", 0);
                                break;
                            }
                    }
                }
            }
            // The key is closed whether or not it was updated.
            if (applicationdataKey != null)
            {
                applicationdataKey.Close();
            }
        }

        public void ResetLanguage()
        {
            VideoSF.ResetLanguage();
            lbSetup.ToolTip = Utility.GetLanuageString("VideoSetting", "Video Setting");
            imBack.ToolTip = Utility.GetLanuageString("DefaultColor","Default Color");
            // The language name is lowercased before comparing, and the popup is laid out right to
            // left only for Arabic, Hebrew and Farsi.
            if (InitWindow.MainPanel.Language.ToLower() == "arabic" || InitWindow.MainPanel.Language.ToLower() == "hebrew" || InitWindow.MainPanel.Language.ToLower() == "farsi")
            {
                VideoSF.FlowDirection = System.Windows.FlowDirection.RightToLeft;
            }
            else
            {
                VideoSF.FlowDirection = System.Windows.FlowDirection.LeftToRight;
            }
        }
        /// <summary>
        /// Any failure while loading, such as a bad path, is written to the error log instead of
        /// being thrown.
        /// </summary>
        public void LoadImage()
        {
            try
            {
                if (InitWindow.MainPanel.isOEM == true)
                {
                    VideoSF.Background = InitWindow.MainPanel.BackgroundColor;
                }
                if (IsEnabled)
                {
                    Uri Photo = new Uri(InitWindow.UIFolder + "\\buttons\\Video.png", UriKind.Absolute);
                    ImageSource BitmapSrc = new BitmapImage(Photo);
                    imBack.Source = BitmapSrc;
                }
                else
                {
                    Uri Photo = new Uri(InitWindow.UIFolder + "\\buttons\\Video_D.png", UriKind.Absolute);
                    ImageSource BitmapSrc = new BitmapImage(Photo);
                    imBack.Source = BitmapSrc;
                }
            }
            catch (Exception Ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("Video image error: " + Ex.Message);
            }
        }
        /// <summary>
        /// These methods pass the requested colour mode straight to the popup.
        /// </summary>
        public void SetDefaultColor()
        {
            VideoSF.SetDefaultMode();
        }
        public void SetColorMode1()
        {
            VideoSF.SetMode1();
        }
        public void SetColorMode2()
        {
            VideoSF.SetMode2();
        }
        public void SetColorMode3()
        {
            VideoSF.SetMode3();
        }
        public void SetUserMode()
        {
            VideoSF.SetUserMode();
        }
    }
}
