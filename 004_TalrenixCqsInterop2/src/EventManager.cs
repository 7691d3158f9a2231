/*
 * Queues events for the outside program and sets a named auto-reset wait handle for each one, so a
 * client can block on the handle instead of polling EventCount. TriggerEvent enqueues under a lock
 * on the queue and sets the handle after the lock is released, and GetEventCode removes one entry
 * per call. The same lock guards the queue and the last error text. The handle is auto-reset, so
 * several events raised before a wait leave a single signal, and a woken client should read until
 * EventCount is 0.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace Talrenix.Cqs.Interop2
{
    /// <summary>
    /// The queue of the events CQSView raises for the outside program. Each event sets the wait handle
    /// named HandleName, so that the client may wait for it instead of polling EventCount.
    /// </summary>
    [ProgId(ProgIds.Event)]
    [Guid("8D687B9E-4241-437D-A774-D8A877E72586")]
    [ClassInterface(ClassInterfaceType.None)]
    public class EventManager : BaseManager, IEventManager
    {
        private struct Entry
        {
            public EventCode Code;
            public int Id;
            public int Channel;
        }

        private readonly Queue<Entry> _queue = new Queue<Entry>();
        private readonly string _handleName;
        private readonly EventWaitHandle _handle;
        private string _lastError = string.Empty;

        public EventManager() : base(typeof(IEventManager))
        {
            // The name ends in the process id, so each process gets its own handle, and a client
            // learns the name through HandleName. A second instance in the same process opens the
            // same named handle.
            _handleName = ProgIds.Event + "." + System.Diagnostics.Process.GetCurrentProcess().Id;
            _handle = new EventWaitHandle(false, EventResetMode.AutoReset, _handleName);
        }

        /// <summary>
        /// Queues an event of device id, channel (0: none); a non-empty message becomes GetLastError().
        /// </summary>
        public void TriggerEvent(EventCode code, int id, int channel, string message)
        {
            lock (_queue)
            {
                _queue.Enqueue(new Entry { Code = code, Id = id, Channel = channel });
                // A null or empty message leaves the earlier error text in place.
                if (!string.IsNullOrEmpty(message))
                    _lastError = message;
            }
            // The entry is queued before the signal, so a client woken by the handle finds it in
            // the queue.
            _handle.Set();
        }

        #region IEventManager Members

        void IEventManager.GetEventCode(out EventCode code, out int id, out int channel)
        {
            lock (_queue)
            {
                // An empty queue yields a default Entry: the default code, id 0 and channel 0.
                var e = _queue.Count > 0 ? _queue.Dequeue() : new Entry();
                code = e.Code;
                id = e.Id;
                channel = e.Channel;
            }
        }

        string IEventManager.GetLastError()
        {
            lock (_queue)
                return _lastError;
        }

        int IEventManager.EventCount
        {
            get { lock (_queue) return _queue.Count; }
        }

        string IEventManager.HandleName
        {
            get { return _handleName; }
        }

        void IEventManager.TriggerHeartBeat()
        {
            TriggerEvent(EventCode.HeartBeat, 0, 0, null);
        }

        #endregion

        public override void Dispose()
        {
            base.Dispose();
            _handle.Close();
        }
    }
}
