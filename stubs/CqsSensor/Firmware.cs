/*
 * Stand-in for the CQS sensor's firmware loader: erasing the firmware and taking a new one as S-records.
 *
 * The exchange (the programmer, 001_AutogenNET, sends; every frame is a text frame with the usual checksum):
 *   1. PC:     \x02 PF17 1 "DELETE FIRMWARE" ck \r       (InstructionGenerator.DeleteFirmware; also the
 *                                                         programmer's request to start a download)
 *      Sensor: \x02 PF25 1 "0FIRMWARE DELETED" ck \r     (General reply, MessageType 0)
 *      The firmware is gone: device settings report firmware "0.00.00.00", no crimp results are pushed, and
 *      the sensor takes S-records until a termination record.
 *   2. PC, one frame per S-record line of the S19 file, in file order, the line as it stands (no line end):
 *              \x02 PF17 1 "S1130000..." ck \r
 *      Sensor: \x02 PF25 1 "0ACK" ck \r                   record accepted
 *              \x02 PF25 1 "2NAK <reason>" ck \r          refused (bad record checksum, length, hex or type,
 *                                                         or no download started): send it again or give up
 *      A frame with a bad frame checksum gets no reply (time-out, as with any frame).
 *   3. The termination record (S7, S8 or S9) is acknowledged like the others and ends the download: the new
 *      firmware version is the text of the S0 header record (first 10 characters, padded with spaces; the form
 *      is "x.xx.xx.xx"); PF001 reports it from then on and crimp results are pushed again.
 * S-record checks: "S" + type 0-3/5-9 + count (2 hex) + count bytes in hex (address, data, checksum); the
 * checksum byte is the ones' complement of the low byte of the sum of the count, address and data bytes.
 */
using System;
using System.Globalization;
using System.Text;

namespace CqsSensor
{
    internal class FirmwareDownload
    {
        public const string Erased = "0.00.00.00";
        private readonly Device _device;
        private string _version;

        public FirmwareDownload(Device device) { _device = device; }

        /// <summary>True from "DELETE FIRMWARE" until the termination record.</summary>
        public bool Active { get; private set; }

        /// <summary>Handles the data of a PF17 frame; returns the General reply's data.</summary>
        public string Handle(string data)
        {
            lock (_device.Sync)
            {
                if (data == "DELETE FIRMWARE")
                {
                    _device.Firmware = Erased;
                    _version = null;
                    Active = true;
                    return "0FIRMWARE DELETED";
                }
                if (!Active) return "2NAK no download started";
                byte[] bytes;
                string error = Parse(data, out bytes);
                if (error != null) return "2NAK " + error;
                switch (data[1])
                {
                    case '0':
                        _version = Encoding.ASCII.GetString(bytes, 3, bytes.Length - 4);
                        break;
                    case '7':
                    case '8':
                    case '9':
                        _device.Firmware = (_version ?? Erased).PadRight(10).Substring(0, 10);
                        Active = false;
                        break;
                }
                return "0ACK";
            }
        }

        // The record's bytes from count to checksum, or an error text.
        private static string Parse(string record, out byte[] bytes)
        {
            bytes = null;
            if (record.Length < 4 || record[0] != 'S' || "01235789".IndexOf(record[1]) < 0) return "record type";
            string hex = record.Substring(2);
            if (hex.Length % 2 != 0) return "length";
            bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                if (!byte.TryParse(hex.Substring(2 * i, 2), NumberStyles.HexNumber, null, out bytes[i])) return "hex";
            int addressLength = "0123456789".IndexOf(record[1]) switch { 2 or 6 or 8 => 3, 3 or 7 => 4, _ => 2 };
            if (bytes[0] != bytes.Length - 1 || bytes.Length < addressLength + 2) return "length";
            int sum = 0;
            for (int i = 0; i < bytes.Length - 1; i++) sum += bytes[i];
            return (byte)~sum == bytes[bytes.Length - 1] ? null : "checksum";
        }
    }
}
