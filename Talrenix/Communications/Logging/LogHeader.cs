namespace Talrenix.Communications.Logging
{
    /// <summary>
    /// What a log file records about the device and program that wrote it.
    /// </summary>
    public class LogHeader
    {
        public string DateStamp;
        public string FirmwareVersion;
        public string ProductID;
        public string ProtocolVersion;
        public string SoftwareVersion;
        public string PartNumber;
        public float LogFileVersion;
    }
}
