namespace Talrenix.Cqs.Imaging {
    partial class CounterGraphicsCtrl {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this._lblPasses = new System.Windows.Forms.Label();
            this._lblFails = new System.Windows.Forms.Label();
            this._lblTotal = new System.Windows.Forms.Label();
            this._lblScrap = new System.Windows.Forms.Label();
            this._tlpCounters = new System.Windows.Forms.TableLayoutPanel();
            this._picPass = new System.Windows.Forms.PictureBox();
            this._picFail = new System.Windows.Forms.PictureBox();
            this._picScap = new System.Windows.Forms.PictureBox();
            this._picTotal = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this._picConnStatus = new System.Windows.Forms.PictureBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._picFace = new System.Windows.Forms.PictureBox();
            this._lblContactTime = new System.Windows.Forms.Label();
            this._lblThreshold = new System.Windows.Forms.Label();
            this._tlpCounters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._picPass)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._picFail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._picScap)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._picTotal)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._picConnStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._picFace)).BeginInit();
            this.SuspendLayout();
            // 
            // _lblPasses
            // 
            this._lblPasses.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblPasses.Location = new System.Drawing.Point(52, 0);
            this._lblPasses.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._lblPasses.Name = "_lblPasses";
            this._lblPasses.Size = new System.Drawing.Size(97, 95);
            this._lblPasses.TabIndex = 4;
            this._lblPasses.Text = "0";
            this._lblPasses.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _lblFails
            // 
            this._lblFails.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblFails.Location = new System.Drawing.Point(205, 0);
            this._lblFails.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._lblFails.Name = "_lblFails";
            this._lblFails.Size = new System.Drawing.Size(97, 95);
            this._lblFails.TabIndex = 4;
            this._lblFails.Text = "0";
            this._lblFails.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _lblTotal
            // 
            this._lblTotal.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblTotal.Location = new System.Drawing.Point(358, 0);
            this._lblTotal.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._lblTotal.Name = "_lblTotal";
            this._lblTotal.Size = new System.Drawing.Size(97, 95);
            this._lblTotal.TabIndex = 4;
            this._lblTotal.Text = "0";
            this._lblTotal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _lblScrap
            // 
            this._lblScrap.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblScrap.ForeColor = System.Drawing.Color.Red;
            this._lblScrap.Location = new System.Drawing.Point(511, 0);
            this._lblScrap.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._lblScrap.Name = "_lblScrap";
            this._lblScrap.Size = new System.Drawing.Size(70, 95);
            this._lblScrap.TabIndex = 4;
            this._lblScrap.Text = "0.0%";
            this._lblScrap.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _tlpCounters
            // 
            this._tlpCounters.ColumnCount = 9;
            this._tlpCounters.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpCounters.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this._tlpCounters.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpCounters.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this._tlpCounters.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpCounters.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this._tlpCounters.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpCounters.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this._tlpCounters.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this._tlpCounters.Controls.Add(this._picPass, 0, 0);
            this._tlpCounters.Controls.Add(this._lblPasses, 1, 0);
            this._tlpCounters.Controls.Add(this._lblScrap, 7, 0);
            this._tlpCounters.Controls.Add(this._picFail, 2, 0);
            this._tlpCounters.Controls.Add(this._picScap, 6, 0);
            this._tlpCounters.Controls.Add(this._lblTotal, 5, 0);
            this._tlpCounters.Controls.Add(this._lblFails, 3, 0);
            this._tlpCounters.Controls.Add(this._picTotal, 4, 0);
            this._tlpCounters.Controls.Add(this.panel1, 8, 0);
            this._tlpCounters.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpCounters.Location = new System.Drawing.Point(0, 0);
            this._tlpCounters.Name = "_tlpCounters";
            this._tlpCounters.RowCount = 1;
            this._tlpCounters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpCounters.Size = new System.Drawing.Size(718, 95);
            this._tlpCounters.TabIndex = 6;
            // 
            // _picPass
            // 
            this._picPass.Dock = System.Windows.Forms.DockStyle.Fill;
            this._picPass.Image = global::Talrenix.Cqs.Properties.Resources.ProdPass;
            this._picPass.Location = new System.Drawing.Point(4, 6);
            this._picPass.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this._picPass.Name = "_picPass";
            this._picPass.Size = new System.Drawing.Size(40, 83);
            this._picPass.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this._picPass.TabIndex = 0;
            this._picPass.TabStop = false;
            // 
            // _picFail
            // 
            this._picFail.Dock = System.Windows.Forms.DockStyle.Fill;
            this._picFail.Image = global::Talrenix.Cqs.Properties.Resources.ProdFail;
            this._picFail.Location = new System.Drawing.Point(157, 6);
            this._picFail.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this._picFail.Name = "_picFail";
            this._picFail.Size = new System.Drawing.Size(40, 83);
            this._picFail.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this._picFail.TabIndex = 1;
            this._picFail.TabStop = false;
            // 
            // _picScap
            // 
            this._picScap.Dock = System.Windows.Forms.DockStyle.Fill;
            this._picScap.Image = global::Talrenix.Cqs.Properties.Resources.Scrap;
            this._picScap.Location = new System.Drawing.Point(463, 6);
            this._picScap.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this._picScap.Name = "_picScap";
            this._picScap.Size = new System.Drawing.Size(40, 83);
            this._picScap.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this._picScap.TabIndex = 3;
            this._picScap.TabStop = false;
            // 
            // _picTotal
            // 
            this._picTotal.Dock = System.Windows.Forms.DockStyle.Fill;
            this._picTotal.Image = global::Talrenix.Cqs.Properties.Resources.ProdTot;
            this._picTotal.Location = new System.Drawing.Point(310, 6);
            this._picTotal.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this._picTotal.Name = "_picTotal";
            this._picTotal.Size = new System.Drawing.Size(40, 83);
            this._picTotal.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this._picTotal.TabIndex = 2;
            this._picTotal.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this._picConnStatus);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(588, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(127, 89);
            this.panel1.TabIndex = 5;
            // 
            // _picConnStatus
            // 
            this._picConnStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this._picConnStatus.Image = global::Talrenix.Cqs.Properties.Resources.NotConnected;
            this._picConnStatus.Location = new System.Drawing.Point(0, 0);
            this._picConnStatus.Name = "_picConnStatus";
            this._picConnStatus.Size = new System.Drawing.Size(127, 89);
            this._picConnStatus.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this._picConnStatus.TabIndex = 7;
            this._picConnStatus.TabStop = false;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.MinimumSize = new System.Drawing.Size(10, 10);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this._tlpCounters);
            this.splitContainer1.Size = new System.Drawing.Size(1012, 95);
            this.splitContainer1.SplitterDistance = 284;
            this.splitContainer1.SplitterWidth = 10;
            this.splitContainer1.TabIndex = 7;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 44.96855F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 55.03145F));
            this.tableLayoutPanel1.Controls.Add(this._picFace, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._lblContactTime, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this._lblThreshold, 1, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(284, 95);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // _picFace
            // 
            this._picFace.BackColor = System.Drawing.Color.Red;
            this._picFace.Dock = System.Windows.Forms.DockStyle.Fill;
            this._picFace.Image = global::Talrenix.Cqs.Properties.Resources.FaceHappy;
            this._picFace.Location = new System.Drawing.Point(10, 3);
            this._picFace.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this._picFace.Name = "_picFace";
            this._picFace.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.tableLayoutPanel1.SetRowSpan(this._picFace, 3);
            this._picFace.Size = new System.Drawing.Size(114, 89);
            this._picFace.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this._picFace.TabIndex = 0;
            this._picFace.TabStop = false;
            // 
            // _lblContactTime
            // 
            this._lblContactTime.AutoSize = true;
            this._lblContactTime.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblContactTime.Location = new System.Drawing.Point(137, 0);
            this._lblContactTime.Margin = new System.Windows.Forms.Padding(10, 0, 3, 0);
            this._lblContactTime.Name = "_lblContactTime";
            this._lblContactTime.Size = new System.Drawing.Size(144, 31);
            this._lblContactTime.TabIndex = 0;
            this._lblContactTime.Text = "0.00 %";
            this._lblContactTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _lblThreshold
            // 
            this._lblThreshold.AutoSize = true;
            this._lblThreshold.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblThreshold.Location = new System.Drawing.Point(137, 31);
            this._lblThreshold.Margin = new System.Windows.Forms.Padding(10, 0, 3, 0);
            this._lblThreshold.Name = "_lblThreshold";
            this._lblThreshold.Size = new System.Drawing.Size(144, 31);
            this._lblThreshold.TabIndex = 0;
            this._lblThreshold.Text = "0.0V";
            this._lblThreshold.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CounterGraphicsCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 26F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.splitContainer1);
            this.Font = new System.Drawing.Font("Trebuchet MS", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.Name = "CounterGraphicsCtrl";
            this.Size = new System.Drawing.Size(1012, 95);
            this._tlpCounters.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._picPass)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._picFail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._picScap)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._picTotal)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._picConnStatus)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._picFace)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.PictureBox _picPass;
        private System.Windows.Forms.PictureBox _picFail;
        private System.Windows.Forms.PictureBox _picTotal;
        private System.Windows.Forms.PictureBox _picScap;
        private System.Windows.Forms.Label _lblPasses;
        private System.Windows.Forms.Label _lblFails;
        private System.Windows.Forms.Label _lblTotal;
        private System.Windows.Forms.Label _lblScrap;
        private System.Windows.Forms.TableLayoutPanel _tlpCounters;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.PictureBox _picFace;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label _lblContactTime;
        private System.Windows.Forms.Label _lblThreshold;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox _picConnStatus;
    }
}
