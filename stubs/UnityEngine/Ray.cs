// Stand-in for Unity's UnityEngine.Ray (engine stand-in, written from the game's callers).
namespace UnityEngine
{
    public struct Ray
    {
        private Vector3 mOrigin;
        private Vector3 mDirection;

        public Ray(Vector3 pOrigin, Vector3 pDirection)
        {
            mOrigin = pOrigin;
            mDirection = pDirection.normalized;
        }

        public Vector3 origin { get { return mOrigin; } set { mOrigin = value; } }
        public Vector3 direction { get { return mDirection; } set { mDirection = value.normalized; } }

        public Vector3 GetPoint(float pDistance)
        {
            return mOrigin + mDirection * pDistance;
        }

        public override string ToString()
        {
            return string.Format("Origin: {0}, Dir: {1}", mOrigin, mDirection);
        }
    }
}
