/*
 * Destroys its game object once continueTime seconds, 1.5 by default, have passed since Start.
 */
using UnityEngine;

public class PimpleUiSignAutoDestory : MonoBehaviour {
	
	private float startTime;
	public float continueTime = 1.5f;
	
	void Start ()
	{
		startTime = Time.time;
	}
	
	void Update ()
	{
		if (Time.time - startTime >= continueTime)
		{
			Destroy(gameObject);
		}
	}
}
