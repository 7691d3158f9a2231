using System;
using CqsSensor;

namespace CQSView.Tests.Shared
{
    // A CQSView run beside a started sensor stand-in on 127.0.0.1 that pushes a result every pushMs; one per test.
    public abstract class SensorRun : IDisposable
    {
        protected readonly SensorServer _sensor;
        protected readonly CqsViewRun _run = new CqsViewRun();

        protected SensorRun(int pushMs = 200)
        {
            _sensor = new SensorServer(0, pushMs);
            _sensor.Start();
        }

        public virtual void Dispose()
        {
            _run.Dispose();
            _sensor.Dispose();
        }
    }
}
