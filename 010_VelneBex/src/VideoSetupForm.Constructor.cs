/*
 * Sets up the video settings window and keeps its controls in step with flags on
 * InitWindow.MainPanel and values under the user registry key InitWindow.RegKey. The constructor
 * wires the UI events, loads the DxVA checkbox state, and hides controls by device mode. It then
 * sizes fonts, lays out the color slider rows and sets up the hardware acceleration checkbox, in
 * that order. Two selection handlers write their choices back to the same registry key. The
 * preview size handler also pushes the chosen resolution to the focused capture device, and the
 * display mode handler switches slider editing on or off before applying the chosen mode.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Forms;
using TalviVel.GC.AnalogType;
using TalviVelUtility;
using Registry = Microsoft.Win32.Registry;
using RegistryKey = Microsoft.Win32.RegistryKey;

namespace VelneBex
{
    /// <summary>
    /// Video Setup Menu
    /// </summary>
    public partial class VideoSetupForm : Window
    {
        /// <summary>
        /// Becomes true only as the constructor's last step, so it stays false while every earlier
        /// setup step runs.
        /// </summary>
        private bool initialFlag;
        
        public VideoSetupForm()
        {
            // The named controls only exist after InitializeComponent, so it must run before any
            // handler is attached or any control is touched.
            InitializeComponent();
            Deactivated += VideoSetupForm_Deactivated;
            MouseDown += VideoSetupForm_MouseDown;
            grBase.IsVisibleChanged += grBase_IsVisibleChanged;
            cbDxVA.Click += cbDxVA_Click;
            //
            // add tv position event
            //
            lbTVTopAdd.MouseLeftButtonDown += new MouseButtonEventHandler(lbTVTopAdd_MouseLeftButtonDown);
            // Each of the eight position arrow labels gets its own handler, so every edge can be
            // moved in either direction on its own.
            lbTVTopMinus.MouseLeftButtonDown += new MouseButtonEventHandler(lbTVTopMinus_MouseLeftButtonDown);
            lbTVBottomAdd.MouseLeftButtonDown += new MouseButtonEventHandler(lbTVBottomAdd_MouseLeftButtonDown);
            lbTVBottomMinus.MouseLeftButtonDown += new MouseButtonEventHandler(lbTVBottomMinus_MouseLeftButtonDown);
            lbTVRightAdd.MouseLeftButtonDown += new MouseButtonEventHandler(lbTVRightAdd_MouseLeftButtonDown);
            lbTVRightMinus.MouseLeftButtonDown += new MouseButtonEventHandler(lbTVRightMinus_MouseLeftButtonDown);
            lbTVLeftAdd.MouseLeftButtonDown += new MouseButtonEventHandler(lbTVLeftAdd_MouseLeftButtonDown);
            lbTVLeftMinus.MouseLeftButtonDown += new MouseButtonEventHandler(lbTVLeftMinus_MouseLeftButtonDown);
            btRestTVPosition.Click += btRestTVPosition_Click;
            btApplyToAll.Click+=btApplyToAll_Click;
            cbVMRType.SelectionChanged += cbVMRType_SelectionChanged;
            cbDModeType.SelectionChanged += cbDModeType_SelectionChanged;
            cbPreviewSize.SelectionChanged += cbPreviewSize_SelectionChanged;
            
            // The key is opened writable. When it is missing, rk is null, and the DxVA checkbox
            // keeps the state it was given by InitializeComponent.
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);

            if (rk != null)
            {
                // A missing DxVA value falls back to false, so the checkbox starts unchecked.
                cbDxVA.IsChecked = Convert.ToBoolean(rk.GetValue("DxVA", false));
            }
            
            // OEM builds hide the whole TV position block and shrink grBase to 380 so that no gap
            // is left where it was.
            if (InitWindow.MainPanel.isOEM)
            {
                lbTVTopAdd.Visibility = Visibility.Collapsed;
                lbTVTopMinus.Visibility = Visibility.Collapsed;
                lbTVBottomAdd.Visibility = Visibility.Collapsed;
                lbTVBottomMinus.Visibility = Visibility.Collapsed;
                lbTVRightAdd.Visibility = Visibility.Collapsed;
                lbTVRightMinus.Visibility = Visibility.Collapsed;
                lbTVLeftAdd.Visibility = Visibility.Collapsed;
                lbTVLeftMinus.Visibility = Visibility.Collapsed;
                btRestTVPosition.Visibility = Visibility.Collapsed;
                lbTVPosition.Visibility = Visibility.Collapsed;
                raTV.Visibility = Visibility.Collapsed;
                grBase.Height = 380;
            }

            // USB mode and the HU347 and HU370 flags hide the VMR type selector.
            // SetHWCheckBoxStatus also hides it for UTH5x devices.
            if (InitWindow.MainPanel.isHSUsbmode || InitWindow.MainPanel.isHU347 || InitWindow.MainPanel.isHU370)
            {
                cbVMRType.Visibility = Visibility.Collapsed;
                lbVMRType.Visibility = Visibility.Collapsed;
            }
            
            // ChangeFontSize runs before the layout and checkbox steps, so text sizes are fixed
            // before rows are moved or shown.
            ChangeFontSize();
            // Must run after InitializeComponent, because it reads each color control's current
            // Margin and changes only its Top.
            SetAllColorEnable();
            SetHWCheckBoxStatus();

            // Apply-to-all is hidden in game mode, and the preview size handler acts only in game
            // mode.
            if (InitWindow.MainPanel.isGameMode)
            {
                btApplyToAll.Visibility = Visibility.Collapsed;
            }

            // Setting this last means it is true only once every control above has been
            // configured.
            initialFlag = true;
        }

        /// <summary>
        /// Packs the enabled color rows upward so they sit in consecutive slots, without gaps. A
        /// disabled row is Hidden, not Collapsed, and keeps its old margin. For example, if only
        /// colors 2 and 4 are enabled, color 2 takes Top 65 and color 4 takes Top 90.
        /// </summary>
        public void SetAllColorEnable()
        {
            //
            // modify color position
            //
            int[] colorTop = new int[5] {65,90,115,140,165};
            // Counts the rows already placed and picks the next slot in colorTop. There are five
            // rows and at most five increments, and each row reads the slot before the increment,
            // so the index stays between 0 and 4.
            int currentOrder = 0;
            
            if (!InitWindow.MainPanel.isColor1Enable)
            {
                lbColor1.Visibility = Visibility.Hidden;
                lbMaxColor1.Visibility = Visibility.Hidden;
                lbMinColor1.Visibility = Visibility.Hidden;
                sliColor1.Visibility = Visibility.Hidden;
            }
            else
            {
                // Thickness is a struct, so the margin is copied, changed and assigned back.
                // Changing the copy alone would have no effect on the control.
                Thickness margin = lbColor1.Margin;
                margin.Top = colorTop[currentOrder];
                lbColor1.Margin = margin;

                margin = lbMaxColor1.Margin;
                margin.Top = colorTop[currentOrder];
                lbMaxColor1.Margin = margin;

                margin = lbMinColor1.Margin;
                margin.Top = colorTop[currentOrder];
                lbMinColor1.Margin = margin;

                margin = sliColor1.Margin;
                margin.Top = colorTop[currentOrder];
                sliColor1.Margin = margin;

                currentOrder++;

            }

            if (!InitWindow.MainPanel.isColor2Enable)
            {
                lbColor2.Visibility = Visibility.Hidden;
                lbMaxColor2.Visibility = Visibility.Hidden;
                lbMinColor2.Visibility = Visibility.Hidden;
                sliColor2.Visibility = Visibility.Hidden;
            }
            else
            {
                Thickness margin = lbColor2.Margin;
                margin.Top = colorTop[currentOrder];
                lbColor2.Margin = margin;

                margin = lbMaxColor2.Margin;
                margin.Top = colorTop[currentOrder];
                lbMaxColor2.Margin = margin;

                margin = lbMinColor2.Margin;
                margin.Top = colorTop[currentOrder];
                lbMinColor2.Margin = margin;

                margin = sliColor2.Margin;
                margin.Top = colorTop[currentOrder];
                sliColor2.Margin = margin;

                currentOrder++;

            }

            if (!InitWindow.MainPanel.isColor3Enable)
            {
                lbColor3.Visibility = Visibility.Hidden;
                lbMaxColor3.Visibility = Visibility.Hidden;
                lbMinColor3.Visibility = Visibility.Hidden;
                sliColor3.Visibility = Visibility.Hidden;
            }
            else
            {
                Thickness margin = lbColor3.Margin;
                margin.Top = colorTop[currentOrder];
                lbColor3.Margin = margin;

                margin = lbMaxColor3.Margin;
                margin.Top = colorTop[currentOrder];
                lbMaxColor3.Margin = margin;

                margin = lbMinColor3.Margin;
                margin.Top = colorTop[currentOrder];
                lbMinColor3.Margin = margin;

                margin = sliColor3.Margin;
                margin.Top = colorTop[currentOrder];
                sliColor3.Margin = margin;

                currentOrder++;

            }

            if (!InitWindow.MainPanel.isColor4Enable)
            {
                lbColor4.Visibility = Visibility.Hidden;
                lbMaxColor4.Visibility = Visibility.Hidden;
                lbMinColor4.Visibility = Visibility.Hidden;
                sliColor4.Visibility = Visibility.Hidden;
            }
            else
            {
                Thickness margin = lbColor4.Margin;
                margin.Top = colorTop[currentOrder];
                lbColor4.Margin = margin;

                margin = lbMaxColor4.Margin;
                margin.Top = colorTop[currentOrder];
                lbMaxColor4.Margin = margin;

                margin = lbMinColor4.Margin;
                margin.Top = colorTop[currentOrder];
                lbMinColor4.Margin = margin;

                margin = sliColor4.Margin;
                margin.Top = colorTop[currentOrder];
                sliColor4.Margin = margin;

                currentOrder++;

            }

            // Color 5 is also hidden when the HU378 flag is set, even if isColor5Enable is true.
            if (!InitWindow.MainPanel.isColor5Enable || InitWindow.MainPanel.isHU378)
            {
                lbColor5.Visibility = Visibility.Hidden;
                lbMaxColor5.Visibility = Visibility.Hidden;
                lbMinColor5.Visibility = Visibility.Hidden;
                sliColor5.Visibility = Visibility.Hidden;
            }
            else
            {
                Thickness margin = lbColor5.Margin;
                margin.Top = colorTop[currentOrder];
                lbColor5.Margin = margin;

                margin = lbMaxColor5.Margin;
                margin.Top = colorTop[currentOrder];
                lbMaxColor5.Margin = margin;

                margin = lbMinColor5.Margin;
                margin.Top = colorTop[currentOrder];
                lbMinColor5.Margin = margin;

                margin = sliColor5.Margin;
                margin.Top = colorTop[currentOrder];
                sliColor5.Margin = margin;

                currentOrder++;

            }


        }

        /// <summary>
        /// Only UTH5x devices with isHardwareAccelerationCheckboxEnable set show the checkbox. In
        /// that case the stored HardwareAcceleration value is copied into
        /// MainPanel.isHardwareAcceleration, where other code can read it. Every other path
        /// collapses the checkbox and leaves that field untouched.
        /// </summary>
        public void SetHWCheckBoxStatus()
        {
            if (InitWindow.MainPanel.isUTH5x)
            {
                // The VMR type selector is hidden for UTH5x devices whether or not the hardware
                // checkbox is shown.
                cbVMRType.Visibility = Visibility.Collapsed;
                lbVMRType.Visibility = Visibility.Collapsed;

                if (InitWindow.MainPanel.isHardwareAccelerationCheckboxEnable)
                {
                    HWCheckBox.Visibility = Visibility.Visible;
                    RegistryKey rk = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
                    // A missing key is read as 0. A stored value of 1 means on; any other value
                    // leaves the checkbox in its existing state.
                    InitWindow.MainPanel.isHardwareAcceleration = rk == null ? 0 : Convert.ToInt32(rk.GetValue("HardwareAcceleration", 0));

                    if (InitWindow.MainPanel.isHardwareAcceleration == 1)
                    {
                        HWCheckBox.IsChecked = true;
                        // The debug message records which state the checkbox was loaded with.
                        Utility.OutputDebugMessage("HWCheckBox ON");
                    }
                    else
                    {
                        Utility.OutputDebugMessage("HWCheckBox OFF");
                    }
                }
                else
                {
                    HWCheckBox.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                HWCheckBox.Visibility = Visibility.Collapsed;
            }

        }

        /// <summary>
        /// Only acts in game mode. The selected value is expected to look like "1280x720", which
        /// splits into width 1280 and height 720. The device is changed only when that differs from
        /// its current resolution. The selected text is then saved under PreviewResolution.
        /// </summary>
        private void cbPreviewSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (InitWindow.MainPanel.isGameMode)
            {
                // Any exception ends the handler quietly, and the registry is not written. This
                // covers an empty selection, text without an 'x', non-numeric parts, or a failure
                // in getResolution or setResolution.
                try
                {
                    Resolution res = new Resolution();
                    string[] words;
                    
                    words = cbPreviewSize.SelectedValue.ToString().Split('x');

                    // The target is the capture form at FocusCaptureID on the device at
                    // FocusDeviceID, so whichever device has focus when the selection changes
                    // receives the resolution.
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].capTV.getResolution(res);            

                    // Comparing first avoids calling setResolution when the device already has the
                    // chosen size.
                    if (res.width != Convert.ToInt32(words[0]) || res.height != Convert.ToInt32(words[1]))
                    {
                        res.width = Convert.ToInt32(words[0]);
                        res.height = Convert.ToInt32(words[1]);
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CaptureTVForm[InitWindow.MainPanel.FocusCaptureID].capTV.setResolution(res);
                    }

                    RegistryKey rk = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey,true);
                    if (rk!=null)
                    {
                        // The full "WxH" text is stored, not the parsed numbers.
                        rk.SetValue("PreviewResolution",cbPreviewSize.SelectedValue.ToString());
                        rk.Close();
                    }
                }
                catch
                {
                }
            }

        }

        //
        // change font size
        //
        private void ChangeFontSize()
        {
            // Every size is fixed here. Minimum, maximum and name labels use 12, section headings
            // use 14, and the position arrow labels use 20.
            lbMinColor1.FontSize = 12;
            lbMinColor2.FontSize = 12;
            lbMinColor3.FontSize = 12;
            lbMinColor4.FontSize = 12;
            lbMinColor5.FontSize = 12;
            lbMaxColor1.FontSize = 12;
            lbMaxColor2.FontSize = 12;
            lbMaxColor3.FontSize = 12;
            lbMaxColor4.FontSize = 12;
            lbMaxColor5.FontSize = 12;
            lbColor1.FontSize = 12;
            lbColor2.FontSize = 12;
            lbColor3.FontSize = 12;
            lbColor4.FontSize = 12;
            lbColor5.FontSize = 12;
            tbApplyToAll.FontSize = 12;

            lbTVPosition.FontSize = 14;
            lbTVLeftMinus.FontSize = 20;
            lbTVBottomAdd.FontSize = 20;
            lbTVLeftAdd.FontSize = 20;
            lbTVRightMinus.FontSize = 20;
            lbTVRightAdd.FontSize = 20;
            lbTVBottomMinus.FontSize = 20;
            lbTVTopMinus.FontSize = 20;
            lbTVTopAdd.FontSize = 20;
            btRestTVPosition.FontSize = 12;
            
            lbVMRType.FontSize = 14;
            cbVMRType.FontSize = 12;

            cbDxVA.FontSize = 14;
            
            cbDModeType.FontSize = 12;
            lbDMType.FontSize = 14;

            lbPreviewSize.FontSize = 14;
            cbPreviewSize.FontSize = 12;

            HWCheckBox.FontSize = 12;
        }

        /// <summary>
        /// Saves the selected index as DMType, unlocks the sliders only for index 4, then calls the
        /// setter for that index. All of this happens only when the registry key opens. If it is
        /// missing, the sliders and the mode are left as they were.
        /// </summary>
        private void cbDModeType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //save reg
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (rk != null)
            {
                // The index is stored as an integer, so reordering the combo box items would
                // change what a saved value means.
                rk.SetValue("DMType", cbDModeType.SelectedIndex);

                // user define

                if (cbDModeType.SelectedIndex == 4)
                {
                    // Sliders can be edited only at index 4. The label colors change with them,
                    // black when editable and gray when locked.
                    sliColor1.IsEnabled = true;
                    sliColor2.IsEnabled = true;
                    sliColor3.IsEnabled = true;
                    sliColor4.IsEnabled = true;
                    sliColor5.IsEnabled = true;

                    lbColor1.Foreground = System.Windows.Media.Brushes.Black;
                    lbColor2.Foreground = System.Windows.Media.Brushes.Black;
                    lbColor3.Foreground = System.Windows.Media.Brushes.Black;
                    lbColor4.Foreground = System.Windows.Media.Brushes.Black;
                    lbColor5.Foreground = System.Windows.Media.Brushes.Black;
                   

                }
                else
                {
                    // This branch also covers index -1, when nothing is selected, which locks
                    // every slider.
                    sliColor1.IsEnabled = false;
                    sliColor2.IsEnabled = false;
                    sliColor3.IsEnabled = false;
                    sliColor4.IsEnabled = false;
                    sliColor5.IsEnabled = false;

                    lbColor1.Foreground = System.Windows.Media.Brushes.Gray;
                    lbColor2.Foreground = System.Windows.Media.Brushes.Gray;
                    lbColor3.Foreground = System.Windows.Media.Brushes.Gray;
                    lbColor4.Foreground = System.Windows.Media.Brushes.Gray;
                    lbColor5.Foreground = System.Windows.Media.Brushes.Gray;

                }

                // Indexes 0 to 4 each call their own mode setter. Any other index matches no case,
                // so only the registry write and slider locking above take effect.
                switch (cbDModeType.SelectedIndex)
                {
                    case 0:
                        SetDefaultMode();
                        break;
                    case 1:
                        SetMode1();
                        break;
                    case 2:
                        SetMode2();
                        break;
                    case 3:
                        SetMode3();
                        break;
                    case 4:
                        SetUserMode();
                        break;
                }
            }

            }

    
       
    }
}
