using System;
using System.IO;
using Microsoft.Win32;
using TalviVelUtility;
using Xunit;

namespace Tests
{
    /// <summary>
    /// TalviVelUtility.Utility.GetLanuageString: the language comes from the user's "Language"
    /// setting (HKCU\Software\Renmelio\TiVme), else from Language\Lang.ini by the system language ID;
    /// the text from Language\&lt;language&gt;.ini beside the program, else the caller's default.
    /// </summary>
    public class UtilityTests : IDisposable
    {
        private readonly string langDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Language");
        private readonly RegistryKey key = Registry.CurrentUser.CreateSubKey(Utility.RegKey);
        private readonly object before;

        public UtilityTests()
        {
            before = key.GetValue("Language");
            Directory.CreateDirectory(langDir);
        }

        public void Dispose()
        {
            if (before != null) key.SetValue("Language", before); else key.DeleteValue("Language", false);
            key.Close();
            foreach (string f in new[] { "UtilLangA.ini", "UtilLangB.ini", "Lang.ini" })
                File.Delete(Path.Combine(langDir, f));
        }

        [Fact]
        public void TextOfTheChosenLanguageElseTheDefault()
        {
            File.WriteAllText(Path.Combine(langDir, "UtilLangA.ini"), "[Language]\r\nScan=Suchen\r\nStop=\r\n");
            key.SetValue("Language", "UtilLangA");

            Assert.Equal("Suchen", Utility.GetLanuageString(Utility.CountryString.Scan.Key, Utility.CountryString.Scan.Value));
            // A key the file lacks, or leaves empty, gives the caller's text.
            Assert.Equal("Scan Over", Utility.GetLanuageString("ScanOver", "Scan Over"));
            Assert.Equal("Stop", Utility.GetLanuageString(Utility.Stop.Key, Utility.Stop.Value));

            // A language without a file gives the caller's text.
            key.SetValue("Language", "UtilLangMissing");
            Assert.Equal("Scan", Utility.GetLanuageString("Scan", "Scan"));
        }

        [Fact]
        public void WithoutASettingLangIniNamesTheLanguage()
        {
            string id = Convert.ToString(Registry.GetValue("HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Control\\Nls\\Language", "Default", "0409") ?? "0409");
            File.WriteAllText(Path.Combine(langDir, "Lang.ini"), "[Language]\r\n" + id + "=UtilLangB\r\n");
            File.WriteAllText(Path.Combine(langDir, "UtilLangB.ini"), "[Language]\r\nCable=Kabel\r\n");
            key.SetValue("Language", string.Empty);

            Assert.Equal("UtilLangB", Utility.GetLanguage());
            Assert.Equal("Kabel", Utility.GetLanuageString(Utility.AnalogInputString.CableValue.Key, Utility.AnalogInputString.CableValue.Value));

            // No Lang.ini: English, and with no English.ini the default text.
            File.Delete(Path.Combine(langDir, "Lang.ini"));
            Assert.Equal("English", Utility.GetLanguage());
        }
    }
}
