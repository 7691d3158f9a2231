// Stands in for the Windows shell opening a folder in Explorer (Process.Start of a folder path). On Windows it does
// just that; Mono cannot shell-open a folder, so elsewhere the desktop's opener (xdg-open, Debian's xdg-utils) is
// started with the path written with forward slashes.
using System;
using System.Diagnostics;

namespace Stubs
{
    public static class Shell
    {
        /// <summary>
        /// Shows the folder to the user in the desktop's file manager.
        /// </summary>
        public static void OpenFolder(string path)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                Process.Start(path);
            else
                Process.Start(new ProcessStartInfo("xdg-open", "\"" + path.Replace('\\', '/') + "\"") { UseShellExecute = false });
        }
    }
}
