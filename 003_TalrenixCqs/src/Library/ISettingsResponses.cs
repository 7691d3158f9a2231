/*
 * ISettingsResponses groups the read-only device, output and input settings, each an ISettings,
 * behind one interface.
 */
using Talrenix.Cqs.Protocol;

namespace Talrenix.Cqs.Library
{
    public interface ISettingsResponses
    {
        IDeviceSettings  DeviceSettings  { get; }
        IOutputSettings  OutputSettings  { get; }
        IInputSettings   InputSettings  { get; }
    }
}
