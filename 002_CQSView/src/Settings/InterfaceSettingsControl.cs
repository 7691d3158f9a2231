/*
 * Hosts the input and output settings groups for a connected processor model. The constructor
 * builds one InputSettingsControl and one OutputSettingsControl, keeps only their controllers, and
 * hands both arrays to a new InterfaceController through Parse. After that, a font change on this
 * control is pushed to the controller's controls at two points smaller. The old fonts are disposed
 * first, and the controller is then told of the change.
 */
using System;

namespace CQSView.Settings
{
    /// <summary>
    /// User control that holds all the controls for editing interface settings.
    /// </summary>
	public class InterfaceSettingsControl : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// A controller object for holding the UI and settings.
        /// </summary>
        public Talrenix.Cqs.Controller.InterfaceController Controller { get { return _c; } }
        private Talrenix.Cqs.Controller.InterfaceController _c;

        private System.Windows.Forms.GroupBox _grpOutputs;
        private System.Windows.Forms.ListBox _lstOutputs;
        private System.Windows.Forms.Panel _pnlOutputs;
        private System.Windows.Forms.GroupBox _grpInputs;
        private System.Windows.Forms.Panel _pnlInputs;
        private System.Windows.Forms.ListBox _lstInputs;        
        private System.ComponentModel.IContainer components = null;

		/// <summary>
        /// Default constructor for this user control. Creates the input and output settings controls
        /// for the given processor model and hands their controllers to the interface controller.
		/// </summary>
        /// <param name="model">The currently connected processors model.</param>
		public InterfaceSettingsControl(Talrenix.Cqs.Library.CqsDeviceModel model)
        {			
			InitializeComponent();

            // Both counts are fixed at 1, so each loop runs once and each array holds a single
            // controller.
            int nInput = 1;
            int nOutput = 1;
			
            var inputControllers = new Talrenix.Cqs.Controller.InputSettingsController[nInput];
            for (int i = 0; i < nInput; i++) {
                // Only the controller is stored; this constructor does not add the control itself
                // to _pnlInputs.
                var inputControl = new InputSettingsControl(i);
                inputControllers[i] = inputControl.Controller;
            }

            var outputControllers = new Talrenix.Cqs.Controller.OutputSettingsController[nOutput];
            for (int i = 0; i < nOutput; i++) {
                // Output controls also take the model, alongside their index.
                var outputControl = new OutputSettingsControl(i, model);
                outputControllers[i] = outputControl.Controller;
            }			

            // Created after both loops because Parse needs the filled controller arrays.
            _c = new Talrenix.Cqs.Controller.InterfaceController(this, model);
            _c.Parse(inputControllers, outputControllers);

            // Subscribed last, so the handler cannot run before _c has been assigned.
            this.FontChanged += new EventHandler(OnFontChanged);
		}

        /// <summary>
        /// Event handler for when the user control has its font changed.
        /// </summary>
        /// <param name="sender">Object which called the event.</param>
        /// <param name="e">Arguments associated with this event.</param>
        private void OnFontChanged(object sender, EventArgs e)
        {
            var chilren = _c.GetControls();
            
            // dispose the old fonts to avoid leaking memory
            SettingsForm.DisposeFonts(chilren);
            // The new size is the control's size minus 2 points, so 9.75 gives 7.75. A size of 2
            // or less would give a non-positive size, which the Font constructor rejects with an
            // exception.
            SettingsForm.SetFonts(new System.Drawing.Font( this.Font.Name,this.Font.Size - 2f, System.Drawing.FontStyle.Regular), chilren);                        

            // notify the chilren of the change
            _c.OnFontsChanged();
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
            this._grpOutputs = new System.Windows.Forms.GroupBox();
            this._pnlOutputs = new System.Windows.Forms.Panel();
            this._lstOutputs = new System.Windows.Forms.ListBox();
            this._grpInputs = new System.Windows.Forms.GroupBox();
            this._pnlInputs = new System.Windows.Forms.Panel();
            this._lstInputs = new System.Windows.Forms.ListBox();
            this._grpOutputs.SuspendLayout();
            this._grpInputs.SuspendLayout();
            this.SuspendLayout();
            // 
            // _grpOutputs
            // 
            this._grpOutputs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._grpOutputs.Controls.Add(this._pnlOutputs);
            this._grpOutputs.Controls.Add(this._lstOutputs);
            this._grpOutputs.Location = new System.Drawing.Point(0, 186);
            this._grpOutputs.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._grpOutputs.Name = "_grpOutputs";
            this._grpOutputs.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._grpOutputs.Size = new System.Drawing.Size(830, 251);
            this._grpOutputs.TabIndex = 3;
            this._grpOutputs.TabStop = false;
            this._grpOutputs.Text = "Output Settings";
            // 
            // _pnlOutputs
            // 
            this._pnlOutputs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._pnlOutputs.Font = new System.Drawing.Font("Trebuchet MS", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._pnlOutputs.Location = new System.Drawing.Point(6, 30);
            this._pnlOutputs.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._pnlOutputs.Name = "_pnlOutputs";
            this._pnlOutputs.Size = new System.Drawing.Size(818, 213);
            this._pnlOutputs.TabIndex = 2;
            // 
            // _lstOutputs
            // 
            this._lstOutputs.FormattingEnabled = true;
            this._lstOutputs.ItemHeight = 18;
            this._lstOutputs.Location = new System.Drawing.Point(6, 12);
            this._lstOutputs.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._lstOutputs.Name = "_lstOutputs";
            this._lstOutputs.Size = new System.Drawing.Size(39, 130);
            this._lstOutputs.TabIndex = 3;
            this._lstOutputs.Visible = false;
            // 
            // _grpInputs
            // 
            this._grpInputs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._grpInputs.Controls.Add(this._pnlInputs);
            this._grpInputs.Controls.Add(this._lstInputs);
            this._grpInputs.Location = new System.Drawing.Point(3, 4);
            this._grpInputs.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._grpInputs.Name = "_grpInputs";
            this._grpInputs.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._grpInputs.Size = new System.Drawing.Size(828, 174);
            this._grpInputs.TabIndex = 2;
            this._grpInputs.TabStop = false;
            this._grpInputs.Text = "Input Settings";
            // 
            // _pnlInputs
            // 
            this._pnlInputs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._pnlInputs.Font = new System.Drawing.Font("Trebuchet MS", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._pnlInputs.Location = new System.Drawing.Point(6, 30);
            this._pnlInputs.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._pnlInputs.Name = "_pnlInputs";
            this._pnlInputs.Size = new System.Drawing.Size(815, 136);
            this._pnlInputs.TabIndex = 1;
            // 
            // _lstInputs
            // 
            this._lstInputs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this._lstInputs.FormattingEnabled = true;
            this._lstInputs.ItemHeight = 18;
            this._lstInputs.Location = new System.Drawing.Point(6, 12);
            this._lstInputs.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._lstInputs.Name = "_lstInputs";
            this._lstInputs.Size = new System.Drawing.Size(39, 94);
            this._lstInputs.TabIndex = 0;
            this._lstInputs.Visible = false;
            // 
            // InterfaceSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._grpOutputs);
            this.Controls.Add(this._grpInputs);
            this.Font = new System.Drawing.Font("Trebuchet MS", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "InterfaceSettingsControl";
            this.Size = new System.Drawing.Size(836, 443);
            this._grpOutputs.ResumeLayout(false);
            this._grpInputs.ResumeLayout(false);
            this.ResumeLayout(false);
        }

		#endregion
    }
}
