namespace Talrenix.Cqs.Protocol
{
    /// <summary>
    /// Types of settings
    /// </summary>
    public enum SettingsType
    {
        Device = 0,
        Channel,
        Interface,
        Input,
        Output,
    }
}
