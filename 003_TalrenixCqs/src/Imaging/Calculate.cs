/*
 * Computes statistics over groups of integer sample curves: per-index minimum, maximum and
 * average, step differences, running area, peak values, and the width of each curve above a
 * threshold height. Align and AlignPeak find a matching index in every curve of a CurveGroup,
 * using either a threshold crossing or the peak, and shift each curve in place so that index lines
 * up with the reference curve. The threshold crossings come from FindIndexFromLeft and
 * FindIndexFromRight, which FindClosest refines to the nearest neighbour. InflectionPoints works
 * on PointF polylines and reports where two lines swap which one is higher.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Talrenix.Cqs.Imaging
{
    public static class Calculate
    {
        #region Min Max Average

        /// <summary>
        /// Curves may differ in length. A point at position i only updates slot i, and the longest
        /// curve fills every slot, so all slots get a real value. The sentinels stay only if the
        /// list has no curves.
        /// </summary>
        public static void MinMax(List<IList<int>> curves,
             out List<int> minimum, out List<int> maximum)
        {
            minimum = new List<int>();
            maximum = new List<int>();
            var maxcount = MaxCount(curves);
            for (int i = 0; i < maxcount; i++)
            {
                maximum.Add(Int32.MinValue);
                minimum.Add(Int32.MaxValue);
            }
            foreach (var curve in curves)
            {
                int i = 0;
                foreach (var point in curve)
                {
                    if (point < minimum[i])
                    {
                        minimum[i] = point;
                    }
                    if (point > maximum[i])
                    {
                        maximum[i] = point;
                    }
                    i++;
                }
            }
        }

        /// <summary>
        /// Missing samples in shorter curves count as zero because the sum is always divided by
        /// curves.Count. For example, with lengths 3 and 2 and a single value 10 at index 2, the
        /// result there is 10/2 = 5. Adding 0.5 before the cast rounds non-negative means to the
        /// nearest integer.
        /// </summary>
        public static void Average(List<IList<int>> curves, out List<int> average)
        {
            average = new List<int>();
            var maxcount = MaxCount(curves);
            for (int i = 0; i < maxcount; i++)
            {
                int totle = 0;
                foreach (var curve in curves)
                {
                    if (i < curve.Count)
                    {
                        totle += curve[i];
                    }
                }
                var per = (int)(((double)totle / curves.Count) + 0.5);
                average.Add(per);
            }
        }

        #endregion Min Max Average

        #region 采样间隔求差

        /// <summary>
        /// Each entry is the earlier sample minus the current one, so falling curves give positive
        /// values, which are then scaled and truncated. The first step is always one sample and
        /// later steps are interval samples. For example, with interval 2 and curve [10,8,7,4], the
        /// steps compare curve[0] with curve[1] and curve[1] with curve[3], giving [2,4] at factor
        /// 1.
        /// </summary>
        public static void HeightDiff(IList<int> curve, out IList<int> diff,
            int interval, float factor)
        {
            diff = new List<int>();
            var lastval = curve[0];
            for (int i = 1; i < curve.Count; i = i + interval)
            {
                var value = (int)((lastval - curve[i]) * factor);
                diff.Add(value);
                lastval = curve[i];
            }
        }

        /// <summary>
        /// Works like HeightDiff with a fixed step of 1, so the output is one shorter than the
        /// curve. Each previous-minus-current difference is multiplied by amplification and
        /// truncated toward zero.
        /// </summary>
        public static void Derivative(IList<int> curve, float amplification, out IList<int> diff)
        {
            diff = new List<int>();
            var lastval = curve[0];
            int interval = 1;   // inverval == delta x
            for (int i = 1; i < curve.Count; i += interval)
            {
                var dy = (float)(lastval - curve[i]);
                diff.Add((int)(amplification * dy / interval));
                lastval = curve[i];
            }
        }

        #endregion 采样间隔求差

        #region 对齐

        internal static int Max(IList<int> list)
        {
            int index;
            return Max(list, out index);
        }

        /// <summary>
        /// On ties the first occurrence wins because only a strictly greater value moves index. An
        /// empty list returns Int32.MinValue with index -1.
        /// </summary>
        internal static int Max(IList<int> list, out int index)
        {
            int max = Int32.MinValue;
            index = -1;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] > max)
                {
                    max = list[i];
                    index = i;
                }
            }
            return max;
        }

        /// <summary>
        /// Returns Int32.MinValue for an empty list, so callers looping up to this count do nothing
        /// in that case.
        /// </summary>
        private static int MaxCount(IList<IList<int>> list)
        {
            int max = Int32.MinValue;
            foreach (var item in list)
            {
                if (item.Count > max)
                {
                    max = item.Count;
                }
            }
            return max;
        }

        /// <summary>
        /// The threshold is AlignPercentage percent of the reference peak. For example, 50 percent
        /// of a peak of 800 gives 400. Each curve's crossing index is compared with the
        /// reference's, and the difference is the shift. The curves of cg are modified in place,
        /// and the returned list holds those same list objects.
        /// </summary>
        internal static List<IList<int>> Align(IList<int> refcurve, CurveGroup cg,
            DrawParameters dp)
        {
            var result = new List<IList<int>>();
            // Dividing by 100f before the cast lets fractional percentages of the peak be
            // truncated only once, at the end.
            var height = (int)(dp.AlignPercentage * Max(refcurve) / 100f);
            var refindex = dp.AlignFromRight ? FindIndexFromRight(refcurve, height) : FindIndexFromLeft(refcurve, height);
            var maxcount = MaxCount(cg.Curves);
            for (int i = 0; i < cg.Curves.Count; i++)
            {
                var curve = cg.Curves[i];
                var index = dp.AlignFromRight ? FindIndexFromRight(curve, height) : FindIndexFromLeft(curve, height);
                var diff = index - refindex;
                AlignCurve(result, curve, maxcount, diff);
            }
            return result;
        }

        /// <summary>
        /// Same shifting as Align, but the matching points are the first maximum of each curve and
        /// of the reference.
        /// </summary>
        public static List<IList<int>> AlignPeak(IList<int> refcurve, CurveGroup cg)
        {
            var result = new List<IList<int>>();
            int max_index;
            int max = Max(refcurve, out max_index);
            var maxcount = MaxCount(cg.Curves);
            for (int i = 0; i < cg.Curves.Count; i++)
            {
                var curve = cg.Curves[i];
                int index;
                Max(cg.Curves[i], out index);
                int diff = index - max_index;
                AlignCurve(result, curve, maxcount, diff);
            }
            return result;
        }

        /// <summary>
        /// A positive diff moves samples toward index 0 by diff places and zero-fills the tail. A
        /// negative diff moves them toward the end and zero-fills the head. The loop directions
        /// matter: each read comes from a slot that has not yet been overwritten, which is what
        /// allows the copy to happen in place.
        /// </summary>
        private static void AlignCurve(List<IList<int>> result, IList<int> curve, int maxcount, int diff)
        {
            if (diff > 0)
            {
                for (int j = 0; j < curve.Count; j++)
                {
                    var j2 = j + diff;
                    if (j2 < curve.Count)
                    {
                        curve[j] = curve[j2];
                    }
                    else
                    {
                        curve[j] = 0;
                    }
                }
            }
            else if (diff < 0)
            {
                for (int j = curve.Count - 1; j >= 0; j--)
                {
                    var j2 = j + diff;
                    if (j2 >= 0)
                    {
                        curve[j] = curve[j2];
                    }
                    else
                    {
                        curve[j] = 0;
                    }
                }
            }
            result.Add(curve);
        }

        #endregion 对齐

        #region 最大最小

        /// <summary>
        /// Scans from the end for the last sample strictly above height. Returns -1 when no sample
        /// exceeds it.
        /// </summary>
        private static int FindIndexFromRight(
            IList<int> curve, int height)
        {
            for (int i = curve.Count - 1; i >= 0; i--)
            {
                if (curve[i] > height)
                {
                    return FindClosest(curve, i, height);
                }
            }
            return -1;
        }

        private static int FindIndexFromLeft(
            IList<int> curve, int height)
        {
            for (int i = 0; i < curve.Count; i++)
            {
                if (curve[i] > height)
                {
                    return FindClosest(curve, i, height);
                }
            }
            return -1;
        }

        /// <summary>
        /// Picks, among index and its two neighbours, the sample closest to height. For example,
        /// with [100,300,450,600] and height 400, index 2 has distance 50 against 100 and 200, so 2
        /// is kept. The first and last positions are returned as they are because they lack a
        /// neighbour on one side.
        /// </summary>
        private static int FindClosest(IList<int> curve, int index, int height)
        {
            if (index <= 0)
            {
                return 0;
            }
            if (index >= curve.Count - 1)
            {
                return curve.Count - 1;
            }
            var diff = Math.Abs(curve[index] - height);
            var diff2 = Math.Abs(curve[index - 1] - height);
            var diff3 = Math.Abs(curve[index + 1] - height);
            if (diff < diff2 && diff < diff3)
            {
                return index;
            }
            if (diff2 < diff && diff2 < diff3)
            {
                return index - 1;
            }
            return index + 1;
        }

        /// <summary>
        /// Rounds the float mean to the nearest integer for non-negative totals.
        /// </summary>
        private static int Average(IList<int> list)
        {
            int total = 0;
            foreach (var item in list)
            {
                total += item;
            }
            return (int)((total / (float)list.Count) + 0.5f);
        }

        /// <summary>
        /// Compares peaks from cg against values in curves and returns the first curve containing a
        /// sample equal to the largest peak. Returns null when none matches, for example after
        /// alignment has shifted that sample out of a curve.
        /// </summary>
        public static IList<int> FindMaxPeakCurve(List<IList<int>> curves, CurveGroup cg)
        {
            int min, max, average;
            PeakForce(cg, out min, out max, out average);
            foreach (var curve in curves)
            {
                foreach (var point in curve)
                {
                    if (point == max)
                    {
                        return curve;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Mirrors FindMaxPeakCurve using the smallest peak among the group's curves.
        /// </summary>
        public static IList<int> FindMinPeakCurve(List<IList<int>> curves, CurveGroup cg)
        {
            int min, max, average;
            PeakForce(cg, out min, out max, out average);
            foreach (var curve in curves)
            {
                foreach (var point in curve)
                {
                    if (point == min)
                    {
                        return curve;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Reduces each curve to its own maximum, then reports the lowest, highest and rounded mean
        /// of those peaks.
        /// </summary>
        public static void PeakForce(CurveGroup cg, out int min, out int max,
            out int average)
        {
            max = Int32.MinValue;
            min = Int32.MaxValue;
            List<int> list = new List<int>();
            foreach (var curve in cg.Curves)
            {
                var peak = Max(curve);
                if (peak > max)
                {
                    max = peak;
                }
                if (peak < min)
                {
                    min = peak;
                }
                list.Add(peak);
            }
            average = Average(list);
        }

        /// <summary>
        /// Applies the single-curve SampleCount to each curve and summarises the widths the same
        /// way PeakForce summarises peaks.
        /// </summary>
        public static void SampleCount(List<IList<int>> curves, CurveGroup cg,
            int percent, out int min, out int max, out int average)
        {
            max = Int32.MinValue;
            min = Int32.MaxValue;
            List<int> list = new List<int>();
            foreach (var curve in curves)
            {
                var count = SampleCount(curve, cg, percent);
                if (count > max)
                {
                    max = count;
                }
                if (count < min)
                {
                    min = count;
                }
                list.Add(count);
            }
            average = Average(list);
        }

        /// <summary>
        /// The threshold comes from cg.MaxHeight rather than the curve's own peak. The width is the
        /// distance between the first and last crossings. For example, with MaxHeight 1000 and
        /// percent 50 the height is 500, and crossings at 10 and 30 give 20.
        /// </summary>
        public static int SampleCount(IList<int> curve, CurveGroup cg, int percent,
            out int leftIndex, out int rightIndex)
        {
            var height = (int)(cg.MaxHeight * percent / 100f);
            leftIndex = FindIndexFromLeft(curve, height);
            rightIndex = FindIndexFromRight(curve, height);
            return rightIndex - leftIndex;
        }

        public static int SampleCount(IList<int> curve, CurveGroup cg, int percent)
        {
            int leftIndex;
            int rightIndex;
            return SampleCount(curve, cg, percent, out leftIndex, out rightIndex);
        }

        #endregion 最大最小

        #region 面积

        /// <summary>
        /// Each area list is the running sum of heights, so its last entry is the curve's total.
        /// max is the largest of those totals.
        /// </summary>
        public static void Area(List<IList<int>> curves, out List<IList<int>> areas, out int max)
        {
            areas = new List<IList<int>>();
            max = Int32.MinValue;
            foreach (var curve in curves)
            {
                int total = 0;
                var area = new List<int>();
                foreach (var heigth in curve)
                {
                    total += heigth;
                    area.Add(total);
                }
                if (total > max)
                {
                    max = total;
                }
                areas.Add(area);
            }
        }

        #endregion 面积

        #region 拐点

        /// <summary>
        /// line1Greater records which line is currently higher, starting from the first points. A
        /// crossing is recorded only when the other line becomes strictly higher, so equal Y values
        /// do not flip the state. Only the overlapping length of the two arrays is compared.
        /// </summary>
        public static void InflectionPoints(PointF[] line1, PointF[] line2, out PointF[] points)
        {
            var line1Greater = line1[0].Y > line2[0].Y;
            List<PointF> crossings = new List<PointF>();

            var size = Math.Min(line1.Length, line2.Length);
            for (int i = 1; i < size; i++)
            {
                if (line1Greater)
                {
                    if (line1[i].Y < line2[i].Y)
                    {
                        line1Greater = !line1Greater;
                        crossings.Add(line1[i]);
                    }
                }
                else
                {
                    if (line2[i].Y < line1[i].Y)
                    {
                        line1Greater = !line1Greater;
                        crossings.Add(line1[i]);
                    }
                }
            }
            points = crossings.ToArray();
        }

        #endregion 拐点
    }
}
