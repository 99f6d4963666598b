// Stand-in for NGUI's UIDragDropItem (plug-in stand-in, written from the game's callers).
// The game only declares a field of it; nothing here drags.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
}
