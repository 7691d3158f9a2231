namespace Talrenix.Utilities
{
    /// <summary>
    /// A form or control whose texts are taken from a ResourceManager for a culture.
    /// </summary>
    public interface ITranslatable
    {
        void Translate(ResourceManager resources, System.Globalization.CultureInfo culture);
    }
}
