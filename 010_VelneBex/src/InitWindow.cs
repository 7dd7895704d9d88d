/*
 * Runs once at startup to decide whether this process may keep running and, if it may, to load
 * settings and open the main window. It first hands off to a registered patch program if one
 * exists, then uses a named mutex to tell a first instance from a later one; a later instance
 * stays only if a device flagged DMB_TH2 is present. It then reads skin, transparency and time
 * zone settings from the current user's registry key into the static fields, shows the start
 * window in the mode the shared MainPanel reports, and opens the setup wizard on first run. The
 * static fields are process-wide state that other windows read through InitWindow.
 */
namespace VelneBex
{
    using System;
    using System.IO;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using TalviVelUtility;
    using Microsoft.Win32;
    using System.Threading;
    using System.Management;
    using System.Security.AccessControl;

    /// <summary>
    /// Interaction logic for InitWindow.xaml
    /// </summary>
    public partial class InitWindow : Window
    {
        /// <summary>
        /// Registry paths under HKEY_CURRENT_USER, and skin paths that keep these defaults when the
        /// RegKey subkey does not exist.
        /// </summary>
        public static string RegKey_Pro = "Software\\Valentine\\Common";
        public static string RegKey = "Software\\Renmelio\\TiVme";
        public static string UIFolder = System.Windows.Forms.Application.StartupPath + "\\UI\\Default\\";
        public static string BackgroundSkin = UIFolder + "\\Background.png";
        public static string FunctionPanelSkin = UIFolder + "\\FunctionPanel.png";
        public static string SettingFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).ToString() + "\\Renmelio\\TiVme\\";
        public static string StartFolder = System.IO.Directory.GetCurrentDirectory();
        /// <summary>
        /// Created when the type is initialised, before the constructor runs, so the device lists
        /// and mode flags it exposes are ready for the checks below.
        /// </summary>
        public static PanelForm MainPanel = new PanelForm();
        public static Wizard SetupWizard;
		    public static OEMWindow StartForm;
        public static Int32 FormWidth = 450;
        public static Int32 FormHeight = 253;
        public static Int32 SetupWidth = 569;
        public static Int32 SetupHeight = 600;
        /// <summary>
        /// Holds an offset such as "9:00" with any leading '+' removed; a negative offset keeps its
        /// '-'.
        /// </summary>
        public static string TimeZoneOffset = "0:00";
        public static bool isDEPGOn = true;
        public static bool isTEPGOn = true;
        public static bool isCEPGOn = true;
        public static bool isSEPGOn = true;
        public static bool isStopCheckISDBTPARSER = false;
        public static string ISDBT_SUBTITLE = string.Empty;

        /// <summary>
        /// Holds the named mutex for the life of the window; in the first instance it is created
        /// already owned.
        /// </summary>
        Mutex m;
        /// <summary>
        /// InitWindow
        /// </summary>
        public InitWindow()
        {
            // When PatchName names a file that exists, that program is started and this process
            // exits before any other setup. A missing value defaults to an empty string, which
            // fails the File.Exists check.
            RegistryKey TmpKey = Registry.CurrentUser.OpenSubKey(RegKey, true);
            if (TmpKey != null)
            {
                string strPatchName = Convert.ToString(TmpKey.GetValue("PatchName",string.Empty));
                if (File.Exists(strPatchName))
                {
                    System.Diagnostics.Process.Start(strPatchName);
                    Environment.Exit(0);
                }
            }
            
            bool RunOnce=false;
            // Called before the single-instance check, so it runs in every launch, including ones
            // that then exit.
            MainPanel.checkOldFile();
            try
            {
                // OpenExisting throws WaitHandleCannotBeOpenedException when no process has
                // created the mutex yet, which marks this as the first instance. Any other
                // exception ends the process.
                m = Mutex.OpenExisting("TiVME_MUX");
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                RunOnce=true;
            }
            catch
            {
                Environment.Exit(0);
            }

            if (RunOnce)
            {
                MutexSecurity mSec = new MutexSecurity();
                m = new Mutex(true, "TiVME_MUX");
            }
            else
            {
                // For TH2
                bool isExistTH2 = false;
                // Walks DevInformation by index and reads DeviceIs at the same index, so DeviceIs
                // must be at least as long. A second instance survives only if at least one device
                // has DMB_TH2 set.
                for (int i = 0; i < MainPanel.DevInformation.Length; i++)
                {
                    if (MainPanel.DeviceIs[i].DMB_TH2)
                    {
                        isExistTH2 = true;
                    }
                }
                if (isExistTH2 == false)
                {
                    Environment.Exit(0);
                }
            }
            InitializeComponent();
            Hide();
            OperatingSystem osinfo = Environment.OSVersion;
            // Only major version 6 counts as non-XP; any other major version, 5 included, sets
            // isXP.
            if (osinfo.Version.Major == 6)
            {
                MainPanel.isXP = false;
            }
            else
            {
                MainPanel.isXP = true;
            }
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegKey, true);
            if (key != null)
            {
                // When no Transparent value is stored, transparency defaults to on for non-XP
                // systems and off for XP.
                MainPanel.isTranspatent = Convert.ToBoolean(key.GetValue("Transparent", !MainPanel.isXP));
                TimeZoneOffset = Convert.ToString(key.GetValue("TimeZone", ""));
                // A stored value such as "+9:00" becomes "9:00", the same form that
                // GetTimeZoneOffset produces.
                if (TimeZoneOffset.Contains("+"))
                {
                    string[] tArray = TimeZoneOffset.Split(new Char[] { '+' });
                    TimeZoneOffset = tArray[1];
                }
                if (TimeZoneOffset == string.Empty)
                {
                   GetTimeZoneOffset();
                }
                // if language is Japanese
                if (MainPanel.CountryCode == (int)TImportDLL.LANGUAGE_CODE.JP)
                {
                    TimeZoneOffset = "0:00";
                }
                UIFolder = Convert.ToString(key.GetValue("UIFolder", System.Windows.Forms.Application.StartupPath + "\\UI\\Default\\"));
                BackgroundSkin = UIFolder + "\\" + Convert.ToString(key.GetValue("BackgroundSkin", "Background.png"));
                FunctionPanelSkin = UIFolder + "\\" + Convert.ToString(key.GetValue("FunctionPanelSkin", "FunctionPanel.png"));
                // If the configured folder is missing, the folder and both skins go back to the
                // defaults. If only the background file is missing, both skins are reset inside
                // the folder that was configured.
                if (!Directory.Exists(UIFolder))
                {
                    UIFolder = System.Windows.Forms.Application.StartupPath + "\\UI\\Default\\";
                    BackgroundSkin = UIFolder + "\\Background.png";
                    FunctionPanelSkin = UIFolder + "\\FunctionPanel.png";
                }
                if (!File.Exists(BackgroundSkin))
                {
                    BackgroundSkin = UIFolder + "\\Background.png";
                    FunctionPanelSkin = UIFolder + "\\FunctionPanel.png";
                }
                // Seeded only when absent, with 1 on XP and 2 otherwise, so a stored value is
                // never overwritten.
                if (key.GetValue("DMVCount") == null)
                {
                    if (MainPanel.isXP)
                    {
                        key.SetValue("DMVCount", 1);
                    }
                    else
                    {
                        key.SetValue("DMVCount", 2);
                    }
                }
            }
            
            StartForm = new OEMWindow();
            SetupWizard = new Wizard();

            // Read from HKEY_LOCAL_MACHINE; the GiVme key replaces it in game mode. When the key
            // is absent, the caption and second-instance handling below are skipped.
            RegistryKey key2 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Renmelio\\TiVme");
            if (MainPanel.isGameMode)
            {
                key2 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Renmelio\\GiVme");
            }

            if (key2 != null)
            {
                if (RunOnce)
                {
                    StartForm.Title = Convert.ToString(key2.GetValue("Caption Name", "Personal TV Agent"));
                }
                else
                {
                    // When CheckAnotherPanel returns false, the second instance places its window
                    // off-screen and keeps it out of the taskbar. It then opens a digital channel
                    // for each argument of the form "DMBTH,device,channel". For example,
                    // "DMBTH,1,5" calls Open_Digital(1, 5). A part that is not numeric makes
                    // Convert.ToInt32 throw.
                    if (!MainPanel.CheckAnotherPanel())
                    {
                        StartForm.Title = "Personal TV Agent 2";
                        StartForm.Top = -10000;
                        StartForm.ShowInTaskbar = false;

                        string[] args = System.Environment.GetCommandLineArgs();
                        for (int i = 0; i < args.Length; i++)
                        {
                            if (args[i].Contains("DMBTH"))
                            {
                                string[] arg = args[i].Split(new Char[] { ',' });
                                if (arg.Length >= 3)
                                {
                                    int tdevice = Convert.ToInt32(arg[1]);
                                    int tChannel = Convert.ToInt32(arg[2]);
                                    MainPanel.Open_Digital(tdevice, tChannel);
                                }
                            }
                        }
                    }
                    else
                    {
                        Environment.Exit(0);
                    }
                }
            }
            // Sends a message to a top-level window titled "WindowToStartTV" if one exists; a zero
            // handle means no such window, and nothing is sent.
            int tHd = TalviVelUtility.Utility.FindWindow(null, "WindowToStartTV");
            if (tHd != 0)
            {
                TalviVelUtility.Utility.SendMessage(tHd, 0X1388, 0, 0);
            }
            if (MainPanel.isGameMode)
            {
                Microsoft.Win32.RegistryKey GameKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegKey, true);
                if (GameKey != null)
                {
                    GameKey.SetValue("EnableDefaultSourceforGame", true);
                }

                // Show followed by Hide, with the window placed off-screen, loads the window
                // without leaving it visible. The game and no-panel modes work only in the
                // background.
                StartForm.Top = -1000;
                StartForm.ShowInTaskbar = false; // Avoid shown at taskbar.
                StartForm.Show();
                StartForm.Hide();
            }
            else if (MainPanel.isNoPanelMode)
            {
                Microsoft.Win32.RegistryKey PanelKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegKey, true);
                if (PanelKey != null)
                {
                    PanelKey.SetValue("EnableDefaultSource", true);
                }

                StartForm.Top = -1000;
                StartForm.ShowInTaskbar = false; // Avoid shown at taskbar.
                StartForm.Show();
                StartForm.Hide();
            }
            else
            {
                 StartForm.Show();
            }

            #region "Create folder for ChannelTable"
            // A missing ChannelTable folder is treated as a first run. The folder is created here,
            // so the wizard check is made only once per settings folder.
            if (!System.IO.Directory.Exists(SettingFolder + "\\ChannelTable"))
            {
                System.IO.Directory.CreateDirectory(SettingFolder + "\\ChannelTable");
                bool isOpenWizard = true;
                RegistryKey KeyWizard= Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegKey, true);
                if (KeyWizard != null)
                {
                    // OpenWizard defaults to true, whether the value or the whole key is missing.
                    isOpenWizard = Convert.ToBoolean(KeyWizard.GetValue("OpenWizard", true));
                }

                if (isOpenWizard)
                {
                    StartForm.Top = -1000;
                    StartForm.ShowInTaskbar = false;
                    StartForm.Show();
                    StartForm.Hide();

                    // The wizard opens only when a device is counted or isMB86H5x is set. While it
                    // is open, the start window is disabled and made its owner, which makes the
                    // wizard behave like a modal dialog.
                    if (MainPanel.DevInfo.TotalDeviceCount > 0)
                    {
                        StartForm.IsEnabled = false;
                        SetupWizard.Owner = StartForm;
                        SetupWizard.Visibility = Visibility.Visible;
                    }
                    else if (MainPanel.isMB86H5x)
                    {
                        StartForm.IsEnabled = false;
                        SetupWizard.Owner = StartForm;
                        SetupWizard.Visibility = Visibility.Visible;
                    }
                }
            }
            #endregion
            Utility.ScreenSaver(false);
        }
        // get time zone offset
        private void GetTimeZoneOffset()
        {
            TalviVelUtility.Utility.TimeZoneInformation timezoneInfomation;
            Utility.GetTimeZoneInformation(out timezoneInfomation);
            try
            {
                // timezone zzz = +hour:min. 
                string mTimezoneOffset = String.Format("{0:zzz}", DateTime.Now);
                if (mTimezoneOffset.Contains("+"))
                {
                    String[] tArray = mTimezoneOffset.Split(new Char[] { '+' });
                    mTimezoneOffset = tArray[1];
                }
                TimeZoneOffset = mTimezoneOffset;
            }
            catch
            {
            }
        }
    }
}
