using System.ComponentModel;

namespace MivaFen.Rendering.Core
{
    /// <summary>
    /// Represents bounding box.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class BoundingBox
    {
        /// <summary>
        /// For internal use.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int X1;

        /// <summary>
        /// For internal use.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Y1;

        /// <summary>
        /// For internal use.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int X2;

        /// <summary>
        /// For internal use.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Y2;

        /// <summary>
        /// Constructs <see cref="BoundingBox"/> object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public BoundingBox()
        {
        }

        /// <summary>
        /// Constructs <see cref="BoundingBox"/> object.
        /// </summary>
        /// <param name="x1">The lower bound of first axis.</param>
        /// <param name="y1">The lower bound of second axis.</param>
        /// <param name="x2">The upper bound of first axis.</param>
        /// <param name="y2">The upper bound of second axis.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public BoundingBox(int x1, int y1, int x2, int y2)
        {
            X1 = x1;
            X2 = x2;
            Y1 = y1;
            Y2 = y2;
        }

        /// <summary>
        /// Constructs <see cref="BoundingBox"/> object.
        /// </summary>
        /// <param name="src">Source object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public BoundingBox(BoundingBox src)
        {
            X1 = src.X1;
            Y1 = src.Y1;
            X2 = src.X2;
            Y2 = src.Y2;
        }

        /// <summary>
        /// Constructs <see cref="BoundingBox"/> object.
        /// </summary>
        /// <param name="x1">The lower bound of first axis.</param>
        /// <param name="y1">The lower bound of second axis.</param>
        /// <param name="x2">The upper bound of first axis.</param>
        /// <param name="y2">The upper bound of second axis.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public BoundingBox(double x1, double y1, double x2, double y2)
        {
            // Double coordinates are ordered and then rounded outward to whole pixels.
            NormalizeAndAdjust(x1, y1, x2, y2, out X1, out Y1, out X2, out Y2);
        }

        /// <summary>
        /// Returns bounding box width.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Width
        {
            get { return X2 - X1; }
        }

        /// <summary>
        /// Returns bounding box height.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Height
        {
            get { return Y2 - Y1; }
        }

        /// <summary>
        /// Normalizes and adjusts the geometry.
        /// </summary>
        /// <param name="inX1">The lower bound of first axis.</param>
        /// <param name="inY1">The lower bound of second axis.</param>
        /// <param name="inX2">The upper bound of first axis.</param>
        /// <param name="inY2">The upper bound of second axis.</param>
        /// <param name="outX1">The normalized lower bound of first axis.</param>
        /// <param name="outY1">The normalized lower bound of second axis.</param>
        /// <param name="outX2">The normalized upper bound of first axis.</param>
        /// <param name="outY2">The normalized upper bound of second axis.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void NormalizeAndAdjust(double inX1, double inY1, double inX2, double inY2, out int outX1, out int outY1, out int outX2, out int outY2)
        {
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

            // The 0.001 tolerance stops values just under a whole number from growing the box:
            // 2.9996 floors to 3, not 2. 3.0004 ceilings to 3.
            outX1 = (int)System.Math.Floor(inX1 + 0.001);
            outY1 = (int)System.Math.Floor(inY1 + 0.001);
            outX2 = (int)System.Math.Ceiling(inX2 - 0.001);
            outY2 = (int)System.Math.Ceiling(inY2 - 0.001);
        }

        /// <summary>
        /// Normalizes bounding box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Normalize()
        {
            if (X1 > X2)
            {
                int a = X2;
                X2 = X1;
                X1 = a;
            }

            if (Y1 > Y2)
            {
                int a = Y2;
                Y2 = Y1;
                Y1 = a;
            }
        }

        /// <summary>
        /// Adjusts bounding box coordinates.
        /// </summary>
        /// <param name="x1">The lower bound of first axis.</param>
        /// <param name="y1">The lower bound of second axis.</param>
        /// <param name="x2">The upper bound of first axis.</param>
        /// <param name="y2">The upper bound of second axis.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Expand(int x1, int y1, int x2, int y2)
        {
            X1 = System.Math.Min(X1, x1);
            Y1 = System.Math.Min(Y1, y1);
            X2 = System.Math.Max(X2, x2);
            Y2 = System.Math.Max(Y2, y2);
        }

        /// <summary>
        /// Determines whether the specified box intersects with the current box.
        /// </summary>
        /// <param name="x1">The lower bound of first axis.</param>
        /// <param name="y1">The lower bound of second axis.</param>
        /// <param name="x2">The upper bound of first axis.</param>
        /// <param name="y2">The upper bound of second axis.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IntersectsWith(int x1, int y1, int x2, int y2)
        {
            int x12 = System.Math.Max(X1, x1);
            int y12 = System.Math.Max(Y1, y1);
            int x22 = System.Math.Min(X2, x2);
            int y22 = System.Math.Min(Y2, y2);

            // Strict comparison, so boxes that only share an edge do not intersect.
            return x22 > x12 && y22 > y12;
        }

        /// <summary>
        /// Splits current bounding box.
        /// </summary>
        /// <param name="count">Number of resulting pieces.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public BoundingBox[] Split(int count)
        {
            // Only 2 and 4 pieces are supported; any other count returns null.
            switch (count)
            {
                case 2:
                    {
                        BoundingBox[] retpieces = new BoundingBox[count];
                        SplitBoundingBox(this, retpieces, 0);
                        return retpieces;
                    }

                case 4:
                    {
                        BoundingBox[] retpieces = new BoundingBox[4];
                        // Halves into slots 2 and 3, then splits slot 2 into 0 and 1 and slot 3
                        // into 2 and 3. The order matters because each step overwrites the slot it
                        // reads from. Every split is vertical, so the four pieces are side-by-side
                        // strips, not quadrants.
                        SplitBoundingBox(this, retpieces, 2);
                        SplitBoundingBox(retpieces[2], retpieces, 0);
                        SplitBoundingBox(retpieces[3], retpieces, 2);
                        return retpieces;
                    }
            }

            return null;
        }

        private static void SplitBoundingBox(BoundingBox box, BoundingBox[] pieces, int index)
        {
            int w1 = box.Width;
            int h1 = box.Height;

            // The left piece gets width/2 rounded down and the right gets the rest; width 7 gives
            // 3 and 4. Both keep the full height.
            pieces[index] = new BoundingBox(box.X1, box.Y1, box.X1 + w1 / 2, box.Y2);
            pieces[index + 1] = new BoundingBox(pieces[index].X2, box.Y1, pieces[index].X2 + (w1 - pieces[index].Width), box.Y2);
        }

        /// <summary>
        /// Returns array representation of the bounding box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] ToArray()
        {
            return new double[] { X1, Y1, X2, Y2 };
        }

        /// <summary>
        /// Returns the intersection of two bounding boxes.
        /// </summary>
        /// <param name="a">The first <see cref="BoundingBox" />.</param>
        /// <param name="b">The second <see cref="BoundingBox" />.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static BoundingBox Intersect(BoundingBox a, BoundingBox b)
        {
            // A box with X1 > X2 counts as having no bounds at all, so the other box is returned
            // as is, by reference rather than copied.
            if (a.X1 > a.X2)
            {
                return b;
            }

            if (b.X1 > b.X2)
            {
                return a;
            }

            BoundingBox r = new BoundingBox(0, 0, 0, 0);

            // A box with zero width gives an all-zero result. Only X is checked, so a zero height
            // goes on to the overlap test.
            if (a.X1 == a.X2 || b.X1 == b.X2)
            {
                return r;
            }

            r.X1 = (a.X1 < b.X1) ? b.X1 : a.X1;
            r.Y1 = (a.Y1 < b.Y1) ? b.Y1 : a.Y1;

            r.X2 = (a.X2 > b.X2) ? b.X2 : a.X2;
            r.Y2 = (a.Y2 > b.Y2) ? b.Y2 : a.Y2;

            // Disjoint boxes collapse to (0,0,0,0). Boxes that only touch are kept as a zero-width
            // or zero-height box.
            if (r.X2 < r.X1 || r.Y2 < r.Y1)
            {
                r.X1 = r.Y1 = r.X2 = r.Y2 = 0;
            }

            return r;
        }

        /// <summary>
        /// Calculates the intersection of two bounding boxes.
        /// </summary>
        /// <param name="a">The first <see cref="BoundingBox" />.</param>
        /// <param name="b">The second <see cref="BoundingBox" />.</param>
        /// <param name="r">The intersection of two bounding boxes.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void Intersect(BoundingBox a, BoundingBox b, ref BoundingBox r)
        {
            if (a.X1 > a.X2)
            {
                // Here r is replaced by reference to a or b, not filled in, so later writes
                // through r change that input.
                r = b;
                return;
            }

            if (b.X1 > b.X2)
            {
                r = a;
                return;
            }

            if (a.X1 == a.X2 || b.X1 == b.X2)
            {
                r.X1 = r.Y1 = r.X2 = r.Y2 = 0;
                return;
            }

            r.X1 = (a.X1 < b.X1) ? b.X1 : a.X1;
            r.Y1 = (a.Y1 < b.Y1) ? b.Y1 : a.Y1;

            r.X2 = (a.X2 > b.X2) ? b.X2 : a.X2;
            r.Y2 = (a.Y2 > b.Y2) ? b.Y2 : a.Y2;

            if (r.X2 < r.X1 || r.Y2 < r.Y1)
            {
                r.X1 = r.Y1 = r.X2 = r.Y2 = 0;
            }
        }

        /// <summary>
        /// Returns the union of two bounding boxes.
        /// </summary>
        /// <param name="a">The first <see cref="BoundingBox" />.</param>
        /// <param name="b">The second <see cref="BoundingBox" />.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static BoundingBox Union(BoundingBox a, BoundingBox b)
        {
            BoundingBox r = new BoundingBox(0, 0, 0, 0);
            // In a union, a box with X1 > X2 wins and is returned as is. This is the opposite of
            // Intersect, where it is ignored.
            if (a.X1 > a.X2)
            {
                return a;
            }

            if (b.X1 > b.X2)
            {
                return b;
            }

            // A zero-width box adds nothing to the union, so the other box is returned by
            // reference.
            if (a.X1 == a.X2)
            {
                return b;
            }

            if (b.X1 == b.X2)
            {
                return a;
            }

            r.X1 = (a.X1 < b.X1) ? a.X1 : b.X1;
            r.Y1 = (a.Y1 < b.Y1) ? a.Y1 : b.Y1;

            r.X2 = (a.X2 > b.X2) ? a.X2 : b.X2;
            r.Y2 = (a.Y2 > b.Y2) ? a.Y2 : b.Y2;

            return r;
        }

        /// <summary>
        /// Compares two bounding boxes.
        /// </summary>
        /// <param name="a">The first <see cref="BoundingBox" />.</param>
        /// <param name="b">The second <see cref="BoundingBox" />.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool AreEqual(BoundingBox a, BoundingBox b)
        {
            return a.X1 == b.X1 && a.Y1 == b.Y1 && a.X2 == b.X2 && a.Y2 == b.Y2;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        public override string ToString()
        {
            return string.Format(MivaFen.Render.Xamarin.Android.TemplateDesigner.OpenNode(0x7852), X1, Y1, X2, Y2);
        }
    }
}
