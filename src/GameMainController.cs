using UnityEngine;

/// <summary>
/// The game's main controller, on the start level: it boots the game's records and stays
/// across level loads.
/// </summary>
public class GameMainController : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        GameData.SharedData.Init();
    }
}
