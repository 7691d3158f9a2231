/*
 * Exports a .cqs log to CSV on a background thread, reading the log in pages of 500 entries
 * through CqsLogger.Read. Each page's query is built from the Id of the last exported entry.
 * Callers must use Start(logdata, split, channelNumber), because the parameterless Start throws.
 * Each entry becomes one row after a preamble and a column header; with splitting on, output
 * continues in numbered files such as name(1).csv. The running flag, shared with Cancel, is
 * checked before each row, and progress goes out through the base class events.
 */
using System;
using Talrenix.Cqs.Protocol;
using Talrenix.Utilities;
using System.Collections.Generic;
using Talrenix.Communications.Logging;
using System.Windows.Forms;
using System.Threading;
using Talrenix.Communications;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

namespace Talrenix.Cqs.Library
{
  public class CqsLogExporter : LogExporter
  {
    /// <summary>
    /// With splitting on, one output file takes about this many entries before the next numbered
    /// file starts; MaxExcelColumns is the number of curve sample columns per row.
    /// </summary>
    public const int MaxExcelRows = 100;
    public const int MaxExcelColumns = 100;

    private string _originalLogFile;
    private List<CqsLogEntry> _entries;
    private LogHeader _logHeader;
    int _channelNumber;

    bool _split, _logdata;
    int _startindex, _count;

    public CqsLogExporter(string logFile, string path, List<CqsLogEntry> entries, LogHeader logHeader, Control c)
      : base(path, c)
    {
      _entries = entries;
      _logHeader = logHeader;
      _originalLogFile = logFile;
    }

    /// <summary>
    /// Stores the options, then runs ExportLogData on a low-priority background thread so the
    /// caller returns at once and the thread does not keep the process alive.
    /// </summary>
    public void Start(bool logdata, bool split, int channelNumber)
    {
      _startindex = 0;
      _channelNumber = channelNumber;
      _split = split;
      _logdata = logdata;

      Thread t = new Thread(ExportLogData);
      t.Name = "CfmLogExporter.ExportLogData";
      t.Priority = ThreadPriority.BelowNormal;
      t.IsBackground = true;
      t.Start();
    }

    public override void Start()
    {
      throw new InvalidOperationException("Call the other Start method.");
    }

    /// <summary>
    /// Only clears the flag; before its next row the export thread sees it, closes the file and
    /// returns without raising the finished event.
    /// </summary>
    public override void Cancel()
    {
      running = false;
    }

    private void ExportLogData()
    {
      running = true;
      bool readHeader = true;
      int count;
      LogHeader lh;
      int id = 0;
      // Each query asks for up to 500 entries starting from id, which begins at 0 and later holds
      // the last written entry's Id.
      int numRecs = 500;
      string query = CqsDbLog.BuildQueryByID(id, numRecs, _channelNumber, true, false);
      
      // Only this first read asks for the log header, whose versions go into the preamble; later
      // reads pass false.
      List<CqsLogEntry> entries = CqsLogger.Read(_originalLogFile, readHeader, out lh, out count, query, null, numRecs);
      readHeader = false;
      // The file is opened even when the first page is empty; it then stays empty and the finished
      // event is still raised.
      StreamWriter w = new StreamWriter(path);
      int i = entries.Count;
      bool first = true;
      // Makes the preamble appear once, before the first row of the first file; split files get
      // only the column header.
      bool originalFileWrote = true;
      current = 0;
      while(i > 0)
      {
        for (int j = 0; j < i; j++)
        {
          if (running == false)
          {
            w.Close();
            return;
          }
          if (originalFileWrote)
          {
            originalFileWrote = false;
            StringBuilder sb = new StringBuilder();
            sb.Append("Exported from log file: ");
            sb.Append(_originalLogFile);
            sb.Append(" on ");
            sb.Append(DateTime.Now.ToString("yyyy-MMM-dd hh:mm tt"));
            sb.Append(Environment.NewLine);
            if (lh != null)
            {
              sb.Append("Log File Version: ");
              sb.Append(lh.LogFileVersion.ToString());
              sb.Append(" - Software Version: ");
              sb.Append(lh.SoftwareVersion);
              sb.Append(" - Firmware Version: ");
              sb.Append(lh.FirmwareVersion);
              sb.Append(" - Protocol Version: ");
              sb.Append(lh.ProtocolVersion);
              sb.Append(" - Product ID: ");
              sb.Append(lh.ProductID);
            }
            w.Write(sb.ToString());
            w.WriteLine();
            w.WriteLine();
          }
          CqsLogEntry entry = entries[j];

          // first is true for the first row and again after each split, so every output file
          // starts with the column names.
          if (first)
          {
            first = false;
            w.Write("\"Channel Name\",");
            w.Write("\"Date\",");
            w.Write("\"Comment\","); 
            w.Write("\"Part Number\",");
            w.Write("\"Channel\",");
            w.Write("\"Counter\",");
            w.Write("\"Pass/Fail\",");
            w.Write("\"Optimizing\",");
            w.Write("\"Threshold\",");
            w.Write("\"Contact Ratio\",");
            w.Write("\"Analysis Delay (ms)\",");
            w.Write("\"Trig. Sensitivity\",");
            w.Write("\"Pre-trigger (ms)\",");
            w.Write("\"Capture Duration Target (ms)\",");
            // Curve columns, numbered 1 to 100, are added only when logdata is false.
            for (int k = 1; !_logdata && k <= MaxExcelColumns; k++)
              w.Write("\"Curve " + k + "\",");
            w.WriteLine();
          }

          // Text fields are quoted with inner quotes doubled, as CSV requires; a null name or part
          // number gives an empty field.
          w.Write("\"" + (entry.ChannelName ?? "").Replace("\"", "\"\"") + "\",");
          w.Write("\"" + entry.DateTime.ToString("yyyy-MMM-dd hh:mm:ss tt") + "\",");
          string comm = string.IsNullOrEmpty(entry.Comment) ? "\"\"," : "\"" + entry.Comment.Replace("\"", "\"\"") + "\",";
          w.Write(comm.Trim());
          w.Write("\"" + (entry.PartNumber ?? "").Replace("\"", "\"\"") + "\",");
          w.Write("\"" + entry.RunCurve.Channel + "\",");
          // Counter is the sum of the fail and pass counters.
          w.Write("\"" + (entry.RunCurve.CtrFail + entry.RunCurve.CtrPass).ToString() + "\",");
          w.Write(CfmOps.GetTestResult(TestResult.Fail, entry.RunCurve.TestResult) ? "\"Pass\"," : "\"Fail\",");
          w.Write(CfmOps.GetTestResult(TestResult.Optimizing, entry.RunCurve.TestResult) ? "\"\"," : "\"Optimizing\",");
          // Threshold and contact time are stored in tenths and printed with one decimal, e.g. 125
          // becomes "12.5".
          w.Write("\"" +  string.Format("{0:F1}", (float)entry.ChannelSettings.ThresholdLimit / 10) + "\",");
          w.Write("\"" + string.Format("{0:F1}", entry.RunCurve.ContactTime / 10.0f) + "\",");
          w.Write("\"" + string.Format("{0}", entry.ChannelSettings.AnalysisDelay) + "\",");
          w.Write("\"" + string.Format("{0}", entry.ChannelSettings.Sensitivity) + "\",");
          w.Write("\"" + string.Format("{0}", entry.ChannelSettings.PreTrigger) + "\",");
          w.Write("\"" + string.Format("{0}", entry.ChannelSettings.CaptureDurationTarget) + "\",");
          ushort[] samples = entry.RunCurve.Data;
          for (int k = 0; !_logdata && k < MaxExcelColumns; k++)
            w.Write(samples == null ? "\"\"," : "\"" + samples[k * samples.Length / MaxExcelColumns] + "\",");
          w.WriteLine();

          current++;
          ThrowEntryParsedEvent();

          // current is already incremented here, so the first switch comes after 99 rows, when (99
          // + 1) % 100 is 0; IncrementPath gives the new file name.
          if (_split && (current + 1 ) % MaxExcelRows == 0)
          {
            w.Close();
            path = IncrementPath(path);
            w = new StreamWriter(path);
            first = true;
          }
          // Remembers the last written Id so the next query continues after it.
          id = entry.Id;
        }
        query = CqsDbLog.BuildQueryByID(id, numRecs, _channelNumber, true, false);
        entries = CqsLogger.Read(_originalLogFile, readHeader, out lh, out count, query, null, numRecs);
        // The outer loop ends when a page returns no entries.
        i = entries.Count;
      }
      w.Close();
      running = false;
      ThrowFinishedEvent();
    }

    /// <summary>
    /// Gives the next split file name: "log.csv" becomes "log(1).csv" and "log(1).csv" becomes
    /// "log(2).csv". The number is read from between the first parenthesized digits and ".csv".
    /// </summary>
    private static string IncrementPath(string path)
    {
      if (Regex.IsMatch(path, @".*\([0-9]+\)\.csv") == true)
      {
        string pathWithNoNumber = Regex.Split(path, @"\([0-9]+\)")[0];
        int num = int.Parse(path.Replace(pathWithNoNumber, "").Replace(".csv", "").Replace("(", "").Replace(")", ""));
        return string.Format("{0}({1}).csv", pathWithNoNumber, num + 1);
      }
      else
        return path.Replace(".csv", "(1).csv");
    }
  }
}
