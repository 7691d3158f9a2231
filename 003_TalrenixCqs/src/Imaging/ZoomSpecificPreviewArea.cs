using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Talrenix.Cqs.Controller;
using Talrenix.Cqs.Library;
using Talrenix.Imaging;

namespace Talrenix.Cqs.Imaging
{
    public class ZoomSpecificPreviewArea : Control
    {
        #region members

        int _initHeight;
        float _timePerSample;
        ulong _sampleTime;
        uint _maxAdcValue;
        ushort[] _data;
        Graphics _graphics;
        Bitmap _bitmap;
        DragMode _dragMode;
        Pen _penH1;
        Pen[] _penV;
        int _y;
        bool _moveH;
        int _toolIndex;
        bool _freeze;
        RealtimeIndices _currentIndices;

        /// <summary>The points.</summary>
        Point[] _points;

        /// <summary>The conversion scale.</summary>
        float _scale;

        TriggerLine _triggerlines;

        VHighlightEventArgs _ve = new VHighlightEventArgs();
        VHighlight _vHighlights = new VHighlight();
        string _topmiddletext;
        int[] _x = new int[2];
        BitArray _moveV = new BitArray(3);
        #endregion

        public float Ratio { get; set; } = 1.0f;
        public event EventHandler<HightlightEventArgs> PositionChanged;
        public ZoomSpecificPreviewArea GetSpecificPreviewCtrl()
        {
            return this;
        }
        
        /// <summary>
        /// Gets or sets the zooming time per sample.
        /// </summary>
        public float TimePerSample { get; set; }

        /// <summary>
        /// Gets or sets the index of the tool.
        /// </summary>
        /// <value>
        /// The index of the tool.
        /// </value>
        public int ToolIndex
        {
            get { return _toolIndex; }
            set { _toolIndex = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the display is frozen.
        /// </summary>
        /// <value>
        ///   <c>true</c> if frozen; otherwise, <c>false</c>.
        /// </value>
        public bool Freeze
        {
            get { return _freeze; }
            set
            {
                _freeze = value;
                if (!_freeze)
                {
                    _vHighlights.OnMouseUp(_ve, null);
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets the most recently extracted start, end and trigger indices.
        /// </summary>
        public RealtimeIndices CurrentIndices
        {
            get { return _currentIndices; }
        }

        /// <summary>
        /// Gets or sets the index of the current position.
        /// </summary>
        public int Index
        {
            get { return _ve.Index; }
            set { _ve.Index = value; OnResize(null); }
        }

        /// <summary>
        /// Gets or sets the count.
        /// </summary>
        public int Count
        {
            get { return _ve.Count; }
            set { _ve.Count = value; OnResize(null); }
        }

        /// <summary>
        /// Enable/Disable user adjustable trigger lines.
        /// </summary>
        /// <value>The trigger lines.</value>
        public TriggerLine TriggerLines
        {
            get { return _triggerlines; }
            set
            {
                _triggerlines = value;

                // clear all lines from previous
                _moveV.SetAll(false);
                _moveH = false;

                switch (value)
                {
                    case TriggerLine.None:
                        _topmiddletext = null;
                        _dragMode = DragMode.None;
                        break;

                    case TriggerLine.PreTrig:
                        _topmiddletext = CfmOps.RM.GetString("RT_StartTrigger");
                        _dragMode = DragMode.VerticalLine;
                        _moveV.SetAll(true);
                        break;

                    case TriggerLine.Delay:
                        _topmiddletext = CfmOps.RM.GetString("RT_EndTrigger");
                        _dragMode = DragMode.VerticalLine;
                        _moveV.SetAll(true);
                        break;

                    case TriggerLine.SensLev:
                        _topmiddletext = CfmOps.RM.GetString("RT_TriggerLevel");
                        _dragMode = DragMode.HorizontalLine;
                        _moveH = true;
                        break;

                    case TriggerLine.PreTrig | TriggerLine.Delay:

                        break;
                }

            }
        }

        /// <summary>
        /// Gets a flags enum indicating which trigger lines are currently active.
        /// </summary>
        public TriggerLine SelectedTriggerLines
        {
            get
            {
                var result = TriggerLine.None;

                // pretrig
                if (_x[(int)RealtimeIndexType.Start] > 0)
                    result |= TriggerLine.PreTrig;

                // delay
                if (_x[(int)RealtimeIndexType.End] > 0)
                    result |= TriggerLine.Delay;

                if (_y > 0)
                    result |= TriggerLine.SensLev;

                return result;
            }
        }

        /// <summary>
        /// Gets or sets the index of the trigger location
        /// This is used to add a visual cue when the graphs are displayed.
        /// </summary>
        /// <value>
        /// The index of the trigger location
        /// </value>
        public int TriggerLocIndex { get; set; }

        /// <summary>
        /// Gets or sets the start index.
        /// </summary>
        /// <value>
        /// The start index.
        /// </value>
        public int StartIndex { get; set; }

        #region Constructors

        public ZoomSpecificPreviewArea()
            : this(null, null)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ZoomSpecificPreviewArea"/> class.
        /// </summary>
        /// <param name="beginShift">The begin shift.</param>
        /// <param name="endShift">The end shift.</param>
        public ZoomSpecificPreviewArea(MouseEventHandler beginShift, MouseEventHandler endShift)
        {
            // lines painting 
            Paint += OnPaint;

            // vertical highlight events
            if (beginShift != null)
                this.MouseDown += beginShift;

            this.MouseDown += OnMouseDown;
            this.MouseMove += OnMouseMove;
            this.MouseUp += OnMouseUp;
            this.MouseLeave += OnMouseLeave;

            if (endShift != null)
                this.MouseUp += endShift;
        }

        private void OnMouseLeave(object sender, EventArgs e)
        {
            _ve.StartX = 0;
            _ve.EndX = 0;
            this.Invalidate();
        }

        #endregion

        public void EnableMouseEvents()
        {
            this.MouseDown -= OnMouseDown;
            this.MouseDown += OnMouseDown;

            this.MouseMove -= OnMouseMove;
            this.MouseMove += OnMouseMove;

            this.MouseUp -= OnMouseUp;
            this.MouseUp += OnMouseUp;
            
            this.MouseLeave -= OnMouseLeave;
            this.MouseLeave += OnMouseLeave;
        }

        public void DisableMouseEvents()
        {
            this.MouseDown -= OnMouseDown;
            this.MouseMove -= OnMouseMove;
            this.MouseUp -= OnMouseUp;
            this.MouseLeave -= OnMouseLeave;
            _vHighlights.OnMouseUp(_ve, null);
            this.Invalidate();
        }

        public void Initialize(ushort[] data, int maxHeight, uint maxADC, ulong sampleTime)
        {
            _data = data;
            _sampleTime = sampleTime;

            if (data.Length != 0)
                TimePerSample = (float)sampleTime / data.Length;

            _initHeight = maxHeight;
            _maxAdcValue = maxADC;
            _scale = (float)maxADC / maxHeight;

            if (_penV != null) foreach (Pen p in _penV) p.Dispose();
            if (_penH1 != null) _penH1.Dispose();
            _penV = new Pen[2];
            _penV[0] = new Pen(Color.Orange, 3.0f);
            _penV[1] = new Pen(Color.Orange, 3.0f);
            _penH1 = new Pen(Color.Magenta, 2.0f);
            this.Resize += OnResize;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// true if managed resources should be disposed; 
        /// otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (_graphics != null)
                _graphics.Dispose();

            if (_bitmap != null)
                _bitmap.Dispose();

            if (_penV != null) foreach (Pen p in _penV) p.Dispose();
            if (_penH1 != null) _penH1.Dispose();

            base.Dispose(disposing);
        }

        private void GetBaseValues(out int startIndex, out int count)
        {
            var pixelx = Math.Min(_ve.StartX, _ve.EndX);
            var pixelc = Math.Abs(_ve.EndX - _ve.StartX);
            var sampleCountPerPixel = (float)_ve.Count / Width;

            startIndex = _ve.Index + (int)(sampleCountPerPixel * pixelx);
            count = (int)(sampleCountPerPixel * pixelc);
            _vHighlights.EnsureBounds(ref startIndex, ref count, _data.Length);
        }

        private void OnResize(object o, EventArgs e)
        {
            if ((Width <= 0) || (Height <= 0) || (_data == null))
                return;

            #region Get services

            // sampleindex starts at normalized index
            var sampleIndex = _ve.Index;

            // do not draw uninitialized index
            //  finish if out of bounds
            if ((_ve.Index + _ve.Count) > _data.Length)
            {
                // reduce number of preview count
                sampleIndex = (_data.Length - (_ve.Count));
            }

            // (normalized x = -1 means we are finished scanning sample - no need to redraw)
            if (sampleIndex < -1)
            {
                sampleIndex = -1;
            }

            // perform only if valid indicies exist
            if (_ve.Count > 0)
            {
                var pixelsPerSample = (float)Width / _ve.Count;
                _points = new Point[_ve.Count];

                for (int i = 0; i < _ve.Count; i++)
                {
                    var normalizedIndex = i + sampleIndex;

                    // do not draw uninitialized index
                    //  finish if out of bounds
                    if (normalizedIndex < 0 || normalizedIndex >= _data.Length)
                    {
                        continue;
                    }

                    _points[i].X = (int)((pixelsPerSample * i) + 0.5f);

                    const float Gain = 1f;
                    var val = (((_data[normalizedIndex] & 0x0FF)) * Gain);

                    float pointY = Height - ((Height * val / _initHeight) + 0.5f);
                    _points[i].Y = (int)pointY;

                    // do not let points go outside of graph
                    if (_points[i].Y >= Height)
                        _points[i].Y = Height - 2;

                    if (_points[i].Y < 0)
                        _points[i].Y = 0;


                }

                if (_bitmap != null)
                    _bitmap.Dispose();

                if (_graphics != null)
                    _graphics.Dispose();

                _bitmap = new Bitmap(Width, Height);
                _graphics = Graphics.FromImage(_bitmap);
            }
            #endregion
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        private void OnPaint(object o, PaintEventArgs e)
        {
            if (_graphics == null)
            {
                e.Graphics.Clear(BackColor);
                return;
            }

            _graphics.Clear(BackColor);

            if ((_data != null) && (_data.Length != 0))
            {
                #region drag mode is none - shading
                var width = 0;
                int leftIndex, sampleCount;
                if (_dragMode == DragMode.None && (_ve.StartX != _ve.EndX || _ve.StartX > 0))
                {
                    var diff = Math.Abs(_ve.EndX - _ve.StartX);
                    width = diff == 0 ? 1 : diff;
                    var pixelx = Math.Min(_ve.StartX, _ve.EndX);
                    var rectangle = new Rectangle(pixelx, 0, width, Height - 2);
                    _graphics.FillRectangle(_ve.FillBrush, rectangle);
                    _graphics.DrawRectangle(_ve.BoarderPen, rectangle);

                    if (diff > 0)
                    {
                        GetBaseValues(out leftIndex, out sampleCount);
                    }
                    else
                    {
                        leftIndex = _ve.Index;
                        sampleCount = _ve.Count;
                    }
                }
                else
                {
                    leftIndex = _ve.Index;
                    sampleCount = _ve.Count;
                }

                #endregion

                // draw lines only if step-over is performed
                if (_points.Length > 2)
                    _graphics.DrawLines(_ve.PointsPen, _points);

                var rect = new RectangleF(0, 0, Width, 20);

                _graphics.DrawString(string.Format("Start location: {0} ms", RealtimeController.SampleToMilliseconds(leftIndex, TimePerSample)),
                    _ve.TextFont, _ve.TextBrush, rect, ImagingOps.TopLeft);

                _graphics.DrawString(string.Format("Duration: {0} ms", RealtimeController.SampleToMilliseconds(sampleCount, TimePerSample)),
                    _ve.TextFont, _ve.TextBrush, rect, ImagingOps.TopRight);

                if(TriggerLocIndex > 0)
                {
                    if (!_ve.IsDragging)
                    {
                        float samplesPerPixel = (float)sampleCount / (float)Width;
                        if (samplesPerPixel == 0)
                            samplesPerPixel = 1;

                        Ratio = samplesPerPixel;
                        StartIndex = leftIndex;
                    }

                    using (Pen pen = new Pen(Color.Gray))
                    {
                        pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                        int pixelValue = (int)(((TriggerLocIndex) - StartIndex) / Ratio + 0.5f);
                        _graphics.DrawLine(pen, pixelValue, Height * 0.1f, pixelValue, Height - 2);
                        _graphics.DrawString("Trigger", Fontx10_PreTrig, Brush_PreTrig,new RectangleF(pixelValue + 3, 20, 100, 20), ImagingOps.TopLeft);
                    }
                }


                #region Draw required lines

                for (int i = 0; i < _x.Length; i++)
                {
                    // draw indicator lines to identify trigger values
                    if (_x[i] > 0 && _x[i] < Width)
                        _graphics.DrawLine(_penV[i], _x[i], 0, _x[i], Height);
                }

                if (_y > 0 && _y <= Height)
                {
                    _graphics.DrawLine(_penH1, 0, _y, Width, _y);
                }
                #endregion
            }

            e.Graphics.DrawImage(_bitmap, 0, 0);
        }
        private System.Drawing.Font Fontx10_PreTrig = new Font("Verdana", 10f, System.Drawing.FontStyle.Regular);
        private System.Drawing.Brush Brush_PreTrig = new SolidBrush(Color.Gray);

        int _mouseDownX;
        public void OnMouseDown(object o, MouseEventArgs e)
        {
            _mouseDownX = e.X;

            if (_data != null)
            {
                switch (_dragMode)
                {
                    case DragMode.None:
                        _vHighlights.OnMouseDown(this._ve, e);
                        break;

                    case DragMode.VerticalLine:
                        _moveV.SetAll(true);

                        if (_moveV[_toolIndex])
                            _x[_toolIndex] = e.X;
                        break;

                    case DragMode.HorizontalLine:
                        _moveH = true;
                        _y = e.Y;
                        break;
                }
            }

            Invalidate();
        }

        private void OnMouseMove(object o, MouseEventArgs e)
        {
            if (_data != null)
            {
                switch (_dragMode)
                {
                    case DragMode.None:
                        _vHighlights.OnMouseMove(this._ve, e);
                        break;

                    case DragMode.VerticalLine:
                        if (_moveV[_toolIndex])
                            _x[_toolIndex] = e.X;
                        break;

                    case DragMode.HorizontalLine:
                        if (_moveH) _y = e.Y;
                        break;
                }
            }

            Invalidate();
        }

        public void OnMouseUp(object o, MouseEventArgs e)
        {
            // overrides drag mode when forced to clear out
            if (e == null) _dragMode = DragMode.None;

            if (_data != null)
            {
                switch (_dragMode)
                {
                    case DragMode.None:
                        if (_freeze)
                        {
                            _ve.IsDragging = false;
                        }
                        else
                        {
                            int startIndex, count;
                            GetBaseValues(out startIndex, out count);

                            var mouseUpX = e != null ? e.X : _mouseDownX;

                            //Do not fire bar changed event when the values have not changed.
                            if (_mouseDownX != mouseUpX)
                                PositionChanged?.Invoke(this, new HightlightEventArgs(startIndex, count));

                            _mouseDownX = mouseUpX;

                            _vHighlights.OnMouseUp(_ve, e);
                        }
                        break;

                    case DragMode.VerticalLine:
                        _moveV.SetAll(false);
                        break;

                    case DragMode.HorizontalLine:
                        _moveH = false;
                        break;
                }
            }

            Invalidate();
        }

        /// <summary>
        /// Extracts the current values selected from this control
        /// </summary>
        public void ExtractValues(out int triggerlevel, out int duration, Boolean useAbsolute = true)
        {
            var indices = ExtractValues();
            ExtractValues(indices, out triggerlevel, out duration, useAbsolute);
        }

        /// <summary>
        /// Extracts the specified parameters.
        /// </summary>
        /// <param name="indices">The struct indices.</param>
        /// <param name="triggerlevel">The triggerlevel.</param>
        /// <param name="delay">The delay.</param>
        public void ExtractValues(RealtimeIndices indices, out int triggerlevel, out int delay, Boolean useAbsolute = true)
        {
            // calculates the length of the waveform.
            var durationOffset = indices.End - indices.Start;

            // return only if absolute is used
            if (useAbsolute && (durationOffset < 0))
            {
                // if time is minus then end time is smaller than start time
                //swap the values if we want to ensure that time diff is always positive
                delay = indices.Start - indices.End;
            }
            else if (durationOffset < 0)
            {
                delay = 0;
            }
            else
            {
                // else return as is, time diff can be negative or positive
                delay = durationOffset;
            }
            if (_data == null)
            {
                triggerlevel = 0;
                return;
            }

            triggerlevel = _y;
        }

        public RealtimeIndices ExtractValues()
        {
            var indices = new RealtimeIndices();

            if (_data == null) return indices;

            float scalefactor = (float)Count / Width;
            int[] x = new int[_x.Length];

            for (int i = 0; i < _x.Length; i++)
            {
                x[i] = Index + (int)(_x[i] * scalefactor);
            }

            if (_y > Height)
                _y = Height;

            indices.Start = x[(int)RealtimeIndexType.Start];
            indices.End = x[(int)RealtimeIndexType.End];

            // calculate scale factor and trigger level count
            indices.Trigger = (int)((float)_y * _initHeight / Height + 0.5f);

            if ((indices.Start != Index) && (indices.End != Index))
            {
                _currentIndices = indices;
            }

            return indices;
        }


        private static Point GetMinYPoint(System.Collections.Generic.IEnumerable<Point> points)
        {
            var min = int.MaxValue;
            var result = Point.Empty;

            foreach (var p in points)
            {
                if (p.Y >= min) continue;

                min = p.Y;
                result = p;
            }
            return result;
        }

        public void ResetCurrentIndices()
        {
            _currentIndices.End = 0;
            _currentIndices.Start = 0;
            _currentIndices.Trigger = 0;
        }

        public void ResetLines()
        {
            _y = 0;

            for (int i = 0; i < _x.Length; i++)
                _x[i] = 0;

            Invalidate();
        }

        /// <summary>
        /// Clears the points and waveform data.
        /// </summary>
        public void ResetChartData()
        {
            if (_points != null)
                Array.Clear(_points, 0, _points.Length);

            if (_data != null)
                Array.Clear(_data, 0, _data.Length);

            _data = null;

            Invalidate();
        }

        #region LOAD

        /// <summary>
        /// Loads the specified prepopulated list of indices.
        /// </summary>
        /// <param name="list">The list.</param>
        public void Load(System.Collections.Generic.List<RealtimeIndices> list)
        {
            foreach (var i in list)
            {
                // start position of current window
                Load(i);

                // break from loop when end index is found.
                if (_x[(int)RealtimeIndexType.End] != 0)
                    break;
            }
        }

        /// <summary>
        /// Loads the specified i.
        /// </summary>
        /// <param name="i">The i.</param>
        public void Load(RealtimeIndices i)
        {
            // ensure that all indicator lines are reset back to zero before proceeding
            ResetLines();

            // initialize pre-trig holder - display when in range
            if (IsInRange(i.Start))
                _x[(int)RealtimeIndexType.Start] = GetInRangeIndex(i.Start);

            // initialize delay - display when in range
            if (IsInRange(i.End))
                _x[(int)RealtimeIndexType.End] = GetInRangeIndex(i.End);


            // initialize sensor level - always display.
            _y = (int)((Height * (float)i.Trigger / _initHeight) + 0.5f);

            // do not let it display outside the control
            if (_y > Height)
                _y = Height;

            Invalidate();
        }

        private bool IsInRange(int value)
        {
            return ((value >= Index) && (value <= (Index + Count)) && (value > 0));
        }

        private int GetInRangeIndex(int value)
        {
            return (int)((float)Width / Count * (value - Index) + 0.5f);
        }

        #endregion
    }
}
