using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Talrenix.Utilities
{
    /// <summary>
    /// Images of the screen or of one of the program's windows.
    /// </summary>
    public class ScreenCapture
    {
        /// <summary>An image of the primary screen.</summary>
        public Image CaptureScreen()
        {
            Rectangle bounds = Screen.PrimaryScreen.Bounds;
            Bitmap bmp = new Bitmap(bounds.Width, bounds.Height);
            using (Graphics g = Graphics.FromImage(bmp))
                g.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
            return bmp;
        }

        /// <summary>Saves to filename what the screen shows of the window of the handle (one of this program's).</summary>
        public void CaptureWindowToFile(IntPtr handle, string filename, ImageFormat format)
        {
            Control window = Control.FromHandle(handle);
            if (window == null) throw new ArgumentException("No window of this program has that handle", "handle");

            // Let the window repaint what a just-closed dialog covered before the screen is read.
            window.Refresh();
            Application.DoEvents();
            Rectangle bounds = window.Parent == null ? window.Bounds : window.RectangleToScreen(window.ClientRectangle);
            using (Bitmap bmp = new Bitmap(Math.Max(1, bounds.Width), Math.Max(1, bounds.Height)))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                    g.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
                bmp.Save(filename, format);
            }
        }
    }
}
