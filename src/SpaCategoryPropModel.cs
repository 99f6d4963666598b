using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// One spa step of the item table: the dirt texture painted on the doll when the scene starts
/// (none for a step without dirt), the canvas layer it and the step's items paint on, and the
/// step's tray items.
/// </summary>
public class SpaCategoryPropModel
{
    public string category;
    public string initPaint;
    public int layer;

    [JsonProperty("items")]
    public List<SpaItemPropModel> mItems = new List<SpaItemPropModel>();

    [JsonIgnore]
    public List<SpaItemPropModel> Items
    {
        get { return mItems; }
    }
}
