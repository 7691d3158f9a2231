using System;

namespace Talrenix.Cqs.Library
{
    /// <summary>
    /// How CQSView was started: its folder and the modes chosen on the command line
    /// ("/interop2": controlled by an outside program through Interop2; "/interface": through the device interface).
    /// </summary>
    public static class CqsViewRegistry
    {
        public static bool Interop2 { get; private set; }
        public static bool Interface { get; private set; }

        /// <summary>
        /// The program's folder, without a trailing separator.
        /// </summary>
        public static string StartupPath { get; private set; }

        public static void Initialize(string[] args, string startupPath)
        {
            StartupPath = startupPath.TrimEnd('\\', '/');
            foreach (string arg in args)
            {
                string a = arg.TrimStart('/', '-');
                if (string.Equals(a, "interop2", StringComparison.OrdinalIgnoreCase)) Interop2 = true;
                if (string.Equals(a, "interface", StringComparison.OrdinalIgnoreCase)) Interface = true;
            }
        }
    }
}
