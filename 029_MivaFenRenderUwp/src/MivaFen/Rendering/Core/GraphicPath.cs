/*
 * Stores a vector path as two parallel flat arrays: x,y coordinate doubles, and one opcode byte
 * per segment that uses the next OperatorPointCounts coordinates in order. A start index and a
 * count mark each array's live range. Constructors copy a range, wrap the caller's arrays, or copy
 * whole arrays. Helpers compute bounds, transform coordinates through a PdfMatrix, print the path
 * as text, and test whether the path is the axis-aligned rectangle that FromRectangle produces.
 * ExtensibleGraphicPath derives from it and overrides Append and ClosePath.
 */
#pragma warning disable 1591

namespace MivaFen.Rendering.Core
{
    using System;
    using System.ComponentModel;
    using System.Text;
    using SD = System.Diagnostics;
    using MivaFen.Graphics;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GraphicPath
    {
        /// <summary>
        /// Size of a double in bytes, needed because Buffer.BlockCopy works in byte offsets.
        /// </summary>
        internal const int BytesPerCoordinate = 8;
        /// <summary>
        /// Indexed by opcode 0–5; an opcode outside that range makes ToString throw.
        /// </summary>
        internal static char[] OperatorNames = new char[] { 'm', 'l', 'c', 'v', 'y', 'h' };
        /// <summary>
        /// Coordinates used per opcode, with x and y counted separately.
        /// </summary>
        internal static int[] OperatorPointCounts = new int[] { 2, 2, 6, 4, 4, 0 };
        protected byte[] operators;
        protected int operatorsStart;
        protected int operatorsCount;
        protected double[] points;
        protected int pointsStart;
        protected int pointsCount;

        /// <summary>
        /// Leaves both arrays null for a subclass to allocate.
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

        /// <summary>
        /// Copies only the given live ranges into exact-size arrays, so both start indices stay 0
        /// and the copy shares nothing with the source.
        /// </summary>
        internal GraphicPath(double[] sourcePoints, int sourcePointsStart, int sourcePointsCount, byte[] sourceOperators, int sourceOperatorsStart,
                             int sourceOperatorsCount)
        {
            points = new double[sourcePointsCount];
            pointsCount = sourcePointsCount;
            Buffer.BlockCopy(sourcePoints, sourcePointsStart * BytesPerCoordinate, points, 0, sourcePointsCount * BytesPerCoordinate);
            operators = new byte[sourceOperatorsCount];
            operatorsCount = sourceOperatorsCount;
            Buffer.BlockCopy(sourceOperators, sourceOperatorsStart, operators, 0, sourceOperatorsCount);
        }

        /// <summary>
        /// Wraps the caller's arrays without copying and treats every element as live, so later
        /// writes on either side are seen by both.
        /// </summary>
        internal GraphicPath(double[] sourcePoints, byte[] sourceOperators)
        {
            points = sourcePoints;
            pointsCount = sourcePoints.Length;
            pointsStart = 0;
            operators = sourceOperators;
            operatorsCount = sourceOperators.Length;
            operatorsStart = 0;
        }

        /// <summary>
        /// Copies the source's whole arrays, not just its live range, and treats every element of
        /// the copies as live.
        /// </summary>
        internal GraphicPath(GraphicPath source)
        {
            points = new double[source.Points.Length];
            pointsCount = points.Length;
            Buffer.BlockCopy(source.Points, 0, points, 0, source.Points.Length * BytesPerCoordinate);
            operators = new byte[source.Operators.Length];
            operatorsCount = operators.Length;
            Buffer.BlockCopy(source.Operators, 0, operators, 0, source.Operators.Length);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] Operators => operators;

        public int OperatorsStart => operatorsStart;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int OperatorsCount => operatorsCount;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] Points => points;

        public int PointsStart => pointsStart;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int PointsCount => pointsCount;

        /// <summary>
        /// Scans every pair in the live range. With no coordinates, the sentinels 999999 and
        /// -999999 come back unchanged, so min is greater than max.
        /// </summary>
        internal void GetBounds(ref double minX, ref double minY, ref double maxX, ref double maxY)
        {
            minX = 999999; minY = 999999; maxX = -999999; maxY = -999999;

            for (int i = pointsStart; i < pointsStart + pointsCount; i += 2)
            {
                if (points[i] < minX)
                    minX = points[i];
                if (points[i] > maxX)
                    maxX = points[i];
                if (points[i + 1] < minY)
                    minY = points[i + 1];
                if (points[i + 1] > maxY)
                    maxY = points[i + 1];
            }
        }

        /// <summary>
        /// Reallocates both arrays on each call and copies the other path's live range after this
        /// path's current array contents.
        /// </summary>
        internal virtual void Append(GraphicPath path)
        {
            double[] newPoints = new double[points.Length + path.PointsCount];
            Buffer.BlockCopy(points, 0, newPoints, 0, points.Length * BytesPerCoordinate);
            Buffer.BlockCopy(path.Points, path.PointsStart * BytesPerCoordinate, newPoints, points.Length * BytesPerCoordinate, path.PointsCount * BytesPerCoordinate);
            points = newPoints;
            byte[] newOperators = new byte[operators.Length + path.Operators.Length];
            Buffer.BlockCopy(operators, 0, newOperators, 0, operators.Length);
            Buffer.BlockCopy(path.Operators, path.OperatorsStart, newOperators, operators.Length, path.OperatorsCount);
            operators = newOperators;
        }

        /// <summary>
        /// Does nothing here; ExtensibleGraphicPath and RectanglePath override it.
        /// </summary>
        internal virtual void ClosePath()
        { }

        internal void Transform(PdfMatrix matrix)
        {
            Transform(matrix, 0);
        }

        /// <summary>
        /// pointOffset counts coordinates, not pairs: 2 leaves the first point out of the range
        /// passed to matrix.TransformPoints.
        /// </summary>
        internal void Transform(PdfMatrix matrix, int pointOffset)
        {
            matrix.TransformPoints(points, pointsStart + pointOffset, pointsCount - pointOffset);
        }

        /// <summary>
        /// Returns {minX, minY, maxX, maxY} only for a MOVE_TO followed by exactly three
        /// axis-parallel LINE_TOs and an accepted closing step; anything else gives null. Example:
        /// FromRectangle({0,0,10,5}) yields m(0,0) l(10,0) l(10,5) l(0,5) h. The last point (0,5)
        /// shares x with the start, so the result is {0,0,10,5}.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] AsRectangle()
        {
            double minX = 999999;
            double minY = 999999;
            double maxX = -999999;
            double maxY = -999999;

            // The path must start with a MOVE_TO.
            if (operators.Length == 0 || operators[operatorsStart] != 0)
            {
                return null;
            }

            int pointIndex = pointsStart;
            double x = points[pointIndex++];
            double y = points[pointIndex++];
            if (x < minX)
                minX = x;
            if (y < minY)
                minY = y;
            if (x > maxX)
                maxX = x;
            if (y > maxY)
                maxY = y;

            double startX = x;
            double startY = y;
            double nextX = 0;
            double nextY = 0;
            int edges = 0;

            int opIndex = operatorsStart + 1;
            while (opIndex < operatorsStart + operatorsCount)
            {
                // Before three edges are found, any opcode other than LINE_TO rejects the path.
                if (operators[opIndex] != 1)
                {
                    return null;
                }

                nextX = points[pointIndex];
                nextY = points[pointIndex + 1];
                if (nextX < minX)
                    minX = nextX;
                if (nextY < minY)
                    minY = nextY;
                if (nextX > maxX)
                    maxX = nextX;
                if (nextY > maxY)
                    maxY = nextY;

                // Each edge must change exactly one coordinate. (0,0)→(5,0) passes, while a
                // zero-length or diagonal step rejects the path.
                if ((x == nextX && y != nextY) || (x != nextX && y == nextY))
                {
                    x = nextX;
                    y = nextY;
                    edges++;
                }
                else
                {
                    return null;
                }

                pointIndex += 2;
                opIndex++;

                // The fourth side is checked after the loop, not here.
                if (edges == 3)
                    break;
            }

            if (edges != 3)
            {
                return null;
            }

            // Three edges with nothing after them leave the shape open, so it is rejected.
            if (opIndex == operatorsStart + operatorsCount)
            {
                return null;
            }

            bool closed = false;
            // With a CLOSE_PATH, the implied edge back to the start must also be axis-parallel.
            // Only these tails are accepted: close; close close; close move; close move close.
            if (operators[opIndex] == 5)
            {
                if ((x == startX && y != startY) || (x != startX && y == startY))
                {
                    bool isLast = opIndex + 1 == operatorsStart + operatorsCount;
                    bool closeTwice = false;
                    bool moveAfter = false;
                    bool moveClose = false;

                    if (!isLast)
                    {
                        closeTwice = operators[opIndex + 1] == 5 && opIndex + 2 == operatorsStart + operatorsCount;
                        moveAfter = operators[opIndex + 1] == 0 && opIndex + 2 == operatorsStart + operatorsCount;
                        if (opIndex + 2 < operatorsStart + operatorsCount)
                        {
                            moveClose = operators[opIndex + 1] == 0 && operators[opIndex + 2] == 5 && opIndex + 3 == operatorsStart + operatorsCount;
                        }
                    }

                    closed = isLast | closeTwice | moveAfter | moveClose;
                }
            }
            else if (operators[opIndex] == 1)
            {
                // An explicit fourth LINE_TO must land exactly on the start, optionally followed
                // by one CLOSE_PATH. That point equals the start, which is already in the bounds.
                if (points[pointIndex] == startX && points[pointIndex + 1] == startY)
                {
                    if (opIndex + 1 == operatorsStart + operatorsCount || (operators[opIndex + 1] == 5 && opIndex + 2 == operatorsStart + operatorsCount))
                    {
                        closed = true;
                    }
                }
            }

            if (!closed)
            {
                return null;
            }

            return new double[] { minX, minY, maxX, maxY };
        }

        /// <summary>
        /// rect is {x0, y0, x1, y1}. The corners go (x0,y0), (x1,y0), (x1,y1), (x0,y1), then the
        /// path is closed; the new arrays are wrapped, not copied.
        /// </summary>
        internal static GraphicPath FromRectangle(double[] rect)
        {
            return new GraphicPath(new double[] { rect[0], rect[1], rect[2], rect[1], rect[2], rect[3], rect[0], rect[3] }, new byte[] { 0, 1, 1, 1, 5 });
        }

        /// <summary>
        /// Writes each segment as its coordinates followed by the opcode letter, with up to six
        /// decimals. Example: "0 0 m 10 0 l h ".
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            int pointIndex = pointsStart;
            int count = 0;
            for (int opIndex = operatorsStart; opIndex < operatorsStart + operatorsCount; opIndex++)
            {
                count = OperatorPointCounts[operators[opIndex]];
                for (; count > 0; count--)
                {
                    builder.AppendFormat("{0:0.######} ", points[pointIndex++]);
                }
                builder.AppendFormat("{0} ", OperatorNames[operators[opIndex]]);
            }
            return builder.ToString();
        }
    }
}
