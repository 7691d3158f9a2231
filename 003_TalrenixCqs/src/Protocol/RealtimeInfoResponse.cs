/*
 * A text response that decodes a six-character hex payload. Character 0 is the Mode, character 1
 * the Trigger and characters 2-5 the sample time, so "1203E8" gives mode 1, trigger 2 and sample
 * time 1000.
 */
using System;

namespace Talrenix.Cqs.Protocol
{
    public class RealtimeInfoResponse : TextResponse
    {
        public RealtimeInfoResponse(string data)
            : base(data)
        {

        }

        public Mode CommandStatus
        {
            get { return (Mode)Byte.Parse(_data.Substring(0, 1), System.Globalization.NumberStyles.HexNumber); }
        }

        public Trigger Trigger
        {
            get { return (Trigger)Byte.Parse(_data.Substring(1, 1), System.Globalization.NumberStyles.HexNumber); }
        }

        public ushort SampleTime
        {
            get { return ushort.Parse(_data.Substring(2, 4), System.Globalization.NumberStyles.HexNumber); }
        }
    }
}
