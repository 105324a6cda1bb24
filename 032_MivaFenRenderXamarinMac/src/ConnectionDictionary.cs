/*
 * Collects a flattened vertex list from a GraphicPath and replays it one vertex at a time.
 * DisableMethod and SplitTeltanex walk the path's operators and store moves and lines directly.
 * Each curve goes to one shared BookmarkStack, and AddCurve copies that stack's output in as
 * further vertices; Close operators go through RegisterMethod. The ServerEditor factory builds
 * every stored vertex. Reading uses a cursor: SelectPage sets the index, and each ProcessMemory
 * call returns the next vertex's command and coordinates until the list runs out.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ConnectionDictionary : AspectEventArgs
    {
        /// <summary>
        /// Vertices in insertion order; each holds a command code and an x, y pair.
        /// </summary>
        internal List<PathLayout> parentId = new List<PathLayout>();
        /// <summary>
        /// Read cursor for ProcessMemory; only SelectPage sets it to a chosen index.
        /// </summary>
        int position;
        /// <summary>
        /// One curve approximator reused for every curve segment, so AddCurve must drain it before
        /// the next FreeAssistant call re-initialises it.
        /// </summary>
        BookmarkStack curve;
        ServerEditor nodeFactory;
        /// <summary>
        /// Passed to every FreeAssistant call; ClearMenuItem lets a caller change it between paths.
        /// </summary>
        double approximationScale;

        internal ConnectionDictionary(double scale, ServerEditor factory)
        {
            this.approximationScale = scale;
            this.nodeFactory = factory;
            this.curve = new BookmarkStack(0, 0, 0, 0, 0, 0, 0, 0, scale, null);
        }

        /// <summary>
        /// Copies the stored coordinates into x and y and returns the vertex's command; index must
        /// lie within the list.
        /// </summary>
        private int GetPoint(int index, ref double x, ref double y)
        {
            x = parentId[index].wrapperEnabled;
            y = parentId[index].timerList;
            return parentId[index].dataAvailable;
        }

        private int GetCommand(int index)
        {
            return parentId[index].dataAvailable;
        }

        /// <summary>
        /// The read cursor is left as it was; SelectPage is what moves it.
        /// </summary>
        internal void ClearMenuItem(double scale)
        {
            parentId.Clear();
            approximationScale = scale;
        }

        /// <summary>
        /// Returns 0 once the cursor passes the last vertex. Example: with three vertices and the
        /// cursor at 0, three calls return their commands and the fourth returns 0.
        /// </summary>
        internal override int ProcessMemory(ref double x, ref double y)
        {
            if (position >= parentId.Count)
                return 0; // end of path

            return GetPoint(position++, ref x, ref y);
        }

        internal void ExitToolbox(double x, double y, int command)
        {
            parentId.Add(nodeFactory.LoadTextFile(x, y, command));
        }

        /// <summary>
        /// Stores a vertex with command 1; Move operators use this.
        /// </summary>
        internal void LoadMenu(double x, double y)
        {
            ExitToolbox(x, y, 1);
        }

        /// <summary>
        /// Stores a vertex with command 2; Line operators use this.
        /// </summary>
        internal void AllocateTemplate(double x, double y)
        {
            ExitToolbox(x, y, 2);
        }

        internal override void SelectPage(int index)
        {
            position = index;
        }

        /// <summary>
        /// Rewinds the source, then copies each vertex it yields until OutlineInfo.PublishTreeNode
        /// accepts the returned command. The data bits returned with each command are ORed into the
        /// stored code.
        /// </summary>
        void AddCurve(BookmarkStack source, int flags = 0, bool closeSubpaths = true)
        {
            double x = 0;
            double y = 0;
            int command;
            int data = 0;

            source.ExtractDisk();

            while (!OutlineInfo.PublishTreeNode(command = source.AttachNetwork(ref x, ref y, ref data)))
            {
                // When the list already holds vertices, a command that OutlineInfo.ClearMenuItem
                // accepts is re-coded to 2. The curve's first vertex then gets the same code a
                // Line operator stores. On an empty list the original command is kept.
                if (OutlineInfo.ClearMenuItem(command) && closeSubpaths)
                {
                    if (parentId.Count > 0)
                        command = 2 | data;
                }

                ExitToolbox(x, y, command | data);
            }
        }

        /// <summary>
        /// Appends a vertex at (0, 0) with code 79, but only when the list is non-empty and its
        /// last command passes OutlineInfo.ExtractReference; Close operators and the close flag
        /// both end up here.
        /// </summary>
        internal void RegisterMethod()
        {
            if (parentId.Count > 0)
            {
                if (OutlineInfo.ExtractReference(GetCommand(parentId.Count - 1)))
                    ExitToolbox(0, 0, 79);
            }
        }

        /// <summary>
        /// Each operator consumes a fixed number of doubles from Points, read in order from
        /// PointsStart: Move and Line take 2, Cubic takes 6, Quadric and Arc take 4, and Close
        /// takes none; other operator values consume none. Every point is mapped through matrix
        /// before use, so startX and startY, the current point fed to each curve, are already in
        /// mapped space.
        /// </summary>
        internal void DisableMethod(GraphicPath path, MivaFen.Graphics.PdfMatrix matrix, bool close, PageTree context)
        {
            double startX = 0;
            double startY = 0;
            double cx1, cy1, cx2, cy2, ex, ey;
            var pointIndex = path.PointsStart;
            var operatorIndex = path.OperatorsStart;

            while (operatorIndex < path.OperatorsStart + path.OperatorsCount)
            {
                switch (path.Operators[operatorIndex])
                {
                    case (byte)PathOperator.Move:
                        startX =  path.Points[pointIndex++];
                        startY =  path.Points[pointIndex++];
                        matrix.TransformPoint(ref startX, ref startY); // map now
                        LoadMenu(startX, startY);
                        break;
                    case (byte)PathOperator.Line:
                        startX =  path.Points[pointIndex++];
                        startY =  path.Points[pointIndex++];
                        matrix.TransformPoint(ref startX, ref startY); // map now
                        AllocateTemplate(startX, startY);
                        break;
                    case (byte)PathOperator.Cubic:
                        cx1 =  path.Points[pointIndex++];
                        cy1 =  path.Points[pointIndex++];
                        cx2 =  path.Points[pointIndex++];
                        cy2 =  path.Points[pointIndex++];
                        ex =  path.Points[pointIndex++];
                        ey =  path.Points[pointIndex++];
                        matrix.TransformPoint(ref cx1, ref cy1); // map now
                        matrix.TransformPoint(ref cx2, ref cy2);
                        matrix.TransformPoint(ref ex, ref ey);
                        curve.FreeAssistant(startX, startY, cx1, cy1, cx2, cy2, ex, ey, approximationScale, context);
                        AddCurve(curve, 0);
                        // The curve's end becomes the start point of the next segment.
                        startX = ex;
                        startY = ey;
                        break;
                    // A quadratic segment is passed with the current point repeated as the first
                    // control point, so the approximator receives start, start, control, end.
                    case (byte)PathOperator.Quadric:
                        cx2 =  path.Points[pointIndex++];
                        cy2 =  path.Points[pointIndex++];
                        ex =  path.Points[pointIndex++];
                        ey =  path.Points[pointIndex++];
                        matrix.TransformPoint(ref cx2, ref cy2);
                        matrix.TransformPoint(ref ex, ref ey);
                        curve.FreeAssistant(startX, startY, startX, startY, cx2, cy2, ex, ey, approximationScale, context);
                        AddCurve(curve, 0);
                        startX = ex;
                        startY = ey;
                        break;
                    // An arc is passed as start, its single control point, and then the end point
                    // twice.
                    case (byte)PathOperator.Arc:
                        cx1 =  path.Points[pointIndex++];
                        cy1 =  path.Points[pointIndex++];
                        ex =  path.Points[pointIndex++];
                        ey =  path.Points[pointIndex++];
                        matrix.TransformPoint(ref cx1, ref cy1);
                        matrix.TransformPoint(ref ex, ref ey);
                        curve.FreeAssistant(startX, startY, cx1, cy1, ex, ey, ex, ey, approximationScale, context);
                        AddCurve(curve, 0);
                        startX = ex;
                        startY = ey;
                        break;
                    case (byte)PathOperator.Close:
                        RegisterMethod();
                        break;
                }
                operatorIndex++;
            }
            // With close set, RegisterMethod runs once more after the last operator, even right
            // after a Close operator; RegisterMethod decides whether anything is appended.
            if (close)
                RegisterMethod();
        }

        /// <summary>
        /// Same walk as DisableMethod but without a matrix: point values are stored and handed to
        /// the approximator exactly as they appear in Points.
        /// </summary>
        internal void SplitTeltanex(GraphicPath path, bool close, PageTree context)
        {
            double startX = 0;
            double startY = 0;
            double cx1, cy1, cx2, cy2, ex, ey;
            var pointIndex = path.PointsStart;
            var operatorIndex = path.OperatorsStart;

            while (operatorIndex < path.OperatorsStart + path.OperatorsCount)
            {
                switch (path.Operators[operatorIndex])
                {
                    case (byte)PathOperator.Move:
                        startX =  path.Points[pointIndex++];
                        startY =  path.Points[pointIndex++];
                        LoadMenu(startX, startY);
                        break;
                    case (byte)PathOperator.Line:
                        startX =  path.Points[pointIndex++];
                        startY =  path.Points[pointIndex++];
                        AllocateTemplate(startX, startY);
                        break;
                    case (byte)PathOperator.Cubic:
                        cx1 =  path.Points[pointIndex++];
                        cy1 =  path.Points[pointIndex++];
                        cx2 =  path.Points[pointIndex++];
                        cy2 =  path.Points[pointIndex++];
                        ex =  path.Points[pointIndex++];
                        ey =  path.Points[pointIndex++];
                        curve.FreeAssistant(startX, startY, cx1, cy1, cx2, cy2, ex, ey, approximationScale, context);
                        AddCurve(curve, 0);
                        startX = ex;
                        startY = ey;
                        break;
                    case (byte)PathOperator.Quadric:
                        cx2 =  path.Points[pointIndex++];
                        cy2 =  path.Points[pointIndex++];
                        ex =  path.Points[pointIndex++];
                        ey =  path.Points[pointIndex++];
                        curve.FreeAssistant(startX, startY, startX, startY, cx2, cy2, ex, ey, approximationScale, context);
                        AddCurve(curve, 0);
                        startX = ex;
                        startY = ey;
                        break;
                    case (byte)PathOperator.Arc:
                        cx1 =  path.Points[pointIndex++];
                        cy1 =  path.Points[pointIndex++];
                        ex =  path.Points[pointIndex++];
                        ey =  path.Points[pointIndex++];
                        curve.FreeAssistant(startX, startY, cx1, cy1, ex, ey, ex, ey, approximationScale, context);
                        AddCurve(curve, 0);
                        startX = ex;
                        startY = ey;
                        break;
                    case (byte)PathOperator.Close:
                        RegisterMethod();
                        break;
                }
                operatorIndex++;
            }
            if (close)
                RegisterMethod();
        }
    }
}
