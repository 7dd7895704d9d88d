/*
 * Checks that Scheduled.GetLanuageString returns a key's text from the language file named in the
 * registry, else the caller's default. The registry value and the folder are restored afterwards.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 003's GetLanuageString reads Language\&lt;language&gt;.ini in Application.StartupPath (here the
    /// test host's folder, the only place it looks); the file and the registry's language name are
    /// the test's own and are removed afterwards.
    /// </summary>
    public class ScheduledLanguageTests
    {
        [Fact]
        public void LanguageFileTextElseTheDefault()
        {
            const string keyPath = @"Software\TalviVel Multimedia\TiVme";
            // A GUID makes the name unique, so it has no language file until the test writes one,
            // and the first call must give the default.
            string language = "Test" + Guid.NewGuid().ToString("N");
            string langDir = Path.Combine(Application.StartupPath, "Language");
            string file = Path.Combine(langDir, language + ".ini");
            // The Language folder is removed only if the test made it and it is empty.
            bool madeDir = !Directory.Exists(langDir);
            Directory.CreateDirectory(langDir);
            RegistryKey key = Registry.CurrentUser.CreateSubKey(keyPath);
            object before = key.GetValue("Language");
            key.SetValue("Language", language);
            try
            {
                Assert.Equal("Default", Scheduled.Scheduled.GetLanuageString("100", "Default"));

                File.WriteAllText(file, "[Language]\r\n100=Aufnahme\r\n101=\r\n");
                Assert.Equal("Aufnahme", Scheduled.Scheduled.GetLanuageString("100", "Default"));
                // An empty value and a missing key both give the default.
                Assert.Equal("Default", Scheduled.Scheduled.GetLanuageString("101", "Default"));
                Assert.Equal("Default", Scheduled.Scheduled.GetLanuageString("102", "Default"));
            }
            finally
            {
                File.Delete(file);
                if (madeDir && Directory.GetFileSystemEntries(langDir).Length == 0) Directory.Delete(langDir);
                // Puts back the user's earlier language, or deletes the value if there was none.
                if (before != null) key.SetValue("Language", before); else key.DeleteValue("Language");
                key.Close();
            }
        }
    }
}
