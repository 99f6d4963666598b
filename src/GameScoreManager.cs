using System.Collections.Generic;

/// <summary>
/// The scores the player earned in each scene of this play (spa, makeup, dress-up), which the dance's
/// final score adds up. A scene that was not played scores 0.
/// </summary>
public class GameScoreManager
{
    #region Shared Score
    private static GameScoreManager mSharedScore;

    public static GameScoreManager SharedScore
    {
        get
        {
            if (mSharedScore == null)
            {
                mSharedScore = new GameScoreManager();
            }
            return mSharedScore;
        }
    }
    #endregion

    private readonly Dictionary<string, int> mSceneScores = new Dictionary<string, int>();

    // Stores a scene's score.
    public void setModelWithoutItem(string pSceneName, int pScore)
    {
        mSceneScores[pSceneName] = pScore;
    }

    public int SceneScore(string pSceneName)
    {
        int tScore;
        return mSceneScores.TryGetValue(pSceneName, out tScore) ? tScore : 0;
    }
}
