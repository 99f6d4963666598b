// Stand-in for NGUI's UIPlaySound (plug-in stand-in, written from the game's callers).
// The game only turns it on and off (with the music setting); no clip is set, so nothing plays.
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
}
