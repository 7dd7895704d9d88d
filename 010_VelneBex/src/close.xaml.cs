/*
 * Provides a skinned exit image button that closes the main window through MainPanel.CloseWindow.
 * Images come from UIFolder\buttons, using the plain, _O hover and _P pressed names. The close
 * request is sent on the left-button press, not on release.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Windows.Interop;
using Microsoft.Win32;

namespace VelneBex
{
    /// <summary>
    /// Close.xaml 的互動邏輯
    /// </summary>
    public partial class Close : UserControl
    {
        public Close()
        {
            InitializeComponent();
            imBack.MouseUp +=new MouseButtonEventHandler(imBack_MouseUp);
            imBack.MouseEnter += new MouseEventHandler(imBack_MouseEnter);
            imBack.MouseLeave += new MouseEventHandler(imBack_MouseLeave);
            imBack.MouseLeftButtonDown += new MouseButtonEventHandler(imBack_MouseLeftButtonDown);
        }

        private void imBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri u = new Uri(InitWindow.UIFolder + "\\buttons\\Exit_P.png", UriKind.Absolute);
            ImageSource i = new BitmapImage(u);
            imBack.Source = i;
            // Called on press, so moving the pointer off the button before releasing does not
            // cancel the close.
            InitWindow.MainPanel.CloseWindow();
        }

        private void imBack_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri u = new Uri(InitWindow.UIFolder + "\\buttons\\Exit.png", UriKind.Absolute);
            ImageSource i = new BitmapImage(u);
            imBack.Source = i;
        }

        private void imBack_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri u = new Uri(InitWindow.UIFolder + "\\buttons\\Exit_O.png", UriKind.Absolute);
            ImageSource i = new BitmapImage(u);
            imBack.Source = i;
        }

        /// <summary>
        /// Bound to MouseUp for any button; it only restores the hover image and takes no action.
        /// </summary>
        private void imBack_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Uri u = new Uri(InitWindow.UIFolder + "\\buttons\\Exit_O.png", UriKind.Absolute);
            ImageSource i = new BitmapImage(u);
            imBack.Source = i;
        }

        public void ResetLanguage()
        {
            imBack.ToolTip = TalviVelUtility.Utility.GetLanuageString("Exit", "Exit");
        }

        /// <summary>
        /// Sets the idle image. A load failure is logged instead of thrown, and the previous image
        /// stays in place.
        /// </summary>
        public void LoadImage()
        {
            try
            {
                Uri u = new Uri(InitWindow.UIFolder + "\\buttons\\Exit.png", UriKind.Absolute);
                ImageSource i = new BitmapImage(u);
                imBack.Source = i;
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("Close image error: " + ex.Message);
            }
        }
    }
}
