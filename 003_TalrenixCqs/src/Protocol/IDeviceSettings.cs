/*
 * IDeviceSettings can be cloned and reset to defaults. It exposes the read-only firmware, the
 * protocol version, and the input, output and sensor status.
 */
namespace Talrenix.Cqs.Protocol
{
    public interface IDeviceSettings : ISettings
    {
        IDeviceSettings Clone();
        void SetDefault();

        // These settings can not be changed. -------
        string Firmware { get; }
        ushort ProtocolVersion { get; }
        int StatusInputs { get; }
        int StatusOutputs { get; }
        int StatusSensors { get; }
    }
}
