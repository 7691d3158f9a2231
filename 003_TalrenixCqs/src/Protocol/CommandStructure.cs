/*
 * Builds and parses the framing of serial protocol messages. A message is a start byte of 2, a
 * two-character command, a type character, an index character and a channel number, then data, a
 * checksum character and 0x0D. MessageHeader holds the header fields, filled from a received
 * string or byte array or directly from values. CommandStructure joins them with the data and
 * appends the checksum and end character to give the message to send.
 */
using System;
using Talrenix.Communications;

namespace Talrenix.Cqs.Protocol
{
    /// <summary>
    /// MessageHeader validates the encapsulated message and extracts parts from it.
    /// </summary>
    public class MessageHeader
    {
        /// <summary>
        /// Gets the  prefix length.
        /// </summary>
        /// <value>The  prefix length.</value>
        public int PrefixLength { get { return _prefixLength; } }

        /// <summary>
        /// Gets the message header.
        /// </summary>
        /// <value>The message header.</value>
        public string Header { get { return Command + Type + Index + Channel; } }

        /// <summary>
        /// Gets the message command.
        /// </summary>
        /// <value>The message command.</value>
        public string Command { get; set; }
        /// <summary>
        /// Gets the message index.
        /// </summary>
        /// <value>The message index.</value>
        public char Index { get; set; }
        /// <summary>
        /// Gets the message type.
        /// </summary>
        /// <value>The message type.</value>
        public char Type { get; set; }

        public byte Channel { get; set; }

        /// <summary>
        /// Initializes a new instance of MessageHeader.
        /// </summary>
        /// <param name="data">The data.</param>
        public MessageHeader(string data)
        {
            var chars = data.ToCharArray();
            
            // Needs at least six characters, with 2 as the first; otherwise every field keeps its
            // default and PrefixLength stays 0.
            if (data.Length > 5 && (byte)chars[0] == 2)
            {
                Command = string.Empty + chars[1] + chars[2];
                Type = chars[3];
                Index = chars[4];
                // Parses a single character, so only a digit 0–9 is accepted; any other character
                // makes Byte.Parse throw FormatException.
                Channel = Byte.Parse(chars[5].ToString());
                _prefixLength = 6;
            }
        }

        /// <summary>
        /// Initializes a new instance of MessageHeader.
        /// </summary>
        /// <param name="data">The data.</param>
        public MessageHeader(byte[] data)
        {
            // Same layout as the string constructor, with each byte cast to a char.
            if (data.Length > 5 && data[0] == 2)
            {
                Command = string.Empty + ((char)data[1]) + ((char)data[2]);
                Type = (char)data[3];
                Index = (char)data[4];
                var c = (char)data[5];
                Channel = Byte.Parse(c.ToString());
                _prefixLength = 6;
            }
        }

        /// <summary>
        /// Initializes a new instance of MessageHeader.
        /// </summary>
        public MessageHeader(string command, char type, char index, int channel = 1)
        {
            Command = command;
            Index = index;
            Type = type;
            // Convert.ToByte throws OverflowException for a channel below 0 or above 255.
            Channel = Convert.ToByte(channel);
            _prefixLength = 6;
        }

        private int _prefixLength;
    }


    /// <summary>
    /// Takes a message header and some data and generates messages that comply with the messaging protocol.
    /// </summary>
    public class CommandStructure
    {
        private const char STX = '\x02';
        private const char ETX = '\x0D';

        public MessageHeader Header { get { return _header; } }
        public char MsgIndex { get { return _msgIndex; } }
        public string Command { get { return _command; } }
        public string Data { get { return _data; } }
        public string Message { get { return _message; } }

        private string _command = "";
        private string _data = "";
        private string _message = "";
        private MessageHeader _header;
        private char _msgIndex;
		
		/// <summary>
        /// Initializes a new instance of CommandStructure.
        /// </summary>
		/// <param name="header"></param>
        /// <param name="data"></param>
        public CommandStructure(MessageHeader header, string data)
		{
            _data = data;
            _header = header;
            _command = header.Command;
            _msgIndex = header.Index;
            // Builds the message in order: start byte, header text, data, the checksum of
            // everything so far, then the end character, which the checksum does not cover.
            // Example: header "PF011" with empty data gives 2, "PF011", the checksum character,
            // 0x0D.
            _message += STX;
            _message += header.Header;
            _message += data;
            _message += (char)Instruction.GetChecksum(_message);
            _message += ETX;
		}
    }
}
