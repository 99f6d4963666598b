using UnityEngine;

namespace TallenorCommon.DressOrganization
{
    // How a scene frames the character for a catalogue category: the root's position and scale, and the
    // character's turn about Y in degrees.
    public class TallenorDressGlobalCatetoryInfo
    {
        public Vector3 focusPos;
        public float focusScale;
        public float focusAngle;

        public TallenorDressGlobalCatetoryInfo(Vector3 pFocusPos, float pFocusScale, float pFocusAngle)
        {
            focusPos = pFocusPos;
            focusScale = pFocusScale;
            focusAngle = pFocusAngle;
        }
    }
}
