using System.Collections.Generic;
using UnityEngine;

namespace GameHost
{
    /// <summary>Blank placeholder art: the game's textures, audio and clips are art the host does not have.</summary>
    public static class Placeholders
    {
        private static readonly Dictionary<string, Texture2D> sTextures = new Dictionary<string, Texture2D>();

        public static Texture2D Texture(string pName, int pWidth = 4, int pHeight = 4)
        {
            Texture2D tTexture;
            if (!sTextures.TryGetValue(pName, out tTexture) || tTexture == null)
            {
                tTexture = new Texture2D(pWidth, pHeight);
                tTexture.name = pName;
                sTextures[pName] = tTexture;
            }
            return tTexture;
        }

        public static void Reset()
        {
            sTextures.Clear();
        }
    }
}
