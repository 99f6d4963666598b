/// <summary>
/// The game's bridge to the platform plug-ins.
/// </summary>
public class GamePluginManager
{
    #region Share Manager
    private static GamePluginManager mShareManager;

    public static GamePluginManager ShareManager
    {
        get
        {
            if (mShareManager == null)
            {
                mShareManager = new GamePluginManager();
            }
            return mShareManager;
        }
    }
    #endregion

    #region Store
    /// <summary>
    /// The store's bundle id of a product, e.g. "game.store.unlock_all".
    /// </summary>
    public string StoreProductBundleIdentifier(GameStoreProductId pProductId)
    {
        return "game.store." + pProductId.ToString().ToLowerInvariant();
    }
    #endregion
}
