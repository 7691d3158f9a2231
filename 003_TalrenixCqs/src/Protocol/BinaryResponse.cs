/*
 * Base for responses that arrive as raw bytes. The constructor lets MessageHeader parse the frame,
 * then splits it into a header prefix and a payload in _data, which derived classes read by byte
 * offset. Header-derived properties delegate to the parsed MessageHeader, and ToBytes joins prefix
 * and payload back together. The static Parse helpers read multi-byte fields with the byte order
 * reversed relative to BitConverter's host order.
 */
using System;
using System.Text;
using Talrenix.Communications;

namespace Talrenix.Cqs.Protocol
{
    public abstract class BinaryResponse : IResponse
    {
        protected byte[] _data;
        private byte[] _prefix;
        private string _comment;
        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        private MessageHeader _header;
        public MessageHeader Header
        {
            get { return _header; }
        }

        /// <summary>
        /// Splits data at PrefixLength: with a prefix of 5 and 20 input bytes, bytes 0-4 go to
        /// _prefix and bytes 5-19 to _data. When data is null, or the header reports -1, both
        /// arrays stay null, and _header is set only for non-null input.
        /// </summary>
        protected BinaryResponse(byte[] data)
        {
            if (data != null)
            {
                _header = new MessageHeader(data);
                if (_header.PrefixLength != -1)
                {
                    int headerLen = _header.PrefixLength;
                    _data = new byte[data.Length-headerLen];
                    _prefix = new byte[headerLen];
                    Buffer.BlockCopy(data, 0, _prefix, 0, headerLen);
                    Buffer.BlockCopy(data, headerLen, _data, 0, _data.Length);
                }
            }
        }

        public override string ToString()
        {
            byte[] b = ToBytes();
            return CommOps.GetString(b, 0, b.Length);
        }

        public byte[] ToBytes()
        {
            // Rebuilds the frame as prefix followed by payload, so both arrays must have been set
            // by a successful parse.
            byte[] data = new byte[(_data.Length + _prefix.Length)];
            Buffer.BlockCopy(_prefix, 0, data, 0, _prefix.Length);
            Buffer.BlockCopy(_data, 0, data, _prefix.Length, _data.Length);
            return data;
        }

        public char STX
        {
            get { return (char)_prefix[0]; }
        }

        public char Checksum
        {
            // The checksum is the final payload byte, not a prefix byte.
            get { return (char)_data[_data.Length - 1]; }
        }

        public string MessageData
        {
            get { return CommOps.GetString(_data); }
        }

        public byte Channel
        {
            get { return _header.Channel; }
        }

        public string Command
        {
            get { return _header.Command; }
        }

        public char MsgIndex
        {
            get { return _header.Index; }
        }

        /// <summary>
        /// On a little-endian host BitConverter reads the bytes {0x01, 0x02} as 0x0201, and the
        /// swap yields 0x0102, so fields are read most significant byte first.
        /// </summary>
        public static UInt16 ParseUInt16(byte[] data, int startIndex)
        {
            return SwapEndian(BitConverter.ToUInt16(data, startIndex));
        }

        public static Int16 ParseInt16(byte[] data, int startIndex)
        {
            return SwapEndian(BitConverter.ToInt16(data, startIndex));
        }

        public static UInt32 ParseUInt32(byte[] data, int startIndex)
        {
            return SwapEndian(BitConverter.ToUInt32(data, startIndex));
        }

        public static UInt64 ParseUInt64(byte[] data, int startIndex)
        {
            return SwapEndian(BitConverter.ToUInt64(data, startIndex));
        }

        /// <summary>
        /// Exchanges the two bytes: 0x1234 becomes 0x3412.
        /// </summary>
        public static UInt16 SwapEndian(UInt16 value)
        {
            int iValue = value;
            return (UInt16)(((iValue & 0x0000ff00) >> 8) | ((iValue & 0x000000ff) << 8));
        }

        public static Int16 SwapEndian(Int16 value)
        {
            int iValue = value;
            return (Int16)(((iValue & 0x0000ff00) >> 8) | ((iValue & 0x000000ff) << 8));
        }

        /// <summary>
        /// Reverses all four bytes: 0x11223344 becomes 0x44332211.
        /// </summary>
        public static UInt32 SwapEndian(UInt32 value)
        {
            return ((value & 0xff000000) >> 24) | ((value & 0x00ff0000) >> 16 << 8)
                | ((value & 0x0000ff00) >> 8 << 16) | ((value & 0x000000ff) << 24);
        }

        public static UInt64 SwapEndian(UInt64 value)
        {
            return (
                ((value >> 56) & 0x00000000000000ff) | ((value >> 40) & 0x000000000000ff00) |
                ((value >> 24) & 0x0000000000ff0000) | ((value >> 8) & 0x00000000ff000000) |
                ((value << 8) & 0x000000ff00000000) | ((value << 24) & 0x0000ff0000000000) |
                ((value << 40) & 0x00ff000000000000) | ((value << 56) & 0xff00000000000000)
                );
        }
    }
}
