/*
 * Turns path descriptions into flat lists of typed vertices. ControlToken approximates one cubic
 * Bézier curve by recursive midpoint subdivision and hands out the resulting points through a read
 * cursor. ProcessStream walks a GraphicPath's operator and coordinate arrays and records move and
 * line vertices directly. It feeds each curve through a ControlToken and appends that curve's
 * points as line vertices, either through a matrix or as given. RegistryScope holds the integer
 * vertex type codes and the bit tests on them, and each test first strips the 128 bit that marks
 * points produced by subdivision. PageQueue and TextFileContext are the vertex records kept by
 * ProcessStream and ControlToken, each with its own field order.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace SeldaZo
{
    /// <summary>
    /// Holds the flattened points of one cubic curve; the constructor flattens at once, so a reader
    /// can start reading without calling anything else first.
    /// </summary>
    internal class ControlToken
    {
        /// <summary>
        /// A cross product at or below this counts as zero, so that control point is treated as
        /// lying on the chord.
        /// </summary>
        private const double CollinearEpsilon = 1.0000000031710769e-30;

        /// <summary>
        /// Factor for the flatness test, compared as d² ≤ tolerance × chord², so 0.25 accepts a
        /// control point up to 0.5 scaled units from the chord.
        /// </summary>
        private double distanceTolerance;

        /// <summary>
        /// Limit for the summed second differences, used only when both control points lie on the
        /// chord.
        /// </summary>
        private double flatnessLimit;

        /// <summary>
        /// Read cursor for OpenCondition and AllocateDialog; at 0 the next read returns the start
        /// point.
        /// </summary>
        private int readIndex;

        /// <summary>
        /// Both end points carry flag 0, while points produced by subdivision carry
        /// RegistryScope.fontPosition.
        /// </summary>
        private List<TextFileContext> points;

        private ToolboxLoader pointFactory;

        internal ControlToken(double x0, double y0, double x1, double y1, double x2, double y2, double x3, double y3, double scale, ToolboxLoader factory)
        {
            this.points = new List<TextFileContext>();
            this.pointFactory = factory;
            Flatten(x0, y0, x1, y1, x2, y2, x3, y3, scale);
        }

        /// <summary>
        /// Empties the point list and rewinds, so every read afterwards returns 0.
        /// </summary>
        internal void FindXmlFile()
        {
            points.Clear();
            readIndex = 0;
        }

        /// <summary>
        /// Tolerances apply to the scaled coordinates, so a larger scale yields more points. With
        /// scale 4, a control point 0.2 page units off the chord sits 0.8 scaled units away,
        /// exceeds the 0.5 limit and forces another split. At scale 1 the same point would be
        /// accepted.
        /// </summary>
        private void Flatten(double x0, double y0, double x1, double y1, double x2, double y2, double x3, double y3, double scale)
        {
            this.points.Clear();
            this.distanceTolerance = 0.25;
            this.flatnessLimit = 4.0;
            CopyFunction(x0 * scale, y0 * scale, x1 * scale, y1 * scale, x2 * scale, y2 * scale, x3 * scale, y3 * scale);
            // Points are divided back to page units for any nonzero scale. With a scale of 0 they
            // stay in scaled units.
            if (scale != 0.0)
            {
                var index = 0;
                while (index < this.points.Count)
                {
                    this.points[index].nextValues /= scale;
                    this.points[index].messageSet /= scale;
                    index++;
                }
            }
            // Rewinds so that the first read after construction returns the start point.
            this.readIndex = 0;
        }

        /// <summary>
        /// Rewinds without discarding points, so the same curve can be read again;
        /// ProcessStream.UpdateClient calls it before each read loop.
        /// </summary>
        internal void ExtractFunction()
        {
            readIndex = 0;
        }

        /// <summary>
        /// Returns 0 once the points are used up, 1 for the first point (a move) and 2 for every
        /// later point (a line). It writes x and y only when it returns a point.
        /// </summary>
        internal int OpenCondition(ref double x, ref double y)
        {
            if (readIndex >= points.Count)
            {
                return 0;
            }
            var point = points[readIndex++];
            x = point.nextValues;
            y = point.messageSet;
            if (readIndex != 1)
            {
                return 2;
            }
            return 1;
        }

        /// <summary>
        /// Works like OpenCondition but also hands out the point's stored flag: 0 at the curve's
        /// ends and 128 for subdivision points.
        /// </summary>
        internal int AllocateDialog(ref double x, ref double y, ref int flags)
        {
            if (readIndex >= points.Count)
            {
                return 0;
            }
            var point = points[readIndex++];
            x = point.nextValues;
            y = point.messageSet;
            flags = point.lineCount;
            if (readIndex != 1)
            {
                return 2;
            }
            return 1;
        }

        internal int ExtractPane()
        {
            return points.Count;
        }

        /// <summary>
        /// Points are added in curve order: the start point, then the subdivision points (first
        /// half before second half), then the end point. A curve that is already flat at level 0
        /// yields exactly three points.
        /// </summary>
        internal void CopyFunction(double x0, double y0, double x1, double y1, double x2, double y2, double x3, double y3)
        {
            this.points.Add(pointFactory.IncreaseConfig(x0, y0, 0));
            RemoveClient(x0, y0, x1, y1, x2, y2, x3, y3, 0);
            this.points.Add(pointFactory.IncreaseConfig(x3, y3, 0));
        }

        /// <summary>
        /// Splits the curve at t = 0.5 by de Casteljau's method. x01, x12 and x23 are edge
        /// midpoints, x012 and x123 are the second level, and x0123 is the curve point at t = 0.5.
        /// d1 and d2 are each control point's cross product against the chord from the start to the
        /// end, equal to its distance from the chord times the chord length.
        /// </summary>
        internal void RemoveClient(double x0, double y0, double x1, double y1, double x2, double y2, double x3, double y3, int level)
        {
            // Pieces that reach depth 13 return without adding any point, which caps the
            // recursion.
            if (level > 12)
            {
                return;
            }
            var x01 = (x0 + x1) * 0.5;
            var y01 = (y0 + y1) * 0.5;
            var x12 = (x1 + x2) * 0.5;
            var y12 = (y1 + y2) * 0.5;
            var x23 = (x2 + x3) * 0.5;
            var y23 = (y2 + y3) * 0.5;
            var x012 = (x01 + x12) * 0.5;
            var y012 = (y01 + y12) * 0.5;
            var x123 = (x12 + x23) * 0.5;
            var y123 = (y12 + y23) * 0.5;
            var x0123 = (x012 + x123) * 0.5;
            var y0123 = (y012 + y123) * 0.5;
            var dx = x3 - x0;
            var dy = y3 - y0;
            var d1 = Math.Abs((x1 - x3) * dy - (y1 - y3) * dx);
            var d2 = Math.Abs((x2 - x3) * dy - (y2 - y3) * dx);
            // The index is 2 when only the first control point is off the chord, 1 when only the
            // second is, and 3 when both are. It is 0 when neither is, which includes a
            // zero-length chord, because dx = dy = 0 makes both cross products zero.
            switch ((d1 <= CollinearEpsilon ? 0 : 2) + ((d2 <= CollinearEpsilon) ? 0 : 1))
            {
                case 0:
                    // With all four points on the chord, curvature is measured as the Manhattan
                    // size of both second differences. For example, (0,0),(1,0),(2,0),(3,0) gives
                    // 0, is accepted and adds (1.5, 0).
                    if (Math.Abs(x0 + x2 - x1 - x1) + Math.Abs(y0 + y2 - y1 - y1) + Math.Abs(x1 + x3 - x2 - x2) + Math.Abs(y1 + y3 - y2 - y2) <= this.flatnessLimit)
                    {
                        this.points.Add(pointFactory.IncreaseConfig(x0123, y0123, RegistryScope.fontPosition));
                        return;
                    }
                    break;
                case 1:
                    // The piece is accepted when the second control point lies within 0.5 of the
                    // chord; it is then represented by the midpoint of the two control points.
                    if (d2 * d2 <= distanceTolerance * (dx * dx + dy * dy))
                    {
                        this.points.Add(pointFactory.IncreaseConfig(x12, y12, RegistryScope.fontPosition));
                        return;
                    }
                    break;
                case 2:
                    if (d1 * d1 <= distanceTolerance * (dx * dx + dy * dy))
                    {
                        this.points.Add(pointFactory.IncreaseConfig(x12, y12, RegistryScope.fontPosition));
                        return;
                    }
                    break;
                case 3:
                    // When both control points are off the chord, their summed distances must stay
                    // within 0.5.
                    if ((d1 + d2) * (d1 + d2) <= distanceTolerance * (dx * dx + dy * dy))
                    {
                        this.points.Add(pointFactory.IncreaseConfig(x12, y12, RegistryScope.fontPosition));
                        return;
                    }
                    break;
            }
            // The left half is recursed before the right half, so points are appended in order
            // along the curve.
            RemoveClient(x0, y0, x01, y01, x012, y012, x0123, y0123, level + 1);
            RemoveClient(x0123, y0123, x123, y123, x23, y23, x3, y3, level + 1);
        }
    }

    /// <summary>
    /// Vertex type codes and predicates on them. The low four bits hold the command (0 stop, 1
    /// move, 2 line, 15 paired with 64 for the closing vertex that ProcessStream appends), 16 and
    /// 32 are extra flag bits, and 128 marks a subdivision point.
    /// </summary>
    internal class RegistryScope
    {
        internal const int nextValues = 0;

        internal const int messageSet = 1;

        internal const int lineCount = 2;

        internal const int optionsToken = 3;

        internal const int nameInstance = 4;

        internal const int windowInstance = 15;

        internal const int parentName = 15;

        internal const int windowCache = 0;

        internal const int nextId = 16;

        internal const int lastValues = 32;

        internal const int handlerSet = 64;

        internal const int fontPosition = 128;

        /// <summary>
        /// 240 covers bits 16, 32, 64 and 128 together.
        /// </summary>
        internal const int nextContainer = 240;

        /// <summary>
        /// True only for codes 1 through 14 once bit 128 is cleared; 0, 15 and any value carrying
        /// bit 16, 32 or 64 fail. ProcessStream uses this to decide whether a closing vertex is
        /// still needed.
        /// </summary>
        internal static bool RemoveClient(int flags)
        {
            // -129 is ~128, which removes the subdivision flag so flattened points compare like
            // plain vertices; every predicate here starts with the same step.
            flags &= -129;
            if (flags >= messageSet)
            {
                return flags < windowInstance;
            }
            return false;
        }

        /// <summary>
        /// Same as RemoveClient but the range starts at 2, so a move (1) is excluded.
        /// </summary>
        internal static bool OrderToolbar(int flags)
        {
            flags &= -129;
            if (flags >= lineCount)
            {
                return flags < windowInstance;
            }
            return false;
        }

        internal static bool BatchBuildFunction(int flags)
        {
            flags &= -129;
            return flags == nextValues;
        }

        internal static bool IncreaseDevice(int flags)
        {
            flags &= -129;
            return flags == messageSet;
        }

        internal static bool ClearView(int flags)
        {
            flags &= -129;
            return flags == lineCount;
        }

        /// <summary>
        /// True for 3 or 4 and nothing else.
        /// </summary>
        internal static bool DisposeServer(int flags)
        {
            flags &= -129;
            if (flags != optionsToken)
            {
                return flags == nameInstance;
            }
            return true;
        }

        internal static bool AllocateAssembly(int flags)
        {
            flags &= -129;
            return flags == optionsToken;
        }

        internal static bool DeployCommand(int flags)
        {
            flags &= -129;
            return flags == nameInstance;
        }

        /// <summary>
        /// Tests only the low four bits, so both 15 and 79 (the closing vertex) match.
        /// </summary>
        internal static bool UpdateClient(int flags)
        {
            flags &= -129;
            return (flags & 0xF) == 15;
        }

        /// <summary>
        /// -49 is ~48, so bits 16 and 32 are ignored: 79, 95, 111 and 127 all match, which is the
        /// closing vertex 64 | 15 with any mix of those two bits.
        /// </summary>
        internal static bool NavigateFunction(int flags)
        {
            flags &= -129;
            return (flags & -49) == 79;
        }

        /// <summary>
        /// True for a stop (0), a move (1) or any value whose low four bits are 15.
        /// </summary>
        internal static bool EnableCondition(int flags)
        {
            flags &= -129;
            if (!BatchBuildFunction(flags) && !IncreaseDevice(flags))
            {
                return UpdateClient(flags);
            }
            return true;
        }

        internal static bool PrintIcon(int flags)
        {
            flags &= -129;
            return (flags & lastValues) != 0;
        }

        internal static bool UpdateMethod(int flags)
        {
            flags &= -129;
            return (flags & nextId) != 0;
        }

        internal static bool SelectToolbar(int flags)
        {
            flags &= -129;
            // 0x30 tests bits 16 and 32 together.
            return (flags & 0x30) != 0;
        }

        internal static bool CloneDrive(int flags)
        {
            flags &= -129;
            return (flags & handlerSet) != 0;
        }

        internal static int JoinPackage(int flags)
        {
            flags &= -129;
            return flags & handlerSet;
        }

        /// <summary>
        /// Clears bits 16 and 32 (and 128), keeping the command and bit 64.
        /// </summary>
        internal static int DeployWindow(int flags)
        {
            flags &= -129;
            return flags & -49;
        }

        internal static int ReduceMenu(int flags)
        {
            flags &= -129;
            return flags & 0x30;
        }

        /// <summary>
        /// Replaces bits 16 and 32 with extraFlags; for example, (2 | 16, 32) gives 34.
        /// </summary>
        internal static int CloseActivity(int flags, int extraFlags)
        {
            flags &= -129;
            return DeployWindow(flags) | extraFlags;
        }
    }

    /// <summary>
    /// A growable vertex list with a read cursor. It stores PageQueue records made by pointFactory
    /// and overrides Dialog's reading members.
    /// </summary>
    internal class ProcessStream : Dialog
    {
        private ActionSite pointFactory;

        /// <summary>
        /// Passed to each ControlToken, so curve tolerance follows the output scale.
        /// </summary>
        private double scale;

        /// <summary>
        /// Vertices in the order they were added; the field is internal, so other code in the
        /// assembly reads it directly.
        /// </summary>
        internal List<PageQueue> nextId;

        private int readIndex;

        internal ProcessStream(double scale, ActionSite factory)
        {
            nextId = new List<PageQueue>();
            this.scale = scale;
            pointFactory = factory;
        }

        /// <summary>
        /// PageQueue keeps the type in nextValues, x in messageSet and y in lineCount, unlike
        /// TextFileContext.
        /// </summary>
        private int ReadPoint(int index, ref double x, ref double y)
        {
            x = nextId[index].messageSet;
            y = nextId[index].lineCount;
            return nextId[index].nextValues;
        }

        private int GetPointType(int index)
        {
            return nextId[index].nextValues;
        }

        /// <summary>
        /// Returns 128 for vertices that came from curve subdivision, otherwise 0.
        /// </summary>
        private int GetPointFlag(int index)
        {
            return nextId[index].nextValues & RegistryScope.fontPosition;
        }

        /// <summary>
        /// Clears the vertices and sets a new scale but leaves readIndex unchanged, so readers
        /// rewind with AllocateDialog(0).
        /// </summary>
        internal void BatchBuildFunction(double scale)
        {
            nextId.Clear();
            this.scale = scale;
        }

        /// <summary>
        /// Reads vertices in order and returns 0 after the last one, leaving x and y untouched.
        /// </summary>
        internal override int ExtractPane(ref double x, ref double y)
        {
            if (readIndex >= nextId.Count)
            {
                return 0;
            }
            return ReadPoint(readIndex++, ref x, ref y);
        }

        /// <summary>
        /// Reads the second-to-last vertex, or returns 0 with x and y untouched when there are
        /// fewer than two vertices.
        /// </summary>
        internal int IncreaseDevice(ref double x, ref double y)
        {
            if (nextId.Count > 1)
            {
                return ReadPoint(nextId.Count - 2, ref x, ref y);
            }
            return 0;
        }

        internal int ClearView(ref double x, ref double y)
        {
            if (nextId.Count > 0)
            {
                return ReadPoint(nextId.Count - 1, ref x, ref y);
            }
            return 0;
        }

        /// <summary>
        /// Appends one vertex; the two wrappers below add type 1 (move) and type 2 (line).
        /// </summary>
        internal void DisposeServer(double x, double y, int type)
        {
            nextId.Add(pointFactory.IncreaseConfig(x, y, type));
        }

        internal void AllocateAssembly(double x, double y)
        {
            DisposeServer(x, y, 1);
        }

        internal void DeployCommand(double x, double y)
        {
            DisposeServer(x, y, 2);
        }

        internal override void AllocateDialog(int index)
        {
            readIndex = index;
        }

        /// <summary>
        /// Reads the curve from its start. The curve reports its first point as a move, which
        /// becomes a line when joinToPath is set and vertices already exist, so the curve continues
        /// the current subpath. Each point keeps its curve flag: after a move to (0,0), a curve
        /// from (0,0) adds (0,0) as 2, its subdivision points as 130 and its end point as 2.
        /// </summary>
        private void UpdateClient(ControlToken curve, int options = 0, bool joinToPath = true)
        {
            var x = 0.0;
            var y = 0.0;
            var flags = 0;
            curve.ExtractFunction();
            int type;
            // A curve returns only 0, 1 or 2, so the loop stops at the 0 that follows its last
            // point.
            while (!RegistryScope.BatchBuildFunction(type = curve.AllocateDialog(ref x, ref y, ref flags)))
            {
                if (RegistryScope.IncreaseDevice(type) && joinToPath && nextId.Count > 0)
                {
                    type = RegistryScope.lineCount | flags;
                }
                DisposeServer(x, y, type | flags);
            }
        }

        /// <summary>
        /// Appends the closing vertex 79 at (0,0) only when the last vertex is a command from 1 to
        /// 14. An empty list, or one that already ends with 79, gets nothing, so consecutive closes
        /// add a single vertex.
        /// </summary>
        internal void NavigateFunction()
        {
            if (nextId.Count > 0 && RegistryScope.RemoveClient(GetPointType(nextId.Count - 1)))
            {
                DisposeServer(0.0, 0.0, RegistryScope.handlerSet | RegistryScope.windowInstance);
            }
        }

        /// <summary>
        /// Operators are 0 move, 1 line, 2 cubic curve, 3 curve whose first control point is the
        /// current point, 4 curve whose second control point equals its end point, and 5 close.
        /// Each consumes its coordinate pairs from Points in order, starting at PointsStart, and
        /// unknown codes consume nothing. Every point is transformed by matrix first, so currentX
        /// and currentY already hold transformed coordinates when they start the next curve.
        /// </summary>
        internal void EnableCondition(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Graphics.PdfMatrix matrix, bool close, ToolboxLoader factory)
        {
            var currentX = 0.0;
            var currentY = 0.0;
            var pointIndex = path.PointsStart;
            var operatorIndex = path.OperatorsStart;
            for (; operatorIndex < path.OperatorsStart + path.OperatorsCount; operatorIndex++)
            {
                switch (path.Operators[operatorIndex])
                {
                    case 0:
                        currentX = path.Points[pointIndex++];
                        currentY = path.Points[pointIndex++];
                        matrix.TransformPoint(ref currentX, ref currentY);
                        AllocateAssembly(currentX, currentY);
                        break;
                    case 1:
                        {
                            currentX = path.Points[pointIndex++];
                            currentY = path.Points[pointIndex++];
                            matrix.TransformPoint(ref currentX, ref currentY);
                            DeployCommand(currentX, currentY);
                            break;
                        }
                    case 2:
                        {
                            var cp1X = path.Points[pointIndex++];
                            var cp1Y = path.Points[pointIndex++];
                            var cp2X = path.Points[pointIndex++];
                            var cp2Y = path.Points[pointIndex++];
                            var endX = path.Points[pointIndex++];
                            var endY = path.Points[pointIndex++];
                            matrix.TransformPoint(ref cp1X, ref cp1Y);
                            matrix.TransformPoint(ref cp2X, ref cp2Y);
                            matrix.TransformPoint(ref endX, ref endY);
                            var curve = new ControlToken(currentX, currentY, cp1X, cp1Y, cp2X, cp2Y, endX, endY, scale, factory);
                            UpdateClient(curve);
                            currentX = endX;
                            currentY = endY;
                            break;
                        }
                    case 3:
                        {
                            var cp2X = path.Points[pointIndex++];
                            var cp2Y = path.Points[pointIndex++];
                            var endX = path.Points[pointIndex++];
                            var endY = path.Points[pointIndex++];
                            matrix.TransformPoint(ref cp2X, ref cp2Y);
                            matrix.TransformPoint(ref endX, ref endY);
                            var curve = new ControlToken(currentX, currentY, currentX, currentY, cp2X, cp2Y, endX, endY, scale, factory);
                            UpdateClient(curve);
                            currentX = endX;
                            currentY = endY;
                            break;
                        }
                    case 4:
                        {
                            var cp1X = path.Points[pointIndex++];
                            var cp1Y = path.Points[pointIndex++];
                            var endX = path.Points[pointIndex++];
                            var endY = path.Points[pointIndex++];
                            matrix.TransformPoint(ref cp1X, ref cp1Y);
                            matrix.TransformPoint(ref endX, ref endY);
                            var curve = new ControlToken(currentX, currentY, cp1X, cp1Y, endX, endY, endX, endY, scale, factory);
                            UpdateClient(curve);
                            currentX = endX;
                            currentY = endY;
                            break;
                        }
                    case 5:
                        NavigateFunction();
                        break;
                }
            }
            // A requested final close is skipped when the path already ended with one, because
            // NavigateFunction checks the last vertex.
            if (close)
            {
                NavigateFunction();
            }
        }

        /// <summary>
        /// Walks the path the same way as EnableCondition but without a matrix, so coordinates are
        /// stored as given.
        /// </summary>
        internal void PrintIcon(MivaFen.Rendering.Core.GraphicPath path, bool close, ToolboxLoader factory)
        {
            var currentX = 0.0;
            var currentY = 0.0;
            var pointIndex = path.PointsStart;
            for (var i = path.OperatorsStart; i < path.OperatorsStart + path.OperatorsCount; i++)
            {
                switch (path.Operators[i])
                {
                    case 0:
                        currentX = path.Points[pointIndex++];
                        currentY = path.Points[pointIndex++];
                        AllocateAssembly(currentX, currentY);
                        break;
                    case 1:
                        currentX = path.Points[pointIndex++];
                        currentY = path.Points[pointIndex++];
                        DeployCommand(currentX, currentY);
                        break;
                    case 2:
                        {
                            var cp1X = path.Points[pointIndex++];
                            var cp1Y = path.Points[pointIndex++];
                            var cp2X = path.Points[pointIndex++];
                            var cp2Y = path.Points[pointIndex++];
                            var endX = path.Points[pointIndex++];
                            var endY = path.Points[pointIndex++];
                            var curve = new ControlToken(currentX, currentY, cp1X, cp1Y, cp2X, cp2Y, endX, endY, scale, factory);
                            UpdateClient(curve);
                            currentX = endX;
                            currentY = endY;
                            break;
                        }
                    case 3:
                        {
                            var cp2X = path.Points[pointIndex++];
                            var cp2Y = path.Points[pointIndex++];
                            var endX = path.Points[pointIndex++];
                            var endY = path.Points[pointIndex++];
                            var curve = new ControlToken(currentX, currentY, currentX, currentY, cp2X, cp2Y, endX, endY, scale, factory);
                            UpdateClient(curve);
                            currentX = endX;
                            currentY = endY;
                            break;
                        }
                    case 4:
                        {
                            var cp1X = path.Points[pointIndex++];
                            var cp1Y = path.Points[pointIndex++];
                            var endX = path.Points[pointIndex++];
                            var endY = path.Points[pointIndex++];
                            var curve = new ControlToken(currentX, currentY, cp1X, cp1Y, endX, endY, endX, endY, scale, factory);
                            UpdateClient(curve);
                            currentX = endX;
                            currentY = endY;
                            break;
                        }
                    case 5:
                        NavigateFunction();
                        break;
                }
            }
            if (close)
            {
                NavigateFunction();
            }
        }
    }

    /// <summary>
    /// Vertex record kept by ProcessStream: the type first, then x and y.
    /// </summary>
    internal class PageQueue
    {
        internal int nextValues;

        internal double messageSet;

        internal double lineCount;

        internal PageQueue optionsToken;

        internal PageQueue(double x, double y, int type)
        {
            this.nextValues = type;
            this.messageSet = x;
            this.lineCount = y;
        }
    }

    /// <summary>
    /// Point record kept by ControlToken: x and y first, then the flag.
    /// </summary>
    internal class TextFileContext
    {
        internal double nextValues;

        internal double messageSet;

        internal int lineCount;

        internal TextFileContext optionsToken;

        internal TextFileContext(double x, double y, int flags)
        {
            this.nextValues = x;
            this.messageSet = y;
            this.lineCount = flags;
        }
    }
}
