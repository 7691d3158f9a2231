using System.Drawing;
namespace CQSView.Settings {
    public partial class SignatureCaptureControl {
        private System.ComponentModel.IContainer components=null;
        protected override void Dispose(bool disposing) {
            if (disposing && (components!=null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        private void InitializeComponent() {
            this._lblAnalysisDelay=new System.Windows.Forms.Label();
            this._numDelay=new System.Windows.Forms.NumericUpDown();
            this._lblCapDurTarg=new System.Windows.Forms.Label();
            this._numDuration=new System.Windows.Forms.NumericUpDown();
            this._lblSyncPulseCount=new System.Windows.Forms.Label();
            this._numPreTrig=new System.Windows.Forms.NumericUpDown();
            this._lblPreTrigger=new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblPreTriggerUnits=new System.Windows.Forms.Label();
            System.Windows.Forms.Label label3=new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2=new System.Windows.Forms.Label();
            this._cboSyncPulseCount=new System.Windows.Forms.ComboBox();
            this._lblSyncPulseTimeout=new System.Windows.Forms.Label();
            this._numSyncTimeout=new System.Windows.Forms.NumericUpDown();
            this._lblFirePulseTimeout=new System.Windows.Forms.Label();
            this._numFireTimeout=new System.Windows.Forms.NumericUpDown();
            System.Windows.Forms.Label label4=new System.Windows.Forms.Label();
            System.Windows.Forms.Label label5=new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._numDelay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._numDuration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._numPreTrig)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._numSyncTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._numFireTimeout)).BeginInit();
            this.SuspendLayout();
            // 
            // _lblPreTriggerUnits
            // 
            lblPreTriggerUnits.AutoSize=true;
            lblPreTriggerUnits.Location=new System.Drawing.Point(302,48);
            lblPreTriggerUnits.Name="lblPreTriggerUnits";
            lblPreTriggerUnits.Size=new System.Drawing.Size(32,23);
            lblPreTriggerUnits.TabIndex=5;
            lblPreTriggerUnits.Text="ms";
            // 
            // label3
            // 
            label3.AutoSize=true;
            label3.Font=new Font("Trebuchet MS", 9.75F,FontStyle.Bold,GraphicsUnit.Point,0);
            label3.Location=new System.Drawing.Point(302,19);
            label3.Name="label3";
            label3.Size=new System.Drawing.Size(32,23);
            label3.TabIndex=2;
            label3.Text="ms";
            // 
            // label2
            // 
            label2.AutoSize=true;
            label2.Location=new System.Drawing.Point(302,77);
            label2.Name="label2";
            label2.Size=new System.Drawing.Size(32,23);
            label2.TabIndex=8;
            label2.Text="ms";
            // 
            // label4
            // 
            label4.AutoSize=true;
            label4.Location=new System.Drawing.Point(302,153);
            label4.Name="label4";
            label4.Size=new System.Drawing.Size(32,23);
            label4.TabIndex=13;
            label4.Text="ms";
            // 
            // _lblAnalysisDelay
            // 
            this._lblAnalysisDelay.AutoSize=true;
            this._lblAnalysisDelay.Location=new System.Drawing.Point(21,77);
            this._lblAnalysisDelay.Name="_lblAnalysisDelay";
            this._lblAnalysisDelay.Size=new System.Drawing.Size(119,23);
            this._lblAnalysisDelay.TabIndex=6;
            this._lblAnalysisDelay.Text="Analysis Delay";
            // 
            // _numDelay
            // 
            this._numDelay.BackColor=System.Drawing.Color.White;
            this._numDelay.Location=new System.Drawing.Point(230,75);
            this._numDelay.Name="_numDelay";
            this._numDelay.Size=new System.Drawing.Size(72,27);
            this._numDelay.TabIndex=7;
            // 
            // _lblCapDurTarg
            // 
            this._lblCapDurTarg.AutoSize=true;
            this._lblCapDurTarg.Location=new System.Drawing.Point(21,19);
            this._lblCapDurTarg.Name="_lblCapDurTarg";
            this._lblCapDurTarg.Size=new System.Drawing.Size(194,23);
            this._lblCapDurTarg.TabIndex=0;
            this._lblCapDurTarg.Text="Capture Duration Target";
            // 
            // _numDuration
            // 
            this._numDuration.Enabled=false;
            this._numDuration.Location=new System.Drawing.Point(230,17);
            this._numDuration.Name="_numDuration";
            this._numDuration.Size=new System.Drawing.Size(72,27);
            this._numDuration.TabIndex=1;
            // 
            // _lblSyncPulseCount
            // 
            this._lblSyncPulseCount.AutoSize=true;
            this._lblSyncPulseCount.Location=new System.Drawing.Point(21,122);
            this._lblSyncPulseCount.Name="_lblSyncPulseCount";
            this._lblSyncPulseCount.Size=new System.Drawing.Size(143,23);
            this._lblSyncPulseCount.TabIndex=9;
            this._lblSyncPulseCount.Text="Sync. Pulse Count";
            // 
            // _numPreTrig
            // 
            this._numPreTrig.BackColor=System.Drawing.Color.White;
            this._numPreTrig.Location=new System.Drawing.Point(230,46);
            this._numPreTrig.Name="_numPreTrig";
            this._numPreTrig.Size=new System.Drawing.Size(72,27);
            this._numPreTrig.TabIndex=4;
            // 
            // _lblPreTrigger
            // 
            this._lblPreTrigger.AutoSize=true;
            this._lblPreTrigger.Location=new System.Drawing.Point(21,48);
            this._lblPreTrigger.Name="_lblPreTrigger";
            this._lblPreTrigger.Size=new System.Drawing.Size(158,23);
            this._lblPreTrigger.TabIndex=3;
            this._lblPreTrigger.Text="Capture Pre-trigger";
            // 
            // _cboSyncPulseCount
            // 
            this._cboSyncPulseCount.DropDownStyle=System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cboSyncPulseCount.FormattingEnabled=true;
            this._cboSyncPulseCount.Items.AddRange(new object[] {
            "0",
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10"});
            this._cboSyncPulseCount.Location=new System.Drawing.Point(230,119);
            this._cboSyncPulseCount.Name="_cboSyncPulseCount";
            this._cboSyncPulseCount.Size=new System.Drawing.Size(72,31);
            this._cboSyncPulseCount.TabIndex=10;
            // 
            // _lblSyncPulseTimeout
            // 
            this._lblSyncPulseTimeout.AutoSize=true;
            this._lblSyncPulseTimeout.Location=new System.Drawing.Point(21,153);
            this._lblSyncPulseTimeout.Name="_lblSyncPulseTimeout";
            this._lblSyncPulseTimeout.Size=new System.Drawing.Size(161,23);
            this._lblSyncPulseTimeout.TabIndex=11;
            this._lblSyncPulseTimeout.Text="Sync. Pulse Timeout";
            // 
            // _numSyncTimeout
            // 
            this._numSyncTimeout.BackColor=System.Drawing.Color.White;
            this._numSyncTimeout.Location=new System.Drawing.Point(230,151);
            this._numSyncTimeout.Name="_numSyncTimeout";
            this._numSyncTimeout.Size=new System.Drawing.Size(72,27);
            this._numSyncTimeout.TabIndex=12;
            // 
            // _lblFirePulseTimeout
            // 
            this._lblFirePulseTimeout.AutoSize=true;
            this._lblFirePulseTimeout.Location=new System.Drawing.Point(21,196);
            this._lblFirePulseTimeout.Name="_lblFirePulseTimeout";
            this._lblFirePulseTimeout.Size=new System.Drawing.Size(166,23);
            this._lblFirePulseTimeout.TabIndex=14;
            this._lblFirePulseTimeout.Text="Firing Pulse Timeout";
            // 
            // _numFireTimeout
            // 
            this._numFireTimeout.BackColor=System.Drawing.Color.White;
            this._numFireTimeout.Location=new System.Drawing.Point(230,194);
            this._numFireTimeout.Name="_numFireTimeout";
            this._numFireTimeout.Size=new System.Drawing.Size(72,27);
            this._numFireTimeout.TabIndex=15;
            // 
            // label5
            // 
            label5.AutoSize=true;
            label5.Location=new System.Drawing.Point(302,196);
            label5.Name="label5";
            label5.Size=new System.Drawing.Size(32,23);
            label5.TabIndex=16;
            label5.Text="ms";
            // 
            // SignatureCaptureControl
            // 
            this.AutoScaleDimensions=new System.Drawing.SizeF(9F,23F);
            this.AutoScaleMode=System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._cboSyncPulseCount);
            this.Controls.Add(this._numPreTrig);
            this.Controls.Add(label5);
            this.Controls.Add(label4);
            this.Controls.Add(label2);
            this.Controls.Add(this._lblPreTrigger);
            this.Controls.Add(this._lblSyncPulseCount);
            this.Controls.Add(this._lblCapDurTarg);
            this.Controls.Add(label3);
            this.Controls.Add(this._numFireTimeout);
            this.Controls.Add(this._numDuration);
            this.Controls.Add(this._numSyncTimeout);
            this.Controls.Add(this._numDelay);
            this.Controls.Add(this._lblFirePulseTimeout);
            this.Controls.Add(lblPreTriggerUnits);
            this.Controls.Add(this._lblSyncPulseTimeout);
            this.Controls.Add(this._lblAnalysisDelay);
            this.Font=new System.Drawing.Font("Trebuchet MS", 10F);
            this.Name="SignatureCaptureControl";
            this.Size=new System.Drawing.Size(342,235);
            ((System.ComponentModel.ISupportInitialize)(this._numDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._numDuration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._numPreTrig)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._numSyncTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._numFireTimeout)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private System.Windows.Forms.Label _lblAnalysisDelay;
        private System.Windows.Forms.NumericUpDown _numDelay;
        private System.Windows.Forms.Label _lblCapDurTarg;
        private System.Windows.Forms.NumericUpDown _numDuration;
        private System.Windows.Forms.Label _lblSyncPulseCount;
        private System.Windows.Forms.NumericUpDown _numPreTrig;
        private System.Windows.Forms.Label _lblPreTrigger;
        private System.Windows.Forms.ComboBox _cboSyncPulseCount;
        private System.Windows.Forms.Label _lblSyncPulseTimeout;
        private System.Windows.Forms.NumericUpDown _numSyncTimeout;
        private System.Windows.Forms.Label _lblFirePulseTimeout;
        private System.Windows.Forms.NumericUpDown _numFireTimeout;
    }
}
