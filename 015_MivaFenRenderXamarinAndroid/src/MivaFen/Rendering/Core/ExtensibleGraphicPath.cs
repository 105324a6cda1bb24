/*
 * Builds path data one call at a time. Each drawing call appends x,y pairs to a points buffer and
 * one operator code to an operators buffer, and containerCache gives how many coordinates each
 * code uses. EnsureCapacity grows the oversized buffers in blocks. The start and count fields mark
 * the live window, which SortContext and SearchView shrink or extend at the front. Relative calls
 * read the last stored pair through LastX and LastY, and TestOptions copies the window out into a
 * compact GraphicPath.
 */
namespace MivaFen.Rendering.Core
{
    using System;
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ExtensibleGraphicPath : GraphicPath
    {
        /// <summary>
        /// Operator codes stored in the operators buffer; their values index containerCache and
        /// rootContainer, so they must stay 0 to 5 in this order.
        /// </summary>
        public const byte MOVE_TO = 0;
        public const byte LINE_TO = 1;
        public const byte C_CURVE_TO = 2;
        public const byte V_CURVE_TO = 3;
        public const byte Y_CURVE_TO = 4;
        public const byte CLOSE_PATH = 5;
        
        /// <summary>
        /// Pending offset added once by the next SortCommand and then cleared; every reset also
        /// zeroes it.
        /// </summary>
        private double offsetX;
        private double offsetY;

        public ExtensibleGraphicPath()
        {
            this.points = new double[16384];
            this.operators = new byte[16384];
            // Starts with a single move to (0,0), so relative calls have a last point from the
            // first call.
            this.OpenTreeNode();
        }

        /// <summary>
        /// Leaves both buffers empty for a subclass to fill itself, as AddinQueue does.
        /// </summary>
        protected ExtensibleGraphicPath(int size)
        {
            this.points = new double[size];
            this.pointsCount = 0;
            this.pointsStart = 0;

            this.operators = new byte[size];
            this.operatorsCount = 0;
            this.operatorsStart = 0;

            this.offsetX = this.offsetY = 0.0;
        }
        
        internal ExtensibleGraphicPath(GraphicPath path) : this()
        {
            // Drops the initial move added by the default constructor before appending a copy of
            // the given path's window.
            this.pointsCount = 0;
            this.operatorsCount = 0;
            this.ExtractDisk(path);
        }

        /// <summary>
        /// x of the most recent pair, indexed from zero rather than from pointsStart; it needs at
        /// least one stored pair.
        /// </summary>
        private double LastX
        {
            get
            {
                return this.points[this.pointsCount - 2];
            }
        }

        private double LastY
        {
            get
            {
                return this.points[this.pointsCount - 1];
            }
        }

        internal void ExtractMethod()
        {
            this.offsetX = 0.0;
            this.offsetY = 0.0;
            this.pointsCount = 0;
            this.pointsStart = 0;
            this.operatorsCount = 0;
            this.operatorsStart = 0;
        }

        internal void ExtractMethod(byte op)
        {
            this.offsetX = 0.0;
            this.offsetY = 0.0;
            this.pointsCount = 0;
            this.pointsStart = 0;

            // The point slots are zeroed, so MOVE_TO gives a move to (0,0) and CLOSE_PATH gives no
            // points; a code above 5 still becomes the only operator but has no points.
            if (op <= 5)
            {
                this.pointsCount = containerCache[op];
                Array.Clear(this.points, 0, this.pointsCount);
            }

            this.operators[0] = op;
            this.operatorsCount = 1;
            this.operatorsStart = 0;
        }

        internal void OpenTreeNode()
        {
            this.ExtractMethod(MOVE_TO);
        }
        
        private void EnsureCapacity(int pointsNeeded, int operatorsNeeded)
        {
            // Grows by at least 8192 doubles or 4096 bytes, or to exactly the needed size if that
            // is larger, and copies only the live window to index 0; Buffer.BlockCopy counts
            // bytes, hence the factor 8 for doubles.
            if (this.pointsStart + this.pointsCount + pointsNeeded > this.points.Length)
            {
                var newPoints = new double[Math.Max(this.points.Length + 8192, this.pointsCount + pointsNeeded)];
                Buffer.BlockCopy(this.points, this.pointsStart * 8, newPoints, 0, this.pointsCount * 8);
                this.points = newPoints;
                this.pointsStart = 0;
            }

            if (this.operatorsStart + this.operatorsCount + operatorsNeeded > this.operators.Length)
            {
                var newOperators = new byte[Math.Max(this.operators.Length + 4096, this.operatorsCount + operatorsNeeded)];
                Buffer.BlockCopy(this.operators, this.operatorsStart, newOperators, 0, this.operatorsCount);
                this.operators = newOperators;
                this.operatorsStart = 0;
            }
        }

        internal override void ExtractDisk(GraphicPath path)
        {
            this.EnsureCapacity(path.PointsCount, path.OperatorsCount);

            Buffer.BlockCopy(path.Points, path.PointsStart * 8, this.points, (this.pointsStart + this.pointsCount) * 8, path.PointsCount * 8);
            this.pointsCount += path.PointsCount;

            Buffer.BlockCopy(path.Operators, path.OperatorsStart, this.operators, this.operatorsStart + this.operatorsCount, path.OperatorsCount);
            this.operatorsCount += path.OperatorsCount;
        }

        internal void SortContext()
        {
            // Removes the first operator and its coordinates by advancing both starts; with no
            // points left it does nothing, even if operators remain.
            if (this.pointsCount > 0)
            {
                this.pointsStart += containerCache[this.operators[this.operatorsStart]];
                this.pointsCount -= containerCache[this.operators[this.operatorsStart]];
                this.operatorsStart++;
                this.operatorsCount--;
            }
        }

        internal void SearchView(double x, double y)
        {
            // Prepends a move to (x,y) by moving both starts back, so it needs two free point
            // slots and one free operator slot before the window, such as those SortContext
            // leaves.
            this.pointsStart -= 2;
            this.points[this.pointsStart] = x;
            this.points[this.pointsStart + 1] = y;
            this.pointsCount += 2;

            this.operatorsStart--;
            this.operators[this.operatorsStart] = 0;
            this.operatorsCount++;
        }

        internal override void EnableMenu()
        {
            this.EnsureCapacity(0, 1);
            this.operators[this.operatorsCount++] = CLOSE_PATH;
        }

        internal void AttachAspect(double x, double y)
        {
            this.offsetX = x;
            this.offsetY = y;
        }

        internal void SplitTeltanex(double x, double y)
        {
            this.EnsureCapacity(2, 1);
            this.points[this.pointsCount++] = x;
            this.points[this.pointsCount++] = y;
            this.operators[this.operatorsCount++] = MOVE_TO;
        }

        internal void PrintCommand(double x, double y)
        {
            // A move right after another move replaces its coordinates rather than adding a second
            // one, so consecutive moves collapse into the last.
            if (this.operatorsCount > 0 && this.operators[this.operatorsCount - 1] == MOVE_TO)
            {
                this.points[this.pointsCount - 2] = x;
                this.points[this.pointsCount - 1] = y;
            }
            else
            {
                this.SplitTeltanex(x, y);
            }
        }

        internal void SortCommand(double dx, double dy)
        {
            // Example: last point (10,20), pending offset (1,1), dx 5 and dy 0 give a move to
            // (16,21), and the offset is then cleared.
            this.SplitTeltanex(this.offsetX + this.LastX + dx, this.offsetY + this.LastY + dy);
            this.offsetX = this.offsetY = 0.0;
        }

        internal void EditFunction(double x, double y)
        {
            this.EnsureCapacity(2, 1);
            this.points[this.pointsCount++] = x;
            this.points[this.pointsCount++] = y;
            this.operators[this.operatorsCount++] = 1;
        }

        internal void RegisterTreeNode(double dx, double dy)
        {
            this.EditFunction(this.LastX + dx, this.LastY + dy);
        }

        internal void NavigateDrive(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            this.EnsureCapacity(6, 1);
            this.points[this.pointsCount++] = x1;
            this.points[this.pointsCount++] = y1;
            this.points[this.pointsCount++] = x2;
            this.points[this.pointsCount++] = y2;
            this.points[this.pointsCount++] = x3;
            this.points[this.pointsCount++] = y3;
            this.operators[this.operatorsCount++] = 2;
        }

        /// <summary>
        /// Curve form without the first control point: only the second control point and the end
        /// are stored.
        /// </summary>
        internal void FreeConfig(double x2, double y2, double x3, double y3)
        {
            this.EnsureCapacity(4, 1);
            this.points[this.pointsCount++] = x2;
            this.points[this.pointsCount++] = y2;
            this.points[this.pointsCount++] = x3;
            this.points[this.pointsCount++] = y3;
            this.operators[this.operatorsCount++] = 3;
        }

        /// <summary>
        /// Curve form without the second control point: the first control point and the end are
        /// stored.
        /// </summary>
        internal void AllocateDevice(double x1, double y1, double x3, double y3)
        {
            this.EnsureCapacity(4, 1);
            this.points[this.pointsCount++] = x1;
            this.points[this.pointsCount++] = y1;
            this.points[this.pointsCount++] = x3;
            this.points[this.pointsCount++] = y3;
            this.operators[this.operatorsCount++] = 4;
        }

        internal void DisableOptions(double dx1, double dy1, double dx2, double dy2, double dx3, double dy3)
        {
            // Each delta is relative to the point before it, so the sums build up: from (0,0) with
            // deltas (1,0), (1,1) and (0,2) the points are (1,0), (2,1) and (2,3).
            this.NavigateDrive(this.LastX + dx1, this.LastY + dy1, this.LastX + dx1 + dx2, this.LastY + dy1 + dy2, this.LastX + dx1 + dx2 + dx3, this.LastY + dy1 + dy2 + dy3);
        }

        internal void SplitXmlFile(double controlX, double controlY, double endX, double endY)
        {
            // Raises a quadratic curve to a cubic by placing each control point two thirds of the
            // way from an end point to the quadratic control; from (0,0) with control (3,3) and
            // end (6,0) this gives (2,2) and (4,2).
            double x1 = (this.LastX + controlX * 2.0) / 3.0;
            double y1 = (this.LastY + controlY * 2.0) / 3.0;
            double x2 = (endX + controlX * 2.0) / 3.0;
            double y2 = (endY + controlY * 2.0) / 3.0;

            this.NavigateDrive(x1, y1, x2, y2, endX, endY);
        }

        internal GraphicPath TestOptions()
        {
            // Copies only the live window into new arrays that start at index 0, so later edits
            // here do not change the returned path.
            return new GraphicPath(this.points, this.pointsStart, this.pointsCount, this.operators, this.operatorsStart, this.operatorsCount);
        }
    }
}
