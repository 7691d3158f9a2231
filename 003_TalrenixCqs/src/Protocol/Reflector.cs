/*
 * Flattens response objects into name-to-text dictionaries by reflection, with one entry per
 * property holding its ToString text. Three expansions apply: a Settings property is replaced by
 * the settings object's own properties, a ushort[] Data property becomes Data0, Data1 and so on,
 * and char values are stored as their numeric code. The ignorebase option drops every property
 * name that ReflectionCache lists for TextResponse or BinaryResponse, so only subclass-specific
 * values remain. ConvertName maps selected property names to display labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Talrenix.Cqs.Protocol
{
    public static class Reflector
    {
        /// <summary>
        /// With logdata, the curve's ICurveResponse properties are extracted except the one named
        /// like the runtime Data property. Without it, only that Data property is extracted, and
        /// the Data case below expands it element by element. Both paths ignore base-class names.
        /// </summary>
        public static Dictionary<string, string> Extract(ICurveResponse curve, bool logdata)
        {
            PropertyInfo pi = curve.GetType().GetProperty("Data");

            if (logdata)
            {

                List<PropertyInfo> l = new List<PropertyInfo>(Talrenix.Utilities.ReflectionCache.GetPublicInstanceProperties(typeof(ICurveResponse)));
                PropertyInfo rem = null;
                foreach (PropertyInfo info in l)
                {
                    if (String.Equals(info.Name, pi.Name))
                    {
                        rem = info;
                    }
                }

                // Remove with null, when no name matched, just returns false and leaves the list
                // whole.
                l.Remove(rem);
                return Reflector.Extract(l, curve, true);
            }
            else
            {
                return Reflector.Extract(new PropertyInfo[] { pi }, curve, true);
            }
        }

        public static Dictionary<string, string> Extract(IResponse iresponse, bool ignorebase)
        {
            return Reflector.Extract(Talrenix.Utilities.ReflectionCache.GetPublicInstanceProperties(iresponse.GetType()), iresponse, ignorebase);
        }

        private static Dictionary<string, string> Extract(IList<PropertyInfo> props, IResponse iresponse, bool ignorebase)
        {
            Dictionary<string, string> retlist = new Dictionary<string, string>();
            List<string> ignorelist = null;
            if (ignorebase)
            {
                List<PropertyInfo> ignore = new List<PropertyInfo>();
                // Names are deduplicated because the two base types share many property names.
                // Lookups compare names only, so a subclass property with the same name is dropped
                // too.
                ignore.AddRange(Talrenix.Utilities.ReflectionCache.GetPublicInstanceProperties(typeof(TextResponse)));
                ignore.AddRange(Talrenix.Utilities.ReflectionCache.GetPublicInstanceProperties(typeof(BinaryResponse)));

                ignorelist = new List<string>();
                foreach (PropertyInfo info in ignore)
                {
                    if (!ignorelist.Contains(info.Name))
                    {
                        ignorelist.Add(info.Name);
                    }
                }
            }
            foreach (PropertyInfo info in props)
            {
                if (ignorelist == null || !ignorelist.Contains(info.Name))
                {
                    object value = null;
                    object settings;

                    switch (info.Name)
                    {
                        case "MessageData":
                            // MessageData is always skipped, so the raw payload never appears as
                            // an entry.
                            continue;
                        case "Settings":
                            settings = info.GetValue(iresponse, null);
                            if (settings == null)
                            {
                                continue;
                            }
                            // Settings entries merge into the same dictionary, so a settings
                            // property sharing a response property's name overwrites it or is
                            // overwritten, depending on which comes later.
                            ExtractSettings(ref retlist, settings);
                            continue;
                        case "Data":
                            try
                            {
                                value = info.GetValue(iresponse, null);
                            }
                            catch { }
                            // Only a value whose runtime type is exactly ushort[] is expanded:
                            // {10, 20} gives Data0 = "10" and Data1 = "20". Any other Data value,
                            // or a getter that throws, adds nothing.
                            if (value == null || value.GetType() != typeof(ushort[]))
                            {
                                continue;
                            }

                            ushort[] dataarray = (ushort[])value;
                            for (int i = 0; i < dataarray.Length; i++)
                            {
                                retlist["Data" + i] = dataarray[i].ToString();
                            }
                            continue;
                        default:
                            break;

                    }

                    // Getter exceptions are swallowed and the value stays null, so that property
                    // is left out.
                    try
                    {
                        value = info.GetValue(iresponse, null);
                    }
                    catch { }
                    if (value is char)
                    {
                        // Chars are stored as their code, so 'A' is written as "65".
                        value = Convert.ToInt32(value);
                    }
                    if (value != null)
                    {
                        retlist[info.Name] = value.ToString();
                    }
                }
            }
            return retlist;
        }

        public static void ExtractSettings(ref Dictionary<string, string> list, object settings)
        {
            // Reads the runtime type directly rather than through ReflectionCache. Every public
            // property except Modified is written, so for Settings subclasses Response and Header
            // also appear when non-null. Failing getters and null values are skipped.
            PropertyInfo[] props = settings.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach (PropertyInfo prop in props)
            {
                if (prop.Name == "Modified")
                {
                    continue;
                }
                try
                {
                    object value;
                    if ((value = prop.GetValue(settings, null)) != null)
                    {
                        list[prop.Name] = value.ToString();
                    }
                }
                catch { }
            }
        }
        /// <summary>
        /// Returns null for any name without a label, so callers must check the result before
        /// display.
        /// </summary>
        public static string ConvertName(string name)
        {
            switch (name)
            {
                case "Channel": { return "Channel"; }
                case "ActPeak": { return "Peak Force (lb)"; }
                case "ActArea": { return "HR+ (x10)"; }
                case "ActAFact": { return "VR+ (x10)"; }
                case "TestResult": { return "Test Result"; }
                case "CtrPass": { return "Ctr - PASS"; }
                case "CtrFailSigma": { return "Ctr - SIGMA FAIL"; }
                case "CtrFailGross": { return "Ctr - GROSS FAIL"; }
                case "TargPeakRaw": { return "Target Peak - ADC"; }
                case "TargPeakConv": { return "Target Peak - LB"; }
                case "TolGPeakCoL": { return "Peak- Gross Tol. (x10)"; }
                case "TolGPeakCoU": { return "Peak+ Gross Tol. (x10)"; }
                case "TolGAreaCoL": { return "HR- Gross Tol. (x10)"; }
                case "TolGAreaCoU": { return "HR+ Gross Tol. (x10)"; }
                case "TolGAFactCoL": { return "VR- Gross Tol. (x10)"; }
                case "TolGAFactCoU": { return "VR+ Gross Tol. (x10)"; }
                case "TolSPeakCoL": { return "Peak- Sigma Tol. (x10)"; }
                case "TolSPeakCoU": { return "Peak+ Sigma Tol. (x10)"; }
                case "TolSAreaCoL": { return "HR- Sigma Tol. (x10)"; }
                case "TolSAreaCoU": { return "HR+ Sigma Tol. (x10)"; }
                case "TolSAFactCoL": { return "VR- Sigma Tol. (x10)"; }
                case "TolSAFactCoU": { return "VR+ Sigma Tol. (x10)"; }
                case "VrLoc1_COLoc1": { return "VR1 Loc. (Sample #)"; }
                case "VrLoc2_COLoc2": { return "VR2 Loc. (Sample #)"; }
                case "HrLoc1_COLoc3": { return "HR1 Loc. (ADC)"; }
                case "HrLoc2_COLoc4": { return "HR2 Loc. (ADC)"; }
                case "AlignOffset": { return "Align. Offset (Samples)"; }
                case "AlignHeight": { return "Align. Height (ADC)"; }
                case "ActAreaCDALwr": { return "HR- (x100)"; }
                case "ActAFactCDALwr": { return "VR- (x100)"; }
                case "CPK": { return "CPK"; }
                case "VR_0": { return "VR1 0% Loc. (Sample #)"; }
                case "VR_100": { return "VR1 100% Loc. (Sample #)"; }
                case "CtrFailHiInsul": { return "Ctr - High Insulation"; }
                case "ChannelGain": { return "Gain Level"; }
                default: break;
            }
            return null;
        }
    }
}
