/*
 * Reads and writes key=value pairs grouped under [section] headers in a plain text INI file.
 * Every call reads the file afresh; Write rewrites the whole file.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Pult
{
    internal class IniFile
    {
        private readonly string path;

        public IniFile(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// Returns the text after the first '=', trimmed. It returns an empty string when the file,
        /// the section or the key is missing, so a missing key and an empty value look the same.
        /// </summary>
        public string ReadINI(string section, string key)
        {
            var lines = ReadLines();
            int index = FindKey(lines, section, key);
            return index < 0 ? string.Empty : lines[index].Substring(lines[index].IndexOf('=') + 1).Trim();
        }

        /// <summary>
        /// The parameter order here is key, then section, which is the reverse of the other
        /// methods.
        /// </summary>
        public bool KeyExists(string key, string section)
        {
            return FindKey(ReadLines(), section, key) >= 0;
        }

        /// <summary>
        /// An existing key line is replaced in place. Otherwise the pair is inserted before the
        /// next header after the section, and the section is appended if it is absent. For example,
        /// writing A,y,2 into "[A]","x=1","[B]" gives "[A]","x=1","y=2","[B]".
        /// </summary>
        public void Write(string section, string key, string value)
        {
            var lines = ReadLines();
            int index = FindKey(lines, section, key);
            if (index >= 0)
            {
                lines[index] = key + "=" + value;
            }
            else
            {
                int sectionIndex = lines.FindIndex(l => IsSection(l, section));
                if (sectionIndex < 0)
                {
                    lines.Add("[" + section + "]");
                    sectionIndex = lines.Count - 1;
                }
                int end = sectionIndex + 1;
                while (end < lines.Count && !lines[end].TrimStart().StartsWith("["))
                    end++;
                lines.Insert(end, key + "=" + value);
            }
            File.WriteAllLines(path, lines);
        }

        private List<string> ReadLines()
        {
            // A missing file gives an empty list, and Write then creates the file.
            return File.Exists(path) ? new List<string>(File.ReadAllLines(path)) : new List<string>();
        }

        private static bool IsSection(string line, string section)
        {
            // Matching ignores case and the spaces around the header.
            return string.Equals(line.Trim(), "[" + section + "]", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Lines before any header are never matched. If a section appears twice, both copies are
        /// searched and the first matching key wins. The key name is compared case-insensitively
        /// against the text before the first '='.
        /// </summary>
        private static int FindKey(List<string> lines, string section, string key)
        {
            bool inSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("["))
                    inSection = IsSection(line, section);
                else if (inSection && line.Contains("=")
                    && string.Equals(line.Substring(0, line.IndexOf('=')).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }
    }
}
