/*
 * ISettings is the common settings contract: a modified flag with a reset, a settings type, and
 * the source response.
 */
namespace Talrenix.Cqs.Protocol
{
    public interface ISettings
    {
        bool Modified { get; }
        void ResetModified();
        SettingsType GetSettingsType();
        IResponse Response { get; }
    }
}
