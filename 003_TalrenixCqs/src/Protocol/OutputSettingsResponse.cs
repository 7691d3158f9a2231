namespace Talrenix.Cqs.Protocol
{
    public class OutputSettingsResponse : TextResponse
    {
        private readonly IOutputSettings _os;

        public OutputSettingsResponse(string data)
            : base(data)
        {
            _os = new OutputSettings(this, _data);
        }

        public IOutputSettings Settings
        {
            get { return _os; }
        }
    }
}
