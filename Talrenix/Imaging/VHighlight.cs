/*
 * Tracks a mouse drag along x in a VHighlightEventArgs that the caller owns and passes to each
 * handler; VHighlight itself keeps no state. A left-button down starts the drag at the pointer, a
 * move updates the end only while dragging, and an up ends the drag.
 */
using System.Windows.Forms;

namespace Talrenix.Imaging
{
    /// <summary>Tracks a horizontal rubber band selection with the mouse.</summary>
    public class VHighlight
    {
        public void OnMouseDown(VHighlightEventArgs ve, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            // Start and end begin equal, so the selection is empty until the mouse moves.
            ve.StartX = ve.EndX = e.X;
            ve.IsDragging = true;
        }

        public void OnMouseMove(VHighlightEventArgs ve, MouseEventArgs e)
        {
            if (ve.IsDragging)
                ve.EndX = e.X;
        }

        public void OnMouseUp(VHighlightEventArgs ve, MouseEventArgs e)
        {
            ve.IsDragging = false;
            // A null e ends the drag without moving EndX.
            if (e != null)
                ve.EndX = e.X;
        }

        /// <summary>Clamps a range to 0 &lt;= start, start + count &lt;= length, count &gt;= 0.</summary>
        public void EnsureBounds(ref int startIndex, ref int count, int length)
        {
            if (length < 0) length = 0;
            if (startIndex < 0) startIndex = 0;
            if (startIndex > length) startIndex = length;
            if (count < 0) count = 0;
            // This runs after startIndex is clamped, so count cannot go negative. For example,
            // start 8, count 5 and length 10 give count 2.
            if (startIndex + count > length) count = length - startIndex;
        }
    }
}
