/*
 * Pairs a file path with its file name and its name without extension, all set once from that
 * path.
 */
using System.IO;

namespace CQSView
{
    public class FileList
    {
        public string ProfileFile { get; private set; }
        public string ProfileName { get; private set; }
        public string ProfilePath { get; private set; }

        /// <summary>
        /// Leaves all three properties null.
        /// </summary>
        public FileList()
        {
        }

        public FileList(string file)
        {
            ProfilePath = file;
            // For example, "dir/a.xml" gives "a" here and "a.xml" below.
            ProfileName = Path.GetFileNameWithoutExtension(file);
            ProfileFile = Path.GetFileName(file);

        }
    }
}
