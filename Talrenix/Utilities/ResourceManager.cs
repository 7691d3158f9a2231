using System.Collections.Generic;
using System.Linq;

namespace Talrenix.Utilities
{
    /// <summary>
    /// Translated texts by key and culture. A text is looked up for the culture, then its neutral parent; when it is
    /// missing or empty, English is used if RedirectEmpty is set, else the key itself is returned.
    /// </summary>
    public abstract class ResourceManager
    {
        private const int English = 9;

        private static ResourceManager _singleton;
        private static readonly ResourceManager _keyEcho = new KeyEchoResourceManager();

        /// <summary>The current user interface language.</summary>
        public static System.Globalization.CultureInfo CultureInfo { get; set; }

        /// <summary>The program's texts; a manager that returns the keys when no language database was loaded.</summary>
        public static ResourceManager Singleton
        {
            get { return _singleton ?? _keyEcho; }
            set { _singleton = value; }
        }

        /// <summary>Use the English text where the culture's is missing or empty.</summary>
        public bool RedirectEmpty { get; set; }

        public string GetString(string key)
        {
            return GetString(key, null);
        }

        /// <summary>The text of the key in the culture (null means the current CultureInfo).</summary>
        public string GetString(string key, System.Globalization.CultureInfo culture)
        {
            if (key == null) return null;
            culture = culture ?? CultureInfo ?? System.Globalization.CultureInfo.GetCultureInfo(English);

            string text = Find(key, culture.Name);
            if (string.IsNullOrEmpty(text) && !culture.IsNeutralCulture && culture.Parent != null)
                text = Find(key, culture.Parent.Name);
            if (string.IsNullOrEmpty(text) && RedirectEmpty)
                text = Find(key, System.Globalization.CultureInfo.GetCultureInfo(English).Name);
            return string.IsNullOrEmpty(text) ? key : text;
        }

        /// <summary>The languages that rm holds texts for (none for null).</summary>
        public static IEnumerable<System.Globalization.CultureInfo> GetCultures(ResourceManager rm)
        {
            if (rm == null) return Enumerable.Empty<System.Globalization.CultureInfo>();
            return rm.CultureNames.Select(name => System.Globalization.CultureInfo.GetCultureInfo(name)).ToList();
        }

        /// <summary>The text stored for the key and culture name, or null.</summary>
        protected abstract string Find(string key, string cultureName);

        /// <summary>Names of the cultures that hold texts.</summary>
        protected abstract IEnumerable<string> CultureNames { get; }

        private sealed class KeyEchoResourceManager : ResourceManager
        {
            protected override string Find(string key, string cultureName) { return null; }

            protected override IEnumerable<string> CultureNames { get { return new string[0]; } }
        }
    }
}
