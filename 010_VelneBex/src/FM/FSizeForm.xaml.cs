/*
 * A WPF control bar for a Windows Forms tuner window stored at
 * InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[FtunerID], with four image buttons that close,
 * maximize or restore, minimize, and toggle topmost on that form. Each button swaps its bitmap
 * from the TVR folder under InitWindow.UIFolder, choosing the plain file, the _O file on mouse
 * enter or the _P file on press. The owner must set DeviceID and FtunerID before the window is
 * used, because the activation, tooltip, image and click code all index the shared device table
 * with them. Activating the window makes that device and FM tuner the main panel's focus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.IO;

namespace VelneBex.FM
{
    public partial class FSizeForm : Window
    {
        /// <summary>
        /// Index into InitWindow.MainPanel.DeviceNow. It starts at -1, and ResetLanguage and
        /// LoadImage skip their tuner-dependent parts while either ID is still -1.
        /// </summary>
        public int DeviceID = -1;
        /// <summary>
        /// Index into the device's FMForm array. The max handlers test it against -1 before reading
        /// the form, but the min and top handlers index with it directly.
        /// </summary>
        public int FtunerID = -1;

        public FSizeForm()
        {
            InitializeComponent();
            // Transparency is chosen here, after InitializeComponent and before the window is
            // shown, because WPF does not allow AllowsTransparency to change once the window is
            // visible.
            if (InitWindow.MainPanel.isTranspatent)
            {
                this.AllowsTransparency = true;
            }
            else
            {
                this.AllowsTransparency = false;
            }
            // Only the release handlers act on the tuner form. The enter, leave and press handlers
            // wired below just swap images and, for imTop, the tooltip.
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
            // Activation is the only point where this window reports focus back to the main panel.
            this.Activated += new EventHandler(FSizeForm_Activated);

        }
        private void FSizeForm_Activated(object sender, EventArgs e)
        {
            // Focus is claimed only when the form slot is non-null and its Radio is non-null. Any
            // exception while reading the device table is written through WriteErrorMessage
            // instead of leaving the Activated event.
            try
            {
                if (InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[FtunerID] != null)
                {
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[FtunerID].Radio != null)
                    {
                        // Every other focus slot is set to -1 so that only the FM tuner slot holds
                        // an ID when CheckFocus runs.
                        InitWindow.MainPanel.FocusDeviceID = DeviceID;
                        InitWindow.MainPanel.FocusAtunerID = -1;
                        InitWindow.MainPanel.FocusDtunerID = -1;
                        InitWindow.MainPanel.FocusFtunerID = FtunerID;
                        InitWindow.MainPanel.FocusTtunerID = -1;
                        InitWindow.MainPanel.FocusPtunerID = -1;
                        InitWindow.MainPanel.FocusCaptureID = -1;
                        InitWindow.MainPanel.FocusCtunerID = -1;
                        InitWindow.MainPanel.CheckFocus();
                    }
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("SizeForm active error: " + ex.Message);
            }
        }

        void SizeWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Images are loaded on Loaded, once the named image controls exist to receive them.
            LoadImage();
        }

        public void ResetLanguage()
        {
            // Every tooltip is fetched through GetLanuageString with a key and an English string,
            // so calling this again after a language change refreshes the texts.
            imClose.ToolTip = TalviVelUtility.Utility.GetLanuageString("Exit", "Exit");
            imMin.ToolTip = TalviVelUtility.Utility.GetLanuageString("Min", "Min");
            // With both IDs set, the imMax and imTop tooltips follow the form's current state; if
            // the slot is null they keep whatever they had. For example, a maximized form that is
            // topmost gets "Max" and "Down", while a normal form that is not topmost gets "Normal
            // Window" and "Top". With either ID at -1, the defaults "Max" and "Down" are used.
            if ((DeviceID != -1) && (FtunerID != -1))
            {
                if (InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[FtunerID] != null)
                {
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[FtunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized)
                    {
                        imMax.ToolTip = TalviVelUtility.Utility.GetLanuageString("NormalWindow", "Normal Window");
                    }
                    else
                    {
                        imMax.ToolTip = TalviVelUtility.Utility.GetLanuageString("Max", "Max");
                    }
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[FtunerID].TopMost == false)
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
                imMax.ToolTip = TalviVelUtility.Utility.GetLanuageString("Max", "Max");
                imTop.ToolTip = TalviVelUtility.Utility.GetLanuageString("Down", "Down");
            }
        }
        public void LoadImage()
        {
            try
            {
                // In transparent mode the window background is cleared and imBack is left empty.
                // Otherwise ControlBar.png fills imBack if the file exists, and the main panel's
                // BackgroundColor is used if it does not.
                if (InitWindow.MainPanel.isTranspatent)
                {
                    this.Background = Brushes.Transparent;
                }
                else
                {
                    if (File.Exists(InitWindow.UIFolder + "\\TVR\\ControlBar.png"))
                    {
                        Uri uXml = new Uri(InitWindow.UIFolder + "\\TVR\\ControlBar.png", UriKind.Absolute);
                        ImageSource isXml = new BitmapImage(uXml);
                        imBack.Source = isXml;
                    }
                    else
                    {
                        this.Background = InitWindow.MainPanel.BackgroundColor;
                    }
                }
                // Unlike ControlBar.png, these three files are not checked with File.Exists. Any
                // exception while building them skips the remaining assignments in the try and is
                // logged.
                Uri uriImgClose = new Uri(InitWindow.UIFolder + "\\TVR\\Exit.png", UriKind.Absolute);
                ImageSource isImgClose = new BitmapImage(uriImgClose);
                imClose.Source = isImgClose;

                Uri uriImgMax = new Uri(InitWindow.UIFolder + "\\TVR\\Max.png", UriKind.Absolute);
                ImageSource isImgMax = new BitmapImage(uriImgMax);
                imMax.Source = isImgMax;

                Uri uriImgMin = new Uri(InitWindow.UIFolder + "\\TVR\\Min.png", UriKind.Absolute);
                ImageSource isImgMin = new BitmapImage(uriImgMin);
                imMin.Source = isImgMin;

                // imTop is only set once both IDs are known. A form that is not topmost shows
                // Down.png and a topmost one shows Top.png, which is the same pairing
                // imTop_MouseLeave uses. The slot itself is not null-checked, so a missing form
                // lands in the catch.
                if ((DeviceID != -1)&&(FtunerID!=-1))
                {
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[FtunerID].TopMost == false)
                    {
                        Uri uriImgTop = new Uri(InitWindow.UIFolder + "\\TVR\\Down.png", UriKind.Absolute);
                        ImageSource isImgTop = new BitmapImage(uriImgTop);
                        imTop.Source = isImgTop;
                    }
                    else
                    {
                        Uri uriImgTop = new Uri(InitWindow.UIFolder + "\\TVR\\Top.png", UriKind.Absolute);
                        ImageSource isImgTop = new BitmapImage(uriImgTop);
                        imTop.Source = isImgTop;                    
                    }
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("FSize image error: " + ex.Message);
            }
        }
        private void imTop_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Chooses the pressed image from the form's current TopMost: Down_P.png while it is
            // not topmost, Top_P.png while it is.
            if (InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[FtunerID].TopMost == false)
            {
                Uri uriImgTop = new Uri(InitWindow.UIFolder + "\\TVR\\Down_P.png", UriKind.Absolute);
                ImageSource isImgTop = new BitmapImage(uriImgTop);
                imTop.Source = isImgTop;
            }
            else
            {
                Uri uriImgTop = new Uri(InitWindow.UIFolder + "\\TVR\\Top_P.png", UriKind.Absolute);
                ImageSource isImgTop = new BitmapImage(uriImgTop);
                imTop.Source = isImgTop;
            }
        }
        private void imTop_MouseLeave(object sender, MouseEventArgs e)
        {
            // Restores the plain image for the current TopMost state, undoing the hover or pressed
            // image.
            if (InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[FtunerID].TopMost == false)
            {
                Uri uriImgTop = new Uri(InitWindow.UIFolder + "\\TVR\\Down.png", UriKind.Absolute);
                ImageSource isImgTop = new BitmapImage(uriImgTop);
                imTop.Source = isImgTop;
            }
            else
            {
                Uri uriImgTop = new Uri(InitWindow.UIFolder + "\\TVR\\Top.png", UriKind.Absolute);
                ImageSource isImgTop = new BitmapImage(uriImgTop);
                imTop.Source = isImgTop;
            }
        }
        private void imTop_MouseEnter(object sender, MouseEventArgs e)
        {
            // Besides the hover image, the tooltip is set per state: "Top" while the form is not
            // topmost and "Down" while it is, matching ResetLanguage.
            if (InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[FtunerID].TopMost == false)
            {
                Uri uriImgTop = new Uri(InitWindow.UIFolder + "\\TVR\\Down_O.png", UriKind.Absolute);
                ImageSource isImgTop = new BitmapImage(uriImgTop);
                imTop.Source = isImgTop;
                imTop.ToolTip = TalviVelUtility.Utility.GetLanuageString("Top", "Top");
            }
            else
            {
                Uri uriImgTop = new Uri(InitWindow.UIFolder + "\\TVR\\Top_O.png", UriKind.Absolute);
                ImageSource isImgTop = new BitmapImage(uriImgTop);
                imTop.Source = isImgTop;
                imTop.ToolTip = TalviVelUtility.Utility.GetLanuageString("Down", "Down");
            }
        }
        private void imTop_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The state is read before SetTopMost is called, so the branch decides the direction
            // of the toggle. For example, with TopMost false the form gets SetTopMost(true), then
            // Top_O.png and tooltip "Down" are shown. Those are the image and tooltip
            // imTop_MouseEnter picks for a topmost form, since the cursor is still over the
            // button.
            if (InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[FtunerID].TopMost == false)
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[FtunerID].SetTopMost(true);

                Uri uriImgTop = new Uri(InitWindow.UIFolder + "\\TVR\\Top_O.png", UriKind.Absolute);
                ImageSource isImgTop = new BitmapImage(uriImgTop);
                imTop.Source = isImgTop;
                imTop.ToolTip = TalviVelUtility.Utility.GetLanuageString("Down", "Down");
            }
            else
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[FtunerID].SetTopMost(false);

                Uri uriImgTop = new Uri(InitWindow.UIFolder + "\\TVR\\Down_O.png", UriKind.Absolute);
                ImageSource isImgTop = new BitmapImage(uriImgTop);
                imTop.Source = isImgTop;
                imTop.ToolTip = TalviVelUtility.Utility.GetLanuageString("Top", "Top");
            }
        }
        private void imMin_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Min.png, Min_O.png and Min_P.png follow the same plain, enter and press pattern as
            // the other buttons, with no state to consult.
            Uri uriImgMin = new Uri(InitWindow.UIFolder + "\\TVR\\Min_P.png", UriKind.Absolute);
            ImageSource isImgMin = new BitmapImage(uriImgMin);
            imMin.Source = isImgMin;
        }
        private void imMin_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uriImgMin = new Uri(InitWindow.UIFolder + "\\TVR\\Min.png", UriKind.Absolute);
            ImageSource isImgMin = new BitmapImage(uriImgMin);
            imMin.Source = isImgMin;
        }
        private void imMin_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uriImgMin = new Uri(InitWindow.UIFolder + "\\TVR\\Min_O.png", UriKind.Absolute);
            ImageSource isImgMin = new BitmapImage(uriImgMin);
            imMin.Source = isImgMin;
        }
        private void imMin_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The hover image is restored because the cursor is still on the button after release.
            Uri uriImgMin = new Uri(InitWindow.UIFolder + "\\TVR\\Min_O.png", UriKind.Absolute);
            ImageSource isImgMin = new BitmapImage(uriImgMin);
            imMin.Source = isImgMin;
            // Only the tuner form is minimized, by setting its WindowState; this bar window is not
            // minimized here.
            InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[FtunerID].WindowState = System.Windows.Forms.FormWindowState.Minimized;
        }
        private void imMax_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // With FtunerID at -1 the handler does nothing. DeviceID is not checked, and any
                // failure from it is caught and logged.
                if (FtunerID != -1)
                {
                    // Press image by state: Normal_P.png while the form is not maximized,
                    // Max_P.png while it is.
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[FtunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized)
                    {
                        Uri uriImgMax = new Uri(InitWindow.UIFolder + "\\TVR\\Normal_P.png", UriKind.Absolute);
                        ImageSource isImgMax = new BitmapImage(uriImgMax);
                        imMax.Source = isImgMax;
                    }
                    else
                    {
                        Uri uriImgMax = new Uri(InitWindow.UIFolder + "\\TVR\\Max_P.png", UriKind.Absolute);
                        ImageSource isImgMax = new BitmapImage(uriImgMax);
                        imMax.Source = isImgMax;
                    }
                }

            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("imMax_MouseLeftButtonDown active error: " + ex.Message);
            }
        }
        private void imMax_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                if (FtunerID != -1)
                {
                    // Leave image by state: Max.png while the form is not maximized, Normal.png
                    // while it is.
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[FtunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized)
                    {
                        Uri uriImgMax = new Uri(InitWindow.UIFolder + "\\TVR\\Max.png", UriKind.Absolute);
                        ImageSource isImgMax = new BitmapImage(uriImgMax);
                        imMax.Source = isImgMax;
                    }
                    else
                    {
                        Uri uriImgMax = new Uri(InitWindow.UIFolder + "\\TVR\\Normal.png", UriKind.Absolute);
                        ImageSource isImgMax = new BitmapImage(uriImgMax);
                        imMax.Source = isImgMax;
                    }
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("imMax_MouseLeave active error: " + ex.Message);
            }
        }
        private void imMax_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                if (FtunerID != -1)
                {
                    // Enter image by state: Max_O.png while the form is not maximized,
                    // Normal_O.png while it is.
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[FtunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized)
                    {
                        Uri uriImgMax = new Uri(InitWindow.UIFolder + "\\TVR\\Max_O.png", UriKind.Absolute);
                        ImageSource isImgMax = new BitmapImage(uriImgMax);
                        imMax.Source = isImgMax;
                    }
                    else
                    {
                        Uri uriImgMax = new Uri(InitWindow.UIFolder + "\\TVR\\Normal_O.png", UriKind.Absolute);
                        ImageSource isImgMax = new BitmapImage(uriImgMax);
                        imMax.Source = isImgMax;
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
                if (FtunerID != -1)
                {
                    // The image and tooltip are chosen from WindowState before SetFullScreen runs
                    // below, so they are based on the state before the toggle. For example, a
                    // normal form shows Max_O.png with tooltip "Normal Window" and then has
                    // SetFullScreen called.
                    if (InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[FtunerID].WindowState != System.Windows.Forms.FormWindowState.Maximized)
                    {
                        Uri uriImgMax = new Uri(InitWindow.UIFolder + "\\TVR\\Max_O.png", UriKind.Absolute);
                        ImageSource isImgMax = new BitmapImage(uriImgMax);
                        imMax.Source = isImgMax;
                        imMax.ToolTip = TalviVelUtility.Utility.GetLanuageString("NormalWindow", "Normal Window");
                    }
                    else
                    {
                        Uri uriImgMax = new Uri(InitWindow.UIFolder + "\\TVR\\Normal_O.png", UriKind.Absolute);
                        ImageSource isImgMax = new BitmapImage(uriImgMax);
                        imMax.Source = isImgMax;
                        imMax.ToolTip = TalviVelUtility.Utility.GetLanuageString("Max", "Max");
                    }
                }
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("imMax_MouseEnter active error: " + ex.Message);
            }
            // The maximize or restore itself is left to the tuner form's SetFullScreen, while a
            // tuner is attached.
            if (FtunerID != -1 && InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[FtunerID] != null)
            {
                // This call sits outside the try, so it still runs when the image update above
                // failed and was only logged.
                InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[FtunerID].SetFullScreen();
            }
        }
        private void imClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Exit.png, Exit_O.png and Exit_P.png are swapped on leave, enter and press, with no
            // state to consult.
            Uri uriImgClose = new Uri(InitWindow.UIFolder + "\\TVR\\Exit_P.png", UriKind.Absolute);
            ImageSource isImgClose = new BitmapImage(uriImgClose);
            imClose.Source = isImgClose;
        }
        private void imClose_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uriImgClose = new Uri(InitWindow.UIFolder + "\\TVR\\Exit.png", UriKind.Absolute);
            ImageSource isImgClose = new BitmapImage(uriImgClose);
            imClose.Source = isImgClose;
        }
        private void imClose_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uriImgClose = new Uri(InitWindow.UIFolder + "\\TVR\\Exit_O.png", UriKind.Absolute);
            ImageSource isImgClose = new BitmapImage(uriImgClose);
            imClose.Source = isImgClose;
        }
        private void imClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The form is closed and disposed, and its slot is then set to null. Later null checks
            // in FSizeForm_Activated, ResetLanguage and imMax_MouseLeftButtonUp therefore treat
            // the tuner as gone. This bar window itself is not closed here.
            if ((FtunerID != -1) && (InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[FtunerID] != null))
            {
                InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[FtunerID].Close();
                InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[FtunerID].Dispose();
                InitWindow.MainPanel.DeviceNow[DeviceID].FMForm[FtunerID] = null;
            }
        }
    }
}
