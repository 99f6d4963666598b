namespace TallenorCommon.GlobalCommon
{
    // A dance timing file: its entries in time order.
    public class TallenorDanceButtonIndexData
    {
        public TallenorDanceButtonAppData[] AppDatas;
    }
}
