using System.Drawing.Drawing2D;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Gdi
{
    /// <summary>
    /// Converts PDF path data into GDI+ equivalents; the operator codes below index into the path's
    /// operator list.
    /// </summary>
    internal class QueueFactory
    {
        private const int MoveTo = 0;
        private const int LineTo = 1;
        private const int CurveTo = 2;
        private const int CurveV = 3;
        private const int CurveY = 4;
        private const int ClosePath = 5;

        /// <summary>
        /// Walks the operators in order and consumes their coordinates in step from Points, so each
        /// case must read exactly as many values as its operator owns, or every later segment
        /// shifts.
        /// </summary>
        internal static GraphicsPath OrderMemory(GraphicPath valuesEnabled)
        {
            GraphicsPath a = new GraphicsPath();

            // b and c hold the current point; each drawing case starts from it and moves it to its
            // own end point.
            float b = 0;
            float c = 0;
            float d; float e; float f; float g; float h; float i;
            int j = valuesEnabled.PointsStart;
            int k = valuesEnabled.OperatorsStart;

            while (k < (valuesEnabled.OperatorsStart + valuesEnabled.OperatorsCount))
            {
                switch (valuesEnabled.Operators[k])
                {
                    case MoveTo:

                        b = (float)valuesEnabled.Points[j++];
                        c = (float)valuesEnabled.Points[j++];
                        // StartFigure begins a new subpath without drawing, so the move leaves no
                        // connecting line.
                        a.StartFigure();

                        break;
                    case LineTo:

                        d = (float)valuesEnabled.Points[j++];
                        e = (float)valuesEnabled.Points[j++];
                        a.AddLine(b, c, d, e);
                        b = d;
                        c = e;

                        break;
                    case CurveTo:

                        d = (float)valuesEnabled.Points[j++];
                        e = (float)valuesEnabled.Points[j++];
                        f = (float)valuesEnabled.Points[j++];
                        g = (float)valuesEnabled.Points[j++];
                        h = (float)valuesEnabled.Points[j++];
                        i = (float)valuesEnabled.Points[j++];

                        a.AddBezier(b, c, d, e, f, g, h, i);

                        b = h;
                        c = i;

                        break;
                    case CurveV:

                        f = (float)valuesEnabled.Points[j++];
                        g = (float)valuesEnabled.Points[j++];
                        h = (float)valuesEnabled.Points[j++];
                        i = (float)valuesEnabled.Points[j++];
                        // The first control point equals the current point, so only two coordinate
                        // pairs are read (four values).
                        a.AddBezier(b, c, b, c, f, g, h, i);

                        b = h;
                        c = i;

                        break;
                    case CurveY:

                        d = (float)valuesEnabled.Points[j++];
                        e = (float)valuesEnabled.Points[j++];
                        h = (float)valuesEnabled.Points[j++];
                        i = (float)valuesEnabled.Points[j++];
                        // The second control point equals the end point, so the end pair (h, i) is
                        // passed twice.
                        a.AddBezier(b, c, d, e, h, i, h, i);

                        b = h;
                        c = i;

                        break;
                    case ClosePath:

                        // CloseFigure does not update b and c, so a following segment without a
                        // move starts at the last drawn point.
                        a.CloseFigure();

                        break;
                }

                k++;
            }

            return a;
        }

        internal static Matrix ViewDomain(PdfMatrix valuesEnabled)
        {
            // An all-zero linear part would make the GDI+ matrix singular, so it is replaced by
            // identity scaling while TX and TY are kept.
            if (valuesEnabled.M11 == 0 && valuesEnabled.M12 == 0 && valuesEnabled.M21 == 0 && valuesEnabled.M22 == 0)
            {
                valuesEnabled.M11 = 1;
                valuesEnabled.M22 = 1;
            }

            return new Matrix((float)valuesEnabled.M11, (float)valuesEnabled.M12, (float)valuesEnabled.M21, (float)valuesEnabled.M22, (float)valuesEnabled.TX, (float)valuesEnabled.TY);
        }

        /// <summary>
        /// Narrows each double to float one to one; an empty array gives an empty result.
        /// </summary>
        internal static float[] SearchTextFile(double[] valuesEnabled)
        {
            float[] a = new float[valuesEnabled.Length];

            for (int b = 0; b < valuesEnabled.Length; b++)
            {
                a[b] = (float)valuesEnabled[b];
            }

            return a;
        }
    }
}
