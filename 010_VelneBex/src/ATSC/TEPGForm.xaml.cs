/*
 * Styles this WPF window from the current user's settings under InitWindow.RegKey when it is
 * built: it picks either transparency or a skin image (with a plain-colour fallback), then maps
 * the stored "OSDColor" number to the brush of tbOSD. If the registry key cannot be opened, none
 * of this runs and the XAML defaults stay in place.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Win32;
using System.IO;
using TalviVelUtility;

namespace VelneBex.ATSC
{
    /// <summary>
    /// Interaction logic for TEPGForm.xaml
    /// </summary>
    public partial class TEPGForm : Window
    {
        public TEPGForm()
        {
            InitializeComponent();

            // OpenSubKey returns null when the key does not exist, which skips every setting
            // below; the key is opened writable although it is only read here.
            RegistryKey keyRoot = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (keyRoot != null)
            {
                if (InitWindow.MainPanel.isTranspatent)
                    this.AllowsTransparency = true;
                else
                {
                    this.AllowsTransparency = false;

                    // The skin image is optional: when TVR\ControlBar.png is missing from the UI
                    // folder, a light sky blue background is used instead.
                    if (System.IO.File.Exists(InitWindow.UIFolder + "\\TVR\\ControlBar.png"))
                    {
                        Uri image = new Uri(InitWindow.UIFolder + "\\TVR\\ControlBar.png", UriKind.Absolute);
                        ImageSource imageSource = new System.Windows.Media.Imaging.BitmapImage(image);

                        this.imBack.Source = imageSource;
                    }
                    else
                    {
                        this.Background = Brushes.LightSkyBlue;
                    }
                }

                // A missing "OSDColor" value defaults to 0 (aqua), and any number outside 0–7 also
                // falls to aqua; for example, a stored 3 gives white.
                switch (Convert.ToInt32(keyRoot.GetValue("OSDColor", 0)))
                {
                    case 0: //Aqua
                        this.tbOSD.Foreground = Brushes.Aqua;
                        break;
                    case 1: //Red
                        this.tbOSD.Foreground = Brushes.Red;
                        break;
                    case 2: //Black
                        this.tbOSD.Foreground = Brushes.Black;
                        break;
                    case 3: //White
                        this.tbOSD.Foreground = Brushes.White;
                        break;
                    case 4: //Yellow
                        this.tbOSD.Foreground = Brushes.Yellow;
                        break;
                    case 5: //Green
                        this.tbOSD.Foreground = Brushes.Green;
                        break;
                    case 6: //Orange
                        this.tbOSD.Foreground = Brushes.Orange;
                        break;
                    case 7: //Pink
                        this.tbOSD.Foreground = Brushes.Pink;
                        break;
                    default:
                        this.tbOSD.Foreground = Brushes.Aqua;
                        break;
                }

            }
        }


    }
}
