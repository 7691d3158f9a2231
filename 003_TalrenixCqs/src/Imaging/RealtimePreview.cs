/*
 * Draws a live sample trace into an offscreen bitmap and copies that bitmap to the screen on each
 * paint. Background erasing is suppressed, so the bitmap is the only drawing. A centered status
 * text comes first, chosen from Retrieving, then WaitingForTrigger, else the countdown. The low
 * byte of each point is then scaled against a running maximum into the upper band, and bit 0 of
 * each point is drawn as a two-level trace in the bottom band. Resize rebuilds the bitmap, and
 * SecondsRemaining and MaxValue change what the next paint shows.
 */
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using Talrenix.Cqs.Library;
using Talrenix.Imaging;
using Talrenix.Cqs.Controller;

namespace Talrenix.Cqs.Imaging
{
    public class RealtimePreview : UserControl
    {
        /// <summary>
        /// PulsePercentage is the share of the height, in percent, given to each margin band around
        /// the main trace.
        /// </summary>
        const int BoxSize = 10, PulsePercentage = 10;
        /// <summary>
        /// Number of sample steps the width is divided into when spacing points horizontally.
        /// </summary>
        int _interval;
        Graphics _graphics;
        Bitmap _bitmap;

        List<ushort> _points = new List<ushort>();
        Pen _pen = new Pen(Color.Empty);

        public bool WaitingForTrigger, Retrieving;
        public Color LineColor = Color.Aqua, IndicatorColor = Color.GreenYellow;
        public Color Pulse1Color = Color.Orange , Pulse2Color = Color.Red ;
        string _txtWaitingtrigger, _txtRetrieving, _txtCountdown;
        public RealtimePreview() : this(20) { }
        public RealtimePreview(int interval)
        {
            _interval = interval;
            Resize += new System.EventHandler(OnResize);

            Paint += new PaintEventHandler(OnPaint);
            // Without a resource manager the three status strings stay null.
            if (CfmOps.RM != null)
            {
                _txtWaitingtrigger = CfmOps.RM.GetString("CQS_WaitingForTrigger");
                _txtRetrieving = CfmOps.RM.GetString("CQS_RetrievingSamples");
                _txtCountdown = CfmOps.RM.GetString("CQS_Sampling");
            }
        }

        /// <summary>
        /// Starts at 1 so the division by the running maximum in OnPaint never divides by zero.
        /// </summary>
        private uint _maxValue =1;
        void OnResize(object o, System.EventArgs e)
        {
            if (_bitmap != null) _bitmap.Dispose();
            if (_graphics != null) _graphics.Dispose();

            // Bitmap throws for a zero dimension, so a collapsed control keeps no bitmap, and
            // OnPaint then just clears the screen.
            if (Width == 0 || Height == 0)
            {
                _bitmap = null;
                _graphics = null;
                return;
            }
            _bitmap = new Bitmap(Width, Height);
            _graphics = Graphics.FromImage(_bitmap);
        }

        protected override void Dispose(bool disposing)
        {
            if (_graphics != null) _graphics.Dispose();
            if (_bitmap != null) _bitmap.Dispose();
            base.Dispose(disposing);
        }

        byte _rotate;
        /// <summary>
        /// Left empty so the background is not erased separately; OnPaint covers the whole client
        /// area with the bitmap or a clear.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        void OnPaint(object o, PaintEventArgs e)
        {
            if (_graphics == null)
            {
                e.Graphics.Clear(BackColor);
                return;
            }
            _graphics.Clear(BackColor);
            if(Retrieving)
            {
                using (var font = new Font(FontFamily.GenericSansSerif, 24, FontStyle.Regular))
                {
                    using (var b = new SolidBrush(Color.Gray))
                    {
                        _graphics.DrawString(_txtRetrieving, font, b, ClientRectangle, ImagingOps.MiddleCenter);
                    }
                }
            }
            else
                if (WaitingForTrigger)
                {
                    using (var font = new Font(FontFamily.GenericSansSerif, 24, FontStyle.Regular))
                    {
                        using (var b = new SolidBrush(Color.Gray))
                        {
                            _graphics.DrawString(_txtWaitingtrigger, font, b, ClientRectangle, ImagingOps.MiddleCenter);
                        }
                    }
                }
                else
                {
                    using (var font = new Font(FontFamily.GenericSansSerif, 24, FontStyle.Regular))
                    {
                        using (var b = new SolidBrush(Color.Gray))
                        {
                            _graphics.DrawString(_txtCountdown, font, b, ClientRectangle, ImagingOps.MiddleCenter);
                        }
                    }
                }
            // At least three points are needed here; DrawLines itself needs two or more.
            if (_points.Count > 2)
            {
                // Example with Height 200: b1 = 20, b2 = 200 - 40 = 160 for the main trace, and
                // yb2 = 180 is the bottom of the pulse band.
                int b1 = (int)(PulsePercentage * Height / 100f + 0.5f), b2 = Height - (b1 * 2), yb2 = b2 + b1;
                int x, y;
                // The 0.5 is added to the step itself, not per point: Width 400 and interval 20
                // give 20.5 pixels per sample.
                float ratio = (float)Width / (float)_interval +0.5f;

                Point[] curve = new Point[_points.Count];
                int sample = 0;

                // The running maximum only grows across paints; only the MaxValue setter can lower
                // it.
                for (int i = 0; i < curve.Length; i++)
                {
                    sample = _points[i] & 0xff;
                    if (sample > _maxValue) _maxValue = (uint)sample;
                }
                for (int i = 0; i < curve.Length; i++)
                {
                    x = (int)(ratio * i);
                    // Example: low byte 128, maximum 255, b2 160 gives 80.3 + 0.5 truncated to 80,
                    // so Y = 160 - 80 = 80; higher samples sit nearer the top.
                    y = (int)(((_points[i] & 0xff) / (float)_maxValue) * b2 + 0.5f);
                    curve[i] = new Point(x, b2 - y);
                }

                // With b1 = 20, h2 = 10 and x2 = 5.
                int h2 = (int)(b1 / 2f + 0.5f), x2 = (int)((b1 / 4f) + 0.5f);
                Point[] pulse = new Point[_points.Count];

                for (int i = 0; i < curve.Length; i++)
                {
                    sample = _points[i] & 0x1;
                    y = yb2 - h2;
                    // Continuing that example, a set bit 0 gives Y = 180 - 10 - 5 = 165 and a
                    // clear one gives 175.
                    y += sample > 0 ? -x2 : x2;

                    pulse[i].X = curve[i].X;
                    pulse[i].Y = y;
                }

                _pen.Color = LineColor;
                _graphics.DrawLines(_pen, curve);
                _pen.Color = Pulse1Color;
                _graphics.DrawLines(_pen, pulse);
            }
           e.Graphics.DrawImage(_bitmap, 0, 0);
        }

        public void ShowProgress(bool show = true)
        {
        }
        public void Rotate()
        {
            // Wraps at 256; the value only triggers a repaint here.
            _rotate++;
            Invalidate();
        }

        public void SecondsRemaining(int seconds)
        {
            if (seconds > 0)
            {
                // The new text appears on the next paint, since no Invalidate is issued here.
                _txtCountdown =$"{CfmOps.RM.GetString("CQS_Sampling")}   {seconds} seconds";
            }
            else
            {
                _txtCountdown = $"{CfmOps.RM.GetString("CQS_Sampling")}";
            }
        }

        public void ClearPoints()
        {
            _points.Clear();
        }
        public uint MaxValue
        {
            get { return _maxValue; }
            // Lets a caller reset or preset the scale that later low bytes are divided by.
            set { _maxValue = value; }
        }
    }
}
