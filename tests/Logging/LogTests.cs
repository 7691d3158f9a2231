/*
 * Records one log against a local SensorServer once per test class, then checks it from several
 * sides: header and entries, append numbering, the viewer's paged queries, comment edits, CSV
 * export and input that is not a log. RecordedLog drives the device model in order: connect, read
 * settings, LogStart, set a comment, LogStop without clearing, LogAppend and a final LogStop. It
 * keeps what it saw in public fields. LogTests receives that one recording through xUnit's
 * IClassFixture, so every test reads the same run.cqs, and a test that edits a log works on a copy
 * or a new file in the fixture's folder. LogMenuTests records a log through the main window's menu
 * handlers and dialogs instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using CqsSensor;
using CQSView.Tests.Shared;
using Talrenix.Communications;
using Talrenix.Communications.Logging;
using Talrenix.Cqs.Library;
using Talrenix.Cqs.Protocol;
using Talrenix.Utilities;
using Xunit;

namespace CQSView.Tests.Logging
{
    // Records one log from the sensor stand-in as the main window does it: Logging › New (LogStart),
    // a comment set on channel 1, Stop without clearing the path (as on disconnect), Append, Stop.
    public class RecordedLog : IDisposable
    {
        /// <summary>
        /// Model id used both by the device model and by the CqsRegistry entry that SavedLogPath
        /// reads and the finally block deletes.
        /// </summary>
        public const int ModelId = 9241;
        /// <summary>
        /// A fresh folder for each fixture under the temp path; Dispose removes it with everything
        /// the tests wrote there.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "cqs-j11-" + Guid.NewGuid().ToString("N"));
        public string Path0 => Path.Combine(Dir, "run.cqs");
        /// <summary>
        /// Values captured while recording, so the tests can compare the file with what the model
        /// reported without connecting again.
        /// </summary>
        public string FirmwareVersion, LogPathAfterDisconnect, LogPathAfterStop;
        public ushort Protocol;
        /// <summary>
        /// Entry count after the first LogStop; entries with a higher Id came from LogAppend.
        /// </summary>
        public int CountBeforeAppend;

        public RecordedLog()
        {
            Directory.CreateDirectory(Dir);
            // The model hands results to the window's thread (CfmOps.Control) as the program does.
            var control = CfmOps.Control;
            using (var window = new Form())
            using (var sensor = new SensorServer(0, 150))
            {
                // Points CfmOps.Control at a bare form for the recording; the value saved above is
                // put back in the finally block.
                CfmOps.Control = window;
                // Reading Handle creates the window handle, which a form needs before calls can be
                // marshalled onto its thread.
                var handle = window.Handle;
                sensor.Start();
                var model = new CqsDeviceModel(ModelId);
                model.AddChannel(new CqsChannel(1));
                model.AddChannel(new CqsChannel(2));
                var ready = new ManualResetEventSlim();
                int curves = 0;
                // Subscribed before ConnectionArgs is assigned, so a Ready raised right after the
                // assignment is not missed.
                model.ConnectionStateChanged += (s, e) => { if (e.ConnectionState == ConnectionState.Ready) ready.Set(); };
                model.ConnectionArgs = new ConnectEventArgs(ConnectionType.Ethernet, new ConnectionInfo(IPAddress.Loopback, sensor.Port), false);
                try
                {
                    // Waits up to 10 s for Ready; a failure throws out of the constructor and so
                    // fails every test of the class.
                    Assert.True(ready.Wait(10000), "no Ready");
                    // Counted on the parser's thread; Interlocked here and Volatile reads in
                    // WaitCurves keep the count coherent between threads.
                    model.Connection.ObjectParsed += (s, o) => { if (o is ICurveResponse) Interlocked.Increment(ref curves); };
                    // what the main window reads when a device is Ready
                    Assert.NotNull(model.ReadDeviceSettings());
                    model.ReadInputSettings();
                    model.ReadOutputSettings();
                    foreach (var ch in model.Channels) ch.ReadChannelSettings();
                    FirmwareVersion = model.FirmwareVersion;
                    Protocol = model.ProtocolVersion;

                    // Starts the log on the first channel, channel 1, the one the tests expect to
                    // carry run curves.
                    model.LogStart(Path0, model.Channels[0]);
                    WaitCurves(ref curves, 6);
                    // Index 0 is the first channel, so the tests expect the comment on channel 1.
                    model.AppendComment("J11 note", 0);
                    // false leaves the log path in the registry, as a disconnect does;
                    // LogPathAfterDisconnect checks that it is still Path0.
                    model.LogStop(false);
                    LogPathAfterDisconnect = SavedLogPath();
                    CountBeforeAppend = CqsDbLog.Count(Path0);

                    // Reopens the same file; the tests expect Ids to continue from
                    // CountBeforeAppend without a gap.
                    model.LogAppend(Path0);
                    WaitCurves(ref curves, 4);
                    // true also clears the saved log path, so LogPathAfterStop is expected to be
                    // null.
                    model.LogStop(true);
                    LogPathAfterStop = SavedLogPath();
                }
                finally
                {
                    // Runs even when an assert above throws: the connection ends, the registry
                    // entry of ModelId is removed and CfmOps.Control is restored, and the using
                    // blocks then dispose the form and the server.
                    model.Dispose();
                    new CqsRegistry(ModelId).Delete();
                    CfmOps.Control = control;
                }
            }
        }

        /// <summary>
        /// A new CqsRegistry with Reload, so the result is what the registry holds rather than
        /// anything the model keeps in memory.
        /// </summary>
        private static string SavedLogPath()
        {
            var r = new CqsRegistry(ModelId);
            r.Reload();
            return r.LogPath;
        }

        /// <summary>
        /// Pumps the window's messages so results handed to it are processed, until the count is
        /// more than more above its start, or 500 rounds of 20 ms (about 10 s) pass; a timeout
        /// returns quietly. For example, with curves at 3 and more at 6, target is 9 and the loop
        /// ends when curves reaches 10.
        /// </summary>
        private static void WaitCurves(ref int curves, int more)
        {
            int target = Volatile.Read(ref curves) + more;
            for (int i = 0; i < 500 && Volatile.Read(ref curves) < target + 1; i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Read of the recorded run.cqs with its header, shared by the tests that only look at its
        /// contents.
        /// </summary>
        public List<CqsLogEntry> Read(out LogHeader header)
        {
            return CqsDbLog.Read(Path0, true, out header);
        }

        /// <summary>
        /// Deletes recursively; an IOException, such as one for a file still open, is swallowed so
        /// cleanup does not fail the run.
        /// </summary>
        public void Dispose()
        {
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }

    /// <summary>
    /// Each test gets the one RecordedLog that xUnit builds for the class, so the recording runs
    /// once for all of them.
    /// </summary>
    public class LogTests : IClassFixture<RecordedLog>
    {
        private readonly RecordedLog _log;

        public LogTests(RecordedLog log)
        {
            _log = log;
        }

        [Fact]
        public void NewLogHoldsHeaderResultsOfBothChannelsAndTheComment()
        {
            LogHeader header;
            var entries = _log.Read(out header);

            // The header must hold what the model reported while recording; the protocol is stored
            // as text, hence ToString.
            Assert.Equal(_log.FirmwareVersion, header.FirmwareVersion);
            Assert.Equal(_log.Protocol.ToString(), header.ProtocolVersion);
            // Entries of both channels are expected although the log was started on channel 1;
            // only channel 1 has to carry a run curve.
            Assert.Contains(entries, e => e.ChannelSettings.Channel == 1 && e.RunCurve != null);
            Assert.Contains(entries, e => e.ChannelSettings.Channel == 2);
            // Exactly one entry carries the comment, and an Id no higher than CountBeforeAppend
            // shows it was written before the first LogStop.
            var commented = Assert.Single(entries, e => e.Comment == "J11 note");
            Assert.Equal(1, commented.ChannelSettings.Channel);
            Assert.True(commented.Id <= _log.CountBeforeAppend);
        }

        [Fact]
        public void AppendContinuesTheLogAndTheDeviceKeepsItsLogPathUntilStopped()
        {
            LogHeader header;
            var ids = _log.Read(out header).Select(e => e.Id).ToList();

            Assert.True(ids.Count > _log.CountBeforeAppend, "nothing appended");
            // Ids must run 1, 2, 3, … with no gap or repeat, so LogAppend continued the numbering
            // of the first session.
            Assert.Equal(Enumerable.Range(1, ids.Count), ids);
            Assert.Equal(_log.Path0, _log.LogPathAfterDisconnect);
            Assert.Null(_log.LogPathAfterStop);
            // Compatibility follows the protocol stored in the file: the recorded version passes
            // and one higher fails.
            Assert.True(CqsDbLog.IsLogFileCompatible(_log.Path0, _log.Protocol));
            Assert.False(CqsDbLog.IsLogFileCompatible(_log.Path0, (ushort)(_log.Protocol + 1)));
        }

        [Fact]
        public void ViewerQueriesPageThroughOneChannel()
        {
            int max;
            LogHeader header;
            // Judged by the asserts: the first query gives up to 1000 channel-2 entries from the
            // start, the second the single last one, the third those after first[0].Id, and the
            // fourth those from the start of an hour.
            var first = CqsLogger.Read(_log.Path0, false, out header, out max, CqsDbLog.BuildQueryGetFirstLast(1000, 2, true));
            var last = CqsLogger.Read(_log.Path0, false, out header, out max, CqsDbLog.BuildQueryGetFirstLast(1, 2, false));
            var next = CqsLogger.Read(_log.Path0, false, out header, out max, CqsDbLog.BuildQueryByID(first[0].Id, 1000, 2, true, false));
            // Cuts the first entry's time down to its hour, so 14:37:05 becomes 14:00:00 and the
            // query by time starts no later than that entry.
            var day = first[0].DateTime.ToString("yyyy-MM-dd HH") + ":00:00";
            var byHour = CqsLogger.Read(_log.Path0, false, out header, out max, CqsDbLog.BuildQueryByDateTime(day, 1000, 2));

            Assert.True(first.Count > 1);
            Assert.All(first, e => Assert.Equal(2, e.ChannelSettings.Channel));
            // The last-entry query must return the final entry of the first page, which holds only
            // while channel 2 has at most 1000 entries.
            Assert.Equal(first.Last().Id, Assert.Single(last).Id);
            // The query by Id starts after the given Id, so it must repeat the first page without
            // its first entry.
            Assert.Equal(first.Skip(1).Select(e => e.Id), next.Select(e => e.Id));
            Assert.Equal(first[0].Id, byHour[0].Id);
        }

        [Fact]
        public void CommentEditedInTheViewerIsKeptOnReopen()
        {
            // Works on a copy so the shared run.cqs keeps its comments for the other tests.
            var path = Path.Combine(_log.Dir, "edit.cqs");
            File.Copy(_log.Path0, path);
            var model = new CqsDeviceModel(0, true);
            int max;
            CqsChannel[] channels;
            LogHeader header;
            // LogOpen returns the file's entries; the third one, index 2, is the one edited.
            var entry = model.LogOpen(path, null, null, -1, out max, out channels, out header)[2];

            entry.Comment = "checked";
            model.LogUpdateComments(entry);
            // The model is disposed before the file is read back, so the check sees only what
            // reached the file.
            model.Dispose();

            Assert.Equal("checked", CqsDbLog.Read(path, false, out header).Single(e => e.Id == entry.Id).Comment);
        }

        [Fact]
        public void ExportWritesHeaderAndOneRowPerEntryWithMatchingColumns()
        {
            var csv = Path.Combine(_log.Dir, "ch1.csv");
            LogHeader header;
            // Export passes channel 1 to Start, so the expected count is channel 1's entries.
            int entries = _log.Read(out header).Count(e => e.ChannelSettings.Channel == 1);

            int parsed = Export(_log.Path0, csv, false);

            var lines = File.ReadAllLines(csv);
            // The output starts with preamble lines, the source path and then the firmware
            // version; Skip(3) drops three lines before the table.
            Assert.StartsWith("Exported from log file: " + _log.Path0, lines[0]);
            Assert.Contains("Firmware Version: " + _log.FirmwareVersion, lines[1]);
            var rows = lines.Skip(3).ToList();
            Assert.Equal(entries, parsed);
            // One column-header row plus one row per entry; CurrentIndex, returned as parsed, must
            // equal the entry count.
            Assert.Equal(entries + 1, rows.Count);
            // Every row, header included, must split into as many comma-separated fields as the
            // header.
            Assert.All(rows, r => Assert.Equal(rows[0].Split(',').Length, r.Split(',').Length));
        }

        [Fact]
        public void ExportSplitsLargeLogsIntoFilesEachWithAHeaderRow()
        {
            var big = Path.Combine(_log.Dir, "big.cqs");
            var all = new List<CqsLogEntry>();
            LogHeader header;
            // Adds the channel-1 entries again and again until at least 250 are collected; i
            // bounds the loop if a read returns none.
            for (int i = 0; i < 250 && all.Count < 250; i++)
                all.AddRange(_log.Read(out header).Where(e => e.ChannelSettings.Channel == 1));
            // The repeated entries go into a new log big enough for the split export to produce
            // three files.
            Assert.True(CqsDbLog.Write(big, all));
            var csv = Path.Combine(_log.Dir, "big.csv");

            Export(big, csv, true);

            // Split output is expected as big.csv, big(1).csv and big(2).csv; File.ReadAllLines
            // throws if one of them does not exist.
            var parts = new[] { csv, Path.Combine(_log.Dir, "big(1).csv"), Path.Combine(_log.Dir, "big(2).csv") };
            Assert.All(parts, p => Assert.Contains(File.ReadAllLines(p), l => l.StartsWith("\"Channel Name\"")));
            // Data rows summed over the parts must equal the entries written, so splitting neither
            // drops nor repeats any.
            Assert.Equal(all.Count, parts.Sum(p => File.ReadAllLines(p).Count(l => l.StartsWith("\"CQS"))));
        }

        // An entry without a curve, written after one with a curve, reads back without one.
        [Fact]
        public void EntryWithoutCurveIsWrittenWithoutTheCurveBeforeIt()
        {
            var path = Path.Combine(_log.Dir, "nocurve.cqs");
            LogHeader header;
            var first = _log.Read(out header).First(e => e.RunCurve != null);
            Assert.True(CqsDbLog.Write(path, new List<CqsLogEntry> { first, new CqsLogEntry { ChannelSettings = first.ChannelSettings } }));

            Assert.Null(CqsDbLog.Read(path, false, out header)[1].RunCurve);
        }

        [Fact]
        public void CurveDataExportRowsCarryTheCurveSamples()
        {
            var csv = Path.Combine(_log.Dir, "curve.csv");
            LogHeader header;
            // Curve of the first channel-1 entry, the one the first data row of the export
            // describes.
            var data = _log.Read(out header).First(e => e.ChannelSettings.Channel == 1).RunCurve.Data;
            int n = CqsLogExporter.MaxExcelColumns;

            // With logdata false, each row is expected to hold 14 leading fields, n curve samples
            // and one trailing field.
            Export(_log.Path0, csv, false, false);

            var rows = File.ReadAllLines(csv).Skip(3).ToList();
            Assert.All(rows, r => Assert.Equal(14 + n + 1, r.Split(',').Length));
            // Column k of the first data row holds sample k·Length/n in integer division, quoted;
            // with 1000 samples and n at 250, for example, column k is data[4k].
            Assert.Equal(Enumerable.Range(0, n).Select(k => "\"" + data[k * data.Length / n] + "\""), rows[1].Split(',').Skip(14).Take(n));
        }

        [Fact]
        public void FileThatIsNoLogReadsAsNoEntries()
        {
            var path = Path.Combine(_log.Dir, "text.cqs");
            File.WriteAllText(path, "not a log");
            int max;
            LogHeader header;

            // A file that is not a log and a path with no file both read as an empty list rather
            // than throwing.
            Assert.Empty(CqsLogger.Read(path, true, out header, out max));
            Assert.Empty(CqsLogger.Read(_log.Path0.Replace(".cqs", ".txt"), true, out header, out max));
            Assert.False(CqsDbLog.IsLogFileCompatible(path, _log.Protocol));
        }

        /// <summary>
        /// Runs the exporter on channel 1 and blocks until Finished, up to 20 s; the count returned
        /// is the exporter's CurrentIndex at that point.
        /// </summary>
        private static int Export(string log, string csv, bool split, bool logdata = true)
        {
            var done = new ManualResetEventSlim();
            var exporter = new CqsLogExporter(log, csv, null, null, null);
            exporter.Finished += (s, e) => done.Set();
            exporter.Start(logdata, split, 1);
            Assert.True(done.Wait(20000), "export did not finish");
            return exporter.CurrentIndex;
        }
    }
}

namespace CQSView.Tests.Logging
{
    // Jobs 33, 36, 6, 35 in the main window: Logging › New… through the save dialog, a comment set on the
    // channel tab, the log resumed when the device connects at the next start, Logging › Stop.
    public class LogMenuTests : SensorRun
    {
        /// <summary>
        /// Reads the log status label on the UI thread through _run.Ui, since the label belongs to
        /// the main window.
        /// </summary>
        private string Status()
        {
            return _run.Ui(() => CqsViewRun.Field<ToolStripLabel>(_run.Main, "_tsLogStatus").Text);
        }

        [Fact]
        public void NewLogFromTheMenuIsCommentedResumedAtTheNextStartAndStopped()
        {
            string path = null;
            int resumedAt = 0;
            // The first Run opens a new log through the menu handler and the save dialog, then
            // sets a comment on channel 1.
            _run.Run(() =>
            {
                path = Path.Combine(_run.Data, "run.cqs");
                var model = _run.Connect(_sensor.Port);

                _run.Handler("OnLogNew");
                var save = _run.Dialog("DialogForm");
                // The save dialog's editable combo box takes the file name.
                _run.Ui(() => CqsViewRun.All(save).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path);
                _run.Click(save, "Save");
                // Waits for the status label to report logging on with run.cqs before the comment
                // is set.
                _run.Until(() => Status().StartsWith("Logging: On") && Status().Contains("run.cqs"), "logging on");

                var channel = _run.Ui(() => _run.Main.ChannelControls.First(c => c.CqsChannel.Number == 1));
                // Waits until the comment box is enabled before typing into it.
                _run.Until(() => CqsViewRun.Field<TextBox>(channel, "_txtComment").Enabled, "comment box");
                _run.Ui(() =>
                {
                    CqsViewRun.Field<TextBox>(channel, "_txtComment").Text = "menu note";
                    CqsViewRun.Field<Button>(channel, "_btnSet").PerformClick();
                });
            });
            LogHeader header;
            // Checked between the two runs: the comment reached the file on channel 1.
            Assert.Contains(CqsDbLog.Read(path, false, out header), e => e.Comment == "menu note" && e.ChannelSettings.Channel == 1);

            // The second Run expects the log to be on again with the same file, with no menu
            // action taken.
            _run.Run(() =>
            {
                _run.Until(() => Status().StartsWith("Logging: On") && Status().Contains("run.cqs"), "log resumed");
                // Entries already present when the log resumed; the next wait needs more than
                // that, within 20 s, to show that results are appended.
                resumedAt = CqsDbLog.Count(path);
                _run.Until(() => CqsDbLog.Count(path) > resumedAt, "results appended", 20000);
                _run.Handler("OnLogClose");
                _run.Until(() => Status() == "Logging: Off", "logging off");
            });
            // After OnLogClose, the registry entry of id 1 must hold no log path.
            var registry = new CqsRegistry(1);
            registry.Reload();
            Assert.Null(registry.LogPath);
        }
    }
}
