/*
 * Modal dialog that asks for an IPv4 address and a port. When OK's address parses, it stores them
 * as an Ethernet ConnectEventArgs in ConnectionArgs and closes with DialogResult.OK. Cancel or
 * Escape closes the dialog and leaves ConnectionArgs null.
 */
using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;

namespace Talrenix.Communications
{
    /// <summary>
    /// Asks for the IP address and TCP port of a device on the network.
    /// </summary>
    public class TcpIPControl : Form
    {
        private readonly TextBox _txtAddress = new TextBox { Location = new Point(100, 12), Width = 160, TabIndex = 0 };
        /// <summary>
        /// The range 1 to 65535 keeps the value a usable TCP port, so the cast in OnOk needs no
        /// further check.
        /// </summary>
        private readonly NumericUpDown _numPort = new NumericUpDown { Location = new Point(100, 42), Width = 80, Minimum = 1, Maximum = 65535, Value = 1, TabIndex = 1 };

        public TcpIPControl()
        {
            var ok = new Button { Text = "OK", Location = new Point(94, 78), Size = new Size(80, 28), TabIndex = 2 };
            // Cancel closes the dialog through its DialogResult alone; OK has none, so the form
            // stays open until OnOk accepts the input.
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(180, 78), Size = new Size(80, 28), TabIndex = 3 };
            ok.Click += OnOk;

            Text = "Ethernet";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(274, 118);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[]
            {
                new Label { Text = "IP address", Location = new Point(12, 15), AutoSize = true },
                new Label { Text = "Port", Location = new Point(12, 45), AutoSize = true },
                _txtAddress, _numPort, ok, cancel
            });
        }

        /// <summary>
        /// the chosen device after OK, else null
        /// </summary>
        public ConnectEventArgs ConnectionArgs { get; private set; }

        private void OnOk(object sender, EventArgs e)
        {
            IPAddress ip;
            string text = _txtAddress.Text.Trim();
            // Requiring four dot-separated parts rejects IPv6 text and short forms such as "10.1",
            // which IPAddress.TryParse would otherwise accept as 10.0.0.1.
            if (text.Split('.').Length != 4 || !IPAddress.TryParse(text, out ip))
            {
                MessageBox.Show(this, "Enter an IP address such as 192.168.0.10.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                _txtAddress.Focus();
                return;
            }
            ConnectionArgs = new ConnectEventArgs(ConnectionType.Ethernet, new ConnectionInfo(ip, (int)_numPort.Value), true);
            // Setting DialogResult closes the modal dialog, and ConnectionArgs is already filled
            // for the caller.
            DialogResult = DialogResult.OK;
        }
    }
}
