// Stand-in for NGUI's WindowAutoYaw (plug-in stand-in, written from the game's callers).
// Turns the object about Y by its horizontal place on the camera's view: yawAmount degrees at either edge.
using UnityEngine;

public class WindowAutoYaw : MonoBehaviour
{
    public Camera uiCamera;
    public float yawAmount = 20f;

    private void Update()
    {
        if (uiCamera == null)
        {
            uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        }
        if (uiCamera != null)
        {
            Vector3 tViewport = uiCamera.WorldToViewportPoint(transform.position);
            transform.localRotation = Quaternion.Euler(0f, (tViewport.x * 2f - 1f) * yawAmount, 0f);
        }
    }
}
