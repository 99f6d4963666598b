using System;
using System.Collections;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace TallenorCommon.GlobalCommon
{
    // Loads a dance timing file (JSON) for the scene, which runs the load as a coroutine.
    public class TallenorDanceDataManager
    {
        #region Loading
        // Calls back with the parsed data, or with null when the file is missing or unreadable.
        public IEnumerator DownloadDanceData(string pPath, Action<TallenorDanceButtonIndexData> pCallback)
        {
            pCallback(Load(pPath));
            yield break;
        }

        private static TallenorDanceButtonIndexData Load(string pPath)
        {
            try
            {
                return JsonConvert.DeserializeObject<TallenorDanceButtonIndexData>(File.ReadAllText(pPath));
            }
            catch (Exception tException) when (tException is IOException || tException is UnauthorizedAccessException || tException is JsonException)
            {
                Debug.LogWarning("TallenorDanceDataManager->Load: " + pPath + ": " + tException.Message);
                return null;
            }
        }
        #endregion
    }
}
