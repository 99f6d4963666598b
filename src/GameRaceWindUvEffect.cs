/*
 * Scrolls the main texture leftward at mUvChangeSpeed offset units per second while
 * mIsShouldChangeUv is set. It jumps from below 0 back to 1 and keeps the vertical offset at 0.
 */
using UnityEngine;

public class GameRaceWindUvEffect : MonoBehaviour
{
	
	/// <summary>
	/// if need to change Uv
	/// </summary>
	public bool mIsShouldChangeUv = true;
		
	public float mUvChangeSpeed = 1;
	
	void Update ()
	{
		if (mIsShouldChangeUv)
		{
			ChangeUvEffect();
		}
	}
	
	private void ChangeUvEffect()
	{
		Vector2 tOffsetVec = renderer.material.mainTextureOffset;
		float tOffsetX = tOffsetVec.x - Time.deltaTime * mUvChangeSpeed;
		if (tOffsetX < 0)
		{
			tOffsetX = 1;
		}
		tOffsetVec = new Vector2(tOffsetX, 0);
		renderer.material.mainTextureOffset = tOffsetVec;
	}
}
