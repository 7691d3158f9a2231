/*
 * A text response whose payload is wrapped in a ChannelSettings object, which gives typed access
 * to the channel settings carried in the message.
 */
using System;

namespace Talrenix.Cqs.Protocol
{
    public class ChannelSettingsResponse : TextResponse
    {
        IChannelSettings _settings;

        public ChannelSettingsResponse(IChannelSettings cs)
        {
            _settings = cs;
            _stx = base.STX;
            _command = base.Header.Command;
            _index = base.Header.Index;
            _data = _settings.ToString();
            _suffix = "";
            int checksum = Talrenix.Communications.Instruction.GetChecksum(base.ToString());
            _suffix = ((char)checksum).ToString() + "\r";
        }

        public IChannelSettings Settings
        {
            get { return _settings; }
            set { _settings = value; }
        }
        

        public ChannelSettingsResponse(string data)
            : base(data)
        {
            // The wrapper gets this response as its owner, so it can reach the header, along with
            // the payload text from the base parse.
            _settings = new ChannelSettings(this, _data);
        }
    }
}
