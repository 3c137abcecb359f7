using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace ElvoRix
{
    /// <summary>
    /// Two ways to read one file. The kernel32 profile calls hit the file on every call. IniReader
    /// loads a case-insensitive snapshot that GetValue, GetKeys and GetSections use. Writes go only
    /// to the file, so the snapshot stays stale until IniReader runs again.
    /// </summary>
    public class clsIniFile
    {
        public string path;

        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section,
                                                             string key, string val,
                                                             string filePath);
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section,
                                                          string key, string def,
                                                          StringBuilder retVal,
                                                          int size,
                                                          string filePath);


        /// <summary>
        /// section name will be stored as a key because key names are unique in the dictionary.
        /// this will improve the performance but decreasing the ease of access.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> ini = new Dictionary<string, Dictionary<string, string>>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// INIFile Constructor.
        /// </summary>
        public clsIniFile(string INIPath)
        {
            path = INIPath;
        }


        /// <summary>
        /// Write Data to the INI File
        /// </summary>
        /// <param name="Section">Section name</param>
        /// <param name="Key">Key Name</param>
        /// <param name="Value">Value Name</param>
        public void IniWriteValue(string Section, string Key, string Value)
        {
            WritePrivateProfileString(Section, Key, Value, path);
        }

        /// <summary>
        /// Read Data Value From the INI File
        /// </summary>
        public string IniReadValue(string Section, string Key)
        {
            var temp = new StringBuilder(255);
            // The profile call copies at most 254 characters plus a terminator, so longer values
            // come back cut short.
            GetPrivateProfileString(Section, Key, "", temp, 255, path);
            return temp.ToString();
        }

        /// <summary>
        /// Read Data Value From the INI File
        /// </summary>
        public string ReadValue(string Section, string Key, string def="")
        {
            var retval = new StringBuilder(255);
            GetPrivateProfileString(Section, Key, "", retval, 255, path);
            var valueFile = retval.ToString();
            // A value made only of spaces counts as missing and yields def.
            if (string.IsNullOrEmpty(valueFile) || string.IsNullOrWhiteSpace(valueFile))
            {
                valueFile = def;
            }
            return valueFile.ToString();
        }

        #region LOAD INI File in Memory Dictionary

        /// <summary>
        /// read valid config lines into dictionary.
        /// </summary>
        /// ignore Comments started with ';'
        public void IniReader()
        {
            // A missing file throws here; nothing in this class catches it.
            var iniFileLines = File.ReadAllText(path);


            ini.Clear();
            var lastSection = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            // Lines before the first header land in the unnamed section, which GetSections leaves
            // out.
            ini[""] = lastSection;

            // Splitting on "\n" and trimming also removes the "\r" of Windows line ends.
            foreach (var cleanLine in from t in iniFileLines.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries).Where(t => !string.IsNullOrWhiteSpace(t)) 
                                      select t.Trim())
            {
                if (cleanLine.StartsWith(";")) continue;

                if (cleanLine.StartsWith("[") && cleanLine.EndsWith("]"))
                {
                    lastSection = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
                    // The line ends with "]", so this strips both brackets: "[EN]" gives "EN". A
                    // repeated header replaces the earlier section with an empty one, and "[]"
                    // replaces the unnamed section.
                    ini[cleanLine.Substring(1, cleanLine.LastIndexOf("]") - 1)] = lastSection;
                    continue;
                }

                var idxOfSeparator = cleanLine.IndexOf("=");
                if (idxOfSeparator == -1)
                {
                    lastSection[cleanLine] = "";
                    continue;
                }
                // Splits at the first "=" without trimming: "a = b=c" stores key "a " with value "
                // b=c". A repeated key keeps its last value.
                lastSection[cleanLine.Substring(0, idxOfSeparator)] = cleanLine.Substring(idxOfSeparator + 1);
            }
        }
        #endregion

        /// <summary>
        /// get key value from ini.
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>value</returns>
        public string GetValue(string key)
        {
            return GetValue(key, "", "");
        }

        /// <summary>
        /// get key value from a specific section.
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="section">section</param>
        /// <returns>value</returns>
        public string GetValue(string key, string section)
        {
            return GetValue(key, section, "");
        }

        /// <summary>
        /// get key value from a specific section, if it's missing return default.
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="default">default value</param>
        /// <returns>value</returns>
        public string GetValue(string key, string section, string @default)
        {
            if (!ini.ContainsKey(section)) return @default;
            if (!ini[section].ContainsKey(key)) return @default;
            // Only stored values get "#" turned into line breaks; a returned default keeps its
            // "#".
            return ini[section][key].Replace("#", "\r\n");
        }

        public string[] GetKeys(string section)
        {
            if (!ini.ContainsKey(section)) return new string[0];
            return ini[section].Keys.ToArray();
        }

        public string[] GetSections()
        {
            return ini.Keys.Where(t => t != "").ToArray();
        }
    }
}
