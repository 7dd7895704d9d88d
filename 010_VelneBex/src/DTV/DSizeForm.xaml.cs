/*
 * A WPF window of caption-style buttons (close, maximize, minimize and top-most) that act on the
 * digital TV form at InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID]. The constructor
 * wires mouse handlers for the four images and for Activated, and loading calls LoadImage to set
 * the background and resting images. Each button shows a plain image at rest, an _O image on hover
 * and a _P image while pressed, all from UIFolder\TVR. Click handlers change the TV form first and
 * then refresh the image and tooltip. DeviceID and DtunerID are shared by every handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using Microsoft.Win32;

using TalviVelUtility;

using WinForm = System.Windows.Forms;
using WinDraw = System.Drawing;
using WinMedia = System.Windows.Media;

namespace VelneBex.DTV
	{
    /// <summary>
    /// SizeForm.xaml 的互動邏輯
    /// </summary>
    public partial class DSizeForm : Window
        {

        #region Declare
            /// <summary>
            /// Index into MainPanel.DeviceNow; -1 means unset. LoadImage and ResetLanguage check
            /// both IDs, and the max and close handlers check only DtunerID. The top and minimize
            /// handlers and DSizeForm_Activated index with no check, so both IDs must be valid
            /// before the user touches the window.
            /// </summary>
            public int DeviceID = -1;
            /// <summary>
            /// Index into that device's DTVForm, with the same -1 convention. Since some handlers
            /// test only this value, DeviceID must already be valid whenever this one is set.
            /// </summary>
            public int DtunerID = -1;
            #endregion
        #region EventFunctions			
            /// <summary>
            /// Only AllowsTransparency is decided here; the matching background brush comes later
            /// from LoadImage. WPF accepts a change to AllowsTransparency only before the window is
            /// shown.
            /// </summary>
            public DSizeForm()
            {
                InitializeComponent();
				
                if (InitWindow.MainPanel.isTranspatent)
                {
                    AllowsTransparency = true;
                }
                else
                {
                    AllowsTransparency = false;
                }

                // The actions run on button-up; down, enter and leave only swap images, so
                // pressing a button and then leaving it changes its picture without acting.
                imClose.MouseLeftButtonUp += new MouseButtonEventHandler(imClose_MouseLeftButtonUp);
                imMax.MouseLeftButtonUp += new MouseButtonEventHandler(imMax_MouseLeftButtonUp);
                imMin.MouseLeftButtonUp += new MouseButtonEventHandler(imMin_MouseLeftButtonUp);
                imTop.MouseLeftButtonUp += new MouseButtonEventHandler(imTop_MouseLeftButtonUp);

                imClose.MouseEnter += new MouseEventHandler(imClose_MouseEnter);
                imClose.MouseLeave += new MouseEventHandler(imClose_MouseLeave);
                imClose.MouseLeftButtonDown += new MouseButtonEventHandler(imClose_MouseLeftButtonDown);

                imMax.MouseEnter += new MouseEventHandler(imMax_MouseEnter);
                imMax.MouseLeave += new MouseEventHandler(imMax_MouseLeave);
                imMax.MouseLeftButtonDown += new MouseButtonEventHandler(imMax_MouseLeftButtonDown);

                imMin.MouseEnter += new MouseEventHandler(imMin_MouseEnter);
                imMin.MouseLeave += new MouseEventHandler(imMin_MouseLeave);
                imMin.MouseLeftButtonDown += new MouseButtonEventHandler(imMin_MouseLeftButtonDown);

                imTop.MouseEnter += new MouseEventHandler(imTop_MouseEnter);
                imTop.MouseLeave += new MouseEventHandler(imTop_MouseLeave);
                imTop.MouseLeftButtonDown += new MouseButtonEventHandler(imTop_MouseLeftButtonDown);
                Activated += new EventHandler(DSizeForm_Activated);
            }
            /// <summary>
            /// On activation, records this tuner as the focused one in MainPanel. The device and
            /// digital tuner IDs are stored, and every other tuner kind's focus ID is set to -1,
            /// leaving this as the one focused tuner. CheckFocus is then called with those values
            /// already in place. Nothing happens while the TV form or its digitalTV is null. Any
            /// exception, such as an out-of-range index while the IDs are -1, is logged rather than
            /// thrown.
            /// </summary>
            private void DSizeForm_Activated(object sender, EventArgs e)
            {
                try
                {
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID] != null && InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].digitalTV != null)
                    {
                        InitWindow.MainPanel.FocusDeviceID = DeviceID;
                        InitWindow.MainPanel.FocusAtunerID = -1;
                        InitWindow.MainPanel.FocusDtunerID = DtunerID;
                        InitWindow.MainPanel.FocusFtunerID = -1;
                        InitWindow.MainPanel.FocusTtunerID = -1;
                        InitWindow.MainPanel.FocusPtunerID = -1;
                        InitWindow.MainPanel.FocusCaptureID = -1;
                        InitWindow.MainPanel.FocusCtunerID = -1;
                        InitWindow.MainPanel.CheckFocus();
                    }
                }
                catch (Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("SizeForm active error: " + ex.Message);
                }
            }
            /// <summary>
            /// Runs at Loaded rather than in the constructor, so IDs assigned between construction
            /// and loading are already visible to LoadImage when it picks the top-most image.
            /// </summary>
            private void SizeWindow_Loaded(object sender, RoutedEventArgs e)
            {
                LoadImage();
            }
            #endregion
        #region PublicStatusFunctions
            /// <summary>
            /// Reapplies the tooltips through Utility.GetLanuageString, passing a key and an
            /// English string. When both IDs are set and the form exists, the max and top tooltips
            /// follow its WindowState and TopMost. With unset IDs they get fixed strings, and with
            /// a cleared form slot they are left unchanged.
            /// </summary>
            public void ResetLanguage()
            {
                imClose.ToolTip = Utility.GetLanuageString("Exit", "Exit");
                imMin.ToolTip = Utility.GetLanuageString("Min", "Min");
                if (DeviceID != -1 && DtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID] != null)
                    {
                        if (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].WindowState != WinForm.FormWindowState.Maximized)
                        {
                            imMax.ToolTip = Utility.GetLanuageString("NormalWindow", "Normal Window");
                        }
                        else
                        {
                            imMax.ToolTip = Utility.GetLanuageString("Max", "Max");
                        }
                        if (!InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].TopMost)
                        {
                            imTop.ToolTip = Utility.GetLanuageString("Down", "Down");
                        }
                        else
                        {
                            imTop.ToolTip = Utility.GetLanuageString("Top", "Top");
                        }
                    }
                }
                else
                {
                    imMax.ToolTip = Utility.GetLanuageString("Max", "Max");
                    imTop.ToolTip = Utility.GetLanuageString("Down", "Down");
                }
            }
            /// <summary>
            /// Sets the background and the resting image of each button. The imTop image is set
            /// only when both IDs are set, because it reads TopMost from the TV form; otherwise
            /// imTop is left untouched. An exception from any step is logged, and the assignments
            /// after it are skipped.
            /// </summary>
            public void LoadImage()
            {
                try
                {
                    //控制條
                    Uri MyUri;
                    ImageSource MyImage;
                    #region Background
                    // Uses the same isTranspatent flag the constructor used for
                    // AllowsTransparency: a transparent brush in that mode, otherwise
                    // ControlBar.png or, if absent, MainPanel.BackgroundColor.
                    if (InitWindow.MainPanel.isTranspatent)
                    {
                        Background = Brushes.Transparent;
                    }
                    else
                    {
                        if (File.Exists(InitWindow.UIFolder + "\\TVR\\ControlBar.png"))
                        {
                            MyUri = new Uri(InitWindow.UIFolder + "\\TVR\\ControlBar.png", UriKind.Absolute);
                            MyImage = new BitmapImage(MyUri);
                            imBack.Source = MyImage;
                        }
                        else
                        {
                            Background = InitWindow.MainPanel.BackgroundColor;
                        }
                    }
                    #endregion
                    #region Image Source
                    // Plain file names are the resting images; the handlers below switch to the _O
                    // hover and _P pressed variants.
                    MyUri = new Uri(InitWindow.UIFolder + "\\TVR\\Exit.png", UriKind.Absolute);
                    MyImage = new BitmapImage(MyUri);
                    imClose.Source = MyImage;
                    MyUri = new Uri(InitWindow.UIFolder + "\\TVR\\Max.png", UriKind.Absolute);
                    MyImage = new BitmapImage(MyUri);
                    imMax.Source = MyImage;
                    MyUri = new Uri(InitWindow.UIFolder + "\\TVR\\Min.png", UriKind.Absolute);
                    MyImage = new BitmapImage(MyUri);
                    imMin.Source = MyImage;
                    if (DeviceID != -1 && DtunerID != -1)
                    {
                        // Down.png stands for a form that is not top-most and Top.png for one that
                        // is, the same pairing imTop_MouseLeave restores.
                        if (!InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].TopMost)
                        {
                            MyUri = new Uri(InitWindow.UIFolder + "\\TVR\\Down.png", UriKind.Absolute);
                            MyImage = new BitmapImage(MyUri);
                            imTop.Source = MyImage;
                        }
                        else
                        {
                            MyUri = new Uri(InitWindow.UIFolder + "\\TVR\\Top.png", UriKind.Absolute);
                            MyImage = new BitmapImage(MyUri);
                            imTop.Source = MyImage;
                        }
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("DSize image error: " + ex.Message);
                }
            }
        #endregion
        #region Top Events
            /// <summary>
            /// Shows the pressed image for the current state, Down_P when not top-most and Top_P
            /// when top-most; TopMost changes only on release.
            /// </summary>
            private void imTop_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
            {
                if (!InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].TopMost)
                {
                    Uri MyUri = new Uri(InitWindow.UIFolder + "\\TVR\\Down_P.png", UriKind.Absolute);
                    ImageSource MyImage = new BitmapImage(MyUri);
                    imTop.Source = MyImage;
                }
                else
                {
                    Uri MyUri = new Uri(InitWindow.UIFolder + "\\TVR\\Top_P.png", UriKind.Absolute);
                    ImageSource MyImage = new BitmapImage(MyUri);
                    imTop.Source = MyImage;
                }
            }
            /// <summary>
            /// Restores the resting image for the current TopMost state.
            /// </summary>
            private void imTop_MouseLeave(object sender, MouseEventArgs e)
            {
                if (!InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].TopMost)
                {
                    Uri MyUri = new Uri(InitWindow.UIFolder + "\\TVR\\Down.png", UriKind.Absolute);
                    ImageSource MyImage = new BitmapImage(MyUri);
                    imTop.Source = MyImage;
                }
                else
                {
                    Uri MyUri = new Uri(InitWindow.UIFolder + "\\TVR\\Top.png", UriKind.Absolute);
                    ImageSource MyImage = new BitmapImage(MyUri);
                    imTop.Source = MyImage;
                }
            }
            /// <summary>
            /// The tooltip names the state a click would switch to: Top while the form is not
            /// top-most, Down while it is.
            /// </summary>
            private void imTop_MouseEnter(object sender, MouseEventArgs e)
            {
                if (!InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].TopMost)
                {
                    Uri MyUri = new Uri(InitWindow.UIFolder + "\\TVR\\Down_O.png", UriKind.Absolute);
                    ImageSource MyImage = new BitmapImage(MyUri);
                    imTop.Source = MyImage;
                    imTop.ToolTip = Utility.GetLanuageString("Top", "Top");
                }
                else
                {
                    Uri MyUri = new Uri(InitWindow.UIFolder + "\\TVR\\Top_O.png", UriKind.Absolute);
                    ImageSource MyImage = new BitmapImage(MyUri);
                    imTop.Source = MyImage;
                    imTop.ToolTip = Utility.GetLanuageString("Down", "Down");
                }
            }
            /// <summary>
            /// Flips TopMost through SetTopMost, then shows the hover image and tooltip for the new
            /// state, since the pointer is still over the button. Example: the form is not
            /// top-most, so SetTopMost(true) runs, followed by Top_O.png with the Down tooltip.
            /// That is the same pair imTop_MouseEnter shows for a top-most form.
            /// </summary>
            private void imTop_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
            {
                if (!InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].TopMost)
                {
                    InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].SetTopMost(true);
                    Uri MyUri = new Uri(InitWindow.UIFolder + "\\TVR\\Top_O.png", UriKind.Absolute);
                    ImageSource MyImage = new BitmapImage(MyUri);
                    imTop.Source = MyImage;
                    imTop.ToolTip = Utility.GetLanuageString("Down", "Down");
                }
                else
                {
                    InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].SetTopMost(false);
                    Uri MyUri = new Uri(InitWindow.UIFolder + "\\TVR\\Down_O.png", UriKind.Absolute);
                    ImageSource MyImage = new BitmapImage(MyUri);
                    imTop.Source = MyImage;
                    imTop.ToolTip = Utility.GetLanuageString("Top", "Top");
                }
            }
            #endregion
        #region Min Events
            /// <summary>
            /// Pressed, resting and hover images for the minimize button, independent of any form
            /// state.
            /// </summary>
            private void imMin_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
            {
                Uri MyUri = new Uri(InitWindow.UIFolder + "\\TVR\\Min_P.png", UriKind.Absolute);
                ImageSource MyImage = new BitmapImage(MyUri);
                imMin.Source = MyImage;
            }
            private void imMin_MouseLeave(object sender, MouseEventArgs e)
            {
                Uri MyUri = new Uri(InitWindow.UIFolder + "\\TVR\\Min.png", UriKind.Absolute);
                ImageSource MyImage = new BitmapImage(MyUri);
                imMin.Source = MyImage;
            }
            private void imMin_MouseEnter(object sender, MouseEventArgs e)
            {
                Uri MyUri = new Uri(InitWindow.UIFolder + "\\TVR\\Min_O.png", UriKind.Absolute);
                ImageSource MyImage = new BitmapImage(MyUri);
                imMin.Source = MyImage;
            }
            /// <summary>
            /// Minimizes the TV form, not this window, after switching back to the hover image.
            /// </summary>
            private void imMin_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
            {
                Uri MyUri = new Uri(InitWindow.UIFolder + "\\TVR\\Min_O.png", UriKind.Absolute);
                ImageSource MyImage = new BitmapImage(MyUri);
                imMin.Source = MyImage;
                #region Source Form Functions                
                InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].WindowState = WinForm.FormWindowState.Minimized;
                #endregion
                #region Save Graph
                // The graph dump runs only after the form is minimized, and its failures are
                // swallowed, so minimizing still takes effect.
                try
                {
                    // Tests bit 0x10 of the Debug mask. Example: Debug 0x13 gives 0x13 & 0x10 =
                    // 0x10, so the graph is saved; Debug 0x0F gives 0, so it is not.
                    if (((InitWindow.MainPanel.Debug) & 0x10) == 0x10)
                    {
                        // Written to VideoFolder as Live.grf.
                        InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].digitalTV.SaveLiveGraph(InitWindow.MainPanel.VideoFolder + "\\Live.grf");
                    }
                }
                catch
                {
                }

                #endregion
            }
            #endregion
        #region Max Events
            /// <summary>
            /// Pressed image chosen from the TV form's WindowState. Only DtunerID is tested before
            /// indexing, and errors are logged.
            /// </summary>
            private void imMax_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
            {
                try
                {
                    if (DtunerID != -1)
                    {
                        if (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].WindowState != WinForm.FormWindowState.Maximized)
                        {
                            Uri MyUri = new Uri(InitWindow.UIFolder + "\\TVR\\Normal_P.png", UriKind.Absolute);
                            ImageSource MyImage = new BitmapImage(MyUri);
                            imMax.Source = MyImage;
                        }
                        else
                        {
                            Uri MyUri = new Uri(InitWindow.UIFolder + "\\TVR\\Max_P.png", UriKind.Absolute);
                            ImageSource MyImage = new BitmapImage(MyUri);
                            imMax.Source = MyImage;
                        }
                    }
                }
                catch (Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("imMax_MouseLeftButtonDown active error: " + ex.Message);
                }
            }
            /// <summary>
            /// Resting image: Max.png while the form is not maximized, Normal.png while it is.
            /// </summary>
            private void imMax_MouseLeave(object sender, MouseEventArgs e)
            {
                try
                {
                    if (DtunerID != -1)
                    {
                        if (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].WindowState != WinForm.FormWindowState.Maximized)
                        {
                            Uri MyUri = new Uri(InitWindow.UIFolder + "\\TVR\\Max.png", UriKind.Absolute);
                            ImageSource MyImage = new BitmapImage(MyUri);
                            imMax.Source = MyImage;
                        }
                        else
                        {
                            Uri MyUri = new Uri(InitWindow.UIFolder + "\\TVR\\Normal.png", UriKind.Absolute);
                            ImageSource MyImage = new BitmapImage(MyUri);
                            imMax.Source = MyImage;
                        }
                    }
                }
                catch (Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("imMax_MouseLeave active error: " + ex.Message);
                }
            }
            /// <summary>
            /// Hover counterparts of the resting images: Max_O while not maximized, Normal_O while
            /// maximized.
            /// </summary>
            private void imMax_MouseEnter(object sender, MouseEventArgs e)
            {
                try
                {
                    if (DtunerID != -1)
                    {
                        if (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].WindowState != WinForm.FormWindowState.Maximized)
                        {
                            Uri MyUri = new Uri(InitWindow.UIFolder + "\\TVR\\Max_O.png", UriKind.Absolute);
                            ImageSource MyImage = new BitmapImage(MyUri);
                            imMax.Source = MyImage;
                        }
                        else
                        {
                            Uri MyUri = new Uri(InitWindow.UIFolder + "\\TVR\\Normal_O.png", UriKind.Absolute);
                            ImageSource MyImage = new BitmapImage(MyUri);
                            imMax.Source = MyImage;
                        }
                    }
                }
                catch (Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("imMax_MouseEnter active error: " + ex.Message);
                }
            }
            /// <summary>
            /// The image and tooltip are chosen from WindowState as it stands before SetFullScreen
            /// is called below. Example: a form that is not maximized gets Max_O.png and the Normal
            /// Window tooltip, and then SetFullScreen runs.
            /// </summary>
            private void imMax_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
            {
                try
                {
                    if (DtunerID != -1)
                    {
                        if (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].WindowState != WinForm.FormWindowState.Maximized)
                        {
                            Uri MyUri = new Uri(InitWindow.UIFolder + "\\TVR\\Max_O.png", UriKind.Absolute);
                            ImageSource MyImage = new BitmapImage(MyUri);
                            imMax.Source = MyImage;
                            imMax.ToolTip = Utility.GetLanuageString("NormalWindow", "Normal Window");
                        }
                        else
                        {
                            Uri MyUri = new Uri(InitWindow.UIFolder + "\\TVR\\Normal_O.png", UriKind.Absolute);
                            ImageSource MyImage = new BitmapImage(MyUri);
                            imMax.Source = MyImage;
                            imMax.ToolTip = Utility.GetLanuageString("Max", "Max");
                        }
                    }
                }
                catch (Exception ex)
                {
                    InitWindow.MainPanel.WriteErrorMessage("imMax_MouseEnter active error: " + ex.Message);
                }
                // Runs outside the try, so it still runs when the image update failed. It is
                // skipped while no tuner is attached or its slot has been cleared.
                if (DtunerID != -1 && InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID] != null)
                {
                    InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].SetFullScreen();
                }
            }
            #endregion
        #region Close Events
            /// <summary>
            /// Pressed, resting and hover images for the close button; none of them touch the TV
            /// form.
            /// </summary>
            private void imClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
            {
                Uri MyUri = new Uri(InitWindow.UIFolder + "\\TVR\\Exit_P.png", UriKind.Absolute);
                ImageSource MyImage = new BitmapImage(MyUri);
                imClose.Source = MyImage;
            }
            private void imClose_MouseLeave(object sender, MouseEventArgs e)
            {
                Uri MyUri = new Uri(InitWindow.UIFolder + "\\TVR\\Exit.png", UriKind.Absolute);
                ImageSource MyImage = new BitmapImage(MyUri);
                imClose.Source = MyImage;
            }
            private void imClose_MouseEnter(object sender, MouseEventArgs e)
            {
                Uri MyUri = new Uri(InitWindow.UIFolder + "\\TVR\\Exit_O.png", UriKind.Absolute);
                ImageSource MyImage = new BitmapImage(MyUri);
                imClose.Source = MyImage;
            }
            /// <summary>
            /// Closes, disposes and clears the TV form's slot, in that order. The null left in the
            /// slot is what DSizeForm_Activated, ResetLanguage and imMax_MouseLeftButtonUp check
            /// for. This window itself is not closed here. Any exception is swallowed, and if Close
            /// or Dispose throws, the slot is left as it was.
            /// </summary>
            private void imClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
            {
                if (DtunerID != -1)
                {
                    try
                    {
                        if (InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID] != null)
                        {
                            InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].Close();
                            InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID].Dispose();
                            InitWindow.MainPanel.DeviceNow[DeviceID].DTVForm[DtunerID] = null;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            #endregion
        }
    }
