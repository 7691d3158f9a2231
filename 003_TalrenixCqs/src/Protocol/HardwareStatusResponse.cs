/*
 * A text response that decodes a ten-character hex payload on every property read. Start is
 * character 0, the two ADC readings are characters 1-2 and 3-4, input and output status are
 * characters 5-6 and 7-8, and sensor status is character 9.
 */
using System;

namespace Talrenix.Cqs.Protocol
{
    public class HardwareStatusResponse : TextResponse
    {
        public HardwareStatusResponse(string data)
            : base(data)
        { 
        }

        public byte Start
        {
            // Each getter parses afresh, so a shorter payload throws from Substring and a non-hex
            // character throws FormatException.
            get { return Byte.Parse(_data.Substring(0, 1), System.Globalization.NumberStyles.HexNumber); }
        }

        public byte ADC_CH1
        {
            get { return Byte.Parse(_data.Substring(1, 2), System.Globalization.NumberStyles.HexNumber); }
        }

        public byte ADC_CH2
        {
            get { return Byte.Parse(_data.Substring(3, 2), System.Globalization.NumberStyles.HexNumber); }
        }

        public byte InputStatus
        {
            get { return Byte.Parse(_data.Substring(5, 2), System.Globalization.NumberStyles.HexNumber); }
        }

        public byte OutputStatus
        {
            get { return Byte.Parse(_data.Substring(7, 2), System.Globalization.NumberStyles.HexNumber); }
        }

        public byte SensorStatus
        {
            get { return Byte.Parse(_data.Substring(9, 1), System.Globalization.NumberStyles.HexNumber); }
        }
    }
}
