using System;
using System.Runtime.InteropServices;
using Stubs;

namespace Talrenix.Cqs.Interop2
{
    /// <summary>
    /// Base of the managers that CQSView creates and publishes for outside programs: on construction the
    /// manager is published under its class's ProgId, on Dispose it is revoked.
    /// </summary>
    [ComVisible(true)]
    public abstract class BaseManager : IDisposable
    {
        private readonly string _progId;

        protected BaseManager(Type comInterface)
        {
            if (!comInterface.IsInstanceOfType(this))
                throw new ArgumentException(GetType().Name + " does not implement " + comInterface.Name);

            var attr = (ProgIdAttribute)Attribute.GetCustomAttribute(GetType(), typeof(ProgIdAttribute));
            _progId = attr.Value;
            ComRegistry.Register(_progId, this);
        }

        /// <summary>
        /// The key of a device channel in the managers' tables.
        /// </summary>
        protected static string KeyOf(int id, int channel)
        {
            return id + ":" + channel;
        }

        public virtual void Dispose()
        {
            if (ComRegistry.Get(_progId) == this)
                ComRegistry.Register(_progId, null);
        }
    }
}
