using UnityEngine;

namespace TallenorCommon.SceneManagement
{
    /// <summary>
    /// The controller that loads the scenes and hands itself to each scene manager: the music setting,
    /// the screen's UI root (with its camera), the main character kept across scenes, and the word that
    /// the scene has ended and cleaned up.
    /// </summary>
    public interface ITallenorSceneManagerController
    {
        bool MusicIsOn { get; }

        Transform SceneUIRootTrans { get; }

        Transform CharacterTrans { get; }

        void SceneExited();
    }
}
