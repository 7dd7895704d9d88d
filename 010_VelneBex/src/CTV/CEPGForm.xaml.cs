using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;

namespace VelneBex.CTV
{
    /// <summary>
    /// The EPG line shown above the control bar of a DVB-C picture window: the DVB-C member of the
    /// family of DTV/DEPGForm.
    /// </summary>
    public partial class CEPGForm : Window
    {
        public CEPGForm()
        {
            InitializeComponent();
            RegistryKey regkey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (regkey != null)
            {
                // AllowsTransparency must be set before the window is first shown.
                AllowsTransparency = InitWindow.MainPanel.isTranspatent;
                if (!AllowsTransparency)
                {
                    if (File.Exists(InitWindow.UIFolder + "\\TVR\\ControlBar.png"))
                    {
                        imBack.Source = new BitmapImage(new Uri(InitWindow.UIFolder + "\\TVR\\ControlBar.png", UriKind.Absolute));
                        imBack.Height = Height;
                    }
                    else
                        Background = Brushes.LightSkyBlue;
                }
                // OSDColor 0..7 picks the text colour; any other value gives Aqua.
                Brush[] colors = { Brushes.Aqua, Brushes.Red, Brushes.Black, Brushes.White, Brushes.Yellow, Brushes.Green, Brushes.Orange, Brushes.Pink };
                int colorNUM = Convert.ToInt32(regkey.GetValue("OSDColor", 0));
                tbOSD.Foreground = colorNUM >= 0 && colorNUM < colors.Length ? colors[colorNUM] : Brushes.Aqua;
            }
        }
    }
}
