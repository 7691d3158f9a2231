using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Talrenix.Communications;
using Talrenix.Utilities;

namespace Talrenix.Cqs.Library
{
    /// <summary>
    /// The stored settings of one device, kept as XML in DirPath\Devices\[id].xml: channel names and
    /// popup places, the loaded profile, the log being written and how to connect again at start.
    /// </summary>
    public class CqsRegistry : XmlSettingsFile
    {
        public const int NumTrends = 1;

        /// <summary>
        /// The program's data folder (users.db, app.config, the device settings), ending with a separator.
        /// </summary>
        public static string DirPath
        {
            get
            {
                string dir = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Talrenix"), "CQSView");
                Directory.CreateDirectory(dir);
                return dir + Path.DirectorySeparatorChar;
            }
        }

        private static string DevicesPath
        {
            get { return DirPath + "Devices" + Path.DirectorySeparatorChar; }
        }

        /// <summary>
        /// The ids of the devices whose settings are stored, in ascending order.
        /// </summary>
        public static IEnumerable<int> GetDeviceIds()
        {
            var ids = new List<int>();
            if (Directory.Exists(DevicesPath))
            {
                foreach (string file in Directory.GetFiles(DevicesPath, "*.xml"))
                {
                    int id;
                    if (int.TryParse(Path.GetFileNameWithoutExtension(file), NumberStyles.None, CultureInfo.InvariantCulture, out id))
                        ids.Add(id);
                }
            }
            ids.Sort();
            return ids;
        }

        public CqsRegistry(int id)
            : base(DevicesPath + id.ToString(CultureInfo.InvariantCulture) + ".xml")
        {
        }

        public string ProfilePath;

        /// <summary>
        /// The log file being written, null when not logging; logging resumes there on reconnect.
        /// </summary>
        public string LogPath;

        public string RangeUnits = "%";

        public AutoConnectSettings AC = new AutoConnectSettings();

        public List<CQSChannelRegistry> ChannelSettings = new List<CQSChannelRegistry>();

        /// <summary>
        /// The connection made again at start when Enabled.
        /// </summary>
        public class AutoConnectSettings
        {
            public bool Enabled;
            public int ConnectionType;
            public string ComPort;
            public int BaudRate = (int)SerialBaudRate.CBR_115200;
            public string IPAddress;
            public int TcpPort;
            public int DeviceNumber;
            public string UsbSerialNumber;
        }

        protected override void OnSetRegistry(object args)
        {
            var e = (ConnectEventArgs)args;
            var info = e.ConnectionInfo;
            AC.Enabled = true;
            AC.ConnectionType = (int)e.ConnectionType;
            AC.ComPort = info.ComPort;
            AC.BaudRate = (int)info.BaudRate;
            AC.IPAddress = info.IPAddress != null ? info.IPAddress.ToString() : null;
            AC.TcpPort = info.TcpPort;
            AC.DeviceNumber = info.DeviceNumber;
            AC.UsbSerialNumber = info.UsbSerialNumber;
        }

        protected override object ParseUnknownType(string value, Type type)
        {
            if (typeof(Point).Equals(type))
            {
                string[] xy = Regex.Replace(value, "{|}|X|Y|=", "").Split(',');
                return new Point(int.Parse(xy[0]), int.Parse(xy[1]));
            }
            if (typeof(Size).Equals(type))
            {
                string[] hw = Regex.Replace(value, "{|}|Height|Width|=", "").Split(',');
                return new Size(int.Parse(hw[0]), int.Parse(hw[1]));
            }
            return base.ParseUnknownType(value, type);
        }
    }
}
