/*
 * A toolbar button that swaps its picture among normal, hover, pressed and disabled PNGs from the
 * UI folder, and on click opens a new snapshot setup window next to the pointer. Each click closes
 * the window opened by the previous click and builds a fresh one, places it to fit the primary
 * screen, then grows its height from zero. ResetLanguage and LoadImage only reach into that window
 * once a click has created it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using TalviVelUtility;

namespace VelneBex
{
    /// <summary>
    /// Interaction logic for OEMSnapshot.xaml
    /// </summary>
    public partial class OEMSnapshot : UserControl
    {
        /// <summary>
        /// Holds the window created by the most recent click; stays null until the first click.
        /// </summary>
        public OEMSnapshotSetupForm OEMSnapshotSF = null;
        public OEMSnapshot()
        {
            InitializeComponent();
            imBack.MouseUp += new MouseButtonEventHandler(imBack_MouseUp);
            imBack.MouseEnter += new System.Windows.Input.MouseEventHandler(imBack_MouseEnter);
            imBack.MouseLeave += new System.Windows.Input.MouseEventHandler(imBack_MouseLeave);
            imBack.MouseLeftButtonDown += new MouseButtonEventHandler(imBack_MouseLeftButtonDown);
        }

        /// <summary>
        /// The pressed image is not replaced on mouse-up, so it stays until the pointer leaves.
        /// </summary>
        private void imBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Uri resourceLocater = new Uri(InitWindow.UIFolder + "\\buttons\\Photofile_P.png", UriKind.Absolute);
            ImageSource ItemImg = new BitmapImage(resourceLocater);
            imBack.Source = ItemImg;
        }

        private void imBack_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri resourceLocater = new Uri(InitWindow.UIFolder + "\\buttons\\Photofile.png", UriKind.Absolute);
            ImageSource ItemImg = new BitmapImage(resourceLocater);
            imBack.Source = ItemImg;
        }

        private void imBack_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri resourceLocater = new Uri(InitWindow.UIFolder + "\\buttons\\Photofile_O.png", UriKind.Absolute);
            ImageSource ItemImg = new BitmapImage(resourceLocater);
            imBack.Source = ItemImg;
        }

        private void imBack_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (OEMSnapshotSF == null)
            {
                OEMSnapshotSF = new OEMSnapshotSetupForm();
            }
            else
            {
                // Closing the earlier window first keeps at most one setup window open from this
                // control.
                OEMSnapshotSF.Close();
                OEMSnapshotSF = null;
                OEMSnapshotSF = new OEMSnapshotSetupForm();
            }
            // Placement, animation and Show run only while the new window is hidden or collapsed.
            if (OEMSnapshotSF.Visibility == Visibility.Hidden || OEMSnapshotSF.Visibility == Visibility.Collapsed)
            {
                DoubleAnimation _da = new DoubleAnimation();
                Point panelCoord = this.PointToScreen(Mouse.GetPosition(this));
                // The window opens to the left of the pointer when it would run past the screen's
                // right edge. For example, pointer X 1800, width 300, screen width 1920: 2100 >
                // 1920, so Left is 1500 divided by the panel DPI value, which is 1200 at 1.25.
                if (panelCoord.X + OEMSnapshotSF.Width > SystemParameters.PrimaryScreenWidth)
                {
                    OEMSnapshotSF.Left = (panelCoord.X - OEMSnapshotSF.Width) / InitWindow.MainPanel.DPI;
                }
                else
                {
                    OEMSnapshotSF.Left = (panelCoord.X) / InitWindow.MainPanel.DPI;
                }

                // The same flip applies vertically, opening above the pointer when it would pass
                // the bottom edge.
                if (panelCoord.Y + OEMSnapshotSF.Height > SystemParameters.PrimaryScreenHeight)
                {
                    OEMSnapshotSF.Top = (panelCoord.Y - OEMSnapshotSF.Height) / InitWindow.MainPanel.DPI;
                }
                else
                {
                    OEMSnapshotSF.Top = (panelCoord.Y) / InitWindow.MainPanel.DPI;
                }

                // With no To value set, the height animates from 0 up to the window's own height
                // over 0.2 seconds.
                _da.From = 0;
                _da.Duration = new Duration(TimeSpan.Parse("0:0:0.2"));
                OEMSnapshotSF.BeginAnimation(FrameworkElement.HeightProperty, _da);

                OEMSnapshotSF.Show();

            }
        }

        public void ResetLanguage()
        {
            this.imBack.ToolTip = Utility.GetLanuageString("Photo", "Photo");
            if (OEMSnapshotSF != null)
            {
                // The language name is lowercased, so any casing of Arabic, Hebrew or Farsi gives
                // right-to-left layout.
                if (InitWindow.MainPanel.Language.ToLower() == "arabic" || InitWindow.MainPanel.Language.ToLower() == "hebrew" || InitWindow.MainPanel.Language.ToLower() == "farsi")
                {
                    OEMSnapshotSF.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                }
                else
                {
                    OEMSnapshotSF.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                }
                OEMSnapshotSF.ResetLanguage();
            }
        }

        public void LoadImage()
        {
            try
            {
                if (OEMSnapshotSF != null)
                {
                    OEMSnapshotSF.Background = InitWindow.MainPanel.BackgroundColor;
                }

                // The image is picked from IsEnabled at call time, so LoadImage must be called
                // again after the enabled state changes.
                if (this.IsEnabled == true)
                {
                    Uri resourceLocater = new Uri(InitWindow.UIFolder + "\\buttons\\Photofile.png", UriKind.Absolute);
                    ImageSource ItemImg = new BitmapImage(resourceLocater);
                    imBack.Source = ItemImg;
                }
                else
                {
                    Uri resourceLocater = new Uri(InitWindow.UIFolder + "\\buttons\\Photofile_D.png", UriKind.Absolute);
                    ImageSource ItemImg = new BitmapImage(resourceLocater);
                    imBack.Source = ItemImg;
                }
            }
            catch (Exception Err)
            {
                // Errors from these steps, such as a failed bitmap load, are logged through the
                // main panel and not rethrown.
                InitWindow.MainPanel.WriteErrorMessage("Snapshot image error: " + Err.Message);
            }
        }
    }
}
