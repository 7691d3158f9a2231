// Stand-in for COM registration (the running-object table / class registration by ProgId), which this
// machine lacks: a program publishes an object under its ProgId, and a client in the same process gets it
// by that ProgId where it would otherwise ask COM for the object.
using System;
using System.Collections.Generic;

namespace Stubs
{
    public static class ComRegistry
    {
        private static readonly Dictionary<string, object> Objects = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Publishes obj under progId; null revokes the entry.
        /// </summary>
        public static void Register(string progId, object obj)
        {
            lock (Objects)
            {
                if (obj == null) Objects.Remove(progId);
                else Objects[progId] = obj;
            }
        }

        /// <summary>
        /// The object published under progId, or null when none is.
        /// </summary>
        public static object Get(string progId)
        {
            lock (Objects)
            {
                object obj;
                return Objects.TryGetValue(progId, out obj) ? obj : null;
            }
        }
    }
}
