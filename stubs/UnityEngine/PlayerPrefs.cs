// Stand-in for Unity's UnityEngine.PlayerPrefs (engine stand-in, written from the game's callers).
// Saved as a text file, one "type<TAB>key<TAB>value" a line, in the folder named by GAME_PREFS_DIR
// (default ./prefs). Save() writes it; the host saves on quit as the Unity player does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> sValues;

        public static string Folder
        {
            get
            {
                // The variable is read on each access, so Save and Reload follow a changed
                // GAME_PREFS_DIR, while values already in memory stay until the next Reload.
                string tFolder = Environment.GetEnvironmentVariable("GAME_PREFS_DIR");
                return Path.GetFullPath(string.IsNullOrEmpty(tFolder) ? "prefs" : tFolder);
            }
        }

        private static string FilePath
        {
            get { return Path.Combine(Folder, "playerprefs.txt"); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (sValues == null)
                {
                    Reload();
                }
                return sValues;
            }
        }

        /// <summary>Not Unity: forgets unsaved values and reads the file again, as a new start of the player does.</summary>
        public static void Reload()
        {
            sValues = new Dictionary<string, object>();
            if (!File.Exists(FilePath))
            {
                return;
            }
            foreach (string tLine in File.ReadAllLines(FilePath, Encoding.UTF8))
            {
                string[] tParts = tLine.Split('\t');
                if (tParts.Length != 3)
                {
                    continue;
                }
                string tKey = Unescape(tParts[1]);
                string tValue = Unescape(tParts[2]);
                int tInt;
                // Only int and string lines are read back, so a line of any other type, or an int
                // that does not parse, is dropped, while Unity's prefs also hold floats.
                if (tParts[0] == "int" && int.TryParse(tValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out tInt))
                {
                    sValues[tKey] = tInt;
                }
                else if (tParts[0] == "string")
                {
                    sValues[tKey] = tValue;
                }
            }
        }

        public static void Save()
        {
            Directory.CreateDirectory(Folder);
            StringBuilder tText = new StringBuilder();
            foreach (KeyValuePair<string, object> tEntry in Values)
            {
                string tType = tEntry.Value is int ? "int" : "string";
                string tValue = Convert.ToString(tEntry.Value, CultureInfo.InvariantCulture);
                tText.Append(tType).Append('\t').Append(Escape(tEntry.Key)).Append('\t').Append(Escape(tValue)).Append('\n');
            }
            File.WriteAllText(FilePath, tText.ToString(), new UTF8Encoding(false));
        }

        private static string Escape(string pText)
        {
            return pText.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string pText)
        {
            StringBuilder tText = new StringBuilder();
            for (int i = 0; i < pText.Length; i++)
            {
                char tChar = pText[i];
                if (tChar == '\\' && i + 1 < pText.Length)
                {
                    char tNext = pText[++i];
                    tText.Append(tNext == 't' ? '\t' : tNext == 'n' ? '\n' : tNext == 'r' ? '\r' : tNext);
                }
                else
                {
                    tText.Append(tChar);
                }
            }
            return tText.ToString();
        }

        public static void SetInt(string pKey, int pValue) { Values[pKey] = pValue; }
        public static void SetString(string pKey, string pValue) { Values[pKey] = pValue ?? string.Empty; }

        public static int GetInt(string pKey, int pDefault = 0)
        {
            object tValue;
            return Values.TryGetValue(pKey, out tValue) && tValue is int ? (int)tValue : pDefault;
        }

        public static string GetString(string pKey, string pDefault = "")
        {
            object tValue;
            return Values.TryGetValue(pKey, out tValue) && tValue is string ? (string)tValue : pDefault;
        }

        public static bool HasKey(string pKey) { return Values.ContainsKey(pKey); }
    }
}
