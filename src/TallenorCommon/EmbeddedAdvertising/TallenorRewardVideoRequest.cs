namespace TallenorCommon.EmbeddedAdvertising
{
    /// <summary>
    /// One showing of a reward video: open until the ad network answers whether it was watched to the end.
    /// </summary>
    public class TallenorRewardVideoRequest
    {
        public bool IsFinished { get; private set; }
        public bool Watched { get; private set; }

        public void Finish(bool pWatched)
        {
            Watched = pWatched;
            IsFinished = true;
        }
    }
}
