using System;
using System.Drawing;
using System.Windows.Forms;

namespace Talrenix.PcControls
{
    /// <summary>
    /// A small top-most window holding one popup control. Its place and size come from, and go back to, the settings.
    /// The user drags it by its caption or by the control (the border may be hidden), unless CanMove is false.
    /// </summary>
    public class PopupForm : Form
    {
        private const int WM_NCLBUTTONDOWN = 0xA1, WM_SYSCOMMAND = 0x112, HTCAPTION = 2, SC_MOVE = 0xF010;

        private Point _dragStart;
        private bool _dragging;

        public IPopupControl PopupControl { get; }

        public IPopupSettings PopupSettings { get; }

        /// <summary>
        /// Gets or sets whether the user may move the window.
        /// </summary>
        public bool CanMove { get; set; } = true;

        public PopupForm(IPopupControl control, IPopupSettings settings, EventHandler expanded)
        {
            PopupControl = control;
            PopupSettings = settings;
            TopMost = true;
            ShowInTaskbar = false;
            ClientSize = control.Control.Size;
            Opacity = settings.PopupOpacity / 100;

            control.Control.Dock = DockStyle.Fill;
            Controls.Add(control.Control);
            control.Expanded += expanded;
            HookDrag(control.Control);
        }

        /// <summary>
        /// Stores the size and place into the settings when save is true, then closes the window.
        /// </summary>
        public void Terminate(bool save)
        {
            if (save && !PopupControl.IsOtherSize)
            {
                PopupSettings.PopupSize = Size;
                PopupSettings.PopupLocation = Location;
            }
            Close();
            Dispose();
        }

        protected override void WndProc(ref Message m)
        {
            if (!CanMove && ((m.Msg == WM_NCLBUTTONDOWN && m.WParam.ToInt32() == HTCAPTION)
                || (m.Msg == WM_SYSCOMMAND && (m.WParam.ToInt32() & 0xFFF0) == SC_MOVE)))
                return;
            base.WndProc(ref m);
        }

        private void HookDrag(Control c)
        {
            c.MouseDown += (s, e) => { _dragging = CanMove && e.Button == MouseButtons.Left; _dragStart = Cursor.Position; };
            c.MouseMove += (s, e) =>
            {
                if (!_dragging || !CanMove)
                    return;
                Point p = Cursor.Position;
                Location = new Point(Location.X + p.X - _dragStart.X, Location.Y + p.Y - _dragStart.Y);
                _dragStart = p;
            };
            c.MouseUp += (s, e) => _dragging = false;
            foreach (Control child in c.Controls)
                HookDrag(child);
        }
    }
}
