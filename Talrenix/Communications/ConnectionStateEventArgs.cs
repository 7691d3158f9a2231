using System;
using Talrenix.Utilities;

namespace Talrenix.Communications
{
    /// <summary>
    /// Why a device model is not connected.
    /// </summary>
    public enum ConnectError
    {
        None,
        /// <summary>no connection chosen</summary>
        CommNotSelected,
        /// <summary>the port or device is held by another program</summary>
        AlreadyInUse,
        /// <summary>the link opened but the device did not identify itself</summary>
        DeviceNumber,
        /// <summary>the link could not be opened</summary>
        ConnectFailed,
        /// <summary>a lost USB link could not be reopened</summary>
        Reconnect,
    }

    public class ConnectionStateEventArgs : EventArgs
    {
        public ConnectionStateEventArgs(ConnectionState connectionState, ConnectError connectError)
        {
            ConnectionState = connectionState;
            ConnectError = connectError;
        }

        public ConnectionState ConnectionState { get; private set; }
        public ConnectError ConnectError { get; private set; }
    }
}
