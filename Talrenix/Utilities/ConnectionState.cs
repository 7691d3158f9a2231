namespace Talrenix.Utilities
{
    /// <summary>
    /// State of a device connection, as raised by the model's ConnectionStateChanged.
    /// </summary>
    public enum ConnectionState
    {
        Disconnected,
        Ready,
        NotResponding
    }
}
