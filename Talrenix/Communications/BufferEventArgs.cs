using System;
using System.Collections;

namespace Talrenix.Communications
{
    /// <summary>
    /// Takes bytes read from a connection and returns the objects parsed from them.
    /// </summary>
    public delegate IEnumerable BufferEventHandler(object sender, BufferEventArgs e);

    /// <summary>
    /// A chunk of bytes read from or sent to a connection.
    /// </summary>
    public class BufferEventArgs : EventArgs
    {
        public BufferEventArgs(byte[] bytes, int offset, int count)
        {
            Bytes = bytes;
            Offset = offset;
            Count = count;
        }

        public byte[] Bytes { get; private set; }
        public int Offset { get; private set; }
        public int Count { get; private set; }
    }
}
