using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Talrenix.Cqs.Controller;
using Talrenix.Cqs.Library;
using Talrenix.Cqs.Protocol;
using Talrenix.Imaging;
using Talrenix.Library;

namespace Talrenix.Cqs.Imaging
{
    public class CfmTrendClassColors : ClassificationColors
    {
        // Resources
    }

    /// <summary>
    /// The class colors available for the run graph.
    /// </summary>
    public class CfmTrendGraphColors : TrendGraphColors
    {
        // Resources
        public Color SigmaTolerance = Color.Yellow;
        public Color SigmaFail = Color.Yellow;
        public Color InsulationFail = Color.LightBlue;
        public Color PeakOverridden = Color.Orange;
    }

    /// <summary>
    /// The class pens available for run graphs.
    /// </summary>
    public class CfmTrendGraphPens : TrendGraphPens, IDisposable
    {
        // Resources
        public Pen SigmaFail;
        public Pen SigmaTolerance;
        public Pen InsulationFail;

        public CfmTrendGraphPens(CfmTrendGraphColors c) : base(c) { }

        protected override void ReinitializePens(TrendGraphColors c)
        {
            CfmTrendGraphColors types = c as CfmTrendGraphColors;

            SigmaFail = new Pen(types.SigmaFail);
            SigmaFail.DashStyle = DashStyle.Dash;

            InsulationFail = new Pen(types.InsulationFail);
            InsulationFail.DashStyle = DashStyle.Dash;

            SigmaTolerance = new Pen(types.SigmaTolerance);
        }
    }

    /// <summary>
    /// The class brushings available for run graphs.
    /// </summary>
    public class CfmTrendGraphBrushes : TrendGraphBrushes, IDisposable
    {
        // Resources
        public SolidBrush SigmaTolerance;

        public CfmTrendGraphBrushes(CfmTrendGraphColors c) : base(c) { }

        protected override void ReinitializeBrushes(TrendGraphColors c)
        {
            CfmTrendGraphColors types = c as CfmTrendGraphColors;

            SigmaTolerance = new SolidBrush(types.SigmaTolerance);
        }
    }

    /// <summary>
    /// The class states available for trend/debris graphs.
    /// </summary>
    public class CfmTrendGraphState : TrendGraphState, IDisposable
    {
        // RESOURCES
        public IChannelResponses ChannelResponses = null;
        public Font DisabledFont = new Font("Tahoma", 20, FontStyle.Bold);

        public CfmTrendGraphState()
            : base(new CfmTrendGraphColors())
        {
            Brushes = new CfmTrendGraphBrushes(Colors as CfmTrendGraphColors);
            Pens = new CfmTrendGraphPens(Colors as CfmTrendGraphColors);
        }
    }

    /// <summary>
    /// The class decorators available for trend/debris graphs.
    /// </summary>
    public static class CfmTrendGraphDecorators
    {
        public static string GetPadded(double value)
        {
            if (value == (int)value)
            {
                return value + ".0";
            }
            else
            {
                return value.ToString();
            }
        }
        /// <summary>
        /// Draws the y axis.
        /// </summary>
        /// <param name="s">State of the graph.</param>
        /// <param name="target">The target value.</param>
        /// <param name="lower">The lower value in ADC.</param>
        /// <param name="upper">The upper value in ADC.</param>
        private static void DrawYAxis(CfmTrendGraphState s, int target, int lower, int upper)
        {
            //tolerances
            Pen dashLine = new Pen(Color.LightGray, 1.0f);
            s.Graphics.DrawRectangle(dashLine, s.Positions.TitlePosition, 0, s.Positions.SeperatorPosition - s.Positions.TitlePosition, s.Bitmap.Height);

            //tolerance region background
            Brush background = new SolidBrush(Color.WhiteSmoke);
            s.Graphics.FillRectangle(background, s.Positions.TitlePosition, 0, s.Positions.SeperatorPosition - s.Positions.TitlePosition, s.Bitmap.Height);

            //boundary
            dashLine.Width = 2;
            s.Graphics.DrawRectangle(dashLine, s.Positions.TitlePosition, 0, s.Bitmap.Width - s.Positions.TitlePosition, s.Bitmap.Height);

            
            //title text
            RectangleF toleranceRect = new RectangleF(s.Positions.TitlePosition, s.Positions.TolerancePosition - 16, s.Positions.SeperatorPosition - s.Positions.TitlePosition, s.Bitmap.Height - ((s.Positions.TolerancePosition - 16) * 2));

            
            //tolerance text
            s.Graphics.DrawString(GetPadded(Math.Round(upper / 10.0, 1)) + "%", s.Fonts.YAxis, s.Brushes.YAxis, toleranceRect, ImagingOps.TopRight);
            s.Graphics.DrawString(GetPadded(Math.Round(lower / 10.0, 1)), s.Fonts.YAxis, s.Brushes.YAxis, toleranceRect, ImagingOps.BottomRight);



            //clean up
            background.Dispose();
            dashLine.Dispose();
        }

        /// <summary>
        /// Draws the sigma tolerances if the parameters are set otherwise does nothing.
        /// </summary>
        /// <param name="s">State of the graph.</param>
        /// <param name="target">The target value in ADC.</param>
        /// <param name="lowerDiff">The lower differc ADC value.</param>
        /// <param name="upperDiff">The upper difference ADC value.</param>
        private static void DrawSigmaTolerances(CfmTrendGraphState s, float target, float lowerDiff, float upperDiff)
        {
            if(lowerDiff==0||upperDiff==0)
            {
                return;
            }
            float widthFactor = (s.Bitmap.Width - s.Positions.SeperatorPosition) / (float)s.Parameters.ReadingCount;

            float pixelCountFactor;

            Point[] upperTolerancePoints = new Point[s.Readings.Count];
            Point[] lowerTolerancePoints = new Point[s.Readings.Count];

            int i;

            float barCorrection = (s.Parameters.BarRatio / 2);

            for (i = 0; i < s.Readings.Count; ++i)
            {
                if (s.Readings[i].Other != null)
                {
                    pixelCountFactor = ((Math.Abs(target - s.Readings[i].Other[0])) / upperDiff) * s.Positions.UpperPixelCount + 0.5f;

                    upperTolerancePoints[i] = new Point((int)(s.Positions.SeperatorPosition + ((widthFactor * ((i) + barCorrection)) + 0.5f)),
                        (int)(s.Positions.TargetPosition - pixelCountFactor));

                    pixelCountFactor = ((Math.Abs(target - s.Readings[i].Other[1])) / lowerDiff) * s.Positions.LowerPixelCount + 0.5f;

                    lowerTolerancePoints[i] = new Point((int)(s.Positions.SeperatorPosition + ((widthFactor * ((i) + barCorrection)) + 0.5f)),
                        (int)(s.Positions.TargetPosition + pixelCountFactor));
                }
            }

            //get the pen
            Pen p = ((CfmTrendGraphPens)s.Pens).SigmaTolerance;

            //draw it
            if (upperTolerancePoints.Length > 1)
            {
                s.Graphics.DrawLines(p, upperTolerancePoints);
            }

            if (lowerTolerancePoints.Length > 1)
            {
                s.Graphics.DrawLines(p, lowerTolerancePoints);
            }
        }

        /// <summary>
        /// Execution to be applied to the Y region top when called.
        /// </summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawYRegionAxis = (sender, e) =>
        {
            TrendGraph t = sender as TrendGraph;
            if (e.State is CfmTrendGraphState s)
            {
                if (t != null && t.IsDragging)
                {
                    DrawYAxis(s, 0, 0, s.Values.UpperLimit);
                } else if(t != null && (!t.IsDragging) && (!t.IsDraggingCommitted))
                {
                    DrawYAxis(s, 0, 0, s.Values.UpperLimit);
                }
                else if (s.Values.UpperLimit==0 && s.ChannelResponses!=null && s.ChannelResponses.ChannelSettings!=null)
                {
                    IChannelSettings channelSettings = s.ChannelResponses.ChannelSettings;
                    DrawYAxis(s, 0, 0, (int)channelSettings.ThresholdLimit);
                }
                else
                {
                    DrawYAxis(s, 0, 0, s.Values.UpperLimit);
                }
            }
        };

        /// <summary>
        /// Execution to be applied to the Y region sigmas when called.
        /// </summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawSigmaRegion = (sender, e) =>
        {
            CfmTrendGraphState s = e.State as CfmTrendGraphState;

            //Don't draw anytying if there is no data.
            if (s.Readings.Count < 1)
            {
                return;
            }

            System.Drawing.RectangleF sigmaRect = new RectangleF(s.Positions.TitlePosition, 0, s.Bitmap.Width - s.Positions.TitlePosition, s.Bitmap.Height);

            Brush sigmaBrush = ((CfmTrendGraphBrushes)s.Brushes).SigmaTolerance;

            //If there is a valid run curve draw the sigmas.
            if (s.ChannelResponses != null && s.ChannelResponses.RunCurve != null)
            {
                if (s.Readings[s.Readings.Count - 1].Other != null)
                {
                    //Draw the above inked text
                    int upperDiff = s.Readings[s.Readings.Count - 1].Other[0];
                    int lowerDiff = s.Readings[s.Readings.Count - 1].Other[1];
                    s.Graphics.DrawString("\nS+ " + GetPadded(Math.Round(upperDiff / 10.0, 1)) + "%", s.Fonts.YAxis, sigmaBrush, sigmaRect, ImagingOps.TopLeft);
                    s.Graphics.DrawString("S- " + GetPadded(Math.Round(lowerDiff / 10.0, 1)) + "%\n ", s.Fonts.YAxis, sigmaBrush, sigmaRect, ImagingOps.BottomLeft);

                    //Draw the sigma tolerances.
                    DrawSigmaTolerances(s, s.Values.Target, s.Values.LowerLimit, s.Values.UpperLimit);
                }
            }
        };

        /// <summary>
        /// Execution to be applied to the X region sigma fails when called.
        /// </summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawSigmaFailLines = (sender, e) =>
        {
            CfmTrendGraphState s = e.State as CfmTrendGraphState;

            float widthFactor = (s.Bitmap.Width - s.Positions.SeperatorPosition) / (float)s.Parameters.ReadingCount;

            int xPosition;

            for (int i = 0; i < s.Readings.Count; ++i)
            {
                xPosition = s.Positions.SeperatorPosition + (int)(widthFactor * i + 0.5f) + (int)(((widthFactor * s.Parameters.BarRatio) / 2) + 0.5f);

                if (s.Readings[i].Other != null && s.Readings[i].Other.Length > 2 && s.Readings[i].Other[2] != 1)
                {
                    s.Graphics.DrawLine(((CfmTrendGraphPens)s.Pens).SigmaFail, xPosition, 0, xPosition, s.Bitmap.Height);
                }
            }
        };

        /// <summary>
        /// Execution to be applied to the X region insulation fails when called.
        /// </summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawInsulationFailLines = (sender, e) =>
        {
            CfmTrendGraphState s = e.State as CfmTrendGraphState;

            float widthFactor = (s.Bitmap.Width - s.Positions.SeperatorPosition) / (float)s.Parameters.ReadingCount;

            int xPosition;

            for (int i = 0; i < s.Readings.Count; ++i)
            {
                xPosition = s.Positions.SeperatorPosition + (int)(widthFactor * i + 0.5f) + (int)(((widthFactor * s.Parameters.BarRatio) / 2) + 0.5f);

                if (s.Readings[i].Other != null && s.Readings[i].Other.Length > 3 && s.Readings[i].Other[3] != 1)
                {
                    s.Graphics.DrawLine(((CfmTrendGraphPens)s.Pens).InsulationFail, xPosition, 0, xPosition, s.Bitmap.Height);
                }
            }
        };

        /// <summary>
        /// Execution to be applied to the the X and Y when setting up a disabled graph.
        /// </summary>
        public static readonly EventHandler<DecoratorEventArgs> DrawDisabledText = (sender, e) =>
        {
            CfmTrendGraphState s = e.State as CfmTrendGraphState;

            s.Graphics.Clear(Color.Silver);
        };


    }
}
