using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;

namespace Talrenix.Imaging
{
    /// <summary>Shared string formats and the reflective disposer used by the drawing states.</summary>
    public static class ImagingOps
    {
        public static readonly StringFormat TopLeft = Format(StringAlignment.Near, StringAlignment.Near);
        public static readonly StringFormat TopRight = Format(StringAlignment.Far, StringAlignment.Near);
        public static readonly StringFormat BottomLeft = Format(StringAlignment.Near, StringAlignment.Far);
        public static readonly StringFormat BottomRight = Format(StringAlignment.Far, StringAlignment.Far);
        public static readonly StringFormat MiddleLeft = Format(StringAlignment.Near, StringAlignment.Center);
        public static readonly StringFormat MiddleCenter = Format(StringAlignment.Center, StringAlignment.Center);
        public static readonly StringFormat BottomCenter = Format(StringAlignment.Center, StringAlignment.Far);

        static StringFormat Format(StringAlignment alignment, StringAlignment lineAlignment)
        {
            return new StringFormat { Alignment = alignment, LineAlignment = lineAlignment };
        }

        /// <summary>
        /// Disposes every instance field of <paramref name="o"/> (its base types' included) that holds an
        /// IDisposable other than <paramref name="o"/> itself; Graphics go before the rest (they draw on Bitmaps).
        /// </summary>
        public static void Disposer(object o)
        {
            if (o == null) return;

            var disposables = new List<IDisposable>();
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                foreach (FieldInfo fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (fi.GetValue(o) is IDisposable d && !ReferenceEquals(d, o) && !disposables.Contains(d))
                        disposables.Add(d);
                }
            }

            disposables.Sort((a, b) => (b is Graphics).CompareTo(a is Graphics));
            foreach (IDisposable d in disposables)
            {
                try { d.Dispose(); }
                catch (Exception) { }
            }
        }
    }
}
