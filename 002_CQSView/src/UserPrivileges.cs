/*
 * Edits a user's privileges on a working copy: SetUser clones the given user and fills the boxes
 * and text fields, each override copies one box or field into the copy, and Commit writes the copy
 * back into the original with CopyFrom. Until Commit, CfmUser still returns the unchanged
 * original.
 */
using System;

using Talrenix.Cqs.Library;
using Talrenix.Cqs.Controls;
using Talrenix.Utilities;
using System.Windows.Forms;

namespace CQSView
{
  public class UserPrivileges : Talrenix.Cqs.Controls.BaseUserPrivileges
  {
    /// <summary>
    /// Shown in the password box in place of the real password; OnPasswordChanged ignores text
    /// equal to it, so the stored password only changes when something else is typed.
    /// </summary>
    private const string PasswordHide = "cows are cool";

    private CqsUser _original;
    private CqsUser _user;
    public UserPrivileges()
    {
      // auto size all checkboxes
      foreach (var fi in ReflectionCache.GetPrivateInstanceFields(typeof(UserPrivileges)))
      {
        // Fields that are not CheckBoxes fail the cast and are skipped.
        CheckBox box = fi.GetValue(this) as CheckBox;
        if (box != null)
          box.AutoSize = true;
      } // foreach

     // Starts with a blank user so the handlers and Commit have a user to work on before a real
     // one is set.
     CqsUser user = new CqsUser();
     user.Username = "";
     user.Password = "";
     SetUser(user);
    }

    public void SetUser(CqsUser u)
    {
      // The clone is assigned before any box is set, so a handler that runs while the boxes change
      // writes into this new copy rather than the previous one.
      _user = u.Clone() as CqsUser;
      _original = u;
      chkConfig.Checked = u.Configuration;
      chkCounters.Checked = u.Counters;
      chkProfiler.Checked = u.Profiler;
      chkRealtime.Checked = u.Realtime;
      chkResetDefaults.Checked = u.ResetDefaults;
      chkMovePopups.Checked = u.MovePopups;
      chkAutogen.Checked = u.Autogen;
      chkConnection.Checked = u.Connection;
      chkProgramOptions.Checked = u.ProgramOptions;
	  chkSystemTray.Checked = u.SysemTray;
	  // Shown checked when either SPCGrossAdj or Configuration is set, so a user with
	  // Configuration sees it checked even if SPCGrossAdj is false.
	  chkGrossChgLimit.Checked = u.SPCGrossAdj || u.Configuration;

      txtUsername.Text = u.Username;
      txtPassword.Text = PasswordHide;
    } // SetUser

    protected override void OnCheckConfiguration(object sender, EventArgs e)
    {
      _user.Configuration = chkConfig.Checked;
    } // OnCheckConfiguration

    protected override void OnCheckRealtime(object sender, EventArgs e)
    {
      _user.Realtime = chkRealtime.Checked;
    }

    protected override void OnCheckClearCounters(object sender, EventArgs e)
    {
      _user.Counters = chkCounters.Checked;
    }

    protected override void OnCheckProfiler(object sender, EventArgs e)
    {
      _user.Profiler = chkProfiler.Checked;
    } // OnCheckProfiler

    protected override void OnCheckResetDefaults(object sender, EventArgs e)
    {
      _user.ResetDefaults = chkResetDefaults.Checked;
    }	// OnCheckResetDefaults

    protected override void OnCanMovePopups(object sender, EventArgs e)
    {
      _user.MovePopups = chkMovePopups.Checked;
    }	// OnCanMovePopups

    protected override void OnAutogen(object sender, EventArgs e)
    {
      _user.Autogen = chkAutogen.Checked;
    }	// OnAutogen

    protected override void OnChangeConnection(object sender, EventArgs e)
    {
      _user.Connection = chkConnection.Checked;
    }	// OnChangeConnection

    protected override void OnProgramOptions(object sender, EventArgs e)
    {
      _user.ProgramOptions = chkProgramOptions.Checked;
    }	// OnProgramOptions

    protected override void OnPasswordChanged(object sender, EventArgs e)
    {
      if (txtPassword.Text != PasswordHide)
        _user.Password = txtPassword.Text;
    } // OnPasswordChanged

    protected override void OnUsernameChanged(object sender, EventArgs e)
    {
      _user.Username = txtUsername.Text;
    } // OnUsernameChanged

    protected override void OnGrossLimits(object sender, EventArgs e)
    {
      _user.SPCGrossAdj = chkGrossChgLimit.Checked;
    } // OnGrossLimits

    protected override void OnSystemTray(object sender, EventArgs e)
    {
      _user.SysemTray = chkSystemTray.Checked;
    } // OnSystemTray

    public CqsUser CfmUser
    { get { return _original; } }

    public void Commit()
    {
      // Copies the working copy into the user passed to SetUser, so callers holding that object
      // see the edits.
      _original.CopyFrom(_user);
    } // Commit
  }
}
