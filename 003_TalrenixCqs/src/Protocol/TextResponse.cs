/*
 * Parses an ASCII frame into its STX character, a MessageHeader, the payload in _data and a
 * two-character suffix holding the checksum and then ETX. ToString rebuilds the frame from those
 * parts. Subclasses decode fields from _data by offset, and the settings responses use the
 * parameterless constructor and fill the fields themselves.
 */
using System;
using System.Text;
using Talrenix.Communications;

namespace Talrenix.Cqs.Protocol
{
    public class TextResponse : IResponse
    {
        protected string _data;
        protected char _stx;
        protected string _command;
        protected char _index;
        protected string _suffix;

        protected string _comment;
        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        protected TextResponse(string data)
        {
            // Input of five characters or fewer leaves every field at its default. A header
            // PrefixLength of -1 leaves only _stx and _header set.
            if (data.Length > 5)
            {
                _stx = data[0];
                _header = new MessageHeader(data);
                if (_header.PrefixLength != -1)
                {
                    int headerLength = _header.PrefixLength;
                    _index = _header.Index;
                    _command = _header.Command;
                    _suffix = data.Substring(data.Length - 2, 2);
                    // With a 20-character frame and a prefix of 6, the suffix is characters 18-19
                    // and the payload is characters 6-17.
                    _data = (data.Substring(headerLength, (data.Length - headerLength) - _suffix.Length));
                }
            }
        }

        internal TextResponse()
        { }

        public override string ToString()
        {
            return _stx + _header.Header + _data + _suffix;
        }

        public byte[] ToBytes()
        {
            return CommOps.GetBytes(this.ToString());
        }

        public char STX
        {
            get { return _stx; }
        }

        public char ETX
        {
            get { return _suffix[1]; }
        }

        public char Checksum
        {
            get { return _suffix[0]; }
        }

        public string MessageData
        {
            get { return _data; }
        }

        public char MsgIndex
        {
            get { return _index; }
        }

        private MessageHeader _header;
        public MessageHeader Header
        {
            get { return _header; }
        }

        public byte Channel
        {
            get { return _header.Channel; }
        }

        public string Command
        {
            get { return _header.Command; }
        }
    }
}
