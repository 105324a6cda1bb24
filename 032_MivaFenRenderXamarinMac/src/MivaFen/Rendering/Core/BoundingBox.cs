/*
 * Integer rectangle whose Width and Height are plain corner differences. The double constructor
 * snaps fractional corners outward to whole numbers. Intersect and Union read X1 > X2 as a box
 * that takes no part and X1 == X2 as empty, returning an input itself in those cases, and Split
 * cuts a box into full-height strips.
 */
using System;
using System.ComponentModel;

namespace MivaFen.Rendering.Core
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class BoundingBox
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int X1, Y1, X2, Y2;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public BoundingBox()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public BoundingBox(int x1, int y1, int x2, int y2)
        {
            X1 = x1;
            X2 = x2;
            Y1 = y1;
            Y2 = y2;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public BoundingBox(BoundingBox src)
        {
            X1 = src.X1;
            Y1 = src.Y1;
            X2 = src.X2;
            Y2 = src.Y2;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public BoundingBox(double x1, double y1, double x2, double y2)
        {
            NormalizeAndAdjust(x1, y1, x2, y2, out X1, out Y1, out X2, out Y2);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Width
        {
            get { return X2 - X1; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Height
        {
            get { return Y2 - Y1; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void NormalizeAndAdjust(double inX1, double inY1, double inX2, double inY2, out int outX1, out int outY1, out int outX2, out int outY2)
        {
            if (inX1 > inX2)
            {
                double t = inX2; inX2 = inX1; inX1 = t;
            }
            if (inY1 > inY2)
            {
                double t = inY2; inY2 = inY1; inY1 = t;
            }
            outX1 = (int)Math.Floor(inX1 + 0.001);
            outY1 = (int)Math.Floor(inY1 + 0.001);
            outX2 = (int)Math.Ceiling(inX2 - 0.001);
            outY2 = (int)Math.Ceiling(inY2 - 0.001);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Normalize()
        {
            if (X1 > X2)
            {
                int t = X2; X2 = X1; X1 = t;
            }
            if (Y1 > Y2)
            {
                int t = Y2; Y2 = Y1; Y1 = t;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Expand(int x1, int y1, int x2, int y2)
        {
            X1 = Math.Min(X1, x1);
            Y1 = Math.Min(Y1, y1);
            X2 = Math.Max(X2, x2);
            Y2 = Math.Max(Y2, y2);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IntersectsWith(int x1, int y1, int x2, int y2)
        {
            int lx = Math.Max(X1, x1);
            int ly = Math.Max(Y1, y1);
            int hx = Math.Min(X2, x2);
            int hy = Math.Min(Y2, y2);

            return hx > lx && hy > ly;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public BoundingBox[] Split(int count)
        {
            BoundingBox[] r = null;

            switch (count)
            {
                case 2:
                    r = new BoundingBox[count];
                    Split(this, r, 0);
                    break;
                case 4:
                    r = new BoundingBox[4];
                    Split(this, r, 2);
                    Split(r[2], r, 0);
                    Split(r[3], r, 2);
                    break;
            }

            return r;
        }

        static private void Split(BoundingBox src, BoundingBox[] dest, int off)
        {
            // The left part gets width / 2 rounded down and the right the rest, sharing edge p:
            // width 7 gives 3 and 4.
            int p;
            int mwidth = src.Width;

            dest[off] = new BoundingBox(src.X1, src.Y1, src.X1 + mwidth / 2, src.Y2);
            p = dest[off].X2;
            dest[off + 1] = new BoundingBox(p, src.Y1, p + (mwidth - dest[off].Width), src.Y2);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] ToArray()
        {
            return new double[] { X1, Y1, X2, Y2 };
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static BoundingBox Intersect(BoundingBox a, BoundingBox b)
        {
            if (a.X1 > a.X2) return b;
            if (b.X1 > b.X2) return a;

            BoundingBox result = new BoundingBox(0, 0, 0, 0);
            if (a.X1 == a.X2 || b.X1 == b.X2) return result;
            result.X1 = (a.X1 < b.X1) ? b.X1 : a.X1;
            result.Y1 = (a.Y1 < b.Y1) ? b.Y1 : a.Y1;
            result.X2 = (a.X2 > b.X2) ? b.X2 : a.X2;
            result.Y2 = (a.Y2 > b.Y2) ? b.Y2 : a.Y2;
            if (result.X2 < result.X1 || result.Y2 < result.Y1)
            {
                result.X1 = result.Y1 = result.X2 = result.Y2 = 0;
            }
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void Intersect(BoundingBox a, BoundingBox b, ref BoundingBox r)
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

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static BoundingBox Union(BoundingBox a, BoundingBox b)
        {
            BoundingBox result = new BoundingBox(0, 0, 0, 0);

            if (a.X1 > a.X2) return a;
            if (b.X1 > b.X2) return b;

            if (a.X1 == a.X2) return b;
            if (b.X1 == b.X2) return a;

            result.X1 = (a.X1 < b.X1) ? a.X1 : b.X1;
            result.Y1 = (a.Y1 < b.Y1) ? a.Y1 : b.Y1;
            result.X2 = (a.X2 > b.X2) ? a.X2 : b.X2;
            result.Y2 = (a.Y2 > b.Y2) ? a.Y2 : b.Y2;

            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool AreEqual(BoundingBox a, BoundingBox b)
        {
            return (a.X1 == b.X1 && a.Y1 == b.Y1 && a.X2 == b.X2 && a.Y2 == b.Y2);
        }

        public override string ToString()
        {
            return string.Format("{{x1={0}, y1={1}, x2={2}, y2={3}}}", X1, Y1, X2, Y2);
        }
    }
}
