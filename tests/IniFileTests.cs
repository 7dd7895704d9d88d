/*
 * Checks that GetIniFile reads and SetInifile writes profile files the way Windows does. Each test
 * runs in its own temp folder, which the constructor makes and Dispose deletes.
 */
using System;
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>TalviVel.GetIniFile / SetInifile as Windows profile files behave, in a temp folder.</summary>
    public class IniFileTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "ini-" + Guid.NewGuid().ToString("N"));

        public IniFileTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ReadsSectionsInFileOrderAndMatchesNamesInAnyCase()
        {
            string path = Path.Combine(dir, "Country.ini");
            // The file mixes a comment line, a hex value, a quoted value with a space, a negative
            // number and an empty section.
            File.WriteAllText(path, "; comment\r\n[Zeta]\r\nCount = 0x10\r\n[alpha]\r\nName=\"Two words\"\r\nNeg=-7\r\n[Mid]\r\n");

            TalviVel.GetIniFile ini = new TalviVel.GetIniFile(path);
            // Sections come back in file order and spelled as in the file. The lookups below match
            // names in any case, strip the quotes and read 0x10 as 16.
            Assert.Equal(new[] { "Zeta", "alpha", "Mid" }, ini.GetAllSection());
            Assert.Equal("Two words", ini.GetStrValue("ALPHA", "name", "x"));
            Assert.Equal(16, ini.GetIntValue("zeta", "COUNT", 0));
            Assert.Equal(-7, ini.GetIntValue("Alpha", "Neg", 0));
            // A missing key, a missing section or a missing file gives the default or no sections.
            Assert.Equal("x", ini.GetStrValue("Mid", "Name", "x"));
            Assert.Equal(5, ini.GetIntValue("None", "Count", 5));
            Assert.Empty(new TalviVel.GetIniFile(Path.Combine(dir, "missing.ini")).GetAllSection());
        }

        [Fact]
        public void WritesOnlyOnUpdateFileAndKeepsTheRestOfTheFile()
        {
            string path = Path.Combine(dir, "Frequency.ini");
            File.WriteAllText(path, "[A]\r\n; keep me\r\nD1=474000\r\nDCount=1\r\n\r\n[B]\r\nx=1\r\n");

            TalviVel.SetInifile set = new TalviVel.SetInifile(path);
            // SetInifile holds its changes: lower-case names update D1 in A, B is deleted and C is
            // new, yet the file still shows 474000 until UpdateFile.
            set.SetStrValue("a", "d1", "482000");
            set.SetStrValue("A", "D2", "490000");
            set.DelSection("b");
            set.SetStrValue("C", "New", "v");
            Assert.Equal("474000", new TalviVel.GetIniFile(path).GetStrValue("A", "D1", ""));
            set.UpdateFile();

            TalviVel.GetIniFile ini = new TalviVel.GetIniFile(path);
            Assert.Equal(new[] { "A", "C" }, ini.GetAllSection());
            Assert.Equal("482000", ini.GetStrValue("A", "D1", ""));
            Assert.Equal("490000", ini.GetStrValue("A", "D2", ""));
            // Keys and comment lines that were not touched survive the rewrite.
            Assert.Equal(1, ini.GetIntValue("A", "DCount", 0));
            Assert.Contains("; keep me", File.ReadAllText(path));

            // Calling Dispose after a change without UpdateFile leaves D1 at 482000 in the file.
            set.SetStrValue("A", "D1", "0");
            set.Dispose();
            Assert.Equal("482000", new TalviVel.GetIniFile(path).GetStrValue("A", "D1", ""));
        }
    }
}
