namespace CQSView
{
    partial class LogChannelControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this._lblFirmware = new System.Windows.Forms.Label();
            this._lblDateTime = new System.Windows.Forms.Label();
            this._btnSet = new System.Windows.Forms.Button();
            this._lblLogCount = new System.Windows.Forms.Label();
            this._lblComment = new System.Windows.Forms.Label();
            this._txtComment = new System.Windows.Forms.TextBox();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this._hScroll = new System.Windows.Forms.HScrollBar();
            this._cmdNext = new System.Windows.Forms.Button();
            this._cmdLast = new System.Windows.Forms.Button();
            this._cmdPrev = new System.Windows.Forms.Button();
            this._cmdFirst = new System.Windows.Forms.Button();
            this._btnGotoEntry = new System.Windows.Forms.Button();
            this._lblProfile = new System.Windows.Forms.Label();
            this._ctrlCounterGraphics = new Talrenix.Cqs.Imaging.CounterGraphicsCtrl();
            System.Windows.Forms.Panel panel2 = new System.Windows.Forms.Panel();
            panel2.SuspendLayout();
            this._tableLayoutPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            panel2.Controls.Add(this._lblFirmware);
            panel2.Controls.Add(this._lblDateTime);
            panel2.Controls.Add(this._btnSet);
            panel2.Controls.Add(this._lblLogCount);
            panel2.Controls.Add(this._lblComment);
            panel2.Controls.Add(this._txtComment);
            panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            panel2.Location = new System.Drawing.Point(400, 253);
            panel2.Margin = new System.Windows.Forms.Padding(0);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(400, 151);
            panel2.TabIndex = 0;
            // 
            // _lblFirmware
            // 
            this._lblFirmware.AutoSize = true;
            this._lblFirmware.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblFirmware.Location = new System.Drawing.Point(208, 6);
            this._lblFirmware.Name = "_lblFirmware";
            this._lblFirmware.Size = new System.Drawing.Size(59, 16);
            this._lblFirmware.TabIndex = 9;
            this._lblFirmware.Text = "Firmware:";
            // 
            // _lblDateTime
            // 
            this._lblDateTime.AutoSize = true;
            this._lblDateTime.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblDateTime.Location = new System.Drawing.Point(4, 6);
            this._lblDateTime.Name = "_lblDateTime";
            this._lblDateTime.Size = new System.Drawing.Size(65, 16);
            this._lblDateTime.TabIndex = 8;
            this._lblDateTime.Text = "Timestamp:";
            // 
            // _btnSet
            // 
            this._btnSet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnSet.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._btnSet.Image = global::CQSView.Properties.Resources.comment_edit;
            this._btnSet.Location = new System.Drawing.Point(299, 122);
            this._btnSet.Name = "_btnSet";
            this._btnSet.Size = new System.Drawing.Size(98, 26);
            this._btnSet.TabIndex = 4;
            this._btnSet.Text = "Set";
            this._btnSet.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._btnSet.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._btnSet.UseVisualStyleBackColor = true;
            this._btnSet.Click += new System.EventHandler(this.OnSetComment);
            // 
            // _lblLogCount
            // 
            this._lblLogCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._lblLogCount.AutoSize = true;
            this._lblLogCount.Font = new System.Drawing.Font("Trebuchet MS", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblLogCount.Location = new System.Drawing.Point(326, 32);
            this._lblLogCount.Name = "_lblLogCount";
            this._lblLogCount.Size = new System.Drawing.Size(71, 18);
            this._lblLogCount.TabIndex = 5;
            this._lblLogCount.Text = "0000/0000";
            this._lblLogCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _lblComment
            // 
            this._lblComment.AutoSize = true;
            this._lblComment.Font = new System.Drawing.Font("Trebuchet MS", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblComment.Location = new System.Drawing.Point(4, 32);
            this._lblComment.Name = "_lblComment";
            this._lblComment.Size = new System.Drawing.Size(69, 18);
            this._lblComment.TabIndex = 3;
            this._lblComment.Text = "Comment:";
            // 
            // _txtComment
            // 
            this._txtComment.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._txtComment.Font = new System.Drawing.Font("Trebuchet MS", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._txtComment.Location = new System.Drawing.Point(3, 50);
            this._txtComment.Multiline = true;
            this._txtComment.Name = "_txtComment";
            this._txtComment.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this._txtComment.Size = new System.Drawing.Size(394, 68);
            this._txtComment.TabIndex = 2;
            this._txtComment.TextChanged += new System.EventHandler(this.OnCommentTextChanged);
            this._txtComment.Enter += new System.EventHandler(this.OnEnteringCommentField);
            this._txtComment.Leave += new System.EventHandler(this.OnLeavingCommentField);
            this._txtComment.MouseLeave += new System.EventHandler(this.OnMouseLeavingCommentField);
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.BackColor = System.Drawing.Color.White;
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._tableLayoutPanel.Controls.Add(this.panel1, 0, 4);
            this._tableLayoutPanel.Controls.Add(this._lblProfile, 1, 0);
            this._tableLayoutPanel.Controls.Add(panel2, 1, 2);
            this._tableLayoutPanel.Controls.Add(this._ctrlCounterGraphics, 0, 3);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 5;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 72.73F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 151F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 27.27F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(800, 517);
            this._tableLayoutPanel.TabIndex = 9;
            this._tableLayoutPanel.SetColumnSpan(this.panel1, 2);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this._hScroll);
            this.panel1.Controls.Add(this._cmdNext);
            this.panel1.Controls.Add(this._cmdLast);
            this.panel1.Controls.Add(this._cmdPrev);
            this.panel1.Controls.Add(this._cmdFirst);
            this.panel1.Controls.Add(this._btnGotoEntry);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 490);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(794, 24);
            this.panel1.TabIndex = 23;
            // 
            // _hScroll
            // 
            this._hScroll.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._hScroll.LargeChange = 1;
            this._hScroll.Location = new System.Drawing.Point(117, 0);
            this._hScroll.Maximum = 1;
            this._hScroll.Minimum = 1;
            this._hScroll.Name = "_hScroll";
            this._hScroll.Size = new System.Drawing.Size(488, 24);
            this._hScroll.TabIndex = 8;
            this._hScroll.Value = 1;
            // 
            // _cmdNext
            // 
            this._cmdNext.Dock = System.Windows.Forms.DockStyle.Right;
            this._cmdNext.Image = global::CQSView.Properties.Resources.arrow_right_skip;
            this._cmdNext.Location = new System.Drawing.Point(633, 0);
            this._cmdNext.Name = "_cmdNext";
            this._cmdNext.Size = new System.Drawing.Size(51, 24);
            this._cmdNext.TabIndex = 9;
            this._cmdNext.Tag = "Next";
            this._cmdNext.UseVisualStyleBackColor = true;
            this._cmdNext.Click += new System.EventHandler(this.OnNext);
            // 
            // _cmdLast
            // 
            this._cmdLast.Dock = System.Windows.Forms.DockStyle.Right;
            this._cmdLast.Image = global::CQSView.Properties.Resources.arrow_skip_last;
            this._cmdLast.Location = new System.Drawing.Point(684, 0);
            this._cmdLast.Name = "_cmdLast";
            this._cmdLast.Size = new System.Drawing.Size(51, 24);
            this._cmdLast.TabIndex = 10;
            this._cmdLast.Tag = "Last";
            this._cmdLast.UseVisualStyleBackColor = true;
            this._cmdLast.Click += new System.EventHandler(this.OnNext);
            // 
            // _cmdPrev
            // 
            this._cmdPrev.Dock = System.Windows.Forms.DockStyle.Left;
            this._cmdPrev.Enabled = false;
            this._cmdPrev.Image = global::CQSView.Properties.Resources.arrow_left_skip;
            this._cmdPrev.Location = new System.Drawing.Point(51, 0);
            this._cmdPrev.Name = "_cmdPrev";
            this._cmdPrev.Size = new System.Drawing.Size(51, 24);
            this._cmdPrev.TabIndex = 11;
            this._cmdPrev.Tag = "Prev";
            this._cmdPrev.UseVisualStyleBackColor = true;
            this._cmdPrev.Click += new System.EventHandler(this.OnNext);
            // 
            // _cmdFirst
            // 
            this._cmdFirst.Dock = System.Windows.Forms.DockStyle.Left;
            this._cmdFirst.Enabled = false;
            this._cmdFirst.Image = global::CQSView.Properties.Resources.arrow_skip_first;
            this._cmdFirst.Location = new System.Drawing.Point(0, 0);
            this._cmdFirst.Name = "_cmdFirst";
            this._cmdFirst.Size = new System.Drawing.Size(51, 24);
            this._cmdFirst.TabIndex = 12;
            this._cmdFirst.Tag = "First";
            this._cmdFirst.UseVisualStyleBackColor = true;
            this._cmdFirst.Click += new System.EventHandler(this.OnNext);
            // 
            // _btnGotoEntry
            // 
            this._btnGotoEntry.Dock = System.Windows.Forms.DockStyle.Right;
            this._btnGotoEntry.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._btnGotoEntry.Image = global::CQSView.Properties.Resources.arrow_up;
            this._btnGotoEntry.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._btnGotoEntry.Location = new System.Drawing.Point(735, 0);
            this._btnGotoEntry.Name = "_btnGotoEntry";
            this._btnGotoEntry.Size = new System.Drawing.Size(59, 24);
            this._btnGotoEntry.TabIndex = 7;
            this._btnGotoEntry.Text = "Goto";
            this._btnGotoEntry.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._btnGotoEntry.UseVisualStyleBackColor = true;
            this._btnGotoEntry.Click += new System.EventHandler(this.OnGotoEntry);
            // 
            // _lblProfile
            // 
            this._lblProfile.BackColor = System.Drawing.Color.LightSteelBlue;
            this._lblProfile.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblProfile.Font = new System.Drawing.Font("Trebuchet MS", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblProfile.Location = new System.Drawing.Point(403, 0);
            this._lblProfile.Name = "_lblProfile";
            this._lblProfile.Size = new System.Drawing.Size(394, 30);
            this._lblProfile.TabIndex = 21;
            this._lblProfile.Text = "No Current Part Number";
            this._lblProfile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _ctrlCounterGraphics
            // 
            this._ctrlCounterGraphics.CDA_Limit = ((uint)(0u));
            this._tableLayoutPanel.SetColumnSpan(this._ctrlCounterGraphics, 2);
            this._ctrlCounterGraphics.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ctrlCounterGraphics.Font = new System.Drawing.Font("Trebuchet MS", 9.9F);
            this._ctrlCounterGraphics.Location = new System.Drawing.Point(4, 410);
            this._ctrlCounterGraphics.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this._ctrlCounterGraphics.Name = "_ctrlCounterGraphics";
            this._ctrlCounterGraphics.SensorUnits = null;
            this._ctrlCounterGraphics.Size = new System.Drawing.Size(792, 71);
            this._ctrlCounterGraphics.TabIndex = 24;
            // 
            // LogChannelControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._tableLayoutPanel);
            this.Font = new System.Drawing.Font("Trebuchet MS", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "LogChannelControl";
            this.Size = new System.Drawing.Size(800, 517);
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            this._tableLayoutPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.Label _lblComment;
        private System.Windows.Forms.TextBox _txtComment;
        private System.Windows.Forms.Label _lblLogCount;
        private System.Windows.Forms.Button _btnSet;
        private System.Windows.Forms.Button _btnGotoEntry;
        private System.Windows.Forms.Label _lblDateTime;
        private System.Windows.Forms.Label _lblProfile;
        private System.Windows.Forms.Label _lblFirmware;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.HScrollBar _hScroll;
        private System.Windows.Forms.Button _cmdNext;
        private System.Windows.Forms.Button _cmdLast;
        private System.Windows.Forms.Button _cmdPrev;
        private System.Windows.Forms.Button _cmdFirst;
        private Talrenix.Cqs.Imaging.CounterGraphicsCtrl _ctrlCounterGraphics;
    }
}
