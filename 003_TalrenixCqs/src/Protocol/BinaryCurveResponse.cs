/*
 * Reads a binary curve response: a 21-byte block of fixed fields at the start of the buffer, then
 * curve samples of one byte each, then two trailing bytes that are not part of the curve. The
 * fixed fields are read on demand from _data at fixed offsets. The constructor pads a short buffer
 * and copies the samples into Data.
 */
namespace Talrenix.Cqs.Protocol
{
    public class BinaryCurveResponse : BinaryResponse, ICurveResponse
    {
        private bool _modified;

        /// <summary>
        /// Two-byte fields start at 0, 2, 4, 15, 17 and 19, the result byte is at 6, and the
        /// four-byte counters are at 7 and 11, so the block ends at 21, matching _dataLen.
        /// </summary>
        public ushort SampleCount { get { return ParseUInt16(_data, 0); } }
        public ushort CaptureTime { get { return ParseUInt16(_data, 2); } }
        public ushort ContactTime { get { return ParseUInt16(_data, 4); } }
        public TestResult TestResult { get { return (TestResult)_data[6]; } }
        public uint CtrPass { get { return ParseUInt32(_data, 7); } }
        public uint CtrFail { get { return ParseUInt32(_data, 11); } }
        public ushort TrigAlignOffset { get { return ParseUInt16(_data, 15); } }
        public ushort CaptureIndexHo { get { return ParseUInt16(_data, 17); } }
        public ushort CaptureIndexLo { get { return ParseUInt16(_data, 19); } }
        public ushort[] Data { get; private set; }

        private int _dataLen = 21;

        public BinaryCurveResponse(byte[] data) : base(data)
        {
            // With a 6-character prefix, newlen is 27. A raw message of 27 bytes or fewer replaces
            // _data with a zeroed 27-byte buffer holding the old contents, so every fixed-field
            // getter can read its bytes.
            int newlen = _dataLen + Header.PrefixLength;
            
            // if data isn't big enough, pad the end with '0' just to prevent exceptions
            if (data.Length <= newlen)
            {
                byte[] dta = _data;
                _data = new byte[newlen];
                System.Buffer.BlockCopy(dta, 0, _data, 0, System.Math.Min(dta.Length, _data.Length));
            }

            newlen = newlen - Header.PrefixLength;
            // Samples start at offset 21 and stop two bytes before the end, so a 121-byte _data
            // gives 98 samples. After padding, _data is 27 bytes long, giving 4 zero samples. When
            // the count is 0 or less, Data stays null.
            var dataLen = _data.Length - 2 - newlen;
            if (dataLen > 0)
            {
                Data = new ushort[dataLen];
                for (int i = 0; i < dataLen; i++)
                    Data[i] = _data[i + newlen];
            }
        }

        /// <summary>
        /// count may be at most 2, the number of bytes GetBytes returns for a ushort. This overload
        /// does not set _modified.
        /// </summary>
        protected void Set(ushort newData, int index, int count)
        {
            // swap the ends because the data is coming in LittleEndian format, and Convert doesn't expect that endian
            newData = SwapEndian(newData);

            // copy the bytes into the _data buffer at requested index for /count/ bytes
            var bytes = System.BitConverter.GetBytes(newData);
            for (var i = 0; i < count; i++)
            {
                _data[index + i] = bytes[i];
            }
        }

        /// <summary>
        /// Writes ASCII '1' or '0', and marks _modified only when the stored byte actually changes.
        /// </summary>
        protected void Set(bool value, int index)
        {
            var val = value ? '1' : '0';
            if (_data[index] != val)
            {
                _data[index] = (byte)val;
                _modified = true;
            }
        }
    }
}
