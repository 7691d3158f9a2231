/*
 * Lays out a four-column grid of drop-down lists for one input channel and binds it to an
 * InputSettingsController created with the given index. Row 0 holds the headers Input 1 to Input
 * 4. Rows 1 to 3 hold the Channel, Input Mode and Edge Detection lists, one per input. The
 * constructor builds the controls first and only then creates the controller, which receives this
 * control.
 */
namespace CQSView.Settings
{
    /// <summary>
    /// User control that holds all the controls for editing input settings.
    /// </summary>
	public class InputSettingsControl : System.Windows.Forms.UserControl
	{		
        /// <summary>
        /// A controller object for holding events for the user control.
        /// </summary>
        public Talrenix.Cqs.Controller.InputSettingsController Controller { get { return _c; } }
        /// <summary>
        /// Assigned once in the constructor and returned by Controller; no shown code reassigns it.
        /// </summary>
        private Talrenix.Cqs.Controller.InputSettingsController _c;

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Default constructor for this user control. Builds the UI and creates the controller
		/// for the given input channel.
		/// </summary>
		/// <param name="number">The index of this input channel. Used for assigning DLL equivilent parameters for
		/// reading and writing. A few examples would be IP 1, IP 2, IP 3, IP 4 corresponding to an index of 0, 1, 2, 
		/// and 3.</param>
		public InputSettingsControl(int number)
		{
			// Must run before the controller is created, so every combo box already exists when
			// the controller is handed this control.
			InitializeComponent();

			// The index passes through unchanged, for example 0 for the first channel and 3 for
			// the fourth.
			_c = new Talrenix.Cqs.Controller.InputSettingsController(this, number);			
		}

		/// <summary>
		/// Dispose is called when this class falls out of scope to handle object clearing.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region builder made

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._cboIP1Edge = new System.Windows.Forms.ComboBox();
			this._cboIP2Edge = new System.Windows.Forms.ComboBox();
			this._tlpInputs = new System.Windows.Forms.TableLayoutPanel();
			this._lblChannel = new System.Windows.Forms.Label();
			this._lblInputMode = new System.Windows.Forms.Label();
			this._lblInputEdge = new System.Windows.Forms.Label();
			this._lblInput1 = new System.Windows.Forms.Label();
			this._lblInput2 = new System.Windows.Forms.Label();
			this._lblInput3 = new System.Windows.Forms.Label();
			this._lblInput4 = new System.Windows.Forms.Label();
			this._cboIP3Edge = new System.Windows.Forms.ComboBox();
			this._cboIP4Edge = new System.Windows.Forms.ComboBox();
			this._cboIP1Mode = new System.Windows.Forms.ComboBox();
			this._cboIP2Mode = new System.Windows.Forms.ComboBox();
			this._cboIP3Mode = new System.Windows.Forms.ComboBox();
			this._cboIP4Mode = new System.Windows.Forms.ComboBox();
			this._cboIP1Chan = new System.Windows.Forms.ComboBox();
			this._cboIP2Chan = new System.Windows.Forms.ComboBox();
			this._cboIP3Chan = new System.Windows.Forms.ComboBox();
			this._cboIP4Chan = new System.Windows.Forms.ComboBox();
			this._tlpInputs.SuspendLayout();
			this.SuspendLayout();
			// 
			// _cboIP1Edge
			// 
			this._cboIP1Edge.Dock = System.Windows.Forms.DockStyle.Fill;
			this._cboIP1Edge.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cboIP1Edge.FormattingEnabled = true;
			this._cboIP1Edge.Location = new System.Drawing.Point(169, 95);
			this._cboIP1Edge.Name = "_cboIP1Edge";
			this._cboIP1Edge.Size = new System.Drawing.Size(160, 30);
			this._cboIP1Edge.TabIndex = 29;
			// 
			// _cboIP2Edge
			// 
			this._cboIP2Edge.Dock = System.Windows.Forms.DockStyle.Fill;
			this._cboIP2Edge.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cboIP2Edge.FormattingEnabled = true;
			this._cboIP2Edge.Location = new System.Drawing.Point(335, 95);
			this._cboIP2Edge.Name = "_cboIP2Edge";
			this._cboIP2Edge.Size = new System.Drawing.Size(160, 30);
			this._cboIP2Edge.TabIndex = 31;
			// 
			// _tlpInputs
			// 
			this._tlpInputs.ColumnCount = 5;
			this._tlpInputs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this._tlpInputs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this._tlpInputs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this._tlpInputs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this._tlpInputs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this._tlpInputs.Controls.Add(this._lblChannel, 0, 1);
			this._tlpInputs.Controls.Add(this._cboIP2Edge, 2, 3);
			this._tlpInputs.Controls.Add(this._cboIP1Edge, 1, 3);
			this._tlpInputs.Controls.Add(this._lblInputMode, 0, 2);
			this._tlpInputs.Controls.Add(this._lblInputEdge, 0, 3);
			this._tlpInputs.Controls.Add(this._lblInput1, 1, 0);
			this._tlpInputs.Controls.Add(this._lblInput2, 2, 0);
			this._tlpInputs.Controls.Add(this._lblInput3, 3, 0);
			this._tlpInputs.Controls.Add(this._lblInput4, 4, 0);
			this._tlpInputs.Controls.Add(this._cboIP3Edge, 3, 3);
			this._tlpInputs.Controls.Add(this._cboIP4Edge, 4, 3);
			this._tlpInputs.Controls.Add(this._cboIP1Mode, 1, 2);
			this._tlpInputs.Controls.Add(this._cboIP2Mode, 2, 2);
			this._tlpInputs.Controls.Add(this._cboIP3Mode, 3, 2);
			this._tlpInputs.Controls.Add(this._cboIP4Mode, 4, 2);
			this._tlpInputs.Controls.Add(this._cboIP1Chan, 1, 1);
			this._tlpInputs.Controls.Add(this._cboIP2Chan, 2, 1);
			this._tlpInputs.Controls.Add(this._cboIP3Chan, 3, 1);
			this._tlpInputs.Controls.Add(this._cboIP4Chan, 4, 1);
			this._tlpInputs.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tlpInputs.Location = new System.Drawing.Point(0, 0);
			this._tlpInputs.Name = "_tlpInputs";
			this._tlpInputs.RowCount = 4;
			this._tlpInputs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this._tlpInputs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
			this._tlpInputs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
			this._tlpInputs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33332F));
			this._tlpInputs.Size = new System.Drawing.Size(831, 123);
			this._tlpInputs.TabIndex = 32;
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
			// _lblInputMode
			// 
			this._lblInputMode.AutoSize = true;
			this._lblInputMode.Dock = System.Windows.Forms.DockStyle.Fill;
			this._lblInputMode.Location = new System.Drawing.Point(3, 61);
			this._lblInputMode.Name = "_lblInputMode";
			this._lblInputMode.Size = new System.Drawing.Size(160, 31);
			this._lblInputMode.TabIndex = 0;
			this._lblInputMode.Text = "Input Mode";
			this._lblInputMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _lblInputEdge
			// 
			this._lblInputEdge.AutoSize = true;
			this._lblInputEdge.Dock = System.Windows.Forms.DockStyle.Fill;
			this._lblInputEdge.Location = new System.Drawing.Point(3, 92);
			this._lblInputEdge.Name = "_lblInputEdge";
			this._lblInputEdge.Size = new System.Drawing.Size(160, 31);
			this._lblInputEdge.TabIndex = 0;
			this._lblInputEdge.Text = "Edge Detection";
			this._lblInputEdge.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _lblInput1
			// 
			this._lblInput1.AutoSize = true;
			this._lblInput1.Dock = System.Windows.Forms.DockStyle.Fill;
			this._lblInput1.Location = new System.Drawing.Point(169, 0);
			this._lblInput1.Name = "_lblInput1";
			this._lblInput1.Size = new System.Drawing.Size(160, 30);
			this._lblInput1.TabIndex = 0;
			this._lblInput1.Text = "Input 1";
			this._lblInput1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// _lblInput2
			// 
			this._lblInput2.AutoSize = true;
			this._lblInput2.Dock = System.Windows.Forms.DockStyle.Fill;
			this._lblInput2.Location = new System.Drawing.Point(335, 0);
			this._lblInput2.Name = "_lblInput2";
			this._lblInput2.Size = new System.Drawing.Size(160, 30);
			this._lblInput2.TabIndex = 0;
			this._lblInput2.Text = "Input 2";
			this._lblInput2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// _lblInput3
			// 
			this._lblInput3.AutoSize = true;
			this._lblInput3.Dock = System.Windows.Forms.DockStyle.Fill;
			this._lblInput3.Location = new System.Drawing.Point(501, 0);
			this._lblInput3.Name = "_lblInput3";
			this._lblInput3.Size = new System.Drawing.Size(160, 30);
			this._lblInput3.TabIndex = 0;
			this._lblInput3.Text = "Input 3";
			this._lblInput3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// _lblInput4
			// 
			this._lblInput4.AutoSize = true;
			this._lblInput4.Dock = System.Windows.Forms.DockStyle.Fill;
			this._lblInput4.Location = new System.Drawing.Point(667, 0);
			this._lblInput4.Name = "_lblInput4";
			this._lblInput4.Size = new System.Drawing.Size(161, 30);
			this._lblInput4.TabIndex = 0;
			this._lblInput4.Text = "Input 4";
			this._lblInput4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// _cboIP3Edge
			// 
			this._cboIP3Edge.Dock = System.Windows.Forms.DockStyle.Fill;
			this._cboIP3Edge.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cboIP3Edge.FormattingEnabled = true;
			this._cboIP3Edge.Location = new System.Drawing.Point(501, 95);
			this._cboIP3Edge.Name = "_cboIP3Edge";
			this._cboIP3Edge.Size = new System.Drawing.Size(160, 30);
			this._cboIP3Edge.TabIndex = 31;
			// 
			// _cboIP4Edge
			// 
			this._cboIP4Edge.Dock = System.Windows.Forms.DockStyle.Fill;
			this._cboIP4Edge.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cboIP4Edge.FormattingEnabled = true;
			this._cboIP4Edge.Location = new System.Drawing.Point(667, 95);
			this._cboIP4Edge.Name = "_cboIP4Edge";
			this._cboIP4Edge.Size = new System.Drawing.Size(161, 30);
			this._cboIP4Edge.TabIndex = 31;
			// 
			// _cboIP1Mode
			// 
			this._cboIP1Mode.Dock = System.Windows.Forms.DockStyle.Fill;
			this._cboIP1Mode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cboIP1Mode.FormattingEnabled = true;
			this._cboIP1Mode.Location = new System.Drawing.Point(169, 64);
			this._cboIP1Mode.Name = "_cboIP1Mode";
			this._cboIP1Mode.Size = new System.Drawing.Size(160, 30);
			this._cboIP1Mode.TabIndex = 29;
			// 
			// _cboIP2Mode
			// 
			this._cboIP2Mode.Dock = System.Windows.Forms.DockStyle.Fill;
			this._cboIP2Mode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cboIP2Mode.FormattingEnabled = true;
			this._cboIP2Mode.Location = new System.Drawing.Point(335, 64);
			this._cboIP2Mode.Name = "_cboIP2Mode";
			this._cboIP2Mode.Size = new System.Drawing.Size(160, 30);
			this._cboIP2Mode.TabIndex = 31;
			// 
			// _cboIP3Mode
			// 
			this._cboIP3Mode.Dock = System.Windows.Forms.DockStyle.Fill;
			this._cboIP3Mode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cboIP3Mode.FormattingEnabled = true;
			this._cboIP3Mode.Location = new System.Drawing.Point(501, 64);
			this._cboIP3Mode.Name = "_cboIP3Mode";
			this._cboIP3Mode.Size = new System.Drawing.Size(160, 30);
			this._cboIP3Mode.TabIndex = 31;
			// 
			// _cboIP4Mode
			// 
			this._cboIP4Mode.Dock = System.Windows.Forms.DockStyle.Fill;
			this._cboIP4Mode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cboIP4Mode.FormattingEnabled = true;
			this._cboIP4Mode.Location = new System.Drawing.Point(667, 64);
			this._cboIP4Mode.Name = "_cboIP4Mode";
			this._cboIP4Mode.Size = new System.Drawing.Size(161, 30);
			this._cboIP4Mode.TabIndex = 31;
			// 
			// _cboIP1Chan
			// 
			this._cboIP1Chan.Dock = System.Windows.Forms.DockStyle.Fill;
			this._cboIP1Chan.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cboIP1Chan.FormattingEnabled = true;
			this._cboIP1Chan.Location = new System.Drawing.Point(169, 33);
			this._cboIP1Chan.Name = "_cboIP1Chan";
			this._cboIP1Chan.Size = new System.Drawing.Size(160, 30);
			this._cboIP1Chan.TabIndex = 29;
			// 
			// _cboIP2Chan
			// 
			this._cboIP2Chan.Dock = System.Windows.Forms.DockStyle.Fill;
			this._cboIP2Chan.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cboIP2Chan.FormattingEnabled = true;
			this._cboIP2Chan.Location = new System.Drawing.Point(335, 33);
			this._cboIP2Chan.Name = "_cboIP2Chan";
			this._cboIP2Chan.Size = new System.Drawing.Size(160, 30);
			this._cboIP2Chan.TabIndex = 29;
			// 
			// _cboIP3Chan
			// 
			this._cboIP3Chan.Dock = System.Windows.Forms.DockStyle.Fill;
			this._cboIP3Chan.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cboIP3Chan.FormattingEnabled = true;
			this._cboIP3Chan.Location = new System.Drawing.Point(501, 33);
			this._cboIP3Chan.Name = "_cboIP3Chan";
			this._cboIP3Chan.Size = new System.Drawing.Size(160, 30);
			this._cboIP3Chan.TabIndex = 29;
			// 
			// _cboIP4Chan
			// 
			this._cboIP4Chan.Dock = System.Windows.Forms.DockStyle.Fill;
			this._cboIP4Chan.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cboIP4Chan.FormattingEnabled = true;
			this._cboIP4Chan.Location = new System.Drawing.Point(667, 33);
			this._cboIP4Chan.Name = "_cboIP4Chan";
			this._cboIP4Chan.Size = new System.Drawing.Size(161, 30);
			this._cboIP4Chan.TabIndex = 29;
			// 
			// InputSettingsControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 22F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._tlpInputs);
			this.Font = new System.Drawing.Font("Trebuchet MS", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.Name = "InputSettingsControl";
			this.Size = new System.Drawing.Size(831, 123);
			this._tlpInputs.ResumeLayout(false);
			this._tlpInputs.PerformLayout();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The digit in each combo's name is its grid column, so IP1 is column 1 through IP4 in
		/// column 4. Chan sits in row 1, Mode in row 2 and Edge in row 3. All are DropDownList, so
		/// only listed items can be picked.
		/// </summary>
		private System.Windows.Forms.ComboBox _cboIP1Edge;
        private System.Windows.Forms.ComboBox _cboIP2Edge;
        private System.Windows.Forms.TableLayoutPanel _tlpInputs;
        private System.Windows.Forms.Label _lblChannel;
        private System.Windows.Forms.Label _lblInputMode;
        private System.Windows.Forms.Label _lblInputEdge;
        private System.Windows.Forms.Label _lblInput1;
        private System.Windows.Forms.Label _lblInput2;
        private System.Windows.Forms.Label _lblInput3;
        private System.Windows.Forms.Label _lblInput4;
        private System.Windows.Forms.ComboBox _cboIP3Edge;
        private System.Windows.Forms.ComboBox _cboIP4Edge;
        private System.Windows.Forms.ComboBox _cboIP1Mode;
        private System.Windows.Forms.ComboBox _cboIP2Mode;
        private System.Windows.Forms.ComboBox _cboIP3Mode;
        private System.Windows.Forms.ComboBox _cboIP4Mode;
        private System.Windows.Forms.ComboBox _cboIP1Chan;
        private System.Windows.Forms.ComboBox _cboIP2Chan;
        private System.Windows.Forms.ComboBox _cboIP3Chan;
        private System.Windows.Forms.ComboBox _cboIP4Chan;
		#endregion
	}
}
