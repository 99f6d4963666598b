/// <summary>
/// The paint layers of the makeup steps; None for a category that does not paint.
/// </summary>
public enum MakeupStepType
{
    None,
    LipGloss,
    LipStick,
    Rouge,
    EyeShadow,
    EyeLine
}
