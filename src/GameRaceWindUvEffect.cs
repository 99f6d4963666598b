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
			ChangeUvEffect();;
		}
	}
	
	private void ChangeUvEffect()
	{
		Vector2 pOffsetVec = renderer.material.mainTextureOffset;
		// Scrolls left at mUvChangeSpeed offset units per second, wrapping to 1 below 0. The
		// vertical offset stays at 0.
		float pOffsetX = pOffsetVec.x - Time.deltaTime * mUvChangeSpeed;
		if (pOffsetX < 0)
		{
			pOffsetX = 1;
		}
		pOffsetVec = new Vector2(pOffsetX, 0);
		renderer.material.mainTextureOffset = pOffsetVec;
	}
}
