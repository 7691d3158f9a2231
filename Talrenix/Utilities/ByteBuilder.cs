/*
 * A growable byte buffer. Append copies bytes onto the end, ToBytes copies a slice out, and Remove
 * closes a gap by shifting the tail down. _length counts the bytes in use; the capacity of _buffer
 * can exceed it and never shrinks.
 */
using System;

namespace Talrenix.Utilities
{
    /// <summary>
    /// A growable byte buffer, the byte counterpart of StringBuilder.
    /// </summary>
    public class ByteBuilder
    {
        private byte[] _buffer = new byte[256];
        private int _length;

        public int Length { get { return _length; } }

        public byte this[int index]
        {
            get
            {
                if (index < 0 || index >= _length) throw new ArgumentOutOfRangeException("index");
                return _buffer[index];
            }
        }

        public void Append(byte[] bytes, int offset, int count)
        {
            // Capacity doubles, or grows to the exact size needed when that is more. For example,
            // 256 bytes holding 200 plus an append of 400 grows to 600.
            if (_length + count > _buffer.Length)
                Array.Resize(ref _buffer, Math.Max(_buffer.Length * 2, _length + count));
            Buffer.BlockCopy(bytes, offset, _buffer, _length, count);
            _length += count;
        }

        public byte[] ToBytes(int index, int length)
        {
            if (index < 0 || length < 0 || index + length > _length) throw new ArgumentOutOfRangeException("length");
            byte[] result = new byte[length];
            Buffer.BlockCopy(_buffer, index, result, 0, length);
            return result;
        }

        public void Remove(int index, int length)
        {
            if (index < 0 || length < 0 || index + length > _length) throw new ArgumentOutOfRangeException("length");
            // The bytes after the removed range move down over it. Removing 2 at index 3 of 10
            // moves bytes 5..9 to 3..7.
            Buffer.BlockCopy(_buffer, index + length, _buffer, index, _length - index - length);
            _length -= length;
        }
    }
}
