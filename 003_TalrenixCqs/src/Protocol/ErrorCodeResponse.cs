/*
 * A text response carrying an error code as two hex digits at payload offsets 1-2; the payload
 * "01F" gives 0x1F.
 */
using System;

namespace Talrenix.Cqs.Protocol
{
    public class ErrorCodeResponse : TextResponse
    {
        public ErrorCodeResponse(string data)
            : base(data)
        {
        }

        public ErrorCode ErrorCode
        {
            get { return (ErrorCode)((byte)UInt16.Parse(_data.Substring(1, 2), System.Globalization.NumberStyles.HexNumber)); }
        }
    }
}
