/*
 * Logging's Start and Resume set Started; its Stop raises Stopping, then ends in Off.
 */
namespace Talrenix.Communications.Logging
{
    public enum LogState
    {
        Off,
        Started,
        Stopping,
        Stopped,
    }
}
