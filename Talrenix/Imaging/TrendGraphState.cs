/*
 * Holds everything a trend graph render draws from: colours, the pens and brushes built from them,
 * fonts, layout parameters, pixel positions, limits, the reading list and the mode flags. The
 * constructor builds one pen set and one brush set from the colours it is given. Replacing Pens or
 * Brushes disposes the previous set, so the state owns them. Dispose passes the whole object to
 * ImagingOps.Disposer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Talrenix.Measure.TrendGraph;

namespace Talrenix.Imaging
{
    public enum TrendGraphType
    {
        Normal,
    }

    /// <summary>One reading of a trend graph.</summary>
    public class TrendGraphReading
    {
        public DateTime TimeStamp;
        public int[] Other;
        public bool Pass;
        /// <summary>
        /// DrawPointLabelsValue places this value against TrendGraphValues' limits and shows it
        /// divided by ten.
        /// </summary>
        public int Value1;
        public int Value2;
        public bool Learning;
        public bool Learned;
        public bool CMMFail;
        public int Index;
    }

    /// <summary>Colours per reading class.</summary>
    public class ClassificationColors
    {
    }

    /// <summary>The colours of a trend graph.</summary>
    public class TrendGraphColors
    {
        /// <summary>
        /// TrendGraphPens and TrendGraphBrushes read these colours only in their constructors, so a
        /// later colour change takes effect only through new pen and brush sets.
        /// </summary>
        public Color Background = Color.White;
        public Color Disabled = Color.Silver;
        public Color Title = Color.White;
        public Color YAxis = Color.Black;
        public Color Pass = Color.LimeGreen;
        public Color Fail = Color.Red;
        public Color Tolerance = Color.Red;
        public Color Ticks = Color.Gray;
        public Color NewReading = Color.Blue;
        public Color LogLine = Color.Blue;
    }

    /// <summary>The pens of a trend graph; derived classes add theirs in ReinitializePens.</summary>
    public class TrendGraphPens : IDisposable
    {
        public Pen Tolerance;
        public Pen Ticks;
        public Pen NewReading;
        public Pen LogLine;

        public TrendGraphPens(TrendGraphColors c)
        {
            Tolerance = new Pen(c.Tolerance, 1.0f);
            Ticks = new Pen(c.Ticks, 1.0f);
            // NewReading and LogLine are 2 px wide; Tolerance and Ticks are 1 px.
            NewReading = new Pen(c.NewReading, 2.0f);
            LogLine = new Pen(c.LogLine, 2.0f);
            // This call comes last and runs from the base constructor, so an override runs before
            // the derived constructor's body. It can rely only on its argument and on field
            // initialisers.
            ReinitializePens(c);
        }

        protected virtual void ReinitializePens(TrendGraphColors c)
        {
        }

        public void Dispose()
        {
            ImagingOps.Disposer(this);
        }
    }

    /// <summary>The brushes of a trend graph; derived classes add theirs in ReinitializeBrushes.</summary>
    public class TrendGraphBrushes : IDisposable
    {
        public SolidBrush YAxis;
        public SolidBrush Title;
        public SolidBrush Pass;
        public SolidBrush Fail;

        public TrendGraphBrushes(TrendGraphColors c)
        {
            YAxis = new SolidBrush(c.YAxis);
            Title = new SolidBrush(c.Title);
            Pass = new SolidBrush(c.Pass);
            Fail = new SolidBrush(c.Fail);
            // This call comes last and runs from the base constructor, so an override runs before
            // the derived constructor's body.
            ReinitializeBrushes(c);
        }

        protected virtual void ReinitializeBrushes(TrendGraphColors c)
        {
        }

        public void Dispose()
        {
            ImagingOps.Disposer(this);
        }
    }

    /// <summary>Everything a trend graph and its decorators draw from.</summary>
    public class TrendGraphState : State, IDisposable
    {
        /// <summary>
        /// Colors holds the instance the caller passed in.
        /// </summary>
        public TrendGraphColors Colors { get; }
        public TrendGraphFonts Fonts { get; } = new TrendGraphFonts();
        public TrendGraphParameters Parameters { get; } = new TrendGraphParameters();
        public TrendGraphPositions Positions { get; } = new TrendGraphPositions();
        public TrendGraphValues Values { get; } = new TrendGraphValues();
        /// <summary>
        /// The setter is internal, so only this assembly can swap in another list.
        /// </summary>
        public List<TrendGraphReading> Readings { get; internal set; } = new List<TrendGraphReading>();

        public bool IsLogAnalysis { get; set; }
        public bool IsLogViewMode { get; set; }
        public bool TrendDisabled { get; set; }
        public bool NewCurveData { get; set; }
        public bool RotateTitle90 { get; set; }
        public bool EnableTolEdit { get; set; }
        public bool MeasureDrag { get; set; }

        public TrendGraphPens Pens
        {
            get { return _pens; }
            // The old set is disposed only when a different object is assigned, so assigning the
            // current set again keeps it usable. Assigning null disposes the old set and leaves
            // none.
            set { if (_pens != value) _pens?.Dispose(); _pens = value; }
        }

        public TrendGraphBrushes Brushes
        {
            get { return _brushes; }
            set { if (_brushes != value) _brushes?.Dispose(); _brushes = value; }
        }

        TrendGraphPens _pens;
        TrendGraphBrushes _brushes;

        public TrendGraphState(TrendGraphColors colors)
        {
            Colors = colors;
            // Assigning the backing fields directly skips the setters' dispose step, since there
            // is nothing yet to dispose.
            _pens = new TrendGraphPens(colors);
            _brushes = new TrendGraphBrushes(colors);
        }

        public virtual void Dispose()
        {
            ImagingOps.Disposer(this);
        }
    }
}
