using System;
using System.Threading;

namespace Talrenix.Utilities
{
    /// <summary>
    /// Thread-safe count of operations in flight. Enter never blocks; the count never goes below zero.
    /// </summary>
    public sealed class ResourceCounter : IDisposable
    {
        private int _count;

        public int Count { get { return _count; } }

        public void Enter()
        {
            Interlocked.Increment(ref _count);
        }

        public void Exit()
        {
            int current;
            do
            {
                current = _count;
                if (current <= 0) return;
            }
            while (Interlocked.CompareExchange(ref _count, current - 1, current) != current);
        }

        public void Dispose()
        {
            Interlocked.Exchange(ref _count, 0);
        }
    }
}
