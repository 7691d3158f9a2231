using System;
using Talrenix.Utilities;

namespace Talrenix.Communications.Logging
{
    /// <summary>
    /// A log written to the file at Path. Start and Resume raise Started at once, so that the derived
    /// log has its file open when they return; Stop raises Stopping and ends in Off.
    /// </summary>
    public abstract class Logging : IDisposable
    {
        private static LogHeader _header = new LogHeader();

        protected Logging(string path)
        {
            Path = path;
        }

        /// <summary>
        /// the header of the log being written or last read
        /// </summary>
        public static LogHeader LogHeaderObject
        {
            get { return _header; }
            set { _header = value; }
        }

        public string Path { get; set; }

        public LogState State { get; private set; }

        public event TypedEventHandler<LogState> StateChanged;

        public void Start()
        {
            SetState(LogState.Started);
        }

        /// <summary>
        /// continue the existing log at Path
        /// </summary>
        public void Resume()
        {
            SetState(LogState.Started);
        }

        public void Stop()
        {
            if (State != LogState.Off)
            {
                SetState(LogState.Stopping);
                State = LogState.Off;
            }
        }

        public virtual void Dispose()
        {
            Stop();
        }

        protected virtual void OnObjectParsed(object sender, object o)
        {
        }

        private void SetState(LogState state)
        {
            State = state;
            var h = StateChanged;
            if (h != null)
            {
                h(this, state);
            }
        }
    }
}
