// The INI-file classes TalviVel.GetIniFile and TalviVel.SetInifile, written from their callers in
// 001, 003, 007 and 010.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TalviVel
{
    /// <summary>
    /// The INI-file text held in memory, read and written as Windows profile files are: "[section]"
    /// headers, "key=value" lines, ';' comments; sections and keys match case-insensitively.
    /// </summary>
    internal class IniText
    {
        public class Section
        {
            public string Name;
            public List<string> Lines = new List<string>();
        }

        public List<string> Head = new List<string>();
        public List<Section> Sections = new List<Section>();
        public Encoding FileEncoding = Encoding.Default;

        public IniText(string path)
        {
            if (!File.Exists(path)) return;
            using (StreamReader reader = new StreamReader(path, Encoding.Default, true))
            {
                Section current = null;
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string t = line.Trim();
                    if (t.StartsWith("[") && t.IndexOf(']') > 0)
                    {
                        string name = t.Substring(1, t.IndexOf(']') - 1).Trim();
                        current = Find(name);
                        if (current == null)
                        {
                            current = new Section { Name = name };
                            Sections.Add(current);
                        }
                    }
                    else if (current == null) Head.Add(line);
                    else current.Lines.Add(line);
                }
                FileEncoding = reader.CurrentEncoding;
            }
        }

        public Section Find(string name)
        {
            foreach (Section s in Sections)
            {
                if (string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)) return s;
            }
            return null;
        }

        /// <summary>The index of the key's line in the section, or -1.</summary>
        public static int FindKey(Section s, string key)
        {
            for (int i = 0; i < s.Lines.Count; i++)
            {
                string t = s.Lines[i].TrimStart();
                int eq = t.IndexOf('=');
                if (t.StartsWith(";") || eq < 0) continue;
                if (string.Equals(t.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase)) return i;
            }
            return -1;
        }

        /// <summary>The value of the key (trimmed, one pair of quotes removed), or null.</summary>
        public string GetValue(string section, string key)
        {
            Section s = Find(section);
            if (s == null) return null;
            int i = FindKey(s, key);
            if (i < 0) return null;
            string line = s.Lines[i];
            string value = line.Substring(line.IndexOf('=') + 1).Trim();
            if (value.Length >= 2 && (value[0] == '"' || value[0] == '\'') && value[value.Length - 1] == value[0])
            {
                value = value.Substring(1, value.Length - 2);
            }
            return value;
        }

        public void SetValue(string section, string key, string value)
        {
            Section s = Find(section);
            if (s == null)
            {
                s = new Section { Name = section };
                Sections.Add(s);
            }
            int i = FindKey(s, key);
            if (i >= 0)
            {
                s.Lines[i] = key + "=" + value;
                return;
            }
            // A new key goes after the section's last non-blank line.
            int end = s.Lines.Count;
            while (end > 0 && s.Lines[end - 1].Trim() == "") end--;
            s.Lines.Insert(end, key + "=" + value);
        }

        public void Save(string path)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string line in Head) sb.Append(line).Append("\r\n");
            foreach (Section s in Sections)
            {
                sb.Append('[').Append(s.Name).Append("]\r\n");
                foreach (string line in s.Lines) sb.Append(line).Append("\r\n");
            }
            File.WriteAllText(path, sb.ToString(), FileEncoding);
        }
    }

    /// <summary>
    /// Reads an INI file; the file is read once, when the object is made. A missing file reads as
    /// empty, so every value comes back as the caller's default.
    /// </summary>
    public class GetIniFile : IDisposable
    {
        private IniText ini;

        public GetIniFile(string path)
        {
            ini = new IniText(path);
        }

        /// <summary>The section names in file order.</summary>
        public string[] GetAllSection()
        {
            List<string> names = new List<string>();
            foreach (IniText.Section s in ini.Sections) names.Add(s.Name);
            return names.ToArray();
        }

        public string GetStrValue(string section, string key, string defaultValue)
        {
            string value = ini.GetValue(section, key);
            return value ?? defaultValue;
        }

        /// <summary>
        /// The leading integer of the value: an optional sign, then decimal digits or "0x" and hex
        /// digits. A missing or empty value gives the default; a value with no digits gives 0.
        /// </summary>
        public int GetIntValue(string section, string key, int defaultValue)
        {
            string value = ini.GetValue(section, key);
            if (string.IsNullOrEmpty(value)) return defaultValue;

            int pos = 0, sign = 1, numBase = 10;
            long result = 0;
            if (value[0] == '-' || value[0] == '+')
            {
                sign = value[0] == '-' ? -1 : 1;
                pos++;
            }
            if (value.Length > pos + 1 && value[pos] == '0' && (value[pos + 1] == 'x' || value[pos + 1] == 'X'))
            {
                numBase = 16;
                pos += 2;
            }
            for (; pos < value.Length; pos++)
            {
                int digit = "0123456789abcdef".IndexOf(char.ToLowerInvariant(value[pos]));
                if (digit < 0 || digit >= numBase) break;
                result = unchecked(result * numBase + digit);
            }
            return unchecked((int)(sign * result));
        }

        public void Dispose()
        {
            ini = null;
        }
    }

    /// <summary>
    /// Writes an INI file. SetStrValue and DelSection are kept until UpdateFile, which reads the
    /// file as it is then, applies them in order and writes it back; Dispose drops what was not
    /// written.
    /// </summary>
    public class SetInifile : IDisposable
    {
        private string filePath;
        // Each change: section, key, value; a null key deletes the section.
        private List<string[]> changes = new List<string[]>();

        public SetInifile(string path)
        {
            filePath = path;
        }

        public void SetStrValue(string section, string key, string value)
        {
            changes.Add(new string[] { section, key, value ?? "" });
        }

        public void DelSection(string section)
        {
            changes.Add(new string[] { section, null, null });
        }

        public void UpdateFile()
        {
            if (changes.Count == 0) return;
            IniText ini = new IniText(filePath);
            foreach (string[] change in changes)
            {
                if (change[1] != null)
                {
                    ini.SetValue(change[0], change[1], change[2]);
                }
                else
                {
                    IniText.Section s = ini.Find(change[0]);
                    if (s != null) ini.Sections.Remove(s);
                }
            }
            ini.Save(filePath);
            changes.Clear();
        }

        public void Dispose()
        {
            changes.Clear();
        }
    }
}
