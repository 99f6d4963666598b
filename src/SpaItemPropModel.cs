using Newtonsoft.Json;
using TallenorCommon.MakeupSalon;
using UnityEngine;

/// <summary>
/// One spa tray item: its place in the tray, its sound, its UI and prop sprites, and the brush,
/// mask and pattern (Resources paths) it paints or erases with.
/// </summary>
public class SpaItemPropModel
{
    #region Table data
    public string name;
    public Vector3 texturePos;
    public string voice;
    public OperateMode operateMode;
    public string textureUI;
    public string textureProp;

    [JsonProperty("brush")]
    private string mBrushPath = string.Empty;

    [JsonProperty("mask")]
    private string mMaskPath = string.Empty;

    [JsonProperty("pattern")]
    private string mPatternPath = string.Empty;

    // A layer of the item's own (the pimple cotton's red marks); 0 paints on its category's layer.
    [JsonProperty("layer")]
    private int mLayer = 0;
    #endregion

    #region Scene links
    [JsonIgnore]
    public SpaCategoryPropModel mSpaCategoryPropModel;

    [JsonIgnore]
    public GameObject Instance { get; set; }
    #endregion

    #region Paint kit
    [JsonIgnore]
    public TallenorMakeupBrush mTallenorMakeupBrush;

    [JsonIgnore]
    public TallenorMakeupMask mTallenorMakeupMask;

    [JsonIgnore]
    public TallenorMakeupPattern mTallenorMakeupPattern;

    [JsonIgnore]
    public TallenorMakeupPaintKit PaintKit { get; private set; }

    /// <summary>Loads the brush, mask and pattern afresh; an item without a brush texture has a solid one.</summary>
    public void InitPaintKitDates()
    {
        mTallenorMakeupBrush = new TallenorMakeupBrush(LoadTexture(mBrushPath));
        mTallenorMakeupMask = new TallenorMakeupMask(LoadTexture(mMaskPath));
        mTallenorMakeupPattern = new TallenorMakeupPattern(LoadTexture(mPatternPath), TallenorMakeupPattern.FillMode.CanvasArea);
    }

    /// <summary>The kit then paints (or, for delete, erases) the item's layer with its brush, mask and pattern.</summary>
    public void InitPaintKit(TallenorMakeupPaintKit pKit)
    {
        PaintKit = pKit;
        if (pKit == null)
        {
            return;
        }
        pKit.SetCurrentCanvasLayer(mLayer != 0 ? mLayer : mSpaCategoryPropModel.layer);
        pKit.CurrentBrush = mTallenorMakeupBrush;
        pKit.CurrentPaintMask = mTallenorMakeupMask;
        pKit.CurrentPattern = mTallenorMakeupPattern;
        pKit.IsEraseMode = operateMode == OperateMode.delete;
    }

    public void DestoryPaintKit()
    {
        mTallenorMakeupBrush = null;
        mTallenorMakeupMask = null;
        mTallenorMakeupPattern = null;
        PaintKit = null;
    }

    private static Texture2D LoadTexture(string pPath)
    {
        if (string.IsNullOrEmpty(pPath))
        {
            return null;
        }
        Texture2D tTexture = Resources.Load(pPath) as Texture2D;
        if (tTexture == null)
        {
            Debug.LogWarning("SpaItemPropModel->LoadTexture: no texture at " + pPath);
        }
        return tTexture;
    }
    #endregion
}
