// Stand-in for Unity's UnityEngine.Touch (engine stand-in, written from the game's callers).
namespace UnityEngine
{
    public struct Touch
    {
        private int mFingerId;
        private Vector2 mPosition;
        private Vector2 mDeltaPosition;
        private float mDeltaTime;
        private int mTapCount;
        private TouchPhase mPhase;

        /// <summary>
        /// Unity's Touch has no such constructor; there its values are set through properties.
        /// </summary>
        public Touch(int pFingerId, Vector2 pPosition, Vector2 pDeltaPosition, float pDeltaTime, int pTapCount, TouchPhase pPhase)
        {
            mFingerId = pFingerId;
            mPosition = pPosition;
            mDeltaPosition = pDeltaPosition;
            mDeltaTime = pDeltaTime;
            mTapCount = pTapCount;
            mPhase = pPhase;
        }

        public int fingerId { get { return mFingerId; } }
        public Vector2 position { get { return mPosition; } }
        public TouchPhase phase { get { return mPhase; } }
    }
}
