using TallenorCommon.MakeupSalon;
using UnityEngine;

/// <summary>
/// Paints makeup on the face: a paint kit on the face's main texture, set up from a step's data,
/// painting where a ray from the main camera through a screen point meets the face's mesh collider.
/// The latest instance to wake is the shared one.
/// </summary>
public class GameMakeupController : MonoBehaviour
{
    #region Shared Controller
    private static GameMakeupController mSharedController;

    public static GameMakeupController SharedController
    {
        get { return mSharedController; }
    }

    private void Awake()
    {
        mSharedController = this;
    }

    private void OnDestroy()
    {
        if (mSharedController == this)
        {
            mSharedController = null;
        }
    }
    #endregion

    #region Target and step
    private Collider mTargetCollider;
    private MakeupStepData mStepData;

    public TallenorMakeupPaintKit MakeupKit { get; private set; }

    /// <summary>The face is the skinned renderer under pTarget; it gets a mesh collider if it has none.</summary>
    public void SetMakeupTarget(Transform pTarget)
    {
        SkinnedMeshRenderer tRenderer = pTarget.GetComponentInChildren<SkinnedMeshRenderer>();
        MeshCollider tCollider = tRenderer.GetComponent<MeshCollider>();
        if (tCollider == null)
        {
            tCollider = tRenderer.gameObject.AddComponent<MeshCollider>();
            tCollider.sharedMesh = tRenderer.sharedMesh;
        }
        mTargetCollider = tCollider;
        MakeupKit = new TallenorMakeupPaintKit(tRenderer.gameObject, null);
    }

    public void SetMakeupData(MakeupStepData pData)
    {
        mStepData = pData;
        MakeupKit.IsEraseMode = false;
        MakeupKit.SetCurrentCanvasLayer(pData.layerId);
        MakeupKit.CurrentBrush = new TallenorMakeupBrush(pData.brushMask);
        MakeupKit.CurrentPaintMask = new TallenorMakeupMask(pData.canvasMask);
        MakeupKit.CurrentPattern = new TallenorMakeupPattern(pData.patternMask, pData.patternFillMode);
    }

    public void UpdateBrushSize(float pSize)
    {
        if (MakeupKit != null && MakeupKit.CurrentBrush != null)
        {
            MakeupKit.CurrentBrush.Size = pSize;
        }
    }

    /// <summary>Until the next SetMakeupData nothing is painted; the paint already on the face stays.</summary>
    public void ClearMakeupData()
    {
        CleanAssets();
        if (MakeupKit != null)
        {
            MakeupKit.CurrentBrush = null;
            MakeupKit.CurrentPaintMask = null;
            MakeupKit.CurrentPattern = null;
        }
    }

    /// <summary>Unloads the step's Resources textures (the pattern is the dress item's, released by its owner).</summary>
    public void CleanAssets()
    {
        if (mStepData != null)
        {
            Resources.UnloadAsset(mStepData.brushMask);
            Resources.UnloadAsset(mStepData.eraseMask);
            Resources.UnloadAsset(mStepData.canvasMask);
            mStepData = null;
        }
    }
    #endregion

    #region Painting
    public void ProcessMakeupUpdate(Vector3 pScreenPoint)
    {
        Camera tCamera = Camera.main;
        if (MakeupKit == null || MakeupKit.CurrentBrush == null || mTargetCollider == null || tCamera == null)
        {
            return;
        }
        RaycastHit tHit;
        if (mTargetCollider.Raycast(tCamera.ScreenPointToRay(pScreenPoint), out tHit, float.PositiveInfinity))
        {
            MakeupKit.Paint(tHit.textureCoord);
            MakeupKit.PaintEnd();
        }
    }
    #endregion
}
