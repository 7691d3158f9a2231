using System.Reflection;
using System.Runtime.InteropServices;

// The product name also names the single-instance mutex and the firewall entry (Program.Initialize);
// the version is Program.Version.
[assembly: AssemblyTitle("CQSView")]
[assembly: AssemblyProduct("CQSView")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion(CQSView.Program.Version)]
[assembly: AssemblyFileVersion(CQSView.Program.Version)]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("CQSView.Tests")]
