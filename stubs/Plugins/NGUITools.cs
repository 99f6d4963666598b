// Stand-in for NGUI's NGUITools (plug-in stand-in, written from the game's callers).
using System.Linq;
using UnityEngine;

public static class NGUITools
{
    /// <summary>The camera that draws the layer: a UI camera first, then any enabled camera.</summary>
    public static Camera FindCameraForLayer(int pLayer)
    {
        UICamera tUICamera = UICamera.FindCameraForLayer(pLayer);
        if (tUICamera != null)
        {
            return tUICamera.cachedCamera;
        }
        return Camera.allCameras.FirstOrDefault(c => (c.cullingMask & (1 << pLayer)) != 0);
    }
}
