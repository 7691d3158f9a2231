// Stand-in for the Windows Firewall exception list, which this machine does not have.
// There is nothing to add the program to here, so it only says so on the trace output; it never throws,
// as the caller's start-up depends on that.
using System.Diagnostics;
using System.Reflection;

namespace Talrenix.PcControls
{
    public static class Firewall
    {
        /// <summary>
        /// Adds the running program to the firewall's exceptions under appName.
        /// </summary>
        public static void AddToExceptionList(string appName)
        {
            Assembly exe = Assembly.GetEntryAssembly();
            Trace.WriteLine(string.Format("No Windows Firewall on this machine: {0} ({1}) is not added to an exception list.",
                appName, exe == null ? "?" : exe.Location));
        }
    }
}
