namespace CQSView
{
    partial class MiniView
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this._panHRTol = new System.Windows.Forms.Panel();
            this.lblMarker = new System.Windows.Forms.Label();
            this._lblContactTime = new System.Windows.Forms.Label();
            this._lblThreshLimit = new System.Windows.Forms.Label();
            this._panButtons = new System.Windows.Forms.Panel();
            this._picFace = new System.Windows.Forms.PictureBox();
            this._btnExpand = new System.Windows.Forms.Button();
            this._lblChanName = new System.Windows.Forms.Label();
            this._lblProfile = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this._picConnStatus = new System.Windows.Forms.PictureBox();
            this._panHRTol.SuspendLayout();
            this._panButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._picFace)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._picConnStatus)).BeginInit();
            this.SuspendLayout();
            // 
            // _panHRTol
            // 
            this._panHRTol.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._panHRTol.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._panHRTol.Controls.Add(this.lblMarker);
            this._panHRTol.Controls.Add(this._lblContactTime);
            this._panHRTol.Location = new System.Drawing.Point(36, 43);
            this._panHRTol.Name = "_panHRTol";
            this._panHRTol.Size = new System.Drawing.Size(88, 144);
            this._panHRTol.TabIndex = 6;
            // 
            // lblMarker
            // 
            this.lblMarker.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMarker.BackColor = System.Drawing.Color.Black;
            this.lblMarker.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMarker.Location = new System.Drawing.Point(1, 24);
            this.lblMarker.Name = "lblMarker";
            this.lblMarker.Size = new System.Drawing.Size(84, 2);
            this.lblMarker.TabIndex = 1;
            this.lblMarker.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _lblContactTime
            // 
            this._lblContactTime.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._lblContactTime.BackColor = System.Drawing.Color.Transparent;
            this._lblContactTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblContactTime.Location = new System.Drawing.Point(3, 45);
            this._lblContactTime.MinimumSize = new System.Drawing.Size(53, 19);
            this._lblContactTime.Name = "_lblContactTime";
            this._lblContactTime.Size = new System.Drawing.Size(80, 68);
            this._lblContactTime.TabIndex = 0;
            this._lblContactTime.Text = "0.0%";
            this._lblContactTime.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // _lblThreshLimit
            // 
            this._lblThreshLimit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._lblThreshLimit.BackColor = System.Drawing.Color.Transparent;
            this._lblThreshLimit.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblThreshLimit.Location = new System.Drawing.Point(41, 0);
            this._lblThreshLimit.MinimumSize = new System.Drawing.Size(53, 19);
            this._lblThreshLimit.Name = "_lblThreshLimit";
            this._lblThreshLimit.Size = new System.Drawing.Size(81, 40);
            this._lblThreshLimit.TabIndex = 0;
            this._lblThreshLimit.Text = "0.0% Limit";
            this._lblThreshLimit.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _panButtons
            // 
            this._panButtons.BackColor = System.Drawing.Color.White;
            this._panButtons.Controls.Add(this._picFace);
            this._panButtons.Controls.Add(this._btnExpand);
            this._panButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._panButtons.Location = new System.Drawing.Point(0, 241);
            this._panButtons.Name = "_panButtons";
            this._panButtons.Size = new System.Drawing.Size(160, 39);
            this._panButtons.TabIndex = 8;
            // 
            // _picFace
            // 
            this._picFace.BackColor = System.Drawing.Color.Lime;
            this._picFace.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._picFace.Image = global::CQSView.Properties.Resources.FaceHappy;
            this._picFace.Location = new System.Drawing.Point(0, 0);
            this._picFace.Name = "_picFace";
            this._picFace.Size = new System.Drawing.Size(124, 39);
            this._picFace.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this._picFace.TabIndex = 1;
            this._picFace.TabStop = false;
            // 
            // _btnExpand
            // 
            this._btnExpand.Dock = System.Windows.Forms.DockStyle.Right;
            this._btnExpand.FlatAppearance.BorderSize = 0;
            this._btnExpand.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnExpand.Image = global::CQSView.Properties.Resources.SwitchToFull;
            this._btnExpand.Location = new System.Drawing.Point(124, 0);
            this._btnExpand.Name = "_btnExpand";
            this._btnExpand.Size = new System.Drawing.Size(36, 39);
            this._btnExpand.TabIndex = 0;
            this._btnExpand.UseVisualStyleBackColor = true;
            this._btnExpand.Click += new System.EventHandler(this.OnExpand);
            // 
            // _lblChanName
            // 
            this._lblChanName.Location = new System.Drawing.Point(0, 223);
            this._lblChanName.Name = "_lblChanName";
            this._lblChanName.Size = new System.Drawing.Size(160, 18);
            this._lblChanName.TabIndex = 9;
            this._lblChanName.Text = "Channel Name";
            this._lblChanName.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this._lblChanName.Visible = false;
            // 
            // _lblProfile
            // 
            this._lblProfile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._lblProfile.BackColor = System.Drawing.Color.White;
            this._lblProfile.Location = new System.Drawing.Point(-1, 0);
            this._lblProfile.Name = "_lblProfile";
            this._lblProfile.Size = new System.Drawing.Size(129, 28);
            this._lblProfile.TabIndex = 10;
            this._lblProfile.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel1.Controls.Add(this._panHRTol);
            this.panel1.Controls.Add(this._lblThreshLimit);
            this.panel1.Location = new System.Drawing.Point(0, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(160, 190);
            this.panel1.TabIndex = 12;
            // 
            // _picConnStatus
            // 
            this._picConnStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._picConnStatus.Image = global::CQSView.Properties.Resources.NotConnected;
            this._picConnStatus.Location = new System.Drawing.Point(127, 0);
            this._picConnStatus.Name = "_picConnStatus";
            this._picConnStatus.Size = new System.Drawing.Size(33, 28);
            this._picConnStatus.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this._picConnStatus.TabIndex = 11;
            this._picConnStatus.TabStop = false;
            // 
            // MiniView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this._picConnStatus);
            this.Controls.Add(this._lblProfile);
            this.Controls.Add(this._lblChanName);
            this.Controls.Add(this._panButtons);
            this.Name = "MiniView";
            this.Size = new System.Drawing.Size(160, 280);
            this._panHRTol.ResumeLayout(false);
            this._panButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._picFace)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._picConnStatus)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel _panHRTol;
        private System.Windows.Forms.Panel _panButtons;
        private System.Windows.Forms.Button _btnExpand;
        private System.Windows.Forms.PictureBox _picFace;
        private System.Windows.Forms.Label _lblChanName;
        private System.Windows.Forms.Label _lblProfile;
        private System.Windows.Forms.PictureBox _picConnStatus;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label _lblThreshLimit;
        private System.Windows.Forms.Label _lblContactTime;
        private System.Windows.Forms.Label lblMarker;
    }
}
