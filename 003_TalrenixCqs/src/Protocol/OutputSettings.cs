/*
 * A typed view over a 28-character hex-digit string that describes four outputs in seven-character
 * blocks: output mode, assigned channel, a four-digit pulse duration and relay state. The OutputN_
 * properties use fixed offsets for outputs 1 to 4, and the indexed Get and Set methods compute the
 * same offsets from a zero-based index. Every write goes through Settings.Set, which pads or trims
 * the hex text to the field width and marks the object modified when a character changes. Reads
 * parse the characters again each time.
 */
using System;

namespace Talrenix.Cqs.Protocol
{
    public class OutputSettings : Settings, IOutputSettings
    {
        /// <summary>
        /// Reports the header's channel byte when these settings belong to a response with a
        /// header. It falls back to 1 when there is no response or reading the header throws.
        /// </summary>
        public ushort OutputCount
        {
            get
            { try { if (this.Header != null) { return base.Header.Channel; } else { return 1; }} catch { } return 1;}
        }

        public OutputMode Output1_Mode
        {
            get { return (OutputMode)Byte.Parse(_data.ToString(0, 1), System.Globalization.NumberStyles.HexNumber); }
            // Enum ToString("X") gives the underlying value in hex, padded to the enum's size,
            // such as "00000002" for an int-based value 2. Set keeps only the last digit, so
            // values above 0xF lose their upper digits.
            set { Set(value.ToString("X"), 0, 1); }
        }

        public AssignedChannel Output1_AssignedChannel
        {
            get { return (AssignedChannel)Byte.Parse(_data.ToString(1, 1), System.Globalization.NumberStyles.HexNumber); }
            set { Set(value.ToString("X"), 1, 1); }
        }

        public UInt32 Output1_PulseDuration
        {
            get { return UInt32.Parse(_data.ToString(2, 4), System.Globalization.NumberStyles.HexNumber); }
            // UInt32 ToString("X") is unpadded, so 100 becomes "64" and is stored as "0064".
            // Values above 0xFFFF keep only their low four hex digits, so 0x12345 is stored as
            // "2345".
            set { Set(value.ToString("X"), 2, 4); }
        }

        public RelayState Output1_RelayState
        {
            get { return (RelayState)Byte.Parse(_data.ToString(6, 1), System.Globalization.NumberStyles.HexNumber); }
            set { Set(value.ToString("X"), 6, 1); }
        }

        public OutputMode Output2_Mode
        {
            get { return (OutputMode)Byte.Parse(_data.ToString(7, 1), System.Globalization.NumberStyles.HexNumber); }
            set { Set(value.ToString("X"), 7, 1); }
        }

        public AssignedChannel Output2_AssignedChannel
        {
            get { return (AssignedChannel)Byte.Parse(_data.ToString(8, 1), System.Globalization.NumberStyles.HexNumber); }
            set { Set(value.ToString("X"), 8, 1); }
        }

        public UInt32 Output2_PulseDuration
        {
            get { return UInt32.Parse(_data.ToString(9, 4), System.Globalization.NumberStyles.HexNumber); }
            set { Set(value.ToString("X"), 9, 4); }
        }

        public RelayState Output2_RelayState
        {
            get { return (RelayState)Byte.Parse(_data.ToString(13, 1), System.Globalization.NumberStyles.HexNumber); }
            set { Set(value.ToString("X"), 13, 1); }
        }

        public OutputMode Output3_Mode
        {
            get { return (OutputMode)Byte.Parse(_data.ToString(14, 1), System.Globalization.NumberStyles.HexNumber); }
            set { Set(value.ToString("X"), 14, 1); }
        }

        public AssignedChannel Output3_AssignedChannel
        {
            get { return (AssignedChannel)Byte.Parse(_data.ToString(15, 1), System.Globalization.NumberStyles.HexNumber); }
            set { Set(value.ToString("X"), 15, 1); }
        }

        public UInt32 Output3_PulseDuration
        {
            get { return UInt32.Parse(_data.ToString(16, 4), System.Globalization.NumberStyles.HexNumber); }
            set { Set(value.ToString("X"), 16, 4); }
        }

        public RelayState Output3_RelayState
        {
            get { return (RelayState)Byte.Parse(_data.ToString(20, 1), System.Globalization.NumberStyles.HexNumber); }
            set { Set(value.ToString("X"), 20, 1); }
        }

        public OutputMode Output4_Mode
        {
            get { return (OutputMode)Byte.Parse(_data.ToString(21, 1), System.Globalization.NumberStyles.HexNumber); }
            set { Set(value.ToString("X"), 21, 1); }
        }

        public AssignedChannel Output4_AssignedChannel
        {
            get { return (AssignedChannel)Byte.Parse(_data.ToString(22, 1), System.Globalization.NumberStyles.HexNumber); }
            set { Set(value.ToString("X"), 22, 1); }
        }

        public UInt32 Output4_PulseDuration
        {
            get { return UInt32.Parse(_data.ToString(23, 4), System.Globalization.NumberStyles.HexNumber); }
            set { Set(value.ToString("X"), 23, 4); }
        }

        public RelayState Output4_RelayState
        {
            get { return (RelayState)Byte.Parse(_data.ToString(27, 1), System.Globalization.NumberStyles.HexNumber); }
            set { Set(value.ToString("X"), 27, 1); }
        }

        public OutputMode GetOutputMode(int index)
        {
            // Blocks are seven characters wide, so zero-based index 2 (output 3) starts at 14. An
            // index whose start is not below 28, such as 4, returns output 1's mode from the
            // shared Default instead of reading.
            int realIndex = (7 * index);
            if (realIndex < _dataLen)
            {
                return (OutputMode)Byte.Parse(_data.ToString(realIndex, 1), System.Globalization.NumberStyles.HexNumber);
            }
            return Default.Output1_Mode;
        }

        public AssignedChannel GetAssignedChannel(int index)
        {
            int realIndex = (7 * index) + 1;
            if (realIndex < _dataLen)
            {
                return (AssignedChannel)Byte.Parse(_data.ToString(realIndex, 1), System.Globalization.NumberStyles.HexNumber);
            }
            return Default.Output1_AssignedChannel;
        }

        public UInt32 GetPulseDuration(int index)
        {
            // Offset 2 inside the block. Index 3 reads characters 23-26, which still fit inside
            // the 28 characters.
            int realIndex = (7 * index) + 2;
            if (realIndex < _dataLen)
            {
                return UInt32.Parse(_data.ToString(realIndex, 4), System.Globalization.NumberStyles.HexNumber);
            }

            return Default.Output1_PulseDuration;
        }

        public RelayState GetRelayState(int index)
        {
            int realIndex = (7 * index) + 6;
            if (realIndex < _dataLen)
            {
                return (RelayState)Byte.Parse(_data.ToString(realIndex, 1), System.Globalization.NumberStyles.HexNumber);
            }
            return Default.Output1_RelayState;
        }

        public void SetOutputMode(int index, OutputMode mode)
        {
            int realIndex = (7 * index);
            // An out-of-range index is ignored without error, and the string and Modified stay
            // untouched.
            if (realIndex < _dataLen)
            {
                Set(mode.ToString("X"), realIndex, 1);
            }
        }

        public void SetAssignedChannel(int index, AssignedChannel channel)
        {
            int realIndex = (7 * index) + 1;
            if (realIndex < _dataLen)
            {
                Set(channel.ToString("X"), realIndex, 1);
            }
        }

        public void SetPulseDuration(int index, UInt32 pulseDuration)
        {
            int realIndex = (7 * index) + 2;
            if (realIndex < _dataLen)
            {
                Set(pulseDuration.ToString("X"), realIndex, 4);
            }
        }

        public void SetRelayState(int index, RelayState relayState)
        {
            int realIndex = (7 * index) + 6;
            if (realIndex < _dataLen)
            {
                Set(relayState.ToString("X"), realIndex, 1);
            }
        }

        /// <summary>
        /// The copy shares the owning response but gets its own string buffer. Its Modified flag
        /// starts cleared, whatever this object's state is.
        /// </summary>
        public IOutputSettings Clone()
        {
            return new OutputSettings(this.Response, _data.ToString());
        }

        /// <summary>
        /// A pulse duration of 100 is stored as "0064". Modified is raised only for fields whose
        /// characters differ from what the string held before.
        /// </summary>
        public override void SetDefault()
        {
            Output1_Mode = OutputMode.None;
            Output1_AssignedChannel = AssignedChannel.Channel1;
            Output1_PulseDuration = 100;
            Output1_RelayState = RelayState.NC;

            Output2_Mode = OutputMode.None;
            Output2_AssignedChannel = AssignedChannel.Channel1;
            Output2_PulseDuration = 100;
            Output2_RelayState = RelayState.NC;

            Output3_Mode = OutputMode.None;
            Output3_AssignedChannel = AssignedChannel.Channel1;
            Output3_PulseDuration = 100;
            Output3_RelayState = RelayState.NC;

            Output4_Mode = OutputMode.None;
            Output4_AssignedChannel = AssignedChannel.Channel1;
            Output4_PulseDuration = 100;
            Output4_RelayState = RelayState.NC;
        }

        /// <summary>
        /// Starts from 28 '0' characters and no owning response, so Header is null and OutputCount
        /// returns 1.
        /// </summary>
        internal OutputSettings()
            : base(_dataLen, null, SettingsType.Output)
        {
        }

        /// <summary>
        /// Wraps raw payload text without an owning response.
        /// </summary>
        internal OutputSettings(string data)
            : this(null, data)
        {
        }

        internal OutputSettings(IResponse response, string data)
            : base(data, response, SettingsType.Output)
        {
            //data is the ResponseData of a OutputSettings Response: 
            //Idx  |CHARS  |Desc 
            //0 	1 	Output Mode for 1st output 
            //1 	1 	Assigned Channel 
            //2 	4 	Pulse Duration 
            //6 	1 	Relay State 
            //7 	1 	Output Mode for 2nd output 
            //8 	1 	Assigned Channel 
            //9 	4 	Pulse Duration 
            //13 	1 	Relay State 
            //14 	1 	Output Mode for 3rd output 
            //15 	1 	Assigned Channel 
            //16 	4 	Pulse Duration 
            //20 	1 	Relay State 
            //21 	1 	Output Mode for 4th output 
            //22 	1 	Assigned Channel 
            //23 	4 	Pulse Duration 
            //27 	1 	Relay State
        }

        private static OutputSettings _default = null;
        /// <summary>
        /// Built from SetDefault values on first access and kept for later calls. Every caller gets
        /// the same object, so any change made to it also changes the fallback values the indexed
        /// Get methods return.
        /// </summary>
        public static IOutputSettings Default
        {
            get
            {
                if (_default == null)
                {
                    OutputSettings os = new OutputSettings();
                    os.SetDefault();
                    _default = os;
                }
                return _default;
            }
        }

        /// <summary>
        /// The field width in characters for four outputs of seven characters each. It bounds the
        /// indexed accessors and sizes the default buffer.
        /// </summary>
        private static int _dataLen = 28;
        public override string ToString()
        {
            return _data.ToString();
        }
    }
}
