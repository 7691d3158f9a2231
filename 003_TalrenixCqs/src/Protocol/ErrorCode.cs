namespace Talrenix.Cqs.Protocol
{
    public enum ErrorCode : byte
    {
        /// <summary>
        /// Reply from CFM serial port
        /// </summary>
        None = 0x00,
        /// <summary>
        /// Bad Checksum
        /// </summary>
        BadChecksum = 0x01,
        /// <summary>
        /// Bad Channel
        /// </summary>
        BadChannel = 0x02,
        /// <summary>
        /// Unknown Command
        /// </summary>
        UnknownCommand = 0x03,
        /// <summary>
        /// Bad Parameter
        /// </summary>
        BadParameter = 0x04,
        /// <summary>
        /// Bad Length
        /// </summary>
        BadLength = 0x05,
        /// <summary>
        /// Write Error
        /// </summary>
        WriteError = 0x06,
    }
}
