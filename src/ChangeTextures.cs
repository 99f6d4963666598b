using UnityEngine;
using System.Collections;

public class ChangeTextures : MonoBehaviour 
{	
	public Texture2D[] mTextures;
	public float mPauseTime;
	public float mDelayTime;
	public string mTextureName;
	
    private	float mCurTime;
    private	int i;
	private bool mTexturePaused;
	
	void Start () 
	{
	    mCurTime = Time.time;
	}
	
	void Update () 
	{	
		// The flag is raised before the coroutine starts, so only one change runs at a time. It
		// clears after mPauseTime plus mDelayTime.
		if (!mTexturePaused)
		{
			mTexturePaused = true;
			StartCoroutine(ChangeTexture());
		}
	}
	
	IEnumerator ChangeTexture()
	{
		yield return new WaitForSeconds(mPauseTime);
		// The index advances before the texture is set, so the first texture applied is index 1.
		i += 1;
		if(i >= mTextures.Length)
		{
	        i = 0;
	    }
		renderer.material.SetTexture(mTextureName, mTextures[i]); 
		if(mTexturePaused == true)
		{
			yield return new WaitForSeconds(mDelayTime);
			mTexturePaused = false;
		}
	}
}
