// Replaces the maker's BLSoft IniFile library, which no registry serves: reads and writes the
// [Section] and Key=Value lines of settings.ini with only the members that Globals.cs calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace BLSoft
{
    public class IniFile
    {
        private readonly string path;

        public IniFile(string path)
        {
            this.path = path;
        }

        public string ReadValue(string section, string key, string defaultValue)
        {
            List<string> lines = ReadLines();
            int end;
            int index = Find(lines, section, key, out end);
            if (index < 0)
            {
                return defaultValue;
            }
            return lines[index].Substring(lines[index].IndexOf('=') + 1).Trim();
        }

        public int ReadValue(string section, string key, int defaultValue)
        {
            int value;
            return int.TryParse(ReadValue(section, key, null), out value) ? value : defaultValue;
        }

        public bool ReadValue(string section, string key, bool defaultValue)
        {
            bool value;
            return bool.TryParse(ReadValue(section, key, null), out value) ? value : defaultValue;
        }

        public void WriteValue(string section, string key, object value)
        {
            List<string> lines = ReadLines();
            string line = key + "=" + value;
            int end;
            int index = Find(lines, section, key, out end);
            if (index >= 0)
            {
                lines[index] = line;
            }
            else
            {
                if (end < 0)
                {
                    lines.Add("[" + section + "]");
                    end = lines.Count;
                }
                lines.Insert(end, line);
            }
            File.WriteAllLines(path, lines);
        }

        private List<string> ReadLines()
        {
            return File.Exists(path) ? new List<string>(File.ReadAllLines(path)) : new List<string>();
        }

        // Gives the index of the key's line in the first matching section, or -1; end is the
        // index after the section's last non-blank line, or -1 when the section is absent.
        private static int Find(List<string> lines, string section, string key, out int end)
        {
            end = -1;
            for (int i = 0; i < lines.Count; i++)
            {
                string text = lines[i].Trim();
                if (text.StartsWith("[") && text.EndsWith("]"))
                {
                    if (end >= 0)
                    {
                        break;
                    }
                    if (Same(text.Substring(1, text.Length - 2), section))
                    {
                        end = i + 1;
                    }
                }
                else if (end >= 0 && text.Length > 0)
                {
                    end = i + 1;
                    int equals = text.IndexOf('=');
                    if (equals >= 0 && Same(text.Substring(0, equals), key))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        private static bool Same(string a, string b)
        {
            return string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);
        }
    }
}
