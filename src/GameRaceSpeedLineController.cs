/*
 * Animates a speed-line material each frame. While mIsUvShouldChange is set, it scrolls the
 * horizontal texture offset and eases the colour toward the chosen stored colour. Otherwise it
 * eases the offset toward 0 and the colour toward mSpeedLineHideColor.
 */
using UnityEngine;

public class GameRaceSpeedLineController :MonoBehaviour
{
	
	/// <summary>
	/// if need to change Uv
	/// </summary>
	public bool mIsUvShouldChange;
	
	public float mUvChangeSpeed = 1;
	
	public Color mSpeedLineHideColor;
	public Color[] mStoredColrs;
	
	Color mCurShowColor;
	
	 string[] mCollectColorPropertyNames;
	
	 string mColorPropertyName;
	
	#region BaseFunction
	
	void Start ()
	{
		
		mCollectColorPropertyNames = new string[]{"_Color", "_MainColor", "_TintColor"};
		mColorPropertyName = GetColorPropertyNameId();
		// mStoredColrs must hold at least one colour; the first is shown until SetCurUseColor
		// picks another.
		mCurShowColor = mStoredColrs[0];
		
	}
	
	void Update ()
	{
		if (mIsUvShouldChange)
		{
			ChangeUv();
		}
		else
		{
		   ClearUvAlpha();
		}
	}
	
	public void StartOrStopUvChange(bool pIsChange)
	{
		mIsUvShouldChange = pIsChange;
	}
	
	public void SetUvChangeSpeed(float pValue)
	{
		mUvChangeSpeed = pValue;
	}
	#endregion
	
	#region Special Function
	
	/// <summary>
	/// change speed line`s color
	/// </summary>
	/// <param name='pColorIndex'>
	/// the index of Color 
	/// </param>
	public void SetCurUseColor(int pColorIndex)
	{
		mCurShowColor = mStoredColrs[pColorIndex];
		if (mColorPropertyName == string.Empty)
		{
			return ;
		}
		// Snapping to the hide colour makes the line fade in again from hidden toward the new
		// colour while it scrolls.
		SetMaterialColor(mSpeedLineHideColor);
	}
	
	private void ChangeUv()
	{
		Vector2 tOffsetVec = renderer.material.mainTextureOffset;
		float tOffsetX = tOffsetVec.x - Time.deltaTime * mUvChangeSpeed;
		if (tOffsetX < 0)
		{
			tOffsetX = 1;
		}
		tOffsetVec = new Vector2(tOffsetX, 0);
		renderer.material.mainTextureOffset = tOffsetVec;
		
		//change color 
		Color tCurColor = Color.Lerp(GetMaterialColor(), mCurShowColor, Time.deltaTime * 10);
		SetMaterialColor(tCurColor);
		
	}
	
	private void ClearUvAlpha()
	{
		Vector2 tOffsetVec = renderer.material.mainTextureOffset;
		float tOffsetX = tOffsetVec.x;
		// The offset eases toward 0 instead of wrapping, so the lines slide to rest as they fade.
		tOffsetX = Mathf.Lerp(tOffsetX, 0, Time.deltaTime * mUvChangeSpeed);
		tOffsetVec = new Vector2(tOffsetX, 0);
		renderer.material.mainTextureOffset = tOffsetVec;
		
		//change color 
		Color tCurColor = Color.Lerp(GetMaterialColor(), mSpeedLineHideColor, Time.deltaTime * mUvChangeSpeed * 10);
		SetMaterialColor(tCurColor);
	}
	
	private void SetMaterialColor(Color pColor)
	{
		if (mColorPropertyName == string.Empty)
		{
			return ;
		}
		renderer.material.SetColor(mColorPropertyName, pColor);
	}
	
	private Color GetMaterialColor()
	{
		return renderer.material.GetColor(mColorPropertyName);
	}
	#endregion
	
	
	#region Property

	string GetColorPropertyNameId ()
		{
				string tColorPropertyName = string.Empty;
				// The last listed name the material has wins. An empty result means none, and
				// SetMaterialColor then writes nothing.
				foreach (string tColorName in mCollectColorPropertyNames) {
						if (renderer.material.HasProperty (tColorName)) {
								tColorPropertyName = tColorName;
						}
				}		
				return tColorPropertyName;
		}
		#endregion
}
