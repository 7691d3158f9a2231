/*
 * Stores the configuration of four inputs in a 12-character buffer, with three single hex digits
 * per input: assigned channel, mode, then edge. The numbered properties address each digit
 * directly. Channel, GetInputMode, GetInputEdge and their setters compute the same positions from
 * a zero-based index, so both routes read and write the same characters. Values go in through the
 * base Set as the enum's underlying number in hex. They come back by parsing one hex digit and
 * casting it to the enum.
 */
using System;

namespace Talrenix.Cqs.Protocol
{
  public class InputSettings : Settings, IInputSettings
  {
    public ushort InputCount
    {
      // Returns Header.Channel when a Header exists and 1 when it is null; 4 comes back only if
      // reading the Header throws.
      get
      {
        try{
          if (Header != null)
            return Header.Channel;
          return 1;
        }
        catch { }
        return 4;
      }
    }

    //input 1
    public AssignedChannel Input1_Channel
    {
      // Input 1 occupies offsets 0 to 2, and each following input starts 3 characters later, so
      // input 4 uses offsets 9 to 11.
      get { return (AssignedChannel)Byte.Parse(_data.ToString(0, 1), System.Globalization.NumberStyles.HexNumber); }
      set { base.Set(value.ToString("X"), 0, 1); }
    }
    public InputMode Input1_Mode
    {
      get { return (InputMode)Byte.Parse(_data.ToString(1, 1), System.Globalization.NumberStyles.HexNumber); }
      set { base.Set(value.ToString("X"), 1, 1); }
    }
    public InputEdge Input1_Edge
    {
      get { return (InputEdge)Byte.Parse(_data.ToString(2, 1), System.Globalization.NumberStyles.HexNumber); }
      set { base.Set(value.ToString("X"), 2, 1); }
    }
    //input 2
    public AssignedChannel Input2_Channel
    {
      get { return (AssignedChannel)Byte.Parse(_data.ToString(3, 1), System.Globalization.NumberStyles.HexNumber); }
      set { base.Set(value.ToString("X"), 3, 1); }
    }
    public InputMode Input2_Mode
    {
      get { return (InputMode)Byte.Parse(_data.ToString(4, 1), System.Globalization.NumberStyles.HexNumber); }
      set { base.Set(value.ToString("X"), 4, 1); }
    }
    public InputEdge Input2_Edge
    {
      get { return (InputEdge)Byte.Parse(_data.ToString(5, 1), System.Globalization.NumberStyles.HexNumber); }
      set { base.Set(value.ToString("X"), 5, 1); }
    }
    //input 3
    public AssignedChannel Input3_Channel
    {
      get { return (AssignedChannel)Byte.Parse(_data.ToString(6, 1), System.Globalization.NumberStyles.HexNumber); }
      set { base.Set(value.ToString("X"), 6, 1); }
    }
    public InputMode Input3_Mode
    {
      get { return (InputMode)Byte.Parse(_data.ToString(7, 1), System.Globalization.NumberStyles.HexNumber); }
      set { base.Set(value.ToString("X"), 7, 1); }
    }
    public InputEdge Input3_Edge
    {
      get { return (InputEdge)Byte.Parse(_data.ToString(8, 1), System.Globalization.NumberStyles.HexNumber); }
      set { base.Set(value.ToString("X"), 8, 1); }
    }
    //input 4
    public AssignedChannel Input4_Channel
    {
      get { return (AssignedChannel)Byte.Parse(_data.ToString(9, 1), System.Globalization.NumberStyles.HexNumber); }
      set { base.Set(value.ToString("X"), 9, 1); }
    }
    public InputMode Input4_Mode
    {
      get { return (InputMode)Byte.Parse(_data.ToString(10, 1), System.Globalization.NumberStyles.HexNumber); }
      set { base.Set(value.ToString("X"), 10, 1); }
    }
    public InputEdge Input4_Edge
    {
      get { return (InputEdge)Byte.Parse(_data.ToString(11, 1), System.Globalization.NumberStyles.HexNumber); }
      set { base.Set(value.ToString("X"), 11, 1); }
    }

    public IInputSettings Clone()
    {
      return new InputSettings(this.Response, _data.ToString());
    }

    public AssignedChannel Channel(int index)
    {
      // The index is zero-based: index 0 gives offset 0 (input 1) and index 3 gives offset 9
      // (input 4). No range check is made here, so the base read decides what happens for indexes
      // outside 0 to 3.
      int pos = 3 * index ;
      return (AssignedChannel)Byte.Parse(_data.ToString(pos, 1), System.Globalization.NumberStyles.HexNumber);
    }
    public InputMode GetInputMode(int index)
    {
      int pos = 3 * index ;
      // The mode digit follows the channel digit, at 3*index+1; for index 2 that is offset 7, the
      // same character as Input3_Mode.
      return (InputMode)Byte.Parse(_data.ToString(pos + 1, 1), System.Globalization.NumberStyles.HexNumber);
    }
    public InputEdge GetInputEdge(int index)
    {
      int pos = 3 * index ;
      return (InputEdge)Byte.Parse(_data.ToString(pos + 2, 1), System.Globalization.NumberStyles.HexNumber);
    }

    public void SetChannel(int index, AssignedChannel channel)
    {
      int pos = 3 * index ;
      // Writes the same digit that Channel(index) reads, so SetChannel(1, x) is equivalent to
      // setting Input2_Channel.
      base.Set(channel.ToString("X"), pos, 1);
    }
    public void SetInputMode(int index, InputMode mode)
    {
      int pos = 3 * index ;
      base.Set(mode.ToString("X"), pos + 1, 1);
    }
    public void SetInputEdge(int index, InputEdge edge)
    {
      int pos = 3 * index ;
      base.Set(edge.ToString("X"), pos + 2, 1);
    }

    public override void SetDefault()
    {
      // Every input gets channel 1, disabled mode and rising edge, which covers all 12 characters.
      Input1_Channel = AssignedChannel.Channel1;
      Input1_Mode = InputMode.Disable;
      Input1_Edge = InputEdge.RisingEdge;

      Input2_Channel = AssignedChannel.Channel1;
      Input2_Mode = InputMode.Disable;
      Input2_Edge = InputEdge.RisingEdge;

      Input3_Channel = AssignedChannel.Channel1;
      Input3_Mode = InputMode.Disable;
      Input3_Edge = InputEdge.RisingEdge;

      Input4_Channel = AssignedChannel.Channel1;
      Input4_Mode = InputMode.Disable;
      Input4_Edge = InputEdge.RisingEdge;
    }

    internal InputSettings()
      : base(_dataLen, null, SettingsType.Input)
    { }
    internal InputSettings(string data)
      : this(null, data)
    { }
    internal InputSettings(IResponse response, string data)
      : base(data, response, SettingsType.Input)
    { }

    private static IInputSettings _default;
    public static IInputSettings Default
    {
      get
      {
        // Created and filled on first access, after which the same instance is returned to every
        // caller.
        if (_default == null)
        {
          InputSettings def = new InputSettings();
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
    /// Four inputs times three one-digit fields: 4 * 3 = 12.
    /// </summary>
    private static int _dataLen = 12;
  }
}
