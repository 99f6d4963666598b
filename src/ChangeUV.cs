/*
 * Scrolls the main texture offset in one of four directions, wrapping between 0 and 1, and holds
 * for mUVPauseTime after mUVNumber wraps. Update starts ChangeUv while not paused. ChangeUv moves
 * the offset one frame's step, counts wraps down in mCurNumber and sets mUVPaused at zero. It
 * clears mUVPaused after the wait.
 */
using UnityEngine;
using System.Collections;

	/// <summary>
	/// Change UV for texture 
	/// </summary>
public class ChangeUV : MonoBehaviour 
{	
	public enum Direction
	{
		Up,
		Down,
		Left,
		Right
	}
	
	public bool mIsShouldChangeUv = true;
	public int mUVNumber = 1;
	public float mUVTime = 1;
	public float mUVPauseTime;
	public Direction mDirection;
	
	private bool mUVPaused;
	private float mSpeed;
	private int mCurNumber;
	
	
	
	void Start ()
	{
		// Offset units per second, chosen so mUVNumber full wraps take mUVTime seconds. For
		// example, 2 wraps in 1 second gives 2, one wrap each half second. The 1f forces float
		// division.
		mSpeed = 1f * mUVNumber / mUVTime;
		mCurNumber = mUVNumber;
	}
	
	void Update ()
	{
		if (mIsShouldChangeUv && !mUVPaused)
		{
			StartCoroutine(ChangeUv());
		}
	}
	
	IEnumerator ChangeUv()
	{
		Vector2 tOffsetVec = renderer.material.mainTextureOffset;
		float tOffsetX = 0;
		float tOffsetY = 0;
		switch(mDirection)
		{
			case Direction.Up:
			
				tOffsetY = tOffsetVec.y	- Time.deltaTime * mSpeed;
			   if (tOffsetY < 0)
				{
					tOffsetY = 1;
					mCurNumber -= 1;
				}
				break;
			case Direction.Down:
			
				tOffsetY = tOffsetVec.y + Time.deltaTime * mSpeed;
			   if (tOffsetY > 1)
				{
					tOffsetY = 0;
					mCurNumber -= 1;
				}
				break;
			case Direction.Left:
			
				tOffsetX = tOffsetVec.x - Time.deltaTime * mSpeed;
			   if (tOffsetX < 0)
				{
					tOffsetX = 1;
					mCurNumber -= 1;
				}
				break;
			case Direction.Right:
			
				tOffsetX = tOffsetVec.x + Time.deltaTime * mSpeed;
			   if (tOffsetX > 1)
				{
					tOffsetX = 0;
					mCurNumber -= 1;
				}
				break;
 			default:
			    break;
		}
		// Only the moving axis keeps its value; the other axis is written as 0.
		tOffsetVec = new Vector2(tOffsetX, tOffsetY);
		renderer.material.mainTextureOffset = tOffsetVec;
		if (mCurNumber <= 0)
		{
			mUVPaused = true;
			// The counter is refilled here, so the next run after the pause counts a full
			// mUVNumber wraps again.
			mCurNumber = mUVNumber;
		}
		if (mUVPaused)
		{
			yield return new WaitForSeconds(mUVPauseTime);
			mUVPaused = false;
		}
	}
	
	
}
