/*
 * A fixed, always-on-top checklist dialog with four steps, each a picture box beside a label. The
 * constructor hides steps 2–4. Callers then set WizardIndex for each stage, which marks the
 * previous step with a pass image and reveals the next step with an arrow. The Cancel button, or
 * Escape, closes the dialog with a Cancel result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Talrenix.Cqs.Controller
{
    public class RealParmsWizard : Form
    {
        private ParamterWiz _wizIndex;
        private IContainer components;
        private Label _lblStep1;
        private PictureBox _picStep1;
        private PictureBox _picStep2;
        private Label _lblStep2;
        private PictureBox _picStep3;
        private Label _lblStep3;
        private Panel _panTitle;
        private Label _lblInstructions;
        private Label _lblStep4;
        private PictureBox _picStep4;
        private Button _cmdCancel;

        public RealParmsWizard()
        {
            InitializeComponent();
            // Presets the result, so the dialog reports Cancel unless other code sets a different
            // one.
            DialogResult = DialogResult.Cancel;
            _picStep2.Visible = false;
            _lblStep2.Visible = false;
            _picStep3.Visible = false;
            _lblStep3.Visible = false;
            _picStep4.Visible = false;
            _lblStep4.Visible = false;
        }


        public ParamterWiz WizardIndex
        {
            get { return _wizIndex; }
            // Each case only reveals one step and marks the step before it, and nothing is ever
            // hidden again. The display is right only when values arrive in order: Trigger,
            // DelayStart, SensLev, SendCQS. For example, going from Trigger straight to SensLev
            // leaves step 1 with the arrow and step 2 hidden.
            set
            {
                _wizIndex = value;
                switch (_wizIndex)
                {
                    case ParamterWiz.Trigger:
                        _picStep1.Image = Properties.Resources.arrow_go_next;
                        _picStep1.Visible = true;
                        _lblStep1.Visible = true;
                        break;
                    case ParamterWiz.DelayStart:
                        _picStep1.Image = Properties.Resources.ProdPass;
                        _picStep2.Image = Properties.Resources.arrow_go_next;
                        _picStep2.Visible = true;
                        _lblStep2.Visible = true;
                        break;
                    case ParamterWiz.SensLev:
                        _picStep2.Image = Properties.Resources.ProdPass;
                        _picStep3.Image = Properties.Resources.arrow_go_next;
                        _picStep3.Visible = true;
                        _lblStep3.Visible = true;
                        break;
                    case ParamterWiz.SendCQS:
                        _picStep3.Image = Properties.Resources.ProdPass;
                        _picStep4.Image = Properties.Resources.arrow_go_next;
                        _picStep4.Visible = true;
                        _lblStep4.Visible = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Escape also lands here, because _cmdCancel is the form's CancelButton.
        /// </summary>
        private void OnCancel(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Rows sit 59 px apart (y = 52, 111, 170, 229), with images at x 12 and labels at x 78.
        /// StartPosition is Manual, so the caller must supply the Location.
        /// </summary>
        private void InitializeComponent()
        {
            _lblStep1 = new Label();
            _picStep1 = new PictureBox();
            _picStep2 = new PictureBox();
            _lblStep2 = new Label();
            _picStep3 = new PictureBox();
            _lblStep3 = new Label();
            _panTitle = new Panel();
            _lblInstructions = new Label();
            _lblStep4 = new Label();
            _picStep4 = new PictureBox();
            _cmdCancel = new Button();
            ((ISupportInitialize)_picStep1).BeginInit();
            ((ISupportInitialize)_picStep2).BeginInit();
            ((ISupportInitialize)_picStep3).BeginInit();
            _panTitle.SuspendLayout();
            ((ISupportInitialize)_picStep4).BeginInit();
            SuspendLayout();

            _lblStep1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _lblStep1.Font = new Font("Trebuchet MS", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            _lblStep1.ForeColor = Color.SteelBlue;
            _lblStep1.Location = new Point(78, 52);
            _lblStep1.Name = "_lblStep1";
            _lblStep1.Size = new Size(207, 59);
            _lblStep1.TabIndex = 0;
            _lblStep1.Text = "Set Trigger position";
            _lblStep1.TextAlign = ContentAlignment.MiddleLeft;

            _picStep1.Image = Properties.Resources.arrow_go_next;
            _picStep1.Location = new Point(12, 52);
            _picStep1.Name = "_picStep1";
            _picStep1.Size = new Size(58, 59);
            _picStep1.SizeMode = PictureBoxSizeMode.CenterImage;
            _picStep1.TabIndex = 1;
            _picStep1.TabStop = false;

            _picStep2.Image = Properties.Resources.arrow_go_next;
            _picStep2.Location = new Point(12, 111);
            _picStep2.Name = "_picStep2";
            _picStep2.Size = new Size(58, 59);
            _picStep2.SizeMode = PictureBoxSizeMode.CenterImage;
            _picStep2.TabIndex = 3;
            _picStep2.TabStop = false;

            _lblStep2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _lblStep2.Font = new Font("Trebuchet MS", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            _lblStep2.ForeColor = Color.SteelBlue;
            _lblStep2.Location = new Point(78, 111);
            _lblStep2.Name = "_lblStep2";
            _lblStep2.Size = new Size(207, 59);
            _lblStep2.TabIndex = 2;
            _lblStep2.Text = "Set Delay position";
            _lblStep2.TextAlign = ContentAlignment.MiddleLeft;

            _picStep3.Image = Properties.Resources.arrow_go_next;
            _picStep3.Location = new Point(12, 170);
            _picStep3.Name = "_picStep3";
            _picStep3.Size = new Size(58, 59);
            _picStep3.SizeMode = PictureBoxSizeMode.CenterImage;
            _picStep3.TabIndex = 5;
            _picStep3.TabStop = false;

            _lblStep3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _lblStep3.Font = new Font("Trebuchet MS", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            _lblStep3.ForeColor = Color.SteelBlue;
            _lblStep3.Location = new Point(78, 170);
            _lblStep3.Name = "_lblStep3";
            _lblStep3.Size = new Size(207, 59);
            _lblStep3.TabIndex = 4;
            _lblStep3.Text = "Set Sensitivity level";
            _lblStep3.TextAlign = ContentAlignment.MiddleLeft;

            _panTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _panTitle.BackColor = Color.SteelBlue;
            _panTitle.Controls.Add(_lblInstructions);
            _panTitle.Location = new Point(0, 12);
            _panTitle.Name = "_panTitle";
            _panTitle.Size = new Size(298, 34);
            _panTitle.TabIndex = 10;

            _lblInstructions.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _lblInstructions.Font = new Font("Trebuchet MS", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
            _lblInstructions.ForeColor = Color.White;
            _lblInstructions.Location = new Point(8, 0);
            _lblInstructions.Name = "_lblInstructions";
            _lblInstructions.Size = new Size(277, 33);
            _lblInstructions.TabIndex = 7;
            _lblInstructions.Text = "Click and drag mouse pointer to:";
            _lblInstructions.TextAlign = ContentAlignment.MiddleLeft;

            _lblStep4.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _lblStep4.Font = new Font("Trebuchet MS", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            _lblStep4.ForeColor = Color.SteelBlue;
            _lblStep4.Location = new Point(78, 229);
            _lblStep4.Name = "_lblStep4";
            _lblStep4.Size = new Size(204, 59);
            _lblStep4.TabIndex = 12;
            _lblStep4.Text = "Apply analysis settings to CQS";
            _lblStep4.TextAlign = ContentAlignment.MiddleLeft;

            _picStep4.Image = Properties.Resources.arrow_go_next;
            _picStep4.Location = new Point(12, 229);
            _picStep4.Name = "_picStep4";
            _picStep4.Size = new Size(58, 59);
            _picStep4.SizeMode = PictureBoxSizeMode.CenterImage;
            _picStep4.TabIndex = 13;
            _picStep4.TabStop = false;

            _cmdCancel.FlatAppearance.BorderColor = Color.White;
            _cmdCancel.FlatStyle = FlatStyle.Flat;
            _cmdCancel.Image = Properties.Resources.Cancel_24;
            _cmdCancel.Location = new Point(253, 291);
            _cmdCancel.Name = "_cmdCancel";
            _cmdCancel.Size = new Size(33, 27);
            _cmdCancel.TabIndex = 14;
            _cmdCancel.UseVisualStyleBackColor = true;
            _cmdCancel.Click += new EventHandler(OnCancel);

            AutoScaleDimensions = new SizeF(7f, 18f);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            CancelButton = _cmdCancel;
            ClientSize = new Size(298, 349);
            ControlBox = false;
            Controls.Add(_cmdCancel);
            Controls.Add(_picStep4);
            Controls.Add(_lblStep4);
            Controls.Add(_panTitle);
            Controls.Add(_picStep3);
            Controls.Add(_lblStep3);
            Controls.Add(_picStep2);
            Controls.Add(_lblStep2);
            Controls.Add(_picStep1);
            Controls.Add(_lblStep1);
            Font = new Font("Trebuchet MS", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Margin = new Padding(3, 4, 3, 4);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "RealParmsWizard";
            StartPosition = FormStartPosition.Manual;
            Text = "Realtime Parameter Wizard";
            TopMost = true;
            ((ISupportInitialize)_picStep1).EndInit();
            ((ISupportInitialize)_picStep2).EndInit();
            ((ISupportInitialize)_picStep3).EndInit();
            _panTitle.ResumeLayout(false);
            ((ISupportInitialize)_picStep4).EndInit();
            ResumeLayout(false);
        }
    }
}
