/*
 * Flattens a GraphicPath into a list of NetworkScope nodes, each holding a point and a command,
 * drawing every node from a shared SymbolProvider. DisableAction transforms each point through a
 * matrix before use while ConnectSymbol takes points as given; both append moves, lines, curves as
 * the series of points a DiskTable yields, and close markers. The list is read back in order
 * through the DisposeGroup cursor, which ClonePartition positions, or from its tail with
 * ProcessContext and SelectMenuItem. ExtractStub empties the list for the next path.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Converts graphic paths into a flat list of path nodes.
    /// </summary>
    class ViewToken : MemoryInvoker
    {
        /// <summary>
        /// Path operator codes read from GraphicPath.Operators; they differ from the node commands
        /// written, where a move is stored as 1 and a line as 2.
        /// </summary>
        private const int MoveToCommand = 0;
        private const int LineToCommand = 1;
        private const int CurveToCommand = 2;
        private const int CurveFromStartCommand = 3;
        private const int CurveToEndCommand = 4;
        private const int CloseCommand = 5;

        /// <summary>
        /// Supplies every node added to namesID; after that provider rewinds, it overwrites nodes
        /// this list may still hold.
        /// </summary>
        private SymbolProvider nodeProvider;
        /// <summary>
        /// Output nodes in the order the path produced them.
        /// </summary>
        internal System.Collections.Generic.List<NetworkScope> namesID;
        /// <summary>
        /// Passed to every DiskTable built for a curve.
        /// </summary>
        private double approximationScale;
        /// <summary>
        /// Cursor for DisposeGroup; ExtractStub leaves it unchanged, so set it with ClonePartition
        /// before reading a new list.
        /// </summary>
        private int readIndex;
        internal ViewToken(double scale, SymbolProvider provider)
        {
            namesID = new System.Collections.Generic.List<NetworkScope>();
            this.approximationScale = scale;
            this.nodeProvider = provider;
        }

        /// <summary>
        /// Copies a node's point into x and y and returns its command, flag bits included.
        /// </summary>
        int GetNode(int index, ref double x, ref double y)
        {
            x = this.namesID[index].valuesInitialized;
            y = this.namesID[index].windowEnabled;
            return this.namesID[index].keywords;
        }

        /// <summary>
        /// Command of the node, flag bits included.
        /// </summary>
        int GetCommand(int index)
        {
            NetworkScope node = this.namesID[index];
            int command = node.keywords;
            return command;
        }

        /// <summary>
        /// Bit 128 of the node's command.
        /// </summary>
        int GetCommandFlag(int index)
        {
            NetworkScope node = this.namesID[index];
            int flag = node.keywords & 128;
            return flag;
        }

        /// <summary>
        /// Starts a new path: the list is emptied and the scale for later curves replaced.
        /// </summary>
        internal void ExtractStub(double scale)
        {
            this.namesID.Clear();
            this.approximationScale = scale;
        }

        internal override int DisposeGroup(ref double x, ref double y)
        {
            // Past the last node it returns 0 and leaves x and y unchanged.
            if (this.readIndex >= this.namesID.Count)
                return 0;
            return this.GetNode(this.readIndex++, ref x, ref y);
        }

        /// <summary>
        /// Second-to-last node, or 0 with x and y untouched when fewer than two exist.
        /// </summary>
        internal int SelectMenuItem(ref double x, ref double y)
        {
            if (this.namesID.Count > 1)
                return this.GetNode(this.namesID.Count - 2, ref x, ref y);
            return 0;
        }

        /// <summary>
        /// Last node, or 0 with x and y untouched when the list is empty.
        /// </summary>
        internal int ProcessContext(ref double x, ref double y)
        {
            if (this.namesID.Count > 0)
                return this.GetNode(this.namesID.Count - 1, ref x, ref y);
            return 0;
        }

        /// <summary>
        /// Every node enters the list here, taken from nodeProvider, so the provider's reuse
        /// applies to all of them.
        /// </summary>
        internal void UnregisterSymbol(double x, double y, int command)
        {
            this.namesID.Add(this.nodeProvider.DisconnectDomain(x, y, command));
        }

        /// <summary>
        /// Adds a move node, stored as command 1.
        /// </summary>
        internal void SplitConfig(double x, double y)
        {
            this.UnregisterSymbol(x, y, 1);
        }

        /// <summary>
        /// Adds a line node, stored as command 2.
        /// </summary>
        internal void AddPane(double x, double y)
        {
            this.UnregisterSymbol(x, y, 2);
        }

        /// <summary>
        /// Sets the index DisposeGroup reads next; 0 restarts from the first node.
        /// </summary>
        internal override void ClonePartition(int index)
        {
            this.readIndex = index;
        }

        /// <summary>
        /// Appends every point the DiskTable yields, stopping at the first command
        /// DriveScope.ExtractStub accepts, which is not appended.
        /// </summary>
        void AddCurve(DiskTable curve, int depth = 0, bool connectToPrevious = true)
        {
            double x;
            double y;
            int flags;
            int command;

            x = 0;
            y = 0;
            flags = 0;

            curve.FreeAssistant();

            while (!(DriveScope.ExtractStub(command = curve.ClonePartition(ref x, ref y, ref flags))))
            {
                // The & evaluates both sides; when DriveScope.SelectMenuItem accepts the command,
                // connectToPrevious is true and the list already has a node, the command becomes 2
                // with the point's flags, the same code AddPane writes.
                if ((DriveScope.SelectMenuItem(command) & connectToPrevious))
                {
                    if (this.namesID.Count > 0)
                    {
                        command = 2 | flags;
                    }
                }
                this.UnregisterSymbol(x, y, (command | flags));
            }
        }

        /// <summary>
        /// Appends a close node, command 79 at (0, 0), when the last node's command passes
        /// DriveScope.ClearWindow; an empty list gets nothing.
        /// </summary>
        internal void ShowServer()
        {
            if (this.namesID.Count > 0)
            {
                if (DriveScope.ClearWindow(this.GetCommand(this.namesID.Count - 1)))
                {
                    this.UnregisterSymbol(0, 0, 79);
                }
            }
        }

        /// <summary>
        /// Walks the operators from OperatorsStart, consuming point values from PointsStart: 2 for
        /// a move or line, 6 for a cubic curve, 4 for each shorthand curve, none for close. Each
        /// point is transformed by matrix before it is stored or used.
        /// </summary>
        internal void DisableAction(GraphicPath path, PdfMatrix matrix, bool closePath, ResourceOptions options)
        {
            double[] curvePoints = new double[6];
            double x1;
            double y1;
            double controlX2;
            double controlY2;
            double controlX1;
            double controlY1;
            int pointIndex = path.PointsStart;

            // The current point starts at (0, 0), so a curve before any move starts from the
            // origin.
            x1 = 0;
            y1 = 0;

            // An operator outside 0..5 matches no case and consumes no points.
            for (int i = path.OperatorsStart; i < path.OperatorsStart + path.OperatorsCount; i++)
            {
                switch (path.Operators[i])
                {
                    case MoveToCommand: // move 
                        x1 = path.Points[pointIndex++];
                        y1 = path.Points[pointIndex++];
                        matrix.TransformPoint(ref x1, ref y1);
                        this.SplitConfig(x1, y1);
                        break;
                    case LineToCommand: // line
                        x1 = path.Points[pointIndex++];
                        y1 = path.Points[pointIndex++];
                        matrix.TransformPoint(ref x1, ref y1);
                        this.AddPane(x1, y1);
                        break;
                    case CurveToCommand: // cubic Bezier curve
                        controlX1 = path.Points[pointIndex++];
                        controlY1 = path.Points[pointIndex++];
                        controlX2 = path.Points[pointIndex++];
                        controlY2 = path.Points[pointIndex++];
                        curvePoints[4] = path.Points[pointIndex++];
                        curvePoints[5] = path.Points[pointIndex++];
                        matrix.TransformPoint(ref controlX1, ref controlY1);
                        matrix.TransformPoint(ref controlX2, ref controlY2);
                        matrix.TransformPoint(ref curvePoints[4], ref curvePoints[5]);
                        // x1, y1 is already transformed, so all four curve points are in the same
                        // space.
                        DiskTable cubicCurve = new DiskTable(x1, y1, controlX1, controlY1, controlX2, controlY2, curvePoints[4], curvePoints[5], this.approximationScale, options);
                        this.AddCurve(cubicCurve);
                        // The curve's end becomes the current point for the next segment.
                        x1 = curvePoints[4];
                        y1 = curvePoints[5];
                        break;
                    case CurveFromStartCommand: // cubic Bezier curve, first control point at the current point
                        controlX2 = path.Points[pointIndex++];
                        controlY2 = path.Points[pointIndex++];
                        curvePoints[4] = path.Points[pointIndex++];
                        curvePoints[5] = path.Points[pointIndex++];
                        matrix.TransformPoint(ref controlX2, ref controlY2);
                        matrix.TransformPoint(ref curvePoints[4], ref curvePoints[5]);
                        DiskTable startCurve = new DiskTable(x1, y1, x1, y1, controlX2, controlY2, curvePoints[4], curvePoints[5], this.approximationScale, options);
                        this.AddCurve(startCurve);
                        x1 = curvePoints[4];
                        y1 = curvePoints[5];
                        break;
                    case CurveToEndCommand: // cubic Bezier curve, second control point at the end point
                        controlX1 = path.Points[pointIndex++];
                        controlY1 = path.Points[pointIndex++];
                        curvePoints[4] = path.Points[pointIndex++];
                        curvePoints[5] = path.Points[pointIndex++];
                        matrix.TransformPoint(ref controlX1, ref controlY1);
                        matrix.TransformPoint(ref curvePoints[4], ref curvePoints[5]);
                        DiskTable endCurve = new DiskTable(x1, y1, controlX1, controlY1, curvePoints[4], curvePoints[5], curvePoints[4], curvePoints[5], this.approximationScale, options);
                        this.AddCurve(endCurve);
                        x1 = curvePoints[4];
                        y1 = curvePoints[5];
                        break;
                    case CloseCommand: // close figure
                        this.ShowServer();
                        break;
                }
            }

            // closePath adds a close marker after the last operator even when the path ends with
            // its own close operator; ShowServer decides through DriveScope.ClearWindow whether a
            // node is added.
            if (closePath)
            {
                this.ShowServer();
            }
        }

        /// <summary>
        /// Same walk and point counts as DisableAction, but points go into the nodes and curves
        /// untransformed.
        /// </summary>
        internal void ConnectSymbol(GraphicPath path, bool closePath, ResourceOptions options)
        {

            double[] curvePoints = new double[6];
            double x1;
            double y1;
            double controlX2;
            double controlY2;
            double controlX1;
            double controlY1;
            int pointIndex = path.PointsStart;

            x1 = 0;
            y1 = 0;

            for (int i = path.OperatorsStart; i < path.OperatorsStart + path.OperatorsCount; i++)
            {
                switch (path.Operators[i])
                {
                    case MoveToCommand: // move 
                        x1 = path.Points[pointIndex++];
                        y1 = path.Points[pointIndex++];
                        this.SplitConfig(x1, y1);
                        break;
                    case LineToCommand: // line
                        x1 = path.Points[pointIndex++];
                        y1 = path.Points[pointIndex++];
                        this.AddPane(x1, y1);
                        break;
                    case CurveToCommand: // cubic Bezier curve
                        controlX1 = path.Points[pointIndex++];
                        controlY1 = path.Points[pointIndex++];
                        controlX2 = path.Points[pointIndex++];
                        controlY2 = path.Points[pointIndex++];
                        curvePoints[4] = path.Points[pointIndex++];
                        curvePoints[5] = path.Points[pointIndex++];
                        DiskTable cubicCurve = new DiskTable(x1, y1, controlX1, controlY1, controlX2, controlY2, curvePoints[4], curvePoints[5], this.approximationScale, options);
                        this.AddCurve(cubicCurve);
                        x1 = curvePoints[4];
                        y1 = curvePoints[5];
                        break;
                    case CurveFromStartCommand: // cubic Bezier curve, first control point at the current point
                        controlX2 = path.Points[pointIndex++];
                        controlY2 = path.Points[pointIndex++];
                        curvePoints[4] = path.Points[pointIndex++];
                        curvePoints[5] = path.Points[pointIndex++];
                        DiskTable startCurve = new DiskTable(x1, y1, x1, y1, controlX2, controlY2, curvePoints[4], curvePoints[5], this.approximationScale, options);
                        this.AddCurve(startCurve);
                        x1 = curvePoints[4];
                        y1 = curvePoints[5];
                        break;
                    case CurveToEndCommand: // cubic Bezier curve, second control point at the end point
                        controlX1 = path.Points[pointIndex++];
                        controlY1 = path.Points[pointIndex++];
                        curvePoints[4] = path.Points[pointIndex++];
                        curvePoints[5] = path.Points[pointIndex++];
                        DiskTable endCurve = new DiskTable(x1, y1, controlX1, controlY1, curvePoints[4], curvePoints[5], curvePoints[4], curvePoints[5], this.approximationScale, options);
                        this.AddCurve(endCurve);
                        x1 = curvePoints[4];
                        y1 = curvePoints[5];
                        break;
                    case CloseCommand: // close figure
                        this.ShowServer();
                        break;
                }
            }

            if (closePath)
            {
                this.ShowServer();
            }
        }
    }
}
