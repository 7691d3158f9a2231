using System;
using Talrenix.Utilities;

namespace LangGen
{
    /// <summary>
    /// LangGen outputDir name version sourceDir...: writes outputDir/name.db from the *.txt files of the source folders.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.Error.WriteLine("usage: LangGen outputDir name version sourceDir...");
                return 1;
            }
            string baseDir = args[0].EndsWith("/") || args[0].EndsWith("\\") ? args[0] : args[0] + "/";
            string[] sourceDirs = new string[args.Length - 3];
            Array.Copy(args, 3, sourceDirs, 0, sourceDirs.Length);
            DbResourceManager.GenerateLanguageDatabase(baseDir, args[1], args[2], 1, sourceDirs);
            return 0;
        }
    }
}
