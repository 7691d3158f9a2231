using System.Globalization;
using Talrenix.Utilities;

namespace Talrenix.PcControls
{
    /// <summary>
    /// What the program tells this library at start: its name (the caption of its messages) and its language.
    /// </summary>
    public static class Messages
    {
        public static string Name { get; set; }

        public static ResourceManager RM { get; set; }

        /// <summary>
        /// Gets the text of key from rm, or the key itself when there is no language.
        /// </summary>
        internal static string GetString(ResourceManager rm, string key, CultureInfo culture)
        {
            return rm == null ? key : rm.GetString(key, culture);
        }
    }
}
