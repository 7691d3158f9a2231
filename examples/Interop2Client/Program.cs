/*
 * Plays an outside program that drives CQSView through Interop2. COM is not on this machine, so the
 * program runs CQSView's own start path (Program.Main with "/interop2" and a relay argument naming
 * the sensor stand-in) on this process's main thread, and from a thread of its own gets each manager
 * by its ProgId from the in-process lookup that stands in for COM (stubs/ComRegistry.cs).
 * Usage: Interop2Client.exe <port of the running sensor stand-in on 127.0.0.1>
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Xml.Linq;
using Stubs;
using Talrenix.Cqs.Interop2;
using Talrenix.Cqs.Library;

namespace Interop2Client
{
    class Program
    {
        /// <summary>
        /// Writes two settings into app.config, then runs CQSView in this process while the client
        /// thread drives it from the side.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // The operator's options (Options) "start in popup mode", so that each channel gets a popup, and
            // "minimize to system tray" (without a window manager the main window cannot stay minimized, and
            // restoring it ends popup mode).
            var config = CqsRegistry.DirPath + "app.config";
            // A missing app.config starts as an empty Settings root, and an existing one keeps its
            // other elements, because SetElementValue only adds or replaces these two.
            var doc = File.Exists(config) ? XDocument.Load(config) : new XDocument(new XElement("Settings"));
            doc.Root.SetElementValue("AutoStartupPopupMode", true);
            doc.Root.SetElementValue("MinimizeToSystemTray", true);
            doc.Save(config);

            // Invoke runs the entry point synchronously on this thread, so the client has to start
            // first. IsBackground lets the process end once the entry point returns, even while
            // the client is still waiting.
            new Thread(Client) { IsBackground = true }.Start();
            typeof(CQSView.GlobalSettings).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "/interop2", "127.0.0.1:" + args[0] } });
        }

        /// <summary>
        /// Polls every 100 ms, with no limit, until CQSView has published the ProgId, then looks
        /// the object up again and casts it to T. An object of another type throws
        /// InvalidCastException.
        /// </summary>
        static T Get<T>(string progId) where T : class
        {
            while (ComRegistry.Get(progId) == null) Thread.Sleep(100);
            return (T)ComRegistry.Get(progId);
        }

        /// <summary>
        /// Tries the condition up to 300 times, 100 ms apart (about 30 s), then returns one final
        /// evaluation. No caller checks the result, so after a timeout the client carries on
        /// regardless.
        /// </summary>
        static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 300 && !condition(); i++) Thread.Sleep(100);
            return condition();
        }

        /// <summary>
        /// Receives every pushed result while registered, but signals only for channel 1. Because
        /// the event is auto-reset, each WaitOne consumes one result.
        /// </summary>
        class Results : IChannelEvents
        {
            public readonly AutoResetEvent Received = new AutoResetEvent(false);
            public void ResultReceived(int id, int channel, bool isPass, out string threshold, out string contactTime)
            {
                // Both out values must be assigned before returning, and this handler hands back
                // null for each.
                threshold = contactTime = null;
                Console.WriteLine("  result pushed: device {0} channel {1} {2}", id, channel, isPass ? "pass" : "fail");
                if (channel == 1) Received.Set();
            }
        }

        static void Client()
        {
            // Each Get blocks until its manager is published, so the client cannot go on until
            // CQSView has registered all six. The user manager comes from ProgIds.System.
            var events = Get<IEventManager>(ProgIds.Event);
            var devices = Get<IDeviceManager>(ProgIds.Device);
            var popups = Get<IPopupManager>(ProgIds.Popup);
            var profiles = Get<IProfileManager>(ProgIds.Profile);
            var users = Get<IUserManager>(ProgIds.System);
            var languages = Get<ILanguageManager>(ProgIds.Language);

            int[] ids = null; string[] names = null; bool connected = false;
            // Each try re-reads the device list and asks for the state of the first device. The
            // wait ends once that device reports connected.
            WaitFor(() => { devices.GetDeviceList(out ids, out names); if (ids.Length > 0) devices.GetDeviceState(ids[0], out connected); return connected; });
            int id = ids[0], count;
            devices.GetChannelCount(id, out count);
            Console.WriteLine("Devices: {0} \"{1}\" connected={2} channels={3} connection={4}", id, names[0], connected, count, devices.GetConnectionInfo(id));

            var results = new Results();
            int handle = devices.AddDeviceEventHandler(results);
            // WaitOne returns false when no channel-1 result arrives within 30 s, and that value
            // is printed as "received".
            Console.WriteLine("Result handler {0}: channel 1 result received={1}", handle, results.Received.WaitOne(30000));
            int pass, fail; bool isPass; string threshold, contact;
            devices.GetChannelCounter(id, 1, out pass, out fail);
            devices.GetChannelData(id, 1, out isPass, out threshold, out contact);
            Console.WriteLine("Channel 1: pass={0} fail={1} last={2} threshold={3} contact={4}", pass, fail, isPass ? "pass" : "fail", threshold, contact);
            devices.ResetChannelCounter(id, 1);
            // Clears any signal left from a result that came before the counter reset, so the next
            // wait is for a result pushed after the reset.
            results.Received.Reset();
            results.Received.WaitOne(30000);
            devices.GetChannelCounter(id, 1, out pass, out fail);
            Console.WriteLine("Counters reset, after the next result: pass={0} fail={1}", pass, fail);

            var dir = Path.Combine(Path.GetTempPath(), "Interop2Client");
            Directory.CreateDirectory(dir);
            var log = Path.Combine(dir, "remote.cqs");
            // Removes the log of an earlier run so that the size printed after StopLogging covers
            // this run only.
            File.Delete(log);
            Exception ex;
            Console.WriteLine("StartLogging {0}: {1} {2}", log, devices.StartLogging(id, 1, log, out ex), ex);
            // Logging stays on for at least one more channel-1 result, or up to 30 s.
            results.Received.WaitOne(30000);
            Console.WriteLine("StopLogging: {0}; log file {1} bytes", devices.StopLogging(id, 1), new FileInfo(log).Length);
            devices.RemoveDeviceEventHandler(handle);

            Console.WriteLine("SetProfileFolderPath {0}: {1}", dir, profiles.SetProfileFolderPath(dir));
            var profile = Path.Combine(profiles.GetProfileFolderPath(), "PN-4711.settings");
            // With the profile deleted, the first LoadProfile runs against a missing file, and the
            // second against whatever the first one left.
            File.Delete(profile);
            Console.WriteLine("LoadProfile PN-4711 (new): {0}", profiles.LoadProfile(profile, id, 1));
            Console.WriteLine("LoadProfile PN-4711: {0}; loaded: {1}", profiles.LoadProfile(profile, id, 1), profiles.GetLoadedProfile(id, 1));
            Console.WriteLine("LoadProfile on device 99: {0}", profiles.LoadProfile(profile, 99, 1));

            // Popup mode, set in app.config, gives each channel its own popup, so the client waits
            // until there are as many popups as channels.
            WaitFor(() => popups.PopupCount == count);
            popups.Show(id, 1);
            var before = popups.GetLocation(id, 1);
            popups.SetLocation(id, 1, new Point(before.X + 40, before.Y + 30));
            Console.WriteLine("Popups: {0}; \"{1}\" moved from {2} to {3}", popups.PopupCount, popups.GetName(id, 1), before, popups.GetLocation(id, 1));

            string[] userList;
            users.GetUserList(out userList);
            Console.WriteLine("Users: {0}; SetUser maintenance: {1}; permissions: {2}", string.Join(", ", userList), users.SetUser("maintenance"), users.GetUserPermission("maintenance"));
            events.TriggerHeartBeat();
            Console.Write("Events ({0}):", events.EventCount);
            // The loop ends only when GetEventCode lowers EventCount.
            while (events.EventCount > 0)
            {
                EventCode code; int eid, ech;
                events.GetEventCode(out code, out eid, out ech);
                Console.Write(" {0}={1}(device {2})", (int)code, code, eid);
            }
            Console.WriteLine();
            Console.WriteLine("Logout: {0}", users.Logout());

            // The arguments are evaluated left to right, so "current" is read before either
            // SetLanguage call. "xx" is a name that GetLanguages does not list.
            Console.WriteLine("Languages: {0}; current: {1}; SetLanguage {0}: {2}; SetLanguage xx: {3}", string.Join(", ", languages.GetLanguages()), languages.GetCurrentLanguage(),
                languages.SetLanguage(languages.GetLanguages()[0]), languages.SetLanguage("xx"));

            devices.ShutDown();
        }
    }
}
