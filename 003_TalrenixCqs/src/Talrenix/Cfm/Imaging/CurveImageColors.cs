using System;
using System.Drawing;
using System.Reflection;
using Talrenix.Cqs.Library;

namespace Talrenix.Cfm.Imaging
{
    /// <summary>Defines a collection of colors that define how to paint a CurveImage.</summary>
    public class CurveImageColors : ICloneable
    {
        /// <summary> Y-axis text color</summary>
        public Color YAxis = Color.FromArgb(-16777216);
        /// <summary> Color of the canvas/background of image</summary>
        public Color Background = Color.White;
        /// <summary> Flash color (cycle between background color when in fail state)</summary>
        public Color FailFlash = Color.FromArgb(-32640);
        /// <summary> Canvas color  in learn mode</summary>
        public Color LearnBackground = Color.FromArgb(-128);
        /// <summary>last curve color</summary>
        public Color RunCurve = Color.FromArgb(-16711936);
        /// <summary> Last curve color fails in gross fail</summary>
        public Color RunCurveGrossFail = Color.FromArgb(-65536);
        /// <summary> Last curve color fails in sigma area</summary>
        public Color RunCurveSigmaFail = Color.FromArgb(-32704);
        /// <summary> Last curve color fails in insulation</summary>
        public Color RunCurveInsulationFail = Color.FromArgb(-65408);
        /// <summary> Reference curve (frozen curve) color</summary>
        public Color LearnCurve = Color.FromArgb(-8355585);
        /// <summary> H-region color</summary>
        public Color HRegion = Color.FromArgb(-12582912);
        /// <summary> V-region color</summary>
        public Color VRegion = Color.FromArgb(-16760832);
        /// <summary> Peak value text color</summary>
        public Color Peak = Color.FromArgb(-12582848);
        /// <summary> Mode header color (bended text color)</summary>
        public Color ModeText = Color.FromArgb(-16113332);
        /// <summary> Color of the communications indicator</summary>
        public Color CommStatus = Color.FromArgb(-16777216);
        /// <summary> Color of the grid lines</summary>
        public Color Grid = Color.FromArgb(-4144960);
        /// <summary> X-axis text color</summary>
        public Color XAxis = Color.FromArgb(-12582912);
        /// <summary> Difference (reference and last curves) outline color</summary>
        public Color DifferenceOutline = Color.FromArgb(-16777088);
        /// <summary> Difference (reference and last curves) fill color</summary>
        public Color DifferenceFill = Color.FromArgb(-8323073);
        /// <summary> Canvas color of the difference (reference and last curves) region</summary>
        public Color DifferenceBackground = Color.FromArgb(-1966111);
        /// <summary> Color of the separator between the main curve and difference region</summary>
        public Color Seperator = Color.FromArgb(-16777216);
        /// <summary> Color of the horizontal drag border</summary>
        public Color DragHBorder = Color.FromArgb(-11393255);
        /// <summary> Color of the vertical drag border</summary>
        public Color DragVBorder = Color.FromArgb(-16758466);
        /// <summary> Color of the sampling region border</summary>
        public Color SampleBoarder = Color.Blue;
        /// <summary> Color of the program counters (curve counter/learn counter/etc)</summary>
        public Color Counters = Color.FromArgb(-1);

        /// <summary>Creates a copy of this object.</summary>
        public object Clone()
        {
            CurveImageColors cic = new CurveImageColors();
            FieldInfo[] fi = typeof(CurveImageColors).GetFields();

            for (int i = 0; i < fi.Length; ++i)
            {
                fi[i].SetValue(cic, fi[i].GetValue(this));
            }

            return cic;
        }
    }
}
