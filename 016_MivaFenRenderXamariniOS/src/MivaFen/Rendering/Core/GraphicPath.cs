/*
 * Holds a path as two parallel arrays: operator codes and interleaved x,y doubles, each read
 * through a start index and a count, so a window inside a larger buffer can serve as a path.
 * OperatorPointCounts gives how many doubles each code consumes, which keeps code that walks both
 * arrays together, such as ToString and ExtensibleGraphicPath, in step. Besides constructors that
 * copy or wrap arrays, it computes coordinate bounds, transforms points through a PdfMatrix,
 * recognises closed axis-aligned rectangles in AsRectangle and builds one in FromRectangle.
 * ExtensibleGraphicPath derives from it and overrides Append and ClosePath.
 */
using System;
using System.Text;
using System.ComponentModel;
using MivaFen.Render.Xamarin.iOS;

namespace MivaFen.Rendering.Core
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GraphicPath
    {
        /// <summary>
        /// Size of one double in bytes; Buffer.BlockCopy takes byte offsets, which is why point
        /// indices are multiplied by 8 throughout.
        /// </summary>
        internal const int BytesPerCoordinate = 1 << 3;

        /// <summary>
        /// The live operators run from operatorsStart for operatorsCount entries; slots outside
        /// that range are not part of the path.
        /// </summary>
        protected byte[] operators;

        protected int operatorsStart;

        protected int operatorsCount;

        /// <summary>
        /// Coordinates are stored as x then y, so a point pair starts at an even distance from
        /// pointsStart, and pointsCount counts doubles, not pairs.
        /// </summary>
        protected double[] points;

        protected int pointsStart;

        protected int pointsCount;

        /// <summary>
        /// Leaves both arrays null; members that index the arrays need them assigned first.
        /// </summary>
        internal GraphicPath()
        {
            points = null;
            pointsCount = 0;
            pointsStart = 0;
            operators = null;
            operatorsCount = 0;
            operatorsStart = 0;
        }

        internal GraphicPath(double[] sourcePoints, int pointsOffset, int pointCount, byte[] sourceOperators, int operatorsOffset, int operatorCount)
        {
            points = new double[pointCount];
            pointsCount = pointCount;
            // Only the requested range is copied, into new arrays of exact size; the start fields
            // keep their default of 0.
            Buffer.BlockCopy(sourcePoints, pointsOffset * 8, points, 0, pointCount * 8);
            operators = new byte[operatorCount];
            operatorsCount = operatorCount;
            Buffer.BlockCopy(sourceOperators, operatorsOffset, operators, 0, operatorCount);
        }

        /// <summary>
        /// Wraps the caller's arrays without copying, so later changes to them show in this path;
        /// every element counts as live.
        /// </summary>
        internal GraphicPath(double[] pathPoints, byte[] pathOperators)
        {
            points = pathPoints;
            pointsCount = pathPoints.Length;
            pointsStart = 0;
            operators = pathOperators;
            operatorsCount = pathOperators.Length;
            operatorsStart = 0;
        }

        /// <summary>
        /// Copies the source's entire arrays, from index 0 and for their full lengths, and treats
        /// every copied element as live.
        /// </summary>
        internal GraphicPath(GraphicPath source)
        {
            points = new double[source.Points.Length];
            pointsCount = points.Length;
            Buffer.BlockCopy(source.Points, 0, points, 0, source.Points.Length * 8);
            operators = new byte[source.Operators.Length];
            operatorsCount = operators.Length;
            Buffer.BlockCopy(source.Operators, 0, operators, 0, source.Operators.Length);
        }

        /// <summary>
        /// Letters indexed by operator code; they are PDF's path operator names for move, line, the
        /// three curve forms and close.
        /// </summary>
        internal static char[] OperatorNames = new char[] { 'm', 'l', 'c', 'v', 'y', 'h' };

        /// <summary>
        /// Doubles consumed by each operator code: 2 for a move or line, 6 for a full cubic, 4 for
        /// the v and y forms, 0 for close.
        /// </summary>
        internal static int[] OperatorPointCounts = new int[] { 2, 2, 6, 4, 4, 0 };

        /// <summary>
        /// The raw arrays are returned as they are; readers must use the matching Start and Count
        /// values to find the live part.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] Operators
        {
            get
            {
                return operators;
            }
        }

        public int OperatorsStart
        {
            get
            {
                return operatorsStart;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int OperatorsCount
        {
            get
            {
                return operatorsCount;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] Points
        {
            get
            {
                return points;
            }
        }

        public int PointsStart
        {
            get
            {
                return pointsStart;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int PointsCount
        {
            get
            {
                return pointsCount;
            }
        }

        internal void GetBounds(ref double minX, ref double minY, ref double maxX, ref double maxY)
        {
            // With no points, the outputs stay at these sentinels, leaving each minimum above its
            // maximum.
            minX = 999999;
            minY = 999999;
            maxX = -999999;
            maxY = -999999;
            // Steps over every stored pair, curve control points included, so the box can be
            // larger than the drawn curve.
            for (int index = pointsStart; index < pointsStart + pointsCount; index += 2)
            {
                if (points[index] < minX)
                {
                    minX = points[index];
                }

                if (points[index] > maxX)
                {
                    maxX = points[index];
                }

                if (points[index + 1] < minY)
                {
                    minY = points[index + 1];
                }

                if (points[index + 1] > maxY)
                {
                    maxY = points[index + 1];
                }
            }
        }

        /// <summary>
        /// Reallocates both arrays on every call, copying this path's whole arrays first and the
        /// source's live windows after them; each new count runs from the unchanged start index to
        /// the end of the combined data.
        /// </summary>
        internal virtual void Append(GraphicPath path)
        {
            double[] newPoints = new double[points.Length + path.PointsCount];
            Buffer.BlockCopy(points, 0, newPoints, 0, points.Length * 8);
            Buffer.BlockCopy(path.Points, path.PointsStart * 8, newPoints, points.Length * 8, path.PointsCount * 8);
            pointsCount = points.Length - pointsStart + path.PointsCount;
            points = newPoints;
            byte[] newOperators = new byte[operators.Length + path.Operators.Length];
            Buffer.BlockCopy(operators, 0, newOperators, 0, operators.Length);
            Buffer.BlockCopy(path.Operators, path.OperatorsStart, newOperators, operators.Length, path.OperatorsCount);
            operatorsCount = operators.Length - operatorsStart + path.OperatorsCount;
            operators = newOperators;
        }

        /// <summary>
        /// Does nothing here; only ExtensibleGraphicPath appends a close operator.
        /// </summary>
        internal virtual void ClosePath()
        {
        }

        internal void Transform(Graphics.PdfMatrix matrix)
        {
            Transform(matrix, 0);
        }

        /// <summary>
        /// startIndex is counted in doubles from pointsStart, so 2 skips the first point pair; the
        /// rest of the live window goes to the matrix.
        /// </summary>
        internal void Transform(Graphics.PdfMatrix matrix, int startIndex)
        {
            matrix.TransformPoints(points, pointsStart + startIndex, pointsCount - startIndex);
        }

        /// <summary>
        /// Returns [minX, minY, maxX, maxY] when the path is one closed axis-aligned rectangle, and
        /// null otherwise. It needs a move-to, then three line-tos, then either a close whose
        /// implied edge is axis-aligned or a fourth line-to back exactly to the start.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] AsRectangle()
        {
            double minX = 999999;
            double minY = 999999;
            double maxX = -999999;
            double maxY = -999999;
            if (operators.Length == 0 || operators[operatorsStart] != 0)
            {
                return null;
            }

            int pointIndex = pointsStart;
            double currentX = points[pointIndex++];
            double currentY = points[pointIndex++];
            if (currentX < minX)
            {
                minX = currentX;
            }

            if (currentY < minY)
            {
                minY = currentY;
            }

            if (currentX > maxX)
            {
                maxX = currentX;
            }

            if (currentY > maxY)
            {
                maxY = currentY;
            }

            double startX = currentX;
            double startY = currentY;
            double nextX = 0;
            double nextY = 0;
            int segmentCount = 0;
            int operatorIndex = operatorsStart + 1;
            while (operatorIndex < operatorsStart + operatorsCount)
            {
                if (operators[operatorIndex] != 1)
                {
                    return null;
                }

                nextX = points[pointIndex];
                nextY = points[pointIndex + 1];
                if (nextX < minX)
                {
                    minX = nextX;
                }

                if (nextY < minY)
                {
                    minY = nextY;
                }

                if (nextX > maxX)
                {
                    maxX = nextX;
                }

                if (nextY > maxY)
                {
                    maxY = nextY;
                }

                // Each side must change exactly one coordinate; a diagonal or zero-length segment
                // rejects the path.
                if ((currentX == nextX && currentY != nextY) || (currentX != nextX && currentY == nextY))
                {
                    currentX = nextX;
                    currentY = nextY;
                    segmentCount++;
                }
                else
                {
                    return null;
                }

                pointIndex += 2;
                operatorIndex++;
                if (segmentCount == 3)
                {
                    break;
                }
            }

            if (segmentCount != 3)
            {
                return null;
            }

            // Three sides ending the path without a closing step do not count as a rectangle.
            if (operatorIndex == operatorsStart + operatorsCount)
            {
                return null;
            }

            bool isClosed = false;
            if (operators[operatorIndex] == 5)
            {
                // The edge implied by the close must also be horizontal or vertical, from the
                // third corner back to the start.
                if ((currentX == startX && currentY != startY) || (currentX != startX && currentY == startY))
                {
                    // After the close, the path may end there or be followed by exactly one close,
                    // one move-to, or a move-to and a close; anything else leaves it unclosed.
                    bool endsAtClose = operatorIndex + 1 == operatorsStart + operatorsCount;
                    bool endsWithDoubleClose = false;
                    bool endsWithMoveTo = false;
                    bool endsWithMoveToClose = false;
                    if (!endsAtClose)
                    {
                        endsWithDoubleClose = operators[operatorIndex + 1] == 5 && operatorIndex + 2 == operatorsStart + operatorsCount;
                        endsWithMoveTo = operators[operatorIndex + 1] == 0 && operatorIndex + 2 == operatorsStart + operatorsCount;
                        if (operatorIndex + 2 < operatorsStart + operatorsCount)
                        {
                            endsWithMoveToClose = operators[operatorIndex + 1] == 0 && operators[operatorIndex + 2] == 5 && operatorIndex + 3 == operatorsStart + operatorsCount;
                        }
                    }

                    isClosed = (endsAtClose || endsWithDoubleClose || endsWithMoveTo || endsWithMoveToClose);
                }
            }
            else if (operators[operatorIndex] == 1 && points[pointIndex] == startX && points[pointIndex + 1] == startY)
            {
                // The fourth line must land exactly on the start point and may be followed only by
                // a single close.
                if (operatorIndex + 1 == operatorsStart + operatorsCount || (operators[operatorIndex + 1] == 5 && operatorIndex + 2 == operatorsStart + operatorsCount))
                {
                    isClosed = true;
                }
            }

            if (!isClosed)
            {
                return null;
            }

            return new double[]
            {
                minX,
                minY,
                maxX,
                maxY
            };
        }

        /// <summary>
        /// Expects [x0, y0, x1, y1] and emits the corners (x0,y0), (x1,y0), (x1,y1), (x0,y1) with a
        /// closing operator. AsRectangle on the result of [0,0,10,5] returns [0,0,10,5] again.
        /// </summary>
        internal static GraphicPath FromRectangle(double[] rectangle)
        {
            return new GraphicPath(new double[]
            {
                rectangle[0],
                rectangle[1],
                rectangle[2],
                rectangle[1],
                rectangle[2],
                rectangle[3],
                rectangle[0],
                rectangle[3]
            }, new byte[]
            {
                0,
                1,
                1,
                1,
                5
            });
        }

        /// <summary>
        /// Walks operators and points together, writing each operator's coordinates and then its
        /// letter. Both pieces are formatted with strings from ToolbarService.NavigateProcess.
        /// </summary>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            int pointIndex = pointsStart;
            int remainingPoints = 0;
            for (int operatorIndex = operatorsStart; operatorIndex < operatorsStart + operatorsCount; operatorIndex++)
            {
                // The operator's point count says how many doubles to consume, which keeps
                // pointIndex aligned with the next operator.
                remainingPoints = OperatorPointCounts[operators[operatorIndex]];
                while (remainingPoints > 0)
                {
                    stringBuilder.AppendFormat(ToolbarService.NavigateProcess(30837), points[pointIndex++]);
                    remainingPoints--;
                }

                stringBuilder.AppendFormat(ToolbarService.NavigateProcess(30864), OperatorNames[operators[operatorIndex]]);
            }

            return stringBuilder.ToString();
        }
    }
}
