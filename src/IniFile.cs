using System;
using System.Collections.Generic;
using System.IO;

namespace Ini
{
    /// <summary>
    /// Reads and writes the program's INI files (TMMAIN.INI, TMPROJEKT.INI). File name, sections
    /// and keys match without regard to case, as with the Windows profile functions; a missing
    /// file, section or key reads as "".
    /// </summary>
    public class IniFile
    {
        public string path;

        public IniFile(string INIPath)
        {
            path = INIPath;
        }

        //-----------------------------------------------------------------------------------------------------
        // Schreibt einen Wert; Datei und Abschnitt werden bei Bedarf angelegt, alle anderen Zeilen bleiben
        //------
        public void IniWriteValue(string Section, string Key, string Value)
        {
            string cFile = FindFile();
            List<string> aLines = File.Exists(cFile) ? new List<string>(File.ReadAllLines(cFile)) : new List<string>();
            int nSection = FindSection(aLines, Section);
            if (nSection < 0)
            {
                aLines.Add("[" + Section + "]");
                aLines.Add(Key + "=" + Value);
            }
            else
            {
                int nEnd = nSection + 1;
                while (nEnd < aLines.Count && !aLines[nEnd].TrimStart().StartsWith("["))
                {
                    if (IsKey(aLines[nEnd], Key))
                    {
                        aLines[nEnd] = Key + "=" + Value;
                        File.WriteAllLines(cFile, aLines.ToArray());
                        return;
                    }
                    nEnd++;
                }
                // New keys go after the last non-empty line of the section.
                while (nEnd > nSection + 1 && aLines[nEnd - 1].Trim().Length == 0)
                {
                    nEnd--;
                }
                aLines.Insert(nEnd, Key + "=" + Value);
            }
            File.WriteAllLines(cFile, aLines.ToArray());
        }

        //-----------------------------------------------------------------------------------------------------
        // Liest einen Wert; fehlt Datei, Abschnitt oder Schlüssel, wird "" zurückgegeben
        //------
        public string IniReadValue(string Section, string Key)
        {
            string cFile = FindFile();
            if (!File.Exists(cFile))
            {
                return "";
            }
            string[] aLines = File.ReadAllLines(cFile);
            int nSection = FindSection(aLines, Section);
            if (nSection < 0)
            {
                return "";
            }
            for (int n = nSection + 1; n < aLines.Length && !aLines[n].TrimStart().StartsWith("["); n++)
            {
                if (IsKey(aLines[n], Key))
                {
                    return aLines[n].Substring(aLines[n].IndexOf('=') + 1).Trim();
                }
            }
            return "";
        }

        // The file as it is spelled in its folder, found without regard to case.
        private string FindFile()
        {
            string cFolder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(cFolder) && Directory.Exists(cFolder) && !File.Exists(path))
            {
                foreach (string cFile in Directory.GetFiles(cFolder))
                {
                    if (string.Equals(Path.GetFileName(cFile), Path.GetFileName(path), StringComparison.OrdinalIgnoreCase))
                    {
                        return cFile;
                    }
                }
            }
            return path;
        }

        private static int FindSection(IList<string> aLines, string Section)
        {
            for (int n = 0; n < aLines.Count; n++)
            {
                if (string.Equals(aLines[n].Trim(), "[" + Section + "]", StringComparison.OrdinalIgnoreCase))
                {
                    return n;
                }
            }
            return -1;
        }

        private static bool IsKey(string cLine, string Key)
        {
            int n = cLine.IndexOf('=');
            return n > 0 && string.Equals(cLine.Substring(0, n).Trim(), Key, StringComparison.OrdinalIgnoreCase);
        }
    }
}
