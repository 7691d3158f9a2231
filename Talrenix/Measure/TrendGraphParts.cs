using System;
using System.Drawing;
using Talrenix.Imaging;

namespace Talrenix.Measure
{
    /// <summary>Marks the namespace that holds the trend graph's parts.</summary>
    internal static class TrendGraphNamespace { }
}

namespace Talrenix.Measure.TrendGraph
{
    /// <summary>Fonts of a trend graph.</summary>
    public class TrendGraphFonts : IDisposable
    {
        public Font YAxis = new Font(FontFamily.GenericSansSerif, 7.0f, FontStyle.Regular);
        public Font Title = new Font(FontFamily.GenericSansSerif, 8.0f, FontStyle.Bold);

        public void Dispose()
        {
            ImagingOps.Disposer(this);
        }
    }

    /// <summary>Layout parameters of a trend graph: spaces in percent, the number of reading slots.</summary>
    public class TrendGraphParameters
    {
        /// <summary>Number of reading slots.</summary>
        public int ReadingCount = 50;
        /// <summary>Share of a slot a bar covers (0-1).</summary>
        public float BarRatio = 0.6f;
        /// <summary>Width of the title strip, % of the width.</summary>
        public float TitleSpace = 4.0f;
        /// <summary>Width of the label column, % of the width.</summary>
        public float SeperatorSpace = 10.0f;
        /// <summary>Space above the upper (and below the lower) limit line, % of half the height.</summary>
        public float OutterSpace = 50.0f;
    }

    /// <summary>Pixel positions of a trend graph, computed from its parameters and bitmap at every render.</summary>
    public class TrendGraphPositions
    {
        public int TitlePosition;
        public int SeperatorPosition;
        /// <summary>Y of the upper limit line.</summary>
        public int TolerancePosition;
        /// <summary>Y of the target.</summary>
        public int TargetPosition;
        /// <summary>Pixels from the target up to the upper limit line.</summary>
        public int UpperPixelCount;
        /// <summary>Pixels from the target down to the lower limit line.</summary>
        public int LowerPixelCount;
        /// <summary>Width of a reading slot.</summary>
        public float XInterval;
        /// <summary>Offset of a bar's centre in its slot.</summary>
        public float BarWidth;
        /// <summary>Slot of the log entry shown in log view.</summary>
        public int LogLineReading;
        /// <summary>Running number of the newest reading.</summary>
        public int ReadingLabelUpper;
    }

    /// <summary>Target and limits of a trend graph, in the unit of the readings.</summary>
    public class TrendGraphValues
    {
        public int Target;
        public int LowerLimit;
        public int UpperLimit;
    }
}
