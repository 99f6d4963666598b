using UnityEngine;

// Base of the dance buttons: a button's beat comes LeadTime after it appears (the scene shows it one second
// early); a tap is judged by its distance from the beat, a button left alone is a miss once its good window has
// passed. The result goes to sendScore once (3 perfect, 2 cool, 1 good, 0 miss) and the button goes away.
public abstract class DanceSceneButton : MonoBehaviour
{
    public delegate void SendScoreHandler(int pScore, bool pCanClick);

    public static event SendScoreHandler sendScore;

    #region Timing
    public const float LeadTime = 1.0f;
    public const float PerfectWindow = 0.15f;
    public const float CoolWindow = 0.3f;
    public const float GoodWindow = 0.5f;

    public const int ScoreMiss = 0;
    public const int ScoreGood = 1;
    public const int ScoreCool = 2;
    public const int ScorePerfect = 3;

    protected float mBeatTime;
    protected bool mCanClick;
    private bool mTiming;

    // pOffset: seconds from the beat, negative when early.
    protected static int JudgeTap(float pOffset)
    {
        float tDistance = Mathf.Abs(pOffset);
        if (tDistance <= PerfectWindow)
        {
            return ScorePerfect;
        }
        if (tDistance <= CoolWindow)
        {
            return ScoreCool;
        }
        return tDistance <= GoodWindow ? ScoreGood : ScoreMiss;
    }

    // Taps count only while the button can be clicked: otherwise its colliders are off and it ends as a miss.
    protected void StartTiming(bool pCanClick, params GameObject[] pTargets)
    {
        foreach (GameObject tTarget in pTargets)
        {
            tTarget.collider.enabled = pCanClick;
        }
        mBeatTime = Time.time + LeadTime;
        mCanClick = pCanClick;
        mTiming = true;
    }

    protected float TapOffset
    {
        get { return Time.time - mBeatTime; }
    }

    private void Update()
    {
        if (mTiming && TapOffset > GoodWindow)
        {
            Report(ScoreMiss);
        }
    }

    protected void Report(int pScore)
    {
        if (!mTiming)
        {
            return;
        }
        mTiming = false;
        if (sendScore != null)
        {
            sendScore(pScore, mCanClick);
        }
        Destroy(gameObject);
    }
    #endregion
}
