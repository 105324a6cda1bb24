/*
 * Keeps an integer rectangle as two corners (X1, Y1) and (X2, Y2) in public fields. It also
 * provides the arithmetic on such rectangles: snapping double coordinates outward to whole
 * numbers, ordering corners, growing, overlap tests, intersection, union and splitting into
 * vertical strips. Most operations assume X1 <= X2 and Y1 <= Y2, but only the double constructor
 * and Normalize enforce that order; the int constructors and direct field writes keep corners as
 * given. Intersect and Union treat X1 > X2 as a box to skip and X1 == X2 as an empty box, and may
 * return one of their arguments rather than a new object.
 */
using System;
using System.ComponentModel;
using MivaFen.Render.Xamarin.iOS;

namespace MivaFen.Rendering.Core
{
    /// <summary>
    /// Integer bounding box
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class BoundingBox
    {
        /// <summary>
        /// Gets/sets coordinate
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int X1;

        /// <summary>
        /// Gets/sets coordinate
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Y1;

        /// <summary>
        /// Gets/sets coordinate
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int X2;

        /// <summary>
        /// Gets/sets coordinate
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Y2;

        /// <summary>
        /// Constructor
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public BoundingBox() { }

        /// <summary>
        /// Constructor
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public BoundingBox(int x1, int y1, int x2, int y2)
        {
            // Values are stored as given with no reordering, so Width and Height come out negative
            // when a corner pair is reversed; call Normalize if the order is not known.
            X1 = x1;
            X2 = x2;
            Y1 = y1;
            Y2 = y2;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public BoundingBox(BoundingBox src)
        {
            // Copies the four fields, so later edits to src do not reach this box.
            X1 = src.X1;
            Y1 = src.Y1;
            X2 = src.X2;
            Y2 = src.Y2;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public BoundingBox(double x1, double y1, double x2, double y2)
        {
            // Double input goes through NormalizeAndAdjust, so the stored box is ordered and
            // covers the whole input rectangle, rounded outward to integers.
            NormalizeAndAdjust(x1, y1, x2, y2, out X1, out Y1, out X2, out Y2);
        }

        /// <summary>
        /// Returns Width, X2 - X1
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Width { get { return X2 - X1; } }

        /// <summary>
        /// Returns Height, Y2 - Y1
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Height { get { return Y2 - Y1; } }

        /// <summary>
        /// Normalize and convert coordinates from double to integer
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void NormalizeAndAdjust(double inX1, double inY1, double inX2, double inY2,
            out int outX1, out int outY1, out int outX2, out int outY2)
        {
            // Corners are ordered first so that floor always applies to the smaller edge and
            // ceiling to the larger, which makes the rounding grow the box rather than shrink it.
            if (inX1 > inX2)
            {
                double tmp = inX2;
                inX2 = inX1;
                inX1 = tmp;
            }

            if (inY1 > inY2)
            {
                double tmp = inY2;
                inY2 = inY1;
                inY1 = tmp;
            }

            // The 0.001 tolerance keeps a value just short of an integer from losing a whole unit:
            // 4.9995 floors as 5.0005 to 5, while 4.5 still floors to 4.
            outX1 = (int)Math.Floor(inX1 + 0.001);
            outY1 = (int)Math.Floor(inY1 + 0.001);

            // The same tolerance works the other way on the high edges: 8.0008 ceils as 7.9998 to
            // 8, not 9, while 8.5 still ceils to 9.
            outX2 = (int)Math.Ceiling(inX2 - 0.001);
            outY2 = (int)Math.Ceiling(inY2 - 0.001);

        }

        /// <summary>
        /// Normalizes bounding box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Normalize()
        {
            // Each axis is swapped on its own, so a box with only X reversed keeps its Y order;
            // equal coordinates are left alone.
            if (X1 > X2)
            {
                int d = X2;
                X2 = X1;
                X1 = d;
            }

            if (Y1 > Y2)
            {
                int d = Y2;
                Y2 = Y1;
                Y1 = d;
            }
        }

        /// <summary>
        /// Extends dimensions
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Expand(int x1, int y1, int x2, int y2)
        {
            // Grows to the smallest box holding both itself and the given corners, assuming both
            // are ordered; a fresh (0,0,0,0) box keeps the origin inside, so expanding it by
            // (5,5,9,9) gives (0,0,9,9).
            X1 = Math.Min(X1, x1);
            Y1 = Math.Min(Y1, y1);
            X2 = Math.Max(X2, x2);
            Y2 = Math.Max(Y2, y2);
        }

        /// <summary>
        /// Checks for intersection
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IntersectsWith(int x1, int y1, int x2, int y2)
        {
            int left = Math.Max(X1, x1);
            int top = Math.Max(Y1, y1);
            int right = Math.Min(X2, x2);
            int bottom = Math.Min(Y2, y2);
            // Overlap must have positive area: (0,0,10,10) and (10,0,20,10) give left = right = 10
            // and report no intersection, so shared edges do not count.
            return right > left && bottom > top;
        }

        /// <summary>
        /// Decomposes into parts
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public BoundingBox[] Split(int count)
        {
            // Only counts 2 and 4 are handled; any other count returns null.
            BoundingBox[] res = null;

            switch (count)
            {
                default:
                    break;

                case 2:
                    res = new BoundingBox[count];
                    SplitInHalf(this, res, 0);
                    break;

                case 4:
                    // The box is first halved into res[2] and res[3]; the left half is then split
                    // into res[0] and res[1], and only after that is res[3] split back into res[2]
                    // and res[3]. The calls must run in this order because each one overwrites
                    // slots the previous one filled. Width 10 from X1 = 0 gives strips 0-2, 2-5,
                    // 5-7 and 7-10, all at full height.
                    res = new BoundingBox[4];
                    SplitInHalf(this, res, 2);
                    SplitInHalf(res[2], res, 0);
                    SplitInHalf(res[3], res, 2);
                    break;
            }


            return res;
        }

        /// <summary>
        /// Cuts along X only: the left part takes width / 2 rounded down and the right part takes
        /// the remainder. For width 5 the parts are 2 and 3 wide, and together they span exactly
        /// the source's X range.
        /// </summary>
        private static void SplitInHalf(BoundingBox source, BoundingBox[] targets, int pos)
        {
            int width = source.Width, height = source.Height;

            targets[pos] = new BoundingBox(source.X1, source.Y1, source.X1 + width / 2, source.Y2);
            targets[pos + 1] = new BoundingBox(targets[pos].X2, source.Y1, targets[pos].X2 + (width - targets[pos].Width), source.Y2);
        }

        /// <summary>
        /// returns array of 4 doubles representing BoundingBox
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] ToArray()
        {
            // Coordinates convert to double unchanged, in the order X1, Y1, X2, Y2.
            return new double[] { X1, Y1, X2, Y2 };
        }

        /// <summary>
        /// Intersect bounding boxes
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static BoundingBox Intersect(BoundingBox a, BoundingBox b)
        {
            // A box with X1 > X2 is skipped and the other argument is returned as the same object;
            // a box with X1 == X2 makes the result all zeros. Only X is checked for these markers,
            // not Y.
            BoundingBox bx = new BoundingBox(0, 0, 0, 0);

            bool u = true;

            if ((a.X1 > a.X2) || (b.X1 > b.X2))
                u = false;

            if (!u)
            {
                if (a.X1 > a.X2)
                {
                    return b;
                }

                if (b.X1 > b.X2)
                {
                    return a;
                }
            }

            if (a.X1 == a.X2 || b.X1 == b.X2)
                return bx;

            // The overlap takes the larger of the low edges and the smaller of the high edges:
            // (0,0,10,10) with (5,5,20,20) gives (5,5,10,10).
            bx.X1 = ((a.X1 < b.X1) ? b.X1 : a.X1);
            bx.Y1 = ((a.Y1 < b.Y1) ? b.Y1 : a.Y1);
            bx.X2 = ((a.X2 > b.X2) ? b.X2 : a.X2);
            bx.Y2 = ((a.Y2 > b.Y2) ? b.Y2 : a.Y2);

            // Disjoint boxes such as (0,0,5,5) and (8,0,12,5) give X2 = 5 < X1 = 8 and are reset
            // to zeros. Boxes that only touch, such as (0,0,5,5) and (5,0,10,5), keep the
            // zero-width result (5,0,5,5) because the check is strict.
            if (bx.X2 < bx.X1 || bx.Y2 < bx.Y1)
                bx.X1 = bx.Y1 = bx.X2 = bx.Y2 = 0;

            return bx;
        }

        /// <summary>
        /// Intersect bounding boxes
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void Intersect(BoundingBox a, BoundingBox b, ref BoundingBox r)
        {
            // Follows the same rules as the returning overload, but writes the result into r's
            // fields, so r must refer to an object. When an input has X1 > X2, r is rebound to the
            // other input instead, and the object first passed in keeps its old values.
            bool u = true;

            if ((a.X1 > a.X2) || (b.X1 > b.X2))
                u = false;

            if (!u)
            {
                if (a.X1 > a.X2)
                {
                    r = b;
                    return;
                }

                if (b.X1 > b.X2)
                {
                    r = a;
                    return;
                }
            }

            if (a.X1 == a.X2 || b.X1 == b.X2)
            {
                r.X1 = r.Y1 = r.X2 = r.Y2 = 0;
                return;
            }

            r.X1 = ((a.X1 < b.X1) ? b.X1 : a.X1);
            r.Y1 = ((a.Y1 < b.Y1) ? b.Y1 : a.Y1);
            r.X2 = ((a.X2 > b.X2) ? b.X2 : a.X2);
            r.Y2 = ((a.Y2 > b.Y2) ? b.Y2 : a.Y2);

            if (r.X2 < r.X1 || r.Y2 < r.Y1)
                r.X1 = r.Y1 = r.X2 = r.Y2 = 0;
        }

        /// <summary>
        /// Union of two bounding boxes
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static BoundingBox Union(BoundingBox a, BoundingBox b)
        {
            // Unlike Intersect, a box with X1 > X2 is itself returned, so the marker carries
            // through; a zero-width box is dropped and the other box is returned unchanged.
            BoundingBox r = new BoundingBox(0, 0, 0, 0);

            bool u = true;

            if ((a.X1 > a.X2) || (b.X1 > b.X2))
                u = false;

            if (!u)
            {
                if (a.X1 > a.X2)
                {
                    return a;
                }

                if (b.X1 > b.X2)
                {
                    return b;
                }
            }

            if (a.X1 == a.X2)
                return b;

            if (b.X1 == b.X2)
                return a;

            // The union is the smallest box covering both: (0,0,5,5) with (8,2,12,9) gives
            // (0,0,12,9), including the gap between them.
            r.X1 = ((a.X1 < b.X1) ? a.X1 : b.X1);
            r.Y1 = ((a.Y1 < b.Y1) ? a.Y1 : b.Y1);
            r.X2 = ((a.X2 > b.X2) ? a.X2 : b.X2);
            r.Y2 = ((a.Y2 > b.Y2) ? a.Y2 : b.Y2);

            return r;
        }

        /// <summary>
        /// Compare two bounding boxes
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool AreEqual(BoundingBox a, BoundingBox b)
        {
            // Compares field by field and dereferences both arguments; boxes with the same corners
            // in reversed order count as different.
            return a.X1 == b.X1 && a.Y1 == b.Y1 && a.X2 == b.X2 && a.Y2 == b.Y2;
        }

        public override string ToString()
        {
            // The format string is fetched through ToolbarService.NavigateProcess and receives X1,
            // Y1, X2, Y2 as arguments 0 to 3.
            return string.Format(ToolbarService.NavigateProcess(30802), X1, Y1, X2, Y2);
        }
    }
}
