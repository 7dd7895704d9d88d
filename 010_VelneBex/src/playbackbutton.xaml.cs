/*
 * Image button that plays media, either a file the user picks or the saved playlist, plus a label
 * that pops up a playlist window. OpenPlayback reads ContinuousPlay and PlayOrder from the
 * registry and takes the list count from the playlist window. It also checks that the first entry
 * in playlist.lst still exists. Then it either shows a file dialog or starts list playback in a
 * PlayForm held in the main panel's PbFile slots. The button keeps one playlist window, PLForm,
 * shows it near the pointer with a short height animation, and hides it through HideForm.
 * ResetLanguage also sets PLForm's text direction.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Windows.Media;
using System.IO;
using System.Windows.Media.Animation;
using TalviVelUtility;
using TalviVel;
using Microsoft.Win32;

namespace VelneBex
{
    /// <summary>
    /// Interaction logic for playbackbutton.xaml
    /// </summary>
    public partial class PlaybackButton : UserControl
    {
        public PlaybackButton()
        {
            InitializeComponent();
            imBack.MouseUp += new MouseButtonEventHandler(imBack_MouseUp);
            imBack.MouseEnter += new MouseEventHandler(imBack_MouseEnter);
            imBack.MouseLeave += new MouseEventHandler(imBack_MouseLeave);
            imBack.MouseLeftButtonDown += new MouseButtonEventHandler(imBack_MouseLeftButtonDown);
            // Clicking the lbSetup label opens the playlist window, while clicking the image
            // starts playback.
            lbSetup.MouseLeftButtonUp += new MouseButtonEventHandler(lbSetup_MouseLeftButtonUp);

            Loaded += new RoutedEventHandler(Source_Loaded);
            
        }
        /// <summary>
        /// A single PlaybackListForm is created with the button and reused by showing and hiding;
        /// it is never recreated here.
        /// </summary>
        PlaybackListForm PLForm = new PlaybackListForm();
        void lbSetup_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // It opens only when not already showing, and only while FocusFtunerID is -1.
            if (PLForm.Visibility == Visibility.Hidden || PLForm.Visibility == Visibility.Collapsed)
            {
                if (InitWindow.MainPanel.FocusFtunerID == -1)
                {
                    DoubleAnimation da = new DoubleAnimation();
                    // The pointer position is converted to screen coordinates before it is
                    // compared with the primary screen size.
                    System.Windows.Point position = PointToScreen(Mouse.GetPosition(this));
                    
                    // The window flips to the left of the pointer when it would pass the right
                    // edge. Example: pointer X 1800, width 300, screen width 1920 gives 2100 >
                    // 1920, so Left becomes (1800 - 300) / DPI.
                    if (position.X + PLForm.Width > SystemParameters.PrimaryScreenWidth)
                    {
                        // Each screen position is divided by the main panel's DPI value before it
                        // is used as Left or Top.
                        PLForm.Left = (position.X - PLForm.Width) / InitWindow.MainPanel.DPI;
                    }
                    else
                    {
                        PLForm.Left = position.X / InitWindow.MainPanel.DPI;
                    }

                    // Same flip for the bottom edge: the window opens above the pointer when it
                    // would not fit below.
                    if (position.Y + PLForm.Height > SystemParameters.PrimaryScreenHeight)
                    {
                        PLForm.Top = (position.Y - PLForm.Height) / InitWindow.MainPanel.DPI; 
                    }
                    else
                    {
                        PLForm.Top = position.Y / InitWindow.MainPanel.DPI;
                    }                    
                    // With no To value set, the animation grows Height from 0 back to the window's
                    // own height over 0.2 seconds.
                    da.From = 0;
                    da.Duration = new Duration(TimeSpan.Parse("0:0:0.2", System.Globalization.CultureInfo.CurrentCulture));
                    PLForm.BeginAnimation(HeightProperty, da);
                    PLForm.Show();
                }
            }
        }
        void imBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\buttons\Playback_P.png", UriKind.Absolute);
            ImageSource imageSource = new BitmapImage(uri);
            imBack.Source = imageSource;
        }
        void imBack_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\buttons\Playback.png", UriKind.Absolute);
            ImageSource imageSource = new BitmapImage(uri);
            imBack.Source = imageSource;
        }
        void imBack_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\buttons\Playback_O.png", UriKind.Absolute);
            ImageSource imageSource = new BitmapImage(uri);
            imBack.Source = imageSource;
        }
        void Source_Loaded(object sender, RoutedEventArgs e)
        {
            // The normal picture is shown once the control is loaded.
            Uri uri = new Uri(InitWindow.UIFolder + @"\buttons\Playback.png", UriKind.Absolute);
            ImageSource imageSource = new BitmapImage(uri);
            imBack.Source = imageSource;
        }
        void imBack_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + @"\buttons\Playback_O.png", UriKind.Absolute);
            ImageSource imageSource = new BitmapImage(uri);
            imBack.Source = imageSource;
            OpenPlayback();
        }

        /// <summary>
        /// Plays a file or the saved playlist; the capture viewer's control bar calls it too.
        /// </summary>
        public void OpenPlayback()
        {
            // Defaults used when the registry key is missing: no continuous play, entry 1.
            bool contis = false;
            int plistcount = 0;
            int playorder = 1;
            
            string plstFile = "";

            RegistryKey delkey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (delkey != null)
            {
                contis = Convert.ToBoolean(delkey.GetValue("ContinuousPlay", false));
                playorder = Convert.ToInt16(delkey.GetValue("PlayOrder", 1));                
            }

            // The count comes from the playlist window. It is forced to 0 below when the file
            // named by entry 1 no longer exists, which sends the call to the file dialog.
            plistcount = PLForm.getPlayListCount();
            GetIniFile inifIle = new GetIniFile(InitWindow.SettingFolder + "playlist.lst");
            plstFile = inifIle.GetStrValue("list", "1", "");
            // The path is read from section "1", key "fullname", of playlist.lst.
            plstFile = inifIle.GetStrValue("1", "fullname", "");
            if (File.Exists(plstFile) == false)
            {
                plistcount = 0;                
            }
            // The file dialog is used when there is no playable list or when FocusFtunerID is set.
            if (plistcount == 0 || InitWindow.MainPanel.FocusFtunerID != -1)
            {
                System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
                ofd.InitialDirectory = InitWindow.MainPanel.VideoFolder;
                
                string iName = string.Empty;
                bool bVal = false;

                RegistryKey DTTkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (DTTkey != null)
                {
                    // DigitalType defaults to DVBT_8M when absent; only the exact value ISDBT_B
                    // can add the .rts and .rmpg types.
                    iName = Convert.ToString(DTTkey.GetValue("DigitalType", "DVBT_8M"));
                }
                if (iName == "ISDBT_B")
                {
                    // Any device flagged IsRealtek or AES is enough, and the loop stops at the
                    // first one.
                    for (int i = 0; i < InitWindow.MainPanel.DeviceIs.Length; i++)
                    {
                        if (InitWindow.MainPanel.DeviceIs[i].IsRealtek || InitWindow.MainPanel.DeviceIs[i].AES)
                        {
                            bVal = true;
                            break;
                        }
                    }
                }
                if (bVal)
                {
                    // Filter strings pair a label with a semicolon list of patterns, all separated
                    // by |; the first pair is the default choice.
                    ofd.Filter = "All Media files (*.*)|*.mpg;*.mpeg;*.ts;*.m2ts;*.rts;*.rmpg;*.mp4;*.avi;*.wma;*.wave;*.wav|" +
                                        "MPG files (*.mpg)|*.mpg;*.mpeg|" +
                                        "TS files (*.ts *.m2ts)|*.ts;*.m2ts|" +
                                        "RTS RMPG files (*.rts *.rmpg)|*.rts;*.rmpg|" +
                                        "MP4 files (*.mp4)|*.mp4|" +
                                        "AVI files (*.avi)|*.avi|" +
                                        "Audio files (*.wma *.wav)|*.wma;*.wave;*.wav";
                }
                else
                {
                    ofd.Filter = "All Media files (*.*)|*.mpg;*.mpeg;*.ts;*.m2ts;*.mp4;*.avi;*.wma;*.wave;*.wav|" +
                                        "MPG files (*.mpg)|*.mpg;*.mpeg|" +
                                        "TS files (*.ts *.m2ts)|*.ts;*.m2ts|" +
                                        "MP4 files (*.mp4)|*.mp4|" +
                                        "AVI files (*.avi)|*.avi|" +
                                        "Audio files (*.wma *.wav)|*.wma;*.wave;*.wav";

                }
                // FilterIndex is 1-based, so 5 preselects MP4 in the longer list and AVI in the
                // shorter one.
                if (InitWindow.MainPanel.FocusFtunerID != -1)
                {
                    ofd.FilterIndex = 5;
                }
                

                if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    plstFile = ofd.FileName;
                    // The first empty PbFile slot gets a new PlayForm owned by the main panel,
                    // with PlayID set to the slot index.
                    for (int i = 0; i < InitWindow.MainPanel.PbFile.Length; i++)
                    {
                        if (InitWindow.MainPanel.PbFile[i] == null)
                        {
                            try
                            {
                                InitWindow.MainPanel.PbFile[i] = new PlayForm(plstFile);
                                InitWindow.MainPanel.PbFile[i].Owner = InitWindow.MainPanel;
                                InitWindow.MainPanel.PbFile[i].PlayID = i;
                                InitWindow.MainPanel.PbFile[i].Show();
                            }
                            catch (Exception ex)
                            {
                                // A failure is only reported, and the break below still ends the
                                // loop.
                                InitWindow.MainPanel.WriteErrorMessage("Playback 1 error: " + ex.Message);
                            }
                            
                            break;
                        }
                        else
                        {
                            try
                            {
                                InitWindow.MainPanel.PbFile[i].ClosePLForm();
                                InitWindow.MainPanel.PbFile[i] = new PlayForm(plstFile);
                                InitWindow.MainPanel.PbFile[i].Owner = InitWindow.MainPanel;
                                InitWindow.MainPanel.PbFile[i].PlayID = i;
                                InitWindow.MainPanel.PbFile[i].Show();
                            }
                            catch (Exception ex)
                            {
                                InitWindow.MainPanel.WriteErrorMessage("Playback 11 error: " + ex.Message);
                            }
                            
                        }

                    }

                }
            }
            else
            {
                // List playback uses only the first empty slot; if every slot is filled, nothing
                // is started.
                for (int i = 0; i < InitWindow.MainPanel.PbFile.Length; i++)
                {
                    if (InitWindow.MainPanel.PbFile[i] == null)
                    {
                        try
                        {
                            GetIniFile inifIle1 = new GetIniFile(InitWindow.SettingFolder + "playlist.lst");
                            
                            // Without continuous play the list always starts at entry 1. With it,
                            // the saved PlayOrder picks the entry; for example, PlayOrder 3 reads
                            // fullname from section "3".
                            if (contis == false)
                            {
                                playorder = 1;
                            }
                            plstFile = inifIle1.GetStrValue("list", playorder.ToString(), "");
                            plstFile = inifIle1.GetStrValue(playorder.ToString(), "fullname", "");

                            InitWindow.MainPanel.PbFile[i] = new PlayForm(plstFile);
                           
                            InitWindow.MainPanel.PbFile[i].Owner = InitWindow.MainPanel;
                            InitWindow.MainPanel.PbFile[i].PlayID = i;
                            // The list mode, entry order and continuous flag are passed to the
                            // form before Show.
                            InitWindow.MainPanel.PbFile[i].bListPlay = true;
                            InitWindow.MainPanel.PbFile[i].PlayOrder = playorder;
                            InitWindow.MainPanel.PbFile[i].bContinuous = contis;
                          
                            InitWindow.MainPanel.PbFile[i].Show();
                            inifIle1.Dispose();
                        }
                        catch (Exception ex)
                        {
                            // Any failure, including a missing entry or a failed form, is
                            // reported, and the break still ends the loop.
                            InitWindow.MainPanel.WriteErrorMessage("Playback 2 error: " + ex.Message);
                        }
                     
                        break;
                    }
                }
            }
        }
        public void ResetLanguage()
        {
            // Separate tooltips for the list label and for the play image; the playlist window
            // refreshes its own text as well.
            lbSetup.ToolTip = Utility.GetLanuageString("PlaybackList", "Playback List"); 
            imBack.ToolTip = Utility.GetLanuageString("Playback", "Playback"); 
            PLForm.ResetLanguage();

            // Arabic, Hebrew and Farsi, compared in lower case, lay out the playlist window right
            // to left; every other language sets it back to left to right.
            if (InitWindow.MainPanel.Language.ToLower() == "arabic" || InitWindow.MainPanel.Language.ToLower() == "hebrew" || InitWindow.MainPanel.Language.ToLower() == "farsi")
            {
                PLForm.FlowDirection = System.Windows.FlowDirection.RightToLeft;
            }
            else
            {
                PLForm.FlowDirection = System.Windows.FlowDirection.LeftToRight;
            }
        }
        public void LoadImage()
        {
            try
            {
                // When isOEM is set, the playlist window takes the main panel's background brush.
                if (InitWindow.MainPanel.isOEM)
                {
                    PLForm.Background = InitWindow.MainPanel.BackgroundColor;
                }
                Uri uri = new Uri(InitWindow.UIFolder + @"\buttons\Playback.png", UriKind.Absolute);
                ImageSource imageSource = new BitmapImage(uri);
                imBack.Source = imageSource;
            }
            catch (Exception ex)
            {
                // Failures are passed to WriteErrorMessage, and the previous picture stays.
                InitWindow.MainPanel.WriteErrorMessage("Playback image error: " + ex.Message);
            }
            
        }
        public void HideForm()
        {
            // The window is hidden rather than closed, so the same PLForm can be shown again by
            // the label click.
            PLForm.Visibility = Visibility.Hidden;
        }
    }
}
