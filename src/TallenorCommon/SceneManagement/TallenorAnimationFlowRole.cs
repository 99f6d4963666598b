using UnityEngine;

namespace TallenorCommon.SceneManagement
{
    /// <summary>
    /// A character taking part in a scene's animation flow: the object whose animations the scene
    /// plays, built on a skeleton whose root bone is named (the flows here play the object's own
    /// clips, so only the object is kept).
    /// </summary>
    public class TallenorAnimationFlowRole
    {
        private readonly GameObject mRoleObject;

        public TallenorAnimationFlowRole(GameObject pRoleObject, string pRootBoneName)
        {
            mRoleObject = pRoleObject;
        }

        public GameObject RoleObject
        {
            get { return mRoleObject; }
        }
    }
}
