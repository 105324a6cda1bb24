/*
 * Converts drawing data from the MivaFen rendering types into System.Drawing GDI+ objects: a
 * stream of path operators and coordinates becomes a GraphicsPath, a PdfMatrix becomes a Matrix,
 * and a double array becomes a float array. The three static helpers share no state and can be
 * called in any order. Each one narrows double values to float.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Gdi
{
    class MenuInfo
    {
        
        /// <summary>
        /// Creates .NET GraphicsPath object from GraphicPath data.
        /// </summary>
        internal static GraphicsPath QuoteSymbol(GraphicPath value)
        {
            System.Drawing.Drawing2D.GraphicsPath gdiPath = new System.Drawing.Drawing2D.GraphicsPath();
            // The current point is where each new segment starts. It stays at the origin until a
            // start-figure operator sets it.
            float x1 = 0.0F, y1 = 0.0F; // current point

            // These codes are matched against value.Operators. A code outside 0 to 5 falls through
            // the switch and reads no points.
            const int startFigureOp = 0;
            const int lineToOp = 1;
            const int curve4ToOp = 2;
            const int curve3ToOp = 3;
            const int curve3EndToOp = 4;
            const int closeFigureOp = 5;

            // The point cursor advances apart from the operator loop, because each operator reads
            // a fixed number of coordinates: start and line read 2, the cubic reads 6, the two
            // three-point forms read 4, and close reads 0. For example, operators 0, 1, 5 read 4
            // values starting at PointsStart.
            int pointsIndex = value.PointsStart;
            for (int operatorsIndex = value.OperatorsStart; operatorsIndex < value.OperatorsStart + value.OperatorsCount; operatorsIndex++)
            {
                switch (value.Operators[operatorsIndex])
                {
                    case startFigureOp:
                        x1 = (float)value.Points[pointsIndex++];
                        y1 = (float)value.Points[pointsIndex++];
                        gdiPath.StartFigure();
                        break;

                    case lineToOp:
                        float x2 = (float)value.Points[pointsIndex++];
                        float y2 = (float)value.Points[pointsIndex++];
                        gdiPath.AddLine(x1, y1, x2, y2);
                        x1 = x2;
                        y1 = y2;
                        break;

                    case curve4ToOp:
                        float xm1 = (float)value.Points[pointsIndex++];
                        float ym1 = (float)value.Points[pointsIndex++];
                        float xm2 = (float)value.Points[pointsIndex++];
                        float ym2 = (float)value.Points[pointsIndex++];
                        float x3 = (float)value.Points[pointsIndex++];
                        float y3 = (float)value.Points[pointsIndex++];
                        gdiPath.AddBezier(x1, y1, xm1, ym1, xm2, ym2, x3, y3);
                        x1 = x3;
                        y1 = y3;
                        break;

                    // The first control point is set to the current point, so this cubic Bezier
                    // has a zero-length first handle.
                    case curve3ToOp:
                        xm2 = (float)value.Points[pointsIndex++];
                        ym2 = (float)value.Points[pointsIndex++];
                        x3 = (float)value.Points[pointsIndex++];
                        y3 = (float)value.Points[pointsIndex++];
                        gdiPath.AddBezier(x1, y1, x1, y1, xm2, ym2, x3, y3);
                        x1 = x3;
                        y1 = y3;
                        break;

                    // Here the second control point is placed on the end point, so the curve has a
                    // zero-length handle at its end.
                    case curve3EndToOp:
                        x2 = (float)value.Points[pointsIndex++];
                        y2 = (float)value.Points[pointsIndex++];
                        x3 = (float)value.Points[pointsIndex++];
                        y3 = (float)value.Points[pointsIndex++];
                        gdiPath.AddBezier(x1, y1, x2, y2, x3, y3, x3, y3);
                        x1 = x3;
                        y1 = y3;
                        break;

                    case closeFigureOp:
                        // Closing does not reset x1 and y1, so a following line without a start
                        // figure continues from the last end point.
                        gdiPath.CloseFigure();
                        break;
                }
            }

            return gdiPath;
        }

        /// <summary>
        /// Creates Matrix object from PdfMatrix data.
        /// </summary>
        internal static System.Drawing.Drawing2D.Matrix CloneMenu(PdfMatrix value)
        {
            // The matrix is used as given unless all four linear terms are zero, because an
            // all-zero linear part would map every point onto the single translation point.
            if (((value.M11 == 0 && value.M12 == 0 && value.M21 == 0 && value.M22 == 0) == false))
            {
                System.Drawing.Drawing2D.Matrix gdiMatrix =
                    new System.Drawing.Drawing2D.Matrix((float)value.M11, (float)value.M12,
                                                        (float)value.M21, (float)value.M22,
                                                        (float)value.TX, (float)value.TY);


                return gdiMatrix;


            }

            // M12 and M21 are already zero here, so this gives a pure translation. For example, an
            // all-zero matrix with TX 5 and TY 3 becomes a shift by (5, 3).
            value.M11 = 1;
            value.M22 = 1;
            System.Drawing.Drawing2D.Matrix result =
                new System.Drawing.Drawing2D.Matrix((float)value.M11, (float)value.M12,
                                                    (float)value.M21, (float)value.M22,
                                                    (float)value.TX, (float)value.TY);


            return result;
        }

        /// <summary>
        /// Converts double[] to float[].
        /// </summary>
        internal static float[] BatchBuild(double[] value)
        {
            // An empty input gives an empty result. Values beyond float range become infinity, and
            // precision is lost in the cast.
            float[] result = new float[value.Length];

            for (int i = 0; i < value.Length; i++)
            {
                result[i] = (float)value[i];
            }

            return result;
        }


    }
}
