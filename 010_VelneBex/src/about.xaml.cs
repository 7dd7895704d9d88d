/*
 * Drives one image button that swaps between normal, hover and pressed bitmaps from the UI folder
 * and opens an about window when pressed. The mouse handlers wired in the constructor change
 * imBack's source, and a left press closes any current AboutForm and shows a fresh one.
 * ResetLanguage and LoadImage are called from outside this control to push tooltip text, text
 * direction and images into both the button and the form it holds.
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
    /// About.xaml 的互動邏輯
    /// </summary>
    public partial class About : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The form is created up front so ResetLanguage and LoadImage can act on it before it is
        /// ever shown.
        /// </summary>
        AboutForm af = new AboutForm();
        public About()
        {
            InitializeComponent();

            imBack.MouseUp += new System.Windows.Input.MouseButtonEventHandler(imBack_MouseUp);
            imBack.MouseEnter += new System.Windows.Input.MouseEventHandler(imBack_MouseEnter);
            imBack.MouseLeave += new System.Windows.Input.MouseEventHandler(imBack_MouseLeave);
            imBack.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(imBack_MouseLeftButtonDown);
        }


        /// <summary>
        /// Shows the pressed bitmap, then replaces the held form with a new one instead of
        /// reshowing it: the old window is closed, and its FlowDirection is copied over so a
        /// right-to-left setting made by ResetLanguage survives the swap.
        /// </summary>
        private void imBack_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            System.Uri uriImageSource = new System.Uri(InitWindow.UIFolder + "\\buttons\\About_P.png", System.UriKind.Absolute);
            ImageSource imageSourceTest = new BitmapImage(uriImageSource);
            imBack.Source = imageSourceTest;

            if (af == null)
                af = new AboutForm();
            else
            {
                FlowDirection fd = af.FlowDirection;
                af.Close();
                af = null;
                af = new AboutForm();
                af.FlowDirection = fd;
            }
            af.Show();

        }
        void imBack_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Uri uriImageSource = new System.Uri(InitWindow.UIFolder + "\\buttons\\About.png", System.UriKind.Absolute);
            ImageSource imageSourceTest = new BitmapImage(uriImageSource);
            imBack.Source = imageSourceTest;
        }
        void imBack_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Uri uriImageSource = new System.Uri(InitWindow.UIFolder + "\\buttons\\About_O.png", System.UriKind.Absolute);
            ImageSource imageSourceTest = new BitmapImage(uriImageSource);
            imBack.Source = imageSourceTest;
        }

        /// <summary>
        /// On release the pointer is still over the button, so the hover image is restored rather
        /// than the normal one; a load failure is reported to the main panel instead of being
        /// thrown.
        /// </summary>
        void imBack_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                System.Uri uriImageSource = new System.Uri(InitWindow.UIFolder + "\\buttons\\About_O.png", System.UriKind.Absolute);
                ImageSource imageSourceTest = new BitmapImage(uriImageSource);
                imBack.Source = imageSourceTest;

            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("About image error: " + ex.Message);
            }
        }

        public void ResetLanguage()
        {
            imBack.ToolTip = TalviVelUtility.Utility.GetLanuageString("About", "About");

            // Arabic, Hebrew and Farsi, matched case-insensitively through ToLower, switch the
            // form to right-to-left; any other language name gives left-to-right.
            if (InitWindow.MainPanel.Language.ToLower() == "arabic" || InitWindow.MainPanel.Language.ToLower() == "hebrew" || InitWindow.MainPanel.Language.ToLower() == "farsi")
            {
                af.FlowDirection = FlowDirection.RightToLeft;
            }
            else
                af.FlowDirection = FlowDirection.LeftToRight;
        }

        public void LoadImage()
        {
            // The form's own images load first and outside the try block, so a failure there is
            // not caught or reported by this method.
            af.LoadImage();
            try
            {
                System.Uri uriImageSource = new System.Uri(InitWindow.UIFolder + "\\buttons\\About.png", System.UriKind.Absolute);
                ImageSource imageSourceTest = new BitmapImage(uriImageSource);
                imBack.Source = imageSourceTest;

            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("About image error: " + ex.Message);
            }
        }
    }
}
