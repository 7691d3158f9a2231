/*
 * Lets an operator browse, add, edit and remove accounts held in a CfmUserDatabase. The list view
 * is filled from _db.Users in the same order, and a selected row index loads that user into the
 * shared UserPrivileges panel. That panel stays read-only except in edit mode. Add, remove and
 * edit only queue changes on the database, and the queue is committed when the form is disposed.
 * Edit mode disables the list and the main buttons until Apply or Cancel restores the normal
 * state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Talrenix.Cqs.Library;

using ResourceManager = Talrenix.Utilities.ResourceManager;
namespace CQSView
{
    public class UserManager : System.Windows.Forms.Form, Talrenix.Utilities.ITranslatable
    {
        public UserManager(CfmUserDatabase db)
        {
            InitializeComponent();
            Program.SetIcon(this, Properties.Resources.Icon.ToBitmap());
            _usercontrol.AutoScroll = true;
            _usercontrol.Dock = System.Windows.Forms.DockStyle.Fill;
            _usercontrol.Parent = _paneluser;
            // The details panel starts read-only, and only SetEditMode(true) unlocks it; the user name
            // stays fixed, since the database finds the user to update by that name.
            _usercontrol.SetAll(false);
            _usercontrol.Set(CqsUser.Privilege.Username, false);

			_db = db;
            foreach (CqsUser user in _db.Users)
            {
                AddListViewItem(user.Username);
            }

            // Preselects the first row; with an empty database nothing is selected and the details
            // panel stays blank.
            if (_listview.Items.Count > 0)
            {
                _listview.Items[0].Selected = true;
            }

            Translate(Program.RM, Talrenix.Utilities.ResourceManager.CultureInfo);
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // The event also fires when a row is deselected, so an empty selection is ignored. The
            // row index maps to _db.Users only because rows were added in that collection's order;
            // for example, the third row loads _db.Users[2].
            if (_listview.SelectedIndices.Count > 0)
            {
                _oldindex = _listview.SelectedIndices[0];
                _usercontrol.SetUser(_db.Users[_oldindex]);
            }
        }

        private void OnAddUser(object sender, System.EventArgs e)
        {
            try
            {
                using (UserEditForm form = new UserEditForm())
                {
                    form.Text = Program.RM.GetString("CQS_AddUser");
                    if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        CqsUser user = form.CfmUser;
                        // Duplicate names are rejected before queuing, and an ArgumentException
                        // from the database calls is reported with the same message.
                        if (!_db.ContainsUser(user.Username))
                        {
                            _db.QueueAdd(user);
                            AddListViewItem(user.Username);
                        }
                        else CqsMessages.UserAlreadyExists();
                    }
                }
            }
            catch (ArgumentException) { CqsMessages.UserAlreadyExists(); }
        }

        private void OnRemoveUser(object sender, System.EventArgs e)
        {
            if (_listview.SelectedIndices.Count > 0)
            {
                if (CqsMessages.SureDeleteUser() != DialogResult.Yes) return;
                CqsUser user = _usercontrol.CfmUser;
                try
                {
                    // QueueRemove signals protected default accounts with ArgumentException; the
                    // username picks which message is shown, and the list row is kept.
                    _db.QueueRemove(user);
                }
                catch (ArgumentException)
                {
                    if (user.Username.Equals("admin"))
                        CqsMessages.CannotRemoveAdmin();
                    else if (user.Username.Equals("maintenance"))
                        CqsMessages.CannotRemoveMaint();
                    else CqsMessages.CannotRemoveDefault();
                    return;
                }

                
                // The row is found by matching its text to the username rather than by index, and
                // only the first match is removed.
                foreach (ListViewItem item in _listview.Items)
                {
                    if (item.Text == user.Username)
                    {
                        item.Remove();
                        break;
                    }
                }
            }
        }

        private void OnEditUser(object sender, System.EventArgs e)
        {
            if (_listview.SelectedIndices.Count > 0)
            {
                // The admin account is never editable here. For any other user, Administrator is
                // set false and Login is set true unless the user is "operator", before the panel
                // is unlocked.
                if (_usercontrol.CfmUser.Username != "admin")
                {
                    _usercontrol.Set(CqsUser.Privilege.Administrator, false);
                    _usercontrol.Set(CqsUser.Privilege.Login, _usercontrol.CfmUser.Username != "operator");
                    SetEditMode(true);
                }
                else CqsMessages.CannotEditAdmin();
            }
        }

        private void AddListViewItem(string username)
        {
            ListViewItem item = new ListViewItem(username);
            item.ImageIndex = 0;
            _listview.Items.Add(item);
        }

        public void Translate(Talrenix.Utilities.ResourceManager resources, System.Globalization.CultureInfo culture)
        {
            Text = resources.GetString("CQS_SecurityManager", culture);
            _btnAdd.Text = resources.GetString("CQS_Add");
            _btnClose.Text = resources.GetString("CQS_Close");
            _btnEdit.Text = resources.GetString("CQS_Edit");
            _btnRemove.Text = resources.GetString("CQS_Remove");
            _groupDetails.Text = resources.GetString("CQS_UserDetails");
            _groupUsers.Text = resources.GetString("CQS_Users");

            _usercontrol.Translate(resources, culture);
        }

        private void OnEditApply(object sender, EventArgs e)
        {
            // Commit copies the panel's values into CfmUser before that object is queued. Reusing
            // OnEditCancel then reloads the selected user from _db.Users and leaves edit mode.
            _usercontrol.Commit();
            _db.QueueUpdate(_usercontrol.CfmUser);
            OnEditCancel(null, null);
        }

        private void OnEditCancel(object sender, EventArgs e)
        {
            // Reloading the selected user discards any uncommitted edits in the panel.
            OnSelectedIndexChanged(null, null);
            SetEditMode(false);
        }

        private void SetEditMode(bool value)
        {
            // Apply and Cancel are visible only while editing. The list and the other buttons are
            // disabled so the selection cannot change during an edit.
            _btnEditCancel.Visible = value;
            _btnEditApply.Visible = value;

            _btnAdd.Enabled = !value;
            _btnClose.Enabled = !value;
            _btnEdit.Enabled = !value;
            _btnRemove.Enabled = !value;
            _listview.Enabled = !value;

            _usercontrol.SetAll(value);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Queued adds, removes and updates are committed to the database whenever the form is
            // disposed, before its components are released.
            _db.Commit();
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserManager));
            this._listview = new System.Windows.Forms.ListView();
            this._imagelist = new System.Windows.Forms.ImageList(this.components);
            this._paneluser = new System.Windows.Forms.Panel();
            this._btnEditApply = new System.Windows.Forms.Button();
            this._btnEditCancel = new System.Windows.Forms.Button();
            this._btnAdd = new System.Windows.Forms.Button();
            this._btnRemove = new System.Windows.Forms.Button();
            this._btnEdit = new System.Windows.Forms.Button();
            this._groupDetails = new System.Windows.Forms.GroupBox();
            this._groupUsers = new System.Windows.Forms.GroupBox();
            this._btnClose = new System.Windows.Forms.Button();
            this._paneluser.SuspendLayout();
            this._groupDetails.SuspendLayout();
            this._groupUsers.SuspendLayout();
            this.SuspendLayout();
            // 
            // _listview
            // 
            this._listview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._listview.HideSelection = false;
            this._listview.LargeImageList = this._imagelist;
            this._listview.Location = new System.Drawing.Point(8, 24);
            this._listview.Margin = new System.Windows.Forms.Padding(4);
            this._listview.MultiSelect = false;
            this._listview.Name = "_listview";
            this._listview.Size = new System.Drawing.Size(162, 344);
            this._listview.TabIndex = 0;
            this._listview.UseCompatibleStateImageBehavior = false;
            this._listview.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
            // 
            // _imagelist
            // 
            this._imagelist.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imagelist.ImageStream")));
            this._imagelist.TransparentColor = System.Drawing.Color.Transparent;
            this._imagelist.Images.SetKeyName(0, "user_green.png");
            // 
            // _paneluser
            // 
            this._paneluser.AutoScroll = true;
            this._paneluser.Controls.Add(this._btnEditApply);
            this._paneluser.Controls.Add(this._btnEditCancel);
            this._paneluser.Dock = System.Windows.Forms.DockStyle.Fill;
            this._paneluser.Location = new System.Drawing.Point(4, 23);
            this._paneluser.Margin = new System.Windows.Forms.Padding(4);
            this._paneluser.Name = "_paneluser";
            this._paneluser.Size = new System.Drawing.Size(642, 350);
            this._paneluser.TabIndex = 5;
            // 
            // _btnEditApply
            // 
            this._btnEditApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnEditApply.Image = global::CQSView.Properties.Resources.tick;
            this._btnEditApply.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._btnEditApply.Location = new System.Drawing.Point(414, 309);
            this._btnEditApply.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._btnEditApply.Name = "_btnEditApply";
            this._btnEditApply.Size = new System.Drawing.Size(109, 36);
            this._btnEditApply.TabIndex = 3;
            this._btnEditApply.Text = "Apply";
            this._btnEditApply.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._btnEditApply.UseVisualStyleBackColor = true;
            this._btnEditApply.Visible = false;
            this._btnEditApply.Click += new System.EventHandler(this.OnEditApply);
            // 
            // _btnEditCancel
            // 
            this._btnEditCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnEditCancel.Image = global::CQSView.Properties.Resources.cross;
            this._btnEditCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._btnEditCancel.Location = new System.Drawing.Point(530, 309);
            this._btnEditCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._btnEditCancel.Name = "_btnEditCancel";
            this._btnEditCancel.Size = new System.Drawing.Size(109, 36);
            this._btnEditCancel.TabIndex = 4;
            this._btnEditCancel.Text = "Cancel";
            this._btnEditCancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._btnEditCancel.UseVisualStyleBackColor = true;
            this._btnEditCancel.Visible = false;
            this._btnEditCancel.Click += new System.EventHandler(this.OnEditCancel);
            // 
            // _btnAdd
            // 
            this._btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._btnAdd.Image = global::CQSView.Properties.Resources.user_add;
            this._btnAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._btnAdd.Location = new System.Drawing.Point(15, 400);
            this._btnAdd.Margin = new System.Windows.Forms.Padding(4);
            this._btnAdd.Name = "_btnAdd";
            this._btnAdd.Size = new System.Drawing.Size(116, 35);
            this._btnAdd.TabIndex = 1;
            this._btnAdd.Text = "Add";
            this._btnAdd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._btnAdd.UseVisualStyleBackColor = true;
            this._btnAdd.Click += new System.EventHandler(this.OnAddUser);
            // 
            // _btnRemove
            // 
            this._btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._btnRemove.Image = global::CQSView.Properties.Resources.user_delete;
            this._btnRemove.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._btnRemove.Location = new System.Drawing.Point(262, 400);
            this._btnRemove.Margin = new System.Windows.Forms.Padding(4);
            this._btnRemove.Name = "_btnRemove";
            this._btnRemove.Size = new System.Drawing.Size(116, 35);
            this._btnRemove.TabIndex = 3;
            this._btnRemove.Text = "Remove";
            this._btnRemove.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._btnRemove.UseVisualStyleBackColor = true;
            this._btnRemove.Click += new System.EventHandler(this.OnRemoveUser);
            // 
            // _btnEdit
            // 
            this._btnEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._btnEdit.Image = global::CQSView.Properties.Resources.user_edit;
            this._btnEdit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._btnEdit.Location = new System.Drawing.Point(139, 400);
            this._btnEdit.Margin = new System.Windows.Forms.Padding(4);
            this._btnEdit.Name = "_btnEdit";
            this._btnEdit.Size = new System.Drawing.Size(116, 35);
            this._btnEdit.TabIndex = 2;
            this._btnEdit.Text = "Edit";
            this._btnEdit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._btnEdit.UseVisualStyleBackColor = true;
            this._btnEdit.Click += new System.EventHandler(this.OnEditUser);
            // 
            // _groupDetails
            // 
            this._groupDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._groupDetails.Controls.Add(this._paneluser);
            this._groupDetails.Location = new System.Drawing.Point(200, 15);
            this._groupDetails.Margin = new System.Windows.Forms.Padding(4);
            this._groupDetails.Name = "_groupDetails";
            this._groupDetails.Padding = new System.Windows.Forms.Padding(4);
            this._groupDetails.Size = new System.Drawing.Size(650, 377);
            this._groupDetails.TabIndex = 7;
            this._groupDetails.TabStop = false;
            this._groupDetails.Text = "User Details";
            // 
            // _groupUsers
            // 
            this._groupUsers.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this._groupUsers.Controls.Add(this._listview);
            this._groupUsers.Location = new System.Drawing.Point(15, 15);
            this._groupUsers.Margin = new System.Windows.Forms.Padding(4);
            this._groupUsers.Name = "_groupUsers";
            this._groupUsers.Padding = new System.Windows.Forms.Padding(4);
            this._groupUsers.Size = new System.Drawing.Size(178, 377);
            this._groupUsers.TabIndex = 8;
            this._groupUsers.TabStop = false;
            this._groupUsers.Text = "Users";
            // 
            // _btnClose
            // 
            this._btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnClose.Image = global::CQSView.Properties.Resources.tick;
            this._btnClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._btnClose.Location = new System.Drawing.Point(734, 400);
            this._btnClose.Margin = new System.Windows.Forms.Padding(4);
            this._btnClose.Name = "_btnClose";
            this._btnClose.Size = new System.Drawing.Size(116, 35);
            this._btnClose.TabIndex = 4;
            this._btnClose.Text = "Close";
            this._btnClose.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._btnClose.UseVisualStyleBackColor = true;
            // 
            // UserManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(865, 450);
            this.Controls.Add(this._groupUsers);
            this.Controls.Add(this._groupDetails);
            this.Controls.Add(this._btnEdit);
            this.Controls.Add(this._btnRemove);
            this.Controls.Add(this._btnAdd);
            this.Controls.Add(this._btnClose);
            this.Font = new System.Drawing.Font("Trebuchet MS", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "UserManager";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "User Manager";
            this._paneluser.ResumeLayout(false);
            this._groupDetails.ResumeLayout(false);
            this._groupUsers.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
        private System.ComponentModel.IContainer components;
        private CfmUserDatabase _db;
        /// <summary>
        /// Created during field initialization, so it exists before the constructor docks it into
        /// _paneluser.
        /// </summary>
        private UserPrivileges _usercontrol = new UserPrivileges();

        private int _oldindex;

        private System.Windows.Forms.Button _btnClose;
        private System.Windows.Forms.ListView _listview;
        private System.Windows.Forms.Panel _paneluser;
        private System.Windows.Forms.Button _btnAdd;
        private System.Windows.Forms.ImageList _imagelist;
        private System.Windows.Forms.Button _btnRemove;
        private System.Windows.Forms.Button _btnEdit;
        private System.Windows.Forms.GroupBox _groupDetails;
        private System.Windows.Forms.GroupBox _groupUsers;
        private System.Windows.Forms.Button _btnEditApply;
        private System.Windows.Forms.Button _btnEditCancel;
    }
}
