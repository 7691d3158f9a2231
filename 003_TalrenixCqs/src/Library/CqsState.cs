namespace Talrenix.Cqs.Library
{
    /// <summary>
    /// The current state of a device model.
    /// </summary>
    public class CqsState
    {
        public CfmLogState LogState { get; set; } = CfmLogState.Off;
    }
}
