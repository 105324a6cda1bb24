/*
 * Holds a vector path as two windows over arrays: x,y coordinate pairs in points and one operator
 * code per segment in operators, each window set by a start index and a count. containerCache
 * gives how many coordinates each code uses and rootContainer gives its letter, which lets
 * ToString and the subclass walk both windows in step. Besides copying and appending, it computes
 * bounding boxes, passes the coordinates through a PdfMatrix, and recognises paths that trace an
 * axis-aligned rectangle, which RemoveStream can also build directly.
 */
namespace MivaFen.Rendering.Core
{
    using System;
    using System.Text;
    using System.ComponentModel;
    using MivaFen.Graphics;
    using MivaFen.Render.Xamarin.Android;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GraphicPath
    {
        internal const int versionCache = 8;

        /// <summary>
        /// Only the elements from start up to start plus count belong to the path; the arrays may
        /// hold unused slots on either side.
        /// </summary>
        protected byte[] operators;
        protected int operatorsStart;
        protected int operatorsCount;
        protected double[] points;
        protected int pointsStart;
        protected int pointsCount;

        /// <summary>
        /// Leaves both arrays null; AsRectangle and ExtractDisk read the arrays directly, so these
        /// need arrays assigned first.
        /// </summary>
        internal GraphicPath()
        {
            this.points = null;
            this.pointsCount = 0;
            this.pointsStart = 0;

            this.operators = null;
            this.operatorsCount = 0;
            this.operatorsStart = 0;
        }       

        /// <summary>
        /// Copies just the given windows into exactly sized arrays with both starts at 0; BlockCopy
        /// offsets are in bytes, hence the factor 8 for doubles.
        /// </summary>
        internal GraphicPath(double[] sourcePoints, int sourcePointsStart, int sourcePointsCount, byte[] sourceOperators, int sourceOperatorsStart, int sourceOperatorsCount)
        {
            this.points = new double[sourcePointsCount];
            this.pointsCount = sourcePointsCount;
            Buffer.BlockCopy(sourcePoints, sourcePointsStart * 8, this.points, 0, sourcePointsCount * 8);

            this.operators = new byte[sourceOperatorsCount];
            this.operatorsCount = sourceOperatorsCount;
            Buffer.BlockCopy(sourceOperators, sourceOperatorsStart, this.operators, 0, sourceOperatorsCount);
        }

        /// <summary>
        /// Uses the given arrays as they are, without copying, so later changes to them show in
        /// this path.
        /// </summary>
        internal GraphicPath(double[] pathPoints, byte[] pathOperators)
        {
            this.points = pathPoints;
            this.pointsCount = pathPoints.Length;
            this.pointsStart = 0;

            this.operators = pathOperators;
            this.operatorsCount = pathOperators.Length;
            this.operatorsStart = 0;
        }

        /// <summary>
        /// Copies the source's whole arrays, not just its window, and treats every element as live.
        /// </summary>
        internal GraphicPath(GraphicPath path)
        {
            this.points = new double[path.Points.Length];
            this.pointsCount = this.points.Length;
            Buffer.BlockCopy(path.Points, 0, this.points, 0, path.Points.Length * 8);

            this.operators = new byte[path.Operators.Length];
            this.operatorsCount = this.operators.Length;
            Buffer.BlockCopy(path.Operators, 0, this.operators, 0, path.Operators.Length);
        }

        /// <summary>
        /// Letter written by ToString for each operator code, indexed by the code.
        /// </summary>
        internal static char[] rootContainer = { 'm', 'l', 'c', 'v', 'y', 'h' };
        internal static int[] containerCache = { 2, 2, 6, 4, 4, 0 }; // number of coordinates used by each operator

        /// <summary>
        /// Returns the array itself, so callers see and can change this path's data; read it
        /// together with OperatorsStart and OperatorsCount.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] Operators
        {
            get
            {
                return this.operators;
            }
        }

        public int OperatorsStart
        {
            get
            {
                return this.operatorsStart;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int OperatorsCount
        {
            get
            {
                return this.operatorsCount;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] Points
        {
            get
            {
                return this.points;
            }
        }

        public int PointsStart
        {
            get
            {
                return this.pointsStart;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int PointsCount
        {
            get
            {
                return this.pointsCount;
            }
        }

        internal void RebuildToolbar(ref double minX, ref double minY, ref double maxX, ref double maxY)
        {
            // The first pair replaces these sentinels; with no points they come back unchanged,
            // leaving min above max.
            minX = 999999.0;
            minY = 999999.0;
            maxX = -999999.0;
            maxY = -999999.0;

            // Steps by two over x,y pairs, so the count is expected to be even.
            for (int i = this.pointsStart; i < this.pointsStart + this.pointsCount; i += 2)
            {
                if (this.points[i] < minX)
                {
                    minX = this.points[i];
                }

                if (this.points[i] > maxX)
                {
                    maxX = this.points[i];
                }

                if (this.points[i + 1] < minY)
                {
                    minY = this.points[i + 1];
                }

                if (this.points[i + 1] > maxY)
                {
                    maxY = this.points[i + 1];
                }
            }
        }

        internal virtual void ExtractDisk(GraphicPath path)
        {
            // Grows both arrays by the other path's data and keeps the whole old arrays in front;
            // the live counts are then measured from the existing starts to the end of the
            // appended data.
            double[] newPoints = new double[this.points.Length + path.PointsCount];
            Buffer.BlockCopy(this.points, 0, newPoints, 0, this.points.Length * 8);
            Buffer.BlockCopy(path.Points, path.PointsStart * 8, newPoints, this.points.Length * 8, path.PointsCount * 8);
            this.points = newPoints;
            this.pointsCount = newPoints.Length - this.pointsStart;

            var newOperators = new byte[this.operators.Length + path.Operators.Length];
            Buffer.BlockCopy(this.operators, 0, newOperators, 0, this.operators.Length);
            Buffer.BlockCopy(path.Operators, path.OperatorsStart, newOperators, this.operators.Length, path.OperatorsCount);
            this.operatorsCount = this.operators.Length + path.OperatorsCount - this.operatorsStart;
            this.operators = newOperators;
        }

        /// <summary>
        /// Does nothing here; ExtensibleGraphicPath overrides it to append a close, and AddinQueue
        /// overrides it again to do nothing.
        /// </summary>
        internal virtual void EnableMenu()
        {
        }

        internal void NavigateRegistry(PdfMatrix matrix)
        {
            this.NavigateRegistry(matrix, 0);
        }

        /// <summary>
        /// offset counts single values, not pairs, past pointsStart; the rest of the window goes to
        /// matrix.TransformPoints.
        /// </summary>
        internal void NavigateRegistry(PdfMatrix matrix, int offset)
        {
            matrix.TransformPoints(this.points, this.pointsStart + offset, this.pointsCount - offset);
        }

        /// <summary>
        /// Returns {minX, minY, maxX, maxY} when the path traces an axis-aligned four-sided
        /// outline, and null otherwise; for move (0,0), lines to (10,0), (10,5) and (0,5), then a
        /// close, it returns {0, 0, 10, 5}.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] AsRectangle()
        {
            double minX = 999999.0;
            double minY = 999999.0;
            double maxX = -999999.0;
            double maxY = -999999.0;

            if (this.operators.Length == 0 || this.operators[this.operatorsStart] != 0)
            {
                return null;
            }

            int pointIndex = this.pointsStart;
            double x = this.points[pointIndex++];
            double y = this.points[pointIndex++];

            if (x < minX)
            {
                minX = x;
            }

            if (y < minY)
            {
                minY = y;
            }

            if (x > maxX)
            {
                maxX = x;
            }

            if (y > maxY)
            {
                maxY = y;
            }

            double startX = x;
            double startY = y;

            double nextX = 0.0;
            double nextY = 0.0;
            int sides = 0;

            int firstOperator = this.operatorsStart + 1;

            int operatorIndex = firstOperator;

            // After the opening move, only line operators may follow until three sides are
            // counted; each must change exactly one coordinate, so a diagonal or zero-length
            // segment rejects the path.
            while (operatorIndex < this.operatorsStart + this.operatorsCount)
            {
                if (this.operators[operatorIndex] != 1)
                {
                    return null;
                }

                nextX = this.points[pointIndex];
                nextY = this.points[pointIndex + 1];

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

                if ((x == nextX && y != nextY) || (x != nextX && y == nextY))
                {
                    x = nextX;
                    y = nextY;

                    sides++;
                }
                else
                {
                    return null;
                }

                pointIndex = pointIndex + 2;
                operatorIndex++;

                if (sides == 3)
                {
                    break;
                }
            }

            // Fewer than three qualifying sides, or nothing after the third, means there is no
            // closing step and so no rectangle.
            if (sides != 3)
            {
                return null;
            }

            if (operatorIndex == this.operatorsStart + this.operatorsCount)
            {
                return null;
            }

            bool closed = false;

            // A close counts when the last corner shares exactly one coordinate with the start;
            // the path may then end, or be followed by only one more close, one move, or a move
            // and a close.
            if (this.operators[operatorIndex] == 5)
            {
                if ((x == startX && y != startY) || (x != startX && y == startY))
                {
                    bool endsHere = operatorIndex + 1 == this.operatorsStart + this.operatorsCount;
                    bool doubleClose = false;
                    bool trailingMove = false;
                    bool trailingMoveClose = false;

                    if (!endsHere)
                    {
                        doubleClose = this.operators[operatorIndex + 1] == 5 && operatorIndex + 2 == this.operatorsStart + this.operatorsCount;
                        trailingMove = this.operators[operatorIndex + 1] == 0 && operatorIndex + 2 == this.operatorsStart + this.operatorsCount;

                        if (operatorIndex + 2 < this.operatorsStart + this.operatorsCount)
                        {
                            trailingMoveClose = this.operators[operatorIndex + 1] == 0 && this.operators[operatorIndex + 2] == 5 && operatorIndex + 3 == this.operatorsStart + this.operatorsCount;
                        }
                    }

                    closed = endsHere || doubleClose || trailingMove || trailingMoveClose;
                }
            }
            else if (this.operators[operatorIndex] == 1)
            {
                // Otherwise a fourth line must land exactly on the start point, followed by
                // nothing or by a single close.
                if (this.points[pointIndex] == startX && this.points[pointIndex + 1] == startY)
                {
                    if (operatorIndex + 1 == this.operatorsStart + this.operatorsCount || (this.operators[operatorIndex + 1] == 5 && operatorIndex + 2 == this.operatorsStart + this.operatorsCount))
                    {
                        closed = true;
                    }
                }
            }

            if (!closed)
            {
                return null;
            }

            // The closing step returns to the start, so the box taken from the first four points
            // covers the whole outline.
            return new double[] { minX, minY, maxX, maxY };
        }

        /// <summary>
        /// Builds the same move, three lines and close outline over {x0, y0, x1, y1} as AddinQueue,
        /// in exactly sized arrays used without copying.
        /// </summary>
        internal static GraphicPath RemoveStream(double[] rectangle)
        {
            var corners = new double[]
            {
            rectangle[0], rectangle[1],
            rectangle[2], rectangle[1],
            rectangle[2], rectangle[3],
            rectangle[0], rectangle[3]
            };

            byte[] operators = new byte[] { 0, 1, 1, 1, 5 };
            
            return new GraphicPath(corners, operators);
        }

        public override string ToString()
        {
            var builder = new StringBuilder();
            int pointIndex = this.pointsStart;
            int count = 0;

            // For each operator its coordinates are written first and then its letter from
            // rootContainer, with format strings supplied by TemplateDesigner.OpenNode.
            for (int i = this.operatorsStart; i < this.operatorsStart + this.operatorsCount; i++)
            {
                count = ExtensibleGraphicPath.containerCache[this.operators[i]];

                for (; count > 0; count--)
                {
                    builder.AppendFormat(TemplateDesigner.OpenNode(30837), this.points[pointIndex++]);
                }

                builder.AppendFormat(TemplateDesigner.OpenNode(30864), ExtensibleGraphicPath.rootContainer[this.operators[i]]);
            }

            return builder.ToString();
        }
    }
}
