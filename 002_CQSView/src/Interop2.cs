/*
 * CQSView's side of the Interop2 interface for an outside program. Initilize creates the managers of
 * Talrenix.Cqs.Interop2 (each publishes itself under its ProgId) with delegates into this program;
 * the rest of CQSView reports to them through the static members here. Before Initilize, and after
 * CleanUp, every member does nothing. Calls from the outside program may come on any thread, so
 * whatever touches the forms runs on the main form's thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Talrenix.Cqs.Interop2;
using Talrenix.Cqs.Library;

using ResourceManager = Talrenix.Utilities.ResourceManager;

namespace CQSView
{
    static class Interop2
    {
        private static EventManager _events;
        private static DeviceManager _devices;
        private static PopupManager _popups;
        private static ProfileManager _profiles;
        private static LanguageManager _languages;
        private static Talrenix.Cqs.Interop2.UserManager _users;

        internal static void Initilize()
        {
            _events = new EventManager();
            _popups = new PopupManager();
            _devices = new DeviceManager(
                id => Program.Models.Find(m => m.Id == id),
                (id, ch) => OnUiThread(() => Program.FormMain.ShowAnalysisSetup(Program.Models.Find(m => m.Id == id).Channels[ch - 1])),
                () => Program.FormMain.BeginInvoke(new MethodInvoker(() =>
                {
                    // Under Mono a main form hidden from the taskbar (popup mode, tray) is not among the open
                    // forms, and Exit would end the program without its closing work; showing it there brings it back.
                    Program.FormMain.ShowInTaskbar = true;
                    Application.Exit();
                })),
                id => OnUiThread(() => Disconnect(Program.Models.Find(m => m.Id == id))),
                () => OnUiThread(() => Program.FormMain.WindowState),
                state => OnUiThread(() => Program.FormMain.WindowState = state));
            _profiles = new ProfileManager(
                path => { },
                (path, id, ch, autoCreate) => LoadProfile(path, id, ch, autoCreate),
                () => Program.Settings.ProfileFolder,
                path => Program.Settings.ProfileFolder = path);
            _languages = new LanguageManager(
                name => OnUiThread(() => Program.FormMain.TranslateTo(CultureInfo.GetCultureInfo(name))),
                () => ResourceManager.GetCultures(Program.RM).Select(c => c.Name).ToArray(),
                () => ResourceManager.CultureInfo.Name);
            _users = new Talrenix.Cqs.Interop2.UserManager(
                (name, permission) => SetPermission(name, permission),
                (x, y, useXY) => OnUiThread(() => ShowUserManager(x, y, useXY)),
                () => OnUiThread(() => { Program.FormMain.OnSecuritySignOut(null, EventArgs.Empty); return true; }),
                () => Program.UserDatabase.GetUsers(),
                name => SetUser(name, null),
                (name, permission) => SetUser(name, permission),
                PermissionTranslation,
                GetPermission);
        }

        /// <summary>
        /// Revokes and disposes the managers.
        /// </summary>
        internal static void CleanUp()
        {
            foreach (IDisposable manager in new IDisposable[] { _users, _languages, _profiles, _popups, _devices, _events })
            {
                if (manager != null)
                    manager.Dispose();
            }
            _users = null; _languages = null; _profiles = null; _popups = null; _devices = null; _events = null;
        }

        /// <summary>
        /// Queues an event for the outside program; the message becomes its last error.
        /// </summary>
        internal static void TriggerEvent(EventCode code, string message)
        {
            if (_events != null)
                _events.TriggerEvent(code, 0, 0, message);
        }

        internal static void TriggerEvent(CqsDeviceModel model, EventCode code)
        {
            if (_events != null)
                _events.TriggerEvent(code, model.Id, 0, null);
        }

        /// <summary>
        /// Pushes the channel's results to the outside program's event handlers.
        /// </summary>
        internal static void AddChannel(CqsChannel channel)
        {
            if (_devices != null)
                _devices.AddChannel(channel);
        }

        internal static void AddPopup(Talrenix.PcControls.PopupForm popup, CqsChannel channel)
        {
            if (_popups != null)
                _popups.AddPopup(popup, channel.CqsModel.Id, channel.Number);
        }

        /// <summary>
        /// The profile the outside program loaded into the channel, or "".
        /// </summary>
        internal static string IsProfileLoaded(CqsChannel channel)
        {
            if (_profiles == null)
                return string.Empty;
            return ((IProfileManager)_profiles).GetLoadedProfile(channel.CqsModel.Id, channel.Number);
        }

        internal static DialogResult LoadProfileAnyways()
        {
            return MessageBox.Show(Program.RM.GetString("msg_LoadProfileAnyways"), Talrenix.PcControls.Messages.Name,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
        }

        private static T OnUiThread<T>(Talrenix.Utilities.Func<T> f)
        {
            return Program.FormMain.InvokeRequired ? (T)Program.FormMain.Invoke(f) : f();
        }

        private static void OnUiThread(MethodInvoker a)
        {
            if (Program.FormMain.InvokeRequired) Program.FormMain.Invoke(a);
            else a();
        }

        private static LoadProfileError LoadProfile(string path, int id, int channel, bool autoCreate)
        {
            var result = (LoadProfileError)AutoProfiler.LoadProfile(path, id, channel, autoCreate);
            var model = Program.Models.Find(m => m.Id == id);
            if ((result & ~LoadProfileError.AutoCreateDefaults) == LoadProfileError.None && model != null && channel >= 1 && channel <= model.ChannelCount)
                Program.FormMain.UpdateProfileName(model.Channels[channel - 1], System.IO.Path.GetFileNameWithoutExtension(path));
            return result;
        }

        // Disconnects the device as the toolbar's Disconnect does.
        private static bool Disconnect(CqsDeviceModel model)
        {
            if (model == null)
                return false;
            model.UserDisconnected = true;
            model.ConnectionArgs = null;
            model.Registry.AC.Enabled = true;
            model.StartConnPolling();
            return true;
        }

        private static void ShowUserManager(int x, int y, bool useXY)
        {
            using (var form = new UserManager(Program.UserDatabase))
            {
                if (useXY)
                {
                    form.StartPosition = FormStartPosition.Manual;
                    form.Location = new Point(x, y);
                }
                form.ShowDialog();
            }
        }

        // The user's privileges as UserPermission flags: CqsUser stores them in that order.
        private static UserPermission GetPermission(string name)
        {
            CqsUser user = Program.UserDatabase.GetUser(name);
            return user == null ? UserPermission.None : (UserPermission)int.Parse(user.GenerateString(), CultureInfo.InvariantCulture);
        }

        private static CqsUser WithPermission(CqsUser user, UserPermission permission)
        {
            return CqsUser.GenerateUser(new object[] { user.Username, user.Password, ((int)permission).ToString(CultureInfo.InvariantCulture) });
        }

        private static void SetPermission(string name, UserPermission permission)
        {
            CqsUser user = Program.UserDatabase.GetUser(name);
            if (user == null)
                return;
            Program.UserDatabase.QueueUpdate(WithPermission(user, permission));
            Program.UserDatabase.Commit();
        }

        /// <summary>
        /// Signs the user in, first giving him the permission when one is given.
        /// </summary>
        private static bool SetUser(string name, UserPermission? permission)
        {
            CqsUser user = Program.UserDatabase.GetUser(name);
            if (user == null)
                return false;
            if (permission.HasValue)
            {
                user = WithPermission(user, permission.Value);
                Program.UserDatabase.QueueUpdate(user);
                Program.UserDatabase.Commit();
            }
            OnUiThread(() => Program.User = user);
            TriggerEvent(EventCode.UserSignIn, "");
            return true;
        }

        private static Dictionary<UserPermission, string> PermissionTranslation()
        {
            var keys = new Dictionary<UserPermission, string>
            {
                { UserPermission.Configuration, "CQS_Configuration" }, { UserPermission.RealTime, "CQS_Realtime" },
                { UserPermission.ClearCounter, "CQS_ClearCounters" }, { UserPermission.Profiler, "CQS_PartManager" },
                { UserPermission.ResetDefaults, "CQS_ResetDefaults" }, { UserPermission.AddRemoveDevices, "CQS_AddRemoveDev" },
                { UserPermission.MovePopups, "CQS_MovePopups" }, { UserPermission.AccessAutogen, "CQS_Autogen" },
                { UserPermission.ProgramOptions, "CQS_ProgramOptions" }, { UserPermission.GrossChgLimit, "CQS_EditTolGraphic" },
                { UserPermission.RestoreSystemTray, "CQS_RestoreSystemTray" }
            };
            return keys.ToDictionary(k => k.Key, k => Program.RM.GetString(k.Value));
        }
    }
}
