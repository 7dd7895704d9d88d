/*
 * Implements a small draggable pop-up window with a single "save time shifting file" checkbox.
 * Each focused tuner kind keeps its own choice as a value under InitWindow.RegKey in the current
 * user's registry. When the window's grid becomes visible, the checkbox is reloaded from the
 * registry entry for the tuner kind that has focus. Checking or unchecking writes the box's state
 * both to that registry entry and to the focused form's isSaveTSFile, which the time-shifting
 * button later passes to StopTS. The window hides itself when it loses activation.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;

namespace VelneBex
{
    /// <summary>
    /// TimeShiftingSetupForm.xaml 的互動邏輯
    /// </summary>
    public partial class TimeShiftingSetupForm : Window
    {
        public TimeShiftingSetupForm()
        {
            InitializeComponent();
            // Hiding on deactivation makes the window close as soon as the user clicks anywhere
            // else. Because it is only hidden, the owner can show it again.
            Deactivated += new EventHandler(TimeShiftingSetupForm_Deactivated);
            MouseDown += new MouseButtonEventHandler(TimeShiftingSetupForm_MouseDown);
            grBase.IsVisibleChanged += new DependencyPropertyChangedEventHandler(grBase_IsVisibleChanged);

            // Both events go to handlers with the same body, and each writes the current
            // IsChecked. Either direction of change therefore saves and applies the new state.
            cbSaveTSFile.Checked += new RoutedEventHandler(cbSaveTSFile_Checked);
            cbSaveTSFile.Unchecked += new RoutedEventHandler(cbSaveTSFile_Unchecked);

            ChangeFontSize();
        }

        void ChangeFontSize()
        {
            cbSaveTSFile.FontSize = 14;
        }

        /// <summary>
        /// This runs whenever the grid's visibility changes, which includes each time the window is
        /// shown. The checkbox is reloaded only on the change to Visible, so it matches the
        /// currently focused tuner each time the window opens.
        /// </summary>
        void grBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (grBase.Visibility == System.Windows.Visibility.Visible)
            {
                // The key is opened writable even though this handler only reads from it. If the
                // key does not exist, OpenSubKey returns null and the checkbox keeps its previous
                // state.
                RegistryKey reg = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                if (reg != null)
                {
                    if (InitWindow.MainPanel.FocusDeviceID != -1)
                    {
                        // The first focus ID that is not -1 picks the value name, in the order A,
                        // Capture, F, D, T, C, S. A missing value reads as false. Setting
                        // IsChecked here raises Checked or Unchecked when the state changes, which
                        // also copies the loaded value onto the focused form's isSaveTSFile.
                        if (InitWindow.MainPanel.FocusAtunerID != -1)
                        {
                            cbSaveTSFile.IsChecked = Convert.ToBoolean(reg.GetValue("ASaveTSFile", false));
                        }
                        else if (InitWindow.MainPanel.FocusCaptureID != -1)
                        {
                            // Capture focus reads the same ASaveTSFile value as the A tuner, so
                            // both kinds share one saved choice.
                            cbSaveTSFile.IsChecked = Convert.ToBoolean(reg.GetValue("ASaveTSFile", false));
                        }                        
                        else if (InitWindow.MainPanel.FocusFtunerID != -1)
                        {
                            cbSaveTSFile.IsChecked = Convert.ToBoolean(reg.GetValue("FSaveTSFile", false));
                        }
                        else if (InitWindow.MainPanel.FocusDtunerID != -1)
                        {
                            cbSaveTSFile.IsChecked = Convert.ToBoolean(reg.GetValue("DSaveTSFile", false));
                        }
                        else if (InitWindow.MainPanel.FocusTtunerID != -1)
                        {
                            cbSaveTSFile.IsChecked = Convert.ToBoolean(reg.GetValue("TSaveTSFile", false));
                        }
                        else if (InitWindow.MainPanel.FocusCtunerID != -1)
                        {
                            // C tuner focus uses the DSaveTSFile value, so it shares its saved
                            // choice with D tuners.
                            cbSaveTSFile.IsChecked = Convert.ToBoolean(reg.GetValue("DSaveTSFile", false));
                        }
                        else if (InitWindow.MainPanel.FocusStunerID != -1)
                        {
                            cbSaveTSFile.IsChecked = Convert.ToBoolean(reg.GetValue("SSaveTSFile", false));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Nothing is saved or applied when the registry key is missing or no device has focus
        /// (FocusDeviceID is -1).
        /// </summary>
        void cbSaveTSFile_Unchecked(object sender, RoutedEventArgs e)
        {
            RegistryKey reg = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (reg != null)
            {
                if (InitWindow.MainPanel.FocusDeviceID != -1)
                {
                    if (InitWindow.MainPanel.FocusAtunerID != -1)
                    {
                        // The boxed bool is written as a registry string such as True or False,
                        // which Convert.ToBoolean reads back when the window is next shown. The
                        // same value is then set on the focused form so it takes effect without a
                        // registry read.
                        reg.SetValue("ASaveTSFile", cbSaveTSFile.IsChecked);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isSaveTSFile = (Boolean)cbSaveTSFile.IsChecked;
                    }
                    else if (InitWindow.MainPanel.FocusCaptureID != -1)
                    {
                        reg.SetValue("ASaveTSFile", cbSaveTSFile.IsChecked);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].isSaveTSFile = (Boolean)cbSaveTSFile.IsChecked;
                    }
                   
                    else if (InitWindow.MainPanel.FocusFtunerID != -1)
                    {
                        reg.SetValue("FSaveTSFile", cbSaveTSFile.IsChecked);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].isSaveTSFile = (Boolean)cbSaveTSFile.IsChecked;
                    }
                    else if (InitWindow.MainPanel.FocusDtunerID != -1)
                    {
                        reg.SetValue("DSaveTSFile", cbSaveTSFile.IsChecked);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].isSaveTSFile = (Boolean)cbSaveTSFile.IsChecked;
                    }
                    else if (InitWindow.MainPanel.FocusTtunerID != -1)
                    {
                        reg.SetValue("TSaveTSFile", cbSaveTSFile.IsChecked);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].isSaveTSFile = (Boolean)cbSaveTSFile.IsChecked;
                    }
                    else if (InitWindow.MainPanel.FocusCtunerID != -1)
                    {
                        reg.SetValue("DSaveTSFile", cbSaveTSFile.IsChecked);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].isSaveTSFile = (Boolean)cbSaveTSFile.IsChecked;
                    }
                    else if (InitWindow.MainPanel.FocusStunerID != -1)
                    {
                        reg.SetValue("SSaveTSFile", cbSaveTSFile.IsChecked);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].isSaveTSFile = (Boolean)cbSaveTSFile.IsChecked;
                    }
                }
            }
        }

        /// <summary>
        /// This handler has the same body as the Unchecked handler, so the same tuner order and
        /// shared value names apply.
        /// </summary>
        void cbSaveTSFile_Checked(object sender, RoutedEventArgs e)
        {
            RegistryKey reg = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (reg != null)
            {
                if (InitWindow.MainPanel.FocusDeviceID != -1)
                {
                    if (InitWindow.MainPanel.FocusAtunerID != -1)
                    {
                        reg.SetValue("ASaveTSFile", cbSaveTSFile.IsChecked);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].isSaveTSFile = (Boolean)cbSaveTSFile.IsChecked;
                    }
                    else if (InitWindow.MainPanel.FocusCaptureID != -1)
                    {
                        reg.SetValue("ASaveTSFile", cbSaveTSFile.IsChecked);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].isSaveTSFile = (Boolean)cbSaveTSFile.IsChecked;
                    }
                    else if (InitWindow.MainPanel.FocusFtunerID != -1)
                    {
                        reg.SetValue("FSaveTSFile", cbSaveTSFile.IsChecked);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].FMForm[InitWindow.MainPanel.FocusFtunerID].isSaveTSFile = (Boolean)cbSaveTSFile.IsChecked;
                    }
                    else if (InitWindow.MainPanel.FocusDtunerID != -1)
                    {
                        reg.SetValue("DSaveTSFile", cbSaveTSFile.IsChecked);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].isSaveTSFile = (Boolean)cbSaveTSFile.IsChecked;
                    }
                    else if (InitWindow.MainPanel.FocusTtunerID != -1)
                    {
                        reg.SetValue("TSaveTSFile", cbSaveTSFile.IsChecked);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATSCForm[InitWindow.MainPanel.FocusTtunerID].isSaveTSFile = (Boolean)cbSaveTSFile.IsChecked;
                    }
                    else if (InitWindow.MainPanel.FocusCtunerID != -1)
                    {
                        reg.SetValue("DSaveTSFile", cbSaveTSFile.IsChecked);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].isSaveTSFile = (Boolean)cbSaveTSFile.IsChecked;
                    }
                    else if (InitWindow.MainPanel.FocusStunerID != -1)
                    {
                        reg.SetValue("SSaveTSFile", cbSaveTSFile.IsChecked);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].isSaveTSFile = (Boolean)cbSaveTSFile.IsChecked;
                    }
                }
            }
        }

        /// <summary>
        /// The window is borderless, so pressing the left button anywhere on it drags the window.
        /// DragMove is called only while the left button is down.
        /// </summary>
        void TimeShiftingSetupForm_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        void TimeShiftingSetupForm_Deactivated(object sender, EventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// Only the checkbox text is localised here. Right-to-left layout is set on this window by
        /// the TimeShifting control's ResetLanguage.
        /// </summary>
        public void ResetLanguage()
        {
            cbSaveTSFile.Content = TalviVelUtility.Utility.GetLanuageString("SaveTSFile", "Save time shifting File");            
        }
    }
}
