/*
 * Entry point and shared static state for a Windows Forms tray application that watches CQS device
 * models. Main calls Initialize, which allows only one running instance through a named mutex plus
 * a file lock. It then shows a splash form that advances on each assembly load, picks a language
 * database, and builds the settings, user database, forms, idle timer and port-poller hooks.
 * Application.Run then drives a tray context until exit, and cleanup runs afterwards. The rest of
 * the class is static helpers shared by the forms: sign-in with idle sign-out, popup visibility,
 * channel naming, model and miniview lifetimes tied to Disposed events, log opening and age-based
 * cleanup, and a connection status box on its own thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Timers;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Collections;
using System.Globalization;
using System.Diagnostics;

using TalrenixForms = Talrenix.PcControls;

using Talrenix.Communications;
using Talrenix.Communications.Logging;
using Talrenix.Cqs.Library;
using Talrenix.Cqs.Interop2;
using Talrenix.Cqs.Controls;

using Talrenix.Imaging;
using Talrenix.Utilities;
using Talrenix.Cqs.Imaging;



namespace CQSView
{
	static class Program
	{
		/// The version of the application.
		public const string Version = "2.0.0.0";

		/// The default COM port speed for CQS sensors.
		internal const SerialBaudRate DefaultBaudRate = SerialBaudRate.CBR_115200;

        /// The serial ports found.
        internal static IList<String> _comports;
        /// <summary>
        /// Last USB device list reported by the port poller. OnPortsChanged replaces it as a whole,
        /// GenerateConnectOptions reads it, and it stays null until the poller first reports.
        /// </summary>
        internal static IList<FT_DeviceInfo> _usbports;

		/// The resource manager.
		public static ResourceManager RM;

		// Other
        private static SysTrayContext _sysTrayContext = null;
        /// <summary>
        /// These are set once in Initialize, and the helpers below dereference them directly, so
        /// the helpers must not run before Initialize completes.
        /// </summary>
        internal static FormMain FormMain;
        internal static CfmUserDatabase UserDatabase;
        internal static GlobalSettings Settings;
		internal static SettingsForm SettingsForm;
		internal static MachConfigForm MachConfigForm;

		internal static SplashForm SplashForm;
        
        /// <summary>
        /// The mutex is named after the product. Initialize still waits on it with a zero timeout
        /// and treats a false result as another running instance.
        /// </summary>
        static Mutex _mutexInstance = new Mutex(true, Application.ProductName);
        // Under Mono a named mutex holds within one process only: a lock on a file beside the settings, kept
        // while the program runs, holds across processes.
        static FileStream _instanceLock;
        
		/// <summary>
		/// Occurs when the port collection changes.
		/// </summary>
		internal static event MethodInvoker PortsChanged;

        /// <summary>
        /// Returns false only when another instance holds the mutex or the lock file; any other
        /// failure throws to Main's catch. The order matters: the splash is shown before the slow
        /// steps so OnAssemblyLoad can advance it, RM is set before any form is built, and Settings
        /// is reloaded before FormMain and the idle timer read it.
        /// </summary>
        private static bool Initialize(string[] args)
        {
            // The check short-circuits, so the lock file is touched only after the mutex wait
            // succeeds.
            if (!_mutexInstance.WaitOne(0, false) || !LockInstance())
            {
                MessageBox.Show("Another instance of the application is already running.", 
                    Application.ProductName, 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Error);
                
                _mutexInstance.Close();
                return false;
            }

            // Each assembly loaded while the splash is up advances it. The handler is removed when
            // the splash is disposed and again at exit.
            AppDomain.CurrentDomain.AssemblyLoad += OnAssemblyLoad;
            
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            
            SplashForm = new SplashForm();
            SplashForm.Disposed += SplashForm_Disposed;
            SplashForm.Show();

			// Create the resource manager
			Talrenix.Utilities.ResourceManager.CultureInfo = CultureInfo.GetCultureInfo(9);
			// There are two candidate language databases, one beside the executable and one in the
			// language subfolder. If neither exists, Singleton keeps its previous value and RM
			// takes that.
			String path = Path.Combine(Application.StartupPath, "language.db");
			String languageFolderPath = Path.Combine(Application.StartupPath, "language\\language.db");
            if (File.Exists(path) && File.Exists(languageFolderPath))
            {
                DateTime lastWrite = File.GetLastWriteTime(path);
                DateTime languageFolderLastWrite = File.GetLastWriteTime(languageFolderPath);

                // When both files exist, the newer one wins. On equal write times the comparison
                // is false, so the subfolder copy is used.
                if (lastWrite > languageFolderLastWrite) { Talrenix.Utilities.ResourceManager.Singleton = new DbResourceManager(path); }
                else { Talrenix.Utilities.ResourceManager.Singleton = new DbResourceManager(languageFolderPath); }
            }
            else if (File.Exists(languageFolderPath))
			    Talrenix.Utilities.ResourceManager.Singleton = new Talrenix.Utilities.DbResourceManager(languageFolderPath);
			else if (File.Exists(path))
				Talrenix.Utilities.ResourceManager.Singleton = new Talrenix.Utilities.DbResourceManager(path);
			RM = Talrenix.Utilities.ResourceManager.Singleton;

			// Other singletons
			Talrenix.PcControls.Messages.Name = "CQSView";
			Talrenix.PcControls.Messages.RM = RM;
			Talrenix.Cqs.Library.CfmOps.RM = RM;

            // The registry is initialized here because its Interop2 and Interface flags are read
            // further down and in InitializeNewModel.
            Talrenix.Cqs.Library.CqsViewRegistry.Initialize(args, Application.StartupPath);

            TalrenixForms.Firewall.AddToExceptionList(Application.ProductName);
			
			// Setup all forms
			SettingsForm = new SettingsForm(); SettingsForm.StartPosition = FormStartPosition.CenterParent;
			MachConfigForm = new MachConfigForm(); MachConfigForm.StartPosition = FormStartPosition.CenterParent;
            // The path is joined by plain concatenation, so the database sits inside DirPath only
            // when that value ends with a separator.
            UserDatabase = new CfmUserDatabase(CqsRegistry.DirPath + "users.db");
            
            Settings = new GlobalSettings();
            Settings.Reload();			
			
			//parse forseen arguments
			foreach (string arg in args)
			{
				// An argument that GenerateServerConnectEventArgs turns into connect arguments is
				// queued for auto-connect; any argument that yields null is ignored.
				var foundRelayArg = CommOps.GenerateServerConnectEventArgs(arg);
                if (foundRelayArg != null)
				{
					SocketRelayAutoConnectList.Add(foundRelayArg);
				}
			}

			// Go to English only for startup
			RM.RedirectEmpty = true;

			// Create the form
			FormMain = new FormMain();
			// FormMain is created after RedirectEmpty is set, so its first build runs with the
			// English-only redirect.
			FormMain.Shown += delegate
			{
				// Jump to system tray
                // Queued, so that the minimize comes after the resizes of the first show; the tray context's
                // resize handler then hides the window from the taskbar and shows the icon.
                if (Settings.StartInSystemTray)
                    FormMain.BeginInvoke(new MethodInvoker(() => FormMain.WindowState = FormWindowState.Minimized));
			};

            // Initialize the interop if interop is used
            if (CqsViewRegistry.Interop2)
                Interop2.Initilize();

			// User must be set after FormMain exists, because the User setter writes to
			// FormMain.User.
			CfmOps.Control = FormMain;
            User = UserDatabase.GetUser("operator");
            IdleTimer = new System.Timers.Timer();
            // The timer is only configured here; OnResetIdleTimer starts it. Elapsed is wired only
            // when interop is off, so with Interop2 the timer never signs the user out.
            IdleTimer.Interval = Settings.AutoSignOutInterval;
            if(!CqsViewRegistry.Interop2)
                IdleTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnIdleTick);

			// Port poller
			PortPoller.PortsChanged += OnPortsChanged;
            // The predicate returns true as soon as any model lacks connection arguments. It
            // returns false when every model has them or there are no models, and it holds the
            // Models lock while iterating.
            PortPoller.PredicateHandler += (() =>
            {
                foreach (CqsDeviceModel model in Program.GetAllDeviceModels())
                {
                    if (model.ConnectionArgs == null)
                        return true;
                }

                return false;
            });

            return true;
		}

        /// <summary>
        /// Opens or creates instance.lock in the registry folder and locks its first byte. The
        /// stream stays open in _instanceLock for the life of the process, so the lock is held
        /// until exit. An IOException, which is what a byte locked by another process raises,
        /// returns false; other exceptions reach Main's catch.
        /// </summary>
        private static bool LockInstance()
        {
            try
            {
                _instanceLock = new FileStream(CqsRegistry.DirPath + "instance.lock", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                _instanceLock.Lock(0, 1);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        /// <summary>
        /// Once the splash is gone there is nothing left to advance, so the assembly-load hook is
        /// dropped.
        /// </summary>
        static void SplashForm_Disposed(object sender, EventArgs e)
        {
            AppDomain.CurrentDomain.AssemblyLoad -= OnAssemblyLoad;
        }

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
            bool initialized = false;

            try
            {
			    // If Initialize throws, the full exception text is shown, initialized stays false,
			    // and control goes straight to cleanup.
			    initialized = Initialize( args );
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString() + "\n\nAn error occurred loading the program.  Please ensure you have proper privileges.", "CQSView", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if (initialized)
            {
                try
                {
                    _sysTrayContext = new SysTrayContext();
                    // This call blocks until the tray context ends the message loop.
                    Application.Run(_sysTrayContext);
                    _sysTrayContext.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "CQSView", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            // This cleanup runs on every path, including a refused or failed start.
            _mutexInstance.Close();

            // Fix for missing CQS with CQSNexus (finalized) resetting DLL pointer on exit
            Interop2.CleanUp();
            PortPoller.PortsChanged -= OnPortsChanged;
            AppDomain.CurrentDomain.AssemblyLoad -= OnAssemblyLoad;
		}

		/// <summary>
		/// Both lists are stored before PortsChanged is raised, so subscribers read the new values
		/// through _comports and _usbports.
		/// </summary>
		static void OnPortsChanged(IList<String> comports, IList<FT_DeviceInfo> usbports)
		{
			_comports = comports;
            _usbports = usbports;

			if (PortsChanged != null) { PortsChanged(); }

		}

		/// <summary>
		/// Stopping and then starting restarts the countdown from the full interval. It also starts
		/// the timer on first use.
		/// </summary>
		internal static void OnResetIdleTimer(object sender, EventArgs e)
		{
			IdleTimer.Stop();
			IdleTimer.Start();
		}


		/// <summary>
		/// System.Timers.Timer raises Elapsed on a thread-pool thread, so the sign-out is
		/// marshalled to FormMain with BeginInvoke. Stopping first keeps it from firing again until
		/// something resets it.
		/// </summary>
		static private void OnIdleTick(object sender, ElapsedEventArgs e)
		{
			IdleTimer.Stop();
            FormMain.BeginInvoke(new EventHandler(FormMain.OnSecuritySignOut));
		}

        static private void OnAssemblyLoad(object sender, AssemblyLoadEventArgs e)
        {
            if (SplashForm != null)
                SplashForm.Append();
        }

        /// <summary>
        /// Returns the display name of the channel.
        /// </summary>
        internal static string NameOf(CqsChannel channel)
        {
            // With no stored name the label is built from the model. For example, with default
            // unit name "Unit", model Id 3 and channel 2 of a two-channel model, this gives "Unit
            // 3 : C2"; a single-channel model gives "Unit 3".
            if (string.IsNullOrEmpty(channel.Registry.Name))
            {
                if (channel.CqsModel.ChannelCount == 1)
                    return string.Format("{0} {1}", Settings.DefaultUnitName, channel.CqsModel.Id);

                return string.Format("{0} {1} : C{2}", Settings.DefaultUnitName, channel.CqsModel.Id, channel.Number);
            }
            return channel.Registry.Name;
        }

        internal static void MakePretty(CqsChannel channel, bool islog)
        {
            foreach (Talrenix.Imaging.TrendGraph graph in channel.Trends)
            {
                // State is cast with as and then used without a null check, so every trend must
                // carry a CfmTrendGraphState.
                CfmTrendGraphState tgs = graph.State as CfmTrendGraphState;
                tgs.Parameters.TitleSpace = 4f;
                tgs.Parameters.SeperatorSpace = 10f;
                tgs.Parameters.OutterSpace = 50f;

                // Cursor hints are added only for live channels whose model allows configuration.
                // The editing flags set below apply to every graph.
                if (!islog && !channel.CqsModel.IsConfigDisabled)
                {
                    graph.MouseMove += delegate(object sender, MouseEventArgs e)
                    {
                        Control c = sender as Control;
                        // The hand area starts 20 pixels above the tolerance line and spans 20% of
                        // the width and height. For a 500x300 graph with the tolerance at 120, it
                        // covers x 0 to 99 and y 100 to 159; outside it, y from 31 to 119 gives
                        // the split cursor.
                        Rectangle toleranceArea = new Rectangle(0, tgs.Positions.TolerancePosition - 20, (int)(c.Width * 0.2f), (int)(c.Height * 0.2f));

                        if (toleranceArea.Contains(e.X, e.Y))
                            c.Cursor = Cursors.Hand;
                        else if (e.Y > c.Height / 10 && e.Y < c.Height * 4 / 10)
                            c.Cursor = Cursors.HSplit;
                        else
                            c.Cursor = Cursors.Default;
                    };
                    graph.MouseLeave += delegate(object sender, EventArgs e)
                    {
                        (sender as Control).Cursor = Cursors.Default;
                    };
                }

                graph.AutoFontSizeFactor = 50f;
                tgs.RotateTitle90 = true;
                tgs.EnableTolEdit = true;
                tgs.MeasureDrag = true;
            }
        }

        /// If a model is connected over Ethernet to this address, returns true; otherwise false.
        internal static bool IsIPAssigned(string ipAddress)
        {
            // The address is compared as text, and Models is iterated here without the lock that
            // GetAllDeviceModels takes.
            foreach (CqsDeviceModel model in Models)
            {
                if (model.ConnectionArgs != null
                    && model.ConnectionArgs.ConnectionType == ConnectionType.Ethernet
                    && model.ConnectionArgs.ConnectionInfo.IPAddress.ToString() == ipAddress)
                    return true;
            }
            return false;
        }

		/// If authorized, returns true; otherwise false.
		internal static bool CheckAuthorization(bool authorized)
		{
            // Every check counts as activity. When the caller is unauthorized and accepts the
            // prompt, a login dialog is shown, and the break limits the loop to one pass. After a
            // non-cancel login the check recurses with the signed-in user's permission at
            // PreviousGetIndex, so a user who still lacks it is prompted again.
            OnResetIdleTimer(null, null);

			if (!authorized && DialogResult.Yes == CqsMessages.Unauthorized() )
			{
				while (DialogResult.Cancel != ShowLoginDialog())
				{
					FormMain.SignedIn();
					authorized = CheckAuthorization(User.Get(CqsUser.PreviousGetIndex) );
					if (authorized)
					{
						// After a successful re-login, popup movability is reapplied from the new
						// user's MovePopups.
						IEnumerable<Form> popups = FindPopups();
						
						foreach (Form form in popups)
						{
							TalrenixForms.PopupForm popup = form as TalrenixForms.PopupForm;
							if (popup != null)
								popup.CanMove = User.MovePopups;
						}
					}

					break;
				}
			}
			return(authorized);
		}

		// Private functions

		static internal void StopPolling()
		{
			// Polling stops and the command bar changes only when no channel controls remain.
			if (FormMain.ChannelControls.Count == 0)
			{
				FormMain.EnableCommandBar(false, true, false);
				PortPoller.Stop();
			}
		}

        /// <summary>
        /// Popups are hidden and lose topmost while the modal login is up, so they cannot cover it.
        /// Afterwards every popup is made visible and topmost whatever the result, including ones
        /// that were hidden before.
        /// </summary>
        static internal DialogResult ShowLoginDialog()
        {
            using (TalrenixForms.LoginForm form = new TalrenixForms.LoginForm(false, new TalrenixForms.LoginEventHandler(SignInHandler), RM, Talrenix.Utilities.ResourceManager.CultureInfo))
            {
                SetAllPopupsTopMost(false);
                form.TopMost = true;
                DialogResult result = form.ShowDialog();
                SetAllPopupsTopMost(true);
                return result;
            }
        }

        static internal bool SignInHandler(string username, string password)
        {
            CqsUser user = UserDatabase.GetUser(username);
            // The password comparison is ordinal, so it is case-sensitive. An unknown user or a
            // mismatch shows the incorrect-login message and returns false.
            if (user != null && string.Equals(user.Password, password, StringComparison.Ordinal))
            {
                // On success the interop event is raised before User is replaced, and the User
                // setter pushes the new user to FormMain.
                if (CqsViewRegistry.Interop2)
                    Interop2.TriggerEvent(Talrenix.Cqs.Interop2.EventCode.UserSignIn, "");

                User = user;
                return true;
            }

            CqsMessages.IncorrectLogin();
            return false;
        }

		static internal IEnumerable<ChannelControl> GetAllChannelControls()
		{
			foreach( ChannelControl cc in FormMain.ChannelControls )
				yield return cc;
		}

        /// <summary>
        /// Because this is an iterator, the lock on Models is taken at the first MoveNext and
        /// released only when enumeration ends or the enumerator is disposed, which foreach does.
        /// </summary>
        static internal IEnumerable<CqsDeviceModel> GetAllDeviceModels()
        {
            lock (Models)
            {
                foreach (CqsDeviceModel model in Models)
                    yield return model;
            }
        }
        
        static internal void SetIcon(Form f, Bitmap bm)
        {
            // GetHicon creates an unmanaged icon handle that Icon.FromHandle does not take
            // ownership of. The Disposed handler therefore releases it through DestroyIcon.
            IntPtr hIcon = bm.GetHicon();
            f.Icon = Icon.FromHandle( hIcon );
            f.Disposed += delegate(object sender, EventArgs e) { DestroyIcon((sender as Form).Icon.Handle); };
        }


        static bool DestroyIcon(IntPtr hIcon) { return Stubs.User32.DestroyIcon(hIcon); }

		/// <summary>
		/// Show the name editor for this channel. 
		/// </summary>
		static internal void EditName(CqsChannel channel)
		{
			using (NameForm form = new NameForm( NameOf(channel)
				, CQSView.Properties.Resources.tick
				, CQSView.Properties.Resources.cross) )
			{
                SetIcon(form, CQSView.Properties.Resources.Tag_icon);

				// Only OK with a non-empty name renames the channel. The model registry is saved
				// once for each matching channel control, and that control's parent caption takes
				// the new name.
				if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK
					&& !String.IsNullOrEmpty(form.TheName) )
				{
					channel.Registry.Name = form.TheName;

					foreach (ChannelControl cc in GetAllChannelControls() )
					{
						if (cc.CqsChannel == channel)
						{
							cc.Parent.Text = form.TheName;
							channel.Registry.Name = form.TheName;
                            channel.CqsModel.Registry.Save();
						}
					}
				}
			}
		}


		static public void OnCallLogViewer(List<CqsLogEntry> entries, string logPath, LogHeader logHeader, FormWindowState windowState = FormWindowState.Normal)
		{
			// The log model is rebuilt when it has no channels.
			if (CfmOps.LogDeviceModel.ChannelCount == 0)
				CfmOps.LogDeviceModel = new CqsDeviceModel(0, true);

			LogViewForm formLog = new LogViewForm(CfmOps.LogDeviceModel, entries, logHeader, logPath);

			// The global record limit is split evenly over the channels: a MaxRecCount of 10000
			// with 4 channels gives 2500 each. A model with zero channels gives -1.
			formLog.MaxRecCount = CfmOps.LogDeviceModel.ChannelCount > 0 ? (CfmOps.MaxRecCount / CfmOps.LogDeviceModel.ChannelCount) : -1;
			
            formLog.LoadLog(CfmOps.LogChannelsFound, logPath, logHeader);
			formLog.WindowState = windowState;
			formLog.Show();
		}

		static internal bool LogOpen(string useThisPath = null, bool isAutoLog = false)
		{
			bool opened = false;
            string strInitialPath = string.Empty;
            // A non-blank explicit path wins; otherwise the start folder is the log folder or the
            // auto-log folder, depending on isAutoLog.
            if (string.IsNullOrWhiteSpace(useThisPath))
            {
                if (!isAutoLog)
                    strInitialPath = Settings.LogFolderPath;
                else
                    strInitialPath = Settings.AutoLogFolderPath;
            }
            else
            {
                strInitialPath = useThisPath;
            }

            OpenFileDialog.InitialDirectory = strInitialPath;
            // The shared dialog keeps its last FileName between calls, so it is cleared here to
            // avoid preselecting a previous file.
            OpenFileDialog.FileName = "";
            
            if (OpenFileDialog.ShowDialog() == DialogResult.OK)
			{
                string path = OpenFileDialog.FileName;

                // The record count is reset to 2000 before each opened log.
                CurNumRecs = 2000;
				CfmOps.LogOpen(FormMain, OpenFileDialog.FileName);
                // The chosen file's folder is remembered in the Prev setting that matches the log
                // kind.
                if (!isAutoLog)
                    Settings.PrevLogFolderPath = System.IO.Path.GetDirectoryName(path);
                else
                    Settings.PrevAutoLogFolderPath = System.IO.Path.GetDirectoryName(path);

				opened = true;
			}
			return opened;
		}

		static internal void SetAllPopupsTopMost(bool showTopMost) 
		{
			foreach (Form popup in FindPopups())
			{
				// Visibility follows the topmost flag, so false hides every popup and true shows
				// every popup.
				popup.Visible = showTopMost;
				popup.TopMost = showTopMost;

				if (showTopMost)
					popup.BringToFront();
				else
					popup.SendToBack();
			}
		}

		/// <summary>
		/// Only channel controls that currently have a popup contribute. The sequence is lazy, so
		/// it reflects the controls present when it is enumerated.
		/// </summary>
		internal static IEnumerable<Form> FindPopups()
		{
			foreach( ChannelControl cc in GetAllChannelControls() )
				if (cc.PopupForm != null)
					yield return cc.PopupForm;
		}

        static internal MiniView InitializeNewMiniview(CqsChannel channel)
        {
            MiniView mv = new MiniView(channel);
            // When the channel is disposed, the first miniview showing it is disposed too.
            // Returning right after Dispose matters, because the Disposed handler below removes
            // that miniview from Miniviews, and continuing the foreach over the changed list would
            // throw.
            channel.Disposed += delegate(object sender, EventArgs e)
            {
                CqsChannel target = sender as CqsChannel;
                foreach (MiniView miniview in Miniviews)
                {
                    if (miniview.CqsChannel == target)
                    {
                        miniview.Dispose();
                        return;
                    }
                }
            };

            mv.Disposed += delegate(object sender, EventArgs e)
            {
                MiniView miniview = sender as MiniView;
                Miniviews.Remove(miniview);
            };
            
            mv.Expanded += delegate(object sender, EventArgs e) { FormMain.OnMiniViewExpanded(sender, e); };

            // The miniview is registered only after its handlers are attached, so its removal from
            // Miniviews is always tied to disposal.
            Miniviews.Add(mv);
            return mv;
        }

		static internal void ShowAllPopups(bool show) { ShowAllPopups(show, false); }

    /// <summary>
    /// Each channel's popup is shown or hidden through FormMain, passing save through unchanged.
    /// </summary>
    static internal void ShowAllPopups(bool show, bool save)
    { foreach (ChannelControl cc in GetAllChannelControls())
        FormMain.ShowPopup(cc, show, save); }

        internal static void OpenCQSView()
        {
            // The tray context is null until Main creates it, so calls made earlier do nothing.
            if(_sysTrayContext != null)
                _sysTrayContext.OpenCQSView();
        }

        /// <summary>
        /// Removes files and folders older than specific date.
        /// </summary>
        /// <param name="folderPath">
        /// String containing path to the folder which is to be evaluated.
        /// </param>
        /// <param name="daysOld">
        /// If matching files in the folder are older than this number of days they will be deleted. Empty subfolders are deleted.
        /// </param>
        /// <param name="fileFilter">
        /// Search pattern of the files to evaluate.
        /// </param>
        public static void ClearFilesByDate(string folderPath, int daysOld, string fileFilter)
        {
            // Any failure, such as a file that cannot be deleted, silently ends the sweep at that
            // point; files already deleted stay deleted.
            try
            {
                if (Directory.Exists(folderPath))
                {
                    var dir = new DirectoryInfo(folderPath);
                    ClearFolder(dir, daysOld, fileFilter);
                }
            }
            catch { }
        }

        public static void ClearBackgroundHistoryByDate()
        {
            try
            {
                if (Directory.Exists(Settings.AutoLogFolderPath))
                {
                    var dir = new DirectoryInfo(Settings.AutoLogFolderPath);
                    // The background history uses ClearFolder's default pattern, so only .cqs
                    // files are aged out.
                    ClearFolder(dir, Settings.BackgroundLogHistorDays);
                }
            }
            catch { }
        }

        /// <summary>
        /// Deletes matching files whose last write is more than daysOld days ago: with 30, a file
        /// written 30.5 days ago goes and one written 29 days ago stays. Subfolders are cleared
        /// first and then removed only if they hold no files of any kind and no folders.
        /// </summary>
        static private void ClearFolder(DirectoryInfo dir, int daysOld = 0, string fileFilter = "*.cqs")
        {
            foreach (FileInfo fi in dir.GetFiles(fileFilter))
            {
                if (DateTime.Now.Subtract(fi.LastWriteTime).TotalDays > daysOld)
                    fi.Delete();
            }

            foreach (System.IO.DirectoryInfo subdir in dir.GetDirectories())
            {
                ClearFolder(subdir, daysOld, fileFilter);
                if (subdir.GetDirectories().Length == 0 &&
                    subdir.GetFiles().Length == 0)
                {
                    subdir.Delete();
                }
            }
        }

        internal static string GetCompactedString(string stringToCompact, Font font, int maxWidth)
        {
            // ModifyString makes TextRenderer write the ellipsized text into the string it is
            // given. That is why a copy is measured and returned, leaving the caller's string
            // untouched.
            string shortPath = String.Copy(stringToCompact);
            // 10 pixels are kept back from maxWidth. A height of zero leaves the path ellipsis to
            // work on width alone.
            Size maxSize = new Size( maxWidth - 10, 0 );
            TextFormatFlags flags = TextFormatFlags.ModifyString | TextFormatFlags.PathEllipsis;
            TextRenderer.MeasureText(shortPath, font, maxSize, flags);
            return shortPath;
        }

        internal static CqsDeviceModel InitializeNewModel()
        {
            // Picks the lowest unused id from 1 upward: with existing ids 1, 2 and 4 the result is
            // 3.
            int id = 1;
            
            int[] ids = new int[Models.Count];
            for (int i = 0; i < ids.Length; i++)
                ids[i] = Models[i].Id;
            
            while (Array.IndexOf<int>(ids, id) > -1) id++;
            
            return InitializeNewModel(id);
        }

        internal static CqsDeviceModel InitializeNewModel(int id)
        {
            CqsDeviceModel model = new CqsDeviceModel(id);
            // Disposing a model removes it from Models and, under interop, reports the removal.
            model.Disposed += delegate(object sender, EventArgs e)
            {
				CqsDeviceModel target = sender as CqsDeviceModel;
                Models.Remove(target);

                if (Talrenix.Cqs.Library.CqsViewRegistry.Interop2)
                    Interop2.TriggerEvent(target, Talrenix.Cqs.Interop2.EventCode.DeviceModelRemoved);
            };

			if(!Models.Contains(model))
                Models.Add(model);

			// Models are registered with AutoProfiler only when interop or the interface mode is
			// on.
			if (Talrenix.Cqs.Library.CqsViewRegistry.Interop2 || Talrenix.Cqs.Library.CqsViewRegistry.Interface)
                AutoProfiler.Add(model);

            return model;
        }

        public static bool ShowConnectionStatusBox(FormMain parentFrm, CqsDeviceModel model, string text, bool hideOK = true)
        {
            // Only one status-box thread may exist at a time; while the field is set, the call
            // returns false without showing anything.
            if (_commStatusBoxThread == null)
            {
                _commStatusBoxThread = new Thread(() => ConnStatusBox(parentFrm, model, text, hideOK));
                _commStatusBoxThread.Start();
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Runs on its own thread, so the dialog has its own modal loop. The handle is forced at
        /// 685 so other threads can Invoke or BeginInvoke on the box. A Cancel result clears the
        /// parent's connection arguments. The thread's own Abort is then caught below, which resets
        /// the abort and clears _commStatusBoxThread so a new box can be started.
        /// </summary>
        private static DialogResult ConnStatusBox(FormMain parentFrm, CqsDeviceModel model, string text, bool hideOK)
        {
            try
            {
                if (_commStatusBox == null)
                {
                    _commStatusBox = new FormStatusBox(parentFrm, text, hideOK);
                    _commStatusBox.FormClosed += delegate(object a, FormClosedEventArgs b)
                    {
                        // When the box closes, it is disposed and the field is cleared so a later
                        // call creates a fresh box.
                        if (!_commStatusBox.IsDisposed) { _commStatusBox.Dispose(); _commStatusBox = null; }
                    };
                    model.Disposed += delegate(object a, EventArgs b)
                    {
                        // If the model goes away while the box is open, the box is closed on its
                        // own thread.
                        if (_commStatusBox != null)
                            _commStatusBox.BeginInvoke(new MethodInvoker(delegate { _commStatusBox.Close(); }));
                    };

                    IntPtr fHandle = _commStatusBox.Handle; // Create handle to invoke later

                    DialogResult res = _commStatusBox.ShowDialog();
                    if (res == DialogResult.Cancel) parentFrm.ClearConnectionArgs();

                    if (_commStatusBoxThread != null && _commStatusBoxThread.IsAlive)
                        _commStatusBoxThread.Abort();
                    return res;
                }
            }
            catch (ThreadAbortException threadEx)
            {
                Thread.ResetAbort();
                _commStatusBoxThread = null;
            }
            return DialogResult.None;
        }

        internal static void RepromptMsgBox(FormMain parent)
        {
            // Acts only when the box exists, has a handle, belongs to this parent, and the caller
            // is on a different thread; called from the box's own thread, it does nothing.
            if (_commStatusBox != null && _commStatusBox.IsHandleCreated
                && _commStatusBox.ParentForm.Equals(parent)
                && _commStatusBox.InvokeRequired)
                _commStatusBox.Invoke(new MethodInvoker(delegate { _commStatusBox.BringToFront(); }));
        }

		public static void DestroyStatusBox(FormMain parent)
		{
            try
            {
                // Setting DialogResult on the box's thread ends its ShowDialog with OK. Any
                // exception raised on the way is ignored.
                if (_commStatusBox != null && _commStatusBox.IsHandleCreated
                    && _commStatusBox.ParentForm.Equals(parent)
                    && _commStatusBox.InvokeRequired)
                    _commStatusBox.Invoke(new MethodInvoker(delegate { _commStatusBox.DialogResult = DialogResult.OK; }));
            }
            catch { }
		}

        internal static void GenerateConnectOptions(ConnectHandlers ch, out List<CommConnection> listConns)
        {
            // _usbports is copied to a local so that a replacement by OnPortsChanged cannot change
            // the list mid-loop.
            IList<FT_DeviceInfo> ports = _usbports;
            listConns = new List<CommConnection>();

            // Ethernet is always the first option. One USB option follows per device, labelled
            // "Description (SerialNumber)", with the device info kept in Tag.
            CommConnection connection = new CommConnection(RM.GetString("CQS_Ethernet"), ConnectionType.Ethernet);
            listConns.Add(connection);

            if (ports != null && ports.Count > 0)
            {
                for (int i = 0; i < ports.Count; i++)
                {
                    connection = new CommConnection(string.Format("{0} ({1})", ports[i].Description.ToString(), ports[i].SerialNumber.ToString()), ConnectionType.USB);
                    connection.Tag = ports[i];
                    listConns.Add(connection);
                }
            }
        }


        /// Yet another thread delay
        private static int _mSecs = 0;
        /// <summary>
        /// Sleeps on a separate MTA thread while Join blocks the caller for the whole delay. The
        /// length is passed through the static _mSecs, and the method always returns true.
        /// </summary>
        public static bool ThreadDelay(int milliseconds)
        {
            _mSecs = milliseconds;
            Thread myThread = new Thread(new ThreadStart(WaitThread));
            myThread.SetApartmentState(ApartmentState.MTA);
            myThread.Start();
            myThread.Join();
            return true;
        }

        private static void WaitThread()
        {
            Thread.Sleep(_mSecs);
        }

        internal static void OpenHelpManual()
        {
            // The help folder is opened only if it exists; otherwise the call does nothing.
            string dirPath = Application.StartupPath + "\\HelpDocs";
            if (Directory.Exists(dirPath))
            {
                Stubs.Shell.OpenFolder(dirPath);
            }

        }

		/// <summary>
		/// Shared model list. GetAllDeviceModels locks on it, but the adds and removes in
		/// InitializeNewModel and its Disposed handler do not.
		/// </summary>
		internal static readonly List<CqsDeviceModel> Models = new List<CqsDeviceModel>();
		internal static readonly List<MiniView> Miniviews = new List<MiniView>();

        /// <summary>
        /// Filled in Initialize from the command-line arguments.
        /// </summary>
        internal static IList<ConnectEventArgs> SocketRelayAutoConnectList = new List<ConnectEventArgs>();
        internal static Talrenix.Cqs.Library.CqsUser User
        {
            get { return _user; }
            set
            {
                _user = value;
                FormMain.User = value;
            }
        }
        static CqsUser _user;

        internal static System.Timers.Timer IdleTimer = null;
        /// <summary>
        /// Both dialogs are single shared instances, so the settings from one use carry over to the
        /// next unless reset, as LogOpen does with FileName.
        /// </summary>
        internal static readonly OpenFileDialog OpenFileDialog = new OpenFileDialog();
        internal static readonly SaveFileDialog SaveFileDialog = new SaveFileDialog();
		/// <summary>
		/// CurNumRecs stays -1 until LogOpen opens a file and sets it to 2000.
		/// </summary>
		internal static int CurNumRecs = -1;
        private static Thread _commStatusBoxThread = null;
        private static FormStatusBox _commStatusBox = null;
    }
}
