using UnityEngine;

/// <summary>
/// Goes with a UISlider; the role scene only declares a field of this type and calls nothing on it.
/// </summary>
public class GameSliderDrag : MonoBehaviour
{
}
