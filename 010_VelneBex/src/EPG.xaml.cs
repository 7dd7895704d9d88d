/*
 * Shows one image button that changes its picture with the mouse state and, when released, toggles
 * one of sixteen forms built in advance. The forms come in four types, each kept as a 2×2 set of
 * fields whose two suffix digits are a device ID and a tuner ID. All sixteen are created in the
 * constructor, so later calls only show, hide, restyle or relabel them. A click goes from
 * imBack_MouseUp, which works out a screen point from the cursor, into ShowEPGForm. ShowEPGForm
 * reads the focus IDs on InitWindow.MainPanel to pick a form, then either opens it with a height
 * animation and scrolled views or hides it. HideEPGForm, HideForm, ResetLanguage and LoadImage act
 * on the same sixteen fields by type code, all at once, or by language and theme.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace VelneBex
{
    public partial class EPG : UserControl
    {
        /// <summary>
        /// First set, selected in ShowEPGForm through FocusDtunerID and in HideEPGForm by type code
        /// 1; the first digit is the device and the second the tuner, so EPGSF10 is device 1, tuner
        /// 0. Only this set has an svEPG_List view that gets scrolled, and EPGSF00's size is used
        /// for placement whatever type is focused.
        /// </summary>
        EPGSetupForm EPGSF00;
        EPGSetupForm EPGSF01;
        EPGSetupForm EPGSF10;
        EPGSetupForm EPGSF11;

        /// <summary>
        /// Second set, selected in ShowEPGForm through FocusTtunerID and in HideEPGForm by type
        /// code 3.
        /// </summary>
        EPGTSetupForm EPGTSF00;
        EPGTSetupForm EPGTSF01;
        EPGTSetupForm EPGTSF10;
        EPGTSetupForm EPGTSF11;

        /// <summary>
        /// Third set, selected through FocusCtunerID and by type code 6.
        /// </summary>
        EPGCSetupForm EPGCSF00;
        EPGCSetupForm EPGCSF01;
        EPGCSetupForm EPGCSF10;
        EPGCSetupForm EPGCSF11;

        /// <summary>
        /// Fourth set, selected through FocusStunerID and by type code 2.
        /// </summary>
        EPGSSetupForm EPGSSF00;
        EPGSSetupForm EPGSSF01;
        EPGSSetupForm EPGSSF10;
        EPGSSetupForm EPGSSF11;
     
        /// <summary>
        /// Builds all sixteen forms before anything else runs, each with its device and tuner
        /// digits, so every other method can assume the fields are non-null. The mouse handlers are
        /// attached only after InitializeComponent, because that call assigns the XAML-named imBack
        /// element.
        /// </summary>
        public EPG()
        {
            EPGSF00 = new EPGSetupForm(0, 0);
            EPGSF01 = new EPGSetupForm(0, 1);
            EPGSF10 = new EPGSetupForm(1, 0);
            EPGSF11 = new EPGSetupForm(1, 1);

            EPGTSF00 = new EPGTSetupForm(0, 0);
            EPGTSF01 = new EPGTSetupForm(0, 1);
            EPGTSF10 = new EPGTSetupForm(1, 0);
            EPGTSF11 = new EPGTSetupForm(1, 1);

            EPGCSF00 = new EPGCSetupForm(0, 0);
            EPGCSF01 = new EPGCSetupForm(0, 1);
            EPGCSF10 = new EPGCSetupForm(1, 0);
            EPGCSF11 = new EPGCSetupForm(1, 1);

            EPGSSF00 = new EPGSSetupForm(0, 0);
            EPGSSF01 = new EPGSSetupForm(0, 1);
            EPGSSF10 = new EPGSSetupForm(1, 0);
            EPGSSF11 = new EPGSSetupForm(1, 1);
            
            InitializeComponent();
            imBack.MouseUp += new System.Windows.Input.MouseButtonEventHandler(imBack_MouseUp);

            // Enter, leave and press only swap the picture; MouseUp also swaps it and then toggles
            // a form.
            imBack.MouseEnter += new System.Windows.Input.MouseEventHandler(imBack_MouseEnter);
            imBack.MouseLeave += new System.Windows.Input.MouseEventHandler(imBack_MouseLeave);
            imBack.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(imBack_MouseLeftButtonDown);
            
            // The Loaded handler runs once the control has entered the element tree, so it
            // overrides whatever IsEnabled value the markup or constructor produced.
            this.Loaded += new RoutedEventHandler(Source_Loaded);
        }

        /// <summary>
        /// Pressed picture EPG_P.png. Each handler builds a new BitmapImage from an absolute URI
        /// under InitWindow.UIFolder, so UIFolder must be an absolute path or the Uri constructor
        /// throws. Unlike LoadImage, these handlers have no catch.
        /// </summary>
        void imBack_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Uri uEPG_P = new Uri(InitWindow.UIFolder + @"\buttons\EPG_P.png", UriKind.Absolute);
            ImageSource imgEPG_P = new System.Windows.Media.Imaging.BitmapImage(uEPG_P);
            imBack.Source = imgEPG_P;  
        }

        /// <summary>
        /// Restores the normal EPG.png picture when the cursor leaves, which undoes both the hover
        /// and the pressed picture.
        /// </summary>
        void imBack_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {           
            Uri uPage_N = new Uri(InitWindow.UIFolder + @"\buttons\EPG.png", UriKind.Absolute);
            ImageSource imgPage_N = new System.Windows.Media.Imaging.BitmapImage(uPage_N);
            imBack.Source = imgPage_N;            
        }

        /// <summary>
        /// Hover picture EPG_O.png, the same one imBack_MouseUp sets on release, so releasing over
        /// the button returns it to the hover look.
        /// </summary>
        void imBack_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {         
            Uri uPage_R = new Uri(InitWindow.UIFolder + @"\buttons\EPG_O.png", UriKind.Absolute);
            ImageSource imgPage_R = new System.Windows.Media.Imaging.BitmapImage(uPage_R);
            imBack.Source = imgPage_R;
        }

        /// <summary>
        /// Disables the control as soon as it loads. IsEnabled must be set back to true before the
        /// button gets any mouse input, because WPF does not deliver mouse events to disabled
        /// elements.
        /// </summary>
        void Source_Loaded(object sender, RoutedEventArgs e)
        {
            IsEnabled = false;
        }

        /// <summary>
        /// On release, puts back the hover picture, then derives a Left/Top pair from the cursor. A
        /// coordinate flips to the other side of the cursor when EPGSF00 would run past the primary
        /// screen's right or bottom edge. The pair is then passed to ShowEPGForm.
        /// </summary>
        void imBack_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            System.Uri u = new System.Uri(InitWindow.UIFolder + @"\buttons\EPG_O.png", UriKind.Absolute);
            ImageSource imgp = new System.Windows.Media.Imaging.BitmapImage(u);
            imBack.Source = imgp;

            // Mouse.GetPosition(this) is relative to this control; PointToScreen turns it into
            // screen coordinates so it can be compared with the primary screen size.
            Point p = PointToScreen(Mouse.GetPosition(this));

            double Left = 0;
            double Top = 0;

            // Worked example: with EPGSF00.Width 800, screen width 1920 and cursor X 1500, the sum
            // is 2300 > 1920, so Left = 1500 − 800 = 700. With cursor X 600 the sum is 1400, which
            // fits, so Left stays 600.
            if (p.X + EPGSF00.Width > SystemParameters.PrimaryScreenWidth)
            {
                Left = p.X - EPGSF00.Width;
            }
            else
            {
                Left = p.X;
            }
            // Same rule vertically: with height 500, screen height 1080 and cursor Y 900, the sum
            // is 1400 > 1080, so Top = 900 − 500 = 400.
            if (p.Y + EPGSF00.Height > SystemParameters.PrimaryScreenHeight)
            {
                Top = p.Y - EPGSF00.Height;
            }
            else
            {
                Top = p.Y;
            }
            // Convert.ToInt32 on a double rounds to the nearest integer and sends halves to the
            // even neighbour, so 700.5 becomes 700 and 701.5 becomes 702.
            ShowEPGForm(Convert.ToInt32(Left), Convert.ToInt32(Top));
        }

        /// <summary>
        /// FocusDeviceID (0 or 1) picks the first digit. Inside it, the tuner IDs are tried in the
        /// fixed order D, T, C, S, and the first one equal to 0 or 1 decides the form. A D tuner ID
        /// of 0 or 1 therefore wins over any T, C or S focus. If FocusDeviceID is outside 0 and 1,
        /// or all four tuner IDs are, the call changes nothing.
        /// </summary>
        public void ShowEPGForm(int Left, int Top)
        {
            // One animation object serves whichever form is chosen. With From 0 and no To, the
            // form's Height animates from 0 up to its own non-animated value over 0.2 seconds.
            DoubleAnimation myDoubleAnimation1 = new DoubleAnimation();
            myDoubleAnimation1.From = 0;
            myDoubleAnimation1.Duration = new Duration(TimeSpan.Parse("0:0:0.2"));
            // Local time is read once, so every scroll offset in this call uses the same hour.
            DateTime d = DateTime.Now;
            if (InitWindow.MainPanel.FocusDeviceID == 0)
            {
                if (InitWindow.MainPanel.FocusDtunerID == 0)
                {
                    // Only Visibility.Hidden counts as closed; Visible or Collapsed both take the
                    // Hide branch, so repeated calls flip the form between shown and hidden.
                    if (EPGSF00.Visibility == Visibility.Hidden)
                    {
                        EPGSF00.BeginAnimation(StackPanel.HeightProperty, myDoubleAnimation1);
                        EPGSF00.Show();                        
                        EPGSF00.Focus();
                        // The horizontal offset is 120 per hour of the day minus 245. At 14:00
                        // that is 14 × 120 − 245 = 1435, while svEPG_List below scrolls to the
                        // unshifted 1680. Before 03:00 the result is negative: −245, −125 or −5.
                        EPGSF00.svEPG.ScrollToHorizontalOffset(d.Hour * 120 - 245);
                        EPGSF00.svEPG_List.ScrollToHorizontalOffset(d.Hour * 120);
                        // The vertical offset is 40 per channel index. ChannelNow 3 scrolls to
                        // 120. DeviceNow[0].DTVForm[0] pairs with EPGSF00 in the same
                        // device-then-tuner order as the field digits.
                        EPGSF00.svEPG_List.ScrollToVerticalOffset(InitWindow.MainPanel.DeviceNow[0].DTVForm[0].ChannelNow * 40);
                    }
                    else
                    {
                        EPGSF00.Hide();
                    }
                }
                else if (InitWindow.MainPanel.FocusDtunerID == 1)
                {
                    if (EPGSF01.Visibility == Visibility.Hidden)
                    {
                        EPGSF01.BeginAnimation(StackPanel.HeightProperty, myDoubleAnimation1);
                        EPGSF01.Show();                        
                        EPGSF01.Focus();
                        EPGSF01.svEPG.ScrollToHorizontalOffset(d.Hour * 120 - 245);
                        EPGSF01.svEPG_List.ScrollToHorizontalOffset(d.Hour * 120);
                        // Tuner 1 of device 0 reads DTVForm[1], so ChannelNow 7 gives an offset of
                        // 280.
                        EPGSF01.svEPG_List.ScrollToVerticalOffset(InitWindow.MainPanel.DeviceNow[0].DTVForm[1].ChannelNow * 40);
                    }
                    else
                    {
                        EPGSF01.Hide();
                    }
                }
                else if (InitWindow.MainPanel.FocusTtunerID == 0)
                {
                    if (EPGTSF00.Visibility == Visibility.Hidden)
                    {
                        EPGTSF00.BeginAnimation(StackPanel.HeightProperty, myDoubleAnimation1);
                        EPGTSF00.Show();
                        EPGTSF00.Focus();
                        EPGTSF00.svEPG.ScrollToHorizontalOffset(d.Hour * 120 - 245);
                    }
                    else
                    {
                        EPGTSF00.Hide();
                    }
                }
                else if (InitWindow.MainPanel.FocusTtunerID == 1)
                {
                    if (EPGTSF01.Visibility == Visibility.Hidden)
                    {
                        EPGTSF01.BeginAnimation(StackPanel.HeightProperty, myDoubleAnimation1);
                        EPGTSF01.Show();
                        EPGTSF01.Focus();
                        EPGTSF01.svEPG.ScrollToHorizontalOffset(d.Hour * 120 - 245);
                    }
                    else
                    {
                        EPGTSF01.Hide();
                    }
                }
                else if (InitWindow.MainPanel.FocusCtunerID == 0)
                {
                    if (EPGCSF00.Visibility == Visibility.Hidden)
                    {
                        EPGCSF00.BeginAnimation(StackPanel.HeightProperty, myDoubleAnimation1);
                        EPGCSF00.Show();
                        EPGCSF00.Focus();
                        EPGCSF00.svEPG.ScrollToHorizontalOffset(d.Hour * 120 - 245);
                    }
                    else
                    {
                        EPGCSF00.Hide();
                    }
                }
                else if (InitWindow.MainPanel.FocusCtunerID == 1)
                {
                    if (EPGCSF01.Visibility == Visibility.Hidden)
                    {
                        EPGCSF01.BeginAnimation(StackPanel.HeightProperty, myDoubleAnimation1);
                        EPGCSF01.Show();
                        EPGCSF01.Focus();
                        EPGCSF01.svEPG.ScrollToHorizontalOffset(d.Hour * 120 - 245);
                    }
                    else
                    {
                        EPGCSF01.Hide();
                    }
                }
                else if (InitWindow.MainPanel.FocusStunerID == 0)
                {
                    if (EPGSSF00.Visibility == Visibility.Hidden)
                    {
                        EPGSSF00.BeginAnimation(StackPanel.HeightProperty, myDoubleAnimation1);
                        EPGSSF00.Show();
                        EPGSSF00.Focus();
                        EPGSSF00.svEPG.ScrollToHorizontalOffset(d.Hour * 120 - 245);
                    }
                    else
                    {
                        EPGSSF00.Hide();
                    }
                }
                else if (InitWindow.MainPanel.FocusStunerID == 1)
                {
                    if (EPGSSF01.Visibility == Visibility.Hidden)
                    {
                        EPGSSF01.BeginAnimation(StackPanel.HeightProperty, myDoubleAnimation1);
                        EPGSSF01.Show();
                        EPGSSF01.Focus();
                        EPGSSF01.svEPG.ScrollToHorizontalOffset(d.Hour * 120 - 245);
                    }
                    else
                    {
                        EPGSSF01.Hide();
                    }
                }
            }
            else if (InitWindow.MainPanel.FocusDeviceID == 1)
            {
                if (InitWindow.MainPanel.FocusDtunerID == 0)
                {
                    if (EPGSF10.Visibility == Visibility.Hidden)
                    {
                        EPGSF10.BeginAnimation(StackPanel.HeightProperty, myDoubleAnimation1);
                        EPGSF10.Show();                        
                        EPGSF10.Focus();
                        EPGSF10.svEPG.ScrollToHorizontalOffset(d.Hour * 120 - 245);
                        EPGSF10.svEPG_List.ScrollToHorizontalOffset(d.Hour * 120);
                        // For example, DeviceNow[1].DTVForm[0].ChannelNow 5 scrolls EPGSF10's list
                        // to 200.
                        EPGSF10.svEPG_List.ScrollToVerticalOffset(InitWindow.MainPanel.DeviceNow[1].DTVForm[0].ChannelNow * 40);
                    }
                    else
                    {
                        EPGSF10.Hide();
                    }
                }
                else if (InitWindow.MainPanel.FocusDtunerID == 1)
                {
                    if (EPGSF11.Visibility == Visibility.Hidden)
                    {
                        EPGSF11.BeginAnimation(StackPanel.HeightProperty, myDoubleAnimation1);
                        EPGSF11.Show();                        
                        EPGSF11.Focus();
                        EPGSF11.svEPG.ScrollToHorizontalOffset(d.Hour * 120 - 245);
                        EPGSF11.svEPG_List.ScrollToHorizontalOffset(d.Hour * 120);
                        EPGSF11.svEPG_List.ScrollToVerticalOffset(InitWindow.MainPanel.DeviceNow[1].DTVForm[1].ChannelNow * 40);
                    }
                    else
                    {
                        EPGSF11.Hide();
                    }
                }
                else if (InitWindow.MainPanel.FocusTtunerID == 0)
                {
                    if (EPGTSF10.Visibility == Visibility.Hidden)
                    {
                        EPGTSF10.BeginAnimation(StackPanel.HeightProperty, myDoubleAnimation1);
                        EPGTSF10.Show();
                        EPGTSF10.Focus();
                        EPGTSF10.svEPG.ScrollToHorizontalOffset(d.Hour * 120 - 245);
                    }
                    else
                    {
                        EPGTSF10.Hide();
                    }
                }
                else if (InitWindow.MainPanel.FocusTtunerID == 1)
                {
                    if (EPGTSF11.Visibility == Visibility.Hidden)
                    {
                        EPGTSF11.BeginAnimation(StackPanel.HeightProperty, myDoubleAnimation1);
                        EPGTSF11.Show();
                        EPGTSF11.Focus();
                        EPGTSF11.svEPG.ScrollToHorizontalOffset(d.Hour * 120 - 245);
                    }
                    else
                    {
                        EPGTSF11.Hide();
                    }
                }
                else if (InitWindow.MainPanel.FocusCtunerID == 0)
                {
                    if (EPGCSF10.Visibility == Visibility.Hidden)
                    {
                        EPGCSF10.BeginAnimation(StackPanel.HeightProperty, myDoubleAnimation1);
                        EPGCSF10.Show();
                        EPGCSF10.Focus();
                        EPGCSF10.svEPG.ScrollToHorizontalOffset(d.Hour * 120 - 245);
                    }
                    else
                    {
                        EPGCSF10.Hide();
                    }
                }
                else if (InitWindow.MainPanel.FocusCtunerID == 1)
                {
                    if (EPGCSF11.Visibility == Visibility.Hidden)
                    {
                        EPGCSF11.BeginAnimation(StackPanel.HeightProperty, myDoubleAnimation1);
                        EPGCSF11.Show();
                        EPGCSF11.Focus();
                        EPGCSF11.svEPG.ScrollToHorizontalOffset(d.Hour * 120 - 245);
                    }
                    else
                    {
                        EPGCSF11.Hide();
                    }
                }
                else if (InitWindow.MainPanel.FocusStunerID == 0)
                {
                    if (EPGSSF10.Visibility == Visibility.Hidden)
                    {
                        EPGSSF10.BeginAnimation(StackPanel.HeightProperty, myDoubleAnimation1);
                        EPGSSF10.Show();
                        EPGSSF10.Focus();
                        EPGSSF10.svEPG.ScrollToHorizontalOffset(d.Hour * 120 - 245);
                    }
                    else
                    {
                        EPGSSF10.Hide();
                    }
                }
                else if (InitWindow.MainPanel.FocusStunerID == 1)
                {
                    if (EPGSSF11.Visibility == Visibility.Hidden)
                    {
                        EPGSSF11.BeginAnimation(StackPanel.HeightProperty, myDoubleAnimation1);
                        EPGSSF11.Show();
                        EPGSSF11.Focus();
                        EPGSSF11.svEPG.ScrollToHorizontalOffset(d.Hour * 120 - 245);
                    }
                    else
                    {
                        EPGSSF11.Hide();
                    }
                }
            }
        }

        /// <summary>
        /// Hides one form and turns off its EPGTimer. The set is chosen by type code: 1, 2, 3 and 6
        /// map to EPGSF, EPGSSF, EPGTSF and EPGCSF. The form is chosen by the device and tuner
        /// digits. Any other type code, or a device or tuner outside 0 and 1, leaves everything
        /// unchanged.
        /// </summary>
        public void HideEPGForm(int iType, int deviceid, int tunerid)
        {
            if (iType == 1)
            {
                if (deviceid == 0 && tunerid == 0)
                {
                    EPGSF00.Hide();
                    // The timer is disabled only in this method; HideForm and ShowEPGForm's hide
                    // branch leave EPGTimer.IsEnabled as it was.
                    EPGSF00.EPGTimer.IsEnabled = false;
                }
                else if (deviceid == 0 && tunerid == 1)
                {
                    EPGSF01.Hide();
                    EPGSF01.EPGTimer.IsEnabled = false;
                }
                else if (deviceid == 1 && tunerid == 0)
                {
                    EPGSF10.Hide();
                    EPGSF10.EPGTimer.IsEnabled = false;
                }
                else if (deviceid == 1 && tunerid == 1)
                {
                    EPGSF11.Hide();
                    EPGSF11.EPGTimer.IsEnabled = false;
                }
            }
            else if (iType == 2)
            {
                if (deviceid == 0 && tunerid == 0)
                {
                    EPGSSF00.Hide();
                    EPGSSF00.EPGTimer.IsEnabled = false;
                }
                else if (deviceid == 0 && tunerid == 1)
                {
                    EPGSSF01.Hide();
                    EPGSSF01.EPGTimer.IsEnabled = false;
                }
                else if (deviceid == 1 && tunerid == 0)
                {
                    EPGSSF10.Hide();
                    EPGSSF10.EPGTimer.IsEnabled = false;
                }
                else if (deviceid == 1 && tunerid == 1)
                {
                    EPGSSF11.Hide();
                    EPGSSF11.EPGTimer.IsEnabled = false;
                }
            }
            else if (iType == 3)
            {
                if (deviceid == 0 && tunerid == 0)
                {
                    EPGTSF00.Hide();
                    EPGTSF00.EPGTimer.IsEnabled = false;
                }
                else if (deviceid == 0 && tunerid == 1)
                {
                    EPGTSF01.Hide();
                    EPGTSF01.EPGTimer.IsEnabled = false;
                }
                else if (deviceid == 1 && tunerid == 0)
                {
                    EPGTSF10.Hide();
                    EPGTSF10.EPGTimer.IsEnabled = false;
                }
                else if (deviceid == 1 && tunerid == 1)
                {
                    EPGTSF11.Hide();
                    EPGTSF11.EPGTimer.IsEnabled = false;
                }
            }
            else if (iType == 6)
            {
                if (deviceid == 0 && tunerid == 0)
                {
                    EPGCSF00.Hide();
                    EPGCSF00.EPGTimer.IsEnabled = false;
                }
                else if (deviceid == 0 && tunerid == 1)
                {
                    EPGCSF01.Hide();
                    EPGCSF01.EPGTimer.IsEnabled = false;
                }
                else if (deviceid == 1 && tunerid == 0)
                {
                    EPGCSF10.Hide();
                    EPGCSF10.EPGTimer.IsEnabled = false;
                }
                else if (deviceid == 1 && tunerid == 1)
                {
                    EPGCSF11.Hide();
                    EPGCSF11.EPGTimer.IsEnabled = false;
                }
            }
        }       

        /// <summary>
        /// Relabels all sixteen forms through their own ResetLanguage, sets the button tooltip,
        /// then sets every form's reading direction from MainPanel.Language.
        /// </summary>
        public void ResetLanguage()
        {
            EPGSF00.ResetLanguage();
            EPGSF01.ResetLanguage();
            EPGSF10.ResetLanguage();
            EPGSF11.ResetLanguage();

            EPGTSF00.ResetLanguage();
            EPGTSF01.ResetLanguage();
            EPGTSF10.ResetLanguage();
            EPGTSF11.ResetLanguage();

            EPGCSF00.ResetLanguage();
            EPGCSF01.ResetLanguage();
            EPGCSF10.ResetLanguage();
            EPGCSF11.ResetLanguage();

            EPGSSF00.ResetLanguage();
            EPGSSF01.ResetLanguage();
            EPGSSF10.ResetLanguage();
            EPGSSF11.ResetLanguage();

            // The tooltip text is looked up with both arguments set to "EPG".
            imBack.ToolTip = TalviVelUtility.Utility.GetLanuageString("EPG", "EPG");

            // Language is lowercased before comparing, so "Arabic", "HEBREW" and "farsi" all
            // select RightToLeft, and every other value falls to LeftToRight. Both branches set
            // all sixteen forms, so switching from a right-to-left language back to any other
            // restores LeftToRight everywhere.
            if (InitWindow.MainPanel.Language.ToLower() == "arabic" || InitWindow.MainPanel.Language.ToLower() == "hebrew" || InitWindow.MainPanel.Language.ToLower() == "farsi")
            {
                EPGSF00.FlowDirection = FlowDirection.RightToLeft;
                EPGSF01.FlowDirection = FlowDirection.RightToLeft;
                EPGSF10.FlowDirection = FlowDirection.RightToLeft;
                EPGSF11.FlowDirection = FlowDirection.RightToLeft;

                EPGTSF00.FlowDirection = FlowDirection.RightToLeft;
                EPGTSF01.FlowDirection = FlowDirection.RightToLeft;
                EPGTSF10.FlowDirection = FlowDirection.RightToLeft;
                EPGTSF11.FlowDirection = FlowDirection.RightToLeft;

                EPGCSF00.FlowDirection = FlowDirection.RightToLeft;
                EPGCSF01.FlowDirection = FlowDirection.RightToLeft;
                EPGCSF10.FlowDirection = FlowDirection.RightToLeft;
                EPGCSF11.FlowDirection = FlowDirection.RightToLeft;

                EPGSSF00.FlowDirection = FlowDirection.RightToLeft;
                EPGSSF01.FlowDirection = FlowDirection.RightToLeft;
                EPGSSF10.FlowDirection = FlowDirection.RightToLeft;
                EPGSSF11.FlowDirection = FlowDirection.RightToLeft;
            }
            else
            {
                EPGSF00.FlowDirection = FlowDirection.LeftToRight;
                EPGSF01.FlowDirection = FlowDirection.LeftToRight;
                EPGSF10.FlowDirection = FlowDirection.LeftToRight;
                EPGSF11.FlowDirection = FlowDirection.LeftToRight;

                EPGTSF00.FlowDirection = FlowDirection.LeftToRight;
                EPGTSF01.FlowDirection = FlowDirection.LeftToRight;
                EPGTSF10.FlowDirection = FlowDirection.LeftToRight;
                EPGTSF11.FlowDirection = FlowDirection.LeftToRight;

                EPGCSF00.FlowDirection = FlowDirection.LeftToRight;
                EPGCSF01.FlowDirection = FlowDirection.LeftToRight;
                EPGCSF10.FlowDirection = FlowDirection.LeftToRight;
                EPGCSF11.FlowDirection = FlowDirection.LeftToRight;

                EPGSSF00.FlowDirection = FlowDirection.LeftToRight;
                EPGSSF01.FlowDirection = FlowDirection.LeftToRight;
                EPGSSF10.FlowDirection = FlowDirection.LeftToRight;
                EPGSSF11.FlowDirection = FlowDirection.LeftToRight;
            }
        }

        /// <summary>
        /// When MainPanel.isOEM is true, every form and its grProgram panel get
        /// MainPanel.BackgroundColor; otherwise their backgrounds are left untouched. The button
        /// then shows EPG.png when enabled or EPG_D.png when disabled. The picture follows
        /// IsEnabled only when this method runs, so it must be called again after IsEnabled
        /// changes.
        /// </summary>
        public void LoadImage()
        {
            try
            {
                if (InitWindow.MainPanel.isOEM)
                {
                    EPGSF00.Background = InitWindow.MainPanel.BackgroundColor;
                    EPGSF00.grProgram.Background = InitWindow.MainPanel.BackgroundColor;
                    EPGSF01.Background = InitWindow.MainPanel.BackgroundColor;
                    EPGSF01.grProgram.Background = InitWindow.MainPanel.BackgroundColor;
                    EPGSF10.Background = InitWindow.MainPanel.BackgroundColor;
                    EPGSF10.grProgram.Background = InitWindow.MainPanel.BackgroundColor;
                    EPGSF11.Background = InitWindow.MainPanel.BackgroundColor;
                    EPGSF11.grProgram.Background = InitWindow.MainPanel.BackgroundColor;

                    EPGTSF00.Background = InitWindow.MainPanel.BackgroundColor;
                    EPGTSF00.grProgram.Background = InitWindow.MainPanel.BackgroundColor;
                    EPGTSF01.Background = InitWindow.MainPanel.BackgroundColor;
                    EPGTSF01.grProgram.Background = InitWindow.MainPanel.BackgroundColor;
                    EPGTSF10.Background = InitWindow.MainPanel.BackgroundColor;
                    EPGTSF10.grProgram.Background = InitWindow.MainPanel.BackgroundColor;
                    EPGTSF11.Background = InitWindow.MainPanel.BackgroundColor;
                    EPGTSF11.grProgram.Background = InitWindow.MainPanel.BackgroundColor;

                    EPGCSF00.Background = InitWindow.MainPanel.BackgroundColor;
                    EPGCSF00.grProgram.Background = InitWindow.MainPanel.BackgroundColor;
                    EPGCSF01.Background = InitWindow.MainPanel.BackgroundColor;
                    EPGCSF01.grProgram.Background = InitWindow.MainPanel.BackgroundColor;
                    EPGCSF10.Background = InitWindow.MainPanel.BackgroundColor;
                    EPGCSF10.grProgram.Background = InitWindow.MainPanel.BackgroundColor;
                    EPGCSF11.Background = InitWindow.MainPanel.BackgroundColor;
                    EPGCSF11.grProgram.Background = InitWindow.MainPanel.BackgroundColor;

                    EPGSSF00.Background = InitWindow.MainPanel.BackgroundColor;
                    EPGSSF00.grProgram.Background = InitWindow.MainPanel.BackgroundColor;
                    EPGSSF01.Background = InitWindow.MainPanel.BackgroundColor;
                    EPGSSF01.grProgram.Background = InitWindow.MainPanel.BackgroundColor;
                    EPGSSF10.Background = InitWindow.MainPanel.BackgroundColor;
                    EPGSSF10.grProgram.Background = InitWindow.MainPanel.BackgroundColor;
                    EPGSSF11.Background = InitWindow.MainPanel.BackgroundColor;
                    EPGSSF11.grProgram.Background = InitWindow.MainPanel.BackgroundColor;
                }
                // Before the Loaded event, IsEnabled still has WPF's default of true. After
                // Source_Loaded it is false until something sets it again, so a call made after
                // loading picks EPG_D.png.
                if (IsEnabled)
                {
                    Uri uEPG_N = new Uri(InitWindow.UIFolder + @"\buttons\EPG.png", UriKind.Absolute);
                    ImageSource imgEPG_N = new System.Windows.Media.Imaging.BitmapImage(uEPG_N);
                    imBack.Source = imgEPG_N;
                }
                else
                {
                    Uri uEPG_D = new Uri(InitWindow.UIFolder + @"\buttons\EPG_D.png", UriKind.Absolute);
                    ImageSource imgEPG_D = new System.Windows.Media.Imaging.BitmapImage(uEPG_D);
                    imBack.Source = imgEPG_D;
                }
            }
            catch (Exception e)
            {
                // Any exception from the background assignments or the image load is logged with
                // an "EPG image error: " prefix and then swallowed. An error partway through the
                // isOEM block skips the remaining assignments and the button picture update.
                InitWindow.MainPanel.WriteErrorMessage("EPG image error: " + e.Message);
            }
        }

      
        /// <summary>
        /// Hides all sixteen forms regardless of focus; unlike HideEPGForm, it does not touch any
        /// EPGTimer.
        /// </summary>
        public void HideForm()
        {
            EPGSF00.Hide();
            EPGSF01.Hide();
            EPGSF10.Hide();
            EPGSF11.Hide();

            EPGTSF00.Hide();
            EPGTSF01.Hide();
            EPGTSF10.Hide();
            EPGTSF11.Hide();

            EPGCSF00.Hide();
            EPGCSF01.Hide();
            EPGCSF10.Hide();
            EPGCSF11.Hide();

            EPGSSF00.Hide();
            EPGSSF01.Hide();
            EPGSSF10.Hide();
            EPGSSF11.Hide();
        }
    }
}
