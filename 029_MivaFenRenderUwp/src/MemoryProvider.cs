/*
 * Builds a list of path vertices from a graphic path and replays them through SelectLine.
 * GenerateServer and EnableXmlFile walk a path's operators and points, adding the point-only
 * operators directly and flattening curves through the shared curve object into AddCurve;
 * GenerateServer also maps every point through a matrix first. Each stored vertex is a ProjectInfo
 * node taken from the PluginTree pool, with x in lastData, y in colorInitialized and the command
 * in versionID. SelectBitmap sets the read position, and SelectLine returns one stored vertex per
 * call until the list runs out.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.Runtime.CompilerServices;
using In = MivaFen.Rendering.Core;
using MivaFen.Graphics;


namespace MivaFen.Render.Uwp
{
    class MemoryProvider : XmlFileLayout
    {
        /// <summary>
        /// Reused for every curve segment; ExtractResource reloads it with new points before each
        /// AddCurve call.
        /// </summary>
        RegistryToken curve;

        PluginTree vertexPool;

        double approximationScale;

        /// <summary>
        /// Stored vertices in the order they were added; the nodes belong to vertexPool, which
        /// hands the same node out again after it is rewound.
        /// </summary>
        internal List<ProjectInfo> variable;

        /// <summary>
        /// Read position for SelectLine; set by SelectBitmap and advanced by one for each returned
        /// vertex.
        /// </summary>
        int vertexIndex;

        internal MemoryProvider(double scale, PluginTree pool)
        {
            variable = new List<ProjectInfo>();

            approximationScale = scale;

            vertexPool = pool;

            // All points start at zero; only the scale is set here, and later ExtractResource
            // calls supply real coordinates.
            curve = new RegistryToken(0, 0, 0, 0, 0, 0, 0, 0, scale, null);
        }


        /// <summary>
        /// Callers must pass an index below variable.Count; SelectLine checks this before calling.
        /// </summary>
        int GetVertex(int index, ref double x, ref double y)
        {
            x = variable[index].lastData;

            y = variable[index].colorInitialized;

            return variable[index].versionID;
        }


        int GetCommand(int index)
        {
            return variable[index].versionID;
        }

        /// <summary>
        /// Empties the vertex list and sets the scale for later curves; vertexIndex and the pool
        /// are left as they are.
        /// </summary>
        internal void SortImage(double scale)
        {
            variable.Clear();

            approximationScale = scale;
        }

        internal override int SelectLine(ref double x, ref double y)
        {
            // Returns 0 once every stored vertex has been read, for example after 3 calls on a
            // 3-vertex list starting at index 0.
            if (vertexIndex >= variable.Count)
                return 0;

            return GetVertex(vertexIndex++, ref x, ref y);
        }

        internal void UncheckAssembly(double x, double y, int command)
        {
            // The pool returns a node, new or reused, already filled with x, y and the command.
            variable.Add(vertexPool.EnableClient(x, y, command));
        }

        internal void RebuildAssembly(double x, double y)
        {
            // RebuildAssembly stores the vertex with command 1 and ShowPlugin with command 2;
            // these are the values the path walkers use for the versionID and lastData operators.
            UncheckAssembly(x, y, 1);
        }

        internal void ShowPlugin(double x, double y)
        {
            UncheckAssembly(x, y, 2);
        }

        internal override void SelectBitmap(int pathId)
        {
            vertexIndex = pathId;
        }

        /// <summary>
        /// Calls Allocate on the source, then appends each vertex it yields, stopping at the first
        /// command ReduceComponent accepts. When join is set and the list is not empty, a command
        /// that SortImage accepts is replaced by colorInitialized combined with flags; flags are
        /// OR-ed into every stored command.
        /// </summary>
        void AddCurve(RegistryToken source, int pathId = 0, bool join = true)
        {
            double x = 0;
            double y = 0;

            int command;

            int flags = 0;

            source.Allocate();

            while (!ToolbarService.ReduceComponent(command = source.ClearStub(ref x, ref y, ref flags)))
            {
                if (ToolbarService.SortImage(command))
                {
                    if (join && (variable.Count > 0))
                        command = ToolbarService.colorInitialized | flags;
                }

                UncheckAssembly(x, y, command | flags);
            }
        }

        /// <summary>
        /// Does nothing on an empty list; otherwise, if BatchBuildDrive accepts the last stored
        /// command, appends a vertex at (0, 0) carrying firstOptions and addressInitialized.
        /// </summary>
        internal void BuildAction()
        {
            if (variable.Count > 0)
            {
                if (ToolbarService.BatchBuildDrive(GetCommand(variable.Count - 1)))
                    UncheckAssembly(0, 0, ToolbarService.firstOptions | ToolbarService.addressInitialized);
            }
        }

        /// <summary>
        /// x and y hold the current point, already transformed, which each curve uses as its start;
        /// operator 5 and unknown operators consume no points and leave it unchanged. pointIndex
        /// advances 2 doubles per versionID or lastData, 6 per colorInitialized and 4 per
        /// reasonHeader or currentData, so operators [versionID, lastData, colorInitialized] read
        /// 10 doubles from PointsStart.
        /// </summary>
        internal void GenerateServer(GraphicPath path, PdfMatrix matrix, bool closePath, ViewSet view)
        {
            double x = 0;
            double y = 0;

            int pointIndex = path.PointsStart;

            for (int i = path.OperatorsStart; i < path.OperatorsStart + path.OperatorsCount; i++)
            {
                switch (path.Operators[i])
                {
                    case ToolbarService.versionID:
                        {
                            x = path.Points[pointIndex++];
                            y = path.Points[pointIndex++];

                            matrix.TransformPoint(ref x, ref y);

                            RebuildAssembly(x, y);
                        }
                        break;

                    case ToolbarService.lastData:
                        {
                            x = path.Points[pointIndex++];
                            y = path.Points[pointIndex++];

                            matrix.TransformPoint(ref x, ref y);

                            ShowPlugin(x, y);
                        }
                        break;

                    case ToolbarService.colorInitialized:
                        {
                            double x1 = path.Points[pointIndex++];
                            double y1 = path.Points[pointIndex++];
                            double x2 = path.Points[pointIndex++];
                            double y2 = path.Points[pointIndex++];
                            double x3 = path.Points[pointIndex++];
                            double y3 = path.Points[pointIndex++];

                            matrix.TransformPoint(ref x1, ref y1);
                            matrix.TransformPoint(ref x2, ref y2);
                            matrix.TransformPoint(ref x3, ref y3);

                            curve.ExtractResource(x, y, x1, y1, x2, y2, x3, y3, approximationScale, view);
                            AddCurve(curve);

                            x = x3;
                            y = y3;
                        }
                        break;

                    case ToolbarService.reasonHeader:
                        {
                            double x2 = path.Points[pointIndex++];
                            double y2 = path.Points[pointIndex++];
                            double x3 = path.Points[pointIndex++];
                            double y3 = path.Points[pointIndex++];

                            matrix.TransformPoint(ref x2, ref y2);
                            matrix.TransformPoint(ref x3, ref y3);

                            // The current point is passed as the first control point as well as
                            // the start.
                            curve.ExtractResource(x, y, x, y, x2, y2, x3, y3, approximationScale, view);
                            AddCurve(curve);

                            x = x3;
                            y = y3;
                        }
                        break;

                    case ToolbarService.currentData:
                        {
                            double x1 = path.Points[pointIndex++];
                            double y1 = path.Points[pointIndex++];
                            double x3 = path.Points[pointIndex++];
                            double y3 = path.Points[pointIndex++];

                            matrix.TransformPoint(ref x1, ref y1);
                            matrix.TransformPoint(ref x3, ref y3);

                            // The end point is passed as the second control point as well.
                            curve.ExtractResource(x, y, x1, y1, x3, y3, x3, y3, approximationScale, view);
                            AddCurve(curve);

                            x = x3;
                            y = y3;
                        }
                        break;

                    case 5:
                        {
                            BuildAction();
                        }
                        break;
                }
            }

            // Runs BuildAction even if the path had no operator 5; BuildAction still checks the
            // last stored command before appending.
            if (closePath)
                BuildAction();
        }

        /// <summary>
        /// Same walk as GenerateServer, but points are stored as given, with no matrix applied.
        /// </summary>
        internal void EnableXmlFile(GraphicPath path, bool closePath, ViewSet view)
        {
            double x = 0;
            double y = 0;

            int pointIndex = path.PointsStart;

            for (int i = path.OperatorsStart; i < path.OperatorsStart + path.OperatorsCount; i++)
            {
                switch (path.Operators[i])
                {
                    case ToolbarService.versionID:
                        {
                            x = path.Points[pointIndex++];
                            y = path.Points[pointIndex++];

                            RebuildAssembly(x, y);
                        }
                        break;

                    case ToolbarService.lastData:
                        {
                            x = path.Points[pointIndex++];
                            y = path.Points[pointIndex++];

                            ShowPlugin(x, y);
                        }
                        break;

                    case ToolbarService.colorInitialized:
                        {
                            double x1 = path.Points[pointIndex++];
                            double y1 = path.Points[pointIndex++];
                            double x2 = path.Points[pointIndex++];
                            double y2 = path.Points[pointIndex++];
                            double x3 = path.Points[pointIndex++];
                            double y3 = path.Points[pointIndex++];

                            curve.ExtractResource(x, y, x1, y1, x2, y2, x3, y3, approximationScale, view);
                            AddCurve(curve);

                            x = x3;
                            y = y3;
                        }
                        break;

                    case ToolbarService.reasonHeader:
                        {
                            double x2 = path.Points[pointIndex++];
                            double y2 = path.Points[pointIndex++];
                            double x3 = path.Points[pointIndex++];
                            double y3 = path.Points[pointIndex++];

                            curve.ExtractResource(x, y, x, y, x2, y2, x3, y3, approximationScale, view);
                            AddCurve(curve);

                            x = x3;
                            y = y3;
                        }
                        break;

                    case ToolbarService.currentData:
                        {
                            double x1 = path.Points[pointIndex++];
                            double y1 = path.Points[pointIndex++];
                            double x3 = path.Points[pointIndex++];
                            double y3 = path.Points[pointIndex++];

                            curve.ExtractResource(x, y, x1, y1, x3, y3, x3, y3, approximationScale, view);
                            AddCurve(curve);

                            x = x3;
                            y = y3;
                        }
                        break;

                    case 5:
                        {
                            BuildAction();
                        }
                        break;
                }
            }

            if (closePath)
                BuildAction();
        }
    }
}
