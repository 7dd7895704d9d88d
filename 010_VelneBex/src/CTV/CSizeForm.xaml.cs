/*
 * Provides the button bar of a DVB-C picture window, with four images acting as buttons. Wire
 * swaps each image between its normal, hover ("_O") and pressed ("_P") PNGs and runs that button's
 * action on button-up. The actions reach the CTVForm by looking it up in DeviceNow through
 * DeviceID and CtunerID on every access; the close action clears that slot. Activating the bar
 * moves the application's tuner focus to this DVB-C tuner. LoadImage (on load) and ResetLanguage
 * set the images and tooltips from the form's TopMost and window state.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TalviVelUtility;
using WinForm = System.Windows.Forms;

namespace VelneBex.CTV
{
    /// <summary>
    /// The top-right size bar (top most, min, max, close) of a DVB-C picture window: the DVB-C
    /// member of the family of DTV/DSizeForm.
    /// </summary>
    public partial class CSizeForm : Window
    {
        public int DeviceID = -1;
        public int CtunerID = -1;

        public CSizeForm()
        {
            InitializeComponent();
            // WPF allows AllowsTransparency to be set only before the window is shown, so it is
            // set here in the constructor.
            AllowsTransparency = InitWindow.MainPanel.isTranspatent;

            // Each button shows "_O" while the pointer is over it and "_P" while it is pressed;
            // button-up does the action.
            Wire(imTop, () => TVForm.TopMost ? "Top" : "Down", () =>
            {
                // ResetLanguage runs after the toggle so the tooltip names the next action.
                TVForm.SetTopMost(!TVForm.TopMost);
                ResetLanguage();
            });
            Wire(imMin, () => "Min", () =>
            {
                TVForm.WindowState = WinForm.FormWindowState.Minimized;
                // Any failure while saving the graph is swallowed, so minimising still takes
                // effect.
                try
                {
                    // Bit 0x10 of the Debug flags saves the live graph on minimise.
                    if ((InitWindow.MainPanel.Debug & 0x10) == 0x10)
                        TVForm.CTV.SaveLiveGraph(InitWindow.MainPanel.VideoFolder + "\\Live.grf");
                }
                catch
                {
                }
            });
            // The image name is chosen when the event fires: "Max" while the window is not
            // maximised and "Normal" while it is.
            Wire(imMax, () => TVForm.WindowState != WinForm.FormWindowState.Maximized ? "Max" : "Normal", () =>
            {
                TVForm.SetFullScreen();
                ResetLanguage();
            });
            Wire(imClose, () => "Exit", () =>
            {
                try
                {
                    if (TVForm != null)
                    {
                        // The form is held in a local so that Close and Dispose act on the same
                        // object before the shared slot is set to null.
                        CTVForm form = TVForm;
                        form.Close();
                        form.Dispose();
                        InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID] = null;
                    }
                }
                catch
                {
                }
            });
            Activated += new EventHandler(CSizeForm_Activated);
        }

        private CTVForm TVForm
        {
            // The form is looked up again on every use, so this returns null once the close action
            // has cleared the slot.
            get { return InitWindow.MainPanel.DeviceNow[DeviceID].CTVForm[CtunerID]; }
        }

        private void SetImage(Image image, string name)
        {
            image.Source = new BitmapImage(new Uri(InitWindow.UIFolder + "\\TVR\\" + name + ".png", UriKind.Absolute));
        }

        private void Wire(Image image, Func<string> name, Action click)
        {
            // Because name is a function, each swap reflects the window state at the moment of the
            // event.
            image.MouseEnter += (s, e) => SetImage(image, name() + "_O");
            image.MouseLeave += (s, e) => SetImage(image, name());
            image.MouseLeftButtonDown += (s, e) => SetImage(image, name() + "_P");
            image.MouseLeftButtonUp += (s, e) =>
            {
                // Until a tuner is bound the images still swap, but clicks run no action.
                if (CtunerID == -1)
                    return;
                click();
                // After a close the slot is null, so the hover image is not restored.
                if (TVForm != null)
                    SetImage(image, name() + "_O");
            };
        }

        /// <summary>
        /// Activating the bar gives the focus to this DVB-C tuner and clears the other kinds' focus.
        /// </summary>
        private void CSizeForm_Activated(object sender, EventArgs e)
        {
            try
            {
                if (TVForm != null && TVForm.CTV != null)
                {
                    // Only the DVB-C focus takes an id; every other tuner kind is reset to -1
                    // before CheckFocus runs.
                    InitWindow.MainPanel.FocusDeviceID = DeviceID;
                    InitWindow.MainPanel.FocusAtunerID = -1;
                    InitWindow.MainPanel.FocusDtunerID = -1;
                    InitWindow.MainPanel.FocusFtunerID = -1;
                    InitWindow.MainPanel.FocusTtunerID = -1;
                    InitWindow.MainPanel.FocusPtunerID = -1;
                    InitWindow.MainPanel.FocusCaptureID = -1;
                    InitWindow.MainPanel.FocusStunerID = -1;
                    InitWindow.MainPanel.FocusCtunerID = CtunerID;
                    InitWindow.MainPanel.CheckFocus();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged instead of being thrown out of the Activated event.
                InitWindow.MainPanel.WriteErrorMessage("CSizeForm active error: " + ex.Message);
            }
        }

        private void SizeWindow_Loaded(object sender, RoutedEventArgs e)
        {
            LoadImage();
        }

        /// <summary>
        /// The tooltips name the action a click takes: the opposite of the window's state.
        /// </summary>
        public void ResetLanguage()
        {
            imClose.ToolTip = Utility.GetLanuageString("Exit", "Exit");
            imMin.ToolTip = Utility.GetLanuageString("Min", "Min");
            // Without a bound form the tooltips fall back to the Max and Top labels.
            if (DeviceID != -1 && CtunerID != -1 && TVForm != null)
            {
                if (TVForm.WindowState != WinForm.FormWindowState.Maximized)
                    imMax.ToolTip = Utility.GetLanuageString("Max", "Max");
                else
                    imMax.ToolTip = Utility.GetLanuageString("NormalWindow", "Normal Window");
                if (!TVForm.TopMost)
                    imTop.ToolTip = Utility.GetLanuageString("Top", "Top");
                else
                    imTop.ToolTip = Utility.GetLanuageString("Down", "Down");
            }
            else
            {
                imMax.ToolTip = Utility.GetLanuageString("Max", "Max");
                imTop.ToolTip = Utility.GetLanuageString("Top", "Top");
            }
        }

        public void LoadImage()
        {
            try
            {
                // The background is chosen in this order: transparency, then ControlBar.png, then
                // the configured colour.
                if (InitWindow.MainPanel.isTranspatent)
                    Background = Brushes.Transparent;
                else if (File.Exists(InitWindow.UIFolder + "\\TVR\\ControlBar.png"))
                    SetImage(imBack, "ControlBar");
                else
                    Background = InitWindow.MainPanel.BackgroundColor;

                SetImage(imClose, "Exit");
                SetImage(imMax, "Max");
                SetImage(imMin, "Min");
                // imTop is set only once the bar is bound, because its picture depends on the
                // form's TopMost state.
                if (DeviceID != -1 && CtunerID != -1)
                    SetImage(imTop, TVForm.TopMost ? "Top" : "Down");
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("CSize image error: " + ex.Message);
            }
        }
    }
}
