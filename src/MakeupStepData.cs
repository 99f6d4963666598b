using TallenorCommon.MakeupSalon;
using UnityEngine;

/// <summary>
/// The paint settings of one makeup step, handed to GameMakeupController.SetMakeupData.
/// </summary>
public class MakeupStepData
{
    public MakeupStepType stepType;
    public int layerId;
    public Texture2D brushMask;
    public Texture2D eraseMask;
    public Texture2D canvasMask;
    public Texture2D patternMask;
    public TallenorMakeupPattern.FillMode patternFillMode;
}
