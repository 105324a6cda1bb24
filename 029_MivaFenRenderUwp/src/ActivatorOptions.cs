/*
 * Turns a linked list of path items into a flat list of vertices and serves them back one at a
 * time through the DisposePage iterator. Each vertex holds an x, a y and an integer command. A
 * move or a line becomes one vertex. A curve item is wrapped in a DomainToken built with the
 * approximation scale and toolbox, and every point it yields is appended. CloseCommand applies a
 * PdfMatrix to each point first, while DetachToolbox stores points as given. SearchActivator
 * empties the list and sets a new scale so the same instance can be filled again.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Uwp
{
    internal class ActivatorOptions : NodeTree
    {
        /// <summary>
        /// Command codes matched against each path item's ItemCommand in the switch statements, and
        /// stored with the vertices those items produce.
        /// </summary>
        private const int MoveToCommand = 1;
        private const int LineToCommand = 2;
        private const int CubicCurveCommand = 3;
        private const int CurveFromCurrentPointCommand = 4;
        private const int CurveToEndPointCommand = 5;
        private const int ClosePathCommand = 6;
        /// <summary>
        /// Command stored with the vertex appended by AddPane, whose coordinates are always (0, 0).
        /// </summary>
        private const int EndPolygonCloseCommand = 79;
        private const int HighFlagMask = 128;

        /// <summary>
        /// Builds the vertex object for each appended point; BatchBuildOutline is the only place it
        /// is called.
        /// </summary>
        private readonly FunctionStream _vertexFactory;
        /// <summary>
        /// Passed to every DomainToken built for a curve; set by the constructor and replaced by
        /// SearchActivator.
        /// </summary>
        private double _approximationScale;
        /// <summary>
        /// Vertices in the order they were appended; the iterator and the last-vertex readers index
        /// into this list.
        /// </summary>
        internal List<IconSet> categoryAvailable;
        /// <summary>
        /// Index of the next vertex DisposePage returns; only DisposePage and RegisterWindow change
        /// it, so clearing the list leaves it where it was.
        /// </summary>
        private int _iteratorIndex;

        internal ActivatorOptions(double approximationScale, FunctionStream vertexFactory)
        {
            categoryAvailable = new List<IconSet>();

            _approximationScale = approximationScale;
            _vertexFactory = vertexFactory;
        }

        /// <summary>
        /// Copies the vertex's coordinates into x and y and returns its stored command; there is no
        /// range check here, so callers test the count first.
        /// </summary>
        private int ReadVertex(int index, ref double x, ref double y)
        {
            x = categoryAvailable[index].childFilter;
            y = categoryAvailable[index].addressDisposed;

            return categoryAvailable[index].uriDisposed;
        }

        private int GetCommand(int index)
        {
            return categoryAvailable[index].uriDisposed;
        }

        /// <summary>
        /// Keeps only the bit with value 128 of the vertex's command, so the result is either 0 or
        /// 128.
        /// </summary>
        private int GetHighFlag(int index)
        {
            return categoryAvailable[index].uriDisposed & HighFlagMask;
        }

        /// <summary>
        /// Empties the vertex list and replaces the scale used for later curves; the iterator index
        /// is not reset, so reading from the start again takes RegisterWindow(0).
        /// </summary>
        internal void SearchActivator(double approximationScale)
        {
            categoryAvailable.Clear();
            _approximationScale = approximationScale;
        }

        /// <summary>
        /// Returns the next vertex's command, writes its coordinates and advances; once the index
        /// reaches the count it returns 0 and leaves x and y unchanged. Example: with three
        /// vertices after RegisterWindow(0), four calls return the three commands and then 0.
        /// </summary>
        internal override int DisposePage(ref double x, ref double y)
        {
            if (_iteratorIndex >= categoryAvailable.Count)
            {
                return 0;
            }
            else
            {
                return
                    ReadVertex(_iteratorIndex++, ref x, ref y);
            }
        }

        /// <summary>
        /// Reads the second-to-last vertex; with fewer than two vertices it returns 0 and x and y
        /// keep their values.
        /// </summary>
        internal int DisconnectStream(ref double x, ref double y)
        {
            if (categoryAvailable.Count > 1)
            {
                return ReadVertex(categoryAvailable.Count - 2, ref x, ref y);
            }

            return 0;
        }

        /// <summary>
        /// Reads the last vertex, or returns 0 with x and y untouched when the list is empty.
        /// </summary>
        internal int DetachForm(ref double x, ref double y)
        {
            if (categoryAvailable.Count > 0)
            {
                return ReadVertex(categoryAvailable.Count - 1, ref x, ref y);
            }

            return 0;
        }

        /// <summary>
        /// Every vertex goes through here, so the factory receives each point with its final
        /// command value.
        /// </summary>
        internal void BatchBuildOutline(double x, double y, int command)
        {
            categoryAvailable.Add(_vertexFactory.DeleteSelection(x, y, command));
        }

        internal void IncreaseStub(double x, double y)
        {
            BatchBuildOutline(x, y, MoveToCommand);
        }

        internal void DisconnectBuilder(double x, double y)
        {
            BatchBuildOutline(x, y, LineToCommand);
        }

        /// <summary>
        /// Sets where DisposePage reads next; an index at or past the count makes the next read
        /// return 0.
        /// </summary>
        internal override void RegisterWindow(int index)
        {
            _iteratorIndex = index;
        }

        /// <summary>
        /// Pulls points from the curve until DeviceSettings.SearchActivator accepts the returned
        /// command, appending each point with its flags OR-ed into the command. SplitDeployment is
        /// called on the curve before the first RegisterWindow call.
        /// </summary>
        private void AppendCurve(DomainToken curve, int pathId = 0, bool solidPath = true)
        {
            double x = 0;
            double y = 0;
            int command;
            int flags = 0;

            curve.SplitDeployment();

            while (!DeviceSettings.SearchActivator(command =
                curve.RegisterWindow(ref x, ref y, ref flags)))
            {
                // When DeviceSettings.DisconnectStream accepts the command, solidPath is true and
                // vertices already exist, the point is stored as a line-to instead of with its own
                // command.
                if (DeviceSettings.DisconnectStream(command) && solidPath && categoryAvailable.Count > 0)
                {
                    command = LineToCommand | flags;
                }

                BatchBuildOutline(x, y, command | flags);
            }
        }

        /// <summary>
        /// Appends the (0, 0) close vertex only when the list is non-empty and
        /// DeviceSettings.CopyRegistry accepts the last vertex's command; otherwise it adds
        /// nothing.
        /// </summary>
        internal void AddPane()
        {
            if (categoryAvailable.Count > 0)
            {
                if (DeviceSettings.CopyRegistry(GetCommand(categoryAvailable.Count - 1)))
                {
                    BatchBuildOutline(0, 0, EndPolygonCloseCommand);
                }
            }
        }

        /// <summary>
        /// Walks the items from pathItem through Next and transforms every point by matrix before
        /// storing it. currentX and currentY hold the last transformed end point, and each curve
        /// starts from it; before any move they are (0, 0). Item commands outside 1 to 6 are
        /// skipped. A ClosePathCommand item calls AddPane, and so does the end of the walk when
        /// closePath is true.
        /// </summary>
        internal void CloseCommand(Rendering.Core.GraphicPathItem pathItem, Graphics.PdfMatrix matrix, bool closePath, ToolboxTable toolbox)
        {
            double currentX = 0;
            double currentY = 0;

            while (pathItem != null)
            {
                switch ((int)pathItem.ItemCommand)
                {
                    case MoveToCommand:

                        {
                            currentX = pathItem.Points[0];
                            currentY = pathItem.Points[1];
                            // Transformed in place, so the current point kept for later curves is
                            // in the same space as the stored vertex.
                            matrix.TransformPoint(ref currentX, ref currentY);
                            IncreaseStub(currentX, currentY);
                        }

                        break;

                    case LineToCommand:

                        {
                            currentX = pathItem.Points[0];
                            currentY = pathItem.Points[1];
                            matrix.TransformPoint(ref currentX, ref currentY);
                            DisconnectBuilder(currentX, currentY);
                        }

                        break;

                    case CubicCurveCommand:

                        {
                            double controlX1 = pathItem.Points[0];
                            double controlY1 = pathItem.Points[1];
                            double controlX2 = pathItem.Points[2];
                            double controlY2 = pathItem.Points[3];
                            double endX = pathItem.Points[4];
                            double endY = pathItem.Points[5];

                            matrix.TransformPoint(ref controlX1, ref controlY1);
                            matrix.TransformPoint(ref controlX2, ref controlY2);
                            matrix.TransformPoint(ref endX, ref endY);

                            // The current point was transformed when it was set, so all four
                            // points given to the curve are in the same space.
                            DomainToken curve = new DomainToken(currentX, currentY, controlX1, controlY1, controlX2, controlY2, endX, endY, _approximationScale, toolbox);
                            AppendCurve(curve);

                            currentX = endX;
                            currentY = endY;
                        }

                        break;

                    case CurveFromCurrentPointCommand:

                        {
                            // Short form with one control point given: the first control point is
                            // the current point. Example with an identity matrix: from (0, 0),
                            // points (10, 20, 30, 40) give the curve (0, 0), (0, 0), (10, 20),
                            // (30, 40).
                            double controlX2 = pathItem.Points[0];
                            double controlY2 = pathItem.Points[1];
                            double endX = pathItem.Points[2];
                            double endY = pathItem.Points[3];

                            matrix.TransformPoint(ref controlX2, ref controlY2);
                            matrix.TransformPoint(ref endX, ref endY);

                            DomainToken curve = new DomainToken(currentX, currentY, currentX, currentY, controlX2, controlY2, endX, endY, _approximationScale, toolbox);
                            AppendCurve(curve);

                            currentX = endX;
                            currentY = endY;
                        }

                        break;

                    case CurveToEndPointCommand:

                        {
                            // The other short form: the second control point equals the end point,
                            // so the curve gets current, (x1, y1), end, end.
                            double controlX1 = pathItem.Points[0];
                            double controlY1 = pathItem.Points[1];
                            double endX = pathItem.Points[2];
                            double endY = pathItem.Points[3];

                            matrix.TransformPoint(ref controlX1, ref controlY1);
                            matrix.TransformPoint(ref endX, ref endY);

                            DomainToken curve = new DomainToken(currentX, currentY, controlX1, controlY1, endX, endY, endX, endY, _approximationScale, toolbox);
                            AppendCurve(curve);

                            currentX = endX;
                            currentY = endY;
                        }

                        break;

                    case ClosePathCommand:
                        AddPane();
                        break;
                }

                pathItem = pathItem.Next;
            }

            if (closePath)
            {
                AddPane();
            }
        }

        /// <summary>
        /// Same walk and same vertices as CloseCommand but with no matrix, so coordinates are
        /// stored exactly as the items hold them.
        /// </summary>
        internal void DetachToolbox(Rendering.Core.GraphicPathItem pathItem, bool closePath, ToolboxTable toolbox)
        {
            double currentX = 0;
            double currentY = 0;

            while (pathItem != null)
            {
                switch ((int)pathItem.ItemCommand)
                {
                    case MoveToCommand:

                        {
                            currentX = pathItem.Points[0];
                            currentY = pathItem.Points[1];
                            IncreaseStub(currentX, currentY);
                        }

                        break;

                    case LineToCommand:

                        {
                            currentX = pathItem.Points[0];
                            currentY = pathItem.Points[1];
                            DisconnectBuilder(currentX, currentY);
                        }

                        break;

                    case CubicCurveCommand:

                        {
                            double controlX1 = pathItem.Points[0];
                            double controlY1 = pathItem.Points[1];
                            double controlX2 = pathItem.Points[2];
                            double controlY2 = pathItem.Points[3];
                            double endX = pathItem.Points[4];
                            double endY = pathItem.Points[5];

                            DomainToken curve = new DomainToken(currentX, currentY, controlX1, controlY1, controlX2, controlY2, endX, endY, _approximationScale, toolbox);
                            AppendCurve(curve);

                            currentX = endX;
                            currentY = endY;
                        }

                        break;

                    case CurveFromCurrentPointCommand:

                        {
                            double controlX2 = pathItem.Points[0];
                            double controlY2 = pathItem.Points[1];
                            double endX = pathItem.Points[2];
                            double endY = pathItem.Points[3];

                            DomainToken curve = new DomainToken(currentX, currentY, currentX, currentY, controlX2, controlY2, endX, endY, _approximationScale, toolbox);
                            AppendCurve(curve);

                            currentX = endX;
                            currentY = endY;
                        }

                        break;

                    case CurveToEndPointCommand:

                        {
                            double controlX1 = pathItem.Points[0];
                            double controlY1 = pathItem.Points[1];
                            double endX = pathItem.Points[2];
                            double endY = pathItem.Points[3];

                            DomainToken curve = new DomainToken(currentX, currentY, controlX1, controlY1, endX, endY, endX, endY, _approximationScale, toolbox);
                            AppendCurve(curve);

                            currentX = endX;
                            currentY = endY;
                        }

                        break;

                    case ClosePathCommand:

                        AddPane();
                        break;
                }

                pathItem = pathItem.Next;
            }

            if (closePath)
            {
                AddPane();
            }
        }
    }
}
