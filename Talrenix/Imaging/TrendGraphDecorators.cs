/*
 * Static EventHandler<DecoratorEventArgs> fields that each draw one part of a trend graph onto the
 * bitmap of the TrendGraphState passed as e.State. Each handler casts e.State to TrendGraphState
 * and reads the pixel layout from Positions, the slot count from Parameters, and the pens, brushes
 * and fonts from the state. Positions must therefore hold the current layout before a handler
 * runs. The private helpers hold the shared rules for a slot's centre, the label spacing and the
 * tick length, so ticks, labels and the log line fall on the same x.
 */
using System;
using System.Drawing;

namespace Talrenix.Imaging
{
    /// <summary>Decorators that draw the common parts of a trend graph.</summary>
    public static class TrendGraphDecorators
    {
        /// <summary>
        /// The label column's right edge, plus whole slots, plus the bar's centre offset within a
        /// slot. For example, SeperatorPosition 60, XInterval 10, BarWidth 3 and slot 2 give 83.
        /// </summary>
        static float SlotCentre(TrendGraphState s, int slot)
        {
            return s.Positions.SeperatorPosition + s.Positions.XInterval * slot + s.Positions.BarWidth;
        }

        /// <summary>Every how many slots a label fits, for labels as wide as <paramref name="widest"/>.</summary>
        static int LabelStep(TrendGraphState s, string widest)
        {
            // The 2 extra pixels leave a gap between neighbouring labels.
            float width = s.Graphics.MeasureString(widest, s.Fonts.YAxis).Width + 2;
            // The number of slots one label needs, rounded up and at least 1. XInterval is floored
            // at 1 so that a zero width never divides. For example, a 23 px label with XInterval
            // 10 gives step 3, so only every third slot gets a label.
            return Math.Max(1, (int)Math.Ceiling(width / Math.Max(1f, s.Positions.XInterval)));
        }

        static int TickLength(TrendGraphState s)
        {
            // Ticks are one fortieth of the bitmap height but never shorter than 3 px: a height of
            // 200 gives 5 px, and a height of 80 gives 3 px.
            return Math.Max(3, s.Bitmap.Height / 40);
        }

        /// <summary>The upper and lower limit lines across the data area.</summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawToleranceLines = (sender, e) =>
        {
            var s = e.State as TrendGraphState;
            // The lower line is placed LowerPixelCount below the target, while the upper line's y
            // is read directly from TolerancePosition.
            int lowerY = s.Positions.TargetPosition + s.Positions.LowerPixelCount;
            // Both lines run from the label column's edge to the bitmap's right edge.
            s.Graphics.DrawLine(s.Pens.Tolerance, s.Positions.SeperatorPosition, s.Positions.TolerancePosition, s.Bitmap.Width, s.Positions.TolerancePosition);
            s.Graphics.DrawLine(s.Pens.Tolerance, s.Positions.SeperatorPosition, lowerY, s.Bitmap.Width, lowerY);
        };

        /// <summary>Tick marks at the slot centres along the bottom edge.</summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawLowerTicks = (sender, e) =>
        {
            var s = e.State as TrendGraphState;
            // h - 1 is the last pixel row, so these ticks grow upward from the bottom edge.
            int h = s.Bitmap.Height;
            // Every slot gets a tick, whether or not a reading fills it.
            for (int i = 0; i < s.Parameters.ReadingCount; i++)
            {
                float x = SlotCentre(s, i);
                s.Graphics.DrawLine(s.Pens.Ticks, x, h - 1, x, h - 1 - TickLength(s));
            }
        };

        /// <summary>Tick marks at the slot centres along the top edge.</summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawUpperTicks = (sender, e) =>
        {
            var s = e.State as TrendGraphState;
            for (int i = 0; i < s.Parameters.ReadingCount; i++)
            {
                float x = SlotCentre(s, i);
                s.Graphics.DrawLine(s.Pens.Ticks, x, 0, x, TickLength(s));
            }
        };

        /// <summary>The running number of the readings under their slots, as many as fit.</summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawReadingLabels = (sender, e) =>
        {
            var s = e.State as TrendGraphState;
            // The running number just before slot 0, floored at 0. For example, ReadingLabelUpper
            // 120 with 50 slots gives first 70, so slot 0 shows 71.
            int first = Math.Max(0, s.Positions.ReadingLabelUpper - s.Parameters.ReadingCount);
            // Only slots that hold a reading are labelled.
            int count = Math.Min(s.Readings.Count, s.Parameters.ReadingCount);
            // The largest number shown sets the label width.
            int step = LabelStep(s, (first + count).ToString());
            float height = s.Fonts.YAxis.GetHeight();
            float y = s.Bitmap.Height - TickLength(s) - height;

            for (int i = 0; i < count; i++)
            {
                int number = first + i + 1;
                // Only multiples of step get a label, so a given reading keeps its label as the
                // window moves, as long as step stays the same.
                if (number % step != 0)
                    continue;
                float x = SlotCentre(s, i);
                // The text is centred in a box step slots wide, centred on the slot.
                s.Graphics.DrawString(number.ToString(), s.Fonts.YAxis, s.Brushes.YAxis, new RectangleF(x - step * s.Positions.XInterval / 2, y, step * s.Positions.XInterval, height), ImagingOps.MiddleCenter);
            }
        };

        /// <summary>Each reading's value above its bar, as many as fit.</summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawPointLabelsValue = (sender, e) =>
        {
            var s = e.State as TrendGraphState;
            var t = sender as TrendGraph;
            // Only a TrendGraph sender supplies units; any other sender gets none.
            string units = t != null ? t.RangeUnits : "";
            int count = Math.Min(s.Readings.Count, s.Parameters.ReadingCount);
            // "100.0" plus the units is the sample width used to space the labels.
            int step = LabelStep(s, "100.0" + units);
            float height = s.Fonts.YAxis.GetHeight();
            // This is the y of the lower limit line, the bottom of the value scale.
            int baseY = s.Positions.TargetPosition + s.Positions.LowerPixelCount;
            int range = s.Values.UpperLimit - s.Values.LowerLimit;

            // The loop walks back from the newest reading, so the newest always gets a label, and
            // then every step-th older one.
            for (int i = count - 1; i >= 0; i -= step)
            {
                TrendGraphReading r = s.Readings[i];
                // Value1 is mapped linearly, from LowerLimit at baseY to UpperLimit at
                // TolerancePosition. For example, limits 0..100 with baseY 200, TolerancePosition
                // 100 and value 25 give 175. A range of zero or less puts every label on the lower
                // line.
                float top = range > 0 ? baseY - (r.Value1 - s.Values.LowerLimit) * (float)(baseY - s.Positions.TolerancePosition) / range : baseY;
                // The label is kept between the lower line and one text height from the top, so it
                // never leaves the bitmap.
                top = Math.Max(height, Math.Min(baseY, top));
                float x = SlotCentre(s, i);
                // Value1 is shown divided by ten with one decimal: 253 shows as "25.3".
                string text = Math.Round(r.Value1 / 10.0, 1).ToString("0.0") + units;
                s.Graphics.DrawString(text, s.Fonts.YAxis, s.Brushes.YAxis, new RectangleF(x - step * s.Positions.XInterval / 2, top - height, step * s.Positions.XInterval, height), ImagingOps.BottomCenter);
            }
        };

        /// <summary>In log view, a vertical line through the slot of the selected log entry.</summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawLogLine = (sender, e) =>
        {
            var s = e.State as TrendGraphState;
            // The line is drawn only in log view.
            if (!s.IsLogViewMode)
                return;

            // This is the same x as SlotCentre for slot LogLineReading. Adding 0.5 before the int
            // cast rounds it to a whole pixel.
            int x = s.Positions.SeperatorPosition + (int)(s.Positions.XInterval * s.Positions.LogLineReading + s.Positions.BarWidth + 0.5f);
            s.Graphics.DrawLine(s.Pens.LogLine, x, 0, x, s.Bitmap.Height);
        };
    }
}
