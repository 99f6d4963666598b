/*
 * Holds a face choice and swaps the background texture between the selected and unselected images
 * whenever Selected is set. Without a background texture, only the flag changes.
 */
using UnityEngine;

public class SelectFaceButton : MonoBehaviour {
	
	public	GameSelectFaceType gameSelectFaceType; 
	
	public	UITexture	bgUiTexture; 
	public	Texture2D	unSelectBgTexture; 
	public	Texture2D	selectBgTexture; 

	bool mSelected;
	public bool Selected
	{	
		set
		{
			mSelected = value;
			if(bgUiTexture != null)
			{
				bgUiTexture.mainTexture = mSelected ? selectBgTexture : unSelectBgTexture;
			}
		}
		get
		{
			return mSelected; 
		}
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
