namespace Talrenix.Cqs.Imaging
{
    /// <summary>Index of the pre-trigger (Start) and delay (End) lines of the capture preview.</summary>
    public enum RealtimeIndexType
    {
        Start = 0,
        End = 1,
    }
}
