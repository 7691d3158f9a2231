/*
 * Reads and writes two XML file kinds. Settings files store each settings object's text as BinHex
 * bytes under a lowercase element named from XmlNodeName. Real-time dumps hold a timestamp, a
 * description, a BinHex info block, indexed BinHex packets and plain-text index triples. Each save
 * method is mirrored by a load method, so element names and encodings must change on both sides
 * together. The shorter SaveSettings and LoadSettings overloads pass nulls or discard outputs and
 * forward to the full versions.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

using Talrenix.Communications;
using Talrenix.Cqs.Protocol;

namespace Talrenix.Cqs.Library
{
  /// <summary>
  /// Handles file io for settings and real-time files.
  /// </summary>
  public static class CqsFiles
  {
    #region Fields (19) 

    /// <summary>
    /// File extensions for machine, settings and real-time files.
    /// </summary>
    public const string MachCfgExt = ".machine";
    public const string SettingExt = ".settings";
    public const string RealTimeExt = ".realtime";

    /// <summary>
    /// Dialog filters: a display name and a wildcard pattern separated by '|'.
    /// </summary>
    public const string ConnectionListFilter = "Connection List|*.clist";
    public const string SettingsFilter = "CQS Settings File|*.settings";
    public const string MachConfigFilter = "Machine Configuration File|*.machine";
    public const string LogAllFileFilter = "CQSView Log File|*.cqs";
    public const string LogDbFileFilter = "CQSView Database|*.cqs";
    public const string RealtimeFilter = "Real-time File|*.realtime";
    public const string CsvFilter = "Comma Separated Value|*.csv";

    /// <summary>
    /// Element and attribute names for real-time dumps; LoadRealtime matches these exactly, case
    /// included, in its switch.
    /// </summary>
    private const string RealtimeLog = "Realtime";
    private const string RealtimeInfo = "RealtimeInfo";
    private const string RealtimePacket = "RealtimePacket";
    private const string Timestamp = "Timestamp";
    private const string Description = "Description";
    private const string Index = "Index";
    private const string Config = "Config";
    private const string Settings = "Settings";

    /// <summary>
    /// Settings element names, indexed by casting an XmlNodeID value, so entry k must be the name
    /// of the enum member whose value is k; Write lowercases them when saving.
    /// </summary>
    private static string[] XmlNodeName = new string[] { 
      "Channel", 
      "Capture", 
      "Device", 
      "Inputs",
      "Outputs", 
    };

    #endregion Fields 

    #region Enumerations (1) 

    /// <summary>
    /// Values serve only as indices into XmlNodeName, e.g. Device = 2 selects "Device".
    /// </summary>
    enum XmlNodeID
    {
      // Order is important
      Channel,
      Capture,
      Device,
      Inputs,
      Outputs,
    }

    #endregion Enumerations 

    #region Methods (10) 

    // Public Methods (8) 

    /// <summary>
    /// Exports channel and device settings.
    /// </summary>
    /// <returns>`True`, if saved sucessfully, `false` otherwise.</returns>
    public static bool SaveSettings(string path, IChannelSettings cs, IDeviceSettings ds)
    {
      // Null inputs and outputs make the full overload skip those elements.
      return SaveSettings(path, cs, ds, null, null);
    }

    /// <summary>
    /// Exports device, input, and output settings.
    /// </summary>
    /// <returns>`True`, if saved sucessfully, `false` otherwise.</returns>
    public static bool SaveSettings(string path, IDeviceSettings ds, IInputSettings inputs, IOutputSettings outputs)
    {
      // Null channel settings leave the channel element out of the file.
      return SaveSettings(path, null, ds, inputs, outputs);
    }

    /// <summary>
    /// Exports all settings.
    /// </summary>
    /// <returns>`True`, if saved sucessfully, `false` otherwise.</returns>
    public static bool SaveSettings(string path, IChannelSettings cs, IDeviceSettings ds, 
      IInputSettings inputs, IOutputSettings outputs)
    {
      // Declared outside the try so the finally can close the document; if the constructor throws,
      // xw stays null and the method just returns false.
      XmlTextWriter xw = null;
      try
      {
        xw = new XmlTextWriter(path, CommOps.Encoding);
        xw.Formatting = Formatting.Indented;
        xw.WriteStartDocument();
        xw.WriteStartElement(Settings);
        {
          // Each non-null part becomes one child of the Settings root and a null part writes
          // nothing, so a file may hold any subset of the four.
          if (cs != null) Write(xw, XmlNodeName[(int)XmlNodeID.Channel], cs);
          if (ds != null) Write(xw, XmlNodeName[(int)XmlNodeID.Device], ds);
          if (inputs != null) Write(xw, XmlNodeName[(int)XmlNodeID.Inputs], inputs);
          if (outputs != null) Write(xw, XmlNodeName[(int)XmlNodeID.Outputs], outputs);
        }
        // The finally block still runs before the caller gets true, writing the closing tags and
        // closing the file.
        return true;
      }
      catch
      {
      }
      finally
      {
        // Once the writer exists this runs on success and failure alike; an exception from the
        // writes is swallowed by the empty catch and false is returned.
        if (xw != null)
        {
          xw.WriteEndElement();
          xw.WriteEndDocument();
          xw.Close();
        }
      }
      return false;
    }

    /// <summary>
    /// Serializes through the object's ToString text, turned into bytes by CommOps.GetBytes; the
    /// loader rebuilds each object from that same text.
    /// </summary>
    private static void Write(XmlTextWriter w, string name, ISettings settings)
    {
      Write(w, name, CommOps.GetBytes(settings.ToString()));
    }

    private static void Write(XmlTextWriter w, string name, byte[] data)
    {
      // Lowercased, e.g. "Channel" becomes "channel", and LoadSettings lowercases both sides when
      // matching; BinHex writes two hex characters per byte.
      w.WriteStartElement(name.ToLower());
      w.WriteBinHex(data, 0, data.Length);
      w.WriteEndElement();
    }

    /// <summary>
    /// Imports channel and device settings.
    /// </summary>
    public static void LoadSettings(string path, ushort channelSel, out IChannelSettings cs, out IDeviceSettings ds)
    {
      // Discards for the input and output results of the full overload.
      IInputSettings _;
      IOutputSettings __;
      LoadSettings(path, channelSel, out cs, out ds, out _, out __);
    }

    /// <summary>
    /// Imports device, input, and output settings.
    /// </summary>
    public static void LoadSettings(string path, ushort channelSel, out IDeviceSettings ds, 
      out IInputSettings inputs, out IOutputSettings outputs)
    {
      IChannelSettings _;
      LoadSettings(path, channelSel, out _, out ds, out inputs, out outputs);
    }

    /// <summary>
    /// Loads  all settings from a settings file.
    /// </summary>
    public static void LoadSettings(string path, ushort channelSel, out IChannelSettings cs, out IDeviceSettings ds,
      out IInputSettings inputs, out IOutputSettings outputs)
    {
      // Outputs stay null for any part the file does not contain.
      cs = null;
      ds = null;
      inputs = null;
      outputs = null;
      using (XmlTextReader xr = new XmlTextReader(path))
      {
        byte[] buf;
        while (xr.Read())
        {
          string name = xr.Name;
          // Skips every node whose name is not one of the five settings names, compared
          // case-insensitively through ToLower.
          if (name.ToLower() != XmlNodeName[(int)XmlNodeID.Channel].ToLower() &&
            name.ToLower() != XmlNodeName[(int)XmlNodeID.Capture].ToLower() &&
            name.ToLower() != XmlNodeName[(int)XmlNodeID.Device].ToLower() &&
            name.ToLower() != XmlNodeName[(int)XmlNodeID.Inputs].ToLower() &&
            name.ToLower() != XmlNodeName[(int)XmlNodeID.Outputs].ToLower()) continue;

          // Advances past the start tag and any whitespace nodes to the text node holding the hex
          // content.
          do { xr.Read(); } while (xr.NodeType != XmlNodeType.Text);
          // (1 character in (hex) = 0.5 bytes)
          buf = new byte[xr.Value.Length / 2];
          // Decodes into the buffer sized above; for example 12 hex characters give a 6-byte
          // buffer filled with 6 decoded bytes.
          xr.ReadContentAsBinHex(buf, 0, buf.Length);

          // Channel settings are rebuilt by wrapping the decoded text in a write-data settings
          // command whose header carries channelSel, then parsing it as a channel settings
          // response. Capture passes the filter above but matches none of these branches, so its
          // content is read and dropped.
          if (name.ToLower() == XmlNodeName[(int)XmlNodeID.Channel].ToLower())
            cs = new ChannelSettingsResponse(new CommandStructure(new MessageHeader(CommandID.PF, CommandStatus.WriteData, MessageIndex.Settings, channelSel), CommOps.GetString(buf)).Message).Settings;
          else if (name.ToLower() == XmlNodeName[(int)XmlNodeID.Device].ToLower())
            ds = new DeviceSettings(CommOps.GetString(buf));
          else if (name.ToLower() == XmlNodeName[(int)XmlNodeID.Inputs].ToLower())
            inputs = new InputSettings(CommOps.GetString(buf));
          else if (name.ToLower() == XmlNodeName[(int)XmlNodeID.Outputs].ToLower())
            outputs = new OutputSettings(CommOps.GetString(buf));
        }
      }
    }

    /// <summary>
    /// Saves real-time dump.
    /// </summary>
    public static void SaveRealtime(string path, string description, DateTime timestamp, 
      TextResponse rtinfo, List<RealtimePacketResponse> rtpackets, List<RealtimeIndices> configs)
    {
      // Created before the try, so a failure to open the path reaches the caller directly.
      XmlTextWriter xw = new XmlTextWriter(path, CommOps.Encoding);
      try
      {
        xw.Formatting = Formatting.Indented;
        xw.WriteStartDocument();
        // Layout: a Realtime root holding Timestamp, Description and RealtimeInfo, then one
        // RealtimePacket per packet and one Config per index triple, in list order.
        xw.WriteStartElement(RealtimeLog);
        xw.WriteStartElement(Timestamp);
        // WriteValue writes the DateTime in XML schema date-time form.
        xw.WriteValue(timestamp);
        xw.WriteEndElement();
        xw.WriteStartElement(Description);
        xw.WriteString(description);
        xw.WriteEndElement();
        xw.WriteStartElement(RealtimeInfo);
        // rtinfo must be non-null here; its raw bytes are stored as BinHex text.
        byte[] bytes = rtinfo.ToBytes();
        xw.WriteBinHex(bytes, 0, bytes.Length);
        xw.WriteEndElement();
        for (int i = 0; i < rtpackets.Count; i++)
        {
          xw.WriteStartElement(RealtimePacket);
          // The Index attribute records the packet's position, but LoadRealtime ignores it and
          // keeps document order.
          xw.WriteStartAttribute(Index);
          xw.WriteValue(i);
          xw.WriteEndAttribute();
          bytes = rtpackets[i].ToBytes();
          xw.WriteBinHex(bytes, 0, bytes.Length);
          xw.WriteEndElement();
        }
        for (int i = 0; i < configs.Count; i++)
        {
          xw.WriteStartElement(Config);
          // Stored as "Start,End,Trigger" text so RealtimeIndices.Parse can read it back.
          xw.WriteString(configs[i].ToString());
          xw.WriteEndElement();
        }
        xw.WriteEndElement();
        xw.WriteEndDocument();
      }
      finally
      {
        // Disposing closes the underlying file whether or not the writes finished.
        if (xw != null) ((IDisposable)xw).Dispose();
      }
    }

    /// <summary>
    /// Loads a dump for displaying.
    /// </summary>
    public static void LoadRealtime(string path, out DateTime timestamp, out string description, 
      out RealtimeInfoResponse info, out List<RealtimePacketResponse> packets, out List<RealtimeIndices> configs)
    {
      // One 2048-byte buffer is reused for every BinHex element, and each element is read with a
      // single call, so at most 2048 decoded bytes are taken from any one element.
      byte[] buf = new byte[2048];
      info = null;
      description = "";
      // These defaults remain if the file lacks the matching element: the current time, an empty
      // description, a null info and empty lists.
      timestamp = DateTime.Now;
      packets = new List<RealtimePacketResponse>();
      configs = new List<RealtimeIndices>();
      int payload;
      using (XmlTextReader xr = new XmlTextReader(path))
      {
        while (xr.Read())
        {
          // Only start elements are dispatched; text, whitespace and end tags are passed over.
          if (xr.NodeType != XmlNodeType.Element) continue;
          byte[] buffer;
          string type = xr.Name;
          switch (type)
          {
            case RealtimeInfo:
              // payload is the number of bytes actually decoded, so only that prefix of the shared
              // buffer becomes text.
              payload = xr.ReadElementContentAsBinHex(buf, 0, buf.Length);
              info = new RealtimeInfoResponse(CommOps.GetString(buf, 0, payload));
              break;
            case RealtimePacket:
              payload = xr.ReadElementContentAsBinHex(buf, 0, buf.Length);
              // Copied into an exact-size array because the next packet overwrites buf, giving
              // each response its own bytes.
              buffer = new byte[payload];
              Buffer.BlockCopy(buf, 0, buffer, 0, payload);
              packets.Add(new RealtimePacketResponse(buffer));
              break;
            case Timestamp:
              timestamp = DateTime.Parse(xr.ReadElementContentAsString());
              break;
            case Description:
              description = xr.ReadElementContentAsString();
              break;
            case Config:
              // Each Config element becomes one index triple; fewer than three comma parts or a
              // non-integer part makes Parse throw.
              configs.Add(RealtimeIndices.Parse(xr.ReadElementContentAsString()));
              break;
          }
        }
      }
    }

    #endregion Methods 
  }

  /// <summary>
  /// Three integers, Start, End and Trigger, with field-wise equality and the comma-separated text
  /// form used by real-time files.
  /// </summary>
  public struct RealtimeIndices
  {
    #region Fields (3) 

    public int Start;
    public int End;
    public int Trigger;

    #endregion Fields 

    #region [Easter Eggs] Clear()
		/// <summary>
    /// Makes struct uninitialized.
    /// </summary>
    public void Clear()
    {
      // Zero is also each field's default, so after Clear the struct equals new RealtimeIndices().
      Start = 0;
      End = 0;
      Trigger = 0;
    }
    #endregion

    #region [Easter Eggs] Equals(object obj)
    public override bool Equals(object obj)
    {
      // Compares all three fields; the unconditional cast requires obj to be a boxed
      // RealtimeIndices.
      RealtimeIndices that = (RealtimeIndices)obj;
      return that.End == End && that.Start == Start && that.Trigger == Trigger;
    }
    #endregion

    #region [Easter Eggs] GetHashCode()
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
    #endregion

    #region [Easter Eggs] operator ==(RealtimeIndices a, RealtimeIndices b)
    /// <summary>
    /// Both operators delegate to Equals, so equality means all three fields match.
    /// </summary>
    public static bool operator ==(RealtimeIndices a, RealtimeIndices b)
    {
      return a.Equals(b);
    }
    #endregion

    #region [Easter Eggs] operator !=(RealtimeIndices a, RealtimeIndices b)
    public static bool operator !=(RealtimeIndices a, RealtimeIndices b)
    {
      return !a.Equals(b);
    }
    #endregion

    #region [Easter Eggs] ToString()
    public override string ToString()
    {
      // For example Start 10, End 250 and Trigger 40 give "10,250,40", the form Parse reads.
      return Start + "," + End + "," + Trigger;
    }
    #endregion

    #region [Easter Eggs] Parse(string s)
    public static RealtimeIndices Parse(string s)
    {
      RealtimeIndices ret = new RealtimeIndices();
      // Parts after the third are ignored; "10,250,40" sets the fields to 10, 250 and 40.
      string[] split = s.Split(',');
      ret.Start = int.Parse(split[0]);
      ret.End = int.Parse(split[1]);
      ret.Trigger = int.Parse(split[2]);
      return ret;
    }
    #endregion
  }
}
