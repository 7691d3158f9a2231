/*
 * Constructs the TCP, serial and USB connections without opening them. The TCP one is returned as
 * the base Connection, while the serial and USB ones keep their own type.
 */
using System.Net;

namespace Talrenix.Communications
{
    /// <summary>
    /// Creates the connections; they are opened by Connection.Open.
    /// </summary>
    public static class ConnectionFactory
    {
        public static Connection CreateTcpConnection(IPAddress address, int port)
        {
            return new TcpConnection(address, port);
        }

        /// <summary>
        /// The mode is accepted but not stored, and the baud rate reaches SerialPort cast to int.
        /// </summary>
        public static SerialConnection CreateSerialConnection(string comPort, uint baudRate, SerialConnection.ReceiveMode mode)
        {
            return new SerialConnection(comPort, baudRate, mode);
        }

        public static UsbConnection CreateUsbConnection(string usbSerialNumber)
        {
            return new UsbConnection(usbSerialNumber);
        }
    }
}
