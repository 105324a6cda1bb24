/*
 * Builds a flat list of points, each tagged with a command, from a linked list of path items.
 * SplitConnection and DeleteNode walk the items, append command 1 for MoveTo and command 2 for
 * LineTo, and flatten the three curve forms through MenuHelper using the stored tolerance. The
 * current point is carried between items so each curve starts where the last segment ended.
 * Readers rewind with DeleteActivator and pull points in order with UnregisterDomain until it
 * returns 0. DeploySelection empties the list for reuse.
 */
namespace SeldaZo
{
    using System.Collections.Generic;

    using MivaFen.Graphics;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    internal class IconDictionary : SelectionLayout
    {
        /// <summary>
        /// Creates each stored point entry from x, y and a command.
        /// </summary>
        private StubDictionary pointFactory;
        private double tolerance;
        /// <summary>
        /// Entries hold x in userDataHeader, y in variableHandle and the command in nextPath.
        /// </summary>
        internal List<DriveInvoker> messageMap;
        /// <summary>
        /// Read cursor for UnregisterDomain; only DeleteActivator sets it back.
        /// </summary>
        private int position;
        internal IconDictionary(double tolerance, StubDictionary pointFactory)
        {
            messageMap = new List<DriveInvoker>();
            this.tolerance = tolerance;
            this.pointFactory = pointFactory;
        }

        /// <summary>
        /// Copies the entry's coordinates out and returns its command.
        /// </summary>
        private int GetPoint(int index, ref double x, ref double y) { x = messageMap[index].userDataHeader; y = messageMap[index].variableHandle; return messageMap[index].nextPath; }
        private int GetCommand(int index) { return messageMap[index].nextPath; }
        /// <summary>
        /// Tests bit 128 of the command; the result is 128 or 0, not a boolean.
        /// </summary>
        private int GetCloseFlag(int index) { return (messageMap[index].nextPath & 128); }
        /// <summary>
        /// Leaves position unchanged, so reading restarts only after DeleteActivator.
        /// </summary>
        internal void DeploySelection(double tolerance) { messageMap.Clear(); this.tolerance = tolerance; }
        internal override int UnregisterDomain(ref double x, ref double y)
        {
            // A return of 0 marks the end of the points, and x and y are left untouched.
            if (position >= messageMap.Count)
            {
                return 0;
            }

            return GetPoint(position++, ref x, ref y);
        }

        /// <summary>
        /// Returns the second-to-last point, or 0 with x and y unchanged when fewer than two points
        /// exist.
        /// </summary>
        internal int DeployImage(ref double x, ref double y)
        {
            if (messageMap.Count > 1)
            {
                return GetPoint(messageMap.Count - 2, ref x, ref y);
            }

            return 0;
        }

        /// <summary>
        /// Returns the last point, or 0 with x and y unchanged when the list is empty.
        /// </summary>
        internal int ReplaceLine(ref double x, ref double y)
        {
            if (messageMap.Count > 0)
            {
                return GetPoint(messageMap.Count - 1, ref x, ref y);
            }

            return 0;
        }

        internal void ReduceContext(double x, double y, int command)
        {
            messageMap.Add(pointFactory.EditEditor(x, y, command));
        }

        internal void BuildBitmap(double x, double y)
        {
            ReduceContext(x, y, 1);
        }

        internal void ProcessNetwork(double x, double y)
        {
            ReduceContext(x, y, 2);
        }

        internal override void DeleteActivator(int index)
        {
            position = index;
        }

        /// <summary>
        /// Rewinds the curve, then appends its vertices until PluginSettings.DeploySelection
        /// accepts the returned command as the end. When joinMove is set and points already exist,
        /// a command that PluginSettings.DeployImage matches becomes 2 | flags, so the curve
        /// continues the current run instead of starting a new one.
        /// </summary>
        private void AddCurve(MenuHelper curve, int start = 0, bool joinMove = true)
        {
            double x = 0;
            double y = 0;
            int command;
            int flags = 0;
            curve.ProcessBookmark();
            while (!PluginSettings.DeploySelection(command = curve.DeleteActivator(ref x, ref y, ref flags)))
            {
                if (PluginSettings.DeployImage(command) && joinMove)
                {
                    if (messageMap.Count > 0)
                    {
                        command = 2 | flags;
                    }
                }

                ReduceContext(x, y, command | flags);
            }
        }

        /// <summary>
        /// Appends a command-79 entry at (0, 0) only when the last command passes
        /// PluginSettings.TestStream; an empty list is left as is.
        /// </summary>
        internal void SortPackage()
        {
            if (messageMap.Count > 0)
            {
                if (PluginSettings.TestStream(GetCommand(messageMap.Count - 1)))
                {
                    ReduceContext(0, 0, 79);
                }
            }
        }

        /// <summary>
        /// Every point is passed through matrix before it is stored. currentX and currentY hold the
        /// transformed end point, which becomes the start of the next curve.
        /// </summary>
        internal void SplitConnection(GraphicPathItem item, PdfMatrix matrix, bool close, TextFileCollection context)
        {
            double currentX = 0;
            double currentY = 0;
            while (item != null)
            {
                double x1;
                double y1;
                double x2;
                double y2;
                double x3;
                double y3;
                switch (item.ItemCommand)
                {
                    case DrawMethod.MoveTo:
                        currentX = (double)item.Points[0];
                        currentY = (double)item.Points[1];
                        matrix.TransformPoint(ref currentX, ref currentY);
                        BuildBitmap(currentX, currentY);
                        break;

                    case DrawMethod.LineTo:
                        currentX = (double)item.Points[0];
                        currentY = (double)item.Points[1];
                        matrix.TransformPoint(ref currentX, ref currentY);
                        ProcessNetwork(currentX, currentY);
                        break;

                    case DrawMethod.CurveTo:
                        x1 = (double)item.Points[0];
                        y1 = (double)item.Points[1];
                        x2 = (double)item.Points[2];
                        y2 = (double)item.Points[3];
                        x3 = (double)item.Points[4];
                        y3 = (double)item.Points[5];
                        matrix.TransformPoint(ref x1, ref y1);
                        matrix.TransformPoint(ref x2, ref y2);
                        matrix.TransformPoint(ref x3, ref y3);
                        // Cubic curve from the current point through two control points to (x3,
                        // y3).
                        MenuHelper fullCurve = new MenuHelper(currentX, currentY, x1, y1, x2, y2, x3, y3, tolerance, context);
                        AddCurve(fullCurve, 0, true);
                        currentX = x3;
                        currentY = y3;
                        break;

                    case DrawMethod.CurveToC:
                        x2 = (double)item.Points[0];
                        y2 = (double)item.Points[1];
                        x3 = (double)item.Points[2];
                        y3 = (double)item.Points[3];
                        matrix.TransformPoint(ref x2, ref y2);
                        matrix.TransformPoint(ref x3, ref y3);
                        // The first control point equals the current point, so only the second
                        // control point and the end point are read.
                        MenuHelper startCurve = new MenuHelper(currentX, currentY, currentX, currentY, x2, y2, x3, y3, tolerance, context);
                        AddCurve(startCurve, 0, true);
                        currentX = x3;
                        currentY = y3;
                        break;

                    case DrawMethod.CurveToY:
                        x1 = (double)item.Points[0];
                        y1 = (double)item.Points[1];
                        x3 = (double)item.Points[2];
                        y3 = (double)item.Points[3];
                        matrix.TransformPoint(ref x1, ref y1);
                        matrix.TransformPoint(ref x3, ref y3);
                        // The second control point equals the end point.
                        MenuHelper endCurve = new MenuHelper(currentX, currentY, x1, y1, x3, y3, x3, y3, tolerance, context);
                        AddCurve(endCurve, 0, true);
                        currentX = x3;
                        currentY = y3;
                        break;

                    // Close leaves the current point unchanged, so a later curve starts from the
                    // last end point.
                    case DrawMethod.Close:
                        SortPackage();
                        break;
                }

                item = item.Next;
            }

            // With close set, the final run is also finished, subject to the same test in
            // SortPackage.
            if (close)
            {
                SortPackage();
            }
        }

        /// <summary>
        /// Same walk as SplitConnection, but points are stored as given without a matrix.
        /// </summary>
        internal void DeleteNode(GraphicPathItem item, bool close, TextFileCollection context)
        {
            double currentX = 0;
            double currentY = 0;
            while (item != null)
            {
                double x1;
                double y1;
                double x2;
                double y2;
                double x3;
                double y3;
                switch (item.ItemCommand)
                {
                    case DrawMethod.MoveTo:
                        currentX = (double)item.Points[0];
                        currentY = (double)item.Points[1];
                        BuildBitmap(currentX, currentY);
                        break;

                    case DrawMethod.LineTo:
                        currentX = (double)item.Points[0];
                        currentY = (double)item.Points[1];
                        ProcessNetwork(currentX, currentY);
                        break;

                    case DrawMethod.CurveTo:
                        x1 = (double)item.Points[0];
                        y1 = (double)item.Points[1];
                        x2 = (double)item.Points[2];
                        y2 = (double)item.Points[3];
                        x3 = (double)item.Points[4];
                        y3 = (double)item.Points[5];
                        MenuHelper fullCurve = new MenuHelper(currentX, currentY, x1, y1, x2, y2, x3, y3, tolerance, context);
                        AddCurve(fullCurve, 0, true);
                        currentX = x3;
                        currentY = y3;
                        break;

                    case DrawMethod.CurveToC:
                        x2 = (double)item.Points[0];
                        y2 = (double)item.Points[1];
                        x3 = (double)item.Points[2];
                        y3 = (double)item.Points[3];
                        MenuHelper startCurve = new MenuHelper(currentX, currentY, currentX, currentY, x2, y2, x3, y3, tolerance, context);
                        AddCurve(startCurve, 0, true);
                        currentX = x3;
                        currentY = y3;
                        break;

                    case DrawMethod.CurveToY:
                        x1 = (double)item.Points[0];
                        y1 = (double)item.Points[1];
                        x3 = (double)item.Points[2];
                        y3 = (double)item.Points[3];
                        MenuHelper endCurve = new MenuHelper(currentX, currentY, x1, y1, x3, y3, x3, y3, tolerance, context);
                        AddCurve(endCurve, 0, true);
                        currentX = x3;
                        currentY = y3;
                        break;

                    case DrawMethod.Close:
                        SortPackage();
                        break;
                }

                item = item.Next;
            }

            if (close)
            {
                SortPackage();
            }
        }
    }
}
