// Stand-in for the spectrumMeter audio visualiser script (plug-in stand-in, written from the game's callers).
// It only keeps the source it would read: nothing is heard, so there is no spectrum to draw.
using UnityEngine;

public class spectrumMeter : MonoBehaviour
{
    public AudioSource audioSource;
}
