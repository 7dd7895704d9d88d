/*
 * Drives a small skinned WPF control bar for one analog TV window. The window is found at
 * InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID]. Close, maximize, minimize and
 * stay-on-top are image buttons loaded from UIFolder\TVR: a plain file name is idle, _O is hover
 * and _P is pressed. Enter, leave and press only swap these images. The left-button release acts
 * on the target window: SetTopMost, SetFullScreen, minimizing, or Close plus Dispose. Activating
 * the bar points MainPanel's focus at this tuner, so shared controls such as ChannelDown act on
 * it. Callers must set both IDs before the bar is shown or used.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Windows.Interop;
using System.IO;


namespace VelneBex.ATV
{
    /// <summary>
    /// ASizeForm.xaml 的互動邏輯
    /// </summary>
    public partial class ASizeForm : Window
    {
        /// <summary>
        /// Index into MainPanel.DeviceNow, with -1 meaning not yet assigned. LoadImage,
        /// ResetLanguage and the imMax/imClose handlers test for -1 before indexing. The Activated,
        /// imTop and imMin handlers index with it directly.
        /// </summary>
        public int DeviceID = -1;
        /// <summary>
        /// Index into the device's ATVForm array, with -1 meaning not yet assigned. The maximize
        /// and close handlers test only this ID, not DeviceID, before indexing.
        /// </summary>
        public int AtunerID = -1;
        public ASizeForm()
        {
            InitializeComponent();

            // Set in the constructor because WPF accepts AllowsTransparency changes only before
            // the window is first shown. LoadImage makes the matching choice between a transparent
            // background and the ControlBar image.
            if (InitWindow.MainPanel.isTranspatent == true)
                this.AllowsTransparency = true;
            else
                this.AllowsTransparency = false;

            // Release handlers carry out the button actions on the target TV window and also set
            // the hover image, since the pointer is still over the button.
            imClose.MouseLeftButtonUp += new MouseButtonEventHandler(imClose_MouseLeftButtonUp);
            imMax.MouseLeftButtonUp += new MouseButtonEventHandler(imMax_MouseLeftButtonUp);
            imMin.MouseLeftButtonUp += new MouseButtonEventHandler(imMin_MouseLeftButtonUp);
            imTop.MouseLeftButtonUp += new MouseButtonEventHandler(imTop_MouseLeftButtonUp);

            // Enter, leave and press handlers only swap skin images, plus the imTop tooltip on
            // enter, to give visual feedback.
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
            Activated += new EventHandler(ASizeForm_Activated);
        }

        /// <summary>
        /// Claims focus for this analog tuner only when its form and its analogTV object both
        /// exist. All other tuner focus IDs are cleared before CheckFocus runs, so code reading the
        /// focus sees a single active tuner.
        /// </summary>
        void ASizeForm_Activated(object sender, EventArgs e)
        {
            // With IDs still at -1, or a device slot missing, the indexing throws. The exception
            // is caught here and logged rather than escaping the Activated event.
            try
            {
                if (InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID] != null)
                {
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID].analogTV != null)
                    {
                        InitWindow.MainPanel.FocusDeviceID = DeviceID;
                        InitWindow.MainPanel.FocusAtunerID = AtunerID;
                        InitWindow.MainPanel.FocusDtunerID = -1;
                        InitWindow.MainPanel.FocusFtunerID = -1;
                        InitWindow.MainPanel.FocusTtunerID = -1;
                        InitWindow.MainPanel.FocusPtunerID = -1;
                        InitWindow.MainPanel.FocusCaptureID = -1;
                        InitWindow.MainPanel.FocusCtunerID = -1;
                        // Called only after all the focus fields have been written, so it sees the
                        // complete new focus.
                        InitWindow.MainPanel.CheckFocus();
                    }
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("SizeForm active error: " + ex.Message);
            }
        }
        /// <summary>
        /// Delegates to LoadImage; the same method can be called again later to re-skin the bar.
        /// </summary>
        private void SizeWindow_Loaded(object sender, RoutedEventArgs e)
        {
            LoadImage();
        }

        /// <summary>
        /// Refreshes tooltips from the language table, with each second argument serving as the
        /// default text. The maximize and top tooltips depend on the target window's current state.
        /// That state is read only when both IDs are set and the slot is non-null.
        /// </summary>
        public void ResetLanguage()
        {
            imClose.ToolTip = TalviVelUtility.Utility.GetLanuageString("Exit", "Exit");
            imMin.ToolTip = TalviVelUtility.Utility.GetLanuageString("Min", "Min");
            if (DeviceID != -1 && AtunerID != -1)
            {
                if (InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID] != null)
                {
                    // Mapping as coded: when the window is not maximized the tooltip is "Normal
                    // Window"; when it is maximized the tooltip is "Max".
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized)
                        imMax.ToolTip = TalviVelUtility.Utility.GetLanuageString("NormalWindow", "Normal Window");
                    else
                        imMax.ToolTip = TalviVelUtility.Utility.GetLanuageString("Max", "Max");

                    // The tooltip names the action a click would take: "Top" while the window is
                    // not topmost, "Down" while it is.
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID].TopMost == false)
                        imTop.ToolTip = TalviVelUtility.Utility.GetLanuageString("Top", "Top");
                    else
                        imTop.ToolTip = TalviVelUtility.Utility.GetLanuageString("Down", "Down");
                }
            }
            else
            {
                // With no target window assigned, fixed defaults are used without reading any form
                // state.
                imMax.ToolTip = TalviVelUtility.Utility.GetLanuageString("Max", "Max");
                imTop.ToolTip = TalviVelUtility.Utility.GetLanuageString("Down", "Down");
            }
        }

        /// <summary>
        /// Applies the current skin. Everything runs in one try, so the first exception is logged
        /// and the images after it stay unchanged.
        /// </summary>
        public void LoadImage()
        {
            try
            {
                if (InitWindow.MainPanel.isTranspatent == true)
                    this.Background = Brushes.Transparent;
                else
                {
                    // Only the background image is checked for existence; a missing ControlBar.png
                    // falls back to the main panel's background brush.
                    if (System.IO.File.Exists(InitWindow.UIFolder + "\\TVR\\ControlBar.png") == true)
                    {
                        Uri u1 = new Uri(InitWindow.UIFolder + "\\TVR\\ControlBar.png", UriKind.Absolute);
                        ImageSource i1 = new BitmapImage(u1);
                        imBack.Source = i1;
                    }
                    else
                        this.Background = InitWindow.MainPanel.BackgroundColor;
                }

                // These button paths are not checked first, so a failing load is caught below and
                // stops the remaining image assignments.
                Uri u = new Uri(InitWindow.UIFolder + "\\TVR\\Exit.png", UriKind.Absolute);
                ImageSource i = new BitmapImage(u);
                imClose.Source = i;

                u = new Uri(InitWindow.UIFolder + "\\TVR\\Max.png", UriKind.Absolute);
                i = new BitmapImage(u);
                imMax.Source = i;

                u = new Uri(InitWindow.UIFolder + "\\TVR\\Min.png", UriKind.Absolute);
                i = new BitmapImage(u);
                imMin.Source = i;

                // The top button image depends on the target's TopMost flag, so it is set only
                // once both IDs exist.
                if (DeviceID != -1 && AtunerID != -1)
                {
                    // The image shows the current state: Down.png while not topmost, Top.png while
                    // topmost. The hover and release handlers use the same pairing.
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID].TopMost == false)
                    {
                        u = new Uri(InitWindow.UIFolder + "\\TVR\\Down.png", UriKind.Absolute);
                        i = new BitmapImage(u);
                        imTop.Source = i;
                    }
                    else
                    {
                        u = new Uri(InitWindow.UIFolder + "\\TVR\\Top.png", UriKind.Absolute);
                        i = new BitmapImage(u);
                        imTop.Source = i;
                    }
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("ASize image error: " + ex.Message);
            }
        }

        /// <summary>
        /// Pressed image for the stay-on-top button, chosen from the target's current TopMost flag.
        /// A null slot returns early, leaving the image as it was.
        /// </summary>
        private void imTop_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID] == null)
                return;
            if (InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID].TopMost == false)
            {
                Uri u = new Uri(InitWindow.UIFolder + "\\TVR\\Down_P.png", UriKind.Absolute);
                ImageSource i = new BitmapImage(u);
                imTop.Source = i;
            }
            else
            {
                Uri u = new Uri(InitWindow.UIFolder + "\\TVR\\Top_P.png", UriKind.Absolute);
                ImageSource i = new BitmapImage(u);
                imTop.Source = i;
            }
        }

        /// <summary>
        /// Restores the idle image that matches the current TopMost flag, the same pairing used by
        /// LoadImage.
        /// </summary>
        private void imTop_MouseLeave(object sender, MouseEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID] == null)
                return;
            if (InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID].TopMost == false)
            {
                Uri u = new Uri(InitWindow.UIFolder + "\\TVR\\Down.png", UriKind.Absolute);
                ImageSource i = new BitmapImage(u);
                imTop.Source = i;
            }
            else
            {
                Uri u = new Uri(InitWindow.UIFolder + "\\TVR\\Top.png", UriKind.Absolute);
                ImageSource i = new BitmapImage(u);
                imTop.Source = i;
            }
        }

        /// <summary>
        /// Shows the hover image and also refreshes the tooltip to the action a click would take,
        /// so the tooltip stays correct after the state changes elsewhere.
        /// </summary>
        private void imTop_MouseEnter(object sender, MouseEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID] == null)
                return;
            if (InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID].TopMost == false)
            {
                Uri u = new Uri(InitWindow.UIFolder + "\\TVR\\Down_O.png", UriKind.Absolute);
                ImageSource i = new BitmapImage(u);
                imTop.Source = i;
                imTop.ToolTip = TalviVelUtility.Utility.GetLanuageString("Top", "Top");
            }
            else
            {
                Uri u = new Uri(InitWindow.UIFolder + "\\TVR\\Top_O.png", UriKind.Absolute);
                ImageSource i = new BitmapImage(u);
                imTop.Source = i;
                imTop.ToolTip = TalviVelUtility.Utility.GetLanuageString("Down", "Down");
            }
        }

        /// <summary>
        /// Toggles stay-on-top. The new image and tooltip are set directly from the branch taken
        /// instead of re-reading TopMost. For example, when TopMost was false, SetTopMost(true) is
        /// called, then Top_O.png is shown and the tooltip becomes "Down".
        /// </summary>
        private void imTop_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID] == null)
                return;
            if (InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID].TopMost == false)
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID].SetTopMost(true);
                Uri u = new Uri(InitWindow.UIFolder + "\\TVR\\Top_O.png", UriKind.Absolute);
                ImageSource i = new BitmapImage(u);
                imTop.Source = i;
                imTop.ToolTip = TalviVelUtility.Utility.GetLanuageString("Down", "Down");
            }
            else
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID].SetTopMost(false);
                Uri u = new Uri(InitWindow.UIFolder + "\\TVR\\Down_O.png", UriKind.Absolute);
                ImageSource i = new BitmapImage(u);
                imTop.Source = i;
                imTop.ToolTip = TalviVelUtility.Utility.GetLanuageString("Top", "Top");
            }
        }

        /// <summary>
        /// Pressed image only; the minimize itself happens on release.
        /// </summary>
        private void imMin_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri u = new Uri(InitWindow.UIFolder + "\\TVR\\Min_P.png", UriKind.Absolute);
            ImageSource i = new BitmapImage(u);
            imMin.Source = i;
        }

        private void imMin_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri u = new Uri(InitWindow.UIFolder + "\\TVR\\Min.png", UriKind.Absolute);
            ImageSource i = new BitmapImage(u);
            imMin.Source = i;
        }

        private void imMin_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri u = new Uri(InitWindow.UIFolder + "\\TVR\\Min_O.png", UriKind.Absolute);
            ImageSource i = new BitmapImage(u);
            imMin.Source = i;
        }

        /// <summary>
        /// Shows the hover image before the null check, so the image updates even when no target
        /// window exists.
        /// </summary>
        private void imMin_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri u = new Uri(InitWindow.UIFolder + "\\TVR\\Min_O.png", UriKind.Absolute);
            ImageSource i = new BitmapImage(u);
            imMin.Source = i;

            if (InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID] == null)
                return;
            // Uses the WinForms window state, because the target form exposes FormWindowState
            // rather than a WPF WindowState.
            InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID].WindowState = System.Windows.Forms.FormWindowState.Minimized;
            try
            {
                // Bit 16 of the Debug mask requests a dump of the tuner's filter graph to Live.grf
                // in the video folder on each minimize. For example, Debug = 18 (binary 10010)
                // gives 18 & 16 = 16, so the graph is saved, while Debug = 15 gives 0 and the dump
                // is skipped. Any failure during the save is ignored.
                if ((InitWindow.MainPanel.Debug & 16) == 16)
                    InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID].analogTV.saveGraph(InitWindow.MainPanel.VideoFolder + "\\Live.grf");
            }
            catch { }
        }

        /// <summary>
        /// Pressed image for maximize: Normal_P while the window is not maximized, Max_P while it
        /// is. Because only AtunerID is checked, a null slot throws inside the try and is logged.
        /// </summary>
        private void imMax_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (AtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized)
                    {
                        Uri u = new Uri(InitWindow.UIFolder + "\\TVR\\Normal_P.png", UriKind.Absolute);
                        ImageSource i = new BitmapImage(u);
                        imMax.Source = i;
                    }
                    else
                    {
                        Uri u = new Uri(InitWindow.UIFolder + "\\TVR\\Max_P.png", UriKind.Absolute);
                        ImageSource i = new BitmapImage(u);
                        imMax.Source = i;
                    }
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("imMax_MouseLeftButtonDown active error: " + ex.Message);
            }
        }

        /// <summary>
        /// Idle image: Max.png while not maximized, Normal.png while maximized. LoadImage always
        /// starts with Max.png regardless of state.
        /// </summary>
        private void imMax_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                if (AtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized)
                    {
                        Uri u = new Uri(InitWindow.UIFolder + "\\TVR\\Max.png", UriKind.Absolute);
                        ImageSource i = new BitmapImage(u);
                        imMax.Source = i;
                    }
                    else
                    {
                        Uri u = new Uri(InitWindow.UIFolder + "\\TVR\\Normal.png", UriKind.Absolute);
                        ImageSource i = new BitmapImage(u);
                        imMax.Source = i;
                    }
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("imMax_MouseLeave active error: " + ex.Message);
            }
        }

        /// <summary>
        /// Hover image using the same pairing as the idle image, with the _O suffix.
        /// </summary>
        private void imMax_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                if (AtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized)
                    {
                        Uri u = new Uri(InitWindow.UIFolder + "\\TVR\\Max_O.png", UriKind.Absolute);
                        ImageSource i = new BitmapImage(u);
                        imMax.Source = i;
                    }
                    else
                    {
                        Uri u = new Uri(InitWindow.UIFolder + "\\TVR\\Normal_O.png", UriKind.Absolute);
                        ImageSource i = new BitmapImage(u);
                        imMax.Source = i;
                    }
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("imMax_MouseEnter active error: " + ex.Message);
            }
        }

        private void imMax_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (AtunerID != -1)
                {
                    // For example, when the window is not yet maximized, Max_O.png is shown and
                    // the tooltip becomes "Normal Window"; SetFullScreen then runs below.
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized)
                    {
                        Uri u = new Uri(InitWindow.UIFolder + "\\TVR\\Max_O.png", UriKind.Absolute);
                        ImageSource i = new BitmapImage(u);
                        imMax.Source = i;
                        imMax.ToolTip = TalviVelUtility.Utility.GetLanuageString("NormalWindow", "Normal Window");
                    }
                    else
                    {
                        Uri u = new Uri(InitWindow.UIFolder + "\\TVR\\Normal_O.png", UriKind.Absolute);
                        ImageSource i = new BitmapImage(u);
                        imMax.Source = i;
                        imMax.ToolTip = TalviVelUtility.Utility.GetLanuageString("Max", "Max");
                    }
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("imMax_MouseEnter active error: " + ex.Message);
            }

            // Kept outside the try and after the image update, so the toggle runs even if loading
            // the image fails. The update above depends on reading the state before this call.
            // It is skipped while no tuner is attached or its slot has been cleared.
            if (AtunerID != -1 && InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID] != null)
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID].SetFullScreen();
            }
        }

        /// <summary>
        /// Pressed image only; closing happens on release.
        /// </summary>
        private void imClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri u = new Uri(InitWindow.UIFolder + "\\TVR\\Exit_P.png", UriKind.Absolute);
            ImageSource i = new BitmapImage(u);
            imClose.Source = i;
        }

        private void imClose_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri u = new Uri(InitWindow.UIFolder + "\\TVR\\Exit.png", UriKind.Absolute);
            ImageSource i = new BitmapImage(u);
            imClose.Source = i;
        }

        private void imClose_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri u = new Uri(InitWindow.UIFolder + "\\TVR\\Exit_O.png", UriKind.Absolute);
            ImageSource i = new BitmapImage(u);
            imClose.Source = i;
        }

        /// <summary>
        /// Tears down the target TV window. Clearing the slot afterwards makes later null checks,
        /// such as in the imTop and imMin handlers, treat the window as gone. Nothing happens while
        /// AtunerID is -1 or the slot is already empty.
        /// </summary>
        private void imClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (AtunerID != -1)
            {
                if (InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID] != null)
                {
                    // Close runs before Dispose, so the form's normal closing path completes
                    // before its resources are released.
                    InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID].Close();
                    InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID].Dispose();
                    InitWindow.MainPanel.DeviceNow[DeviceID].ATVForm[AtunerID] = null;
                }
            }
        }
    }
}
