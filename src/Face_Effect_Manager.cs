/*
 * Destroys its game object once summed frame time reaches LifeTime; a LifeTime of zero or less
 * destroys it on the first Update.
 */
using UnityEngine;

public class Face_Effect_Manager : MonoBehaviour {
	
	/// <summary>
	///  Set life time 
	/// </summary>
	public float LifeTime;
	
	private float mContinueTime;
	
	void Start ()
	{
		mContinueTime = 0;
	}
	
	void Update ()
	{
		mContinueTime += Time.deltaTime;
		if (mContinueTime >= LifeTime)
		{
			Destroy(gameObject);
		}
	}
}
