namespace TallenorCommon.GlobalCommon
{
    // A single button, placed in the dance button panel (UI pixels).
    public class TallenorDanceOneButtonClickData
    {
        public float X;
        public float Y;
    }
}
