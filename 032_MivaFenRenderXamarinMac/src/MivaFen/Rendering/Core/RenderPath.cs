/*
 * Stores vector paths as a flat array of doubles plus a parallel array of PDF-style opcodes, each
 * read through a start/count window. GraphicPath holds a finished path: it can test whether the
 * path is an axis-aligned rectangle, measure its bounds, pass its points to a matrix and print it.
 * ExtensibleGraphicPath is the growable builder. Each of its drawing calls (moves, lines, three
 * cubic forms, closes, and relative and quadratic variants) writes its coordinates and one opcode,
 * growing both arrays on demand. The static currentCategory table says how many doubles each
 * opcode consumes, and walks such as ToString and ToggleForm rely on it to keep points and opcodes
 * in step. OpenStream snapshots a builder's window into a standalone GraphicPath.
 */
using System;
using System.Text;
using MivaFen.Render.Xamarin.Mac;
using System.ComponentModel;
using MivaFen.Graphics;

namespace MivaFen.Rendering.Core
{
    #region GraphicPath

    /// <summary>
    /// Represent a complex path where points data is defined as an array of double in a specific unit compatibles with PDF curves operators.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GraphicPath
    {
        /// <summary>
        /// Leaves both arrays null; subclasses such as ExtensibleGraphicPath allocate them after
        /// this runs.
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
        /// Copies only the requested windows into fresh arrays sized to the counts, and both starts
        /// stay at their default of 0. Buffer.BlockCopy takes byte offsets, so double positions are
        /// multiplied by 8 while operator bytes are used as they are. Example: pointsStart 4 with
        /// pointsCount 6 copies bytes 32 through 79.
        /// </summary>
        internal GraphicPath(double[] points, int pointsStart, int pointsCount, byte[] operators, int operatorsStart, int operatorsCount)
        {
            this.points = new double[pointsCount];
            this.pointsCount = pointsCount;
            Buffer.BlockCopy(points, pointsStart * 8, this.points, 0, pointsCount * 8);

            this.operators = new byte[operatorsCount];
            this.operatorsCount = operatorsCount;
            Buffer.BlockCopy(operators, operatorsStart, this.operators, 0, operatorsCount);
        }
    
        /// <summary>
        /// Adopts the given arrays without copying, so later changes to them show through this
        /// path; the whole of each array is the live window.
        /// </summary>
        internal GraphicPath(double[] points, byte[] operators)
        {
            this.points = points;
            this.pointsCount = points.Length;
            this.pointsStart = 0;

            this.operators = operators;
            this.operatorsCount = operators.Length;
            this.operatorsStart = 0;
        }

        /// <summary>
        /// Copies the source's live start/count window into new arrays,
        /// with both starts at 0.
        /// </summary>
        internal GraphicPath(GraphicPath source)
        {
            this.points = new double[source.PointsCount];
            this.pointsCount = this.points.Length;
            Buffer.BlockCopy(source.Points, source.PointsStart * 8, this.points, 0, source.PointsCount * 8);
            this.operators = new byte[source.OperatorsCount];
            this.operatorsCount = this.operators.Length;
            Buffer.BlockCopy(source.Operators, source.OperatorsStart, this.operators, 0, source.OperatorsCount);
        }

        internal const int addressInstance = 8;

        /// <summary>Operators that steer the path with a common unit which represent a specific position of points in the Points array.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] Operators
        {
            get { return this.operators; }
        }

        /// <summary>GraphicPath operators off-set start position.</summary>
        public int OperatorsStart
        {
            get { return this.operatorsStart; }
        }

        /// <summary>GraphicPath operators count.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int OperatorsCount
        {
            get { return this.operatorsCount; }
        }

        /// <summary>Points array that gives points coordinates for all steer operator defined in the Operators array.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] Points
        {
            get { return this.points; }
        }

        /// <summary>GraphicPath points off-set start position.</summary>
        public int PointsStart
        {
            get { return this.pointsStart; }
        }

        /// <summary>GraphicPath points length.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int PointsCount
        {
            get { return this.pointsCount; }
        }

        protected byte[] operators;
        protected int operatorsStart;
        protected int operatorsCount;
        protected double[] points;
        protected int pointsStart;
        protected int pointsCount;
    
        /// <summary>
        /// Writes the bounding box of the live points into the four refs, taking entries at even
        /// offsets from pointsStart as x and the following ones as y. Because of the ±999999 seeds,
        /// an empty window leaves the minimum at 999999, above the maximum of -999999.
        /// </summary>
        internal void ConnectActivity(ref double minX, ref double minY, ref double maxX, ref double maxY)
        {
            minX = 999999;
            minY = 999999;
            maxX = -999999;
            maxY = -999999;

            for (int i=this.pointsStart; i<this.pointsStart + this.pointsCount; i += 2)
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

        /// <summary>
        /// Both tables are indexed by opcode (MOVE_TO 0 through CLOSE_PATH 5): queryHeader gives
        /// the PDF operator letter and currentCategory the number of doubles that opcode consumes,
        /// so a c takes six doubles and an h none.
        /// </summary>
        internal static char[] queryHeader = new char[6] { 'm', 'l', 'c', 'v', 'y', 'h' };
        internal static int[] currentCategory = new int[6] { 2, 2, 6, 4, 4, 0 };

        /// <summary>
        /// Appends the other path's live window after this path's whole arrays, reallocating both
        /// at their combined size; the starts are left as they were and the counts become the full
        /// new lengths.
        /// </summary>
        internal virtual void ChangeNode(GraphicPath path)
        {
            double[] sourcePoints = new double[this.points.Length + path.PointsCount];
            Buffer.BlockCopy(this.points, 0, sourcePoints, 0, this.points.Length * 8);
            Buffer.BlockCopy(path.Points, path.PointsStart * 8, sourcePoints, this.points.Length * 8, path.PointsCount * 8);
            this.points = sourcePoints;
            this.pointsCount = this.points.Length;

            byte[] sourceOperators = new byte[this.operators.Length + path.OperatorsCount];
            Buffer.BlockCopy(this.operators, 0, sourceOperators, 0, this.operators.Length);
            Buffer.BlockCopy(path.Operators, path.OperatorsStart, sourceOperators, this.operators.Length, path.OperatorsCount);
            this.operators = sourceOperators;
            this.operatorsCount = this.operators.Length;
        }

        /// <summary>
        /// Does nothing at this level; ExtensibleGraphicPath overrides it to append CLOSE_PATH.
        /// </summary>
        internal virtual void PrintServer()
        {
            
        }

        internal void ProcessLine(PdfMatrix tilingPatternMatrix)
        {
            ProcessLine(tilingPatternMatrix, 0);
        }

        /// <summary>
        /// Hands the matrix the live points window minus its first skipFirst doubles, so skipFirst
        /// 2 leaves the first x, y pair out; the one-argument overload passes 0 to cover every
        /// point.
        /// </summary>
        internal void ProcessLine(PdfMatrix tilingPatternMatrix, int skipFirst)
        {
            tilingPatternMatrix.TransformPoints(this.points, pointsStart + skipFirst, pointsCount - skipFirst);
        }
    
        /// <summary>
        /// Check if path modeling a rectangle and return points corners of this rectangle.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] AsRectangle()
        {
            // Accepts only an m followed by lines that each change exactly one coordinate, closed
            // back to the start, and returns {minX, minY, maxX, maxY}; any other shape yields
            // null. Example: m 0 0, l 10 0, l 10 5, l 0 5, h gives {0, 0, 10, 5}, while a diagonal
            // or zero-length segment fails.
            double minX = 999999, minY = 999999, maxX = -999999, maxY = -999999;

            if (this.operators.Length == 0) return null;

            // Opcode 0 is MOVE_TO; its x, y pair opens the walk and seeds the bounds.
            if (this.operators[this.operatorsStart] != 0) return null;

            int i = this.pointsStart;
            double sourceX = this.points[i++];
            double sourceY = this.points[i++];

            if (sourceX < minX) minX = sourceX;
            if (sourceY < minY) minY = sourceY;

            if (sourceX > maxX) maxX = sourceX;
            if (sourceY > maxY) maxY = sourceY;

            double startX = sourceX, startY = sourceY;
            
            double destinationX = 0, destinationY = 0;

            int lineTo = 0;

            int j;

            // Reads one x, y pair per LINE_TO, keeping i in step with j. The loop stops after the
            // third axis-aligned edge, with j already moved past it to the step that must close
            // the rectangle.
            for (j = this.operatorsStart + 1; j < this.operatorsStart + this.operatorsCount; j++)
            {
                if (this.operators[j] != 1) return null;

                destinationX = this.points[i];
                destinationY = this.points[i + 1];

                if (destinationX < minX) minX = destinationX;
                if (destinationY < minY) minY = destinationY;

                if (destinationX > maxX) maxX = destinationX;
                if (destinationY > maxY) maxY = destinationY;

                // Exactly one of x or y must change, so each edge is horizontal or vertical; the
                // new point then becomes the source for the next edge.
                if (sourceX == destinationX && sourceY != destinationY || sourceX != destinationX && sourceY == destinationY)
                {
                    sourceX = destinationX;
                    sourceY = destinationY;

                    lineTo++;
                }
                else
                {
                    return null;
                }

                i += 2;

                if (lineTo == 3)
                {
                    j++;
                    break;
                }
            }

            if (lineTo != 3)
            {
                return null;
            }

            // Three edges that reach the end of the operator list leave the shape open, so it is
            // not counted as a rectangle.
            if (j == this.operatorsStart + this.operatorsCount)
            {
                return null;
            }

            bool returnValue = false;

            // With h, the third edge's end must share x or y with the start so that the implied
            // closing edge is also axis-aligned. After the h, the list may end, or carry one more
            // h, one trailing m, or an m then an h, and nothing else.
            if (this.operators[j] == (byte)MivaFen.Rendering.Core.ExtensibleGraphicPath.CLOSE_PATH)
            {
                if (sourceX == startX && sourceY != startY ||
                    sourceX != startX && sourceY == startY)
                {
                    bool case1 = (j + 1 == this.operatorsStart + this.operatorsCount);
                    bool case2 = false;
                    bool case3 = false;
                    bool case4 = false;

                    if (!case1)
                    {
                        case2 = (this.operators[j + 1] == (byte)ExtensibleGraphicPath.CLOSE_PATH && (j + 2 == this.operatorsStart + this.operatorsCount));

                        case3 = (this.operators[j + 1] == (byte)ExtensibleGraphicPath.MOVE_TO && (j + 2 == this.operatorsStart + this.operatorsCount));
                        
                        // Guards operators[j + 2], so the m-then-h test never reads past the
                        // operator window.
                        if(j + 2 < this.operatorsStart + this.operatorsCount)
                        {
                            case4 = (this.operators[j + 1] == (byte)ExtensibleGraphicPath.MOVE_TO && this.operators[j + 2] == (byte)ExtensibleGraphicPath.CLOSE_PATH && (j + 3 == this.operatorsStart + this.operatorsCount));
                        }
                    }

                    returnValue = case1 || case2 || case3 || case4;
                }
            }
            else if (this.operators[j] == (byte)MivaFen.Rendering.Core.ExtensibleGraphicPath.LINE_TO)
            {
                // An explicit fourth line must land exactly on the start. Its point is not added
                // to the bounds, but it equals the start, which already is. The list may end there
                // or with a single h.
                if ((this.points[i]) == startX && (this.points[i + 1]) == startY)
                {
                    returnValue = (j + 1 == this.operatorsStart + this.operatorsCount || (this.operators[j + 1] == (byte)ExtensibleGraphicPath.CLOSE_PATH && (j + 2 == this.operatorsStart + this.operatorsCount)));
                }
            }

            if (!returnValue)
            {
                return null;
            }

            return new double[] { minX, minY, maxX, maxY };
        }

        /// <summary>
        /// Builds the same closed rectangle as FormQueue, but as a fixed GraphicPath. Shift {0, 0,
        /// 10, 5} yields corners (0,0), (10,0), (10,5), (0,5) under m, l, l, l, h, which
        /// AsRectangle accepts as {0, 0, 10, 5}.
        /// </summary>
        internal static GraphicPath BuildActivity(double[] shift)
        {
            return new GraphicPath(new double[] { shift[0], shift[1], shift[2], shift[1], shift[2], shift[3], shift[0], shift[3] },
                            new byte[] { (byte)MivaFen.Rendering.Core.ExtensibleGraphicPath.MOVE_TO, 
                         (byte)MivaFen.Rendering.Core.ExtensibleGraphicPath.LINE_TO, 
                         (byte)MivaFen.Rendering.Core.ExtensibleGraphicPath.LINE_TO, 
                         (byte)MivaFen.Rendering.Core.ExtensibleGraphicPath.LINE_TO, 
                         (byte)MivaFen.Rendering.Core.ExtensibleGraphicPath.CLOSE_PATH });
        }

        /// <summary>
        /// Walks operators and points together: for each opcode it first emits as many doubles as
        /// currentCategory assigns, then the operator letter from queryHeader, each through a
        /// format string fetched from Assistant.DetachQueue.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            int next = this.pointsStart;
            int end = 0;

            for (int i = this.operatorsStart; i < this.operatorsStart + this.operatorsCount; i++)
            {
                end = GraphicPath.currentCategory[this.operators[i]];

                for (; end > 0; end--)
                {
                    sb.AppendFormat(Assistant.DetachQueue(30837), points[next++]);
                }

                sb.AppendFormat(Assistant.DetachQueue(30864), queryHeader[this.operators[i]]);
            }

            return sb.ToString();
        }
    }
    #endregion

    #region ExtensibleGraphicPath
	
	/// <summary>
    /// Represent an extensible path where points data is defined as an array of double in a specific unit compatibles with PDF curves operators.
    /// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public class ExtensibleGraphicPath : GraphicPath
    {
        /// <summary>
        /// Begin a new subpath at the specified point. (see m operator in PDF specification)
        /// </summary>
        public const byte MOVE_TO = 0;

        /// <summary>
        /// Append a straight line from the current point to the specified point. (see l operator in PDF specification)
        /// </summary>
        public const byte LINE_TO = 1;

        /// <summary>
        /// Append a cubic Bezier curve to the current path. (see c operator in PDF specification)
        /// </summary>
        public const byte C_CURVE_TO = 2;

        /// <summary>
        /// Append a cubic Bezier curve to the current path. (see v operator in PDF specification)
        /// </summary>
        public const byte V_CURVE_TO = 3;

        /// <summary>
        /// Append a cubic Bezier curve to the current path. (see y operator in PDF specification)
        /// </summary>
        public const byte Y_CURVE_TO = 4;

        /// <summary>
        /// Close the current subpath by appending a straight line segment from the current point to the starting point of the subpath. (see h operator in PDF specification)
        /// </summary>
        public const byte CLOSE_PATH = 5;

        /// <summary>
        /// Pending offset set by AllocateReference; NavigateConnection adds it to its next relative
        /// move and then clears it to zero.
        /// </summary>
        private double offsetX;
        private double offsetY;

        /// <summary>
        /// Starts with room for 16384 doubles and 16384 opcodes, then seeds one MOVE_TO at (0, 0)
        /// through PrintActivity, so LastX and LastY are readable from the start.
        /// </summary>
        public ExtensibleGraphicPath() : base()
        {
            this.points = new double[8192 * 2];
            this.operators = new byte[8192 * 2];
            PrintActivity();
        }

        /// <summary>
        /// Sized for callers such as FormQueue that fill the arrays themselves; the path starts
        /// empty, with no seeded MOVE_TO.
        /// </summary>
        protected ExtensibleGraphicPath(int size) : base()
        {
            this.points = new double[size];
            this.pointsCount = 0;
            this.pointsStart = 0;

            this.operators = new byte[size];
            this.operatorsCount = 0;
            this.operatorsStart = 0;

            this.offsetX = this.offsetY = 0;
        }

        /// <summary>
        /// Zeroing the counts drops the MOVE_TO seeded by this(), so the result holds only the
        /// source's operators and points, which ChangeNode appends.
        /// </summary>
        internal ExtensibleGraphicPath(GraphicPath source) : this()
        {
            this.pointsCount = 0;
            this.operatorsCount = 0;
            ChangeNode(source);
        }
        
        /// <summary>
        /// Reads the final x, y pair at pointsCount - 2 and pointsCount - 1, the current point used
        /// by the relative calls; an empty path has no such pair.
        /// </summary>
        private double LastX
        {
            get { return this.points[pointsCount - 2]; }
        }

        private double LastY
        {
            get { return this.points[pointsCount - 1]; }
        }

        /// <summary>
        /// Empties the path and clears the pending offset without touching array contents or
        /// capacity.
        /// </summary>
        internal void ListDatabase()
        {
            this.offsetX = 0;
            this.offsetY = 0;

            this.pointsCount = 0;
            this.pointsStart = 0;

            this.operatorsCount = 0;
            this.operatorsStart = 0;
        }

        /// <summary>
        /// Resets the path to a single opcode. For a known opcode (0 to 5) it reserves that many
        /// zeroed doubles from currentCategory, so MOVE_TO leaves a move to (0, 0) and CLOSE_PATH
        /// leaves no points; a larger value is stored with no points.
        /// </summary>
        internal void ListDatabase(byte minwaiting)
        {
            this.offsetX = 0;
            this.offsetY = 0;

            this.pointsCount = 0;
            this.pointsStart = 0;
            
            if (minwaiting <= 5)
            {
                pointsCount = GraphicPath.currentCategory[minwaiting];
                Array.Clear(this.points, 0, pointsCount);
            }

            this.operators[0] = minwaiting;
            this.operatorsCount = 1;
            this.operatorsStart = 0;
        }

        internal void PrintActivity()
        {
            ListDatabase((byte)ExtensibleGraphicPath.MOVE_TO);
        }

        /// <summary>
        /// Points grow by at least 8192 doubles and operators by at least 4096 bytes, or more when
        /// a single call needs more. The live window is moved to index 0.
        /// </summary>
        private void EnsureCapacity(int cursistarted, int startedcursor)
        {
            // Capacity is counted from pointsStart, because ToggleForm can move the window
            // forward. Example: length 16384, start 0, count 16380 and a need of 6 give a new
            // length of max(24576, 16386) = 24576.
            if (this.pointsStart + this.pointsCount + cursistarted > this.points.Length)
            {
                double[] old = new double[Math.Max(this.points.Length + 8192, this.pointsCount + cursistarted)];
                Buffer.BlockCopy(this.points, this.pointsStart*8, old, 0, this.pointsCount*8);
                this.points = old;
                this.pointsStart = 0;
            }

            if (this.operatorsStart + this.operatorsCount + startedcursor > this.operators.Length)
            {
                byte[] oldop = new byte[Math.Max(this.operators.Length + 4096, this.operatorsCount + startedcursor)];
                Buffer.BlockCopy(this.operators, this.operatorsStart, oldop, 0, this.operatorsCount);
                this.operators = oldop;
                this.operatorsStart = 0;
            }
        }

        /// <summary>
        /// Appends the other path's live window after this path's window, growing the arrays first
        /// if needed. Unlike the base version, it keeps spare capacity and the current starts.
        /// </summary>
        internal override void ChangeNode(GraphicPath path)
        {
            EnsureCapacity(path.PointsCount, path.OperatorsCount);
           
            Buffer.BlockCopy(path.Points, path.PointsStart * 8, points, (pointsStart + pointsCount) * 8, path.PointsCount * 8);
            pointsCount += path.PointsCount;
           
            Buffer.BlockCopy(path.Operators, path.OperatorsStart, this.operators, operatorsStart + operatorsCount, path.OperatorsCount);
            operatorsCount += path.OperatorsCount;
        }

        /// <summary>
        /// Drops the first operator and its coordinates from the front by moving both starts
        /// forward, leaving the array contents intact. With no points it does nothing, even when an
        /// opcode such as h remains.
        /// </summary>
        internal void ToggleForm()
        {
            if (this.pointsCount > 0)
            {
                this.pointsStart += GraphicPath.currentCategory[this.operators[this.operatorsStart]];
                this.pointsCount -= GraphicPath.currentCategory[this.operators[this.operatorsStart]];

                this.operatorsStart++;
                this.operatorsCount--;
            }
        }

        /// <summary>
        /// Prepends a MOVE_TO by stepping both starts back. It needs at least two free doubles and
        /// one free opcode before the window, as an earlier ToggleForm leaves them; at start 0 the
        /// index goes negative and the write throws.
        /// </summary>
        internal void AllocateResource(double fromx, double fromy)
        {
            this.pointsStart -= 2;
            this.points[this.pointsStart] = fromx;
            this.points[this.pointsStart + 1] = fromy;
            this.pointsCount += 2;

            this.operatorsStart--;
            this.operators[this.operatorsStart] = ExtensibleGraphicPath.MOVE_TO;
            this.operatorsCount++;
        }

        /// <summary>
        /// Reserves one opcode and writes CLOSE_PATH at index operatorsCount; h consumes no points,
        /// so pointsCount does not change.
        /// </summary>
        internal override void PrintServer()
        {
            EnsureCapacity(0, 1);

            this.operators[this.operatorsCount] = ExtensibleGraphicPath.CLOSE_PATH;
            this.operatorsCount++;
        }

        /// <summary>
        /// Only records the offset; nothing is drawn until NavigateConnection consumes it.
        /// </summary>
        internal void AllocateReference(double fromx, double fromy)
        {
            this.offsetX = fromx;
            this.offsetY = fromy;
        }

        /// <summary>
        /// Absolute move: reserves one pair and one opcode, then writes them at indexes pointsCount
        /// and operatorsCount.
        /// </summary>
        internal void EnableMemory(double tox, double toy)
        {
            EnsureCapacity(2, 1);

            this.points[this.pointsCount] = tox;
            this.pointsCount++;
            this.points[this.pointsCount] = toy;
            this.pointsCount++;

            this.operators[this.operatorsCount] = ExtensibleGraphicPath.MOVE_TO;
            this.operatorsCount++;
        }

        /// <summary>
        /// Avoids consecutive moves. When the last opcode is already MOVE_TO its point is
        /// overwritten, so m 1 1 followed by this call with (5, 5) leaves a single m 5 5;
        /// otherwise, or on an empty path, a new move is added.
        /// </summary>
        internal void BatchBuildTemplate(double tox, double toy)
        {
            if (this.operatorsCount > 0)
            {
                if (this.operators[this.operatorsCount - 1] == ExtensibleGraphicPath.MOVE_TO)
                {
                    this.points[this.pointsCount - 2] = tox;
                    this.points[this.pointsCount - 1] = toy;
                }
                else
                {
                    EnableMemory(tox, toy);
                }
            }
            else
            {
                EnableMemory(tox, toy);
            }
        }

        /// <summary>
        /// Relative move from the current point plus the pending offset. Example: current point
        /// (10, 20), offset (1, 1) and arguments (5, 0) move to (16, 21), after which the offset
        /// returns to zero.
        /// </summary>
        internal void NavigateConnection(double tox, double toy)
        {
            EnableMemory(this.offsetX + LastX + tox, this.offsetY + LastY + toy);
            this.offsetX = this.offsetY = 0;
        }

        /// <summary>
        /// Absolute line to (tox, toy), written the same way as EnableMemory but tagged LINE_TO.
        /// </summary>
        internal void CloseResource(double tox, double toy)
        {
            EnsureCapacity(2, 1);

            this.points[this.pointsCount] = tox;
            this.pointsCount++;
            this.points[this.pointsCount] = toy;
            this.pointsCount++;

            this.operators[this.operatorsCount] = ExtensibleGraphicPath.LINE_TO;
            this.operatorsCount++;
        }

        /// <summary>
        /// Relative line: from the current point (10, 20), arguments (3, -4) draw to (13, 16).
        /// </summary>
        internal void ProcessMenu(double tox, double toy)
        {
            CloseResource(LastX + tox, LastY + toy);
        }

        /// <summary>
        /// Absolute cubic c: two control points, then the end point, six doubles under one opcode,
        /// matching currentCategory[2].
        /// </summary>
        internal void BuildConnection(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            EnsureCapacity(6, 1);

            this.points[this.pointsCount] = x1;
            this.pointsCount++;
            this.points[this.pointsCount] = y1;
            this.pointsCount++;

            this.points[this.pointsCount] = x2;
            this.pointsCount++;
            this.points[this.pointsCount] = y2;
            this.pointsCount++;

            this.points[this.pointsCount] = x3;
            this.pointsCount++;
            this.points[this.pointsCount] = y3;
            this.pointsCount++;

            this.operators[this.operatorsCount] = ExtensibleGraphicPath.C_CURVE_TO;
            this.operatorsCount++;
        }

        /// <summary>
        /// Cubic v: the first control point is the current point, so only the second control point
        /// and the end are stored, four doubles in all.
        /// </summary>
        internal void ReduceMenu(double x2, double y2, double x3, double y3)
        {
            EnsureCapacity(4, 1);

            this.points[this.pointsCount] = x2;
            this.pointsCount++;
            this.points[this.pointsCount] = y2;
            this.pointsCount++;

            this.points[this.pointsCount] = x3;
            this.pointsCount++;
            this.points[this.pointsCount] = y3;
            this.pointsCount++;

            this.operators[this.operatorsCount] = ExtensibleGraphicPath.V_CURVE_TO;
            this.operatorsCount++;
        }

        /// <summary>
        /// Cubic y: the second control point coincides with the end, so only the first control
        /// point and the end are stored, four doubles in all.
        /// </summary>
        internal void ReplaceMenuItem(double x1, double y1, double x3, double y3)
        {
            EnsureCapacity(4, 1);

            this.points[this.pointsCount]= x1;
            this.pointsCount++;
            this.points[this.pointsCount]= y1;
            this.pointsCount++;

            this.points[this.pointsCount]= x3;
            this.pointsCount++;
            this.points[this.pointsCount]= y3;
            this.pointsCount++;

            this.operators[this.operatorsCount] = ExtensibleGraphicPath.Y_CURVE_TO;
            this.operatorsCount++;
        }

        /// <summary>
        /// Relative cubic where each offset is added to the previous point rather than to the
        /// start. Example: current point (0, 0) with offsets (1, 0), (1, 1) and (0, 2) gives
        /// controls (1, 0) and (2, 1) and the end (2, 3).
        /// </summary>
        internal void LoadImage(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            BuildConnection(LastX + x1, LastY + y1, LastX + x1 + x2, LastY + y1 + y2, LastX + x1 + x2 + x3, LastY + y1 + y2 + y3);
        }

        /// <summary>
        /// Turns a quadratic curve with control (fromx, fromy) into a cubic: each cubic control
        /// lies two thirds of the way from an endpoint toward the quadratic control. Example:
        /// current point (0, 0), control (3, 3) and end (6, 0) give controls (2, 2) and (4, 2).
        /// </summary>
        internal void CheckDatabase(double fromx, double fromy, double tox, double toy)
        {
            double cc1x = (LastX + fromx*2.0)/3.0;
            double cc1y = (LastY + fromy*2.0)/3.0;

            double cc2x = (tox + fromx*2.0)/3.0;
            double cc2y = (toy + fromy*2.0)/3.0;

            BuildConnection(cc1x, cc1y, cc2x, cc2y, tox, toy);
        }

        /// <summary>
        /// Snapshots the live window into independent arrays, so later edits to this builder do not
        /// change the returned path.
        /// </summary>
        internal GraphicPath OpenStream()
        {
            return new GraphicPath(this.points, this.pointsStart, this.pointsCount, this.operators, this.operatorsStart, this.operatorsCount);
        }
    }
	#endregion
}
