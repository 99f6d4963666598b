// Stand-in for NGUI's LookAtTarget (plug-in stand-in, written from the game's callers).
// Turns the object toward target each frame, speed a second as the share of the turn.
using UnityEngine;

public class LookAtTarget : MonoBehaviour
{
    public Transform target;
    public float speed = 8f;

    private void LateUpdate()
    {
        if (target == null)
        {
            return;
        }
        Vector3 tDirection = target.position - transform.position;
        if (tDirection.magnitude > 0.001f)
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(tDirection), Mathf.Clamp01(speed * Time.deltaTime));
        }
    }
}
