namespace TalviVelUtility
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.InteropServices;
    using Microsoft.Win32;

    /// <summary>
    /// Shared helpers of the TV programs: language strings, window messages, shutdown, disk space
    /// and the fixed text keys that the scan screens compare against.
    /// </summary>
    public class Utility
    {
        /// <summary>The programs' user settings key (HKCU).</summary>
        public const string RegKey = "Software\\Renmelio\\TiVme";

        public const int EWX_LOGOFF = 0x00;
        public const int EWX_SHUTDOWN = 0x01;
        public const int EWX_REBOOT = 0x02;

        // Language key and English text of the words that the scan screens show and then look for
        // again in their combo items.
        public static class CountryString
        {
            public static readonly KeyValuePair<string, string> Scan = new KeyValuePair<string, string>("Scan", "Scan");
            public static readonly KeyValuePair<string, string> ScanOver = new KeyValuePair<string, string>("ScanOver", "Scan Over");
        }

        public static readonly KeyValuePair<string, string> Stop = new KeyValuePair<string, string>("Stop", "Stop");

        public static class AnalogInputString
        {
            public static readonly KeyValuePair<string, string> CableValue = new KeyValuePair<string, string>("Cable", "Cable");
            public static readonly KeyValuePair<string, string> AirValue = new KeyValuePair<string, string>("Antenna", "Antenna");
        }

        public static class DVBSString
        {
            public static readonly KeyValuePair<string, string> NoSatellite = new KeyValuePair<string, string>("SelectSatellite", "Please select satellite to scan channel");
        }

        public static class SourceString
        {
            public static readonly KeyValuePair<string, string> Analog = new KeyValuePair<string, string>("Analog", "Analog");
            public static readonly KeyValuePair<string, string> Digital = new KeyValuePair<string, string>("Digital", "Digital");
            public static readonly KeyValuePair<string, string> ATSC = new KeyValuePair<string, string>("ATSC", "ATSC");
            public static readonly KeyValuePair<string, string> DVBC = new KeyValuePair<string, string>("DVBC", "DVB-C");
            public static readonly KeyValuePair<string, string> DVBS = new KeyValuePair<string, string>("DVBS", "DVB-S");
            public static readonly KeyValuePair<string, string> FM = new KeyValuePair<string, string>("FM", "FM");
        }

        /// <summary>
        /// The language name: the user's "Language" setting; without one, Language\Lang.ini maps the
        /// system language ID (default 0409) to a name; without that, English.
        /// </summary>
        public static string GetLanguage()
        {
            string language = string.Empty;
            try
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(RegKey);
                if (key != null)
                {
                    language = Convert.ToString(key.GetValue("Language", string.Empty));
                    key.Close();
                }
                if (language == string.Empty)
                {
                    string LanguageID = Convert.ToString(Registry.GetValue("HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Control\\Nls\\Language", "Default", "0409") ?? "0409");
                    string langIni = Path.Combine(LanguageFolder, "Lang.ini");
                    if (File.Exists(langIni))
                    {
                        using (TalviVel.GetIniFile iniLan = new TalviVel.GetIniFile(langIni))
                        {
                            language = iniLan.GetStrValue("Language", LanguageID, "English");
                        }
                    }
                }
            }
            catch
            {
                language = string.Empty;
            }
            return language == string.Empty ? "English" : language;
        }

        static string LanguageFolder
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Language"); }
        }

        /// <summary>
        /// The text of index in [Language] of Language\&lt;language&gt;.ini; the default when there is no
        /// such file or the entry is missing or empty.
        /// </summary>
        public static string GetLanuageString(string index, string Defaultstring)
        {
            try
            {
                string file = Path.Combine(LanguageFolder, GetLanguage() + ".ini");
                if (File.Exists(file))
                {
                    using (TalviVel.GetIniFile iniLan = new TalviVel.GetIniFile(file))
                    {
                        string text = Convert.ToString(iniLan.GetStrValue("Language", index, ""));
                        if (text != "")
                        {
                            return text;
                        }
                    }
                }
            }
            catch
            {
            }
            return Defaultstring;
        }

        /// <summary>Writes a line for a debugger or DebugView.</summary>
        public static void OutputDebugMessage(string msg)
        {
            Trace.WriteLine(msg);
        }

        /// <summary>The name with every character that a file name cannot hold replaced by '_'.</summary>
        public static string CheckAvailableString(string name)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            foreach (char c in new char[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' })
            {
                name = name.Replace(c, '_');
            }
            return name;
        }

        /// <summary>Turns the screen saver on or off (while TV runs it is off).</summary>
        public static bool ScreenSaver(bool enable)
        {
            return SystemParametersInfo(SPI_SETSCREENSAVEACTIVE, enable ? 1 : 0, IntPtr.Zero, SPIF_SENDWININICHANGE);
        }

        /// <summary>Gives this process the shutdown privilege that ExitWindowsEx needs for reboot and shutdown.</summary>
        public static bool SetPriv()
        {
            IntPtr hToken;
            if (!OpenProcessToken(Process.GetCurrentProcess().Handle, TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY, out hToken))
            {
                return false;
            }
            TokPriv1Luid tp;
            tp.Count = 1;
            tp.Luid = 0;
            tp.Attr = SE_PRIVILEGE_ENABLED;
            if (!LookupPrivilegeValue(null, SE_SHUTDOWN_NAME, ref tp.Luid))
            {
                return false;
            }
            return AdjustTokenPrivileges(hToken, false, ref tp, 0, IntPtr.Zero, IntPtr.Zero);
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SystemTime
        {
            public short wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct TimeZoneInformation
        {
            public int Bias;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string StandardName;
            public SystemTime StandardDate;
            public int StandardBias;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string DaylightName;
            public SystemTime DaylightDate;
            public int DaylightBias;
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern int GetTimeZoneInformation(out TimeZoneInformation lpTimeZoneInformation);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool GetDiskFreeSpaceEx(string lpDirectoryName, out ulong lpFreeBytesAvailable,
            out ulong lpTotalNumberOfBytes, out ulong lpTotalNumberOfFreeBytes);

        [DllImport("User32.dll")]
        public static extern int FindWindow(string lpClassName, string lpWindowName);

        [DllImport("User32.dll")]
        public static extern int SendMessage(int hWnd, int Msg, int wParam, int lParam);

        [DllImport("User32.dll")]
        public static extern bool PostMessage(int hWnd, int Msg, int wParam, int lParam);

        [DllImport("user32.dll")]
        public static extern int GetDoubleClickTime();

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool ExitWindowsEx(int uFlags, int dwReason);

        // The Realtek demodulator's hardware PID filter (stand-in in stubs/RTKDemod.cs).
        public static bool RTK_BDAFilterInit(int path) { return Realtek.RTKDemod.RTK_BDAFilterInit(path); }
        public static bool RTK_BDAFilterRelease(int path) { return Realtek.RTKDemod.RTK_BDAFilterRelease(path); }
        public static bool RTK_Demod_Byte_Write(byte path, ushort regAddr, int len, byte[] data) { return Realtek.RTKDemod.RTK_Demod_Byte_Write(path, regAddr, len, data); }

        const int SPI_SETSCREENSAVEACTIVE = 0x0011;
        const int SPIF_SENDWININICHANGE = 0x02;
        const int TOKEN_QUERY = 0x08;
        const int TOKEN_ADJUST_PRIVILEGES = 0x20;
        const int SE_PRIVILEGE_ENABLED = 0x02;
        const string SE_SHUTDOWN_NAME = "SeShutdownPrivilege";

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        struct TokPriv1Luid
        {
            public int Count;
            public long Luid;
            public int Attr;
        }

        [DllImport("user32.dll", SetLastError = true)]
        static extern bool SystemParametersInfo(int uiAction, int uiParam, IntPtr pvParam, int fWinIni);

        [DllImport("advapi32.dll", SetLastError = true)]
        static extern bool OpenProcessToken(IntPtr h, int acc, out IntPtr phtok);

        [DllImport("advapi32.dll", SetLastError = true)]
        static extern bool LookupPrivilegeValue(string host, string name, ref long pluid);

        [DllImport("advapi32.dll", SetLastError = true)]
        static extern bool AdjustTokenPrivileges(IntPtr htok, bool disall, ref TokPriv1Luid newst, int len, IntPtr prev, IntPtr relen);
    }

    public class TImportDLL
    {
        /// <summary>Country/language codes (the international dialling code, as CountryCode holds it).</summary>
        public enum LANGUAGE_CODE { JP = 81 }
    }
}

namespace TalviVelUtility.Resolution
{
    /// <summary>
    /// Keep-ratio settings of a channel (stored as KeepRatioType). A namespace, not a class, so that
    /// it does not clash with TalviVel.GC.AnalogType.Resolution in files that use both.
    /// </summary>
    public enum RatioType { BASE_ON_SOURCE = 0, FREE = 2, RATIO_4_3 = 3, RATIO_16_9 = 4 }
}
