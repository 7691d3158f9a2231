/*
 * Runs the main window of the flashing tool: Main prepares the working directory and language
 * resources, then runs the form with the command-line words joined into one path for the
 * FormController to open. The controller reports back through StatusHandler and HistoryUpdate,
 * which feed the status label, the history box and, on Vista or later, the taskbar progress.
 * SetConnectionArgs must be called before the form is shown: given an existing file, it switches
 * to a stripped-down unattended layout, and Shown then starts the run. Whether the history pane is
 * visible is stored in Autogen.Registry and sets the window width.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Text;
using System.Runtime.InteropServices;

using Talrenix.Utilities;
using Talrenix.Communications;
using Talrenix.PcControls;
using Talrenix.Autogen;

using Microsoft.WindowsAPICodePack.Taskbar;

namespace AutogenNET
{
    public partial class AutogenForm : Form
    {
        /// <summary>
        /// Win32 message and scroll code that ScrollToBottom sends to move the history box's
        /// vertical scrollbar to its end.
        /// </summary>
        private const int WM_VSCROLL = 0x115; 
        private const int SB_PAGEBOTTOM = 7;

        /// <summary>
        /// Outer form widths with the history pane hidden or shown; ShowHistoryView picks one.
        /// </summary>
        private const int WIDTH_NORMAL = 375;
        private const int WIDTH_HISTORY = 746;

        public string Address { get; set; }

        public bool AddressEnabled { get; set; }

        /// <summary>
        /// Set only by SetConnectionArgs and read in Shown to decide whether to start the
        /// unattended run.
        /// </summary>
        private bool _isRunSilent;

        private FormController _controller;

        private DebugWindow _debug;

        /// <summary>
        /// Computed once in the constructor; guards every TaskbarManager call.
        /// </summary>
        private bool _isVistaPlus;

        #region Method Autogen Custom DB method

        private static void GenerateLanguageDatabase(string basedir)
        {
            const int DEBUG_LEVEL = 1;

            Talrenix.Utilities.DbResourceManager.GenerateLanguageDatabase(
                basedir,
                "autogen-lang",
                Application.ProductVersion, 
                DEBUG_LEVEL,
                new[] { basedir + "Languages", basedir + "..\\..\\..\\dotnet_lib\\Talrenix.PcControls\\trunk\\Languages" }
            );
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);

        #endregion

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Makes relative paths, such as the language database on the next line, resolve beside
            // the executable whatever folder the program was launched from.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);

            Messages.RM = new DbResourceManager("autogen-lang.db");

            Application.Run(new AutogenForm(args));
        }

        public static void ScrollToBottom(RichTextBox MyRichTextBox)
        {
            // SendMessage is synchronous and needs the control's window handle, so call this on
            // the UI thread.
            SendMessage(MyRichTextBox.Handle, WM_VSCROLL, (IntPtr)SB_PAGEBOTTOM, IntPtr.Zero);
        }

        private static bool IsWinVistaOrHigher()
        {
            OperatingSystem os = Environment.OSVersion;

            // Needs the NT platform with major version 6 or above; a version of 5.1 returns false.
            return os.Platform == PlatformID.Win32NT && os.Version.Major >= 6;
        }

        public AutogenForm(string[] args)
        {
            InitializeComponent();

            _isVistaPlus = IsWinVistaOrHigher();

            _tooltip.SetToolTip(_txtAddress, "Device address (maximum 2 characters 0-9, A-E)");

            _controller = new FormController(this, new Action<string>(StatusHandler));
            _controller.HistoryUpdate += OnHistoryUpdate;

            Shown += OnAutogenForm_Shown;
            FormClosing += OnAutogenForm_FormClosing;

            StringBuilder sb = new StringBuilder();

            // The words are rejoined so a path split at its spaces is rebuilt: ["C:\My", "fw.s19"]
            // becomes "C:\My fw.s19 " with a trailing space.
            if (args.Length > 0)
            {
                foreach (string arg in args)
                {
                    sb.Append(arg);
                    sb.Append(" ");
                }
            }

            // An empty args array gives length 0 and a single empty argument gives " " (length 1);
            // neither opens a file.
            if (sb.Length > 1)
            {
                _controller.Open(sb.ToString());
            }
        }

        void OnHistoryUpdate(object sender, HistoryEventArgs e)
        {
            // History events can arrive off the UI thread; the call is posted to the UI thread and
            // re-enters this method, which then takes the direct path.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(delegate()
                {
                    OnHistoryUpdate(sender, e);
                }));
                return;
            }

            // A posted call can run after the form has started closing and the box has been
            // disposed.
            if (_rtfHistory.IsDisposed)
            {
                return;
            }

            _rtfHistory.AppendText(e.HistoryEvent, e.TextColor);

            ScrollToBottom(_rtfHistory);
        }

        void OnAutogenForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_isVistaPlus)
            {
                // Clears the taskbar progress so it does not stay on the button after the window
                // closes.
                TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.NoProgress, this.Handle);
            }
        }

        void OnAutogenForm_Shown(object sender, EventArgs e)
        {
            _controller.EnableStartButton();

            bool visible = Autogen.Registry.ViewHistory;

            ShowHistoryView(visible);

            if (_isVistaPlus)
            {
                TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.Normal, this.Handle);
            }

            // Only true if SetConnectionArgs ran before the form was shown.
            if (_isRunSilent)
            {
                _controller.StartUnattended();
            }
        }

        private void StatusHandler(string message)
        {
            _tsStatus.Text = message;

            if (_isVistaPlus)
            {
                // Mirrors the progress bar into the taskbar on every status message; when the
                // value reaches the maximum (for example 100 of 100), the taskbar indicator is
                // cleared.
                TaskbarManager.Instance.SetProgressValue(_progress.Value, _progress.Maximum);

                if (_progress.Value >= _progress.Maximum)
                {
                    TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.NoProgress, this.Handle);
                }
            }
        }

        private void OnSettings(object sender, EventArgs e)
        {
            using (SettingsForm dlg = new SettingsForm())
            {
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.Icon = System.Drawing.Icon.FromHandle(Properties.Resources.cog.GetHicon());
                // Icon.FromHandle does not take ownership of the handle made by GetHicon, so it is
                // destroyed when the dialog is disposed.
                dlg.Disposed += delegate { Stubs.User32.DestroyIcon(dlg.Icon.Handle); };
                // Address visibility is passed to the dialog and read back after it closes, so
                // both the label and the box follow the setting.
                dlg.Controller.AddressEnabled = _txtAddress.Visible;
                dlg.ShowDialog();
                _txtAddress.Visible = dlg.Controller.AddressEnabled;
                _lblAddress.Visible = dlg.Controller.AddressEnabled;
            }
        }

        private void OnAbout(object sender, EventArgs e)
        {
            using (AboutForm dlg = new AboutForm("Autogen.NET", null, false, false))
            {
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.Icon = System.Drawing.Icon.FromHandle(Properties.Resources.information.GetHicon());
                dlg.Disposed += delegate { Stubs.User32.DestroyIcon(dlg.Icon.Handle); };
                dlg.ShowDialog();
            }
        }

        private void OnExit(object sender, EventArgs e)
        {
            this.Close();
        }

        private void OnDragDrop(object sender, DragEventArgs e)
        {
            string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];

            // Only a single dropped file is opened; dropping several does nothing.
            if (files.Length == 1)
            {
                _controller.Open(files[0]);
            }
        }

        private void OnDragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
            {
                // Without an effect set here, the drop is refused and OnDragDrop never fires.
                e.Effect = DragDropEffects.All;
            }
        }

        public void SetConnectionArgs(ConnectEventArgs connArgs, string s19File = null)
        {
            _controller.ConnectionArgs = connArgs;

            // A blank or missing file leaves the normal layout, and the controller still receives
            // the connection arguments.
            _isRunSilent = (!String.IsNullOrWhiteSpace(s19File) && File.Exists(s19File));

            _menuStrip.Visible = !_isRunSilent;

            _groupFile.Visible = !_isRunSilent;
            _groupConnect.Visible = !_isRunSilent;

            _lblWarning.Text = "WARNING: Please DO NOT TURN OFF device while updating firmware!";
            _pnlWarning.Visible = _isRunSilent;
            
            if (_isRunSilent)
            {
                // The progress group moves up into the hidden file group's place, which lets the
                // window shrink to a height of 190.
                _groupProgress.Location = _groupFile.Location;
                _pnlWarning.BringToFront();

                this.Height = 190;

                this.Icon = null;
                this.Text = "";
                // Removing the control box takes away the title-bar close button during the
                // unattended run.
                this.ControlBox = false;
                _controller.Open(s19File);
            }
        }

        private void OnViewHistory(object sender, EventArgs e)
        {
            // The toggle is saved straight away, so the next launch restores it in Shown.
            Autogen.Registry.ViewHistory = !Autogen.Registry.ViewHistory;

            Autogen.Registry.Save();

            bool visible = Autogen.Registry.ViewHistory;

            ShowHistoryView(visible);
        }

        private void ShowHistoryView(bool show = true)
        {
            _rtfHistory.Visible = show;
            _tsViewHistory.Checked = show;

            this.Width = show == true ? WIDTH_HISTORY : WIDTH_NORMAL;
        }

        private void OnProfileEditor(object sender, EventArgs e)
        {
            using (FormProfileEditor form = new FormProfileEditor(_controller.CurrentConfig))
            {
                form.ShowDialog();
                form.Close();
            }
        }
    }
}
