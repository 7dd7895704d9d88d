/*
 * Provides the teletext popup: four colour-key buttons, a main/sub page jump, and a
 * transparent-display checkbox. Each action is sent to the tuner form that MainPanel marks as
 * focused, checking the analog, D, C and S tuner IDs in that order. The transparent setting is
 * stored as "TeletextMode" under the HKCU key named by InitWindow.RegKey. The constructor restores
 * it, and toggling it applies it to every open tuner form on every device. The window hides itself
 * when it loses activation, and any left-button press on it drags it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace VelneBex
{
    /// <summary>
    /// TeletextSetupForm.xaml 的互動邏輯
    /// </summary>
    public partial class TeletextSetupForm : Window
    {
               
        public TeletextSetupForm()
        {
            InitializeComponent();
            this.cbTeletextMode.Checked +=new RoutedEventHandler(cbTeletextMode_Checked);
            this.cbTeletextMode.Unchecked += new RoutedEventHandler(cbTeletextMode_Unchecked);
            this.Deactivated +=new EventHandler(TeletextSetupForm_Deactivated);
            this.MouseDown += new System.Windows.Input.MouseButtonEventHandler(TeletextSetupForm_MouseDown);
            this.grBase.IsVisibleChanged += new DependencyPropertyChangedEventHandler(grBase_IsVisibleChanged);
            this.btRed.Click += new RoutedEventHandler(btRed_Click);
            this.btBlue.Click += new RoutedEventHandler(btBlue_Click);
            this.btYellow.Click += new RoutedEventHandler(btYellow_Click);
            this.btGreen.Click += new RoutedEventHandler(btGreen_Click);
            this.btSetpage.Click += new RoutedEventHandler(btSetpage_Click);
            // The key is opened writable, and if it does not exist the checkbox keeps its XAML
            // state. A missing value reads as null, and Convert.ToBoolean(null) gives false.
            // Because the Checked and Unchecked handlers are already attached, a state change here
            // writes the value back and applies the mode to all tuners during construction.
            RegistryKey rk1 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (rk1 != null)
                this.cbTeletextMode.IsChecked = Convert.ToBoolean(rk1.GetValue("TeletextMode"));    
            
            ChangeFontSize();
        }

        void grBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The Visibility property is read, not the new IsVisible value from the event args.
            // The buttons are therefore only adjusted when the grid is set Visible, and hiding it
            // leaves them unchanged.
            if (this.grBase.Visibility == Visibility.Visible)
            {
                // When CountryCode equals 30, the colour keys and the transparent checkbox are
                // hidden; for any other code they are shown. Only the page-jump controls stay
                // usable in both cases.
                if (InitWindow.MainPanel.CountryCode == 30)
                {
                    this.btGreen.Visibility = Visibility.Hidden;
                    this.btBlue.Visibility = Visibility.Hidden;
                    this.btRed.Visibility = Visibility.Hidden;
                    this.btYellow.Visibility = Visibility.Hidden;
                    this.cbTeletextMode.Visibility = Visibility.Hidden;
                }
                else
                {
                    this.btGreen.Visibility = Visibility.Visible;
                    this.btBlue.Visibility = Visibility.Visible;
                    this.btRed.Visibility = Visibility.Visible;
                    this.btYellow.Visibility = Visibility.Visible;
                    this.cbTeletextMode.Visibility = Visibility.Visible;
                }
            }
        }



        void ChangeFontSize()
        {
            lbMainPage.FontSize = 14;
            lbSubPage.FontSize = 14;
            tbMainPage.FontSize = 12;
            tbSubPage.FontSize = 12;
            btSetpage.FontSize = 12;
            cbTeletextMode.FontSize = 14;   
        }

        void cbTeletextMode_Unchecked(object sender, RoutedEventArgs e)
        {
            // If the registry key is missing, neither the stored value nor the tuners change, so
            // the checkbox can disagree with the actual display mode.
            RegistryKey rk1 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (rk1 != null)
            {
                rk1.SetValue("TeletextMode", false);
                TransparentTeletext(false);
            }
        }

        void cbTeletextMode_Checked(object sender, RoutedEventArgs e)
        {
            // Same flow as the unchecked handler, with true. The registry stores the bool as its
            // string form, which the constructor's Convert.ToBoolean reads back.
            RegistryKey rk1 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (rk1 != null)
            {
                rk1.SetValue("TeletextMode", true);
                TransparentTeletext(true);
            }
        }

        void TransparentTeletext(bool enable)
        {
            int j;
            // Devices are walked from 0 up to TotalDeviceCount, and slots that hold no form are
            // skipped. Analog forms are bounded by AnalogInfo.Count. DigitalInfo.Count bounds the
            // DTV, CTV and STV arrays alike, so those three share one index range per device.
            for (int i = 0; i < InitWindow.MainPanel.DevInfo.TotalDeviceCount; i++)
            {
                for (j = 0; j < InitWindow.MainPanel.DevInformation[i].AnalogInfo.Count; j++)
                {
                    if (InitWindow.MainPanel.DeviceNow[i].ATVForm[j] != null)
                        InitWindow.MainPanel.DeviceNow[i].ATVForm[j].analogTV.setTeletextTransparentMode(enable);
                }

                for (j = 0; j < InitWindow.MainPanel.DevInformation[i].DigitalInfo.Count; j++)
                {
                    if (InitWindow.MainPanel.DeviceNow[i].DTVForm[j] != null)
                        InitWindow.MainPanel.DeviceNow[i].DTVForm[j].digitalTV.setTTDisplayMode(enable);
                    if (InitWindow.MainPanel.DeviceNow[i].CTVForm[j] != null)
                        InitWindow.MainPanel.DeviceNow[i].CTVForm[j].CTV.setTTDisplayMode(enable);
                    if (InitWindow.MainPanel.DeviceNow[i].STVForm[j] != null)
                        InitWindow.MainPanel.DeviceNow[i].STVForm[j].satelliteTV.setTTDisplayMode(enable);
                }
            }  
        }

        void btSetpage_Click(object sender, RoutedEventArgs e)
        {
            int rt=0;

            // An empty box is replaced by "0" in the UI itself, so the user sees the value that
            // was sent. For example, main "100" with an empty sub box calls
            // setTeletextCurPage(100, 0).
            if (tbMainPage.Text == String.Empty)
                tbMainPage.Text = "0";
            if (tbSubPage.Text == String.Empty)
                tbSubPage.Text = "0";

            // Only the first focused tuner type is served, and nothing happens when none is
            // focused. Non-numeric text makes Convert.ToInt32 throw, and the catch in each branch
            // logs it.
            if (InitWindow.MainPanel.FocusAtunerID != -1)
            {
                try
                {
                    rt = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].analogTV.setTeletextCurPage(Convert.ToInt32(tbMainPage.Text), Convert.ToInt32(tbSubPage.Text));
                    // A nonzero return code from the tuner counts as failure. It is both logged
                    // and shown on that tuner's on-screen display.
                    if (rt != 0)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("Set teletext page error.");
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].ShowOSD("Set teletext page error.");
                    }
                }
                catch (Exception e1)
                { 
                    InitWindow.MainPanel.WriteErrorMessage("Set teletext page error" + e1.Message);
                }
            }
            else if (InitWindow.MainPanel.FocusDtunerID != -1)
            {
                try
                {
                    // With isTeletextModeEx set, the page is sent through the form's teForm with
                    // two separate calls, page then subpage. That path checks no return code, and
                    // only exceptions are logged.
                    if (!InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].isTeletextModeEx)
                    {
                        rt = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.setTeletextCurPage(Convert.ToInt32(tbMainPage.Text), Convert.ToInt32(tbSubPage.Text));
                        if (rt != 0)
                        {
                            InitWindow.MainPanel.WriteErrorMessage("Set teletext page error.");
                            InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].ShowOSD("Set teletext page error.");
                        }
                    }
                    else
                    {
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].teForm.GoToPage(Convert.ToInt32(tbMainPage.Text));
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].teForm.GoToSubPage(Convert.ToInt32(tbSubPage.Text));
                    }
                }
                catch (Exception e1)
                {
                    InitWindow.MainPanel.WriteErrorMessage("Set teletext page error" + e1.Message);
                }
            }
            else if (InitWindow.MainPanel.FocusCtunerID != -1)
            {
                try
                {
                    rt = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.setTeletextCurPage(Convert.ToInt32(tbMainPage.Text), Convert.ToInt32(tbSubPage.Text));
                    if (rt != 0)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("Set teletext page error.");
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].ShowOSD("Set teletext page error.");
                    }
                }
                catch (Exception e1)
                {
                    InitWindow.MainPanel.WriteErrorMessage("Set teletext page error" + e1.Message);
                }
            }
            else if (InitWindow.MainPanel.FocusStunerID != -1)
            {
                try
                {
                    rt = InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.setTeletextCurPage(Convert.ToInt32(tbMainPage.Text), Convert.ToInt32(tbSubPage.Text));
                    if (rt != 0)
                    {
                        InitWindow.MainPanel.WriteErrorMessage("Set teletext page error.");
                        InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].ShowOSD("Set teletext page error.");
                    }
                }
                catch (Exception e1)
                {
                    InitWindow.MainPanel.WriteErrorMessage("Set teletext page error" + e1.Message);
                }
            }
        }

        void btGreen_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the page button, the colour keys first require a focused device. They then
            // send the key to the first focused tuner type, in the same analog, D, C, S order.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].analogTV.selGreenKey();
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.selGreenKey();
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.selGreenKey();
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.selGreenKey();
            }
        }

        void btYellow_Click(object sender, RoutedEventArgs e)
        {
            // Same dispatch as the green key, sending the yellow key.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].analogTV.selYellowKey();
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.selYellowKey();
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.selYellowKey();
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.selYellowKey();
            }
        }

        void btBlue_Click(object sender, RoutedEventArgs e)
        {
            // Same dispatch as the green key, sending the blue key.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].analogTV.selBlueKey();
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.selBlueKey();
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.selBlueKey();
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.selBlueKey();
            }
        }

        void btRed_Click(object sender, RoutedEventArgs e)
        {
            // Same dispatch as the green key, sending the red key.
            if (InitWindow.MainPanel.FocusDeviceID != -1)
            {
                if (InitWindow.MainPanel.FocusAtunerID != -1)
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].ATVForm[InitWindow.MainPanel.FocusAtunerID].analogTV.selRedKey();
                else if (InitWindow.MainPanel.FocusDtunerID != -1)
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].DTVForm[InitWindow.MainPanel.FocusDtunerID].digitalTV.selRedKey();
                else if (InitWindow.MainPanel.FocusCtunerID != -1)
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].CTVForm[InitWindow.MainPanel.FocusCtunerID].CTV.selRedKey();
                else if (InitWindow.MainPanel.FocusStunerID != -1)
                    InitWindow.MainPanel.DeviceNow[InitWindow.MainPanel.FocusDeviceID].STVForm[InitWindow.MainPanel.FocusStunerID].satelliteTV.selRedKey();
            }
        }

        void TeletextSetupForm_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove is only valid while the left button is down, so other buttons are ignored
            // here. Any left press on the window surface moves the borderless popup.
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
                this.DragMove();
        }
        void TeletextSetupForm_Deactivated(object sender, EventArgs e)
        {
            // Clicking outside dismisses the popup by hiding it. The instance stays alive, and
            // Teletext re-shows it when it finds the form Hidden.
            this.Hide();
        }
       
        public void ResetLanguage()
        {
            // Tooltips for the colour keys, the button caption, the page labels and the checkbox
            // text are all reloaded. It is called from Teletext.ResetLanguage whenever the
            // language changes.
            btRed.ToolTip = TalviVelUtility.Utility.GetLanuageString("Red", "Red");
            btBlue.ToolTip = TalviVelUtility.Utility.GetLanuageString("Blue", "Blue");
            btYellow.ToolTip = TalviVelUtility.Utility.GetLanuageString("Yellow", "Yellow");
            btGreen.ToolTip = TalviVelUtility.Utility.GetLanuageString("Green", "Green");
            btSetpage.Content = TalviVelUtility.Utility.GetLanuageString("SetTeletextPage", "Set Teletext Page");
            lbMainPage.Content = TalviVelUtility.Utility.GetLanuageString("MainPage", "Main Page");
            lbSubPage.Content = TalviVelUtility.Utility.GetLanuageString("SubPage","Sub Page");
            cbTeletextMode.Content = TalviVelUtility.Utility.GetLanuageString("Transparent", "Transparent");
        }
    }
}
