using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Brarivik.Model.Common.ExtensionLib
{
    /// <summary>
    /// Reads and writes values of an ini file ([section], key=value lines). A missing file,
    /// section or key reads as an empty string; writing creates them.
    /// </summary>
    public class iniFile
    {
        private readonly string _path;

        public iniFile(string path)
        {
            _path = path;
        }

        public string ReadValue(string section, string key)
        {
            if (!File.Exists(_path)) return string.Empty;
            string current = null;
            foreach (var raw in File.ReadAllLines(_path))
            {
                var line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = line.Substring(1, line.Length - 2).Trim();
                    continue;
                }
                int eq = line.IndexOf('=');
                if (eq > 0 && string.Equals(current, section, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return line.Substring(eq + 1).Trim();
                }
            }
            return string.Empty;
        }

        public void WriteValue(string section, string key, string value)
        {
            var lines = File.Exists(_path) ? File.ReadAllLines(_path).ToList() : new List<string>();
            string current = null;
            int sectionEnd = -1;
            for (int i = 0; i < lines.Count; i++)
            {
                var line = lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = line.Substring(1, line.Length - 2).Trim();
                    continue;
                }
                if (!string.Equals(current, section, StringComparison.OrdinalIgnoreCase)) continue;
                sectionEnd = i;
                int eq = line.IndexOf('=');
                if (eq > 0 && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    lines[i] = key + "=" + value;
                    File.WriteAllLines(_path, lines);
                    return;
                }
            }
            if (sectionEnd < 0)
            {
                int header = lines.FindIndex(l => string.Equals(l.Trim(), "[" + section + "]", StringComparison.OrdinalIgnoreCase));
                if (header < 0)
                {
                    lines.Add("[" + section + "]");
                    header = lines.Count - 1;
                }
                sectionEnd = header;
            }
            lines.Insert(sectionEnd + 1, key + "=" + value);
            File.WriteAllLines(_path, lines);
        }
    }
}
