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
		// Offset units per second. For example, 3 wraps over 1.5 s gives 2 per second.
		mSpeed = 1f * mUVNumber / mUVTime;
		mCurNumber = mUVNumber;
	}
	
	void Update ()
	{
		if (mIsShouldChangeUv && !mUVPaused)
		{
			// Each call moves the offset by one frame's worth and returns at once. Once mUVNumber
			// wraps are done, the pause flag stops stepping for mUVPauseTime seconds.
			StartCoroutine(ChangeUv());
		}
	}
	
	IEnumerator ChangeUv()
	{
		Vector2 pOffsetVec = renderer.material.mainTextureOffset;
		float pOffsetX = 0;
		float pOffsetY = 0;
		switch(mDirection)
		{
			case Direction.Up:
			
				pOffsetY = pOffsetVec.y	- Time.deltaTime * mSpeed;
			   if (pOffsetY < 0)
				{
					pOffsetY = 1;
					mCurNumber -= 1;
				}
				break;
			case Direction.Down:
			
				pOffsetY = pOffsetVec.y + Time.deltaTime * mSpeed;
			   if (pOffsetY > 1)
				{
					pOffsetY = 0;
					mCurNumber -= 1;
				}
				break;
			case Direction.Left:
			
				pOffsetX = pOffsetVec.x - Time.deltaTime * mSpeed;
			   if (pOffsetX < 0)
				{
					pOffsetX = 1;
					mCurNumber -= 1;
				}
				break;
			case Direction.Right:
			
				pOffsetX = pOffsetVec.x + Time.deltaTime * mSpeed;
			   if (pOffsetX > 1)
				{
					pOffsetX = 0;
					mCurNumber -= 1;
				}
				break;
 			default:
			    break;
		}
		// Only the scrolled axis keeps its value, and the other axis is written as 0.
		pOffsetVec = new Vector2(pOffsetX, pOffsetY);
		renderer.material.mainTextureOffset = pOffsetVec;
		if (mCurNumber <= 0)
		{
			mUVPaused = true;
			mCurNumber = mUVNumber;
		}
		if (mUVPaused == true)
		{
			yield return new WaitForSeconds(mUVPauseTime);
			mUVPaused = false;
		}
	}
	
	
}
