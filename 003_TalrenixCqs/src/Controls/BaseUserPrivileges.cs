/*
 * Provides a user editor: username and password boxes above a column of checkboxes, one per
 * privilege. Every control's change event is wired to an abstract handler, so derived classes
 * decide what a change does. This base class handles only layout, enabling and captions. Set
 * enables or disables the single editor chosen by a CqsUser.Privilege value, SetAll switches every
 * editor at once, and Translate replaces the captions with resource strings.
 */
using Talrenix.Utilities;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using Talrenix.Cqs.Library;

namespace Talrenix.Cqs.Controls
{
    public abstract class BaseUserPrivileges
        : UserControl, ITranslatable
    {
        /// <summary>
        /// Dispose disposes this container only when it has been assigned.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// These fields are protected so derived handlers can read and set the editors' state.
        /// </summary>
        protected CheckBox chkConfig;
        protected CheckBox chkLearn;
        protected CheckBox chkRealtime;
        protected Label lblUsername;
        protected TextBox txtUsername;
        protected TextBox txtPassword;
        protected Label lblPassword;
        protected CheckBox chkCounters;
        protected CheckBox chkProfiler;
        protected CheckBox chkResetDefaults;
        protected CheckBox chkMovePopups;
        protected CheckBox chkAutogen;
        protected CheckBox chkConnection;
        protected CheckBox chkProgramOptions;
        protected CheckBox chkGrossChgLimit;
        protected CheckBox chkSystemTray;

        /// <summary>
        /// InitializeComponent only subscribes the abstract handlers here; they run later, when a
        /// control's state changes.
        /// </summary>
        protected BaseUserPrivileges()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// enables or disables the editor of a single privilege
        /// </summary>
        /// <param name="pc"></param>
        /// <param name="enabled"></param>
        public void Set(CqsUser.Privilege pc, bool enabled)
        {
            // A privilege value not listed below falls to default and leaves every editor
            // unchanged.
            switch (pc)
            {
                case CqsUser.Privilege.Configuration:
                    chkConfig.Enabled = enabled;
                    break;
                case CqsUser.Privilege.Counters:
                    chkCounters.Enabled = enabled;
                    break;
                case CqsUser.Privilege.Realtime:
                    chkRealtime.Enabled = enabled;
                    break;
                case CqsUser.Privilege.Profiler:
                    this.chkProfiler.Enabled = enabled;
                    break;
                case CqsUser.Privilege.ResetDefaults:
                    chkResetDefaults.Enabled = enabled;
                    break;
                case CqsUser.Privilege.MovePopups:
                    this.chkMovePopups.Enabled = enabled;
                    break;
                case CqsUser.Privilege.Autogen:
                    this.chkAutogen.Enabled = enabled;
                    break;
                case CqsUser.Privilege.Connection:
                    this.chkConnection.Enabled = enabled;
                    break;
                case CqsUser.Privilege.ProgramOptions:
                    this.chkProgramOptions.Enabled = enabled;
                    break;
                case CqsUser.Privilege.SPCGrossAdj:
                    {
                        // The gross limit editor stays enabled whenever the configuration editor
                        // is enabled, so call order matters. For example, Set(Configuration, true)
                        // followed by Set(SPCGrossAdj, false) leaves it enabled. In the reverse
                        // order it is disabled, and the later Configuration call does not
                        // re-enable it.
                        this.chkGrossChgLimit.Enabled = enabled || this.chkConfig.Enabled;
                        break;
                    }
                case CqsUser.Privilege.SysemTray:
                    {
                        this.chkSystemTray.Enabled = enabled;
                        break;
                    }
                case CqsUser.Privilege.Username:
                    // Set controls the text boxes through Enabled, while SetAll uses ReadOnly. The
                    // two are independent, so a box disabled here stays disabled after
                    // SetAll(true).
                    txtUsername.Enabled = enabled;
                    break;
                case CqsUser.Privilege.Password:
                    txtPassword.Enabled = enabled;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// enables or disables all privilege editors
        /// </summary>
        /// <param name="enabled"></param>
        public void SetAll(bool enabled)
        {
            // SetAll assigns the gross limit editor directly and does not apply the configuration
            // rule used in Set.
            this.chkConfig.Enabled = enabled;
            this.chkCounters.Enabled = enabled;
            this.chkRealtime.Enabled = enabled;
            this.chkProfiler.Enabled = enabled;
            this.chkResetDefaults.Enabled = enabled;
            this.chkMovePopups.Enabled = enabled;
            this.chkAutogen.Enabled = enabled;
            this.chkConnection.Enabled = enabled;
            this.chkProgramOptions.Enabled = enabled;
            this.chkGrossChgLimit.Enabled = enabled;
            this.chkSystemTray.Enabled = enabled;
            // ReadOnly keeps the text selectable and readable while blocking edits.
            this.txtUsername.ReadOnly = !enabled;
            this.txtPassword.ReadOnly = !enabled;
        }

        /// <summary>
        /// In InitializeComponent, the checkbox handlers are wired to CheckStateChanged, except
        /// OnSystemTray, which is wired to CheckedChanged.
        /// </summary>
        protected abstract void OnCheckConfiguration(object sender, System.EventArgs e);
        protected abstract void OnCheckRealtime(object sender, System.EventArgs e);
        /// <summary>
        /// The username and password handlers are wired to Validated, so they run after focus
        /// leaves the box and validation succeeds, not on each keystroke.
        /// </summary>
        protected abstract void OnUsernameChanged(object sender, System.EventArgs e);
        protected abstract void OnPasswordChanged(object sender, System.EventArgs e);
        protected abstract void OnCheckClearCounters(object sender, System.EventArgs e);
        protected abstract void OnCheckProfiler(object sender, System.EventArgs e);
        protected abstract void OnCheckResetDefaults(object sender, System.EventArgs e);
        protected abstract void OnCanMovePopups(object sender, System.EventArgs e);
        protected abstract void OnAutogen(object sender, System.EventArgs e);
        protected abstract void OnChangeConnection(object sender, System.EventArgs e);
        protected abstract void OnProgramOptions(object sender, System.EventArgs e);
        protected abstract void OnGrossLimits(object sender, System.EventArgs e);
        protected abstract void OnSystemTray(object sender, System.EventArgs e);

        /// <summary>
        /// translates the captions of the privilege editors
        /// </summary>
        /// <param name="resources"></param>
        /// <param name="culture"></param>
        public void Translate(ResourceManager resources, CultureInfo culture)
        {
            // Resource keys do not always match the field names: chkConnection uses
            // CQS_AddRemoveDev, chkProfiler uses CQS_PartManager and chkGrossChgLimit uses
            // CQS_EditTolGraphic.
            lblPassword.Text = resources.GetString("CQS_Password", culture);
            lblUsername.Text = resources.GetString("CQS_Username", culture);
            chkAutogen.Text = resources.GetString("CQS_Autogen", culture);
            chkConfig.Text = resources.GetString("CQS_Configuration", culture);
            chkConnection.Text = resources.GetString("CQS_AddRemoveDev", culture);
            chkCounters.Text = resources.GetString("CQS_ClearCounters", culture);
            chkMovePopups.Text = resources.GetString("CQS_MovePopups", culture);
            chkProfiler.Text = resources.GetString("CQS_PartManager", culture);
            chkProgramOptions.Text = resources.GetString("CQS_ProgramOptions", culture);
            chkRealtime.Text = resources.GetString("CQS_Realtime", culture);
            chkResetDefaults.Text = resources.GetString("CQS_ResetDefaults", culture);
            chkGrossChgLimit.Text = resources.GetString("CQS_EditTolGraphic", culture);
            chkSystemTray.Text = resources.GetString("CQS_RestoreSystemTray", culture);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"><see langword="true" /> if managed resources should be disposed; otherwise, <see langword="false" />.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only when disposing is true, before the base class
            // releases its own resources.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkConfig = new System.Windows.Forms.CheckBox();
            this.chkRealtime = new System.Windows.Forms.CheckBox();
            this.lblUsername = new System.Windows.Forms.Label();
            this.txtUsername = new System.Windows.Forms.TextBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.chkCounters = new System.Windows.Forms.CheckBox();
            this.chkProfiler = new System.Windows.Forms.CheckBox();
            this.chkResetDefaults = new System.Windows.Forms.CheckBox();
            this.chkMovePopups = new System.Windows.Forms.CheckBox();
            this.chkAutogen = new System.Windows.Forms.CheckBox();
            this.chkConnection = new System.Windows.Forms.CheckBox();
            this.chkProgramOptions = new System.Windows.Forms.CheckBox();
            this.chkGrossChgLimit = new System.Windows.Forms.CheckBox();
            this.chkSystemTray = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // chkConfig
            // 
            this.chkConfig.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.chkConfig.Location = new System.Drawing.Point(6, 132);
            this.chkConfig.Name = "chkConfig";
            this.chkConfig.Size = new System.Drawing.Size(391, 17);
            this.chkConfig.TabIndex = 5;
            this.chkConfig.Text = "Configuration";
            this.chkConfig.CheckStateChanged += new System.EventHandler(this.OnCheckConfiguration);
            // 
            // chkRealtime
            // 
            this.chkRealtime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.chkRealtime.Location = new System.Drawing.Point(6, 172);
            this.chkRealtime.Name = "chkRealtime";
            this.chkRealtime.Size = new System.Drawing.Size(391, 17);
            this.chkRealtime.TabIndex = 7;
            this.chkRealtime.Text = "Realtime";
            this.chkRealtime.CheckStateChanged += new System.EventHandler(this.OnCheckRealtime);
            // 
            // lblUsername
            // 
            this.lblUsername.Location = new System.Drawing.Point(3, 3);
            this.lblUsername.Name = "lblUsername";
            this.lblUsername.Size = new System.Drawing.Size(252, 19);
            this.lblUsername.TabIndex = 0;
            this.lblUsername.Text = "Username";
            // 
            // txtUsername
            // 
            this.txtUsername.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtUsername.Location = new System.Drawing.Point(6, 25);
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.Size = new System.Drawing.Size(391, 20);
            this.txtUsername.TabIndex = 1;
            this.txtUsername.WordWrap = false;
            this.txtUsername.Validated += new System.EventHandler(this.OnUsernameChanged);
            // 
            // txtPassword
            // 
            this.txtPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPassword.Location = new System.Drawing.Point(6, 72);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(391, 20);
            this.txtPassword.TabIndex = 3;
            this.txtPassword.WordWrap = false;
            this.txtPassword.Validated += new System.EventHandler(this.OnPasswordChanged);
            // 
            // lblPassword
            // 
            this.lblPassword.Location = new System.Drawing.Point(3, 48);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(252, 21);
            this.lblPassword.TabIndex = 2;
            this.lblPassword.Text = "Password";
            // 
            // chkCounters
            // 
            this.chkCounters.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.chkCounters.Location = new System.Drawing.Point(6, 195);
            this.chkCounters.Name = "chkCounters";
            this.chkCounters.Size = new System.Drawing.Size(391, 17);
            this.chkCounters.TabIndex = 8;
            this.chkCounters.Text = "Clear Counters";
            this.chkCounters.CheckStateChanged += new System.EventHandler(this.OnCheckClearCounters);
            // 
            // chkProfiler
            // 
            this.chkProfiler.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.chkProfiler.Location = new System.Drawing.Point(6, 241);
            this.chkProfiler.Name = "chkProfiler";
            this.chkProfiler.Size = new System.Drawing.Size(391, 17);
            this.chkProfiler.TabIndex = 10;
            this.chkProfiler.Text = "Profiler";
            this.chkProfiler.CheckStateChanged += new System.EventHandler(this.OnCheckProfiler);
            // 
            // chkResetDefaults
            // 
            this.chkResetDefaults.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.chkResetDefaults.Location = new System.Drawing.Point(6, 218);
            this.chkResetDefaults.Name = "chkResetDefaults";
            this.chkResetDefaults.Size = new System.Drawing.Size(391, 17);
            this.chkResetDefaults.TabIndex = 9;
            this.chkResetDefaults.Text = "Reset Defaults";
            this.chkResetDefaults.CheckStateChanged += new System.EventHandler(this.OnCheckResetDefaults);
            // 
            // chkMovePopups
            // 
            this.chkMovePopups.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.chkMovePopups.Location = new System.Drawing.Point(6, 287);
            this.chkMovePopups.Name = "chkMovePopups";
            this.chkMovePopups.Size = new System.Drawing.Size(391, 17);
            this.chkMovePopups.TabIndex = 12;
            this.chkMovePopups.Text = "Can Move Popups";
            this.chkMovePopups.CheckStateChanged += new System.EventHandler(this.OnCanMovePopups);
            // 
            // chkAutogen
            // 
            this.chkAutogen.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.chkAutogen.Location = new System.Drawing.Point(6, 310);
            this.chkAutogen.Name = "chkAutogen";
            this.chkAutogen.Size = new System.Drawing.Size(391, 17);
            this.chkAutogen.TabIndex = 13;
            this.chkAutogen.Text = "Can Access Autogen";
            this.chkAutogen.CheckStateChanged += new System.EventHandler(this.OnAutogen);
            // 
            // chkConnection
            // 
            this.chkConnection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.chkConnection.Location = new System.Drawing.Point(6, 264);
            this.chkConnection.Name = "chkConnection";
            this.chkConnection.Size = new System.Drawing.Size(391, 17);
            this.chkConnection.TabIndex = 11;
            this.chkConnection.Text = "Change Connection";
            this.chkConnection.CheckStateChanged += new System.EventHandler(this.OnChangeConnection);
            // 
            // chkProgramOptions
            // 
            this.chkProgramOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.chkProgramOptions.Location = new System.Drawing.Point(6, 333);
            this.chkProgramOptions.Name = "chkProgramOptions";
            this.chkProgramOptions.Size = new System.Drawing.Size(391, 17);
            this.chkProgramOptions.TabIndex = 14;
            this.chkProgramOptions.Text = "Can Access Program Options";
            this.chkProgramOptions.CheckStateChanged += new System.EventHandler(this.OnProgramOptions);
            // 
            // chkGrossChgLimit
            // 
            this.chkGrossChgLimit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.chkGrossChgLimit.Location = new System.Drawing.Point(6, 379);
            this.chkGrossChgLimit.Name = "chkGrossChgLimit";
            this.chkGrossChgLimit.Size = new System.Drawing.Size(391, 17);
            this.chkGrossChgLimit.TabIndex = 16;
            this.chkGrossChgLimit.Text = "Change Profile Interface";
            this.chkGrossChgLimit.CheckStateChanged += new System.EventHandler(this.OnGrossLimits);
            // 
            // chkSystemTray
            // 
            this.chkSystemTray.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.chkSystemTray.Location = new System.Drawing.Point(6, 402);
            this.chkSystemTray.Name = "chkSystemTray";
            this.chkSystemTray.Size = new System.Drawing.Size(391, 17);
            this.chkSystemTray.TabIndex = 17;
            this.chkSystemTray.Text = "Restore from System Tray";
            this.chkSystemTray.CheckedChanged += new System.EventHandler(this.OnSystemTray);
            // 
            // BaseUserPrivileges
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.chkSystemTray);
            this.Controls.Add(this.lblUsername);
            this.Controls.Add(this.txtUsername);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.chkConfig);
            this.Controls.Add(this.chkRealtime);
            this.Controls.Add(this.chkCounters);
            this.Controls.Add(this.chkProfiler);
            this.Controls.Add(this.chkResetDefaults);
            this.Controls.Add(this.chkConnection);
            this.Controls.Add(this.chkMovePopups);
            this.Controls.Add(this.chkAutogen);
            this.Controls.Add(this.chkProgramOptions);
            this.Controls.Add(this.chkGrossChgLimit);
            this.Name = "BaseUserPrivileges";
            this.Size = new System.Drawing.Size(400, 471);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
