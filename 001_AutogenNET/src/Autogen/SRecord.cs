using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Talrenix.Autogen
{
    /// <summary>
    /// One line of a Motorola S-record (S19) firmware file:
    /// 'S', type digit, byte count (2 hex), address (2, 3 or 4 bytes), data, checksum
    /// (ones' complement of the low byte of the sum of count, address and data bytes).
    /// </summary>
    public class SRecord
    {
        // address length in bytes of the types S0..S9
        private static readonly int[] AddressLength = { 2, 2, 3, 4, 0, 2, 3, 4, 3, 2 };

        public int Type { get; private set; }

        public uint Address { get; private set; }

        public byte[] Data { get; private set; }

        /// <summary>
        /// The record as written in the file (sent to the device as it is)
        /// </summary>
        public string Text { get; private set; }

        public static SRecord Parse(string line)
        {
            line = line.Trim();

            if (line.Length < 10 || line.Length % 2 != 0 || line[0] != 'S' || line[1] == '4' || !Char.IsDigit(line[1]))
                throw new FormatException("Not an S-record: " + line);

            byte[] bytes = new byte[(line.Length - 2) / 2];

            for (int i = 0; i < bytes.Length; i++)
            {
                if (!Byte.TryParse(line.Substring(2 + i * 2, 2), NumberStyles.AllowHexSpecifier, null, out bytes[i]))
                    throw new FormatException("Not an S-record: " + line);
            }

            int type = line[1] - '0';
            int addressLength = AddressLength[type];

            if (bytes[0] != bytes.Length - 1 || bytes[0] < addressLength + 1)
                throw new FormatException("Wrong byte count: " + line);

            int sum = 0;

            for (int i = 0; i < bytes.Length - 1; i++)
                sum += bytes[i];

            if ((byte)~sum != bytes[bytes.Length - 1])
                throw new FormatException("Wrong checksum: " + line);

            uint address = 0;

            for (int i = 1; i <= addressLength; i++)
                address = (address << 8) | bytes[i];

            byte[] data = new byte[bytes.Length - 2 - addressLength];
            Array.Copy(bytes, 1 + addressLength, data, 0, data.Length);

            return new SRecord { Type = type, Address = address, Data = data, Text = line };
        }

        /// <summary>
        /// Reads every record of an S19 file; throws FormatException at the first bad record
        /// </summary>
        public static List<SRecord> ReadFile(string path)
        {
            List<SRecord> records = new List<SRecord>();

            foreach (string line in File.ReadAllLines(path))
            {
                if (line.Trim().Length > 0)
                    records.Add(Parse(line));
            }

            if (records.Count == 0)
                throw new FormatException("No S-records in " + path);

            return records;
        }
    }
}
