/*
 * Draws small node markers on a GDI+ Graphics surface: AssistantConverter draws a diamond,
 * SymbolService a circle and Partition a square, each as a subclass of NodeHelper. Every class
 * overrides both NavigateToolbox overloads. One overload centres the shape on a point; the other
 * uses only the first rectangle of the array. Each shape is filled with the ExitGroup brush and
 * then outlined with the Outline pen, but only when Outline is not null.
 */
using System.Drawing;

namespace MivaFen.View.Win
{
    /// <summary>
    /// Diamond marker whose half-extent is rootContainer / 2, with rootContainer taken from the
    /// base class.
    /// </summary>
    internal class AssistantConverter : NodeHelper
    {
        internal AssistantConverter(int nodeDisposed, int rootVariable)
            : base(nodeDisposed, rootVariable)
        {
        }

        internal override void NavigateToolbox(Graphics nodeDisposed, int rootVariable, int lockEnabled, PathVisualAppearance nextLog)
        {
            // The diamond path is built fresh on each call and released by the using block once it
            // has been drawn.
            using (var loginEnabled = ConnectActivator(rootVariable, lockEnabled))
            {
                nodeDisposed.FillPath(nextLog.ExitGroup, loginEnabled);

                if (nextLog.Outline != null)
                {

                    nodeDisposed.DrawPath(nextLog.Outline, loginEnabled);
                }
            }
        }

        internal override void NavigateToolbox(Graphics nodeDisposed, Rectangle[] rootVariable, PathVisualAppearance lockEnabled)
        {
            // The diamond is centred on rectangle 0, but its size still comes from rootContainer,
            // not from the rectangle; for X=10 and Width=21, integer division puts the centre at
            // x=20. An empty array throws IndexOutOfRangeException.
            var loginEnabled = ConnectActivator(rootVariable[0].X + rootVariable[0].Width / 2, rootVariable[0].Y + rootVariable[0].Height / 2);

            try
            {
                nodeDisposed.FillPath(lockEnabled.ExitGroup, loginEnabled);

                if (lockEnabled.Outline != null)
                {
                    nodeDisposed.DrawPath(lockEnabled.Outline, loginEnabled);
                }
            }
            finally
            {
                if (loginEnabled != null)
                {
                    loginEnabled.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns a closed path through top, right, bottom and left points; for centre (50,50) and
        /// rootContainer 10 these are (50,45), (55,50), (50,55) and (45,50). The caller must
        /// dispose the returned path.
        /// </summary>
        private System.Drawing.Drawing2D.GraphicsPath ConnectActivator(int nodeDisposed, int rootVariable)
        {
            var loginEnabled = new System.Drawing.Drawing2D.GraphicsPath();

            loginEnabled.StartFigure();

            loginEnabled.AddLines(new Point[] { new Point(nodeDisposed, rootVariable - rootContainer / 2),
                                new Point(nodeDisposed + rootContainer / 2, rootVariable),
                                new Point(nodeDisposed, rootVariable + rootContainer / 2),
                                new Point(nodeDisposed - rootContainer / 2, rootVariable)});


            loginEnabled.CloseFigure();

            return loginEnabled;
        }
    }

    /// <summary>
    /// Circle marker with a fixed 12-pixel diameter.
    /// </summary>
    internal class SymbolService : NodeHelper
    {
        internal SymbolService(int nodeDisposed, int rootVariable)
            : base(nodeDisposed, rootVariable)
        {
        }

        internal override void NavigateToolbox(Graphics nodeDisposed, int rootVariable, int lockEnabled, PathVisualAppearance nextLog)
        {
            // Offsetting the bounding box by 6 centres the circle on the point; (30,40) gives the
            // box (24,34,12,12).
            nodeDisposed.FillEllipse(nextLog.ExitGroup, rootVariable - 6, lockEnabled - 6, 12, 12);

            if (nextLog.Outline != null)
            {
                nodeDisposed.DrawEllipse(nextLog.Outline, rootVariable - 6, lockEnabled - 6, 12, 12);
            }
        }

        internal override void NavigateToolbox(Graphics nodeDisposed, Rectangle[] rootVariable, PathVisualAppearance lockEnabled)
        {
            // The ellipse is inscribed in rectangle 0, so its size follows that rectangle.
            nodeDisposed.FillEllipse(lockEnabled.ExitGroup, rootVariable[0]);

            if (lockEnabled.Outline != null)
            {
                nodeDisposed.DrawEllipse(lockEnabled.Outline, rootVariable[0]);
            }
        }
    }

    /// <summary>
    /// Square marker, 12 pixels wide, centred the same way as the circle.
    /// </summary>
    internal class Partition : NodeHelper
    {
        internal Partition(int nodeDisposed, int rootVariable)
            : base(nodeDisposed, rootVariable)
        {
        }

        internal override void NavigateToolbox(Graphics nodeDisposed, int rootVariable, int lockEnabled, PathVisualAppearance nextLog)
        {
            nodeDisposed.FillRectangle(nextLog.ExitGroup, rootVariable - 6, lockEnabled - 6, 12, 12);

            if (nextLog.Outline != null)
            {
                nodeDisposed.DrawRectangle(nextLog.Outline, rootVariable - 6, lockEnabled - 6, 12, 12);
            }
        }

        internal override void NavigateToolbox(Graphics nodeDisposed, Rectangle[] rootVariable, PathVisualAppearance lockEnabled)
        {
            // Fills rectangle 0 exactly; any other rectangles in the array are ignored.
            nodeDisposed.FillRectangle(lockEnabled.ExitGroup, rootVariable[0]);

            if (lockEnabled.Outline != null)
            {
                nodeDisposed.DrawRectangle(lockEnabled.Outline, rootVariable[0]);
            }
        }
    }
}
