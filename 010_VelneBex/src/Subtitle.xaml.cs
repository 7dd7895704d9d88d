/*
 * Shows a subtitle button whose picture changes with the pointer: the normal, hover (_O), pressed
 * (_P) and disabled (_D) files all come from the buttons folder under InitWindow.UIFolder.
 * Releasing the button asks the focused tuner form to change subtitles. The main panel's focus IDs
 * pick that form, and -1 means no tuner of that kind has focus. The control disables itself when
 * loaded, so LoadImage picks the _D picture until IsEnabled becomes true and LoadImage runs again.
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
    /// Subtitle.xaml 的互動邏輯
    /// </summary>
    public partial class Subtitle : UserControl
    {
        /// <summary>
        /// The handlers are wired in code rather than in XAML. Only MouseUp does any work beyond
        /// swapping the image.
        /// </summary>
        public Subtitle()
        {
            InitializeComponent();
            imBack.MouseUp += new MouseButtonEventHandler(imBack_MouseUp);
            imBack.MouseEnter += new MouseEventHandler(imBack_MouseEnter);
            imBack.MouseLeave += new MouseEventHandler(imBack_MouseLeave);
            imBack.MouseLeftButtonDown += new MouseButtonEventHandler(imBack_MouseLeftButtonDown);
            Loaded += new RoutedEventHandler(Source_Loaded);
        }

        /// <summary>
        /// The pressed picture stays until MouseUp or MouseLeave replaces it.
        /// </summary>
        void imBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri UiUriLogo = new Uri(InitWindow.UIFolder + "\\buttons\\Subtitle_P.png", UriKind.Absolute);
            ImageSource UiUriLogoSource = new BitmapImage(UiUriLogo);
            imBack.Source = UiUriLogoSource;
        }

        void imBack_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri UiUriLogo = new Uri(InitWindow.UIFolder + "\\buttons\\Subtitle.png", UriKind.Absolute);
            ImageSource UiUriLogoSource = new BitmapImage(UiUriLogo);
            imBack.Source = UiUriLogoSource;
        }

        void imBack_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri UiUriLogo = new Uri(InitWindow.UIFolder + "\\buttons\\Subtitle_O.png", UriKind.Absolute);
            ImageSource UiUriLogoSource = new BitmapImage(UiUriLogo);
            imBack.Source = UiUriLogoSource;
        }

        /// <summary>
        /// A disabled WPF element gets no mouse input, so none of these handlers run while
        /// IsEnabled is false.
        /// </summary>
        void Source_Loaded(object sender, RoutedEventArgs e)
        {
            IsEnabled = false;
        }

        /// <summary>
        /// This goes back to the hover picture, not the normal one, because the pointer is still
        /// over the button when it is released.
        /// </summary>
        void imBack_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Uri UiUriLogo = new Uri(InitWindow.UIFolder + "\\buttons\\Subtitle_O.png", UriKind.Absolute);
            ImageSource UiUriLogoSource = new BitmapImage(UiUriLogo);
            imBack.Source = UiUriLogoSource;

            // The D, C and S focus IDs are tested in that order, and the first one that is not -1
            // wins. If all three are -1, the click only changes the image.
            if (InitWindow.MainPanel.FocusDtunerID != -1)
            {
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].SetSubtitle();
            }
            else if (InitWindow.MainPanel.FocusCtunerID != -1)
            {
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].SetSubtitle();
            }
            else if (InitWindow.MainPanel.FocusStunerID != -1)
            {
                InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].SetSubtitle();
            }
        }

        public void ResetLanguage()
        {
            imBack.ToolTip = TalviVelUtility.Utility.GetLanuageString("Subtitle", "Subtitle");
        }        

        public void LoadImage()
        {
            try
            {
                // The picture follows IsEnabled at the moment of the call. An exception from
                // building the Uri or the bitmap is logged through the main panel instead of being
                // thrown.
                if (this.IsEnabled)
                {
                    Uri UiUriLogo = new Uri(InitWindow.UIFolder + "\\buttons\\Subtitle.png", UriKind.Absolute);
                    ImageSource UiUriLogoSource = new BitmapImage(UiUriLogo);
                    imBack.Source = UiUriLogoSource;
                }
                else
                {
                    Uri UiUriLogo = new Uri(InitWindow.UIFolder + "\\buttons\\Subtitle_D.png", UriKind.Absolute);
                    ImageSource UiUriLogoSource = new BitmapImage(UiUriLogo);
                    imBack.Source = UiUriLogoSource;
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("Subtitle image error: " + ex.Message);
            }
        }      
    }
}
