namespace Talrenix.Communications
{
    /// <summary>
    /// Serial line speeds; each value is the rate itself.
    /// </summary>
    public enum SerialBaudRate
    {
        CBR_9600 = 9600,
        CBR_19200 = 19200,
        CBR_38400 = 38400,
        CBR_57600 = 57600,
        CBR_115200 = 115200,
        CBR_460800 = 460800,
    }
}
