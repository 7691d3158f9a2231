namespace Talrenix.Communications
{
    /// <summary>
    /// An FTDI USB device found by the driver.
    /// </summary>
    public class FT_DeviceInfo
    {
        public string SerialNumber { get; set; }
        public string Description { get; set; }
    }
}
