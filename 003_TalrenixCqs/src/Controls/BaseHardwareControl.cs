/*
 * Shows the live state of a device's hardware as three rows of numbered round lamps (sensors,
 * outputs, inputs) and a small square that changes colour on every update. StartHardwareMode sets
 * the model's polling flag, subscribes to the connection's ObjectParsed event and sends a hardware
 * status read with argument 1. StopHardwareMode clears the flag, sends the same read with argument
 * 0 and unsubscribes. Each parsed DeviceSettingsResponse is passed to the UI thread with
 * BeginInvoke, where lamp visibility comes from the model's channel count and each lamp's colour
 * from one bit of a status mask. The test button drives the same display path with every bit set.
 */
using Talrenix.Cqs.Library;
using Talrenix.Cqs.Protocol;
using Talrenix.Utilities;
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using Talrenix.Communications;
using System.Threading;

namespace Talrenix.Cqs.Controls
{
    /// <summary>
    /// A control that displays the current status of cqs hardware
    /// </summary>
    public class BaseHardwareControl
        : Control, ITranslatable
    {
        //
        // the two main colors
        //
        private static Color _colorOn = Color.Red;
        private static Color _colorOff = Color.DimGray;

        public BaseHardwareControl(Control parent, CqsDeviceModel model)
        {
            //
            // need to do this before any UI objects are created
            //
            ReflectionCache.SetFields(this, parent);
            _parent = parent;
            _model = model;

            // The lamp and label arrays must be filled before InitializeComponent, which sets
            // their locations and adds them to Controls. Lamps are numbered from 1 so their
            // captions read 1..N, while the array index is i - 1. Every lamp starts hidden until
            // UpdateHardware decides how many to show.
            for (int i = 1; i <= _sensors.Length; i++)
            {
                _sensors[i - 1] = new Light(i);
                _sensors[i - 1].Visible = false;
            }
            for (int i = 1; i <= _inputs.Length; i++)
            {
                _inputs[i - 1] = new Light(i);
                _inputs[i - 1].Visible = false;
            }
            for (int i = 1; i <= _outputs.Length; i++)
            {
                _outputs[i - 1] = new Light(i);
                _outputs[i - 1].Visible = false;
            }
            for (int i = 0; i < _lblGain.Length; i++)
            {
                _lblGain[i] = new Label();
                _lblGain[i].Font = new Font("Tahoma", 8.0f, FontStyle.Regular);
                _lblGain[i].AutoSize = true;
                _lblGain[i].Visible = false;
            }

            InitializeComponent();

            // The flash square is anchored to the right so it stays at the right edge when the
            // control is resized. It starts in the off colour, so the first update turns it on.
            _flash.Location = new Point(160, 8);
            _flash.Size = new Size(10, 10);
            _flash.Parent = this;
            _flash.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _flash.BackColor = _colorOff;

            _cmdTest.Click += new EventHandler(OnTestClick);
        }

        /// <summary>
        /// translates the captions of the light groups
        /// </summary>
        /// <param name="resources"></param>
        /// <param name="culture"></param>
        public void Translate(ResourceManager resources, System.Globalization.CultureInfo culture)
        {
            // A colon is appended so translated captions match the form of the default captions,
            // such as "Sensors:".
            _lblInputs.Text = resources.GetString("CQS_Inputs", culture) + ":";
            _lblOutputs.Text = resources.GetString("CQS_Outputs", culture) + ":";
            _lblSensors.Text = resources.GetString("CQS_Sensors", culture) + ":";
        }
        //
        // label for lights
        //
        private Label[] _lblGain = new Label[3];
        /// <summary>
        /// Bit i of a status mask drives element i of each array, so only the low 3 bits are read
        /// for sensors and the low 6 bits for inputs and outputs.
        /// </summary>
        private Light[] _sensors = new Light[3];
        private Light[] _inputs = new Light[6];
        private Light[] _outputs = new Light[6];
        private Control _flash = new Control();
        private Label _lblSensors;
        private Label _lblOutputs;
        private Label _lblInputs;
        private CqsDeviceModel _model;
        /// <summary>
        /// Holds the most recent status request sent by Start or Stop.
        /// </summary>
        private Instruction _pollInstruction;
        private Button _cmdTest;
        private Control _parent;
        
        //
        // when needed, we refresh the control at this rate (200ms)
        //
        public const int PollInterval = 200;

        private void OnTestClick(object sender, EventArgs e)
        {
            // This uses the same limits as a device response, but with 0xff as the mask every
            // visible lamp turns green. For example, with ChannelCount 2, sensors 1 and 2 show and
            // sensor 3 stays hidden.
            UpdateHardware(_model.ChannelCount, 4, 4);
            UpdateInputs(0xff);
            UpdateOutputs(0xff);
            UpdateSensors(0xff);

            if (_flash.BackColor == _colorOff)
                _flash.BackColor = _colorOn;
            else
                _flash.BackColor = _colorOff;

        }

        //
        // form designer        
        //
        #region Designer generated code
        protected virtual void InitializeComponent()
        {
            this._lblSensors = new System.Windows.Forms.Label();
            this._lblOutputs = new System.Windows.Forms.Label();
            this._lblInputs = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _lblSensors
            // 
            this._lblSensors.Font = new System.Drawing.Font("Tahoma", 8.0f, System.Drawing.FontStyle.Regular);
            this._lblSensors.Location = new System.Drawing.Point(3, 4);
            this._lblSensors.Name = "_lblSensors";
            this._lblSensors.Size = new System.Drawing.Size(100, 20);
            this._lblSensors.Text = "Sensors:";
            // 
            // _lblOutputs
            // 
            this._lblOutputs.Font = new System.Drawing.Font("Tahoma", 8.0f, System.Drawing.FontStyle.Regular);
            this._lblOutputs.Location = new System.Drawing.Point(3, 54);
            this._lblOutputs.Name = "_lblOutputs";
            this._lblOutputs.Size = new System.Drawing.Size(100, 20);
            this._lblOutputs.Text = "Outputs:";
            // 
            // _lblInputs
            // 
            this._lblInputs.Font = new System.Drawing.Font("Tahoma", 8.0f, System.Drawing.FontStyle.Regular);
            this._lblInputs.Location = new System.Drawing.Point(3, 107);
            this._lblInputs.Name = "_lblInputs";
            this._lblInputs.Size = new System.Drawing.Size(100, 20);
            this._lblInputs.Text = "Inputs:";
            // 
            // _lblGain[0]
            // 
            this._lblGain[0].Location = new System.Drawing.Point(3, 170);
            // 
            // _lblGain[1]
            // 
            this._lblGain[1].Location = new System.Drawing.Point(3, 190);
            // 
            // _lblGain[2]
            // 
            this._lblGain[2].Location = new System.Drawing.Point(3, 210);
            // 
            // _inputs[0]
            // 
            this._inputs[0].Location = new System.Drawing.Point(11, 127);
            this._inputs[0].Name = "_inputs[0]";
            this._inputs[0].Size = new System.Drawing.Size(25, 25);
            // 
            // _inputs[1]
            // 
            this._inputs[1].Location = new System.Drawing.Point(38, 127);
            this._inputs[1].Name = "_inputs[1]";
            this._inputs[1].Size = new System.Drawing.Size(25, 25);
            // 
            // _inputs[2]
            // 
            this._inputs[2].Location = new System.Drawing.Point(65, 127);
            this._inputs[2].Name = "_inputs[2]";
            this._inputs[2].Size = new System.Drawing.Size(25, 25);
            // 
            // _inputs[3]
            // 
            this._inputs[3].Location = new System.Drawing.Point(92, 127);
            this._inputs[3].Name = "_inputs[3]";
            this._inputs[3].Size = new System.Drawing.Size(25, 25);
            // 
            // _inputs[4]
            // 
            this._inputs[4].Location = new System.Drawing.Point(119, 127);
            this._inputs[4].Name = "_inputs[4]";
            this._inputs[4].Size = new System.Drawing.Size(25, 25);
            // 
            // _inputs[5]
            // 
            this._inputs[5].Location = new System.Drawing.Point(146, 127);
            this._inputs[5].Name = "_inputs[5]";
            this._inputs[5].Size = new System.Drawing.Size(25, 25);
            // 
            // _outputs[0]
            // 
            this._outputs[0].Location = new System.Drawing.Point(11, 74);
            this._outputs[0].Name = "_outputs[0]";
            this._outputs[0].Size = new System.Drawing.Size(25, 25);
            // 
            // _outputs[1]
            // 
            this._outputs[1].Location = new System.Drawing.Point(38, 74);
            this._outputs[1].Name = "_outputs[1]";
            this._outputs[1].Size = new System.Drawing.Size(25, 25);
            // 
            // _outputs[2]
            // 
            this._outputs[2].Location = new System.Drawing.Point(65, 74);
            this._outputs[2].Name = "_outputs[2]";
            this._outputs[2].Size = new System.Drawing.Size(25, 25);
            // 
            // _outputs[3]
            // 
            this._outputs[3].Location = new System.Drawing.Point(92, 74);
            this._outputs[3].Name = "_outputs[3]";
            this._outputs[3].Size = new System.Drawing.Size(25, 25);
            // 
            // _outputs[4]
            // 
            this._outputs[4].Location = new System.Drawing.Point(119, 74);
            this._outputs[4].Name = "_outputs[4]";
            this._outputs[4].Size = new System.Drawing.Size(25, 25);
            // 
            // _outputs[5]
            // 
            this._outputs[5].Location = new System.Drawing.Point(146, 74);
            this._outputs[5].Name = "_outputs[5]";
            this._outputs[5].Size = new System.Drawing.Size(25, 25);
            // 
            // _sensors[0]
            // 
            this._sensors[0].Location = new System.Drawing.Point(11, 22);
            this._sensors[0].Name = "_sensors[0]";
            this._sensors[0].Size = new System.Drawing.Size(25, 25);
            // 
            // _sensors[1]
            // 
            this._sensors[1].Location = new System.Drawing.Point(38, 22);
            this._sensors[1].Name = "_sensors[1]";
            this._sensors[1].Size = new System.Drawing.Size(25, 25);
            // 
            // _sensors[2]
            // 
            this._sensors[2].Location = new System.Drawing.Point(65, 22);
            this._sensors[2].Name = "_sensors[2]";
            this._sensors[2].Size = new System.Drawing.Size(25, 25);
            // 
            // HardwareUC
            // 
            this.Controls.Add(this._sensors[2]);
            this.Controls.Add(this._inputs[5]);
            this.Controls.Add(this._inputs[4]);
            this.Controls.Add(this._outputs[5]);
            this.Controls.Add(this._outputs[4]);
            this.Controls.Add(this._inputs[3]);
            this.Controls.Add(this._inputs[2]);
            this.Controls.Add(this._outputs[3]);
            this.Controls.Add(this._outputs[2]);
            this.Controls.Add(this._inputs[1]);
            this.Controls.Add(this._inputs[0]);
            this.Controls.Add(this._outputs[1]);
            this.Controls.Add(this._outputs[0]);
            this.Controls.Add(this._sensors[1]);
            this.Controls.Add(this._sensors[0]);
            this.Controls.Add(this._lblInputs);
            this.Controls.Add(this._lblOutputs);
            this.Controls.Add(this._lblSensors);
            this.Controls.Add(this._lblGain[0]);
            this.Controls.Add(this._lblGain[1]);
            this.Controls.Add(this._lblGain[2]);
            this.Name = "HardwareUC";
            this.Size = new System.Drawing.Size(190, 250);
            this.ResumeLayout(false);

        }
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"><c>true</c> if managed resources should be disposed; otherwise, <c>false</c>.</param>
        protected override void Dispose(bool disposing)
        {
            // Stop runs only while polling is still set, so a control already stopped does not
            // send a second status request when it is disposed.
            if (disposing && _model.HardwarePolling)
            {
                StopHardwareMode();
            }
            base.Dispose(disposing);
        }

        #endregion

        public void StopHardwareMode()
        {
            // The flag is cleared first, so the model reports polling as off even while the final
            // request is being sent.
            _model.HardwarePolling = false;
            //
            // send a hardware status request
            //
            _pollInstruction = InstructionGenerator.ReadHardwareStatus(0);
            // The argument 0 here, against 1 in StartHardwareMode, is the only difference between
            // the stop and start requests.
            CommHandlers.Process(_model.Connection, this._pollInstruction);
            //
            // remove event handler for settings response
            //
            if (_model.Connection != null)
            {
                // Removing a new delegate instance works because delegate removal compares target
                // and method, so this detaches the handler added in StartHardwareMode.
                _model.Connection.ObjectParsed -= new TypedEventHandler<object>(OnObjectParsed);
            }
        }

        public void StartHardwareMode()
        {
            // This guard keeps repeated calls from subscribing the handler twice, which would
            // process each response twice.
            if (_model.Connected  && !_model.HardwarePolling)
            {
                _model.HardwarePolling = true;

                //
                // event handler for settings response
                //
                _model.Connection.ObjectParsed += new TypedEventHandler<object>(OnObjectParsed);
                //
                // send a hardware status request
                //
                _pollInstruction = InstructionGenerator.ReadHardwareStatus(1);
                CommHandlers.Process(_model.Connection, this._pollInstruction);

            }

        }

        private void OnObjectParsed(object sender, object obj)
        {
            // Parsed objects of any other type are ignored.
            DeviceSettingsResponse dsr = obj as DeviceSettingsResponse;
            if (dsr != null)
            {
                try
                {
                    // BeginInvoke queues the update on the control's UI thread and returns without
                    // waiting. The delegate captures dsr, so it reads that response's status masks
                    // when it runs.
                    this.BeginInvoke(new ThreadStart(
                     delegate()
                     {

                         UpdateHardware(_model.ChannelCount, 4, 4);
                         UpdateInputs(dsr.Settings.StatusInputs);
                         UpdateOutputs(dsr.Settings.StatusOutputs);
                         UpdateSensors(dsr.Settings.StatusSensors);

                         if (_flash.BackColor == _colorOff)
                             _flash.BackColor = _colorOn;
                         else
                             _flash.BackColor = _colorOff;

                     }));
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Lamp i shows when i &lt;= max. A max above the array length shows the whole row, and
        /// zero or a negative value hides it. For example, with maxInputs 4, inputs 1–4 show and
        /// inputs 5–6 are hidden.
        /// </summary>
        private void UpdateHardware(int maxSensors, int maxInputs, int maxOutputs)
        {
            for (int i = 1; i <= _sensors.Length; i++)
            {
                _sensors[i - 1].Visible = (i <= maxSensors);
            }
            for (int i = 1; i <= _inputs.Length; i++)
            {
                _inputs[i - 1].Visible = (i <= maxInputs);
            }
            for (int i = 1; i <= _outputs.Length; i++)
            {
                _outputs[i - 1].Visible = (i <= maxOutputs);
            }
        }

        private void UpdateSensors(int value)
        {
            // A clear sensor bit shows red, while clear input and output bits show gray.
            UpdateLights(_sensors, value, System.Drawing.Color.SpringGreen, System.Drawing.Color.Red);
        }

        private void UpdateInputs(int value)
        {
            UpdateLights(_inputs, value, System.Drawing.Color.SpringGreen, System.Drawing.Color.Gray);
        }

        private void UpdateOutputs(int value)
        {
            UpdateLights(_outputs, value, System.Drawing.Color.SpringGreen, System.Drawing.Color.Gray);
        }

        /// <summary>
        /// Worked example: value 0x05 (binary 101) colours lights[0] and lights[2] good and
        /// lights[1] bad. Bits at or above lights.Length are never read.
        /// </summary>
        private static void UpdateLights(Light[] lights, int value, System.Drawing.Color good, System.Drawing.Color bad)
        {
            for (int i = 0; i < lights.Length; i++)
            {
                lights[i].BackColor = ((value & (1 << i)) > 0) ? good : bad;
            }
        }



        //
        // lights for hardware display
        //
        class Light
            : Control
        {
            private int _number;
            private Font _font = new Font("Verdana", 8.0f, FontStyle.Regular);
            private StringFormat _sf = new StringFormat();

            public Light(int number)
            {
                _number = number;

                _sf.Alignment = StringAlignment.Center;
                _sf.LineAlignment = StringAlignment.Center;

                this.Paint += new PaintEventHandler(OnPaint);
            }

            /// <summary>
            /// The default background erase is left empty because OnPaint clears the area with the
            /// parent's colour. This lets BackColor serve only as the lamp fill instead of painting
            /// the whole square.
            /// </summary>
            protected override void OnPaintBackground(PaintEventArgs e)
            {
            }
            private void OnPaint(object o, PaintEventArgs e)
            {
                // This relies on the lamp having a parent, which InitializeComponent gives it by
                // adding it to Controls.
                e.Graphics.Clear(this.Parent.BackColor);
                Rectangle r = this.ClientRectangle;
                // Shrinking by 3 on each side turns a 25x25 lamp into a 19x19 ellipse at (3,3).
                // The 4px pen extends 2px outward from that edge, so the ring stays inside the
                // client area.
                r.Inflate(-3, -3);
                using (Pen pen = new Pen(Color.Silver, 4.0f))
                {
                    e.Graphics.DrawEllipse(pen, r);
                }
                // The fill is drawn after the ring, so it covers the inner half of the stroke and
                // leaves a 2px silver rim.
                using (SolidBrush brush = new SolidBrush(this.BackColor))
                {
                    e.Graphics.FillEllipse(brush, r);
                }
                using (SolidBrush brush = new SolidBrush(Color.SteelBlue))
                {
                    // The number is centred over the full client rectangle, not the shrunken
                    // ellipse, so it sits in the middle of the whole lamp.
                    e.Graphics.DrawString(this._number.ToString(), _font, brush, new RectangleF(0.0f, 0.0f, this.Width, this.Height), _sf);
                }
            }
        }


    }


}
