using System;
using System.Globalization;
using System.Net;
using System.Text;

namespace Talrenix.Communications
{
    /// <summary>
    /// Text encoding of the device protocol and small helpers.
    /// </summary>
    public static class CommOps
    {
        private static Encoding _encoding = Encoding.GetEncoding(1252);

        public static Encoding Encoding
        {
            get { return _encoding; }
            set { _encoding = value; }
        }

        public static byte[] GetBytes(string s)
        {
            return _encoding.GetBytes(s);
        }

        public static string GetString(byte[] b)
        {
            return _encoding.GetString(b);
        }

        public static string GetString(byte[] b, int index, int count)
        {
            return _encoding.GetString(b, index, count);
        }

        /// <summary>
        /// true when every bit of flag is set in value
        /// </summary>
        public static bool Contains(Enum flag, Enum value)
        {
            ulong f = Convert.ToUInt64(flag);
            return (Convert.ToUInt64(value) & f) == f;
        }

        /// <summary>
        /// A command-line argument naming a relay server, "&lt;IPv4&gt;:&lt;port&gt;[:&lt;device&gt;]", gives the
        /// arguments to connect to it; any other argument gives null.
        /// </summary>
        public static ConnectEventArgs GenerateServerConnectEventArgs(string arg)
        {
            string[] parts = (arg ?? "").Split(':');
            IPAddress ip;
            int port, device = 0;
            if (parts.Length < 2 || parts.Length > 3
                || parts[0].Split('.').Length != 4 || !IPAddress.TryParse(parts[0], out ip)
                || !int.TryParse(parts[1], NumberStyles.None, CultureInfo.InvariantCulture, out port)
                || port < 1 || port > 65535
                || (parts.Length == 3 && !int.TryParse(parts[2], NumberStyles.None, CultureInfo.InvariantCulture, out device)))
            {
                return null;
            }
            var info = new ConnectionInfo(ip, port) { DeviceNumber = device };
            return new ConnectEventArgs(ConnectionType.SocketRelay, info, true);
        }
    }
}
