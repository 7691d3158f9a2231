/*
 * Carries the Connection link over an FTDI device through the D2XX driver. OpenLink opens the
 * device by serial number and sets its baud rate and timeouts. Read blocks until at least one byte
 * arrives, then takes whatever else is waiting. Write requires every byte to be sent, and driver
 * errors become IOExceptions.
 */
using System;
using System.IO;
using FTD2XX_NET;

namespace Talrenix.Communications
{
    /// <summary>
    /// A device on an FTDI USB serial converter, opened by its serial number through the D2XX driver.
    /// </summary>
    public class UsbConnection : Connection
    {
        /// <summary>
        /// Read timeout given to the driver; each empty wait in Read lasts this long before it
        /// tries again.
        /// </summary>
        private const uint ReadWaitMs = 500;

        private readonly string _serialNumber;
        private readonly FTDI _ftdi = new FTDI();

        public UsbConnection(string usbSerialNumber)
        {
            _serialNumber = usbSerialNumber;
            // Default rate; OpenLink applies BaudRate only when the link opens, so change it
            // before then.
            BaudRate = 115200;
        }

        public uint BaudRate { get; set; }

        protected override void OpenLink()
        {
            Check(_ftdi.OpenBySerialNumber(_serialNumber));
            try
            {
                Check(_ftdi.SetBaudRate(BaudRate));
                Check(_ftdi.SetTimeouts(ReadWaitMs, (uint)SendTimeout));
            }
            catch
            {
                // Closes the device again when a setting fails, so the rethrown error does not
                // leave it open.
                _ftdi.Close();
                throw;
            }
        }

        protected override int Read(byte[] buffer)
        {
            uint got = 0;
            do
            {
                // Reads one byte at a time until something arrives; a driver error returns 0
                // instead.
                if (_ftdi.Read(buffer, 1, ref got) != FTDI.FT_STATUS.FT_OK)
                {
                    return 0;
                }
            }
            while (got == 0);

            uint available = 0;
            if (_ftdi.GetRxBytesAvailable(ref available) == FTDI.FT_STATUS.FT_OK && available > 0)
            {
                // The first byte already sits in buffer[0], so at most buffer.Length - 1 more fit.
                // For example, a 64-byte buffer with 100 bytes waiting takes 63 now and returns
                // 64.
                var more = new byte[Math.Min(available, (uint)buffer.Length - 1)];
                uint n = 0;
                if (_ftdi.Read(more, (uint)more.Length, ref n) == FTDI.FT_STATUS.FT_OK)
                {
                    Array.Copy(more, 0, buffer, 1, n);
                    got += n;
                }
            }
            return (int)got;
        }

        protected override void Write(byte[] data)
        {
            uint written = 0;
            // A short write counts as a failure even when the driver reports success.
            Check(_ftdi.Write(data, data.Length, ref written));
            if (written != data.Length)
            {
                throw new IOException("USB write incomplete");
            }
        }

        protected override void CloseLink()
        {
            _ftdi.Close();
        }

        public override string ToString()
        {
            return _serialNumber;
        }

        private static void Check(FTDI.FT_STATUS status)
        {
            if (status != FTDI.FT_STATUS.FT_OK)
            {
                throw new IOException("FTDI " + status);
            }
        }
    }
}
