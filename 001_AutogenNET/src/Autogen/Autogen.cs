/*
 * Keeps one shared settings object for the program. The first read of Registry builds it on an
 * autogen.config path under the user's application data folder and reloads it, and every later
 * read returns that same instance.
 */
using System;
using System.IO;
using Talrenix.Utilities;

namespace Talrenix.Autogen
{
    /// <summary>
    /// Autogen.NET's stored settings: public fields of an XML file in the user's application data folder
    /// </summary>
    public class AutogenRegistry : XmlSettingsFile
    {
        public bool ViewHistory;

        public AutogenRegistry(string path)
            : base(path)
        {
        }
    }

    public static class Autogen
    {
        private static AutogenRegistry _registry;

        public static AutogenRegistry Registry
        {
            get
            {
                if (_registry == null)
                {
                    _registry = new AutogenRegistry(Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Talrenix", "Autogen.NET", "autogen.config"));
                    // Runs only when the instance is created, so later reads do not reread the
                    // file.
                    _registry.Reload();
                }
                return _registry;
            }
        }
    }
}
