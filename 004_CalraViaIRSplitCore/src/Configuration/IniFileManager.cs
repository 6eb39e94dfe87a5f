using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.Common.Configuration
{
    /// <summary>
    /// Reads and writes "key=value" entries under "[section]" headers of a .ini file; section and
    /// key names are matched case-insensitively.
    /// </summary>
    public class IniFileManager
    {
        private readonly string m_filePath;

        public IniFileManager(string filePath)
        {
            Check.ValidateNotNullPrecondition(filePath);
            m_filePath = filePath;
        }

        /// <summary>
        /// Returns the index of the line holding the key inside the section, -1 if absent;
        /// sectionEnd is the index after the section's last line, -1 if the section is absent.
        /// </summary>
        private static int _FindKey(List<string> lines, string section, string key, out int sectionEnd)
        {
            sectionEnd = -1;
            bool inSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    inSection = string.Compare(line.Substring(1, line.Length - 2).Trim(), section, true) == 0;
                    if (inSection)
                    {
                        sectionEnd = i + 1;
                    }
                    continue;
                }
                if (!inSection)
                {
                    continue;
                }
                sectionEnd = i + 1;
                int idx = line.IndexOf('=');
                if (idx > 0 && string.Compare(line.Substring(0, idx).Trim(), key, true) == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        private List<string> _ReadLines()
        {
            return File.Exists(m_filePath) ? new List<string>(File.ReadAllLines(m_filePath, Encoding.UTF8)) : new List<string>();
        }

        /// <summary>
        /// Returns the value of the key, or null when the file, the section or the key is missing.
        /// </summary>
        public string GetString(string section, string key)
        {
            List<string> lines = _ReadLines();
            int sectionEnd;
            int idx = _FindKey(lines, section, key, out sectionEnd);
            if (idx < 0)
            {
                return null;
            }
            string line = lines[idx];
            return line.Substring(line.IndexOf('=') + 1).Trim();
        }

        /// <summary>
        /// Sets the key, adding the section, the key or the file itself when missing.
        /// </summary>
        public void Write(string section, string key, string value)
        {
            List<string> lines = _ReadLines();
            int sectionEnd;
            int idx = _FindKey(lines, section, key, out sectionEnd);
            string entry = key + "=" + value;
            if (idx >= 0)
            {
                lines[idx] = entry;
            }
            else if (sectionEnd >= 0)
            {
                lines.Insert(sectionEnd, entry);
            }
            else
            {
                lines.Add("[" + section + "]");
                lines.Add(entry);
            }

            string folder = Path.GetDirectoryName(Path.GetFullPath(m_filePath));
            Directory.CreateDirectory(folder);
            File.WriteAllLines(m_filePath, lines.ToArray(), new UTF8Encoding(false));
        }
    }
}
