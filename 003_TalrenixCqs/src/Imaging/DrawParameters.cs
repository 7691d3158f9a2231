/*
 * DrawParameters is a value-type bundle of drawing options that is copied on assignment.
 * CurveGroups is a reference, so every copy shares the same list, and Calculations combines
 * Calculation flags.
 */
using System.Collections.Generic;
using System.Collections;

namespace Talrenix.Cqs.Imaging
{
    public struct DrawParameters
    {
        #region Members
        public IList<CurveGroup> CurveGroups;
        public Calculation Calculations;
        public bool AlignFromRight;
        public int AlignPercentage;
        public int HeightDiffInterval;
        public int SlopeAmplify;
        public bool MinMax;
        public bool Fill;
        /// <summary>%</summary>
        public int PeakSampleRatioPercent; // only meaningful for Calculation.PeakSampleRatio
        internal string SamplePrefix;
        #endregion
    }
}
