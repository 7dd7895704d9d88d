/*
 * Main settings window for a device reached through TalviVel.GC.UpdateFW. It draws skinned Close,
 * Cancel and Apply image buttons, reads width, height, average bitrate and audio from the device
 * into fields, and shows them in three combo boxes. GetStatus maps those fields to combo indexes,
 * and SetStatus maps indexes back, writes each parameter and then calls UpdateNVRAMImage; Apply
 * reports the result and exits on success. A window hook watches device-change messages and starts
 * a timer whose tick checks once whether the device is still present, shutting down if not. Close
 * and Cancel shut down without writing anything.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Timers;
using System.Windows.Interop;

namespace Standalone
{
    /// <summary>
    /// PanelForm.xaml 的交互逻辑
    /// </summary>
    public partial class PanelForm : System.Windows.Window
    {

        /// <summary>
        /// Device wrapper opened in the constructor; SetStatus and the timer tick use the same
        /// instance, so it must be initialised before either runs.
        /// </summary>
        private TalviVel.GC.UpdateFW tStandalone;
       
        /// <summary>
        /// Values shared by GetStatus and SetStatus; they hold what the device reported until
        /// SetStatus overwrites them from the combo boxes.
        /// </summary>
        private int tHeight = 0;
        private int tWidth = 0;
        private int tBitrate = 0;
        private int tAudio = 0;
        /// <summary>
        /// WinForms timer, so Tick runs on the UI thread and can open dialogs; it is started only
        /// by WndProc, not in the constructor.
        /// </summary>
        private System.Windows.Forms.Timer tmDeviceChangeTimer;

        /// <summary>
        /// Default values 0 to 3 in order; only HDMI (3) and YPbPr (2) are mapped to the audio
        /// combo box.
        /// </summary>
        public enum SRC
        {
            SRC_CVBS,
            SRC_SVideo,
            SRC_YPbPr,
            SRC_HDMI
        }

        public PanelForm()
        {
            InitializeComponent();

            ControlTemplateExamples.imageButton btnclose = new ControlTemplateExamples.imageButton();
            ControlTemplateExamples.imageButton btncancel = new ControlTemplateExamples.imageButton();
            ControlTemplateExamples.imageButton btnapply = new ControlTemplateExamples.imageButton();

           


            btnclose.Name = "CloseBtn";
            btnclose.Group = 1;
            // The cast gives 1, the click-on-release behaviour of imageButton.
            btnclose.Type = (int)ControlTemplateExamples.imageButton.eImgBtnType.NORMAL_BUTTON;
            
            btnclose.ImageUp = new BitmapImage(new Uri(InitWindow.UIFolder + @"Buttons\Exit.png"));
            btnclose.ImageLoad = new BitmapImage(new Uri(InitWindow.UIFolder + @"Buttons\Exit.png"));
            btnclose.ImageHover = new BitmapImage(new Uri(InitWindow.UIFolder + @"Buttons\Exit_O.png"));
            btnclose.ImageDown = new BitmapImage(new Uri(InitWindow.UIFolder + @"Buttons\Exit_P.png"));
            btnclose.ImageDisable = new BitmapImage(new Uri(InitWindow.UIFolder + @"Buttons\Exit.png"));

            btnclose.Margin = new Thickness(360, -170, 0, 0);
            btnclose.Width = 22;
            btnclose.Height = 17;
            btnclose.Text = "";
            btnclose.TextSize = 12;
            btnclose.TextColor = new SolidColorBrush(Color.FromArgb(255, 189, 255, 0));
            btnclose.TextColorHover = new SolidColorBrush(Color.FromArgb(255, 100, 180, 100));

            // Each button reaches its handler only through this event, which fires on release
            // while the pointer is still over the button.
            btnclose.click += new RoutedEventHandler(ibClose_click);

            grBase.Children.Add(btnclose);

            //////////////////////////////

            btncancel.Name = "CancelBtn";
            btncancel.Group = 1;
            btncancel.Type = (int)ControlTemplateExamples.imageButton.eImgBtnType.NORMAL_BUTTON;

            btncancel.ImageUp = new BitmapImage(new Uri(InitWindow.UIFolder + @"Buttons\Cancel.png"));
            btncancel.ImageLoad = new BitmapImage(new Uri(InitWindow.UIFolder + @"Buttons\Cancel.png"));
            btncancel.ImageHover = new BitmapImage(new Uri(InitWindow.UIFolder + @"Buttons\Cancel_O.png"));
            btncancel.ImageDown = new BitmapImage(new Uri(InitWindow.UIFolder + @"Buttons\Cancel_P.png"));
            btncancel.ImageDisable = new BitmapImage(new Uri(InitWindow.UIFolder + @"Buttons\Cancel.png"));

            btncancel.Margin = new Thickness(55, 145, 0, 0);
            btncancel.Width = 110;
            btncancel.Height = 30;
            btncancel.Text = "Cancel";
            btncancel.TextSize = 12;
            btncancel.TextColor = new SolidColorBrush(Color.FromArgb(255, 189, 255, 0));
            btncancel.TextColorHover = new SolidColorBrush(Color.FromArgb(255, 100, 180, 100));

            btncancel.click += new RoutedEventHandler(ibCancel_click);

            grBase.Children.Add(btncancel);


            //////////////////////////////

            btnapply.Name = "ApplyBtn";
            btnapply.Group = 1;
            btnapply.Type = (int)ControlTemplateExamples.imageButton.eImgBtnType.NORMAL_BUTTON;

            btnapply.ImageUp = new BitmapImage(new Uri(InitWindow.UIFolder + @"Buttons\Cancel.png"));
            btnapply.ImageLoad = new BitmapImage(new Uri(InitWindow.UIFolder + @"Buttons\Cancel.png"));
            btnapply.ImageHover = new BitmapImage(new Uri(InitWindow.UIFolder + @"Buttons\Cancel_O.png"));
            btnapply.ImageDown = new BitmapImage(new Uri(InitWindow.UIFolder + @"Buttons\Cancel_P.png"));
            btnapply.ImageDisable = new BitmapImage(new Uri(InitWindow.UIFolder + @"Buttons\Cancel.png"));

            btnapply.Margin = new Thickness(270, 145, 0, 0);
            btnapply.Width = 110;
            btnapply.Height = 30;
            btnapply.Text = "Apply";
            btnapply.TextSize = 12;
            btnapply.TextColor = new SolidColorBrush(Color.FromArgb(255, 189, 255, 0));
            btnapply.TextColorHover = new SolidColorBrush(Color.FromArgb(255, 100, 180, 100));

            btnapply.click += new RoutedEventHandler(ibApply_click);

            grBase.Children.Add(btnapply);
                 
            LoadImage();
                    
            tStandalone = new TalviVel.GC.UpdateFW("UpdateFirmware");
            // Opened with a zero window handle; the returned status decides whether the device
            // parameters can be read.
            int init = tStandalone.init(IntPtr.Zero);


            if (init == (int)TalviVel.GC.DEVSTATUS.GC_OK)//0
            {
                // Each call fills a shared field by reference; GetStatus below turns them into
                // combo selections.
                tStandalone.getParameterValue("width", ref tWidth);
                tStandalone.getParameterValue("height", ref tHeight);
                tStandalone.getParameterValue("avg-bitrate", ref tBitrate);
                tStandalone.getParameterValue("audio", ref tAudio);
            }
            else
            {
                // With a null parent the message centres on screen; Shutdown returns, so the rest
                // of the constructor still runs with the fields at 0.
                MessageWin mw = new MessageWin(null, "No device found!", MessageBoxButton.OK);
                mw.ShowWindow();
                System.Windows.Application.Current.Shutdown();
            }
            
            
            GetStatus();

            tmDeviceChangeTimer = new System.Windows.Forms.Timer();
            // Tick fires 2000 ms after WndProc enables the timer.
            tmDeviceChangeTimer.Interval = 2000;
            tmDeviceChangeTimer.Tick += new EventHandler(tmDeviceChangeTimer_Tick);
            
        } 
        /*--------------------------------------------
           Event Handler
           --------------------------------------------*/
        #region event handler

        private void tmDeviceChangeTimer_Tick(object sender, EventArgs e)
        {
            // Stopped first so each burst of device-change messages leads to a single check;
            // WndProc can start it again afterwards.
            tmDeviceChangeTimer.Stop();
            // If the device is still present nothing happens and the timer stays stopped until the
            // next device change.
            bool isDeviceExist = tStandalone.getDeviceState();
            if (isDeviceExist == false)
            {                
                 Console.WriteLine("No Device!"); 
                 MessageWin mw = new MessageWin(null, "No device found!", MessageBoxButton.OK);
                 mw.ShowWindow();
                 System.Windows.Application.Current.Shutdown();
            }
        }

        private void ibClose_click(object sender, RoutedEventArgs e)
        {
            System.Windows.Application.Current.Shutdown();
        }

        private void ibApply_click(object sender, RoutedEventArgs e)
        {
            // SetStatus stops at the first rejected parameter, so on failure some earlier
            // parameters may already have been written.
            bool status = SetStatus();

            MessageWin mw;

            if(true == status)
            {
                //change OK (exit)              
                mw = new MessageWin(this, "Success to change settings.", MessageBoxButton.OK);
                // ShowWindow blocks until OK is pressed, so the application shuts down only after
                // the success message is dismissed.
                mw.ShowWindow();
                                
                System.Windows.Application.Current.Shutdown();
            }
            else
            {
                mw = new MessageWin(this, "Failed to change settings!", MessageBoxButton.OK);

                // On failure the panel stays open and the fields keep the values SetStatus wrote.
                mw.ShowWindow();
            }
        }

        private void ibCancel_click(object sender, RoutedEventArgs e)
        {
            // Cancel exits without calling SetStatus, so nothing is written to the device.
            System.Windows.Application.Current.Shutdown();
        }
        
        #endregion

        private void LoadImage()
        {
            // The background comes from the same skin folder as the buttons.
            Uri uri = new Uri(InitWindow.UIFolder + "background.png", UriKind.Absolute);
            ImageSource imgsource = new BitmapImage(uri); 
            imBackground.Source = imgsource;           
        }

        private void GetStatus()
        {
            #region resolution

            // Only three width/height pairs are recognised; any other pair leaves the selection
            // unchanged.
            if (tHeight == 0 && tWidth == 0)
            {
                cbResolution.SelectedIndex = 0;//Auto
            }
            else if (tWidth == 720 && tHeight == 576)
            {
                cbResolution.SelectedIndex = 1;
            }
            else if (tWidth == 1280 && tHeight == 720)
            {
                cbResolution.SelectedIndex = 2;
            }

            #endregion resolution

            #region audio

            // HDMI is 3 and maps to index 0, YPbPr is 2 and maps to index 1; CVBS, S-Video or
            // unknown values leave the selection unchanged.
            switch (tAudio)
            {
                case (int) SRC.SRC_HDMI:
                    cbAudioInput.SelectedIndex = 0;
                    break;
                case (int) SRC.SRC_YPbPr:
                    cbAudioInput.SelectedIndex = 1;
                    break;
            }
            #endregion audio

            #region bit rate

            // Exact matches only: a reported 4000 falls through to index 0, the same index that
            // stands for a bitrate of 0.
            if (tBitrate == 3000)
                cbBitrate.SelectedIndex = 1;
            else if (tBitrate == 5000)
                cbBitrate.SelectedIndex = 2;
            else if (tBitrate == 8000)
                cbBitrate.SelectedIndex = 3;
            else if (tBitrate == 15000)
                cbBitrate.SelectedIndex = 4;
            else if (tBitrate == 20000)
                cbBitrate.SelectedIndex = 5;
            else
                cbBitrate.SelectedIndex = 0;

            #endregion bit rate
        }

        private bool SetStatus()
        {
            int minbitrate;
            int avgbitrate;
            int maxbitrate;

            #region resolution
            // Index order must match GetStatus: 0 means 0x0, 1 means 720x576, 2 means 1280x720;
            // -1, when nothing is selected, also falls to 0x0.
            int resolution = cbResolution.SelectedIndex;

            switch (resolution)
            {
	            case 0:
                    tWidth = 0;
                    tHeight = 0;
                    break;
                case 1:
                    tWidth = 720;
                    tHeight = 576;
                    break;
                case 2:
                    tWidth = 1280;
                    tHeight = 720;
                    break;
                default:
                    tWidth = 0;
                    tHeight = 0;
                    break;
            }
            #endregion resolution

            #region audio
            int audio = cbAudioInput.SelectedIndex;
            
            // With no recognised index, such as -1, tAudio keeps the value last read from the
            // device.
            switch (audio)
            {
                case 0:
                        tAudio = (int) SRC.SRC_HDMI;
                     break;
                case 1:
                        tAudio = (int) SRC.SRC_YPbPr;
                     break;
            }

            #endregion audio

            #region bitrate
            // Inverse of the GetStatus table; index 0 and any unknown index write 0.
            switch (cbBitrate.SelectedIndex)
            {
                case 0:
                     tBitrate = 0;
                     break;
                case 1:
                    tBitrate = 3000;
                    break;
                case 2:
                    tBitrate = 5000;
                    break;
                case 3:
                    tBitrate = 8000;
                    break;
                case 4:
                    tBitrate = 15000;
                    break;
                case 5:
                    tBitrate = 20000;
                    break;
                default:
                    tBitrate = 0;
                    break;
            }

            avgbitrate = tBitrate;
            // Min and max are 70% and 120% of the average, rounded by Convert.ToInt32: 5000 gives
            // 3500 and 6000, 15000 gives 10500 and 18000, and 0 gives 0 for all three.
            minbitrate = Convert.ToInt32(tBitrate * 0.7);
            maxbitrate = Convert.ToInt32(tBitrate * 1.2);



            #endregion bitrate

            #region do settings
               
             // Parameters are written in a fixed order and the first non-GC_OK status returns
             // false, so later parameters and the NVRAM update are skipped while earlier ones stay
             // written.
             if (tStandalone.setParameterValue("width", tWidth) != (int)TalviVel.GC.DEVSTATUS.GC_OK) 
             {
                 Console.WriteLine("Failed to set width");
                 return false;
             }
               
             if (tStandalone.setParameterValue("height", tHeight) != (int)TalviVel.GC.DEVSTATUS.GC_OK) 
             {
                 Console.WriteLine("Failed to set height");
                 return false;
             }

             if (tStandalone.setParameterValue("min-bitrate", minbitrate) != (int)TalviVel.GC.DEVSTATUS.GC_OK) 
             {
                 Console.WriteLine("Failed to set bit rate");
                 return false;
             }
             
            if (tStandalone.setParameterValue("avg-bitrate", avgbitrate) != (int)TalviVel.GC.DEVSTATUS.GC_OK) 
            {
                Console.WriteLine("Failed to set average bit rate");
                return false;
            }

             if (tStandalone.setParameterValue("max-bitrate", maxbitrate) != (int)TalviVel.GC.DEVSTATUS.GC_OK)
            
             {
                 Console.WriteLine("Failed to set max bit rate");
                 return false;
             }
                
             if (tStandalone.setParameterValue("audio",tAudio) != (int)TalviVel.GC.DEVSTATUS.GC_OK ) 
             {
                 Console.WriteLine("Failed to set audio");
                 return false;
             }

             // Runs only after all six writes succeed; a failure here still returns false after
             // every parameter has been set.
             if (tStandalone.UpdateNVRAMImage() != (int)TalviVel.GC.DEVSTATUS.GC_OK)
             {
                 Console.WriteLine("Failed to UpdateNVRAMImage");
                 return false;
             }
    
             #endregion do settings

             return true;
    
        }

        private void Window_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The window handle exists by Loaded, so the hook is attached here; FromHwnd returns
            // null if no HwndSource is found for it.
            HwndSource hwndSource = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            if (hwndSource != null)
            {
                hwndSource.AddHook(WndProc);
            }
        }

        public virtual IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref Boolean handled)
        {
            switch (msg)
            {
                case 0x0219://WM_DEVICECHANGE
                    // Within device-change messages only DBT_DEVNODES_CHANGED is acted on; other
                    // wParam values fall through.
                    switch ((int)wParam)
                    {
                        case 0x0007://DBT_DEVNODES_CHANGED
                            
                            if (tmDeviceChangeTimer.Enabled == false)
                            {
                                // Only the first message of a burst starts the timer; while it
                                // runs further messages are ignored, and Tick stops it again.
                                tmDeviceChangeTimer.Enabled = true;               
                            }
                            break;
                    }
                    break;
            }

            // handled is never set, so every message continues to normal WPF processing.
            return IntPtr.Zero;
        }
    }
}
