/// <summary>
/// One background music track: its resource name and the volume it plays at.
/// </summary>
public class GameBgMusicContentInfo
{
    private string mResourceName;
    private float mVolume;

    public GameBgMusicContentInfo(string pResourceName, float pVolume)
    {
        mResourceName = pResourceName;
        mVolume = pVolume;
    }

    public string ResourceName
    {
        get { return mResourceName; }
    }

    public float Volume
    {
        get { return mVolume; }
    }
}
