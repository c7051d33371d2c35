using System;
using System.Collections.Generic;
using System.Linq;

namespace PowerSeries.Services.IniFileService
{
    /// <summary>
    /// Reads an INI file into its sections and their keys, in file order. Lines starting with ';' or '#' are comments;
    /// values are kept as written, quotes included.
    /// </summary>
    public class INIFileService
    {
        /// <summary>
        /// What the source given to Load is.
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// The path of an INI file.
            /// </summary>
            File
        }

        /// <summary>
        /// One "Name=Value" line of a section.
        /// </summary>
        public class Key
        {
            /// <summary>
            /// Text before the first '=', trimmed.
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// Text after the first '=', trimmed.
            /// </summary>
            public string Value { get; set; }
        }

        /// <summary>
        /// A "[Name]" section with the keys that follow it.
        /// </summary>
        public class Section : List<Key>
        {
            /// <summary>
            /// Text between the brackets, trimmed.
            /// </summary>
            public string Name { get; set; }
        }

        private readonly List<Section> sections = new List<Section>();

        /// <summary>
        /// The sections read by the last Load, in file order.
        /// </summary>
        public List<Section> Sections
        {
            get { return sections; }
        }

        /// <summary>
        /// Reads the INI file <paramref name="source"/>, replacing what an earlier Load read. A missing file throws.
        /// Key lines before the first section are skipped.
        /// </summary>
        public void Load(string source, Type type)
        {
            sections.Clear();
            Section section = null;
            foreach (string rawLine in System.IO.File.ReadAllLines(source))
            {
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith(";") || line.StartsWith("#"))
                {
                    continue;
                }
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = new Section { Name = line.Substring(1, line.Length - 2).Trim() };
                    sections.Add(section);
                    continue;
                }
                int equals = line.IndexOf('=');
                if (section != null && equals > 0)
                {
                    section.Add(new Key { Name = line.Substring(0, equals).Trim(), Value = line.Substring(equals + 1).Trim() });
                }
            }
        }

        /// <summary>
        /// The section of that name, compared without regard to case, or null when the file has none.
        /// </summary>
        public Section GetSection(string name)
        {
            return sections.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
