// Stand-in for NGUI's Localization (plug-in stand-in, written from the game's callers).
// A plain key table. Load reads a key=value text file (one a line, '#' starts a comment, \n in a value is a
// line break); without one, the first Get reads StreamingAssets/Localization.txt if it is there. An unknown
// key reads as itself.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Localization
{
    private static readonly Dictionary<string, string> sValues = new Dictionary<string, string>();
    private static bool sLoaded;

    public static void Load(string pPath)
    {
        sLoaded = true;
        foreach (string tLine in File.ReadAllLines(pPath))
        {
            int tEquals = tLine.IndexOf('=');
            if (tLine.TrimStart().StartsWith("#") || tEquals <= 0)
            {
                continue;
            }
            Set(tLine.Substring(0, tEquals).Trim(), tLine.Substring(tEquals + 1).Trim().Replace("\\n", "\n"));
        }
    }

    public static void Set(string pKey, string pValue)
    {
        sValues[pKey] = pValue;
    }

    public static bool Exists(string pKey)
    {
        LoadDefault();
        return pKey != null && sValues.ContainsKey(pKey);
    }

    public static string Get(string pKey)
    {
        string tValue;
        return Exists(pKey) && sValues.TryGetValue(pKey, out tValue) ? tValue : pKey;
    }

    private static void LoadDefault()
    {
        if (sLoaded)
        {
            return;
        }
        sLoaded = true;
        string tPath = Path.Combine(Application.streamingAssetsPath, "Localization.txt");
        if (File.Exists(tPath))
        {
            Load(tPath);
        }
    }
}
