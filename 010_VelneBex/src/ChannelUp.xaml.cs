/*
 * Image button that steps the focused tuner to its next channel. Mouse events on the image swap
 * its picture between normal, hover and pressed files in the UI folder's buttons subfolder. A
 * release forwards ChannelUp to one tuner form, chosen by the main panel's focus IDs. The control
 * disables itself once loaded. LoadImage picks the normal or disabled picture from IsEnabled as it
 * stands at the time of the call.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using TalviVelUtility;
using VelneBex.Component;
using System.Windows.Threading;
using Microsoft.Win32;

namespace VelneBex
{
    /// <summary>
    /// Interaction logic for ChannelUp.xaml
    /// </summary>
    public partial class ChannelUp : UserControl
    {
        public ChannelUp()
        {
            InitializeComponent();
            // Handlers are attached to the image element, not the whole control, so only presses
            // on the picture react.
            imBack.MouseUp += new MouseButtonEventHandler(imBack_MouseUp);
            imBack.MouseEnter += new MouseEventHandler(imBack_MouseEnter);
            imBack.MouseLeave += new MouseEventHandler(imBack_MouseLeave);
            imBack.MouseLeftButtonDown += new MouseButtonEventHandler(imBack_MouseLeftButtonDown);

            // Loaded fires after InitializeComponent, once the control is part of the visual tree.
            Loaded += new RoutedEventHandler(Source_Loaded);
        }
        void imBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Pressed picture while the left button is held down.
            Uri uri = new Uri(InitWindow.UIFolder + @"\buttons\ChannelUp_P.png", UriKind.Absolute);
            ImageSource imageSource = new BitmapImage(uri);
            imBack.Source = imageSource;
        }
        void imBack_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\buttons\ChannelUp.png", UriKind.Absolute);
            ImageSource imageSource = new BitmapImage(uri);
            imBack.Source = imageSource;
        }
        void imBack_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\buttons\ChannelUp_O.png", UriKind.Absolute);
            ImageSource imageSource = new BitmapImage(uri);
            imBack.Source = imageSource;
        }
        void Source_Loaded(object sender, RoutedEventArgs e)
        {
            // A disabled WPF element gets no mouse input, and neither do its children, so none of
            // the image handlers run until IsEnabled is set to true again.
            IsEnabled = false;
        }
        void imBack_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The release shows the hover picture again, because the pointer is still over the
            // button.
            Uri uri = new Uri(InitWindow.UIFolder + @"\buttons\ChannelUp_O.png", UriKind.Absolute);
            ImageSource imageSource = new BitmapImage(uri);
            imBack.Source = imageSource;

            // -1 means nothing has focus; with no focused device the click only changes the
            // picture.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                // Tuner kinds are tried in a fixed order and only the first focused one is
                // stepped. For example, with both FocusAtunerID and FocusFtunerID set, only the
                // ATVForm entry gets ChannelUp.
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelUp();
                }
                else if (InitWindow.MainPanel.FocusFtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].ChannelUp();

                }
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelUp();
                }
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelUp();
                }
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelUp();
                }
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                {
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelUp();
                }
            }
        }
        public void ResetLanguage()
        {
            // Tooltip text is looked up under the key "ChannelUp" whenever the language is reset.
            imBack.ToolTip = Utility.GetLanuageString("ChannelUp", "Channel Up");

        }
        public void LoadImage()
        {
            try
            {
                // The picture follows IsEnabled at call time, so a later change of IsEnabled keeps
                // the old picture until LoadImage runs again.
                if (IsEnabled == true)
                {
                    Uri uri = new Uri(InitWindow.UIFolder + @"\buttons\ChannelUp.png", UriKind.Absolute);
                    ImageSource imageSource = new BitmapImage(uri);
                    imBack.Source = imageSource;
                }
                else
                {
                    Uri uri = new Uri(InitWindow.UIFolder + @"\buttons\ChannelUp_D.png", UriKind.Absolute);
                    ImageSource imageSource = new BitmapImage(uri);
                    imBack.Source = imageSource;
                }
            }
            catch (Exception ex)
            {
                // Any exception from building the URI or the image is passed to WriteErrorMessage
                // instead of propagating, and the previous picture stays.
                InitWindow.MainPanel.WriteErrorMessage("ChannelUp image error: " + ex.Message);
            }
        }
    }
}
