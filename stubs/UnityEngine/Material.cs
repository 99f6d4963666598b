// Stand-in for Unity's UnityEngine.Material (engine stand-in, written from the game's callers):
// a bag of named colours, floats, textures and texture offsets and scales.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private Shader mShader;
        internal readonly Dictionary<string, Color> mColors = new Dictionary<string, Color>();
        internal readonly Dictionary<string, Texture> mTextures = new Dictionary<string, Texture>();
        internal readonly Dictionary<string, Vector2> mOffsets = new Dictionary<string, Vector2>();

        public Material(Shader pShader)
        {
            mShader = pShader;
            name = pShader == null ? "Material" : pShader.name;
        }

        public Material(Material pSource)
        {
            name = pSource.name;
            CopyPropertiesFromMaterial(pSource);
            mShader = pSource.mShader;
        }

        public bool HasProperty(string pName)
        {
            return mShader != null && mShader.Properties.Contains(pName);
        }

        public void CopyPropertiesFromMaterial(Material pSource)
        {
            Copy(pSource.mColors, mColors);
            Copy(pSource.mTextures, mTextures);
            Copy(pSource.mOffsets, mOffsets);
        }

        private static void Copy<T>(Dictionary<string, T> pFrom, Dictionary<string, T> pTo)
        {
            foreach (KeyValuePair<string, T> tEntry in pFrom)
            {
                pTo[tEntry.Key] = tEntry.Value;
            }
        }

        private static T Get<T>(Dictionary<string, T> pValues, string pName, T pDefault)
        {
            T tValue;
            return pValues.TryGetValue(pName, out tValue) ? tValue : pDefault;
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

        public void SetColor(string pName, Color pColor) { mColors[pName] = pColor; }
        public Color GetColor(string pName) { return Get(mColors, pName, new Color(0f, 0f, 0f, 0f)); }
        public void SetTexture(string pName, Texture pTexture) { mTextures[pName] = pTexture; }
        public Texture GetTexture(string pName) { return Get(mTextures, pName, null); }
        public void SetTextureOffset(string pName, Vector2 pOffset) { mOffsets[pName] = pOffset; }
        public Vector2 GetTextureOffset(string pName) { return Get(mOffsets, pName, Vector2.zero); }

        /// <summary>Not Unity: the names of the properties that hold a value, for the host's look.</summary>
        public IEnumerable<KeyValuePair<string, Color>> Colors { get { return mColors; } }
        /// <summary>
        /// Also not Unity, like Colors above: the named textures that hold a value, read straight
        /// from the material's own dictionary.
        /// </summary>
        public IEnumerable<KeyValuePair<string, Texture>> Textures { get { return mTextures; } }
    }
}
