namespace Talrenix.Utilities
{
    /// <summary>
    /// Outcome of polling a device. A failed poll has one value under the names the callers use.
    /// </summary>
    public enum PollStatus
    {
        None,
        PollHardware,
        ConnectFail,
        Offline,
        PollFail,
        PollFailed = PollFail,
        Failed = PollFail,
        Disconnected
    }
}
