/*
 * A text response whose first payload character is a hex MessageType digit and whose remainder is
 * free text; "3Hello" gives type 3 and Text "Hello".
 */
using System;

namespace Talrenix.Cqs.Protocol
{
    public class GeneralResponse : TextResponse
    {
        public GeneralResponse(string data)
            : base(data)
        {
        }

        public MessageType MessageType
        {
            get { return (MessageType)Byte.Parse(_data.Substring(0, 1), System.Globalization.NumberStyles.HexNumber); }
        }

        public string Text
        {
            get { return _data.Substring(1); }
        }
    }
}
