using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Talrenix.Cqs.Library;
using Talrenix.Utilities;
using Xunit;

namespace CQSView.Tests.CQSView
{
    public class StartupTests
    {
        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        [Fact]
        public void StartsSignedInAsOperatorAndExitsFromTheFileMenu()
        {
            // The program's data folder (users.db, app.config, device settings) goes to a folder of this test.
            string data = Path.Combine(Path.GetTempPath(), "cqsview-" + Guid.NewGuid().ToString("N"));
            string dataBefore = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            ResourceManager textsBefore = ResourceManager.Singleton;
            Control controlBefore = CfmOps.Control;
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", data);
            try
            {
                // Initialize looks for language.db beside the running exe, which here is the test host:
                // the texts come from the one the build writes beside CQSView.exe.
                ResourceManager.Singleton = new DbResourceManager(Path.GetFullPath(Path.Combine(
                    Path.GetDirectoryName(new Uri(typeof(StartupTests).Assembly.CodeBase).LocalPath), "..", "..", "..", "002_CQSView", "bin", "Debug", "language.db")));

                // The one-instance mutex belongs to the thread that first touched Program (maybe another test's).
                typeof(Program).GetField("_mutexInstance", BindingFlags.Static | BindingFlags.NonPublic)
                    .SetValue(null, new System.Threading.Mutex(true, "CQSView-" + Guid.NewGuid().ToString("N")));
                var initialize = typeof(Program).GetMethod("Initialize", BindingFlags.Static | BindingFlags.NonPublic);
                Assert.True((bool)initialize.Invoke(null, new object[] { new string[0] }));
                Assert.StartsWith(data, CqsRegistry.DirPath);

                string userText = null, fileMenu = null;
                Program.FormMain.Shown += delegate
                {
                    Program.FormMain.BeginInvoke(new MethodInvoker(() =>
                    {
                        userText = Field<ToolStripStatusLabel>(Program.FormMain, "_tsUserLabel").Text;
                        fileMenu = Field<ToolStripMenuItem>(Program.FormMain, "_tsSystem").Text;

                        // Exit needs the Connection right, which the operator lacks.
                        Program.User = Program.UserDatabase.GetUser("admin");
                        Field<ToolStripMenuItem>(Program.FormMain, "_tsSystemExit").PerformClick();
                    }));
                };
                Application.Run(Program.FormMain);
                Interop2.CleanUp();

                Assert.Equal("Current User: operator", userText);
                Assert.Equal("File", fileMenu);
                Assert.True(Program.FormMain.IsDisposed);
                Assert.True(File.Exists(CqsRegistry.DirPath + "app.config"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataBefore);
                ResourceManager.Singleton = textsBefore;
                CfmOps.Control = controlBefore;
            }
        }
    }
}
