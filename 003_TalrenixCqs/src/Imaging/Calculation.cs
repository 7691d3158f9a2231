/*
 * Calculation holds bit flags that choose calculations. Each value is a distinct power of two, so
 * several can be combined with bitwise OR, and None is zero.
 */
using System;

namespace Talrenix.Cqs.Imaging
{
    [Flags]
    public enum Calculation
    {
        None = 0,
        Average = 1,
        HeightDiff = 2,
        Regions = 4,
        AverageArea = 8,
        Align = 16,
        AllCurves = 32,
        Area = 64,
        Slope = 128,
        AlignPeak = 256,
        SampleCounts = 512,
        PeakSampleRatio = 1024,
        PeakSampleArea = 2048,
        PeakSampleRatioPartial = 4096,
    }
}
