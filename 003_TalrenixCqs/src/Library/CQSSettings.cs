/*
 * Holds on/off switches for curve image decorations in a shared static Instance; each public field
 * starts true and is writable anywhere.
 */
namespace Talrenix.Cqs.Library
{
    /// <summary>
    /// Which decorations the curve images draw.
    /// </summary>
    public class CQSSettings
    {
        public static readonly CQSSettings Instance = new CQSSettings();

        public bool VRegionLines = true;
        public bool XAxisPercent = true;
        public bool XAxisSamples = true;
        public bool YGrid = true;
        public bool XGrid = true;
        public bool YAxisEuLegend = true;
    }
}
