/*
 * A binary response for one realtime packet. After the prefix, payload bytes 0-1 hold the total
 * size, 2 the packet count, 3 this packet's number, 4-5 the sample time and 6-7 the pretrigger
 * index, with sample bytes from offset 8.
 */
using System;

namespace Talrenix.Cqs.Protocol
{
    public class RealtimePacketResponse : BinaryResponse
    {
        public UInt16 TotalDataSize
        {
            get { return ParseUInt16(_data, 0); }
        }

        public byte NumPackets
        {
            get { return _data[0 + 2]; }
        }

        public byte PacketNumber
        {
            get { return _data[0 + 3]; }
        }

        public UInt16 SampleTime
        {
            get { return ParseUInt16(_data, 0 + 4); }
        }

        public UInt16 PretriggerIndex
        {
            get { return ParseUInt16(_data, 0 + 6); }
        }

        private int _startOfData = 0 + 8;
        public readonly byte[] Data;

        public RealtimePacketResponse(byte[] data)
            :base(data)
        {
            // A frame too short to hold the eight payload header bytes gets _data replaced by a
            // zero-filled copy, so those getters read zeros.
            int dataStart = _startOfData + Header.PrefixLength;
            if (data.Length <= dataStart)
            {
                //pad with 0's
                byte[] bytes = _data;
                _data = new byte[dataStart];
                Buffer.BlockCopy(bytes, 0, _data, 0, Math.Min(bytes.Length, _data.Length));
            }
            dataStart -= Header.PrefixLength;
            // Sample bytes exclude the last two payload bytes. With 15 payload bytes, Data holds
            // bytes 8-12, and Data stays null when nothing is left.
            int dataLength = _data.Length - 2 - dataStart;
            if (dataLength > 0)
            {
                Data = new byte[dataLength];
                for (int i = 0; i < dataLength; i++)
                {
                    Data[i] = _data[i + dataStart];
                }
            }
        }
    }
}
