// Stands in for the user32.dll calls of the program (Windows only). On Windows it calls user32 itself;
// under Mono an icon handle made by Bitmap.GetHicon is a libgdiplus image, which is released through libgdiplus.
// As user32 does, a handle that was already destroyed is refused (Mono raises a form's Disposed on every Dispose).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Stubs
{
    public static class User32
    {
        /// <summary>
        /// Releases an icon handle made by Bitmap.GetHicon.
        /// </summary>
        public static bool DestroyIcon(IntPtr hIcon)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                return WinDestroyIcon(hIcon);
            lock (_destroyed)
            {
                if (!_destroyed.Add(hIcon))
                    return false;
            }
            return GdipDisposeImage(hIcon) == 0;
        }

        private static readonly HashSet<IntPtr> _destroyed = new HashSet<IntPtr>();

        [DllImport("user32.dll", EntryPoint = "DestroyIcon")]
        static extern bool WinDestroyIcon(IntPtr hIcon);

        [DllImport("gdiplus.dll")]
        static extern int GdipDisposeImage(IntPtr image);
    }
}
