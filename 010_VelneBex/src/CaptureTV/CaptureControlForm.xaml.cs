/*
 * Forwards clicks on the image buttons of a capture-card viewer's control bar to that viewer. The
 * viewer is found again on each use through the Capture property, from DeviceID and CaptureID, so
 * both must be assigned before any button is clicked. Activating the bar makes its viewer the
 * focused one in MainPanel, so shared panels act on it. Images and background load when the window
 * loads, and tooltips come from the language table. The source, schedule, playback and setup
 * buttons open shared windows instead of calling the viewer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using static VelneBex.FM.FControlForm;

namespace VelneBex.CaptureTV
{
    /// <summary>
    /// The control bar of one capture-card window (no tuner), the capture member of the family
    /// of AControlForm. Actions go through InitWindow.MainPanel.DeviceNow[DeviceID].CaptureTVForm[CaptureID].
    /// imSource, imSchedule, imFilelist and imSetup mirror the panel's buttons: CaptureTVForm
    /// enables and disables them with the capture state.
    /// </summary>
    public partial class CaptureControlForm : Window
    {
        /// <summary>
        /// Both stay -1 until CaptureTVForm.ExecuteCaptureTV assigns them; the Capture property
        /// indexes DeviceNow with them directly.
        /// </summary>
        public int DeviceID = -1;
        public int CaptureID = -1;

        public CaptureControlForm()
        {
            InitializeComponent();
            // Transparency follows the main panel's setting; WPF accepts a change to
            // AllowsTransparency only before the window is first shown.
            AllowsTransparency = InitWindow.MainPanel.isTranspatent;

            this.imCapture.MouseLeftButtonUp += new MouseButtonEventHandler(imCapture_MouseLeftButtonUp);
            this.imTimeShifting.MouseLeftButtonUp += new MouseButtonEventHandler(imTimeShifting_MouseLeftButtonUp);
            this.imSnapshot.MouseLeftButtonUp += new MouseButtonEventHandler(imSnapshot_MouseLeftButtonUp);
            this.imDenoise.MouseLeftButtonUp += new MouseButtonEventHandler(imDenoise_MouseLeftButtonUp);
            this.imRatio.MouseLeftButtonUp += new MouseButtonEventHandler(imRatio_MouseLeftButtonUp);
            this.imSource.MouseLeftButtonUp += new MouseButtonEventHandler(imSource_MouseLeftButtonUp);
            this.imSchedule.MouseLeftButtonUp += new MouseButtonEventHandler(imSchedule_MouseLeftButtonUp);
            this.imFilelist.MouseLeftButtonUp += new MouseButtonEventHandler(imFilelist_MouseLeftButtonUp);
            this.imSetup.MouseLeftButtonUp += new MouseButtonEventHandler(imSetup_MouseLeftButtonUp);
            this.Activated += new EventHandler(CaptureControlForm_Activated);
        }

        private CaptureTVForm Capture
        {
            // Looked up on every access, so a viewer replaced in DeviceNow is reached without
            // updating this bar.
            get { return InitWindow.MainPanel.DeviceNow[this.DeviceID].CaptureTVForm[this.CaptureID]; }
        }

        private void CaptureControlForm_Activated(object sender, EventArgs e)
        {
            try
            {
                // Focus is taken only while the viewer exists and has a capture graph; otherwise
                // activation changes nothing.
                if (Capture != null && Capture.capTV != null)
                {
                    // The capture IDs are set and the tuner focus IDs cleared, so code that
                    // branches on the focus kind sees a capture card; CheckFocus is then called
                    // with the new focus.
                    InitWindow.MainPanel.FocusDeviceID = this.DeviceID;
                    InitWindow.MainPanel.FocusCaptureID = this.CaptureID;
                    InitWindow.MainPanel.FocusAtunerID = -1;
                    InitWindow.MainPanel.FocusDtunerID = -1;
                    InitWindow.MainPanel.FocusFtunerID = -1;
                    InitWindow.MainPanel.FocusPtunerID = -1;
                    InitWindow.MainPanel.FocusTtunerID = -1;
                    InitWindow.MainPanel.FocusCtunerID = -1;
                    InitWindow.MainPanel.CheckFocus();
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as an index outside DeviceNow, is logged instead of escaping
                // the activation event.
                InitWindow.MainPanel.WriteErrorMessage("CaptureControlForm active error: " + ex.Message);
            }
        }

        private void ControlWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Images are loaded once the window's elements exist; LoadImage is public and can be
            // called again to reload them.
            LoadImage();
        }

        public void ResetLanguage()
        {
            this.imCapture.ToolTip = TalviVelUtility.Utility.GetLanuageString("Capture", "Capture");
            this.imTimeShifting.ToolTip = TalviVelUtility.Utility.GetLanuageString("TimeShifting", "Time Shifting");
            this.imSnapshot.ToolTip = TalviVelUtility.Utility.GetLanuageString("Snapshot", "Snapshot");
            this.imDenoise.ToolTip = TalviVelUtility.Utility.GetLanuageString("DeNoise", "De-Noise");
            this.imRatio.ToolTip = TalviVelUtility.Utility.GetLanuageString("DisplayRatio", "Display Ratio");
            this.imSource.ToolTip = TalviVelUtility.Utility.GetLanuageString("SourceInput", "Source Input");
            this.imSchedule.ToolTip = TalviVelUtility.Utility.GetLanuageString("Schedule", "Schedule");
            this.imFilelist.ToolTip = TalviVelUtility.Utility.GetLanuageString("Playback", "Playback");
            this.imSetup.ToolTip = TalviVelUtility.Utility.GetLanuageString("Setup", "Setup");
        }

        public void LoadImage()
        {
            try
            {
                // SetBackground and SetImage come from FControlForm through the static using, and
                // take these relative image names.
                SetBackground(this, this.imBack);
                SetImage(this.imCapture, @"\TVR\Capture.png");
                SetImage(this.imTimeShifting, @"\TVR\TimeShifting.png");
                SetImage(this.imSnapshot, @"\TVR\Snapshot.png");
                SetImage(this.imDenoise, @"\TVR\Denoise.png");
                SetImage(this.imRatio, @"\TVR\Ratio.png");
                SetImage(this.imSource, @"\Buttons\source.png");
                SetImage(this.imSchedule, @"\Buttons\schedule.png");
                SetImage(this.imFilelist, @"\Buttons\playback.png");
                SetImage(this.imSetup, @"\Buttons\setup.png");
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("CaptureControl image error: " + ex.Message);
            }
        }

        private void imCapture_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // 0 toggles: it starts a recording when none runs, and stops the running one
            // otherwise.
            Capture.Recording(0);
        }

        private void imTimeShifting_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // In live mode the button starts time shifting; otherwise it stops it, keeping the
            // buffer file when isSaveTSFile is set. StopTS does nothing when time shifting is not
            // running, for example during a recording.
            if (Capture.isLiveMode)
                Capture.TimeShiftingFunction();
            else
                Capture.StopTS(Capture.isSaveTSFile);
        }

        private void imSnapshot_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The zero count and interval are handed to ATVForm.SnapshotSettings by reference,
            // which can replace them; a click while a timed series runs stops that series instead.
            Capture.SnapShot(0, 0);
        }

        private void imDenoise_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Capture.SetDenoise(0);
        }

        private void imRatio_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Steps the viewer through free, 4:3 and 16:9 in the order SwitchRatio defines.
            Capture.SwitchRatio();
        }

        /// <summary>
        /// The source chooser: one button per input of every device, made once and reused.
        /// </summary>
        SourceSetupForm sourceForm;

        private void imSource_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The chooser and its device list are built on the first click only; later clicks show
            // the same window again.
            if (sourceForm == null)
            {
                sourceForm = new SourceSetupForm();
                sourceForm.GetDeviceList();
            }
            sourceForm.Show();
        }

        private void imSchedule_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Schedule, playback and setup are shared panels of the start form, not tied to this
            // viewer.
            InitWindow.StartForm.wpfSchedule.OpenSchedule();
        }

        private void imFilelist_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            InitWindow.StartForm.wpfPlayback.OpenPlayback();
        }

        private void imSetup_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            InitWindow.StartForm.wpfSetup.OpenSetup();
        }
    }
}
