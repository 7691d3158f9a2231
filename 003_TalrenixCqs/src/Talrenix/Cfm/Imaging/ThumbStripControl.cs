/*
 * Keeps a horizontal row of square curve thumbnails between a left and a right arrow control, all
 * sized to the strip's height. Thumbs sit in the _thumbs list in display order: Add places each
 * one a thumb-width right of the last, and Push trims the oldest so at most ThumbCount remain,
 * then slides the row left until the newest is fully visible. While the mouse rests on an arrow, a
 * timer moves every thumb by ScrollWidth pixels per tick, and IsThumbVisible decides when to stop.
 * GenerateThumbControl turns a curve response into a coloured, scaled thumb, numbering ATC samples
 * from a counter that Fill and ResetModeATC set back to zero.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Talrenix.Cqs.Library;
using Talrenix.Cqs.Protocol;


namespace Talrenix.Cfm.Imaging
{
    /// <summary>
    /// The Thumbstrip control displays smaller thumbnail images of the current curve and cached curves (if previous runs' curves are remembered)
    /// Thumbnails can be scrolled to the left or right using the arrows at either end of this control.
    /// By default this control holds up to 10 thumbnails at a time.
    /// </summary>
    public class ThumbStripControl : UserControl
    {
        /// <summary>
        /// Pixels the whole row moves per scroll step. With the 50 ms timer interval, that is 400
        /// pixels per second while an arrow is hovered.
        /// </summary>
        private const int ScrollWidth = 20;

        private readonly Arrow _leftarrow;
        private readonly Arrow _rightarrow;
        /// <summary>
        /// Enabled only while the mouse is over one of the arrows; each Tick shifts the row once.
        /// </summary>
        private readonly Timer _scrolltimer;

        private readonly System.Collections.Generic.List<ThumbCurveControl> _thumbs = new System.Collections.Generic.List<ThumbCurveControl>();
        /// <summary>
        /// Sets the scroll direction for OnScrollTick: true moves thumbs left, bringing later
        /// thumbs into view, and false moves them right. Entering the right arrow sets it true and
        /// entering the left arrow sets it false.
        /// </summary>
        private bool _scrollleft;
        /// <summary>
        /// -1 means no first ATC sample ID is recorded yet; ATCSetFirstSampleID writes only while
        /// the field holds -1.
        /// </summary>
        private int _atcFirstSampleID = -1;

        private Size _thumbsize = new Size(40, 40);
        private int _thumbcount = 10;
        /// <summary>
        /// Next ATC sample number handed out by GenerateThumbControl, incremented after each ATC
        /// thumb.
        /// </summary>
        private int _sampleID;

        private IContainer components;

        public int ATCFirstSampleID
        {
            get { return _atcFirstSampleID; }
            set { _atcFirstSampleID = value; }
        }

        private bool LastThumbVisible
        {
            // Also false for an empty list, because IsThumbVisible(-1) returns -2.
            get { return IsThumbVisible(_thumbs.Count - 1) == 0; }
        }

        private bool FirstThumbVisible
        {
            get { return IsThumbVisible(0) == 0; }
        }

        /// <summary>
        /// Classifies a thumb against the arrows: -2 for an index outside the list, -1 when its
        /// left edge is under the left arrow but its right edge clears the right arrow by more than
        /// 5 pixels, 1 in the mirrored case, and 0 otherwise, which covers both a fully visible
        /// thumb and one overlapping both arrows. Example: left arrow 40 wide, right arrow at X
        /// 750, thumb 40 wide at X 720; 720 &gt;= 40 holds, but 720+40+5 = 765 is not below 750, so
        /// the result is 1.
        /// </summary>
        private int IsThumbVisible(int index)
        {
            if (index >= _thumbs.Count || index < 0) return -2;

            var thumb = _thumbs[index];
            var leftArrowCond = thumb.Location.X >= _leftarrow.Width;
            var rightArrowCond = thumb.Location.X + thumb.Width + 5 < _rightarrow.Location.X;

            if (!leftArrowCond && rightArrowCond)
                return -1;

            if (leftArrowCond && !rightArrowCond)
                return 1;

            return 0;
        }

        #region Constructor
        /// <summary>
        /// OnResize is attached after InitializeComponent, so the size set there does not reach it;
        /// the arrows are sized, and the right one placed, only on a later Resize. The left arrow
        /// is never moved and stays at the strip's origin.
        /// </summary>
        public ThumbStripControl()
        {
            _leftarrow = new Arrow(true) { ForeColor = ThumbColors.Singleton.ArrowColor };
            _rightarrow = new Arrow(false) { ForeColor = ThumbColors.Singleton.ArrowColor };
            
            
            InitializeComponent();

            Resize += OnResize;
            _leftarrow.Parent = this;
            _rightarrow.Parent = this;
            _leftarrow.MouseEnter += OnLeftArrowMouseEnter;
            _leftarrow.MouseLeave += OnLeftArrowMouseLeave;
            _rightarrow.MouseEnter += OnRightArrowMouseEnter;
            _rightarrow.MouseLeave += OnRightArrowMouseLeave;
            _scrolltimer = new Timer();
            _scrolltimer.Tick += OnScrollTick;
            _scrolltimer.Interval = 50;
        }

        void OnLeftArrowMouseLeave(object sender, System.EventArgs e)
        {
            _scrolltimer.Enabled = false;
        }

        void OnRightArrowMouseLeave(object sender, System.EventArgs e)
        {
            _scrolltimer.Enabled = false;
        }

        /// <summary>
        /// Hovering the left arrow scrolls the row right, toward the oldest thumbs; leaving either
        /// arrow stops the timer.
        /// </summary>
        void OnLeftArrowMouseEnter(object sender, System.EventArgs e)
        {
            _scrollleft = false;
            _scrolltimer.Enabled = true;
        }

        void OnRightArrowMouseEnter(object sender, System.EventArgs e)
        {
            _scrollleft = true;
            _scrolltimer.Enabled = true;
        }

        /// <summary>
        /// Moving left stops once the last thumb is fully visible, and moving right stops once the
        /// first one is; an empty strip does nothing.
        /// </summary>
        void OnScrollTick(object sender, System.EventArgs e)
        {
            var change = _scrollleft ? -ScrollWidth : ScrollWidth;
            if (_thumbs.Count > 0)
            {
                if (_scrollleft)
                {
                    if (LastThumbVisible)
                        return;
                }
                else
                {
                    if (FirstThumbVisible)
                        return;
                }

                foreach (var thumb in _thumbs)
                {
                    // Every thumb moves by the same amount, so the spacing between thumbs is kept.
                    thumb.Location = new Point(thumb.Location.X + change, thumb.Location.Y);
                }
            }
        }

        /// <summary>
        /// Sizes the arrows to the height of the strip and keeps the right arrow at the right edge.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnResize(object sender, System.EventArgs e)
        {
            // Thumbs and arrows become squares of the strip's height, and Add and
            // GenerateThumbControl size new thumbs from this. Example: a height of 142 gives
            // 142×142 arrows, with the right one at X = Width - 142.
            if (Width > 0)
            {
                _thumbsize = new Size(Height, Height);
                _leftarrow.Size = _thumbsize;
                _rightarrow.Size = _thumbsize;
                _rightarrow.Location = new Point(Width - _rightarrow.Width, 0);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Also the X offset of the first thumb in Add, placing it just right of the left arrow.
        /// </summary>
        public Size ThumbSize
        {
            get { return _thumbsize; }
        }

        /// <summary>
        /// Set or get the number of thumbnails the thumbstrip can hold.  Not including the full curve view.
        /// </summary>
        public int ThumbCount
        {
            get
            {
                return _thumbcount;
            }
            set
            {
                _thumbcount = value;
            }
        }
        #endregion

        #region Push

        /// <summary>
        /// Pushes a new thumb onto the stack.  Doesn't allow for stacks greater than the ThumbCount.  If it is, then the oldest is replaced.
        /// </summary>
        /// <param name="thumb"></param>
        public void Push(ThumbCurveControl thumb)
        {
            // The oldest thumbs are at index 0. Each removed thumb is disposed, and the rest slide
            // left one thumb width per removal. Example: with ThumbCount 10 and ten thumbs held,
            // one is removed, the other nine shift left by their width, and the new thumb goes
            // after the last.
            var removed = 0;
            while (_thumbs.Count >= _thumbcount)
            {
                _thumbs[0].Dispose();
                _thumbs.RemoveAt(0);
                removed++;
            }
            for (int i = 0; i < removed; i++)
            {
                foreach (var thmb in _thumbs)
                    thmb.Location = new Point(thmb.Location.X - thmb.Width, 0);
            }
            // After adding, the row shifts left in ScrollWidth steps until the new last thumb is
            // fully visible; the loop ends only when IsThumbVisible returns 0 for it.
            Add(thumb);
            while (!LastThumbVisible)
            {
                foreach (var thmb in _thumbs)
                    thmb.Location = new Point(thmb.Location.X - ScrollWidth, thmb.Location.Y);
            }
        }

        /// <summary>
        /// Adds a new thumb to the edge of the thumbstrip, clipped if necessary.
        /// </summary>
        /// <param name="thumb"></param>
        public void Add(ThumbCurveControl thumb)
        {
            // The thumb is squared to the strip height and placed one ThumbSize.Width right of the
            // last thumb. Nothing here scrolls, so it may land partly or wholly behind the right
            // arrow. Example at height 142: first thumb at X 142, next at 284.
            var side = Height;
            thumb.Size = new Size(side, side);
            thumb.Parent = this;
            if (_thumbs.Count == 0)
                thumb.Location = new Point(ThumbSize.Width, 0);
            else
                thumb.Location = new Point(_thumbs[_thumbs.Count - 1].Location.X + ThumbSize.Width, 0);
            _thumbs.Add(thumb);
        }

        
        /// <summary>
        /// Returns the number of thumbnail Controls which are currently displayed
        /// </summary>
        /// <returns></returns>
        public int GetThumbCount()
        {
            return _thumbs.Count;
        }

        /// <summary>
        /// Removes one specific thumb from the thumbstrip
        /// </summary>
        /// <param name="thumb"></param>
        public void Remove(ThumbCurveControl thumb)
        {
            // Only the list entry is removed; the control is not disposed, stays parented to the
            // strip, and the other thumbs keep their positions.
            _thumbs.Remove(thumb);
        }

        /// <summary>
        /// Hightlight the thumb at the numbered cached position.
        /// </summary>
        /// <param name="number"></param>
        public void Highlight(int number)
        {   
            // number counts from 1: the thumb at index number-1 is selected and all others are
            // cleared.
            if (_thumbs.Count > 0)
            {
                var i = 0;
                foreach (var thumb in _thumbs)
                {
                    thumb.Selected = false;
                    if (i == number - 1) thumb.Selected = true;
                    // Curve is assigned to itself, the same step ReloadColors uses after colours
                    // change.
                    thumb.Curve = thumb.Curve;
                    i++;
                }

                int val;
                // Scrolls until the chosen thumb is fully visible: -1 (cut by the left arrow)
                // moves the row right by 20, 1 moves it left by 20, and -2 (number 0 or past the
                // end) stops at once.
                while ((val = IsThumbVisible(number-1)) != 0)
                {
                    if (val == -2) break;
                    var incr = (val == -1) ? ScrollWidth : -ScrollWidth;
                    foreach (var thumb in _thumbs)
                    {
                        thumb.Location = new Point(thumb.Location.X + incr, thumb.Location.Y);
                    }
                }
            }
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException for an index outside the list, as List indexing does.
        /// </summary>
        public ThumbCurveControl GetThumbCurveControl(int index)
        {
            return _thumbs[index];
        }

        /// <summary>
        /// Compares by reference and returns -1 when the control is not in the strip.
        /// </summary>
        public int IndexOf(ThumbCurveControl curve)
        {
            for (int i = 0; i < _thumbs.Count; i++)
            {
                if (_thumbs[i] == curve)
                    return i;
            }

            return -1;
        }
        #endregion

        #region Fill

        /// <summary>
        /// Clears the strip and resets the sample ID for the given channel memory.
        /// </summary>
        /// <param name="memory"></param>
        /// <param name="onClick"></param>
        public void Fill(System.Collections.Generic.List<ChannelMemory> memory, System.EventHandler onClick)
        {
            // Passes isHeld false and sampleCnt -1 to the full overload.
            Fill(false, -1, memory, onClick);
        }

        public void Fill(bool isHeld, int sampleCnt, System.Collections.Generic.List<ChannelMemory> memory, System.EventHandler onClick)
        {
            // Every held thumb is disposed and removed, and the ATC counter restarts, so thumbs
            // generated afterwards are numbered from 0 again.
            while (_thumbs.Count > 0)
            {
                _thumbs[0].Dispose();
                _thumbs.RemoveAt(0);
            }

            _sampleID = 0;

            foreach (var thumb in memory)
            {
                
            }
        }

        /// <summary>
        /// Converts a CurveResponse (raw data) into a ThumbCurveControl, which is a derived Control class.
        /// </summary>
        /// <param name="curve"></param>
        /// <returns></returns>
        public ThumbCurveControl GenerateThumbControl(ICurveResponse curve)
        {
            return GenerateThumbControl(curve, false, false);
        }

        public ThumbCurveControl GenerateThumbControl(ICurveResponse curve, bool isATCMode, bool learning)
        {
            // In ATC mode each new thumb takes the current _sampleID and increments it, so
            // successive ATC thumbs get 0, 1, 2 and so on. Other thumbs get -1 and the normal back
            // colour.
            var thumb = new ThumbCurveControl(isATCMode)
            {
                ATCSampleID = isATCMode ? _sampleID++ : -1,
                BackColor = isATCMode ? ThumbColors.Singleton.ATCSampleColor : ThumbColors.Singleton.BackColor,
                IsLearning = learning
            };

            // A learning thumb always gets LearnColor, whatever the test result. Otherwise the
            // result of CfmOps.GetTestResult chooses between the pass and fail curve colours.
            thumb.CurveColor = learning
                                   ? ThumbColors.Singleton.LearnColor
                                   : CfmOps.GetTestResult(TestResult.Fail, curve.TestResult)
                                         ? ThumbColors.Singleton.CurvePass
                                         : ThumbColors.Singleton.CurveFail;

            thumb.Size = ThumbSize;
            // The vertical scale is the largest sample plus 25% headroom; a peak of 800 gives
            // MaxHeight 1000. MaxHeight is set before Curve.
            thumb.MaxHeight = (int)(Max(curve.Data) * 1.25f);
            thumb.Curve = curve.Data;
            
            return thumb;
        }

        /// <summary>
        /// Returns 0 for an empty collection, so MaxHeight is then 0.
        /// </summary>
        private static ushort Max(System.Collections.Generic.ICollection<ushort> list)
        {
            ushort max = 0;
            foreach (var i in list)
            {
                if (i > max)
                    max = i;   
            }

            return max;
        }

        #endregion

        #region ATC
        /// <summary>
        /// Keeps only the first ID after a reset; later calls are ignored until ResetModeATC sets
        /// the field back to -1.
        /// </summary>
        public void ATCSetFirstSampleID(int firstID)
        {
            if (_atcFirstSampleID == -1)
                _atcFirstSampleID = firstID;
        }

        /// <summary>
        /// Returns the strip to non-ATC state: the counter and first ID are reset, and every held
        /// thumb loses its ATC flag, deleted mark and sample number.
        /// </summary>
        public void ResetModeATC()
        {
            _sampleID = 0;
            _atcFirstSampleID = -1;
            foreach (var thumb in _thumbs)
            {
                thumb.IsDeleted = false;
                thumb.IsModeATC = false;
                thumb.ATCSampleID = -1;
            }
        }
        #endregion

        #region Clear
        /// <summary>
        /// Clears the strip of all thumbs.
        /// </summary>
        public void ClearThumbStrip()
        {
            while (_thumbs.Count > 0)
            {
                _thumbs[0].Dispose();
                _thumbs.RemoveAt(0);
            }
        }
        #endregion

        /// <summary>
        /// Applies the current ThumbColors values to the arrows and the strip, then reassigns each
        /// thumb's Curve to itself. Existing thumbs keep the BackColor and CurveColor they were
        /// generated with.
        /// </summary>
        public void ReloadColors()
        {
            _leftarrow.ForeColor = ThumbColors.Singleton.ArrowColor;
            _leftarrow.BackColor = ThumbColors.Singleton.BackColor;
            _rightarrow.ForeColor = ThumbColors.Singleton.ArrowColor;
            _rightarrow.BackColor = ThumbColors.Singleton.BackColor;
            BackColor = ThumbColors.Singleton.BackColor;

            foreach (var image in _thumbs)
            {
                image.Curve = image.Curve;
            }
        }

        #region Designer
        /// <summary>
        /// Disposes the designer container only on an explicit dispose, then lets UserControl
        /// dispose the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Scales by DPI; 790×142 is the designer size until the host resizes the strip.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Margin = new Padding(0);
            Name = "ThumbStripControl";
            Size = new Size(790, 142);
            ResumeLayout(false);
        }
        #endregion

        #region Arrow class
        /// <summary>
        /// Draws a triangular outline pointing left or right, plus a smaller inner triangle while
        /// the mouse is over it. The shape is recomputed on every resize.
        /// </summary>
        private class Arrow : Control
        {
            private readonly bool _isleft;
            private PointF[] _points;
            private PointF[] _inner;
            private Pen _pen;
            private bool _mouseover;

            /// <summary>
            /// The pen is made from ForeColor at construction. The strip's object initializer then
            /// sets ForeColor, which replaces this pen through OnForeColorChanged.
            /// </summary>
            public Arrow(bool isLeft)
            {
                _isleft = isLeft;
                _pen = new Pen(ForeColor);
            }

            /// <summary>
            /// The previous pen is disposed before a new one is made in the new colour, so only one
            /// pen is held at a time.
            /// </summary>
            protected override void OnForeColorChanged(System.EventArgs e)
            {
                _pen.Dispose();
                _pen = new Pen(ForeColor);
                base.OnForeColorChanged(e);
            }

            protected override void Dispose(bool disposing)
            {
                _pen.Dispose();
                base.Dispose(disposing);
            }

            /// <summary>
            /// Points use a margin of a quarter of the width, and the inner triangle uses 1.5 times
            /// that margin. Width sets both the horizontal and the vertical margin. Example: a
            /// 40×40 left arrow gives the outline (10,20), (30,10), (30,30) and the inner triangle
            /// (15,20), (25,15), (25,25).
            /// </summary>
            protected override void OnResize(System.EventArgs e)
            {
                if (Width > 0 && Height > 0)
                {
                    _points = new PointF[3];
                    _inner = new PointF[3];
                    var border = (float)Width / 4;

                    if (_isleft)
                    {
                        _points[0] = new PointF(border, Height / 2f);
                        _points[1] = new PointF(Width - border, border);
                        _points[2] = new PointF(Width - border, Height - border);

                        border *= 1.5f;

                        _inner[0] = new PointF(border, Height / 2f);
                        _inner[1] = new PointF(Width - border, border);
                        _inner[2] = new PointF(Width - border, Height - border);
                    }
                    else
                    {
                        _points[0] = new PointF(Width - border, Height / 2f);
                        _points[1] = new PointF(border, border);
                        _points[2] = new PointF(border, Height - border);

                        border *= 1.5f;

                        _inner[0] = new PointF(Width - border, Height / 2f);
                        _inner[1] = new PointF(border, border);
                        _inner[2] = new PointF(border, Height - border);
                    }
                }

                base.OnResize(e);
            }

            /// <summary>
            /// Background painting is skipped because OnPaint clears with BackColor itself.
            /// </summary>
            protected override void OnPaintBackground(PaintEventArgs pevent)
            { }

            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.Clear(BackColor);
                // _points stays null until the first resize with a positive size, so only the
                // cleared background is drawn before that.
                if (_points != null)
                {
                    if (_mouseover)
                        e.Graphics.DrawPolygon(_pen, _inner);
                    e.Graphics.DrawPolygon(_pen, _points);
                }

                base.OnPaint(e);
            }

            protected override void OnMouseEnter(System.EventArgs e)
            {
                // Invalidate repaints so the inner triangle appears. The base call then raises
                // MouseEnter, which the strip uses to start scrolling.
                _mouseover = true;
                Invalidate();
                base.OnMouseEnter(e);
            }

            protected override void OnMouseLeave(System.EventArgs e)
            {
                _mouseover = false;
                Invalidate();
                base.OnMouseLeave(e);
            }

            
        }
        #endregion
    }
}
