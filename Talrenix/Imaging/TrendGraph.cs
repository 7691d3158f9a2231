/*
 * Draws a bar trend of readings into its State bitmap and lets the user move the limits.
 * UpdatePositions lays out the title strip, label column and reading slots, and maps values to y
 * through a scale copied from the current limits. Render draws bars between the lower-limit line
 * and each reading, then the decorators and the drag readout. A left press near a limit line
 * starts a drag whose moves set that limit; release, or Enter in the typed tolerance box, reports
 * the new limits to Dragged, which may cancel them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Talrenix.Measure.TrendGraph;

namespace Talrenix.Imaging
{
    /// <summary>
    /// A trend of the last readings: title strip, label column, then one bar per reading slot, scaled so that the
    /// lower limit sits on the lower line and the upper limit on the upper line. The upper line can be dragged.
    /// </summary>
    public class TrendGraph : Control
    {
        public event EventHandler<DecoratorEventArgs> Decorators;
        public event EventHandler<DragEventArgs> Dragged;

        /// <summary>
        /// Shared drawing state: the bitmap, readings, limits, layout positions and drawing
        /// resources used by painting and by mouse handling.
        /// </summary>
        public TrendGraphState State { get; }
        public TrendGraphType TrendGraphType { get; set; }
        public bool IsDataNormalised { get; set; }
        public bool DragAlwaysUpper { get; set; }
        public bool CanDrag { get; set; }
        public bool IsDragging { get; private set; }
        public bool IsDraggingCommitted { get; private set; }
        public int GrossChgLimit { get; set; }
        public bool UseGrossChgLimit { get; set; }
        public int InitialTarget { get; set; }
        public float AutoFontSizeFactor { get; set; }
        public bool DisplayAdvancedView { get; set; }

        public string Title
        {
            get { return _title; }
            set { _title = value; Invalidate(); }
        }

        public string RangeUnits
        {
            get { return _rangeUnits; }
            set { _rangeUnits = value; Invalidate(); }
        }

        string _title;
        string _rangeUnits = "";
        Color _titleBackground = Color.Gray;
        /// <summary>
        /// Bounds for dragged limits; until SetDragLimits is called, each limit may take any value
        /// from 0 upward.
        /// </summary>
        int _lowerMin, _lowerMax = int.MaxValue, _upperMin, _upperMax = int.MaxValue;
        /// <summary>
        /// Limits the value-to-y mapping uses; they follow State.Values except during a drag.
        /// </summary>
        TrendGraphValues _scale = new TrendGraphValues();
        /// <summary>
        /// Limits from before a drag or typed edit, put back when a Dragged handler cancels.
        /// </summary>
        TrendGraphValues _before = new TrendGraphValues();
        /// <summary>
        /// Whether the current drag moves the lower limit rather than the upper one.
        /// </summary>
        bool _dragLower;
        /// <summary>
        /// Text box of a typed upper limit; null when no edit is open.
        /// </summary>
        TextBox _tolEdit;

        public TrendGraph(TrendGraphState state, string title)
        {
            State = state;
            _title = title;
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
        }

        public void SetTitleBackgroundColour(Color color)
        {
            _titleBackground = color;
            Invalidate();
        }

        public void SetDragLimits(int lowerMin, int lowerMax, int upperMin, int upperMax)
        {
            _lowerMin = lowerMin;
            _lowerMax = lowerMax;
            _upperMin = upperMin;
            _upperMax = upperMax;
        }

        public void SetTarget(int target, int lower, int upper)
        {
            State.Values.Target = target;
            State.Values.LowerLimit = lower;
            State.Values.UpperLimit = upper;
            // New limits from outside replace any user change, so the committed flag is cleared.
            IsDraggingCommitted = false;
            Invalidate();
        }

        /// <summary>Appends a reading (the oldest drops out when all slots are full).</summary>
        public void AddReading(TrendGraphReading reading, bool redraw)
        {
            // Only the last ReadingCount readings are kept, while ReadingLabelUpper counts up as
            // the running number of the newest one.
            State.Readings.Add(reading);
            while (State.Readings.Count > State.Parameters.ReadingCount)
                State.Readings.RemoveAt(0);
            State.Positions.ReadingLabelUpper++;

            if (redraw)
                Invalidate();
        }

        /// <summary>Shows the given readings; maxNumber is the running number of the last one.</summary>
        public void SetRange(List<TrendGraphReading> range, int maxNumber)
        {
            // Copied, so later changes to the caller's list do not reach the graph.
            State.Readings = new List<TrendGraphReading>(range);
            State.Positions.ReadingLabelUpper = maxNumber;
        }

        public void ClearReadings()
        {
            State.Readings.Clear();
            State.Positions.ReadingLabelUpper = 0;
            Invalidate();
        }

        /// <summary>
        /// Left empty because Render fills the whole bitmap and the bitmap covers the client area,
        /// so erasing first would only flicker.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // Keeps the bitmap the size of the client area; OnPaint repeats this, which costs
            // nothing when the size is unchanged.
            State.SetSize(ClientSize);
            base.OnSizeChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            State.SetSize(ClientSize);
            Render();
            e.Graphics.DrawImage(State.Bitmap, 0, 0);
            base.OnPaint(e);
        }

        /// <summary>Y of a value: the scale's lower limit on the lower line, its upper limit on the upper line.</summary>
        float ToY(int value)
        {
            int h = State.Bitmap.Height;
            // Margin above the upper line and below the lower line: OutterSpace percent of half
            // the height.
            int top = (int)(h / 2f * State.Parameters.OutterSpace / 100f);
            // Without a positive range, 1000 units span the lines, so equal or crossed limits
            // still map.
            int range = _scale.UpperLimit > _scale.LowerLimit ? _scale.UpperLimit - _scale.LowerLimit : 1000;
            // Example: h 200 and OutterSpace 20 give top 20; limits 900 and 1100 give range 200,
            // so 900 maps to 180, 1100 to 20, and 1000 to 180 - 100 * 160 / 200 = 100.
            return (h - top) - (value - _scale.LowerLimit) * (float)(h - 2 * top) / range;
        }

        int ToValue(int y)
        {
            int h = State.Bitmap.Height;
            int top = (int)(h / 2f * State.Parameters.OutterSpace / 100f);
            int range = _scale.UpperLimit > _scale.LowerLimit ? _scale.UpperLimit - _scale.LowerLimit : 1000;
            // Inverse of ToY: with the numbers above, y 100 gives 900 + round(80 * 200 / 160) =
            // 1000.
            return _scale.LowerLimit + (int)Math.Round((h - top - y) * (float)range / Math.Max(1, h - 2 * top));
        }

        void UpdatePositions()
        {
            var s = State;
            var p = s.Positions;
            int w = s.Bitmap.Width;

            // The scale stays frozen while dragging; otherwise the dragged limit would be mapped
            // back onto its own line on every paint, and the line could not follow the cursor.
            if (!IsDragging)
            {
                _scale.Target = s.Values.Target;
                _scale.LowerLimit = s.Values.LowerLimit;
                _scale.UpperLimit = s.Values.UpperLimit;
            }

            p.TitlePosition = (int)(w * s.Parameters.TitleSpace / 100f);
            p.SeperatorPosition = p.TitlePosition + (int)(w * s.Parameters.SeperatorSpace / 100f);
            // The width after the label column is split evenly into ReadingCount slots; a
            // ReadingCount of 0 counts as 1.
            p.XInterval = (w - p.SeperatorPosition) / (float)Math.Max(1, s.Parameters.ReadingCount);
            p.BarWidth = p.XInterval * s.Parameters.BarRatio / 2f;
            // Y of the upper-limit line; the two pixel counts below are the distances of the upper
            // and lower lines from the target line.
            p.TolerancePosition = (int)ToY(s.Values.UpperLimit);
            p.TargetPosition = (int)ToY(s.Values.Target);
            p.UpperPixelCount = p.TargetPosition - p.TolerancePosition;
            p.LowerPixelCount = (int)ToY(s.Values.LowerLimit) - p.TargetPosition;
        }

        void Render()
        {
            var s = State;
            var g = s.Graphics;
            int w = s.Bitmap.Width;
            int h = s.Bitmap.Height;

            UpdatePositions();
            g.Clear(s.TrendDisabled ? s.Colors.Disabled : s.Colors.Background);
            DrawTitle(g, w, h);

            if (!s.TrendDisabled)
            {
                int count = Math.Min(s.Readings.Count, s.Parameters.ReadingCount);
                float baseY = ToY(s.Values.LowerLimit);
                for (int i = 0; i < count; i++)
                {
                    TrendGraphReading r = s.Readings[i];
                    float x = s.Positions.SeperatorPosition + s.Positions.XInterval * i;
                    // Clamped to the bitmap so that a far-out reading still draws a bounded bar.
                    float y = Math.Max(0, Math.Min(h, ToY(r.Value1)));
                    float barWidth = Math.Max(1, s.Positions.XInterval * s.Parameters.BarRatio);
                    // The bar spans from the lower-limit line to the reading, upward or downward,
                    // and is at least one pixel high.
                    var bar = RectangleF.FromLTRB(x, Math.Min(y, baseY), x + barWidth, Math.Max(y, baseY) + 1);
                    g.FillRectangle(r.Pass ? s.Brushes.Pass : s.Brushes.Fail, bar);

                    // Only the newest bar is outlined, and only on the first paint after
                    // NewCurveData is set, since the flag is cleared below.
                    if (s.NewCurveData && i == count - 1)
                        g.DrawRectangle(s.Pens.NewReading, bar.X, bar.Y, bar.Width, bar.Height);
                }
                s.NewCurveData = false;
            }

            // Decorators run after the bars, so they draw on top of them, but before the drag
            // readout.
            Decorators?.Invoke(this, new DecoratorEventArgs(s));

            if (IsDragging && s.MeasureDrag)
            {
                int value = _dragLower ? s.Values.LowerLimit : s.Values.UpperLimit;
                float y = _dragLower ? ToY(value) : s.Positions.TolerancePosition;
                // Limits are in tenths of a percent: 1055 shows as "105.5%", right-aligned just
                // above the dragged line.
                string text = Math.Round(value / 10.0, 1).ToString("0.0") + "%";
                g.DrawString(text, s.Fonts.YAxis, s.Brushes.YAxis, new RectangleF(s.Positions.SeperatorPosition, y - 2 * s.Fonts.YAxis.Height, w - s.Positions.SeperatorPosition, 2 * s.Fonts.YAxis.Height), ImagingOps.BottomRight);
            }
        }

        void DrawTitle(Graphics g, int w, int h)
        {
            var s = State;
            int tw = s.Positions.TitlePosition;
            using (var background = new SolidBrush(_titleBackground))
                g.FillRectangle(background, 0, 0, tw, h);

            if (string.IsNullOrEmpty(_title) || tw < 1)
                return;

            if (AutoFontSizeFactor > 0)
            {
                // The font size follows the width: width 400 and factor 20 give 20. The font is
                // replaced, and the old one disposed, only when the size changes.
                float size = Math.Max(1f, w / AutoFontSizeFactor);
                if (s.Fonts.Title.Size != size)
                {
                    Font old = s.Fonts.Title;
                    s.Fonts.Title = new Font(old.FontFamily, size, old.Style);
                    old.Dispose();
                }
            }

            if (s.RotateTitle90)
            {
                // Moving the origin to the bottom-left corner and turning by -90 degrees makes the
                // text read upward; the layout box is h wide and tw high because the axes swap.
                g.TranslateTransform(0, h);
                g.RotateTransform(-90);
                g.DrawString(_title, s.Fonts.Title, s.Brushes.Title, new RectangleF(0, 0, h, tw), ImagingOps.MiddleCenter);
                // Reset here because the bars are drawn after the title and would otherwise be
                // rotated too.
                g.ResetTransform();
            }
            else
            {
                g.DrawString(_title, s.Fonts.Title, s.Brushes.Title, new RectangleF(0, 0, tw, h), ImagingOps.MiddleCenter);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            var s = State;
            if (CanDrag && s.EnableTolEdit && e.Button == MouseButtons.Left && ToleranceLabelArea().Contains(e.Location))
            {
                // A press on the upper limit's label opens the text box instead of starting a
                // drag.
                BeginToleranceEdit();
            }
            else if (CanDrag && !s.TrendDisabled && e.Button == MouseButtons.Left && e.X >= s.Positions.TitlePosition)
            {
                // Positions are refreshed so that the hit test uses the current size and limits.
                UpdatePositions();
                // the cursor hints show the split cursor within 15% of the height around the upper line
                int grab = s.Bitmap.Height * 15 / 100;
                int lowerY = s.Positions.TargetPosition + s.Positions.LowerPixelCount;
                // The nearer line is taken, unless DragAlwaysUpper restricts dragging to the upper
                // one.
                _dragLower = !DragAlwaysUpper && Math.Abs(e.Y - lowerY) < Math.Abs(e.Y - s.Positions.TolerancePosition);
                if (Math.Abs(e.Y - (_dragLower ? lowerY : s.Positions.TolerancePosition)) <= grab)
                {
                    // The first upper limit a change meets becomes the centre of the gross change
                    // band for every later change, for as long as InitialTarget stays set.
                    if (UseGrossChgLimit && InitialTarget == 0)
                        InitialTarget = s.Values.UpperLimit;
                    Remember();
                    IsDragging = true;
                    // The limit jumps to the cursor at once, not only on the first move.
                    DragTo(e.Y);
                }
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (IsDragging)
                DragTo(e.Y);
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (IsDragging)
            {
                DragTo(e.Y);
                // Cleared before Dragged is raised, so the following paint rescales to the new or
                // restored limits.
                IsDragging = false;
                RaiseDragged();
            }
            base.OnMouseUp(e);
        }

        void Remember()
        {
            _before.LowerLimit = State.Values.LowerLimit;
            _before.UpperLimit = State.Values.UpperLimit;
        }

        /// <summary>Hands the new limits to the Dragged handlers; when they cancel, the limits before the change return.</summary>
        void RaiseDragged()
        {
            var args = new DragEventArgs(State.Values.LowerLimit, State.Values.UpperLimit);
            Dragged?.Invoke(this, args);
            // Cancel puts back the limits saved by Remember, and the committed flag keeps its
            // earlier value.
            if (args.Cancel)
            {
                State.Values.LowerLimit = _before.LowerLimit;
                State.Values.UpperLimit = _before.UpperLimit;
            }
            else
            {
                IsDraggingCommitted = true;
            }
            Invalidate();
        }

        /// <summary>Sets the dragged limit to the value under the cursor.</summary>
        void DragTo(int y)
        {
            SetLimit(ToValue(y));
        }

        /// <summary>Sets the dragged limit, within the drag and gross change limits.</summary>
        void SetLimit(int value)
        {
            if (_dragLower)
            {
                // The lower limit is only clamped to its drag bounds; the gross change band
                // applies to the upper limit alone.
                State.Values.LowerLimit = Math.Max(_lowerMin, Math.Min(_lowerMax, value));
            }
            else
            {
                value = Math.Max(_upperMin, Math.Min(_upperMax, value));
                if (UseGrossChgLimit && InitialTarget > 0)
                {
                    // Integer percent of InitialTarget: 1000 with GrossChgLimit 10 gives 100, so
                    // the upper limit stays within 900 to 1100.
                    int change = InitialTarget * GrossChgLimit / 100;
                    value = Math.Max(InitialTarget - change, Math.Min(InitialTarget + change, value));
                }
                State.Values.UpperLimit = value;
            }
            Invalidate();
        }

        /// <summary>The upper limit's label, where the hand cursor offers to type the limit.</summary>
        Rectangle ToleranceLabelArea()
        {
            // In control coordinates: the left fifth of the width, starting 20 pixels above the
            // upper line and a fifth of the height tall.
            return new Rectangle(0, State.Positions.TolerancePosition - 20, (int)(Width * 0.2f), (int)(Height * 0.2f));
        }

        void BeginToleranceEdit()
        {
            // Only one edit box exists at a time; a press while one is open does nothing more.
            if (_tolEdit != null)
                return;

            var p = State.Positions;
            // Shows the upper limit as a percent with one decimal, placed over the label column
            // and at least 30 pixels wide.
            _tolEdit = new TextBox
            {
                Font = State.Fonts.YAxis,
                Text = Math.Round(State.Values.UpperLimit / 10.0, 1).ToString("0.0"),
                Bounds = new Rectangle(p.TitlePosition, p.TolerancePosition - 20, Math.Max(30, p.SeperatorPosition - p.TitlePosition), 20),
            };
            _tolEdit.KeyDown += OnToleranceEditKeyDown;
            // Losing focus closes the box without taking its text, just as Escape does.
            _tolEdit.LostFocus += (sender, e) => EndToleranceEdit();
            Controls.Add(_tolEdit);
            _tolEdit.Focus();
            _tolEdit.SelectAll();
        }

        void EndToleranceEdit()
        {
            TextBox edit = _tolEdit;
            // Cleared first, so that a second call, such as LostFocus raised while the box is
            // being removed, returns at once.
            _tolEdit = null;
            if (edit == null)
                return;

            Controls.Remove(edit);
            // Disposal is posted to run after the current event, which may be the box's own
            // KeyDown or LostFocus.
            BeginInvoke(new MethodInvoker(edit.Dispose));
        }

        /// <summary>Enter takes the typed percentage as the new upper limit, as a drag would; Escape drops it.</summary>
        void OnToleranceEditKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter && e.KeyCode != Keys.Escape)
                return;

            // The key is swallowed so that the text box does not handle it as well.
            e.SuppressKeyPress = true;
            double percent = 0;
            // Parsed before EndToleranceEdit clears _tolEdit. A trailing '%' is allowed; negative
            // or unreadable text, or Escape, only closes the box.
            bool valid = e.KeyCode == Keys.Enter && double.TryParse(_tolEdit.Text.Trim().TrimEnd('%'), out percent) && percent >= 0;
            EndToleranceEdit();
            if (!valid)
                return;

            // A typed value always sets the upper limit and goes through the same clamps, saved
            // limits and Dragged event as a drag; "105.5" becomes 1055.
            _dragLower = false;
            if (UseGrossChgLimit && InitialTarget == 0)
                InitialTarget = State.Values.UpperLimit;
            Remember();
            SetLimit((int)Math.Round(percent * 10));
            RaiseDragged();
        }

        protected override void Dispose(bool disposing)
        {
            // The drawing state is disposed together with the control.
            if (disposing)
                State.Dispose();
            base.Dispose(disposing);
        }
    }
}
