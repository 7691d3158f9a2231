using System;
using System.IO.Ports;

namespace Talrenix.Communications
{
    /// <summary>
    /// A device on a serial port.
    /// </summary>
    public class SerialConnection : Connection
    {
        /// <summary>
        /// How received bytes are taken from the port; Manual: the connection's own thread reads the port.
        /// </summary>
        public enum ReceiveMode
        {
            Manual,
        }

        private readonly SerialPort _port;

        public SerialConnection(string portName, uint baudRate, ReceiveMode mode)
        {
            _port = new SerialPort(portName, (int)baudRate, Parity.None, 8, StopBits.One);
        }

        /// <summary>
        /// true when the port is present on this computer
        /// </summary>
        public static bool PortExists(string portName)
        {
            return Array.IndexOf(SerialPort.GetPortNames(), portName) >= 0;
        }

        protected override void OpenLink()
        {
            _port.WriteTimeout = SendTimeout;
            _port.ReadTimeout = 500;
            _port.Open();
        }

        protected override int Read(byte[] buffer)
        {
            while (true)
            {
                try
                {
                    return _port.Read(buffer, 0, buffer.Length);
                }
                catch (TimeoutException)
                {
                    // nothing yet; a closed port throws something else and ends the reading
                }
            }
        }

        protected override void Write(byte[] data)
        {
            _port.Write(data, 0, data.Length);
        }

        protected override void CloseLink()
        {
            _port.Close();
        }

        public override string ToString()
        {
            return _port.PortName;
        }
    }
}
