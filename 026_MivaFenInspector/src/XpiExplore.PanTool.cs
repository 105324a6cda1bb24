/*
 * Pans the owner by dragging: a mouse down with the configured button records the point and sets
 * dragging, each move while dragging scrolls the owner by the change since the last point, and
 * mouse up clears the flag.
 */
#region Usings

using System.Drawing;
using System.Windows.Forms;

#endregion

namespace MivaFen.Inspector
{
    internal class PanTool : PointerTool
    {
        private bool dragging;
        private Point lastPoint;

        internal PanTool(DiskScope owner)
            : base(owner)
        {
            dragging = PaneManagerContextEditor.SaveLine(11456) != 0;
        }

        internal override bool FreeActivator(Point location, MouseButtons buttons)
        {
            return PaneManagerContextEditor.SaveLine(11440) != 0;
        }

        internal override void OnMouseDown(ViewerPage view, Point location, MouseButtons buttons)
        {
            if ((int)buttons == PaneManagerContextEditor.SaveLine(11444))
            {
                dragging = PaneManagerContextEditor.SaveLine(11448) != 0;
                lastPoint = location;
            }
        }

        internal override void OnMouseMove(ViewerPage view, Point location, MouseButtons buttons)
        {
            if (dragging)
            {
                // Deltas are taken from the previous move, not the press, e.g. last point (100,
                // 100) and location (104, 97) give ScrollBy(4, -3).
                int dx = location.X - lastPoint.X;
                int dy = location.Y - lastPoint.Y;
                owner.ScrollBy(dx, dy);
                lastPoint = location;
            }
        }

        internal override void OnMouseUp(ViewerPage view, Point location, MouseButtons buttons)
        {
            dragging = PaneManagerContextEditor.SaveLine(11452) != 0;
        }
    }
}
