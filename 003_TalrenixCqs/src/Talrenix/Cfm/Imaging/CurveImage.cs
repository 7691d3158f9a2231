/*
 * Draws one channel's last run curve into the bitmap held by State and copies it onto the control.
 * Setting RunCurve or changing size rebuilds the points. Each paint lays out again, then Render
 * clears the bitmap, raises PreDecorators, draws the curve line and raises Decorators, all sharing
 * one DecoratorEventArgs. Optional tile-view icons, a result face flashed by a timer and a
 * connection icon, are created by AddStatusPictureBoxCtrls and freed by
 * RemoveStatusPictureBoxCtrls or Dispose.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Talrenix.Cqs.Library;
using Talrenix.Cqs.Properties;
using Talrenix.Cqs.Protocol;
using Talrenix.Imaging;

namespace Talrenix.Cfm.Imaging
{
    /// <summary>
    /// The last run curve of one channel, drawn into a bitmap the size of the control (curve area above, a
    /// difference strip below) between its pre-decorators and decorators.
    /// </summary>
    public class CurveImage : Control
    {
        public event EventHandler<DecoratorEventArgs> PreDecorators;
        public event EventHandler<DecoratorEventArgs> Decorators;

        public CqsChannel CqsChannel { get; }
        public CurveImageState State { get; } = new CurveImageState();

        /// <summary>
        /// Six ticks of 150 ms take about 0.9 s, and an even count leaves the face on its result
        /// colour.
        /// </summary>
        const int FlashMax = 6;

        bool _sensorConnected;
        bool _pass = true;
        PictureBox _picFace;
        PictureBox _picConnStatus;
        Timer _flashTimer;
        int _flashCount;

        public CurveImage(CqsChannel channel)
        {
            CqsChannel = channel;
            // With OnPaintBackground empty, all drawing comes from the bitmap in OnPaint, and
            // ResizeRedraw repaints after each resize.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
            UpdateLayout();
        }

        /// <summary>The curve shown; setting it (even to itself) recomputes the curve's points.</summary>
        public ICurveResponse RunCurve
        {
            get { return State.RunData.Curve; }
            set
            {
                State.RunData.Curve = value;
                UpdatePoints();
                Invalidate();
            }
        }

        void UpdateLayout()
        {
            Size old = State.Bitmap.Size;
            State.SetSize(ClientSize);
            // The curve area gets 80% rounded down and the strip the rest, so a height of 101
            // gives 80 and 21.
            State.ActualHeight = State.Bitmap.Height * 80 / 100;
            State.DifferenceHeight = State.Bitmap.Height - State.ActualHeight;
            // Heights are recomputed on each call, but fonts and points only when the size
            // changed, which keeps the call in every OnPaint cheap.
            if (State.Bitmap.Size == old)
                return;

            State.Fonts.AutoSize(State.Bitmap.Size);
            UpdatePoints();
        }

        /// <summary>One point per sample across the width; samples are ADC bytes (0-255) over the curve area.</summary>
        void UpdatePoints()
        {
            CurveData data = State.RunData;
            ushort[] samples = data.Curve?.Data;
            if (samples == null || samples.Length == 0)
            {
                data.Points = null;
                data.PeakIndex = 0;
                return;
            }

            int width = State.Bitmap.Width;
            int height = State.ActualHeight;
            var points = new Point[samples.Length];
            int peak = 0;
            for (int i = 0; i < samples.Length; i++)
            {
                // The first sample goes at x 0 and the last at width-1, and long keeps i*(width-1)
                // from overflowing. Five samples in width 101 put sample 2 at 2*100/4 = 50.
                int x = samples.Length > 1 ? (int)((long)i * (width - 1) / (samples.Length - 1)) : 0;
                // Sample 0 sits on the bottom edge and 255 on the top: with height 160, sample 128
                // gives 160-80 = 80. Values above 255 land above the area.
                points[i] = new Point(x, height - samples[i] * height / 255);
                // Strict > keeps the first of several equal highest samples as the peak.
                if (samples[i] > samples[peak])
                    peak = i;
            }
            data.Points = points;
            data.PeakIndex = peak;
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // Layout runs before base so SizeChanged handlers see the new State sizes.
            UpdateLayout();
            base.OnSizeChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            UpdateLayout();
            Render();
            e.Graphics.DrawImage(State.Bitmap, 0, 0);
            base.OnPaint(e);
        }

        void Render()
        {
            CurveImageState s = State;
            ChannelMemory memory = CqsChannel.Memory;
            // Without channel memory or settings, the previous sensitivity is kept.
            if (memory != null && memory.ChannelSettings != null)
                s.TriggerSensitivity = memory.ChannelSettings.Sensitivity;
            s.BasicMode = CqsChannel.IsBasicMode;

            s.Graphics.Clear(s.IsLearning ? s.Colors.LearnBackground : s.Colors.Background);
            var args = new DecoratorEventArgs(s);
            PreDecorators?.Invoke(this, args);

            // DrawLines needs at least two points, so a one-sample curve draws only the
            // decorations.
            if (s.RunData.ContainsData && s.RunData.Points.Length > 1)
            {
                // When CfmOps.GetTestResult returns false for the curve's TestResult, the line
                // uses the gross-fail colour.
                bool fail = !CfmOps.GetTestResult(TestResult.Fail, s.RunData.Curve.TestResult);
                using (var pen = new Pen(fail ? s.Colors.RunCurveGrossFail : s.Colors.RunCurve, s.PenWidth))
                    s.Graphics.DrawLines(pen, s.RunData.Points);
            }

            Decorators?.Invoke(this, args);
        }

        /// <summary>Shows whether the sensor is connected; may be called from the communication thread.</summary>
        public void UpdateConnectionStatus(bool sensorConnected)
        {
            if (InvokeRequired)
            {
                // BeginInvoke queues the call on the UI thread and returns at once.
                BeginInvoke(new MethodInvoker(() => UpdateConnectionStatus(sensorConnected)));
                return;
            }

            _sensorConnected = sensorConnected;
            if (_picConnStatus != null)
                _picConnStatus.Image = sensorConnected ? Resources.Connected : Resources.NotConnected;
        }

        /// <summary>Shows the result of the last crimp: a happy face on lime or a sad face on red, flashing briefly.</summary>
        public void UpdateHappyFace(bool pass)
        {
            _pass = pass;
            if (_picFace == null)
                return;

            _picFace.Image = pass ? Resources.FaceHappy : Resources.FaceSad;
            _picFace.BackColor = pass ? Color.Lime : Color.Red;
            // Resetting the count lets each new result flash for the full length.
            _flashCount = 0;
            _flashTimer.Start();
        }

        /// <summary>Adds the face and sensor connection icons over the image (tile view).</summary>
        public void AddStatusPictureBoxCtrls(bool failed, bool sensorConnected)
        {
            RemoveStatusPictureBoxCtrls();

            // The icon side is a sixth of the height clamped to 16..32, so a height of 120 gives
            // 20.
            int size = Math.Max(16, Math.Min(32, Height / 6));
            _picFace = new PictureBox { SizeMode = PictureBoxSizeMode.Zoom, Size = new Size(size, size), Location = new Point(2, 2) };
            _picConnStatus = new PictureBox { SizeMode = PictureBoxSizeMode.Zoom, Size = new Size(size, size), Location = new Point(size + 4, 2) };
            _flashTimer = new Timer { Interval = 150 };
            _flashTimer.Tick += OnFlashTimerTick;
            Controls.Add(_picFace);
            Controls.Add(_picConnStatus);

            UpdateConnectionStatus(sensorConnected);
            UpdateHappyFace(!failed);
        }

        public void RemoveStatusPictureBoxCtrls()
        {
            // The face icon marks all three objects, which are created and cleared together; after
            // clearing, UpdateHappyFace and this method return early.
            if (_picFace == null)
                return;

            _flashTimer.Dispose();
            _picFace.Dispose();
            _picConnStatus.Dispose();
            _flashTimer = null;
            _picFace = null;
            _picConnStatus = null;
        }

        void OnFlashTimerTick(object sender, EventArgs e)
        {
            Color color = _pass ? Color.Lime : Color.Red;
            // Each tick toggles between white and the result colour, and after the sixth it ends
            // on the result colour and stops.
            _picFace.BackColor = _picFace.BackColor == color ? Color.White : color;
            if (++_flashCount >= FlashMax)
            {
                _picFace.BackColor = color;
                _flashTimer.Stop();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposing releases the icons, the timer and State.
                RemoveStatusPictureBoxCtrls();
                State.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
