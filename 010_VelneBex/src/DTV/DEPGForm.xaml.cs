/*
 * A WPF window that styles itself from the current user's registry settings. The first mouse move
 * can also reposition the digital tuner's control form and shift this window up. The constructor
 * chooses transparency or a background image or colour, and maps a stored OSDColor index to a
 * brush for tbOSD. The mouse handler reads DeviceID and DtunerID as indexes into
 * MainPanel.DeviceNow and DTVForm. EPGmove latches so the move happens once.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;


using WinMedia = System.Windows.Media;

namespace VelneBex.DTV
	{
    public partial class DEPGForm : Window
        {
            /// <summary>
            /// Index into MainPanel.DeviceNow, with -1 meaning unset; the mouse handler uses it
            /// without checking, so it must be assigned before the window receives mouse moves.
            /// </summary>
            public int DeviceID = -1;
            public int DtunerID = -1;
            /// <summary>
            /// Set true after the first reposition; nothing here resets it, so later mouse moves
            /// leave the windows where they are.
            /// </summary>
            public bool EPGmove;

            public DEPGForm()
            {
                InitializeComponent();
                MouseMove += new MouseEventHandler(DEPGForm_MouseMove);
                // When the key is missing, none of the styling below runs and the window keeps its
                // XAML appearance.
                RegistryKey regkey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (regkey != null)
                {
                    #region Background
                    if (InitWindow.MainPanel.isTranspatent)
                    {
                        AllowsTransparency = true;
                    }
                    else
                    {
                        AllowsTransparency = false;
                        // The bar image is stretched to the window's height; LightSkyBlue is used
                        // only when the file is absent.
                        if (System.IO.File.Exists(InitWindow.UIFolder + "\\TVR\\ControlBar.png"))
                        {
                            Uri MyUri = new Uri(InitWindow.UIFolder + "\\TVR\\ControlBar.png", UriKind.Absolute);
                            ImageSource MyImage = new BitmapImage(MyUri);
                            imBack.Source = MyImage;
                            imBack.Height = Height;
                        }
                        else
                        {
                            Background = Brushes.LightSkyBlue;
                        }
                    }
                    #endregion
                    // A missing OSDColor value defaults to 0, and any number outside 0 to 7 falls
                    // to default; both give Aqua. A stored 4, for example, gives Yellow.
                    int colorNUM = Convert.ToInt32(regkey.GetValue("OSDColor", 0));
                    switch (colorNUM)
                    {
                        case 0:
                            tbOSD.Foreground = WinMedia.Brushes.Aqua;
                            break;
                        case 1:
                            tbOSD.Foreground = WinMedia.Brushes.Red;
                            break;
                        case 2:
                            tbOSD.Foreground = WinMedia.Brushes.Black;
                            break;
                        case 3:
                            tbOSD.Foreground = WinMedia.Brushes.White;
                            break;
                        case 4:
                            tbOSD.Foreground = WinMedia.Brushes.Yellow;
                            break;
                        case 5:
                            tbOSD.Foreground = WinMedia.Brushes.Green;
                            break;
                        case 6:
                            tbOSD.Foreground = WinMedia.Brushes.Orange;
                            break;
                        case 7:
                            tbOSD.Foreground = WinMedia.Brushes.Pink;
                            break;
                        default:
                            tbOSD.Foreground = WinMedia.Brushes.Aqua;
                            break;
                    }
                }
            }
            private void DEPGForm_MouseMove(object sender, MouseEventArgs e)
            {
                // Runs only when the country code equals LANGUAGE_CODE.JP and the move has not yet
                // happened.
                if (InitWindow.MainPanel.CountryCode == (int)TalviVelUtility.TImportDLL.LANGUAGE_CODE.JP && !EPGmove)
                {
                    // Left edge inside the tuner form's border, divided by DPI. Example: Left 200,
                    // BorderWidth 8, DPI 1.25 gives (200 + 8) / 1.25 = 166.4.
                    InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].ControlForm.Left = ((InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].Left + InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].BorderWidth) / InitWindow.MainPanel.DPI);
                    // Bottom inside the border, scaled, minus the control form's height. Example:
                    // Top 100, Height 600, BorderWidth 8, DPI 1.25, control height 50 gives (100 +
                    // 600 - 8) / 1.25 - 50 = 503.6.
                    InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].ControlForm.Top = ((InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].Top + InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].Height - InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].BorderWidth) / InitWindow.MainPanel.DPI) - InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].ControlForm.Height;
                    // Moves this window up by the control form's height, using the height read
                    // after the control form was placed.
                    Top = Top - InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].ControlForm.Height;
                    EPGmove = true;
                }
            }
        }
    }
