using System;
using System.Collections.Generic;
using System.IO;

namespace SoldaTec
{
    // Config.txt in the Windows .ini format that the game reads:
    // [Section] headers and Key=Value lines, names matched without regard to case.
    // Each call works on the file as it is on disk.
    public class IniFile
    {
        private readonly string path;

        public IniFile(string path)
        {
            this.path = path;
        }

        public string Read(string section, string key, string def)
        {
            List<string> lines = ReadLines();
            int index = Find(lines, section, key, out _);

            if (index < 0)
                return def;

            // Find only returns lines with a name before '=', so IndexOf is never -1 here. The
            // value is everything after the first '=', so "a=b=c" gives "b=c".
            return lines[index].Substring(lines[index].IndexOf('=') + 1).Trim();
        }

        public void Write(string section, string key, string value)
        {
            // Reading again here keeps keys that another IniFile on the same path wrote since this
            // one last read.
            List<string> lines = ReadLines();
            int index = Find(lines, section, key, out int sectionEnd);

            if (index >= 0)
            {
                // The whole line is rewritten in the caller's spelling, so "w = 800" becomes
                // "W=1024".
                lines[index] = key + "=" + value;
            }
            else
            {
                // If the section is absent, its header is appended at the end and the key goes
                // straight after it.
                if (sectionEnd < 0)
                {
                    lines.Add("[" + section + "]");
                    sectionEnd = lines.Count;
                }

                // sectionEnd follows the last line that is not blank, so a blank line before the
                // next header stays below the new key.
                lines.Insert(sectionEnd, key + "=" + value);
            }

            // UTF-8 with no byte-order mark
            File.WriteAllLines(path, lines);
        }

        private List<string> ReadLines()
        {
            // With no file, Read gives the default and Write creates the file.
            if (!File.Exists(path))
                return new List<string>();

            return new List<string>(File.ReadAllLines(path));
        }

        // Index of the key's line in the first [section], else -1.
        // sectionEnd: the index after the section's last line that is not blank, else -1.
        private static int Find(List<string> lines, string section, string key, out int sectionEnd)
        {
            sectionEnd = -1;

            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();

                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    // A later header ends the matching section, so a repeated [section] further
                    // down is never searched.
                    if (sectionEnd >= 0)
                        break;

                    if (Same(line.Substring(1, line.Length - 2), section))
                        sectionEnd = i + 1;

                    continue;
                }

                if (sectionEnd < 0 || line.Length == 0)
                    continue;

                sectionEnd = i + 1;

                int equals = line.IndexOf('=');

                // equals > 0 skips lines that start with '='.
                if (equals > 0 && Same(line.Substring(0, equals), key))
                    return i;
            }

            return -1;
        }

        private static bool Same(string name, string wanted)
        {
            return string.Equals(name.Trim(), wanted, StringComparison.OrdinalIgnoreCase);
        }
    }
}
