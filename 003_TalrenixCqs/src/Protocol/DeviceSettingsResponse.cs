/*
 * A text response whose payload is wrapped in a DeviceSettings object, which gives typed access
 * through Settings to the device settings in the message.
 */
using System;

namespace Talrenix.Cqs.Protocol
{
    public class DeviceSettingsResponse : TextResponse
    {
        IDeviceSettings _settings;

        public DeviceSettingsResponse(IDeviceSettings info)
        {
            _settings = info;
            _stx = base.STX;
            _command = base.Header.Command;
            _index = base.Header.Index;
            _data = _settings.ToString();
            _suffix = "";
            int checksum = Talrenix.Communications.Instruction.GetChecksum(base.ToString());
            _suffix = ((char)checksum).ToString() + "\r";
        }

        public IDeviceSettings Settings
        {
            get { return _settings; }
            set { _settings = value; }
        }

        public DeviceSettingsResponse(string data)
            : base(data)
        {
            // The wrapper receives this response as its owner, so it can reach the header, along
            // with the payload text from the base parse.
            _settings = new DeviceSettings(this, _data);
        }
    }
}
