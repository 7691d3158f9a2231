/*
 * Exercises CqsDeviceModel against a SensorServer on loopback, and the frame parser against
 * hand-built byte streams. Connect waits for Ready through ConnectionStateChanged. Close disposes
 * the model and deletes the CqsRegistry kept under ModelId, so no device settings outlive a test.
 * The parser tests call CommHandlers.FindResponsesEx directly, and one of them passes the same
 * ByteBuilder to two calls so that bytes left by the first meet the second.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading;
using CqsSensor;
using Talrenix.Communications;
using Talrenix.Cqs.Library;
using Talrenix.Cqs.Protocol;
using Talrenix.Utilities;
using Xunit;

namespace CQSView.Tests.Communications
{
    public class CqsLinkTests
    {
        /// <summary>
        /// Every model here uses this id; Close removes its registry afterwards.
        /// </summary>
        private const int ModelId = 9131;

        // Connects a model to the sensor stand-in over Ethernet and waits until it is Ready.
        private static CqsDeviceModel Connect(SensorServer sensor, Action<ConnectionStateEventArgs> onState = null)
        {
            var model = new CqsDeviceModel(ModelId);
            var ready = new ManualResetEventSlim();
            model.ConnectionStateChanged += (s, e) =>
            {
                if (e.ConnectionState == ConnectionState.Ready) ready.Set();
                if (onState != null) onState(e);
            };
            model.ConnectionArgs = new ConnectEventArgs(ConnectionType.Ethernet, new ConnectionInfo(IPAddress.Loopback, sensor.Port), false);
            // Ten seconds for the connection to become Ready; a timeout fails with "no Ready".
            Assert.True(ready.Wait(10000), "no Ready");
            return model;
        }

        private static void Close(CqsDeviceModel model)
        {
            model.Dispose();
            new CqsRegistry(ModelId).Delete();
        }

        [Fact]
        public void ModelIdentifiesDeviceWritesChannelSettingAndReceivesPushedCurves()
        {
            using (var sensor = new SensorServer(0, 500))
            {
                sensor.Start();
                var model = Connect(sensor);
                try
                {
                    Assert.True(model.Connected);
                    Assert.Matches(@"^\d\.\d\d\.\d\d\.\d\d$", model.FirmwareVersion);
                    var curve = new ManualResetEventSlim();
                    // This is attached after connecting; with a 500 ms push period, a curve should
                    // arrive well within the five-second wait below.
                    model.Connection.ObjectParsed += (s, o) => { if (o is BinaryCurveResponse) curve.Set(); };

                    var read = InstructionGenerator.ReadChannelSettings(2);
                    // Process sends the instruction and waits for the answer, which it leaves on
                    // the instruction's Tag.
                    Assert.Equal(ProcessError.None, model.Connection.Process(read));
                    var cs = ((ChannelSettingsResponse)read.Tag).Settings;
                    // The value must differ from 777 first, or reading 777 back would not prove
                    // that the write reached the device.
                    Assert.NotEqual(777u, cs.ThresholdLimit);
                    cs.ThresholdLimit = 777;
                    Assert.True(model.Write(cs));

                    // A fresh instruction is built because the first one's Tag still holds the old
                    // answer.
                    read = InstructionGenerator.ReadChannelSettings(2);
                    Assert.Equal(ProcessError.None, model.Connection.Process(read));
                    Assert.Equal(777u, ((ChannelSettingsResponse)read.Tag).Settings.ThresholdLimit);
                    Assert.True(curve.Wait(5000), "no curve pushed");
                }
                finally
                {
                    Close(model);
                }
            }
        }

        [Fact]
        public void LostDeviceIsReportedNotRespondingAndDisconnected()
        {
            var lost = new ManualResetEventSlim();
            CqsDeviceModel model;
            // A 60 s push period keeps pushed results out of this test. The sensor is disposed as
            // soon as Connect returns, so the device goes silent while the model is still
            // connected.
            using (var sensor = new SensorServer(0, 60000))
            {
                sensor.Start();
                model = Connect(sensor, e => { if (e.ConnectionState == ConnectionState.NotResponding) lost.Set(); });
            }
            try
            {
                // Fifteen seconds for the model to notice the silence and report NotResponding.
                Assert.True(lost.Wait(15000), "no NotResponding");
                Assert.False(model.Connected);
            }
            finally
            {
                Close(model);
            }
        }

        [Fact]
        public void FirmwareDeleteWithoutConnectionReportsFailure()
        {
            // This model is never given ConnectionArgs, so the channel added below has no link for
            // DeleteFirmware to use.
            var model = new CqsDeviceModel(ModelId, true);
            model.AddChannel(new CqsChannel(1));
            try
            {
                Assert.False(model.Channels[0].DeleteFirmware());
            }
            finally
            {
                Close(model);
            }
        }

        [Fact]
        public void TextFrameWithBadChecksumIsDropped()
        {
            byte[] good = CommOps.GetBytes(new CommandStructure(new MessageHeader("PF", '0', '0', 2), "1.00.00.000200003").Message);
            byte[] bad = (byte[])good.Clone();
            // One bit of the byte before the last is flipped to corrupt the first frame; only the
            // intact copy after it should be parsed.
            bad[bad.Length - 2] ^= 1;
            byte[] stream = bad.Concat(good).ToArray();

            // ToList forces the lazy result, so the whole stream is parsed before the assertion.
            var parsed = CommHandlers.FindResponsesEx(null, new ByteBuilder(), new BufferEventArgs(stream, 0, stream.Length))
                .Cast<object>().ToList();

            Assert.IsType<DeviceSettingsResponse>(Assert.Single(parsed));
        }

        [Fact]
        public void BinaryHeaderWithZeroLengthDoesNotStallLaterFrames()
        {
            // STX, "CF000", then three zero bytes: the header whose length the test name calls
            // zero.
            byte[] header = { 2, (byte)'C', (byte)'F', (byte)'0', (byte)'0', (byte)'0', 0, 0, 0 };
            byte[] good = CommOps.GetBytes(new CommandStructure(new MessageHeader("PF", '0', '0', 2), "1.00.00.000200003").Message);
            var builder = new ByteBuilder();

            // The first result is dropped; the call only leaves the header in the builder for the
            // next one.
            CommHandlers.FindResponsesEx(null, builder, new BufferEventArgs(header, 0, header.Length)).Cast<object>().ToList();
            var parsed = CommHandlers.FindResponsesEx(null, builder, new BufferEventArgs(good, 0, good.Length)).Cast<object>().ToList();

            Assert.IsType<DeviceSettingsResponse>(Assert.Single(parsed));
        }

        [Fact]
        public void RelayArgumentNamesTheServerToConnectTo()
        {
            // The argument "host:port:device" is parsed into a SocketRelay connection. A string
            // without that shape, such as "/interop", gives null.
            var args = CommOps.GenerateServerConnectEventArgs("127.0.0.1:5131:2");

            Assert.Equal(ConnectionType.SocketRelay, args.ConnectionType);
            Assert.Equal(IPAddress.Loopback, args.ConnectionInfo.IPAddress);
            Assert.Equal(5131, args.ConnectionInfo.TcpPort);
            Assert.Equal(2, args.ConnectionInfo.DeviceNumber);
            Assert.Null(CommOps.GenerateServerConnectEventArgs("/interop"));
        }
    }
}
