namespace Talrenix.Utilities
{
    /// <summary>
    /// XmlSettings kept in the XML file at the given path. The constructor does not load: call Reload().
    /// </summary>
    public class XmlSettingsFile : XmlSettings
    {
        public XmlSettingsFile(string path)
        {
            SettingsPath = path;
        }
    }
}
