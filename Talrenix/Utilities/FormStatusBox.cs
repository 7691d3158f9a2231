using System.Drawing;
using System.Windows.Forms;

namespace Talrenix.Utilities
{
    /// <summary>
    /// A small status box (a message with OK and Cancel) shown over a parent form. It is meant to run its own message
    /// loop on another thread, so it has no Owner and centres itself on the parent's bounds.
    /// </summary>
    public class FormStatusBox : Form
    {
        private readonly Form _parent;
        private readonly Rectangle _parentBounds;

        public FormStatusBox(Form parent, string text, bool hideOK)
        {
            _parent = parent;
            _parentBounds = parent.Bounds;

            Text = Application.ProductName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(320, 110);

            Label label = new Label();
            label.UseMnemonic = false;
            label.Text = text;
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.SetBounds(10, 10, 300, 55);

            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(235, 75, 75, 25);

            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(150, 75, 75, 25);
            ok.Visible = !hideOK;

            Controls.AddRange(new Control[] { label, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            Location = new Point(_parentBounds.Left + (_parentBounds.Width - Width) / 2,
                _parentBounds.Top + (_parentBounds.Height - Height) / 2);
        }

        /// <summary>The form the box was made for.</summary>
        public new Form ParentForm
        {
            get { return _parent; }
        }
    }
}
