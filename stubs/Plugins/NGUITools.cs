// Stand-in for NGUI's NGUITools (plug-in stand-in, written from the game's callers).
using System.Linq;
using UnityEngine;

public static class NGUITools
{
    public static float soundVolume = 1f;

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

    /// <summary>Plays the clip once on the listener's (or the main camera's) audio source.</summary>
    public static AudioSource PlaySound(AudioClip pClip, float pVolume, float pPitch)
    {
        if (pClip == null || pVolume * soundVolume <= 0.01f)
        {
            return null;
        }
        AudioListener tListener = Object.FindObjectOfType<AudioListener>();
        GameObject tHolder = tListener != null ? tListener.gameObject : (Camera.main != null ? Camera.main.gameObject : null);
        if (tHolder == null)
        {
            return null;
        }
        AudioSource tSource = tHolder.GetComponent<AudioSource>() ?? tHolder.AddComponent<AudioSource>();
        tSource.pitch = pPitch;
        tSource.PlayOneShot(pClip, pVolume * soundVolume);
        return tSource;
    }
}
