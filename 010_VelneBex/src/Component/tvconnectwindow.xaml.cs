/*
 * Draggable dialog that asks whether a TV is connected and stores the answer as TVConnected in the
 * current user's registry key InitWindow.RegKey. Yes and No write that value and set DialogResult.
 * The checkbox writes the inverse of its state to TVConnectedSetup. The constructor reads that
 * value back, so the box appears ticked when the value is false. Every registry write is skipped
 * if the key does not exist.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using TalviVelUtility;
using System.Windows.Interop;

namespace VelneBex.Component
{
    /// <summary>
    /// Interaction logic for tvconnectwindow.xaml
    /// </summary>
    public partial class TVConnectWindow : Window
    {
        public TVConnectWindow()
        {
            InitializeComponent();
            MouseLeftButtonDown += new MouseButtonEventHandler(TVConnectWindow_MouseLeftButtonDown);
            btYes.Click += new RoutedEventHandler(btYes_Click);
            btNo.Click += new RoutedEventHandler(btNo_Click);
            cbStartNext.Checked += new RoutedEventHandler(cbStartNext_Checked);
            cbStartNext.Unchecked += new RoutedEventHandler(cbStartNext_Unchecked);
            
            RegistryKey delkey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (delkey != null)
            {
                // A missing value defaults to true, so the box starts unticked; a stored false
                // ticks it. Setting IsChecked here also fires the Checked handler, which writes
                // false back.
                cbStartNext.IsChecked = !Convert.ToBoolean(delkey.GetValue("TVConnectedSetup", true));                
            }

            ChangeFontSize();
            ResetLanguage();
        }

        void ChangeFontSize()
        {
            btYes.FontSize = 12;
            btNo.FontSize = 12;
            cbStartNext.FontSize = 12;
            lbTVConnectTitle.FontSize = 18;

            // When isHSUsbmode is set, the checkbox is hidden but still holds the state read from
            // the registry.
            if (InitWindow.MainPanel.isHSUsbmode)
            {
                cbStartNext.Visibility = Visibility.Hidden;
            }
        }
        public void ResetLanguage()
        {
            btYes.Content = Utility.GetLanuageString("Yes", "Yes");
            btNo.Content = Utility.GetLanuageString("No", "No");
            cbStartNext.Content = Utility.GetLanuageString("NotShowatNext", "Don't show at next startup");
            lbTVConnectTitle.Content = Utility.GetLanuageString("TVConnected", "TV Connected");
        }

        void cbStartNext_Unchecked(object sender, RoutedEventArgs e)
        {
            RegistryKey delkey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (delkey != null)
            {
                // Unticked means the dialog should show again, so TVConnectedSetup becomes true.
                delkey.SetValue("TVConnectedSetup", true);
            }
        }

        void cbStartNext_Checked(object sender, RoutedEventArgs e)
        {
            RegistryKey delkey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (delkey != null)
            {
                delkey.SetValue("TVConnectedSetup", false);
            }
        }

        void btYes_Click(object sender, RoutedEventArgs e)
        {
            RegistryKey delkey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (delkey != null)
            {
                delkey.SetValue("TVConnected", true);
            }
            // Setting DialogResult closes a window opened with ShowDialog, and the value becomes
            // ShowDialog's return value.
            this.DialogResult = true;
        }

        void btNo_Click(object sender, RoutedEventArgs e)
        {
            RegistryKey delkey = Registry.CurrentUser.OpenSubKey(InitWindow.RegKey, true);
            if (delkey != null)
            {
                delkey.SetValue("TVConnected", false);
            }
            this.DialogResult = false;
        }

        void TVConnectWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button to be down, which this event ensures; pressing
            // anywhere on the window moves it.
            this.DragMove();
        }
    }
}
