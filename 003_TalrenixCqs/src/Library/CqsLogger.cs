/*
 * Reads .cqs logs into CqsLogEntry lists and defines containers for one channel's or one device's
 * settings and curve data. CqsLogger.Read checks the extension and hands the work to CqsDbLog as a
 * full read or a query; other extensions yield an empty list. CqsLogEntry gathers one record's
 * curve, settings, name, comment, part number and time. It is filled from a CqsMemory and
 * ChannelMemory pair or response by response through Set, and looked up by message index through
 * Get.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Talrenix.Communications.Logging;
using Talrenix.Cqs.Protocol;

namespace Talrenix.Cqs.Library
{
  public static class CqsLogger
  {
    #region Constants (1) 

    public const string LogExtension = ".cqs";

    #endregion Constants 

    #region Methods (1) 

    // Public Methods (1) 

    public static List<CqsLogEntry> Read(string path, bool readHeader, out LogHeader logHeader, 
      out int maxRecs, string query = null, object sender = null, int numRecs = -1)
    {
      maxRecs = -1;
      logHeader = null;
      // The extension match ignores case, so ".CQS" also qualifies.
      if (string.Compare(Path.GetExtension(path), CqsLogger.LogExtension, true) == 0)
      {
        // Without a query the whole log is read and maxRecs stays -1; with one, ReadQuery sets
        // maxRecs and receives numRecs.
        if (query == null)
          return CqsDbLog.Read(path, readHeader, out logHeader, sender);
        else
          return CqsDbLog.ReadQuery(path, readHeader, query, out maxRecs, out logHeader, sender, numRecs);
      }
      // Any other extension gives an empty list, a null header and maxRecs of -1.
      return new List<CqsLogEntry>(0);
    }

    #endregion Methods 
  }

  public class CqsLogEntry : IChannelResponses, ISettingsResponses, ILogComment
  {
    // Fields (10) 

    private int _id;
    private string _channelName;
    private ICurveResponse _runCurve;
    private IChannelSettings _channelSettings;
    private IDeviceSettings _deviceSettings;
    private IInputSettings _inputSettings;
    private IOutputSettings _outputSettings;
    private string _comment;
    private string _partNumber;
    private DateTime _dateTime;

    // Properties (10) 

    public int Id
    {
      get { return _id; }
      set { _id = value; }
    }

    public string ChannelName
    {
      get { return _channelName; }
      set { _channelName = value; }
    }
    public IChannelSettings ChannelSettings
    {
      get { return _channelSettings; }
      set { _channelSettings = value; }
    }
    public ICurveResponse RunCurve
    {
      get { return _runCurve; }
      set { _runCurve = value; }
    }
    public IDeviceSettings DeviceSettings
    {
      get { return _deviceSettings; }
      set	{ _deviceSettings = value; }
    }
    public IInputSettings InputSettings
    {
      get { return _inputSettings; }
      set { _inputSettings = value; }
    }
    public IOutputSettings OutputSettings
    {
      get { return _outputSettings; }
      set { _outputSettings = value; }
    }
    public string Comment
    {
      get { return _comment; }
      set { _comment = value; }
    }
    public string PartNumber
    {
      get { return _partNumber; }
      set { _partNumber = value; }
    }
    public DateTime DateTime
    {
      get { return _dateTime; }
      set { _dateTime = value; }
    }

    // Constructors (2) 

    public CqsLogEntry()
    {
    }

    /// <summary>
    /// Copies the device settings, channel settings and run curve references; Id, name, comment,
    /// part number and date keep their defaults.
    /// </summary>
    public CqsLogEntry(CqsMemory cfmMemory, ChannelMemory chanMemory)
    {
      DeviceSettings = cfmMemory.DeviceSettings;
      ChannelSettings = chanMemory.ChannelSettings;
      InputSettings = cfmMemory.InputSettings;
      OutputSettings = cfmMemory.OutputSettings;
      RunCurve = chanMemory.RunCurve;
    }

    // Methods (2) 

    public void Set(IResponse r)
    {
      // Device and output settings are applied independently. Inputs, channel settings and the
      // curve form a chain in which only the first match is applied, and a curve is kept only if
      // its message index is Capture.
      ICurveResponse crv = r as ICurveResponse;
      IChannelSettings csr = r as IChannelSettings;
      IDeviceSettings ds = r as IDeviceSettings;
      IOutputSettings osr = r as IOutputSettings;
      IInputSettings isr = r as IInputSettings;
      if (ds != null) DeviceSettings = ds;
      if (osr != null) OutputSettings = osr;
      if (isr != null) InputSettings = isr;
      else if (csr != null) ChannelSettings = csr;
      else if (crv != null && crv.MsgIndex.Equals(MessageIndex.Capture)) RunCurve = crv;
    }

    public IResponse Get(string index)
    {
      char c;
      // TryParse succeeds only for a one-character string; empty or longer indexes and unknown
      // characters return null.
      if (Char.TryParse(index, out c))
      {
        switch (c)
        {
          // Settings come back through each settings object's Response property, while the run
          // curve is itself the response.
          case MessageIndex.Settings: return ChannelSettings.Response;
          case MessageIndex.Device: return DeviceSettings.Response;
          case MessageIndex.Outputs: return OutputSettings.Response;
          case MessageIndex.Inputs: return InputSettings.Response;
          case MessageIndex.Capture: return RunCurve;
        }
      }
      return null;
    }
  }

  /// <summary>
  /// Holds the three device-level settings objects that CqsLogEntry copies; Nullify resets them to
  /// null.
  /// </summary>
  public class CqsMemory : ISettingsResponses
  {
    // Properties (3) 

    public IDeviceSettings DeviceSettings { get; set; }

    public IOutputSettings OutputSettings { get; set; }

    public IInputSettings InputSettings { get; set; }

    // Methods (1) 

    internal void Nullify()
    {
      DeviceSettings = null;
      OutputSettings = null;
      InputSettings = null;
    }
  }

  public class ChannelMemory : ICloneable, IChannelResponses, ILogComment
  {
    // Properties (5) 

    public MessageHeader Header { get; set; }
    /// <summary>
    /// Defaults to -1, unlike CqsLogEntry.Id, which starts at 0.
    /// </summary>
    public int Id { get; set; } = -1;

    public ICurveResponse RunCurve { get; set; }
    public IChannelSettings ChannelSettings { get; set; }
    public string Comment { get; set; }

    // Methods (1) 

    public object Clone()
    {
      // A shallow copy: the clone refers to the same curve and settings objects, so changes made
      // through one are seen through the other.
      return new ChannelMemory()
      {
        Header = Header, 
        RunCurve = RunCurve, 
        ChannelSettings = ChannelSettings, 
        Comment = Comment,
        Id = Id
      };
    }
  }
}
