/*
 * Drives CQSView's device jobs end to end through the _run harness inherited from SensorRun. Each
 * test runs inside _run.Run, connects to or adds a device on _sensor.Port, calls main-form
 * handlers by name and answers the dialogs they open by clicking buttons. It then polls with
 * _run.Until until the model and the UI reach the expected state. Private form fields are read by
 * reflection through CqsViewRun.Field, so the tests depend on the field names of FormMain, the
 * channel controls and the dialogs. Values on the device are checked by sending a read instruction
 * through CqsViewRun.Device, and the order of Handler, Dialog and Click calls follows the dialogs
 * each job opens in turn.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using CQSView.Tests.Shared;
using Talrenix.Communications;
using Talrenix.Cqs.Controls;
using Talrenix.Cqs.Library;
using Talrenix.Cqs.Protocol;
using Talrenix.Imaging;
using Xunit;

namespace CQSView.Tests.Devices
{
    // The device jobs as a user runs them in CQSView (menu handlers, dialogs answered) against the sensor stand-in.
    public class DeviceTests : SensorRun
    {
        /// <summary>
        /// Reads the counter total shown on the channel's tab. It finds the ChannelControl bound to
        /// this CqsChannel and parses the text of its private _lblTotal label, so it reflects what
        /// the user sees, not the model's counters. First throws if no control matches, and
        /// ulong.Parse throws if the label does not hold a plain number.
        /// </summary>
        private ulong Total(CqsChannel channel)
        {
            var cc = _run.Main.ChannelControls.First(c => c.CqsChannel == channel);
            return ulong.Parse(CqsViewRun.Field<Label>(cc.CounterGraphic, "_lblTotal").Text);
        }

        /// <summary>
        /// Fetches one of FormMain's private static status images by field name. The Tx/Rx checks
        /// compare with ==, which for Image is a reference comparison, so they match only when the
        /// status item holds this very instance.
        /// </summary>
        private static Image Bullet(string name)
        {
            return (Image)typeof(FormMain).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        }

        // Jobs 11, 12, 4, 5: the channel tabs fill: firmware in the status bar, Tx/Rx lit, pushed results as curve,
        // trend points and counters.
        [Fact]
        public void AddDeviceOverEthernetFillsTheChannelTabs()
        {
            _run.Run(() =>
            {
                var model = _run.Connect(_sensor.Port);
                // tx and rx are latched with |= across polls because the lamps need not stay lit.
                // Each only has to be seen lit on some poll, not on the same poll as the other.
                bool tx = false, rx = false;
                _run.Until(() =>
                {
                    tx |= CqsViewRun.Field<ToolStripItem>(_run.Main, "_tsTransmit").Image == Bullet("_imggreen");
                    rx |= CqsViewRun.Field<ToolStripItem>(_run.Main, "_tsReceive").Image == Bullet("_imgred");
                    // Requires at least two trend readings and a counter total of at least two on
                    // every channel, so results have been pushed more than once.
                    return tx && rx && model.Channels.All(c => c.Trends[0].State.Readings.Count >= 2 && Total(c) >= 2);
                }, "results");
                _run.Ui(() =>
                {
                    Assert.Equal("FW: 1.00.00.00", CqsViewRun.Field<ToolStripItem>(_run.Main, "_tsFirmware").Text);
                    Assert.NotNull(model.Channels[1].Memory.RunCurve);
                    // Skip(1) passes over the first tab page, which belongs to no channel; the
                    // remaining pages must be the two channels of device 1, in order.
                    Assert.Equal(new[] { "CQS 1 : C1", "CQS 1 : C2" },
                        CqsViewRun.Field<TabControl>(_run.Main, "_tabChannels").TabPages.Cast<TabPage>().Skip(1).Select(t => t.Text));
                });
            });
        }

        // Job 12: a second device on an IP address already connected is refused and the address asked again.
        [Fact]
        public void SecondDeviceOnAnAddressInUseIsRefused()
        {
            _run.Run(() =>
            {
                var first = _run.Connect(_sensor.Port);
                // Adding a second device on the port first already uses brings up a refusal box
                // (answered OK), and then the address dialog again, which is cancelled.
                var second = _run.AddDevice(_sensor.Port);
                _run.Click(_run.Dialog("MessageBoxForm"), "OK");
                _run.Click(_run.Dialog("TcpIPControl"), "Cancel");
                // The refused device stays listed, so the count is 2, but it has no
                // ConnectionArgs, while first is still connected.
                _run.Ui(() => Assert.True(first.Connected && second.ConnectionArgs == null && Program.Models.Count == 2));
            });
        }

        // Jobs 13, 2: disconnect (confirmed), reconnect from the connect dialog; the device is reopened and
        // reconnected at the next start.
        [Fact]
        public void DisconnectReconnectAndReconnectedOnNextStart()
        {
            _run.Run(() =>
            {
                var model = _run.Connect(_sensor.Port);
                // On a connected device OnConnectDevice asks whether to disconnect; Yes confirms
                // it.
                _run.Handler("OnConnectDevice");
                _run.Click(_run.Dialog("MessageBoxForm"), "Yes");
                _run.Until(() => !model.Connected && model.ConnectionArgs == null, "disconnected");
                // Once the device has disconnected, the connect dialog is accepted and the
                // sensor's port is typed again into the address entry.
                _run.Click(_run.Dialog("FormConnectOption"), "OK");
                _run.EnterAddress(_sensor.Port);
                _run.Until(() => model.Connected, "reconnected");
            });
            // The second _run.Run starts the program afresh with the state the first left behind.
            // No handler is called here, so the connection must come from start-up alone.
            _run.Run(() => _run.Until(() => Program.Models.Count == 1 && Program.Models[0].Connected, "auto-connect"));
        }

        // Job 4: with no stand-in at the address the status box comes up; its Cancel disconnects.
        [Fact]
        public void NoStandInGivesTheStatusBoxAndCancelDisconnects()
        {
            // Binding to port 0 lets the system choose a free loopback port. Stopping the listener
            // at once leaves a port where nothing accepts connections, so connecting to it fails.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _run.Run(() =>
            {
                var model = _run.AddDevice(port);
                // The 60000 ms passed to Dialog allows for the connection attempts that run before
                // the status box appears.
                _run.Click(_run.Dialog("FormStatusBox", 60000), "Cancel");
                // After Cancel the model must hold no ConnectionArgs, have UserDisconnected set
                // and not be connected.
                _run.Until(() => model.ConnectionArgs == null && model.UserDisconnected && !model.Connected, "disconnected");
            });
        }

        // Job 3: the port poller offers the FTDI device; the connection runs through it to the stand-in.
        [Fact]
        public void UsbDeviceOfferedByThePortPollerConnects()
        {
            // The variable maps one USB serial to the loopback address and _sensor.Port, as
            // serial=host:port. This lets the port poller offer a USB entry that reaches the
            // sensor.
            Environment.SetEnvironmentVariable("CQS_FTDI_DEVICES", "FTJ9TEST=127.0.0.1:" + _sensor.Port);
            // The finally clears the variable, so later tests in the same process see no USB
            // device.
            try
            {
                _run.Run(() =>
                {
                    _run.SignIn("admin");
                    _run.Handler("OnAddDevice");
                    var dialog = _run.Dialog("FormConnectOption");
                    var list = _run.Ui(() => CqsViewRun.All(dialog).OfType<ListBox>().First());
                    // The list shows a single entry until the poller adds the USB device, so
                    // waiting for two entries waits for the poller; index 1 is then the USB entry.
                    _run.Until(() => list.Items.Count == 2, "USB offered");
                    _run.Ui(() => list.SelectedIndex = 1);
                    _run.Click(dialog, "OK");
                    var model = _run.Ui(() => _run.Main.CurrentModel);
                    _run.Until(() => model.Connected && model.Memory.DeviceSettings != null, "connected");
                    // The model's connection arguments must show a USB link carrying the serial
                    // given in the variable.
                    Assert.Equal(ConnectionType.USB, model.ConnectionArgs.ConnectionType);
                    Assert.Equal("FTJ9TEST", model.ConnectionArgs.ConnectionInfo.UsbSerialNumber);
                });
            }
            finally { Environment.SetEnvironmentVariable("CQS_FTDI_DEVICES", null); }
        }

        // Jobs 15, 14: rename a channel (tab and saved settings), then remove the device and its settings.
        [Fact]
        public void RenameAChannelThenRemoveTheDevice()
        {
            _run.Run(() =>
            {
                _run.SignIn("admin");
                _run.Handler("OnAddDevice");
                // Cancelling the connect dialog still leaves a device with two channel tabs, which
                // the rename and the remove then work on.
                _run.Click(_run.Dialog("FormConnectOption"), "Cancel");
                _run.Handler("OnDeviceName");
                var name = _run.Dialog("NameForm");
                _run.Ui(() => CqsViewRun.All(name).OfType<TextBox>().First().Text = "Press A");
                _run.Click(name, "OK");
                // Device 1's settings live in Devices/1.xml under CqsRegistry.DirPath. The new
                // name must show up in that file, and removing the device must delete it.
                var file = Path.Combine(CqsRegistry.DirPath, "Devices", "1.xml");
                // The channel tab is the ChannelControl's parent, so its Text is the tab caption.
                _run.Until(() => _run.Main.ChannelControls[0].Parent.Text == "Press A", "new name");
                Assert.Contains("<Name>Press A</Name>", File.ReadAllText(file));

                _run.Handler("OnDeviceRemove");
                _run.Click(_run.Dialog("MessageBoxForm"), "Yes");
                _run.Until(() => Program.Models.Count == 0 && _run.Main.ChannelControls.Count == 0, "removed");
                Assert.False(File.Exists(file));

                // Job 44 after the last device went: a device added again still follows the tab picked.
                _run.Handler("OnAddDevice");
                _run.Click(_run.Dialog("FormConnectOption"), "Cancel");
                // Two channel controls again show that the new device was built with both channels
                // after the list had been emptied.
                _run.Until(() => _run.Main.ChannelControls.Count == 2, "added again");
                // Tab index 2 is the second channel tab because index 0 is not a channel, so
                // CurrentChannel must follow the selection to channel 2.
                _run.Ui(() => CqsViewRun.Field<TabControl>(_run.Main, "_tabChannels").SelectedIndex = 2);
                Assert.Equal(2, _run.Ui(() => _run.Main.CurrentChannel.Number));
            });
        }

        // Job 16: Hardware Status shows a lamp per sensor of the stand-in, lit, while hardware polling runs.
        [Fact]
        public void HardwareStatusShowsTheSensorLamps()
        {
            _run.Run(() =>
            {
                var model = _run.Connect(_sensor.Port);
                _run.Handler("OnHardwareStatus");
                var form = _run.Dialog("HardwareForm");
                // Reads the private _sensors lamp array of the first BaseHardwareControl once, on
                // the UI thread. The poll below then checks the Visible and BackColor of those
                // same controls.
                var lamps = _run.Ui(() => CqsViewRun.Field<Control[]>(CqsViewRun.All(form).OfType<BaseHardwareControl>().First(), "_sensors"));
                // Expects three lamps: the first two visible and SpringGreen, the third not.
                // Hardware polling must be on while the form is open.
                _run.Until(() => model.HardwarePolling && lamps.Select(l => l.Visible && l.BackColor == Color.SpringGreen).SequenceEqual(new[] { true, true, false }), "lamps");
                _run.Click(form, "Close");
                // Closing the form must switch hardware polling off.
                _run.Until(() => !model.HardwarePolling, "polling off");
            });
        }

        // Jobs 26, 21: dragging the trend's limit line and confirming writes the threshold to the stand-in and
        // reads it back; Global Defaults resets it.
        [Fact]
        public void DraggedThresholdIsWrittenThenGlobalDefaultsResetIt()
        {
            _run.Run(() =>
            {
                var model = _run.Connect(_sensor.Port);
                var trend = model.Channels[0].Trends[0];
                // device reads the threshold straight from the sensor with a fresh
                // ReadChannelSettings for channel 1, independent of the model's cached
                // Memory.ChannelSettings.
                Func<uint> device = () => CqsViewRun.Device<ChannelSettingsResponse>(model, InstructionGenerator.ReadChannelSettings(1)).Settings.ThresholdLimit;
                // 100 is the threshold the sensor starts with and the value Global Defaults must
                // restore below.
                Assert.Equal(100u, device());
                // Positions come from the last render, so the drag waits until the trend is
                // draggable, enabled, has readings and has a drawn bitmap.
                _run.Until(() => trend.CanDrag && !trend.State.TrendDisabled && trend.State.Readings.Count > 0 && trend.State.Bitmap != null, "trend drawn");
                // Post is used here, unlike the Ui calls elsewhere, so that the test thread stays
                // free to click the confirmation box the drag opens.
                _run.Post(() =>
                {
                    // the line's row as OnMouseDown works it out (a resize or new limits since the last render move it)
                    typeof(TrendGraph).GetMethod("UpdatePositions", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(trend, null);
                    int y = trend.State.Positions.TolerancePosition;
                    var down = typeof(TrendGraph).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic);
                    // Pressing on the limit line's row at Width - 20 grabs the line, and releasing
                    // 15 pixels lower moves it down. That lowers the threshold, so the value read
                    // back must be under 100.
                    down.Invoke(trend, new object[] { new MouseEventArgs(MouseButtons.Left, 1, trend.Width - 20, y, 0) });
                    typeof(TrendGraph).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(trend, new object[] { new MouseEventArgs(MouseButtons.Left, 1, trend.Width - 20, y + 15, 0) });
                });
                _run.Click(_run.Dialog("MessageBoxForm"), "Yes");
                _run.Until(() => model.Channels[0].Memory.ChannelSettings.ThresholdLimit < 100, "threshold read back");
                // The model's value after the read-back must equal what the sensor now holds,
                // showing that the write and the read agree.
                Assert.Equal(model.Channels[0].Memory.ChannelSettings.ThresholdLimit, device());

                // Global Defaults asks for confirmation (Yes) and then reports with an OK box. The
                // sensor is checked at once, while the model's copy is polled for because its
                // read-back can lag.
                _run.Handler("OnGlobalDefaults");
                _run.Click(_run.Dialog("MessageBoxForm"), "Yes");
                _run.Click(_run.Dialog("MessageBoxForm"), "OK");
                Assert.Equal(100u, device());
                _run.Until(() => model.Channels[0].Memory.ChannelSettings.ThresholdLimit == 100, "defaults read back");
            });
        }

        // Job 22: Delete Firmware is offered after the admin signs in and erases the stand-in's firmware.
        [Fact]
        public void AdminDeletesTheFirmware()
        {
            _run.Run(() =>
            {
                var model = _run.Connect(_sensor.Port);
                // Starting as operator keeps Delete Firmware hidden until the sign-in below
                // switches to admin.
                _run.SignIn("operator");
                _run.Handler("OnSecuritySignIn");
                var login = _run.Dialog("LoginForm");
                _run.Ui(() =>
                {
                    CqsViewRun.Field<TextBox>(login, "_txtUsername").Text = "admin";
                    CqsViewRun.Field<TextBox>(login, "_txtPassword").Text = "cqsadmin";
                });
                _run.Click(login, "OK");
                // Available is checked instead of Visible because, in WinForms, Visible reads
                // false while the item's menu is closed, whereas Available reflects the item's own
                // setting.
                _run.Until(() => CqsViewRun.Field<ToolStripMenuItem>(_run.Main, "_tsDeleteFirmware").Available, "Delete Firmware shown");
                _run.Handler("OnDeleteFirmware");
                _run.Click(_run.Dialog("MessageBoxForm"), "Yes");
                // Success is read from the sensor itself: after erasing, its firmware string is
                // 0.00.00.00.
                _run.Until(() => CqsViewRun.Device<DeviceSettingsResponse>(model, InstructionGenerator.ReadDeviceSettings()).Settings.Firmware == "0.00.00.00", "firmware erased");
            });
        }

        // Jobs 23-25: an operator is asked to sign in before clearing counters; clear the current channel's
        // counters, then all; clear the current trend, then all.
        [Fact]
        public void ClearCountersAndTrends()
        {
            _run.Run(() =>
            {
                var model = _run.Connect(_sensor.Port);
                CqsChannel one = model.Channels[0], two = model.Channels[1];
                // Waiting for at least 5 results per channel keeps a cleared total (under 3)
                // clearly apart from an uncleared one while results keep arriving.
                _run.Until(() => Total(one) >= 5 && Total(two) >= 5, "counts");
                _run.SignIn("operator");
                _run.Handler("OnClearCountersCurrent");
                // As operator, clearing first asks to sign in; answering No must leave the total
                // untouched.
                _run.Click(_run.Dialog("MessageBoxForm"), "No");
                Assert.True(_run.Ui(() => Total(one)) >= 5);

                // As maintenance no question is asked, so the handler clears straight away.
                _run.SignIn("maintenance");
                _run.Handler("OnClearCountersCurrent");
                // The bound is under 3 rather than 0 to allow for results pushed after the clear;
                // channel 2 must still be at 5 or more.
                _run.Until(() => Total(one) < 3 && Total(two) >= 5, "channel 1 cleared");
                _run.Handler("OnClearCountersAll");
                _run.Until(() => Total(two) < 3, "all cleared");

                _run.Ui(() =>
                {
                    // The trend handlers are called directly on the UI thread with null sender and
                    // arguments. The current channel here is channel 1, whose readings must be the
                    // only ones emptied first.
                    _run.Main.OnClearTrendsCurrent(null, null);
                    Assert.True(one.Trends[0].State.Readings.Count == 0 && two.Trends[0].State.Readings.Count > 0);
                    _run.Main.OnClearTrendsAll(null, null);
                    Assert.Equal(0, two.Trends[0].State.Readings.Count);
                });
            });
        }
    }
}
