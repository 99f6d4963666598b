// Stand-in for NGUI's UIScrollView (plug-in stand-in, written from the game's callers).
// The game only turns it off and on around its own spring moves of the panel; nothing here scrolls.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
}
