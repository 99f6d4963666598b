using UnityEngine;

namespace TallenorCommon.SceneManagement
{
    /// <summary>
    /// A blob shadow under a character: each frame it stands below followingRootTrans at the height
    /// ShadowPositionY.
    /// </summary>
    public class TallenorSceneObjectShadow : MonoBehaviour
    {
        public Transform followingRootTrans;
        public float ShadowPositionY;

        void LateUpdate()
        {
            if (followingRootTrans != null)
            {
                Vector3 tPosition = followingRootTrans.position;
                transform.position = new Vector3(tPosition.x, ShadowPositionY, tPosition.z);
            }
        }
    }
}
