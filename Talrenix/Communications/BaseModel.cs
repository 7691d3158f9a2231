/*
 * Runs one device's connection on a background poll thread. Setting ConnectionArgs drops any open
 * link and wakes the thread. Each pass of Poll then does one of three things: it reports Offline
 * when no args are set, connects and identifies the device when not connected, or calls ReadId
 * once. When ReadId fails, Poll drops the link, retries at once for USB, and reports NotResponding
 * if the retry fails or is not made. _sync guards the args, the Connection and the dropped flag.
 * Events are raised outside the lock. StartPollThread creates the thread once and resumes it,
 * StopPollThread pauses it, and Dispose ends it and closes the link.
 */
using System;
using System.Threading;
using Talrenix.Communications.Logging;
using Talrenix.Utilities;

namespace Talrenix.Communications
{
    /// <summary>
    /// One device and the life of its connection. A poll thread connects when ConnectionArgs are set,
    /// identifies the device, then asks for its id at every poll; a silent device is dropped and
    /// connected again. Events are raised on the poll thread.
    /// </summary>
    public abstract class BaseModel : IDisposable
    {
        /// <summary>
        /// Milliseconds the loop waits on _wake between passes. A new ConnectionArgs or Dispose
        /// cuts the wait short.
        /// </summary>
        private const int PollInterval = 1000;

        private readonly object _sync = new object();
        /// <summary>
        /// Manual-reset: while set, the loop keeps passing. Reset pauses the loop at its next
        /// WaitOne, and it keeps any open link.
        /// </summary>
        private readonly ManualResetEvent _run = new ManualResetEvent(false);
        private readonly AutoResetEvent _wake = new AutoResetEvent(false);
        private Thread _pollThread;
        private volatile bool _disposed;
        private volatile bool _connected;
        /// <summary>
        /// Set when the setter closed a link. Poll clears it and reports Disconnected only if the
        /// args are then null.
        /// </summary>
        private bool _dropped;
        private ConnectEventArgs _args;

        /// <summary>
        /// The reply of the last ReadId, written on the poll thread at each pass while connected.
        /// </summary>
        protected object _idresponse;

        protected BaseModel(int id)
        {
            Id = id;
        }

        public int Id { get; private set; }

        public abstract XmlSettings Settings { get; }
        public abstract object this[int index] { get; }
        public abstract string FirmwareVersion { get; }
        public abstract int ChannelCount { get; }

        public Connection Connection { get; protected set; }

        /// <summary>
        /// link open and device identified
        /// </summary>
        public bool Connected
        {
            get { return _connected; }
        }

        /// <summary>
        /// why the last connect attempt failed
        /// </summary>
        public ConnectError ConnError { get; private set; }

        /// <summary>
        /// the header of the log being written; the same object as Logging.LogHeaderObject
        /// </summary>
        public static LogHeader LogHeaderObject
        {
            get { return Logging.Logging.LogHeaderObject; }
        }

        /// <summary>
        /// the link to use; null when the user chose none. A new value drops the current link.
        /// </summary>
        public ConnectEventArgs ConnectionArgs
        {
            get { return _args; }
            set
            {
                lock (_sync)
                {
                    // The comparison is by reference. Assigning the same args object again keeps
                    // the link, while any other value, null included, closes it.
                    if (_args != value && Connection != null)
                    {
                        DropLink();
                        _dropped = true;
                    }
                    _args = value;
                }
                var h = ConnectionArgsChanged;
                if (h != null)
                {
                    h(this, EventArgs.Empty);
                }
                // Lets the loop act on the new args without waiting out the interval. A loop
                // paused on _run acts on them only once resumed.
                _wake.Set();
            }
        }

        public event EventHandler ConnectionArgsChanged;
        public event EventHandler<ConnectionStateEventArgs> ConnectionStateChanged;
        public event TypedEventHandler<PollStatus> StatusPoll;
        public event EventHandler Disposed;

        public void TriggerPollStatusEvent(PollStatus status)
        {
            var h = StatusPoll;
            if (h != null)
            {
                h(this, status);
            }
        }

        /// <summary>
        /// Stops polling, drops the link and raises Disposed.
        /// </summary>
        public void Dispose()
        {
            // _disposed is set before both signals, so a loop woken from either wait sees it. _run
            // is set so that a paused loop can wake and return.
            _disposed = true;
            _run.Set();
            _wake.Set();
            try
            {
                lock (_sync)
                {
                    DropLink();
                }
                Dispose(true);
            }
            finally
            {
                // Raised in finally, so listeners hear of the disposal even when DropLink or the
                // derived Dispose(bool) throws.
                var h = Disposed;
                if (h != null)
                {
                    h(this, EventArgs.Empty);
                }
            }
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        protected virtual void Disconnect()
        {
            if (Connection != null)
            {
                Connection.Dispose();
            }
            Connection = null;
        }

        /// <summary>
        /// May return null, which Open reports as ConnectFailed.
        /// </summary>
        protected abstract Connection GetConnection(ConnectEventArgs e);
        /// <summary>
        /// Runs on the poll thread after Connection is set and outside the lock. A false result
        /// drops the link and gives DeviceNumber.
        /// </summary>
        protected abstract bool VerifyConnection();
        /// <summary>
        /// Called once per pass while connected. False counts as a silent device.
        /// </summary>
        protected abstract bool ReadId(out object response);

        protected virtual void OnObjectParsed(object sender, object obj)
        {
        }

        /// <summary>
        /// Starts or resumes the poll loop.
        /// </summary>
        protected void StartPollThread()
        {
            lock (_sync)
            {
                // Only the first call creates the thread. Later calls only set _run to resume the
                // loop.
                if (_pollThread == null && !_disposed)
                {
                    _pollThread = new Thread(PollLoop) { Name = "BaseModel.Poll " + Id, IsBackground = true };
                    _pollThread.Start();
                }
            }
            _run.Set();
        }

        /// <summary>
        /// Suspends the poll loop; the link stays open.
        /// </summary>
        protected void StopPollThread()
        {
            _run.Reset();
        }

        private void PollLoop()
        {
            while (true)
            {
                _run.WaitOne();
                if (_disposed)
                {
                    return;
                }
                try
                {
                    // Exceptions from a pass are swallowed so the thread survives, and the next
                    // pass follows after the interval.
                    Poll();
                }
                catch
                {
                }
                _wake.WaitOne(PollInterval);
            }
        }

        private void Poll()
        {
            ConnectEventArgs args;
            bool dropped;
            lock (_sync)
            {
                // The args are read and _dropped is cleared under the lock, so the whole pass
                // works on one value even if the setter runs meanwhile.
                args = _args;
                dropped = _dropped;
                _dropped = false;
                if (args == null && Connection != null)
                {
                    DropLink();
                    dropped = true;
                }
            }

            if (args == null)
            {
                // ConnError and Offline are set on every pass without args, but Disconnected is
                // raised only on the pass that follows a drop.
                ConnError = ConnectError.CommNotSelected;
                if (dropped)
                {
                    RaiseState(ConnectionState.Disconnected, ConnectError.CommNotSelected);
                }
                TriggerPollStatusEvent(PollStatus.Offline);
                return;
            }

            if (!_connected)
            {
                // The attempt is not quiet, so each failing pass raises ConnectFail and
                // Disconnected. For example, a port held by another program gives AlreadyInUse
                // about once a second.
                Connect(args, false);
                return;
            }

            // The link is captured before ReadId, so after a failed read the code can tell whether
            // the setter replaced it meanwhile.
            Connection link = Connection;
            if (ReadId(out _idresponse))
            {
                TriggerPollStatusEvent(PollStatus.PollHardware);
                return;
            }

            lock (_sync)
            {
                // A newer link or newer args must not be dropped for a failure of the old one.
                if (Connection != link || _args != args)
                {
                    return; // the link was changed meanwhile
                }
                DropLink();
            }
            // Only USB retries at once and quietly, and a success raises Ready. Other link types
            // fall through and connect on the next pass, because DropLink cleared _connected.
            if (args.ConnectionType == ConnectionType.Usb)
            {
                if (Connect(args, true))
                {
                    return;
                }
                ConnError = ConnectError.Reconnect;
            }
            TriggerPollStatusEvent(PollStatus.PollFail);
            // For links other than USB, ConnError still holds the value from the last connect,
            // which is None after a successful one.
            RaiseState(ConnectionState.NotResponding, ConnError);
        }

        /// <summary>
        /// Opens and identifies the link; raises Ready, or when not quiet the failure.
        /// </summary>
        private bool Connect(ConnectEventArgs args, bool quiet)
        {
            ConnectError err = Open(args);
            ConnError = err;
            if (err != ConnectError.None)
            {
                if (!quiet)
                {
                    TriggerPollStatusEvent(PollStatus.ConnectFail);
                    RaiseState(ConnectionState.Disconnected, err);
                }
                return false;
            }

            // Stores these args as the connection to use at the next start.
            if (args.AutoConnect)
            {
                try
                {
                    XmlSettings.SetRegistry(Settings, args);
                    Settings.Save();
                }
                catch
                {
                    // the link works without the stored auto-connect entry
                }
            }
            RaiseState(ConnectionState.Ready, ConnectError.None);
            TriggerPollStatusEvent(PollStatus.PollHardware);
            return true;
        }

        /// <summary>
        /// Opens a link for args and identifies the device; None when the model is then connected.
        /// </summary>
        private ConnectError Open(ConnectEventArgs args)
        {
            Connection c = Connection;
            // A Connection already set is reused and only verified. Otherwise a new one is
            // obtained and opened outside the lock.
            if (c == null)
            {
                try
                {
                    c = GetConnection(args);
                    if (c == null)
                    {
                        return ConnectError.ConnectFailed;
                    }
                    c.Open();
                }
                catch (UnauthorizedAccessException)
                {
                    c.Dispose();
                    return ConnectError.AlreadyInUse;
                }
                catch
                {
                    if (c != null)
                    {
                        c.Dispose();
                    }
                    return ConnectError.ConnectFailed;
                }

                // The args may have changed, or the model been disposed, while the link was
                // opening. The fresh link is then closed instead of installed.
                lock (_sync)
                {
                    if (_disposed || _args != args)
                    {
                        c.Dispose();
                        return ConnectError.ConnectFailed;
                    }
                    Connection = c;
                    c.ObjectParsed += OnObjectParsed;
                }
            }

            if (!VerifyConnection())
            {
                lock (_sync)
                {
                    // Only the link opened here is dropped, never one the setter installed
                    // meanwhile.
                    if (Connection == c)
                    {
                        DropLink();
                    }
                }
                return ConnectError.DeviceNumber;
            }

            lock (_sync)
            {
                // The link was replaced during VerifyConnection, so the model stays not connected.
                if (Connection != c)
                {
                    return ConnectError.ConnectFailed;
                }
                _connected = true;
            }
            return ConnectError.None;
        }

        /// <summary>
        /// Closes the link; callers hold _sync.
        /// </summary>
        private void DropLink()
        {
            // Cleared first, so Connected reads false before the link goes away.
            _connected = false;
            if (Connection != null)
            {
                // The handler is removed so that a dropped link no longer feeds OnObjectParsed.
                Connection.ObjectParsed -= OnObjectParsed;
            }
            Disconnect();
        }

        private void RaiseState(ConnectionState state, ConnectError error)
        {
            var h = ConnectionStateChanged;
            // No state change is reported once Dispose has begun.
            if (h != null && !_disposed)
            {
                h(this, new ConnectionStateEventArgs(state, error));
            }
        }
    }
}
