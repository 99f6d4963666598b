using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A face preset: skin colour (channels may be given in 0-255), the MegaMorph percentages of the
/// face, eye colour, eyelash and eyebrow channels, and the dress items by UI category name.
/// </summary>
public class SelectFaceModes
{
    public Color skinColor;

    public float face1;
    public float face2;
    public float face3;

    public float eye1;
    public float eye2;
    public float eye3;

    public float eyelash1;
    public float eyelash2;
    public float eyelash3;

    public float brow1;
    public float brow2;
    public float brow3;

    public Dictionary<string, string> designDresses;
}
