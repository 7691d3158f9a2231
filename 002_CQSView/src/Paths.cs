/*
 * Keeps a static list of path strings without duplicates.
 */
#region U S I N G S

using System;
using System.Collections.Generic;
using System.Windows.Forms;

#endregion

namespace CQSView
{
    static class Paths
    {
        /// <summary>
        /// A path already in the list is ignored, and the result is true in both cases.
        /// </summary>
        public static bool Add(string path)
        {
            if (!_paths.Contains(path))
            {
                _paths.Add(path);
            }

            return true;
        }

        public static void Remove(string path)
        {
            // A path that is not in the list leaves it unchanged.
            _paths.Remove(path);
        }

        static readonly List<string> _paths = new List<string>();
    }
}
