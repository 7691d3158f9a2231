using System;
using System.ComponentModel;
using System.Drawing;

namespace Talrenix.Imaging
{
    /// <summary>Handed to the decorators of a graph: the state they draw into.</summary>
    public class DecoratorEventArgs : EventArgs
    {
        public State State { get; }

        public DecoratorEventArgs(State state)
        {
            State = state;
        }
    }

    /// <summary>The sample range selected in a zoom view.</summary>
    public class HightlightEventArgs : EventArgs
    {
        public int StartIndex { get; }
        public int Count { get; }

        public HightlightEventArgs(int startIndex, int count)
        {
            StartIndex = startIndex;
            Count = count;
        }
    }

    /// <summary>Selection state and drawing resources shared by a zoom view and its VHighlight.</summary>
    public class VHighlightEventArgs : EventArgs
    {
        public int Index;
        public int Count;
        public int StartX;
        public int EndX;
        public bool IsDragging;

        public Brush FillBrush = new SolidBrush(Color.FromArgb(80, Color.LightSkyBlue));
        public Pen BoarderPen = new Pen(Color.LightSkyBlue);
        public Pen PointsPen = new Pen(Color.Yellow);
        public Font TextFont = new Font(FontFamily.GenericSansSerif, 8.0f);
        public Brush TextBrush = new SolidBrush(Color.White);
    }

    /// <summary>Raised when a limit line of a trend graph has been dragged; Cancel restores the previous limits.</summary>
    public class DragEventArgs : CancelEventArgs
    {
        public int Lower { get; }
        public int Upper { get; }

        public DragEventArgs(int lower, int upper)
        {
            Lower = lower;
            Upper = upper;
        }
    }
}
