/*
 * Base for exporters that copy a log on a worker thread. Derived classes update running and
 * current and call the two Throw methods, and Raise delivers each event on the given control's
 * thread when needed.
 */
using System;
using System.Windows.Forms;

namespace Talrenix.Communications.Logging
{
    /// <summary>
    /// Writes a log out to another file on a thread of its own; its events reach the control's thread.
    /// </summary>
    public abstract class LogExporter
    {
        protected bool running;
        protected string path;
        /// <summary>
        /// CurrentIndex reports this value; only derived code advances it.
        /// </summary>
        protected int current;

        private readonly Control _control;

        protected LogExporter(string path, Control c)
        {
            this.path = path;
            _control = c;
        }

        public bool IsRunning
        {
            get { return running; }
        }

        /// <summary>
        /// entries written so far
        /// </summary>
        public int CurrentIndex
        {
            get { return current; }
        }

        public event EventHandler EntryParsed;
        public event EventHandler Finished;

        public abstract void Start();
        public abstract void Cancel();

        protected void ThrowEntryParsedEvent()
        {
            Raise(EntryParsed);
        }

        protected void ThrowFinishedEvent()
        {
            Raise(Finished);
        }

        private void Raise(EventHandler h)
        {
            if (h == null)
            {
                return;
            }
            // BeginInvoke queues the handler without waiting, so the worker never blocks on the
            // UI. With no control, or when already on its thread, the handler runs inline.
            if (_control != null && _control.InvokeRequired)
            {
                _control.BeginInvoke(h, this, EventArgs.Empty);
            }
            else
            {
                h(this, EventArgs.Empty);
            }
        }
    }
}
