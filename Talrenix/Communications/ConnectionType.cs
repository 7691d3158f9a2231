namespace Talrenix.Communications
{
    /// <summary>
    /// The kind of link to a device. Stored as an int in the device registry; the names the program
    /// builds (Ethernet, USB, SocketRelay) are the same values as the ones the model connects with.
    /// </summary>
    public enum ConnectionType
    {
        Serial = 0,
        Usb = 1,
        USB = Usb,
        Tcp = 2,
        Ethernet = Tcp,
        TcpLogParse = 3,
        SocketRelay = TcpLogParse,
    }
}
