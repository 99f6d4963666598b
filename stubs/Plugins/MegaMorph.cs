// Stand-in for MegaFiers' MegaMorph (plug-in stand-in, written from the game's callers).
// Keeps the morph percentage of each channel (by index); there is no mesh to bend.
using UnityEngine;

public class MegaMorph : MonoBehaviour
{
    [SerializeField] private float[] mPercents = new float[0];

    public float GetPercent(int pChannel)
    {
        return pChannel >= 0 && pChannel < mPercents.Length ? mPercents[pChannel] : 0f;
    }

    public void SetPercent(int pChannel, float pPercent)
    {
        if (pChannel >= mPercents.Length)
        {
            System.Array.Resize(ref mPercents, pChannel + 1);
        }
        mPercents[pChannel] = pPercent;
    }
}
