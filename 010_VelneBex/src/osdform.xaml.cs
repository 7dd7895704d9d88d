/*
 * Builds the on-screen display window from per-user registry settings: the background is either
 * transparent or a control bar image, and tbOSD's text colour comes from a stored colour index.
 * All styling runs once in the constructor and only when the registry key opens; otherwise the
 * window keeps the defaults from its markup.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using System.Drawing;
using System.IO;


namespace VelneBex
{
    /// <summary>
    /// OSDForm.xaml 的互動邏輯
    /// </summary>
    public partial class OSDForm : Window
    {
        public OSDForm()
        {
            InitializeComponent();

            // The key is opened writable; a null result means the settings key does not exist, and
            // every styling step below is skipped.
            RegistryKey Regkey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (Regkey != null)
            {
                // Transparency follows the main panel's flag; when it is off, the skin's
                // ControlBar image is used if the file exists, and a plain light blue background
                // is used otherwise.
                if (InitWindow.MainPanel.isTranspatent == true)
                {
                    AllowsTransparency = true;
                    this.Background = System.Windows.Media.Brushes.Transparent;

                }
                else
                {
                    AllowsTransparency = false;

                    if (File.Exists(InitWindow.UIFolder + "\\TVR\\ControlBar.png"))
                    {
                        System.Uri uriImageSource = new System.Uri(InitWindow.UIFolder + "\\TVR\\ControlBar.png", System.UriKind.Absolute);
                        ImageSource imageSourceTest = new BitmapImage(uriImageSource);
                        imBack.Source = imageSourceTest;
                    }
                    else
                        this.Background = System.Windows.Media.Brushes.LightSkyBlue;

                }

                // A missing OSDColor value reads as 0 and gives Aqua; indexes 0 to 7 each pick a
                // brush, and any other number, such as 9, falls to the default case, which is also
                // Aqua.
                switch (Convert.ToInt32(Regkey.GetValue("OSDColor", 0)))
                {
                    case 0:
                        tbOSD.Foreground = System.Windows.Media.Brushes.Aqua;
                        break;
                    case 1:
                        tbOSD.Foreground = System.Windows.Media.Brushes.Red;
                        break;
                    case 2:
                        tbOSD.Foreground = System.Windows.Media.Brushes.Black;
                        break;
                    case 3:
                        tbOSD.Foreground = System.Windows.Media.Brushes.White;
                        break;
                    case 4:
                        tbOSD.Foreground = System.Windows.Media.Brushes.Yellow;
                        break;
                    case 5:
                        tbOSD.Foreground = System.Windows.Media.Brushes.Green;
                        break;
                    case 6:
                        tbOSD.Foreground = System.Windows.Media.Brushes.Orange;
                        break;
                    case 7:
                        tbOSD.Foreground = System.Windows.Media.Brushes.Pink;
                        break;
                    default:
                        tbOSD.Foreground = System.Windows.Media.Brushes.Aqua;
                        break;

                }
            }

        }



    }
}
