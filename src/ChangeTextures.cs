/*
 * Cycles a named material texture through mTextures. Update starts a coroutine only when no cycle
 * is running. The coroutine waits mPauseTime, swaps in the next texture, then waits mDelayTime
 * before letting the next cycle start.
 */
using UnityEngine;
using System.Collections;

public class ChangeTextures : MonoBehaviour 
{	
	public Texture2D[] mTextures;
	public float mPauseTime;
	public float mDelayTime;
	public string mTextureName;
	
    private	float mCurTime;
    private	int mTextureIndex;
	private bool mTexturePaused;
	
	void Start () 
	{
	    mCurTime = Time.time;
	}
	
	void Update () 
	{	
		if (!mTexturePaused)
		{
			// Set before the coroutine starts, so frames during the waits don't start a second
			// cycle.
			mTexturePaused = true;
			StartCoroutine(ChangeTexture());
		}
	}
	
	IEnumerator ChangeTexture()
	{
		yield return new WaitForSeconds(mPauseTime);
		// The index advances before it is used, so the first texture shown is index 1. With three
		// textures the order is 1, 2, 0, 1.
		mTextureIndex += 1;
		if(mTextureIndex >= mTextures.Length)
		{
	        mTextureIndex = 0;
	    }
		renderer.material.SetTexture(mTextureName, mTextures[mTextureIndex]); 
		if(mTexturePaused)
		{
			yield return new WaitForSeconds(mDelayTime);
			mTexturePaused = false;
		}
	}
}
