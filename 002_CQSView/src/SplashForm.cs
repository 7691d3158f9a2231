/*
 * Shows a borderless splash form whose loading label grows by " ." each time Append is called,
 * possibly from another thread. Once StartTimerToDestruction starts its timer, the form fades out
 * and disposes itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace CQSView {
  public class SplashForm : System.Windows.Forms.Form {
    private const int WM_MOUSEACTIVATE = 33;
    private const int MA_NOACTIVATE    =  3;
    private   IContainer components;

    private   Timer _timer;
    private   Label _lblLoading;
    private   Label _lblTitle;

    public SplashForm() {
      this.InitializeComponent();
      this._timer = new Timer();
      this._timer.Enabled  = false;
      this._timer.Interval = 50;
      this._timer.Tick    += new EventHandler(this.OnTimerTick);
    }

    /// <summary>
    /// Answers mouse-activation messages with no-activate, so clicking the splash never takes focus
    /// from other windows.
    /// </summary>
    protected override void WndProc(ref Message m) {
      if (m.Msg == WM_MOUSEACTIVATE) {
        m.Result = new IntPtr(MA_NOACTIVATE);
      } else {
        base.WndProc(ref m);
      }
    }

    /// <summary>
    /// Lowers opacity by 0.1 on every 50 ms tick, so a fully opaque form takes ten ticks, about
    /// half a second, to reach zero and dispose itself and its timer; any exception is swallowed.
    /// </summary>
    private void OnTimerTick(object sender, System.EventArgs e) {
      if (!this.IsHandleCreated) {
        return;
      }
      try {
        this.Invoke(new System.Windows.Forms.MethodInvoker(delegate {
          this.Opacity -= 0.1;
          if (this.Opacity == 0.0) {
            this._timer.Dispose();
            this.Dispose();
          }
        }));
      } catch { }
    }

    public void Append() {
      if (!this.IsHandleCreated) {
        return;
      }
      try {
        // Refresh repaints at once, because the loading work may keep the message loop from
        // painting; "Loading " becomes "Loading  ." after one call.
        this.Invoke(new System.Windows.Forms.MethodInvoker(delegate {
          this._lblTitle.Refresh();
          this._lblLoading.Text += " .";
          this._lblLoading.Refresh();
        }));
      } catch { }
    }

    public void StartTimerToDestruction() {
      this._timer.Start();
    }

    protected override void Dispose(bool disposing) {
      if (disposing && (this.components != null)) {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashForm));
      this._lblLoading           = new System.Windows.Forms.Label();
      this._lblTitle             = new System.Windows.Forms.Label();
      this.SuspendLayout();

      this._lblLoading.Anchor    = (AnchorStyles.Bottom | AnchorStyles.Left);
      this._lblLoading.AutoSize  = true;
      this._lblLoading.BackColor = System.Drawing.Color.Transparent;
      this._lblLoading.Font      = new System.Drawing.Font("Trebuchet MS", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this._lblLoading.ForeColor = System.Drawing.Color.DarkOrange;
      this._lblLoading.Location  = new System.Drawing.Point(12, 342);
      this._lblLoading.Name      = "_lblLoading";
      this._lblLoading.Size      = new System.Drawing.Size(60, 18);
      this._lblLoading.TabIndex  = 0;
      this._lblLoading.Text      = "Loading ";

      this._lblTitle.Anchor      = (AnchorStyles.Bottom | AnchorStyles.Left);
      this._lblTitle.AutoSize    = true;
      this._lblTitle.BackColor   = System.Drawing.Color.Transparent;
      this._lblTitle.Font        = new System.Drawing.Font("Impact", 27.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this._lblTitle.ForeColor   = System.Drawing.Color.DarkOrange;
      this._lblTitle.Location    = new System.Drawing.Point(316, 9);
      this._lblTitle.Name        = "_lblTitle";
      this._lblTitle.Size        = new System.Drawing.Size(214, 45);
      this._lblTitle.TabIndex    = 0;
      this._lblTitle.Text        = "CQSView";

      this.AutoScaleDimensions   = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode         = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor             = System.Drawing.Color.Black;
      this.BackgroundImage       = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
      this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.ClientSize            = new System.Drawing.Size(542, 369);
      this.Controls.Add(this._lblTitle);
      this.Controls.Add(this._lblLoading);
      this.FormBorderStyle       = System.Windows.Forms.FormBorderStyle.None;
      this.Name                  = "SplashForm";
      this.ShowIcon              = false;
      this.ShowInTaskbar         = false;
      this.StartPosition         = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text                  = "SplashForm";
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
