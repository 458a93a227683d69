/*
 * Reads and writes single key values of a text INI file whose path is fixed at construction. Each
 * call reads the whole file again, section and key names match case-insensitively after trimming,
 * and lines are not otherwise interpreted. A write saves the whole file again.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ValdaTia
{
    /// <summary>
    /// Reads and writes the values of an INI file.
    /// </summary>
    internal class INIFile
    {
        private string m_Path;

        public INIFile(string INIPath)
        {
            m_Path = INIPath;
        }

        /// <summary>
        /// Returns "" both for a missing file and for a missing key. Lines before the first header
        /// are skipped, because a null CurrentSection never equals Section.
        /// </summary>
        public string IniReadValue(string Section, string Key)
        {
            if (!File.Exists(m_Path))
                return "";
            string CurrentSection = null;
            foreach (string Line in File.ReadAllLines(m_Path))
            {
                string Trimmed = Line.Trim();
                if (Trimmed.StartsWith("[") && Trimmed.EndsWith("]"))
                    CurrentSection = Trimmed.Substring(1, Trimmed.Length - 2).Trim();
                else if (Section.Equals(CurrentSection, StringComparison.OrdinalIgnoreCase) && Trimmed.Contains("="))
                {
                    // Splits at the first '=' only, so "url = a=b" gives the key "url" and the
                    // value "a=b".
                    string[] Parts = Trimmed.Split(new char[] { '=' }, 2);
                    if (Parts[0].Trim().Equals(Key, StringComparison.OrdinalIgnoreCase))
                        return Parts[1].Trim();
                }
            }
            return "";
        }

        public void IniWriteValue(string Section, string Key, string Value)
        {
            List<string> Lines = new List<string>();
            if (File.Exists(m_Path))
                Lines.AddRange(File.ReadAllLines(m_Path));

            // InsertAt follows the last non-blank line of the matching section. For "[S]", "a=1",
            // "", "[T]" it ends at 2, so a new key goes after "a=1" and before the blank line.
            int SectionLine = -1;
            int InsertAt = -1;
            for (int i = 0; i < Lines.Count; i++)
            {
                string Trimmed = Lines[i].Trim();
                if (Trimmed.StartsWith("[") && Trimmed.EndsWith("]"))
                {
                    // The next header ends the search, so only the first section with the matching
                    // name is changed.
                    if (SectionLine >= 0)
                        break;
                    if (Trimmed.Substring(1, Trimmed.Length - 2).Trim().Equals(Section, StringComparison.OrdinalIgnoreCase))
                        SectionLine = InsertAt = i + 1;
                }
                else if (SectionLine >= 0 && Trimmed.Length > 0)
                {
                    if (Trimmed.Split('=')[0].Trim().Equals(Key, StringComparison.OrdinalIgnoreCase))
                    {
                        // The line is rewritten as Key=Value, which drops the old spacing and the
                        // old spelling of the key.
                        Lines[i] = Key + "=" + Value;
                        File.WriteAllLines(m_Path, Lines.ToArray());
                        return;
                    }
                    InsertAt = i + 1;
                }
            }
            // With no matching section, a new header is appended at the end of the file and the
            // key is placed right after it.
            if (SectionLine < 0)
            {
                Lines.Add("[" + Section + "]");
                InsertAt = Lines.Count;
            }
            Lines.Insert(InsertAt, Key + "=" + Value);
            File.WriteAllLines(m_Path, Lines.ToArray());
        }
    }
}
