using MivaFen.Graphics;
using System.Drawing;
using System.Drawing.Drawing2D;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Gdi
{
    internal class ControlCollection
    {
        public ControlCollection()
        {
        }

        /// <summary>
        /// Converts the path's operator run into a GraphicsPath. Operands are read from Points
        /// starting at PointsStart, in operator order. Each operator must consume exactly its own
        /// number of values, or every later segment is read from shifted coordinates.
        /// </summary>
        internal static GraphicsPath FreeContext(GraphicPath path)
        {
            GraphicsPath result = new GraphicsPath();
            float x0 = 0;
            float y0 = 0;
            float x1, y1, x2, y2, x3, y3;

            int start = path.PointsStart;
            for (int i = path.OperatorsStart; i < (path.OperatorsStart + path.OperatorsCount); i++)
            {
                switch (path.Operators[i])
                {
                    // A move takes two values. Starting a new figure keeps the next segment from
                    // being joined to the previous one.
                    case 0:
                        {
                            x0 = (float)path.Points[start++];
                            y0 = (float)path.Points[start++];
                            result.StartFigure();
                        }
                        break;

                    case 1:
                        {
                            x1 = (float)path.Points[start++];
                            y1 = (float)path.Points[start++];
                            result.AddLine(x0, y0, x1, y1);
                            x0 = x1;
                            y0 = y1;
                        }
                        break;

                    case 2:
                        {
                            x1 = (float)path.Points[start++];
                            y1 = (float)path.Points[start++];
                            x2 = (float)path.Points[start++];
                            y2 = (float)path.Points[start++];
                            x3 = (float)path.Points[start++];
                            y3 = (float)path.Points[start++];
                            result.AddBezier(x0, y0, x1, y1, x2, y2, x3, y3);
                            x0 = x3;
                            y0 = y3;
                        }
                        break;

                    // Only the second control point and the end point are stored, so the current
                    // point serves as the first control point. For example, current point (0,0)
                    // with values 2,2,4,0 gives AddBezier(0,0, 0,0, 2,2, 4,0).
                    case 3:
                        {
                            x2 = (float)path.Points[start++];
                            y2 = (float)path.Points[start++];
                            x3 = (float)path.Points[start++];
                            y3 = (float)path.Points[start++];
                            result.AddBezier(x0, y0, x0, y0, x2, y2, x3, y3);
                            x0 = x3;
                            y0 = y3;
                        }
                        break;

                    // Only the first control point and the end point are stored, so the end point
                    // is repeated as the second control point.
                    case 4:
                        {
                            x1 = (float)path.Points[start++];
                            y1 = (float)path.Points[start++];
                            x3 = (float)path.Points[start++];
                            y3 = (float)path.Points[start++];
                            result.AddBezier(x0, y0, x1, y1, x3, y3, x3, y3);
                            x0 = x3;
                            y0 = y3;
                        }
                        break;

                    // Closing consumes no operands.
                    case 5:
                        result.CloseFigure();
                        break;

                    // Unknown operators consume no operands, so the read position does not move.
                    default:
                        break;
                }
            }
            return result;
        }

        internal static Matrix SelectPage(PdfMatrix matrix)
        {
            // An all-zero linear part cannot be inverted. Replacing it with unit scale keeps the
            // translation and gives a usable GDI+ matrix.
            if (matrix.M11 == 0 && matrix.M12 == 0 && matrix.M21 == 0 && matrix.M22 == 0)
            {
                matrix.M11 = 1;
                matrix.M22 = 1;
            }

            return new Matrix((float)matrix.M11, (float)matrix.M12, (float)matrix.M21, (float)matrix.M22,
                (float)matrix.TX, (float)matrix.TY);
        }

        /// <summary>
        /// Narrows each value to float. The output array has the same length as the input.
        /// </summary>
        internal static float[] BuildDockingPane(double[] values)
        {
            float[] result = new float[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                result[i] = (float)values[i];
            }
            return result;
        }
    }
}
