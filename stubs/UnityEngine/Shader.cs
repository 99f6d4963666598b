// Stand-in for Unity's UnityEngine.Shader (engine stand-in, written from the game's callers).
// A shader is only its name and the properties it declares; Material.HasProperty answers from them.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        internal readonly HashSet<string> Properties;

        /// <summary>Not Unity: the host declares a shader and its properties.</summary>
        public Shader(string pName, params string[] pProperties)
        {
            name = pName;
            Properties = new HashSet<string>(pProperties);
        }
    }
}
