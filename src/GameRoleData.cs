using UnityEngine;

/// <summary>
/// On a role of the role scene (the object a tap picks): the face preset the role wears.
/// </summary>
public class GameRoleData : MonoBehaviour
{
    public GameSelectFaceType faceType;
}
