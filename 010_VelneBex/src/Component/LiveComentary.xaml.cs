/*
 * Shows and edits the live-commentary audio settings: the capture device, its mix ratio and
 * whether the audio mixer is enabled. State lives both in shared fields on InitWindow.MainPanel
 * and under the current user's registry key. The constructor reads MicName and MicRatio from the
 * registry into the shared fields, then fills the controls from those fields. The slider and combo
 * handlers change the shared fields on every change but write to the registry only while the mixer
 * is enabled. Checking the box writes both values at once.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Win32;

namespace VelneBex.Component
{
    /// <summary>
    /// LiveComentary.xaml 的互動邏輯
    /// </summary>
    public partial class LiveComentary : UserControl
    {
        public int selectIndex = 0;


        public LiveComentary()
        {
            InitializeComponent();


            RegistryKey regUser = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            // Missing registry values fall back to the device name "None" and a ratio of 50.
            InitWindow.MainPanel.micName = (string)regUser.GetValue("MicName", "None");
            InitWindow.MainPanel.micRatio = (Int32)regUser.GetValue("MicRatio", 50);
            RatioSlider.Value = Convert.ToDouble(InitWindow.MainPanel.micRatio);
            loadAudioDeviceItems();
            // The checkbox mirrors the shared enable flag rather than a registry value.
            if (InitWindow.MainPanel.audioDeviceEnableFlag == true)
            {
                cbEnableAudioMixer.IsChecked = true;
            }
            else
            {
                cbEnableAudioMixer.IsChecked = false;
            }

            ResetLanguage();
            ChangeFontSize();
        }

        private void ChangeFontSize()
        {
            cbEnableAudioMixer.FontSize = 12;
            lbRecordingVolume.FontSize = 12;
            lbRecordingDevice.FontSize = 12;
            lbSourceAudio.FontSize = 12;
            lbRecordingDevice2.FontSize = 12;
            AudioDeviceCombobox.FontSize = 12;

        }

        public void ResetLanguage()
        {
            cbEnableAudioMixer.Content = TalviVelUtility.Utility.GetLanuageString("EnableAudioMixer", "Enable Audio Mixer");
            lbRecordingVolume.Content = TalviVelUtility.Utility.GetLanuageString("RecordingVolume", "Recording Volume");
            lbRecordingDevice.Content = TalviVelUtility.Utility.GetLanuageString("RecordingDevice", "Recording Device");
            lbSourceAudio.Content = TalviVelUtility.Utility.GetLanuageString("SourceAudio", "Source Audio");
            lbRecordingDevice2.Content = TalviVelUtility.Utility.GetLanuageString("RecordingDevice", "Recording Device");
        }

        /// <summary>
        /// Always returns true; the caller gets no other result.
        /// </summary>
        public bool setCheckBox(bool value)
        {

            cbEnableAudioMixer.IsChecked = value;
            return true;
        }

        /// <summary>
        /// Appends one combo item per capture name, in index order, up to audioCaptureCounts. If
        /// several names equal micName, the last match stays selected. If none match, the selection
        /// is left unchanged.
        /// </summary>
        private void loadAudioDeviceItems()
        {
            for (int i = 0; i < InitWindow.MainPanel.audioCaptureCounts; i++)
            {
                AudioDeviceCombobox.Items.Add(InitWindow.MainPanel.audioCaptureName[i]);
                if (InitWindow.MainPanel.audioCaptureName[i] == InitWindow.MainPanel.micName)
                {
                    AudioDeviceCombobox.SelectedIndex = i;
                }
            }
        }

        private void RatioSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Convert.ToInt32 rounds half to even, so a slider value of 50.5 is stored as 50.
            InitWindow.MainPanel.micRatio = Convert.ToInt32(RatioSlider.Value);
            if (InitWindow.MainPanel.audioDeviceEnableFlag == true)
            {
                Microsoft.Win32.RegistryKey regUser = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                regUser.SetValue("MicRatio", InitWindow.MainPanel.micRatio);
            }
        }

        private void AudioDeviceCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            InitWindow.MainPanel.micName = (string)AudioDeviceCombobox.Items[AudioDeviceCombobox.SelectedIndex];
            if (InitWindow.MainPanel.audioDeviceEnableFlag == true)
            {
                Microsoft.Win32.RegistryKey regUser = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                regUser.SetValue("MicName", InitWindow.MainPanel.micName);
                // selectAudioIndex follows the combo only while the mixer is enabled.
                InitWindow.MainPanel.selectAudioIndex = AudioDeviceCombobox.SelectedIndex;
            }
        }

        private void checkBox1_Checked(object sender, RoutedEventArgs e)
        {
            if (InitWindow.MainPanel.audioCaptureCounts == 0)
            {
                loadAudioDeviceItems();
            }
            // Both values are saved on enabling, so a device or ratio chosen while the mixer was
            // disabled is persisted now.
            Microsoft.Win32.RegistryKey regUser = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            regUser.SetValue("MicName", InitWindow.MainPanel.micName);
            regUser.SetValue("MicRatio", InitWindow.MainPanel.micRatio);
            InitWindow.MainPanel.audioDeviceEnableFlag = true;
            InitWindow.MainPanel.selectAudioIndex = AudioDeviceCombobox.SelectedIndex;
        }

        private void checkBox1_Unchecked(object sender, RoutedEventArgs e)
        {
            InitWindow.MainPanel.audioDeviceEnableFlag = false;
            // Disabling stores 999 instead of a combo index.
            InitWindow.MainPanel.selectAudioIndex = 999;
        }
    }
}
