/*
 * Keeps one shared instance and drives face changes through a per-frame state machine. On UpDate,
 * Update asks the dress controller to prepare the chosen preset's items, but only when that preset
 * differs from the last one prepared. On WaitLoadAssets it polls readiness each frame, then
 * refreshes the dressed items and calls SetMegaMorph. SetMegaMorph finds each part's dressed
 * renderer through FindCurDressedStyleMeshRenderer and writes skin colour and morph percentages.
 */
using UnityEngine;
using TallenorCommon.DressOrganization;
using System;
using System.Collections.Generic;

/// <summary>
/// Singleton that applies the selected face preset. Setting ChangeFaceStatus to UpDate requests the
/// preset's items and waits until they are ready. It then applies skin colour and morphs and
/// returns to Idle.
/// </summary>
public class GameFaceController : MonoBehaviour
{
	TallenorDressController mDressController;
	GameData mData;
	#region Play Status
	public enum PlayStatus  :int
	{
		Idle,
		/// <summary>
		/// None is an alias with the same value as Idle, so the two names compare equal.
		/// </summary>
		None = Idle,
		UpDate,
		WaitLoadAssets
	}
	
	PlayStatus mPlayStatus = PlayStatus.Idle;
	public PlayStatus ChangeFaceStatus
	{
		get
		{
			return mPlayStatus;
		}
		
		set
		{
			// A request made while a preset's assets load prepares the preset again, so it is not dropped.
			if (value == PlayStatus.UpDate && mPlayStatus == PlayStatus.WaitLoadAssets)
				mFaceType = GameSelectFaceType.Invalid;
			mPlayStatus = value;
		}
	}
	#endregion
	
	/// <summary>
	/// The preset last prepared. Comparing the selection against it lets an unchanged choice go
	/// straight back to Idle without reloading.
	/// </summary>
	GameSelectFaceType mFaceType;
	#region Share Controller

	private static GameFaceController mSharedController = null;
	public static GameFaceController SharedController {
		get {
			return mSharedController;
		}
	}
	#endregion
	
	private void Awake ()
	{
		// A later controller removes only its own component and leaves the first as the shared
		// one.
		if (mSharedController != null) {
			Destroy (this);
			return;
		} else {
			DontDestroyOnLoad (this);
		}
		mSharedController = this;
	}

	private void Start ()
	{
		mDressController = TallenorDressController.SharedController;
		mData = GameData.SharedData;
	}
	
	private void Update()
	{
		switch(mPlayStatus)
		{
			case PlayStatus.UpDate:
				
				// Re-read on each request, so the shared instances current at that moment are
				// used.
				mDressController = TallenorDressController.SharedController;
				mData = GameData.SharedData;
			
			    GameSelectFaceType tSelectFaceType = mData.SelectedFaceType;
				// With no selection, the first preset is used.
				if (tSelectFaceType == GameSelectFaceType.Invalid)
				{
					tSelectFaceType = GameSelectFaceType.Face1;
				}
				
				
				
				if (mFaceType != tSelectFaceType)
				{
					mFaceType = tSelectFaceType;
					mDressController.PrepareDesignStyleItems(mData.SelectFaceModes(tSelectFaceType).designDresses);
					mPlayStatus = PlayStatus.WaitLoadAssets;
				}
				else
				{
					mPlayStatus = PlayStatus.Idle;
				}

				break;
			case PlayStatus.WaitLoadAssets:

				// Stays in this state and checks again next frame until every requested item is
				// ready.
				if (!mDressController.AllWillAddedStyleItemsIsReady)
				{
					break ;
				}
				mDressController.UpdateStyleItems(false, false, true);
				
				//Morph
			    SetMegaMorph(mData.SelectFaceModes(mFaceType));

				mPlayStatus = PlayStatus.Idle;
				break;
			
		}
		
	}
	
	SkinnedMeshRenderer FindCurDressedStyleMeshRenderer (string categoryName)
	{
		if (string.IsNullOrEmpty(categoryName))
			return null;
				
		// Returns the first dressed renderer the enumeration reaches whose item category matches
		// the name, ignoring case. A null or empty name, or no match, gives null.
		foreach (KeyValuePair<string, SkinnedMeshRenderer> tDressedItemPair in mDressController.mDressedSytleItemLinkedRenderers) {
			SkinnedMeshRenderer tSkinnedMeshRenderer = tDressedItemPair.Value;
			if (tSkinnedMeshRenderer != null) {
				TallenorDressStyleCategoryItemData tDressedData = mDressController.GetDressStyleCategoryItemData(tSkinnedMeshRenderer.gameObject);
				if (tDressedData != null && tDressedData.StyleItemInfo.category.Equals(categoryName, StringComparison.OrdinalIgnoreCase)) {
					return tSkinnedMeshRenderer;
				}
			}
		}
						
		return null;
	}

	/// <summary>
	/// Expects body, face, eyelash, eyecolor and eyebrow items to be dressed, and the last four to
	/// carry a MegaMorph. Body and face get the preset's skin colour. Each morph gets channels 0 to
	/// 2 from the preset's three values for that part.
	/// </summary>
	public void SetMegaMorph(SelectFaceModes pSelectFaceModes)
	{
		//material change
		SkinnedMeshRenderer skinRenderer = FindCurDressedStyleMeshRenderer("body");
		SkinnedMeshRenderer faceRenderer = FindCurDressedStyleMeshRenderer("face");
		MegaMorph faceMegaMorph =  faceRenderer.gameObject.GetComponent<MegaMorph>();
		
		SkinnedMeshRenderer eyelashRenderer = FindCurDressedStyleMeshRenderer("eyelash");
		MegaMorph eyelashMegaMorph =  eyelashRenderer.gameObject.GetComponent<MegaMorph>();
		
		SkinnedMeshRenderer eyecolorRenderer = FindCurDressedStyleMeshRenderer("eyecolor");
		MegaMorph eyecolorMegaMorph =  eyecolorRenderer.gameObject.GetComponent<MegaMorph>();
		
		SkinnedMeshRenderer browRenderer = FindCurDressedStyleMeshRenderer("eyebrow");
		MegaMorph browMegaMorph =  browRenderer.gameObject.GetComponent<MegaMorph>();
		
		skinRenderer.material.color = mData.ChangeColorToColor(pSelectFaceModes.skinColor);
		faceRenderer.material.color = mData.ChangeColorToColor(pSelectFaceModes.skinColor);
		
		faceMegaMorph.SetPercent(0, pSelectFaceModes.face1);
		faceMegaMorph.SetPercent(1, pSelectFaceModes.face2);
		faceMegaMorph.SetPercent(2, pSelectFaceModes.face3);
		
		eyelashMegaMorph.SetPercent(0, pSelectFaceModes.eyelash1);
		eyelashMegaMorph.SetPercent(1, pSelectFaceModes.eyelash2);
		eyelashMegaMorph.SetPercent(2, pSelectFaceModes.eyelash3);
		
		eyecolorMegaMorph.SetPercent(0, pSelectFaceModes.eye1);
		eyecolorMegaMorph.SetPercent(1, pSelectFaceModes.eye2);
		eyecolorMegaMorph.SetPercent(2, pSelectFaceModes.eye3);
		
		browMegaMorph.SetPercent(0, pSelectFaceModes.brow1);
		browMegaMorph.SetPercent(1, pSelectFaceModes.brow2);
		browMegaMorph.SetPercent(2, pSelectFaceModes.brow3);
		
	}
}
