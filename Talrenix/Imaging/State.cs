using System.Drawing;

namespace Talrenix.Imaging
{
    /// <summary>The drawing surface of a graph control: a bitmap the size of the control's client area and its Graphics.</summary>
    public abstract class State
    {
        public Bitmap Bitmap { get; private set; }
        public Graphics Graphics { get; private set; }

        protected State()
        {
            SetSize(new Size(1, 1));
        }

        /// <summary>Recreates the bitmap and its Graphics when the size changes (at least 1 x 1).</summary>
        public void SetSize(Size size)
        {
            size = new Size(System.Math.Max(1, size.Width), System.Math.Max(1, size.Height));
            if (Bitmap != null && Bitmap.Size == size)
                return;

            Graphics oldGraphics = Graphics;
            Bitmap oldBitmap = Bitmap;
            Bitmap = new Bitmap(size.Width, size.Height);
            Graphics = Graphics.FromImage(Bitmap);
            oldGraphics?.Dispose();
            oldBitmap?.Dispose();
        }
    }
}
