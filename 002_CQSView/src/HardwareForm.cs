/*
 * Shows the hardware status lamps of one device (sensors, inputs, outputs) in a BaseHardwareControl.
 * The control takes this form's _cmdTest by name, so the button exists before the control is made.
 * Hardware polling runs while the form is shown and stops when it closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Talrenix.Cqs.Controls;
using Talrenix.Cqs.Library;
using Talrenix.Utilities;

namespace CQSView
{
    /// <summary>
    /// A fixed dialog that hosts a BaseHardwareControl beside a test button and a Close button. The
    /// control's hardware mode is tied to the form's lifetime through the Shown and FormClosing
    /// handlers. Translate also forwards the culture to the control.
    /// </summary>
    public class HardwareForm : Form, ITranslatable
    {
        private Button _cmdTest;
        private Button _btnClose;
        private BaseHardwareControl _hardware;

        public HardwareForm(CqsDeviceModel model)
        {
            InitializeComponent();
            Program.SetIcon(this, Properties.Resources.lightning);

            _hardware = new BaseHardwareControl(this, model);
            _hardware.Location = new Point(12, 12);
            Controls.Add(_hardware);

            // Polling starts on Shown rather than in the constructor, so a form that is built but
            // never displayed does not poll. FormClosing stops it on every close path, including
            // the Close button's Cancel result.
            Shown += delegate { _hardware.StartHardwareMode(); };
            FormClosing += delegate { _hardware.StopHardwareMode(); };

            Translate(Program.RM, ResourceManager.CultureInfo);
        }

        public void Translate(ResourceManager resources, System.Globalization.CultureInfo culture)
        {
            Text = resources.GetString("CQS_HardwareStatus", culture);
            _cmdTest.Text = resources.GetString("CQS_Test", culture);
            _btnClose.Text = resources.GetString("CQS_Close", culture);
            // This passes the translation on to the lamp control, so its labels follow the same
            // culture as the form.
            _hardware.Translate(resources, culture);
        }

        private void InitializeComponent()
        {
            _cmdTest = new Button();
            _btnClose = new Button();
            SuspendLayout();
            // 
            // _cmdTest
            // 
            _cmdTest.Location = new Point(12, 270);
            _cmdTest.Name = "_cmdTest";
            _cmdTest.Size = new Size(90, 25);
            _cmdTest.TabIndex = 0;
            // 
            // _btnClose
            // 
            _btnClose.DialogResult = DialogResult.Cancel;
            _btnClose.Location = new Point(112, 270);
            _btnClose.Name = "_btnClose";
            _btnClose.Size = new Size(90, 25);
            _btnClose.TabIndex = 1;
            // 
            // HardwareForm
            // 
            CancelButton = _btnClose;
            ClientSize = new Size(214, 307);
            Controls.Add(_cmdTest);
            Controls.Add(_btnClose);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "HardwareForm";
            ShowInTaskbar = false;
            ResumeLayout(false);
        }
    }
}
