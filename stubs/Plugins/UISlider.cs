// Stand-in for NGUI's UISlider (plug-in stand-in, written from the game's callers).
using UnityEngine;

public class UISlider : MonoBehaviour
{
}
