/*
 * Drives a small WPF control bar whose close, maximise, minimise and stay-on-top image buttons act
 * on one ATSC tuner form, found through
 * InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID]. Each button swaps its picture from
 * the TVR folder under InitWindow.UIFolder as the pointer enters, leaves, presses and releases:
 * the plain file at rest, an _O file on hover and a _P file while pressed. Release handlers act on
 * the tuner form itself by setting TopMost, minimising it, calling SetFullScreen or closing and
 * disposing it. The Activated handler records that tuner as the focused source in MainPanel.
 * DeviceID and TtunerID start at -1 and are public fields; LoadImage and ResetLanguage touch tuner
 * state only once both differ from -1.
 */
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
namespace VelneBex.ATSC
{
    public partial class TSizeForm : Window
    {
        /// <summary>
        /// Index into MainPanel.DeviceNow for the device that owns the tuner. A value of -1 means
        /// no device is assigned, and LoadImage and ResetLanguage test for it before they index
        /// anything.
        /// </summary>
        public int DeviceID = -1;
        /// <summary>
        /// Index into that device's ATSCForm collection. A value of -1 likewise means unassigned;
        /// the Max and Close handlers test it before indexing.
        /// </summary>
        public int TtunerID = -1;
        public TSizeForm()
        {
            InitializeComponent();
            // AllowsTransparency is set here, before the window is shown, because WPF refuses to
            // change it afterwards. LoadImage reads the same MainPanel.isTranspatent flag to
            // choose between a transparent and a painted background.
            if (InitWindow.MainPanel.isTranspatent == true)
            {
                this.AllowsTransparency = true;
            }
            else
            {
                this.AllowsTransparency = false;
            }
            // Each of the four image buttons gets four handlers. Enter, leave and press only swap
            // pictures, while release performs the button's action on the tuner form.
            imClose.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(imClose_MouseLeftButtonUp);
            imMax.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(imMax_MouseLeftButtonUp);
            imMin.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(imMin_MouseLeftButtonUp);
            imTop.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(imTop_MouseLeftButtonUp);
            imClose.MouseEnter += new System.Windows.Input.MouseEventHandler(imClose_MouseEnter);
            imClose.MouseLeave += new System.Windows.Input.MouseEventHandler(imClose_MouseLeave);
            imClose.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(imClose_MouseLeftButtonDown);
            imMax.MouseEnter += new System.Windows.Input.MouseEventHandler(imMax_MouseEnter);
            imMax.MouseLeave += new System.Windows.Input.MouseEventHandler(imMax_MouseLeave);
            imMax.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(imMax_MouseLeftButtonDown);
            imMin.MouseEnter += new System.Windows.Input.MouseEventHandler(imMin_MouseEnter);
            imMin.MouseLeave += new System.Windows.Input.MouseEventHandler(imMin_MouseLeave);
            imMin.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(imMin_MouseLeftButtonDown);
            imTop.MouseEnter += new System.Windows.Input.MouseEventHandler(imTop_MouseEnter);
            imTop.MouseLeave += new System.Windows.Input.MouseEventHandler(imTop_MouseLeave);
            imTop.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(imTop_MouseLeftButtonDown);
            // Hooking Activated means that focusing this bar counts as focusing its tuner in
            // MainPanel.
            this.Activated += new EventHandler(DSizeForm_Activated);
        }
        void DSizeForm_Activated(object sender, EventArgs e)
        {
            try
            {
                // The form slot and its atsctv member must both be non-null. A tuner closed
                // through imClose has its slot set to null, so it is never reported as focused.
                if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID] != null)
                {
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].atsctv != null)
                    {
                        // The device and T-tuner fields point at this bar's tuner, while every
                        // other tuner and capture kind below is reset to -1. MainPanel therefore
                        // sees exactly one focused source when CheckFocus runs.
                        InitWindow.MainPanel.FocusDeviceID = DeviceID;
                        InitWindow.MainPanel.FocusTtunerID = TtunerID;
                        InitWindow.MainPanel.FocusAtunerID = -1;
                        InitWindow.MainPanel.FocusDtunerID = -1;
                        InitWindow.MainPanel.FocusFtunerID = -1;
                        InitWindow.MainPanel.FocusPtunerID = -1;
                        InitWindow.MainPanel.FocusCaptureID = -1;
                        InitWindow.MainPanel.FocusCtunerID = -1;
                        // CheckFocus runs only after all eight focus fields are written, so it
                        // never sees a mix of old and new values.
                        InitWindow.MainPanel.CheckFocus();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the lookups or from CheckFocus goes to
                // MainPanel.WriteErrorMessage with a prefix and does not leave the event handler.
                InitWindow.MainPanel.WriteErrorMessage("SizeForm active error: " + ex.Message);
            }
        }
        private void SizeWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // DeviceID and TtunerID must be set before the window loads for imTop to receive a
            // picture here, because LoadImage skips imTop while either is -1.
            LoadImage();
        }
        /// <summary>
        /// Reloads the tooltip texts through GetLanuageString, each call with a default text as its
        /// second argument, so it can run again after the language changes. The Max and Top
        /// tooltips follow the tuner form's current window state and TopMost flag.
        /// </summary>
        public void ResetLanguage()
        {
            imClose.ToolTip = TalviVelUtility.Utility.GetLanuageString("Exit", "Exit");
            imMin.ToolTip = TalviVelUtility.Utility.GetLanuageString("Min", "Min");
            if (DeviceID != -1 && TtunerID != -1)
            {
                // When the slot is null, neither the Max nor the Top tooltip is touched, and both
                // keep their previous text.
                if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID] != null)
                {
                    // A form that is not maximised gets 'NormalWindow' and a maximised one gets
                    // 'Max'. These are the same texts that imMax_MouseLeftButtonUp sets for the
                    // same state.
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized)
                    {
                        imMax.ToolTip = TalviVelUtility.Utility.GetLanuageString("NormalWindow", "Normal Window");
                    }
                    else
                    {
                        imMax.ToolTip = TalviVelUtility.Utility.GetLanuageString("Max", "Max");
                    }
                    // The Top tooltip reads 'Top' while the form is not top-most and 'Down' while
                    // it is, which matches imTop_MouseEnter.
                    if (!InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].TopMost)
                    {
                        imTop.ToolTip = TalviVelUtility.Utility.GetLanuageString("Top", "Top");
                    }
                    else
                    {
                        imTop.ToolTip = TalviVelUtility.Utility.GetLanuageString("Down", "Down");
                    }
                }
            }
            else
            {
                // With no tuner assigned, the fixed Max and Down texts are used.
                imMax.ToolTip = TalviVelUtility.Utility.GetLanuageString("Max", "Max");
                imTop.ToolTip = TalviVelUtility.Utility.GetLanuageString("Down", "Down");
            }
        }
        /// <summary>
        /// Chooses the window background first. It then loads the close, max and min pictures
        /// without checking that the files exist, and loads the top picture only when a tuner is
        /// assigned. An exception at any step ends the method there and is logged, so pictures
        /// after that step keep their previous source.
        /// </summary>
        public void LoadImage()
        {
            try
            {
                Uri uri;
                ImageSource imgsource;
                if (InitWindow.MainPanel.isTranspatent == true)
                {
                    this.Background = Brushes.Transparent;
                }
                else
                {
                    // Only the control-bar background is checked with File.Exists. When it is
                    // missing, the MainPanel.BackgroundColor brush paints the window instead.
                    if (System.IO.File.Exists(InitWindow.UIFolder + "\\TVR\\ControlBar.png") == true)
                    {
                        uri = new Uri(InitWindow.UIFolder + "\\TVR\\ControlBar.png", UriKind.Absolute);
                        imgsource = new BitmapImage(uri);
                        imBack.Source = imgsource;
                    }
                    else
                    {
                        this.Background = InitWindow.MainPanel.BackgroundColor;
                    }
                }
                uri = new Uri(InitWindow.UIFolder + "\\TVR\\Exit.png", UriKind.Absolute);
                imgsource = new BitmapImage(uri);
                imClose.Source = imgsource;
                // imMax starts with Max.png whatever the tuner form's window state. The enter and
                // leave handlers switch it to a Normal picture once the form is maximised.
                uri = new Uri(InitWindow.UIFolder + "\\TVR\\Max.png", UriKind.Absolute);
                imgsource = new BitmapImage(uri);
                imMax.Source = imgsource;
                uri = new Uri(InitWindow.UIFolder + "\\TVR\\Min.png", UriKind.Absolute);
                imgsource = new BitmapImage(uri);
                imMin.Source = imgsource;
                if (DeviceID != -1 && TtunerID != -1)
                {
                    // The at-rest top picture is Down.png while the form is not top-most and
                    // Top.png while it is, the same mapping imTop_MouseLeave uses.
                    if (!InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].TopMost)
                    {
                        uri = new Uri(InitWindow.UIFolder + "\\TVR\\Down.png", UriKind.Absolute);
                        imgsource = new BitmapImage(uri);
                        imTop.Source = imgsource;
                    }
                    else
                    {
                        uri = new Uri(InitWindow.UIFolder + "\\TVR\\Top.png", UriKind.Absolute);
                        imgsource = new BitmapImage(uri);
                        imTop.Source = imgsource;
                    }
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("TSize image error: " + ex.Message);
            }
        }
        #region Top Image Event
        /// <summary>
        /// Shows the pressed (_P) picture for the current TopMost state. Like the other top
        /// handlers, it reads TopMost again on every event, so the picture follows whatever state
        /// SetTopMost last left.
        /// </summary>
        private void imTop_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].TopMost)
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Down_P.png", UriKind.Absolute);
                ImageSource imgsource = new BitmapImage(uri);
                imTop.Source = imgsource;
            }
            else
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Top_P.png", UriKind.Absolute);
                ImageSource imgsource = new BitmapImage(uri);
                imTop.Source = imgsource;
            }
        }
        /// <summary>
        /// Returns to the at-rest picture for the current state: Down.png when not top-most,
        /// Top.png when top-most.
        /// </summary>
        private void imTop_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].TopMost)
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Down.png", UriKind.Absolute);
                ImageSource imgsource = new BitmapImage(uri);
                imTop.Source = imgsource;
            }
            else
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Top.png", UriKind.Absolute);
                ImageSource imgsource = new BitmapImage(uri);
                imTop.Source = imgsource;
            }
        }
        /// <summary>
        /// Shows the hover picture and sets the tooltip. The tooltip is 'Top' while the form is not
        /// top-most and 'Down' while it is, the same texts ResetLanguage sets.
        /// </summary>
        private void imTop_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].TopMost)
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Down_O.png", UriKind.Absolute);
                ImageSource imgsource = new BitmapImage(uri);
                imTop.Source = imgsource;
                imTop.ToolTip = TalviVelUtility.Utility.GetLanuageString("Top", "Top");
            }
            else
            {
                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Top_O.png", UriKind.Absolute);
                ImageSource imgsource = new BitmapImage(uri);
                imTop.Source = imgsource;
                imTop.ToolTip = TalviVelUtility.Utility.GetLanuageString("Down", "Down");
            }
        }
        /// <summary>
        /// Toggles the tuner form's TopMost through SetTopMost. It then shows the hover (_O)
        /// picture and tooltip for the other state, because the pointer is still over the button
        /// after release.
        /// </summary>
        private void imTop_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].TopMost)
            {
                // Example: a form that is not top-most gets SetTopMost(true), Top_O.png and the
                // 'Down' tooltip. These are the picture and text imTop_MouseEnter would pick if
                // TopMost then reads true.
                InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].SetTopMost(true);
                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Top_O.png", UriKind.Absolute);
                ImageSource imgsource = new BitmapImage(uri);
                imTop.Source = imgsource;
                imTop.ToolTip = TalviVelUtility.Utility.GetLanuageString("Down", "Down");
            }
            else
            {
                // The reverse case: a top-most form gets SetTopMost(false), Down_O.png and the
                // 'Top' tooltip.
                InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].SetTopMost(false);
                Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Down_O.png", UriKind.Absolute);
                ImageSource imgsource = new BitmapImage(uri);
                imTop.Source = imgsource;
                imTop.ToolTip = TalviVelUtility.Utility.GetLanuageString("Top", "Top");
            }
        }
        #endregion
        #region Min Image Event
        /// <summary>
        /// The min pictures do not depend on tuner state, so the enter, leave and press handlers
        /// touch only imMin.
        /// </summary>
        private void imMin_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Min_P.png", UriKind.Absolute);
            ImageSource imgsource = new BitmapImage(uri);
            imMin.Source = imgsource;
        }
        private void imMin_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Min.png", UriKind.Absolute);
            ImageSource imgsource = new BitmapImage(uri);
            imMin.Source = imgsource;
        }
        private void imMin_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Min_O.png", UriKind.Absolute);
            ImageSource imgsource = new BitmapImage(uri);
            imMin.Source = imgsource;
        }
        /// <summary>
        /// Replaces the pressed picture with the hover one before minimising, since the pointer is
        /// still on the button.
        /// </summary>
        private void imMin_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Min_O.png", UriKind.Absolute);
            ImageSource imgsource = new BitmapImage(uri);
            imMin.Source = imgsource;
            // Minimises the WinForms tuner form, not this WPF bar; that is why the state comes
            // from System.Windows.Forms.FormWindowState.
            InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].WindowState = System.Windows.Forms.FormWindowState.Minimized;
        }
        #endregion
        #region Max Image Event
        /// <summary>
        /// Shows the pressed picture for imMax: Normal_P.png while the form is not maximised and
        /// Max_P.png while it is. Any failure in the lookup is logged, so a press does not throw
        /// out of the handler.
        /// </summary>
        private void imMax_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // A TtunerID of -1 skips the lookup, and the picture stays as it was.
                if (TtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized)
                    {
                        Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Normal_P.png", UriKind.Absolute);
                        ImageSource imgsource = new BitmapImage(uri);
                        imMax.Source = imgsource;
                    }
                    else
                    {
                        Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Max_P.png", UriKind.Absolute);
                        ImageSource imgsource = new BitmapImage(uri);
                        imMax.Source = imgsource;
                    }
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("imMax_MouseLeftButtonDown active error: " + ex.Message);
            }
        }
        /// <summary>
        /// Returns to the at-rest picture: Max.png while the form is not maximised, Normal.png
        /// while it is. That matches the Max.png LoadImage gives a form that starts out not
        /// maximised.
        /// </summary>
        private void imMax_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                if (TtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized)
                    {
                        Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Max.png", UriKind.Absolute);
                        ImageSource imgsource = new BitmapImage(uri);
                        imMax.Source = imgsource;
                    }
                    else
                    {
                        Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Normal.png", UriKind.Absolute);
                        ImageSource imgsource = new BitmapImage(uri);
                        imMax.Source = imgsource;
                    }
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("imMax_MouseLeave active error: " + ex.Message);
            }
        }
        /// <summary>
        /// Shows the hover picture, using the same mapping as imMax_MouseLeave but with the _O
        /// files.
        /// </summary>
        private void imMax_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                if (TtunerID != -1)
                {
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized)
                    {
                        Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Max_O.png", UriKind.Absolute);
                        ImageSource imgsource = new BitmapImage(uri);
                        imMax.Source = imgsource;
                    }
                    else
                    {
                        Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Normal_O.png", UriKind.Absolute);
                        ImageSource imgsource = new BitmapImage(uri);
                        imMax.Source = imgsource;
                    }
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("imMax_MouseEnter active error: " + ex.Message);
            }
        }
        /// <summary>
        /// Chooses the hover picture and tooltip from the window state as it is before
        /// SetFullScreen runs. It then calls SetFullScreen after the try block.
        /// </summary>
        private void imMax_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (TtunerID != -1)
                {
                    // Example: a form that is not maximised gets Max_O.png and the 'NormalWindow'
                    // tooltip here. ResetLanguage gives that same tooltip to the same state.
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized)
                    {
                        Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Max_O.png", UriKind.Absolute);
                        ImageSource imgsource = new BitmapImage(uri);
                        imMax.Source = imgsource;
                        imMax.ToolTip = TalviVelUtility.Utility.GetLanuageString("NormalWindow", "Normal Window");
                    }
                    else
                    {
                        Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Normal_O.png", UriKind.Absolute);
                        ImageSource imgsource = new BitmapImage(uri);
                        imMax.Source = imgsource;
                        imMax.ToolTip = TalviVelUtility.Utility.GetLanuageString("Max", "Max");
                    }
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("imMax_MouseEnter active error: " + ex.Message);
            }
            // This call sits outside the try, so it still runs when the image update failed. It is
            // skipped while no tuner is attached or its slot has been cleared.
            if (TtunerID != -1 && InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID] != null)
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].SetFullScreen();
            }
        }
        #endregion
        #region Close Image Event
        /// <summary>
        /// Shows the pressed picture for close. The close pictures, like the min ones, do not
        /// depend on tuner state.
        /// </summary>
        private void imClose_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Exit_P.png", UriKind.Absolute);
            ImageSource imgsource = new BitmapImage(uri);
            imClose.Source = imgsource;
        }
        private void imClose_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Exit.png", UriKind.Absolute);
            ImageSource imgsource = new BitmapImage(uri);
            imClose.Source = imgsource;
        }
        private void imClose_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Uri uri = new Uri(InitWindow.UIFolder + "\\TVR\\Exit_O.png", UriKind.Absolute);
            ImageSource imgsource = new BitmapImage(uri);
            imClose.Source = imgsource;
        }
        /// <summary>
        /// Closes and disposes the tuner form, then clears its ATSCForm slot. After that, the null
        /// checks in the Activated, ResetLanguage, Max and Close paths treat the tuner as gone.
        /// </summary>
        private void imClose_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (TtunerID != -1 && InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID] != null)
            {
                // Close and Dispose both run on the form still held in the slot, so they must come
                // before the slot is cleared.
                InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].Close();
                InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID].Dispose();
                // Once the slot is null, a second release on this button fails the guard above and
                // does nothing.
                InitWindow.MainPanel.DeviceNow[DeviceID].ATSCForm[TtunerID] = null;
            }
        }
        #endregion
    }
}
