/*
 * Paints overlays onto a curve image as EventHandler<DecoratorEventArgs> callbacks that draw into
 * a shared CurveImageState taken from e.State, which supplies the Graphics, Bitmap, colors, fonts,
 * brushes and pens, the run and learn curve data, and the layout heights. The layout is a main
 * curve area ActualHeight pixels tall with a strip DifferenceHeight pixels tall below it, and most
 * decorators place their marks relative to that split. Decorators that read the last curve first
 * check RunData.ContainsData, and those that read the reference curve check
 * LearnData.ContainsData. The text decorators share DrawModeText and DrawPollStatus, which draw a
 * shadow copy before the main text, and the x-axis grid and labels take their pixel range from
 * ExtractSampleData.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using Talrenix.Cfm;
using Talrenix.Imaging;
using Talrenix.Utilities;
using Talrenix.Cqs.Library;
using Talrenix.Cqs.Protocol;

namespace Talrenix.Cfm.Imaging
{
    /// <summary>Contains a collection of <see cref="EventHandler{DecoratorEventArgs}"/> decorators that modify a curve image when it is drawn.</summary>
    public static class CurveDecorators
    {
        #region Helper Methods

        /// <summary>Extract the X values from the collection of DataPoints.</summary>
        public static void ExtractSampleData(CurveData d, out int x1, out int x2)
        {
            // Calls the five-argument overload and drops the indices, for callers that need only
            // the pixel X bounds of the sample range.
            int index1, index2;
            CurveDecorators.ExtractSampleData(d, out index1, out index2, out x1, out x2);
        }

        /// <summary>Extract the X values from the collection of DataPoints.</summary>
        public static void ExtractSampleData(CurveData d, out int index1, out int index2, out int x1, out int x2)
        {
            index1 = 0;
            index2 = 0;

            // The clamps keep each index within 0..Points.Length-1 before it is used, so x1 and x2
            // are read from points that belong to the curve. For example, with 50 points an index
            // of 60 becomes 49 and an index of -3 becomes 0.
            if (index1 < 0)
            {
                index1 = 0;
            }

            if (index2 < 0)
            {
                index2 = 0;
            }

            if (index1 >= d.Points.Length)
            {
                index1 = d.Points.Length - 1;
            }

            if (index2 >= d.Points.Length)
            {
                index2 = d.Points.Length - 1;
            }

            x1 = d.Points[index1].X;
            x2 = d.Points[index2].X;
        }

        static void DrawModeText(string text, DecoratorEventArgs e, Brush brush = null)
        {
            // The cast uses as, so the helper depends on the caller's state being a
            // CurveImageState.
            CurveImageState state = e.State as CurveImageState;

            // A brush passed by the caller replaces the default Learn brush for the main text.
            Brush real = brush ?? state.Brushes.Learn;

            // The shadow is drawn only when no brush is passed. It is a copy of the text in the
            // inverted ModeText color, shifted 3 px right and down, with the main text then drawn
            // at the origin on top, so the shadow shows along one edge.
            if (brush == null)
            {
                using (SolidBrush blackWeight = new SolidBrush(state.Colors.ModeText.Invert()))
                {
                    state.Graphics.DrawString(text, state.Fonts.Mode, blackWeight, new RectangleF(3, 3, state.Bitmap.Width, state.Bitmap.Height), ImagingOps.MiddleCenter);
                }
            }

            state.Graphics.DrawString(text, state.Fonts.Mode, real, new RectangleF(0, 0, state.Bitmap.Width, state.Bitmap.Height), ImagingOps.MiddleCenter);
        }

        static void DrawPollStatus(PollStatus status, DecoratorEventArgs e)
        {
            CurveImageState state = e.State as CurveImageState;

            // A status other than the three cases below leaves the text empty, so nothing visible
            // is drawn.
            string text = "";

            switch (status)
            {
                case (PollStatus.ConnectFail):
                    text = CfmOps.RM.GetString("DF_ConnectAttemptFail");
                    break;
                case (PollStatus.Offline):
                    text = CfmOps.RM.GetString("CI_Offline");
                    break;
                case (PollStatus.PollFailed):
                    text = CfmOps.RM.GetString("DF_PollFailed");
                    break;
            }

            // Both strings are bottom-centered in a rectangle that stops 20% of the difference
            // strip's height above ActualHeight. With ActualHeight 300 and DifferenceHeight 50,
            // the text sits on y = 290. The shadow is offset by 2 px.
            using (SolidBrush blackWeight = new SolidBrush(state.Colors.CommStatus.Invert()))
            {
                state.Graphics.DrawString(text, state.Fonts.CommStatus, blackWeight, new RectangleF(2, 2, state.Bitmap.Width, state.ActualHeight - state.DifferenceHeight * .2f), ImagingOps.BottomCenter);
            }

            state.Graphics.DrawString(text, state.Fonts.CommStatus, state.Brushes.CommStatus, new RectangleF(0, 0, state.Bitmap.Width, state.ActualHeight - state.DifferenceHeight * .2f), ImagingOps.BottomCenter);
        }

        #endregion

        #region Drawing Methods

        ///<summary>Shows the current curve optimization status.</summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawOptimization = (sender, e) =>
        {
            // Each decorator reads its state from e.State through as, so it relies on the image
            // passing a CurveImageState.
            CurveImageState state = e.State as CurveImageState;

            if (!state.RunData.ContainsData)
            {
                return;
            }

            // The label is drawn in light gray at the center of the image only when
            // CfmOps.GetTestResult returns false for the Optimizing flag against the curve's test
            // result.
            if (!CfmOps.GetTestResult(TestResult.Optimizing, state.RunData.Curve.TestResult))
            {
                string text = CfmOps.RM.GetString("CQS_Optimizing");
                using (Brush bkBrush = new SolidBrush(Color.LightGray))
                {
                    state.Graphics.DrawString(text, state.Fonts.Mode, bkBrush, new RectangleF(0, 0, state.Bitmap.Width, state.Bitmap.Height), ImagingOps.MiddleCenter);
                }
            }
        };

        /// <summary>Displays the Sensitivity / Trigger line.</summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawTrigSensitivityLine = (sender, e) =>
        {
            CurveImageState state = e.State as CurveImageState;

            if (state.RunData.ContainsData)
            {
                // The sensitivity is scaled so that 20 becomes 255, the full height. It is then
                // drawn up from the bottom of the main area. With sensitivity 10 and ActualHeight
                // 200, tshold is 127.5, half of 255, so lineY is 200 - 100 = 100.
                float adjust = 12.75f;
                int yheight = state.ActualHeight;
                float tshold = state.TriggerSensitivity * adjust;
                int lineY = (int)(yheight - (((tshold / 255) * yheight)));

                using (Pen bPen = new Pen(Color.LightBlue, 1))
                {
                    bPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    state.Graphics.DrawLine(bPen, 0, lineY, state.Bitmap.Width, lineY);
                }

                // The label box starts 30 px above the line and is clamped to the top edge, so a
                // line near y = 0 still has its label inside the image.
                int minus = 30;
                int textY;
                if ((lineY - minus) > 0)
                {
                    textY = (lineY - minus);
                }
                else
                {
                    textY = 0;
                }

                string sStatus = string.Format("Sensitivity: {0}", state.TriggerSensitivity);

                state.Graphics.DrawString(sStatus, state.Fonts.Axis, state.Brushes.Peak, new RectangleF(10, textY, state.Bitmap.Width - 10, 30), ImagingOps.MiddleLeft);
            }
        };

        /// <summary>Displays the capture time.</summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawCaptureTime = (sender, e) =>
        {
            CurveImageState state = e.State as CurveImageState;

            if (state.RunData.ContainsData)
            {
                // The capture time is centered in the strip below the curve area, which starts at
                // ActualHeight and is DifferenceHeight tall.
                string captureTime = string.Format("{0} ms", state.RunData.Curve.CaptureTime);
                state.Graphics.DrawString(captureTime, state.Fonts.Tolerance, state.Brushes.Peak, new RectangleF(0, state.ActualHeight, state.Bitmap.Width, state.DifferenceHeight), ImagingOps.MiddleCenter);
            }
        };

        /// <summary>Indicates the trigger alignment offset of each curve.</summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawTriggerAlignment = (sender, e) =>
        {
            CurveImageState state = e.State as CurveImageState;

            if (state.RunData.ContainsData)
            {
                int points = state.RunData.Points.Length;

                // Only the upper bound is checked before the offset is cast to int and used as a
                // point index. The offset selects a point, and that point's pixel X is used, not
                // the offset itself.
                if (state.RunData.Curve.TrigAlignOffset < points)
                {
                    int x1 = state.RunData.Points[(int)state.RunData.Curve.TrigAlignOffset].X;

                    using (Pen pen = new Pen(Color.Gray, 1.0f))
                    {
                        pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                        state.Graphics.DrawLine(pen, x1, 0, x1, state.ActualHeight + state.DifferenceHeight);
                    }

                    // The area left of the alignment line is covered with LightGoldenrodYellow at
                    // alpha 128, across both the curve area and the difference strip. The curve
                    // drawn beneath stays visible through it.
                    using (Brush fill = new SolidBrush(Color.FromArgb(128, Color.LightGoldenrodYellow)))
                    {
                        state.Graphics.FillRectangle(fill, 0, 0, x1, (state.ActualHeight + state.DifferenceHeight));
                    }
                }
            }
        };

        /// <summary>Indicates the location of the high and low ends of the capture region of each curve.</summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawCaptureHiLo = (sender, e) =>
        {
            CurveImageState state = e.State as CurveImageState;

            if (state.RunData.ContainsData)
            {
                int points = state.RunData.Points.Length;

                // Each capture index is bounds-checked on its own, so either line can be drawn
                // without the other.
                if (state.RunData.Curve.CaptureIndexHo < points)
                {
                    int x1 = state.RunData.Points[(int)state.RunData.Curve.CaptureIndexHo].X;

                    using (Pen pen = new Pen(Color.LightGray, 1.0f))
                    {
                        pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                        state.Graphics.DrawLine(pen, x1, 0, x1, state.ActualHeight + state.DifferenceHeight);
                    }
                }

                // Besides its dashed line, the low index also shades everything from its X to the
                // right edge of the bitmap, the mirror of the trigger alignment shading.
                if (state.RunData.Curve.CaptureIndexLo < points)
                {
                    int x1 = state.RunData.Points[(int)state.RunData.Curve.CaptureIndexLo].X;

                    using (Pen pen = new Pen(Color.LightGray, 1.0f))
                    {
                        pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                        state.Graphics.DrawLine(pen, x1, 0, x1, state.ActualHeight + state.DifferenceHeight);
                    }

                    using (Brush fill = new SolidBrush(Color.FromArgb(128, Color.LightGoldenrodYellow)))
                    {
                        state.Graphics.FillRectangle(fill, x1, 0, state.Bitmap.Width - x1, (state.ActualHeight + state.DifferenceHeight));
                    }
                }
            }
        };

        /// <summary>Draws the start and stop lines for this learned peak.</summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawSampleStartStopLines = (sender, e) =>
        {
            CurveImageState state = e.State as CurveImageState;

            if (state.LearnData.ContainsData)
            {
                // Nothing is drawn while learning, even when reference data exists.
                if (state.IsLearning)
                {
                    return;
                }

                Color color = state.Colors.SampleBoarder;

                int count = state.LearnData.Points.Length;

                int lx;
                int rx;

                int leftIndex = 0;
                int rightIndex = 0;
                lx = state.LearnData.Points[leftIndex].X;
                rx = state.LearnData.Points[rightIndex].X;

                using (Pen pen = new Pen(color, 3.0f))
                {
                    // The 3 px outline spans the main curve area only (height ActualHeight),
                    // between the X positions of the two chosen learn points.
                    state.Graphics.DrawRectangle(pen, lx, 0, rx - lx, state.ActualHeight);
                }
            }
        };

        /// <summary>Highlights the region for the HO, BO, and EO peaks.</summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawRegionIndicators = (sender, e) =>
        {
            CurveImageState state = e.State as CurveImageState;

            if (state.LearnData.ContainsData)
            {
                using (Pen pen = new Pen(state.Colors.HRegion))
                {
                    int lessHeight = state.DifferenceHeight;
                    int y = state.ActualHeight;
                    // The boxes sit in the difference strip, inset top and bottom by 20% of its
                    // height. With DifferenceHeight 50, margin is 10, so each box starts at
                    // ActualHeight + 10 and is 30 px tall.
                    int margin = (int)(lessHeight * .2f);

                    int count = state.LearnData.Points.Length;


                    int leftIndex = 0;
                    int centerIndex = 0;

                    int rightIndex = 0;
                    int extremeRightIndex = 0;

                    // The four indices give three neighboring X spans: left to center, center to
                    // right, and right to extreme right. Each span becomes one box drawn with the
                    // HRegion pen.
                    int lx = state.LearnData.Points[leftIndex].X;
                    int rx = state.LearnData.Points[centerIndex].X;

                    int lx2 = state.LearnData.Points[rightIndex].X;
                    int rx2 = state.LearnData.Points[extremeRightIndex].X;

                    // HO
                    state.Graphics.DrawRectangle(pen, lx, y + margin, rx - lx, lessHeight - margin - margin);
                    // BO
                    state.Graphics.DrawRectangle(pen, rx, y + margin, lx2 - rx, lessHeight - margin - margin);
                    // EO
                    state.Graphics.DrawRectangle(pen, lx2, y + margin, rx2 - lx2, lessHeight - margin - margin);
                }
            }
        };

        /// <summary>Displays the three vertical lines and tolerance regions.</summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawVRegionLines = (sender, e) =>
        {
            CurveImageState state = e.State as CurveImageState;

            if (state.LearnData.ContainsData)
            {
                int count = state.LearnData.Points.Length;

                int leftIndex = 0;
                int centerIndex = 0;
                int rightIndex = 0;
                int extremeRightIndex = 0;
                int leftY = state.LearnData.Points[leftIndex].Y;
                int centerY = state.LearnData.Points[centerIndex].Y;
                int rightY = state.LearnData.Points[rightIndex].Y;
                int leftX = state.LearnData.Points[leftIndex].X;
                int centerX = state.LearnData.Points[centerIndex].X;
                int rightX = state.LearnData.Points[rightIndex].X;
                int extremeRightX = state.LearnData.Points[extremeRightIndex].X;

                // The pen's starting green is replaced before any line is drawn. The pen then
                // draws a magenta mark at the center point and a blue mark at the right point,
                // each a 40 px vertical line centered on the point's Y.
                using (Pen linePen = new Pen(Color.Green, 2.0f))
                {
                    linePen.Color = Color.Magenta;
                    state.Graphics.DrawLine(linePen, centerX, centerY - 20, centerX, centerY + 20);

                    linePen.Color = Color.Blue;
                    state.Graphics.DrawLine(linePen, rightX, rightY - 20, rightX, rightY + 20);
                }

                Color color;

                List<Point> points;

                color = Color.PaleGreen;
                points = new List<Point>();

                // Each band is a closed polygon. Its first loop walks the points forward shifted
                // 20 px down, and its second walks them back shifted 20 px up. This traces a 40 px
                // tall ribbon that follows the curve between two indices, filled at alpha 75.
                using (Brush brush = new SolidBrush(Color.FromArgb(75, color)))
                {
                    //loop start to 2
                    for (int index = leftIndex; index <= centerIndex; index++)
                    {
                        Point p = new Point(state.LearnData.Points[index].X, state.LearnData.Points[index].Y);
                        p.Offset(0, 20);
                        points.Add(p);
                    }

                    for (int index = centerIndex; index >= leftIndex; index--)
                    {
                        Point p = new Point(state.LearnData.Points[index].X, state.LearnData.Points[index].Y);
                        p.Offset(0, -20);
                        points.Add(p);
                    }

                    // FillPolygon is called only when the loops added points. When the start index
                    // is greater than the end index, both loops are skipped.
                    if (points.Count > 0)
                    {
                        state.Graphics.FillPolygon(brush, points.ToArray());
                    }
                }

                // The second band covers center to right and reuses the same forward-then-back
                // outline in light pink.
                color = Color.LightPink;
                points = new List<Point>();

                using (Brush brush = new SolidBrush(Color.FromArgb(75, color)))
                {
                    //loop 2 to 3
                    for (int index = centerIndex; index <= rightIndex; index++)
                    {
                        Point p = new Point(state.LearnData.Points[index].X, state.LearnData.Points[index].Y);
                        p.Offset(0, 20);
                        points.Add(p);
                    }

                    for (int index = rightIndex; index >= centerIndex; index--)
                    {
                        Point p = new Point(state.LearnData.Points[index].X, state.LearnData.Points[index].Y);
                        p.Offset(0, -20);
                        points.Add(p);
                    }

                    if (points.Count > 0)
                    {
                        state.Graphics.FillPolygon(brush, points.ToArray());
                    }
                }

                // The third band covers right to extreme right in light blue.
                color = Color.LightBlue;
                points = new List<Point>();

                using (Brush brush = new SolidBrush(Color.FromArgb(75, color)))
                {
                    //loop 3 to count
                    for (int index = rightIndex; index <= extremeRightIndex; index++)
                    {
                        Point p = new Point(state.LearnData.Points[index].X, state.LearnData.Points[index].Y);
                        p.Offset(0, 20);
                        points.Add(p);
                    }

                    for (int index = extremeRightIndex; index >= rightIndex; index--)
                    {
                        Point p = new Point(state.LearnData.Points[index].X, state.LearnData.Points[index].Y);
                        p.Offset(0, -20);
                        points.Add(p);
                    }

                    if (points.Count > 0)
                    {
                        state.Graphics.FillPolygon(brush, points.ToArray());
                    }
                }
            }
        };

        /// <summary>Displays the y-axis and numbers.</summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawYAxes = (sender, e) =>
        {
            CurveImageState state = e.State as CurveImageState;

            if (!state.LearnData.ContainsData)
            {
                return;
            }

            int lessHeight = state.ActualHeight;
            // The grid rows run from the Y of the learned peak point down to ActualHeight, the
            // bottom of the curve area, so the axis scales with the reference curve's peak.
            int startingY = state.LearnData.Points[state.LearnData.PeakIndex].Y;
            int yBiasValue = 0;

            // divKeep is the pixel height of one row. valuediv is the value step per row, computed
            // from yBiasValue.
            float divKeep = (float)(lessHeight - startingY) / (float)state.YGridCount;
            float valuediv = ((float)yBiasValue / (float)state.YGridCount);

            // Each label is raised by a sixth of a row so it sits roughly centered on its grid
            // line rather than hanging below it.
            float adjust = divKeep / 6.0f; // to center the text

            for (int i = 0; i < state.YGridCount; ++i)
            {
                float y = startingY + divKeep * i - adjust;
                // The label value is yBiasValue minus i steps, truncated to int, and right-aligned
                // against the bitmap's right edge.
                state.Graphics.DrawString(string.Format("{0}", (int)(yBiasValue - (i * valuediv))), state.Fonts.Axis, state.Brushes.YAxis, new RectangleF(0.0f, y, state.Bitmap.Width, state.Bitmap.Height - y), ImagingOps.TopRight);
            }
        };

        /// <summary>Displays the y-axis and percentages.</summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawYPercentAxes = (sender, e) =>
        {
            CurveImageState state = e.State as CurveImageState;

            if (!state.LearnData.ContainsData)
            {
                return;
            }

            int startHeight = state.LearnData.Points[state.LearnData.PeakIndex].Y;
            int lessHeight = state.ActualHeight;
            // With the peak at y = 40, ActualHeight 240 and YGridCount 4, divKeep is 50 and adjust
            // is about 8.3, so labels start at y ≈ 31.7, 81.7, 131.7 and 181.7.
            float divKeep = (float)(lessHeight - startHeight) / (float)state.YGridCount;
            float adjust = divKeep / 6.0f; // to center the text

            for (int i = 0; i < state.YGridCount; ++i)
            {
                float y = startHeight + divKeep * i - adjust;
                // The percentages fall from 100% in steps of 100/YGridCount. With 4 rows they read
                // 100%, 75%, 50% and 25%, and no 0% row is drawn.
                state.Graphics.DrawString(string.Format("{0}%", 100f - 100f * i / state.YGridCount), state.Fonts.Axis, state.Brushes.YAxis, new RectangleF(0.0f, y, state.Bitmap.Width, state.Bitmap.Height - y), ImagingOps.TopRight);
            }
        };

        /// <summary>Displays the NODATA message.</summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawNoDataText = (sender, e) =>
        {
            // Unlike the other mode texts, this one forwards the sender as a brush. A caller that
            // raises it with a Brush as sender gets that color and no shadow. Any other sender
            // yields null, which keeps the default brush and shadow.
            DrawModeText(CfmOps.RM.GetString("CQS_NoData").ToUpper(), e, sender as Brush);
        };

        /// <summary>Displays the CI_Learning message.</summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawLearnText = (sender, e) =>
        {
            // No brush is passed, so the mode text uses the Learn brush with its shadow, as do the
            // other mode texts below.
            DrawModeText(CfmOps.RM.GetString("CI_Learning").ToUpper(), e);
        };

        /// <summary>Displays the IO_RelayFunctionShutdown to the device.</summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawShutDownText = (sender, e) =>
        {
            DrawModeText(CfmOps.RM.GetString("IO_RelayFunctionShutdown").ToUpper(), e);
        };

        /// <summary>Displays the CI_NoLearn message.</summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawNoLearnText = (sender, e) =>
        {
            DrawModeText(CfmOps.RM.GetString("CI_NoLearn").ToUpper(), e);
        };

        /// <summary>Displays the CI_LearnFail message.</summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawLearnFailText = (sender, e) =>
        {
            DrawModeText(CfmOps.RM.GetString("CI_LearnFail").ToUpper(), e);
        };

        /// <summary>Displays the set_MC_MaxDev message.</summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawProcessDevText = (sender, e) =>
        {
            DrawModeText(CfmOps.RM.GetString("set_MC_MaxDev").ToUpper(), e);
        };

        /// <summary>Displays the IO_OutputCriticalFail message.</summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawCriticalFailText = (sender, e) =>
        {
            DrawModeText(CfmOps.RM.GetString("IO_OutputCriticalFail").ToUpper(), e);
        };

        /// <summary>Displays the y-grid.</summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawYGrid = (sender, e) =>
        {
            CurveImageState state = e.State as CurveImageState;

            if (!state.LearnData.ContainsData)
            {
                return;
            }

            int startHeight = state.LearnData.Points[state.LearnData.PeakIndex].Y;
            int lessHeight = state.ActualHeight;

            // h is the pixel height of one grid row between the peak's Y and the bottom of the
            // curve area. It uses the same split as the y-axis labels, so lines and labels line
            // up.
            float h = (float)(lessHeight - startHeight) / (float)state.YGridCount;

            int y;

            // to accomodate y-axis numbers
            int maxX = (int)(state.Bitmap.Width - 4 * state.Fonts.Axis.Size);

            // Lines stop four font sizes short of the right edge, leaving room for the
            // right-aligned labels. A 400 px bitmap with a 10 pt axis font ends lines at x = 360.
            // Only YGridCount lines are drawn, starting at the peak row, so none lands exactly on
            // ActualHeight.
            for (int i = 0; i < state.YGridCount; ++i)
            {
                y = startHeight + (int)(h * i);
                state.Graphics.DrawLine(state.Pens.Grid, 0, y, maxX, y);
            }
        };

        /// <summary>Displays the x-grid.</summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawXGrid = (sender, e) =>
        {
            CurveImageState state = e.State as CurveImageState;

            if (state.LearnData.ContainsData)
            {
                int x1, x2;
                CurveDecorators.ExtractSampleData(state.LearnData, out x1, out x2);

                // w is the pixel spacing between vertical grid lines across the x1..x2 range from
                // ExtractSampleData.
                float w = (x2 - x1) / state.XSampleCount;
                int x;

                // The loop is inclusive, so XSampleCount + 1 lines are drawn, closing both ends of
                // the range.
                for (int i = 0; i <= state.XSampleCount; ++i)
                {
                    x = (int)(i * w + x1);
                    state.Graphics.DrawLine(state.Pens.Grid, x, 0, x, state.ActualHeight);
                }
            }
        };

        /// <summary>Displays the boundary around the graph.</summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawGraphBoundary = (sender, e) =>
        {
            CurveImageState state = e.State as CurveImageState;

            Pen borderPen = new Pen(Color.Silver, 2.0f);

            // The border covers the curve area and the difference strip together.
            Rectangle borderRect = new Rectangle(0, 0, state.Bitmap.Width, state.ActualHeight + state.DifferenceHeight);

            state.Graphics.DrawRectangle(borderPen, borderRect);
        };

        /// <summary>Displays the x-tick values.</summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawXSamples = (sender, e) =>
        {
            CurveImageState state = e.State as CurveImageState;

            if (state.LearnData.ContainsData)
            {
                int index1, index2, x1, x2;
                CurveDecorators.ExtractSampleData(state.LearnData, out index1, out index2, out x1, out x2);

                // w steps through point indices, and adjust steps through pixels. Each label shows
                // an index offset from zero but is placed at the matching pixel position from x1.
                int w = (index2 - index1) / state.XSampleCount;

                float adjust = (x2 - x1) / state.XSampleCount;

                float offset = 0.0f;

                for (int i = 0; i <= state.XSampleCount; ++i)
                {
                    // Labels are drawn 1.5 font sizes above the bottom of the curve area, inside
                    // the plot.
                    state.Graphics.DrawString(string.Format("{0}", (int)(offset + i * w)), state.Fonts.Axis, state.Brushes.XAxis, i * adjust + x1, state.ActualHeight - state.Fonts.Axis.Size * 1.5f);
                }
            }
        };

        /// <summary>Displays the x-tick values w/ percent after to indicate the x samples as a percentage.</summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawXPercent = (sender, e) =>
        {
            CurveImageState state = e.State as CurveImageState;

            if (state.LearnData.ContainsData)
            {
                int x1, x2;
                CurveDecorators.ExtractSampleData(state.LearnData, out x1, out x2);

                // The cast to float keeps the pixel spacing fractional. With x1 = 20, x2 = 370 and
                // 4 samples, labels land at x = 20, 107.5, 195, 282.5 and 370.
                float w = (float)(x2 - x1) / state.XSampleCount;

                for (int i = 0; i <= state.XSampleCount; ++i)
                {
                    // With 4 samples the labels read 0%, 25%, 50%, 75% and 100%. They sit two font
                    // sizes above the bottom of the curve area.
                    state.Graphics.DrawString(string.Format("{0}%", (int)((100f) * i / state.XSampleCount)), state.Fonts.Axis, state.Brushes.XAxis, i * w + x1, state.ActualHeight - state.Fonts.Axis.Size * 2.0f);
                }
            }
        };

        /// <summary>Displays the error message in red when this curve has one.</summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawErrorMessage = (sender, e) =>
            {
                CurveImageState state = e.State as CurveImageState;

                // This returns without drawing when there is no run data or while learning.
                if (!state.RunData.ContainsData || state.IsLearning)
                {
                    return;
                }

                float xbias = (float)state.Bitmap.Width / 10.0f;
                float ybias = (float)state.Bitmap.Height / 4.0f;

                TestResult testResult = state.RunData.Curve.TestResult;
            };

        /// <summary>Adds the channel name to the lower right corner of the image.</summary>
        public static readonly EventHandler<DecoratorEventArgs> ChannelNumberDecorator = (sender, e) =>
        {
            CurveImageState state = e.State as CurveImageState;
            // The sender must be a CurveImage, since the channel comes from its CqsChannel
            // property.
            CqsChannel c = (sender as CurveImage).CqsChannel;

            // The font size scales with the bitmap width, so a 400 px image gets a 10 pt bold
            // font.
            using (Font font = new Font(FontFamily.GenericSansSerif, (e.State.Bitmap.Width) / 40.0f, FontStyle.Bold))
            {
                Color background = state.Colors.Background;
                Color invColor = Color.FromArgb(Math.Abs(background.R - 255), Math.Abs(background.G - 255), Math.Abs(background.B - 255));

                using (Brush bkBrush = new SolidBrush(Color.DimGray))
                {
                    // A null or empty registry name falls back to "CQS" followed by the channel
                    // number. The name is drawn in dim gray at the bottom-right corner.
                    string name = string.IsNullOrEmpty(c.Registry.Name) ? string.Format("CQS{0}", c.Number) : c.Registry.Name;
                    e.State.Graphics.DrawString(name, font, bkBrush, new RectangleF(0, 0, state.Bitmap.Width, state.Bitmap.Height), ImagingOps.BottomRight);
                }
            }
        };

        /// <summary>Displays the Holding text.</summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawHolding = (sender, e) =>
        {
            // The brush color is a semi-transparent yellow passed through Invert, and the text is
            // drawn at the top-right corner in the mode font.
            SolidBrush bkBrush = new SolidBrush(Color.FromArgb(125, 255, 255, 0).Invert());
            CurveImageState state = e.State as CurveImageState;

            state.Graphics.DrawString(CfmOps.RM.GetString("CI_Holding"), state.Fonts.Mode, bkBrush, new RectangleF(0, 0, state.Bitmap.Width, state.Bitmap.Height), ImagingOps.TopRight);
        };

        /// <summary>Displays the offline state.</summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawPollStatusOffline = (sender, e) =>
        {
            // The three poll-status decorators differ only in the status they pass to
            // DrawPollStatus, which selects the resource string.
            DrawPollStatus(PollStatus.Offline, e);
        };

        /// <summary>Displays the connect failure state.</summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawPollStatusConnectFail = (sender, e) =>
        {
            DrawPollStatus(PollStatus.ConnectFail, e);
        };

        /// <summary>Displays the poll failure state.</summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawPollStatusPollFail = (sender, e) =>
        {
            DrawPollStatus(PollStatus.PollFailed, e);
        };

        #endregion
    }
}
