/*
 * Exposes a device's identity and status as read-only views over a 17-character text buffer.
 * Firmware is the raw first 10 characters, and the remaining fields are parsed from hex at fixed
 * offsets. Like the channel settings, it can be cloned with its Response, printed back as its
 * buffer text, or read from a lazily created shared Default.
 */
namespace Talrenix.Cqs.Protocol
{
  public class DeviceSettings : Settings, IDeviceSettings
  {
    public string Firmware
    {
      // Returned as stored text without parsing, so any 10 characters come back unchanged.
      get { return _data.ToString(0, 10); }
      private set { }
    }

    public ushort ProtocolVersion
    {
      get { return ushort.Parse(_data.ToString(10, 2), System.Globalization.NumberStyles.HexNumber); }
      private set { }
    }

    public int StatusInputs
    {
      get { return int.Parse(_data.ToString(12, 2), System.Globalization.NumberStyles.HexNumber); }
      private set { }
    }

    public int StatusOutputs
    {
      get { return int.Parse(_data.ToString(14, 2), System.Globalization.NumberStyles.HexNumber); }
      private set { }
    }

    public int StatusSensors
    {
      get { return int.Parse(_data.ToString(16, 1), System.Globalization.NumberStyles.HexNumber); }
      private set { }
    }

    public IDeviceSettings Clone()
    {
      return new DeviceSettings(this.Response, _data.ToString());
    }

    public override void SetDefault()
    {
      Firmware = "x.xx.xx.xx";
      ProtocolVersion = 0;
      StatusInputs = 0;
      StatusOutputs = 0;
      StatusSensors = 0;
    }

    internal DeviceSettings()
      : base(_dataLen, null, SettingsType.Device)
    { }
    internal DeviceSettings(string data)
      : this(null, data)
    { }
    public DeviceSettings(IResponse response, string data)
      : base(data, response, SettingsType.Device)
    { }
    
    private static IDeviceSettings _default;
    public static IDeviceSettings Default
    {
      get
      {
        // Created and filled on first access, then reused for every later call.
        if (_default == null)
        {
          DeviceSettings def = new DeviceSettings();
          def.SetDefault();
          _default = def;
        }
        return _default;
      }
    }

    public override string ToString()
    {
      return _data.ToString();
    }

    /// <summary>
    /// 10 firmware characters followed by hex fields of 2, 2, 2 and 1 digits: 10+2+2+2+1 = 17.
    /// </summary>
    private static int _dataLen = 17;
  }
}
