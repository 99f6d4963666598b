using System;
using UnityEngine;

namespace TallenorCommon.MakeupSalon
{
    /// <summary>
    /// The nozzle's spray. Each frame its particle system plays, the spray goes out along the
    /// showerhead's forward axis, and where it meets a collider (the face) OnShowerCollision is raised
    /// with the bounds of the spot it lands on.
    /// </summary>
    public class TallenorMakeupShowerhead : MonoBehaviour
    {
        private ParticleSystem mSpray;

        public event Action<Bounds> OnShowerCollision;

        private void Start()
        {
            mSpray = GetComponentInChildren<ParticleSystem>();
            if (mSpray == null)
            {
                mSpray = GetComponentInParent<ParticleSystem>();
            }
        }

        private void Update()
        {
            if (OnShowerCollision == null || mSpray == null || !mSpray.isPlaying)
            {
                return;
            }
            RaycastHit tHit;
            if (Physics.Raycast(transform.position, transform.forward, out tHit))
            {
                OnShowerCollision(new Bounds(tHit.point, Vector3.zero));
            }
        }
    }
}
