using System;
using System.Globalization;
using System.Windows.Forms;
using Talrenix.Utilities;

namespace Talrenix.PcControls
{
    /// <summary>
    /// Checks a user name and password; returns true when they are accepted.
    /// </summary>
    public delegate bool LoginEventHandler(string username, string password);

    /// <summary>
    /// Asks for a user name and password. OK closes the form only when the handler accepts them.
    /// </summary>
    public class LoginForm : Form
    {
        private readonly LoginEventHandler _handler;
        private readonly TextBox _txtUsername = new TextBox { Name = "_txtUsername" };
        private readonly TextBox _txtPassword = new TextBox { Name = "_txtPassword", UseSystemPasswordChar = true };

        /// <param name="reserved">always false in the callers; nothing depends on it</param>
        public LoginForm(bool reserved, LoginEventHandler handler, ResourceManager rm, CultureInfo culture)
        {
            _handler = handler;
            string title = rm.GetString("PC_SignIn", culture);
            Text = string.IsNullOrEmpty(Messages.Name) ? title : Messages.Name + " - " + title;
            FormLayout.Build(this, rm, culture, new[] { "PC_Username", "PC_Password" }, new[] { _txtUsername, _txtPassword }, OnOK);
        }

        private void OnOK(object sender, EventArgs e)
        {
            if (_handler(_txtUsername.Text, _txtPassword.Text))
            {
                DialogResult = DialogResult.OK;
                return;
            }
            _txtPassword.SelectAll();
            _txtPassword.Focus();
        }
    }
}
