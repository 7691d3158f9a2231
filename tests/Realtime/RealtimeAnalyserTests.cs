/*
 * Opens the real-time analyser form on a device model connected to a local SensorServer and drives
 * it as a user would: capture, zoom, stop, close, trigger wait, analysis settings, save and load.
 * The nested Analyser builds everything in order: it connects, reads the channel settings, starts
 * a timer that answers dialogs, shows the form and waits for the first capture; its Dispose undoes
 * all of it. Static helpers walk control trees, pump messages until a condition holds, raise mouse
 * events and pull numbers out of label texts. Each test makes its own Analyser in a using block.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using CqsSensor;
using Talrenix.Communications;
using Talrenix.Cqs.Controller;
using Talrenix.Cqs.Imaging;
using Talrenix.Cqs.Library;
using Talrenix.Cqs.Protocol;
using Talrenix.Utilities;
using Xunit;

namespace CQSView.Tests.Realtime
{
    public class RealtimeAnalyserTests
    {
        /// <summary>
        /// Used for the device model and for the registry entry that Dispose deletes.
        /// </summary>
        private const int ModelId = 9213;

        // The analyser of CQSView opened on a model connected to the sensor stand-in; the wizard asks for a 1 s
        // capture of channel 1 and message boxes are answered with their first button (OK / Yes).
        private sealed class Analyser : IDisposable
        {
            // pushes no results while a test runs: the real-time start takes whatever frame comes first as its answer
            public readonly SensorServer Sensor = new SensorServer(0, 600000);
            public readonly CqsDeviceModel Model = new CqsDeviceModel(ModelId);
            public readonly RealtimeForm Form;
            public string SavePath;
            /// <summary>
            /// CfmOps.RM as found; the constructor replaces it and Dispose puts it back.
            /// </summary>
            private readonly ResourceManager _rm = CfmOps.RM;
            /// <summary>
            /// Every 50 ms hands each open form to Answer, so dialogs opened by the wizard or by
            /// clicks are answered while the tests pump messages.
            /// </summary>
            private readonly System.Windows.Forms.Timer _answer = new System.Windows.Forms.Timer { Interval = 50 };

            public Analyser()
            {
                CfmOps.RM = ResourceManager.Singleton;
                Sensor.Start();
                Model.AddChannel(new CqsChannel(1));
                Model.AddChannel(new CqsChannel(2));
                var ready = new ManualResetEventSlim();
                // Subscribed before ConnectionArgs is assigned, so an early Ready is not missed.
                Model.ConnectionStateChanged += (s, e) => { if (e.ConnectionState == ConnectionState.Ready) ready.Set(); };
                Model.ConnectionArgs = new ConnectEventArgs(ConnectionType.Ethernet, new ConnectionInfo(IPAddress.Loopback, Sensor.Port), false);
                Assert.True(ready.Wait(10000), "no Ready");
                foreach (CqsChannel ch in Model.Channels) ch.ReadChannelSettings();
                _answer.Tick += (s, e) => Application.OpenForms.Cast<Form>().ToList().ForEach(Answer);
                // Started before the form is made, so the wizard that the form opens gets
                // answered.
                _answer.Start();
                Form = new RealtimeForm(Model, 1);
                Form.Show();
                // Waits up to 10 s for the first capture to reach the plot before any test step
                // runs.
                Pump(() => Get<ZoomSpecificPreviewArea>("_zoomSpecific").Count > 0, "no capture");
            }

            public T Get<T>(string name) where T : Control
            {
                // Searches the form's whole control tree by name and takes the first match; a name
                // that is not found throws.
                return (T)Form.Controls.Find(name, true)[0];
            }

            // as a user clicks: once the button is enabled
            public void Click(string name)
            {
                Pump(() => Get<Button>(name).Enabled, name + " stays disabled");
                Get<Button>(name).PerformClick();
            }

            private void Answer(Form f)
            {
                // Sets 1 s of sample time, clicks Next three times to reach the page with Start,
                // then Start.
                if (f is RealtimeWizard)
                {
                    ((NumericUpDown)f.Controls.Find("_numSampleTime", true)[0]).Value = 1;
                    for (int i = 0; i < 3; i++) ((Button)f.Controls.Find("_cmdNext", true)[0]).PerformClick();
                    ((Button)f.Controls.Find("_btnStart", true)[0]).PerformClick();
                }
                else if (f.GetType().Name == "MessageBoxForm")
                {
                    // The first button in control-tree order.
                    All<Button>(f).First().PerformClick();
                }
                else if (f.GetType().Namespace == "System.Windows.Forms" && SavePath != null)
                {
                    // the file dialog: its editable combo box holds the file name
                    All<ComboBox>(f).First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = SavePath;
                    // Only framework forms reach this branch, and only while SavePath is set; the
                    // & of an access key is removed before comparing with Save or Open.
                    All<Button>(f).First(b => b.Text.Replace("&", "") == "Save" || b.Text.Replace("&", "") == "Open").PerformClick();
                }
            }

            /// <summary>
            /// Stops the answering timer first, closes the form before the model it uses, removes
            /// the registry entry, stops the server and restores CfmOps.RM.
            /// </summary>
            public void Dispose()
            {
                _answer.Dispose();
                Form.Dispose();
                Model.Dispose();
                new CqsRegistry(ModelId).Delete();
                Sensor.Dispose();
                CfmOps.RM = _rm;
            }
        }

        /// <summary>
        /// Depth-first walk in pre-order: each control is yielded before any match among its own
        /// descendants.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<T> All<T>(Control c) where T : Control
        {
            foreach (Control child in c.Controls)
            {
                if (child is T) yield return (T)child;
                foreach (T t in All<T>(child)) yield return t;
            }
        }

        /// <summary>
        /// Processes window messages every 10 ms until done returns true; once ms milliseconds pass
        /// (10 s by default), the assert fails with what as its message.
        /// </summary>
        private static void Pump(System.Func<bool> done, string what, int ms = 10000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (!done())
            {
                Assert.True(DateTime.Now < end, what);
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        // Raises the control's mouse events as a click of the user at (x, y).
        private static void MouseClick(Control c, int x, int y)
        {
            // Down, move and up in that order, at the same point with the left button, each
            // through the protected Control method found by reflection, so the control's own mouse
            // handlers run.
            foreach (var name in new[] { "OnMouseDown", "OnMouseMove", "OnMouseUp" })
            {
                typeof(Control).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(MouseEventArgs) }, null)
                    .Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
            }
            // Lets the messages that the handlers posted be processed before the caller goes on.
            Application.DoEvents();
        }

        /// <summary>
        /// Takes the last run of digits, whatever follows it, so "Delay: 400 ms" gives 400; text
        /// without digits makes int.Parse throw.
        /// </summary>
        private static int Number(string text)
        {
            return int.Parse(Regex.Match(text, @"(\d+)\D*$").Groups[1].Value);
        }

        [Fact]
        public void CaptureFillsThePlotsZoomsAndCloseReturnsTheDeviceToMonitoring()
        {
            using (var a = new Analyser())
            {
                var adc = a.Get<ZoomSpecificPreviewArea>("_zoomSpecific");
                Assert.Equal(400, adc.Count); // 1 s at 400 samples/s
                Assert.Equal(400, a.Get<ZoomPulsePreviewArea>("_zoomPulse").Count);
                // Zooming bigger halves the samples shown from 400 to 200, and the default zoom
                // brings back 400.
                a.Click("_btnQuickZoomBigger");
                Assert.Equal(200, adc.Count);
                a.Click("_btnQuickZoomDefault");
                Assert.Equal(400, adc.Count);

                // Recapture shows the preview panel while a capture runs; Stop must end it, enable
                // Start again and hide the panel.
                a.Click("_btnRecapture");
                Pump(() => a.Get<Panel>("_panelPreview").Visible, "no re-capture");
                a.Click("_btnStop");
                Pump(() => a.Get<Button>("_btnStart").Enabled, "Stop did not end the capture");
                Assert.False(a.Get<Panel>("_panelPreview").Visible);

                a.Click("_btnRecapture");
                Pump(() => a.Get<Panel>("_panelPreview").Visible, "no re-capture");
                var stopped = new ManualResetEventSlim();
                var packet = false;
                var polled = new ManualResetEventSlim();
                // Watches the parser for the stop answer and for any packet, and the model for a
                // status poll, before Close is clicked.
                a.Model.Connection.ObjectParsed += (s, o) =>
                {
                    if ((o as RealtimeInfoResponse)?.CommandStatus == Mode.Stop) stopped.Set();
                    if (o is RealtimePacketResponse) packet = true;
                };
                a.Model.StatusPoll += (s, p) => polled.Set();
                a.Click("_btnClose");
                Assert.True(a.Form.IsDisposed);
                Assert.True(stopped.Wait(3000), "device still in real-time mode");
                Assert.True(polled.Wait(3000), "polling did not resume");
                // One second after Close, no real-time packet may have arrived.
                Thread.Sleep(1000);
                Assert.False(packet, "capture went on after Close");
            }
        }

        [Fact]
        public void WaitingForTriggerLastsUntilTheDeviceReportsItRuns()
        {
            using (var a = new Analyser())
            {
                var preview = a.Get<RealtimePreview>("_preview");
                var panel = a.Get<Panel>("_panelPreview");
                a.Form.Controller.WaitForTrigger = true;
                a.Click("_btnRecapture");
                Pump(() => panel.Visible, "no re-capture");
                var shown = DateTime.Now;
                // Waiting must last over 500 ms and end with the panel still visible, meaning
                // samples came rather than the capture ending.
                Pump(() => !preview.WaitingForTrigger || !panel.Visible, "capture did not end");
                Assert.True(DateTime.Now - shown > TimeSpan.FromMilliseconds(500), "stopped waiting before the trigger came");
                Assert.True(panel.Visible, "still waiting for the trigger when the samples came");
            }
        }

        [Fact]
        public void SetAnalysisWritesSensitivityAndDelayAndClearRemovesTheLines()
        {
            using (var a = new Analyser())
            {
                var adc = a.Get<ZoomSpecificPreviewArea>("_zoomSpecific");
                a.Click("_btnSetCaptureParms");
                MouseClick(adc, adc.Width / 10, 10);     // trigger
                MouseClick(adc, adc.Width / 2, 10);      // delay
                MouseClick(adc, adc.Width / 2, adc.Height / 4); // sensitivity, then "send?" OK and "written" OK
                // Both labels end in their number, which Number extracts.
                int sensitivity = Number(a.Get<Label>("_lblTriggerSens").Text), delay = Number(a.Get<Label>("_lblDelay").Text);
                Assert.InRange(delay, 350, 450); // 0.4 of a 1 s capture

                IChannelSettings cs = null;
                // Reads the channel settings back until the delay matches, up to 10 s, so the
                // write has reached the device before sensitivity is compared.
                Pump(() =>
                {
                    cs = a.Model.Channels[0].ReadChannelSettings();
                    return cs.AnalysisDelay == delay;
                }, "settings not written");
                Assert.Equal(sensitivity, (int)cs.Sensitivity);

                // Clear must replace the sensitivity with dashes and disable sending to
                // monitoring.
                a.Get<Button>("_cmdClearAnalysis").PerformClick();
                Assert.EndsWith("---", a.Get<Label>("_lblTriggerSens").Text);
                Assert.False(a.Get<Button>("_btnSendMonitor").Enabled);
            }
        }

        [Fact]
        public void SavedCaptureLoadsBackWithItsPlotsAndDescription()
        {
            using (var a = new Analyser())
            {
                var adc = a.Get<ZoomSpecificPreviewArea>("_zoomSpecific");
                // A unique file name; Answer types it into both the save and the open dialog, and
                // the finally block deletes the file.
                a.SavePath = Path.Combine(Path.GetTempPath(), "j13-" + Guid.NewGuid().ToString("N") + ".realtime");
                try
                {
                    a.Get<TextBox>("_txtDescription").Text = "press 7";
                    a.Get<MenuStrip>("_menuStrip").Items.Cast<ToolStripMenuItem>().First().DropDownItems[1].PerformClick(); // Save Realtime Data…
                    Assert.True(File.Exists(a.SavePath));

                    // Changes the description and the zoom so the load below has something to
                    // restore.
                    a.Get<TextBox>("_txtDescription").Text = "changed";
                    a.Click("_btnQuickZoomBigger");
                    a.Get<MenuStrip>("_menuStrip").Items.Cast<ToolStripMenuItem>().First().DropDownItems[0].PerformClick(); // Load Realtime Data…
                    Assert.Equal("press 7", a.Get<TextBox>("_txtDescription").Text);
                    // Loading restores the plot at 400 samples, undoing the zoom.
                    Assert.Equal(400, adc.Count);
                }
                finally
                {
                    File.Delete(a.SavePath);
                }
            }
        }
    }
}
