using System;
using System.Windows.Forms;

namespace AutogenNET
{
    partial class AutogenForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (_controller != null)
            {
                _controller.Dispose();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.StatusStrip _statusStrip;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutogenForm));
            this._tsStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this._panel = new System.Windows.Forms.Panel();
            this._groupProgress = new System.Windows.Forms.GroupBox();
            this._lblAddress = new System.Windows.Forms.Label();
            this._txtAddress = new System.Windows.Forms.TextBox();
            this._progress = new System.Windows.Forms.ProgressBar();
            this._lblCount = new System.Windows.Forms.Label();
            this._groupConnect = new System.Windows.Forms.GroupBox();
            this._cmbTarget = new System.Windows.Forms.ComboBox();
            this._cmbType = new System.Windows.Forms.ComboBox();
            this._txtip = new System.Windows.Forms.TextBox();
            this._groupFile = new System.Windows.Forms.GroupBox();
            this._lblFirmware = new System.Windows.Forms.Label();
            this._txtFilename = new System.Windows.Forms.TextBox();
            this._pnlWarning = new System.Windows.Forms.Panel();
            this._lblWarning = new System.Windows.Forms.Label();
            this._menuStrip = new System.Windows.Forms.MenuStrip();
            this._tsViewMenu = new System.Windows.Forms.ToolStripMenuItem();
            this._tsViewHistory = new System.Windows.Forms.ToolStripMenuItem();
            this._tooltip = new System.Windows.Forms.ToolTip(this.components);
            this._rtfHistory = new System.Windows.Forms.RichTextBox();
            this._btnCancel = new System.Windows.Forms.Button();
            this._btnStart = new System.Windows.Forms.Button();
            this._btnOpen = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this._mSystem = new System.Windows.Forms.ToolStripMenuItem();
            this._mSettings = new System.Windows.Forms.ToolStripMenuItem();
            this._mProfileEditor = new System.Windows.Forms.ToolStripMenuItem();
            this._mExit = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._mAbout = new System.Windows.Forms.ToolStripMenuItem();
            _statusStrip = new System.Windows.Forms.StatusStrip();
            System.Windows.Forms.ToolStripSeparator toolSeperator = new System.Windows.Forms.ToolStripSeparator();
            _statusStrip.SuspendLayout();
            this._panel.SuspendLayout();
            this._groupProgress.SuspendLayout();
            this._groupConnect.SuspendLayout();
            this._groupFile.SuspendLayout();
            this._pnlWarning.SuspendLayout();
            this._menuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // _statusStrip
            // 
            _statusStrip.Font = new System.Drawing.Font("Trebuchet MS", 9.75F);
            _statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._tsStatus});
            _statusStrip.Location = new System.Drawing.Point(0, 282);
            _statusStrip.Name = "_statusStrip";
            _statusStrip.Size = new System.Drawing.Size(730, 22);
            _statusStrip.SizingGrip = false;
            _statusStrip.TabIndex = 0;
            // 
            // _tsStatus
            // 
            this._tsStatus.Name = "_tsStatus";
            this._tsStatus.Size = new System.Drawing.Size(715, 17);
            this._tsStatus.Spring = true;
            this._tsStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _panel
            // 
            this._panel.Controls.Add(this._groupProgress);
            this._panel.Controls.Add(this._groupConnect);
            this._panel.Controls.Add(this._groupFile);
            this._panel.Controls.Add(this._pnlWarning);
            this._panel.Dock = System.Windows.Forms.DockStyle.Left;
            this._panel.Location = new System.Drawing.Point(0, 26);
            this._panel.Name = "_panel";
            this._panel.Size = new System.Drawing.Size(368, 256);
            this._panel.TabIndex = 1;
            // 
            // _groupProgress
            // 
            this._groupProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._groupProgress.Controls.Add(this._lblAddress);
            this._groupProgress.Controls.Add(this._txtAddress);
            this._groupProgress.Controls.Add(this._progress);
            this._groupProgress.Controls.Add(this._lblCount);
            this._groupProgress.Controls.Add(this._btnCancel);
            this._groupProgress.Controls.Add(this._btnStart);
            this._groupProgress.Font = new System.Drawing.Font("Trebuchet MS", 9.75F, System.Drawing.FontStyle.Bold);
            this._groupProgress.Location = new System.Drawing.Point(12, 156);
            this._groupProgress.Name = "_groupProgress";
            this._groupProgress.Size = new System.Drawing.Size(344, 79);
            this._groupProgress.TabIndex = 2;
            this._groupProgress.TabStop = false;
            this._groupProgress.Text = "Progress";
            // 
            // _lblAddress
            // 
            this._lblAddress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._lblAddress.Font = new System.Drawing.Font("Trebuchet MS", 9.75F);
            this._lblAddress.Location = new System.Drawing.Point(7, 50);
            this._lblAddress.Name = "_lblAddress";
            this._lblAddress.Size = new System.Drawing.Size(69, 23);
            this._lblAddress.TabIndex = 2;
            this._lblAddress.Text = "Address:";
            this._lblAddress.Visible = false;
            // 
            // _txtAddress
            // 
            this._txtAddress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._txtAddress.Font = new System.Drawing.Font("Trebuchet MS", 9.75F);
            this._txtAddress.Location = new System.Drawing.Point(79, 47);
            this._txtAddress.MaxLength = 2;
            this._txtAddress.Name = "_txtAddress";
            this._txtAddress.Size = new System.Drawing.Size(37, 23);
            this._txtAddress.TabIndex = 3;
            this._txtAddress.Text = "0";
            this._txtAddress.Visible = false;
            // 
            // _progress
            // 
            this._progress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._progress.Location = new System.Drawing.Point(6, 19);
            this._progress.Name = "_progress";
            this._progress.Size = new System.Drawing.Size(238, 17);
            this._progress.TabIndex = 0;
            // 
            // _lblCount
            // 
            this._lblCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._lblCount.Font = new System.Drawing.Font("Trebuchet MS", 9.75F);
            this._lblCount.Location = new System.Drawing.Point(250, 19);
            this._lblCount.Name = "_lblCount";
            this._lblCount.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this._lblCount.Size = new System.Drawing.Size(88, 17);
            this._lblCount.TabIndex = 1;
            this._lblCount.Text = "00000/00000";
            // 
            // _groupConnect
            // 
            this._groupConnect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._groupConnect.Controls.Add(this._cmbTarget);
            this._groupConnect.Controls.Add(this._cmbType);
            this._groupConnect.Controls.Add(this._txtip);
            this._groupConnect.Font = new System.Drawing.Font("Trebuchet MS", 9.75F, System.Drawing.FontStyle.Bold);
            this._groupConnect.Location = new System.Drawing.Point(12, 90);
            this._groupConnect.Name = "_groupConnect";
            this._groupConnect.Padding = new System.Windows.Forms.Padding(10);
            this._groupConnect.Size = new System.Drawing.Size(344, 60);
            this._groupConnect.TabIndex = 1;
            this._groupConnect.TabStop = false;
            this._groupConnect.Text = "Connection Target";
            // 
            // _cmbTarget
            // 
            this._cmbTarget.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbTarget.Font = new System.Drawing.Font("Trebuchet MS", 9.75F);
            this._cmbTarget.FormattingEnabled = true;
            this._cmbTarget.Items.AddRange(new object[] {
            "Serial Port",
            "USB"});
            this._cmbTarget.Location = new System.Drawing.Point(104, 26);
            this._cmbTarget.Name = "_cmbTarget";
            this._cmbTarget.Size = new System.Drawing.Size(234, 26);
            this._cmbTarget.TabIndex = 1;
            // 
            // _cmbType
            // 
            this._cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbType.Font = new System.Drawing.Font("Trebuchet MS", 9.75F);
            this._cmbType.FormattingEnabled = true;
            this._cmbType.Items.AddRange(new object[] {
            "Serial Port",
            "USB",
            "Ethernet"});
            this._cmbType.Location = new System.Drawing.Point(6, 26);
            this._cmbType.Name = "_cmbType";
            this._cmbType.Size = new System.Drawing.Size(98, 26);
            this._cmbType.TabIndex = 0;
            // 
            // _txtip
            // 
            this._txtip.Dock = System.Windows.Forms.DockStyle.Fill;
            this._txtip.Location = new System.Drawing.Point(10, 26);
            this._txtip.Name = "_txtip";
            this._txtip.Size = new System.Drawing.Size(324, 23);
            this._txtip.TabIndex = 2;
            this._txtip.Visible = false;
            // 
            // _groupFile
            // 
            this._groupFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._groupFile.Controls.Add(this._lblFirmware);
            this._groupFile.Controls.Add(this._txtFilename);
            this._groupFile.Controls.Add(this._btnOpen);
            this._groupFile.Font = new System.Drawing.Font("Trebuchet MS", 9.75F, System.Drawing.FontStyle.Bold);
            this._groupFile.Location = new System.Drawing.Point(12, 3);
            this._groupFile.Name = "_groupFile";
            this._groupFile.Size = new System.Drawing.Size(344, 81);
            this._groupFile.TabIndex = 0;
            this._groupFile.TabStop = false;
            this._groupFile.Text = "Firmware File";
            // 
            // _lblFirmware
            // 
            this._lblFirmware.AutoSize = true;
            this._lblFirmware.Font = new System.Drawing.Font("Trebuchet MS", 9.75F, System.Drawing.FontStyle.Italic);
            this._lblFirmware.Location = new System.Drawing.Point(12, 52);
            this._lblFirmware.Name = "_lblFirmware";
            this._lblFirmware.Size = new System.Drawing.Size(0, 18);
            this._lblFirmware.TabIndex = 2;
            // 
            // _txtFilename
            // 
            this._txtFilename.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._txtFilename.Font = new System.Drawing.Font("Trebuchet MS", 9.75F);
            this._txtFilename.Location = new System.Drawing.Point(6, 19);
            this._txtFilename.Name = "_txtFilename";
            this._txtFilename.ReadOnly = true;
            this._txtFilename.Size = new System.Drawing.Size(332, 23);
            this._txtFilename.TabIndex = 0;
            // 
            // _pnlWarning
            // 
            this._pnlWarning.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._pnlWarning.BackColor = System.Drawing.Color.White;
            this._pnlWarning.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._pnlWarning.Controls.Add(this.pictureBox1);
            this._pnlWarning.Controls.Add(this._lblWarning);
            this._pnlWarning.Location = new System.Drawing.Point(12, 167);
            this._pnlWarning.Name = "_pnlWarning";
            this._pnlWarning.Size = new System.Drawing.Size(344, 86);
            this._pnlWarning.TabIndex = 4;
            this._pnlWarning.Visible = false;
            // 
            // _lblWarning
            // 
            this._lblWarning.BackColor = System.Drawing.Color.White;
            this._lblWarning.Dock = System.Windows.Forms.DockStyle.Right;
            this._lblWarning.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this._lblWarning.Location = new System.Drawing.Point(62, 0);
            this._lblWarning.Name = "_lblWarning";
            this._lblWarning.Size = new System.Drawing.Size(280, 84);
            this._lblWarning.TabIndex = 0;
            this._lblWarning.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _menuStrip
            // 
            this._menuStrip.Font = new System.Drawing.Font("Trebuchet MS", 9.75F);
            this._menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._mSystem,
            this._tsViewMenu,
            this.helpToolStripMenuItem});
            this._menuStrip.Location = new System.Drawing.Point(0, 0);
            this._menuStrip.Name = "_menuStrip";
            this._menuStrip.Size = new System.Drawing.Size(730, 26);
            this._menuStrip.TabIndex = 0;
            this._menuStrip.Text = "menuStrip1";
            // 
            // _tsViewMenu
            // 
            this._tsViewMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._tsViewHistory});
            this._tsViewMenu.Name = "_tsViewMenu";
            this._tsViewMenu.Size = new System.Drawing.Size(47, 22);
            this._tsViewMenu.Text = "&View";
            // 
            // _tsViewHistory
            // 
            this._tsViewHistory.Name = "_tsViewHistory";
            this._tsViewHistory.Size = new System.Drawing.Size(118, 22);
            this._tsViewHistory.Text = "History";
            this._tsViewHistory.Click += new System.EventHandler(this.OnViewHistory);
            // 
            // _rtfHistory
            // 
            this._rtfHistory.BackColor = System.Drawing.Color.White;
            this._rtfHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this._rtfHistory.ForeColor = System.Drawing.Color.SteelBlue;
            this._rtfHistory.Location = new System.Drawing.Point(368, 26);
            this._rtfHistory.Name = "_rtfHistory";
            this._rtfHistory.ReadOnly = true;
            this._rtfHistory.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedBoth;
            this._rtfHistory.ShowSelectionMargin = true;
            this._rtfHistory.Size = new System.Drawing.Size(362, 256);
            this._rtfHistory.TabIndex = 3;
            this._rtfHistory.Text = "";
            this._rtfHistory.WordWrap = false;
            // 
            // _btnCancel
            // 
            this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnCancel.Font = new System.Drawing.Font("Trebuchet MS", 9.75F);
            this._btnCancel.Image = global::AutogenNET.Properties.Resources.cross;
            this._btnCancel.Location = new System.Drawing.Point(250, 46);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(88, 27);
            this._btnCancel.TabIndex = 5;
            this._btnCancel.Text = "&Close";
            this._btnCancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._btnCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._btnCancel.UseVisualStyleBackColor = true;
            // 
            // _btnStart
            // 
            this._btnStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnStart.Font = new System.Drawing.Font("Trebuchet MS", 9.75F);
            this._btnStart.Image = ((System.Drawing.Image)(resources.GetObject("_btnStart.Image")));
            this._btnStart.Location = new System.Drawing.Point(157, 46);
            this._btnStart.Name = "_btnStart";
            this._btnStart.Size = new System.Drawing.Size(87, 27);
            this._btnStart.TabIndex = 4;
            this._btnStart.Text = "S&tart";
            this._btnStart.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._btnStart.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._btnStart.UseVisualStyleBackColor = true;
            // 
            // _btnOpen
            // 
            this._btnOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnOpen.Font = new System.Drawing.Font("Trebuchet MS", 9.75F);
            this._btnOpen.Image = global::AutogenNET.Properties.Resources.book_open;
            this._btnOpen.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._btnOpen.Location = new System.Drawing.Point(250, 48);
            this._btnOpen.Name = "_btnOpen";
            this._btnOpen.Size = new System.Drawing.Size(88, 27);
            this._btnOpen.TabIndex = 1;
            this._btnOpen.Text = "&Open ...";
            this._btnOpen.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._btnOpen.UseVisualStyleBackColor = true;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(9, 17);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(53, 54);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            // 
            // _mSystem
            // 
            this._mSystem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._mSettings,
            this._mProfileEditor,
            toolSeperator,
            this._mExit});
            this._mSystem.Image = global::AutogenNET.Properties.Resources.server;
            this._mSystem.Name = "_mSystem";
            this._mSystem.Size = new System.Drawing.Size(78, 22);
            this._mSystem.Text = "&System";
            // 
            // _mSettings
            // 
            this._mSettings.Image = global::AutogenNET.Properties.Resources.cog;
            this._mSettings.Name = "_mSettings";
            this._mSettings.Size = new System.Drawing.Size(180, 22);
            this._mSettings.Text = "S&ettings ...";
            this._mSettings.Click += new System.EventHandler(this.OnSettings);
            // 
            // _mProfileEditor
            // 
            this._mProfileEditor.Image = global::AutogenNET.Properties.Resources.wrench;
            this._mProfileEditor.Name = "_mProfileEditor";
            this._mProfileEditor.Size = new System.Drawing.Size(180, 22);
            this._mProfileEditor.Text = "Profile Editor...";
            this._mProfileEditor.Click += new System.EventHandler(this.OnProfileEditor);
            // 
            // toolSeperator
            // 
            toolSeperator.Name = "toolSeperator";
            toolSeperator.Size = new System.Drawing.Size(177, 6);
            // 
            // _mExit
            // 
            this._mExit.Image = global::AutogenNET.Properties.Resources.cross;
            this._mExit.Name = "_mExit";
            this._mExit.Size = new System.Drawing.Size(180, 22);
            this._mExit.Text = "E&xit";
            this._mExit.Click += new System.EventHandler(this.OnExit);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._mAbout});
            this.helpToolStripMenuItem.Image = global::AutogenNET.Properties.Resources.help;
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(62, 22);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // _mAbout
            // 
            this._mAbout.Image = global::AutogenNET.Properties.Resources.information;
            this._mAbout.Name = "_mAbout";
            this._mAbout.Size = new System.Drawing.Size(129, 22);
            this._mAbout.Text = "&About ...";
            this._mAbout.Click += new System.EventHandler(this.OnAbout);
            // 
            // AutogenForm
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(730, 304);
            this.Controls.Add(this._rtfHistory);
            this.Controls.Add(this._panel);
            this.Controls.Add(_statusStrip);
            this.Controls.Add(this._menuStrip);
            this.Font = new System.Drawing.Font("Trebuchet MS", 9.75F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AutogenForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Autogen.NET";
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragEnter);
            _statusStrip.ResumeLayout(false);
            _statusStrip.PerformLayout();
            this._panel.ResumeLayout(false);
            this._groupProgress.ResumeLayout(false);
            this._groupProgress.PerformLayout();
            this._groupConnect.ResumeLayout(false);
            this._groupConnect.PerformLayout();
            this._groupFile.ResumeLayout(false);
            this._groupFile.PerformLayout();
            this._pnlWarning.ResumeLayout(false);
            this._menuStrip.ResumeLayout(false);
            this._menuStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        private ToolStripStatusLabel _tsStatus;
        private MenuStrip _menuStrip;
        private ToolStripMenuItem _mSystem;
        private ToolStripMenuItem _mSettings;
        private ToolStripMenuItem _mExit;
        private Panel _panel;
        private GroupBox _groupProgress;
        private ProgressBar _progress;
        private Label _lblCount;
        private Button _btnCancel;
        private Button _btnStart;
        private GroupBox _groupConnect;
        private GroupBox _groupFile;
        private Button _btnOpen;
        private TextBox _txtFilename;
        private ComboBox _cmbType;
        private ComboBox _cmbTarget;
        private Label _lblFirmware;
        private TextBox _txtip;
        private Label _lblAddress;
        private TextBox _txtAddress;
        private ToolTip _tooltip;
        private Label _lblWarning;
        private Panel _pnlWarning;
        private PictureBox pictureBox1;
        private RichTextBox _rtfHistory;
        private ToolStripMenuItem _tsViewMenu;
        private ToolStripMenuItem _tsViewHistory;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem _mAbout;
        private ToolStripMenuItem _mProfileEditor;
    }
}
