/*
 * Part of the setup window class. It drives a step-by-step channel-scan setup: device, then
 * source, then input type or country, then scan. Each button handler hides the current step's
 * controls and shows the next ones, choosing the branch by matching words inside the chosen
 * source's text. The UI-page handlers write appearance settings under the user registry key
 * InitWindow.RegKey and apply them at once to InitWindow.MainPanel and InitWindow.StartForm.
 * ResetLanguage refreshes every caption. btDevice_Click must run before btSource_Click, because it
 * fills cbSource and TunerIndex, which must stay aligned index by index.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Win32;
using ChannelConfig;
using TalviVelUtility;

namespace VelneBex
{
    /// <summary>
    /// SetupSetupForm.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SetupSetupForm : System.Windows.Window
    {
        #region Definitions
        DispatcherTimer SleepTimer;
        /// <summary>
        /// Checks for null first, so this reads false both before any sleep timer has been created
        /// and after an existing timer has been stopped.
        /// </summary>
        public bool IsSleeping { get { return SleepTimer != null && SleepTimer.IsEnabled; } }
        DispatcherTimer CheckUpdateTimer = new DispatcherTimer();

        /// <summary>
        /// Both stay -1 until the device and source steps make a choice. btSource_Click joins the
        /// two as text to build the registry prefix for the per-tuner DiSEqC and satellite
        /// settings.
        /// </summary>
        private int SelectedDeviceIndex = -1;
        private int SelectedTunerIndex = -1;

        /// <summary>
        /// While true, cbMultiLanguage_SelectionChanged ignores selection changes. The language
        /// list can then be filled or preset without storing a language or reloading every window's
        /// texts.
        /// </summary>
        private bool nochange = false;
        private String[] UIDirectoryList;
        private int DiseqcIndex = 0;

        #endregion

        #region TimerTiemout
        private DispatcherTimer AScan_timer = new DispatcherTimer();
        private DispatcherTimer DScan_timer = new DispatcherTimer();
        private DispatcherTimer FScan_timer = new DispatcherTimer();
        private DispatcherTimer TScan_timer = new DispatcherTimer();
        private DispatcherTimer CScan_timer = new DispatcherTimer();
        private DispatcherTimer SScan_timer = new DispatcherTimer();

        private DispatcherTimer CheckA_timer = new DispatcherTimer();
        private DispatcherTimer CheckD_timer = new DispatcherTimer();
        private DispatcherTimer CheckF_timer = new DispatcherTimer();
        private DispatcherTimer CheckT_timer = new DispatcherTimer();
        private DispatcherTimer CheckC_timer = new DispatcherTimer();
        private DispatcherTimer CheckS_timer = new DispatcherTimer();
        /// <summary>
        /// Each tick adds one second to PassTime (see CountScanTime_Tick).
        /// </summary>
        private DispatcherTimer CountScanTime = new DispatcherTimer();

        private int scanch = -1;
        private int scandcount;
        #endregion

        #region AnalogFMScan

        public int[] iAfreqtable;
        /// <summary>
        /// These are jagged tables, so each inner row can hold its own number of entries, unlike
        /// the single-row analog and FM tables.
        /// </summary>
        public int[][] iDfreqtable;
        public int[] iFfreqtable;
        public int[][] iTfreqtable;
        #endregion

        #region Update

        private bool bDownloadEnd;
        private bool bNeedRestart;
        private FMInfo[] fInfo;

        #endregion


        #region Scan steps

        /// <summary>
        /// Device step -> source step: the device's sources are listed with the tuner index of
        /// each entry in TunerIndex (the same list as the wizard's source step).
        /// </summary>
        private void btDevice_Click(object sender, RoutedEventArgs e)
        {
            // With no device chosen, the wizard stays on the device step and nothing is filled.
            if (cbDevice.SelectedIndex == -1)
            {
                return;
            }
            SelectedDeviceIndex = cbDevice.SelectedIndex;
            // cbSource and TunerIndex are filled together. Later steps read TunerIndex at
            // cbSource.SelectedIndex, so the two lists must keep the same order and length.
            Wizard.GetSourceList(SelectedDeviceIndex, cbSource.Items, TunerIndex);
            // Preselecting the first source lets the next step proceed without a user pick. An
            // empty list leaves the index at -1, and btSource_Click then returns at once.
            if (cbSource.Items.Count > 0)
                cbSource.SelectedIndex = 0;

            // The device step's controls are hidden and the source step's controls are shown. The
            // back button is what returns to the device step.
            btDevice.Visibility = Visibility.Hidden;
            lbDevice.Visibility = Visibility.Hidden;
            cbDevice.Visibility = Visibility.Hidden;
            btSource.Visibility = Visibility.Visible;
            cbSource.Visibility = Visibility.Visible;
            lbSource.Visibility = Visibility.Visible;
            btSourceBack.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Source step -> input-type step (analog, ATSC), country step (digital, FM, DVB-C), DiSEqC
        /// list (DVB-S) or the AV standards (capture device), as in OEMSetupForm.
        /// </summary>
        private void btSource_Click(object sender, RoutedEventArgs e)
        {
            if (cbSource.SelectedIndex == -1)
            {
                return;
            }

            // The source step is hidden before the branches run. A source whose text matches no
            // branch therefore shows no new step, leaving only the back button visible.
            btSource.Visibility = Visibility.Hidden;
            cbSource.Visibility = Visibility.Hidden;
            lbSource.Visibility = Visibility.Hidden;
            // The key is opened writable. When it is missing, CheckLock keeps its current value
            // and the checkbox is not touched.
            RegistryKey regKey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (regKey != null)
            {
                // An absent "CheckLock" value defaults to true. Setting IsChecked below raises
                // Checked or Unchecked when the value changes, which saves the same value again
                // through Wizard.SaveCheckLock.
                InitWindow.MainPanel.CheckLock = Convert.ToBoolean(regKey.GetValue("CheckLock", true));
                cbCheckLock.IsChecked = InitWindow.MainPanel.CheckLock;
            }
            // The source's position in cbSource is turned into a tuner index through the list
            // filled in btDevice_Click.
            SelectedTunerIndex = TunerIndex[cbSource.SelectedIndex];
            string source = cbSource.Items[cbSource.SelectedIndex].ToString();

            // Branches match localized words as substrings, and the first match wins. A source
            // text holding several of these words therefore takes the earliest branch in this
            // order: analog, digital, FM, ATSC, DVB-C, DVB-S, capture device.
            if (source.Contains(Utility.GetLanuageString("Analog", "Analog")))
            {
                // Analog goes to the input-type step (antenna or cable). The country list waits
                // until btInputType_Click.
                cbInputType.Items.Clear();
                cbInputType.Items.Add(Utility.GetLanuageString("Antenna", "Antenna"));
                cbInputType.Items.Add(Utility.GetLanuageString("Cable", "Cable"));
                cbInputType.SelectedIndex = 0;
                cbSpacing.Visibility = Visibility.Hidden;

                btInputType.Visibility = Visibility.Visible;
                cbInputType.Visibility = Visibility.Visible;
                lbInputType.Visibility = Visibility.Visible;
                btInputTypeBack.Visibility = Visibility.Visible;
                cbCheckLock.Visibility = Visibility.Hidden;
                cbSkipTestChannel.Visibility = Visibility.Hidden;
                cbSkipScramble.Visibility = Visibility.Hidden;
            }
            else if (source.Contains(Utility.GetLanuageString("Digital", "Digital")))
            {
                // Digital skips the input-type step and goes straight to the country list. Lock
                // checking and test-channel skipping are offered; scrambled-channel skipping is
                // not.
                cbCountry.Items.Clear();
                GetDigitalCountryList();
                cbSpacing.Visibility = Visibility.Hidden;

                cbCountry.Visibility = Visibility.Visible;
                lbCountry.Visibility = Visibility.Visible;
                btCountryBack.Visibility = Visibility.Visible;
                cbCheckLock.Visibility = Visibility.Visible;
                cbSkipTestChannel.Visibility = Visibility.Visible;
                cbSkipScramble.Visibility = Visibility.Hidden;
            }
            else if (source.Contains(Utility.GetLanuageString("FM", "FM")))
            {
                // FM is the only branch that shows the channel-spacing choice.
                cbCountry.Items.Clear();
                GetFMCountryList();
                cbSpacing.Visibility = Visibility.Visible;

                cbCountry.Visibility = Visibility.Visible;
                lbCountry.Visibility = Visibility.Visible;
                btCountryBack.Visibility = Visibility.Visible;
                cbCheckLock.Visibility = Visibility.Hidden;
                cbSkipTestChannel.Visibility = Visibility.Hidden;
                cbSkipScramble.Visibility = Visibility.Hidden;
            }
            else if (source.Contains(Utility.GetLanuageString("ATSC", "ATSC")))
            {
                // Not localized: the input-type text is also the ATSC channel-table folder name.
                cbInputType.Items.Clear();
                // These four entries are fixed by position. btInputType_Click treats index 3 as
                // the advanced option, so inserting or reordering entries changes that test.
                cbInputType.Items.Add("Antenna");
                cbInputType.Items.Add("Cable");
                cbInputType.Items.Add("South Korea");
                cbInputType.Items.Add("Advance Option");
                cbInputType.SelectedIndex = 0;
                cbSpacing.Visibility = Visibility.Hidden;

                btInputType.Visibility = Visibility.Visible;
                cbInputType.Visibility = Visibility.Visible;
                lbInputType.Visibility = Visibility.Visible;
                btInputTypeBack.Visibility = Visibility.Visible;
                cbCountry.Visibility = Visibility.Hidden;
                cbCheckLock.Visibility = Visibility.Visible;
                cbSkipTestChannel.Visibility = Visibility.Hidden;
                cbSkipScramble.Visibility = Visibility.Visible;
            }
            else if (source.Contains(Utility.GetLanuageString("DVBC", "DVB-C")))
            {
                // DVB-C uses the analog country list.
                cbCountry.Items.Clear();
                GetAnalogCountryList();
                cbSpacing.Visibility = Visibility.Hidden;

                cbCountry.Visibility = Visibility.Visible;
                lbCountry.Visibility = Visibility.Visible;
                btCountryBack.Visibility = Visibility.Visible;
                cbCheckLock.Visibility = Visibility.Visible;
                cbSkipTestChannel.Visibility = Visibility.Hidden;
                cbSkipScramble.Visibility = Visibility.Visible;
                // The symbol-rate field is shown only for DVB-C.
                cbSymbolRate.Visibility = Visibility.Visible;
                lbSymbolRate.Visibility = Visibility.Visible;
            }
            else if (source.Contains(Utility.GetLanuageString("DVBS", "DVB-S")))
            {
                cbSatelliteName.Items.Clear();
                GetSatelliteList();
                cbSpacing.Visibility = Visibility.Hidden;
                // DVB-S goes straight to the DiSEqC grid with the scan button. The source-step
                // back button is hidden and the country-step back button takes its place.
                btSourceBack.Visibility = Visibility.Hidden;
                btScanNow.Visibility = Visibility.Visible;
                btCountryBack.Visibility = Visibility.Visible;
                cbCheckLock.Visibility = Visibility.Visible;
                cbSkipTestChannel.Visibility = Visibility.Hidden;
                cbSkipScramble.Visibility = Visibility.Visible;
                grDiseqclist.Visibility = Visibility.Visible;
                if (regKey != null)
                {
                    // Registry names are the device and tuner indices written one after the other.
                    // For example, device 1 and tuner 0 give the prefix "10", so the keys become
                    // "10DiseqcCount" and "10SatelliteName1" to "10SatelliteName4".
                    string prefix = SelectedDeviceIndex.ToString() + SelectedTunerIndex.ToString();
                    // A count that was never stored reads as 0.
                    cbDiseqc.SelectedIndex = Convert.ToInt32(regKey.GetValue(prefix + "DiseqcCount", 0));
                    // The selection handler is called directly because setting SelectedIndex to
                    // the value it already has raises no SelectionChanged event. It runs with null
                    // arguments.
                    cbDiseqc_SelectionChanged(null, null);
                    // Each satellite checkbox shows its slot number and then the stored name, or a
                    // row of dashes when no name was stored for this device and tuner.
                    cbFirstSatellite.Content = "1: " + Convert.ToString(regKey.GetValue(prefix + "SatelliteName1", "------------- "));
                    cbSecondSatellite.Content = "2: " + Convert.ToString(regKey.GetValue(prefix + "SatelliteName2", "------------- "));
                    cbThirdSatellite.Content = "3: " + Convert.ToString(regKey.GetValue(prefix + "SatelliteName3", "------------- "));
                    cbFourthSatellite.Content = "4: " + Convert.ToString(regKey.GetValue(prefix + "SatelliteName4", "------------- "));
                }
            }
            else if (source.Contains(Utility.GetLanuageString("CaptureDevice", "Capture Device")))
            {
                // A capture device has no channels to scan: its step holds the AV standards.
                grAV.Visibility = Visibility.Visible;
                // The capture-device step offers only its back button; there is no next or scan
                // button.
                btInputTypeBack.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Input-type step -> country step (analog) or scan step (ATSC; "Advance Option" shows the
        /// modulation choices), as in OEMSetupForm.
        /// </summary>
        private void btInputType_Click(object sender, RoutedEventArgs e)
        {
            // With no input type chosen, the wizard stays on this step.
            if (cbInputType.SelectedIndex == -1)
            {
                return;
            }

            // The branch is chosen again from the source text. btSource_Click has already made
            // sure a source is selected, so SelectedIndex is not -1 here.
            if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("Analog", "Analog")))
            {
                cbCountry.Items.Clear();
                // The analog country list is built only after the input type is chosen. The scan
                // button then appears beside it.
                GetAnalogCountryList();

                cbInputType.Visibility = Visibility.Hidden;
                lbInputType.Visibility = Visibility.Hidden;
                btInputType.Visibility = Visibility.Hidden;
                cbCountry.Visibility = Visibility.Visible;
                lbCountry.Visibility = Visibility.Visible;
                btScanNow.Visibility = Visibility.Visible;
                btCountryBack.Visibility = Visibility.Visible;
                cbSkipTestChannel.Visibility = Visibility.Hidden;
                cbSkipScramble.Visibility = Visibility.Hidden;
            }
            else if (cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("ATSC", "ATSC")))
            {
                // ATSC skips the country step. The default-table button, shown by
                // cbInputType_SelectionChanged, is hidden again once the scan step is reached.
                btDefaultTable.Visibility = Visibility.Hidden;
                cbSkipTestChannel.Visibility = Visibility.Hidden;
                cbSkipScramble.Visibility = Visibility.Hidden;
                cbInputType.Visibility = Visibility.Hidden;
                lbInputType.Visibility = Visibility.Hidden;
                btInputType.Visibility = Visibility.Hidden;
                cbCountry.Visibility = Visibility.Hidden;
                btScanNow.Visibility = Visibility.Visible;
                btCountryBack.Visibility = Visibility.Visible;

                // Index 3 is "Advance Option", added last in btSource_Click.
                if (cbInputType.SelectedIndex == 3)
                {
                    // The advanced option replaces the country list with the antenna, 8VSB and
                    // three QAM checkboxes.
                    cbCountry.Items.Clear();
                    cbAntenna.Visibility = Visibility.Visible;
                    cb8VSB.Visibility = Visibility.Visible;
                    cbQAMSTD.Visibility = Visibility.Visible;
                    cbQAMHRC.Visibility = Visibility.Visible;
                    cbQAMIRC.Visibility = Visibility.Visible;
                    lbAdvOption.Visibility = Visibility.Visible;
                }
                else
                {
                    lbCountry.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// The ATSC default table folder is named by the input-type text itself.
        /// </summary>
        private void cbInputType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This acts only for ATSC sources and only while an input type is selected.
            // SelectedValue is null right after the list is cleared in btSource_Click, and this
            // check skips that moment.
            if (cbSource.SelectedIndex != -1 && cbSource.Items[cbSource.SelectedIndex].ToString().Contains(Utility.GetLanuageString("ATSC", "ATSC")) && (cbInputType.SelectedValue != null))
            {
                // The path is built from the program folder. For example, choosing "Cable" checks
                // StartupPath\ChannelTable\ATSC\Cable\Default.tbl, and the default-table button
                // appears only when that file exists.
                if (File.Exists(System.Windows.Forms.Application.StartupPath + @"\ChannelTable\ATSC\" + cbInputType.SelectedValue.ToString() + @"\Default.tbl"))
                {
                    btDefaultTable.Visibility = Visibility.Visible;
                }
                else
                {
                    btDefaultTable.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// The checkbox state is saved through Wizard each time it changes, including changes made
        /// in code by btSource_Click.
        /// </summary>
        private void cbCheckLock_Checked(object sender, RoutedEventArgs e)
        {
            Wizard.SaveCheckLock(true);
        }

        private void cbCheckLock_Unchecked(object sender, RoutedEventArgs e)
        {
            Wizard.SaveCheckLock(false);
        }

        private void cbCompositeStandard_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Each AV standard is stored as its list position under its own name. An unselected
            // list stores -1.
            Wizard.SaveAVStandard("CompositeStandard", cbCompositeStandard.SelectedIndex);
        }

        private void cbSVideoStandard_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Wizard.SaveAVStandard("SVideoStandard", cbSVideoStandard.SelectedIndex);
        }

        private void cbYpbprStandard_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Wizard.SaveAVStandard("YpbprStandard", cbYpbprStandard.SelectedIndex);
        }

        /// <summary>Oscillator and switch frequencies are whole MHz numbers (-1 = none).</summary>
        private void tbLowOscillator_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // PreviewKeyDown runs before the text box handles the key. Marking non-number keys as
            // handled keeps them out of the text.
            e.Handled = !Wizard.IsNumberKey(e.Key);
        }

        private void tbHighOscillator_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = !Wizard.IsNumberKey(e.Key);
        }

        private void tbLNBSwitch_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = !Wizard.IsNumberKey(e.Key);
        }

        /// <summary>Elapsed time of the analog scan (the other scans count from ScanTime).</summary>
        private void CountScanTime_Tick(object sender, EventArgs e)
        {
            // Each tick adds exactly one second, so PassTime matches the real elapsed time only
            // while the timer's interval is one second.
            PassTime = PassTime.Add(new TimeSpan(0, 0, 1));
        }

        #endregion

        #region UI page

        /// <summary>
        /// The panel reads "Transparent" when it starts; the level slider is only offered while
        /// transparency is on.
        /// </summary>
        private void cbTransparent_Checked(object sender, RoutedEventArgs e)
        {
            SetTransparent(true);
        }

        private void cbTransparent_Unchecked(object sender, RoutedEventArgs e)
        {
            SetTransparent(false);
        }

        private void SetTransparent(bool value)
        {
            // The registry value and MainPanel.isTranspatent change only when the key opens. The
            // level controls are enabled or disabled in every case.
            RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (key != null)
            {
                key.SetValue("Transparent", value);
                InitWindow.MainPanel.isTranspatent = value;
            }
            lbTransparentlevel.IsEnabled = value;
            sliTransparentlevel.IsEnabled = value;
        }

        private void cbColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the selection raises this event with index -1, and that is ignored.
            if (cbColor.SelectedIndex == -1)
                return;
            RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (key != null)
            {
                // The item's position is stored, not a color, while the live color comes from the
                // item's own Foreground brush. Reordering the list's items would change what
                // stored indices mean.
                key.SetValue("PanelFontColor", cbColor.SelectedIndex);
                InitWindow.MainPanel.FormColor = ((ComboBoxItem)cbColor.SelectedItem).Foreground;
            }
        }

        /// <summary>The setup windows take MainPanel.BackgroundColor as their background.</summary>
        private void cbBackgroundColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbBackgroundColor.SelectedIndex == -1)
                return;
            RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (key != null)
            {
                key.SetValue("PanelColor", cbBackgroundColor.SelectedIndex);
                // The brush is taken from the item's Background, unlike the font color list, which
                // uses Foreground.
                InitWindow.MainPanel.BackgroundColor = ((ComboBoxItem)cbBackgroundColor.SelectedItem).Background;
            }
        }

        /// <summary>Viewers opened from now on take MainPanel.BorderSize as their border width.</summary>
        private void sliBorderSize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The border width follows the slider at once while dragging. Convert.ToInt32 rounds
            // halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
            InitWindow.MainPanel.BorderSize = Convert.ToInt32(sliBorderSize.Value);
        }

        /// <summary>
        /// The border width is stored only when the slider loses focus, not on every value change.
        /// </summary>
        private void sliBorderSize_LostFocus(object sender, RoutedEventArgs e)
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (key != null)
            {
                key.SetValue("BorderSize", Convert.ToInt32(sliBorderSize.Value));
            }
        }

        private void sliTransparentlevel_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The slider value is a percentage: 80 gives an opacity of 0.8. While transparency is
            // off, the window's opacity is left unchanged.
            if (InitWindow.MainPanel.isTranspatent)
                InitWindow.StartForm.Opacity = sliTransparentlevel.Value / 100;
        }

        /// <summary>
        /// The level is stored when the slider releases the mouse, which is when a drag ends,
        /// rather than on every step of the drag.
        /// </summary>
        private void sliTransparentlevel_LostMouseCapture(object sender, MouseEventArgs e)
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (key != null)
            {
                key.SetValue("TransparentLevel", Convert.ToInt32(sliTransparentlevel.Value));
            }
        }

        private void sliPanelSize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The same factor scales both axes, so 1.25 enlarges the panel by 25 percent. A
            // LayoutTransform makes the surrounding layout make room for the new size.
            InitWindow.StartForm.grBase.LayoutTransform = new ScaleTransform(sliPanelSize.Value, sliPanelSize.Value);
        }

        /// <summary>Stored with a '.' decimal point, as the constructor reads it back.</summary>
        private void sliPanelSize_LostMouseCapture(object sender, MouseEventArgs e)
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (key != null)
            {
                // The invariant culture writes 1.25 as "1.25" even where the user's culture would
                // write "1,25".
                key.SetValue("PanelSize", sliPanelSize.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// The skin is the chosen folder under UI; the panel reads "UIFolder" when it starts and the
        /// buttons load their pictures from InitWindow.UIFolder.
        /// </summary>
        private void cbChangeThtme_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbChangeThtme.SelectedIndex == -1)
                return;
            // The folder is the item's text with a backslash added; "Blue" becomes "Blue\".
            string folder = ((ComboBoxItem)cbChangeThtme.SelectedItem).Content.ToString() + "\\";
            RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (key != null)
            {
                key.SetValue("UIFolder", folder);
                InitWindow.UIFolder = folder;
                InitWindow.BackgroundSkin = folder + "\\Background.png";
                InitWindow.FunctionPanelSkin = folder + "\\FunctionPanel.png";
                // A custom background, when checked, stays in place. Only the skin paths change,
                // ready for when it is unchecked.
                if (cbBackground.IsChecked != true)
                    SetPanelBackground(InitWindow.BackgroundSkin);
            }
        }

        private void cbBackground_Checked(object sender, RoutedEventArgs e)
        {
            // Enabling the custom background stores the flag and applies the saved path. If that
            // file does not exist, the current image stays.
            tbBackgroundPath.IsEnabled = true;
            btBackground.IsEnabled = true;
            RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (key != null)
            {
                key.SetValue("CustomBackground", true);
            }
            if (File.Exists(tbBackgroundPath.Text))
                SetPanelBackground(tbBackgroundPath.Text);
        }

        private void cbBackground_Unchecked(object sender, RoutedEventArgs e)
        {
            // Turning the custom background off keeps the stored path for later and shows the
            // skin's background again.
            tbBackgroundPath.IsEnabled = false;
            btBackground.IsEnabled = false;
            RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (key != null)
            {
                key.SetValue("CustomBackground", false);
            }
            SetPanelBackground(InitWindow.BackgroundSkin);
        }

        private void btBackground_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Filter = "Image files (*.png;*.jpg;*.bmp)|*.png;*.jpg;*.bmp";
            // The dialog opens in MainPanel.PictureFolder. Cancelling changes nothing: no path is
            // stored and no image is loaded.
            openFileDialog.InitialDirectory = InitWindow.MainPanel.PictureFolder;
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                tbBackgroundPath.Text = openFileDialog.FileName;
                RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (key != null)
                {
                    key.SetValue("CustomBackgroundPath", tbBackgroundPath.Text);
                }
                SetPanelBackground(tbBackgroundPath.Text);
            }
        }

        private void SetPanelBackground(string file)
        {
            try
            {
                // Parsing the path as an absolute Uri, or loading the image, can throw. Any
                // exception is written to the panel's error log and the previous image stays.
                InitWindow.StartForm.imBackground.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(file, UriKind.Absolute));
            }
            catch (Exception ex)
            {
                InitWindow.MainPanel.WriteErrorMessage("Panel background error: " + ex.Message);
            }
        }

        /// <summary>
        /// The language is kept as "Language" (Utility.GetLanguage reads it) and every panel
        /// window takes its texts again. Changes made while the list is filled are not the user's.
        /// </summary>
        private void cbMultiLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A -1 index also occurs when the selection is cleared, and it is skipped.
            if (nochange || cbMultiLanguage.SelectedIndex == -1)
                return;
            RegistryKey key = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (key != null)
            {
                // The language is stored by its displayed text, not its list position.
                // ResetLanguage on the start window is then called so it takes the new texts.
                key.SetValue("Language", cbMultiLanguage.SelectedItem.ToString());
                InitWindow.MainPanel.Language = cbMultiLanguage.SelectedItem.ToString();
                InitWindow.StartForm.ResetLanguage();
            }
        }

        #endregion

        public void ResetLanguage()
        {
            // Every caption on every page is set again from the language strings, so calling this
            // after a language change updates the window in place. Chained assignments give
            // several controls one shared lookup.
            Title = Utility.GetLanuageString("Setup", "Setup");
            tbSleep.Text = Utility.GetLanuageString("SleepTimer", "Sleep Timer");
            tbAnalogSetting.Text = Utility.GetLanuageString("AnalogSetting", "Analog Setting");
            tbMarquee.Text = Utility.GetLanuageString("Marquee", "Marquee");
            tbUpdate.Text = Utility.GetLanuageString("Update", "Update");
            tbSnapshot.Text = Utility.GetLanuageString("Snapshot", "Snapshot");
            tbScan.Text = Utility.GetLanuageString("Scan", "Scan");
            tbUI.Text = Utility.GetLanuageString("UI", "UI");
            tbOther.Text = Utility.GetLanuageString("Other", "Other");
            tbMultiView.Text = Utility.GetLanuageString("MultiView", "Multi View");
            btOK.Content = btDiseqcOK.Content = Utility.GetLanuageString("OK", "OK");
            btCancel.Content = btDiseqcCancel.Content = Utility.GetLanuageString("Cancel", "Cancel");
            btApply.Content = Utility.GetLanuageString("Apply", "Apply");

            lbMin.Content = Utility.GetLanuageString("Minute", "Min(s)");
            rLogOff.Content = Utility.GetLanuageString("LogOff", "Log Off");
            rReboot.Content = Utility.GetLanuageString("Reboot", "Reboot");
            rShutdown.Content = Utility.GetLanuageString("Shutdown", "Shut Down");
            rHibernate.Content = Utility.GetLanuageString("Hibernate", "Hibernate");
            rCloseAP.Content = Utility.GetLanuageString("CloseAP", "Close TiVme");
            btPower.Content = Utility.GetLanuageString("Start", "Start");
            btCancelSleep.Content = Utility.GetLanuageString("Cancel", "Cancel");

            cbRepeatCount.Content = Utility.GetLanuageString("RepeatForever", "Repeat Forever");
            lbRepeatCountValueUnit.Content = Utility.GetLanuageString("Times", "Time(s)");
            lbDistance.Content = Utility.GetLanuageString("MarqueeDistance", "Move Distance");
            lbDistanceValueUnit.Content = Utility.GetLanuageString("Pixel", "Pixel(s)");
            lbMoveInterval.Content = Utility.GetLanuageString("MarqueeMoveInterval", "Move Interval");
            lbMoveIntervalValueUnit.Content = Utility.GetLanuageString("MilliSecond", "ms");
            lbNextInterval.Content = Utility.GetLanuageString("MarqueeNextInterval", "Next Interval");
            lbNextInteralValueUnit.Content = Utility.GetLanuageString("Second", "Sec(s)");
            lbMarqueeContent.Content = Utility.GetLanuageString("MarqueeContent", "Marquee Content");
            rbInputText.Content = Utility.GetLanuageString("InputText", "Input Text");
            rbSelectFile.Content = Utility.GetLanuageString("SelectTextFile", "Select Text File");
            btApplyText.Content = Utility.GetLanuageString("Apply", "Apply");
            btSelectTextFile.Content = Utility.GetLanuageString("Browse", "Browse");
            btStartMarquee.Content = Utility.GetLanuageString("Start", "Start");

            lbDenoiselevel.Content = Utility.GetLanuageString("DenoiseLevel", "Denoise Level");
            cbAdvDenoise.Content = Utility.GetLanuageString("AdvDenoise", "Advanced Denoise");
            lbAnalogAudioOutput.Content = Utility.GetLanuageString("AudioOutput", "Audio Output");

            lbMultiLnaguage.Content = Utility.GetLanuageString("Language", "Language");
            tbEnableDEfaultSource.Text = Utility.GetLanuageString("EnableDefaultSource", "Open the last source when the program starts");
            lbBoss.Content = Utility.GetLanuageString("BossKey", "Boss Key");
            btRM.Content = Utility.GetLanuageString("RemoteMapping", "Remote Mapping");
            lbMinKey.Content = Utility.GetLanuageString("MinimizeKey", "Minimize");
            lbRestoreKey.Content = Utility.GetLanuageString("RestoreKey", "Restore");
            lbTimeZone.Content = Utility.GetLanuageString("TimeZone", "Time Zone");

            cbAutoUpdate.Content = Utility.GetLanuageString("AutoUpdate", "Auto Update");
            btUpdateCheck.Content = Utility.GetLanuageString("Check", "Check");
            btUpdateStart.Content = Utility.GetLanuageString("Start", "Start");
            btUpdatePause.Content = Utility.GetLanuageString("Pause", "Pause");
            btUpdateAbort.Content = Utility.GetLanuageString("Abort", "Abort");
            lbStatus.Content = Utility.GetLanuageString("Status", "Status");
            lbDownloaded.Content = Utility.GetLanuageString("Downloaded", "Downloaded");

            lbDevice.Content = Utility.GetLanuageString("Device", "Device");
            lbSource.Content = Utility.GetLanuageString("Source", "Source");
            lbInputType.Content = Utility.GetLanuageString("InputType", "Input Type");
            lbCountry.Content = Utility.GetLanuageString("Country", "Country");
            btDevice.Content = btSource.Content = btInputType.Content = Utility.GetLanuageString("Next", "Next");
            btSourceBack.Content = btInputTypeBack.Content = btCountryBack.Content = Utility.GetLanuageString("Back", "Back");
            btDefaultTable.Content = Utility.GetLanuageString("DefaultTable", "Default Table");
            btScanNow.Content = Utility.GetLanuageString("Scan", "Scan");
            lbSymbolRate.Content = Utility.GetLanuageString("SymbolRate", "Symbol Rate");
            cbCheckLock.Content = Utility.GetLanuageString("CheckLock", "Check Lock");
            cbSkipTestChannel.Content = Utility.GetLanuageString("SkipTestChannel", "Skip Test Channel");
            cbSkipScramble.Content = Utility.GetLanuageString("SkipScramble", "Skip Scrambled Channel");
            lbAdvOption.Content = Utility.GetLanuageString("AdvanceOption", "Advance Option");
            cbAntenna.Content = Utility.GetLanuageString("Antenna", "Antenna");
            // The modulation names, the ">>" buttons and "POP" or "PIP" are set as fixed text and
            // never looked up.
            cb8VSB.Content = "Cable 8VSB";
            cbQAMSTD.Content = "QAM STD";
            cbQAMHRC.Content = "QAM HRC";
            cbQAMIRC.Content = "QAM IRC";
            lbCompositeStandard.Content = Utility.GetLanuageString("CompositeStandard", "Composite Standard");
            lbSVideoStandard.Content = Utility.GetLanuageString("SVideoStandard", "S-Video Standard");
            lbYpbprStandard.Content = Utility.GetLanuageString("YpbprStandard", "YPbPr Standard");
            lbDiseqcCount.Content = Utility.GetLanuageString("DiseqcCount", "Count of DiSEqC");
            lbSatelliteName.Content = Utility.GetLanuageString("Satellite", "Satellite");
            lbSelectLNB.Content = Utility.GetLanuageString("SelectLNB", "LNB Type");
            lbLowOscillator.Content = Utility.GetLanuageString("LowOscillator", "Low Oscillator");
            lbHighOscillator.Content = Utility.GetLanuageString("HighOscillator", "High Oscillator");
            lbLNBSwitch.Content = Utility.GetLanuageString("LNBSwitch", "LNB Switch");
            btFirstSatellite.Content = btSecondSatellite.Content = btThirdSatellite.Content = btFourthSatellite.Content = ">>";

            cbTransparent.Content = Utility.GetLanuageString("Transparent", "Transparent");
            lbColor.Content = Utility.GetLanuageString("FontColor", "Font Color");
            lbBackgroundColor.Content = Utility.GetLanuageString("BackgroundColor", "Background Color");
            lbBorderSize.Content = Utility.GetLanuageString("BorderSize", "Border Size");
            lbTransparentlevel.Content = Utility.GetLanuageString("TransparentLevel", "Transparent Level");
            lbChangeTheme.Content = Utility.GetLanuageString("ChangeTheme", "Skin");
            cbBackground.Content = Utility.GetLanuageString("CustomBackground", "Custom Background");
            lbPanelSize.Content = Utility.GetLanuageString("PanelSize", "Panel Size");

            lbMultiView.Content = Utility.GetLanuageString("MultiView", "Multi View");
            lbDefaultMVnumber.Content = Utility.GetLanuageString("DefaultMVNumber", "Count of views");
            lbModeMV.Content = lbModeTW.Content = Utility.GetLanuageString("Mode", "Mode");
            rbMVPOP.Content = rbTWPOP.Content = "POP";
            rbMVPIP.Content = rbTWPIP.Content = "PIP";
            lbTVWall.Content = Utility.GetLanuageString("TVWall", "TV Wall");
            lbDefaultTWnumber.Content = Utility.GetLanuageString("DefaultTWNumber", "Count of views");
        }
    }
}
