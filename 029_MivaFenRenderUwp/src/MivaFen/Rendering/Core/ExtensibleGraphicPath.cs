/*
 * Builds a path step by step in the flat buffers inherited from GraphicPath: coordinate pairs go
 * in points and one opcode byte per segment goes in operators, and each buffer's live range is
 * marked by a start index and a count. Every append first calls EnsureCapacity, which grows a
 * buffer and moves its live range to index 0 when the tail would overflow. Relative and quadratic
 * methods compute absolute coordinates from the last stored pair, so they need an earlier point.
 * RemoveFirstOperator leaves free slots before the start, and PrependMoveTo uses them.
 * ToGraphicPath takes a snapshot of the live range.
 */
#pragma warning disable 1591

namespace MivaFen.Rendering.Core
{
    using System.ComponentModel;
    using SD = System.Diagnostics;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ExtensibleGraphicPath : GraphicPath
    {
        /// <summary>
        /// Opcode values index GraphicPath.OperatorPointCounts and OperatorNames. MOVE_TO and
        /// LINE_TO use 2 coordinates, C_CURVE_TO uses 6, V and Y curves use 4, and CLOSE_PATH uses
        /// none.
        /// </summary>
        public const byte MOVE_TO = 0;
        public const byte LINE_TO = 1;
        public const byte C_CURVE_TO = 2;
        public const byte V_CURVE_TO = 3;
        public const byte Y_CURVE_TO = 4;
        public const byte CLOSE_PATH = 5;
        /// <summary>
        /// The pending offset is set by SetMoveOffset, consumed by the next RelativeMoveTo only,
        /// and zeroed by Reset.
        /// </summary>
        private double offsetX = 0;
        private double offsetY = 0;

        public ExtensibleGraphicPath()
        {
            // Room for 8192 coordinate pairs and 16384 opcodes. Clear then seeds a MOVE_TO at
            // (0,0), so relative calls on a fresh path start from the origin.
            points = new double[8192 * 2];
            operators = new byte[8192 * 2];
            Clear();
        }

        /// <summary>
        /// Allocates exactly size slots in each buffer and leaves the path empty with no seed
        /// MOVE_TO, so a subclass can fill the buffers directly.
        /// </summary>
        protected ExtensibleGraphicPath(int size)
        {
            points = new double[size];
            pointsCount = 0;
            pointsStart = 0;
            operators = new byte[size];
            operatorsCount = 0;
            operatorsStart = 0;
            offsetX = offsetY = 0;
        }

        /// <summary>
        /// The seed MOVE_TO that this() writes is dropped by zeroing the counts, so the result
        /// holds only the appended path's segments.
        /// </summary>
        internal ExtensibleGraphicPath(GraphicPath path)
            : this()
        {
            pointsCount = 0;
            operatorsCount = 0;
            Append(path);
        }

        /// <summary>
        /// Reads the pair just before pointsCount. With fewer than 2 coordinates stored, the index
        /// is negative and the array access throws.
        /// </summary>
        private double LastX => points[pointsCount - 2];

        private double LastY => points[pointsCount - 1];

        /// <summary>
        /// Empties the path entirely with no seed operator, unlike Clear.
        /// </summary>
        internal void Reset()
        {
            offsetX = 0; offsetY = 0;
            pointsCount = 0;
            pointsStart = 0;
            operatorsCount = 0;
            operatorsStart = 0;
        }

        /// <summary>
        /// Seeds the path with one operator. For opcodes 0–5 it reserves that operator's
        /// coordinates as zeros; for example, MOVE_TO gives pointsCount 2 at (0,0).
        /// </summary>
        internal void Reset(byte initialOperator)
        {
            offsetX = 0; offsetY = 0;
            pointsCount = 0;
            pointsStart = 0;
            if (initialOperator <= 5)
            {
                pointsCount = GraphicPath.OperatorPointCounts[initialOperator];
                System.Array.Clear(points, 0, pointsCount);
            }
            operators[0] = initialOperator;
            operatorsCount = 1;
            operatorsStart = 0;
        }

        internal void Clear()
        {
            Reset(MOVE_TO);
        }

        /// <summary>
        /// Checks the room left after the live range. When it is too small, it allocates max(length
        /// + 8192, needed) doubles and copies the live range to index 0. Example: length 16384,
        /// start 0, count 16382, adding 6 needs 16388, so the new length is 24576. Operators grow
        /// in steps of 4096. When no growth is needed, a nonzero start is left in place.
        /// </summary>
        private void EnsureCapacity(int pointCount, int operatorCount)
        {
            if (pointsStart + pointsCount + pointCount > points.Length)
            {
                double[] newPoints = new double[System.Math.Max(points.Length + 8192, pointsCount + pointCount)];
                // Buffer.BlockCopy takes byte offsets, so coordinate indices are scaled by
                // BytesPerCoordinate.
                System.Buffer.BlockCopy(points, pointsStart * BytesPerCoordinate, newPoints, 0, pointsCount * BytesPerCoordinate);
                points = newPoints;
                pointsStart = 0;
            }

            if (operatorsStart + operatorsCount + operatorCount > operators.Length)
            {
                byte[] newOperators = new byte[System.Math.Max(operators.Length + 4096, operatorsCount + operatorCount)];
                System.Buffer.BlockCopy(operators, operatorsStart, newOperators, 0, operatorsCount);
                operators = newOperators;
                operatorsStart = 0;
            }
        }

        /// <summary>
        /// Copies the other path's live ranges after this path's own live range, adding no extra
        /// MOVE_TO, and leaves the source untouched.
        /// </summary>
        internal override void Append(GraphicPath path)
        {
            EnsureCapacity(path.PointsCount, path.OperatorsCount);
            System.Buffer.BlockCopy(path.Points, path.PointsStart * BytesPerCoordinate, points, (pointsStart + pointsCount) * BytesPerCoordinate, path.PointsCount * BytesPerCoordinate);
            pointsCount += path.PointsCount;
            System.Buffer.BlockCopy(path.Operators, path.OperatorsStart, operators, operatorsStart + operatorsCount, path.OperatorsCount);
            operatorsCount += path.OperatorsCount;
        }

        /// <summary>
        /// Drops the first segment by moving both start indices past it, without moving data.
        /// Example: after removing a leading MOVE_TO, pointsStart is 2 and operatorsStart is 1,
        /// which is exactly enough room for one PrependMoveTo. Nothing happens when no coordinates
        /// are stored.
        /// </summary>
        internal void RemoveFirstOperator()
        {
            if (pointsCount > 0)
            {
                pointsStart += OperatorPointCounts[operators[operatorsStart]];
                pointsCount -= OperatorPointCounts[operators[operatorsStart]];
                operatorsStart++;
                operatorsCount--;
            }
        }

        /// <summary>
        /// Needs at least two free point slots and one free operator slot before the start, as left
        /// behind by RemoveFirstOperator; otherwise the index goes negative.
        /// </summary>
        internal void PrependMoveTo(double x, double y)
        {
            pointsStart -= 2; points[pointsStart] = x; points[pointsStart + 1] = y; pointsCount += 2;
            operatorsStart--; operators[operatorsStart] = MOVE_TO; operatorsCount++;
        }

        /// <summary>
        /// Appends a CLOSE_PATH opcode, which uses no coordinates.
        /// </summary>
        internal override void ClosePath()
        {
            EnsureCapacity(0, 1);
            operators[operatorsCount++] = CLOSE_PATH;
        }

        internal void SetMoveOffset(double x, double y)
        {
            offsetX = x;
            offsetY = y;
        }

        internal void MoveTo(double x, double y)
        {
            EnsureCapacity(2, 1);
            points[pointsCount++] = x; points[pointsCount++] = y;
            operators[operatorsCount++] = MOVE_TO;
        }

        /// <summary>
        /// Consecutive moves collapse: if the last opcode is already MOVE_TO, its coordinates are
        /// overwritten instead of adding a segment with nothing drawn.
        /// </summary>
        internal void MoveToOrReplace(double x, double y)
        {
            if (operatorsCount > 0 && operators[operatorsCount - 1] == MOVE_TO)
            {
                points[pointsCount - 2] = x; points[pointsCount - 1] = y;
            }
            else
            {
                MoveTo(x, y);
            }
        }

        /// <summary>
        /// Example: last point (10,20), offset (5,0), dx 1 and dy 2 gives a move to (16,22).
        /// </summary>
        internal void RelativeMoveTo(double dx, double dy)
        {
            // Relative move: the pending offset from SetMoveOffset is added once and then
            // cleared.
            MoveTo(offsetX + LastX + dx, offsetY + LastY + dy);
            offsetX = offsetY = 0;
        }

        internal void LineTo(double x, double y)
        {
            EnsureCapacity(2, 1);
            points[pointsCount++] = x; points[pointsCount++] = y;
            operators[operatorsCount++] = LINE_TO;
        }

        /// <summary>
        /// Offsets from the last stored pair; the pending move offset is not applied here.
        /// </summary>
        internal void RelativeLineTo(double dx, double dy)
        {
            LineTo(LastX + dx, LastY + dy);
        }

        internal void CurveTo(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            EnsureCapacity(6, 1);
            points[pointsCount++] = x1; points[pointsCount++] = y1;
            points[pointsCount++] = x2; points[pointsCount++] = y2;
            points[pointsCount++] = x3; points[pointsCount++] = y3;
            operators[operatorsCount++] = C_CURVE_TO;
        }

        internal void CurveToV(double x2, double y2, double x3, double y3)
        {
            EnsureCapacity(4, 1);
            points[pointsCount++] = x2; points[pointsCount++] = y2;
            points[pointsCount++] = x3; points[pointsCount++] = y3;
            operators[operatorsCount++] = V_CURVE_TO;
        }

        internal void CurveToY(double x1, double y1, double x3, double y3)
        {
            EnsureCapacity(4, 1);
            points[pointsCount++] = x1; points[pointsCount++] = y1;
            points[pointsCount++] = x3; points[pointsCount++] = y3;
            operators[operatorsCount++] = Y_CURVE_TO;
        }

        /// <summary>
        /// Each delta is relative to the previous point, so the deltas add up. Example: last point
        /// (0,0) with deltas (1,0), (1,1) and (0,1) gives controls (1,0) and (2,1) and end (2,2).
        /// </summary>
        internal void RelativeCurveTo(double dx1, double dy1, double dx2, double dy2, double dx3, double dy3)
        {
            CurveTo(LastX + dx1, LastY + dy1,
            LastX + dx1 + dx2, LastY + dy1 + dy2,
            LastX + dx1 + dx2 + dx3, LastY + dy1 + dy2 + dy3);
        }

        /// <summary>
        /// Turns a quadratic Bézier into a cubic one: each cubic control point lies two thirds of
        /// the way from an endpoint toward the quadratic control. Example: last point (0,0),
        /// control (3,3) and end (6,0) give controls (2,2) and (4,2).
        /// </summary>
        internal void QuadraticCurveTo(double controlX, double controlY, double endX, double endY)
        {
            double x1 = (LastX + controlX * 2) / 3;
            double y1 = (LastY + controlY * 2) / 3;
            double x2 = (endX + controlX * 2) / 3;
            double y2 = (endY + controlY * 2) / 3;
            CurveTo(x1, y1, x2, y2, endX, endY);
        }

        // Returns a copy that does not share buffers with this path.
        internal GraphicPath ToGraphicPath()
        {
            return new GraphicPath(points, pointsStart, pointsCount, operators, operatorsStart, operatorsCount);
        }
    }
}
