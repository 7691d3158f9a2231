/*
 * A text response that wraps its payload in an InputSettings object owned by this response and
 * exposes it read-only through Settings.
 */
namespace Talrenix.Cqs.Protocol
{
    public class InputSettingsResponse : TextResponse
    {
        private readonly IInputSettings _settings;

        public InputSettingsResponse(string data)
            : base(data)
        {
            _settings = new InputSettings(this, _data);
        }

        public IInputSettings Settings
        {
            get { return _settings; }
        }
    }
}
