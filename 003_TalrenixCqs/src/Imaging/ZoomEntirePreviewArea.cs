/*
 * Shows the whole sample buffer as a peak envelope, one point per pixel column, and lets the user
 * drag a selection over it. Initialize stores the data, the full-scale height and the microseconds
 * per sample. It builds the points and bitmap at once and only then hooks Resize. Mouse events
 * pass through VHighlight, which updates the shared VHighlightEventArgs _ve. On release the
 * dragged pixel span is turned into a sample index and count and raised through PositionChanged.
 * Paint fills the selection, prints its start and duration in milliseconds, and draws the envelope
 * in yellow. Freeze makes the mouse handlers return early.
 */
using System.Windows.Forms;
using System;
using Talrenix.Cqs.Controller;
using System.Collections.Generic;
using System.Drawing;
using Talrenix.Imaging;

namespace Talrenix.Cqs.Imaging
{
    public class ZoomEntirePreviewArea : Control
    {

        const int Offset = 30;
        int _maxHeight;
        ulong _microPerSample;
        IList<ushort> _data;
        Graphics _graphics;
        Bitmap _bitmap;
        bool _freeze;        
        Point[] _points ;
        public event EventHandler<HightlightEventArgs> PositionChanged;
        /// <summary>
        /// Index and Count write straight into _ve without repainting; the next paint uses them
        /// when no drag is running.
        /// </summary>
        public int Index
        {
            get { return _ve.Index; }
            set { _ve.Index = value; }
        }
        public int Count
        {
            get { return _ve.Count; }
            set { _ve.Count = value; }
        }

        public bool Freeze
        {
            get { return _freeze; }
            set { _freeze = value; }
        }
        public ZoomEntirePreviewArea() : this(null, null) { }
        VHighlightEventArgs _ve = new VHighlightEventArgs();
        readonly VHighlight _vHighlights = new VHighlight();
        public ZoomEntirePreviewArea(MouseEventHandler beginShift, MouseEventHandler endShift)
        {
            _data = new ushort[0];
            Paint += new PaintEventHandler(OnPaint);

            // Handlers run in subscription order, so beginShift sees a press before VHighlight
            // does, and endShift runs after PositionChanged has been raised.
            if (beginShift != null) MouseDown += beginShift;
            MouseDown += new MouseEventHandler(OnMouseDown);
            MouseMove += new MouseEventHandler(OnMouseMove);
            MouseUp += new MouseEventHandler(OnMouseUp);

            if (endShift != null) MouseUp += endShift;
        }

        public void Initialize(IList<ushort> data, int maxHeight, ulong microSecondsPerSample)
        {
            _data = data;
            _maxHeight = maxHeight;
            _microPerSample = microSecondsPerSample;
            OnResize(null, null);
            Resize += new System.EventHandler(OnResize);
        }

        protected override void Dispose(bool disposing)
        {
            if (_graphics != null) _graphics.Dispose();
            if (_bitmap != null) _bitmap.Dispose();
            base.Dispose(disposing);
        }

        void GetBaseValues(out int startIndex, out int count)
        {
            // Maps pixel positions to samples in either drag direction: Width 500 and 10000
            // samples with StartX 100 and EndX 50 give i = 2000 and j = 1000, so start 1000 and
            // count 1000 before EnsureBounds.
            int i = (int)((float)_ve.StartX / (float)Width * _data.Count);
            int j = (int)((float)_ve.EndX / (float)Width * _data.Count);
            count = Math.Abs(i - j);
            startIndex = Math.Min(i, j);
            _vHighlights.EnsureBounds(ref startIndex, ref count, _data.Count);
        }

        /// <summary>
        /// Raises value to the largest entry found from index - (offset - 1) to index + (offset -
        /// 1); only positions 1 through data.Count - 1 are read, and the caller starts value at 0.
        /// </summary>
        static void FindHighest(ref int value, IList<ushort> data, int index, int offset)
        {
            for (int i = 0; i < offset; i++)
            {
                int j = index + i;
                if (j < data.Count && j > 0 && data[j] > value) value = data[j];
            }
            for (int i = 0; i > -offset; i--)
            {
                int j = index + i;
                if (j < data.Count && j > 0 && data[j] > value) value = data[j];
            }
        }

        float _ratio;

        void OnResize(object o, System.EventArgs e)
        {
            // Samples per pixel: 10000 samples over 500 pixels gives 20.
            _ratio = (float)_data.Count / (float)Width;
            _points = new Point[Width];
            for (int i = 0; i < _points.Length; i++)
            {
                _points[i].X = i;
                // Column 10 with ratio 20 looks at index 200, so the peak is taken over samples
                // 171 to 229.
                int index = (int)(i * _ratio + 0.5f);
                int value = 0;
                FindHighest(ref value, _data, index, Offset);
                // The peak is chosen by the full 16-bit value, then only its low byte is plotted.
                int sample = value & 0xff;

               // Example: Height 100, _maxHeight 255 and sample 255 give Y = 0 at the top; the two
               // checks below keep Y inside 0 to Height - 1.
               _points[i].Y = Height - (int)((float)Height * (float)sample / _maxHeight + 0.5f);
                if (_points[i].Y >= Height) _points[i].Y = Height - 1;
                if (_points[i].Y < 0) _points[i].Y = 0;
            }

            // Points are rebuilt before this check, so a zero-width control still ends with an
            // empty point array rather than a stale one.
            if (_bitmap != null) _bitmap.Dispose();
            if (_graphics != null) _graphics.Dispose();

            if (Width == 0 || Height == 0)
            {
                _bitmap = null;
                _graphics = null;
                return;
            }
            _bitmap = new Bitmap(Width, Height);
            _graphics = Graphics.FromImage(_bitmap);
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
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

            int index, count, x, width;
            // While dragging, the rectangle follows raw pixels and the text uses the converted
            // span. Otherwise the stored Index and Count are turned back into pixels: Index 2000,
            // Count 1000 and ratio 20 give x = 100 and width = 50.
            if (_ve.IsDragging)
            {
                width = Math.Abs(_ve.EndX - _ve.StartX);
                x = Math.Min(_ve.StartX, _ve.EndX);

                GetBaseValues(out index, out count);
            }
            else
            {
                int sx = (int)(_ve.Index / _ratio + 0.5f);
                int ex = (int)((_ve.Index + _ve.Count) / _ratio + 0.5f);
                x = sx;
                width = ex - sx;
                index = _ve.Index;
                count = _ve.Count;
            }
            _graphics.FillRectangle(_ve.FillBrush, new Rectangle(x, 0, width, Height));

            // Both labels convert sample counts to milliseconds using the period given to
            // Initialize.
            _graphics.DrawString("Start location: " + RealtimeController.SampleToMilliseconds(index, _microPerSample) + "ms", _ve.TextFont, _ve.TextBrush, new RectangleF(0, 0, Width, Height), ImagingOps.TopLeft);
            _graphics.DrawString("Duration: " + RealtimeController.SampleToMilliseconds(count, _microPerSample) + "ms", _ve.TextFont, _ve.TextBrush, new RectangleF(0, 0, Width, Height), ImagingOps.TopRight);

            _ve.PointsPen.Color = Color.Yellow;
            if (_points.Length > 1)
                _graphics.DrawLines(_ve.PointsPen, _points);

            
            e.Graphics.DrawImage(_bitmap, 0, 0);
        }

        void OnMouseDown(object o, MouseEventArgs e)
        {
            if (_freeze) return;
            _vHighlights.OnMouseDown(_ve, e);
        }
        void OnMouseMove(object o, MouseEventArgs e)
        {
            if (_freeze) return;
            _vHighlights.OnMouseMove(_ve, e);
            Invalidate();
        }
        void OnMouseUp(object o, MouseEventArgs e)
        {
            if (_freeze) return;
            int index;
            int count;
            // The final span is computed before IsDragging is cleared, so listeners get the same
            // values the drag showed.
            GetBaseValues(out index, out count);
            if (PositionChanged != null)
                PositionChanged(this, new HightlightEventArgs(index, count));
            _ve.IsDragging = false;
            Invalidate();
        }

    }
}
