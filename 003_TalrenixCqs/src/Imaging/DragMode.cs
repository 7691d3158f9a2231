/*
 * DragMode names the drag state: none, a horizontal line or a vertical line.
 */
namespace Talrenix.Cqs.Imaging
{
    public enum DragMode
    {
        None,
        HorizontalLine,
        VerticalLine,
    }
}
