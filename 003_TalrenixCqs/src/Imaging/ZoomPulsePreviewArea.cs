/*
 * Plots bits 0 and 1 of a window of samples, starting at Index and Count samples long, as two
 * stepped traces in the upper and lower halves. Up to two orange vertical marker lines are drawn
 * over them. Initialize sets the data and marker pens and hooks Resize, and setting Index or Count
 * raises Resize so the points and bitmap are rebuilt. The pointer handlers here are wired to the
 * ZoomSpecificPreviewArea passed to SetSpecificPreviewCtrl, while this control's own events carry
 * only the shift handlers. In DragMode.None a drag selects a span that is raised on release as
 * sample index and count through PositionChanged. In DragMode.VerticalLine the marker chosen by
 * ToolIndex follows the pointer. Load places the Start and End markers from RealtimeIndices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Talrenix.Cqs.Library;
using Talrenix.Imaging;

namespace Talrenix.Cqs.Imaging
{
    public class ZoomPulsePreviewArea : Control
    {
        ushort[] _data;
        Graphics _graphics;
        Bitmap _bitmap;
        Pen[] _penV;
        int _toolIndex;
        ZoomSpecificPreviewArea _specificPrevCtrl;
        Point[] _points1;
        Point[] _points2;
        /// <summary>
        /// Pointer x at press, compared on release so a click without movement raises no
        /// PositionChanged.
        /// </summary>
        int _mouseDownX;
        public event EventHandler<HightlightEventArgs> PositionChanged;
        public int ToolIndex
        {
            get { return _toolIndex; }
            set { _toolIndex = value; }
        }

        public DragMode MouseDragMode { get; set; }
        public void SetSpecificPreviewCtrl(ZoomSpecificPreviewArea ctrl)
        {
            _specificPrevCtrl = ctrl;
            _specificPrevCtrl.MouseDown += _specificPrevCtrl_MouseDown;
            _specificPrevCtrl.MouseMove += _specificPrevCtrl_MouseMove;
            _specificPrevCtrl.MouseUp += _specificPrevCtrl_MouseUp;
            _specificPrevCtrl.MouseLeave += _specificPrevCtrl_MouseLeave;
        }

        void _specificPrevCtrl_MouseLeave(object sender, EventArgs e)
        {
            // Zeroing both ends hides the highlight, because OnPaint draws it only when StartX
            // differs from EndX or StartX is above 0.
            _ve.StartX = 0;
            _ve.EndX = 0;
            Invalidate();
        }

        public void EnableMouseEvents()
        {
            if (_specificPrevCtrl == null) return;
            // Removing before adding keeps exactly one subscription per event however often this
            // is called; removing a handler that is not attached does nothing.
            _specificPrevCtrl.MouseDown -= _specificPrevCtrl_MouseDown;
            _specificPrevCtrl.MouseDown += _specificPrevCtrl_MouseDown;
            _specificPrevCtrl.MouseMove -= _specificPrevCtrl_MouseMove;
            _specificPrevCtrl.MouseMove += _specificPrevCtrl_MouseMove;
            _specificPrevCtrl.MouseUp -= _specificPrevCtrl_MouseUp;
            _specificPrevCtrl.MouseUp += _specificPrevCtrl_MouseUp;
            _specificPrevCtrl.MouseLeave -= _specificPrevCtrl_MouseLeave;
            _specificPrevCtrl.MouseLeave += _specificPrevCtrl_MouseLeave;
        }
        public void DisableMouseEvents()
        {
            if (_specificPrevCtrl == null) return;
            _specificPrevCtrl.MouseDown -= _specificPrevCtrl_MouseDown;
            _specificPrevCtrl.MouseMove -= _specificPrevCtrl_MouseMove;
            _specificPrevCtrl.MouseUp -= _specificPrevCtrl_MouseUp;
            _specificPrevCtrl.MouseLeave -= _specificPrevCtrl_MouseLeave;
            // Passes null because no real mouse event exists, closing any drag in progress before
            // the handlers are gone.
            _vHighlights.OnMouseUp(_ve, null);
            Invalidate();
        }
        void _specificPrevCtrl_MouseUp(object sender, MouseEventArgs e)
        {
          OnMouseUp(sender, e);
        }

        void _specificPrevCtrl_MouseMove(object sender, MouseEventArgs e)
        {
            OnMouseMove(sender, e);  
        }

        void _specificPrevCtrl_MouseDown(object sender, MouseEventArgs e)
        {
            OnMouseDown(sender, e);  
        }
        public ZoomPulsePreviewArea() : this(null, null) { }
        readonly VHighlightEventArgs _ve = new VHighlightEventArgs();
        readonly VHighlight _vHighlights = new VHighlight();
        /// <summary>
        /// Pixel x positions of the two marker lines, indexed by ToolIndex or by RealtimeIndexType;
        /// 0 means not shown.
        /// </summary>
        readonly int[] _x = new int[2];
        readonly BitArray _moveV = new BitArray(3);

        public Color Pulse1Color = Color.DarkMagenta,  Pulse2Color = Color.Red ;
        public ZoomPulsePreviewArea(MouseEventHandler beginShift, MouseEventHandler endShift)
        {
            Paint += new PaintEventHandler(OnPaint);
            if (beginShift != null) MouseDown += beginShift;
            if (endShift != null) MouseUp += endShift;
        }

       

        public void Initialize(ushort[] data)
        {
            _data = data;

            // Pens from an earlier Initialize are disposed before new ones replace them.
            if (_penV != null) foreach (Pen p in _penV) p.Dispose();
            _penV = new Pen[2];
            _penV[0] = new Pen(Color.Orange, 3);
            _penV[1] = new Pen(Color.Orange, 3);

            // Until a resize or an Index/Count change follows, no bitmap exists and OnPaint only
            // clears the screen.
            Resize += new System.EventHandler(OnResize);
        }

        protected override void Dispose(bool disposing)
        {
            if (_graphics != null) _graphics.Dispose();
            if (_bitmap != null) _bitmap.Dispose();
            if (_penV != null) foreach (Pen p in _penV) p.Dispose();
            base.Dispose(disposing);
        }

        public int Index 
        {
            get { return _ve.Index; }
            set 
            {
                _ve.Index = value;
                // OnResize(null) binds to Control.OnResize(EventArgs), which raises Resize, so the
                // rebuild runs only once Initialize has hooked the handler.
                OnResize(null);
            }
        }
        public int Count 
        {
            get { return _ve.Count; }
            set 
            {
                _ve.Count = value;
                OnResize(null);
            }
        }

        void GetBaseValues(out int startIndex, out int count)
        {
            int x, w;
            x = Math.Min(_ve.StartX, _ve.EndX);
            w = Math.Abs(_ve.EndX - _ve.StartX);
            // Samples per pixel in the window: Count 400 over Width 800 is 0.5, so StartX 200 and
            // EndX 100 give start Index + 50 and count 50.
            float ratio = (float)_ve.Count / Width;
            startIndex = _ve.Index + (int)(ratio * x);
            count = (int)(ratio * w);
            _vHighlights.EnsureBounds(ref startIndex, ref count, _data.Length);
        }
        void OnResize(object o, System.EventArgs e)
        {
            if (Width <= 0 || Height <= 0 || _data == null) return;
            int idx = _ve.Index;
            // Pulls the window back so it ends at the data end: 1000 samples with Index 900 and
            // Count 200 start at 800.
            if (_ve.Index + _ve.Count > _data.Length)
            {
                idx = _data.Length - _ve.Count;

            }
            // When Count exceeds the data length idx can go negative; positions outside the data
            // are skipped below and keep Point(0, 0).
            if (idx < -1) idx = -1;
            if (_ve.Count > 0)
            {

                float ratio = (float)Width / _ve.Count;
                int midHeight = (int)(Height / 2f + 0.5f);
                // With Height 160, midHeight is 80 and yBase1 is 20, so trace 1 sits at 20 or 60
                // and trace 2 at 100 or 140, depending on its bit.
                int yBase1 = (int)(Height / 8f + 0.5f);
                _points1 = new Point[_ve.Count];
                _points2 = new Point[_ve.Count];

                int k;
                for (int i = 0; i < _ve.Count; i++)
                {
                    k = i + idx;
                    if (k < 0 || k >= _data.Length) continue;
                    _points1[i].X = (int)(ratio * i + 0.5f);
                    _points2[i].X = _points1[i].X;
                    int p1 = _data[k] & 0x1;
                    int p2 = _data[k] & 0x2;
                    _points1[i].Y = p1 > 0 ? yBase1 : midHeight - yBase1;
                    _points2[i].Y = p2 > 0 ? midHeight + yBase1 : Height - yBase1;
                }

                // With Count 0 this whole block is skipped, so the previous points and bitmap stay
                // in use.
                if (_bitmap != null) _bitmap.Dispose();
                if (_graphics != null) _graphics.Dispose();

                if (Width == 0 || Height == 0)
                {
                    return;
                }
                _bitmap = new Bitmap(Width, Height);
                _graphics = Graphics.FromImage(_bitmap);
            }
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
             if (_data != null && _data.Length > 0)
             {

                 int w = 0;
                 int x = 0;

                 if (MouseDragMode == DragMode.None)
                 {
                     // A zero-width span is still drawn one pixel wide so a click leaves a visible
                     // mark.
                     if (_ve.StartX != _ve.EndX || _ve.StartX >0)
                     {
                         x = Math.Abs(_ve.EndX - _ve.StartX);

                         if (MouseDragMode == DragMode.None) w = (x == 0 ? 1 : x);
                         else w = 1;

                        var rect = new Rectangle(Math.Min(_ve.StartX, _ve.EndX), 0, w, Height - 2);
                        _graphics.FillRectangle(_ve.FillBrush, rect);
                        _graphics.DrawRectangle(_ve.BoarderPen, rect);
                     }

                   
                 }
                 _ve.PointsPen.Color = Pulse1Color;
                 if (_points1.Length > 2)
                     _graphics.DrawLines(_ve.PointsPen, _points1);
                 _ve.PointsPen.Color = Pulse2Color;
                 if (_points2.Length > 2)
                     _graphics.DrawLines(_ve.PointsPen, _points2);

                 // Only markers strictly between 0 and Width are drawn, which is why 0 serves as
                 // hidden.
                 for (int i = 0; i < _x.Length; i++)
                 {
                     if (_x[i] > 0 && _x[i] < Width)
                         _graphics.DrawLine(_penV[i], _x[i], 0, _x[i], Height);
                 }
             }

            e.Graphics.DrawImage(_bitmap, 0, 0);
        }

        void OnMouseDown(object sender, MouseEventArgs e)
        {
            _mouseDownX = e.X;
            switch (MouseDragMode)
            {
                case DragMode.None:
                    _vHighlights.OnMouseDown(_ve, e);
                    break;
                case DragMode.VerticalLine:
                    // ToolIndex must be 0 or 1 here, the length of _x.
                    _moveV.SetAll(true);
                    if(_moveV[_toolIndex])
                        _x[_toolIndex] = e.X;
                    break;
            }

        }
        void OnMouseMove(object sender, MouseEventArgs e)
        {
            switch (MouseDragMode)
            {
                case DragMode.None:
                    _vHighlights.OnMouseMove(_ve, e);
                    break;
                case DragMode.VerticalLine:
                    _moveV.SetAll(true);
                    if (_moveV[_toolIndex] )
                        _x[_toolIndex] = e.X;
                    break;
            }
            Invalidate();
        }
        void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (_data == null) return;
            switch (MouseDragMode)
            {
                case DragMode.None:
                    int startIndex; int count;
                    GetBaseValues(out startIndex, out count);
                    // PositionChanged fires only when release and press x differ.
                    if (_mouseDownX != e.X && PositionChanged != null)
                        PositionChanged(this, new HightlightEventArgs(startIndex, count));
                    _mouseDownX = e.X;
                    _vHighlights.OnMouseUp(_ve, e);
                    break;
                case DragMode.VerticalLine:
                    _moveV.SetAll(false);
                    break;
            }
            Invalidate();
        }

        public void ResetLines()
        {
            for (int i = 0; i < _x.Length; i++)
            {
                // Zero hides each marker, as OnPaint skips x = 0.
                _x[i] = 0;
            }
            Invalidate();
        }
        /// <summary>
        /// reset data value
        /// </summary>
        internal void ResetChartData()
        {
            // Array.Clear zeroes the caller's own array passed to Initialize before the reference
            // is dropped. Afterwards paint only clears, OnResize returns early and OnMouseUp
            // ignores input.
            if(_points1 != null)
                Array.Clear(_points1, 0, _points1.Length);

            if (_data != null)
                Array.Clear(_data, 0, _data.Length);
            _data = null;
            Invalidate();
        }

        internal void Load(List<RealtimeIndices> list)
        {
            // Each entry resets both markers, so the loop keeps the first entry whose End falls in
            // view; if none does, both markers end cleared.
            foreach (var item in list)
            {
                Load(item);
                if(_x[(int)RealtimeIndexType.End] != 0)
                    return;
            }
            ResetLines();


        }

        internal void Load(RealtimeIndices i)
        {
            ResetLines();
            
            if (IsInRange(i.Start))
            _x[(int)RealtimeIndexType.Start] = GetInRangeIndex(i.Start);

            if(IsInRange(i.End))
                _x[(int)RealtimeIndexType.End] = GetInRangeIndex(i.End);

            Invalidate();
        }

       
        bool IsInRange(int value)
        {
            // A value counts as in view from Index to Index + Count inclusive, and must be above
            // 0.
            return value >= Index && value <= Index + Count && value > 0;
        }
        int GetInRangeIndex(int value)
        {
            // Sample to pixel: Width 800, Count 400, Index 1000 and value 1100 give 2 × 100 = 200.
            return (int)(Width / (float)Count * (value - Index) + 0.5f);
        }
    }
}
