// Localization stand-in (replaces I2 Localization): LocalizationManager over the terms file Resources/I2Languages.csv.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private static readonly List<string> Languages = new List<string>();
        private static readonly List<string> Codes = new List<string>();
        private static Dictionary<string, string[]> terms;
        private static int current;

        public static string CurrentLanguage
        {
            get => Load() ? Languages[current] : "";
            set => Switch(Load() ? IndexOfLanguage(value) : -1);
        }

        public static string CurrentLanguageCode
        {
            get => Load() ? Codes[current] : "";
            set => Switch(Load() ? IndexOfCode(value) : -1);
        }

        public static bool HasLanguage(string language)
        {
            return Load() && IndexOfLanguage(language) >= 0;
        }

        public static List<string> GetAllLanguages()
        {
            Load();
            return new List<string>(Languages);
        }

        public static string GetCurrentDeviceLanguage(bool force = false)
        {
            return Application.systemLanguage.ToString();
        }

        /// <summary>
        /// The four options after Term are ignored, so the text comes back exactly as stored. It
        /// gets none of the right-to-left fixing or parameter filling that I2 can apply to a
        /// translation.
        /// </summary>
        public static string GetTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true, bool applyParameters = false)
        {
            if (!Load() || Term == null || !terms.TryGetValue(Term, out var row))
            {
                return null;
            }
            return string.IsNullOrEmpty(row[current]) ? row.FirstOrDefault(t => !string.IsNullOrEmpty(t)) ?? "" : row[current];
        }

        internal static void LocalizeAll()
        {
            foreach (var localize in UnityEngine.Object.FindObjectsOfType<Localize>())
            {
                localize.OnLocalize();
            }
        }

        private static void Switch(int index)
        {
            if (index >= 0 && index != current)
            {
                current = index;
                LocalizeAll();
            }
        }

        private static int IndexOfLanguage(string name)
        {
            var index = Languages.FindIndex(l => string.Equals(l, name, StringComparison.OrdinalIgnoreCase));
            return index >= 0 || name == null ? index : Languages.FindIndex(l => string.Equals(l, name.Split(" (")[0], StringComparison.OrdinalIgnoreCase));
        }

        private static int IndexOfCode(string code)
        {
            var index = Codes.FindIndex(c => string.Equals(c, code, StringComparison.OrdinalIgnoreCase));
            return index >= 0 || code == null ? index : Codes.FindIndex(c => string.Equals(c, code.Split('-')[0], StringComparison.OrdinalIgnoreCase));
        }

        private static bool Load()
        {
            if (terms != null)
            {
                return Languages.Count > 0;
            }
            var asset = Resources.Load<TextAsset>("I2Languages");
            if (asset == null)
            {
                return false;
            }
            var rows = ParseCsv(asset.text);
            foreach (var header in rows[0].Skip(1))
            {
                var bracket = header.IndexOf('[');
                Languages.Add(bracket < 0 ? header.Trim() : header.Substring(0, bracket).Trim());
                Codes.Add(bracket < 0 ? "" : header.Substring(bracket + 1).TrimEnd(']', ' '));
            }
            terms = new Dictionary<string, string[]>();
            foreach (var row in rows.Skip(1).Where(r => r[0].Length > 0))
            {
                terms[row[0]] = Enumerable.Range(1, Languages.Count).Select(i => i < row.Count ? row[i] : "").ToArray();
            }
            return Languages.Count > 0;
        }

        private static List<List<string>> ParseCsv(string text)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var cell = new StringBuilder();
            var quoted = false;
            for (var i = 0; i < text.Length; i++)
            {
                var c = text[i];
                if (quoted)
                {
                    if (c != '"')
                    {
                        cell.Append(c);
                    }
                    else if (i + 1 < text.Length && text[i + 1] == '"')
                    {
                        cell.Append('"');
                        i++;
                    }
                    else
                    {
                        quoted = false;
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == ',' || c == '\n')
                {
                    row.Add(cell.ToString());
                    cell.Clear();
                    if (c == '\n')
                    {
                        rows.Add(row);
                        row = new List<string>();
                    }
                }
                else if (c != '\r')
                {
                    cell.Append(c);
                }
            }
            row.Add(cell.ToString());
            rows.Add(row);
            return rows;
        }
    }
}
