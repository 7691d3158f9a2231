using System;
using System.Threading;
using Talrenix.Utilities;

namespace Talrenix.Communications
{
    /// <summary>
    /// One open link to one device. A reader thread of its own takes whatever arrives, hands it to
    /// BufferHandler, offers each parsed object to the instruction that waits in Process and then
    /// raises ObjectParsed for it, also for objects the device sends by itself.
    /// </summary>
    public abstract class Connection : IDisposable
    {
        private readonly object _processLock = new object();
        private readonly object _sendLock = new object();
        private readonly object _pendingLock = new object();
        private readonly ManualResetEvent _answered = new ManualResetEvent(false);
        private readonly ByteBuilder _builder = new ByteBuilder();
        private Instruction _pending;
        private volatile bool _open;

        protected Connection()
        {
            ReceiveTimeout = 1000;
            SendTimeout = 5000;
        }

        /// <summary>
        /// ms that Process waits for the reply
        /// </summary>
        public int ReceiveTimeout { get; set; }

        /// <summary>
        /// ms that a write may take
        /// </summary>
        public int SendTimeout { get; set; }

        /// <summary>
        /// parses the bytes read; its result is enumerated to the end
        /// </summary>
        public BufferEventHandler BufferHandler { get; set; }

        /// <summary>
        /// bytes received and not parsed yet
        /// </summary>
        public ByteBuilder Builder
        {
            get { return _builder; }
        }

        public bool Connected
        {
            get { return _open; }
        }

        public event TypedEventHandler<object> ObjectParsed;
        public event EventHandler<BufferEventArgs> RawDataReceived;
        public event EventHandler<BufferEventArgs> RawDataSent;

        /// <summary>
        /// Opens the link and starts reading; throws when the link cannot be opened.
        /// </summary>
        public void Open()
        {
            OpenLink();
            _builder.Remove(0, _builder.Length);
            _open = true;
            new Thread(ReadLoop) { Name = "Connection.Read " + this, IsBackground = true }.Start();
        }

        /// <summary>
        /// Sends the instruction's command and waits up to ReceiveTimeout until its handler accepts a
        /// parsed object. One caller at a time.
        /// </summary>
        public ProcessError Process(Instruction i)
        {
            lock (_processLock)
            {
                if (!_open)
                {
                    return ProcessError.NotConnected;
                }

                lock (_pendingLock)
                {
                    _answered.Reset();
                    _pending = i;
                }
                try
                {
                    if (!Send(i.Command))
                    {
                        return ProcessError.SendFailed;
                    }
                    return _answered.WaitOne(ReceiveTimeout) ? ProcessError.None : ProcessError.Timeout;
                }
                finally
                {
                    lock (_pendingLock)
                    {
                        _pending = null;
                    }
                }
            }
        }

        /// <summary>
        /// Sends without waiting for a reply.
        /// </summary>
        public void SendPacket(byte[] data)
        {
            Send(data);
        }

        /// <summary>
        /// true when the checksum byte of a text frame (start byte ... checksum, 0x0D) matches
        /// </summary>
        public static bool DefaultTextChecksum(byte[] frame)
        {
            int len = frame.Length;
            return len >= 3 && frame[len - 2] == Instruction.GetChecksum(frame, len - 2);
        }

        public void Dispose()
        {
            _open = false;
            try
            {
                CloseLink();
            }
            catch
            {
            }
        }

        protected abstract void OpenLink();

        /// <summary>
        /// Blocks until bytes arrive; returns how many, 0 when the link has closed.
        /// </summary>
        protected abstract int Read(byte[] buffer);

        protected abstract void Write(byte[] data);

        protected abstract void CloseLink();

        private bool Send(byte[] data)
        {
            try
            {
                lock (_sendLock)
                {
                    Write(data);
                }
            }
            catch
            {
                return false;
            }

            var h = RawDataSent;
            if (h != null)
            {
                h(this, new BufferEventArgs(data, 0, data.Length));
            }
            return true;
        }

        private void ReadLoop()
        {
            var buffer = new byte[4096];
            while (_open)
            {
                int n;
                try
                {
                    n = Read(buffer);
                }
                catch
                {
                    n = 0;
                }
                if (n <= 0)
                {
                    break;
                }

                var e = new BufferEventArgs(buffer, 0, n);
                var raw = RawDataReceived;
                if (raw != null)
                {
                    raw(this, e);
                }

                var handler = BufferHandler;
                if (handler == null)
                {
                    continue;
                }
                try
                {
                    foreach (object o in handler(this, e))
                    {
                        Deliver(o);
                    }
                }
                catch
                {
                }
            }
            _open = false;
        }

        private void Deliver(object o)
        {
            Instruction i;
            lock (_pendingLock)
            {
                i = _pending;
            }
            if (i != null && i.Handler != null && i.Handler(this, new ResponseEventArgs(i, o)))
            {
                lock (_pendingLock)
                {
                    if (_pending == i)
                    {
                        _answered.Set();
                    }
                }
            }

            var h = ObjectParsed;
            if (h != null)
            {
                try
                {
                    h(this, o);
                }
                catch
                {
                }
            }
        }
    }
}
