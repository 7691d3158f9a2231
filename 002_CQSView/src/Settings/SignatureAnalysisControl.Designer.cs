namespace CQSView.Settings
{
    partial class SignatureAnalysisControl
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
            System.Windows.Forms.Label _lblPercentDelay;
            this._lblSensitivity = new System.Windows.Forms.Label();
            this._numLimit = new System.Windows.Forms.NumericUpDown();
            this._lblLimit = new System.Windows.Forms.Label();
            this._cboSensitivity = new System.Windows.Forms.ComboBox();
            this._chkAutoSens = new System.Windows.Forms.CheckBox();
            this._lblAutoSens = new System.Windows.Forms.Label();
            _lblPercentDelay = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._numLimit)).BeginInit();
            this.SuspendLayout();
            // 
            // _lblPercentDelay
            // 
            _lblPercentDelay.AutoSize = true;
            _lblPercentDelay.Font = new System.Drawing.Font("Trebuchet MS", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            _lblPercentDelay.Location = new System.Drawing.Point(303, 32);
            _lblPercentDelay.Name = "_lblPercentDelay";
            _lblPercentDelay.Size = new System.Drawing.Size(18, 18);
            _lblPercentDelay.TabIndex = 5;
            _lblPercentDelay.Text = "%";
            // 
            // _lblSensitivity
            // 
            this._lblSensitivity.AutoSize = true;
            this._lblSensitivity.Location = new System.Drawing.Point ( 21, 103);
            this._lblSensitivity.Name = "_lblSensitivity";
            this._lblSensitivity.Size = new System.Drawing.Size(75, 18);
            this._lblSensitivity.TabIndex = 9;
            this._lblSensitivity.Text = "Sensitivity";
            // 
            // _numLimit
            // 
            this._numLimit.DecimalPlaces = 1;
            this._numLimit.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this._numLimit.Location = new System.Drawing.Point(231, 30);
            this._numLimit.Name = "_numLimit";
            this._numLimit.Size = new System.Drawing.Size(72, 23);
            this._numLimit.TabIndex = 4;
            // 
            // _lblLimit
            // 
            this._lblLimit.AutoSize = true;
            this._lblLimit.Location = new System.Drawing.Point ( 21, 32);
            this._lblLimit.Name = "_lblLimit";
            this._lblLimit.Size = new System.Drawing.Size(40, 18);
            this._lblLimit.TabIndex = 3;
            this._lblLimit.Text = "Limit";
            // 
            // _cboSensitivity
            // 
            this._cboSensitivity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cboSensitivity.FormattingEnabled = true;
            this._cboSensitivity.Location = new System.Drawing.Point(231, 100);
            this._cboSensitivity.Name = "_cboSensitivity";
            this._cboSensitivity.Size = new System.Drawing.Size(72, 26);
            this._cboSensitivity.TabIndex = 10;
            // 
            // _chkAutoSens
            // 
            this._chkAutoSens.AutoSize = true;
            this._chkAutoSens.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._chkAutoSens.Location = new System.Drawing.Point(231, 80);
            this._chkAutoSens.Name = "_chkAutoSens";
            this._chkAutoSens.Size = new System.Drawing.Size(15, 14);
            this._chkAutoSens.TabIndex = 11;
            this._chkAutoSens.UseVisualStyleBackColor = true;
            // 
            // _lblAutoSens
            // 
            this._lblAutoSens.AutoSize = true;
            this._lblAutoSens.Location = new System.Drawing.Point(21, 77);
            this._lblAutoSens.Name = "_lblAutoSens";
            this._lblAutoSens.Size = new System.Drawing.Size(111, 18);
            this._lblAutoSens.TabIndex = 9;
            this._lblAutoSens.Text = "Auto-Sensitivity";
            // 
            // SignatureAnalysisControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._chkAutoSens);
            this.Controls.Add(this._cboSensitivity);
            this.Controls.Add(this._lblAutoSens);
            this.Controls.Add(this._lblSensitivity);
            this.Controls.Add(this._lblLimit);
            this.Controls.Add(_lblPercentDelay);
            this.Controls.Add(this._numLimit);
            this.Font = new System.Drawing.Font("Trebuchet MS", 10F);
            this.Name = "SignatureAnalysisControl";
            this.Size = new System.Drawing.Size(342, 139);
            ((System.ComponentModel.ISupportInitialize)(this._numLimit)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label _lblSensitivity;
        private System.Windows.Forms.NumericUpDown _numLimit;
        private System.Windows.Forms.Label _lblLimit;
        private System.Windows.Forms.ComboBox _cboSensitivity;
        private System.Windows.Forms.CheckBox _chkAutoSens;
        private System.Windows.Forms.Label _lblAutoSens;
    }
}
