// Stand-in for NGUI's SpringPanel (plug-in stand-in, written from the game's callers).
// Springs a panel's object to target (local position) a little each frame, shifting the panel's clip offset
// the other way, and calls onFinished once it is there.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    public static SpringPanel Begin(GameObject pObject, Vector3 pPosition, float pStrength)
    {
        SpringPanel tSpring = pObject.GetComponent<SpringPanel>() ?? pObject.AddComponent<SpringPanel>();
        tSpring.target = pPosition;
        tSpring.strength = pStrength;
        tSpring.onFinished = null;
        tSpring.enabled = true;
        return tSpring;
    }

    private void Update()
    {
        Vector3 tBefore = transform.localPosition;
        Vector3 tAfter = NGUIMath.SpringLerp(tBefore, target, strength, Time.unscaledDeltaTime);
        bool tDone = (tAfter - target).sqrMagnitude < 0.01f;
        if (tDone)
        {
            tAfter = target;
            enabled = false;
        }
        transform.localPosition = tAfter;
        UIPanel tPanel = GetComponent<UIPanel>();
        if (tPanel != null)
        {
            tPanel.clipOffset -= new Vector2(tAfter.x - tBefore.x, tAfter.y - tBefore.y);
        }
        if (tDone && onFinished != null)
        {
            onFinished();
        }
    }
}
