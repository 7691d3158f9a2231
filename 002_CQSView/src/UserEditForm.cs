/*
 * Wraps a UserPrivileges control in a modal dialog for entering or editing one user. The caller
 * sets the user and any privileges, shows the form, and reads CfmUser when the result is OK. The
 * dialog only accepts once the edited values have been committed and both username and password
 * are non-empty. Translate runs at construction so labels appear in the current culture.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Talrenix.Cqs.Library;

using ResourceManager = Talrenix.Utilities.ResourceManager;
namespace CQSView
{
    public class UserEditForm : System.Windows.Forms.Form, Talrenix.Utilities.ITranslatable
    {
        public UserEditForm()
        {
            InitializeComponent();
            Program.SetIcon(this, Properties.Resources.Icon.ToBitmap());

            // The editor is created here rather than by the designer and placed in _paneluser, so
            // every public member below forwards to it.
            _up = new UserPrivileges();
            _up.Dock = System.Windows.Forms.DockStyle.Fill;
            _up.Parent = _paneluser;
            
            Translate(Program.RM, Talrenix.Utilities.ResourceManager.CultureInfo);
        }

        public CqsUser CfmUser
        {
            get { return _up.CfmUser; }
        }

        public void SetUser(CqsUser user)
        {
            _up.SetUser(user);
        }

        public void Set(CqsUser.Privilege priviledge, bool enabled)
        {
            _up.Set(priviledge, enabled);
        }

        public void Translate(Talrenix.Utilities.ResourceManager resources, System.Globalization.CultureInfo culture)
        {
            _up.Translate(resources, culture);
            _btnCancel.Text = resources.GetString("CQS_Cancel", culture);
            _btnOK.Text = resources.GetString("CQS_Apply");
            _group.Text = resources.GetString("CQS_UserDetails");
        }

        private void OnOK(object sender, System.EventArgs e)
        {
            // Commit must run first so CfmUser holds what was typed, because the checks below read
            // it. Returning without setting DialogResult keeps the modal dialog open after the
            // error message, so the entry can be corrected.
            _up.Commit();

            if (string.IsNullOrEmpty(CfmUser.Username))
            {
                CqsMessages.UsernameEmpty();
                return;
            }

            if (string.IsNullOrEmpty(CfmUser.Password))
            {
                CqsMessages.PasswordEmpty();
                return;
            }

            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._paneluser = new System.Windows.Forms.Panel();
            this._group = new System.Windows.Forms.GroupBox();
            this._btnCancel = new System.Windows.Forms.Button();
            this._btnOK = new System.Windows.Forms.Button();
            this._group.SuspendLayout();
            this.SuspendLayout();
            // 
            // _paneluser
            // 
            this._paneluser.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._paneluser.AutoScroll = true;
            this._paneluser.Location = new System.Drawing.Point(9, 32);
            this._paneluser.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._paneluser.Name = "_paneluser";
            this._paneluser.Size = new System.Drawing.Size(452, 475);
            this._paneluser.TabIndex = 0;
            // 
            // _group
            // 
            this._group.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._group.Controls.Add(this._paneluser);
            this._group.Location = new System.Drawing.Point(15, 16);
            this._group.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._group.Name = "_group";
            this._group.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._group.Size = new System.Drawing.Size(470, 519);
            this._group.TabIndex = 0;
            this._group.TabStop = false;
            this._group.Text = "User Details";
            // 
            // _btnCancel
            // 
            this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Image = global::CQSView.Properties.Resources.cross;
            this._btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._btnCancel.Location = new System.Drawing.Point(376, 545);
            this._btnCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(109, 36);
            this._btnCancel.TabIndex = 2;
            this._btnCancel.Text = "Cancel";
            this._btnCancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._btnCancel.UseVisualStyleBackColor = true;
            // 
            // _btnOK
            // 
            this._btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnOK.Image = global::CQSView.Properties.Resources.tick;
            this._btnOK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._btnOK.Location = new System.Drawing.Point(260, 545);
            this._btnOK.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._btnOK.Name = "_btnOK";
            this._btnOK.Size = new System.Drawing.Size(109, 36);
            this._btnOK.TabIndex = 1;
            this._btnOK.Text = "OK";
            this._btnOK.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._btnOK.UseVisualStyleBackColor = true;
            this._btnOK.Click += new System.EventHandler(this.OnOK);
            // 
            // UserEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this._btnCancel;
            this.ClientSize = new System.Drawing.Size(500, 598);
            this.Controls.Add(this._btnOK);
            this.Controls.Add(this._btnCancel);
            this.Controls.Add(this._group);
            this.Font = new System.Drawing.Font("Trebuchet MS", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UserEditForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this._group.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
        private System.ComponentModel.IContainer components;
        private UserPrivileges _up;
        private System.Windows.Forms.Panel _paneluser;
        private System.Windows.Forms.GroupBox _group;
        private System.Windows.Forms.Button _btnCancel;
        private System.Windows.Forms.Button _btnOK;
    }
}
