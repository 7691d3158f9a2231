/*
 * Runs the application's message loop around the main form instead of a form of its own.
 * Construction builds a hidden tray icon and its menu, hooks the main form's Resize and Closed
 * events, and then shows the main form. Minimizing can then move the window to the tray, and the
 * menu or a double-click restores it. Exiting goes through ExitThreadCore, which closes the main
 * form unless that form has already closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace CQSView {
  public class SysTrayContext : ApplicationContext {
    private NotifyIcon         _trayIcon;
    private ContextMenuStrip   _trayMenu;
    private bool               _needDisposeMdi;

    public SysTrayContext()	{
      this.InitializeContext ();
    }

    private void InitializeContext () {
      this._trayIcon = new NotifyIcon();
      this._trayIcon.Icon = new Icon(Application.StartupPath + "\\Icon.ico");
      this._trayIcon.Text = Application.ProductName;
      this._trayMenu = new ContextMenuStrip();
      this._trayMenu.Items.Add(CQSView.Program.RM.GetString("CQS_Open") + " " + Application.ProductName, this._trayIcon.Icon.ToBitmap(), this.OnOpening);
      this._trayMenu.Items.Add(new ToolStripSeparator());
      this._trayMenu.Items.Add(CQSView.Program.RM.GetString("CQS_HelpAbout"), CQSView.Properties.Resources.help, this.OnHelpAbout);
      this._trayMenu.Items.Add(new ToolStripSeparator());
      this._trayMenu.Items.Add(CQSView.Program.RM.GetString("CQS_SystemExit"), CQSView.Properties.Resources.cross, this.OnExit);
      this._trayIcon.ContextMenuStrip = this._trayMenu;
      // The icon stays hidden until the main form is minimized while a tray setting is on.
      this._trayIcon.Visible = false;
      this._trayIcon.DoubleClick += new EventHandler(this._trayIcon_DoubleClick);
      // Stays true until the main form closes by itself; ExitThreadCore reads it to avoid closing
      // that form a second time.
      this._needDisposeMdi = true;
      Program.FormMain.Resize += this.OnAppParentResize;
      Program.FormMain.Closed += this.OnAppParentClosed;
      Program.FormMain.Show();
    }

    private void OnAppParentClosed (object sender, EventArgs eventArgs) {
      this._needDisposeMdi = false;
      this.ExitThread();
    }

    private void OnAppParentResize (object sender, EventArgs e) {
      FormMain frmMain = (sender as FormMain);
      if (frmMain != null) {
        // With either tray setting on, minimizing hides the window from the taskbar and shows the
        // icon with a five-second balloon; any other window state hides the icon again.
        if (Program.Settings.MinimizeToSystemTray || Program.Settings.StartInSystemTray) {
          if (frmMain.WindowState == FormWindowState.Minimized) {
            frmMain.ShowInTaskbar        = false;
            this._trayIcon.Visible       = true;
            this._trayIcon.ShowBalloonTip(5000, Application.ProductName,
                                               Program.RM.GetString("CQS_StillRunning"),
                                               ToolTipIcon.Info);
          } else {
            this._trayIcon.Visible = false;
          }
          return;
        }
      }
      // Popups are restored here only when neither tray setting is on.
      if (frmMain.WindowState == FormWindowState.Normal) {
        Program.ShowAllPopups(false);
      }
    }

    public void OpenCQSView () {
      OnOpening (null, null);
    }

    private void _trayIcon_DoubleClick (object sender, EventArgs e) {
      OnOpening(sender, e);
    }

    private void OnHelpAbout(object sender, EventArgs e) {
      if (Program.FormMain != null) {
        Program.FormMain.OnHelpAbout(null, null);
      }
    }

    private void OnExit(object sender, EventArgs e) {
      this.ExitThread();
    }

    private void OnOpening(object sender, EventArgs e) {
      if (Program.FormMain.IsDisposed) {
        return;
      }
      // When restoring needs permission, a failed authorization check leaves the window hidden.
      if (Program.Settings.PermissionToRestoreSystemTray && !Program.CheckAuthorization(Program.User.SysemTray)) {
        return;
      }
      // Show all hidden independend popups.
      Program.ShowAllPopups(false);
      Program.FormMain.BringToFront();
      // Queued rather than run at once, so the restore happens on the form's thread after the
      // current click or double-click handler returns.
      Program.FormMain.BeginInvoke(new MethodInvoker(delegate {
        Program.FormMain.WindowState  = FormWindowState.Normal;
        Program.FormMain.Text         = "CQSView";
        Program.FormMain.ShowInTaskbar= true;
        // ShowInTaskbar recreates the window; under Mono its child windows then come back in reverse stacking order.
        foreach (Control c in new System.Collections.ArrayList(Program.FormMain.Controls)) c.SendToBack();
      }));
    }

    protected override void Dispose(bool isDisposing) {
      if (isDisposing) {
        this._trayIcon.Dispose();
      }
      base.Dispose (isDisposing);
    }

    protected override void ExitThreadCore() {
      if (this._needDisposeMdi && (Program.FormMain != null)) {
        Program.FormMain.Close();
        // A refused close (the form's Closed did not come) leaves the program running.
        if (this._needDisposeMdi) {
          return;
        }
      }
      // Hides the icon before the message loop ends.
      this._trayIcon.Visible = false;
      base.ExitThreadCore ();
    }
  }
}
