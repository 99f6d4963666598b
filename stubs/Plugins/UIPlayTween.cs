// Stand-in for NGUI's UIPlayTween (plug-in stand-in, written from the game's callers).
// The game only looks it up; nothing here plays.
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
}
