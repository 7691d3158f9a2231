/*
 * Holds one channel's configuration as a fixed 28-character text buffer, in which each property
 * reads or writes its own hexadecimal field at a fixed offset and width. Getters parse their
 * field's substring as hex. Setters format the value with "X" and pass it to the base Set with the
 * same offset and width. Clone, the public string constructor and ToString move the whole buffer
 * as text. Default lazily builds one shared instance and fills it with SetDefault.
 */
namespace Talrenix.Cqs.Protocol
{
  public class ChannelSettings : Settings, IChannelSettings
  {
    public byte Channel
    {
      get
      {
        // Falls back to channel 1 both when there is no Header and when reading it throws.
        try
        {
          if (this.Header != null)
          {
            return this.Header.Channel;
          }
        }
        catch
        { }
        return 1;
      }
    }

    public uint AnalysisDelay
    {
      // This field sits at offset 0 with width 4: the default 10 is passed to Set as "A", and
      // stored hex text "000A" parses back to 10.
      get { return uint.Parse(_data.ToString(0, 4), System.Globalization.NumberStyles.HexNumber); }
      set { base.Set(value.ToString("X"), 0, 4); }
    }

    public byte AutoSensitivity
    {
      get { return byte.Parse(_data.ToString(4, 1), System.Globalization.NumberStyles.HexNumber); }
      set { base.Set(value.ToString("X"), 4, 1); }
    }

    public ushort Sensitivity
    {
      get { return ushort.Parse(_data.ToString(5, 2), System.Globalization.NumberStyles.HexNumber); }
      set { base.Set(value.ToString("X"), 5, 2); }
    }

    public uint ThresholdLimit
    {
      get { return uint.Parse(_data.ToString(7, 4), System.Globalization.NumberStyles.HexNumber); }
      set { base.Set(value.ToString("X"), 7, 4); }
    }

    public uint PreTrigger
    {
      get { return uint.Parse(_data.ToString(11, 4), System.Globalization.NumberStyles.HexNumber); }
      set { base.Set(value.ToString("X"), 11, 4); }
    }

    public uint CaptureDurationTarget
    {
      get { return uint.Parse(_data.ToString(15, 4), System.Globalization.NumberStyles.HexNumber); }
      set { base.Set(value.ToString("X"), 15, 4); }
    }

    public byte SyncPulseCount
    {
      get { return byte.Parse(_data.ToString(19, 1), System.Globalization.NumberStyles.HexNumber); }
      set { base.Set(value.ToString("X"), 19, 1); }
    }

    public uint SyncPulseTimeout
    {
      get { return uint.Parse(_data.ToString(20, 4), System.Globalization.NumberStyles.HexNumber); }
      set { base.Set(value.ToString("X"), 20, 4); }
    }

    public uint FirePulseTimeout
    {
      get { return uint.Parse(_data.ToString(24, 4), System.Globalization.NumberStyles.HexNumber); }
      set { base.Set(value.ToString("X"), 24, 4); }
    }

    public IChannelSettings Clone()
    {
      return new ChannelSettings(this.Response, _data.ToString());
    }

    public override void SetDefault()
    {
      AnalysisDelay = 10;
      AutoSensitivity = 0;
      Sensitivity = 5;
      ThresholdLimit = 100;
      CaptureDurationTarget = 500;
      SyncPulseCount = 0;
      SyncPulseTimeout = 10000;
      // Called only after all the writes above have gone through Set.
      ResetModified();
    }

    public ChannelSettings(string data)
      : this(null, data)
    { }
    internal ChannelSettings()
      : base(_dataLen, null, SettingsType.Channel)
    { }
    internal ChannelSettings(IResponse response, string data)
      : base(data, response, SettingsType.Channel)
    { }

    private static IChannelSettings _default;
    public static IChannelSettings Default
    {
      get
      {
        // Built on first access and cached, so every later call returns the same object.
        if (_default == null)
        {
          ChannelSettings def = new ChannelSettings();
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
    /// This is the sum of the field widths, 4+1+2+4+4+4+1+4+4 = 28, ending where FirePulseTimeout
    /// (offset 24, width 4) ends.
    /// </summary>
    private static int _dataLen = 28;
  }
}
