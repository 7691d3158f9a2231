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
    }
}
