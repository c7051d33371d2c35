using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PowerSeries.Services.IniFileService;

namespace PowerSeries.Common.Enums
{
    /// <summary>
    /// An INI file read and written one value at a time, by section and key. Names are compared without regard to
    /// case; the file is read afresh on every call, so each value read is the one on disk.
    /// </summary>
    public class IniFile
    {
        private readonly string path;

        /// <summary>
        /// Works on the INI file at <paramref name="iniPath"/>, which need not exist yet.
        /// </summary>
        public IniFile(string iniPath)
        {
            path = iniPath;
        }

        /// <summary>
        /// Sets <paramref name="key"/> in <paramref name="section"/> to <paramref name="value"/>: an existing key line is
        /// replaced, a new key goes after the section's last key, and a missing section or file is created.
        /// </summary>
        public void IniWriteValue(string section, string key, string value)
        {
            List<string> lines = File.Exists(path) ? File.ReadAllLines(path).ToList() : new List<string>();
            string keyLine = key + "=" + value;
            int sectionLine = lines.FindIndex(l => string.Equals(l.Trim(), "[" + section + "]", StringComparison.OrdinalIgnoreCase));
            if (sectionLine < 0)
            {
                lines.Add("[" + section + "]");
                lines.Add(keyLine);
                File.WriteAllLines(path, lines);
                return;
            }
            int insertAt = sectionLine + 1;
            for (int i = sectionLine + 1; i < lines.Count && !lines[i].Trim().StartsWith("["); i++)
            {
                int equals = lines[i].IndexOf('=');
                if (equals > 0 && string.Equals(lines[i].Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    lines[i] = keyLine;
                    File.WriteAllLines(path, lines);
                    return;
                }
                if (lines[i].Trim().Length > 0)
                {
                    insertAt = i + 1;
                }
            }
            lines.Insert(insertAt, keyLine);
            File.WriteAllLines(path, lines);
        }

        /// <summary>
        /// The value of <paramref name="key"/> in <paramref name="section"/>, without surrounding quotes; an empty
        /// string when the file, section or key is missing.
        /// </summary>
        public string IniReadValue(string section, string key)
        {
            if (!File.Exists(path))
            {
                return string.Empty;
            }
            INIFileService ini = new INIFileService();
            ini.Load(path, INIFileService.Type.File);
            INIFileService.Section iniSection = ini.GetSection(section);
            INIFileService.Key iniKey = iniSection == null ? null : iniSection.FirstOrDefault(k => string.Equals(k.Name, key, StringComparison.OrdinalIgnoreCase));
            if (iniKey == null)
            {
                return string.Empty;
            }
            string result = iniKey.Value;
            if (result.Length >= 2 && ((result[0] == '"' && result[result.Length - 1] == '"') || (result[0] == '\'' && result[result.Length - 1] == '\'')))
            {
                result = result.Substring(1, result.Length - 2);
            }
            return result;
        }
    }
}
