using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Reads the spa item table (StreamingAssets/spa_items.json) afresh for each visit, since the
/// scene changes the items it is handed.
/// </summary>
public class SpaPropManager
{
    private const string TableFileName = "spa_items.json";

    /// <summary>The steps in table order, each item linked back to its step; empty when the table cannot be read.</summary>
    public List<SpaCategoryPropModel> SpaCategoryPropModels()
    {
        string tPath = Path.Combine(Application.streamingAssetsPath, TableFileName);
        List<SpaCategoryPropModel> tModels = null;
        try
        {
            tModels = JsonConvert.DeserializeObject<List<SpaCategoryPropModel>>(File.ReadAllText(tPath));
        }
        catch (Exception tException) when (tException is IOException || tException is UnauthorizedAccessException || tException is JsonException)
        {
            Debug.LogError("SpaPropManager->SpaCategoryPropModels: " + tPath + ": " + tException.Message);
        }
        if (tModels == null)
        {
            return new List<SpaCategoryPropModel>();
        }
        foreach (SpaCategoryPropModel tCategory in tModels)
        {
            foreach (SpaItemPropModel tItem in tCategory.Items)
            {
                tItem.mSpaCategoryPropModel = tCategory;
            }
        }
        return tModels;
    }
}
