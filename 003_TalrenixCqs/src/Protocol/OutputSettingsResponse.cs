/*
 * A text response that wraps its payload in an OutputSettings object owned by this response and
 * exposes it read-only through Settings.
 */
namespace Talrenix.Cqs.Protocol
{
    public class OutputSettingsResponse : TextResponse
    {
        private readonly IOutputSettings _settings;

        public OutputSettingsResponse(string data)
            : base(data)
        {
            _settings = new OutputSettings(this, _data);
        }

        public IOutputSettings Settings
        {
            get { return _settings; }
        }
    }
}
