/*
 * Builds small S-record firmware files in the temp folder and checks three things.
 * SRecord.ReadFile parses record types, addresses and data, and refuses a line whose checksum was
 * altered. AutogenForm opens a file given as its single argument. Programming a SensorServer over
 * loopback Ethernet runs to the end. The form tests read private controls by reflection through
 * Field, and the last test pumps messages itself because no Application.Run drives its form.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AutogenNET;
using CqsSensor;
using Talrenix.Autogen;
using Talrenix.Communications;
using Xunit;

namespace CQSView.Tests.Autogen
{
    public class AutogenTests
    {
        // An S-record line with its byte count and checksum.
        private static string Record(int type, int address, byte[] data)
        {
            // Types 0, 1 and 9 get a two-byte address and every other type four, so the tests
            // here, which use only 0, 1 and 9, always write 16-bit addresses.
            int addressLength = type == 0 || type == 1 || type == 9 ? 2 : 4;
            // The count byte covers address, data and checksum: type 1 with two data bytes gives 2
            // + 2 + 1 = 5. On a little-endian machine GetBytes puts the low byte first, so Take
            // then Reverse turns address 4 into 00 04.
            var bytes = new byte[] { (byte)(addressLength + data.Length + 1) }
                .Concat(BitConverter.GetBytes(address).Take(addressLength).Reverse()).Concat(data).ToList();
            // The checksum is the ones' complement of the byte sum, cut to 8 bits: 05 + 00 + 04 +
            // 9A + BC = 0x15F, and ~0x15F cast to byte is 0xA0.
            bytes.Add((byte)~bytes.Sum(b => b));
            // For that record the line reads S10500049ABCA0.
            return "S" + type + string.Concat(bytes.Select(b => b.ToString("X2")));
        }

        /// <summary>
        /// Four records: the version text as the type 0 header, six data bytes split over addresses
        /// 0 and 4, and the type 9 end record; the form counts all four, hence "(4 records)".
        /// </summary>
        private static string[] Firmware(string version)
        {
            return new[]
            {
                Record(0, 0, Encoding.ASCII.GetBytes(version)),
                Record(1, 0x0000, new byte[] { 0x12, 0x34, 0x56, 0x78 }),
                Record(1, 0x0004, new byte[] { 0x9A, 0xBC }),
                Record(9, 0x0000, new byte[0]),
            };
        }

        private static string WriteFile(string[] lines)
        {
            // A new GUID per call gives each test its own file, so the tests never read each
            // other's.
            string path = Path.Combine(Path.GetTempPath(), "autogen-" + Guid.NewGuid().ToString("N") + ".s19");
            File.WriteAllLines(path, lines);
            return path;
        }

        [Fact]
        public void S19FileIsReadIntoRecordsAndABadChecksumIsRefused()
        {
            string[] lines = Firmware("2.00.00.00");
            var records = SRecord.ReadFile(WriteFile(lines));

            Assert.Equal(new[] { 0, 1, 1, 9 }, records.Select(r => r.Type));
            // Index 2 is the second data record, written at 0x0004.
            Assert.Equal(4u, records[2].Address);
            Assert.Equal(new byte[] { 0x9A, 0xBC }, records[2].Data);
            Assert.Equal("2.00.00.00", Encoding.ASCII.GetString(records[0].Data));

            // The last two hex digits are the checksum; writing 01 when they are 00, and 00
            // otherwise, changes them in every case, for example A0 becomes 00.
            lines[2] = lines[2].Substring(0, lines[2].Length - 2) + (lines[2].EndsWith("00") ? "01" : "00");
            var ex = Assert.Throws<FormatException>(() => SRecord.ReadFile(WriteFile(lines)));
            Assert.Contains("checksum", ex.Message);
        }

        [Fact]
        public void TheFirmwareFileGivenAsTheOneArgumentIsOpened()
        {
            string path = WriteFile(Firmware("2.00.00.00"));
            using (var form = new AutogenForm(new[] { path }))
            {
                // The form logs the path and record count into its history box while it is being
                // constructed, before it is shown.
                Assert.Contains("Opened " + path + " (4 records)", Field<RichTextBox>(form, "_rtfHistory").Text);
            }
        }

        [Fact]
        public void UnattendedProgrammingFillsTheProgressAndTheSensorReportsTheNewFirmware()
        {
            // As in SensorRun, the second argument is the period in milliseconds at which the
            // sensor pushes results; the form connects to it through sensor.Port.
            using (var sensor = new SensorServer(0, 300))
            using (var form = new AutogenForm(new string[0]))
            {
                sensor.Start();
                form.SetConnectionArgs(new ConnectEventArgs(ConnectionType.Ethernet,
                    new ConnectionInfo(IPAddress.Loopback, sensor.Port), false), WriteFile(Firmware("2.00.00.00")));
                form.Show();

                var history = Field<RichTextBox>(form, "_rtfHistory");
                var progress = Field<ProgressBar>(form, "_progress");
                var deadline = DateTime.Now.AddSeconds(30);
                // With no Application.Run, DoEvents keeps the form's handlers running. The loop
                // stops on success, on "failed" or after 30 s, so a failure or timeout surfaces in
                // the assertion below with the history text.
                while (!history.Text.Contains("Firmware programmed") && !history.Text.Contains("failed") && DateTime.Now < deadline)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }

                Assert.Contains("Firmware programmed (4 records), device firmware 2.00.00.00", history.Text);
                Assert.Equal(progress.Maximum, progress.Value);
                // The counter is written zero-padded to five digits, so 4 of 4 records reads
                // 00004/00004.
                Assert.Equal("00004/00004", Field<Label>(form, "_lblCount").Text);
            }
        }

        private static T Field<T>(object o, string name)
        {
            // GetField returns null for a wrong name, which then throws NullReferenceException
            // here.
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }
    }
}
