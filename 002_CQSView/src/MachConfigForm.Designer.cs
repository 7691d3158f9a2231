namespace CQSView
{
    partial class MachConfigForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button _btnCancel;
        private System.Windows.Forms.Button _btnApply;
        private System.Windows.Forms.TabControl _tabChannels;
        private System.Windows.Forms.Button _btnHelp;
        private System.Windows.Forms.Button _btnProfManager;
        private System.Windows.Forms.Button _btnLoadCfg;
        private System.Windows.Forms.Button _btnSaveCfg;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MachConfigForm));
            this._btnCancel = new System.Windows.Forms.Button();
            this._btnApply = new System.Windows.Forms.Button();
            this._tabChannels = new System.Windows.Forms.TabControl();
            this._btnHelp = new System.Windows.Forms.Button();
            this._btnProfManager = new System.Windows.Forms.Button();
            this._btnLoadCfg = new System.Windows.Forms.Button();
            this._btnSaveCfg = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _btnCancel
            // 
            this._btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Font = new System.Drawing.Font("Trebuchet MS", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this._btnCancel.Image = CQSView.Properties.Resources.cross;
            this._btnCancel.Location = new System.Drawing.Point(690, 493);
            this._btnCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(117, 32);
            this._btnCancel.TabIndex = 9;
            this._btnCancel.Text = "Cancel";
            this._btnCancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._btnCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._btnCancel.UseVisualStyleBackColor = true;
            // 
            // _btnApply
            // 
            this._btnApply.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this._btnApply.Font = new System.Drawing.Font("Trebuchet MS", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this._btnApply.Image = CQSView.Properties.Resources.tick;
            this._btnApply.Location = new System.Drawing.Point(567, 493);
            this._btnApply.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._btnApply.Name = "_btnApply";
            this._btnApply.Size = new System.Drawing.Size(117, 32);
            this._btnApply.TabIndex = 10;
            this._btnApply.Text = "Apply";
            this._btnApply.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._btnApply.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._btnApply.UseVisualStyleBackColor = true;
            this._btnApply.Click += new System.EventHandler(this.OnSave);
            // 
            // _tabChannels
            // 
            this._tabChannels.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._tabChannels.HotTrack = true;
            this._tabChannels.Location = new System.Drawing.Point(12, 50);
            this._tabChannels.Margin = new System.Windows.Forms.Padding(2);
            this._tabChannels.Name = "_tabChannels";
            this._tabChannels.SelectedIndex = 0;
            this._tabChannels.Size = new System.Drawing.Size(797, 417);
            this._tabChannels.TabIndex = 21;
            // 
            // _btnHelp
            // 
            this._btnHelp.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this._btnHelp.Font = new System.Drawing.Font("Trebuchet MS", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this._btnHelp.Image = CQSView.Properties.Resources.help;
            this._btnHelp.Location = new System.Drawing.Point(727, 12);
            this._btnHelp.Name = "_btnHelp";
            this._btnHelp.Size = new System.Drawing.Size(80, 33);
            this._btnHelp.TabIndex = 32;
            this._btnHelp.Text = "Help";
            this._btnHelp.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._btnHelp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._btnHelp.UseVisualStyleBackColor = true;
            this._btnHelp.Visible = false;
            // 
            // _btnProfManager
            // 
            this._btnProfManager.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this._btnProfManager.Font = new System.Drawing.Font("Trebuchet MS", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this._btnProfManager.Image = (System.Drawing.Image)resources.GetObject("_btnProfManager.Image");
            this._btnProfManager.Location = new System.Drawing.Point(518, 12);
            this._btnProfManager.Name = "_btnProfManager";
            this._btnProfManager.Size = new System.Drawing.Size(203, 33);
            this._btnProfManager.TabIndex = 31;
            this._btnProfManager.Text = "Profile Manager...";
            this._btnProfManager.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._btnProfManager.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._btnProfManager.UseVisualStyleBackColor = true;
            this._btnProfManager.Click += new System.EventHandler(this.OnImportExport);
            // 
            // _btnLoadCfg
            // 
            this._btnLoadCfg.Font = new System.Drawing.Font("Trebuchet MS", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this._btnLoadCfg.Image = (System.Drawing.Image)resources.GetObject("_btnLoadCfg.Image");
            this._btnLoadCfg.Location = new System.Drawing.Point(12, 12);
            this._btnLoadCfg.Name = "_btnLoadCfg";
            this._btnLoadCfg.Size = new System.Drawing.Size(161, 33);
            this._btnLoadCfg.TabIndex = 30;
            this._btnLoadCfg.Text = "Load...";
            this._btnLoadCfg.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._btnLoadCfg.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._btnLoadCfg.UseVisualStyleBackColor = true;
            this._btnLoadCfg.Click += new System.EventHandler(this.OnLoadConfig);
            // 
            // _btnSaveCfg
            // 
            this._btnSaveCfg.Font = new System.Drawing.Font("Trebuchet MS", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this._btnSaveCfg.Image = (System.Drawing.Image)resources.GetObject("_btnSaveCfg.Image");
            this._btnSaveCfg.Location = new System.Drawing.Point(179, 12);
            this._btnSaveCfg.Name = "_btnSaveCfg";
            this._btnSaveCfg.Size = new System.Drawing.Size(169, 33);
            this._btnSaveCfg.TabIndex = 29;
            this._btnSaveCfg.Tag = "Save";
            this._btnSaveCfg.Text = "Save...";
            this._btnSaveCfg.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._btnSaveCfg.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._btnSaveCfg.UseVisualStyleBackColor = true;
            this._btnSaveCfg.Click += new System.EventHandler(this.OnSaveConfig);
            // 
            // MachConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(819, 538);
            this.Controls.Add(this._btnHelp);
            this.Controls.Add(this._btnProfManager);
            this.Controls.Add(this._btnLoadCfg);
            this.Controls.Add(this._btnSaveCfg);
            this.Controls.Add(this._btnCancel);
            this.Controls.Add(this._btnApply);
            this.Controls.Add(this._tabChannels);
            this.Font = new System.Drawing.Font("Trebuchet MS", 10F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MachConfigForm";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
