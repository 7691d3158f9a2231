/*
 * Tests the Config and Machine Configuration dialogs and the profile file manager against a
 * SensorServer connected over loopback, then checks what reached the device or the profile folder.
 * Each test instance builds its own two-channel model, profile folder and maintenance user. It
 * swaps these into Program's private static fields by reflection and puts the old values back on
 * Dispose. A WinForms timer answers dialogs that open modally inside the handlers under test. The
 * second class drives the same jobs through FormMain, using the SensorRun fixture.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CqsSensor;
using CQSView.Tests.Shared;
using Talrenix.Communications;
using Talrenix.Cqs.Library;
using Talrenix.Cqs.Protocol;
using Talrenix.Utilities;
using Xunit;

namespace CQSView.Tests.Settings
{
    // SettingsForm (Config) and MachConfigForm (Machine Configuration) on a two-channel model connected to the
    // sensor stand-in, signed in as maintenance; part-number and machine files go to a temporary profile folder.
    // Open dialogs are answered by a timer: message boxes with their first button, ProfileSelectionForm by Answer.
    public class SettingsTests : IDisposable
    {
        private const int ModelId = 9101;
        private readonly SensorServer _sensor = new SensorServer(0, 200);
        private readonly CqsDeviceModel _model = new CqsDeviceModel(ModelId);
        /// <summary>
        /// A fresh GUID per instance gives each test an empty folder, so profile list index 0 is
        /// always the file the test itself saved.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "cqs-j10-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// A WinForms timer ticks on the UI thread, and only while messages are pumped, such as
        /// inside a modal dialog's loop; 50 ms keeps answers prompt.
        /// </summary>
        private readonly System.Windows.Forms.Timer _answer = new System.Windows.Forms.Timer { Interval = 50 };
        private readonly ResourceManager _rm = CfmOps.RM, _programRm = Program.RM;
        /// <summary>
        /// Captured before the constructor replaces them, so Dispose can restore the process-wide
        /// state other test classes see.
        /// </summary>
        private readonly object[] _saved = { Program.Settings, Program.User, Program.IdleTimer };
        /// <summary>
        /// 3600000 ms is one hour, long enough that the idle timer never fires during a test.
        /// </summary>
        private readonly System.Timers.Timer _idle = new System.Timers.Timer(3600000);
        /// <summary>
        /// One answer per dialog: Answer clears it before running it, so each test sets it just
        /// before the call that opens ProfileSelectionForm.
        /// </summary>
        private Action<ProfileSelectionForm> _profileAnswer;

        public SettingsTests()
        {
            // The two ResourceManager references are restored from _rm and _programRm in Dispose.
            Program.RM = CfmOps.RM = ResourceManager.Singleton;
            Directory.CreateDirectory(_dir);
            var settings = new GlobalSettings { ProfileFolder = _dir };
            Static("Settings", settings);
            Static("_user", CqsUser.GenerateMaint());
            Static("IdleTimer", _idle);
            _sensor.Start();
            _model.AddChannel(new CqsChannel(1));
            _model.AddChannel(new CqsChannel(2));
            var ready = new ManualResetEventSlim();
            // The handler is attached before ConnectionArgs is set, so a Ready raised during
            // connecting is not missed; the wait below allows ten seconds.
            _model.ConnectionStateChanged += (s, e) => { if (e.ConnectionState == ConnectionState.Ready) ready.Set(); };
            _model.ConnectionArgs = new ConnectEventArgs(ConnectionType.Ethernet, new ConnectionInfo(IPAddress.Loopback, _sensor.Port), false);
            Assert.True(ready.Wait(10000), "no Ready");
            // Fills the model's memory from the device, so forms opened later show device values
            // and the tests can compare against _model.Memory.
            _model.ReadInputSettings();
            _model.ReadOutputSettings();
            foreach (CqsChannel ch in _model.Channels) ch.ReadChannelSettings();
            // ToList takes a copy first, because answering a dialog can close it and change
            // OpenForms while it is being walked.
            _answer.Tick += (s, e) => Application.OpenForms.Cast<Form>().ToList().ForEach(Answer);
            _answer.Start();
        }

        public void Dispose()
        {
            // The answer timer is stopped first so no dialog is clicked while the model and sensor
            // are torn down.
            _answer.Dispose();
            _model.Dispose();
            // Removes what CqsRegistry holds for this model id, so the next instance, using the
            // same ModelId, starts clean.
            new CqsRegistry(ModelId).Delete();
            _sensor.Dispose();
            _idle.Dispose();
            Static("Settings", _saved[0]);
            Static("_user", _saved[1]);
            Static("IdleTimer", _saved[2]);
            CfmOps.RM = _rm;
            Program.RM = _programRm;
            // Recursive delete also removes the "other" export folder made by the file manager
            // test.
            Directory.Delete(_dir, true);
        }

        private static void Static(string name, object value)
        {
            // GetField returns null for an unknown name, so a misspelt field fails here with a
            // NullReferenceException.
            typeof(Program).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
        }

        private static T Get<T>(Control c, string name) where T : Control
        {
            // Searches all nested controls; no match throws on [0], and a control of another type
            // fails the cast.
            return (T)c.Controls.Find(name, true)[0];
        }

        private static void Call(object o, string method)
        {
            // Calls a private event handler with a null sender and null event args; errors inside
            // it surface wrapped in TargetInvocationException.
            o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, new object[] { null, null });
        }

        private void Answer(Form f)
        {
            var p = f as ProfileSelectionForm;
            // Visible is checked because the timer can see the form before ShowDialog has
            // displayed it and its controls are ready.
            if (p != null && p.Visible && _profileAnswer != null)
            {
                var answer = _profileAnswer;
                _profileAnswer = null;
                answer(p);
            }
            else if (f.GetType().Name == "MessageBoxForm")
                f.Controls.OfType<Button>().First().PerformClick();
        }

        private IChannelSettings DeviceChannel(int number)
        {
            // Reads straight from the device through the connection instead of model memory; the
            // parsed response is left in the instruction's Tag.
            var read = InstructionGenerator.ReadChannelSettings(number);
            Assert.Equal(ProcessError.None, _model.Connection.Process(read));
            return ((ChannelSettingsResponse)read.Tag).Settings;
        }

        // Jobs 27, 28: Config shows channel 1 read from the device; Apply writes the changed channel only and the
        // stand-in's later results follow the new limit.
        [Fact]
        public void SettingsFormApplyWritesChangedChannel()
        {
            using (var form = new SettingsForm())
            {
                form.GetSettingControl(_model, 0);
                form.Show();
                var pages = Get<ListBox>(form, "_lstSettings");
                // The page list must show exactly these two localized names, in this order.
                Assert.Equal(new[] { "CQS_SignatureAnalysis", "CQS_SignatureCapture" }.Select(CfmOps.RM.GetString), pages.Items.Cast<object>().Select(pages.GetItemText));
                var limit = Get<NumericUpDown>(form, "_numLimit");
                // The page shows the device value divided by ten: a stored 425 shows as 42.5.
                Assert.Equal(DeviceChannel(1).ThresholdLimit / 10m, limit.Value);
                limit.Value = 0;
                Get<ComboBox>(form, "_cboSensitivity").SelectedIndex = 3;
                Get<NumericUpDown>(form, "_numDuration").Value = 300;
                // OnSave is invoked directly, so the form is never closed by a button; the using
                // block disposes it.
                Call(form, "OnSave");
            }
            var ch1 = DeviceChannel(1);
            // Sensitivity index 3 is expected to arrive as 4, with limit 0 and duration 300 stored
            // unchanged.
            Assert.Equal(new uint[] { 0, 4, 300 }, new uint[] { ch1.ThresholdLimit, ch1.Sensitivity, ch1.CaptureDurationTarget });
            // Channel 2 keeps a non-zero limit, showing that Apply wrote only the edited channel.
            Assert.NotEqual(0u, DeviceChannel(2).ThresholdLimit);
            var failed = new ManualResetEventSlim();
            // A limit of 0 should make the server's next channel 1 curves fail; the test waits up
            // to five seconds for one.
            _model.Connection.ObjectParsed += (s, o) => { var c = o as BinaryCurveResponse; if (c != null && c.Channel == 1 && c.TestResult == TestResult.Fail) failed.Set(); };
            Assert.True(failed.Wait(5000), "no failed crimp after limit 0");
        }

        // Jobs 29, 30: Save and Apply writes a part number file and the device; Load reads it back into the page
        // and names the part number on the channel.
        [Fact]
        public void PartNumberSavedAppliedAndLoaded()
        {
            using (var form = new SettingsForm())
            {
                form.GetSettingControl(_model, 0);
                Get<NumericUpDown>(form, "_numLimit").Value = 42.5m;
                // The answer is set before the call because OnSaveConfig blocks in the modal
                // dialog until the timer clicks Apply.
                _profileAnswer = p => { Get<TextBox>(p, "_txtProfileName").Text = "PN-7"; Get<Button>(p, "_cmdApply").PerformClick(); };
                Call(form, "OnSaveConfig");
                Assert.True(File.Exists(Path.Combine(_dir, "PN-7.settings")));
                // Apply also wrote the device: 42.5 on the page is stored as 425.
                Assert.Equal(425u, DeviceChannel(1).ThresholdLimit);

                // The page is changed to 1 first, so the 42.5 seen after loading can only come
                // from the file.
                Get<NumericUpDown>(form, "_numLimit").Value = 1;
                _profileAnswer = p => { Get<ListBox>(p, "_lstProfileList").SelectedIndex = 0; Get<Button>(p, "_cmdApply").PerformClick(); };
                Call(form, "OnLoadConfig");
                Assert.Equal(42.5m, Get<NumericUpDown>(form, "_numLimit").Value);
                Assert.Equal("PN-7", _model.Channels[0].ProfileName);
            }
        }

        // Job 17: the I/O page shows the device's inputs and outputs; Apply writes the changed ones.
        [Fact]
        public void MachineConfigurationShowsAndWritesInputsAndOutputs()
        {
            using (var form = new MachConfigForm())
            {
                form.GetSettingControl(_model, 0);
                var ip3 = Get<ComboBox>(form, "_cboIP3Mode");
                // SelectedItem holds the InputMode value itself, compared with the mode read at
                // construction.
                Assert.Equal(_model.Memory.InputSettings.Input3_Mode, ip3.SelectedItem);
                ip3.SelectedIndex = 1;
                var op2 = Get<NumericUpDown>(form, "_numOP2Duration");
                Assert.Equal(_model.Memory.OutputSettings.Output2_PulseDuration, (uint)op2.Value);
                op2.Value = 250;
                Call(form, "OnSave");
            }
            // ReadInputSettings reads the device again, so this checks the write and not just the
            // form.
            Assert.Equal((InputMode)1, _model.ReadInputSettings().Input3_Mode);
            Assert.Equal(250u, _model.ReadOutputSettings().Output2_PulseDuration);
        }

        // Jobs 18, 19: Save writes a machine file (not the device); Load puts it back on the page, Apply writes it.
        [Fact]
        public void MachineFileSavedLoadedAndApplied()
        {
            using (var form = new MachConfigForm())
            {
                form.GetSettingControl(_model, 0);
                var op4 = Get<ComboBox>(form, "_cboOP4Mode");
                op4.SelectedItem = OutputMode.FailOutput;
                _profileAnswer = p => { Get<TextBox>(p, "_txtProfileName").Text = "M-1"; Get<Button>(p, "_cmdSave").PerformClick(); };
                Call(form, "OnSaveConfig");
                // The dialog's Save button writes the file only, so the device must still lack
                // FailOutput.
                Assert.NotEqual(OutputMode.FailOutput, _model.ReadOutputSettings().Output4_Mode);

                // Cleared to None so that seeing FailOutput after loading proves the file was
                // read.
                op4.SelectedItem = OutputMode.None;
                _profileAnswer = p => { Get<ListBox>(p, "_lstProfileList").SelectedIndex = 0; Get<Button>(p, "_cmdApply").PerformClick(); };
                Call(form, "OnLoadConfig");
                Assert.Equal(OutputMode.FailOutput, op4.SelectedItem);
                Call(form, "OnSave");
            }
            Assert.Equal(OutputMode.FailOutput, _model.ReadOutputSettings().Output4_Mode);
        }

        // Jobs 18, 17: a change saved to a machine file is still written to the device by a later OK.
        [Fact]
        public void MachineFileSavedThenOkWritesTheChange()
        {
            using (var form = new MachConfigForm())
            {
                form.GetSettingControl(_model, 0);
                Get<NumericUpDown>(form, "_numOP2Duration").Value = 320;
                _profileAnswer = p => { Get<TextBox>(p, "_txtProfileName").Text = "M-2"; Get<Button>(p, "_cmdSave").PerformClick(); };
                Call(form, "OnSaveConfig");
                // OK comes after the file save; the pending 320 must still be written.
                Call(form, "OnSave");
            }
            Assert.Equal(320u, _model.ReadOutputSettings().Output2_PulseDuration);
        }

        // Jobs 17, 18: a machine file loaded, then saved under another name, holds the loaded settings, not the device's.
        [Fact]
        public void MachineFileLoadedThenSavedKeepsTheLoadedSettings()
        {
            using (var form = new MachConfigForm())
            {
                form.GetSettingControl(_model, 0);
                Get<ComboBox>(form, "_cboOP4Mode").SelectedItem = OutputMode.FailOutput;
                _profileAnswer = p => { Get<TextBox>(p, "_txtProfileName").Text = "M-1"; Get<Button>(p, "_cmdSave").PerformClick(); };
                Call(form, "OnSaveConfig");
            }
            using (var form = new MachConfigForm())
            {
                form.GetSettingControl(_model, 0);
                _profileAnswer = p => { Get<ListBox>(p, "_lstProfileList").SelectedIndex = 0; Get<Button>(p, "_cmdApply").PerformClick(); };
                Call(form, "OnLoadConfig");
                _profileAnswer = p => { Get<TextBox>(p, "_txtProfileName").Text = "M-2"; Get<Button>(p, "_cmdSave").PerformClick(); };
                Call(form, "OnSaveConfig");
            }
            IDeviceSettings ds;
            IInputSettings inputs;
            IOutputSettings outputs;
            // The pattern must match exactly one file; Single fails on none or several.
            CqsFiles.LoadSettings(Directory.GetFiles(_dir, "M-2*").Single(), 1, out ds, out inputs, out outputs);
            Assert.Equal(OutputMode.FailOutput, outputs.Output4_Mode);
        }

        // Jobs 20, 31: the file manager exports a copy (a second export is named " - Copy (1)") and deletes files.
        [Fact]
        public void FileManagerExportsCopiesAndDeletes()
        {
            // The content is minimal because export and delete work on file names only.
            File.WriteAllText(Path.Combine(_dir, "PN-1.settings"), "<Settings />");
            string other = Directory.CreateDirectory(Path.Combine(_dir, "other")).FullName;
            using (var form = new ProfileSelectionForm(null, ".settings", ProfileMode.Advanced))
            {
                form.Show();
                // The private _remotePath is redirected to a folder inside the test folder, so
                // export writes nowhere else.
                typeof(ProfileSelectionForm).GetField("_remotePath", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, other);
                Get<ListBox>(form, "_lstProfileList").SelectedIndex = 0;
                Get<Button>(form, "_cmdExport").PerformClick();
                // The same file is exported twice; the second copy must not overwrite the first.
                Get<Button>(form, "_cmdExport").PerformClick();
                Assert.True(File.Exists(Path.Combine(other, "PN-1.settings")));
                Assert.True(File.Exists(Path.Combine(other, "PN-1 - Copy (1).settings")));
                // Deletes the selected file from the local profile folder, not the exported
                // copies.
                Get<Button>(form, "_cmdDeleteLocal").PerformClick();
                Assert.False(File.Exists(Path.Combine(_dir, "PN-1.settings")));
            }
        }
    }

    // Settings jobs as FormMain runs them, against a connected sensor stand-in.
    public class SettingsFormRunTests : SensorRun
    {
        // Jobs 26, 27 as FormMain opens Config: a limit written to the device while the dialog is closed shows on
        // reopening it, and is not overwritten by the page values of the last opening.
        [Fact]
        public void ConfigShowsTheLimitTheDeviceHolds()
        {
            _run.Run(() =>
            {
                var model = _run.Connect(_sensor.Port);
                // Opens Config as FormMain does, reads the limit on the UI thread and cancels, so
                // nothing from the page is written back.
                System.Func<decimal> shownLimit = () =>
                {
                    _run.Handler("OnSettingsConfig");
                    var form = _run.Dialog("SettingsForm");
                    var limit = _run.Ui(() => CqsViewRun.All(form).OfType<NumericUpDown>().First(n => n.Name == "_numLimit").Value);
                    _run.Click(form, "Cancel");
                    return limit;
                };
                // 10 on the page means the device holds 100 at the start.
                Assert.Equal(10m, shownLimit());

                var cs = model.Channels[0].Memory.ChannelSettings.Clone();
                cs.ThresholdLimit = 90;
                // Written behind the dialog's back: 90 must show as 9 on reopening, not the 10
                // from the last opening.
                Assert.True(model.Write(cs));
                Assert.Equal(9m, shownLimit());
            });
        }

        // Job 32: in Load mode, Apply writes the chosen part number straight to the current channel of the device.
        [Fact]
        public void LoadModeWritesThePartNumberToTheDevice()
        {
            _run.Run(() =>
            {
                var model = _run.Connect(_sensor.Port);

                var cs = model.Channels[0].Memory.ChannelSettings.Clone();
                cs.ThresholdLimit = 321;
                // The profile folder points into the run's data directory so the part number file
                // is found by the dialog.
                Program.Settings.ProfileFolder = Path.Combine(_run.Data, "parts");
                Directory.CreateDirectory(Program.Settings.ProfileFolder);
                Assert.True(CqsFiles.SaveSettings(Path.Combine(Program.Settings.ProfileFolder, "PN-32.settings"), cs, model.Memory.DeviceSettings));

                // Posted so ShowDialog runs modally on the UI thread while this thread drives it.
                _run.Post(() => { using (var form = new ProfileSelectionForm(_run.Main, ".settings", ProfileMode.Load)) form.ShowDialog(); });
                var pick = _run.Dialog("ProfileSelectionForm"); // Apply asks and tells before the form closes
                // BeginInvoke is used because Apply shows two message boxes before returning; a
                // blocking click would wait on them.
                pick.BeginInvoke(new MethodInvoker(() => CqsViewRun.All(pick).OfType<Button>().First(b => b.Text == "Apply").PerformClick()));
                _run.Click(_run.Dialog("MessageBoxForm"), "Yes");
                _run.Click(_run.Dialog("MessageBoxForm"), "OK");

                // 321 must be read back from the device itself for channel 1.
                Assert.Equal(321u, CqsViewRun.Device<ChannelSettingsResponse>(model, InstructionGenerator.ReadChannelSettings(1)).Settings.ThresholdLimit);
            });
        }
    }
}
