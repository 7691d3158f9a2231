using System.Net;

namespace Talrenix.Communications
{
    /// <summary>
    /// Where a device is reached: a COM port, an IP endpoint or a USB serial number. Fields that do not
    /// apply to the kind of link stay null.
    /// </summary>
    public class ConnectionInfo
    {
        public ConnectionInfo()
        {
        }

        public ConnectionInfo(string comPort) : this(comPort, SerialBaudRate.CBR_115200)
        {
        }

        public ConnectionInfo(string comPort, SerialBaudRate baudRate)
        {
            ComPort = comPort;
            BaudRate = baudRate;
        }

        public ConnectionInfo(IPAddress ipAddress, int tcpPort)
        {
            IPAddress = ipAddress;
            TcpPort = tcpPort;
        }

        public ConnectionInfo(string usbSerialNumber, int baudRate)
        {
            UsbSerialNumber = usbSerialNumber;
            BaudRate = (SerialBaudRate)baudRate;
        }

        public IPAddress IPAddress { get; private set; }
        public int TcpPort { get; private set; }
        public string ComPort { get; private set; }
        public SerialBaudRate BaudRate { get; private set; }
        public string UsbSerialNumber { get; private set; }

        /// <summary>
        /// device behind a relay server
        /// </summary>
        public int DeviceNumber { get; set; }
    }
}
