/*
 * Subclasses pair each UseAsset with one UnuseAsset for the same path; a path stays cached until
 * its count is back at zero and a clean runs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TallenorCommon.DressOrganization
{
    // The assets of a pack (Resources paths), loaded when first used and counted by their users;
    // CleanAllUnusedDatas unloads the ones nobody uses any more.
    public abstract class TallenorAssetBundleRefData
    {
        private readonly Dictionary<string, Object> mAssets = new Dictionary<string, Object>();
        private readonly Dictionary<string, int> mUseCounts = new Dictionary<string, int>();

        protected T UseAsset<T>(string pPath) where T : Object
        {
            Object tAsset;
            // A destroyed cached object compares equal to null, so it is loaded again; a failed
            // load still counts a user.
            if (!mAssets.TryGetValue(pPath, out tAsset) || tAsset == null)
            {
                tAsset = Resources.Load<T>(pPath);
                mAssets[pPath] = tAsset;
            }
            int tCount;
            mUseCounts.TryGetValue(pPath, out tCount);
            mUseCounts[pPath] = tCount + 1;
            return (T)tAsset;
        }

        protected void UnuseAsset(string pPath)
        {
            int tCount;
            if (mUseCounts.TryGetValue(pPath, out tCount))
            {
                // Clamped at zero, so extra unuses cannot push the count negative; a path never
                // used is ignored.
                mUseCounts[pPath] = Mathf.Max(0, tCount - 1);
            }
        }

        public void CleanAllUnusedDatas()
        {
            // The keys are copied first because entries are removed inside the loop.
            foreach (string tPath in new List<string>(mAssets.Keys))
            {
                if (mUseCounts[tPath] <= 0)
                {
                    Object tAsset = mAssets[tPath];
                    // Components are only dropped from the cache, since Resources.UnloadAsset
                    // takes assets, not components.
                    if (tAsset != null && !(tAsset is Component))
                    {
                        Resources.UnloadAsset(tAsset);
                    }
                    mAssets.Remove(tPath);
                    mUseCounts.Remove(tPath);
                }
            }
        }
    }
}
