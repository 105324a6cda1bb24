/*
 * Maps a horizontal run of destination pixels through a matrix into 24.8 fixed-point source
 * positions and steps along them. SearchToolbox or ListActivity must set up the run before
 * FindConnection reads the current position. SelectToolbox then advances the run by one pixel and
 * returns the same object.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// stores coordinates of segment
    /// </summary>
    internal class NodeInfo
    {
        const int WORK = 8;
        const int BASE = 0x100; // =2^WORK;

        private PdfMatrix xform;
        /// <summary>
        /// Despite their names, start steps the x coordinate and end steps the y coordinate, each
        /// from the run's first point to its last.
        /// </summary>
        private ProjectEventArgs start, end;

        internal NodeInfo(PdfMatrix matrix)
        {
            this.xform = matrix;
        }
        private NodeInfo(PdfMatrix matrix, double startX, double startY, int length) : this(matrix)
        {
            this.SearchToolbox(startX, startY, length);
        }

        // transform representation
        internal PdfMatrix PublishBitmap
        {
            get { return xform; }
        }

        internal void SearchToolbox(double startX, double startY, int length)
        {
            double x = startX, y = startY;
            xform.TransformPoint(ref x, ref y);
            // Scales by BASE and rounds: x = 2.5 gives 640. The cast truncates toward zero, so
            // negatives round up; for example, -1.25 gives -319.
            int X1 = (int)(x * BASE + 0.5);
            int Y1 = (int)(y * BASE + 0.5);
            // The far end of the run lies length pixels to the right of the start, before
            // transformation.
            x = startX + length;
            y = startY;
            xform.TransformPoint(ref x, ref y);
            int X2 = (int)(x * BASE + 0.5);
            int Y2 = (int)(y * BASE + 0.5);
            start = new ProjectEventArgs(X1, X2, length);
            end = new ProjectEventArgs(Y1, Y2, length);
        }

        internal void ListActivity(double x, double y, int length)
        {
            xform.TransformPoint(ref x, ref y);
            // Keeps each stepper's current value as the new start and moves only the end.
            start = new ProjectEventArgs(start.SelectToolbox, (int)(x * BASE + 0.5), length);
            end = new ProjectEventArgs(end.SelectToolbox, (int)(y * BASE + 0.5), length);
        }

        public static NodeInfo SelectToolbox(NodeInfo info)
        {
            info.start = ProjectEventArgs.FindConnection(info.start);
            info.end = ProjectEventArgs.FindConnection(info.end);
            return info;
        }

        internal void FindConnection(ref int x, ref int y)
        {
            x = this.start.SelectToolbox;
            y = this.end.SelectToolbox;
        }
    }
}
