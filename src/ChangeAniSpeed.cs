/*
 * Sets the playback speed of this object's default animation clip to mSpeed when it starts.
 */
using UnityEngine;

public class ChangeAniSpeed : MonoBehaviour
{
		
		public float mSpeed = 1f;
		
	void Start ()
		{
		gameObject.animation[gameObject.animation.clip.name].speed = mSpeed;
		}
		
		void Update ()
		{
		}
}
