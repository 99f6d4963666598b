// Stand-in for NGUI's UIAtlas (plug-in stand-in, written from the game's callers).
// An atlas is a prefab holding the sprite sheet's material; its texture is the material's main texture.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    public Material spriteMaterial;

    public Texture texture
    {
        get { return spriteMaterial == null ? null : spriteMaterial.mainTexture; }
    }
}
