// Stand-in for NGUI's Localization (plug-in stand-in, written from the game's callers).
// No key table ships with the game, so a key reads as itself.
public static class Localization
{
    public static string Get(string pKey)
    {
        return pKey;
    }
}
