/*
 * A WPF user control drives a single setup image button: mouse handlers swap its picture among
 * normal, hover and pressed PNGs from InitWindow.UIFolder, and a release opens a setup window.
 * InitWindow.MainPanel.isOEM decides whether that window is a SetupSetupForm or an OEMSetupForm,
 * each created on first need and kept in a public field for reuse. The other public methods pass
 * language, color, status, progress and sleep-timer requests to whichever window exists, and most
 * of them do nothing while it is still null. Opening a window disables InitWindow.StartForm.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace VelneBex
{
    /// <summary>
    /// Setup.xaml 的互動邏輯
    /// </summary>
    public partial class Setup : UserControl
    {

        /// <summary>
        /// Created by the first OpenSetup or SleepCallByRemote in non-OEM mode and null until then,
        /// so the forwarding methods below skip it.
        /// </summary>
        public SetupSetupForm SetupSF = null;
        public OEMSetupForm OEMSF = null;

        public Setup()
        {
            InitializeComponent();
            // The four handlers form the button's visual states: entering shows Setup_O, a left
            // press shows Setup_P, leaving shows Setup.png, and a release shows Setup_O again and
            // opens the setup window.
            imBack.MouseUp += new MouseButtonEventHandler(imBack_MouseUp);
            imBack.MouseEnter += new MouseEventHandler(imBack_MouseEnter);
            imBack.MouseLeave += new MouseEventHandler(imBack_MouseLeave);
            imBack.MouseLeftButtonDown += new MouseButtonEventHandler(imBack_MouseLeftButtonDown);
        }

        private void imBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // UIFolder joined with this backslash path must form an absolute URI, or the Uri
            // constructor throws; unlike LoadImage, these handlers do not catch it.
            Uri uri = new Uri(InitWindow.UIFolder + @"\buttons\Setup_P.png", UriKind.Absolute);
            ImageSource MyImage = new BitmapImage(uri);
            imBack.Source = MyImage;
        }

        private void imBack_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\buttons\Setup.png", UriKind.Absolute);
            ImageSource MyImage = new BitmapImage(uri);
            imBack.Source = MyImage;
        }

        private void imBack_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\buttons\Setup_O.png", UriKind.Absolute);
            ImageSource MyImage = new BitmapImage(uri);
            imBack.Source = MyImage;
        }

        private void imBack_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The pointer is still over the image after a release, so the hover image is restored
            // rather than the normal one.
            Uri uri = new Uri(InitWindow.UIFolder + @"\buttons\Setup_O.png", UriKind.Absolute);
            ImageSource MyImage = new BitmapImage(uri);
            imBack.Source = MyImage;
            OpenSetup();
        }

        /// <summary>
        /// Opens the setup screen; the capture viewer's control bar calls it too.
        /// </summary>
        public void OpenSetup()
        {
            if (!InitWindow.MainPanel.isOEM)
            {
                if (SetupSF == null)
                    SetupSF = new SetupSetupForm();

                // Show runs only when the form is Hidden or Collapsed, so a click while it is
                // already visible does nothing; HideForm sets Hidden, which lets this same
                // instance be shown again.
                if (SetupSF.Visibility == System.Windows.Visibility.Hidden || SetupSF.Visibility == System.Windows.Visibility.Collapsed)
                {
                    SetupSF.Owner = (Window)InitWindow.StartForm;
                    SetupSF.Show();
                    // This control never sets StartForm.IsEnabled back to true.
                    InitWindow.StartForm.IsEnabled = false;
                }
            }
            else
            {
                if (OEMSF == null)
                    OEMSF = new OEMSetupForm();

                if (OEMSF.Visibility == System.Windows.Visibility.Hidden || OEMSF.Visibility == System.Windows.Visibility.Collapsed)
                {
                    OEMSF.Owner = (Window)InitWindow.StartForm;
                    OEMSF.Show();
                    InitWindow.StartForm.IsEnabled = false;
                }
            }
        }

        public void ResetLanguage()
        {
            if (!InitWindow.MainPanel.isOEM)
            {
                if (this.SetupSF != null)
                {
                    SetupSF.ResetLanguage();
                    // Arabic, Hebrew and Farsi, matched without regard to case through ToLower,
                    // switch the form to right-to-left; any other language name gives
                    // left-to-right.
                    if (InitWindow.MainPanel.Language.ToLower() == "arabic" || InitWindow.MainPanel.Language.ToLower() == "hebrew" || InitWindow.MainPanel.Language.ToLower() == "farsi")
                        SetupSF.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                    else
                        SetupSF.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                }
            }
            else
            {
                if (this.OEMSF != null)
                {
                    OEMSF.ResetLanguage();
                    if (InitWindow.MainPanel.Language.ToLower() == "arabic" || InitWindow.MainPanel.Language.ToLower() == "hebrew" || InitWindow.MainPanel.Language.ToLower() == "farsi")
                        OEMSF.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                    else
                        OEMSF.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                } 
            }
            // The tooltip is refreshed in both modes, even when no form has been created yet.
            this.imBack.ToolTip = TalviVelUtility.Utility.GetLanuageString("Setup", "Setup");
        }

        public void LoadImage()
        {
            try
            {
                // Theme colors go only to an OEM form that already exists; the non-OEM form gets
                // none here.
                if (InitWindow.MainPanel.isOEM && OEMSF != null)
                {
                    this.OEMSF.SetupPage.Background = InitWindow.MainPanel.FormColor;
                    this.OEMSF.tcSetup.Background = InitWindow.MainPanel.BackgroundColor;
                }
                Uri uri = new Uri(InitWindow.UIFolder + @"\buttons\Setup.png", UriKind.Absolute);
                ImageSource MyImage = new BitmapImage(uri);
                imBack.Source = MyImage;
            }
            catch (Exception ex)
            {
                // Failures such as a missing image file or a malformed path are logged instead of
                // propagated, leaving the previous image in place.
                InitWindow.MainPanel.WriteErrorMessage("Setup image error: " + ex.Message);
            }           
        }

        /// <summary>
        /// This method, the three after it and HideForm touch only SetupSF, so in OEM mode they
        /// have no effect.
        /// </summary>
        public void UpdateStatus(string msg)
        {
            if (SetupSF != null)
                SetupSF.UpdateStatus(msg);
        }

        public void UpdateMessage(string msg)
        {
            if (SetupSF != null)
                SetupSF.UpdateMessage(msg);
        }

        public void UpdateButtons(bool bRunning)
        {
            if (SetupSF != null)
                SetupSF.UpdateButtons(bRunning);
        }

        public void UpdateProgressbar(int value)
        {
            if (SetupSF != null)
                SetupSF.UpdateProgressbar(value);
        }

        public void HideForm()
        {
            if (SetupSF != null)
                SetupSF.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Unlike the forwarders, this creates the form when needed so its sleep timer can be set
        /// before the user has ever opened setup; the form is not shown.
        /// </summary>
        public void SleepCallByRemote()
        {
            if (!InitWindow.MainPanel.isOEM)
            {
                if (this.SetupSF == null)
                    this.SetupSF = new SetupSetupForm();
                SetupSF.SetSleepTimer();
            }
            else
            {
                if (this.OEMSF == null)
                    this.OEMSF = new OEMSetupForm();
                OEMSF.SetSleepTimer();
            }
        }
    }
}
