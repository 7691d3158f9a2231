/*
 * Builds the settings dialog's checkbox and Close button, then hands the form to a
 * SettingsController. The controller binds its own _chkAddress field to the control of the same
 * name and exposes its checked state as AddressEnabled. The controller is created after
 * InitializeComponent because the binding needs the controls to exist already.
 */
using System.Drawing;
using System.Windows.Forms;
using Talrenix.Utilities;

namespace Talrenix.Autogen
{
    /// <summary>
    /// Autogen.NET's settings dialog; its controller holds the values
    /// </summary>
    public class SettingsForm : Form
    {
        private CheckBox _chkAddress;
        private Button _btnClose;

        public SettingsController Controller { get; private set; }

        public SettingsForm()
        {
            InitializeComponent();

            Controller = new SettingsController(this);
        }

        private void InitializeComponent()
        {
            this._chkAddress = new CheckBox();
            this._btnClose = new Button();
            this.SuspendLayout();
            // 
            // _chkAddress
            // 
            this._chkAddress.AutoSize = true;
            this._chkAddress.Location = new Point(12, 15);
            this._chkAddress.Name = "_chkAddress";
            this._chkAddress.Text = "Enter the device address";
            // 
            // _btnClose
            // 
            this._btnClose.DialogResult = DialogResult.OK;
            this._btnClose.Location = new Point(172, 50);
            this._btnClose.Name = "_btnClose";
            this._btnClose.Size = new Size(88, 27);
            this._btnClose.Text = "&Close";
            // 
            // SettingsForm
            // 
            this.AcceptButton = this._btnClose;
            this.ClientSize = new Size(272, 89);
            this.Controls.Add(this._chkAddress);
            this.Controls.Add(this._btnClose);
            this.Font = new Font("Trebuchet MS", 9.75F);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.ShowInTaskbar = false;
            this.Text = "Settings";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>
    /// The settings of the settings dialog, bound to its controls by name
    /// </summary>
    public class SettingsController
    {
        private CheckBox _chkAddress;

        public SettingsController(Control parent)
        {
            ReflectionCache.SetFields(this, parent);
        }

        /// <summary>
        /// the device address is entered before programming
        /// </summary>
        public bool AddressEnabled
        {
            get { return _chkAddress.Checked; }
            set { _chkAddress.Checked = value; }
        }
    }
}
