namespace TallenorCommon.GlobalCommon
{
    // One beat of the dance: its time in seconds from the start of the dance and the buttons to tap on it.
    public class TallenorDanceButtonAppData
    {
        public float ShowTime;
        public TallenorDanceOneButtonClickData[] oneButtonClickDatas;
        public TallenorDanceTwoButtonClickData[] twoButtonClickDatas;
    }
}
