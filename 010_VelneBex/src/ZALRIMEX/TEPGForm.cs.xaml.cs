/*
 * Sets up an OSD window whose look depends on user settings, and only does so when the
 * application's registry key can be opened. The window is transparent when
 * InitWindow.isTranspatent is set. Otherwise it is opaque with a control-bar image, or a plain
 * light-blue background if that image file is missing. The OSD text colour comes from the OSDColor
 * registry value.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Media;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using System.Windows.Interop;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Microsoft.Win32;
#region Added by 20150504
using ArgumentException = System.ArgumentException;
using Stream = System.IO.Stream;
using WinFormApi = System.Windows.Forms.Application;
#endregion

namespace VelneBex.ZALRIMEX
{
    /// <summary>
    /// TEPGForm.xaml 的交互逻辑
    /// </summary>
    public partial class TEPGForm : System.Windows.Window
    {
        public TEPGForm()
        {
            InitializeComponent();
            RegistryKey rkey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (rkey != null)
            {
                // In the transparent case only AllowsTransparency is changed, and Background is
                // left untouched.
                if (InitWindow.isTranspatent)
                {
                    this.AllowsTransparency = true;
                }
                else
                {
                    this.AllowsTransparency = false;
                    this.Background = System.Windows.Media.Brushes.Pink;
                    // Pink is set first and kept only when the image exists; a missing file
                    // replaces it with LightSkyBlue.
                    if (System.IO.File.Exists(InitWindow.UIFolder + "\\TVR\\ControlBar.png"))
                    {
                        System.Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\ControlBar.png", UriKind.Absolute);
                        System.Windows.Media.ImageSource imgSource = new BitmapImage(uri);
                        this.imBack.Source = imgSource;
                    }
                    else
                    {
                        this.Background = System.Windows.Media.Brushes.LightSkyBlue;
                    }
                }

                // A missing value counts as 0. A stored value that is not numeric makes
                // Convert.ToInt32 throw.
                int colorTypeIndex = Convert.ToInt32(rkey.GetValue("OSDColor", 0));
                // OSDColor 4 gives Yellow. 0, any number outside 0–7 and a missing value all give
                // Aqua.
                switch (colorTypeIndex)
                {
                    case 0:
                        this.tbOSD.Foreground = System.Windows.Media.Brushes.Aqua;
                        break;
                    case 1:
                        this.tbOSD.Foreground = System.Windows.Media.Brushes.Red;
                        break;
                    case 2:
                        this.tbOSD.Foreground = System.Windows.Media.Brushes.Black;
                        break;
                    case 3:
                        this.tbOSD.Foreground = System.Windows.Media.Brushes.White;
                        break;
                    case 4:
                        this.tbOSD.Foreground = System.Windows.Media.Brushes.Yellow;
                        break;
                    case 5:
                        this.tbOSD.Foreground = System.Windows.Media.Brushes.Green;
                        break;
                    case 6:
                        this.tbOSD.Foreground = System.Windows.Media.Brushes.Orange;
                        break;
                    case 7:
                        this.tbOSD.Foreground = System.Windows.Media.Brushes.Pink;
                        break;
                    default:
                        this.tbOSD.Foreground = System.Windows.Media.Brushes.Aqua;
                        break;
                }
            }
        }
    }
}
