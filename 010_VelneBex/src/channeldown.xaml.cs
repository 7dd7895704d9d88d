/*
 * Provides a skinned channel-down image button that acts on whichever tuner window currently has
 * focus in MainPanel. Hover, press and idle images come from UIFolder\buttons with the _O, _P and
 * plain names, and _D is used when the control is disabled. On mouse release it calls ChannelDown
 * on the focused form. Only the first tuner type whose focus ID is not -1 is used, checked in a
 * fixed order. The control disables itself when loaded, so it reacts only after other code sets
 * IsEnabled back to true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Input;



namespace VelneBex
{
    /// <summary>
    /// ChannelDown.xaml 的互動邏輯
    /// </summary>
    public partial class ChannelDown : System.Windows.Controls.UserControl
    {
        public ChannelDown()
        {
            InitializeComponent();

            imBack.MouseUp += new MouseButtonEventHandler(imBack_MouseUp);
            imBack.MouseEnter += new MouseEventHandler(imBack_MouseEnter);
            imBack.MouseLeave += new MouseEventHandler(imBack_MouseLeave);
            imBack.MouseLeftButtonDown += new MouseButtonEventHandler(imBack_MouseLeftButtonDown);
            Loaded +=new RoutedEventHandler(Source_Loaded);
        }

        private void imBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri u = new Uri(InitWindow.UIFolder + "\\buttons\\ChannelDown_P.png", UriKind.Absolute);
            ImageSource i = new BitmapImage(u);
            imBack.Source = i;
        }

        private void imBack_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri u = new Uri(InitWindow.UIFolder + "\\buttons\\ChannelDown.png", UriKind.Absolute);
            ImageSource i = new BitmapImage(u);
            imBack.Source = i;
        }

        private void imBack_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri u = new Uri(InitWindow.UIFolder + "\\buttons\\ChannelDown_O.png", UriKind.Absolute);
            ImageSource i = new BitmapImage(u);
            imBack.Source = i;
        }

        void Source_Loaded(object sender, RoutedEventArgs e)
        {
            // A disabled element and its children receive no mouse input, so the hover and click
            // handlers stay inactive until IsEnabled is set to true again.
            IsEnabled = false;
        }

        /// <summary>
        /// Bound to MouseUp for any button, unlike the left-button press handler, and it first
        /// restores the hover image.
        /// </summary>
        private void imBack_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Uri u = new Uri(InitWindow.UIFolder + "\\buttons\\ChannelDown_O.png", UriKind.Absolute);
            ImageSource i = new BitmapImage(u);
            imBack.Source = i;

            // Focus IDs are tested in order ATV, FM, DTV, ATSC, CTV, STV, and only the first one
            // not equal to -1 is used. For example, with FocusAtunerID = 0 and FocusFtunerID = 1,
            // only the analog form receives ChannelDown. With every ID at -1, nothing happens.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ChannelDown();
                else if (InitWindow.MainPanel.FocusFtunerID != -1)
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].ChannelDown();
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ChannelDown();
                else if (InitWindow.MainPanel.FocusTtunerID != -1)
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].ChannelDown();
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ChannelDown();
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ChannelDown();
            }
        }
        public void ResetLanguage()
        {
            imBack.ToolTip = TalviVelUtility.Utility.GetLanuageString("ChannelDown", "Channel Down");
        }
        /// <summary>
        /// Picks the image from IsEnabled at the time of the call. Before Loaded has run, IsEnabled
        /// is still true by default, so the normal image is chosen rather than the _D one.
        /// </summary>
        public void LoadImage()
        {
            try
            {
                if (IsEnabled == true)
                {
                    Uri u = new Uri(InitWindow.UIFolder + "\\buttons\\ChannelDown.png", UriKind.Absolute);
                    ImageSource i = new BitmapImage(u);
                    imBack.Source = i;
                }
                else
                {
                    Uri u = new Uri(InitWindow.UIFolder + "\\buttons\\ChannelDown_D.png", UriKind.Absolute);
                    ImageSource i = new BitmapImage(u);
                    imBack.Source = i;
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("ChannelDown image error: " + ex.Message);
            }
        }
    }
}
