using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Item button that shows a UI sprite at rest and a prop sprite while pressed or dragged. After a
/// drag the prop sprite glides back to where the press began.
/// </summary>
public class GameUIDragButton : MonoBehaviour
{
	#region Button Type

	public enum ButtonStaticTypes : int {
		PropHidden,
		PropShow
	}
	
	public enum ButtonMoveTypes : int {
		UiHidden,
		UiShow
	}
		
	// The tupe of static status , static stauts means dragUi in its first place, and never move
	public ButtonStaticTypes buttonStaticStatus = ButtonStaticTypes.PropHidden;
		
	// The tupe of move status , move stauts means dragUi in changed place, may move
	public ButtonMoveTypes buttonMoveStatus = ButtonMoveTypes.UiHidden;
	
	#endregion

	#region UI Atlas & Prop Atlas

	// UI Atlas
	public UISprite uiButtonAtlas;
		
	// Prop Atlas
	public UISprite propButtonAtlas;
		
	// prop point
	public GameObject propPoint;

	#endregion

	#region String
		
	// The name of selected image
	private string iconSelectedSpriteName;
	#endregion
	
	#region Sence
	
	// Button data , saved all data of button
	private SpaItemPropModel mButtonData;

	// UI camera , which display all UI Tool
	private Camera mUICamera;
	#endregion
	
	#region V3	
	// The original V3 of prop
	private Vector3 mPropOriginPos;
	#endregion
	
	#region Bool
	public float propLocalScale = 1f;
	public bool pixelSnap = true;
	public bool isCuke = false;
	public bool isNoseStrip = false;
	
	bool mIsAllowDrag = true;
	public bool AllowDragItem
	{
		get
		{
			return mIsAllowDrag;
		}
		set
		{
			mIsAllowDrag = value;
		}
	}
		
	private bool mDragIsBreaked = false;
	
	// if draging
	private bool mIsDraging = false;
	public bool IsDragingItem
	{
		get
		{
			return mIsDraging;
		}
	}
	public bool DragIsBreaked
	{
		get
		{
			return mDragIsBreaked;
		}
		// Setting this to true ends the current drag at once.
		set
		{
			mDragIsBreaked = value;
			if (mDragIsBreaked)
			{
				StopDrag();
			}
		}
	}
	#endregion
	#region BaseFunction

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		Init ();
	}

	void Update()
	{
		
	}
	
	/// <summary>
	/// Init this instance.
	/// </summary>
	protected virtual void Init ()
	{
		if (mUICamera == null) 
		{
			// Also checks this object itself. If ObjectCamera is set before Start, that camera is
			// kept.
			mUICamera = gameObject.GetComponentInParent<Camera> ();
		}
		SwitchUiSprite (false);
	}
			
	/// <summary>
	/// dragUi start to touch
	/// </summary>
	/// <param name="go">
	/// the gameobject on scene, where is touching
	/// </param>
	/// <param name="isPressed">
	/// If set to <c>true</c> is touching now; set to <c>false</c>  is unTouching now;
	/// </param>
	public virtual void OnPressItem(GameObject go, bool isPressed)
	{
		if (isPressed) 
		{
			SwitchUiSprite (true);
			// The collider stays off until the press ends without a drag or the return glide
			// finishes.
			gameObject.collider.enabled = false;
			// The position saved on each press is where the prop sprite returns.
			mPropOriginPos = propButtonAtlas.transform.localPosition;
			// propLocalScale must not be 0, because press multiplies the scale and release divides
			// it back.
			propButtonAtlas.transform.localScale *= propLocalScale;
		} 
		else if(!IsDragingItem)
		{
			SwitchUiSprite (false);
			gameObject.collider.enabled = true;
			propButtonAtlas.transform.localScale /= propLocalScale;
		}
	}
	
	/// <summary>
	/// drag ui start drag on UI;
	/// </summary>
	/// <param name='go'>
	/// the gameobject on scene, here is button prefab
	/// </param>
	public virtual void OnDragItemStart(GameObject go)
	{
		if (!mIsAllowDrag)
		{
			return ;
		}
		mIsDraging = true;
		mDragIsBreaked = false;
	}
	
	/// <summary>
	/// drag ui start drag on UI;
	/// </summary>
	/// <param name='go'>
	/// the gameobjec on scene, here is button prefab
	/// </param>
	/// <param name='delta'>
	/// delta position
	/// </param>
	public virtual void OnDragItemUpdate(GameObject go, Vector2 delta)
	{
		if (!mIsAllowDrag)
		{
			return ;
		}
		// Only moves between an accepted drag start and its end or break.
		if (!mIsDraging)
		{
			return ;
		}
		
		// Follows the touch position rather than summing deltas, clamped so the sprite stays
		// within the screen band.
		Vector3	tCurrentTouch = UICamera.currentTouch.pos;
		Vector2 tCurrentPosition = new Vector2(tCurrentTouch.x, tCurrentTouch.y);
		// The conversion leaves z at 0, so the point is mapped at the camera's own depth.
		Vector3	tFinalPosition = LimitRange(tCurrentPosition);
		Vector3 tFinalWorldPosition = mUICamera.ScreenToWorldPoint(tFinalPosition);
		propButtonAtlas.transform.position = tFinalWorldPosition;
		
	}
	
	/// <summary>
	/// drag ui start drag on UI;
	/// </summary>
	/// <param name='go'>
	/// the gameobject on scene, here is button prefab
	/// </param>
	public virtual void OnDragItemEnd(GameObject go)
	{
		if (!mIsAllowDrag)
		{
			return ;
		}
		StartCoroutine(ResetDragIconPosition());
	}
			#endregion
			
	#region Special Function
	IEnumerator ResetDragIconPosition()
	{
		// IsDragingItem stays true until the end of this frame, so a press release handled this
		// frame skips its own reset.
		yield return new WaitForEndOfFrame();
		mIsDraging = false;
		mDragIsBreaked = false;
		// A cuke prop sprite is hidden before the glide, so it returns unseen.
		if (isCuke)
		{
			propButtonAtlas.enabled = false;
		}
		iTween.MoveTo(propButtonAtlas.gameObject, iTween.Hash("position", mPropOriginPos, "islocal", true, "time", 0.3f));
		
		
		// The 0.3 s wait matches the glide time, so change both together.
		yield return new WaitForSeconds(0.3f);
		// isEnd lets nose-strip buttons hide their UI sprite after a drag.
		SwitchUiSprite(false, true);
		gameObject.collider.enabled = true;
		propButtonAtlas.MakePixelPerfect();
		
	}
	#endregion
	
	#region Property

	public SpaItemPropModel ItemData
	{
		get
		{
			return mButtonData;
		}
		set
		{
			mButtonData = value;
			//set Ui Sprite UI
			uiButtonAtlas.spriteName = mButtonData.textureUI;
		    uiButtonAtlas.MakePixelPerfect();
			//set Ui Sprite
			propButtonAtlas.spriteName = mButtonData.textureProp;
			propButtonAtlas.MakePixelPerfect();
			SwitchUiSprite(false);
		}
	}
	
	public Camera ObjectCamera
	{
		get
		{
			return mUICamera;
		}
		set
		{
			mUICamera = value;
		}
	}
	#endregion
	#region Assist Function
			
	/// <summary>
	/// update the drag icon`s localPosistion
	/// </summary>
	/// <param name='pLocalPosition'>
	/// the drag icon`s localPosistion
	/// </param>
	public void UpdateDragIconPosition(Vector3 pLocalPosition)
	{
		uiButtonAtlas.transform.localPosition = pLocalPosition;
	}
			
	/// <summary>
	/// Clears the drag flag so later updates are ignored, and puts the UI sprite at the saved prop
	/// origin. Does nothing while dragging is disallowed.
	/// </summary>
	private void StopDrag()
	{
		if (!mIsAllowDrag)
		{
			return ;
		}
		mIsDraging = false;
		UpdateDragIconPosition(mPropOriginPos);
	}
	
	Vector2 LimitRange(Vector2 pCurrentPosition)
	{
		// Holds x within 10% to 80% of the width and y within 5% to 95% of the height. For
		// example, on a 1000 px wide screen x stays between 100 and 800.
		pCurrentPosition.x = Mathf.Clamp(pCurrentPosition.x, Screen.width * 0.1f,  Screen.width * 0.8f);
		pCurrentPosition.y = Mathf.Clamp(pCurrentPosition.y,  Screen.height * 0.05f,  Screen.height * 0.95f);
		return pCurrentPosition;
	}
	
	/// <summary>
	/// true shows the prop sprite and hides the UI sprite only for UiHidden buttons. false shows
	/// the UI sprite and hides the prop only for PropHidden buttons.
	/// </summary>
	void SwitchUiSprite(bool pStatus, bool isEnd = false)
	{
		if (pStatus)
		{
			//closet static ui atlas
		  	if(buttonMoveStatus == ButtonMoveTypes.UiHidden)
			{
				uiButtonAtlas.enabled = false;
			}
		
			propButtonAtlas.enabled = true;
		}
		else
		{
			//closet static ui atlas
		  	if(buttonStaticStatus == ButtonStaticTypes.PropHidden)
			{
				propButtonAtlas.enabled = false;
			}
		
			uiButtonAtlas.enabled = true;
			if (isEnd)
			{
				if (isNoseStrip)
				{
					uiButtonAtlas.enabled = false;
				}
				
			}
		}
	}
	#endregion	
}
