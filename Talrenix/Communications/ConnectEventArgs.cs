using System;

namespace Talrenix.Communications
{
    /// <summary>
    /// A connection the user or the settings chose for a device model.
    /// </summary>
    public class ConnectEventArgs : EventArgs
    {
        public ConnectEventArgs(ConnectionType connectionType, ConnectionInfo connectionInfo, bool autoConnect)
        {
            ConnectionType = connectionType;
            ConnectionInfo = connectionInfo;
            AutoConnect = autoConnect;
        }

        public ConnectionType ConnectionType { get; private set; }
        public ConnectionInfo ConnectionInfo { get; private set; }

        /// <summary>
        /// reconnect to this link at the next start
        /// </summary>
        public bool AutoConnect { get; private set; }

        /// <summary>
        /// failed attempts counted by the user interface
        /// </summary>
        public int ConnectRetryCount { get; set; }
    }
}
