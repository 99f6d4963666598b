namespace TallenorCommon.GlobalCommon
{
    /// <summary>
    /// One thing a store product gives; a bought product applies each of its contents, on the
    /// purchase and again on every load of its purchase status.
    /// </summary>
    public abstract class TallenorStoreProductItemContentBaseData
    {
        /// <summary>
        /// Gives the content. Runs again on every load, so it must do no harm when already given.
        /// </summary>
        public abstract void Apply();
    }
}
