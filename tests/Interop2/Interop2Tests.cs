/*
 * Exercises CQSView's Interop2 interface as an outside program would. The constructor puts the
 * registry into /interop2 mode, queues an auto-connect to _sensor.Port and writes an app.config
 * that starts in popup mode. Each test then fetches manager objects from ComRegistry by ProgId and
 * calls them from the test thread. ConnectedDevice waits for one connected device and returns its
 * id, which the later calls key on, and IChannelEvents sinks are registered to learn when results
 * are pushed. Each test switches Interop2 off at the end of its run, and Dispose does so again and
 * clears the auto-connect list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using CQSView.Tests.Shared;
using Stubs;
using Talrenix.Communications;
using Talrenix.Cqs.Interop2;
using Talrenix.Cqs.Library;
using Talrenix.Cqs.Protocol;
using Xunit;

namespace CQSView.Tests.OutsidePrograms
{
    // CQSView started with /interop2 and the sensor stand-in as relay argument; the script plays the outside program,
    // which gets each manager by its ProgId as Interop2.Initilize published it.
    public class Interop2Tests : SensorRun
    {
        public Interop2Tests()
        {
            CqsViewRegistry.Initialize(new[] { "/interop2" }, AppDomain.CurrentDomain.BaseDirectory);
            // Queues the sensor's loopback address and port as a relay auto-connect, so the
            // program connects without any dialog.
            Program.SocketRelayAutoConnectList.Add(CommOps.GenerateServerConnectEventArgs("127.0.0.1:" + _sensor.Port));
            // The operator's options: start in popup mode; minimize to the tray (without a window manager the
            // main window does not stay minimized, and restoring it ends popup mode).
            File.WriteAllText(CqsRegistry.DirPath + "app.config",
                "<Settings><AutoStartupPopupMode>True</AutoStartupPopupMode><MinimizeToSystemTray>True</MinimizeToSystemTray></Settings>");
        }

        public override void Dispose()
        {
            // Both Interop2 mode and the auto-connect list are static, so they are reset before
            // the base teardown and do not carry into the next test.
            Interop2Off();
            Program.SocketRelayAutoConnectList.Clear();
            base.Dispose();
        }

        // Leaves Interop2 mode, so that File › Exit closes the program and later tests run without it.
        private static void Interop2Off()
        {
            typeof(CqsViewRegistry).GetProperty("Interop2").SetValue(null, false);
        }

        /// <summary>
        /// Casts the object ComRegistry holds under progId to the requested manager interface; a
        /// wrong T throws InvalidCastException.
        /// </summary>
        private static T Get<T>(string progId) { return (T)ComRegistry.Get(progId); }

        private int ConnectedDevice()
        {
            var devices = Get<IDeviceManager>(ProgIds.Device);
            int[] ids = null; string[] names; bool connected = false;
            // Polls until the list holds exactly one id and that device reports connected. With
            // zero or several ids the state is not asked and polling goes on.
            _run.Until(() => { devices.GetDeviceList(out ids, out names); if (ids.Length == 1) devices.GetDeviceState(ids[0], out connected); return connected; }, "device");
            return ids[0];
        }

        private class Handler : IChannelEvents
        {
            /// <summary>
            /// Each Set releases a single WaitOne and then resets itself, so every wait needs a
            /// fresh channel 1 result.
            /// </summary>
            public readonly AutoResetEvent Channel1 = new AutoResetEvent(false);
            public void ResultReceived(int id, int channel, bool isPass, out string threshold, out string contactTime)
            {
                threshold = contactTime = null;
                if (channel == 1) Channel1.Set();
            }
        }

        [Fact]
        public void OutsideProgramReadsResetsLogsAndLoadsProfiles()
        {
            var log = Path.Combine(_run.Data, "remote.cqs");
            var profile = Path.Combine(_run.Data, "PN-1.settings");
            _run.Run(() =>
            {
                var devices = Get<IDeviceManager>(ProgIds.Device);
                var profiles = Get<IProfileManager>(ProgIds.Profile);
                int id = ConnectedDevice(), count, pass, fail;
                devices.GetChannelCount(id, out count);
                Assert.Equal(2, count);

                var handler = new Handler();
                devices.AddDeviceEventHandler(handler);
                // Waiting for any pushed result first shows that the handler is registered and
                // being called.
                Assert.True(handler.Channel1.WaitOne(10000), "no result pushed");
                _run.Until(() => { devices.GetChannelCounter(id, 1, out pass, out fail); return pass + fail >= 5; }, "5 results");
                devices.ResetChannelCounter(id, 1);
                // After the counter reset the event is cleared and one new result awaited. The
                // total must then be 1 or 2, allowing one more result to land before the counter
                // is read.
                handler.Channel1.Reset();
                handler.Channel1.WaitOne(10000);
                devices.GetChannelCounter(id, 1, out pass, out fail);
                Assert.InRange(pass + fail, 1, 2);

                Exception ex;
                // Logging runs for at least one pushed result; once Run returns, the log file must
                // not be empty.
                Assert.True(devices.StartLogging(id, 1, log, out ex));
                Assert.True(handler.Channel1.WaitOne(10000));
                Assert.True(devices.StopLogging(id, 1));

                // The first load of this path reports AutoCreateDefaults, and the same path then
                // loads with None.
                Assert.Equal(LoadProfileError.AutoCreateDefaults, profiles.LoadProfile(profile, id, 1));
                Assert.Equal(LoadProfileError.None, profiles.LoadProfile(profile, id, 1));
                Assert.Equal(profile, profiles.GetLoadedProfile(id, 1));
                _run.Until(() => _run.Main.CurrentChannel.ProfileName == "PN-1", "profile name shown");
                // An unknown device id, 99, gives InvalidId.
                Assert.Equal(LoadProfileError.InvalidId, profiles.LoadProfile(profile, 99, 1));
                var machine = Path.Combine(_run.Data, "M-1.machine");
                // A .machine file follows the same two-step pattern.
                Assert.Equal(LoadProfileError.AutoCreateDefaults, profiles.LoadProfile(machine, id, 1));
                Assert.Equal(LoadProfileError.None, profiles.LoadProfile(machine, id, 1));
                Interop2Off();
            });
            Assert.True(new FileInfo(log).Length > 0);
        }

        // Records the pass + fail total of each channel 1 result pushed to the outside program.
        private class Totals : IChannelEvents
        {
            public readonly List<int> Seen = new List<int>();
            public IDeviceManager Devices;
            /// <summary>
            /// Reads the counter inside the event, so each entry is the total at the moment that
            /// result was pushed. Seen is locked because events arrive on a different thread from
            /// the test.
            /// </summary>
            public void ResultReceived(int id, int channel, bool isPass, out string threshold, out string contactTime)
            {
                threshold = contactTime = null;
                int pass, fail;
                Devices.GetChannelCounter(id, channel, out pass, out fail);
                if (channel == 1) lock (Seen) Seen.Add(pass + fail);
            }
        }

        private static uint Threshold(CqsDeviceModel model, int channel)
        {
            // Reads the threshold from the sensor itself, not from the model's cached settings.
            return CqsViewRun.Device<ChannelSettingsResponse>(model, InstructionGenerator.ReadChannelSettings(channel)).Settings.ThresholdLimit;
        }

        // A profile loads into the channel asked for (none outside the device); a cleared counter takes its next result.
        [Fact]
        public void ProfileLoadsIntoItsChannelAndAClearedCounterTakesTheNextResult()
        {
            var profile = Path.Combine(_run.Data, "PN-2.settings");
            _run.Run(() =>
            {
                try
                {
                    var devices = Get<IDeviceManager>(ProgIds.Device);
                    var profiles = Get<IProfileManager>(ProgIds.Profile);
                    int id = ConnectedDevice();
                    var model = Program.Models.Find(m => m.Id == id);
                    _run.Until(() => model.Channels[1].Memory.ChannelSettings != null, "channel settings");
                    // Channel 2's settings are cloned with the threshold set to 321 and saved,
                    // together with the device settings, as the profile file.
                    var cs = model.Channels[1].Memory.ChannelSettings.Clone();
                    cs.ThresholdLimit = 321;
                    Assert.True(CqsFiles.SaveSettings(profile, cs, model.Memory.DeviceSettings));
                    Assert.Equal(LoadProfileError.None, profiles.LoadProfile(profile, id, 2));
                    // Channel 3 lies outside the two-channel device, so the load returns
                    // InvalidChannel.
                    Assert.Equal(LoadProfileError.InvalidChannel, profiles.LoadProfile(profile, id, 3));
                    // Loading into channel 2 must change the threshold of channel 2 only, as read
                    // from the sensor.
                    Assert.Equal(321u, Threshold(model, 2));
                    Assert.NotEqual(321u, Threshold(model, 1));
                    // LoadProfileEx with false loads the same file into channel 1 and records it
                    // as channel 1's loaded profile.
                    Assert.Equal(LoadProfileError.None, profiles.LoadProfileEx(profile, id, 1, false));
                    Assert.Equal(profile, profiles.GetLoadedProfile(id, 1));

                    // the second reset comes while the channel's total is 1
                    var totals = new Totals { Devices = devices };
                    devices.AddDeviceEventHandler(totals);
                    // Each pass clears Seen, resets the counter and waits for a pushed result
                    // whose total is exactly 1. Clearing first keeps old totals from meeting the
                    // wait.
                    for (int i = 0; i < 2; i++)
                    {
                        lock (totals.Seen) totals.Seen.Clear();
                        devices.ResetChannelCounter(id, 1);
                        _run.Until(() => { lock (totals.Seen) return totals.Seen.Contains(1); }, "the first result after the reset", 5000);
                    }
                }
                finally { Interop2Off(); }
            });
        }

        [Fact]
        public void OutsideProgramReadsEventsMovesPopupsSwitchesUserAndLanguage()
        {
            _run.Run(() =>
            {
                var events = Get<IEventManager>(ProgIds.Event);
                var popups = Get<IPopupManager>(ProgIds.Popup);
                var users = Get<IUserManager>(ProgIds.System);
                var languages = Get<ILanguageManager>(ProgIds.Language);
                int id = ConnectedDevice();

                // app.config starts in popup mode, so two popups appear, one per channel.
                _run.Until(() => popups.PopupCount == 2, "popups");
                popups.SetLocation(id, 1, new Point(120, 130));
                Assert.Equal(new Point(120, 130), popups.GetLocation(id, 1));

                Assert.True(users.SetUser("maintenance"));
                Assert.Equal("maintenance", _run.Ui(() => Program.User.Username));
                // operator has no permissions at all, while maintenance has at least
                // Configuration.
                Assert.Equal(UserPermission.None, users.GetUserPermission("operator"));
                Assert.True(users.GetUserPermission("maintenance").HasFlag(UserPermission.Configuration));
                events.TriggerHeartBeat();

                EventCode code; int eid, channel;
                // GetEventCode hands back queued events oldest first: device added (with this id),
                // popup mode entered, user changed, then the heartbeat triggered above.
                events.GetEventCode(out code, out eid, out channel);
                Assert.Equal(EventCode.DeviceAdded, code);
                Assert.Equal(id, eid);
                events.GetEventCode(out code, out eid, out channel);
                Assert.Equal(EventCode.EnterPopupMode, code);
                events.GetEventCode(out code, out eid, out channel);
                Assert.Equal(EventCode.UserChanged, code);
                events.GetEventCode(out code, out eid, out channel);
                Assert.Equal(EventCode.HeartBeat, code);

                // Only English is listed, and SetLanguage returns false for an unknown code such
                // as xx.
                Assert.Equal(new[] { "en" }, languages.GetLanguages());
                Assert.True(languages.SetLanguage("en"));
                Assert.False(languages.SetLanguage("xx"));
                Interop2Off();
            });
        }
    }
}
