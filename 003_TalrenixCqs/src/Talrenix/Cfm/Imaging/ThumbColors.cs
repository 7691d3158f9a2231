using System;
using System.Drawing;
using System.Reflection;
using Talrenix.Cqs.Library;

namespace Talrenix.Cfm.Imaging
{
    /// <summary>Defines a collection of colors that define how to paint a ThumbControl.</summary>
    public class ThumbColors : ICloneable
    {
        /// <summary> Color of the canvas/background of image</summary>
        public Color BackColor = (Color.FromArgb(-1));
        /// <summary> Color of the thumbnail when hovered</summary>
        public Color HoverColor = Color.FromArgb(-8323073);
        /// <summary> Color of a passing curve</summary>
        public Color CurvePass = Color.FromArgb(-16711936);
        /// <summary> Color of a failing curve</summary>
        public Color CurveFail = Color.FromArgb(-65536);
        /// <summary> Color of the highlight from the current point to the exact point (indicator)</summary>
        public Color HighlightColor = Color.FromArgb(-1907998);
        /// <summary> Color of the automatic trigger curve</summary>
        public Color ATCSampleColor = Color.FromArgb(-855621);
        /// <summary> Color of the learn curve</summary>
        public Color LearnColor = Color.FromArgb(-2448096);
        /// <summary> Color of the indicator arrow that gets thrown</summary>
        public Color ArrowColor = Color.FromArgb(-16744256);

        /// <summary>Creates a copy of this object.</summary>
        public object Clone()
        {
            ThumbColors cic = new ThumbColors();
            FieldInfo[] fi = typeof(ThumbColors).GetFields();

            for (int i = 0; i < fi.Length; ++i)
            {
                fi[i].SetValue(cic, fi[i].GetValue(this));
            }

            return cic;
        }

        /// <summary>Global theme for all ThumbControls.</summary>
        public static ThumbColors Singleton = new ThumbColors();
    }
}
