/*
 * Builds the main window as the program's start-up does, with its own data folder, language
 * database, settings forms, user database, settings and idle timer, and restores every replaced
 * static in Dispose. A WinForms timer answers whatever dialog is on top. Message boxes are
 * recorded in _messages and answered Yes, or No while _no is set; any other form goes to _onForm,
 * which each test sets to act as the user. Tests click FormMain's menu items, read its fields by
 * reflection and often call Restart to check what was stored. Sign-in, idle sign-out, password
 * change, user management, options, the auto-log purge, language, About, exit rights and a tool
 * launch are covered.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Talrenix.Cqs.Library;
using Talrenix.PcControls;
using Talrenix.Utilities;
using Xunit;

namespace CQSView.Tests.Security
{
    // Security, options, language and the program's own jobs on a FormMain set up as Program.Initialize does it,
    // with the data folder (users.db, app.config) in a folder of the test. Dialogs are answered by a timer: the
    // newest open form is handed to Answer, message boxes get Yes/OK (No while _no is set).
    public class SecurityJobsTests : IDisposable
    {
        /// <summary>
        /// Test data folder, deleted with all its contents in Dispose.
        /// </summary>
        private readonly string _data = Path.Combine(Path.GetTempPath(), "cqs-j14-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Value before the test, restored in Dispose; a null value removes the variable again.
        /// </summary>
        private readonly string _dataBefore = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        private readonly ResourceManager _rm = ResourceManager.Singleton;
        private readonly System.Globalization.CultureInfo _culture = ResourceManager.CultureInfo;
        /// <summary>
        /// A WinForms timer, so OnAnswer runs on the UI thread between messages.
        /// </summary>
        private readonly Timer _answer = new Timer { Interval = 50 };
        /// <summary>
        /// Message box texts in the order they were answered; tests compare the whole list.
        /// </summary>
        private readonly List<string> _messages = new List<string>();
        private readonly FormMain _main;
        /// <summary>
        /// Does nothing by default; tests that open their own dialogs replace it.
        /// </summary>
        private Action<Form> _onForm = f => { };
        /// <summary>
        /// _no picks the No button; _busy is set while an answer is queued, so the timer does not
        /// queue a second one for the same form.
        /// </summary>
        private bool _no, _busy;

        public SecurityJobsTests()
        {
            // Changed before any program object is created, and reset in Dispose.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _data);
            // The same DbResourceManager goes into all four static holders; it reads the language
            // database of the program's debug build, found relative to the test assembly's folder.
            Program.RM = CfmOps.RM = Messages.RM = ResourceManager.Singleton = new DbResourceManager(Path.GetFullPath(Path.Combine(
                Path.GetDirectoryName(new Uri(GetType().Assembly.CodeBase).LocalPath), "..", "..", "..", "002_CQSView", "bin", "Debug", "language.db")));
            Program.RM.RedirectEmpty = true;
            Program.SettingsForm = new SettingsForm();
            Program.MachConfigForm = new MachConfigForm();
            Program.UserDatabase = new CfmUserDatabase(CqsRegistry.DirPath + "users.db");
            Program.Settings = new GlobalSettings { AutoLogFolderPath = Path.Combine(_data, "auto") };
            // Interval from the default settings; the idle test shortens it.
            Program.IdleTimer = new System.Timers.Timer(Program.Settings.AutoSignOutInterval);
            // Hooks the private Program.OnIdleTick to Elapsed through reflection, so an elapsed
            // interval runs Program's own handler.
            Program.IdleTimer.Elapsed += (System.Timers.ElapsedEventHandler)Delegate.CreateDelegate(typeof(System.Timers.ElapsedEventHandler),
                typeof(Program).GetMethod("OnIdleTick", BindingFlags.Static | BindingFlags.NonPublic));
            Program.FormMain = _main = new FormMain();
            // Reading Handle creates the main window's handle so calls can be marshalled to it
            // before it is shown; ToString only turns the read into a statement.
            _main.Handle.ToString();
            // Tests start signed in as operator unless they set Program.User themselves.
            Program.User = Program.UserDatabase.GetUser("operator");
            _answer.Tick += OnAnswer;
            _answer.Start();
        }

        /// <summary>
        /// Undoes the constructor: timers and forms first, then the statics, including the private
        /// _user cleared through reflection, then the resource managers, culture and environment
        /// variable, and last the data folder.
        /// </summary>
        public void Dispose()
        {
            _answer.Dispose();
            Program.IdleTimer.Dispose();
            _main.Dispose();
            Program.SettingsForm.Dispose();
            Program.MachConfigForm.Dispose();
            Program.UserDatabase.Dispose();
            Program.IdleTimer = null; Program.FormMain = null; Program.UserDatabase = null; Program.Settings = null;
            Program.SettingsForm = null; Program.MachConfigForm = null;
            typeof(Program).GetField("_user", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            Program.RM = CfmOps.RM = Messages.RM = ResourceManager.Singleton = _rm;
            ResourceManager.CultureInfo = _culture;
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _dataBefore);
            Directory.Delete(_data, true);
        }

        private void OnAnswer(object sender, EventArgs e)
        {
            // Takes the newest visible form other than the main window; nothing happens while an
            // earlier answer is still queued.
            var f = Application.OpenForms.Cast<Form>().LastOrDefault(o => o.Visible && o != _main);
            if (f == null || _busy) return;
            _busy = true;
            // The answer runs later through BeginInvoke, so the timer tick returns first.
            f.BeginInvoke(new MethodInvoker(() =>
            {
                // Cleared before answering because a click may open a modal dialog whose loop
                // keeps this callback from returning; the timer can then answer that nested dialog
                // too.
                _busy = false;
                if (f.GetType().Name != "MessageBoxForm") { _onForm(f); return; }
                // Text and buttons are private fields of the message box form, read by reflection;
                // unused button slots are null and are dropped.
                _messages.Add(Field<string>(f, "msgbox_text"));
                var buttons = Field<Button[]>(f, "buttons").Where(b => b != null).ToList();
                (buttons.FirstOrDefault(b => b.Text == (_no ? "No" : "Yes")) ?? buttons.First()).PerformClick();
            }));
        }

        private static T Field<T>(object o, string name)
        {
            // Walks up the base types because GetField does not return private fields declared on
            // a base class; the first match wins, and if none matches, MissingFieldException is
            // thrown.
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                var fi = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (fi != null) return (T)fi.GetValue(o);
            }
            throw new MissingFieldException(name);
        }

        // What a user types into a text box: the text, then leaving the box (Validated).
        private static void Type(TextBox box, string text)
        {
            box.Text = text;
            // Raises Validated through the protected OnValidated, as leaving the box would, since
            // setting Text alone does not.
            typeof(Control).GetMethod("OnValidated", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, new object[] { EventArgs.Empty });
        }

        private void Click(string menuItem)
        {
            Field<ToolStripMenuItem>(_main, menuItem).PerformClick();
        }

        // users.db and app.config as the next start of the program reads them.
        private static void Restart()
        {
            // Closes the database, opens the file again and loads new settings, so the asserts see
            // only what was stored.
            Program.UserDatabase.Dispose();
            Program.UserDatabase = new CfmUserDatabase(CqsRegistry.DirPath + "users.db");
            Program.Settings = new GlobalSettings();
            Program.Settings.Reload();
        }

        private string UserLabel
        {
            get { return Field<ToolStripStatusLabel>(_main, "_tsUserLabel").Text; }
        }

        // Jobs 56, 57, find 1: a wrong password, or the right one in other letter case, keeps the login form open with
        // the incorrect-login message; the right one signs admin in and shows admin's menus; Sign Out returns to operator.
        [Fact]
        public void SignInWithLoginFormAndSignOut()
        {
            // One password per showing of the login form; the queue must be empty afterwards, so
            // three tries are expected.
            var passwords = new Queue<string>(new[] { "wrong", "CQSADMIN", "cqsadmin" });
            _onForm = f =>
            {
                Field<TextBox>(f, "_txtUsername").Text = "admin";
                Field<TextBox>(f, "_txtPassword").Text = passwords.Dequeue();
                ((Button)f.AcceptButton).PerformClick();
            };
            // All answering happens inside this click; the asserts below run once it returns.
            Click("_tsSecuritySignIn");

            // Two refusals, the second for the password in capitals, then a sign-in as admin.
            Assert.Empty(passwords);
            Assert.Equal(new[] { "Incorrect user name or password.", "Incorrect user name or password." }, _messages);
            Assert.Equal("Current User: admin", UserLabel);
            Assert.True(Field<ToolStripMenuItem>(_main, "_tsSecurityManager").Enabled);
            Assert.True(Field<ToolStripMenuItem>(_main, "_tsDeleteFirmware").Available);

            Click("_tsSecuritySignOut");
            Assert.Equal("Current User: operator", UserLabel);
            Assert.False(Field<ToolStripMenuItem>(_main, "_tsSecurityManager").Enabled);
            Assert.False(Field<ToolStripMenuItem>(_main, "_tsDeleteFirmware").Available);
        }

        // Job 8: the idle timer, started by an authorization check, signs the user out after its interval.
        [Fact]
        public void IdleTimerSignsOut()
        {
            Assert.True(Program.SignInHandler("maintenance", "cqsmaint"));
            // A short interval so the wait below ends quickly; CheckAuthorization on a right that
            // maintenance holds starts the timer.
            Program.IdleTimer.Interval = 200;
            Assert.True(Program.CheckAuthorization(Program.User.Configuration));

            var until = DateTime.Now.AddSeconds(10);
            // Pumps messages for up to 10 s until the idle handler has put operator back.
            while (Program.User.Username != "operator" && DateTime.Now < until)
                Application.DoEvents();
            Assert.Equal("Current User: operator", UserLabel);
        }

        // Job 58: Change Password refuses new passwords that differ, then stores the new one in users.db.
        [Fact]
        public void ChangePasswordRefusesMismatchAndHolds()
        {
            Assert.True(Program.SignInHandler("maintenance", "cqsmaint"));
            // The first confirmation differs from the new password and is refused with one
            // message; the second matches and is stored.
            var confirms = new Queue<string>(new[] { "other", "n3w" });
            _onForm = f =>
            {
                Field<TextBox>(f, "_txtOld").Text = "cqsmaint";
                Field<TextBox>(f, "_txtNew").Text = "n3w";
                Field<TextBox>(f, "_txtConfirm").Text = confirms.Dequeue();
                ((Button)f.AcceptButton).PerformClick();
            };
            Click("_tsSecurityChangePassword");

            Assert.Empty(confirms);
            Assert.Equal("The new passwords do not match.", _messages.Single());
            Restart();
            Assert.Equal("n3w", Program.UserDatabase.GetUser("maintenance").Password);
        }

        // Jobs 59-61: admin adds a user with rights (an existing name is refused), edits the rights and password,
        // removes another user (admin cannot be removed); users.db holds the changes and the new user's rights
        // decide what CheckAuthorization allows.
        [Fact]
        public void UserManagerAddsEditsAndRemovesUsers()
        {
            Program.User = Program.UserDatabase.GetUser("admin");
            // Three adds: anna; maintenance, which exists and is refused; and bob.
            var names = new Queue<string>(new[] { "anna", "maintenance", "bob" });
            _onForm = f =>
            {
                var edit = f as UserEditForm;
                if (edit != null)
                {
                    var up = Field<UserPrivileges>(edit, "_up");
                    Type(Field<TextBox>(up, "txtUsername"), names.Dequeue());
                    Type(Field<TextBox>(up, "txtPassword"), "pw");
                    Field<CheckBox>(up, "chkCounters").CheckState = CheckState.Checked;
                    Field<Button>(edit, "_btnOK").PerformClick();
                    return;
                }
                // The user manager dialog: three adds, removal of the first row, removal of bob,
                // then an edit of anna's rights and password.
                var list = Field<ListView>(f, "_listview");
                Field<Button>(f, "_btnAdd").PerformClick();
                Field<Button>(f, "_btnAdd").PerformClick();
                Field<Button>(f, "_btnAdd").PerformClick();
                // The expected messages show that the first row is admin: the removal is
                // confirmed, then refused.
                list.Items[0].Selected = true;
                Field<Button>(f, "_btnRemove").PerformClick();
                list.Items.Cast<ListViewItem>().Single(i => i.Text == "bob").Selected = true;
                Field<Button>(f, "_btnRemove").PerformClick();
                list.Items.Cast<ListViewItem>().Single(i => i.Text == "anna").Selected = true;
                Field<Button>(f, "_btnEdit").PerformClick();
                var details = Field<UserPrivileges>(f, "_usercontrol");
                Field<CheckBox>(details, "chkRealtime").CheckState = CheckState.Checked;
                Type(Field<TextBox>(details, "txtPassword"), "newpw");
                Field<Button>(f, "_btnEditApply").PerformClick();
                Field<Button>(f, "_btnClose").PerformClick();
            };
            Click("_tsSecurityManager");

            // Messages in order: the duplicate name, the confirmation and the refusal for admin,
            // then the confirmation for bob.
            Assert.Equal(new[] { "A user of this name already exists.", "Remove this user?", "The admin user cannot be removed.", "Remove this user?" },
                _messages);
            Restart();
            Assert.Equal(new[] { "admin", "anna", "maintenance", "operator" }, Program.UserDatabase.GetUsers().OrderBy(u => u));
            var anna = Program.UserDatabase.GetUser("anna");
            Assert.Equal("newpw", anna.Password);
            // anna keeps the Counters right given on add, gains Realtime from the edit and has no
            // Configuration.
            Assert.Equal(new[] { true, true, false }, new[] { anna.Counters, anna.Realtime, anna.Configuration });

            Assert.True(Program.SignInHandler("anna", "newpw"));
            Assert.True(Program.CheckAuthorization(Program.User.Counters));
            // With No chosen, the offer to sign in as another user is declined, so the check
            // fails.
            _no = true;
            Assert.False(Program.CheckAuthorization(Program.User.Configuration));
        }

        // Jobs 60, 61, finds 8, 9: an edit that tries a new user name (where the box takes input) keeps the rights
        // it applies and the password it leaves alone, and after a remove the rows still name the database's users.
        [Fact]
        public void UserManagerRowsStayWithTheirUsersAfterAnEdit()
        {
            Program.User = Program.UserDatabase.GetUser("admin");
            List<string> rows = null, users = null;
            _onForm = f =>
            {
                var list = Field<ListView>(f, "_listview");
                var details = Field<UserPrivileges>(f, "_usercontrol");
                list.Items.Cast<ListViewItem>().Single(i => i.Text == "maintenance").Selected = true;
                Field<Button>(f, "_btnEdit").PerformClick();
                var name = Field<TextBox>(details, "txtUsername");
                // Types a new name only where the box takes input; either way, the rows must keep
                // matching the users.
                if (name.Enabled && !name.ReadOnly) Type(name, "service");
                Field<CheckBox>(details, "chkProfiler").CheckState = CheckState.Unchecked;
                var password = Field<TextBox>(details, "txtPassword");
                Type(password, password.Text); // find 9: focus passes the password box, nothing typed
                Field<Button>(f, "_btnEditApply").PerformClick();
                // Remove right after Apply, answered Yes; rows and the database's users are
                // captured before Close.
                Field<Button>(f, "_btnRemove").PerformClick();
                rows = list.Items.Cast<ListViewItem>().Select(i => i.Text).ToList();
                users = Program.UserDatabase.Users.Select(u => u.Username).ToList();
                Field<Button>(f, "_btnClose").PerformClick();
            };
            Click("_tsSecurityManager");

            // The row texts, in order, must equal the database's user names at that moment.
            Assert.Equal(users, rows);
            Restart();
            Assert.False(Program.UserDatabase.GetUser("maintenance").Profiler);
            // The password must survive an edit that only passed through its box.
            Assert.Equal("cqsmaint", Program.UserDatabase.GetUser("maintenance").Password);
        }

        // Job 62: each program option is saved to app.config and read back at the next start.
        [Fact]
        public void ProgramOptionsSavedAndReadBack()
        {
            Program.User = Program.UserDatabase.GetUser("admin");
            _onForm = f =>
            {
                Field<TextBox>(f, "_txtDefaultUnitName").Text = "Unit";
                Field<NumericUpDown>(f, "_numAutoSignOut").Value = 120;
                Field<NumericUpDown>(f, "_numGrossChgLimits").Value = 25;
                Field<NumericUpDown>(f, "_numDaysDelete").Value = 30;
                Field<CheckBox>(f, "_chkHidePopupBorder").CheckState = CheckState.Checked;
                Field<CheckBox>(f, "_chkMinimizeToTray").CheckState = CheckState.Checked;
                Field<TextBox>(f, "_txtPopupWidth").Text = "400";
                Field<Button>(f, "_btnApply").PerformClick();
            };
            Click("_tsOptionsProgram");

            // A single message: at least one option needs a restart.
            Assert.Equal("You must restart the application for this setting to take effect.", _messages.Single());
            // The 120 entered is applied at once as 120000 ms on the idle timer, and 120000 is
            // what is stored.
            Assert.Equal(120000d, Program.IdleTimer.Interval);
            Restart();
            var o = Program.Settings;
            Assert.Equal(new object[] { "Unit", 120000, 25, 30, true, true, 400 },
                new object[] { o.DefaultUnitName, o.AutoSignOutInterval, o.UserGrossChgLimits, o.BackgroundLogHistorDays, o.HidePopupBorder, o.MinimizeToSystemTray, o.SinglePopupWindowSize.Width });
        }

        // Job 9, find 6: the purge removes *.cqs files older than the option's days, in sub-folders too, and empty folders.
        [Fact]
        public void PurgeRemovesOldAutoLogFiles()
        {
            string dir = Program.Settings.AutoLogFolderPath;
            Program.Settings.BackgroundLogHistorDays = 30;
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            Directory.CreateDirectory(Path.Combine(dir, "empty"));
            // Each item is a relative path and an age in days, split at the colon; an age of 40 is
            // past the 30-day limit, and 1 is not.
            foreach (var file in new[] { "old.cqs:40", "new.cqs:1", "old.txt:40", "sub/new.cqs:1", "sub/old.cqs:40", "sub/old.txt:40" })
            {
                string path = Path.Combine(dir, file.Split(':')[0]);
                File.WriteAllText(path, "");
                File.SetLastWriteTime(path, DateTime.Now.AddDays(-int.Parse(file.Split(':')[1])));
            }
            // Runs the purge at once on the folder built above.
            _main.LoggerTimeCheck();

            // Only the old .cqs files go: young ones and every .txt stay, both at the top and in
            // sub, and sub stays because files remain in it.
            Assert.Equal(new[] { "new.cqs", "old.txt", "sub/new.cqs", "sub/old.txt" },
                Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Select(p => p.Substring(dir.Length + 1)).OrderBy(p => p));
            // The folder that was empty from the start is removed.
            Assert.False(Directory.Exists(Path.Combine(dir, "empty")));
        }

        // Job 63: Tools > Language lists the languages of the language database and switches the texts.
        [Fact]
        public void LanguageMenuSwitchesTexts()
        {
            string src = Path.Combine(_data, "lang");
            Directory.CreateDirectory(src);
            File.WriteAllText(Path.Combine(src, "en.txt"), "CQS_Tools=Tools\n");
            File.WriteAllText(Path.Combine(src, "de.txt"), "CQS_Tools=Werkzeuge\n");
            // Builds language.db in the data folder from the two text files, each mapping
            // CQS_Tools to its language's text.
            DbResourceManager.GenerateLanguageDatabase(_data + Path.DirectorySeparatorChar, "language", "1", 0, new[] { src });
            Program.RM = new DbResourceManager(Path.Combine(_data, "language.db"));
            // Runs the form's private Load handler again so the language menu is rebuilt from the
            // new database.
            typeof(FormMain).GetMethod("FormMain_Load", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_main, new object[] { null, null });

            var items = Field<ToolStripMenuItem>(_main, "_tsViewLanguage").DropDownItems.Cast<ToolStripMenuItem>().ToList();
            Assert.Equal(new[] { "Deutsch", "English" }, items.Select(i => i.Text).OrderBy(t => t));
            Assert.Equal("Tools", Field<ToolStripMenuItem>(_main, "_tsTools").Text);
            items.Single(i => i.Text == "Deutsch").PerformClick();
            Assert.Equal("Werkzeuge", Field<ToolStripMenuItem>(_main, "_tsTools").Text);
        }

        // Job 67: Help > About shows the product and its version.
        [Fact]
        public void AboutShowsProductAndVersion()
        {
            var texts = new List<string>();
            _onForm = f =>
            {
                // Collects the text of every control in tab order, stopping when GetNextControl
                // returns null after the last one, then closes with the accept button.
                for (var c = f.GetNextControl(f, true); c != null; c = f.GetNextControl(c, true)) texts.Add(c.Text);
                ((Button)f.AcceptButton).PerformClick();
            };
            Click("_tsHelpAbout");
            Assert.Contains(Application.ProductName, texts);
            Assert.Contains("Version: " + Application.ProductVersion, texts);
        }

        // Job 68: closing asks for the Connection right; refused, the program stays open.
        [Fact]
        public void ExitWithoutConnectionRightIsRefused()
        {
            // No declines signing in as another user, so the exit stops there.
            _no = true;
            Click("_tsSystemExit");
            Assert.Equal("You are not authorized to do this. Sign in as another user?", _messages.Single());
            Assert.False(_main.IsDisposed);
        }

        // Job 68 from the tray menu: the close refused, the tray context does not end the program's loop. (Its
        // constructor reads Icon.ico beside the test host, which has none: the context is made with its fields as
        // the constructor sets them.)
        [Fact]
        public void TrayExitWithoutConnectionRightIsRefused()
        {
            _no = true;
            _main.Show();
            // GetUninitializedObject makes the object without running its constructor; the two
            // fields it needs are set by reflection below.
            var tray = (SysTrayContext)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(SysTrayContext));
            using (var icon = new NotifyIcon())
            {
                typeof(SysTrayContext).GetField("_trayIcon", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(tray, icon);
                typeof(SysTrayContext).GetField("_needDisposeMdi", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(tray, true);
                bool ended = false;
                // ThreadExit would signal that the tray context ended the program's loop; it must
                // not be raised.
                tray.ThreadExit += delegate { ended = true; };
                // Calls the private OnExit handler as the tray menu would, with a null sender.
                typeof(SysTrayContext).GetMethod("OnExit", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tray, new object[] { null, EventArgs.Empty });
                Assert.Equal("You are not authorized to do this. Sign in as another user?", _messages.Single());
                Assert.False(_main.IsDisposed || ended);
            }
        }

        // Job 65: Autogen Programmer (Autogen right) closes the devices and opens AutogenNET modally.
        [Fact]
        public void AutogenProgrammerOpensModally()
        {
            Program.User = Program.UserDatabase.GetUser("admin");
            string shown = null;
            // Records the type name of the form that opened and whether it was shown modally, then
            // closes it.
            _onForm = f => { shown = f.GetType().FullName + (f.Modal ? " modal" : ""); f.Close(); };
            Click("_tsToolsAutogen");
            Assert.Equal("AutogenNET.AutogenForm modal", shown);
        }
    }
}
