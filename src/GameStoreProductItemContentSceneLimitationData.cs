/*
 * Keeps the scene ids given at construction and, when applied, hands the whole array to the shared
 * game data in one call, with its flag set true.
 */
using TallenorCommon.GlobalCommon;

/// <summary>
/// Product content: releases the named scenes.
/// </summary>
public class GameStoreProductItemContentSceneLimitationData : TallenorStoreProductItemContentBaseData
{
    private GameSceneId[] mSceneIds;

    public GameStoreProductItemContentSceneLimitationData(GameSceneId[] pSceneIds)
    {
        mSceneIds = pSceneIds;
    }

    public override void Apply()
    {
        GameData.SharedData.ReleaseSceneAllowEnter(mSceneIds, true);
    }
}
