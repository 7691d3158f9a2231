using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Talrenix.Communications;
using Talrenix.Cqs.Library;
using Talrenix.Cqs.Protocol;
using Talrenix.Utilities;
using Xunit;

namespace CQSView.Tests.Shared
{
    // Runs CQSView as Main does (Program.Initialize, then FormMain in Application.Run) with its data in a folder of
    // this run, and plays a script on another thread against it: the script reaches the UI thread through Ui/Post,
    // waits with Until, and answers the program's dialogs with Dialog and Click as a user would.
    public sealed class CqsViewRun : IDisposable
    {
        public readonly string Data = Path.Combine(Path.GetTempPath(), "cqsview-" + Guid.NewGuid().ToString("N"));
        private readonly string _dataBefore = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        private readonly ResourceManager _textsBefore = ResourceManager.Singleton;
        private readonly Control _controlBefore = CfmOps.Control; // Initialize points it at FormMain

        public CqsViewRun()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Data);
            ResourceManager.Singleton = new DbResourceManager(Path.GetFullPath(Path.Combine(
                Path.GetDirectoryName(new Uri(typeof(CqsViewRun).Assembly.CodeBase).LocalPath), "..", "..", "..", "002_CQSView", "bin", "Debug", "language.db")));
        }

        public FormMain Main { get { return Program.FormMain; } }

        /// <summary>Starts the program, runs the script, then exits from the File menu as admin.</summary>
        public void Run(Action script)
        {
            typeof(Program).GetField("_mutexInstance", BindingFlags.Static | BindingFlags.NonPublic)
                .SetValue(null, new Mutex(true, "CQSView-" + Guid.NewGuid().ToString("N")));
            Assert.True((bool)typeof(Program).GetMethod("Initialize", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { new string[0] }));
            Exception failure = null;
            Main.Shown += delegate
            {
                new Thread(() =>
                {
                    // File › Exit only once every dialog's loop has ended: under Mono a hidden dialog's loop can still run
                    // posted work while it unwinds, and a main form closed from inside it never ends Application.Run
                    try { script(); Until(() => !Application.OpenForms.Cast<Form>().Any(f => f.Modal), "the dialogs to end"); }
                    catch (Exception e) { failure = e; }
                    Post(() =>
                    {
                        Program.User = Program.UserDatabase.GetUser("admin");
                        if (failure == null) Field<ToolStripMenuItem>(Main, "_tsSystemExit").PerformClick();
                    });
                    // after a failure: cancel the dialogs still open, then end the program's loop
                    for (int i = 0; failure != null && i < 100 && !Main.IsDisposed; i++, Thread.Sleep(100))
                        try
                        {
                            Post(() =>
                            {
                                var open = Application.OpenForms.Cast<Form>().Where(f => f != Main && f.Visible && f.Modal).ToList();
                                open.ForEach(f => f.BeginInvoke(new Action(() => f.DialogResult = DialogResult.Cancel)));
                                if (open.Count == 0) Application.Exit();
                            });
                        }
                        catch (InvalidOperationException) { } // Main is gone
                }) { IsBackground = true }.Start();
            };
            Application.Run(Main);
            Interop2.CleanUp();
            Program.UserDatabase.Dispose(); // the process would end here: the next start opens users.db again
            if (failure != null)
                throw new Exception("script failed", failure);
            Assert.True(Main.IsDisposed);
        }

        public void Ui(Action a) { Main.Invoke(a); }
        public T Ui<T>(System.Func<T> f) { return (T)Main.Invoke(f); }
        public void Post(Action a) { Main.BeginInvoke(a); }

        public void Until(System.Func<bool> done, string what, int ms = 15000)
        {
            for (var end = DateTime.Now.AddMilliseconds(ms); !Ui(done); Thread.Sleep(20))
                Assert.True(DateTime.Now < end, "timed out waiting for " + what);
        }

        /// <summary>Waits for a shown form of this type name (MessageBoxForm for message boxes).</summary>
        public Form Dialog(string type, int ms = 15000)
        {
            Form form = null;
            Until(() => (form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.GetType().Name == type)) != null, type, ms);
            return form;
        }

        /// <summary>Clicks the dialog's button of this text (on the dialog's own thread) and waits for it to close and its loop to end.</summary>
        public void Click(Form form, string button)
        {
            form.BeginInvoke(new Action(() => All(form).OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick()));
            Until(() => (form.IsDisposed || !form.Visible) && !form.Modal, button + " closes " + form.GetType().Name);
        }

        public static Control[] All(Control c)
        {
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x))).ToArray();
        }

        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        /// <summary>Makes this user the signed-in one.</summary>
        public void SignIn(string user) { Ui(() => Program.User = Program.UserDatabase.GetUser(user)); }

        /// <summary>Sends the instruction to the device and returns its answer.</summary>
        public static T Device<T>(CqsDeviceModel model, Instruction read)
        {
            Assert.Equal(ProcessError.None, model.Connection.Process(read));
            return (T)read.Tag;
        }

        /// <summary>CQS Device › Add Device as admin: connect dialog, Ethernet, 127.0.0.1 and the port.</summary>
        public CqsDeviceModel AddDevice(int port)
        {
            SignIn("admin");
            Handler("OnAddDevice");
            Click(Dialog("FormConnectOption"), "OK");
            EnterAddress(port);
            return Ui(() => Main.CurrentModel);
        }

        /// <summary>Answers the IP address dialog with 127.0.0.1 and the port.</summary>
        public void EnterAddress(int port)
        {
            var tcp = Dialog("TcpIPControl");
            Ui(() =>
            {
                All(tcp).OfType<TextBox>().First().Text = "127.0.0.1";
                All(tcp).OfType<NumericUpDown>().First().Value = port;
            });
            Click(tcp, "OK");
        }

        /// <summary>AddDevice, then waits until the device is connected and its channel settings are read.</summary>
        public CqsDeviceModel Connect(int port)
        {
            var model = AddDevice(port);
            Until(() => model.Connected && model.Channels.All(c => c.Memory.ChannelSettings != null), "connected");
            return model;
        }

        /// <summary>Calls a FormMain event handler as its menu item would (posted: it may open a modal dialog).</summary>
        public void Handler(string name, object sender = null)
        {
            Post(() => Main.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Invoke(Main, new object[] { sender, EventArgs.Empty }));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _dataBefore);
            ResourceManager.Singleton = _textsBefore;
            CfmOps.Control = _controlBefore;
            if (Directory.Exists(Data))
                Directory.Delete(Data, true);
        }
    }
}
