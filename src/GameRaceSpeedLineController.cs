using UnityEngine;

/// <summary>
/// While on, scrolls the line leftward and eases its colour toward the chosen colour. While off,
/// eases the offset toward 0 and the colour toward the hide colour.
/// </summary>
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
		// mStoredColrs must hold at least one colour.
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
	/// <param name='pTempIndex'>
	/// the index of Color 
	/// </param>
	public void SetCurUseColor(int pTempIndex)
	{
		// Stores the target colour but writes the hide colour, so the line fades in again on later
		// frames while scrolling is on.
		mCurShowColor = mStoredColrs[pTempIndex];
		if (mColorPropertyName == string.Empty)
		{
			return ;
		}
		SetMaterialColor(mSpeedLineHideColor);
	}
	
	private void ChangeUv()
	{
		Vector2 pOffsetVec = renderer.material.mainTextureOffset;
		float pOffsetX = pOffsetVec.x - Time.deltaTime * mUvChangeSpeed;
		if (pOffsetX < 0)
		{
			// Wraps to 1 below 0, and the vertical offset is held at 0.
			pOffsetX = 1;
		}
		pOffsetVec = new Vector2(pOffsetX, 0);
		renderer.material.mainTextureOffset = pOffsetVec;
		
		//change color 
		Color pCurColor = Color.Lerp(GetMaterialColor(), mCurShowColor, Time.deltaTime * 10);
		SetMaterialColor(pCurColor);
		
	}
	
	private void ClearUvAlpha()
	{
		Vector2 pOffsetVec = renderer.material.mainTextureOffset;
		float pOffsetX = pOffsetVec.x;
		pOffsetX = Mathf.Lerp(pOffsetX, 0, Time.deltaTime * mUvChangeSpeed);
		pOffsetVec = new Vector2(pOffsetX, 0);
		renderer.material.mainTextureOffset = pOffsetVec;
		
		//change color 
		Color pCurColor = Color.Lerp(GetMaterialColor(), mSpeedLineHideColor, Time.deltaTime * mUvChangeSpeed * 10);
		SetMaterialColor(pCurColor);
	}
	
	private void SetMaterialColor(Color pTempColor)
	{
		if (mColorPropertyName == string.Empty)
		{
			return ;
		}
		renderer.material.SetColor(mColorPropertyName, pTempColor);
	}
	
	private Color GetMaterialColor()
	{
		Color pMaterialColor = renderer.material.GetColor(mColorPropertyName);
		return pMaterialColor;
	}
	#endregion
	
	
	#region Property

	string GetColorPropertyNameId ()
		{
				string pCollectColorPropertyName = string.Empty;
				foreach (string pTempColorName in mCollectColorPropertyNames) {
						if (renderer.material.HasProperty (pTempColorName)) {
								pCollectColorPropertyName = pTempColorName;
						}
				}		
				return pCollectColorPropertyName;
		}
		#endregion
}
