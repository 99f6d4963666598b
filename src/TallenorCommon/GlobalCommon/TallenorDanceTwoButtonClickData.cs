namespace TallenorCommon.GlobalCommon
{
    // A pair of buttons tapped together, placed in the dance button panel (UI pixels).
    public class TallenorDanceTwoButtonClickData
    {
        public float X1;
        public float Y1;
        public float X2;
        public float Y2;
    }
}
