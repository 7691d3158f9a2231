/*
 * Shows the login form with a password-checking callback and clicks its accept button twice: a
 * refused password leaves the form open with no result, and an accepted one sets OK.
 */
using System.Windows.Forms;
using Talrenix.PcControls;
using Talrenix.Utilities;
using Xunit;

namespace CQSView.Tests.PcControls
{
    public class LoginFormTests
    {
        [Fact]
        public void OnlyTheRightPasswordClosesTheForm()
        {
            // Records the user and password the form hands to the callback.
            string tried = null;
            using (var form = new LoginForm(false, (user, password) => { tried = user + "/" + password; return password == "right"; }, ResourceManager.Singleton, null))
            {
                form.Show();
                ((TextBox)form.Controls.Find("_txtUsername", false)[0]).Text = "admin";
                ((TextBox)form.Controls.Find("_txtPassword", false)[0]).Text = "wrong";
                ((Button)form.AcceptButton).PerformClick();

                Assert.Equal("admin/wrong", tried);
                Assert.Equal(DialogResult.None, form.DialogResult);
                Assert.True(form.Visible);

                ((TextBox)form.Controls.Find("_txtPassword", false)[0]).Text = "right";
                ((Button)form.AcceptButton).PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
        }
    }
}
