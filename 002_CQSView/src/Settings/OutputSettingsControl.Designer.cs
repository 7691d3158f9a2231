namespace CQSView.Settings
{
    partial class OutputSettingsControl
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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._lblPulseDuration = new System.Windows.Forms.Label();
            this._numOP1Duration = new System.Windows.Forms.NumericUpDown();
            this._tlpOutputs = new System.Windows.Forms.TableLayoutPanel();
            this._lblChannel = new System.Windows.Forms.Label();
            this._cboOP2State = new System.Windows.Forms.ComboBox();
            this._cboOP1State = new System.Windows.Forms.ComboBox();
            this._lblOutputMode = new System.Windows.Forms.Label();
            this._lblRelayState = new System.Windows.Forms.Label();
            this._lblOutput1 = new System.Windows.Forms.Label();
            this._lblOutput2 = new System.Windows.Forms.Label();
            this._lblOutput3 = new System.Windows.Forms.Label();
            this._lblOutput4 = new System.Windows.Forms.Label();
            this._cboOP3State = new System.Windows.Forms.ComboBox();
            this._cboOP4State = new System.Windows.Forms.ComboBox();
            this._cboOP1Mode = new System.Windows.Forms.ComboBox();
            this._cboOP2Mode = new System.Windows.Forms.ComboBox();
            this._cboOP3Mode = new System.Windows.Forms.ComboBox();
            this._cboOP4Mode = new System.Windows.Forms.ComboBox();
            this._cboOP1Chan = new System.Windows.Forms.ComboBox();
            this._cboOP2Chan = new System.Windows.Forms.ComboBox();
            this._cboOP3Chan = new System.Windows.Forms.ComboBox();
            this._cboOP4Chan = new System.Windows.Forms.ComboBox();
            this._numOP2Duration = new System.Windows.Forms.NumericUpDown();
            this._numOP3Duration = new System.Windows.Forms.NumericUpDown();
            this._numOP4Duration = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this._numOP1Duration)).BeginInit();
            this._tlpOutputs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._numOP2Duration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._numOP3Duration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._numOP4Duration)).BeginInit();
            this.SuspendLayout();
            // 
            // _lblPulseDuration
            // 
            this._lblPulseDuration.AutoSize = true;
            this._lblPulseDuration.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblPulseDuration.Location = new System.Drawing.Point(3, 123);
            this._lblPulseDuration.Name = "_lblPulseDuration";
            this._lblPulseDuration.Size = new System.Drawing.Size(160, 33);
            this._lblPulseDuration.TabIndex = 2;
            this._lblPulseDuration.Text = "Pulse Duration (ms)";
            this._lblPulseDuration.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _numOP1Duration
            // 
            this._numOP1Duration.Dock = System.Windows.Forms.DockStyle.Fill;
            this._numOP1Duration.Location = new System.Drawing.Point(169, 126);
            this._numOP1Duration.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this._numOP1Duration.Name = "_numOP1Duration";
            this._numOP1Duration.Size = new System.Drawing.Size(160, 23);
            this._numOP1Duration.TabIndex = 13;
            // 
            // _tlpOutputs
            // 
            this._tlpOutputs.ColumnCount = 5;
            this._tlpOutputs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this._tlpOutputs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this._tlpOutputs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this._tlpOutputs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this._tlpOutputs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this._tlpOutputs.Controls.Add(this._lblChannel, 0, 1);
            this._tlpOutputs.Controls.Add(this._cboOP2State, 2, 3);
            this._tlpOutputs.Controls.Add(this._lblPulseDuration, 0, 4);
            this._tlpOutputs.Controls.Add(this._cboOP1State, 1, 3);
            this._tlpOutputs.Controls.Add(this._numOP1Duration, 1, 4);
            this._tlpOutputs.Controls.Add(this._lblOutputMode, 0, 2);
            this._tlpOutputs.Controls.Add(this._lblRelayState, 0, 3);
            this._tlpOutputs.Controls.Add(this._lblOutput1, 1, 0);
            this._tlpOutputs.Controls.Add(this._lblOutput2, 2, 0);
            this._tlpOutputs.Controls.Add(this._lblOutput3, 3, 0);
            this._tlpOutputs.Controls.Add(this._lblOutput4, 4, 0);
            this._tlpOutputs.Controls.Add(this._cboOP3State, 3, 3);
            this._tlpOutputs.Controls.Add(this._cboOP4State, 4, 3);
            this._tlpOutputs.Controls.Add(this._cboOP1Mode, 1, 2);
            this._tlpOutputs.Controls.Add(this._cboOP2Mode, 2, 2);
            this._tlpOutputs.Controls.Add(this._cboOP3Mode, 3, 2);
            this._tlpOutputs.Controls.Add(this._cboOP4Mode, 4, 2);
            this._tlpOutputs.Controls.Add(this._cboOP1Chan, 1, 1);
            this._tlpOutputs.Controls.Add(this._cboOP2Chan, 2, 1);
            this._tlpOutputs.Controls.Add(this._cboOP3Chan, 3, 1);
            this._tlpOutputs.Controls.Add(this._cboOP4Chan, 4, 1);
            this._tlpOutputs.Controls.Add(this._numOP2Duration, 2, 4);
            this._tlpOutputs.Controls.Add(this._numOP3Duration, 3, 4);
            this._tlpOutputs.Controls.Add(this._numOP4Duration, 4, 4);
            this._tlpOutputs.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpOutputs.Location = new System.Drawing.Point(0, 0);
            this._tlpOutputs.Name = "_tlpOutputs";
            this._tlpOutputs.RowCount = 5;
            this._tlpOutputs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this._tlpOutputs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25.00007F));
            this._tlpOutputs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25.00007F));
            this._tlpOutputs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25.00005F));
            this._tlpOutputs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 24.99981F));
            this._tlpOutputs.Size = new System.Drawing.Size(831, 156);
            this._tlpOutputs.TabIndex = 33;
            // 
            // _lblChannel
            // 
            this._lblChannel.AutoSize = true;
            this._lblChannel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblChannel.Location = new System.Drawing.Point(3, 30);
            this._lblChannel.Name = "_lblChannel";
            this._lblChannel.Size = new System.Drawing.Size(160, 31);
            this._lblChannel.TabIndex = 0;
            this._lblChannel.Text = "Channel";
            this._lblChannel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _cboOP2State
            // 
            this._cboOP2State.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cboOP2State.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cboOP2State.FormattingEnabled = true;
            this._cboOP2State.Location = new System.Drawing.Point(335, 95);
            this._cboOP2State.Name = "_cboOP2State";
            this._cboOP2State.Size = new System.Drawing.Size(160, 26);
            this._cboOP2State.TabIndex = 31;
            // 
            // _cboOP1State
            // 
            this._cboOP1State.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cboOP1State.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cboOP1State.FormattingEnabled = true;
            this._cboOP1State.Location = new System.Drawing.Point(169, 95);
            this._cboOP1State.Name = "_cboOP1State";
            this._cboOP1State.Size = new System.Drawing.Size(160, 26);
            this._cboOP1State.TabIndex = 29;
            // 
            // _lblOutputMode
            // 
            this._lblOutputMode.AutoSize = true;
            this._lblOutputMode.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblOutputMode.Location = new System.Drawing.Point(3, 61);
            this._lblOutputMode.Name = "_lblOutputMode";
            this._lblOutputMode.Size = new System.Drawing.Size(160, 31);
            this._lblOutputMode.TabIndex = 0;
            this._lblOutputMode.Text = "Output Mode";
            this._lblOutputMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _lblRelayState
            // 
            this._lblRelayState.AutoSize = true;
            this._lblRelayState.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblRelayState.Location = new System.Drawing.Point(3, 92);
            this._lblRelayState.Name = "_lblRelayState";
            this._lblRelayState.Size = new System.Drawing.Size(160, 31);
            this._lblRelayState.TabIndex = 0;
            this._lblRelayState.Text = "Relay State";
            this._lblRelayState.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _lblOutput1
            // 
            this._lblOutput1.AutoSize = true;
            this._lblOutput1.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblOutput1.Location = new System.Drawing.Point(169, 0);
            this._lblOutput1.Name = "_lblOutput1";
            this._lblOutput1.Size = new System.Drawing.Size(160, 30);
            this._lblOutput1.TabIndex = 0;
            this._lblOutput1.Text = "Output 1";
            this._lblOutput1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _lblOutput2
            // 
            this._lblOutput2.AutoSize = true;
            this._lblOutput2.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblOutput2.Location = new System.Drawing.Point(335, 0);
            this._lblOutput2.Name = "_lblOutput2";
            this._lblOutput2.Size = new System.Drawing.Size(160, 30);
            this._lblOutput2.TabIndex = 0;
            this._lblOutput2.Text = "Output 2";
            this._lblOutput2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _lblOutput3
            // 
            this._lblOutput3.AutoSize = true;
            this._lblOutput3.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblOutput3.Location = new System.Drawing.Point(501, 0);
            this._lblOutput3.Name = "_lblOutput3";
            this._lblOutput3.Size = new System.Drawing.Size(160, 30);
            this._lblOutput3.TabIndex = 0;
            this._lblOutput3.Text = "Output 3";
            this._lblOutput3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _lblOutput4
            // 
            this._lblOutput4.AutoSize = true;
            this._lblOutput4.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblOutput4.Location = new System.Drawing.Point(667, 0);
            this._lblOutput4.Name = "_lblOutput4";
            this._lblOutput4.Size = new System.Drawing.Size(161, 30);
            this._lblOutput4.TabIndex = 0;
            this._lblOutput4.Text = "Output 4";
            this._lblOutput4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _cboOP3State
            // 
            this._cboOP3State.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cboOP3State.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cboOP3State.FormattingEnabled = true;
            this._cboOP3State.Location = new System.Drawing.Point(501, 95);
            this._cboOP3State.Name = "_cboOP3State";
            this._cboOP3State.Size = new System.Drawing.Size(160, 26);
            this._cboOP3State.TabIndex = 31;
            // 
            // _cboOP4State
            // 
            this._cboOP4State.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cboOP4State.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cboOP4State.FormattingEnabled = true;
            this._cboOP4State.Location = new System.Drawing.Point(667, 95);
            this._cboOP4State.Name = "_cboOP4State";
            this._cboOP4State.Size = new System.Drawing.Size(161, 26);
            this._cboOP4State.TabIndex = 31;
            // 
            // _cboOP1Mode
            // 
            this._cboOP1Mode.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cboOP1Mode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cboOP1Mode.FormattingEnabled = true;
            this._cboOP1Mode.Location = new System.Drawing.Point(169, 64);
            this._cboOP1Mode.Name = "_cboOP1Mode";
            this._cboOP1Mode.Size = new System.Drawing.Size(160, 26);
            this._cboOP1Mode.TabIndex = 29;
            // 
            // _cboOP2Mode
            // 
            this._cboOP2Mode.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cboOP2Mode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cboOP2Mode.FormattingEnabled = true;
            this._cboOP2Mode.Location = new System.Drawing.Point(335, 64);
            this._cboOP2Mode.Name = "_cboOP2Mode";
            this._cboOP2Mode.Size = new System.Drawing.Size(160, 26);
            this._cboOP2Mode.TabIndex = 31;
            // 
            // _cboOP3Mode
            // 
            this._cboOP3Mode.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cboOP3Mode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cboOP3Mode.FormattingEnabled = true;
            this._cboOP3Mode.Location = new System.Drawing.Point(501, 64);
            this._cboOP3Mode.Name = "_cboOP3Mode";
            this._cboOP3Mode.Size = new System.Drawing.Size(160, 26);
            this._cboOP3Mode.TabIndex = 31;
            // 
            // _cboOP4Mode
            // 
            this._cboOP4Mode.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cboOP4Mode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cboOP4Mode.FormattingEnabled = true;
            this._cboOP4Mode.Location = new System.Drawing.Point(667, 64);
            this._cboOP4Mode.Name = "_cboOP4Mode";
            this._cboOP4Mode.Size = new System.Drawing.Size(161, 26);
            this._cboOP4Mode.TabIndex = 31;
            // 
            // _cboOP1Chan
            // 
            this._cboOP1Chan.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cboOP1Chan.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cboOP1Chan.FormattingEnabled = true;
            this._cboOP1Chan.Location = new System.Drawing.Point(169, 33);
            this._cboOP1Chan.Name = "_cboOP1Chan";
            this._cboOP1Chan.Size = new System.Drawing.Size(160, 26);
            this._cboOP1Chan.TabIndex = 29;
            // 
            // _cboOP2Chan
            // 
            this._cboOP2Chan.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cboOP2Chan.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cboOP2Chan.FormattingEnabled = true;
            this._cboOP2Chan.Location = new System.Drawing.Point(335, 33);
            this._cboOP2Chan.Name = "_cboOP2Chan";
            this._cboOP2Chan.Size = new System.Drawing.Size(160, 26);
            this._cboOP2Chan.TabIndex = 29;
            // 
            // _cboOP3Chan
            // 
            this._cboOP3Chan.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cboOP3Chan.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cboOP3Chan.FormattingEnabled = true;
            this._cboOP3Chan.Location = new System.Drawing.Point(501, 33);
            this._cboOP3Chan.Name = "_cboOP3Chan";
            this._cboOP3Chan.Size = new System.Drawing.Size(160, 26);
            this._cboOP3Chan.TabIndex = 29;
            // 
            // _cboOP4Chan
            // 
            this._cboOP4Chan.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cboOP4Chan.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cboOP4Chan.FormattingEnabled = true;
            this._cboOP4Chan.Location = new System.Drawing.Point(667, 33);
            this._cboOP4Chan.Name = "_cboOP4Chan";
            this._cboOP4Chan.Size = new System.Drawing.Size(161, 26);
            this._cboOP4Chan.TabIndex = 29;
            // 
            // _numOP2Duration
            // 
            this._numOP2Duration.Dock = System.Windows.Forms.DockStyle.Fill;
            this._numOP2Duration.Location = new System.Drawing.Point(335, 126);
            this._numOP2Duration.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this._numOP2Duration.Name = "_numOP2Duration";
            this._numOP2Duration.Size = new System.Drawing.Size(160, 23);
            this._numOP2Duration.TabIndex = 13;
            // 
            // _numOP3Duration
            // 
            this._numOP3Duration.Dock = System.Windows.Forms.DockStyle.Fill;
            this._numOP3Duration.Location = new System.Drawing.Point(501, 126);
            this._numOP3Duration.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this._numOP3Duration.Name = "_numOP3Duration";
            this._numOP3Duration.Size = new System.Drawing.Size(160, 23);
            this._numOP3Duration.TabIndex = 13;
            // 
            // _numOP4Duration
            // 
            this._numOP4Duration.Dock = System.Windows.Forms.DockStyle.Fill;
            this._numOP4Duration.Location = new System.Drawing.Point(667, 126);
            this._numOP4Duration.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this._numOP4Duration.Name = "_numOP4Duration";
            this._numOP4Duration.Size = new System.Drawing.Size(161, 23);
            this._numOP4Duration.TabIndex = 13;
            // 
            // OutputSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tlpOutputs);
            this.Font = new System.Drawing.Font("Trebuchet MS", 10F);
            this.Name = "OutputSettingsControl";
            this.Size = new System.Drawing.Size(831, 156);
            ((System.ComponentModel.ISupportInitialize)(this._numOP1Duration)).EndInit();
            this._tlpOutputs.ResumeLayout(false);
            this._tlpOutputs.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._numOP2Duration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._numOP3Duration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._numOP4Duration)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label _lblPulseDuration;
        private System.Windows.Forms.NumericUpDown _numOP1Duration;
        private System.Windows.Forms.TableLayoutPanel _tlpOutputs;
        private System.Windows.Forms.Label _lblChannel;
        private System.Windows.Forms.ComboBox _cboOP2State;
        private System.Windows.Forms.ComboBox _cboOP1State;
        private System.Windows.Forms.Label _lblOutputMode;
        private System.Windows.Forms.Label _lblRelayState;
        private System.Windows.Forms.Label _lblOutput1;
        private System.Windows.Forms.Label _lblOutput2;
        private System.Windows.Forms.Label _lblOutput3;
        private System.Windows.Forms.Label _lblOutput4;
        private System.Windows.Forms.ComboBox _cboOP3State;
        private System.Windows.Forms.ComboBox _cboOP4State;
        private System.Windows.Forms.ComboBox _cboOP1Mode;
        private System.Windows.Forms.ComboBox _cboOP2Mode;
        private System.Windows.Forms.ComboBox _cboOP3Mode;
        private System.Windows.Forms.ComboBox _cboOP4Mode;
        private System.Windows.Forms.ComboBox _cboOP1Chan;
        private System.Windows.Forms.ComboBox _cboOP2Chan;
        private System.Windows.Forms.ComboBox _cboOP3Chan;
        private System.Windows.Forms.ComboBox _cboOP4Chan;
        private System.Windows.Forms.NumericUpDown _numOP2Duration;
        private System.Windows.Forms.NumericUpDown _numOP3Duration;
        private System.Windows.Forms.NumericUpDown _numOP4Duration;
    }
}
