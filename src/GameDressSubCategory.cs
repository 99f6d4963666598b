/// <summary>
/// The dress-style UI categories; GameData maps each to its category name.
/// </summary>
public enum GameDressSubCategory
{
    // Dressup
    Hair,
    Swimwear,
    Dress,
    Tops,
    Bottom,
    Shoes,
    Necklace,
    Earrings,
    Bracelet,
    Wings,
    Coverups,
    Glasses,
    Towel,

    // Makeup
    eyebrow,
    lipstick,
    lip_gloss,
    cheek,
    eyeshadow,
    eyeliner,
    eyelash,
    eyecolor,
    painting,

    // Spa
    cleanser,
    mask,
    pimple,
    nosestrip,
    steam,
    pouch,
    concealer,
    perfume,

    // Skins
    Skin
}
