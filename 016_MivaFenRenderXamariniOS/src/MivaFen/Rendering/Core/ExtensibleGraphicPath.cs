/*
 * Builds a path incrementally on top of GraphicPath. Each drawing call appends one operator code
 * to the operators array and that operator's coordinates to the points array; both arrays are read
 * as live windows given by a start index and a count. Every append first calls EnsureCapacity,
 * while RemoveFirstOperator and PrependMoveTo move the window starts to trim or reinsert at the
 * front without copying. Relative and quadratic calls read the last stored coordinate pair and
 * store absolute line or cubic segments. The default constructor and Clear seed a move-to at
 * (0,0), so a current point exists from the start, and ToGraphicPath copies the live window into a
 * compact GraphicPath.
 */
using System;
using System.ComponentModel;

namespace MivaFen.Rendering.Core
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ExtensibleGraphicPath : GraphicPath
    {
        /// <summary>
        /// Operator codes stored in the operators array; each code is also an index into the base
        /// class's OperatorPointCounts and OperatorNames, so the two tables must stay in this
        /// order.
        /// </summary>
        public const byte MOVE_TO = 0;

        public const byte LINE_TO = 1;

        public const byte C_CURVE_TO = 2;

        public const byte V_CURVE_TO = 3;

        public const byte Y_CURVE_TO = 4;

        public const byte CLOSE_PATH = 5;

        /// <summary>
        /// Pending displacement that only the next RelativeMoveTo adds and then clears;
        /// SetMoveOffset sets it, and both Reset overloads zero it.
        /// </summary>
        private double moveOffsetX;

        private double moveOffsetY;

        public ExtensibleGraphicPath()
        {
            // Both arrays start at 16384 slots, counted in doubles for points and bytes for
            // operators; Clear then seeds the initial move-to at (0,0).
            points = new double[16384];
            operators = new byte[16384];
            Clear();
        }

        /// <summary>
        /// Unlike the default constructor, this one leaves the path fully empty with no seeded
        /// move-to, so LastX and LastY have nothing to read until a point is added.
        /// </summary>
        protected ExtensibleGraphicPath(int size)
        {
            points = new double[size];
            pointsCount = 0;
            pointsStart = 0;
            operators = new byte[size];
            operatorsCount = 0;
            operatorsStart = 0;
            moveOffsetX = (moveOffsetY = 0);
        }

        /// <summary>
        /// this() seeds a move-to; zeroing both counts discards it, so the result holds exactly the
        /// source's operators and points.
        /// </summary>
        internal ExtensibleGraphicPath(GraphicPath source)
            : this()
        {
            pointsCount = 0;
            operatorsCount = 0;
            Append(source);
        }

        /// <summary>
        /// Reads the x of the last pair in the live window, so at least one pair must be stored;
        /// the relative and quadratic methods depend on this as the current point.
        /// </summary>
        private double LastX
        {
            get
            {
                return points[pointsStart + pointsCount - 2];
            }
        }

        private double LastY
        {
            get
            {
                return points[pointsStart + pointsCount - 1];
            }
        }

        /// <summary>
        /// Empties the path without seeding a move-to; the array contents are left in place and are
        /// overwritten by later appends.
        /// </summary>
        internal void Reset()
        {
            moveOffsetX = 0;
            moveOffsetY = 0;
            pointsCount = 0;
            pointsStart = 0;
            operatorsCount = 0;
            operatorsStart = 0;
        }

        /// <summary>
        /// Stores one operator at index 0 and reserves its coordinates as zeros; Reset(0) therefore
        /// gives a move-to at (0,0), and Reset(5) stores a close with no points.
        /// </summary>
        internal void Reset(byte initialOperator)
        {
            moveOffsetX = 0;
            moveOffsetY = 0;
            pointsCount = 0;
            pointsStart = 0;
            // Codes above 5 have no entry in OperatorPointCounts, so they reserve no points but
            // are still written as the first operator.
            if (initialOperator <= 5)
            {
                pointsCount = GraphicPath.OperatorPointCounts[initialOperator];
                Array.Clear(points, 0, pointsCount);
            }

            operators[0] = initialOperator;
            operatorsCount = 1;
            operatorsStart = 0;
        }

        internal void Clear()
        {
            Reset(0);
        }

        /// <summary>
        /// Grows by at least one fixed step, more when the request needs it, and moves the live
        /// window to index 0. This discards any free slots before the start.
        /// </summary>
        private void EnsureCapacity(int extraPoints, int extraOperators)
        {
            // Example: Length 16384, start 100, count 16280, extra 6 gives 16386 > 16384, so a new
            // array of max(24576, 16286) = 24576 doubles is made, holding the live window from
            // index 0.
            if (pointsStart + pointsCount + extraPoints > points.Length)
            {
                double[] newPoints = new double[Math.Max(points.Length + 8192, pointsCount + extraPoints)];
                // Buffer.BlockCopy works in bytes, so the double indices are multiplied by 8.
                Buffer.BlockCopy(points, pointsStart * 8, newPoints, 0, pointsCount * 8);
                points = newPoints;
                pointsStart = 0;
            }

            if (operatorsStart + operatorsCount + extraOperators > operators.Length)
            {
                byte[] newOperators = new byte[Math.Max(operators.Length + 4096, operatorsCount + extraOperators)];
                Buffer.BlockCopy(operators, operatorsStart, newOperators, 0, operatorsCount);
                operators = newOperators;
                operatorsStart = 0;
            }
        }

        internal override void Append(GraphicPath path)
        {
            // Capacity is made sufficient first, because the copies below write straight after
            // this path's live window.
            EnsureCapacity(path.PointsCount, path.OperatorsCount);
            // Only the source's live window, from its start for its count, is copied, not its
            // whole arrays.
            Buffer.BlockCopy(path.Points, path.PointsStart * 8, points, (pointsStart + pointsCount) * 8, path.PointsCount * 8);
            pointsCount += path.PointsCount;
            Buffer.BlockCopy(path.Operators, path.OperatorsStart, operators, operatorsStart + operatorsCount, path.OperatorsCount);
            operatorsCount += path.OperatorsCount;
        }

        internal void RemoveFirstOperator()
        {
            if (pointsCount > 0)
            {
                // The points start is advanced by the count of the operator being dropped before
                // operatorsStart moves, which keeps both windows aligned to the same operator.
                pointsStart += OperatorPointCounts[operators[operatorsStart]];
                pointsCount -= OperatorPointCounts[operators[operatorsStart]];
                operatorsStart++;
                operatorsCount--;
            }
        }

        internal void PrependMoveTo(double x, double y)
        {
            // Writes into the slots just before each window, so it needs pointsStart of at least 2
            // and operatorsStart of at least 1, as left by an earlier RemoveFirstOperator;
            // EnsureCapacity resets both starts to 0 when it grows.
            pointsStart -= 2;
            points[pointsStart] = x;
            points[pointsStart + 1] = y;
            pointsCount += 2;
            operatorsStart--;
            operators[operatorsStart] = 0;
            operatorsCount++;
        }

        internal override void ClosePath()
        {
            EnsureCapacity(0, 1);
            // Close stores only an operator code; it consumes no points.
            operators[operatorsStart + operatorsCount++] = 5;
        }

        internal void SetMoveOffset(double offsetX, double offsetY)
        {
            moveOffsetX = offsetX;
            moveOffsetY = offsetY;
        }

        internal void MoveTo(double x, double y)
        {
            EnsureCapacity(2, 1);
            points[pointsStart + pointsCount++] = x;
            points[pointsStart + pointsCount++] = y;
            operators[operatorsStart + operatorsCount++] = 0;
        }

        internal void MoveToOrReplace(double x, double y)
        {
            if (operatorsCount > 0)
            {
                // When the last operator is already a move-to, its coordinates are overwritten, so
                // consecutive moves collapse into one.
                if (operators[operatorsStart + operatorsCount - 1] == 0)
                {
                    points[pointsStart + pointsCount - 2] = x;
                    points[pointsStart + pointsCount - 1] = y;
                    return;
                }
            }

            MoveTo(x, y);
        }

        internal void RelativeMoveTo(double dx, double dy)
        {
            // The pending offset applies to this call only; it is cleared right after so later
            // relative moves start from the plain last point.
            MoveTo(moveOffsetX + LastX + dx, moveOffsetY + LastY + dy);
            moveOffsetX = (moveOffsetY = 0);
        }

        internal void LineTo(double x, double y)
        {
            EnsureCapacity(2, 1);
            points[pointsStart + pointsCount++] = x;
            points[pointsStart + pointsCount++] = y;
            operators[operatorsStart + operatorsCount++] = 1;
        }

        internal void RelativeLineTo(double dx, double dy)
        {
            // Relative to the last stored pair, which after a curve is that curve's end point.
            LineTo(LastX + dx, LastY + dy);
        }

        internal void CurveTo(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            EnsureCapacity(6, 1);
            points[pointsStart + pointsCount++] = x1;
            points[pointsStart + pointsCount++] = y1;
            points[pointsStart + pointsCount++] = x2;
            points[pointsStart + pointsCount++] = y2;
            points[pointsStart + pointsCount++] = x3;
            points[pointsStart + pointsCount++] = y3;
            operators[operatorsStart + operatorsCount++] = 2;
        }

        /// <summary>
        /// Stores only the second control point and end point under code 3; in PDF's 'v' form the
        /// current point serves as the first control point.
        /// </summary>
        internal void CurveToV(double x2, double y2, double x3, double y3)
        {
            EnsureCapacity(4, 1);
            points[pointsStart + pointsCount++] = x2;
            points[pointsStart + pointsCount++] = y2;
            points[pointsStart + pointsCount++] = x3;
            points[pointsStart + pointsCount++] = y3;
            operators[operatorsStart + operatorsCount++] = 3;
        }

        /// <summary>
        /// Stores only the first control point and end point under code 4; in PDF's 'y' form the
        /// end point doubles as the second control point.
        /// </summary>
        internal void CurveToY(double x1, double y1, double x3, double y3)
        {
            EnsureCapacity(4, 1);
            points[pointsStart + pointsCount++] = x1;
            points[pointsStart + pointsCount++] = y1;
            points[pointsStart + pointsCount++] = x3;
            points[pointsStart + pointsCount++] = y3;
            operators[operatorsStart + operatorsCount++] = 4;
        }

        /// <summary>
        /// Each offset is added to the point before it: with the last point (10,10) and offsets
        /// (1,0), (0,1), (1,1), the stored points are (11,10), (11,11) and (12,12). All arguments
        /// are evaluated before CurveTo appends, so each one reads the same last point.
        /// </summary>
        internal void RelativeCurveTo(double dx1, double dy1, double dx2, double dy2, double dx3, double dy3)
        {
            CurveTo(
                LastX + dx1, 
                LastY + dy1, 
                LastX + dx1 + dx2,
                LastY + dy1 + dy2, 
                LastX + dx1 + dx2 + dx3, 
                LastY + dy1 + dy2 + dy3);
        }

        internal void QuadraticCurveTo(double controlX, double controlY, double endX, double endY)
        {
            // Raises the quadratic to a cubic, with each control point two thirds of the way from
            // its end point to the quadratic control point. For example, last (0,0), control (3,3)
            // and end (6,0) give controls (2,2) and (4,2).
            double firstControlX = (LastX + controlX * 2) / 3;
            double firstControlY = (LastY + controlY * 2) / 3;
            double secondControlX = (endX + controlX * 2) / 3;
            double secondControlY = (endY + controlY * 2) / 3;
            CurveTo(firstControlX, firstControlY, secondControlX, secondControlY, endX, endY);
        }

        /// <summary>
        /// Copies the live window into arrays of exact size starting at 0, so later edits to this
        /// builder do not reach the result.
        /// </summary>
        internal GraphicPath ToGraphicPath()
        {
            return new GraphicPath(points, pointsStart, pointsCount, operators, operatorsStart, operatorsCount);
        }
    }
}
