using System;
using System.Globalization;
using System.Windows.Forms;
using Talrenix.Utilities;

namespace Talrenix.PcControls
{
    /// <summary>
    /// Changes the signed-in user's password; returns true when the change is made.
    /// </summary>
    public delegate bool ChangePasswordEventHandler(string oldPassword, string newPassword, string confirmPassword);

    /// <summary>
    /// Asks for the old password and the new one twice. OK closes the form only when the handler makes the change.
    /// </summary>
    public class ChangePasswordForm : Form
    {
        private readonly ChangePasswordEventHandler _handler;
        private readonly TextBox _txtOld = new TextBox { Name = "_txtOld", UseSystemPasswordChar = true };
        private readonly TextBox _txtNew = new TextBox { Name = "_txtNew", UseSystemPasswordChar = true };
        private readonly TextBox _txtConfirm = new TextBox { Name = "_txtConfirm", UseSystemPasswordChar = true };

        public ChangePasswordForm(ChangePasswordEventHandler handler, ResourceManager rm, CultureInfo culture)
        {
            _handler = handler;
            string title = rm.GetString("PC_ChangePassword", culture);
            Text = string.IsNullOrEmpty(Messages.Name) ? title : Messages.Name + " - " + title;
            FormLayout.Build(this, rm, culture, new[] { "PC_OldPassword", "PC_NewPassword", "PC_ConfirmPassword" },
                new[] { _txtOld, _txtNew, _txtConfirm }, OnOK);
        }

        private void OnOK(object sender, EventArgs e)
        {
            if (_handler(_txtOld.Text, _txtNew.Text, _txtConfirm.Text))
                DialogResult = DialogResult.OK;
        }
    }
}
